using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// Reads the binary tables whose rows are stored as changes against the row before: a big-endian
/// row count, then for each row a byte count of pairs, each pair a byte property index and the
/// value in the field's type (int, float, string with a 2-byte length, bool as a byte, Vector3 as
/// three floats, arrays after a byte count; see ConfigStreamReader). The first row starts from the blank row "pre".
/// </summary>
public class VOBinOperator
{
    public static MagicInfoVO curMagicInfoVO = new MagicInfoVO();
    public static MagicInfoVO preMagicInfoVO = new MagicInfoVO();

    private static Dictionary<string, string> s_StringPool = new Dictionary<string, string>();
    private static Encoding s_UTF8 = new UTF8Encoding(false);

    private ConfigStreamReader m_Reader;

    public void SetBuffer(byte[] bytes)
    {
        m_Reader = new ConfigStreamReader(bytes);
    }

    /// <summary>
    /// Decodes UTF-8 bytes and hands back one shared instance for equal strings, so the many
    /// repeated short strings of the tables are kept once.
    /// </summary>
    public static string GetString(byte[] bytes, int index, int count)
    {
        string str = s_UTF8.GetString(bytes, index, count);
        string shared;
        lock (s_StringPool)
        {
            if (!s_StringPool.TryGetValue(str, out shared))
            {
                s_StringPool.Add(str, str);
                shared = str;
            }
        }
        return shared;
    }

    /// <summary>
    /// propertyIndexDict maps a property index to the name of the public field of T it sets.
    /// cur holds the running row; each finished row is copied into a new T and stored under its
    /// ID, a later row replacing an earlier one of the same ID.
    /// </summary>
    public void ParseBinToVOByTrdPairs<T>(T cur, T pre, DictionaryView<int, T> dic, Dictionary<int, string> propertyIndexDict) where T : TableVO, new()
    {
        FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public);
        CopyFields(fields, pre, cur);
        int rowCount = m_Reader.ReadInt();
        for (int row = 0; row < rowCount; row++)
        {
            int pairCount = m_Reader.ReadByte();
            for (int i = 0; i < pairCount; i++)
            {
                int index = m_Reader.ReadByte();
                string fieldName;
                if (!propertyIndexDict.TryGetValue(index, out fieldName))
                {
                    throw new FormatException("Unknown property index " + index + " for " + typeof(T).Name);
                }
                FieldInfo field = typeof(T).GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);
                field.SetValue(cur, ReadValue(field.FieldType));
            }
            T vo = new T();
            CopyFields(fields, cur, vo);
            dic[vo.ID] = vo;
        }
        m_Reader.Dispose();
    }

    private object ReadValue(Type type)
    {
        if (type == typeof(int) || type.IsEnum)
        {
            int value = m_Reader.ReadInt();
            return type.IsEnum ? Enum.ToObject(type, value) : (object)value;
        }
        if (type == typeof(string))
        {
            return m_Reader.ReadString(true);
        }
        if (type == typeof(float))
        {
            return m_Reader.ReadFloat();
        }
        if (type == typeof(double))
        {
            return (double)m_Reader.ReadFloat();
        }
        if (type == typeof(bool))
        {
            return m_Reader.ReadByte() != 0;
        }
        if (type == typeof(Vector3))
        {
            return new Vector3(m_Reader.ReadFloat(), m_Reader.ReadFloat(), m_Reader.ReadFloat());
        }
        if (type == typeof(int[]))
        {
            return m_Reader.ReadIntArray();
        }
        if (type == typeof(float[]))
        {
            return m_Reader.ReadFloatArray();
        }
        if (type == typeof(double[]))
        {
            float[] values = m_Reader.ReadFloatArray();
            return values == null ? null : Array.ConvertAll(values, f => (double)f);
        }
        if (type == typeof(string[]))
        {
            return m_Reader.ReadStringArray();
        }
        throw new NotSupportedException("No binary form for " + type.Name);
    }

    /// <summary>
    /// Property index to field name for a table class: 0 is ID, then its own public fields in
    /// the order they are declared.
    /// </summary>
    public static Dictionary<int, string> BuildPropertyIndexDict(Type type)
    {
        Dictionary<int, string> dict = new Dictionary<int, string>();
        dict.Add(0, "ID");
        FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
        for (int i = 0; i < fields.Length; i++)
        {
            dict.Add(i + 1, fields[i].Name);
        }
        return dict;
    }

    /// <summary>
    /// Reads the binary table xmlName of the bundle into a new dictionary. A missing bundle or
    /// asset is reported and gives null.
    /// </summary>
    public static DictionaryView<int, T> LoadBinTable<T>(AssetBundle bundle, string resName, string xmlName, T cur, T pre, Dictionary<int, string> propertyIndexDict) where T : TableVO, new()
    {
        if (null == bundle)
        {
            GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGHUANCUNZHONGMEI2339"), resName));
            return null;
        }
        xmlName = XmlManager.GetOnlyFileName(xmlName);
        TextAsset textAsset = bundle.LoadAsset(xmlName) as TextAsset;
        if (null == textAsset)
        {
            GError.AddErrMsg(string.Format(Localization.Get("STR_YICHANGCONGHUANCUNHUO2340"), resName, xmlName));
            return null;
        }
        VOBinOperator voBin = new VOBinOperator();
        voBin.SetBuffer(textAsset.bytes);
        UnityEngine.Object.DestroyImmediate(textAsset, true);
        DictionaryView<int, T> voDic = new DictionaryView<int, T>();
        voBin.ParseBinToVOByTrdPairs(cur, pre, voDic, propertyIndexDict);
        return voDic;
    }

    /// <summary>
    /// Logs each row of oldRows that the loaded table lacks or holds with other values.
    /// </summary>
    public static void CompareWithTable<T>(DictionaryView<int, T> oldRows, string xmlName) where T : TableVO, new()
    {
        bool allSame = true;
        foreach (KeyValuePair<int, T> item in oldRows)
        {
            T newVO = ConfigVO<T>.Instance.GetData(item.Key);
            string fieldName;
            object val1;
            object val2;
            if (newVO == null)
            {
                UnityEngine.Debug.LogError("新表中不存在的数据ID=" + item.Key);
            }
            else if (!XmlDataManager.EqualL(item.Value, newVO, out fieldName, out val1, out val2))
            {
                UnityEngine.Debug.LogError(string.Format("{4}表格加载值不相同ID={0} fieldName={1} val1={2} val2={3}", item.Key, fieldName, val1, val2, typeof(T)));
                allSame = false;
            }
        }
        if (allSame)
        {
            UnityEngine.Debug.LogError("表格数据验证完成，完全一致：" + xmlName);
        }
    }

    private static void CopyFields<T>(FieldInfo[] fields, T from, T to)
    {
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].SetValue(to, fields[i].GetValue(from));
        }
    }
}
