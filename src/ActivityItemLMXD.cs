using UnityEngine;

/// <summary>
/// Demon hunt (LieMoXingDong) entry; joining opens the activity's window.
/// </summary>
public class ActivityItemLMXD : ActivityItemBase
{
    public ActivityItemLMXD(GameObject go)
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
