/*
 * Static holder for shared game data. FumoData maps an int key to goods and money costs plus a
 * list of max values. GetGemLevelItem reads gem level config.
 */
using System.Collections.Generic;

using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

public static class DataManager
{
    public class FumoStruct
    {
        public int NeedGoodsId;
        public int NeedGoodsCount;

        public long MoneyJinBi;
        public int MoneyZuanShi;

        public List<int> FomoMaxValue = new List<int>(8);
    }

    public static Dictionary<int,FumoStruct> FumoData = new Dictionary<int,FumoStruct>();

    //最大的强化石等级(对应配置)
    public static int Max_Stone_Level = 10;
    
    /// <summary>
    /// Reads the config named "gemlevel_" plus job, e.g. job 2 gives "gemlevel_2". The row key is
    /// type + 1, so type 0 reads row 1. Returns null when the row is missing.
    /// </summary>
    public static GemLevelItem GetGemLevelItem(int job,int type,int level)
    {
        GemLevelVO vo = ConfigVO<GemLevelVO>.GetInstance(string.Format("gemlevel_{0}", job)).GetData((type + 1));
        if (vo == null) return null;
        GemLevelItem gemItem = vo.GetItem(level);
        return gemItem;
    }
}
