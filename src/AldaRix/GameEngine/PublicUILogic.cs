/*
 * Drives the shared top bar that sits over full-screen windows. It shows the role's currency
 * balances, plus one extra currency picked by CostType, a title texture and a close button. Open
 * loads the prefab, and InitializeComponent binds the widgets by child name and then calls Show.
 * Show sets CostType, which fills every label through setHuoBi. ClosePublic notifies the window
 * recorded as open and the left-side shared UI, optionally plays the tweens in reverse, and then
 * runs FinishCallBack before Close. Other code reaches the live instance through
 * GameUIFrameLogic's m_iPublicUILogic, which Close resets to null.
 */
using AldaRix.UIEngine;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// 通用UI
    /// </summary>
    public class PublicUILogic : SelroRel {

        /// <summary>
        /// These constants are the child object names that InitializeComponent looks up, so each
        /// must match a name in the loaded prefab exactly.
        /// </summary>
        private const string Close_Button = "Close_Button";                             //关闭Button
        private const string YuanBao_Label = "YuanBao_Label";                           //元宝Label
        private const string BangDingYuanBao_Label = "BangDingYuanBao_Label";           //绑定元宝Label
        private const string JinBi_Label = "JinBi_Label";                               //金币Label
        private const string BangDingJinBi_Label = "BangDingJinBi_Label";               //绑定金币Label
        private const string XiaoHaoHuoBi_Label = "XiaoHaoHuoBi_Label";                 //消耗货币Label
        private const string Title_Tex = "Title_Tex";                                   //标题头Texture

        private const string TopUI = "TopUI";                                           //上UI
        private const string YuanBaoEffect = "YuanBaoEffect";                           //元宝特效
        private const string BangDingYuanBaoEffect = "BangDingYuanBaoEffect";           //绑定元宝特效
        private const string JinBiEffect = "JinBiEffect";                               //金币特效
        private const string BangDingJinBiEffect = "BangDingJinBiEffect";               //绑定金币特效
        private const string XiaoHaoHuoBiEffect = "XiaoHaoHuoBiEffect";                 //消耗货币特效

        private const string YuanBao = "YuanBao";                                       //元宝
        private const string BangDingYuanBao = "BangDingYuanBao";                       //绑定元宝
        /// <summary>
        /// Unlike its neighbours, the lookup value differs from the constant's name, so the coin
        /// object is found under "Gold".
        /// </summary>
        private const string JinBi = "Gold";                                          //金币
        private const string BangDingJinBi = "BangDingJinBi";                           //绑定金币
        private const string XiaoHaoHuoBi = "XiaoHaoHuoBi";                             //消耗货币
        private const string HuoBiTongYongnew = "HuoBiTongYongnew";                     //货币通用

        #region PublicUI实例
        /// <summary>
        /// Invoked once and then nulled by FinishCallBack. Close also nulls it, so a caller must
        /// set it again after every Open.
        /// </summary>
        public System.Action OnActionFinishCallBack;                                        //动画播放完成回调
        /// <summary>
        /// One-shot like the finish callback, but Close does not clear it; only FinishCallBack runs
        /// and resets it.
        /// </summary>
        public System.Action OnClose;                                                       //界面关闭回调
        private TMButton m_Close_Button;                                                    //关闭
                                                                                            //顶部通用
        private UILabel m_YuanBao_Label;                                                    //元宝
        private UILabel m_BangDingYuanBao_Label;                                            //绑定元宝
        private UILabel m_JinBi_Label;                                                      //金币
        private UILabel m_BangDingJinBi_Label;                                              //绑定金币
        private UILabel m_XiaoHaoHuoBi_Label;                                               //消耗货币
        private UITexture m_Title_Tex;                                                      //标题
                                                                                            //特效
        private GameObject m_TopUI;                                                         //顶部UI
        private GameObject m_YuanBaoEffect;                                                 //元宝特效
        private GameObject m_BangDingYuanBaoEffect;                                         //绑定元宝特效
        private GameObject m_JinBiEffect;                                                   //金币特效
        private GameObject m_BangDingJinBiEffect;                                           //绑定金币特效
        private GameObject m_XiaoHaoHuoBiEffect;                                            //消耗货币特效
                                                                                            //点击事件
        private GameObject m_YuanBao;
        private GameObject m_BangDingYuanBao;
        private GameObject m_JinBi;
        private GameObject m_BangDingJinBi;
        private GameObject m_XiaoHaoHuoBi;
        private GameObject m_HuoBiTongYongnew;
        //动画

        TweenPosition m_TweenPosition;
        /// <summary>
        /// Disabled during initialization, enabled in Show when isUseTween is set, and played in
        /// reverse by ClosePublic to animate the bar out.
        /// </summary>
        AutomaticResetTweenToBeginning m_ARTTB;
        UISprite m_XiaoHaoHuoBiUISprite;
        /// <summary>
        /// Read by both Show and ClosePublic. When false, the tweens are snapped to their end and
        /// closing happens at once with no animation.
        /// </summary>
        public bool isUseTween = true;                                                      //是否使用动画
        /// <summary>
        /// Read by LoadTitle; an empty name means no title texture is requested.
        /// </summary>
        public string TitleTexName = string.Empty;                                          //标题头名称
        Texture TitleTex;                                                                   //标题头Texture
        private CostType _CostType;
        /// <summary>
        /// 类型
        /// </summary>
        public CostType CostType
        {
            get
            {
                return _CostType;
            }
            set
            {
                // Every assignment rebuilds all the labels through setHuoBi with valueNum 0, so a
                // XunBaoJiFen amount reads 0 until setHuoBi is called again with the real value.
                _CostType = value;
                setHuoBi(0);
            }
        }

        //UI标签控制
        private UIRenderQueue m_YuanBaoUIRenderQueue;
        private UIRenderQueue m_BangDingYuanBaoUIRenderQueue;
        private UIRenderQueue m_JinBiUIRenderQueue;
        private UIRenderQueue m_BangDingJinBiUIRenderQueue;
        private UIRenderQueue m_XiaoHaoHuoBiUIRenderQueue;

        //有英文版本的标题头
        private HashSet<string> titelTexSet = new HashSet<string> { "HuoDong", "JiaoYiHang", "JiNeng", "JingJiChang" };

        /// <summary>
        /// Each label wrapper returns "0" and ignores writes while its widget is unbound, so
        /// setHuoBi works before binding or after a failed lookup.
        /// </summary>
        private string YuanBaoLabel
        {
            get
            {
                if (m_YuanBao_Label != null)
                {
                    return m_YuanBao_Label.text;
                }
                return "0";
            }
            set
            {
                if (m_YuanBao_Label != null)
                {
                    m_YuanBao_Label.text = value;
                }
            }
        }
        private string BangDingYuanBaoLabel
        {
            get
            {
                if (m_BangDingYuanBao_Label != null)
                {
                    return m_BangDingYuanBao_Label.text;
                }
                return "0";
            }
            set
            {
                if (m_BangDingYuanBao_Label != null)
                {
                    m_BangDingYuanBao_Label.text = value;
                }
            }
        }
        private string JinBiLabel
        {
            get
            {
                if (m_JinBi_Label != null)
                {
                    return m_JinBi_Label.text;
                }
                return "0";
            }
            set
            {
                if (m_JinBi_Label != null)
                {
                    m_JinBi_Label.text = value;
                }
            }
        }
        private string BangDingJinBiLabel
        {
            get
            {
                if (m_BangDingJinBi_Label != null)
                {
                    return m_BangDingJinBi_Label.text;
                }
                return "0";
            }
            set
            {
                if (m_BangDingJinBi_Label != null)
                {
                    m_BangDingJinBi_Label.text = value;
                }
            }
        }
        /// <summary>
        /// Swaps the extra-currency icon by sprite name. MakePixelPerfect then resizes the widget
        /// to the new sprite, since the icons need not share a size.
        /// </summary>
        private string XiaoHaoHuoBiStr
        {
            get
            {
                if (m_XiaoHaoHuoBiUISprite != null)
                {
                    return m_XiaoHaoHuoBiUISprite.spriteName;
                }
                return "0";
            }
            set
            {
                if (m_XiaoHaoHuoBiUISprite != null)
                {
                    m_XiaoHaoHuoBiUISprite.spriteName = value;
                    m_XiaoHaoHuoBiUISprite.MakePixelPerfect();
                }

            }
        }
        private string XiaoHaoHuoBiLabel
        {
            get
            {
                if (m_XiaoHaoHuoBi_Label != null)
                {
                    return m_XiaoHaoHuoBi_Label.text;
                }
                return "0";
            }
            set
            {
                if (m_XiaoHaoHuoBi_Label != null)
                {
                    m_XiaoHaoHuoBi_Label.text = value;
                }
            }
        }
        #endregion

        #region  extend from ISelroRel

        /// <summary>
        /// UI窗口类型
        /// </summary>
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_PublicUI;
        }

        /// <summary>
        /// UI窗口层级
        /// </summary>
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        /// <summary>
        /// 打开UI
        /// </summary>
        public override void Open()
        {
            // Reopening an open bar closes it first. This drops the finish callback and cached
            // components, and also nulls the global m_iPublicUILogic reference.
            if (isOpen())
            {
                Close();
            }
            base.Open();
            LoadUIByPath(UIConst.UI_PUBLIC_PATH);
            OpenForm();
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public override void Close()
        {
            // Close drops the title texture, the finish callback, the tween helper, the icon
            // sprite and the effect render queues. The labels and the button are not cleared; they
            // are rebound when the UI is initialized again.
            TitleTex = null;
            OnActionFinishCallBack = null;
            m_ARTTB = null;
            m_XiaoHaoHuoBiUISprite = null;
            m_YuanBaoUIRenderQueue = null;
            m_BangDingYuanBaoUIRenderQueue = null;
            m_JinBiUIRenderQueue = null;
            m_BangDingJinBiUIRenderQueue = null;
            m_XiaoHaoHuoBiUIRenderQueue = null;
            base.Close();

            // After this, ShowOrHideClose and other users of the global reference see no open bar.
            GameUIFrameLogic.GetInstance().m_iPublicUILogic = null;
            // The window type recorded as open is passed to TMUITool.UI with false, unless that
            // type is E_UIWindows_Unknown.
            if (TMUITool.GetCurOpenWindowType() != E_UIWindows_Type.E_UIWindows_Unknown)
            {
                TMUITool.UI(TMUITool.GetCurOpenWindowType(), false);
            }
        }

        /// <summary>
        /// UI初始化
        /// </summary>
        /// <param name="bSuccess">布尔 true = 成功  false = 失败</param>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            //获取上面的Button
            m_Close_Button = GetTMButton(Close_Button);
            m_Title_Tex = GetUITexture(Title_Tex);

            //动画
            if (aTmUIPanel != null)
            {
                m_ARTTB = aTmUIPanel.transform.GetComponent<AutomaticResetTweenToBeginning>();
            }
            if (m_ARTTB != null)
            {
                m_ARTTB.enabled = false;
            }
            m_TopUI = GetGameObject(TopUI);
            if (m_TopUI != null)
            {
                m_TweenPosition = m_TopUI.GetComponent<TweenPosition>();
            }
            if (m_Close_Button != null)
            {
                m_Close_Button.MouseLeftButtonUp = (GameObject obj) => OnClickClose(obj);
            }
            m_YuanBao_Label = GetLabel(YuanBao_Label);
            m_BangDingYuanBao_Label = GetLabel(BangDingYuanBao_Label);
            m_JinBi_Label = GetLabel(JinBi_Label);
            m_BangDingJinBi_Label = GetLabel(BangDingJinBi_Label);
            m_XiaoHaoHuoBi_Label = GetLabel(XiaoHaoHuoBi_Label);

            m_YuanBaoEffect = GetGameObject(YuanBaoEffect);
            if (m_YuanBaoEffect != null)
            {
                m_YuanBaoUIRenderQueue = m_YuanBaoEffect.GetComponent<UIRenderQueue>();
            }

            m_BangDingYuanBaoEffect = GetGameObject(BangDingYuanBaoEffect);
            if (m_BangDingYuanBaoEffect != null)
            {
                m_BangDingYuanBaoUIRenderQueue = m_BangDingYuanBaoEffect.GetComponent<UIRenderQueue>();
            }

            m_JinBiEffect = GetGameObject(JinBiEffect);
            if (m_JinBiEffect != null)
            {
                m_JinBiUIRenderQueue = m_JinBiEffect.GetComponent<UIRenderQueue>();
            }

            m_BangDingJinBiEffect = GetGameObject(BangDingJinBiEffect);
            if (m_BangDingJinBiEffect != null)
            {
                m_BangDingJinBiUIRenderQueue = m_BangDingJinBiEffect.GetComponent<UIRenderQueue>();
            }

            m_XiaoHaoHuoBiEffect = GetGameObject(XiaoHaoHuoBiEffect);
            if (m_XiaoHaoHuoBiEffect != null)
            {
                m_XiaoHaoHuoBiUIRenderQueue = m_XiaoHaoHuoBiEffect.GetComponent<UIRenderQueue>();
            }

            m_YuanBao = GetGameObject(YuanBao);
            m_BangDingYuanBao = GetGameObject(BangDingYuanBao);
            m_JinBi = GetGameObject(JinBi);
            m_BangDingJinBi = GetGameObject(BangDingJinBi);
            m_XiaoHaoHuoBi = GetGameObject(XiaoHaoHuoBi);
            m_HuoBiTongYongnew = GetGameObject(HuoBiTongYongnew);
            if (m_YuanBao != null)
            {
                UIEventListener.Get(m_YuanBao.gameObject).onClick = ShowChongZhiUI;
            }
            if (m_XiaoHaoHuoBi != null)
            {
                m_XiaoHaoHuoBiUISprite = m_XiaoHaoHuoBi.GetComponent<UISprite>();
            }
            Show();
        }

        /// <summary>
        /// 设置界面显示
        /// </summary>
        void Show()
        {
            //更新类型
            CostType = CostType.RongLianZhi;
            //动画处理
            if (m_TweenPosition != null)
            {
                // Removes finish handlers added by an earlier ClosePublic, so a finished tween on
                // the reopened bar cannot rerun FinishCallBack and Close.
                m_TweenPosition.onFinished.Clear();
            }
            // The two branches leave m_ARTTB enabled or disabled to match isUseTween, which
            // ClosePublic reads again when choosing how to close.
            if (isUseTween)
            {
                if (m_ARTTB != null)
                {
                    m_ARTTB.enabled = true;
                    m_ARTTB.SetAllTweenRest();
                }
            }
            else
            {
                if (m_ARTTB != null)
                {
                    m_ARTTB.enabled = false;
                    m_ARTTB.SetAllTweenResetToEnd();
                }
            }
        }

        /// <summary>
        /// 加载标题头
        /// </summary>
        void LoadTitleTex(string path, Object res)
        {
            // Used as the LoadResource callback from LoadTitle. A null result, or one that is not
            // a Texture, leaves the current title unchanged.
            if (res == null)
            {
                return;
            }
            Texture tex = res as Texture;
            if (tex == null)
            {
                return;
            }
            TitleTex = tex;
            if (TitleTex != null)
            {
                m_Title_Tex.mainTexture = TitleTex;
                // Resizes the title widget to the loaded texture's own size.
                m_Title_Tex.MakePixelPerfect();
            }
        }

        //点击事件
        void OnClickClose(GameObject _obj)
        {
            // The close button goes through ClosePublic, so a click gets the same notify, animate
            // and close sequence as a call from code.
            ClosePublic();
        }

        /// <summary>
        /// ClosePublic takes one of two routes. With tweens, it notifies listeners, then either
        /// defers closing to the tween's end or closes at once when there is no tween helper.
        /// Without tweens, it runs FinishCallBack and Close directly.
        /// </summary>
        internal void ClosePublic()
        {
            if (isUseTween)
            {
                //通知事件通知 界面关掉
                SelroRel uiObjectById = GameUIFrameLogic.GetInstance().GetUIInstanceByType(TMUITool.GetCurOpenWindowType());
                // Only a window that is still open is told, and it receives its own window type as
                // the argument.
                if (uiObjectById != null && uiObjectById.isOpen())
                {
                    if (uiObjectById.CloseByPublicUIDelegate != null)
                    {
                        uiObjectById.CloseByPublicUIDelegate(TMUITool.GetCurOpenWindowType());
                    }
                }
                // The left-side shared UI is told too, but it receives E_UIWindows_PublicUI as the
                // type.
                if (GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic.bIsOpen)
                {
                    if (GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic.CloseByPublicUIDelegate != null)
                    {
                        GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic.CloseByPublicUIDelegate(E_UIWindows_Type.E_UIWindows_PublicUI);
                    }
                }

                if (m_TweenPosition != null)
                {
                    // Closing is deferred until the top bar's position tween finishes. The handler
                    // then runs FinishCallBack followed by Close.
                    m_TweenPosition.SetOnFinished(delegate() 
                    {
                        FinishCallBack();
                        Close();
                    });
                }
                if (m_ARTTB != null)
                {
                    // Playing every tween backwards is what eventually fires the finish handler
                    // registered just above.
                    m_ARTTB.SetAllTweenPlayReverse();
                }
                else
                {
                    // In this path, and in the tween path above, FinishCallBack runs before Close,
                    // as in the no-tween branch below, since Close clears OnActionFinishCallBack.
                    FinishCallBack();
                    Close();
                }
            }
            else
            {
                // Tweens are off, so the bar closes immediately, in the same callback-then-close
                // order.
                FinishCallBack();
                Close();
            }
        }

        /// <summary>
        /// Runs three one-shot steps in order: the animation-finish callback, closing the left-side
        /// shared UI, and the OnClose callback. Because each callback is nulled after use, a second
        /// call does not repeat them.
        /// </summary>
        internal void FinishCallBack()
        {
            //动画完成回调
            if (OnActionFinishCallBack != null)
            {
                OnActionFinishCallBack();
            }
            OnActionFinishCallBack = null;

            //关闭左侧通用界面
            if (GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic.bIsOpen)
            {
                // Closes the left-side UI and then clears its global reference, so the bIsOpen
                // checks elsewhere stop finding it.
                GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic.Close();
                GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic = null;
            }

            //关闭回调
            if (OnClose != null)
            {
                OnClose();
                OnClose = null;
            }
        }
        /// <summary>
        /// 刷新显示
        /// </summary>
        public void RefreshUI()
        {
            // Reruns only the load-finish step, which reloads the title and reapplies panel
            // depths. It does not refresh the currency labels; setHuoBi does that.
            OnUILoadFinish(true);
        }

        public void LoadTitle()
        {
            // Example: with Localization.language equal to "English" and TitleTexName "JiNeng",
            // the path is UI_TITLE_PATH + "English/JiNeng". A name outside titelTexSet, or any
            // other language, loads UI_TITLE_PATH + name.
            if (!string.IsNullOrEmpty(TitleTexName))
            {
                if (Localization.language == "English" && titelTexSet.Contains(TitleTexName))
                {
                    UIManage.GetInstance().LoadResource(UIConst.UI_TITLE_PATH + "English/" + TitleTexName, LoadTitleTex);
                    return;
                }
                UIManage.GetInstance().LoadResource(UIConst.UI_TITLE_PATH + TitleTexName, LoadTitleTex);
            }
        }
        /// <summary>
        /// UI窗口加载完成
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            // The bSuccess argument is not read here; RefreshUI always passes true.
            LoadTitle();

            WindowDepth = 2999;
            // The top panel gets depth 9998 and the currency panel 9999, so with NGUI panel depths
            // the currency panel draws above the rest of the bar.
            m_TopUI.GetComponent<UIPanel>().depth = 9998;
            m_HuoBiTongYongnew.GetComponent<UIPanel>().depth = 9999;
        }
        #endregion

        /// <summary>
        /// 设置元宝 绑定元宝 金币 绑定金币 显示
        /// </summary>
        public void setHuoBi(int valueNum = 0)
        {
            // Balances are read fresh from the role data on every call. Money1 goes to the
            // bound-coin label, YinLiang to the coin label, Gold to the bound-ingot label and
            // UserMoney to the ingot label.
            long JinBiNum = Logic.Global.Data.roleData.Money1;
            long YinLiangNum = Logic.Global.Data.roleData.YinLiang;
            int BangDingNum = Logic.Global.Data.roleData.Gold;
            int YuanBaoNum = Logic.Global.Data.roleData.UserMoney;
            YuanBaoLabel = YuanBaoNum.ToString();
            BangDingYuanBaoLabel = BangDingNum.ToString();
            JinBiLabel = YinLiangNum.ToString();
            BangDingJinBiLabel = JinBiNum.ToString();
            // The extra-currency slot is shown by default and its effect is turned off. This
            // clears any ShowEffect highlight on each refresh; None and RongLianZhi hide the slot
            // again below.
            m_XiaoHaoHuoBi.SetActive(true);
            if (m_XiaoHaoHuoBiUIRenderQueue != null)
            {
                m_XiaoHaoHuoBiUIRenderQueue.ShowEffect = false;
            }

            // Each case writes the amount into the extra slot's label and chooses its icon by
            // sprite name.
            switch (_CostType)
            {
                // ChengJiu and ShengWang come from the role's common-use int params, not from
                // fields of roleData.
                case CostType.ChengJiu:  //成就银币
                    XiaoHaoHuoBiLabel = Logic.Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ChengJiu).ToString();
                    XiaoHaoHuoBiStr = "Chengjiuyinji";
                    break;
                case CostType.ShengWang:  //竞技场币
                    XiaoHaoHuoBiLabel = Logic.Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang).ToString();
                    XiaoHaoHuoBiStr = "JingJiChangBI";
                    break;
                case CostType.PVE:   //勇者币
                    XiaoHaoHuoBiLabel = Logic.Global.Data.roleData.BraveMoney.ToString();
                    XiaoHaoHuoBiStr = "YongZheBi";
                    break;
                case CostType.JingLing: //精灵兑币
                    XiaoHaoHuoBiLabel = Logic.Global.Data.roleData.SpriteMoney.ToString();
                    XiaoHaoHuoBiStr = "HuoBi_JingLingDaiBi";
                    break;
                case CostType.ZhanHun: //战魂兑币
                    XiaoHaoHuoBiLabel = Logic.Global.Data.roleData.ZhanHunMoney.ToString();
                    XiaoHaoHuoBiStr = "HuoBi_ZhanHunDaiBi";
                    break;
                // ShiLian reads BraveBattleMoney but reuses the same "YongZheBi" icon as PVE.
                case CostType.ShiLian: //勇者币
                    XiaoHaoHuoBiLabel = Logic.Global.Data.roleData.BraveBattleMoney.ToString();
                    XiaoHaoHuoBiStr = "YongZheBi";
                    break;
                case CostType.ZhanChangBi:  //战场币
                    XiaoHaoHuoBiLabel = Logic.Global.Data.roleData.BattleMoney.ToString();
                    XiaoHaoHuoBiStr = "ZhangChangBi";
                    break;
                case CostType.RongLianZhi:  //熔炼值
                    // The label and icon are filled, but the slot is then hidden. Show sets this
                    // type, so the slot starts hidden until another CostType is assigned.
                    XiaoHaoHuoBiLabel = Logic.Global.GetRoleOwnNumByMoneyType(13).ToString();
                    XiaoHaoHuoBiStr = "Motie";
                    m_XiaoHaoHuoBi.SetActive(false);
                    break;
                // EquipPower and ElementGuardMoney get their icon name from UIHelper's mapping
                // instead of a literal.
                case CostType.EquipPower:  //装备积分
                    XiaoHaoHuoBiLabel = Logic.Global.Data.roleData.EquipPower.ToString();
                    XiaoHaoHuoBiStr = UIHelper.GetCurrencyAtlasSpriteName(_CostType);
                    break;
                case CostType.ElementGuardMoney:  //元素专属
                    XiaoHaoHuoBiLabel = Logic.Global.Data.roleData.ElementGuardMoney.ToString();
                    XiaoHaoHuoBiStr = UIHelper.GetCurrencyAtlasSpriteName(_CostType);
                    break;

                // Leaves the slot visible with whatever amount and icon it held before.
                case CostType.JinBi: //游戏币
                    break;

                case CostType.ZhanGong: //战功
                    XiaoHaoHuoBiLabel = Logic.Global.Data.roleData.BangGong.ToString();
                    XiaoHaoHuoBiStr = "Zhangong";
                    break;
                // This is the only case that uses valueNum. For example, setHuoBi(250) shows
                // "250", while the CostType setter always passes 0.
                case CostType.XunBaoJiFen:  //寻宝积分
                    XiaoHaoHuoBiLabel = valueNum.ToString();
                    XiaoHaoHuoBiStr = "XunBaoJifen";
                    break;
                case CostType.PetFenMo:  //元素之心
                    XiaoHaoHuoBiLabel = Logic.Global.Data.roleData.ElementPowderMoney.ToString();
                    XiaoHaoHuoBiStr = "YuanSuZhiXin";
                    break;
                //以下无消耗类型
                case CostType.None:
                    m_XiaoHaoHuoBi.SetActive(false);
                    break;
                // These three types leave the slot visible with its previous amount and icon, like
                // JinBi.
                case CostType.YuanBao: //元宝
                case CostType.BYuanBao: //绑定元宝
                case CostType.BJinBi://绑定金币
                    break;
            }
        }
        /// <summary>
        /// 点击元宝显示充值ui
        /// </summary>
        void ShowChongZhiUI(GameObject go)
        {
            // Bound in InitializeComponent to clicks on the ingot object; it opens the ChongZhi UI
            // through PlayZone.
            PlayZone.GetInstance().ShowUI(ChuanQiUI.ChongZhi);
        }

        /// <summary>
        /// 是否显示特效
        /// </summary>
        public void ShowEffect(int mCostType)
        {
            // ShowEffect takes the cost type as an int. The four main balances each switch on
            // their own effect whatever CostType is. The listed extra currencies switch on the
            // shared extra-slot effect only when they match the current CostType.
            if (mCostType == (int)(CostType.None))
            {
                return;
            }
            switch (mCostType)
            {
                case (int)(CostType.JinBi):
                    if (m_JinBiUIRenderQueue != null)
                    {
                        m_JinBiUIRenderQueue.ShowEffect = true;
                    }
                    break;
                case (int)(CostType.YuanBao):
                    if (m_YuanBaoUIRenderQueue != null)
                    {
                        m_YuanBaoUIRenderQueue.ShowEffect = true;
                    }
                    break;
                case (int)(CostType.BYuanBao):
                    if (m_BangDingYuanBaoUIRenderQueue != null)
                    {
                        m_BangDingYuanBaoUIRenderQueue.ShowEffect = true;
                    }
                    break;
                case (int)(CostType.BJinBi):
                    if (m_BangDingJinBiUIRenderQueue != null)
                    {
                        m_BangDingJinBiUIRenderQueue.ShowEffect = true;
                    }
                    break;
                case (int)(CostType.PVE):
                case (int)(CostType.JingLing):
                case (int)(CostType.ZhanHun):
                case (int)(CostType.ChengJiu):
                case (int)(CostType.ShengWang):
                case (int)(CostType.PetFenMo):
                case (int)(CostType.ZhanChangBi):
                case (int)(CostType.RongLianZhi):
                case (int)(CostType.EquipPower):
                case (int)(CostType.ElementGuardMoney):
                case (int)(CostType.ZhanGong):
                    // Example: with CostType set to PVE, ShowEffect((int)CostType.PVE) lights the
                    // extra slot, while ShowEffect((int)CostType.ZhanHun) does nothing.
                    if (_CostType == (CostType)mCostType)
                    {
                        if (m_XiaoHaoHuoBiUIRenderQueue != null)
                        {
                            m_XiaoHaoHuoBiUIRenderQueue.ShowEffect = true;
                        }
                    }
                    break;
                // ShiLian, XunBaoJiFen and any unlisted value fall through here, so they never
                // light an effect.
                default:
                    break;
            }
        }

        /// <summary>
        /// Acts on the instance registered in GameUIFrameLogic and does nothing when there is none
        /// or it is not open. For example, ShowOrHideClose(false) hides the close button on the
        /// live bar.
        /// </summary>
        public static void ShowOrHideClose(bool show = true)
        {
            PublicUILogic publicUI = GameUIFrameLogic.GetInstance().m_iPublicUILogic;
            if (publicUI != null && publicUI.isOpen())
            {
                publicUI.m_Close_Button.gameObject.SetActive(show);
            }
        }
    }



}
