/*
 * Builds and fills a scrollable grid of item slots for two bag-style windows: the element heart
 * upgrade window and the MingWen window. The constructor creates the slot objects, either as fresh
 * clones or by reusing inactive children of the grid, and wraps each one in an ItemClass. The fill
 * methods then attach pooled GoodsIcon objects to empty slots and wire their tap and long-press
 * callbacks to the window in question. ListItemClass is the shared slot list, and a slot counts as
 * empty when its goodsData is null. Filled slots lose their BoxCollider, and emptied slots get a
 * 78 by 78 collider back.
 */
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using RalroTia;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

//从BackPacklogUI中提取出来，组装背包数据结构，目前两个自然界数据结构强制要必须统一，遵循最小代价的原则
public class BackPackClass  {

    /// <summary>
    /// Grid whose children are the slot objects; the cache helpers scan these children to find
    /// slots they can reuse.
    /// </summary>
    private UIGrid u_parentGrid;
    /// <summary>
    /// One entry per slot, in grid order, built by the constructor; the methods here index into it
    /// but never change its length afterwards.
    /// </summary>
    public List<ItemClass> ListItemClass = new List<ItemClass>();



    
    /// <summary>
    /// Creates MaxBagGridNum empty slots from the m_GoodIconItem template. With isUseCache, the
    /// grid's existing children are reused and the icons of the previous slot list go back to the
    /// pool; otherwise the grid is cleared and every slot is a new clone.
    /// </summary>
    public BackPackClass(UIGrid parentGrid, int MaxBagGridNum,GameObject m_GoodIconItem,bool isUseCache,List<ItemClass> _listLastItemClass)
    {
        u_parentGrid = parentGrid;

        // The scroll view is set on the template before any clone is made, so slots instantiated
        // from it drag the grid's parent scroll view.
        m_GoodIconItem.GetComponent<UIDragScrollView>().scrollView = (UIScrollView)parentGrid.transform.parent.GetComponent(typeof(UIScrollView));

        ListItemClass.Clear();

        if (isUseCache)
        {
            // With hideInactive, Reposition lays out only active children, so leftover slots
            // beyond MaxBagGridNum take up no space.
            parentGrid.hideInactive = true;
            if (_listLastItemClass != null)
            {
                for (int i = 0; i < _listLastItemClass.Count; i++)
                {
                    // Each icon from the old slot list is hidden and handed back to
                    // GoodIconManager, and the old entry drops its references so it no longer
                    // points at objects that are about to be reused.
                    if (_listLastItemClass[i].goodsIcon != null)
                    {
                        _listLastItemClass[i].goodsIcon.SelectSprite.gameObject.SetActive(false);
                        GoodIconManager.ReleaseGoodsIcon(_listLastItemClass[i].goodsIcon);
                        _listLastItemClass[i].goodsIcon = null;

                    }
                    _listLastItemClass[i].goodsData = null;
                    _listLastItemClass[i].backPackBG = null;
                }
            }

            
            // Deactivating every child first lets getBagGridGameObjectFromCache treat each child
            // as free. For example, with 30 children and MaxBagGridNum 20, the first 20 are
            // reactivated and 10 stay hidden; with MaxBagGridNum 40, all 30 are reused and 10 new
            // clones are added.
            disableBagPackAllCacheItem();

            GameObject itemObj = null;
            for (int i = 0; i < MaxBagGridNum; i++)
            {
                itemObj = getBagGridGameObjectFromCache(m_GoodIconItem); ;
                ItemClass itemClass = new ItemClass(itemObj, null, null);
                ListItemClass.Add(itemClass);
                itemObj.SetActive(true);
            }
        }
        else
        {
            parentGrid.Clear();
            GameObject itemObj = null;
            for (int i = 0; i < MaxBagGridNum; i++)
            {
                itemObj = NGUITools.AddChild(parentGrid.gameObject, m_GoodIconItem);
                ItemClass itemClass = new ItemClass(itemObj, null, null);
                ListItemClass.Add(itemClass);
                itemObj.SetActive(true);
            }
        }     

        // Lays out the slots once they all exist, then scrolls the view back to its start.
        parentGrid.Reposition();
        (parentGrid.transform.parent.GetComponent(typeof(UIScrollView)) as UIScrollView).ResetPosition();
    }

    /// <summary>
    /// Turns every grid child into an inactive empty slot with a 78 by 78 BoxCollider, adding the
    /// collider where filling the slot had destroyed it.
    /// </summary>
    private void disableBagPackAllCacheItem()
    {
        int slotCount = u_parentGrid.transform.childCount;
        for (int i = 0; i < slotCount; i++)
        {
            Transform current = u_parentGrid.transform.GetChild(i);
            BoxCollider box = current.gameObject.GetComponent<BoxCollider>();
            if (box == null)
            {
                box = current.gameObject.AddComponent<BoxCollider>();
            }

            box.size = new Vector3(78, 78, 0);
            current.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first inactive child after activating it, so successive calls hand out different
    /// children; once no child is inactive, a new clone of the template is appended to the grid.
    /// </summary>
    private GameObject getBagGridGameObjectFromCache(GameObject m_GoodIconItem)
    {
        int slotCount = u_parentGrid.transform.childCount;
        for (int i = 0; i < slotCount; i++)
        {
            Transform current = u_parentGrid.transform.GetChild(i);
            if (!current.gameObject.activeSelf)
            {
                current.gameObject.SetActive(true);
                return current.gameObject;
            }
        }
        GameObject go = NGUITools.AddChild(u_parentGrid.gameObject, m_GoodIconItem);
        go.SetActive(true);
        return go;
    }

    

    
    /// <summary>
    /// 设置贷洞网格物品,相当与手动控制背包,不适用事件的背包物品称等等
    /// 
    /// </summary>
    public void SetGridGoods()
    {
        if (Global.Data.roleData.ElementHeartList == null)
            return;

        // Index of the next slot to fill. It advances only when a goods is placed, so placed goods
        // sit in consecutive slots from 0 no matter how many list entries are skipped.
        int itemClass = 0;

        ElementHeartLvUpLogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ElementHeartLvUp) as ElementHeartLvUpLogic;
        for (int i = 0; i < Global.Data.roleData.ElementHeartList.Count; i++)
        {
            GoodsData goods = Global.Data.roleData.ElementHeartList[i];
            // A goods is placed only while the upgrade window is open, and only if it is not the
            // goods being upgraded, is not in use and the slot has a background. Example: for a
            // list of A (Using 1), B and C, with C being upgraded, only B is placed, in slot 0.
            if (temp != null && temp.isOpen() && temp.nowGoodsData.Id != goods.Id)
            {
                GoodVO item = ConfigVO<GoodVO>.Instance.GetData(goods.GoodsID);
                if (ListItemClass[itemClass].backPackBG != null && goods.Using == 0)
                {
                    GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
                    goodsIcon.goodsData = goods;
                    goodsIcon.name = goods.GoodsID.ToString();
                    goodsIcon.SetIconParent(ListItemClass[itemClass].backPackBG.transform);
                    ListItemClass[itemClass].goodsData = goods;
                    ListItemClass[itemClass].goodsIcon = goodsIcon;
                    // The slot's collider is removed once the slot holds an icon; DeleteGoods and
                    // ClearBackPack add it back.
                    GameObject.Destroy(ListItemClass[itemClass].backPackBG.GetComponent<BoxCollider>());
                    itemClass++;
                    SetIconClick(goods, goodsIcon);
                }
            }
        }
        u_parentGrid.Reposition();
    }

    /// <summary>
    /// 设置图标的回调
    /// </summary>
    /// <param name="goodsData"></param>
    /// <param name="goodsIcon"></param>
    private void SetIconClick(GoodsData goodsData, GoodsIcon goodsIcon)
    {
        // A tap toggles the icon's check mark. Selecting is refused with a hint while the upgrade
        // window reports IsLvMax, but clearing a selection is always allowed; after each toggle
        // the window recomputes through SetVirualData.
        goodsIcon.OnMouseButtonUp = delegate(GameObject s)
        {
            ElementHeartLvUpLogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ElementHeartLvUp) as ElementHeartLvUpLogic;
            if (goodsIcon.SelectSprite.gameObject.activeSelf == false &&temp.IsLvMax)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANQIANGHUADENGJI296"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            goodsIcon.SelectSprite.width = 82;
            goodsIcon.SelectSprite.height = 82;
            goodsIcon.SetSelectSprite(!goodsIcon.SelectSprite.gameObject.activeSelf, GoodsIcon.GoodsIconSelectType.DuiGou);
            temp.SetVirualData();
        };

        // A long press shows the goods tip under the SysGifts owner type.
        goodsIcon.OnLongPress = delegate(GameObject s)
        {
            ElementHeartLvUpLogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ElementHeartLvUp) as ElementHeartLvUpLogic;
            TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);
        };
    }
    /// <summary>
    /// Puts the goods into the first empty slot. When every slot is full, the goods are silently
    /// dropped. The icon is stored on the ItemClass.
    /// </summary>
    public void AddOneGoodsIn(GoodsData goodsData, GoodsOwnerTypes goodsOwnerTypes)
    {
        for (int i = 0; i < ListItemClass.Count; i++)
        {
            if (ListItemClass[i].goodsData == null)
            {
                
                GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
                goodsIcon.goodsData = goodsData;
                goodsIcon.name = goodsData.GoodsID.ToString();


                // Unlike SetGridGoods, nothing here checks backPackBG for null, so every empty
                // slot reached here needs a background object.
                goodsIcon.SetIconParent(ListItemClass[i].backPackBG.transform);
                GameObject.Destroy(ListItemClass[i].backPackBG.GetComponent<BoxCollider>());
                ListItemClass[i].goodsData = goodsData;
                ListItemClass[i].goodsIcon = goodsIcon;
                // The three-argument overload ties the icon to the MingWen window, and
                // goodsOwnerTypes chooses what a tap does.
                SetIconClick(goodsOwnerTypes, goodsData, goodsIcon);

                break;
            }
        }
    }


    /// <summary>
    /// Tap behaviour depends on goodsOwnerTypes. The two recycle sides move the goods between the
    /// recycle list and the bag, the enhance side toggles a check mark, and any other type shows
    /// the tip. The window is looked up at tap time, not when the icon is placed.
    /// </summary>
    private void SetIconClick(GoodsOwnerTypes goodsOwnerTypes, GoodsData goodsData, GoodsIcon goodsIcon)
    {
        goodsIcon.OnMouseButtonUp = delegate(GameObject s)
        {
            MingWenLogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingWenUI) as MingWenLogic;
            switch (goodsOwnerTypes)
            {
                case GoodsOwnerTypes.MingWenHuiShouRight:
                    temp.SetMingWenToHuiShou(goodsData);
                    break;
                case GoodsOwnerTypes.MingWenHuiShouLeft:
                    temp.SetMingWenToBackPack(goodsData);
                    break;
                case GoodsOwnerTypes.MingWenQiangHuaRight:
                    if (goodsIcon.SelectSprite.gameObject.activeSelf == false && temp.IsLvMax)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANQIANGHUADENGJI296"), 0, MainHintLogic.HintIconType.Goods);
                        return;
                    }

                    goodsIcon.SelectSprite.width = 82;
                    goodsIcon.SelectSprite.height = 82;
                    goodsIcon.SetSelectSprite(!goodsIcon.SelectSprite.gameObject.activeSelf, GoodsIcon.GoodsIconSelectType.DuiGou);
                    // By this point the toggle above has already happened; when nowQiangHuaItem is
                    // null, a hint is shown instead of recomputing the preview.
                    if (temp.nowQiangHuaItem != null)
                    {
                        temp.SetVirualMingWenData();
                    }
                    else
                    {
                        Super.HintMainText(Localization.Get("STR_MEIYOUXUANZHONGRENHE322"), 0, MainHintLogic.HintIconType.Goods);
                        return;
                    }
                    break;
                default:
                    // Hides the window's effect group before showing the tip, as the long press
                    // does too.
                    temp.m_MingWeiEffectGroup.SetActive(false);
                    TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, goodsOwnerTypes, goodsIcon.goodsData);
                    break;
            }
        };

        goodsIcon.OnLongPress = delegate(GameObject s)
        {
            MingWenLogic temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingWenUI) as MingWenLogic;
            temp.m_MingWeiEffectGroup.SetActive(false);
            TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, goodsOwnerTypes, goodsIcon.goodsData);
        };
    }

    /// <summary>
    /// 删除单个物品数据
    /// </summary>
    /// <param name="goodsData"></param>
    public void DeleteGoods(GoodsData goodsData)
    {
        if (goodsData != null)
        {
            // Slots are matched by goods Id, not by reference, and only the first match is
            // emptied. A null argument, or an Id found in no slot, changes nothing.
            for (int i = 0; i < ListItemClass.Count; i++)
            {
                if (ListItemClass[i].goodsData == null)
                {
                    continue;
                }

                if (ListItemClass[i].goodsData.Id == goodsData.Id)
                {
                    ListItemClass[i].goodsData = null;
                    // Destroys the background's first child and restores the 78 by 78 collider
                    // that was removed when the slot was filled.
                    GameObject.Destroy(ListItemClass[i].backPackBG.transform.GetChild(0).gameObject);
                    ListItemClass[i].backPackBG.AddComponent<BoxCollider>();

                    ListItemClass[i].backPackBG.GetComponent<BoxCollider>().size = new Vector3(78,78,0);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 清零
    /// </summary>
    public void ClearBackPack()
    {
        // Empties every filled slot the same way DeleteGoods empties one; empty slots are left
        // untouched.
        for (int i = 0; i < ListItemClass.Count; i++)
        {
            if (ListItemClass[i].goodsData != null)
            {
                ListItemClass[i].goodsData = null;
                GameObject.Destroy(ListItemClass[i].backPackBG.transform.GetChild(0).gameObject);
                ListItemClass[i].backPackBG.AddComponent<BoxCollider>();
                ListItemClass[i].backPackBG.GetComponent<BoxCollider>().size = new Vector3(78, 78, 0);
            }
        }
    }

    public void ClearUp()
    {
        // Runs only during play and with a network object present; the backpack update itself is
        // handed to GameInstance.Game, and no slot is changed here.
        if (!Global.Data.PlayGame)
        {
            return;
        }

        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }

        GameInstance.Game.UpdateHeartOfElementsBackpack();
        RalroTiaManager.Instance.PlaySound("HUD_Backpack_Clearup");


    }

    /// <summary>
    /// Per-slot record: backPackBG is the slot object, a non-null goodsData marks the slot as
    /// filled, and goodsIcon is the pooled icon shown in it.
    /// </summary>
    public class ItemClass   //UI的背包数据结构
    {
        public GameObject backPackBG;
        public GoodsData goodsData;
        public GoodsIcon goodsIcon;

        public ItemClass(GameObject x, GoodsData y, GoodsIcon z)
        {
            this.backPackBG = x;
            this.goodsData = y;
            this.goodsIcon = z;
        }
    }
}
