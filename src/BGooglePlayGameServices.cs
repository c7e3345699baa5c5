using UnityEngine;
using GooglePlayGames;

public class BGooglePlayGameServices : MonoBehaviour
{
    bool m_blnAuthenticated = false;

    /// <summary>
    /// Authenticate must come after Activate, because the cast on Social.Active needs
    /// PlayGamesPlatform to be active.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Enable debugging output (recommended) 
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play Games platform 
        GooglePlayGames.PlayGamesPlatform.Activate();

        // Authenticate and register a LogIn callback 
        // This call needs to be made before we can proceed to other calls in the Social API 
        ((PlayGamesPlatform)Social.Active).Authenticate(LogIn);
    }

    void LogIn(bool blnSuccess)
    {
        // Stores the login result, but nothing here reads it.
        m_blnAuthenticated = blnSuccess;
        Debug.Log("GameCenter/GameServices LogIn: " + blnSuccess);
    }
}
