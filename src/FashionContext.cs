/// <summary>
/// Which outfit window the fashion enhancement window was opened from.
/// </summary>
public static class FashionContext
{
    public static OutFitTypeEnum curSelectOutFit = OutFitTypeEnum.None;
    public static bool isJumpTo = false;
}
