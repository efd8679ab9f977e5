/*
 * Maps an activity ID to per-occupation equipment lists and turns one occupation's list into item
 * IDs.
 */
using AldaRix.GameEngine.Data;
using Mellalia.Xml;

using System;
using System.Collections.Generic;

public class UnifyModelVO : TableVO
{
    public string Occupation;            //职业组合
    public string EquipIds;              //装备组合

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("HuoDongID", ref ID);  //ID位服饰activity表中的活动Id
        xml.ParseStr("Occupation", ref Occupation);
        xml.ParseStr("EquipIds", ref EquipIds);

    }

    /// <summary>
    /// EquipIds holds one comma list per occupation index, separated by '|'. Example:
    /// "101,102|201,202" with zhiYe 1 gives [201, 202]. An unknown activity or an index past the
    /// end gives an empty list.
    /// </summary>
    public static List<int> GetGoodsIds(int activityId, int zhiYe)
    {
        List<int> goods = new List<int>();
        var dic = ConfigVO<UnifyModelVO>.Instance.GetData();
        if (dic.ContainsKey(activityId))
        {
            var var = dic[activityId];
            string[] idStrs = var.EquipIds.Split('|');
            if (zhiYe < idStrs.Length)
            {
                string[] gIds = idStrs[zhiYe].Split(',');
                for (int i = 0; i < gIds.Length; i++)
                {
                    goods.Add(int.Parse(gIds[i]));
                }
            }
        }
        return goods;
    }


}
