// Stand-in for the game's servers: the leader's friends, enemies and black list. The list (CMD_SPR_QUERYFRIENDS:
// the FriendData list) is sent as the role enters the map and when asked; adding a friend answers the new entry's
// FriendData (CMD_SPR_FRIEND_ADD); taking roles off the lists and adding them to one (CMD_SPR_TRANSLATE_FRIEND) answers
// with the whole list again, the client having no other command for it. A friend's level and name are the store's when an account
// made the role, and it is online while a connection plays it.
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Friends : ICommandArea
    {
        // FriendTranslate.nOpType: an entry leaves the lists (a delete, and a move before its add), roles are added to a
        // list.
        private const int TranslateRemove = 2;
        private const int TranslateAdd = 3;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYFRIENDS, Query);
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, SendList);
            table.Add(TCPGameServerCmds.CMD_SPR_FRIEND_ADD, Add);
            table.Add(TCPGameServerCmds.CMD_SPR_TRANSLATE_FRIEND, Translate);
        }

        private static FriendData ToFriendData(GameServers server, Store.Friend friend)
        {
            Store.Role other = server.Store.Find(friend.RoleID);
            FriendData data = new FriendData();
            data.DbID = friend.DbID;
            data.OtherRoleID = friend.RoleID;
            data.OtherRoleName = other != null ? other.Name : friend.Name;
            data.OtherLevel = other != null ? other.Level : friend.Level;
            data.Occupation = other != null ? other.Occupation : friend.Occupation;
            data.OnlineState = Leader.ConnectionOf(server, friend.RoleID) != null ? 1 : 0;
            data.FriendType = friend.FriendType;
            data.headIconURL = string.Empty;
            data.openid = string.Empty;
            return data;
        }

        private static void SendList(Connection connection, Store.Role role)
        {
            GameServers server = connection.Server;
            List<Store.Friend> friends = server.Store.Read(role, r => r.Friends.ToList());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERYFRIENDS, friends.Select(f => ToFriendData(server, f)).ToList());
        }

        /// <summary>
        /// roleID:serchType. Answers the role's whole list.
        /// </summary>
        private static void Query(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                SendList(connection, role);
            }
        }

        /// <summary>
        /// Once the role has entered the map (roleID:ticks), its list.
        /// </summary>
        private static void SendList(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                SendList(connection, role);
            }
        }

        /// <summary>
        /// The entry of the other role on the role's list, added or moved to the list type; null for the role itself,
        /// a role not in the store, or one on that list already. Under the store's lock.
        /// </summary>
        private static Store.Friend Put(Store store, Store.Role role, Store.Role other, int friendType)
        {
            if (other == null || other.RoleID == role.RoleID)
            {
                return null;
            }
            Store.Friend friend = role.Friends.FirstOrDefault(f => f.RoleID == other.RoleID);
            if (friend != null)
            {
                if (friend.FriendType == friendType)
                {
                    return null;
                }
                friend.FriendType = friendType;
                return friend;
            }
            friend = new Store.Friend { DbID = store.NewFriendDbID(), RoleID = other.RoleID, Name = other.Name, Level = other.Level, Occupation = other.Occupation, FriendType = friendType };
            role.Friends.Add(friend);
            return friend;
        }

        /// <summary>
        /// roleID:friendType:otherRoleIDs:otherNames, ids and names separated by ','. Each other role found (by id,
        /// else by its name) is put on the list: answers its FriendData. Roles not found are not answered.
        /// </summary>
        private static void Add(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int friendType = request.IntField(1);
            string[] ids = request.Field(2).Split(',');
            string[] names = request.Field(3).Split(',');
            List<Store.Friend> added = new List<Store.Friend>();
            for (int i = 0; i < Math.Max(ids.Length, names.Length); i++)
            {
                int otherID;
                Store.Role other = i < ids.Length && int.TryParse(ids[i], out otherID) ? server.Store.Find(otherID) : null;
                if (other == null && i < names.Length && names[i].Length > 0)
                {
                    other = server.Store.FindByName(role.ZoneID, names[i]);
                }
                Store.Friend friend = null;
                server.Store.Change(role, r => friend = Put(server.Store, r, other, friendType));
                if (friend == null)
                {
                    server.Log("{0} -> {1}: no other role {2} to add to the list {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), i < ids.Length ? ids[i] : names[i], friendType);
                    continue;
                }
                added.Add(friend);
            }
            foreach (Store.Friend friend in added)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_FRIEND_ADD, ToFriendData(server, friend));
            }
        }

        /// <summary>
        /// FriendTranslate (roleID, opType, friendType, the other roles' ids): the other roles' entries leave the lists
        /// (op 2: the client sends it alone for a delete, and before the add of a move) or the roles are added to the
        /// list type (op 3). Answers the whole list.
        /// </summary>
        private static void Translate(Connection connection, Request request)
        {
            FriendTranslate translate = DataHelperEx.BytesToObject<FriendTranslate>(request.Bytes, 0, request.Bytes.Length);
            if (translate == null)
            {
                return;
            }
            Store.Role role = Leader.Of(connection, translate.nRoleID, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            foreach (int otherID in translate.nTargetRoleIDs ?? new List<int>())
            {
                Store.Role other = server.Store.Find(otherID);
                server.Store.Change(role, r =>
                {
                    Store.Friend friend = r.Friends.FirstOrDefault(f => f.RoleID == otherID);
                    if (translate.nOpType == TranslateRemove && friend != null)
                    {
                        r.Friends.Remove(friend);
                    }
                    else if (translate.nOpType == TranslateAdd)
                    {
                        Put(server.Store, r, other, translate.nFriendType);
                    }
                });
            }
            SendList(connection, role);
        }
    }
}
