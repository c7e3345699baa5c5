/// <summary>
/// The clips BAudio holds, one per clip field and in their order; PlaySFX switches on it.
/// </summary>
public enum EAudio
{
    TitleScene,
    LevelScene,
    Play,
    Collision,
    Collectible,
    Okay,
    Cancel,
    Run,
    Jump
}
