/*
 * Holds one BingHuo battle configuration row in which every column, from map and timing values to
 * victory and defeat rewards and the JF values, is kept as an unparsed string. CopyFrom lets the
 * TableVO base read its fields first and then copies each named attribute. The static members look
 * a row up by ID or enumerate the whole table.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;

public class BingHuoVO : TableVO
{

    public string FuBenID;

    public string MapCode;

    public string SingleBattleTime;

    public string PrepareTime;

    public string ZhanLiLimit;

    public string VictoryAward;

    public string VictoryMoneyAward;

    public string VictoryExpAward;

    public string DefeatAward;

    public string DefeatMoneyAward;

    public string DefeatExpAward;

    public string CampBossGeRenJF;

    public string GateGeRenJF;

    public string GateTeamJF;

    public string ZhongLiBossGeRenJF;

    public string ZhongLiBossTeamJF;

    public string WaitEnterCopyTime;


    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The base TableVO implementation fills the inherited fields before this class reads its
        // own columns.
        base.CopyFrom(xml);

        xml.ParseStr("FuBenID", ref this.FuBenID);
        xml.ParseStr("MapCode", ref this.MapCode);
        xml.ParseStr("SingleBattleTime", ref this.SingleBattleTime);
        xml.ParseStr("PrepareTime", ref this.PrepareTime);
        xml.ParseStr("ZhanLiLimit", ref this.ZhanLiLimit);
        xml.ParseStr("VictoryAward", ref this.VictoryAward);
        xml.ParseStr("VictoryMoneyAward", ref this.VictoryMoneyAward);
        xml.ParseStr("VictoryExpAward", ref this.VictoryExpAward);
        xml.ParseStr("DefeatAward", ref this.DefeatAward);
        xml.ParseStr("DefeatMoneyAward", ref this.DefeatMoneyAward);
        xml.ParseStr("DefeatExpAward", ref this.DefeatExpAward);
        xml.ParseStr("CampBossGeRenJF", ref this.CampBossGeRenJF);
        xml.ParseStr("GateGeRenJF", ref this.GateGeRenJF);
        xml.ParseStr("GateTeamJF", ref this.GateTeamJF);
        xml.ParseStr("ZhongLiBossGeRenJF", ref this.ZhongLiBossGeRenJF);
        xml.ParseStr("ZhongLiBossTeamJF", ref this.ZhongLiBossTeamJF);
        xml.ParseStr("WaitEnterCopyTime", ref this.WaitEnterCopyTime);
    }

    /// <summary>
    /// 返回根据ID获取兵伙战数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static BingHuoVO GetDataByID(int id)
    {
        // Delegates to the ConfigVO table lookup, so an unknown id returns whatever that lookup
        // returns.
        return ConfigVO<BingHuoVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 兵伙战所有数据
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, BingHuoVO>.Enumerator GetEnumrator()
    {
        // Returns an enumerator over the live table rather than a copy, so rows reached through it
        // are the shared instances.
        return ConfigVO<BingHuoVO>.Instance.GetData().GetEnumerator();
    }

}
