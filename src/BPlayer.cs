/*
 * Drives the player's runner body. Each frame it copies position, speed and light range into the
 * shared CGameManager variables, fills the Level scene's stat texts, and pushes the rigidbody
 * forward and sideways with forces. Update also handles jumps, the looping run sound and the
 * dark-distance count, and ends the run once z reaches 3100. Collisions set Grounded or handle
 * obstacle hits. Both the finish and an unshielded crash start Restart, which reports the score
 * and then either returns to Title or shows the continue canvas. Trigger pickups raise the light
 * range or credit moonbeams through BUnibill.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System.Collections;
using System.Collections.Generic;

public class BPlayer : MonoBehaviour 
{
	/// <summary>
	/// Scales forward and sideways acceleration. It grows by 2 per second in Update, is zeroed on a
	/// crash or at the finish, and is forced to 100 outside Level.
	/// </summary>
	public float Speed;
	/// <summary>
	/// Set true on touching Terrain and false on jumping; only a grounded player can jump or hear
	/// the run loop.
	/// </summary>
	public bool Grounded;
	/// <summary>
	/// Its range doubles as the light level: clamped to 0..100 on pickup and shown as a percentage.
	/// </summary>
	public Light LevelLight;

	public Text DistanceText;
	public Text SpeedText;
	public Text LightText;
	public Text TimeText;
	public Text LightsCollectedText;
	public Text TimesJumpedText;
	public Text MetersWithoutLightText;
	public Text MagnetsCollectedText;
	public Text ShieldsCollectedText;
	public Text HourglassesCollectedText;
	public Text MetersInTheDarkText;
	public Text TimesPlayedText;

	/// <summary>
	/// Looked up only outside Title, so it stays null in the Title scene; the moonbeam pickup
	/// relies on it.
	/// </summary>
	internal BUnibill ShopScript;

	/// <summary>
	/// Last forward velocity seen without the hourglass; while the hourglass is active the z
	/// velocity is pinned to half of it, e.g. 20 becomes 10.
	/// </summary>
	float m_sngSpeedWithoutTimePowerUp;
	/// <summary>
	/// Distance where the light last hit zero; 0 means no dark stretch is being measured. Each
	/// light pickup resets it to 0.
	/// </summary>
	float m_sngStartDistanceWithoutLight;

	void Start()
	{
		if (Application.loadedLevelName == "Title")
		{
			// In Title the body is a display runner: height and rotation are frozen, collisions
			// are off, and it starts 100 ahead and half a unit lower.
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
			GetComponent<CapsuleCollider>().enabled = false;
			transform.Translate(Vector3.forward * 100);
			transform.Translate(Vector3.up * -0.5f);
		}
		else
		{
			ShopScript = GameObject.Find("UnibillService").GetComponent<BUnibill>();
		}

		// Restart stores Tutorial as 0 once a run passes z 200; after that, runs start 90 units
		// further forward.
		if (PlayerPrefs.HasKey("Tutorial") && PlayerPrefs.GetInt("Tutorial") == 0)
		{
			transform.Translate(Vector3.forward * 90);
		}

		CGameManager.Instance.Variables.TimesJumped = 0;
	}

	void Update()
	{
		// Published every frame so other scripts read current values; distance and light level are
		// truncated to whole numbers.
		CGameManager.Instance.Variables.Distance = (int)transform.position.z;
		CGameManager.Instance.Variables.Speed = Speed;
		CGameManager.Instance.Variables.LightLevel = (int)LevelLight.range;

		if (Application.loadedLevelName == "Level")
		{
			DistanceText.text = CGameManager.Instance.Variables.Distance + " meters";
			// 2.2369363 converts metres per second to miles per hour, e.g. 10 m/s shows as 22 mph.
			SpeedText.text = System.Math.Round(GetComponent<Rigidbody>().velocity.z * 2.2369363f) + " mph";
			LightText.text = CGameManager.Instance.Variables.LightLevel + "%";
			TimeText.text = (int)Time.timeSinceLevelLoad + " sec";
			LightsCollectedText.text = CGameManager.Instance.Variables.LightsCollected + " lights";
			TimesJumpedText.text = CGameManager.Instance.Variables.TimesJumped + " times jumped";
			MetersWithoutLightText.text = CGameManager.Instance.Variables.DistanceTraveledWithoutLight + " dark meters";
			MagnetsCollectedText.text = CGameManager.Instance.Variables.TimesCollectedMagnetPowerUp + " magnets";
			ShieldsCollectedText.text = CGameManager.Instance.Variables.TimesCollectedShieldPowerUp + " shields";
			HourglassesCollectedText.text = CGameManager.Instance.Variables.TimesCollectedHourglassPowerUp + " hourglasses";
			MetersInTheDarkText.text = CGameManager.Instance.Variables.DistanceTraveledWithoutLight + " dark meters";
			TimesPlayedText.text = CGameManager.Instance.Variables.TimesPlayed + " times played";
		}
		else
		{
			Speed = 100f;
		}

		// Scaling by Time.deltaTime keeps forward acceleration independent of frame rate.
		GetComponent<Rigidbody>().AddForce(transform.forward * Speed * Time.deltaTime, ForceMode.Acceleration);

		// While the hourglass is active the captured speed stops updating, so the pinned half
		// speed stays fixed for the whole effect.
		if (CGameManager.Instance.Variables.HasTimePowerUp)
		{
			Vector3 objVelocity = GetComponent<Rigidbody>().velocity;
			objVelocity.z = m_sngSpeedWithoutTimePowerUp / 2;
			GetComponent<Rigidbody>().velocity = objVelocity;
		}
		else
		{
			m_sngSpeedWithoutTimePowerUp = GetComponent<Rigidbody>().velocity.z;
		}
	
		float sngAxisRaw = Input.GetAxisRaw("Horizontal");

		if (Application.isMobilePlatform)
		{
			// Tilt replaces keyboard input on mobile; an acceleration.x of 0.2 pushes as hard as a
			// full key press of 1.
			sngAxisRaw = Input.acceleration.x * 5;
		}

		GetComponent<Rigidbody>().AddForce(transform.right * sngAxisRaw * Speed * Time.deltaTime, ForceMode.Acceleration);

		if (Application.loadedLevelName == "Level" && Input.GetMouseButtonDown(0) && Grounded)
		{
			// Jump
			Vector3 objVelocity = GetComponent<Rigidbody>().velocity;
			objVelocity.y = 6f;
			GetComponent<Rigidbody>().velocity = objVelocity;

			Grounded = false;
			CGameManager.Instance.Variables.TimesJumped++;

			// Sound counts as on when the Sound pref is 1 or has never been set; every sound in
			// these scripts uses this test.
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Jump);
			}
		}

		// The second AudioSource on Audio is the run loop. Its pitch follows forward speed, e.g.
		// 15 m/s plays at pitch 1.5, and it stops whenever the player is airborne, stopped or
		// outside Level.
		if (Application.loadedLevelName == "Level" && Grounded && Speed > 0)
		{
			// Running sound
			GameObject.Find("Audio").GetComponents<AudioSource>()[1].pitch = GetComponent<Rigidbody>().velocity.z * 0.1f;

			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				if (!GameObject.Find("Audio").GetComponents<AudioSource>()[1].isPlaying)
				{
					GameObject.Find("Audio").GetComponents<AudioSource>()[1].Play();
				}
			}
			else
			{
				GameObject.Find("Audio").GetComponents<AudioSource>()[1].Stop();
			}
		}
		else
		{
			GameObject.Find("Audio").GetComponents<AudioSource>()[1].Stop();
		}

		Vector3 objPosition = transform.position;
		// Keeps the runner within x -5..5; zeroing sideways velocity at an edge stops force from
		// building up against it.
		objPosition.x = Mathf.Clamp(transform.position.x, -5, 5);
		transform.position = objPosition;

		if (transform.position.x == -5 || transform.position.x == 5)
		{
			Vector3 objVelocity = GetComponent<Rigidbody>().velocity;
			objVelocity.x = 0;
			GetComponent<Rigidbody>().velocity = objVelocity;
		}

		// Speed grows 2 per second, so after 30 s it is 60 higher.
		Speed = Speed + (Time.deltaTime * 2);

		// E.g. if the light hits 0 at 400 m, the count reads 30 at 430 m. It drops back to 0 as
		// soon as the range is above 0.
		if (CGameManager.Instance.Variables.LightLevel == 0)
		{
			if (m_sngStartDistanceWithoutLight == 0)
			{
				m_sngStartDistanceWithoutLight = CGameManager.Instance.Variables.Distance;
			}

			CGameManager.Instance.Variables.DistanceTraveledWithoutLight = (int)(CGameManager.Instance.Variables.Distance - m_sngStartDistanceWithoutLight);
		}
		else
		{
			CGameManager.Instance.Variables.DistanceTraveledWithoutLight = 0;
		}

		// Past z 3000 the DarkFog object is removed; the Find result is checked first so this is
		// skipped once it is gone.
		if (transform.position.z > 3000 && GameObject.Find("DarkFog"))
		{
			Destroy(GameObject.Find("DarkFog"));
		}

		// The kinematic check makes the finish branch run once, since the body is made kinematic
		// inside it.
		if (transform.position.z >= 3100 && !GetComponent<Rigidbody>().isKinematic)
		{
			// Finish
			Speed = 0;
			// The kinematic body also lets Restart tell a finish apart from a crash.
			GetComponent<Rigidbody>().isKinematic = true;
			GameObject.Find("Audio").GetComponent<AudioSource>().Stop();
			GameObject.Find("Audio").GetComponents<AudioSource>()[1].Stop();

			StartCoroutine(Restart());
		}
	}

	void OnCollisionEnter(Collision objCollision)
	{
		if (objCollision.transform.tag == "Terrain")
		{
			Grounded = true;
		}

		// An obstacle hit always raises PlayerCollidedWithObstacle, which BPowerUp uses to clear
		// every power-up. Without a shield or invincibility, the run stops, all constraints are
		// released so the body can tumble, and Restart runs.
		if (objCollision.transform.tag == "Obstacle")
		{
			CGameManager.Instance.Variables.PlayerCollidedWithObstacle = true;

			if (!CGameManager.Instance.Variables.HasShieldPowerUp && !CGameManager.Instance.Variables.Invincibility)
			{
				Speed = 0;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				GetComponent<Rigidbody>().velocity = -transform.forward * 5; // Bounce back (prevent continuous collision)

				Camera.main.GetComponent<MotionBlur>().enabled = true;
				Camera.main.GetComponent<MotionBlur>().extraBlur = true;

				GameObject.Find("Audio").GetComponent<AudioSource>().Stop();
				GameObject.Find("Audio").GetComponents<AudioSource>()[1].Stop();
				
				if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
				{
					GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Collision);
				}

				StartCoroutine(Restart());
			}
			else
			{
				// A shield absorbs one hit: it is spent and the player is moved 2 units forward
				// past the contact.
				CGameManager.Instance.Variables.HasShieldPowerUp = false;
                transform.Translate(Vector3.forward * 2);
			}
		}
	}

	/// <summary>
	/// Serves both the finish and a crash. The score is distance plus lights, e.g. 1500 m and 12
	/// lights give 1512.
	/// </summary>
	IEnumerator Restart()
	{
		CGameManager.Instance.Variables.Score = (int)CGameManager.Instance.Variables.Distance + CGameManager.Instance.Variables.LightsCollected;

		// The score is reported only when signed in to Play Games; the callback just logs the
		// result.
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			((PlayGamesPlatform)Social.Active).ReportScore(CGameManager.Instance.Variables.Score, "LEADERBOARD_ID", LeaderboardCallback);
		}

		// Clears the tutorial flag once a run gets past z 200 and persists it, so Start skips
		// ahead on later runs.
		if (transform.position.z > 200 && CGameManager.Instance.Variables.Tutorial)
		{
			CGameManager.Instance.Variables.Tutorial = false;
			PlayerPrefs.SetInt("Tutorial", 0);
		}

		// Only a finish is both at z >= 3090 and kinematic; it resets run counters and returns to
		// Title after 2 s. Any other ending shows the continue canvas after 0.1 s.
		if (transform.position.z >= 3090 && GetComponent<Rigidbody>().isKinematic)
		{
			CGameManager.Instance.Variables.ContinuesUsed = 0;
			CGameManager.Instance.Variables.TimesJumped = 0;
			CGameManager.Instance.Variables.LightsCollected = 0;

			yield return new WaitForSeconds(2);

			Application.LoadLevel("Title");
		}
		else
		{
			yield return new WaitForSeconds(0.1f);

			GameObject.Find("Main").GetComponent<BContinue>().ContinueCanvas.SetActive(true);
		}
	}

	void LeaderboardCallback(bool blnSuccess)
	{
		Debug.Log("Leaderboard: " + blnSuccess);
	}

	void OnTriggerEnter(Collider objCollider)
	{
		// Pickups are matched by a substring of the collider's object name.
		if (objCollider.name.IndexOf("CollectibleLight") > -1)
		{
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Collectible);
			}

			// Collect light and increase light level by 20%
			LevelLight.range = LevelLight.range + 20;
			// E.g. a range of 90 plus 20 gives 110, which is clamped to 100.
			LevelLight.range = Mathf.Clamp(LevelLight.range, 0, 100);
			CGameManager.Instance.Variables.LightsCollected++;
			m_sngStartDistanceWithoutLight = 0;
		}
		else if (objCollider.name.IndexOf("CrescentMoon") > -1)
		{
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Collectible);
			}

			// Needs ShopScript, which is set only outside Title; the local Moonbeams count is
			// raised alongside the store credit.
			ShopScript.RewardMoonbeams(1);
			CGameManager.Instance.Variables.Moonbeams++;
		}
	}
}
