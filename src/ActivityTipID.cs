/// <summary>
/// Red points of window panels, numbered above ActivityTipTypes so that none shares an item.
/// </summary>
public enum ActivityTipID
{
    PanelTip_YuanFenJiNeng = 200001,
}
