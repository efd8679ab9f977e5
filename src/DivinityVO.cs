/*
 * Parses one table row, splitting ExtraProperty up front, and exposes lookup by ID and an
 * enumerator over the loaded ConfigVO<DivinityVO> table.
 */
using AldaRix.Common;
using System;
using Mellalia.Xml;
using UnityEngine;

public class DivinityVO : TableVO
{
    public string ZiDuan;
    public string Name;
    public string RoleProperty;
    public string Description;
    public string ExtraProperty;
    public string Icon;
    public string[] ExtraPropertyArray;

    public override void CopyFrom(XElement xml)
    {
        // base.CopyFrom runs before this type's own attributes are read.
        base.CopyFrom(xml);
        xml.ParseStr("ZiDuan", ref this.ZiDuan);
        xml.ParseStr("Name", ref this.Name);
        xml.ParseStr("RoleProperty", ref this.RoleProperty);
        xml.ParseStr("Description", ref this.Description);
        xml.ParseStr("ExtraProperty", ref this.ExtraProperty);
        xml.ParseStr("Icon", ref this.Icon);
        // Empty pieces are dropped, so "a;;b;" becomes ["a","b"] and an empty string gives an
        // empty array.
        this.ExtraPropertyArray = this.ExtraProperty.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
    }

    public static DivinityVO GetDataByID(int id)
    {
        return ConfigVO<DivinityVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, DivinityVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<DivinityVO>.Instance.GetData().GetEnumerator();
    }
}
