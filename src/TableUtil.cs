/*
 * Loads XML data tables from Unity asset bundles and turns their rows into TableVO objects.
 * LoadXMLFromAssetBundle pulls a TextAsset out of a named bundle and returns its text,
 * LoadXElementFromAssetBundle parses that text, and ParseXMLToVO builds one T per tagged row and
 * files it into a caller's list and dictionary. Each of these stages logs its own failure and
 * returns null or nothing, so a missing bundle or asset, or a malformed document, leaves the
 * caller's collections untouched. GetXElment and GetXElmentList search an element tree for an
 * attribute with a given value.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;

public class TableUtil
{
    /// <summary>
    /// 从资源包里面读取数据表
    /// </summary>
    /// <param name="xmlName">表名称</param>
    /// <param name="resName">资源名称</param>
    /// <returns></returns>
    public static string LoadXMLFromAssetBundle(string xmlName, string resName)
    {
        try
        {
            // The asset is looked up by the name XmlManager.GetOnlyFileName returns, not by the
            // string passed in.
            xmlName = XmlManager.GetOnlyFileName(xmlName);
            AssetBundle assetBundle = AssetBundleManager.GetAssetBundle(resName);
            if (null == assetBundle)
            {
                GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGHUANCUNZHONGMEI2339"), resName));
                return null;
            }

            // The as-cast yields null both when the asset is absent and when it is not a
            // TextAsset; both cases take the same error path.
            TextAsset ta = assetBundle.LoadAsset(xmlName) as TextAsset;
            if (null == ta)
            {
                GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGCONGHUANCUNHUO2340"), resName, xmlName));
                return null;
            }

            // The text is copied into a string before DestroyImmediate runs; passing true lets
            // Unity destroy the loaded asset object, and content stays usable afterwards.
            string content = ta.text;
            UnityEngine.Object.DestroyImmediate(ta, true);
            return content;
        }
        catch (Exception e)
        {
            // Any exception from the bundle or asset calls is logged and the method falls through
            // to return null.
            MUDebug.LogException(e);
        }
        finally
        {
        }

        return null;
    }

    /// <summary>
    /// 加载的表格，并且解析成XElement
    /// </summary>
    /// <param name="xmlName"></param>
    /// <param name="resName"></param>
    /// <returns></returns>
    public static XElement LoadXElementFromAssetBundle(string xmlName, string resName)
    {
        string content = LoadXMLFromAssetBundle(xmlName, resName);
        if (content == null)
        {
            return null;
        }
        try
        {
            // A parse failure is logged with the table name, message and stack trace and yields
            // null, the same result as a missing file.
            XElement xele = XElement.Parse(content);
            return xele;
        }
        catch (Exception e)
        {
            // 测试环境和策划需要看到提示。
            MUDebug.LogError("表配置错误：" + xmlName + " Error:" + e.Message + "," + e.StackTrace);
        }
        return null;
    }

    /// <summary>
    /// 加载表格 并且写入list dict中
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="xmlName"></param>
    /// <param name="resName"></param>
    /// <param name="tagName"></param>
    /// <param name="list"></param>
    /// <param name="dict"></param>
    public static void ParseXMLToVO<T>(string xmlName, string resName, string tagName, ListView<T> list, DictionaryView<int, T> dict) where T : TableVO, new()
    {
        XElement xele = LoadXElementFromAssetBundle(xmlName, resName);
        if (xele == null)
        {
            MUDebug.LogError(string.Format("GetResVOXml异常, 从缓存获取 {0}后，解析: {1} 失败", resName, xmlName));
            return;
        }
        // A document with no elements named tagName is treated as a failure and leaves list and
        // dict unchanged.
        List<XElement> valueList = xele.ElementsList(tagName);
        if (valueList == null || valueList.Count <= 0)
        {
            MUDebug.LogError(string.Format("GetResVOXml异常, 从缓存获取 {0}后，解析: {1} 失败", resName, xmlName));
            return;
        }
        T vo = null;
        for (int index = 0; index < valueList.Count; index++)
        {
            // A fresh T is made for every row; rows without attributes are skipped with a warning
            // and never reach list or dict.
            vo = new T();
            if (!valueList[index].HasAttribute())
            {
                MUDebug.LogWarning("the xmlName row is has no attribute " + xmlName);
                continue;
            }
            vo.CopyFrom(valueList[index]);
            if (list != null)
            {
                list.Add(vo);
            }
            // list and dict are each optional. A duplicate ID is logged, but the later row
            // replaces the earlier one in dict, while list keeps both.
            if (dict != null)
            {
                if (dict.ContainsKey(vo.ID))
                {
                    MUDebug.LogError(new string[] { "策划表配置错误，重现重复ID的表：" + xmlName + " ,ID为：" + vo.ID });
                }
                dict[vo.ID] = vo;
            }
        }
        valueList.Clear();
    }
    /// <summary>
    /// 获取制定的TAG数据
    /// </summary>
    /// <param name="xele"></param>
    /// <param name="attrName">属性名称可以为空</param>
    /// <param name="attrVaue">属性值</param>
    /// <returns></returns>
    public static XElement GetXElment(XElement xele, string attrName, string attrVaue)
    {
        // Depth-first search: returns xele itself when it carries attrName equal to attrVaue,
        // otherwise the first match found through its children in order, or null.
        if (xele.HasAttribute(attrName) && xele.GetAttributeStr(attrName).Equals(attrVaue))
        {
            return xele;
        }
        else
        {
            IEnumerable<XElement> iEnumerator = xele.Elements();
            if (iEnumerator != null)
            {
                foreach (XElement element in iEnumerator)
                {
                    XElement xe = GetXElment(element, attrName, attrVaue);
                    if (xe != null)
                    {
                        return xe;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// list must already exist. Adds xele when it matches, then for each direct child that has
    /// attributes adds only the first match in that child's subtree via GetXElment; children
    /// without attributes are skipped with everything beneath them. Example: a matching root whose
    /// one child holds two matching descendants yields two entries, the root and the first
    /// descendant.
    /// </summary>
    public static void GetXElmentList(XElement xele, string attrName, string attrVaue, ref List<XElement> list)
    {

        if (xele.HasAttribute(attrName) && xele.GetAttributeStr(attrName).Equals(attrVaue))
        {
            list.Add(xele);
        }

        IEnumerable<XElement> iEnumerator = xele.Elements();

        if (iEnumerator != null)
        {
            foreach (XElement element in iEnumerator)
            {
                if (!element.HasAttribute())
                {
                    continue;
                }

                XElement xe = GetXElment(element, attrName, attrVaue);
                if (xe != null)
                {
                    list.Add(xe);
                }
            }
        }

    }


}
