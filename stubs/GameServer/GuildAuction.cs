// Stand-in for the game's servers: the guild auction's lists, from the guilds' items for auction (Social.cs keeps
// them with the guild). A guild made puts up the rows of ZhanMengAuction.xml the seed names (GuildAuction): each lot
// the row's goods (GoodsID) at its BidPrice, for a day (the time chosen here). The lots (CMD_SPR_BANGHUI_PAIMAI_
// QUERY_PAIMAI_INFO QueryPaiMaiReq: the page, from 1) answer QueryPaiMaiRsp: the role's guild's lots, six a page (chosen
// here), the page and the pages in all, no dividend (no lot is sold here); a role in no guild gets none. The guild's
// record (CMD_SPR_BANGHUI_PAIMAI_QUERY_RECORD) and the role's bids (CMD_SPR_BANGHUI_PAIMAI_QUERY_MY_RECORD) answer
// their lists, empty: bids and buys are not answered here, so no lot is ever sold or bid on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    /// <summary>
    /// A lot of a guild's auction: its id, goods (as the client's goods text), price now and end (on the
    /// client's clock, CopyBegin.Now).
    /// </summary>
    public sealed class AuctionLot
    {
        public long ID { get; set; }

        public string GoodsStr { get; set; }

        public int CurPrice { get; set; }

        public long EndTime { get; set; }
    }

    public sealed class GuildAuction : ICommandArea
    {
        private const int PageSize = 6;

        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_SPR_CREATEBANGHUI, PutUp);
            table.Add(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_PAIMAI_INFO, Lots);
            table.Add(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_RECORD, NoRecord<FightTeamAuctionRecordItemInforData>);
            table.Add(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_MY_RECORD, NoRecord<MyAuctionRecordItemInforData>);
        }

        /// <summary>
        /// Once a guild is made: the seed's rows put up for auction by the guild its maker alone is in.
        /// </summary>
        private static void PutUp(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            Seed seed = connection.Server.Seed;
            if (role == null || seed == null)
            {
                return;
            }
            List<XElement> rows = seed.GuildAuction.Select(id => ConfigRows.Row("ZhanMengAuction.xml", "ZhanMengAuction", id)).Where(r => r != null).ToList();
            connection.Server.Store.ChangeSocial(world =>
            {
                Guild guild = world.Guilds.FirstOrDefault(g => g.ID == role.Social.GuildID && g.LeaderID == role.RoleID && g.Members.Count == 1);
                if (guild != null && guild.Auction.Count == 0)
                {
                    guild.Auction.AddRange(rows.Select((r, i) => new AuctionLot { ID = guild.ID * 1000L + i + 1, GoodsStr = ConfigRows.Str(r, "GoodsID"), CurPrice = ConfigRows.Int(r, "BidPrice"), EndTime = CopyBegin.Now() + 24L * 3600 * 1000 }));
                }
                return guild;
            });
        }

        /// <summary>
        /// QueryPaiMaiReq. Answers the page of the role's guild's lots.
        /// </summary>
        private static void Lots(Connection connection, Request request)
        {
            QueryPaiMaiReq asked = DataHelperEx.BytesToObject<QueryPaiMaiReq>(request.Bytes, 0, request.Bytes.Length) ?? new QueryPaiMaiReq();
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null)
            {
                return;
            }
            List<AuctionLot> lots = connection.Server.Store.ChangeSocial(world => world.Guilds.Where(g => g.ID == role.Social.GuildID).SelectMany(g => g.Auction).ToList());
            int pages = (lots.Count + PageSize - 1) / PageSize;
            int page = Math.Max(1, Math.Min(asked.Index, pages));
            connection.SendProto(TCPGameServerCmds.CMD_SPR_BANGHUI_PAIMAI_QUERY_PAIMAI_INFO, new QueryPaiMaiRsp
            {
                Items = lots.Skip((page - 1) * PageSize).Take(PageSize).Select(l => new BangHuiPaiMaiItemUIInfo { ID = l.ID, BHID = role.Social.GuildID, GoodsStr = l.GoodsStr, CurPrice = l.CurPrice, EndTime = l.EndTime }).ToList(),
                Index = pages > 0 ? page : 0,
                TotalPage = pages,
            });
        }

        /// <summary>
        /// Answers an empty record: nothing is sold or bid on here.
        /// </summary>
        private static void NoRecord<T>(Connection connection, Request request)
        {
            connection.SendProto((TCPGameServerCmds)request.CmdId, new List<T>());
        }
    }
}
