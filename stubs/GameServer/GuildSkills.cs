// Stand-in for the game's servers: the guild's skills. A skill's levels are the rows of Config/ZMskillup.xml, keyed as
// the client reads them (level * 1000 + the skill's id % 1000); a skill not raised yet stands at level 1. A raise
// (CMD_SPR_UPGRADE_BANGHUI_SKILL, BangHuiSkillUpgradeReq: type 0 one level, 1 as many as the role can pay for) takes the
// next row's NeedGongXian from the role's merit (BangGong) while the role's level reaches the row's RoleLv, the role is
// in a guild and its guild's level reaches the OpenLv of the guardian (Config/ZMShengShou.xml) that lists the skill;
// it answers BangHuiSkillUpgradeRes with the skill's level after it (RetLev 0 when no level was raised). Begin game
// gives the levels as RoleData.LearnBangHuiSkill. A seed file's GuildSkills part makes the role the leader of a new
// guild of that name and gives it merit.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GuildSkills : ICommandArea
    {
        /// <summary>
        /// The leader's post (BHZhiWu).
        /// </summary>
        private const int ZhiWuLeader = 1;

        public sealed class SeedPart
        {
            public string Guild { get; set; }

            public int BangGong { get; set; }

            /// <summary>
            /// Under the store's lock: the guild made with the role as its leader (unless it is in one), the merit
            /// added.
            /// </summary>
            public void Give(Store store, Store.Role role)
            {
                if (!string.IsNullOrEmpty(Guild) && role.Social.GuildID == 0)
                {
                    store.ChangeSocial(world =>
                    {
                        Guild made = new Guild { ID = world.NextGuildID++, Name = Guild, Bulletin = string.Empty, LeaderID = role.RoleID };
                        made.Members.Add(role.RoleID);
                        world.Guilds.Add(made);
                        role.Social.GuildID = made.ID;
                        role.Social.ZhiWu = ZhiWuLeader;
                        return made;
                    });
                }
                role.Social.BangGong += BangGong;
            }
        }

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_UPGRADE_BANGHUI_SKILL, Raise);
        }

        public static void Fill(Store store, Store.Role role, RoleData data)
        {
            data.LearnBangHuiSkill = store.Read(role, r => new Dictionary<int, int>(r.Social.GuildSkills));
        }

        private static XElement LevelRow(int skillID, int level)
        {
            return ConfigRows.Row("Config/ZMskillup.xml", "ZMskillup", level * 1000 + skillID % 1000);
        }

        /// <summary>
        /// The OpenLv of the guardian that lists the skill; -1 for a skill no guardian lists.
        /// </summary>
        private static int OpenLevel(int skillID)
        {
            XElement guardian = ConfigRows.Rows("Config/ZMShengShou.xml", "ZMShengShou")
                .FirstOrDefault(g => ConfigRows.Str(g, "SkillId").Split(',').Contains(skillID.ToString()));
            return guardian != null ? ConfigRows.Int(guardian, "OpenLv") : -1;
        }

        private static void Raise(Connection connection, Request request)
        {
            BangHuiSkillUpgradeReq asked = DataHelperEx.BytesToObject<BangHuiSkillUpgradeReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = asked != null ? Leader.Of(connection, connection.RoleID, request) : null;
            if (role == null)
            {
                return;
            }
            int openLevel = OpenLevel(asked.SkillID);
            int raisedTo = 0;
            connection.Server.Store.ChangeSocial(world =>
            {
                Guild guild = world.Guilds.FirstOrDefault(g => g.ID == role.Social.GuildID);
                if (guild == null || openLevel < 0 || guild.Level < openLevel)
                {
                    return 0;
                }
                int level;
                if (!role.Social.GuildSkills.TryGetValue(asked.SkillID, out level))
                {
                    level = 1;
                }
                for (XElement next = LevelRow(asked.SkillID, level + 1); next != null; next = LevelRow(asked.SkillID, level + 1))
                {
                    int cost = ConfigRows.Int(next, "NeedGongXian");
                    if (role.Level < ConfigRows.Int(next, "RoleLv") || role.Social.BangGong < cost)
                    {
                        break;
                    }
                    role.Social.BangGong -= cost;
                    level++;
                    raisedTo = level;
                    if (asked.Type == 0)
                    {
                        break;
                    }
                }
                if (raisedTo > 0)
                {
                    role.Social.GuildSkills[asked.SkillID] = raisedTo;
                }
                return raisedTo;
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_UPGRADE_BANGHUI_SKILL, new BangHuiSkillUpgradeRes { RetLev = raisedTo, SkillID = asked.SkillID });
        }
    }
}
