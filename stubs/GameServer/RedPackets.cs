// Stand-in for the game's servers: the chat's red packets, kept beside the guilds (SocialWorld). A packet sent
// (CMD_SPR_RED_PACKET_SEND SendRedPacket: its channel, 1 the world, 2 the role's guild, 3 a role; the currency and
// amount, the count and the wish) takes the amount of that currency (MoneyTypes: 1 Money1, 8 gold, 40 diamonds, 50
// bound diamonds) and is kept; answered 0, or BangHuiErrorCodes' code: -1021 the guild channel for a role in no
// guild, -1010 no such receiver, -1 a count or amount not above 0 or under the count, -10/-11/-12 the currency short.
// A channel's list (CMD_SPR_RED_PACKET_GET_LIST roleID:channel) answers QueryRedPacketList: the packets of the
// channel the role sees (the world's of its zone, its guild's, those sent to or by it) within a day of their
// sending (the open time chosen here; no Config/RedBag.xml row is shipped), with their picks and those the role
// picked. A pick (CMD_SPR_RED_PACKET_PICK roleID:packetID:action, from the list or the packet's own window) of a
// packet the role sees gives it a share of what is left (what is left over the shares left, the last share all of
// it) in the packet's currency, told as a money change; a personal packet is picked by its receiver only. A packet
// picked by the role before, emptied or past its day gives nothing. Each pick is answered RedPacketPickData: the
// packet, its pickers and their shares, the role's own share (none when it has none). The role's record of a
// channel (CMD_SPR_RED_PACKET_GET_MY_RECORD roleID:channel) answers RedPacketMyRecordData: the packets it sent
// there, their count and amounts by currency, one record line each.
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    /// <summary>
    /// A red packet sent: its channel, sender (and the sender's guild, or the receiver), currency, amount, count,
    /// wish and time (yyyy-MM-dd HH:mm:ss).
    /// </summary>
    public sealed class RedPacket
    {
        public int ID { get; set; }

        public int Type { get; set; }

        public int SenderID { get; set; }

        public int GuildID { get; set; }

        public int ReceiverID { get; set; }

        public int MoneyType { get; set; }

        public int Total { get; set; }

        public int Count { get; set; }

        public string LuckyTxt { get; set; }

        public string SendTime { get; set; }

        /// <summary>
        /// The shares picked, by the picker's role id, in the order picked.
        /// </summary>
        public Dictionary<int, int> Picks { get; set; } = new Dictionary<int, int>();
    }

    public sealed class RedPackets : ICommandArea
    {
        private const int World = 1;
        private const int GuildChannel = 2;
        private const int Personal = 3;

        private const int BadValue = -1;
        private const int NotInFaction = -1021;
        private const int RoleNotExist = -1010;

        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_RED_PACKET_SEND, Send);
            table.Add(TCPGameServerCmds.CMD_SPR_RED_PACKET_GET_LIST, List);
            table.Add(TCPGameServerCmds.CMD_SPR_RED_PACKET_GET_MY_RECORD, Record);
            table.Add(TCPGameServerCmds.CMD_SPR_RED_PACKET_PICK, Pick);
        }

        /// <summary>
        /// The code of a currency short (BangHuiErrorCodes).
        /// </summary>
        private static int Short(int moneyType)
        {
            return moneyType == (int)MoneyTypes.ZuanShi ? (int)BangHuiErrorCodes.BangHuiErrorEnum.ZuanShiNotEnough : moneyType == (int)MoneyTypes.BindYuanBao ? (int)BangHuiErrorCodes.BangHuiErrorEnum.BangZuanNotEnough : (int)BangHuiErrorCodes.BangHuiErrorEnum.JinBiNotEnough;
        }

        /// <summary>
        /// SendRedPacket. The packet kept, its amount taken; answers the result.
        /// </summary>
        private static void Send(Connection connection, Request request)
        {
            SendRedPacket asked = DataHelperEx.BytesToObject<SendRedPacket>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = asked != null ? GrowthEquip.Playing(connection, request) : null;
            if (role == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            Store.Role receiver = asked.RedPacketType == Personal ? store.Find(asked.ReceiverRid) : null;
            int code = store.ChangeSocial(world =>
            {
                if (asked.RedPacketType == GuildChannel && role.Social.GuildID <= 0)
                {
                    return NotInFaction;
                }
                if (asked.RedPacketType == Personal && receiver == null)
                {
                    return RoleNotExist;
                }
                if (asked.RedPacketType < World || asked.RedPacketType > Personal || asked.PacketCount <= 0 || asked.TotalMoneyCount < asked.PacketCount)
                {
                    return BadValue;
                }
                if (!Award.Take(role, asked.MoneyType, asked.TotalMoneyCount))
                {
                    return Short(asked.MoneyType);
                }
                world.RedPackets.Add(new RedPacket
                {
                    ID = world.NextRedPacketID++,
                    Type = asked.RedPacketType,
                    SenderID = role.RoleID,
                    GuildID = role.Social.GuildID,
                    ReceiverID = receiver != null ? receiver.RoleID : 0,
                    MoneyType = asked.MoneyType,
                    Total = asked.TotalMoneyCount,
                    Count = asked.PacketCount,
                    LuckyTxt = asked.LuckyTxt ?? string.Empty,
                    SendTime = DateTime.Now.ToString(TimeFormat),
                });
                return 0;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_RED_PACKET_SEND, code.ToString());
        }

        /// <summary>
        /// Whether the role sees the packet in the channel's list.
        /// </summary>
        private static bool Sees(Store store, Store.Role role, RedPacket packet)
        {
            Store.Role sender = store.Find(packet.SenderID);
            switch (packet.Type)
            {
                case World:
                    return sender != null && sender.ZoneID == role.ZoneID;
                case GuildChannel:
                    return role.Social.GuildID > 0 && packet.GuildID == role.Social.GuildID;
                default:
                    return packet.ReceiverID == role.RoleID || packet.SenderID == role.RoleID;
            }
        }

        /// <summary>
        /// The packet as the list shows it: the packet itself (RedPacket) and its sender's name and level, times, picks.
        /// </summary>
        private static RedPacketData ToData(Store store, RedPacket packet)
        {
            Store.Role sender = store.Find(packet.SenderID);
            string end = DateTime.ParseExact(packet.SendTime, TimeFormat, null).AddDays(1).ToString(TimeFormat);
            return new RedPacketData
            {
                PacketId = packet.ID,
                HadPickedTimes = packet.Picks.Count,
                HadPickedMoneyCount = packet.Picks.Values.Sum(),
                PacketCount = packet.Count,
                LuckyTxt = packet.LuckyTxt,
                RedPacketType = packet.Type,
                MoneyType = packet.MoneyType,
                TotalMoneyCount = packet.Total,
                TotalZuanShi = packet.Total.ToString(),
                SendPacketTime = packet.SendTime,
                EndPacketTime = end,
                EndRecordPacketTime = end,
                RedPacket = new RedPacketData { PacketId = packet.ID, PacketCount = packet.Count, LuckyTxt = packet.LuckyTxt, RedPacketType = packet.Type, MoneyType = packet.MoneyType, TotalMoneyCount = packet.Total },
                RoleData = new RoleData { RoleID = packet.SenderID, RoleId = packet.SenderID, RoleName = sender != null ? sender.Name : string.Empty, RoleLevel = sender != null ? sender.Level : 0 },
            };
        }

        /// <summary>
        /// roleID:channel. Answers the channel's packets the role sees, sent within a day.
        /// </summary>
        private static void List(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int channel = request.IntField(1);
            Store store = connection.Server.Store;
            string since = DateTime.Now.AddDays(-1).ToString(TimeFormat);
            QueryRedPacketList data = store.ChangeSocial(world => new QueryRedPacketList
            {
                HadPickedList = world.RedPackets.Where(p => p.Picks.ContainsKey(role.RoleID)).Select(p => (long)p.ID).ToList(),
                RedPackets = world.RedPackets.Where(p => p.Type == channel && string.CompareOrdinal(p.SendTime, since) >= 0 && Sees(store, role, p)).Select(p => ToData(store, p)).ToList(),
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_RED_PACKET_GET_LIST, data);
        }

        /// <summary>
        /// roleID:packetID:action. A share of the packet to the role, unless it picked it before, it is emptied, past
        /// its day or a personal packet to another; answers the packet with its picks.
        /// </summary>
        private static void Pick(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(1);
            Store store = connection.Server.Store;
            string since = DateTime.Now.AddDays(-1).ToString(TimeFormat);
            RedPacketPickData data = store.ChangeSocial(world =>
            {
                RedPacket packet = world.RedPackets.FirstOrDefault(p => p.ID == id && Sees(store, role, p));
                if (packet == null)
                {
                    return null;
                }
                int left = packet.Total - packet.Picks.Values.Sum();
                int shares = packet.Count - packet.Picks.Count;
                if (shares > 0 && !packet.Picks.ContainsKey(role.RoleID) && string.CompareOrdinal(packet.SendTime, since) >= 0 && (packet.Type != Personal || packet.ReceiverID == role.RoleID))
                {
                    int share = shares == 1 ? left : left / shares;
                    GrowthSynthesis.ChangeMoney(role, packet.MoneyType, share);
                    packet.Picks[role.RoleID] = share;
                }
                List<RedPacketPickBaseData> picks = packet.Picks.Select(p => new RedPacketPickBaseData { PickMoneyCount = p.Value, RoleData = Picker(store, p.Key) }).ToList();
                return new RedPacketPickData
                {
                    PacketData = ToData(store, packet),
                    RoleDataList = picks,
                    RoleMyData = picks.FirstOrDefault(p => p.RoleData.RoleID == role.RoleID),
                };
            });
            if (data != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_RED_PACKET_PICK, data);
            }
        }

        /// <summary>
        /// A picker as the packet's window lists it: its name and level.
        /// </summary>
        private static RoleData Picker(Store store, int roleID)
        {
            Store.Role picker = store.Find(roleID);
            return new RoleData { RoleID = roleID, RoleId = roleID, RoleName = picker != null ? picker.Name : string.Empty, RoleLevel = picker != null ? picker.Level : 0 };
        }

        /// <summary>
        /// roleID:channel. Answers the packets the role sent in the channel: their count, amounts by currency and lines.
        /// </summary>
        private static void Record(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int channel = request.IntField(1);
            List<RedPacket> sent = connection.Server.Store.ChangeSocial(world => world.RedPackets.Where(p => p.Type == channel && p.SenderID == role.RoleID).ToList());
            connection.SendProto(TCPGameServerCmds.CMD_SPR_RED_PACKET_GET_MY_RECORD, new RedPacketMyRecordData
            {
                HadSendCount = sent.Count,
                HadSendMoneyDic = sent.GroupBy(p => p.MoneyType).ToDictionary(g => g.Key, g => g.Sum(p => p.Total)),
                HadPickedMoneyDic = new Dictionary<int, int>(),
                RecordList = sent.Select(p => new RedPacketSimpleData { MoneyCount = p.Total, MoneyType = p.MoneyType, MsgTime = p.SendTime, RoleName = role.Name, type = RedPacketSimpleData.Send }).ToList(),
            });
        }
    }
}
