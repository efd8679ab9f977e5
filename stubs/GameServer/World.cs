// Stand-in for the game's servers: the game server's part in the world for the role that began the game on a
// connection: its entry on its map (CMD_SPR_NEWUSER), which lets it play and puts the map's NPCs (its map settings)
// before it, and the end of its moves (CMD_CS_MOVE_END): where it now stands is kept for its next begin and told to
// the others on its map; a talk with an NPC of its map (CMD_SPR_CLICKED_NPC), answered with the NPC's operations
// (NPCData); the change of its map (ChangeMap: the world map's request CMD_SPR_GOTOMAP, a portal's CMD_SPR_TRANSPORT,
// the entry of a copy), told to the client as CMD_SPR_TRANSPORT (SCMapChange), after which the client enters the new
// map (CMD_SPR_NEWUSER).
// The map table's costs are not read: a change costs nothing.
using System;
using System.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class World : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_NEWUSER, NewUser);
            table.Add(TCPGameServerCmds.CMD_CS_MOVE_END, MoveEnd);
            table.Add(TCPGameServerCmds.CMD_SPR_CLICKED_NPC, ClickNpc);
            table.Add(TCPGameServerCmds.CMD_SPR_GOTOMAP, GoToMap);
            table.Add(TCPGameServerCmds.CMD_SPR_TRANSPORT, Transport);
        }

        /// <summary>
        /// SCMapChange: the role stepped on the portal TeleportID of its map. The role goes where the map's settings
        /// say the portal leads; a portal its map does not have is not answered. Sent as text instead
        /// (roleID:mapCode:x:y:useScroll, a go-button's transport to a point: SpriteTaskTransport), the role goes to
        /// that point of a map that can be entered.
        /// </summary>
        private static void Transport(Connection connection, Request request)
        {
            if (request.Bytes.All(b => b >= 0x20))
            {
                int landX, landY;
                if (Leader.Of(connection, request) != null && MapSettings.Landing(request.IntField(1), out landX, out landY))
                {
                    ChangeMap(connection, request.IntField(1), request.IntField(2), request.IntField(3));
                }
                return;
            }
            SCMapChange asked = DataHelperEx.BytesToObject<SCMapChange>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = asked != null ? Leader.Of(connection, asked.RoleID, request) : null;
            if (role == null)
            {
                return;
            }
            int mapCode, posX, posY;
            if (!MapSettings.Teleport(role.MapCode, asked.TeleportID, out mapCode, out posX, out posY))
            {
                connection.Server.Log("{0} -> {1}: no portal {2} on map {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), asked.TeleportID, role.MapCode);
                return;
            }
            ChangeMap(connection, mapCode, posX, posY);
        }

        /// <summary>
        /// Moves the connection's role to (posX, posY) on the map, kept for its next begin, and tells the client the
        /// change: SCMapChange (RoleID, NewMapCode, ToNewMapX, ToNewMapY, ToNewDiection its facing, TeleportID -1) under
        /// CMD_SPR_TRANSPORT.
        /// </summary>
        public static void ChangeMap(Connection connection, int mapCode, int posX, int posY)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            connection.Server.Store.Change(role, r =>
            {
                r.MapCode = mapCode;
                r.PosX = posX;
                r.PosY = posY;
            });
            SCMapChange change = new SCMapChange { RoleID = role.RoleID, TeleportID = -1, NewMapCode = mapCode, ToNewMapX = posX, ToNewMapY = posY, ToNewDiection = role.Direction };
            connection.SendProto(TCPGameServerCmds.CMD_SPR_TRANSPORT, change);
        }

        /// <summary>
        /// roleID:mapCode, from the world map. The role goes to the map where it lands (MapSettings.Landing); a map
        /// it is on, or one that cannot be entered, is not answered.
        /// </summary>
        private static void GoToMap(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int mapCode = request.IntField(1);
            int posX, posY;
            if (mapCode == role.MapCode || !MapSettings.Landing(mapCode, out posX, out posY))
            {
                connection.Server.Log("{0} -> {1}: role {2} on map {3} cannot go to map {4}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, role.MapCode, mapCode);
                return;
            }
            ChangeMap(connection, mapCode, posX, posY);
        }

        /// <summary>
        /// CS_ClickOn: the role talks to the NPC (ExtId, its sprite NpcId) on its map. Answers NPCData with the operations
        /// the map's settings give the NPC; an NPC the role's map does not place is not answered.
        /// </summary>
        private static void ClickNpc(Connection connection, Request request)
        {
            CS_ClickOn click = DataHelperEx.BytesToObject<CS_ClickOn>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = click != null ? Leader.Of(connection, click.RoleId, request) : null;
            if (role == null)
            {
                return;
            }
            if (click.MapCode != role.MapCode || !MapSettings.Npcs(role.MapCode).Exists(n => n.NpcID == click.ExtId))
            {
                connection.Server.Log("{0} -> {1}: no NPC {2} on map {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), click.ExtId, click.MapCode);
                return;
            }
            NPCData npc = new NPCData { ExtensionID = click.ExtId, MapCode = role.MapCode, NPCID = click.NpcId, OperationIDs = MapSettings.NpcScripts(role.MapCode, click.ExtId) };
            connection.SendProto(TCPGameServerCmds.CMD_SPR_CLICKED_NPC, npc);
        }

        /// <summary>
        /// roleID:ticks, once the client has loaded the role's map. Answers roleID for the role that began the game on
        /// this connection (the client then plays), then each NPC the map's settings place on the role's map (NPCRole);
        /// nothing for another.
        /// </summary>
        private static void NewUser(Connection connection, Request request)
        {
            if (connection.RoleID < 0 || request.IntField(0) != connection.RoleID)
            {
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_NEWUSER, connection.RoleID.ToString());
            Store.Role role = connection.Server.Store.Find(connection.RoleID);
            foreach (NPCRole npc in role != null ? MapSettings.Npcs(role.MapCode) : new System.Collections.Generic.List<NPCRole>())
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_NEWNPC, npc);
            }
        }

        /// <summary>
        /// SCMoveEnd: the role of this connection stopped at (ToMapX, ToMapY) facing ToDiection on its map. The place
        /// is kept; with NeedBroadcast, the others playing on that map are told (the same SCMoveEnd).
        /// </summary>
        private static void MoveEnd(Connection connection, Request request)
        {
            SCMoveEnd end = DataHelperEx.BytesToObject<SCMoveEnd>(request.Bytes, 0, request.Bytes.Length);
            Store store = connection.Server.Store;
            Store.Role role = connection.RoleID >= 0 ? store.Find(connection.RoleID) : null;
            if (end == null || role == null || end.RoleID != role.RoleID || end.MapCode != role.MapCode || end.ToMapX < 0 || end.ToMapY < 0)
            {
                return;
            }
            store.Change(role, r =>
            {
                r.PosX = end.ToMapX;
                r.PosY = end.ToMapY;
                r.Direction = end.ToDiection;
            });
            if (end.NeedBroadcast == 0)
            {
                return;
            }
            SCMoveEnd told = new SCMoveEnd { RoleID = role.RoleID, MapCode = role.MapCode, ToMapX = end.ToMapX, ToMapY = end.ToMapY, ToDiection = end.ToDiection };
            foreach (Connection other in connection.Server.Connections)
            {
                Store.Role otherRole = other != connection && other.RoleID >= 0 ? store.Find(other.RoleID) : null;
                if (otherRole != null && otherRole.MapCode == role.MapCode)
                {
                    other.SendProto(TCPGameServerCmds.CMD_CS_MOVE_END, told);
                }
            }
        }
    }
}
