// Stand-in for the game's servers: the god-head's goods refine (GodHeadLianLing's goods page). CMD_SHENGE_EXTRACT_GOODS
// ShengeGoodsExtractProto{items: one a piece, each by the DBID of its bag stack} takes a piece of the stack for each
// entry whose goods has a GoodsSpirit.xml row, while the row's Limit leaves any for the day, and adds the row's Spirit a
// goods to the role's LingLi. Answered
// ShengeGoodsExtractResultProto{AddLingLi, errorCode 0, goodsInfos: the day's count of each goods refined} after the
// goods changes; nothing refinable (no such stack, no row, the day's limit reached), errorCode 14 (GodError_Num).
// The record (CMD_SHENGE_EXTRACT_INFO roleID, asked as the page opens) is ShengeExtractInfo{goodsInfos: today's counts}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GoodsRefine : ICommandArea
    {
        private const int NothingRefined = (int)GodHead_ErrorCode.GodError_Num;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SHENGE_EXTRACT_GOODS, Refine);
            table.Add(TCPGameServerCmds.CMD_SHENGE_EXTRACT_INFO, Record);
        }

        private static void Record(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            ShengeExtractInfo answer = new ShengeExtractInfo
            {
                goodsInfos = connection.Server.Store.Read(role, r => r.Growb.Refined.Where(p => r.Growb.RefinedDay == today)
                    .Select(p => new GoodsExtractData { Goods_Id = p.Key, Goods_Count = p.Value }).ToList()),
            };
            connection.SendProto(TCPGameServerCmds.CMD_SHENGE_EXTRACT_INFO, answer);
        }

        private static void Refine(Connection connection, Request request)
        {
            ShengeGoodsExtractProto ask = DataHelperEx.BytesToObject<ShengeGoodsExtractProto>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null || ask == null || ask.items == null)
            {
                return;
            }
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            List<SCModGoods> changes = new List<SCModGoods>();
            ShengeGoodsExtractResultProto answer = new ShengeGoodsExtractResultProto { goodsInfos = new List<GoodsExtractData>() };
            connection.Server.Store.Change(role, r =>
            {
                if (r.Growb.RefinedDay != today)
                {
                    r.Growb.RefinedDay = today;
                    r.Growb.Refined.Clear();
                }
                foreach (ItemProto item in ask.items)
                {
                    Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == item.DBID && g.Site == Leader.BagSite && g.Using == 0);
                    XElement row = goods != null ? ConfigRows.Rows("GoodsSpirit.xml", "GoodsSpirit").FirstOrDefault(x => ConfigRows.Int(x, "Goods") == goods.GoodsID) : null;
                    if (row == null)
                    {
                        continue;
                    }
                    int done;
                    r.Growb.Refined.TryGetValue(goods.GoodsID, out done);
                    int taken = Math.Min(1, ConfigRows.Int(row, "Limit") - done);
                    if (taken <= 0)
                    {
                        continue;
                    }
                    goods.GCount -= taken;
                    if (goods.GCount <= 0)
                    {
                        r.Goods.Remove(goods);
                    }
                    changes.Add(Goods.Change(r.RoleID, (int)AldaRix.GameEngine.Logic.ModGoodsTypes.ModValue, goods, goods.GCount));
                    r.Growb.Refined[goods.GoodsID] = done + taken;
                    r.Growb.LingLi += taken * ConfigRows.Int(row, "Spirit");
                    answer.AddLingLi += taken * ConfigRows.Int(row, "Spirit");
                    answer.goodsInfos.RemoveAll(i => i.Goods_Id == goods.GoodsID);
                    answer.goodsInfos.Add(new GoodsExtractData { Goods_Id = goods.GoodsID, Goods_Count = done + taken });
                }
            });
            answer.errorCode = answer.AddLingLi > 0 ? 0 : NothingRefined;
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SHENGE_EXTRACT_GOODS, answer);
        }
    }
}
