/*
 * Holds one arena battle row: map and line, the wait, prepare, fight and clear durations in
 * seconds, ZhuanSheng and level bounds, entry counts, award, image, gift and drop settings, timer
 * intervals and IsKingScene. CopyFrom reads ID and then each field by its attribute name.
 * GetAllData copies all rows into a new ListView, and GetData finds one by ID.
 */
using System;
using Mellalia.Xml;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

public class ArenaBattleVO : TableVO
{
    public Int32 MapCode;
    public String TimePoints;
    public Int32 LineID;
    public Int32 WaitingEnterSecs;
    public Int32 PrepareSecs;
    public Int32 FightingSecs;
    public Int32 ClearRolesSecs;
    public Int32 MinZhuanSheng;
    public Int32 MinLevel;
    public Int32 MaxZhuanSheng;
    public Int32 MaxLevel;
    public Int32 MinRequestNum;
    public Int32 MaxEnterNum;
    //活动奖励
    public String Award;
    public string Image;
    //第N个玩家报名成功后赠送一个礼包
    public Int32 FallGiftNum;
    //对应的随机掉落包ID
    public Int32 FallID;
    //需要赠送的礼包IDs,第一个对应的第一个随机掉落包，以此类推
    public string GiveGoodsIDs;
    //每n秒增加1点经验
    public int AddExpSecs;
    //乱斗战场：每N秒检测玩家当前存活人数
    public int NotifyBattleKilledNumSecs;
    /// <summary>
    /// 是否是皇城战
    /// </summary>
    public int IsKingScene;

    public ArenaBattleVO()
    { }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("MapCode", ref MapCode);
        xml.ParseStr("TimePoints", ref TimePoints);
        xml.ParseInt("LineID", ref LineID);
        xml.ParseInt("WaitingEnterSecs", ref WaitingEnterSecs);
        xml.ParseInt("PrepareSecs", ref PrepareSecs);
        xml.ParseInt("FightingSecs", ref FightingSecs);
        xml.ParseInt("ClearRolesSecs", ref ClearRolesSecs);
        xml.ParseInt("MinZhuanSheng", ref MinZhuanSheng);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MaxZhuanSheng", ref MaxZhuanSheng);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseInt("MinRequestNum", ref MinRequestNum);
        xml.ParseInt("MaxEnterNum", ref MaxEnterNum);
        xml.ParseStr("Award", ref Award);
        xml.ParseStr("Image", ref Image);
        xml.ParseInt("FallGiftNum", ref FallGiftNum);
        xml.ParseInt("FallID", ref FallID);
        xml.ParseStr("GiveGoodsIDs", ref GiveGoodsIDs);
        xml.ParseInt("AddExpSecs", ref AddExpSecs);
        xml.ParseInt("NotifyBattleKilledNumSecs", ref NotifyBattleKilledNumSecs);
        xml.ParseInt("IsKingScene", ref IsKingScene);
    }

    /// <summary>
    /// Each call returns a new ListView holding every row, in the order the dictionary enumerator
    /// gives.
    /// </summary>
    public static ListView<ArenaBattleVO> GetAllData()
    {
        ListView<ArenaBattleVO> ArenaBattleT = new ListView<ArenaBattleVO>();
        DictionaryView<int, ArenaBattleVO> temp = ConfigVO<ArenaBattleVO>.Instance.GetData();
        DictionaryView<int, ArenaBattleVO>.Enumerator enumrator = temp.GetEnumerator();
        while (enumrator.MoveNext())
        {
            var data = enumrator.Current;
            ArenaBattleT.Add(data.Value);
        }
        return ArenaBattleT;
    }

    /// <summary>
    /// Walks the whole table comparing IDs; with no match the caller receives a new default
    /// ArenaBattleVO rather than null, so its MapCode and times read as 0.
    /// </summary>
    public static ArenaBattleVO GetData(int Id)
    {
        ArenaBattleVO ArenaBattleT = new ArenaBattleVO();
        DictionaryView<int, ArenaBattleVO> temp = ConfigVO<ArenaBattleVO>.Instance.GetData();
        DictionaryView<int, ArenaBattleVO>.Enumerator enumrator = temp.GetEnumerator();
        while (enumrator.MoveNext())
        {
            var data = enumrator.Current;
            if (Id == data.Value.ID)
            {
                ArenaBattleT = data.Value;
                break;
            }

        }
        return ArenaBattleT;
    }
}
