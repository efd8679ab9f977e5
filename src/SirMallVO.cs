using System;
using System.Collections.Generic;

/// <summary>
/// An item of the privilege mall: its price, the old price, buy limit, the occupation and privilege levels it is for.
/// </summary>
public class SirMallVO : TableVO
{
    public string jiangli;
    public int useMoneyType;
    public int useMoneyNum;
    public int oldMoneyType;
    public int oldMoneyNum;
    public int goumaicishu;
    public int zhiyecanshu;
    public int modalRotation;
    /// <summary>
    /// The privilege levels the item is sold at, from the comma-separated lvList attribute.
    /// </summary>
    public List<int> lvList = new List<int>();

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("jiangli", ref jiangli);
        xml.ParseInt("useMoneyType", ref useMoneyType);
        xml.ParseInt("useMoneyNum", ref useMoneyNum);
        xml.ParseInt("oldMoneyType", ref oldMoneyType);
        xml.ParseInt("oldMoneyNum", ref oldMoneyNum);
        xml.ParseInt("goumaicishu", ref goumaicishu);
        xml.ParseInt("zhiyecanshu", ref zhiyecanshu);
        xml.ParseInt("modalRotation", ref modalRotation);
        foreach (string level in xml.GetAttributeStr("lvList").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            lvList.Add(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(level));
        }
    }

    /// <summary>
    /// The goods the item gives (jiangli).
    /// </summary>
    public Server.Data.GoodsData GetGoodsData()
    {
        return GoodsManager.Parse(jiangli);
    }
}
