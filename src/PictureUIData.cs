/// <summary>
/// Pairs a base-value label with an upgrade-effect object; both start null.
/// </summary>
public class PictureUIData
{
    public UILabel BaseValueLbl;

    public UnityEngine.GameObject UpdateEffectObj;
}
