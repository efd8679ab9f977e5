/*
 * Lazily loads and caches one config table per row type T as a dictionary keyed by ID. Two caches
 * share this logic: the static Instance singleton and a second set of instances keyed by name,
 * built by GetInstance. Every read goes through Init. Init first empties the cache once per dirty
 * key while XmlDataManager.isDirty is set, and then fills it. Multi-file types are filled bin by
 * bin from the key info list, and the loaded bin names are recorded so each bin is parsed once.
 * Other types are parsed from a single XML file whenever the dictionary is empty. SetData lets a
 * fixed set of types swap in a dictionary built elsewhere.
 */
using AldaRix.Common;
using System;
using System.Collections.Generic;

public class ConfigVO<T> where T : TableVO, new()
{
    /// <summary>
    /// Rows keyed by ID. The parsers fill it in place and a dirty reload clears it, so a caller
    /// holding the reference from GetData sees both changes.
    /// </summary>
    protected DictionaryView<int, T> dict = new DictionaryView<int, T>();

    protected bool isMultiFile;
    /// <summary>
    /// Names of bins already parsed. It is non-null only for multi-file instances, and ParseFrom
    /// relies on that.
    /// </summary>
    protected List<string> multiBinVOList;

    public delegate void BinVOParser<V>(string xmlName, string resName, DictionaryView<int, V> dic) where V : TableVO, new();

    public delegate void XmlVOParser<V>(string xmlName, string resName, string tagName, ListView<V> list, DictionaryView<int, V> dict) where V : TableVO, new();

    /// <summary>
    /// Set in Instance: a bin parser for a few types, otherwise the XML parser. ParseFrom prefers
    /// binVOParser when both are set.
    /// </summary>
    protected BinVOParser<T> binVOParser;
    protected XmlVOParser<T> xmlVOParser;

    protected string XML_FILE_NAME = string.Empty;
    protected string tagName = string.Empty;
    /// <summary>
    /// Key added to XmlDataManager.DirtyTagList once this instance has dropped its data after the
    /// dirty flag. It holds the tag name for Instance, the type name for multi-file types and the
    /// lookup key for GetInstance.
    /// </summary>
    protected string keyXXX = string.Empty;
    //asset resname
    protected string ResName = string.Empty;

    public bool isAllMultiFileInit
    {
        get
        {
            List<XmlDataManager.VOBinKeyInfo> temp = XmlDataManager.BinKeyInfoAsset.GetVOBinKeyInfoList(typeof(T).ToString());
            // Only counts are compared: loading counts as done once as many bin names are recorded
            // as the key info list has entries, e.g. 3 infos and 3 parsed names. Single-file
            // instances have a null list and report false.
            if (multiBinVOList != null && temp != null && temp.Count == multiBinVOList.Count)
            {
                return true;
            }

            return false;
        }
    }

    //Attention:This fuction will be Abandoned for better performance
    [Obsolete]
    public ListView<T> GetDataList()
    {
        ListView<T> dataList = new ListView<T>();
        // Builds a new list on every call, after GetData has run Init.
        foreach (KeyValuePair<int, T> item in GetData())
        {
            dataList.Add(item.Value);
        }
        return dataList;
    }

    public DictionaryView<int, T> GetData()
    {
        Init();
        return dict;
    }

    public void Init(int id = -1)
    {
        if (XmlDataManager.isDirty)
        {
            // Each key is cleared once per dirty period, because adding it to DirtyTagList stops
            // later calls from wiping rows reloaded after the clear. Clearing multiBinVOList lets
            // ParseFrom parse every bin again.
            if (!string.IsNullOrEmpty(keyXXX) && !XmlDataManager.DirtyTagList.Contains(keyXXX))
            {
                dict.Clear();
                XmlDataManager.DirtyTagList.Add(keyXXX);

                if (multiBinVOList != null)
                {
                    multiBinVOList.Clear();
                }
            }
        }

        if (isMultiFile)//是多文件且没有全部未初始化
        {
            // Once every bin is loaded, all work is skipped, even when a specific id is requested.
            if (isAllMultiFileInit)
            {
                return;
            }

            // A negative id, the default used by GetData(), loads every bin. A non-negative id
            // loads only the bin that holds it, so a single-row lookup does not parse the whole
            // table.
            if (id < 0)//没有指定ID，则将全部VO的BIN全部解析并赋值
            {
                List<XmlDataManager.VOBinKeyInfo> list = XmlDataManager.BinKeyInfoAsset.GetVOBinKeyInfoList(typeof(T).ToString());
                if (list == null)
                {
                    return;
                }

                //all
                for (int i = 0; i < list.Count; i++)
                {
                    // Null entries are logged and skipped, and the remaining bins still load.
                    if (list[i] == null)
                    {
                        MUDebug.LogWarning("the type is multi file but not found VOBinKeyInfo   " + typeof(T));
                    }
                    else
                    {
                        ParseFrom(list[i]);
                    }
                }
            }
            else//有指定ID，则获得对应的VO的BIN解析并赋值
            {
                //指定
                XmlDataManager.VOBinKeyInfo info = XmlDataManager.BinKeyInfoAsset.GetVOBinKeyInfo(typeof(T).ToString(), id);
                if (info == null)
                {
                    return;
                }

                ParseFrom(info);
            }
        }
        else
        {
            // Parsing happens whenever the dictionary is empty, so a table that parses to no rows
            // is parsed again on every call.
            if (dict.Count == 0)//没有解析过，则解析
            {
                if (XML_FILE_NAME == null)
                {
                    return;
                }

                // This path always reads from GameRes through TableUtil.ParseXMLToVO, whatever
                // parser and ResName Instance assigned.
                TableUtil.ParseXMLToVO(XML_FILE_NAME, "GameRes", tagName, null, dict);
            }
        }
    }

    private void ParseFrom(XmlDataManager.VOBinKeyInfo info)
    {
        // The name is recorded before the parser runs, so a bin is not parsed twice even if it
        // adds no rows. Each parser adds its rows into the shared dict.
        if (multiBinVOList.Contains(info.VOBinName))
            return;

        multiBinVOList.Add(info.VOBinName);

        if (binVOParser != null)
        {
            binVOParser(info.VOBinName, ResName, dict);
        }
        else if (xmlVOParser != null)
        {
            xmlVOParser(info.VOBinName, ResName, tagName, null, dict);
        }
    }

    public T GetData(int ID)
    {
        // In multi-file mode Init(ID) may load only the bin for this ID. A missing row returns
        // null rather than throwing.
        Init(ID);

        T temp;

        if (dict.TryGetValue(ID, out temp))
        {
            return temp;
        }

        return null;
    }

    public static ConfigVO<T> Instance
    {
        get
        {
            // Created on first access and then reused. Clear does not reset it, and only the dirty
            // check in Init refreshes its rows.
            if (_instance == null)
            {
                string xmlName = string.Empty;
                string tagName = string.Empty;

                TableVODict.GetTagAndXMLName(typeof(T).ToString(), out xmlName, out tagName);
                _instance = new ConfigVO<T>();
                _instance.XML_FILE_NAME = xmlName;
                _instance.tagName = tagName;
                _instance.keyXXX = tagName;

                // Multi-file types ignore the names from TableVODict and use the type's short name
                // for the file, the tag and the dirty key.
                if (XmlDataManager.IsMultiFileVO(typeof(T).ToString()))
                {
                    _instance.isMultiFile = true;
                    _instance.multiBinVOList = new List<string>();

                    _instance.XML_FILE_NAME = typeof(T).Name.ToString();
                    _instance.tagName = typeof(T).Name.ToString();
                    _instance.keyXXX = typeof(T).Name.ToString();
                }
                else
                {
                    _instance.isMultiFile = false;
                    _instance.multiBinVOList = null;
                }



                // Five types use dedicated bin deserializers that read from GameRes_VO. Every
                // other type falls back to the XML parser with GameRes.
                if (typeof(GoodVO) == typeof(T))
                {
                    _instance.binVOParser = ConfigGoods.Deserialize;
                    _instance.ResName = "GameRes_VO";
                }
                else if (typeof(NPCInfoVO) == typeof(T))
                {
                    _instance.binVOParser = ConfigNPCs.Deserialize;
                    _instance.ResName = "GameRes_VO";
                }
                else if (typeof(MagicInfoVO) == typeof(T))
                {
                    _instance.binVOParser = ConfigMagicInfo.Deserialize;
                    _instance.ResName = "GameRes_VO";
                }
                else if (typeof(MonsterVO) == typeof(T))
                {
                    _instance.binVOParser = ConfigMonsters.Deserialize;
                    _instance.ResName = "GameRes_VO";
                }
                else if (typeof(BuffInfoVO) == typeof(T))
                {
                    _instance.binVOParser = BuffInfoVO.Deserialize;
                    _instance.ResName = "GameRes_VO";
                }
                else
                {
                    _instance.xmlVOParser = TableUtil.ParseXMLToVO;
                    _instance.ResName = "GameRes";
                }
            }

            return _instance;
        }
    }

    private static ConfigVO<T> _instance;

    public static void Clear()
    {
        // Empties only the keyed cache used by GetInstance; the Instance singleton keeps its data.
        if (configDict != null)
            configDict.Clear();
    }
    /// <summary>
    /// 获取对应xmlFileName的实例 
    /// 
    /// </summary>
    public static ConfigVO<T> GetInstance(string key)
    {
        if (configDict == null)
            configDict = new DictionaryView<string, ConfigVO<T>>();


        ConfigVO<T> instance = null;
        configDict.TryGetValue(key, out instance);

        if (instance != null)
        {
            // A cached instance is dropped while data is dirty and its key has not yet been
            // cleared. The replacement records the key on its first Init, so later calls reuse it.
            if (XmlDataManager.isDirty && !XmlDataManager.DirtyTagList.Contains(key))
            {
                //清空数据
                configDict.Remove(key);
            }
            else
            {
                return instance;
            }
        }


        string xmlName = string.Empty;
        string tagName = string.Empty;
        TableVODict.GetTagAndXMLName(key, out xmlName, out tagName);

        // Instances created here never set isMultiFile or a parser, so Init always takes the
        // single-file XML path for them.
        instance = new ConfigVO<T>();
        instance.XML_FILE_NAME = xmlName;
        instance.tagName = tagName;
        instance.keyXXX = key;

        configDict[key] = instance;
        return instance;
    }

    private static DictionaryView<string, ConfigVO<T>> configDict;

    public void SetData(DictionaryView<int, T> src)
    {
        // Only these types accept an outside dictionary; for any other T the call does nothing.
        // The reference is stored, not copied, so a later dirty clear in Init also empties src.
        if (typeof(T) == typeof(GoodVO) ||  // package
            typeof(T) == typeof(MonsterVO) || // battle scrolltext
            typeof(T) == typeof(NPCInfoVO) || // main scrolltext
            typeof(T) == typeof(MagicInfoVO) || // skill
            typeof(T) == typeof(TaskVO) || // map aroundview
            typeof(T) == typeof(TaskZhangJieVO)|| // map aroundview
            typeof(T) == typeof(BuffInfoVO) ||
            typeof(T) == typeof(TeShuTaskAwardVO) ||
            typeof(T) == typeof(PlayerNameVO)
            )
            dict = src;
    }
}
