/*
 * Turns festival, merged-server, sign-in, reward and other player requests into colon-separated
 * text commands and sends them to the server by one of two routes. Most methods build the payload
 * from the current session's role ID plus any arguments. They wrap it with
 * TCPOutPacket.MakeTCPOutPacket, using the client's packet pool, and pass it to
 * tcpClient.SendData. The others hand the TCPGameServerCmds value and the text to the
 * GameUIFrameLogic singleton's SendMessage. Most methods first return silently unless
 * Global.Data.PlayGame is set, so calls made outside play send nothing. No method here waits for
 * or reads a reply.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine.Network
{
 /// <summary>
    /// 京城TCP通信类,此类封装了底层通信细节,用户只管像调用函数一样调用即可
    /// </summary>
    public partial class TCPGame : InterfaceNet
    {
        /// <summary>
        /// 从服务器端精灵替换界面获取节日版本新的分页显示
        /// </summary>
        public void SpriteGetJieriXmlData()
        {
            // When Global.Data.PlayGame is false the method returns before any packet is built,
            // with no error or callback, so the caller cannot tell the request was skipped; the
            // methods below repeat this guard.
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // The payload is only the session's role ID as decimal text, so role 1001 sends
            // "1001".
            strcmd = string.Format("{0}", CurrentSession.RoleID);
            // MakeTCPOutPacket builds the outgoing packet from tcpClient.OutPacketPool and tags
            // the text with the command enum cast to int; SendData then hands it to the
            // connection, and every tcpClient-based method below follows this pattern.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_SHOW_NEW_JIERI_DATA));
        }

        /// <summary>
        /// 节日每日礼包数据查询
        /// </summary>
        public void SpriteQueryJieriDaLiBao()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Same single-field payload as the other festival queries; only the command number
            // tells the server which festival panel is wanted.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_DALIBAO));
        }

        /// <summary>
        /// 根据服务器精灵的命令来获取节日累计消费的数据
        /// </summary>
        public void SpriteQueryLeijiXF()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_LEIJIXIAOFEI));
        }

        /// <summary>
        /// 查询节日赠送排名活动的王者的姓名和鲜花数2013-3-5(3月5号到10号活动)
        /// </summary>
        public void GetJieriZengsongKingInfoCmd()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // The gift-ranking and gift-receiving king queries differ only in command number, so
            // their replies can only be told apart by the command they come back on.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_ZENGSONGKING));
        }

        /// <summary>
        /// 查询节日收礼排名活动的王者的姓名和积分数2013-3-5(3月5号到10号活动)
        /// </summary>
        public void GetJieriShouliKingInfoCmd()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_SHOULIKING));
        }

        /// <summary>
        /// 查询平台专项排行榜排名活动的王者的姓名和消费数2013-4-8
        /// </summary>
        public void GetJieriPingTaiKingCmd()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPRITE_PINGTAIKING));
        }


        /// <summary>
        /// 根据服务器精灵的命令来获取节日累计登陆的数据
        /// </summary>
        public void SpriteQueryJieriDengLu()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Payload is the role ID alone, like the other festival queries.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_LEIJIDENGLU));//463
        }

        /// <summary>
        /// 根据服务器精灵的命令来获取节日免费VIP的信息
        /// </summary>
        public void SpriteQueryJieriVIP()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_MIANFEI_VIP));
        }

        /// <summary>
        /// 根据服务器精灵的命令来获取节日累计充值赠送的信息
        /// </summary>
        public void SpriteQueryJieriCZSong()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_CZ_ZENGSONG));
        }

        /// <summary>
        /// 根据服务器精灵的命令来获取节日累计充值的数据
        /// </summary>
        public void SpriteQueryLeijiCZ()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_LEIJICHONGZHI));
        }

        /// <summary>
        /// 根据服务器精灵的命令来获取节日活动的等级限制卡
        /// </summary>
        /// <param name="activityType">活动类型</param>
        public void SpriteQueryZiKa(int activityType = 1)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // This value replaces the plain role-ID string built just above and adds the activity
            // type after a colon; with the default argument and role 1001 it is "1001:1".
            strcmd = string.Format("{0}:{1}", CurrentSession.RoleID, activityType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_ZIKA));
        }

        /// <summary>
        /// 根据服务器精灵的命令来获取节日消费拍卖的数据
        /// </summary>
        public void SpriteQueryJieriXiaoFeiKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_XIAOFEIKING));
        }

        /// <summary>
        /// 根据服务器精灵的命令来获取节日充值排名的数据
        /// </summary>
        public void SpriteQueryJieriCZKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_CZKING));
        }

        /// <summary>
        /// 获取节日boss信息
        /// </summary>
        public void QueryJieRiBossInfo()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // A query with no arguments beyond the role, so it can be sent repeatedly without
            // changing server-side state from this side.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_QUERY_BOSS_INFO));
        }

        /// <summary>
        /// 节日赠送命令
        /// </summary>
        /// <param name="roleName"></param>
        /// <param name="goodID"></param>
        /// <param name="goodcnt"></param>
        public void SendJieriZengsongCmd(string roleName, int goodID, int goodcnt)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Fields are role ID, recipient name, goods ID and count in that order, e.g. role 1001
            // sending 3 of goods 5002 to "Name" gives "1001:Name:5002:3"; roleName goes in
            // verbatim, so a colon inside it would shift the fields after it.
            strcmd = string.Format("{0}:{1}:{2}:{3}", CurrentSession.RoleID, roleName, goodID, goodcnt);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_SENDGIFT));
        }

        /// <summary>
        /// 领取节日赠送的鲜花(接收的累计数)
        /// </summary>
        public void GetJieriZengsongRewardCmd(int index)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // The index travels as the second field, so role 1001 claiming index 2 sends "1001:2".
            strcmd = string.Format("{0}:{1}", CurrentSession.RoleID, index);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_GETGIFT));
        }

        /// <summary>
        /// 请求现在可领取奖的次数
        /// </summary>
        public void GetJieriZengsongInfoCmd()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Asks how many claims are currently available; the claim itself is made with
            // GetJieriZengsongRewardCmd above.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_ZENGSONG_INFO));
        }

        /// <summary>
        /// 领取节日赠送排名活动的奖励2013-3-5(3月5号到10号活动)
        /// </summary>
        public void GetJieriZengsongKingRewardCmd(int index)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Same two-field shape as the gift claim above, role then index, but with the
            // gift-ranking reward command.
            strcmd = string.Format("{0}:{1}", CurrentSession.RoleID, index);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_GETZENGSONGKINGREWARD));
        }

        /// <summary>
        /// 领取节日收礼排名活动的奖励2013-3-5(3月5号到10号活动)
        /// </summary>
        public void GetJieriShouliKingRewardCmd(int index)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Mirror of the gift-ranking claim for the gift-receiving ranking; only the command
            // number differs.
            strcmd = string.Format("{0}:{1}", CurrentSession.RoleID, index);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_JIERI_GETSHOULIKINGREWARD));
        }


        /*-------------显示合服活动界面数据---------------*/

        /// <summary>
        /// 根据服务器精灵的命令来获取合服每日礼包的信息
        /// </summary>
        public void SpriteQueryHeFuDaLiBao()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Merged-server counterpart of the festival daily gift query, with the same role-only
            // payload.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_HEFU_DALIBAO));
        }


        /*------------------请求精灵相关协议------------------------*/

        /// <summary>
        /// 通知服务器端请求数据
        /// </summary>
        public void QueryHeFuBusinessmanStoreData()
        {
            if (!Global.Data.PlayGame)
                return;
            // Called after the PlayGame guard, so the waiting indicator is shown only when a
            // request is actually sent.
            Super.ShowNetWaiting(null, false);
            // The role ID comes from Global.Data.RoleID rather than CurrentSession, and the
            // message goes through GameUIFrameLogic's SendMessage instead of tcpClient.
            string strcmd = string.Format("{0}", Global.Data.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MERGESERVER_BUSINESSMAN_QUERY_ITEMS, strcmd);
        }

        /// <summary>
        /// 请求购买
        /// </summary>
        /// <param name="mallid">0,1商城道具，其它表示商神表商店ID</param>
        /// <param name="goodsid">物品ID</param>
        /// <param name="times">购买次数</param>
        public void BuyeFuBusinessmanStoreData(int mallid, int goodsid, int times)
        {
            if (!Global.Data.PlayGame)
                return;
            // The payload carries no role ID: it is mall ID, goods ID and purchase count, so
            // mallid 0, goodsid 3001, times 5 gives "0:3001:5"; per the parameter notes, 0 and 1
            // select mall items and other values name a store.
            string strcmd = string.Format("{0}:{1}:{2}", mallid, goodsid, times);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MERGESERVER_BUSINESSMAN_BUY_ITEM, strcmd);
        }


        /// <summary>
        /// 请求转换职业
        /// </summary>
        /// <param name="occupation">职业</param>
        /// <param name="bias"></param>
        public void OccupationChange(int occupation, int bias = 1)
        {
            if (!Global.Data.PlayGame)
                return;
            // Occupation then bias, with no role ID; with the default bias, occupation 2 sends
            // "2:1".
            string strcmd = string.Format("{0}:{1}", occupation, bias);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CHANGE_OCC, strcmd);
        }


        /*---------------------------节日版充值好礼相关数据------------*/

        /// <summary>
        /// 请求累计充值好礼信息
        /// </summary>
        public void GetJieriChongzhiInfoCmd()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Query half of the cumulative top-up pair; GetJieriChongzhiRewardCmd below sends the
            // claim under a different command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_465_GET_LEIJICHONGZHI_AWARD));
        }

        /// <summary>
        /// 领取累计充值好礼
        /// </summary>
        public void GetJieriChongzhiRewardCmd(int awardId, int day)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // The claim payload is role, award ID and day, so award 7 on day 3 for role 1001 sends
            // "1001:7:3".
            strcmd = string.Format("{0}:{1}:{2}", CurrentSession.RoleID, awardId, day);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_465_LEIJICHONGZHI_AWARD));
        }

        /// <summary>
        /// 合服免费VIP
        /// </summary>
        public void SpriteQueryHeFuVIP()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // The merged-server queries from here to the new-server rebate all send only the role
            // ID and differ just by command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_HEFU_MIANFEI_VIP));
        }

        /// <summary>
        /// 合服充值赠送
        /// </summary>
        public void SpriteQueryHeFuCZSong()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_HEFU_CHONGZHI_ZENGSONG));
        }

        /// <summary>
        /// 合服充值送侠士等级限制卡
        /// </summary>
        public void SpriteQueryHeFuPKKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_HEFU_PK_KING));
        }

        /// <summary>
        /// 合服充值送名将令卡
        /// </summary>
        public void SpriteQueryWCKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_HEFU_CHONGZHI_WC));
        }

        /// <summary>
        /// 合服送返利卡
        /// </summary>
        public void SpriteQueryHeFuFanLi()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_HEFU_SONG_FANLIKA));
        }

        /// <summary>
        /// 新开服活动7天VIP返利
        /// </summary>
        public void SpriteQueryXinFanLi()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Same role-only payload as the merged-server queries above, sent under the new-server
            // VIP rebate command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_XINKAI_VIP_FANLI));
        }

        /// <summary>
        /// 通知精灵执行一键快速出售装备的命令
        /// </summary>
        /// <param name="oType"></param>
        /// <param name="goodsDbIds"></param>
        /// <param name="num"></param>
        public void SpriteOneKeyQuickSaleOut(int oType, string goodsDbIds, int num = 1)
        {
            if (!Global.Data.PlayGame)
                return;
            // The event is raised before the packet is built and sent, so it fires whether or not
            // the server later accepts the sale.
            Global.SendEvent("3100", Localization.Get("STR_HUISHOUMOTIECISHU2228"));

            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Role, type, the goodsDbIds string verbatim, then num, which defaults to 1; oType 2
            // with goodsDbIds "11" for role 1001 sends "1001:2:11:1", and any colon inside
            // goodsDbIds would become an extra field.
            strcmd = string.Format("{0}:{1}:{2}:{3}", CurrentSession.RoleID, oType, goodsDbIds, num);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ONKEY_QUICKSALEOUTEQUIP));
        }

        /// <summary>
        /// 通知精灵要执行一键激活战魂的命令
        /// </summary>
        public void SpriteActiveNextLevelZhanHun()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // The one-key activation commands for ZhanHun, RongYu and its buffer carry only the
            // role ID; the server decides what the next level is.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ONKEY_ACTIVE_NEXT_LEVEL_ZHANHUN));
        }

        /// <summary>
        /// 通知精灵执行一件激活熔玉的命令
        /// </summary>
        public void SpriteActiveNextLevelRongYu()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ONKEY_ACTIVE_NEXT_LEVEL_RONGYU));
        }

        /// <summary>
        /// 通知精灵执行一件激活熔玉buffer的命令
        /// </summary>
        public void SpriteActiveRongYuBuffer()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ONKEY_ACTIVE_RONGYU_BUFFER));
        }

        /// <summary>
        /// 通知精灵执行一键炼化洗练的命令
        /// </summary>
        public void SpriteLianLuJingLian(long id1, long id2, long id3, int luckyGoodsID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Five fields: role, the three 64-bit item IDs in argument order, then the lucky goods
            // ID, e.g. "1001:10:11:12:0".
            strcmd = string.Format("{0}:{1}:{2}:{3}:{4}", CurrentSession.RoleID, id1, id2, id3, luckyGoodsID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ONKEY_INLINE_JINGLIAN));
        }

        /// <summary>
        /// 通知精灵获取砸金蛋需要积分
        /// </summary>
        public void SpriteGetZaJinDanJiFen()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Role-only payload; the required points come back from the server.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GET_ZAJINDAN_JIFEN));
        }

        /// <summary>
        /// 通知精灵获取活动信息
        /// </summary>
        public void SpriteQueryActivityInfo()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Role-only query under the general activity-info command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETACTIVITYINFO));
        }

        /// <summary>
        /// 申请幸运抽奖
        /// </summary>
        public void SpriteXingYunChouJiang()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Each call sends one draw request with the role ID only; repeated calls send repeated
            // draws.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_XINGYUNCHOUJIANG));
        }

        /// <summary>
        /// 查询阅读翻牌信息
        /// </summary>
        public void SpriteQueryYueDuChouJiangInfo()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Reads the flip state only; SpriteExecuteYueDuChouJiang below performs the flip.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_YUEDU_CHOUJIANG_INFO));
        }

        /// <summary>
        /// 查询阅读翻牌历史记录
        /// </summary>
        public void SpriteQueryYueDuChouJiangHistory(bool allHisotry)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // When only the player's own history is wanted the second field repeats the role ID,
            // otherwise it is -1, so role 1001 sends "1001:1001" or "1001:-1".
            strcmd = string.Format("{0}:{1}", CurrentSession.RoleID, !allHisotry ? CurrentSession.RoleID : -1);
            // The command starts as the all-history query and is switched to the personal one
            // under the same false case that picks the role ID above, so the field and the command
            // always match.
            int cmdid = (int)TCPGameServerCmds.CMD_SPR_QUERY_YUEDU_CHOUJIANG_ALLHISTORY;
            if (!allHisotry)
            {
                cmdid = (int)TCPGameServerCmds.CMD_SPR_QUERY_YUEDU_CHOUJIANG_MEHISTORY;
            }
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, cmdid));
        }

        /// <summary>
        /// 请求阅读翻牌
        /// </summary>
        public void SpriteExecuteYueDuChouJiang()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Performs the flip queried by SpriteQueryYueDuChouJiangInfo; the payload is the role
            // ID alone.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_EXECUTE_YUEDUCHOUJIANG));
        }

        /// <summary>
        /// 请求转生
        /// </summary>
        public void SpriteExecuteZhuanSheng()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // The rebirth request carries no conditions from this side; only the role ID is sent.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_EXEC_ZHUANSHENG));
        }

        /// <summary>
        /// 请求转职
        /// </summary>
        public void SpriteExecuteZhuanZhi()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // The class-change request sends the role ID alone; the arguments of OccupationChange
            // above are not part of it.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ZHUANZHI));
        }

        /// <summary>
        /// 请求副本奖励翻牌
        /// </summary>
        public void SpriteExecuteFuBenJiangLiChouJiang(int count, params int[] indexes)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Each index is appended after a colon in array order, so indexes {3, 1} for role 1001
            // give "1001:3:1", and an empty params array leaves just "1001".
            for (int i = 0; i < indexes.Length; ++i)
            {
                int nIndex = indexes[i];
                strcmd += ":" + nIndex;
            }
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ZHUANZHI));
        }

        /// <summary>
        /// 请求副本奖励领取
        /// </summary>
        public void SpriteExecuteFuBenJiangLiLingQu()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Sends only the role ID as its payload.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ZHUANZHI));
        }


        /// <summary>
        /// 须要从精灵中获取使用中的物品的数据
        /// </summary>
        public void SpriteGetUsingGoodsDataList(int roleID, AskRoleSelect AskPart, bool bIsSelectRole = false)
        {
            // With bIsSelectRole true the PlayGame check is skipped and only ActiveDisconnect
            // blocks the request, so it can go out while PlayGame is false; otherwise the usual
            // PlayGame guard applies.
            if (bIsSelectRole)
            {
                if (this.ActiveDisconnect)
                    return;
            }
            else
            {
                if (!Global.Data.PlayGame)
                    return;
            }

            // The requested part is stored on the PlayZone singleton before the packet is sent,
            // when that singleton exists; without it the request still goes out but nothing is
            // recorded.
            if (null != PlayZone.GetInstance())
                PlayZone.GetInstance().RoleSelectDataEnum = AskPart;

            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // The payload uses the roleID argument, not the session's role, followed by AskPart as
            // an int, so role 2002 with a part whose value is 1 sends "2002:1".
            strcmd = string.Format("{0}:{1}", roleID, (int)AskPart);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETUSINGDATALIST));
        }

        #region 改为从跨服查询周边玩家信息

        /// <summary>
        /// 查询玩家信息详情
        /// </summary>
        public void SpriteOtherInfo(int roleId, int serverId, AskRoleSelect ask)
        {
            if (!Global.Data.PlayGame)
                return;
            // Records the requested part on PlayZone before sending, as
            // SpriteGetUsingGoodsDataList does, but here only after the PlayGame guard.
            if (null != PlayZone.GetInstance())
                PlayZone.GetInstance().RoleSelectDataEnum = ask;

            string strcmd = string.Format("{0}", roleId);
            // The order is role, ask part, then server ID, so role 2002, part 1 on server 5 sends
            // "2002:1:5".
            strcmd = string.Format("{0}:{1}:{2}", roleId, (int)ask, serverId);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_OTHER_INFO));
        }

        #endregion

        /// <summary>
        /// 请求每日在线领奖礼包数据
        /// </summary>
        public void SpriteQureyeEverydayOnlineAwardGiftInfo()
        {
            if (!Global.Data.PlayGame)
                return;
            // The role ID is read from Global.Data.roleData here, and the message goes through
            // GameUIFrameLogic rather than tcpClient.
            string strcmd = string.Format("{0}", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_UPDATEEVERYDAYONLINEAWARDGIFTINFO, strcmd);
        }

        /// <summary>
        /// Overload of the parameterless SpriteQureyeEverydaySeriesLoginInfo: this one sends the
        /// sign-up command with a day, while the other sends the sign-info query.
        /// </summary>
        public void SpriteQureyeEverydaySeriesLoginInfo(int day)
        {
            // ShowNetWaiting runs before the PlayGame guard, so it is called even when the guard
            // then returns without sending anything.
            Super.ShowNetWaiting(string.Empty, false);
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", Global.Data.roleData.RoleID);
            // The day is the second field, so role 1001 signing day 4 sends "1001:4".
            strcmd = string.Format("{0}:{1}", Global.Data.roleData.RoleID, day);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SIGN_UP, strcmd);
        }

        /// <summary>
        /// 每日在线领取礼包
        /// </summary>
        public void SpriteGetSeriesLoginAwardGiftCmd(int nTimes = 1)
        {
            Super.ShowNetWaiting(string.Empty, false);
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", Global.Data.roleData.RoleID);
            // The middle field is the fixed value 1 and nTimes comes last, so the default call for
            // role 1001 sends "1001:1:1".
            strcmd = string.Format("{0}:{1}:{2}", Global.Data.roleData.RoleID, 1, nTimes);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SIGN_RANDOM_AWARD, strcmd);
        }

        /// <summary>
        /// 请求每日连续登录数据
        /// </summary>
        public void SpriteQureyeEverydaySeriesLoginInfo()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", Global.Data.roleData.RoleID);
            // A read-only query with the role ID alone; the sign-up, random award and make-up
            // methods around it change state.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SIGN_INFO, strcmd);
        }

        /// <summary>
        /// 补签
        /// </summary>
        public void SendBuQian()
        {
            Super.ShowNetWaiting(string.Empty, false);
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", Global.Data.roleData.RoleID);
            // The make-up sign-in sends only the role ID; which day is made up is not chosen here.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SIGN_SUPPLEMENT, strcmd);
        }

        /// <summary>
        /// 每日在线领取礼包
        /// </summary>
        public void SpriteGetEveryDayOnLineAwardGiftCmd(int i)
        {
            // This method has no PlayGame guard, so it shows the waiting indicator and sends
            // whenever it is called.
            Super.ShowNetWaiting(string.Empty, false);
            string strcmd = string.Format("{0}", Global.Data.roleData.RoleID);
            // The argument i is sent as the second field, so role 1001 with i of 2 sends "1001:2".
            strcmd = string.Format("{0}:{1}", Global.Data.roleData.RoleID, i);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GETEVERYDAYONLINEAWARDGIFT, strcmd);
        }

        /// <summary>
        /// 领取月卡奖励
        /// </summary>
        public void SpriteGetMonthCardAwardCard()
        {
            Super.ShowNetWaiting(null, false);
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", Global.Data.roleData.RoleID);
            // The month-card and lifetime-card claims share this shape: waiting indicator first,
            // then the role ID through GameUIFrameLogic.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_YUEKA_AWARD, strcmd);
        }

        /// <summary>
        /// 请求世界boss击杀奖励
        /// </summary>
        public void SpriteGetBossKillValue()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", Global.Data.roleData.RoleID);
            // Unlike the card claims, this query shows no waiting indicator before sending.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERYWORLDBOSSINFO, strcmd);
        }

        /// <summary>
        /// 领取终生卡奖励
        /// </summary>
        public void SpriteGetZhongshengkaAwardCard()
        {
            Super.ShowNetWaiting(null, false);
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_ZHONGSHENKA_AWARD, strcmd);
        }

        /// <summary>
        /// 清除PK值
        /// </summary>
        public void SpriteClearPKValue(int pkVal)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // pkVal is sent as the second field without checks, so clearing 50 points for role
            // 1001 sends "1001:50".
            strcmd = string.Format("{0}:{1}", CurrentSession.RoleID, pkVal);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_CLEAR_PKVALUE));
        }


        /// <summary>
        /// 获取一键清除PK值可以免费清除的次数
        /// </summary>
        public void SpriteGetClearPKCount()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Only asks for the free-clear count; the clear itself goes through SpriteClearPKValue
            // above.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETFREECLEARPKVAL));
        }


        /*------------------请求精灵相关协议------------------------*/
        /// <summary>
        /// 更新拾取物品的标志
        /// </summary>
        public void SpriteUpdateGetThingFlagCmd(int flag)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // The flag is sent unchanged after the role ID, e.g. "1001:1"; any int value goes out
            // as given.
            strcmd = string.Format("{0}:{1}", CurrentSession.RoleID, flag);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_UPDATEGETTHINGFLAG));
        }

        /// <summary>
        /// 获取当前地图，周围出现的掉落物品
        /// </summary>
        public void SpriteGetAroundDropGoods()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Role-only query for drops around the player on the current map.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETAROUNDDROPGOODS));
        }

        /// <summary>
        /// 请求兑换魔晶或气符
        /// </summary>
        /// <param name="duhuanID">兑换选择，1是魔晶，2是气符</param>
        public void SpriteGetExchangeMoJingAndQiFuCmd(int duhuanID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Format("{0}", CurrentSession.RoleID);
            // Per the parameter note, 1 selects one exchange and 2 the other, but any int is sent
            // unchanged, so 3 for role 1001 still sends "1001:3".
            strcmd = string.Format("{0}:{1}", CurrentSession.RoleID, duhuanID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_EXCHANGE_MOJING_AND_QIFU));
        }
    }
}
