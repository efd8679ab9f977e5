/*
 * Links the dragon battle activity item to DragonBattleManager. Asking for info goes to the
 * manager, and the reply text sets the tries-left display. Pressing join acts like clicking the
 * item.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Dragon battle entry; the manager reports "used:left" entries, shown as the tries left.
/// </summary>
public class ActivityItemDragon : ActivityItemBase
{
    public ActivityItemDragon(GameObject go)
        : base(go)
    {
        // Points the item's game object back at this item, so its handlers reach these overrides.
        itemGo.itemBase = this;
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
        DragonBattleManager.RequestServerInfo();
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
        // Empty text leaves the display as the base refresh set it.
        if (string.IsNullOrEmpty(param))
        {
            return;
        }
        string[] fields = param.Split(':');
        int useTimes = Global.SafeConvertToInt32(fields[0]);
        int leftTimes = Global.SafeConvertToInt32(fields[1]);
        // The total is used plus left, so "2:3" shows 3 left of 5.
        SetLeftTimes(leftTimes, useTimes + leftTimes);
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
