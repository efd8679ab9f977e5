/*
 * Keeps the player's element-heart item lists in the global role data in step with server replies,
 * and refreshes the element-heart window after each change. Replies come in through
 * SetHeartOfPetZhaoHuanNum, which appends new items to the bag list, and OperateElementsGoods,
 * which moves one item between the bag list and the worn list. SetHartOfElementsGeZi marks a slot
 * open in the window's panel state, and ChaiFenBack replaces a split item and adds its new part.
 * HandleHeartOfElements works the other way: it turns a click into one or two server requests,
 * using GetCanPeiDaiPos to pick the worn slot. Each UI step looks the window up first and acts
 * only when it exists and is open.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using System.Collections.Generic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityStandardAssets.ImageEffects;
using AldaRix.UIEngine;

public class HeartOfElementsDataManager
{
    /// <summary>
    /// Set by SetHeartOfPetZhaoHuanNum to the CurrPos of the last new item, but only while the
    /// window is open on the XiangQian panel; otherwise it keeps its previous value.
    /// </summary>
    public static int CurrZhaoHuanNumState = 0;
    /// <summary>
    /// Last non-null reply passed to SetHeartOfPetZhaoHuanNum, stored even when its ErrCode is
    /// nonzero.
    /// </summary>
    private static Server.Data.ElementHeartRefine zhaoHuanData = null;

    public HeartOfElementsDataManager()
    {
    }

    /// <summary>
    /// Returns a new list holding the bag items, so callers can add or remove entries without
    /// changing the role data's list. Returns null, not an empty list, when the role has no bag
    /// list.
    /// </summary>
    public static List<GoodsData> GetHeartOfElementsDataList()
    {
        List<GoodsData> list = null;
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList == null)
        {
            return null;
        }
        list = new List<GoodsData>();
        for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList.Count; i++)
        {
            list.Add(AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList[i]);
        }
        return list;
    }
    public static Server.Data.ElementHeartRefine _ZhaoHuanData
    {
        set
        {
            zhaoHuanData = value;
        }
        get
        {
            return zhaoHuanData;
        }
    }

    /// <summary>
    /// A null reply is ignored. A reply with a nonzero ErrCode or a null EhGoods is stored but
    /// changes nothing else.
    /// </summary>
    public static void SetHeartOfPetZhaoHuanNum(Server.Data.ElementHeartRefine state)
    {
        if (state != null)
        {
            _ZhaoHuanData = state;
            if (_ZhaoHuanData.ErrCode == 0 && _ZhaoHuanData.EhGoods != null)
            {
                HeartOfElementsUILogic heartUI = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI) as HeartOfElementsUILogic;

                // Starts at 0 and ends as the highest BagIndex among the new items; for new items
                // at 4, 9 and 7 it ends at 9, and an empty EhGoods leaves it at 0.
                int curMaxPos = 0;
                for (int i = 0; i < _ZhaoHuanData.EhGoods.Count; i++)
                {
                    // Each new item is appended as it is, with no check for an existing Id; the
                    // bag list must already exist here.
                    AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList.Add(_ZhaoHuanData.EhGoods[i].EHGoods);
                    if (curMaxPos < _ZhaoHuanData.EhGoods[i].EHGoods.BagIndex)
                    {
                        curMaxPos = _ZhaoHuanData.EhGoods[i].EHGoods.BagIndex;
                    }

                    if (heartUI != null && heartUI.isOpen() && heartUI.ShowPanelState == HeartOfElementsUILogic.HeartOfElementsPanelType.XiangQian)
                    {
                        CurrZhaoHuanNumState = _ZhaoHuanData.EhGoods[i].CurrPos;
                    }
                }
                // The refresh runs only when the window is open. The effect coroutine runs only on
                // the Element panel and receives the whole list of new items.
                HeartOfElementsUILogic heartUIToRefresh = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI) as HeartOfElementsUILogic;

                if (heartUIToRefresh != null && heartUIToRefresh.isOpen())
                {
                    heartUIToRefresh.SetBackpackPos(curMaxPos);
                    heartUIToRefresh.CreateRightBackpack(false);
                    if (heartUIToRefresh.ShowPanelState == HeartOfElementsUILogic.HeartOfElementsPanelType.Element)
                    {
                        heartUIToRefresh.SetRedPiont();
                        heartUIToRefresh.aTmUIPanel.StartCoroutine(heartUIToRefresh.PlayZhaoHuanEffect(_ZhaoHuanData.EhGoods));
                    }
                }
            }
        }
    }

    /// <summary>
    /// State 1 moves the item whose Id equals DBID from the worn list to the bag list, and State 0
    /// moves it the other way; any other State does nothing. If no item with that Id is in the
    /// source list, nothing changes.
    /// </summary>
    public static void OperateElementsGoods(Server.Data.ElementHeartTakeUntake db)
    {
        if (db.State == 1)//(卸)下 背包
        {
            GoodsData Buff = null;
            if (AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList != null)
            {
                for (int j = 0; j < AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList.Count; j++)
                {
                    if (AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList[j].Id == db.DBID)
                    {
                        Buff = AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList[j];
                        // Only the first match is removed, and the loop stops at once, so removing
                        // at index j cannot skip an element.
                        AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList.RemoveAt(j);
                        break;
                    }
                }
            }
            if (Buff != null && AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList != null)
            {
                // The item takes its slot index from the reply, and its Site is set to 3000 here
                // and to 3001 in the inlay branch.
                Buff.Site = 3000;
                Buff.BagIndex = (int)db.BagIndex;
                AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList.Add(Buff);
                GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(Buff.GoodsID);
                if (goodvo != null)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(goodvo.Title + Localization.Get("STR_XIEXIACHENGGONG362"), 0, MainHintLogic.HintIconType.Goods);
                }
                HeartOfElementsUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI) as HeartOfElementsUILogic;
                if (ui != null && ui.isOpen())
                {
                    ui.CreateRightBackpack(false);
                    ui.ShowXiangQianState();
                    ui.SetRedPiont();
                }
            }

        }
        else if (db.State == 0)//(镶)上 身上
        {
            GoodsData Buff2 = null;
            if (AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList != null)
            {
                for (int j = 0; j < AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList.Count; j++)
                {
                    if (AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList[j].Id == db.DBID)
                    {
                        Buff2 = AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList[j];
                        AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList.RemoveAt(j);
                        break;
                    }
                }
            }
            if (Buff2 != null && AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList != null)
            {
                Buff2.Site = 3001;
                Buff2.BagIndex = (int)db.BagIndex;
                AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList.Add(Buff2);

                GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(Buff2.GoodsID);
                if (goodvo != null)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(goodvo.Title + Localization.Get("STR_PEIDAICHENGGONG363"), 0, MainHintLogic.HintIconType.Goods);
                }

                HeartOfElementsUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI) as HeartOfElementsUILogic;
                if (ui != null && ui.isOpen())
                {
                    ui.CreateRightBackpack(false);
                    // The XiangQian toggle is switched on before its handler is called, and both
                    // happen after the backpack has been rebuilt.
                    ui.m_XiangQianBtn.value = true;
                    ui.OnChooseXiangQian();
                    ui.SetRedPiont();
                }

            }


        }

    }

    /// <summary>
    /// Returns the first worn item whose BagIndex equals index. Returns null when none matches or
    /// the worn list is null. Worn slot numbers start at 1, as GetCanPeiDaiPos shows.
    /// </summary>
    public static GoodsData GetGoosDataByIndexInInlay(int index)
    {
        GoodsData goodsdata = null;
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList != null)
        {
            for (int j = 0; j < AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList.Count; j++)
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList[j].BagIndex == index)
                {
                    goodsdata = AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList[j];
                    return goodsdata;
                }
            }
        }
        return goodsdata;
    }

    /// <summary>
    /// 处理心元操作
    /// </summary>
    /// <param name="type">1：点击在背包 ，2：点击在身上</param>
    /// <param name="gd"></param>
    public static void HandleHeartOfElements(int type, GoodsData gd)
    {
        // If the item has a config entry, GetCanPeiDaiPos picks a slot. A worn item of the same
        // Categoriy gives that item's slot and true, which leads to a confirmation box. An empty
        // open slot gives false and a direct inlay. A pos of 0 means no slot, and a hint is shown
        // instead.
        if (type == 1)
        {
            MUDebug.LogError("佩戴");
            GoodVO result = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (result != null)
            {
                int pos = 0;
                GoodsData tmpdata = null;
                bool b = GetCanPeiDaiPos(result.Categoriy, out pos, out tmpdata);
                if (pos != 0)
                {
                    if (b)
                    {
                        TMUITool.MessageBoxCanSelect(Localization.Get("STR_YIXIANGQIANTONGLEIXING364"), (e) =>
                        {
                            if (tmpdata != null)
                            {
                                // Take-off and inlay go out back to back for the same slot, with
                                // no wait for a reply in between.
                                AldaRix.GameEngine.Network.GameInstance.Game.HeartOfElementsHandle((int)HeartOfElementsUILogic.HandleElements.TakeOff, pos, tmpdata.Id);
                                AldaRix.GameEngine.Network.GameInstance.Game.HeartOfElementsHandle((int)HeartOfElementsUILogic.HandleElements.Inlay, pos, gd.Id);
                            }

                        }, null, MsgBoxUILogic.MsgBoxBtnType.IsGetDouble);
                    }
                    else
                    {
                        AldaRix.GameEngine.Network.GameInstance.Game.HeartOfElementsHandle((int)HeartOfElementsUILogic.HandleElements.Inlay, pos, gd.Id);
                    }
                }
                else
                {
                   AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANYIMEIYOUKONG365"), 0, MainHintLogic.HintIconType.Goods);
                }
            }
        }
        else if (type == 2)
        {
            MUDebug.LogError("卸下");
            // A click on a worn item sends a take-off for its current slot, with no confirmation.
            AldaRix.GameEngine.Network.GameInstance.Game.HeartOfElementsHandle((int)HeartOfElementsUILogic.HandleElements.TakeOff, gd.BagIndex, gd.Id);
        }
    }

    /// <summary>
    /// In the first pass, the first worn item of the same Categoriy sets pos to its BagIndex and
    /// data to that item, and the method returns true. Otherwise, when the window is open, slots 1
    /// to 10 are scanned, and the method returns false with pos set to the first slot marked in
    /// ElementHeartPos that holds no worn item. pos stays 0 when neither pass finds a slot,
    /// including when the worn list is null or the window is closed.
    /// </summary>
    private static bool GetCanPeiDaiPos(int type, out int pos, out GoodsData data)
    {
        pos = 0;
        data = null;
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList != null)
        {
            for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList.Count; i++)
            {
                GoodVO gc = ConfigVO<GoodVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList[i].GoodsID);
                if (gc != null && gc.Categoriy == type)
                {
                    pos = AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList[i].BagIndex;
                    data = AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList[i];
                    return true;
                }
            }
            HeartOfElementsUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI) as HeartOfElementsUILogic;
            if (ui != null && ui.isOpen())
            {
                // Array index j stands for slot number j+1, so index 0 is checked against worn
                // items whose BagIndex is 1.
                for (int j = 0; j < 10; j++)
                {
                    if (ui.PanelState != null && ui.PanelState.ElementHeartPos[j] == 1)
                    {
                        int state = 0;
                        for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList.Count; i++)
                        {
                            if (AldaRix.GameEngine.Logic.Global.Data.roleData.UsingElementHeartList[i].BagIndex == (j + 1))
                            {
                                state = 1;
                                break;
                            }
                        }
                        if (state == 0)
                        {
                            pos = j + 1;
                            return false;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// pos starts at 1, so pos 3 sets ElementHeartPos[2]. The change goes only into the open
    /// window's panel state, and nothing happens while the window is closed.
    /// </summary>
    public static void SetHartOfElementsGeZi(int pos)
    {
        HeartOfElementsUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI) as HeartOfElementsUILogic;
        if (ui != null && ui.isOpen())
        {
            ui.PanelState.ElementHeartPos[pos - 1] = 1;
            ui.InitPanel();
            ui.SetRedPiont();
        }
    }

    /// <summary>
    /// The bag entry with the same Id as TargetGoods is replaced by TargetGoods, and newData is
    /// then appended. If no entry matches, only newData is added. After that the open backpack is
    /// rebuilt and the open level-up window gets ServerClearUp.
    /// </summary>
    public static void ChaiFenBack(GoodsData TargetGoods, GoodsData newData)
    {
        if (TargetGoods != null && newData != null && AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList != null)
        {
            for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList.Count; i++)
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList[i].Id == TargetGoods.Id)
                {
                    AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList[i] = TargetGoods;
                    break;
                }
            }
            AldaRix.GameEngine.Logic.Global.Data.roleData.ElementHeartList.Add(newData);

            HeartOfElementsUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI) as HeartOfElementsUILogic;
            if (ui != null && ui.isOpen())
            {
                ui.CreateRightBackpack(false);
            }
            ElementHeartLvUpLogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ElementHeartLvUp) as ElementHeartLvUpLogic;
            if (logic != null && logic.isOpen())
            {
                logic.ServerClearUp();
            }
        }
    }
}
