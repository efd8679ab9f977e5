// Stand-in for the game's servers: what the game server tells the client unasked of the leader as it enters its map
// (CMD_SPR_NEWUSER): its properties (CMD_SPR_EQUIPPROPS: EquipPropsData, the base attributes and the combat
// properties by ExtProp, here its life and magic limits as begin game gives them, the attribute points the role has earned and put in, no fruits eaten)
// its god-head (CMD_SHENGE_DATA: ShengeData, the god-head the role has, GodHead.cs) and its element
// spirits (CMD_ElEMENT_SPRITE_LIST: no list, the store keeping none, so the client takes each at its first grade, as
// when the role asks for them).
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Mellalia.Contract.Data;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Properties : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, Send);
        }

        /// <summary>
        /// Once the role has entered the map (roleID:ticks), its properties, god-head and element spirits.
        /// </summary>
        private static void Send(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                SendProperties(connection, role);
                connection.SendProto(TCPGameServerCmds.CMD_SHENGE_DATA, GodHead.Data(connection.Server.Store, role));
                connection.SendProto(TCPGameServerCmds.CMD_ElEMENT_SPRITE_LIST, new ElementSpriteDataListProto());
            }
        }

        public static void SendProperties(Connection connection, Store.Role role)
        {
            Settings settings = connection.Server.Settings;
            EquipPropsData data = new EquipPropsData();
            data.DicProperty = new Dictionary<int, double>();
            data.DicProperty[(int)ExtProp.MaxLifeV] = settings.LifeV;
            data.DicProperty[(int)ExtProp.MaxMagicV] = settings.MagicV;
            data.DicElementFruitUseNum = new Dictionary<int, int>();
            Growth.FillPoints(connection.Server.Store, role, data);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_EQUIPPROPS, data);
        }
    }
}
