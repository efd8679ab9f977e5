/// <summary>
/// FuBenRecord.xml 副本评分
/// </summary>
using System;
using AldaRix.Common;
using UnityEngine;
using ProtoBuf;
using Mellalia.Xml;



/// <summary>
/// Holds one rating tier of a copy: its score and time bounds, reward coefficients and goods. The
/// row is keyed by combining the copy ID with the rating name.
/// </summary>
public class FuBenPingFenVO : TableVO
{
    public string PingFenName;     //评分名称   
    public int MinFen;             //副本最小分数
    public int CopyID;             //副本ID
    public int MaxFen;             //副本最大分数
    public float ExpXiShu;         //额外经验系数
    public float JinBiXiShu;       //额外金币系数
    public string Goods;           //货币奖励
    public int GoodsList;          //固定物品掉落表
    public string RongLZChouJiang;   //随机抽奖熔炼值
    public int MinTime;              //评分最小副本时间
    public int MaxTime;              //评分最大副本时间

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref this.CopyID);
        xml.ParseStr("PingFenName", ref this.PingFenName);
        // The key must be built after both CopyID and PingFenName are parsed; moving this earlier
        // would build it from default values.
        this.ID = GenerateKey(CopyID, PingFenName);
        xml.ParseInt("MinFen", ref this.MinFen);
        xml.ParseInt("MaxFen", ref this.MaxFen);
        xml.ParseFloat("ExpXiShu", ref this.ExpXiShu);
        xml.ParseFloat("JinBiXiShu", ref this.JinBiXiShu);
        xml.ParseStr("Goods", ref this.Goods);
        xml.ParseInt("GoodsList", ref this.GoodsList);
        xml.ParseStr("RongLZChouJiang", ref this.RongLZChouJiang);
        xml.ParseInt("MinTime", ref this.MinTime);
        xml.ParseInt("MaxTime", ref this.MaxTime);
    }

    /// <summary>
    /// 按副本ID +　副本等级生成为评分ＩＤ
    /// </summary>
    /// <returns></returns>
    public int GenerateKey(int CopyID, string pingFengName)
    {
        int level = 1;
        if (pingFengName.Equals("SSS"))
        {
            level = 1;
        }
        else if (pingFengName.Equals("SS"))
        {
            level = 2;
        }
        else if (pingFengName.Equals("S"))
        {
            level = 3;
        }
        else if (pingFengName.Equals("A"))
        {
            level = 4;
        }
        else if (pingFengName.Equals("B"))
        {
            level = 5;
        }
        else if (pingFengName.Equals("C"))
        {
            level = 6;
        }
        else if (pingFengName.Equals("D"))
        {
            level = 7;
        }
        return CopyID * 10 + level;
    }
}
