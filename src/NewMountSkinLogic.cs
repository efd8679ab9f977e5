/*
 * Runs a full-screen window for mount skins. It splits the configured skin list into pages of
 * eight in a scroll view, lets the player pick a skin, and shows that skin's model, stats,
 * remaining time and the equip, remove or activate controls. Picking an item always goes through
 * ClickMountItem, which stores the skin in curXnd and then refreshes the buttons, the attribute
 * rows and the time row, in that order. The action buttons record the skin in the static
 * selectIndex and send a server command; when the exchange reply arrives, the role's mount data is
 * replaced and the list is rebuilt around the same skin. Update runs the model's action cycle and
 * a once-per-second countdown while less than a day is left.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using UnityEngine;
using AldaRix.Common;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

/// <summary>
/// Window logic built on SelroRel. Widgets are bound by name in InitializeComponent, and the
/// refresh methods share the private fields below as their state.
/// </summary>
public class NewMountSkinLogic : SelroRel
{
	//组件列表，和成员的UI名称保持一致
	protected TMButton m_Rade;
    protected TMButton m_GetMount;
    protected TMButton m_Dismiss;
    protected TMButton m_Activiate;
    protected UILabel m_Name;
    protected UILabel m_Level;
    protected UILabel m_LeftTimeText;
    protected UILabel m_MoveSpeed;
    protected UILabel m_LeftTimeLabel;
    protected UILabel m_LimitLabel;
    protected UILabel m_DetailInfo;
    protected UILabel m_WeiHuoDeLabel;
    protected GameObject m_ModalPart;
    protected GameObject m_GoodsIconPoint;
    protected GameObject m_ItemContainer;
    protected GameObject m_Item;
    protected UIGrid m_PageDotTable;
    protected UIScrollView m_MountList;
    protected UIGrid m_AttributeGrid;
    protected GameObject m_AttributeItem;
    private GameObject m_PageDot;
    protected GameObject m_PageDotSelect;
    protected GameObject m_UpHongDian;
    protected GameObject m_SpecialLabel;

    /// <summary>
    /// Child names used to find each widget; they must match the object names in the loaded UI.
    /// </summary>
    protected const string n_Rade = "Rade";
    protected const string n_GetMount = "GetMount";
    protected const string n_Dismiss = "Dismiss";
    protected const string n_Activiate = "Activiate";
    protected const string n_Name = "Name";
    protected const string n_Level = "Level";
    protected const string n_LeftTimeText = "LeftTimeText";
    protected const string n_MoveSpeed = "MoveSpeed";
    protected const string n_LeftTimeLabel = "LeftTimeLabel";
    protected const string n_LimitLabel = "LimitLabel";
    protected const string n_DetailInfo = "DetailInfo";
    protected const string n_WeiHuoDeLabel = "WeiHuoDeLabel";
    protected const string n_ModalPart = "ModalPart";
    protected const string n_GoodsIconPoint = "GoodsIconPoint";
    protected const string n_ItemContainer = "ItemContainer";
    protected const string n_Item = "Item";
    protected const string n_PageDotTable = "PageDotTable";
    protected const string n_MountList = "MountList";
    protected const string n_AttributeGrid = "AttributeGrid";
    protected const string n_PageDot = "PageDot";
    protected const string n_PageDotSelect = "PageDotSelect";
    protected const string n_UpHongDian = "UpHongDian";
    /// <summary>
    /// Looked up inside each list item, not on the window itself, to find that item's red dot.
    /// </summary>
    protected const string n_HongDian = "HongDian";
    protected const string n_AttributeItem = "AttributeItem";
    protected const string n_SpecialLabel = "SpecialLabel";

    /// <summary>
    /// Skins per page. With 17 skins, InitMountList builds 17 / 8 = 2 full pages plus one page for
    /// the remainder, 3 pages in all.
    /// </summary>
    private const int TABLE_MAX = 8;

    /// <summary>
    /// Full duration of the selected skin, copied from its Time in ClickMountItem. ProcessTimeLabel
    /// subtracts the elapsed seconds from it.
    /// </summary>
    private int AllTime = 0;
    /// <summary>
    /// Skin config row that is currently selected. It is null until the first item is clicked, and
    /// the click handlers read it.
    /// </summary>
    private DuiHuanMountsVO curXnd;
    private Server.Data.MountsDataV2 curMountData;
    private GoodsIcon m_goodsIcon;
    /// <summary>
    /// Last item clicked. NotifeMountData clicks it again after a rebuild, and while it is null a
    /// server update does not redraw the list.
    /// </summary>
    private GameObject firstObj;
    /// <summary>
    /// Value label of the time row. RefreshAttribute finds it and RefreshTime writes to it.
    /// </summary>
    private UILabel AttributeValue;
    /// <summary>
    /// Whether the need-goods cover the selected skin's cost. Only RefreshButton writes it, and
    /// OnActiviateClick reads it.
    /// </summary>
    private bool curEnough = false;
    /// <summary>
    /// Maps a page index to that page's UITable object, so a page dot can center the scroll view on
    /// its page.
    /// </summary>
    private Dictionary<int, GameObject> tableDic = null;

    /// <summary>
    /// Created together with the window object; Close disposes it and sets it to null.
    /// </summary>
    private NewMountManager newMountManager = new NewMountManager();
    public NewMountSkinLogic() { }

    /// <summary>
    /// Index of the page now centered, used to place the selected page dot. It is -1 until a page
    /// has been set.
    /// </summary>
    private int selectab      = -1;
    /// <summary>
    /// Seconds still left on the selected skin, written by ProcessTimeLabel. Update counts down
    /// only while this is above 0 and below one day.
    /// </summary>
    private int leftTimeValue = 0;                                 //剩余时间
    /// <summary>
    /// Collects frame time so the countdown refreshes once per whole second.
    /// </summary>
    private float deltaTimes = 0f;
    private float deltaAnimTimer = 0f;                             //坐骑动画计时器
    private long  startTime = -1;

    /// <summary>
    /// Skin ID to select when the list is rebuilt. The action buttons set it before sending their
    /// server command, so the reply redraws the same skin. It is static, so every instance shares
    /// it, and Close resets it to -1 so the next opening selects the skin in use.
    /// </summary>
    public static int selectIndex = -1;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_NewMountSkin;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Close()
    {
        // 清除数据
        if (newMountManager != null)
        {
            // The model manager loads into m_ModalPart, so it is disposed before that part's
            // children are destroyed below.
            newMountManager.Dispose();
            newMountManager = null;
        }
        if (tableDic != null)
        {
            tableDic.Clear();
            tableDic = null;
        }
        // Removes everything attached under the model part, including the stand added in
        // OnUILoadFinish, before the scene manager destroys its stand.
        NGUITools.DestroyGameObjectChild(m_ModalPart);
        UISceneManager.Instance.DistroyMountTaiZi();
        ClearTableDic();
        // Resetting the shared selection makes the next opening fall back to the skin in use, or
        // to the first skin.
        selectIndex = -1;

        // 隐藏窗体对象
        base.Close();
    }

    public override void Open()
    {
        // Reopening a window that is already open first closes it, so its old model, page map and
        // selection are torn down.
        if (isOpen())
        {
            Close();
        }
        // The full-screen flag is set before base.Open runs.
        m_bIsFullScreenUI = true;
        base.Open(); //默认直接打开

        LoadUIByPath(UIConst.UI_NewMountSkin_Path);
        OpenForm();
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenMount", 1.0f, 0, false);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The scene stand is created only when the scene manager has none yet. It is then attached
        // under the model part so the skin model shows on it.
        if (UISceneManager.Instance != null && UISceneManager.Instance.MountTaiZiGameObj == null)
        {
            UISceneManager.Instance.ShowMountUIScene();
            if (UISceneManager.Instance.MountTaiZiGameObj != null)
            {
                m_ModalPart.GetComponent<Modal3DShow>().AddChild(UISceneManager.Instance.MountTaiZiGameObj);
            }
        }
        // The list must be built before the using markers are refreshed at the end of this method,
        // because NotifeMountDataAll walks the pages built here.
        InitMountList();

        UICenterOnChild UICenterChild = m_MountList.transform.GetComponent<UICenterOnChild>();
        if (UICenterChild != null)
        {
            // When the scroll view snaps to a page, the page's name (its index, set by
            // InitMountList) gives the page number for the selected dot. Names that are not
            // numbers are ignored.
            UICenterChild.onCenter = (GameObject e) =>
            {
                int index = -1;
                if (int.TryParse(e.name, out index))
                {
                    selectab = index;
                    if (m_PageDotSelect != null && m_PageDotTable.transform.childCount > 0)
                    {
                        // Integer division happens before the float conversion. With 5 dots, halfn
                        // is 2 and harf is 0; with 4 dots, halfn is 2 and harf is 0.5. Either way
                        // the dot positions are centered around zero.
                        float halfn = m_PageDotTable.transform.childCount / 2;
                        float harf = (m_PageDotTable.transform.childCount % 2) != 0 ? 0f : 0.5f;
                        // For example, with 4 dots each 30 wide, page 0 gives (0 - 2 + 0.5) * 30 =
                        // -45 and page 3 gives (3 - 2 + 0.5) * 30 = 45.
                        float x = (selectab - halfn + harf) * m_PageDotTable.transform.GetChild(0).GetComponent<UIWidget>().width;
                        // The vertical term is nonzero only past page 16; up to that page, the
                        // marker stays on the first row.
                        float y = (selectab > 16 ? selectab / 16 - halfn / 16 / 2f : 0f) * m_PageDotTable.transform.GetChild(0).GetComponent<UIWidget>().height;
                        Vector3 bottomPos = new Vector3(x, y, 0);
                        // The fixed offsets are added to the computed position before it is
                        // applied to the selected-dot marker.
                        m_PageDotSelect.transform.localPosition = new Vector3(bottomPos.x + 135, bottomPos.y + 69, bottomPos.z);
                    }
                }
            };
        }
        NotifeMountDataAll();
    }

    //初始化按钮的事件回调
    protected override void InitializeComponent(bool bSuccess)
    {
        // 查找控件
        m_Rade = GetTMButton(n_Rade);
        m_GetMount = GetTMButton(n_GetMount);
        m_Dismiss = GetTMButton(n_Dismiss);
        m_Activiate = GetTMButton(n_Activiate);
        m_Name = GetLabel(n_Name);
        m_Level = GetLabel(n_Level);
        m_LeftTimeText = GetLabel(n_LeftTimeText);
        m_MoveSpeed = GetLabel(n_MoveSpeed);
        m_LeftTimeLabel = GetLabel(n_LeftTimeLabel);
        m_LimitLabel = GetLabel(n_LimitLabel);
        m_DetailInfo = GetLabel(n_DetailInfo);
        m_WeiHuoDeLabel = GetLabel(n_WeiHuoDeLabel);
        m_ModalPart = GetGameObject(n_ModalPart);
        m_GoodsIconPoint = GetGameObject(n_GoodsIconPoint);
        m_ItemContainer = GetGameObject(n_ItemContainer);
        m_Item = GetGameObject(n_Item);
        m_AttributeItem = GetGameObject(n_AttributeItem);
        m_SpecialLabel = GetGameObject(n_SpecialLabel);
        m_PageDotTable = GetGrid(n_PageDotTable);
        m_MountList = GetUIScrollView(n_MountList);
        m_AttributeGrid = GetGrid(n_AttributeGrid);
        m_PageDot = GetGameObject(n_PageDot);
        m_PageDotSelect = GetGameObject(n_PageDotSelect);
        m_UpHongDian = GetGameObject(n_UpHongDian);
        // 添加按钮事件
        m_Rade.MouseLeftButtonUp = OnRadeClick;
        m_GetMount.MouseLeftButtonUp = OnGetMountClick;
        m_Dismiss.MouseLeftButtonUp = OnDismissClick;
        m_Activiate.MouseLeftButtonUp = OnActiviateClick;
    }

    /// <summary>
    /// 装备
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnRadeClick(GameObject go)
    {
        // The skin ID is kept so that the list rebuilt after the server reply selects this skin
        // again.
        selectIndex = curXnd.ID;
        GameInstance.Game.CMD_SPR_MOUNTLIST_TAKESKIN(curXnd.ID);
    }

    /// <summary>
    ///  获得坐骑
    /// </summary>
    /// <param name="go"></param>
    private void OnGetMountClick(GameObject go)
    {
        if (curXnd != null)
        {
            // Opens the obtain guide for the goods tied to the selected skin; nothing happens
            // before a skin is selected.
            Super.ShowGuideWindow(curXnd.GoodsID);
        }
    }
   
    private void OnDismissClick(GameObject go)
    {
        selectIndex = curXnd.ID;
        // Sending 0 instead of a skin ID is the request that takes off the current skin. The
        // selection still points at this skin, so it stays shown after the reply.
        GameInstance.Game.CMD_SPR_MOUNTLIST_TAKESKIN(0);
    }

    /// <summary>
    /// 激活
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnActiviateClick(GameObject go)
    {
        // A shortfall blocks activation only when the skin needs goods. In that case the player
        // gets the obtain guide for those goods and a hint, and no request is sent.
        if (!curEnough && curXnd.NeedGoodsID > 0)
        {
            Super.ShowGuideWindow(curXnd.NeedGoodsID);
            Super.HintMainText(Localization.Get("STR_JIHUOSUIPIANBUZU423"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        selectIndex = curXnd.ID;
        // The exchange reply is handled by the observer registered in RegisterSocketEvent.
        GameInstance.Game.CMD_SPR_MOUNTLIST_EXCHANGE(curXnd.ID);
    }

    /// <summary>
    /// A skin made active answers the mount, which becomes the role's before the list redraws.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MOUNTSV2EXCHANGE, e =>
        {
            // The whole payload, from offset 0 to its full length, is deserialized into a new
            // MountsDataV2 that replaces the role's copy.
            Global.Data.roleData.mountsDataV2 = DataHelperEx.BytesToObject<MountsDataV2>(e.bytesData, 0, e.bytesData.Length);
            UseMounts();
        });
    }

    /// <summary>
    /// 使用坐骑
    /// </summary>
    public void UseMounts()
    {
        // Caches the role's mount data. A null value leaves the window as it is.
        curMountData = Global.Data.roleData.mountsDataV2;
        if (curMountData == null)
        {
            return;
        }
        NotifeMountData(curMountData);
    }

    /// <summary>
    /// 初始化坐骑列表
    /// </summary>
    private void InitMountList()
    {
        // The old page map is dropped and a new one is built, because pages are reindexed on every
        // call.
        ClearTableDic();
        tableDic = new Dictionary<int, GameObject>();
        ListView<DuiHuanMountsVO> datas = DuiHuanMountsVO.GetSkinList();
        // The page count is the ceiling of skins / 8: 16 skins give 2 pages, and 17 give 3.
        int tableCont = (datas.Count / TABLE_MAX) + ((datas.Count % TABLE_MAX) > 0 ? 1 : 0);

        if (m_PageDotTable != null)
        {
            // Existing pages and dots are counted first, so they can be reused and only the
            // missing ones are cloned.
            int itemCont = m_MountList.transform.childCount;
            int tableCountNum = m_PageDotTable.transform.childCount;

            for (int i = 0; i < tableCont; i++)
            {
                GameObject table = null;
                // Page i reuses the scroll view's i-th child when there is one; otherwise a copy
                // of the container template is added.
                if (itemCont > i)
                {
                    table = m_MountList.transform.GetChild(i).gameObject;
                }
                else
                {
                    table = NGUITools.AddChild(m_MountList.gameObject, m_ItemContainer);
                }
                // Pages sit 420 units apart horizontally. Each page is named by its index so that
                // the center callback and the page dots can parse it back.
                table.transform.localPosition = new Vector3(420 * i, 0, 0);
                table.SetActive(true);
                table.name = i.ToString();
                UITable uitable = table.transform.GetComponentInChildren<UITable>();
                if (uitable != null)
                {
                    List<Transform> list = uitable.GetChildList();
                    int childCont = list == null ? 0 : list.Count;
                    for (int j = 0; j < TABLE_MAX; j++)
                    {
                        // k is the skin's position in the whole list; page 1, slot 2 is skin 1 * 8
                        // + 2 = 10. Slots past the last skin are skipped.
                        int k = i * TABLE_MAX + j;
                        if (k < datas.Count)
                        {
                            DuiHuanMountsVO vo = datas[k];
                            GameObject item = null;
                            // Slot j reuses the table's j-th child when there is one; otherwise a
                            // copy of the item template is added.
                            if (childCont > j)
                            {
                                item = list[j].gameObject;
                            }
                            else
                            {
                                item = NGUITools.AddChild(uitable.gameObject, m_Item);
                            }
                            SetIcon(item, vo);
                            item.SetActive(true);
                            // The item's name is the skin ID, which ClickMountItem and
                            // NotifeMountDataAll parse back.
                            item.name = vo.ID.ToString();

                            int index = AldaRix.GameEngine.Logic.Global.Data.roleData.mountsDataV2.UsingSkinID;
                            // A pending selectIndex wins, and only the item with that ID is
                            // selected. Without one, the skin in use is selected, or the first
                            // skin when none is in use (ID 0 or less).
                            if (selectIndex >= 0)
                            {
                                if (vo.ID == selectIndex)
                                {
                                    item.GetComponent<UIToggle>().value = true;
                                    // Selecting calls ClickMountItem directly, so the detail panel
                                    // is filled during the build and firstObj points at this item.
                                    ClickMountItem(item);
                                }
                            }
                            else if ((index <= 0 && k == 0) || (index > 0 && vo.ID == index))
                            {
                                item.GetComponent<UIToggle>().value = true;
                                ClickMountItem(item);
                            }
                            SetIconUsing(item, (vo.ID == AldaRix.GameEngine.Logic.Global.Data.roleData.mountsDataV2.UsingSkinID));
                            // Later taps go through the same ClickMountItem path.
                            UIEventListener.Get(item).onClick = ClickMountItem;
                        }
                    }
                    // The first page with a table becomes the current page when none was set yet,
                    // and its table is asked to reposition.
                    if (selectab < 0 && i == 0)
                    {
                        selectab = i;
                        uitable.repositionNow = true;
                    }
                    tableDic.Add(i, uitable.gameObject);
                }
            }

            // selectab can still be negative here only when no first page with a table was built,
            // so the scroll view is reset to its start.
            if (selectab < 0)
            {
                m_MountList.ResetPosition();
            }

            int index2 = 0;
            GameObject dotObj = null;
            // Dots beyond the page count are hidden, not destroyed, so a later build with more
            // pages can reuse them.
            if (tableCountNum > tableCont)
            {
                index2 = tableCont;
                for (; index2 < tableCountNum; index2++)
                {
                    m_PageDotTable.transform.GetChild(index2).gameObject.SetActive(false);
                }
            }

            index2 = 0;
            // One dot per page, reused or cloned, named by its page index.
            for (; index2 < tableCont; index2++)
            {
                if (index2 < tableCountNum)
                {
                    dotObj = m_PageDotTable.transform.GetChild(index2).gameObject;
                }
                else
                {
                    dotObj = NGUITools.AddChild(m_PageDotTable.gameObject, m_PageDot.gameObject);
                }
                dotObj.name = index2.ToString();
                dotObj.SetActive(true);

                // A tap on a dot moves the marker, takes the page index from the dot's name and
                // centers the scroll view on the parent of that page's table object. It then
                // recomputes the marker position with the same formula as the center callback.
                UIEventListener.Get(dotObj).onClick = delegate(GameObject e)
                {
                    m_PageDotSelect.transform.localPosition = e.transform.localPosition;
                    selectab = 0;
                    // TryParse writes 0 when the name is not a number, which selects the first
                    // page.
                    int.TryParse(e.name, out selectab);
                    UICenterOnChild UICenterChild = m_MountList.transform.GetComponent<UICenterOnChild>();
                    if (UICenterChild != null)
                    {
                        UICenterChild.CenterOn(tableDic[selectab].transform.parent);
                    }

                    float halfn = m_PageDotTable.transform.childCount / 2;
                    float harf = (m_PageDotTable.transform.childCount % 2) != 0 ? 0f : 0.5f;
                    float x = (selectab - halfn + harf) * m_PageDotTable.transform.GetChild(0).GetComponent<UIWidget>().width;
                    float y = (selectab > 16 ? selectab / 16 - halfn / 16 / 2f : 0f) * dotObj.GetComponent<UIWidget>().height;
                    Vector3 bottomPos = new Vector3(x, y, 0);
                    m_PageDotSelect.transform.localPosition = new Vector3(bottomPos.x + 135, bottomPos.y + 69, bottomPos.z);
                };
            }
            // The dot grid repositions because dots may have been added or shown.
            m_PageDotTable.repositionNow = true;

            // Places the marker for the current page right after the build. dotObj is the last dot
            // handled in the loop above, and its height is used for the vertical step.
            if (m_PageDotSelect != null && m_PageDotTable.transform.childCount > 0)
            {
                float halfn = m_PageDotTable.transform.childCount / 2;
                float harf = (m_PageDotTable.transform.childCount % 2) != 0 ? 0f : 0.5f;
                float x = (selectab - halfn + harf) * m_PageDotTable.transform.GetChild(0).GetComponent<UIWidget>().width;
                float y = (selectab > 16 ? selectab / 16 - halfn / 16 / 2f : 0f) * dotObj.GetComponent<UIWidget>().height;
                Vector3 bottomPos = new Vector3(x, y, 0);
                m_PageDotSelect.transform.localPosition = new Vector3(bottomPos.x + 135, bottomPos.y + 69, bottomPos.z);
            }
        }
    }

    private void SetIconUsing(GameObject obj, bool isShow)
    {
        // Shows or hides the item's "Using" child, the marker for the skin in use.
        GameObject item = GetGameObject("Using", obj);
        item.gameObject.SetActive(isShow);
    }

    private void SetIcon(GameObject obj, DuiHuanMountsVO vo)
    {
        UISprite bg = GetSprite("Kuang", obj);
        GameObject icon = GetGameObject("Icon", obj);
        GameObject bg_using = GetGameObject("Using", obj);
        GameObject bg_lock = GetGameObject("Lock", obj);
        GameObject obj_hongdian = GetGameObject(n_HongDian, obj);
        MountsDataV2 mountDataItem = AldaRix.GameEngine.Logic.Global.Data.roleData.mountsDataV2;
        // A null row leaves the item as it was.
        if (vo != null)
        {
            if (mountDataItem != null && mountDataItem.SkinIDs != null)
            {
                // The lock is shown for skins the role does not own. When SkinIDs is null, the
                // lock is left as it was.
                bg_lock.SetActive(!mountDataItem.SkinIDs.Contains(vo.ID));
            }
            GoodVO goodData = ConfigVO<GoodVO>.Instance.GetData(vo.GoodsID);
            if (goodData != null)
            {
                // The icon comes from the skin's goods config, and its size is forced to 80 by 80.
                // When no goods row is found, the icon and frame keep their old look.
                string url = PathUtils.GetGoodsIconString(goodData.IconCode);
                icon.GetComponent<ShowNetImage>().URL = url;
                UITexture iconSpr = icon.GetComponent<UITexture>();
                if (iconSpr != null)
                {
                    iconSpr.width = 80;
                    iconSpr.height = 80;
                }
                if (bg != null)
                {
                    string sprBgName = GetSpriteNameByQuality(goodData.GoodsQuality);
                    bg.spriteName = sprBgName;
                }
            }
            if (mountDataItem != null)
            {
                // Marks the skin whose ID equals the role's UsingSkinID.
                bg_using.SetActive(mountDataItem.UsingSkinID == vo.ID);
            }

            // The per-skin red dot uses the same test as the activate button's dot in
            // RefreshButton.
            obj_hongdian.SetActive(CheckMountSkinHongDian(vo.ID));
        }
    }

    /// <summary>
    /// Maps goods quality to a frame sprite name. Qualities 1 to 5 each get their own frame; for
    /// example, 3 gives "WuPinKuang_Zi". Any other value, including 0 and negatives, gets
    /// "WuPinKuang_Di".
    /// </summary>
    private string GetSpriteNameByQuality(int color)
    {
        string name = string.Empty;
        switch (color)
        {
            case 2:
                name = "WuPinKuang_Lan";
                break;
            case 3:
                name = "WuPinKuang_Zi";
                break;
            case 4:
                name = "WuPinKuang_Cheng";
                break;
            case 1:
                name = "WuPinKuang_Lv";
                break;
            case 5:
                name = "WuPinKuang_Hong";
                break;
            default:
                name = "WuPinKuang_Di";
                break;
        }
        return name;
    }
    /// <summary>
    ///  点击当前坐骑
    /// </summary>
    /// <param name="go"></param>
    protected virtual void ClickMountItem(GameObject go)
    {
        if (firstObj != go)
        {
            firstObj = go;
        }
        // The item's name must be its numeric skin ID, as set in InitMountList, because int.Parse
        // throws on anything else.
        int xId = int.Parse(go.name);
        curMountData = Global.Data.roleData.mountsDataV2;
        // Looks up the skin row for that ID, passing 1 as the second argument.
        DuiHuanMountsVO vo = DuiHuanMountsVO.GetData(xId, 1);
        curXnd = vo;
        // AllTime must be set before RefreshAttribute, which ends in RefreshTime and so in the
        // countdown that uses it.
        AllTime = vo.Time;
        m_Name.text = vo.Name;
        // The combat power line is shown only when it is positive.
        if (vo.Zhanli > 0)
        {
            m_Level.text = Localization.Get("STR_ZHANDOULI6562") + vo.Zhanli;
            m_Level.gameObject.SetActive(true);
        }
        else
        {
            m_Level.gameObject.SetActive(false);
        }
        // Loads the skin's model into the model part through the manager, whose animation Update
        // then drives.
        newMountManager.LoadModel(m_ModalPart, xId, 0);
        // The buttons are refreshed first, and then the attribute and time rows.
        RefreshButton();
        RefreshAttribute();
    }

    private void RefreshAttribute()
    {
        // With no skin selected, there is nothing to show.
        if (curXnd == null)
        {
            return;
        }
        GameObject timeObj = null;
        int itemCont = this.m_AttributeGrid.transform.childCount;
        // The property string is a '|'-separated list of "key,value" pairs.
        string[] proArrStr = curXnd.ProPerty.Split('|');
		DictionaryView<int, MountAttributeData> dicAttr = new DictionaryView<int, MountAttributeData>();
		// The number of entries in dicAttr, not in the property string, sets how many rows are
		// filled. Pairs are matched to those entries by position.
		curXnd.GetUseSkinAdd(ref dicAttr);
        if (proArrStr != null)
        {
			// Grid children beyond the attribute count are hidden and renamed. The first of them
			// is reused as the time row.
			if (dicAttr.Count < itemCont )
            {
                for (int i = dicAttr.Count; i < itemCont; i++)
                {
                    this.m_AttributeGrid.transform.GetChild(i).gameObject.SetActive(false);
                    this.m_AttributeGrid.transform.GetChild(i).gameObject.name = "item";
                    if (i == dicAttr.Count)
                    {
                        timeObj = this.m_AttributeGrid.transform.GetChild(i).gameObject;
                    }
                }
            }

			int dicIndex = 0;
			foreach (var attData in dicAttr.Values)
			{
				// The pair at the same position as the current dicAttr entry is used.
				string pstr = proArrStr[dicIndex];
				string[] valueStr = pstr.Split(',');
                // Pairs that do not have exactly two parts produce no row, but the index still
                // moves on.
                if (valueStr != null && valueStr.Length == 2)
                {
                    RoleTipVO roleTipVO = RoleTipVO.GetVoByZiDuan(valueStr[0]);
                    float value = AldaRix.GameEngine.Logic.Global.SafeConvertToFloat(valueStr[1]);
                    // Type 0 attributes are fractions shown as whole percents, rounded up: 0.155
                    // becomes 15.5, which rounds up to 16.
                    if (roleTipVO != null && roleTipVO.Type == 0)
                    {
                        float tmpValue = value * 100;
                        int val = Mathf.CeilToInt(tmpValue);
                        if (valueStr[0] == "MoveSpeedPercent")
                        {
                            // Base mount speed percent from the system parameters. A string such
                            // as "20%" parses to 20 once the "%" is removed.
                            string moveSpePStr = ConfigSystemParam.GetSystemParamByName("MountMoveSpeedPercent", true);
                            int moveSpeP = 0;
                            int.TryParse(moveSpePStr.Replace("%", string.Empty), out moveSpeP);
                            // When the string does not parse to a positive number, the float form
                            // is read and scaled, so 0.2 also gives 20.
                            if (moveSpeP <= 0)
                            {
                                float fMoveSpeP = ConfigSystemParam.GetSystemParamFloatByName("MountMoveSpeedPercent");
                                moveSpeP = (int)(fMoveSpeP * 100);
                            }
                            // When the skin adds nothing beyond the base speed, the row is
                            // hidden and skipped.
                            if (val == moveSpeP)
                            {
                                if (dicIndex < itemCont)
                                {
                                    this.m_AttributeGrid.transform.GetChild(dicIndex).gameObject.SetActive(false);
                                }
								// The index still moves on here, so the next pair lines up with
								// the next dicAttr entry.
								dicIndex++;
								continue;
                            }
                            else
                            {
                                // Only the part above the base is shown: a value of 35 with a base
                                // of 20 shows as 15%.
                                value = val - moveSpeP;   
                            }
                             
                        }
                        else
                        {
                            value = val;
                        }
					}

                    GameObject item = null;
                    // Row dicIndex reuses an existing grid child when there is one; otherwise a
                    // copy of the attribute template is added.
                    if (dicIndex < itemCont)
                    {
                        item = this.m_AttributeGrid.transform.GetChild(dicIndex).gameObject;
                    }
                    else
                    {
                        item = NGUITools.AddChild(this.m_AttributeGrid.gameObject, this.m_AttributeItem);
                    }
                    item.name = "item";
                    item.SetActive(true);

                    UISprite iconSpr = GetSprite("AttributeBg", item);
                    UILabel keyLabel = GetLabel("AttributeKey", item);
                    UILabel valueLabel = GetLabel("AttributeValue", item);

					// The background is drawn on even rows, which gives alternating stripes.
					iconSpr.gameObject.SetActive(dicIndex % 2 == 0 );
					keyLabel.text = RoleTipVO.GetNameByZiDuan(valueStr[0]) + ":";
                    if (roleTipVO != null)
                    {
                        // Type 0 values get a "%" suffix after the conversion above; other types
                        // show the raw text from the pair.
                        if (roleTipVO.Type == 0)
                        {
                            valueLabel.text = value + "%";
                        }
                        else
                        {
                            valueLabel.text = valueStr[1];
                        }
                        valueLabel.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
                    }
                }
				dicIndex++;
            }
        }

        // When no spare child was found, the child named "time" is reused; if there is none, a new
        // row is cloned and given that name.
        if (timeObj == null)
        {
            if (this.m_AttributeGrid.transform.FindChild("time") == null)
            {
                timeObj = NGUITools.AddChild(this.m_AttributeGrid.gameObject, this.m_AttributeItem);
                timeObj.name = "time";
            }
            else
            {
                timeObj = this.m_AttributeGrid.transform.FindChild("time").gameObject;
            }
        }
        timeObj.SetActive(true);

        UISprite bgSpr = GetSprite("AttributeBg", timeObj);
		// The time row continues the stripe pattern: its background shows when the attribute count
		// is even, since that count is the time row's index.
		bgSpr.gameObject.SetActive((proArrStr == null ? 1 : dicAttr.Count) % 2 == 0);
        UILabel keyLab = GetLabel("AttributeKey", timeObj);
        keyLab.text = Localization.Get("STR_COPY_SHENGYUSHIJIAN_COUTDOWN");
        AttributeValue = GetLabel("AttributeValue", timeObj);
        // RefreshTime fills the value label found just above.
        RefreshTime();
        m_AttributeGrid.repositionNow = true;
    }

    private void RefreshTime()
    {
        // Start time in milliseconds. It stays -1 when the skin is not owned, has no gain time, or
        // its Time is not positive.
        long startTime = -1;
        if (curXnd != null && curXnd.Time > 0 && AldaRix.GameEngine.Logic.Global.Data != null && AldaRix.GameEngine.Logic.Global.Data.roleData != null && AldaRix.GameEngine.Logic.Global.Data.roleData.mountsDataV2 != null)
        {
            Server.Data.MountsDataV2 mountsDataV2Item = AldaRix.GameEngine.Logic.Global.Data.roleData.mountsDataV2;
            if (mountsDataV2Item.SkinIDs != null && mountsDataV2Item.SkinIDs.Contains(curXnd.ID))
            {
                // Gain times run parallel to SkinIDs, so the time at the skin's index in SkinIDs
                // is when that skin was gained.
                int index = mountsDataV2Item.SkinIDs.IndexOf(curXnd.ID);
                if (mountsDataV2Item.SkinGainTimes != null && mountsDataV2Item.SkinGainTimes.Count > 0 && mountsDataV2Item.SkinGainTimes.Count > index)
                {
                    string sTime = mountsDataV2Item.SkinGainTimes[index];
                    DateTime time1;
                    if (sTime != null && sTime != string.Empty)
                    {
                        if (DateTime.TryParse(sTime, out time1))
                        {
                            // DateTime ticks are 100 ns each, so dividing by 10000 gives
                            // milliseconds.
                            startTime = time1.Ticks / 10000;
                        }
                    }
                }
            }
        }
        if (AttributeValue != null)
        {
            // Default text. Types 23 and 24 get fixed texts, and only other skins with a positive
            // Time get a countdown.
            string str = Localization.Get("STR_YONGJIU6563");
            if (curXnd != null)
            {
                if (curXnd.MountType == 23)
                {
                    str = Localization.Get("STR_JINZAIKUAFUKAIQI424");
                }
                else if (curXnd.MountType == 24)
                {
                    str = Localization.Get("STR_CHIXUDAOXIACISHEN333");
                }
                else if (curXnd.Time > 0)
                {
                    // With startTime at -1, the label shows the whole duration.
                    str = ProcessTimeLabel(startTime);
                }
            }
            AttributeValue.text = str ;
            AttributeValue.color = TMUITool.HexToColorEx(UIConst.NewUI_UINT_C);
        }
    }

    /// <summary>
    /// 刷新底部按钮
    /// </summary>
    private void RefreshButton()
    {
        // Every control is hidden first, so only the ones for the current state are shown below.
        m_Rade.gameObject.SetActive(false);
        m_Dismiss.gameObject.SetActive(false);
        m_Activiate.gameObject.SetActive(false);
        m_WeiHuoDeLabel.gameObject.SetActive(false);
        if (m_goodsIcon != null)
        {
            m_goodsIcon.gameObject.SetActive(false);
        }
        if (curXnd == null)
        {
            return;
        }
        if (Global.Data.roleData.mountsDataV2 != null)
        {
            // For an owned skin: Dismiss when it is in use, otherwise the equip button. The
            // special and limit labels are hidden either way.
            if (Global.Data.roleData.mountsDataV2.SkinIDs != null && Global.Data.roleData.mountsDataV2.SkinIDs.Contains(curXnd.ID))
            {
                if (Global.Data.roleData.mountsDataV2.UsingSkinID > 0 && Global.Data.roleData.mountsDataV2.UsingSkinID == curXnd.ID)
                {
                    m_Dismiss.gameObject.SetActive(true);
                }
                else
                {
                    m_Rade.gameObject.SetActive(true);
                }
                m_SpecialLabel.SetActive(false);
                m_LimitLabel.gameObject.SetActive(false);
            }
            else
            {
                // Unowned skins that match the configured rows for mount types 21 and 24 show
                // their own exclusive text and cannot be activated here.
                DuiHuanMountsVO dvoBlueMachine = DuiHuanMountsVO.GetDataByMountType(21);
                DuiHuanMountsVO dvoJoust = DuiHuanMountsVO.GetDataByMountType(24);
                if (dvoBlueMachine != null && dvoBlueMachine.ID == curXnd.ID)
                {
                    m_SpecialLabel.SetActive(true);
                    UILabel m_content = m_SpecialLabel.GetComponent<UILabel>();
                    if (m_content != null)
                    {
                        m_content.text = Localization.Get("STR_LUOLANCHENGZHUZHUANSHU817");
                    }

                    m_WeiHuoDeLabel.gameObject.SetActive(true);
                    m_GoodsIconPoint.gameObject.SetActive(false);
                    m_LimitLabel.gameObject.SetActive(false);
					m_Activiate.gameObject.SetActive(false);
                }
                else if (dvoJoust != null && dvoJoust.ID == curXnd.ID)
                {
                    m_SpecialLabel.SetActive(true);
                    UILabel m_content = m_SpecialLabel.GetComponent<UILabel>();
                    if (m_content != null)
                    {
                        m_content.text = Localization.Get("STR_SHENYUANBAZHUZHUANSHU456");
                    }

                    m_WeiHuoDeLabel.gameObject.SetActive(true);
                    m_GoodsIconPoint.gameObject.SetActive(false);
                    m_LimitLabel.gameObject.SetActive(false);
					m_Activiate.gameObject.SetActive(false);
                }
                else
                {
                    m_SpecialLabel.SetActive(false);
                    m_WeiHuoDeLabel.gameObject.SetActive(true);
                    m_GoodsIconPoint.gameObject.SetActive(true);
                    if (curXnd.NeedGoodsID > 0)
                    {
                        // The goods icon is created once and parented under the icon point; later
                        // calls reuse it.
                        if (m_goodsIcon == null)
                        {
                            m_goodsIcon = GetGoodsIcon();
                            m_goodsIcon.SetPartent(m_GoodsIconPoint.transform);
                        }
                        m_goodsIcon.gameObject.SetActive(true);
                        GoodsData gd = GoodsManager.Parse(curXnd.NeedGoods, true);
                        if (gd != null)
                        {
                            // The parsed goods ID is overwritten with the skin's NeedGoodsID.
                            gd.GoodsID = curXnd.NeedGoodsID;
                            // The parsed count is compared with NeedGoodsCount. An empty NeedGoods
                            // string counts as met.
                            if (curXnd.NeedGoods != string.Empty)
                            {
                                curEnough = gd.GCount >= curXnd.NeedGoodsCount;
                            }
                            else
                            {
                                curEnough = true;
                            }
                        }
                       
                        // The icon's data is replaced only when the ID or count changed or either
                        // side is null, so selecting the same cost keeps the existing icon.
                        if (m_goodsIcon.goodsData == null || gd == null || m_goodsIcon.goodsData.GoodsID != gd.GoodsID || m_goodsIcon.goodsData.GCount != gd.GCount)
                        {
                            m_goodsIcon.goodsData = gd;
                            m_goodsIcon.NeedGoodsCount = curXnd.NeedGoodsCount;
                            m_goodsIcon.OnMouseButtonUp = (GameObject s) =>
                            {
                                Super.ShowGuideWindow(gd.GoodsID);
                            };
                        }
                        
                    }

                  // Activation depends on the role's current mount rank. At rank 5, a skin of
                  // Level 5 can be activated, while one of Level 6 shows the limit text with 6.
                  // When no level row exists for the mount, neither control is changed.
                  MountLevelUpVO mountVo = ConfigVO<MountLevelUpVO>.Instance.GetData(Global.Data.roleData.mountsDataV2.MountID);
                    if( mountVo != null)
                    {
                        if (mountVo.Rank >= curXnd.Level)
                        {
                            m_LimitLabel.gameObject.SetActive(false);
                            m_Activiate.gameObject.SetActive(true);

                            m_UpHongDian.SetActive(CheckMountSkinHongDian(curXnd.ID));
                        }
                        else
                        {
                            m_LimitLabel.text = string.Format(Localization.Get("STR_ZUOQIJIEKEJIHUO425"), curXnd.Level);
                            m_LimitLabel.gameObject.SetActive(true);
                            m_Activiate.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    //处理剩余时间显示
    protected string ProcessTimeLabel(long startTime = -1)
    {
        // endTime is the corrected local time divided by 1000. startTime is divided the same way
        // below, so both use the same scale.
        long endTime = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime() / 1000;
        if (startTime < 0)
        {
            // With no start time, the full duration counts as remaining.
            leftTimeValue = AllTime;
        }
        else
        {
            startTime = startTime/1000;
            // Remaining time is the full duration minus the elapsed time.
            leftTimeValue = AllTime - (int)(endTime - startTime);
        }
        if (leftTimeValue < 0)
        {
            // An expired skin yields null text.
            return null;
        }
        DateTime dt = AldaRix.GameEngine.Logic.Global.GetCorrectDateTime();
        int[] dm = { 31, 30, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        // Whole days are split into months by walking the fixed table of month lengths from the
        // current month. For example, 40 days from January: 31 is taken off, leaving 9 and
        // counting one month; taking off 30 gives -21 and ends the loop; adding back 30 restores
        // 9, so the result is 1 month and 9 days.
        int days = leftTimeValue / (24 * 60 * 60);
        int lastDays = 0;
        int month = dt.Month - 1;
        int monthCount = 0;
        while (days > 0)
        {
            lastDays = dm[month];
            days -= lastDays;
            if (days > 0)
            {
                monthCount++;
            }
            // The month index wraps from 11 back to 0.
            month = (month + 1 + dm.Length) % dm.Length;
        }
        days += lastDays;
        int hours = (leftTimeValue % (24 * 60 * 60)) / (60 * 60);
        // Because days * 24 is subtracted, any remaining day makes hours non-positive. 25 hours
        // gives days 1 and hours 1 - 24 = -23, so the day-only text is chosen with 1.
        hours -= days * 24;
        // For example, 3725 seconds gives 0 days, 1 hour, 2 minutes and 5 seconds. That picks the
        // hours-and-minutes text with 1 and 2, and the seconds are dropped.
        int min = (leftTimeValue % (60 * 60)) / 60;
        int sec = leftTimeValue % 60;
        bool hasMonth2Year = monthCount > 12;
        bool hasMonth = monthCount > 0;
        bool hasDay = days > 0;
        bool hasHour = hours > 0;
        bool hasMin = min > 0;
        bool hasSec = sec > 0;
        // Only the two largest units are shown. Past 12 months, monthCount is already positive, so
        // the year-and-month text is used with monthCount / 12 and monthCount % 12.
        if (hasMonth2Year)
        {
            if (hasMonth)
            {
                return String.Format(Localization.Get("STR_NIANYUE426"), monthCount / 12, monthCount % 12);
            }
            else
            {
                return String.Format(Localization.Get("STR_NIAN427"), monthCount / 12);
            }
        }
        else if (hasMonth)
        {
            if (hasDay)
            {
                return String.Format(Localization.Get("STR_YUETIAN428"), monthCount, days);
            }
            else
            {
                return String.Format(Localization.Get("STR_YUE429"), monthCount);
            }
        }
        else if (hasDay)
        {
            if (hasHour)
            {
                return String.Format(Localization.Get("STR_TIANXIAOSHI430"), days, hours);
            }
            else
            {
                return String.Format(Localization.Get("STR_TIAN2330"), days);
            }
        }
        else if (hasHour)
        {
            if (hasMin)
            {
                return String.Format(Localization.Get("STR_XIAOSHIFENZHONG3273"), hours, min);
            }
            else
            {
                return String.Format(Localization.Get("STR_XIAOSHI2331"), hours);
            }
        }
        else if (hasMin)
        {
            if (hasSec)
            {
                return String.Format(Localization.Get("STR_FENZHONGMIAO3544"), min, sec);
            }
            else
            {
                return String.Format(Localization.Get("STR_FENZHONG2332"), min);
            }
        }
        // Seconds alone are shown when nothing larger is left, and also when every unit is 0.
        return String.Format(Localization.Get("STR_VIPFUBEN_TIME"), sec);
    }

    public void NotifeMountDataAll()
    {
        // Returns with no change when no skin is in use.
        MountsDataV2 data = Global.Data.roleData.mountsDataV2;
        if (data != null && data.UsingSkinID > 0)
        {
            if (m_PageDotTable != null)
            {
                // Walks every page's table and sets each item's using marker by the ID parsed from
                // its name.
                for (int i = 0; i < m_MountList.transform.childCount; i++)
                {
                    GameObject table = m_MountList.transform.GetChild(i).gameObject;

                    if (table != null)
                    {
                        UITable uitable = table.transform.GetComponentInChildren<UITable>();
                        if (uitable != null)
                        {
                            List<Transform> list = uitable.GetChildList();
                            int childCont = list == null ? 0 : list.Count;
                            if (list != null && childCont > 0)
                            {
                                for (int j = 0; j < childCont; j++)
                                {
                                    GameObject skinIcon = list[j].gameObject;
                                    int xId = -1;
                                    // Children whose names are not numbers are skipped.
                                    if (int.TryParse(skinIcon.name, out xId))
                                    {
                                        if (data != null)
                                        {
                                            SetIconUsing(skinIcon, xId == data.UsingSkinID);
                                        }
                                    }
                                }
                            }
                            // Each table is repositioned after its markers change.
                            uitable.Reposition();
                        }
                    }
                }
            }
        }
    }

    public void NotifeMountData(MountsDataV2 data)
    {
        // A null update is ignored.
        if (data == null)
        {
            return;
        }

        // The list is rebuilt only after a first selection exists. The rebuild selects again by
        // selectIndex or by the skin in use, and then firstObj is clicked to refresh the details
        // from the new data.
        if (firstObj != null)
        {
            InitMountList();
            NotifeMountDataAll();
            ClickMountItem(firstObj);
        }
    }

    /// <summary>
    /// Returns true when a skin's PingTai value excludes it on the current platform, and callers
    /// then skip that skin. With sharing off, only 0 passes. On the QQ platform, 0, 1 and 3 pass;
    /// on Weixin, 0, 2 and 3 pass; on any other platform, only 0 passes.
    /// </summary>
    public static bool IsQQ(int isTencent)
    {
        if (!ShareManager.ShareOpen)
        {
            if (isTencent == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
        {
            if (isTencent == 0 || isTencent == 1 || isTencent == 3)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
        {
            switch (isTencent)
            {
                case 0:
                case 2:
                case 3:
                    return false;
                default:
                    break;
            }

            return true;
        }
        else
        {
            if (isTencent == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// 坐骑皮肤红点
    /// </summary>
    /// <returns></returns>
    public static bool CheckMountSkinHongDian()
    {
        // The red dot for the whole skin feature is false until the feature is open, when role
        // data is missing, or when there are no skin rows.
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ZuoQi, false, false))
        {
            return false;
        }
        // result starts as true and turns false when a payable skin is found. The method returns
        // its negation, so true means at least one unowned, level-eligible skin has a needed goods
        // entry that the held count covers.
        bool result = true;
        if (Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
        {
            return false;
        }
        MountsDataV2 mount = Global.Data.roleData.mountsDataV2;
        MountLevelUpVO mountVo = ConfigVO<MountLevelUpVO>.Instance.GetData(mount.MountID);
        DictionaryView<int, DuiHuanMountsVO> dics = ConfigVO<DuiHuanMountsVO>.Instance.GetData();
        if (dics == null || dics.Count == 0)
        {
            return false;
        }
        using (DictionaryView<int, DuiHuanMountsVO>.Enumerator enumerator = dics.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                DuiHuanMountsVO vo = enumerator.Current.Value;
                if (IsQQ(vo.PingTai))
                {
                    continue;
                }
                if (!vo.IsMountSkin())
                {
                    continue;
                }

                // Only unowned skins count, and when SkinIDs is null no skin counts. A skin also
                // needs a rank at or above its Level and a positive NeedGoodsID.
                if (mount.SkinIDs != null && !mount.SkinIDs.Contains(vo.ID))
                {
                    if (mountVo != null && vo.Level <= mountVo.Rank)
                    {
                        if (vo.NeedGoodsID <= 0)
                        {
                            continue;
                        }
                        DictionaryView<int, GoodsData> goodsDataList = GoodsManager.ParseArray(vo.NeedGoods, true);
                        if (goodsDataList != null)
                        {
                            using (DictionaryView<int, GoodsData>.Enumerator en = goodsDataList.GetEnumerator())
                            {
                                while (en.MoveNext())
                                {
                                    GoodsData data = en.Current.Value;
                                    int totalCount = GoodsManager.GetTotalGoodsCountByID(data.GoodsID);
                                    // One covered goods entry is enough. The inner loop breaks;
                                    // the outer loop goes on, but result stays false.
                                    if (data.NeedCount <= totalCount)
                                    {
                                        result = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        return !result;
    }

    private bool CheckMountSkinHongDian(int id)
    {
        // Same test for a single skin ID. Owned skins, rows that are not skins, and skins excluded
        // by IsQQ all return false first.
        bool result = true;
        if (Global.Data.roleData == null || Global.Data.roleData.mountsDataV2 == null)
        {
            return false;
        }
        MountsDataV2 mount = Global.Data.roleData.mountsDataV2;
        if (mount != null)
        {
            if (mount.SkinIDs != null && mount.SkinIDs.Contains(id))
            {
                return false;
            }
            MountLevelUpVO mountVo = ConfigVO<MountLevelUpVO>.Instance.GetData(mount.MountID);

            DuiHuanMountsVO vo = ConfigVO<DuiHuanMountsVO>.Instance.GetData(id);
            if (!vo.IsMountSkin())
            {
                return false;
            }
            if (IsQQ(vo.PingTai))
            {
                return false;
            }

            if (mountVo != null && vo.Level <= mountVo.Rank)
            {
                DictionaryView<int, Server.Data.GoodsData> goodsDataList = GoodsManager.ParseArray(vo.NeedGoods, true);
                if (goodsDataList != null)
                {
                    // A skin with no need goods never shows the dot.
                    if (vo.NeedGoodsID <= 0)
                    {
                        return false;
                    }
                    using (DictionaryView<int, Server.Data.GoodsData>.Enumerator en = goodsDataList.GetEnumerator())
                    {
                        while (en.MoveNext())
                        {
                            Server.Data.GoodsData data = en.Current.Value;
                            int totalCount = GoodsManager.GetTotalGoodsCountByID(data.GoodsID);
                            // Any one needed goods entry whose NeedCount the total held covers is
                            // enough to show the dot.
                            if (data.NeedCount <= totalCount)
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                }
            }
        }


        return !result;
    }

    private void ClearTableDic()
    {
        // Works when the map is already null, so Close and InitMountList can both call it.
        if (tableDic != null)
        {
            tableDic.Clear();
        }
        tableDic = null;
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // Each time the collected time reaches the manager's BackTime, the model's next action
        // plays and the timer starts again from zero.
        if (newMountManager.IsStartAnim)
        {
            deltaAnimTimer += deltaTime;
            if (deltaAnimTimer >= newMountManager.BackTime)
            {
                newMountManager.UpdateMountAction();
                deltaAnimTimer = 0f;
            }
        }

        // The countdown runs only under one day, so longer durations are not redrawn every second.
        if (leftTimeValue > 0 && leftTimeValue < (24 * 60 * 60))
        {
            deltaTimes += deltaTime;
            if (deltaTimes > 1.0)
            {
                // Subtracting 1 instead of setting zero keeps the leftover fraction: 1.02 carries
                // on from 0.02.
                deltaTimes -= 1;
                startTime -= 1;
                // RefreshTime recomputes the remaining time from the clock and the gain time, not
                // from leftTimeValue.
                RefreshTime();
            }
        }
    }
}
