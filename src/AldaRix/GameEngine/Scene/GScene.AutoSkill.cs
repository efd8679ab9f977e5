/*
 * Picks the leader's skills. The default skill is used when it has skill data, is off cooldown and
 * is affordable; otherwise the occupation's basic attack is used. Auto-fight skills come from
 * SkillManager and are refused while the leader is attacking or casting.
 */
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 主角是否还在施放一个技能(施法动作中且有当前技能)
        /// </summary>
        private bool IsMagicWaiting(int occupation)
        {
            // A Magic action with CurrentMagic 0 does not count as waiting.
            return Leader.Action == GActions.Magic && Leader.CurrentMagic > 0;
        }

        /// <summary>
        /// 攻击时自动使用的技能：默认技能(已学会、不在冷却、魔法足够)，
        /// 按住 shift 或默认技能不能用时用职业普攻
        /// </summary>
        private int GetAutoUseSkillID(bool shiftPressed)
        {
            int skillID = Global.Data.roleData.DefaultSkillID;
            // The checks stop early, so a skill with no skill data never reaches the cooldown or
            // magic checks.
            if (shiftPressed || skillID <= 0 || SkillManager.GetSkillDataByID(skillID) == null
                || SkillManager.SkillCoolDown(skillID) || !SkillNeedMagicVOk(skillID))
            {
                skillID = SkillManager.GetOccAttackSkillID(Global.Data.roleData.Occupation);
            }
            return skillID;
        }

        /// <summary>
        /// 自动使用的技能的攻击距离
        /// </summary>
        private int GetSkillAttackGridNum()
        {
            return GetSkillAttackGridNum(GetAutoUseSkillID(false));
        }

        /// <summary>
        /// 自动战斗当前可以施放的技能
        /// </summary>
        private int GetAutoFightSkillID()
        {
            return SkillManager.GetAutoFightSkillID();
        }

        /// <summary>
        /// 主角没在攻击或施法，且有可自动施放的技能
        /// </summary>
        private bool CanUseAutoFightSkillID()
        {
            // A normal attack blocks auto-fight skills just as a cast in progress does.
            if (Leader.Action == GActions.Attack || IsMagicWaiting(Leader.Occupation))
            {
                return false;
            }
            return SkillManager.IsAutoFightSkill(GetAutoFightSkillID());
        }
    }
}
