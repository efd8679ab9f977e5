/*
 * Holds one exchange-table row loaded from XML and decides whether a goods id counts as exchange
 * material. CopyFrom fills the fields from the row's attributes. IsHappyDayItem and CanDuiHuan
 * both build the static consumeGoodsList on first use, from the ConsumeGoods column of every
 * loaded row. CanDuiHuan also requires the activity window that IsOpenActivity works out from the
 * "QiJiZhiLvTime" system parameter and stores in openActivity. GetListByGoods3 turns the Goods3
 * entry for the current role's occupation into display goods data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Data;
using Server.Tools;
using UnityEngine;
using AldaRix.Common;
using Mellalia.Xml;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;

public class DuiHuanTravelVO:TableVO
{
    public int AcitvityID;
    public string Goods;
    public string Goods2;
    public string Goods3;
    public string ConsumeGoods;
    public int Quantityl;
    public int DaliyRefresh;

    /// <summary>
    /// Shared by every instance and by both static checks; null means not built yet. Both methods
    /// rebuild it only while it is null.
    /// </summary>
    private static List<int> consumeGoodsList = null;
    private static DateTime openServerTime;
    /// <summary>
    /// Tri-state result of IsOpenActivity: -1 not computed, 0 closed, 1 open. Only 1 reads as open.
    /// </summary>
    private static int openActivity = -1;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("AcitvityID", ref AcitvityID);
        xml.ParseInt("Quantityl", ref Quantityl);
        xml.ParseInt("DaliyRefresh", ref DaliyRefresh);
        xml.ParseStr("Goods", ref Goods);
        xml.ParseStr("Goods2", ref Goods2);
        xml.ParseStr("Goods3", ref Goods3);
        xml.ParseStr("ConsumeGoods", ref ConsumeGoods);
    }

    private static bool IsOpenActivity
    {
        get
        {
            // The parameter is re-evaluated only when openServerTime differs from the server start
            // time; otherwise the stored openActivity is returned as is.
            if (openServerTime != Global.GetServerStartTime())
            {
                // The first comma field picks the mode. Mode 1 is "1,startDays,endDays", day
                // offsets from server start. Mode 2 is "2,start,end", two date-time strings. For
                // example, "1,3,10" opens from start+3 days to start+10 days, keeping the server
                // start's time of day.
                string sysParams = ConfigSystemParam.GetSystemParamByName("QiJiZhiLvTime", true);
                if (!string.IsNullOrEmpty(sysParams))
                {
                    string[] arrSysParams = sysParams.Split(',');

                    if(arrSysParams != null)
                    {
                        // int.Parse throws on a non-numeric first field.
                        if (int.Parse(arrSysParams[0]) == 1)
                        {
                            // A mode-1 value without exactly three fields leaves openActivity at
                            // its previous value, which is -1 (closed) on first use.
                            if (arrSysParams.Length == 3)
                            {
                                int starDays = int.Parse(arrSysParams[1]);
                                int endDays = int.Parse(arrSysParams[2]);

                                var startDate = Global.GetServerStartTime();
                                startDate = startDate.AddDays(starDays);

                                var endDate = Global.GetServerStartTime();
                                endDate = endDate.AddDays(endDays);

                                // Both bounds are inclusive, so the exact start and end instants
                                // count as open.
                                if (DateTime.Compare(Global.GetCorrectDateTime(), startDate) >= 0
                                    && DateTime.Compare(Global.GetCorrectDateTime(), endDate) <= 0)
                                {
                                    openActivity = 1;
                                }
                                else
                                {
                                    openActivity = 0;
                                }
                            }
                        }
                        else if (Global.SafeConvertToInt32(arrSysParams[0]) == 2)
                        {
                            if (arrSysParams != null && arrSysParams.Length == 3)
                            {
                                // DateTime.Parse throws if either bound cannot be parsed.
                                DateTime startTime = DateTime.Parse(arrSysParams[1]);
                                DateTime endTime = DateTime.Parse(arrSysParams[2]);
                                if (DateTime.Compare(Global.GetCorrectDateTime(), startTime) >= 0
                                    && DateTime.Compare(Global.GetCorrectDateTime(), endTime) <= 0)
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

            // Any value other than 1, including the initial -1, is reported as closed.
            return openActivity == 1? true:false;
        }
    }

    /// <summary>
    /// Returns true when goodsId appears as a key in any row's ConsumeGoods. The activity window is
    /// not checked here.
    /// </summary>
    public static bool IsHappyDayItem(int goodsId)
    {
        if(null == consumeGoodsList)
        {
            consumeGoodsList = new List<int>();

            ListView<DuiHuanTravelVO> tmpList = ConfigVO<DuiHuanTravelVO>.Instance.GetDataList();
            if(null != tmpList && tmpList.Count > 0)
            {
                var tmpListEnumerator = tmpList.GetEnumerator();
                while(tmpListEnumerator.MoveNext())
                {
                    string consumDes = tmpListEnumerator.Current.ConsumeGoods;
                    if (!string.IsNullOrEmpty(consumDes))
                    {
                        // The entries are split with '|' and ','. Only the resulting dictionary
                        // keys are collected; the values are ignored.
                        Dictionary<int, int> tmpDic = UIHelper.GetSplitDic(consumDes, '|', ',');
                        
                        if(null != tmpDic && tmpDic.Count > 0)
                        {
                            var dicEnumerator = tmpDic.GetEnumerator();
                            while (dicEnumerator.MoveNext())
                            {
                                // The Contains check keeps the list free of duplicates when
                                // several rows consume the same goods id. Each check is a linear
                                // scan.
                                if(!consumeGoodsList.Contains(dicEnumerator.Current.Key))
                                {
                                    consumeGoodsList.Add(dicEnumerator.Current.Key);    
                                }
                            }
                        }
                    }
                }
            }
        }

        if(consumeGoodsList.Contains(goodsId))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Goods3 is a '|'-separated list indexed by occupation, and only the entry at the role's
    /// Occupation index is used. For example, "a|b|c" with Occupation 1 uses "b". The result holds
    /// at most one item. It is empty when Goods3 is empty, the role data is missing or the
    /// occupation is out of range.
    /// </summary>
    public List<GoodsData> GetListByGoods3()
    {
        List<GoodsData> listGoodsData = new List<GoodsData>();

        if (!string.IsNullOrEmpty(this.Goods3))
        {
            string[] goodsArray = Goods3.Split('|');

            if (null != goodsArray && goodsArray.Length > 0)
            {
                for (int i = 0; i < goodsArray.Length; i++)
                {
                    if(null != Global.Data 
                        && null != Global.Data.roleData 
                        && Global.Data.roleData.Occupation == i)
                    {
                        string strGoods = goodsArray[i];
                        if (null != strGoods)
                        {
                            // Entries for which GetDummyGoodsData returns null are skipped rather
                            // than added.
                            GoodsData goodsData = GoodsManager.GetDummyGoodsData(strGoods);
                            if (null != goodsData)
                            {
                                listGoodsData.Add(goodsData);
                            }
                        }
                    }
                }
            }
        }

        return listGoodsData;
    }

    /// <summary>
    /// Same list building as IsHappyDayItem, followed by the activity-window check. A listed goods
    /// id returns false while the window is closed.
    /// </summary>
    public static bool CanDuiHuan(int goodsId)
    {
        if (null == consumeGoodsList)
        {
            consumeGoodsList = new List<int>();

            ListView<DuiHuanTravelVO> tmpList = ConfigVO<DuiHuanTravelVO>.Instance.GetDataList();
            if (null != tmpList && tmpList.Count > 0)
            {
                var tmpListEnumerator = tmpList.GetEnumerator();
                while (tmpListEnumerator.MoveNext())
                {
                    string consumDes = tmpListEnumerator.Current.ConsumeGoods;
                    if (!string.IsNullOrEmpty(consumDes))
                    {
                        Dictionary<int, int> tmpDic = UIHelper.GetSplitDic(consumDes, '|', ',');
                        if (null != tmpDic && tmpDic.Count > 0)
                        {
                            var dicEnumerator = tmpDic.GetEnumerator();
                            while (dicEnumerator.MoveNext())
                            {
                                if (!consumeGoodsList.Contains(dicEnumerator.Current.Key))
                                {
                                    consumeGoodsList.Add(dicEnumerator.Current.Key);
                                }
                            }
                        }
                    }
                }
            }
        }

        // The window is checked after the list is built, so the list is ready even on calls made
        // while closed.
        if(!IsOpenActivity)
        {
            return false;
        }

        if (consumeGoodsList.Contains(goodsId))
        {
            return true;
        }

        return false;
    }
}
