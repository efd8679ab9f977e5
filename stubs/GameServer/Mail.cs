// Stand-in for the game's servers: the leader's mails. The list answers the MailData list (CMD_SPR_GETUSERMAILLIST),
// reading a mail its MailData (CMD_SPR_GETUSERMAILDATA, now read); claiming a mail's attachments puts its goods in
// the bag's free grids (CMD_SPR_ADD_GOODS for each), its money and experience on the role (CMD_SPR_EXPCHANGE), and
// answers result:roleID:mailID (CMD_SPR_FETCHMAILGOODS, CMD_SPR_BATCHFETCHMAILGOODS for each mail); deleting answers
// result:roleID:mailIDs (CMD_SPR_DELETEUSERMAIL). The codes are those the mail window shows: 1 done, -110 no such
// mail, -120 nothing attached, -121 claimed already, -125 no room in the bag.
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Mail : ICommandArea
    {
        private const int Done = 1;
        private const int NoMail = -110;
        private const int NothingAttached = -120;
        private const int ClaimedAlready = -121;
        private const int BagFull = -125;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GETUSERMAILLIST, List);
            table.Add(TCPGameServerCmds.CMD_SPR_GETUSERMAILDATA, Read);
            table.Add(TCPGameServerCmds.CMD_SPR_FETCHMAILGOODS, Claim);
            table.Add(TCPGameServerCmds.CMD_SPR_BATCHFETCHMAILGOODS, ClaimAll);
            table.Add(TCPGameServerCmds.CMD_SPR_DELETEUSERMAIL, Delete);
        }

        private static bool HasAttachment(Store.Mail mail)
        {
            return mail.Goods.Count > 0 || mail.Money1 > 0 || mail.Gold > 0 || mail.Exp > 0;
        }

        private static MailData ToMailData(Store.Role role, Store.Mail mail)
        {
            MailData data = new MailData();
            data.MailID = mail.MailID;
            data.SenderRName = mail.Sender;
            data.ReveiverRName = role.Name;
            data.Subject = mail.Subject;
            data.Content = mail.Content;
            data.SendTime = DateTimeOffset.FromUnixTimeSeconds(mail.SendTime).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            data.EndTime = mail.EndTime ?? string.Empty;
            data.Parameter = string.Empty;
            data.IsRead = mail.IsRead ? 1 : 0;
            data.Hasfetchattachment = mail.Fetched ? 1 : 0;
            data.Tongqian = mail.Money1;
            data.BangDingZuanShi = mail.Gold;
            data.Exp = mail.Exp;
            data.GoodsList = mail.Goods.Select(g => new MailGoodsData { GoodsID = g.GoodsID, GCount = g.GCount, Binding = g.Binding, Jewellist = string.Empty, ExcellenceDic = new Dictionary<long, double>() }).ToList();
            return data;
        }

        private static List<long> MailIDs(string field)
        {
            List<long> ids = new List<long>();
            foreach (string part in field.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long id;
                if (long.TryParse(part, out id))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        /// <summary>
        /// roleID. Answers the role's mails.
        /// </summary>
        private static void List(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<MailData> mails = connection.Server.Store.Read(role, r => r.Mails.Select(m => ToMailData(r, m)).ToList());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETUSERMAILLIST, mails);
        }

        /// <summary>
        /// roleID:mailID. The mail is read: answers its MailData; no such mail is not answered.
        /// </summary>
        private static void Read(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long mailID;
            long.TryParse(request.Field(1), out mailID);
            MailData data = null;
            connection.Server.Store.Change(role, r =>
            {
                Store.Mail mail = r.Mails.FirstOrDefault(m => m.MailID == mailID);
                if (mail != null)
                {
                    mail.IsRead = true;
                    data = ToMailData(r, mail);
                }
            });
            if (data == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} has no mail {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, mailID);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETUSERMAILDATA, data);
        }

        /// <summary>
        /// The mail's attachments to the role, under the store's lock: its goods to the bag (all or none) and its
        /// money and experience; the result code, and the goods added.
        /// </summary>
        private static int Fetch(Store store, Store.Role role, long mailID, List<Store.Goods> added)
        {
            Store.Mail mail = role.Mails.FirstOrDefault(m => m.MailID == mailID);
            if (mail == null)
            {
                return NoMail;
            }
            if (!HasAttachment(mail))
            {
                return NothingAttached;
            }
            if (mail.Fetched)
            {
                return ClaimedAlready;
            }
            List<Store.Goods> goods = new List<Store.Goods>();
            foreach (Store.MailGoods attached in mail.Goods)
            {
                Store.Goods put = Leader.AddToBag(store, role, attached.GoodsID, attached.GCount, attached.Binding);
                if (put == null)
                {
                    role.Goods.RemoveAll(goods.Contains);
                    return BagFull;
                }
                goods.Add(put);
            }
            role.Money1 += mail.Money1;
            role.Gold += mail.Gold;
            role.Experience += mail.Exp;
            mail.Fetched = true;
            mail.IsRead = true;
            added.AddRange(goods);
            return Done;
        }

        private static void Claim(Connection connection, Store.Role role, TCPGameServerCmds cmd, IEnumerable<long> mailIDs)
        {
            GameServers server = connection.Server;
            foreach (long mailID in mailIDs)
            {
                List<Store.Goods> added = new List<Store.Goods>();
                int result = 0;
                long had = 0;
                long has = 0;
                server.Store.Change(role, r => { had = r.Experience; result = Fetch(server.Store, r, mailID, added); has = r.Experience; });
                if (has != had)
                {
                    connection.Send(TCPGameServerCmds.CMD_SPR_EXPCHANGE, string.Join(":", role.RoleID, has, role.Level, has - had, 0, 0, 1));
                }
                foreach (Store.Goods goods in added)
                {
                    connection.SendProto(TCPGameServerCmds.CMD_SPR_ADD_GOODS, Leader.ToGoodsData(goods));
                }
                connection.Send(cmd, string.Join(":", result, role.RoleID, mailID));
            }
        }

        /// <summary>
        /// roleID:mailID.
        /// </summary>
        private static void Claim(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Claim(connection, role, TCPGameServerCmds.CMD_SPR_FETCHMAILGOODS, MailIDs(request.Field(1)));
        }

        /// <summary>
        /// roleID:mailIDs, separated by ','; with no ids, every mail with attachments not yet claimed.
        /// </summary>
        private static void ClaimAll(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<long> ids = MailIDs(request.Field(1));
            if (ids.Count == 0)
            {
                ids = connection.Server.Store.Read(role, r => r.Mails.Where(m => HasAttachment(m) && !m.Fetched).Select(m => m.MailID).ToList());
            }
            Claim(connection, role, TCPGameServerCmds.CMD_SPR_BATCHFETCHMAILGOODS, ids);
        }

        /// <summary>
        /// roleID:mailIDs, separated by ','. Answers 1:roleID:the ids deleted, or -110 when none was the role's.
        /// </summary>
        private static void Delete(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<long> ids = MailIDs(request.Field(1));
            List<long> deleted = new List<long>();
            connection.Server.Store.Change(role, r =>
            {
                foreach (long id in ids)
                {
                    if (r.Mails.RemoveAll(m => m.MailID == id) > 0)
                    {
                        deleted.Add(id);
                    }
                }
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_DELETEUSERMAIL, string.Join(":", deleted.Count > 0 ? Done : NoMail, role.RoleID, string.Join(",", deleted)));
        }
    }
}
