/*
 * Holds one shared game-state object, built once when the class is first used, that all scripts
 * reach through Instance. Construction sets the frame rate and fills Variables with defaults. It
 * then replaces the power-up durations and option flags with any values saved in PlayerPrefs.
 */
using UnityEngine;
using System;

public sealed class CGameManager 
{
	private CGameManager()
	{
        GameInitialization();
	}

	/// <summary>
	/// Static readonly initialization creates the single instance once; the private constructor
	/// prevents any other.
	/// </summary>
	private static readonly CGameManager m_objInstance = new CGameManager();

    /// <summary>
    /// Plain settable values; other scripts such as the ad and billing ones update TimesPlayed and
    /// Moonbeams directly.
    /// </summary>
    public class CGameVariables
    {
        // Level Variables
        public float Distance { get; set; }
        public float Speed { get; set; }
        public float Time { get; set; }
        public float LightLevel { get; set; }

        // Collectible Variables
        public bool HasTimePowerUp { get; set; }
        public int TimePowerUpDuration { get; set; }
        public bool HasMagnetPowerUp { get; set; }
        public int MagnetPowerUpDuration { get; set; }
        public bool HasShieldPowerUp { get; set; }
        public int ShieldPowerUpDuration { get; set; }
        public bool PlayerCollidedWithObstacle {get; set;}
        public bool Invincibility {get; set;}

        // Statistic Variables
        public int Score { get; set; }
        public int LightsCollected { get; set; }
        public int ContinuesUsed { get; set; }
        public int TimesJumped { get; set; }
        public int DistanceTraveledWithoutLight { get; set; }
        public int TimesCollectedMagnetPowerUp { get; set; }
        public int TimesCollectedShieldPowerUp { get; set; }
        public int TimesCollectedHourglassPowerUp { get; set; }

        // Menu Variables
        public int TimesPlayed { get; set; }
        public bool EveryPlayRecordingReady { get; set; }

        // Purchase Variables
        public int Moonbeams { get; set; }

        // Options
        public bool Music {get; set;}
        public bool Sound {get; set;}
        public bool Tutorial {get; set;}
    }

    public CGameVariables Variables { get; set; }

    /// <summary>
    /// These references are not assigned in this class; they stay null until other code sets them.
    /// </summary>
    public GameObject Main { get; set; }
	public GameObject Audio { get; set; }
	public GameObject Store { get; set; }

	/// <summary>
	/// Returns the same object on every call; it is never replaced.
	/// </summary>
	public static CGameManager Instance
	{
		get { return m_objInstance; }
	}

    private void GameInitialization()
    {
        // Setting vSyncCount to 0 lets the 60 target take effect, since with vSync on Unity
        // ignores targetFrameRate.
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        // Must run first, because the reads below write into Variables, which is null until then.
        GameVariableInitialization();

        // A missing key leaves the default of 10 in place.
        if(PlayerPrefs.HasKey("MagnetDuration"))
        {
            Variables.MagnetPowerUpDuration = PlayerPrefs.GetInt("MagnetDuration");
        }

        if(PlayerPrefs.HasKey("ShieldDuration"))
        {
            Variables.ShieldPowerUpDuration = PlayerPrefs.GetInt("ShieldDuration");
        }
        
        // The time power-up's duration is stored under the HourglassDuration key.
        if(PlayerPrefs.HasKey("HourglassDuration"))
        {
            Variables.TimePowerUpDuration = PlayerPrefs.GetInt("HourglassDuration");
        }

		// Convert.ToBoolean maps any non-zero value to true.
		if(PlayerPrefs.HasKey("Music"))
        {
            Variables.Music = Convert.ToBoolean(PlayerPrefs.GetInt("Music"));
        }

		if(PlayerPrefs.HasKey("Sound"))
        {
            Variables.Sound = Convert.ToBoolean(PlayerPrefs.GetInt("Sound"));
        }

		if(PlayerPrefs.HasKey("Tutorial"))
        {
            Variables.Tutorial = Convert.ToBoolean(PlayerPrefs.GetInt("Tutorial"));
        }
    }

    private void GameVariableInitialization()
    {
        // Each power-up lasts 10 by default unless a saved duration replaces it; options are on.
        Variables = new CGameVariables()
        {
            // Set Powerup Duration
            TimePowerUpDuration = 10,
            MagnetPowerUpDuration = 10,
            ShieldPowerUpDuration = 10,
            Music = true,
            Sound = true,
            Tutorial = true
        };
    }
}
