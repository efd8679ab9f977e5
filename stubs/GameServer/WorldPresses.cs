// Stand-in for the game's servers: two presses in the world.
// - The demon fortress's entry (CMD_SPR_NPCSCRIPT roleID:-1:500, the activity hub's card after its count): the role is
//   carried to HuoDongMap of ActivityAll's first demon fortress row (ActivityTeam 1005), where it came from kept as a
//   copy's entry keeps it (its leave button takes it back), as the boss altar's script carries it (Copies.cs). Another
//   script, or a map that ships no grid, is not answered.
// - The bag's outfit tick (CMD_SURFACE_SETTING_EQUIP roleID:show, 1 shown, 0 hidden): each fashion the role wears is
//   shown or hidden as the wardrobe's own Hide tick does it (Fashion.cs, kept for the next begin game), each answered
//   as that one is (CMD_SURFACE_SETTING roleID:dbID:category:show); a role wearing none is not answered.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public sealed class WorldPresses : ICommandArea
    {
        private const int FortressTeam = (int)ActivityTeamType.MoNengYaoSai;
        private const int FortressScript = 500;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_NPCSCRIPT, FortressEntry);
            table.Add(TCPGameServerCmds.CMD_SURFACE_SETTING_EQUIP, OutfitTick);
        }

        /// <summary>
        /// roleID:npcID:scriptID. Script 500 carries the role to the demon fortress's map.
        /// </summary>
        private static void FortressEntry(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            XElement row = ConfigRows.Rows("Config/ActivityAll.xml", "ActivityAll").FirstOrDefault(r => ConfigRows.Int(r, "ActivityTeam") == FortressTeam);
            int mapCode = ConfigRows.Int(row, "HuoDongMap");
            int posX, posY;
            if (request.IntField(2) != FortressScript || row == null || !MapSettings.Landing(mapCode, out posX, out posY))
            {
                connection.Server.Log("{0} -> {1}: role {2} cannot run script {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, request.Field(2));
                return;
            }
            connection.Server.Store.Change(role, r => Copies.Carry(r, mapCode));
            World.ChangeMap(connection, mapCode, posX, posY);
        }

        /// <summary>
        /// roleID:show. Every worn fashion shown or hidden; each answered roleID:dbID:category:show.
        /// </summary>
        private static void OutfitTick(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            bool show = request.Field(1) != "0";
            List<string> answers = new List<string>();
            connection.Server.Store.Change(role, r =>
            {
                foreach (Store.Goods goods in r.Goods.Where(g => g.Using > 0))
                {
                    int category = Fashion.Category(goods.GoodsID);
                    if (category < 0)
                    {
                        continue;
                    }
                    r.Growb.HiddenSurfaces.Remove(goods.Id);
                    if (!show)
                    {
                        r.Growb.HiddenSurfaces.Add(goods.Id);
                    }
                    answers.Add(string.Join(":", r.RoleID, goods.Id, category, show ? 1 : 0));
                }
            });
            if (answers.Count == 0)
            {
                connection.Server.Log("{0} -> {1}: role {2} wears no fashion, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
            }
            foreach (string answer in answers)
            {
                connection.Send(TCPGameServerCmds.CMD_SURFACE_SETTING, answer);
            }
        }
    }
}
