using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;

/// <summary>
/// The LuoLan magic circle of a map: for each destination map of its portals, the door
/// decoration shown on the portal leading there.
/// </summary>
public class ConfigLuolanFazhen
{
    private const string GAME_CONFIG_LUOLANFAZHEN_FILE = "Config/LuoLanFaZhen.xml";

    public int MapCode;

    /// <summary>
    /// Destination map code to door decoration code, both as read from MapToMen
    /// ("map,door|map,door").
    /// </summary>
    public Dictionary<string, string> DicMapToMen = new Dictionary<string, string>();

    private static DictionaryView<int, ConfigLuolanFazhen> s_Dict = null;

    /// <summary>
    /// The magic circles keyed by map code, loaded on the first call; null when the file is missing.
    /// </summary>
    public static DictionaryView<int, ConfigLuolanFazhen> GetLuolanFazhenConfig()
    {
        if (s_Dict != null)
        {
            return s_Dict;
        }
        XElement xmlFile = XmlManager.GetGameResXml(GAME_CONFIG_LUOLANFAZHEN_FILE);
        if (null == xmlFile)
        {
            return null;
        }
        s_Dict = new DictionaryView<int, ConfigLuolanFazhen>();
        List<XElement> nodes = XmlManager.GetXElementList(xmlFile, "FaZhen");
        if (null == nodes)
        {
            return s_Dict;
        }
        for (int i = 0; i < nodes.Count; i++)
        {
            ConfigLuolanFazhen config = new ConfigLuolanFazhen();
            config.MapCode = XmlManager.GetXElementAttributeInt(nodes[i], "MapCode");
            string mapToMen = XmlManager.GetXElementAttributeStr(nodes[i], "MapToMen");
            if (!string.IsNullOrEmpty(mapToMen))
            {
                string[] pairs = mapToMen.Split('|');
                for (int j = 0; j < pairs.Length; j++)
                {
                    string[] pair = pairs[j].Split(',');
                    if (pair.Length == 2)
                    {
                        config.DicMapToMen[pair[0]] = pair[1];
                    }
                }
            }
            s_Dict[config.MapCode] = config;
        }
        return s_Dict;
    }
}
