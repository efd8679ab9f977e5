/*
 * Drives a full-screen NGUI window with four tabs, tracked by NowChildUI: 0 shows equipped goods
 * in place slots, 1 rewashes suit properties, 2 recycles goods for currency, and 3 enhances an
 * equipped item by feeding others into it. Each tab click calls SetTabActive to swap the visible
 * panels and rebuilds that tab's BackPackClass grids from Global.Data.roleData. User actions send
 * requests through GameInstance.Game, and the matching reply methods (ServerMsgZhuangPei,
 * XiLianServerData, BaoCunServerData, HuiShouServerData, ClearQiangHuaRight, ServerClearUp) patch
 * the local data and redraw. Selection is carried between request and reply by fields such as
 * NowWillZhuangPei, nowSelectTaoZhuangItem, NowSelectIndex and nowQiangHuaItem, so each must be
 * set before its reply arrives. Update animates a cooldown mask and two progress sliders from
 * flags these handlers set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Holds every widget reference of the window plus the per-tab state; the m_ widget fields are
    /// only assigned in InitializeComponent, so no handler below can run safely before that method
    /// has completed with bSuccess true.
    /// </summary>
    public class MingWenLogic : AldaRix.UIEngine.SelroRel
    {
        //界面元素名称
        protected const string n_Btn_ClearUp = "Btn_ClearUp";
        /// <summary>
        /// Each n_ constant is the GameObject name looked up in the loaded UI; SetTabActive also
        /// compares the clicked object's name against n_MingWen, n_XiLian, n_QiangHua and
        /// n_HuiShou, and QiangHua_Click finds the step label by n_StepValue, so renaming a node
        /// means changing the matching constant too.
        /// </summary>
        protected const string n_MingWen = "MingWen";
        protected const string n_XiLian = "XiLian";
        protected const string n_HuiShou = "HuiShou";
        protected const string n_toggleGreen = "toggleGreen";
        protected const string n_toggleBlue = "toggleBlue";
        protected const string n_togglePurple = "togglePurple";
        protected const string n_toggleOrange = "toggleOrange";
        protected const string n_toggleRed = "toggleRed";
        protected const string n_GoodIconItem = "GoodIconItem";
        protected const string n_GouXuan = "GouXuan";
        protected const string n_MingWeiGroup = "MingWeiGroup";
        protected const string n_TaoZhuangItemGroup = "TaoZhuangItemGroup";
        protected const string n_cap1 = "cap1";
        protected const string n_cap2 = "cap2";
        protected const string n_MingWenLeft = "MingWenLeft";
        protected const string n_XiLianLeft = "XiLianLeft";
        protected const string n_XiLianRight = "XiLianRight";
        protected const string n_MingWenRight = "MingWenRight";
        protected const string n_PiLiangCaoZuoBtn = "PiLiangCaoZuoBtn";
        protected const string n_QuanBuHuiShouBtn = "QuanBuHuiShouBtn";
        protected const string n_HuiShouLeft = "HuiShouLeft";
        protected const string n_HuiShouRight = "HuiShouRight";
        protected const string n_BagGrid = "BagGrid";
        protected const string n_XiLianPropBagGrid = "XiLianPropBagGrid";
        protected const string n_TaoZhuangTable = "TaoZhuangTable";
        protected const string n_HuiShouLeftGrid = "HuiShouLeftGrid";
        protected const string n_HuiShouRigthGrid = "HuiShouRigthGrid";
        protected const string n_SelectSprite = "SelectSprite";
        protected const string n_CaiLiaoGrid = "CaiLiaoGrid";
        protected const string n_BaoCunBtn = "BaoCunBtn";
        protected const string n_XiLianBtn = "XiLianBtn";
        protected const string n_CostType = "CostType";        
        protected const string n_MingWeiEffectGroup = "MingWeiEffectGroup";
        protected const string n_MingWenZheZhaoGroup = "MingWenZheZhaoGroup";
        protected const string n_XiLianOperation = "XiLianOperation";
        protected const string n_BtnGetPath = "BtnGetPath";
        protected const string n_NoActiveTxt = "NoActiveTxt";
        protected const string n_MaskImage = "MaskImage";
        protected const string n_LabelTimeCount = "LabelTimeCount";
        protected const string n_MingWeiLvGroup = "MingWeiLvGroup";
        protected const string n_ZhanDouLiValue = "ZhanDouLiValue";
        protected const string n_PropsView = "PropsView";
        protected const string n_PropsViewBtn = "PropsViewBtn";
        protected const string n_PropertyItem = "PropertyItem";
        protected const string n_JiaChengGrid = "JiaChengGrid";
        protected const string n_PropsViewCloseBtn = "PropsViewCloseBtn";
        protected const string n_QiangHuaNoOpen = "QiangHuaNoOpen";
        protected const string n_QiangHuaBtn = "QiangHuaBtn";
        protected const string n_GetPathBtn = "GetPathBtn";
        protected const string n_MingWenName = "MingWenName";
        protected const string n_NowLV = "NowLV";
        protected const string n_NextLV = "NextLV";
        protected const string n_StepValue = "StepValue";
        protected const string n_QiangHua = "QiangHua";
        protected const string n_QiangHuaLeft = "QiangHuaLeft";
        protected const string n_QiangHuaRight = "QiangHuaRight";
        protected const string n_RandomPropItem = "RandomPropItem";
        protected const string n_Slider = "Slider";
        protected const string n_virtualSlider = "virtualSlider";
        protected const string n_QiangHuaLeftGoods = "QiangHuaLeftGoods";
        protected const string n_RandomPropItemGrid = "RandomPropItemGrid";
        protected const string n_QiangHuaRigthGrid = "QiangHuaRigthGrid";
        protected const string n_BasePropItem = "BasePropItem";
        protected const string n_BasePropItemGrid = "BasePropItemGrid";
        protected const string n_QhToggleGreen = "QhToggleGreen";
        protected const string n_QhToggleBlue = "QhToggleBlue";
        protected const string n_QhTogglePurple = "QhTogglePurple";
        protected const string n_QhToggleOrange = "QhToggleOrange";
        protected const string n_QhToggleRed = "QhToggleRed";
        protected const string n_SellMoney = "SellMoney";
        protected const string n_FullLvSprite = "FullLvSprite";
        protected const string n_JianTou1 = "JianTou1";
        protected const string n_JianGeValue = "JianGeValue";

        /// <summary>
        /// The four tab toggles m_MingWen, m_XiLian, m_HuiShou and m_QiangHua are public;
        /// SetTabActive turns the clicked one on and the other three off.
        /// </summary>
        public UIToggle m_MingWen;
        public UIToggle m_XiLian;
        public UIToggle m_HuiShou;
        protected UIToggle m_toggleGreen;
        protected UIToggle m_toggleBlue;
        protected UIToggle m_togglePurple;
        protected UIToggle m_toggleOrange;
        protected UIToggle m_toggleRed;
        protected TMButton m_Btn_ClearUp;
        protected TMButton m_BaoCunBtn;
        protected TMButton m_XiLianBtn;
        protected TMButton m_QuanBuHuiShouBtn;
        protected TMButton m_BtnGetPath;
        protected GameObject m_GoodIconItem;
        protected GameObject m_GouXuan;
        protected GameObject m_MingWeiGroup;
        protected GameObject m_TaoZhuangItemGroup;
        protected GameObject m_cap1;
        protected GameObject m_cap2;
        protected GameObject m_MingWenLeft;
        protected GameObject m_XiLianLeft;
        protected GameObject m_XiLianRight;
        protected GameObject m_MingWenRight;
        protected GameObject m_PiLiangCaoZuoBtn;
        protected GameObject m_HuiShouLeft;
        protected GameObject m_HuiShouRight;
        protected GameObject m_SelectSprite;
        protected GameObject m_CaiLiaoGrid;
        protected GameObject m_CostType;
        public GameObject m_MingWeiEffectGroup;
        protected GameObject m_MingWenZheZhaoGroup;
        protected GameObject m_XiLianOperation;
        protected UIGrid m_BagGrid;
        protected UIGrid m_XiLianPropBagGrid;
        protected UITable m_TaoZhuangTable;
        protected UIGrid m_HuiShouLeftGrid;
        protected UIGrid m_HuiShouRigthGrid;
        protected GameObject m_NoActiveTxt;
        protected UISprite m_MaskImage;
        protected UILabel m_LabelTimeCount;
        protected GameObject m_MingWeiLvGroup;
        protected UILabel m_ZhanDouLiValue;
        protected GameObject m_PropsView;
        protected TMButton m_PropsViewBtn;
        protected GameObject m_PropertyItem;
        protected UIGrid m_JiaChengGrid;
        protected GameObject m_PropsViewCloseBtn;
        protected TMButton m_QiangHuaBtn;
        protected TMButton m_GetPathBtn;
        protected UILabel m_MingWenName;
        protected UILabel m_NowLV;
        protected UILabel m_NextLV;
        protected UILabel m_StepValue;
        public UIToggle m_QiangHua;
        protected GameObject m_QiangHuaLeft;
        protected GameObject m_QiangHuaRight;
        protected GameObject m_RandomPropItem;
        protected TMSlider m_Slider;
        protected UISlider m_virtualSlider;
        protected GameObject m_QiangHuaLeftGoods;
        protected UIGrid m_RandomPropItemGrid;
        protected UIGrid m_QiangHuaRigthGrid;
        protected GameObject m_BasePropItem;
        protected UIGrid m_BasePropItemGrid;
        protected UIToggle m_QhToggleGreen;
        protected UIToggle m_QhToggleBlue;
        protected UIToggle m_QhTogglePurple;
        protected UIToggle m_QhToggleOrange;
        protected UIToggle m_QhToggleRed;
        protected GameObject m_SellMoney;
        protected GameObject m_FullLvSprite;
        protected GameObject m_JianTou1;
        protected UILabel m_JianGeValue;
        protected GameObject m_QiangHuaNoOpen; //强化未开放

        /// <summary>
        /// Each bag is created anew with new BackPackClass when its tab is entered, so a reference
        /// taken from an earlier visit points at a discarded bag; in the HuiShou pair, the left bag
        /// holds what QuanBuHuiShouBtn_Click sends for recycling and what calculateAllSellMoney
        /// prices, the right bag holds the remaining candidates.
        /// </summary>
        BackPackClass MingWenRightBackPack;
        BackPackClass HuiShouRightBackPack;
        BackPackClass HuiShouLeftBackPack;
        BackPackClass QiangHuaRightBackPack;       
        /// <summary>
        /// Goods to be equipped: ZhuangPeiMW stores it before sending the request and
        /// ServerMsgZhuangPei and ReSetBackPack read it when the reply arrives; SetMingWenLeft also
        /// overwrites it while it loops over all role goods.
        /// </summary>
        Server.Data.GoodsData  NowWillZhuangPei;
        /// <summary>
        /// Selected suit row of the XiLian table; its name has the form "suitId,hasNum" (set in
        /// SetTaoZhuangList), and the wash, save and reply code all parse the suit id from it, so
        /// it must be set before any of them runs.
        /// </summary>
        GameObject nowSelectTaoZhuangItem;
        /// <summary>
        /// Set when an equipped icon on the left slots is clicked; XieXiaMinwWen finds the slot to
        /// empty by comparing this goods' Id.
        /// </summary>
        public Server.Data.GoodsData NowXieXiaGoodsData;
        /// <summary>
        /// Index of the checked property row in the XiLian grid, written by PropGouXuan_Click;
        /// SetSuitPropItem re-checks this row after every redraw and BaoCunServerData uses it as
        /// the key into base_props and ext_props; -1 means no row is re-checked.
        /// </summary>
        public int NowSelectIndex;
        /// <summary>
        /// Realtime stamp of the previous cooldown tick; Update subtracts it from the current time
        /// and then resets it, so each tick only accounts for the time since the last one.
        /// </summary>
        float StartRefreshShunHui;
        /// <summary>
        /// True while the clean-up cooldown mask is draining; Update turns it off once the mask's
        /// fillAmount reaches zero.
        /// </summary>
        bool CanRefresh;
        /// <summary>
        /// Seconds left in the clean-up cooldown, shown in m_LabelTimeCount until it goes negative.
        /// </summary>
        float nowSurplusTime;
        /// <summary>
        /// Icon GameObject of the current enhance target; null until setMingWenData runs, and
        /// Update, SetVirualMingWenData and OnQiangHuaBtnClick read its GoodsIcon.goodsData.
        /// </summary>
        public GameObject nowQiangHuaItem;
        /// <summary>
        /// Written by setMingWenData and SetVirualMingWenData; while true, the quality toggles on
        /// the enhance tab refuse to check more fodder and show a hint.
        /// </summary>
        public bool IsLvMax;//是否满级了
        /// <summary>
        /// Random properties of the previously shown enhance target; setMingWenData stores the
        /// current item's set here at its end and GetRondomPropState compares against it to mark
        /// raised or new rows.
        /// </summary>
        System.Collections.Generic.Dictionary<long, double> lastRandomPropDic;
        /// <summary>
        /// Experience of all checked fodder, refreshed by SetVirualMingWenData and added to the
        /// target's Forge_Exp for the virtual slider's goal in Update.
        /// </summary>
        private long nowSelectExp;
        private long nowHasExp;
        /// <summary>
        /// Start value of the virtual slider animation; Update divides the gap between it and the
        /// goal by 20 to get the per-tick step, and resets it to the final value when the animation
        /// ends.
        /// </summary>
        private float virtualSliderValue;
        private bool canRefreshSlider;
        /// <summary>
        /// Experience the target needs for its next level at its quality, set in setMingWenData;
        /// zero makes both slider goals zero.
        /// </summary>
        private long nowAllExp;
        /// <summary>
        /// Start value and run flag of the real m_Slider animation, used the same way as
        /// virtualSliderValue and canRefreshSlider; OnQiangHuaBtnClick sets the start value before
        /// the enhance request.
        /// </summary>
        private float SliderValue_1;
        private bool canRefreshSlider_1;

        /// <summary>
        /// One row of the properties view; GetAllOfPropDic creates one per property id and adds
        /// later values of the same id into PropValue in place.
        /// </summary>
        public class UsePropShow
        {
            public int PropID;
            public string PropName;
            public double PropValue;

            public UsePropShow(int propID, string propName, double propValue)
            {
                PropID = propID;
                PropName = propName;
                PropValue = propValue;
            }
        }

        List<Server.Data.GoodsData> ListBackPackGoods = new List<Server.Data.GoodsData>();

        /// <summary>
        /// Suit ids listed on the XiLian tab; XiLian_Click only appends ids it does not already
        /// hold, so re-entering the tab keeps the list free of duplicates.
        /// </summary>
        List<int> ListMWsuitID = new List<int>();

        public bool isPiLiangCaoZuo = true;   //批量操作

        /// <summary>
        /// -1 before any tab is opened, then 0 to 3 for MingWen, XiLian, HuiShou and QiangHua;
        /// every tab click handler returns without rebuilding when its number is already current.
        /// </summary>
        public int NowChildUI = -1;

        public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
        {
            return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingWenUI;
        }

        /// <summary>
        /// 注册网络通信处理函数: the recycling of the inscriptions chosen (15062: 0 done) empties the recycle bag.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            // Only a first field that converts to 0 empties the left recycle bag and resets the
            // price; any other result leaves the bag as it was.
            RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_EPIGRAPH_RECYCLE, e =>
            {
                if (Global.SafeConvertToInt32(e.fields[0]) == 0)
                {
                    HuiShouServerData();
                }
            });
        }

        public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
        {
            return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }
        /// <summary>
        /// Closes an already-open instance first and then loads the UI by path; widget lookups and
        /// the first tab are done later, in InitializeComponent and OnUILoadFinish.
        /// </summary>
        public override void Open()
        {
            m_bIsFullScreenUI = true;
            if (isOpen()) this.Close();

            base.Open();
            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.MingWenUI_PATH);
            OpenForm();
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Suit rows split by SetTaoZhuangList: rows whose equipped count equals the suit's piece
        /// count, and rows with fewer; both are cleared at the start of each rebuild.
        /// </summary>
        List<GameObject> ListHasAllGet = new List<GameObject>();
        List<GameObject> ListNoneAllGet = new List<GameObject>();

        /// <summary>
        /// A failed load closes the window before any widget is looked up. On success every widget
        /// is fetched by its n_ name and the click handlers are bound; the blue, purple, orange and
        /// red toggles on each tab share one handler that tells them apart by GameObject, while the
        /// two green toggles have their own. When Context.IsHaiwai is set, the background textures
        /// under m_MingWenLeft/Bg get ShowNetImage components with fixed image paths; Texture_you
        /// and Texture_zuo are given the same path.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (bSuccess == false)
            {
                Close();
                return;
            }
            //获取组件
            m_MingWen = GetToggle(n_MingWen);
            m_XiLian = GetToggle(n_XiLian);
            m_HuiShou = GetToggle(n_HuiShou);
            m_toggleGreen = GetToggle(n_toggleGreen);
            m_toggleBlue = GetToggle(n_toggleBlue);
            m_togglePurple = GetToggle(n_togglePurple);
            m_toggleOrange = GetToggle(n_toggleOrange);
            m_toggleRed = GetToggle(n_toggleRed);
            m_Btn_ClearUp = GetTMButton(n_Btn_ClearUp);
            m_BtnGetPath = GetTMButton(n_BtnGetPath);
            m_GoodIconItem = GetGameObject(n_GoodIconItem);
            m_GouXuan = GetGameObject(n_GouXuan);
            m_MingWeiGroup = GetGameObject(n_MingWeiGroup);
            m_TaoZhuangItemGroup = GetGameObject(n_TaoZhuangItemGroup);
            m_cap1 = GetGameObject(n_cap1);
            m_cap2 = GetGameObject(n_cap2);
            m_MingWenLeft = GetGameObject(n_MingWenLeft);
            m_XiLianLeft = GetGameObject(n_XiLianLeft);
            m_XiLianRight = GetGameObject(n_XiLianRight);
            m_MingWenRight = GetGameObject(n_MingWenRight);
            m_PiLiangCaoZuoBtn = GetGameObject(n_PiLiangCaoZuoBtn);
            m_QuanBuHuiShouBtn = GetTMButton(n_QuanBuHuiShouBtn);
            m_HuiShouLeft = GetGameObject(n_HuiShouLeft);
            m_HuiShouRight = GetGameObject(n_HuiShouRight);
            m_SelectSprite = GetGameObject(n_SelectSprite);            
            m_MingWeiEffectGroup = GetGameObject(n_MingWeiEffectGroup);
            m_MingWenZheZhaoGroup = GetGameObject(n_MingWenZheZhaoGroup);
            m_BagGrid = GetGrid(n_BagGrid);
            m_XiLianPropBagGrid = GetGrid(n_XiLianPropBagGrid);
            m_TaoZhuangTable = GetTable(n_TaoZhuangTable);
            m_HuiShouLeftGrid = GetGrid(n_HuiShouLeftGrid);
            m_HuiShouRigthGrid = GetGrid(n_HuiShouRigthGrid);
            m_CaiLiaoGrid = GetGameObject(n_CaiLiaoGrid);
            m_BaoCunBtn = GetTMButton(n_BaoCunBtn);
            m_XiLianBtn = GetTMButton(n_XiLianBtn);
            m_CostType = GetGameObject(n_CostType);
            m_XiLianOperation = GetGameObject(n_XiLianOperation);
            m_NoActiveTxt = GetGameObject(n_NoActiveTxt);
            m_MaskImage = GetSprite(n_MaskImage);
            m_LabelTimeCount = GetLabel(n_LabelTimeCount);
            m_MingWeiLvGroup = GetGameObject(n_MingWeiLvGroup);
            m_ZhanDouLiValue = GetLabel(n_ZhanDouLiValue);
            m_PropsView = GetGameObject(n_PropsView);
            m_PropsViewBtn = GetTMButton(n_PropsViewBtn);
            m_PropertyItem = GetGameObject(n_PropertyItem);
            m_JiaChengGrid = GetGrid(n_JiaChengGrid);
            m_PropsViewCloseBtn = GetGameObject(n_PropsViewCloseBtn);
            m_QiangHuaBtn = GetTMButton(n_QiangHuaBtn);
            m_GetPathBtn = GetTMButton(n_GetPathBtn);
            m_MingWenName = GetLabel(n_MingWenName);
            m_NowLV = GetLabel(n_NowLV);
            m_NextLV = GetLabel(n_NextLV);
            m_StepValue = GetLabel(n_StepValue);
            m_QiangHua = GetToggle(n_QiangHua);
            m_QiangHuaLeft = GetGameObject(n_QiangHuaLeft);
            m_QiangHuaRight = GetGameObject(n_QiangHuaRight);
            m_RandomPropItem = GetGameObject(n_RandomPropItem);
            m_Slider = GetTMSlider(n_Slider);
            m_virtualSlider = GetSlider(n_virtualSlider);
            m_QiangHuaLeftGoods = GetGameObject(n_QiangHuaLeftGoods);
            m_RandomPropItemGrid = GetGrid(n_RandomPropItemGrid);
            m_QiangHuaRigthGrid = GetGrid(n_QiangHuaRigthGrid);
            m_BasePropItem = GetGameObject(n_BasePropItem);
            m_BasePropItemGrid = GetGrid(n_BasePropItemGrid);
            m_QhToggleGreen = GetToggle(n_QhToggleGreen);
            m_QhToggleBlue = GetToggle(n_QhToggleBlue);
            m_QhTogglePurple = GetToggle(n_QhTogglePurple);
            m_QhToggleOrange = GetToggle(n_QhToggleOrange);
            m_QhToggleRed = GetToggle(n_QhToggleRed);
            m_SellMoney = GetGameObject(n_SellMoney);
            m_FullLvSprite = GetGameObject(n_FullLvSprite);
            m_JianTou1 = GetGameObject(n_JianTou1);
            m_JianGeValue = GetLabel(n_JianGeValue);
            m_QiangHuaNoOpen = GetGameObject(n_QiangHuaNoOpen);


            //按钮绑定
            m_Btn_ClearUp.MouseLeftButtonUp = (GameObject s) =>
            {
                Btn_ClearUp_Click(s);
            };

            m_BtnGetPath.MouseLeftButtonUp = (GameObject s) =>
            {
                BtnGetPath_Click(s);
            };

            UIEventListener.Get(m_MingWen.gameObject).onClick = MingWen_Click;
            UIEventListener.Get(m_XiLian.gameObject).onClick = XiLian_Click;
            UIEventListener.Get(m_HuiShou.gameObject).onClick = HuiShou_Click;
            UIEventListener.Get(m_QiangHua.gameObject).onClick = QiangHua_Click;
            UIEventListener.Get(m_PiLiangCaoZuoBtn.gameObject).onClick = PiLiangCaoZuoBtn_Click;            
            UIEventListener.Get(m_toggleGreen.gameObject).onClick = toggleGreen_Click;
            UIEventListener.Get(m_toggleBlue.gameObject).onClick = toggleQuality_Click;
            UIEventListener.Get(m_togglePurple.gameObject).onClick = toggleQuality_Click;
            UIEventListener.Get(m_toggleOrange.gameObject).onClick = toggleQuality_Click;
            UIEventListener.Get(m_toggleRed.gameObject).onClick = toggleQuality_Click;
            UIEventListener.Get(m_QhToggleGreen.gameObject).onClick = QhToggleGreen_Click;
            UIEventListener.Get(m_QhToggleBlue.gameObject).onClick = QhToggleQuality_Click;
            UIEventListener.Get(m_QhTogglePurple.gameObject).onClick = QhToggleQuality_Click;
            UIEventListener.Get(m_QhToggleOrange.gameObject).onClick = QhToggleQuality_Click;
            UIEventListener.Get(m_QhToggleRed.gameObject).onClick = QhToggleQuality_Click;
            m_BaoCunBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                BaoCunBtn_Click(s);
            };
            m_XiLianBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                XiLianBtn_Click(s);
            };
            m_QuanBuHuiShouBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                QuanBuHuiShouBtn_Click(s);
            };       
            CanRefresh = false;
            m_QiangHuaBtn.MouseLeftButtonUp = OnQiangHuaBtnClick;
            m_GetPathBtn.MouseLeftButtonUp = OnGetPathBtnClick;
            m_PropsViewBtn.MouseLeftButtonUp = PropsViewBtn_Click;
            UIEventListener.Get(m_PropsViewCloseBtn).onClick = PropsViewCloseBtn_Click;

            canRefreshSlider_1 = false;

            if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
            {
                Transform bgTexture = m_MingWenLeft.transform.FindChild("Bg").FindChild("Texture");
                if (bgTexture != null)
                {
                    ShowNetImage netImage = bgTexture.gameObject.AddComponent<ShowNetImage>();
                    if (netImage != null)
                    {
                        netImage.URL = "NetImages/GameRes/ResourcesImages/zhujiemian01.png";
                        netImage.MakePixelPerfect = true;
                    }
                }
                Transform quanTexture = m_MingWenLeft.transform.FindChild("Bg").FindChild("Texture_quan");
                if (quanTexture != null)
                {
                    ShowNetImage netImage = quanTexture.gameObject.AddComponent<ShowNetImage>();
                    if (netImage != null)
                    {
                        netImage.URL = "NetImages/GameRes/ResourcesImages/zhujiemian02.png";
                        netImage.MakePixelPerfect = true;
                    }
                }
                Transform xiaTexture = m_MingWenLeft.transform.FindChild("Bg").FindChild("Texture_xia");
                if (xiaTexture != null)
                {
                    ShowNetImage netImage = xiaTexture.gameObject.AddComponent<ShowNetImage>();
                    if (netImage != null)
                    {
                        netImage.URL = "NetImages/GameRes/ResourcesImages/zhujiemian03.png";
                        netImage.MakePixelPerfect = true;
                    }
                }
                Transform youTexture = m_MingWenLeft.transform.FindChild("Bg").FindChild("Texture_you");
                if (youTexture != null)
                {
                    ShowNetImage netImage = youTexture.gameObject.AddComponent<ShowNetImage>();
                    if (netImage != null)
                    {
                        netImage.URL = "NetImages/GameRes/ResourcesImages/zhujiemian04.png";
                        netImage.MakePixelPerfect = true;
                    }
                }
                Transform zuoTexture = m_MingWenLeft.transform.FindChild("Bg").FindChild("Texture_zuo");
                if (zuoTexture != null)
                {
                    ShowNetImage netImage = zuoTexture.gameObject.AddComponent<ShowNetImage>();
                    if (netImage != null)
                    {
                        netImage.URL = "NetImages/GameRes/ResourcesImages/zhujiemian04.png";
                        netImage.MakePixelPerfect = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only hides the panel; its rows stay in m_JiaChengGrid until PropsViewBtn_Click clears
        /// them.
        /// </summary>
        void PropsViewCloseBtn_Click(GameObject go)
        {
            m_PropsView.SetActive(false);
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            // When the Inscription_Function feature is forbidden the QiangHua tab gets the
            // not-open mark, loses its collider so it cannot be clicked, and its label turns grey
            // without gradient; otherwise these are restored.
            if (Global.IsForbidFun((int)FunctionOpenDefine.E_FunctionOpen.Inscription_Function, false) == true)
            {
                m_QiangHuaNoOpen.gameObject.SetActive(true);
                m_QiangHua.GetComponent<BoxCollider>().enabled = false;
                m_QiangHua.GetComponent<UILabel>().applyGradient = false;
                m_QiangHua.GetComponent<UILabel>().color = new Color(142f / 255f, 142f / 255f, 143f / 255f);
            }
            else
            {
                m_QiangHuaNoOpen.gameObject.SetActive(false);
                m_QiangHua.GetComponent<BoxCollider>().enabled = true;
                m_QiangHua.GetComponent<UILabel>().applyGradient = true;
                m_QiangHua.GetComponent<UILabel>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }

            // Each slot's PlaceID comes from the part after the first underscore of its name, e.g.
            // "MingWenPlace_3" gives 3; names without an underscore keep their default PlaceID.
            // Later code indexes effect children with PlaceID - 1, so places numbered from 1 map
            // to child 0 onward.
            for (int i = 0; i < m_MingWeiGroup.transform.childCount; i++)
            {
                if (m_MingWeiGroup.transform.GetChild(i).name.Split('_').Length >= 2)
                {
                    m_MingWeiGroup.transform.GetChild(i).GetComponent<MingWenPlace>().PlaceID = Convert.ToInt32(m_MingWeiGroup.transform.GetChild(i).name.Split('_')[1]);
                }
            }
            // The first tab shown after loading is always the MingWen tab.
            MingWen_Click(m_MingWen.gameObject);
        }

        public override void Update(float deltaTime)
        {
            if (CanRefresh == true)
            {
                // CangKuTime is read and parsed from config on every tick while the cooldown runs;
                // a value of 0 empties the mask at once.
                float freezeTime = float.Parse(ConfigSystemParam.GetSystemParamByName("CangKuTime"));
                if (freezeTime != 0)
                {
                    // The mask drains by elapsed time over the cooldown length: with CangKuTime 10
                    // and ticks 0.1 s apart, each tick removes 0.01, so the mask is empty after
                    // about 100 ticks.
                    m_MaskImage.fillAmount -= (Time.realtimeSinceStartup - StartRefreshShunHui) / freezeTime;
                    nowSurplusTime -= (Time.realtimeSinceStartup - StartRefreshShunHui);
                    if (nowSurplusTime >= 0)
                    {
                        m_LabelTimeCount.text = Global.CalcuateFloat(nowSurplusTime).ToString();
                    }
                    else
                    {
                        m_LabelTimeCount.text = string.Empty;
                    }

                }
                else
                {
                    m_MaskImage.fillAmount = 0;
                }
                // Resetting the stamp here makes the next tick measure only its own interval.
                StartRefreshShunHui = Time.realtimeSinceStartup;
            }
            // This check runs every tick even when no cooldown was started, so an empty mask
            // always leaves CanRefresh false.
            if (m_MaskImage.fillAmount <= 0)
            {
                CanRefresh = false;
            }
            // The virtual slider moves toward (Forge_Exp + nowSelectExp) / nowAllExp, capped at 1,
            // by one twentieth of the gap from its start value per tick; with start 0.2 and goal
            // 0.8 each step adds 0.03 and after about 20 ticks the value is within 0.05 of the
            // goal and snaps onto it.
            if (canRefreshSlider == true)
            {
                float InTime = 20f; //20帧
                float fTemp;
                if (nowAllExp == 0)
                {
                    fTemp = 0;
                }
                else
                {
                    fTemp = (float)(this.nowQiangHuaItem.GetComponent<GoodsIcon>().goodsData.Forge_Exp + nowSelectExp) / (float)nowAllExp;
                }
                fTemp = fTemp > 1 ? 1 : fTemp;
                float deltaValue = fTemp - virtualSliderValue;
                // The absolute difference lets the virtual slider move in both directions, so
                // unchecking fodder animates it back down.
                if (Mathf.Abs(m_virtualSlider.value - fTemp) >= 1 / InTime)
                {
                    m_virtualSlider.value += deltaValue / InTime;
                }
                else
                {
                    m_virtualSlider.value = fTemp;
                    canRefreshSlider = false;
                    virtualSliderValue = m_virtualSlider.value;
                }
            }

            // The real slider follows Forge_Exp / nowAllExp the same way, but its test has no
            // absolute value: a goal below the current value snaps immediately instead of
            // animating.
            if (canRefreshSlider_1 == true)
            {
                float InTime = 20f; //20帧
                float fTemp;
                if (nowAllExp == 0)
                {
                    fTemp = 0;
                }
                else
                {
                    fTemp = (float)this.nowQiangHuaItem.GetComponent<GoodsIcon>().goodsData.Forge_Exp / (float)nowAllExp;
                }
                fTemp = fTemp > 1 ? 1 : fTemp;
                float deltaValue = fTemp - this.SliderValue_1;
                if (fTemp - m_Slider.value >= 1 / InTime)
                {
                    m_Slider.value += deltaValue / InTime;
                }
                else
                {
                    m_Slider.value = fTemp;
                    canRefreshSlider_1 = false;
                    SliderValue_1 = m_Slider.value;
                }
            }
        }

        //清理
        void Btn_ClearUp_Click(GameObject s)
        {
            // Clean-up is only allowed when the mask is empty; it then fills the mask, starts the
            // CangKuTime countdown that Update drains, and asks the MingWen right bag to ClearUp,
            // so this tab must have been entered first to create that bag.
            if (m_MaskImage.fillAmount <= 0)
            {
                m_MaskImage.fillAmount = 1;
                StartRefreshShunHui = Time.realtimeSinceStartup;
                CanRefresh = true;
                float fValue = float.Parse(ConfigSystemParam.GetSystemParamByName("CangKuTime"));
                this.nowSurplusTime = fValue;
                m_LabelTimeCount.text = Global.CalcuateFloat(fValue).ToString().ToString();
                MingWenRightBackPack.ClearUp();
            }
            else
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHENGLIGUOYUPINFAN5404"), 0, MainHintLogic.HintIconType.Goods);
            }
        }

        /// <summary>
        /// Opens the guide window on the entry given by GuestHomeControl.guidefunc.BaodianButton,
        /// cast to BaodianUILogic.GuideType.
        /// </summary>
        void BtnGetPath_Click(GameObject s)
        {
            int toggleIndex = (int)GuestHomeControl.guidefunc.BaodianButton;
            AldaRix.GameFramework.Logic.Super.ShowGuideWindow((BaodianUILogic.GuideType)toggleIndex, null);
        }

        //铭文
        public void MingWen_Click(GameObject go)
        {
            // Rebuilds the equipped slots and a new 160-cell right bag filled with MingWenRight
            // goods; clicking the already active tab does nothing.
            if (NowChildUI != 0)
            {
                SetTabActive(go);
                NowChildUI = 0;
                SetMingWenLeft();
                MingWenRightBackPack = new BackPackClass(m_BagGrid, 160, m_GoodIconItem);
                MingWenRightBackPack.SetGridGoods(AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenRight);
            }
        }

        //装配铭文
        public void SetMingWenLeft()
        {
            // The sound plays even when role data is missing and the method returns right after.
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_OpenInscription");
            if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.GoodsDataList == null)
            {
                return;
            }
            // Clears every slot, its mask and its level label by position, so
            // m_MingWenZheZhaoGroup and m_MingWeiLvGroup must have at least as many children as
            // m_MingWeiGroup, in the same order. Object.Destroy takes effect at the end of the
            // frame, so the old icons still exist while new ones are added below.
            for (int i = 0; i < m_MingWeiGroup.transform.childCount; i++)
            {
                for (int k = 0; k < m_MingWeiGroup.transform.GetChild(i).childCount; k++)
                {
                    UnityEngine.Object.Destroy(m_MingWeiGroup.transform.GetChild(i).GetChild(k).gameObject);
                }
                m_MingWenZheZhaoGroup.transform.GetChild(i).gameObject.SetActive(false);
                m_MingWeiGroup.transform.GetChild(i).GetComponent<MingWenPlace>().NowGoodsData = null;
                m_MingWeiLvGroup.transform.GetChild(i).GetComponent<UILabel>().text = String.Empty;
            }

            // Running total of combat power for the label; goods that cannot be used are
            // subtracted back out below.
            double allZhanDouLi = 0;

            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                NowWillZhuangPei = Global.Data.roleData.GoodsDataList[i];
                GoodVO good = ConfigVO<GoodVO>.Instance.GetData(NowWillZhuangPei.GoodsID);
                // Only goods whose GoodVO.Categoriy is 500 and whose Using flag is 1 are placed.
                if (good.Categoriy == 500) //如果是铭文
                {
                    if (NowWillZhuangPei.Using == 1)
                    {
                        // The slot is found by name "MingWenPlace_" + MWType, and the matching
                        // effect is child MWType - 1; e.g. MWType 2 uses node MingWenPlace_2 and
                        // effect child 1, whose child 1 is switched on. A Forge_level of 3 shows
                        // "+3", level 0 or less shows nothing.
                        EpigraphVO epigraphVO = EpigraphVO.GetEpigraphVOWithGoodsID(good.ID);
                        GoodsIcon gIcon = GetGoodsIcon(NowWillZhuangPei);
                        double zhandouli = 0;
                        if (epigraphVO != null)
                        {
                            zhandouli = GetZhanDouLi(NowWillZhuangPei);
                            allZhanDouLi += zhandouli;
                            Transform gird = m_MingWeiGroup.transform.FindChild("MingWenPlace_" + epigraphVO.MWType);
                            m_MingWeiLvGroup.transform.FindChild("MingWenPlace_" + epigraphVO.MWType).GetComponent<UILabel>().text = NowWillZhuangPei.Forge_level <= 0 ? string.Empty : "+" + NowWillZhuangPei.Forge_level;
                            gIcon.SetIconParent(gird);
                            gird.GetComponent<MingWenPlace>().NowGoodsData = NowWillZhuangPei;
                            m_MingWeiEffectGroup.transform.GetChild(epigraphVO.MWType - 1).GetChild(1).gameObject.SetActive(true);                            
                        }
                        
                        // These parts of the icon are hidden so only the picture shows inside the
                        // slot.
                        gIcon.BackgroundSprite.gameObject.SetActive(false);
                        gIcon.BindingSprite.gameObject.SetActive(false);
                        gIcon.effectRoot.gameObject.SetActive(false);
                        gIcon.CanNotUseSprite.gameObject.SetActive(false);
                        gIcon.EnhanceLevel.gameObject.SetActive(false);
                        // Goods the role cannot use still sit in their slot, but their power is
                        // taken back out of the total and the slot mask is shown.
                        if (GoodsManager.CanUseGoods(good.ID, false, true, false, good) == false)
                        {
                            if (epigraphVO != null)
                            {
                                allZhanDouLi -= zhandouli;
                                m_MingWenZheZhaoGroup.transform.FindChild("MingWenPlace_" + epigraphVO.MWType).gameObject.SetActive(true);
                            }
                            else
                            {
                                MUDebug.Log("铭文表配置错误！");
                            }
                        }

                        // Clicking an equipped icon hides all slot effects, remembers the goods
                        // for XieXiaMinwWen and opens its tip with the MingWenLeft owner type.
                        gIcon.OnMouseButtonUp = new UIEventListener.VoidDelegate(
                            (GameObject s) =>
                            {
                                m_MingWeiEffectGroup.SetActive(false);
                                NowXieXiaGoodsData = gIcon.goodsData;
                                TMTools.ShowTip(gIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenLeft, gIcon.goodsData, true);

                            }
                        );
                    }
                }
            }
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even one:
            // 1234.5 shows 1234 and 1235.5 shows 1236.
            m_ZhanDouLiValue.text = Convert.ToInt32(allZhanDouLi).ToString();
        }

        //洗练
        public void XiLian_Click(GameObject go)
        {
            // On entry both grids are emptied, the suit list is rebuilt and SetTaoZhuangList
            // selects a row; clicking the active tab again does nothing.
            if (NowChildUI != 1)
            {
                SetTabActive(go);
                m_CaiLiaoGrid.GetComponent<UIGrid>().Clear();
                m_XiLianPropBagGrid.Clear();
                NowChildUI = 1;

                // The table is repositioned and its scroll view reset before the rows are rebuilt.
                m_TaoZhuangTable.Reposition(); //重新排列
                m_TaoZhuangTable.transform.parent.GetComponent<UIScrollView>().ResetPosition();

                // GetAllData returns rows, not suits, so the same SuitID is met once per row and
                // the duplicate check below keeps one entry per suit.
                AldaRix.Common.ListView<EpigraphSuitVO> MWsuitIDVO = EpigraphSuitVO.GetAllData();
                for (int i = 0; i < MWsuitIDVO.Count; i++) //所有的数据
                {
                    AldaRix.Common.ListView<EpigraphSuitVO> listEpigraph = EpigraphSuitVO.GetEpigraphSuitVOWithSuitID(MWsuitIDVO[i].SuitID);
                    // A suit is listed only if at least one of its rows has a non-empty
                    // XiLianProperty; when every row is blank the flag stays true and the suit is
                    // skipped.
                    bool notAllBlank = true;
                    for (int j = 0; j < listEpigraph.Count; j++) //同一套装没洗练属性的不显示
                    {
                        if (String.IsNullOrEmpty(listEpigraph[j].XiLianProperty) == false)
                        {
                            notAllBlank = false;
                        }
                    }
                    if (notAllBlank == true)
                    {
                        continue;
                    }
                    bool hasSame = false;
                    for (int k = 0; k < ListMWsuitID.Count; k++)
                    {
                        if (ListMWsuitID[k] == MWsuitIDVO[i].SuitID) //有重复的
                        {
                            hasSame = true;
                        }
                    }
                    if (hasSame == false)
                    {
                        ListMWsuitID.Add(MWsuitIDVO[i].SuitID);
                    }
                }
                SetTaoZhuangList();
            }
        }

        /// <summary>
        /// Returns the GoodsID of the first epigraph row whose comma-separated SuitID field
        /// contains suitId as a whole entry, or -1 when none does; e.g. field "3,12" matches 12 but
        /// field "123" does not.
        /// </summary>
        int GetGoodsIdInSuit(int suitId)
        {
            int goodId = -1;

            AldaRix.Common.ListView<EpigraphVO> EpigraphList = EpigraphVO.GetAllData();

            for (int t = 0; t < EpigraphList.Count; t++)
            {
                string[] strContent = EpigraphList[t].SuitID.Split(',');

                foreach (var sContent in strContent)
                {
                    if (sContent == suitId.ToString())
                    {
                        goodId = EpigraphList[t].GoodsID;
                        return goodId;
                    }
                }
            }

            return goodId;
        }

        //设置套装列表
        void SetTaoZhuangList()
        {
            // Starts from an empty table and empty lists, so each call fully replaces the rows
            // built before.
            this.m_TaoZhuangTable.Clear();
            this.ListHasAllGet.Clear();
            this.ListNoneAllGet.Clear();
            List<int> MingWenGoodsIDList = null;

            for (int i = 0; i < ListMWsuitID.Count; i++)
            {
                // The suit's first listed goods decides the occupation filter; suits whose first
                // goods belongs to another occupation are not shown.
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(GetGoodsIdInSuit(ListMWsuitID[i]));
                if (Global.Data.roleData.Occupation != goodVO._ToOccupation)//过滤职业
                {
                    continue;
                }

                int hasNum = 0;

                // NeedNum is the number of epigraph rows belonging to the suit, and
                // MingWenGoodsIDList their goods ids, both from GetTaoZhuangNeedNum.
                int NeedNum = GetTaoZhuangNeedNum(ListMWsuitID[i], out MingWenGoodsIDList);
                // The row template depends on the piece count; the template's scale is copied onto
                // the clone because the instance is created without a parent.
                Vector3 templateScale = GetTaoZhuangItem(NeedNum).transform.localScale;
                GameObject go = UnityEngine.Object.Instantiate(GetTaoZhuangItem(NeedNum)) as GameObject;
                go.transform.localScale = templateScale;
                go.SetActive(true);
                //功能开启特殊处理
                int depth = m_TaoZhuangTable.transform.parent.GetComponent<UIPanel>().depth;
                // The clone's panel is drawn 1000 above the table's panel depth.
                go.GetComponent<UIPanel>().depth = depth + 1000;
                // The displayed suit name comes from the first suit config row.
                EpigraphSuitVO eVo = EpigraphSuitVO.GetEpigraphSuitVOWithSuitID(ListMWsuitID[i])[0];
                UILabel label = GetLabel("TaoZhuangName", go);
                label.text = eVo.SuitName;
                UIEventListener.Get(go).onClick = TaoZhuangItem_Click;
                List<int> ShowSuiteBianKuang = new List<int>();
                if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.GoodsDataList != null)
                {
                    // Counts equipped goods whose Epigraph_SuitId matches as hasNum, adds their
                    // icons to the row and records each piece's MWType in ShowSuiteBianKuang.
                    for (int k = 0; k < Global.Data.roleData.GoodsDataList.Count; k++)
                    {
                        GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.GoodsDataList[k].GoodsID);
                        if (goodsVo != null && goodsVo.Categoriy == 500 && Global.Data.roleData.GoodsDataList[k].Using == 1)
                        {
                            EpigraphVO epigraphVoTemp = EpigraphVO.GetEpigraphVOWithGoodsID(Global.Data.roleData.GoodsDataList[k].GoodsID);

                            if (Global.Data.roleData.GoodsDataList[k].Epigraph_SuitId == ListMWsuitID[i]) //如果是同一套装
                            {
                                hasNum++;
                                GoodsIcon gIcon = GetGoodsIcon(Global.Data.roleData.GoodsDataList[k]);
                                gIcon.SetIconParent(GetGameObject("ItemGrid", go.gameObject).transform);
                                gIcon.OnMouseButtonUp = new UIEventListener.VoidDelegate(
                                    (GameObject s) =>
                                    {
                                        TMTools.ShowTip(gIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, gIcon.goodsData, true);
                                    }
                                );
                                gIcon.ShowZhanLi = false;
                                if (epigraphVoTemp != null)
                                {
                                    ShowSuiteBianKuang.Add(epigraphVoTemp.MWType);
                                }
                            }
                        }
                    }
                    GoodVO objaa = null;
                    //超出套装属性格子数的铭文也要显示
                    for (int k = 0; k < Global.Data.roleData.GoodsDataList.Count; k++)
                    {
                        objaa = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.GoodsDataList[k].GoodsID);
                        if (objaa != null && objaa.Categoriy == 500 && Global.Data.roleData.GoodsDataList[k].Using != 1 && Global.Data.roleData.GoodsDataList[k].Epigraph_SuitId == ListMWsuitID[i]) //如果是同一套装
                        {
                            EpigraphVO epigraphVoTemp = EpigraphVO.GetEpigraphVOWithGoodsID(objaa.ID);
                            bool isHave = false;//该类型铭文是否已存在
                            for (int h = 0; h < ShowSuiteBianKuang.Count; h++)
                            {
                                if (epigraphVoTemp != null)
                                {
                                    if (ShowSuiteBianKuang[h] == epigraphVoTemp.MWType)
                                    {
                                        isHave = true;
                                    }
                                }
                            }
                            if (!isHave)
                            {
                                GoodsIcon gIcon = GetGoodsIcon(Global.Data.roleData.GoodsDataList[k]);
                                gIcon.SetIconParent(GetGameObject("ItemGrid", go.gameObject).transform);
                                gIcon.SelectSprite.gameObject.SetActive(true);
                                gIcon.SelectSprite.spriteName = "WuPinKuang_Di01";
                                gIcon.SelectSprite.MakePixelPerfect();
                                gIcon.OnMouseButtonUp = new UIEventListener.VoidDelegate(
                                    (GameObject s) =>
                                    {
                                        TMTools.ShowTip(gIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, gIcon.goodsData, true);
                                    }
                                );
                                gIcon.ShowZhanLi = false;
                                if (epigraphVoTemp != null)
                                {
                                    ShowSuiteBianKuang.Add(epigraphVoTemp.MWType);
                                }
                            }
                        }
                    }
                }

                // For each suit goods id the role holds in no form at all, a masked placeholder
                // icon is built from "{id},1,0,0,0,0,0", so every piece of the suit appears on the
                // row.
                for (int j = 0; j < MingWenGoodsIDList.Count; j++)
                {
                    bool isHas = false; //判断背包里面是否有这个物品
                    if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.GoodsDataList != null)
                    {
                        for (int k = 0; k < Global.Data.roleData.GoodsDataList.Count; k++)
                        {
                            if (Global.Data.roleData.GoodsDataList[k].GoodsID == MingWenGoodsIDList[j])
                            {
                                isHas = true;
                                break;
                            }
                        }
                    }
                    if (isHas == false)
                    {
                        List<Server.Data.GoodsData> goodsDataList = UIHelper.ParseRewardGoodsList(
                            String.Format("{0},1,0,0,0,0,0", MingWenGoodsIDList[j]), 0, int.MaxValue);
                        GoodsIcon gIcon = GetGoodsIcon(goodsDataList[0]);
                        gIcon.SetIconParent(GetGameObject("ItemGrid", go.gameObject).transform);
                        gIcon.ZheZhao.gameObject.SetActive(true);
                        gIcon.ShowZhanLi = false;
                    }
                }
                // Rows with every piece equipped go to the first section, rows with fewer to the
                // second.
                if (NeedNum == hasNum)
                {
                    ListHasAllGet.Add(go);
                }
                else if (NeedNum > hasNum)
                {
                    ListNoneAllGet.Add(go);
                }

                // The name carries the suit id and equipped count, e.g. "12,3";
                // TaoZhuangItem_Click, SetBianKuang and the wash code all depend on this format.
                go.name = String.Format("{0},{1}", ListMWsuitID[i].ToString(), hasNum);
            }

            // Each non-empty section gets its caption (m_cap1 or m_cap2) added first, then its
            // rows are moved under the table with their scale restored after reparenting.
            if (ListHasAllGet.Count > 0)
            {
                GameObject hasAllCaption = NGUITools.AddChild(m_TaoZhuangTable.gameObject, m_cap1);
                hasAllCaption.SetActive(true);
                for (int i = 0; i < ListHasAllGet.Count; i++)
                {
                    Vector3 savedScale = ListHasAllGet[i].transform.localScale;
                    ListHasAllGet[i].transform.parent = m_TaoZhuangTable.transform;
                    ListHasAllGet[i].transform.localScale = savedScale;
                }
            }

            if (ListNoneAllGet.Count > 0)
            {
                GameObject noneAllCaption = NGUITools.AddChild(m_TaoZhuangTable.gameObject, m_cap2);
                noneAllCaption.SetActive(true);
                for (int i = 0; i < ListNoneAllGet.Count; i++)
                {
                    Vector3 savedScale = ListNoneAllGet[i].transform.localScale;
                    ListNoneAllGet[i].transform.parent = m_TaoZhuangTable.transform;
                    ListNoneAllGet[i].transform.localScale = savedScale;
                }
            }
            m_TaoZhuangTable.Reposition();

            // The first complete suit is selected, else the first incomplete one; with no rows at
            // all nothing is selected and nowSelectTaoZhuangItem keeps its earlier value.
            if (ListHasAllGet.Count > 0)
            {
                TaoZhuangItem_Click(ListHasAllGet[0].gameObject);
            }
            else if (ListNoneAllGet.Count > 0)
            {
                TaoZhuangItem_Click(ListNoneAllGet[0].gameObject);
            }

        }

        void TaoZhuangItem_Click(GameObject go)
        {
            // Highlights the clicked row, records it as the current suit and parses
            // "suitId,hasNum" from its name; e.g. "12,3" redraws the properties of suit 12 with 3
            // pieces equipped.
            SetBianKuang(go);
            for (int i = 0; i < m_TaoZhuangTable.transform.childCount; i++)
            {
                if (m_TaoZhuangTable.transform.GetChild(i).name == go.name)
                {
                    nowSelectTaoZhuangItem = go;
                }
            }

            int suitId = Convert.ToInt32(go.name.Split(',')[0]);
            int hasNum = Convert.ToInt32(go.name.Split(',')[1]);
            m_XiLianPropBagGrid.Clear();
            m_CaiLiaoGrid.GetComponent<UIGrid>().Clear();
            SetSuitPropItem(suitId, hasNum);
            m_XiLianPropBagGrid.Reposition();
        }

        /// <summary>
        /// Builds one checkable row per suit property from ListMySuitProp, named by its position,
        /// so the row index, the config row index and the server's property index all line up.
        /// </summary>
        void SetSuitPropItem(int suitID, int hasNum)
        {
            int index;
            AldaRix.Common.ListView<MySuitProp> propList = ListMySuitProp(suitID, out index);
            AldaRix.Common.ListView<EpigraphSuitVO> listEpigraph = EpigraphSuitVO.GetEpigraphSuitVOWithSuitID(suitID);

            for (int i = 0; i < propList.Count; i++)
            {
                GameObject go = NGUITools.AddChild(m_XiLianPropBagGrid.gameObject, m_GouXuan);
                go.SetActive(true);
                go.name = i.ToString();
                UIEventListener.Get(go).onClick = PropGouXuan_Click;
                UILabel propLabel = go.transform.FindChild("PropLabel").GetComponent<UILabel>();
                UILabel nextPropLabel = go.transform.FindChild("NextPropLabel").GetComponent<UILabel>();

                // The name source depends on PropType: PropType_Shuxing uses the four fixed stat
                // names, PropType_ShuXingID uses EpigraphTipsVO names, anything else uses
                // RoleTipVO names.
                if (propList[i].PropType == (int)Server.Data.PropType.PropType_Shuxing)
                {
                    propLabel.text = string.Format("{0} {1}", GetPropertyNameWithSiWei(propList[i].PropID), propList[i].PropValue);
                }
                else if (propList[i].PropType == (int)Server.Data.PropType.PropType_ShuXingID)
                {
                    propLabel.text = string.Format("{0} {1}", GetPropertyNameFormEpigraphTips(propList[i].PropID), propList[i].GetFormatValue(propList[i]).StrPropValue);
                }
                else
                {
                    propLabel.text = string.Format("{0} {1}", GetPropertyName(propList[i].PropID), propList[i].GetFormatValue(propList[i]).StrPropValue);
                }
                // The washed but unsaved value goes in the second label, with the arrow shown,
                // using the same name rules as the saved value.
                if (propList[i].NoSavePropType == (int)Server.Data.PropType.PropType_Shuxing)
                {
                    if (propList[i].NoSavePropID != -1) // -1 表明未洗练出来，或当前没有洗练后的属性
                    {
                        nextPropLabel.text = string.Format("{0} {1}", GetPropertyNameWithSiWei(propList[i].NoSavePropID), propList[i].NoSavePropValue);
                        go.transform.FindChild("JianTou").gameObject.SetActive(true);
                    }
                }
                else if (propList[i].NoSavePropType == (int)Server.Data.PropType.PropType_ShuXingID)
                {
                    if (propList[i].NoSavePropID != -1) // -1 表明未洗练出来，或当前没有洗练后的属性
                    {
                        nextPropLabel.text = string.Format("{0} {1}", GetPropertyNameFormEpigraphTips(propList[i].NoSavePropID), propList[i].GetFormatValue(propList[i]).StrNoSavePropValue);
                        go.transform.FindChild("JianTou").gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (propList[i].NoSavePropID != -1) // -1 表明未洗练出来，或当前没有洗练后的属性
                    {
                        nextPropLabel.text = string.Format("{0} {1}", GetPropertyName(propList[i].NoSavePropID), propList[i].GetFormatValue(propList[i]).StrNoSavePropValue);
                        go.transform.FindChild("JianTou").gameObject.SetActive(true);
                    }
                }
                List<int> listGoodsID = new List<int>();
                // While fewer pieces are equipped than the suit has, every row loses its collider,
                // the wash controls are hidden and the not-active text shows.
                if (GetTaoZhuangNeedNum(suitID, out listGoodsID) > hasNum)
                {
                    m_XiLianOperation.SetActive(false);
                    UnityEngine.Object.Destroy(go.GetComponent<BoxCollider>());
                    m_NoActiveTxt.SetActive(true);
                }
                else
                {
                    m_NoActiveTxt.SetActive(false);
                    // Rows after index are not yet activated by the equipped count, so they are
                    // greyed and made unclickable.
                    if (i > index)
                    {
                        go.transform.FindChild("PropLabel").GetComponent<UILabel>().color = new Color(142 / 255f, 142 / 255f, 142 / 255f);
                        go.transform.FindChild("NextPropLabel").GetComponent<UILabel>().color = new Color(142 / 255f, 142 / 255f, 142 / 255f);
                        UnityEngine.Object.Destroy(go.GetComponent<BoxCollider>());
                    }
                    else
                    {
                        // Rows whose config asks no wash material cannot be selected; otherwise
                        // the previously checked row is checked again through PropGouXuan_Click,
                        // which also redraws its cost.
                        if (listEpigraph[i].XiLianNeedGoods == String.Empty)
                        {
                            UnityEngine.Object.Destroy(go.GetComponent<BoxCollider>());

                        }
                        else
                        {
                            if (NowSelectIndex != -1 && i == NowSelectIndex)
                            {
                                PropGouXuan_Click(go);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Total number of saved suit properties across base, ext and special sets, counting a null
        /// set as zero.
        /// </summary>
        private static int GetPropCout(Server.Data.EpigraphSuitData epigraphSuitData)
        {
            int count = 0;
            if (epigraphSuitData.base_props !=null)
            {
                count += epigraphSuitData.base_props.Count;
            }
            if (epigraphSuitData.ext_props != null)
            {
                count += epigraphSuitData.ext_props.Count;
            }
            if (epigraphSuitData.special_props!=null)
            {
                count += epigraphSuitData.special_props.Count;
            }
            return count;
 
        }

        //洗练按钮
        public void XiLianBtn_Click(GameObject go)
        {

            // Uses the first checked row whose config has "moneyType,amount" and "goodsId,count"
            // forms, e.g. "2,500" asks 500 of currency type 2; the row index i is sent as the
            // property index with the suit id parsed from the selected row.
            for (int i = 0; i < m_XiLianPropBagGrid.transform.childCount; i++)
            {
                if (m_XiLianPropBagGrid.transform.GetChild(i).GetComponent<UIToggle>().value == true) //洗练属性
                {
                    AldaRix.Common.ListView<EpigraphSuitVO> listEpigraph = EpigraphSuitVO.GetEpigraphSuitVOWithSuitID(Convert.ToInt32(nowSelectTaoZhuangItem.name.Split(',')[0]));
                    if (listEpigraph[i].XiLianNeedMoney.Split(',').Length >= 2 && listEpigraph[i].XiLianNeedGoods.Split(',').Length >= 2)
                    {
                        // Currency is checked before material, so when both are short only the
                        // currency hint shows.
                        if (long.Parse(listEpigraph[i].XiLianNeedMoney.Split(',')[1]) <= GetCurrencyNum(Global.SafeConvertToInt32(listEpigraph[i].XiLianNeedMoney.Split(',')[0])))
                        {
                            if (Global.SafeConvertToInt32(listEpigraph[i].XiLianNeedGoods.Split(',')[1]) <= GoodsManager.GetTotalGoodsCountByID(Convert.ToInt32(listEpigraph[i].XiLianNeedGoods.Split(',')[0])))
                            {
                                AldaRix.GameEngine.Network.GameInstance.Game.XiLianMingWenCMD(nowSelectTaoZhuangItem.name.Split(',')[0], i);
                            }
                            else
                            {
                                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XILIANSUOXUCAILIAO6538"), 0, MainHintLogic.HintIconType.Goods);
                            }
                        }
                        else
                        {
                            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XILIANSUOXUHUOBI6539"), 0, MainHintLogic.HintIconType.Goods);
                        }
                        break;
                    }
                }
            }
        }

        //服务器消息
        public void XiLianServerData(Server.Data.EpigraphWashResultData epigraphWashResultData)
        {
            // The success hint and sound come before the result is checked, so they also play when
            // PropData is missing.
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XILIANCHENGGONG6540"), 0, MainHintLogic.HintIconType.Goods);

            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Alliance_Donate");

            if (epigraphWashResultData.PropData != null)
            {
                // The washed value is stored under the server's index in the selected suit's
                // nosave_props, replacing an older one, and the dictionary is created when absent;
                // the redraw then shows it as the next value of that row.
                int indexLocalServer = epigraphWashResultData.PropData.index;

                for (int i = 0; i < Global.Data.listEpigraphSuitData.Count; i++)
                {
                    if (Global.Data.listEpigraphSuitData[i].suitid == Convert.ToInt32(nowSelectTaoZhuangItem.name.Split(',')[0]))
                    {
                        if (Global.Data.listEpigraphSuitData[i].nosave_props != null)
                        {
                            if (Global.Data.listEpigraphSuitData[i].nosave_props.ContainsKey(indexLocalServer))
                            {
                                Global.Data.listEpigraphSuitData[i].nosave_props[indexLocalServer] = epigraphWashResultData.PropData;
                            }
                            else
                            {
                                Global.Data.listEpigraphSuitData[i].nosave_props.Add(indexLocalServer, epigraphWashResultData.PropData);
                            }
                        }
                        else
                        {
                            Global.Data.listEpigraphSuitData[i].nosave_props = new System.Collections.Generic.Dictionary<int, Server.Data.SuitPropData>();
                            Global.Data.listEpigraphSuitData[i].nosave_props.Add(indexLocalServer, epigraphWashResultData.PropData);
                        }
                    }
                }
                TaoZhuangItem_Click(nowSelectTaoZhuangItem);
            }
            else
            {
                MUDebug.Log("【WashLog】洗练返回的Result为0，表示洗练成功，但是EpigraphWashResultData.PropData为空！");
            }
        }

        //保存按钮
        void BaoCunBtn_Click(GameObject go)
        {
            // Acts on the first checked row only; an empty next-value label means nothing has been
            // washed there yet, so no save request is sent.
            for (int i = 0; i < m_XiLianPropBagGrid.transform.childCount; i++)
            {
                if (m_XiLianPropBagGrid.transform.GetChild(i).GetComponent<UIToggle>().value == true) //洗练属性
                {
                    if (String.IsNullOrEmpty(m_XiLianPropBagGrid.transform.GetChild(i).FindChild("NextPropLabel").GetComponent<UILabel>().text)) //没有数据
                    {
                        AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MEIYOUKEBAOCUNDE6541"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else
                    {
                        AldaRix.GameEngine.Network.GameInstance.Game.XiLianMingWenCaoZuoCMD(Convert.ToInt32(nowSelectTaoZhuangItem.name.Split(',')[0]), i);
                    }
                    break;
                }
            }
        }

        //服务器相应 保存按钮
        public void BaoCunServerData()
        {
            // For the selected suit, the unsaved entry whose index equals the saved entry at
            // NowSelectIndex replaces it; e.g. with NowSelectIndex 2 and nosave_props {2: washed},
            // base_props[2] becomes washed and nosave_props ends empty, so the row shows no arrow
            // after the redraw.
            Server.Data.EpigraphSuitData epigraphSuitDataTemp = null;
            for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.listEpigraphSuitData.Count; i++)
            {
                epigraphSuitDataTemp = AldaRix.GameEngine.Logic.Global.Data.listEpigraphSuitData[i];
                if (epigraphSuitDataTemp.suitid == Convert.ToInt32(nowSelectTaoZhuangItem.name.Split(',')[0]))
                {
                    if (epigraphSuitDataTemp.base_props != null && epigraphSuitDataTemp.nosave_props != null)
                    {
                        IEnumerator<KeyValuePair<int, global::Server.Data.SuitPropData>> ieTemp =
                            epigraphSuitDataTemp.nosave_props.GetEnumerator();

                        int nosavePropIndex = -1;

                        while (ieTemp.MoveNext())
                        {
                            if (epigraphSuitDataTemp.base_props.ContainsKey(NowSelectIndex))
                            {
                                if (ieTemp.Current.Value.index == epigraphSuitDataTemp.base_props[NowSelectIndex].index)
                                {
                                    epigraphSuitDataTemp.base_props[NowSelectIndex] = ieTemp.Current.Value;
                                    nosavePropIndex = ieTemp.Current.Value.index;
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BAOCUNSHUXINGCHENGGONG6542"), 0, MainHintLogic.HintIconType.Goods);
                                }
                            }
                        }

                        // Removal waits until the loop has ended because changing a Dictionary
                        // while enumerating it makes the next MoveNext throw.
                        if (nosavePropIndex >= 0)
                        {
                            epigraphSuitDataTemp.nosave_props.Remove(nosavePropIndex);
                        }

                    }
                    // The same replacement is then tried on ext_props; special_props are not
                    // looked at here.
                    if (epigraphSuitDataTemp.ext_props != null && epigraphSuitDataTemp.nosave_props != null)
                    {
                        IEnumerator<KeyValuePair<int, global::Server.Data.SuitPropData>> ieTemp =
                            epigraphSuitDataTemp.nosave_props.GetEnumerator();

                        int nosavePropIndex = -1;

                        while (ieTemp.MoveNext())
                        {
                            if (epigraphSuitDataTemp.ext_props.ContainsKey(NowSelectIndex))
                            {
                                if (ieTemp.Current.Value.index == epigraphSuitDataTemp.ext_props[NowSelectIndex].index)
                                {
                                    epigraphSuitDataTemp.ext_props[NowSelectIndex] = ieTemp.Current.Value;
                                    nosavePropIndex = ieTemp.Current.Value.index;
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BAOCUNSHUXINGCHENGGONG6542"), 0, MainHintLogic.HintIconType.Goods);
                                }
                            }

                        }

                        if (nosavePropIndex >= 0)
                        {
                            epigraphSuitDataTemp.nosave_props.Remove(nosavePropIndex);
                        }
                    }
                }
            }
            TaoZhuangItem_Click(nowSelectTaoZhuangItem);

            // Hides the network wait indicator after the redraw.
            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
        }

        //回收
        public void HuiShou_Click(GameObject go)
        {
            // Entering the tab clears all five quality toggles, sets the batch flag and creates
            // two new 120-cell bags; the price is computed while the left bag is still empty, so
            // it shows 0.
            if (NowChildUI != 2)
            {
                SetTabActive(go);
                NowChildUI = 2;
                m_toggleGreen.value = false;
                m_toggleBlue.value = false;
                m_togglePurple.value = false;
                m_toggleOrange.value = false;
                m_toggleRed.value = false;
                isPiLiangCaoZuo = true;  //默认批量操作

                HuiShouLeftBackPack = new BackPackClass(m_HuiShouLeftGrid, 120, m_GoodIconItem);
                HuiShouRightBackPack = new BackPackClass(m_HuiShouRigthGrid, 120, m_GoodIconItem);
                PiLiangCaoZuoBtn_Click(m_PiLiangCaoZuoBtn.gameObject);              
                calculateAllSellMoney();
                HuiShouRightBackPack.SetGridGoods(AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenHuiShouRight);
            }
        }

        //批量操作
        void PiLiangCaoZuoBtn_Click(GameObject go)
        {
        }

        //全部回收
        void QuanBuHuiShouBtn_Click(GameObject go)
        {
            // Sends the database Ids of every goods in the left bag; the bag itself is only
            // emptied when the recycle reply reports 0 in RegisterSocketEvent.
            List<long> listId = new List<long>();
            for (int i = 0; i < HuiShouLeftBackPack.ListItemClass.Count; i++)
            {
                if (HuiShouLeftBackPack.ListItemClass[i].goodsData != null)
                {
                    listId.Add(HuiShouLeftBackPack.ListItemClass[i].goodsData.Id);
                }
            }

            if (listId.Count > 0)
            {
                AldaRix.GameEngine.Network.GameInstance.Game.HuiShouMingWenCMD(listId);
            }
            else
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_QINGXIANFANGRUYAOHUI6543"), 0, MainHintLogic.HintIconType.Goods);
            }
        }

        /// <summary>
        /// Empties the left bag and recomputes, so the price label returns to 0.
        /// </summary>
        public void HuiShouServerData()
        {
            HuiShouLeftBackPack.ClearBackPack();
            calculateAllSellMoney();
        }

        /// <summary>
        /// The equip request is sent only when a slot's PlaceID equals the goods' MWType; with no
        /// epigraph config or no such slot nothing is sent, though NowWillZhuangPei is still
        /// overwritten.
        /// </summary>
        public void ZhuangPeiMW(Server.Data.GoodsData goodsData)
        {
            NowWillZhuangPei = goodsData;
            EpigraphVO epigraphVo = EpigraphVO.GetEpigraphVOWithGoodsID(goodsData.GoodsID);
            for (int i = 0; i < m_MingWeiGroup.transform.childCount; i++)
            {
                Transform trans = m_MingWeiGroup.transform.GetChild(i);
                if (epigraphVo != null && trans.GetComponent<MingWenPlace>().PlaceID == epigraphVo.MWType) //对应位置上
                {
                    AldaRix.GameEngine.Network.GameInstance.Game.ZhuangPeiMingWenCMD(goodsData.Id);
                    break;
                }
            }
        }

        /// <summary>
        /// Finds the slot for NowWillZhuangPei; mode 1 when it already holds goods, so the old
        /// piece is swapped out, mode 0 when it was empty.
        /// </summary>
        public void ServerMsgZhuangPei()
        {
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Inscription_Chuan");
            //装配成功             
            EpigraphVO epigraphVo = EpigraphVO.GetEpigraphVOWithGoodsID(NowWillZhuangPei.GoodsID);
            for (int i = 0; i < m_MingWeiGroup.transform.childCount; i++)
            {
                Transform trans = m_MingWeiGroup.transform.GetChild(i);
                if (epigraphVo != null && trans.GetComponent<MingWenPlace>().PlaceID == epigraphVo.MWType) //对应位置上
                {
                    if (trans.GetComponent<MingWenPlace>().NowGoodsData != null)
                    {
                        ReSetBackPack(1, trans, trans.GetComponent<MingWenPlace>().NowGoodsData);
                    }
                    else
                    {
                        ReSetBackPack(0, trans, trans.GetComponent<MingWenPlace>().NowGoodsData);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the new goods from the right bag; on a swap, the old goods goes back into the
        /// bag, its icon (child 0) is destroyed, its power is subtracted when it is usable and its
        /// slot effects are turned off.
        /// </summary>
        void ReSetBackPack(int type, Transform transformMW, Server.Data.GoodsData LastZhuangPei)
        {
            MingWenRightBackPack.DeleteGoods(NowWillZhuangPei);
            if (type == 1) //有替换物品  
            {
                MingWenRightBackPack.AddOneGoodsIn(LastZhuangPei, AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenRight);
                UnityEngine.Object.Destroy(transformMW.GetChild(0).gameObject);
                transformMW.GetComponent<MingWenPlace>().NowGoodsData = null;
                GoodVO good = ConfigVO<GoodVO>.Instance.GetData(LastZhuangPei.GoodsID);
                if (GoodsManager.CanUseGoods(good.ID, false, true, false, good) == true)
                {
                    m_ZhanDouLiValue.text = (Convert.ToInt32(m_ZhanDouLiValue.text) - Convert.ToInt32(GetZhanDouLi(LastZhuangPei))).ToString();
                }
                m_MingWeiEffectGroup.transform.GetChild(transformMW.GetComponent<MingWenPlace>().PlaceID - 1).GetChild(0).gameObject.SetActive(false);                
                m_MingWeiEffectGroup.transform.GetChild(transformMW.GetComponent<MingWenPlace>().PlaceID - 1).GetChild(1).gameObject.SetActive(false);
            }

            // Builds the new icon in the slot, hides its frame parts, adds its power to the label
            // and writes the "+level" text, e.g. level 4 shows "+4".
            GoodsIcon gIcon = GetGoodsIcon(NowWillZhuangPei);
            gIcon.SetIconParent(transformMW);
            gIcon.BackgroundSprite.gameObject.SetActive(false);
            gIcon.BindingSprite.gameObject.SetActive(false);
            gIcon.effectRoot.gameObject.SetActive(false);           
            gIcon.EnhanceLevel.gameObject.SetActive(false);
            transformMW.GetComponent<MingWenPlace>().NowGoodsData = NowWillZhuangPei;

            m_ZhanDouLiValue.text = (Convert.ToInt32(m_ZhanDouLiValue.text) + Convert.ToInt32(GetZhanDouLi(NowWillZhuangPei))).ToString();

            int MWPlaceID = transformMW.GetComponent<MingWenPlace>().PlaceID;
            m_MingWeiLvGroup.transform.FindChild("MingWenPlace_" + MWPlaceID).GetComponent<UILabel>().text = NowWillZhuangPei.Forge_level <= 0 ? string.Empty : "+" + NowWillZhuangPei.Forge_level;
           
                // Effect child 0 plays for 0.8 s and is then hidden by the delayed callback, while
                // child 1 stays on as long as the slot is filled.
                m_MingWeiEffectGroup.transform.GetChild(transformMW.GetComponent<MingWenPlace>().PlaceID - 1).GetChild(0).gameObject.SetActive(true);
                //------------铭文特效只展开一次
                UIHelper.DelayInvoke(0.8f, (object s, EventArgs e) =>
                {
                    m_MingWeiEffectGroup.transform.GetChild(transformMW.GetComponent<MingWenPlace>().PlaceID - 1).GetChild(0).gameObject.SetActive(false);
                });
                m_MingWeiEffectGroup.transform.GetChild(transformMW.GetComponent<MingWenPlace>().PlaceID - 1).GetChild(1).gameObject.SetActive(true);
         
            m_MingWenZheZhaoGroup.transform.FindChild("MingWenPlace_" + MWPlaceID).gameObject.SetActive(false);

            gIcon.OnMouseButtonUp = new UIEventListener.VoidDelegate(
                (GameObject s) =>
                {
                    m_MingWeiEffectGroup.SetActive(false);
                    NowXieXiaGoodsData = gIcon.goodsData;
                    TMTools.ShowTip(gIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenLeft, gIcon.goodsData, true);
                }
            );
            // The right bag's icons are refreshed because the set of equipped goods has changed.
            RefreshZhanLiState();
        }

        /// <summary>
        /// 刷新铭文是否可上阵
        /// </summary>
        private void RefreshZhanLiState()
        {
            // Calls SetZhanLiSprite on each right-bag icon that exists; cells without a GoodsIcon
            // are skipped.
            if (MingWenRightBackPack != null && MingWenRightBackPack.ListItemClass != null)
            {
                MingWenRightBackPack.ListItemClass.ForEach(e =>
                {
                    if (e != null && e.backPackBG)
                    {
                        //1.获取格子图标
                        var _mwIcon = e.backPackBG.GetComponentInChildren<GoodsIcon>();
                        if (_mwIcon)
                        {
                            _mwIcon.SetZhanLiSprite(_mwIcon.goodsData, null);
                        }
                    }
                });
            }
        }

        public void XieXiaMinwWen()
        {
            Server.Data.GoodsData goodsData = null;
            // Empties the slot whose goods has the same Id as NowXieXiaGoodsData: destroys the
            // icon, subtracts its power when usable, clears the level label, both effects and the
            // mask. The goods is added to the right bag after the scan.
            for (int i = 0; i < m_MingWeiGroup.transform.childCount; i++)
            {
                Transform trans = m_MingWeiGroup.transform.GetChild(i);
                goodsData = trans.GetComponent<MingWenPlace>().NowGoodsData;
                if (goodsData != null && goodsData.Id == NowXieXiaGoodsData.Id) //对应位置上
                {
                    UnityEngine.Object.Destroy(trans.GetChild(0).gameObject);
                    trans.GetComponent<MingWenPlace>().NowGoodsData = null;
                    GoodVO good = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (GoodsManager.CanUseGoods(good.ID, false, true, false, good) == true)
                    {
                        m_ZhanDouLiValue.text = (Convert.ToInt32(m_ZhanDouLiValue.text) - Convert.ToInt32(GetZhanDouLi(goodsData))).ToString();
                    }
                    int MWPlaceID = trans.GetComponent<MingWenPlace>().PlaceID;
                    m_MingWeiLvGroup.transform.FindChild("MingWenPlace_" + MWPlaceID).GetComponent<UILabel>().text = string.Empty;
                    m_MingWeiEffectGroup.transform.GetChild(trans.GetComponent<MingWenPlace>().PlaceID - 1).GetChild(0).gameObject.SetActive(false);
                    m_MingWeiEffectGroup.transform.GetChild(trans.GetComponent<MingWenPlace>().PlaceID - 1).GetChild(1).gameObject.SetActive(false);
                    m_MingWenZheZhaoGroup.transform.FindChild("MingWenPlace_" + MWPlaceID).gameObject.SetActive(false);
                }
            }

            MingWenRightBackPack.AddOneGoodsIn(NowXieXiaGoodsData, AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenRight);
            RefreshZhanLiState();
        }

        //设置批量操作 状态
        void SetPiLianCaoZuoState()
        {
            // Applies the current flag to the check frame, the select sprite and both bags, then
            // flips it, so each call sets the state for the next call's opposite.
            m_PiLiangCaoZuoBtn.transform.FindChild("XuanZhongKuang").gameObject.SetActive(isPiLiangCaoZuo);
            m_SelectSprite.SetActive(isPiLiangCaoZuo);
            HuiShouLeftBackPack.isPiLiangState = isPiLiangCaoZuo;
            HuiShouRightBackPack.isPiLiangState = isPiLiangCaoZuo;
            isPiLiangCaoZuo = !isPiLiangCaoZuo;
        }

        void toggleGreen_Click(GameObject go)
        {
            // When the toggle reads false, every white or green goods in the right bag is moved to
            // the left bag; when it reads true, the same qualities move back.
            if (m_toggleGreen.value == false)
            {
                for (int i = 0; i < HuiShouRightBackPack.ListItemClass.Count; i++)
                {
                    if (HuiShouRightBackPack.ListItemClass[i].goodsData != null)
                    {
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(HuiShouRightBackPack.ListItemClass[i].goodsData.GoodsID);
                        if (good.GoodsQuality == (int)Qualitys.Qua_White || good.GoodsQuality == (int)Qualitys.Qua_Green)
                        {
                            SetMingWenToHuiShou(HuiShouRightBackPack.ListItemClass[i].goodsData);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < HuiShouLeftBackPack.ListItemClass.Count; i++)
                {
                    if (HuiShouLeftBackPack.ListItemClass[i].goodsData != null)
                    {
                        GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(HuiShouLeftBackPack.ListItemClass[i].goodsData.GoodsID);
                        if (goodsVo.GoodsQuality == (int)Qualitys.Qua_White || goodsVo.GoodsQuality == (int)Qualitys.Qua_Green)
                        {
                            SetMingWenToBackPack(HuiShouLeftBackPack.ListItemClass[i].goodsData);
                        }
                    }
                }
            }
        }

        //未经洗练属性 勾选框点击事件
        void PropGouXuan_Click(GameObject go)
        {
            // The row is always checked, never unchecked, and its name gives NowSelectIndex.
            go.GetComponent<UIToggle>().value = true;
            m_CaiLiaoGrid.GetComponent<UIGrid>().Clear();
            NowSelectIndex = Convert.ToInt32(go.name);
            AldaRix.Common.ListView<EpigraphSuitVO> listEpigraph = EpigraphSuitVO.GetEpigraphSuitVOWithSuitID(Convert.ToInt32(nowSelectTaoZhuangItem.name.Split(',')[0]));

            for (int i = 0; i < listEpigraph.Count; i++)
            {
                if (i == Convert.ToInt32(go.name))
                {
                    // A "goodsId,count" config builds one material icon showing held/needed, e.g.
                    // "3/5" in red with the mask on when fewer are held than needed; the cost
                    // label shows the amount part of XiLianNeedMoney.
                    if (listEpigraph[i].XiLianNeedGoods.Split(',').Length >= 2)
                    {
                        m_XiLianOperation.SetActive(true);
                        string goodsID = listEpigraph[i].XiLianNeedGoods.Split(',')[0];
                        string cout = listEpigraph[i].XiLianNeedGoods.Split(',')[1];
                        List<Server.Data.GoodsData> goodsDataList = UIHelper.ParseRewardGoodsList(
                            String.Format("{0},{1},{2},{3},{4},{5},{6}", goodsID, cout, 0, 0, 0, 0, 0), 0, int.MaxValue);
                        GoodsIcon gIcon = GetGoodsIcon(goodsDataList[0]);
                        gIcon.OnMouseButtonUp = new UIEventListener.VoidDelegate(
                            (GameObject s) =>
                            {
                                TMTools.ShowTip(gIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, gIcon.goodsData, true);
                            }
                        );
                        gIcon.SetIconParent(m_CaiLiaoGrid.transform);

                        int totalNum = GoodsManager.GetTotalGoodsCountByID(Convert.ToInt32(goodsID));
                        gIcon.GoodsNum.text = totalNum + "/" + cout;
                        if (listEpigraph[i].XiLianNeedMoney.Split(',').Length >= 2)
                        {
                            m_CostType.transform.FindChild("CostValue").GetComponent<UILabel>().text = listEpigraph[i].XiLianNeedMoney.Split(',')[1].ToString();
                        }

                        gIcon.GoodsNum.gameObject.SetActive(true);
                        if (GoodsManager.GetTotalGoodsCountByID(Convert.ToInt32(goodsID)) < Convert.ToInt32(cout))
                        {
                            gIcon.GoodsNum.color = new Color(1, 0, 0);
                            gIcon.ZheZhao.gameObject.SetActive(true);
                        }
                        else
                        {
                            gIcon.GoodsNum.color = new Color(1, 1, 1);
                            gIcon.ZheZhao.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        m_XiLianOperation.SetActive(false);
                    }
                }
            }
        }

        //铭文套装品阶点击事件
        void toggleQuality_Click(GameObject go)
        {
            // Maps the clicked toggle to one quality (blue Qua_Blue, purple Qua_Blue2, orange
            // Qua_Blue3, red Qua_Blue4, anything else Qua_White); unlike the green toggle, each
            // matches exactly one quality.
            int i = 0;
            if (go == m_toggleBlue.gameObject)
            {
                i = (int)Qualitys.Qua_Blue;
            }
            else if (go == m_togglePurple.gameObject)
            {
                i = (int)Qualitys.Qua_Blue2;
            }
            else if (go == m_toggleOrange.gameObject)
            {
                i = (int)Qualitys.Qua_Blue3;
            }
            else if (go == m_toggleRed.gameObject)
            {
                i = (int)Qualitys.Qua_Blue4;
            }
            else
            {
                i = (int)Qualitys.Qua_White;
            }

            // A false value moves goods of that quality from the right bag to the left; true moves
            // them back.
            if (go.GetComponent<UIToggle>().value == false)
            {
                for (int k = 0; k < HuiShouRightBackPack.ListItemClass.Count; k++)
                {
                    if (HuiShouRightBackPack.ListItemClass[k].goodsData != null)
                    {
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(HuiShouRightBackPack.ListItemClass[k].goodsData.GoodsID);
                        if (good.GoodsQuality == i)
                        {
                            SetMingWenToHuiShou(HuiShouRightBackPack.ListItemClass[k].goodsData);
                        }
                    }
                }
            }
            else
            {
                for (int k = 0; k < HuiShouLeftBackPack.ListItemClass.Count; k++)
                {
                    if (HuiShouLeftBackPack.ListItemClass[k].goodsData != null)
                    {
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(HuiShouLeftBackPack.ListItemClass[k].goodsData.GoodsID);
                        if (good.GoodsQuality == i)
                        {
                            SetMingWenToBackPack(HuiShouLeftBackPack.ListItemClass[k].goodsData);
                        }
                    }
                }
            }
        }

        public void ServerClearUp()
        {
            // Empties every filled cell of the MingWen right bag and destroys its icon, then
            // refills the bag from the goods list.
            for (int i = 0; i < MingWenRightBackPack.ListItemClass.Count; i++)
            {
                if (MingWenRightBackPack.ListItemClass[i].goodsData != null)
                {
                    MingWenRightBackPack.ListItemClass[i].goodsData = null;
                    UnityEngine.Object.Destroy(MingWenRightBackPack.ListItemClass[i].backPackBG.transform.GetChild(0).gameObject);
                }
            }
            MingWenRightBackPack.SetGridGoods(AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenRight);
        }

        //未洗练属性
        public static string GetPropertyName(int property)
        {
            // Name from RoleTipVO, or the localized invalid-property text when the id has no row.
            var roleTipVo = ConfigVO<RoleTipVO>.Instance.GetData(property);
            if (roleTipVo != null)
                return roleTipVo.Name;

            return Localization.Get("STR_WUXIAOSHUXING6544");
        }

        //未洗练属性
        public static string GetPropertyNameFormEpigraphTips(int property)
        {
            // Same fallback as GetPropertyName, but looked up in EpigraphTipsVO.
            var epigraphTipsVO = ConfigVO<EpigraphTipsVO>.Instance.GetData(property);
            if (epigraphTipsVO != null)
                return epigraphTipsVO.Name;

            return Localization.Get("STR_WUXIAOSHUXING6544");
        }

        public static string GetPropertyNameWithSiWei(int property)
        {
            // Ids 0 to 3 are the four fixed stat names; any other id gets the invalid-property
            // text.
            switch (property)
            {
                case 0:
                    return  Localization.Get("STR_JIADIAN_LILIANG");
                case 1:
                    return Localization.Get("STR_JIADIAN_ZHILI");
                case 2:
                    return Localization.Get("STR_JIADIAN_MINJIE");
                case 3:
                    return Localization.Get("STR_JIADIAN_TILI");
            }

            return Localization.Get("STR_WUXIAOSHUXING6544");
        }

        int GetTaoZhuangNeedNum(int suitId, out List<int> listGoodsID)
        {
            // Counts epigraph rows whose comma-separated SuitID contains suitId; the break counts
            // a row once even if it lists the id twice. E.g. rows "5", "5,7" and "7" with suitId 5
            // give 2 and the goods ids of the first two rows.
            List<int> returnGoodsIDList = new List<int>();
            int suitGoodsCount = 0;
            AldaRix.Common.ListView<EpigraphVO> EpigraphList = EpigraphVO.GetAllData();

            for (int t = 0; t < EpigraphList.Count; t++)
            {
                string[] strContent = EpigraphList[t].SuitID.Split(',');

                foreach (var sContent in strContent)
                {
                    if (sContent == suitId.ToString())
                    {
                        suitGoodsCount += 1;

                        returnGoodsIDList.Add(EpigraphList[t].GoodsID);
                        break;
                    }
                }
            }

            listGoodsID = returnGoodsIDList;

            return suitGoodsCount;
        }

        GameObject GetTaoZhuangItem(int NeedMingWenCout)
        {
            // Templates start at child 0 for two-piece suits, so a suit of NeedMingWenCout pieces
            // uses child NeedMingWenCout - 2; counts below 2 or above the template count have no
            // child to return.
            return m_TaoZhuangItemGroup.transform.GetChild(NeedMingWenCout - 2).gameObject;
        }

        public void SetMingWenToHuiShou(Server.Data.GoodsData goodsData)
        {
            // Moves one goods from the right recycle bag to the left and reprices.
            HuiShouRightBackPack.DeleteGoods(goodsData);
            HuiShouLeftBackPack.AddOneGoodsIn(goodsData, AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenHuiShouLeft);
            calculateAllSellMoney();
        }

        public void SetMingWenToBackPack(Server.Data.GoodsData goodsData)
        {
            // The reverse of SetMingWenToHuiShou, also followed by repricing.
            HuiShouLeftBackPack.DeleteGoods(goodsData);
            HuiShouRightBackPack.AddOneGoodsIn(goodsData, AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenHuiShouRight);
            calculateAllSellMoney();
        }

        public void calculateAllSellMoney()
        {
            // Sums the amount part of each left goods' RecoveryForMoney "type,amount", e.g.
            // "3,100" and "3,250" give 350; the currency icon uses the type of the last priced
            // goods, and -1 when the bag is empty.
            long moneyNum = 0;
            int sellMoneyType = -1;
            for (int i = 0; i < HuiShouLeftBackPack.ListItemClass.Count; i++)
            {
                if (HuiShouLeftBackPack.ListItemClass[i].goodsData != null)
                {
                    EpigraphVO epigraphVo = EpigraphVO.GetEpigraphVOWithGoodsID(HuiShouLeftBackPack.ListItemClass[i].goodsData.GoodsID);
                    if (epigraphVo != null)
                    {
                        moneyNum += long.Parse(epigraphVo.RecoveryForMoney.Split(',')[1]);
                        sellMoneyType = Global.SafeConvertToInt32(epigraphVo.RecoveryForMoney.Split(',')[0]);
                    }
                    else
                    {
                        MUDebug.LogError("Epigraph表中没有找到GoodsID为 " + HuiShouLeftBackPack.ListItemClass[i].goodsData.GoodsID + "的铭文");
                    }
                }
            }

            m_SellMoney.GetComponent<UISprite>().spriteName = GameStoreBaseUILogic.GetMoneyTypeSpriteName(sellMoneyType);
            m_SellMoney.transform.FindChild("CostValue").GetComponent<UILabel>().text = moneyNum.ToString();
        }

        /// <summary>
        /// 获得可洗练的属性
        /// </summary>
        /// <returns></returns>
        public static AldaRix.Common.ListView<EpigraphSuitVO> GetListXiLianVO(int SuitID, int NeedNum)
        {
            // Keeps the rows whose NeedNum is at most the given count; if none qualify the full
            // list is returned instead, e.g. needs 2, 4, 6 with count 3 give the first row, with
            // count 1 all three.
            AldaRix.Common.ListView<EpigraphSuitVO> tempList = EpigraphSuitVO.GetEpigraphSuitVOWithSuitID(SuitID);
            AldaRix.Common.ListView<EpigraphSuitVO> returnList = new AldaRix.Common.ListView<EpigraphSuitVO>();
            bool isAll = true;
            for (int i = 0; i < tempList.Count; i++)
            {
                if (tempList[i].NeedNum <= NeedNum)
                {
                    returnList.Add(tempList[i]);
                    isAll = false;
                }
            }
            if (isAll)
            {
                return tempList;
            }
            return returnList;
        }

        //设置套装选中边框
        void SetBianKuang(GameObject obj)
        {
            // Rows are matched by name, which is unique per suit, and caption rows are skipped
            // because they have no BianKuang child.
            for (int i = 0; i < m_TaoZhuangTable.transform.childCount; i++)
            {
                if (m_TaoZhuangTable.transform.GetChild(i).name == obj.name)
                {
                    obj.transform.FindChild("BianKuang").gameObject.SetActive(true);
                }
                else if (m_TaoZhuangTable.transform.GetChild(i).FindChild("BianKuang") != null)
                {
                    m_TaoZhuangTable.transform.GetChild(i).FindChild("BianKuang").gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 获得套装的属性列表，index为已激活的最后一条属性的序号
        /// </summary>
        public static AldaRix.Common.ListView<MySuitProp> ListMySuitProp(int suitID, out int index)
        {
            AldaRix.Common.ListView<MySuitProp> propList = new AldaRix.Common.ListView<MySuitProp>();
            int propCount = 0;
            if (Global.Data != null && Global.Data.listEpigraphSuitData != null)
            {
                for (int i = 0; i < Global.Data.listEpigraphSuitData.Count; i++)
                {
                    if (Global.Data.listEpigraphSuitData[i].suitid == suitID)
                    {
                        propCount = GetPropCout(Global.Data.listEpigraphSuitData[i]);
                    }
                }
            }

            // Counts equipped goods of this suit by Epigraph_SuitId alone, without checking the
            // goods category.
            int usingNum = 0; //已装备的同套装铭文数
            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.GoodsDataList != null)
            {
                for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
                {
                    if (Global.Data.roleData.GoodsDataList[i].Using == 1 && Global.Data.roleData.GoodsDataList[i].Epigraph_SuitId == suitID)
                    {
                        usingNum++;
                    }
                }
            }
            else
            {
                MUDebug.LogError("Global.Data.roleData.GoodsDataList中有 null");
            }

            AldaRix.Common.ListView<EpigraphSuitVO> listEpigraph = EpigraphSuitVO.GetEpigraphSuitVOWithSuitID(suitID);
            // index ends as the number of activated rows minus one, so it is the last activated
            // row only when config rows are ordered by rising NeedNum: needs 2, 4, 6 with 4
            // equipped give index 1.
            index = -1;
            Dictionary<int, Server.Data.SuitPropData> allPropDic = GetAllPropDic(suitID);
            for (int i = 0; i < listEpigraph.Count; i++)
            {
                int noSavePropType = -1;
                int noSavePropID = -1;
                double noSavePropValue = -1;
                Dictionary<int, Server.Data.SuitPropData> noSavePropDic = GetAllNoSavePropDic(suitID);
                if (noSavePropDic.ContainsKey(i))
                {
                    noSavePropType = noSavePropDic[i].propType;
                    noSavePropID = noSavePropDic[i].propID;
                    noSavePropValue = noSavePropDic[i].propValue;
                }

                // When the saved properties cover every config row, all rows show saved values;
                // otherwise activated rows show saved values and the rest show their config
                // values, so an activated row needs a saved entry under its position.
                if (listEpigraph.Count <= allPropDic.Count)
                {
                    propList.Add(new MySuitProp(allPropDic[i].propType, allPropDic[i].propID, allPropDic[i].propValue, noSavePropType, noSavePropID, noSavePropValue, listEpigraph[i].NeedNum));
                    if (listEpigraph[i].NeedNum <= usingNum)
                    {
                        index = index + 1;
                    }
                }
                else if (listEpigraph[i].NeedNum <= usingNum)
                {
                    propList.Add(new MySuitProp(allPropDic[i].propType, allPropDic[i].propID, allPropDic[i].propValue, noSavePropType, noSavePropID, noSavePropValue, listEpigraph[i].NeedNum));
                    index = index + 1;
                }
                else
                {
                    propList.Add(new MySuitProp(listEpigraph[i].SuitType, listEpigraph[i].SuitPropertyType, listEpigraph[i].SuitProperty, noSavePropType, noSavePropID, noSavePropValue, listEpigraph[i].NeedNum));
                }
            }
            return propList;
        }

        //套装已保存的全部属性
        private static Dictionary<int, Server.Data.SuitPropData> GetAllPropDic(int suitID)
        {
            // Merges base, ext and special properties keyed by row position; Dictionary.Add throws
            // on a key already present, so the three sets must use distinct indexes.
            Dictionary<int, Server.Data.SuitPropData> propDic = new Dictionary<int, Server.Data.SuitPropData>();
            Server.Data.EpigraphSuitData suitData = null;
            if (Global.Data.listEpigraphSuitData != null)
            {
                for (int i = 0; i < Global.Data.listEpigraphSuitData.Count; i++)
                {
                    suitData = Global.Data.listEpigraphSuitData[i];
                    if (suitData != null && suitData.suitid == suitID)
                    {
                        if (suitData.base_props != null)
                        {
                            Dictionary<int, Server.Data.SuitPropData>.Enumerator ieBase = suitData.base_props.GetEnumerator();
                            while (ieBase.MoveNext())
                            {
                                propDic.Add(ieBase.Current.Key, ieBase.Current.Value);
                            }
                        }
                        if (suitData.ext_props != null)
                        {
                            Dictionary<int, Server.Data.SuitPropData>.Enumerator ieExt = suitData.ext_props.GetEnumerator();
                            while (ieExt.MoveNext())
                            {
                                propDic.Add(ieExt.Current.Key, ieExt.Current.Value);
                            }
                        }
                        if (suitData.special_props != null)
                        {
                            Dictionary<int, Server.Data.SuitPropData>.Enumerator ieSpecial = suitData.special_props.GetEnumerator();
                            while (ieSpecial.MoveNext())
                            {
                                propDic.Add(ieSpecial.Current.Key, ieSpecial.Current.Value);
                            }
                        }
                    }
                }
            }
            return propDic;
        }

        //套装洗练后未保存的属性
        private static Dictionary<int, Server.Data.SuitPropData> GetAllNoSavePropDic(int suitID)
        {
            // Collects the washed but unsaved properties of the suit by row position; an absent
            // suit or null set gives an empty dictionary.
            Dictionary<int, Server.Data.SuitPropData> propDic = new Dictionary<int, Server.Data.SuitPropData>();
            Server.Data.EpigraphSuitData suitData = null;
            if (Global.Data.listEpigraphSuitData != null)
            {
                for (int i = 0; i < Global.Data.listEpigraphSuitData.Count; i++)
                {
                    suitData = Global.Data.listEpigraphSuitData[i];
                    if (suitData != null && suitData.suitid == suitID && suitData.nosave_props != null)
                    {
                        Dictionary<int, Server.Data.SuitPropData>.Enumerator ieNoSave = suitData.nosave_props.GetEnumerator();
                        while (ieNoSave.MoveNext())
                        {
                            propDic.Add(ieNoSave.Current.Key, ieNoSave.Current.Value);
                        }
                    }
                }
            }
            return propDic;
        }

        public void SetTabActive(GameObject obj)
        {
            // Turns the clicked tab on and the others off, hides all eight panels, then shows the
            // pair whose tab name matches obj.name; any other name leaves all panels hidden.
            List<GameObject> objList = new List<GameObject>();
            objList.Add(this.m_MingWen.gameObject);
            objList.Add(this.m_XiLian.gameObject);
            objList.Add(this.m_HuiShou.gameObject);
            objList.Add(this.m_QiangHua.gameObject);

            for (int i = 0; i < objList.Count; i++)
            {
                if (objList[i] == obj)
                {
                    objList[i].GetComponent<UIToggle>().value = true;
                }
                else
                {
                    objList[i].GetComponent<UIToggle>().value = false;
                }
            }

            this.m_HuiShouLeft.SetActive(false);
            this.m_HuiShouRight.SetActive(false);
            this.m_MingWenLeft.SetActive(false);
            this.m_MingWenRight.SetActive(false);
            this.m_XiLianLeft.SetActive(false);
            this.m_XiLianRight.SetActive(false);
            this.m_QiangHuaLeft.SetActive(false);
            this.m_QiangHuaRight.SetActive(false);

            if (obj.name == n_MingWen)
            {
                this.m_MingWenLeft.SetActive(true);
                this.m_MingWenRight.SetActive(true);
            }
            else if (obj.name == n_XiLian)
            {
                this.m_XiLianLeft.SetActive(true);
                this.m_XiLianRight.SetActive(true);
            }
            else if (obj.name == n_QiangHua)
            {
                this.m_QiangHuaLeft.SetActive(true);
                this.m_QiangHuaRight.SetActive(true);
            }
            else if (obj.name == n_HuiShou)
            {
                this.m_HuiShouLeft.SetActive(true);
                this.m_HuiShouRight.SetActive(true);
            }
        }

        #region 强化
        //强化点击事件
        public void QiangHua_Click(GameObject go)
        {

            // The feature check runs before the tab check, so a forbidden feature blocks the tab
            // even when it is already current.
            if (Global.IsForbidFun((int)FunctionOpenDefine.E_FunctionOpen.Inscription_Function, true))
                return;
            if (NowChildUI != 3)
            {
                // Resets the quality toggles, labels, both sliders and both property grids before
                // building a new 120-cell fodder bag and the equipped list.
                this.m_QhToggleGreen.value = false;
                this.m_QhToggleBlue.value = false;
                this.m_QhTogglePurple.value = false;
                this.m_QhToggleOrange.value = false;
                this.m_QhToggleRed.value = false;
                this.m_MingWenName.text = string.Empty;
                this.m_NowLV.text = string.Empty;
                this.m_NextLV.text = string.Empty;
                this.m_Slider.value = 0;
                this.m_virtualSlider.value = 0;
                this.m_Slider.transform.FindChild(n_StepValue).GetComponent<UILabel>().text = string.Empty;
                this.m_BasePropItemGrid.Clear();
                this.m_RandomPropItemGrid.Clear();
                this.IsLvMax = false;
                SetTabActive(go);                
                this.m_JianGeValue.text = GetJianGeValue();
                NowChildUI = 3;
                QiangHuaRightBackPack = new BackPackClass(m_QiangHuaRigthGrid, 120, this.m_GoodIconItem);
                QiangHuaRightBackPack.SetGridGoods(AldaRix.GameFramework.Logic.GoodsOwnerTypes.MingWenQiangHuaRight);
                SetQiangHuanLeftGoods();
            }
        }

        private string GetJianGeValue()
        {
            // Returns the distance between the first two level rows with PickOne 1, counted by
            // list position: PickOne at positions 4 and 9 gives "5". With fewer than two such rows
            // the result is "5".
            AldaRix.Common.ListView<EpigraphQHLevelUpVO> epigraphList = EpigraphQHLevelUpVO.GetAllData();
            int lastLv = -10;
            if (epigraphList != null)
            {
                for (int i = 0; i < epigraphList.Count; i++)
                {
                    
                    if (epigraphList[i].PickOne == 1)
                    {                     
                        if (lastLv!=-10)
                        {                      
                             return (i - lastLv).ToString();

                        }
                  
                        lastLv = i;
                    }
                }
            }
            return "5";

        }

        /// <summary>
        /// 设置已装备的铭文
        /// </summary>
        void SetQiangHuanLeftGoods()
        {
            // Resets the target and the real slider, then rebuilds the equipped icons and selects
            // the first one.
            canRefreshSlider_1 = true;
            nowQiangHuaItem = null;
            nowAllExp = 0;
            this.SliderValue_1 = 0f;
            m_Slider.transform.FindChild("JinDuTiao_effect").gameObject.SetActive(false);
            m_JianTou1.SetActive(false);
            //清空铭文
            for (int i = 0; i < m_QiangHuaLeftGoods.transform.childCount; i++)
            {
                // Each slot keeps its own child 0 and the icon is child 1; DestroyImmediate is
                // used so childCount drops at once, because the loop below checks childCount in
                // the same frame.
                if (m_QiangHuaLeftGoods.transform.GetChild(i).childCount > 1)
                {
                    m_QiangHuaLeftGoods.transform.GetChild(i).GetComponent<MingWenPlace>().NowGoodsData = null;
                    UnityEngine.Object.DestroyImmediate(m_QiangHuaLeftGoods.transform.GetChild(i).GetChild(1).gameObject);
                }
            }

            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.GoodsDataList != null)
            {
                List<global::Server.Data.GoodsData> goodsDataList = Global.Data.roleData.GoodsDataList;

                for (int i = 0; i < goodsDataList.Count; i++)//使用中的铭文
                {
                    GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(goodsDataList[i].GoodsID);
                    if (goodsVo.Categoriy == 500 && goodsDataList[i].Using == 1)
                    {
                        EpigraphVO epigraphVy = EpigraphVO.GetEpigraphVOWithGoodsID(goodsDataList[i].GoodsID);
                        for (int k = 0; k < m_QiangHuaLeftGoods.transform.childCount; k++)
                        {
                            // Each equipped goods goes to the slot whose PlaceID equals its
                            // MWType. A click clears all checked fodder, empties lastRandomPropDic
                            // so no change marks show and selects the icon; a long press opens the
                            // tip.
                            if (epigraphVy != null && m_QiangHuaLeftGoods.transform.GetChild(k).GetComponent<MingWenPlace>().PlaceID == epigraphVy.MWType)
                            {
                                GoodsIcon gIcon = GetGoodsIcon(goodsDataList[i]);
                                gIcon.SetIconParent(m_QiangHuaLeftGoods.transform.GetChild(k));
                                gIcon.OnMouseButtonUp = new UIEventListener.VoidDelegate(
                                    (GameObject s) =>
                                    {
                                        this.ClearSelectSign();
                                        this.lastRandomPropDic = new System.Collections.Generic.Dictionary<long, double>();
                                        setMingWenData(gIcon.gameObject);
                                    });
                                gIcon.OnLongPress = (GameObject s) =>
                                {
                                    TMTools.ShowTip(gIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, gIcon.goodsData, true);
                                };                               
                                m_QiangHuaLeftGoods.transform.GetChild(k).GetComponent<MingWenPlace>().NowGoodsData = goodsDataList[i];
                                break;
                            }
                        }
                    }
                }

                // Selects the first filled slot with lastRandomPropDic set to the item's own
                // props, so every random row compares equal and shows no mark; the arrow shows
                // only below the max level.
                for (int i = 0; i < m_QiangHuaLeftGoods.transform.childCount; i++)//装备中的铭文
                {
                    if (m_QiangHuaLeftGoods.transform.GetChild(i).childCount > 1)
                    {
                        for (int k = 0; k < m_QiangHuaLeftGoods.transform.GetChild(i).childCount; k++)
                        {
                            UnityEngine.Debug.Log(m_QiangHuaLeftGoods.transform.GetChild(i).GetChild(k).name);
                        }
                        GoodsIcon gg = m_QiangHuaLeftGoods.transform.GetChild(i).GetChild(1).gameObject.GetComponent<GoodsIcon>();
                        Server.Data.GoodsData gof = gg.goodsData;
                        this.lastRandomPropDic = gof.Epigraph_RandomProps;
                        ClearSelectSign();
                        setMingWenData(m_QiangHuaLeftGoods.transform.GetChild(i).GetChild(1).gameObject);
                        this.m_JianTou1.SetActive(gof.Forge_level < GetQhMaxLv());
                                            
                        break;
                    }
                }
            }
        }
        public void setMingWenData(GameObject obj)
        {
            // Marks the icon as target and turns on the real slider animation.
            this.canRefreshSlider_1 = true;
            nowQiangHuaItem = obj;
            GoodsIcon nowIcon = obj.GetComponent<GoodsIcon>();
            Server.Data.GoodsData goodsData = nowIcon.goodsData;
            GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            SetSelectBianKuang(obj);

            // At the max level the enhance button, next level and arrow are hidden and both
            // sliders and the step label are cleared.
            if (goodsData.Forge_level >= GetQhMaxLv()) //满级
            {
                m_FullLvSprite.SetActive(true);
                m_QiangHuaBtn.gameObject.SetActive(false);
                m_JianTou1.SetActive(false);
                m_NextLV.gameObject.SetActive(false);
                m_Slider.value = 0;
                m_virtualSlider.value = 0;
                m_StepValue.text = string.Empty;
                IsLvMax = true;
            }
            else
            {
                m_FullLvSprite.SetActive(false);
                m_QiangHuaBtn.gameObject.SetActive(true);
                m_JianTou1.SetActive(true);
                m_NextLV.gameObject.SetActive(true);
                IsLvMax = false;

                // The next level's Exp field lists one value per quality, indexed by GoodsQuality,
                // and needs at least six entries; e.g. "10,20,40,80,160,320" with quality 2 needs
                // 40, so 12 current exp shows "12/40" and the start value is 0.3.
                EpigraphQHLevelUpVO evo = EpigraphQHLevelUpVO.GetEpigraphQHLevelUpVO(goodsData.Forge_level + 1);
                if (evo != null)
                {
                    string[] expStrArry = evo.Exp.Split(',');
                    if (expStrArry.Length >= 6)
                    {
                        m_virtualSlider.value = 0;
                        m_StepValue.text = string.Format("{0}/{1}", goodsData.Forge_Exp, Global.SafeConvertToFloat(expStrArry[goodsVo.GoodsQuality]));
                        nowAllExp = (long)Global.SafeConvertToFloat(expStrArry[goodsVo.GoodsQuality]);
                    }
                    else
                    {
                        MUDebug.LogError("EpigraphQHLevelUp表的Exp字段中个数不足6个！");
                    }
                    virtualSliderValue = goodsData.Forge_Exp / Global.SafeConvertToFloat(expStrArry[goodsVo.GoodsQuality]);
                }
            }

            m_MingWenName.text = goodsVo.Title;
            AldaRix.Common.ListView<EpigraphQHLevelUpVO> epigraphList = EpigraphQHLevelUpVO.GetAllData();

            m_NowLV.text = goodsData.Forge_level.ToString() + Localization.Get("STR_JI477");

            m_NextLV.text = string.Empty;           
            this.m_BasePropItemGrid.Clear();

            // One row per base property, with a background on every even row; both the current and
            // next columns show the stored value here, and SetVirualMingWenData later fills the
            // next column.
            if (goodsData.Epigraph_BaseProps != null)
            {
                System.Collections.Generic.Dictionary<long, double>.Enumerator g =
                goodsData.Epigraph_BaseProps.GetEnumerator();

                int i = 0;

                while (g.MoveNext())
                {
                    GameObject gameObj = NGUITools.AddChild(this.m_BasePropItemGrid.gameObject, this.m_BasePropItem) as GameObject;
                    EpigraphPropertyVO IEpigraphPropertyVO = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo(Convert.ToInt32(g.Current.Key));
                    gameObj.transform.FindChild("ShuXingName").GetComponent<UILabel>().text = IEpigraphPropertyVO == null ? string.Empty : IEpigraphPropertyVO.Name;
                    gameObj.transform.FindChild("Bg").gameObject.SetActive(i % 2 == 0);
                    double curValue = GetQHValue(g.Current.Key, goodsVo.GoodsQuality) * goodsData.Forge_level;
                    //客户端展示只展示铭文的基础值，表上基础亮蓝紫域橙红值是每个等级的值
                    gameObj.transform.FindChild("NowProp").GetComponent<UILabel>().text = g.Current.Value.ToString();
                    if (goodsData.Forge_level >= GetQhMaxLv())
                    {
                        gameObj.transform.FindChild("NextProp").GetComponent<UILabel>().text = string.Empty;
                        gameObj.transform.FindChild("SpriteJianTou").gameObject.SetActive(false);
                    }
                    else
                    {
                        double nextValue = GetQHValue(g.Current.Key, goodsVo.GoodsQuality) * goodsData.Forge_level;
                        gameObj.transform.FindChild("NextProp").GetComponent<UILabel>().text = g.Current.Value.ToString();

                        gameObj.transform.FindChild("SpriteJianTou").gameObject.SetActive(true);
                    }

                    gameObj.SetActive(true);
                    i++;
                }
            }
            this.m_BasePropItemGrid.Reposition();

            //计算洗练值
            #region 计算洗练
            this.m_RandomPropItemGrid.Clear();
            if (goodsData.Epigraph_RandomProps != null)
            {
                System.Collections.Generic.Dictionary<long, double>.Enumerator g =
                goodsData.Epigraph_RandomProps.GetEnumerator();

                while (g.MoveNext())
                {
                    EpigraphPropertyVO IEpigraphPropertyVO = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo(Convert.ToInt32(g.Current.Key));
                    if (IEpigraphPropertyVO == null)
                    {
                        MUDebug.Log(string.Format("铭文表填写错误，ID:{0}", g.Current.Key));
                    }
                    else
                    {
                        GameObject gameObj = NGUITools.AddChild(this.m_RandomPropItemGrid.gameObject, this.m_RandomPropItem) as GameObject;
                        gameObj.transform.FindChild("ShuXingName").GetComponent<UILabel>().text = IEpigraphPropertyVO.Name;
                        int ShuXingType = -1;
                        RoleTipVO roleTipVo = ConfigVO<RoleTipVO>.Instance.GetData(IEpigraphPropertyVO.ShuXingID);
                        ShuXingType = roleTipVo.Type;
                        // RoleTipVO Type 0 values are shown as percentages, e.g. 0.05 as "5%";
                        // Type 1 values are shown as they are.
                        if (ShuXingType == 0)   //比例值, 需要转换
                        {
                            gameObj.transform.FindChild("NowProp").GetComponent<UILabel>().text = g.Current.Value * 100 + "%";
                        }
                        else if (ShuXingType == 1)  //绝对值，不需要转换，直接显示
                        {
                            gameObj.transform.FindChild("NowProp").GetComponent<UILabel>().text = g.Current.Value.ToString();
                        }

                        // The max sprite is set when the levelled-up value has reached the
                        // property's Max; whenever lastRandomPropDic is non-null the block below
                        // then replaces the sprite with the change mark.
                        if (goodsData.Epigraph_RandomProps_LevelUp != null)
                        {
                            if (goodsData.Epigraph_RandomProps_LevelUp.ContainsKey(g.Current.Key))
                            {
                                if (goodsData.Epigraph_RandomProps_LevelUp[g.Current.Key] >= IEpigraphPropertyVO.Max)
                                {
                                    gameObj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName = "MinWen_Max";
                                }
                            }
                            else
                            {
                                gameObj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName = string.Empty;
                            }
                        }

                        // Type 0 marks a value higher than before, 1 a property absent before
                        // while the previous set was non-empty, 2 no mark.
                        if (this.lastRandomPropDic != null)
                        {
                            int type = GetRondomPropState(g.Current.Key, g.Current.Value);
                            if (type == 0)
                            {
                                gameObj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName = "TiShengHouJianTou";
                            }
                            else if (type == 1)
                            {
                                gameObj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName = "MinWen_New";

                            }
                            else if (type == 2)
                            {
                                gameObj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName = string.Empty;
                            }
                        }
                        else
                        {
                            gameObj.transform.FindChild("Sign").GetComponent<UISprite>().spriteName = string.Empty;
                        }
                        gameObj.SetActive(true);
                    }                    
                }
            }
            #endregion
            m_RandomPropItemGrid.Reposition();
            // The current set becomes the base of the next comparison.
            this.lastRandomPropDic = goodsData.Epigraph_RandomProps;
            this.nowHasExp = goodsData.Forge_Exp;
        }

        void SetSelectBianKuang(GameObject obj)
        {
            // Only filled slots are checked, and their icon is taken as child 1; the selected icon
            // shows its 96 by 96 frame, the others hide it.
            for (int i = 0; i < m_QiangHuaLeftGoods.transform.childCount; i++)
            {

                if (m_QiangHuaLeftGoods.transform.GetChild(i).GetComponent<MingWenPlace>().NowGoodsData != null)
                {
                    Transform t = m_QiangHuaLeftGoods.transform.GetChild(i).GetChild(1);
                    if (obj == t.gameObject)
                    {
                        t.GetComponent<GoodsIcon>().SelectSprite.gameObject.SetActive(true);
                        t.GetComponent<GoodsIcon>().SelectSprite.width = 96;
                        t.GetComponent<GoodsIcon>().SelectSprite.height = 96;
                    }
                    else
                    {
                        t.GetComponent<GoodsIcon>().SelectSprite.gameObject.SetActive(false);
                        t.GetComponent<GoodsIcon>().SelectSprite.width = 96;
                        t.GetComponent<GoodsIcon>().SelectSprite.height = 96;
                    }
                }
            }
        }


        /// <summary>
        /// 操作右边 左边做虚拟显示
        /// </summary>
        public void SetVirualMingWenData()
        {
            // Previews the result of the checked fodder: the step label shows (checked exp +
            // current exp)/needed and the virtual slider animates toward it.
            Server.Data.GoodsData goodsData = this.nowQiangHuaItem.GetComponent<GoodsIcon>().goodsData;
            EpigraphQHLevelUpVO evo = EpigraphQHLevelUpVO.GetEpigraphQHLevelUpVO(goodsData.Forge_level + 1);
            GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);           
            if (evo != null)
            {
                string[] expStrArry = evo.Exp.Split(',');

                if (expStrArry.Length >= 6)
                {
                    this.nowSelectExp = GetAllSelectExp();
                    this.canRefreshSlider = true;
                    m_StepValue.text = string.Format("{0}/{1}", GetAllSelectExp() + goodsData.Forge_Exp, Global.SafeConvertToFloat(expStrArry[goodsVo.GoodsQuality]));
                }
            }

            EpigraphVO epigraphVo = EpigraphVO.GetEpigraphVOWithGoodsID(goodsData.GoodsID);
            // Levels are found from total experience: current level's total, current exp and
            // checked fodder. With per-level needs 10, 20, 30, level 1, 5 exp and 40 checked, the
            // total is 55; sums 10, 30, 60 pass 55 at level 3, so the preview is level 2.
            int nextLv = GetCanPromoteLV(GetAllSelectExp() + GetLvAllExp(goodsData.Forge_level, goodsVo.GoodsQuality) + goodsData.Forge_Exp, goodsVo.GoodsQuality);
            this.IsLvMax = nextLv >= GetQhMaxLv();
            m_NextLV.text = nextLv.ToString() + Localization.Get("STR_JI477");

            //计算不同

            System.Collections.Generic.Dictionary<long, double>.Enumerator g =
                goodsData.Epigraph_BaseProps.GetEnumerator();

            int i = 0;

            // Assumes grid children are in the same order as the base props, as setMingWenData
            // built them; each next value adds the per-level increment times the levels gained.
            while (g.MoveNext())
            {
                Transform t = this.m_BasePropItemGrid.transform.GetChild(i);
                double curValue = GetQHValue(g.Current.Key, goodsVo.GoodsQuality) * (nextLv - goodsData.Forge_level);
                t.transform.FindChild("NextProp").GetComponent<UILabel>().text =  (g.Current.Value + curValue).ToString();
                i++;
            }

            // The virtual animation starts from wherever the slider currently is.
            this.virtualSliderValue = this.m_virtualSlider.value;
        }

        /// <summary>
        /// 强化完成
        /// </summary>
        public void ClearQiangHuaRight(int mSuit, int Suit, System.Collections.Generic.Dictionary<long, double> LastEpigraph_AllProps, System.Collections.Generic.Dictionary<long, double> NowEpigraph_AllProps)
        {
            // After an enhance, every checked fodder cell is emptied, its icon destroyed and a 78
            // by 78 collider added to the cell.
            this.m_QhToggleGreen.value = false;
            this.m_QhToggleBlue.value = false;
            this.m_QhTogglePurple.value = false;
            this.m_QhToggleOrange.value = false;
            this.m_QhToggleRed.value = false;
            for (int i = 0; i < QiangHuaRightBackPack.ListItemClass.Count; i++)
            {
                BackPackClass.ItemClass itemClass = QiangHuaRightBackPack.ListItemClass[i];
                if (itemClass.goodsIcon != null && itemClass.goodsIcon.SelectSprite.gameObject.activeSelf == true)
                {
                    itemClass.goodsData = null;
                    UnityEngine.Object.Destroy(itemClass.backPackBG.transform.GetChild(0).gameObject);

                    itemClass.backPackBG.AddComponent<BoxCollider>();
                    itemClass.backPackBG.GetComponent<BoxCollider>().size = new Vector3(78, 78, 0);
                }
            }
            // Switching the effect off then on restarts it.
            this.m_Slider.transform.FindChild("JinDuTiao_effect").gameObject.SetActive(false);

            this.m_Slider.transform.FindChild("JinDuTiao_effect").gameObject.SetActive(true);
            // The success window opens only when the first value is below the second.
            if (mSuit < Suit)
            {
                SetSuccessUI(mSuit, Suit, LastEpigraph_AllProps, NowEpigraph_AllProps);
            }
        }

        void SetSuccessUI(int mSuit, int Suit, System.Collections.Generic.Dictionary<long, double> LastEpigraph_AllProps, System.Collections.Generic.Dictionary<long, double> NowEpigraph_AllProps)
        {
            //打开界面
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GrapeUpSuccess, true, false, false, true, null);
            // Row 1 shows the two values with the STR_JI1986 format; rows 2 onward list each
            // property of the new set with its old value, "0" when the property is new, and Type 0
            // values as percentages.
            GradeUpSuccessLogic script = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
            if (script != null)
            {
                AldaRix.Common.DictionaryView<int, GradeUpData> datas = new AldaRix.Common.DictionaryView<int, GradeUpData>();
                GradeUpData levelRow = new GradeUpData(1, string.Format(Localization.Get("STR_JI1986"), mSuit), string.Format(Localization.Get("STR_JI1986"), Suit), string.Empty);
                datas.Add(1, levelRow);
                int index = 0;
                EpigraphPropertyVO ePVo = null;
                System.Collections.Generic.Dictionary<long, double>.Enumerator g =
                NowEpigraph_AllProps.GetEnumerator();
                while (g.MoveNext())
                {
                    ePVo = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo((int)g.Current.Key);
                    if (ePVo == null)
                    {
                        MUDebug.Log("铭文表读取错误,ID:" + g.Current.Key);
                    }
                    else
                    {
                       
                        int ShuXingType = -1;
                        RoleTipVO roleTipVo = ConfigVO<RoleTipVO>.Instance.GetData(ePVo.ShuXingID);
                        ShuXingType = roleTipVo.Type;
                        GradeUpData propRow = datas.ContainsKey(2 + index) ? datas[2 + index] : new GradeUpData(2 + index, string.Empty, string.Empty, string.Empty);
                        propRow.AttName = ePVo.Name;
                        if (LastEpigraph_AllProps.ContainsKey(g.Current.Key))
                        {
                            if (ShuXingType == 0)   //比例值, 需要转换
                            {
                                propRow.BeforeVal = LastEpigraph_AllProps[g.Current.Key] * 100 + "%";
                            }
                            else if (ShuXingType == 1)  //绝对值，不需要转换，直接显示
                            {
                                propRow.BeforeVal = LastEpigraph_AllProps[g.Current.Key].ToString();
                            }
                        }
                        else
                        {
                            propRow.BeforeVal = "0";
                        }
                        if (ShuXingType == 0)   //比例值, 需要转换
                        {
                            propRow.AffterVal = g.Current.Value * 100 + "%";
                        }
                        else if (ShuXingType == 1)  //绝对值，不需要转换，直接显示
                        {
                            propRow.AffterVal = g.Current.Value.ToString();
                        }
                        

                        datas.Add(2 + index, propRow);
                        index++;
                    }
                }


                script.ShowData(string.Empty, datas, 1);
            }
        }

        //全部按钮全部选择绿色品级
        void QhToggleGreen_Click(GameObject go)
        {
            // When the toggle reads false, white and green fodder is checked one by one and the
            // preview redone after each; once IsLvMax turns true, the next icon stops the loop
            // with a hint, leaving earlier icons checked. A true value unchecks them.
            if (this.m_QhToggleGreen.value == false)
            {
                for (int i = 0; i < QiangHuaRightBackPack.ListItemClass.Count; i++)
                {
                    Server.Data.GoodsData tempData = QiangHuaRightBackPack.ListItemClass[i].goodsData;
                    if (tempData != null)
                    {
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(tempData.GoodsID);
                        if (good.GoodsQuality == (int)Qualitys.Qua_White || good.GoodsQuality == (int)Qualitys.Qua_Green)
                        {
                            GoodsIcon icon = QiangHuaRightBackPack.ListItemClass[i].goodsIcon;
                            if (icon != null)
                            {
                                if (IsLvMax)
                                {
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANQIANGHUADENGJI296"), 0, MainHintLogic.HintIconType.Goods);
                                    return;
                                }

                                // The preview is computed after this icon's check mark is set,
                                // because GetAllSelectExp counts only checked icons.
                                if (nowQiangHuaItem != null)
                                {
                                    icon.SelectSprite.spriteName = "XuanZhongDuiGou";
                                    icon.SelectSprite.gameObject.SetActive(true);
                                    icon.SelectSprite.width = 82;
                                    icon.SelectSprite.height = 82;
                                    SetVirualMingWenData();
                                }
                                else
                                {
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MEIYOUXUANZHONGRENHE297"), 0, MainHintLogic.HintIconType.Goods);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < QiangHuaRightBackPack.ListItemClass.Count; i++)
                {
                    Server.Data.GoodsData tempData = QiangHuaRightBackPack.ListItemClass[i].goodsData;
                    if (tempData != null)
                    {
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(tempData.GoodsID);
                        if (good.GoodsQuality == (int)Qualitys.Qua_White || good.GoodsQuality == (int)Qualitys.Qua_Green)
                        {
                            GoodsIcon icon = QiangHuaRightBackPack.ListItemClass[i].goodsIcon;
                            if (icon != null)
                            {

                                if (nowQiangHuaItem != null)
                                {
                                    icon.SelectSprite.spriteName = "XuanZhongDuiGou";
                                    icon.SelectSprite.gameObject.SetActive(false);
                                    icon.SelectSprite.width = 82;
                                    icon.SelectSprite.height = 82;
                                    SetVirualMingWenData();
                                }
                                else
                                {
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MEIYOUXUANZHONGRENHE297"), 0, MainHintLogic.HintIconType.Goods);
                                    return;
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 全部按钮全部选择不同的品阶
        /// </summary>
        /// <param name="go"></param>
        void QhToggleQuality_Click(GameObject go)
        {
            // Maps the toggle to one quality as toggleQuality_Click does, then checks or unchecks
            // fodder of that quality with the same max-level and no-target stops as the green
            // toggle.
            int i = 0;
            if (go == m_QhToggleBlue.gameObject)
            {
                i = (int)Qualitys.Qua_Blue;
            }
            else if (go == m_QhTogglePurple.gameObject)
            {
                i = (int)Qualitys.Qua_Blue2;
            }
            else if (go == m_QhToggleOrange.gameObject)
            {
                i = (int)Qualitys.Qua_Blue3;
            }
            else if (go == m_QhToggleRed.gameObject)
            {
                i = (int)Qualitys.Qua_Blue4;
            }
            else
            {
                i = (int)Qualitys.Qua_White;
            }

            if (go.GetComponent<UIToggle>().value == false)
            {
                for (int t = 0; t < QiangHuaRightBackPack.ListItemClass.Count; t++)
                {
                    Server.Data.GoodsData tempGoodsData = QiangHuaRightBackPack.ListItemClass[t].goodsData;
                    if (tempGoodsData != null)
                    {
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(tempGoodsData.GoodsID);
                        if (good.GoodsQuality == i)
                        {
                            GoodsIcon icon = QiangHuaRightBackPack.ListItemClass[t].goodsIcon;
                            if (icon != null)
                            {

                                if (IsLvMax)
                                {
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANQIANGHUADENGJI296"), 0, MainHintLogic.HintIconType.Goods);
                                    return;
                                }

                                if (nowQiangHuaItem != null)
                                {
                                    icon.SelectSprite.spriteName = "XuanZhongDuiGou";
                                    icon.SelectSprite.gameObject.SetActive(true);
                                    icon.SelectSprite.width = 82;
                                    icon.SelectSprite.height = 82;
                                    this.SetVirualMingWenData();
                                }
                                else
                                {
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MEIYOUXUANZHONGRENHE297"), 0, MainHintLogic.HintIconType.Goods);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                for (int a = 0; a < QiangHuaRightBackPack.ListItemClass.Count; a++)
                {
                    Server.Data.GoodsData tempGoodsData = QiangHuaRightBackPack.ListItemClass[a].goodsData;
                    if (tempGoodsData != null)
                    {
                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(tempGoodsData.GoodsID);
                        if (good.GoodsQuality == i)
                        {
                            GoodsIcon icon = QiangHuaRightBackPack.ListItemClass[a].goodsIcon;
                            if (icon != null)
                            {
                                if (nowQiangHuaItem != null)
                                {
                                    icon.SelectSprite.spriteName = "XuanZhongDuiGou";
                                    icon.SelectSprite.gameObject.SetActive(false);
                                    icon.SelectSprite.width = 82;
                                    icon.SelectSprite.height = 82;
                                    this.SetVirualMingWenData();
                                }
                                else
                                {
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MEIYOUXUANZHONGRENHE297"), 0, MainHintLogic.HintIconType.Goods);
                                    return;
                                }

                            }
                        }
                    }
                }
            }
        }

        void PropsViewBtn_Click(GameObject obj)
        {
            // Lists every summed property of the equipped goods; RoleTipVO Type 0 values are shown
            // as percentages, e.g. 0.12 as "12%", other or unknown ids as stored.
            m_PropsView.SetActive(true);
            System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<int, MingWenLogic.UsePropShow>>
                         it = GetAllOfPropDic().GetEnumerator();
            m_JiaChengGrid.Clear();
            while (it.MoveNext())
            {
                GameObject goTmp = NGUITools.AddChild(m_JiaChengGrid.gameObject, m_PropertyItem);
                goTmp.SetActive(true);
                MingWenLogic.UsePropShow item = it.Current.Value;
                goTmp.transform.FindChild("AttriName").GetComponent<UILabel>().text = item.PropName;

                RoleTipVO roleTipVo = ConfigVO<RoleTipVO>.Instance.GetData(item.PropID);
                if (roleTipVo != null)
                {
                    if (roleTipVo.Type == 0)
                    {
                        //乘法数值 * 100 %
                        goTmp.transform.FindChild("AttriValue").GetComponent<UILabel>().text = (item.PropValue * 100).ToString() + "%";
                    }
                    else
                    {
                        //直接显示 
                        goTmp.transform.FindChild("AttriValue").GetComponent<UILabel>().text = (item.PropValue).ToString();
                    }
                }
                else
                {
                    //直接显示 
                    goTmp.transform.FindChild("AttriValue").GetComponent<UILabel>().text = (item.PropValue).ToString();
                }

            }
            m_JiaChengGrid.Reposition();
        }

        public AldaRix.Common.DictionaryView<int, MingWenLogic.UsePropShow> GetAllOfPropDic()
        {

            AldaRix.Common.DictionaryView<int, MingWenLogic.UsePropShow> upsDic = new AldaRix.Common.DictionaryView<int, UsePropShow>();
            System.Collections.Generic.List<int> suitIDList = new List<int>();

            // A slot counts as filled when it has any child, and goods the role cannot use are
            // left out of the totals.
            for (int i = 0; i < this.m_MingWeiGroup.transform.childCount; i++)
            {
                Transform trans = this.m_MingWeiGroup.transform.GetChild(i);
                if (trans.childCount > 0)
                {
                    Server.Data.GoodsData goodsData = trans.GetComponent<MingWenPlace>().NowGoodsData;
                    GoodVO goods = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (GoodsManager.CanUseGoods(goods.ID, false, true, false, goods) == false)
                    {
                        continue;
                    }

                    int suitIdTemp = goodsData.Epigraph_SuitId;
                    if (suitIDList.Contains(suitIdTemp) == false)
                    {
                        suitIDList.Add(suitIdTemp);
                    }

                    if (goodsData.Epigraph_BaseProps != null)
                    {
                        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<long, double>>
                            ieMW = goodsData.Epigraph_BaseProps.GetEnumerator();

                        // Base, random and JinJie properties are summed by the
                        // EpigraphPropertyVO's ShuXingID, so two ids sharing a ShuXingID become
                        // one row.
                        while (ieMW.MoveNext())
                        {
                            int propId = Convert.ToInt32(ieMW.Current.Key);
                            double propValue = ieMW.Current.Value;
                            double Forge_AddPercent = MingWenLogic.GetQHValue(ieMW.Current.Key, goods.GoodsQuality) * goodsData.Forge_level;
                            EpigraphPropertyVO IEpigraphPropertyVO = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo(propId);
                            if (upsDic.ContainsKey(IEpigraphPropertyVO.ShuXingID))
                            {
                                upsDic[IEpigraphPropertyVO.ShuXingID].PropValue += propValue;
                            }
                            else
                            {
                                upsDic.Add(IEpigraphPropertyVO.ShuXingID, new MingWenLogic.UsePropShow(IEpigraphPropertyVO.ShuXingID, IEpigraphPropertyVO.Name, propValue));
                            }
                        }
                    }

                    if (goodsData.Epigraph_RandomProps != null)
                    {
                        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<long, double>>
                            ieMW = goodsData.Epigraph_RandomProps.GetEnumerator();

                        while (ieMW.MoveNext())
                        {
                            int propId = Convert.ToInt32(ieMW.Current.Key);
                            double propValue = ieMW.Current.Value;
                            EpigraphPropertyVO IEpigraphPropertyVO = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo(propId);
                            if (upsDic.ContainsKey(IEpigraphPropertyVO.ShuXingID))
                            {
                                upsDic[IEpigraphPropertyVO.ShuXingID].PropValue += propValue;
                            }
                            else
                            {
                                upsDic.Add(IEpigraphPropertyVO.ShuXingID, new MingWenLogic.UsePropShow(IEpigraphPropertyVO.ShuXingID, IEpigraphPropertyVO.Name, propValue));
                            }
                        }
                    }

                    if (goodsData.Epigraph_JinJieProps != null)
                    {
                        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<long, double>>
                           ieMW = goodsData.Epigraph_JinJieProps.GetEnumerator();

                        while (ieMW.MoveNext())
                        {
                            int propId = Convert.ToInt32(ieMW.Current.Key);
                            double propValue = ieMW.Current.Value;
                            EpigraphPropertyVO IEpigraphPropertyVO = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo(propId);
                            if (upsDic.ContainsKey(IEpigraphPropertyVO.ShuXingID))
                            {
                                upsDic[IEpigraphPropertyVO.ShuXingID].PropValue += propValue;
                            }
                            else
                            {
                                upsDic.Add(IEpigraphPropertyVO.ShuXingID, new MingWenLogic.UsePropShow(IEpigraphPropertyVO.ShuXingID, IEpigraphPropertyVO.Name, propValue));
                            }
                        }

                    }
                }
            }

            // Adds the activated suit rows, 0 through index, of each distinct suit once, keyed by
            // the row's PropID; a PropID equal to a ShuXingID already present adds into that row.
            for (int i = 0; i < suitIDList.Count; i++)
            {
                int index;
                AldaRix.Common.ListView<MySuitProp> propList = ListMySuitProp(suitIDList[i], out index);
                for (int j = 0; j < propList.Count; j++)
                {
                    if (j > index)
                    {
                        break;
                    }
                    string proName = String.Empty;
                    int type = propList[j].PropType;
                    int propId = propList[j].PropID;
                    double propValue = propList[j].PropValue;
                    if (type == (int)Server.Data.PropType.PropType_Shuxing)
                    {
                        proName = GetPropertyNameWithSiWei(propId);
                    }
                    else if (type == (int)Server.Data.PropType.PropType_ShuXingID)
                    {
                        proName = GetPropertyNameFormEpigraphTips(propId);
                    }
                    else
                    {
                        proName = GetPropertyName(propId);
                    }
                    if (upsDic.ContainsKey(propId))
                    {
                        upsDic[propId].PropValue += propValue;
                    }
                    else
                    {
                        upsDic.Add(propId, new MingWenLogic.UsePropShow(propId, proName, propValue));
                    }
                }
            }
            return upsDic;
        }

        //全部选中铭文的exp
        int GetAllSelectExp()
        {
            // A cell's child 0 is taken as an icon only when it has children of its own, and it
            // counts when its SelectSprite is active; checked fodder is summed with
            // GetQiangHuanExp.
            int exp = 0;
            for (int i = 0; i < this.m_QiangHuaRigthGrid.transform.childCount; i++)
            {
                if (this.m_QiangHuaRigthGrid.transform.GetChild(i).childCount > 0)
                {
                    Transform t = this.m_QiangHuaRigthGrid.transform.GetChild(i).GetChild(0);
                    if (t.childCount > 0)
                    {
                        GoodsIcon goodsIcon = t.GetComponent<GoodsIcon>();
                        if (goodsIcon.SelectSprite.gameObject.activeSelf == true)
                        {
                            exp += this.GetQiangHuanExp(goodsIcon.goodsData);
                        }
                    }
                }
            }

            return exp;
        }
        //清理铭文选择强化
        void ClearSelectSign()
        {

            // Clears all five quality toggles and every fodder check mark.
            this.m_QhToggleRed.value = false;
            this.m_QhToggleOrange.value = false;
            this.m_QhTogglePurple.value = false;
            this.m_QhToggleGreen.value = false;
            this.m_QhToggleBlue.value = false;

            for (int i = 0; i < this.m_QiangHuaRigthGrid.transform.childCount; i++)
            {
                if (this.m_QiangHuaRigthGrid.transform.GetChild(i).childCount > 0)
                {
                    Transform t = this.m_QiangHuaRigthGrid.transform.GetChild(i).GetChild(0);
                    if (t.childCount > 0)
                    {
                        GoodsIcon goodsIcon = t.GetComponent<GoodsIcon>();
                        if (goodsIcon.SelectSprite.gameObject.activeSelf == true)
                        {
                            goodsIcon.SelectSprite.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        //获取背包中全部选择铭文的dbID
        string GetAllSelectDBID()
        {
            // Joins the Ids of checked fodder with commas, e.g. "101,205", or returns an empty
            // string when none is checked.
            System.Collections.Generic.List<string> sList = new System.Collections.Generic.List<string>();
            string TEXT = string.Empty;
            for (int i = 0; i < this.m_QiangHuaRigthGrid.transform.childCount; i++)
            {
                if (this.m_QiangHuaRigthGrid.transform.GetChild(i).childCount > 0)
                {
                    Transform t = this.m_QiangHuaRigthGrid.transform.GetChild(i).GetChild(0);
                    if (t.childCount > 0)
                    {
                        GoodsIcon goodsIcon = t.GetComponent<GoodsIcon>();
                        if (goodsIcon.SelectSprite.gameObject.activeSelf == true)
                        {
                            sList.Add(goodsIcon.goodsData.Id.ToString());
                        }
                    }
                }
            }
            for (int i = 0; i < sList.Count; i++)
            {
                if (i < sList.Count - 1)
                {
                    TEXT += sList[i] + ",";
                }
                else
                {
                    TEXT += sList[i];
                }
            }
            return TEXT;
        }

        int GetQiangHuanExp(Server.Data.GoodsData goodsData)
        {
            // A fodder gives its config QHExp plus the exp of every level it has reached at its
            // quality plus its current exp: QHExp 15, level 2 with needs 10 and 20, and 4 exp give
            // 49. Rows must be ordered by ID, since the loop stops at the first row above the
            // level.
            GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);

            AldaRix.Common.ListView<EpigraphQHLevelUpVO> epigraphList = EpigraphQHLevelUpVO.GetAllData();

            EpigraphVO epigraphVo = EpigraphVO.GetEpigraphVOWithGoodsID(goodsData.GoodsID);
            int totalExp = epigraphVo == null ? 0 : epigraphVo.QHExp;

            if (epigraphList != null)
            {
                for (int i = 0; i < epigraphList.Count; i++)
                {
                    string[] expStrArry = epigraphList[i].Exp.Split(',');
                    if (expStrArry.Length >= 6)
                    {
                        if (epigraphList[i].ID <= goodsData.Forge_level)
                        {
                            totalExp += Global.SafeConvertToInt32(expStrArry[goodsVo.GoodsQuality]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    
                }
            }
            
            return totalExp + Convert.ToInt32(goodsData.Forge_Exp);
        }

        long GetLvAllExp(int lv, int quality)
        {
            // Total exp of all rows with ID up to lv at this quality; level 0 gives 0.
            AldaRix.Common.ListView<EpigraphQHLevelUpVO> qhEpigraphList = EpigraphQHLevelUpVO.GetAllData();
            int allExp = 0;
            for (int i = 0; i < qhEpigraphList.Count; i++)
            {
                if (qhEpigraphList[i].ID <= lv)
                {
                    string[] expStrArry = qhEpigraphList[i].Exp.Split(',');
                    if (expStrArry.Length >= 6)
                    {
                        allExp += Global.SafeConvertToInt32(expStrArry[quality]);
                    }
                }
                else
                {
                    break;
                }
            }
            return allExp;
        }

        int GetCanPromoteLV(long exp, int quality)
        {
            // Adds row needs in order and returns the level before the first row whose running sum
            // exceeds exp; exp beyond the whole table gives the last row's ID, the max level.
            AldaRix.Common.ListView<EpigraphQHLevelUpVO> qhEpigraphList = EpigraphQHLevelUpVO.GetAllData();
            long tempExp = 0;
            for (int i = 0; i < qhEpigraphList.Count; i++)
            {
                string[] expStrArry = qhEpigraphList[i].Exp.Split(',');
                if (expStrArry.Length >= 6)
                {
                    tempExp += long.Parse(expStrArry[quality]);
                    if (tempExp > exp)
                    {
                        return qhEpigraphList[i].ID - 1;
                    }
                }
            }

            return qhEpigraphList[qhEpigraphList.Count - 1].ID;
        }

        public static double GetQHValue(long propID, int quality)
        {
           

            // Per-level gain of a property at a quality; white quality, unknown qualities and ids
            // without config give 0.
            EpigraphPropertyVO epigraphPropertyVO = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo((int)propID);
            if (epigraphPropertyVO != null)
            {

                switch (quality)
                {
                    case (int)Qualitys.Qua_White:
                        return 0;
                    case (int)Qualitys.Qua_Green:
                        return epigraphPropertyVO.QHLv;
                    case (int)Qualitys.Qua_Blue:
                        return epigraphPropertyVO.QHLan;
                    case (int)Qualitys.Qua_Blue2:
                        return epigraphPropertyVO.QHZi;
                    case (int)Qualitys.Qua_Blue3:
                        return epigraphPropertyVO.QHCheng;
                    case (int)Qualitys.Qua_Blue4:
                        return epigraphPropertyVO.QHHong;
                }
            }


            return 0;
        }

        public static int GetQhMaxLv()
        {
            // The max level is the ID of the last level row.
            AldaRix.Common.ListView<EpigraphQHLevelUpVO> qhEpigraphList = EpigraphQHLevelUpVO.GetAllData();
            return qhEpigraphList[qhEpigraphList.Count - 1].ID;
        }

        //强化
        void OnQiangHuaBtnClick(GameObject go)
        {
            // Stores the current fraction of the next level as the real slider's start, so Update
            // can animate from there after the reply, then sends the target Id with the checked
            // fodder Ids.
            if (this.nowQiangHuaItem != null)
            {
                Server.Data.GoodsData goodsData = this.nowQiangHuaItem.GetComponent<GoodsIcon>().goodsData;

                EpigraphQHLevelUpVO evo = EpigraphQHLevelUpVO.GetEpigraphQHLevelUpVO(goodsData.Forge_level + 1);
                if (evo != null)
                {
                    string[] expStrArry = evo.Exp.Split(',');
                    GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    this.SliderValue_1 = (float)goodsData.Forge_Exp / Global.SafeConvertToFloat(expStrArry[goodsVo.GoodsQuality]);                   
                }
                AldaRix.GameEngine.Network.GameInstance.Game.MingWenQiangHua(goodsData.Id, this.GetAllSelectDBID());
            }
            else
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MEIYOUXUANDINGYAOQIANG298"), 0, MainHintLogic.HintIconType.Goods);
            }
        }

        void OnGetPathBtnClick(GameObject go)
        {
          
        }

        #endregion

        #region 货币
        public long GetCurrencyNum(int moneyTypes)
        {
            // Bound YuanBao reads Gold, YuanBao reads UserMoney, TongQian and YinLiang both read
            // Money1; any other type returns 0, so a cost in it is never met.
            AldaRix.GameEngine.Logic.MoneyTypes tempMoney = (AldaRix.GameEngine.Logic.MoneyTypes)moneyTypes;
            switch (tempMoney)
            {
                case AldaRix.GameEngine.Logic.MoneyTypes.BindYuanBao://绑定元宝
                    return Global.Data.roleData.Gold;
                case AldaRix.GameEngine.Logic.MoneyTypes.YuanBao:   //元宝
                    return Global.Data.roleData.UserMoney;
                case AldaRix.GameEngine.Logic.MoneyTypes.TongQian:  //铜钱
                case AldaRix.GameEngine.Logic.MoneyTypes.YinLiang:  //银两
                    return Global.Data.roleData.Money1;
            }

            return 0;
        }
        #endregion

        //判断改铭文属性变换状态，0为属性提升；1为新孔，2为已满值
        private int GetRondomPropState(long propType, double propValue)
        {
            EpigraphPropertyVO epigraphPropertyVO = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo((int)propType);
            System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<long, double>>
                         ie = this.lastRandomPropDic.GetEnumerator();
            // With a previous set {7: 0.05}, property 7 at 0.08 gives 0 and at 0.05 gives 2;
            // property 9 gives 1 because the previous set is non-empty, and an empty previous set
            // always gives 2.
            while (ie.MoveNext())
            {
                if (propType == ie.Current.Key)
                {
                    if (propValue > ie.Current.Value)
                    {
                        return 0;
                    }
                    else
                    {
                        return 2;
                    }
                }
            }
            if (this.lastRandomPropDic.Count > 0)
            {
                return 1;
            }

            return 2;
        }

        //获得铭文战斗力
        private double GetZhanDouLi(Server.Data.GoodsData goodsData)
        {
            // Power is each base and random value times its property's ZhanLi, skipping properties
            // without config: base {1: 100} with ZhanLi 2 and random {5: 0.1} with ZhanLi 500 give
            // 250; JinJie properties are not counted.
            double zhandouli = 0;
            System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<long, double>>
                ieTemp;
            //基础属性
            if (goodsData.Epigraph_BaseProps != null)
            {
                ieTemp = goodsData.Epigraph_BaseProps.GetEnumerator();
                while (ieTemp.MoveNext())
                {
                    EpigraphPropertyVO epigraphPropertyVO = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo(
                        Convert.ToInt32(ieTemp.Current.Key));
                    if (epigraphPropertyVO != null)
                    {
                        zhandouli += ieTemp.Current.Value * epigraphPropertyVO.ZhanLi;
                    }
                }
            }
            //随机属性
            if (goodsData.Epigraph_RandomProps != null)
            {
                ieTemp = goodsData.Epigraph_RandomProps.GetEnumerator();
                while (ieTemp.MoveNext())
                {
                    EpigraphPropertyVO epigraphPropertyVO = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo(
                        Convert.ToInt32(ieTemp.Current.Key));
                    if (epigraphPropertyVO != null)
                    {
                        zhandouli += ieTemp.Current.Value * epigraphPropertyVO.ZhanLi;
                    }
                }
            }

            return zhandouli;
        }
    }
}
