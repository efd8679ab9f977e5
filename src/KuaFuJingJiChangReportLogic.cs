/*
 * Cross-server version of the arena report window. It keeps the base report behaviour and only
 * changes the window type and sends the challenge-list and detail requests through the
 * cross-server arena logic, always for the local role's ID.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameFramework;

public class KuaFuJingJiChangReportLogic : JingJiChangReportLogic
{
    //界面类型
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangReport;
    }

    //请求挑战信息列表
    public override void SpriteGetChallengeInfoListCmd(int pageIndex)
    {
        KuaFuJingJiChangLogic.RequestChallengeInfo(Global.Data.RoleID, pageIndex);
    }

    //查询详细信息
    public override void SpriteJingJiDetailCmd(int type)
    {
        // The int type from the base class is cast straight to the cross-server rank enum, so
        // callers must pass that enum's values.
        KuaFuJingJiChangLogic.RequestDetailInfo(Global.Data.RoleID, (KuaFuJingJiChangLogic.RankType)type);
    }
}
