/*
 * Runs a recycle window for appearance items. The right grid lists the role's unused items for the
 * selected tab, and clicking an item moves it to the left grid, which holds the items to be
 * recycled. BackPackClass owns one grid of fixed slots. Its methods reach the other pack through
 * the window instance fetched from the UI manager, and they keep two static caches in sync:
 * per-tab item lists and per-tab quality-toggle flags. Tab clicks rebuild the right grid through
 * SetGridGoods, quality toggles move matching items in bulk, and every move recomputes the return
 * total shown in the SellMoney label. The recycle button sends the left pack's ids to the server,
 * and WaiGuanHuiShouS2C empties the left pack and zeroes the label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameEngine;

/// <summary>
/// 外观回收
/// </summary>
public class WaiGuanHuiShouUILogic : FashionBaseUILogic
{
    /// <summary>
    /// Template slot object; InitGrid clones it into every slot of both grids.
    /// </summary>
    private GameObject m_goodItem;
    private UIGrid m_rightGrid;
    private UIGrid m_leftGrid;
    /// <summary>
    /// Tab toggles; each click sets _curSelectType and rebuilds the right grid for that tab.
    /// </summary>
    private UIToggle All_Toggle;
    private UIToggle Fashion_Toggle;
    private UIToggle Weapon_Toggle;
    private UIToggle Wings_Toggle;
    private UIToggle HorCrux_Toggle;
    /// <summary>
    /// Quality filter toggles; green, blue, purple and orange map to indexes 0 to 3 of a tab's
    /// ToggleState list.
    /// </summary>
    private UIToggle m_toggleGreen;
    private UIToggle m_toggleBlue; 
    private UIToggle m_togglePurple; 
    private UIToggle m_toggleOrange;
    /// <summary>
    /// Sends the left pack's items for recycling, after a confirmation box if any of them has
    /// Quality 4 or more.
    /// </summary>
    private TMButton m_decompositionBtn;
    private GameObject m_SellMoney;

    /// <summary>
    /// Tabs of the right grid; All covers the full category range that SetGridGoods walks, and it
    /// is also the fallback of GetTypeByGoodData.
    /// </summary>
    public enum ItemType
    {
        All,    //全部
        Fashion,
        Weapon,
        Wings,
        HorCrux,
    }

    /// <summary>
    /// One grid of fixed slots: ListItemClass[i] is slot i, a slot is empty when its goodsData is
    /// null, and an occupied slot has the icon as the first child of its background.
    /// </summary>
    public class BackPackClass
    {
        /// <summary>
        /// Binds a slot's background object to the item and icon currently shown in it.
        /// </summary>
        public class ItemClass
        {
            public GameObject backPackBG;
            public GoodsData goodsData;
            public GoodsIcon goodsIcon;
            public ItemClass(GameObject x, GoodsData y, GoodsIcon z)
            {
                backPackBG = x;
                goodsData = y;
                goodsIcon = z;
            }
        }
        UIGrid u_parentGrid;
        /// <summary>
        /// Reset to zero by calculateAllSellMoney and read by ShowRecycle as the award count.
        /// </summary>
        public float jinDuanNum = 0;
        public List<ItemClass> ListItemClass = new List<ItemClass>();
        public bool isPiLiangState = true;

        /// <summary>
        /// Points the template's UIDragScrollView at the grid's parent UIScrollView before cloning,
        /// so every clone drags that scroll view. It then clears the grid and adds MaxBagGridNum
        /// empty slots. InitGrid passes 125, so each pack has 125 slots.
        /// </summary>
        public BackPackClass(UIGrid parentGrid , int MaxBagGridNum, GameObject m_GoodIconItem)
        {
            u_parentGrid = parentGrid;
            m_GoodIconItem.GetComponent<UIDragScrollView>().scrollView = parentGrid.transform.parent.GetComponent<UIScrollView>();
            ListItemClass.Clear();
            parentGrid.Clear();
            GameObject instanceBagGoods = null;
            for (int i = 0; i < MaxBagGridNum; i++)
            {
                instanceBagGoods = NGUITools.AddChild(parentGrid.gameObject, m_GoodIconItem);
                ItemClass itemClass = new ItemClass(instanceBagGoods, null, null);
                ListItemClass.Add(itemClass);
                instanceBagGoods.SetActive(true);             
            }
            // Lays out the new children, then scrolls the view back to its start.
            parentGrid.Reposition();
            parentGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        /// <summary>
        /// 清空格子
        /// </summary>
        /// <returns></returns>
        private bool ClearGrid()
        {
            // Empties every occupied slot by destroying its icon child. Unlike DeleteGoods, it
            // does not add a BoxCollider back to the slot.
            for (int i = 0; i < ListItemClass.Count; i++)
            {
                if (ListItemClass[i].goodsData != null)
                {
                    ListItemClass[i].goodsData = null;
                    GameObject.Destroy(ListItemClass[i].backPackBG.transform.GetChild(0).gameObject);
                }
            }
            return true;
        }

        /// <summary>
        /// 设定格子里要显示的物品
        /// </summary>
        /// <param name="goodsOwnerTypes"></param>
        /// <param name="_type"></param>
        public void SetGridGoods(GoodsOwnerTypes goodsOwnerTypes, ItemType _type)
        {
            // Starts from an empty right grid. It then restores the tab's quality toggles, builds
            // the category list, and fetches or reuses the tab's cached goods. Finally it sorts
            // them and places each unused item that is not already in the left pack into the next
            // free slot.
            ClearGrid();
            List<bool> list = null;
            // On the first visit to a tab, four false flags are stored for it, so all four quality
            // toggles start unchecked.
            if (!WaiGuanHuiShouUILogic.ToggleState.TryGetValue(_type,out list))
            {
                list = new List<bool>();
                for (int i = 0; i < 4; i++)
                {
                    list.Add(false);
                }
                WaiGuanHuiShouUILogic.ToggleState.Add(_type,list);
            }
            WaiGuanHuiShouUILogic logic = GetWaiGuanLogic();
            logic.m_toggleGreen.value = list[0];
            logic.m_toggleBlue.value = list[1];
            logic.m_togglePurple.value = list[2];
            logic.m_toggleOrange.value = list[3];

            // The toggles are already restored here. Without role data the grid stays empty.
            if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.GoodsDataList == null)
            {
                return;
            }
            // Ranges are inclusive and walk the numeric values of ItemCategories. All spans from
            // the Fashion minimum to the Weapon maximum.
            ItemCategories categoriy_min = ItemCategories.Fashion_Hat;
            ItemCategories categoriy_max = ItemCategories.Surface_Rabbi_Sword_Double;
            switch (_type)
            {
                case ItemType.All:
                    categoriy_min = ItemCategories.Fashion_Hat;
                    categoriy_max = ItemCategories.Surface_Rabbi_Sword_Double;
                    break;
                case ItemType.Fashion:
                    categoriy_min = ItemCategories.Fashion_Hat;
                    categoriy_max = ItemCategories.Fashion_Suite;
                    break;
                case ItemType.Weapon:
                    categoriy_min = ItemCategories.Fashion_Warrior_Zhu;
                    categoriy_max = ItemCategories.Surface_Rabbi_Sword_Double;
                    break;
                case ItemType.Wings:
                    categoriy_min = ItemCategories.Fashion_Wing;
                    categoriy_max = ItemCategories.Fashion_Wing;
                    break;
                case ItemType.HorCrux:
                    categoriy_min = ItemCategories.Fashion_HunQi;
                    categoriy_max = ItemCategories.Fashion_HunQi;
                    break;
            }
            // Category ids handed to GoodsManager; unused trailing entries stay -1. A range must
            // yield at most 25 ids after skips.
            int[] type = new int[25];
            for (int index = 0; index < type.Length; index++)
            {
                type[index] = -1;
            }
            int categoryCount = 0;
            // For the Weapon tab, 272, 273 and 274 inside its range are skipped. For every tab,
            // 273 is skipped. Each kept value is appended at categoryCount.
            for (int i = (int)categoriy_min; i <= (int)categoriy_max; i++)
            {
                if ((_type == ItemType.Weapon) && ((i == 272) ||
                                     (i == 273) ||
                                     (i == 274)))
                {
                    continue;
                }

                if (i == 273)
                {
                    continue;
                }

                type[categoryCount] = i;
                categoryCount++;
            }

            List<GoodsData> goodsData_list;
            // The list is fetched from role data only once per tab. Later calls reuse the cached
            // list, which the move methods, RemoveFromCaches and Close keep current.
            if (!WaiGuanHuiShouUILogic.goodsData.TryGetValue(_type,out goodsData_list))
            {
                 goodsData_list = GoodsManager.GetGoodsDataByCatetoriys(Global.Data.roleData.GoodsDataList, type);
                WaiGuanHuiShouUILogic.goodsData.Add(_type, goodsData_list);
            }
            #region 设置品质
            // Copies the configured quality onto each item, so the sort and DecomPosition's orange
            // check can read Quality directly.
            for (int i = 0; i < goodsData[_type].Count; i++)
			{
                if (goodsData[_type][i] != null)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(goodsData[_type][i].GoodsID);
                    if (goodvo != null)
                    {
                        goodsData[_type][i].Quality = goodvo.GoodsQuality;
                    }
                }
            }
            #endregion
            #region 按时效性排序
            // Next free slot. It only advances when an item is placed, so skipped items leave no
            // gaps.
            int flagg = 0;
            // Sort order: higher Quality first. On equal Quality, less remaining time first, with
            // untimed items (long.MaxValue) last. On equal time, lower Binding first. Example: two
            // quality-3 items with 100 s and 500 s left sort as 100 s, then 500 s, and both come
            // before any quality-2 item.
            goodsData[_type].Sort((GoodsData data1, GoodsData data2) => {


                if (data1.Quality > data2.Quality)
                {
                    return -1;
                }

                if (data1.Quality == data2.Quality)
                {
                    GoodVO goodVO1 = ConfigVO<GoodVO>.Instance.GetData(data1.GoodsID);
                    GoodVO goodVO2 = ConfigVO<GoodVO>.Instance.GetData(data2.GoodsID);

                    long lefttime1 = CalcFashionLeftTime(data1, goodVO1);
                    long lefttime2 = CalcFashionLeftTime(data2, goodVO2);
                    if (lefttime1 > lefttime2)
                    {
                        return 1;
                    }

                    if (lefttime1 == lefttime2)
                    {
                        if (data1.Binding > data2.Binding)
                        {
                            return 1;
                        }

                        if (data1.Binding < data2.Binding)
                        {
                            return -1;
                        }

                        return 0;
                    }

                    return -1;
                }

                return 1;
            });
            #endregion
            for (int i = 0; i < goodsData[_type].Count; i++)
            {
                GoodsData data = goodsData[_type][i];
                // Placement stops once every slot has been filled.
                if (ListItemClass.Count > flagg && ListItemClass[flagg].backPackBG != null)
                {
                    bool isexist = IsExsitInLeftBackPack(data);
                    // Items with a nonzero Using value, and items already queued in the left pack,
                    // stay out of the right grid.
                    if (data.Using == 0 && !isexist)
                    {
                        GoodsIcon icon = GoodIconManager.GetGoodsIcon();
                        icon.GoodsLifeTimeShow = true;
                        icon.goodsData = data;
                        icon.name = data.GoodsID.ToString();
                        if (i < ListItemClass.Count && ListItemClass[i].goodsData != null && ListItemClass[i].goodsData.Id == data.GoodsID)
                        {
                            return;
                        }

                        if (i < ListItemClass.Count && ListItemClass[i].goodsData != null)
                        {
                            ListItemClass[i].goodsData = null;
                            GameObject.Destroy(ListItemClass[i].backPackBG.transform.GetChild(0).gameObject);
                            ListItemClass[i].backPackBG.AddComponent<BoxCollider>();
                            ListItemClass[i].backPackBG.GetComponent<BoxCollider>().size = new Vector3(78, 78, 0);
                        }
                        icon.SetIconParent(ListItemClass[flagg].backPackBG.transform);
                        ListItemClass[flagg].goodsData = data;
                        ListItemClass[flagg].goodsIcon = icon;
                        // An occupied slot has no BoxCollider on its background. DeleteGoods adds
                        // a 78×78 one back when the slot is emptied.
                        GameObject.Destroy(ListItemClass[flagg].backPackBG.GetComponent<BoxCollider>());

                        flagg++;

                        // The owner type bound here decides which direction a click on this icon
                        // moves the item.
                        SetIconClick(goodsOwnerTypes, data, icon);
                    }
                }
            }

        }

        /// <summary>
        /// 在外观背包增加
        /// </summary>
        /// <param name="goodsData"></param>
        public void AddOneGoodsIn(GoodsData goodsData, GoodsOwnerTypes goodsOwnerTypes)
        {
            // Fills the first empty slot, so holes left by DeleteGoods are reused first. If all
            // slots are occupied, the item is not shown.
            for (int i = 0; i < ListItemClass.Count; i++)
            {
                if (ListItemClass[i].goodsData == null)
                {
                    GoodsIcon icon = GoodIconManager.GetGoodsIcon();
                    icon.GoodsLifeTimeShow = true;
                    icon.goodsData = goodsData;
                    icon.name = goodsData.GoodsID.ToString();
                    // Unlike SetGridGoods, this sets the quality effect from the item's stored
                    // Quality.
                    icon.SetQualityEffect((GoodsQuality)goodsData.Quality);
                    icon.SetIconParent(ListItemClass[i].backPackBG.transform);
                    GameObject.Destroy(ListItemClass[i].backPackBG.GetComponent<BoxCollider>());
                    ListItemClass[i].goodsData = goodsData;
                    SetIconClick(goodsOwnerTypes, goodsData, icon);
                    break;
                }
            }
        }

        void SetIconClick(GoodsOwnerTypes goodsOwnerTypes, GoodsData goodsData, GoodsIcon goodsIcon)
        {
            // The tab is captured when the handler is bound, and the click later uses this value,
            // even if the user has switched tabs since.
            ItemType _type = ItemType.All;

            _type = GetWaiGuanLogic().GetType();
            if (goodsIcon.OnMouseButtonUp != null)
            {
                // Clearing the handler first means rebinding a reused icon never leaves the old
                // action attached.
                goodsIcon.OnMouseButtonUp = null;
            }
            goodsIcon.OnMouseButtonUp = delegate(GameObject s) {
                switch (goodsOwnerTypes)
                {
                    case GoodsOwnerTypes.WaiGuanHuiShouRight:
                        SetWaiGuanToHuiShou(goodsData, _type);
                        break;
                    case GoodsOwnerTypes.WiaGuanHuiShouLeft:
                        SetWaiGuanToBackPack(goodsData, _type);
                        break;
                }
            };

            // A long press shows the item tip for this owner type instead of moving the item.
            goodsIcon.OnLongPress = delegate(GameObject s)
            {
                TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, goodsOwnerTypes, goodsIcon.goodsData, true, null, false);
            };

        }

        /// <summary>
        /// 设置右边的图标
        /// </summary>
        /// <param name="_goodsData"></param>
        public void SetWaiGuanToHuiShou(GoodsData _goodsData, ItemType _type)
        {

            // Moves an item from the right grid to the left pack. It removes the item from the
            // captured tab's cache and from the All cache; if the captured tab is All, it removes
            // it from the item's own tab cache instead. It then recomputes the total. Example:
            // clicking a wing icon under Wings removes it from both goodsData[Wings] and
            // goodsData[All].
            WaiGuanHuiShouUILogic logic = GetWaiGuanLogic();
            BackPackClass leftBackGround = logic.GetLeftBackPack();
            BackPackClass rightBackGround = logic.GetRightBackPack();

            if (rightBackGround != null && leftBackGround != null)
            {
                rightBackGround.DeleteGoods(_goodsData);

                if (goodsData.ContainsKey(_type) && IsExsitInList(goodsData[_type],_goodsData))
                    goodsData[_type].Remove(_goodsData);
                if (_type != ItemType.All)
                {
                    // Indexes goodsData[All] directly, so the All list must already be cached;
                    // OnUILoadFinish fills it by opening the All tab first.
                    if (IsExsitInList(goodsData[ItemType.All], _goodsData))
                        goodsData[ItemType.All].Remove(_goodsData);
                }
                else
                {
                    ItemType data_type = GetTypeByGoodData(_goodsData);
                    List<GoodsData> list = null;
                    if (goodsData.TryGetValue(data_type, out list))
                    {
                        if (IsExsitInList(list, _goodsData))
                        {
                            list.Remove(_goodsData);
                        }
                        
                    }
                }
                    // Runs even when the item was found in no cache, so the left pack always
                    // receives the clicked item.
                    leftBackGround.AddOneGoodsIn(_goodsData, GoodsOwnerTypes.WiaGuanHuiShouLeft);
            }

            calculateAllSellMoney();
        }

        /// <summary>
        /// BackPackClass holds no reference to its window, so every cross-pack step looks the
        /// window up by type here; the as cast gives null for any other type.
        /// </summary>
        public WaiGuanHuiShouUILogic GetWaiGuanLogic()
        {
            WaiGuanHuiShouUILogic logic
                      = (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Fashion_HuiShou) as WaiGuanHuiShouUILogic);
            return logic;
        }

        /// <summary>
        /// Compares database Id rather than GoodsID, so two copies of the same item kind count as
        /// different items.
        /// </summary>
        public bool IsExsitInLeftBackPack(GoodsData goodData)
        {
            WaiGuanHuiShouUILogic _logic = GetWaiGuanLogic();
            if (_logic != null)
            {
                List<BackPackClass.ItemClass> _left = _logic.LeftBackPack.ListItemClass;
                if (_left != null)
                {
                    for (int i = 0; i < _left.Count; i++) 
                    {
                        if (_left[i].goodsData != null && _left[i].goodsData.Id == goodData.Id)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置左边的图标
        /// </summary>
        /// <param name="_goodsData"></param>
        public void SetWaiGuanToBackPack(GoodsData _goodsData, ItemType _type)
        {
            // Moves an item from the left pack back to the right. It re-adds the item to the All
            // cache, and to its own tab's cache if that tab was already visited; an unvisited tab
            // later fetches fresh data from role data.
            WaiGuanHuiShouUILogic logic = GetWaiGuanLogic();
            BackPackClass leftBackGround = logic.GetLeftBackPack();
            BackPackClass rightBackGround = logic.GetRightBackPack();

            ItemType data_type = GetTypeByGoodData(_goodsData);
            if (rightBackGround != null && leftBackGround != null)
            {
                leftBackGround.DeleteGoods(_goodsData);
                    // Same precondition as in SetWaiGuanToHuiShou: the All list must already be
                    // cached.
                    if (!IsExsitInList(goodsData[ItemType.All],_goodsData))
                     goodsData[ItemType.All].Add(_goodsData);
                    List<GoodsData> list = null;
                    if (goodsData.TryGetValue(data_type,out list))
                    { 
                        if (!IsExsitInList(list,_goodsData))
                        {
                            list.Add(_goodsData);
                        }
                    }

                // Checks the window's current tab, not the tab captured at bind time. Under All,
                // or under the item's own tab, the icon reappears at once; otherwise it shows when
                // that tab is rebuilt.
                if (logic.GetType() == ItemType.All)
                {
                    rightBackGround.AddOneGoodsIn(_goodsData, GoodsOwnerTypes.WaiGuanHuiShouRight);

                    // Returns right after recomputing, so the total is not computed twice on this
                    // path.
                    calculateAllSellMoney();
                    return;
                }
                if (logic.GetType() == data_type)
                {
                    rightBackGround.AddOneGoodsIn(_goodsData, GoodsOwnerTypes.WaiGuanHuiShouRight);
                }
            }

            calculateAllSellMoney();
        }

        /// <summary>
        /// Sums the return of every occupied left slot. An item with Forge_level 0 adds
        /// HuoBiReturn. At level n it adds HuoBiReturn plus CostJingDuan for levels 1 through n.
        /// Example: HuoBiReturn 50 at level 2, with level costs 10 and 20, adds 80.
        /// </summary>
        public void calculateAllSellMoney()
        {
            WaiGuanHuiShouUILogic logic = GetWaiGuanLogic();
            long jinDuan = 0;
            jinDuanNum = 0;
            for (int l = 0; l < logic.LeftBackPack.ListItemClass.Count; l++)
            {
                if (logic.LeftBackPack.ListItemClass[l].goodsData != null)
                {
                    OutFitVO fashonVO = OutFitVO.GetOutFitVOByGoodID(logic.LeftBackPack.ListItemClass[l].goodsData.GoodsID);
                    if (fashonVO != null)
                    {
                        int Lv = logic.LeftBackPack.ListItemClass[l].goodsData.Forge_level;
                        if (Lv != 0)
                        {
                            jinDuan += GetReturnHuoBiUpLv(fashonVO, Lv);

                        }

                        if (Lv == 0)
                        {
                            jinDuan += GetReturnHuoBiNoUpLv_Star(fashonVO);
                        }
                    }
                    else
                    {
                        // Items without an OutFitVO entry are logged and add nothing to the total.
                        MUDebug.LogError<string>(new string[] { "Epigraph表中没有找到GoodsID为 " + logic.LeftBackPack.ListItemClass[l].goodsData.GoodsID + "的铭文" });
                    }
                }
            }

            // Shows the total in the CostValue child of the SellMoney object.
            logic.m_SellMoney.transform.FindChild("CostValue").GetComponent<UILabel>().text = jinDuan.ToString();
        }


        /// <summary>
        /// 删除给出物品
        /// </summary>
        /// <param name="goodsData"></param>
        public void DeleteGoods(GoodsData goodsData)
        {
            // Empties only the first slot whose Id matches: the icon is destroyed and the 78×78
            // collider is restored. Other slots do not shift, and an unknown Id changes nothing.
            for (int i = 0; i < ListItemClass.Count; i++)
            {
                if (ListItemClass[i].goodsData == null)
                {
                    continue;
                }
                if (ListItemClass[i].goodsData.Id == goodsData.Id)
                {
                    ListItemClass[i].goodsData = null;
                    GameObject.Destroy(ListItemClass[i].backPackBG.transform.GetChild(0).gameObject);
                    ListItemClass[i].backPackBG.AddComponent<BoxCollider>();
                    ListItemClass[i].backPackBG.GetComponent<BoxCollider>().size
                        = new Vector3(78, 78, 0);
                    return;
                }
            }

        }

        /// <summary>
        /// Maps an item's configured category to its tab, so callers know which per-tab cache to
        /// update. Null data and unlisted categories give All.
        /// </summary>
        public WaiGuanHuiShouUILogic.ItemType GetTypeByGoodData(GoodsData data)
        {
            ItemType _type = ItemType.All;
            if (data != null)
            {
                GoodVO good = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                ItemCategories categories = (ItemCategories)good.Categoriy;

                switch (categories)
                {
                    case ItemCategories.Fashion_Hat:
                    case ItemCategories.Fashion_Cloth:
                    case ItemCategories.Fashion_Suite:
                        _type = ItemType.Fashion;
                        break;
                    case ItemCategories.Fashion_Warrior_Zhu:
                    case ItemCategories.Fashion_Warrior_Fu:
                    case ItemCategories.Fashion_Warrior_Shuang:

                    case ItemCategories.Fashion_Magician_Zhu:
                    case ItemCategories.Fashion_Magician_Fu:
                    case ItemCategories.Fashion_Magician_Shuang:

                    case ItemCategories.Fashion_Archer_Zhu:
                    case ItemCategories.Fashion_Archer_Fu:
                    case ItemCategories.Fashion_Archer_Shuang:

                    case ItemCategories.Surface_Tutor_Main:
                    case ItemCategories.Surface_Tutor_Second:
                    case ItemCategories.Surface_Tutor_Double:

                    case ItemCategories.Surface_Rabbi_Sword_Main:
                    case ItemCategories.Surface_Rabbi_Sword_Second:
                    case ItemCategories.Surface_Rabbi_Sword_Double:
                        _type = ItemType.Weapon;
                        break;
                    case ItemCategories.Fashion_Wing:
                        _type = ItemType.Wings;
                        break;
                    case ItemCategories.Fashion_HunQi:
                        _type = ItemType.HorCrux;
                        break;
                    default:
                        _type = ItemType.All;
                        break;
                }
            }
            return _type;
        }

        /// <summary>
        /// Membership by database Id; a null list or null item gives false.
        /// </summary>
        public bool IsExsitInList(List<GoodsData> goods,GoodsData good)
        {
            if (goods != null && good != null)
            {
                for (int i = 0; i < goods.Count; i++)
                {
                    if (goods[i].Id == good.Id)
                    {
                        return true;
                    }
                }
                return false;

            }
            return false;
        }
        /// <summary>
        /// Remaining seconds equal Time minus the seconds since GainTime, floored at 0. Example:
        /// Time 3600, gained 600 s ago, gives 3000. No config, or Time of 0 or less, gives
        /// long.MaxValue; no GainTime gives the full Time.
        /// </summary>
        private long CalcFashionLeftTime(GoodsData gd, GoodVO goodVO)
        {
            if (gd == null || goodVO == null || goodVO.Time <= 0)
            {
                return long.MaxValue;
            }
            else if (!string.IsNullOrEmpty(gd.GainTime))
            {
                // DateTime.Parse reads GainTime with the current culture's format rules.
                DateTime gainDateTime = DateTime.Parse(gd.GainTime);
                DateTime nowDateTime = Global.GetCorrectDateTime();
                TimeSpan ts = nowDateTime - gainDateTime;
                long pastSec = Convert.ToInt64(ts.TotalSeconds);

                long leftTime = goodVO.Time - pastSec;

                if (leftTime < 0)
                {
                    leftTime = 0;
                }
                return leftTime;
            }
            else
            {
                return goodVO.Time;
            }
        }

        /// <summary>
        /// Return for an item that has not been forged: the configured HuoBiReturn, or 0 without
        /// config.
        /// </summary>
        int GetReturnHuoBiNoUpLv_Star(OutFitVO vo)
        {
            if (vo != null)
                return vo.HuoBiReturn;
            else
                return 0;
        }

        /// <summary>
        /// 升等级后回收金额加上升等级的钱
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="lv"></param>
        /// <returns></returns>
        int GetReturnHuoBiUpLv(OutFitVO vo, int lv)
        {
            // Each level from 1 to lv must have an OutFitLevelCostVO entry.
            int tempReturn = 0;
            if (vo != null && lv != 0)
            {
                for (int i = 1; i <= lv; i++)
                {
                    tempReturn += OutFitLevelCostVO.GetDataByID(i).CostJingDuan;
                }
            }

            if(vo!=null)
            tempReturn += vo.HuoBiReturn;
            return tempReturn;
        }

        int GetReturnHuoBiUpLv_Star(OutFitVO vo, int starLv, int lv)
        {
            int tempReturn = GetReturnHuoBiUpLv(vo, lv);
            return tempReturn;
        }

        int GetReturnHuoBilimitTime(OutFitVO vo)
        {
            int tempReturn = GetReturnHuoBiNoUpLv_Star(vo);
            return tempReturn;
        }

        /*******************星阶铭文升星*********************/
        int GetReturnHuoBiUpStar(OutFitVO vo, int starlv)
        {
            ListView<OutFitStarVO> mOutFitStarVO = null;
            if (vo != null)
            {
                mOutFitStarVO = OutFitStarVO.GetDataListById(vo.NeedGoods);
            }
            int tempReturn = 0;
            for (int i = 0; i < mOutFitStarVO.Count; i++)
            {
                if (mOutFitStarVO[i].StarLevel <= starlv)
                {
                    tempReturn += mOutFitStarVO[i].MoneyCost;
                }
            }
            return tempReturn;
        }
    }


    /// <summary>
    /// Child object names looked up by GetGameObj; they must match the names in the prefab.
    /// </summary>
    string goodItem = "GoodIconItem";
    string rightGrid = "HuiShouRigthGrid";
    string leftGrid = "HuiShouLeftGrid";
    string All = "All";
    string Fashion = "Fashion";
    string Weapon = "Weapon";
    string Wings = "Wings";
    string HorCrux = "Horcrux";
    string toggleGreen = "toggleGreen";
    string toggleBlue = "toggleBlue";
    string togglePurple = "togglePurple";
    string toggleOrange = "toggleOrange";
    string decompositionBtn = "QuanBuHuiShouBtn";
    string n_SellMoney = "SellMoney";
    /// <summary>
    /// Left holds the items queued for recycling; Right holds the browsable candidates of the
    /// current tab.
    /// </summary>
    public BackPackClass LeftBackPack;
    public BackPackClass RightBackPack;

    /// <summary>
    /// Both caches are static and shared by the two packs. InitGrid creates them and Close nulls
    /// them, so reopening the window starts fresh.
    /// </summary>
    public static DictionaryView<ItemType,List<GoodsData>> goodsData;
    public static DictionaryView<ItemType, List<bool>> ToggleState;
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Fashion_HuiShou;
    }
    /// <summary>
    /// Current tab. It routes toggle handlers, re-adds in SetWaiGuanToBackPack, and the rebuild
    /// after expiry.
    /// </summary>
    private ItemType _curSelectType = ItemType.All;
    private void GetGameObj()
    {
        // 获取rightGrid左边和右边gameobj
        m_goodItem = GetGameObject(goodItem);
        m_rightGrid = GetGrid(rightGrid);
        m_leftGrid = GetGrid(leftGrid);
        All_Toggle = GetToggle(All);
        Fashion_Toggle = GetToggle(Fashion);
        Weapon_Toggle = GetToggle(Weapon);
        Wings_Toggle = GetToggle(Wings);
        HorCrux_Toggle = GetToggle(HorCrux);
        m_toggleGreen = GetToggle(toggleGreen);
        m_toggleBlue = GetToggle(toggleBlue);
        m_togglePurple = GetToggle(togglePurple);
        m_toggleOrange = GetToggle(toggleOrange);
        m_decompositionBtn = GetTMButton(decompositionBtn);
        m_SellMoney = GetGameObject(n_SellMoney);
    }

    /// <summary>
    /// On load failure the window closes. Otherwise the widgets are fetched before InitGrid, which
    /// needs the grids and the template.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        base.InitializeComponent(bSuccess);
        GetGameObj();
        InitGrid();
    }

    protected override void SetPosTexture()
    {
    }
    /// <summary>
    /// Binds every tab, quality toggle and the recycle button through NGUI click listeners.
    /// </summary>
    protected override void AddBtnEvent()
    {
        UIEventListener.Get(All_Toggle.gameObject).onClick = All_OnClick;
        UIEventListener.Get(Fashion_Toggle.gameObject).onClick = Fashion_OnClick;
        UIEventListener.Get(Weapon_Toggle.gameObject).onClick = Weapon_OnClick;
        UIEventListener.Get(Wings_Toggle.gameObject).onClick = Wings_OnClick;
        UIEventListener.Get(HorCrux_Toggle.gameObject).onClick = HorCrux_OnClick;
        UIEventListener.Get(m_toggleGreen.gameObject).onClick = toggleGreen_Click;
        UIEventListener.Get(m_toggleBlue.gameObject).onClick = toggleBlue_Click;
        UIEventListener.Get(m_togglePurple.gameObject).onClick = togglePurple_Click;
        UIEventListener.Get(m_toggleOrange.gameObject).onClick = toggleOrange_Click;
        UIEventListener.Get(m_decompositionBtn.gameObject).onClick = DecomPosition;
    }

    /// <summary>
    /// Collects the database Ids of all occupied left slots and sends them only if there is at
    /// least one.
    /// </summary>
    void WaiGuanHuiShouCmd()
    {
        BackPackClass leftBackGround = GetLeftBackPack();
        List<long> GoodIds = new List<long>();
        if (leftBackGround.ListItemClass.Count > 0)
        {
            for (int i = 0; i < leftBackGround.ListItemClass.Count; i++)
            {
                if (leftBackGround.ListItemClass[i].goodsData != null)
                {
                    GoodIds.Add(leftBackGround.ListItemClass[i].goodsData.Id);
                }
            }
        }
        if (GoodIds.Count > 0)
        {
            GameInstance.Game.WaiGuanHuiShouCmd(Global.Data.roleData.RoleID, GoodIds);
        }
        GoodIds.Clear();
    }

    /// <summary>
    /// Empties each occupied left slot and sets the shown total to 0. The caches are not touched
    /// here.
    /// </summary>
    public void WaiGuanHuiShouS2C()
    {
        BackPackClass leftBackGround = GetLeftBackPack();
        if (leftBackGround.ListItemClass.Count > 0)
        {
            for (int i = 0; i < leftBackGround.ListItemClass.Count; i++)
            {
                if (leftBackGround.ListItemClass[i].goodsData != null)
                {
                    leftBackGround.DeleteGoods(leftBackGround.ListItemClass[i].goodsData);
                }
            }
        }

        WaiGuanHuiShouUILogic logic = (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Fashion_HuiShou) as WaiGuanHuiShouUILogic);
        logic.m_SellMoney.transform.FindChild("CostValue").GetComponent<UILabel>().text = 0 + "";
    }

    /// <summary>
    /// 显示分解到的物品
    /// </summary>
    private void ShowRecycle()
    {
        Server.Data.NotifyMsgWithGoodsData notice =
        new Server.Data.NotifyMsgWithGoodsData();
        notice.goodsDataList = new List<Server.Data.GoodsData>();

        Server.Data.GoodsData goodsData = new Server.Data.GoodsData();
        goodsData.GoodsID = 6010;
        goodsData.GCount = (int)LeftBackPack.jinDuanNum;

        notice.goodsDataList.Add(goodsData);
        PlayZone.GetInstance().AwardTipsDatas.Add(notice);
        PlayZone.GetInstance().OpenAwardTipsWindow(false);
        notice = null;

        AwardGoodsTipsUILogic TipsLogic = (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic) as AwardGoodsTipsUILogic);

        TipsLogic.DPSelectedItem += delegate(object s, DPSelectedItemEventArgs e) { };


    }

    /// <summary>
    /// Each tab handler records the tab first, because SetGridGoods and the toggle handlers read
    /// it.
    /// </summary>
    private void All_OnClick(GameObject go)
    {
        _curSelectType = ItemType.All;
        RightBackPack.SetGridGoods(GoodsOwnerTypes.WaiGuanHuiShouRight, _curSelectType);
    }

    private void Fashion_OnClick(GameObject go)
    {
        _curSelectType = ItemType.Fashion;
        RightBackPack.SetGridGoods(GoodsOwnerTypes.WaiGuanHuiShouRight,_curSelectType);
    }

    private void Weapon_OnClick(GameObject go)
    {
        _curSelectType = ItemType.Weapon;
        RightBackPack.SetGridGoods(GoodsOwnerTypes.WaiGuanHuiShouRight, _curSelectType);
    }

    private void Wings_OnClick(GameObject go)
    {
        _curSelectType = ItemType.Wings;
        RightBackPack.SetGridGoods(GoodsOwnerTypes.WaiGuanHuiShouRight, _curSelectType);
    }

    private void HorCrux_OnClick(GameObject go)
    {
        _curSelectType = ItemType.HorCrux;
        RightBackPack.SetGridGoods(GoodsOwnerTypes.WaiGuanHuiShouRight, _curSelectType);
    }

    #region 过滤
    public void toggleGreen_Click(GameObject go)
    {
        // The handler treats !m_toggleGreen.value as the state being switched to. When it turns
        // on, each right item of quality 0 or 1 moves left. When it turns off, left items of those
        // qualities that belong to the current tab move back.
        List<bool> temp = null;
        if (!ToggleState.TryGetValue(_curSelectType, out temp))
        {
            temp = new List<bool>();
            for (int i = 0; i < 4; i++)	
			{
                temp.Add(false);			
			}
        }
        // Records the new flag at index 0, the green position.
        temp[0] = !m_toggleGreen.value;
        // Under the All tab, this copies the same flag into the other tabs' lists.
        SetOtherTogleState(_curSelectType, !m_toggleGreen.value, 0);
        if (!m_toggleGreen.value)
        {
            // Moving an item empties its slot in place without shifting the others, so looping by
            // index while moving stays valid.
            for (int i = 0; i < RightBackPack.ListItemClass.Count; i++)
            {
                if (RightBackPack.ListItemClass[i].goodsData != null)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(RightBackPack.ListItemClass[i].goodsData.GoodsID);
                    if (goodvo.GoodsQuality == 0 || goodvo.GoodsQuality == 1)
                    {
                        RightBackPack.SetWaiGuanToHuiShou(RightBackPack.ListItemClass[i].goodsData, _curSelectType);
                    }

                }
            }
        }
        else
        {
            for (int i = 0; i < LeftBackPack.ListItemClass.Count; i++)
            {
                if (LeftBackPack.ListItemClass[i].goodsData != null)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(LeftBackPack.ListItemClass[i].goodsData.GoodsID);
                    if (goodvo.GoodsQuality == 0 || goodvo.GoodsQuality == 1)
                    {
                        // Under a specific tab, only items of that tab return to the right grid;
                        // under All, checkFashion accepts every item.
                        if (checkFashion(goodvo.Categoriy, _curSelectType))
                        {
                            LeftBackPack.SetWaiGuanToBackPack(LeftBackPack.ListItemClass[i].goodsData, _curSelectType);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Same flow as the green toggle for quality 2, stored at index 1.
    /// </summary>
    void toggleBlue_Click(GameObject go)
    {
        List<bool> temp = null;
        if (!ToggleState.TryGetValue(_curSelectType, out temp))
        {
            temp = new List<bool>();
            for (int i = 0; i < 4; i++)
            {
                temp.Add(false);
            }
        }
        temp[1] = !m_toggleBlue.value;
        SetOtherTogleState(_curSelectType, !m_toggleBlue.value, 1);
        if (!m_toggleBlue.value)
        {
            for (int i = 0; i < RightBackPack.ListItemClass.Count; i++)
            {
                if (RightBackPack.ListItemClass[i].goodsData != null)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(RightBackPack.ListItemClass[i].goodsData.GoodsID);
                    if (goodvo.GoodsQuality == 2)
                    {
                        RightBackPack.SetWaiGuanToHuiShou(RightBackPack.ListItemClass[i].goodsData, _curSelectType);
                    }

                }
            }
        }
        else
        {
            for (int i = 0; i < LeftBackPack.ListItemClass.Count; i++)
            {
                if (LeftBackPack.ListItemClass[i].goodsData != null)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(LeftBackPack.ListItemClass[i].goodsData.GoodsID);
                    if (goodvo.GoodsQuality == 2)
                    {
                        if (checkFashion(goodvo.Categoriy, _curSelectType))
                        {
                            LeftBackPack.SetWaiGuanToBackPack(LeftBackPack.ListItemClass[i].goodsData, _curSelectType);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow for quality 3, stored at index 2.
    /// </summary>
    void togglePurple_Click(GameObject go)
    {
        List<bool> temp = null;
        if (!ToggleState.TryGetValue(_curSelectType, out temp))
        {
            temp = new List<bool>();
            for (int i = 0; i < 4; i++)
            {
                temp.Add(false);
            }
        }
        temp[2] = !m_togglePurple.value;
        SetOtherTogleState(_curSelectType, !m_togglePurple.value, 2);
        if (!m_togglePurple.value)
        {
            for (int i = 0; i < RightBackPack.ListItemClass.Count; i++)
            {
                if (RightBackPack.ListItemClass[i].goodsData != null)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(RightBackPack.ListItemClass[i].goodsData.GoodsID);
                    if (goodvo.GoodsQuality == 3)
                    {
                        RightBackPack.SetWaiGuanToHuiShou(RightBackPack.ListItemClass[i].goodsData, _curSelectType);
                    }

                }
            }
        }
        else
        {
            for (int i = 0; i < LeftBackPack.ListItemClass.Count; i++)
            {
                if (LeftBackPack.ListItemClass[i].goodsData != null)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(LeftBackPack.ListItemClass[i].goodsData.GoodsID);
                    if (goodvo.GoodsQuality == 3)
                    {
                        if (checkFashion(goodvo.Categoriy, _curSelectType))
                        {
                            LeftBackPack.SetWaiGuanToBackPack(LeftBackPack.ListItemClass[i].goodsData, _curSelectType);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Same flow for quality 4, stored at index 3.
    /// </summary>
    void toggleOrange_Click(GameObject go)
    {
        List<bool> temp = null;
        if (!ToggleState.TryGetValue(_curSelectType, out temp))
        {
            temp = new List<bool>();
            for (int i = 0; i < 4; i++)
            {
                temp.Add(false);
            }
        }
        temp[3] = !m_toggleOrange.value;
        SetOtherTogleState(_curSelectType, !m_toggleOrange.value, 3);
        if (!m_toggleOrange.value)
        {
            for (int i = 0; i < RightBackPack.ListItemClass.Count; i++)
            {
                if (RightBackPack.ListItemClass[i].goodsData != null)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(RightBackPack.ListItemClass[i].goodsData.GoodsID);
                    if (goodvo.GoodsQuality == 4)
                    {
                        RightBackPack.SetWaiGuanToHuiShou(RightBackPack.ListItemClass[i].goodsData, _curSelectType);
                    }

                }
            }
        }
        else
        {
            for (int i = 0; i < LeftBackPack.ListItemClass.Count; i++)
            {
                if (LeftBackPack.ListItemClass[i].goodsData != null)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(LeftBackPack.ListItemClass[i].goodsData.GoodsID);
                    if (goodvo.GoodsQuality == 4)
                    {
                        if (checkFashion(goodvo.Categoriy, _curSelectType))
                        {
                            LeftBackPack.SetWaiGuanToBackPack(LeftBackPack.ListItemClass[i].goodsData, _curSelectType);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests a raw category number against an inclusive per-tab range; All always passes. Weapon
    /// spans 263 to 280 but rejects 272, 273 and 274, matching the skips in SetGridGoods. Example:
    /// 272 fails under Weapon and passes under Wings.
    /// </summary>
    bool checkFashion(int Categoriy, ItemType _type)
    {
        int min = 0;
        int max = 0;
        bool isWager = false;
        if (_type == ItemType.All)
        {
            return true;
        }
        else if (_type == ItemType.Fashion)
        {
            min = 260;
            max = 262;
        }
        else if (_type == ItemType.Weapon)
        {
            min = 263;
            max = 280;
            isWager = true;

        }
        else if (_type == ItemType.Wings)
        {
            min = 272;
            max = 272;
        }
        else if (_type == ItemType.HorCrux)
        {
            min = 274;
            max = 274;
        }

        if (Categoriy >= min && Categoriy <= max)
        {
            if (isWager)
            {
                if (Categoriy != 273 && Categoriy != 274 && Categoriy != 272)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /*
     * 根据类型,质量 设置其他类型相同质量状态
     * 
     */
    void SetOtherTogleState(ItemType _type, bool value, int Quality)
    {
        // Acts only when the tab is All. It then sets index Quality to value in the Fashion,
        // HorCrux, Weapon and Wings lists, creating missing lists first. Example: checking green
        // under All makes green show checked when the Weapon tab is opened later.
        List<bool> temp = null;
        if (_type == ItemType.All)
        {
            if (!ToggleState.TryGetValue(ItemType.Fashion, out temp))
            {
                temp = new List<bool>();
                for (int i = 0; i < 4; i++)
                {
                    temp.Add(false);
                }
                if (!ToggleState.ContainsKey(ItemType.Fashion)) 
                ToggleState.Add(ItemType.Fashion, temp);
            }
            temp[Quality] = value;
            if (!ToggleState.TryGetValue(ItemType.HorCrux, out temp))
            {
                temp = new List<bool>();
                for (int i = 0; i < 4; i++)
                {
                    temp.Add(false);
                }

                if (!ToggleState.ContainsKey(ItemType.HorCrux))
                    ToggleState.Add(ItemType.HorCrux, temp);
            }
            temp[Quality] = value;
            if (!ToggleState.TryGetValue(ItemType.Weapon, out temp))
            {
                temp = new List<bool>();
                for (int i = 0; i < 4; i++)
                {
                    temp.Add(false);
                }

                if (!ToggleState.ContainsKey(ItemType.Weapon))
                    ToggleState.Add(ItemType.Weapon, temp);
            }
            temp[Quality] = value;
            if (!ToggleState.TryGetValue(ItemType.Wings, out temp))
            {
                temp = new List<bool>();
                for (int i = 0; i < 4; i++)
                {
                    temp.Add(false);
                }

                if (!ToggleState.ContainsKey(ItemType.Wings))
                    ToggleState.Add(ItemType.Wings, temp);
            }
            temp[Quality] = value;
        }
    }
    #endregion

    public BackPackClass GetRightBackPack()
    {
        return RightBackPack;
    }

    public BackPackClass GetLeftBackPack()
    {
        return LeftBackPack;
    }

    /// <summary>
    /// Removes the Id from every per-tab list, so a later rebuild cannot show an item that has
    /// expired.
    /// </summary>
    private static void RemoveFromCaches(long id)
    {
        foreach (ItemType t in Enum.GetValues(typeof(ItemType)))
        {
            List<GoodsData> list = null;
            if (goodsData.TryGetValue(t, out list) && list != null)
            {
                list.RemoveAll(g => g != null && g.Id == id);
            }
        }
    }

    /// <summary>
    /// Declared without override, so on this type it hides object.GetType(); callers receive the
    /// current tab.
    /// </summary>
    public ItemType GetType()
    {
        return _curSelectType;
    }

    protected override OutFitTypeEnum GetOutFitType()
    {
        return OutFitTypeEnum.Recycle;
    }

    protected override string GetPrefabPath()
    {
        return UIConst.UI_FashionHuiShou_Path;
    }

    protected override void LoadRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
    }

    protected override void UnLoadRespond(int roleID, long dbID, ItemCategories itemCategoriy)
    {

    }

    protected override void SettingRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
        // nothing to do
    }

    /// <summary>
    /// When item dbID expires, the first matching slot in each pack is emptied and the Id is
    /// dropped from all caches. The right grid is then rebuilt for the current tab.
    /// </summary>
    protected override void OverTimeRespond(long dbID, bool isNeedReloadModel)
    {
        BackPackClass left = GetLeftBackPack();
        BackPackClass right = GetRightBackPack();
        if (left.ListItemClass.Count > 0)
        {
            for (int i = 0; i < left.ListItemClass.Count; i++)
            {
                if (left.ListItemClass[i].goodsData != null)
                {
                    if (dbID == left.ListItemClass[i].goodsData.Id)
                    {
                        left.DeleteGoods(left.ListItemClass[i].goodsData);
                        break;
                    }
                }
            }
        }
        if (right.ListItemClass.Count > 0)
        {
            for (int i = 0; i < right.ListItemClass.Count; i++)
            {
                if (right.ListItemClass[i].goodsData != null)
                {
                    if (dbID == right.ListItemClass[i].goodsData.Id)
                    {
                        right.DeleteGoods(right.ListItemClass[i].goodsData);
                        break;
                    }
                }
            }
        }
        RemoveFromCaches(dbID);
        RightBackPack.SetGridGoods(GoodsOwnerTypes.WaiGuanHuiShouRight, _curSelectType);
    }

    /// <summary>
    /// First pass: any queued item with Quality 4 or more opens the confirmation box instead of
    /// sending. Second pass: an empty left pack shows a hint; otherwise the Ids are sent at once.
    /// </summary>
    public void DecomPosition(GameObject go)
    {
        List<BackPackClass.ItemClass> _left = this.LeftBackPack.ListItemClass;
        bool isIn = false;  // 表示铭文列表里有物品
        for (int i = 0; i < _left.Count; i++)
        {
            if (_left[i].goodsData != null)
            {
                if (_left[i].goodsData.Quality >= 4)  // 有橙色品质的外观会出现提示
                {
                    BoundceTips();
                    return;
                }
            }
        }
        for (int i = 0; i < _left.Count; i++)
        {
            if (_left[i].goodsData != null)
            {
                isIn = true;
            }
        }
        if (!isIn)
        {
            Super.HintMainText(Localization.Get("STR_QINGXIANFANGRUYAOHUI379"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else
        {
            WaiGuanHuiShouCmd();
        }
    }

    /// <summary>
    /// 弹出提示框
    /// </summary>
    public void BoundceTips()
    {
        // Shows both buttons; confirming sends the recycle command, and cancelling does nothing.
        MsgBoxUILogic.MsgBoxStyle data = new MsgBoxUILogic.MsgBoxStyle();
        data.BtnType = MsgBoxUILogic.MsgBoxBtnType.All;
        TMUITool.MessageBox(Localization.Get("STR_DANGQIANYOUCHENGSEWAI380"), ConfirmClick, CancelClick, data, string.Empty, string.Empty);
    }

    public void ConfirmClick(GameObject go)
    {
        WaiGuanHuiShouCmd();
    }

    public void CancelClick(GameObject go)
    {   // nothing to do
    }

    /// <summary>
    /// Nulls the static caches so the next open refetches items and resets toggles; base.Close runs
    /// last.
    /// </summary>
    public override void Close()
    {

        if (mRoleResLoader != null)
        {
            mRoleResLoader.Stop();
        }
        goodsData = null;
        ToggleState = null;
        base.Close();
    }

    /// <summary>
    /// Shows or hides the 3D model target, if one exists.
    /// </summary>
    protected override void SetModelState(bool flag)
    {
        if (null != mModel3DShow && mModel3DShow._Target != null)
        {
            mModel3DShow._Target.SetActive(flag);
        }
    }

    /// <summary>
    /// Creates the caches only when they are null, then builds two packs of 125 slots each from the
    /// same template.
    /// </summary>
    private void InitGrid()
    {
        if (goodsData == null)
        {
            goodsData = new DictionaryView<ItemType, List<GoodsData>>();
        }

        if (ToggleState == null)
        {
            ToggleState = new DictionaryView<ItemType, List<bool>>();
        }

        LeftBackPack = new BackPackClass(m_leftGrid, 125, m_goodItem);
        RightBackPack = new BackPackClass(m_rightGrid, 125, m_goodItem);
    }

    /// <summary>
    /// Opens the All tab on load, which also caches the All list that the move methods index
    /// directly.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        _curSelectType = ItemType.All;
        RightBackPack.SetGridGoods(GoodsOwnerTypes.WaiGuanHuiShouRight, _curSelectType);
    }

}
