// Stand-in for the game's servers: the accessories (ornaments: goods of category 720) and their holes (ShiPin/
// ShiPinLanWei.xml: a row a hole, open once the role's level reaches its OpenLv when it costs nothing to open). The
// holes (CMD_CTOS_OrnamentSys_GetOranmentInfoInPlayer) answer SOrnamentSys_OranmentInfoPlayer, each hole with the
// ornament in it; fitting one (CMD_CTOS_OrnamentSys_Inlay SOrnamentSys_Inlay) takes an ornament of the bag into an open
// hole, the one in it back to a free grid of the bag, and answers SOrnamentSys_Inlay_Ret with the holes (else the error
// codes ErrCode_OrnamentSys names). Begin game gives the ornaments fitted (OrnamentGoodsList, out of the bag) and the
// holes (OrnamentHoleInfoList).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Ornaments : ICommandArea
    {
        internal const int OrnamentCategory = 720;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_CTOS_OrnamentSys_GetOranmentInfoInPlayer, Holes);
            table.Add(TCPGameServerCmds.CMD_CTOS_OrnamentSys_Inlay, Inlay);
        }

        internal static bool IsOpen(Store.Role role, XElement hole)
        {
            return (Growb.Int(hole, "JinBinCost") == 0 || role.Growb.OrnamentUnlocked.Contains(Growb.Int(hole, "ID"))) && Growb.Int(hole, "OpenLv") <= role.Level;
        }

        /// <summary>
        /// The holes and the ornaments in them, as the client's hole list reads them.
        /// </summary>
        public static List<SOrnamentSys_HoleInfo> HoleList(Store.Role role)
        {
            List<SOrnamentSys_HoleInfo> holes = new List<SOrnamentSys_HoleInfo>();
            foreach (XElement row in Growb.Rows("ShiPin/ShiPinLanWei.xml"))
            {
                SOrnamentSys_HoleInfo hole = new SOrnamentSys_HoleInfo { nIndex = Growb.Int(row, "ID"), nIsUnLocked = IsOpen(role, row) ? 1 : 0 };
                long id;
                Store.Goods goods = role.Growb.OrnamentHoles.TryGetValue(hole.nIndex, out id) ? role.Goods.FirstOrDefault(g => g.Id == id) : null;
                if (goods != null)
                {
                    GoodsData data = Growb.ToGoodsData(role, goods);
                    hole.ItemInfo = new SOrnamentSys_ItemInfo { nDBID = goods.Id, nGoodsID = goods.GoodsID, nBind = goods.Binding, nLevel = data.Forge_level, nGrade = data.AppendPropLev, strRandomAttInfo = data.Jewellist };
                }
                holes.Add(hole);
            }
            return holes;
        }

        /// <summary>
        /// The ornaments fitted and the holes as begin game gives them.
        /// </summary>
        public static void Fill(Store.Role role, RoleData data)
        {
            HashSet<long> fitted = new HashSet<long>(role.Growb.OrnamentHoles.Values);
            data.OrnamentGoodsList = data.GoodsDataList.Where(g => fitted.Contains(g.Id)).ToList();
            data.GoodsDataList.RemoveAll(g => fitted.Contains(g.Id));
            data.OrnamentHoleInfoList = HoleList(role).Select(h => new Ornament_HoleMiniInfo { nHoleIndex = h.nIndex, nOpenState = h.nIsUnLocked, nGoodsID = h.ItemInfo != null ? h.ItemInfo.nGoodsID : 0, nGoodsDBID = h.ItemInfo != null ? h.ItemInfo.nDBID : 0 }).ToList();
        }

        private static void Holes(Connection connection, Request request)
        {
            SOrnamentSys_GetOranmentInfoInPlayer ask = DataHelperEx.BytesToObject<SOrnamentSys_GetOranmentInfoInPlayer>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? Leader.Of(connection, ask.nRoleID, request) : null;
            if (role == null)
            {
                return;
            }
            SOrnamentSys_OranmentInfoPlayer answer = connection.Server.Store.Read(role, r => new SOrnamentSys_OranmentInfoPlayer { nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS, listHoleInfo = HoleList(r) });
            connection.SendProto(TCPGameServerCmds.CMD_CTOS_OrnamentSys_GetOranmentInfoInPlayer, answer);
        }

        private static void Inlay(Connection connection, Request request)
        {
            SOrnamentSys_Inlay inlay = DataHelperEx.BytesToObject<SOrnamentSys_Inlay>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = inlay != null ? Leader.Of(connection, inlay.nRoleID, request) : null;
            if (role == null)
            {
                return;
            }
            SOrnamentSys_Inlay_Ret answer = new SOrnamentSys_Inlay_Ret();
            connection.Server.Store.Change(role, r =>
            {
                XElement hole = Growb.Rows("ShiPin/ShiPinLanWei.xml").FirstOrDefault(x => Growb.Int(x, "ID") == inlay.nHoleIndex);
                Store.Goods goods = r.Goods.FirstOrDefault(g => g.Id == inlay.nOrnmentDBID && g.Site == Leader.BagSite && g.Using == 0);
                GoodVO vo = goods != null ? Growb.GoodsRow(goods.GoodsID) : null;
                if (hole == null)
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_CaoWeiNotExist;
                    return;
                }
                if (!IsOpen(r, hole))
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_CaoWeiIsNotOpen;
                    return;
                }
                if (vo == null || vo.Categoriy != OrnamentCategory)
                {
                    answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_OrnamentNotExist;
                    return;
                }
                long old;
                Store.Goods fitted = r.Growb.OrnamentHoles.TryGetValue(inlay.nHoleIndex, out old) ? r.Goods.FirstOrDefault(g => g.Id == old) : null;
                if (fitted != null)
                {
                    fitted.Using = 0;
                    fitted.BagIndex = goods.BagIndex;
                }
                goods.Using = 1;
                r.Growb.OrnamentHoles[inlay.nHoleIndex] = goods.Id;
                answer.nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS;
            });
            answer.listHoleInfo = connection.Server.Store.Read(role, r => HoleList(r));
            connection.SendProto(TCPGameServerCmds.CMD_CTOS_OrnamentSys_Inlay, answer);
        }
    }
}
