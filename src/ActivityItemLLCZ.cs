using UnityEngine;

/// <summary>
/// Luolan siege (LuoLanChengZhan) entry; joining opens the activity's window.
/// </summary>
public class ActivityItemLLCZ : ActivityItemBase
{
    public ActivityItemLLCZ(GameObject go)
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
