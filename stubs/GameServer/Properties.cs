// Stand-in for the game's servers: what the game server tells the client unasked of the leader as it enters its map
// (CMD_SPR_NEWUSER): its properties (CMD_SPR_EQUIPPROPS: EquipPropsData, the base attributes and the combat
// properties by ExtProp, here its life and magic limits as begin game gives them, the attribute points the role has
// earned and put in, the fruits eaten (Fruits.cs), and its combat power, which begin game and the look at the role give
// too), its god-head (CMD_SHENGE_DATA: ShengeData, the god-head the role has, GodHead.cs), its element spirits
// (CMD_ElEMENT_SPRITE_LIST: each at the grade and level the store keeps, ElementSpirits.cs) and its pets on battle
// (CMD_SPR_GETBEIZHANPETLIST: the goods of site 5000, Pets.cs).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Mellalia.Contract.Data;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Properties : ICommandArea
    {
        // The columns of the combat weights (Config/Roles/CombatForceInfo.xml) of the properties told, by ExtProp as
        // ConfigSomething.GetCombatForceInfo keys them.
        private static readonly Dictionary<int, string> Weights = new Dictionary<int, string> { { (int)ExtProp.MaxLifeV, "LifeV" }, { (int)ExtProp.MaxMagicV, "MagicV" } };

        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, Send);
        }

        /// <summary>
        /// Once the role has entered the map (roleID:ticks), its properties, god-head, element spirits and pets on battle.
        /// </summary>
        private static void Send(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                SendProperties(connection, role);
                connection.SendProto(TCPGameServerCmds.CMD_SHENGE_DATA, GodHead.Data(connection.Server.Store, role));
                connection.SendProto(TCPGameServerCmds.CMD_ElEMENT_SPRITE_LIST, ElementSpirits.List(connection.Server.Store, role));
                connection.SendProto(TCPGameServerCmds.CMD_SPR_GETBEIZHANPETLIST, Pets.At(connection.Server.Store, role, Pets.BattleSite));
            }
        }

        public static void SendProperties(Connection connection, Store.Role role)
        {
            connection.SendProto(TCPGameServerCmds.CMD_SPR_EQUIPPROPS, Of(connection.Server, role));
        }

        /// <summary>
        /// The role's properties; its combat power each property over its weight in the occupation's row of the combat
        /// weights, as ParseAttribute.CalacZhanLi sums them (a property without a weight counting none).
        /// </summary>
        public static EquipPropsData Of(GameServers server, Store.Role role)
        {
            EquipPropsData data = new EquipPropsData();
            data.DicProperty = new Dictionary<int, double>();
            data.DicProperty[(int)ExtProp.MaxLifeV] = server.Settings.LifeV;
            data.DicProperty[(int)ExtProp.MaxMagicV] = server.Settings.MagicV;
            data.DicElementFruitUseNum = new Dictionary<int, int>();
            Growth.FillPoints(server.Store, role, data);
            Fruits.Fill(server.Store, role, data);
            XElement row = ConfigRows.Row("Config/Roles/CombatForceInfo.xml", "ZhanLi", role.Occupation, "Occupation");
            data.CombatForce = (int)data.DicProperty.Sum(p => p.Value / Weight(row, Weights[p.Key]));
            return data;
        }

        private static double Weight(XElement row, string column)
        {
            double weight;
            return double.TryParse(ConfigRows.Str(row, column), NumberStyles.Float, CultureInfo.InvariantCulture, out weight) && weight > 0 ? weight : double.MaxValue;
        }
    }
}
