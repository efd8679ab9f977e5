using UnityEngine;

/// <summary>
/// Cross-server Luolan feast entry; joining opens the activity's window.
/// </summary>
public class ActivityItemKuaFuLLSY : ActivityItemBase
{
    public ActivityItemKuaFuLLSY(GameObject go)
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
