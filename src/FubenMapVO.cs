/// <summary>
/// 副本地图 fuben_map.xml
/// </summary>
using AldaRix.Common;
using UnityEngine;
using Mellalia.Xml;

/// <summary>
/// Holds one copy map row keyed by MapCode: time limits, reward coefficients and first-clear
/// rewards. GoodsIDs and FirstGoodsID stay raw strings.
/// </summary>
public class FubenMapVO : TableVO
{

    public int CopyID;                  //副本ID
    public int MaxTime;                 //副本时间
    public int MinSaoDangTime;          //副本最小扫荡时间
    public int Moneyaward;              //金币奖励系数
    public int Experienceaward;         //经验系数
    public int RongLianZhi;             //熔炼值
    public int YuanSuFenMoaward;        //元素粉末奖励
    public int ZhanGongaward;           //战功奖励　(已无用)
    public string GoodsIDs;             //固定物品掉落ID
    public int FirstGold;               //首通金币
    public int FirstExp;                //首通经验
    public int FirstRongLianZhi;        //首通熔炼值
    public string FirstGoodsID;         //首通固定物品Id
    public int Lingwen;                 //灵纹
    public int LingLiAward;             //灵力奖励点(经验奖励系数)
    public int FirstLingLiAward;        //首通灵力奖励点


    

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("MapCode", ref this.ID);
        xml.ParseInt("CopyID", ref this.CopyID);
        xml.ParseInt("MaxTime", ref this.MaxTime);
        xml.ParseInt("MinSaoDangTime", ref this.MinSaoDangTime);
        xml.ParseInt("Moneyaward", ref this.Moneyaward);
        xml.ParseInt("Experienceaward", ref this.Experienceaward);
        xml.ParseInt("RongLianZhi", ref this.RongLianZhi);
        xml.ParseInt("YuanSuFenMoaward", ref this.YuanSuFenMoaward);
        xml.ParseInt("ZhanGongaward", ref this.ZhanGongaward);
        xml.ParseStr("GoodsIDs", ref this.GoodsIDs);

         xml.ParseInt("FirstGold", ref this.FirstGold);
        xml.ParseInt("FirstExp", ref this.FirstExp);
        xml.ParseInt("FirstRongLianZhi", ref this.FirstRongLianZhi);
        xml.ParseStr("FirstGoodsID", ref this.FirstGoodsID);
        xml.ParseInt("Lingwen", ref this.Lingwen);
        xml.ParseInt("LingLiAward", ref this.LingLiAward);
        xml.ParseInt("FirstLingLiAward", ref this.FirstLingLiAward);
    }

    /// <summary>
    /// Looks up by mapCode when it is positive, otherwise by copyID when that is positive, and
    /// returns null when both are non-positive. The copyID branch queries the same MapCode-keyed
    /// table, so GetFuBenMapElement(0, 3001) returns the row whose MapCode is 3001, not the one
    /// whose CopyID field is 3001.
    /// </summary>
    public static FubenMapVO GetFuBenMapElement(int mapCode, int copyID = -1) 
   {
     FubenMapVO fubenElement = null;
     // A positive mapCode returns its lookup result even when that result is null; copyID is then
     // never tried.
     if (mapCode > 0) {
        fubenElement = ConfigVO<FubenMapVO>.Instance.GetData(mapCode);
        return fubenElement;
     }
     if (copyID > 0) {
        fubenElement= ConfigVO<FubenMapVO>.Instance.GetData(copyID);
        return fubenElement;
     }
     return fubenElement;
   }
}
