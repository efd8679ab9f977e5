/*
 * Maps rows with ID, StarRank, EndRank and Award from XML, and offers an ID lookup and a full list
 * over the ConfigVO<DuanWeiPaiHangVO> table.
 */
using AldaRix.Common;
using Mellalia.Xml;

internal class DuanWeiPaiHangVO : TableVO
{
    public int StarRank;
    public int EndRank;
    public string Award;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("StarRank", ref this.StarRank);
        xml.ParseInt("EndRank", ref this.EndRank);
        xml.ParseStr("Award", ref this.Award);
    }

    public static DuanWeiPaiHangVO GetDuanWeiPaiHangVO(int id)
    {
        // Stays null when no row has this ID, so callers must null-check; the scan compares each
        // row's ID field and stops at the first match.
        DuanWeiPaiHangVO result = null;
        DictionaryView<int, DuanWeiPaiHangVO>.Enumerator enumerator = ConfigVO<DuanWeiPaiHangVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.ID == id)
            {
                result = enumerator.Current.Value;
                break;
            }
        }
        return result;
    }
    public static ListView<DuanWeiPaiHangVO> GetAllData()
    {
        // A fresh list in enumeration order; changing it does not touch the table.
        ListView<DuanWeiPaiHangVO> list = new ListView<DuanWeiPaiHangVO>();
        DictionaryView<int, DuanWeiPaiHangVO> dic = ConfigVO<DuanWeiPaiHangVO>.Instance.GetData();
        DictionaryView<int, DuanWeiPaiHangVO>.Enumerator e = dic.GetEnumerator();
        while (e.MoveNext())
        {
            var item = e.Current;
            list.Add(item.Value);
        }
        return list;
    }
}
