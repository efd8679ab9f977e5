// Stand-in for the game's servers: the element spirits' grades (issue 71). The list (CMD_ElEMENT_SPRITE_LIST, asked
// and told as the role enters its map) gives each element of Config/YuanSuZhiLingWeiZhi.xml at the grade the store
// keeps (1 until raised), at level 1. A grade up (CMD_ElEMENT_SPRITE_UPGRADE ElementSpriteUpgradeReqProto, type 2)
// takes the next grade's row (Config/JiChuLingShengJie.xml, ShengLingShengJie.xml for element 6): the grade its
// JieShuXianZhi names, the level its LevelXianZhi names (Config/JiChuLingLevelUp.xml's Level of level 1), its CaiLiaoCost
// goods and its JinBiCost gold (Money1, as the window's check reads it); answered ElementSpriteUpgradeRepProto with the
// grade and level, else ElementSprite_Error's codes. The level up (type 1) is not answered here: ES_Parameter_Error.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Mellalia.Contract.Data;
using Server.Data;

namespace ServerStandIn
{
    public sealed class ElementSpirits : ICommandArea
    {
        private const int Succeed = 0;
        private const int GradeWrong = 2;
        private const int LevelWrong = 3;
        private const int MaxGrade = 6;
        private const int LackGoods = 11;
        private const int LackMoney = 12;
        private const int ParameterError = 14;

        private const int GradeUp = 2;
        private const int Boss = 6;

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
        /// Each element at its grade, level 1.
        /// </summary>
        public static ElementSpriteDataListProto List(Store store, Store.Role role)
        {
            return store.Read(role, r => new ElementSpriteDataListProto
            {
                list = Growb.Rows("Config/YuanSuZhiLingWeiZhi.xml").Select(x => Growb.Int(x, "ID"))
                    .Select(id => new ElementSpriteData { elementId = id, jieshu = Grade(r, id), totalLevel = 1 }).ToList(),
            });
        }

        private static int Grade(Store.Role role, int element)
        {
            int grade;
            return role.Growb.SpiritGrades.TryGetValue(element, out grade) ? grade : 1;
        }

        private static void Upgrade(Connection connection, Request request)
        {
            ElementSpriteUpgradeReqProto ask = DataHelperEx.BytesToObject<ElementSpriteUpgradeReqProto>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = ask != null ? GrowthEquip.Playing(connection, request) : null;
            if (role == null)
            {
                return;
            }
            ElementSpriteUpgradeRepProto answer = new ElementSpriteUpgradeRepProto { elementId = ask.ElementId, level = 1 };
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                int grade = Grade(r, ask.ElementId);
                answer.jieshu = grade;
                string file = ask.ElementId == Boss ? "ShengLing" : "JiChuLing";
                XElement next = Growb.Rows("Config/" + file + "ShengJie.xml").FirstOrDefault(x => Growb.Int(x, "ID") == grade + 1);
                XElement level = Growb.Rows("Config/" + file + "LevelUp.xml").FirstOrDefault(x => Growb.Int(x, "ID") == 1);
                if (ask.Type != GradeUp || !Growb.Rows("Config/YuanSuZhiLingWeiZhi.xml").Any(x => Growb.Int(x, "ID") == ask.ElementId))
                {
                    answer.errorCode = ParameterError;
                }
                else if (next == null)
                {
                    answer.errorCode = MaxGrade;
                }
                else if (Growb.Int(next, "JieShuXianZhi") != grade)
                {
                    answer.errorCode = GradeWrong;
                }
                else if ((level != null ? Growb.Int(level, "Level") : 0) != Growb.Int(next, "LevelXianZhi"))
                {
                    answer.errorCode = LevelWrong;
                }
                else if (r.Money1 < Growb.Int(next, "JinBiCost"))
                {
                    answer.errorCode = LackMoney;
                }
                else if ((changes = Growth.Take(r, Growth.Costs(Growb.Text(next, "CaiLiaoCost")))) == null)
                {
                    answer.errorCode = LackGoods;
                }
                else
                {
                    r.Money1 -= Growb.Int(next, "JinBiCost");
                    r.Growb.SpiritGrades[ask.ElementId] = grade + 1;
                    answer.jieshu = grade + 1;
                    answer.errorCode = Succeed;
                }
            });
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_ElEMENT_SPRITE_UPGRADE, answer);
        }
    }
}
