/*
 * Shows the in-battle score panel: two side totals, the top three damage entries, the player's own
 * score, and a state caption with a countdown. Open creates the damage dictionary that
 * NotifyDamageValue fills. Close clears that dictionary, resets the state and stops the panel's
 * coroutines, including the TickTic countdown started in InitializeComponent. Side totals and the
 * kill count are set through public properties and drawn by RefreshSceneScoreInfo. SceneInit sets
 * the state and the seconds left, which TickTic lowers once per second.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.Common;
using Server.Data;
using Server.Tools;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

public class BingHuoZhanGeInfoLogic : SelroRel
{
    /// <summary>
    /// Map code passed to XmlManager to read this battle map's monster settings.
    /// </summary>
    public const int BattleMapCode = 8000;

    #region Fields
    /// <summary>
    /// Side colors picked by showColorIndex in SetSceneInfo. Only 0 and 1 select from this array;
    /// any other value keeps the color the caller passed.
    /// </summary>
    private static readonly string[] ZHENYING_COLOR = new string[] {"2085D2","9E2D1E"};

    private const string n_Btn_Leave = "Btn_Leave";
    private const string n_Lbl_Title = "Lbl_Title";
    private const string n_Lbl_JiFen1 = "Lbl_JiFen1";
    private const string n_Lbl_JiFen2 = "Lbl_JiFen2";
    private const string n_Lbl_Info1 = "Lbl_Info1";
    private const string n_Lbl_Info2 = "Lbl_Info2";
    private const string n_Lbl_Info3 = "Lbl_Info3";
    private const string n_Lbl_MyJiFen = "Lbl_MyJiFen";
    private const string n_LblTimeTic = "LblTimeTic";
    private const string n_LblState = "LblState";

    private const string n_TimePanel = "TimePanel";
    private const string n_InfoPanel = "InfoPanel";
    private TMButton m_Btn_Leave;
    private UILabel m_Lbl_Title;
    private UILabel m_Lbl_JiFen1;
    private UILabel m_Lbl_JiFen2;
    private UILabel m_Lbl_Info1;
    private UILabel m_Lbl_Info2;
    private UILabel m_Lbl_Info3;
    private UILabel m_Lbl_MyJiFen;
    private UILabel m_LblTimeTic;
    private UILabel m_LblState;
    private GameObject m_TimePanel;
    private GameObject m_InfoPanel;
    /// <summary>
    /// Keeps each role's name and damage across NotifyDamageValue calls, so an entry that arrives
    /// without a name still shows the last name received for that role id.
    /// </summary>
    private DictionaryView<int, RoleDamageDataMini> damageDataDict = null;

    // 方便外面调用
    private UILabel[] m_names;
    /// <summary>
    /// Slots 0 to 2 hold the top-three rows and slot 3 holds the player's own score; SetSceneInfo
    /// indexes into this array.
    /// </summary>
    private UILabel[] _Names { get { return m_names; } }
    private int _KillEnemiesNum = 0; public int KillEnemiesNum { get { return _KillEnemiesNum; } set { _KillEnemiesNum = value; } }
    private int _TopScore = 0; public int TopScore { get { return _TopScore; } set { _TopScore = value; } }
    private int _SuiEnemiesNum = 0; public int SuiEnemiesNum { get { return _SuiEnemiesNum; } set { _SuiEnemiesNum = value; } }
    private int _TangEnemiesNum = 0; public int TangEnemiesNum { get { return _TangEnemiesNum; } set { _TangEnemiesNum = value; } }
    public int SideRoleNum0 = 0;
    public int SideRoleNum1 = 0;
    /// <summary>
    /// Seconds left on the countdown; SceneInit sets it and TickTic lowers it.
    /// </summary>
    private int CurrentTimes = 0;
    /// <summary>
    /// State value from SceneInit. At 4 or above, the leave button skips the confirmation dialog.
    /// </summary>
    private int CurrentState = 0;
    #endregion

    #region Implementation of SelroRel
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BingHuoZhanGeInfo;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        damageDataDict = new DictionaryView<int, RoleDamageDataMini>();
        LoadUIByPath(UIConst.UI_FUBEN_BINGHUOZHANGEINFO);
        OpenForm();
    }

    /// <summary>
    /// damageDataDict is set to null here, so NotifyDamageValue depends on Open having created a
    /// new dictionary.
    /// </summary>
    public override void Close()
    {
        if (damageDataDict != null)
        {
            damageDataDict.Clear();
            damageDataDict = null;
        }
        this.CurrentTimes = 0;
        this.CurrentState = 0;
        if (this.aTmUIPanel != null)
        {
            // Stops TickTic along with any other coroutine on the panel.
            this.aTmUIPanel.StopAllCoroutines();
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
        m_Btn_Leave = GetTMButton(n_Btn_Leave);
        m_Lbl_Title = GetLabel(n_Lbl_Title);
        m_Lbl_JiFen1 = GetLabel(n_Lbl_JiFen1);
        m_Lbl_JiFen2 = GetLabel(n_Lbl_JiFen2);
        m_Lbl_Info1 = GetLabel(n_Lbl_Info1);
        m_Lbl_Info2 = GetLabel(n_Lbl_Info2);
        m_Lbl_Info3 = GetLabel(n_Lbl_Info3);
        m_Lbl_MyJiFen = GetLabel(n_Lbl_MyJiFen);
        m_LblTimeTic = GetLabel(n_LblTimeTic);
        m_LblState = GetLabel(n_LblState);
        m_TimePanel = GetGameObject(n_TimePanel);
        m_InfoPanel = GetGameObject(n_InfoPanel);

        m_Lbl_JiFen1.text = Localization.Get("STR_MENGJUN4992");
        m_Lbl_JiFen2.text = Localization.Get("STR_JUNTUAN4993");

        m_Lbl_Info1.text = Localization.Get("STR_ZANWU635"); //暂无
        m_Lbl_Info2.text = Localization.Get("STR_ZANWU635");
        m_Lbl_Info3.text = Localization.Get("STR_ZANWU635");
        m_Lbl_MyJiFen.text = Localization.Get("STR_WODEDEFEN1052"); //我的得分

        m_names = new UILabel[] { m_Lbl_Info1, m_Lbl_Info2, m_Lbl_Info3, m_Lbl_MyJiFen };

        m_Btn_Leave.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (CurrentState < 4)
            {
                TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"),
                    delegate(GameObject sv) //确认回调
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    Close();
                });
            }
            else
            {
                if (Super.CgCtrl.IsPlaying())
                {
                    return;
                }
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                Close();
            }
        };
        CurrentTimes = 0;
        CurrentState = 0;
        StartCoroutine(TickTic(), "BingHuoZhanGeInfoLogic.TickTic");
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Refreshes the side totals, then replays the cached battle score list only if it was
        // updated less than 30000 GetCorrectLocalTime units ago. An older list is ignored, and the
        // rows keep their default text.
        RefreshSceneScoreInfo();
        if (Super.GData.BattleScoreList != null && Global.GetCorrectLocalTime() < Super.GData.LastUpdateBattleScoreListTicks + 30000L)
        {
	        NotifyDamageValue(Super.GData.BattleScoreList);
        }

        XElement fubenxml = XmlManager.GetGameMapSettingsXml(BattleMapCode, StringUtil.substitute("Monsters.Xml"));
        XElement mon8 = XmlManager.GetXElement(fubenxml, "Monster", "Code", "800002");
        if (mon8 != null)
        {
            int monbirthtype = XmlManager.GetXElementAttributeInt(mon8, "BirthType");
            string bossbirth = XmlManager.GetXElementAttributeStr(mon8, "TimePoints");
            DateTime birthday;
            if (DateTime.TryParse(bossbirth, out birthday))
            {
            }
        }
    }

    public void RefreshSceneScoreInfo()
    {
        // Each side total is a colored localized caption followed by the plain count.
        m_Lbl_JiFen1.text = ColorCode.EncodingText(Localization.Get("STR_JIAOTUAN4994"), "edddbf") + _SuiEnemiesNum + "";
        m_Lbl_JiFen2.text = ColorCode.EncodingText(Localization.Get("STR_MENGJUN4995"), "edddbf") + _TangEnemiesNum + "";

        // Slot 3 shows the player's own score. Its color is one value for BattleWhichSide 1 and
        // another for any other side.
        SetSceneInfo(3, Localization.Get("STR_WODEDEFEN4996"), KillEnemiesNum, AldaRix.GameEngine.Logic.Global.Data.roleData.BattleWhichSide != 1 ? "1abfef" : "ea0000");
    }

    /// <summary>
    /// Types 2, 3 and 4 set the state caption. Any other type leaves the caption unchanged but
    /// still sets and shows the countdown.
    /// </summary>
    public void SceneInit(int type, int leftSecs)
    {
        this.CurrentState = type;
        if (type == 2)
        {
            m_LblState.text = Localization.Get("STR_RUCHANGSHIJIAN4997");
        }
        else if (type == 3)
        {
            m_LblState.text = Localization.Get("STR_LIKAISHIJIAN4998");
        }
        else if (type == 4)
        {
            m_LblState.text = Localization.Get("STR_LIKAISHIJIAN4998");
        }
        this.CurrentTimes = leftSecs;
        m_LblTimeTic.text = UIHelper.FormatSecs1(this.CurrentTimes, ":");
    }

    private IEnumerator TickTic()
    {
        while (true)
        {
            // Decrementing stops at zero, so the label holds the zero time until SceneInit sets a
            // new value. The loop ends only when Close stops the coroutines.
            if (this.CurrentTimes > 0)
            {
                this.CurrentTimes--;
                m_LblTimeTic.text = UIHelper.FormatSecs1(this.CurrentTimes, ":");
            }
            yield return new WaitForSeconds(1);
        }
    }


    /// <summary>
    /// A rank is a position in damageList, and only the first three entries are read.
    /// </summary>
    public void NotifyDamageValue(List<RoleDamage> damageList)
    {
        int rank = 0;
        for (int i = 0; i < damageList.Count; i++)
        {
            if (rank >= 3) { break; }
            RoleDamage dv = damageList[i];
            if (!damageDataDict.ContainsKey(dv.RoleID))
            {
                damageDataDict.Add(dv.RoleID, new RoleDamageDataMini());
            }

            if (!string.IsNullOrEmpty(dv.RoleName))
            {
                damageDataDict[dv.RoleID].roleName = dv.RoleName;
            }
            damageDataDict[dv.RoleID].roleDamage = dv.Damage;

            // A FlagList whose first item is 1 picks side color index 0. Anything else, including
            // a missing flag list, picks index 1.
            if(dv.FlagList != null && dv.FlagList.Count > 0 && dv.FlagList[0] == 1)
            {
                SetSceneInfo(rank, damageDataDict[dv.RoleID].roleName,
                                damageDataDict[dv.RoleID].roleDamage, "ea0000", 0);
            }
            else
            {
                SetSceneInfo(rank, damageDataDict[dv.RoleID].roleName,
                                damageDataDict[dv.RoleID].roleDamage, "1abfef", 1);
            }

            ++rank;
        }

        // Fills the unused slots with the placeholder; a two-entry list leaves slot 2 showing the
        // empty text.
        for (; rank < 3; rank++)
        {
            SetSceneInfo(rank, null, 0, "ea0000", -1);
        }
    }

    /// <summary>
    /// Indices out of range are ignored, and a null or empty name shows the placeholder. For
    /// example, name "A", score 1200 and index 0 give "A  1200" in the caller's color.
    /// </summary>
    public void SetSceneInfo(int index, string name, double score, string color, int showColorIndex = -1)
    {
        if (index >= 0 && index < _Names.Length)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if (ZHENYING_COLOR.Length > showColorIndex && showColorIndex >= 0)
                {
                    color = ZHENYING_COLOR[showColorIndex];
                }
                _Names[index].text = ColorCode.EncodingText(name + "  " + score, color); //积分
            }
            else
            {
                _Names[index].text = Localization.Get("STR_ZANWU635"); //暂无
            }
        }
    }
 
    /// <summary>
    /// Cached per role id in damageDataDict.
    /// </summary>
    private class RoleDamageDataMini
    {
        public string roleName = string.Empty;
        public long roleDamage = 0;
    }
    #endregion
}
