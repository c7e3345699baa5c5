/*
 * Spins a power-up pickup. When the player touches it, a timed coroutine sets one of the shared
 * hourglass, shield or magnet flags and turns on its visual effect. The pickup's object name picks
 * which power-up it grants. Each timer waits its duration minus 2 seconds, blinks the effect, then
 * clears the flag. A crash, signalled through PlayerCollidedWithObstacle, stops the timers of
 * every pickup and clears all flags, and pickups the camera has passed are moved ahead for reuse.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class BPowerUp : MonoBehaviour 
{
	public GameObject MagnetParticles;
	public GameObject ShieldParticles;

	/// <summary>
	/// Handles of this pickup's running timers, kept so a repeat pickup can stop the old timer
	/// before starting a new one.
	/// </summary>
	IEnumerator m_objTimeCoroutine;
	IEnumerator m_objShieldCoroutine;
	IEnumerator m_objMagnetCoroutine;

	void Start()
	{
	}

	void Update()
	{
		transform.Rotate(Vector3.up * 150 * Time.deltaTime);

		// Every BPowerUp checks this flag in Update; the first to see it resets all instances and
		// clears the flag, so the reset runs once per crash.
		if (CGameManager.Instance.Variables.PlayerCollidedWithObstacle)
		{
			// A crash cancels the running power-up timers of every pickup before the flags are cleared.
			foreach (BPowerUp objPowerUp in FindObjectsOfType<BPowerUp>())
			{
				objPowerUp.StopAllCoroutines();
			}

			MagnetParticles.SetActive(false);
			ShieldParticles.SetActive(false);
			Camera.main.GetComponent<Grayscale>().enabled = false;

			CGameManager.Instance.Variables.HasTimePowerUp = false;
			CGameManager.Instance.Variables.HasShieldPowerUp = false;
			CGameManager.Instance.Variables.HasMagnetPowerUp = false;
			CGameManager.Instance.Variables.PlayerCollidedWithObstacle = false;
		}

		// Once the camera rig passes it, the pickup jumps 200 to 800 units ahead, at a random x in
		// -5..5 and height 2.
		if (Camera.main.transform.parent.transform.position.z > transform.position.z)
		{
			float sngPositionX = Random.Range(-5f, 5f);
			float sngRandomOffset = Random.Range(2f, 8f) * 100;
			
			transform.position = new Vector3(sngPositionX, 2, transform.position.z + sngRandomOffset);
		}
	}

	void OnTriggerEnter(Collider objCollider)
	{
		if (objCollider.name == "Player")
		{
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Collectible);
			}

			// Each case stops its previous timer first, so collecting this pickup again restarts
			// its timer from full instead of stacking.
			switch (transform.name)
			{
				case "TimePowerUp":
					CGameManager.Instance.Variables.TimesCollectedHourglassPowerUp++;
					StopTimePowerUp();
					m_objTimeCoroutine = TimePowerUpDuration();
					StartCoroutine(m_objTimeCoroutine);
					break;
				case "ShieldPowerUp":
					CGameManager.Instance.Variables.TimesCollectedShieldPowerUp++;
					StopShieldPowerUp();
					m_objShieldCoroutine = ShieldPowerUpDuration();
					StartCoroutine(m_objShieldCoroutine);
					break;
				case "MagnetPowerUp":
					CGameManager.Instance.Variables.TimesCollectedMagnetPowerUp++;
					StopMagnetPowerUp();
					m_objMagnetCoroutine = MagnetPowerUpDuration();
					StartCoroutine(m_objMagnetCoroutine);
					break;
			}
		}
	}

	void StopTimePowerUp()
	{
		if (m_objTimeCoroutine != null)
		{
			StopCoroutine(m_objTimeCoroutine);
		}
		
		CGameManager.Instance.Variables.HasTimePowerUp = false;
		Camera.main.GetComponent<Grayscale>().enabled = false;
	}

	void StopShieldPowerUp()
	{
		if (m_objShieldCoroutine != null)
		{
			StopCoroutine(m_objShieldCoroutine);
		}
		
		CGameManager.Instance.Variables.HasShieldPowerUp = false;
		ShieldParticles.SetActive(false);
	}

	void StopMagnetPowerUp()
	{
		if (m_objMagnetCoroutine != null)
		{
			StopCoroutine(m_objMagnetCoroutine);
		}
		
		CGameManager.Instance.Variables.HasMagnetPowerUp = false;
		MagnetParticles.SetActive(false);
	}

	IEnumerator TimePowerUpDuration()
	{
		CGameManager.Instance.Variables.HasTimePowerUp = true;
		Camera.main.GetComponent<Grayscale>().enabled = true;

		// With a duration of 10 the effect stays steady for 8 s, then toggles 9 times 0.25 s apart
		// (2.25 s), so it ends about 10.25 s after pickup.
		yield return new WaitForSeconds(CGameManager.Instance.Variables.TimePowerUpDuration - 2);
		
		for (int intIndex = 0; intIndex <= 8; intIndex++)
		{
			Camera.main.GetComponent<Grayscale>().enabled = !Camera.main.GetComponent<Grayscale>().enabled;
			yield return new WaitForSeconds(0.25f);
		}

		CGameManager.Instance.Variables.HasTimePowerUp = false;
		Camera.main.GetComponent<Grayscale>().enabled = false;
	}

	IEnumerator ShieldPowerUpDuration()
	{
		CGameManager.Instance.Variables.HasShieldPowerUp = true;
		ShieldParticles.SetActive(true);
		
		// Same timing as the hourglass: a steady phase of duration minus 2 seconds, then blinking
		// before the flag clears.
		yield return new WaitForSeconds(CGameManager.Instance.Variables.ShieldPowerUpDuration - 2);
		
		for (int intIndex = 0; intIndex <= 8; intIndex++)
		{
			ShieldParticles.SetActive(!ShieldParticles.activeSelf);
			yield return new WaitForSeconds(0.25f);
		}

		CGameManager.Instance.Variables.HasShieldPowerUp = false;
		ShieldParticles.SetActive(false);
	}

	IEnumerator MagnetPowerUpDuration()
	{
		CGameManager.Instance.Variables.HasMagnetPowerUp = true;
		MagnetParticles.SetActive(true);
		
		yield return new WaitForSeconds(CGameManager.Instance.Variables.MagnetPowerUpDuration - 2);
		
		for (int intIndex = 0; intIndex <= 8; intIndex++)
		{
			MagnetParticles.SetActive(!MagnetParticles.activeSelf);
			yield return new WaitForSeconds(0.25f);
		}

		CGameManager.Instance.Variables.HasMagnetPowerUp = false;
		MagnetParticles.SetActive(false);
	}

	void OnTriggerStay(Collider objCollider)
	{
		// While the pickup overlaps an obstacle, it moves 1 unit forward to a new x in -4..4 each
		// physics step until it is clear.
		if (objCollider.tag == "Obstacle")
		{
            float sngPositionX = Random.Range(-4f, 4f);

			transform.position = new Vector3(sngPositionX, 2, transform.position.z + 1);
		}
	}
}
