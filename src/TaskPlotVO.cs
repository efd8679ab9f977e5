using System.Collections.Generic;
using AldaRix.GameFramework.Logic;

/// <summary>
/// 对话剧情
/// </summary>
public class TaskPlotVO : TableVO
{
    /// <summary>
    /// 目标类型
    /// </summary>
    public int OccupCondition;

    /// <summary>
    /// 主角选项ID
    /// </summary>
    public int TriggerCondition;

    /// <summary>
    /// 延迟进入后续对话时间
    /// </summary>
    public int TimeParameters;

    /// <summary>
    /// 后置引导
    /// </summary>
    public int PostWizardID;

    /// <summary>
    /// 后置功能界面开启
    /// </summary>
    public int PostOpenID;

    /// <summary>
    /// 剧情内容
    /// </summary>
    public List<TalkTextNode> Content;

    /// <summary>
    /// 完成剧情对话后出战斗CG 或者为 地图传送点ID
    /// </summary>
    public int FinishCG;

    /// <summary>
    /// 播放身边事件
    /// </summary>
    public string TalkSoundID;

    /// <summary>
    /// Every integer column is given -1 as its fallback, so -1 can mean "not set" for the
    /// conditions, wizard, open and CG ids.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        ID = xml.GetAttributeInt("ID", -1);
        OccupCondition = xml.GetAttributeInt("OccupCondition", -1);
        TriggerCondition = xml.GetAttributeInt("TriggerCondition", -1);
        TimeParameters = xml.GetAttributeInt("TimeParameters", -1);
        PostWizardID = xml.GetAttributeInt("PostWizardID", -1);
        PostOpenID = xml.GetAttributeInt("PostOpenID", -1);
        FinishCG = xml.GetAttributeInt("FinishCG", -1);
        TalkSoundID = xml.GetAttributeStr("TalkSoundID");

        // Content arrives as one attribute string and is turned into the node list on each call,
        // replacing any earlier list.
        string str = xml.GetAttributeStr("Content");

        Content = Super.ParseTalkTextInfo(str);
    }
}
