// Stand-in for the game's servers: answers whose readers in the client had none. The camp battle's info
// (CMD_QUEY_BATTLE_INFO roleID) answers selfScore:entered:topName:topScore, none kept (-1:0:-1:-1): the battle is not
// run. The fortress of the mo neng (CMD_NVSHEN_TIME_REQUEST roleID, team 1005 of ActivityAll) answers
// lastTime:curHp:totalHp: the milliseconds left of its row's time today (each OpenTime start and the row's ready,
// battle and clear seconds), 0 outside it, and the life of its boss on its map as the fight has it (0:0 when none
// lives). The pets' catalogue (CMD_SPR_FAIRY_GET_TUJIAN_PROP roleID) answers the goods ids of the pets the role has
// (goods of category 9, in the bag or on battle), a protobuf list of int. A reset of the attribute points
// (CMD_SPR_CLEARPOINT roleID) frees the points put into the four attributes, for the system parameter XiDianCost of
// the role's diamonds (UserMoney) above the level MianFeiXiDian, free up to it, and answers ret (0 done, the properties
// told again; -1 no point put; -2 too few diamonds). The dragon treasure's double points (CMD_SPR_JULONG_MULTIPLE_TIME
// roleID:type) answer startTick:endTick:type, today's hours of events.json's DragonDouble part on the client's clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Unjoined : ICommandArea
    {
        private const int PetCategory = (int)ItemCategories.ChongWu;

        // The answer to a reset of the points: done, no point put, too few diamonds.
        private const int PointsCleared = 0;
        private const int NoPointPut = -1;
        private const int TooFewDiamonds = -2;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_FAIRY_GET_TUJIAN_PROP, PetCatalogue);
            table.Add(TCPGameServerCmds.CMD_SPR_CLEARPOINT, ClearPoints);
            table.Add(TCPGameServerCmds.CMD_QUEY_BATTLE_INFO, BattleInfo);
            table.Add(TCPGameServerCmd.CMD_NVSHEN_TIME_REQUEST, FortressTime);
            table.Add(TCPGameServerCmds.CMD_SPR_JULONG_MULTIPLE_TIME, DoubleTime);
        }

        /// <summary>
        /// roleID: no score is kept, no one has entered.
        /// </summary>
        private static void BattleInfo(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) != null)
            {
                connection.Send(TCPGameServerCmds.CMD_QUEY_BATTLE_INFO, "-1:0:-1:-1");
            }
        }

        /// <summary>
        /// roleID: the time left of the fortress's row and its boss's life.
        /// </summary>
        private static void FortressTime(Connection connection, Request request)
        {
            XElement row = ConfigRows.Rows("Config/ActivityAll.xml", "ActivityAll").FirstOrDefault(r => ConfigRows.Int(r, "ActivityTeam") == (int)ActivityTeamType.MoNengYaoSai);
            if (Leader.Of(connection, request) == null || row == null)
            {
                return;
            }
            TimeSpan length = TimeSpan.FromSeconds(ConfigRows.Int(row, "ReadyTime") + ConfigRows.Int(row, "BattleTime") + ConfigRows.Int(row, "ClearTime"));
            TimeSpan now = DateTime.Now.TimeOfDay;
            long left = 0;
            foreach (string start in ConfigRows.Str(row, "OpenTime").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                TimeSpan begin = TimeSpan.Parse(start);
                if (now >= begin && now < begin + length)
                {
                    left = (long)(begin + length - now).TotalMilliseconds;
                }
            }
            int[] life = connection.Server.Area<Fight>().LifeOf(ConfigRows.Int(row, "HuoDongMap"), ConfigRows.Int(row, "BossId"));
            connection.Send(TCPGameServerCmd.CMD_NVSHEN_TIME_REQUEST, left + ":" + life[0] + ":" + life[1]);
        }

        /// <summary>
        /// roleID:type: today's double points time of the treasure's type.
        /// </summary>
        private static void DoubleTime(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            string[] hours = EventsPart("DragonDouble").GetProperty("Hours").GetString().Split('-');
            connection.Send(TCPGameServerCmds.CMD_SPR_JULONG_MULTIPLE_TIME, string.Join(":", Stamp(hours[0]), Stamp(hours[1]), request.IntField(1)));
        }

        /// <summary>
        /// That time of today (HH:mm, 24:00 the day's end) on the client's clock.
        /// </summary>
        private static long Stamp(string time)
        {
            TimeSpan at = time == "24:00" ? TimeSpan.FromDays(1) : TimeSpan.Parse(time);
            return CopyBegin.Now(DateTime.Today.Add(at));
        }

        /// <summary>
        /// A part of events.json beside the program.
        /// </summary>
        public static JsonElement EventsPart(string name)
        {
            return JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "events.json"))).RootElement.GetProperty(name);
        }

        /// <summary>
        /// roleID: the pets the role has, by goods id.
        /// </summary>
        private static void PetCatalogue(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<int> pets = connection.Server.Store.Read(role, r => r.Goods.Where(g => g.Site == Pets.BattleSite || IsPet(g.GoodsID)).Select(g => g.GoodsID).Distinct().ToList());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_FAIRY_GET_TUJIAN_PROP, pets);
        }

        /// <summary>
        /// roleID: the attribute points put back free.
        /// </summary>
        private static void ClearPoints(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int free;
            int.TryParse(ConfigRows.SystemParam("MianFeiXiDian"), out free);
            int cost;
            int.TryParse(ConfigRows.SystemParam("XiDianCost"), out cost);
            int ret = NoPointPut;
            connection.Server.Store.Change(role, r =>
            {
                Growth g = r.Growth;
                int fee = r.Level > free ? cost : 0;
                if (g.Strength + g.Intelligence + g.Dexterity + g.Constitution <= 0)
                {
                    return;
                }
                if (r.UserMoney < fee)
                {
                    ret = TooFewDiamonds;
                    return;
                }
                Award.Take(r, (int)MoneyTypes.ZuanShi, fee);
                g.Strength = g.Intelligence = g.Dexterity = g.Constitution = 0;
                ret = PointsCleared;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_CLEARPOINT, ret.ToString());
            if (ret == PointsCleared)
            {
                Properties.SendProperties(connection, role);
            }
        }

        internal static bool IsPet(int goodsID)
        {
            GoodVO row = Growb.GoodsRow(goodsID);
            return row != null && row.Categoriy == PetCategory;
        }
    }
}
