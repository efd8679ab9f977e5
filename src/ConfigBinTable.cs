using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

/// <summary>
/// The loader of one binary table of the GameRes_VO bundle (ConfigGoods, ConfigNPCs,
/// ConfigMonsters, ConfigTasks): a cache of its rows that ConfigVO&lt;V&gt; is handed.
/// </summary>
public class ConfigBinTable<V> where V : TableVO, new()
{
    private static DictionaryView<int, V> s_Rows = new DictionaryView<int, V>();
    private static Dictionary<int, string> s_PropertyIndexDict = VOBinOperator.BuildPropertyIndexDict(typeof(V));

    public static void SetDataDirty()
    {
        s_Rows.Clear();
    }

    /// <summary>
    /// Merges the rows of the file into the cache, a row replacing the cached one of the same
    /// ID, and hands the cache to ConfigVO&lt;V&gt;.
    /// </summary>
    public static void Deserialize<T>(string xmlName, string resName, DictionaryView<int, T> dic) where T : TableVO
    {
        try
        {
            DictionaryView<int, V> voDic = VOBinOperator.LoadBinTable(AssetBundleManager.GetAssetBundle(resName), resName, xmlName, new V(), new V(), s_PropertyIndexDict);
            if (voDic == null)
            {
                return;
            }
            foreach (KeyValuePair<int, V> item in voDic)
            {
                s_Rows[item.Key] = item.Value;
            }
            ConfigVO<V>.Instance.SetData(s_Rows);
        }
        catch (System.Exception ex)
        {
            MUDebug.LogException(ex);
        }
    }

    /// <summary>
    /// Checks the old bundle's copy of the table against the loaded one, logging each difference.
    /// </summary>
    public static IEnumerator PreCacheXmlNodesOld(string xmlName)
    {
        DictionaryView<int, V> voDic = VOBinOperator.LoadBinTable(XmlDataManager.GetOldAssetBundle(), "old", xmlName, new V(), new V(), s_PropertyIndexDict);
        if (voDic != null)
        {
            VOBinOperator.CompareWithTable(voDic, xmlName);
        }
        yield break;
    }
}
