/*
 * Groups announcement items by platform in a static map. Each CopyFrom reads the row's ID, takes
 * its Name attribute as the platform key, builds a GonggaoItemVO from every RecruitOld child and
 * appends it to that platform's list, so rows with the same Name merge. GetGongGaoItemVoByPingTai
 * hands back that list, or null.
 */
using System.Collections.Generic;
using Mellalia.Xml;
using ProtoBuf;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;


/// <summary>
/// 公告Vo
/// </summary>
public class GonggaoVO : TableVO
{
    public GonggaoVO()
    {
    }

    /// <summary>
    /// Static, so every row read adds to the same lists.
    /// </summary>
    private static DictionaryView<string, ListView<GonggaoItemVO>> dict = new DictionaryView<string, ListView<GonggaoItemVO>>();

    //加载
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        
        string PingTai = XmlManager.GetXElementAttributeStr(xml, "Name");

        IList<XElement> itemList = xml.ElementsList("RecruitOld");
        foreach (XElement item in itemList)
        {
            GonggaoItemVO itemVO = new GonggaoItemVO();
            itemVO.CopyFrom(item);

            if (dict.ContainsKey(PingTai))
            {
                dict[PingTai].Add(itemVO);
            }
            else
            {
                ListView<GonggaoItemVO> vos = new ListView<GonggaoItemVO>();
                vos.Add(itemVO);
                dict.Add(PingTai, vos);
            }
        }
    }

    //按平台获取公告条目
    public static ListView<GonggaoItemVO> GetGongGaoItemVoByPingTai(string PingTai)
    {
        if (dict.ContainsKey(PingTai))
        {
            return dict[PingTai];
        }
        return null;
    }
}
