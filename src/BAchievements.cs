using UnityEngine;
using GooglePlayGames;

public class BAchievements : MonoBehaviour {
    
    // The whole metre reached by the last frame.
    int m_intLastDistance;

	/// <summary>
	/// Runs every frame and reports every achievement whose condition holds, so the same
	/// achievement is reported again each frame while the condition stays true.
	/// </summary>
	void Update () {
        // Check for distance achievements on every whole metre passed since the last frame, so a
        // frame step that skips past, for example, 599.9 to 601.2 still reports 600.
        for (int intDistance = m_intLastDistance + 1; intDistance <= (int)CGameManager.Instance.Variables.Distance; intDistance++)
        {
            switch(intDistance)
            {
                case 600:
                    ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_DISTANCE_600", 100.00, AchievementCallback);
                    break;
                case 1600:
                    ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_DISTANCE_1600", 100.00, AchievementCallback);
                    break;
                case 2600:
                    ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_DISTANCE_2600", 100.00, AchievementCallback);
                    break;
                case 3100:
                    ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_DISTANCE_3100", 100.00, AchievementCallback);
                    break;
            }
        }
        m_intLastDistance = (int)CGameManager.Instance.Variables.Distance;
        // Check for Magnet Power-up collections. 
        if(CGameManager.Instance.Variables.TimesCollectedMagnetPowerUp >= 10)
        {
            ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_MAGNET", 100.00, AchievementCallback);
        }
        // Check for Shield Power-up collections.
        if (CGameManager.Instance.Variables.TimesCollectedShieldPowerUp >= 10) { 
            ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_SHIELD", 100.00, AchievementCallback);
        }
        // Check for Hourglass Power-up collections.
        if (CGameManager.Instance.Variables.TimesCollectedHourglassPowerUp >= 10) {
            ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_HOURGLASS", 100.00, AchievementCallback);
        }
        // Check Lightless Exploration achievement. 
        if (CGameManager.Instance.Variables.DistanceTraveledWithoutLight >= 1000) {
            ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_LIGHTLESS_EXPLORATION", 100.00, AchievementCallback);
        }
        // Check Accidental Flyer achievement.
        if ((CGameManager.Instance.Variables.Distance >= 1500) && (CGameManager.Instance.Variables.TimesJumped == 0)) {
            ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_ACCIDENTAL_FLYER", 100.00, AchievementCallback);
        }
        // Check Keep Running achievement.
        if ((CGameManager.Instance.Variables.Distance >= 2000) && (CGameManager.Instance.Variables.ContinuesUsed == 0)) {
            ((PlayGamesPlatform)Social.Active).ReportProgress("ACHIEVEMENT_ID_KEEP_RUNNING", 100.00, AchievementCallback);
        }
	}

    void AchievementCallback(bool blnSuccess)
    {
        Debug.Log("Achievement: " + blnSuccess);
    }
}
