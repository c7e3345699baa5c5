// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad network; an ad shown is logged and counts as showing for a few seconds of game time.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public enum DebugLevel
        {
            None,
            Error,
            Warning,
            Info,
            Debug
        }

        const float AD_SECONDS = 3;

        static float m_sngShowingUntil = -1;

        public static DebugLevel debugLevel;
        public static bool allowPrecache;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static bool isShowing
        {
            get { return Time.time < m_sngShowingUntil; }
        }

        public static void Initialize(string strGameID, bool blnTestMode)
        {
            isInitialized = true;
        }

        public static bool isReady()
        {
            return isInitialized;
        }

        public static void Show(string strZoneID, ShowOptions objOptions)
        {
            Debug.Log("ad shown in zone " + (strZoneID ?? "default"));
            m_sngShowingUntil = Time.time + AD_SECONDS;
            // The callback runs at once with Finished, before Show returns, unlike Unity Ads,
            // which reports the result only after the ad closes.
            objOptions.resultCallback(ShowResult.Finished);
        }

        internal static void Reset()
        {
            isInitialized = false;
            m_sngShowingUntil = -1;
        }
    }
}
