// Stand-in for the game's servers: the role's mount (kept in the store, RoleData.mountsDataV2 at begin game), raised
// by the client's config tables: a star's training (CMD_SPR_MOUNTSV2LEVELUP: the row of Config/MountsLevelUp.xml the
// mount stands at takes its NeedGoods and NeedJinBi and gives its GoodExp; its LevelUpExp reached, the mount stands at
// the next star of its rank) and the rank (CMD_SPR_MOUNTSV2RANKUP: at the rank's last star, the next rank's row of
// Config/MountsRankUp.xml takes its NeedGoods and NeedJinBi; each try adds one to FailedNum, and at its RankUpExp the
// mount stands at star 0 of that rank). Both answer the mount (MountsDataV2), as it stands after the goods changes.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GrowthMounts : ICommandArea
    {
        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_MOUNTSV2LEVELUP, Train);
            table.Add(TCPGameServerCmds.CMD_SPR_MOUNTSV2RANKUP, RankUp);
        }

        /// <summary>
        /// The role's mount as RoleData carries it; null for none.
        /// </summary>
        public static MountsDataV2 ToMountsData(Growth.MountRecord mount)
        {
            if (mount == null)
            {
                return null;
            }
            return new MountsDataV2 { DbID = 1, MountID = mount.MountID, StarExp = mount.StarExp, FailedNum = mount.FailedNum, Level = mount.Level, LevelExp = mount.LevelExp, IsUse = mount.IsUse, SkinIDs = new List<int>(mount.SkinIDs), SkinGainTimes = new List<string>(mount.SkinGainTimes) };
        }

        private static XElement LevelRow(int id)
        {
            return ConfigRows.Rows("Config/MountsLevelUp.xml", "MountsLevelUp").FirstOrDefault(x => ConfigRows.Int(x, "ID") == id);
        }

        private static XElement LevelRow(int rank, int star)
        {
            return ConfigRows.Rows("Config/MountsLevelUp.xml", "MountsLevelUp").FirstOrDefault(x => ConfigRows.Int(x, "Rank") == rank && ConfigRows.Int(x, "Star") == star);
        }

        /// <summary>
        /// Takes the row's NeedGoods and NeedJinBi (Money1) from the role, when it holds them all: the goods changes;
        /// null, taking nothing, when it does not.
        /// </summary>
        private static List<SCModGoods> TakeCost(Store.Role role, XElement row)
        {
            int money = ConfigRows.Int(row, "NeedJinBi");
            List<SCModGoods> changes = role.Money1 >= money ? Growth.Take(role, Growth.Costs(ConfigRows.Str(row, "NeedGoods"))) : null;
            if (changes != null)
            {
                role.Money1 -= money;
            }
            return changes;
        }

        /// <summary>
        /// type (0). One training of the star the mount stands at, while its rank has a next star.
        /// </summary>
        private static void Train(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null)
            {
                return;
            }
            List<SCModGoods> changes = null;
            MountsDataV2 answer = null;
            connection.Server.Store.Change(role, r =>
            {
                Growth.MountRecord mount = r.Growth.Mount;
                XElement row = mount != null ? LevelRow(mount.MountID) : null;
                XElement next = row != null ? LevelRow(ConfigRows.Int(row, "Rank"), ConfigRows.Int(row, "Star") + 1) : null;
                if (next != null && (changes = TakeCost(r, row)) != null)
                {
                    mount.StarExp += ConfigRows.Int(row, "GoodExp");
                    if (mount.StarExp >= ConfigRows.Int(row, "LevelUpExp"))
                    {
                        mount.StarExp -= ConfigRows.Int(row, "LevelUpExp");
                        mount.MountID = ConfigRows.Int(next, "ID");
                    }
                }
                answer = ToMountsData(mount);
            });
            if (answer == null)
            {
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MOUNTSV2LEVELUP, answer);
        }

        /// <summary>
        /// type (0). One try at the next rank, from the last star of the mount's rank.
        /// </summary>
        private static void RankUp(Connection connection, Request request)
        {
            Store.Role role = GrowthEquip.Playing(connection, request);
            if (role == null)
            {
                return;
            }
            List<SCModGoods> changes = null;
            MountsDataV2 answer = null;
            connection.Server.Store.Change(role, r =>
            {
                Growth.MountRecord mount = r.Growth.Mount;
                XElement row = mount != null ? LevelRow(mount.MountID) : null;
                if (row == null)
                {
                    return;
                }
                int rank = ConfigRows.Int(row, "Rank");
                XElement rankRow = ConfigRows.Rows("Config/MountsRankUp.xml", "MountsRankUp").FirstOrDefault(x => ConfigRows.Int(x, "Rank") == rank + 1);
                XElement first = LevelRow(rank + 1, 0);
                if (LevelRow(rank, ConfigRows.Int(row, "Star") + 1) == null && rankRow != null && first != null && (changes = TakeCost(r, rankRow)) != null)
                {
                    mount.FailedNum++;
                    if (mount.FailedNum >= ConfigRows.Int(rankRow, "RankUpExp"))
                    {
                        mount.FailedNum = 0;
                        mount.StarExp = 0;
                        mount.MountID = ConfigRows.Int(first, "ID");
                    }
                }
                answer = ToMountsData(mount);
            });
            if (answer == null)
            {
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MOUNTSV2RANKUP, answer);
        }
    }
}
