namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// What the task box does when its copy-scene entry is clicked.
    /// </summary>
    public delegate void FuBenDelegate();
}
