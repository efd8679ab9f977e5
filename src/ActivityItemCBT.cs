using UnityEngine;

/// <summary>
/// Treasure map (CangBaoTu) entry; joining opens the activity, or the guide without a map.
/// </summary>
public class ActivityItemCBT : ActivityItemBase
{
    public ActivityItemCBT(GameObject go)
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
