// Stand-in for the game's servers: the element spirits' grades and levels. The list
// (CMD_ElEMENT_SPRITE_LIST, asked and told as the role enters its map) gives each element of
// Config/YuanSuZhiLingWeiZhi.xml at the grade and level the store keeps (1 and 1 until raised). An upgrade
// (CMD_ElEMENT_SPRITE_UPGRADE ElementSpriteUpgradeReqProto) reads Config/JiChuLing*.xml, ShengLing*.xml for element 6:
// a level up (type 1) takes the next level's row of LevelUp.xml (ID the level), which must stand in the spirit's grade
// (JieShuXianZhi); a grade up (type 2) takes the next grade's row of ShengJie.xml: the grade its JieShuXianZhi names,
// the level its LevelXianZhi names (the Level of the spirit's level row). Either takes the row's CaiLiaoCost goods and
// its JinBiCost gold (Money1, as the window's check reads it) and answers ElementSpriteUpgradeRepProto with the grade
// and level, else ElementSprite_Error's codes, nothing taken.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Mellalia.Contract.Data;
using Server.Data;

namespace ServerStandIn
{
    public sealed class ElementSpirits : ICommandArea
    {
        private const int Succeed = (int)ElementSprite_Error.ES_Succeed;
        private const int GradeWrong = (int)ElementSprite_Error.ES_JieShu_Wrong;
        private const int LevelWrong = (int)ElementSprite_Error.ES_Level_Wrong;
        private const int MaxLevel = (int)ElementSprite_Error.ES_Max_Level;
        private const int MaxGrade = (int)ElementSprite_Error.ES_Max_Grade;
        private const int LackGoods = (int)ElementSprite_Error.ES_Lack_Goods;
        private const int LackMoney = (int)ElementSprite_Error.ES_Lack_Money;
        private const int ParameterError = (int)ElementSprite_Error.ES_Parameter_Error;

        private const int LevelUp = (int)YSSpiritManager.UpgradType.LevelUp;
        private const int GradeUp = (int)YSSpiritManager.UpgradType.GradeUp;
        private const int Boss = (int)YSSpiritManager.YSSpiritType.Boss;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_ElEMENT_SPRITE_LIST, (connection, request) =>
            {
                Store.Role role = Leader.Of(connection, request);
                if (role != null)
                {
                    connection.SendProto(TCPGameServerCmds.CMD_ElEMENT_SPRITE_LIST, List(connection.Server.Store, role));
                }
            });
            table.Add(TCPGameServerCmds.CMD_ElEMENT_SPRITE_UPGRADE, Upgrade);
        }

        /// <summary>
        /// Each element at its grade and level.
        /// </summary>
        public static ElementSpriteDataListProto List(Store store, Store.Role role)
        {
            return store.Read(role, r => new ElementSpriteDataListProto
            {
                list = Growb.Rows("Config/YuanSuZhiLingWeiZhi.xml").Select(x => Growb.Int(x, "ID"))
                    .Select(id => new ElementSpriteData { elementId = id, jieshu = Grade(r, id), totalLevel = Level(r, id) }).ToList(),
            });
        }

        private static int Grade(Store.Role role, int element)
        {
            int grade;
            return role.Growb.SpiritGrades.TryGetValue(element, out grade) ? grade : 1;
        }

        private static int Level(Store.Role role, int element)
        {
            int level;
            return role.Growb.SpiritLevels.TryGetValue(element, out level) ? level : 1;
        }

        private static void Upgrade(Connection connection, Request request)
        {
            ElementSpriteUpgradeReqProto ask = DataHelperEx.BytesToObject<ElementSpriteUpgradeReqProto>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? GrowthEquip.Playing(connection, request) : null;
            if (role == null)
            {
                return;
            }
            ElementSpriteUpgradeRepProto answer = new ElementSpriteUpgradeRepProto { elementId = ask.ElementId };
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                int grade = Grade(r, ask.ElementId);
                int have = Level(r, ask.ElementId);
                answer.jieshu = grade;
                answer.level = have;
                string file = ask.ElementId == Boss ? "ShengLing" : "JiChuLing";
                XElement next = Growb.Rows("Config/" + file + "ShengJie.xml").FirstOrDefault(x => Growb.Int(x, "ID") == grade + 1);
                XElement level = Growb.Rows("Config/" + file + "LevelUp.xml").FirstOrDefault(x => Growb.Int(x, "ID") == have);
                XElement nextLevel = Growb.Rows("Config/" + file + "LevelUp.xml").FirstOrDefault(x => Growb.Int(x, "ID") == have + 1);
                XElement cost = ask.Type == LevelUp ? nextLevel : next;
                if ((ask.Type != GradeUp && ask.Type != LevelUp) || !Growb.Rows("Config/YuanSuZhiLingWeiZhi.xml").Any(x => Growb.Int(x, "ID") == ask.ElementId))
                {
                    answer.errorCode = ParameterError;
                }
                else if (ask.Type == LevelUp && (nextLevel == null || Growb.Int(nextLevel, "JieShuXianZhi") != grade))
                {
                    answer.errorCode = MaxLevel;
                }
                else if (ask.Type == GradeUp && next == null)
                {
                    answer.errorCode = MaxGrade;
                }
                else if (ask.Type == GradeUp && Growb.Int(next, "JieShuXianZhi") != grade)
                {
                    answer.errorCode = GradeWrong;
                }
                else if (ask.Type == GradeUp && (level != null ? Growb.Int(level, "Level") : 0) != Growb.Int(next, "LevelXianZhi"))
                {
                    answer.errorCode = LevelWrong;
                }
                else if (r.Money1 < Growb.Int(cost, "JinBiCost"))
                {
                    answer.errorCode = LackMoney;
                }
                else if ((changes = Growth.Take(r, Growth.Costs(Growb.Text(cost, "CaiLiaoCost")))) == null)
                {
                    answer.errorCode = LackGoods;
                }
                else
                {
                    Award.Take(r, (int)MoneyTypes.TongQian, Growb.Int(cost, "JinBiCost"));
                    if (ask.Type == LevelUp)
                    {
                        r.Growb.SpiritLevels[ask.ElementId] = have + 1;
                        answer.level = have + 1;
                    }
                    else
                    {
                        r.Growb.SpiritGrades[ask.ElementId] = grade + 1;
                        answer.jieshu = grade + 1;
                    }
                    answer.errorCode = Succeed;
                }
            });
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_ElEMENT_SPRITE_UPGRADE, answer);
        }
    }
}
