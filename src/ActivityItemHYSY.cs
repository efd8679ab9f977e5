using UnityEngine;

/// <summary>
/// Illusion temple (HuanYingSiYuan) entry; it asks the manager for the sign-up state and joining
/// opens the activity's window.
/// </summary>
public class ActivityItemHYSY : ActivityItemBase
{
    public ActivityItemHYSY(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
        HuanYingSiYuanManager.RequestServerInfo();
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
