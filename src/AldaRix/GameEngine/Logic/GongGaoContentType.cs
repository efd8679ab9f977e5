namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// What a notice content line holds: text or a picture.
    /// </summary>
    public enum GongGaoContentType
    {
        None = 0,
        Character = 1,
        Picture = 2,
    }
}
