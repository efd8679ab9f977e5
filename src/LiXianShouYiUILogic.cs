/*
 * Window that shows rewards built up over a stored time span (experience, XingHun, a goods list)
 * and lets the player claim them once or doubled. InitializeComponent binds widgets and asks the
 * server for time info and goods. OnUILoadFinish sets the static Instance, reads the gold rate and
 * wires the two toggles. UpdateMingXiangInfo and LoadGoodsList fill the view from the values
 * passed in. The toggles set JiangLiNum to 1 or 2, which scales the experience used to project the
 * level after claiming. A claim sends SpriteGetMeditateExpCmd with 0 or 1, closes this window and
 * opens E_UIWindows_MinXiangUI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

public class LiXianShouYiUILogic : AldaRix.UIEngine.SelroRel
{
    protected const string n_LingQu_Button = "LingQu_Button";
    protected const string n_DoubleLingQu_Button = "DoubleLingQu_Button";
    protected const string n_Close_Button = "Close_Button";
    protected const string n_SYTimeInfo_Label = "SYTimeInfo_Label";
    protected const string n_BeforLv_Label = "BeforLv_Label ";
    protected const string n_NextLv_Label = "NextLv_Label";
    protected const string n_ExpInfo_Label = "ExpInfo_Label";
    protected const string n_GlodInfo_Label = "GlodInfo_Label";
    protected const string n_DoubleCost_Label = "DoubleCost_Label";
    protected const string n_1_Toggle = "1_Toggle";
    protected const string n_2_Toggle = "2_Toggle";
    protected const string n_ExpDouble_Label = "ExpDouble_Label";
    protected const string n_GlodDouble_Label = "GlodDouble_Label";
    protected const string n_LingQuInfo = "LingQuInfo";
    protected const string n_Goods_Panel = "Goods_Panel";
    protected const string n_Goods_Grid = "Goods_Grid";

    /// <summary>
    /// Set in OnUILoadFinish and cleared in Close, so it is non-null only while the window is open.
    /// </summary>
    public static LiXianShouYiUILogic Instance;

    protected TMButton m_LingQu_Button;
    protected TMButton m_DoubleLingQu_Button;
    protected TMButton m_Close_Button;
    protected UILabel m_SYTimeInfo_Label;
    protected UILabel m_BeforLv_Label;
    protected UILabel m_NextLv_Label;
    protected UILabel m_ExpInfo_Label;
    protected UILabel m_GlodInfo_Label;
    protected UILabel m_DoubleCost_Label;
    protected UIToggle m_1_Toggle;
    protected UIToggle m_2_Toggle;
    protected GameObject m_ExpDouble_Label;
    protected GameObject m_GlodDouble_Label;
    protected GameObject m_LingQuInfo;
    protected UIScrollView m_Goods_Panel;
    protected UIGrid m_Goods_Grid;
    private string NullLabel = "NullLabel";
    private UILabel m_NullLabel;


    /// <summary>
    /// Total seconds from the last UpdateMingXiangInfo call. Exprence and XingHun are derived from
    /// it in whole minutes.
    /// </summary>
    private int Seconeds;
    private long Exprence;
    private long XingHun;
    /// <summary>
    /// Cost of the double claim, recomputed in UpdateMingXiangInfo and checked against UserMoney
    /// before a double claim.
    /// </summary>
    private int UseGold;
    /// <summary>
    /// Stays 0, making the double cost 0, unless the MingXiangLingQu parameter array has at least
    /// two entries.
    /// </summary>
    private double UseGoldPerMinite;
    /// <summary>
    /// Claim multiplier set by the toggles: 1 for a single claim, 2 for a double claim.
    /// </summary>
    private int JiangLiNum = 1;
    /// <summary>
    /// -1 means not loaded yet. Being static, it is read from system params only on the first
    /// InitializeComponent and then shared.
    /// </summary>
    public static int VIPMingXiang2Times = -1;//event  需要的VIP等级
    public static int Double_VIPLevel = 5;//双倍领取  需要的VIP等级
    #region Initialize

    /// <summary>
    /// The server requests are sent last so that any response arrives after the widgets are bound.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_LingQu_Button = GetTMButton(n_LingQu_Button);
        m_DoubleLingQu_Button = GetTMButton(n_DoubleLingQu_Button);
        m_Close_Button = GetTMButton(n_Close_Button);
        m_SYTimeInfo_Label = GetLabel(n_SYTimeInfo_Label);
        m_BeforLv_Label = GetLabel(n_BeforLv_Label);
        m_NextLv_Label = GetLabel(n_NextLv_Label);
        m_ExpInfo_Label = GetLabel(n_ExpInfo_Label);
        m_GlodInfo_Label = GetLabel(n_GlodInfo_Label);
        m_DoubleCost_Label = GetLabel(n_DoubleCost_Label);
        m_1_Toggle = GetToggle(n_1_Toggle);
        m_2_Toggle = GetToggle(n_2_Toggle);
        m_ExpDouble_Label = GetGameObject(n_ExpDouble_Label);
        m_GlodDouble_Label = GetGameObject(n_GlodDouble_Label);
        m_LingQuInfo = GetGameObject(n_LingQuInfo);
        m_Goods_Panel = GetUIScrollView(n_Goods_Panel);
        m_Goods_Grid = GetGrid(n_Goods_Grid);

        m_LingQu_Button.MouseLeftButtonUp = new ButtonUpEventHandler(OnLingQu_ButtonClick);
        m_DoubleLingQu_Button.MouseLeftButtonUp = new ButtonUpEventHandler(OnDoubleLingQu_ButtonClick);
        m_Close_Button.MouseLeftButtonUp = new ButtonUpEventHandler(OnClose_ButtonClick);

       

        //event  VIP打折双倍时，因消耗变化需要的VIP等级
        if (VIPMingXiang2Times == -1)
        {
            VIPMingXiang2Times = ConfigSystemParam.GetSystemParamIntNumByName("VIPMingXiang2Times");
        }
        m_NullLabel = GetLabel(NullLabel);

        //event 请求数据
        GameInstance.Game.SpriteGetMeditateTimeInfoCmd();
        GameInstance.Game.CMD_SPR_GET_MEDITATE_GOODS_Request();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_LiXianShouYi;
    }

    /// <summary>
    /// An already open window is closed first, which clears Instance, so the UI is loaded again
    /// from scratch.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            this.Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_MINGXIANG_LINGQU_PATH);

        this.OpenForm();
    }

    /// <summary>
    /// Starts in single mode: toggle 1 on, toggle 2 off, then CheckChange applies that state to the
    /// buttons and labels.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {

        Instance = this;

        double[] gold = ConfigSystemParam.GetSystemParamDoubleArrayByName("MingXiangLingQu");
        if (gold != null && gold.Length >= 2)
        {
            UseGoldPerMinite = gold[0];
        }

        UIEventListener.Get(m_1_Toggle.gameObject).onClick = delegate (GameObject obj)
        {
            CheckChange();
        };

        UIEventListener.Get(m_2_Toggle.gameObject).onClick = delegate (GameObject obj)
        {
            DoubleCheckChange();
        };

        m_1_Toggle.value = true;
        m_2_Toggle.value = false;

        CheckChange();

        GameUIFrameLogic.GetInstance().CloseAllFullScreenUI();


    }
    #endregion

    public override void Close()
    {
        Instance = null;
        base.Close();
    }


    /// <summary>
    /// Shows only the single-claim button and projects the level from Exprence × 1. With no
    /// ChangeLifeCount the level goes through Global.SetLevel; otherwise STR_SHENJI6052 gets the
    /// count and the level.
    /// </summary>
    public void CheckChange()
    {

        JiangLiNum = 1;
        NGUITools.SetActive(m_DoubleLingQu_Button.gameObject, false);
        NGUITools.SetActive(m_LingQuInfo.gameObject, false);
        NGUITools.SetActive(m_LingQu_Button.gameObject, true);
        NGUITools.SetActive(m_ExpDouble_Label.gameObject, false);
        NGUITools.SetActive(m_GlodDouble_Label.gameObject, false);

        int NUPLV = GetUPLV(Exprence * JiangLiNum);

        m_NextLv_Label.text = Global.Data.roleData.ChangeLifeCount <= 0 ? string.Format(Global.GetLang("{0}"), Global.SetLevel(NUPLV)) : string.Format(Localization.Get("STR_SHENJI6052"), Global.Data.roleData.ChangeLifeCount, NUPLV);

    }
    /// <summary>
    /// The double button always shows, but below Double_VIPLevel the cost label is hidden and
    /// LingQuInfo is shown instead. The projection uses Exprence × 2.
    /// </summary>
    public void DoubleCheckChange()
    {

        JiangLiNum = 2;
        NGUITools.SetActive(m_LingQu_Button.gameObject, false);
        NGUITools.SetActive(m_DoubleLingQu_Button.gameObject, true);
        NGUITools.SetActive(m_DoubleCost_Label.gameObject, (Global.Data.roleData.VIPLevel >= Double_VIPLevel));//event VIP等级不够时，不显示双倍需要消耗
        NGUITools.SetActive(m_LingQuInfo.gameObject, (Global.Data.roleData.VIPLevel < Double_VIPLevel));//event VIP等级不够时，显示消耗文本提示
        NGUITools.SetActive(m_ExpDouble_Label.gameObject, true);
        NGUITools.SetActive(m_GlodDouble_Label.gameObject, true);
        int NUPLV = GetUPLV(Exprence * JiangLiNum);

        m_NextLv_Label.text = Global.Data.roleData.ChangeLifeCount <= 0 ? string.Format(Global.GetLang("{0}"), Global.SetLevel(NUPLV)) : string.Format(Localization.Get("STR_SHENJI6052"), Global.Data.roleData.ChangeLifeCount, NUPLV);

    }
    

    #region Button
    void OnLingQu_ButtonClick(GameObject go)
    {
        LingQu_OnClick(0);
    }

    void OnDoubleLingQu_ButtonClick(GameObject go)
    {

        // The button stays clickable below the VIP level, so the gate is checked again here.
        if (Global.Data.roleData.VIPLevel < Double_VIPLevel)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_JIHOUKEYILINGQU6545"), Double_VIPLevel));
            return;
        }
        LingQu_OnClick(1);

    }

    void OnClose_ButtonClick(GameObject go)
    {
        Close();
    }



    /// <summary>
    /// 领取
    /// </summary>
    /// <param name="multi"></param>
    public void LingQu_OnClick(int multi)
    {
        // The MingXiangAwards hint is removed before any check, even when the claim is refused.
        HintQueueUILogic hintQueueUILogic = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (hintQueueUILogic != null) hintQueueUILogic.RemoveHint(HintQueueUILogic.HintTypes.MingXiangAwards, true);

        // There is nothing to claim only when there is no experience and the goods grid has no
        // children.
        if (Exprence <= 0 && m_Goods_Grid.transform.childCount <= 0)
        {
            Super.HintMainText(Localization.Get("STR_MEIYOUKELINGQUDE6546"));
            return;
        }
        if (multi == 1)
        {
            int needVip = ConfigSystemParam.GetSystemParamIntNumByName("VIPMingXiang2Times");

            // Below the cost, the player gets a hint and a guide window and nothing is sent.
            // Otherwise the claim waits for confirmation in a dialog that shows UseGold.
            if (UseGold > Global.Data.roleData.UserMoney)
            {
                Super.HintMainText(Localization.Get("STR_ZUANSHIBUZU2988"));
                PlayZone.GetInstance().ShowBaodianGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            }
            else
            {

                TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOULINGQUDUOBEI5071"), new UIEventListener.VoidDelegate(delegate (GameObject g)
                {
                    GameInstance.Game.SpriteGetMeditateExpCmd(multi);

                    Close();
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_MinXiangUI, false, false, true, true);
                }),


                null, MsgBoxUILogic.MsgBoxBtnType.IsGetDouble, 40, UseGold);

            }
        }
        else
        {
            GameInstance.Game.SpriteGetMeditateExpCmd(multi);

            Close();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MinXiangUI, false, false, true, true);
        }
    }
    #endregion


    /// <summary>
    /// 更新冥想信息
    /// </summary>
    public void UpdateMingXiangInfo(int secs1 = -1, int secs2 = -1, long newexpr = 0)
    {
        //冥想时间  发冥想时间升级影响
        if (secs1 >= 0 || secs2 >= 0)
        {
            // Reached only when secs1 or secs2 is non-negative; the defaults skip the recompute
            // and just refresh the labels. Each part is cut to whole minutes separately: secs1
            // 150, secs2 90 and expr 10 give 2×10 + 1×10 = 30.
            Seconeds = secs1 + secs2;



            int xinghun;
            long expr = Global.GetMingXiangExpr(out xinghun);
            Exprence = (secs1 / 60) * expr;
            Exprence += (secs2 / 60) * expr;
            XingHun = (secs1 / 60) * xinghun;
            XingHun += (secs2 / 60) * xinghun;

        }

        // Refreshes from stored values, so the labels keep their previous numbers when the
        // recompute is skipped.
        m_ExpInfo_Label.text = Exprence.ToString();
        m_GlodInfo_Label.text = XingHun.ToString();
        // Whole minutes times the rate, rounded up: 300 s at 1.5 gives 5 × 1.5 = 7.5, so 8.
        UseGold = Mathf.CeilToInt((Seconeds / 60) * (float)UseGoldPerMinite);
        // White when the player can afford the double claim, red otherwise.
        if (Global.Data.roleData.UserMoney >= UseGold)
        {
            m_DoubleCost_Label.color = NGUIText.ParseColor("ffffff");
        }
        else
        {
            m_DoubleCost_Label.color = NGUIText.ParseColor("f94f4f");
        }
        m_DoubleCost_Label.text = UseGold.ToString();

        // Hours and minutes-within-hour, each two digits: 3725 s gives "01" and "02".
        m_SYTimeInfo_Label.text = string.Format(Localization.Get("STR_XIAOSHIFENZHONG6547"),
            "ffffff", (Seconeds / 3600).ToString("00"), ((Seconeds / 60) % 60).ToString("00"),
        "7ae47a", string.Format(Localization.Get("STR_MANSHOUYIXIAOSHI6548"), 72));

        m_BeforLv_Label.text = Global.Data.roleData.ChangeLifeCount <= 0 ? Global.Data.roleData.UiLevel : string.Format(Localization.Get("STR_SHENJI6052"), Global.Data.roleData.ChangeLifeCount, Global.Data.roleData.Level);
        // Uses the current JiangLiNum so the toggle choice survives a refresh.
        int currentLv = GetUPLV(Exprence * JiangLiNum);
        m_NextLv_Label.text = Global.Data.roleData.ChangeLifeCount <= 0 ? Global.SetLevel(currentLv) : string.Format(Localization.Get("STR_SHENJI6052"), Global.Data.roleData.ChangeLifeCount, currentLv);
    }

    /// <summary>
    /// 加载物品列表
    /// </summary>
    /// <param name="goodsDataList"></param>
    public void LoadGoodsList(List<GoodsData> goodsDataList)
    {
        // Null or empty input shows the NullLabel placeholder. Otherwise each goods gets an icon
        // in the grid, with a UIDragScrollView added if missing so the icons scroll the panel.
        m_Goods_Grid.Clear();
        if (goodsDataList != null && goodsDataList.Count != 0)
        {
            for (int i = 0; i < goodsDataList.Count; i++)
            {
                GoodsIcon goodsIcon = GetGoodsIcon();
                goodsIcon.gameObject.SetActive(true);
                goodsIcon.SetPartent(m_Goods_Grid.transform);
                goodsIcon.goodsData = goodsDataList[i];

                UIDragScrollView scrollView = goodsIcon.GetComponent<UIDragScrollView>();
                if (scrollView == null)
                {
                    goodsIcon.gameObject.AddComponent<UIDragScrollView>();
                }
            }
            m_NullLabel.gameObject.SetActive(false);
        }
        else
        {
            m_NullLabel.gameObject.SetActive(true);
        }
        m_Goods_Grid.Reposition();
        m_Goods_Panel.ResetPosition();
    }

    /// <summary>
    /// 计算冥想升级等级
    /// </summary>
    /// <param name="exp"></param>
    /// <returns></returns>
    int GetUPLV(long exp)
    {
        // Returns 100 when the current level is past the end of the level-up table. Otherwise it
        // adds per-level requirements from the current level until the sum reaches exp +
        // Experience, counting levels gained. Level 10, Experience 50, exp 300, table[10]=200,
        // table[11]=300: 200 < 350, then 500 ≥ 350, so one level is gained and 11 is projected.
        double Exp = 0 ; //当前级经验
        double CEX = 0;//临时经验 当前经验 + 升级经验
        if (Global.Data.roleData.Level <= Global.Data.LevelUpExperienceList.Length - 1)
        {
            bool isGetLevel = true;
            int addLevel = 0;
            double bonus = 1;
            while (isGetLevel == true)
            {//event 经验到100级上限时，及时停止计算，防止越界报错
                // While the max-level handler is open, stepping past the table's last index clamps
                // the gain to the levels left (never below 0) and ends the loop. When it is
                // closed, the index is clamped below instead and the last entry is added again.
                if (!MainUILogic.MaxLevelHandlerIsClose && (Global.Data.roleData.Level + addLevel) > (Global.Data.LevelUpExperienceList.Length - 1))
                {
                    addLevel = Math.Max(Global.Data.LevelUpExperienceList.Length - 1 - Global.Data.roleData.Level, 0);
                    isGetLevel = false;
                    break;
                }
                Exp = Global.Data.LevelUpExperienceList[Math.Min(Global.Data.roleData.Level + addLevel, Global.Data.LevelUpExperienceList.Length - 1)];
                Exp *= bonus;

                CEX += Exp;

                if (CEX >= (exp + Global.Data.roleData.Experience))
                {
                    isGetLevel = false;
                    break;
                }

                addLevel++;
            }


            // At or above the max ZhuanZhi level the cap is the PlayerMaxLevel param. Otherwise
            // the cap is the max level of the next ZhuanZhi level, since here ZhuanZhiLv is always
            // below MaxZhuanzhi.
            int MaxZhuanzhi = ZhuanZhiVO.GetMaxZhuanZhiLv(Global.Data.roleData.Occupation);
            if (Global.Data.roleData.ZhuanZhiLv >= MaxZhuanzhi)
            {
                return Mathf.Min(Global.Data.roleData.Level + addLevel, ConfigSystemParam.GetSystemParamIntNumByName("PlayerMaxLevel"));
            }
            int MaxV = ZhuanZhiVO.GetMaxLvByZhuanZhiLv(Global.Data.roleData.Occupation, Global.Data.roleData.ZhuanZhiLv + (MaxZhuanzhi > Global.Data.roleData.ZhuanZhiLv ? 1 : 0));
            return Mathf.Min(Global.Data.roleData.Level + addLevel, MaxV);
        }

        return 100;
    }
}
