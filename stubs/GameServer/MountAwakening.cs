// Stand-in for the game's servers: the mount's awakening (the mount window's side tab, NewMountAwakenUILogic), its
// souls' levels (jieshu), segments (duanshu) and exp by the rows of Config/SoulBeast.xml (EqualOrderID the soul, Level,
// Segment). Told as the role enters the map (CMD_SOUL_BEAST_LIST, SoulBeastDataListProto: each soul of the table, at
// the role's record or its first row) when the role has a mount. A level-up (CMD_SOUL_BEAST_UPGRADE, one goods of the
// bag by its dbid; CMD_SOUL_BEAST_UPGRADE_BATCH, as many exp goods as the segments take) uses goods of
// Config/ExpExchangeTable.xml, each giving its AwakeningExp: the row's Exp filled, the soul stands at the next segment,
// up to the level's last; answered SoulBeastUpgradeRepProto. A breakthrough (CMD_SOUL_BEAST_ADVANCE) at the level's
// last segment takes the row's CostMoney (Money1) and CostGoods and stands the soul at the next level's segment 0;
// answered SoulBeastAdvanceRepProto. Both need the mount's rank (MountsLevelUp.xml's Rank) at the row's MountLevel and
// its level at MountGrade. Error codes as SoulBeast_Error: -3 money, -4 goods, -9 the last level, -11 no exp goods,
// -13 the mount short, -19 the segment not the last, -20 the segments full.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class MountAwakening : ICommandArea
    {
        /// <summary>
        /// A soul's record: its level, segment and the exp gathered in the segment.
        /// </summary>
        public sealed class Soul
        {
            public int ID { get; set; }

            public int Level { get; set; }

            public int Segment { get; set; }

            public int Exp { get; set; }
        }

        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, List);
            table.Add(TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE, Upgrade);
            table.Add(TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE_BATCH, Upgrade);
            table.Add(TCPGameServerCmds.CMD_SOUL_BEAST_ADVANCE, Advance);
        }

        private static List<XElement> Rows()
        {
            return ConfigRows.Rows("Config/SoulBeast.xml", "SoulBeast");
        }

        private static XElement Row(int soul, int level, int segment)
        {
            return Rows().FirstOrDefault(r => ConfigRows.Int(r, "EqualOrderID") == soul && ConfigRows.Int(r, "Level") == level && ConfigRows.Int(r, "Segment") == segment);
        }

        /// <summary>
        /// The soul's record, made at its first row when the role has none; null for a soul the table has not.
        /// </summary>
        private static Soul Find(Growth.MountRecord mount, int id)
        {
            Soul soul = mount.Souls.FirstOrDefault(s => s.ID == id);
            XElement first = Rows().Where(r => ConfigRows.Int(r, "EqualOrderID") == id).OrderBy(r => ConfigRows.Int(r, "Level")).ThenBy(r => ConfigRows.Int(r, "Segment")).FirstOrDefault();
            if (soul == null && first != null)
            {
                soul = new Soul { ID = id, Level = ConfigRows.Int(first, "Level"), Segment = ConfigRows.Int(first, "Segment") };
                mount.Souls.Add(soul);
            }
            return soul;
        }

        /// <summary>
        /// Whether the mount's rank and level reach the row's MountLevel and MountGrade.
        /// </summary>
        private static bool MountReaches(Growth.MountRecord mount, XElement row)
        {
            XElement star = ConfigRows.Row("Config/MountsLevelUp.xml", "MountsLevelUp", mount.MountID);
            return ConfigRows.Int(star, "Rank") >= ConfigRows.Int(row, "MountLevel") && mount.Level >= ConfigRows.Int(row, "MountGrade");
        }

        private static void List(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null || role.Growth.Mount == null)
            {
                return;
            }
            SoulBeastDataListProto list = new SoulBeastDataListProto { list = new List<SoulBeastData>() };
            connection.Server.Store.Change(role, r =>
            {
                foreach (int id in Rows().Select(x => ConfigRows.Int(x, "EqualOrderID")).Distinct().OrderBy(x => x))
                {
                    Soul soul = Find(r.Growth.Mount, id);
                    list.list.Add(new SoulBeastData { soulId = id, jieshu = soul.Level, duanshu = soul.Segment, exp = soul.Exp });
                }
            });
            connection.SendProto(TCPGameServerCmds.CMD_SOUL_BEAST_LIST, list);
        }

        private static void Upgrade(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null)
            {
                return;
            }
            SoulBeastUpgradeReqProto asked = DataHelperEx.BytesToObject<SoulBeastUpgradeReqProto>(request.Bytes, 0, request.Bytes.Length);
            bool batch = request.CmdId == (int)TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE_BATCH;
            Dictionary<int, int> expGoods = ConfigRows.Rows("Config/ExpExchangeTable.xml", "ExpExchangeTable").ToDictionary(r => ConfigRows.Int(r, "GoodsID"), r => ConfigRows.Int(r, "AwakeningExp"));
            SoulBeastUpgradeRepProto answer = new SoulBeastUpgradeRepProto { soulBeastID = asked.SoulBeastID, errorCode = (int)SoulBeast_Error.Data_Error };
            List<SCModGoods> changes = new List<SCModGoods>();
            connection.Server.Store.Change(role, r =>
            {
                Soul soul = r.Growth.Mount != null ? Find(r.Growth.Mount, asked.SoulBeastID) : null;
                XElement row = soul != null ? Row(soul.ID, soul.Level, soul.Segment) : null;
                if (row == null)
                {
                    return;
                }
                answer.duanshu = soul.Segment;
                answer.exp = soul.Exp;
                List<Store.Goods> use = r.Goods.Where(g => (batch || g.Id == asked.dbid) && g.Site == Leader.BagSite && g.Using == 0 && expGoods.ContainsKey(g.GoodsID)).ToList();
                if (!MountReaches(r.Growth.Mount, row))
                {
                    answer.errorCode = (int)SoulBeast_Error.Lack_Mounts_Level;
                    return;
                }
                if (Row(soul.ID, soul.Level, soul.Segment + 1) == null)
                {
                    answer.errorCode = (int)SoulBeast_Error.Full_DuanShu;
                    return;
                }
                if (use.Count == 0)
                {
                    answer.errorCode = (int)SoulBeast_Error.Material_Error;
                    return;
                }
                foreach (Store.Goods goods in use)
                {
                    int held = goods.GCount;
                    while (goods.GCount > 0 && Row(soul.ID, soul.Level, soul.Segment + 1) != null && (batch || goods.GCount == held))
                    {
                        goods.GCount--;
                        soul.Exp += expGoods[goods.GoodsID];
                        int need = ConfigRows.Int(Row(soul.ID, soul.Level, soul.Segment), "Exp");
                        if (soul.Exp >= need)
                        {
                            soul.Exp = 0;
                            soul.Segment++;
                        }
                    }
                    if (goods.GCount <= 0)
                    {
                        r.Goods.Remove(goods);
                    }
                    if (goods.GCount != held)
                    {
                        changes.Add(Goods.Change(r.RoleID, (int)AldaRix.GameEngine.Logic.ModGoodsTypes.ModValue, goods, goods.GCount));
                    }
                }
                answer.errorCode = (int)SoulBeast_Error.Success;
                answer.duanshu = soul.Segment;
                answer.exp = soul.Exp;
            });
            Growth.Send(connection, changes);
            connection.SendProto(request.CmdId == (int)TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE ? TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE : TCPGameServerCmds.CMD_SOUL_BEAST_UPGRADE_BATCH, answer);
        }

        private static void Advance(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null)
            {
                return;
            }
            SoulBeastAdvacneReqProto asked = DataHelperEx.BytesToObject<SoulBeastAdvacneReqProto>(request.Bytes, 0, request.Bytes.Length);
            SoulBeastAdvanceRepProto answer = new SoulBeastAdvanceRepProto { soulBeastID = asked.SoulBeastID, errorCode = (int)SoulBeast_Error.Data_Error };
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                Soul soul = r.Growth.Mount != null ? Find(r.Growth.Mount, asked.SoulBeastID) : null;
                XElement row = soul != null ? Row(soul.ID, soul.Level, soul.Segment) : null;
                if (row == null)
                {
                    return;
                }
                XElement next = Row(soul.ID, soul.Level + 1, 0);
                int money = ConfigRows.Int(row, "CostMoney");
                answer.errorCode = Row(soul.ID, soul.Level, soul.Segment + 1) != null ? (int)SoulBeast_Error.Lack_Duanshu
                    : next == null ? (int)SoulBeast_Error.Full
                    : !MountReaches(r.Growth.Mount, row) ? (int)SoulBeast_Error.Lack_Mounts_Level
                    : r.Money1 < money ? (int)SoulBeast_Error.Lack_Res
                    : (changes = Growth.Take(r, Growth.Costs(ConfigRows.Str(row, "CostGoods")))) == null ? (int)SoulBeast_Error.Lack_Goods
                    : (int)SoulBeast_Error.Success;
                if (answer.errorCode == (int)SoulBeast_Error.Success)
                {
                    r.Money1 -= money;
                    soul.Level++;
                    soul.Segment = 0;
                    soul.Exp = 0;
                }
                answer.jieshu = soul.Level;
                answer.duanshu = soul.Segment;
                answer.exp = soul.Exp;
            });
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SOUL_BEAST_ADVANCE, answer);
        }
    }
}
