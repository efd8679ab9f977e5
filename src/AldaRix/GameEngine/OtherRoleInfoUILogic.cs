/*
 * Drives the panel shown when another character is selected. It loads its prefab, binds named
 * child controls, and exposes setters that other code uses to push that character's name, levels,
 * HP and SD bars, portrait, element icon and buffs into the panel. Clicking the portrait or any
 * action button slides a button group between two positions with TweenPosition, and the isShowInfo
 * flag tracks which position it is in. ClickBtnFun routes each button by its ClickType code to a
 * game request after checking the current scene class. RoleID must be set before any button is
 * used, because every request, team refresh and OtherRoles lookup keys on it.
 */
using UnityEngine;
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using System.Collections.Generic;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameEngine.Network;
using AldaRix.JavaPlugins;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Holds the selected character's ID, data and display state between the setter calls and the
    /// click handlers.
    /// </summary>
    public class OtherRoleInfoUILogic : SelroRel
    {

        #region UI控件名称

        /// <summary>
        /// Child object names passed to the GetTMButton, GetLabel and other lookups in
        /// InitializeComponent. A renamed object in the prefab needs a matching change here.
        /// BuffGrid and OtherRoleLabel point at objects whose names differ from the constant names.
        /// </summary>
        private const string ShowRoleAttributeBtn = "ShowRoleAttributeBtn";
        private const string Photo = "Photo";
        private const string SiLiangBtn = "SiLiangBtn";
        private const string ZuDuiBtn = "ZuDuiBtn";
        private const string BangHuiBtn = "BangHuiBtn";
        private const string JiaoYiBtn = "JiaoYiBtn";
        private const string QieCuoBtn = "QieCuoBtn";
        private const string AddFriendBtn = "AddFriendBtn";
        private const string AddNameBtn = "AddNameBtn";
        private const string LeftLblVipLevel = "LeftLblVipLevel";
        private const string LeftLblRoleHP = "LeftLblRoleHP";
        private const string LeftLblZhanDouLi = "LeftLblZhanDouLi";
        private const string LeftLblRoleLevel = "LeftLblRoleLevel";
        private const string RoleInfoCaiDan = "RoleInfoCaiDan";
        private const string LeftHPBar = "LeftHPBar";
        private const string LeftSDBar = "LeftSDBar";
        private const string LeftSprRolePhoto = "LeftSprRolePhoto";
        private const string RoleInformation = "RoleInformation";
        private const string ButtonGroup2 = "ButtonGroup2";
        private const string OtherRoleLabel = "OtherRoleLabel";
        private const string DBBufferBox = "DBBufferBox";
        private const string BuffGrid = "LeftBuffGrid";
        private const string OtherRole = "OtherRole";
        private const string BuffItem = "BuffItem";
        private const string SendFlowerBtn = "SendFlowerBtn";
        private const string Bg = "Bg";
        private const string JuBaoBtn = "JuBaoBtn";
        private const string YuanFenBtn = "YuanFenBtn";
        private const string YsIcon = "YsIcon";

        #endregion

        #region UI控件

        // 查看属性 按钮
        [SerializeField]
        TMButton m_ShowRoleAttributeBtn;

        // 私聊 按钮
        [SerializeField]
        TMButton m_SiLiangBtn;

        // 组队 按钮
        [SerializeField]
        TMButton m_ZuDuiBtn;

        // 帮会 按钮
        [SerializeField]
        TMButton m_BangHuiBtn;

        // 交易 按钮
        [SerializeField]
        TMButton m_JiaoYiBtn;

        // 加好友 按钮
        [SerializeField]
        TMButton m_AddFriendBtn;

        // 复制名字 按钮
        [SerializeField]
        TMButton m_AddNameBtn;

        // 切磋 按钮
        [SerializeField]
        TMButton m_QieCuoBtn;

        // VIP等级
        [SerializeField]
        UILabel m_LeftLblVipLevel;

        // 血条文本
        [SerializeField]
        UILabel m_LeftLblRoleHP;

        // 战斗力
        [SerializeField]
        UILabel m_LeftLblZhanDouLi;

        // 玩家等级
        [SerializeField]
        UILabel m_LeftLblRoleLevel;

        // 角色页头
        [SerializeField]
        GameObject m_Photo;

        // 角色头像
        [SerializeField]
        GameObject m_RoleInfoCaiDan;

        // 角色信息栏
        [SerializeField]
        GameObject m_RoleInformation;

        // 按钮组
        [SerializeField]
        GameObject m_ButtonGroup2;

        // 左边HP条
        [SerializeField]
        UISlider m_LeftHPBar;

        // 左边SD条
        [SerializeField]
        UISlider m_LeftSDBar;

        // 左上角主角角色头像
        [SerializeField]
        ShowNetImage m_LeftSprRolePhoto;

        // 玩家昵称
        [SerializeField]
        UILabel m_OtherRoleNameLabel;

        // buffer 框
        [SerializeField]
        GameObject m_DBBufferBox;

        // buff 表
        [SerializeField]
        UIGrid m_BuffGrid;

        // 玩家 按钮表
        [SerializeField]
        UIGrid m_OtherRole;

        // buffer
        [SerializeField]
        ShowNetImage m_BuffItem;

        // 送花 按钮
        [SerializeField]
        TMButton m_SendFlowerBtn;

        // 战盟标志的背景
        [SerializeField]
        UISprite m_Bg;

        // 举报 按钮
        [SerializeField]
        TMButton m_JuBaoBtn;

        // 缘分
        [SerializeField]
        TMButton m_YuanFenBtn;

        // 元素图标
        [SerializeField]
        UISprite m_YsIcon;

        #endregion

        /// <summary>
        /// Read by the portrait click handler and ClickBtnFun. Only Other lets the button group
        /// slide and lets ShowAttribute request details. FakeRole and Statue deactivate the group
        /// instead.
        /// </summary>
        public GSpriteTypes ObjectFaceType;

        /// <summary>
        /// _IsJoinBH is set through IsJoinBH and gates AddMember. buffList is the pool of buff icon
        /// objects, indexed by display slot and filled by BuffPool.
        /// </summary>
        private bool _IsJoinBH = false;
        private List<UnityEngine.GameObject> buffList = new List<UnityEngine.GameObject>();
        private string _LifeTip = string.Empty;
        private string _MagicTip = string.Empty;
        private string _StallName = string.Empty;
        /// <summary>
        /// Time of the last QieCuo request sent from this panel. It starts at DateTime's default
        /// minimum, so the first request is never held back by the cooldown.
        /// </summary>
        private DateTime qieCuoDelayTime;

        #region 面板常量定义

        // IOD_ClickBtnFun、SetInfoState
        const int ClickType_ShowAttribute   = 1;    // 查看属性
        const int ClickType_Private         = 2;    // 私聊
        const int ClickType_Trade           = 3;    // 交易
        const int ClickType_Team            = 4;    // 组队 or 加入队伍（进入队伍）
        const int ClickType_Guild           = 5;    // 帮会
        const int ClickType_AddFriend       = 6;    // 添加好友
        const int ClickType_AddName         = 7;    // 复制姓名
        const int ClickType_QieCuo          = 8;    // 切磋
        const int ClickType_Flower          = 9;    // 送花
        const int ClickType_Report          = 10;   // 举报
        const int ClickType_MarryRequest    = 11;   // 请求结婚

        /// <summary>
        /// Passed as ClickBtnFun's state only for ClickType_Team. The ZuDui handler picks TeamJoin
        /// when isTeam is true and TeamInvite otherwise. Any other state does nothing for that
        /// type.
        /// </summary>
        const int ClickState_TeamInvite = 1;    // 点击组队按钮－邀请别人加入组队
        const int ClickState_TeamJoin = 2;      // 点击组队按钮－加入别人的队伍

        #endregion

        #region 整体控制界面的显示和隐藏属性

        /// <summary>
        /// Type and level reported to the shared window framework, which identifies and layers this
        /// panel by them.
        /// </summary>
        public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_ChakanOtherRoleInfo;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
        }

        /// <summary>
        /// Refuses to open in the arena-style scene classes listed, leaving the panel as it is. An
        /// already open panel is closed first, so base.Open, the prefab load and OpenForm always
        /// run from a closed state.
        /// </summary>
        public override void Open()
        {
            SceneUIClasses currMapUiType = Global.GetMapSceneUIClass(-1);
            switch (currMapUiType)
            {
                case SceneUIClasses.JingJiChang:
                case SceneUIClasses.KuaFuJingJiChang:
                case SceneUIClasses.Challenge:
                case SceneUIClasses.Challenge_KF:
                case SceneUIClasses.YongZheShiLian:
                case SceneUIClasses.ZhanMengZhanChang:
                    //竞技场 不显示其他人
                    return;
            }

            if (isOpen())
            {
                Close();
            }

            base.Open();

            this.LoadUIByPath(UIConst.UI_ChaKanOtherRoleInfo_PATH);

            this.OpenForm();
        }

        public override void Close()
        {
            base.Close();
        }

        protected override void SetVisible(bool bVisible)
        {
            SceneUIClasses currMapUiType = Global.GetMapSceneUIClass(-1);
            switch (currMapUiType)
            {
                case SceneUIClasses.JingJiChang:
                case SceneUIClasses.KuaFuJingJiChang:
                case SceneUIClasses.Challenge:
                case SceneUIClasses.Challenge_KF:
                case SceneUIClasses.YongZheShiLian:
                case SceneUIClasses.ZhanMengZhanChang:
                    //竞技场 不显示其他人
                    return;
            }

            // Showing is skipped while any full-screen UI exists, but hiding always goes through.
            // After a change, the info bar anchor moves with the map layout. A SettingMapVO with
            // UiType 1 sets offset y to -110, and any other UiType sets -32. With no config entry,
            // or no bound info bar, the offset stays as it was.
            if (!GameUIFrameLogic.GetInstance().ExistFullScreenUI() || !bVisible)
            {
                base.SetVisible(bVisible);
                if (Global.Data != null && Global.Data.roleData != null)
                {
                    SettingMapVO setData = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
                    if (setData != null && m_RoleInformation != null)
                    {
                        if (setData.UiType == 1)
                        {
                            m_RoleInformation.GetComponent<MyUIAnchor>().offset.y = -110;
                        }
                        else
                        {
                            m_RoleInformation.GetComponent<MyUIAnchor>().offset.y = -32;
                        }
                    }
                }               
            }
        }
        #endregion

        #region 初始化、控制UI组件

        /// <summary>
        /// A failed load closes the panel. Controls are bound here, so setters and handlers that
        /// use them need this to have run. A TradeSwitch system param of 0 hides the trade button
        /// for the panel's life. The QieCuo button's visibility is checked again on each portrait
        /// click, so a feature unlocked later still shows up. Portrait clicks are refused in
        /// HuanYingSiYuan, and for Other targets also in KFXuHuanFuBen. Flower works only in Town
        /// or ZhanMengLingDi. Team actions are refused in several battle scenes. AddFriend is
        /// refused on cross-server maps and needs FriendSystem. Setting repositionNow re-lays the
        /// grid after buttons are shown or hidden.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (bSuccess == false)
            {
                this.Close();
                return;
            }

            #region 从面板取出UI控件引用

            m_ShowRoleAttributeBtn = GetTMButton(ShowRoleAttributeBtn);
            m_SiLiangBtn = GetTMButton(SiLiangBtn);
            m_ZuDuiBtn = GetTMButton(ZuDuiBtn);
            m_BangHuiBtn = GetTMButton(BangHuiBtn);
            m_JiaoYiBtn = GetTMButton(JiaoYiBtn);
            //交易开关
            int tradeSwitchParam = ConfigSystemParam.GetSystemParamIntNumByName("TradeSwitch");
            //配置为0
            if (tradeSwitchParam == 0)
            {
                this.m_JiaoYiBtn.gameObject.SetActive(false);
            }
            m_AddFriendBtn = GetTMButton(AddFriendBtn);
            m_AddNameBtn = GetTMButton(AddNameBtn);
            m_QieCuoBtn = GetTMButton(QieCuoBtn);
            m_LeftLblVipLevel = GetLabel(LeftLblVipLevel);
            m_LeftLblRoleHP = GetLabel(LeftLblRoleHP);
            m_LeftLblZhanDouLi = GetLabel(LeftLblZhanDouLi);
            m_LeftLblRoleLevel = GetLabel(LeftLblRoleLevel);
            m_RoleInfoCaiDan = GetGameObject(RoleInfoCaiDan);
            m_RoleInformation = GetGameObject(RoleInformation);
            m_Photo = GetGameObject(Photo);
            m_ButtonGroup2 = GetGameObject(ButtonGroup2);
            m_OtherRoleNameLabel = GetLabel(OtherRoleLabel);
            m_LeftSprRolePhoto = GetNetImage(LeftSprRolePhoto);
            m_LeftHPBar = GetSlider(LeftHPBar);
            m_LeftSDBar = GetSlider(LeftSDBar);
            m_DBBufferBox = GetGameObject(DBBufferBox);
            m_BuffGrid = GetGrid(BuffGrid);
            m_OtherRole = GetGrid(OtherRole);
            m_BuffItem = GetNetImage(BuffItem);
            m_SendFlowerBtn = GetTMButton(SendFlowerBtn);
            m_Bg = GetSprite(Bg);
            m_JuBaoBtn = GetTMButton(JuBaoBtn);
            m_YuanFenBtn = GetTMButton(YuanFenBtn);
            m_YsIcon = GetSprite(YsIcon);

            // 【布局调整】 右侧按钮栏
            m_RoleInfoCaiDanScrollView = m_RoleInfoCaiDan.GetComponent<UIScrollView>();

            #endregion
            SettingMapVO setData = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
            if (setData != null)
            {
                if (setData.UiType == 1)
                {
                    m_RoleInformation.GetComponent<MyUIAnchor>().offset.y = -110;
                }
                else
                {
                    m_RoleInformation.GetComponent<MyUIAnchor>().offset.y = -32;
                }
            }

            // 选中一个角色后的菜单栏
            bool canQieCuo = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.QieCuo, false, false);
            m_QieCuoBtn.gameObject.SetActive(canQieCuo);

            UIEventListener.Get(this.m_Photo).onClick = (GameObject s) =>
            {
                canQieCuo = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.QieCuo, false, false);
                m_QieCuoBtn.gameObject.SetActive(canQieCuo);

                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.HuanYingSiYuan)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),
                       0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }

                if (ObjectFaceType == GSpriteTypes.Other)
                {
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
                    {
                        Super.HintMainText(Localization.Get("STR_KUAFUFUBENZHONGGAI2471"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }

                    RefreshTeamState(isTeam);
                    if (isShowInfo)
                    {
                        var pos = TweenPosition.Begin(m_ButtonGroup2, 0.2f, new Vector3(0, 730, 0));
                        pos.SetOnFinished(_FinishCallBack);

                        TweenPosition.Begin(m_Bg.gameObject, 0.2f, new Vector3(m_Bg.gameObject.transform.localPosition.x, 700, 0));

                        isShowInfo = !isShowInfo;
                    }
                    else
                    {
                        var pos = TweenPosition.Begin(m_ButtonGroup2, 0.2f, new Vector3(0, 170, 0));
                        TweenPosition.Begin(m_Bg.gameObject, 0.2f, new Vector3(m_Bg.gameObject.transform.localPosition.x, 15, 0));
                        pos.SetOnFinished(FinishCallBack);
                        isShowInfo = !isShowInfo;
                    }
                }
                else if (ObjectFaceType == GSpriteTypes.FakeRole || ObjectFaceType == GSpriteTypes.Statue)
                {
                    m_ButtonGroup2.GetComponent<TweenPosition>().gameObject.SetActive(false);
                }
                m_OtherRole.repositionNow = true;
            };

            // 查看属性
            m_ShowRoleAttributeBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                ClickBtnFun(ClickType_ShowAttribute);
            };

            // 私聊
            m_SiLiangBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                ClickBtnFun(ClickType_Private);
            };

            m_SendFlowerBtn.MouseLeftButtonUp = s =>
            {
                if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.Town && Global.GetMapSceneUIClass(-1) != SceneUIClasses.ZhanMengLingDi)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN155"),
                        0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                ClickBtnFun(ClickType_Flower);
            };

            // 组队 or 加入队伍
            m_ZuDuiBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.LuoLanChengZhan ||
                    Global.GetMapSceneUIClass(-1) == SceneUIClasses.PKKing ||
                    Global.GetMapSceneUIClass(-1) == SceneUIClasses.TieXueLuJing ||
                    LostCityInfoUILogic.InLostCity(Global.GetMapSceneUIClass(-1)))
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6493"),
                        0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }

                if (isTeam)
                {
                    ClickBtnFun(ClickType_Team, ClickState_TeamJoin);
                }
                else
                {
                    ClickBtnFun(ClickType_Team, ClickState_TeamInvite);
                }
            };

            // 帮会
            m_BangHuiBtn.MouseLeftButtonUp = s =>
            {
                ClickBtnFun(ClickType_Guild);
            };

            // 交易
            m_JiaoYiBtn.MouseLeftButtonUp = s =>
            {
                ClickBtnFun(ClickType_Trade);
            };
            

            // 加好友
            m_AddFriendBtn.MouseLeftButtonUp = s =>
            {
                if (Global.isKuaFuMap(-1, true))
                {
                    Super.HintMainText(Localization.Get("STR_SHENYUANWEIMIANZHONGWU6494"),
                        0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.FriendSystem, false, false))
                {
                    ClickBtnFun(ClickType_AddFriend);
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_NINDEHAOYOUGONGNENG3269"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                }                
            };
            
            // 添加名字
            m_AddNameBtn.MouseLeftButtonUp = s =>
            {
                ClickBtnFun(ClickType_AddName);
            };

            // 切磋
            m_QieCuoBtn.MouseLeftButtonUp = s =>
            {
                ClickBtnFun(ClickType_QieCuo);
            };

            // 举报
            m_JuBaoBtn.MouseLeftButtonUp = s =>
            {
                ClickBtnFun(ClickType_Report);
            };

            //缘分
            m_YuanFenBtn.MouseLeftButtonUp = s =>
            {
                ClickBtnFun(ClickType_MarryRequest);
            };
            
            this.m_OtherRole.repositionNow = true;
        }

        /// <summary>
        /// Scroll view on the RoleInfoCaiDan object, cached by InitializeComponent. FinishCallBack
        /// rewinds it once the button group has reached its 170 position.
        /// </summary>
        private UIScrollView m_RoleInfoCaiDanScrollView;

        void FinishCallBack()
        {
            m_RoleInfoCaiDanScrollView.ResetPosition();
        }

        void _FinishCallBack()
        {
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
        }

        /// <summary>
        /// Returns the DBBufferBox component on the bound object. m_DBBufferBox is only assigned in
        /// InitializeComponent.
        /// </summary>
        public DBBufferBox GetDaBufferBox()
        {
            return m_DBBufferBox.GetComponent<DBBufferBox>();
        }

        /// <summary>
        /// Sets only the ZuDui button text: true gives the join-request text, false gives the
        /// invite text. The click handler reads isTeam on its own to choose the action.
        /// </summary>
        public void RefreshTeamState(bool _isTeam) 
        {
            if (_isTeam)
            {
                m_ZuDuiBtn.Label.text = Localization.Get("STR_SHENQINGRUDUI1014");
            }
            else
            {
                m_ZuDuiBtn.Label.text = Localization.Get("STR_YAOQINGZUDUI981");
            }
        }

        /// <summary>
        /// Sends the local role's Faction, the selected ID and the name on the label to
        /// SpriteAddBHMember. It does nothing when the selection is the local role. When IsJoinBH
        /// was last set to false, it shows a hint instead of sending.
        /// </summary>
        public void AddMember()
        {
            // 找到当前正在操作的玩家
            if (RoleID != Global.Data.roleData.RoleID)
            {
                if (!_IsJoinBH)
                {
                    Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA3270"),
                        0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else
                {
                    GameInstance.Game.SpriteAddBHMember(Global.Data.roleData.Faction, RoleID, m_OtherRoleNameLabel.text, 1);
                }
            }
        }

        /// <summary>
        /// Every call toggles the button group first and then runs the action for index. Blocked
        /// actions show a localized hint rather than sending a request.
        /// </summary>
        public void ClickBtnFun(int index, int state = 0)
        {
            RoleData roleData = null;
            // roleData is read only by the AddName and QieCuo cases. It stays null when RoleID is
            // neither a known other role nor the local role, and then both of those cases do
            // nothing.
            if (Global.Data.OtherRoles != null && Global.Data.OtherRoles.ContainsKey(RoleID))
            {
                roleData = Global.Data.OtherRoles[RoleID];
            }
            else if (Global.Data.roleData != null && Global.Data.roleData.RoleID == RoleID )
            {
                roleData = Global.Data.roleData;
            }

            bool canQieCuo = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.QieCuo, false, false);
            m_QieCuoBtn.gameObject.SetActive(canQieCuo);

            m_OtherRole.repositionNow = true;
            // Same toggle as a portrait click. When shown (isShowInfo true), the group slides to y
            // 730 and the background to 700. When hidden, they slide to 170 and 15, and the scroll
            // view resets when the tween ends. Each branch flips the flag.
            if (isShowInfo)
            {
                var pos = TweenPosition.Begin(m_ButtonGroup2, 0.2f, new Vector3(0, 730, 0));
                TweenPosition.Begin(m_Bg.gameObject, 0.2f, new Vector3(m_Bg.gameObject.transform.localPosition.x, 700, 0));
                pos.SetOnFinished(_FinishCallBack);
                isShowInfo = !isShowInfo;
            }
            else
            {
                var pos = TweenPosition.Begin(m_ButtonGroup2, 0.2f, new Vector3(0, 170, 0));
                pos.SetOnFinished(FinishCallBack);
                TweenPosition.Begin(m_Bg.gameObject, 0.2f, new Vector3(m_Bg.gameObject.transform.localPosition.x, 15, 0));
                isShowInfo = !isShowInfo;
            }

            // Case labels are the numeric ClickType values 1 to 11. An index outside that range
            // only toggles the group.
            switch (index)
            {
                case 1:
                    //查看详细
                    if (Global.Data.DisableRoleInfo == false && this.ObjectFaceType == GSpriteTypes.Other && Global.Data.RoleID != RoleID)
                    {
                        // Details are requested only when role info is not disabled, the target is
                        // an Other sprite and it is not the local role.
                        GameInstance.Game.SpriteGetOtherAttrib(RoleID, false);
                    }
                    break;
                case 2:
                    #region 对方角色私聊（对方发起的对话不可以私聊）
                    // ShowName is empty while the panel is closed or the label is missing, so
                    // private chat is skipped then.
                    if (ShowName.Length > 0)
                    {
                        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.HuanYingSiYuan)
                        {
                            Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),
                                0, MainHintLogic.HintIconType.Goods, -1, -1);
                        }
                        else
                        {
                            RoleData otherRoleData = null;
                            // Super.GData.OtherRoleData is preferred over the OtherRoles lookup.
                            // If neither gives data, the chat opens with level, occupation and sex
                            // set to zero, and with an empty openid and icon URL.
                            if (Super.GData.OtherRoleData != null)
                            {
                                otherRoleData = Super.GData.OtherRoleData;
                            }
                            else if (Global.Data.OtherRoles != null)
                            {
                                Global.Data.OtherRoles.TryGetValue(RoleID, out otherRoleData);
                            }

                            if(otherRoleData == null)
                            {
                                //为空表示自己的数据
                                PlayZone.GetInstance().ShowPrivateChat(RoleID, ShowName, Global.Data.roleData.ZoneID, 0, 0, 0, string.Empty, string.Empty);
                            }
                            else
                            {
                                PlayZone.GetInstance().ShowPrivateChat(RoleID, ShowName, Global.Data.roleData.ZoneID, otherRoleData.Level,
                                otherRoleData.Occupation, otherRoleData.RoleSex, otherRoleData.openid, otherRoleData.headIconURL);
                            }
                        }
                    }
                    #endregion
                    break;
                case 3:
                    #region 交易
                    // Trade is refused in HuanYingSiYuan, in KFXuHuanFuBen and on any cross-server
                    // map. Otherwise an exchange request goes out for RoleID.
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.HuanYingSiYuan || Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen || Global.isKuaFuMap(-1, true))
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                    else
                    {
                        GameInstance.Game.SpriteGoodsExchange(RoleID, 1);
                    }
                    #endregion
                    break;
                case 4:
                    #region 组队（邀请别人组队、请求进入别人的队伍）
                    if (state == ClickState_TeamInvite)
                    {
                        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.TieXueLuJing || Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen ||
                            Global.GetMapSceneUIClass(-1) == SceneUIClasses.WangZheXiaGu || Global.GetMapSceneUIClass(-1) == SceneUIClasses.HuanYingSiYuan ||
                            Global.GetMapSceneUIClass(-1) == SceneUIClasses.DragonBattle
                            )
                        {
                            Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),
                                0, MainHintLogic.HintIconType.Goods, -1, -1);
                        }
                        else 
                        {
                            // A target already in a copy team gets a hint, and the method returns
                            // before any invite is sent.
                            if (TeamUIManager.IsPlayerInCopyTeam(RoleID))
                            {
                                Super.HintMainText(Localization.Get("STR_GAIWANJIAYIJINGZAI3919"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                return;
                            }
                            TeamUIManager.RequestInviteRole(RoleID);

                        }
                    }
                    else if (state == ClickState_TeamJoin)
                    {
                        RoleData d = null;
                        if (Global.Data.OtherRoles != null && Global.Data.OtherRoles.ContainsKey(RoleID))
                        {
                            d = Global.Data.OtherRoles[RoleID];
                        }
                        SceneUIClasses sceneType = Global.GetMapSceneUIClass(-1);
                        if (d != null)
                        {
                            // Because && binds tighter than ||, the first test blocks
                            // HuanYingSiYuan only when the two roles are on different
                            // BattleWhichSide values. The same scene appears again alone at the
                            // end, so it is blocked for either side. A target missing from
                            // OtherRoles gets no request and no hint.
                            if (sceneType == SceneUIClasses.HuanYingSiYuan && Global.Data.roleData.BattleWhichSide != d.BattleWhichSide || sceneType == SceneUIClasses.KFXuHuanFuBen
                            || sceneType == SceneUIClasses.WangZheXiaGu || sceneType == SceneUIClasses.TieXueLuJing || sceneType == SceneUIClasses.DragonBattle || sceneType == SceneUIClasses.HuanYingSiYuan)
                            {
                                Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),
                                    0, MainHintLogic.HintIconType.Goods, -1, -1);
                            }
                             else
                            {
                                TeamUIManager.RequestJoinTeam(d.TeamID);
                            }

                        }
                    }
                    #endregion
                    break;
                case 5:
                    #region 加入帮派
                    if (Global.isKuaFuMap(-1,true))
                    {
                        Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    // Cross-server maps are rejected first. Otherwise AddMember runs when the
                    // local role has a nonzero Faction and a non-empty BHName, or when the scene
                    // is KFXuHuanFuBen whatever the Faction.
                    if (Global.Data.roleData.Faction != 0 && Global.Data.roleData.BHName != string.Empty
                        || Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
                    {
                        AddMember();
                    }
                    else
                    {
                        Super.HintMainText(Localization.Get("STR_NIDANGQIANMEIYOUZHAN5574"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                    #endregion
                    break;
                case 6:
                    #region 添加好友
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.KFXuHuanFuBen)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                    else
                    {
                        GameInstance.Game.SpriteAddFriend(RoleID, this.m_OtherRoleNameLabel.text);
                    }
                    #endregion
                    break;
                case 7:
                    #region 复制姓名
                    // The copy confirmation hint is shown before the name goes to the clipboard
                    // through the Java plugin. An unresolved roleData copies nothing and shows
                    // nothing.
                    if (roleData != null)
                    {
                        Super.HintMainText(Localization.Get("STR_YICHENGGONGJIANGJIAOSE5948"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                        
                        QMQJJava.SetClipBoardData(roleData.RoleName);

                    }
                    #endregion
                    break;
                case 8:
                    #region 切磋
                    if (Global.isKuaFuMap(-1, true))
                    {
                        Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.Town)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"),
                                0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    }
                    if (!Global.IsInSafeRegion)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANCHUYUFEIAN4748"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    // Without role data the level defaults to 1 for the QieCuoVO lookup.
                    int selfLevel = (Global.Data == null || Global.Data.roleData == null) ? 1 : Global.Data.roleData.Level;
                    QieCuoVO qvo = QieCuoVO.GetVOByLevel(selfLevel);
                    if (qvo != null && roleData != null)
                    {
                       int cd = qvo.InviteCD;
                       // Cooldown example: with InviteCD 10 and 3.2 s since the last request, cd >
                       // t holds, and the hint shows (int)(10 - 3.2 + 1) = 7 seconds. The
                       // timestamp is updated only after a request is sent.
                       double t = (MyDateTime.Now() - qieCuoDelayTime).TotalSeconds;
                       if (cd > t)
                       {
                           Super.HintMainText(string.Format(Localization.Get("STR_QINGQIUGUOYUPINFAN6495"), (int)(cd - t + 1)), 0, MainHintLogic.HintIconType.Goods);
                           return;
                       }
                       GameInstance.Game.SendQieCuoRequest(roleData.RoleID, false, -1, -1);
                       qieCuoDelayTime = MyDateTime.Now();
                    }
                    #endregion
                    break;
                case 9:
                    #region 送花
                    // Unlike the button handler's scene check, this checks that the Flower feature
                    // is open.
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Flower, false, false))
                    {
                        Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"),
                            0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    // The flower window is opened first and then fetched from the framework. The
                    // target ID is passed only if the fetched instance reports open.
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_FlowerUI, true, true, true, true);
                    FlowerUILogic Euilogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FlowerUI) as FlowerUILogic;
                    if (Euilogic != null && Euilogic.isOpen())
                    {
                        Euilogic.InitTargetData(RoleID);
                    }
                    #endregion
                    break;
                case 10:
                    #region 举报
                    // The report window is opened the same way and given the scene type and
                    // RoleID.
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_JuBaoUI, true, true, true, true);
                    JuBaoUILogic jubaoUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JuBaoUI) as JuBaoUILogic;
                    if (jubaoUILogic != null && jubaoUILogic.isOpen())
                    {
                        jubaoUILogic.InitWinType(JuBaoWinType.scene, RoleID);
                    }
                    #endregion
                    break;
                case 11:
                    #region 缘分
                    RoleData otherRoleData2 = null;
                    if (Global.Data.OtherRoles != null && Global.Data.OtherRoles.ContainsKey(RoleID))
                    {
                        otherRoleData2 = Global.Data.OtherRoles[RoleID];
                    }
                    SceneUIClasses sceneType2 = Global.GetMapSceneUIClass(-1);
                    // A marry request needs the target in OtherRoles and the scene to be Town. An
                    // unknown target does nothing.
                    if (otherRoleData2 != null)
                    {
                        if (sceneType2 != SceneUIClasses.Town)
                        {
                            Super.HintMainText(Localization.Get("STR_DANGQIANDITUBUNENG328"), 0, MainHintLogic.HintIconType.Goods);
                        }
                        else
                        {
                            MarrySystemUIManager.ShowRequestMarryUI(otherRoleData2, RequestMarryUILogic.MarryUIType.RequestMarry);
                        }
                    }
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// Forces b to false in LostTower when the target is not in the local copy team, so the
        /// panel hides there.
        /// </summary>
        public void SetInfoState(bool b)
        {
            SceneUIClasses sceneType = Global.GetMapSceneUIClass(-1);
            if (sceneType == SceneUIClasses.LostTower && !TeamUIManager.IsPlayerInCopyTeam(RoleID))
            {
                b = false;
            }
            // Unlike ClickBtnFun, this moves the group and background to 170 and 15 directly,
            // without a tween, and it runs only when isShowInfo is true, which it then clears.
            if (isShowInfo)
            {
                m_ButtonGroup2.transform.localPosition = new Vector3(0, 170, 0);
                m_Bg.gameObject.transform.localPosition = new Vector3(m_Bg.gameObject.transform.localPosition.x, 15, 0);
                isShowInfo = !isShowInfo;
            }

            // Visibility is applied through the framework's shared m_OtherRoleInfoUILogic, which
            // may not be this object, and only while that instance is open.
            OtherRoleInfoUILogic otherRoleInfoLogic = GameUIFrameLogic.GetInstance().m_OtherRoleInfoUILogic;
            if (otherRoleInfoLogic != null && otherRoleInfoLogic.isOpen())
                otherRoleInfoLogic.SetVisible(b);
        }

        /// <summary>
        /// Shows one buff in the pooled slot at index. It returns true only when no role data is
        /// set, and false once a slot is filled or when BuffPool gives no slot.
        /// </summary>
        public bool RefreshBuffList(BuffData bufferData, int index)
        {
            if (_data == null)
            {
                return true;
            }

            int type = 0;
            int id = -1;
            GameObject buffIcon = BuffPool(index);
            if (buffIcon == null)
            {
                return false;
            }
            // A slot's name holds the BuffID it last showed. New slots are named "00000", which
            // parses to 0. On a match the name is kept, otherwise the slot is renamed, and the
            // icon URL is set in both cases.
            if (int.Parse(buffIcon.name) == bufferData.BuffID)
            {
                //只做头像显示但不显示层级
                buffIcon.GetComponent<ShowNetImage>().URL = GetBufferIconString(bufferData, ref type, ref id);
            }
            else
            {
                buffIcon.name = bufferData.BuffID.ToString();
                //只做头像显示但不显示层级
                buffIcon.GetComponent<ShowNetImage>().URL = GetBufferIconString(bufferData, ref type, ref id);
            }
            return false;
        }

        /// <summary>
        /// Reuses and reactivates the slot at index when it exists. Otherwise it clones m_BuffItem
        /// under the buff grid.
        /// </summary>
        GameObject BuffPool(int index)
        {
            GameObject buffIcon = null;
            if (buffList.Count > index && buffList[index] != null)
            {
                buffList[index].SetActive(true);
                return buffList[index];
            }
            // New clones are made only while the pool holds at most 6 entries. Past that, a null
            // is appended and returned.
            if (buffList.Count <= 6)
            {
                buffIcon = NGUITools.AddChild(m_BuffGrid.gameObject, m_BuffItem.gameObject);
                buffIcon.SetActive(true);
                buffIcon.name = "00000";
            }
            buffList.Add(buffIcon);
            return buffIcon;
        }

        // 刷新BUFF
        public void RefreshBuff()
        {
            if (_data == null)
            {
                return;
            }

            // Walks backwards so removals don't shift unvisited entries. Destroyed Unity objects
            // compare equal to null, so this also drops icons destroyed elsewhere, along with
            // nulls added by BuffPool.
            for (int i = buffList.Count - 1; i >= 0; i--)
            {
                if (buffList[i] == null)
                {
                    buffList.Remove(buffList[i]);
                }
            }

            if (_data.BuffDataList != null)
            {
                bool isAdd = false;
                int count = 0;

                // Slot index count follows the buff index. When RefreshBuffList returns true, the
                // next buff is written to that same slot again.
                for (int i = 0; i < _data.BuffDataList.Count; i++)
                {
                    if (isAdd)
                    {
                        isAdd = false;
                        count--;
                        isAdd = RefreshBuffList(_data.BuffDataList[i], count);
                    }
                    else
                    {
                        isAdd = RefreshBuffList(_data.BuffDataList[i], count);
                    }
                    count++;
                }
                // Slots past the last buff shown are deactivated, not destroyed, so they can be
                // reused.
                for (int i = count; i < buffList.Count; i++)
                {
                    buffList[i].SetActive(false);
                }
                this.m_BuffGrid.Reposition();
            }
        }

        /// <summary>
        /// type and id are not changed. The icon path comes from the BuffInfoVO found for the
        /// buff's data.
        /// </summary>
        private string GetBufferIconString(BuffData bufferData, ref int type, ref int id)
        {
            BuffInfoVO info = BuffInfoVO.GetBuffInfoVO(bufferData);
            return PathUtils.GetSkillBuffIconString(info.BuffIcon);
        }

        #endregion

        #region 外部传值

        int _RoleID;                        // 玩家ID
        RoleData _data;                     // 玩家数据
        string _VSName;
        int _SpriteType;                    // 渲染角色类型（例如：主角、其他玩家、魔物等）
        object _ItemObject;
        bool _TeamMode = false;             //是否是副本管理

        /// <summary>
        /// For a positive ID that exists in OtherRoles, isTeam follows whether that role's TeamID
        /// is above 0. The ZuDui label is refreshed only when that value changes. Other IDs are
        /// stored without touching isTeam.
        /// </summary>
        public int RoleID
        {
            get { return _RoleID; }
            set
            {
                _RoleID = value;
                if (_RoleID > 0)
                {
                    RoleData data = null;
                    if (AldaRix.GameEngine.Logic.Global.Data.OtherRoles.ContainsKey(_RoleID))
                    {
                        AldaRix.GameEngine.Logic.Global.Data.OtherRoles.TryGetValue(_RoleID, out data);
                        bool _isTeam = data.TeamID > 0;
                        if (isTeam != _isTeam)
                        {
                            isTeam = _isTeam;
                            RefreshTeamState(_isTeam);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setting the data immediately rebuilds the buff icons from its BuffDataList. Null leaves
        /// the existing icons as they are.
        /// </summary>
        public RoleData OtherRoleData
        {
            get { return _data; }
            set
            {
                _data = value;
                RefreshBuff();
            }
        }

        /// <summary>
        /// Reads and writes go to the name label only while the panel is open and the label exists.
        /// Otherwise the getter returns empty and the setter drops the value.
        /// </summary>
        public string ShowName
        {
            get { return isOpen() && m_OtherRoleNameLabel ? m_OtherRoleNameLabel.text : string.Empty; }
            set
            {
                if (isOpen() && m_OtherRoleNameLabel)
                    m_OtherRoleNameLabel.text = value;
            }
        }

        public string VLevel
        {
            set { m_LeftLblVipLevel.text = value; }
        }

        public string RLevel
        {
            set { m_LeftLblRoleLevel.text = value; }
        }

        /// <summary>
        /// Looks up the goods ID in GuardAndSoulStoneVO. When found, it shows that entry's element
        /// icon, resized with MakePixelPerfect. When not found, it hides the icon.
        /// </summary>
        public int YSGoodsID
        {
            set 
            {
                bool isShow = false;
                string iconName = string.Empty;
                GuardAndSoulStoneVO stoneEnti = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(value);
                if (stoneEnti != null)
                {
                    isShow = true;
                    iconName = RoleTipVO.GetElementPropIconName((ElementPorpType)stoneEnti.ElementType);
                }
                if (m_YsIcon != null)
                {
                    if (!isShow)
                    {
                        ShowHideTool.SetObjEnable(m_YsIcon.gameObject, false);
                    }
                    else
                    {
                        m_YsIcon.spriteName = iconName;
                        m_YsIcon.MakePixelPerfect();
                        ShowHideTool.SetObjEnable(m_YsIcon.gameObject, true);
                    }
                }
            }
        }

        public string VSName
        {
            get { return _VSName; }
            set { _VSName = value; }
        }

        public int SpriteType
        {
            get { return _SpriteType; }
            set { _SpriteType = value; }
        }

        public string RolePhotoUrl
        {
            set { m_LeftSprRolePhoto.URL = value; }
        }

        /// <summary>
        /// Portrait is drawn at 80 by 80 through the base helper, based on occupation, openid and
        /// icon URL.
        /// </summary>
        public void SetRolePhoto(AldaRix.GameEngine.Logic.Occupation occupation, string openid, string headIconURL)
        {
            SetHeadIconTex(m_LeftSprRolePhoto.gameObject, occupation, openid, headIconURL, 80, 80, 5);
        }

        public bool IsJoinBH
        {
            set { _IsJoinBH = value; }
        }

        /// <summary>
        /// Cast to float and written straight to the slider, with no clamping here.
        /// </summary>
        public double LifePercent
        {
            set { m_LeftHPBar.value = (float)value; }
        }

        public double MagicPercent
        {
            set { m_LeftSDBar.value = (float)value; }
        }

        public string LifeText
        {
            set
            {
            }
        }

        public string LifeTip
        {
            get { return _LifeTip; }
            set { _LifeTip = value; }
        }

        /// <summary>
        /// Writes to the first UILabel found under the SD bar.
        /// </summary>
        public string MagicText
        {
            set { m_LeftSDBar.GetComponentInChildren<UILabel>().text = value; }
        }

        public string MagicTip
        {
            get { return _MagicTip; }
            set { _MagicTip = value; }
        }

        public object ItemObject
        {
            get { return _ItemObject; }
            set { _ItemObject = value; }
        }

        public bool TeamMode
        {
            get { return _TeamMode; }
            set { _TeamMode = value; }
        }

        /// <summary>
        /// isTeam records whether the selected role has a team, as set by RoleID. isShowInfo is
        /// true while the button group sits at its 170 position after a toggle.
        /// </summary>
        public bool isTeam;
        public bool isShowInfo;

        public string StallName
        {
            get { return _StallName; }
            set { _StallName = value; }
        }
        #endregion
    }
}
