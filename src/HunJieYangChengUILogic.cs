/*
 * Drives a full-screen page that raises a grade-and-heart level defined by WeddingRingCultureVO
 * rows. The server's info reply (OpenHunJie) loads the player's and partner's grade, heart and
 * exp, and each accepted raise reply goes through Refresh, which redraws cost, attributes, stars,
 * progress bar and model. Raises go out through SendMsg, either from the Up button with a 0.5 s
 * cooldown or from Update once a second while auto mode is on. SendMsg trusts the enough-flags
 * that RefreshCost last set. Arrow buttons move SelectGrade to preview lower grades or the one
 * grade above, and a side panel derives a partner bonus from the BanLvXiShu parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
using System.IO;
public class HunJieYangChengUILogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HunJieUI;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Names of child objects looked up in the loaded layout by InitializeComponent; the trailing
    /// comments give the component type fetched for each.
    /// </summary>
    protected const string n_RightBtn = "RightBtn"; //TMButton
    protected const string n_LeftBtn = "LeftBtn"; //TMButton
    protected const string n_UP_Button = "UP_Button"; //TMButton
    protected const string n_AutoUP_Button = "AutoUP_Button"; //TMButton
    protected const string n_CloseRemovePK_Button = "CloseRemovePK_Button"; //TMButton
    protected const string n_DaoJuBuZuPanel_Button = "DaoJuBuZuPanel_Button"; //TMButton
    protected const string n_PeiDai_Button = "PeiDai_Button"; //TMButton
    protected const string n_GoToFashion = "GoToFashion"; //TMButton
    protected const string n_BtnAttr ="BtnAttr"; //TMButton

    protected const string n_StateSprite = "StateSprite"; //UISprite
    protected const string n_luck_img_13 = "luck_img_13"; //UISprite

    protected const string n_ZanDouLi_Label = "ZanDouLi_Label"; //UILabel
    protected const string n_Name_Label = "Name_Label"; //UILabel
    protected const string n_Level_Label = "Level_Label";
    protected const string n_0_value_1 = "0_value_1"; //UILabel
    protected const string n_0_value_2 = "0_value_2"; //UILabel
    protected const string n_2_value_1 = "2_value_1"; //UILabel
    protected const string n_2_value_2 = "2_value_2"; //UILabel
    protected const string n_3_value_1 = "3_value_1"; //UILabel
    protected const string n_3_value_2 = "3_value_2"; //UILabel
    protected const string n_4_value_1 = "4_value_1"; //UILabel
    protected const string n_4_value_2 = "4_value_2"; //UILabel
    protected const string n_6_value_1 = "6_value_1"; //UILabel
    protected const string n_6_value_2 = "6_value_2"; //UILabel
    protected const string n_5_value_1 = "5_value_1"; //UILabel
    protected const string n_5_value_2 = "5_value_2"; //UILabel
    protected const string n_ProgressBarNum_Label = "ProgressBarNum_Label"; //UILabel
    protected const string n_DaoJuBuZuCost_Label = "DaoJuBuZuCost_Label"; //UILabel
    protected const string n_AutoUP_label = "AutoUP_label"; //UILabel
    protected const string n_UP_label = "UP_label"; //UILabel
    protected const string n_CostGlodNum_Label = "CostGlodNum_Label"; //UILabel
    protected const string n_1_value_1 = "1_value_1";
    protected const string n_1_value_2 = "1_value_2";
    protected const string n_WeiHuoDeLabel = "WeiHuoDeLabel"; //UILabel
    protected const string n_WeiJiHuoLabel = "WeiJiHuoLabel"; //UILabel
    protected const string n_ZhanLiLabel = "ZhanLiLabel"; //UILabel
    protected const string n_jieshuLb = "jieshuLb"; //UILabel
    protected const string n_ChiBangName = "ChiBangName"; //UILabel
    protected const string n_SGrade = "SGrade"; //UILabel
    protected const string n_TGrade = "TGrade"; //UILabel

    protected const string n_Name_0 = "Name_0"; //UILabel
    protected const string n_Name_1 = "Name_1"; //UILabel
    protected const string n_Name_2 = "Name_2"; //UILabel
    protected const string n_Name_3 = "Name_3"; //UILabel
    protected const string n_Name_4 = "Name_4"; //UILabel
    protected const string n_Name_5 = "Name_5"; //UILabel
    protected const string n_Name_6 = "Name_6"; //UILabel

    protected const string n_isAutoToggle = "isAutoToggle"; //UIToggle
    protected const string n_isDontShowToggle = "isDontShowToggle"; //UIToggle
    protected const string n_HideToggle = "HideToggle";    
    protected const string n_ModalItem = "ModalItem"; //GameObject
    protected const string n_NeedItemObj = "NeedItemObj"; //GameObject
    protected const string n_DaoJuBuZuPanel = "DaoJuBuZuPanel"; //GameObject
    protected const string n_StarsObj = "StarsObj"; //GameObject
    protected const string n_NeedItemPanel = "NeedItemPanel"; //GameObject
    protected const string n_LightKuangObj2 = "LightKuangObj2"; //GameObject
    protected const string n_BaoJiSpr = "BaoJiSpr"; //GameObject
    protected const string n_TeXiaoPanel = "TeXiaoPanel"; //GameObject

    /// <summary>
    /// Ten effect objects, copied in this order into m_YuMaoStars, so effect01 is slot 0 and
    /// effect10 is slot 9; playStar uses slot heart-1.
    /// </summary>
    protected const string n_chibang_yumao_effect01 = "YuanFen_TaoXinTiSheng1";
    protected const string n_chibang_yumao_effect02 = "YuanFen_TaoXinTiSheng2";
    protected const string n_chibang_yumao_effect03 = "YuanFen_TaoXinTiSheng3";
    protected const string n_chibang_yumao_effect04 = "YuanFen_TaoXinTiSheng4";
    protected const string n_chibang_yumao_effect05 = "YuanFen_TaoXinTiSheng5";
    protected const string n_chibang_yumao_effect06 = "YuanFen_TaoXinTiSheng6";
    protected const string n_chibang_yumao_effect07 = "YuanFen_TaoXinTiSheng7";
    protected const string n_chibang_yumao_effect08 = "YuanFen_TaoXinTiSheng8";
    protected const string n_chibang_yumao_effect09 = "YuanFen_TaoXinTiSheng9";
    protected const string n_chibang_yumao_effect10 = "YuanFen_TaoXinTiSheng10";
    
    protected const string n_tongyong_shengjie_big = "tongyong_shengjie_big"; //GameObject
    
    protected const string n_UpHongDian = "UpHongDian"; //GameObject
    protected const string n_TeXiao = "TeXiao"; //GameObject
    protected const string n_ChiBang_BaoJi = "ChiBang_BaoJi"; //GameObject  羽毛    
    protected const string n_ChiBang_DaBaoJi = "ChiBang_DaBaoJi"; //GameObject  大羽毛

    protected const string n_NewRoot = "NewRoot"; //GameObject
    protected const string n_bg_2 = "bg_2"; //GameObject
    
    protected const string n_FashionRoot = "FashionRoot"; //GameObject
    
    protected const string n_FlyScrollView = "FlyScrollView"; //UIScrollView
    protected const string n_FlyGrid = "FlyGrid"; //UIGrid
    protected const string n_arrow = "Arrow"; //GameObject
    protected const string n_ProgressBar = "ProgressBar"; //TMSlider
    protected const string n_ChiBang_BaoJi_effect = "ChiBang_BaoJi_effect"; //GameObject
    protected const string n_ChiBang_DaBaoJi_effect = "ChiBang_DaBaoJi_effect"; //GameObject
    
    /// <summary>
    /// Root of the bonus side panel; the JiaCheng labels, grids and BgEventObj are searched under
    /// this object only.
    /// </summary>
    private const string n_JiaChengUI = "JiaChengUI";
    private const string n_BgEventObj = "BgEventObj"; //GameObject
    private const string n_BaoJiEffect = "BaoJiEffect"; //GameObject
    private const string n_Foreground = "Foreground";

    //经验加成
    protected const string n_TitleName_Lbl = "TitleName_Lbl"; //UILabel
    protected const string n_Current_Lbl = "Current_Lbl"; //UILabel
    protected const string n_CurCondition_Lbl = "CurCondition_Lbl"; //UILabel
    protected const string n_Next_Lbl = "Next_Lbl"; //UILabel
    protected const string n_NextCondition_Lbl = "NextCondition_Lbl"; //UILabel
    protected const string n_CurCondition_Lbl2 = "CurCondition_Lbl2"; //UILabel
    protected const string n_ItemAddAttr = "ItemAddAttr"; //UILabel
    protected const string n_BgEventObj_Spr = "BgEventObj_Spr"; //GameObject
    protected const string n_CurPropertiesGrid = "CurPropertiesGrid"; //UIGrid
    protected const string n_NextPropertiesGrid = "NextPropertiesGrid"; //UIGrid

    protected TMButton m_RightBtn;
    protected TMButton m_LeftBtn;
    protected TMButton m_UP_Button;
    protected TMButton m_AutoUP_Button;
    protected TMButton m_CloseRemovePK_Button;
    protected TMButton m_DaoJuBuZuPanel_Button;
    protected TMButton m_PeiDai_Button;
    protected TMButton m_GoToFashion;
    protected TMButton m_BtnAttr;
    
    protected UISprite m_StateSprite;
    protected UISprite m_luck_img_13;
    
    protected UILabel m_ZanDouLi_Label;
    protected UILabel m_Name_Label;
    protected UILabel m_Level_Label;
    protected UILabel m_0_value_1;
    protected UILabel m_0_value_2;
    protected UILabel m_2_value_1;
    protected UILabel m_2_value_2;
    protected UILabel m_3_value_1;
    protected UILabel m_3_value_2;
    protected UILabel m_4_value_1;
    protected UILabel m_4_value_2;
    protected UILabel m_6_value_1;
    protected UILabel m_6_value_2;
    protected UILabel m_5_value_1;
    protected UILabel m_5_value_2;
    protected UILabel m_ProgressBarNum_Label;
    protected UILabel m_DaoJuBuZuCost_Label;
    protected UILabel m_AutoUP_label;
    protected UILabel m_UP_label;
    protected UILabel m_CostGlodNum_Label;
    protected UILabel m_1_value_1;
    protected UILabel m_1_value_2;
    protected UILabel m_WeiHuoDeLabel;
    protected UILabel m_WeiJiHuoLabel;
    protected UILabel m_ZhanLiLabel;
    protected UILabel m_jieshuLb;
    protected UILabel m_ChiBangName;
    protected UILabel m_SGrade;
    protected UILabel m_TGrade;

    protected UILabel m_Name_0;
    protected UILabel m_Name_1;
    protected UILabel m_Name_2;
    protected UILabel m_Name_3;
    protected UILabel m_Name_4;
    protected UILabel m_Name_5;
    protected UILabel m_Name_6;

    protected UIToggle m_isAutoToggle;
    protected UIToggle m_isDontShowToggle;    
    protected UIToggle m_HideToggle;
    protected GameObject m_ModalItem;
    protected GameObject m_NeedItemObj;
    protected GameObject m_DaoJuBuZuPanel;
    protected GameObject m_StarsObj;
    protected GameObject m_NeedItemPanel;
    protected GameObject m_LightKuangObj2;
    protected GameObject m_BaoJiSpr;
    protected GameObject m_TeXiaoPanel;

    protected GameObject m_chibang_yumao_effect01;
    protected GameObject m_chibang_yumao_effect02;    
    protected GameObject m_chibang_yumao_effect03;
    protected GameObject m_chibang_yumao_effect04;
    protected GameObject m_chibang_yumao_effect05;
    protected GameObject m_chibang_yumao_effect06;
    protected GameObject m_chibang_yumao_effect07;
    protected GameObject m_chibang_yumao_effect08;
    protected GameObject m_chibang_yumao_effect09;
    protected GameObject m_chibang_yumao_effect10;

    /// <summary>
    /// Star effects indexed 0..9; HideEffect and playStar index it directly, so a heart above 10
    /// would run past its end.
    /// </summary>
    private GameObject[] m_YuMaoStars = new GameObject[10];
    
    protected GameObject m_tongyong_shengjie_big;
    
    protected GameObject m_UpHongDian;
    protected GameObject m_TeXiao;
    protected GameObject m_ChiBang_BaoJi;
    protected GameObject m_ChiBang_DaBaoJi;    
    protected GameObject m_ChiBang_BaoJi_effect;
    protected GameObject m_ChiBang_DaBaoJi_effect;
    


    protected GameObject m_NewRoot;
    protected GameObject m_bg_2;
    protected GameObject m_FashionRoot;

    protected UIScrollView m_FlyScrollView;
    protected UIGrid m_FlyGrid;
    protected GameObject m_Arrow;
    protected TMSlider m_ProgressBar;
    protected GameObject m_JiaChengUI;
    
    private GameObject m_BgEventObj;
    private GameObject m_BaoJiEffect;
    private UISprite m_Foreground;

    /// <summary>
    /// Pool of floating tip objects, cloned from m_BaoJiSpr on demand and reused once inactive.
    /// </summary>
    private List<GameObject> TiShiList = new List<GameObject>();
    /// <summary>
    /// Base interval in seconds: auto mode sends one raise per m_Time, and the manual cooldown is
    /// half of it.
    /// </summary>
    private float m_Time = 1.0f;
    /// <summary>
    /// Cleared when the Up button sends a raise; Update sets it back after the cooldown, and a
    /// click while it is false only shows a hint.
    /// </summary>
    private bool CanShouDong = true;
    /// <summary>
    /// While true, Update advances shouDongTime; it is set on each manual send and cleared when the
    /// cooldown ends.
    /// </summary>
    private bool IsUpBtnClick = true;

    //经验加成
    protected UILabel m_TitleName_Lbl;
    protected UILabel m_Current_Lbl;
    protected UILabel m_CurCondition_Lbl;
    protected UILabel m_Next_Lbl;
    protected UILabel m_NextCondition_Lbl;
    protected UILabel m_CurCondition_Lbl2;
    protected UILabel m_ItemAddAttr;
    protected GameObject m_BgEventObj_Spr;
    protected UIGrid m_CurPropertiesGrid;
    protected UIGrid m_NextPropertiesGrid;
    


    /// <summary>
    /// Set when the auto button opens the confirm panel; ConfirmClick turns it into isAutoUp,
    /// CancelClick clears it.
    /// </summary>
    private bool auto;
    /// <summary>
    /// Seconds gathered toward the next automatic raise; reset to 0 each time it reaches m_Time.
    /// </summary>
    private float time;
    private float shouDongTime;
    /// <summary>
    /// Enough-flags written by RefreshCost and read by SendMsg; they keep their old values when
    /// RefreshCost finds no row or icon.
    /// </summary>
    private bool costItemEnough = true;
    private bool JinBiEnough = true;
    private bool ZuanShiEnough = true;
    
    /// <summary>
    /// Player and partner state from the server; m_MyGrade and m_MyHeart change only in OpenHunJie
    /// and Refresh.
    /// </summary>
    private int m_MyGrade;
    private int m_MyHeart;
    private int m_OtherGrade;
    private int m_OtherHeart;
    private float Exp;
    /// <summary>
    /// Grade being shown by the arrow buttons; reset to m_MyGrade by OpenHunJie and Refresh.
    /// </summary>
    private int SelectGrade;
    /// <summary>
    /// True while auto mode runs; Update sends raises only while it is set, and browsing is
    /// blocked.
    /// </summary>
    private bool isAutoUp;
    /// <summary>
    /// Mirror of m_isAutoToggle; when on, a cost-item shortage is covered by the ZuanShi path in
    /// SendMsg and exp is read from ZuanShiToExp.
    /// </summary>
    private bool m_ChooseTogle;
    /// <summary>
    /// Exp needed for the current row; RefreshExp divides by it and shows an empty bar when it is
    /// 0.
    /// </summary>
    private int CurGradeNeedExp;
    private TMUIStars uiStars;
    /// <summary>
    /// Exp one raise gives, shown in the tip after a raise; taken from ZuanShiToExp or GoodsToExp
    /// by the toggle.
    /// </summary>
    private float NextProvideExp;
    private int zuanShiNum;
    private int goodId;
    /// <summary>
    /// Last heart drawn by RefreshStar; a differing value starts the star effect or, at heart 10,
    /// ends auto mode.
    /// </summary>
    private int lastStar;
    /// <summary>
    /// Number of culture rows whose Heart is 10, counted in OnUILoadFinish and used as the top
    /// grade.
    /// </summary>
    private int MaxNum;
    
    private bool hide;
    
    private bool canUp;
    /// <summary>
    /// Set on every auto-button click; Update clears it and re-enables the Up button once auto mode
    /// and the pending confirm are both off.
    /// </summary>
    private bool IsAutoUpClick;
    private bool ReceiveData;

    /// <summary>
    /// Cost icon last set up by RefreshCost; Close releases it.
    /// </summary>
    private GoodsIcon m_icon;

    /// <summary>
    /// Static, so the choice to skip the confirm panel lasts across every opening of this page
    /// until CancelClick sets it back to true.
    /// </summary>
    private static bool IsShow = true;
    Modal3DShow m_model;

    /// <summary>
    /// The ring's record (myGrade:myHeart:otherGrade:otherHeart:exp) opens the page; a raise's answer
    /// (result:grade:heart:exp:baoJi) redraws it, a result below 0 being refused.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Field order of the info reply matches the OpenHunJie parameters: own grade, own heart,
        // partner grade, partner heart, exp.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_HUNJIE_INFO, e => OpenHunJie(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3]), Global.SafeConvertToInt32(e.fields[4])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_HUNJIE_UPGRADE, e =>
        {
            if (Global.SafeConvertToInt32(e.fields[0]) < 0)
            {
                FrobidenUpLevel();
                return;
            }
            // The fifth field becomes the tip style index in CreateTiShiLabel, and isUp true lets
            // Refresh show the exp tip.
            Refresh(Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToFloat(e.fields[3]), Global.SafeConvertToInt32(e.fields[4]), true);
        });
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Reopening an open page first runs Close, which stops coroutines and releases the cost
        // icon before the layout is loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_HunJieYangCheng_Path);
        OpenForm();
    }

    /// <summary>
    /// Stopping the panel's coroutines cancels pending DelayHide calls for tips still on screen.
    /// </summary>
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        if (m_icon != null)
        {
            ReleaseGoodIcons(m_icon);
        }
        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes at once. Otherwise every named child is cached and the
    /// handlers are wired. The Right button calls LoadPreModel, which lowers the shown grade, and
    /// the Left button calls LoadNextModel, which raises it. The background object of the bonus
    /// panel closes that panel when clicked.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    { 
        if (!bSuccess)
        {
            this.Close();
            return;
        }
        
        m_RightBtn = GetTMButton(n_RightBtn);
        m_LeftBtn = GetTMButton(n_LeftBtn);
        m_UP_Button = GetTMButton(n_UP_Button);
        m_AutoUP_Button = GetTMButton(n_AutoUP_Button);
        m_CloseRemovePK_Button = GetTMButton(n_CloseRemovePK_Button);
        m_DaoJuBuZuPanel_Button = GetTMButton(n_DaoJuBuZuPanel_Button);
        m_PeiDai_Button = GetTMButton(n_PeiDai_Button);
        m_GoToFashion = GetTMButton(n_GoToFashion);
        m_BtnAttr = GetTMButton(n_BtnAttr);

        m_luck_img_13 = GetSprite(n_luck_img_13);
        m_StateSprite = GetSprite(n_StateSprite);
        
        m_ZanDouLi_Label = GetLabel(n_ZanDouLi_Label);
        m_Name_Label = GetLabel(n_Name_Label);
        m_Level_Label = GetLabel(n_Level_Label);
        m_0_value_1 = GetLabel(n_0_value_1);
        m_0_value_2 = GetLabel(n_0_value_2);
        m_2_value_1 = GetLabel(n_2_value_1);
        m_2_value_2 = GetLabel(n_2_value_2);
        m_3_value_1 = GetLabel(n_3_value_1);
        m_3_value_2 = GetLabel(n_3_value_2);
        m_4_value_1 = GetLabel(n_4_value_1);
        m_4_value_2 = GetLabel(n_4_value_2);
        m_6_value_1 = GetLabel(n_6_value_1);
        m_6_value_2 = GetLabel(n_6_value_2);
        m_5_value_1 = GetLabel(n_5_value_1);
        m_5_value_2 = GetLabel(n_5_value_2);
        m_ProgressBarNum_Label = GetLabel(n_ProgressBarNum_Label);
        m_Foreground = GetSprite(n_Foreground);

        m_DaoJuBuZuCost_Label = GetLabel(n_DaoJuBuZuCost_Label);
        m_AutoUP_label = GetLabel(n_AutoUP_label);
        m_UP_label = GetLabel(n_UP_label);
        m_CostGlodNum_Label = GetLabel(n_CostGlodNum_Label);
        m_1_value_1 = GetLabel(n_1_value_1);
        m_1_value_2 = GetLabel(n_1_value_2);
        m_WeiHuoDeLabel = GetLabel(n_WeiHuoDeLabel);
        m_WeiJiHuoLabel = GetLabel(n_WeiJiHuoLabel);
        m_ZhanLiLabel = GetLabel(n_ZhanLiLabel);
        m_jieshuLb = GetLabel(n_jieshuLb);
        m_ChiBangName = GetLabel(n_ChiBangName);
        m_SGrade = GetLabel(n_SGrade);
        m_TGrade = GetLabel(n_TGrade);

        m_Name_0 = GetLabel(n_Name_0);
        m_Name_1 = GetLabel(n_Name_1);
        m_Name_2 = GetLabel(n_Name_2);
        m_Name_3 = GetLabel(n_Name_3);
        m_Name_4 = GetLabel(n_Name_4);
        m_Name_5 = GetLabel(n_Name_5);
        m_Name_6 = GetLabel(n_Name_6);

        m_isAutoToggle = GetToggle(n_isAutoToggle);
        m_isDontShowToggle = GetToggle(n_isDontShowToggle);        
        m_HideToggle = GetToggle(n_HideToggle);
        m_ModalItem = GetGameObject(n_ModalItem);
        m_NeedItemObj = GetGameObject(n_NeedItemObj);
        m_DaoJuBuZuPanel = GetGameObject(n_DaoJuBuZuPanel);
        m_StarsObj = GetGameObject(n_StarsObj);
        m_NeedItemPanel = GetGameObject(n_NeedItemPanel);
        m_LightKuangObj2 = GetGameObject(n_LightKuangObj2);
        m_BaoJiSpr = GetGameObject(n_BaoJiSpr);
        m_TeXiaoPanel = GetGameObject(n_TeXiaoPanel);
        
        m_YuMaoStars[0] = GetGameObject(n_chibang_yumao_effect01);        
        m_YuMaoStars[1] = GetGameObject(n_chibang_yumao_effect02);
        m_YuMaoStars[2] = GetGameObject(n_chibang_yumao_effect03);
        m_YuMaoStars[3] = GetGameObject(n_chibang_yumao_effect04);
        m_YuMaoStars[4] = GetGameObject(n_chibang_yumao_effect05);
        m_YuMaoStars[5] = GetGameObject(n_chibang_yumao_effect06);
        m_YuMaoStars[6] = GetGameObject(n_chibang_yumao_effect07);
        m_YuMaoStars[7] = GetGameObject(n_chibang_yumao_effect08);
        m_YuMaoStars[8] = GetGameObject(n_chibang_yumao_effect09);
        m_YuMaoStars[9] = GetGameObject(n_chibang_yumao_effect10);
        
        m_tongyong_shengjie_big = GetGameObject(n_tongyong_shengjie_big);
        
        m_UpHongDian = GetGameObject(n_UpHongDian);
        m_TeXiao = GetGameObject(n_TeXiao);
        m_ChiBang_BaoJi = GetGameObject(n_ChiBang_BaoJi);
        m_ChiBang_DaBaoJi = GetGameObject(n_ChiBang_DaBaoJi);
        m_ChiBang_BaoJi_effect = GetGameObject(n_ChiBang_BaoJi_effect);
        m_ChiBang_DaBaoJi_effect = GetGameObject(n_ChiBang_DaBaoJi_effect);
        

        m_NewRoot = GetGameObject(n_NewRoot);
        m_bg_2 = GetGameObject(n_bg_2);
        m_FashionRoot = GetGameObject(n_FashionRoot);
        m_FlyScrollView = GetUIScrollView(n_FlyScrollView);
        m_FlyGrid = GetGrid(n_FlyGrid);
        m_Arrow = GetGameObject(n_arrow);
        m_ProgressBar = GetTMSlider(n_ProgressBar);
        m_JiaChengUI = GetGameObject(n_JiaChengUI);
        m_BaoJiEffect = GetGameObject(n_BaoJiEffect);

        //经验加成
        m_TitleName_Lbl = GetLabel(n_TitleName_Lbl, m_JiaChengUI);
        m_Current_Lbl = GetLabel(n_Current_Lbl, m_JiaChengUI);
        m_CurCondition_Lbl = GetLabel(n_CurCondition_Lbl, m_JiaChengUI);
        m_Next_Lbl = GetLabel(n_Next_Lbl, m_JiaChengUI);
        m_NextCondition_Lbl = GetLabel(n_NextCondition_Lbl, m_JiaChengUI);
        m_CurCondition_Lbl2 = GetLabel(n_CurCondition_Lbl2, m_JiaChengUI);
        m_ItemAddAttr = GetLabel(n_ItemAddAttr, m_JiaChengUI);
        m_BgEventObj_Spr = GetGameObject(n_BgEventObj_Spr,m_JiaChengUI);
        m_CurPropertiesGrid = GetGrid(n_CurPropertiesGrid, m_JiaChengUI);
        m_NextPropertiesGrid = GetGrid(n_NextPropertiesGrid, m_JiaChengUI);
        m_BgEventObj = GetGameObject(n_BgEventObj,m_JiaChengUI);

        m_RightBtn.MouseLeftButtonUp = this.OnRightBtnClick;
        m_LeftBtn.MouseLeftButtonUp = this.OnLeftBtnClick;
        m_UP_Button.MouseLeftButtonUp = this.OnUP_ButtonClick;
        m_AutoUP_Button.MouseLeftButtonUp = this.OnAutoUP_ButtonClick;
        m_BtnAttr.MouseLeftButtonUp = this.OnBtnAttrClick;
        
        UIEventListener.Get(m_isAutoToggle.gameObject).onClick = ChooseTogle;
        UIEventListener.Get(m_BgEventObj).onClick = CloseJiaChengBg;
        UIEventListener.Get(m_isDontShowToggle.gameObject).onClick = NotNoticeClcik;
        m_DaoJuBuZuPanel_Button.MouseLeftButtonUp = this.ConfirmClick;
        m_CloseRemovePK_Button.MouseLeftButtonUp = this.CancelClick;
    }
    
    /// <summary>
    /// The value only takes effect when ConfirmClick copies it into IsShow.
    /// </summary>
    void NotNoticeClcik(GameObject go)
    {
        hide = m_isDontShowToggle.value;
    }
    
    /// <summary>
    /// The static IsShow becomes !hide, and the choice is stored as 0 or 1 under the "show"
    /// PlayerPrefs key. If the auto button opened the panel, confirming starts auto mode and Update
    /// sends the raises; otherwise one raise is sent at once.
    /// </summary>
    void ConfirmClick(GameObject go)
    {
        IsShow = !hide;
        if (hide)
        {
            PlayerPrefs.SetInt("show",0);
        }
        else
        {
            PlayerPrefs.SetInt("show",1);
        }
        if (auto)
        {
            // auto is cleared so that Update's check on IsAutoUpClick, isAutoUp and auto can
            // re-enable the Up button once auto mode later stops.
            isAutoUp = true;
            auto = false;
            if (isAutoUp)
            {
                m_AutoUP_Button.Text = Localization.Get("STR_QUXIAOZIDONG6569");
                m_LightKuangObj2.gameObject.SetActive(true);
            }
        }
        else
        {
            SendMsg();
        }
        m_DaoJuBuZuPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// Dismissing the panel sets IsShow back to true so it appears on the next shortage, and drops
    /// any requested or running auto mode.
    /// </summary>
    void CancelClick(GameObject go)
    {
        IsShow = true;
        isAutoUp = false;
        auto = false;
        m_DaoJuBuZuPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The toggle decides whether exp is read from ZuanShiToExp or GoodsToExp of the current row.
    /// NextProvideExp only feeds the tip text after a raise, while SendMsg reads m_ChooseTogle
    /// directly.
    /// </summary>
    void ChooseTogle(GameObject go)
    {
        m_ChooseTogle = m_isAutoToggle.value;
        WeddingRingCultureVO ringVO = GetWedingRing(m_MyGrade, m_MyHeart);
        if (ringVO != null)
        {
            if (m_ChooseTogle)
            {
                NextProvideExp = ringVO.ZuanShiToExp;
            }
            else
            {
                NextProvideExp = ringVO.GoodsToExp;
            }
        }
    }
    
    void CloseJiaChengBg(GameObject go)
    {
        m_JiaChengUI.gameObject.SetActive(false);
    }

    private void OnRightBtnClick(GameObject go)
    {
        LoadPreModel();
    }

    private void OnLeftBtnClick(GameObject go)
    {
        LoadNextModel();
    }
    
    /// <summary>
    /// Sends no raise without marriage data or when byMarrytype is 0 or below. RefreshCost runs
    /// first so the enough-flags match the current row and wallet. Each sending path sets
    /// CanShouDong false and IsUpBtnClick true, and Update lifts the lock after m_Time * 0.5 = 0.5
    /// s.
    /// </summary>
    private void OnUP_ButtonClick(GameObject go)
    {
        if (MarrySystemUIManager.mMarriageData == null || MarrySystemUIManager.mMarriageData.byMarrytype <= 0)
        {
            Super.HintMainText(Localization.Get("STR_YIJINGLIHUNHUNJIE419"));
            return;
        }
        RefreshCost(m_MyGrade, m_MyHeart);
        // With the toggle on and IsShow true, a click during auto mode does nothing and a
        // cost-item shortage opens the confirm panel rather than sending. When SetCostPanel
        // returns false, because IsShow is false, the raise goes straight out.
        if (m_ChooseTogle)
        {
            if (!SetCostPanel())
            {
                if (CanShouDong)
                {
                    SendMsg();
                    IsUpBtnClick = true;
                    CanShouDong = false;
                }
                else
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_OprateSpeedly"));
                }
            }
            else
            {
                if (isAutoUp)
                {
                    return;
                }
                if (!costItemEnough && m_ChooseTogle)
                {
                    m_DaoJuBuZuPanel.gameObject.SetActive(true);
                }
                else
                {
                    if (CanShouDong)
                    {
                        SendMsg();
                        IsUpBtnClick = true;
                        CanShouDong = false;
                    }
                    else
                    {
                        Super.HintMainText(TMUITool.GetStringByLocalization("STR_OprateSpeedly"));
                    }
                }
            }
        }
        else
        {   
            if (CanShouDong)
            {
                SendMsg();
                IsUpBtnClick = true;
                CanShouDong = false;
            }
            else
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_OprateSpeedly"));
            }
        }
    }
    
    /// <summary>
    /// With the toggle on and IsShow true, turning auto on only opens the confirm panel and sets
    /// auto, leaving isAutoUp false until ConfirmClick; turning it off clears isAutoUp. In the
    /// other cases the click flips isAutoUp. The button text and the highlight frame then follow
    /// isAutoUp.
    /// </summary>
    private void OnAutoUP_ButtonClick(GameObject go)
    {
        if (MarrySystemUIManager.mMarriageData == null || MarrySystemUIManager.mMarriageData.byMarrytype <= 0)
        {
            Super.HintMainText(Localization.Get("STR_YIJINGLIHUNHUNJIE419"));
            return;
        }
        RefreshCost(m_MyGrade, m_MyHeart);
        if (m_ChooseTogle)
        {
            if (SetCostPanel())
            {
                if (!isAutoUp)
                {
                    m_DaoJuBuZuPanel.gameObject.SetActive(true);
                    auto = true;
                }
                else
                {
                    isAutoUp = !isAutoUp;
                }
            }
            else
            {
                isAutoUp = !isAutoUp;
            }
        }
        else
        {
            isAutoUp = !isAutoUp;
        }
        if (isAutoUp)
        {
            m_AutoUP_Button.Text = Localization.Get("STR_QUXIAOZIDONG6569");
            m_LightKuangObj2.gameObject.SetActive(true);
        }
        else
        {
            m_AutoUP_Button.Text = Localization.Get("STR_ZIDONGTISHENG232");
            m_LightKuangObj2.gameObject.SetActive(false);
        }
        // The flag is set on every click, so the Up button is disabled here; Update turns it back
        // on when neither isAutoUp nor auto is set.
        IsAutoUpClick = true;
		if(IsAutoUpClick == true)
		{
			m_UP_Button.isEnabled = false;
		}
		else
		{
			m_UP_Button.isEnabled = true;
		} 
    }

    /// <summary>
    /// Writes zuanShiNum, set by RefreshCost, into the confirm panel's cost label and returns
    /// IsShow, so false means the panel is skipped.
    /// </summary>
    bool SetCostPanel()
    {
        m_DaoJuBuZuCost_Label.text = zuanShiNum.ToString();
        if (!IsShow)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds the bonus panel content before showing it together with its background catcher.
    /// </summary>
    private void OnBtnAttrClick(GameObject go)
    {
        JiaChengUI();
        m_BgEventObj.gameObject.SetActive(true);
        m_JiaChengUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// BanLvXiShu is read as '|'-separated "grade,factor" pairs and matched against the lower of
    /// the two partners' grades. Example: "1,0.05|3,0.1|5,0.2" with grades 4 and 6 gives smallGrade
    /// 4, current 0.1 and next 0.2 at grade 5. The scan stops at the first pair above smallGrade,
    /// so pairs must ascend by grade. If smallGrade reaches every listed grade, NextGrade and
    /// NextJiaCheng stay 0.
    /// </summary>
    void JiaChengUI()
    {
        m_JiaChengUI.gameObject.SetActive(true);
        float CurrentJiaCheng = 0f;
        float NextJiaCheng = 0f;
        int NextGrade = 0;
        int smallGrade = Math.Min(m_MyGrade, m_OtherGrade);
        string[] strArr = ConfigSystemParam.GetStringArray("BanLvXiShu", '|');
        foreach (string ss in strArr)
        {
            string[] childArr = ss.Split(',');
            int grade = Global.SafeConvertToInt32(childArr[0]);
            if (smallGrade >= grade)
            {
                CurrentJiaCheng = Global.SafeConvertToFloat(childArr[1]);
            }
            else
            {
                NextJiaCheng = Global.SafeConvertToFloat(childArr[1]);
                NextGrade = grade;
                break;
            }
        }
        InitJiaChengAttr(smallGrade, NextGrade, CurrentJiaCheng, NextJiaCheng);
    }

    /// <summary>
    /// The current condition and percentage appear only when a factor applies; the factor is
    /// printed times 100, so 0.1 shows as 10%.
    /// </summary>
    void InitJiaChengAttr(int curGrade, int nextGrade, float CurrentJiaCheng, float NextJiaCheng)
    {
        m_CurCondition_Lbl2.text = string.Empty;
        if (CurrentJiaCheng != 0)
        {
            m_CurCondition_Lbl.text = "[8dacc8]" + Localization.Get("STR_FUQISHUANGFANGHUNJIE420") + "[-]" + curGrade + Localization.Get("STR_JIE5086")  + Localization.Get("STR_WOFANG421") + m_MyGrade + Localization.Get("STR_JIE2631")  + Localization.Get("STR_DUIFANG422") + "[7ae47a]" + m_OtherGrade + Localization.Get("STR_JIE423");
            m_CurCondition_Lbl2.text = Localization.Get("STR_HUNJIESHUXINGZENGJIA424") + CurrentJiaCheng * 100  + "%" + Localization.Get("STR_XIANGXIWEI425");
        }
        else
        {
            m_CurCondition_Lbl.text =Localization.Get("STR_Common_None");
        }

        var nextGradeC = string.Empty;
        var otherC = string.Empty;
        // Each partner's grade is coloured green when it meets nextGrade and red otherwise.
        if (m_MyGrade >= nextGrade)
        {
            nextGradeC = "[7ae47a]";
        }
        else
        {
            nextGradeC = "[f94f4f]";
        }
        if (m_OtherGrade >= nextGrade)
        {
            otherC = "[7ae47a]";
        }
        else
        {
            otherC = "[f94f4f]";
        }
        // From MaxNum upward there is no next condition to show.
        if (curGrade >= MaxNum)
        {
            m_NextCondition_Lbl.text  = Localization.Get("STR_Common_None");
        }
        else
        {
            m_NextCondition_Lbl.text = "[8dacc8]" + Localization.Get("STR_FUQISHUANGFANGHUNJIE420") + " [-]" + nextGrade + Localization.Get("STR_JIE5086") + "  " + Localization.Get("STR_WOFANG426")  + nextGradeC + m_MyGrade + Localization.Get("STR_JIE5086") + "[-]" + Localization.Get("STR_DUIFANG422") + otherC + m_OtherGrade + Localization.Get("STR_JIE5086") + "[-]" + "[8dacc8])[-]";
        }
        // CurDic and NextDic are fresh tables for the heart-0 rows and are used only for their
        // keys. MyDic is the shared AttrDic holding the partner's totals at m_OtherGrade and
        // m_OtherHeart.
        Dictionary<int, float> CurDic = GetBaseAttr(curGrade, 0);        
        Dictionary<int, float> NextDic = GetBaseAttr(nextGrade, 0);
        Dictionary<int, float> MyDic = GetBaseTotalAttr(m_OtherGrade,m_OtherHeart);

        if (CurDic != null)
        {
            m_CurPropertiesGrid.Clear();
            Dictionary<int, float>.Enumerator Cur = CurDic.GetEnumerator();
            if (m_ItemAddAttr != null)
            {
                // Lines appear only from grade 1 on. A child is added for each type in CurDic, but
                // its text is set only when the partner's totals hold that type and the product is
                // nonzero. The product is cut to an int: 1234 * 0.1 = 123.4 shows "+123".
                if (curGrade >= 1)
                {
                    while (Cur.MoveNext())
                    {
                        GameObject go = NGUITools.AddChild(m_CurPropertiesGrid.gameObject, m_ItemAddAttr.gameObject);
                        RoleTipVO tipVO = ConfigVO<RoleTipVO>.Instance.GetData(Cur.Current.Key);
                        if (go != null && tipVO != null)
                        {
                            UILabel label = go.transform.GetComponent<UILabel>();
                            go.gameObject.SetActive(true);
                            float value;
                            if (MyDic.ContainsKey(Cur.Current.Key))
                            {
                                value = MyDic[Cur.Current.Key]  * CurrentJiaCheng;
                                if (label != null && value != 0)
                                {
                                    label.text = "[adbac8]" + tipVO.Name + "[-]:+[FFFFFF]" + ((int)value) + "[-]";
                                }
                            }
                        }
                    }
                    Cur.Dispose();
                }
            }
            m_CurPropertiesGrid.Reposition();
        }

        if (NextDic != null)
        {
            m_NextPropertiesGrid.Clear();
            Dictionary<int, float>.Enumerator Next = NextDic.GetEnumerator();
            if (m_ItemAddAttr != null)
            {
                // The break after the first entry means the next grid gets a single line with
                // NextJiaCheng as a percentage, however many types NextDic holds; an empty NextDic
                // gives no line.
                while (Next.MoveNext())
                {
                    GameObject go = NGUITools.AddChild(m_NextPropertiesGrid.gameObject, m_ItemAddAttr.gameObject);
                    RoleTipVO tipVO = ConfigVO<RoleTipVO>.Instance.GetData(Next.Current.Key);
                    if (go != null && tipVO != null)
                    {
                        
                        UILabel label = go.transform.GetComponent<UILabel>();
                        go.gameObject.SetActive(true);
                        float value;
                        value = NextJiaCheng  * 100;
                        if (label != null)
                        {
                            label.text = "[adbac8]"+ Localization.Get("STR_HUNJIESHUXINGZENGJIA427") +":"+ value +"%[-]";
                        }
                    }
                    break;
                }
                Next.Dispose();
            }
            m_NextPropertiesGrid.Reposition();
        }
        
    }

    /// <summary>
    /// MaxNum is counted before the info request goes out, because OpenHunJie and isMaxLv compare
    /// grades against it. Example: heart-10 rows for grades 1 to 8 give MaxNum 8.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        MaxNum = 0;
        DictionaryView< int ,WeddingRingCultureVO>.Enumerator ienum = WeddingRingCultureVO.GetEnumrator();
        while (ienum.MoveNext())
        {
            if (ienum.Current.Value.Heart == 10)
            {
                MaxNum ++;
            }
        }
        ienum.Dispose();
       
        GetHunJieInfo();
        // Bar moves are tweened over 0.5 s. When a tween ends, ChangeUISprite picks the foreground
        // sprite by whether the heart is 10.
        m_ProgressBar.useTween = true;
        m_ProgressBar.durtion = 0.5f;
        m_ProgressBar.oneToZero = true;
        m_ProgressBar.among01 = true;
        m_ProgressBar.increasing = true;
        m_ProgressBar.onFinished = ChangeUISprite;
        if (m_StarsObj != null)
        {
            uiStars = m_StarsObj.GetComponent<TMUIStars>();
            m_StarsObj.gameObject.SetActive(true);
        }
        m_LeftBtn.isMU2Normal = true;
        m_RightBtn.isMU2Normal = true;
        
        // Without marriage data, or with byMarrytype 0 or below, grade browsing is disabled.
        if(MarrySystemUIManager.mMarriageData == null || MarrySystemUIManager.mMarriageData.byMarrytype <= 0)
        {
            m_RightBtn.isEnabled = false;
            m_LeftBtn.isEnabled = false;
        }        
    }

    void ChangeUISprite()
    {
        if (m_MyHeart == 10)
        {
            m_Foreground.spriteName = "JinDuTiao_02";
        }
        else
        {
            m_Foreground.spriteName = "JinDuTiao_01";
        }
    }

    /// <summary>
    /// index is the value from the raise reply: 1, 2 and 3 pass to InitData as they are, and any
    /// other value becomes 0. If the text contains the localized STR_XINGYUN5625, the label is
    /// emptied, though InitData still receives str.
    /// </summary>
    public void CreateTiShiLabel(string str,double index)
    {
        GameObject go = TiShiPool();
        go.SetActive(true);
        TipsUI scrollTips = go.GetComponent<TipsUI>();
        scrollTips.tipsLabel.gameObject.transform.localPosition = new Vector3(-108, -237, 0);
        scrollTips.tipsLabel.gameObject.SetActive(true);
        scrollTips.tipsLabel.alpha = 1;
        scrollTips.tipsLabel.text = str;
        if (str.Contains(Localization.Get("STR_XINGYUN5625")))
        {
            scrollTips.tipsLabel.text = string.Empty;
        }
        if (index == 1)
        {
            scrollTips.InitData(1,str,m_NewRoot);
        }else if (index == 2)
        {
            scrollTips.InitData(2,str, m_NewRoot);
        }else if (index == 3)
        {
            scrollTips.InitData(3,str, m_NewRoot);
        }else
        {
            scrollTips.InitData(0,str, m_NewRoot);
        }
        // The label rises and fades over 2.5 s, but DelayHide turns the tip off after 1 s. That frees
        // the pooled object for the next tip.
        TweenPosition tp = TweenPosition.Begin(scrollTips.tipsLabel.gameObject, 2.5f, new Vector3(-108,-123,0));
        TweenAlpha ta = TweenAlpha.Begin(scrollTips.tipsLabel.gameObject, 2.5f, 0);
        aTmUIPanel.StartCoroutine(DelayHide(go));
    }

    /// <summary>
    /// After one second the tip object is turned off and so returns to the pool; the null check
    /// covers an object destroyed during the wait.
    /// </summary>
    IEnumerator DelayHide(GameObject obj)
    {
        yield return new WaitForSeconds(1f);
        if (obj != null)
        {
            obj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The first inactive tip is reused; a new clone of m_BaoJiSpr under m_TeXiaoPanel is made only
    /// when every pooled tip is active, so the list grows to the most tips visible at once.
    /// </summary>
    private GameObject TiShiPool()
    {
        GameObject go = null;
        for (int i = 0; i < TiShiList.Count; i++)
        {
            GameObject tmpGo = TiShiList[i];
            if (!tmpGo.activeSelf)
            {
                return tmpGo;
            }
        }
        go = NGUITools.AddChild(m_TeXiaoPanel, m_BaoJiSpr);
        TiShiList.Add(go);
        return go;
    }
    
    /// <summary>
    /// The timers below add Unity's Time.deltaTime rather than the deltaTime argument.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // One raise per m_Time (1 s) while auto mode is on. time is not reset when auto mode
        // stops, so time left over from an earlier run can shorten the first wait.
        if (isAutoUp)
        {
            time += Time.deltaTime;
            if (time >= m_Time)
            {
                canUp = true;
                time = 0;
            }
            if (isAutoUp && canUp)
            {
                SendMsg();
                canUp = false;
            }
        }

        //手动按钮  设置一个间隔时间，按了之后进入冷却时间
        if (IsUpBtnClick)
        {
            // With m_Time at 1.0 the cooldown is 0.5 s; any overshoot is dropped when shouDongTime
            // resets to 0.
            shouDongTime += Time.deltaTime;
            if (shouDongTime >= m_Time * 0.5f)
            {
                CanShouDong = true;
                shouDongTime = 0;
                IsUpBtnClick = false;
            }
        }
        
        //自动按钮  当isAutoUp为false并且auto为false，并且IsAutoUpClick为true，说明有一次自动点击，最后一次自动升级已经结束
        if(IsAutoUpClick && !isAutoUp && !auto)
        {
            IsAutoUpClick = false;
            m_UP_Button.isEnabled = true;
        }
    }

    /// <summary>
    /// Checks run in order: CostMoney shortfall, cost-item shortfall with the toggle off, then
    /// ZuanShi shortfall with the toggle on and items short. Each stops auto mode, resets the
    /// button text and opens a guide window. Otherwise the call passes 1 when the toggle is on and
    /// items are short, else 0. The flags come from the last RefreshCost; automatic sends rely on
    /// Refresh calling it after each reply.
    /// </summary>
    void SendMsg()
    {
        if (!JinBiEnough)
        {
            isAutoUp = false;
            SetTextStr(m_MyHeart);
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            return;
        }
        if (!costItemEnough && !m_ChooseTogle)
        {
            isAutoUp = false;
            SetTextStr(m_MyHeart);
            Super.ShowGuideWindow(goodId);
            return;
        }
        if (!ZuanShiEnough && m_ChooseTogle && !costItemEnough)
        {
            isAutoUp = false;
            SetTextStr(m_MyHeart);
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            return;
        }
        if (!costItemEnough && m_ChooseTogle)
        {
            AldaRix.GameEngine.Network.GameInstance.Game.UpGradeOrHeart(1);
        }
        else
        {
            AldaRix.GameEngine.Network.GameInstance.Game.UpGradeOrHeart(0);
        }
    }

    /// <summary>
    /// At heart 10 the auto label depends on isAutoUp; at other hearts it shows
    /// STR_ZIDONGTISHENG232. The highlight frame is turned off in every case.
    /// </summary>
    void SetTextStr(int heart)
    {
        if (heart == 10)
        {
            if (isAutoUp)
            {
                m_AutoUP_Button.Text = Localization.Get("STR_QUXIAOZIDONG6569");
            }
            else
            {
                m_AutoUP_Button.Text = Localization.Get("STR_ZIDONGJINJIE828");
            }
        }
        else
        {
            m_AutoUP_Button.Text = Localization.Get("STR_ZIDONGTISHENG232");
        }
        m_LightKuangObj2.gameObject.SetActive(false);
    }

    void GetHunJieInfo()
    {
        AldaRix.GameEngine.Network.GameInstance.Game.GetHunJieInfo();
    }

    /// <summary>
    /// lastStar is set to myHeart so RefreshStar does not replay a star effect on open. The Right
    /// button, which lowers the grade, is disabled at grade 1 or below, and the Left button at
    /// MaxNum.
    /// </summary>
    public void OpenHunJie(int myGrade, int myHeart, int otherGrade, int otherHeart, int Exp)
    {
        m_MyGrade = myGrade;
        m_MyHeart = myHeart;
        lastStar = myHeart;
        m_OtherGrade = otherGrade;
        m_OtherHeart = otherHeart;
        SelectGrade = m_MyGrade;
        this.Exp = Exp;
        if (myGrade <= 1)
        {
            m_RightBtn.isEnabled = false;
        }
        if (myGrade == MaxNum)
        {
            m_LeftBtn.isEnabled = false;
        }

        FirstLoadModel(myGrade, myHeart);
        m_jieshuLb.text = myGrade + Localization.Get("STR_JIE5086") + myHeart + Localization.Get("STR_XIN428");
        bool guide = true;
        // At the top grade with heart 10, the cost panel, arrow, target label and stars are
        // hidden, and guide false keeps RefreshAttr's next-value labels hidden.
        if (isMaxLv(myGrade, myHeart))
        {
            m_Arrow.gameObject.SetActive(false);
            m_TGrade.gameObject.SetActive(false);
            m_NeedItemPanel.gameObject.SetActive(false);
            m_StateSprite.gameObject.SetActive(true);
            m_StarsObj.gameObject.SetActive(false);
            guide = false;
        }
        else
        {
            WeddingRingCultureVO wedingRingCultureVo = GetWedingRing(m_MyGrade, m_MyHeart);

            if (wedingRingCultureVo != null)
            {
                CurGradeNeedExp = wedingRingCultureVo.Exp;
                if (m_ChooseTogle)
                {
                    NextProvideExp = wedingRingCultureVo.ZuanShiToExp;
                    
                }
                else
                {
                    NextProvideExp = wedingRingCultureVo.GoodsToExp;
                    
                }
                RefreshExp(this.Exp,0);
            }
            RefreshCost(m_MyGrade,m_MyHeart);
            RefreshStar(myHeart);
        }
        m_WeiHuoDeLabel.gameObject.SetActive(false);
        m_WeiJiHuoLabel.gameObject.SetActive(false);
        RefreshAttr(myGrade,myHeart,guide,otherGrade,otherHeart);
        RefreshFightNum(myGrade,myHeart);
    }

    /// <summary>
    /// Shows the name and model of the player's own row on open; a missing row leaves both
    /// unchanged.
    /// </summary>
    void FirstLoadModel(int grade, int heart)
    {
        WeddingRingCultureVO wedingRingCultureVo = GetWedingRing(grade, heart);
        if (wedingRingCultureVo != null)
        {
            m_ZhanLiLabel.text = wedingRingCultureVo.Name;
            LoadModel(wedingRingCultureVo);
        }
    }

    /// <summary>
    /// SelectGrade rises by one. The Left button is disabled at MaxNum and at one grade above the
    /// player's own, so browsing stops there. At the player's own grade, Refresh redraws the stored
    /// state with no tip because isUp is false. One grade above shows a preview, and lower grades
    /// show as passed.
    /// </summary>
    void LoadNextModel()
    {
        if (isAutoUp)
        {
            return;
        }
		
        SelectGrade++;
        if (SelectGrade == MaxNum)
        {
            m_RightBtn.isEnabled = true;
            m_LeftBtn.isEnabled = false;
        }
        // Browsed grades always load the heart-0 row's model.
        WeddingRingCultureVO wedingRingCultureVo = GetWedingRing(SelectGrade, 0);
        m_RightBtn.isEnabled = true;
        if (wedingRingCultureVo != null)
        {
            m_ZhanLiLabel.text = wedingRingCultureVo.Name;
            LoadModel(wedingRingCultureVo);
        }
        if (SelectGrade == m_MyGrade)
        {
            Refresh(m_MyGrade,m_MyHeart,Exp);
        }
        else if(SelectGrade == m_MyGrade + 1)
        {
            NextGradeRefresh(SelectGrade);
            m_RightBtn.isEnabled = true;
            m_LeftBtn.isEnabled = false;
        }
        else
        {
            PreGradeRefresh(SelectGrade);
        }
    }

    /// <summary>
    /// SelectGrade drops by one. At 0 or below it is set back to 1 and nothing is redrawn.
    /// </summary>
    void LoadPreModel()
    {
        if(isAutoUp)
        {
            return;
        }
		
		SelectGrade--;
        if (SelectGrade <= 0)
        {
            SelectGrade = 1;
            return;
        }       
        m_LeftBtn.isEnabled = true;
        WeddingRingCultureVO wedingRingCultureVo = GetWedingRing(SelectGrade, 0);
        if (wedingRingCultureVo != null)
        {
            m_ZhanLiLabel.text = wedingRingCultureVo.Name;
            LoadModel(wedingRingCultureVo);
        }

        if (SelectGrade == m_MyGrade)
        {
            Refresh(m_MyGrade, m_MyHeart, Exp);
            return;
        }
        else
        {
            PreGradeRefresh(SelectGrade);
        }
        // Reaching grade 1 disables the Right button, since no lower grade exists.
        if (SelectGrade == 1)
        {
            m_LeftBtn.isEnabled = true;
            m_RightBtn.isEnabled = false;
        }        
    }

    /// <summary>
    /// Shows a passed grade as complete at heart 0, with tweening off so the bar jumps.
    /// RefreshExp(0,0) still divides by the player's own CurGradeNeedExp, so the bar is empty and
    /// the label reads 0 over that value.
    /// </summary>
    void PreGradeRefresh(int grade)
    {
        RefreshFightNum(grade,0);
        m_ProgressBar.useTween = false;
        m_jieshuLb.text = grade + Localization.Get("STR_JIE5086") + 0 + Localization.Get("STR_XIN428");
        RefreshAttr(grade, 0, false);
        m_StateSprite.gameObject.SetActive(true);
        Transform t = m_StateSprite.transform.GetChild(0);
        if (t != null)
        {
            UILabel l = t.GetComponent<UILabel>();
            if (l != null)
            {
                l.text = Localization.Get("STR_YIMANJI934");
            }
        }
        m_NeedItemPanel.gameObject.SetActive(false);
        m_Arrow.gameObject.SetActive(false);
        m_TGrade.gameObject.SetActive(false);
        m_WeiHuoDeLabel.gameObject.SetActive(false);
        m_WeiJiHuoLabel.gameObject.SetActive(false);
        m_StarsObj.gameObject.SetActive(false);
        RefreshExp(0,0);
    }

    /// <summary>
    /// Preview of the grade above the player's: the not-yet-obtained labels show, and the cost
    /// panel and stars are hidden.
    /// </summary>
    void NextGradeRefresh(int grade)
    {
        m_ProgressBar.useTween = false;
        m_Arrow.gameObject.SetActive(false);
        m_TGrade.gameObject.SetActive(false);
        m_WeiHuoDeLabel.gameObject.SetActive(true);
        m_WeiJiHuoLabel.gameObject.SetActive(true);
        m_Level_Label.transform.parent.gameObject.SetActive(true);
        m_NeedItemPanel.gameObject.SetActive(false);
        m_StarsObj.gameObject.SetActive(false);
        m_jieshuLb.text = grade + Localization.Get("STR_JIE5086") + 0 + Localization.Get("STR_XIN428");
        RefreshAttr(grade, 0,false);
        RefreshExp(0,0);
        RefreshFightNum(grade,0);
    }
    /// <summary>
    /// Called when the server's raise answer is below 0; auto mode stops and the auto label is
    /// reset for the current heart.
    /// </summary>
    public void FrobidenUpLevel()
    {
        isAutoUp = false;
        SetTextStr(m_MyHeart);
    }

    /// <summary>
    /// Handles a raise reply (isUp true, BaoJi from the server) and also redraws the player's own
    /// grade when browsing returns to it (isUp false, BaoJi 0).
    /// </summary>
    public void Refresh(int grade, int heart, float exp, double BaoJi = 0,bool isUp = false)
    {
        // The message uses m_MyGrade before it is updated, so it names the grade held before this
        // reply.
        if (heart != 0 && heart !=  m_MyHeart)
        {
            Super.HintMainText(Localization.Get("STR_GONGXININHUNJIE429") + m_MyGrade + Localization.Get("STR_JIE5086") + heart + Localization.Get("STR_XINSHENGJICHENGGONG430"));
        }
        
        m_ProgressBar.useTween = true;
        // NextProvideExp is read from the row of the state before this reply, so the tip reports
        // the exp given by the step just made.
        WeddingRingCultureVO wedingRingCultureVo = GetWedingRing(m_MyGrade, m_MyHeart);
        if (wedingRingCultureVo != null)
        {
            CurGradeNeedExp = wedingRingCultureVo.Exp;
            if (m_ChooseTogle)
            {
                NextProvideExp = wedingRingCultureVo.ZuanShiToExp;
            }
            else
            {
                NextProvideExp = wedingRingCultureVo.GoodsToExp;
            }
        }
        // A grade change opens the success window, ends auto mode and loads the new grade's model.
        // The Right button is enabled above grade 1, and the Left button is disabled at MaxNum.
        if (m_MyGrade != grade)
        {
            if (grade != 1)
            {
                m_RightBtn.isEnabled = true;
            }
            if (grade == MaxNum)
            {
                m_LeftBtn.isEnabled = false;
            }
            Dictionary<int, float> PreDic ;
            int tempGrade = grade - 1;
            // GetBaseTotalAttr returns the shared AttrDic, which its next call clears. The
            // protobuf round trip copies the previous grade's totals into a new dictionary before
            // CurDic takes over AttrDic.
            using (MemoryStream ms = new MemoryStream())
            {
                PreDic = GetBaseTotalAttr(tempGrade, 0);
                if (PreDic != null)
                {
                    ProtoBuf.Serializer.Serialize(ms,PreDic);
                    ms.Position = 0;
                }
                PreDic = ProtoBuf.Serializer.Deserialize<Dictionary<int, float>>(ms);
            }
            Dictionary<int, float> CurDic = GetBaseTotalAttr(grade, 0);
            if (PreDic != null && CurDic != null)
            {
                OpenShengJieSuccess(PreDic,CurDic);
            }
            isAutoUp = false;
            m_AutoUP_Button.Text = Localization.Get("STR_ZIDONGTISHENG232");
            m_LightKuangObj2.gameObject.SetActive(false);
            WeddingRingCultureVO weddingRingCultureVo = GetWedingRing(grade, heart);
            if (weddingRingCultureVo != null)
            {
                m_ZhanLiLabel.text = weddingRingCultureVo.Name;
                LoadModel(weddingRingCultureVo);
            }
        }
        // State is stored only after the block above, which still needs the old m_MyGrade.
        this.Exp = exp;        
        m_jieshuLb.text = grade + Localization.Get("STR_JIE5086") + heart + Localization.Get("STR_XIN428");
        m_MyGrade = grade;
        m_MyHeart = heart;
        SelectGrade = m_MyGrade;
        WeddingRingCultureVO curRingVo = GetWedingRing(grade, heart);
        if (curRingVo != null)
        {
            CurGradeNeedExp = curRingVo.Exp;
        }
        // RefreshCost runs before the next automatic SendMsg can read the flags. RefreshStar runs
        // after m_MyHeart is updated, so its lastStar check compares against the new heart.
        RefreshCost(m_MyGrade,m_MyHeart);
        RefreshAttr(grade, heart,true);
        RefreshFightNum(grade,heart);
        RefreshStar(heart);
        RefreshExp(exp,0);
        // A zero exp value or a redraw from browsing shows no tip.
        if (exp != 0)
        {
            if (isUp)
            {
                CreateTiShiLabel(Localization.Get("STR_JINGYANZHI363") + NextProvideExp,BaoJi);                
            }
        }
        if (isMaxLv(grade, heart))
        {
            m_Arrow.gameObject.SetActive(false);
            m_TGrade.gameObject.SetActive(false);
            m_NeedItemPanel.gameObject.SetActive(false);
            m_StateSprite.gameObject.SetActive(true);
        }
        else
        {
            m_Arrow.gameObject.SetActive(true);
            m_TGrade.gameObject.SetActive(true);
            m_NeedItemPanel.gameObject.SetActive(true);
            m_StateSprite.gameObject.SetActive(false);
        }
        m_WeiHuoDeLabel.gameObject.SetActive(false);
        m_WeiJiHuoLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// When true, this also sets the state sprite's label text, so callers run it before showing
    /// that sprite.
    /// </summary>
    bool isMaxLv(int grade, int heart)
    {
        if (grade == MaxNum && heart == 10)
        {
            Transform t = m_StateSprite.transform.GetChild(0);
            if (t != null)
            {
                UILabel l = t.GetComponent<UILabel>();
                if (l != null)
                {
                    l.text = Localization.Get("STR_YITISHENGZHIMANJIE432");
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The money label turns red and JinBiEnough false when Money1 is below CostMoney. The second
    /// comma-separated part of GoodsCost becomes the icon's NeedGoodsCount, and the icon's
    /// IsNeedEnough sets costItemEnough. ZuanShiEnough is false when ZuanShiCost exceeds UserMoney.
    /// </summary>
    void RefreshCost(int grade, int heart)
    {
        WeddingRingCultureVO wedingRingCultureVo = GetWedingRing(grade, heart);
        if (wedingRingCultureVo != null)
        {
            string jinbiStr = string.Empty;
            if (Global.Data.roleData.Money1 >= wedingRingCultureVo.CostMoney)
            {
                JinBiEnough = true;
                jinbiStr = "[ffffff]";
            }
            else
            {
                jinbiStr = "[f94f4f]";
                JinBiEnough = false;
            }
            m_CostGlodNum_Label.text =jinbiStr+ wedingRingCultureVo.CostMoney + "[-]";
            GoodsData gd = GoodsManager.Parse(wedingRingCultureVo.GoodsCost);
            // An icon already under m_NeedItemObj is reused with the new goods data; otherwise
            // GetGoodsIcon makes one, which is also tried, and logged, when the parse gave null.
            GoodsIcon icon = m_NeedItemObj.GetComponentInChildren<GoodsIcon>();
            if (icon != null)
            {
                if (gd!=null)
                {
                    icon.goodsData = gd;
                }
            }
            else
            {
                if (gd != null)
                {
                    icon = GetGoodsIcon(gd);
                }
                else
                {
                    icon = GetGoodsIcon(gd);
                    MUDebug.LogError("gd is null");
                }
            }
            if (icon != null)
            {
                icon.SetPartent(m_NeedItemObj.transform);
            }
            if (icon != null)
            {
                icon.TipType = 1;
                icon.transform.localScale = new Vector3(1f,1f,1f);
                if (!string.IsNullOrEmpty(wedingRingCultureVo.GoodsCost))
                {
                    int NeedGoodsCount = Global.SafeConvertToInt32(wedingRingCultureVo.GoodsCost.Split(',')[1]);
                    icon.NeedGoodsCount = NeedGoodsCount;
                }
                // Clicking the cost icon opens the guide window for its goods ID.
                icon.OnMouseButtonUp = (s) =>
                {
                    Super.ShowGuideWindow(icon.goodsData.GoodsID);
                };
                costItemEnough = icon.IsNeedEnough;
                if (gd != null)
                {
                    goodId = gd.GoodsID;
                }
                zuanShiNum = wedingRingCultureVo.ZuanShiCost;
                if (wedingRingCultureVo.ZuanShiCost > Global.Data.roleData.UserMoney)
                {
                    ZuanShiEnough = false;
                }
                else
                {
                    ZuanShiEnough = true;
                }
                m_icon = icon;
            }
        }
    }

    /// <summary>
    /// At heart 10 the stars are hidden and the Up button reads STR_JINJIE146; the first time heart
    /// 10 is reached, auto mode stops. Below 10, HideEffect turns off effects 0 to star-1, and
    /// playStar restarts effect star-1 when lastStar differs. Example: heart 3 turns off slots 0, 1
    /// and 2, then restarts slot 2.
    /// </summary>
    void RefreshStar(int star)
    {
        if (m_StarsObj == null)
        {
            return;
        }
        if (star == 10)
        {
            if (lastStar != star && uiStars != null)
            {
                isAutoUp = false;
                m_LightKuangObj2.gameObject.SetActive(false);
                lastStar = star;
                uiStars.Set(star);
            }
            if (isAutoUp)
            {
                m_AutoUP_Button.Text = Localization.Get("STR_QUXIAOZIDONG6569");
            }
            else
            {
                m_AutoUP_Button.Text = Localization.Get("STR_ZIDONGJINJIE828");
            }
            m_UP_Button.Text = Localization.Get("STR_JINJIE146");
            m_StarsObj.gameObject.SetActive(false);
        }
        else
        {
            m_UP_Button.Text = Localization.Get("STR_Lift");
            m_StarsObj.gameObject.SetActive(true);
            if (m_StarsObj != null && uiStars != null)
            {
                HideEffect(star);
                uiStars.Set(star);
                if (lastStar != m_MyHeart)
                {
                    lastStar = star;
                    playStar(star);
                }
            }
        }
    }

    /// <summary>
    /// Turns off the first star entries of m_YuMaoStars; only called for hearts below 10.
    /// </summary>
    private void HideEffect(int star)
    {
        for (int i = 0; i < star; i++)
        {
            m_YuMaoStars[i].SetActive(false);
        }
    }

    /// <summary>
    /// index 1 to 10 maps to slot index-1, and 0 does nothing. Every renderer of the effect,
    /// including inactive ones, is set to draw in front of widgets, adding TMUIRendererWidget where
    /// missing. The off-then-on toggle restarts the effect.
    /// </summary>
    void playStar(int index)
    {
        if (m_YuMaoStars != null && index != 0)
        {
            m_YuMaoStars[index - 1].SetActive(false);
            Renderer[] rends = m_YuMaoStars[index - 1].GetComponentsInChildren<Renderer>(true);

            for (int i = 0; i < rends.Length; i++)
            {
                TMUIRendererWidget wid = rends[i].gameObject.GetComponent<TMUIRendererWidget>();
                if (null == wid)
                {
                    wid = rends[i].gameObject.AddComponent<TMUIRendererWidget>();
                }
                wid.queue = TMUIRendererQueue.InFrontOfWidget;
            }
            m_YuMaoStars[index - 1].SetActive(true);
        }
    }

    /// <summary>
    /// Target is the next heart, or heart 0 of the next grade after heart 10: grade 3 heart 4 gives
    /// 3 and 5, grade 3 heart 10 gives 4 and 0. Current totals come from the shared AttrDic, and
    /// the target row from GetBaseAttr's fresh table, so the second lookup does not overwrite the
    /// first.
    /// </summary>
    void RefreshAttr( int MyGrade,int MyHeart, bool visible, int otherGrade = 0, int otherHeart = 0)
    {
        Dictionary<int, float> CurAttrDic = GetBaseTotalAttr(MyGrade, MyHeart);
        int AttrGrade = MyHeart != 10 ? MyGrade : MyGrade + 1;
        int AttrHeart = MyHeart != 10 ? MyHeart + 1 : 0;
        m_SGrade.text = MyGrade + Localization.Get("STR_JIE5086") + MyHeart + Localization.Get("STR_XIN428");
        m_TGrade.text = AttrGrade + Localization.Get("STR_JIE5086") + AttrHeart + Localization.Get("STR_XIN428");
        Dictionary<int, float> NextAttrDic = GetBaseAttr(AttrGrade, AttrHeart);

        int count = 0;
        ClearLabel();
        if (CurAttrDic != null && CurAttrDic.Count > 0)
        {
            Dictionary<int ,float>.Enumerator ienum = CurAttrDic.GetEnumerator();
            while(ienum.MoveNext())
            {
                count++;
                InitCurrentAttr(ienum.Current.Key, ienum.Current.Value, count, visible);
            }
        }
        count = 0;
        if (NextAttrDic != null && NextAttrDic.Count > 0)
        {
            Dictionary<int ,float>.Enumerator ienum = NextAttrDic.GetEnumerator();
            while (ienum.MoveNext())
            {
                count ++;
                // Slots are paired by enumeration position, and the shown value is the target row
                // minus the current total. Every type in the target row must also be in the
                // current table, because the indexer is used.
                float value = ienum.Current.Value - CurAttrDic[ienum.Current.Key];
                InitNextAttr(value,count,visible);
            }
        }
    }

    /// <summary>
    /// Example: value 30 and need 120 give 0.25 and the label "30/120". With a need of 0 the bar
    /// shows 0 and the label keeps its text.
    /// </summary>
    void RefreshExp(float value,float addExp = 0)
    {
        if (CurGradeNeedExp != 0)
        {            
            m_ProgressBar.value = (value + addExp)/ CurGradeNeedExp;
            m_ProgressBarNum_Label.text = (value + addExp) + "/" + CurGradeNeedExp;
        }
        else
        {
            m_ProgressBar.value = 0;
        }

    }

    /// <summary>
    /// count 1 to 7 fills slots 0 to 6, and higher counts are ignored. str is empty, so the value
    /// is followed only by spaces. A type with no RoleTipVO still uses up its count and leaves its
    /// slot hidden.
    /// </summary>
    void InitCurrentAttr(int key, float value, int count, bool visible)
    {
        RoleTipVO roleTipVo = ConfigVO<RoleTipVO>.Instance.GetData(key);
        string str=string.Empty;
        if (roleTipVo == null)
        {
            return;
        }
        if (count == 1)
        {
            m_Name_0.text = roleTipVo.Name;
            m_Name_0.gameObject.SetActive(true);
            m_0_value_1.text = value + "        " + str;
        }
        else if (count == 2)
        {
            m_Name_1.text = roleTipVo.Name;
            m_Name_1.gameObject.SetActive(true);
            m_1_value_1.text = value + "        " + str;
        }
        else if (count == 3)
        {
            m_Name_2.text = roleTipVo.Name;
            m_Name_2.gameObject.SetActive(true);
            m_2_value_1.text = value + "       " + str;
        }
        else if (count == 4)
        {
            m_Name_3.text = roleTipVo.Name;
            m_Name_3.gameObject.SetActive(true);
            m_3_value_1.text = value + "        " + str;
        }
        else if (count == 5)
        {
            m_Name_4.text = roleTipVo.Name;
            m_Name_4.gameObject.SetActive(true);
            m_4_value_1.text = value + "        " + str;
        }
        else if (count == 6)
        {
            m_Name_5.text = roleTipVo.Name;
            m_Name_5.gameObject.SetActive(true);
            m_5_value_1.text = value + "        " + str;
        }
        else if (count == 7)
        {
            m_Name_6.text = roleTipVo.Name;
            m_Name_6.gameObject.SetActive(true);
            m_6_value_1.text = value + "        " + str;
        }
    }

    /// <summary>
    /// Same scan as JiaChengUI without the early stop: returns the factor of the last pair whose
    /// grade is at or below the lower partner's grade, or 0 when none is.
    /// </summary>
    public float GetJiaChengValue()
    {
        float CurrentJiaCheng = 0f;
        int smallGrade = Math.Min(m_MyGrade, m_OtherGrade);
        string[] strArr = ConfigSystemParam.GetStringArray("BanLvXiShu", '|');
        foreach (string ss in strArr)
        {
            string[] childArr = ss.Split(',');
            int grade = Global.SafeConvertToInt32(childArr[0]);
            if (smallGrade >= grade)
            {
                CurrentJiaCheng = Global.SafeConvertToFloat(childArr[1]);
            }
        }
        return CurrentJiaCheng;
    }
    
    /// <summary>
    /// count 1 to 7 fills value slots 0 to 6; visibility is set for each slot, so browsing other
    /// grades hides these differences.
    /// </summary>
    void InitNextAttr(float value, int count, bool visbile = false)
    {
        if (count == 1)
        {
            m_0_value_2.gameObject.SetActive(visbile);
            m_0_value_2.text = value.ToString();
        }
        else if (count == 2)
        {
            m_1_value_2.gameObject.SetActive(visbile);
            m_1_value_2.text = value.ToString();
        }
        else if (count == 3)
        {
            m_2_value_2.gameObject.SetActive(visbile);
            m_2_value_2.text = value.ToString();
        }
        else if (count == 4)
        {
            m_3_value_2.gameObject.SetActive(visbile);
            m_3_value_2.text = value.ToString();
        }
        else if (count == 5)
        {
            m_4_value_2.gameObject.SetActive(visbile);
            m_4_value_2.text = value.ToString();
        }
        else if (count == 6)
        {
            m_5_value_2.gameObject.SetActive(visbile);
            m_5_value_2.text = value.ToString();
        }
        else if (count == 7)
        {
            m_6_value_2.gameObject.SetActive(visbile);
            m_6_value_2.text = value.ToString();
        }
    }

    /// <summary>
    /// Row 1 shows m_MyGrade to m_MyGrade + 1; Refresh calls this before m_MyGrade takes the new
    /// grade. From row 2, each type in PreDic is paired with its CurDic value, or 0 when absent,
    /// and types found only in CurDic are not listed.
    /// </summary>
    public void OpenShengJieSuccess(Dictionary<int,float> PreDic, Dictionary<int,float> CurDic)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess,true,false,false,true);
        GradeUpSuccessLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
        if (logic != null)
        {
            DictionaryView<int, GradeUpData> dic = new DictionaryView<int, GradeUpData>();
            dic.Add(1,new GradeUpData(1 ,(m_MyGrade + Localization.Get("STR_JIE5086")) , ((m_MyGrade + 1) + Localization.Get("STR_JIE5086")) , string.Empty));
            int count = 2;
            Dictionary<int, float>.Enumerator Pre = PreDic.GetEnumerator();
            while (Pre.MoveNext())
            {
                RoleTipVO tip = ConfigVO<RoleTipVO>.Instance.GetData(Pre.Current.Key);
                float preValue = Pre.Current.Value;
                float curValue = 0;
                CurDic.TryGetValue(Pre.Current.Key, out curValue);
                dic.Add(count++, new GradeUpData(2, "[adbac8]" + preValue + "[-]", "[7ae47a]" + curValue + "[-]", "[8dacc8]" + tip.Name + "[-]"));
            }
            logic.ShowData(string.Empty, dic);
        }
    }

    /// <summary>
    /// Hides all seven name labels and empties every value label before RefreshAttr refills them,
    /// so a table with fewer types leaves no old rows showing.
    /// </summary>
    void ClearLabel()
    {
        m_Name_0.text = string.Empty;
        m_Name_1.text = string.Empty;
        m_Name_3.text = string.Empty;
        m_Name_4.text = string.Empty;
        m_Name_5.text = string.Empty;
        m_Name_6.text = string.Empty;
        m_Name_0.gameObject.SetActive(false);
        m_Name_1.gameObject.SetActive(false);
        m_Name_2.gameObject.SetActive(false);
        m_Name_3.gameObject.SetActive(false);
        m_Name_4.gameObject.SetActive(false);
        m_Name_5.gameObject.SetActive(false);
        m_Name_6.gameObject.SetActive(false);
        m_0_value_1.text = string.Empty;
        m_1_value_1.text = string.Empty;
        m_2_value_1.text = string.Empty;
        m_3_value_1.text = string.Empty;
        m_4_value_1.text = string.Empty;
        m_5_value_1.text = string.Empty;
        m_6_value_1.text = string.Empty;
        m_0_value_2.text = string.Empty;
        m_1_value_2.text = string.Empty;
        m_2_value_2.text = string.Empty;
        m_3_value_2.text = string.Empty;
        m_4_value_2.text = string.Empty;
        m_5_value_2.text = string.Empty;
        m_6_value_2.text = string.Empty;
    }

    /// <summary>
    /// Shared result tables: GetBaseTotalAttr and GetOriginalAttr clear and refill these on each
    /// call instead of making new ones.
    /// </summary>
    private Dictionary<int, float> AttrDic = new Dictionary<int, float>();
    private Dictionary<int, float> OriginalDic = new Dictionary<int, float>();
    /// <summary>
    /// Shows the row's ZhanLi value; a missing row leaves the label unchanged.
    /// </summary>
    void RefreshFightNum(int grade,int heart)
    {
        WeddingRingCultureVO wedingRingCultureVo = GetWedingRing(grade, heart);
        if (wedingRingCultureVo != null)
        {
            int zhanLi = wedingRingCultureVo.ZhanLi;
            m_ZanDouLi_Label.text = zhanLi.ToString();
        }
    }

    /// <summary>
    /// Reuses the grid's first child, or clones m_ModalItem at z 10 when the grid is empty, and
    /// drives the Modal3DShow on that child's first child. Coordinate must hold at least three
    /// comma-separated parts for x, y and z. The bundle ID has ".unity3d" removed before loading at
    /// the row's Size.
    /// </summary>
    void LoadModel(WeddingRingCultureVO VO)
    {
        string bodyMod = VO.Model3D;
        string tmpModelPath = string.Empty;
        if (m_FlyGrid != null)
        {
            Transform tChild = null;
            if (m_FlyGrid.transform.childCount > 0)
            {
                tChild = m_FlyGrid.transform.GetChild(0);
            }
            else
            {
                if (m_ModalItem != null)
                {
                    GameObject goChild = NGUITools.AddChild(m_FlyGrid.gameObject, m_ModalItem);
                    tChild = goChild.transform;
                    tChild.localPosition = new Vector3(0, 0, 10);
                }
            }
            if (tChild != null)
            {
                GameObject go = tChild.transform.GetChild(0).gameObject;
                if (bodyMod != null)
                {
                    tmpModelPath = MuAssetManager.GetBundleID("UIModel", bodyMod);
                    tmpModelPath = tmpModelPath.Replace(".unity3d", string.Empty);
                }
                m_model = go.GetComponent<Modal3DShow>();
                string[] co = VO.Coordinate.Split(',');
                float x = 0;
                float y = 0;
                float z = 0;
                if (co[0] != null)
                {
                   x = Global.SafeConvertToFloat(co[0]);
                }
                if (co[1] != null)
                {
                    y = Global.SafeConvertToFloat(co[1]);
                }
                if (co[2] != null)
                {
                    z = Global.SafeConvertToFloat(co[2]);
                }
                if (m_model != null)
                {
                    m_model.transform.localPosition = new Vector3(x, y, z);
                    UIHelper.LoadModelResource(m_model, tmpModelPath, VO.Size);
                }
            }
        }
    }

    /// <summary>
    /// Parses Property as '|'-separated "type,value" pairs into a new dictionary; for a repeated
    /// type the first value wins. Example: "1,100|1,50|2,30" gives {1:100, 2:30}. Returns null when
    /// the row is missing and an empty table when Property is empty.
    /// </summary>
    Dictionary<int, float> GetBaseAttr(int grade, int heart)
    {
        WeddingRingCultureVO weddingRingCultureVo = GetWedingRing(grade, heart);
        Dictionary<int, float> dic = new Dictionary<int, float>();
        string str=string.Empty;
        if (weddingRingCultureVo != null)
        {
            str = weddingRingCultureVo.Property;
            if (!string.IsNullOrEmpty(str))
            {
                string[] tmpArr = str.Split('|');
                for (int i = 0; i < tmpArr.Length; i++)
                {
                    int type = Global.SafeConvertToInt32(tmpArr[i].Split(',')[0]);
                    float value = Global.SafeConvertToInt32(tmpArr[i].Split(',')[1]);
                    if (!dic.ContainsKey(type))
                    {
                        dic.Add(type, value);
                    }
                }
            }
            return dic;
        }
        return null;
    }

    /// <summary>
    /// Both loops run exactly once, for the given grade and heart, and repeated types are summed:
    /// "1,100|1,50|2,30" gives {1:150, 2:30}. Missing type or value parts read as 0. The result is
    /// the shared AttrDic, never null, and is only valid until the next call.
    /// </summary>
    Dictionary<int, float> GetBaseTotalAttr(int grade, int heart)
    {
        if (AttrDic == null)
        {
            AttrDic = new Dictionary<int, float>();
        }
        if (AttrDic.Count > 0)
        {
            AttrDic.Clear();
        }
        for (int i = grade; i <= grade; i++)
        {
            for (int j = heart; j <= heart; j++)
            {
                WeddingRingCultureVO weddingRingCultureVo = GetWedingRing(i, j);
                if (weddingRingCultureVo != null&&weddingRingCultureVo.Property!=null)
                {
                    string[] curArr = weddingRingCultureVo.Property.Split('|');
                    int len = curArr.Length;
                    for (int m = 0; m < len; m++)
                    {
                        string[] currentPro = curArr[m].Split(',');
                        int type = currentPro.Length <= 0 ? 0 : Global.SafeConvertToInt32(currentPro[0]);
                        int value = currentPro.Length <= 1 ? 0 : Global.SafeConvertToInt32(currentPro[1]);
                        float tempValue = 0;
                        if (AttrDic.TryGetValue(type, out tempValue))
                        {
                            tempValue += value;
                            AttrDic[type] = tempValue;
                        }
                        else
                        {
                            AttrDic.Add(type, value);
                        }
                    }
                }
            }
        }
        return AttrDic;
    }

    /// <summary>
    /// Grade 1, heart 0 attributes in the shared OriginalDic. A missing type or value part is read
    /// as 0.
    /// </summary>
    public Dictionary<int, float> GetOriginalAttr()
    {
        if (OriginalDic == null)
        {
            OriginalDic = new Dictionary<int, float>();
        }
        if (OriginalDic.Count > 0)
        {
            OriginalDic.Clear();
        }
        WeddingRingCultureVO weddingRingCultureVo = GetWedingRing(1, 0);
        if (weddingRingCultureVo != null)
        {
            string[] curArr = weddingRingCultureVo.Property.Split('|');
            int len = curArr.Length;
            for (int m = 0; m < len; m++)
            {
                string[] currentPro = curArr[m].Split(',');
                int type = currentPro.Length <= 0 ? 0 : Global.SafeConvertToInt32(currentPro[0]);
                int value = currentPro.Length <= 1 ? 0 : Global.SafeConvertToInt32(currentPro[1]);
                // For a repeated type the first value is kept, unlike GetBaseTotalAttr, which sums
                // them.
                if (!OriginalDic.ContainsKey(type))
                {
                    OriginalDic.Add(type, value);
                }
            }
        }
        return OriginalDic;
    }

    /// <summary>
    /// Row lookup by grade and heart; callers treat a null result as a missing row.
    /// </summary>
    WeddingRingCultureVO GetWedingRing(int grade, int heart)
    {
        return WeddingRingCultureVO.GetDataByHertAndGrade(grade, heart);
    }
}
