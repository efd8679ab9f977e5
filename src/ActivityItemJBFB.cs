using UnityEngine;

/// <summary>
/// Greedy cave (TanLanDongKu) entry; joining opens the activity's window.
/// </summary>
public class ActivityItemJBFB : ActivityItemBase
{
    public ActivityItemJBFB(GameObject go)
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
