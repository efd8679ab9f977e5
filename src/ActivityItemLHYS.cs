using UnityEngine;

/// <summary>
/// Entry shared by the wolf-soul fortress, Kalima, lost tower, lost city and team altar; joining opens the activity's window.
/// </summary>
public class ActivityItemLHYS : ActivityItemBase
{
    public ActivityItemLHYS(GameObject go)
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
