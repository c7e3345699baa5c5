/*
 * Shop screen logic. Update shows the current power-up durations, and the button handlers spend
 * moonbeams through BUnibill. Each upgrade costs 10 moonbeams, adds 2 to one duration and saves it
 * to PlayerPrefs; removing ads costs 100. After each debit the shared Moonbeams count is re-read
 * from the BUnibill balance. ShopScript is found in Start, so the handlers need Start to have run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BShop : MonoBehaviour 
{
	public Text MagnetDuration;
	public Text ShieldDuration;
	public Text HourglassDuration;

	internal BUnibill ShopScript;

	void Start()
	{
		ShopScript = GameObject.Find("UnibillService").GetComponent<BUnibill>();
	}

	void Update()
	{
		// Labels update only when MagnetDuration is assigned; the shield and hourglass labels are
		// then used without their own check.
		if (MagnetDuration)
		{
			MagnetDuration.text = "Magnet: " + CGameManager.Instance.Variables.MagnetPowerUpDuration;
			ShieldDuration.text = "Shield: " + CGameManager.Instance.Variables.ShieldPowerUpDuration;
			HourglassDuration.text = "Hourglass: " + CGameManager.Instance.Variables.TimePowerUpDuration;
		}
	}

	public void UpgradeMagnetDuration()
	{
		int intCost = 10;

		// E.g. with 14 moonbeams, 10 are debited, the balance reads back as 4, and a magnet
		// duration of 10 becomes 12 and is stored under MagnetDuration.
		if (CGameManager.Instance.Variables.Moonbeams >= intCost)
		{
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
			}

			ShopScript.DebitMoonbeams(intCost);
			CGameManager.Instance.Variables.Moonbeams = ShopScript.GetMoonbeamBalance();
			CGameManager.Instance.Variables.MagnetPowerUpDuration = CGameManager.Instance.Variables.MagnetPowerUpDuration + 2;
			PlayerPrefs.SetInt("MagnetDuration", CGameManager.Instance.Variables.MagnetPowerUpDuration);
		}
		else
		{
			// With too few moonbeams the cancel sound plays and the buy-moonbeams screen opens
			// through the BTitleScene on this same object.
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Cancel);
			}

			GetComponent<BTitleScene>().BuyMoonbeamsButton();
		}
	}

	public void UpgradeShieldDuration()
	{
		int intCost = 10;
		
		// Same flow as UpgradeMagnetDuration, applied to the shield duration and its pref key.
		if (CGameManager.Instance.Variables.Moonbeams >= intCost)
		{
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
			}

			ShopScript.DebitMoonbeams(intCost);
			CGameManager.Instance.Variables.Moonbeams = ShopScript.GetMoonbeamBalance();
			CGameManager.Instance.Variables.ShieldPowerUpDuration = CGameManager.Instance.Variables.ShieldPowerUpDuration + 2;
			PlayerPrefs.SetInt("ShieldDuration", CGameManager.Instance.Variables.ShieldPowerUpDuration);
		}
		else
		{
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Cancel);
			}

			GetComponent<BTitleScene>().BuyMoonbeamsButton();
		}
	}

	public void UpgradeHourglassDuration()
	{
		int intCost = 10;
		
		// Same flow again for the hourglass, which is stored as TimePowerUpDuration under the
		// HourglassDuration key.
		if (CGameManager.Instance.Variables.Moonbeams >= intCost)
		{
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
			}

			ShopScript.DebitMoonbeams(intCost);
			CGameManager.Instance.Variables.Moonbeams = ShopScript.GetMoonbeamBalance();
			CGameManager.Instance.Variables.TimePowerUpDuration = CGameManager.Instance.Variables.TimePowerUpDuration + 2;
			PlayerPrefs.SetInt("HourglassDuration", CGameManager.Instance.Variables.TimePowerUpDuration);
		}
		else
		{
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Cancel);
			}

			GetComponent<BTitleScene>().BuyMoonbeamsButton();
		}
	}

	public void BuyMoonbeams(int intAmount)
	{
		if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
		{
			GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
		}

		// Moonbeams is not refreshed here; the shared count changes only where the balance is
		// re-read or a pickup adds to it.
		ShopScript.PurchaseMoonbeams(intAmount);
	}

	public void RemoveAds()
	{
		// Without 100 moonbeams nothing happens: no sound and no redirect, unlike the upgrades.
		if (CGameManager.Instance.Variables.Moonbeams >= 100)
		{
			if (PlayerPrefs.GetInt("Sound") == 1 || PlayerPrefs.HasKey("Sound") == false)
			{
				GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Audio").GetComponent<BAudio>().Okay);
			}

			ShopScript.DebitMoonbeams(100);
			CGameManager.Instance.Variables.Moonbeams = ShopScript.GetMoonbeamBalance();
			// The RemoveAds pref records the purchase, and the button is destroyed so it cannot be
			// pressed again.
			PlayerPrefs.SetInt("RemoveAds", 1);
			Destroy(GameObject.Find("RemoveAdsButton"));
		}
	}
}
