// Stand-in for the game's servers: the relations between two guilds (Social.cs keeps them), asked from the guild
// house's guild list by a guild's leader with the other guild's bhid:zoneID.
// - A war declared (CMD_SPR_BANGHUI_DECLARE_WAR): no relation between the two yet, the guild's own declarations under
//   ZMXZZhuDongNum, ZMXZXiaoHao diamonds paid; it lasts ZMXZGuanXiTime hours.
// - An alliance asked (CMD_SPR_BANGHUI_REQUST_LEAGUE): no relation between the two yet, each under ZMJMMaxNum
//   alliances, ZMXZXiaoHao diamonds paid (the price the client's box shows); nothing in the client answers an ask, so
//   it is made at once and lasts ZMJMGuanXiTime hours.
// - An alliance dissolved (CMD_SPR_BANGHUI_DISMISS_LEAGUE): the two guilds' alliance ends.
// Each is answered to the playing members of both guilds as BangHuiEnemyListData, the relation as their guild holds
// it: Declare for the declaring guild, JieDing for the other, BHGX_JIEMENG for an alliance. A refused ask is logged
// and not answered (the client reads no code).
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    /// <summary>
    /// A war (FromID declared it on ToID) or an alliance (FromID asked it), made at Time (yyyy-MM-dd HH:mm:ss).
    /// </summary>
    public sealed class GuildRelation
    {
        public int FromID { get; set; }

        public int ToID { get; set; }

        public bool League { get; set; }

        public string Time { get; set; }
    }

    public sealed class GuildRelations : ICommandArea
    {
        private const int ZhiWuLeader = (int)E_BangHuiZhiWu.BHZW_BANGZHU;

        private const int Diamonds = (int)MoneyTypes.YuanBao;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_BANGHUI_DECLARE_WAR, (c, r) => Make(c, r, false));
            table.Add(TCPGameServerCmds.CMD_SPR_BANGHUI_REQUST_LEAGUE, (c, r) => Make(c, r, true));
            table.Add(TCPGameServerCmds.CMD_SPR_BANGHUI_DISMISS_LEAGUE, Dismiss);
        }

        /// <summary>
        /// The relations still lasting (the hours of their kind not passed).
        /// </summary>
        private static List<GuildRelation> Lasting(SocialWorld world)
        {
            world.Relations.RemoveAll(x => DateTime.Parse(x.Time).AddHours(GuildArea.Param(x.League ? "ZMJMGuanXiTime" : "ZMXZGuanXiTime")) <= DateTime.Now);
            return world.Relations;
        }

        /// <summary>
        /// The role's guild, when it leads it, and the other guild asked (bhid:zoneID); else null.
        /// </summary>
        private static Guild[] Pair(SocialWorld world, Store.Role role, Request request)
        {
            Guild own = world.Guilds.FirstOrDefault(g => g.ID == role.Social.GuildID && g.LeaderID == role.RoleID);
            Guild other = world.Guilds.FirstOrDefault(g => g.ID == request.IntField(0));
            return own != null && other != null && own != other && role.Social.ZhiWu == ZhiWuLeader ? new[] { own, other } : null;
        }

        /// <summary>
        /// bhid:zoneID. A war declared on the guild, or an alliance made with it.
        /// </summary>
        private static void Make(Connection connection, Request request, bool league)
        {
            Store.Role role = connection.Server.Store.Find(connection.RoleID);
            if (role == null)
            {
                return;
            }
            int cost = GuildArea.Param("ZMXZXiaoHao");
            GuildRelation made = null;
            Guild[] pair = null;
            connection.Server.Store.ChangeSocial(world =>
            {
                pair = Pair(world, role, request);
                List<GuildRelation> lasting = Lasting(world);
                if (pair == null || role.UserMoney < cost || lasting.Any(x => Between(x, pair[0].ID, pair[1].ID)))
                {
                    return false;
                }
                if (league ? pair.Any(g => lasting.Count(x => x.League && (x.FromID == g.ID || x.ToID == g.ID)) >= GuildArea.Param("ZMJMMaxNum"))
                    : lasting.Count(x => !x.League && x.FromID == pair[0].ID) >= GuildArea.Param("ZMXZZhuDongNum"))
                {
                    return false;
                }
                Award.Take(role, Diamonds, cost);
                made = new GuildRelation { FromID = pair[0].ID, ToID = pair[1].ID, League = league, Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
                world.Relations.Add(made);
                return true;
            });
            Tell(connection, request, made, pair);
        }

        /// <summary>
        /// bhid:zoneID. The alliance with the guild dissolved.
        /// </summary>
        private static void Dismiss(Connection connection, Request request)
        {
            Store.Role role = connection.Server.Store.Find(connection.RoleID);
            if (role == null)
            {
                return;
            }
            GuildRelation ended = null;
            Guild[] pair = null;
            connection.Server.Store.ChangeSocial(world =>
            {
                pair = Pair(world, role, request);
                ended = pair != null ? Lasting(world).FirstOrDefault(x => x.League && Between(x, pair[0].ID, pair[1].ID)) : null;
                return world.Relations.Remove(ended);
            });
            Tell(connection, request, ended, pair);
        }

        /// <summary>
        /// Whether the relation is between the two guilds.
        /// </summary>
        private static bool Between(GuildRelation relation, int a, int b)
        {
            return (relation.FromID == a && relation.ToID == b) || (relation.FromID == b && relation.ToID == a);
        }

        /// <summary>
        /// The relation told to both guilds' playing members, each as its guild holds it; a refusal logged.
        /// </summary>
        private static void Tell(Connection connection, Request request, GuildRelation relation, Guild[] pair)
        {
            if (relation == null)
            {
                connection.Server.Log("{0} -> {1}: refused, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            foreach (Guild guild in pair)
            {
                Guild other = pair.First(g => g != guild);
                Store.Role otherLeader = connection.Server.Store.Find(other.LeaderID);
                BangHuiRelationShip kind = relation.League ? BangHuiRelationShip.BHGX_JIEMENG : guild.ID == relation.FromID ? BangHuiRelationShip.Declare : BangHuiRelationShip.JieDing;
                BangHuiEnemyData data = new BangHuiEnemyData { RelationShip = kind, nEnemyBHID = other.ID, nRelationShip = (int)kind, strBHName = other.Name, strWarTime = relation.Time, nZoneID = otherLeader != null ? otherLeader.ZoneID : 0 };
                foreach (int member in guild.Members)
                {
                    Connection played = Leader.ConnectionOf(connection.Server, member);
                    if (played != null)
                    {
                        played.SendProto((TCPGameServerCmds)request.CmdId, new BangHuiEnemyListData { listBangHuiEnemyData = new List<BangHuiEnemyData> { data } });
                    }
                }
            }
        }
    }
}
