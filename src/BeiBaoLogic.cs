/*
 * Drives an item-grid panel shared by several BaoGuoMode values. It picks the goods list for the
 * current mode and CurIndex, lays a GoodsIcon per item into m_BagTable, and fills the remaining
 * cells with background or locked cells up to the mode's maximum. showDict, showGoodsData and
 * backSpriteDict are all keyed by cell position and tie each cell to its icon, data and
 * background. Button handlers send requests to the server, and the static isLock flag holds back
 * repeats until Update clears it. Open loads the layout, InitializeComponent binds widgets, and
 * RefreshGoods rebuilds the grid through a coroutine.
 */
using System;
using UnityEngine;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using Server;
using AldaRix.GameEngine;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.GameFramework;

/// <summary>
/// Overrides SelroRel's Update, Open, Close and load hooks. Instance is set only in OnUILoadFinish
/// and cleared in Close, so static callers must check it for null.
/// </summary>
public class BeiBaoLogic : SelroRel
{
    /// <summary>
    /// Goods shown at each cell position. A null value marks a cell that exists but is empty, and
    /// GetFirstPos treats a null value and a missing key alike as free.
    /// </summary>
    protected DictionaryView<int, GoodsData> showGoodsData = new DictionaryView<int, GoodsData>();
    /// <summary>
    /// GoodsIcon objects by cell position, reused across refreshes. AddGoodIcon creates an entry
    /// only when none exists, and ClearGoodIconCacahe removes entries in the locked range.
    /// </summary>
    protected DictionaryView<int, GameObject> showDict = new DictionaryView<int, GameObject>();
    /// <summary>
    /// Background or locked cell sprites by cell position, made by GetNewBackgroundSprite.
    /// AddGoodIcon hides the one under a filled cell.
    /// </summary>
    protected DictionaryView<int, GameObject> backSpriteDict = new DictionaryView<int, GameObject>();
    /// <summary>
    /// Set by ShowPetBtn and read by the recover button handler to choose between the Pet and
    /// ShiPin paths; any other value makes that handler do nothing.
    /// </summary>
    private NewDragonUILogic.BaoType mBaoZangType = NewDragonUILogic.BaoType.EquipItem;
    /// <summary>
    /// Interval in seconds at which Update clears isLock. The timer is not restarted when a handler
    /// sets the lock, so a lock can last from almost zero up to this long.
    /// </summary>
    private float delta_Btn_Click = 0.6f;

    static BeiBaoLogic()
    {
    }

    /// <summary>
    /// Assigned in OnUILoadFinish and reset to null in Close; OnClickDisableGrid goes through it to
    /// show the open-grid window.
    /// </summary>
    public static BeiBaoLogic Instance = null;
    /// <summary>
    /// Names of child widgets looked up in InitializeComponent. The OpenGrid_Btn and
    /// LblOpeningGrids names are searched under m_OpenGrid, and the rest across the whole panel.
    /// </summary>
    private const string OpenGrid_Btn_NO = "OpenGrid_Btn_NO";
    private const string OpenGrid_Btn_OK = "OpenGrid_Btn_OK";
    private const string OpenGrid_Btn_Close = "OpenGrid_Btn_Close";
    private const string LblOpeningGridsCount = "LblOpeningGridsCount";
    private const string LblOpeningGridsTime = "LblOpeningGridsTime";
    private const string LblOpeningGridsCost = "LblOpeningGridsCost";
    private const string Btn_PetRecover = "Btn_PetRecover"; //灵兽回收

    protected const string BagTable = "BagTable";
    protected const string capGrid = "capGrid";
    protected const string BagScrollView = "BagScrollView";
    private const string BtnZhengLi = "BtnZhengLi";
    private const string Btn_ClearUp = "Btn_ClearUp";
    private const string Btn_GetAward = "Btn_GetAward";
    private const string SelectSprite = "SelectSprite";
    private const string SelectClearUpSprite = "SelectClearUpSprite";
    protected const string OpenGridTime = "OpenGridTime";
    protected const string OpenGrid = "OpenGrid";
    protected const string PropertyBtn = "PropertyBtn";
    private const string capBar = "capBar";
    private const string titleBar = "titleBar";
    private const string titleLabel = "titleLabel";
    private const string CoolDownCD = "CoolDownCD";
    private const string MaskImage = "MaskImage";
    /// <summary>
    /// Sprite names for a tab's Icon in ChangePropertyBtn: the locked tab, the selected tab and an
    /// open tab that is not selected.
    /// </summary>
    private const string BAR_LOCK = "Suo_Black";
    private const string BAR_SELECT = "CangKu_Light";
    private const string BAR_NORMAL = "CangKu_Black";

    //========================================================//

    private TMButton m_OpenGrid_Btn_NO;
    private TMButton m_OpenGrid_Btn_OK;
    private TMButton m_OpenGrid_Btn_Close;
    private UILabel m_LblOpeningGridsCount;
    private UILabel m_LblOpeningGridsTime;
    private UILabel m_LblOpeningGridsCost;
    protected GameObject m_Left;

    private TMButton m_Btn_PetRecover;		//灵兽回收

    /// <summary>
    /// Cell grid. Its cellWidth, cellHeight and maxPerLine are used to compute cell positions by
    /// hand in ShowBagGridItem, AddStandPosIcon and AddBackpackGoods.
    /// </summary>
    protected UIGrid m_BagTable;
    /// <summary>
    /// Tab bar. Child 0 is the portable bag, and later children are bag tabs built by
    /// InitCangKuBar.
    /// </summary>
    protected UIGrid m_capGrid;
    protected UIScrollView m_BagScrollView;
    private TMButton m_Btn_ClearUp;		//清理背包
    private TMButton m_Btn_GetAward;
    private TMButton m_BtnZhengLi;			//全部整理
    private GameObject m_SelectSprite;	//全部整理选中图片
    private GameObject m_SelectClearUpSprite;	//背包整理选中图片
    /// <summary>
    /// A single countdown label that AddUnuseGoodIcon reparents onto the cell being opened next.
    /// </summary>
    protected UILabel m_OpenGridTime;
    /// <summary>
    /// Confirm window for opening grids. Its buttons and labels are looked up under it, and
    /// ShowExtWindow fills it in.
    /// </summary>
    protected GameObject m_OpenGrid;
    /// <summary>
    /// Template that InitCangKuBar clones for each tab it must add.
    /// </summary>
    protected GameObject m_PropertyBtn;
    private GameObject m_capBar;
    private GameObject m_titleBar;
    private UILabel m_titleLabel;
    private UILabel m_CoolDownCD;	// 冷却cd
    private UISprite m_MaskImage;	// 冷却图片

	//===========================
    public NewBackpackUILogic backpack = null;
    /// <summary>
    /// Number of grids the user asked to open. OnClickDisableGrid sets it from the clicked locked
    /// cell; ShowExtWindow, HandleBtn_OpenGrids_OK and Handle_C2S_OpenGird read it.
    /// </summary>
    private int wantToAddGridsNum;
    /// <summary>
    /// Selects the goods source, the maximum and open cell counts, which buttons show, and whether
    /// Update runs the open-grid countdown.
    /// </summary>
    private BaoGuoMode baoMode = BaoGuoMode.BackPack;
    /// <summary>
    /// Set by the sort button and cleared at the end of RefreshGoods. While it is set, further sort
    /// clicks are ignored.
    /// </summary>
    private bool isZhengLi = false; // 是否整理
    /// <summary>
    /// Static bag ID of the last sort, tab or unlock request sent from this panel; Close resets it
    /// to 0.
    /// </summary>
    public static int selectIndex = 0;
    /// <summary>
    /// Static, so it is shared with the static MoveGoodsToNewCangKu and with any other instance.
    /// Update's timer and Close clear it.
    /// </summary>
    public static bool isLock = false; 
    /// <summary>
    /// Static ID of the bag shown. 0 selects the portable bag; any other value is a BagSystemVO ID,
    /// since ChangeTab stores vo.ID rather than the tab index.
    /// </summary>
    public static int CurIndex = 0;
    private float deltaTimer = 0.0f;
    //================== 整理CD ==================//
    public bool IsHouseBathDeal = true; //导入物清理
    /// <summary>
    /// Sort cooldown length in seconds, read from the CangKuTime system parameter on load; it stays
    /// at -1 until then. ZhengLiCD divides by it to get the mask fill.
    /// </summary>
    protected float CdTime = -1f; // cd时间
    /// <summary>
    /// Background sprite prefab, loaded on first use by GetNewBackgroundSprite and reused
    /// afterwards.
    /// </summary>
    private GameObject CacheResouce = null;
    /// <summary>
    /// The ShowBagGridItem fill that is running. RefreshGoods stops it before starting a new one,
    /// so an older fill does not keep writing cells.
    /// </summary>
    IEnumerator curShowBagGridItemItor;
    /// <summary>
    /// Time.realtimeSinceStartup value at which the portable bag's sort cooldown ends. Close does
    /// not reset it.
    /// </summary>
    float overTime = 0;
    /// <summary>
    /// Cooldown end time for each other bag, keyed by bag ID. It is created lazily and set to null
    /// on Close, which drops those cooldowns.
    /// </summary>
    Dictionary<int, float> backTime = null;
    /// <summary>
    /// Cooldown display coroutine. It runs on MainGame._current rather than on the panel, so Close
    /// and ChangeZhengLiCD stop it explicitly.
    /// </summary>
    private IEnumerator zhengLiCdCorture;


    /// <summary>
    /// The setter only stores the mode. RefreshGoods must run afterwards to rebuild the grid for
    /// it.
    /// </summary>
    public BaoGuoMode BaoMode
    {
        get { return baoMode; }
        set
        {
            baoMode = value;
        }
    }


    /// <summary>
    /// Turns an existing item icon at pos back into an empty cell. It clears the icon's goods data,
    /// click handler and texture, nulls the showGoodsData entry, adds a drag component if one is
    /// missing, and shows the default frame. It returns true only when showDict holds a non-null
    /// object at pos; on false, callers fall back to a background sprite.
    /// </summary>
    protected bool ResetGoodIcon(int pos)
    {
        GameObject go = null;
        if (showDict.TryGetValue(pos, out go))
        {
            if(null == go)
            {
                return false;
            }
            GoodsIcon icon = go.GetComponent<GoodsIcon>();

            icon.goodsData = null;
            icon.OnMouseButtonUp = null;
            icon.Tag = pos;
            // Each level of the texture chain can be null on an icon without an image, so every
            // level is checked before the main texture is cleared.
            if (null != icon.GoodImg)
            {
                if(null != icon.GoodImg.Texture)
                {
                    if(null != icon.GoodImg.Texture.mainTexture)
                        icon.GoodImg.Texture.mainTexture = null;
                }
            }
            showGoodsData[pos] = null;

            UIDragScrollView scrollView = icon.gameObject.GetComponent<UIDragScrollView>();
            
            if (null == scrollView)
                icon.gameObject.AddComponent<UIDragScrollView>();

            icon.BackgroundSprite.spriteName = "WuPinKuang_Di01";
            icon.BackgroundSprite.gameObject.SetActive(true);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows a locked cell at pos, reusing the backSpriteDict entry or creating a sprite. A newly
    /// created sprite is not stored in backSpriteDict, so AddStandPosIcon stores the returned
    /// object itself. isKaiqizhong marks the cell that opens next; in CangKu mode the countdown
    /// label moves onto that cell. In CangKu mode with isEvent, clicks go to OnClickDisableGrid,
    /// with pos stored in BackGroundDate.
    /// </summary>
    protected GameObject AddUnuseGoodIcon(Transform parent, int pos, bool isKaiqizhong, bool isEvent = true)
    {
        GameObject go = null;
        backSpriteDict.TryGetValue(pos, out go);
        if (null == go)
        {
            // Created with the locked sprite name; the branch below sets the final name in both
            // cases.
            go = GetNewBackgroundSprite("bagGridLock_bak", parent.gameObject);
        }

        if (isKaiqizhong)
        {
            go.GetComponent<UISprite>().spriteName = "WuPinKuang_Di_suo_kaiqi";
            if (baoMode == BaoGuoMode.CangKu)
            {
                // Reparenting the one shared label moves the countdown to whichever cell is next.
                // Its text is cleared and then refilled at once by ProcessOpenGridLeftTime.
                m_OpenGridTime.transform.parent = go.transform;
                m_OpenGridTime.text = string.Empty;
                m_OpenGridTime.gameObject.SetActive(true);
                m_OpenGridTime.transform.localPosition = UnityEngine.Vector3.zero;
                this.ProcessOpenGridLeftTime();
            }
        }
        else
        {
            go.GetComponent<UISprite>().spriteName = "bagGridLock_bak";
        }
        if (this.baoMode == BaoGuoMode.CangKu)
        {
            if (isEvent)
            {
                // backIndex carries the cell position to OnClickDisableGrid, which turns it into a
                // grid count.
                go.GetComponent<BackGroundDate>().backIndex = pos;
                go.GetComponent<UIEventListener>().onClick = (GameObject ev) =>
                {
                    this.OnClickDisableGrid(ev);
                };
            }
        }

        return go;
    }

    public override void Update(float deltaTime)
    {
        // The lock is released only by time, in every mode, since moves and take-all set it in
        // the other modes too.
        this.deltaTimer += deltaTime;
        // With frames of 0.016 s, deltaTimer reaches 0.6 after 38 frames (0.608 s). isLock is then
        // cleared and the timer restarts from 0, dropping the 0.008 s excess.
        if (this.deltaTimer >= this.delta_Btn_Click)
        {
            this.deltaTimer = 0.0f;
            if (isLock)
            {
                isLock = false;
            }
        }
        // Only the warehouse modes need the unlock countdown, so other modes skip base.Update
        // too.
        if (this.baoMode != BaoGuoMode.CangKu && this.baoMode != BaoGuoMode.DivineCangKu)
        {
            return;
        }
        base.Update(deltaTime);
        // The countdown is recomputed every frame from global tick data, not counted down locally.
        this.ProcessOpenGridLeftTime();
    }

    /// <summary>
    /// Recomputes the seconds left until the next grid opens and writes them to m_OpenGridTime. It
    /// returns early while that label is missing or hidden. Elapsed time is the online tick plus
    /// the stored open tick of the portable bag (CurIndex 0) or of the current bag, and an open
    /// confirm window is refreshed with it.
    /// </summary>
    private void ProcessOpenGridLeftTime()
    {
        if (m_OpenGridTime == null || !m_OpenGridTime.gameObject.activeSelf)
        {
            return;
        }
        long onlineExtTime = 0;
        if (BeiBaoLogic.CurIndex == 0)
        {
            if (Global.Data.roleData != null)
            {
                onlineExtTime = Global.Data.OnLineTimePortableGrid + Global.Data.roleData.OpenPortableGridTime;
            }
        }
        else
        {
            if (Global.Data.roleData != null)
            {
                BagGridData bg = Global.Data.roleData.GetCangKuByID(CurIndex);
                if (bg != null)
                {
                    onlineExtTime = Global.Data.OnLineTimeCangKuGrid + bg.m_openTick;
                }
            }
        }
        // Keeps the cost and time shown in the confirm window current while it is visible.
        if (m_OpenGrid.activeSelf)
        {
            this.ShowExtWindow((int)onlineExtTime);
        }

        int lessYuanBao = 0;
        long lefTime = 0;
        if (BeiBaoLogic.CurIndex == 0)
        {
            // For the portable bag, total time is the cost of the next grid times 300. For
            // example, a cost of 4 gives 1200 s; with 500 s already elapsed, the label shows the
            // remaining 700 s.
            lessYuanBao = Global.GetOneBagGridExtendNeedYuanBao(Global.Data.roleData.MyPortableBagData.ExtGridNum + 1);
            lefTime = lessYuanBao * 300;
        }
        else
        {
            int onceTime = 0;
            // For other bags, the per-cost time comes back through the ref parameter onceTime.
            lessYuanBao = Global.GetOneCangKuGridNeedYuanBao(ref onceTime);
            lefTime = lessYuanBao * onceTime;
        }
        lefTime -= (int)onlineExtTime;
        // Clamped at 0, so an overdue countdown clears the label instead of showing a negative
        // time.
        lefTime = lefTime >= 0 ? lefTime : 0;
        if (m_OpenGridTime != null)
        {
            if (lefTime <= 0)
            {
                m_OpenGridTime.text = string.Empty;
            }
            else
            {
                m_OpenGridTime.text = UIHelper.FormatSecs3(lefTime, "-");
            }
        }
    }

    /// <summary>
    /// 刷新没有道具的格子
    /// </summary>
    protected void AddStandPosIcon(int startIndex)
    {
        // Fills cells from startIndex up to the mode's maximum. A cell that already has an icon is
        // just reset. Otherwise, positions below the open count get an empty background and
        // positions at or above it get a locked cell. For example, with 120 maximum, 40 open and
        // 25 items: cells 25–39 become empty, cell 40 becomes the locked cell being opened, and
        // 41–119 stay locked.
        int maxIndex = this.GetMaxGridCount();
        int curIndex = this.GetCurOpenGridNumber();
        GameObject temp = null;
        for (int i = startIndex; i < maxIndex; i++)
        {
            if (this.ResetGoodIcon(i))
                continue;
            GameObject go = null;
            bool isKaiqizhong = i == curIndex;//因为已经空了，背景格子会隐藏
            // An existing background is restyled and reused instead of being created again.
            if (backSpriteDict.TryGetValue(i, out go) && null != go)
            {
                if (i >= curIndex)
                {
                    AddUnuseGoodIcon(m_BagTable.transform, i, isKaiqizhong);
                }
                else
                {
                    SetNoneGoodIcon(i);
                }

                go.SetActive(true);
            }
            else
            {
                if (i >= curIndex)
                {
                    temp = AddUnuseGoodIcon(m_BagTable.transform, i, isKaiqizhong);
                }
                else
                {
                    temp = this.GetNewBackgroundSprite("WuPinKuang_Di01", m_BagTable.gameObject);
                }
                temp.gameObject.SetActive(true);
                // Places the cell by hand in row-major order. With maxPerLine 5, cell 12 lands in
                // column 2, row 2, at x = 2×cellWidth and y = −2×cellHeight.
                temp.transform.localPosition = new UnityEngine.Vector3(this.m_BagTable.cellWidth * (i % this.m_BagTable.maxPerLine), -this.m_BagTable.cellHeight * (i / this.m_BagTable.maxPerLine), 0);

                // Stored so that later refreshes reuse this sprite instead of creating another.
                backSpriteDict[i] = temp.gameObject;
            }
        }
        // Asks the NGUI grid to lay out its children again on its next update.
        m_BagTable.repositionNow = true;
    }

    /// <summary>
    /// Instantiates the cached background prefab under parent with unit scale and zero local
    /// position, then sets its sprite name. If the prefab cannot be loaded, it logs an error and
    /// returns null.
    /// </summary>
    private GameObject GetNewBackgroundSprite(string spriteName, GameObject parent)
    {
        GameObject temp = null;
        if (null == CacheResouce)
        {
            // Loaded from Resources once; later calls reuse CacheResouce.
            CacheResouce = Resources.Load(string.Format("MU2Prefabs/UI/BackPack/BackgroundSprite")) as GameObject;
        }
        if (null != CacheResouce)
        {
            temp = GameObject.Instantiate(CacheResouce.gameObject) as GameObject;
        }
        else
        {
            MUDebug.LogError("MU2Prefabs/UI/BackPack/BackgroundSprite 为空");
            return null;
        }
        temp.transform.parent = parent.transform;
        temp.transform.localScale = UnityEngine.Vector3.one;
        temp.transform.localPosition = Vector3.zero;
        UISprite tempu = temp.GetComponent<UISprite>();
        if (null != tempu)
        {
            tempu.spriteName = spriteName;
        }
        return temp;
    }

    /// <summary>
    /// 获取储物柜的最大格子数量
    /// </summary>
    /// <returns></returns>
    private int GetMaxGridCount()
    {
        // 120 applies to every mode other than CangKu, DivineCangKu and ZhongShenCangKu.
        int maxCount = 120;
        if (baoMode == BaoGuoMode.CangKu || baoMode == BaoGuoMode.DivineCangKu)
        {
            maxCount = Global.GetCangKuMaxCount();
        }
        else if (baoMode == BaoGuoMode.ZhongShenCangKu)
        {
            maxCount = GoodsManager.ZhongShenCangKuNum;
        }
        return maxCount;
    }

    /// <summary>
    /// 获取储物柜开启的格子数量
    /// </summary>
    /// <returns></returns>
    private int GetCurOpenGridNumber()
    {
        // Returns the portable bag's ExtGridNum for CangKu with CurIndex 0, a found bag's m_size
        // for other bag IDs, and ZhongShenCangKuNum for ZhongShenCangKu; it falls back to 120 when
        // no bag data is found. For ZhongShenCangKu this equals the maximum, so AddStandPosIcon
        // draws no locked cell in that mode.
        int curNum = 120;
        if (baoMode == BaoGuoMode.CangKu)
        {
            if (CurIndex == 0)
            {
                curNum = Global.Data.roleData.MyPortableBagData.ExtGridNum;
            }
            else
            {
                if (Global.Data.roleData.BagGridDataList != null)
                {
                    BagGridData bg = Global.Data.roleData.GetCangKuByID(CurIndex);
                    if (bg != null)
                    {
                        curNum = bg.m_size;
                    }
                }
            }
        }
        else if (baoMode == BaoGuoMode.ZhongShenCangKu)
        {
            curNum = GoodsManager.ZhongShenCangKuNum;
        }
        else
        {
            if (Global.Data.roleData.BagGridDataList != null)
            {
                BagGridData bg = Global.Data.roleData.GetCangKuByID(CurIndex);
                if (bg != null)
                {
                    curNum = bg.m_size;
                }
            }
        }
        return curNum;
    }

    /// <summary>
    /// Moves the tab highlight from the current bag to the tab at index, then sets CurIndex to the
    /// matching bag ID (0 for index 0). The old tab is found by converting CurIndex back to a child
    /// index with GetIndexByID, because CurIndex holds an ID, not a position. Goods are not
    /// touched, so callers refresh afterwards, as the first tab's click handler does.
    /// </summary>
    public void ChangeTab(int index)
    {
        if (CurIndex == index || m_capGrid == null)
        {
            return;
        }
        if (CurIndex >= 0)
        {
            int curI = BagSystemVO.GetIndexByID(CurIndex);
            if (m_capGrid.transform.childCount > curI)
            {
                Transform it = m_capGrid.transform.GetChild(curI);
                if (it != null)
                {
                    this.ChangePropertyBtn(it.gameObject, false, true);
                }
            }
        }
        if (m_capGrid.transform.childCount > index)
        {
            Transform it = m_capGrid.transform.GetChild(index);
            if (it != null)
            {
                this.ChangePropertyBtn(it.gameObject, true, true);
            }
        }
        int wantBagIndex = 0;
        if (index != 0)
        {
            BagSystemVO vo = BagSystemVO.GetCangKuVOByIndex(index);
            if (vo != null)
            {
                wantBagIndex = vo.ID;
            }
        }
        // If no VO is found for the index, wantBagIndex stays 0 and the view falls back to the
        // portable bag.
        if (wantBagIndex >= 0)
        {
            CurIndex = wantBagIndex;
        }
    }

    /// <summary>
    /// Rebuilds the panel for the current mode. It reinitialises the companion backpack if it is
    /// open, shows m_Btn_GetAward and the sort button only for the listed storage modes, places the
    /// clear-up button, and restarts the ShowBagGridItem fill. When the mode's list is empty, it
    /// resets the left-side selection state. If a sort was requested, the sort cooldown starts here
    /// and isZhengLi is cleared, which lets the sort button accept a new click.
    /// </summary>
    public void RefreshGoods()
    {
        // 刷新背包
        if (backpack.isOpen())
        {
            backpack.BackpackInit(BaoMode, aTmUIPanel.transform);
        }
        m_Btn_GetAward.gameObject.SetActive(BaoMode == BaoGuoMode.JingLingCangKu
                                          || BaoMode == BaoGuoMode.CangKu
                                          || BaoMode == BaoGuoMode.ZhongShenCangKu
                                          || BaoMode == BaoGuoMode.DivineCangKu
                                          || BaoMode == BaoGuoMode.OccupationChangeCangKu);
        m_BtnZhengLi.gameObject.SetActive(BaoMode == BaoGuoMode.CangKu  //全部整理
                                          || BaoMode == BaoGuoMode.JingLingCangKu
                                          || BaoMode == BaoGuoMode.ZhongShenCangKu
                                          || BaoMode == BaoGuoMode.DivineCangKu
                                          || BaoMode == BaoGuoMode.OccupationChangeCangKu);
        m_Btn_GetAward.transform.localPosition = new Vector3(12, -567, 0);
        
        if (BaoMode == BaoGuoMode.JingLingCangKu)
        {
            m_Btn_ClearUp.transform.localPosition = new Vector3(12, -567, 0);
        }
        else if (BaoMode == BaoGuoMode.ZhongShenCangKu)
        {
            m_Btn_ClearUp.transform.localPosition = new Vector3(12, -567, 0);//清理按钮移到最下面
        }
        else if (BaoMode == BaoGuoMode.CangKu)
        {
            m_Btn_ClearUp.transform.localPosition = new Vector3(10, -567, 0);
            // CangKu mode always switches the batch-deal toggle back on, which turns the
            // backpack's tips off.
            IsHouseBathDeal = true;
            backpack.isShowTips = !IsHouseBathDeal;
            m_SelectSprite.SetActive(false);
            m_Btn_ClearUp.Label.text = Localization.Get("STR_ZHUYICAOZUO5403");
            //背包整理是否选中
            m_SelectClearUpSprite.SetActive(true);
            
        }
        // The clear-up button is set up above but then hidden in every mode.
        m_Btn_ClearUp.gameObject.SetActive(false);

        // The previous fill is stopped first so that it cannot keep placing icons from an older
        // list.
        if (curShowBagGridItemItor != null)
        {
            aTmUIPanel.StopCoroutine(curShowBagGridItemItor);
        }
        curShowBagGridItemItor = ShowBagGridItem();
        aTmUIPanel.StartCoroutine(curShowBagGridItemItor);

        List<GoodsData> goodsDataList = null;
        if (BaoMode == BaoGuoMode.JingLingCangKu)
        {
            goodsDataList = Global.Data.JinDanGoodsDataList;
            if (goodsDataList == null || goodsDataList.Count <= 0)
            {
                this.ResetLeftUI();
            }
        }
        else if (BaoMode == BaoGuoMode.ZhongShenCangKu)
        {
            goodsDataList = Global.Data.ZhongShenGoodsDataList;
            if (goodsDataList == null || goodsDataList.Count <= 0)
            {
                this.ResetLeftUI();
            }
        }
        else if (BaoMode == BaoGuoMode.OccupationChangeCangKu)
        {
            goodsDataList = Global.Data.occupationChangeBag;
            if (goodsDataList == null || goodsDataList.Count <= 0)
            {
                this.ResetLeftUI();
            }
        }

        if (isZhengLi)
        {
            OnZhengLiCD();
        }
        isZhengLi = false;
    }

    /// <summary>
    /// Coroutine that copies the current mode's goods list, marks every known cell empty, then
    /// places one icon per item at positions 0, 1, 2 and so on. It yields a frame after positions
    /// 0, 10, 20 and so on; 25 items are spread over four frames, with yields after 0, 10 and 20.
    /// It ends by filling the remaining cells through AddStandPosIcon.
    /// </summary>
    private IEnumerator ShowBagGridItem()
    {
        int count = this.m_BagTable.transform.childCount;

        // Iterating a copy keeps the loop's items fixed across the yields, even if the source list
        // changes in the meantime.
        List<GoodsData> temp = new List<GoodsData>();

        List<GoodsData> tmpDataList = null;
        if (BaoMode == BaoGuoMode.JingLingCangKu)
        {
            tmpDataList = Global.Data.JinDanGoodsDataList;
        }
        else if (BaoMode == BaoGuoMode.ZhongShenCangKu)
        {
            tmpDataList = Global.Data.ZhongShenGoodsDataList;
        }
        else if (BaoMode == BaoGuoMode.CangKu)
        {
            if (CurIndex == 0)
            {
                tmpDataList = Global.Data.PortableGoodsDataList;
            }
            else
            {
                tmpDataList = Global.Data.NewCangKuGoodsDataList;
            }
        }
        else if (BaoMode == BaoGuoMode.OccupationChangeCangKu)
        {
            tmpDataList = Global.Data.occupationChangeBag;
        }
        else
        {
            tmpDataList = GoodsManager.GetGoodsDataListByBagID(CurIndex);
        }

        if (tmpDataList != null)
        {
            for (int i = 0; i < tmpDataList.Count; i++)
            {
                temp.Add(tmpDataList[i]);
            }
        }

        // Every known cell is marked empty before refilling, so cells past the new item count are
        // left free for AddStandPosIcon and GetFirstPos.
        this.ResetShowGoodData();

        for (int i = 0; i < temp.Count; i++)
        {
            GoodsIcon icon = null;
            icon = this.AddGoodIcon(i, temp[i], this.m_BagTable.transform, true);

            icon.transform.localPosition = new UnityEngine.Vector3(this.m_BagTable.cellWidth * (i % this.m_BagTable.maxPerLine), -this.m_BagTable.cellHeight * (i / this.m_BagTable.maxPerLine), 0);

            if (i % 10 == 0)
				yield return null;
        }

        this.AddStandPosIcon(temp.Count);
    }

    /// <summary>
    /// Lays the grid out again and resets the scroll view, which brings the list back to its start.
    /// </summary>
    public void RefreshToTop()
    {
        m_BagTable.repositionNow = true;
        m_BagScrollView.ResetPosition();
    }

    /// <summary>
    /// 清空储物柜多余的物品Icon
    /// </summary>
    public void ClearGoodIconCacahe()
    {
        // Releases item icons from the mode's maximum minus one down to the open count, which is
        // the locked range of the current bag, and removes them from showDict. For example, with
        // 120 maximum and 60 open it checks 119 down to 60. It does nothing while showDict is
        // empty.
        int maxIndex = GetMaxGridCount();
        int curIndex = GetCurOpenGridNumber();

        if (showDict.Count > 0)
        {
            for (int i = maxIndex - 1; i >= curIndex; i--)
            {
                GameObject go = null;
                if (showDict.TryGetValue(i, out go))
                {
                    GoodsIcon goIcon = go.GetComponent<GoodsIcon>();
                    if (null != goIcon)
                    {
                        showDict.Remove(i);
                        this.ReleaseGoodIcons(goIcon);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts gd into cell pos. It reuses the icon in showDict or takes one from GoodIconManager,
    /// then sets the sibling order to pos and a 90×90 collider. Click goes to
    /// HouseMouseLeftButtonUp and long press shows a goods tip. The icon gets gd itself only when
    /// isBackpack is true, while showGoodsData always records it. Callers set localPosition
    /// themselves.
    /// </summary>
    protected GoodsIcon AddGoodIcon(int pos, GoodsData gd, Transform parent, bool isBackpack = true)
    {
        GameObject go = null;
        GoodsIcon icon = null;
        showDict.TryGetValue(pos, out go);
        if (null == go)
        {
            icon = GoodIconManager.GetGoodsIcon();
            icon.SetPartent(parent);
            icon.transform.SetSiblingIndex(pos);
            icon.SetColliderSize(new Vector3(90f, 90f, 0f));
            showDict[pos] = icon.gameObject;
        }
        else
        {
            icon = go.GetComponent<GoodsIcon>();
            if (!icon.gameObject.activeSelf)
            {
                icon.gameObject.SetActive(true);
            }
        }

        icon.OnMouseButtonUp = (GameObject ev) =>
        {
            this.HouseMouseLeftButtonUp(ev);
        };

        icon.LongPressDefaultIsRunClickAction = false;
        icon.OnLongPress = (GameObject s) =>
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfPet, icon.goodsData, true);
        };

        UIDragScrollView drag = icon.gameObject.GetComponent<UIDragScrollView>();
        if (null == drag)
        {
            drag = icon.gameObject.AddComponent<UIDragScrollView>();
        }
        // Points the drag at this panel's scroll view, so dragging an icon scrolls the bag list.
        if (drag != null && m_BagScrollView != null)
            drag.scrollView = m_BagScrollView;

        // The cell's separate background is hidden while an icon occupies it. The icon's own
        // BackgroundSprite stands in, and ResetGoodIcon later restyles that sprite for an empty
        // cell.
        GameObject backSprite = null;
        backSpriteDict.TryGetValue(pos, out backSprite);
        if (null != backSprite)
        {
            backSprite.SetActive(false);
        }
        showGoodsData[pos] = gd;
        if (isBackpack)
        {
            icon.iconType = IconType.BackPack;
            icon.goodsData = gd;
        }
        icon.BackgroundSprite.gameObject.SetActive(true);
        return icon;
    }

    // 显示
    private void HouseMouseLeftButtonUp(GameObject evt)
    {
            // Handles a click on an item icon. It refuses with a hint when the bag is full.
            // Otherwise it moves the item into the bag: from the portable bag (CurIndex 0) through
            // Global.MoveGoodsToParcel, or from the current bag through MoveGoodsToNewCangKu with
            // target 0.
            GoodsIcon icon = evt.GetComponent<GoodsIcon>();
            if (icon == null)
            {
                return;
            }
            if (GoodsManager.IsBagFull())
            {
                Super.HintMainText(Localization.Get("STR_BEIBAONEIWUKEYONG2672"), 0);
            }
            else
            {
                if (CurIndex == 0)
                {
                    Global.MoveGoodsToParcel(icon.goodsData, 0);
                }
                else
                {
                    MoveGoodsToNewCangKu(icon.goodsData, 0, BeiBaoLogic.CurIndex);
                }
            }
    }

    /// <summary>
    /// Keys are copied first so that entries can be overwritten without enumerating the live key
    /// collection.
    /// </summary>
    protected void ResetShowGoodData()
    {
        HashSet<int> temp = new HashSet<int>(showGoodsData.Keys);
        foreach (int pos in temp)
        {
            showGoodsData[pos] = null;
        }
    }
    /// <summary>
    /// Returns the lowest position from 0 to 124 whose showGoodsData entry is missing or null, and
    /// 0 when all 125 are taken. For example, with items at 0–7 and cell 3 emptied by
    /// SetNoneGoodIcon, a new item goes to 3.
    /// </summary>
    protected int GetFirstPos()
    {

        for (int i = 125, count = 0; count < i; count++)
        {
            GoodsData goodsData;
            if (this.showGoodsData.TryGetValue(count, out goodsData))
            {
                if (goodsData == null)
                {
                    return count;
                }
            }
            else
            {
                return count;
            }
        }
        return 0;
    }

    /// <summary>
    /// 背包新增加物品时添加一个Icon
    /// </summary>
    /// <param name="gd">The gd.</param>
    public void AddBackpackGoods(GoodsData gd, int index = 0)
    {
        // Adds one newly arrived item to the first free cell; the mode's list is looked up only to
        // check that it is not null. The long-press tip set by AddGoodIcon is replaced with one
        // that uses a different owner type. The grid is then laid out again with hideInactive on,
        // and the scroll view is reset.
        List<GoodsData> goodsDataList = null;
        if (BaoMode == BaoGuoMode.JingLingCangKu)
        {
            goodsDataList = Global.Data.JinDanGoodsDataList;
        }
        else if (BaoMode == BaoGuoMode.ZhongShenCangKu)
        {
            goodsDataList = Global.Data.ZhongShenGoodsDataList;
        }
        else if (BaoMode == BaoGuoMode.CangKu)
        {
            if (CurIndex == 0)
            {
                goodsDataList = Global.Data.PortableGoodsDataList;
            }
            else
            {
                goodsDataList = Global.Data.NewCangKuGoodsDataList;
            }
        }
        else
        {
            goodsDataList = GoodsManager.GetGoodsDataListByBagID(CurIndex);
        }

        if (goodsDataList != null && gd != null)
        {
            GoodsIcon icon = null;
            int pos = GetFirstPos();
            icon = this.AddGoodIcon(pos, gd, m_BagTable.transform, true);
            icon.LongPressDefaultIsRunClickAction = false;
            icon.OnLongPress = (GameObject s) =>
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true);
            };
            // Uses the same row-major placement as ShowBagGridItem, so the item sits exactly where
            // a full refresh would put it.
            icon.transform.localPosition = new Vector3(this.m_BagTable.cellWidth * (pos % this.m_BagTable.maxPerLine), -this.m_BagTable.cellHeight * (pos / this.m_BagTable.maxPerLine), 0);
            showGoodsData[pos] = gd;
            
            m_BagTable.hideInactive = true;
            m_BagTable.repositionNow = true;
            m_BagScrollView.ResetPosition();
        }
    }


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BeiBao;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 打开
    /// </summary>
    public override void Open()
    {
        // If the window is already open, it is closed first. The base window is then opened, the
        // layout at UI_CANGKUNEW_PATH is requested, and OpenForm is called. Widgets are bound in
        // InitializeComponent, and Instance is set in OnUILoadFinish.
        if (isOpen())
        {
            this.Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_CANGKUNEW_PATH);
        this.OpenForm();
    }

    /// <summary>
    /// Publishes Instance, resets the scroll and reads the sort cooldown length. For JingLingCangKu
    /// it subscribes RefreshRedPoint to activity tip 21007, which Close unsubscribes. In CangKu
    /// mode it copies the backpack window's depth so the two panels sit at the same depth.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;
        RefreshToTop();
        CdTime = ConfigSystemParam.GetSystemParamIntNumByName("CangKuTime");
        if (BaoMode == BaoGuoMode.JingLingCangKu)
        {
            ActivityTipManager.RegActivityTipItem(21007, this.RefreshRedPoint);
        }
        if (NewBackpackUILogic.Instance != null)
        {
            if (BaoMode == BaoGuoMode.CangKu)
            {
                WindowDepth = NewBackpackUILogic.Instance.WindowDepth;
            }
        }
    }
    /// <summary>
    /// Shows or hides the RedPoint child of m_Btn_GetAward to match the tip's IsActive flag.
    /// </summary>
    private void RefreshRedPoint(int type, ActivityTipItem args)
    {
        if (m_Btn_GetAward != null)
        {
            Transform tip = m_Btn_GetAward.transform.FindChild("RedPoint");
            if (tip != null)
            {
                tip.gameObject.SetActive(args.IsActive);
            }
        }
    }
    /// <summary>
    /// Clears session state before the base close: other bags' cooldowns, CurIndex, selectIndex,
    /// isLock, the JingLingCangKu tip subscription, the companion backpack for JingLingCangKu and
    /// ZhongShenCangKu, Instance, and the cooldown coroutine. overTime is kept, so the portable
    /// bag's cooldown carries into the next opening.
    /// </summary>
    public override void Close()
    {
        backTime = null;
        CurIndex = 0;
        selectIndex = 0;
        isLock = false;
        if (BaoMode == BaoGuoMode.JingLingCangKu)
        {
            ActivityTipManager.UnRegActivityTipItem(21007, this.RefreshRedPoint, true);
            if (backpack != null && backpack.isOpen())
            {
                backpack.Close();
            }
        }
        else if (BaoMode == BaoGuoMode.ZhongShenCangKu)
        {
            if (backpack != null && backpack.isOpen())
            {
                backpack.Close();
            }
        }
        Instance = null;
        if (zhengLiCdCorture != null && MainGame._current != null)
        {
            MainGame._current.StopCoroutine(zhengLiCdCorture);
        }
        CurIndex = 0;
        base.Close();
    }

    /// <summary>
    /// On a failed load, the window closes. Otherwise it binds the widgets and sets the handlers.
    /// The sort button refuses during isZhengLi or a cooldown, then calls GetCangKuData for
    /// CurIndex 0 or, under isLock, asks to reset the current bag. Clear-up toggles
    /// IsHouseBathDeal. m_Btn_GetAward empties the current store by mode, checking for an empty
    /// list and bag space. Recover asks for confirmation, then sends the matching pet or ShiPin
    /// IDs.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
        m_SelectSprite = GetGameObject(SelectSprite);
        m_BagTable = GetGrid(BagTable);
        m_capGrid = GetGrid(capGrid);
        m_BagScrollView = GetUIScrollView(BagScrollView);
        m_Btn_ClearUp = GetTMButton(Btn_ClearUp);
        m_BtnZhengLi = GetTMButton(BtnZhengLi);
        m_Btn_GetAward = GetTMButton(Btn_GetAward);
        m_SelectClearUpSprite = GetGameObject(SelectClearUpSprite);
        m_capBar = GetGameObject(capBar);
        m_titleBar = GetGameObject(titleBar);
        m_CoolDownCD = GetLabel(CoolDownCD);
        m_titleLabel = GetLabel(titleLabel);
        m_MaskImage = GetSprite(MaskImage);
        m_OpenGrid = GetGameObject(OpenGrid);
        m_PropertyBtn = GetGameObject(PropertyBtn);
        m_OpenGridTime = GetLabel(OpenGridTime);
        m_OpenGrid_Btn_NO = GetTMButton(OpenGrid_Btn_NO, m_OpenGrid);
        m_OpenGrid_Btn_OK = GetTMButton(OpenGrid_Btn_OK, m_OpenGrid);
        m_OpenGrid_Btn_Close = GetTMButton(OpenGrid_Btn_Close, m_OpenGrid);
        m_LblOpeningGridsCount = GetLabel(LblOpeningGridsCount, m_OpenGrid);
        m_LblOpeningGridsTime = GetLabel(LblOpeningGridsTime, m_OpenGrid);
        m_LblOpeningGridsCost = GetLabel(LblOpeningGridsCost, m_OpenGrid);
        this.m_OpenGrid_Btn_NO.MouseLeftButtonUp = (GameObject ev) =>
        {
            this.m_OpenGrid.SetActive(false);
        };
        this.m_OpenGrid_Btn_OK.MouseLeftButtonUp = (GameObject ev) =>
        {
            this.HandleBtn_OpenGrids_OK();
        };
        this.m_OpenGrid_Btn_Close.MouseLeftButtonUp = (GameObject ev) =>
        {
            this.m_OpenGrid.SetActive(false);
        };
        m_Btn_PetRecover = GetTMButton(Btn_PetRecover);

        backpack = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_NewBackPack) as NewBackpackUILogic;

        this.IsHouseBathDeal = true;
        m_BtnZhengLi.MouseLeftButtonUp = (GameObject s) =>
        {
            if (isZhengLi)
            {
                return;
            }

            if (IsZhengLiCDing())
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
                return;
            }

            this.isZhengLi = true;
            if (CurIndex == 0)
            {
                // 人物包
                this.GetCangKuData();
            }
            else
            {
                if (!isLock)
                {
                    isLock = true;
                    selectIndex = CurIndex;
                    GameInstance.Game.SendResetCangKuData(CurIndex);
                }
                else
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
                }
            }
        };

        ((UILabel)m_Btn_ClearUp.transform.GetChild(0).GetComponent<UILabel>()).text = Localization.Get("STR_Backpack_HouseBathDeal");
        m_Btn_ClearUp.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!IsCanGet())
            {
                return;
            }
            this.IsHouseBathDeal = !this.IsHouseBathDeal;
            backpack.isShowTips = !this.IsHouseBathDeal;
            if (this.IsHouseBathDeal)
            {
                if (!IsCanGet())
                {
                    return;
                }
                m_Btn_ClearUp.Label.text = Localization.Get("STR_ZHUYICAOZUO5403");
                m_SelectSprite.SetActive(true);
                m_SelectClearUpSprite.SetActive(true);
            }
            else
            {
                m_Btn_ClearUp.Label.text = Localization.Get("STR_Backpack_HouseBathDeal");
                m_SelectSprite.SetActive(false);
                m_SelectClearUpSprite.SetActive(false);
            }
        };
        m_Btn_GetAward.MouseLeftButtonUp = (GameObject s) =>
        {
            if (this.BaoMode == BaoGuoMode.JingLingCangKu)
            {
                if (!IsCanGet())
                {
                    return;
                }
                GameInstance.Game.SpriteMoveToBag(Global.Data.roleData.RoleID.ToString());
            }
            else if (this.BaoMode == BaoGuoMode.CangKu)
            {
                if (!IsCanGet())
                {
                    return;
                }
                if (CurIndex == 0)
                {
                    if (Global.Data.PortableGoodsDataList == null || Global.Data.PortableGoodsDataList.Count <= 0)
                    {
                        Super.HintMainText(Localization.Get("STR_CANGKUZHONGYIJINGMEI250"), 0);
                        return;
                    }
                    if (Global.Data.PortableGoodsDataList.Count > GoodsManager.LastBagCount())
                    {
                        Super.HintMainText(Localization.Get("STR_BEIBAONEIWUKEYONG2672"), 0);
                    }
                    GameInstance.Game.CangKuToBag();
                }
                else
                {
                    if (Global.Data.NewCangKuGoodsDataList == null || Global.Data.NewCangKuGoodsDataList.Count <= 0)
                    {
                        Super.HintMainText(Localization.Get("STR_CANGKUZHONGYIJINGMEI250"), 0);
                        return;
                    }
                    if (Global.Data.NewCangKuGoodsDataList.Count > GoodsManager.LastBagCount())
                    {
                        Super.HintMainText(Localization.Get("STR_BEIBAONEIWUKEYONG2672"), 0);
                    }
                    if (!isLock)
                    {
                        isLock = true;
                        GameInstance.Game.SendMoveCangKuOnce(CurIndex, 0);
                    }
                    else
                    {
                        Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
                    }
                }
            }
            else if (this.BaoMode == BaoGuoMode.ZhongShenCangKu)
            {
                if (Global.Data.ZhongShenGoodsDataList == null || Global.Data.ZhongShenGoodsDataList.Count <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_CANGKUZHONGYIJINGMEI0"), 0);
                    return;
                }
                GameInstance.Game.SpriteOneKeyClearZhongShenCangKuList();
            }
            else
            {
                var goodsDataList = GoodsManager.GetGoodsDataListByBagID(CurIndex);
                if (goodsDataList == null || goodsDataList.Count <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_CANGKUZHONGYIJINGMEI0"), 0);
                    return;
                }
                int tagId = 0;
                if (GoodsManager.LastBagCount() <= 0)
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_SURFACE_BAGFULL"), 0);
                    return;
                }
                if (!isLock)
                {
                    isLock = true;
                    GameInstance.Game.SendMoveCangKuOnce(CurIndex, tagId);
                }
                else
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
                }
            }
        };

        if (m_Btn_PetRecover != null)   //灵兽回收
        {
            m_Btn_PetRecover.MouseLeftButtonUp = (GameObject s) =>
            {
                if (mBaoZangType == NewDragonUILogic.BaoType.Pet)
                {
                    bool hasBlue = this.HasBluePet();
                    if (!hasBlue)
                    {
                        Super.HintMainText(Localization.Get("STR_CANGKUNEIWULANSE15"), 0);
                        return;
                    }
                    TMUITool.MessageBox(Localization.Get("STR_SHIFOUYAOHUISHOUCANG16"), (GameObject s1) =>
                    {
                        List<long> l = this.GetPetListByQuality();
                        if (l == null || l.Count <= 0)
                        {
                            Super.HintMainText(Localization.Get("STR_CANGKUNEIWULANSE15"), 0);
                            return;
                        }
                        GameInstance.Game.SendPetRecover(l);
                    }, null);
                }
                else if (mBaoZangType == NewDragonUILogic.BaoType.ShiPin)
                {
                    bool hasBlue = this.HasBlueShiPin();
                    if (!hasBlue)
                    {
                        Super.HintMainText(Localization.Get("STR_CANGKUNEIWULANSE310"), 0);
                        return;
                    }
                    TMUITool.MessageBox(Localization.Get("STR_SHIFOUYAOHUISHOUCANG311"), (GameObject s1) =>
                    {
                        List<long> l = this.GetShiPinListByQuality();
                        if (l == null || l.Count <= 0)
                        {
                            Super.HintMainText(Localization.Get("STR_CANGKUNEIWULANSE310"), 0);
                            return;
                        }
                        ShiPinManager.RequestHuiShou(Global.Data.roleData.RoleID, l, ShiPinManager.HuiShouType.CangKu);
                    }, null);
                }   
            };
        }

        ShowHideTool.SetObjEnable(m_capBar, false, true);
        ShowHideTool.SetObjEnable(m_titleBar, true, true);
    }

    /// <summary>
    /// 添加一个灵兽回收按钮
    /// </summary>
    public void OpenRecover(string name, ButtonUpEventHandler handler)
    {
        // Replaces the recover button's label and click handler with the caller's, overriding the
        // handler set in InitializeComponent. Does nothing when the button is absent.
        if (m_Btn_PetRecover != null)
        {
            m_Btn_PetRecover.gameObject.SetActive(true);
            if (m_Btn_PetRecover.Label != null)
            {
                m_Btn_PetRecover.Label.text = name;
            }
            m_Btn_PetRecover.MouseLeftButtonUp = handler;
        }
    }

    /// <summary>
    /// Swaps the title bar for the tab bar, then builds the tabs.
    /// </summary>
    public void ShowCangKuBar()
    {
        ShowHideTool.SetObjEnable(m_capBar, true, true);
        ShowHideTool.SetObjEnable(m_titleBar, false, true);

        this.InitCangKuBar();
        
    }

    /// <summary>
    /// Builds the tab bar. Child 0 is the portable bag, followed by one tab per BagSystemVO from
    /// GetCangKu whose IsOpen is non-zero. Existing children are reused by position before new ones
    /// are cloned from m_PropertyBtn. Building resets CurIndex to 0 and highlights the first tab.
    /// Bags without role grid data are drawn locked.
    /// </summary>
    private void InitCangKuBar()
    {
        GameObject temp = null;
        int tabCount = m_capGrid.transform.childCount;
        if (tabCount > 0)
        {
            temp = m_capGrid.transform.GetChild(0).gameObject;
        }
        else
        {
            temp = NGUITools.AddChild(m_capGrid.gameObject, m_PropertyBtn);
        }
        if (temp != null)
        {
            CurIndex = 0;
            this.ChangePropertyBtn(temp, true, true);
            // Returning to the portable bag sends no request. ChangeTab runs first because
            // ClearGoodIconCacahe, ChangeZhengLiCD and RefreshGoods all read the CurIndex it sets.
            UIEventListener.Get(temp).onClick = (GameObject e) =>
            {
                if (CurIndex == 0)
                {
                    return;
                }
                this.ChangeTab(0);
                this.ClearGoodIconCacahe();
                this.ChangeZhengLiCD();
                this.RefreshToTop();
                this.RefreshGoods();
            };
        }
        DictionaryView<int, BagSystemVO> cangKuDic = BagSystemVO.GetCangKu();
        if (cangKuDic != null)
        {
            // startIndex counts only the tabs actually placed, so skipped VOs leave no gap among
            // the children.
            int startIndex = 1;
            foreach (var item in cangKuDic)
            {
                int key = item.Key;
                BagSystemVO bvo = item.Value;
                if (bvo == null || bvo.IsOpen == 0)
                {
                    continue;
                }
                if (tabCount > startIndex)
                {
                    temp = m_capGrid.transform.GetChild(startIndex).gameObject;
                }
                else
                {
                    temp = NGUITools.AddChild(m_capGrid.gameObject, m_PropertyBtn);
                }
                if (temp != null)
                {
                    // A bag counts as owned when the role's grid list has an entry with this ID.
                    bool isCangKuOpen = false;
                    if (Global.Data != null)
                    {
                        if (Global.Data.roleData != null)
                        {
                            if (Global.Data.roleData.BagGridDataList != null)
                            {
                                List<BagGridData> gridsList = Global.Data.roleData.BagGridDataList;
                                BagGridData bg = Global.Data.roleData.GetCangKuByID(bvo.ID);
                                isCangKuOpen = gridsList != null && bg != null;
                            }
                        }
                    }
                    this.ChangePropertyBtn(temp, false, isCangKuOpen);
                    UIEventListener.Get(temp).onClick = (GameObject e) =>
                    {
                        // Rechecked at click time, because the bag may have been bought since the
                        // tab was built.
                        isCangKuOpen = Global.Data.roleData != null && Global.Data.roleData.BagGridDataList != null && Global.Data.roleData.GetCangKuByID(bvo.ID) != null;
                        if (!isCangKuOpen)
                        {
                            if (bvo.UnlockBagMoneyType > 0)
                            {
                                int price = bvo.UnlockBagMoney;
                                int moneyType = 0;
                                // The configured money type is turned into the code used both for
                                // the balance query and for the cost shown in the message box. An
                                // unlisted type leaves 0.
                                switch (bvo.UnlockBagMoneyType) // 1:元宝/2:成长基金/3:永久成长基金
                                {
                                    case 1: moneyType = 1; break;
                                    case 2: moneyType = 50; break;
                                    case 3: moneyType = 40; break;
                                }
                                TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_CANGKU_CONFIRM"), (GameObject t) =>
                                {
                                    // The balance is checked only when the user confirms. Too
                                    // little money opens the guide window instead of sending.
                                    long roleMoney = Global.GetRoleOwnNumByMoneyType(moneyType);
                                    bool result = roleMoney >= price;
                                    if (!result)
                                    {
                                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                                        return;
                                    }
                                    if (!isLock)
                                    {
                                        isLock = true;
                                        selectIndex = bvo.ID;
                                        GameInstance.Game.SendUnLockCangKu(bvo.ID);
                                    }
                                    else
                                    {
                                        Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
                                    }
                                }, null, MsgBoxUILogic.MsgBoxBtnType.All, moneyType, bvo.UnlockBagMoney);
                            }
                            // A locked tab returns here without changing CurIndex, whether or not
                            // a purchase was offered. A VO with no money type does nothing on
                            // click.
                            return;
                        }
                        if (CurIndex == bvo.ID)
                        {
                            return;
                        }
                        // CurIndex is not changed here; only selectIndex records which bag's data
                        // was requested.
                        if (!isLock)
                        {
                            isLock = true;
                            selectIndex = bvo.ID;
                            GameInstance.Game.SendRequestCangKuData(bvo.ID);
                        }
                        else
                        {
                            Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
                        }
                    };
                }
                startIndex++;
            }
        }
    }

    /// <summary>
    /// 反选选中道具
    /// </summary>
    private void ChangePropertyBtn(GameObject obj, bool isSelect, bool isOpen = false)
    {
        // Styles a tab through its Icon, Select and Line children: locked when not open,
        // highlighted when selected, plain otherwise. Selecting first unhighlights the tab of the
        // bag in CurIndex. ChangeTab calls this before updating CurIndex, so that tab is still the
        // old one. With isOpen left at its default of false, the tab is drawn locked.
        if (obj == null)
        {
            return;
        }
        obj.SetActive(true);
        UISprite icon = this.GetSprite("Icon", obj);
        UISprite select = this.GetSprite("Select", obj);
        UISprite line = this.GetSprite("Line", obj);
        if (!isOpen)
        {
            icon.spriteName = BAR_LOCK;
            ShowHideTool.SetObjEnable(select.gameObject, false, true);
            ShowHideTool.SetObjEnable(line.gameObject, true, true);
        }
        else if (isSelect)
        {
            if (CurIndex > 0 && m_capGrid.transform.childCount > CurIndex)
            {
                int i = BagSystemVO.GetIndexByID(CurIndex);
                this.ChangePropertyBtn(m_capGrid.transform.GetChild(i).gameObject, false, true);
            }
            icon.spriteName = BAR_SELECT;
            ShowHideTool.SetObjEnable(select.gameObject, true, true);
            ShowHideTool.SetObjEnable(line.gameObject, false, true);
        }
        else
        {
            icon.spriteName = BAR_NORMAL;
            ShowHideTool.SetObjEnable(select.gameObject, false, true);
            ShowHideTool.SetObjEnable(line.gameObject, true, true);
        }
        // Resizes the icon to the chosen sprite's own size.
        icon.MakePixelPerfect();
    }

    /// <summary>
    /// Collects the distinct IDs of JinDanGoodsDataList items whose config category is 9 and whose
    /// quality equals quality (2 by default). Items without a config entry are skipped. Always
    /// returns a list, empty when nothing matches.
    /// </summary>
    private List<long> GetPetListByQuality(int quality = 2)
    {
        List<long> l = new List<long>();
        if (Global.Data.JinDanGoodsDataList != null && Global.Data.JinDanGoodsDataList.Count > 0)
        {
            foreach (GoodsData data in Global.Data.JinDanGoodsDataList)
            {
                GoodVO gVo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                if (gVo != null && gVo.Categoriy == 9
                        && gVo.GoodsQuality == quality)
                {
                    if (!l.Contains(data.Id))
                    {
                        l.Add(data.Id);
                    }
                }
            }
        }
        return l;
    }

    /// <summary>
    /// Works like GetPetListByQuality, but matches category 720 and any quality up to and including
    /// quality, so the default 2 also takes qualities 0 and 1.
    /// </summary>
    private List<long> GetShiPinListByQuality(int quality = 2)
    {
        List<long> l = new List<long>();
        if (Global.Data.JinDanGoodsDataList != null && Global.Data.JinDanGoodsDataList.Count > 0)
        {
            foreach (GoodsData data in Global.Data.JinDanGoodsDataList)
            {
                GoodVO gVo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                if (gVo != null && gVo.Categoriy == 720
                        && gVo.GoodsQuality <= quality)
                {
                    if (!l.Contains(data.Id))
                    {
                        l.Add(data.Id);
                    }
                }
            }
        }
        return l;
    }

    /// <summary>
    /// Stops at the first match. It uses the same test as GetPetListByQuality, so both agree unless
    /// the list changes between the check and the confirm.
    /// </summary>
    private bool HasBluePet(int quality = 2)
    {
        bool has = false;
        if (Global.Data.JinDanGoodsDataList != null && Global.Data.JinDanGoodsDataList.Count > 0)
        {
            foreach (GoodsData data in Global.Data.JinDanGoodsDataList)
            {
                GoodVO gVo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                if (gVo != null && gVo.Categoriy == 9
                        && gVo.GoodsQuality == quality)
                {
                    has = true;
                    break;
                }
            }
        }
        return has;
    }

    /// <summary>
    /// Same early-exit check, using the GetShiPinListByQuality test.
    /// </summary>
    private bool HasBlueShiPin(int quality = 2)
    {
        bool has = false;
        if (Global.Data.JinDanGoodsDataList != null && Global.Data.JinDanGoodsDataList.Count > 0)
        {
            foreach (GoodsData data in Global.Data.JinDanGoodsDataList)
            {
                GoodVO gVo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                if (gVo != null && gVo.Categoriy == 720
                        && gVo.GoodsQuality <= quality)
                {
                    has = true;
                    break;
                }
            }
        }
        return has;
    }

    /// <summary>
    /// Stores the type for the recover handler. For Pet or ShiPin only, it shows the recover button
    /// with the matching label; for other types the button is left as it was.
    /// </summary>
    public void ShowPetBtn(NewDragonUILogic.BaoType baoZangType)
    {
        mBaoZangType = baoZangType;
        if (mBaoZangType == NewDragonUILogic.BaoType.Pet || mBaoZangType == NewDragonUILogic.BaoType.ShiPin)
        {
            // Unity's object test also treats a destroyed button as absent.
            if (m_Btn_PetRecover)
            {
                m_Btn_PetRecover.gameObject.SetActive(true);
                if (mBaoZangType == NewDragonUILogic.BaoType.Pet)
                {
                    m_Btn_PetRecover.Label.text = Localization.Get("STR_JINGLINGHUISHOU0");
                }
                else if (mBaoZangType == NewDragonUILogic.BaoType.ShiPin)
                {
                    m_Btn_PetRecover.Label.text = Localization.Get("STR_SHIPINHUISHOU261");
                }
            }
        }
    }







    /// <summary>
    /// 请求仓库物品
    /// </summary>
    private void GetCangKuData()
    {
        // Asks for fresh goods data for the current mode. CangKu sends the reset-portable-bag
        // command with the role ID, but only while in game and with a network. JingLingCangKu
        // requests its list with argument 2000. ZhongShenCangKu requests its list unless it is
        // empty, in which case it shows a hint. Other modes send nothing.
        if (baoMode == BaoGuoMode.CangKu)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            if (GameUIFrameLogic.GetInstance().Net == null)
            {
                return;
            }

            string str = GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString();
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RESETPORTABLEBAG, str);
        }
        else if (baoMode == BaoGuoMode.JingLingCangKu)
        {
            GameInstance.Game.SpriteGetJinDanGoodsDataList(2000);
        }
        else if (baoMode == BaoGuoMode.ZhongShenCangKu)
        {
            if (Global.Data.ZhongShenGoodsDataList == null || Global.Data.ZhongShenGoodsDataList.Count <= 0)
            {
                Super.HintMainText(Localization.Get("STR_CANGKUZHONGYIJINGMEI250"), 0);
                return;
            }
            GameInstance.Game.SpriteGetZhongShenCangKuDataList();
        }
    }

    /// <summary>
    /// 一键整理CD
    /// </summary>
    private void OnZhengLiCD()
    {
        //记录整理时间，每个背包都有CD， index 0 是人物背包
        if (CurIndex == 0)
        {
            // The cooldown ends at now plus CdTime, in unscaled seconds. For example, at 500.0
            // with CdTime 10, the portable bag is blocked until 510.0. Other bags store their end
            // time in backTime under their ID.
            overTime = Time.realtimeSinceStartup + CdTime;
        }
        else
        {
            if (backTime == null)
            {
                backTime = new Dictionary<int, float>();
            }
            if (backTime.ContainsKey(CurIndex))
            {
                backTime[CurIndex] = Time.realtimeSinceStartup + CdTime;
            }
            else
            {
                backTime.Add(CurIndex, Time.realtimeSinceStartup + CdTime);
            }
        }
        // A running display is stopped before the new one starts, so the mask shows the deadline
        // just stored.
        if (zhengLiCdCorture != null && MainGame._current != null)
        {
            MainGame._current.StopCoroutine(zhengLiCdCorture);
        }
        zhengLiCdCorture = ZhengLiCD();
        if (MainGame._current != null)
        {
            MainGame._current.StartCoroutine(zhengLiCdCorture);
        }
    }
    //切换背包时设置CD 
    public void ChangeZhengLiCD()
    {
        // Reads the stored end time for the bag now in CurIndex. The display restarts only if an
        // end time was ever set; a time already past still starts the coroutine, which clears the
        // label at once. With no end time, the label and mask are cleared directly.
        float temp = 0;
        if (CurIndex == 0)
        {
            temp = overTime;
        }
        else
        {
            if (backTime == null)
            {
                backTime = new Dictionary<int, float>();
            }
            if (backTime.ContainsKey(CurIndex))
            {
                temp = backTime[CurIndex];
            }
        }
        if (zhengLiCdCorture != null && MainGame._current != null)
        {
            MainGame._current.StopCoroutine(zhengLiCdCorture);
        }
        if (temp > 0)
        {
            zhengLiCdCorture = ZhengLiCD();
            if (MainGame._current != null)
            {
                MainGame._current.StartCoroutine(zhengLiCdCorture);
            }
        }
        else
        {
            m_CoolDownCD.text = string.Empty;
            m_MaskImage.fillAmount = 0f;
        }
    }

    public void ClearCD()
    {
    }

    /// <summary>
    /// Every 0.2 s, shows the whole seconds left, rounded up, and sets the mask fill to the
    /// remaining time over CdTime. For example, 7.3 s left of 10 shows "8" with a fill of 0.73.
    /// Both are cleared once the deadline passes. The deadline is read once at the start, so a new
    /// deadline for the same bag needs a restart.
    /// </summary>
    private IEnumerator ZhengLiCD()
    {
        float bLine = 0;
        if (CurIndex == 0)
        {
            bLine = overTime;
        }
        else
        {
            if (backTime != null && backTime.ContainsKey(CurIndex))
            {
                bLine = backTime[CurIndex];
            }
        }
        while (Time.realtimeSinceStartup < bLine)
        {
            yield return new WaitForSeconds(0.2f);
            m_CoolDownCD.text = Mathf.CeilToInt(bLine - Time.realtimeSinceStartup).ToString();
            m_MaskImage.fillAmount = (bLine - Time.realtimeSinceStartup) / CdTime;
        }
        m_CoolDownCD.text = string.Empty;
        m_MaskImage.fillAmount = 0f;
    }

    /// <summary>
    /// 检查是否正在CD时光中
    /// </summary>
    /// <returns></returns>
    private bool IsZhengLiCDing()
    {
        // True while the current bag's stored end time lies in the future. A bag with no entry
        // counts as 0 and is never cooling down.
        float bLine = 0;
        if (CurIndex == 0)
        {
            bLine = overTime;
        }
        else
        {
            if (backTime != null && backTime.ContainsKey(CurIndex))
            {
                bLine = backTime[CurIndex];
            }
        }
        return Time.realtimeSinceStartup < bLine;
    }

    /// <summary>
    /// 确定了开格子事件
    /// </summary>
    protected void HandleBtn_OpenGrids_OK()
    {
        // Hides the window and reads the cost back from the cost label; if the role's UserMoney is
        // lower, it opens the guide window instead. The portable bag goes through
        // Handle_C2S_OpenGird. Other bags send an unlock-grid request under isLock, with
        // wantToAddGridsNum and the cost, when the role has data for the bag.
        this.m_OpenGrid.SetActive(false);
        var val = Global.SafeConvertToInt32(m_LblOpeningGridsCost.text);
        if (Global.Data.roleData != null && val > Global.Data.roleData.UserMoney)
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            return;
        }
        if (CurIndex == 0)
        {
            this.Handle_C2S_OpenGird();
        }
        else
        {
            if (!isLock)
            {
                isLock = true;
                if (Global.Data.roleData != null)
                {
                    BagGridData bg = Global.Data.roleData.GetCangKuByID(CurIndex);
                    if (bg != null)
                    {
                        selectIndex = CurIndex;
                        GameInstance.Game.SendUnLockCangKuGrid(CurIndex, wantToAddGridsNum, val);
                    }
                }
            }
            else
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
            }
        }       
    }
    //设置没有物品时的背景格子
    protected void SetNoneGoodIcon(int pos)
    {
        // If an item icon sits at pos, ResetGoodIcon empties it and its frame is restyled.
        // Otherwise an existing background sprite is shown and restyled, and its click handler is
        // removed, so a newly opened cell no longer brings up the open-grid window. Does nothing
        // if neither exists.
        GameObject go = null;
        if (this.ResetGoodIcon(pos))
        {
            GoodsIcon goodsIcon = showDict[pos].GetComponent<GoodsIcon>();
            goodsIcon.BackgroundSprite.spriteName = "WuPinKuang_Di01";
            return;
        }
        else if (backSpriteDict.TryGetValue(pos, out go) && null != go)
        {
            go.SetActive(true);
            UISprite backSprite = go.GetComponent<UISprite>();
            if (null != backSprite)
            {
                backSprite.spriteName = "WuPinKuang_Di01";
            }
            if (backSprite != null)
            {
                UIEventListener eventListener = backSprite.GetComponent<UIEventListener>();
                if (eventListener != null)
                {
                    eventListener.onClick = null;
                }
            }
            return;
        }
    }

    /// <summary>
    /// After openNum portable bag grids open, turns the last openNum open cells into empty cells,
    /// counting back from ExtGridNum − 1. For example, ExtGridNum 45 with openNum 3 updates cells
    /// 44, 43 and 42. Below 120 open, cell ExtGridNum becomes the next locked cell being opened; at
    /// 120 or more, the countdown label is hidden.
    /// </summary>
    public void ExpandGrid(int openNum)
    {
        for (int i = 0; i < openNum; i++)
        {
            SetNoneGoodIcon(Global.Data.roleData.MyPortableBagData.ExtGridNum - 1 - i);
        }

        int maxGrid = 120;
        if (Global.Data.roleData.MyPortableBagData.ExtGridNum < maxGrid)
        {

            this.AddUnuseGoodIcon(m_BagTable.transform, Global.Data.roleData.MyPortableBagData.ExtGridNum, true);
        }
        if (Global.Data.roleData.MyPortableBagData.ExtGridNum >= maxGrid)
        {
            m_OpenGridTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sends the open-by-payment command built from role ID, grid count, the value 2 and the cost
    /// read from the label, joined with ":" separators. It then shows the network wait indicator.
    /// Does nothing outside the game or without a network.
    /// </summary>
    protected void Handle_C2S_OpenGird()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        string str = TMTools.GetStringWithSplitStr(":", new object[] { GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), this.wantToAddGridsNum, 2, Global.SafeConvertToInt32(this.m_LblOpeningGridsCost.text) });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_EXTGRIDBYYUANBAO, str);
        Super.ShowNetWaiting();
	}
    /// <summary>
    /// 显示扩展背包界面的UI
    /// </summary>
    /// <param name="onlineExtTime">已经开始在线开格子的时间</param>
    public void ShowExtWindow(int onlineExtTime)
    {
        // Fills in and shows the confirm window: the cost for wantToAddGridsNum grids given the
        // elapsed time, and the grid count. The remaining time is the cost at zero elapsed time,
        // times 300 for the portable bag or times the bag's Time_Parameter for other bags. Elapsed
        // time is then subtracted and the result is clamped at 0.
        int needYuanBao = 0;
        if (BeiBaoLogic.CurIndex == 0)
        {
            needYuanBao = Global.GetExtBagGridNeedYuanBao(wantToAddGridsNum, onlineExtTime, BaoGuoMode.CangKu);//钻石开格子
        }
        else
        {
            needYuanBao = Global.GetCangKuBagGridNeedYuanBao(wantToAddGridsNum, onlineExtTime);
        }
        this.m_LblOpeningGridsCost.text = (needYuanBao >= 0 ? needYuanBao.ToString() : "0");
        this.m_LblOpeningGridsCount.text = this.wantToAddGridsNum.ToString();

        int lessYuanBao = 0;
        int onceTime = 0;
        if (BeiBaoLogic.CurIndex == 0)
        {
            lessYuanBao = Global.GetExtBagGridNeedYuanBao(wantToAddGridsNum, 0, BaoGuoMode.CangKu);
            onceTime = lessYuanBao * 300;
        }
        else
        {
            lessYuanBao = Global.GetCangKuBagGridNeedYuanBao(wantToAddGridsNum, 0);
            BagSystemVO bag = BagSystemVO.GetDataByID(CurIndex);
            if (bag != null)
            {
                onceTime = lessYuanBao * bag.Time_Parameter;
            }
        }
        onceTime -= onlineExtTime;
        onceTime = onceTime >= 0 ? onceTime : 0;
        if (this.m_LblOpeningGridsTime != null)
        {
            // Under a day, the label shows hours, minutes and seconds; otherwise it shows days,
            // hours and minutes. For example, 3725 s is 1 h 2 min 5 s, and 90061 s is 1 day 1 h 1
            // min.
            long day = onceTime / 86400;
            if (day == 0)
            {
                this.m_LblOpeningGridsTime.text = string.Format(Localization.Get("STR_SHIFENMIAO5402"), onceTime % 86400 / 3600, onceTime % 3600 / 60, onceTime % 3600 % 60);
            }
            else
            {
                this.m_LblOpeningGridsTime.text = string.Format(Localization.Get("STR_TIANSHIFEN2905"), onceTime / 86400, onceTime % 86400 / 3600, onceTime % 3600 / 60);
            }
        }
        if (this.m_OpenGrid != null)
        {
            this.m_OpenGrid.SetActive(true);
        }
    }

    /// <summary>
    /// Handles a click on a locked cell. The grids to open run from the first locked cell through
    /// the clicked one, so with 40 open, a click on cell 42 asks for 3. The portable bag first
    /// queries its open tick from the server. Other bags show the window at once, using the bag's
    /// m_openTick as elapsed time.
    /// </summary>
    protected void OnClickDisableGrid(GameObject ev)
    {
        BackGroundDate date = ev.GetComponent<BackGroundDate>();
        if (date == null)
        {
            return;
        }
        int tempIndex = date.backIndex;
        if (tempIndex < 0)
            return;
        int gridsToOpen = 0;
        long onlineExtTime = 0;
        if (BeiBaoLogic.CurIndex == 0)
        {
            if (Global.Data.roleData != null)
            {
                gridsToOpen = (tempIndex - Global.Data.roleData.MyPortableBagData.ExtGridNum) + 1;
            }
        }
        else
        {
            if (Global.Data.roleData != null)
            {
                BagGridData bg = Global.Data.roleData.GetCangKuByID(CurIndex);
                if (bg != null)
                {
                    gridsToOpen = (tempIndex - bg.m_size) + 1;
                    onlineExtTime = bg.m_openTick;
                }
            }
        }
        this.wantToAddGridsNum = gridsToOpen;
        if (BeiBaoLogic.CurIndex == 0)
        {
            this.Handle_C2S_AskOpenGirds();
        }
        else if (Instance != null)
            Instance.ShowExtWindow((int)onlineExtTime);
    }

    /// <summary>
    /// Handle_C2S_AskOpenGirds
    /// </summary>
    public void Handle_C2S_AskOpenGirds()
    {
        // Sends the query for the portable bag's open-grid tick with the role ID. Unlike the
        // other-bag path, no window is shown here. Does nothing outside the game or without a
        // network.
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        string str = GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString();
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERYOPENPORTABLEGRIDTICK, str);
    }

    /// <summary>
    /// Only JingLingCangKu is checked: a missing or empty list shows a hint and returns false.
    /// Every other mode returns true.
    /// </summary>
    private bool IsCanGet()
    {
        if (BaoMode == BaoGuoMode.JingLingCangKu)
        {
            if (Global.Data.JinDanGoodsDataList == null || Global.Data.JinDanGoodsDataList.Count <= 0)
            {
                Super.HintMainText(Localization.Get("STR_CANGKUZHONGWUDAOJU5405"), 0);
                return false;
            }
        }
        return true;
    }

    //===============================================

    public void OpenBackpackShop()
    {
    }

    /// <summary>
    /// 找到新获得的物品
    /// </summary>
    /// <param name="oldList">之前的物品列表</param>
    /// <param name="newList">新的物品列表</param>
    /// <returns>返回得到的物品</returns>
    public GoodsData FindNewGoodsFormHouse(List<GoodsData> oldList, List<GoodsData> newList)
    {
        // Returns the first item in newList with no match in oldList on both Id and GoodsID, or
        // null if there is none. It also returns null when either list is null or empty, so an
        // item added to an empty store is not reported.
        if (oldList == null || oldList.Count == 0 || newList == null || newList.Count == 0)
        {
            return null;
        }
        for (int i = 0; i < newList.Count; i++)
        {
            GoodsData goods = newList[i];
            if (!this.ExisitGoods(oldList, goods))
            {
                return goods;
            }
        }
        return null;
    }
    /// <summary>
    /// A linear scan, so FindNewGoodsFormHouse makes up to old count × new count comparisons.
    /// </summary>
    private bool ExisitGoods(List<GoodsData> oldList, GoodsData gd)
    {
        for (int i = 0; i < oldList.Count; i++)
        {
            GoodsData goods = oldList[i];
            if (goods.Id == gd.Id && goods.GoodsID == gd.GoodsID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 从中神通的列表中移除物品
    /// </summary>
    /// <param name="gd">The gd.</param>
    public void RemoveZhongShenCangKuGoodIcon(GoodsData gd)
    {
        // Resets the left UI when the list is already missing or empty, then empties the cell
        // showing an item with gd's Id, if there is one.
        if (Global.Data.ZhongShenGoodsDataList == null || Global.Data.ZhongShenGoodsDataList.Count <= 0)
        {
            this.ResetLeftUI();
        }
        int index = this.GetGoodsIconPos(gd);
        if (index >= 0)
        {
            this.SetNoneGoodIcon(index);
        }
    }

    /// <summary>
    /// Same steps as RemoveZhongShenCangKuGoodIcon, checked against occupationChangeBag.
    /// </summary>
    public void RemoveOccupatinChangeCangKuGoodIcon(GoodsData gd)
    {
        if (Global.Data.occupationChangeBag == null || Global.Data.occupationChangeBag.Count <= 0)
        {
            this.ResetLeftUI();
        }
        int index = this.GetGoodsIconPos(gd);
        if (index >= 0)
        {
            this.SetNoneGoodIcon(index);
        }
    }

    /// <summary>
    /// 移除宝藏库中得物品
    /// </summary>
    /// <param name="gd">The gd.</param>
    public void RemoveHouseBaoZangGoodIcon(GoodsData gd)
    {
        // Same steps, checked against JinDanGoodsDataList.
        if (Global.Data.JinDanGoodsDataList == null || Global.Data.JinDanGoodsDataList.Count <= 0)
        {
            this.ResetLeftUI();
        }
        int index = this.GetGoodsIconPos(gd);
        if (index >= 0)
        {
            this.SetNoneGoodIcon(index);
        }
    }

    /// <summary>
    /// 移除一个家园库房Icon
    /// </summary>
    /// <param name="gd">The gd.</param>
    public void RemoveHouseCangkuIcon(GoodsData gd)
    {
        // Empties the matching cell without checking any list or resetting the left UI.
        int index = GetGoodsIconPos(gd);
        if (index >= 0)
        {
            this.SetNoneGoodIcon(index);
        }
    }

    /// <summary>
    /// 添加一个家园库房
    /// </summary>
    /// <param name="gd">The gd.</param>
    public void AddHouseCangkuIcon(GoodsData gd)
    {
        // Adds only when the portable list exists, whatever the current mode. AddBackpackGoods
        // then checks the mode's own list.
        if (Global.Data.PortableGoodsDataList != null && gd != null)
        {
            AddBackpackGoods(gd);
        }
    }
    /// <summary>
    /// 添加一个家园库房
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="index"></param>
    public void AddHouseCangkuIcon(GoodsData gd, int index)
    {
        // No list check here; AddBackpackGoods still requires the mode's list to exist.
        if (gd != null)
        {
            AddBackpackGoods(gd, index);
        }
    }
    /// <summary>
    /// 重置左侧UI状态
    /// </summary>
    public void ResetLeftUI()
    {
        // Turns off both selection markers and sets the clear-up label back to its default text.
        this.m_SelectSprite.SetActive(false);
        this.m_SelectClearUpSprite.SetActive(false);
        ((UILabel)this.m_Btn_ClearUp.transform.GetChild(0).GetComponent<UILabel>()).text = Localization.Get("STR_Backpack_HouseBathDeal");
    }
    /// <summary>
    /// Matches on Id only and returns the first matching key in enumeration order, or -1 when no
    /// shown item matches.
    /// </summary>
    private int GetGoodsIconPos(GoodsData data)
    {
        if (this.showGoodsData != null && this.showGoodsData.Count > 0)
        {
            DictionaryView<int, GoodsData>.Enumerator goodEnum = this.showGoodsData.GetEnumerator();
            while (goodEnum.MoveNext())
            {
                if (goodEnum.Current.Value != null)
                {
                    if (goodEnum.Current.Value.Id == data.Id)
                    {
                        return goodEnum.Current.Key;
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 从中转仓库拿去物品到某个格子
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="newIndex"></param>
    public static void MoveGoodsToNewCangKu(GoodsData gd, int newIndex, int oldIndex = 0)
    {
        // Static mover, used by HouseMouseLeftButtonUp and callable without an instance. For
        // oldIndex 1014 or 1015, the item moves into the bag once there is room. Other sources are
        // checked by config category, and categories 50 and 302 are refused with hints. A non-zero
        // newIndex moves into that bag if it can take one more item; newIndex 0 moves out of
        // oldIndex if GoodsManager accepts the item. Every send is guarded by isLock.
        if (oldIndex == 1014)
        {
            if (GoodsManager.IsBagFull(0, 1))
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_SURFACE_BAGFULL"), 0);
                return;
            }
            //中神道具，暂时需求是整个背包可以放同样的该类物品
            if (!isLock)
            {
                isLock = true;
                GameInstance.Game.SendMoveCangKuData(gd.Id, 0, oldIndex, 0);
            }
            else
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
            }
        }
        else if (oldIndex == 1015)
        {
            if (GoodsManager.IsBagFull(0, 1))
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_SURFACE_BAGFULL"), 0);
                return;
            }
            //职业更改道具
            if (!isLock)
            {
                isLock = true;
                GameInstance.Game.SendMoveCangKuData(gd.Id, 0, oldIndex, 0);
            }
            else
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
            }
        }
        else
        {
            // With no config entry for the item, nothing is sent and no hint is shown.
            GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (goodvo != null)
            {
                switch (goodvo.Categoriy)
                {
                    case 50:
                        Super.HintMainText(TMUITool.GetStringByLocalization("STR_CANGKU_NOTASKITEM"), 0);
                        break;
                    case 302:
                        Super.HintMainText(TMUITool.GetStringByLocalization("STR_CANGKU_NOGIFTBAG"), 0);
                        break;
                    default:
                        if (newIndex != 0)
                        {
                            // A missing NewCangKuGoodsDataList counts as 0 items for the capacity
                            // check.
                            if (Global.CanCangKuAddGoods(newIndex, (Global.Data.NewCangKuGoodsDataList != null ? Global.Data.NewCangKuGoodsDataList.Count : 0)))
                            {
                                if (!isLock)
                                {
                                    isLock = true;
                                    GameInstance.Game.SendMoveCangKuData(gd.Id, newIndex, 0, 0);
                                }
                                else
                                {
                                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
                                }
                            }
                            else
                            {
                                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_CANGKU_FULL"), 0);
                            }
                        }
                        else
                        {
                            if (GoodsManager.CanAddGoods(gd.GoodsID, gd.GCount, gd.Binding, gd.Endtime))
                            {
                                if (!isLock)
                                {
                                    isLock = true;
                                    GameInstance.Game.SendMoveCangKuData(gd.Id, 0, oldIndex, 0);
                                }
                                else
                                {
                                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_WORKING_LOCK"), 0);
                                }
                            }
                            else
                            {
                                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_CANGKU_FULL"), 0);
                            }
                        }
                        break;
                }
            }
        }
    }
}
