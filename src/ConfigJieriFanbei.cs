/*
 * Holds festival multiplier settings read from two XML files. InitData takes the activity date
 * window from the first Activities element of JieRiDuoBei.xml and stores one ConfigJieriFanbei per
 * TypeID in DicIDtoTpye. InitTypeData fills DicIDtoActivity from MuJieRiType.xml on a background
 * thread. The static queries answer whether a type is active, whether two types are both active,
 * whether a type is listed, and whether the current time lies inside the window. isInFanbei parses
 * the date strings that InitData sets, so InitData must run first; otherwise DateTime.Parse
 * receives null and throws.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Common;
using System.Threading;

#region Model
/// <summary>
/// 节日翻倍模型
/// </summary>
public class ConfigJieriFanbei
{
    /// <summary>
    /// Type list read by InitTypeData. The multiplier rows and the dates come from the other file,
    /// which InitData reads.
    /// </summary>
    private const string GAME_CONFIG_TASKSJieRi_FILE = "Config/JieRiGifts/MuJieRiType.xml";
    private const string GAME_CONFIG_TASKS_FILE = "Config/JieRiGifts/JieRiDuoBei.xml";

    #region 基础属性

    /// <summary>
    /// ID
    /// </summary>		
    public int ID;
    /// <summary>
    /// Name
    /// </summary>		
    public string Name;
    /// <summary>
    /// 类型ID
    /// </summary>		
    public int TypeId;
    /// <summary>
    /// Multiplying
    /// </summary>		
    public int Multiplying;
    /// <summary>
    /// Flag checked by FanbeiIsEffective and LianzhiBothIsEffective; only the value 1 counts as
    /// active.
    /// </summary>
    public int Effective;
    #endregion 基础属性

    #endregion Model
    #region 配置

    /// <summary>
    /// Raw date texts from the Activities element, parsed again on each isInFanbei call.
    /// SetDataDirty does not reset them.
    /// </summary>
    private static String startTimeStr = null;
    private static String endTimeStr = null;
    private static String awardStartStr = null;
    private static String awardEndStr = null;
    /// <summary>
    /// Maps a Type attribute to its ID from the type file. The InitTypeData thread fills it while
    /// holding a lock on it.
    /// </summary>
    public static Dictionary<int, int> DicIDtoActivity = new Dictionary<int, int>();
    public static Dictionary<int, ConfigJieriFanbei> DicIDtoTpye = new Dictionary<int, ConfigJieriFanbei>();

    public static void SetDataDirty()
    {
        DicIDtoTpye.Clear();
        DicIDtoActivity.Clear();
    }
    //节日翻倍配置最外层
    public static void InitData()
    {
        XElement xmlFile = XmlManager.GetGameResXml(GAME_CONFIG_TASKS_FILE);
        if (null == xmlFile)
        {
            return;
        }
        List<XElement> nodes = XmlManager.GetXElementList(xmlFile, "Activities");
        // Only the first Activities element supplies the dates. The list must hold at least one
        // element, because indexing an empty list throws.
        XElement node = nodes[0];
        if (null == node)
        {
            return;
        }
        String startTime = XmlManager.GetXElementAttributeStr(node, "FromDate");
        String endTime = XmlManager.GetXElementAttributeStr(node, "ToDate");
        String AwardStart = XmlManager.GetXElementAttributeStr(node, "AwardStartDate");
        String AwardEnd = XmlManager.GetXElementAttributeStr(node, "AwardEndDate");
        startTimeStr = startTime;
        endTimeStr = endTime;
        awardStartStr = AwardStart;
        awardEndStr = AwardEnd;
        // 每一行配置
        List<XElement> itemNodeList = XmlManager.GetXElementList(xmlFile, "JieRiDuoBei");
        for(int i =  0 ; i<itemNodeList.Count ; i++)
        {
            XElement itemNode = itemNodeList[i];
            if (null == itemNode)
            {
                // A null row ends the whole load and leaves later rows unread, whereas
                // InitTypeData skips such rows and continues.
                return;
            }
            int id = XmlManager.GetXElementAttributeInt(itemNode, "ID");
            string name = XmlManager.GetXElementAttributeStr(itemNode, "Name");
            int typeId = XmlManager.GetXElementAttributeInt(itemNode, "TypeID");
            int Multiplying = XmlManager.GetXElementAttributeInt(itemNode, "Multiplying");
            int Effective = XmlManager.GetXElementAttributeInt(itemNode, "Effective");
            ConfigJieriFanbei config = new ConfigJieriFanbei();
            config.ID = id;
            config.Name = name;
            config.TypeId = typeId;
            config.Multiplying = Multiplying;
            config.Effective = Effective;
            // The first row for a TypeID wins. For rows TypeID 5 Effective 0 followed by TypeID 5
            // Effective 1, the first is kept, so FanbeiIsEffective(5) is false.
            if (!DicIDtoTpye.ContainsKey(typeId))
            {
                DicIDtoTpye.Add(typeId, config);
            }
        }
    }

    //节日翻倍配置
    public static void InitTypeData()
    {
        XElement xmlFile = XmlManager.GetGameResXml(GAME_CONFIG_TASKSJieRi_FILE);
        if (null == xmlFile)
        {
            return;
        }
        // Parsing runs on a new thread and the method returns at once. A caller that queries
        // HasFanbei right afterwards may find the map still empty or only partly filled.
        Thread exportThd = new Thread(() =>
        {
            // 每一行配置
            List<XElement> itemNodeList = XmlManager.GetXElementList(xmlFile, "Type");
            lock (DicIDtoActivity)
            {
                for (int i = 0; i < itemNodeList.Count; i++)
                {
                    XElement itemNode = itemNodeList[i];
                    if (null == itemNode)
                    {
                        continue;
                    }
                    int id = XmlManager.GetXElementAttributeInt(itemNode, "ID");
                    int type = XmlManager.GetXElementAttributeInt(itemNode, "Type");
                    // As with DicIDtoTpye, the first ID seen for a Type is kept.
                    if (!DicIDtoActivity.ContainsKey(type))
                    {
                        DicIDtoActivity.Add(type, id);
                    }                
                }
            }
        });
        exportThd.Start();
    }
    //检查该类型的翻倍是否生效
    public static bool FanbeiIsEffective(int TypeID)
    {
        bool effective = false;
        // An unknown TypeID gives false, and so does any Effective value other than 1.
        if (DicIDtoTpye.ContainsKey(TypeID))
        {
            if (DicIDtoTpye[TypeID].Effective == 1)
            {
                effective = true;
            }
            else
            {
                effective = false;
            }
        }
        return effective;
    }
    //两种类型是否同时生效
    public static bool LianzhiBothIsEffective(int TypeTimes, int TypeAward)
    {
        bool effective = false;
        // Both types must be present and both must have Effective == 1; if either type is missing,
        // the result is false.
        if (DicIDtoTpye.ContainsKey(TypeAward) && DicIDtoTpye.ContainsKey(TypeTimes))
        {
            if (DicIDtoTpye[TypeAward].Effective == 1 && DicIDtoTpye[TypeTimes].Effective == 1)
            {
                effective = true;
            }
            else
            {
                effective = false;
            }
        }
        return effective;
    }
    // 检查是否有这个类型的翻倍
    public static bool HasFanbei(int Type)
    {
        if (DicIDtoActivity.ContainsKey(Type))
        {
            return true;
        }  
            return false;
    }
    //是否在了活动时间内
    public static bool isInFanbei()
    {
        bool result = true;
        DateTime startTime = DateTime.Parse(startTimeStr);
        DateTime endTime = DateTime.Parse(endTimeStr);
        DateTime currTime = AldaRix.GameEngine.Logic.Global.GetCorrectDateTime();
        // The bounds are inclusive: a current time equal to the start or the end still counts as
        // inside the window.
        if (currTime > endTime || currTime < startTime)
        {
            result = false;
        }
        return result;
    }
    #endregion 配置
}
