// Stand-in for the game's servers: the mount's level (the mount window's level-up tab), raised by the exp goods of the
// system parameter MountsExpGoods ("goodsID,exp|..."). CMD_SPR_MOUNTSV2NEWLEVELUP dbID:type: type 0 uses one of the
// bag's goods of that id, type 1 (the auto level-up) as many of the exp goods held as the levels take. The exp fills
// the mount's level (Config/MountsLevel.xml's Exp, a row a level); past it the mount stands at the next level, while
// the table has one and the mount's level stays below the role's. Answered with the mount (MountsDataV2) after the
// goods changes; nothing used (no such goods, the last level, the role's level reached), the mount as it stands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class MountLevels : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_MOUNTSV2NEWLEVELUP, LevelUp);
        }

        /// <summary>
        /// The exp each exp goods gives, by goods id.
        /// </summary>
        private static Dictionary<int, int> ExpGoods()
        {
            return Growth.Costs(ConfigRows.SystemParam("MountsExpGoods")).GroupBy(c => c.Key).ToDictionary(g => g.Key, g => g.First().Value);
        }

        private static XElement LevelRow(int level)
        {
            return ConfigRows.Row("Config/MountsLevel.xml", "MountsLevel", level, "Level");
        }

        /// <summary>
        /// Whether the mount can take more exp: its level has a next one, below the role's level.
        /// </summary>
        private static bool CanGain(Store.Role role, Growth.MountRecord mount)
        {
            return LevelRow(mount.Level) != null && LevelRow(mount.Level + 1) != null && mount.Level < role.Level;
        }

        /// <summary>
        /// Adds the exp, moving through the levels it fills.
        /// </summary>
        private static void Gain(Store.Role role, Growth.MountRecord mount, int exp)
        {
            mount.LevelExp += exp;
            while (CanGain(role, mount) && mount.LevelExp >= ConfigRows.Int(LevelRow(mount.Level), "Exp"))
            {
                mount.LevelExp -= ConfigRows.Int(LevelRow(mount.Level), "Exp");
                mount.Level++;
            }
        }

        private static void LevelUp(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            long dbID;
            if (role == null || !long.TryParse(request.Field(0), out dbID))
            {
                return;
            }
            int type = request.IntField(1);
            Dictionary<int, int> expGoods = ExpGoods();
            List<SCModGoods> changes = new List<SCModGoods>();
            MountsDataV2 answer = null;
            connection.Server.Store.Change(role, r =>
            {
                Growth.MountRecord mount = r.Growth.Mount;
                if (mount == null)
                {
                    return;
                }
                List<Store.Goods> use = type == 0
                    ? r.Goods.Where(g => g.Id == dbID && g.Site == Leader.BagSite && g.Using == 0 && expGoods.ContainsKey(g.GoodsID)).ToList()
                    : r.Goods.Where(g => g.Site == Leader.BagSite && g.Using == 0 && expGoods.ContainsKey(g.GoodsID)).ToList();
                foreach (Store.Goods goods in use)
                {
                    int held = goods.GCount;
                    while (goods.GCount > 0 && CanGain(r, mount))
                    {
                        goods.GCount--;
                        Gain(r, mount, expGoods[goods.GoodsID]);
                        if (type == 0)
                        {
                            break;
                        }
                    }
                    if (goods.GCount == held)
                    {
                        continue;
                    }
                    if (goods.GCount <= 0)
                    {
                        r.Goods.Remove(goods);
                    }
                    changes.Add(Goods.Change(r.RoleID, (int)AldaRix.GameEngine.Logic.ModGoodsTypes.ModValue, goods, goods.GCount));
                }
                answer = GrowthMounts.ToMountsData(mount);
            });
            if (answer == null)
            {
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MOUNTSV2NEWLEVELUP, answer);
        }
    }
}
