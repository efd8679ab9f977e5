/*
 * Runs a full-screen activity window that shows the player's currency balances and a scrollable
 * grid of activity entries taken from the HuoDongTabVO config. Open loads the layout, and
 * InitializeComponent binds widgets by object name, wires buttons, sets CostType (which refreshes
 * every currency label through setHuoBi), hands SelectedTabDelegate to the tab control, and
 * subscribes three red-point callbacks with ActivityTipManager. Each tab selection rebuilds the
 * grid from config and requests guild detail, which is stored by NotifyBangHuiDetailData. Close
 * unregisters the red-point callbacks and drops cached components, so reopening rebinds
 * everything. ShowEffect and OpenZHiDingPanel are entry points that other code calls to flash a
 * currency effect or open another window.
 */
namespace AldaRix.GameEngine {
    using System;
    using System.Collections.Generic;
    using AldaRix.Common;
    using AldaRix.GameEngine.Logic;
    using AldaRix.GameEngine.Network;
    using AldaRix.UIEngine;
    using Server.Data;
    using UnityEngine;

    /// <summary>
    /// Window type, level, the Get* lookups, aTmUIPanel and m_bIsFullScreenUI are used here but not
    /// declared here, so they come from SelroRel.
    /// </summary>
    public class BaseActivityUIlogic : SelroRel {
        private const string Label_info = "Label_info";
        private const string Label_name = "Label_name";
        private const string Close_Button = "Close_Button";

        private TMButton m_Close_Button;
        private UILabel m_YuanBao_Label;
        private const string YuanBao_Label = "YuanBao_Label";
        private UILabel m_JinBi_Label;
        private const string JinBi_Label = "JinBi_Label";
        private UILabel m_XiaoHaoHuoBi_Label;
        private UILabel m_BangDingYuanBao_Label;
        private const string XiaoHaoHuoBi_Label = "XiaoHaoHuoBi_Label";
        private UILabel m_BangDingJinBi_Label;
        private const string BangDingYuanBao_Label = "BangDingYuanBao_Label";
        private GameObject m_JinBiEffect;
        private const string BangDingJinBi_Label = "BangDingJinBi_Label";
        private GameObject m_YuanBaoEffect;
        private const string JinBiEffect = "JinBiEffect";
        private GameObject m_BangDingJinBiEffect;
        private const string YuanBaoEffect = "YuanBaoEffect";
        private GameObject m_XiaoHaoHuoBiEffect;
        private const string BangDingJinBiEffect = "BangDingJinBiEffect";
        private GameObject m_YuanBao;
        private const string XiaoHaoHuoBiEffect = "XiaoHaoHuoBiEffect";
        private GameObject m_BangDingYuanBao;
        private const string YuanBao = "YuanBao";
        private GameObject m_JinBi;
        private const string BangDingYuanBao = "BangDingYuanBao";
        private GameObject m_BangDingJinBi;
        /// <summary>
        /// InitializeComponent passes this constant rather than a literal, so m_JinBi is bound to
        /// the scene object named "Gold", not to one named "JinBi".
        /// </summary>
        private const string JinBi = "Gold";
        private GameObject m_XiaoHaoHuoBi;
        private const string BangDingJinBi = "BangDingJinBi";
        private GameObject m_LeftBtn;
        private const string XiaoHaoHuoBi = "XiaoHaoHuoBi";
        private GameObject m_RightBtn;
        private const string LeftBtn = "LeftBtn";
        private GameObject m_ActivityItem;
        private const string RightBtn = "RightBtn";
        private const string ActivityItem = "ActivityItem";
        private GameObject m_BangDingYuanBaoEffect;
        private const string BangDingYuanBaoEffect = "BangDingYuanBaoEffect";
        private const string mScrollView = "mScrollView";
        private UIScrollView m_mScrollView;
        private const string mGrid = "mGrid";
        private UIGrid m_mGrid;
        private const string RiChangRedPoint = "RiChangRedPoint";
        private GameObject m_RiChangRedPoint;
        private const string PKRedPoint = "PKRedPoint";
        private GameObject m_PKRedPoint;
        private const string VIPRedPoint = "VIPRedPoint";
        private GameObject m_VIPRedPoint;
        /// <summary>
        /// Backing field for CostType; setHuoBi and ShowEffect read it directly, but writes should
        /// go through the property so the labels refresh.
        /// </summary>
        private CostType _CostType;
        /// <summary>
        /// Only written by ShowUI.
        /// </summary>
        private PlayZone.ActivityPart_enum CurType;
        /// <summary>
        /// Filled by NotifyBangHuiDetailData and cleared on Close.
        /// </summary>
        private BangHuiDetailData MyBangHuiDetailData;
        /// <summary>
        /// Spring that drives the scroll view; ShowChengBangType creates it, MoveScroll fetches it
        /// lazily when null, and Close nulls it so a reopened window looks it up again.
        /// </summary>
        private SpringPanel UIDragPl;
        /// <summary>
        /// UIRenderQueue components on the effect objects; ShowEffect sets their ShowEffect flag,
        /// and each stays null when its effect object was not found.
        /// </summary>
        private UIRenderQueue m_YuanBaoUIRenderQueue;
        private UIRenderQueue m_BangDingYuanBaoUIRenderQueue;
        private UIRenderQueue m_JinBiUIRenderQueue;
        private UIRenderQueue m_BangDingJinBiUIRenderQueue;
        private UIRenderQueue m_XiaoHaoHuoBiUIRenderQueue;
        /// <summary>
        /// Sprite on the XiaoHaoHuoBi object whose spriteName setHuoBi switches per cost type.
        /// </summary>
        private UISprite m_XiaoHaoHuoBiUISprite;

        /// <summary>
        /// The setter calls setHuoBi(0), so cost types that display the passed value show 0 until
        /// setHuoBi is called again with a real amount.
        /// </summary>
        public CostType CostType {
            get { return _CostType; }
            set {
                _CostType = value;
                this.setHuoBi(0);
            }
        }

        /// <summary>
        /// The label wrappers below are null-guarded: the getter yields "0" and the setter does
        /// nothing when the label was not found in the layout.
        /// </summary>
        private string YuanBaoLabel {
            get {
                if (this.m_YuanBao_Label != null) {
                    return this.m_YuanBao_Label.text;
                }
                return "0";
            }
            set {
                if (this.m_YuanBao_Label != null) {
                    this.m_YuanBao_Label.text = value;
                }
            }
        }

        private string BangDingYuanBaoLabel {
            get {
                if (this.m_BangDingYuanBao_Label != null) {
                    return this.m_BangDingYuanBao_Label.text;
                }
                return "0";
            }
            set {
                if (this.m_BangDingYuanBao_Label != null) {
                    this.m_BangDingYuanBao_Label.text = value;
                }
            }
        }

        private string JinBiLabel {
            get {
                if (this.m_JinBi_Label != null) {
                    return this.m_JinBi_Label.text;
                }
                return "0";
            }
            set {
                if (this.m_JinBi_Label != null) {
                    this.m_JinBi_Label.text = value;
                }
            }
        }

        private string BangDingJinBiLabel {
            get {
                if (this.m_BangDingJinBi_Label != null) {
                    return this.m_BangDingJinBi_Label.text;
                }
                return "0";
            }
            set {
                if (this.m_BangDingJinBi_Label != null) {
                    this.m_BangDingJinBi_Label.text = value;
                }
            }
        }

        /// <summary>
        /// Same fallback as the labels, so the getter returns "0" even though this is a sprite
        /// name; the setter calls MakePixelPerfect so the widget resizes to the new sprite.
        /// </summary>
        private string XiaoHaoHuoBiStr {
            get {
                if (this.m_XiaoHaoHuoBiUISprite != null) {
                    return this.m_XiaoHaoHuoBiUISprite.spriteName;
                }
                return "0";
            }
            set {
                if (this.m_XiaoHaoHuoBiUISprite != null) {
                    this.m_XiaoHaoHuoBiUISprite.spriteName = value;
                    this.m_XiaoHaoHuoBiUISprite.MakePixelPerfect();
                }
            }
        }

        private string XiaoHaoHuoBiLabel {
            get {
                if (this.m_XiaoHaoHuoBi_Label != null) {
                    return this.m_XiaoHaoHuoBi_Label.text;
                }
                return "0";
            }
            set {
                if (this.m_XiaoHaoHuoBi_Label != null) {
                    this.m_XiaoHaoHuoBi_Label.text = value;
                }
            }
        }

        public override E_UIWindows_Type UIWinowsType() {
            return E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic;
        }

        /// <summary>
        /// Full-screen level, matching m_bIsFullScreenUI being set in Open.
        /// </summary>
        public override E_UIWindow_Level UIWindowLevel() {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        /// <summary>
        /// If the window is already open it is closed first, which unregisters the red-point
        /// callbacks and clears cached components before the layout is loaded again.
        /// </summary>
        public override void Open() {
            this.m_bIsFullScreenUI = true;

            if (this.isOpen()) {
                this.Close();
            }
            base.Open();
            this.LoadUIByPath(UIConst.UI_BASEACTIVITYUI_PATH);
            this.OpenForm();
        }


        /// <summary>
        /// Registering null for tips 1001, 1002 and 1005 replaces the callbacks added in
        /// InitializeComponent, which capture this window and call SetActive on its red-point
        /// objects. Widget fields such as m_mGrid are left set here; InitializeComponent rebinds
        /// them on the next open.
        /// </summary>
        public override void Close() {
            this.UIDragPl = null;
            this.MyBangHuiDetailData = null;
            this.m_YuanBaoUIRenderQueue = null;
            this.m_BangDingYuanBaoUIRenderQueue = null;
            this.m_JinBiUIRenderQueue = null;
            this.m_BangDingJinBiUIRenderQueue = null;
            this.m_XiaoHaoHuoBiUIRenderQueue = null;
            this.m_XiaoHaoHuoBiUISprite = null;
            ActivityTipManager.RegActivityTipItem(1001, null);
            ActivityTipManager.RegActivityTipItem(1002, null);
            ActivityTipManager.RegActivityTipItem(1005, null);
            base.Close();
        }

        /// <summary>
        /// No per-frame work.
        /// </summary>
        public override void Update(float deltaTime) {
        }

        /// <summary>
        /// On a failed load it closes and binds nothing. Otherwise it looks up widgets by name,
        /// takes render-queue components only where the effect object exists, and wires the YuanBao
        /// click, Close, Left and Right buttons. The Left button calls MoveScroll(false) and the
        /// Right button MoveScroll(true). Setting CostType to RongLianZhi fills the currency
        /// labels, tab 0 is selected through SelectedTabDelegate, and the RiChang, PK and VIP red
        /// points follow tips 1001, 1002 and 1005. The close button, both arrow objects and the red
        /// points are used without null checks, so the layout must contain them.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess) {
            if (!bSuccess) {
                this.Close();
                return;
            }

            this.m_Close_Button = this.GetTMButton("Close_Button");
            this.m_YuanBao_Label = this.GetLabel("YuanBao_Label");
            this.m_JinBi_Label = this.GetLabel("JinBi_Label");
            this.m_XiaoHaoHuoBi_Label = this.GetLabel("XiaoHaoHuoBi_Label");
            this.m_BangDingYuanBao_Label = this.GetLabel("BangDingYuanBao_Label");
            this.m_BangDingJinBi_Label = this.GetLabel("BangDingJinBi_Label");
            this.m_JinBiEffect = this.GetGameObject("JinBiEffect");
            this.m_YuanBaoEffect = this.GetGameObject("YuanBaoEffect");
            this.m_BangDingJinBiEffect = this.GetGameObject("BangDingJinBiEffect");
            this.m_XiaoHaoHuoBiEffect = this.GetGameObject("XiaoHaoHuoBiEffect");
            this.m_YuanBao = this.GetGameObject("YuanBao");
            this.m_BangDingYuanBao = this.GetGameObject("BangDingYuanBao");
            this.m_JinBi = this.GetGameObject(JinBi);
            this.m_BangDingJinBi = this.GetGameObject("BangDingJinBi");
            this.m_XiaoHaoHuoBi = this.GetGameObject("XiaoHaoHuoBi");
            this.m_LeftBtn = this.GetGameObject("LeftBtn");
            this.m_RightBtn = this.GetGameObject("RightBtn");
            this.m_ActivityItem = this.GetGameObject("ActivityItem");
            this.m_BangDingYuanBaoEffect = this.GetGameObject("BangDingYuanBaoEffect");
            this.m_mScrollView = this.GetUIScrollView("mScrollView");
            this.m_mGrid = this.GetGrid("mGrid");
            this.m_YuanBao_Label = this.GetLabel("YuanBao_Label");
            this.m_BangDingYuanBao_Label = this.GetLabel("BangDingYuanBao_Label");
            this.m_JinBi_Label = this.GetLabel("JinBi_Label");
            this.m_BangDingJinBi_Label = this.GetLabel("BangDingJinBi_Label");
            this.m_XiaoHaoHuoBi_Label = this.GetLabel("XiaoHaoHuoBi_Label");
            this.m_YuanBaoEffect = this.GetGameObject("YuanBaoEffect");

            if (this.m_YuanBaoEffect != null) {
                this.m_YuanBaoUIRenderQueue = this.m_YuanBaoEffect.GetComponent<UIRenderQueue>();
            }

            this.m_BangDingYuanBaoEffect = this.GetGameObject("BangDingYuanBaoEffect");

            if (this.m_BangDingYuanBaoEffect != null) {
                this.m_BangDingYuanBaoUIRenderQueue = this.m_BangDingYuanBaoEffect.GetComponent<UIRenderQueue>();
            }

            this.m_JinBiEffect = this.GetGameObject("JinBiEffect");

            if (this.m_JinBiEffect != null) {
                this.m_JinBiUIRenderQueue = this.m_JinBiEffect.GetComponent<UIRenderQueue>();
            }

            this.m_BangDingJinBiEffect = this.GetGameObject("BangDingJinBiEffect");

            if (this.m_BangDingJinBiEffect != null) {
                this.m_BangDingJinBiUIRenderQueue = this.m_BangDingJinBiEffect.GetComponent<UIRenderQueue>();
            }

            this.m_XiaoHaoHuoBiEffect = this.GetGameObject("XiaoHaoHuoBiEffect");

            if (this.m_XiaoHaoHuoBiEffect != null) {
                this.m_XiaoHaoHuoBiUIRenderQueue = this.m_XiaoHaoHuoBiEffect.GetComponent<UIRenderQueue>();
            }

            this.m_YuanBao = this.GetGameObject("YuanBao");
            this.m_BangDingYuanBao = this.GetGameObject("BangDingYuanBao");
            this.m_JinBi = this.GetGameObject(JinBi);
            this.m_BangDingJinBi = this.GetGameObject("BangDingJinBi");
            this.m_XiaoHaoHuoBi = this.GetGameObject("XiaoHaoHuoBi");

            if (this.m_YuanBao != null) {
                UIEventListener.Get(this.m_YuanBao.gameObject).onClick = this.ShowChongZhiUI;
            }

            if (this.m_XiaoHaoHuoBi != null) {
                this.m_XiaoHaoHuoBiUISprite = this.m_XiaoHaoHuoBi.GetComponent<UISprite>();
            }

            this.m_Close_Button.MouseLeftButtonUp = delegate(GameObject e) { this.Close(); };
            UIEventListener.Get(this.m_LeftBtn).onClick = delegate(GameObject e) { this.MoveScroll(false); };
            UIEventListener.Get(this.m_RightBtn).onClick = delegate(GameObject e) { this.MoveScroll(true); };
            this.CostType = CostType.RongLianZhi;

            if (this.aTmUIPanel != null) {
                this.aTmUIPanel.InItTabStateControlForOpenUI(this.SelectedTabDelegate, 0);
            }

            this.m_RiChangRedPoint = this.GetGameObject("RiChangRedPoint");
            this.m_PKRedPoint = this.GetGameObject("PKRedPoint");
            this.m_VIPRedPoint = this.GetGameObject("VIPRedPoint");
            ActivityTipManager.RegActivityTipItem(1001,
                                                  delegate(int s, ActivityTipItem e) { this.m_RiChangRedPoint.SetActive(e.IsActive); });
            ActivityTipManager.RegActivityTipItem(1002,
                                                  delegate(int s, ActivityTipItem e) { this.m_PKRedPoint.SetActive(e.IsActive); });
            ActivityTipManager.RegActivityTipItem(1005,
                                                  delegate(int s, ActivityTipItem e) { this.m_VIPRedPoint.SetActive(e.IsActive); });
        }

        /// <summary>
        /// Only records the type; nothing is redrawn.
        /// </summary>
        public void ShowUI(PlayZone.ActivityPart_enum type) {
            this.CurType = type;
        }

        protected override void OnUILoadFinish(bool bSuccess) {
        }

        /// <summary>
        /// Tab index is zero-based while config Type starts at 1, so tab 0 lists entries whose Type
        /// is 1. Old grid children are destroyed first, so switching tabs never stacks items.
        /// Always returns true.
        /// </summary>
        private bool SelectedTabDelegate(int _tab) {
            NGUITools.DestroyGridChild(this.m_mGrid);
            DictionaryView<int, HuoDongTabVO> raw = ConfigVO<HuoDongTabVO>.Instance.GetData();
            // Copying the keys lets the loop address entries by position; the index in each object
            // name is the position in the whole config, so a match at position 3 is named
            // "HuoDongTab3" even if it is the first match.
            int[] indexArray = new int[raw.Keys.Count];
            raw.Keys.CopyTo(indexArray, 0);

            for (int index = 0; index < indexArray.Length; index++) {
                int type = raw[indexArray[index]].Type;

                if ((_tab + 1) == type) {
                    string imgname = raw[indexArray[index]].Preview;
                    int id = raw[indexArray[index]].ID;
                    GameObject go = NGUITools.AddChild(this.m_mGrid.gameObject, this.m_ActivityItem);
                    // The template is activated on the copy so the new item is visible.
                    go.SetActive(true);

                    go.name = ("HuoDongTab" + index);
                    HuoDongItem item = go.GetComponent<HuoDongItem>();

                    if (item != null) {
                        item.InitData(id, imgname);
                        item.Name.text = raw[indexArray[index]].Name;
                        // Setting name on the component renames its GameObject, so the HuoDongTab
                        // name is replaced by the config ID and survives only when the copy has no
                        // HuoDongItem.
                        item.name = id.ToString();
                    }
                }

                // These run once per config entry, matching or not, so the grid ends up laid out
                // after the last entry; with an empty config they never run.
                this.m_mGrid.Reposition();
                this.m_mScrollView.ResetPosition();
            }

            // Guild detail is requested for the player's Faction on every tab selection.
            GameInstance.Game.SpriteQueryBangHuiDetail(Global.Data.roleData.Faction);
            return true;
        }

        /// <summary>
        /// Springs the scroll view to x = -cellWidth * (WingID - 1), y = 40; for example cellWidth
        /// 200 and WingID 3 give x = -400. A strength of 0 is replaced by 1000, and the created
        /// panel is kept in UIDragPl for MoveScroll.
        /// </summary>
        private void ShowChengBangType(float strengVal = 4) {
            int tabindex = Global.Data.roleData.MyWingData.WingID;

            if (strengVal == 0) {
                strengVal = 1000;
            }

            this.UIDragPl = SpringPanel.Begin(this.m_mScrollView.gameObject,
                                              new Vector3((((-this.m_mGrid.cellWidth) * (tabindex - 1)) + 0),
                                                          40f,
                                                          0f),
                                              strengVal);
            this.UIDragPl.enabled = true;
        }

        /// <summary>
        /// Shifts the spring target by a fixed 790 units and re-enables the spring so it animates
        /// there. true adds 790 and false subtracts it; the Right button passes true.
        /// </summary>
        private void MoveScroll(bool left) {
            if (this.UIDragPl == null) {
                this.UIDragPl = this.m_mScrollView.GetComponent<SpringPanel>();
            }

            if (this.m_mGrid == null) {
                return;
            }

            List<Transform> result = this.m_mGrid.GetChildList();

            if (left) {
                float targetX = this.UIDragPl.target.x + 790;
                this.UIDragPl.target.x = targetX;
                this.UIDragPl.enabled = true;
            } else {
                float targetX = (this.UIDragPl.target.x - 790);
                this.UIDragPl.target.x = targetX;
                this.UIDragPl.enabled = true;
            }
        }

        private void fid() {
        }

        /// <summary>
        /// Stored until Close clears it.
        /// </summary>
        public void NotifyBangHuiDetailData(BangHuiDetailData bangHuiDetailData) {
            this.MyBangHuiDetailData = bangHuiDetailData;
        }

        /// <summary>
        /// Click handler on the YuanBao object; it ignores the clicked object and opens the
        /// ChongZhi UI with argument 0.
        /// </summary>
        private void ShowChongZhiUI(GameObject go) {
            PlayZone.GetInstance().ShowUI(ChuanQiUI.ChongZhi, 0);
        }

        /// <summary>
        /// The four fixed labels are refreshed from roleData on every call: UserMoney to YuanBao,
        /// Gold to BangDingYuanBao, YinLiang to JinBi and Money1 to BangDingJinBi. The
        /// consumed-currency slot then depends on _CostType. valueNum is shown only for EquipPower,
        /// ElementGuardMoney, Divine, HighDivine, XunBaoJiFen and ZhanChangBi; RongLianZhi,
        /// ChengJiu, ShengWang and ZhanGong read their amounts from role data.
        /// </summary>
        public void setHuoBi(int valueNum = 0) {
            long bangDingJinbi = Global.Data.roleData.Money1;
            long jinBi = Global.Data.roleData.YinLiang;
            int bangDingYuanBao = Global.Data.roleData.Gold;
            int yuanbao = Global.Data.roleData.UserMoney;

            this.YuanBaoLabel = yuanbao.ToString();
            this.BangDingYuanBaoLabel = bangDingYuanBao.ToString();
            this.JinBiLabel = jinBi.ToString();
            this.BangDingJinBiLabel = bangDingJinbi.ToString();

            switch (this._CostType) {
                case CostType.EquipPower:
                case CostType.ElementGuardMoney:
                case CostType.Divine:
                case CostType.HighDivine:
                    this.XiaoHaoHuoBiLabel = valueNum.ToString();
                    // The sprite for these four comes from UIHelper, while the other handled types
                    // use fixed sprite names.
                    this.XiaoHaoHuoBiStr = UIHelper.GetCurrencyAtlasSpriteName(this._CostType);
                    break;
                case CostType.RongLianZhi:
                    this.XiaoHaoHuoBiLabel = Global.GetRoleOwnNumByMoneyType(13).ToString();
                    this.XiaoHaoHuoBiStr = "Motie";
                    break;
                case CostType.ChengJiu:
                    this.XiaoHaoHuoBiLabel = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ChengJiu).ToString();
                    this.XiaoHaoHuoBiStr = "ChengJiu";
                    break;
                case CostType.ShengWang:
                    this.XiaoHaoHuoBiLabel = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang).ToString();
                    this.XiaoHaoHuoBiStr = "ShengWangZhi";
                    break;
                // These types, and any type not listed, leave the consumed slot's label and sprite
                // as they were last set.
                case CostType.GalaxyMoney:
                case CostType.GalaxyCallMoney:
                case CostType.JinBi:
                case CostType.YuanBao:
                case CostType.BYuanBao:
                case CostType.BJinBi:
                    break;
                case CostType.ZhanGong:
                    this.XiaoHaoHuoBiLabel = Global.Data.roleData.BangGong.ToString();
                    this.XiaoHaoHuoBiStr = "ZhanGongZhi";
                    break;
                case CostType.XunBaoJiFen:
                    this.XiaoHaoHuoBiLabel = valueNum.ToString();
                    this.XiaoHaoHuoBiStr = "XunBaoJifen";
                    break;
                case CostType.ZhanChangBi:
                    this.XiaoHaoHuoBiLabel = valueNum.ToString();
                    this.XiaoHaoHuoBiStr = "ZhangChangBi";
                    break;
            }
        }

        /// <summary>
        /// Callers pass a CostType as an int, and -1 returns at once. JinBi, YuanBao, BYuanBao and
        /// BJinBi always trigger their own effect. The secondary types share one slot, so they
        /// trigger its effect only when they match the current _CostType; with CostType
        /// RongLianZhi, passing ChengJiu does nothing. Types not listed, such as EquipPower, show
        /// no effect.
        /// </summary>
        public void ShowEffect(int mCostType) {
            if (mCostType == -1) {
                return;
            }

            switch (mCostType) {
                case ((int)CostType.JinBi):

                    if (this.m_JinBiUIRenderQueue != null) {
                        this.m_JinBiUIRenderQueue.ShowEffect = true;
                    }

                    break;
                case (int)CostType.YuanBao:

                    if (this.m_YuanBaoUIRenderQueue != null) {
                        this.m_YuanBaoUIRenderQueue.ShowEffect = true;
                    }

                    break;
                case (int)CostType.BYuanBao:

                    if (this.m_BangDingYuanBaoUIRenderQueue != null) {
                        this.m_BangDingYuanBaoUIRenderQueue.ShowEffect = true;
                    }

                    break;
                case (int)CostType.BJinBi:

                    if (this.m_BangDingJinBiUIRenderQueue != null) {
                        this.m_BangDingJinBiUIRenderQueue.ShowEffect = true;
                    }

                    break;
                case (int)CostType.RongLianZhi:
                case (int)CostType.ChengJiu:
                case (int)CostType.ShengWang:
                case (int)CostType.ZhanGong:
                case (int)CostType.XunBaoJiFen:
                case (int)CostType.ZhanChangBi:

                    if (((int)this._CostType == mCostType) && (this.m_XiaoHaoHuoBiUIRenderQueue != null)) {
                        this.m_XiaoHaoHuoBiUIRenderQueue.ShowEffect = true;
                    }

                    break;
            }
        }

        /// <summary>
        /// Maps a daily-activity entry to the window that opens it. ShiJieBoss and JingYingBosss
        /// request boss info before opening their window, and JingJiChang goes through PlayZone
        /// rather than TMUITool. KuangDong, BianYiBoss, ShaBaKeFight, KaoHuo and any unlisted value
        /// do nothing.
        /// </summary>
        public void OpenZHiDingPanel(PlayZone.RiChangPart_enum type) {
            switch (type) {
                case PlayZone.RiChangPart_enum.ShiJieBoss:
                    GameInstance.Game.SpriteGetBossInfoDictData();
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_WorldBoss, true, false);

                    break;
                case PlayZone.RiChangPart_enum.WanShouChang:
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_EMoGuangChang);

                    break;
                case PlayZone.RiChangPart_enum.KuangDong:
                    break;
                case PlayZone.RiChangPart_enum.BianYiBoss:
                    break;
                case PlayZone.RiChangPart_enum.YongZheZhiLu:
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_YongZheZhiLu);

                    break;
                case PlayZone.RiChangPart_enum.DianFengDuiJue:
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChiSeYaoSai, true, false);

                    break;
                case PlayZone.RiChangPart_enum.HuanJing:
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLianZhiDiLogic);

                    break;
                case PlayZone.RiChangPart_enum.ShengMoZhanChang:
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_WangZheXiaGu);

                    break;
                case PlayZone.RiChangPart_enum.ShaBaKeFight:
                    break;
                case PlayZone.RiChangPart_enum.JingYingBosss:
                    GameInstance.Game.SpriteGetBossInfoDictData();
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingYingBoss);

                    break;
                case PlayZone.RiChangPart_enum.KaoHuo:
                    break;

                case PlayZone.RiChangPart_enum.MoNengYaoSai:
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_MoNengYaoSaiLogic);

                    break;
                case PlayZone.RiChangPart_enum.JingJiChang:
                    PlayZone.GetInstance().ShowUI(ChuanQiUI.JingJiChang, 0);

                    break;
                case PlayZone.RiChangPart_enum.YongZheShiLian:
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_YongZheShiLian);

                    break;
            }
        }
    }
}
