// Stand-in for the game's servers: the guilds (Social.cs keeps them) and their wars. The guild list (295:
// BangHuiListData, by page), a guild made (296: its cost taken, CMD_SPR_CHGBANGHUIINFO told to the roles on the map,
// then retCode:roleID:bhid), its details (298: BangHuiDetailData), an application (302: a guild that needs no approval,
// IsVerify 0 as every guild made here, takes the role in at once; bhid:retCode), its members (300:
// BangHuiMemberData), a post given by the leader (309: retCode:bhid:otherRoleID:zhiWu, the post told as
// CMD_SPR_CHGBHZHIWU; the leader's post given hands the lead over), a member put out (304: retCode:bhid:otherRoleID) and
// a role leaving (305; the last, its leader, ends the guild), each told its guild is none (CMD_SPR_CHGBANGHUIINFO), the
// donations (the day's record,
// CMD_SPR_BANGHUI_QUERY_JUAN_XIAN, and a donation of a Config/ZhanMengJuanXian.xml tier, ret:tier then the record
// again), the guild battle's page and sign-up (CMD_SPR_KINGOFBATTLE_GET_PAGE_INFOR: KingOfBattlePageInfo, sign-up open
// till the week's end, no battle being fought here; CMD_SPR_KINGOFBATTLE_JOIN: the leader signs the guild up for the
// week, paying KingOfBattleCost of its level from the guild's fund), the league arena (CMD_SPR_LEAGUEARENA_PLAYER:
// LeagueArenaInfoPb, no battles fought; CMD_SPR_LEAGUEARENA_SINGUP: the role matching, answered
// result:isTeam:startTime) and the castle's holder (706: LuoLanChengZhuInfo; no castle war is fought here, so none).
// The result codes are the client's (BangHuiErrorCodes, FightTeamFightManager).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GuildArea : ICommandArea
    {
        private const int JinBiNotEnough = (int)BangHuiErrorCodes.BangHuiErrorEnum.JinBiNotEnough;
        private const int ZuanShiNotEnough = (int)BangHuiErrorCodes.BangHuiErrorEnum.ZuanShiNotEnough;
        private const int BangZuanNotEnough = (int)BangHuiErrorCodes.BangHuiErrorEnum.BangZuanNotEnough;
        private const int GoodsNotEnough = (int)BangHuiErrorCodes.BangHuiErrorEnum.GoodsNotEnough;
        private const int BHZiJinNotEnough = (int)BangHuiErrorCodes.BangHuiErrorEnum.BHZiJinNotEnough;
        private const int JuanXianTimesFull = (int)BangHuiErrorCodes.BangHuiErrorEnum.JuanXianTimesFull;
        private const int FactionNotExist = (int)BangHuiErrorCodes.BangHuiErrorEnum.FactionNotExist;
        private const int AlreadyHasFaction = (int)BangHuiErrorCodes.BangHuiErrorEnum.AlreadyHasFaction;
        private const int NotInFaction = (int)BangHuiErrorCodes.BangHuiErrorEnum.NotInFaction;
        private const int BHNameAlreadyExist = (int)BangHuiErrorCodes.BangHuiErrorEnum.BHNameAlreadyExist;
        private const int MemberNumFull = (int)BangHuiErrorCodes.BangHuiErrorEnum.MemberNumFull;
        private const int OnlyBangZhu = -1204;
        private const int RepeatSignUp = -1207;

        // The posts (FightTeamManagerLogic.ZhanMengZhiWus): the leader, a regular member.
        private const int ZhiWuLeader = (int)FightTeamManagerLogic.ZhanMengZhiWus.ShouLing;
        private const int ZhiWuMember = (int)FightTeamManagerLogic.ZhanMengZhiWus.NormalChengYuan;

        // The guild battle's phase while its sign-up is open (KingOfBattleGameStates.SignTime).
        private const int SignTime = 1;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GETBANGHUILIST, List);
            table.Add(TCPGameServerCmds.CMD_SPR_CREATEBANGHUI, Create);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYBANGHUIDETAIL, Detail);
            table.Add(TCPGameServerCmds.CMD_SPR_APPLYTOBHMEMBER, Apply);
            table.Add(TCPGameServerCmds.CMD_SPR_GETBHMEMBERDATALIST, Members);
            table.Add(TCPGameServerCmds.CMD_SPR_UPDATEBHMEMBERZHIWU, Appoint);
            table.Add(TCPGameServerCmds.CMD_SPR_REMOVEBHMEMBER, Remove);
            table.Add(TCPGameServerCmds.CMD_SPR_QUITFROMBANGHUI, Quit);
            table.Add(TCPGameServerCmds.CMD_SPR_BANGHUI_QUERY_JUAN_XIAN, Donations);
            table.Add(TCPGameServerCmds.CMD_SPR_BANGHUI_JUAN_XIAN_REQUEST, Donate);
            table.Add(TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_GET_PAGE_INFOR, BattlePage);
            table.Add(TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_JOIN, BattleSignUp);
            table.Add(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_PLAYER, Arena);
            table.Add(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_SINGUP, ArenaSignUp);
            table.Add(TCPGameServerCmds.CMD_SPR_GETLUOLANCHENGZHUINFO, Castle);
            table.Left.Add(LeaveGame);
        }

        /// <summary>
        /// The time the role leaves the game is kept, as its guild's members show it (in the client's milliseconds).
        /// </summary>
        private static void LeaveGame(Connection connection)
        {
            Store.Role role = connection.Server.Store.Find(connection.RoleID);
            if (role != null)
            {
                connection.Server.Store.Change(role, r => r.Social.LogOffTime = CopyBegin.Now());
            }
        }

        /// <summary>
        /// A system parameter as a number (0 when not shipped); the marriage's and the guilds' answers read theirs so.
        /// </summary>
        internal static int Param(string name)
        {
            int value;
            return int.TryParse(ConfigRows.SystemParam(name), out value) ? value : 0;
        }

        /// <summary>
        /// The guild level's row (Config/ZhanMengJiBie.Xml).
        /// </summary>
        private static XElement LevelRow(int level)
        {
            return ConfigRows.Row("Config/ZhanMengJiBie.Xml", "ZhanMengJiBie", level);
        }

        /// <summary>
        /// The guild's fund of the day, counted anew each day.
        /// </summary>
        private static int TodayMoney(Guild guild)
        {
            return guild.TodayDate == Social.Today() ? guild.TodayMoney : 0;
        }

        /// <summary>
        /// The Monday (yyyy-MM-dd) of the week the guild battle's sign-up is for, and the seconds till its end.
        /// </summary>
        public static string BattleWeek(out int secondsLeft)
        {
            DateTime now = DateTime.Now;
            DateTime monday = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
            secondsLeft = (int)(monday.AddDays(7) - now).TotalSeconds;
            return monday.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Tells the role and the roles playing on its map its guild, name and post.
        /// </summary>
        private static void TellGuild(Connection connection, Store.Role role, Guild guild, int zhiWu)
        {
            Tell(connection.Server, role, TCPGameServerCmds.CMD_SPR_CHGBANGHUIINFO, string.Join(":", role.RoleID, guild.ID, guild.Name, zhiWu));
        }

        /// <summary>
        /// Tells the role, if it plays, and the roles playing on its map.
        /// </summary>
        private static void Tell(GameServers server, Store.Role role, TCPGameServerCmds cmd, string text)
        {
            Connection own = Leader.ConnectionOf(server, role.RoleID);
            if (own != null)
            {
                own.Send(cmd, text);
            }
            foreach (Connection other in Players.OnMap(server, role.MapCode, own))
            {
                other.Send(cmd, text);
            }
        }

        /// <summary>
        /// The guild bhid when the role is in it (and leads it, where asked); else null and the code (-1001 no such
        /// guild, -1021 not in it, -1204 not its leader).
        /// </summary>
        private static Guild GuildOf(SocialWorld world, Store.Role role, int bhid, bool leading, out int code)
        {
            Guild guild = world.Guilds.FirstOrDefault(g => g.ID == bhid);
            code = guild == null ? FactionNotExist : !guild.Members.Contains(role.RoleID) ? NotInFaction : leading && guild.LeaderID != role.RoleID ? OnlyBangZhu : 0;
            return code == 0 ? guild : null;
        }

        /// <summary>
        /// roleID:bhid:otherRoleID:zhiWu. The guild's leader gives a member the post; given the leader's post, the member
        /// leads and the leader becomes a member. Answers retCode:bhid:otherRoleID:zhiWu (-1204 not the leader, -1021
        /// the other not in the guild) after each changed post is told (CMD_SPR_CHGBHZHIWU roleID:bhid:zhiWu).
        /// </summary>
        private static void Appoint(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int bhid = request.IntField(1);
            int zhiWu = request.IntField(3);
            Store.Role other = server.Store.Find(request.IntField(2));
            List<Store.Role> changed = new List<Store.Role>();
            int code = server.Store.ChangeSocial(world =>
            {
                int found;
                Guild guild = GuildOf(world, role, bhid, true, out found);
                if (guild == null)
                {
                    return found;
                }
                if (other == null || other.RoleID == role.RoleID || !guild.Members.Contains(other.RoleID) || zhiWu < ZhiWuLeader || zhiWu > ZhiWuMember)
                {
                    return NotInFaction;
                }
                if (zhiWu == ZhiWuLeader)
                {
                    guild.LeaderID = other.RoleID;
                    role.Social.ZhiWu = ZhiWuMember;
                    changed.Add(role);
                }
                other.Social.ZhiWu = zhiWu;
                changed.Add(other);
                return 0;
            });
            foreach (Store.Role r in changed)
            {
                Tell(server, r, TCPGameServerCmds.CMD_SPR_CHGBHZHIWU, string.Join(":", r.RoleID, bhid, r.Social.ZhiWu));
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_UPDATEBHMEMBERZHIWU, string.Join(":", code, bhid, request.Field(2), zhiWu));
        }

        /// <summary>
        /// roleID:bhid:otherRoleID:otherName. The guild's leader puts a member out: it is told its guild is none, then
        /// retCode:bhid:otherRoleID (-1204 not the leader, -1021 the other not in the guild or its leader).
        /// </summary>
        private static void Remove(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int bhid = request.IntField(1);
            Store.Role other = server.Store.Find(request.IntField(2));
            int code = server.Store.ChangeSocial(world =>
            {
                int found;
                Guild guild = GuildOf(world, role, bhid, true, out found);
                if (guild == null)
                {
                    return found;
                }
                if (other == null || other.RoleID == role.RoleID || !guild.Members.Remove(other.RoleID))
                {
                    return NotInFaction;
                }
                other.Social.GuildID = 0;
                other.Social.ZhiWu = 0;
                return 0;
            });
            if (code == 0)
            {
                Tell(server, other, TCPGameServerCmds.CMD_SPR_CHGBANGHUIINFO, string.Join(":", other.RoleID, 0, string.Empty, 0));
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_REMOVEBHMEMBER, string.Join(":", code, bhid, request.Field(2)));
        }

        /// <summary>
        /// roleID:bhid. The role leaves its guild, told its guild is none; its leader leaves only as the last, which ends
        /// the guild. The client reads no answer but that; a refusal is logged.
        /// </summary>
        private static void Quit(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int bhid = request.IntField(1);
            int code = server.Store.ChangeSocial(world =>
            {
                int found;
                Guild guild = GuildOf(world, role, bhid, false, out found);
                if (guild == null)
                {
                    return found;
                }
                if (guild.LeaderID == role.RoleID && guild.Members.Count > 1)
                {
                    return OnlyBangZhu;
                }
                guild.Members.Remove(role.RoleID);
                if (guild.Members.Count == 0)
                {
                    world.Guilds.Remove(guild);
                }
                role.Social.GuildID = 0;
                role.Social.ZhiWu = 0;
                return 0;
            });
            if (code != 0)
            {
                server.Log("{0} -> {1}: role {2} may not leave guild {3} ({4}), not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, bhid, code);
                return;
            }
            Tell(server, role, TCPGameServerCmds.CMD_SPR_CHGBANGHUIINFO, string.Join(":", role.RoleID, 0, string.Empty, 0));
        }

        /// <summary>
        /// roleID:isVerify:start:end. Answers the zone's guilds from start to end (only those taking members at once
        /// for isVerify 0), none applied to (applications are not kept: a role joins as it applies).
        /// </summary>
        private static void List(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            int isVerify = request.IntField(1);
            int start = Math.Max(0, request.IntField(2));
            int end = request.IntField(3);
            BangHuiListData data = new BangHuiListData { AppliedBHList = new List<int>(), BangHuiItemDataList = new List<BangHuiItemData>() };
            store.ChangeSocial(world =>
            {
                foreach (Guild guild in world.Guilds.Where(g => isVerify != 0 || g.IsVerify == 0).Skip(start).Take(Math.Max(0, end - start)))
                {
                    Store.Role leader = store.Find(guild.LeaderID);
                    if (leader == null || leader.ZoneID != role.ZoneID)
                    {
                        continue;
                    }
                    data.BangHuiItemDataList.Add(ItemOf(guild, leader));
                }
                return data;
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETBANGHUILIST, data);
        }

        /// <summary>
        /// A guild's row in the guild list, with its leader's.
        /// </summary>
        internal static BangHuiItemData ItemOf(Guild guild, Store.Role leader)
        {
            return new BangHuiItemData
            {
                BHID = guild.ID,
                BHName = guild.Name,
                Bulletin = guild.Bulletin,
                QiLevel = guild.Level,
                TotalNum = guild.Members.Count,
                BZRoleID = leader.RoleID,
                BZRoleName = leader.Name,
                BZLevel = leader.Level,
                BZOccupation = leader.Occupation,
                ZoneID = leader.ZoneID,
                ZoneSeqID = guild.ID,
                headIconURL = string.Empty,
                openid = string.Empty,
            };
        }

        /// <summary>
        /// roleID:name$platform:bulletin. The guild is made, its leader the role, when the role is in none, the name is
        /// free and it holds CreateBangHuiNeedDaoju (-1 none) and CreateBangHuiNeedTongQian bound diamonds (what it
        /// lacks of them taken in diamonds, as the window offers): answers 0:roleID:bhid after the role's guild; else
        /// a negative code (-1020 in a guild, -1031 the name taken, -50 the goods, -11 the diamonds lacking).
        /// </summary>
        private static void Create(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            string name = request.Field(1).Split('$')[0].Trim();
            int goodsID = Param("CreateBangHuiNeedDaoju");
            int cost = Param("CreateBangHuiNeedTongQian");
            List<SCModGoods> taken = new List<SCModGoods>();
            Guild made = null;
            int code = server.Store.ChangeSocial(world =>
            {
                if (role.Social.GuildID > 0)
                {
                    return AlreadyHasFaction;
                }
                if (name.Length == 0 || world.Guilds.Any(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)))
                {
                    return BHNameAlreadyExist;
                }
                if (goodsID > 0 && Growth.Held(role, goodsID) < 1)
                {
                    return GoodsNotEnough;
                }
                long lacking = Math.Max(0, cost - role.Gold);
                if (role.UserMoney < lacking)
                {
                    return ZuanShiNotEnough;
                }
                if (goodsID > 0)
                {
                    taken = Growth.Take(role, new[] { new KeyValuePair<int, int>(goodsID, 1) });
                }
                Award.Take(role, (int)MoneyTypes.BindYuanBao, cost - lacking);
                Award.Take(role, (int)MoneyTypes.YuanBao, lacking);
                made = new Guild { ID = world.NextGuildID++, Name = name, Bulletin = request.Field(2), LeaderID = role.RoleID };
                made.Members.Add(role.RoleID);
                world.Guilds.Add(made);
                role.Social.GuildID = made.ID;
                role.Social.ZhiWu = ZhiWuLeader;
                return 0;
            });
            Growth.Send(connection, taken);
            if (made != null)
            {
                TellGuild(connection, role, made, ZhiWuLeader);
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_CREATEBANGHUI, string.Join(":", code, role.RoleID, made != null ? made.ID : 0));
        }

        /// <summary>
        /// roleID:bhid. Answers the guild's BangHuiDetailData; not answered for a guild not kept.
        /// </summary>
        private static void Detail(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            int bhid = request.IntField(1);
            BangHuiDetailData data = store.ChangeSocial(world =>
            {
                Guild guild = world.Guilds.FirstOrDefault(g => g.ID == bhid);
                Store.Role leader = guild != null ? store.Find(guild.LeaderID) : null;
                if (leader == null)
                {
                    return null;
                }
                return new BangHuiDetailData
                {
                    BHID = guild.ID,
                    BHName = guild.Name,
                    BHBulletin = guild.Bulletin ?? string.Empty,
                    BZRoleID = leader.RoleID,
                    BZRoleName = leader.Name,
                    IsVerify = guild.IsVerify,
                    ShareStatus = guild.ShareStatus,
                    NormalFenHong = guild.ShareStatus == 0,
                    QiLevel = guild.Level,
                    TotalMoney = guild.Money,
                    TotalNum = guild.Members.Count,
                    TotalCombatForce = "0",
                    ZoneID = leader.ZoneID,
                    ZoneSeqIDStr = guild.ID.ToString(),
                    PlateformGroup = string.Empty,
                    MgrItemList = new List<BangHuiMemberData>(),
                };
            });
            if (data == null)
            {
                connection.Server.Log("{0} -> {1}: no guild {2}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), bhid);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERYBANGHUIDETAIL, data);
        }

        /// <summary>
        /// roleID:bhid:bhName (bhid -1: the first guild that takes the role). A guild taking members at once with room
        /// under its level's RenShuShangXian takes the role in as a member: its guild is told, then bhid:0; else
        /// bhid and a negative code (-1020 in a guild, -1001 no such guild, -1060 full).
        /// </summary>
        private static void Apply(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int bhid = request.IntField(1);
            Guild joined = null;
            int code = connection.Server.Store.ChangeSocial(world =>
            {
                if (role.Social.GuildID > 0)
                {
                    return AlreadyHasFaction;
                }
                IEnumerable<Guild> open = world.Guilds.Where(g => g.IsVerify == 0 && (bhid < 0 || g.ID == bhid));
                if (!open.Any())
                {
                    return FactionNotExist;
                }
                joined = open.FirstOrDefault(g => g.Members.Count < ConfigRows.Int(LevelRow(g.Level), "RenShuShangXian"));
                if (joined == null)
                {
                    return MemberNumFull;
                }
                joined.Members.Add(role.RoleID);
                role.Social.GuildID = joined.ID;
                role.Social.ZhiWu = ZhiWuMember;
                return 0;
            });
            if (joined != null)
            {
                TellGuild(connection, role, joined, ZhiWuMember);
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_APPLYTOBHMEMBER, string.Join(":", joined != null ? joined.ID : bhid, code));
        }

        /// <summary>
        /// roleID:bhid:searchType. Answers the guild's members (BangHuiMemberData: post, level, merit, whether they
        /// play now); none for a guild not kept.
        /// </summary>
        private static void Members(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int bhid = request.IntField(1);
            List<BangHuiMemberData> members = server.Store.ChangeSocial(world => world.Guilds.Where(g => g.ID == bhid).SelectMany(g => g.Members).Select(server.Store.Find).Where(r => r != null)
                .Select(r => new BangHuiMemberData
                {
                    RoleID = r.RoleID,
                    RoleName = r.Name,
                    Level = r.Level,
                    Occupation = r.Occupation,
                    Sex = r.Sex,
                    BHZhiwu = r.Social.ZhiWu,
                    BangGong = r.Social.BangGong,
                    TotalBangGong = r.Social.BangGong.ToString(),
                    OnlineState = Leader.ConnectionOf(server, r.RoleID) != null ? 1 : 0,
                    LogOffTime = r.Social.LogOffTime,
                    headIconURL = string.Empty,
                    openid = string.Empty,
                }).ToList());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETBHMEMBERDATALIST, members);
        }

        /// <summary>
        /// The role's donation record: its guild's level, fund and fund of the day, and its own donations of the day
        /// by tier; null for a role in no guild.
        /// </summary>
        internal static BangHuiQueryJuanXianData Record(SocialWorld world, Store.Role role)
        {
            Guild guild = world.Guilds.FirstOrDefault(g => g.ID == role.Social.GuildID);
            if (guild == null)
            {
                return null;
            }
            if (role.Social.DonateDate != Social.Today())
            {
                role.Social.DonateDate = Social.Today();
                role.Social.Donations.Clear();
                role.Social.DonationAwards.Clear();
            }
            return new BangHuiQueryJuanXianData
            {
                BangHuiLvl = guild.Level,
                BangHuiTotalMoney = guild.Money,
                BangHuiTodayTotalJuanXian = TodayMoney(guild),
                GetJuanXianAwardList = new List<int>(role.Social.DonationAwards),
                JuanXianDict = new Dictionary<int, int>(role.Social.Donations),
            };
        }

        /// <summary>
        /// roleID. Answers the role's donation record; not answered for a role in no guild.
        /// </summary>
        private static void Donations(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            BangHuiQueryJuanXianData data = connection.Server.Store.ChangeSocial(world => Record(world, role));
            if (data == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} is in no guild, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_BANGHUI_QUERY_JUAN_XIAN, data);
        }

        /// <summary>
        /// roleID:tier. A donation of the tier's row of Config/ZhanMengJuanXian.xml, as the window's buttons charge
        /// them: tier 1 its NeedBangJin in gold (bound gold first), tier 2 its NeedBangZuan in bound diamonds, tier 3
        /// in diamonds. The guild's fund gains its ZhanMengZiJin (up to the level's JiJinShangXian, the day's up to
        /// ZiJinDaily), the role its ZhanGong as merit. Answers ret:tier (0 done; -1021 no guild, -800 the day's
        /// donations or the tier's Times done, -10, -12 or -11 the money lacking), then the record again.
        /// </summary>
        private static void Donate(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int tier = request.IntField(1);
            XElement row = ConfigRows.Row("Config/ZhanMengJuanXian.xml", "ZhanMengJuanXian", tier);
            BangHuiQueryJuanXianData record = null;
            int code = connection.Server.Store.ChangeSocial(world =>
            {
                BangHuiQueryJuanXianData before = Record(world, role);
                Guild guild = world.Guilds.FirstOrDefault(g => g.ID == role.Social.GuildID);
                if (before == null || row == null)
                {
                    return NotInFaction;
                }
                int done;
                role.Social.Donations.TryGetValue(tier, out done);
                if (role.Social.Donations.Values.Sum() >= Param("ZhanMengJuanXianTimes") || done >= ConfigRows.Int(row, "Times"))
                {
                    return JuanXianTimesFull;
                }
                int bangJin = ConfigRows.Int(row, "NeedBangJin");
                int bangZuan = ConfigRows.Int(row, "NeedBangZuan");
                if (tier == 1)
                {
                    if (role.YinLiang + role.Money1 < bangJin)
                    {
                        return JinBiNotEnough;
                    }
                    long fromBound = Math.Min(role.Money1, bangJin);
                    Award.Take(role, (int)MoneyTypes.TongQian, fromBound);
                    Award.Take(role, (int)MoneyTypes.YinLiang, bangJin - fromBound);
                }
                else if (!Award.Take(role, tier == 2 ? (int)MoneyTypes.BindYuanBao : (int)MoneyTypes.YuanBao, bangZuan))
                {
                    return tier == 2 ? BangZuanNotEnough : ZuanShiNotEnough;
                }
                int gain = ConfigRows.Int(row, "ZhanMengZiJin");
                guild.Money = Math.Min(guild.Money + gain, ConfigRows.Int(LevelRow(guild.Level), "JiJinShangXian"));
                guild.TodayMoney = Math.Min(TodayMoney(guild) + gain, Param("ZiJinDaily"));
                guild.TodayDate = Social.Today();
                role.Social.Donations[tier] = done + 1;
                role.Social.BangGong += ConfigRows.Int(row, "ZhanGong");
                record = Record(world, role);
                return 0;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_BANGHUI_JUAN_XIAN_REQUEST, string.Join(":", code, tier));
            if (record != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_BANGHUI_QUERY_JUAN_XIAN, record);
            }
        }

        /// <summary>
        /// roleID. Answers the guild battle's page: its sign-up open (no battle is fought here) till the week's end,
        /// and whether the role's guild has signed up for this week.
        /// </summary>
        private static void BattlePage(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int secondsLeft;
            string week = BattleWeek(out secondsLeft);
            bool signedUp = connection.Server.Store.ChangeSocial(world => world.Guilds.Any(g => g.ID == role.Social.GuildID && g.BattleWeek == week));
            connection.SendProto(TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_GET_PAGE_INFOR, new KingOfBattlePageInfo
            {
                states = SignTime,
                overTime = secondsLeft,
                FightTeamIsSignUp = signedUp,
                OtherTeamName = string.Empty,
            });
        }

        /// <summary>
        /// roleID. The leader signs its guild up for this week's battle, the guild's fund paying KingOfBattleCost of
        /// its level. Answers the result: 0, or -1021 no guild, -1204 not its leader, -1207 signed up already, -702
        /// the fund lacking.
        /// </summary>
        private static void BattleSignUp(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int secondsLeft;
            string week = BattleWeek(out secondsLeft);
            string[] costs = ConfigRows.SystemParam("KingOfBattleCost").Split(',');
            int code = connection.Server.Store.ChangeSocial(world =>
            {
                Guild guild = world.Guilds.FirstOrDefault(g => g.ID == role.Social.GuildID);
                if (guild == null)
                {
                    return NotInFaction;
                }
                if (guild.LeaderID != role.RoleID)
                {
                    return OnlyBangZhu;
                }
                if (guild.BattleWeek == week)
                {
                    return RepeatSignUp;
                }
                int cost;
                int.TryParse(costs[Math.Max(1, Math.Min(guild.Level, costs.Length)) - 1], out cost);
                if (guild.Money < cost)
                {
                    return BHZiJinNotEnough;
                }
                guild.Money -= cost;
                guild.BattleWeek = week;
                return 0;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_JOIN, code.ToString());
        }

        /// <summary>
        /// roleID. Answers the role's league arena page: no battles fought (no scores, ranks or awards reached),
        /// whether it is matching.
        /// </summary>
        private static void Arena(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            LeagueArenaPlayerInfo player = new LeagueArenaPlayerInfo
            {
                IsInMatching = connection.Server.Store.Read(role, r => r.Social.ArenaMatching),
                PlayerAward = new List<LeagueArenaPlayerAward>(),
            };
            // The four awards (first victory, battles, win streak, score), none reached.
            for (int i = 1; i <= 4; i++)
            {
                player.PlayerAward.Add(new LeagueArenaPlayerAward { Index = i });
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_PLAYER, new LeagueArenaInfoPb
            {
                PlayerInfo = player,
                BangHuiInfoList = new List<LeagueArenaBangHuiInfo>(),
                PlayerScoreRankList = new List<LeagueArenaPlayerScoreItem>(),
            });
        }

        /// <summary>
        /// isTeam (0 alone, 1 with its team), for the role playing on the connection. A role in a guild is matching
        /// from now: answers 0:isTeam:startTime (the client's clock); -1021 for a role in no guild.
        /// </summary>
        private static void ArenaSignUp(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                connection.Server.Log("{0} -> {1}: no role plays on this connection, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            bool team = request.IntField(0) == 1;
            long now = CopyBegin.Now();
            int code = 0;
            connection.Server.Store.Change(role, r =>
            {
                if (r.Social.GuildID <= 0)
                {
                    code = NotInFaction;
                    return;
                }
                r.Social.ArenaMatching = true;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_SINGUP, string.Join(":", code, team ? 1 : 0, code == 0 ? now : 0));
        }

        /// <summary>
        /// roleID:activityType. Answers the castle's holder: none, as no castle war is fought here.
        /// </summary>
        private static void Castle(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETLUOLANCHENGZHUINFO, new LuoLanChengZhuInfo { BHName = string.Empty, RoleInfoList = new List<RoleData4Selector>() });
        }
    }
}
