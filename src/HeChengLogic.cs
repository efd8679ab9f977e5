/*
 * Runs a full-screen window that merges inventory goods into new goods in five categories, each
 * tied to a merge-type string in HeChengType. HeChengInit is the hub: it switches the layout when
 * the category changes, rebuilds the left list from merge config through RefreshItemList, and
 * passes the selected row to ShowHeChengInfo. ShowHeChengInfo parses the recipe's material string,
 * fills the icon slots and sets MaxHeChengCount and HeChengCount. OnSubmit and OnHeChengAllSubmit
 * check bag space, currency and materials, optionally paying for missing materials with diamonds,
 * before SpriteGoodsMergeMsg sends the request. The reply reaches RefreshData, which plays
 * effects, shows hints and, on success or some failures, re-runs HeChengInit on the same row
 * without rebuilding the list. The submit paths act on the MergeItemID and prices that
 * ShowHeChengInfo last loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using RalroTia;

/// <summary>
/// Fields hold the widgets found in InitializeComponent plus the selection and cost state shared by
/// list building, recipe display and submission. Close drops the list and icon arrays, and
/// InitializeComponent creates them again when the UI next loads.
/// </summary>
public class HeChengLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to making goods (its code: the count made, or a failure) reaches
    /// RefreshData while the window is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Only fields[0] of the reply is read; it becomes the result code that RefreshData
        // branches on.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_MERGENEWGOODS, e => RefreshData(Global.SafeConvertToInt32(e.fields[0])));
    }

    #region 常量定义
    /// <summary>
    /// Names of child objects looked up in InitializeComponent and GetGoodsItem; they must match
    /// the object names in the loaded UI.
    /// </summary>
    private const string Btn_Clear_1 = "Btn_Clear_1";
    private const string Btn_Clear_2 = "Btn_Clear_2";
    private const string Btn_Clear_3 = "Btn_Clear_3";
    private const string Btn_Help = "Btn_Help";
    private const string Btn_PiLiangAdd = "Btn_PiLiangAdd";
    private const string Btn_PiLiangRed = "Btn_PiLiangRed";
    private const string Btn_Submit = "Btn_Submit";
    private const string SprCheckBoxSelect = "SprCheckBoxSelect";
    private const string SprCostIcon = "SprCostIcon";
    private const string Lbl_PiLiangCount = "Lbl_PiLiangCount";
    private const string LblChengGonglv = "LblChengGonglv";
    private const string LblItemName = "LblItemName";
    private const string LblItemInfo = "LblItemInfo";
    private const string LblNeedMoney = "LblNeedMoney";
    private const string Icon_0 = "Icon_0";
    private const string Icon_1 = "Icon_1";
    private const string Icon_2 = "Icon_2";
    private const string Icon_3 = "Icon_3";

    private const string JingShiIcon_0 = "JingShiIcon_0";
    private const string JingShiIcon_1 = "JingShiIcon_1";
    private const string JingShiIcon_2 = "JingShiIcon_2";
    private const string JingShiIcon_3 = "JingShiIcon_3";

    private const string HelpPart = "HelpPart";
    private const string HelpPartClose = "HelpPartClose";
    private const string ScrollBar = "ScrollBar";

    private const string Btn_UseBindingCaiLiao = "Btn_UseBindingCaiLiao";

    private const string GoodsItem = "GoodsItem";
    private const string ItemIcon = "ItemIcon";
    private const string ScrollBarBoxCollider = "ScrollBarBoxCollider";
    private const string ScrollViewPanel = "ScrollViewPanel";
    private const string GridList = "GridList";
    private const string GoodList = "GoodList";

    private const string n_effect_fang0 = "effect_fang0";
    private const string n_effect_fang1 = "effect_fang1";
    private const string n_effect_lg1 = "effect_lg1";
    private const string n_effect_fang2 = "effect_fang2";
    private const string n_effect_lg2 = "effect_lg2";
    private const string n_effect_fang3 = "effect_fang3";
    private const string n_effect_lg3 = "effect_lg3";
    #endregion

    /// <summary>
    /// When true, OnUILoadFinish opens the DaoJu category by default. Close and the delayed steps
    /// in SetBaoShiPos and SetItemPos set it back to true.
    /// </summary>
    public bool isRefresh = true;//要刷新
    /// <summary>
    /// Merge-type string of the list on show, one of HeChengType, set by RefreshItemList. It is
    /// appended to every merge request and parsed back to an int for the CheckCanHeCheng red-dot
    /// calls.
    /// </summary>
    string mHeChengType = string.Empty;

    #region Private元件
    private TMButton m_Btn_Clear_1;
    private TMButton m_Btn_Clear_2;
    private TMButton m_Btn_Clear_3;
    private TMButton m_Btn_Help;
    private TMButton m_Btn_PiLiangAdd;
    private TMButton m_Btn_PiLiangRed;
    private TMButton m_Btn_Submit;
    private TMButton m_Btn_Submit2;

    private TMButton m_Btn_UseBindingCaiLiao;
    private TMButton m_Btn_UseDiamon;//merge
    private UISprite m_SprCheckBoxSelect;
    private UISprite m_SprCostIcon;
    private UILabel m_Lbl_PiLiangCount;
    private UILabel m_LblChengGonglv;
    private UILabel m_LblItemName;
    private UILabel m_LblItemInfo;
    private UILabel m_LblNeedMoney;
    private GameObject m_Icon_0;
    private GameObject m_Icon_1;
    private GameObject m_Icon_2;
    private GameObject m_Icon_3;

    private GameObject m_JingShiIcon_0;
    private GameObject m_JingShiIcon_1;
    private GameObject m_JingShiIcon_2;
    private GameObject m_JingShiIcon_3;

    private GameObject m_HelpPart;
    private GameObject m_HelpPartClose;
    private GameObject m_ScrollBar;
    private GameObject m_GoodsItem;
    private GameObject m_ItemIcon;
    private GameObject m_ScrollBarBoxCollider;

    private UIScrollView m_ScrollViewPanel;
    private UIGrid m_GridList;
    private GameObject m_GoodList;

	GameObject BaoShiTypeGroup;

	TMButton ChangeBtn;
	GameObject ChangeBtnHongDian;

	UILabel StepLab;
	UILabel StepAtribLab;
	UILabel GuiZeLab;
	UILabel GuiZeAtribLab;
	UILabel LblTitle;

	TMButton goToEquipGem;

	UITexture m_HelpBlurTex;
	#endregion


	#region 布局部分
	GameObject m_LeftBg1;
	GameObject m_LeftBg2;
	GameObject m_LeftBg3;
	GameObject m_LeftBg4;
	GameObject m_LeftBg5;
	GameObject HeChengKuang;

	GameObject BaoShiJingZhuo_Xia;

	GameObject m_JingZhuoLeftBg7;
	#endregion


	UIToggle Tab_1;
	UIToggle Tab_2;
	UIToggle Tab_3;
	UIToggle Tab_4;

	UIToggle BaoShiAll;
	UIToggle BaoShiNormal;
	UIToggle BaoShiJingLian;
	UIToggle BaoShiJingZhuo;
	/// <summary>
	/// Red dots of the four gem slot tabs, found as HongDian1 to HongDian4; index i belongs to
	/// GemToGroove i + 1.
	/// </summary>
	GameObject[] tabRedP;

	GameObject DaoJuBuZuPanel;

    UISlider scrollBar;
    BoxCollider scrollbarBoxCollider;
    /// <summary>
    /// Slots 0–2 hold materials and slot 3 the product. m_Icon serves DaoJu, GuoShi and
    /// NormalBaoShi; m_JingShiIcons serves JingLianBaoShi and DiaoZhuoBaoShi.
    /// </summary>
    GameObject[] m_Icon;
    GameObject[] m_JingShiIcons;

    /// <summary>
    /// One row of the left list. id is the recipe config ID passed to ShowHeChengInfo and ID is its
    /// string form. listIndex is the row's position, used as CurrentSelect. The GoodsIcon inside
    /// carries the product's goods code.
    /// </summary>
    public class GoodsItemInfo
    {
        public Transform IconParent;
        public GameObject GoodsItemObj;
        public UILabel ItemName;
        public UILabel ItemInfo;
        public GoodsIcon goodIcon;
        public GameObject SelectIcon;
		public GameObject HongDian;
        public string ID = string.Empty;
        public int id;
        public int listIndex;
    }
    /// <summary>
    /// Rows in the order RefreshItemList adds them, so an index into this list equals a row's
    /// listIndex and CurrentSelect.
    /// </summary>
    List<GoodsItemInfo> goodItemList;

    /// <summary>
    /// Gem quality filter taken from the toggle group. -1 keeps all; 1, 2 or 3 keep only recipes
    /// whose BaoShiType matches. It is separate from CurrentBaoShiType, which is the slot tab.
    /// </summary>
    int curBaoShiType = -1;

    /// <summary>
    /// True only while the slider or its collider is held. This lets PiLiangScroll follow the
    /// user's drag but ignore slider moves made by DealStoneText or the property setters.
    /// </summary>
    private bool isBarPressDown = false;
	/// <summary>
	/// Per-merge prices of the current recipe, loaded by ShowHeChengInfo. Only the first positive
	/// one is shown and checked, in the order gold, diamonds, then the TianDiJingYuan value.
	/// </summary>
	int iJinBi = 0;
	int iZuanShi = 0;
	int iMoTie = 0;
    /// <summary>
    /// Config ID of the recipe on show. It is sent with every merge request, and RefreshData uses
    /// it to look the recipe up again.
    /// </summary>
    private int MergeItemID = 0;

    /// <summary>
    /// Batch state: the chosen count, the most merges the owned materials allow (the smallest
    /// per-material count), and MaxTryHeChengCount (the largest), which is used when diamonds cover
    /// shortfalls.
    /// </summary>
    private int m_HeChengCount = 1;
    private int m_MaxHeChengCount = 0;
    private int MaxTryHeChengCount = 0;
    /// <summary>
    /// Index of the highlighted row in goodItemList. It is passed back to HeChengInit after a reply
    /// so the same row stays selected.
    /// </summary>
    int CurrentSelect = 0;

    /// <summary>
    /// Pairs a goods ID with a needed count. IsEnougth queries the inventory on every read, so its
    /// answer follows changes to the bag.
    /// </summary>
    public class GoodTmpData
    {
        private int _goodsId;
        private int _needCount;

        public GoodTmpData(int goodsId, int needNum)
        {
            _goodsId = goodsId;
            _needCount = needNum;
        }
        public bool IsEnougth
        {
            get
            {
                int myHaveCount = GoodsManager.GetTotalGoodsCountByID(this._goodsId);
                return myHaveCount >= _needCount;
            }
        }
    }

    /// <summary>
    /// Setting this also switches the batch controls. With at most one merge possible, the slider
    /// and the +/- buttons are disabled because there is nothing to choose. Otherwise they are
    /// enabled and the slider goes back to its start, which matches a batch of 1.
    /// </summary>
    private int MaxHeChengCount
    {
        get { return m_MaxHeChengCount; }
        set 
        { 
            m_MaxHeChengCount = value;
            if (value <= 1)
            {
                scrollbarBoxCollider.enabled = false;     
                m_Btn_PiLiangAdd.isEnabled = false;
                m_Btn_PiLiangRed.isEnabled = false;
                scrollBar.GetComponent<BoxCollider>().enabled = false;
                // The slider is set to the count itself, so 0 leaves it empty and 1 fills it.
                scrollBar.value = value;

            }
            else
            {
                scrollbarBoxCollider.enabled = true;     
                m_Btn_PiLiangAdd.isEnabled = true;
                m_Btn_PiLiangRed.isEnabled = true;
                scrollBar.GetComponent<BoxCollider>().enabled = true;
                scrollBar.value = 0;  
                     
            }
        }
    }
    /// <summary>
    /// Setting the batch size rewrites the count label and the total cost label. The cost is price
    /// times count in the recipe's currency, turned red when the player holds less. For example, a
    /// gold price of 500 with count 3 shows 1500, in red if YinLiang plus Money1 is below 1500.
    /// </summary>
    private int HeChengCount
    {
        get { return m_HeChengCount; }
        set
        {
            m_HeChengCount = value;
            // Zero means nothing can be made. The label still reads one, but in red, and the cost
            // label keeps what ShowHeChengInfo wrote.
            if (value == 0)
            {
                m_Lbl_PiLiangCount.text = "1"+Localization.Get("STR_GE616"); 
                m_Lbl_PiLiangCount.color = TMUITool.HexToColorEx(0x9e2d1eu);
            }
            else
            {
                m_Lbl_PiLiangCount.text = value + Localization.Get("STR_GE616"); 
                m_Lbl_PiLiangCount.color = TMUITool.HexToColorEx(0x677880u);
                m_LblNeedMoney.color = TMUITool.HexToColorEx(0xffffffU);

				if (iJinBi > 0)
                {
                    int needJinbi = iJinBi * value;
                    m_LblNeedMoney.text = needJinbi.ToString();
					// Gold affordability compares the sum of YinLiang and Money1 with the total.
					if (Global.Data.roleData.YinLiang + Global.Data.roleData.Money1 < needJinbi)
                    {
                        m_LblNeedMoney.color = TMUITool.HexToColorEx(0x9e2d1eu);
                    }
                }
                else if (iZuanShi > 0)
                {
                    int NeedDiamond = iZuanShi * value;
                    m_LblNeedMoney.text = NeedDiamond.ToString();
					if (Global.Data.roleData.UserMoney < NeedDiamond)
                    {
                        m_LblNeedMoney.color = TMUITool.HexToColorEx(0x9e2d1eu);
                    }
                }
                else if (iMoTie > 0)
                {
                    int NeedMoping = iMoTie * value;
                    m_LblNeedMoney.text = NeedMoping.ToString();
					// The third price is checked against the role's TianDiJingYuan common
					// parameter, not a roleData field.
					if (Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.TianDiJingYuan) < NeedMoping)
					{
						m_LblNeedMoney.color = TMUITool.HexToColorEx(0x9e2d1eu);
					}
				}
            }
        }
    }

    #region 初始化
    public override E_UIWindows_Type UIWinowsType() { return E_UIWindows_Type.E_UIWindows_HeCheng_DaoJu; }
    public override E_UIWindow_Level UIWindowLevel() { return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen; }
    
    /// <summary>
    /// An already open window is closed first so its UI is loaded afresh. The full-screen flag is
    /// set before base.Open.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;

        if (isOpen() == true)
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_HECHENG_PATH);
        OpenForm();

		RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenSynthesis");//打开窗口
    }



    /// <summary>
    /// When isRefresh is false, no category is chosen here, and a caller such as SetBaoShiPos or
    /// SetItemPos makes the selection. SetEnable then records when the list's slide-in ends.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (isRefresh)
        {
            HeChengInit(HeChengType_Enum.DaoJu);
        }
        SetEnable();
    }

    /// <summary>
    /// Drops the icon and list references and stops the panel's coroutines, so a pending
    /// ResetPosition or DelayHide does not run after closing. isRefresh goes back to true, so the
    /// next plain open starts at DaoJu.
    /// </summary>
    public override void Close()
    {
        isActive = false;
        newEnableTime = -1;
        this.m_Icon = null;
        this.goodItemList = null;
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        isRefresh = true;
        base.Close();
    }

    /// <summary>
    /// Looks up every widget by name and wires its handlers; a failed load closes the window. The
    /// change button swaps between JingLian and DiaoZhuo. The help button fills the help labels for
    /// the current category and builds a blurred background once, which the close handler releases.
    /// The bind and diamond buttons flip check marks that the submit paths read as request flags.
    /// Slider presses go to OnPressedBar. HeChengCount and MaxHeChengCount are set only after the
    /// labels, buttons and slider they touch exist, and goodItemList must exist before HeChengInit
    /// runs.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            this.Close();
            return;
        }
        m_Btn_Help = GetTMButton(Btn_Help);
        m_Btn_PiLiangAdd = GetTMButton(Btn_PiLiangAdd);
        m_Btn_PiLiangRed = GetTMButton(Btn_PiLiangRed);
        m_Btn_Submit = GetTMButton(Btn_Submit);
        m_Btn_Submit2 = GetTMButton("Btn_Submit2");
        m_Btn_UseBindingCaiLiao = GetTMButton(Btn_UseBindingCaiLiao);
        m_Btn_UseDiamon = GetTMButton("Btn_UseDiamon");
        GetGameObject("SprCheckBoxSelectDiamon").SetActive(false);

		BaoShiTypeGroup = GetGameObject("BaoShiTypeGroup");
		if (CurrentIndex != HeChengType_Enum.NormalBaoShi)
		{
			BaoShiTypeGroup.SetActive(false);
		}

		ChangeBtn = GetTMButton("ChangeBtn");
		ChangeBtnHongDian = ChangeBtn.transform.FindChild("BtnRedPoint").gameObject;
		if (CurrentIndex <= HeChengType_Enum.NormalBaoShi)
		{
			ChangeBtn.gameObject.SetActive(false);
		}
		ChangeBtn.MouseLeftButtonUp = delegate(GameObject sender)
		{ 
			if (CurrentIndex == HeChengType_Enum.JingLianBaoShi)
			{
				HeChengInit(HeChengType_Enum.DiaoZhuoBaoShi);
			}
			else
			{
				HeChengInit(HeChengType_Enum.JingLianBaoShi);
			}
		};

		StepLab = GetLabel("StepLab");
		StepAtribLab = GetLabel("StepAtribLab");
		GuiZeLab = GetLabel("GuiZeLab");
		GuiZeAtribLab = GetLabel("GuiZeAtribLab");
		LblTitle = GetLabel("LblTitle");

        m_SprCheckBoxSelect = GetSprite(SprCheckBoxSelect);
        m_SprCostIcon = GetSprite(SprCostIcon);
        m_Lbl_PiLiangCount = GetLabel(Lbl_PiLiangCount);
        m_LblChengGonglv = GetLabel(LblChengGonglv);
        m_LblItemName = GetLabel(LblItemName);
        m_LblItemInfo = GetLabel(LblItemInfo);
        m_LblNeedMoney = GetLabel(LblNeedMoney);
        m_Icon_0 = GetGameObject(Icon_0);
        m_Icon_1 = GetGameObject(Icon_1);
        m_Icon_2 = GetGameObject(Icon_2);
        m_Icon_3 = GetGameObject(Icon_3);

        m_JingShiIcon_0 = GetGameObject(JingShiIcon_0);
        m_JingShiIcon_1 = GetGameObject(JingShiIcon_1);
        m_JingShiIcon_2 = GetGameObject(JingShiIcon_2);
        m_JingShiIcon_3 = GetGameObject(JingShiIcon_3);

        m_HelpPart = GetGameObject(HelpPart);
        m_HelpPartClose = GetGameObject(HelpPartClose);
        m_ScrollBar = GetGameObject(ScrollBar);
        m_GoodsItem = GetGameObject(GoodsItem);
        m_ItemIcon = GetGameObject(ItemIcon);
        m_ScrollBarBoxCollider = GetGameObject(ScrollBarBoxCollider);
        m_ScrollViewPanel = GetUIScrollView(ScrollViewPanel);
        m_GridList = GetGrid(GridList);

		Tab_1 = GetToggle("Tab_1");
		Tab_2 = GetToggle("Tab_2");
		Tab_3 = GetToggle("Tab_3");
		Tab_4 = GetToggle("Tab_4");
		Tab_1.onChange.Add(new EventDelegate(OnToggleChange1));
		Tab_2.onChange.Add(new EventDelegate(OnToggleChange2));
		Tab_3.onChange.Add(new EventDelegate(OnToggleChange3));
		Tab_4.onChange.Add(new EventDelegate(OnToggleChange4));

		BaoShiAll = GetToggle("toggleAll");
		BaoShiNormal = GetToggle("toggleNormal");
		BaoShiJingLian = GetToggle("toggleJingLian");
		BaoShiJingZhuo = GetToggle("toggleJingZhuo");
		BaoShiAll.onChange.Add(new EventDelegate(OnBaoShiTypeChange));
		BaoShiNormal.onChange.Add(new EventDelegate(OnBaoShiTypeChange));
		BaoShiJingLian.onChange.Add(new EventDelegate(OnBaoShiTypeChange));
		BaoShiJingZhuo.onChange.Add(new EventDelegate(OnBaoShiTypeChange));


		m_LeftBg1 = GetGameObject("LeftBg1");
		m_LeftBg2 = GetGameObject("LeftBg2");
		m_LeftBg3 = GetGameObject("LeftBg3");
		m_LeftBg4 = GetGameObject("LeftBg4");
		m_LeftBg5 = GetGameObject("LeftBg5");
		m_JingZhuoLeftBg7 = GetGameObject("JingZhuoLeftBg7");
		HeChengKuang = m_LeftBg5.transform.FindChild("HeChengKuang").gameObject;
		BaoShiJingZhuo_Xia = GetGameObject("BaoShiJingZhuo_Xia");

		tabRedP = new GameObject[4];
		for (int i = 0; i < tabRedP.Length; i++)
		{
			tabRedP[i] = GetGameObject(string.Format("HongDian{0}", i + 1));
		}

		goToEquipGem = GetTMButton("GoToEquipGem");
		if (goToEquipGem != null)
		{
			goToEquipGem.MouseLeftButtonUp = (GameObject s) =>
			{
				TMUITool.UI(E_UIWindows_Type.E_UIWindows_EquipBaoShi, true, true, true, true);
			};
		}

        scrollBar = m_ScrollBar.GetComponent<UISlider>();
        scrollbarBoxCollider = m_ScrollBarBoxCollider.GetComponent<BoxCollider>();
        m_GoodList = GetGameObject(GoodList);
        m_Icon = new GameObject[4];
        m_Icon[0] = m_Icon_0; 
        m_Icon[1] = m_Icon_1; 
        m_Icon[2] = m_Icon_2; 
        m_Icon[3] = m_Icon_3;
        m_JingShiIcons = new GameObject[4];
        m_JingShiIcons[0] = m_JingShiIcon_0;
        m_JingShiIcons[1] = m_JingShiIcon_1;
        m_JingShiIcons[2] = m_JingShiIcon_2;
        m_JingShiIcons[3] = m_JingShiIcon_3;
        m_Btn_Help.MouseLeftButtonUp = delegate(GameObject s)
        {
			m_HelpPart.SetActive(true);
			m_HelpPart.GetComponent<UIPanel>().depth = 6200;//大黑色背景
            if (CurrentIndex == HeChengType_Enum.JingLianBaoShi)
            {
				StepAtribLab.text = Localization.Get("STR_JingLian_Help1");
				GuiZeAtribLab.text = Localization.Get("STR_JingLian_Help2");
				StepLab.text = Localization.Get("STR_JINGLIANBUZHOU433");
				GuiZeLab.text = Localization.Get("STR_JINGLIANGUIZE434");
				LblTitle.text = Localization.Get("STR_JINGLIANSHUOMING96");
            }
            else if (CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi)
            {
				StepAtribLab.text = Localization.Get("STR_JingZhuo_Help1");
				GuiZeAtribLab.text = Localization.Get("STR_JingZhuo_Help2");
				StepLab.text = Localization.Get("STR_DIAOZHUOBUZHOU435");
				GuiZeLab.text = Localization.Get("STR_DIAOZHUOGUIZE436");
				LblTitle.text = Localization.Get("STR_DIAOZHUOSHUOMING437");
            }
            else
            {
				StepAtribLab.text = Localization.Get("STR_HeCheng_Help1");
				GuiZeAtribLab.text = Localization.Get("STR_HeCheng_Help2");
				StepLab.text = Localization.Get("STR_HeCheng_BuZhou");
				GuiZeLab.text = Localization.Get("STR_HeCheng_GuiZe");
				LblTitle.text = Localization.Get("STR_HECHENGSHUOMING1383");
            }
			string blurName = "helpBlur";
			Transform bgblurTf = m_HelpPart.transform.Find(blurName);
			if (bgblurTf == null)
			{
				GameObject blurGo = new GameObject(blurName);
				bgblurTf = blurGo.transform;
				bgblurTf.SetParent(m_HelpPart.transform);
				bgblurTf.localPosition = Vector3.zero;
				bgblurTf.localScale = Vector3.one;
				NGUITools.AddMissingComponent<TMUIAdaption>(blurGo);
			}
			m_HelpBlurTex = bgblurTf.gameObject.GetComponent<UITexture>();
			if (m_HelpBlurTex == null)
			{
				m_HelpBlurTex = bgblurTf.gameObject.AddComponent<UITexture>();
			}
			if (m_HelpBlurTex != null && m_HelpBlurTex.mainTexture == null)
			{
				m_HelpBlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
				m_HelpBlurTex.height = UIRoot.list[0].manualHeight;
				m_HelpBlurTex.width = UIRoot.list[0].manualWidth;
			}
        };
        UIEventListener.Get(m_HelpPartClose).onClick = delegate(GameObject s)
        {
            m_HelpPart.SetActive(false);
			if (m_HelpBlurTex != null)
			{
				UIManage.GetInstance().ReleaseBlurSceneBackground(m_HelpBlurTex.mainTexture as RenderTexture, true);
				m_HelpBlurTex.mainTexture = null;
				m_HelpBlurTex = null;
			}
        };
        m_Btn_UseBindingCaiLiao.MouseLeftButtonUp = delegate(GameObject s)
        {
            m_SprCheckBoxSelect.enabled = !m_SprCheckBoxSelect.enabled ;
        };

        m_Btn_UseDiamon.MouseLeftButtonUp = delegate(GameObject s)
        {
			GetGameObject("SprCheckBoxSelectDiamon").SetActive(!GetGameObject("SprCheckBoxSelectDiamon").activeSelf);
        };
        m_Btn_PiLiangAdd.MouseLeftButtonUp = delegate(GameObject s)
        {
            PiLiangAdd();
        };
        m_Btn_PiLiangRed.MouseLeftButtonUp = delegate(GameObject s)
        {
            PiLiangRed();
        };
        m_Btn_Submit.MouseLeftButtonUp = delegate(GameObject s)
        {
            OnSubmit();
        };
		m_Btn_Submit2.MouseLeftButtonUp = delegate(GameObject s)
		{
			OnHeChengAllSubmit();
		};
        HeChengCount = 1;
        MaxHeChengCount = 0;
        isBarPressDown = false;
        goodItemList = new List<GoodsItemInfo>();

		scrollBar.onChange.Add(new EventDelegate(PiLiangScroll));
		scrollBar.value = 0;
        UIEventListener.Get(scrollbarBoxCollider.gameObject).onPress = OnPressedBar;
        UIEventListener.Get(scrollBar.gameObject).onPress = OnPressedBar;

        DaoJuBuZuPanel = GetGameObject("DaoJuBuZuPanel");
        DaoJuBuZuPanel.SetActive(false);
        var back = GetTMButton("back", DaoJuBuZuPanel);
        var close = GetTMButton("CloseRemovePK_Button", DaoJuBuZuPanel);
        back.MouseLeftButtonUp = delegate(GameObject s)
        {
            DaoJuBuZuPanel.SetActive(false);
        };
        close.MouseLeftButtonUp = delegate(GameObject s)
        {
            DaoJuBuZuPanel.SetActive(false);
        };
        GetToggle("isDontShowToggle", DaoJuBuZuPanel).value = false;
    }

    /// <summary>
    /// true可提交false不可提交
    /// </summary>
    /// <param name="isCan"></param>
    private void updateBtnSubmitBg(bool isCan)
    {
        m_Btn_Submit.Refresh();
    }
    /// <summary>
    /// Every filter toggle reports here, including the one switching off, so the new value is
    /// compared with the old and work happens once per real change. The choice is saved per role in
    /// PlayerPrefs. In NormalBaoShi the list is rebuilt with the first row selected and the current
    /// slot tab kept. If no toggle is on, the filter is left unchanged.
    /// </summary>
    private void OnBaoShiTypeChange()
    {
        int oldBaoShiType = curBaoShiType;
        if (BaoShiAll.value == true)
        {
            curBaoShiType = -1;
        }
        else if (BaoShiNormal.value == true)
        {
            curBaoShiType = 1;
        }
		else if (BaoShiJingLian.value == true)
        {
            curBaoShiType = 2;
        }
		else if (BaoShiJingZhuo.value == true)
        {
            curBaoShiType = 3;
        }
        if (oldBaoShiType != curBaoShiType)
        {
            PlayerPrefs.SetInt(Global.Data.roleData.RoleID + "BaoShiSelectType:", curBaoShiType);
            PlayerPrefs.Save();

            if (CurrentIndex == HeChengType_Enum.NormalBaoShi)
            {
                HeChengInit(CurrentIndex, 0, CurrentBaoShiType);//当前页签，重置第一个道具
            }
        }

    }

    /// <summary>
    /// Sets the widgets that depend only on the category. The quality filter shows only in
    /// NormalBaoShi, and the change button only in JingLian and DiaoZhuo, labelled and iconed for
    /// the current mode. HeChengKuang is hidden for categories above NormalBaoShi and is not shown
    /// again here.
    /// </summary>
    protected void RefreshBaoShiStaticUI()
    {
		if (BaoShiTypeGroup != null)
		{
			BaoShiTypeGroup.SetActive(CurrentIndex == HeChengType_Enum.NormalBaoShi);
		}
		ChangeBtn.gameObject.SetActive(CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi
			|| CurrentIndex == HeChengType_Enum.JingLianBaoShi);
		if (HeChengKuang != null && CurrentIndex > HeChengType_Enum.NormalBaoShi)
		{
			HeChengKuang.gameObject.SetActive(false);
		}
		if (CurrentIndex == HeChengType_Enum.JingLianBaoShi)
		{
			m_Btn_Submit.Text = Localization.Get("STR_JINGLIAN34");
			m_Btn_Submit2.Text = Localization.Get("STR_QUANBUJINGLIAN438");
			ChangeBtn.Text = Localization.Get("STR_BAOSHIJINGLIAN439");
			ChangeBtn.transform.localPosition = new Vector3(-375, 528, 0);
			m_Btn_Help.transform.localPosition = new Vector3(120, 530, 0);
			
			ChangeBtn.transform.FindChild("Background").GetComponent<ShowNetImage>().URL = 
				"NetImages/GameRes/MU2ImagesNew/NewMount/JingLianIcon.png";
		}
		else if (CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi)
		{
			m_Btn_Submit.Text = Localization.Get("STR_DIAOZHUO440");
			m_Btn_Submit2.Text = Localization.Get("STR_QUANBUDIAOZHUO441");
			ChangeBtn.Text = Localization.Get("STR_BAOSHIDIAOZHUO442");
			ChangeBtn.transform.localPosition = new Vector3(-375, 528, 0);
			m_Btn_Help.transform.localPosition = new Vector3(120, 530, 0);

			ChangeBtn.transform.FindChild("Background").GetComponent<ShowNetImage>().URL =
				"NetImages/GameRes/MU2ImagesNew/NewMount/JingZhuoIcon.png";
		}
		ShowLeftBgType(CurrentIndex);
    }
    /// <summary>
    /// LeftBg1–4 show for DaoJu, GuoShi and NormalBaoShi, and JingZhuoLeftBg7 shows for JingLian
    /// and DiaoZhuo. Each SetActive is skipped when the object is already in the wanted state;
    /// LeftBg5 is not touched.
    /// </summary>
    private void ShowLeftBgType(HeChengType_Enum type)
    {
        bool isJingZhuo = false;
        if (type == HeChengType_Enum.JingLianBaoShi || type == 
			HeChengType_Enum.DiaoZhuoBaoShi)
        {
            isJingZhuo = true;
        }
        else
        {
            isJingZhuo = false;
        }
        if (m_LeftBg1 != null && m_LeftBg1.activeSelf == isJingZhuo)
        {
            m_LeftBg1.SetActive(!isJingZhuo);
        }
        if (m_LeftBg2 != null && m_LeftBg2.activeSelf == isJingZhuo)
        {
            m_LeftBg2.SetActive(!isJingZhuo);
        }
        if (m_LeftBg3 != null && m_LeftBg3.activeSelf == isJingZhuo)
        {
            m_LeftBg3.SetActive(!isJingZhuo);
        }
        if (m_LeftBg4 != null && m_LeftBg4.activeSelf == isJingZhuo)
        {
            m_LeftBg4.SetActive(!isJingZhuo);
        }
        if (m_JingZhuoLeftBg7 != null && m_JingZhuoLeftBg7.activeSelf != isJingZhuo)
        {
            m_JingZhuoLeftBg7.SetActive(isJingZhuo);
        }
    }

	/// <summary>
	/// The four tab handlers act only when their tab turns on while a gem category is open. They
	/// move the highlight and reload the list for gem slot 1–4 with the first row selected.
	/// HeChengInit and SetBaoShiPos also trigger them by setting Tab values.
	/// </summary>
	private void OnToggleChange1()
	{
		if (Tab_1.value == true && CurrentIndex >= HeChengType_Enum.NormalBaoShi)
		{
			RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1f, 0f, false);
			GetGameObject("SelectEffect").transform.localPosition = new Vector3(-28, 16, 0);
			HeChengInit(CurrentIndex, 0, 1);
		}
	}
	private void OnToggleChange2()
	{
		if (Tab_2.value == true && CurrentIndex >= HeChengType_Enum.NormalBaoShi)
		{
			RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1f, 0f, false);
			GetGameObject("SelectEffect").transform.localPosition = new Vector3(80, 16, 0);
			HeChengInit(CurrentIndex, 0, 2);		
		}
	}
	private void OnToggleChange3()
	{
		if (Tab_3.value == true && CurrentIndex >= HeChengType_Enum.NormalBaoShi)
		{
			RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1f, 0f, false);
			GetGameObject("SelectEffect").transform.localPosition = new Vector3(185, 16, 0);
			HeChengInit(CurrentIndex, 0, 3);
		}
	}
	private void OnToggleChange4()
	{
		if (Tab_4.value == true && CurrentIndex >= HeChengType_Enum.NormalBaoShi)
		{
			RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1f, 0f, false);
			GetGameObject("SelectEffect").transform.localPosition = new Vector3(296, 16, 0);
			HeChengInit(CurrentIndex, 0, 4);
		}
	}

    #endregion

    #region 合成控制
    /// <summary>
    /// Values double as indexes into HeChengType, so their order matters. Comparisons such as &lt;=
    /// NormalBaoShi pick the general config and m_Icon; &gt; NormalBaoShi picks the JingZhuo config
    /// and m_JingShiIcons.
    /// </summary>
    public enum HeChengType_Enum
    {
        NONE = -1,
        DaoJu = 0,
        GuoShi = 1,
        NormalBaoShi = 2,//普通宝石
		JingLianBaoShi = 3,//精炼宝石
        DiaoZhuoBaoShi = 4,//雕琢宝石
    }

	/// <summary>
	/// select is the row to highlight and baoShiType the gem slot tab (-1 for none).
	/// isRefreshRightList false keeps the existing rows; RefreshData and the delayed selectors use
	/// it to move the selection or redraw counts without recreating objects.
	/// </summary>
	public void HeChengInit(HeChengType_Enum Index, int select = 0, int baoShiType = -1, bool isRefreshRightList = true)
    {
        //0.道具 1果实 2.普通宝石 3.精炼宝石 4.雕琢宝石
        if (CurrentIndex != Index)//从普通宝石切到净化，需要重新设置表现
        {
            CurrentIndex = Index;

            // Entering a gem category without a slot hands off to tab 1. Setting Tab_1.value fires
            // OnToggleChange1, which calls back with slot 1. When Tab_1 is already on, no change
            // event fires, so the handler is called directly. Either way this call returns early
            // so the list is not loaded twice.
            if (Index >= HeChengType_Enum.NormalBaoShi)
            {
				GetTMButton("Btn_UseDiamon").gameObject.SetActive(true);
				GetGameObject("BaoShiRight").SetActive(true);
				GetGameObject("NormalRight").SetActive(false);
                // The gem layout clips the list to 424 by 420 centred 48 up; the general layout
                // uses 424 by 505 centred at 0.
                m_ScrollViewPanel.panel.baseClipRegion = new Vector4(0, 48, 424, 420);
				RefreshBaoShiStaticUI();
				if (baoShiType == -1)
                {

                    if(Tab_1.value == true)
                    {
                        OnToggleChange1();
                    }
                    else
                    {
                        Tab_1.value = true;
                    }
                    return;//顺便会执行HeChengInit
                }
            }
            else
            {
				GetTMButton("Btn_UseDiamon").gameObject.SetActive(false);
				GetGameObject("BaoShiRight").SetActive(false);
				GetGameObject("NormalRight").SetActive(true);
                m_ScrollViewPanel.panel.baseClipRegion = new Vector4(0, 0, 424, 505);
                RefreshBaoShiStaticUI();
            }
        }
        // Stored again even when the category is unchanged, so repeated calls with a new select or
        // slot still update the shared selection state.
        this.CurrentIndex = Index;
        this.CurrentSelect = select;
        this.CurrentBaoShiType = baoShiType;
        if (isRefreshRightList)
        {
            // The category maps to its merge-type string, e.g. NormalBaoShi (2) to "203".
            RefreshItemList(HeChengType[(int)Index]);//刷新列表
        }
        // An empty list or an out-of-range select leaves the recipe panel showing the previous
        // recipe.
        if (goodItemList.Count > select)//选中
        {
            if (CurrSelectIcon != null)
            {
                CurrSelectIcon.gameObject.SetActive(false);
            }
            CurrSelectIcon = goodItemList[select].SelectIcon;
            CurrSelectIcon.gameObject.SetActive(true);		    
            //刷新列表
            RefreshItemList_ItemSize();

            ShowHeChengInfo(goodItemList[select].id);
        }
    }

    /// <summary>
    /// Rewrites each row's info line with the owned count when the player has any, otherwise with
    /// the recipe description. It looks the recipe up in the table for the current category.
    /// </summary>
    private void RefreshItemList_ItemSize()
    {
        if (goodItemList == null)
            return;
        for (int i = 0; i < goodItemList.Count; ++i)
        {
            GoodsItemInfo itemInfo = goodItemList[i];
            if (itemInfo == null)
                continue;
            int id = itemInfo.id;
            int goodsCnt = GoodsManager.GetTotalGoodsCountByID(id);
            GoodsMergeItemsVO data = null;
            if (CurrentIndex <= HeChengType_Enum.NormalBaoShi)
            {
                data = ConfigVO<GoodsMergeItemsVO>.Instance.GetData(id);
            }
            else
            {
                data = ConfigVO<BaoshiJingZhuoVO>.Instance.GetData(id);
            }
            
            string title = string.Empty;
            if (data != null && !string.IsNullOrEmpty(data.Description))
            { 
                title = data.Description;
            }
            itemInfo.ItemInfo.text = goodsCnt <= 0 ? title : string.Format(Localization.Get("STR_DANGQIANSHULIANG6310"), goodsCnt);
        }
    }


    /// <summary>
    /// Rebuilds the list for one merge type. The batch size goes back to 1 and the grid is emptied
    /// first. General categories scan the whole GoodsMergeItemsVO table, and JingLian and DiaoZhuo
    /// scan a per-type JingZhuo list; every entry must match the type. Gem recipes must also fit
    /// the slot tab and the quality filter, and GuoShi recipes the role level.
    /// </summary>
    private void RefreshItemList(string TabIndex)
    {
        int type = int.Parse(TabIndex);
        mHeChengType = TabIndex;
        HeChengCount = 1;
        scrollBar.value = 0;
        ClearGoodList();
        //从配置中读取需要显示的列表
        ListView<GoodsMergeItemsVO> value = null;
        if (CurrentIndex <= HeChengType_Enum.NormalBaoShi)
        {
            value = ConfigVO<GoodsMergeItemsVO>.Instance.GetDataList();
        }
        else
        {
            value = BaoshiJingZhuoVO.GetMergesListByType(type);
        }
        int listindex = 0;
        for (int i = 0; i < value.Count; i++)
        {
            GoodsMergeItemsVO data = value[i];

            if (data == null)
            {
                continue;
            }
            if (type == data.MergeType)
            {
                // A recipe whose product has no BaoShiVO passes the gem filters.
                if (CurrentIndex == HeChengType_Enum.NormalBaoShi || 
					CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi || 
					CurrentIndex == HeChengType_Enum.JingLianBaoShi)
                {
                    BaoShiVO baoShi = ConfigVO<BaoShiVO>.Instance.GetData(data.NewGoodsCode);
                    if (baoShi != null)
                    {
                        if (baoShi.GemToGroove != CurrentBaoShiType ||
						    (curBaoShiType != -1 && curBaoShiType != data.BaoShiType))
                        {
                            continue;
                        }
                    }
                }
                if (CurrentIndex == HeChengType_Enum.GuoShi)
                {
                    if (data.OpenLv > Global.Data.roleData.Level)
                    {
                        continue;
                    }
                }

                GameObject item = GameObject.Instantiate(this.m_GoodsItem) as GameObject;
                // Rows are appended in config order, and listindex counts only rows actually
                // added.
                goodItemList.Add(GetGoodsItem(item, data.NewGoodsCode, data.ID, data.Title, data.Description, goodItemList.Count, listindex));
                // Rows scale in with a delay of 0.1 s per row, capped at 0.4 s. For example, the
                // sixth row waits 0.4 s, the same as the fifth.
                int maxcount = 4;
                if (listindex < maxcount)
                    item.GetComponent<TweenScale>().delay = 0.1f * (listindex);
                else
                    item.GetComponent<TweenScale>().delay = 0.1f * (maxcount);
                listindex++;
                item.SetActive(true);				
			}
        }

        // The grid needs a frame after instantiation before it can lay out, so when the panel is
        // active ResetPosition runs as a coroutine. Otherwise the scroll view is re-enabled at
        // once, since ClearGoodList disabled it.
        if (aTmUIPanel.transform.gameObject.activeInHierarchy)
            StartCoroutine(ResetPosition(), "HeChengLogic.ResetPosition", false);
        else
        {
            m_ScrollViewPanel.enabled = true;
            m_ScrollViewPanel.ResetPosition();
        }

		updateBaoShiAllopTabRedPot();
    }

	/// <summary>
	/// Only gem categories have these red dots. The change button's dot shows CheckCanHeCheng for
	/// the current category's own type (205 or 206). All four slot dots are cleared first. Then
	/// each recipe of the current type that CheckCanHeCheng finds makeable under the quality filter
	/// lights the dot of its product's GemToGroove slot, e.g. a makeable slot-3 gem lights
	/// HongDian3.
	/// </summary>
	private void updateBaoShiAllopTabRedPot()
	{
		if (CurrentIndex != HeChengType_Enum.NormalBaoShi && 
			CurrentIndex != HeChengType_Enum.DiaoZhuoBaoShi && CurrentIndex != HeChengType_Enum.JingLianBaoShi)
		{
			return;
		}

		if (CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi)
		{
			ChangeBtnHongDian.SetActive(CheckCanHeCheng(206));
		}
		else if (CurrentIndex == HeChengType_Enum.JingLianBaoShi)
		{
			ChangeBtnHongDian.SetActive(CheckCanHeCheng(205));
		}
		//宝石页签上的红点
		string TabIndex = HeChengType[(int)CurrentIndex];
		int type = int.Parse(TabIndex);

		if (tabRedP != null)
		{
			for (int i = 0; i < tabRedP.Length; i++)
			{
				if (tabRedP[i] != null)
				{
					tabRedP[i].SetActive(false);
				}
			}
		}

		ListView<GoodsMergeItemsVO> value = null;
		if (CurrentIndex <= HeChengType_Enum.NormalBaoShi)
		{
			value = ConfigVO<GoodsMergeItemsVO>.Instance.GetDataList();
		}
		else
		{
			value = BaoshiJingZhuoVO.GetMergesListByType(type);
		}
		for (int i = 0; i < value.Count; i++)
		{
			GoodsMergeItemsVO data = value[i];

			if (data == null)
			{
				continue;
			}
			if (type == data.MergeType)
			{

				BaoShiVO baoShi = ConfigVO<BaoShiVO>.Instance.GetData(data.NewGoodsCode);
				if (baoShi != null)
				{
					int heChengGoodsID = data.NewGoodsCode;
					bool canHeCheng = CheckCanHeCheng(Global.SafeConvertToInt32(mHeChengType), heChengGoodsID, curBaoShiType);
					if (canHeCheng)
					{
						int index = baoShi.GemToGroove;
						if (tabRedP != null && index >= 1 && index <= tabRedP.Length)
						{
							var Go = tabRedP[index - 1];
							if (!Go.activeSelf)
							{
								Go.SetActive(true);
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Waits one frame so the new rows exist before Reposition, pins the grid at y 200, then waits
    /// 0.5 s before re-enabling and resetting the scroll view.
    /// </summary>
    private IEnumerator ResetPosition()
    {
        yield return 1;
        this.m_GridList.Reposition();
        m_GridList.transform.localPosition = new Vector3(0, 200, 0);
        yield return new WaitForSeconds(0.5f);
        m_ScrollViewPanel.enabled = true;
        m_ScrollViewPanel.ResetPosition();
    }

    /// <summary>
    /// Builds a row around an instantiated template. GoodId is the product goods code shown in the
    /// icon and checked for the red dot; ID is the recipe config ID used for selection and display.
    /// The click handler hides the old highlight, lights this row, records its listIndex as
    /// CurrentSelect and shows its recipe.
    /// </summary>
    private GoodsItemInfo GetGoodsItem(GameObject obj, int GoodId, int ID, string title, string description, int id, int listIndex)
    {
        GoodsItemInfo ItemInfo = new GoodsItemInfo();
        ItemInfo.IconParent = GetGameObject(ItemIcon, obj).transform;
        ItemInfo.GoodsItemObj = obj;
        ItemInfo.ItemName = GetLabel(LblItemName, obj);
        ItemInfo.ItemInfo = GetLabel(LblItemInfo, obj);
        ItemInfo.SelectIcon = GetGameObject("LightIcon", obj);
		ItemInfo.HongDian = GetGameObject("HongDian", obj);
		if (ItemInfo.HongDian != null)
		{
			// The red dot shows whether the product can be made now under the current merge type.
			// mHeChengType is set by RefreshItemList before any row is built.
			ItemInfo.HongDian.SetActive(CheckCanHeCheng(Global.SafeConvertToInt32(mHeChengType), GoodId));
		}
        ItemInfo.goodIcon = obj.GetComponentInChildren<GoodsIcon>();
        if (ItemInfo.goodIcon == null)
            ItemInfo.goodIcon = GetGoodsIcon();
        ItemInfo.goodIcon.GoodsId = GoodId;
        ItemInfo.goodIcon.SetIconParent(ItemInfo.IconParent);
        ItemInfo.goodIcon.OnMouseButtonUp = (s) =>
            {
                TMTools.ShowTip(ItemInfo.goodIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, ItemInfo.goodIcon.goodsData);
            };
        m_GridList.AddChild(ItemInfo.GoodsItemObj.transform);
        // The row starts flattened, and its TweenScale grows it in after the delay RefreshItemList
        // sets.
        ItemInfo.GoodsItemObj.transform.localScale = new Vector3(1, 0, 0);
        ItemInfo.id = ID;
        ItemInfo.ID = ID.ToString();
        ItemInfo.listIndex = listIndex;
        ItemInfo.ItemName.text = title;
        int goodsCnt = GoodsManager.GetTotalGoodsCountByID(ID);
        ItemInfo.ItemInfo.text = goodsCnt <= 0 ? description : string.Format(Localization.Get("STR_DANGQIANSHULIANG6310"), goodsCnt);
        UIEventListener.Get(ItemInfo.GoodsItemObj).onClick = delegate(GameObject ev)
        {
            CurrentSelect = ItemInfo.listIndex;
            if (CurrSelectIcon != null)
            {
                CurrSelectIcon.gameObject.SetActive(false);
            }
            CurrSelectIcon = ItemInfo.SelectIcon;
            if (CurrSelectIcon != null)
            {
                CurrSelectIcon.gameObject.SetActive(true);
            }
            ShowHeChengInfo(ItemInfo.id);
        };
        return ItemInfo;
    }


	/// <summary>
	/// Highlight object of the selected row. Each new selection hides it before replacing it.
	/// </summary>
	GameObject CurrSelectIcon;
	/// <summary>
	/// Starts at NONE, so the first HeChengInit always takes the layout-switching branch.
	/// </summary>
	HeChengType_Enum CurrentIndex = HeChengType_Enum.NONE;
	/// <summary>
	/// Gem slot tab in use (1–4), compared with BaoShiVO.GemToGroove when filtering rows.
	/// </summary>
	int CurrentBaoShiType = 1;
    /// <summary>
    /// Makes recipe index current. It records MergeItemID and the three prices, shows the cost and
    /// success rate, fills the material icons and derives the batch limits. OrigGoodsIDs holds up
    /// to three "goodsId,count" pairs separated by '|'. One material fills slot 0, two fill slots 1
    /// and 2, and three fill slots 0–2; slot 3 shows the product with MaxHeChengCount as its
    /// number. A recipe missing from config returns before any state changes.
    /// </summary>
    private void ShowHeChengInfo(int index)
    {
        GoodsMergeItemsVO vo = null;
        if (CurrentIndex <= HeChengType_Enum.NormalBaoShi)
        {
            vo = ConfigVO<GoodsMergeItemsVO>.Instance.GetData(index);
        }
        else
        {
            vo = ConfigVO<BaoshiJingZhuoVO>.Instance.GetData(index);
        }
        
        if (vo == null)
            return;
        MergeItemID = index;
        int mergeType = vo.MergeType;
		iJinBi = vo.Money;
		iZuanShi = vo.DianJuan;
		iMoTie = vo.JingYuan;
        int percent = vo.SuccessRate;
	    // The cost starts white. Only the first positive price is shown and checked, in the order
	    // gold, diamonds, then the third currency, and the icon is chosen to match.
	    m_LblNeedMoney.color = TMUITool.HexToColorEx(0xffffffU);
		if (iJinBi > 0)
        {
			m_LblNeedMoney.text = iJinBi.ToString();
            m_SprCostIcon.spriteName = "Gold";
			if (Global.Data.roleData.YinLiang + Global.Data.roleData.Money1 < iJinBi)
            {
                m_LblNeedMoney.color = TMUITool.HexToColorEx(0x9e2d1eu);
            }
        }
        else if (iZuanShi > 0)
        {
			m_LblNeedMoney.text = iZuanShi.ToString();
            m_SprCostIcon.spriteName = "Zuanshi";
			if (Global.Data.roleData.UserMoney < iZuanShi)
            {
                m_LblNeedMoney.color = TMUITool.HexToColorEx(0x9e2d1eu);
            }
        }
        else if (iMoTie > 0)
        {
			m_LblNeedMoney.text = iMoTie.ToString();
			m_SprCostIcon.spriteName = "Motie";
			if (Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.TianDiJingYuan) < iMoTie)
			{
				m_LblNeedMoney.color = TMUITool.HexToColorEx(0x9e2d1eu);
			}
        }


		// While ConfigJieriFanbei reports the doubling active for this case, the displayed rate is
		// doubled, e.g. 40 shows as 80. The rate held in config is not changed.
		bool isJieriFanBeiOpen = ConfigJieriFanbei.isInFanbei()
						&& ConfigJieriFanbei.FanbeiIsEffective(13);//节日翻倍活动开启

		m_LblChengGonglv.text = getSucceedText(isJieriFanBeiOpen ? percent * 2 : percent);
        string origGoodsIDs = vo.OrigGoodsIDs;
        // A recipe without materials keeps the diamond option visible and stops before the icons
        // and limits are touched.
        if (string.IsNullOrEmpty(origGoodsIDs))
        {
            m_Btn_UseDiamon.gameObject.SetActive(true);
            return;
        }
        string[] origgoods = Global.StringTrim(origGoodsIDs).Split('|');
        if (origgoods.Length <= 0)
            return;
        ClearIcon();
        // Merge type 1000 skips all three branches, so no material slot is filled and
        // MaxHeChengCount keeps its last value.
        if (origgoods.Length == 1 && mergeType != 1000)
        {
            int GoodsId = Global.SafeConvertToInt32(origgoods[0].Substring(0, origgoods[0].IndexOf(",")));
            int NeedCount = Global.SafeConvertToInt32(origgoods[0].Substring(origgoods[0].IndexOf(",")+1, origgoods[0].Length - origgoods[0].IndexOf(",")-1));
            AddAIcon(GoodsId, 0, NeedCount);
            AddUnUsedIcon(1);
            AddUnUsedIcon(2);
            // Integer division gives whole merges, e.g. owning 7 of a material that needs 3 gives
            // 2. MaxTry is at least 1, so a diamond-assisted merge can still be attempted with
            // nothing owned.
            MaxHeChengCount = GoodsManager.GetTotalGoodsCountByID(GoodsId) / NeedCount;
            MaxTryHeChengCount = MaxHeChengCount <= 0 ? 1 : MaxHeChengCount;
        }
        else if (origgoods.Length == 2 && mergeType != 1000)
        {
            int GoodsId_1 = Global.SafeConvertToInt32(origgoods[0].Substring(0, origgoods[0].IndexOf(",")));
            int NeedCount_1 = Global.SafeConvertToInt32(origgoods[0].Substring(origgoods[0].IndexOf(",") + 1, origgoods[0].Length - origgoods[0].IndexOf(",")-1));
            int GoodsId_2 = Global.SafeConvertToInt32(origgoods[1].Substring(0, origgoods[1].IndexOf(",")));
            int NeedCount_2 = Global.SafeConvertToInt32(origgoods[1].Substring(origgoods[1].IndexOf(",") + 1, origgoods[1].Length - origgoods[1].IndexOf(",")-1));
            AddAIcon(GoodsId_1, 1, NeedCount_1);
            AddAIcon(GoodsId_2, 2, NeedCount_2);
            AddUnUsedIcon(0);
            int GoodsCount = GoodsManager.GetTotalGoodsCountByID(GoodsId_1) / NeedCount_1;
            int GoodsCount2 = GoodsManager.GetTotalGoodsCountByID(GoodsId_2) / NeedCount_2;
			// The batch limit is the smaller per-material count and MaxTry the larger. For
			// example, 10 owned of a material needing 3 and 5 owned of one needing 2 give counts 3
			// and 2, so Max is 2 and MaxTry is 3.
			MaxHeChengCount = GoodsCount >= GoodsCount2 ? GoodsCount2 : GoodsCount;
			MaxTryHeChengCount = GoodsCount >= GoodsCount2 ? GoodsCount : GoodsCount2;

            // In the JingZhuo categories, the lower panel shows only while both materials allow at
            // least one merge.
            if (CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi || 
				CurrentIndex == HeChengType_Enum.JingLianBaoShi)
            {
                if (GoodsCount > 0 && GoodsCount2 > 0)
                {
                    if (BaoShiJingZhuo_Xia != null && !BaoShiJingZhuo_Xia.activeInHierarchy)
                    {
                        BaoShiJingZhuo_Xia.SetActive(true);
                    }
                }
                else
                {
                    if (BaoShiJingZhuo_Xia != null && BaoShiJingZhuo_Xia.activeInHierarchy)
                    {
                        BaoShiJingZhuo_Xia.SetActive(false);
                    }
                }
            }
        }
        else if (origgoods.Length == 3 && mergeType != 1000)
        {
            int GoodsId_1 = Global.SafeConvertToInt32(origgoods[0].Substring(0, origgoods[0].IndexOf(",")));
            int NeedCount_1 = Global.SafeConvertToInt32(origgoods[0].Substring(origgoods[0].IndexOf(",") + 1, origgoods[0].Length - origgoods[0].IndexOf(",")-1));
            int GoodsId_2 = Global.SafeConvertToInt32(origgoods[1].Substring(0, origgoods[1].IndexOf(",")));
            int NeedCount_2 = Global.SafeConvertToInt32(origgoods[1].Substring(origgoods[1].IndexOf(",") + 1, origgoods[1].Length - origgoods[1].IndexOf(",")-1));
            int GoodsId_3 = Global.SafeConvertToInt32(origgoods[2].Substring(0, origgoods[2].IndexOf(",")));
            int NeedCount_3 = Global.SafeConvertToInt32(origgoods[2].Substring(origgoods[2].IndexOf(",") + 1, origgoods[2].Length - origgoods[2].IndexOf(",")-1));
            AddAIcon(GoodsId_1, 0, NeedCount_1);
            AddAIcon(GoodsId_2, 1, NeedCount_2);
            AddAIcon(GoodsId_3, 2, NeedCount_3);
            int GoodsCount = GoodsManager.GetTotalGoodsCountByID(GoodsId_1) / NeedCount_1;
            int GoodsCount2 = GoodsManager.GetTotalGoodsCountByID(GoodsId_2) / NeedCount_2;
            int GoodsCount3 = GoodsManager.GetTotalGoodsCountByID(GoodsId_3) / NeedCount_3;
            // The same min/max rule applies over three materials: Max is the smallest count and
            // MaxTry the largest.
            MaxHeChengCount = GoodsCount >= GoodsCount2 ? GoodsCount2 : GoodsCount;
            MaxHeChengCount = MaxHeChengCount >= GoodsCount3 ? GoodsCount3 : MaxHeChengCount;
            MaxTryHeChengCount = GoodsCount >= GoodsCount2 ? GoodsCount : GoodsCount2;
            MaxTryHeChengCount = MaxTryHeChengCount >= GoodsCount3 ? MaxTryHeChengCount : GoodsCount3;
        }
        //合成物
        AddAIcon(vo.NewGoodsCode, 3, 0, MaxHeChengCount);
        // A limit of 0 or 1 becomes the batch size; larger limits start at 1. At 0, the count
        // label reads one in red and the ready effect is hidden.
        if (MaxHeChengCount < 2)
        {
            HeChengCount = MaxHeChengCount;
        }
        else
        {
            HeChengCount = 1;
        }
        if (HeChengCount <= 0)
        {
			GetGameObject("CanHeChengEffect").SetActive(false);
        }
        else
        {
			GetGameObject("CanHeChengEffect").SetActive(true);
        }
        updateBtnSubmitBg(HeChengCount > 0);
        if (CurrentIndex == HeChengType_Enum.NormalBaoShi || 
			CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi ||
			CurrentIndex == HeChengType_Enum.JingLianBaoShi)
        {
            int newGoodsID = vo.NewGoodsCode;

            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(newGoodsID);
            if (goodVO != null)
            {
                // For gem products, the diamond option is offered only when the product's SuitID
                // is below 6; without a GoodVO it stays visible.
                m_Btn_UseDiamon.gameObject.SetActive(goodVO.SuitID < 6);
            }
            else
            {
                m_Btn_UseDiamon.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills slot index of the category's icon set (0–2 materials, 3 product), reusing the
    /// GoodsIcon already under it or creating one there. iNeed above 0 sets NeedGoodsCount, which
    /// the submit paths use to price shortfalls. showNum above 0 writes a number, 0 clears it, and
    /// the default -1 leaves it unchanged. Clicking a material opens the guide window for that
    /// goods; clicking the product opens its tip.
    /// </summary>
    private void AddAIcon(int goodsId, int index, int iNeed, int showNum = -1)
    {
        GoodsIcon icon = null;
		if (CurrentIndex == HeChengType_Enum.JingLianBaoShi || CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi)
        {
            icon = m_JingShiIcons[index].GetComponentInChildren<GoodsIcon>();
        }
        else 
        {
            icon = m_Icon[index].GetComponentInChildren<GoodsIcon>();
        }
        if (icon == null)
        {
            icon = GetGoodsIcon();
			if (CurrentIndex == HeChengType_Enum.JingLianBaoShi || CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi)
            {
                icon.SetIconParent(m_JingShiIcons[index].transform);
            }
            else
            {
                icon.SetIconParent(m_Icon[index].transform);
            }
        }
		if (CurrentIndex == HeChengType_Enum.JingLianBaoShi || CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi)
        {
            m_JingShiIcons[index].gameObject.SetActive(true);
        }
        else
        {
            m_Icon[index].gameObject.SetActive(true);
        }
        if (index <= 2)
        {
            // Only material slots have a reduce effect; ClearIcon turns all three off again.
            GetGameObject("ReduceIconEffect_" + index).SetActive(true);
        }
        icon.GoodsId = goodsId;
        if (iNeed > 0)
        {
            icon.NeedGoodsCount = iNeed;
        }
        if (showNum > 0)
        {
            icon.GoodsNum.text = showNum.ToString();
            icon.GoodsNum.gameObject.SetActive(true);
        }
        else
        if (showNum == 0)
        {
            icon.GoodsNum.text = string.Empty;
        }
        icon.OnMouseButtonUp = delegate(GameObject s)
        {
            if (index <= 2)
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(icon.goodsData.GoodsID);
            }
            else
            {
                TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData);
            }
        };
    }

    private void AddUnUsedIcon(int index)
    {
    }

    /// <summary>
    /// Empties all four slots of the category's set and hides the material slots and their effects;
    /// slot 3 is emptied but stays visible. It returns early once Close has dropped m_Icon.
    /// </summary>
    private void ClearIcon()
    {
        if (m_Icon == null || m_JingShiIcons == null)
            return;
        GameObject[] icons = null;
		if (CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi || CurrentIndex == HeChengType_Enum.JingLianBaoShi)
        {
            icons = m_JingShiIcons;
        }
        else 
        {
            icons = m_Icon;
        }
        if (icons[0].transform.GetComponentInChildren<GoodsIcon>() != null)
            icons[0].transform.GetComponentInChildren<GoodsIcon>().SetGoodsIcon(null);
        GameObject reduceEffect0 = GetGameObject("ReduceIconEffect_0");
        if (reduceEffect0 != null)
            reduceEffect0.SetActive(false);
        GameObject reduceEffect1 = GetGameObject("ReduceIconEffect_1");
        if (reduceEffect1 != null)
            reduceEffect1.SetActive(false);
        GameObject reduceEffect2 = GetGameObject("ReduceIconEffect_2");
        if (reduceEffect2 != null)
            reduceEffect2.SetActive(false);
        icons[0].gameObject.SetActive(false);
        if (icons[1].transform.GetComponentInChildren<GoodsIcon>() != null)
            icons[1].transform.GetComponentInChildren<GoodsIcon>().SetGoodsIcon(null);
        icons[1].gameObject.SetActive(false);
        if (icons[2].transform.GetComponentInChildren<GoodsIcon>() != null)
            icons[2].transform.GetComponentInChildren<GoodsIcon>().SetGoodsIcon(null);
        icons[2].gameObject.SetActive(false);
        if (icons[3].transform.GetComponentInChildren<GoodsIcon>() != null)
            icons[3].transform.GetComponentInChildren<GoodsIcon>().SetGoodsIcon(null);
    }

    /// <summary>
    /// The scroll view is disabled here and re-enabled by RefreshItemList, either directly or
    /// through ResetPosition, once the new rows are placed.
    /// </summary>
    private void ClearGoodList()
    {
        this.m_GridList.Clear();
        this.goodItemList.Clear();
        m_ScrollViewPanel.ResetPosition();
        m_ScrollViewPanel.enabled = false;
    }
    #endregion

    #region 方法
    /// <summary>
    /// 根据成功率返回带颜色的成功率文本
    /// </summary>
    /// <param name="percent"></param>
    /// <returns></returns>
    private string getSucceedText(int percent)
    {
        // Bands: below 30 white, 30 to 99 NewUI_Str_C, 100 and above EquipOrange; e.g. 45 gets the
        // NewUI_Str_C colour. Each colour prefix is closed by "[-]".
        if (percent < 10)
        {
            return Global.GetLang(UIConst.NewUI_Str_White + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        else if (percent < 30)
        {
            return Global.GetLang(UIConst.NewUI_Str_White + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        else if (percent < 60)
        {
            return Global.GetLang(UIConst.NewUI_Str_C + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        else if (percent < 100)
        {
            return Global.GetLang(UIConst.NewUI_Str_C + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        else if (percent >= 100)
        {
            return Global.GetLang(UIConst.NewUI_Str_EquipOrange + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        return string.Empty;
    }

    /// <summary>
    /// Increments, then clamps to MaxHeChengCount; at the limit the slider is not moved. With
    /// MaxHeChengCount at 0, the count drops to 0.
    /// </summary>
    private void PiLiangAdd()
    {
        HeChengCount += 1;
        if (HeChengCount > MaxHeChengCount)
        {
            HeChengCount = MaxHeChengCount;
            return;
        }
        DealStoneText();
    }

    /// <summary>
    /// Decrements but never below 1; the slider is synced only when the new value stays in range.
    /// </summary>
    private void PiLiangRed()
    {
        HeChengCount -= 1;
        if (HeChengCount < 1)
        {
            HeChengCount = 1;
            return;
        }
        DealStoneText();

    }

    /// <summary>
    /// Maps the slider's 0–1 value onto counts from 1 up while the user drags. For example, 0.5
    /// with a max of 5 gives (int)(0.5 × 4) + 1 = 3. For a max of 2 or more, only value 1 reaches
    /// the max.
    /// </summary>
    public void PiLiangScroll()
    {
        if (this.isBarPressDown)
        {
			HeChengCount = (int)(scrollBar.value * (MaxHeChengCount - 1)) + 1;//鼠标滚动条控制的
        }
    }

    /// <summary>
    /// Inverse of PiLiangScroll: count 3 of max 5 puts the slider at 2 / 4 = 0.5. Clearing
    /// isBarPressDown first stops the slider's change event from recomputing the count.
    /// </summary>
    private void DealStoneText()
    {
        isBarPressDown = false;
        if (HeChengCount == 1)
        {
			scrollBar.value = 0;
        }
        else
        {
			scrollBar.value = (float)(HeChengCount - 1) / (MaxHeChengCount - 1);
        }

    }

    private void OnPressedBar(GameObject obj, bool isPress)
    {
        this.isBarPressDown = isPress;
    }

	/// <summary>
	/// Merges as many as possible in one request. Without diamonds, the count is MaxHeChengCount
	/// cut down to what the player's currency pays for, and every material must cover one merge.
	/// With the diamond box ticked, diamonCanHcNo is the whole-merge count of the covered materials
	/// and diamonNeedNo the diamond price of one merge's shortfalls. With no shortfall the batch is
	/// sent; otherwise a single diamond-assisted merge is offered.
	/// </summary>
	private void OnHeChengAllSubmit()//全部合成
	{
		ResetEffect();
		int HeChengTotalCount = MaxHeChengCount;//全部合成，并不是1

		if (GoodsManager.IsBagFull())
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN6311"));
            return;
        }


		GameObject[] icons = null;
		if (CurrentIndex > HeChengType_Enum.NormalBaoShi)
		{
			icons = m_JingShiIcons;
		}
		else
		{
			icons = m_Icon;
		}
		GoodsIcon firstIcon = icons[0].transform.GetComponentInChildren<GoodsIcon>();
		GoodsIcon secondIcon = icons[1].transform.GetComponentInChildren<GoodsIcon>();
		GoodsIcon thirdIcon = icons[2].transform.GetComponentInChildren<GoodsIcon>();
		if (GetGameObject("SprCheckBoxSelectDiamon").activeInHierarchy)
		{
			int diamonNeedNo = 0;
            // Starts from the larger material count, at least 1. When the recipe has a price, the
            // currency cap below replaces it.
            HeChengTotalCount = UnityEngine.Mathf.Max(1, MaxTryHeChengCount);
			int diamonCanHcNo = 0;
			if (firstIcon != null && !firstIcon.IsNeedEnough)
			{
				GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(firstIcon.GoodsId);
				if (vo != null)
				{
					diamonNeedNo += (firstIcon.NeedGoodsCount - firstIcon.GoodsTotalNum) * vo.ZuanShiPrice;
				}
			}
			else if (firstIcon != null && firstIcon.NeedGoodsCount > 0)
			{
				// diamonCanHcNo comes from the first covered material and is then lowered by the
				// others. For example, 9 owned of 3 needed and 4 owned of 2 needed give min(3, 2)
				// = 2.
				diamonCanHcNo = firstIcon.GoodsTotalNum / firstIcon.NeedGoodsCount;
			}
			if (secondIcon != null && !secondIcon.IsNeedEnough)
			{
				GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(secondIcon.GoodsId);
				if (vo != null)
				{
					diamonNeedNo += (secondIcon.NeedGoodsCount - secondIcon.GoodsTotalNum) * vo.ZuanShiPrice;
				}
			}
			else if (secondIcon != null && secondIcon.NeedGoodsCount > 0)
			{
				if (firstIcon == null)
					diamonCanHcNo = secondIcon.GoodsTotalNum / secondIcon.NeedGoodsCount;
				else
					diamonCanHcNo = Mathf.Min(diamonCanHcNo, secondIcon.GoodsTotalNum / secondIcon.NeedGoodsCount);
			}
			if (thirdIcon != null && !thirdIcon.IsNeedEnough)
			{
				GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(thirdIcon.GoodsId);
				if (vo != null)
				{
					diamonNeedNo += (thirdIcon.NeedGoodsCount - thirdIcon.GoodsTotalNum) * vo.ZuanShiPrice;
				}
			}
			else if (thirdIcon != null && thirdIcon.NeedGoodsCount > 0)
			{
				diamonCanHcNo = Mathf.Min(diamonCanHcNo, thirdIcon.GoodsTotalNum / thirdIcon.NeedGoodsCount);
			}

			if (iJinBi > 0)
			{
				// Currency caps the batch: 2 merges' worth of materials but 800 gold at a price of
				// 500 gives min(2, 1) = 1.
				HeChengTotalCount = Mathf.Min(diamonCanHcNo,(int)((Global.Data.roleData.YinLiang
					+ Global.Data.roleData.Money1) / (iJinBi)));
			}
			else if (iZuanShi > 0)
			{
				HeChengTotalCount = Mathf.Min(diamonCanHcNo, 
					(int)(Global.Data.roleData.UserMoney / iZuanShi));
			}
			else if (iMoTie > 0)
			{
				HeChengTotalCount = Mathf.Min(diamonCanHcNo, 
					(int)((Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.TianDiJingYuan)) / iMoTie));
			}
			
			
			// Gold short of even one merge opens the gold guide, and its callback closes this
			// window.
			if (Global.Data.roleData.YinLiang
					+ Global.Data.roleData.Money1 < iJinBi)
			{
				AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
				{
					Close();
					CloseByPublicUI();
				});
				return;
			}
			// With no shortfall, the capped batch is sent with the diamond flag. A cap of 0 means
			// currency ran out, so the guide for the recipe's currency opens instead.
			if (diamonCanHcNo > 0 && diamonNeedNo <= 0)
			{
				if (HeChengTotalCount > 0)
					SpriteGoodsMergeMsg(MergeItemID, 0, -1L, -1L, m_SprCheckBoxSelect.enabled == true ? 1 : 0, HeChengTotalCount, GetGameObject("SprCheckBoxSelectDiamon").activeInHierarchy == true ? 1 : 0);
				else
				{
					if (iJinBi > 0)
					{
						AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
						{
							Close();
							CloseByPublicUI();
						});
						return;
					}
					if (iZuanShi > 0)
					{
						AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
						{
							Close();
						    CloseByPublicUI();
						});
						return;
					}
					if (iMoTie > 0)
					{
						AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedRongLian, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
						{
							Close();
						    CloseByPublicUI();
						});
						return;
					}
				}
			}
			else if (diamonNeedNo > 0)
			{
				// A shortfall is paid with diamonds for one merge only, after the confirm box; too
				// few diamonds opens the diamond guide.
				if (Global.Data.roleData.UserMoney >= diamonNeedNo)
				{
					ShowMessageBox(diamonNeedNo, delegate(GameObject s)
					{
						SpriteGoodsMergeMsg(MergeItemID, 0, -1L, -1L, m_SprCheckBoxSelect.enabled == true ? 1 : 0, 1, 1);
					});
				}
				else
				{
                    AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
					{
						Close();
					    CloseByPublicUI();
					});
				}
			}
		}
		else
		{
			// Without diamonds, each material must cover at least one merge; otherwise a hint is
			// shown and nothing is sent.
			if (firstIcon != null && !firstIcon.IsNeedEnough)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XIAOHAOCAILIAOBUZU6312"));
				return;
			}
			if (secondIcon != null && !secondIcon.IsNeedEnough)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XIAOHAOCAILIAOBUZU6312"));
				return;
			}
			if (thirdIcon != null && !thirdIcon.IsNeedEnough)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XIAOHAOCAILIAOBUZU6312"));
				return;
			}

			if (iJinBi > 0)
			{
				HeChengTotalCount = Mathf.Min(HeChengTotalCount, (int)((Global.Data.roleData.YinLiang + Global.Data.roleData.Money1) / (iJinBi)));
			}
			else if (iZuanShi > 0)
			{
				HeChengTotalCount = Mathf.Min(HeChengTotalCount, (int)(Global.Data.roleData.UserMoney / iZuanShi));
			}
			else if (iMoTie > 0)
			{
				HeChengTotalCount = Mathf.Min(HeChengTotalCount, (int)((Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.TianDiJingYuan)) / iMoTie));
			}

			// A count of 0 after the currency cap opens the guide for gold or diamonds, whichever
			// the recipe is priced in.
			if (HeChengTotalCount > 0)
			{
				SpriteGoodsMergeMsg(MergeItemID, 0, -1L, -1L, m_SprCheckBoxSelect.enabled == true ? 1 : 0, HeChengTotalCount, GetGameObject("SprCheckBoxSelectDiamon").activeInHierarchy == true ? 1 : 0);
			}
			else
			{
				if (iJinBi > 0)
				{
					AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
					{
						Close();
						CloseByPublicUI();
					});
				}
				else if (iZuanShi > 0)
				{
                    AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
					{
						Close();
						CloseByPublicUI();
					});
				}
			}
		}
	}
	
	/// <summary>
	/// Sends a single merge. Bag space and the price of one merge are checked first; a shortfall
	/// opens that currency's guide, whose callback closes this window. With the diamond box ticked,
	/// missing materials are priced in diamonds and confirmed through ShowMessageBox. Otherwise any
	/// short material stops the request with a hint.
	/// </summary>
	private void OnSubmit()
    {
        ResetEffect();

        if (GoodsManager.IsBagFull())
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN6311"));
            return;
        }
        // The request always carries a count of 1, because HeChengCount is reset here before every
        // check and send.
        HeChengCount = 1;
		if (iJinBi > 0)
        {
			if (Global.Data.roleData.YinLiang + Global.Data.roleData.Money1 < iJinBi * HeChengCount)
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
                {
                    Close();
                    CloseByPublicUI();
                });
                return;
            }
        }
        else if (iZuanShi > 0)
        {
			if (Global.Data.roleData.UserMoney < iZuanShi * HeChengCount)
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
                {
                    Close();
                    CloseByPublicUI();
                });
                return;
            }
        }
        else if (iMoTie > 0)
        {
			if (Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.TianDiJingYuan) < iMoTie * HeChengCount)
			{
				AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedRongLian, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
				{
					Close();
					CloseByPublicUI();
				});
				return;
			}
        }

        GameObject[] icons = null;
		if (CurrentIndex > HeChengType_Enum.NormalBaoShi)
        {
            icons = m_JingShiIcons;
        }
        else 
        {
            icons = m_Icon;
        }
        GoodsIcon firstIcon = icons[0].transform.GetComponentInChildren<GoodsIcon>();
        GoodsIcon secondIcon = icons[1].transform.GetComponentInChildren<GoodsIcon>();
        GoodsIcon thirdIcon = icons[2].transform.GetComponentInChildren<GoodsIcon>();
        if (GetGameObject("SprCheckBoxSelectDiamon").activeInHierarchy == true)
        {
            int diamonNeedNo = 0;
            if (firstIcon != null && !firstIcon.IsNeedEnough)
            {
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(firstIcon.GoodsId);
                if (vo != null)
                {
                    diamonNeedNo += (firstIcon.NeedGoodsCount - firstIcon.GoodsTotalNum) * vo.ZuanShiPrice;
                }
            }
            if (secondIcon != null && !secondIcon.IsNeedEnough)
            {
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(secondIcon.GoodsId);
                if (vo != null)
                {
                    diamonNeedNo += (secondIcon.NeedGoodsCount -secondIcon. GoodsTotalNum) * vo.ZuanShiPrice;
                }
            }
            if (thirdIcon != null && !thirdIcon.IsNeedEnough)
            {
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(thirdIcon.GoodsId);
                if (vo != null)
                {
                    diamonNeedNo += (thirdIcon.NeedGoodsCount - thirdIcon.GoodsTotalNum) * vo.ZuanShiPrice;
                }
            }
			// The diamond total covers all short materials together. For example, 2 missing of one
			// priced at 10 and 1 missing of another priced at 30 gives 50. A total of 0 sends at
			// once, without the confirm box.
			if (Global.Data.roleData.UserMoney >= diamonNeedNo)
            {
                if (diamonNeedNo > 0)
                {
                    ShowMessageBox(diamonNeedNo, delegate(GameObject s)
                    {
                        SpriteGoodsMergeMsg(MergeItemID, 0, -1L, -1L, m_SprCheckBoxSelect.enabled == true ? 1 : 0, HeChengCount, GetGameObject("SprCheckBoxSelectDiamon").activeInHierarchy == true ? 1 : 0);
                    });
                }
                else
                {
                    SpriteGoodsMergeMsg(MergeItemID, 0, -1L, -1L, m_SprCheckBoxSelect.enabled == true ? 1 : 0, HeChengCount, GetGameObject("SprCheckBoxSelectDiamon").activeInHierarchy == true ? 1 : 0);
                    return;
                }
            }
            else
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
                {
                    Close();
                    CloseByPublicUI();
                });
                return;
            }
        }
        else
        {
            if (firstIcon != null && !firstIcon.IsNeedEnough)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XIAOHAOCAILIAOBUZU6312"));
                return;
            }
            if (secondIcon != null && !secondIcon.IsNeedEnough)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XIAOHAOCAILIAOBUZU6312"));
                return;
            }
            if (thirdIcon != null && !thirdIcon.IsNeedEnough)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XIAOHAOCAILIAOBUZU6312"));
                return;
            }
            SpriteGoodsMergeMsg(MergeItemID, 0, -1L, -1L, m_SprCheckBoxSelect.enabled == true ? 1 : 0, HeChengCount, GetGameObject("SprCheckBoxSelectDiamon").activeInHierarchy == true ? 1 : 0);
        }
    }

    /// <summary>
    /// Asks the player to confirm spending reduceDiamon diamonds, unless the panel's don't-show
    /// toggle is on; then okBtnCallBack runs at once with a null sender. The confirm button's
    /// handler is reassigned on each call, so it sends the request that last asked.
    /// </summary>
    private void ShowMessageBox(int reduceDiamon, ButtonUpEventHandler okBtnCallBack)
    {
        if (!GetToggle("isDontShowToggle", DaoJuBuZuPanel).value)
        {
            DaoJuBuZuPanel.SetActive(true);
            GetLabel("DaoJuBuZuCost_Label", DaoJuBuZuPanel).text = string.Empty + reduceDiamon;
            GetTMButton("DaoJuBuZuPanel_Button", DaoJuBuZuPanel).MouseLeftButtonUp = delegate(GameObject s)
            {
                if (okBtnCallBack != null)
                {
                    okBtnCallBack(s);
                    DaoJuBuZuPanel.SetActive(false);
                }
            };
        }
        else
        {
            if (okBtnCallBack != null)
            {
                okBtnCallBack(null);
                DaoJuBuZuPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Schedules ResetEffect one second later on the panel's coroutine runner, so Close's
    /// StopAllCoroutines cancels it.
    /// </summary>
    void OnTweenScaleFinish()
    {
        aTmUIPanel.StartCoroutine(DelayHide(1f));
    }

    private IEnumerator DelayHide(float delay)
    {
        yield return new WaitForSeconds(delay);
        ResetEffect();
    }


    private void ResetEffect()
    {
    }
    /// <summary>
    /// Real time of the last merge request sent; 0 means none yet.
    /// </summary>
    private float lastClickTime = 0;
    /// <summary>
    /// 宝石道具合并
    /// </summary>
    /// <param name="mergeItemID">道具对应配置ID</param>
    /// <param name="luckyGoodsID"></param>
    /// <param name="chiBangDBid">材料数据库ID</param>
    /// <param name="jingShiDBid"></param>
    /// <param name="UseBindItemFirst">1:优先使用绑定 0使用未绑定优先</param>
    /// <param name="count"></param>
    /// <param name="useDiamond">0不使用钻石优先1使用钻石</param>
    public void SpriteGoodsMergeMsg(int mergeItemID, int luckyGoodsID, long chiBangDBid, long jingShiDBid, int UseBindItemFirst, int count = 1, int useDiamond = 0)
    {
        // Nothing is sent outside play or without a network link. A request within 0.5 s of the
        // last one sent is dropped, and the timestamp is set only after sending, so dropped clicks
        // do not extend the wait.
        if (Global.Data.PlayGame == false)
            return;
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        if (lastClickTime != 0 && Time.realtimeSinceStartup - lastClickTime <= 0.5f)
            return;
        // Fields are joined with ':' in a fixed order: role ID, merge ID, lucky goods, the two DB
        // IDs, bind-first flag, count, diamond flag, and the list's merge-type string.
        string sendMessage = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), mergeItemID, luckyGoodsID, chiBangDBid, jingShiDBid, UseBindItemFirst, count, useDiamond, mHeChengType);
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_MERGENEWGOODS, sendMessage);
        lastClickTime = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="retCode">
    /// -99:还真吝啬点钻石出门
    /// -1:合成失败你的钱不见了 -2:合成失败祝你下次合成成功
    /// -3:合成失败需要元宝 -4:合成失败需要金币
    /// -5:合成失败祝你下次合成成功 -6:合成失败祝你下次合成成功
    /// -7:合成失败祝你下次合成成功 -10:材料不足
    /// </param>
    public void RefreshData(int retCode)
    {
		// Any answer except -99 toggles the result panel off and on, so it is enabled afresh each
		// time.
		if (retCode != -99)
		{
            GetGameObject("SuccessEffectPanel").SetActive(false);
            GetGameObject("SuccessEffectPanel").SetActive(true);
		}

        // On success, the category's success effect starts after 1 s. The red dots are refreshed,
        // and HeChengInit reloads the same row without rebuilding the list, so counts and limits
        // are read again from the inventory.
        if (retCode >= 0)
        {
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Synthesis_Success", 1f, 0, false);
            //延迟显示成功特效(区分宝石类型)
            UIHelper.DelayInvoke(1.0f, (o, s) =>
                {
 
                    GameObject Go = null;
                    if (CurrentIndex == HeChengType_Enum.DiaoZhuoBaoShi)
                    {
                        Go = GetGameObject("DiaoZhuoChengGong_effect");
                    }
                    else if (CurrentIndex == HeChengType_Enum.JingLianBaoShi)
                    {
                        Go = GetGameObject("JingLianChengGong_effect");
                    }
                    else
                    {
                        Go = GetGameObject("HeChengChengGong_effect");
                    }
                    if (Go != null)
                    {
                        Go.SetActive(false);
                        Go.SetActive(true);
                    }
                }
            );

			updateBaoShiAllopTabRedPot();
			HeChengInit(CurrentIndex, CurrentSelect, CurrentBaoShiType, false);
            //刷新可合成红点
			List<GoodsItemInfo> list = goodItemList;
			if (list != null)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i] != null && list[i].HongDian != null)
					{
						// Each row's red dot is recomputed from the product goods code in its
						// icon.
						list[i].HongDian.SetActive(CheckCanHeCheng(Global.SafeConvertToInt32(mHeChengType), list[i].goodIcon.GoodsId));
					}
				}
			}
        }
        else
        {
            if (retCode != -99)
            {
				// Failure sound and effect play only in DaoJu, GuoShi and NormalBaoShi.
				if (CurrentIndex <= HeChengType_Enum.NormalBaoShi)
				{
					RalroTiaManager.Instance.PlaySound("HUD_Synthesis_Failed", 1f, 0, false);
					UIHelper.DelayInvoke(1.0f,(o,s)=>{
						{
                            GameObject Go = GetGameObject("HeChengShiBai_effect");  
                            if (Go != null)
                            {
                                Go.SetActive(false);
                                Go.SetActive(true);
                            }
                        }

                    });
				}
				

            }
            if (retCode == -1)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HECHENGSHIBAININDE6313"));//"合成失败你的钱不见了");
            }
            else if (retCode == -2)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HECHENGSHIBAIHECHENG6314"));//"合成失败祝你下次合成成功！");
            }
            else if (retCode == -3)
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
                {
                    Close();
                    CloseByPublicUI();
                });
            }
            else if (retCode == -4)
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, delegate(object w, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e)
                {
                    Close();
                    CloseByPublicUI();
                });
            }
            else if (retCode == -5)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HECHENGSHIBAIHECHENG6314"));//合成失败祝你下次合成成功！"
            }
            else if (retCode == -6)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HECHENGSHIBAIHECHENG6314"));//合成失败祝你下次合成成功！"
            }
            else if (retCode == -7)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HECHENGSHIBAIHECHENG6314"));//合成失败祝你下次合成成功！"
            }
            else if (retCode == -10)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XIAOHAOCAILIAOBUZU6312"));
                // A materials shortfall reloads the current row so the shown counts and limits are
                // read again; unlisted codes do the same around their hint.
                HeChengInit(CurrentIndex, CurrentSelect, CurrentBaoShiType, false);
            }
            else if (retCode == -99)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DENGLUSHIXIAOZUANSHI4092"));
            }
            else
            {
                HeChengInit(CurrentIndex, CurrentSelect, CurrentBaoShiType, false);
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HECHENGSHIBAIQINGJI6315"));
                HeChengInit(CurrentIndex, CurrentSelect, CurrentBaoShiType, false);
            }
        }

        // After every answer, the activity tip tied to the recipe's merge type (201, 202, 203, 205
        // or 206) is set from CheckCanHeCheng for that type; 205 and 206 share one tip.
        GoodsMergeItemsVO vo = null;
        if (CurrentIndex <= HeChengType_Enum.NormalBaoShi)
        {
            vo = ConfigVO<GoodsMergeItemsVO>.Instance.GetData(this.MergeItemID);
        }
        else
        {
            vo = ConfigVO<BaoshiJingZhuoVO>.Instance.GetData(this.MergeItemID);
        }
        if (vo != null)
        {
            if (vo.MergeType == 202)
            {
                ActivityTipManager.SetActivityTipItemActive(20035, CheckCanHeCheng(202));
            }
            else if (vo.MergeType == 203)
            {
                ActivityTipManager.SetActivityTipItemActive(20036, CheckCanHeCheng(203));
            }
            else if (vo.MergeType == 201)
            {
                ActivityTipManager.SetActivityTipItemActive(20037, CheckCanHeCheng(201));
            }
            else if (vo.MergeType == 205)
            {
                ActivityTipManager.SetActivityTipItemActive(20040, CheckCanHeCheng(205));
            }
            else if (vo.MergeType == 206)
            {
                ActivityTipManager.SetActivityTipItemActive(20040, CheckCanHeCheng(206));
            }
        }
    }

    float newEnableTime = -1;
    bool isActive = false;
    /// <summary>
    /// Records when the list's slide-in ends, which is now plus the AutoUIAnimInfo TweenPosDuration
    /// (0 without one), and marks the window active; Close resets both.
    /// </summary>
    private void SetEnable()
    {
        AutoUIAnimInfo animInfo = m_GoodList.GetComponent<AutoUIAnimInfo>();
        float waitTime = 0;
        if (animInfo != null)
            waitTime = animInfo.TweenPosDuration;
        newEnableTime = Time.realtimeSinceStartup + waitTime ;
        isActive = true;
    }
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }
    /// <summary>
    /// Waits the slide-in duration plus 0.1 s, or a single frame when there is no duration.
    /// </summary>
    private IEnumerator DelayEnable()
    {
        AutoUIAnimInfo anim = m_GoodList.GetComponent<AutoUIAnimInfo>();
        float waitTime = 0;
        if (anim != null)
            waitTime = anim.TweenPosDuration;
        yield return waitTime > 0 ? new WaitForSeconds(waitTime + 0.1f) : null;
    }
    /// <summary>
    /// 校验是否合成物品
    /// </summary>
    /// <param name="type">合成类型</param>
    /// <param name="heChengGoodsId">合成ID，合适值-1表示任意</param>
    /// <param name="baoshiType">宝石类型合适值-1表示任意</param>
    /// <returns></returns>
    public static bool CheckCanHeCheng(int type, int heChengGoodsId = -1, int baoshiType = -1)
    {
        // Types 205 and 206 need the JingZhuo feature and read JingZhuo recipes; any other type
        // needs the BaoShiEquip feature and reads GoodsMergeItemsVO. The first recipe that passes
        // every filter and whose materials are all owned returns true. Entries of type 1000 are
        // never counted.
        ListView<GoodsMergeItemsVO> value = null;
        if (type == 205 || type == 206)//JingZhuo
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingZhuo, false, false))
            {
                return false;
            }
            value = BaoshiJingZhuoVO.GetMergesListByType(type);
        }
        else
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BaoShiEquip, false, false))
            {
                return false;
            }
            value = GoodsMergeItemsVO.GetMergesListByType(type);
        }
        GoodsMergeItemsVO data = null;
        for (int i = 0; i < value.Count; i++)
        {
            data = value[i];

            if (data == null)
            {
                continue;
            }

            int goodCode = data.NewGoodsCode;
            int mType = data.MergeType;
            if (mType == 1000)
            {
                continue;
            }
            if (type != -1)
            {
                if (type != mType)
                {
                    continue;
                }
            }
            if (baoshiType != -1)
            {
                if (baoshiType != data.BaoShiType)
                {
                    continue;
                }
            }
            if (heChengGoodsId != -1)
            {
                if (heChengGoodsId != goodCode)
                {
                    continue;
                }
            }
            // Missing role data ends the search with false instead of skipping the entry.
            if (Global.Data == null || Global.Data.roleData == null)
            {
                return false;
            }
            int openLv = data.OpenLv;
            if (openLv > 0 && Global.Data.roleData.Level < openLv)
            {
                continue;
            }
			int iJinBi = data.Money;
			int iZuanShi = data.DianJuan;
			int iJingYuan = data.JingYuan;
			// Only the first positive price is checked, as in the window; the gold check here
			// compares Money1 alone.
			if (iJinBi > 0)
			{
				if (Global.Data.roleData != null && Global.Data.roleData.Money1 < iJinBi)
				{
					continue;
				}
			}
			else if (iZuanShi > 0)
			{
				if (Global.Data.roleData.UserMoney < iZuanShi)
				{
					continue;
				}
			}
			else if (iJingYuan > 0)
			{
				if (Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.TianDiJingYuan) < iJingYuan)
				{
					continue;
				}
			}
            string origGoodsIDs = data.OrigGoodsIDs;
            if (!string.IsNullOrEmpty(origGoodsIDs))
            {
                // Materials come from the parsed origGoodsIdDir, and inventory is counted with
                // GetTotalGoodsCountByIDIngnoreTime. An empty dictionary skips the recipe.
                Dictionary<int, int> oriGoodsDir = data.origGoodsIdDir;
                if (oriGoodsDir.Count <= 0)
                    continue;
                bool isAllEnough = true;

                foreach (KeyValuePair<int, int> pair in oriGoodsDir)
                {
                    //按物品代码查找（需求变更为支持相同物品）
                    int goodsCount = GoodsManager.GetTotalGoodsCountByIDIngnoreTime(pair.Key);
                    bool isEnough = goodsCount >= pair.Value;
                    isAllEnough &= isEnough;
                }
                if (isAllEnough)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Indexed by HeChengType_Enum: DaoJu "202", GuoShi "201", NormalBaoShi "203", JingLianBaoShi
    /// "205", DiaoZhuoBaoShi "206".
    /// </summary>
    string[] HeChengType = new string[] { "202", "201", "203", "205", "206"}; 
	
	/// <summary>
	/// Opens NormalBaoShi on the slot tab of goodsId's gem. After 0.2 s, once the rows exist, it
	/// selects the row whose product is that gem. Setting the Tab values can fire the tab handlers,
	/// which reload only if a gem category is already open. With no matching row the first row
	/// stays selected, and isRefresh is set back to true when the delayed step runs.
	/// </summary>
	public void SetBaoShiPos(int goodsId)
    {
        BaoShiVO vo = ConfigVO<BaoShiVO>.Instance.GetData(goodsId);
		if(vo == null)
		{
			return;
		}
		// Only the tab matching GemToGroove is turned on; a value outside 1–4 turns all four off.
		Tab_1.value = vo.GemToGroove == 1;
		Tab_2.value = vo.GemToGroove == 2;
		Tab_3.value = vo.GemToGroove == 3;
		Tab_4.value = vo.GemToGroove == 4;
		if (Tab_1.value == true)
        {
			GetGameObject("SelectEffect").transform.localPosition = new Vector3(-28, 16, 0);
        }
        else if (Tab_2.value == true)
        {
			GetGameObject("SelectEffect").transform.localPosition = new Vector3(80, 16, 0);
        }
        else if (Tab_3.value == true)
        {
			GetGameObject("SelectEffect").transform.localPosition = new Vector3(185, 16, 0);
        }
		else if (Tab_4.value == true)
        {
            GetGameObject("SelectEffect").transform.localPosition = new Vector3(300, 16, 0);
        }
		//切到对应页签
		HeChengInit(HeChengType_Enum.NormalBaoShi, 0, vo.GemToGroove);

		UIHelper.DelayInvoke(0.2f, (s, e) =>

			//左侧列表刷新后要把选中放到宝石上
			{
				if (goodItemList != null && goodItemList.Count > 0)
				{
					foreach (var item in goodItemList)
					{
						if (item != null && item.goodIcon.GoodsId == goodsId)
						{
							HeChengInit(CurrentIndex,
								item.listIndex, vo.GemToGroove, false);
						}
					}
				}
			    isRefresh = true;
			}
		);
    }
    /// <summary>
    /// Finds the first type-202 recipe that lists goodsId among its materials, opens DaoJu and,
    /// after 0.2 s, selects that recipe's row. With no such recipe actGoodsId stays -1, which
    /// matches no row, so the first row stays selected.
    /// </summary>
    public void SetItemPos(int goodsId)
    {
        int actGoodsId = -1;
        var actHeChengList = GoodsMergeItemsVO.GetMergesListByType(202);
        if (actHeChengList != null && actHeChengList.Count > 0)
        {
            foreach (var v in actHeChengList)
            {
                if (v != null && v.origGoodsIdDir.ContainsKey(goodsId))
                {
                    actGoodsId = v.ID;
                    break;
                }
            }
        }
        HeChengInit(HeChengType_Enum.DaoJu);
        UIHelper.DelayInvoke(0.2f, (s, e) =>
        {
            if (goodItemList != null && goodItemList.Count > 0)
            {
                foreach (var item in goodItemList)
                {
                    if (item != null && item.id == actGoodsId)
                    {
                        HeChengInit(HeChengType_Enum.DaoJu, item.listIndex, -1, false);
                    }
                }
            }
            isRefresh = true;
        }
        );
    }
}
