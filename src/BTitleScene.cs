/*
 * Drives the title menu: each public method is a UI button handler that plays a click through the
 * "Audio" object's AudioSource when sound is enabled, then changes which panels are active. Option
 * buttons keep their on/off state in PlayerPrefs under their own GameObject names. The current
 * state is read back from the button's look, using the red channel of its normal color. Start
 * spawns three power-up previews, and Update lines them up in front of the camera only while the
 * power-up panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTitleScene : MonoBehaviour {

	public GameObject TitleScreen;
	public GameObject PowerUpInformation;
	public GameObject OptionsButton;

	public GameObject BuyMoonbeams;

	public GameObject MagnetPowerUp;
	public GameObject ShieldPowerUp;
	public GameObject TimePowerUp;

	public Button MusicButton;
    public Button SoundButton;
	public Button TutorialButton;

    private GameObject m_objMagnetPowerUp;
    private GameObject m_objShieldPowerUp;
	private GameObject m_objTimePowerUp;

	/// <summary>
	/// Toggles a button that still looks on when its saved value is 0, so the button matches the
	/// saved setting. A missing key is written as 1, so options default to on. A saved 1 is left
	/// alone, so a button that looks off stays off.
	/// </summary>
	private void ValidateOptionKey(string strKey)
	{
		if(PlayerPrefs.HasKey(strKey))
		{
			if(PlayerPrefs.GetInt(strKey) == 0)
			{
				switch(strKey)
				{
					case "Music":
						if(MusicButton.colors.normalColor.r != 0) ToggleButton(MusicButton); 
						break;
				case "Sound":
						if(SoundButton.colors.normalColor.r != 0) ToggleButton(SoundButton); 
						break;
				case "Tutorial":
						if(TutorialButton.colors.normalColor.r != 0) ToggleButton(TutorialButton); 
						break;
				}
			}
		}
		else
		{
			PlayerPrefs.SetInt(strKey, 1);
		}
	}

	public void Play()
	{
		// GetInt returns 0 for an absent key, so the HasKey test is what makes a fresh install
		// play the click.
		if(PlayerPrefs.GetInt("Sound") == 1 || !PlayerPrefs.HasKey("Sound"))
		{
			GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
		}

		Application.LoadLevel("Level");
	}

	public void Store()
	{
		if(PlayerPrefs.GetInt("Sound") == 1 || !PlayerPrefs.HasKey("Sound"))
		{
			GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
		}

		TitleScreen.SetActive(false);
		BuyMoonbeams.SetActive(false);
		PowerUpInformation.SetActive(true);
            
		// Any saved RemoveAds value, whatever it is, removes the button; the first Find only tests
		// that the button is present.
		if(GameObject.Find("RemoveAdsButton") && PlayerPrefs.HasKey("RemoveAds"))
		{
			Destroy(GameObject.Find("RemoveAdsButton"));
		}
	}

	public void BuyMoonbeamsButton()
	{
		if(PlayerPrefs.GetInt("Sound") == 1 || !PlayerPrefs.HasKey("Sound"))
		{
			GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
		}

		BuyMoonbeams.SetActive(true);
		PowerUpInformation.SetActive(false);
	}

	public void Options()
	{
		if(PlayerPrefs.GetInt("Sound") == 1 || !PlayerPrefs.HasKey("Sound"))
		{
			GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
		}

		TitleScreen.SetActive(false);
		OptionsButton.SetActive(true);

		// The keys must match the button GameObject names, because ToggleButton saves under
		// objButton.name.
		ValidateOptionKey("Music");
		ValidateOptionKey("Sound");
		ValidateOptionKey("Tutorial");
	}

	public void Back()
	{
		if(PlayerPrefs.GetInt("Sound") == 1 || !PlayerPrefs.HasKey("Sound"))
		{
			GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Cancel);
		}

		TitleScreen.SetActive(true);
		PowerUpInformation.SetActive(false);
		OptionsButton.SetActive(false);
	}

	/// <summary>
	/// A red channel above zero means on. On switches to translucent black with "Off" text and
	/// saves 0; off switches to translucent white with "On" text and saves 1. The label keeps only
	/// its first word, so "Music On" becomes "Music Off".
	/// </summary>
	private void ToggleButton(Button objButton)
	{
		ColorBlock objColor = objButton.colors;
		string strButtonText = objButton.GetComponentInChildren<Text>().text;

		if(objColor.normalColor.r != 0)
		{
			objColor.normalColor = new Color32(0, 0, 0, 128);
			objColor.highlightedColor = new Color32(0, 0, 0, 192);
			objColor.pressedColor = new Color32(0, 0, 0, 255);
			objButton.GetComponentInChildren<Text>().text = strButtonText.Split(' ')[0] + " Off";

			PlayerPrefs.SetInt(objButton.name, 0);

			if(objButton.name == "Music")
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().Stop();
			}
		}
		else
		{
			objColor.normalColor = new Color32(255, 255, 255, 32);
			objColor.highlightedColor = new Color32(255, 255, 255, 64);
			objColor.pressedColor = new Color32(255, 255, 255, 128);
			objButton.GetComponentInChildren<Text>().text = strButtonText.Split(' ')[0] + " On";

			PlayerPrefs.SetInt(objButton.name, 1);

			if(objButton.name == "Music")
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().Play();
			}
		}

		// The click is tested after the new value is saved, so switching Sound off is silent and
		// switching it on clicks.
		if(PlayerPrefs.GetInt("Sound") == 1 || !PlayerPrefs.HasKey("Sound"))
		{
			GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
		}

		// ColorBlock is a struct, so the edited copy has no effect until it is assigned back.
		objButton.colors = objColor;
	}

	public void ToggleMusic()
	{
		ToggleButton(MusicButton);
	}

	public void ToggleSound()
	{
		ToggleButton(SoundButton);
	}

	public void ToggleTutorial()
	{
		ToggleButton(TutorialButton);
	}

	private void Start() 
    {
        m_objMagnetPowerUp = (GameObject)Instantiate(MagnetPowerUp, Vector3.zero, Quaternion.identity);
        m_objShieldPowerUp = (GameObject)Instantiate(ShieldPowerUp, Vector3.zero, Quaternion.identity);
        m_objTimePowerUp = (GameObject)Instantiate(TimePowerUp, Vector3.zero, Quaternion.identity);

        // Colliders are turned off so the previews cannot collide with anything in the scene.
        m_objMagnetPowerUp.GetComponent<SphereCollider>().enabled = false;
        m_objShieldPowerUp.GetComponent<SphereCollider>().enabled = false;
        m_objTimePowerUp.GetComponent<SphereCollider>().enabled = false;
	}

	private void Update() 
	{
        if(PowerUpInformation.activeSelf)
        {
            m_objMagnetPowerUp.SetActive(true);
            m_objShieldPowerUp.SetActive(true);
            m_objTimePowerUp.SetActive(true);

            // All three are first placed 3 units ahead of the camera's parent. The next lines keep
            // the magnet's z for all three and spread x to -2, 0 and +2 around the parent at its
            // height.
            m_objMagnetPowerUp.transform.position = Camera.main.transform.parent.position + (Vector3.forward * 3);
            m_objShieldPowerUp.transform.position = Camera.main.transform.parent.position + (Vector3.forward * 3);
            m_objTimePowerUp.transform.position = Camera.main.transform.parent.position + (Vector3.forward * 3);

            m_objMagnetPowerUp.transform.position = new Vector3(Camera.main.transform.parent.position.x - 2, Camera.main.transform.parent.position.y, m_objMagnetPowerUp.transform.position.z);
            m_objShieldPowerUp.transform.position = new Vector3(Camera.main.transform.parent.position.x, Camera.main.transform.parent.position.y, m_objMagnetPowerUp.transform.position.z);
            m_objTimePowerUp.transform.position = new Vector3(Camera.main.transform.parent.position.x + 2, Camera.main.transform.parent.position.y, m_objMagnetPowerUp.transform.position.z);
        }
        else
        {
            m_objMagnetPowerUp.SetActive(false);
            m_objShieldPowerUp.SetActive(false);
            m_objTimePowerUp.SetActive(false);
        }
	}

	public void WatchReplays() 
	{
		if(PlayerPrefs.GetInt ("Sound") == 1 || !PlayerPrefs.HasKey("Sound"))
		{
			GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
		}

		Everyplay.Show();
	}
}
