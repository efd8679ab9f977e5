// Stand-in for the game's servers: the skills' awakening (Config/Common/MagicAwake.xml: a main skill's stages,
// JueXingLv from 1, each open or not, IsOpen, with its money, JueXingCost, its goods, GoodsStr, and the progress a
// press gives, SuccessRate, of the 100 a stage needs). A press (CMD_SPR_UPSKILLAWAKE roleID:skillID) on a skill the
// role has learnt at its SkillLevelUp.xml MaxLevel with both child skills (SkillAct.xml's ChildSkill) learnt, whose
// next stage is open, takes its money and goods and adds its progress; 100 reached, the stage is reached and the
// progress starts again from 0. Answered succeeded:skillID:progress (1 with the progress after the press, 0 refused).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class SkillAwake : ICommandArea
    {
        private const int StageProgress = 100;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_UPSKILLAWAKE, Awake);
        }

        private static bool Ready(Store.Role role, int skillID)
        {
            Store.Skill skill = role.Skills.FirstOrDefault(k => k.SkillID == skillID);
            XElement levels = ConfigRows.Row("Config/SkillLevelUp.xml", "JiNeng", skillID);
            string[] children = ConfigRows.Str(ConfigRows.Row("Config/SkillAct.xml", "SkillAct", skillID), "ChildSkill").Split(',', StringSplitOptions.RemoveEmptyEntries);
            return skill != null && levels != null && skill.SkillLevel >= ConfigRows.Int(levels, "MaxLevel") && children.Length > 0
                && children.All(c => role.Skills.Any(k => k.SkillID.ToString() == c));
        }

        private static void Awake(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int skillID = request.IntField(1);
            bool succeeded = false;
            List<SCModGoods> changes = null;
            int progress = 0;
            connection.Server.Store.Change(role, r =>
            {
                int level;
                r.Vessel.AwakeLevels.TryGetValue(skillID, out level);
                r.Vessel.AwakeExp.TryGetValue(skillID, out progress);
                XElement stage = ConfigRows.Rows("Config/Common/MagicAwake.xml", "MagicAwake").FirstOrDefault(x => ConfigRows.Int(x, "SkillID") == skillID && ConfigRows.Int(x, "JueXingLv") == level + 1);
                if (stage == null || ConfigRows.Int(stage, "IsOpen") != (int)ESkillAwake.Open || !Ready(r, skillID) || r.Money1 < ConfigRows.Int(stage, "JueXingCost"))
                {
                    return;
                }
                changes = Growth.Take(r, Growth.Costs(ConfigRows.Str(stage, "GoodsStr")));
                if (changes == null)
                {
                    return;
                }
                r.Money1 -= ConfigRows.Int(stage, "JueXingCost");
                progress += ConfigRows.Int(stage, "SuccessRate");
                if (progress >= StageProgress)
                {
                    progress = 0;
                    r.Vessel.AwakeLevels[skillID] = level + 1;
                }
                r.Vessel.AwakeExp[skillID] = progress;
                succeeded = true;
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_UPSKILLAWAKE, string.Join(":", succeeded ? 1 : 0, skillID, progress));
        }
    }
}
