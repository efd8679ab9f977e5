// Stand-in for the game's servers: the pets' bag (goods at site 4000, where the formation sends a pet taken off battle).
// Begin game leaves its pets out of the bag's list, as it does the pets on battle (Growb.Fill); the pets' bag's list
// (750 roleID, SpriteGetJingLingGoodsDataList) answers the role's goods there with their levels, a protobuf list of
// GoodsData. The goods' moves (Goods.Modify) bring pets into it and out of it as they do at any site.
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class PetsBag : ICommandArea
    {
        public const int Site = 4000;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GETJINGLINGGOODSDATALIST, List);
        }

        private static void List(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<GoodsData> pets = connection.Server.Store.Read(role, r => r.Goods.Where(g => g.Site == Site).OrderBy(g => g.BagIndex).Select(g => Growb.ToGoodsData(r, g)).ToList());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETJINGLINGGOODSDATALIST, pets);
        }
    }
}
