/*
 * Holds one row of a map-keyed configuration table read from XML, and offers two static lookups
 * over the shared ConfigVO<DemonVO> table. CopyFrom fills each field from the attribute of the
 * same name, except that the row ID comes from the MapCode attribute. GetAllData and GetData both
 * walk the dictionary returned by ConfigVO<DemonVO>.Instance.GetData(), so they see rows only
 * after that table has been loaded.
 */
using AldaRix.Common;
using Server.Data;
using Mellalia.Xml;

public class DemonVO : TableVO
{
    public string Name;
    public int MinChangeLife;
    public int MinLevel;
    public int MaxChangeLife;
    public int MaxLevel;
    public int ZhanLi;
    public string Award;
    public string Image;
    public int MaxEnter;
    public int GoodsIDs;
    public int MaxPlayer;
    public string MonsterID;
    public string MonsterNumber;
    public string MonsterPos;
    public int MonsterSum;
    public string SuccessConditions;
    public int TimeModulus;
    public int ExpModulus;
    public int MoneyModulus;
    public string AwardItem1;
    public string BeginTime;
    public int DurationTime;
    public int LeaveTime;
    public string StartText;
    public string Text;
    public string PrepareTime;
    public string TimeInterval;

    public override void CopyFrom(XElement xml)
    {
        // The key is taken from MapCode, not from an ID attribute, so ID here is the map code and
        // GetData(mapCode) finds the row.
        xml.ParseInt("MapCode", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("MinChangeLife", ref MinChangeLife);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MaxChangeLife", ref MaxChangeLife);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseInt("ZhanLi", ref ZhanLi);
        xml.ParseStr("Award", ref Award);
        xml.ParseStr("Image", ref Image);
        xml.ParseInt("MaxEnter", ref MaxEnter);
        xml.ParseInt("GoodsIDs", ref GoodsIDs);
        xml.ParseInt("MaxPlayer", ref MaxPlayer);
        xml.ParseStr("MonsterID", ref MonsterID);
        xml.ParseStr("MonsterNumber", ref MonsterNumber);
        xml.ParseStr("MonsterPos", ref MonsterPos);
        xml.ParseInt("MonsterSum", ref MonsterSum);
        xml.ParseStr("SuccessConditions", ref SuccessConditions);
        xml.ParseInt("TimeModulus", ref TimeModulus);
        xml.ParseInt("ExpModulus", ref ExpModulus);
        xml.ParseInt("MoneyModulus", ref MoneyModulus);
        xml.ParseStr("AwardItem1", ref AwardItem1);
        xml.ParseStr("BeginTime", ref BeginTime);
        xml.ParseInt("DurationTime", ref DurationTime);
        xml.ParseInt("LeaveTime", ref LeaveTime);
        xml.ParseStr("StartText", ref StartText);
        xml.ParseStr("Text", ref Text);
        xml.ParseStr("PrepareTime", ref PrepareTime);
        xml.ParseStr("TimeInterval", ref TimeInterval);
    }

    /// <summary>
    /// 获取所有数据
    /// </summary>
    public static ListView<DemonVO> GetAllData()
    {
        // Returns a new list on each call, filled in the dictionary's enumeration order; adding to
        // or removing from it leaves the table unchanged.
        ListView<DemonVO> list = new ListView<DemonVO>();
        DictionaryView<int, DemonVO> dic = ConfigVO<DemonVO>.Instance.GetData();
        DictionaryView<int, DemonVO>.Enumerator e = dic.GetEnumerator();
        while (e.MoveNext())
        {
            var item = e.Current;
            list.Add(item.Value);
        }
        return list;
    }

    public static DemonVO GetData(int Id)
    {
        // Starts as a blank instance, so a missing ID yields an empty DemonVO, not null; callers
        // must check fields such as Name rather than compare with null.
        var instance = new DemonVO();
        var dic= ConfigVO<DemonVO>.Instance.GetData();
        DictionaryView<int, DemonVO>.Enumerator e = dic.GetEnumerator();
        while (e.MoveNext())
        {
            var item = e.Current;
            // Compares the stored ID field instead of using the dictionary key, in a linear scan
            // that stops at the first match.
            if (Id==item.Value.ID)
            {
                instance= item.Value;
                break;
            }
        }
        return instance;
    }
}
