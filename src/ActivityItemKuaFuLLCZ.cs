using UnityEngine;

/// <summary>
/// Cross-server Luolan siege entry; joining opens the activity's window.
/// </summary>
public class ActivityItemKuaFuLLCZ : ActivityItemBase
{
    public ActivityItemKuaFuLLCZ(GameObject go)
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
