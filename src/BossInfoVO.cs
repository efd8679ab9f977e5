/*
 * Holds one boss entry for display: name, level, map entry level, ZhanLi and goods list kept as
 * strings, plus Scale, YPos and HongDian. Static members look an entry up by ID, enumerate the
 * live table or count its entries.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;
/// <summary>
/// boss信息
/// </summary>

public class BossInfoVO : TableVO
{

    public string Name;

    public string Level;

    public string MapEnterLevel;

    public float Scale;

    public string ZhanLi;

    public string GoodsList;

    public int YPos;

    public int HongDian;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The base TableVO implementation fills the inherited fields before the boss columns are
        // read.
        base.CopyFrom(xml);

        xml.ParseStr("Name", ref this.Name);
        xml.ParseStr("Level", ref this.Level);
        xml.ParseStr("MapEnterLevel", ref this.MapEnterLevel);
        xml.ParseFloat("Scale", ref this.Scale);
        xml.ParseStr("ZhanLi", ref this.ZhanLi);
        xml.ParseStr("GoodsList", ref this.GoodsList);
        xml.ParseInt("YPos", ref this.YPos);
        xml.ParseInt("HongDian", ref this.HongDian);

    }

    /// <summary>
    /// 返回根据ID获取BossInfo数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static BossInfoVO GetDataByID(int id)
    {
        return ConfigVO<BossInfoVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 须要boss信息的时候将全部的boss都列出来
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, BossInfoVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<BossInfoVO>.Instance.GetData().GetEnumerator();
    }

    public static int TotalCount
    {
        get
        {
            // Reads the table's current count on each access, so the value reflects whatever data
            // ConfigVO holds at that moment.
            return ConfigVO<BossInfoVO>.Instance.GetData().Count;
        }
    }

}
