/*
 * Drives the full-screen window for raising a shield's level and stars: it loads the layout, shows
 * the current rank, experience bar, attribute lists and costs, and sends upgrade requests to the
 * server. One HolyShieldData instance, created in Open and disposed in Close, holds the state the
 * methods share: the auto-upgrade and lock flags, the click timer, a reusable string builder, the
 * last drawn costs and the last seen experience. The call order is Open, then OnUILoadFinish,
 * which fetches widgets, wires buttons and calls InitStatic to draw the starting state. After each
 * upgrade, RefreshUI takes the experience gained and the previous shield ID and redraws, animating
 * a level-up, a star-up or a plain experience gain. Update paces the requests: it releases the
 * send lock and, in auto mode, fires the next request at a fixed interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine ;
using AldaRix.Common;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;

using Server.Data;
using Server;
using Server.Tools;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;

/// <summary>
/// Widget fields stay null until OnUILoadFinish fills them, and most methods use them and holyData
/// without checks, so they assume the layout has loaded and the window is open.
/// </summary>
public class HolyShieldUILogic : AldaRix.UIEngine.SelroRel
{
    #region 定义
    #region 
    /// <summary>
    /// Names of child objects looked up in the loaded layout; n_jiantou, n_txtbak, n_AttributeName,
    /// n_AttributeLabel and n_AttributeAddLabel are searched inside each attribute row (see
    /// RefreshAttribute) rather than under the window root.
    /// </summary>
    protected const string n_jiantou = "jiantou";
    protected const string n_txtbak = "txtbak";
    protected const string n_AttributeName = "AttributeName";
    protected const string n_AttributeLabel = "AttributeLabel";
    protected const string n_AttributeAddLabel = "AttributeAddLabel";
    protected const string n_PromoteBtn = "PromoteBtn";
    protected const string n_AutoPromoteBtn = "AutoPromoteBtn";
    protected const string n_BtnHint = "BtnHint";
    protected const string n_gold = "gold";
    protected const string n_RedPoint = "RedPoint";
    protected const string n_TitleLabel = "TitleLabel";
    protected const string n_CostGlodNum_Label = "CostGlodNum_Label";
    protected const string n_costTitle = "costTitle";
    protected const string n_goldTitle = "goldTitle";
    protected const string n_LevelValue_Label = "LevelValue_Label";
    protected const string n_FinishLabel = "FinishLabel";
    protected const string n_ZhanDouLiValueLabel = "ZhanDouLiValueLabel";
    protected const string n_info = "info";
    protected const string n_Attribute1 = "Attribute1";
    protected const string n_Attribute2 = "Attribute2";
    protected const string n_LblTitle = "LblTitle";
    protected const string n_HelpLb = "HelpLb";
    protected const string n_isAutoToggle = "isAutoToggle";
    protected const string n_Attribute = "Attribute";
    protected const string n_StateSpriteItem = "StateSpriteItem";
    protected const string n_NeedItemPanel = "NeedItemPanel";
    protected const string n_GoodsIcon = "GoodsIcon";
    protected const string n_ObjPos = "ObjPos";
    protected const string n_FlyOBJ = "FlyOBJ";
    protected const string n_BaoJiSpr = "BaoJiSpr";
    protected const string n_BtnLight = "BtnLight";
    protected const string n_TxBasePanel = "TxBasePanel";
    protected const string n_TxUpPanel = "TxUpPanel";
    protected const string n_TxBarPanel = "TxBarPanel";
    protected const string n_TxUpGradePanel = "TxUpGradePanel";
    protected const string n_Upgrade = "Upgrade";
    protected const string n_UpgradeTx = "UpgradeTx";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_Collider = "Collider";
    protected const string n_StarAttributeScroll = "StarAttributeScroll";
    protected const string n_LevelAttributeScroll = "LevelAttributeScroll";
    protected const string n_StarAttributeGrid = "StarAttributeGrid";
    protected const string n_LevelAttributeGrid = "LevelAttributeGrid";
    protected const string n_StarsObj = "StarsObj";
    protected const string n_ProgressBar = "ProgressBar";
    protected const string n_ProgressBarUpgrade = "ProgressBarUpgrade";

    #endregion

    #region Vars
    /// <summary>
    /// Filled by name in OnUILoadFinish; m_Attribute is the template row cloned into the attribute
    /// grids, and m_BaoJiSpr is the template cloned for floating experience text.
    /// </summary>
    protected TMButton m_PromoteBtn;
    protected TMButton m_AutoPromoteBtn;
    protected TMButton m_BtnHint;
    protected UISprite m_gold;
    protected UISprite m_RedPoint;
    protected UILabel m_TitleLabel;
    protected UILabel m_CostGlodNum_Label;
    protected UILabel m_costTitle;
    protected UILabel m_goldTitle;
    protected UILabel m_LevelValue_Label;
    protected UILabel m_FinishLabel;
    protected UILabel m_ZhanDouLiValueLabel;
    protected UILabel m_info;
    protected UILabel m_Attribute1;
    protected UILabel m_Attribute2;
    protected UILabel m_LblTitle;
    protected UILabel m_HelpLb;
    protected UIToggle m_isAutoToggle;
    protected GameObject m_Attribute;
    protected GameObject m_StateSpriteItem;
    protected GameObject m_NeedItemPanel;
    protected GameObject m_GoodsIcon;
    protected GameObject m_ObjPos;
    protected GameObject m_FlyOBJ;
    protected GameObject m_BaoJiSpr;
    protected GameObject m_BtnLight;
    
    protected GameObject m_TxUpPanel;
    protected GameObject m_TxBasePanel;
    protected GameObject m_TxBarPanel;
    protected GameObject m_TxUpGradePanel;
    protected GameObject m_Upgrade;
    protected GameObject m_UpgradeTx;
    protected GameObject m_HelpPanel;
    protected GameObject m_Collider;
    protected UIScrollView m_StarAttributeScroll;
    protected UIScrollView m_LevelAttributeScroll;
    protected UIGrid m_StarAttributeGrid;
    protected UIGrid m_LevelAttributeGrid;
    protected UIGrid m_StarsObj;
    protected TMSlider m_ProgressBar;
    protected TMSlider m_ProgressBarUpgrade;
    #endregion
    #endregion

    /// <summary>
    /// Lives from Open to Close; later callbacks test it for null to tell whether the window has
    /// been closed in the meantime.
    /// </summary>
    HolyShieldData holyData;
    /// <summary>
    /// The progress bar RefreshExp drew on last time; comparing it with the bar about to be used
    /// tells RefreshExp whether the display switched between the normal and upgrade bars.
    /// </summary>
    TMSlider silder;
    #region Override Method
    #region ButtonEvent
    /// <summary>
    /// In auto mode Update sends the requests, so a manual click is ignored to avoid doubling them.
    /// </summary>
    void OnPromoteBtnClick(GameObject go)
    {
        if (holyData != null)
        {
            if (holyData.isAutoUp)
            {
                return;
            }
            SendUpGradeMsg();
            // Recomputes the red point after the attempt, because SendUpGradeMsg may have changed
            // auto mode or shown a purchase prompt.
            SetAvtivityTips();
        }
    }
    void OnBtnHintClick( GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel, true);
    }

    void OnBtnHintClose(GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel, false);
    }

    /// <summary>
    /// Toggles auto mode; switching it off returns without sending, and switching it on sends the
    /// first request at once, with later ones coming from Update.
    /// </summary>
    void OnAutoPromoteBtnClick(GameObject go)
    {
        if (holyData != null)
        {
            if (holyData.isAutoUp)
            {
                SetIsAuto(false);
                return;
            }
            else
            {
                SetIsAuto(true);

            }
            SendUpGradeMsg();
            SetAvtivityTips();
        }
    }
    #endregion
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HolyShield;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    /// <summary>
    /// Disposing and clearing holyData here is what makes load callbacks and delayed effects that
    /// arrive after closing return early.
    /// </summary>
    public override void Close()
    {
        if (holyData!=null)
        {
            holyData.Dispose();
            holyData = null;
        }
        base.Close();
    }
    #region Life
	/// <summary>
	/// Reopening an open window goes through Close first, which nulls holyData, so every open
	/// starts with a fresh HolyShieldData.
	/// </summary>
	public override void Open()
	{
        m_bIsFullScreenUI = true;
		if (isOpen())
		{
            Close();
		}
	    base.Open();
        if (holyData==null)
        {
            holyData = new HolyShieldData();
        }
		LoadUIByPath(UIConst.UI_HOLYSHIELD_PATH);
 		OpenForm();
	}
    /// <summary>
    /// Every widget must be fetched before the handlers are wired and before InitStatic, which
    /// writes to them.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_PromoteBtn = GetTMButton(n_PromoteBtn);
        m_AutoPromoteBtn = GetTMButton(n_AutoPromoteBtn);
        m_BtnHint = GetTMButton(n_BtnHint);

        m_gold = GetSprite(n_gold);
        m_RedPoint = GetSprite(n_RedPoint);
        m_TitleLabel = GetLabel(n_TitleLabel);
        m_CostGlodNum_Label = GetLabel(n_CostGlodNum_Label);
        m_costTitle = GetLabel(n_costTitle);
        m_goldTitle = GetLabel(n_goldTitle);
        m_LevelValue_Label = GetLabel(n_LevelValue_Label);
        m_FinishLabel = GetLabel(n_FinishLabel);
        m_ZhanDouLiValueLabel = GetLabel(n_ZhanDouLiValueLabel);
        m_info = GetLabel(n_info);
        m_Attribute1 = GetLabel(n_Attribute1);
        m_Attribute2 = GetLabel(n_Attribute2);
        m_LblTitle = GetLabel(n_LblTitle);
        m_HelpLb = GetLabel(n_HelpLb);
        m_isAutoToggle = GetToggle(n_isAutoToggle);
        m_Attribute = GetGameObject(n_Attribute);
        m_StateSpriteItem = GetGameObject(n_StateSpriteItem);
        m_NeedItemPanel = GetGameObject(n_NeedItemPanel);
        m_GoodsIcon = GetGameObject(n_GoodsIcon);
        m_ObjPos = GetGameObject(n_ObjPos);
        m_FlyOBJ = GetGameObject(n_FlyOBJ);
        m_BaoJiSpr = GetGameObject(n_BaoJiSpr);
        m_BtnLight = GetGameObject(n_BtnLight);
        m_TxBasePanel = GetGameObject(n_TxBasePanel);
        m_TxBarPanel = GetGameObject(n_TxBarPanel);
        m_TxUpGradePanel = GetGameObject(n_TxUpGradePanel);
        m_Upgrade = GetGameObject(n_Upgrade);
        m_UpgradeTx = GetGameObject(n_UpgradeTx);
        m_TxUpPanel = GetGameObject(n_TxUpPanel);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_Collider = GetGameObject(n_Collider);
        m_StarAttributeScroll = GetUIScrollView(n_StarAttributeScroll);
        m_LevelAttributeScroll = GetUIScrollView(n_LevelAttributeScroll);
        m_StarAttributeGrid = GetGrid(n_StarAttributeGrid);
        m_LevelAttributeGrid = GetGrid(n_LevelAttributeGrid);
        m_StarsObj = GetGrid(n_StarsObj);
        m_ProgressBar = GetTMSlider(n_ProgressBar);
        m_ProgressBarUpgrade = GetTMSlider(n_ProgressBarUpgrade);
        m_PromoteBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnPromoteBtnClick);
        m_AutoPromoteBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnAutoPromoteBtnClick);
        m_BtnHint.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnHintClick);
        // Clicking the collider hides the help panel that BtnHint shows.
        UIEventListener.Get(m_Collider).onClick = OnBtnHintClose;
        InitStatic();

    }
    /// <summary>
    /// While a request is locked or auto mode is on, time accumulates, and each time it passes
    /// delta_Btn_Click the interval is subtracted rather than the timer being reset, so the
    /// remainder carries over; for example with an interval of 0.5 and a timer of 0.6, it drops to
    /// 0.1 and the next tick comes 0.4 later.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (holyData!=null)
        {
            if (holyData.isUpLock||holyData.isAutoUp)
            {
                holyData.deltaTimer += deltaTime;
                if (holyData.deltaTimer >= holyData.delta_Btn_Click)
                {
                    holyData.deltaTimer -= holyData.delta_Btn_Click;
                    if (holyData.isUpLock)
                    {
                        // Releasing the lock lets SendUpGradeMsg or OnClickOK send again, so at
                        // most one request goes out per interval.
                        holyData.isUpLock = false;
                    }
                    if (holyData.isAutoUp)
                    {
                        // SendUpGradeMsg switches auto mode off on any failed check (no gold, max
                        // level, missing item, not enough diamonds), which stops these repeated
                        // sends.
                        SendUpGradeMsg();
                        SetAvtivityTips();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sets the fixed localized texts and hides the effect panels, then draws the shield named by
    /// roleData.HolyShieldID; with no holyData or no config entry only the fixed texts are set.
    /// </summary>
    void InitStatic()
    {
        m_goldTitle.text = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_COSTGOLD");
        m_costTitle.text = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_COSTTITLE");
        m_FinishLabel.text = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_LEVELMAX");
        m_info.text = TMUITool.GetStringByLocalization("STR_ZHULING_CHANGE");
        m_Attribute1.text = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_BASEATTRIBUTE");
        m_Attribute2.text = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_NEXTATTRIBUTE");
        m_PromoteBtn.Label.text = TMUITool.GetStringByLocalization("STR_Lift");
        m_AutoPromoteBtn.Label.text = TMUITool.GetStringByLocalization("STR_AUTOUPGRADE");
        m_LblTitle.text =AldaRix.GameEngine.Logic.Global.GetLang( TMUITool.GetStringByLocalization("STR_HOLYSHIELD_TIPTITLE"));
        m_HelpLb.text = AldaRix.GameEngine.Logic.Global.GetLang(TMUITool.GetStringByLocalization("STR_HOLYSHIELD_TIPS"));
        if (m_TxBasePanel!=null&&m_TxBasePanel.activeSelf)
        {
            m_TxBasePanel.SetActive(false);
        }
        if (m_TxUpPanel!=null&&m_TxUpPanel.activeSelf)
        {
            m_TxUpPanel.SetActive(false);
        }
        ShowHideTool.SetObjActive(m_TxBarPanel, false);
        if (holyData == null)
        {
            return;
        }
       HolyShieldVO currentVO =  holyData.GetHolyShieldVO(Global.Data.roleData.HolyShieldID);
       if (currentVO==null)
       {
           return;
       }
       m_TitleLabel.text = currentVO.Name;
       m_ZhanDouLiValueLabel.text = holyData.GetZhanLi(currentVO);
       // _Modal3DShow must be set before RefreshModel, because the load callback parents the model
       // under it and clears its old children.
       holyData._Modal3DShow = m_ObjPos.GetComponent<Modal3DShow>();
       RefreshModel();
       holyData.StringClear();
        // The format string receives level then star as its two arguments; sbr is cleared before
        // and after each use so the next caller starts from empty.
        holyData.sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK_STAR"),currentVO.Level.ToString( ), currentVO.Star.ToString());
       m_LevelValue_Label.text = holyData.sbr.ToString();
       holyData.StringClear();
       // Seeds the experience baseline so the first RefreshExp does not see a drop in experience
       // and play the overflow animation.
       holyData.oldExp = Global.Data.roleData.HolyShieldExp;
       // At MaxStar the star row is hidden and RefreshExp shows the upgrade bar instead of the
       // normal experience bar.
       bool isUp = currentVO.Star == holyData.MaxStar;
       if (!isUp)
       {
           RefreshStar(currentVO,true);
           m_StarsObj.gameObject.SetActive(true);
       }
       else
       {
           m_StarsObj.gameObject.SetActive(false);
       }
       RefreshExp(currentVO,true,isUp);

       // The same level and star go to both grids; RefreshAttributeList picks the base or upgrade
       // list by which grid it receives.
       RefreshAttributeList(m_StarAttributeGrid, currentVO.Level, currentVO.Star);
       RefreshAttributeList(m_LevelAttributeGrid, currentVO.Level, currentVO.Star);

       #region  等级满级
       // The shield counts as finished only when level, star and experience have all reached their
       // maximum; then the cost panel, stars and upgrade bar are hidden and the return skips
       // drawing costs and the red point.
       if (currentVO.Level >= holyData.MaxLevel)
       {
           if (isUp&&currentVO.Exp<=Global.Data.roleData.HolyShieldExp)
           {
               ShowHideTool.SetObjActive(m_NeedItemPanel, false);
               m_FinishLabel.gameObject.SetActive(true);
               ShowHideTool.SetObjActive(m_StarsObj.transform.parent.gameObject, false);
               ShowHideTool.SetObjActive(m_Upgrade,false);
               return;
           }
       }
       #endregion
       #region 消耗
       // Stored so RefreshGold, which reads holyData.needGold, can compare it with the player's
       // gold.
       holyData.needGold = currentVO.CostMoney;
       RefreshGold();
       RefreshGoodsIcon(currentVO.GoodsCost);
       #endregion
       #region 红点
       // Shows the state already held by ActivityTipManager rather than recomputing it;
       // SetAvtivityTips does the computation.
       bool isTips = ActivityTipManager.IsActive(ActivityTipTypes.HolyShield);
       if (m_RedPoint != null)
       {
           m_RedPoint.enabled = isTips;
       }
       #endregion
    }
    /// <summary>
    /// Takes the experience gained and the shield ID from before the upgrade, and follows one of
    /// three paths: ID unchanged means only experience changed, a new ID with a higher level is a
    /// level-up redrawn after an effect, and a new ID at the same level is a star-up. The level-up
    /// path returns early; the other two end in the shared refresh of the bar, costs and finished
    /// state.
    /// </summary>
    public void RefreshUI(int increateExp, int oldID)
    {
        #region 自动升级首次
        // shieldKey, set by OnClickOK, lets auto mode skip the diamond-purchase prompt on later
        // rounds; outside auto mode it is cleared so each manual upgrade asks again.
        if (holyData.isAutoUp==false)
        {
            holyData.shieldKey = false;
        }
        #endregion

        #region 数据为空则返回
        // A negative shield ID means there is nothing to draw.
        if (Global.Data==null||Global.Data.roleData==null||Global.Data.roleData.HolyShieldID<0)
        {
            return;
        }
        HolyShieldVO current = holyData.GetHolyShieldVO(Global.Data.roleData.HolyShieldID);
        if (current==null)
        {
            return;
        }
        HolyShieldVO oldData = holyData.GetHolyShieldVO(oldID);
        if (oldData==null)
        {
            return;
        }
        // These compare the star count with MaxStar before and after; when they differ, the shared
        // refresh below switches bars without a tween.
        bool isUp = current.Star == holyData.MaxStar;
        bool isUpOld = oldData.Star == holyData.MaxStar;
        #endregion

        #region 升级
        if (oldID!=Global.Data.roleData.HolyShieldID)
        {
            bool isUpLevel = current.Level > oldData.Level;
            if (isUpLevel)
            {
                // A level-up always ends auto mode, and the upgrade bar is shown full while the
                // level-up effect plays.
                SetIsAuto(false);
                    m_ProgressBarUpgrade.value = 1;
                    // The redraw runs after the two-second effect, and only if the window is still
                    // open then, because PlayTx checks that before invoking the action.
                    PlayTx(m_TxUpGradePanel, 2, () =>
                    {
                        #region Update
                        m_TitleLabel.text = current.Name;
                        holyData._Modal3DShow = m_ObjPos.GetComponent<Modal3DShow>();
                        RefreshModel();
                        RefreshAttributeList(m_StarAttributeGrid, current.Level, current.Star);
                        RefreshAttributeList(m_LevelAttributeGrid, current.Level, current.Star);
                        #endregion
                        ShowUpgradeSuccess(oldData, current);
                        // The maximum shield HP is recomputed from the new ID once the level-up is
                        // shown.
                        Global.Data.roleData.HolyShieldHPMax = HolyShieldData.GetHolyShieldHPMax(Global.Data.roleData.HolyShieldID);
                        holyData.StringClear();
                        holyData.sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK_STAR"), 
                            current.Level.ToString(), current.Star.ToString());
                        m_LevelValue_Label.text = holyData.sbr.ToString();
                        holyData.StringClear();
                        m_ZhanDouLiValueLabel.text = holyData.GetZhanLi(current);
                        if (current.Star != holyData.MaxStar)
                        {
                            RefreshStar(current);
                            m_StarsObj.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_StarsObj.gameObject.SetActive(false);
                        }
                        RefreshExp(current, false, isUp);
                        holyData.needGold = current.CostMoney;
                        RefreshGold();
                        RefreshGoodsIcon(current.GoodsCost);
                        // The up and base panels are activated and then played for two seconds
                        // each, after which PlayTx hides them again.
                        m_TxUpPanel.SetActive(true);
                        PlayTx(m_TxUpPanel, 2);
                        m_TxBasePanel.SetActive(true);
                        PlayTx(m_TxBasePanel, 2);
                        if (current.Level >= holyData.MaxLevel)
                        {
                            if (current.Star == holyData.MaxStar&&current.Exp <= Global.Data.roleData.HolyShieldExp)
                            {
                                ShowHideTool.SetObjActive(m_NeedItemPanel, false);
                                m_FinishLabel.gameObject.SetActive(true);
                                ShowHideTool.SetObjActive(m_StarsObj.transform.parent.gameObject, false);
                            }
                        }
                    });
                // ActivityTabData fills the list passed by reference, and the result is handed
                // straight to RefreshTips.
                Dictionary<int, bool> tips = null;
                ActivityTabData.GetListTips(ref tips, 12, true);
                ActivityTabData.RefreshTips(tips);
                tips = null;
                // Returning here skips the shared refresh; the callback above draws the bar, costs
                // and finished state for the new level itself.
                return;
            }
            else
            {
                // A star-up at the same level ends auto mode only when it reaches MaxStar, and the
                // level grid is redrawn only then; otherwise just the star grid changes.
                if (current.Star==holyData.MaxStar)
                {
                    SetIsAuto(false);
                }
                RefreshAttributeList(m_StarAttributeGrid, current.Level, current.Star);
                if (current.Star == holyData.MaxStar)
                {
                    RefreshAttributeList(m_LevelAttributeGrid, current.Level, current.Star);
                }
                PlayTx(m_TxBasePanel, 2);
                // Star counts start at 1 and children at 0, so reaching star 3 plays the effect on
                // child 2; an index beyond the row only logs an error.
                SetStarEffect(current.Star-1);
                holyData.StringClear();
                holyData.sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK_STAR"), current.Level.ToString(), current.Star.ToString());
                m_LevelValue_Label.text = holyData.sbr.ToString();
                holyData.StringClear();
                m_ZhanDouLiValueLabel.text = holyData.GetZhanLi(current);
                if (current.Star != holyData.MaxStar)
                {
                    RefreshStar(current);
                    m_StarsObj.gameObject.SetActive(true);
                }
                else
                {
                    m_StarsObj.gameObject.SetActive(false);
                }
            }
        }
        #endregion


        #region 刷新
        #region USE FOR SHOW INCREASE
        // The floating text is shown only below MaxStar.
        if (current.Star<holyData.MaxStar)
        {
            PlayTweenFly(increateExp);
        }
        #endregion
        // isInit is true only when the max-star state changed, so the bar switch snaps instead of
        // tweening; for example going from below MaxStar to MaxStar makes isUpOld false and isUp
        // true, which gives isInit true.
        RefreshExp(current, !(isUpOld == isUp), isUp);
        holyData.needGold = current.CostMoney;
        RefreshGold();
        RefreshGoodsIcon(current.GoodsCost);

        // Same finished check as InitStatic, run after an experience or star change without a
        // level-up.
        if (current.Level >= holyData.MaxLevel)
        {
            if (current.Star == holyData.MaxStar && current.Exp <= Global.Data.roleData.HolyShieldExp)
            {
                ShowHideTool.SetObjActive(m_NeedItemPanel, false);
                m_FinishLabel.gameObject.SetActive(true);
                ShowHideTool.SetObjEnable(m_StarsObj.transform.parent.gameObject, false, true);
                ShowHideTool.SetObjActive(m_Upgrade, false);
            }
        }
        #endregion
    }
    /// <summary>
    /// Writes the gold cost, wrapped in the red colour prefix and the "[-]" closing tag when
    /// needGold is above Money1; for example a cost of 500 with 300 gold shows in red, and with 600
    /// gold it shows plainly.
    /// </summary>
    public void RefreshGold()
    {
        if (m_CostGlodNum_Label!=null)
        {
           bool isEnough =  holyData.needGold <= Global.Data.roleData.Money1;
           if (isEnough)
           {
               if (m_CostGlodNum_Label!=null)
               {
                   m_CostGlodNum_Label.text = holyData.needGold.ToString( );
               }
           }
           else
           {
               holyData.StringClear();
               holyData.sbr.Append(UIConst.NewUI_Str_Red);
               holyData.sbr.Append(holyData.needGold);
               holyData.sbr.Append("[-]");
               m_CostGlodNum_Label.text = holyData.sbr.ToString();
               holyData.StringClear();
           }
            
        }
    }
    /// <summary>
    /// Parses the item cost and shows it in one icon under m_GoodsIcon, created on first use and
    /// reused afterwards; a string that parses to null changes nothing, not even the stored
    /// needGood.
    /// </summary>
    public void RefreshGoodsIcon(string goodStr)
    {
        if (holyData!=null&&m_GoodsIcon!=null)
        {
            bool isUpData = false;
            GoodsData gd = GoodsManager.Parse(goodStr, true);
            if (gd != null)
            {
                // The red point is recomputed the first time, and afterwards only when the "have
                // enough" state differs between the previous and new cost strings, which avoids a
                // tip refresh on every redraw.
                if (string.IsNullOrEmpty(holyData.needGood))
                {
                    isUpData = true;
                }
                else
                {
                    GoodsData gdLast = GoodsManager.Parse(holyData.needGood, true);
                    if (gdLast!=null)
                    {
                        bool isGetEnoughLast = gdLast.NeedCount <= gdLast.GCount;
                        bool isGetEnoughCorrect = gd.NeedCount <= gd.GCount;
                        isUpData = !(isGetEnoughLast == isGetEnoughCorrect);
                    }
                }
                holyData.needGood = goodStr;
                GoodsIcon gicon = null;
                if (m_GoodsIcon.transform.childCount==0)
                {
                    gicon = GetGoodsIcon(null);
                    if (gicon != null)
                    {
                        // The click handler is attached only when the icon is created, so it opens
                        // the guide for the goods ID parsed at that time.
                        gicon.SetPartent(m_GoodsIcon.transform);
                        gicon.OnMouseButtonUp = (GameObject s) => { Super.ShowGuideWindow(gd.GoodsID, null); };
                    }
                }
                else
                {
                    gicon = m_GoodsIcon.transform.GetChild(0).GetComponent<GoodsIcon>();
                }
                if (gicon!=null)
                {
                    gicon.goodsData = gd;
                    // Setting both the goods data and the needed count lets the icon show the
                    // owned amount against the requirement.
                    gicon.NeedGoodsCount = gd.NeedCount;
                }
                if (isUpData)
                {
                    SetAvtivityTips();
                }
            }
        }
    }
    /// <summary>
    /// Opens the success window and fills it with entry 1 holding the old and new rank text, then
    /// entries 2, 3 and so on, one per attribute from GetAllAttributeList for the old level and
    /// star, each with its name and before and after values.
    /// </summary>
    private void ShowUpgradeSuccess(HolyShieldVO oldVO, HolyShieldVO vo)
    {
        List<BaseAttributeData> list = holyData.GetAllAttributeList(oldVO.Level, oldVO.Star);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess, true, false, false, true);
        GradeUpSuccessLogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
        // Nothing is filled in unless the success window instance exists and roleData.MyShieldData
        // is set.
        if (instance != null && Global.Data.roleData.MyShieldData != null)
        {
            DictionaryView<int, GradeUpData> datas = new DictionaryView<int, GradeUpData>();
            holyData.StringClear();
            holyData.sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK"), 
                oldVO.Level.ToString(), oldVO.Star.ToString());
            string oldStr = holyData.sbr.ToString();

            holyData.StringClear();
            holyData.sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK"),
              vo.Level.ToString(), vo.Star.ToString());
            string nextStr = holyData.sbr.ToString();
            holyData.StringClear();
            GradeUpData GradeUpdata = new GradeUpData(1, oldStr,
                nextStr,
                string.Empty);
            datas.Add(1, GradeUpdata);
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    BaseAttributeData itemInfo = list[i];
                    GradeUpData data = new GradeUpData(2 + i, string.Empty, string.Empty, string.Empty);
                    data.AttName = itemInfo.name;
                    data.BeforeVal = itemInfo.oldAttr.ToString();
                    data.AffterVal = itemInfo.newAttr.ToString();
                    datas.Add(2 + i, data);

                }
            }
            instance.ShowData(string.Empty, datas);
        }
    }

    /// <summary>
    /// The list comes from the base or upgrade attribute source depending on whether the grid is
    /// the star grid, and must not be null. Rows are reused by index, extra rows are cloned from
    /// m_Attribute and surplus rows are disabled; for example with 3 existing rows and 5 entries,
    /// rows 0 to 2 are reused and 2 are cloned, while with 5 rows and 3 entries rows 3 and 4 are
    /// disabled.
    /// </summary>
    public void RefreshAttributeList(UIGrid grid, int level, int star)
    {
        List<BaseAttributeData> list = null;
        if (grid.name == m_StarAttributeGrid.name)
        {
            list = holyData.GetBaseAttributeList(level, star);
        }
        else
        {
            list = holyData.GetUpGradeAttribute(level, star);
        }
        int count = grid.transform.childCount;
        if (count > list.Count)
        {
            for (int i = list.Count; i < count; i++)
            {
                Transform childItem = grid.transform.GetChild(i);
                if (childItem != null)
                {
                    ShowHideTool.SetObjEnable(childItem.gameObject, false, true);
                }
            }
        }
        int index = 0;
        foreach (BaseAttributeData data in list)
        {
            GameObject attributeRow = null;
            if (index < count)
            {
                attributeRow = grid.transform.GetChild(index).gameObject;
            }
            else
            {
                attributeRow = NGUITools.AddChild(grid.gameObject, m_Attribute);
            }
            ShowHideTool.SetObjEnable(attributeRow, true, true);
            if (data != null)
            {
                // An even index turns on the row background, which stripes alternate rows.
                RefreshAttribute(attributeRow, data, index % 2 == 0);
            }
            index++;
        }
        list.Clear();
        list = null;
    }

    /// <summary>
    /// Static, so it can run with the window closed: it always updates ActivityTipManager, and
    /// updates the window's red point only when the window is open.
    /// </summary>
    public static void SetAvtivityTips()
    {
        bool isShow = GetAvtivityTipState();
        HolyShieldUILogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HolyShield) as HolyShieldUILogic;
        if (instance != null)
        {
            if (instance.isOpen())
            {
                if (instance.m_RedPoint != null)
                {
                    instance.m_RedPoint.enabled = isShow;
                }
            }
        }
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.HolyShield, isShow);
    }
    /// <summary>
    /// True only when the function is open, the function is not forbidden, a shield ID above zero
    /// exists, its config entry exists, Money1 covers CostMoney and the owned item count covers the
    /// need; if the item cost does not parse, the result stays false. The diamond substitution
    /// offered in SendUpGradeMsg is not considered.
    /// </summary>
    static bool GetAvtivityTipState()
    {
        bool isShow = false;
        #region 未开打状态:开启等级 角色等级不足,没有魔剑
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HolyShield,false))
        {
            return isShow;
        }
        if(Global.IsForbidFun(7900))
        {
            return isShow;
        }
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.HolyShieldID <= 0)
        {
            return isShow;
        }
        #endregion
        // Reads the config table directly rather than through holyData, since holyData exists only
        // while the window is open.
        HolyShieldVO vo = ConfigVO<HolyShieldVO>.Instance.GetData(Global.Data.roleData.HolyShieldID);
        if (vo ==null)
        {
            return isShow;
        }
        #region 金币
        bool isMoneyCan = Global.Data.roleData.Money1 >= vo.CostMoney;
        if (!isMoneyCan)
        {
            return isShow;
        }
        #endregion

        #region 道具
        GoodsData goodsData = GoodsManager.Parse(vo.GoodsCost, true);
        if (goodsData != null)
        {
            if (goodsData.NeedCount <= goodsData.GCount)
            {
                isShow = true;
            }
        }
        #endregion
        return isShow;
    }

    /// <summary>
    /// Sets the same request lock that SendUpGradeMsg and OnClickOK set and that Update clears.
    /// </summary>
    public void SetLock(bool auto)
    {
        if (holyData == null)
        {
            return;
        }
        holyData.isUpLock = auto;
    }
    /// <summary>
    /// Turning auto mode off also clears shieldKey, so the next diamond purchase asks for
    /// confirmation again; the button label and BtnLight follow the new state.
    /// </summary>
    public void SetIsAuto(bool auto)
    {
        if (holyData == null)
        {
            return;
        }
        holyData.isAutoUp = auto;
        if (auto == false)
        {
            holyData.shieldKey = auto;
        }
        if (m_AutoPromoteBtn != null)
        {
            m_AutoPromoteBtn.Label.text = holyData.isAutoUp == false ? TMUITool.GetStringByLocalization("STR_AUTOUPGRADE") : TMUITool.GetStringByLocalization("STR_AUTOCANCEL");
        }
        if (m_BtnLight!=null)
        {
            ShowHideTool.SetObjActive(m_BtnLight, holyData.isAutoUp);
        }
    }

    /// <summary>
    /// Looks up the row's widgets by name inside obj; when nextAttr is null or empty the arrow and
    /// next-value label are disabled, otherwise both show, and isShow controls the row background
    /// used for striping.
    /// </summary>
    void RefreshAttribute(GameObject obj, BaseAttributeData data, bool isShow)
    {
        UISprite saddAttributeSpr = GetSprite(n_jiantou, obj);
        UISprite sstarBG = GetSprite(n_txtbak, obj);
        UILabel snameLabel = GetLabel(n_AttributeName, obj);
        UILabel attributeLabel = GetLabel(n_AttributeLabel, obj);
        UILabel addAttributeLabel = GetLabel(n_AttributeAddLabel, obj);
        snameLabel.text = data.name;
        attributeLabel.text = data.oldAttr;
        if (data.nextAttr == null || data.nextAttr.Equals(string.Empty))
        {
            addAttributeLabel.text = string.Empty;
            ShowHideTool.SetObjEnable(saddAttributeSpr.gameObject, false, true);
            ShowHideTool.SetObjEnable(addAttributeLabel.gameObject, false, true);
        }
        else
        {
            addAttributeLabel.text = data.nextAttr;
            ShowHideTool.SetObjEnable(saddAttributeSpr.gameObject, true, true);
            ShowHideTool.SetObjEnable(addAttributeLabel.gameObject, true, true);
        }
        ShowHideTool.SetObjEnable(sstarBG.gameObject, isShow, true);
    }

    /// <summary>
    /// Draws experience on the upgrade bar when isUpgrade is set, otherwise on the normal bar, and
    /// zeroes the other. jugge stays true when the bar changed since the last call and becomes
    /// false when it is the same bar. A zero or negative vo.Exp just empties the bar.
    /// </summary>
    void RefreshExp(HolyShieldVO vo, bool isInit = false, bool isUpgrade = false)
    {
        float rate = 1;
        bool jugge = true;
        if (isUpgrade)
        {
            ShowHideTool.SetObjActive(m_Upgrade, true);
            ShowHideTool.SetObjActive(m_ProgressBar.transform.parent.gameObject, false);
            SetZero(m_ProgressBar);
            if (silder != null)
            {
                if (silder == m_ProgressBarUpgrade)
                {
                    jugge = false;
                }
            }
            silder = m_ProgressBarUpgrade;
        }
        else
        {
            ShowHideTool.SetObjActive(m_Upgrade, false);
            ShowHideTool.SetObjActive(m_ProgressBar.transform.parent.gameObject, true);
            SetZero(m_ProgressBarUpgrade);
            if (silder != null)
            {
                if (silder == m_ProgressBar)
                {
                    jugge = false;
                }
            }
            silder = m_ProgressBar;
        }
        if (silder != null)
        {
            if (vo.Exp<=0)
            {
                SetZero(silder);
                return;
            }
            // A direct update is used after a bar switch or when experience did not fall; a fall
            // on the same bar means the amount wrapped after a star or level change, so the else
            // branch first fills the bar and then restarts it.
            if (jugge||holyData.oldExp <= Global.Data.roleData.HolyShieldExp)
            {
                // The float multiply avoids integer division; for example 30 experience of a
                // required 100 gives 0.3.
                rate = Global.Data.roleData.HolyShieldExp * 1.0f / vo.Exp;
                silder.useTween = !isInit;
                silder.value = rate;
            }
            else
            {
                // After the bar animates to full, it is snapped to zero, the bar effect plays
                // (normal bar only) and it tweens to the new rate; for example with 80 of 100
                // before and 30 after, the bar goes 0.8 to 1, then 0 to 0.3. onFinished is cleared
                // inside so it runs once.
                silder.onFinished = delegate ()
                {
                        if (silder != null)
                        {
                            SetZero(silder);
                            if (!isUpgrade)
                            {
                                PlayTx(m_TxBarPanel, 2);
                            }
                            silder.useTween = true;
                            rate = Global.Data.roleData.HolyShieldExp * 1.0f / vo.Exp;
                            silder.onFinished = null;
                            silder.value = rate;
                        }
                };
                silder.value = 1;
            }
        }
        // Stored last so the next call compares against the experience drawn now.
        holyData.oldExp = Global.Data.roleData.HolyShieldExp;
    }

    /// <summary>
    /// Forces the foreground tween to zero with a zero duration so no pending tween moves the bar
    /// after its value is reset.
    /// </summary>
    void SetZero(TMSlider silder)
    {
        TweenDrawRegion tween = silder.foregroundWidget.GetComponent<TweenDrawRegion>();
        if (tween != null)
        {
            tween.duration = 0;
            tween.to = 0;
            tween.PlayForward();
        }
        silder.value = 0;
    }
    /// <summary>
    /// Lights the select sprite on children whose index is below the star count; for example 3
    /// stars light children 0, 1 and 2 and turn the rest off.
    /// </summary>
    void RefreshStar(HolyShieldVO vo,bool isInit = false)
    {
        int count = m_StarsObj.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            bool jugge = i < vo.Star;
            Transform child = m_StarsObj.transform.GetChild(i);
            if (child!=null)
            {
                UISprite snomal = GetSprite("StateSpriteNormal", child.gameObject);
                UISprite sselect = GetSprite("StateSpriteSelect", child.gameObject);
                if (sselect!=null)
                {
                    ShowHideTool.SetObjEnable(sselect.gameObject, jugge, true);
                }
            }
        }
    }
    /// <summary>
    /// The effect is placed at the star's local position offset by the star grid's own position, so
    /// both must share the effect's parent space.
    /// </summary>
    void SetStarEffect(int index)
    {
        if (index < m_StarsObj.transform.childCount)
        {
            Transform child = m_StarsObj.transform.GetChild(index);
            if (child != null)
            {
                m_UpgradeTx.transform.localPosition = child.transform.localPosition + m_StarsObj.transform.localPosition;
                ShowHideTool.SetObjActive(m_UpgradeTx.transform.GetChild(0).gameObject, true);
                PlayTx(m_UpgradeTx.transform.GetChild(0).gameObject, 2);
            }
        }
        else
        {
            MUDebug.LogError(index + "<" + m_StarsObj.transform.childCount);
        }
    }
    /// <summary>
    /// Builds loader data for the current shield ID and passes OnHolyShieldLoadCompleteCurrent as
    /// the completion callback, storing the loader in holyData; _Modal3DShow must already be set,
    /// since it becomes the model's parent.
    /// </summary>
    void  RefreshModel()
    {
        if (Global.Data.roleData.HolyShieldID>0)
        {
            HolyShieldLoaderData loaderData = new HolyShieldLoaderData();
            if (loaderData.InitLoaderData(Global.Data.roleData.HolyShieldID))
            {
                loaderData.parent = holyData._Modal3DShow.gameObject;
                holyData.shieldResLoader = new HolyShieldResLoader(loaderData, OnHolyShieldLoadCompleteCurrent);
            }
        }
    }
    /// <summary>
    /// Returns if the window has closed (holyData null) or the model object is missing or
    /// destroyed; with no loader data or no display it destroys the new model instead. Otherwise
    /// every other model under the display is destroyed so only the newest one remains.
    /// </summary>
    void OnHolyShieldLoadCompleteCurrent(HolyShieldLoaderData data, GameObject go)
    {
        if (holyData==null)
        {
            return;
        }
       if (!go)
       {
           return;
       }
        #region 模型
        if (data != null && holyData._Modal3DShow)
        {
            foreach (GameObject oldModel in holyData._Modal3DShow.ChildGameObjectList)
            {
                if (oldModel && oldModel != go)
                {
                    NGUITools.Destroy(oldModel);
                }
            }
            holyData._Modal3DShow.ChildGameObjectList.Clear();
            holyData._Modal3DShow.ChildGameObjectList.Add(go);
            holyData._Modal3DShow._Target = go;
            go.transform.parent = m_ObjPos.transform;
        }
        else
        {
            NGUITools.Destroy(go);
            return;
        }
        // A legacy Animation is set to loop from the start; otherwise an Animator restarts its
        // current state on layer 0 at time zero.
        Animation anim = go.GetComponent<Animation>();
        if (anim!=null)
        {
            anim.wrapMode = WrapMode.Loop;
            anim.playAutomatically = true;
            anim.Play();
        }
        else
        {
            Animator ator = go.GetComponent<Animator>();
            if (ator != null && ator.runtimeAnimatorController != null && ator.runtimeAnimatorController.animationClips != null)
            {
                int hash = ator.GetCurrentAnimatorStateInfo(0).fullPathHash;
                ator.Play(hash, 0, 0);
            }
        }
        // Moves the model and its children to the layer named by _DefaultLayerName, then applies
        // fixed position, scale and rotation under m_ObjPos.
        U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(holyData._DefaultLayerName), null);
        go.transform.localPosition = new Vector3(8.0f, -15.0f, 0.0f);
        go.transform.localScale = new Vector3(220, 220, 220);
        go.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
        #endregion


    }
    #region 网络发送
    /// <summary>
    /// Checks run in order: function open, shield data present, not finished, enough gold, then
    /// item cost. Each failing check switches auto mode off. Without enough items and with the
    /// toggle on, diamonds replace the item: with shieldKey set OnClickOK runs at once, otherwise a
    /// confirmation box calls OnClickOK or, on cancel, stops auto mode. With the toggle off the
    /// item guide opens.
    /// </summary>
    private void SendUpGradeMsg()
    {
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HolyShield,false))
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_NOOPEN"));
            #region 关闭自动升级
            SetIsAuto(false);
            #endregion
            return;
        }
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.HolyShieldID < 0)
        {
            #region 关闭自动升级
            SetIsAuto(false);
            #endregion
            return;
        }
        HolyShieldVO currenVO = holyData.GetHolyShieldVO(Global.Data.roleData.HolyShieldID);
        #region 数据为空
        if (currenVO != null)
        {
            #region 等级已满返回
            if (currenVO.Level >= holyData.MaxLevel && currenVO.Star == holyData.MaxStar && currenVO.Exp <= Global.Data.roleData.HolyShieldExp)
            {
                #region 关闭自动升级
                SetIsAuto(false);
                #endregion
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_HOLYSHIELD_LEVELMAX"));
                return;
            }
            #endregion
            #region 金币不足
            if (currenVO.CostMoney > Global.Data.roleData.Money1)
            {
                #region 关闭自动升级
                SetIsAuto(false);
                #endregion
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                return;
            }
            #endregion

            #region 道具替换
            bool jugge = false;
            GoodsData gd = GoodsManager.Parse(currenVO.GoodsCost, true);
            if (gd != null)
            {
                jugge = gd.GCount >= gd.NeedCount;
                if (!jugge)
                {
                    if (m_isAutoToggle.value)
                    {
                        int needGold = currenVO.ZuanShiCost;
                        if (needGold > Global.Data.roleData.UserMoney)
                        {
                            #region 关闭自动升级
                            SetIsAuto(false);
                            #endregion
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                            return;
                        }
                        else
                        {
                            if (holyData.shieldKey)
                            {
                                OnClickOK(null);
                                return;
                            }
                            TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_HOLYSHIELD_BUYGOOD"), OnClickOK, delegate (GameObject go)
                            {
                                #region 关闭自动升级
                                SetIsAuto(false);
                                #endregion
                            }, MsgBoxUILogic.MsgBoxBtnType.IsHolyShield, 40, needGold);
                            return;
                        }
                    }
                    else
                    {
                        #region 关闭自动升级
                        SetIsAuto(false);
                        #endregion
                        Super.ShowGuideWindow(gd.GoodsID);
                        return;
                    }
                }
            }
            #endregion
        }
        // The lock allows one request until Update releases it; this path sends argument 0, while
        // OnClickOK sends 1 after its diamond check.
        if (!holyData.isUpLock)
        {
            holyData.isUpLock = true;
            AldaRix.GameEngine.Network.GameInstance.Game.CMD_SPR_HOLYSHIELD_UPGRADE(0);
        }
        #endregion
    }

    /// <summary>
    /// Sets shieldKey so later auto rounds skip the prompt, and checks UserMoney again because the
    /// dialog may be confirmed some time after it opened.
    /// </summary>
    void OnClickOK(GameObject obj)
    {
        if (holyData!=null)
        {
            holyData.shieldKey = true;
            HolyShieldVO currenVO = holyData.GetHolyShieldVO(Global.Data.roleData.HolyShieldID);
            if (currenVO != null)
            {
                if (Global.Data.roleData.UserMoney < currenVO.ZuanShiCost)
                {
                    #region 关闭自动升级
                    SetIsAuto(false);
                    #endregion
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                    return;
                }
                if (!holyData.isUpLock)
                {
                    holyData.isUpLock = true;
                    AldaRix.GameEngine.Network.GameInstance.Game.CMD_SPR_HOLYSHIELD_UPGRADE(1);
                }
            }
        }
    }
    #endregion
    #region 动画
    /// <summary>
    /// Reuses the last child of m_FlyOBJ whose local x is at least 10000, or clones m_BaoJiSpr when
    /// none is found, then shows the gained amount through STR_EXP_CHANGE and plays the position
    /// and alpha tweens on its label.
    /// </summary>
    void PlayTweenFly(int number)
    {
        int childCount = m_FlyOBJ.transform.childCount;
        GameObject flyOBJ = null;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = m_FlyOBJ.transform.GetChild(i);
            if (child != null)
            {
                if (child.localPosition.x >= 10000)
                {
                    flyOBJ = child.gameObject;
                }
            }
        }
        if (flyOBJ == null)
        {
            flyOBJ = NGUITools.AddChild(m_FlyOBJ, m_BaoJiSpr);
        }
        if (flyOBJ != null)
        {
            ShowHideTool.SetObjActive(flyOBJ, true);
            UILabel labell = GetLabel("TiShiLabel", flyOBJ);
            if (labell != null)
            {
                holyData.StringClear();
                holyData.sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_EXP_CHANGE"), 
                    number);
                labell.text = holyData.sbr.ToString();
                holyData.StringClear();
                TweenPosition tpos = labell.GetComponent<TweenPosition>();
                if (tpos != null)
                {
                    tpos.PlayForward();
                }
                TweenAlpha talp = labell.GetComponent<TweenAlpha>();
                if (talp != null)
                {
                    talp.PlayForward();
                    // The object is hidden when the fade finishes.
                    talp.SetOnFinished(delegate ()
                    {
                        ShowHideTool.SetObjActive(flyOBJ, false);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Shows obj, enables and plays every FxMaterialAnimation under it, and after time seconds
    /// hides obj again. The action runs only if the holy shield window is still open at that point,
    /// which is what keeps the level-up redraw from touching a closed window.
    /// </summary>
    void PlayTx(GameObject obj, float time, System.Action action = null)
    {
        if (obj == null)
        {
            return;
        }
        ShowHideTool.SetObjActive(obj, true);
        FxMaterialAnimation[] list = obj.GetComponentsInChildren<FxMaterialAnimation>();
        if (list!=null)
        {
            for (int i = 0; i < list.Length; i++)
            {
                FxMaterialAnimation tx = list[i];
                tx.enabled = true;
                tx.Play();
            }
        }
        else if (obj.transform.childCount > 0)
        {
            obj.transform.GetChild(0).gameObject.SetActive(false);
            obj.transform.GetChild(0).gameObject.SetActive(true);
        }

        UIHelper.DelayInvoke(time, (e, f) =>
        {
            if (obj != null)
            {
                ShowHideTool.SetObjActive(obj, false);
            }
            // The window is looked up again when the delay ends rather than captured, so the check
            // reflects whether it is open at that moment.
            HolyShieldUILogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HolyShield) as HolyShieldUILogic;
            if (instance != null)
            {
                if (instance.isOpen())
                {
                    if (action != null)
                    {
                        action.Invoke();
                    }
                }
            }
        });
    }
    #endregion
    #endregion
    #endregion
}
