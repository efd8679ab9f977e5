/*
 * Runs a full-screen book window that lists every ZhanHun in the ZhanHunVO config. Owned entries
 * show at their current star level, and the rest show as inactive at star 1. Config rows are keyed
 * as ZhanHunID * 100 + star level, and each grid item's GameObject name holds that key, so
 * sorting, filtering, refresh and selection all parse the name back into an ID. OnUILoadFinish
 * builds the owned-entry map, fills the grid and auto-selects the first item, and clicking an item
 * fills the detail side with combos, star bar, costs and attribute sections. Three popups hide
 * grid items, the two buttons send activation or star-up requests, and RefreshZhanHun applies an
 * updated ZhanHunData to one item.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using Server;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Network;

/// <summary>
/// Window logic for the book; its static Instance is non-null only between a finished load and
/// Close.
/// </summary>
public class ZhanHunBookUILogoc : SelroRel
{
    #region ComponentName

    private const string AttrName = "AttrName";
    private const string AttrValue = "AttrValue";
    private const string addValue = "addValue";
    private const string TitleLb = "TitleLb";

    private const string Weijihuo = "Weijihuo";
    private const string Texture = "Texture";
    private const string StarLevel = "StarLevel";
    /// <summary>
    /// The child looked up for each item's shape sprite is named "XingZhuang", not "ShapeTag".
    /// </summary>
    private const string ShapeTag = "XingZhuang";
    /// <summary>
    /// Holds the same string as BossName and is used for both the label inside each grid item and
    /// the detail panel's m_BossName.
    /// </summary>
    private const string ItemBossName = "BossName";


    private const string SelectShapeTag = "SelectShapeTag";

    private const string SkillEffect = "SkillEffect";
    private const string ZhanHun1 = "ZhanHun1";
    private const string ZhanHun2 = "ZhanHun2";

    private const string UpgradeStar = "UpgradeStar";
    private const string ActiveBtn = "ActiveBtn";
    private const string AllFilter = "AllFilter";
    private const string ShapeFilter = "ShapeFilter";
    private const string AttrFilter = "AttrFilter";
    private const string AttrSprit = "AttrSprit";
    private const string BangDingJinBi_Label = "BangDingJinBi_Label";
    private const string BossName = "BossName";
    private const string StarFullLabel = "StarFullLabel";
    private const string TheTexture = "TheTexture";
    private const string GoodIcon = "GoodIcon";
    private const string ZuHeItem = "ZuHeItem";
    private const string ZhanhunItem = "ZhanhunItem";
    private const string BaseAttrLabel = "BaseAttrLabel";
    private const string UpgradeGameObject = "UpgradeGameObject";
    private const string ZhanHunTable = "ZhanHunTable";
    private const string ZhanHunZuHeTable = "ZhanHunZuHeTable";
    private const string AttrTable = "AttrTable";
    private const string ZhanHunScrollView = "ZhanHunScrollView";
    private const string ZhanHunZuHeScrollView = "ZhanHunZuHeScrollView";
    private const string TheStarLevel = "TheStarLevel";
    private const string zhanHunMap = "zhanHunMap";

    private TMButton m_UpgradeStar;
    private TMButton m_ActiveBtn;


    private UISprite m_AllFilter;
    private UISprite m_ShapeFilter;
    private UISprite m_AttrFilter;
    private UISprite m_AttrSprit;
    private UISprite m_zhanHunMap;

    private UILabel m_BangDingJinBi_Label;
    private UILabel m_BossName;
    private UILabel m_StarFullLabel;

    private UITexture m_TheTexture;
    private UITexture m_GoodIcon;

    private GameObject m_ZuHeItem;
    private GameObject m_ZhanhunItem;
    private GameObject m_BaseAttrLabel;
    private GameObject m_UpgradeGameObject;

    private UIGrid m_ZhanHunTable;
    private UITable m_ZhanHunZuHeTable;
    private UITable m_AttrTable;

    private UIScrollView m_ZhanHunScrollView;
    private UIScrollView m_ZhanHunZuHeScrollView;
    private UISlider m_TheStarLevel;

    /// <summary>
    /// The three popups sit on the filter sprites: mAttrPopupList on m_AttrFilter,
    /// mActiveStatePopupList on m_AllFilter and mShapePopupList on m_ShapeFilter.
    /// </summary>
    private UIPopupList mAttrPopupList;
    private UIPopupList mActiveStatePopupList;
    private UIPopupList mShapePopupList;
    #endregion

    /// <summary>
    /// Popup option text by key. The handlers compare the popup's selected text with these values,
    /// so key 0 means no filtering, and keys 1, 2 and 3 map to ZhanHunType Land, Water and Fire.
    /// </summary>
    private Dictionary<int, string> ZhanHunTypeStrDict;
    /// <summary>
    /// Key 1 keeps entries found in zhanHunDict, and key 2 keeps those not found.
    /// </summary>
    private Dictionary<int, string> ActiveStrDict;
    /// <summary>
    /// Key n, from 1 to 7, keeps entries whose shape config has exactly n items in PosArr.
    /// </summary>
    private Dictionary<int, string> ShapeStrDict;

    /// <summary>
    /// Owned entries keyed by plain ZhanHunID, not by the star-encoded config ID. Being present
    /// here is what counts as activated throughout this class.
    /// </summary>
    private DictionaryView<int, ZhanHunData> zhanHunDict;
    /// <summary>
    /// Config row of the selected item at its displayed star level. The activate and star-up
    /// buttons read its costs and do nothing while it is null.
    /// </summary>
    private ZhanHunVO curZhanHunVO;

    /// <summary>
    /// Star bar sprites are indexed by n = StarLvl / 5: the bar's background uses index n, and its
    /// fill uses n + 1, capped at the last entry.
    /// </summary>
    public static readonly string[] StarSpriteName = { "STAR_02", "STAR_Green", "STAR_Blue", "STAR_Purple" };
    /// <summary>
    /// Star levels whose config rows define the base, second and third attribute sections in
    /// ClickZhanHunItem.
    /// </summary>
    public static readonly int[] StarOpenLv = {1,6,11};

    /// <summary>
    /// Assigned at the end of OnUILoadFinish and cleared in Close.
    /// </summary>
    public static ZhanHunBookUILogoc Instance = null;
    /// <summary>
    /// The filters match on these localized strings, so they must equal the texts the popups offer.
    /// Key 0 of every dictionary uses the same common text.
    /// </summary>
    public ZhanHunBookUILogoc()
    {
        ZhanHunTypeStrDict = new Dictionary<int, string>();
        ZhanHunTypeStrDict.Add(0, Localization.Get("STR_Common_All"));
        ZhanHunTypeStrDict.Add(1, Localization.Get("STR_DI6989"));
        ZhanHunTypeStrDict.Add(2, Localization.Get("STR_SHUI6990"));
        ZhanHunTypeStrDict.Add(3, Localization.Get("STR_HUO6991"));

        ActiveStrDict = new Dictionary<int, string>();
        ActiveStrDict.Add(0, Localization.Get("STR_Common_All"));
        ActiveStrDict.Add(1, Localization.Get("STR_JIHUO9"));
        ActiveStrDict.Add(2, Localization.Get("STR_WEIJIHUO12"));
        
        ShapeStrDict = new Dictionary<int, string>();
        ShapeStrDict.Add(0, Localization.Get("STR_Common_All"));
        ShapeStrDict.Add(1, Localization.Get("STR_YIGE6995"));
        ShapeStrDict.Add(2, Localization.Get("STR_ERGE6996"));
        ShapeStrDict.Add(3, Localization.Get("STR_SANGE6997"));
        ShapeStrDict.Add(4, Localization.Get("STR_SIGE6998"));
        ShapeStrDict.Add(5, Localization.Get("STR_WUGE6999"));
        ShapeStrDict.Add(6, Localization.Get("STR_LIUGE7000"));
        ShapeStrDict.Add(7, Localization.Get("STR_QIGE7001"));
    }

    #region UIEVENTS

    /// <summary>
    /// Binds the prefab's widgets by child name and subscribes the three popup handlers. The filter
    /// sprites must carry UIPopupList components; otherwise GetComponent returns null and the
    /// onChange subscriptions throw.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_UpgradeStar = GetTMButton(UpgradeStar);
        m_ActiveBtn = GetTMButton(ActiveBtn);

        m_AllFilter = GetSprite(AllFilter);
        m_ShapeFilter = GetSprite(ShapeFilter);
        m_AttrFilter = GetSprite(AttrFilter);
        m_AttrSprit = GetSprite(AttrSprit);

        m_BangDingJinBi_Label =GetLabel(BangDingJinBi_Label);
        m_BossName = GetLabel(ItemBossName);
        m_StarFullLabel = GetLabel(StarFullLabel);

        m_TheTexture = GetUITexture(TheTexture);
        m_GoodIcon = GetUITexture(GoodIcon);

        m_ZuHeItem = GetGameObject(ZuHeItem);
        m_ZhanhunItem = GetGameObject(ZhanhunItem);
        m_BaseAttrLabel = GetGameObject(BaseAttrLabel);
        m_UpgradeGameObject = GetGameObject(UpgradeGameObject);

        m_ZhanHunTable = GetGrid(ZhanHunTable);
        m_ZhanHunZuHeTable = GetTable(ZhanHunZuHeTable);
        m_AttrTable = GetTable(AttrTable);

        m_ZhanHunScrollView = GetUIScrollView(ZhanHunScrollView);
        m_ZhanHunZuHeScrollView = GetUIScrollView(ZhanHunZuHeScrollView);
        m_TheStarLevel = GetSlider(TheStarLevel);
        m_zhanHunMap = GetSprite(zhanHunMap);

        mAttrPopupList = m_AttrFilter.GetComponent<UIPopupList>();
        EventDelegate.Add(mAttrPopupList.onChange, OnAttrFilterChange);
        mActiveStatePopupList = m_AllFilter.GetComponent<UIPopupList>();
        EventDelegate.Add(mActiveStatePopupList.onChange, OnActiveStateChange);
        mShapePopupList = m_ShapeFilter.GetComponent<UIPopupList>();
        EventDelegate.Add(mShapePopupList.onChange, OnShapeFilterChange);
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ZhanHunBook;
    }

    /// <summary>
    /// onCustomSort is assigned before ShowZhanHunList so that the grid's Reposition orders items
    /// with SortZhanHun.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_ZhanHunTable.onCustomSort = SortZhanHun;
        zhanHunDict = new DictionaryView<int, ZhanHunData>();
        // If the role has no ZhanHun list, the map stays empty and every item shows as inactive.
        if (Global.Data.roleData.ZhanHunDataList != null)
        {
            for (int i = 0; i < Global.Data.roleData.ZhanHunDataList.Count; i++)
            {
                // A repeated ZhanHunID keeps the last entry in the list.
                zhanHunDict[Global.Data.roleData.ZhanHunDataList[i].ZhanHunID] = Global.Data.roleData.ZhanHunDataList[i];
            }
        }

        ShowZhanHunList();

        // One-shot handler. On the first grid reposition that raises it, it selects the first
        // child of GetChildList and ticks its toggle so it shows as chosen. It then unsubscribes,
        // so later repositions from filters and refreshes leave the selection alone. It assumes
        // the grid has at least one item.
        m_ZhanHunTable.onReposition = delegate()
        {
            GameObject go = m_ZhanHunTable.GetChildList()[0].gameObject;
            ClickZhanHunItem(go);
            go.GetComponent<UIToggle>().value = true;
            m_ZhanHunTable.onReposition = null;
        };

        // Activation checks only StarCost against the bag count. When the player is short, it
        // opens the guide for that goods ID and sends nothing. The payload joins RoleID and
        // ZhanHunID with ":" through GetStringWithSplitStr.
        m_ActiveBtn.MouseLeftButtonUp = delegate(GameObject obj)
        {
            if (curZhanHunVO != null)
            {
                if (curZhanHunVO.StarCost.Value > GoodsManager.GetTotalGoodsCountByID(curZhanHunVO.StarCost.Key))
                {
                    Super.ShowGuideWindow(curZhanHunVO.StarCost.Key, null);                    
                    return;
                }

                string RoleIDZhanHunID = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, curZhanHunVO.ZhanHunID);
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ZHANHUN_ACTIVE_BY_GOODS, RoleIDZhanHunID);
            }
        };

        // Gold (Money1 against CostGold) is checked before materials, so a player short on both
        // sees the gold guide first. The request carries the same role and ID string as
        // activation.
        m_UpgradeStar.MouseLeftButtonUp = delegate(GameObject obj)
        {
            if (curZhanHunVO != null)
            {
                if (curZhanHunVO.CostGold > Global.Data.roleData.Money1)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null);
                    return;
                }
                if (curZhanHunVO.StarCost.Value > GoodsManager.GetTotalGoodsCountByID(curZhanHunVO.StarCost.Key))
                {
                    Super.ShowGuideWindow(curZhanHunVO.StarCost.Key, null);
                    return;
                }
                string RoleIDZhanHunID = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, curZhanHunVO.ZhanHunID);
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ZHANHUN_REQUEST_LVL_UP, RoleIDZhanHunID);
            }
        };

        UIEventListener.Get(m_zhanHunMap.gameObject).onClick = delegate (GameObject obj)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhanHunMap);
        };
        // Set last, so the static handle appears only after the list, button handlers and map
        // click are in place.
        Instance = this;
    }

    public override void Close()
    {
        base.Close();
        Instance = null;
        // Also closes the tips window so it does not stay up after the book closes.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhanHunTips, false);        
    }

    public override void Open()
    {
       
        // Reopening while open runs Close first, which clears Instance until the next load
        // finishes.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        // The full-screen flag is set before the prefab at UI_ZhanHunBook_Path is loaded and
        // OpenForm shows it.
        m_bIsFullScreenUI = true;
        LoadUIByPath(UIConst.UI_ZhanHunBook_Path);
        OpenForm();
    }

    #endregion

    #region UI Function

    /// <summary>
    /// Walks every ZhanHunVO config row. The config holds one row per star level of each ZhanHun,
    /// so usedSet keeps one grid item per ZhanHunID.
    /// </summary>
    private void ShowZhanHunList()
    {        
        var iter = ConfigVO<ZhanHunVO>.Instance.GetData().GetEnumerator();
        HashSet<int> usedSet = new HashSet<int>();
        while (iter.MoveNext())
        {            
            if (!usedSet.Contains(iter.Current.Value.ZhanHunID))
            {
                ZhanHunVO zhanHunVO = null;
                ZhanHunData zhanHunData = null;
                GameObject itemObj = NGUITools.AddChild(m_ZhanHunTable.gameObject, m_ZhanhunItem.gameObject);
                itemObj.SetActive(true);
                UISlider starLevel = GetSlider(StarLevel, itemObj);
                // Owned: uses the row at the owned star level and hides the inactive marker. For
                // example, ZhanHunID 12 at StarLvl 7 reads row 1207.
                if (zhanHunDict.ContainsKey(iter.Current.Value.ZhanHunID))
                {
                    zhanHunData = zhanHunDict[iter.Current.Value.ZhanHunID];
                    zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zhanHunData.ZhanHunID * 100 + zhanHunData.StarLvl);
                    GetSprite(Weijihuo, itemObj).gameObject.SetActive(false);

                    // Worked example: StarLvl 7 gives n = 1, so the background is STAR_Green, the
                    // fill is STAR_Blue and the value is (7 % 5) / 5 = 0.4. StarLvl 15 gives n =
                    // 3, both sprites STAR_Purple and a value pinned at 1.
                    int n = zhanHunData.StarLvl / 5;
                    if (starLevel != null)
                    {
                        starLevel.backgroundWidget.GetComponent<UISprite>().spriteName = StarSpriteName[Mathf.Max(0, n)];
                        starLevel.foregroundWidget.GetComponent<UISprite>().spriteName = StarSpriteName[Mathf.Min(StarSpriteName.Length - 1, n + 1)];
                        if (zhanHunData.StarLvl >= 15)
                        {
                            starLevel.value = 1;
                        }
                        else
                        {
                            starLevel.value = (zhanHunData.StarLvl % 5) / 5.0f;
                        }
                    }
                }
                else
                {
                    // Not owned: uses the star-1 row, turns the inactive marker on and shows an
                    // empty bar with background STAR_02 and fill STAR_Green.
                    zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(iter.Current.Value.ZhanHunID * 100 + 1);
                    GetSprite(Weijihuo, itemObj).gameObject.SetActive(true);
                    if (starLevel != null)
                    {
                        starLevel.backgroundWidget.GetComponent<UISprite>().spriteName = StarSpriteName[0];
                        starLevel.foregroundWidget.GetComponent<UISprite>().spriteName = StarSpriteName[1];
                        starLevel.value = 0;
                    }
                }

                // The name carries the star-encoded ID. SortZhanHun, the filters, RefreshZhanHun
                // and ClickZhanHunItem all parse it, so it must stay numeric.
                itemObj.name = zhanHunVO.ID.ToString();
                
               ZhanHunShapeVO zhanHunShapeVO= ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
                GetSprite(ShapeTag, itemObj).spriteName = zhanHunShapeVO.ShapeTag;
                 
                GetLabel(ItemBossName, itemObj).text = zhanHunVO.Name;
                GetUITexture(Texture, itemObj).GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/ZhanHun/{0}",zhanHunVO.Picture);
                UIEventListener.Get(itemObj).onClick = ClickZhanHunItem;
                // Recorded with the ID from the looked-up row, which has to equal the iterated
                // row's ID for later rows of the same ZhanHun to be skipped.
                usedSet.Add(zhanHunVO.ZhanHunID);
            }
        }
        // Reposition applies SortZhanHun. The combo table is cleared and stays empty until an item
        // is selected.
        m_ZhanHunTable.Reposition();
        m_ZhanHunScrollView.ResetPosition();
        m_ZhanHunZuHeTable.Clear();
    }
    /// <summary>
    /// Orders owned items by descending star level. An owned item scores StarLvl * 100 and an
    /// unowned one scores 1, and returning sort2 - sort1 puts the higher score first. For example,
    /// an owned item at star 3 (300) against an unowned one (1) gives 1 - 300 = -299, so the owned
    /// one leads. Two unowned items compare equal. A name such as "1207" divided by 100 gives
    /// ZhanHunID 12.
    /// </summary>
    private int SortZhanHun(Transform a, Transform b)
    {
        int ida = int.Parse(a.name)/100;
        int idb = int.Parse(b.name)/100;
        int sort1 = 1;
        int sort2 = 1;
        if (zhanHunDict.ContainsKey(ida))
        {
            sort1 *= zhanHunDict[ida].StarLvl*100;
        }
        if(zhanHunDict.ContainsKey(idb))
        {
            sort2 *= zhanHunDict[idb].StarLvl * 100;
        }
        return sort2 - sort1;
    }

    /// <summary>
    /// First resets by attribute across all items (isAll true), then narrows by shape among the
    /// items still visible, so the two popups combine. The active-state popup is not consulted
    /// here.
    /// </summary>
    private void OnShapeFilterChange()
    {
        if ( mShapePopupList != null )
        {                     
            ProcessAttrFilter();           
            ProcessShapeFilter(false);
            m_ZhanHunTable.Reposition();
            m_ZhanHunScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// With isAll true every item is tested; with false only items that are still active are
    /// touched, so hidden ones stay hidden. Choosing the all entry puts the popup's title text back
    /// instead of the option text.
    /// </summary>
    private void ProcessShapeFilter(bool isAll = true)
    {
        if (mShapePopupList.value == ShapeStrDict[0])
        {
            mShapePopupList.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_XINGZHUANG7002");
            for (int i = 0; i < m_ZhanHunTable.transform.childCount; i++)
            {
                GameObject trans = m_ZhanHunTable.transform.GetChild(i).gameObject;
                if (trans.activeSelf || isAll)
                {
                    trans.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            mShapePopupList.transform.GetChild(0).GetComponent<UILabel>().text = mShapePopupList.value;
            // Reverse lookup from the selected text to its key. If no entry matches, index stays
            // -1 and nothing changes.
            var iter = ShapeStrDict.GetEnumerator();
            int index = -1;
            while (iter.MoveNext())
            {
                if (iter.Current.Value == mShapePopupList.value)
                {
                    index = iter.Current.Key;
                    break;
                }
            }
            if (index != -1)
            {
                for (int i = 0; i < m_ZhanHunTable.transform.childCount; i++)
                {
                    // Child names are full config IDs, so this reads the row at the item's current
                    // star. An item whose shape row is missing keeps its current state.
                    int zhanHunId = int.Parse(m_ZhanHunTable.transform.GetChild(i).gameObject.name);
                    ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zhanHunId);
                    ZhanHunShapeVO zhShapeVo = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
                    if (zhShapeVo == null)
                    {
                        continue;
                    }
                    if (m_ZhanHunTable.transform.GetChild(i).gameObject.activeSelf || isAll)
                    {
                        // For example, choosing key 3 keeps only items whose shape lists three
                        // positions.
                        if (zhShapeVo.PosArr.Length == index)
                        {
                            m_ZhanHunTable.transform.GetChild(i).gameObject.SetActive(true);
                        }
                        else
                        {
                            m_ZhanHunTable.transform.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the activation filter on its own and overwrites whatever visibility the other two
    /// popups left.
    /// </summary>
    private void OnActiveStateChange()
    {
        if (mActiveStatePopupList != null)
        {
            ProcessStateFilter();
            m_ZhanHunTable.Reposition();
            m_ZhanHunScrollView.ResetPosition();
        }
    }
    private void ProcessStateFilter()
    {

        // Returns without changes when the role has no ZhanHun list.
        List<ZhanHunData> list = Global.Data.roleData.ZhanHunDataList;

        if (list == null)
        {
            return;
        }

        if (mActiveStatePopupList.value == ActiveStrDict[0])
        {
            for (int i = 0; i < m_ZhanHunTable.transform.childCount; i++)
            {
                m_ZhanHunTable.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (mActiveStatePopupList.value == ActiveStrDict[1])
        {
            for (int i = 0; i < m_ZhanHunTable.transform.childCount; i++)
            {

                // The name divided by 100 gives the ZhanHunID that keys zhanHunDict; presence
                // there means activated.
                int currentZhanHunId = int.Parse(m_ZhanHunTable.transform.GetChild(i).gameObject.name);
                if (zhanHunDict.ContainsKey(currentZhanHunId/100))
                {
                    m_ZhanHunTable.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    m_ZhanHunTable.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (mActiveStatePopupList.value == ActiveStrDict[2])
        {
            for (int i = 0; i < m_ZhanHunTable.transform.childCount; i++)
            {
                int currentZhanHunId = int.Parse(m_ZhanHunTable.transform.GetChild(i).gameObject.name);
                if (zhanHunDict.ContainsKey(currentZhanHunId/100))
                {
                    m_ZhanHunTable.transform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    m_ZhanHunTable.transform.GetChild(i).gameObject.SetActive(true);
                    
                }
            }
        }       
    }

    /// <summary>
    /// Mirror of OnShapeFilterChange: shape across all items first, then attribute among the items
    /// still visible.
    /// </summary>
    private void OnAttrFilterChange()
    {
        if (mAttrPopupList != null)
        {
            ProcessShapeFilter();
            ProcessAttrFilter(false);
            m_ZhanHunTable.Reposition();
            m_ZhanHunScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Children are collected into a list before any visibility changes. The all entry restores the
    /// title and, with isAll, shows everything. Each other entry makes an item visible only when
    /// its row's Partial equals the chosen ZhanHunType. A popup text matching no entry changes
    /// nothing.
    /// </summary>
    private void ProcessAttrFilter(bool isAll = true)
    {
        List<Transform> childList = new List<Transform>();
        for (int i = 0; i < m_ZhanHunTable.transform.childCount; i++)
        {
            childList.Add(m_ZhanHunTable.transform.GetChild(i));
        }
        if (mAttrPopupList.value == ZhanHunTypeStrDict[0])
        {
            mAttrPopupList.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_Attribute");
            for (int i = 0; i < childList.Count; i++)
            {
                if (childList[i].gameObject.activeSelf || isAll)
                {
                    childList[i].gameObject.SetActive(true);
                }
            }
        }
        else if (mAttrPopupList.value == ZhanHunTypeStrDict[1])
        {
            mAttrPopupList.transform.GetChild(0).GetComponent<UILabel>().text = mAttrPopupList.value;
            for (int i = 0; i < childList.Count; i++)
            {
                if (childList[i].gameObject.activeSelf || isAll)
                {
                    int attrId = int.Parse(childList[i].gameObject.name);
                    SetZhanHunItemState(childList[i], attrId, ZhanHunType.Land);
                }
            }
        }
        else if (mAttrPopupList.value == ZhanHunTypeStrDict[3])
        {
            mAttrPopupList.transform.GetChild(0).GetComponent<UILabel>().text = mAttrPopupList.value;
            for (int i = 0; i < childList.Count; i++)
            {
                if (childList[i].gameObject.activeSelf || isAll)
                {
                    int attrId = int.Parse(childList[i].gameObject.name);
                    SetZhanHunItemState(childList[i], attrId, ZhanHunType.Fire);
                }
            }
        }
        else if (mAttrPopupList.value == ZhanHunTypeStrDict[2])
        {
            mAttrPopupList.transform.GetChild(0).GetComponent<UILabel>().text = mAttrPopupList.value;
            for (int i = 0; i < childList.Count; i++)
            {
                if (childList[i].gameObject.activeSelf || isAll)
                {
                    int attrId = int.Parse(childList[i].gameObject.name);
                    SetZhanHunItemState(childList[i], attrId, ZhanHunType.Water);
                }
            }
        }
    }

    /// <summary>
    /// Looks up the row for the item's full config ID and shows the item only when that row's
    /// Partial equals the given type.
    /// </summary>
    private void SetZhanHunItemState(Transform trans, int Id, ZhanHunType type)
    {
        ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(Id);
        if (zhanHunVO.Partial == type)
        {
            trans.gameObject.SetActive(true);
        }
        else
        {
            trans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies an updated ZhanHunData to one grid item. idx must equal the item's current name,
    /// which is the config ID at its old star level (for example 1206), because that is what the
    /// loop matches; if nothing matches, the call does nothing.
    /// </summary>
    public void RefreshZhanHun(int idx, ZhanHunData data)
    {
        Transform zhanHunTrans = null;

        for (int i = 0; i < m_ZhanHunTable.transform.childCount ; i++)
        {
            if(m_ZhanHunTable.transform.GetChild(i).name == idx.ToString())
            {
                zhanHunTrans = m_ZhanHunTable.transform.GetChild(i);
                break;
            }
        }            

        if (zhanHunTrans != null)
        {
            ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(data.ZhanHunID * 100 + data.StarLvl);
            // Renamed to the new row's ID (for example 1207) so later parsing sees the new star
            // level.
            zhanHunTrans.name = zhanHunVO.ID.ToString();

            // Absence from zhanHunDict marks a first activation. The flying-image window is reused
            // if it is open and not hidden, otherwise it is opened. Its Instance then plays the
            // new-ZhanHun animation with the picture, formatted name text and shape tag.
            if (!zhanHunDict.ContainsKey(data.ZhanHunID))
            {
                GFyingImageExUILogic gFyingImageExUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GFyingImage) as GFyingImageExUILogic;
                if (gFyingImageExUILogic != null && gFyingImageExUILogic.isOpen() && !gFyingImageExUILogic.isHide)
                {
                    gFyingImageExUILogic.Open();
                }
                else
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_GFyingImage);
                }

                if (GFyingImageExUILogic.Instance != null)
                {                    
                    GFyingImageExUILogic.Instance.DPSelectItem = GongnengYugaoMgr.OnFlyFinish;
                    GFyingImageExUILogic.Instance.ActiveNewZhanHun(string.Format("NetImages/GameRes/MU2Images/ZhanHun/{0}", zhanHunVO.Picture), string.Format(Localization.Get("STR_HUODEZHANHUN7004"),zhanHunVO.Name), ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape).ShapeTag);
                }
            }

            // Stored after the activation check, because that check relies on the map's old
            // contents.
            zhanHunDict[data.ZhanHunID] = data;
            zhanHunTrans.GetComponent<UISprite>().color = TMUITool.HexToColorEx(0xFFFFFF);
            
            // The bar value here is StarLvl / 5 without the modulo used in ShowZhanHunList, and
            // the bar sprites are left as they were. For example, star 3 gives 0.6.
            GetSlider(StarLevel, zhanHunTrans.gameObject).value = data.StarLvl / 5.0f;
            GetSprite(Weijihuo,zhanHunTrans.gameObject).gameObject.SetActive(false);
            // If the updated entry is the selected one, rerunning the click handler rebuilds the
            // detail panel from the new row.
            if (curZhanHunVO != null && curZhanHunVO.ZhanHunID == zhanHunVO.ZhanHunID)
            {
                ClickZhanHunItem(zhanHunTrans.gameObject);
            }
            // Repositions so the item moves to its new place in the star-level order.
            m_ZhanHunTable.Reposition();
        }
    }

    /// <summary>
    /// Collects every combo row whose Partner list contains the given ZhanHunID. The break adds
    /// each combo once even if the ID appears twice.
    /// </summary>
    private void ShowZhanHunZuHe(int zhanHunID)
    {
        var iter = ConfigVO<ZhanHunZeHeVO>.Instance.GetData().GetEnumerator();
        ListView<ZhanHunZeHeVO> list = new ListView<ZhanHunZeHeVO>();
       
        while (iter.MoveNext())
        {
            int i = 0;
            for (; i < iter.Current.Value.Partner.Count; i++)
            {
                if (iter.Current.Value.Partner[i] == zhanHunID)
                {
                    list.Add(iter.Current.Value);
                    break;
                }
            }
        }

        m_ZhanHunZuHeTable.Clear();
      
        // Partners are laid out two per row. The first goes to ZhanHun1, and if another follows,
        // the inner j++ moves it to ZhanHun2 so the loop's own step skips past it. For example,
        // partners [5, 8, 9] make two rows: 5 with 8, then 9 alone. Every row repeats the combo's
        // skill text, and images use each partner's star-1 row.
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list[i].Partner.Count; j++)
            {
                GameObject itemObj = NGUITools.AddChild(m_ZhanHunZuHeTable.gameObject, m_ZuHeItem.gameObject);
                itemObj.SetActive(true);
                // All rows built for one combo share its ID as their name.
                itemObj.name = list[i].ID.ToString();
                ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(list[i].Partner[j] * 100 + 1);
                ZhanHunShapeVO zhanHunShapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
                UITexture ib1 = GetUITexture(ZhanHun1,itemObj);
                if (ib1 != null)
                {
                    ib1.GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/ZhanHun/{0}", zhanHunVO.Picture);
                }
                GetLabel(SkillEffect,itemObj).text = list[i].Skill;
                if (list[i].Partner.Count > (j + 1))
                {
                    j++;
                    zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(list[i].Partner[j] * 100 + 1);
                    zhanHunShapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
                    UITexture ib2 = GetUITexture(ZhanHun2,itemObj);
                    if (ib2 != null)
                    {
                        ib2.GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/ZhanHun/{0}", zhanHunVO.Picture);
                    }
                }
            }
        }

        m_ZhanHunZuHeTable.Reposition();
        m_ZhanHunZuHeScrollView.ResetPosition();
    }

    /// <summary>
    /// Fills the detail panel for a grid item. The name is parsed as the star-encoded config ID, so
    /// the panel shows that exact star row, and curZhanHunVO becomes the target of the activate and
    /// star-up buttons.
    /// </summary>
    private void ClickZhanHunItem(GameObject go)
    {

        int itemId = int.Parse(go.name);
        ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(itemId);
        curZhanHunVO = zhanHunVO;
        ShowZhanHunZuHe(zhanHunVO.ZhanHunID);
        m_BossName.text = zhanHunVO.Name;
        ZhanHunShapeVO zhanHunShapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
        m_TheTexture.GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/ZhanHun/{0}", zhanHunVO.Picture);
        ZhanHunData data = null;
        var currentVO = new ParseAttribute(zhanHunVO.Property);
        ParseAttribute NextVO = null;
        m_AttrSprit.spriteName = ZhanHunSkillUILogic.GetYuanSuImg(zhanHunVO.Partial);

        // The gold cost label uses one colour when Money1 is below CostGold and another otherwise.
        if (zhanHunVO.CostGold > Global.Data.roleData.Money1)
        {
            m_BangDingJinBi_Label.color = TMUITool.HexToColorEx(0x9E2D1E);
        }
        else
        {
            m_BangDingJinBi_Label.color = TMUITool.HexToColorEx(0x677880);
        }
        m_BangDingJinBi_Label.text = zhanHunVO.CostGold.ToString();
        GetSprite(SelectShapeTag).spriteName = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape).ShapeTag;
        // Clears the attribute rows and resets the upgrade area, full-star label and goods icons
        // so nothing from the previous selection remains.
        m_AttrTable.Clear();        
        m_UpgradeGameObject.SetActive(true);        
        m_StarFullLabel.gameObject.SetActive(false);
        if (m_GoodIcon.transform.childCount > 0)
        {
            NGUITools.DestroyGameObjectChild(m_GoodIcon.gameObject);
        }

        // Owned branch: the star bar follows the same n = StarLvl / 5 rules as the list. The next
        // row is looked up at StarLvl + 1, so ZhanHunID 12 at star 7 looks for row 1208.
        if (zhanHunDict.TryGetValue(zhanHunVO.ZhanHunID, out data))
        {
            int n = data.StarLvl / 5;
            m_TheStarLevel.backgroundWidget.GetComponent<UISprite>().spriteName = StarSpriteName[Mathf.Max(0, n)];
            m_TheStarLevel.foregroundWidget.GetComponent<UISprite>().spriteName = StarSpriteName[Mathf.Min(StarSpriteName.Length - 1, n + 1)];
            if (data.StarLvl >= 15)
            {
                m_TheStarLevel.value = 1;
            }
            else
            {
                m_TheStarLevel.value = (data.StarLvl % 5) / 5.0f;
            }

            var vo = ConfigVO<ZhanHunVO>.Instance.GetData(data.ZhanHunID * 100 + data.StarLvl + 1);
            m_ActiveBtn.gameObject.SetActive(false);
            m_UpgradeStar.gameObject.SetActive(true);
          
            // A next row exists, so one goods icon shows the current row's StarCost item and
            // required count. NextVO becomes the next row minus the current one through
            // ParseAttribute's subtraction, and its add list later fills the increase labels.
            if (vo != null)
            {
                NextVO = new ParseAttribute(vo.Property);

                Server.Data.GoodsData goodsData = new GoodsData();
                goodsData.GoodsID = zhanHunVO.StarCost.Key;                
                var gi = TMUITool.NEW<GoodIcon>();
                gi.goodsData = goodsData;
                gi.NeedGoodsCount =  zhanHunVO.StarCost.Value;
                gi.SetIconParent(m_GoodIcon.transform);
                gi.OnMouseButtonUp = delegate(GameObject ev) {                    
                    TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData);
                };

                NextVO -= currentVO;
            }
            else
            {
                m_UpgradeGameObject.SetActive(false);
                m_StarFullLabel.gameObject.SetActive(true);
            }
        }
        else
        {
            m_TheStarLevel.backgroundWidget.GetComponent<UISprite>().spriteName = StarSpriteName[0];
            m_TheStarLevel.foregroundWidget.GetComponent<UISprite>().spriteName = StarSpriteName[1];
            m_TheStarLevel.value = 0;

            m_ActiveBtn.gameObject.SetActive(true);
            m_UpgradeStar.gameObject.SetActive(false);                      

            var iter = zhanHunVO.ActivateCondition.GetEnumerator();            
            while (iter.MoveNext())
            {
                Server.Data.GoodsData goodsData = new GoodsData();
                goodsData.GoodsID = iter.Current.Key;
                
                var gi = TMUITool.NEW<GoodIcon>();
                gi.goodsData = goodsData;
                gi.NeedGoodsCount = iter.Current.Value;
                gi.SetIconParent(m_GoodIcon.transform);
                gi.OnMouseButtonUp = delegate(GameObject ev) {
                    TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData);
                };

            }
        }

        // startLv6*, startLv11* and startLv16* hold the rows at StarOpenLv[0], [1] and [2], which
        // are stars 1, 6 and 11.
        var startLv6VO =  ConfigVO<ZhanHunVO>.Instance.GetData(zhanHunVO.ZhanHunID * 100 + StarOpenLv[0]);
        var startLv6ParseAttribute = new ParseAttribute(startLv6VO.Property);
        Dictionary<string, string> startLv6Dic = startLv6ParseAttribute.GetAttrList();

        var startLv11VO =  ConfigVO<ZhanHunVO>.Instance.GetData(zhanHunVO.ZhanHunID * 100 + StarOpenLv[1]);
        var startLv11ParseAttribute = new ParseAttribute(startLv11VO.Property);

        var startLv16VO =  ConfigVO<ZhanHunVO>.Instance.GetData(zhanHunVO.ZhanHunID * 100 + StarOpenLv[2]);
        var startLv16ParseAttribute = new ParseAttribute(startLv16VO.Property);

        Dictionary<string, string> startLv11Dic = startLv11ParseAttribute.GetAttrList();
        Dictionary<string, string> startLv16Dic = startLv16ParseAttribute.GetAttrList();
        // Removes from the star-11 set every key present at star 6, leaving attributes first seen
        // at star 11. This runs before the next loop trims the star-6 set, so it compares against
        // the full star-6 list.
        var startLv11Ite = startLv11Dic.GetEnumerator();
        while (startLv11Ite.MoveNext())
        {
            if (startLv16Dic.ContainsKey( startLv11Ite.Current.Key))
            {
                startLv16Dic.Remove(startLv11Ite.Current.Key);
            }
        }

        // Then removes from the star-6 set the keys present at star 1, leaving attributes first
        // seen at star 6. For example, if star 1 has A, star 6 has A and B, and star 11 has A, B
        // and C, the three sections show A, B and C.
        if (startLv6Dic != null)
        {
            var startLv6Ite = startLv6Dic.GetEnumerator();
            while (startLv6Ite.MoveNext())
            {
                if (startLv11Dic.ContainsKey(startLv6Ite.Current.Key))
                {
                    startLv11Dic.Remove(startLv6Ite.Current.Key);
                }
            }
        }

        // Attributes in the selected row's add list count as unlocked in the second and third
        // sections.
        Dictionary<string, string> activeDic = currentVO.GetAddAttrList();

        // Base section: lists attributes of the selected row that also exist at star 1. Only the
        // first row gets the section title, and later rows get blank padding. The increase label
        // appears only when the star-up difference has that key.
        int index = 0;
        var startupLv0Ite = currentVO.GetAttrList().GetEnumerator();
        while (startupLv0Ite.MoveNext())
        {
            if (startLv6Dic != null && startLv6Dic.ContainsKey(startupLv0Ite.Current.Key))
            {
                index++;
                GameObject attrLabel = NGUITools.AddChild(m_AttrTable.gameObject, m_BaseAttrLabel);
                attrLabel.SetActive(true);
                if (index == 1)
                {
                    GetLabel(TitleLb,attrLabel).text = Localization.Get("STR_JICHUSHUXING7005");
                }
                else
                {
                    GetLabel(TitleLb,attrLabel).text = "        ";
                }
                string attrLabelText = null;
                // Display names come from UIConst.ATTRDICT. A missing key is logged, and the name
                // label keeps its prefab text.
                if (UIConst.ATTRDICT.TryGetValue(startupLv0Ite.Current.Key, out attrLabelText))
                {
                    GetLabel(ZhanHunBookUILogoc.AttrName,attrLabel).text = attrLabelText;
                }
                else
                {
                    Debug.LogError("can't find key " + startupLv0Ite.Current.Key);
                }
                GetLabel(ZhanHunBookUILogoc.AttrValue,attrLabel).text = startupLv0Ite.Current.Value;
                UILabel Nextlabel = GetLabel(ZhanHunBookUILogoc.addValue,attrLabel);
                Nextlabel.gameObject.SetActive(NextVO != null);
                if (NextVO != null)
                {
                    Dictionary<string, string> nextDict = NextVO.GetAddAttrList();
                    if (nextDict.ContainsKey(startupLv0Ite.Current.Key))
                    {
                        Nextlabel.text = nextDict[startupLv0Ite.Current.Key];
                    }
                    else
                    {
                        Nextlabel.gameObject.SetActive(false);
                    }
                }
            }
        }



        // Second section: lists attributes first unlocked at star 6. Each row has a status label
        // whose text and colour depend on whether the selected row already has that attribute, and
        // the value label copies that colour. The status label's first child is hidden.
        int index2 = 0;
        var startUp6Ite = startLv11Dic.GetEnumerator();
        while (startUp6Ite.MoveNext())
        {
            index2++;           
            GameObject attrLabel = NGUITools.AddChild(m_AttrTable.gameObject, m_BaseAttrLabel);
            attrLabel.SetActive(true);
            UILabel ItemLabel = GetLabel(addValue, attrLabel);
            ItemLabel.gameObject.SetActive(true);
            ItemLabel.transform.GetChild(0).gameObject.SetActive(false);
            if (activeDic.ContainsKey(startUp6Ite.Current.Key))
            {               
                ItemLabel.text = Localization.Get("STR_YIJIHUO470");
                ItemLabel.color = TMUITool.HexToColorEx(0x3EB431);
            }
            else
            {               
                ItemLabel.text = Localization.Get("STR_XUZHANHUNXING7007");
                ItemLabel.color = TMUITool.HexToColorEx(0xE24B35);
            }

            if (index2 == 1)
            {                
                GetLabel(TitleLb,attrLabel).text = Localization.Get("STR_SHENGXINGJIHUO471");
            }
            else
            {
                GetLabel(TitleLb,attrLabel).text = "        ";
            }
            string startup6Str = null;
            if (UIConst.ATTRDICT.TryGetValue(startUp6Ite.Current.Key, out startup6Str))
            {
                GetLabel(AttrName,attrLabel).text = startup6Str;
            }
            else
            {
                Debug.LogError("can't find key " + startUp6Ite.Current.Key);
            }
            GetLabel(AttrValue,attrLabel).text = startUp6Ite.Current.Value;
            GetLabel(AttrValue, attrLabel).color = ItemLabel.color;
        }

        // Third section: uses the same layout for attributes first unlocked at star 11, with its
        // own requirement text and no section title.
        var startUp16Ite = startLv16Dic.GetEnumerator();
        while (startUp16Ite.MoveNext())
        {
            GameObject attrLabel = NGUITools.AddChild(m_AttrTable.gameObject, m_BaseAttrLabel);
            attrLabel.SetActive(true);

            UILabel ItemLabel = GetLabel(addValue, attrLabel);
            ItemLabel.gameObject.SetActive(true);
            ItemLabel.transform.GetChild(0).gameObject.SetActive(false);
            if (activeDic.ContainsKey(startUp16Ite.Current.Key))
            {
                ItemLabel.text = Localization.Get("STR_YIJIHUO470");
                ItemLabel.color = TMUITool.HexToColorEx(0x3EB431);
            }
            else
            {
                ItemLabel.text = Localization.Get("STR_XUZHANHUNXING7009");
                ItemLabel.color = TMUITool.HexToColorEx(0xE24B35);
            }
            GetLabel(TitleLb,attrLabel).text = "        ";
            string startup16Str = null;
            if (UIConst.ATTRDICT.TryGetValue(startUp16Ite.Current.Key, out startup16Str))
            {
                GetLabel(AttrName,attrLabel).text = startup16Str;
            }
            else
            {
                Debug.LogError("can't find key " + startUp16Ite.Current.Key);
            }
            GetLabel(AttrValue,attrLabel).text = startUp16Ite.Current.Value;
            GetLabel(AttrValue,attrLabel).color = ItemLabel.color;
        }
        // After repositioning, resets the scroll view found above the attribute table so the
        // rebuilt list starts from its reset position.
        m_AttrTable.Reposition();        
        NGUITools.FindInParents<UIScrollView>(m_AttrTable.gameObject).ResetPosition();
    }
  
    #endregion
}
