namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Where the role stands in a copy scene's run: entering, staying, on to the next floor,
    /// cleared, or in a copy or task scene.
    /// </summary>
    public enum SceneStates
    {
        None = 0,
        Enter,
        Remain,
        Next,
        Clear,
        FuBen,
        Task,
    }
}
