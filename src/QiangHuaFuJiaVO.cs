/*
 * Defines one enhancement bonus row. Its EquipType attribute is parsed from a comma-separated list
 * into integers.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Contract;
 
/// <summary>
/// 强化附加属性配置vo
/// </summary>
public class QiangHuaFuJiaVO : TableVO
{

    public int QiangHuaLevel;
    public int Decorations;
    /// <summary>
    /// The list is created with the object and CopyFrom only appends to it. A second CopyFrom on
    /// the same instance adds the types again.
    /// </summary>
    public List<int> EquipType = new List<int>();

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("QiangHuaLevel", ref QiangHuaLevel);   
        xml.ParseInt("Decorations", ref Decorations);   
         
        string eSubTypeStr = null;
        xml.ParseStr("EquipType", ref  eSubTypeStr);
        if (!string.IsNullOrEmpty(eSubTypeStr))
        {
            // "1,3,5" becomes [1,3,5]. An empty piece or non-numeric text makes Convert.ToInt32
            // throw.
            string[] typeItem = eSubTypeStr.Split(',');
            if (null != typeItem && typeItem.Length > 0)
            {
                for (int i = 0; i < typeItem.Length; i++)
                {
                    EquipType.Add(Convert.ToInt32(typeItem[i]));
                }
            }
        }

    }
}
