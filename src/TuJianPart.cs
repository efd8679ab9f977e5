using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;
using UnityEngine;

/// <summary>
/// The monster picture book part of the picture book window. Each picture book (TuJianID) has a
/// row a level, of a type (a task chapter) and a monster kind; a level needs its NeedGoods count
/// handed in on top of the levels before it. What the role handed in is
/// roleData.PictureJudgeReferInfo, picture book id to goods count.
/// </summary>
public class TuJianPart : MonoBehaviour
{
    private const string TUJIAN_XML = "Config/TuJian.xml";

    private static List<TujianXmlData> m_TuJianDatas;

    private static List<TujianXmlData> TuJianDatas
    {
        get
        {
            if (m_TuJianDatas == null)
            {
                m_TuJianDatas = new List<TujianXmlData>();
                XElement xml = XmlManager.GetGameResXml(TUJIAN_XML);
                List<XElement> items = XmlManager.GetXElementList(xml, "*");
                if (items != null)
                {
                    for (int i = 0; i < items.Count; i++)
                    {
                        XElement xe = items[i];
                        TujianXmlData data = new TujianXmlData();
                        data.ID = XmlManager.GetXElementAttributeInt(xe, "ID");
                        data.TypeID = XmlManager.GetXElementAttributeInt(xe, "TypeID");
                        data.MonsterType = XmlManager.GetXElementAttributeInt(xe, "MonsterType");
                        data.TuJianID = XmlManager.GetXElementAttributeInt(xe, "TuJianID");
                        data.Level = XmlManager.GetXElementAttributeInt(xe, "Level");
                        data.MonsterID = XmlManager.GetXElementAttributeInt(xe, "MonsterID");
                        data.Props = XmlManager.GetXElementAttributeStr(xe, "Props");
                        data.NeedGoods = XmlManager.GetXElementAttributeStr(xe, "NeedGoods");
                        data.Name = XmlManager.GetXElementAttributeStr(xe, "Name");
                        m_TuJianDatas.Add(data);
                    }
                }
            }
            return m_TuJianDatas;
        }
    }

    /// <summary>
    /// The levels of one picture book, lowest first.
    /// </summary>
    private static List<TujianXmlData> GetLevelDatas(int tuJianID)
    {
        List<TujianXmlData> list = new List<TujianXmlData>();
        List<TujianXmlData> all = TuJianDatas;
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].TuJianID == tuJianID)
            {
                list.Add(all[i]);
            }
        }
        list.Sort((a, b) => a.Level - b.Level);
        return list;
    }

    /// <summary>
    /// The highest level goodsNum handed in reaches, 0 when not even the first.
    /// </summary>
    public static int GetTuJianLvByGoodsNum(int tuJianID, int goodsNum)
    {
        int level = 0;
        int need = 0;
        List<TujianXmlData> list = GetLevelDatas(tuJianID);
        for (int i = 0; i < list.Count; i++)
        {
            need += list[i].NeedGoodsNum;
            if (goodsNum < need)
            {
                break;
            }
            level = list[i].Level;
        }
        return level;
    }

    /// <summary>
    /// For the picture books of a type: listIndex is the type's place among the types, the totals
    /// and the active ones (level 1 reached) by monster kind, and needTimes2ActiveAll the goods
    /// still to hand in until all are active.
    /// </summary>
    public static void GetAllActivedTujianTypeNumByTypeID(int typeID, out int listIndex, out int commonTotalNum, out int eliteTotalNum,
        out int bossTotalNum, out int needTimes2ActiveAll, out int activedCommonNum, out int activedEliteNum, out int activedBossNum)
    {
        listIndex = -1;
        commonTotalNum = 0;
        eliteTotalNum = 0;
        bossTotalNum = 0;
        needTimes2ActiveAll = 0;
        activedCommonNum = 0;
        activedEliteNum = 0;
        activedBossNum = 0;

        List<int> typeIDs = new List<int>();
        List<int> tuJianIDs = new List<int>();
        List<TujianXmlData> all = TuJianDatas;
        for (int i = 0; i < all.Count; i++)
        {
            TujianXmlData data = all[i];
            if (!typeIDs.Contains(data.TypeID))
            {
                typeIDs.Add(data.TypeID);
            }
            if (data.TypeID != typeID || tuJianIDs.Contains(data.TuJianID))
            {
                continue;
            }
            tuJianIDs.Add(data.TuJianID);

            List<TujianXmlData> levels = GetLevelDatas(data.TuJianID);
            int firstNeed = levels.Count > 0 ? levels[0].NeedGoodsNum : 0;
            int handedIn = Global.GetTiJiaoTuJianNum(data.TuJianID);
            bool actived = levels.Count > 0 && handedIn >= firstNeed;
            if (!actived)
            {
                needTimes2ActiveAll += firstNeed - handedIn;
            }
            switch (data.monsterType)
            {
                case TuJianMonsterType.XiaoGuai:
                    commonTotalNum++;
                    activedCommonNum += actived ? 1 : 0;
                    break;
                case TuJianMonsterType.JingYing:
                    eliteTotalNum++;
                    activedEliteNum += actived ? 1 : 0;
                    break;
                case TuJianMonsterType.Boss:
                    bossTotalNum++;
                    activedBossNum += actived ? 1 : 0;
                    break;
            }
        }
        listIndex = typeIDs.IndexOf(typeID);
    }

    /// <summary>
    /// The counts handed in the server gives back, picture book id to goods count.
    /// </summary>
    public void NotifySubmitResult(Dictionary<int, int> dict)
    {
        if (dict == null)
        {
            return;
        }
        if (Global.Data.roleData.PictureJudgeReferInfo == null)
        {
            Global.Data.roleData.PictureJudgeReferInfo = new Dictionary<int, int>();
        }
        foreach (KeyValuePair<int, int> pair in dict)
        {
            Global.Data.roleData.PictureJudgeReferInfo[pair.Key] = pair.Value;
        }
    }
}
