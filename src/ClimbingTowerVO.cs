/*
 * Holds one climbing-tower sweep row read from XML, keyed by its Type attribute. It carries the
 * dungeon id range, the number of sweeps and the sweep costs in gold, goods and FenZuan.
 */
using System;
using Mellalia.Xml;

public class ClimbingTowerVO : TableVO
{
    public int FuBenIDMin;
    public int FuBenIDMax;
    public int SweepTimes;
    public int SweepCostGold;
    /// <summary>
    /// 需要道具Type1_Num1,Type2_Num2
    /// </summary>
    public string SweepCostGoods;
    public int SweepCostFenZuan;
    public ClimbingTowerVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        // ID takes the Type value, which is what lets GetDataByType use a direct keyed lookup.
        xml.ParseInt("Type", ref ID);
        xml.ParseInt("FuBenIDMin", ref FuBenIDMin);
        xml.ParseInt("FuBenIDMax", ref FuBenIDMax);
        xml.ParseInt("SweepTimes", ref SweepTimes);
        xml.ParseInt("SweepCostGold", ref SweepCostGold);
        xml.ParseStr("SweepCostGoods", ref SweepCostGoods);
        xml.ParseInt("SweepCostFenZuan", ref SweepCostFenZuan);
    }

    /// <summary>
    /// 通过类型获取数据
    /// </summary>
    /// <param name="type"></param>
    public static ClimbingTowerVO GetDataByType(int type)
    {
        // A single keyed lookup with no scan, because rows are stored under their Type.
        ClimbingTowerVO data = null;
        int tmpType = type;

        data = ConfigVO<ClimbingTowerVO>.Instance.GetData(tmpType);

        return data;
    }

}
