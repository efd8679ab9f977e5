/*
 * Defines two investment welfare rows. The main row reads its ID from MainID and holds page,
 * minimum VIP, next row, price and tip values. The child row holds a goal type, a goal string, a
 * reward type and count, and tip texts. The child's GetLevelLimit extracts the level part of the
 * goal string.
 */
using System;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;


public class FuLiTouZiVO : TableVO
{
    public int PageID;//福利点击弹出的ui窗口id
    public int MinVip;
    public int NextID;
    public int Price;
    public string Tips_1;

    public FuLiTouZiVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("MainID", ref ID);
        xml.ParseInt("PageID", ref PageID);
        xml.ParseInt("MinVip", ref MinVip);
        xml.ParseInt("NextID", ref NextID);
        xml.ParseInt("Price", ref Price);
        xml.ParseStr("Tips_1", ref Tips_1);
    }
}

public class FuLiTouZiChildVO : TableVO
{
    public int goalType;//0：等级;1：做商人;2：闯副本;3：开孔;4：强化;5：锻造;6：铸魂;7：升级骑乘:8：培养天使
    public string goalNum;//达成条件        格式为  转生，等级
    public int rewardType;
    public int rewardCount;
    public string tip;
    public string beiShuTip;

    public FuLiTouZiChildVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("GoalType", ref goalType);
        xml.ParseStr("GoalNum", ref goalNum);
        xml.ParseInt("RewardType", ref rewardType);
        xml.ParseInt("RewardCount", ref rewardCount);

        xml.ParseStr("Tips", ref tip);
        xml.ParseStr("BeiShu", ref beiShuTip);
    }

    /// <summary>
    /// 转生，等级
    /// </summary>
    /// <returns></returns>
    public string GetLevelLimit()
    {
        // goalNum must not be null here. The second comma field is the level: "2,80" gives "80", a
        // lone "80" gives "0", and a non-numeric second field also gives "0" because TryParse
        // writes 0 on failure.
        string[] str = goalNum.Split(',');

        int index = 0;
        if (str.Length > 1)
            int.TryParse(str[1], out index);

        return index.ToString();
    }
}
