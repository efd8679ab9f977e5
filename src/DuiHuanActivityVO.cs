/*
 * Maps activity rows from XML and keeps static caches that answer two item questions.
 * IsHappyDayItem checks an item against the ConsumeGoods of all configured rows. CanDuiHuan checks
 * it against the CostGoods of server data installed by AddData, and also requires the window from
 * the HiActivityTime system parameter to be open. Each cache is a list of distinct item keys built
 * lazily on first use; only the CanDuiHuan cache is reset, when AddData replaces ServerData.
 * GetListByGoods3 picks the Goods3 entry that matches the current role's occupation.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Server.Data;
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;

public class DuiHuanActivityVO : TableVO
{
    public int AcitvityID;
    public string Goods;
    public string Goods2;
    public string Goods3;
    public string ConsumeGoods;
    public int Quantityl;
    public int DaliyRefresh;

    public DuiHuanActivityVO()
    {
    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("AcitvityID", ref this.AcitvityID);
        xml.ParseInt("Quantityl", ref this.Quantityl);
        xml.ParseInt("DaliyRefresh", ref this.DaliyRefresh);
        xml.ParseStr("Goods", ref this.Goods);
        xml.ParseStr("Goods2", ref this.Goods2);
        xml.ParseStr("Goods3", ref this.Goods3);
        xml.ParseStr("ConsumeGoods", ref this.ConsumeGoods);
    }

    /// <summary>
    /// Compared with the server start time on each IsOpenActivity read; a difference triggers
    /// re-evaluation of the window.
    /// </summary>
    private static DateTime openServerTime;
    /// <summary>
    /// Distinct keys from all rows' ConsumeGoods; null means not built yet.
    /// </summary>
    private static List<int> consumeGoodsList = null;
    /// <summary>
    /// Distinct keys from ServerData CostGoods; null means not built, and AddData sets it back to
    /// null.
    /// </summary>
    private static List<int> duiHuanGoodsList = null;
    /// <summary>
    /// The last evaluated window state: 1 open, 0 closed, -1 never evaluated; anything but 1 reads
    /// as closed.
    /// </summary>
    private static int openActivity = -1;

    private static bool IsOpenActivity
    {
        get
        {
            if (openServerTime != Global.GetServerStartTime())
            {
                var m_systemParamsOpenRE = ConfigSystemParam.GetSystemParamByName("HiActivityTime", true);
                if (!string.IsNullOrEmpty(m_systemParamsOpenRE))
                {
                    // The parameter is "mode,a,b": mode 1 treats a and b as day offsets from
                    // server start, and mode 2 treats them as absolute times for DateTime.Parse.
                    string[] dateStr = m_systemParamsOpenRE.Split(',');
                    if (dateStr != null)
                    {
                        // Other modes, or a value without exactly three parts, leave openActivity
                        // as it was, so the previous result (or -1, closed) stands.
                        if (int.Parse(dateStr[0]) == 1)
                        {
                            if (dateStr.Length == 3)
                            {
                                int startDay = int.Parse(dateStr[1]);
                                int endDay = int.Parse(dateStr[2]);
                                //开服时间绝对时间+（配置天数）
                                var starActDT = Global.GetServerStartTime();
                                // Offsets keep the start time of day: with start day D at 10:00
                                // and "1,3,10", the window runs from D+3 10:00 to D+10 10:00, with
                                // both ends included.
                                starActDT = starActDT.AddDays(startDay);
                                var endActDT = Global.GetServerStartTime();
                                endActDT = endActDT.AddDays(endDay);
                                if (DateTime.Compare(Global.GetCorrectDateTime(), starActDT) >= 0 && DateTime.Compare(Global.GetCorrectDateTime(), endActDT) <= 0)
                                {
                                    openActivity = 1;
                                }
                                else
                                {
                                    openActivity = 0;
                                }
                            }
                        }
                        else if (Global.SafeConvertToInt32(dateStr[0]) == 2)
                        {
                            //时间模式
                            if (dateStr != null && dateStr.Length == 3)
                            {
                                var startAT = DateTime.Parse(dateStr[1]);
                                var endAt = DateTime.Parse(dateStr[2]);
                                if (DateTime.Compare(Global.GetCorrectDateTime(), startAT) >= 0 && DateTime.Compare(Global.GetCorrectDateTime(), endAt) <= 0)
                                {
                                    openActivity = 1;
                                }
                                else
                                {
                                    openActivity = 0;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A missing or empty parameter closes the activity.
                    openActivity = 0;
                }
            }
            return openActivity == 1 ? true : false;
        }
    }

    /// <summary>
    /// Builds the cache once from every row's ConsumeGoods. CanDuiHuan keeps a separate cache.
    /// </summary>
    public static bool IsHappyDayItem(int goodsId)
    {
        // Built once; if the table is empty at the first call, the list stays empty, since nothing
        // here sets consumeGoodsList back to null.
        if (consumeGoodsList == null)
        { 
            consumeGoodsList = new List<int>();
            ListView<DuiHuanActivityVO> list = ConfigVO<DuiHuanActivityVO>.Instance.GetDataList();
            if (list != null && list.Count > 0)
            {
                var e = list.GetEnumerator();
                while (e.MoveNext())
                {
                    var item = e.Current;
                    string consumeStr = item.ConsumeGoods;
                    if (!string.IsNullOrEmpty(consumeStr))
                    {
                        // Only the dictionary keys are collected, and Contains skips keys already
                        // seen, so an item listed by several rows appears once.
                        Dictionary<int, int> consumeDic = UIHelper.GetSplitDic(consumeStr, '|', ',');
                        if (consumeDic != null && consumeDic.Count > 0)
                        {
                            var e2 = consumeDic.GetEnumerator();
                            while (e2.MoveNext())
                            {
                                if (!consumeGoodsList.Contains(e2.Current.Key))
                                {
                                    consumeGoodsList.Add(e2.Current.Key);
                                }
                            }
                        }
                    }
                }
            }
        }
        if (consumeGoodsList.Contains(goodsId))
        {
            return true;
        }
        return false;
    }

    public List<GoodsData> GetListByGoods3()
    {
        List<GoodsData> list = new List<GoodsData>();
        if (!string.IsNullOrEmpty(Goods3))
        {
            // Entries are indexed by occupation: with Goods3 "a|b|c" and Occupation 2, only "c" is
            // turned into goods data; a missing role, or an occupation past the last entry, gives
            // an empty list.
            string[] goodsSplit = Goods3.Split('|');
            if (goodsSplit != null && goodsSplit.Length > 0)
            {
                for (int i = 0; i < goodsSplit.Length; ++i)
                {
                    if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Occupation == i)
                    {
                        string value = goodsSplit[i];
                        if (value != null)
                        {
                            // Entries that GetDummyGoodsData cannot turn into goods (a null
                            // result) are skipped.
                            GoodsData goodsdata = GoodsManager.GetDummyGoodsData(value);
                            if (goodsdata != null)
                            {
                                list.Add(goodsdata);
                            }
                        }
                    }
                }
            }
        }
        return list;
    }
    /// <summary>
    /// Fills its own cache from ServerData CostGoods if it is still empty. Whenever the activity
    /// is closed, the result is false regardless of the item.
    /// </summary>
    public static bool CanDuiHuan(int goodsId)
    {
        if (duiHuanGoodsList == null)
        {
            duiHuanGoodsList = new List<int>();
            // Built before the window check, so the cache is filled even while the activity is
            // closed.
            if (ServerData != null && ServerData.Count > 0)
            {
                var e = ServerData.GetEnumerator();
                while (e.MoveNext())
                {
                    string consumeStr = e.Current.Value.CostGoods;
                    if (!string.IsNullOrEmpty(consumeStr))
                    {
                        Dictionary<int, int> consumeDic = UIHelper.GetSplitDic(consumeStr, '|', ',');
                        if (consumeDic != null && consumeDic.Count > 0)
                        {
                            var e2 = consumeDic.GetEnumerator();
                            while (e2.MoveNext())
                            {
                                if (!duiHuanGoodsList.Contains(e2.Current.Key))
                                {
                                    duiHuanGoodsList.Add(e2.Current.Key);
                                }
                            }
                        }
                    }
                }
            }
        }
        if (!IsOpenActivity)
        {
            return false;
        }
        if (duiHuanGoodsList.Contains(goodsId))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Replaced as a whole by AddData. The exchange cache is rebuilt after this is replaced.
    /// </summary>
    public static Dictionary<int, ClientConfigExchangeItem> ServerData = new Dictionary<int, ClientConfigExchangeItem>();
    /// <summary>
    /// 添加数据
    /// </summary>
    public static void AddData(Dictionary<int, ClientConfigExchangeItem> dic)
    {
        // A null dictionary is ignored, keeping the old ServerData and its cache; otherwise the
        // dictionary replaces the old one by reference and is not merged with it.
        if(dic != null)
        {
            ServerData = dic;
            duiHuanGoodsList = null;
        }
    }
}
