/*
 * Holds a channel ID with its PlatOpenState and answers whether a given channel is open by
 * scanning the ConfigVO<DownloadChannelVO> table.
 */
using AldaRix.Common;
using System;
using Mellalia.Xml;

public class DownloadChannelVO : TableVO
{
    public string ChannelID;
    public int PlatOpenState;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("ChannelID", ref this.ChannelID);
        xml.ParseInt("PlatOpenState", ref this.PlatOpenState);
    }

    public static DownloadChannelVO GetDataByID(int id)
    {
        return ConfigVO<DownloadChannelVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, DownloadChannelVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<DownloadChannelVO>.Instance.GetData().GetEnumerator();
    }

    public static bool IsPlatOpenByChannelID(string ChannelID)
    {
        // Open is the default: a null or empty channel, or one with no matching row, returns true.
        if (string.IsNullOrEmpty(ChannelID))
        {
            return true;
        }
        var enumerator = GetEnumrator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value == null)
            {
                continue;
            }
            var v = enumerator.Current;
            // This is a case-sensitive ordinal match; the first matching row decides, and only
            // PlatOpenState 1 counts as open, so 0 or 2 returns false.
            if (string.Equals(v.Value.ChannelID, ChannelID))
            {
                return enumerator.Current.Value.PlatOpenState == 1;
            }
        }
        return true;
    }
}
