/*
 * Reads per-map XML settings and answers queries about a map: NPC and monster coordinates, map
 * type, a display label for its PK settings, revive mode, minimum limits and whether a help hint
 * may be shown. Each lookup below the two wrappers fetches a settings file through
 * GetGameMapSettingsXml, with the file name passed through StringUtil.substitute, and then reads
 * attributes of one child element. When the file or element is absent, a lookup returns a fixed
 * fallback such as (-1, -1), MapTypes.Normal or 0. Map type and help-hint results are kept in
 * static dictionaries, so repeat calls skip the XML read; the other lookups read the file on every
 * call.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using Server.Tools;
using System.Linq;
using AldaRix.GameEngine.Logic;
using Mellalia.Contract;
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Network;
using AldaRix.Tools;
using Mellalia.Xml;
using UnityEngine;
using System.Collections;

public class ConfigMap
{
    //地图类型的缓存字典 和服务端类似  方便其他读取 地图相关的信息
    static Dictionary<int, int> mapTypeDict = new Dictionary<int, int>();

    #region NPC坐标查询和怪物坐标查询

    /// <summary>
    /// 获取NPCs配置文件
    /// </summary>
    /// <param name="mapPicCode"></param>
    /// <param name="xmlName"></param>
    /// <returns></returns>
    public static XElement GetGameMapXml(int mapPicCode, string xmlName)
    {
        return XmlManager.GetGameMapXml(mapPicCode, xmlName);
    }

    public static XElement GetGameMapSettingsXml(int mapCode, string xmlName)
    {
        // Thin pass-through to XmlManager; every lookup in this class goes through this settings
        // variant, not GetGameMapXml.
        return XmlManager.GetGameMapSettingsXml(mapCode, xmlName);
    }

    /// <summary>
    /// 根据地图编号，通过NPC的编号获取NPC的坐标el
    /// </summary>
    /// <param name="mapCode"></param>
    /// <param name="npcID"></param>
    /// <returns></returns>
    public static AldaRix.Drawing.Point GetNPCPointByID(int mapCode, int npcID)
    {
        string xmlName = StringUtil.substitute("npcs.xml");

        XElement npcsXml = GetGameMapSettingsXml(mapCode, xmlName);
        // (-1, -1) is the "not found" value shared by all coordinate lookups here, so callers must
        // check for it before using the point.
        if (npcsXml == null)
        {
            return new AldaRix.Drawing.Point(-1, -1);
        }
        var npcs = npcsXml.Element("NPCs").Elements();
        // Linear scan that returns the first child whose Code equals npcID; any later duplicates
        // are ignored.
        for (int i = 0; i < npcs.Count(); i++)
        {
            XElement el = npcs.ElementAt(i);
            int id = XmlManager.GetXElementAttributeInt(el, "Code");
            if (npcID == id)
            {
                AldaRix.Drawing.Point result = new AldaRix.Drawing.Point(XmlManager.GetXElementAttributeInt(el, "X"),
                    XmlManager.GetXElementAttributeInt(el, "Y"));
                return result;
            }
        }
        return new AldaRix.Drawing.Point(-1, -1);
    }

    /// <summary>
    /// 获取第一个NPC的坐标
    /// </summary>
    /// <returns></returns>
    public static AldaRix.Drawing.Point GetFirstNPCPointAndID(int mapCode, out int npcID)
    {
        // Both outputs are preset so that each early return yields npcID -1 and point (-1, -1).
        npcID = -1;
        AldaRix.Drawing.Point result = new AldaRix.Drawing.Point(-1, -1);

        string xmlName = StringUtil.substitute("npcs.xml");
        XElement npcsXml = GetGameMapSettingsXml(mapCode, xmlName);
        if (npcsXml == null)
        {
            return result;
        }
        IEnumerable<XElement> List = npcsXml.Element("NPCs").Elements();
        if (List == null)
        {
            return result;
        }

        IEnumerator<XElement> it = List.GetEnumerator();
        // Returns inside the first iteration, so only the first child under NPCs is read, whatever
        // its Code; an empty list falls through to the preset values.
        while (it.MoveNext())
        {
            XElement el = it.Current;
            npcID = XmlManager.GetXElementAttributeInt(el, "Code");
            result = new AldaRix.Drawing.Point(XmlManager.GetXElementAttributeInt(el, "X"),
               XmlManager.GetXElementAttributeInt(el, "Y"));
            return result;
        }
        return result;
    }
    /// <summary>
    /// 根据地图编号，通过怪物的编号获取怪物的坐标ep
    /// </summary>
    /// <param name="monsterID"></param>
    /// <returns></returns>
    public static AldaRix.Drawing.Point GetTargetOnlyMonsterPointByID(int mapCode, int monsterID)
    {
        string xmlName = StringUtil.substitute("Monsters.xml");

        XElement monstersXml = GetGameMapSettingsXml(mapCode, xmlName);
        if (monstersXml == null)
        {
            return new AldaRix.Drawing.Point(-1, -1);
        }

        // Collects every entry with a matching Code but returns only the first, unchanged; unlike
        // GetMonsterPointByID, no Radius offset or random pick is applied.
        List<AldaRix.Drawing.Point> clientLocations = new List<AldaRix.Drawing.Point>();
        var monster = monstersXml.Element("Monsters").Elements();
        if (monster == null)
        {
            return new AldaRix.Drawing.Point(-1, -1);
        }
        for (int i = 0; i < monster.Count(); i++)
        {
            XElement el = monster.ElementAt(i);
            if (monsterID == XmlManager.GetXElementAttributeInt(el, "Code"))
            {
                AldaRix.Drawing.Point esePoint = new AldaRix.Drawing.Point(XmlManager.GetXElementAttributeInt(el, "X"),
                    XmlManager.GetXElementAttributeInt(el, "Y"));
                clientLocations.Add(esePoint);
            }
        }
        // 判断是否获取得到
        if (clientLocations.Count <= 0)
        {
            return new AldaRix.Drawing.Point(-1, -1);
        }
        return (AldaRix.Drawing.Point)clientLocations[0];

    }

    /// <summary>
    /// 根据地图编号，通过怪物的编号获取怪物的坐标ep
    /// </summary>
    /// <param name="monsterID"></param>
    /// <returns></returns>
    public static AldaRix.Drawing.Point GetMonsterPointByID(int mapCode, int monsterID)
    {
        string xmlName = StringUtil.substitute("Monsters.xml");
        XElement monstersXml = GetGameMapSettingsXml(mapCode, xmlName);
        if (monstersXml == null)
        {
            return new AldaRix.Drawing.Point(-1, -1);
        }
        // The seed ORs the low 32 bits of the tick count with its high 32 bits, so it changes from
        // call to call.
        long ticks = System.DateTime.Now.Ticks;
        System.Random random = new System.Random((int)(ticks & 0xffffffffL) | (int)(ticks >> 32));
        List<AldaRix.Drawing.Point> clientLocations = new List<AldaRix.Drawing.Point>();
        var monster = monstersXml.Element("Monsters").Elements();
        if (monster == null)
        {
            return new AldaRix.Drawing.Point(-1, -1);
        }
        for (int i = 0; i < monster.Count(); i++)
        {
            XElement el = monster.ElementAt(i);
            if (monsterID == XmlManager.GetXElementAttributeInt(el, "Code"))
            {
                // Radius is treated as a spread around the configured point: each axis is offset
                // by up to half of it.
                double Radius = (double) XmlManager.GetXElementAttributeDouble(el, "Radius");
                AldaRix.Drawing.Point esePoint = new AldaRix.Drawing.Point(XmlManager.GetXElementAttributeInt(el, "X"),
                    XmlManager.GetXElementAttributeInt(el, "Y"));
                
                // Random.Next excludes its upper bound. Example: X = 100 and Radius = 10 give
                // Next(95, 105), so X lands in 95..104. A Radius below 2 truncates to 0, Next(X,
                // X) returns X, and the point is unchanged. Radius must not be negative, or min
                // exceeds max and Next throws.
                esePoint = new AldaRix.Drawing.Point(random.Next(esePoint.X - (int)(Radius / 2), esePoint.X + (int)(Radius / 2)),
                    random.Next(esePoint.Y - (int)(Radius / 2), esePoint.Y + (int)(Radius / 2)));

                clientLocations.Add(esePoint);
            }
        }
        // 判断是否获取得到
        if (clientLocations.Count <= 0)
        {
            return new AldaRix.Drawing.Point(-1, -1);
        }
        // When several entries share the monster code, one of the jittered points is picked
        // uniformly; Next(0, Count) yields an index from 0 to Count - 1.
        return (AldaRix.Drawing.Point)clientLocations[random.Next(0, clientLocations.Count)];
    }
    #endregion


    /// <summary>
    /// 获取地图类型  范例：
    /// AssetBundles/ServerFiles/GameMap/1/MapConfig.xml
    /// </summary>
    /// <param name="mapCode"></param>
    /// <returns></returns>
    public static MapTypes GetMapType(int mapCode)
    {
        // Only successful reads are cached, as the raw IsolatedMap integer. A missing file or
        // Settings element returns Normal without caching, so the next call tries the XML again.
        if (!mapTypeDict.ContainsKey(mapCode))
        {
            string xmlName = StringUtil.substitute("MapConfig.xml");

            XElement monstersXml = GetGameMapSettingsXml(mapCode, xmlName);
            if (monstersXml == null)
            {
                return MapTypes.Normal;
            }
            XElement settingsEl = XmlManager.GetXElement(monstersXml, "Settings");
            if (null == settingsEl)
            {
                return MapTypes.Normal;
            }
            int result = XmlManager.GetXElementAttributeInt(settingsEl, "IsolatedMap");

            settingsEl = null;
            monstersXml = null;

            mapTypeDict[mapCode] = result;
            // The attribute value is cast directly to MapTypes; no range check is done, so an
            // integer with no matching member still becomes a MapTypes value.
            return (MapTypes)result;
        }
        return (MapTypes)mapTypeDict[mapCode];
    }

    /*
     * 获取地图PK类型 Client显示获取
     */
    public static string GetMapTypeStr(int mapCode)
    {
        string xmlName = StringUtil.substitute("MapConfig.xml");

        XElement monstersXml = GetGameMapSettingsXml(mapCode, xmlName);
        if (monstersXml == null)
        {
            return Localization.Get("STR_PUTONG2361");
        }
        XElement settingsEl = XmlManager.GetXElement(monstersXml, "Settings");
        if (null == settingsEl)
        {
            return Localization.Get("STR_PUTONG2361");
        }
        int result = XmlManager.GetXElementAttributeInt(settingsEl, "PKMode");
        int notLostEquip = XmlManager.GetXElementAttributeInt(settingsEl, "NotLostEquip");
        settingsEl = null;
        monstersXml = null;

        // The label depends on the PKMode and NotLostEquip pair. Example: PKMode 1 with
        // NotLostEquip 1 gives the STR_JINGJI2362 text, while PKMode 2 with NotLostEquip 0 matches
        // no branch and falls through to the default label.
        if (result == 0 && notLostEquip == 0)
            return Localization.Get("STR_PUTONG2361");

        if (result == 1 && notLostEquip == 0)
            return Global.GetLang("[d02929]P K[-]");
        if (result == 1 && notLostEquip == 1)
            return Localization.Get("STR_JINGJI2362");
        if (result == 2 && notLostEquip == 1)
            return Localization.Get("STR_ANQUAN2363");

        if (result == 3 && notLostEquip == 0)
        {
            return Global.GetLang("[d02929]P K[-]");
        }

        return Localization.Get("STR_PUTONG2361");
    }

    /// <summary>
    /// 获取地图的复活模式
    /// </summary>
    /// <returns></returns>
    public static int GetMapRealiveMode(int mapCode)
    {
        string xmlName = StringUtil.substitute("MapConfig.xml");
        XElement monstersXml = GetGameMapSettingsXml(mapCode, xmlName);
        if (monstersXml == null)
        {
            return 0;
        }
        XElement settingsEl = XmlManager.GetXElement(monstersXml, "Settings");
        if (null == settingsEl)
        {
            return 0;
        }
        // Returns the raw RealiveMode value; 0 is also what a missing file or Settings element
        // yields, so callers cannot tell those cases apart.
        int result = XmlManager.GetXElementAttributeInt(settingsEl, "RealiveMode");

        settingsEl = null;
        monstersXml = null;
        return result;
    }

    [Obsolete("地图的等级限制 已经移到Setting.xml中")]
    public static void GetMapMinLevelAndZhuanSheng(int mapCode, out int minLevel, out int minZhuanSheng)
    {
        minLevel = 0;
        minZhuanSheng = 0;
        string xmlName = StringUtil.substitute("MapConfig.xml");
        XElement monstersXml = GetGameMapSettingsXml(mapCode, xmlName);
        if (monstersXml == null)
        {
            return;
        }
        XElement limitsEl = XmlManager.GetXElement(monstersXml, "Limits");
        if (null == limitsEl)
        {
            return;
        }
        // Both values come from the Limits element; if the file or element is missing, the zeros
        // set at entry are what the caller receives.
        minZhuanSheng = XmlManager.GetXElementAttributeInt(limitsEl, "MinZhuanSheng");
        minLevel = XmlManager.GetXElementAttributeInt(limitsEl, "MinLevel");
        limitsEl = null;
        monstersXml = null;
    }

    /// <summary>
    /// Cache for CanMapHelpHint, keyed by "mapCode_helpHintID". A null array is stored too, meaning
    /// the map lists no blocked hints.
    /// </summary>
    static DictionaryView<string, int[]> MapHelpHintDict = new DictionaryView<string, int[]>();

    /// <summary>
    /// 判断某个地图是否可以弹出某一个新手指引
    /// </summary>
    /// <returns></returns>
    public static bool CanMapHelpHint(int mapCode, int helpHintID)
    {
        // The key includes the hint ID although the HelpHint list depends only on the map, so each
        // map/hint pair reads MapConfig.xml once before its result is cached.
        string key = string.Format("{0}_{1}", mapCode, helpHintID);
        int[] helpHints = null;
        if (!MapHelpHintDict.TryGetValue(key, out helpHints))
        {
            string xmlName = StringUtil.substitute("MapConfig.xml");
            XElement monstersXml = GetGameMapSettingsXml(mapCode, xmlName);
            if (monstersXml != null)
            {
                XElement limitsEl = XmlManager.GetXElement(monstersXml, "Limits");
                if (null != limitsEl)
                {
                    string sHelpHint = XmlManager.GetXElementAttributeStr(limitsEl, "HelpHint");
                    if (!string.IsNullOrEmpty(sHelpHint))
                    {
                        // HelpHint holds a list of hint IDs parsed with ',' as the separator; it
                        // names the hints this map blocks.
                        helpHints = AldaRix.GameEngine.Common.ConvertExt.String2IntArray(sHelpHint, ',');
                    }
                    limitsEl = null;
                }
                monstersXml = null;
            }
            // Stored even when null, so maps without a file, Limits element or HelpHint attribute
            // are not re-read on later calls.
            MapHelpHintDict[key] = helpHints;
        }
        // A missing list means no restriction. Example: with HelpHint "3,7", hint 7 returns false
        // and hint 5 returns true.
        if (null == helpHints)
        {
            return true;
        }
        for (int i = 0; i < helpHints.Length; i++)
        {
            if (helpHints[i] == helpHintID)
            {
                return false;
            }
        }
        return true;
    }
}
