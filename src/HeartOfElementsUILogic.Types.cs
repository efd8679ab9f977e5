public partial class HeartOfElementsUILogic
{
    /// <summary>
    /// What the element heart request does to the slot: the server reads 0 as inlay, 1 as take off.
    /// </summary>
    public enum HandleElements
    {
        Inlay = 0,
        TakeOff = 1,
    }

    /// <summary>
    /// The values ShowPanelState takes.
    /// </summary>
    public static class HeartOfElementsPanelType
    {
        public const int XiangQian = 0;
        public const int Element = 1;
    }
}
