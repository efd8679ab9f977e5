/*
 * Runs a full-screen window that picks items from a bag list on the right, collects them in a list
 * on the left, and sends the left list's database ids to XingHenDataManager.RequestGalaxyRecycle.
 * The right side is rebuilt from listAllXingHenGoodsData through three dropdown filters; quality
 * toggles and single clicks move icons between the sides. Items moved left are taken out of
 * listAllXingHenGoodsData, and items moved back are added again, so a later refilter matches what
 * is on screen. Both sides draw from pools of slot objects that are filled over several frames by
 * coroutines. After every move, and after the server reply, UpdateFenJieCostUI sums the left
 * side's recovery value.
 */
#region lib
using System.Collections;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.Common;
using Server.Data;
public class XingHenFenJieUILogic : SelroRel
{
    /// <summary>
    /// Names of scene objects that InitializeComponent and the base lookups (GetGameObject,
    /// GetGrid, GetLabel and so on) resolve into the m_ fields below.
    /// </summary>
    protected const string n_selectItem = "selectItem";
    protected const string n_RightBagGrid = "RightBagGrid";
    protected const string n_BagItem = "BagItem";
    protected const string n_RightContentPanel = "RightContentPanel";
    protected const string n_ToggleGrid = "ToggleGrid";
    protected const string n_ToggleItemn = "ToggleItem";
    protected const string n_LeftBagGrid = "LeftBagGrid";
    protected const string n_LeftContentPanel = "LeftContentPanel";
    protected const string n_CostValue = "CostValue";
    protected const string n_SellMoney = "SellMoney";
    protected const string n_QuanBuHuiShouBtn = "QuanBuHuiShouBtn";

    /// <summary>
    /// The three dropdown arrays and SELECT_TITLE_NAME share one index: entry i of each belongs to
    /// the same dropdown, and XING_SHI_TAB_VO_TYPE[i] gives that dropdown's XingHenTabVO type.
    /// </summary>
    protected readonly string[] n_XiaLaListSelectBtn = new string[] {
        "XingZuoSelectBtn",
        "ElementSelectBtn",
        "PinZhiSelectBtn"
    };
    protected readonly string[] n_XiaLaListPanel = new string[] {
        "XingZuoSelectPanel",
        "ElementSelectPanel",
        "PinZhiSelectPanel"
    };

    /// <summary>
    /// Maps dropdown index to XingHenTabVO.type (index 0 → 1, 1 → 2, 2 → 3);
    /// getXiaLaListBtnArrayIndex inverts it.
    /// </summary>
    private int[] XING_SHI_TAB_VO_TYPE = new int[] {
        1,      //星座
        2,      //元素
        3       //品质
    };
    protected readonly string[] SELECT_TITLE_NAME = new string[]
    {
        Localization.Get("STR_QUANBUXINGZUO100"),       //全部星座
        Localization.Get("STR_QUANBUYUANSU101"),        //全部元素
        Localization.Get("STR_QUANBUPINZHI102"),        //全部品质
    };

    protected UnityEngine.GameObject[] m_XiaLaListSelectBtn;
    protected UnityEngine.GameObject[] m_XiaLaListPanel;
    protected UnityEngine.GameObject m_selectItem;

    /// <summary>
    /// The dropdown panel last opened, kept so that the delayed close after a selection knows which
    /// panel to hide.
    /// </summary>
    private UnityEngine.GameObject currentOpenXiaLaListPanel;




    protected UIGrid m_RightBagGrid;
    protected UnityEngine.GameObject m_BagItem;
    protected UIScrollView m_RightContentPanel;
    /// <summary>
    /// Pool of right-side slot objects, in grid order; slots are deactivated rather than destroyed
    /// and reused by index on the next rebuild.
    /// </summary>
    protected List<UnityEngine.GameObject> listRightBagAllItem;
    /// <summary>
    /// The running right-side rebuild coroutine, kept so StopCoroutine can cancel it before a new
    /// rebuild starts.
    /// </summary>
    private IEnumerator ienumerRightBagAllItem;
    /// <summary>
    /// Number of slots each side always shows, filled or empty; both rebuild loops run exactly this
    /// many times.
    /// </summary>
    private int bagMaxCount;
    private List<GoodsData> listAllXingHenGoodsData;//所有的星魂道具
    /// <summary>
    /// Current filter values per dropdown; -1 means no filter on that field.
    /// </summary>
    private int currentSelectXingZuoValue;
    private int currentSelectElementValue;
    private int currentSelectPinZhiValue;

    protected UIGrid m_ToggleGrid;
    protected UnityEngine.GameObject m_ToggleItemn;

    protected UIGrid m_LeftBagGrid;
    protected UIScrollView m_LeftContentPanel;
    protected List<UnityEngine.GameObject> listLeftBagAllItem;
    private IEnumerator ienumerLeftBagAllItem;

    protected UILabel m_CostValue;//预计可以回收的星辰砂数
    protected UISprite m_SellMoney;//星辰砂icon

    protected TMButton m_QuanBuHuiShouBtn;//全部回收

    /// <summary>
    /// Last total shown in m_CostValue, written only through _updateFenJieCostUI.
    /// </summary>
    private int fenJieCost;

    #endregion
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_XingHenFenJie;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    /// <summary>
    /// Marks the window full screen, closes an already open instance so it reopens fresh, then
    /// loads the prefab; OnUILoadFinish later runs initUI.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_XingHenFenJiePath);
        OpenForm();
    }

    /// <summary>
    /// Binds each dropdown button to its index and hides the button at index 2, so only two filters
    /// can be changed by the player. Each dropdown panel is filled with the VOs of its type, plus
    /// an "all" entry with value -1 inserted at the front, and clicking the panel's own collider
    /// closes it. The bag, toggle, cost and button references are looked up here, the currency
    /// sprite is set, and the recycle button is wired to OnBtnLvFenJieClick.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_XiaLaListSelectBtn = new UnityEngine.GameObject[n_XiaLaListSelectBtn.Length];
        for (int i = 0; i < m_XiaLaListSelectBtn.Length; i++)
        {
            m_XiaLaListSelectBtn[i] = GetGameObject(n_XiaLaListSelectBtn[i]);
            AldaRix.GameEngine.Logic.Global.SetParamOb(m_XiaLaListSelectBtn[i], i);
            UIEventListener.Get(m_XiaLaListSelectBtn[i]).onClick = onClickOpenXiaLaListPanel;
            if (i == 2)
            {
                m_XiaLaListSelectBtn[i].SetActive(false);
            }
        }
        m_selectItem = GetGameObject(n_selectItem);

        m_XiaLaListPanel = new UnityEngine.GameObject[n_XiaLaListPanel.Length];
        for (int i = 0; i < m_XiaLaListPanel.Length; i++)
        {
            m_XiaLaListPanel[i] = GetGameObject(n_XiaLaListPanel[i]);
            AldaRix.GameEngine.Logic.Global.SetParamOb(m_XiaLaListPanel[i], i);
            UIGrid grid = m_XiaLaListPanel[i].GetComponentInChildren<UIGrid>();
            var listAll = XingHenTabVO.GetListVoByType(XING_SHI_TAB_VO_TYPE[i]);
            XingHenTabVO vo = new XingHenTabVO();
            vo.Name = Localization.Get("STR_Common_All");
            vo.type = XING_SHI_TAB_VO_TYPE[i];
            vo.value = -1;
            listAll.Insert(0, vo);
            CreateXiaLaList(grid, listAll);
            UIEventListener.Get(m_XiaLaListPanel[i]).onClick = onClickCloseXiaLaListPanel;
        }


        m_RightBagGrid = GetGrid(n_RightBagGrid);
        m_BagItem = GetGameObject(n_BagItem);
        m_RightContentPanel = GetUIScrollView(n_RightContentPanel);
        listRightBagAllItem = new List<UnityEngine.GameObject>();

        m_ToggleGrid = GetGrid(n_ToggleGrid);
        m_ToggleItemn = GetGameObject(n_ToggleItemn);


        m_LeftBagGrid = GetGrid(n_LeftBagGrid);
        m_LeftContentPanel = GetUIScrollView(n_LeftContentPanel);
        listLeftBagAllItem = new List<UnityEngine.GameObject>();

        m_CostValue = GetLabel(n_CostValue);
        m_SellMoney = GetSprite(n_SellMoney);
        if (m_SellMoney != null)
        {
            m_SellMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName(AldaRix.GameEngine.CostType.GalaxyMoney);
            m_SellMoney.MakePixelPerfect();
        }

        m_QuanBuHuiShouBtn = GetTMButton(n_QuanBuHuiShouBtn);
        m_QuanBuHuiShouBtn.MouseLeftButtonUp = OnBtnLvFenJieClick;

    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Fills the window only after the prefab has loaded, because initUI needs the grids and
        // templates found in InitializeComponent.
        initUI();
    }

    private void initUI()
    {
        // Must be read before either side is shown, because both rebuild loops use it as their
        // slot count.
        bagMaxCount =  XingHenDataManager.GetXingHenBagMaxCout;

        // Resets every filter to -1 and sets every dropdown label to its "all" title before the
        // first right-side build reads the filters.
        _selectXiaLaUI(-1, -1, -1);

        // Working copy of the bag items; the move methods add to it and remove from it, and every
        // right-side refilter reads it.
        listAllXingHenGoodsData = XingHenDataManager.GetBagAllXingHenGoodsData(false, null);
        ShowRightBagAllItem(currentSelectXingZuoValue, currentSelectElementValue, currentSelectPinZhiValue);

        var pinZhiList = XingHenTabVO.GetAllPinZhiVo();
        if (pinZhiList != null)
        {
            for (int i = 0; i < pinZhiList.Count; i++)
            {
                // One toggle per quality VO; the VO is stored on the object so onClickPinZhiToggle
                // can read its value.
                UnityEngine.GameObject goToggleItem = NGUITools.AddChild(m_ToggleGrid.gameObject, m_ToggleItemn.gameObject);
                AldaRix.GameEngine.Logic.Global.SetParamOb(goToggleItem, pinZhiList[i]);
                UILabel uiLabel = goToggleItem.GetComponentInChildren<UILabel>();
                // NGUI colour markup: the quality colour wraps the name and [-] ends the colour.
                uiLabel.text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(pinZhiList[i].value), pinZhiList[i].Name);
                UIEventListener.Get(goToggleItem).onClick = onClickPinZhiToggle;
            }
        }

        // With no list passed, the left side is built as bagMaxCount empty slots.
        ShowLeftBagAllItem();

        _updateFenJieCostUI(0);
    }


    #region 下拉菜单,选择星座,元素,品质

    /// <summary>
    /// Sizes the panel's "bg" sprite to one row more than the entries, e.g. 5 VOs plus the inserted
    /// "all" entry give Count 6 and a height of 7 cellHeights; each item stores its VO for
    /// onClickSelectXiaLaItem.
    /// </summary>
    private void CreateXiaLaList(UIGrid grid, ListView<XingHenTabVO> listAll)
    {
        UISprite uiSprite = grid.transform.parent.Find("bg").GetComponent<UISprite>();
        uiSprite.height = (int)((listAll.Count + 1) * grid.cellHeight);

        for (int j = 0; j < listAll.Count; j++)
        {
            UnityEngine.GameObject go = NGUITools.AddChild(grid.gameObject, m_selectItem);
            go.GetComponentInChildren<UISprite>().width = uiSprite.width;
            go.GetComponent<UILabel>().text = listAll[j].Name;
            AldaRix.GameEngine.Logic.Global.SetParamOb(go, listAll[j]);
            UIEventListener.Get(go).onClick = onClickSelectXiaLaItem;
        }
    }

    /// <summary>
    /// Returns the dropdown index for a VO type, e.g. type 2 → index 1; an unknown type falls back
    /// to index 0.
    /// </summary>
    private int getXiaLaListBtnArrayIndex(int type)
    {
        for (int i = 0; i < XING_SHI_TAB_VO_TYPE.Length; i++)
        {
            if (XING_SHI_TAB_VO_TYPE[i] == type)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// The button's stored int is the dropdown index, set in InitializeComponent, so it selects the
    /// matching panel.
    /// </summary>
    private void onClickOpenXiaLaListPanel(UnityEngine.GameObject go)
    {
        int index = AldaRix.GameEngine.Logic.Global.GetParamOb<int>(go);

        m_XiaLaListPanel[index].SetActive(true);

        currentOpenXiaLaListPanel = m_XiaLaListPanel[index];

    }

    /// <summary>
    /// Panels carry the same index as their buttons, so a click on the open panel hides that panel.
    /// </summary>
    private void onClickCloseXiaLaListPanel(UnityEngine.GameObject go)
    {
        int index = AldaRix.GameEngine.Logic.Global.GetParamOb<int>(go);
        m_XiaLaListPanel[index].SetActive(false);
        currentOpenXiaLaListPanel = null;
    }


    /// <summary>
    /// Shows the chosen name on the dropdown button, or its "all" title when value is -1, and flips
    /// the button's sprite vertically while a real value is chosen. Only the filter matching
    /// vo.type changes, and the right side is rebuilt only when a filter value actually differs.
    /// </summary>
    private void onClickSelectXiaLaItem(UnityEngine.GameObject go)
    {
        XingHenTabVO vo = AldaRix.GameEngine.Logic.Global.GetParamOb<XingHenTabVO>(go);
        int xiaLaListIndex = getXiaLaListBtnArrayIndex(vo.type);
        UnityEngine.GameObject xiaLaListSelectBtnGo = m_XiaLaListSelectBtn[xiaLaListIndex];
        if (xiaLaListSelectBtnGo != null)
        {
            UILabel uiLabel = xiaLaListSelectBtnGo.GetComponentInChildren<UILabel>();
            if (uiLabel != null)
            {
                uiLabel.text = (vo.value != -1) ? vo.Name : SELECT_TITLE_NAME[xiaLaListIndex];
            }
            UISprite uiSprite = xiaLaListSelectBtnGo.GetComponentInChildren<UISprite>();
            if (uiSprite != null)
            {
                uiSprite.transform.localScale = new UnityEngine.Vector3(1, vo.value != -1 ? -1 : 1, 1);
            }
        }

        // Old values are kept so that picking the value already selected does not restart the
        // rebuild coroutine.
        int tmpXingZuoValue = currentSelectXingZuoValue;
        int tmpElementValue = currentSelectElementValue;
        int tmpPinZhiValue = currentSelectPinZhiValue;

        if (vo.type == 1)         //星座
        {
            currentSelectXingZuoValue = vo.value;
        }
        else if (vo.type == 2)     //元素
        {
            currentSelectElementValue = vo.value;
        }
        else if (vo.type == 3)    //品质
        {
            currentSelectPinZhiValue = vo.value;
        }
        if (tmpXingZuoValue != currentSelectXingZuoValue || tmpElementValue != currentSelectElementValue || tmpPinZhiValue != currentSelectPinZhiValue)
        {
            ShowRightBagAllItem(currentSelectXingZuoValue, currentSelectElementValue, currentSelectPinZhiValue);
        }

        // The open panel is hidden 0.2 seconds later instead of at once; the null check covers a
        // panel already closed by then.
        UIHelper.DelayInvoke(0.2f, (sender, e) =>
        {
            if (currentOpenXiaLaListPanel != null)
            {
                currentOpenXiaLaListPanel.SetActive(false);
            }
        }); 
    }

    #endregion

    /// <summary>
    /// Sets every dropdown button label and arrow from the first value, then stores all three
    /// values as the current filters. initUI calls it with -1 for each, which shows every
    /// SELECT_TITLE_NAME and leaves the arrows unflipped.
    /// </summary>
    private void _selectXiaLaUI(int xingZuoValue, int elementValue, int pinZhiValue)
    {
        for (int i = 0; i < m_XiaLaListSelectBtn.Length; i++)
        {
            UnityEngine.GameObject xiaLaListSelectBtnGo = m_XiaLaListSelectBtn[i];
            if (xiaLaListSelectBtnGo != null)
            {
                int xiaLaListArrayIndex = AldaRix.GameEngine.Logic.Global.GetParamOb<int>(xiaLaListSelectBtnGo);
                int type = XING_SHI_TAB_VO_TYPE[xiaLaListArrayIndex];
                var listAll = XingHenTabVO.GetListVoByType(type);

                string name = string.Empty;
                // -1 means no filter, so the button shows its "all" title instead of a VO name.
                if (xingZuoValue == -1)
                {
                    name = SELECT_TITLE_NAME[xiaLaListArrayIndex];
                }
                else
                {
                    XingHenTabVO vo = XingHenTabVO.GetListVoByTypeValue(type, xingZuoValue);
                    if (vo != null)
                    {
                        name = vo.Name;
                    }
                }
                UILabel uiLabel = xiaLaListSelectBtnGo.GetComponentInChildren<UILabel>();
                if (uiLabel != null)
                {
                    uiLabel.text = name;
                }
                UISprite uiSprite = xiaLaListSelectBtnGo.GetComponentInChildren<UISprite>();
                if (uiSprite != null)
                {
                    uiSprite.transform.localScale = new UnityEngine.Vector3(1, xingZuoValue != -1 ? -1 : 1, 1);
                }


            }
        }

        // Stored last; the label loop above only reads the first argument.
        currentSelectXingZuoValue = xingZuoValue;
        currentSelectElementValue = elementValue;
        currentSelectPinZhiValue = pinZhiValue;
    }

    #region  右侧背包

    /// <summary>
    /// Reuses the first inactive pooled slot, so after ReleaseRightAllBagItem the slots come back
    /// in list order; a new slot is cloned from m_BagItem only when all are active.
    /// </summary>
    private UnityEngine.GameObject getRightBagItem()
    {
        for (int i = 0; i < listRightBagAllItem.Count; i++)
        {
            if (!listRightBagAllItem[i].activeSelf)
            {
                listRightBagAllItem[i].SetActive(true);
                return listRightBagAllItem[i];
            }
        }

        UnityEngine.GameObject newItem = NGUITools.AddChild(m_RightBagGrid.gameObject, m_BagItem);
        // Lets a drag that starts on the slot scroll the right scroll view.
        UIDragScrollView uids = NGUITools.AddMissingComponent<UIDragScrollView>(newItem);
        if (uids != null)
        {
            uids.scrollView = m_RightContentPanel;
        }

        listRightBagAllItem.Add(newItem);
        return newItem;
    }

    /// <summary>
    /// Hides every slot without destroying it, so the next rebuild can reuse them by index.
    /// </summary>
    private void ReleaseRightAllBagItem()
    {
        if (listRightBagAllItem == null || listRightBagAllItem.Count == 0)
            return;
        for (int i = 0; i < listRightBagAllItem.Count; i++)
        {
            if (listRightBagAllItem[i].activeSelf)
            {
                listRightBagAllItem[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示右侧背包
    /// </summary>
    /// <param name="xingZuoType">星座类型</param>
    /// <param name="elementType">元素</param>
    /// <param name="pinZhiType">品质</param>
    private void ShowRightBagAllItem(int xingZuoType, int elementType, int pinZhiType)
    {
        // Any unfinished rebuild is cancelled first, so two coroutines never fill the same slots
        // at once.
        stopUpdateRightBagAllItemCoroutine();

        ienumerRightBagAllItem =  updateRightBagAllItem(xingZuoType, elementType, pinZhiType);
        // The coroutine runs on MainGame._current, not on this window, which is why the enumerator
        // is kept for stopping.
        MainGame._current.StartCoroutine(ienumerRightBagAllItem);

    }

    private void stopUpdateRightBagAllItemCoroutine()
    {
        if(ienumerRightBagAllItem != null)
        {
            MainGame._current.StopCoroutine(ienumerRightBagAllItem);
            ienumerRightBagAllItem = null;
        }
    }


	/// <summary>
	/// Filters and sorts listAllXingHenGoodsData, hides all slots, then fills bagMaxCount slots in
	/// order, the first ones with items and the rest empty. It yields a frame after every tenth
	/// slot only while new slots have to be created; a rebuild that fits in the existing pool
	/// finishes in one frame.
	/// </summary>
	private IEnumerator updateRightBagAllItem(int xingZuoType, int elementType, int pinZhiType)
    {

        // Uses the working list, so items already moved to the left side never show up on the
        // right.
        List<GoodsData> _listAllGoodsData = XingHenDataManager.GetXingHenGoodsDataListByType(xingZuoType, elementType, pinZhiType, listAllXingHenGoodsData, XingHenSortMode.XingHenBag);

        // True on the first build (no items, no slots) or when there are more items than pooled
        // slots. E.g. bagMaxCount 50 on the first build: yields after slots 0, 10, 20, 30 and 40,
        // spreading the work over six frames.
        bool isCoroutine = (_listAllGoodsData.Count <= 0 && listRightBagAllItem.Count <= 0) || _listAllGoodsData.Count > listRightBagAllItem.Count;


        ReleaseRightAllBagItem();

        for (int i = 0; i < bagMaxCount; i++)
        {
            UnityEngine.GameObject goItem = getRightBagItem();
            // Names follow the slot index, so a reused slot is renamed to its new position.
            goItem.name = "XX_" + i;

            GoodsData _goodsData = null;
            if (_listAllGoodsData != null && i < _listAllGoodsData.Count)
            {
                _goodsData = _listAllGoodsData[i];
            }
            updateRightBagItem(goItem, _goodsData);

            if (isCoroutine && i % 10 == 0)
            {
                // Asks the grid to lay out the slots added so far before yielding, so the partial
                // list is visible.
                m_RightBagGrid.repositionNow = true;
                if(i == 0)
                {
                    // The scroll reset is delayed, presumably so the reposition requested above
                    // can apply first.
                    UIHelper.DelayInvoke(0.1f, (sender, e) => { m_RightContentPanel.ResetPosition(); });
                }
                yield return null;
            }

        }

        // A final reposition and a delayed scroll reset run whether the loop yielded or not.
        m_RightBagGrid.repositionNow = true;
        UIHelper.DelayInvoke(0.2f, (sender, e) => { m_RightContentPanel.ResetPosition(); });

    }

    /// <summary>
    /// Fills or clears one right slot. An empty slot keeps its own collider on, and a filled slot
    /// turns it off so clicks reach the icon. An existing icon is reused; a new one is taken from
    /// GetGoodsIcon and placed under "GoodsIconPoint".
    /// </summary>
    private void updateRightBagItem(UnityEngine.GameObject go, GoodsData goodsData)
    {
        if (go == null)
        {
            return;
        }

        UnityEngine.Transform iconPoint = go.transform.Find("GoodsIconPoint");
        GoodsIcon goodsIcon = go.GetComponentInChildren<GoodsIcon>();

        UnityEngine.BoxCollider boxCollider = go.GetComponent<UnityEngine.BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.enabled = (goodsData == null);
        }
        if (goodsData == null)
        {
            if (goodsIcon != null)
            {
                goodsIcon.goodsData = null;
                // Clearing goodsData first, then returning the icon through the overridden
                // ReleaseGoodIcons.
                ReleaseGoodIcons(goodsIcon);
            }
        }
        else
        {
            if (goodsIcon == null)
            {
                goodsIcon = GetGoodsIcon();
                goodsIcon.SetIconParent(iconPoint);
            }
            goodsIcon.goodsData = goodsData;
            goodsIcon.OnMouseButtonUp = onClickRightBagXingShiIcon;
            goodsIcon.OnLongPress = onLongPressRightBagXingShiIcon;
            // Keeps a long press from also running the click, which would move the item; the
            // ReleaseGoodIcons overrides set this back to true.
            goodsIcon.LongPressDefaultIsRunClickAction = false;
        }
    }

    #region 右侧背包事件

    /// <summary>
    /// A single click moves the item to the left side; the total is refreshed afterwards, because
    /// the move only changes slot contents.
    /// </summary>
    private void onClickRightBagXingShiIcon(UnityEngine.GameObject go)
    {
        rightGoodsIconMoveToLeftBag(go);

        UpdateFenJieCostUI();
    }

    /// <summary>
    /// Clears the right slot that holds the icon, places the item in the first empty left slot, and
    /// drops it from the working list.
    /// </summary>
    private void rightGoodsIconMoveToLeftBag(UnityEngine.GameObject goodsIconGo)
    {
        if (goodsIconGo == null)
        {
            return;
        }

        GoodsIcon goodsIcon = goodsIconGo.GetComponent<GoodsIcon>();
        if (goodsIcon == null)
        {
            return;
        }

        GoodsData goodsData = goodsIcon.goodsData;
        // Goes up from the icon to its slot: the icon sits under "GoodsIconPoint", which sits
        // under the slot.
        UnityEngine.GameObject iconGo = goodsIcon.transform.parent.parent.gameObject;

        // goodsData was read beforehand, because clearing the slot sets the icon's goodsData to
        // null.
        updateRightBagItem(iconGo, null);

        updateLeftBagItem(getLeftEmptyGoodsIconGoItem(), goodsData);

        //添加到左侧Grid 需要从listAllXingHenGoodsData移除 这样在重新vo右侧背包哪些星魂时 由于listAllXingHenGoodsData不包含  右侧不显示
        if (listAllXingHenGoodsData.Contains(goodsData))
        {
            listAllXingHenGoodsData.Remove(goodsData);
        }
    }

    /// <summary>
    /// Shows the item tip for the icon's goodsData; returns quietly when the pressed object has no
    /// GoodsIcon.
    /// </summary>
    private void onLongPressRightBagXingShiIcon(UnityEngine.GameObject go)
    {
        GoodsIcon goodsIcon = go.GetComponent<GoodsIcon>();
        if (goodsIcon == null)
        {
            return;
        }
        TMTools.ShowTip(goodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData, true, null, true, true);
    }

    /// <summary>
    /// Returns the first pooled right slot with no GoodsIcon among its children, or null when the
    /// pool is empty or every slot holds an icon.
    /// </summary>
    private UnityEngine.GameObject getRightEmptyGoodsIconGoItem()
    {
        if (listRightBagAllItem.Count <= 0)
        {
            return null;
        }

        for (int i = 0; i < listRightBagAllItem.Count; i++)
        {
            GoodsIcon goodsIcon = listRightBagAllItem[i].GetComponentInChildren<GoodsIcon>();
            if (goodsIcon == null)
            {
                return listRightBagAllItem[i];
            }
        }

        return null;
    }


    #endregion

    #endregion


    #region 品质选择

    /// <summary>
    /// The state of the toggle is the enabled flag of its "duiGou" sprite. Turning it on moves
    /// every displayed right item of that quality to the left; turning it off moves every left item
    /// of that quality back.
    /// </summary>
    private void onClickPinZhiToggle(UnityEngine.GameObject go)
    {
        XingHenTabVO vo = AldaRix.GameEngine.Logic.Global.GetParamOb<XingHenTabVO>(go);
        bool isSelect = getPinZhiToggleIsSelect(go);
        bool expIsSelect = !isSelect;
        selectPinZhiToggleUI(go, expIsSelect);
        if (expIsSelect)
        {
            //将右侧背包满足此品质的星魂移动到左侧背包
            moveRightBagItemToLeftBagByPinZhi(vo.value);
        }
        else
        {
            //将左侧背包满足此品质的星魂移动到右侧背包
            moveLeftBagItemToRightBagByPinZhi(vo.value);
        }

        UpdateFenJieCostUI();
    }


    
    /// <summary>
    /// Only items that currently sit in right slots are checked, so items hidden by a dropdown
    /// filter stay where they are.
    /// </summary>
    private void moveRightBagItemToLeftBagByPinZhi(int pinZhiValue)
    {
        for (int i = 0; i < listRightBagAllItem.Count; i++)
        {
            UnityEngine.GameObject go = listRightBagAllItem[i];
            if (go == null)
                continue;

            GoodsIcon goodsIcon = go.GetComponentInChildren<GoodsIcon>();
            if (goodsIcon == null)
                continue;

            GoodsData goodsData = goodsIcon.goodsData;
            if (goodsData == null)
                continue;

            int goodsQuality = GoodVOLogic.GetGoodsQuality(goodsData.GoodsID);
            if (pinZhiValue == goodsQuality)
            {
                rightGoodsIconMoveToLeftBag(goodsIcon.gameObject);
            }
        }
    }

    /// <summary>
    /// Each match goes through leftGoodsIconMoveToRightBag, so it also returns to the working list
    /// even when the current filters keep it off screen.
    /// </summary>
    private void moveLeftBagItemToRightBagByPinZhi(int pinZhiValue)
    {
        for (int i = 0; i < listLeftBagAllItem.Count; i++)
        {
            UnityEngine.GameObject go = listLeftBagAllItem[i];
            if (go == null)
                continue;

            GoodsIcon goodsIcon = go.GetComponentInChildren<GoodsIcon>();
            if (goodsIcon == null)
                continue;

            GoodsData goodsData = goodsIcon.goodsData;
            if (goodsData == null)
                continue;

            int goodsQuality = GoodVOLogic.GetGoodsQuality(goodsData.GoodsID);
            if (pinZhiValue == goodsQuality)
            {
                leftGoodsIconMoveToRightBag(goodsIcon.gameObject);
            }
        }
    }

    private void selectPinZhiToggleUI(UnityEngine.GameObject go, bool isSelect)
    {
        UISprite toggleBackSprite = go.transform.Find("duiGou").GetComponent<UISprite>();
        toggleBackSprite.enabled = isSelect;
    }

    private bool getPinZhiToggleIsSelect(UnityEngine.GameObject go)
    {
        UISprite toggleBackSprite = go.transform.Find("duiGou").GetComponent<UISprite>();
        return toggleBackSprite.enabled;
    }

    #endregion

    #region 左侧背包

    /// <summary>
    /// Same pooling as getRightBagItem, for the left grid and scroll view.
    /// </summary>
    private UnityEngine.GameObject getLeftBagItem()
    {
        for (int i = 0; i < listLeftBagAllItem.Count; i++)
        {
            if (!listLeftBagAllItem[i].activeSelf)
            {
                listLeftBagAllItem[i].SetActive(true);
                return listLeftBagAllItem[i];
            }
        }

        UnityEngine.GameObject newItem = NGUITools.AddChild(m_LeftBagGrid.gameObject, m_BagItem);
        UIDragScrollView uids = NGUITools.AddMissingComponent<UIDragScrollView>(newItem);
        if (uids != null)
        {
            uids.scrollView = m_LeftContentPanel;
        }
        listLeftBagAllItem.Add(newItem);
        return newItem;
    }

    /// <summary>
    /// Hides every left slot so they can be reused in order.
    /// </summary>
    private void ReleaseLeftAllBagItem()
    {
        if (listLeftBagAllItem == null || listLeftBagAllItem.Count == 0)
            return;
        for (int i = 0; i < listLeftBagAllItem.Count; i++)
        {
            if (listLeftBagAllItem[i].activeSelf)
            {
                listLeftBagAllItem[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Cancels any running left rebuild, then starts one on MainGame._current; a null list gives
    /// bagMaxCount empty slots.
    /// </summary>
    private void ShowLeftBagAllItem(List<GoodsData> _listAllGoodsData = null)
    {
        stopUpdateLeftBagAllItemCoroutine();
        ienumerLeftBagAllItem = updateLeftBagAllItem(_listAllGoodsData);
        MainGame._current.StartCoroutine(ienumerLeftBagAllItem);
    }

    private void stopUpdateLeftBagAllItemCoroutine()
    {
        if (ienumerLeftBagAllItem != null)
        {
            MainGame._current.StopCoroutine(ienumerLeftBagAllItem);
            ienumerLeftBagAllItem = null;
        }
    }

    /// <summary>
    /// Same fill loop as updateRightBagAllItem, except that the list is passed in and may be null.
    /// It yields every ten slots only on the first build or when the list outgrows the pool.
    /// </summary>
    private IEnumerator updateLeftBagAllItem(List<GoodsData> _listAllGoodsData)
    {
        // A null or empty list counts as zero items; e.g. the first call from initUI, with no
        // slots yet, yields while creating the empty slots.
        bool isCoroutine = ((_listAllGoodsData == null || _listAllGoodsData.Count <= 0) && (listLeftBagAllItem.Count <= 0)) || (_listAllGoodsData != null && _listAllGoodsData.Count > listLeftBagAllItem.Count);
        ReleaseLeftAllBagItem();

        for (int i = 0; i < bagMaxCount; i++)
        {
            UnityEngine.GameObject goItem = getLeftBagItem();
            goItem.name = "XX_" + i;

            GoodsData _goodsData = null;
            if (_listAllGoodsData != null && i < _listAllGoodsData.Count)
            {
                _goodsData = _listAllGoodsData[i];
            }
            updateLeftBagItem(goItem, _goodsData);
            if (isCoroutine && i % 10 == 0)
            {
                m_LeftBagGrid.repositionNow = true;

                if(i == 0)
                {
                    UIHelper.DelayInvoke(0.1f, (sender, e) => { m_LeftContentPanel.ResetPosition(); });
                }
                yield return null;
            }
        }

        m_LeftBagGrid.repositionNow = true;

        UIHelper.DelayInvoke(0.2f, (sender, e) => { m_LeftContentPanel.ResetPosition(); });
    }

    /// <summary>
    /// Fills or clears one left slot the same way updateRightBagItem does, but wires the icon to
    /// the left-side handlers.
    /// </summary>
    private void updateLeftBagItem(UnityEngine.GameObject go, GoodsData goodsData)
    {
        UnityEngine.Transform iconPoint = go.transform.Find("GoodsIconPoint");
        GoodsIcon goodsIcon = go.GetComponentInChildren<GoodsIcon>();

        UnityEngine.BoxCollider boxCollider = go.GetComponent<UnityEngine.BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.enabled = (goodsData == null);
        }
        if (goodsData == null)
        {
            if (goodsIcon != null)
            {
                goodsIcon.goodsData = null;
                ReleaseGoodIcons(goodsIcon);
            }
        }
        else
        {
            if (goodsIcon == null)
            {
                goodsIcon = GetGoodsIcon();
                goodsIcon.SetIconParent(iconPoint);
            }
            goodsIcon.goodsData = goodsData;
            goodsIcon.OnMouseButtonUp = onClickLeftBagXingShiIcon;
            goodsIcon.OnLongPress = onLongPressLeftBagXingShiIcon;
            goodsIcon.LongPressDefaultIsRunClickAction = false;
        }

    }

    #region 背包事件


    /// <summary>
    /// A single click sends the item back to the right side, then refreshes the total.
    /// </summary>
    private void onClickLeftBagXingShiIcon(UnityEngine.GameObject go)
    {
        leftGoodsIconMoveToRightBag(go);
        UpdateFenJieCostUI();
    }

    /// <summary>
    /// Clears the left slot, shows the item on the right only if it passes the current filters, and
    /// always adds it back to the working list so a later refilter can show it.
    /// </summary>
    private void leftGoodsIconMoveToRightBag(UnityEngine.GameObject goodsIconGo)
    {
        if (goodsIconGo == null)
        {
            return;
        }

        GoodsIcon goodsIcon = goodsIconGo.GetComponent<GoodsIcon>();
        if (goodsIcon == null)
        {
            return;
        }

        GoodsData goodsData = goodsIcon.goodsData;

        // The icon's grandparent is its slot, as on the right side.
        UnityEngine.GameObject iconGo = goodsIcon.transform.parent.parent.gameObject; 
        updateLeftBagItem(iconGo, null);

        // An item that fails the filters stays hidden on the right until a filter change rebuilds
        // that side.
        if (leftGoodsMoveToRightIsNeedShow(goodsData))
        {
            updateRightBagItem(getRightEmptyGoodsIconGoItem(), goodsData);
        }

        // The Contains check keeps the working list free of duplicates.
        if (!listAllXingHenGoodsData.Contains(goodsData))
        {
            listAllXingHenGoodsData.Add(goodsData);
        }
    }

    /// <summary>
    /// 星魂移至右侧背包后 是否展示 （受左侧右侧段3个下拉  星座 元素 品质  影响）
    /// </summary>
    /// <returns></returns>
    private bool leftGoodsMoveToRightIsNeedShow(GoodsData _goodsData)
    {
        // Decides whether a returning item passes the current filters. Config entries must exist
        // in both GoodVO and XingHenJiChuVO (missing ones are logged and rejected), the category
        // must be 600, and each filter that is not -1 must equal CaoWei, YuanSu or GoodsQuality
        // respectively.
        if(_goodsData == null)
        {
            return false;
        }

        int goodsId = _goodsData.GoodsID;
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        var jichuVO = ConfigVO<XingHenJiChuVO>.Instance.GetData(goodsId);
        if (goodVO == null || jichuVO == null)
        {
            UnityEngine.Debug.LogError("goodVO == null || jichuVO == null  goodsId:" + goodsId);
            return false;
        }
        int subCategoty = goodVO.Categoriy;
        if (subCategoty != 600)
        {
            return false;
        }

        int _prefixValue = jichuVO.CaoWei;
        if (currentSelectXingZuoValue != -1 && currentSelectXingZuoValue != _prefixValue)
        {
            return false;
        }

        int _suffixValue = jichuVO.YuanSu;
        if (currentSelectElementValue != -1 && currentSelectElementValue != _suffixValue)
        {
            return false;
        }

        int _goodsQuality = goodVO.GoodsQuality;
        if (currentSelectPinZhiValue != -1 && _goodsQuality != currentSelectPinZhiValue)
        {
            return false;
        }

        return true;
    }




    /// <summary>
    /// Returns the first pooled left slot with no GoodsIcon child, or null when there is none;
    /// callers pass the result straight to updateLeftBagItem.
    /// </summary>
    private UnityEngine.GameObject getLeftEmptyGoodsIconGoItem()
    {
        if (listLeftBagAllItem.Count <= 0)
        {
            return null;
        }

        for (int i = 0; i < listLeftBagAllItem.Count; i++)
        {
            GoodsIcon goodsIcon = listLeftBagAllItem[i].GetComponentInChildren<GoodsIcon>();
            if (goodsIcon == null)
            {
                return listLeftBagAllItem[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Shows the item tip on long press for left icons, the same as on the right side.
    /// </summary>
    private void onLongPressLeftBagXingShiIcon(UnityEngine.GameObject go)
    {
        GoodsIcon goodsIcon = go.GetComponent<GoodsIcon>();
        if (goodsIcon == null)
        {
            return;
        }
        TMTools.ShowTip(goodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData, true, null, true, true);
    }


    /// <summary>
    /// Collects the database Id of each item on the left side, in slot order. Returns null, not an
    /// empty list, when no slot holds an item, and OnBtnLvFenJieClick relies on that.
    /// </summary>
    private List<long> getFenJieGoodsData()
    {
        List<long> listDBIds = null;
        if (listLeftBagAllItem.Count > 0)
        {
            for (int i = 0; i < listLeftBagAllItem.Count; i++)
            {
                UnityEngine.GameObject go = listLeftBagAllItem[i];
                if (go == null)
                    continue;

                GoodsIcon goodsIcon = go.GetComponentInChildren<GoodsIcon>();
                if (goodsIcon == null)
                    continue;

                GoodsData goodsData = goodsIcon.goodsData;
                if (goodsData == null)
                    continue;
                if (listDBIds == null)
                {
                    listDBIds = new List<long>();
                }
                listDBIds.Add(goodsData.Id);
            }
        }
        return listDBIds;
    }

    /// <summary>
    /// True as soon as any left item has the given quality value; false when the pool is empty or
    /// nothing matches.
    /// </summary>
    private bool getFenJieGoodsIsHaveQuaGoodsData(int _goodsQuality)
    {
        if (listLeftBagAllItem.Count <= 0)
        {
            return false;
        }

        for (int i = 0; i < listLeftBagAllItem.Count; i++)
        {
            UnityEngine.GameObject go = listLeftBagAllItem[i];
            if (go == null)
                continue;

            GoodsIcon goodsIcon = go.GetComponentInChildren<GoodsIcon>();
            if (goodsIcon == null)
                continue;

            GoodsData goodsData = goodsIcon.goodsData;
            if (goodsData == null)
                continue;
            int goodsQuality = GoodVOLogic.GetGoodsQuality(goodsData.GoodsID);
            if (goodsQuality == _goodsQuality)
            {
                return true;
            }

        }
        return false;
    }

    #endregion
    #endregion


    #region 分解


    /// <summary>
    /// Sends the left side's ids for recycling. If nothing is selected, a hint is shown instead. If
    /// any selected item has quality value 4, the request is sent only from the message box
    /// callback, once the player confirms.
    /// </summary>
    private void OnBtnLvFenJieClick(UnityEngine.GameObject go)
    {
        List<long> listFenJieGoodsId = getFenJieGoodsData();
        // The null test is what catches an empty selection, because getFenJieGoodsData never
        // returns an empty list.
        if (listFenJieGoodsId == null || listFenJieGoodsId.Count < 0)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_QINGXIANXUANZEYAOFEN486"));//请先选择你要分解的星魂！
            return;
        }

        if(getFenJieGoodsIsHaveQuaGoodsData(4))
        {
            // The lambda captures the id list collected now, so the request holds the ids that
            // were selected when the button was clicked.
            TMUITool.MessageBox(Localization.Get("STR_DANGQIANYOUCHENGSEXING487"), (UnityEngine.GameObject go0) => { XingHenDataManager.RequestGalaxyRecycle(listFenJieGoodsId); });//当前有橙色星魂，确认分解？

            return;
        }

        XingHenDataManager.RequestGalaxyRecycle(listFenJieGoodsId);
    }


    #endregion

     /// <summary>
     /// 处理服务器返回的星魂分解
     /// </summary>
     /// <param name="dbids">星魂数据id</param>
    private void _handlerGalaxyRecycleUI(long dbids)
    {
        // Clears the first left slot whose item Id matches, then stops; the item was already
        // removed from the working list when it moved left, so it does not return to the right
        // side.
        for (int i = 0; i < listLeftBagAllItem.Count; i++)
        {
            UnityEngine.GameObject go = listLeftBagAllItem[i];
            if (go == null)
                continue;

            GoodsIcon goodsIcon = go.GetComponentInChildren<GoodsIcon>();
            if (goodsIcon == null)
                continue;

            GoodsData goodsData = goodsIcon.goodsData;
            if (goodsData == null)
                continue;

            if (goodsData.Id == dbids)
            {
                updateLeftBagItem(go, null);
                return;
            }
        }
    }

    /// <summary>
    /// Clears the left slot of each returned id, then recomputes the total once for the whole
    /// batch; a null or empty list changes nothing.
    /// </summary>
    private void _handlerGalaxyRecycleUI(List<long> dbids)
    {
        if (dbids == null || dbids.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < dbids.Count; i++)
        {
            _handlerGalaxyRecycleUI(dbids[i]);
        }
        UpdateFenJieCostUI();
    }

    /// <summary>
    /// 处理服务器返回的星魂分解 界面
    /// </summary>
    /// <param name="dbids">星魂数据id</param>
    public static void HandlerGalaxyRecycleUI(List<long> dbids)
    {
        E_UIWindows_Type windowType = E_UIWindows_Type.E_UIWindows_XingHenFenJie;
        // Finds the window instance through the UI frame and passes the reply on only while it is
        // open.
        XingHenFenJieUILogic uiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)windowType) as XingHenFenJieUILogic;
        if (uiLogic != null && uiLogic.isOpen())
        {
            uiLogic._handlerGalaxyRecycleUI(dbids);
        }
    }

    /// <summary>
    /// The only writer of fenJieCost; it also shows the value as plain text.
    /// </summary>
    private void _updateFenJieCostUI(int _fenJieCost)
    {
        fenJieCost = _fenJieCost;
        if (m_CostValue != null)
        {
            m_CostValue.text = string.Format("{0}", fenJieCost);
        }
    }


    /// <summary>
    /// Adds up GetRecoveryXingChenShaSize over every filled left slot, using the item's GoodsID,
    /// Forge_level and quality; with no items, the total is 0.
    /// </summary>
    private void UpdateFenJieCostUI()
    {
       
        int totalCost = 0;
        if (listLeftBagAllItem.Count > 0)
        {
            for (int i = 0; i < listLeftBagAllItem.Count; i++)
            {
                UnityEngine.GameObject go = listLeftBagAllItem[i];
                if (go == null)
                    continue;

                GoodsIcon goodsIcon = go.GetComponentInChildren<GoodsIcon>();
                if (goodsIcon == null)
                    continue;

                GoodsData goodsData = goodsIcon.goodsData;
                if (goodsData == null)
                    continue;
                int goodsQuality = GoodVOLogic.GetGoodsQuality(goodsData.GoodsID);
                totalCost += XingHenDataManager.GetRecoveryXingChenShaSize(goodsData.GoodsID, goodsData.Forge_level, goodsQuality);
            }
        }
        _updateFenJieCostUI(totalCost);
    }


    /// <summary>
    /// Opens the window through TMUITool.UI, unless no instance is registered or it is already
    /// open.
    /// </summary>
    public static void ShowXingHenFenJieUI()
    {
        E_UIWindows_Type windowType = E_UIWindows_Type.E_UIWindows_XingHenFenJie;
        XingHenFenJieUILogic uiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)windowType) as XingHenFenJieUILogic;
        if (uiLogic == null || uiLogic.isOpen())
            return;

        TMUITool.UI(windowType);
    }



    /// <summary>
    /// Restores LongPressDefaultIsRunClickAction to true, which updateLeftBagItem and
    /// updateRightBagItem set to false, before passing the icon to the base release; a null icon is
    /// ignored.
    /// </summary>
    protected override void ReleaseGoodIcons(GoodsIcon icon)
    {
        if (icon == null)
            return;
        icon.LongPressDefaultIsRunClickAction = true;
        base.ReleaseGoodIcons(icon);
    }

    /// <summary>
    /// Restores the same flag on every managed icon, when ManagerGoodsIcon is set, before the base
    /// class releases them all.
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
                    icon.LongPressDefaultIsRunClickAction = true;
                }
            }
        }
        base.ReleaseGoodIcons();
    }

    /// <summary>
    /// Returns when the window is not open, so base.Close runs only for an open window.
    /// </summary>
    public override void Close()
    {
        if (!m_bIsOpen)
            return;
        base.Close();
    }
}
