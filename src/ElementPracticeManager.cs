/*
 * Receives the element trial messages pushed by the server and routes them to the trial task
 * window. Each static handler turns the whole e.bytesData payload into one typed object with
 * DataHelperEx.BytesToObject. When that yields null, most handlers show a localized hint and the
 * award handler returns quietly. Otherwise the result goes on only if the task window exists and
 * is open, so updates that arrive while it is closed are discarded. Only the info handler opens
 * the window itself; WhetherTransferKuaFu is the entry from an activity and either opens its
 * window or asks before requesting a map transfer.
 */
using System;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using ICSharpCode.SharpZipLib;
using RalroTia;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;

public class ElementPracticeManager : IDisposable
{

    public ElementPracticeManager()
	{
	}


    /// <summary>
    /// 元素试炼信息
    /// </summary>
    /// <param name="e"></param>
    public static void CMD_KF_ELEMENTSHILIAN_INFO_DownMsg(MUSocketConnectEventArgs e)
    {
        // The window is opened before the payload is read, so it appears even when the payload
        // yields null and only the hint follows.
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_ElementPracticeTask, true, false, true, true);

        ElementSLStateInfo SLState = DataHelperEx.BytesToObject<ElementSLStateInfo>(e.bytesData, 0, e.bytesData.Length);

        if (SLState == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YUANSUSHILIANSHUJU343" ), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        ElementPracticeTaskUILogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ElementPracticeTask) as ElementPracticeTaskUILogic;
        if (temp != null && temp.isOpen())
        {
            temp.RefreshUIInfo(SLState);
        }
    }

    public static void CMD_KF_ELEMENTSHILIAN_SCENESSTATECHANGE_DownMsg(MUSocketConnectEventArgs e)
    {
        ElementSLStataChangInfo SLState = DataHelperEx.BytesToObject<ElementSLStataChangInfo>(e.bytesData, 0, e.bytesData.Length);

        if (SLState == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YUANSUSHILIANCHANGJING344" ), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        ElementPracticeTaskUILogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ElementPracticeTask) as ElementPracticeTaskUILogic;
        if (temp != null && temp.isOpen())
        {
            // Scene state changes go through the same RefreshUIInfo name as the full info message,
            // with the change object as argument.
            temp.RefreshUIInfo(SLState);
        }
    }

    public static void CMD_KF_ELEMENTSHILIAN_BOSSINFO_DownMsg(MUSocketConnectEventArgs e)
    {
        ElementSLBossInfo SLBoss = DataHelperEx.BytesToObject<ElementSLBossInfo>(e.bytesData, 0, e.bytesData.Length);

        if (SLBoss == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YUANSUSHILIANGUAIWU345" ), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        ElementPracticeTaskUILogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ElementPracticeTask) as ElementPracticeTaskUILogic;
        if (temp != null && temp.isOpen())
        {
            temp.RefreshBossState(SLBoss);
        }
    }

    public static void CMD_KF_ELEMENTSHILIAN_MEMBERSCOREINFO_DownMsg(MUSocketConnectEventArgs e)
    {
        ElmentSLTeamScoreInfo SLBoss = DataHelperEx.BytesToObject<ElmentSLTeamScoreInfo>(e.bytesData, 0, e.bytesData.Length);

        if (SLBoss == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YUANSUSHILIANGUAIWU345" ), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        ElementPracticeTaskUILogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ElementPracticeTask) as ElementPracticeTaskUILogic;
        if (temp != null && temp.isOpen())
        {
            temp.RefreshTeamMemberIntegralUI(SLBoss);
        }
    }

    

    public static void CMD_KF_ELEMENTSHILIAN_SCORECHANGEINFO_DownMsg(MUSocketConnectEventArgs e)
    {
        ElementSLScoreChangInfo changeEvent = DataHelperEx.BytesToObject<ElementSLScoreChangInfo>(e.bytesData, 0, e.bytesData.Length);

        if (changeEvent == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YUANSUSHILIANJIFEN346" ), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        // Only points credited by another role produce a hint. For example, SourceRoleId 5, RoleId
        // 7 and AddScore 30 show the teammate message formatted with 30, while own gains and zero
        // gains show nothing. The window refresh below runs in every case.
        if (changeEvent.SourceRoleId != changeEvent.RoleId)
        {
            if (changeEvent.AddScore > 0)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(AldaRix.GameEngine.Logic.Global.GetLang(string.Format(Localization.Get("STR_HUODEDUIYOUGONGXIANG347" ), changeEvent.AddScore.ToString())), 0, MainHintLogic.HintIconType.Goods);
            }
        }

        ElementPracticeTaskUILogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ElementPracticeTask) as ElementPracticeTaskUILogic;
        if (temp != null && temp.isOpen())
        {
            temp.RefreshSelfIntegralUI( changeEvent.CurScore,changeEvent.CurStage);
        }
    }

    public static void CMD_KF_ELEMENTSHILIAN_AWARDINFO_DownMsg(MUSocketConnectEventArgs e)
    {
        ElementSLAwardInfo slAward = DataHelperEx.BytesToObject<ElementSLAwardInfo>(e.bytesData, 0, e.bytesData.Length);

        if (slAward == null)
        {
            return;
        }

        ElementPracticeTaskUILogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ElementPracticeTask) as ElementPracticeTaskUILogic;
        if (temp != null && temp.isOpen())
        {
            // Awards queue up in AwardInfoList. Only an award added to an empty list triggers
            // RefreshCurrentStagePrizes; later ones wait in the list.
            if (temp.AwardInfoList.Count == 0)
            {
                temp.AwardInfoList.Add(slAward);
                temp.RefreshCurrentStagePrizes();
            }

            else
                temp.AwardInfoList.Add(slAward);
        }
    }

    public static void WhetherTransferKuaFu(ActivityAllVO vActivity, MapCodeType eMapCode = MapCodeType.HuanShuYuan_mapcode)
    {
        // On a cross-server map, the window whose type is stored in vActivity.MeiJu opens
        // directly. Elsewhere a confirmation box appears and, on confirm, a transfer to eMapCode
        // (default HuanShuYuan_mapcode) is requested with the activity ID.
        if (AldaRix.GameEngine.Logic.Global.isKuaFuMap())
        {
            TMUITool.UI((E_UIWindows_Type)vActivity.MeiJu, true, false, true, true);
        }
        else
        {
            TMUITool.MessageBox(Localization.Get("STR_JIJIANGQIANWANGSHENYUAN294"), (g) =>
            {
                KuaFuGoToMapManager.RequestToKuaFuMAP((int)eMapCode, vActivity.ID);
            });
        }
    }



    public static void ShowErrorMsg()
    {
    }

    public void Dispose()
    {
        
    }
}
