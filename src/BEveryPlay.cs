using UnityEngine;

public class BEveryPlay : MonoBehaviour {

	/// <summary>
	/// Survives scene loads so that recording spans the title and level scenes.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {
        // The handler is added only if not ready yet; it is never removed.
        if (CGameManager.Instance.Variables.EveryPlayRecordingReady == false)
        {
            // Get ready for recording.
            Everyplay.ReadyForRecording += OnReadyForRecording;
        }
	}	

	void Update () {
        if ((CGameManager.Instance.Variables.EveryPlayRecordingReady) && (Everyplay.IsRecording()))
        {
            // Pause recording if an advertisement is about to be shown, or if the Game has been paused.
            if (UnityEngine.Advertisements.Advertisement.isShowing || (Time.timeScale == 0.0f))
            {
                if (Everyplay.IsPaused() == false)
                {
                    Everyplay.PauseRecording();
                }
            }

            // Resume recording if neither an advertisement is showing, and the has been unpaused. 
            if (!UnityEngine.Advertisements.Advertisement.isShowing && (Time.timeScale == 1.0f))
            {
                if (Everyplay.IsPaused())
                {
                    Everyplay.ResumeRecording();
                }
            }
        }
	}

    void OnReadyForRecording(bool blnEnabled)
    {
        Debug.Log("===EVERYPLAY OnReadyForRecording: " + blnEnabled + "===");
        CGameManager.Instance.Variables.EveryPlayRecordingReady = blnEnabled;
    }

    public void ShowEveryPlayService()
    {
		Debug.Log("===EVERYPLAY.SHOW===");
		Everyplay.Show();
    }

    private void OnLevelWasLoaded(int intLevel)
    {
        // If the EveryPlay plugin is configured and ready to record, then record. 
        if (CGameManager.Instance.Variables.EveryPlayRecordingReady)
        {
            switch (intLevel)
            {
                // Going back to the title scene ends a recording and offers to share it, with the
                // score attached.
                case 2: // Title Scene
                    if (Everyplay.IsRecording()) {
                        Debug.Log("===EVERYPLAY STOP RECORDING= AND SHOW SHARING MODAL==");
                        Everyplay.SetMetadata("score", CGameManager.Instance.Variables.Score);
                        Everyplay.StopRecording();
                        Everyplay.ShowSharingModal();
                    }
                    break;
                case 3: // Level Scene
                    if (Everyplay.IsRecordingSupported())
                    {
                        Debug.Log("===EVERYPLAY START RECORDING===");
                        Everyplay.StartRecording();
                    }
                    break;
            }
        }
    }
}
