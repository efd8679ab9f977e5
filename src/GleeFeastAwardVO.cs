/// <summary>
/// 娱乐盛宴-表
/// </summary>

public class GleeFeastAwardVO : TableVO
{
    public int NPCID;//-NPCID（为了在野外地图显示Npc，需要写NPC的ID.有些只是活动，不会显示Npc就不用填了。）
    public int MapCode;//-地图编号
    public int X;//-位置X
    public int Y;//-位置Y
    public int Direction;//-方向
    /// <summary>
    /// The format rules for this field live in the table. This class only stores the raw string.
    /// </summary>
    public string ProhibitedTime;//-禁用时间(可以填多项用|+{时间段}号分割开,没数据用{0}代替,如果是文本就用{},不要加文本标识符)
    public string BeginTime;//-开始时间
    public string OverTime;//-结束时间
    public int FunctionID;//-功能 ID
    public string Picture;//-图片
    /// <summary>
    /// Stored exactly as read. No per-hour growth is computed here.
    /// </summary>
    public int ConductBindJinBi;//-每小时数据间隔(代表后面的几个数据呢,每小时增长几个数据.)
    public int SumNum;//-可领取次数(活动内领次数)
    public int UseNum;//-手动领取次数(活动内领次数)
    public int BindJinBi;//-奖励绑定金币
    public int EXPAward;//-奖励经验
    public int XingHunAward;//-奖励星魂
    public int ZhanGongAward;//-奖励战功
    public int ZuanShiRatio;//-奖励经验提高百分比
    public GleeFeastAwardVO()
    {
    }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("NPCID", ref NPCID);//-NPCID
        xml.ParseInt("MapCode", ref MapCode);//-地图编号
        xml.ParseInt("X", ref X);//-位置X
        xml.ParseInt("Y", ref Y);//-位置Y
        xml.ParseInt("Direction", ref Direction);//-方向
        xml.ParseStr("ProhibitedTime", ref ProhibitedTime);//-禁用时间
        xml.ParseStr("BeginTime", ref BeginTime);//-开始时间
        xml.ParseStr("OverTime", ref OverTime);//-结束时间
        xml.ParseInt("FunctionID", ref FunctionID);//-功能 ID
        xml.ParseStr("Picture", ref Picture);//-图片
        xml.ParseInt("ConductBindJinBi", ref ConductBindJinBi);//-每小时数据间隔(代表后面的几个数据呢,每小时增长几个数据.)
        xml.ParseInt("SumNum", ref SumNum);//-可领取次数(活动内领次数)
        xml.ParseInt("UseNum", ref UseNum);//-手动领取次数(活动内领次数)
        xml.ParseInt("BindJinBi", ref BindJinBi);//-奖励绑定金币
        xml.ParseInt("EXPAward", ref EXPAward);//-奖励经验
        xml.ParseInt("XingHunAward", ref XingHunAward);//-奖励星魂
        xml.ParseInt("ZhanGongAward", ref ZhanGongAward);//-奖励战功
        xml.ParseInt("ZuanShiRatio", ref ZuanShiRatio);//-奖励经验提高百分比
    }
}
