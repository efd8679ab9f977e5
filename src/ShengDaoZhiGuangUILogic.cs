/*
 * Shows a full-screen window whose rule and time texts come from localization. It also offers a
 * static check of whether the event period, read from system configuration, contains the current
 * time.
 */
using System;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.Common;

public class ShengDaoZhiGuangUILogic : SelroRel
{
	protected const string n_HuoDongDesc = "HuoDongDesc";
	protected const string n_HuoDongTime = "HuoDongTime";

	protected UILabel m_HuoDongDesc;
	protected UILabel m_HuoDongTime;

    public static int BangGongRate = 1;//帮宫加成

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ShengDaoZhiGuang;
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
		base.Open();
		LoadUIByPath(UIConst.UI_ShengDaoZhiGuang_PATH);
		OpenForm();
	}

	public override void Close()
	{
		if (aTmUIPanel != null)
		{
			aTmUIPanel.StopAllCoroutines();
		}

		base.Close();
	}

	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}
		m_HuoDongDesc = GetLabel(n_HuoDongDesc);
		m_HuoDongTime = GetLabel(n_HuoDongTime);

		m_HuoDongDesc.text = TMUITool.GetStringByLocalization("STR_SDZG_Rule");
		m_HuoDongTime.text = TMUITool.GetStringByLocalization("STR_SDZG_Time");
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{

	}

    private static string mStartStr;
    private static string mEndStr;
    /// <summary>
    /// The "SDZGCreTime" parameter must hold "start,end" in a form DateTime.Parse accepts. Extra
    /// fields are ignored, an empty value or fewer than two fields gives false, and unparsable text
    /// throws a FormatException.
    /// </summary>
    public static bool IsShengDaoZhiGuangOpen()
    {
        string systemParam = ConfigSystemParam.GetSystemParamByName("SDZGCreTime", true);
        if (string.IsNullOrEmpty(systemParam))
        {
            return false;
        }
        string[] strArray = systemParam.Split(new char[] { ',' });
        if (strArray.Length < 2)
        {
            return false;
        }
        // The raw start and end strings are kept in static fields and overwritten on each check.
        mStartStr = strArray[0];
        mEndStr = strArray[1];
        DateTime startTime = DateTime.Parse(mStartStr);
        DateTime endTime = DateTime.Parse(mEndStr);
        DateTime nowTime = Global.GetCorrectDateTime();
        // Both bounds are exclusive: a current time equal to the start or end tick counts as
        // closed.
        if ((nowTime.Ticks > startTime.Ticks) &&
            (nowTime.Ticks < endTime.Ticks))
        {
            return true;
        }
        return false;
    }
}
