/*
 * Links the arena activity item to KuaFuJingJiChangLogic. It asks for the current role's challenge
 * times and turns the reply into a tries-left count. Pressing join acts like clicking the item.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Cross-server arena entry; the times reply gives "usedFree:free:usedVip:vip" challenges.
/// </summary>
public class ActivityItemKuaFuJJC : ActivityItemBase
{
    public ActivityItemKuaFuJJC(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
        KuaFuJingJiChangLogic.RequestTimesInfo(Global.Data.RoleID);
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
        if (string.IsNullOrEmpty(param))
        {
            return;
        }
        string[] fields = param.Split(':');
        int useFree = Global.SafeConvertToInt32(fields[0]);
        int free = Global.SafeConvertToInt32(fields[1]);
        int useVip = Global.SafeConvertToInt32(fields[2]);
        int vip = Global.SafeConvertToInt32(fields[3]);
        // Tries left are the free and vip counts minus their used ones, out of free plus vip. For
        // example "1:5:0:2" gives 5-1+2-0 = 6 left of 7.
        SetLeftTimes(free - useFree + vip - useVip, free + vip);
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
