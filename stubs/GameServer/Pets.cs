// Stand-in for the game's servers: the pets (goods of category 9; those on battle stand at site 5000, a grid a slot,
// the first worn), their levels (Forge_level) and the spirit crystal their levels cost (FairyLingJingMoney, given at
// begin game). The pets on battle (740 roleID:site) answer the list of the role's goods at that site (told of site 5000
// as the role enters its map, Properties.cs; a battle slot taken refuses another pet, Goods.cs); a pet's level up
// (CMD_STARUPG roleID:dbID:0) takes Config/Fairy/FairyLevel.xml's row of the next level (its LevelLingJingCost of the
// crystal, CostJinBi of the gold) and answers the pet's GoodsData at that level, or at its level when the role lacks
// the cost or no row is past it. Its awakening (15200) and the seals undone after it (15201) are below.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Pets : ICommandArea
    {
        public const int BattleSite = 5000;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GETBEIZHANPETLIST, OnBattle);
            table.Add(TCPGameServerCmd.CMD_SPR_STARUPG, LevelUp);
            table.Add(TCPGameServerCmds.CMD_FAIRY_AWAKE, Awaken);
            table.Add(TCPGameServerCmds.CMD_FAIRY_UNSEAL, Unseal);
        }

        /// <summary>
        /// roleID:dbID. The pet's next awakening (Config/Fairy/FairySeal.xml's row of its Fairy.xml SealId and the next
        /// level, FairyAwark.xml's row it names) needs the pet's level and stars past its limits and takes its gold and
        /// goods: AwakeResultProto with the awakening reached (its seals undone start at 0), or as it was.
        /// </summary>
        private static void Awaken(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long id;
            long.TryParse(request.Field(1), out id);
            AwakeResultProto answer = null;
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods pet = r.Goods.FirstOrDefault(g => g.Id == id);
                XElement fairy = pet != null ? Growb.Rows("Config/Fairy/Fairy.xml").FirstOrDefault(x => Growb.Int(x, "FairyID") == pet.GoodsID) : null;
                if (fairy == null)
                {
                    return;
                }
                Growb.Levels levels = Growb.LevelsOf(r, pet.Id);
                XElement seal = Growb.Rows("Config/Fairy/FairySeal.xml").FirstOrDefault(x => Growb.Int(x, "SealId") == Growb.Int(fairy, "SealId") && Growb.Int(x, "AwarkLevel") == levels.EquipAwakeLevel + 1);
                XElement awark = seal != null ? Growb.Rows("Config/Fairy/FairyAwark.xml").FirstOrDefault(x => Growb.Int(x, "AwarkId") == Growb.Int(seal, "AwarkId")) : null;
                if (awark != null && levels.Forge_level >= Growb.Int(awark, "LevelLimit") && levels.AppendPropLev >= Growb.Int(awark, "StarLimit") && r.Money1 >= Growb.Int(awark, "AwarkGold"))
                {
                    changes = Growth.Take(r, Growth.Costs(Growb.Text(awark, "AwarkExpend")));
                    if (changes != null)
                    {
                        r.Money1 -= Growb.Int(awark, "AwarkGold");
                        levels.EquipAwakeLevel++;
                        levels.UnSealNum = 0;
                    }
                }
                answer = new AwakeResultProto { fairyDBID = (int)pet.Id, awakeLevel = levels.EquipAwakeLevel, unsealNum = levels.UnSealNum };
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} holds no pet {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, id);
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_FAIRY_AWAKE, answer);
        }

        /// <summary>
        /// roleID:dbID (sent as the bare 15201). Undoes the next seal of the pet's awakening (FairySeal.xml's row of its
        /// SealId and its awakening level; FairyAwark.xml's SumSealNum the seals of that level), taking the row's goods
        /// (SealExpend), gold (SealGold) and spirit crystal (SealCrystal): UnsealResultProto with the seals undone, or as
        /// they were.
        /// </summary>
        private static void Unseal(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long id;
            long.TryParse(request.Field(1), out id);
            UnsealResultProto answer = null;
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods pet = r.Goods.FirstOrDefault(g => g.Id == id);
                XElement fairy = pet != null ? Growb.Rows("Config/Fairy/Fairy.xml").FirstOrDefault(x => Growb.Int(x, "FairyID") == pet.GoodsID) : null;
                if (fairy == null)
                {
                    return;
                }
                Growb.Levels levels = Growb.LevelsOf(r, pet.Id);
                XElement seal = Growb.Rows("Config/Fairy/FairySeal.xml").FirstOrDefault(x => Growb.Int(x, "SealId") == Growb.Int(fairy, "SealId") && Growb.Int(x, "AwarkLevel") == levels.EquipAwakeLevel);
                XElement awark = seal != null ? Growb.Rows("Config/Fairy/FairyAwark.xml").FirstOrDefault(x => Growb.Int(x, "AwarkId") == Growb.Int(seal, "AwarkId")) : null;
                if (awark != null && levels.EquipAwakeLevel > 0 && levels.UnSealNum < Growb.Int(awark, "SumSealNum")
                    && r.Money1 >= Growb.Int(seal, "SealGold") && r.Growb.FairyLingJing >= Growb.Int(seal, "SealCrystal"))
                {
                    changes = Growth.Take(r, Growth.Costs(Growb.Text(seal, "SealExpend")));
                    if (changes != null)
                    {
                        r.Money1 -= Growb.Int(seal, "SealGold");
                        r.Growb.FairyLingJing -= Growb.Int(seal, "SealCrystal");
                        levels.UnSealNum++;
                    }
                }
                answer = new UnsealResultProto { fairyDBID = (int)pet.Id, unSealNum = levels.UnSealNum };
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} holds no pet {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, id);
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_FAIRY_UNSEAL, answer);
        }

        private static void OnBattle(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETBEIZHANPETLIST, At(connection.Server.Store, role, request.IntField(1)));
        }

        /// <summary>
        /// The role's goods at the site (none for the bag's), by their grid.
        /// </summary>
        public static List<GoodsData> At(Store store, Store.Role role, int site)
        {
            return store.Read(role, r => r.Goods.Where(g => g.Site == site && site != Leader.BagSite).OrderBy(g => g.BagIndex).Select(g => Growb.ToGoodsData(r, g)).ToList());
        }

        private static void LevelUp(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long id;
            long.TryParse(request.Field(1), out id);
            GoodsData answer = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Goods pet = r.Goods.FirstOrDefault(g => g.Id == id);
                if (pet == null)
                {
                    return;
                }
                Growb.Levels levels = Growb.LevelsOf(r, pet.Id);
                XElement next = Growb.Rows("Config/Fairy/FairyLevel.xml").FirstOrDefault(x => Growb.Int(x, "Level") == levels.Forge_level + 1);
                if (next != null && r.Growb.FairyLingJing >= Growb.Int(next, "LevelLingJingCost") && r.Money1 >= Growb.Int(next, "CostJinBi"))
                {
                    r.Growb.FairyLingJing -= Growb.Int(next, "LevelLingJingCost");
                    r.Money1 -= Growb.Int(next, "CostJinBi");
                    levels.Forge_level++;
                }
                answer = Growb.ToGoodsData(r, pet);
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} holds no pet {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, id);
                return;
            }
            connection.SendProto(TCPGameServerCmd.CMD_SPR_STARUPG, answer);
        }
    }
}
