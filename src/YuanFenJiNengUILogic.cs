using System.Collections.Generic;
using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// The couple skills: the skill list and the result of a level-up the server sends.
/// </summary>
public class YuanFenJiNengUILogic : SelroRel
{
    private List<CoupleSkillNotify> m_Skills;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuQiJiNeng;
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
        LoadUIByPath(UIConst.UI_FUQIJINENG_PATH);
        OpenForm();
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

    public void ReceiveSkillData(List<CoupleSkillNotify> skills)
    {
        m_Skills = skills;
        UILabel count = GetLabel("SkillCount");
        if (count != null)
        {
            count.text = skills != null ? skills.Count.ToString() : "0";
        }
    }

    /// <summary>
    /// A level-up that succeeded (Ret 1) shows the skill's new level.
    /// </summary>
    public void ReceiveLvUpData(CoupleSkillUpgradeRes res)
    {
        if (res == null || res.Ret != 1)
        {
            return;
        }
        UILabel level = GetLabel("SkillLevel");
        if (level != null)
        {
            level.text = res.RetLev.ToString();
        }
    }
}
