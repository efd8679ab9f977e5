/*
 * Collects tab entries into a static map keyed by each row's Name attribute, for lookup by
 * platform name. Each CopyFrom builds a GonggaoTabItemVO from every RecruitOld child and appends
 * it to that name's list. Rows sharing a Name therefore merge, and the map grows with each row
 * read.
 */
using System.Collections.Generic;
using Mellalia.Xml;
using ProtoBuf;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using System.Collections;

/// <summary>
/// 公告活动Tab头Vo
/// </summary>
public class GonggaoTabVO : TableVO
{
    public GonggaoTabVO()
    {
    }

    // 	公告的大页签id	公告left组件用到该数据
    private static Dictionary<string, List<GonggaoTabItemVO>> dict = new Dictionary<string, List<GonggaoTabItemVO>>();

    //加载
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        string ControllerName = XmlManager.GetXElementAttributeStr(xml, "Name");
        // ID is not read from XML here; each call adds one to its current value.
        ID++;

        IList<XElement> itemList = xml.ElementsList("RecruitOld");
        foreach (XElement item in itemList)
        {
            GonggaoTabItemVO itemVO = new GonggaoTabItemVO();
            itemVO.CopyFrom(item);

            if (dict.ContainsKey(ControllerName))
            {
                dict[ControllerName].Add(itemVO);
            }
            else
            {
                List<GonggaoTabItemVO> vos = new List<GonggaoTabItemVO>();
                vos.Add(itemVO); 
                dict.Add(ControllerName, vos);
            }
        }
    }

    //按平台获取公告Tab
    public static List<GonggaoTabItemVO> GetGongGaoTabItemVoByPingTai(string PingTai)
    {
        // Returns the shared list itself, or null for an unknown name.
        if (dict.ContainsKey(PingTai))
        {
            return dict[PingTai];
        }
        return null;
    }
}
