/// <summary>
/// The guest home control: the functions its guide buttons lead to.
/// </summary>
public class GuestHomeControl
{
    /// <summary>
    /// BaodianButton is the guide book tab (BaoDian TabType) opened by a window's get-path button.
    /// </summary>
    public enum guidefunc
    {
        BaodianButton = 0,
    }
}
