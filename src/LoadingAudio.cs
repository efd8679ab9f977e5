/// <summary>
/// Sound ids for TMTools.PlaySoundAudio.
/// </summary>
public static class LoadingAudio
{
    public const int SPButtonClick = 42;
}
