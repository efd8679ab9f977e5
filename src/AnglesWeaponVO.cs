/*
 * Holds one angel weapon row: weapon ID, money type, cost and a text of attribute bonuses.
 * GetVoByWeaponID finds a row by its AnglesWeaponID rather than by row ID.
 */
using System;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;


public class AnglesWeaponVO : TableVO
{
    /// <summary>
    /// 武器ID
    /// </summary>
    public Int32 AnglesWeaponID;
    /// <summary>
    /// 货币类型
    /// </summary>
    public Int32 MoneyType;
    /// <summary>
    /// 消耗货币
    /// </summary>
    public Int32 Cost;
    /// <summary>
    /// 属性加成数值
    /// </summary>
    public String BaoShiChange;

    public AnglesWeaponVO()
    {

    }


    public override void CopyFrom(XElement xml)
    {

        //根节点
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("AnglesWeaponID", ref AnglesWeaponID);
        xml.ParseInt("MoneyType", ref this.MoneyType);
        xml.ParseInt("Cost", ref Cost);
        xml.ParseStr("BaoShiChange", ref BaoShiChange);
    }

    /// <summary>
    /// Scans the ConfigVO list in order and returns the first row whose AnglesWeaponID matches. It
    /// returns null when the list is missing, empty or has no match.
    /// </summary>
    public static AnglesWeaponVO GetVoByWeaponID(int id)
    {
        ListView<AnglesWeaponVO> aList = ConfigVO<AnglesWeaponVO>.Instance.GetDataList();
        if (aList == null || aList.Count <= 0)
        {
            return null;
        }
        ListView<AnglesWeaponVO>.Enumerator aIter = aList.GetEnumerator();
        while (aIter.MoveNext())
        {
            if (aIter.Current.AnglesWeaponID == id)
            {
                return aIter.Current;
            }
        }
        return null;
    }
}
