/*
 * Holds the data behind the equipment awakening window. Construction reads the awakening limits
 * and the highest level from config. It then splits the player's goods into worn, mount and
 * unequipped bag equipment, each filtered by forge and suit limits and sorted by goods ID. The
 * current tab picks which dictionary GetBagData returns, and awakenSelectDBID names the selected
 * item used by the preview and requirement checks. ChangeAwakenData removes an awakened item from
 * its tab list and returns it updated. The static server handler refreshes the bag, the open
 * window and the activity tips.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Server.Data;

public class EquipAwakenData : System.IDisposable
{
    //角色装备
    private Dictionary<long, GoodsData> roleList;
    //坐骑装备
    private Dictionary<long, GoodsData> mountList;
    //背包装备
    private Dictionary<long, GoodsData> bagList;
    //选中的装备
    private DictionaryView<long, GoodsData> selectList;
    /// <summary>
    /// Values are expected to match TYPY_EQUIPAWAKEN; any other value makes GetBagData return null.
    /// </summary>
    private int tabType = (int)TYPY_EQUIPAWAKEN.ROLE;

    public enum TYPY_EQUIPAWAKEN
    {
        ROLE = 1,
        MOUNT = 2,
        BAG = 3,
    }
    /// <summary>
    /// Filled by InitValue from the first field of the EquipJueXingLimit parameter; items whose
    /// suit ID is below it are left out.
    /// </summary>
    public int limitSuit = 0;
    /// <summary>
    /// Filled by InitValue from the second field of the same parameter; items whose forge level is
    /// below it are left out.
    /// </summary>
    public int limitForce = 0;
    public bool isLock = false;
    /// <summary>
    /// Database Id of the selected item; 0 means nothing is selected.
    /// </summary>
    public long awakenSelectDBID = 0;

    public int NeedGoodID = 0;//觉醒石
    public int NeedMoneyType = 0;//元宝类型
    /// <summary>
    /// The largest ID in the awakening config table, found by InitValue.
    /// </summary>
    public int AwakenLevelMax = 0;
    public EquipAwakenData()
    {
        // Must run before the filtering below, because the loop compares each item against
        // limitForce and limitSuit.
        InitValue();

        ListInit(ref roleList);
        ListInit(ref mountList);
        ListInit(ref bagList);

        if (roleList == null || mountList == null || bagList == null)
            return;

        GoodsData data = null;
        GoodVO gvo = null;


        //界面打开时取出背包里的
        if (Global.Data != null && Global.Data.roleData != null)
        {
            List<GoodsData> datas = Global.Data.roleData.GoodsDataList;
            if (datas != null)
            {
                for (int i = 0; i < datas.Count; ++i)
                {
                    data = datas[i];
                    if (data == null)
                        continue;
                    int dataID = data.GoodsID;
                    gvo = ConfigVO<GoodVO>.Instance.GetData(dataID);
                    if (gvo == null)
                        continue;
                    // Items that fail either limit go into no list at all.
                    if (data.Forge_level < limitForce || gvo.SuitID < limitSuit)
                        continue;

                    // The mount check comes first, so mount gear never reaches the generic
                    // equipment branch. Within each kind, Using > 0 means worn, and anything else
                    // goes to the bag list.
                    if (EquipManager.IsMountEquip(gvo))
                    {
                        if (data.Using > 0)
                        {
                            // Add throws on a repeated key, so each goods Id in GoodsDataList must
                            // be unique.
                            mountList.Add(data.Id, data);
                        }
                        else
                        {
                            bagList.Add(data.Id, data);
                        }
                    }
                    else if (GoodsManager.IsEquip(gvo))
                    {
                        if (data.Using > 0)
                        {
                            roleList.Add(data.Id, data);
                        }
                        else
                        {
                            bagList.Add(data.Id, data);
                        }
                    }
                }
            }
        }

      

        DictionarySort(ref roleList, SortGoodsData);
        DictionarySort(ref mountList, SortGoodsData);
        DictionarySort(ref bagList, SortGoodsData);
    }
    public int TabType
    {
        get { return tabType; }
    }

    private int SortGoodsData(GoodsData data1, GoodsData data2)
    {
        if (data1 == null || data2 == null || data1.GoodsID == data2.GoodsID)
            return 0;
        // Orders by goods ID from high to low. For example, comparing 100 with 200 returns 1,
        // which places 100 after 200. Equal IDs or null entries compare as 0.
        return data1.GoodsID <= data2.GoodsID ? 1 : -1;
    }

    /// <summary>
    /// Copies the values out, clears the dictionary, sorts the copy with the given comparison, and
    /// re-adds the entries in the sorted order under their Id keys.
    /// </summary>
    private void DictionarySort(ref Dictionary<long, GoodsData> dic, System.Comparison<GoodsData> comparer)
    {
        if (dic != null)
        {
            ListView<GoodsData> goodsDataList = new ListView<GoodsData>(dic.Count);
            foreach (KeyValuePair<long, GoodsData> gd in dic)
            {
                goodsDataList.Add(gd.Value);
            }
            dic.Clear();
            goodsDataList.Sort(comparer);

            GoodsData cgd = null;
            for (int j = 0; j < goodsDataList.Count; ++j)
            {
                cgd = goodsDataList[j];
                dic.Add(cgd.Id, cgd);
            }

            goodsDataList.Clear();
            goodsDataList = null;
        }
    }

    private void ListInit(ref Dictionary<long, GoodsData> list)
    {
        if (list == null)
        {
            list = new Dictionary<long, GoodsData>();
        }
    }

    public Dictionary<long, GoodsData> GetBagData()
    {
        if (TabType == (int)TYPY_EQUIPAWAKEN.ROLE)
        {
            return roleList;
        }
        else if (TabType == (int)TYPY_EQUIPAWAKEN.MOUNT)
        {
            return mountList;
        }
        else if (TabType == (int)TYPY_EQUIPAWAKEN.BAG)
        {
            return bagList;
        }
        return null;
    }
    /// <summary>
    /// True only when the selected item is still in the goods list, passes the forge and suit
    /// limits, and the player's GodHeadLevel reaches the ShenGeLimit of the next awakening level
    /// (current EquipAwakeLevel + 1). It is false when that next level has no config row.
    /// </summary>
    public bool IsEnoughShenGe()
    {
        bool isEnough = false;

        List<GoodsData> datas = Global.Data.roleData.GoodsDataList;
        if (datas != null)
        {
            for (int i = 0; i < datas.Count; ++i)
            {
                GoodsData data = datas[i];
                if (data == null)
                    continue;
                int dataID = data.GoodsID;
                GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(dataID);
                if (gvo == null)
                    continue;

                if (data.Forge_level < limitForce || gvo.SuitID < limitSuit)
                    continue;
                if (data.Id == awakenSelectDBID)
                {
                    EquipJueXingVO vo = EquipJueXingVO.GetDataByID(data.EquipAwakeLevel+1);
                    if (vo != null && Global.Data.roleData.GodHeadLevel >= vo.ShenGeLimit)
                    {
                        isEnough = true;
                        break;
                    }
                }
            }
        }
        return isEnough;
    }


    /// <summary>
    /// The limit parameter must be in the form "suit,forge". For example, "3,7" gives limitSuit 3
    /// and limitForce 7. A string without a comma leaves both at 0, and a field that fails to parse
    /// also becomes 0, which turns that filter off.
    /// </summary>
    private void InitValue()
    {
        string limit = ConfigSystemParam.GetSystemParamByName("EquipJueXingLimit");
        string[] limits;
        if (!string.IsNullOrEmpty(limit) && limit.Contains(","))
        {
            limits = limit.Split(',');
            if (limits != null)
            {
                if (limits.Length > 1)
                {
                    int.TryParse(limits[1], out limitForce);
                }
                if (limits.Length > 0)
                {
                    int.TryParse(limits[0], out limitSuit);
                }
            }
        }



        DictionaryView<int, EquipJueXingVO> _ShenGeCLV = ConfigVO<EquipJueXingVO>.Instance.GetData();
        if (_ShenGeCLV != null)
        {
            var enumerator = _ShenGeCLV.GetEnumerator();
            while (enumerator.MoveNext())
            {
                EquipJueXingVO vo = enumerator.Current.Value;
                // Keeps the highest row ID, so AwakenLevelMax stays 0 when the table is empty.
                if (AwakenLevelMax < vo.ID)
                {
                    AwakenLevelMax = vo.ID;
                }
            }

            enumerator.Dispose();
        }

    }

    /// <summary>
    /// Finds dbid in the live goods list and then takes the item out of the current tab's
    /// dictionary only. The returned entry gets the new awaken level, and its forge level is reset
    /// to 0. The result is null when the item is missing from either place.
    /// </summary>
    public GoodsData ChangeAwakenData(long dbid, int awakeLevel)
    {
        GoodsData changeGd = null;
        if (Global.Data == null || Global.Data.roleData == null)
            return changeGd;
        //最新装备数据
        GoodsData gd = null;


        //界面打开时取出背包里的
        if (Global.Data != null && Global.Data.roleData != null)
        {
            List<GoodsData> datas = Global.Data.roleData.GoodsDataList;
            for (int i = 0; i < datas.Count; ++i)
            {
                gd = datas[i];
                if (gd != null && gd.Id == dbid)
                {
                    // The selection is cleared as soon as the item is found in the goods list,
                    // even if the current tab does not hold it.
                    awakenSelectDBID = 0;
                    if (TabType == (int)TYPY_EQUIPAWAKEN.ROLE)
                    {
                        if (roleList != null && roleList.ContainsKey(dbid))
                        {
                            changeGd = roleList[dbid];
                            roleList.Remove(dbid);
                            break;
                        }
                    }
                    else if (TabType == (int)TYPY_EQUIPAWAKEN.MOUNT)
                    {
                        if (mountList != null && mountList.ContainsKey(dbid))
                        {
                            changeGd = mountList[dbid];
                            mountList.Remove(dbid);
                            break;
                        }
                    }
                    else if (TabType == (int)TYPY_EQUIPAWAKEN.BAG)
                    {
                        if (bagList != null && bagList.ContainsKey(dbid))
                        {
                            changeGd = bagList[dbid];
                            bagList.Remove(dbid);
                            break;
                        }
                    }
                }
            }
        }
        if (changeGd != null)
        {
            changeGd.EquipAwakeLevel = awakeLevel;
            changeGd.Forge_level = 0;
        }
        return changeGd;
    }

    public bool IsCanSelect(int type)
    {
        // A tab can be selected only when it is not already the current one.
        return tabType != type;
    }
    //清除装备选择
    public void ClearSelect()
    {
        awakenSelectDBID = 0;
        if (selectList != null)
        {
            selectList.Clear();
        }
    }
    public void SelectTabBtn(int type)
    {
        // Switching tabs empties selectList but keeps awakenSelectDBID.
        tabType = type;
        if (selectList != null)
        {
            selectList.Clear();
        }
    }
    //取预览数据
    public GoodsData GetPreviewData()
    {
        GoodsData gd = null;
        if (awakenSelectDBID < 0)
            return gd;
        Dictionary<long, GoodsData> bag = GetBagData();
        if (bag != null && bag.ContainsKey(this.awakenSelectDBID))
        {
            gd = bag[awakenSelectDBID].Clone();
            gd.EquipAwakeLevel += 1;
            gd.Forge_level = 0;
        }
        return gd;
    }


    /// <summary>
    /// Builds display rows keyed by attribute name, with the base value first and the forge bonus
    /// in a green colour-tagged bracket. equipFields_1 must hold at least 237 entries. Two indices
    /// that resolve to the same name would make Add throw. rate scales every base value, and isAdd
    /// false or a zero forge factor shows the bonus as 0.
    /// </summary>
    public Dictionary<string, string> GetBaseAttributeStr(GoodsData gd, double[] equipFields_1, double rate, bool isAdd = true)
    {

        string str = string.Empty;
        Dictionary<string, string> strDic = new Dictionary<string, string>();
        int index = 0;
        int min;
        int max;

        RoleEquipData equipData = UIGlobal.GetRoleEquipDataByEquipType(gd);
        // A null item yields an empty dictionary.
        if (gd == null)
            return strDic;
        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        double uintEquipAddAttackRates = EquipManager.GetZhuoYueAddAttackRates(gd);
        double uintEquipAddRates = EquipManager.GetZhuoYueAddRates(gd);
        //添加攻击防御
        for (index = 1; index <= 9; index += 2)
        {
            if (index < ExtPropIndexes.ExtPropIndexChineseNames.Length)
            {
                str = Global.GetLang(ExtPropIndexes.ExtPropIndexChineseNames[index]);
            }
            else
            {
                // Names come from the language table when the index fits ExtPropIndexChineseNames,
                // and from RoleTipVO otherwise; the same rule is used below.
                str = RoleTipVO.GetNameByID(index, false);
            }

            if (index == 1)
            {
                if (equipFields_1[index] != 0)
                {
                    strDic.Add(str, string.Format("{0} " + "[7AE47A]" + "(+{1})" + "[-]", (int)(equipFields_1[index] * 100 * rate), 0));
                    continue;
                }
            }
            else
            {
                min = index;
                max = index + 1;
                if (equipFields_1[min] != 0 || equipFields_1[max] != 0)
                {
                    double d = (equipFields_1[min]) * rate;
                    double d1 = (equipFields_1[max]) * rate;
                    // Pairs 3 and 5 grow by the general add rate, and pairs 7 and 9 by the attack
                    // add rate; each value is multiplied by (1 + rate).
                    if (index == 3 || index == 5)
                    {
                        d += uintEquipAddRates * d;
                        d1 += uintEquipAddRates * d1;
                    }
                    else if (index == 7 || index == 9)
                    {
                        d += uintEquipAddAttackRates * d;
                        d1 += uintEquipAddAttackRates * d1;

                    }
                    double value = EquipManager.GetEquipForgeAddBaseValue(gd, max, true, gd.Forge_level);
                    // Bonus = value × forge factor + 3 × forge level. For example, a min of 100
                    // with factor 0.1 at forge level 5 gives 10 + 15 = 25.
                    double minForgeBonus = d * value + 3 * gd.Forge_level;
                    double maxForgeBonus = d1 * value + 3 * gd.Forge_level;
                    string strBase1 = string.Empty;
                    string strBase2 = string.Empty;
                    if (isAdd && value > 0)
                    {
                        strBase1 = ((int)(minForgeBonus)).ToString();
                        strBase2 = ((int)(maxForgeBonus)).ToString();
                        strDic.Add(str, string.Format("{0}-{1}" + "[7AE47A]" + "(+{2}-{3})" + "[-]", (int)(d), (int)(d1), strBase1, strBase2));

                    }
                    else
                    {
                        strDic.Add(str, string.Format("{0}-{1}" + "[7AE47A]" + "(+{2}-{3})" + "[-]", (int)(d), (int)(d1), 0, 0));
                    }
                }
            }
        }


        //额外夜系魔法攻击
        if (equipFields_1[47] != 0 || equipFields_1[48] != 0)
        {
            index = 47;
            if (index < ExtPropIndexes.ExtPropIndexChineseNames.Length)
            {
                str = Global.GetLang(ExtPropIndexes.ExtPropIndexChineseNames[index]);
            }
            else
            {
                str = RoleTipVO.GetNameByID(index, false);
            }

            min = index;
            max = index + 1;
            if (equipFields_1[min] != 0 || equipFields_1[max] != 0)
            {
                double d = (equipFields_1[min]) * rate;
                double d1 = (equipFields_1[max]) * rate;
                d += uintEquipAddAttackRates * d;
                d1 += uintEquipAddAttackRates * d1;
                double value = EquipManager.GetEquipForgeAddBaseValue(gd, max, true, gd.Forge_level);
                double minForgeBonus = d * value + 3 * gd.Forge_level;
                double maxForgeBonus = d1 * value + 3 * gd.Forge_level;
                string strBase1 = string.Empty;
                string strBase2 = string.Empty;
                if (isAdd && value > 0)
                {
                    strBase1 = ((int)(minForgeBonus)).ToString();
                    strBase2 = ((int)(maxForgeBonus)).ToString();
                    strDic.Add(str, string.Format("{0}-{1}" + "[7AE47A]" + "(+{2}-{3})" + "[-]", (int)(d), (int)(d1), strBase1, strBase2));

                }
                else
                {
                    strDic.Add(str, string.Format("{0}-{1}" + "[7AE47A]" + "(+{2}-{3})" + "[-]", (int)(d), (int)(d1), 0, 0));
                }
            }
        }

        string strBase = string.Empty;
        //其他
        for (index = 11; index < 237; index++)
        {

            if (index == 47 || index == 48)
                continue;
            if (equipFields_1[index] != 0)
            {
                if (index < ExtPropIndexes.ExtPropIndexChineseNames.Length)
                {
                    str = Global.GetLang(ExtPropIndexes.ExtPropIndexChineseNames[index]);
                }
                else
                {
                    str = RoleTipVO.GetNameByID(index, false);
                }

                double propValue = (equipFields_1[index]) * rate;
                // Index 13 is the only single value scaled by the attack add rate, and it is also
                // the only one that gets the extra 3 × forge level in its bonus.
                if (index == 13)
                    propValue *= (1 + uintEquipAddAttackRates);
                double value = EquipManager.GetEquipForgeAddBaseValue(gd, index, true, gd.Forge_level);
                bool isPercent = false;
                // Whether a value is a percentage comes from ExtPropIndexPercents when the index
                // fits that table, and from RoleTipVO otherwise.
                if (index < ExtPropIndexes.ExtPropIndexPercents.Length)
                {
                    isPercent = ExtPropIndexes.ExtPropIndexPercents[index] == 1 ? true : false;
                }
                else
                {
                    isPercent = RoleTipVO.IsRate(index);
                }
                if (isPercent)
                {

                    if (isAdd && value > 0)
                    {
                        // For percentages, the bonus shown is the forge factor itself as a whole
                        // percent, not a value scaled from the base.
                        strBase = ((int)(value * 100)).ToString() + "%";
                        strDic.Add(str, string.Format("{0} " + "[7AE47A]" + "(+{1})" + "[-]", (int)(propValue * 100), (strBase)));
                    }
                    else
                    {
                        strDic.Add(str, string.Format("{0} " + "[7AE47A]" + "(+{1})" + "[-]", (int)(propValue * 100), 0));
                    }
                }
                else
                {
                    if (isAdd && value > 0)
                    {
                        if (index == 13)
                        {
                            strBase = ((int)(propValue * value + 3 * gd.Forge_level)).ToString() + string.Empty;
                        }
                        else
                        {
                            strBase = ((int)(propValue * value)).ToString() + string.Empty;
                        }
                        strDic.Add(str, string.Format("{0} " + "[7AE47A]" + "(+{1})" + "[-]", (int)(propValue), (strBase)));
                    }
                    else
                    {
                        strDic.Add(str, string.Format("{0} " + "[7AE47A]" + "(+{1})" + "[-]", (int)(propValue), 0));
                    }
                }
            }
        }


        return strDic;
    }

    /// <summary>
    /// Reads the same EquipJueXingLimit parameter as InitValue, but into locals, because this
    /// method is static. It is true only for an item that is already awakened (level &gt; 0) and
    /// meets both the forge and the suit limits.
    /// </summary>
    public static bool IsCanChuanCheng(GoodsData gd)
    {
        bool isCan = false;
        int limitForce = 0;
        int limitSuit = 0;
        string limit = ConfigSystemParam.GetSystemParamByName("EquipJueXingLimit");
        string[] limits;
        if (!string.IsNullOrEmpty(limit) && limit.Contains(","))
        {
            limits = limit.Split(',');
            if (limits != null)
            {
                // The length checks here match InitValue: index 0 is the suit limit and index 1
                // is the forge limit.
                if (limits.Length > 1)
                {
                    int.TryParse(limits[1], out limitForce);
                }
                if (limits.Length > 0)
                {
                    int.TryParse(limits[0], out limitSuit);
                }
            }
        }
        if (gd != null && gd.EquipAwakeLevel > 0)
        {
            int dataID = gd.GoodsID;
            GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(dataID);
            if (gvo != null && gd.Forge_level >= limitForce && gvo.SuitID >= limitSuit)
            {
                isCan = true;
            }
        }
        return isCan;

    }

    /// <summary>
    /// 取继承觉醒价格字符串
    /// </summary>
    public static string GetChuanChengCost(GoodsData gd)
    {
        // The cost comes from the config row for the current awaken level, not the next one; null
        // is returned when that row is missing.
        EquipJueXingVO vo = EquipJueXingVO.GetDataByID(gd.EquipAwakeLevel);
        if (vo != null)
        {
            return vo.InheritCost;
        }
        return null;
    }
    #region IDisposable 接口

    /// <summary>
    /// Clears and drops all four dictionaries, so GetBagData returns null afterwards.
    /// </summary>
    public void Dispose()
    {
        if (mountList != null)
        {
            mountList.Clear();
            mountList = null;
        }

        if (bagList != null)
        {
            bagList.Clear();
            bagList = null;
        }

        if (roleList != null)
        {
            roleList.Clear();
            roleList = null;
        }


        if (selectList != null)
        {
            selectList.Clear();
            selectList = null;
        }
    }

    #endregion
    //处理返回
    public static void CMD_EQUIPAWAKE_Respond(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
    {
        // 解析
        EquipAwakeResultProto data = DataHelperEx.BytesToObject<EquipAwakeResultProto>(e.bytesData, 0, e.bytesData.Length);
        EquipAwakenUILogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_EQUIPAWAKEN) as EquipAwakenUILogic;
        // The open awakening window is unlocked one second later whatever the outcome, including
        // when the reply cannot be parsed.
        UIHelper.DelayInvoke(1.0f, (a, s) =>
        {
            if (logic != null && logic.isOpen())
            {
                logic.UnLock();
            }
        });
        if (data != null)
        {
            int errcode = data.errorCode;
            // Only when the error code is accepted are the bag item's awaken level updated and the
            // open window refreshed with the reply.
            if (EquipRefineData.DualErrorCodeByEquipAwaken(errcode))
            {
                GoodsManager.SetGoodsDataAwakenLevelInBag(data.dbid, data.awakeLevel);
                

                if (logic != null && logic.isOpen())
                {
                    logic.RefreshAwakenData(data);
                }
                
                #region ActivityTab Icon刷新
                PlayZone.GetInstance().scene.ServerChangeCode(null);
                Dictionary<int, bool> dic = null;
                // Gathers tip states for tabs 19 and 18 into one dictionary, then refreshes them
                // together.
                ActivityTabData.GetListTips(ref dic, 19, true);
                ActivityTabData.GetListTips(ref dic, 18, true);
                ActivityTabData.RefreshTips(dic);
                #endregion
            }
        }
    }
}
