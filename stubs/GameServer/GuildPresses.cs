// Stand-in for the game's servers: three presses of the guild's windows (the guilds as Social.cs keeps them).
// - A donation chest (CMD_SPR_BANGHUI_GET_JUAN_XIAN_AWARD roleID:boxID, the donation tab's boxes): Config/
//   ZhanMengZiJin.xml's row opens once the guild's fund of the day reaches its NeedZiJin, once a day for each member;
//   its GoodsID goods go to the bag. Answers retCode:boxID (0 done; BangHuiErrorCodes' -1021 in no guild, -998 no
//   such row, -801 the day's fund short, -802 opened already, -803 no room in the bag), then the donation record
//   again (its opened chests in GetJuanXianAwardList).
// - The dividend switch (CMD_SPR_ZHANMENG_UPDATE_FENHONG_STATUS roleID:status, the guild house's, for its leader or a
//   vice leader): the guild's ShareStatus (0 paid, 1 paused) is kept, as the guild's details give it, and answered
//   status; refused (another post, no guild) it is logged and not answered, as the client reads no code.
// - The guild search (CMD_SPR_SEARCH_BANGHUI_LIST roleID:text, a role in no guild): the zone's guilds whose names hold
//   the text (any case), answered as the guild list (BangHuiListData under CMD_SPR_GETBANGHUILIST), where the list
//   takes it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GuildPresses : ICommandArea
    {
        private const int NotInFaction = (int)BangHuiErrorCodes.BangHuiErrorEnum.NotInFaction;
        private const int ConfigError = (int)BangHuiErrorCodes.BangHuiErrorEnum.ConfigError;
        private const int JuanXianValueNotEnough = (int)BangHuiErrorCodes.BangHuiErrorEnum.JuanXianValueNotEnough;
        private const int AlreadyGetJuanXianAward = (int)BangHuiErrorCodes.BangHuiErrorEnum.AlreadyGetJuanXianAward;
        private const int BagNotEnough = (int)BangHuiErrorCodes.BangHuiErrorEnum.BagNotEnough;

        // The posts that turn the dividend switch (FightTeamHouseEventLogic.InitFenHongState): leader, vice leader.
        private const int ZhiWuLeader = (int)E_BangHuiZhiWu.BHZW_BANGZHU;
        private const int ZhiWuViceLeader = (int)E_BangHuiZhiWu.BHZW_FUBANGZHU;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_BANGHUI_GET_JUAN_XIAN_AWARD, OpenChest);
            table.Add(TCPGameServerCmds.CMD_SPR_ZHANMENG_UPDATE_FENHONG_STATUS, DividendSwitch);
            table.Add(TCPGameServerCmds.CMD_SPR_SEARCH_BANGHUI_LIST, Search);
        }

        /// <summary>
        /// roleID:boxID. The chest of the day's fund, its goods to the bag; retCode:boxID, then the record again.
        /// </summary>
        private static void OpenChest(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            GameServers server = connection.Server;
            int box = request.IntField(1);
            XElement row = ConfigRows.Row("Config/ZhanMengZiJin.xml", "ZhanMengZiJin", box);
            List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(row, "GoodsID"));
            List<Store.Goods> added = new List<Store.Goods>();
            BangHuiQueryJuanXianData record = null;
            int code = server.Store.ChangeSocial(world =>
            {
                BangHuiQueryJuanXianData before = GuildArea.Record(world, role);
                if (before == null)
                {
                    return NotInFaction;
                }
                if (row == null)
                {
                    return ConfigError;
                }
                if (before.BangHuiTodayTotalJuanXian < ConfigRows.Int(row, "NeedZiJin"))
                {
                    return JuanXianValueNotEnough;
                }
                if (role.Social.DonationAwards.Contains(box))
                {
                    return AlreadyGetJuanXianAward;
                }
                if (!Award.HasRoom(role, goods.Count))
                {
                    return BagNotEnough;
                }
                added = Award.Give(server.Store, role, goods);
                role.Social.DonationAwards.Add(box);
                record = GuildArea.Record(world, role);
                return 0;
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_BANGHUI_GET_JUAN_XIAN_AWARD, string.Join(":", code, box));
            if (record != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_BANGHUI_QUERY_JUAN_XIAN, record);
            }
        }

        /// <summary>
        /// roleID:status. The leader or a vice leader turns the guild's dividend switch; answers status.
        /// </summary>
        private static void DividendSwitch(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int status = request.IntField(1) == 0 ? 0 : 1;
            bool turned = connection.Server.Store.ChangeSocial(world =>
            {
                Guild guild = world.Guilds.FirstOrDefault(g => g.ID == role.Social.GuildID && g.Members.Contains(role.RoleID));
                if (guild == null || (role.Social.ZhiWu != ZhiWuLeader && role.Social.ZhiWu != ZhiWuViceLeader))
                {
                    return false;
                }
                guild.ShareStatus = status;
                return true;
            });
            if (!turned)
            {
                connection.Server.Log("{0} -> {1}: role {2} leads no guild, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_ZHANMENG_UPDATE_FENHONG_STATUS, status.ToString());
        }

        /// <summary>
        /// roleID:text. Answers the zone's guilds whose names hold the text as the guild list.
        /// </summary>
        private static void Search(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Store store = connection.Server.Store;
            string text = request.Field(1).Trim();
            BangHuiListData data = new BangHuiListData { AppliedBHList = new List<int>(), BangHuiItemDataList = new List<BangHuiItemData>() };
            store.ChangeSocial(world =>
            {
                foreach (Guild guild in world.Guilds.Where(g => text.Length > 0 && g.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    Store.Role leader = store.Find(guild.LeaderID);
                    if (leader != null && leader.ZoneID == role.ZoneID)
                    {
                        data.BangHuiItemDataList.Add(GuildArea.ItemOf(guild, leader));
                    }
                }
                return data;
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GETBANGHUILIST, data);
        }
    }
}
