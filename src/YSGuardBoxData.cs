/*
 * Sorts the player's unequipped guard and soul stone goods and serves filtered views of them for a
 * tabbed screen with quality toggles. RefreshData scans bag 0, looks up each item's config
 * category and puts it in one of three lists: 1002, 1000 or 1001. GetBagData(type) returns a new
 * list taken from one or all three lists, passing each item through FilterGoodsData. That filter
 * reads selectQuality and recoveryList, so changing either changes what the next call returns
 * without a refresh.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using System;
using System.Collections.Generic;

public class YSGuardBoxData : IDisposable
{
    /// <summary>
    /// Current tab code. It starts at 7, the code GetBagData treats as all three lists combined.
    /// </summary>
    private int tabType = 7;
    /// <summary>
    /// Element types the player has toggled on; FilterGoodsData keeps an item only if its
    /// ElementType is in this list.
    /// </summary>
    public List<int> selectQuality;
    private List<GoodsData> guardDic;
    private List<GoodsData> stoneAttackDic;
    private List<GoodsData> stoneDefenseDic;
    public int maxGuard = 5;
    public int maxToggle = 5;
    public int GRID_EVERYLINE = 5;
    /// <summary>
    /// Goods Ids held aside; FilterGoodsData rejects any item whose Id is listed here, so such
    /// items drop out of every GetBagData view.
    /// </summary>
    public List<long> recoveryList;
    public int curGuardIndex;
    public int curStoneIndex;
    public bool isGuardRefresh;
    public bool isAttackRefresh;
    public bool isDefenseRefresh;
    public bool isRecovery;

    /// <summary>
    /// Both lists must exist before SellectAll, which adds without a null check. Field initializers
    /// have already set maxToggle to 5, so selectQuality starts as 1 through 5.
    /// </summary>
    public YSGuardBoxData()
    {
        this.selectQuality = new List<int>();
        this.recoveryList = new List<long>();
        SellectAll();
        RefreshData();
    }

    public int TabType
    {
        get
        {
            return this.tabType;
        }
    }

    /// <summary>
    /// Rebuilds the three lists from scratch, reusing existing instances, so any earlier AddGood or
    /// RemoveGood edits are replaced by whatever bag 0 now holds.
    /// </summary>
    public void RefreshData()
    {
        if (this.guardDic == null)
        {
            this.guardDic = new List<GoodsData>();
        }
        else
        {
            this.guardDic.Clear();
        }
        if (this.stoneAttackDic == null)
        {
            this.stoneAttackDic = new List<GoodsData>();
        }
        else
        {
            this.stoneAttackDic.Clear();
        }
        if (this.stoneDefenseDic == null)
        {
            this.stoneDefenseDic = new List<GoodsData>();
        }
        else
        {
            this.stoneDefenseDic.Clear();
        }
        List<GoodsData> goodsDataListByBagID = GoodsManager.GetGoodsDataListByBagID(0);
        if (goodsDataListByBagID != null)
        {
            for (int i = 0; i < goodsDataListByBagID.Count; i++)
            {
                GoodsData goodsData = goodsDataListByBagID[i];
                // Only items with Using at or below zero are collected. Items whose category is
                // none of the three codes are skipped.
                if (goodsData != null && goodsData.Using <= 0)
                {
                    GoodVO data = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (data != null)
                    {
                        if (data.Categoriy == 1002)
                        {
                            this.guardDic.Add(goodsData);
                        }
                        else if (data.Categoriy == 1000)
                        {
                            this.stoneAttackDic.Add(goodsData);
                        }
                        else if (data.Categoriy == 1001)
                        {
                            this.stoneDefenseDic.Add(goodsData);
                        }
                    }
                }
            }
        }
    }

    public int GetBagGridMax()
    {
        return this.GetBagGridMax(0);
    }

    /// <summary>
    /// Falls back to 125 when there is no role data, no storage entry for the type, or no
    /// BagSystemVO config for its m_type.
    /// </summary>
    public int GetBagGridMax(int type)
    {
        int result = 125;
        BagGridData bagGridData = this.GetBagGridData(type);
        if (bagGridData != null)
        {
            BagSystemVO data = ConfigVO<BagSystemVO>.Instance.GetData(bagGridData.m_type);
            if (data != null)
            {
                result = data.GridMaxSize;
            }
        }
        return result;
    }

    public BagGridData GetBagGridData(int type)
    {
        if (Global.Data == null || Global.Data.roleData == null)
        {
            return null;
        }
        return Global.Data.roleData.GetCangKuByID(type);
    }

    /// <summary>
    /// Sets isRecovery, then prunes the combined tab-7 view down to entries whose Id appears in
    /// recoveryList. If recoveryList is null, the whole list is cleared.
    /// </summary>
    public List<GoodsData> GetRecoveryData()
    {
        this.isRecovery = true;
        List<GoodsData> bagData = this.GetBagData(7);
        // The loop runs backwards so that removing an entry does not shift the indices still to be
        // visited.
        for (int i = bagData.Count - 1; i >= 0; i--)
        {
            if (this.recoveryList == null)
            {
                bagData.Clear();
                break;
            }
            GoodsData goodsData = bagData[i];
            if (goodsData == null)
            {
                bagData.Remove(goodsData);
            }
            else if (!this.recoveryList.Contains(goodsData.Id))
            {
                bagData.Remove(goodsData);
            }
        }
        return bagData;
    }

    public List<GoodsData> GetBagData()
    {
        // Uses the current tab, then orders the fresh list in place through SortBagList.
        List<GoodsData> bagData = this.GetBagData(this.tabType);
        GoodsManager.SortBagList(ref bagData);
        return bagData;
    }

    /// <summary>
    /// Each call builds a new list, so callers may reorder or prune it without touching the stored
    /// lists. Tab codes are 7 for all three lists in guard, attack, defense order, 1 for guard, 2
    /// for attack and 4 for defense. Any other code yields an empty list.
    /// </summary>
    public List<GoodsData> GetBagData(int type)
    {
        int i = 0;
        GoodsData goodsData = null;
        List<GoodsData> list = new List<GoodsData>();
        if (type == 7)
        {
            if (this.guardDic != null)
            {
                for (i = 0; i < this.guardDic.Count; i++)
                {
                    goodsData = this.guardDic[i];
                    if (this.FilterGoodsData(goodsData, true))
                    {
                        list.Add(goodsData);
                    }
                }
            }
            if (this.stoneAttackDic != null)
            {
                for (i = 0; i < this.stoneAttackDic.Count; i++)
                {
                    goodsData = this.stoneAttackDic[i];
                    if (this.FilterGoodsData(goodsData, true))
                    {
                        list.Add(goodsData);
                    }
                }
            }
            if (this.stoneDefenseDic != null)
            {
                for (i = 0; i < this.stoneDefenseDic.Count; i++)
                {
                    goodsData = this.stoneDefenseDic[i];
                    if (this.FilterGoodsData(goodsData, true))
                    {
                        list.Add(goodsData);
                    }
                }
            }
        }
        else if (type == 1)
        {
            if (this.guardDic != null)
            {
                for (i = 0; i < this.guardDic.Count; i++)
                {
                    goodsData = this.guardDic[i];
                    if (this.FilterGoodsData(goodsData, true))
                    {
                        list.Add(goodsData);
                    }
                }
            }
        }
        else if (type == 2)
        {
            if (this.stoneAttackDic != null)
            {
                for (i = 0; i < this.stoneAttackDic.Count; i++)
                {
                    goodsData = this.stoneAttackDic[i];
                    if (this.FilterGoodsData(goodsData, true))
                    {
                        list.Add(goodsData);
                    }
                }
            }
        }
        else if (type == 4 && this.stoneDefenseDic != null)
        {
            for (i = 0; i < this.stoneDefenseDic.Count; i++)
            {
                goodsData = this.stoneDefenseDic[i];
                if (this.FilterGoodsData(goodsData, true))
                {
                    list.Add(goodsData);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Checks run in this order: a null selectQuality rejects everything, then a null or in-use
    /// item, an item listed in recoveryList, a missing GoodVO config, and finally, when isGuard is
    /// set, a missing GuardAndSoulStoneVO or an ElementType not selected. Every caller in this
    /// class passes true, so the quality check always applies here.
    /// </summary>
    private bool FilterGoodsData(GoodsData gd, bool isGuard = true)
    {
        if (this.selectQuality == null)
        {
            return false;
        }
        // This rejects only Using == 1, while RefreshData already excluded every item with Using
        // above zero.
        if (gd == null || gd.Using == 1)
        {
            return false;
        }
        if (this.recoveryList != null && this.recoveryList.Contains(gd.Id))
        {
            return false;
        }
        GoodVO data = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (data == null)
        {
            return false;
        }
        if (isGuard)
        {
            GuardAndSoulStoneVO dataByID = GuardAndSoulStoneVO.GetDataByID(gd.GoodsID);
            if (dataByID == null || !this.selectQuality.Contains(dataByID.ElementType))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns false for the tab already shown; any other code, even one GetBagData does not know,
    /// returns true.
    /// </summary>
    public bool IsCanSelect(int type)
    {
        return this.tabType != type;
    }

    public void SelectTabBtn(int type)
    {
        this.tabType = type;
    }

    public void ClearSelect()
    {
        if (this.selectQuality != null)
        {
            this.selectQuality.Clear();
        }
    }

    /// <summary>
    /// Appends without checking for duplicates, so calling it while values are already selected
    /// repeats them. ClearSelect first avoids that.
    /// </summary>
    public void SellectAll()
    {
        for (int i = 0; i < this.maxToggle; i++)
        {
            this.selectQuality.Add(i + 1);
        }
    }

    /// <summary>
    /// Creates the list if it is missing, and adds or removes only when the state would change. For
    /// example, SelectQuality(3, true) on [1,2,3] does nothing, and SelectQuality(3, false) leaves
    /// [1,2].
    /// </summary>
    public void SelectQuality(int quality, bool select)
    {
        if (this.selectQuality == null)
        {
            this.selectQuality = new List<int>();
        }
        if (this.selectQuality.Contains(quality))
        {
            if (!select)
            {
                this.selectQuality.Remove(quality);
            }
        }
        else if (select)
        {
            this.selectQuality.Add(quality);
        }
    }

    /// <summary>
    /// The lists must be non-null, as they are after construction or RefreshData but not after
    /// Dispose. An item with no config is not removed directly, but the final refresh still
    /// rebuilds all lists from the bag.
    /// </summary>
    public void RemoveGood(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        GoodVO data = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (data != null)
        {
            if (data.Categoriy == 1002)
            {
                this.guardDic.Remove(gd);
            }
            else if (data.Categoriy == 1000)
            {
                this.stoneAttackDic.Remove(gd);
            }
            else if (data.Categoriy == 1001)
            {
                this.stoneDefenseDic.Remove(gd);
            }
        }
        this.RefreshData();
    }

    /// <summary>
    /// Routes the item by category like RefreshData. The trailing RefreshData then clears and
    /// refills the lists from bag 0, so the result depends on the bag and not on gd alone.
    /// </summary>
    public void AddGood(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        GoodVO data = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (data != null)
        {
            if (data.Categoriy == 1002)
            {
                this.guardDic.Add(gd);
            }
            else if (data.Categoriy == 1000)
            {
                this.stoneAttackDic.Add(gd);
            }
            else if (data.Categoriy == 1001)
            {
                this.stoneDefenseDic.Add(gd);
            }
        }
        this.RefreshData();
    }

    /// <summary>
    /// goodsData must be non-null, as its GoodsID is read straight away. Every entry in the
    /// matching category list with the same Id gets the new Forge_level and Binding. There is no
    /// refresh, so list membership stays as it was.
    /// </summary>
    public void UpdateGood(GoodsData goodsData)
    {
        GoodVO data = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (data != null)
        {
            if (data.Categoriy == 1002)
            {
                for (int i = 0; i < this.guardDic.Count; i++)
                {
                    if (this.guardDic[i].Id == goodsData.Id)
                    {
                        this.guardDic[i].Forge_level = goodsData.Forge_level;
                        this.guardDic[i].Binding = goodsData.Binding;
                    }
                }
            }
            else if (data.Categoriy == 1000)
            {
                for (int j = 0; j < this.stoneAttackDic.Count; j++)
                {
                    if (this.stoneAttackDic[j].Id == goodsData.Id)
                    {
                        this.stoneAttackDic[j].Forge_level = goodsData.Forge_level;
                        this.stoneAttackDic[j].Binding = goodsData.Binding;
                    }
                }
            }
            else if (data.Categoriy == 1001)
            {
                for (int k = 0; k < this.stoneDefenseDic.Count; k++)
                {
                    if (this.stoneDefenseDic[k].Id == goodsData.Id)
                    {
                        this.stoneDefenseDic[k].Forge_level = goodsData.Forge_level;
                        this.stoneDefenseDic[k].Binding = goodsData.Binding;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Afterwards selectQuality is null, so FilterGoodsData rejects every item and GetBagData
    /// returns empty lists. AddGood, RemoveGood and UpdateGood need RefreshData to run first, since
    /// it recreates the three lists.
    /// </summary>
    public void Dispose()
    {
        this.ClearSelect();
        this.selectQuality = null;
        if (this.stoneAttackDic != null)
        {
            this.stoneAttackDic.Clear();
            this.stoneAttackDic = null;
        }
        if (this.stoneDefenseDic != null)
        {
            this.stoneDefenseDic.Clear();
            this.stoneDefenseDic = null;
        }
        if (this.guardDic != null)
        {
            this.guardDic.Clear();
            guardDic = null;
        }
    }
}
