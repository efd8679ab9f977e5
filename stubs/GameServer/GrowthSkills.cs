// Stand-in for the game's servers: the role's skills (the skills record the fight keeps in the store, Store.Role.Skills)
// and its skill bar's sets (kept in the role's growth record once changed, RoleData.ZhanHunSchemes at begin game), from
// the client's config tables: learning a skill (CMD_SPR_ACTIVE_SKILL: a skill of Config/SkillAct.xml the role has not,
// its main skill learned at its MainSLevel, the role at its NeedLevel, for its NeedGoods and NeedMoney; answered with
// the skill learned, SkillData), raising one (217, CMD_SPR_UPSKILLLEVEL: a level of Config/SkillLevelUp.xml, below the
// role's level and the skill's MaxLevel, for its money; one-key, as many as the money pays; answered SCSkillLevelUp)
// and putting a learned skill in a key of a set, the two keys' skills switched (CMD_SPR_ZHANHUN_SCHEME_SKILL: answered with the set,
// ZhanHunSchemeData). A learning or a raising refused is not answered (logged): the client waits on neither.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GrowthSkills : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_ACTIVE_SKILL, Learn);
            table.Add(TCPGameServerCmds.CMD_SPR_UPSKILLLEVEL, Raise);
            table.Add(TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL, SetKey);
        }

        /// <summary>
        /// The role's sets as it has changed them, over those begin game makes, and the war souls each holds.
        /// </summary>
        public static void FillBars(Store store, Store.Role role, RoleData data)
        {
            store.Read(role, r =>
            {
                foreach (KeyValuePair<int, int[]> bar in r.Growth.SkillBars)
                {
                    data.ZhanHunSchemes[bar.Key] = new ZhanHunSchemeData { SchemeID = bar.Key, SkillIDs = (int[])bar.Value.Clone() };
                }
                // The war souls placed in each set, counted by element (ZhanHunType, 0 to 3): the store keeps none.
                foreach (ZhanHunSchemeData set in data.ZhanHunSchemes.Values)
                {
                    set.PartialNums = new List<int>(new int[4]);
                }
                return data;
            });
        }

        private static void Refused(Connection connection, Request request, string why)
        {
            connection.Server.Log("{0} -> {1}: {2}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), why);
        }

        /// <summary>
        /// roleID:skillID:0. Sends the goods changes, then the skill learned at level 1.
        /// </summary>
        private static void Learn(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int skillID = request.IntField(1);
            XElement act = ConfigRows.Rows("Config/SkillAct.xml", "SkillAct").FirstOrDefault(x => ConfigRows.Int(x, "ID") == skillID);
            Store.Skill learned = null;
            List<SCModGoods> changes = null;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                int main = act != null ? ConfigRows.Int(act, "MainSkillID") : 0;
                Store.Skill mainSkill = r.Skills.FirstOrDefault(k => k.SkillID == main);
                if (act == null || r.Skills.Any(k => k.SkillID == skillID) || r.Level < ConfigRows.Int(act, "NeedLevel")
                    || (main != 0 && (mainSkill == null || mainSkill.SkillLevel < ConfigRows.Int(act, "MainSLevel"))) || r.Money1 < ConfigRows.Int(act, "NeedMoney"))
                {
                    return;
                }
                List<KeyValuePair<int, int>> costs = new List<KeyValuePair<int, int>>();
                if (ConfigRows.Int(act, "NeedGoods") > 0)
                {
                    costs.Add(new KeyValuePair<int, int>(ConfigRows.Int(act, "NeedGoods"), ConfigRows.Int(act, "NeedGoodsNum")));
                }
                if ((changes = Growth.Take(r, costs)) == null)
                {
                    return;
                }
                r.Money1 -= ConfigRows.Int(act, "NeedMoney");
                learned = new Store.Skill { DbID = server.Store.NewSkillDbID(), SkillID = skillID, SkillLevel = 1 };
                r.Skills.Add(learned);
            });
            if (learned == null)
            {
                Refused(connection, request, "skill " + skillID + " not to be learned by the role");
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ACTIVE_SKILL, new SkillData { DbID = learned.DbID, SkillID = learned.SkillID, SkillLevel = learned.SkillLevel });
        }

        /// <summary>
        /// roleID:skillID:oneKey. A level costs NeedJinBi + MoneyMulti * (level - 1)^MoneyRate (rounded), as the skill
        /// window shows it, from Money1. Answers SCSkillLevelUp with the skill's new level.
        /// </summary>
        private static void Raise(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int skillID = request.IntField(1);
            bool oneKey = request.IntField(2) == 1;
            XElement row = ConfigRows.Rows("Config/SkillLevelUp.xml", "JiNeng").FirstOrDefault(x => ConfigRows.Int(x, "ID") == skillID);
            SCSkillLevelUp answer = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Skill skill = r.Skills.FirstOrDefault(k => k.SkillID == skillID);
                if (skill == null || row == null)
                {
                    return;
                }
                int raised = 0;
                while (skill.SkillLevel < r.Level && skill.SkillLevel < ConfigRows.Int(row, "MaxLevel"))
                {
                    double rate;
                    double.TryParse(ConfigRows.Str(row, "MoneyRate"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rate);
                    long cost = (long)Math.Round(ConfigRows.Int(row, "NeedJinBi") + ConfigRows.Int(row, "MoneyMulti") * Math.Pow(skill.SkillLevel - 1, rate));
                    if (r.Money1 < cost)
                    {
                        break;
                    }
                    r.Money1 -= cost;
                    skill.SkillLevel++;
                    raised++;
                    if (!oneKey)
                    {
                        break;
                    }
                }
                if (raised > 0)
                {
                    answer = new SCSkillLevelUp { SkillID = skillID, SkillLevel = skill.SkillLevel };
                }
            });
            if (answer == null)
            {
                Refused(connection, request, "skill " + skillID + " not to be raised");
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_UPSKILLLEVEL, answer);
        }

        /// <summary>
        /// roleID:scheme:key:skillID. A learned skill goes into the set's key (0 the first); the skill the key held
        /// takes the key the skill stood in, if it stood in the set. Answers the set (unchanged for a key it has not or
        /// a skill not learned: the client waits for the answer).
        /// </summary>
        private static void SetKey(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int scheme = request.IntField(1);
            int key = request.IntField(2);
            int skillID = request.IntField(3);
            ZhanHunSchemeData set;
            if (!Roles.RoleDataOf(connection.Server, role).ZhanHunSchemes.TryGetValue(scheme, out set))
            {
                Refused(connection, request, "no set " + scheme);
                return;
            }
            if (key < 0 || key >= set.SkillIDs.Length || !connection.Server.Store.Read(role, r => r.Skills.Any(k => k.SkillID == skillID)))
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL, set);
                return;
            }
            int was = Array.IndexOf(set.SkillIDs, skillID);
            if (was >= 0)
            {
                set.SkillIDs[was] = set.SkillIDs[key];
            }
            set.SkillIDs[key] = skillID;
            connection.Server.Store.Change(role, r => r.Growth.SkillBars[scheme] = (int[])set.SkillIDs.Clone());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL, set);
        }
    }
}
