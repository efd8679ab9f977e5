/*
 * Drives a league-arena window: it loads its layout, binds widgets and button handlers, and in
 * OnUILoadFinish asks the server for this role's arena data while placing a blur backdrop behind
 * the panel. ShowLeagueArenaInfo receives that data, keeps it in mArenaInfoData, and fills the
 * labels, the four award slots in baoXiangList, the group and player ranking grids and the sign-up
 * buttons. ClickAward, RefreshAward and RefreshSignUpState all read or change mArenaInfoData, so
 * ShowLeagueArenaInfo must run before them. The static Instance is set once loading finishes and
 * cleared in Close, and the static StartMatchTime keeps the matching start time after the window
 * closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using static AldaRix.GameEngine.Logic.Global;
using AldaRix.GameFramework.Logic;

/// <summary>
/// Derives from SelroRel; the Open, Close, InitializeComponent and OnUILoadFinish overrides below
/// make up the window's lifecycle.
/// </summary>
public class FightTeamArenaUILogic : AldaRix.UIEngine.SelroRel {

    /// <summary>
    /// Non-null only between OnUILoadFinish and Close, so code outside the window can reach it
    /// through this field only while it is loaded.
    /// </summary>
    public static FightTeamArenaUILogic Instance;

    #region  常量


    /// <summary>
    /// 排名前三图标
    /// </summary>
    protected const string n_LeftObjItemIcon = "LeftObjItemIcon";

    /// <summary>
    /// 排名数
    /// </summary>
    protected const string n_LeftObjItemRank = "LeftObjItemRank";

    /// <summary>
    /// 战盟名
    /// </summary>
    protected const string n_LeftObjItemName = "LeftObjItemName";

    /// <summary>
    /// 积分对象
    /// </summary>
    protected const string n_LeftObjItemScore = "LeftObjItemScore";

    /// <summary>
    /// 宝箱按钮
    /// </summary>
    protected const string n_BtnBaoxiang_Btn = "BtnBaoxiang_Btn";
    /// <summary>
    /// 宝箱标题
    /// </summary>
    protected const string n_baoxiangName = "baoxiangName";
    /// <summary>
    /// 宝箱进度
    /// </summary>
    protected const string n_baoxiangScore = "baoxiangScore";
    /// <summary>
    /// 红点
    /// </summary>
    protected const string n_HongDian = "HongDian";
    /// <summary>
    /// 激活特效
    /// </summary>
    protected const string n_JiHuoEffect = "JiHuoEffect";
    /// <summary>
    /// 宝箱图标
    /// </summary>
    protected const string n_baoxiangIcon = "baoxiangIcon";
    /// <summary>
    /// 说明按钮
    /// </summary>
    protected const string n_Info_Button = "Info_Button";
    /// <summary>
    /// 个人赛报名
    /// </summary>
    protected const string n_Single_Button = "Single_Button";
    /// <summary>
    /// 战盟报名按钮
    /// </summary>
    protected const string n_Group_Button = "Group_Button";
    /// <summary>
    /// 关闭界面
    /// </summary>
    protected const string n_Close_Button = "Close_Button";
    /// <summary>
    /// 战盟据点目标
    /// </summary>
    protected const string n_TitleLabel = "TitleLabel";
    /// <summary>
    /// 本方分数
    /// </summary>
    protected const string n_UpMyTeamScore = "UpMyTeamScore";
    /// <summary>
    /// 本方排名
    /// </summary>
    protected const string n_UpMyTeamRank = "UpMyTeamRank";
    /// <summary>
    /// 战盟名称
    /// </summary>
    protected const string n_UpMyTeamName = "UpMyTeamName";
    /// <summary>
    /// 积分信息
    /// </summary>
    protected const string n_RightUpTitle = "RightUpTitle";
    /// <summary>
    /// 连胜文本
    /// </summary>
    protected const string n_RightUpLongWin = "RightUpLongWin";
    /// <summary>
    /// 参战次数
    /// </summary>
    protected const string n_RightUpFightNumber = "RightUpFightNumber";
    /// <summary>
    /// 总积分
    /// </summary>
    protected const string n_RightUpGetScore = "RightUpGetScore";
    /// <summary>
    /// 胜利文本
    /// </summary>
    protected const string n_RightUpWin = "RightUpWin";

    /// <summary>
    /// 总积分值
    /// </summary>
    protected const string n_RightUpGetScoreLabel = "RightUpGetScoreLabel";
        /// <summary>
    /// 胜利次数值
    /// </summary>
    protected const string n_RightUpWinLabel = "RightUpWinLabel";
    /// <summary>
    /// 连胜次数值
    /// </summary>
    protected const string n_RightUpLongWinLabel = "RightUpLongWinLabel";
    /// <summary>
    /// 宝箱标题
    /// </summary>
    protected const string n_RightUpAwardTitle = "RightUpAwardTitle";
    /// <summary>
    /// 历史战报Title
    /// </summary>
    protected const string n_InfoTitle = "InfoTitle";
    /// <summary>
    /// 参战次数值
    /// </summary>
    protected const string n_RightUpFightNumberLabel = "RightUpFightNumberLabel";
    /// <summary>
    /// 战盟积分排名
    /// </summary>
    protected const string n_BattleScoreRankLabel = "BattleScoreRankLabel";
    /// <summary>
    /// 个人积分排名
    /// </summary>
    protected const string n_SingleScoreRankLabel = "SingleScoreRankLabel";

    /// <summary>
    /// LeftObjItem
    /// </summary>
    protected const string n_LeftObjItem = "LeftObjItem";
    /// <summary>
    /// 按钮——宝箱子节点读取名1
    /// </summary>
    protected const string n_BtnBaoxiang_0 = "BtnBaoxiang_0";
    /// <summary>
    /// 按钮——宝箱子节点读取名2
    /// </summary>
    protected const string n_BtnBaoxiang_1 = "BtnBaoxiang_1";
    /// <summary>
    /// 按钮——宝箱子节点读取名3
    /// </summary>
    protected const string n_BtnBaoxiang_2 = "BtnBaoxiang_2";
    /// <summary>
    /// 按钮——宝箱子节点读取名4
    /// </summary>
    protected const string n_BtnBaoxiang_3 = "BtnBaoxiang_3";
    /// <summary>
    /// 历史战报
    /// </summary>
    protected const string n_InfoObj = "InfoObj";
    /// <summary>
    /// 战报文本
    /// </summary>
    protected const string n_InfoObjItem = "InfoObjItem";
    /// <summary>
    /// 个人赛列表
    /// </summary>
    protected const string n_SingleObjScrollView = "SingleObjScrollView";
    /// <summary>
    /// 战盟分数
    /// </summary>
    protected const string n_LeftObjScrollView = "LeftObjScrollView";
    /// <summary>
    /// 战盟分数
    /// </summary>
    protected const string n_LeftObjGrid = "LeftObjGrid";
    /// <summary>
    /// 历史战报grid
    /// </summary>
    protected const string n_InfoObjGrid = "InfoObjGrid";
    /// <summary>
    /// 个人赛分数
    /// </summary>
    protected const string n_SingleObjGrid = "SingleObjGrid";

    /// <summary>
    /// 战盟积分文本
    /// </summary>
    private const string n_BattleScoreLabel = "BattleScoreLabel";

    /// <summary>
    /// Node name of the button that is shown instead of the two sign-up buttons while matching; its
    /// click runs UnSignUp.
    /// </summary>
    private const string n_Match_Button = "Match_Button";

    #endregion

    #region  对象上元素变量定义

    protected TMButton m_Info_Button;
    protected TMButton m_Single_Button;
    protected TMButton m_Group_Button;
    protected TMButton m_Close_Button;
    /// <summary>
    /// Visible only while RefreshSignUpState reports matching, and hidden otherwise.
    /// </summary>
    private TMButton m_Match_Button;
    protected UILabel m_TitleLabel;
    protected UILabel m_UpMyTeamScore;
    protected UILabel m_UpMyTeamRank;
    protected UILabel m_UpMyTeamName;
    protected UILabel m_RightUpTitle;
    protected UILabel m_RightUpLongWin;
    protected UILabel m_RightUpFightNumber;
    protected UILabel m_RightUpGetScore;
    protected UILabel m_RightUpWin;
    protected UILabel m_RightUpGetScoreLabel;
    protected UILabel m_RightUpWinLabel;
    protected UILabel m_RightUpLongWinLabel;
    protected UILabel m_RightUpAwardTitle;
    protected UILabel m_InfoTitle;
    protected UILabel m_RightUpFightNumberLabel;
    /// <summary>
    /// Bound to the n_BattleScoreRankLabel node and shows the player's own group rank, or fallback
    /// text when that rank is 0 or below.
    /// </summary>
    protected UILabel m_BattleScoreRank;
    protected UILabel m_SingleScoreRankLabel;

    /// <summary>
    /// LeftObjItem
    /// </summary>
    protected GameObject m_LeftObjItem;
    /// <summary>
    /// 按钮——宝箱子节点获取
    /// </summary>
    protected GameObject m_BtnBaoxiang_0;
    /// <summary>
    /// 按钮——宝箱子节点获取
    /// </summary>
    protected GameObject m_BtnBaoxiang_1;
    /// <summary>
    /// 按钮——宝箱子节点获取
    /// </summary>
    protected GameObject m_BtnBaoxiang_2;
    /// <summary>
    /// 按钮——宝箱子节点获取
    /// </summary>
    protected GameObject m_BtnBaoxiang_3;
    /// <summary>
    /// 历史战报
    /// </summary>
    protected GameObject m_InfoObj;
    /// <summary>
    /// 战报对象
    /// </summary>
    protected GameObject m_InfoObjItem;
    /// <summary>
    /// 个人赛
    /// </summary>
    protected UIScrollView m_SingleObjScrollView;
    /// <summary>
    /// 战盟分数
    /// </summary>
    protected UIScrollView m_LeftObjScrollView;
    /// <summary>
    /// 战盟分数
    /// </summary>
    protected UIGrid m_LeftObjGrid;
    /// <summary>
    /// 历史战报grid
    /// </summary>
    protected UIGrid m_InfoObjGrid;
    /// <summary>
    /// 个人赛分数
    /// </summary>
    protected UIGrid m_SingleObjGrid;


    /// <summary>
    /// Shows data.Score as a bare number, while m_UpMyTeamScore shows the same value inside a
    /// localized template.
    /// </summary>
    private UILabel m_BattleScoreLabel;

    //宝箱数组
    private GameObject[] baoXiangList = new GameObject[4];

    //联盟战数据
    private LeagueArenaInfoPb mArenaInfoData = null;

    /// <summary>
    /// Created in OnUILoadFinish only while it is null; Close releases and clears its texture but
    /// leaves the component itself in place.
    /// </summary>
    protected UITexture m_BlurTex;

    #endregion

    #region 特效

    //宝箱颜色
    const string EffectName = "HuoYuBaoXiang0{0}_effect";

    #endregion

    #region 接口实现

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_FightTeamArenaUI;
    }

    /// <summary>
    /// Any instance that is already open is closed first, so a reopen always runs the full Close
    /// path (blur release, Instance cleared) before the layout loads again.
    /// </summary>
    public override void Open() {
        // Set before base.Open so the base class sees this window as not full-screen from the
        // start.
        m_bIsFullScreenUI = false;
        if (isOpen()) {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_FightTeamArenaUI_PATH);

        OpenForm();
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel() {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }


    /// <summary>
    /// 初始化二次界面元素
    /// </summary>
    /// <param name="bSuccess"> 是否加载成功 true成功 false 失败</param>
    protected override void InitializeComponent(bool bSuccess) {
        base.InitializeComponent(bSuccess);

        m_Info_Button = GetTMButton(n_Info_Button);
        m_Single_Button = GetTMButton(n_Single_Button);
        m_Group_Button = GetTMButton(n_Group_Button);
        m_Close_Button = GetTMButton(n_Close_Button);
        m_TitleLabel = GetLabel(n_TitleLabel);
        m_UpMyTeamScore = GetLabel(n_UpMyTeamScore);
        m_UpMyTeamRank = GetLabel(n_UpMyTeamRank);
        m_UpMyTeamName = GetLabel(n_UpMyTeamName);
        m_RightUpTitle = GetLabel(n_RightUpTitle);
        m_RightUpLongWin = GetLabel(n_RightUpLongWin);
        m_RightUpFightNumber = GetLabel(n_RightUpFightNumber);
        m_RightUpGetScore = GetLabel(n_RightUpGetScore);
        m_RightUpWin = GetLabel(n_RightUpWin);
        m_RightUpGetScoreLabel = GetLabel(n_RightUpGetScoreLabel);
        m_RightUpWinLabel = GetLabel(n_RightUpWinLabel);
        m_RightUpLongWinLabel = GetLabel(n_RightUpLongWinLabel);
        m_RightUpAwardTitle = GetLabel(n_RightUpAwardTitle);
        m_InfoTitle = GetLabel(n_InfoTitle);
        m_RightUpFightNumberLabel = GetLabel(n_RightUpFightNumberLabel);
        m_BattleScoreRank = GetLabel(n_BattleScoreRankLabel);
        m_SingleScoreRankLabel = GetLabel(n_SingleScoreRankLabel);
        m_LeftObjItem = GetGameObject(n_LeftObjItem);
        m_BtnBaoxiang_0 = GetGameObject(n_BtnBaoxiang_0);
        m_BtnBaoxiang_1 = GetGameObject(n_BtnBaoxiang_1);
        m_BtnBaoxiang_2 = GetGameObject(n_BtnBaoxiang_2);
        m_BtnBaoxiang_3 = GetGameObject(n_BtnBaoxiang_3);
        m_InfoObj = GetGameObject(n_InfoObj);
        m_InfoObjItem = GetGameObject(n_InfoObjItem);
        m_SingleObjScrollView = GetUIScrollView(n_SingleObjScrollView);
        m_LeftObjScrollView = GetUIScrollView(n_LeftObjScrollView);
        m_LeftObjGrid = GetGrid(n_LeftObjGrid);
        m_InfoObjGrid = GetGrid(n_InfoObjGrid);
        m_SingleObjGrid = GetGrid(n_SingleObjGrid);
        m_BattleScoreLabel = GetLabel(n_BattleScoreLabel);
        m_Match_Button = GetTMButton(n_Match_Button);

        baoXiangList[0] = m_BtnBaoxiang_0;
        baoXiangList[1] = m_BtnBaoxiang_1;
        baoXiangList[2] = m_BtnBaoxiang_2;
        baoXiangList[3] = m_BtnBaoxiang_3;

        m_Info_Button.MouseLeftButtonUp = new ButtonUpEventHandler(OnInfo_ButtonClick);
        m_Single_Button.MouseLeftButtonUp = new ButtonUpEventHandler(OnSingle_ButtonClick);
        m_Group_Button.MouseLeftButtonUp = new ButtonUpEventHandler(OnGroup_ButtonClick);
        m_Match_Button.MouseLeftButtonUp = new ButtonUpEventHandler(UnSignUp);
        m_Close_Button.MouseLeftButtonUp = new ButtonUpEventHandler((obj) =>
        {
            Close();
        });

        TMButton closeButton = GetTMButton("InfoClose_Button", m_InfoObj);
        closeButton.MouseLeftButtonUp = new ButtonUpEventHandler((obj) =>
        {
            m_InfoObj.SetActive(false);
        });
    }

    protected override void OnUILoadFinish(bool bSuccess) {

        // Instance is assigned before the request on the next line goes out, so it is already set
        // by the time any reply arrives.
        Instance = this;

        // The request carries only the role ID as a string; the reply data is shown through
        // ShowLeagueArenaInfo.
        SendMessage(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_PLAYER, Data.roleData.RoleID.ToString());

        #region 模糊功能
        // Unity's bool test on an Object is false both for null and for a destroyed object, so the
        // backdrop is built again in either case.
        if (!m_BlurTex)
        {
            GameObject blurObj = new GameObject("blur");
            Transform transform = blurObj.transform;
            // Parenting under the window's own panel makes the backdrop render and close together
            // with it.
            transform.SetParent(this.aTmUIPanel.transform);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            m_BlurTex = blurObj.AddComponent<UITexture>();
            blurObj.AddMissingComponent<TMUIAdaption>();
            // The texture and collider are set up only when the new component has no texture yet.
            if (null != m_BlurTex && null == m_BlurTex.mainTexture)
            {
                m_BlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
                // Sizing uses the first UIRoot's manual height and width, so the backdrop covers
                // the whole design-resolution screen.
                m_BlurTex.height = UIRoot.list[0].manualHeight;
                m_BlurTex.width = UIRoot.list[0].manualWidth;
                // A depth of -10 keeps the backdrop under the panel's widgets, which sit at higher
                // depths.
                m_BlurTex.depth = -10;
                // The collider has the same size as the texture, so a click anywhere on the
                // backdrop hits it instead of the scene behind.
                BoxCollider boxCollider = blurObj.AddComponent<BoxCollider>();
                boxCollider.size = new Vector3(m_BlurTex.width, m_BlurTex.height, 0);
                // Keeps the collider matched to the texture if the texture is later resized.
                m_BlurTex.autoResizeBoxCollider = true;
                // A click on the backdrop outside the panel's widgets closes the window.
                UIEventListener.Get(blurObj).onClick = (obj) =>
                {
                    Close();
                };
            }
        }
        #endregion
    }


    public override void Close()
    {
        if (m_BlurTex)
        {
            // The `as` cast gives null when mainTexture is not a RenderTexture.
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_BlurTex.mainTexture as RenderTexture, true);
            // Clearing mainTexture means a second Close passes null to the release call and does
            // not pass the same texture again.
            m_BlurTex.mainTexture = null;
        }

        // Cleared before base.Close, so outside code stops using this window before it is torn
        // down.
        Instance = null;

        base.Close();
    }


    #endregion

    #region  相关事件

    /// <summary>
    /// 刷新战盟联赛面板信息
    /// </summary>
    /// <param name="data"></param>
    public void ShowLeagueArenaInfo(LeagueArenaInfoPb data)
    {
        // A reply that lacks data or PlayerInfo closes the window and shows a hint, so no field
        // below is ever read from a null PlayerInfo.
        if (null == data || null == data.PlayerInfo)
        {
            this.Close();

            Super.HintMainText(Localization.Get("STR_ZHANMENGJINGJICHANGSHU5745"),  0,  MainHintLogic.HintIconType.Goods);
            return;
        }
        // Kept so that award clicks, RefreshAward and RefreshSignUpState can work on the same
        // objects later.
        mArenaInfoData = data;

        //自己战盟数据
        m_UpMyTeamRank.text = string.Format(Localization.Get("STR_DIMING5746"), data.Rank);
        m_UpMyTeamScore.text = string.Format(Localization.Get("STR_ZHANMENGJIFEN5747"), data.Score);
        m_RightUpLongWinLabel.text = data.PlayerInfo.ConVictoryNum.ToString();
        m_RightUpFightNumberLabel.text = data.PlayerInfo.BattleNum.ToString();
        m_RightUpWinLabel.text = data.PlayerInfo.VictoryNum.ToString();
        m_RightUpGetScoreLabel.text = data.PlayerInfo.Score.ToString();
        m_BattleScoreLabel.text = data.Score.ToString();

        //根据自己的战盟名字更新排名
        int rank = data.GetBangHuiRank(Data.roleData.BHName);
        // A rank of 0 or below shows the STR_RANK_WEISHANGBANG text, and any positive rank is
        // shown as a plain number.
        if (rank > 0)
            m_BattleScoreRank.text = rank.ToString();
        else
            m_BattleScoreRank.text = Localization.Get("STR_RANK_WEISHANGBANG");

        // The player's rank is looked up by RoleName, while the group rank above uses BHName.
        int rank2 = data.GetPlayerRank(Data.roleData.RoleName);
        if (rank2 > 0)
            m_SingleScoreRankLabel.text = rank2.ToString();
        else
            m_SingleScoreRankLabel.text = Localization.Get("STR_RANK_WEISHANGBANG");

        //根据玩家的积分和连胜、胜利、场次来刷新宝箱状态
        for (int i = 0; i < baoXiangList.Length; i++)
        {
            // Slot i takes PlayerAward[i] when it exists. With only two awards, slots 0 and 1 are
            // filled, the loop stops at i = 2, and slots 2 and 3 keep what they showed before.
            LeagueArenaPlayerAward award = data.PlayerInfo.PlayerAward.Count <= i ? null : data.PlayerInfo.PlayerAward[i];
            if (null == award)
            {
                MUDebug.Log("奖励数据错误");
                break;
            }
            SetBaoXiangState(i, baoXiangList[i], award, data.PlayerInfo);
        }

        //战盟列表
        ShowBangHuiListInfo(data.BangHuiInfoList);

        //设置个人赛列表
        ShowPlayerRankInfo(data.PlayerScoreRankList);

        // Passes the stored IsInMatching flag with startTime 0, so a match already running keeps
        // its earlier StartMatchTime.
        RefreshSignUpState(mArenaInfoData.PlayerInfo.IsInMatching);
    }

    /// <summary>
    /// 设置宝箱状态
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="award"></param>
    private void SetBaoXiangState(int idx, GameObject obj, LeagueArenaPlayerAward award, LeagueArenaPlayerInfo data)
    {
        //(1首胜 2连胜 3三胜 4积分)成就奖励 1有 0没有

        //奖励文字
        string name = string.Empty;
        //当前进度
        int progress = 0;
        //最大进度
        int maxProgress = 0;

        // The slot index picks the stat and the target: 0 uses VictoryNum against FirstVictory, 1
        // uses BattleNum against VictoryTimes, 2 uses ConVictoryNum against WinningStreak, and 3
        // uses Score against AwardPoint. The Icon name is chosen when State is 1, and the Award
        // name otherwise.
        if (idx == 0)
        {
            name = award.State == 1 ? FightTeamArenaData.FirstVictoryIcon : FightTeamArenaData.FirstVictoryAward;
            progress = data.VictoryNum;
            maxProgress = FightTeamArenaData.FirstVictory;
        }
        else if (idx == 1)
        {
            name = award.State == 1 ? FightTeamArenaData.VictoryTimesIcon : FightTeamArenaData.VictoryTimesAward;
            maxProgress = FightTeamArenaData.VictoryTimes;
            progress = data.BattleNum;
        }
        else if (idx == 2)
        {
            name = award.State == 1 ? FightTeamArenaData.WinningStreakIcon : FightTeamArenaData.WinningStreakAward;
            progress = data.ConVictoryNum;
            maxProgress = FightTeamArenaData.WinningStreak;
        }
        else if (idx == 3)
        {
            name = award.State == 1 ? FightTeamArenaData.AwardPointIcon : FightTeamArenaData.AwardPointAward;
            progress = data.Score;
            maxProgress = FightTeamArenaData.AwardPoint;
        }

        // State 0 is raised to 2 here once the stat reaches the target. For example, VictoryNum 1
        // against FirstVictory 1 gives state 2. Since award is the object held in mArenaInfoData,
        // ClickAward then reads 2 as well.
        if (award.State == 0 && progress >= maxProgress)
        {
            award.State = 2;
        }

        // Turns the chosen name into a relative image path, for example "X" becomes
        // "NetImages/GameRes/MU2Images/Goods/X.png". Only states 0 and 1 use this path.
        name = "NetImages/GameRes/MU2Images/Goods/" + name + ".png";

        ShowNetImage mIcon = GetNetImage(n_baoxiangIcon, obj);
        GameObject mGetEffect = GetGameObject(n_JiHuoEffect, obj);


        // State 2 hides the icon and shows the effect node, while states 0 and 1 show the icon
        // from the URL and hide the effect.
        if (award.State == 2)
        {
            //添加激活特效
            if (mIcon != null)
            {
                mIcon.gameObject.SetActive(false);
            }
            mGetEffect.SetActive(true);

            // The effect is added only if the node has no child yet, so repeated refreshes do not
            // stack copies of it.
            if (mGetEffect.transform.childCount == 0)
            {
                // The effect object is found by name from award.Index, for example Index 2 gives
                // "HuoYuBaoXiang02_effect".
                GameObject prefab = GetGameObject(string.Format(EffectName, award.Index));
                GameObject effect = NGUITools.AddChild(mGetEffect, prefab);
            }
        }
        else if (award.State == 0)
        {
            if (mIcon != null)
            {
                mIcon.gameObject.SetActive(true);
                mIcon.URL = name;
            }
            mGetEffect.SetActive(false);
        }
        else if (award.State == 1)
        {
            if (mIcon != null)
            {
                mIcon.gameObject.SetActive(true);
                mIcon.URL = name;
            }

            mGetEffect.SetActive(false);
        }

        // Caps the shown progress at the target, for example a Score of 150 against an AwardPoint
        // of 100 shows 100/100.
        progress = progress <= maxProgress ? progress : maxProgress;

        UILabel mLabel = GetLabel(n_baoxiangScore, obj);
        // Uses NGUI color markup: progress below the target is shown in F94F4F, and progress that
        // reached it in ffffff. For example, 2 of 3 gives "[F94F4F]2[-]/3".
        mLabel.text = string.Format("[{0}]{1}[-]/{2}", progress < maxProgress ? "F94F4F" : "ffffff", progress, maxProgress);

        GameObject mHongDian = GetGameObject(n_HongDian, obj);
        // The HongDian node is active only while the award can be claimed.
        mHongDian.SetActive(award.State == 2);

        //按钮
        TMButton tmBtn = GetTMButton(n_BtnBaoxiang_Btn, obj);
        // The handler is assigned, not added, so redrawing a slot many times still leaves exactly
        // one handler on it.
        tmBtn.MouseLeftButtonUp = new ButtonUpEventHandler(ClickAward);
        // Stores the slot index as text; ClickAward parses it back to find the award.
        tmBtn.BtnTag = idx.ToString();
    }

    /// <summary>
    /// 点击领取联盟战奖励
    /// </summary>
    /// <param name="obj"></param>
    private void ClickAward(GameObject obj)
    {
        // obj is the clicked button's GameObject, whose tag SetBaoXiangState set to the slot
        // index.
        TMButton btn = obj.GetComponent<TMButton>();
        int idx = int.Parse(btn.BtnTag);

        LeagueArenaPlayerAward juji = mArenaInfoData.PlayerInfo.PlayerAward[idx];
        //    1已领取 0未达成 2可领取
        int state = mArenaInfoData.PlayerInfo.PlayerAward[idx].State;

        // State codes: 0 means not reached, 1 means already taken, and 2 means claimable. State 2
        // can also come from the local promotion in SetBaoXiangState.
        if (state == 0)
        {
            Super.HintMainText(Localization.Get("STR_WEIDADAOTIAOJIAN5748"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (state == 1)
        {
            Super.HintMainText(Localization.Get("STR_JIANGLIYILINGQU3449"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (state == 2)
        {
            // The request sends the award's Index, not the slot index, and RefreshAward later
            // matches on that same Index.
            SendMessage(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_TAKEAWARD, mArenaInfoData.PlayerInfo.PlayerAward[idx].Index.ToString());
        }
    }

    /// <summary>
    /// 刷新本地数据中领取了成就的设置为已领取状态
    /// </summary>
    /// <param name="index"></param>
    public void RefreshAward(int index)
    {
        // Needs mArenaInfoData from ShowLeagueArenaInfo, and changes its award list in place.
        List<LeagueArenaPlayerAward> awardlist = mArenaInfoData.PlayerInfo.PlayerAward;
        for (int i = 0; i < awardlist.Count; i++)
        {
            // Only the first award whose Index matches is marked as taken. If none matches,
            // nothing changes, but all slots below are still redrawn.
            if (awardlist[i].Index == index)
            {
                awardlist[i].State = 1;
                break;
            }
        }

        //根据玩家的积分和连胜、胜利、场次来刷新宝箱状态
        for (int i = 0; i < baoXiangList.Length; i++)
        {
            // Same slot rule as in ShowLeagueArenaInfo: the redraw stops at the first slot that
            // has no award.
            LeagueArenaPlayerAward award = mArenaInfoData.PlayerInfo.PlayerAward.Count <= i ? null : mArenaInfoData.PlayerInfo.PlayerAward[i];
            if (null == award)
            {
                MUDebug.Log("奖励数据错误");
                break;
            }
            SetBaoXiangState(i, baoXiangList[i], award, mArenaInfoData.PlayerInfo);
        }
    }

    /// <summary>
    /// 设置战盟列表数据
    /// </summary>
    /// <param name="BangHuiInfoList"></param>
    private void ShowBangHuiListInfo(List<LeagueArenaBangHuiInfo> BangHuiInfoList)
    {
        //如果没有返回数据
        if (null == BangHuiInfoList || BangHuiInfoList.Count == 0)
        {
            // A null or empty list still clears the grid, so rows from an earlier reply never stay
            // on screen.
            m_LeftObjGrid.Clear();
            return;
        }

        // The grid is cleared before rows are added, so each call shows only the current list.
        m_LeftObjGrid.Clear();
        for (int i = 0; i < BangHuiInfoList.Count; i++)
        {
            LeagueArenaBangHuiInfo info = BangHuiInfoList[i];
            
            // Null entries are skipped, so the grid can end up with fewer rows than the list has
            // entries.
            if (null == info) {
                continue;
            }
            //创建对象到指定容器中
            GameObject rowObj = NGUITools.AddChild(m_LeftObjGrid.gameObject, m_LeftObjItem);
            // The clone keeps the template's active state, so each row is activated explicitly.
            rowObj.SetActive(true);
            //各元素引用获取
            UISprite mIcon = GetSprite(n_LeftObjItemIcon, rowObj);
            UILabel mRank = GetLabel(n_LeftObjItemRank, rowObj);
            UILabel mName = GetLabel(n_LeftObjItemName, rowObj);
            UILabel mScore = GetLabel(n_LeftObjItemScore, rowObj);

            // Ranks of 3 or less show the sprite "PaiMing_0" plus the rank (rank 2 gives
            // "PaiMing_02") and hide the number label. Higher ranks show the number instead.
            if (info.Rank <= 3)
            {
                mIcon.gameObject.SetActive(true);
                mIcon.spriteName = string.Format("PaiMing_0{0}", info.Rank);
                mRank.gameObject.SetActive(false);
            }
            else
            {
                mIcon.gameObject.SetActive(false);
                mRank.gameObject.SetActive(true);
                mRank.text = info.Rank.ToString();
            }
            //战盟名
            mName.text = info.BangHuiName;
            //积分
            mScore.text = info.BHScore.ToString();
        }

        // Reposition lays the new rows out, and ResetPosition then returns the scroll view to its
        // start.
        m_LeftObjGrid.Reposition();
        m_LeftObjScrollView.ResetPosition();
        // Moves the scroll view's child at index 1 to x 0 and to the panel's current clip offset
        // y. This needs at least two children under the scroll view.
        this.m_LeftObjScrollView.transform.GetChild(1).localPosition = new Vector3(0f, this.m_LeftObjScrollView.panel.clipOffset.y, 0f);
    }

    /// <summary>
    /// 设置个人赛列表数据
    /// </summary>
    /// <param name="PlayerScoreRankList"></param>
    private void ShowPlayerRankInfo(List<LeagueArenaPlayerScoreItem> PlayerScoreRankList)
    {
        //如果没有返回数据
        if (null == PlayerScoreRankList || PlayerScoreRankList.Count == 0)
        {
            // Same clearing rule as the group list: an empty reply leaves no old rows behind.
            m_SingleObjGrid.Clear();
            return;
        }

        m_SingleObjGrid.Clear();
        for (int i = 0; i < PlayerScoreRankList.Count; i++)
        {
            LeagueArenaPlayerScoreItem info = PlayerScoreRankList[i];
            if (null == info)
            {
                continue;
            }
            //创建对象到指定容器中
            GameObject rowObj = NGUITools.AddChild(m_SingleObjGrid.gameObject, m_LeftObjItem);
            rowObj.SetActive(true);
            //各元素引用获取
            UISprite mIcon = GetSprite(n_LeftObjItemIcon, rowObj);
            UILabel mRank = GetLabel(n_LeftObjItemRank, rowObj);
            UILabel mName = GetLabel(n_LeftObjItemName, rowObj);
            UILabel mScore = GetLabel(n_LeftObjItemScore, rowObj);

            // Same rank display rule as the group list: 3 or less shows the sprite, and a higher
            // rank shows the number.
            if (info.Rank <= 3)
            {
                mIcon.gameObject.SetActive(true);
                mIcon.spriteName = string.Format("PaiMing_0{0}", info.Rank);
                mRank.gameObject.SetActive(false);
            }
            else
            {
                mIcon.gameObject.SetActive(false);
                mRank.gameObject.SetActive(true);
                mRank.text = info.Rank.ToString();
            }
            //玩家名
            mName.text = info.Name;
            //积分
            mScore.text = info.Score.ToString();
        }

        m_SingleObjGrid.Reposition();
        m_SingleObjScrollView.ResetPosition();
        // Same child-at-index-1 alignment as in the group list, applied to the player scroll view.
        this.m_SingleObjScrollView.transform.GetChild(1).localPosition = new Vector3(0f, this.m_SingleObjScrollView.panel.clipOffset.y, 0f);
    }

    //历史战报
    private void OnInfo_ButtonClick(GameObject go) {
        // Asks for the battle log with the role ID, and ShowArenaLog fills the log panel.
        SendMessage(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_GETZHANDOULOG, Data.roleData.RoleID.ToString());
    }

    //联盟战个人赛报名
    private void OnSingle_ButtonClick(GameObject go) {

        // A Faction of 0 or below stops the sign-up, shows a hint and opens the FightTeamCreate
        // window.
        if (Data.roleData.Faction <= 0)
        {
            Super.HintMainText(Localization.Get("STR_WEIJIARUZHANMENGJIA5749"), 0,MainHintLogic.HintIconType.Goods);

            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_FightTeamCreate, false, false, true, true, null);
            return;
        }

        // A player who is already in a team (TeamID above 0) cannot use the single sign-up.
        if (Data.roleData.TeamID > 0)
        {
            Super.HintMainText(Localization.Get("STR_ZUDUIZHUANGTAIWUFA5750"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        //发送报名
        TCPGameServerCmds cmd = TCPGameServerCmds.CMD_SPR_LEAGUEARENA_SINGUP;
        //0：个人 1:组队
        SendMessage(cmd, "0");
    }

    //联盟战组队赛报名
    private void OnGroup_ButtonClick(GameObject go) {
        // Group sign-up checks three things in order: Faction, then whether the player has a team,
        // then whether the player leads it. The first check that fails shows its hint and stops.
        if (Data.roleData.Faction <= 0)
        {
            Super.HintMainText(Localization.Get("STR_WEIJIARUZHANMENGJIA5749"), 0, MainHintLogic.HintIconType.Goods);

            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_FightTeamCreate, false, false, true, true, null);
            return;
        }

        if (!TeamUIManager.HasTeam)
        {
            Super.HintMainText(Localization.Get("STR_GERENZHUANGTAIWUFA5751"),  0,  MainHintLogic.HintIconType.Goods);
            return;
        }

        if (!TeamUIManager.IsMeLeader)
        {
            Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGCAIKE5752"),  0,  MainHintLogic.HintIconType.Goods);
            return;
        }

        //发送报名
        TCPGameServerCmds cmd = TCPGameServerCmds.CMD_SPR_LEAGUEARENA_SINGUP;
        //0：个人 1:组队
        SendMessage(cmd, "1");
    }

    /// <summary>
    /// Button wrapper around the static UnSignMatch, so code that has no window instance can cancel
    /// matching too.
    /// </summary>
    private void UnSignUp(GameObject go)
    {
        UnSignMatch();
    }

    //取消匹配
    public static void UnSignMatch()
    {
        string str;
        // Uses the same codes as sign-up: "1" when the player is in a team and "0" otherwise.
        str = !TeamUIManager.HasTeam ? "0" : "1";
        // Sent through GameUIFrameLogic's instance because a static method has no window of its
        // own to send from.
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_LEAGUEARENA_UNSINGUP, str);
    }
    /// <summary>
    /// 刷新报名状态
    /// </summary>
    /// <param name="flag">是否在匹配中</param>
    public void RefreshSignUpState(bool flag, bool isTeam = false, long startTime = 0)
    {
        // Writes the flag back into mArenaInfoData, so ShowLeagueArenaInfo must have run first.
        mArenaInfoData.PlayerInfo.IsInMatching = flag;
        // While matching, the two sign-up buttons are hidden and only the cancel button shows;
        // when not matching, it is the other way round.
        m_Group_Button.gameObject.SetActive(!flag);
        m_Single_Button.gameObject.SetActive(!flag);
        m_Match_Button.gameObject.SetActive(flag);

        // A start time of 0 while matching reuses the stored StartMatchTime. When not matching,
        // the given value (0 by default) is stored, which resets it.
        if (flag && 0 == startTime)
        {
            startTime = StartMatchTime;
        }

        ProcessUnsignUp(flag, startTime);
    }

    /// <summary>
    /// Static so the matching start time outlives the window between Close and the next Open.
    /// </summary>
    public static long StartMatchTime;

    public static void ProcessUnsignUp(bool flag, long startTime)
    {
        StartMatchTime = startTime;

        // Passes the matching flag on to JoiningDataManager each time the sign-up state is
        // refreshed.
        JoiningDataManager.CheckJionFightArena(flag);
    }
    #endregion

    #region 功能封装

    /// <summary>
    /// 打开战盟联赛历史战报面板
    /// </summary>
    /// <param name="logList"></param>
    public void ShowArenaLog(List<LeagueArenaBHLogData> logList)
    {
        // An empty or null log shows a hint and returns before the log panel is made active.
        if (null == logList || logList.Count == 0)
        {
            Super.HintMainText(Localization.Get("STR_ZANWEIZHANMENGJINGJI5753"),  0,  MainHintLogic.HintIconType.Goods);
            return;
        }

        //创建对象到指定容器中
        m_InfoObj.SetActive(true);

        // The grid is cleared first so each call shows only the log it was given.
        m_InfoObjGrid.Clear();

        for (int i = 0; i < logList.Count; i++ )
        {
            LeagueArenaBHLogData log = logList[i];
            GameObject logRowObj = NGUITools.AddChild(m_InfoObjGrid.gameObject, m_InfoObjItem);
            logRowObj.SetActive(true);

            UILabel mName = GetLabel("InfoObjItemName", logRowObj);
            // Each row's text comes from the log entry's GetLogStr, given the player's RoleName.
            mName.text = log.GetLogStr(Data.roleData.RoleName);
        }

        m_InfoObjGrid.Reposition();
        // The grid's parent must carry a UIScrollView, which is reset to its start after the rows
        // are laid out.
        m_InfoObjGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
    #endregion
}
