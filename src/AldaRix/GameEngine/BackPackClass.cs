/*
 * Lays out a fixed number of empty bag slots under an NGUI grid, then fills and empties them with
 * goods icons, keeping each slot's background, goods and icon together in ListItemClass. The
 * constructor must run first, because it creates every slot the other methods index. Filling a
 * slot parents a pooled icon to the slot background and destroys the background's BoxCollider;
 * emptying a slot destroys the background's first child and adds a 78x78 collider back. Icon click
 * and long-press handlers route by GoodsOwnerTypes to the E_UIWindows_MingWenUI window. MySuitProp
 * holds a saved and an unsaved property triple and builds their display strings.
 */
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;

namespace AldaRix.GameEngine
{
    public class BackPackClass
    {
        /// <summary>
        /// One entry per slot, in creation order; an entry whose goodsData is null is free, and
        /// AddOneGoodsIn relies on that test.
        /// </summary>
        public List<ItemClass> ListItemClass = new List<ItemClass>();
        private UIGrid u_parentGrid;

        public bool isPiLiangState = true;

        /// <summary>
        /// Slot record: the cloned background object plus the goods and icon placed in it, both
        /// null while the slot is empty.
        /// </summary>
        public class ItemClass
        {
            public GameObject backPackBG;
            public GoodsData goodsData;
            public GoodsIcon goodsIcon;
            public ItemClass(GameObject x, GoodsData y, GoodsIcon z)
            {
                backPackBG = x; goodsData = y; goodsIcon = z;
            }
        }

        /// <summary>
        /// Creates MaxBagGridNum clones of m_GoodIconItem under the grid; with 0 no slots exist and
        /// every later fill does nothing. The grid's parent must carry a UIScrollView.
        /// </summary>
        public BackPackClass(UIGrid parentGrid, int MaxBagGridNum, GameObject m_GoodIconItem)
        {
            u_parentGrid = parentGrid;
            // Set on the template before cloning so that each instantiated slot copies the
            // reference and dragging a slot scrolls the list.
            m_GoodIconItem.GetComponent<UIDragScrollView>().scrollView = parentGrid.transform.parent.GetComponent<UIScrollView>();
            ListItemClass.Clear();
            parentGrid.Clear();

            GameObject item = null;
            for (int i = 0; i < MaxBagGridNum; i++)
            {
                item = NGUITools.AddChild(parentGrid.gameObject, m_GoodIconItem);
                ItemClass itemClass = new ItemClass(item, null, null);
                ListItemClass.Add(itemClass);
                item.SetActive(true);
            }
            // Lays out the new children, then scrolls the view back to its start.
            parentGrid.Reposition();

            parentGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        //设置物品
        public void SetGridGoods(GoodsOwnerTypes goodsOwnerTypes)
        {
            // Returns without change if global data, role data or its goods list is null.
            if (Logic.Global.Data == null) return;

            if (Logic.Global.Data.roleData == null) return;

            if (Logic.Global.Data.roleData.GoodsDataList == null) return;

            // ii counts filled slots, so matching goods go to slots 0, 1, 2… in list order,
            // whatever the slots held before. Only goods with config category 500 and Using == 0
            // are placed. Goods A (500, Using 0), B (500, Using 1), C (500, Using 0) land as A in
            // slot 0 and C in slot 1. Matches beyond the slot count are skipped.
            int ii = 0;
            for (int i = 0; i < Logic.Global.Data.roleData.GoodsDataList.Count; i++)
            {
                GoodsData goodsData = Logic.Global.Data.roleData.GoodsDataList[i];
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                if (goodVO.Categoriy == 500)
                {
                    if (ListItemClass.Count > ii && ListItemClass[ii].backPackBG != null && goodsData.Using == 0)
                    {
                        GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
                        goodsIcon.goodsData = goodsData;
                        goodsIcon.name = goodsData.GoodsID.ToString();
                        goodsIcon.SetIconParent(ListItemClass[ii].backPackBG.transform);
                        ListItemClass[ii].goodsData = goodsData;
                        ListItemClass[ii].goodsIcon = goodsIcon;
                        // DeleteGoods and ClearBackPack add the collider back when the slot
                        // empties.
                        UnityEngine.Object.Destroy(ListItemClass[ii].backPackBG.GetComponent<BoxCollider>());

                        ii++;
                        // The handlers capture this owner type and goods, so one bag can route
                        // clicks differently per call.
                        SetIconClick(goodsOwnerTypes, goodsData, goodsIcon);
                    }
                }
            }
        }

        //添加一个物品
        public void AddOneGoodsIn(GoodsData goodsData, GoodsOwnerTypes goodsOwnerTypes)
        {
            // Uses the first slot whose goodsData is null; if every slot is filled, the goods is
            // not shown.
            for (int i = 0; i < ListItemClass.Count; i++)
            {
                if (ListItemClass[i].goodsData == null)
                {
                    GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
                    goodsIcon.goodsData = goodsData;
                    goodsIcon.name = goodsData.GoodsID.ToString();
                    goodsIcon.SetIconParent(ListItemClass[i].backPackBG.transform);

                    UnityEngine.Object.Destroy(ListItemClass[i].backPackBG.GetComponent<BoxCollider>());
                    ListItemClass[i].goodsData = goodsData;

                    SetIconClick(goodsOwnerTypes, goodsData, goodsIcon);

                    break;
                }
            }
        }

        //点击事件
        private void SetIconClick(GoodsOwnerTypes goodsOwnerTypes, GoodsData goodsData, GoodsIcon goodsIcon)
        {
            // Assigning replaces any earlier handlers on this icon. The window is looked up on
            // each click, not when the handler is bound.
            goodsIcon.OnMouseButtonUp = delegate (GameObject s)
            {
                MingWenLogic mingWenLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingWenUI) as MingWenLogic;
                switch (goodsOwnerTypes)
                {
                    case GoodsOwnerTypes.MingWenHuiShouRight:
                        mingWenLogic.SetMingWenToHuiShou(goodsData);
                        break;
                    case GoodsOwnerTypes.MingWenHuiShouLeft:
                        mingWenLogic.SetMingWenToBackPack(goodsData);
                        break;
                    case GoodsOwnerTypes.MingWenQiangHuaRight:
                        // The max-level check runs only when the icon is not yet selected, so at
                        // max level a selected icon can still be deselected.
                        if (!goodsIcon.SelectSprite.gameObject.activeSelf)
                        {
                            //没有选中 玩家点击开始
                            if (mingWenLogic.IsLvMax)
                            {
                                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANQIANGHUADENGJI296"), 0, MainHintLogic.HintIconType.Goods);
                                return;
                            }
                        }

                        goodsIcon.SelectSprite.width = 82;
                        goodsIcon.SelectSprite.height = 82;
                        // Selection is toggled only when the window already has a current item;
                        // SetVirualMingWenData runs after the toggle so it sees the new state.
                        if (mingWenLogic.nowQiangHuaItem != null)
                        {
                            goodsIcon.SetSelectSprite(!goodsIcon.SelectSprite.gameObject.activeSelf, GoodsIcon.GoodsIconSelectType.DuiGou);
                            mingWenLogic.SetVirualMingWenData();
                        }
                        else
                        {
                            AldaRix.GameFramework.Logic.Super.HintMainText( Localization.Get("STR_MEIYOUXUANZHONGRENHE297"), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }
                        break;

                    default:
                        mingWenLogic.m_MingWeiEffectGroup.SetActive(false);
                        TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, goodsOwnerTypes, goodsIcon.goodsData, true, null, false, true);
                        break;
                }
            };
            // Long press shows the goods tip for every owner type, including the types that act on
            // click.
            goodsIcon.OnLongPress = delegate (GameObject s)
            {
                MingWenLogic mingWenLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MingWenUI) as MingWenLogic;
                mingWenLogic.m_MingWeiEffectGroup.SetActive(false);
                TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, goodsOwnerTypes, goodsIcon.goodsData, true, null, false, true);
            };
        }


        //删除一个物品
        public void DeleteGoods(GoodsData goodsData)
        {
            // Matches on goodsData.Id and empties only the first matching slot; no match leaves
            // every slot unchanged.
            for (int i = 0; i < ListItemClass.Count; i++)
            {
                if (ListItemClass[i].goodsData != null)
                {
                    if (ListItemClass[i].goodsData.Id == goodsData.Id)
                    {
                        ListItemClass[i].goodsData = null;
                        // Assumes the placed icon is the background's first child. Destroy takes
                        // effect at the end of the frame.
                        UnityEngine.Object.Destroy(ListItemClass[i].backPackBG.transform.GetChild(0).gameObject);

                        ListItemClass[i].backPackBG.AddComponent<BoxCollider>();
                        ListItemClass[i].backPackBG.GetComponent<BoxCollider>().size = new Vector3(78, 78, 0);
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Empties every filled slot the same way DeleteGoods does, and leaves the slot objects in
        /// place.
        /// </summary>
        public void ClearBackPack()
        {
            for (int i = 0; i < ListItemClass.Count; i++)
            {
                if (ListItemClass[i].goodsData != null)
                {
                    ListItemClass[i].goodsData = null;
                    UnityEngine.Object.Destroy(ListItemClass[i].backPackBG.transform.GetChild(0).gameObject);

                    ListItemClass[i].backPackBG.AddComponent<BoxCollider>();
                    ListItemClass[i].backPackBG.GetComponent<BoxCollider>().size = new Vector3(78, 78, 0);
                }
            }
        }

        //整理
        public void ClearUp()
        {
            // Does nothing unless the game is playing and a network object exists. The role id is
            // sent as a string to CMD_SPR_RESETBAG, and the sound plays after the send. The local
            // slots are not changed here.
            if (Logic.Global.Data.PlayGame == false) return;
            if (GameUIFrameLogic.GetInstance().Net == null)
                return;
            string param = GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString();

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RESETBAG, param);

            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Backpack_Clearup");
        }

    }

    //---------------------铭文 套装属性------------------------------
    public class MySuitProp
    {
        /// <summary>
        /// The Prop* fields describe the saved property; the NoSave* fields describe the unsaved
        /// one. The two Str* fields stay null until GetFormatValue runs.
        /// </summary>
        public int PropType;
        public int PropID;
        public double PropValue;
        public string StrPropValue;
        public int NeedNum;

        public int NoSavePropType;
        public int NoSavePropID;
        public double NoSavePropValue;
        public string StrNoSavePropValue;

        public MySuitProp(int propType, int propID, double propValue, int noSavePropType, int noSavePropID, double noSavePropValue, int needNum)
        {
            this.PropType = propType;
            this.PropID = propID;
            this.PropValue = propValue;
            this.NeedNum = needNum;

            this.NoSavePropType = noSavePropType;
            this.NoSavePropID = noSavePropID;
            this.NoSavePropValue = noSavePropValue;
        }

        /// <summary>
        /// Writes the strings into the argument, not into this instance, and returns that argument.
        /// A positive ID of type 3 reads EpigraphTipsVO and type 2 reads RoleTipVO. Config Type 0
        /// gives a percentage: 0.25 becomes "25%", rounded through Convert.ToInt32. Type 1 gives
        /// the raw value. Any other Type leaves the string unset. A property type other than 2 or 3
        /// keeps the current type value.
        /// </summary>
        public MySuitProp GetFormatValue(MySuitProp mySuitProp)
        {
            int type = 0;
            if (mySuitProp.PropID > 0)
            {
                if (mySuitProp.PropType == 3)
                {
                    EpigraphTipsVO datavo = ConfigVO<EpigraphTipsVO>.Instance.GetData(mySuitProp.PropID);
                    type = datavo.Type;
                }
                else if (mySuitProp.PropType == 2)
                {
                    RoleTipVO datavo = ConfigVO<RoleTipVO>.Instance.GetData(mySuitProp.PropID);
                    type = datavo.Type;
                }
                if (type == 0)
                {
                    mySuitProp.StrPropValue = Convert.ToInt32(mySuitProp.PropValue * 100).ToString() + "%";
                }
                else if (type == 1)
                {
                    mySuitProp.StrPropValue = mySuitProp.PropValue.ToString();
                }
            }

            if (true)
            {
                // type is not reset here, so a NoSave type other than 2 or 3 reuses the Type found
                // for the saved property, or 0 if none was found.
                int attrType = mySuitProp.NoSavePropType;
                int attrId = mySuitProp.NoSavePropID;
                if (attrId > 0)
                {
                    if (attrType == 3)
                    {
                        EpigraphTipsVO datavo = ConfigVO<EpigraphTipsVO>.Instance.GetData(attrId);
                        type = datavo.Type;
                    }
                    else if (attrType == 2)
                    {
                        RoleTipVO datavo = ConfigVO<RoleTipVO>.Instance.GetData(attrId);
                        type = datavo.Type;
                    }
                    if (type == 0)
                    {
                        mySuitProp.StrNoSavePropValue = Convert.ToInt32(mySuitProp.NoSavePropValue * 100).ToString() + "%";
                    }
                    else if (type == 1)
                    {
                        mySuitProp.StrNoSavePropValue = mySuitProp.NoSavePropValue.ToString();
                    }
                }
            }

            return mySuitProp;
        }
    }

}
