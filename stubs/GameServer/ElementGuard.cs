// Stand-in for the game's servers: the element guard's stores and goods. The stores are the bag (0), the guards worn
// (1008, a grid a guard slot) and each guard's soul stones (1009-1013); a slot is open when its Config/Common/
// GuardOpen.xml row (SoulStoneOpen.xml for stones) asks nothing to open it and the role's level reaches its OpenLevel,
// or it was unlocked for its price (GridUnlock.cs), which begin game gives as each store's grids (BagGridDataList). A move (CMD_SPR_BAG_MOVE_GOODS MsgBagGoodsMoveReq)
// takes goods the role holds in the source store to the grid asked of the destination (a free grid of the bag; for the
// star marks the grid Constellation.Grid gives), the grid being open and free; it answers MsgBagGoodsMoveRsp with the goods as they stand (m_errorCode 0), else
// ElementSystemErrorCode's 11 (no such goods) or 1 (no such grid). A guard's level up
// (CMD_ELEMENT_GUARD_STONE_LEVEL_UP MsgGuardStoneLevelUpReq) takes the GuardLevelUp.xml row of its quality and the
// next level (the guard's own level, Forge_level, starts at 0): its goods from the bag and its gold from the role's
// money; MsgGuardStoneLevelUpRsp with the goods at that level, else 5 (no such row), 4 (goods short) or 6 (gold short).
// A soul stone's (CMD_ELEMENT_SOUL_STONE_LEVEL_UP) alike, by Config/Common/SoulStoneLevelUp.xml's rows.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class ElementGuard : ICommandArea
    {
        public const int Guards = (int)BagTypes.Guard;
        public const int FirstStones = 1009;
        public const int LastStones = 1013;

        private const int Done = (int)ElementSystemErrorCode.ESRC_Success;
        private const int NoOpen = (int)ElementSystemErrorCode.ESRC_NoOpen;
        private const int NoGoods = (int)ElementSystemErrorCode.ESRC_NoNeedUPGoods;
        private const int MaxLevel = (int)ElementSystemErrorCode.ESRC_MaxLevel;
        private const int NoMoney = (int)ElementSystemErrorCode.ESRC_NoMoneyEnought;
        private const int NoSuchGoods = (int)ElementSystemErrorCode.ESRC_GuardItemNull;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_BAG_MOVE_GOODS, Move);
            table.Add(TCPGameServerCmds.CMD_ELEMENT_GUARD_STONE_LEVEL_UP, LevelUp);
            table.Add(TCPGameServerCmds.CMD_ELEMENT_SOUL_STONE_LEVEL_UP, LevelUp);
        }

        /// <summary>
        /// The store the goods stand in: the bag (0) for goods in it, else their site.
        /// </summary>
        private static int StoreOf(Store.Goods goods)
        {
            return goods.Site == Leader.BagSite && goods.Using == 0 ? 0 : goods.Site;
        }

        /// <summary>
        /// The open grids of a guard store at the role's level.
        /// </summary>
        public static int OpenGrids(Store.Role role, int store)
        {
            int unlocked;
            role.Growb.UnlockedGrids.TryGetValue(store, out unlocked);
            return Slots(store).Count(r => Growb.Text(r, "OpenExpend").Length == 0 && Growb.Int(r, "OpenLevel") <= role.Level) + unlocked;
        }

        /// <summary>
        /// The slot rows of a guard store, in their order: GuardOpen.xml's for the guards, SoulStoneOpen.xml's of the
        /// guard for its stones.
        /// </summary>
        public static List<XElement> Slots(int store)
        {
            IEnumerable<XElement> slots = store == Guards
                ? Growb.Rows("Config/Common/GuardOpen.xml")
                : Growb.Rows("Config/Common/SoulStoneOpen.xml").Where(r => Growb.Int(r, "GuardSlotID") == store - FirstStones).OrderBy(r => Growb.Int(r, "ID"));
            return slots.ToList();
        }

        /// <summary>
        /// The guard stores' grids as begin game gives them.
        /// </summary>
        public static void FillGrids(Store.Role role, RoleData data)
        {
            foreach (BagGridData grid in data.BagGridDataList.Where(g => g.m_type >= Guards && g.m_type <= LastStones))
            {
                grid.m_size = OpenGrids(role, grid.m_type);
                grid.m_useCount = role.Goods.Count(g => g.Site == grid.m_type);
            }
        }

        private static void Move(Connection connection, Request request)
        {
            MsgBagGoodsMoveReq move = DataHelperEx.BytesToObject<MsgBagGoodsMoveReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = move != null && connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            MsgBagGoodsMoveRsp answer = new MsgBagGoodsMoveRsp { m_src_type = move.m_src_type, m_dest_type = move.m_dest_type, m_goodsDbId = move.m_goodsDbId };
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == move.m_goodsDbId && StoreOf(g) == move.m_src_type);
                if (goods == null)
                {
                    answer.m_errorCode = NoSuchGoods;
                    return;
                }
                bool marks = move.m_dest_type == Constellation.Chart || move.m_dest_type == Constellation.MarksBag;
                int index = move.m_dest_type == 0 ? Leader.FreeBagIndex(r) : marks ? Constellation.Grid(r, goods, move.m_dest_type) : move.m_dest_index;
                bool open = move.m_dest_type == 0 || marks || (move.m_dest_type >= Guards && move.m_dest_type <= LastStones && index < OpenGrids(r, move.m_dest_type));
                if (index < 0 || !open || r.Goods.Any(g => g != goods && StoreOf(g) == move.m_dest_type && move.m_dest_type != 0 && g.BagIndex == index))
                {
                    answer.m_errorCode = NoOpen;
                    return;
                }
                goods.Site = move.m_dest_type;
                goods.BagIndex = index;
                goods.Using = move.m_dest_type >= FirstStones ? (int)GuardState.GuardState_Use : (int)GuardState.GuardState_Unused;
                answer.m_dest_index = index;
                answer.m_errorCode = Done;
                answer.m_goodsData = Growb.ToGoodsData(r, goods);
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_BAG_MOVE_GOODS, answer);
        }

        /// <summary>
        /// A guard's level up by GuardLevelUp.xml, a soul stone's (CMD_ELEMENT_SOUL_STONE_LEVEL_UP, MsgSoulStoneLevelUpReq
        /// and MsgSoulStoneLevelUpRsp, the same fields as the guard's) by Config/Common/SoulStoneLevelUp.xml.
        /// </summary>
        private static void LevelUp(Connection connection, Request request)
        {
            bool stone = request.CmdId == (int)TCPGameServerCmds.CMD_ELEMENT_SOUL_STONE_LEVEL_UP;
            MsgGuardStoneLevelUpReq up = DataHelperEx.BytesToObject<MsgGuardStoneLevelUpReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = up != null && connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            MsgGuardStoneLevelUpRsp answer = new MsgGuardStoneLevelUpRsp { m_bagType = up.m_bagType };
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == up.m_goodsDbId && StoreOf(g) == up.m_bagType);
                GoodVO vo = goods != null ? Growb.GoodsRow(goods.GoodsID) : null;
                if (vo == null)
                {
                    answer.m_errorCode = NoSuchGoods;
                    return;
                }
                Growb.Levels levels = Growb.LevelsOf(r, goods.Id);
                XElement row = Growb.Rows(stone ? "Config/Common/SoulStoneLevelUp.xml" : "Config/Common/GuardLevelUp.xml").FirstOrDefault(x => Growb.Int(x, "Quality") == vo.GoodsQuality && Growb.Int(x, "Level") == levels.Forge_level + 1);
                answer.m_goodsData = Growb.ToGoodsData(r, goods);
                if (row == null)
                {
                    answer.m_errorCode = MaxLevel;
                    return;
                }
                if (r.Money1 < Growb.Int(row, "GoldCoinExpend"))
                {
                    answer.m_errorCode = NoMoney;
                    return;
                }
                changes = Growth.Take(r, Growth.Costs(Growb.Text(row, "GoodsExpend")));
                if (changes == null)
                {
                    answer.m_errorCode = NoGoods;
                    return;
                }
                r.Money1 -= Growb.Int(row, "GoldCoinExpend");
                levels.Forge_level++;
                answer.m_goodsData = Growb.ToGoodsData(r, goods);
            });
            Growth.Send(connection, changes);
            connection.SendProto((TCPGameServerCmds)request.CmdId, answer);
        }
    }
}
