using System;
using AldaRix.Common;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;

/// <summary>
/// Feature opening: a feature listed in the announcement table (AnnouncedVO, by id) opens once the
/// role's main task count reaches the row's TaskNum; a feature without a row is open.
/// </summary>
public static class GongnengYugaoMgr
{
    private static AnnouncedVO GetAnnounced(int id)
    {
        DictionaryView<int, AnnouncedVO> all = ConfigVO<AnnouncedVO>.Instance.GetData();
        AnnouncedVO vo;
        if (all == null || !all.TryGetValue(id, out vo))
        {
            return null;
        }
        return vo;
    }

    public static bool IsGongNengOpened(GongNengIDs id, bool hint = true, bool hintUnOpenedStr = true)
    {
        if (id == GongNengIDs.None)
        {
            return true;
        }
        AnnouncedVO vo = GetAnnounced((int)id);
        bool opened = vo == null || vo.TaskNum <= 0 ||
            (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.MainTaskNum >= vo.TaskNum);
        if (!opened && hint)
        {
            Super.HintMainText(hintUnOpenedStr ? GetUnOpenedStr(id) : Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods);
        }
        return opened;
    }

    public static bool IsGongNengOpened(ushort id, bool hint = true, bool hintUnOpenedStr = true)
    {
        return IsGongNengOpened((GongNengIDs)id, hint, hintUnOpenedStr);
    }

    /// <summary>
    /// The window table gives a window no feature id, so a window waits on no announced feature.
    /// </summary>
    public static bool IsGongNengOpened(E_UIWindows_Type windowType, bool hint = true)
    {
        return IsGongNengOpened(GongNengIDs.None, hint, true);
    }

    public static string GetUnOpenedStr(GongNengIDs id)
    {
        AnnouncedVO vo = GetAnnounced((int)id);
        if (vo != null && vo.NeedTask > 0)
        {
            TaskVO task = ConfigVO<TaskVO>.Instance.GetData(vo.NeedTask);
            if (task != null)
            {
                return string.Format(Localization.Get("STR_GONGNENGSHANGWEIKAIQI2710"), task.Title);
            }
        }
        return Localization.Get("STR_GONGNENGWEIKAIQI2611");
    }

    /// <summary>
    /// Shows the "new feature" fly picture of SystemOpenVO id over root.
    /// </summary>
    public static void ReadyFlyingImgAnimation(GameObject root, int id, bool fly)
    {
        SystemOpenVO vo = ConfigVO<SystemOpenVO>.Instance.GetData(id);
        if (vo == null || root == null)
        {
            return;
        }
        GFyingImageExUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GFyingImage) as GFyingImageExUILogic;
        if (logic == null)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GFyingImage, true, false);
            logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GFyingImage) as GFyingImageExUILogic;
        }
        if (logic == null)
        {
            return;
        }
        logic.InitPart(vo);
        logic.DPSelectItem = fly ? OnFlyFinish : null;
        logic.Open();
    }

    public static void OnFlyFinish(object sender, EventArgs e)
    {
        GFyingImageExUILogic logic = sender as GFyingImageExUILogic;
        if (logic != null)
        {
            logic.DPSelectItem = null;
            logic.Close();
        }
    }
}
