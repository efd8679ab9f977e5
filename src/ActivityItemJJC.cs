using UnityEngine;

/// <summary>
/// Arena (JingJiChang) entry; joining opens the arena window.
/// </summary>
public class ActivityItemJJC : ActivityItemBase
{
    public ActivityItemJJC(GameObject go)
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
