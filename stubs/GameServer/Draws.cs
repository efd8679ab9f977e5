// Stand-in for the game's servers: the draws. The dragon treasure's pools are Config/DigType.xml's rows for the role's
// level (row 1 the spirits' pool, 2 the dragon's, 3 the ornaments'); its state answers isFirst:remainTime (651,
// CMD_SPR_QUERYIMPETRATEINFO: no free draw is kept, 0:0) and a draw (652, CMD_SPR_EXECUTEIMPETRATE,
// roleID:1|2:baoType:spanType: once or ten times) takes the QiFuMoney price (baoType 0 in bound diamonds, Gold;
// else in DigMoney: the parameter's single and ten prices, in that order, of each), picks the goods from the pool of
// the row (the spirits' pool for baoType 2, else the dragon's) and puts them in the bag, answering
// qiFuType:goodsDbIDs:spanType:counts:isDouble (empty lists when the role lacks the price or the bag the room).
// The gods' treasure's pool is the stand-in's settings (events.json: the client holds no table of it), each prize
// with how many a role may draw; the pool answers MsgGodTreasureGetDrawPoolRsp with what is left of each for the role,
// its keys, points and progress (CMD_SPR_GODTREASURE_GETDRAWPOOL); a draw (CMD_SPR_GODTREASURE_DRAW roleID:1|2) takes
// 1 or 10 keys, picks prizes left, adds the ZhongShenJiFen parameter's points and one progress a prize, and answers
// MsgDrawGoodsList (m_retCode 0 done, -1 too few keys, -2 no prize left, -3 no room in the bag).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Draws : ICommandArea
    {
        private const int DigMoney = (int)MoneyTypes.DigMoney;
        private const int BoundDiamonds = (int)MoneyTypes.BindYuanBao;
        private const int SpiritsPool = 1;
        private const int DragonPool = 2;
        private const int SpiritsDraw = 2;

        private const int DrawDone = 0;
        private const int TooFewKeys = -1;
        private const int PoolEmpty = -2;
        private const int BagFull = -3;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYIMPETRATEINFO, DragonState);
            table.Add(TCPGameServerCmds.CMD_SPR_EXECUTEIMPETRATE, DragonDraw);
            table.Add(TCPGameServerCmds.CMD_SPR_GODTREASURE_GETDRAWPOOL, GodTreasurePool);
            table.Add(TCPGameServerCmds.CMD_SPR_GODTREASURE_DRAW, GodTreasureDraw);
        }

        /// <summary>
        /// roleID. Answers 0:0: no free draw.
        /// </summary>
        private static void DragonState(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_QUERYIMPETRATEINFO, "0:0");
            }
        }

        /// <summary>
        /// roleID:qiFuType:baoType:spanType. One draw (qiFuType 1) or ten (2) from the pool of the role's level.
        /// </summary>
        private static void DragonDraw(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int qiFuType = request.IntField(1);
            int baoType = request.IntField(2);
            int count = qiFuType == 2 ? 10 : 1;
            int[] prices = ConfigRows.SystemParam("QiFuMoney").Split(',').Select(p => Global.SafeConvertToInt32(p)).ToArray();
            int price = prices.Length >= 4 ? prices[(baoType == 0 ? 0 : 2) + (count == 10 ? 1 : 0)] : 0;
            int pool = baoType == SpiritsDraw ? SpiritsPool : DragonPool;
            List<Store.Goods> added = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                XElement row = ConfigRows.Rows("Config/DigType.xml", "QiFuType").FirstOrDefault(x => ConfigRows.Int(x, "ID") == pool
                    && ConfigRows.Int(x, "MinLevel") <= r.Level && r.Level <= ConfigRows.Int(x, "MaxLevel"));
                List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(row, "Goods"));
                if (goods.Count == 0 || !Award.HasRoom(r, count) || !Award.Take(r, baoType == 0 ? BoundDiamonds : DigMoney, price))
                {
                    return;
                }
                for (int i = 0; i < count; i++)
                {
                    added.AddRange(Award.Give(server.Store, r, new[] { goods[RandomNumberGenerator.GetInt32(goods.Count)] }));
                }
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_EXECUTEIMPETRATE, string.Join(":", qiFuType, string.Join(",", added.Select(g => g.Id)), request.IntField(3), string.Join(",", added.Select(g => g.GCount)), 0));
        }

        private static int Left(Store.Role role, Mall.PoolPrize prize)
        {
            int drawn;
            role.Events.GodTreasureDrawn.TryGetValue(prize.ID.ToString(), out drawn);
            return Math.Max(0, prize.Count - drawn);
        }

        /// <summary>
        /// MsgGodTreasureDrawRecordReq. Answers the pool with what is left of each prize for the role, its keys,
        /// points and progress.
        /// </summary>
        private static void GodTreasurePool(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            MsgGodTreasureGetDrawPoolRsp rsp = connection.Server.Store.Read(role, r => new MsgGodTreasureGetDrawPoolRsp
            {
                m_godTreasureKey = r.Events.GodTreasureKeys,
                m_godTreasurePoints = r.Events.GodTreasurePoints,
                m_godProcess = r.Events.GodTreasureProgress,
                m_godTreasureTimes = Mall.Setup.GodTreasureProgress,
                m_periodBeginDate = DateTime.Now.Date,
                m_pool = Mall.Setup.GodTreasurePool.Select(p => new GodTreasureAwardPoolItem { ID = p.ID, GoodsID = p.GoodsID, GoodsCount = p.GoodsCount, LeftCount = Left(r, p) }).ToList(),
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GODTREASURE_GETDRAWPOOL, rsp);
        }

        /// <summary>
        /// roleID:1|2. One draw or ten for as many keys.
        /// </summary>
        private static void GodTreasureDraw(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int count = request.IntField(1) == 2 ? 10 : 1;
            int points = Global.SafeConvertToInt32(ConfigRows.Rows("Config/ZhongShenConfig.Xml", "Param").Where(p => ConfigRows.Str(p, "Name") == "ZhongShenJiFen").Select(p => ConfigRows.Str(p, "Value")).FirstOrDefault());
            MsgDrawGoodsList rsp = new MsgDrawGoodsList { m_goodsList = new List<DrawGoodsData>() };
            List<Store.Goods> added = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                if (r.Events.GodTreasureKeys < count)
                {
                    rsp.m_retCode = TooFewKeys;
                }
                else if (Mall.Setup.GodTreasurePool.Sum(p => Left(r, p)) < count)
                {
                    rsp.m_retCode = PoolEmpty;
                }
                else if (!Award.HasRoom(r, count))
                {
                    rsp.m_retCode = BagFull;
                }
                else
                {
                    r.Events.GodTreasureKeys -= count;
                    for (int i = 0; i < count; i++)
                    {
                        List<Mall.PoolPrize> left = Mall.Setup.GodTreasurePool.Where(p => Left(r, p) > 0).ToList();
                        Mall.PoolPrize prize = left[RandomNumberGenerator.GetInt32(left.Count)];
                        int drawn;
                        r.Events.GodTreasureDrawn.TryGetValue(prize.ID.ToString(), out drawn);
                        r.Events.GodTreasureDrawn[prize.ID.ToString()] = drawn + 1;
                        added.AddRange(Award.Give(server.Store, r, new[] { new Seed.SeedGoods { GoodsID = prize.GoodsID, GCount = prize.GoodsCount } }));
                        rsp.m_goodsList.Add(new DrawGoodsData { m_id = prize.ID, m_count = prize.GoodsCount });
                    }
                    r.Events.GodTreasurePoints += points * count;
                    r.Events.GodTreasureProgress = Math.Min(Mall.Setup.GodTreasureProgress, r.Events.GodTreasureProgress + count);
                    rsp.m_retCode = DrawDone;
                }
                rsp.m_points = r.Events.GodTreasurePoints;
                rsp.m_progress = r.Events.GodTreasureProgress;
            });
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GODTREASURE_DRAW, rsp);
        }
    }
}
