/*
 * Builds the full-screen merged-server events window. Its tab IDs come from the welfare tab
 * config, keeping switched-on tabs of the merged-server group and marking the recommended ones.
 * Captions come from that config or, failing it, from the activity tab data. Opening closes any
 * open instance first, then loads the UI and plays the window-open sound.
 */
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.UIEngine;
using RalroTia;
using Server.Data;

/// <summary>
/// The merged-server events: a tab for each event of the welfare tabs' merged-server group (FuLiTab), then the
/// server's activity tabs of that group, each tab opening its event's window beside it.
/// </summary>
public class HeFuHuoDongMainUILogic : FuLiBaseLogic
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Main;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_HEFUHUODONG_MAIN_PATH);
        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenWelfare", 1, 0, false);
    }

    public override void InitBtnType()
    {
        // Both lists are cleared first so a rebuild never keeps tabs from an earlier call, and
        // with no config data they stay empty.
        BtnType.Clear();
        BtnRecommand.Clear();
        DictionaryView<int, FuLiTabVO> tabs = ConfigVO<FuLiTabVO>.Instance.GetData();
        if (tabs == null)
        {
            return;
        }
        foreach (KeyValuePair<int, FuLiTabVO> item in tabs)
        {
            FuLiTabVO tab = item.Value;
            if (tab.Switch <= 0 || tab.group != (int)FuLiTabVO.TYPE_FULITAB.HEFU)
            {
                continue;
            }
            BtnType.Add(item.Key);
            if (tab.recommand)
            {
                BtnRecommand.Add(item.Key);
            }
        }
    }

    public override string GetUINameByIndex(int index)
    {
        FuLiTabVO tab = ConfigVO<FuLiTabVO>.Instance.GetData(index);
        if (tab != null)
        {
            // Config text stores a backslash followed by n, and replacing it gives a real line
            // break, so a caption written A\nB shows on two lines.
            return tab.name.Replace("\\n", "\n");
        }
        MActivityTabItem activityTab = ActivityTabData.GetDataByID(index);
        // An ID unknown to both sources yields an empty caption.
        return activityTab != null ? activityTab.Name.Replace("\\n", "\n") : string.Empty;
    }

    public override FuLiTabVO.TYPE_FULITAB ActivityGroup()
    {
        return FuLiTabVO.TYPE_FULITAB.HEFU;
    }
}
