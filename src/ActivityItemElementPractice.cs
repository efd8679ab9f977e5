using UnityEngine;

/// <summary>
/// Element practice entry; joining opens the element practice window.
/// </summary>
public class ActivityItemElementPractice : ActivityItemBase
{
    public ActivityItemElementPractice(GameObject go)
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
