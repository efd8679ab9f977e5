/*
 * Describes one exchange entry per BaoZangType, with display fields and two pipe-separated string
 * columns, NeedJiFen and LimitTime, that hold one integer per tag. GetJiFenByTag and
 * GetLimitTimeByTag pick the value at a tag index from those columns, and GetVoByType finds the
 * entry for a type in the loaded list.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;
public class BaoZangDuiHuanVO : TableVO
{
    public int BaoZangType;

    public int TypeIcon;

    public string TypeTitle;

    public string TypeDes;

    public string NeedJiFen;

    public string DuiHuanItem;

    public string LimitTime;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("BaoZangType", ref this.BaoZangType);
        xml.ParseInt("TypeIcon", ref this.TypeIcon);
        xml.ParseStr("TypeTitle", ref this.TypeTitle);
        xml.ParseStr("TypeDes", ref this.TypeDes);
        xml.ParseStr("NeedJiFen", ref this.NeedJiFen);
        xml.ParseStr("DuiHuanItem", ref this.DuiHuanItem);
        xml.ParseStr("LimitTime", ref this.LimitTime);
    }

    /// <summary>
    /// Splits LimitTime on '|' and parses the segment at index tag. For "10|20|30", tag 1 gives 20
    /// and tag 3 gives -1. An empty column or an empty segment also gives -1, a non-numeric segment
    /// makes int.Parse throw, and tag must not be negative.
    /// </summary>
    public int GetLimitTimeByTag(int tag)
    {
        if (string.IsNullOrEmpty(this.LimitTime))
        {
            return -1;
        }
        string[] strArray = this.LimitTime.Split(new char[] { '|' });
        if ((strArray != null) && (strArray.Length > tag))
        {
            string str = strArray[tag];
            if (!string.IsNullOrEmpty(str))
            {
                return int.Parse(str);
            }
        }
        return -1;
    }

    /// <summary>
    /// Applies the same rule as GetLimitTimeByTag to NeedJiFen; for "5||8", tag 1 yields -1.
    /// </summary>
    public int GetJiFenByTag(int tag)
    {
        if (string.IsNullOrEmpty(this.NeedJiFen))
        {
            return -1;
        }
        string[] strArray = this.NeedJiFen.Split(new char[] { '|' });
        if ((strArray != null) && (strArray.Length > tag))
        {
            string str = strArray[tag];
            if (!string.IsNullOrEmpty(str))
            {
                return int.Parse(str);
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the first entry in list order whose BaoZangType equals type, or null.
    /// </summary>
    public static BaoZangDuiHuanVO GetVoByType(int type)
    {
        ListView<BaoZangDuiHuanVO> dataList = ConfigVO<BaoZangDuiHuanVO>.Instance.GetDataList();
        if ((dataList != null) && (dataList.Count > 0))
        {
            ListView<BaoZangDuiHuanVO>.Enumerator enumerator = dataList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.BaoZangType == type)
                {
                    return enumerator.Current;
                }
            }
        }
        return null;
    }
}
