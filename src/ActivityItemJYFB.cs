using UnityEngine;

/// <summary>
/// Experience copy (JingYanFuBen) entry; joining opens the activity's window.
/// </summary>
public class ActivityItemJYFB : ActivityItemBase
{
    public ActivityItemJYFB(GameObject go)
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
