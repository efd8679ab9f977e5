// Stand-in for the game's servers: the other players. The roles playing on a map see each other: a role entering its
// map (CMD_SPR_NEWUSER) is told each other role playing there and they it (CMD_SPR_OTHERROLE: the RoleData begin game
// gives), and a role leaving the game is taken from the others' maps (CMD_SPR_LEAVE roleID:spriteType). Chat lines
// (CMD_SPR_CHATTOONE, CMD_SPR_SENDCHAT: ChatMsgData) reach their channel's listeners and the speaker as CMD_SPR_CHAT,
// but a listener that has blocked the speaker.
// The answers on other roles, from the store: the friend search (SearchFriendData), the roles on the leader's map
// (ListRolesData), the look at a role (its RoleData), a role's look for a screen (RoleData4Selector), the rank lists
// (PaiHangData: levels, combat power, wings) and goods a chat line links to (GoodsData).
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Players : ICommandArea
    {
        // FriendType of the black list (the friends window's blocked page).
        private const int BlackList = 1;

        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, Enter);
            table.Left.Add(Leave);
            table.Add(TCPGameServerCmds.CMD_SPR_CHATTOONE, Chat);
            table.Add(TCPGameServerCmds.CMD_SPR_SENDCHAT, Chat);
            table.Add(TCPGameServerCmds.CMD_SPR_FRIEND_SERCH, Search);
            table.Add(TCPGameServerCmds.CMD_SPR_LISTMAPROLE, MapRoles);
            table.Add(TCPGameServerCmds.CMD_SPR_GETOTHERATTRIB, Look);
            table.Add(TCPGameServerCmds.CMD_SPR_GETOTHERATTRIB2, Look);
            table.Add(TCPGameServerCmds.CMD_SPR_OTHER_INFO, Selector);
            table.Add(TCPGameServerCmds.CMD_SPR_GETUSINGDATALIST, Selector);
            table.Add(TCPGameServerCmds.CMD_SPR_GETPAIHANG, Ranks);
            table.Add(TCPGameServerCmds.CMD_SPR_GETTASKGOODS, LinkedGoods);
        }

        /// <summary>
        /// The connections of the roles playing on the map, but the one given.
        /// </summary>
        public static List<Connection> OnMap(GameServers server, int mapCode, Connection but)
        {
            List<Connection> list = new List<Connection>();
            foreach (Connection other in server.Connections)
            {
                Store.Role role = other != but && other.RoleID >= 0 ? server.Store.Find(other.RoleID) : null;
                if (role != null && role.MapCode == mapCode)
                {
                    list.Add(other);
                }
            }
            return list;
        }

        /// <summary>
        /// Once the role has entered its map (roleID:ticks): it and each other role there are told each other.
        /// </summary>
        private static void Enter(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            RoleData data = Roles.RoleDataOf(server, role);
            foreach (Connection other in OnMap(server, role.MapCode, connection))
            {
                other.SendProto(TCPGameServerCmds.CMD_SPR_OTHERROLE, data);
                connection.SendProto(TCPGameServerCmds.CMD_SPR_OTHERROLE, Roles.RoleDataOf(server, server.Store.Find(other.RoleID)));
            }
        }

        /// <summary>
        /// The role left the game: the others on its map take it away.
        /// </summary>
        private static void Leave(Connection connection)
        {
            Store.Role role = connection.Server.Store.Find(connection.RoleID);
            if (role == null)
            {
                return;
            }
            foreach (Connection other in OnMap(connection.Server, role.MapCode, connection))
            {
                other.Send(TCPGameServerCmds.CMD_SPR_LEAVE, string.Join(":", role.RoleID, (int)GSpriteTypes.Other));
            }
        }

        /// <summary>
        /// ChatMsgData. The line goes, as fromRoleID:fromRoleName:status:toRoleName:chatIndex:text:chatType:occupation:
        /// roleSex:speakZoneID:listenZoneID, to the speaker and, by its channel, to every role in the game (world,
        /// all-round), the roles on its map (map), its team's members (team) or the role it names (private).
        /// </summary>
        private static void Chat(Connection connection, Request request)
        {
            ChatMsgData chat = DataHelperEx.BytesToObject<ChatMsgData>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (chat == null || role == null)
            {
                connection.Server.Log("{0} -> {1}: no role plays on this connection, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            GameServers server = connection.Server;
            List<Connection> to = new List<Connection> { connection };
            switch ((ENUM_ChatChannel)chat.ChatIndex)
            {
                case ENUM_ChatChannel.World:
                case ENUM_ChatChannel.Chat_comprehensive:
                    to.AddRange(server.Connections.Where(c => c != connection && c.RoleID >= 0));
                    break;
                case ENUM_ChatChannel.Map:
                    to.AddRange(OnMap(server, role.MapCode, connection));
                    break;
                case ENUM_ChatChannel.Team:
                    to.AddRange(server.Area<Team>().MembersOf(role.RoleID).Where(id => id != role.RoleID).Select(id => Leader.ConnectionOf(server, id)).Where(c => c != null));
                    break;
                case ENUM_ChatChannel.Private:
                    Store.Role named = server.Store.FindByName(role.ZoneID, chat.ToRoleName ?? string.Empty);
                    Connection listener = named != null ? Leader.ConnectionOf(server, named.RoleID) : null;
                    if (listener != null && listener != connection)
                    {
                        to.Add(listener);
                    }
                    break;
            }
            // A listener that has the speaker on its black list gets none of its lines.
            to.RemoveAll(c => c != connection && server.Store.Read(server.Store.Find(c.RoleID), r => r.Friends.Any(f => f.RoleID == role.RoleID && f.FriendType == BlackList)));
            string line = string.Join(":", role.RoleID, role.Name, chat.State, chat.ToRoleName ?? string.Empty, chat.ChatIndex, chat.Content ?? string.Empty,
                chat.chatType, role.Occupation, role.Sex, role.ZoneID, chat.ToRoleZoneID);
            foreach (Connection c in to)
            {
                c.Send(TCPGameServerCmds.CMD_SPR_CHAT, line);
            }
        }

        /// <summary>
        /// roleID:searchType[:name]. Answers the other roles of the zone whose names hold the name (with no name, those
        /// playing now and not on the role's lists), the search type echoed.
        /// </summary>
        private static void Search(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            string name = request.Field(2);
            HashSet<int> listed = new HashSet<int>(server.Store.Read(role, r => r.Friends.Select(f => f.RoleID).ToList()));
            SearchFriendData data = new SearchFriendData();
            data.reqSearchType = request.IntField(1);
            data.FindFriendDataList = server.Store.RolesIn(role.ZoneID)
                .Where(r => r.RoleID != role.RoleID && (name.Length > 0 ? r.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0 : !listed.Contains(r.RoleID) && Leader.ConnectionOf(server, r.RoleID) != null))
                .Select(r => new OneKeyFindFriendData { RoleID = r.RoleID, RoleName = r.Name, Level = r.Level })
                .ToList();
            connection.SendProto(TCPGameServerCmds.CMD_SPR_FRIEND_SERCH, data);
        }

        /// <summary>
        /// roleID:startIndex:searchType. Answers the other roles playing on the role's map.
        /// </summary>
        private static void MapRoles(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            ListRolesData data = new ListRolesData();
            data.SearchRoleDataList = OnMap(connection.Server, role.MapCode, connection)
                .Select(c => connection.Server.Store.Find(c.RoleID))
                .Select(r => new SearchRoleData { RoleID = r.RoleID, RoleName = r.Name, Level = r.Level, Occupation = r.Occupation, headIconURL = string.Empty, openid = string.Empty })
                .ToList();
            connection.SendProto(TCPGameServerCmds.CMD_SPR_LISTMAPROLE, data);
        }

        /// <summary>
        /// roleID:otherRoleID[:serverID]. Answers the other role's RoleData as begin game gives it, with its properties
        /// as it is told them (PropsData); RoleID -1 for a role the zone does not have.
        /// </summary>
        private static void Look(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Store.Role other = connection.Server.Store.Find(request.IntField(1));
            RoleData data = other != null && other.ZoneID == role.ZoneID ? Roles.RoleDataOf(connection.Server, other) : new RoleData { RoleID = -1 };
            if (data.RoleID > 0)
            {
                data.PropsData = Properties.Of(connection.Server, other);
            }
            connection.SendProto(request.CmdId == (int)TCPGameServerCmds.CMD_SPR_GETOTHERATTRIB ? TCPGameServerCmds.CMD_SPR_GETOTHERATTRIB : TCPGameServerCmds.CMD_SPR_GETOTHERATTRIB2, data);
        }

        /// <summary>
        /// roleID:askPart[:serverID], the role asked for first. Answers its RoleData4Selector: its name, occupation,
        /// sex, the goods it wears and its wing (as begin game gives it); RoleID -1 for none.
        /// </summary>
        private static void Selector(Connection connection, Request request)
        {
            if (connection.UserID == null)
            {
                connection.Server.Log("{0} -> {1}: no account logged on, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            Store.Role role = connection.Server.Store.Find(request.IntField(0));
            RoleData4Selector data = new RoleData4Selector { RoleID = -1 };
            if (role != null)
            {
                data.RoleID = role.RoleID;
                data.RoleName = role.Name;
                data.Occupation = role.Occupation;
                data.RoleSex = role.Sex;
                data.ZoneID = role.ZoneID;
                data.GoodsDataList = connection.Server.Store.Read(role, r => r.Goods.Where(g => g.Using > 0).Select(Leader.ToGoodsData).ToList());
                data.MyWingData = connection.Server.Store.Read(role, r => GrowthWings.ToWingData(r.Growth));
            }
            connection.SendProto(request.CmdId == (int)TCPGameServerCmds.CMD_SPR_OTHER_INFO ? TCPGameServerCmds.CMD_SPR_OTHER_INFO : TCPGameServerCmds.CMD_SPR_GETUSINGDATALIST, data);
        }

        /// <summary>
        /// The value a rank type (ITopListUI.RankType) orders a role by, as Val1 and Val2; null for a role it does not
        /// rank, and for the types whose value the store keeps nothing of.
        /// </summary>
        private static PaiHangItemData RankValue(GameServers server, Store.Role r, int rankType)
        {
            switch (rankType)
            {
                case (int)ITopListUI.RankType.DengJi:
                    return new PaiHangItemData { Val1 = r.Level };
                case (int)ITopListUI.RankType.ZhanLi:
                    return new PaiHangItemData { Val1 = Roles.RoleDataOf(server, r).CombatForce };
                case (int)ITopListUI.RankType.ChiBang:
                    WingData wing = server.Store.Read(r, x => GrowthWings.ToWingData(x.Growth));
                    return wing.WingID > 0 ? new PaiHangItemData { Val1 = wing.WingID, Val2 = wing.ForgeLevel } : null;
                case (int)ITopListUI.RankType.ZhanShenTa:
                    int floor = server.Store.Read(r, x => x.Copies.WanMoFloor);
                    return floor > 0 ? new PaiHangItemData { Val1 = floor } : null;
                case (int)ITopListUI.RankType.ShengWang:
                    ShieldData medal = server.Store.Read(r, Prestige.Medal);
                    return new PaiHangItemData { Val1 = medal.Level, Val2 = medal.Star, ShieldData = medal.Level + "|" + medal.Star };
            }
            return null;
        }

        /// <summary>
        /// roleID:rankType. Answers the rank list of that type from the zone's roles, highest first: the levels (rank
        /// type 0, the level as Val1), the combat power (1, as begin game tells it) and the wings (3, its stage and star,
        /// roles with one); the store keeps nothing that the other types rank, so their lists are empty.
        /// </summary>
        private static void Ranks(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            PaiHangData data = new PaiHangData();
            data.PaiHangType = request.IntField(1);
            data.PaiHangList = server.Store.RolesIn(role.ZoneID)
                .Select(r => new { Role = r, Item = RankValue(server, r, data.PaiHangType) })
                .Where(x => x.Item != null)
                .OrderByDescending(x => x.Item.Val1).ThenByDescending(x => x.Item.Val2).ThenBy(x => x.Role.RoleID)
                .Select(x =>
                {
                    PaiHangItemData item = x.Item;
                    item.RoleID = x.Role.RoleID;
                    item.RoleName = x.Role.Name;
                    item.Occupation = x.Role.Occupation;
                    item.ServerID = x.Role.ZoneID;
                    item.FactionName = string.Empty;
                    item.ShieldData = item.ShieldData ?? string.Empty;
                    item.headIconURL = string.Empty;
                    item.openid = string.Empty;
                    return item;
                })
                .ToList();
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETPAIHANG, data);
        }

        /// <summary>
        /// ownerRoleID:goodsDbID, the goods a chat line links to. Answers the owner's goods of that id; not answered for
        /// goods the owner does not hold.
        /// </summary>
        private static void LinkedGoods(Connection connection, Request request)
        {
            Store.Role owner = connection.RoleID >= 0 ? connection.Server.Store.Find(request.IntField(0)) : null;
            long id;
            long.TryParse(request.Field(1), out id);
            Store.Goods goods = owner != null ? connection.Server.Store.Read(owner, r => r.Goods.FirstOrDefault(g => g.Id == id)) : null;
            if (goods == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} holds no goods {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), request.Field(0), id);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETTASKGOODS, Leader.ToGoodsData(goods));
        }
    }
}
