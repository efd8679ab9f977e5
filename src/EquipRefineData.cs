/*
 * Builds the client-side state for refining equipment. On construction it groups the refine
 * config's suit IDs by equipment type. It then sorts the role's goods into a role-bag list and a
 * mount-bag list, keeping only unequipped, unawakened items of an allowed quality and suit. The UI
 * switches between the two lists with SelectTabBtn, builds a selection of item IDs by quality or
 * one item at a time, and reads back the selection's total power, gem count and whether a warning
 * is needed. Static handlers apply server replies to the shared daily total powerDaily, to the
 * role's equipment power and to the open refine window.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;
using System;
using AldaRix.GameEngine.Network;
using Server;
using ProtoBuf;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.Common;
using UnityEngine;

public class EquipRefineData : IDisposable
{
    /// <summary>
    /// Tab identifiers; their values double as the EquipType keys looked up in suitList and are
    /// compared as the literals 1 and 2 in RemoveSelect.
    /// </summary>
    public enum TYPY_EQUIPREFINE : int
    {
        ROLEBAG = 1,
        MOUNTBAG = 2,
    }

    /// <summary>
    /// Candidate items keyed by GoodsData.Id, filled once in the constructor and trimmed by
    /// RemoveSelect after a refine.
    /// </summary>
    Dictionary<long, GoodsData> roleBagList;
    Dictionary<long, GoodsData> mountBagList;
    /// <summary>
    /// Equipment type (1 or 2, matching TYPY_EQUIPREFINE) to the distinct suit IDs that the refine
    /// config allows for that type.
    /// </summary>
    Dictionary<int, List<int>> suitList;
    /// <summary>
    /// IDs of the currently selected items; they always refer to the bag of the current tab, which
    /// is why switching tabs clears them.
    /// </summary>
    List<long> selectList;
    /// <summary>
    /// Qualities whose quality buttons are currently on; SelectQuality rebuilds selectList from
    /// this set.
    /// </summary>
    List<int> selectNumber;
    public bool isLock = false;
    public int TabType
    {
        get { return this.tabType; }
    }
    private int tabType = (int)TYPY_EQUIPREFINE.ROLEBAG;
    /// <summary>
    /// Power already gained today, shared by every instance and set only by the server handlers
    /// below, so it survives Dispose.
    /// </summary>
    public static int powerDaily;
    public int maxPower;
    public List<int> selectQuality;
    public bool HasBaoShiID = true;

    public EquipRefineData()
    {
        // InitValue runs first so that maxPower and selectQuality are in place before the goods
        // filter below reads selectQuality.
        InitValue();

        if (null != mountBagList)
        {
            mountBagList.Clear();
        }
        else
        {
            mountBagList = new Dictionary<long, GoodsData>();
        }

        if (null != roleBagList)
        {
            roleBagList.Clear();
        }
        else
        {
            roleBagList = new Dictionary<long, GoodsData>();
        }

        if (null == suitList)
        {
            suitList = new Dictionary<int, List<int>>();
        }
        else
        {
            suitList.Clear();
        }

        //先选择套装
        DictionaryView<int, EquipTiLianVO> equipTiLianVODic = ConfigVO<EquipTiLianVO>.Instance.GetData();
        if (null != equipTiLianVODic)
        {
            using (DictionaryView<int, EquipTiLianVO>.Enumerator em = equipTiLianVODic.GetEnumerator())
            {
                while (em.MoveNext())
                {
                    EquipTiLianVO data = em.Current.Value;
                    if (null != data)
                    {
                        List<int> list = null;
                        if (null != suitList)
                        {
                            if (suitList.ContainsKey(data.EquipType))
                            {
                                list = suitList[data.EquipType];
                            }
                            else
                            {
                                list = new List<int>();
                                suitList.Add(data.EquipType, list);
                            }
                        }

                        if (null != list)
                        {
                            if (!list.Contains(data.EquipSuitID))
                            {
                                list.Add(data.EquipSuitID);
                            }
                        }
                    }
                }
            }
        }

        // An item is kept only if it is not awakened, not worn, has a GoodVO, has an allowed
        // quality and belongs to a suit listed for its tab. Dictionary.Add throws if the goods
        // list holds the same Id twice.
        List<GoodsData> goodsList;
        if (null != Global.Data && null != Global.Data.roleData)
        {
            goodsList = Global.Data.roleData.GoodsDataList;
            if (null != goodsList)
            {
                for (int index = 0; index < goodsList.Count; index++)
                {
                    GoodsData data = goodsList[index];
                    if (null == data)
                    {
                        continue;
                    }

                    if (data.EquipAwakeLevel > 0)
                    {
                        //觉醒过了
                        continue;
                    }

                    if (data.Using > 0)
                    {
                        //穿在身上是
                        continue;
                    }

                    int goodID = data.GoodsID;
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodID);
                    if (null == vo)
                    {
                        continue;
                    }

                    // When no quality list is set, the filter falls back to qualities 4 and 5.
                    if (null == selectQuality)
                    {
                        if (vo.GoodsQuality != 4 && vo.GoodsQuality != 5)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (!selectQuality.Contains(vo.GoodsQuality))
                        {
                            continue;
                        }
                    }

                    // Mount equipment is tested first, so an item counted as mount equipment never
                    // reaches the role-bag check.
                    if (EquipManager.IsMountEquip(vo))
                    {
                        if (null != suitList)
                        {
                            if (suitList.ContainsKey((int)TYPY_EQUIPREFINE.MOUNTBAG) && suitList[(int)TYPY_EQUIPREFINE.MOUNTBAG].Contains(vo.SuitID))
                            {
                                mountBagList.Add(data.Id, data);
                            }
                        }
                    }
                    else if (GoodsManager.IsEquip(vo))
                    {
                        if (null != suitList)
                        {
                            if (suitList.ContainsKey((int)TYPY_EQUIPREFINE.ROLEBAG) && suitList[(int)TYPY_EQUIPREFINE.ROLEBAG].Contains(vo.SuitID))
                            {
                                // Items that pass the role-bag suit check are still kept out of
                                // the role bag when IsAnglesWeapon reports them as that weapon
                                // kind.
                                bool isWeapon = GoodsManager.IsAnglesWeapon(vo);
                                if (!isWeapon)
                                {
                                    roleBagList.Add(data.Id, data);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void InitValue()
    {
        // A missing or non-positive Max_EquipTiLian setting falls back to a daily cap of 5000.
        maxPower = ConfigSystemParam.GetSystemParamIntNumByName("Max_EquipTiLian");
        if (maxPower <= 0)
        {
            maxPower = 5000;
        }

        // The quality limit is read as a comma-separated list. A value with no comma, such as "5",
        // is ignored and the defaults 4 and 5 apply. "4,5,5,x" gives [4,5,0], because a failed
        // TryParse leaves 0 and duplicates are skipped.
        string strQuality = ConfigSystemParam.GetSystemParamByName("EquipTL_QualityLimit", true);
        if (!string.IsNullOrEmpty(strQuality) && strQuality.Contains(","))
        {
            string[] arrQuality = strQuality.Split(new char[] { ',' });
            if (null != arrQuality)
            {
                selectQuality = new List<int>(arrQuality.Length);
                for (int i = 0; i < arrQuality.Length; i++)
                {
                    int qualityIndex = 0;
                    int.TryParse(arrQuality[i], out qualityIndex);
                    if (!selectQuality.Contains(qualityIndex))
                    {
                        selectQuality.Add(qualityIndex);
                    }
                }
            }
            else
            {
                selectQuality = new List<int>(2);
                selectQuality.Add(4);
                selectQuality.Add(5);
            }
        }
        else
        {
            selectQuality = new List<int>(2);
            selectQuality.Add(4);
            selectQuality.Add(5);
        }
    }

    /// <summary>
    /// Sums the selection's power, truncated to int, with today's total. The cap counts as reached
    /// at equality: 1200 selected plus 3800 today against 5000 returns true.
    /// </summary>
    public bool IsPassLimit()
    {
        int nSelectPower = (int)GetEquipPower();

        if (nSelectPower + powerDaily >= maxPower)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Creates selectList on first use so that later callers can rely on it not being null.
    /// </summary>
    public bool IsSelect(long dbID)
    {
        if (null == selectList)
        {
            selectList = new List<long>();
        }

        bool ret = selectList.Contains(dbID);

        return ret;
    }

    /// <summary>
    /// Drops the refined items from the bag of the current tab, then empties the selection. Each ID
    /// is looked up through the dictionary indexer, so it has to exist in that bag.
    /// </summary>
    public void RemoveSelect(List<long> list)
    {
        if (null != list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                long dbid = list[i];

                GoodsData goodsData = GetBagData()[dbid];
                if (1 == TabType)
                {
                    roleBagList.Remove(goodsData.Id);
                }
                else if (2 == TabType)
                {
                    mountBagList.Remove(goodsData.Id);
                }
            }
        }

        selectList.Clear();
    }

    /// <summary>
    /// Rebuilds the whole selection from scratch: the quality is toggled in selectNumber, then
    /// every item in the current bag whose quality is still toggled on is selected.
    /// </summary>
    public void SelectQuality(int quality, bool select)
    {
        if (null == selectList)
        {
            selectList = new List<long>();
        }
        else
        {
            selectList.Clear();
        }

        if (null == selectNumber)
        {
            selectNumber = new List<int>();
        }

        // Adding a quality that is already on stores it twice, while Remove drops only one copy.
        // The Contains check further down treats both cases the same.
        if (select)
        {
            selectNumber.Add(quality);
        }
        else
        {
            selectNumber.Remove(quality);
        }
        
        //遍历按钮对应的数据
        Dictionary<long, GoodsData> tempDic = GetBagData();
        if (null != tempDic)
        {
            using (Dictionary<long, GoodsData>.Enumerator em = tempDic.GetEnumerator())
            {
                while (em.MoveNext())
                {
                    GoodsData data = em.Current.Value;

                    if (null == data)
                    {
                        continue;
                    }

                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                    if (null == vo)
                    {
                        continue;
                    }

                    // While a quality is being switched on, the cap is checked before each item is
                    // considered, using the items already selected. Selection therefore stops with
                    // a hint as soon as selected power plus powerDaily reaches maxPower.
                    if (select)
                    {
                        bool isPass = IsPassLimit();
                        if (isPass)
                        {
                            //提示今天获得不了钱了
                            Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPREFINEN_MAYBEPASS"), 0, MainHintLogic.HintIconType.Goods);
                            break;
                        }
                    }

                    if (selectNumber.Contains(vo.GoodsQuality))
                    {
                        selectList.Add(data.Id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the item only if it is absent and isAdd is set, and removes it only if it is present
    /// and isAdd is clear, so the list never holds duplicates.
    /// </summary>
    public void ChangeSelectGoodData(GoodsData gd, bool isAdd)
    {
        if (null == selectList)
        {
            selectList = new List<long>();
        }

        if (!selectList.Contains(gd.Id))
        {
            if (isAdd)
            {
                selectList.Add(gd.Id);
            }
        }
        else
        {
            if (!isAdd)
            {
                selectList.Remove(gd.Id);
            }
        }
    }

    /// <summary>
    /// Counts the gems inlaid in every selected item of the current bag and reports whether any
    /// item had one. Selected IDs that are not in the bag are skipped.
    /// </summary>
    public bool GetSelectGem(out int gemNumber)
    {
        bool isSelect = false;
        gemNumber = 0;

        Dictionary<long, GoodsData> tempData = GetBagData();
        if (null != selectList && null != tempData)
        {
            for (int i = 0; i < selectList.Count; i++)
            {
                long dbID = selectList[i];
                if (tempData.ContainsKey(dbID))
                {
                    GoodsData data = tempData[dbID];
                    if (null == data)
                    {
                        continue;
                    }

                    List<GoodsData> gemList = GoodsManager.HasGem(data);
                    if (null != gemList && gemList.Count > 0)
                    {
                        if (!isSelect)
                        {
                            isSelect = true;
                        }

                        gemNumber += gemList.Count;
                    }
                }
            }
        }

        return isSelect;
    }

    /// <summary>
    /// Adds up GetGodPower for each selected item on the current tab. The sum stays a float so that
    /// fractional values are kept until IsPassLimit truncates the total.
    /// </summary>
    public float GetEquipPower()
    {
        float savePower = 0;
        if (null != selectList)
        {
            using (List<long>.Enumerator em = selectList.GetEnumerator())
            {
                while (em.MoveNext())
                {
                    long dbid = em.Current;
                    GoodsData data = GetBagData()[dbid];
                    savePower += EquipTiLianVO.GetGodPower(data, tabType);
                }
            }
        }

        return savePower;
    }

    /// <summary>
    /// Returns the live dictionary for the current tab, or null when tabType is neither 1 nor 2.
    /// </summary>
    public Dictionary<long, GoodsData> GetBagData()
    {
        if (TabType == (int)TYPY_EQUIPREFINE.ROLEBAG)
        {
            return roleBagList;
        }
        else if (TabType == (int)TYPY_EQUIPREFINE.MOUNTBAG)
        {
            return mountBagList;
        }
        
        return null;
    }

    /// <summary>
    /// Clears the selection because its IDs belong to the previous tab's bag. The toggled qualities
    /// in selectNumber are kept.
    /// </summary>
    public void SelectTabBtn(int type)
    {
        tabType = type;
        if (null != selectList)
        {
            selectList.Clear();
        }
    }

    /// <summary>
    /// Returns false only when the requested tab is already the current one.
    /// </summary>
    public bool IsCanSelect(int type)
    {
        if (tabType == type)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true as soon as any selected item has been enhanced, has an append level, or carries
    /// refining properties; these are the upgrades the comments below name. The loop stops at the
    /// first such item.
    /// </summary>
    public bool IsNeedTiShi()
    {
        bool isNeed = false;
        if (null != selectList)
        {
            Dictionary<long, GoodsData> tempDic = GetBagData();
            for (int i = 0; i < selectList.Count; i++)
            {
                long dbid = selectList[i];
                if (null != tempDic && tempDic.ContainsKey(dbid))
                {
                    GoodsData data = tempDic[dbid];
                    if (null != data)
                    {
                        if (data.Forge_level > 0 || //强化
                            data.AppendPropLev > 0 || //追加
                            GoodsManager.HasJingLianProperty(data)) //精炼
                        {
                            isNeed = true;
                            break;
                        }
                    }
                }
            }
        }

        return isNeed;
    }

    public void ClearSelect()
    {
        if (null != selectList)
        {
            selectList.Clear();
        }

        if (null != selectNumber)
        {
            selectNumber.Clear();
        }
    }

    /// <summary>
    /// Hands out the live list rather than a copy, so a caller that changes it changes the
    /// selection.
    /// </summary>
    public List<long> GetDBIDBySelectView()
    {
        return selectList;
    }

    /// <summary>
    /// Clears each suit's inner list before dropping the dictionary, and resets isLock. powerDaily
    /// is static and is left unchanged.
    /// </summary>
    public void Dispose()
    {
        if (null != mountBagList)
        {
            mountBagList.Clear();
            mountBagList = null;
        }

        if (null != roleBagList)
        {
            roleBagList.Clear();
            roleBagList = null;
        }

        if (null != selectList)
        {
            selectList.Clear();
            selectList = null;
        }

        if (null != selectNumber)
        {
            selectNumber.Clear();
            selectNumber = null;
        }

        if (null != suitList)
        {
            using (Dictionary<int, List<int>>.Enumerator em = suitList.GetEnumerator())
            {
                while (em.MoveNext())
                {
                    List<int> list = em.Current.Value;
                    list.Clear();
                }
            }

            suitList.Clear();
            suitList = null;
        }

        this.isLock = false;
    }
	
	
    /// <summary>
    /// Expects at least three fields: role ID, new equipment power, and a flag that allows the gain
    /// to be announced. Replies for other roles are ignored.
    /// </summary>
    public static void CMD_EQUIPPOWER_CHANGE_Respond(MUSocketConnectEventArgs e)
    {
        if (null == e || null == e.fields || 0 == e.fields.Length)
        {
            return;
        }

        if (e.fields.Length > 2)
        {
            int roleID = Global.SafeConvertToInt32(e.fields[0]);
            int power = Global.SafeConvertToInt32(e.fields[1]);
            int isFirst = Global.SafeConvertToInt32(e.fields[2]);
            if (Global.Data.roleData.RoleID == roleID)
            {
                // A gain is announced only when it is positive and the flag is set; e.g. a stored
                // 1000 and a new 1250 show 250. The stored power is then overwritten whatever the
                // sign of the change.
                int diff = power - Global.Data.roleData.EquipPower;

                if (diff > 0 && isFirst > 0)
                {
                    //加战力
                    StringBuilderTool constr = StringBuilderTool.Instance;
                    constr.Clear();
                    constr.AppendFormat(TMUITool.GetStringByLocalization("STR_AWARD_CURRENCY"), diff.ToString());
                    Super.HintMainText(constr.ParseString(), 0, MainHintLogic.HintIconType.Goods);
                    constr.Clear();
                }

                Global.Data.roleData.EquipPower = power;

                UIGlobal.RefreshHuoBi(-1);
            }
        }
    }

    /// <summary>
    /// Unlocks the open refine window before looking at the result, so that a failed refine still
    /// leaves the window usable.
    /// </summary>
    public static void CMD_EQUIPAWAKE_TILIAN_Respond(MUSocketConnectEventArgs e)
    {
        GoodsTiLianResultProto rp = DataHelperEx.BytesToObject<GoodsTiLianResultProto>(e.bytesData, 0, e.bytesData.Length);

        EquipRefineUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EQUIPREFINE) as EquipRefineUILogic;
        if (null != ui && ui.isOpen())
        {
            ui.UnLock();
        }

        if (null != rp)
        {
            int result = (int)rp.errorCode;
            if (EquipRefineData.DualErrorCodeByEquipAwaken(result))
            {
                // On success, the power gained is added to today's total and the window drops the
                // refined IDs and redraws the daily limit.
                int equipPower = rp.addEquipPower;

                powerDaily += equipPower;

                if (null != ui && ui.isOpen())
                {
                    ui.RefreshAfterRefine(rp.dbids);
                    ui.RefreshEveryDayLimit();
                }
            }
        }
    }

    /// <summary>
    /// Replaces powerDaily with the server's count, discarding any total built up locally from
    /// refine results.
    /// </summary>
    public static void CMD_EQUIPAWAKE_TODAYTILIAN_Respond(MUSocketConnectEventArgs e)
    {
        if (null == e || null == e.fields || 0 == e.fields.Length)
        {
            return;
        }

        if (e.fields.Length > 0)
        {
            powerDaily = Global.SafeConvertToInt32(e.fields[0]);
            EquipRefineUILogic EquipRefineInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EQUIPREFINE) as EquipRefineUILogic;
            if (null != EquipRefineInstance && EquipRefineInstance.isOpen())
            {
                EquipRefineInstance.RefreshEveryDayLimit();
            }
        }
    }

    /// <summary>
    /// Code 0 is the only success. Each listed negative code shows its localized hint and returns
    /// false. Any other code returns false without a hint.
    /// </summary>
    public static bool DualErrorCodeByEquipAwaken(int code)
    {
        bool ret = false;
        switch (code)
        {
            case 0:
                {
                    ret = true;
                    break;
                }

            case -1:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_PARAM"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -2:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_NOOPEN"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -3:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_CUTMONEY"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -4:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_DBBUSY"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -5:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_NOSELECT"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -6:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_TYPE"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -7:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_DAILYLIMIT"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -8:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_NOFIND"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -9:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_LOSTRANK"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -10:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_LOSTFORST"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -11:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_LEVELMAX"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -12:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_NOMONEY"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
            case -13:
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_NOGOOD"), 0, MainHintLogic.HintIconType.Goods);
                    break;
                }
        }

        return ret;
    }
}
