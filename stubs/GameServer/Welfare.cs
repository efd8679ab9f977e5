// Stand-in for the game's servers: the welfare panels' sign-in and login days, from the role's own record. Each day
// the role begins the game counts once (the server's date). The sign-in of the month is a day mask (bit d-1 for day
// d): the info answers roleID:day:mask:claimed (CMD_SPR_SIGN_INFO; no milestone gift is ever claimed here), signing
// today and making up the first day missed this month answer result:roleID:mask (CMD_SPR_SIGN_UP,
// CMD_SPR_SIGN_SUPPLEMENT: 0 done, 1 not today's date, 2 signed already, 9 no day to make up). The login days answer
// roleID:days:claimed (CMD_SPR_QUERYTOTALLOGININFO). The role's activity data (CMD_SPR_GETHUODONGDATA: HuodongData, the
// online gifts' goods and steps and the sign-in milestones claimed, none here) is sent as the role enters the map and
// when asked. The gifts, the milestones and the make-up's price are the
// config tables', which this stand-in does not read: no gift is given, no claim of one answered, nothing charged.
using System;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Welfare : ICommandArea
    {
        private const int SignDone = 0;
        private const int SignWrongDate = 1;
        private const int SignedAlready = 2;
        private const int NothingToMakeUp = 9;

        /// <summary>
        /// The sign-in panel counts make-up days among the month's first 29.
        /// </summary>
        private const int MakeUpDays = 29;

        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_CS_BEGINGAME, CountLoginDay);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYTOTALLOGININFO, LoginDays);
            table.Add(TCPGameServerCmds.CMD_SPR_SIGN_INFO, SignInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_SIGN_UP, SignToday);
            table.Add(TCPGameServerCmds.CMD_SPR_SIGN_SUPPLEMENT, MakeUp);
            table.Add(TCPGameServerCmds.CMD_SPR_GETHUODONGDATA, ActivityData);
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, ActivityData);
        }

        private static int Month(DateTime date)
        {
            return date.Year * 100 + date.Month;
        }

        /// <summary>
        /// The role's sign-in mask of this month (a new month starts with none), under the store's lock.
        /// </summary>
        private static int ThisMonth(Store.Role role, DateTime today)
        {
            if (role.SignMonth != Month(today))
            {
                role.SignMonth = Month(today);
                role.SignMask = 0;
            }
            return role.SignMask;
        }

        /// <summary>
        /// Once the role has begun the game on the connection: a day not counted yet counts.
        /// </summary>
        private static void CountLoginDay(Connection connection, Request request)
        {
            if (connection.RoleID < 0)
            {
                return;
            }
            Store.Role role = connection.Server.Store.Find(connection.RoleID);
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            connection.Server.Store.Change(role, r =>
            {
                if (r.LastLoginDate != today)
                {
                    r.LastLoginDate = today;
                    r.LoginDays++;
                }
            });
        }

        /// <summary>
        /// roleID. Answers roleID:days:0.
        /// </summary>
        private static void LoginDays(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_QUERYTOTALLOGININFO, string.Join(":", role.RoleID, connection.Server.Store.Read(role, r => r.LoginDays), 0));
            }
        }

        /// <summary>
        /// roleID (the entry on the map: roleID:ticks). Answers the role's HuodongData: no online gift given nor
        /// sign-in milestone claimed (the gifts are the config tables').
        /// </summary>
        private static void ActivityData(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_GETHUODONGDATA, new HuodongData { EveryDayOnLineAwardGoodsID = string.Empty });
            }
        }

        /// <summary>
        /// roleID. Answers roleID:day:mask:0.
        /// </summary>
        private static void SignInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            DateTime today = DateTime.Now;
            int mask = 0;
            connection.Server.Store.Change(role, r => mask = ThisMonth(r, today));
            connection.Send(TCPGameServerCmds.CMD_SPR_SIGN_INFO, string.Join(":", role.RoleID, today.Day, mask, 0));
        }

        /// <summary>
        /// roleID:day. Today's day is signed.
        /// </summary>
        private static void SignToday(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            DateTime today = DateTime.Now;
            int day = request.IntField(1);
            int result = SignDone;
            int mask = 0;
            connection.Server.Store.Change(role, r =>
            {
                mask = ThisMonth(r, today);
                if (day != today.Day)
                {
                    result = SignWrongDate;
                }
                else if ((mask & (1 << (day - 1))) != 0)
                {
                    result = SignedAlready;
                }
                else
                {
                    mask = r.SignMask = mask | (1 << (day - 1));
                }
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_SIGN_UP, string.Join(":", result, role.RoleID, mask));
        }

        /// <summary>
        /// roleID. The first day of this month before today not signed is signed.
        /// </summary>
        private static void MakeUp(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            DateTime today = DateTime.Now;
            int result = NothingToMakeUp;
            int mask = 0;
            connection.Server.Store.Change(role, r =>
            {
                mask = ThisMonth(r, today);
                for (int d = 1; d < today.Day && d <= MakeUpDays; d++)
                {
                    if ((mask & (1 << (d - 1))) == 0)
                    {
                        mask = r.SignMask = mask | (1 << (d - 1));
                        result = SignDone;
                        break;
                    }
                }
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_SIGN_SUPPLEMENT, string.Join(":", result, role.RoleID, mask));
        }
    }
}
