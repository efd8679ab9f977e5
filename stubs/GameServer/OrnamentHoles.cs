// Stand-in for the game's servers: the accessories' priced holes, an ornament taken off and the recycle.
// - A hole opened for its price (CMD_CTOS_OrnamentSys_UnLockHole SOrnamentSys_UnLockHole): ShiPin/ShiPinLanWei.xml's
//   row, the role at its OpenLv, its JinBinCost taken from the bound gold (Money1, as the window's check reads it);
//   answered SOrnamentSys_UnLockHole_Ret with the holes, else ErrCode_OrnamentSys's UnLockHole codes.
// - An ornament taken off (CMD_CTOS_OrnamentSys_TakeOff SOrnamentSys_TakeOff): the hole's ornament back to a free grid
//   of the bag; answered SOrnamentSys_TakeOff_Ret with the holes, else the TakeOff codes.
// - The recycle (CMD_CTOS_OrnamentSys_CallBack SOrnamentSys_CallBack): the ornaments of the bag asked leave it; each
//   gives back the powder its levels cost (ShiPinLevel.xml's LingWenCost of each level up to its own) and one of each
//   goods the system parameter ShiPinRecycle's first part names; those ShiPinRecycleShow rates ("goodsID,rate") are
//   powder, rate each, the others go to the bag. The powder is the role's (told as CMD_STOC_UPDATE_ORNAMENT_POWDER,
//   given at begin game as LingWenOfOrnament); answered SOrnamentSys_CallBack_Ret (the goods, the levels' powder),
//   else the Recycling codes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Mellalia.Contract.Data;
using Server.Data;

namespace ServerStandIn
{
    public sealed class OrnamentHoles : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_CTOS_OrnamentSys_UnLockHole, UnLock);
            table.Add(TCPGameServerCmds.CMD_CTOS_OrnamentSys_TakeOff, TakeOff);
            table.Add(TCPGameServerCmds.CMD_CTOS_OrnamentSys_CallBack, Recycle);
        }

        private static XElement Hole(int index)
        {
            return Growb.Rows("ShiPin/ShiPinLanWei.xml").FirstOrDefault(x => Growb.Int(x, "ID") == index);
        }

        private static void UnLock(Connection connection, Request request)
        {
            SOrnamentSys_UnLockHole ask = DataHelperEx.BytesToObject<SOrnamentSys_UnLockHole>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? Leader.Of(connection, ask.nRoleID, request) : null;
            if (role == null)
            {
                return;
            }
            SOrnamentSys_UnLockHole_Ret answer = new SOrnamentSys_UnLockHole_Ret();
            connection.Server.Store.Change(role, r =>
            {
                XElement hole = Hole(ask.nHoleIndex);
                if (hole == null)
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_UnLockHole_CaoWeiNotExist;
                }
                else if (Ornaments.IsOpen(r, hole))
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_UnLockHole_CaoWeiIsUnLocked;
                }
                else if (r.Level < Growb.Int(hole, "OpenLv"))
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_UnLockHole_RoleLevelNotEnough;
                }
                else if (!Award.Take(r, (int)MoneyTypes.TongQian, Growb.Int(hole, "JinBinCost")))
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_UnLockHole_MoneyNotEnough;
                }
                else
                {
                    r.Growb.OrnamentUnlocked.Add(ask.nHoleIndex);
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS;
                }
            });
            answer.listHoleInfo = connection.Server.Store.Read(role, r => Ornaments.HoleList(r));
            connection.SendProto(TCPGameServerCmds.CMD_CTOS_OrnamentSys_UnLockHole, answer);
        }

        private static void TakeOff(Connection connection, Request request)
        {
            SOrnamentSys_TakeOff ask = DataHelperEx.BytesToObject<SOrnamentSys_TakeOff>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? Leader.Of(connection, ask.nRoleID, request) : null;
            if (role == null)
            {
                return;
            }
            SOrnamentSys_TakeOff_Ret answer = new SOrnamentSys_TakeOff_Ret();
            connection.Server.Store.Change(role, r =>
            {
                long id;
                Store.Goods fitted = r.Growb.OrnamentHoles.TryGetValue(ask.nHoleIndex, out id) ? r.Goods.FirstOrDefault(g => g.Id == id) : null;
                int grid = Leader.FreeBagIndex(r);
                if (fitted == null)
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_TakeOff_OrnamentNotExist;
                    return;
                }
                if (grid < 0)
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_TakeOff_BagIsFull;
                    return;
                }
                fitted.Using = 0;
                fitted.BagIndex = grid;
                r.Growb.OrnamentHoles.Remove(ask.nHoleIndex);
                answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS;
            });
            answer.listHoleInfo = connection.Server.Store.Read(role, r => Ornaments.HoleList(r));
            connection.SendProto(TCPGameServerCmds.CMD_CTOS_OrnamentSys_TakeOff, answer);
        }

        /// <summary>
        /// The goods ShiPinRecycle's first part names ("goodsID,goodsID,...|random ones").
        /// </summary>
        private static List<int> RecycleGoods()
        {
            List<int> goods = new List<int>();
            foreach (string id in Growb.Param("ShiPinRecycle").Split('|')[0].Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                int goodsID;
                if (int.TryParse(id, out goodsID))
                {
                    goods.Add(goodsID);
                }
            }
            return goods;
        }

        private static void Recycle(Connection connection, Request request)
        {
            SOrnamentSys_CallBack ask = DataHelperEx.BytesToObject<SOrnamentSys_CallBack>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? Leader.Of(connection, ask.nRoleID, request) : null;
            if (role == null)
            {
                return;
            }
            Dictionary<int, int> rates = Growth.Costs(Growb.Param("ShiPinRecycleShow")).GroupBy(c => c.Key).ToDictionary(g => g.Key, g => g.First().Value);
            SOrnamentSys_CallBack_Ret answer = new SOrnamentSys_CallBack_Ret { listRetGoods = new List<OramentRetGoods>() };
            List<SCModGoods> gone = new List<SCModGoods>();
            Leader.Put put = new Leader.Put();
            connection.Server.Store.Change(role, r =>
            {
                List<Store.Goods> ornaments = (ask.listItemDBID ?? new List<long>()).Select(id => r.Goods.FirstOrDefault(g => g.Id == id)).ToList();
                if (ornaments.Count == 0 || ornaments.Any(g => g == null || g.Site != Leader.BagSite))
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_GoodsNotExist;
                    return;
                }
                if (ornaments.Any(g => g.Using != 0))
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_GoodsIsUsed;
                    return;
                }
                if (ornaments.Any(g => Growb.GoodsRow(g.GoodsID) == null || Growb.GoodsRow(g.GoodsID).Categoriy != Ornaments.OrnamentCategory))
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_MustOrnamentGoods;
                    return;
                }
                List<int> awards = RecycleGoods();
                List<int> toBag = awards.Where(id => !rates.ContainsKey(id)).ToList();
                if (!Award.HasRoom(r, toBag.Count - ornaments.Count))
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_AwardBagIsFull;
                    return;
                }
                foreach (Store.Goods ornament in ornaments)
                {
                    int level = Growb.ToGoodsData(r, ornament).Forge_level;
                    answer.nOrnamentPowderValue += Growb.Rows("ShiPin/ShiPinLevel.xml").Where(x => Growb.Int(x, "ID") <= level).Sum(x => Growb.Int(x, "LingWenCost"));
                    r.Goods.Remove(ornament);
                    gone.Add(Goods.Change(r.RoleID, (int)ModGoodsTypes.ModValue, ornament, 0));
                }
                int powder = answer.nOrnamentPowderValue;
                foreach (IGrouping<int, int> award in awards.GroupBy(id => id))
                {
                    int count = award.Count() * ornaments.Count;
                    answer.listRetGoods.Add(new OramentRetGoods { GoodsID = award.Key, GoodsNum = count, Binging = 1 });
                    int rate;
                    if (rates.TryGetValue(award.Key, out rate))
                    {
                        powder += rate * count;
                        continue;
                    }
                    Leader.Put added = Leader.PutInBag(connection.Server.Store, r, award.Key, count, 1);
                    put.Raised.AddRange(added != null ? added.Raised : new List<Store.Goods>());
                    put.Added.AddRange(added != null ? added.Added : new List<Store.Goods>());
                }
                r.Growb.OrnamentPowder += powder;
                answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS;
            });
            Growth.Send(connection, gone);
            put.Tell(connection);
            if (answer.nErrCode == (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS)
            {
                connection.SendProto(TCPGameServerCmds.CMD_STOC_UPDATE_ORNAMENT_POWDER, new SUPDATE_ORNAMENT_POWDER { nRole = role.RoleID, nOrnamentPowder = role.Growb.OrnamentPowder });
            }
            connection.SendProto(TCPGameServerCmds.CMD_CTOS_OrnamentSys_CallBack, answer);
        }
    }
}
