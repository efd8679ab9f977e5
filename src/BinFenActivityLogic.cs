/*
 * Runs the colourful-event window as a welfare-tab page. Open loads the full-screen window and
 * asks the server for the event data. InitBtnType builds the tab list from the welfare tab table,
 * and GetUINameByIndex supplies each tab's caption. The current event is picked once from the
 * colourful-activity table and cached in a static field shared by every instance.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// The colourful (BinFen) events: a tab for each event of the welfare tabs' colourful group (FuLiTab), each opening
/// its window beside it. HuiKuiVO is the event of the table that is running now; CurrentBinFenData is the role's
/// event data from the server.
/// </summary>
public class BinFenActivityLogic : FuLiBaseLogic
{
    public static BinFenActivityLogic Instance;

    private static ColorfulActivityTable s_HuiKuiVO;

    public BinFenHuiKuiData CurrentBinFenData;

    public BinFenActivityLogic()
    {
        // Every construction overwrites Instance, so it refers to the most recently created
        // object.
        Instance = this;
    }

    /// <summary>
    /// The event running now, else the last one of the table.
    /// </summary>
    public static ColorfulActivityTable HuiKuiVO
    {
        get
        {
            // The event is picked on first read only. Nothing in this class clears s_HuiKuiVO, so
            // the choice holds for the rest of the process.
            if (s_HuiKuiVO == null)
            {
                DateTime now = Global.GetCorrectDateTime();
                foreach (KeyValuePair<int, ColorfulActivityTable> item in ConfigVO<ColorfulActivityTable>.Instance.GetData())
                {
                    // Each entry is stored before the time test. With no running event the last
                    // entry iterated stays, and an empty table leaves null.
                    s_HuiKuiVO = item.Value;
                    if (item.Value.StartTime <= now && now <= item.Value.EndTime)
                    {
                        break;
                    }
                }
            }
            return s_HuiKuiVO;
        }
    }

    public bool IsInBinFenTime()
    {
        ColorfulActivityTable vo = HuiKuiVO;
        if (vo == null)
        {
            return false;
        }
        DateTime now = Global.GetCorrectDateTime();
        // The time is tested again because HuiKuiVO can be a fallback, or an event that has ended
        // since it was cached.
        return vo.StartTime <= now && now <= vo.EndTime;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BinFenActivity;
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
        LoadUIByPath(UIConst.UI_BINFENACTIVITY_PATH);
        OpenForm();
        GameInstance.Game.GetBinFenMainData();
    }

    public override void InitBtnType()
    {
        // Both lists are cleared first so that repeated calls rebuild them rather than append.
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
            // Only enabled tabs (Switch above zero) of the BINFEN group get a button. For example,
            // a BINFEN tab with Switch 0 is skipped.
            if (tab.Switch <= 0 || tab.group != (int)FuLiTabVO.TYPE_FULITAB.BINFEN)
            {
                continue;
            }
            BtnType.Add(item.Key);
            // Recommended tabs are also in BtnType, so BtnRecommand is a subset of it.
            if (tab.recommand)
            {
                BtnRecommand.Add(item.Key);
            }
        }
    }

    public override string GetUINameByIndex(int index)
    {
        FuLiTabVO tab = ConfigVO<FuLiTabVO>.Instance.GetData(index);
        // Turns each backslash-n pair from the config into a real line break. A missing tab yields
        // an empty caption.
        return tab != null ? tab.name.Replace("\\n", "\n") : string.Empty;
    }

    public override FuLiTabVO.TYPE_FULITAB ActivityGroup()
    {
        return FuLiTabVO.TYPE_FULITAB.BINFEN;
    }
}
