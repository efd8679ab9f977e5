using System;
using System.Collections.Generic;
using System.IO;
using Mellalia.Xml;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Loads the XML files of the bundles and reads elements and attributes from them. The
    /// attribute readers take a null element as one without the attribute.
    /// </summary>
    public static class XmlManager
    {
        /// <summary>
        /// The name an asset has in its bundle: the file name without folder or extension,
        /// "Config/Magics.Xml" gives "Magics".
        /// </summary>
        public static string GetOnlyFileName(string xmlName)
        {
            if (string.IsNullOrEmpty(xmlName))
            {
                return xmlName;
            }
            return Path.GetFileNameWithoutExtension(xmlName.Replace('\\', '/'));
        }

        public static XElement GetGameResXml(string xmlName)
        {
            return TableUtil.LoadXElementFromAssetBundle(xmlName, "GameRes");
        }

        public static XElement GetGameMapXml(int mapPicCode, string xmlName)
        {
            return LoadXml(AssetBundleManager.CurrentMapLoader, xmlName);
        }

        /// <summary>
        /// The settings bundles of maps other than the current one, read as they are first asked for.
        /// </summary>
        private static readonly Dictionary<int, AssetBundle> s_MapSettings = new Dictionary<int, AssetBundle>();

        /// <summary>
        /// A settings file of the map of that code: the current map's from its loaded bundle, another map's from its
        /// own bundle (MapSettings/<code>.unity3d under the web root), read once and kept.
        /// </summary>
        public static XElement GetGameMapSettingsXml(int mapCode, string xmlName)
        {
            if (mapCode <= 0 || Global.Data == null || Global.Data.roleData == null || mapCode == Global.Data.roleData.MapCode)
            {
                return LoadXml(AssetBundleManager.CurrentMapSettingsLoader, xmlName);
            }
            AssetBundle bundle;
            if (!s_MapSettings.TryGetValue(mapCode, out bundle))
            {
                WWW www = new WWW(PathUtils.WebPath(string.Format("MapSettings/{0}.unity3d", mapCode)));
                while (!www.isDone)
                {
                    System.Threading.Thread.Sleep(1);
                }
                bundle = www.assetBundle;
                s_MapSettings[mapCode] = bundle;
            }
            return LoadXml(bundle, xmlName);
        }

        private static XElement LoadXml(AssetBundle bundle, string xmlName)
        {
            if (null == bundle)
            {
                return null;
            }
            TextAsset ta = bundle.LoadAsset(GetOnlyFileName(xmlName)) as TextAsset;
            if (null == ta)
            {
                return null;
            }
            string content = ta.text;
            UnityEngine.Object.DestroyImmediate(ta, true);
            try
            {
                return XElement.Parse(content);
            }
            catch (Exception e)
            {
                MUDebug.LogError("表配置错误：" + xmlName + " Error:" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// The GameRes file as a tree of XmlNodeData, or null when it does not load.
        /// </summary>
        public static XmlNodeData ParseXML(string xmlName)
        {
            return ParseXML(GetGameResXml(xmlName));
        }

        public static XmlNodeData ParseXML(XElement xml)
        {
            if (xml == null)
            {
                return null;
            }
            XmlNodeData data = new XmlNodeData();
            data.paraseXML(xml);
            return data;
        }

        /// <summary>
        /// The element itself when it has this name, else the first element of that name below
        /// it, in file order; null when there is none.
        /// </summary>
        public static XElement GetXElement(this XElement xml, string name)
        {
            if (xml == null)
            {
                return null;
            }
            if (xml.Name == name)
            {
                return xml;
            }
            for (int i = 0; i < xml.Children.Count; i++)
            {
                XElement found = GetXElement(xml.Children[i] as XElement, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The first element of this name (itself or below it) whose attribute has this value.
        /// </summary>
        public static XElement GetXElement(this XElement xml, string name, string attrName, string attrValue)
        {
            if (xml == null)
            {
                return null;
            }
            if (xml.Name == name && xml.HasAttribute(attrName) && xml.GetAttributeStr(attrName) == attrValue)
            {
                return xml;
            }
            for (int i = 0; i < xml.Children.Count; i++)
            {
                XElement found = GetXElement(xml.Children[i] as XElement, name, attrName, attrValue);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// "*" gives the child elements; a name gives every element of that name below this one,
        /// in file order. Null for a null element.
        /// </summary>
        public static List<XElement> GetXElementList(this XElement xml, string name)
        {
            if (xml == null)
            {
                return null;
            }
            if (name == "*")
            {
                return xml.ElementsList(null);
            }
            List<XElement> list = new List<XElement>();
            AddDescendants(xml, name, list);
            return list;
        }

        private static void AddDescendants(XElement xml, string name, List<XElement> list)
        {
            for (int i = 0; i < xml.Children.Count; i++)
            {
                XElement child = xml.Children[i] as XElement;
                if (child == null)
                {
                    continue;
                }
                if (child.Name == name)
                {
                    list.Add(child);
                }
                AddDescendants(child, name, list);
            }
        }

        /// <summary>
        /// -1 when the attribute is missing or not a number.
        /// </summary>
        public static int GetXElementAttributeInt(this XElement xml, string name)
        {
            return xml == null ? -1 : xml.GetAttributeInt(name, -1);
        }

        public static double GetXElementAttributeDouble(this XElement xml, string name)
        {
            return xml == null ? -1 : xml.GetAttributeDouble(name, -1);
        }

        /// <summary>
        /// An empty string when the attribute is missing.
        /// </summary>
        public static string GetXElementAttributeStr(this XElement xml, string name)
        {
            return xml == null ? string.Empty : xml.GetAttributeStr(name);
        }

        /// <summary>
        /// The comma-separated numbers of the attribute; an empty array when it is missing or
        /// empty.
        /// </summary>
        public static int[] GetXElementAttributeIntArray(this XElement xml, string name)
        {
            string[] parts = GetXElementAttributeStrArray(xml, name, ',');
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = Convert.ToInt32(parts[i].Trim());
            }
            return result;
        }

        public static string[] GetXElementAttributeStrArray(this XElement xml, string name, char separator)
        {
            string str = GetXElementAttributeStr(xml, name);
            if (string.IsNullOrEmpty(str))
            {
                return new string[0];
            }
            return str.Split(separator);
        }

        public static int GetXElementAttributeInt(XmlNodeData node, string name)
        {
            return node == null ? -1 : node.GetInt(name);
        }

        public static string GetXElementAttributeStr(XmlNodeData node, string name)
        {
            return node == null ? string.Empty : node.GetStr(name);
        }

        public static int[] GetXElementAttributeIntArray(XmlNodeData node, string name)
        {
            return node == null ? new int[0] : node.GetIntArray(name);
        }
    }
}
