/*
 * A tab button in the notice panel: assigning data stores the tab's record and shows its Name when
 * a label is wired, and SetSelect toggles the highlight object.
 */
using AldaRix.GameEngine.Logic;

/// <summary>
/// 公告面板中选项卡
/// </summary>
public class PLGongGaoTabItem : UnityEngine.MonoBehaviour
{
    public TMButton btn;
    public UnityEngine.GameObject selectGo;
    public UILabel label;
    private PLGonggaoTabItemVO _data;

    public PLGonggaoTabItemVO data
    {
        get { return _data; }
        set
        {
            _data = value;
            if (label != null)
            {
                label.text = value.Name;
            }
        }
    }

    public void SetSelect(bool isSelected)
    {
        selectGo.SetActive(isSelected);
    }

    void OnDestroy()
    {
        _data = null;
    }
}
