/*
 * Builds a full-screen share card for the current role and sends a screenshot of it to one of two
 * social platforms. Open loads the layout by path. InitializeComponent then binds the named
 * widgets, wires the four share buttons and the back button, and fills in name, server, level and
 * CombatForce from Global.Data. A caller then passes a ShareType to InitData or InitPanelData,
 * which picks the background image and, for some types, loads the role's 3D model next to a
 * delayed effect. Each share click checks that its platform is installed, hides the buttons,
 * captures the screen through Global.CaptureScreenUI, and in the capture callback shows the
 * buttons again and hands the image to the platform SDK. m_ShareType keeps the type from
 * InitPanelData so the WeiXinPYQ callback can choose its caption.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using Msdk;

namespace AldaRix.GameEngine
{
    public class SharePanelUILogic : SelroRel
    {
        //==关联Unity编辑器内的组件Path
        protected const string n_BtnShareQQ = "BtnShareQQ";
        protected const string n_BtnShareWeiXin = "BtnShareWeiXin";
        protected const string n_BtnShareZone = "BtnShareZone";
        protected const string n_BtnShareWeiXinPYQ = "BtnShareWeiXinPYQ";
        protected const string n_BtnBack = "BtnBack";
        protected const string n_DiMing = "DiMing";
        protected const string n_Level = "Level";
        protected const string n_Name = "Name";
        protected const string n_ZhanDouLiValue = "ZhanDouLiValue";
        protected const string n_MingCi = "MingCi";
        protected const string n_ZoneLb = "ZoneLb";
        protected const string n_FightTeamNameLb1 = "FightTeamNameLb1";
        protected const string n_FightTeamNameLb2 = "FightTeamNameLb2";
        /// <summary>
        /// Its object carries a Modal3DShow; OnUILoadFinish empties it, and InitPanelData may load
        /// the role model into it.
        /// </summary>
        protected const string n_Role3DModalRight = "Role3DModalRight";
        protected const string n_iconzhanshi = "iconzhanshi";
        protected const string n_iconfashi = "iconfashi";
        protected const string n_icongongjs = "icongongjs";
        protected const string n_iconshengds = "iconshengds";
        protected const string n_icon = "icon";
        protected const string n_SpriteLavel = "SpriteLavel";
        /// <summary>
        /// Left-hand model holder, used only by the JingJiChang case and also emptied in
        /// OnUILoadFinish.
        /// </summary>
        protected const string n_Role3DModalLeft = "Role3DModalLeft";
        protected const string n_ShowText = "ShowText";
        protected const string n_BG = "BG";
        /// <summary>
        /// InitializeComponent assigns its URL once, so it shows the same picture for every share
        /// type.
        /// </summary>
        protected const string n_QRCodeImg = "QRCodeImg";
        /// <summary>
        /// Its UIRenderQueue is the one ActiveEffectNextFrame switches on for the right-hand
        /// layouts.
        /// </summary>
        protected const string n_EffectObjRight = "EffectObjRight";
        /// <summary>
        /// Same role as the right-hand effect object, but paired with the left-hand model holder in
        /// the JingJiChang case.
        /// </summary>
        protected const string n_EffectObjLeft = "EffectObjLeft";
        //==
        protected TMButton m_BtnShareQQ;
        protected TMButton m_BtnShareWeiXin;
        protected TMButton m_BtnShareZone;
        protected TMButton m_BtnShareWeiXinPYQ;
        protected TMButton m_BtnBack;
        protected UISprite m_DiMing;
        protected UILabel m_Level;
        protected UILabel m_Name;
        protected UILabel m_ZhanDouLiValue;
        protected UILabel m_MingCi;
        protected UILabel m_ZoneLb;
        protected UILabel m_FightTeamNameLb1;
        protected UILabel m_FightTeamNameLb2;
        /// <summary>
        /// Receives the role model for the ChiSeYaoSai, LuoLanMengZhu and LuoLanChengYuan types.
        /// </summary>
        protected GameObject m_Role3DModalRight;
        protected GameObject m_iconzhanshi;
        protected GameObject m_iconfashi;
        protected GameObject m_icongongjs;
        protected GameObject m_iconshengds;
        protected GameObject m_icon;
        protected GameObject m_SpriteLavel;
        protected GameObject m_Role3DModalLeft;
        protected ShowNetImage m_ShowText;
        /// <summary>
        /// InitPanelData sets its URL to the ShareUI folder plus the background name chosen for the
        /// type.
        /// </summary>
        protected ShowNetImage m_BG;
        protected ShowNetImage m_QRCodeImg;
        protected GameObject m_EffectObjRight;
        protected GameObject m_EffectObjLeft;

        /// <summary>
        /// Written at the start of InitPanelData and read only inside the WeiXinPYQ capture
        /// callback; until InitPanelData runs it holds the enum's default value.
        /// </summary>
        private ShareType m_ShareType;

        //===================================================

        //该窗口的UI编辑器中路径名称
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_SharePanel;
        }

        //UI的层次
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_Parent;
        }

        //打开窗口
        public override void Open()
        {
            m_bIsFullScreenUI = true;
            // An already open panel is closed before base.Open, so the layout is loaded and the
            // widgets are bound again from scratch rather than reused.
            if (isOpen())
            {
                Close();
            }
            base.Open();
            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_SHAREPANELUI_PATH);
            OpenForm();
        }

        //关闭窗口
        public override void Close()
        {
            base.Close();
        }

        //编辑器组件初始化
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_BtnShareQQ = GetTMButton(n_BtnShareQQ);
            m_BtnShareWeiXin = GetTMButton(n_BtnShareWeiXin);
            m_BtnShareZone = GetTMButton(n_BtnShareZone);
            m_BtnShareWeiXinPYQ = GetTMButton(n_BtnShareWeiXinPYQ);
            m_BtnBack = GetTMButton(n_BtnBack);
            m_DiMing = GetSprite(n_DiMing);
            m_Level = GetLabel(n_Level);
            m_Name = GetLabel(n_Name);
            m_ZhanDouLiValue = GetLabel(n_ZhanDouLiValue);
            m_MingCi = GetLabel(n_MingCi);
            m_ZoneLb = GetLabel(n_ZoneLb);
            m_FightTeamNameLb1 = GetLabel(n_FightTeamNameLb1);
            m_FightTeamNameLb2 = GetLabel(n_FightTeamNameLb2);
            m_Role3DModalRight = GetGameObject(n_Role3DModalRight);
            m_iconzhanshi = GetGameObject(n_iconzhanshi);
            m_iconfashi = GetGameObject(n_iconfashi);
            m_icongongjs = GetGameObject(n_icongongjs);
            m_iconshengds = GetGameObject(n_iconshengds);
            m_icon = GetGameObject(n_icon);
            m_SpriteLavel = GetGameObject(n_SpriteLavel);
            m_Role3DModalLeft = GetGameObject(n_Role3DModalLeft);
            m_ShowText = GetNetImage(n_ShowText);
            m_BG = GetNetImage(n_BG);
            m_QRCodeImg = GetNetImage(n_QRCodeImg);
            m_EffectObjRight = GetGameObject(n_EffectObjRight);
            m_EffectObjLeft = GetGameObject(n_EffectObjLeft);

            m_BtnShareQQ.MouseLeftButtonUp = OnBtnShareQQClick;
            m_BtnShareWeiXin.MouseLeftButtonUp = OnBtnShareWeiXinClick;
            m_BtnShareZone.MouseLeftButtonUp = OnBtnShareZoneClick;
            m_BtnShareWeiXinPYQ.MouseLeftButtonUp = OnBtnShareWeiXinPYQClick;
            m_BtnBack.MouseLeftButtonUp = go => {
                Close();
            };

            // 初始化数据
            m_Name.text = Global.Data.roleData.RoleName;
            m_ZoneLb.text = Global.Data.ServerData.LastServer.strServerName;
            m_Level.text = Global.Data.roleData.UiLevel;
            m_ZhanDouLiValue.text = Global.Data.roleData.CombatForce.ToString();
            m_QRCodeImg.URL = "NetImages/GameRes/MU2Images/ShareUI/QRCode.png";
            ShareBtnClickHideObjHandle(true);
        }

        /// <summary>
        /// UI Load 完成后的回调方法
        /// </summary>
        /// <param name="bSuccess">是否Load成功</param>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            //清理掉模型（避免打开多次）
            m_Role3DModalLeft.GetComponent<Modal3DShow>().ClearAllChildren();
            // Both holders are emptied, whichever one InitPanelData will use next, so a model from
            // an earlier opening does not remain alongside a new one.
            m_Role3DModalRight.GetComponent<Modal3DShow>().ClearAllChildren();
        }

        /// <summary>
        /// 初始化分享面板数据
        /// </summary>
        /// <param name="type">分享类型</param>
        /// <param name="rank">排名</param>
        public void InitData(ShareType type, int rank)
        {
            // Forwards the rank as text; for example rank 3 becomes "3", which only the
            // JingJiChang case writes into m_MingCi.
            InitPanelData(type, rank.ToString());
        }

        /// <summary>
        /// 激活特效
        /// </summary>
        private IEnumerator ActiveEffectNextFrame(UIRenderQueue renderQueue)
        {
            // The effect is switched on only after three end-of-frame waits. InitPanelData starts
            // this coroutine on aTmUIPanel just before it calls LoadRoleRes, so the effect appears
            // a few frames after the model load begins.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            renderQueue.ShowEffect = true;
        }

        /// <summary>
        /// 初始化分享面板数据
        /// </summary>
        /// <param name="type">分享类型</param>
        /// <param name="data">数据</param>
        public void InitPanelData(ShareType type, string data)
        {
            // Stored before the switch and the early return below, so a later WeiXinPYQ share
            // always sees the type passed last.
            m_ShareType = type;
            // Set only by the cases that pick a background; when it stays empty, nothing is
            // appended to the folder path used for m_BG.
            string bgName = string.Empty;

            GameObject modal3D = null; //分享3D模型 

            // Stays null for the types without an effect; with either this or modal3D null, the 3D
            // section below returns before it does anything.
            UIRenderQueue renderObj = null;

            // Only the ChiSeYaoSai, JingJiChang, LuoLanMengZhu and LuoLanChengYuan cases pick a
            // background, a model holder and an effect; every other case leaves modal3D null, and
            // no model or effect is then shown.
            switch (type)
            {
                case ShareType.ShareType_BingHuoZhanGe:
                {
                    break;
                }
                // Right-hand layout: right model holder and right effect, and no label text is
                // set.
                case ShareType.ShareType_ChiSeYaoSai:
                {
                    bgName = "FenXiang_ChiSe.png";
                    modal3D = m_Role3DModalRight;
                    renderObj = m_EffectObjRight.GetComponent<UIRenderQueue>();
                    break;
                }
                // The only case that treats data as a rank. It writes the rank into m_MingCi and
                // activates the parent of the CombatForce label, so that whole group becomes
                // visible; it uses the left holder and left effect.
                case ShareType.ShareType_JingJiChang:
                {
                    bgName = "FenXiang_JinJiChang.png";
                    modal3D = m_Role3DModalLeft;
                    m_MingCi.text = data;
                    m_ZhanDouLiValue.transform.parent.gameObject.SetActive(true);
                    renderObj = m_EffectObjLeft.GetComponent<UIRenderQueue>();
                    break;
                }
                case ShareType.ShareType_LevelRank:
                {
                    break;
                }
                case ShareType.ShareType_QinPengBang:
                {
                    //亲朋穿越暂时屏蔽
                    break;
                }
                case ShareType.ShareType_TieXueLuJing:
                {
                    break;
                }
                case ShareType.ShareType_ZhanLiRank:
                {
                    break;
                }
                // data fills the localized format string and goes into team label 1; for example,
                // data "X" replaces the string's {0} with X.
                case ShareType.ShareType_LuoLanMengZhu:
                {
                    bgName = "FenXiang_ChengZhu.png";
                    modal3D = m_Role3DModalRight;
                    m_FightTeamNameLb1.text = string.Format(Localization.Get("STR_SUOSHUZHANMENG6701"), data); 
                    renderObj = m_EffectObjRight.GetComponent<UIRenderQueue>();
                    break;
                }
                // Same format string as LuoLanMengZhu, but the result goes into team label 2, and
                // the right-hand holder and effect are used.
                case ShareType.ShareType_LuoLanChengYuan:
                {
                    bgName = "FenXiang_QunZhong.png";
                    modal3D=m_Role3DModalRight;
                    m_FightTeamNameLb2.text = string.Format(Localization.Get("STR_SUOSHUZHANMENG6701"), data);
                        renderObj = m_EffectObjRight.GetComponent<UIRenderQueue>();
                    break;
                }
                case ShareType.ShareType_MengZhan:
                {
                   
                    break;
                }
            }

            // Assigned for every type, before the 3D section can return early.
            m_BG.URL = "NetImages/GameRes/MU2Images/ShareUI/" + bgName;
            #region 3d
            // Types without a model holder or an effect stop here with only the background
            // changed.
            if (modal3D == null || renderObj == null)
            {
                return;
            }
            Modal3DShow show3d = modal3D.GetComponent<Modal3DShow>();
            //克隆角色模型
            Vector3 headBornPos = Vector3.zero;
            Vector3 bodyBornPos = Vector3.zero;
            // Stays 0, and is passed to LoadRoleRes as 0, when no fashion wing is set or the level
            // key below is absent.
            int luolanWingID = 0;
            // Only a positive value leads to the level lookup.
            int useWing = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.FashionWingsID); //是否装备了洛兰神翅
            if (useWing > 0)
            {
                // Used as a key into RoleCommonUseIntPamams; the value stored under it is passed
                // to GetLuolanFashionWingID as a level.
                int luolanWingIndex = 26; //洛兰神翅升级标识
                // A missing key leaves luolanWingID at 0, so the indexer below is never reached
                // for an absent entry.
                if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey(luolanWingIndex))
                {
                    int luolanWingLevel = Global.Data.roleData.RoleCommonUseIntPamams[luolanWingIndex];
                    luolanWingID = Global.GetLuolanFashionWingID(luolanWingLevel);
                }
            }
            {
                // The effect coroutine starts before the model load; renderObj is non-null here
                // because of the check above.
                aTmUIPanel.StartCoroutine(ActiveEffectNextFrame(renderObj));
                // Draws the role into show3d from Global.Data: occupation, sex, name, goods, pet,
                // wing, shield, equip parts, surfaces and the wing ID computed above, with 1.5f as
                // a further argument.
                UIHelper.LoadRoleRes(show3d, Global.Data.roleData.Occupation,
                                     Global.Data.roleData.RoleSex, Global.Data.RoleName,
                                     Global.Data.roleData.GoodsDataList, Global.Data.equipPet,
                                     Global.Data.roleData.MyWingData,
                                     Global.Data.RoleID, Global.Data.roleData.MyShieldData,
                                     Global.Data.roleData.RoleEquipPartDataDic, 1.5f,
                                     luolanWingID, Global.Data.roleData.MoHunFireProperty,
                                     Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.HunQiSuit),
                                     null, Global.Data.roleData.surfaceList, null);

            }
            #endregion

        }

        /// <summary>
        /// 分享QQ
        /// </summary>
        private void OnBtnShareQQClick(GameObject go)
        {
            //检查QQ是否安装
            bool bHasInstalledQQ = WGPlatform.Instance.WGIsPlatformInstalled(ePlatform.ePlatform_QQ);
            // Returns before any button is hidden, so a missing QQ install leaves the panel
            // exactly as it was.
            if (!bHasInstalledQQ)
            {
                // 提示未安装QQ
                Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"), 0,
                                              MainHintLogic.HintIconType.Goods);
                return;
            }
            //隐藏屏蔽按钮及玩家已发送的分享按钮状态
            ShareBtnClickHideObjHandle(false);
            // 检查分享图片文件是否存在
            if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
            {
                // The buttons were hidden just above, so this early exit shows them again before
                // the hint.
                ShareBtnClickHideObjHandle(true);
                Super.HintMainText(
                    Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"), 
                    0, MainHintLogic.HintIconType.Goods);
                return;
            }

            // 分享Image名
            string imgName = "share.png";
            // 截图
            Global.CaptureScreenUI(aTmUIPanel, null, (e, f) =>
            {
                // Runs once the capture has finished, so the buttons hidden for the screenshot
                // come back here.
                ShareBtnClickHideObjHandle(true);
                // The path below joins ShareImgFilePath and imgName with exactly one slash: "a/b"
                // and "a/b/" both give "a/b/share.png", the same folder and name that were handed
                // to CaptureScreenUI.
                ShareManager.shareImgType = global::ShareManager.ShareBigImageType.QQFriend;
                //用图片链接分享
                string imgFilePath = ShareManager.ShareImgFilePath
                    + (ShareManager.ShareImgFilePath.EndsWith("/") ? string.Empty : "/") + imgName;
                //分享图片
                WGPlatformUnity.MsdkAndroidQQShareImage(eQQScene.QQScene_Session, imgFilePath);
            } , imgName, ShareManager.ShareImgFilePath);
        }

        /// <summary>
        /// 分享微信好友
        /// </summary>
        private void OnBtnShareWeiXinClick(GameObject go)
        {
            //检查微信是否安装
            bool bHasInstalWX = WGPlatform.Instance.WGIsPlatformInstalled(ePlatform.ePlatform_Weixin);
            // Same install check as the QQ share, but against the Weixin platform.
            if (!bHasInstalWX)
            {
                // 提示未安装微信
                Super.HintMainText(
                    Localization.Get("STR_WEIANZHUANGWEIXIN5671"),
                    0, MainHintLogic.HintIconType.Goods);
                return;
            }
            //隐藏屏蔽按钮及玩家已发送的分享按钮状态
            ShareBtnClickHideObjHandle(false);
            // 截图
            Global.CaptureScreenUI(aTmUIPanel, null, (e, f) =>
            {
                // The callback's second argument f goes straight to MsdkShareImageToFriend, with
                // an empty second argument.
                ShareBtnClickHideObjHandle(true);
                ShareManager.shareImgType = global::ShareManager.ShareBigImageType.WXFriend;
                WGPlatformUnity.MsdkShareImageToFriend(f, string.Empty);
            } , 
                "localImg4Share.png", string.Empty);
        }

        /// <summary>
        /// 分享QQ空间
        /// </summary>
        private void OnBtnShareZoneClick(GameObject go)
        {
            //检查QQ是否安装
            bool bHasInstalledQQ = WGPlatform.Instance.WGIsPlatformInstalled(ePlatform.ePlatform_QQ);
            if (!bHasInstalledQQ)
            {
                // 提示未安装QQ
                Super.HintMainText(
                    Localization.Get("STR_WEIANZHUANGSHOU5669"), 
                    0, MainHintLogic.HintIconType.Goods);
                return;
            }
            //隐藏屏蔽按钮及玩家已发送的分享按钮状态
            ShareBtnClickHideObjHandle(false);
            // 检查分享图片文件是否存在
            if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
            {
                // Here the hint is shown before the buttons are restored; both steps still happen
                // before the return.
                Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"),
                    0, MainHintLogic.HintIconType.Goods);
                ShareBtnClickHideObjHandle(true);
                return;
            }
            // 分享Image名
            string imgName = "share.png";
            // 截图
            Global.CaptureScreenUI(aTmUIPanel, null, (e, f) =>
            {
                // Same flow as the QQ friend share; only the recorded kind, QQZone, and the scene,
                // QQScene_QZone, differ.
                ShareBtnClickHideObjHandle(true);
                ShareManager.shareImgType = global::ShareManager.ShareBigImageType.QQZone;
                string imgFilePath = ShareManager.ShareImgFilePath
                    + (ShareManager.ShareImgFilePath.EndsWith("/") ? string.Empty : "/") + imgName;
                WGPlatformUnity.MsdkAndroidQQShareImage(eQQScene.QQScene_QZone, imgFilePath);
            }, imgName, ShareManager.ShareImgFilePath);
        }

        /// <summary>
        /// 分享微信朋友圈
        /// </summary>
        private void OnBtnShareWeiXinPYQClick(GameObject go)
        {
            //检查微信是否安装
            bool bHasInstalWX = WGPlatform.Instance.WGIsPlatformInstalled(ePlatform.ePlatform_Weixin);
            if (!bHasInstalWX)
            {
                // 提示未安装微信
                Super.HintMainText(
                    Localization.Get("STR_WEIANZHUANGWEIXIN5671"), 
                    0, MainHintLogic.HintIconType.Goods);
                return;
            }
            //隐藏屏蔽按钮及玩家已发送的分享按钮状态
            ShareBtnClickHideObjHandle(false);
            // 截图
            Global.CaptureScreenUI(aTmUIPanel, null, 
                (e, f) =>
                {
                    ShareBtnClickHideObjHandle(true);
                    ShareManager.shareImgType = global::ShareManager.ShareBigImageType.WXZone;
                    // The caption depends on the type last passed to InitPanelData: BingHuoZhanGe
                    // and TieXueLuJing get a localized text, and every other type gets an empty
                    // string.
                    switch (m_ShareType)
                    {
                        case ShareType.ShareType_BingHuoZhanGe:
                        case ShareType.ShareType_TieXueLuJing:
                        {
                            WGPlatformUnity.MsdkShareImage(
                                f,
                                Localization.Get("STR_BUFULAIZHAN6702"));
                            break;
                        }
                        default:
                        {
                            WGPlatformUnity.MsdkShareImage(f, string.Empty);
                            break;
                        }
                    }
                },
                "localImg4Share.png", string.Empty);
        }

        /// <summary>
        /// 分享按钮点击后隐藏按钮方法
        /// </summary>
        /// <param name="active">激活Status.</param>
        private void ShareBtnClickHideObjHandle(bool active = false)
        {
            // Only the button pair for the platform reported by PlatSDKMgr is toggled; on any
            // other platform value both pairs keep their state, while the back button is toggled
            // in every case.
            ePlatform openPlatForm = PlatSDKMgr.MsdkPlatform;
            switch (openPlatForm)
            {
                case ePlatform.ePlatform_QQ:
                {
                    m_BtnShareQQ.gameObject.SetActive(active);
                    m_BtnShareZone.gameObject.SetActive(active);
                    break;
                }
                case ePlatform.ePlatform_Weixin:
                {
                    m_BtnShareWeiXin.gameObject.SetActive(active);
                    m_BtnShareWeiXinPYQ.gameObject.SetActive(active);
                    break;
                }
            }
            m_BtnBack.gameObject.SetActive(active);
        }

        #region piblic Method

        /// <summary>
        /// 设置面板分享按钮可否使用
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        public void ShareBtnEnable(bool enable)
        {
            // Only the WeiXinPYQ button's isEnabled is changed; the other share buttons and the
            // back button are not touched.
            m_BtnShareWeiXinPYQ.isEnabled = enable;
        }
        #endregion

    }
}
