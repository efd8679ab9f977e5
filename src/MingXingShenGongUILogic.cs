/*
 * Drives a full-screen window with a left ring of equip cells, one per XingZuo type, and a right
 * bag grid of XingHen goods narrowed by three drop-down filters, plus help and total-attribute
 * panels. Open loads the prefab. InitializeComponent binds widgets and builds the filter menus.
 * OnUILoadFinish builds dictCaoWeiInfo, draws the ring and starts the bag coroutine. The filters
 * live in three int fields, where -1 means "all", and listAllXingHenGoodsData caches bag goods
 * that the wear and remove handlers patch in place. The public static Handler methods forward
 * outside events to this window only while it is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;

// 星盘的类名 
public class MingXingShenGongUILogic : SelroRel
{
    #region 成员变量
    // UI里应用的变量名
    protected const string n_EquipCell = "EquipCell";
    /// <summary>
    /// Child object names, passed to the base lookups such as GetGameObject, GetLabel and GetGrid;
    /// each must match a node name in the loaded prefab.
    /// </summary>
    protected const string n_BoxColliderUI = "BoxColliderUI";
    protected const string n_EquipRoot = "EquipRoot";
    protected const string n_YunShiName = "YunShiName";
    protected const string n_UpElement = "UpElement";
    protected const string n_DownElement = "DownElement";
    protected const string n_Help_Btn = "Help_Btn";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_ShowPropertyBtn = "ShowPropertyBtn"; //展示总属性
    protected const string n_CloseHelp_Btn = "CloseHelp_Btn";
    protected const string n_HelpDes_Lbl = "HelpDes_Lbl";
    protected const string n_FightNum = "FightNum";
    protected const string n_YunShiBtn = "YunShiBtn";
    protected const string n_SelectIconState = "SelectIconState";
    /// <summary>
    /// The button array, the panel array, XING_SHI_TAB_VO_TYPE and SELECT_TITLE_NAME are
    /// index-aligned: index 0, 1 and 2 tie one button to its panel, tab VO type and default title,
    /// and that index is stored on each button and panel as its int param.
    /// </summary>
    protected readonly string[] n_XiaLaListSelectBtn = new string[] { "XingZuoSelectBtn", "ElementSelectBtn", "PinZhiSelectBtn" };
    protected readonly string[] n_XiaLaListPanel = new string[] { "XingZuoSelectPanel", "ElementSelectPanel", "PinZhiSelectPanel" };
    protected const string n_selectItem = "selectItem";
    protected const string n_BagGrid = "BagGrid";
    protected const string n_BagItem = "BagItem";
    protected const string n_ContentPanel = "ContentPanel";
    protected const string n_QJBG = "QJBG";
    protected const string n_GoToZhaoHuan = "GoToZhaoHuan";
    protected const string n_TotalAttributePanel = "TotalAttributePanel";
    protected const string n_TotalAttributeClose = "TotalAttributeClose";
    protected const string n_AttributeGrid = "AttributeGrid";
    protected const string n_totalPropertyItem = "totalPropertyItem";
    protected const string n_totalAttributeQJBG = "totalAttributeQJBG";
    // UI变量
    protected GameObject m_EquipCell;                        //下层手动放入studio的供复制的物品
    protected GameObject m_BoxColliderUI;               //总背景需要放在最下层~~ 以后需要可以使用
    protected GameObject m_EquipRoot;
    protected UILabel m_YunShiName;
    protected UISprite m_UpElement;
    protected UISprite m_DownElement;
    protected TMButton m_Help_Btn;
    protected GameObject m_HelpPanel;
    protected TMButton m_ShowPropertyBtn;//显示总属性按钮
    protected GameObject m_CloseHelp_Btn;
    protected UILabel m_HelpDes_Lbl;
    protected UILabel m_FightNum;
    protected GameObject m_YunShiBtn;
    protected UILabel m_SelectIconState;
    protected GameObject[] m_XiaLaListSelectBtn;
    protected GameObject[] m_XiaLaListPanel;
    protected GameObject m_selectItem;
    protected UIGrid m_BagGrid;
    protected GameObject m_BagItem;
    /// <summary>
    /// Taken from the ContentPanel node; changeContentPage shows either this view or m_QJBG,
    /// depending on whether the filtered bag has goods.
    /// </summary>
    protected UIScrollView m_BagScrollView;
    protected GameObject m_QJBG;
    protected TMButton m_GoToZhaoHuan;
    protected GameObject m_TotalAttributePanel;
    protected GameObject m_TotalAttributeClose;
    protected UIGrid m_AttributeGrid;
    protected GameObject m_totalPropertyItem;
    protected GameObject m_totalAttributeQJBG;
    #endregion

    #region 成员属性
    /// <summary>
    /// CircularDragView found on EquipRoot; it supplies the cell list, and each cell's cao object
    /// and each worn icon are registered with it as drag items.
    /// </summary>
    private CircularDragView dragPanel;
    /// <summary>
    /// Holds the list returned by dragPanel.GoAllEquipCell; cell order here decides which XingZuo
    /// key each cell gets in UpdateAllEquipItemUI, and Close clears it and sets it to null.
    /// </summary>
    private List<GameObject> goAllEquipCell;
    private GameObject currentSelectEquipCell;//当前选中的cell, 这个数值的存在是为了取消上次选中的底框
    /// <summary>
    /// Each of these three filter fields holds the value of the chosen menu item's XingHenTabVO,
    /// and -1 comes from the inserted "all" item; OnUILoadFinish resets all three to -1.
    /// </summary>
    private int currentSelectXingZuoValue;//当前选中的筛选项 星座
    private int currentSelectElementValue;//当前选中的筛选项 元素
    private int currentSelectPinZhiValue;//当前选中的筛选项 品质
    /// <summary>
    /// Number of bag cells drawn on every refresh, read from XingHenDataManager in OnUILoadFinish;
    /// cells beyond the filtered goods count are drawn empty.
    /// </summary>
    private int bagMaxCount = 0;
    protected List<UnityEngine.GameObject> m_XiaLaAllXingZuo = null;//装着所有的星座排行 用于 122级 穿戴星魂，但是需要高亮筛选星座
    /// <summary>
    /// 由于属于同一个ITEM的BTNgo percreate的时候需要有赋值，所以不能用数组做参数.. 就好好搞他一下,所以必须这样传数据和赋值.
    /// </summary>
    private readonly int[] XING_SHI_TAB_VO_TYPE = new int[] { CommonDefine.XINGHEN_TYPE_VO_OF_XINGZUO, CommonDefine.XINGHEN_TYPE_VO_OF_ELEMENT, CommonDefine.XINGHEN_TYPE_VO_OF_PINZHI };//这样定义 可以用于打开星魂筛选菜单~~
    /// <summary>
    /// Set when a filter panel opens and cleared when it closes; the delayed hide in
    /// onClickSelectXiaLaItem hides whichever panel this points to when the delay fires.
    /// </summary>
    private UnityEngine.GameObject currentOpenXiaLaListPanel = null;//当前打开的下拉列表界面 
    #endregion

    #region 数据成员
    /// <summary>
    /// Pool of bag cells under m_BagGrid in display order; an inactive cell counts as free and
    /// getBagItem reuses it before adding a new child.
    /// </summary>
    protected List<GameObject> listBagAllItem;
    /// <summary>
    /// The running bag refresh coroutine, kept so ShowBagAllItem and Close can stop it before
    /// another one starts or the window goes away.
    /// </summary>
    private IEnumerator ienumerBagAllItem;
    /// <summary>
    /// 此处定义的数组需要符合相对位置的数组,如果再有添加 需要在Studio里特殊添加位置
    /// </summary>
    protected readonly string[] SELECT_TITLE_NAME = new string[]{Localization.Get("STR_QUANBUXINGZUO100"), 
                                                                 Localization.Get("STR_QUANBUYUANSU101"),
                                                                 Localization.Get("STR_QUANBUPINZHI102")};
    /// <summary>
    /// 所有的星座数据
    /// </summary>
    private List<Server.Data.GoodsData> listAllXingHenGoodsData;
    /// <summary>
    /// 星魂界面的星座的数值信息 keyed of 星座类型 XinZuoId
    /// </summary>
    public Dictionary<int, ClientCaoWeiInfo> dictCaoWeiInfo;//可能用于主角红点提示

    private static Comparison<int> kip;

    #endregion
    public MingXingShenGongUILogic() { }

    /// <summary>
    /// The static Handler methods look up the live instance through GameUIFrameLogic by this same
    /// window type.
    /// </summary>
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingXingShenGong;
    }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {

        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// When already open, Close runs first, so the cell list and any running bag coroutine from the
    /// previous session are released before the prefab is loaded again.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            this.Close();
        }
        base.Open();

        // 加载UI Prefab
        LoadUIByPath(UIConst.UI_MingXingShenGongPath);

        OpenForm();
    }

    /// <summary>
    /// 初始化所有组件
    /// </summary>
    /// <param name="bSuccess">true if UI load OK</param>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_EquipCell = GetGameObject(n_EquipCell);
        m_BoxColliderUI = GetGameObject(n_BoxColliderUI);
        m_EquipRoot = GetGameObject(n_EquipRoot);
        dragPanel = m_EquipRoot.GetComponent<CircularDragView>();
        goAllEquipCell = dragPanel.GoAllEquipCell; //注意此处是公用UI的list 所以直接赋值
        m_YunShiName = GetLabel(n_YunShiName);
        m_UpElement = GetSprite(n_UpElement);
        m_DownElement = GetSprite(n_DownElement);
        m_Help_Btn = GetTMButton(n_Help_Btn);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_CloseHelp_Btn = GetGameObject(n_CloseHelp_Btn);
        m_HelpDes_Lbl = GetLabel(n_HelpDes_Lbl);
        m_Help_Btn.MouseLeftButtonUp = new ButtonUpEventHandler(onClickOpenHelpBtn);
        UIEventListener.Get(m_CloseHelp_Btn).onClick = onClickCloseHelpPanel;
        m_HelpDes_Lbl.text = TMUITool.GetStringByLocalization("STR_XING_PAN_HELP");
        m_FightNum = GetLabel(n_FightNum);
        m_YunShiBtn = GetGameObject(n_YunShiBtn);
        UIEventListener.Get(m_YunShiBtn).onClick = onClickOpenYunShiUI;
        m_SelectIconState = GetLabel(n_SelectIconState);
        m_ShowPropertyBtn = GetTMButton(n_ShowPropertyBtn);
        m_ShowPropertyBtn.MouseLeftButtonUp = new ButtonUpEventHandler(onClickShowPropertyBtn);

        //筛选的菜单
        m_XiaLaListSelectBtn = new GameObject[n_XiaLaListSelectBtn.Length];
        for (int i = 0; i < m_XiaLaListSelectBtn.Length; i++)
        {
            m_XiaLaListSelectBtn[i] = GetGameObject(n_XiaLaListSelectBtn[i]);
            AldaRix.GameEngine.Logic.Global.SetParamOb<int>(m_XiaLaListSelectBtn[i], i);
            UIEventListener.Get(m_XiaLaListSelectBtn[i]).onClick = onClickOpenXiaLaListPanel;
        }

        // 初始化数据
        m_selectItem = GetGameObject(n_selectItem);
        m_XiaLaAllXingZuo = new List<GameObject>();
        m_XiaLaListPanel = new GameObject[n_XiaLaListPanel.Length];
        for (int i = 0; i < m_XiaLaListPanel.Length; i++)
        {
            m_XiaLaListPanel[i] = GetGameObject(n_XiaLaListPanel[i]);
            AldaRix.GameEngine.Logic.Global.SetParamOb<int>(m_XiaLaListPanel[i], i);
            UIGrid uigrid = m_XiaLaListPanel[i].GetComponentInChildren<UIGrid>();
            //初始化界面
            AldaRix.Common.ListView<XingHenTabVO> listall = XingHenTabVO.GetListVoByType(XING_SHI_TAB_VO_TYPE[i]);
            XingHenTabVO voAll = new XingHenTabVO();//全部的特殊vo对象
            voAll.Name = Localization.Get("STR_Common_All");
            voAll.type = XING_SHI_TAB_VO_TYPE[i];
            voAll.value = -1;
            listall.Insert(0, voAll);
            CreateXiaLaList(uigrid, listall);
            UIEventListener.Get(m_XiaLaListPanel[i]).onClick = onClickCloseXiaLaListPanel;
        }



        //背包物品
        m_BagGrid = GetGrid(n_BagGrid);
        m_BagItem = GetGameObject(n_BagItem);
        m_BagScrollView = GetUIScrollView(n_ContentPanel);
        m_QJBG = GetGameObject(n_QJBG);
        m_GoToZhaoHuan = GetTMButton(n_GoToZhaoHuan);
        m_GoToZhaoHuan.MouseLeftButtonUp = new ButtonUpEventHandler(onClickZhaoHuanBtn);
        listBagAllItem = new List<GameObject>(); //最大限制~~~ 星魂的

        m_TotalAttributePanel = GetGameObject(n_TotalAttributePanel);
        m_TotalAttributeClose = GetGameObject(n_TotalAttributeClose);
        m_AttributeGrid = GetGrid(n_AttributeGrid);
        m_totalPropertyItem = GetGameObject(n_totalPropertyItem);
        m_totalAttributeQJBG = GetGameObject(n_totalAttributeQJBG);
        UIEventListener.Get(m_TotalAttributeClose).onClick = onClickCloseTotalAttributePanel;

    }

    /// <summary>
    /// Order matters here: bagMaxCount must be read before the bag coroutine loops on it,
    /// dictCaoWeiInfo must exist before the ring is drawn, and the filters and goods cache must be
    /// set before ShowBagAllItem reads them.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.bagMaxCount = XingHenDataManager.GetXingHenBagMaxCout;
        this.updateYunShiUI();
        #region 阵位信息
        /************************************ 获取阵位所需信息  ***************************************************/
        this.dictCaoWeiInfo = new Dictionary<int, ClientCaoWeiInfo>();
        // One entry per XingZuo type key; each entry becomes one ClientCaoWeiInfo pairing the slot
        // state with the goods worn in it.
        AldaRix.Common.DictionaryView<int, XinZuoManager.StarPanInfoMation> dictInfo = XinZuoManager.GetStarPanInfoMation();
        AldaRix.Common.DictionaryView<int, XinZuoManager.StarPanInfoMation>.Enumerator itor = dictInfo.GetEnumerator();
        while (itor.MoveNext())
        {
            int xingZuoType = itor.Current.Key;
            XinZuoManager.StarPanInfoMation infor = itor.Current.Value;
            // A locked slot is stored with curNum 0 and progress XINWEINUM, so its cell label
            // reads "0/XINWEINUM" whatever the manager reported.
            if (!infor.unLock)//未开启
            {
                infor.curNum = 0;
                infor.progress = XinZuoManager.XINWEINUM;
            }
            // Null when nothing is worn in this slot; updateEquipItemUI then keeps the diwen
            // pattern visible and frees any icon.
            Server.Data.GoodsData goodsdata = XingHenDataManager.GetXingPanLoadGoodsData(xingZuoType);//带上了的物品信息~~
            ClientCaoWeiInfo caoweiInfo = new ClientCaoWeiInfo();
            caoweiInfo.xingZuoInfor = infor;
            caoweiInfo.goodsData = goodsdata;
            // The indexer write means a repeated key would overwrite rather than throw.
            this.dictCaoWeiInfo[xingZuoType] = caoweiInfo;
        }
        #endregion
        // Cells are matched to keys by position, not by lookup (see UpdateAllEquipItemUI).
        this.UpdateAllEquipItemUI(goAllEquipCell, this.dictCaoWeiInfo);
        this.updateLeftTotalCombatUI();
        // Passing null clears any highlight and sets the default hint text in m_SelectIconState.
        this.SelectEquipItem((GameObject)null); //初始化一下
        //刷新背包里的星魂...
        this.currentSelectXingZuoValue = -1;
        this.currentSelectElementValue = -1;
        this.currentSelectPinZhiValue = -1;
        listAllXingHenGoodsData = XingHenDataManager.GetBagAllXingHenGoodsData(true);
        // The last argument is true, so the scroll view resets to its start once the grid is
        // filled.
        this.ShowBagAllItem(currentSelectXingZuoValue, currentSelectElementValue, currentSelectPinZhiValue, true);

    }

    /// <summary>
    /// 更新徽章按钮的信息~~
    /// </summary>
    private void updateYunShiUI()
    {
        // yunshiId stays 0 when there are no YunShi props; the VO, the icon and the name lookups
        // then all run with 0.
        int yunshiId = 0;
        Server.Data.GalaxyYunShiInitProto yunshiprops = XingHenDataManager.YunShiProps();
        if (yunshiprops != null)
        {
            yunshiId = yunshiprops.yunshiID;
        }
        int addElementType = 0;
        int removeElementType = 0;
        StarYunShiVO yunshiVo = StarYunShiVO.GetYunShiVO(yunshiId);
        if (yunshiVo != null)
        {
            addElementType = yunshiVo.AddYuanSu;
            removeElementType = yunshiVo.RemoveYuanSu;
        }
        // An empty icon name hides the sprite, so a stale element icon is never left showing; the
        // same holds for the down element below.
        string addelementicon = RoleTipVO.GetElementPropLargerIconName((ElementPorpType)addElementType);
        string removeelementicon = RoleTipVO.GetElementPropLargerIconName((ElementPorpType)removeElementType);
        if (string.IsNullOrEmpty(addelementicon))
        {
            this.m_UpElement.enabled = false;
        }
        else
        {
            this.m_UpElement.enabled = true;
            this.m_UpElement.spriteName = addelementicon;
        }
        if (string.IsNullOrEmpty(removeelementicon))
        {
            this.m_DownElement.enabled = false;
        }
        else
        {
            this.m_DownElement.enabled = true;
            this.m_DownElement.spriteName = removeelementicon;
        }
        this.m_YunShiName.text = StarYunShiVO.GetYunShiName(yunshiId);

    }

    #region 左侧->更新所有EquipItem方法
    /// <summary>
    /// 更新所有的装备位的信息~~
    /// </summary>
    /// <param name="listAllIEquipItem"></param>
    private void UpdateAllEquipItemUI(List<GameObject> listAllIEquipItem, Dictionary<int, ClientCaoWeiInfo> dictCaoWeiInfo)
    {
        // Cell i is paired with key i + 1, so cells 0..11 get XingZuo types 1..12. A key missing
        // from the dictionary yields null, and updateEquipItemUI logs and leaves that cell
        // unchanged.
        if (listAllIEquipItem == null) return;
        Dictionary<int, ClientCaoWeiInfo>.Enumerator itor = dictCaoWeiInfo.GetEnumerator();
        int xingzuotype = 1;
        for (int i = 0; i < listAllIEquipItem.Count; i++)
        {//没有使用对象池~~注意此处的星座类型
            GameObject goItem = listAllIEquipItem[i];
            ClientCaoWeiInfo _caowWeiInfo = null;
            dictCaoWeiInfo.TryGetValue(xingzuotype, out _caowWeiInfo);
            this.updateEquipItemUI(goItem, _caowWeiInfo);
            xingzuotype++;
        }
    }

    /// <summary>
    /// Binds caoWeiInfo to the cell as its param; click handlers, GetEquipCellItem and
    /// SelectEquipItem read it back from there. The method then sets the lock and pattern sprites,
    /// wires the slot click, and either shows or frees the worn goods icon.
    /// </summary>
    private void updateEquipItemUI(GameObject goItem, ClientCaoWeiInfo caoWeiInfo)
    {
        if (caoWeiInfo == null)
        {
            Debug.LogError("星盘数据有问题 张三检查代码");
            return;
        }
        Global.SetParamOb<ClientCaoWeiInfo>(goItem, caoWeiInfo);
        bool isOpen = caoWeiInfo.xingZuoInfor.unLock;
        bool hasGoodsData = caoWeiInfo.goodsData != null;
        Transform cao = goItem.transform.FindChild("cao");
        Transform trans_suo = cao.FindChild("suo");
        Transform trans_diwen = cao.FindChild("diwen");
        UISprite diwen = trans_diwen.GetComponent<UISprite>();
        if (diwen != null)
        {
            // The pattern sprite name is the XinZuoId as text, so id 3 uses sprite "3".
            diwen.spriteName = string.Format("{0}", caoWeiInfo.xingZuoInfor.XinZuoId);
            diwen.MakePixelPerfect();
        }
        // The lock shows only on locked slots; the pattern hides only when the slot is unlocked
        // and has worn goods.
        trans_suo.gameObject.SetActive(!isOpen);
        trans_diwen.gameObject.SetActive(!(isOpen && caoWeiInfo.goodsData != null));
        BoxCollider collider = cao.GetComponent<BoxCollider>();
        // Re-enabled on every call; the worn branch below disables it, so clicks on a filled slot
        // reach the icon's OnMouseButtonUp instead of onClickXiangQianCao.
        collider.enabled = true;//解锁的位子才有冒泡事件，无论是否穿上 点击都需要冒泡事件 播放假动画
        UIEventListener.Get(cao.gameObject).onClick = onClickXiangQianCao;
        dragPanel.AddCircularDragItem(cao.gameObject, true);

        Transform iconroot = goItem.transform.FindChild("iconParent");
        // Any icon already under iconParent is reused, so redrawing a filled slot does not take a
        // second icon from the pool.
        GoodsIcon icon = iconroot.GetComponentInChildren<GoodsIcon>();
        if (isOpen)
        {  //是否解锁
            if (caoWeiInfo.goodsData != null)
            {   //是否已经穿上 已经穿上则 展示固定的物品、没穿上则展示进度条
                if (icon == null)
                {
                    // Taken from the base pool; ReleaseGoodIcons later returns it and restores the
                    // sprites hidden below.
                    icon = this.GetGoodsIcon(caoWeiInfo.goodsData);
                    icon.SetIconParent(iconroot.transform);
                }
                icon.goodsData = caoWeiInfo.goodsData;
                icon.OnMouseButtonUp = this.onClickXingShiIcon;
                // Background, effect and binding sprites are hidden for icons in the ring; the
                // parameterless ReleaseGoodIcons turns background and effect back on when
                // returning icons.
                icon.transform.localEulerAngles = Vector3.zero;//由于利用了父节点 所以此处需要reset一下数据
                icon.BackgroundSprite.gameObject.SetActive(false);
                icon.effectRoot.gameObject.SetActive(false);
                icon.BindingSprite.gameObject.SetActive(false);
                dragPanel.AddCircularDragItem(icon.gameObject, true);
                collider.enabled = false;
            }
            else if (icon != null) //没有穿星魂//释放icon
            {
                // An unlocked but empty slot gives its icon back to the pool, as does a locked
                // slot below.
                this.ReleaseGoodIcons(icon);
            }
        }
        else   //没有解锁  释放icon
        {
            if (icon != null)
            {
                this.ReleaseGoodIcons(icon);
            }
        }

        //显示星座属性完成度的
        Transform trans_showValue = goItem.transform.FindChild("showValue");
        if (trans_showValue != null)
        {
            UILabel showLabel = trans_showValue.GetComponent<UILabel>();
            // Completion text shown as "curNum/progress", for example 3 of 8 reads "3/8".
            showLabel.text = string.Format("{0}/{1}", caoWeiInfo.xingZuoInfor.curNum, caoWeiInfo.xingZuoInfor.progress);
        }

        //展示星座名字的
        Transform trans_xingZuoName = goItem.transform.FindChild("xingZuoName");
        if (trans_showValue != null)
        {
            UILabel lab_xingZuoName = trans_xingZuoName.GetComponent<UILabel>();
            lab_xingZuoName.text = string.Format("{0}", XingHenTabVO.GetXingZuoName(caoWeiInfo.xingZuoInfor.XinZuoId));
        }
    }
    /// <summary>
    /// 更新左侧装备位 图标Icon的等级信息~~ 用于等级发生改变是角色传来的事件
    /// </summary>
    private void UpdateAllEquipItemGoodsIconLevelUI()
    {
        // Redraws ring icons after a level change by assigning goodsData its current value, so the
        // icon runs its refresh for the same goods; BindingSprite is hidden again to match how
        // updateEquipItemUI sets up ring icons.
        if (goAllEquipCell == null) return;
        for (int i = 0; i < goAllEquipCell.Count; i++)
        {
            GameObject goItem = goAllEquipCell[i];
            if (goItem == null) continue;
            GoodsIcon icon = goItem.GetComponentInChildren<GoodsIcon>();
            if (icon == null) continue;
            icon.goodsData = icon.goodsData;//重新赋值一下即包含了~~
            icon.BindingSprite.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 随着星座类型获取指定的EquipItem
    /// </summary>
    /// <param name="caoWei"></param>
    /// <returns></returns>
    private GameObject  GetEquipCellItem( int caoWei , out ClientCaoWeiInfo _caowWeiInfo )
    {
        // Linear search over the cells by XinZuoId using the param bound in updateEquipItemUI; the
        // out value and the return value are both null when no cell matches.
        _caowWeiInfo = null;
        if (goAllEquipCell == null || goAllEquipCell.Count <= 0) return null;
        for (int i = 0; i < goAllEquipCell.Count; i++)
        {
            GameObject goItem = goAllEquipCell[i];
            ClientCaoWeiInfo _caoweiInfo  = Global.GetParamOb<ClientCaoWeiInfo>(goItem);
            if (_caoweiInfo != null && _caoweiInfo.xingZuoInfor.XinZuoId == caoWei)
            {
                _caowWeiInfo = _caoweiInfo;
                return goItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the ring cell through the CaoWei of the goods' XingHenJiChuVO. isChuan false clears
    /// the slot's goodsData, so the same path handles both wear and remove. Then it plays the
    /// effect, redraws only that cell, selects it and refreshes the combat total.
    /// </summary>
    private void UpdateLeftEquipCellChuanDai( Server.Data.GoodsData _goodsData,bool isChuan )
    {
        if (_goodsData == null) return;
        int goodsId = _goodsData.GoodsID;
        GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        XingHenJiChuVO xinghenvo = ConfigVO<XingHenJiChuVO>.Instance.GetData(goodsId);
        ClientCaoWeiInfo _caowWeiInfo = null;
        GameObject goEquipItem = GetEquipCellItem(xinghenvo.CaoWei, out _caowWeiInfo);
        if (goEquipItem == null || _caowWeiInfo == null) return;
        if (isChuan == false)
        {
            _goodsData = null;
        }
        this.ShowEquipItemUI(goEquipItem);
        // Writes into the ClientCaoWeiInfo bound to the cell, so later clicks and SelectEquipItem
        // see the new worn state.
        _caowWeiInfo.goodsData = _goodsData;
        this.updateEquipItemUI(goEquipItem, _caowWeiInfo);//单独更新该条~~
        this.SelectEquipItem(goEquipItem);
        this.updateLeftTotalCombatUI();
    }

    private void updateLeftTotalCombatUI()
    {
        if (this.m_FightNum != null)
        {
            // The combat total comes from XingHenDataManager, so it reflects the manager's data at
            // the time of the call, not this window's cache.
            this.m_FightNum.text = string.Format("{0}", XingHenDataManager.GetXingPanTotalCombat());
        }

    }

    /// <summary>
    /// Plays the slot effect. It is instantiated once under cao with the name shengGongEffect, and
    /// later calls find it by that name and reuse it.
    /// </summary>
    private void ShowEquipItemUI(GameObject goItem)
    {
        if (goItem == null) return;
        Transform cao = goItem.transform.FindChild("cao");
        string newEffectName = "shengGongEffect";
        GameObject effect = null;
        Transform _effect = cao.FindChild(newEffectName);
        if (_effect == null)
        {
            UnityEngine.Object loadeffect = Resources.Load<UnityEngine.Object>("UITeXiao/Prefabs_new/MingXingShenGong/MingXingShenGong_effect");
            effect = UnityEngine.Object.Instantiate(loadeffect) as GameObject;
            if (effect != null)
            {
                effect.name = newEffectName;
                effect.transform.parent = cao.transform;
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localScale = Vector3.one;
                effect.transform.localEulerAngles = Vector3.zero;
                // Added to the overlay render queue so the effect draws above the slot widgets.
                Global.AddTMUIRenderWidgets(effect, TMUIRendererQueue.Overlay);
            }
        }
        else
        {
            effect = _effect.gameObject;
        }

        if (effect != null)
        {
            // Turning the effect off and on again restarts it even when it was still active from
            // an earlier wear.
            effect.SetActive(false);
            effect.SetActive(true);
        }

    }

    #endregion

    #region 左侧-> 响应EquipItem事件

    /// <summary>
    /// 响应EquipItem的点击事件
    /// </summary>
    /// <param name="go"></param>
    private void onClickXiangQianCao(GameObject go)
    {
        // go is the cao child, so its parent is the cell that carries the ClientCaoWeiInfo param.
        // A locked slot only shows a hint. An unlocked empty slot shows a hint and also applies
        // that slot's XingZuo filter to the bag. The cell is selected in every case that gets past
        // the guards.
        Transform parent = go.transform.parent;
        if (parent == null) return;
        ClientCaoWeiInfo caowInfo = Global.GetParamOb<ClientCaoWeiInfo>(parent.gameObject);
        if (caowInfo == null) return;
        if (caowInfo.xingZuoInfor.unLock == false)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CIXINGZUOWEIKAIQI465"));
        }
        else
        {
            if (caowInfo.goodsData == null)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_QINGXIANGQIANXINGHEN466"));
                // Applies the filter by passing the matching menu item to the menu-click handler;
                // a null item makes that handler return without changes.
                GameObject goXiaLaXingZuoItem = this.GetXiaLaXingZuoItemGo(caowInfo.xingZuoInfor.XinZuoId);
                this.onClickSelectXiaLaItem(goXiaLaXingZuoItem);
            }
        }

        SelectEquipItem(parent.gameObject);
    }
    /// <summary>
    /// EquipItem的点击事件
    /// </summary>
    /// <param name="go"></param>
    private void onClickXingShiIcon(GameObject go)
    {
        // Shows the goods tip with owner XingHenLeft, selects the cell, then filters the bag to
        // the same XingZuo as the clicked worn icon.
        GoodsIcon icon = go.GetComponent<GoodsIcon>();
        if (icon == null) return;
        TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.XingHenLeft, icon.goodsData, true, null, true, true);
        // The icon sits under iconParent, whose parent is the cell, so two parent steps reach the
        // object that holds the ClientCaoWeiInfo param.
        GameObject itemsp = go.transform.parent.parent.gameObject;
        SelectEquipItem(itemsp);
        ClientCaoWeiInfo caoinfo = Global.GetParamOb<ClientCaoWeiInfo>(itemsp);
        if (caoinfo != null)
        {
            GameObject goXiaLaXingZuoItem = this.GetXiaLaXingZuoItemGo(caoinfo.xingZuoInfor.XinZuoId);
            this.onClickSelectXiaLaItem(goXiaLaXingZuoItem);
        }
    }

    /// <summary>
    /// Moves the highlight from the previous cell to this one, then picks the status text: null or
    /// unbound cell, locked slot, empty slot, or a formatted description of the worn goods.
    /// </summary>
    private void SelectEquipItem(GameObject equipItemGo)
    {
        if (currentSelectEquipCell != null)
        {
            this._selectEquipItemUI(currentSelectEquipCell, false);
        }
        currentSelectEquipCell = equipItemGo;
        this._selectEquipItemUI(currentSelectEquipCell, true);
        //数据处理
        if (equipItemGo == null)
        {
            // The text is wrapped in NGUI inline colour tags, where "[-]" ends the colour.
            this.m_SelectIconState.text = string.Format("[a8b5c5]{0}[-]", Localization.Get("STR_DIANJICAOWEICHAKAN467"));
            return;
        }
        ClientCaoWeiInfo caoinfo = Global.GetParamOb<ClientCaoWeiInfo>(equipItemGo);
        if (caoinfo == null)
        {
            this.m_SelectIconState.text = string.Format("[a8b5c5]{0}[-]", Localization.Get("STR_DIANJICAOWEICHAKAN467"));
            return;
        }
        bool isopen = caoinfo.xingZuoInfor.unLock;
        if (isopen == false)
        {
            this.m_SelectIconState.text = string.Format("[a8b5c5]{0}[-]", Localization.Get("STR_CAOWEITONGGUODIANLIANG468"));
            return;
        }
        bool hasgooddata = caoinfo.goodsData != null;
        if (hasgooddata == false)
        {
            this.m_SelectIconState.text = string.Format("[a8b5c5]{0}[-]", Localization.Get("STR_DANGQIANWEIZHUXINGXING469"));
            return;
        }
        int goodsId = caoinfo.goodsData.GoodsID;
        string xinghenName = GoodVOLogic.GetGoodsNameByID(goodsId);
        XingHenJiChuVO xinghenVo = XingHenJiChuVO.GetXingHenJiChuVOById(goodsId);
        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        string xinghenQualityColor = GoodsManager.GetGoodsQualityColor(goodVo.GoodsQuality);
        // A missing XingHenJiChuVO gives element type 0 and an empty element name instead of
        // failing.
        int elementType = xinghenVo == null ? 0 : xinghenVo.YuanSu;
        string elementNameColor;
        string elementColor;
        RoleTipVO.GetElementPropStrColor((ElementPorpType)elementType, out elementNameColor, out elementColor);
        string xinghenElement = (xinghenVo == null) ? "" : xinghenVo.GetElementName();
        // Produces "attack-or-define name • element • goods name", with the quality colour opened
        // twice and closed by two "[-]" tags.
        this.m_SelectIconState.text = string.Format("[{3}]{0}•[{4}]{1}[-]•{2}[-]", XingHenTiaoMuVO.GetAttackOrDefineName(caoinfo.goodsData.Epigraph_SuitId),
             xinghenElement, xinghenName, xinghenQualityColor, xinghenQualityColor);
    }

    /// <summary>
    /// Selects by XingZuo id; when no cell matches, GetEquipItemGo returns null and this clears the
    /// selection.
    /// </summary>
    private void SelectEquipItem(int xingZuoId)
    {
        GameObject go = this.GetEquipItemGo(xingZuoId);
        this.SelectEquipItem(go);
    }
    /// <summary>
    /// Same match as GetEquipCellItem, but it returns only the cell.
    /// </summary>
    private GameObject GetEquipItemGo(int xingZuoId)
    {

        for (int i = 0; i < this.goAllEquipCell.Count; i++)
        {
            GameObject goItem = goAllEquipCell[i];
            ClientCaoWeiInfo _caoweiInfo = Global.GetParamOb<ClientCaoWeiInfo>(goItem);
            if (_caoweiInfo != null && _caoweiInfo.xingZuoInfor.XinZuoId == xingZuoId)
            {
                return goItem;
            }
        }
        return null;
    }
    /// <summary>
    /// Expects each cell to have a "cao/select" child with a UISprite; the highlight is just that
    /// sprite's enabled flag.
    /// </summary>
    private void _selectEquipItemUI(GameObject equipItemGo, bool isSelect)
    {
        if (equipItemGo != null)
        {
            UISprite sp = equipItemGo.transform.Find("cao/select").GetComponent<UISprite>();
            sp.enabled = isSelect;
        }
    }
    #endregion

    #region 右侧-> 下拉列表菜单
    /// <summary>
    /// Builds one filter menu. The background height is (items + 1) * cellHeight; for example, 12
    /// entries plus "all" at cellHeight 40 gives 560. Each item is cloned from m_selectItem,
    /// carries its XingHenTabVO as its param, and calls onClickSelectXiaLaItem when clicked.
    /// </summary>
    private void CreateXiaLaList(UIGrid grid, AldaRix.Common.ListView<XingHenTabVO> listAll)
    {
        UISprite bg = grid.transform.parent.Find("bg").GetComponent<UISprite>();
        bg.height = (int)((listAll.Count + 1) * grid.cellHeight);//预留空间
        for (int i = 0; i < listAll.Count; i++)
        {
            GameObject item = NGUITools.AddChild(grid.gameObject, m_selectItem);
            item.GetComponentInChildren<UISprite>().width = bg.width;
            if (listAll[i].type == CommonDefine.XINGHEN_TYPE_VO_OF_PINZHI)
            {
                // PinZhi items are coloured with the quality colour of their value; the "all" item
                // passes -1 here.
                item.GetComponent<UILabel>().text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(listAll[i].value), listAll[i].Name);
            }
            else
            {
                item.GetComponent<UILabel>().text = listAll[i].Name;
            }
            if (listAll[i].type == CommonDefine.XINGHEN_TYPE_VO_OF_XINGZUO)
            { 
                // XingZuo items are also kept in m_XiaLaAllXingZuo, so ring clicks can find the
                // menu item for a given XingZuo id.
                this.m_XiaLaAllXingZuo.Add(item);
            }
            Global.SetParamOb<XingHenTabVO>(item, listAll[i]);
            UIEventListener.Get(item).onClick = onClickSelectXiaLaItem;
        }

    }

    /// <summary>
    /// Unknown types fall back to index 0, the XingZuo button.
    /// </summary>
    private int getXiaLaListBtnArrayIndex(int type)
    {
        for (int i = 0; i < XING_SHI_TAB_VO_TYPE.Length; i++)
        {
            if (XING_SHI_TAB_VO_TYPE[i] == type) return i;
        }
        return 0;
    }
    /// <summary>
    /// Returns the XingZuo menu item whose value equals the id, or null when none matches.
    /// </summary>
    private UnityEngine.GameObject GetXiaLaXingZuoItemGo(int xingZuoId)
    {
        if (this.m_XiaLaAllXingZuo == null || this.m_XiaLaAllXingZuo.Count <= 0) return null;
        for (int i = 0; i < this.m_XiaLaAllXingZuo.Count; i++)
        {
            XingHenTabVO tabvo = Global.GetParamOb<XingHenTabVO>(m_XiaLaAllXingZuo[i]);
            if (tabvo.value == xingZuoId) return m_XiaLaAllXingZuo[i];
        }
        return null;
    }
    #endregion

    #region 响应左侧->显示帮助界面
    /// <summary>
    /// The help panel text is set once in InitializeComponent; these two handlers only toggle the
    /// panel.
    /// </summary>
    private void onClickOpenHelpBtn(GameObject go)
    {
        this.m_HelpPanel.SetActive(true);
    }
    private void onClickCloseHelpPanel(GameObject go)
    {
        this.m_HelpPanel.SetActive(false);
    }
    #endregion
    #region 响应-> 左侧打开徽章

    /// <summary>
    /// 打开徽章界面
    /// </summary>
    /// <param name="go"></param>
    private void onClickOpenYunShiUI(GameObject go)
    {
        // Opens the XingHenYunShi window; HandlerYunShiUpdateEvent redraws the YunShi widgets here
        // when it reports a change.
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_XingHenYunShi, true, false);
    }
    #endregion

    #region 响应-> 点击展示总属性
    /// <summary>
    /// 点击展示总属性的按钮 总属性有两种类型 1: 元素 属性类型和数值 2 特殊属性 转化类型和买一个转化类型的总数值
    /// </summary>
    /// <param name="go"></param>
    private void onClickShowPropertyBtn(GameObject go)
    {
        // Shows the panel, then fetches the summed properties along with the special conversion
        // entries through the out parameter. The property keys are re-ordered so element
        // properties come first, and the dictionary is rebuilt in that order.
        this.m_TotalAttributePanel.SetActive(true);
        Dictionary<int, XingHenTeShuPropteyItem> dictXingHenTeShu = null;
        Dictionary<int, double> dictXingPanPropertyValue = XingHenDataManager.getXingPanAllProperty(out dictXingHenTeShu);
        if (dictXingPanPropertyValue != null && dictXingPanPropertyValue.Count > 0)
        {
            List<int> listXingPanAllPropertyType = new List<int>();
            Dictionary<int, double>.Enumerator itor = dictXingPanPropertyValue.GetEnumerator();
            while (itor.MoveNext())
            {
                listXingPanAllPropertyType.Add(itor.Current.Key);
            }
            // The comparer only splits element and non-element keys and returns 0 inside each
            // group. For example, keys 5 (plain), 2 (element) and 9 (plain) put 2 first, and
            // List.Sort may order 5 and 9 either way.
            listXingPanAllPropertyType.Sort(delegate(int x, int y)
            {
                //属性在后 元素属性在前面
                return (RoleTipVO.IsElementProp(x) && !RoleTipVO.IsElementProp(y)) ? -1 : (!RoleTipVO.IsElementProp(x) && RoleTipVO.IsElementProp(y)) ? 1 : 0;
            });
            //排序之后的字典
            Dictionary<int, double> dictSortProperty = new Dictionary<int, double>();
            for (int i = 0; i < listXingPanAllPropertyType.Count; i++)
            {
                int typeValue = listXingPanAllPropertyType[i];
                dictSortProperty[typeValue] = dictXingPanPropertyValue[typeValue];
            }
            // The rebuilt dictionary is only ever added to, so createAllAttributeItem walks it in
            // the sorted order.
            dictXingPanPropertyValue = dictSortProperty;
        }
        this.createAllAttributeItem(dictXingPanPropertyValue, dictXingHenTeShu);

    }

    /// <summary>
    /// 创建所有的星盘属性(包含基本属性、元素属性、特殊属性) 根据值类型的不同适当的处理数值 
    /// </summary>
    /// <param name="dictProperty"></param>
    /// <param name="dictTeShu"></param>
    private void createAllAttributeItem(Dictionary<int, double> dictProperty, Dictionary<int, XingHenTeShuPropteyItem> dictTeShu)
    {
        // Clears the old rows and lays new ones out by hand: localy starts at 0 and drops by
        // cellHeight for each row, so at cellHeight 30 the rows sit at 0, -30 and -60.
        m_AttributeGrid.Clear();
        int localy = 0;
        if (dictProperty != null)
        {
            if (dictProperty.Count > 0)
            {
                // The empty-state background shows only when the property dictionary exists but is
                // empty; a null dictionary leaves it as it was.
                this.m_totalAttributeQJBG.SetActive(false);
                Dictionary<int, double>.Enumerator itor = dictProperty.GetEnumerator();
                while (itor.MoveNext())
                {
                    KeyValuePair<int, double> kip = itor.Current;
                    int typeValue = kip.Key;
                    double attributeValue = kip.Value;

                    GameObject go = NGUITools.AddChild(m_AttributeGrid.gameObject, m_totalPropertyItem);
                    go.transform.localPosition = new Vector3(0, localy, 0);
                    localy -= (int)m_AttributeGrid.cellHeight;
                    UILabel labelkey = go.transform.Find("key").GetComponent<UILabel>();
                    UILabel labelvalue = go.transform.Find("value").GetComponent<UILabel>();
                    UISprite spriteicon = go.transform.Find("icon").GetComponent<UISprite>();
                    string sp = string.Empty;
                    // IsShowElementIcon returns the sprite name through its out parameter; rows
                    // without an element icon hide the icon widget.
                    if (RoleTipVO.IsShowElementIcon(typeValue, out sp))
                    {
                        spriteicon.gameObject.SetActive(true);
                        spriteicon.spriteName = sp;
                        spriteicon.MakePixelPerfect();
                    }
                    else
                    {
                        spriteicon.gameObject.SetActive(false);
                    }

                    labelkey.text = RoleTipVO.GetNameByID(typeValue, true);
                    // Integer types are truncated and shown plainly; all others are scaled by 100
                    // and shown with a percent sign, so 0.05 becomes 5 before formatting.
                    if (RoleTipVO.IsInt(typeValue))
                    {
                        labelvalue.text = string.Format("{0}", (int)attributeValue);
                    }
                    else
                    {
                        labelvalue.text = string.Format("{0}%", Global.CalcuateDouble(attributeValue * 100d, 2, false));//除此之外 都可以*100显示小数点后面保留两位
                    }
                    Color keycolor;
                    Color valuecolor;
                    RoleTipVO.GetElementPropColor(RoleTipVO.GetElementProperty(typeValue), out keycolor, out valuecolor);
                    labelkey.color = keycolor;
                    labelvalue.color = valuecolor;
                }
            }
            else
            {
                this.m_totalAttributeQJBG.SetActive(true);
            }

        }

        //此处处理星座的转换的
        if (dictTeShu != null && dictTeShu.Count > 0)
        {
            Dictionary<int, XingHenTeShuPropteyItem>.Enumerator itor = dictTeShu.GetEnumerator();
            while (itor.MoveNext())
            {
                KeyValuePair<int, XingHenTeShuPropteyItem> kip = itor.Current;
                int changegui = kip.Key;
                XingHenTeShuPropteyItem property = kip.Value;
                GameObject go = NGUITools.AddChild(m_AttributeGrid.gameObject, m_totalPropertyItem);
                go.transform.localPosition = new Vector3(0, localy, 0);
                localy -= (int)m_AttributeGrid.cellHeight;
                XingHenZhuanHuanVO vo = XingHenZhuanHuanVO.GetZhuanHuanVO(changegui);
                if (vo != null)
                {
                    string elementName = vo.YuanSuName;
                    string xinghenName = vo.ChangGuiName;
                    int xinghenId = vo.ChangGuiID;
                    int elementId = vo.YuanSuID;
                    string keyColor = string.Empty;
                    string valueColor = string.Empty;
                    RoleTipVO.GetPropStrColor(elementId, out keyColor, out valueColor);
                    UILabel labelkey = go.transform.Find("key").GetComponent<UILabel>();
                    labelkey.text = string.Format(Localization.Get("STR_XINGZUOZHUANHUAWEI470"), xinghenName, elementName);
                    UILabel labelvalue = go.transform.Find("value").GetComponent<UILabel>();
                    // Shows basicValue, then newValue in brackets in the key colour, both
                    // truncated to int; for example, 120 and 150 read "120(150)".
                    labelvalue.text = string.Format("{0}[{1}]({2})[-]", (int)property.basicValue, keyColor, (int)property.newValue);
                    UISprite spriteicon = go.transform.Find("icon").GetComponent<UISprite>();
                    spriteicon.gameObject.SetActive(false);
                }
            }
        }
        // The scroll view is reset 0.05 s later so the grid has laid out first; sc is checked
        // again inside the callback because the panel may be gone by then.
        m_AttributeGrid.repositionNow = true;
        Transform trans_sc = m_AttributeGrid.transform.parent;
        if (trans_sc != null)
        {
            UIScrollView sc = trans_sc.GetComponent<UIScrollView>();
            if (sc != null)
            {
                UIHelper.DelayInvoke(0.05f, delegate(object sender, EventArgs e)
                {
                    if (sc != null)
                    {
                        sc.ResetPosition();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Rows are cleared on close, so each open rebuilds them from fresh manager data.
    /// </summary>
    private void onClickCloseTotalAttributePanel(GameObject go)
    {
        m_TotalAttributePanel.SetActive(false);
        this.m_AttributeGrid.Clear();
    }
    #endregion
    #region 响应-> 打开招唤界面
    /// <summary>
    /// 打开招唤界面
    /// </summary>
    /// <param name="go"></param>
    private void onClickZhaoHuanBtn(GameObject go)
    {
        // Opens the XingHenZhaoHuan window.
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan, true, true);
    }
    #endregion

    #region 响应-> 右侧筛选菜单
    /// <summary>
    /// 响应打开下拉列表框的事件
    /// </summary>
    /// <param name="go"></param>
    private void onClickOpenXiaLaListPanel(GameObject go)
    {
        // The int param stored on the button in InitializeComponent picks the matching panel.
        int type = Global.GetParamOb<int>(go);
        m_XiaLaListPanel[type].SetActive(true);  //相应的下拉列表
        this.currentOpenXiaLaListPanel = this.m_XiaLaListPanel[type];
    }

    private void onClickCloseXiaLaListPanel(GameObject go)
    {
        // The panel itself is the close target; clicking it reads the same index param and hides
        // it.
        int type = Global.GetParamOb<int>(go);
        m_XiaLaListPanel[type].SetActive(false);
        this.currentOpenXiaLaListPanel = null;
    }
    /// <summary>
    /// 响应菜单项的点击事件
    /// </summary>
    /// <param name="go"></param>
    private void onClickSelectXiaLaItem(GameObject go)
    {
        // Runs for menu clicks and also for the ring handlers. It updates the button label and
        // arrow, writes the filter field for the item's type, and refreshes the bag only when one
        // of the three filters changed.
        if (go == null) return;
        XingHenTabVO vo = Global.GetParamOb<XingHenTabVO>(go);
        int xialalistBtnArrayIndex = this.getXiaLaListBtnArrayIndex(vo.type);
        GameObject btn = m_XiaLaListSelectBtn[xialalistBtnArrayIndex];

        if (btn != null)
        {
            UILabel lbl = btn.GetComponentInChildren<UILabel>();
            if (lbl != null)
            {
                // "All" (-1) restores the default title from SELECT_TITLE_NAME; any other value
                // shows the item name.
                lbl.text = vo.value == -1 ? SELECT_TITLE_NAME[xialalistBtnArrayIndex] : vo.Name;
            }
            UISprite sp = btn.GetComponentInChildren<UISprite>();
            if (sp != null)
            {
                // The arrow sprite is flipped vertically while a specific value is chosen and
                // upright for "all".
                sp.transform.localScale = new Vector3(1, vo.value == -1 ? 1 : -1, 1);
            }
        }

        int olditem0XingzuoType = currentSelectXingZuoValue;
        int olditem1ElementType = currentSelectElementValue;
        int olditem2PinZhiType = currentSelectPinZhiValue;
        if (vo.type == CommonDefine.XINGHEN_TYPE_VO_OF_XINGZUO)
        {
            currentSelectXingZuoValue = vo.value;
        }
        else if (vo.type == CommonDefine.XINGHEN_TYPE_VO_OF_ELEMENT)
        {
            currentSelectElementValue = vo.value;
        }
        else if (vo.type == CommonDefine.XINGHEN_TYPE_VO_OF_PINZHI)
        {
            currentSelectPinZhiValue = vo.value;
        }

        //判断相关的筛选条件有没有变化无变化则不刷新界面 以减少刷新
        if (olditem0XingzuoType == currentSelectXingZuoValue && olditem1ElementType == currentSelectElementValue && olditem2PinZhiType == currentSelectPinZhiValue)
        {
            Debug.LogError("筛选条件没有变化，即不做任何操作");
        }
        else
        {
            //根据新的索引刷新位置。
            ShowBagAllItem(currentSelectXingZuoValue, currentSelectElementValue, currentSelectPinZhiValue);
        }
        // Hides the open panel 0.2 s after the click; when the call comes from the ring and no
        // panel is open, nothing is hidden.
        UIHelper.DelayInvoke(0.2f, delegate(object sender, EventArgs e)
        {
            if (this.currentOpenXiaLaListPanel != null)
                this.currentOpenXiaLaListPanel.SetActive(false);
            //点击完成后才进行隐藏
        });


    }
    #endregion

    #region 对背包显示数据的处理
    /// <summary>
    /// Reuses the first inactive pooled cell, otherwise adds a new child to m_BagGrid and pools it;
    /// pool order is display order.
    /// </summary>
    private UnityEngine.GameObject getBagItem()
    {
        for (int i = 0; i < listBagAllItem.Count; i++)
        {
            if (!listBagAllItem[i].activeSelf)
            {
                listBagAllItem[i].SetActive(true);
                return listBagAllItem[i];
            }
        }

        GameObject goshow = NGUITools.AddChild(m_BagGrid.gameObject, m_BagItem);
        listBagAllItem.Add(goshow);
        return goshow;
    }

    /// <summary>
    /// Only deactivates cells; they keep their icons until updateBagItem releases them.
    /// </summary>
    private void ReleaseAllBagItem()
    {
        if (listBagAllItem == null || listBagAllItem.Count == 0) return;
        for (int i = 0; i < listBagAllItem.Count; i++)
        {
            if (listBagAllItem[i].activeSelf)
            {
                listBagAllItem[i].SetActive(false);
            }
        }
    }

    #endregion

    #region 打开、关闭背包
    /// <summary>
    /// Stops any running refresh before starting a new one on MainGame._current, so two coroutines
    /// never fill the same cells at once.
    /// </summary>
    private void ShowBagAllItem(int xingZuoType, int elementType, int pinZhiType, bool isScrollViewToStart = true)
    {
        this.stopUpdateBagAllItemCoroutine();
        this.ienumerBagAllItem = this.updateBagAllItem(xingZuoType, elementType, pinZhiType, isScrollViewToStart);
        MainGame._current.StartCoroutine(this.ienumerBagAllItem);
    }
    /// <summary>
    /// 停止协程
    /// </summary>
    private void stopUpdateBagAllItemCoroutine()
    {
        // Cleared after stopping, so a second call finds nothing to stop.
        if (this.ienumerBagAllItem != null)
        {
            MainGame._current.StopCoroutine(this.ienumerBagAllItem);
            this.ienumerBagAllItem = null;
        }
    }

    /// <summary>
    /// 使用协程分帧整体更新背包界面,将分帧的逻辑全部放进来,保持主逻辑简单
    /// </summary>
    /// <param name="xingZuoType"></param>
    /// <param name="elementType"></param>
    /// <param name="pinZhiType"></param>
    /// <param name="isScrollViewToStart"></param>
    /// <returns></returns>
    private IEnumerator updateBagAllItem(int xingZuoType, int elementType, int pinZhiType, bool isScrollViewToStart = true)
    {
        // Filters the cached goods with the three values; each -1 comes from an "all" menu item.
        List<Server.Data.GoodsData> _listAllGoodsData = XingHenDataManager.GetXingHenGoodsDataListByType(xingZuoType, elementType, pinZhiType, listAllXingHenGoodsData, XingHenSortMode.XingHenBag);
        // No goods: the empty-state background is shown and the cells are left untouched behind
        // the hidden scroll view.
        if (_listAllGoodsData == null || _listAllGoodsData.Count <= 0)
        {
            this.changeContentPage(false);
            yield break;
        }
        else
        {
            this.changeContentPage(true);
        }
        // Decided before the release, so batching happens only when more goods exist than pooled
        // cells. Then it yields every tenth index up to bagMaxCount; with 25 goods, 10 pooled
        // cells and bagMaxCount 50, it yields at 0, 10, 20, 30 and 40, which is five frames.
        bool isCoroutine = _listAllGoodsData.Count > listBagAllItem.Count;
        this.ReleaseAllBagItem();//之前的释放掉
        // Always fills bagMaxCount cells; indexes past the filtered list get null and draw empty,
        // and goods past bagMaxCount are not shown.
        for (int i = 0; i < this.bagMaxCount; i++)
        {
            GameObject goItem = this.getBagItem();
            Server.Data.GoodsData _goodsData = null;
            if (i < _listAllGoodsData.Count)
            {
                _goodsData = _listAllGoodsData[i];
            }
            this.updateBagItem(goItem, _goodsData);
            if (isCoroutine && i % 10 == 0)
            {
                m_BagGrid.repositionNow = true;

                // After the first batch the scroll view is reset 0.1 s later, so the first items
                // appear at the top while later batches load.
                if (i == 0)
                {
                    UIHelper.DelayInvoke(0.1f, delegate(object sender, EventArgs e)
                    {
                        if (this.m_BagScrollView != null)
                        {
                            this.m_BagScrollView.ResetPosition();
                        }
                    });
                }
                yield return null;
            }
        }

        this.m_BagGrid.repositionNow = true;
        // The final reset is skipped when the caller passes false; the slit and XiLian handlers do
        // this to keep the scroll position.
        if (isScrollViewToStart)
        {
            UIHelper.DelayInvoke(0.2f, delegate(object sender, EventArgs e)
            {
                if (this.m_BagScrollView != null)
                {
                    this.m_BagScrollView.ResetPosition();
                }
            });
        }
    }


    /// <summary>
    /// The cell's own collider is on only while the cell is empty; a filled cell takes clicks
    /// through the icon's OnMouseButtonUp.
    /// </summary>
    private void updateBagItem(GameObject go, Server.Data.GoodsData goodsData)
    {
        if (go == null) return;
        Transform iconRoot = go.transform.Find("GoodsIconPoint");
        GoodsIcon icon = go.GetComponentInChildren<GoodsIcon>();
        BoxCollider collider = go.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = goodsData == null;
        }
        if (goodsData == null)
        {   //需要释放 icon 
            if (icon != null)
            {
                icon.goodsData = null; // 清空会清除不需要的特效
                this.ReleaseGoodIcons(icon);
            }
        }
        else
        {
            // A new icon is taken from the pool with null data and parented under GoodsIconPoint;
            // the goods are assigned after that.
            if (icon == null)
            {
                icon = this.GetGoodsIcon(null);
                icon.SetIconParent(iconRoot);
            }
            icon.goodsData = goodsData;
            icon.OnMouseButtonUp = this.onClickBagXingShiIcon;
        }
    }

    #endregion

    //事件处理响应
    #region 穿戴星魂或者卸下星魂 统一的事件处理

    private void _handlerChuanDaiEvent(Server.Data.GoodsData _goodsData)
    {
        // Empties the bag cell whose icon has the same Id, redraws the ring slot with the worn
        // goods, refreshes the ZhanLi marks and then drops the goods from the cache. The bag cell
        // is emptied in place, so a gap remains until the next full refresh.
        if (_goodsData == null) return;
        UnityEngine.GameObject goItem = this.getGoItemByGoodsData(_goodsData);
        this.updateBagItem(goItem, null);//根据id找出指定的格子..再处理，因为是UI隐藏，所以数据无法更新，只能根据ID重新定位..
        this.UpdateLeftEquipCellChuanDai(_goodsData, true);//刷新左边格子
        this.updateRightBagAllGoodsIconZhanLiIcon();//刷新右边所有格子
        // The cache is updated last, so the next filtered refresh no longer lists the worn goods.
        if (listAllXingHenGoodsData.Contains(_goodsData))
        {
            listAllXingHenGoodsData.Remove(_goodsData);
        }
        else
        {
            Debug.LogError("客户端玩家背包中无此GoodsData,但是确要穿上，能穿上吗?");
        }
    }

    /// <summary>
    /// Removed goods return to the bag only when they pass the current filters. They go into the
    /// first cell without an icon, or, when the bag view is hidden for being empty, the cache is
    /// reloaded and the bag rebuilt. Then the ring slot is cleared and the goods are added back to
    /// the cache.
    /// </summary>
    private void _handlerXiaXieEvent(Server.Data.GoodsData _goodsData)
    {
        if (_goodsData == null) return;
        bool isShowGoodsIcon = this.XiaXiaGoodsIconIsNeedShow(_goodsData);
        if (isShowGoodsIcon == true)
        {
            // Finds the first pooled cell with no icon, since updateBagItem frees the icons of
            // empty cells.
            UnityEngine.GameObject goItem = this.getFirstEmptyGoItem();//配合getitem 逻辑使用
            if (this.m_BagScrollView.gameObject.activeSelf == false)
            {
                listAllXingHenGoodsData = XingHenDataManager.GetBagAllXingHenGoodsData(true);
                this.ShowBagAllItem(currentSelectXingZuoValue, currentSelectElementValue, currentSelectPinZhiValue);
            }
            else
            {
                this.updateBagItem(goItem, _goodsData);
            }
        }
        this.UpdateLeftEquipCellChuanDai(_goodsData, false);
        this.updateRightBagAllGoodsIconZhanLiIcon();
        if (!listAllXingHenGoodsData.Contains(_goodsData))
        {
            listAllXingHenGoodsData.Add(_goodsData);
        }
        else
        {
            Debug.LogError("客户端玩家背包中已经有GoodsData,但是还要添加-----");
        }

    }
    /// <summary>
    /// 星魂进行穿戴歇息
    /// </summary>
    /// <param name="_goodsData"></param>
    public static void HandlerChuanDaiEvent(Server.Data.GoodsData _goodsData)
    {
        // Each static handler looks up this window by type and forwards the event only while it is
        // open; when it is closed they do nothing.
        AldaRix.UIEngine.E_UIWindows_Type type = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingXingShenGong;
        MingXingShenGongUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)type) as MingXingShenGongUILogic;
        if (ui != null && ui.isOpen())
        {
            ui._handlerChuanDaiEvent(_goodsData);
        }
    }

    public static void HandlerXiaXieEvent(Server.Data.GoodsData _goodsData)
    {
        AldaRix.UIEngine.E_UIWindows_Type type = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingXingShenGong;
        MingXingShenGongUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)type) as MingXingShenGongUILogic;
        if (ui != null && ui.isOpen())
        {
            ui._handlerXiaXieEvent(_goodsData);
        }
    }
    #endregion

    #region 星灵 星魂 升级 熔炼 洗炼 响应的逻辑
    /// <summary>
    /// 响应星灵 星魂升级的事情
    /// </summary>
    private void _handlerUpLevelEvent(bool isScrollViewToStart = true)
    {
        // A level change can alter every item, so the cache is reloaded and the bag rebuilt before
        // the ring icons and combat total are refreshed.
        listAllXingHenGoodsData = XingHenDataManager.GetBagAllXingHenGoodsData(true);
        this.ShowBagAllItem(currentSelectXingZuoValue, currentSelectElementValue, currentSelectPinZhiValue, isScrollViewToStart);
        this.UpdateAllEquipItemGoodsIconLevelUI();
        this.updateLeftTotalCombatUI();
    }
    /// <summary>
    /// 星灵升级
    /// </summary>
    public static void HandlerUpLevelEvent()
    {
        AldaRix.UIEngine.E_UIWindows_Type type = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingXingShenGong;
        MingXingShenGongUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)type) as MingXingShenGongUILogic;
        if (ui != null && ui.isOpen())
        {
            ui._handlerUpLevelEvent();
        }
    }

    /// <summary>
    /// 星魂部件熔炼
    /// </summary>
    public static void HandlerGoodSlitEvent()
    {
        AldaRix.UIEngine.E_UIWindows_Type type = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingXingShenGong;
        MingXingShenGongUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)type) as MingXingShenGongUILogic;
        if (ui != null && ui.isOpen())
        {
            // Slit and XiLian pass false so the bag keeps its scroll position.
            ui._handlerUpLevelEvent(false);
        }
    }
    /// <summary>
    /// 星魂部件洗炼
    /// </summary>
    public static void HandlerGoodXiLianEvent()
    {
        AldaRix.UIEngine.E_UIWindows_Type type = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingXingShenGong;
        MingXingShenGongUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)type) as MingXingShenGongUILogic;
        if (ui != null && ui.isOpen())
        {
            ui._handlerUpLevelEvent(false);
        }
    }

    /// <summary>
    /// 紫耀徽章升级
    /// </summary>
    public static void HandlerYunShiUpdateEvent()
    {
        AldaRix.UIEngine.E_UIWindows_Type type = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingXingShenGong;
        MingXingShenGongUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)type) as MingXingShenGongUILogic;
        if (ui != null && ui.isOpen())
        {
            // Only the YunShi widgets change here; the bag and the ring are left as they are.
            ui.updateYunShiUI();
        }
    }

    /// <summary>
    /// 更新右边背包item的稳重信息 应该先更新数据。包括主菜背包中的数据缓存。界面需要相同的数据 异步关系..
    /// </summary>
    private void updateRightBagAllGoodsIconZhanLiIcon()
    {
        // Calls SetZhanLiSprite on every pooled cell that still holds an icon with goods,
        // including inactive cells whose icons were not released.
        if (this.listBagAllItem == null || this.listBagAllItem.Count <= 0) return;
        for (int i = 0; i < this.listBagAllItem.Count; i++)
        {
            GameObject goItem = this.listBagAllItem[i];
            if (goItem == null) continue;
            GoodsIcon icon = goItem.GetComponentInChildren<GoodsIcon>();
            if (icon == null) continue;
            Server.Data.GoodsData goodsdata = icon.goodsData;
            if (goodsdata == null) continue;
            icon.SetZhanLiSprite(goodsdata, null);
        }
    }
    /// <summary>
    /// 根据goodsid  得到相应的item  主要用于删除数据后，找到指定位置重新定位
    /// </summary>
    /// <param name="_goodsData"></param>
    /// <returns></returns>
    private UnityEngine.GameObject getGoItemByGoodsData(Server.Data.GoodsData _goodsData)
    {
        // Matches on Id, not on GoodsID, which is the key used with ConfigVO elsewhere here;
        // returns null when no pooled icon matches.
        if (_goodsData == null) return null;
        for (int i = 0; i < listBagAllItem.Count; i++)
        {
            UnityEngine.GameObject go = listBagAllItem[i];
            if (go == null) continue;
            GoodsIcon icon = go.GetComponentInChildren<GoodsIcon>();
            if (icon == null) continue;
            Server.Data.GoodsData goodsData = icon.goodsData;
            if (goodsData.Id == _goodsData.Id)
            {
                return go;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据筛选条件,判断穿上的的星魂，还是否需要在背包里展示
    /// </summary>
    /// <param name="_goodsData"></param>
    /// <returns></returns>
    private bool XiaXiaGoodsIconIsNeedShow(Server.Data.GoodsData _goodsData)
    {
        // Uses the same three filters as the bag: XingZuo against CaoWei, element against YuanSu,
        // and quality against GoodsQuality, where -1 passes anything. For example, a XingZuo
        // filter of 3 against CaoWei 5 returns false.
        if (_goodsData == null) return false;
        int goodsId = _goodsData.GoodsID;
        GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        XingHenJiChuVO xinghenvo = ConfigVO<XingHenJiChuVO>.Instance.GetData(goodsId);
        bool isFilterXingZuo = (currentSelectXingZuoValue != -1 && currentSelectXingZuoValue != xinghenvo.CaoWei);
        if (isFilterXingZuo)
        {
            return false;
        }
        bool isFilerElement = (currentSelectElementValue != -1 && currentSelectElementValue != xinghenvo.YuanSu);
        if (isFilerElement)
        {
            return false;
        }
        bool isFilterPinZhi = (currentSelectPinZhiValue != -1 && goodvo.GoodsQuality != currentSelectPinZhiValue);
        if (isFilterPinZhi)
        {
            return false;
        }
        return true;
    }

    //获取goItem集合中第一个未赋值Icon的item
    private UnityEngine.GameObject getFirstEmptyGoItem()
    {
        for (int i = 0; i < listBagAllItem.Count; i++)
        {
            UnityEngine.GameObject go = listBagAllItem[i];
            if (go == null) continue;
            GoodsIcon icon = go.GetComponentInChildren<GoodsIcon>();
            if (icon == null) return go;
        }
        return null;
    }
    /// <summary>
    /// 点击了背包里的某个星魂
    /// </summary>
    /// <param name="go"></param>
    private void onClickBagXingShiIcon(GameObject go)
    {
        // Same tip as the ring icons but with owner XingHenRight, and the bag filters are not
        // changed.
        GoodsIcon icon = go.GetComponent<GoodsIcon>();
        if (icon == null) return;
        TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.XingHenRight, icon.goodsData, true, null, true, true);
    }

    //要是出现没有物品 显示出指定的界面
    private void changeContentPage(bool isHaveContent)
    {
        // Each flag is set only when it differs; the scroll view and m_QJBG are always in opposite
        // states.
        if (this.m_BagScrollView.gameObject.activeSelf != isHaveContent)
        {
            this.m_BagScrollView.gameObject.SetActive(isHaveContent);
        }
        if (this.m_QJBG.activeSelf != !isHaveContent)
        {
            this.m_QJBG.SetActive(!isHaveContent);
        }
    }
    /// <summary>
    /// 重写object回归对象池的时候,进行释放相关特效等
    /// </summary>
    /// <param name="icon"></param>
    protected override void ReleaseGoodIcons(GoodsIcon icon)
    {
        // Ring icons were turned by their rotating parent, so rotation is reset before a pooled
        // icon is reused elsewhere.
        base.ReleaseGoodIcons(icon);
        if (icon != null)
        {
            icon.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Returns every managed icon to GoodIconManager and then empties the list. For each icon it
    /// first clears the click handler, destroys any leftover guide arrow and hides HasGetAward. It
    /// then restores the background and effect hidden for ring use and removes CircularDragItem, so
    /// reused icons do not keep ring drag behaviour.
    /// </summary>
    protected override void ReleaseGoodIcons()
    {
        if (ManagerGoodsIcon)
        {
            GoodsIcon icon = null;
            for (int i = 0; i < ManagerIcons.Count; i++)
            {
                icon = ManagerIcons[i];
                if (icon != null)
                {
                    icon.OnMouseButtonUp = null;

                    Transform trans_oldyinDao = icon.transform.Find("yindao_jiantou(Clone)");
                    if (trans_oldyinDao != null)
                    {
                        UnityEngine.Object.Destroy(trans_oldyinDao.gameObject);
                    }
                    if (icon.transform.Find("HasGetAward") != null)
                        icon.transform.Find("HasGetAward").gameObject.SetActive(false);

                    GoodIconManager.ReleaseGoodsIcon(icon);
                    if (icon != null)
                    {
                        icon.transform.localEulerAngles = Vector3.zero;
                        icon.BackgroundSprite.gameObject.SetActive(true);
                        icon.effectRoot.gameObject.SetActive(true);
                        CircularDragItem cdCicular = icon.GetComponent<CircularDragItem>();
                        if (cdCicular != null)
                        {
                            UnityEngine.Object.Destroy(cdCicular);
                        }
                    }
                }
            }
            ManagerIcons.Clear();
        }
    }

    /// <summary>
    /// 关闭界面的响应
    /// </summary>
    public override void Close()
    {
        // Does nothing when not open. The cell list is dropped and the bag coroutine stopped
        // before base.Close, so the coroutine on MainGame._current stops filling bag cells once
        // the window is closed.
        if (!m_bIsOpen)
        {
            return;
        }
        if (this.goAllEquipCell != null)
        {
            this.goAllEquipCell.Clear();
            this.goAllEquipCell = null;
        }
        this.stopUpdateBagAllItemCoroutine();
        base.Close();
    }
    

    #endregion
}
