using UnityEngine;

/// <summary>
/// Lives across scene loads and picks background music by build index in OnLevelWasLoaded; PlaySFX
/// plays one-shot effects on the same AudioSource.
/// </summary>
public class BAudio : MonoBehaviour {
    
    public AudioClip TitleScene;
    public AudioClip LevelScene;
    public AudioClip Play;
    public AudioClip Collision;
    public AudioClip Collectible;
    public AudioClip Okay;
    public AudioClip Cancel;
    public AudioClip Run;
    public AudioClip Jump;

    // Game time at which the last effect ends.
    float m_sngEffectEndTime;

    // http://forum.unity3d.com/threads/can-i-avoid-moving-my-audio-source-from-one-scene-to-the-other.85212/
    private void Awake()
    {
        // This will ensure that the AudioSource will play the correct sounds for each level. 
        DontDestroyOnLoad(gameObject);
    }

    private void OnLevelWasLoaded(int intLevel)
    {
        // If the Music Player Preference option has not been set, or is set to 1, then play music. 
        if ((PlayerPrefs.GetInt("Music") == 1) || (!PlayerPrefs.HasKey("Music"))) {
            // Scene indices 2 and 3 are build-order positions, so reordering scenes in the build
            // settings changes which clip plays; any other index leaves the current clip as it is.
            switch (intLevel) {
                case 2: // Title
                    GetComponent<AudioSource>().clip = TitleScene;
                    GetComponent<AudioSource>().Play();
                    break;
                case 3: // Level
                    GetComponent<AudioSource>().clip = LevelScene;
                    GetComponent<AudioSource>().Play();
                    break;
            }
        }
    }
    
    /// <summary>
    /// Run, Jump, Okay and Cancel have no case here, so passing them replays the source's own clip,
    /// the music.
    /// </summary>
    public void PlaySFX(EAudio GameAudioClip)
    {
        // If the Sound Player Preference option has not been set, or is set to 1, then play the sound effect. 
        if ((PlayerPrefs.GetInt("Sound") == 1) || (!PlayerPrefs.HasKey("Sound"))) {
            AudioSource objAudio = GetComponent<AudioSource>();
            // Only play SFX if the last one has ended; the music on this source doesn't count.
            // This keeps certain SFX from stuttering. 
            if (Time.time >= m_sngEffectEndTime) {
                AudioClip objClip = objAudio.clip;
                switch (GameAudioClip) {
                    case EAudio.TitleScene:
                        objClip = TitleScene;
                        break;
                    case EAudio.LevelScene:
                        objClip = LevelScene;
                        break;
                    case EAudio.Play:
                        objClip = Play;
                        break;
                    case EAudio.Collision:
                        objClip = Collision;
                        break;
                    case EAudio.Collectible:
                        objClip = Collectible;
                        break;
                }
                // PlayOneShot leaves the source's clip, so a later Play() starts the music again.
                objAudio.PlayOneShot(objClip);
                m_sngEffectEndTime = Time.time + objClip.length;
            }
        }
    }
}
