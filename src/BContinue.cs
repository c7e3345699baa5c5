using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BContinue : MonoBehaviour {
    public GameObject ContinueCanvas;
    public Slider ContinueSlider;
    public Button PayMoonbeamsButton;
    internal BUnibill ShopScript;
	
    void Start()
    {
        ShopScript = GameObject.Find("UnibillService").GetComponent<BUnibill>();
    }

    void OnEnable()
    {
        ContinueSlider.value = 1.0f;
    }

	void Update () {
        if (ContinueCanvas.activeSelf)
        {
            if (ContinueCanvas.activeSelf && !UnityEngine.Advertisements.Advertisement.isShowing)
            {
                // Drains from 1 to 0 over five seconds; the countdown stops while an ad is
                // showing.
                ContinueSlider.value -= Time.deltaTime / 5.0f;

                // Slider clamps at its minimum, so the exact check against 0 is reached once the
                // drain reaches it; this assumes the slider minimum is 0.
                if (ContinueSlider.value == 0.0f)
                {
                    CGameManager.Instance.Variables.ContinuesUsed = 0;
                    Application.LoadLevel("Title");
                }
            }
        } else
        {
            ContinueSlider.value = 1.0f;
        }
	}
		
	/// <summary>
	/// Costs 10 Moonbeams; with too small a balance nothing happens and the countdown continues.
	/// </summary>
	public void PayMoonbeams()
	{
        // The number of Moonbeams required to pay to continue. 
        int intPaymentNeeded = 10;

        // If the player has the required amount of Moonbeams, then deduct the required number of moonbeams and continue. 
        if(ShopScript.GetMoonbeamBalance() >= intPaymentNeeded)
        {
            // If the Sound Player Preference option has not been set, or is set to 1, then play the sound. 
            if ((PlayerPrefs.GetInt("Sound") == 1) || (!PlayerPrefs.HasKey("Sound")))
            {
                GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(
                GameObject.Find("Audio").GetComponent<BAudio>().Okay);
            }

            ShopScript.DebitMoonbeams(intPaymentNeeded);

            // Update the current balance variable since we are living in debt!!
            CGameManager.Instance.Variables.Moonbeams = ShopScript.GetMoonbeamBalance();
            CGameManager.Instance.Variables.ContinuesUsed++;

            ContinueCanvas.SetActive(false);

            // Reset Player Object's orientation. 
            GameObject.Find("Player").transform.rotation = Quaternion.identity;
            // Puts the player back at height 1 and 5 units behind the crash so it does not restart
            // inside the obstacle.
            GameObject.Find("Player").transform.position = new Vector3(GameObject.Find("Player").transform.position.x, 1.0f, GameObject.Find("Player").transform.position.z - 5.0f);
            // Set the speed back to the proper speed based on the distance reached. 
            GameObject.Find("Player").GetComponent<BPlayer>().Speed = 450.0f + (CGameManager.Instance.Variables.Distance / 10);
            // Keep the Player from rotating. 
            GameObject.Find("Player").GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            // Thrust the Player forward.
            GameObject.Find("Player").GetComponent<Rigidbody>().velocity = transform.forward * 5.0f;

            // Remove MotionBlur after revival.
            Camera.main.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
            Camera.main.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().extraBlur = false;

            // Play BGM if the Music Player Preference option has not been set, or is set to 1.
            if ((PlayerPrefs.GetInt("Music") == 1) || (!PlayerPrefs.HasKey("Music")))
            {
                GameObject.Find("Audio").GetComponent<AudioSource>().Play();
            }
            // Activate SFX. 
            GameObject.Find("Audio").GetComponents<AudioSource>()[1].Play();         

            // Initiate Invincibility Coroutine.
            CGameManager.Instance.Variables.Invincibility = true;
            // Invincibility lasts two seconds after continuing.
            StartCoroutine(EndInvincibility());
        }
	}

    IEnumerator EndInvincibility()
    {
        yield return new WaitForSeconds(2.0f);
        CGameManager.Instance.Variables.Invincibility = false;
    }
}
