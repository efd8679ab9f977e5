/*
 * Shows the end-of-battle result screen: a win or end banner, the player's damage share, rank and
 * total rewards, and two lists made from the rank row template (the damage ranking and the special
 * awards). Open closes the entrance UI and any open message box, resets a 10-second countdown and
 * loads the layout. InitializeComponent binds widgets and puts a blurred scene texture behind
 * them, which Close hands back. ShowAngelPalaceJieSuan fills the screen from the settlement data.
 * Update counts down and, at zero, runs the same NPC script as the button and closes.
 */
using UnityEngine;
using System;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.Common;

public class AngelPalaceJieSuanUILogic : SelroRel
{
    /// <summary>
    /// Only the number is passed in, and the localized format string places it in the sentence;
    /// m_TimeName must be bound before this is set.
    /// </summary>
    private string _TimeValue { set { m_TimeName.text = string.Format(Localization.Get("STR_HOUZIDONGLIKAI4986"), value); } }

    #region  名字

    /// <summary>
    /// Names searched in the window's loaded layout; each must match an object there, or the Get
    /// call yields no widget.
    /// </summary>
    protected const string n_Button1 = "Button1";
    protected const string n_TimeDownValue = "TimeDownValue";
    protected const string n_TimeName = "TimeName";
    protected const string n_ShiBaiLabel = "ShiBaiLabel";
    protected const string n_HuoDeJiangLiLabel = "HuoDeJiangLiLabel";
    protected const string n_DaoJuJiangLiLabel = "DaoJuJiangLiLabel";
    protected const string n_Label01 = "Label01";
    protected const string n_Label02 = "Label02";
    protected const string n_MyBaiFenBiLabel = "MyBaiFenBiLabel";
    protected const string n_MyBaiFenBiLabelValue = "MyBaiFenBiLabelValue";
    protected const string n_MyRankLabel = "MyRankLabel";
    protected const string n_MyRankLabelValue = "MyRankLabelValue";
    protected const string n_Background = "Background";
    protected const string n_CommonReward = "CommonReward";
    protected const string n_TimeDown = "TimeDown";
    protected const string n_RightUI = "RightUI";
    protected const string n_shengli1 = "shengli1";
    protected const string n_shibai1 = "shibai1";
    protected const string n_JieShuCenter = "JieShuCenter";
    protected const string n_RankItem = "RankItem";
    protected const string n_RankScrollView = "RankScrollView";
    protected const string n_CommonRewardGrid = "CommonRewardGrid";
    protected const string n_ItemRewardGrid = "ItemRewardGrid";
    protected const string n_RankGrid = "RankGrid";
    protected const string n_ActivityTmpGridObj = "ActivityTmpGridObj"; 
    protected const string n_SpecialRankGrid = "SpecialRankGrid";
    protected const string n_goldRewardNum = "goldRewardNum";
    protected const string n_zuanShiRewardNum = "zuanShiRewardNum";

    /// <summary>
    /// These names are searched inside each cloned row, not in the window root.
    /// </summary>
    protected const string n_RankSprite = "RankSprite";
    protected const string n_BgSel = "BgSel";
    protected const string n_SpecialHurtSprite = "SpecialHurtSprite";
    protected const string n_MingCiLabel = "MingCiLabel";
    protected const string n_NameLabel = "NameLabel";
    protected const string n_HurtNumLabel = "HurtNumLabel";
    protected const string n_BaiFenBiLabel = "BaiFenBiLabel";
    protected const string n_GoldNumLabel = "GoldNumLabel";
    protected const string n_Gold2NumLabel = "Gold2NumLabel";
    protected const string n_Bg = "Bg";
    protected const string n_ZuanShiAward = "ZuanShiAward";
    protected const string n_ZhuanShiNumLabel = "ZhuanShiNumLabel";

    #endregion

    #region 组件

    protected TMButton m_Button1;
    protected UILabel m_TimeDownValue;
    protected UILabel m_TimeName;
    protected UILabel m_ShiBaiLabel;
    protected UILabel m_HuoDeJiangLiLabel;
    protected UILabel m_DaoJuJiangLiLabel;
    protected UILabel m_Label01;
    protected UILabel m_Label02;
    protected UILabel m_MyBaiFenBiLabel;
    protected UILabel m_MyBaiFenBiLabelValue;
    protected UILabel m_MyRankLabel;
    protected UILabel m_MyRankLabelValue;
    protected UITexture m_Background;
    protected GameObject m_CommonReward;
    protected GameObject m_TimeDown;
    protected GameObject m_RightUI;
    protected GameObject m_shengli1;
    protected GameObject m_shibai1;
    protected GameObject m_JieShuCenter;
    protected GameObject m_RankItem;
    protected UIScrollView m_RankScrollView;
    protected UIGrid m_CommonRewardGrid;
    protected UIGrid m_ItemRewardGrid;
    protected UIGrid m_RankGrid;
    protected UIGrid m_ActivityTmpGridObj;
    protected UIGrid m_SpecialRankGrid;
    protected UILabel m_goldRewardNum;
    protected UILabel m_zuanShiRewardNum;
    #endregion
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_AngelPalaceJieSuanUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }

    #region Open
    public override void Open()
    {
        // The entrance window is closed first if it is open.
        var uiEntrance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_UIEntrance) as UIEntranceLogic;
        if (uiEntrance != null && uiEntrance.isOpen())
        {
            uiEntrance.Close();
        }
        m_bIsFullScreenUI = false;

        // Re-opening closes the old instance first, which also releases its blurred background
        // before a new one is taken.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        // Both the seconds and the fraction accumulator restart on every Open, so each result
        // screen gets the full 10 seconds.
        lastTime = 10;
        tmptime = 0;
        // Any message box still open is closed so it does not stay on top of the result screen.
        if (MsgBoxUILogic.Current != null)
        {
            MsgBoxUILogic.Current.Close();
        }
        LoadUIByPath(UIConst.UI_AngelPalaceJiesuan_PATH);
        OpenForm();
    }

    /// <summary>
    /// The blurred texture obtained in InitializeComponent is released and unlinked before the base
    /// close. If m_Background was never bound, this step is skipped.
    /// </summary>
    public override void Close()
    {
        if (m_Background != null)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture, false);
            m_Background.mainTexture = null;
        }
        base.Close();
    }
    #endregion

    #region  InitializeComponent
    /// <summary>
    /// On a failed load the window closes. Otherwise every widget is bound, and the background
    /// texture is requested last from UIManage; Close gives that texture back.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_Button1 = GetTMButton(n_Button1);
        m_TimeDownValue = GetLabel(n_TimeDownValue);
        m_TimeName = GetLabel(n_TimeName);
        m_ShiBaiLabel = GetLabel(n_ShiBaiLabel);
        m_HuoDeJiangLiLabel = GetLabel(n_HuoDeJiangLiLabel);
        m_DaoJuJiangLiLabel = GetLabel(n_DaoJuJiangLiLabel);
        m_Label01 = GetLabel(n_Label01);
        m_Label02 = GetLabel(n_Label02);
        m_MyBaiFenBiLabel = GetLabel(n_MyBaiFenBiLabel);
        m_MyBaiFenBiLabelValue = GetLabel(n_MyBaiFenBiLabelValue);
        m_MyRankLabel = GetLabel(n_MyRankLabel);
        m_MyRankLabelValue = GetLabel(n_MyRankLabelValue);
        m_Background = GetUITexture(n_Background);
        m_CommonReward = GetGameObject(n_CommonReward);
        m_TimeDown = GetGameObject(n_TimeDown);
        m_RightUI = GetGameObject(n_RightUI);
        m_shengli1 = GetGameObject(n_shengli1);
        m_shibai1 = GetGameObject(n_shibai1);
        m_JieShuCenter = GetGameObject(n_JieShuCenter);
        m_RankItem = GetGameObject(n_RankItem);
        m_RankScrollView = GetUIScrollView(n_RankScrollView);
        m_CommonRewardGrid = GetGrid(n_CommonRewardGrid);
        m_ItemRewardGrid = GetGrid(n_ItemRewardGrid);
        m_RankGrid = GetGrid(n_RankGrid);
        m_ActivityTmpGridObj = GetGrid(n_ActivityTmpGridObj);
        m_SpecialRankGrid = GetGrid(n_SpecialRankGrid);
        m_goldRewardNum = GetLabel(n_goldRewardNum);
        m_zuanShiRewardNum = GetLabel(n_zuanShiRewardNum);

        m_Button1.MouseLeftButtonUp = OnButton1Click;

        if (m_Background != null)
        {
            m_Background.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
        }

    }
    #endregion


    /// <summary>
    /// Leaves at once with the same script call that Update makes when the countdown ends.
    /// </summary>
    private void OnButton1Click(GameObject go)
    {
        GameInstance.Game.SpriteRunNPCScript(1000000, 10);
        Close();
    }

    #region  OnUILoadFinish
    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    #endregion

    #region

    /// <summary>
    /// Fraction of a second built up from deltaTime; Open sets it back to 0.
    /// </summary>
    private float tmptime = 0;

    /// <summary>
    /// Seconds before the screen leaves by itself. It starts at 10 and is reset to 10 on each
    /// open.
    /// </summary>
    private long lastTime = 10;

	/// <summary>
	/// 收到了结算的通知
	/// </summary>
	/// <param name="data"></param>
    public void ShowAngelPalaceJieSuan(AngelTempleJieSuanRankData data)
    { 
        // Null data leaves the screen as it is.
        if (data != null)
        {
            // Only one of the two banners is switched on here; the other keeps the state it has in
            // the layout.
            if (data.m_IsKillBoss)
            {
                m_shengli1.SetActive(true);
            }
            else
            {
                m_JieShuCenter.SetActive(true);
            }

            #region 设置我的结算信息
            if (data.m_SelfRankInfo != null)
            {
                // The ratio is rounded to four decimals and then scaled to a percent; 25000 of
                // 100000 shows "25%".
                m_MyBaiFenBiLabelValue.text = (Math.Round((double)(data.m_SelfRankInfo.m_DamageValue * 1.0f / data.m_SelfRankInfo.m_BossMaxHP), 4) * 100).ToString() + "%";
                // A rank of zero or less shows the unranked text.
                if (data.m_SelfRankInfo.m_Rank <= 0)
                {
                    m_MyRankLabelValue.text = Localization.Get("STR_RANK_WEISHANGBANG");
                }
                else
                {
                    m_MyRankLabelValue.text = data.m_SelfRankInfo.m_Rank.ToString();
                }
                // When special awards exist, the player's own entries in that list are added on
                // top of the rank rewards. Every matching entry counts, so one player can add more
                // than once.
                if(data.m_SpecialList!=null&&data.m_SpecialList.Count>0)
                {
                    long golds = 0;
                    long zhuanshi = 0;
                    for (int i = 0; i < data.m_SpecialList.Count; i++)
                    {
                        if (data.m_SpecialList[i] != null && data.m_SpecialList[i].m_RoleId == Global.Data.RoleID)
                        {
                            golds = golds + data.m_SpecialList[i].m_AwardGolds;
                            zhuanshi = zhuanshi + data.m_SpecialList[i].m_AwardBindDiamond;
                        }
                    }
                    // Example: rank golds of 100 and 50, plus own special golds of 20 and 30, show
                    // "200". Diamonds add up the same way.
                    m_goldRewardNum.text = (data.m_SelfRankInfo.m_AwardGolds1 + data.m_SelfRankInfo.m_AwardGolds2 + golds).ToString();
                    m_zuanShiRewardNum.text = (data.m_SelfRankInfo.m_AwardBindDiamonds + zhuanshi).ToString();
                }
                else
                {
                    // With no special awards, the totals are the rank rewards alone.
                    m_goldRewardNum.text = (data.m_SelfRankInfo.m_AwardGolds1 + data.m_SelfRankInfo.m_AwardGolds2).ToString();
                    m_zuanShiRewardNum.text = (data.m_SelfRankInfo.m_AwardBindDiamonds).ToString();
                }
               
            }
            #endregion

            #region
            if (data.m_RankList != null)
            {
                // Each entry makes a new row from the template; rows are not pooled or cleared
                // here.
                for (int i = 0; i < data.m_RankList.Count; i++)
                {
                    var item = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem);
                    item.SetActive(true);
                    // Rows are named by list index, not by rank, and zero-padded so string order
                    // follows list order.
                    item.name = string.Format("{0:000}", i);
                    var bgsel = GetSprite(n_BgSel, item);
                    // The highlight sprite is only switched on for the player's row; other rows
                    // keep the template's state.
                    if (data.m_RankList[i].m_RoleId == Global.Data.RoleID)
                    {
                        if (bgsel != null)
                            bgsel.gameObject.SetActive(true);
                    }

                    var roleName = GetLabel(n_NameLabel, item);
                    var hurtNum = GetLabel(n_HurtNumLabel, item);
                    var BaiFenBiLabel = GetLabel(n_BaiFenBiLabel, item);
                    var gold = GetLabel(n_GoldNumLabel, item);
                    var gold2 = GetLabel(n_Gold2NumLabel, item);
                    var mingci = GetLabel(n_MingCiLabel, item);
                    var rankSprite = GetSprite(n_RankSprite, item);
                    var zuanshiAward = GetGameObject(n_ZuanShiAward, item);
                    var zuanshiNum = GetLabel(n_ZhuanShiNumLabel, item);
                    // Ranks 1 to 3 show the medal sprite and blank the number, and other ranks
                    // hide the sprite and show the number. The number label is only set when the
                    // row has a rank sprite.
                    if (rankSprite != null)
                    {
                        if (data.m_RankList[i].m_Rank == 1)
                        {
                            rankSprite.gameObject.SetActive(true);
                            rankSprite.spriteName = "PaiMing_01";
                            mingci.text = string.Empty;
                        }
                        else if (data.m_RankList[i].m_Rank == 2)
                        {
                            rankSprite.gameObject.SetActive(true);
                            rankSprite.spriteName = "PaiMing_02";
                            mingci.text = string.Empty;
                        }
                        else if (data.m_RankList[i].m_Rank == 3)
                        {
                            rankSprite.gameObject.SetActive(true);
                            rankSprite.spriteName = "PaiMing_03";
                            mingci.text = string.Empty;
                        }
                        else
                        {
                            rankSprite.gameObject.SetActive(false);
                            rankSprite.spriteName = string.Empty;
                            mingci.text = data.m_RankList[i].m_Rank.ToString();
                        }
                    }
                    if (roleName != null)
                    {
                        roleName.text = data.m_RankList[i].m_RoleName;
                    }
                    if (hurtNum != null)
                    {
                        // Shows the raw damage followed by the share in brackets; 25000 of 100000
                        // reads "25000(25%)".
                        hurtNum.text = data.m_RankList[i].m_DamageValue.ToString() + "(" + (Math.Round((double)(data.m_RankList[i].m_DamageValue * 1.0f / data.m_RankList[i].m_BossMaxHP), 4) * 100).ToString() + "%)";
                    }
                    if (gold != null)
                    {
                        gold.text = data.m_RankList[i].m_AwardGolds1.ToString();
                    }
                    if (gold2 != null)
                    {
                        gold2.text = data.m_RankList[i].m_AwardGolds2.ToString();
                    }
                    // The diamond block is switched on only for a positive reward; zero leaves it
                    // as the template has it.
                    if (zuanshiAward != null)
                    {
                        if (data.m_RankList[i].m_AwardBindDiamonds > 0)
                        {
                            zuanshiAward.SetActive(true);
                            zuanshiNum.text = data.m_RankList[i].m_AwardBindDiamonds.ToString();
                        }
                    }
                    // The player's own row is colored differently from all others, with the same
                    // two colors as the ranking in the info panel.
                    if (data.m_RankList[i].m_RoleId == Global.Data.RoleID)
                    {
                        if (hurtNum != null)
                            hurtNum.color = TMUITool.HexToColorEx(0x7AE47A);
                        if (roleName != null)
                            roleName.color = TMUITool.HexToColorEx(0x7AE47A);
                        mingci.color = TMUITool.HexToColorEx(0x7AE47A);
                    }
                    else
                    {
                        if (hurtNum != null)
                            hurtNum.color = TMUITool.HexToColorEx(0x8DACC8);
                        if (roleName != null)
                            roleName.color = TMUITool.HexToColorEx(0x8DACC8);
                        mingci.color = TMUITool.HexToColorEx(0x8DACC8);
                    }

                }

                // Layout runs once, after every row is added.
                m_RankGrid.Reposition();
            }
            #endregion

            #region
            // Special awards reuse the ranking row template but go into a separate grid, and they
            // show an award-type sprite instead of a rank.
            if (data.m_SpecialList != null)
            {
                for (int i = 0; i < data.m_SpecialList.Count; i++)
                {
                    if (data.m_SpecialList[i] != null)
                    {
                        var item = NGUITools.AddChild(m_SpecialRankGrid.gameObject, m_RankItem);
                        item.SetActive(true);
                        item.name = string.Format("{0:000}", i);
                        var roleName = GetLabel(n_NameLabel, item);
                        var hurtNum = GetSprite(n_SpecialHurtSprite, item);
                        var gold = GetLabel(n_GoldNumLabel, item);
                        var gold2 = GetLabel(n_Gold2NumLabel, item);
                        var zuanshiAward = GetGameObject(n_ZuanShiAward,item);
                        var zuanshiNum = GetLabel(n_ZhuanShiNumLabel, item);
                        if (roleName != null)
                        {
                            roleName.text = data.m_SpecialList[i].m_RoleName;
                        }
                        if (hurtNum != null)
                        {
                            hurtNum.gameObject.SetActive(true);
                            // Types 0, 1 and 2 each pick a sprite; any other type keeps the
                            // template's sprite name.
                            if (data.m_SpecialList[i].m_Type == 0)
                            {
                                hurtNum.spriteName = "ShuaiXianYiJi";
                            }
                            else if (data.m_SpecialList[i].m_Type == 1)
                            {
                                hurtNum.spriteName = "ZhiMingYiJi";
                            }
                            else if (data.m_SpecialList[i].m_Type == 2)
                            {
                                hurtNum.spriteName = "XingYunChongEr";
                            }
                        }
                        if (gold != null)
                        {
                            gold.text = data.m_SpecialList[i].m_AwardGolds.ToString();
                        }
                        // The second gold label is reused for bound diamonds: its parent sprite is
                        // switched to the diamond icon, and this only happens when the parent has
                        // a UISprite.
                        if (gold2 != null&&gold2.transform.parent.GetComponent<UISprite>()!=null)
                        {
                            gold2.transform.parent.GetComponent<UISprite>().spriteName = "Bangzuan";
                            gold2.text = data.m_SpecialList[i].m_AwardBindDiamond.ToString();
                        }
                        // Only the name label is colored in this list.
                        if (roleName != null)
                        {
                            if (data.m_SpecialList[i].m_RoleId == Global.Data.RoleID)
                            { 
                                roleName.color = TMUITool.HexToColorEx(0x7AE47A);
                            }
                            else
                            {
                                roleName.color = TMUITool.HexToColorEx(0x8DACC8);
                            }
                        }

                    }

                }
                // Layout for the special list runs once, after its rows are added.
                m_SpecialRankGrid.Reposition();
            }
            #endregion

        }
    }

    /// <summary>
    /// Counts down at most one step per call, and each step writes the new value, so the label
    /// first shows 9 about a second after Open; until then it keeps the layout's text. At zero it
    /// runs the leave script and closes, and Open sets the count back to 10 the next time.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (tmptime >= 1)
        {
            tmptime -= 1f;
            lastTime--;
            _TimeValue = lastTime.ToString();

            if (lastTime <= 0)
            {
                GameInstance.Game.SpriteRunNPCScript(1000000,10);
                Close();
            }
        }

        tmptime += deltaTime;
    }

    #endregion
}
