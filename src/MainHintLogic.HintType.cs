public partial class MainHintLogic
{
    /// <summary>
    /// How a notice is put on screen.
    /// </summary>
    public enum HintType
    {
        Draw,
    }
}
