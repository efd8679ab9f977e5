// Stand-in for the game's servers: the artifact (the archangel weapon, Config/ShenQi/DaTianShiLevelUp.xml: a row a level
// of each occupation, the steps (Num) it takes and what a step costs). A step (CMD_SPR_UPDATEARTIFACTDATA roleID) takes
// the row's angel's tears (CostAngelTears goods) from the bag and its bound gold (CostBandJiBi) from the role's money,
// and counts the step, a full row raising the level; it answers 1 with the goods changes, or 0 when the role lacks the
// cost or stands at the last level. Begin game gives the level and the steps as the role's common values
// (EFuncParams.DaTianShiQiLevel, DaTianShiUPNumber; Growb.Fill). The window's tick to show the weapon
// (CMD_SPR_USEARTIFACT roleID: the request carries no state) turns the stored DaTianShiWingState between Hide and Show,
// as the client has already turned its own; no answer (no client handler reads one); begin game gives it as the common
// value DaTianShiIsShow.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Artifact : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_UPDATEARTIFACTDATA, Step);
            table.Add(TCPGameServerCmds.CMD_SPR_USEARTIFACT, Use);
        }

        private static void Use(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int shown = 0;
            connection.Server.Store.Change(role, r => shown = r.Growb.ArtifactShow = r.Growb.ArtifactShow == (int)DaTianShiWingState.Show ? (int)DaTianShiWingState.Hide : (int)DaTianShiWingState.Show);
            connection.Server.Log("{0} -> {1}: role {2}'s artifact now {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, (DaTianShiWingState)shown);
        }

        private static XElement Row(Store.Role role, int level)
        {
            return Growb.Rows("Config/ShenQi/DaTianShiLevelUp.xml").FirstOrDefault(r => Growb.Int(r, "Occupation") == role.Occupation && Growb.Int(r, "Level") == level);
        }

        private static void Step(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                XElement row = Row(r, r.Growb.ArtifactLevel);
                if (row == null || Row(r, r.Growb.ArtifactLevel + 1) == null || r.Money1 < Growb.Int(row, "CostBandJiBi"))
                {
                    return;
                }
                changes = Growth.Take(r, Growth.Costs(Growb.Text(row, "CostAngelTears")));
                if (changes == null)
                {
                    return;
                }
                r.Money1 -= Growb.Int(row, "CostBandJiBi");
                r.Growb.ArtifactSteps++;
                if (r.Growb.ArtifactSteps >= Growb.Int(row, "Num"))
                {
                    r.Growb.ArtifactLevel++;
                    r.Growb.ArtifactSteps = 0;
                }
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_UPDATEARTIFACTDATA, changes != null ? "1" : "0");
        }
    }
}
