/*
 * Builds client-side state for each lingyu entry from three config tables (base, level and
 * resonance) and the server's list of item levels, then derives unlock state, resonance tiers and
 * level properties for the LingYuUILogic panel. InitManager must run first: it loads the tables,
 * creates one LingYuLocalData per base-table row, assigns levels and level rows, selects the first
 * entry and computes resonance. The static network handlers cache the server list in
 * LingyuServerData, keep its levels current after a successful upgrade and forward each reply to
 * the panel when it is open. DetectionLingYuRedPoint reads only static state, so it works without
 * a manager instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using GameEngine = AldaRix.GameEngine;
using GameFramework = AldaRix.GameFramework;
using UIEngine = AldaRix.UIEngine;

/// <summary>
/// Client state for one entry: its base row, level, unlock flag, and the current and next level
/// rows. The level rows are filled only once the entry is unlocked, and the next row is null at the
/// table's last level. InitManager overwrites the default LyLevel of 1 with the server level, or
/// with 0 when the server sent no item for this entry.
/// </summary>
public class LingYuLocalData
{
    private bool m_WetherActived;
    private LingyuVO m_lingyuLocalData;
    private LingyulevelVO m_lingyuLevelLocalData;
    private LingyulevelVO m_lingyuNextLevelLocalData;
    private int m_LyLevel = 1;

    public LingYuLocalData(LingyuVO mLingyuVo)
    {
        this.LingyuLocalData = mLingyuVo;
    }

    public int LyLevel
    {
        get { return m_LyLevel; }
        set
        {
            m_LyLevel = value;
        }
    }

    public bool WhetherActived
    {
        get { return m_WetherActived; }
        set
        {
            m_WetherActived = value;
        }
    }

    public LingyuVO LingyuLocalData
    {
        get { return m_lingyuLocalData; }
        set { m_lingyuLocalData = value; }
    }

    public LingyulevelVO LingyuLevelLocalData
    {
        get { return m_lingyuLevelLocalData; }
        set { m_lingyuLevelLocalData = value; }
    }

    public LingyulevelVO LingyuNextLevelLocalData
    {
        get { return m_lingyuNextLevelLocalData; }
        set { m_lingyuNextLevelLocalData = value; }
    }
}

/// <summary>
/// Holder for one upgrade material: the material id, the owned count, the cost and whether the
/// owned count covers the cost.
/// </summary>
public class UpgradeMaterialData
{
    public int MatId;
    public bool HasEnoughMat;
    public long MatCount;
    public int CostCount;

    public UpgradeMaterialData(int nMatId, bool bEnoughMat, long nMatCount, int nCostCount)
    {
        MatId = nMatId;
        HasEnoughMat = bEnoughMat;
        MatCount = nMatCount;
        CostCount = nCostCount;
    }
}

/// <summary>
/// Current and next resonance tier rows, their active flags and, for each tier, how many entries
/// have reached its Level. SetGongMingLocalDataValue fills all six values.
/// </summary>
public class LingYuGongmingLocalData
{
    public LingyugongmingVO CurrentGongmingLocalData { get; set; }
    public LingyugongmingVO NextGongmingLocalData { get; set; }
    public bool CurrentWhetherActive { get; set; }
    public bool NextWhetherActive { get; set; }
    public int CurrentActiveCount { get; set; }
    public int NextActiveCount { get; set; }
}

public class LingYuManager : IDisposable
{
    #region Property
    public bool BThisTimeAuto = false;
    private DictionaryView<int, LingyuVO> LingYuDic = new DictionaryView<int, LingyuVO>(); //灵羽表
    /// <summary>
    /// Static, so it is shared by every instance and by the static DetectionLingYuRedPoint. Dispose
    /// sets it to null, and both loaders reload it from config when it is null or empty.
    /// </summary>
    private static DictionaryView<int, LingyulevelVO> LingYuLevelDic = new DictionaryView<int, LingyulevelVO>(); //灵羽等级表
    private DictionaryView<int, LingyugongmingVO> LingYuGongMingDic = new DictionaryView<int, LingyugongmingVO>(); //灵羽共鸣表
    /// <summary>
    /// Last list reply from the server, kept static so the static handlers and the red-point check
    /// can read and update it without an instance.
    /// </summary>
    private static SCWingLingYuItemList LingyuServerData = null;

    public List<LingYuLocalData> LingYuDataList = new List<LingYuLocalData>();
    public LingYuLocalData SelectedLingYuLocalData;//当前选中灵羽信息
    public LingYuGongmingLocalData LingyuGongMingLocalData = new LingYuGongmingLocalData();//灵羽共鸣信息
    /// <summary>
    /// Maps property type to value, parsed from the Attr1 of the current level row (and, in the
    /// next field, of the next level row) by GetLevelProperties.
    /// </summary>
    public DictionaryView<int, int> CurrentLevelPropertyDic = new DictionaryView<int, int>();
    public DictionaryView<int, int> NextLevelPropertyDic = new DictionaryView<int, int>();
    #endregion

    /// <summary>
    /// 模块初始化
    /// </summary>
    /// <param name="vLingyuList"></param>
    public void InitManager(List<SCWingLingYuItem> vLingyuList)
    {
        // An empty server list is only logged; the loop still runs, and every entry then gets
        // level 0.
        if (vLingyuList.Count == 0)
        {
            UtilityFunctions.ShowErrorLog(Localization.Get("STR_FUWUQIFANHUISHU444"));
        }
        InitLingyuLocalDataDic();
        foreach (var vLingYuItem in LingYuDic)
        {
            // Reuses an existing entry, so a repeated InitManager call updates entries in place
            // instead of adding duplicates.
            LingYuLocalData vLyData = LingYuDataList.Find(P => P.LingyuLocalData.ID == vLingYuItem.Value.ID);
            if (vLyData == null)
            {
                vLyData = new LingYuLocalData(vLingYuItem.Value);
                LingYuDataList.Add(vLyData);
            }

            var wLingyuItem = vLingyuList.Find(P => P.ID == vLyData.LingyuLocalData.ID);
            if (wLingyuItem != null)
            {
                vLyData.LyLevel = wLingyuItem.Level;
            }
            else
            {
                vLyData.LyLevel = 0;
            }
            // Unlock state comes only from the current wing compared with the base row, not from
            // LyLevel. An entry with server level 0 can therefore be marked unlocked, with rows
            // looked up for levels 0 and 1.
            vLyData.WhetherActived = WhetherActivedLingYu(vLyData);
            if (vLyData.WhetherActived)
            {
                // SingleOrDefault throws when two rows share the same Type and Level. With no
                // match it returns a default pair whose Value is null, which happens for the next
                // row at the maximum level.
                vLyData.LingyuLevelLocalData = LingYuLevelDic.SingleOrDefault(P => P.Value.Type == vLingYuItem.Value.ID && P.Value.Level == vLyData.LyLevel).Value;
                vLyData.LingyuNextLevelLocalData = LingYuLevelDic.SingleOrDefault(P => P.Value.Type == vLingYuItem.Value.ID && P.Value.Level == vLyData.LyLevel + 1).Value;
            }
        }
        // Needs at least one base-table row; indexing an empty list throws
        // ArgumentOutOfRangeException.
        SelectedLingYuLocalData = this.LingYuDataList[0];
        // Resonance counts entry levels, so it has to run after every entry's level is set.
        DetectionGongming();
    }
    /// <summary>
    /// 玩家升级到某阶数后，刷新灵羽解锁状态
    /// </summary>
    public void RefreshLingYuState()
    {
        //刷新未解锁的灵羽信息
        for (int i = 0; i < LingYuDataList.Count; i++)
        {
            // Only locked entries are checked again. One that unlocks starts at level 1 whatever
            // the server holds, with rows for levels 1 and 2.
            if (LingYuDataList[i].WhetherActived) continue;
            bool wWhetherActived = WhetherActivedLingYu(LingYuDataList[i]);
            if (wWhetherActived)
            {
                LingYuDataList[i].WhetherActived = wWhetherActived;
                LingYuDataList[i].LyLevel = 1;
                var levePair = LingYuLevelDic.SingleOrDefault(P => P.Value.Type == LingYuDataList[i].LingyuLocalData.ID && P.Value.Level == LingYuDataList[i].LyLevel);
                LingyulevelVO wLevelLocalData = levePair.Value;
                LingYuDataList[i].LingyuLevelLocalData = wLevelLocalData;
                var levePair1 = LingYuLevelDic.SingleOrDefault(P => P.Value.Type == LingYuDataList[i].LingyuLocalData.ID && P.Value.Level == LingYuDataList[i].LyLevel + 1);
                wLevelLocalData = levePair1.Value;
                LingYuDataList[i].LingyuNextLevelLocalData = wLevelLocalData;
            }
        }
    }

    /// <summary>
    /// 获取当前翅膀
    /// </summary>
    /// <returns></returns>
    public static WingVO GetWingVO()
    {
        WingVO mWingVO = null;
        StringBuilder tempStringBuilder = new StringBuilder();
        // The config instance name joins the occupation to a fixed prefix; occupation 2 gives
        // "wing_2". The wing row is then looked up by the role's WingID.
        tempStringBuilder.AppendFormat("wing_{0}", GameEngine.Logic.Global.Data.roleData.Occupation);
        string tempconfigVOName = tempStringBuilder.ToString();
        ConfigVO<WingVO> tempConfigVO = ConfigVO<WingVO>.GetInstance(tempconfigVOName);
        // The builder is cleared so it can be reused for the error message.
        tempStringBuilder.Remove(0, tempStringBuilder.Length);
        if (tempConfigVO == null)
        {
            if (MUDebug.IsOpenDebug)
            {
                tempStringBuilder.AppendFormat(Localization.Get("STR_CEHUAPEICUOLA519"), tempconfigVOName);
                MUDebug.LogError(new string[] { tempStringBuilder.ToString() });
                tempStringBuilder.Remove(0, tempStringBuilder.Length);
            }
            return null;
        }

        if (mWingVO != null && mWingVO.ID == GameEngine.Logic.Global.Data.roleData.MyWingData.WingID)
        {
            return mWingVO;
        }

        // Returns null, with a log only when debugging is on, if either the config instance or the
        // wing row is missing.
        mWingVO = tempConfigVO.GetData(GameEngine.Logic.Global.Data.roleData.MyWingData.WingID);
        if (mWingVO == null)
        {
            if (MUDebug.IsOpenDebug)
            {
                tempStringBuilder.AppendFormat(Localization.Get("STR_CHIBANGSHUJUBUJIAN520"), GameEngine.Logic.Global.Data.roleData.MyWingData.WingID);
                MUDebug.LogError(new string[] { tempStringBuilder.ToString() });
                tempStringBuilder.Remove(0, tempStringBuilder.Length);
            }
            return null;
        }
        return mWingVO;
    }

    #region 数据请求
    /// <summary>
    /// 请求灵羽列表
    /// </summary>
    public void CMD_SPR_GET_WINGLINGYU_LIST_UPMSG()
    {
        // Nothing is sent unless the game is in the playing state.
        if (!GameEngine.Logic.Global.Data.PlayGame)
            return;
        string wBuildSeedData = string.Empty;
        wBuildSeedData = TMTools.GetStringWithSplitStr(":", GameEngine.Logic.Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(GameEngine.Network.TCPGameServerCmds.CMD_SPR_GET_WINGLINGYU_LIST, wBuildSeedData);
    }

    public static void CMD_SPR_GET_WINGLINGYU_LIST_DOWNMSG(GameEngine.Network.MUSocketConnectEventArgs e)
    {
        // The whole payload is deserialised. A null result returns before HideNetWaiting, so the
        // waiting indicator stays up.
        SCWingLingYuItemList w_Data = DataHelperEx.BytesToObject<SCWingLingYuItemList>(e.bytesData, 0, e.bytesData.Length);
        if (w_Data == null)
        {
            return;
        }
        // Cached before the panel check, so the red-point check sees fresh data even while the
        // panel is closed.
        LingyuServerData = w_Data;
        GameFramework.Logic.Super.HideNetWaiting();
        var curPanel = GameUIFrameLogic.GetInstance().GetUIInstanceByType(UIEngine.E_UIWindows_Type.E_UIWindow_LingYu) as LingYuUILogic;
        if (curPanel != null && curPanel.isOpen())
        {
            curPanel.InitData(w_Data);
        }

    }

    /// <summary>
    /// 发送灵羽升级
    /// </summary>
    public void CMD_SPR_WINGLINGYU_UPLEVEL_UPMSG(int nLingyuId, EUpgradeType eType)
    {
        if (!GameEngine.Logic.Global.Data.PlayGame)
            return;
        string wBuildSeedData = string.Empty;
        // Arguments are passed in the order role id, upgrade type as int, lingyu id.
        wBuildSeedData = TMTools.GetStringWithSplitStr(":", GameEngine.Logic.Global.Data.roleData.RoleID, (int)eType, nLingyuId);
        GameUIFrameLogic.GetInstance().SendMessage(GameEngine.Network.TCPGameServerCmds.CMD_SPR_WINGLINGYU_UPLEVEL, wBuildSeedData);
    }

    /// <summary>
    /// 灵羽升级结果
    /// </summary>
    /// <param name="e"></param>
    public static void CMD_SPR_WINGLINGYU_UPLEVEL_DOWNMSG(GameEngine.Network.MUSocketConnectEventArgs e)
    {
        SCWingLingYuLevel w_Data = DataHelperEx.BytesToObject<SCWingLingYuLevel>(e.bytesData, 0, e.bytesData.Length);
        if (w_Data == null)
        {
            UtilityFunctions.ShowErrorLog(Localization.Get("STR_FUWUQIFANHUISHU444"));
            return;
        }

        // ErrorCode 1 is treated as success, and only then is the cached level raised by one. The
        // panel still receives the reply for any other code.
        if (LingyuServerData != null && w_Data.ErrorCode == 1)
        {
            var wServerItem = LingyuServerData.lingyus.Find(P => P.ID == w_Data.LingYuID);
            if (wServerItem != null)
            {
                wServerItem.Level += 1;
            }
        }
        var curPanel = GameUIFrameLogic.GetInstance().GetUIInstanceByType(UIEngine.E_UIWindows_Type.E_UIWindow_LingYu) as LingYuUILogic;
        if (curPanel != null && curPanel.isOpen())
        {
            curPanel.UpgradeResultDownMsg(w_Data);
        }
    }

    /// <summary>
    /// 刷新当前选中灵羽的信息
    /// </summary>
    public void RefreshSelectedLingyuData()
    {
        // The level always rises by one, but the rows move only when a next row exists. At the
        // last table level LyLevel keeps counting while the rows stay the same.
        SelectedLingYuLocalData.LyLevel += 1;
        if (SelectedLingYuLocalData.LingyuNextLevelLocalData != null)
        {
            SelectedLingYuLocalData.LingyuLevelLocalData = SelectedLingYuLocalData.LingyuNextLevelLocalData;
            // The new next row is looked up at the new current row's Level plus one.
            SelectedLingYuLocalData.LingyuNextLevelLocalData = LingYuLevelDic.SingleOrDefault(P => P.Value.Type == SelectedLingYuLocalData.LingyuLocalData.ID && P.Value.Level == SelectedLingYuLocalData.LingyuLevelLocalData.Level + 1).Value;
        }
        // Levels changed, so the resonance tiers are derived again.
        DetectionGongming();
    }

    /// <summary>
    /// 设置选中灵羽的信息
    /// </summary>
    /// <param name="nLingYuId"></param>
    public bool SelectedLingYuItem(int nLingYuId)
    {
        // Stays null for an unknown id. Callers should check the return value, because
        // RefreshSelectedLingyuData uses SelectedLingYuLocalData without a null check.
        SelectedLingYuLocalData = LingYuDataList.Find(P => P.LingyuLocalData.ID == nLingYuId);
        if (SelectedLingYuLocalData != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 灵羽属性
    /// </summary>
    public void GetLevelProperties()
    {
        if (SelectedLingYuLocalData != null)
        {
            if (SelectedLingYuLocalData.LingyuLevelLocalData != null)
            {
                // Each dictionary is cleared only when its row exists, so at the last level
                // NextLevelPropertyDic keeps its earlier values.
                CurrentLevelPropertyDic.Clear();
                string strProperty = SelectedLingYuLocalData.LingyuLevelLocalData.Attr1;
                SetProperties(strProperty, CurrentLevelPropertyDic);
            }

            if (SelectedLingYuLocalData.LingyuNextLevelLocalData != null)
            {
                NextLevelPropertyDic.Clear();
                string strNextAttr = SelectedLingYuLocalData.LingyuNextLevelLocalData.Attr1;
                SetProperties(strNextAttr, NextLevelPropertyDic);
            }
        }
    }

    /// <summary>
    /// 判断是否有足够灵羽升级材料
    /// </summary>
    /// <param name="bInstead"></param>
    /// <param name="bShowMsgBox"></param>
    /// <returns></returns>
    public bool CheckWhetherHasEnoughMat(bool bInstead, bool bShowMsgBox = true, int nLingyuId = 0)
    {
        // An nLingyuId of 0 means the selected entry. Each '|'-separated part of the next row's
        // Item string is parsed by GoodsManager.Parse into an owned GCount and a NeedCount. The
        // result is true only if every part is covered, and false if there is no next row or the
        // Item string has no parts.
        bool bHasEnoughMat = false;
        LingYuLocalData tmpLocalData = LingYuDataList.Find(P => P.LingyuLocalData.ID == nLingyuId);
        if (nLingyuId == 0)
        {
            tmpLocalData = SelectedLingYuLocalData;
        }
        else
        {
            tmpLocalData = LingYuDataList.Find(P => P.LingyuLocalData.ID == nLingyuId);
        }
        if (tmpLocalData == null || tmpLocalData.LingyuNextLevelLocalData == null)
        {
            return false;
        }
        string[] wStrItems = tmpLocalData.LingyuNextLevelLocalData.Item.Split(new char[] { '|' },
            StringSplitOptions.RemoveEmptyEntries);
        // An explicit id also requires the entry to be unlocked; the selected-entry path does not
        // check this.
        if (nLingyuId != 0)
        {
            if (tmpLocalData.WhetherActived && tmpLocalData != null && tmpLocalData.LingyuNextLevelLocalData != null)
            {
                wStrItems = tmpLocalData.LingyuNextLevelLocalData.Item.Split(new char[] { '|' },
                    StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                return false;
            }
        }
        for (int i = 0; i < wStrItems.Length; i++)
        {
            Server.Data.GoodsData wGoodData = GoodsManager.Parse(wStrItems[i], true);

            if (wGoodData.GCount >= wGoodData.NeedCount)
            {
                bHasEnoughMat = true;
                continue;
            }
            else
            {
                // The first short material stops the loop. The guide window for that goods id
                // opens only when bInstead is false and bShowMsgBox is true.
                if (!bInstead)
                {
                    if (bShowMsgBox)
                    {
                        GameFramework.Logic.Super.ShowGuideWindow(wGoodData.GoodsID, null, string.Empty, string.Empty);
                    }
                }
                bHasEnoughMat = false;
                break;
            }
        }
        return bHasEnoughMat;
    }
    #endregion
    /// <summary>
    /// 释放资源
    /// </summary>
    public void Dispose()
    {
        // Nulling the static LingYuLevelDic affects every instance. Any later use of the nulled
        // instance fields throws NullReferenceException.
        LingYuDic = null;
        LingYuLevelDic = null;
        LingYuGongMingDic = null;
        LingYuDataList.Clear();
        LingYuDataList = null;
        SelectedLingYuLocalData = null;
        CurrentLevelPropertyDic.Clear();
        CurrentLevelPropertyDic = null;
        NextLevelPropertyDic.Clear();
        NextLevelPropertyDic = null;
    }

    #region 私有方法

    /// <summary>
    /// 灵羽红点
    /// </summary>
    public static void DetectionLingYuRedPoint()
    {
        // Sets tip item 21014 on if at least one entry with level above 0 has every next-level
        // material and enough Money1 for its Gold cost; otherwise it ends off. The first
        // qualifying entry turns the tip on and returns, and each failing entry turns it off on
        // the way.
        if (LingyuServerData == null || LingyuServerData.lingyus.Count == 0)
        {
            ActivityTipManager.SetActivityTipItemActive(21014, false);
            return;
        }

        var wTemp = LingyuServerData.lingyus.FindAll(P => P.Level > 0);
        if (wTemp.Count == 0)
        {
            ActivityTipManager.SetActivityTipItemActive(21014, false);
            return;
        }

        // Loads the level table itself, so the check also works before InitManager or after
        // Dispose.
        if (LingYuLevelDic == null || LingYuLevelDic.Count == 0)
        {
            LingYuLevelDic = ConfigVO<LingyulevelVO>.Instance.GetData();
        }
        for (int i = 0; i < LingyuServerData.lingyus.Count; i++)
        {
            if (LingyuServerData.lingyus[i].Level == 0)
            {
                ActivityTipManager.SetActivityTipItemActive(21014, false);
                continue;
            }
            // Example: entry A at level 0 turns the tip off and is skipped. Entry B at level 3
            // with every material and a Gold cost of 500 against Money1 of 800 turns it on and
            // returns.
            LingyulevelVO nextLevelVO = LingYuLevelDic.SingleOrDefault(P => P.Value.Type == LingyuServerData.lingyus[i].ID && P.Value.Level == LingyuServerData.lingyus[i].Level + 1).Value;
            if (nextLevelVO != null)
            {
                bool bHasItem = false;
                string[] wItems = nextLevelVO.Item.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < wItems.Length; j++)
                {
                    var mGoodsData = GoodsManager.Parse(wItems[j], true);
                    // bHasItem stays true only when every part passes; an empty Item string leaves
                    // it false.
                    if (mGoodsData.GCount < mGoodsData.NeedCount)
                    {
                        bHasItem = false;
                        ActivityTipManager.SetActivityTipItemActive(21014, false);
                        break;
                    }
                    else
                    {
                        bHasItem = true;
                    }
                }

                if (bHasItem)
                {
                    if (nextLevelVO.Gold > GameEngine.Logic.Global.Data.roleData.Money1)
                    {
                        ActivityTipManager.SetActivityTipItemActive(21014, false);
                    }
                    else
                    {
                        ActivityTipManager.SetActivityTipItemActive(21014, true);
                        return;
                    }
                }
            }
            else
            {
                ActivityTipManager.SetActivityTipItemActive(21014, false);
                continue;
            }
        }
    }

    /// <summary>
    /// 判断灵羽解锁
    /// </summary>
    /// <param name="vLocalData"></param>
    /// <returns></returns>
    private bool WhetherActivedLingYu(LingYuLocalData vLocalData)
    {
        // An entry unlocks when the current wing's ID is at least the base row's Level; wing ID 5
        // unlocks rows with Level up to 5. A missing wing leaves every entry locked.
        WingVO wWingVO = GetWingVO();
        if (wWingVO != null && wWingVO.ID >= vLocalData.LingyuLocalData.Level)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 灵羽共鸣检测
    /// </summary>
    public void DetectionGongming()
    {
        int wLayerLevel = 0;
        List<LingYuLocalData> wTempList = LingYuDataList;
        int wHasActiveNum = wTempList.FindAll(P => P.WhetherActived == true).Count;
        // Tier key 1 must exist. Its Number is compared with the count of unlocked entries,
        // whatever their level, and below it the layer is 0.
        if (wHasActiveNum < LingYuGongMingDic[1].Number)
        {
            wLayerLevel = 0;
            SetGongMingLocalDataValue(wLayerLevel, wLayerLevel + 1);
        }
        else
        {
            foreach (var vGongmingItem in LingYuGongMingDic)
            {
                // Tiers are walked in the dictionary's enumeration order. A tier is reached when
                // the number of entries with LyLevel at or above its Level meets its Number, and
                // the first tier not reached sets the layer to its ID minus 1. Example: tier 1
                // (Level 2, Number 3) and tier 2 (Level 5, Number 3) with levels 6, 5, 2 and 1
                // give counts 3 and 2, so the layer is 1.
                int wNeedNum = LingYuDataList.FindAll(P => P.LyLevel >= vGongmingItem.Value.Level).Count;
                if (wNeedNum < vGongmingItem.Value.Number)
                {
                    wLayerLevel = vGongmingItem.Value.ID - 1;
                    break;
                }
                else
                {
                    wLayerLevel = vGongmingItem.Value.ID;
                }
            }

            // This runs before SetGongMingLocalDataValue overwrites the stored next tier. A match
            // therefore means that tier was just reached, and the panel shows its tip.
            if (LingyuGongMingLocalData.NextGongmingLocalData != null && wLayerLevel == LingyuGongMingLocalData.NextGongmingLocalData.ID)
            {
                var curPanel = GameUIFrameLogic.GetInstance().GetUIInstanceByType(UIEngine.E_UIWindows_Type.E_UIWindow_LingYu) as LingYuUILogic;
                if (curPanel != null)
                {
                    curPanel.ShowGongMingLabelTip();
                }
            }
            SetGongMingLocalDataValue(wLayerLevel, wLayerLevel+1);
        }
    }

    /// <summary>
    /// 设置共鸣值
    /// </summary>
    private void SetGongMingLocalDataValue(int nCurrentLevel, int nNextLevel)
    {
        LingyugongmingVO currentGongming = null;
        // A layer with no row, such as 0, leaves the current tier null, inactive and with a count
        // of 0.
        if (LingYuGongMingDic.ContainsKey(nCurrentLevel))
        {
            currentGongming = LingYuGongMingDic[nCurrentLevel];
        }

        LingyuGongMingLocalData.CurrentGongmingLocalData = currentGongming;
        LingyuGongMingLocalData.CurrentWhetherActive = currentGongming != null ? true : false;
        LingyuGongMingLocalData.CurrentActiveCount = (currentGongming != null) ? LingYuDataList.FindAll(P => P.LyLevel >= LingYuGongMingDic[nCurrentLevel].Level).Count : 0;
        if (LingYuGongMingDic.ContainsKey(nNextLevel))
        {
            LingyuGongMingLocalData.NextGongmingLocalData = LingYuGongMingDic[nNextLevel];
            LingyuGongMingLocalData.NextActiveCount = LingYuDataList.FindAll(P => P.LyLevel >= LingYuGongMingDic[nNextLevel].Level).Count;
        }
        else
        {
            LingyuGongMingLocalData.NextGongmingLocalData = null;
            LingyuGongMingLocalData.NextActiveCount = 0;
        }
        // Set to false on every call.
        LingyuGongMingLocalData.NextWhetherActive = false;
    }
    /// <summary>
    /// 灵羽属性
    /// </summary>
    private void SetProperties(string strProperty, DictionaryView<int, int> dicProperty)
    {
        // Attr1 holds "type,value" pairs separated by '|'; "1,100|3,20" yields {1:100, 3:20}. A
        // part without exactly two fields is skipped, a number that fails to parse becomes 0, and
        // a repeated type keeps its last value. The dictionary is not cleared here; the caller
        // clears it.
        var strAttrs = strProperty.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < strAttrs.Length; i++)
        {
            int nType = 0;
            int nValue = 0;
            var strAtr = strAttrs[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (strAtr.Length == 2)
            {
                Int32.TryParse(strAtr[0], out nType);
                Int32.TryParse(strAtr[1], out nValue);
                if (dicProperty.ContainsKey(nType))
                {
                    dicProperty[nType] = nValue;
                }
                else
                {
                    dicProperty.Add(nType, nValue);
                }
            }
        }
    }

    /// <summary>
    /// 灵羽表初始化
    /// </summary>
    private void InitLingyuLocalDataDic()
    {
        // Each table is loaded once and reused, and reloaded only when Dispose has nulled it or it
        // is empty.
        if (LingYuDic == null || LingYuDic.Count == 0)
        {
            LingYuDic = ConfigVO<LingyuVO>.Instance.GetData();
        }
        if (LingYuLevelDic == null || LingYuLevelDic.Count == 0)
        {
            LingYuLevelDic = ConfigVO<LingyulevelVO>.Instance.GetData();
        }
        if (LingYuGongMingDic == null || LingYuGongMingDic.Count == 0)
        {
            LingYuGongMingDic = ConfigVO<LingyugongmingVO>.Instance.GetData();
        }
    }
    #endregion
}
