/*
 * Holds one dungeon configuration row read from XML attributes and provides static lookups over
 * the whole ConfigVO<FuBenVO> table. Each lookup is a linear scan of the table. Lookups match on
 * map code, ID range, usage type, tab, ID or TimesID, and return a single row, a new list, or null
 * or 0 when nothing matches. GetFuBenInfo checks the player's rebirth count and level against each
 * row of a tab and picks the first row that fits. It then asks the server for that dungeon's
 * progress, or, when cached FuBenData exists, stores it in Global.Data.ExpFuBenInfo and refreshes
 * the task box.
 */
using System;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

/// <summary>
/// 副本
/// </summary>
public class FuBenVO : TableVO {
    public FuBenVO() {

    }
    /// <summary>
    /// Another name for FuBenLevel; both read the same field, so changing FuBenLevel changes this
    /// value too.
    /// </summary>
    public int DifficultyType {
        get {
            return FuBenLevel;
        }
    }

    /// <summary>
    /// 进入次数
    /// </summary>
    public int EnterTime {
        // Same table value that GetFuBenMaxNumOfDay returns; it is a configured limit, not a count
        // kept per player.
        get {
            return EnterNumber;
        }
    }

    public override void CopyFrom(XElement xml) {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TabID", ref TabID);
        xml.ParseStr("CopyName", ref CopyName);
        xml.ParseInt("UpCopyID", ref UpCopyID);
        xml.ParseInt("DownCopyID", ref DownCopyID);
        xml.ParseInt("MapCode", ref MapCode);
        xml.ParseInt("MinZhuanSheng", ref MinZhuanSheng);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MaxZhuanSheng", ref MaxZhuanSheng);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseInt("VIPLevel", ref VIPLevel);
        xml.ParseInt("Display", ref Display);
        xml.ParseInt("CopyType", ref CopyType);
        xml.ParseInt("FinishNumber", ref FinishNumber);
        xml.ParseInt("EnterNumber", ref EnterNumber);
        xml.ParseInt("WeekEnterNumber", ref WeekEnterNumber);
        xml.ParseInt("EnterGoods", ref EnterGoods);
        xml.ParseInt("GoodsNumber", ref GoodsNumber);
        xml.ParseInt("NeedYuanBao", ref NeedYuanBao);
        xml.ParseStr("RewardGoods", ref RewardGoods);
        xml.ParseInt("ZhanLi", ref ZhanLi);
        xml.ParseStr("Preview2", ref Preview2);
        xml.ParseInt("BossID", ref BossID);
        xml.ParseInt("FuBenUse", ref FuBenUse);
        xml.ParseInt("FuBenLevel", ref FuBenLevel);
        xml.ParseInt("FinishCG", ref FinishCG);
        xml.ParseInt("Remind", ref Remind);
        xml.ParseInt("Recommend", ref Recommend);
        xml.ParseInt("TimesID", ref TimesID);
        xml.ParseInt("TaskID", ref TaskID);
        xml.ParseStr("Describe", ref Describe);
    }

    /// <summary>
    /// 获取副本一天最大进入次数
    /// </summary>
    /// <param name="maxFinishNum"></param>
    /// <returns></returns>
    public int GetFuBenMaxNumOfDay(out int maxFinishNum) {
        // The daily finish limit goes out through the parameter and the daily enter limit is the
        // return value, both copied from this row.
        maxFinishNum = this.FinishNumber;
        return this.EnterNumber;
    }

    public static int GetFuBenIdByMapCode(int mapCode) {
        int fuBenId = 0;
        // A result of 0 means no row has that map code.
        FuBenVO fuBenVO = GetFuBenVOByMapCode(mapCode);
        if (null != fuBenVO) {
            fuBenId = fuBenVO.ID;
        }
        return fuBenId;
    }

    public static FuBenVO GetFuBenVOByMapCode(int mapCode) {
        FuBenVO fuBenVO = null;
        // Stops at the first row whose MapCode matches, so when several rows share a map code the
        // row returned depends on the table's enumeration order.
        foreach (var item in ConfigVO<FuBenVO>.Instance.GetData()) {
            if (item.Value.MapCode == mapCode) {
                fuBenVO = item.Value;
                break;
            }
        }
        return fuBenVO;
    }

    public static ListView<FuBenVO> GetFuBenVOLstByID(int startID, int endID) {
        ListView<FuBenVO> lst = new ListView<FuBenVO>();
        foreach (var item in ConfigVO<FuBenVO>.Instance.GetData()) {
            int id = item.Value.ID;

            // Both bounds are inclusive: startID 10 and endID 12 keep IDs 10, 11 and 12, and a
            // startID above endID gives an empty list. Rows come in enumeration order, not sorted
            // by ID.
            if (id >= startID && id <= endID) {
                // Inserting at lst.Count appends to the end, the same as Add.
                lst.Insert(lst.Count, item.Value);
            }
        }

        return lst;
    }

    /// <summary>
    /// A new list is built on every call, and an unmatched value gives an empty list rather than
    /// null.
    /// </summary>
    public static ListView<FuBenVO> GetFuBenVOLstByFuBenUse(int fuBenUse) {
        ListView<FuBenVO> lst = new ListView<FuBenVO>();
        foreach (var item in ConfigVO<FuBenVO>.Instance.GetData()) {
            if (item.Value.FuBenUse == fuBenUse) {
                lst.Add(item.Value);
            }
        }
        return lst;
    }

    public static ListView<FuBenVO> GetFuBenVOLstByTabID(int TabID) {
        ListView<FuBenVO> lst = new ListView<FuBenVO>();
        foreach (var item in ConfigVO<FuBenVO>.Instance.GetData()) {
            if (item.Value.TabID == TabID) {
                lst.Add(item.Value);
            }
        }
        return lst;
    }

    public static FuBenVO GetFuBenVOById(int id) {
        FuBenVO fuBenVO = null;
        // The loop has no break, so with duplicate IDs the last matching row in enumeration order
        // is returned; it returns null when no row matches.
        foreach (var item in ConfigVO<FuBenVO>.Instance.GetData()) {
            if (item.Value.ID == id) {
                fuBenVO = item.Value;
            }
        }
        return fuBenVO;
    }

    /// <summary>
    /// 是否为当前经验副本地图
    /// </summary>
    /// <returns></returns>
    public bool IsCurrExpFuben() {
        // True only when this row's TabID is exactly 500.
        return this.TabID == 500;
    }


    /// <summary>
    /// 获取副本信息
    /// </summary>
    /// <param name="fubenType">副本类型</param>
    public static void GetFuBenInfo(AldaRix.GameFramework.Logic.RiChangFuBenTypes fubenType) {


        // Only rows of the requested tab are considered, and at most one of them is handled before
        // the loop ends.
        foreach (var item in ConfigVO<FuBenVO>.Instance.GetData()) {
            if (item.Value.TabID != (int)fubenType) continue;

            int min_level = item.Value.MinLevel;
            int max_level = item.Value.MaxLevel;
            int min_zs = item.Value.MinZhuanSheng;
            int max_zs = item.Value.MaxZhuanSheng;

            // Rebirth count and level are folded into one number, rebirth*100+level, so the range
            // check is a single comparison. For example, min 1 rebirth and level 50 gives 150, max
            // 3 rebirth and level 0 gives 300, and a player at 2 rebirths and level 10 gives 210,
            // which falls inside.
            int value2 = min_zs * 100 + min_level;//最小值
            int value1 = max_zs * 100 + max_level;//最大值
            int value3 = Global.Data.roleData.ChangeLifeCount * 100 + Global.Data.roleData.Level;//当前值

            // A row with MaxZhuanSheng and MaxLevel both 0 gives value1 0 and accepts any player.
            // Any other row skips players outside the range from value2 to value1.
            int id; int map_code;

            //如果有副本等级限制
            if (value1 != 0) {
                if (value3 >= value2 && value3 <= value1) {
                    id = item.Value.ID;
                    map_code = item.Value.MapCode;
                }
                else
                    continue;
            }
            else {
                id = item.Value.ID;
                map_code = item.Value.MapCode;
            }

            // Cached progress for the chosen ID decides the branch. Without cached data, the
            // server is queried with the map code and ID. With cached data, ExpFuBenInfo is built
            // from the role ID, the enter and finish counts, the dungeon ID and the tab as type.
            FuBenData fudata = Global.GetFuBenData(id);

            //不存在副本数据信息则查询
            if (null == fudata) {
                GameInstance.Game.SpriteQureyFuBenInfo(map_code, id);
            }
            else {

                if (null != Global.Data) {
                    Global.Data.ExpFuBenInfo = new FuBenInfoData(Global.Data.roleData.RoleID, fudata.EnterNum, fudata.FinishNum, id, (int)fubenType);
                }

                // This refresh runs only in the cached-data branch, after ExpFuBenInfo has been
                // replaced.
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.RefreshTasks(-1, -1);
            }
            // Reached for the first eligible row whether its data was cached or queried, so later
            // rows of the tab are never looked at.
            break;
        }

    }

    /// <summary>
    /// 通过timesid获取副本
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns></returns>
    public static FuBenVO GetFubenVOByTimeID(int timeID) {
        // Returns the first row in enumeration order whose TimesID matches, or null.
        var its = ConfigVO<FuBenVO>.Instance.GetData();
        foreach (var item in its) {
            if (item.Value.TimesID == timeID)
                return item.Value;
        }
        return null;
    }

    /// <summary>
    /// TabID groups rows; GetFuBenVOLstByTabID and GetFuBenInfo compare against it, and
    /// GetFuBenInfo casts the requested type to int first.
    /// </summary>
    public int TabID; /** 选项卡ID */
    public string CopyName; /** 副本名称 */
    public int UpCopyID; /** 上一个副本 */
    public int DownCopyID; /** 下一个副本 */
    /// <summary>
    /// MapCode is the key for the map-code lookups and is the value passed to SpriteQureyFuBenInfo.
    /// </summary>
    public int MapCode; /** 地图编码 */
    /// <summary>
    /// The Min and Max rebirth and level columns make up the range that GetFuBenInfo checks.
    /// </summary>
    public int MinZhuanSheng; /** 最小转生 */
    public int MinLevel; /** 最小等级 */
    public int MaxZhuanSheng; /** 最大转生 */
    public int MaxLevel; /** 最大等级 */
    public int VIPLevel; /** VIP等级限制 */
    public int Display; /** 状态标记 */
    public int CopyType; /** 地图类型 */
    public int EnterNumber; /** 进入次数 */
    public int FinishNumber; //完成次数
    public int WeekEnterNumber; /** 周进入次数 */
    public int EnterGoods; /** 进入需求物品ID */
    public int GoodsNumber; /** 所需物品数量 */
    public int NeedYuanBao; /** 进入花费元宝 */
    public string RewardGoods; /** 奖励物品 */
    public int ZhanLi; /** 建议战力 */
    public string Preview2;//副本预览2
    public int BossID; /** 副本boss*/
    public int FuBenUse; /** 副本使用类型 */
    public int FuBenLevel; /** 副本难度类型 */
    public int Remind; /** 提示 */
    public int FinishCG; /** 副本通关CG */
    public int Recommend; /** 推荐 */
    /// <summary>
    /// TimesID is the key that GetFubenVOByTimeID matches on.
    /// </summary>
    public int TimesID;//活动ID
    public int TaskID;//任务ID
    public string Describe; /** 描述 */
}
