/*
 * Holds one achievement row read from XML and runs linear-scan queries over all rows loaded in
 * ConfigVO<ChengJiuVO>. The row key ID comes from the ChengJiuID attribute, while the field
 * chengJiuID holds the ID attribute. The list queries return empty lists when nothing matches. The
 * single-row queries return a new, empty ChengJiuVO rather than null on a miss, so a null check
 * cannot detect that no row was found.
 */
using System;
using Mellalia.Xml;
using AldaRix.Common;

public class ChengJiuVO : TableVO
{
    public int id;
    public int chengJiuID;
    public int nextID;
    public string name;
    public int chengJiu;
    public int bindZuanShi;
    public int bindYuanBao;
    public int bindMoney;
    public string BindGoods;
    public int ChengJiuType;
    public int Condition;
    public int Notice;
    public int picID;
    public string description;
    public int NeedZhiXian;

    public string TaskAward;

    public string ChengHao;

    public ChengJiuVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        ID = xml.GetAttributeInt("ChengJiuID", -1);
        chengJiuID = xml.GetAttributeInt("ID", -1);
        nextID = xml.GetAttributeInt("NextID", -1);
        name = xml.GetAttributeStr("Name");
        chengJiu = xml.GetAttributeInt("ChengJiu", -1);
        // Each numeric attribute read with GetAttributeInt falls back to -1 when it is missing.
        bindZuanShi = xml.GetAttributeInt("BindZuanShi", -1);
        bindYuanBao = xml.GetAttributeInt("BindYuanBao", -1);
        bindMoney = xml.GetAttributeInt("BindMoney", -1);
        BindGoods = xml.GetAttributeStr("BindGoods");
        ChengJiuType = xml.GetAttributeInt("ChengJiuType", -1);
        // Only the first comma field of Condition is kept. Convert.ToInt32 throws if that field is
        // empty or not numeric.
        string[] condition = xml.GetAttributeStr("Condition").Split(',');
        Condition = Convert.ToInt32(condition[0]);
        Notice = xml.GetAttributeInt("Notice", -1);
        picID = xml.GetAttributeInt("TuPianID", -1);
        description = xml.GetAttributeStr("Description");
        NeedZhiXian = xml.GetAttributeInt("NeedZhiXian", -1);
        TaskAward = xml.GetAttributeStr("TaskAward");
        ChengHao = xml.GetAttributeStr("ChengHao");
    }

    /// <summary>
    /// Filters on chengJiuID, the value of the ID attribute, not on the row key.
    /// </summary>
    public static ListView<ChengJiuVO> GetChengJiuVOListByID(int ChengJiuTypeId)
    {
        DictionaryView<int, ChengJiuVO> k = ConfigVO<ChengJiuVO>.Instance.GetData();
        ListView<ChengJiuVO> ChengJiuVOlist = new ListView<ChengJiuVO>();
        DictionaryView<int, ChengJiuVO>.Enumerator Enumerator = k.GetEnumerator();
        while (Enumerator.MoveNext())
        {
            if (Enumerator.Current.Value.chengJiuID == ChengJiuTypeId)
            {
                ChengJiuVOlist.Add(Enumerator.Current.Value);
            }
        }
        return ChengJiuVOlist;
    }
    /// <summary>
    /// Keeps scanning after a match, so with several matches the last one in enumeration order is
    /// returned.
    /// </summary>
    public static ChengJiuVO GetOneChengJiuVOListByID(int ChengJiuTypeId)
    {
        DictionaryView<int, ChengJiuVO> k = ConfigVO<ChengJiuVO>.Instance.GetData();
        ChengJiuVO ChengJiuVOlist = new ChengJiuVO();
        DictionaryView<int, ChengJiuVO>.Enumerator Enumerator = k.GetEnumerator();
        while (Enumerator.MoveNext())
        {
            if (Enumerator.Current.Value.chengJiuID == ChengJiuTypeId)
            {
                ChengJiuVOlist = Enumerator.Current.Value;
            }
        }
        return ChengJiuVOlist;
    }

    /// <summary>
    /// Matches the row key, which came from the ChengJiuID attribute. GetChengJiuVOByChengJiuID
    /// below does the same comparison, and both return the last match found.
    /// </summary>
    public static ChengJiuVO GetChengJiuVOByID(int id)
    {
        DictionaryView<int, ChengJiuVO> k = ConfigVO<ChengJiuVO>.Instance.GetData();
        ChengJiuVO ChengJiuVOlist = new ChengJiuVO();
        DictionaryView<int, ChengJiuVO>.Enumerator Enumerator = k.GetEnumerator();
        while (Enumerator.MoveNext())
        {
            if (Enumerator.Current.Value.ID == id)
            {
                ChengJiuVOlist = Enumerator.Current.Value;
            }
        }
        return ChengJiuVOlist;
    }

    public static ChengJiuVO GetChengJiuVOByChengJiuID(int ChengJiuID)
    {
        DictionaryView<int, ChengJiuVO> k = ConfigVO<ChengJiuVO>.Instance.GetData();
        ChengJiuVO ChengJiuVOlist = new ChengJiuVO();
        DictionaryView<int, ChengJiuVO>.Enumerator Enumerator = k.GetEnumerator();
        while (Enumerator.MoveNext())
        {
            if (Enumerator.Current.Value.ID == ChengJiuID)
            {
                ChengJiuVOlist = Enumerator.Current.Value;
            }
        }
        return ChengJiuVOlist;
    }

    /// <summary>
    /// Filters on the ChengJiuType attribute; matching rows keep their enumeration order.
    /// </summary>
    public static ListView<ChengJiuVO> GetChengJiuVOByChengJiuType(int ChengJiuTypeId)
    {
        DictionaryView<int, ChengJiuVO> k = ConfigVO<ChengJiuVO>.Instance.GetData();
        ListView<ChengJiuVO> ChengJiuVOlist = new ListView<ChengJiuVO>();
        DictionaryView<int, ChengJiuVO>.Enumerator Enumerator = k.GetEnumerator();
        while (Enumerator.MoveNext())
        {
            if (Enumerator.Current.Value.ChengJiuType == ChengJiuTypeId)
            {
                ChengJiuVOlist.Add(Enumerator.Current.Value);
            }
        }
        return ChengJiuVOlist;
    }

}
