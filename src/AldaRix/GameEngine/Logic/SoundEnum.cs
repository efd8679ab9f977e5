namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Sound ids for TMTools.PlaySoundAudio.
    /// </summary>
    public enum SoundEnum
    {
        SOUND_CHOUJIANG,
    }
}
