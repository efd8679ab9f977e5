/*
 * Loads the RongLian level-up table. Each parent row's Levelup child elements become item rows,
 * and these are appended to a static dictionary keyed by the parent ID, so the data outlives any
 * single row object.
 */
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using System.Collections.Generic;
using UnityEngine;

public class RongLianLevelupItemVO : TableVO
{
    public int RongLian;

    /// <summary>
    /// The item's ID field holds RongLianLevel, not an "ID" attribute.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("RongLianLevel", ref ID);
        xml.ParseInt("RongLian", ref RongLian);
    }
}

public class RongLianLevelupVO : TableVO
{
    /// <summary>
    /// 属性ID对应每一等级需要的熔炼
    /// </summary>
    public static DictionaryView<int, ListView<RongLianLevelupItemVO>>
        dict = new DictionaryView<int, ListView<RongLianLevelupItemVO>>();



    /// <summary>
    /// Every call adds to the shared static dict. When a parent ID appears again, its items are
    /// appended to the list already stored, in document order.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        List<XElement> levelUpList = xml.ElementsList("Levelup");
        foreach (XElement element in levelUpList)
        {
            RongLianLevelupItemVO itemVo = new RongLianLevelupItemVO();
            itemVo.CopyFrom(element);
            // ID must be parsed before this loop, because it is the key.
            if (dict.ContainsKey(ID))
            {
                dict[ID].Add(itemVo);
            }
            else
            {
                ListView<RongLianLevelupItemVO> list = new ListView<RongLianLevelupItemVO>();
                list.Add(itemVo);
                dict.Add(ID, list);
            }
        }
    }
}
