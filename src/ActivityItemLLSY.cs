using UnityEngine;

/// <summary>
/// Luolan feast (LuoLanShengYan) entry; joining opens the activity's window.
/// </summary>
public class ActivityItemLLSY : ActivityItemBase
{
    public ActivityItemLLSY(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
