using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// The colourful (BinFen) event window. HuiKuiVO is the event of the table that is running now;
/// CurrentBinFenData is the role's event data from the server.
/// </summary>
public class BinFenActivityLogic : SelroRel
{
    public static BinFenActivityLogic Instance;

    private static ColorfulActivityTable s_HuiKuiVO;

    public BinFenHuiKuiData CurrentBinFenData;

    public BinFenActivityLogic()
    {
        Instance = this;
    }

    /// <summary>
    /// The event running now, else the last one of the table.
    /// </summary>
    public static ColorfulActivityTable HuiKuiVO
    {
        get
        {
            if (s_HuiKuiVO == null)
            {
                DateTime now = Global.GetCorrectDateTime();
                foreach (KeyValuePair<int, ColorfulActivityTable> item in ConfigVO<ColorfulActivityTable>.Instance.GetData())
                {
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
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_BINFENACTIVITY_PATH);
        OpenForm();
        GameInstance.Game.GetBinFenMainData();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        TMButton close = GetTMButton("BtnClose");
        if (close != null)
        {
            close.MouseLeftButtonUp = s => Close();
        }
    }
}
