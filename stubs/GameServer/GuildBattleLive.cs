// Stand-in for the game's servers: the guild battle's live fight info (CMD_SPR_KINGOFBATTLE_RealPKInfor roleID), what
// the battle's info window asks as its info is touched. The battle's sides are the guilds signed up for this week's
// battle (Guild.BattleWeek): the role's guild the blue side, the first other the red; each member a row of
// KingOfBattleRealPkInforData, with no kills, deaths or score, as no battle is fought here. A role whose guild is not
// signed up is told empty sides.
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GuildBattleLive : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_RealPKInfor, RealPkInfor);
        }

        private static List<KingOfBattleRealPkItemInforData> Side(Store store, Guild guild)
        {
            return guild == null ? new List<KingOfBattleRealPkItemInforData>() : guild.Members.Select(id => store.Find(id)).Where(r => r != null)
                .Select(r => new KingOfBattleRealPkItemInforData { RoleId = r.RoleID, Rolename = r.Name }).ToList();
        }

        private static void RealPkInfor(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int secondsLeft;
            string week = GuildArea.BattleWeek(out secondsLeft);
            Store store = connection.Server.Store;
            KingOfBattleRealPkInforData data = store.ChangeSocial(world =>
            {
                Guild own = world.Guilds.FirstOrDefault(g => g.ID == role.Social.GuildID && g.BattleWeek == week);
                Guild other = own != null ? world.Guilds.FirstOrDefault(g => g.ID != own.ID && g.BattleWeek == week) : null;
                return new KingOfBattleRealPkInforData { listBlueData = Side(store, own), listRedData = Side(store, other) };
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_RealPKInfor, data);
        }
    }
}
