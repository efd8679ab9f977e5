using Mellalia.Xml;


using UnityEngine;
/// <summary>
/// 悬赏任务VO
/// </summary>
public class XuanShangTaskVO : TableVO
{

   
    /// <summary>
    /// 任务分类
    /// </summary>
    public int TaskClass;

    /// <summary>
    /// 悬赏类型
    /// </summary>
    public int XuanShangType;

    /// <summary>
    /// 最低等级
    /// </summary>
    public int MinLevel;

    /// <summary>
    /// UI显示前三阶职业
    /// </summary>
    public int OccupCondition;

    /// <summary>
    /// 任务品质
    /// </summary>
    public int TaskQuality;

    /// <summary>
    /// 悬赏目标展示
    /// </summary>
    public string TargetTest;

    /// <summary>
    /// 悬赏奖励展示
    /// </summary>
    public string SelfTarget;

    /// <summary>
    /// 玩法说明展示
    /// </summary>
    public string HelpTarget;

    /// <summary>
    /// 奖励内容
    /// </summary>
    public string Taskaward;

    /// <summary>
    /// 寻路目标东大陆
    /// </summary>
    public int MapCode2;

    /// <summary>
    /// 寻路目标西大陆
    /// </summary>
    public int MapCode1;

    /// <summary>
    /// 任务描述
    /// </summary>
    public string TaskDis;

    /// <summary>
    /// Does not call base.CopyFrom, so ID is read here directly from the ID attribute.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TaskClass", ref TaskClass);
        xml.ParseInt("XuanShangType", ref XuanShangType);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("OccupCondition", ref OccupCondition);
        xml.ParseInt("TaskQuality", ref TaskQuality);
        xml.ParseInt("MapCode2", ref MapCode2);
        xml.ParseInt("MapCode1", ref MapCode1);

        xml.ParseStr("TargetTest", ref TargetTest);
        xml.ParseStr("SelfTarget", ref SelfTarget);
        xml.ParseStr("HelpTarget", ref HelpTarget);
        xml.ParseStr("Taskaward", ref Taskaward);
        xml.ParseStr("TaskDis", ref TaskDis);
    }

    /// <summary>
    /// 获取悬赏任务VO
    /// </summary>
    public static XuanShangTaskVO GetXSTaskVO(int id)
    {
        XuanShangTaskVO vo = null;
        var iter = ConfigVO<XuanShangTaskVO>.Instance.GetData().GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.ID == id)
            {
                vo = iter.Current.Value;
                break;
            }
        }
        return vo;
    }
}
