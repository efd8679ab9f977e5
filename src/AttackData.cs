/*
 * Plain data class of five public fields with no behavior.
 */
using UnityEngine;

class AttackData
{
    public string upperAnimName;
    public int skillID;
    public int skillType;
    public int combCount;
    public bool isSkillEnd;
}
