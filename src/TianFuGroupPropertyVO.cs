/*
 * Holds a talent-tree group bonus row and turns its "key,value|key,value" property text into a
 * string-keyed dictionary. GetPropertyDirINT_FLOAT re-keys that dictionary by RoleTipVO ID.
 * GetGroupPropertyByType finds the first row for a tree type in the shared config list.
 */
using AldaRix.GameEngine.Data;
using Mellalia.Xml;

using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Ionic.Zlib;
using AldaRix.GameEngine.Network;
using ProtoBuf;

/// <summary>
/// 天赋组加成属性表
/// </summary>
public class TianFuGroupPropertyVO : TableVO
{
    public int TianFuType;				//	天赋树类型
    public int NeedPoint;				//	专精需要点数，如果需要专精1个属性需要点数0，专精2个属性需要点数1........
    public string Property;              //  天赋属性 例：ZhiLiTemp,xxx
    public int ZhanLi;

    /// <summary>
    /// Filled by CopyFrom; keyed by the text before the comma in each Property segment.
    /// </summary>
    public Dictionary<string, float> PropertyDir = new Dictionary<string, float>();

    public string TreeName;             //  分系的名字
        
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TianFuType", ref TianFuType);
        xml.ParseInt("NeedPoint", ref NeedPoint);
        xml.ParseStr("Property", ref Property);
        xml.ParseStr("TreeName", ref TreeName);
        xml.ParseInt("ZhanLi", ref  ZhanLi);
        #region  加成属性的解析   ZhiLiTemp,xxx
        if (!string.IsNullOrEmpty(Property))
        {
            // Example: "ZhiLiTemp,5|MinJie,3" gives {ZhiLiTemp: 5, MinJie: 3}. Empty segments and
            // segments that do not split into exactly two parts are skipped.
            string[] attr = Property.Split('|');
            if (attr != null && attr.Length > 0)
            {
                for (int j = 0; j < attr.Length; j++)
                {
                    string var = attr[j];
                    if (string.IsNullOrEmpty(var))
                    {
                        continue;
                    }
                    string[] data = var.Split(',');  //  数据格式 ： 756,6|755,6
                    if (data != null && data.Length == 2)
                    {
                        // When a key repeats, the first value is kept and later ones are ignored.
                        if (!PropertyDir.ContainsKey(data[0]))
                        {
                            // float.Parse throws if the value text is not numeric.
                            PropertyDir.Add(data[0], float.Parse(data[1]));
                        }
                    }
                }
            }

        }
        #endregion
    }


    /// <summary>
    /// Returns null rather than an empty dictionary when there are no properties. Keys with no
    /// matching RoleTipVO are dropped, so the result can be smaller than PropertyDir.
    /// </summary>
    public Dictionary<int, float> GetPropertyDirINT_FLOAT()
    {
        if (PropertyDir == null || this.PropertyDir.Count == 0)
        {
            return null;
        }

        Dictionary<int, float> dir = new Dictionary<int, float>();

        Dictionary<string, float>.Enumerator it = this.PropertyDir.GetEnumerator();
        while (it.MoveNext())
        {
            var key = it.Current.Key;
            var value = it.Current.Value;
            var tipVo = RoleTipVO.GetVoByZiDuan(key);
            if (tipVo != null)
            {
                dir[tipVo.ID] = value;
            }
        }

        return dir;
    }

    
    /// <summary>
    /// 获得天赋组加成属性
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static TianFuGroupPropertyVO GetGroupPropertyByType(int type)
    {
        // Scans the list in order and returns the first row of the requested type, or null if none
        // matches.
        var list = ConfigVO<TianFuGroupPropertyVO>.Instance.GetDataList();
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].TianFuType == type)
                {
                    return list[i];
                }
            }
        }
        return null;
    }
}
