// Stand-in for the game's servers: the game server's role commands for the account logged on: the role list,
// a random name, creating a role, asking for, cancelling and ending a role's deletion, and beginning the game with
// a role (its RoleData).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Roles : ICommandArea
    {
        // Create answers: the name is taken, the name is not one, no such occupation or sex or no account, the
        // server chosen is not run here.
        private const int CreateNameTaken = -2;
        private const int CreateNameInvalid = -3;
        private const int CreateFailed = -4;
        private const int CreateWrongServer = -9;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_CS_GETROLELIST, RoleList);
            table.Add(TCPGameServerCmds.CMD_DB_RANDOMNAME, RandomName);
            table.Add(TCPGameServerCmds.CMD_CS_REGUSER, Create);
            table.Add(TCPGameServerCmd.CMD_PLAYER_UNREMOVE, AskDelete);
            table.Add(TCPGameServerCmd.CMD_PLAYER_CANCEL_UNREMOVE, CancelDelete);
            table.Add(TCPGameServerCmds.CMD_REMOVE_ROLE, EndDelete);
            table.Add(TCPGameServerCmds.CMD_CS_BEGINGAME, BeginGame);
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The role as the role list gives it: id$sex$occupation$name$level$advance$changeLife$fight$deleteSeconds
        /// (-1 when no deletion is pending).
        /// </summary>
        private static string Entry(Store.Role role)
        {
            long deleteSeconds = role.DeleteAt > 0 ? Math.Max(0, role.DeleteAt - Now()) : -1;
            return string.Join("$", role.RoleID, role.Sex, role.Occupation, role.Name, role.Level, 0, 0, 0, deleteSeconds);
        }

        /// <summary>
        /// The role of the account logged on, by the id a request gives; null for another's.
        /// </summary>
        private static Store.Role OwnRole(Connection connection, Request request, int idField)
        {
            if (connection.UserID == null || request.Field(0) != connection.UserID)
            {
                return null;
            }
            Store.Role role = connection.Server.Store.Find(request.IntField(idField));
            return role != null && role.UserID == connection.UserID ? role : null;
        }

        /// <summary>
        /// uid:zone:xinyue. Roles whose deletion has ended go first. Answers count:entries|...; with no roles, 0 (the
        /// client then opens role creation); for another account, -4. Then CMD_SEND_SECONDARY_PASSWD, which the
        /// client waits for before it enters with a role from the list.
        /// </summary>
        private static void RoleList(Connection connection, Request request)
        {
            Store store = connection.Server.Store;
            if (connection.UserID == null || request.Field(0) != connection.UserID)
            {
                connection.Send(TCPGameServerCmds.CMD_ROLE_LOGIN, "-4:not logged on");
                return;
            }
            List<Store.Role> roles = store.RolesOf(connection.UserID, request.IntField(1));
            foreach (Store.Role ended in roles.Where(r => r.DeleteAt > 0 && r.DeleteAt <= Now()).ToList())
            {
                store.Remove(ended);
                roles.Remove(ended);
            }
            if (roles.Count == 0)
            {
                connection.Send(TCPGameServerCmds.CMD_ROLE_LOGIN, "0:");
            }
            else
            {
                connection.Send(TCPGameServerCmds.CMD_ROLE_LIST, roles.Count + ":" + string.Join("|", roles.Select(Entry)));
            }
            // The account's second password, whether one is set and must be verified: none is kept here.
            connection.Send(TCPGameServerCmds.CMD_SEND_SECONDARY_PASSWD, "0:0");
        }

        /// <summary>
        /// sex. Answers 0:name, a name from the settings' parts that no role of this server has.
        /// </summary>
        private static void RandomName(Connection connection, Request request)
        {
            Settings settings = connection.Server.Settings;
            string name = null;
            for (int i = 0; name == null; i++)
            {
                string candidate = settings.NameStarts[RandomNumberGenerator.GetInt32(settings.NameStarts.Length)] + settings.NameEnds[RandomNumberGenerator.GetInt32(settings.NameEnds.Length)];
                if (i > 20)
                {
                    candidate += RandomNumberGenerator.GetInt32(10, 100);
                }
                if (!connection.Server.Store.NameTaken(settings.ServerId, candidate))
                {
                    name = candidate;
                }
            }
            connection.Send(TCPGameServerCmds.CMD_BACK_KF_RANDOM_ROLE_NAME, "0:" + name);
        }

        /// <summary>
        /// uid:userName:sex:occupation:name$platform:zone:... Answers 1:entry of the new role, which starts at the
        /// settings' level, map and position; or a negative code: the name taken on this server or not a name.
        /// </summary>
        private static void Create(Connection connection, Request request)
        {
            GameServers server = connection.Server;
            string name = request.Field(4).Split('$')[0].Trim();
            int sex = request.IntField(2);
            int occupation = request.IntField(3);
            int code = 0;
            if (connection.UserID == null || request.Field(0) != connection.UserID || (sex != (int)RoleSexTypes.Male && sex != (int)RoleSexTypes.Female) || occupation < (int)Occupation.Warrior || occupation >= (int)Occupation.MaxOccupation)
            {
                code = CreateFailed;
            }
            else if (request.IntField(5) != server.Settings.ServerId)
            {
                code = CreateWrongServer;
            }
            else if (name.Length == 0 || name.IndexOfAny(new[] { ' ', ':', '$', '|' }) >= 0)
            {
                code = CreateNameInvalid;
            }
            if (code != 0)
            {
                connection.Send(TCPGameServerCmds.CMD_ROLE_CREATE, code + ":" + name);
                return;
            }
            Store.Role role = new Store.Role();
            role.UserID = connection.UserID;
            role.ZoneID = server.Settings.ServerId;
            role.Name = name;
            role.Sex = sex;
            role.Occupation = occupation;
            role.Level = server.Settings.StartLevel;
            role.MapCode = server.Settings.StartMapCode;
            role.PosX = server.Settings.StartPosX;
            role.PosY = server.Settings.StartPosY;
            role.Direction = server.Settings.StartDirection;
            role.BagNum = server.Settings.StartBagNum;
            role.RegTime = Now();
            role = server.Store.Add(role);
            if (role == null)
            {
                connection.Send(TCPGameServerCmds.CMD_ROLE_CREATE, CreateNameTaken + ":" + name);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_ROLE_CREATE, "1:" + Entry(role));
        }

        /// <summary>
        /// uid:roleID. The deletion starts: answers roleID:seconds it takes, or -1 for a role not the account's.
        /// </summary>
        private static void AskDelete(Connection connection, Request request)
        {
            Store.Role role = OwnRole(connection, request, 1);
            if (role == null)
            {
                connection.Send(TCPGameServerCmds.CMD_BACK_ROLE_DEL_STATUS, "-1");
                return;
            }
            int seconds = connection.Server.Settings.DeleteRoleSeconds;
            connection.Server.Store.Change(role, r => r.DeleteAt = Now() + seconds);
            connection.Send(TCPGameServerCmds.CMD_BACK_ROLE_DEL_STATUS, role.RoleID + ":" + seconds);
        }

        /// <summary>
        /// uid:roleID. The deletion stops: answers roleID.
        /// </summary>
        private static void CancelDelete(Connection connection, Request request)
        {
            Store.Role role = OwnRole(connection, request, 1);
            if (role == null)
            {
                return;
            }
            connection.Server.Store.Change(role, r => r.DeleteAt = 0);
            connection.Send(TCPGameServerCmds.CMD_CANCEL_ROLE_DEL_STATUS, role.RoleID.ToString());
        }

        /// <summary>
        /// uid:roleID, when the client's countdown ends. A deletion that has ended removes the role (CMD_ROLE_DELETE
        /// roleID); one still running answers the seconds left; none pending answers that it is cancelled.
        /// </summary>
        private static void EndDelete(Connection connection, Request request)
        {
            Store.Role role = OwnRole(connection, request, 1);
            if (role == null)
            {
                return;
            }
            if (role.DeleteAt == 0)
            {
                connection.Send(TCPGameServerCmds.CMD_CANCEL_ROLE_DEL_STATUS, role.RoleID.ToString());
            }
            else if (role.DeleteAt > Now())
            {
                connection.Send(TCPGameServerCmds.CMD_BACK_ROLE_DEL_STATUS, role.RoleID + ":" + (role.DeleteAt - Now()));
            }
            else
            {
                connection.Server.Store.Remove(role);
                connection.Send(TCPGameServerCmds.CMD_ROLE_DELETE, role.RoleID.ToString());
            }
        }

        /// <summary>
        /// uid:roleID|version|token:systemInfo. Answers the RoleData of the account's role: what creation gave it, where
        /// it is, its life and magic full (settings), its common values (none yet raised from 0), its money, bag, goods
        /// and tasks (the run's seed file given to it first, once), its experience, its learned skills (a role with none
        /// learns its occupation's normal attack and main skills, Fight.FirstSkills), its skill bar's sets (the first set
        /// holding the skills learned but the normal attack) and the element guards' stores; a RoleID of -1 for a role
        /// not the account's.
        /// </summary>
        // The common values the client reads by number, not through RoleCommonUseIntParamsIndexs or EFuncParams.
        private static readonly int[] CommonParamsByNumber = { 20, 26, 28, 33, 35, 37, 41, 42, 45, 47, 52, 59, 60, 61, 62 };

        // The skill bar's sets (ZhanHunSchemes, 1-based as ZhanHunSchemeID): two sets, each of two groups of four keys.
        private const int SkillSchemes = 2;
        private const int SkillBarGroups = 2;
        private const int SkillBarKeys = 4;

        // The element guards' stores (BagGridData.m_type): the guards worn (1008) and each guard's stones (1009-1013),
        // none of their grids opened yet.
        private const int GuardStoreFirst = ElementGuard.Guards;
        private const int GuardStoreLast = ElementGuard.LastStones;

        // The players' camp (Config/CreditTypes.xml), the one the leader's sprite takes (LeaderSprite: Camp 1).
        private const int PlayerCamp = 1;

        private static void BeginGame(Connection connection, Request request)
        {
            string[] roleField = request.Field(1).Split('|');
            int roleID;
            Store.Role role = null;
            if (connection.UserID != null && request.Field(0) == connection.UserID && int.TryParse(roleField[0], out roleID))
            {
                role = connection.Server.Store.Find(roleID);
            }
            RoleData data = new RoleData();
            if (role == null || role.UserID != connection.UserID)
            {
                data.RoleID = -1;
                connection.SendProto(TCPGameServerCmds.CMD_ROLEDATA, data);
                return;
            }
            connection.RoleID = role.RoleID;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                if (r.BagNum <= 0)
                {
                    r.BagNum = server.Settings.StartBagNum;
                }
                if (server.Seed != null && !r.Seeded)
                {
                    server.Seed.Give(server.Store, r);
                }
                if (r.Skills.Count == 0)
                {
                    r.Skills.AddRange(Fight.FirstSkills(r.Occupation).Select(id => new Store.Skill { DbID = server.Store.NewSkillDbID(), SkillID = id, SkillLevel = 1 }));
                }
            });
            connection.SendProto(TCPGameServerCmds.CMD_ROLEDATA, RoleDataOf(server, role));
        }

        /// <summary>
        /// The role as begin game tells it, and as the others on its map and a look at it see it.
        /// </summary>
        public static RoleData RoleDataOf(GameServers server, Store.Role role)
        {
            RoleData data = new RoleData();
            data.RoleID = role.RoleID;
            data.UserID = role.UserID;
            data.ZoneID = role.ZoneID;
            data.RoleName = role.Name;
            data.RoleSex = role.Sex;
            data.Occupation = role.Occupation;
            data.Level = role.Level;
            // The level as the windows show it (the settings' level label).
            data.UiLevel = role.Level.ToString();
            data.MapCode = role.MapCode;
            data.PosX = role.PosX;
            data.PosY = role.PosY;
            data.RoleDirection = role.Direction;
            data.Camp = PlayerCamp;
            data.RegTime = DateTimeOffset.FromUnixTimeSeconds(role.RegTime).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            Leader.Fill(server.Store, role, data);
            Growth.Fill(server.Store, role, data);
            Social.Fill(server.Store, role, data);
            GuildSkills.Fill(server.Store, role, data);
            data.NewLifeV = data.NewMaxLifeV = server.Settings.LifeV;
            if (role.LifeV > 0)
            {
                data.NewLifeV = Math.Min(role.LifeV, data.NewMaxLifeV);
            }
            data.MagicV = data.MaxMagicV = server.Settings.MagicV;
            data.CombatForce = Properties.Of(server, role).CombatForce;
            data.RoleCommonUseIntPamams = new Dictionary<int, int>();
            // The gathering and bounty tasks' values (RoleCommonUseIntParamIndex), which the supply-gathering panel reads.
            foreach (int index in Enum.GetValues(typeof(RoleCommonUseIntParamIndex)))
            {
                data.RoleCommonUseIntPamams[index] = 0;
            }
            foreach (RoleCommonUseIntParamsIndexs index in Enum.GetValues(typeof(RoleCommonUseIntParamsIndexs)))
            {
                data.RoleCommonUseIntPamams[(int)index] = 0;
            }
            foreach (int index in Enum.GetValues(typeof(EFuncParams)))
            {
                data.RoleCommonUseIntPamams[index] = 0;
            }
            foreach (int index in CommonParamsByNumber)
            {
                data.RoleCommonUseIntPamams[index] = 0;
            }
            data.SkillDataList = server.Store.Read(role, r => r.Skills.Select(k => new SkillData { DbID = k.DbID, SkillID = k.SkillID, SkillLevel = k.SkillLevel, RelateSkillID = k.RelateSkillID }).ToList());
            // The first set's keys hold the skills learned but the normal attack (the bar's own first button).
            int normalAttack = Fight.FirstSkills(role.Occupation).FirstOrDefault();
            int[] firstKeys = data.SkillDataList.Select(k => k.SkillID).Where(id => id != normalAttack).Take(SkillBarGroups * SkillBarKeys).ToArray();
            data.ZhanHunSchemeID = 1;
            data.ZhanHunSchemes = new Dictionary<int, ZhanHunSchemeData>();
            for (int scheme = 1; scheme <= SkillSchemes; scheme++)
            {
                int[] keys = new int[SkillBarGroups * SkillBarKeys];
                if (scheme == 1)
                {
                    firstKeys.CopyTo(keys, 0);
                }
                data.ZhanHunSchemes[scheme] = new ZhanHunSchemeData { SchemeID = scheme, SkillIDs = keys };
            }
            GrowthSkills.FillBars(server.Store, role, data);
            // The warehouse (its goods at Goods.WarehouseSite, listed when asked) has the client's default grids open and
            // those opened for diamonds.
            data.MyPortableBagData = new PortableBagData { ExtGridNum = GridUnlock.PortableGrids(role) };
            // The worn slots' records (EquipGridIndex 0 to Max-1): no forging, no enchantment yet.
            data.RoleEquipPartDataDic = new Dictionary<int, RoleEquipData>();
            for (int slot = 0; slot < (int)EquipGridIndex.Max; slot++)
            {
                data.RoleEquipPartDataDic[slot] = new RoleEquipData { nRoleID = role.RoleID, nCategory = slot };
            }
            data.BagGridDataList = new List<BagGridData>();
            for (int type = GuardStoreFirst; type <= GuardStoreLast; type++)
            {
                data.BagGridDataList.Add(new BagGridData { m_type = type });
            }
            Growb.Fill(server.Store, role, data);
            Copies.Fill(server.Store, role, data);
            ClassChange.Fill(server.Store, role, data);
            VesselRecord.Fill(server.Store, role, data);
            return data;
        }
    }
}
