/*
 * Plain data holders with no logic: one groups refining maps, fighting force, personality counts,
 * limit flags and a refining object; the other pairs a property id with its value and battle
 * force.
 */
using System.Collections.Generic;

public class GodHeadsData
{
    //个性精炼
    public Dictionary<int, int> RefiningProps = new Dictionary<int, int>();
    /// <summary>
    /// Both maps start empty rather than null, so callers can add entries without creating them
    /// first.
    /// </summary>
    public Dictionary<int, int> RefiningNoSaveProps = new Dictionary<int, int>();

    //战力属性
    public float FightingForce { get; set; }

    //个性数量
    public int PersonalityCount { get; set; }

    //主个性ID
    public int MainPersonalityId { get; set; }

    //个性的最大值
    public int MaxPersonalityValue { get; set; }

    //全部达到上限
    public bool WhetherAllReachLimit { get; set; }

    //是否全屬性
    public bool WhetherFullStage { get; set; }

    //个性精炼
    public GodheadRefiningVO RefiningVo { get; set; }
}
public class GodHeadPropertyData
{
    /// <summary>
    /// Sets all three properties at once; each stays writable afterwards.
    /// </summary>
    public GodHeadPropertyData(int nPropId, float nPropValue, float nBattleForce)
    {
        PropertyId = nPropId;
        PropertyValue = nPropValue;
        BattleForce = nBattleForce;
    }


    //属性ID
    public int PropertyId { get; set; }

    //属性的值
    public float PropertyValue { get; set; }

    //属性战力   
    public float BattleForce { get; set; }
}
