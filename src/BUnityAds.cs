/*
 * Initializes Unity Ads once and keeps its object across scenes. It shows an ad on every fourth
 * load of scene index 3 unless ads were removed. WatchAd shows an ad only when the service is
 * initialized, ready and not already showing, using the chosen zone or no zone name.
 */
using UnityEngine;
using UnityEngine.Advertisements;


class BUnityAds : MonoBehaviour 
{
    public enum ZoneID
    {
        @null,
        defaultVideoAndPictureZone,
        rewardedVideoZone
    }

	public ZoneID DefaultZoneID = ZoneID.@null;

    public string AndroidGameID = string.Empty;
    public string IOSGameID = string.Empty;

    public bool TestMode = true;

    private void Awake()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.debugLevel = Advertisement.DebugLevel.Debug;
            Advertisement.allowPrecache = true;

            Advertisement.Initialize(AndroidGameID, TestMode);

            // Only a supported platform keeps this object; on others it is destroyed with its
            // scene.
            DontDestroyOnLoad(this.gameObject);

            Debug.Log("TEST: UnityAds Initialize");
        }
        else
        {
            Debug.Log("UnityAds: Platform not supported.");
        }
    }

    private bool CanShowAd()
    {
        bool blnShowAd = false;
        
        Debug.Log("TEST: UnityAds isInitialized = " + Advertisement.isInitialized + ", isReady() = " + Advertisement.isReady() + ", isShowing = " + Advertisement.isShowing);

        if (Advertisement.isInitialized && Advertisement.isReady() && !Advertisement.isShowing)
        {
            blnShowAd = true;
        }
        
        return blnShowAd;
    }

    private void AdvertisementCallback(ShowResult ShowResultState)
    {
        Debug.Log("TEST: UnityAds Callback = " + ShowResultState.ToString());
    }

    private void OnLevelWasLoaded(int intLevel)
    {
        Debug.Log("Scene change");

        if (intLevel == 3)
        {
            CGameManager.Instance.Variables.TimesPlayed++;

            // TimesPlayed counts loads of this scene, so ads come on the 4th, 8th, 12th and so on;
            // any saved RemoveAds value stops them.
            if (!PlayerPrefs.HasKey("RemoveAds") && (CGameManager.Instance.Variables.TimesPlayed % 4) == 0)
            {
                WatchAd();
            }
        }
    }

    public void WatchAd()
    {
        if (CanShowAd())
        {
            ShowOptions clsShowOptions = new ShowOptions()
            {
                pause = true,
                resultCallback = AdvertisementCallback
            };

			string strZoneID = string.Empty;

			// The @null member passes null instead of a zone name; other members pass their own
			// names, e.g. "rewardedVideoZone".
			if(DefaultZoneID == ZoneID.@null)
			{
				strZoneID = null;
			}
			else
			{
				strZoneID = DefaultZoneID.ToString();
			}

            Advertisement.Show(strZoneID, clsShowOptions);
        }
    }
}
