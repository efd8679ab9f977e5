/*
 * Holds one battle activity row: map and line, timing in seconds for waiting, preparing, fighting
 * and clearing roles, entry limits by level and ZhuanSheng, and reward and drop settings, with
 * TimePoints, Award, Image and GiveGoodsIDs kept as raw strings. CopyFrom fills the row from one
 * XML element. Of the two static helpers over the shared ConfigVO table, one copies every row into
 * a list and the other finds a row by ID.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;
public class BattleVO : TableVO
{
    public int MapCode;

    public int LineID;

    public int WaitingEnterSecs;

    public string TimePoints;

    public int FightingSecs;

    public int PrepareSecs;

    public int ClearRolesSecs;

    public int MinZhuanSheng;

    public int MinLevel;

    public int MinRequestNum;

    public int MaxEnterNum;

    public string Award;

    public string Image;

    public int FallGiftNum;

    public int FallID;

    public string GiveGoodsIDs;

    public int AddExpSecs;

    public int NotifyBattleKilledNumSecs;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("MapCode", ref this.MapCode);
        xml.ParseInt("LineID", ref this.LineID);
        xml.ParseInt("WaitingEnterSecs", ref this.WaitingEnterSecs);
        xml.ParseStr("TimePoints", ref this.TimePoints);
        xml.ParseInt("FightingSecs", ref this.FightingSecs);
        xml.ParseInt("PrepareSecs", ref this.PrepareSecs);
        xml.ParseInt("ClearRolesSecs", ref this.ClearRolesSecs);
        xml.ParseInt("MinZhuanSheng", ref this.MinZhuanSheng);
        xml.ParseInt("MinLevel", ref this.MinLevel);
        xml.ParseInt("MinRequestNum", ref this.MinRequestNum);
        xml.ParseInt("MaxEnterNum", ref this.MaxEnterNum);
        xml.ParseInt("FallGiftNum", ref this.FallGiftNum);
        xml.ParseInt("FallID", ref this.FallID);
        xml.ParseInt("AddExpSecs", ref this.AddExpSecs);
        xml.ParseInt("NotifyBattleKilledNumSecs", ref this.NotifyBattleKilledNumSecs);
        xml.ParseStr("Award", ref this.Award);
        xml.ParseStr("Image", ref this.Image);
        xml.ParseStr("GiveGoodsIDs", ref this.GiveGoodsIDs);
    }

    /// <summary>
    /// Builds a new list on each call, so callers may change the list without touching the table.
    /// The list holds the shared row objects themselves, in dictionary enumeration order.
    /// </summary>
    public static ListView<BattleVO> GetAllData()
    {
        ListView<BattleVO> vos = new ListView<BattleVO>();

        DictionaryView<int, BattleVO> data = ConfigVO<BattleVO>.Instance.GetData();
        using (DictionaryView<int, BattleVO>.Enumerator enumerator = data.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                vos.Add(enumerator.Current.Value);
            }
        }
        return vos;
    }

    /// <summary>
    /// An unmatched Id yields a freshly constructed BattleVO with default field values, never null,
    /// so callers cannot detect a miss by testing for null.
    /// </summary>
    public static BattleVO GetData(int Id)
    {
        BattleVO vo = new BattleVO();
        DictionaryView<int, BattleVO> data = ConfigVO<BattleVO>.Instance.GetData();
        using (DictionaryView<int, BattleVO>.Enumerator enumerator = data.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (Id == enumerator.Current.Value.ID)
                {
                    vo = enumerator.Current.Value;
                    break;
                }
            }
        }
        return vo;
    }
}
