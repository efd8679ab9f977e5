using System.Collections;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Loads the item table (GoodVO) from its binary file in the GameRes_VO bundle.
/// </summary>
public class ConfigGoods
{
    private static DictionaryView<int, GoodVO> GoodsXmlNodeDict = new DictionaryView<int, GoodVO>();

    public static void SetDataDirty()
    {
        GoodsXmlNodeDict.Clear();
    }

    public static GoodVO GetGoodsXmlNodeByID(int goodsID)
    {
        return ConfigVO<GoodVO>.Instance.GetData(goodsID);
    }

    /// <summary>
    /// Merges the rows of the file into the cache, a row replacing the cached one of the same
    /// ID, and hands the cache to ConfigVO&lt;GoodVO&gt;.
    /// </summary>
    public static void Deserialize<T>(string xmlName, string resName, DictionaryView<int, T> dic) where T : TableVO
    {
        try
        {
            DictionaryView<int, GoodVO> voDic = VOBinOperator.LoadBinTable(AssetBundleManager.GetAssetBundle(resName), resName, xmlName, new GoodVO(), new GoodVO(), GoodVO.PropertyIndexDict);
            if (voDic == null)
            {
                return;
            }
            foreach (var item in voDic)
            {
                GoodsXmlNodeDict[item.Key] = item.Value;
            }
            ConfigVO<GoodVO>.Instance.SetData(GoodsXmlNodeDict);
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
        DictionaryView<int, GoodVO> voDic = VOBinOperator.LoadBinTable(XmlDataManager.GetOldAssetBundle(), "old", xmlName, new GoodVO(), new GoodVO(), GoodVO.PropertyIndexDict);
        if (voDic != null)
        {
            VOBinOperator.CompareWithTable(voDic, xmlName);
        }
        yield break;
    }
}
