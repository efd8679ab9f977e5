// Stand-in for the game's servers: two welfare presses, from the role's record and the client's rows.
// - The sign-in milestones (CMD_SPR_SIGN_RANDOM_AWARD roleID:1:rowID, welfare tab 271's cards): Config/FuLi/
//   MULoginNumGift.xml's row, whose LoginTime the month's signed days reach, is claimed once a month, its ShowGoods to
//   the bag. The month's claims are a mask, bit i for the i-th row in ID order (the info, Welfare.cs, gives it too).
//   Answers result:rowID:mask (0 done; the client's codes: 3 claimed already, 4 too few days signed, 5 no such row,
//   6 no room in the bag).
// - The award draws (CMD_SPR_ACTIVITY_AWARDS MsgMActivityAwardsReq, the server-open page 826 and the merged-server
//   page 801): an activity of the stand-in's settings whose Param is "key,spend,..." gives a draw for each spend its
//   value (Events.cs) reaches; each id asked takes one draw not taken yet, the goods of its AwardsGoods' key to the bag.
//   Answers the activity (MsgMActivityRsp under CMD_SPR_ACTIVITY_AWARD), its draws taken in m_custom as the pages
//   read them; an activity not kept or without such a Param is not answered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class WelfarePresses : ICommandArea
    {
        private const int MilestoneDone = 0;
        private const int MilestoneClaimed = 3;
        private const int MilestoneNotReached = 4;
        private const int MilestoneNoRow = 5;
        private const int MilestoneBagFull = 6;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_SIGN_RANDOM_AWARD, Milestone);
            table.Add(TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARDS, Draw);
        }

        /// <summary>
        /// roleID:1:rowID. The milestone's goods; answers result:rowID:mask.
        /// </summary>
        private static void Milestone(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(2);
            List<XElement> rows = ConfigRows.Rows("Config/FuLi/MULoginNumGift.xml", "MULoginNumGift").OrderBy(r => ConfigRows.Int(r, "ID")).ToList();
            int index = rows.FindIndex(r => ConfigRows.Int(r, "ID") == id);
            List<Seed.SeedGoods> goods = index >= 0 ? ConfigRows.Goods(ConfigRows.Str(rows[index], "ShowGoods")) : new List<Seed.SeedGoods>();
            List<Store.Goods> added = new List<Store.Goods>();
            int result = MilestoneNoRow;
            int claimed = 0;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                int signed = Convert.ToString(Welfare.ThisMonth(r, DateTime.Now), 2).Count(c => c == '1');
                claimed = r.SignAwardMask;
                if (index < 0)
                {
                    result = MilestoneNoRow;
                }
                else if ((claimed & (1 << index)) != 0)
                {
                    result = MilestoneClaimed;
                }
                else if (signed < ConfigRows.Int(rows[index], "LoginTime"))
                {
                    result = MilestoneNotReached;
                }
                else if (!Award.HasRoom(r, goods.Count))
                {
                    result = MilestoneBagFull;
                }
                else
                {
                    added = Award.Give(server.Store, r, goods);
                    claimed = r.SignAwardMask |= 1 << index;
                    result = MilestoneDone;
                }
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_SIGN_RANDOM_AWARD, string.Join(":", result, id, claimed));
        }

        /// <summary>
        /// The draws the role has taken of the activity, as the draw pages read m_custom; empty for none.
        /// </summary>
        public static string DrawsTaken(Store.Role role, Mall.Activity activity)
        {
            int taken;
            return role.Events.ActivityDraws.TryGetValue(activity.Id, out taken) ? taken.ToString() : string.Empty;
        }

        /// <summary>
        /// MsgMActivityAwardsReq. One draw for each id asked while the role has draws left; answers the activity.
        /// </summary>
        private static void Draw(Connection connection, Request request)
        {
            MsgMActivityAwardsReq asked = DataHelperEx.BytesToObject<MsgMActivityAwardsReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            Mall.Activity activity = asked != null ? Mall.Setup.Activities.FirstOrDefault(a => a.Id == asked.m_Id) : null;
            string[] param = activity != null ? activity.Param.Split(',') : new string[0];
            int spend;
            List<Seed.SeedGoods> goods;
            if (role == null || param.Length < 2 || !int.TryParse(param[1], out spend) || spend <= 0 || !activity.AwardsGoods.TryGetValue(param[0], out goods))
            {
                connection.Server.Log("{0} -> {1}: no such draw, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            int wanted = asked.m_achiementIds != null ? asked.m_achiementIds.Count : 0;
            GameServers server = connection.Server;
            List<Store.Goods> added = new List<Store.Goods>();
            MsgMActivityRsp rsp = null;
            server.Store.Change(role, r =>
            {
                int taken;
                r.Events.ActivityDraws.TryGetValue(activity.Id, out taken);
                int draws = Math.Min(wanted, Events.ValueOf(r, activity) / spend - taken);
                for (int i = 0; i < draws && Award.HasRoom(r, goods.Count); i++)
                {
                    added.AddRange(Award.Give(server.Store, r, goods));
                    r.Events.ActivityDraws[activity.Id] = ++taken;
                }
                rsp = Events.ActivityOf(server.Store, r, activity);
            });
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARD, rsp);
        }
    }
}
