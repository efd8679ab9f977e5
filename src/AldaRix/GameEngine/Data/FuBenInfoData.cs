/*
 * Holds plain records about dungeon instances, and a static lookup that reads one map's minimum
 * sweep time from the FubenMapVO config table. FuBenInfoData holds a role's enter count and finish
 * count for one copy id and copy type. GetFuBenMapDict returns the MinSaoDangTime of the config
 * row for a map code.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using Server.Data;

namespace AldaRix.GameEngine.Data
{
    //副本进入信息
    public class FuBenInfoData
    {
        //角色ID
        public int RoleId;
        //进入次数
        public int EnterNum;
        //完成次数
        public int FinishNum;
        //副本ID
        public int CopyId;
        //副本类型  
        public int CopyType;
        //构造
        public FuBenInfoData(int roleId, int enterNum, int finishNum, int copyId, int copyType)
        {
            this.RoleId = roleId;
            this.EnterNum = enterNum;
            this.FinishNum = finishNum;
            this.CopyId = copyId;
            this.CopyType = copyType;
        }
    }
    //副本地图信息
    public class FuBenMap
    {
        //地图编号
        private int MapCode;
        //副本编号
        private int CopyID;
        //副本时间
        private int MaxTime;
        //最小扫荡时间
        private int MinSaoDangTime;
        //金币奖励
        private int Moneyaward;
        //经验奖励
        private int Experienceaward;
        //物品ID列表	
        private string GoodsIDs;
    }

    public static class ConfigMagager
    {
        public static int GetFuBenMapDict(int mapCode)
        {
            // The map code is the config key, so a code with no row falls through to the zero
            // result below.
            FubenMapVO currFuBenMap = ConfigVO<FubenMapVO>.Instance.GetData(mapCode);
            // A missing row gives 0 instead of an exception, so a caller cannot tell an absent map
            // from one configured with zero.
            if (currFuBenMap == null) return 0;
            return (int)currFuBenMap.MinSaoDangTime;
        }
    }

}
