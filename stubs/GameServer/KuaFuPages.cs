// Stand-in for the game's servers: the cross-server hub's pages. The hegemony's map (CMD_KFLD_GET_MAP_INFO roleID)
// answers KFLDMapSimpleData: no grade held before (HistoryLDType 0: the stand-in runs no territory fights, so no guild
// ever won one), no king, and each territory of the client's ShenYuanZhengBa.xml, none its holder, open (KFLDState 1)
// while the hegemony's ActivityAll row (team 8400) has its OpenTime now, else closed (2). A territory's info
// (CMD_KFLD_GET_LINGDI_INFO roleID:territory) answers KFLDFightInfoRes: 3 (KFLD_ERROR_END, the code's success) with its
// fight info, none holding it, the roles of the zone on the territory's map now (its guild's none: no guild takes part
// in a fight here); 13 (PARAM) no such territory, 11 (NOTOPEN) a grade not open to the role (with none held, grade C only:
// MapLevel 3) or outside its time. The daily award (CMD_KFLD_GET_AWARD_INFO roleID) answers KFLDAwardData: 3 and one of
// each ZhengBaReward row of a grade open to the role. The Babel tower's award (CMD_SPR_GET_BABELTOWER_GET_AWARD
// roleID:operate, 0 look, 1 claim, 2 the rank page) answers `error:layer:state:rank:operate`: the floors the role passed
// and its guild's rank (0 and 0: the stand-in runs no tower fight, Holdings.cs), so no award is due (state 0) and a claim
// is refused, 2 (NotGetAward). The cross-server arena's challenges (CMD_SPR_JINGJI_TIMES_KF roleID) and detail
// (CMD_SPR_JINGJI_DETAIL_KF roleID:rankType) answer the arena's (Arena.cs: the zone's roles ranked, its free challenges
// of the day), the settled award rank being the role's rank now. The cross-server siege's feast: its hold (bare 730,
// named CMD_SPR_APPLYYANHUI, roleID:type:onlyCheck:activityType), by a guild's leader while none is held that day, takes
// the tier's cost (Config/GleeFeastAward.xml's ConductBindJinBi of that ID, the bound gold the page shows, Money1) and
// keeps the feast (SocialWorld.SiegeFeast); answered `result:type:canJoin`, 0, or -1 not a guild's leader, -2 held that
// day, -3 no such tier (no row in it or KuaFuGleeFeastAward.xml), -4 too little bound gold. Its info (bare 731, named
// CMD_SPR_QUERYYANHUIINFO, roleID:activityType) answers `type:diamonds:guildID:joinsLeft:canJoin`: the tier held that
// day (0:0:0:0:0 for none, so each tier may be held), no diamonds earned (no join is answered here), the holder's
// guild, the tier's SumNum joins and whether the role may join it (1, but 0 for its holder).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    /// <summary>
    /// The cross-server siege's feast held: the day (yyyy-MM-dd), its tier, its holder and the holder's guild.
    /// </summary>
    public sealed class SiegeFeast
    {
        public string Day { get; set; }

        public int Type { get; set; }

        public int RoleID { get; set; }

        public int GuildID { get; set; }
    }

    public sealed class KuaFuPages : ICommandArea
    {
        private const int HegemonyTeam = (int)ActivityTeamType.ShenYuanZhengBa;
        private const int Success = 3;
        private const int NotOpen = 11;
        private const int NoSuchTerritory = 13;
        private const int Open = 1;
        private const int Closed = 2;
        private const int GradeC = 3;
        private const int BabelClaim = 1;
        private const int BabelNotDue = 2;
        private const int CastleFeast = 4;
        private const int GuildLeader = 1;
        private const int NotLeader = -1;
        private const int FeastHeld = -2;
        private const int NoTier = -3;
        private const int TooLittleGold = -4;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_KFLD_GET_MAP_INFO, Map);
            table.Add(TCPGameServerCmds.CMD_KFLD_GET_LINGDI_INFO, Territory);
            table.Add(TCPGameServerCmds.CMD_KFLD_GET_AWARD_INFO, DailyAward);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_GET_AWARD, BabelAward);
            table.Add(TCPGameServerCmds.CMD_SPR_JINGJI_TIMES_KF, ArenaTimes);
            table.Add(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL_KF, ArenaDetail);
            table.Add(TCPGameServerCmds.CMD_SPR_APPLYYANHUI, HoldFeast);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYYANHUIINFO, FeastInfo);
        }

        /// <summary>
        /// Whether the team's ActivityAll row has one of its OpenTime spans (HH:mm-HH:mm) now.
        /// </summary>
        private static bool OpenNow(int team)
        {
            XElement row = ConfigRows.Rows("Config/ActivityAll.xml", "ActivityAll").FirstOrDefault(r => ConfigRows.Int(r, "ActivityTeam") == team);
            TimeSpan now = DateTime.Now.TimeOfDay;
            foreach (string span in (row == null ? string.Empty : ConfigRows.Str(row, "OpenTime")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] ends = span.Split('-');
                TimeSpan close = ends.Length < 2 ? TimeSpan.Zero : ends[1] == "24:00" ? TimeSpan.FromDays(1) : TimeSpan.Parse(ends[1]);
                if (now >= TimeSpan.Parse(ends[0]) && now < close)
                {
                    return true;
                }
            }
            return false;
        }

        private static List<XElement> Territories()
        {
            return ConfigRows.Rows("ShenYuanZhengBa.xml", "ShenYuanZhengBa");
        }

        /// <summary>
        /// With no grade held, only grade C is open to a role (as ShenYuanZhengBaDataManager.isUnlock has it).
        /// </summary>
        private static bool GradeOpen(int grade)
        {
            return grade == GradeC;
        }

        private static void Map(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            int state = OpenNow(HegemonyTeam) ? Open : Closed;
            KFLDMapSimpleData map = new KFLDMapSimpleData { HistoryLDType = 0, MapItemInfos = new Dictionary<int, KFLDMapItem>() };
            foreach (XElement row in Territories())
            {
                int id = ConfigRows.Int(row, "ID");
                map.MapItemInfos[id] = new KFLDMapItem { LingDiID = id, KFLDState = state };
            }
            connection.SendProto(TCPGameServerCmds.CMD_KFLD_GET_MAP_INFO, map);
        }

        private static void Territory(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            XElement row = Territories().FirstOrDefault(r => ConfigRows.Int(r, "ID") == request.IntField(1));
            KFLDFightInfoRes res = new KFLDFightInfoRes();
            if (row == null)
            {
                res.Res = NoSuchTerritory;
            }
            else if (!GradeOpen(ConfigRows.Int(row, "MapLevel")) || !OpenNow(HegemonyTeam))
            {
                res.Res = NotOpen;
            }
            else
            {
                res.Res = Success;
                res.FightInfo = new KFLDFightInfo { LingDiID = ConfigRows.Int(row, "ID"), CurrentNum = connection.Server.Store.RolesIn(role.ZoneID).Count(r => r.MapCode == ConfigRows.Int(row, "MapCode")) };
            }
            connection.SendProto(TCPGameServerCmds.CMD_KFLD_GET_LINGDI_INFO, res);
        }

        private static void DailyAward(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            Dictionary<int, int> awards = ConfigRows.Rows("ZhengBaReward.xml", "ZhengBaReward").Where(r => GradeOpen(ConfigRows.Int(r, "Level")))
                .ToDictionary(r => ConfigRows.Int(r, "ID"), r => 1);
            connection.SendProto(TCPGameServerCmds.CMD_KFLD_GET_AWARD_INFO, new KFLDAwardData { resultCode = Success, awardDict = awards });
        }

        private static void BabelAward(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            int operate = request.IntField(1);
            int layer = 0;
            int rank = 0;
            int error = operate == BabelClaim ? BabelNotDue : 0;
            connection.Send(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_GET_AWARD, string.Join(":", error, layer, 0, rank, operate));
        }

        private static void ArenaTimes(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            JingJiDetailData detail = Arena.Ranked(connection.Server.Store, role);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_JINGJI_TIMES_KF, new JingJiTimesData
            {
                state = detail.state,
                freeChallengeNum = detail.freeChallengeNum,
                useFreeChallengeNum = detail.useFreeChallengeNum,
            });
        }

        private static void ArenaDetail(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL_KF, Arena.Ranked(connection.Server.Store, role));
        }

        /// <summary>
        /// The feast held today, or null.
        /// </summary>
        private static SiegeFeast Today(SocialWorld world)
        {
            return world.SiegeFeast != null && world.SiegeFeast.Day == Social.Today() ? world.SiegeFeast : null;
        }

        private static void HoldFeast(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            int type = request.IntField(1);
            if (role == null || request.IntField(3) != CastleFeast)
            {
                return;
            }
            XElement tier = ConfigRows.Row("Config/GleeFeastAward.xml", "YanHui", type);
            int code = connection.Server.Store.ChangeSocial(world =>
            {
                if (role.Social.GuildID <= 0 || role.Social.ZhiWu != GuildLeader)
                {
                    return NotLeader;
                }
                if (Today(world) != null)
                {
                    return FeastHeld;
                }
                if (tier == null || ConfigRows.Row("KuaFuGleeFeastAward.xml", "YanHui", type) == null)
                {
                    return NoTier;
                }
                if (!Award.Take(role, (int)MoneyTypes.TongQian, ConfigRows.Int(tier, "ConductBindJinBi")))
                {
                    return TooLittleGold;
                }
                world.SiegeFeast = new SiegeFeast { Day = Social.Today(), Type = type, RoleID = role.RoleID, GuildID = role.Social.GuildID };
                return 0;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_APPLYYANHUI, string.Join(":", code, type, 0));
        }

        private static void FeastInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null || request.IntField(1) != CastleFeast)
            {
                return;
            }
            SiegeFeast feast = connection.Server.Store.ChangeSocial(Today);
            XElement tier = feast != null ? ConfigRows.Row("KuaFuGleeFeastAward.xml", "YanHui", feast.Type) : null;
            connection.Send(TCPGameServerCmds.CMD_SPR_QUERYYANHUIINFO, feast == null ? "0:0:0:0:0" : string.Join(":", feast.Type, 0, feast.GuildID, ConfigRows.Int(tier, "SumNum"), feast.RoleID == role.RoleID ? 0 : 1));
        }
    }
}
