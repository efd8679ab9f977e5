// Stand-in for the game's servers: the class change (CMD_SPR_CHANGE_OCC occupation:bias, the role of the
// connection). The new class is one of the five (0-4) other than the role's own, once ChangeOccupationLimitTime
// minutes have passed since its last change; its cost is the system parameter OccupationChangeExpend (goodsID,count),
// the goods the role lacks paid in diamonds at the goods' ZuanShiPrice. Changed, the role learns the new class's first
// skills (Fight.FirstSkills) in place of its own, a sword-mage (4) takes its way from the bias (1 strength, 2 magic),
// and the change's time is kept (RoleData.ZhuanOccpationLastTime). Answered result:occupation: 0 changed, -1 no such
// class or its own, -2 too soon, -3 too few goods and diamonds.
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class ClassChange : ICommandArea
    {
        private const int Classes = 5;
        private const int SwordMage = 4;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_CHANGE_OCC, Change);
        }

        /// <summary>
        /// What RoleData carries of the role's class changes as the game begins.
        /// </summary>
        public static void Fill(Store store, Store.Role role, RoleData data)
        {
            store.Read(role, r =>
            {
                data.ZhuanOccpationLastTime = r.Answers.ClassChangedAt;
                data.MjsOccupat = r.Answers.MjsOccupat;
                return 0;
            });
        }

        private static void Change(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int occupation = request.IntField(0);
            int bias = request.IntField(1);
            List<KeyValuePair<int, int>> cost = Growth.Costs(ConfigRows.SystemParam("OccupationChangeExpend"));
            int limitMinutes;
            int.TryParse(ConfigRows.SystemParam("ChangeOccupationLimitTime"), out limitMinutes);
            List<SCModGoods> changes = null;
            int result = 0;
            server.Store.Change(role, r =>
            {
                if (occupation < 0 || occupation >= Classes || occupation == r.Occupation)
                {
                    result = -1;
                    return;
                }
                if (r.Answers.ClassChangedAt > 0 && DateTime.Now.Ticks - r.Answers.ClassChangedAt < TimeSpan.FromMinutes(limitMinutes).Ticks)
                {
                    result = -2;
                    return;
                }
                List<KeyValuePair<int, int>> goods = cost.Select(c => new KeyValuePair<int, int>(c.Key, Math.Min(c.Value, Growth.Held(r, c.Key)))).ToList();
                long diamonds = cost.Sum(c => (long)(c.Value - Math.Min(c.Value, Growth.Held(r, c.Key))) * (Growb.GoodsRow(c.Key) != null ? Growb.GoodsRow(c.Key).ZuanShiPrice : 0));
                if (!Award.Take(r, (int)MoneyTypes.YuanBao, diamonds))
                {
                    result = -3;
                    return;
                }
                changes = Growth.Take(r, goods.Where(g => g.Value > 0));
                r.Occupation = occupation;
                r.Answers.MjsOccupat = occupation == SwordMage && bias == 2 ? 1 : 0;
                r.Answers.ClassChangedAt = DateTime.Now.Ticks;
                r.Skills.Clear();
                r.Skills.AddRange(Fight.FirstSkills(occupation).Select(id => new Store.Skill { DbID = server.Store.NewSkillDbID(), SkillID = id, SkillLevel = 1 }));
            });
            Growth.Send(connection, changes);
            connection.Send(TCPGameServerCmds.CMD_SPR_CHANGE_OCC, result + ":" + occupation);
        }
    }
}
