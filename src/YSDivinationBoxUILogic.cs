/*
 * Drives a full-screen window that shows warehouse bag 1014 beside the player's backpack window
 * and a shared common backpack. Once its UI has loaded, it switches the backpack window to a
 * divination warehouse mode with a recovery button, makes sure a common backpack instance exists,
 * and asks the server for the bag's data. Later add, remove and refresh calls pass item changes on
 * to those two windows. Recovery collects every bag item of quality 2 or above and sends their
 * instance IDs in one recycle request. The bag's item count is kept in the shared static
 * divination detail data.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using System.Linq;

public class YSDivinationBoxUILogic : BeiBaoLogic
{
    /// <summary>
    /// Backpack window found in OnUILoadFinish. Warehouse icon add, remove and refresh calls are
    /// forwarded to it, and it closes together with this window.
    /// </summary>
    BeiBaoLogic beiLogic;

    /// <summary>
    /// Shared common backpack taken from CommonBackPackUILogic.CommonBackInstance on load. It
    /// receives AddGood and RemoveGood calls and is closed and dropped on Close.
    /// </summary>
    public CommonBackPackUILogic boxUILogic;//仓库物品

    public CommonBackPackUILogic BoxUILogic
    {
        get
        {
            return boxUILogic;
        }
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YSDIVINATIONBOX;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Close()
    {
        // The reference is cleared after closing, so the next load picks up whatever shared
        // instance exists then.
        if (BoxUILogic != null)
        {
            boxUILogic.Close();
            boxUILogic = null;

        }
        // beiLogic keeps its reference after closing; OnUILoadFinish assigns it again on the next
        // load.
        if (beiLogic != null)
        {
            beiLogic.Close();
        }
        base.Close();
    }

    public override void Open()
    {
        this.m_bIsFullScreenUI = true;
        // Opening an already open window first closes it, which also closes the backpack and
        // common backpack windows before the UI is loaded again.
        if (this.isOpen())
            this.Close();

        base.Open();
        LoadUIByPath(UIConst.UI_YSDIVINATIONBOX_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        BaoMode = BaoGuoMode.ZhongShenCangKu;
        beiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BeiBao) as BeiBaoLogic;
        // Mode and recovery button are set only when the backpack window was closed and is opened
        // here; a backpack window that is already open keeps its current mode.
        if (beiLogic != null && !beiLogic.isOpen())
        {
            beiLogic.Open();
            beiLogic.BaoMode = BaoGuoMode.DivineCangKu;
            beiLogic.OpenRecover(TMUITool.GetStringByLocalization("STR_DIVINE_BTNRECOVERY"), LowQualityRecovery);
        }
        // CurIndex picks the bag that RefreshCangKu reads and that the request at the end of this
        // method asks for.
        CurIndex = 1014;

        // A new common backpack is added under this panel only when none exists or the existing
        // one is closed; otherwise the open instance is reused.
        if (CommonBackPackUILogic.CommonBackInstance == null || !CommonBackPackUILogic.CommonBackInstance.isOpen()) 
        {
            TMUITool.AddCommonBackPack(m_aTMPanel.GetComponent<UIPanel>(), new Vector3(0, 0, 0), BaoGuoMode.BackPack);
        }
        var commonbackpack = CommonBackPackUILogic.CommonBackInstance;
        if (commonbackpack!=null)
        {
            boxUILogic = commonbackpack;
        }

        GameInstance.Game.SendRequestCangKuData((int)CurIndex);
    }
    //低品质回收
    void LowQualityRecovery(GameObject obj)
    {
        // Checked before the confirm box, so a bag with nothing to recover shows a hint without
        // asking.
        var hasPurple = HasBlueStone();
        if (!hasPurple)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_DIVINE_NOBLUE"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_DIVINE_CONFIRMBLUE"), (s1) =>
            {
                // The ID list is built again inside the callback, so it matches the bag when the
                // player confirms; if nothing qualifies by then, the hint is shown instead of
                // sending a request.
                var lowQualiInstantIdList = GetBlueStoneListByQuality();
                if (lowQualiInstantIdList == null || lowQualiInstantIdList.Count <= 0)
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_DIVINE_NOBLUE"), 0, MainHintLogic.HintIconType.Goods);
                }
                else
                {
                    GameInstance.Game.CMD_SPR_GOODS_RECYCLERequest(1014, lowQualiInstantIdList);
                }
            });
    }
    /// <summary>
    /// Returns true at the first item in bag 1014 whose config quality is 2 or higher. Items
    /// without a config entry are skipped, and a missing list gives false.
    /// </summary>
    public bool HasBlueStone()
    {
        var ggd = GoodsManager.GetGoodsDataListByBagID(1014);
        if (ggd != null)
        {
            for (int i = 0; i < ggd.Count; i++)
            {
                var gd = ConfigVO<GoodVO>.Instance.GetData(ggd[i].GoodsID);
                if (gd != null && gd.GoodsQuality >= 2)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same filter as HasBlueStone, but it collects instance IDs (GoodsData.Id, not GoodsID). It
    /// returns an empty list, never null, when nothing matches.
    /// </summary>
    public List<long> GetBlueStoneListByQuality()
    {
        var gg = new List<long>();
        var ggd = GoodsManager.GetGoodsDataListByBagID(1014);
        if (ggd != null)
        {
            for (int i = 0; i < ggd.Count; i++)
            {
                var gd = ConfigVO<GoodVO>.Instance.GetData(ggd[i].GoodsID);
                if (gd != null && gd.GoodsQuality >= 2)
                {
                    gg.Add(ggd[i].Id);
                }
            }
        }
        return gg;
    }
    /// <summary>
    /// 刷新指定仓库
    /// </summary>
    public void RefreshCangKu(bool isBag=true)
    {
        
        // The bag data only serves as a null check; the overload it calls refreshes the backpack
        // window without reading it.
        var bag = Global.Data.roleData.GetCangKuByID((int)CurIndex);
        if (bag != null)
        {
            RefreshCangKu(bag,isBag);
        }
        var goodsList = GoodsManager.GetGoodsDataListByBagID((int)CurIndex);
        // Overwrites the count that AddCangKuGood and RemoveCangKuGood raise and lower, setting it
        // to the bag's full goods list size.
        YSDivinationData.myDivineDetailData.DivineBagGoodsCount = goodsList.Count;
    }
    /// <summary>
    /// 刷新仓库格子，内容
    /// </summary>
    /// <param name="data"></param>
    public void RefreshCangKu(BagGridData data,bool isBag=true)
    {
        // Clears the backpack window's icon cache before refreshing, so icons are rebuilt; data
        // and isBag are not read.
        if (beiLogic != null && beiLogic.isOpen())
        {
            beiLogic.ClearGoodIconCacahe();
            beiLogic.RefreshGoods();
        }

    }

    /// <summary>
    /// 刷新 背包中的冷却时间
    /// </summary>
    public void RefreshCD()
    {
        // Looks the backpack window up on each call instead of using beiLogic, so it reaches the
        // window even when beiLogic has not been set.
        var beibao = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BeiBao) as BeiBaoLogic;
        if (beibao != null && beibao.isOpen())
        {
            beibao.ChangeZhengLiCD();
        }
    }

    public void RefreshToTop()
    {
        if (beiLogic != null && beiLogic.isOpen())
        {
            beiLogic.RefreshToTop();
        }
    }

    /// <summary>
    /// 添加仓库物品
    /// </summary>
    /// <param name="gd"></param>
    public void AddCangKuGood(GoodsData gd,bool isRefresh=false)
    {
        if (beiLogic != null)
        {
            beiLogic.AddHouseCangkuIcon(gd);
        }

        // Only refreshing calls change the stored count and update the activity tip; for example,
        // a count of 5 becomes 6.
        if (isRefresh)
        {
            YSDivinationData.myDivineDetailData.DivineBagGoodsCount++;
            YSDivinationUILogic.SetActivityTip();
        }
    }
    /// <summary>
    /// 获取道具
    /// </summary>
    /// <param name="gd"></param>
    public void AddGood(GoodsData gd)
    {
        if (boxUILogic != null)
        {
            boxUILogic.AddBackpackGoods(gd);
        }
    }
    /// <summary>
    /// 移除仓库物品
    /// </summary>
    /// <param name="gd"></param>
    public void RemoveCangKuGood(GoodsData gd, bool isRefresh = false)
    {
        if (beiLogic != null)
        {
            beiLogic.RemoveHouseCangkuIcon(gd);
        }

        // Mirrors AddCangKuGood: a refreshing removal turns a count of 6 into 5 and updates the
        // activity tip.
        if (isRefresh)
        {
            YSDivinationData.myDivineDetailData.DivineBagGoodsCount--;
            YSDivinationUILogic.SetActivityTip();
        }
    }

    /// <summary>
    /// 移除仓库物品
    /// </summary>
    /// <param name="gdList"></param>
    public void RemoveCangKuGood(List<long> gdList)
    {
        // Walks bag 1014's current goods and removes the icon of each one whose Id is in gdList.
        // IDs not found in the bag are ignored, and the stored count is left unchanged.
        var gameGoodlist = GoodsManager.GetGoodsDataListByBagID(1014);
        if (gdList == null || gameGoodlist == null)
        {
            return;
        }

        for (int i = 0; i < gameGoodlist.Count; i++)
        {
            GoodsData tempGd = gameGoodlist[i];
            if (tempGd == null)
            {
                continue;
            }
            if (gdList.Contains(tempGd.Id))
            {
                if (beiLogic != null)
                {
                    beiLogic.RemoveHouseCangkuIcon(tempGd);
                }
            }
        }
    }


    /// <summary>
    /// 移除道具
    /// </summary>
    /// <param name="gd"></param>
    public void RemoveGood(GoodsData gd)
    {
        if (boxUILogic != null)
        {
            boxUILogic.RemoveBackpackGoods(gd);
        }
    }
}
