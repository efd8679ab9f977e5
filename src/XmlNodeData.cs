/*
 * Builds an in-memory tree from a parsed XML element and answers lookups on it. paraseXML copies
 * the tag name and attributes into AttrDict, then recurses into each child, keeping only children
 * that themselves parse. It must run before any getter, because the getters read AttrDict or
 * NodeList. The child finders scan NodeList in order and return the first match. The typed getters
 * turn a missing or unparsable attribute into a fixed fallback such as -1, an empty string or "0".
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using AldaRix.GameEngine.Common;

public class XmlNodeData
{
    public string TagName;
    /// <summary>
    /// 属性集合
    /// </summary>
    public Dictionary<string, string> AttrDict { get; private set; }
    /// <summary>
    /// 子节点集合
    /// </summary>
    public List<XmlNodeData> NodeList { get; private set; }
    /// <summary>
    /// 根据key获取子节点
    /// </summary>
    public XmlNodeData GetChildNode(string key, string value)
    {
        // A leaf has NodeList null, because paraseXML only creates the list when children exist,
        // so both the null and the empty case return null.
        if (NodeList == null || NodeList.Count == 0)
            return null;

        for (int i = 0; i < NodeList.Count; i++)
        {
            XmlNodeData subItem = NodeList[i];

            // Children without the attribute are skipped, and the first child whose attribute
            // equals value wins, so later duplicates are never returned.
            if (subItem.AttrDict != null && subItem.AttrDict.ContainsKey(key))
            {
                string val = subItem.AttrDict[key];
                if (val.Equals(value))
                    return subItem;
            }
        }

        return null;
    }

    public XmlNodeData GetChildNode(string tagName)
    {
        if (NodeList == null || NodeList.Count == 0)
            return null;

        for (int i = 0; i < NodeList.Count; i++)
        {
            XmlNodeData xmlNodeData = NodeList[i];
            if (xmlNodeData.TagName.Equals(tagName))
                return xmlNodeData;
        }
        return null;
    }


    /// <summary>
    /// 根据key获取子节点的子节点
    /// </summary>
    public List<XmlNodeData> GetChildNodeList(string key, string value)
    {
        if (NodeList == null || NodeList.Count == 0)
            return null;
        List<XmlNodeData> nodeList = new List<XmlNodeData>();
        for (int i = 0; i < NodeList.Count; i++)
        {
            XmlNodeData xmlNodeData = NodeList[i];
            if (xmlNodeData.AttrDict != null &&
                xmlNodeData.AttrDict.ContainsKey(key) && xmlNodeData.AttrDict[key].Equals(value))
                nodeList.Add(xmlNodeData);
        }

        // When nothing matches, this returns null rather than an empty list, so callers must
        // null-check before iterating.
        return nodeList.Count == 0 ? null : nodeList;
    }

    public int GetSystemParamInt(string key)
    {
        // Reads a name/value parameter row: it finds the child whose Name attribute equals key and
        // returns that child's Value attribute. For a child <P Name="Max" Value="5"/>, key "Max"
        // gives 5. An unknown key gives 0, while a row whose Value is missing or non-numeric gives
        // -1 from GetInt.
        XmlNodeData paramNode = GetChildNode("Name", key);
        if (paramNode == null)
            return 0;

        return paramNode.GetInt("Value");
    }

    public string GetSystemParamStr(string key)
    {
        // Uses the same lookup as GetSystemParamInt; an unknown key and a row without Value both
        // give an empty string.
        XmlNodeData paramNode = GetChildNode("Name", key);
        if (paramNode == null)
            return string.Empty;

        return paramNode.GetStr("Value");
    }
    /// <summary>
    /// 获取Long值
    /// </summary>
    public long GetLong(string key)
    {
        string value = null;
        long result = 0;
        // A missing key and text that long.TryParse rejects both fall through to -1; GetInt and
        // GetDouble follow the same rule.
        if (AttrDict.TryGetValue(key, out value) && long.TryParse(value, out result))
        {
            return result;
        }
        return -1;
    }

    public int GetInt(string key)
    {
        string value = null;
        int result = 0;
        if (AttrDict.TryGetValue(key, out value) && int.TryParse(value, out result))
        {
            return result;
        }

        return -1;
    }

    public int[] GetIntArray(string key)
    {
        string str = GetStr(key);
        // GetStr returns an empty string for a missing attribute, so that case yields an empty
        // array without reaching the converter.
        if (string.IsNullOrEmpty(str))
            return new int[0];

        return ConvertExt.String2IntArray(str, ',');
    }

    public string GetStr(string key)
    {
        string result = null;
        if (AttrDict.TryGetValue(key, out result))
        {
            return result;
        }
        return string.Empty;
    }

    public string GetAttrStr(string key)
    {
        string result = null;
        if (AttrDict.TryGetValue(key, out result))
        {
            return result;
        }
        return "0";
    }

#region attribute

    public Dictionary<string, string> ParseAttr(string key)
    {
        string value = GetStr(key);
        if (value.Length == 0)
            return null;

        Dictionary<string, string> result = new Dictionary<string, string>();
        // The format is pairs separated by '|', each written key,value; "a,1|b,2" gives {a:1,
        // b:2}. A missing or empty attribute returns null, and a repeated key makes Dictionary.Add
        // throw.
        string[] allValue = value.Split('|');

        foreach (var str in allValue)
        {
            string[] pair = str.Split(',');
            result.Add(pair[0], pair[1]);
        }

        return result;
    }

    public static Dictionary<string, string> ParseAttrUtil(string value)
    {
        if (value.Length == 0)
            return null;

        Dictionary<string, string> result = new Dictionary<string, string>();
        string[] allValue = value.Split('|');

        foreach (var str in allValue)
        {
            string[] pair = str.Split(',');
            result.Add(pair[0], pair[1]);
        }

        return result;
    }

#endregion

    public double GetDouble(string key)
    {
        string value = null;
        double result = 0;
        if (AttrDict.TryGetValue(key, out value) && double.TryParse(value, out result))
        {
            return result;
        }

        return -1;
    }

    public float GetFloat(string key, float defaultValue = -1)
    {
        string value = null;
        float result = 0;
        // Unlike the other numeric getters, this one lets the caller choose the fallback for a
        // missing or unparsable value.
        if (AttrDict.TryGetValue(key, out value) && float.TryParse(value, out result))
        {
            return result;
        }
        return defaultValue;
    }

    public bool paraseXML(XElement xml)
    {
        // A node counts as empty only when it has no attributes and a non-null, empty child list;
        // the parent then leaves it out of its NodeList.
        if (!xml.HasAttribute() && xml.Children != null && xml.Children.Count == 0)//当前节点为空节点
        {
            return false;
        }

        TagName = xml.Name;
        IEnumerable<XAttribute> xmlAttributes = xml.Attributes();

        // AttrDict is created even when there are no attributes, so the getters can call
        // TryGetValue on it after parsing.
        AttrDict = new Dictionary<string, string>();
        // A repeated attribute name makes Dictionary.Add throw. The error is logged with the tag
        // name and the remaining attributes are not added, but parsing of the children still goes
        // on.
        try
        {
            foreach (var attr in xmlAttributes)
            {
                AttrDict.Add(attr.name, attr.value);
            }
        }
        catch (Exception e)
        {
            MUDebug.LogError(e + "XMLName = " + TagName);
        }

        if (xml.Children != null && xml.Children.Count != 0)//当前节点还有子节点
        {
            // NodeList stays null for nodes without children, and the lookup methods treat that as
            // having no children.
            NodeList = new List<XmlNodeData>();
            List<XmlNode> children = xml.Children;
            for (int i = 0; i < children.Count; i++)
            {
                XElement subXml = children[i] as XElement;
                XmlNodeData subNodeData = new XmlNodeData();
                // Each child is parsed recursively and the ones that report empty are dropped, so
                // NodeList positions may not match the XML child positions.
                if (subNodeData.paraseXML(subXml))
                {
                    NodeList.Add(subNodeData);                    
                }
            }
        }

        return true;
    }
}
