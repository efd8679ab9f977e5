/*
 * Loads the magic table from a binary asset in the GameRes_VO bundle into MagicsXmlNodeDict and
 * hands that dictionary to ConfigVO<MagicInfoVO>.Instance. PreCacheMagicsXmlNodes does this once,
 * until SetDataDirty empties the dictionary. Deserialize repeats the same load for a given bundle
 * name and merges the result, overwriting existing keys. PreCacheXmlNodesOld reads the same table
 * from the old bundle and compares each record with the data already loaded, logging any
 * differences, so the new data must be loaded first.
 */
using Mellalia.Xml;
using AldaRix.GameEngine.Common;
using System.Collections.Generic;
using System;
using System.Collections;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;

public class ConfigMagicInfo
{
    public const string GAME_CONFIG_MAGIC_FILE = "Config/Magics.Xml";
    public const string GAME_CONFIG_MAGIC_FILE_BIN = "Config/MagicsBin.Xml";

    /// <summary>
    /// Shared store published to ConfigVO. Its Count also serves as the loaded-once check in
    /// PreCacheMagicsXmlNodes.
    /// </summary>
    private static DictionaryView<int, MagicInfoVO> MagicsXmlNodeDict = new DictionaryView<int, MagicInfoVO>();

    /// <summary>
    /// 清除缓存
    /// </summary>
    public static void SetDataDirty()
    {
        MagicsXmlNodeDict.Clear();
    }

    public static void Deserialize<T>(string xmlName, string resName, DictionaryView<int, T> dic)
        where T : TableVO
    {
        try
        {
            // Only the bare file name is used as the asset name inside the bundle.
            xmlName = XmlManager.GetOnlyFileName(xmlName);
            UnityEngine.AssetBundle bundle = AssetBundleManager.GetAssetBundle(resName);
            if (null == bundle)
            {
                GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGHUANCUNZHONGMEI2339"), resName));
                return;
            }

            UnityEngine.TextAsset textAssert = bundle.LoadAsset(xmlName) as UnityEngine.TextAsset;
            if (null == textAssert)
            {
                GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGCONGHUANCUNHUO2340"), resName, xmlName));
                return;
            }
            // The bytes are handed to the parser before the text asset is destroyed. Passing true
            // to DestroyImmediate is what allows an asset loaded from a bundle to be destroyed.
            byte[] bytes = textAssert.bytes;
            VOBinOperator voBin = new VOBinOperator();
            voBin.SetBuffer(bytes);
            UnityEngine.Object.DestroyImmediate(textAssert, true);
            DictionaryView<int, MagicInfoVO> voDic = new DictionaryView<int, MagicInfoVO>();
            // Records are parsed as MagicInfoVO into a fresh dictionary, then copied key by key
            // into MagicsXmlNodeDict, so existing keys are replaced and other entries are kept.
            voBin.ParseBinToVOByTrdPairs(VOBinOperator.curMagicInfoVO, VOBinOperator.preMagicInfoVO, voDic, MagicInfoVO.PropertyIndexDict);
            UnityEngine.Debug.LogError("解析文件:" + xmlName + "生成数据个数:" + voDic.Count);
            DictionaryView<int, MagicInfoVO>.Enumerator ier = voDic.GetEnumerator();
            while (ier.MoveNext())
            {
                MagicsXmlNodeDict[ier.Current.Key] = ier.Current.Value;
            }
            ConfigVO<MagicInfoVO>.Instance.SetData(MagicsXmlNodeDict);
        }
        catch (System.Exception ex)
        {
            MUDebug.LogException(ex);
        }
    }

    /// <summary>
    /// Although it returns IEnumerator, it has no yield return, so the whole comparison runs on the
    /// first MoveNext when it is started as a coroutine.
    /// </summary>
    public static IEnumerator PreCacheXmlNodesOld(string xmlName)
    {
        UnityEngine.AssetBundle assetBundle = XmlDataManager.GetOldAssetBundle();
        if (null == assetBundle)
        {
            GError.AddErrMsg(Localization.Get("STR_JIAZAISHIBAI184"));
            yield break;
        }
        xmlName = XmlManager.GetOnlyFileName(xmlName);
        UnityEngine.TextAsset textAssert = assetBundle.LoadAsset(xmlName) as UnityEngine.TextAsset;
        if (null == textAssert)
        {
            GError.AddErrMsg(string.Format(Localization.Get("STR_JIAZAIBIAOGESHIBAI185"), xmlName));
            yield break;
        }

        VOBinOperator voBin = new VOBinOperator();
        voBin.SetBuffer(textAssert.bytes);
        UnityEngine.Object.DestroyImmediate(textAssert, true);
        DictionaryView<int, MagicInfoVO> voDic = new DictionaryView<int, MagicInfoVO>();
        voBin.ParseBinToVOByTrdPairs(VOBinOperator.curMagicInfoVO, VOBinOperator.preMagicInfoVO, voDic, MagicInfoVO.PropertyIndexDict);
        DictionaryView<int, MagicInfoVO>.Enumerator ier = voDic.GetEnumerator();

        bool allSame = true;
        while (ier.MoveNext())
        {
            // Lookups go to the table already set in ConfigVO, so PreCacheMagicsXmlNodes or
            // Deserialize must have run first; otherwise every ID is reported as missing.
            MagicInfoVO newVO = ConfigVO<MagicInfoVO>.Instance.GetData(ier.Current.Key);
            if (newVO == null)
            {
                UnityEngine.Debug.LogError("新表中不存在的数据ID=" + ier.Current.Key);
            }
            else
            {
                string fieldName;
                object val1;
                object val2;
                if (!XmlDataManager.EqualL(ier.Current.Value, newVO, out fieldName, out val1, out val2))
                {
                    UnityEngine.Debug.LogError(string.Format("{4}表格加载值不相同ID={0} fieldName={1} val1={2} val2={3}", ier.Current.Key, fieldName, val1, val2, typeof(MagicInfoVO)));
                    // Only field mismatches clear allSame. IDs missing from the new table are
                    // logged but still allow the all-consistent message.
                    allSame = false;
                }
            }
        }
        if (allSame)
        {
            UnityEngine.Debug.LogError("表格数据验证完成，完全一致：" + xmlName);
        }
    }
    public static void PreCacheMagicsXmlNodes()
    {
        // A non-empty dictionary means the table is already loaded, so SetDataDirty must run
        // before this call will reload it.
        if (MagicsXmlNodeDict.Count > 0)
            return;
        string xmlName = GAME_CONFIG_MAGIC_FILE_BIN;
        string resName = "GameRes_VO";
        try
        {
            xmlName = XmlManager.GetOnlyFileName(xmlName);
            UnityEngine.AssetBundle bundle = AssetBundleManager.GetAssetBundle(resName);
            if (null == bundle)
            {
                GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGHUANCUNZHONGMEI2339"), resName));
                return;
            }

            UnityEngine.TextAsset textAssert = bundle.LoadAsset(xmlName) as UnityEngine.TextAsset;
            if (null == textAssert)
            {
                GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGCONGHUANCUNHUO2340"), resName, xmlName));
                return;
            }
            byte[] bytes = textAssert.bytes;
            VOBinOperator voBin = new VOBinOperator();
            voBin.SetBuffer(bytes);
            UnityEngine.Object.DestroyImmediate(textAssert, true);
            // Unlike Deserialize, this parses straight into MagicsXmlNodeDict without a temporary
            // dictionary, then publishes it.
            voBin.ParseBinToVOByTrdPairs(VOBinOperator.curMagicInfoVO, VOBinOperator.preMagicInfoVO, MagicsXmlNodeDict, MagicInfoVO.PropertyIndexDict);
            ConfigVO<MagicInfoVO>.Instance.SetData(MagicsXmlNodeDict);
        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
        }
        finally
        {
        }
    }
}
