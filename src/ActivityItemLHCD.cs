using UnityEngine;

/// <summary>
/// Soul passage (LingHunChuanDao) entry; joining opens the activity's window.
/// </summary>
public class ActivityItemLHCD : ActivityItemBase
{
    public ActivityItemLHCD(GameObject go)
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
