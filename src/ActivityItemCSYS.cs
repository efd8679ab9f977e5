using UnityEngine;

/// <summary>
/// Red fortress (ChiSeYaoSai) entry; joining opens the activity's window.
/// </summary>
public class ActivityItemCSYS : ActivityItemBase
{
    public ActivityItemCSYS(GameObject go)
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
