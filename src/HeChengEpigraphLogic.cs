/*
 * Drives a full-screen merge window where the player puts three quality-4 goods of category 500
 * into a main slot and two side slots, then sends one advance request that names all three. The
 * right-hand list is rebuilt from the role's bag on every RefreshView. It skips equipped and
 * already-slotted items, and once slot 0 holds a preview only goods sharing slot 0's GoodsID stay
 * listed. Filling or clearing a slot goes through AddequipGoodsIcon or ClearEquip, which rebuild
 * the result preview via RefreshJinJieEquip and update the cost labels via SetMoney. Submitting
 * waits out an effect, passes the side items to GoodsManager.UnloadGem and sends the request from
 * its callback; HandJinJie and Update then show the outcome about one second later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

//元素勋章合成
public class HeChengEpigraphLogic : AldaRix.UIEngine.SelroRel
{
    /// <summary>
    /// Names of child objects looked up in the loaded layout by the Get* helpers during
    /// InitializeComponent and GetComponenet; renaming an object in the layout requires changing
    /// the matching string here.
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
    protected const string n_EpigraphDes_Lbl = "EpigraphDes_Lbl";
    //Icon
    private const string Icon_0 = "Icon_0";
    private const string Icon_1 = "Icon_1";
    private const string Icon_2 = "Icon_2";
    private const string Icon_3 = "Icon_3";
    //Remove
    private const string BtnRemoveMain = "BtnRemoveMain";
    private const string BtnRemoveLeft = "BtnRemoveLeft";
    private const string BtnRemoveRight = "BtnRemoveRight";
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
    private const string HeChengGoods = "HeChengGoods";

    private const string n_effect_fang0   = "effect_fang0";
    private const string n_effect_fang1   = "effect_fang1";
    private const string n_effect_lg1     = "effect_lg1";
    private const string n_effect_fang2   = "effect_fang2";
    private const string n_effect_lg2     = "effect_lg2";
    private const string n_effect_fang3   = "effect_fang3";
    private const string n_effect_lg3     = "effect_lg3";
    //真实货币消耗
    private const string n_CompositeCostBind = "CompositeCostBind";
    //切换NPC
    private const string n_QieHuan = "QieHuan";
    //传承上限
    private int jinJie = -1;

    /// <summary>
    /// Seconds that Update waits after a successful HandJinJie before JinJieSuccess plays the
    /// result effect and queues the award tip.
    /// </summary>
    private const int BACKTIMEMAX = 1;

    #region Variables
    private TMButton m_Btn_Clear_1;
    private TMButton m_Btn_Clear_2;
    private TMButton m_Btn_Clear_3;
    private TMButton m_Btn_Help;
    private TMButton m_Btn_PiLiangAdd;
    private TMButton m_Btn_PiLiangRed;
    private TMButton m_Btn_Submit;
    private TMButton m_Btn_Submit2;
    private TMButton m_Btn_UseBindingCaiLiao;
    private TMButton m_Btn_UseDiamon;

    private UISprite m_SprCheckBoxSelect;
    private UISprite m_SprCostIcon;
    private UILabel m_Lbl_PiLiangCount;
    private UILabel m_LblChengGonglv;
    private UILabel m_LblItemName;
    private UILabel m_LblItemInfo;
    private UILabel m_LblNeedMoney;
    protected UILabel m_EpigraphDes_Lbl;
    private UnityEngine.GameObject m_Icon_0;
    private UnityEngine.GameObject m_Icon_1;
    private UnityEngine.GameObject m_Icon_2;
    private UnityEngine.GameObject m_Icon_3;

    private UnityEngine.GameObject m_HelpPart;
    private UnityEngine.GameObject m_HelpPartClose;
    private UnityEngine.GameObject m_ScrollBar;

    private UnityEngine.GameObject m_GoodsItem;
    private UnityEngine.GameObject m_ItemIcon;
    private UnityEngine.GameObject m_ScrollBarBoxCollider;
    private UnityEngine.GameObject m_HeChengGoods;

    private UIScrollView m_ScrollViewPanel;
    private UnityEngine.GameObject m_GoodList;
    //切换NPC
    private UnityEngine.GameObject m_QieHuan;
    private TMButton goToEquipGem;
    private UITexture m_HelpBlurTex;
    private UILabel m_ArchangelUICompositeCostBind;
    private UnityEngine.GameObject m_HeChengBoom_effect;
    private UnityEngine.GameObject m_DaTianShi_IconBG01_effect;
    private UnityEngine.GameObject m_Collider;
    private UnityEngine.GameObject m_HelpPanel;
    private TMButton m_AboutTip;
    private ListBox equipList;
    private UIPanel m_equipPanel;
    /// <summary>
    /// One entry per row created by AddIcon; RefreshView destroys every row's GameObject and clears
    /// the list before rebuilding, so rows never outlive one refresh.
    /// </summary>
    private List<HeChengEquipItem> ItemsList = new List<HeChengEquipItem>();
    #endregion

    /// <summary>
    /// The three placement slots in fixed order: index 0 is the main slot (zhuMain), 1 and 2 are
    /// the side slots. fuData1..fuData3 and every index-based call below depend on this order.
    /// </summary>
    private SpriteSL[] equipIcon;
    private SpriteSL zhuSprite;
    private SpriteSL fuSprite1;
    private SpriteSL fuSprite2;
    private SpriteSL mainSprite;
    private SpriteSL needSprite;
    /// <summary>
    /// Remove buttons parallel to equipIcon, same indices; each is shown while its slot holds an
    /// icon and hidden when ClearEquip empties it.
    /// </summary>
    private TMButton[] clearIcon;
    private TMButton clearIcon1;
    private TMButton clearIcon2;
    private TMButton clearIcon3;

    private UISprite m_ArchangelUICompositeIcon;
    private TMButton SubmitBtn;
    private UILabel m_xiaohaojinbiNum;
    //是否锁定避免重复发送
    private bool btnLock = false;
      //显示信息
     private List<GoodsData> rightDataList;
    //返回处理
    private bool isBackTime;
    /// <summary>
    /// Seconds accumulated by Update while isBackTime is set; reset to zero when the delay elapses.
    /// </summary>
    private float m_TimeDetla;
    private bool newRet = false;
    private long newEquipID = 0;
    /// <summary>
    /// Checked by the submit handler together with the three slot values. SetMoney sets it to true
    /// whenever role data exists with Occupation above -1.
    /// </summary>
    private bool enoughItem = false;
    /// <summary>
    /// Toggles between 0 and 1 in OnQieHuan and picks which switch image and label are shown.
    /// </summary>
    private int nowType = 0;
    //有无品质四的元素勋章
    private bool HasMainEpigraph = false;
    /// <summary>
    /// Preview GoodsData of the merge result built by AddNewDaTianShi. It is non-null only while
    /// slot 0 holds an item whose EpigraphVO has a positive JinJieID. While set, LoadStaticInfo
    /// narrows the list to slot 0's GoodsID.
    /// </summary>
    private GoodsData mainData = null;
   

    private ObservableCollection _ItemCollection;

    //通用货币类
    private int moneyType;
    /// <summary>
    /// Amount of moneyType parsed from the first JinJieCost segment; ResetMoney sets it back to 0
    /// and moneyType to -1.
    /// </summary>
    private int costMoney;
    /// <summary>
    /// True when the role owns at least costMoney of moneyType. When false, the submit button opens
    /// the shortage guide for that currency instead of the confirm box.
    /// </summary>
    private bool isOver = false;

    /// <summary>
    /// Result of comparing roleData.Gold with costBindMoney; it only picks whether the bound-cost
    /// label is drawn in the shortfall color.
    /// </summary>
    private bool isOverBind = false;

    //传承金额
    private int chuanChengMoney;
    //追加金额
    private int zhuijiaMoney;
    //精炼金额
    private int jingLianMoney;
    //绑定货币：三项之和
    private int costBindMoney;

    
    //指引含有的元素铱
    private string[] guideEquips;

    //当前点击的获取元素铱的item，
    private HeChengEquipItem temp;
   
	
    //元素铱字典
    public DictionaryView<int, EpigraphVO> EpigraphDic = new DictionaryView<int, EpigraphVO>();
    //元素铱套装字典
    public DictionaryView<int, EpigraphSuitVO> EpigraphSuitDic = new DictionaryView<int, EpigraphSuitVO>();

    /// <summary>
    /// Identifies the window to the UI framework; OpenHeChengEquip uses the same value to fetch the
    /// running instance.
    /// </summary>
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_HeCheng_Epigraph;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Closes an already open instance first, so a second Open restarts the window from a fresh
    /// load rather than stacking.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Loads the config tables before the layout, because AddIcon reads EpigraphDic when the
        // first list rows are built.
        InitLocalDic();
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_HECHENG_Epigraph_PATH);
        OpenForm();
        //播放界面音效
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenSynthesis", 1);
		
		// Runs after LoadUIByPath and OpenForm, so it writes to the label fetched in
		// InitializeComponent.
		m_EpigraphDes_Lbl.text = TMUITool.GetStringByLocalization("STR_EpigraphJinJie_TipDes");

		
    }

    /// <summary>
    /// Called with the result of loading the layout; on failure the window closes without fetching
    /// any widgets, and nothing else in the window is wired up.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            Close();
            return;
        }
        m_Btn_Help = GetTMButton(Btn_Help);
        m_Btn_PiLiangAdd = GetTMButton(Btn_PiLiangAdd);
        m_Btn_PiLiangRed = GetTMButton(Btn_PiLiangRed);
        m_Btn_Submit = GetTMButton(Btn_Submit);
        m_Btn_Submit2 = GetTMButton("Btn_Submit2");
        m_Btn_UseBindingCaiLiao = GetTMButton(Btn_UseBindingCaiLiao);
        m_Btn_UseDiamon = GetTMButton("Btn_UseDiamon");
        //此UI未使用此物体,因此放在初始化后再关闭
        GetGameObject("SprCheckBoxSelectDiamon").SetActive(false);
        m_SprCheckBoxSelect = GetSprite(SprCheckBoxSelect);
        m_SprCostIcon = GetSprite(SprCostIcon);
        m_Lbl_PiLiangCount = GetLabel(Lbl_PiLiangCount);
        m_LblChengGonglv = GetLabel(LblChengGonglv);
        m_LblItemName = GetLabel(LblItemName);
        m_LblItemInfo = GetLabel(LblItemInfo);
        m_LblNeedMoney = GetLabel(LblNeedMoney);
        m_EpigraphDes_Lbl = GetLabel(n_EpigraphDes_Lbl);
        m_Icon_0 = GetGameObject(Icon_0);
        m_Icon_1 = GetGameObject(Icon_1);
        m_Icon_2 = GetGameObject(Icon_2);
        m_Icon_3 = GetGameObject(Icon_3);
        m_HelpPart = GetGameObject(HelpPart);
        m_HelpPartClose = GetGameObject(HelpPartClose);
        m_ScrollBar = GetGameObject(ScrollBar);

        m_GoodsItem = GetGameObject(GoodsItem);
        m_ItemIcon = GetGameObject(ItemIcon);
        m_ScrollBarBoxCollider = GetGameObject(ScrollBarBoxCollider);
        m_HeChengGoods = GetGameObject(HeChengGoods);
        //切换NPC
        m_QieHuan = GetGameObject(n_QieHuan);
        m_ScrollViewPanel = GetUIScrollView(ScrollViewPanel);
		
        GetComponenet();

    }
    /// <summary>
    /// Builds the bag list with the pop-in animation first, then empties all three slots and hides
    /// their remove buttons.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshRightUI();
        InitAllValue();
    }

    /// <summary>
    /// Drops the references held in the slot, button, row and data collections, and clears the
    /// main-slot flag before the base close. ItemsList and rightDataList end up null rather than
    /// empty.
    /// </summary>
    public override void Close()
    {
        int i = 0;
        if (equipIcon != null)
        {
            i = equipIcon.Length - 1;
            for (; i >= 0; i--)
            {
                equipIcon[i] = null;
            }
            equipIcon = null;
        }
        if (clearIcon != null)
        {
            i = clearIcon.Length - 1;
            for (; i >= 0; i--)
            {
                clearIcon[i] = null;
            }
            clearIcon = null;
        }

        if (ItemsList != null)
        {
            i = ItemsList.Count - 1;
            for (; i >= 0; i--)
            {
                ItemsList[i] = null;
            }
            ItemsList = null;
        }

        if (rightDataList != null)
        {
            i = rightDataList.Count - 1;
            for (; i >= 0; i--)
            {
                rightDataList[i] = null;
            }
            rightDataList = null;
        }
        HasMainEpigraph = false;

        base.Close();
    }

    /// <summary>
    /// Goods in the main slot, read from the GoodsIcon of the slot's first child; null when
    /// equipIcon is gone or the slot is empty.
    /// </summary>
    private GoodsData fuData1
    {
        get
        {
            GoodsData gd = null;
            if (equipIcon != null)
            {
                if (equipIcon.Length > 0 && equipIcon[0].Length() > 0)
                {
                    gd = U3DUtils.AS<GoodsIcon>(equipIcon[0][0]).goodsData;
                }
            }
            return gd;
        }
    }

    /// <summary>
    /// Goods in the left side slot (equipIcon[1]), read the same way as fuData1.
    /// </summary>
    private GoodsData fuData2
    {
        get
        {
            GoodsData gd = null;
            if (equipIcon != null)
            {
                if (equipIcon.Length > 1 && equipIcon[1].Length() > 0)
                {
                    gd = U3DUtils.AS<GoodsIcon>(equipIcon[1][0]).goodsData;
                }
            }
            return gd;
        }
    }

    /// <summary>
    /// Goods in the right side slot (equipIcon[2]), read the same way as fuData1.
    /// </summary>
    private GoodsData fuData3
    {
        get
        {
            GoodsData gd = null;
            if (equipIcon != null)
            {
                if (equipIcon.Length > 2 && equipIcon[2].Length() > 0)
                {
                    gd = U3DUtils.AS<GoodsIcon>(equipIcon[2][0]).goodsData;
                }
            }
            return gd;
        }
    }

    /// <summary>
    /// Set in GetComponenet to the ListBox's ItemsSource; RefreshView clears it and AddIcon adds
    /// rows to it without an immediate update.
    /// </summary>
    public ObservableCollection ItemCollection
    {
        get
        {
            return _ItemCollection;
        }
        set
        {
            _ItemCollection = value;
        }
    }

    /// <summary>
    /// Fills each dictionary from config only when it is null or empty, so repeated opens reuse the
    /// loaded tables.
    /// </summary>
    private void InitLocalDic()
    {
        if (EpigraphDic == null || EpigraphDic.Count == 0)
        {
            EpigraphDic = ConfigVO<EpigraphVO>.Instance.GetData();
        }
        if (EpigraphSuitDic == null || EpigraphSuitDic.Count == 0)
        {
            EpigraphSuitDic = ConfigVO<EpigraphSuitVO>.Instance.GetData();
        }
    }

    /// <summary>
    /// Rebuilds rightDataList from the role's bag. It skips null entries, equipped goods (Using ==
    /// 1), goods already in any slot, and goods without a GoodVO. Only category 500 with
    /// GoodsQuality 4 is kept.
    /// </summary>
    private void LoadStaticInfo()
    {
        
        if (rightDataList != null && rightDataList.Count > 0)
        {
            rightDataList.Clear();
            rightDataList = null;
        }
        if (rightDataList == null)
        {
            rightDataList = new List<GoodsData>();
        }

        // Reset first, then taken from the first filled slot in order 0, 1, 2; it stays -1 when
        // all slots are empty or the goods has no GoodVO.
        jinJie = -1;

        if (fuData1 != null)
        {
            GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(fuData1.GoodsID);
            if (gvo != null)
            {
                jinJie = gvo.NewJinJie;
            }
        }
        else if (fuData2 != null)
        {
            GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(fuData2.GoodsID);
            if (gvo != null)
            {
                jinJie = gvo.NewJinJie;
            }
        }
        else if (fuData3 != null)
        {
            GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(fuData3.GoodsID);
            if (gvo != null)
            {
                jinJie = gvo.NewJinJie;
            }
        }
        // Each bag entry is tested against all three slots by Id, so an item placed in a slot
        // never also appears as a row in the list.
        if (Global.Data.roleData!=null&&Global.Data.roleData.GoodsDataList != null && Global.Data.roleData.GoodsDataList.Count > 0)
        {
            GoodsData tmp = null;
            for (int i = 0, length = Global.Data.roleData.GoodsDataList.Count; i < length; i++)
            {
                tmp = Global.Data.roleData.GoodsDataList[i];
                if (tmp == null)
                {
                    continue;
                }
                if (tmp.Using == 1)
                {
                    continue;
                }
                if (fuData1 != null && tmp.Id == fuData1.Id)
                {
                    continue;
                }
                if (fuData2 != null && tmp.Id == fuData2.Id)
                {
                    continue;
                }
                if (fuData3 != null && tmp.Id == fuData3.Id)
                {
                    continue;
                }
                GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(tmp.GoodsID);
                if (gvo == null)
                {
                    continue;
                }
                //只添加勋章类型和绝品品质的
                if (gvo.Categoriy == 500 && gvo.GoodsQuality == 4)
                {
                    //同一个非操作位上只允许两个显示
                    if (HasMainEpigraph && tmp.Forge_level > 0)
                    {
                        continue;
                    }
                    // Without a preview every matching medal is listed. With one, only goods whose
                    // config ID equals slot 0's GoodsID are listed. mainData is cleared in
                    // RefreshJinJieEquip whenever slot 0 is empty.
                    if (mainData == null)
                    {
                        rightDataList.Add(Global.Data.roleData.GoodsDataList[i]);
                    }
                    else
                    {
                        if (gvo.ID == fuData1.GoodsID)
                        {
                            rightDataList.Add(Global.Data.roleData.GoodsDataList[i]);
                        }
                    } 
                }
            }
        }
        if (rightDataList != null && rightDataList.Count > 0)
        {
			// Sorts so that copies of the same item are grouped, ascending by config ID and
			// highest Forge_level first within a group.
			rightDataList.Sort(SortData);
        }

    }
	
	/// <summary>
	/// Different config IDs compare ascending; equal IDs compare Forge_level in reverse. Example:
	/// (ID 9, forge 0), (ID 10, forge 3), (ID 10, forge 7) sorts to ID 9, then ID 10 forge 7, then
	/// ID 10 forge 3.
	/// </summary>
	private int SortData(GoodsData data1, GoodsData data2)
    {
        GoodVO vo1 = ConfigVO<GoodVO>.Instance.GetData(data1.GoodsID);
        GoodVO vo2 = ConfigVO<GoodVO>.Instance.GetData(data2.GoodsID);
        if (vo1.ID == vo2.ID)
        {
            return data2.Forge_level.CompareTo(data1.Forge_level);
        }
        else
        {
            return vo1.ID.CompareTo(vo2.ID);
        }
    }

    /// <summary>
    /// Returns the window to its starting state. It clears the send lock, empties all three slots
    /// and the material icon, rebuilds the list and drops the preview. The submit handler calls it
    /// when a slotted item turns out to be equipped, and OnQieHuan calls it after switching mode.
    /// </summary>
    public void Reset()
    {
        btnLock = false;
        ClearEquip(0);
        ClearEquip(1);
        ClearEquip(2);
        needSprite.Clear();
        InitAllValue();
        RefreshView();
        RefreshJinJieEquip();
    }

#region methods

    /// <summary>
    /// Fetches the remaining widgets, fills equipIcon and clearIcon, and wires the help, remove and
    /// submit buttons. Several fields are only aliases of widgets fetched in InitializeComponent,
    /// so it must run after those lookups.
    /// </summary>
    private void GetComponenet()
    {
        m_ArchangelUICompositeCostBind = GetLabel(n_CompositeCostBind);

        m_Collider = m_HelpPartClose;

        m_HelpPanel = m_HelpPart;
       

        m_AboutTip = m_Btn_Help;
        m_xiaohaojinbiNum = m_LblNeedMoney;
        clearIcon1 = GetTMButton(BtnRemoveMain);
        clearIcon2 = GetTMButton(BtnRemoveLeft);
        clearIcon3 = GetTMButton(BtnRemoveRight);
        SubmitBtn = m_Btn_Submit;
        zhuSprite = this.GetGameObject("zhuMain").GetComponent<SpriteSL>();
        fuSprite1 = this.GetGameObject("fuLeft").GetComponent<SpriteSL>();
        fuSprite2 = this.GetGameObject("fuRight").GetComponent<SpriteSL>();
        mainSprite = this.GetGameObject("finMain").GetComponent<SpriteSL>();
        needSprite = m_HeChengGoods.GetComponent<SpriteSL>();
        equipList = this.GetGameObject(GridList).GetComponent<ListBox>();
        m_equipPanel = this.GetGameObject(ScrollViewPanel).GetComponent<UIPanel>();
        m_ArchangelUICompositeIcon = m_SprCostIcon;
        ItemCollection = equipList.ItemsSource;


        m_AboutTip.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
            m_HelpPanel.SetActive(true);
        };

        UIEventListener.Get(m_Collider).onClick = delegate(UnityEngine.GameObject s)
        {
            m_HelpPanel.SetActive(false);
        };


        // The array is created only once, but its three entries are reassigned on every call, so
        // the slots always point at the current layout objects.
        if (equipIcon == null)
        {
            equipIcon = new SpriteSL[3];
        }

        equipIcon[0] = zhuSprite;
        equipIcon[1] = fuSprite1;
        equipIcon[2] = fuSprite2;

        if (clearIcon == null)
        {
            clearIcon = new TMButton[3];
            clearIcon[0] = clearIcon1;
            clearIcon[1] = clearIcon2;
            clearIcon[2] = clearIcon3;
        }
        clearIcon1.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
            ClearEquip(0);
            RefreshView();
        };

        clearIcon2.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
            ClearEquip(1);
            RefreshView();
        };

        clearIcon3.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
            ClearEquip(2);
            RefreshView();
        };

        // Submit runs its checks in order: the send lock, slots still filled and present in the
        // bag, material and slot presence, no slotted item equipped, and currency. Only the last
        // branch opens the confirm box that leads to OnSubmit.
        SubmitBtn.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {

            if (btnLock)
            {
                return;
            }

            if (!isAllOnCaoWei())
            {
                return;
            }

            // enoughItem is set by SetMoney. The three slot values are read again here because
            // isAllOnCaoWei only checks that the bag still holds those ids.
            if (!enoughItem || fuData1 == null || fuData2 == null || fuData3 == null)
            {
                Super.HintMainText(Localization.Get("STR_HECHENGCAILIAOBUZU6308"));
                return;
            }

            // An equipped item must not be consumed. The player is told to choose again and every
            // slot is emptied.
            if (fuData1.Using == 1 || fuData2.Using == 1 || fuData3.Using == 1)
            {
                Super.HintMainText(Localization.Get("STR_MINGWENYICHUANDAIBU439"));//"选择的物品已穿戴，请重新选择！"
                Reset();
                return;
            }

            // The shortage guide is picked from moneyType; BJinBi shares the JinBi guide. Any
            // other currency type, including the -1 set by ResetMoney, falls through the switch
            // and the click does nothing.
            if (isOver == false)
            {
                CostType costType = (CostType)moneyType;

                switch (costType)
                {
                    case CostType.JinBi:
                    case CostType.BJinBi:
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                        break;
                    case CostType.YuanBao:
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        break;
                    case CostType.BYuanBao:
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                        break;
                    case CostType.EquipPower:
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedEquipPower);
                        break;
                }
            }
            else
            {
                TMUITool.MessageBox(Localization.Get("STR_FUCAOWEISHANGDEMING440"),
                    delegate(UnityEngine.GameObject s3)
                    {
                        OnSubmit();
                    }, null, string.Empty, string.Empty, true);
            }
        };
    }

    //切换元素铱和坐骑元素铱合成
    private void OnQieHuan(GameObject k)
    {
        nowType ++;
        nowType = nowType % 2;
        ShowNetImage icon = m_QieHuan.transform.FindChild("QieHuanBg").GetComponent<ShowNetImage>() as ShowNetImage;
        UILabel qieHuanLabel = m_QieHuan.transform.FindChild("QieHuanLabel").GetComponent<UILabel>() as UILabel;
        if(nowType == 0)
        {
            icon.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/ZuoQiBeiBao.png";
            qieHuanLabel.text = Localization.Get("STR_RENWUZHUANGBEI166");
        }else
        {
            icon.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/RenWuZhuangBei.png";
            qieHuanLabel.text = Localization.Get("STR_ZUOQIZHUANGBEI5430");
        }
        Reset();
    }
    
    /// <summary>
    /// Captures the two side items, plays the merge effect, and after 1.2 seconds hides it. It then
    /// hands the side items to GoodsManager.UnloadGem, whose callback sends the advance request
    /// only if all three slots are still filled.
    /// </summary>
    private void OnSubmit()
    {
        List<GoodsData> dataList = new List<GoodsData>();

        // When either side slot is empty the list stays empty, the delayed step skips UnloadGem,
        // and no request is sent.
        if (fuData2 != null && fuData3 != null)
        {
            dataList.Add(fuData2);
            dataList.Add(fuData3);
        }

        if (m_HeChengBoom_effect != null)
        {
            m_HeChengBoom_effect.SetActive(true);
        }

        UIHelper.DelayInvoke(1.2f, delegate(System.Object e1, System.EventArgs e2)
        {
            if (m_HeChengBoom_effect != null)
            {
                m_HeChengBoom_effect.SetActive(false);
            }

            if (dataList != null && dataList.Count > 0)
            {
                GoodsManager.UnloadGem(dataList, delegate
                {
                    if (fuData1 != null && fuData2 != null && fuData3 != null)
                    {
                        SendEquipJinJie(fuData1.Id, fuData2.Id, fuData3.Id);
                    }
                });
            }
        });
    }

    /// <summary>
    /// Fails with the same hint when any slot is empty or when a slotted item's database Id no
    /// longer resolves through GoodsManager.GetGoodsDataByDbID, for example after the item left the
    /// bag. The checks run in slot order and stop at the first failure.
    /// </summary>
    private bool isAllOnCaoWei()
    {
     
        if (equipIcon[0].Length() <= 0 || equipIcon[1].Length() <= 0 || equipIcon[2].Length() <= 0)
        {
            Super.HintMainText(Localization.Get("STR_CAOWEISHANGWEIZHUANGMAN441"));
            return false;
        }

        GoodsData fuGd1 = U3DUtils.AS<GoodsIcon>(equipIcon[0][0]).goodsData;
        fuGd1 = GoodsManager.GetGoodsDataByDbID(fuGd1.Id);
     
        if (fuGd1 == null)
        {
            Super.HintMainText(Localization.Get("STR_CAOWEISHANGWEIZHUANGMAN441"));
            return false;
        }
        GoodsData fuGd2 = U3DUtils.AS<GoodsIcon>(equipIcon[1][0]).goodsData;
        fuGd2 = GoodsManager.GetGoodsDataByDbID(fuGd2.Id);
       
        if (fuGd2 == null)
        {
            Super.HintMainText(Localization.Get("STR_CAOWEISHANGWEIZHUANGMAN441"));
            return false;
        }
        GoodsData fuGd3 = U3DUtils.AS<GoodsIcon>(equipIcon[2][0]).goodsData;
        fuGd3 = GoodsManager.GetGoodsDataByDbID(fuGd3.Id);
        
        if (fuGd3 == null)
        {
            Super.HintMainText(Localization.Get("STR_CAOWEISHANGWEIZHUANGMAN441"));
            return false;
        }
        return true;
    }

    //刷新右侧UI
    private void RefreshRightUI()
    {
        RefreshView(true);
    }

    /// <summary>
    /// Empties every slot and hides every remove button. Unlike ClearEquip it neither updates costs
    /// nor refreshes the preview.
    /// </summary>
    private void InitAllValue()
    {
        for (int i = 0; i < equipIcon.Length; i++)
        {
            equipIcon[i].Clear();
        }
        for (int i = 0; i < clearIcon.Length; i++)
        {
            NGUITools.SetActive(clearIcon[i].gameObject, false);
        }
    }

    /// <summary>
    /// Empties one slot and hides its remove button, then rebuilds the preview and costs. Indices
    /// outside 0 to 2 skip all of that; only index 0 still clears HasMainEpigraph.
    /// </summary>
    private void ClearEquip(int index)
    {

        if (index >= 0 && index <= 2)
        {
            if (equipIcon[index].Length() > 0)
            {
                GoodsData gd = U3DUtils.AS<GoodsIcon>(equipIcon[index][0]).goodsData;
                // The slot's goods is appended to rightDataList, but RefreshJinJieEquip ends in
                // RefreshView, whose LoadStaticInfo rebuilds the list from the bag, so the rows
                // come from the bag in sorted order.
                rightDataList.Add(gd);
            }
            equipIcon[index].Clear();

            RefreshJinJieEquip();

            NGUITools.SetActive(clearIcon[index].gameObject, false);

            // With slot 0 empty every cost is zeroed. Otherwise the costs are recomputed from the
            // remaining main item, and the three extra amounts are added onto the bound cost read
            // from config.
            if (fuData1 == null)
            {
                SetMoney(null);
            }
            else
            { 
                RefreshMoney();
                SetMoney(fuData1);
                //计算绑定货币
                costBindMoney += chuanChengMoney+zhuijiaMoney+jingLianMoney;
                if (AldaRix.GameEngine.Logic.Global.Data !=null && AldaRix.GameEngine.Logic.Global.Data.roleData != null)
                {
                    isOverBind = AldaRix.GameEngine.Logic.Global.Data.roleData.Gold >= costBindMoney ;
                }
                string str = string.Empty;
                if (isOverBind)
                {
                    str = costBindMoney.ToString();
                }
                else
                {
                    str = "[f94f4f]" + costBindMoney + "[-]";
                }
                m_ArchangelUICompositeCostBind.text = str;
            }
        }

        if (index == 0)
        {
            HasMainEpigraph = false;
        }
    }

    /// <summary>
    /// Puts one goods into a slot. It replaces any icon already there, wires the tip and the remove
    /// action (IDType 6) on the new icon, then rebuilds the preview and shows the cost for this
    /// goods' config.
    /// </summary>
    private void AddequipGoodsIcon(GoodsData gd, int index)
    {
        GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (gvo == null)
        {
            return;
        }
        equipIcon[index].Clear();

        ((TMButton)clearIcon[index]).gameObject.SetActive(true);

        string iconUrl = AldaRix.GameFramework.Logic.Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(gvo));

        GoodsIcon icon = GetGoodsIcon(gd);
        icon.SetPartent(equipIcon[index].transform);
        icon.OnMouseButtonUp = (UnityEngine.GameObject s) =>
        {

            TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.DaTianShi, icon.goodsData);
        };
        // Selection events with IDType 6 on a slotted icon empty that icon's own slot; the
        // captured index decides which slot and which list refresh follows.
        icon.DPSelectedItem = (object s, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e) =>
        {
            if (e.IDType == 6)
            {
                if (index == 0)
                {
                    ClearEquip(0);
                    RefreshView();
                }

                else if (index == 1)
                {
                    ClearEquip(1);
                    RefreshView();
                }

                else if (index == 2)
                {
                    ClearEquip(2);
                    RefreshView();
                }
            }
        };
        equipIcon[index].Add(icon);

        NGUITools.SetActive(clearIcon[index].gameObject, true);

        RefreshJinJieEquip();

        // Costs are taken from the goods just placed. A side item always shares slot 0's GoodsID,
        // because the list is narrowed once a preview exists, so the result matches slot 0's cost.
        SetMoney(gd);
    }

    /// <summary>
    /// Reloads the bag data, destroys and recreates every row, then pins the scroll panel back to
    /// its start position. With playAnim each row scales in after a staggered delay; otherwise rows
    /// appear at full size.
    /// </summary>
    private void RefreshView(bool playAnim = false)
    {
        LoadStaticInfo();
        if (ItemsList != null && ItemsList.Count > 0)
        {
            for (int i = ItemsList.Count - 1; i >= 0; i--)
            {
                if (ItemsList[i].gameObject != null)
                {
                    UnityEngine.Object.DestroyImmediate(ItemsList[i].gameObject);
                }
            }
            ItemsList.Clear();
        }
        ItemCollection.Clear();
        if (rightDataList != null && rightDataList.Count > 0)
        {
            GoodsData tmp = null;
            for (int i = 0; i < rightDataList.Count; i++)
            {
                tmp = rightDataList[i];
                if (tmp != null)
                {
                    GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(tmp.GoodsID);
                    if (gvo == null)
                    {
                        continue;
                    }
                    HeChengEquipItem heCheng = AddIcon(tmp);
                    if (heCheng != null)
                    {
                        heCheng.Name = "HeChengEquip" + i;
                        heCheng.m_fangruBtn.gameObject.name = "HeChengEquipItem" + i;
                        if (playAnim)
                        {
                            TweenScale tweenScale = heCheng.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                            // Delay grows by 0.1 seconds per row: row 0 starts at 0.4 seconds, row
                            // 4 at 0.8 seconds.
                            tweenScale.delay = 0.3f + (i + 1) * 0.1f;
                            tweenScale.enabled = true;
                            tweenScale.PlayForward();
                        }
                        else
                        {
                            Transform t = heCheng.transform.Find("Parent");
                            if (t != null)
                            {
                                TweenScale tweenScale = t.gameObject.GetComponent<TweenScale>();
                                tweenScale.enabled = false;
                                t.localScale = UnityEngine.Vector3.one;
                            }
                        }

                        // Each row's button state is true while at least one of the three slots is
                        // still empty.
                        heCheng.SetBtnState (fuData1 == null || fuData2 == null || fuData3 == null);
                    }
                }
            }
        }

        ItemCollection.DelayUpdate();

        UnityEngine.GameObject go = m_equipPanel.gameObject;

        // The spring is disabled so it does not pull the panel elsewhere after the position and
        // clip offset are forced back.
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }

        m_equipPanel.transform.localPosition = new UnityEngine.Vector3(-70, -30, 0);
        m_equipPanel.clipOffset = UnityEngine.Vector2.zero;
    }

    /// <summary>
    /// Shows the cost of merging the given goods. It reads JinJieCost from the goods' EpigraphVO,
    /// split on '|' into a currency segment and an optional bound-gold segment, each written as
    /// "type,amount". Null input, a missing JinJieID or a missing result config clears all costs
    /// through ResetMoney.
    /// </summary>
    private void SetMoney(GoodsData gd)
    {
        if (gd == null)
        {
            m_xiaohaojinbiNum.text = "0";
            m_ArchangelUICompositeCostBind.text = "0";
            ResetMoney();
            return;
        }

        GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        int jinjieid = -1;
        EpigraphVO epigraphVO = null;
        if (gvo != null)
        {
            epigraphVO = EpigraphVO.GetEpigraphVOWithGoodsID(gvo.ID);
            if (epigraphVO != null)
            {
                jinjieid = epigraphVO.JinJieID;
            }
        }
        if (jinjieid > 0)
        {
            GoodVO suffgvo = ConfigVO<GoodVO>.Instance.GetData(jinjieid);
            if (suffgvo != null)
            {
                // Empty segments are dropped, so a cost string made only of separators leaves zero
                // segments. In that case an error is logged and the earlier cost values stay as
                // they were.
                string[] guideSourceMoney = epigraphVO.JinJieCost.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
               
                if (guideSourceMoney.Length == 0)
                {
                    UtilityFunctions.ShowErrorLog(Localization.Get("STR_ZHONGDEZIDUANSHUXING442"));
                    return;
                }
				 RefreshMoney();

                // Example: for "T,500|U,300" the first segment gives moneyType T and costMoney
                // 500, and the second gives costBindMoney 300. A field that does not parse as an
                // int becomes 0.
                string[] a = guideSourceMoney[0].Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                if (epigraphVO != null)
                {
                    #region 赋值消耗

                    int moneytype = 0;
                    int.TryParse(a[0], out moneytype);
                    int cost = 0;
                    int.TryParse(a[1], out cost);
                    
                        bool enoughMoney = false;

                        string costTypeStr = string.Empty;
                        costTypeStr = GetCostType(moneytype);
                        if (string.IsNullOrEmpty(costTypeStr) == false)
                        {
                            m_ArchangelUICompositeIcon.spriteName = costTypeStr;
                        }
                        // The shown amount uses the shortfall color when the role owns less of
                        // that currency than the cost; isOver records the same comparison for the
                        // submit handler.
                        enoughMoney = Global.GetRoleOwnNumByCostType(moneytype) >= cost;
               
                    string str = string.Empty;
                    if (enoughMoney)
                    {
                        str = cost.ToString();
                    }
                    else
                    {
                        str = "[f94f4f]" + cost + "[-]";
                    }
                    m_xiaohaojinbiNum.text = str;
                    isOver = enoughMoney;
                    moneyType = moneytype;
                    costMoney = cost;
                    #endregion
                    #region 绑定货币
                    //绑定货币：货币不足也显示
                    if (guideSourceMoney.Length > 1)
                     {
                         NGUITools.SetActive(m_ArchangelUICompositeCostBind.gameObject, true);
                         string[] b = guideSourceMoney[1].Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                         int.TryParse(b[0], out moneytype);
                         int.TryParse(b[1], out cost);

                         costBindMoney = cost;
                         if(AldaRix.GameEngine.Logic.Global.Data !=null && AldaRix.GameEngine.Logic.Global.Data.roleData != null)
                         {
                             isOverBind = AldaRix.GameEngine.Logic.Global.Data.roleData.Gold >= costBindMoney ;
                         }

                         if (isOverBind)
                         {
                             str = costBindMoney.ToString();
                         }
                         else
                         {
                             str = "[f94f4f]" + costBindMoney + "[-]";
                         }

                         m_ArchangelUICompositeCostBind.text = str;
                    }
                    else
                    {
                        NGUITools.SetActive(m_ArchangelUICompositeCostBind.gameObject, false);
                    }
                     #endregion

                    #region 赋值升品材料显示
                    // enoughItem becomes true here and stays true unless the material branch below
                    // sets it from bag counts.
                    if (Global.Data!=null &&  Global.Data.roleData != null && Global.Data.roleData.Occupation > -1)
                    {
                        GoodsData bindSf = null;

                        enoughItem = true;
                        if (bindSf != null)
                        {
                            bool isernEquip = EquipManager.IsMountEquip(suffgvo);
                            if (!isernEquip)
                            {
                                needSprite.Clear();
                                GoodVO nextgvo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                                 if (nextgvo == null)
                                 {
                                     enoughItem = true;
                                     return;
                                 }
                                needSprite.gameObject.SetActive(true);
                                string iconUrl = AldaRix.GameFramework.Logic.Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(nextgvo));

                                GoodsIcon icon = GetGoodsIcon(gd);
                                icon.SetPartent(needSprite.transform);
                                icon.goodsData = bindSf;
                                icon.NeedGoodsCount = bindSf.GCount;
                                bindSf.GCount = GoodsManager.GetTotalGoodsCountByID(bindSf.GoodsID);

                                enoughItem = bindSf.GCount >= icon.NeedGoodsCount;

                                icon.OnMouseButtonUp = (UnityEngine.GameObject s) =>
                                {
                                    TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.DaTianShi, icon.goodsData);
                                };
                            }
                        }
					}
                    #endregion
                }
                else
                {
                    ResetMoney();
                }
            }
        }
        else
        {
            ResetMoney();
        }
    }

    /// <summary>
    /// Fetches the transfer cost for the preview's Forge_level through Global.GetChuanchengMoney;
    /// it does nothing while there is no preview.
    /// </summary>
    private void SetMoneyChuanCheng()
    {
        if (mainData == null)
        {
            return;
        }
        chuanChengMoney = Global.GetChuanchengMoney(mainData.Forge_level,1);
    }

    private void RefreshMoney()
    {
    }

    /// <summary>
    /// Takes the append cost of the preview item from LianLuZhuiJiaLogic; it does nothing while
    /// there is no preview.
    /// </summary>
    private void SetZhuiJia()
    {
        if (mainData == null)
        {
            return;
        }
        zhuijiaMoney = LianLuZhuiJiaLogic.GetZhuiJiaCost(mainData);
    }

    /// <summary>
    /// Picks the refining transfer cost from the comma-separated system parameter, indexed by slot
    /// 0's SuitID minus one (suit 1 reads entry 0). The cost is 0 when no slotted item has a
    /// positive refining value.
    /// </summary>
    private void SetJingLian()
    {
        if (mainData == null)
        {
            return;
        }
        int[] paramList = ConfigSystemParam.GetSystemParamIntArrayByName("JingLianChuanChengZhuanShi", ',');

        GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(fuData1.GoodsID);
        if (isNotAllZero())
        {
            jingLianMoney = paramList[gvo.SuitID - 1];
        }
        else
        {
            jingLianMoney = 0;
        }

    }

    /// <summary>
    /// True only when all three slots are filled and at least one Refining_Props value in any of
    /// them is above 0. With a slot empty it returns false without looking at the others.
    /// </summary>
    private bool isNotAllZero()
    {
        if (fuData1 != null && fuData2 != null && fuData3 != null)
        {
            foreach (var refiningProp in fuData1.Refining_Props)
            {
                if (refiningProp.Value > 0)
                {
                    return true;
                }
            }
            foreach (var refiningProp in fuData2.Refining_Props)
            {
                if (refiningProp.Value > 0)
                {
                    return true;
                }
            }
            foreach (var refiningProp in fuData3.Refining_Props)
            {
                if (refiningProp.Value > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Clears every cost and flag and the material icon; moneyType -1 makes the submit handler's
    /// currency switch match no guide.
    /// </summary>
    private void ResetMoney()
    {
        moneyType = -1;
        costMoney = 0;
        chuanChengMoney = 0;
        zhuijiaMoney = 0;
        jingLianMoney = 0;
        costBindMoney = 0;
        needSprite.Clear();
        isOver = false;
        isOverBind = false;
    }

    /// <summary>
    /// Maps a currency type to the sprite name shown next to the cost. BJinBi shares Gold with
    /// JinBi, and PVE and ShiLian share one sprite. Unlisted types return an empty string, and
    /// SetMoney then leaves the current sprite unchanged.
    /// </summary>
    private string GetCostType(int moneyType)
    {
        string str = string.Empty;
        switch ((CostType)moneyType)
        {
            case CostType.JinBi:
            case CostType.BJinBi:
                {
                    str = "Gold";
                    break;
                }
            case CostType.YuanBao:
                {
                    str = "Zuanshi";
                    break;
                }
            case CostType.BYuanBao:
                {
                    str = "Bangzuan";
                    break;
                }
            case CostType.RongLianZhi:
                {
                    str = "Motie";
                    break;
                }
            case CostType.ZhanGong:
                {
                    str = "Zhangong";
                    break;
                }
			 case CostType.ChengJiu:
                {
                    str = "Chengjiuyinji";
                    break;
                }
			 case CostType.PVE:
                {
                    str = "YongZheBi";
                    break;
                }
			 case CostType.JingLing:
                {
                    str = "HuoBi_JingLingDaiBi";
                    break;
                }
			 case CostType.ZhanHun:
                {
                    str = "HuoBi_ZhanHunDaiBi";
                    break;
                }
			 case CostType.ShengWang:
                {
                    str = "JingJiChangBI";
                    break;
                }
			 case CostType.ShiLian:
                {
                    str = "YongZheBi";
                    break;
                }
			 case CostType.ZhanChangBi:
                {
                    str = "ZhangChangBi";
                    break;
                }
			 case CostType.HunJing:
                {
                    str = "HuoBi_HunJing";
                    break;
                }
            case CostType.XunBaoJiFen:
                {
                    str = "XunBaoJifen";
                    break;
                }
            case CostType.EquipPower:
                {
                    str = UIHelper.GetCurrencyAtlasSpriteName(((CostType)moneyType));
                    break;
                }
			
        }
        return str;
    }

    /// <summary>
    /// Fills the first free slot in order 0, 1, 2. A side slot is filled only while slot 0 still
    /// yields fuData1, and nothing happens when all three are full.
    /// </summary>
    private void AddEquip(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        //元素铱（勋章）给定位设置了3个

        {
            if (equipIcon[0].Length() > 0)
            {
                if (equipIcon[1].Length() > 0)
                {
                    if (equipIcon[2].Length() <= 0 && fuData1 != null)
                    {
                        AddequipGoodsIcon(gd, 2);
                    }
                }
                else if (fuData1 != null)
                {
                    AddequipGoodsIcon(gd, 1);
                }
            }
            else
            {
                AddequipGoodsIcon(gd, 0);
            }
        }

    }

    /// <summary>
    /// Creates one list row for a goods that passes the category 500 and quality 4 check; other
    /// goods return null and add no row. The row holds the goods' icon, a name with the suit name
    /// inserted, a tip on click, and two ways to move the goods into a slot.
    /// </summary>
    private HeChengEquipItem AddIcon(GoodsData goodsData)
    {
        if (goodsData == null)
        {
            return null;
        }

        HeChengEquipItem equipItem = null;
        string iconUrl = null;
        int bigType;


        GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (gvo != null && gvo.Categoriy == 500 && gvo.GoodsQuality == 4)
        {
            iconUrl = AldaRix.GameFramework.Logic.Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(gvo));

            bigType = gvo.Categoriy;

            equipItem = U3DUtils.NEW<HeChengEquipItem>("LianLu/HeChengEquipItem");
            if (equipItem != null)
            {
                if (ItemCollection != null)
                {
                    ItemCollection.AddNoUpdate(equipItem);
                }

                equipItem.EquipIcon = GetGoodsIcon(goodsData);
                equipItem.EquipIcon.SetPartent(equipItem.IconArea);
                equipItem.EquipIcon.transform.localPosition = Vector3.zero;


                // Expects at most one EpigraphVO per GoodsID; more than one match makes
                // SingleOrDefault throw, and none leaves the plain name.
                EpigraphVO evoWithGoodsID = EpigraphDic.SingleOrDefault(P => P.Value.GoodsID == goodsData.GoodsID).Value;
                if (evoWithGoodsID != null)
                {


                    int suitID = 0;
                    int.TryParse(evoWithGoodsID.SuitID, out suitID);

                    ListView<EpigraphSuitVO> lsevo = EpigraphSuitVO.GetEpigraphSuitVOWithSuitID(suitID);

                    if (lsevo != null && lsevo.Count > 0)
                    {
                        string str = "[" + gvo.GoodsColor + "]";
                        string NameStr = UIHelper.FormatGoodsName(goodsData);

                        // The suit name goes right after the leading color tag. For GoodsColor C
                        // and a formatted name "[C]Name", the result is "[C]Suit Name". This
                        // depends on the formatted name starting with exactly that tag.
                        NameStr = NameStr.Insert(str.Length, lsevo[0].SuitName + " ");

                        equipItem.TxtEquipName.Text = NameStr;
                    }
                }

                //飘字
                equipItem.EquipIcon.OnMouseButtonUp = (UnityEngine.GameObject s) =>
                {
                    if (equipItem.EquipIcon != null)
                    {
                        // Rows whose button is shown open the tip as a Lianlu-owned goods;
                        // otherwise the tip opens as SysGifts.
                        if (equipItem.isShowBtn == true)
                        {
                            TMTools.ShowTip(equipItem.EquipIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.Lianlu, equipItem.EquipIcon.goodsData);
                        }
                        else
                        {
                            TMTools.ShowTip(equipItem.EquipIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, equipItem.EquipIcon.goodsData);
                        }
                    }

                };


                if (equipItem.EquipIcon != null)
                {
                    equipItem.EquipIcon.DPSelectedItem = (object s, AldaRix.GameFramework.Logic.DPSelectedItemEventArgs e) =>
                    {

                        // Selection events with IDType 5 place the goods. temp holds the last row
                        // acted on, so a second action on the same row object is ignored; rows are
                        // new objects after each RefreshView.
                        if (e.IDType == 5)
                        {
                            if (temp == equipItem)
                            {
                                return;
                            }

                            temp = equipItem;
                            if (equipItem == null || equipItem.EquipIcon == null)
                            {
                                return;
                            }

                            GoodsIcon icon = equipItem.EquipIcon;

                            if (null == icon)
                            {
                                return;
                            }
                            if (icon.goodsData != null)
                            {
                                AddEquip(icon.goodsData);
                                RefreshView();
                            }
                        }
                    };
                }
                if (equipItem.m_fangruBtn != null)
                {
                    equipItem.m_fangruBtn.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
                    {
                        if (temp == equipItem)
                        {
                            return;
                        }

                        temp = equipItem;
                        if (equipItem == null || equipItem.EquipIcon == null)
                        {
                            return;
                        }

                        GoodsIcon icon = equipItem.EquipIcon;

                        if (null == icon)
                        {
                            return;
                        }
                        if (icon.goodsData != null)
                        {
                            AddEquip(icon.goodsData);
                            // The list rebuild waits 0.1 seconds here, unlike the immediate
                            // RefreshView in the selection handler above.
                            UIHelper.DelayInvoke(0.1f, delegate(System.Object s1, System.EventArgs e)
                           {
                               RefreshView();
                           });

                        }
                    };
                }



            }


        }


        if (equipItem != null)
        {
            ItemsList.Add(equipItem);
        }


        return equipItem;
    }

    /// <summary>
    /// Shows the preview in the result slot. An icon already there is reused with new data;
    /// otherwise one is created for the goods. Either way the use marker is forced on and the power
    /// sprite is hidden.
    /// </summary>
    private void AddJinJieGoodsIcon(GoodsData gd)
    {
        GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (gvo == null)
        {
            return;
        }
        string iconUrl = AldaRix.GameFramework.Logic.Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(gvo));

        GoodsIcon icon = null;
        if (mainSprite.Length() > 0)
        {
            icon = mainSprite[0].gameObject.GetComponent<GoodsIcon>();
        }
        else
        {
            icon = GetGoodsIcon(gd);
        }

        if (icon != null)
        {
            icon.goodsData = gd;
            icon.SetPartent(mainSprite.transform);
            icon.ForceShowUseSprite();
            NGUITools.SetActive(icon.ZhanLiSprite.gameObject, false);
        }
    }

    /// <summary>
    /// Rebuilds the result preview from the slots. Slot 0 alone decides whether a preview exists,
    /// and the background effect runs only while all three slots are filled. Every path ends with
    /// RefreshView, so callers get a rebuilt list too.
    /// </summary>
    private void RefreshJinJieEquip()
    {
        if (fuData1 != null || fuData2 != null || fuData3 != null)
        {
            //添加新的大天使
            if (fuData1 != null)
            {
                mainData = AddNewDaTianShi();
                if (mainData != null)
                {
                    AddJinJieGoodsIcon(mainData);
                }
            }
            else
            {
                mainData = null;
                mainSprite.Clear();

            }

            if (fuData1 != null && fuData2 != null && fuData3 != null)
            {
                if (m_DaTianShi_IconBG01_effect != null)
                {
                    m_DaTianShi_IconBG01_effect.SetActive(true);
                }
            }
            else if (m_DaTianShi_IconBG01_effect != null)
            {
                m_DaTianShi_IconBG01_effect.SetActive(false);
            }
        }
        else
        {
            mainData = null;
            mainSprite.Clear();

            if (m_DaTianShi_IconBG01_effect != null)
            {
                m_DaTianShi_IconBG01_effect.SetActive(false);
            }
        }

        RefreshView();
    }

    /// <summary>
    /// Builds an unsaved GoodsData for the merge result with GoodsID set to the EpigraphVO's
    /// JinJieID. It takes the highest Forge_level and Lucky of the slotted items, marks the result
    /// bound if any input is bound, copies slot 0's excellence data, and starts with empty refining
    /// props. Returns null when slot 0 has no GoodVO or EpigraphVO, or when JinJieID is 0 or less.
    /// </summary>
    private GoodsData AddNewDaTianShi()
    {
        GoodsData newgd = null;
        if (fuData1 != null)
        {
            GoodVO zhu = ConfigVO<GoodVO>.Instance.GetData(fuData1.GoodsID);
            EpigraphVO evo = EpigraphVO.GetEpigraphVOWithGoodsID(fuData1.GoodsID);
            
            Dictionary<long, double> exPropDic = new Dictionary<long, double>();
            if (zhu == null || evo == null || evo.JinJieID <= 0)
            {
                return null;
            }
            GoodVO futuregvo = ConfigVO<GoodVO>.Instance.GetData(evo.JinJieID);
            int forgeLevel = 0;
            int appendLev = 0;
            string exDesc = string.Empty;
            if (futuregvo != null)
            {
                int bind = 0;
                int lucky = 0;
                Dictionary<long, double> refined_Dict = new Dictionary<long, double>();

                if (fuData1 != null)
                {
                    if (fuData1.Forge_level > forgeLevel)
                    {
                        forgeLevel = fuData1.Forge_level;
                    }
                    if (fuData1.Binding == 1)
                    {
                        bind = 1;
                    }
                    if (fuData1.Lucky > lucky)
                    {
                        lucky = fuData1.Lucky;
                    }
                }
                if (fuData2 != null)
                {
                    if (fuData2.Forge_level > forgeLevel)
                    {
                        forgeLevel = fuData2.Forge_level;
                    }
                    if (fuData2.Binding == 1)
                    {
                        bind = 1;
                    }
                    if (fuData2.Lucky > lucky)
                    {
                        lucky = fuData2.Lucky;
                    }
                }

                if (fuData3 != null)
                {
                    if (fuData3.Forge_level > forgeLevel)
                    {
                        forgeLevel = fuData3.Forge_level;
                    }
                    if (fuData3.Binding == 1)
                    {
                        bind = 1;
                    }
                    if (fuData3.Lucky > lucky)
                    {
                        lucky = fuData3.Lucky;
                    }
                }
                if (newgd == null)
                {
                    newgd = new GoodsData();
                }
                newgd.Forge_level = forgeLevel;
                newgd.GoodsID = futuregvo.ID;
                newgd.ExcellenceDic = fuData1.ExcellenceDic;
                newgd.Using = 0;
                newgd.nIdentified = 1;
                newgd.Binding = bind;
                newgd.Lucky = lucky;
                newgd.Refining_Props = refined_Dict;
                // The append data comes from the slot with the strictly highest AppendPropLev;
                // ties keep the earlier slot. Example: levels 2, 5, 5 give slot 1's ZhuiJiaDic at
                // level 5. When every level is 0, ZhuiJiaDic is left unset.
                if (fuData1.AppendPropLev > appendLev)
                {
                   
                    appendLev = fuData1.AppendPropLev;
                    newgd.ZhuiJiaDic = fuData1.ZhuiJiaDic;
                }
                if (fuData2 != null)
                {
                    if (fuData2.AppendPropLev > appendLev)
                    {
                        appendLev = fuData2.AppendPropLev;
                        newgd.ZhuiJiaDic = fuData2.ZhuiJiaDic;
                    }
                }
                if (fuData3 != null)
                {
                    if (fuData3.AppendPropLev > appendLev)
                    {
                        appendLev = fuData3.AppendPropLev;
                        newgd.ZhuiJiaDic = fuData3.ZhuiJiaDic;
                    }
                }
                newgd.AppendPropLev = appendLev;
            }
        }

        // Set whenever the method gets past the early return, including when the result config is
        // missing and null is returned. LoadStaticInfo then hides forged goods.
        HasMainEpigraph = true;
        return newgd;
    }

    /// <summary>
    /// Returns the largest of the three values by comparing a with b and then the larger with c.
    /// </summary>
    private double GetMax(double a, double b, double c)
    {
        double d  = 0;
        if (a > b)
        {
            d = a;
        }
        else
        {
            d = b;
        }
        if (d < c)
        {
            d = c;
        }
        return d;
    }

    //发送进阶命令
    private void SendEquipJinJie(long Id1, long Id2, long Id3)
    {
        if (!btnLock)
        {
            if (!Global.Data.PlayGame) return;
            if ((AldaRix.GameEngine.GameUIFrameLogic.GetInstance().Net == null)) return;
            AldaRix.GameEngine.Network.GameInstance.Game.CMD_SPR_EQUIP_ADVANCE_UpMsg(Id1, Id2, Id3);
        }
        btnLock = true;
    }

    void OnEnable()
    {
        btnLock = false;
    }

    /// <summary>
    /// Only a successful result is acted on: the success effect panel is toggled off and on so it
    /// plays again, a sound plays, and the Update timer starts. A false result changes nothing.
    /// </summary>
    public void HandJinJie(bool ret, long equipID)
    {
        //播放进阶音效
        if(ret == true)
        {
            UnityEngine.GameObject effectPanel = this.GetGameObject("SuccessEffectPanel");
            NGUITools.SetActive(effectPanel, false);
            NGUITools.SetActive(effectPanel, true);

            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Synthesis_Success", 1);

            //处理服务器返回的合成信息
            newRet = ret;
            newEquipID = equipID;
            isBackTime = true;
        }
    }

    /// <summary>
    /// Replays the success or failure effect by deactivating then activating it, and queues an
    /// award tip for the new item when its database Id is positive and still found in the bag.
    /// </summary>
    private void JinJieSuccess()
    {
        GameObject effect = null;
        if (newRet)
        {
            effect = GetGameObject("HeChengChengGong_effect");
        }
        else
        {
            effect = GetGameObject("HeChengShiBai_effect");
        }
        if (effect != null)
         {
             effect.SetActive(false);
             effect.SetActive(true);
         }
        if (newEquipID > 0)
        {
            GoodsData gd = GoodsManager.GetGoodsDataByDbID(newEquipID);
            if (gd != null)
            {
                NotifyMsgWithGoodsData msg = new NotifyMsgWithGoodsData();

                msg.goodsDataList = new List<GoodsData>();
                msg.goodsDataList.Add(gd);

                PlayZone.GetInstance().AwardTipsDatas.Add(msg);
                PlayZone.GetInstance().OpenAwardTipsWindow(false);

                msg = null;
            }
        }
    }

    /// <summary>
    /// Counts frame time while a result is pending and fires once the total reaches BACKTIMEMAX.
    /// For example, frames of 0.4, 0.4 and 0.3 seconds fire on the third frame at 1.1 seconds, and
    /// the counter restarts from 0 rather than carrying the extra 0.1.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (isBackTime)
        {
            m_TimeDetla += deltaTime;
            if (m_TimeDetla >= BACKTIMEMAX)
            {
                m_TimeDetla = 0;
                isBackTime = false;
                JinJieSuccess();
                // Cleared after JinJieSuccess has used them, so a later timer run cannot show a
                // stale item.
                newRet = false;
                newEquipID = 0;
            }
        }
    }

#endregion

    /// <summary>
    /// Places a goods from outside into the next free slot and rebuilds the list; null is ignored.
    /// </summary>
    public void RefreshMainData(GoodsData data)
    {
        if (data == null)
        {
            return;
        }
        AddEquip(data);

        RefreshView();
    }

    /// <summary>
    /// Opens the merge window, fetches its instance from the UI frame and, when it is open, passes
    /// the goods to RefreshMainData to prefill a slot.
    /// </summary>
    static public void OpenHeChengEquip(GoodsData data)
    {
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_HeCheng_Epigraph);
        HeChengEpigraphLogic instance = (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_HeCheng_Epigraph) as HeChengEpigraphLogic);
        if ((instance != null) && instance.isOpen())
        {
            instance.RefreshMainData(data);
        }
    }
}
