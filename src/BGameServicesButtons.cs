using UnityEngine;

public class BGameServicesButtons : MonoBehaviour {

    /// <summary>
    /// Both buttons play the Okay sound only when the Sound preference is unset or equal to 1.
    /// </summary>
    public void ShowAchievementsUserInterface()
    {
        // If the Sound Player Preference option has not been set, or is set to 1, then play the sound. 
        if ((PlayerPrefs.GetInt("Sound") == 1) || (!PlayerPrefs.HasKey("Sound")))
        {
            GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(
            GameObject.Find("Audio").GetComponent<BAudio>().Okay);
        }

        ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowAchievementsUI();
    }

    public void ShowLeaderboardUserInterface()
    {
        // If the Sound Player Preference option has not been set, or is set to 1, then play the sound. 
        if ((PlayerPrefs.GetInt("Sound") == 1) || (!PlayerPrefs.HasKey("Sound")))
        {
            GameObject.Find("Audio").GetComponent<AudioSource>().PlayOneShot(
            GameObject.Find("Audio").GetComponent<BAudio>().Okay);
        }

        ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID");
    }
}
