// Stand-in for the game's servers: the game server's part in the world for the role that began the game on a
// connection: its entry on its map (CMD_SPR_NEWUSER), which lets it play and puts the map's NPCs (its map settings)
// before it, and the end of its moves (CMD_CS_MOVE_END): where it now stands is kept for its next begin and told to
// the others on its map; a talk with an NPC of its map (CMD_SPR_CLICKED_NPC), answered with the NPC's operations
// (NPCData).
using System;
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
