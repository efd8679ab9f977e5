/*
 * Builds and sends client requests to the game server for transport, tasks, activity and ranking
 * queries, reward claims, VIP, shop, inventory expansion and related actions. Almost every method
 * follows one path: return when Global.Data.PlayGame is false, join the role ID and the call's
 * arguments with ':' through TMTools.GetStringWithSplitStr, wrap the string in a packet from
 * tcpClient.OutPacketPool with a command ID, and send it. Several methods send through
 * GameUIFrameLogic.SendMessage instead of tcpClient. The two map-entering methods hand their send
 * to ChuanSongMapLogic.StartChuanSong and send directly only when it returns false. No method
 * waits for or reads a reply, and the role ID comes from CurrentSession, Global.Data.roleData or a
 * parameter depending on the method.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network.Protocol;
using Server.Tools;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine.Network
{
    public partial class TCPGame:InterfaceNet
    {
        /// <summary>
        /// 求送
        /// </summary>
        public void SpriteTaskTransport(int mapCode, int toPosX, int toPosY, int useChuanSongJuan = 0)
        {
            // The PlayGame flag gates the request. When it is false the method returns silently,
            // so the caller gets no signal that nothing was sent; the methods below repeat this
            // guard.
            if (!Global.Data.PlayGame)
                return;
            // A true result from OnPreChangeMap for the target map cancels the request before any
            // payload is built or any packet is sent.
            if (PlayZone.OnPreChangeMap(mapCode, 10))
            {
                return;
            }
            string strcmd = string.Empty;
            // Payload fields are role ID, map code, X, Y and useChuanSongJuan, in that order. For
            // role 1001 moving to map 2 at (30, 40) with the default flag, the string is
            // 1001:2:30:40:0.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, mapCode, toPosX, toPosY, useChuanSongJuan);
            // StartChuanSong receives the send as a callback plus the target map, and its bool
            // result says whether it took the request. The lambda captures strcmd, so whenever it
            // runs it sends the payload built above.
            bool isChuanSong = ChuanSongMapLogic.StartChuanSong(() =>
            {
                // OnRequestTransport is called immediately before the packet goes out, so the
                // scene is told about a transport only on a path that actually sends one.
                Global.Data.GameScene.OnRequestTransport();
                // A fresh packet is taken from the client's out-packet pool with the transport
                // command ID and handed to SendData.
                tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_TRANSPORT));
            }, mapCode);
            // When StartChuanSong declines, the same two steps as in the lambda run here directly.
            // The two copies must change together, or the callback path and the direct path would
            // send different requests.
            if (!isChuanSong)
            {
                Global.Data.GameScene.OnRequestTransport();
                tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_TRANSPORT));
            }
        }

        /// <summary>
        /// This task-based transport skips both OnPreChangeMap and StartChuanSong. It sends only
        /// the role ID and task ID under its own command, with no scene notification.
        /// </summary>
        public void SpriteTaskTransport2(int taskID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, taskID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_TRANSPORT_TASK));
        }

        public void SpriteLingLiGuanZhu(int  doWork)
        {
        }

        /// <summary>
        /// 通过DBID寄取对应的ID
        /// </summary>
        public void SpriteGetGoodsByDbID(int roleID, long goodsDbID)//索要物品
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // The role ID here is the caller's argument, not the session's. goodsDbID is a long
            // and follows it, giving a two-field payload such as 1001:500000123.
            strcmd = TMTools.GetStringWithSplitStr(":", roleID, goodsDbID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETTASKGOODS));
        }

        /// <summary>
        /// 立即完成任务
        /// </summary>
        public void SpriteQuickCompleteTaskByID(int roleID, int taskID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Same two-field layout as SpriteGetGoodsByDbID, with the task ID in the second slot
            // and the quick-complete command. The role ID again comes from the caller.
            strcmd = TMTools.GetStringWithSplitStr(":", roleID, taskID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUICKCOMPLETETASKBYID));
        }

        /// <summary>
        /// 查询充值钻石和绑定钻石
        /// </summary>
        public void SpriteQueryChongZhiMoney(int roleID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Only the role ID is sent, so the command ID alone tells the server which query this
            // is.
            strcmd = TMTools.GetStringWithSplitStr(":", roleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERYCHONGZHIMONEY));
        }

        /// <summary>
        /// 领取首充礼包
        /// </summary>
        public void SpriteGetFirstChongZhiDaLi(int roleID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // A single-field payload under the first-top-up gift command, using the caller's role
            // ID.
            strcmd = TMTools.GetStringWithSplitStr(":", roleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETFIRST_CHONGZHI_DALI));
        }

        /// <summary>
        /// 领取每日充值奖励
        /// 目前特指 - 每日循环礼包
        /// </summary>
        public void SpriteGetDayChongZhiDaLi(int roleID, int activityType, int btnIndex)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Three fields in order: role, activityType, btnIndex. For role 1001, type 4 and index
            // 2 the payload is 1001:4:2.
            strcmd = TMTools.GetStringWithSplitStr(":", roleID, activityType, btnIndex);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETDAY_CHONGZHI_DALI));
        }

        /// <summary>
        /// 查询投入的返利奖励
        /// </summary>
        public void SpriteQueryInputFanLi()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // From here the role ID comes from CurrentSession rather than a parameter. This query
            // and the next five each send that ID alone and differ only in the command ID.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_INPUT_FANLI));
        }

        /// <summary>
        /// 查询投入的送利奖励
        /// </summary>
        public void SpriteQueryInputSongLi()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_INPUT_SONGLI));
        }

        /// <summary>
        /// 查询单笔投入的王者奖励
        /// </summary>
        public void SpriteQueryInputKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_INPUT_KING));
        }

        /// <summary>
        /// 查询等级王榜
        /// </summary>
        public void SpriteQueryLevelKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Role-only query. The ranking it asks for is chosen entirely by the command ID.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_LEVEL_KING));
        }

        /// <summary>
        /// 查询装备王榜
        /// </summary>
        public void SpriteQueryEquipKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_EQUIP_KING));
        }

        /// <summary>
        /// 查询坐骑王者
        /// </summary>
        public void SpriteQueryHorseKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Role-only query, the last of the single-field ranking requests that share this
            // shape.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_HORSE_KING));
        }

        /// <summary>
        /// 查询最近15条该活动中获奖玩家信息
        /// </summary>
        public void SpriteQueryAwardHistory(int activityType)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // activityType goes as the second field, so one history command serves every activity
            // type.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, activityType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_KING_HISTORY));
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        public void SpriteFetchActivityAward(int activityType, int extTag = 0)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // extTag defaults to 0, so the payload always has three fields. Activity type 7 with
            // no tag gives 1001:7:0 for role 1001.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, activityType, extTag);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_FETCH_ACTIVITY_AWARD));
        }

        /// <summary>
        /// 得到新区开服时间
        /// </summary>
        public void QueryNewZoneTime()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Role-only request under the new-zone time command.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_TIME));
        }

        /// <summary>
        /// 查询每日首充的信息
        /// </summary>
        public void SpriteQueryMeiRiShouChong()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // The second field is a fixed ChongZhiDaLiMeiRi member cast to int. The new-zone
            // queries below share only two commands, so this type value is the only field that
            // tells apart requests sent under the same command.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)ChongZhiDaLiMeiRi.Meiri_ShouCong);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_KING_HISTORY));
        }

        /// <summary>
        /// 查询新区冲级王榜
        /// </summary>
        public void SpriteQueryNewZoneLevelKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)ChongZhiDaLiMeiRi.NewZoneLevel);
            // This query, the boss query and the ShaChang query use CMD_SPR_NEWZONE_KING_RANK. The
            // other new-zone queries use CMD_SPR_NEWZONE_KING_HISTORY, so a new query needs both a
            // type value and a matching command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_KING_RANK));
        }

        /// <summary>
        /// 查询新区战队王榜
        /// </summary>
        public void SpriteQueryNewZoneBossKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)ChongZhiDaLiMeiRi.NewZoneBoss);
            // Same rank command as the level query. Only the NewZoneBoss type value differs.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_KING_RANK));
        }

        /// <summary>
        /// 查询新区返利王榜
        /// </summary>
        public void SpriteQueryNewZoneFanLiKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)ChongZhiDaLiMeiRi.NewZoneFanli);
            // History command with the NewZoneFanli type. The layout is the same as the daily
            // first top-up query above.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_KING_HISTORY));
        }

        /// <summary>
        /// 查询新区战力王榜
        /// </summary>
        public void SpriteQueryNewZoneZhanLiKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Builds the same role:type layout by filling a "{0}:{1}" template through
            // StringUtil.substitute instead of the split helper. The result is still two
            // colon-separated fields.
            strcmd = StringUtil.substitute("{0}:{1}", CurrentSession.RoleID, (int)ChongZhiDaLiMeiRi.NewZoneZhanLi);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_KING_HISTORY));
        }

        /// <summary>
        /// 领取新区活动奖励
        /// </summary>
        public void SpriteFetchNewZoneActivityAward(int activityType, int extTag = 0)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Same three-field payload as SpriteFetchActivityAward, with extTag defaulting to 0.
            // The two methods differ only in the command ID.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, activityType, extTag);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_FETCH_ACTIVITYAWARD));
        }

        /// <summary>
        /// 查询新区充值王榜
        /// </summary>
        public void SpriteQueryNewZoneChongZhiKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)ChongZhiDaLiMeiRi.NewZoneChongZhi);
            // History command with the NewZoneChongZhi type value.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_KING_HISTORY));
        }

        /// <summary>
        /// 查询新区消费王榜
        /// </summary>
        public void SpriteQueryNewZoneXiaoFeiKing()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)ChongZhiDaLiMeiRi.NewZoneXiaoFei);
            // History command with the NewZoneXiaoFei type value.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_KING_HISTORY));
        }

        /// <summary>
        /// 查询新区--沙巴克战豪王榜
        /// </summary>
        public void SpriteQueryShaChangZhengBa()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)ChongZhiDaLiMeiRi.NewZoneShaChang);
            // Rank command with the NewZoneShaChang type value, matching the level and boss
            // queries.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_KING_RANK));
        }

        /// <summary>
        /// 查询新区--献祭BOSS王榜
        /// </summary>
        public void SpriteQueryBossGongcheng()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)ChongZhiDaLiMeiRi.NewZoneBossOpen);
            // History command with the NewZoneBossOpen type value.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWZONE_KING_HISTORY));
        }

        /// <summary>
        /// 通知服务器准备查询完成MaxLevel_XXXX的 各个标记位置 
        /// 4个1组 XXXX需要一组、XXXX、XXXX XXXX XXXX等等
        /// </summary>
        public void SpriteQueryUpLevelGiftFlagList()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // This group reads the role ID from Global.Data.roleData and sends through
            // GameUIFrameLogic.SendMessage. That call takes the command enum and the string
            // directly instead of a packet built here.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERYUPLEVELGIFTINFO, strcmd);
        }

        /// <summary>
        /// 领取对应XXXX的相应奖励
        /// </summary>
        /// <param name="ID"></param>
        public void SpriteGetUpLevelGiftFlagList(int ID)
        {
            // The claim shows a network-waiting indicator first. The query overloads in this group
            // do not.
            GameFramework.Logic.Super.ShowNetWaiting();
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Payload is the role ID then the gift ID, for example 1001:3 when claiming gift 3.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, ID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GETUPLEVELGIFTAWARD, strcmd);
        }


        /// <summary>
        /// 通知服务器准备查询完成战力礼的信息 
        /// </summary>
        public void SpriteGetUpZhanLiGiftFlagList()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            // This parameterless overload only queries. It has no ID and no waiting indicator, and
            // it uses the combat-gift query command.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_COMBAT_GIFT, strcmd);
        }

        /// <summary>
        /// 领取对应BUY_ZHANLI_ID_XXXX的相应奖励
        /// </summary>
        /// <param name="ID"></param>
        public void SpriteGetUpZhanLiGiftFlagList(int ID)
        {
            GameFramework.Logic.Super.ShowNetWaiting();
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, ID);
            // The int overload claims one gift by ID and uses the same two-field layout as
            // SpriteGetUpLevelGiftFlagList(int).
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_COMBAT_GIFT, strcmd);
        }

        /// <summary>
        /// 领取每日VIP奖励
        /// </summary>
        /// <param name="priority"></param>
        public void SpriteFetchVipDailyAward(int priority)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // priority is forwarded as the second field without any check.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, priority);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_FETCH_VIP_DAILY_AWARD));
        }

        public void OutZhanMengLingDi()
        {
            if (!Global.Data.PlayGame)
                return;
            // Leaving sends only the role ID as text, straight through SendMessage, with no
            // transport step like the one entering uses.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
        }

        public void EnterZhanMengLingDi(string strCmd = "")
        {
            if (!Global.Data.PlayGame)
                return;
            
            // Null and empty both fall back to the role ID, so a caller can pass a custom payload
            // or leave it out.
            if (string.IsNullOrEmpty(strCmd))
            {
                strCmd = Global.Data.roleData.RoleID.ToString();
            }

            // The destination map code is looked up from SceneUIClasses.ZhanMengLingDi and given
            // to StartChuanSong, which receives the enter message as a callback, as in
            // SpriteTaskTransport.
            bool isChuanSong = ChuanSongMapLogic.StartChuanSong(() =>
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_ENTERHOME, strCmd);
            }, Global.GetMapCodeByUIClass(SceneUIClasses.ZhanMengLingDi));
            // If StartChuanSong does not take the request, the same message is sent immediately.
            // Unlike SpriteTaskTransport, neither path calls OnRequestTransport.
            if (!isChuanSong)
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_ENTERHOME, strCmd);
            }
        }
        /// <summary>
        /// 查询VIP礼包
        /// 状态 为true表示已经领取过了 未开通VIP也显示已经领取过
        /// </summary>
        public void SpriteQueryVipDailyDataList()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            // Role-only query for the daily VIP data.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_VIP_DAILY));
        }

        /// <summary>
        /// 获取VIP信息
        /// 收到包之后检测Session的
        /// CurrentVIP:动态变量 达到某个等级得目标VIP 结果 给予一次VIP 弹出动画框 名称的大小 弹出、隐藏动作：大小
        /// VIP = CurrentVIP + max(VIP_base_level - 该角色的基础等级)
        /// </summary>
        public void SpriteGetVipInfo()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            // Role-only request; the VIP values are not computed here and come back with the
            // reply.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GET_VIP_INFO));
        }

        /// <summary>
        /// 活动传送
        /// </summary>
        public void SpriteActivityTransport(int type)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // type picks the activity destination. No OnPreChangeMap or StartChuanSong step runs
            // before this transport request.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, type);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ACTIVITY_TRANSPORT));
        }

        /// <summary>
        /// 使用钻石扩充背包格子
        /// </summary>
        /// <param name="addGridNum"></param>
        public void SpriteExtGridByYuanBao(double addGridNum, int type, int maxUseZuanShi)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // addGridNum is a double and goes through the split helper unchanged, so its text form
            // depends on how that helper formats doubles. type and maxUseZuanShi follow it.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, addGridNum, type, maxUseZuanShi);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_EXT_GRID));
        }

        /// <summary>
        /// 直接扣钱
        /// 用于各种活动 直接扣钱之后 产生动作的 比如开宝箱 召唤BOSS
        /// 意图为 2001 所有的活动都要一个Type 查看表中备注
        /// </summary>
        public void SpriteRequstSubMoney(int subType, int params1)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // subType and params1 are forwarded unchanged after the role ID, for example
            // 1001:2001:5. This method does no local check of the amount or type.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, subType, params1);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_SUB_MONEY));
        }

        /// <summary>
        /// 使用钻石扩充背包格子
        /// </summary>
        /// <param name="addGridNum"></param>
        /// <param name="type"></param>
        /// <param name="maxUseZuanShi"></param>
        public void SpriteExtBagNumByYuanBao(double addGridNum, int type, int maxUseZuanShi)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Same four fields as SpriteExtGridByYuanBao. Only the command ID differs:
            // CMD_SPR_EXT_BAG instead of CMD_SPR_EXT_GRID.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, addGridNum, type, maxUseZuanShi);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_EXT_BAG));
        }

        /// <summary>
        /// 领取成就礼包
        /// </summary>
        /// <param name="chengJiuID"></param>
        public void SpriteFetchChengJiuAward(int chengJiuID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // chengJiuID follows the role ID as the second field.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, chengJiuID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_FETCH_CHENGJIU_AWARD));
        }

        /// <summary>
        /// 查询成就数据 返回包640 角色原有成就的数据
        /// </summary>
        public void SpriteQueryChengJiuData()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            // Role-only query under the achievement-data command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERY_CHENGJIU_DATA));
        }

        /// <summary>
        /// 徽章兑换
        /// </summary>
        public void SpriteHuiZhangExchange(long goodsDbID)
        {
        }

        /// <summary>
        /// 血脉兑换
        /// </summary>
        public void SpriteHunqiExchange(long goodsDbID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Reads the role ID from Global.Data.roleData rather than CurrentSession, followed by
            // the item's database ID as a long.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, goodsDbID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_HUNQI_EXCHANGE));
        }

        /// <summary>
        /// 查询贵妃是否可领
        /// </summary>
        public void SpriteFetchVipOnceAward()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            // Role-only request under the VIP gifts command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_FETCH_VIP_GIFTS));
        }

        /// <summary>
        /// 采集
        /// </summary>
        public void SpriteCaiJi(int caiJiRoleID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // caiJiRoleID is sent after the player's own role ID as the second field.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, caiJiRoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_PLOT_CAIJI));
        }

        /// <summary>
        /// 请求执行情节的开始或结束Lua脚本
        /// </summary>
        /// <param name="taskPlotID">情节ID</param>
        /// <param name="startOrEnd">0表示执行开始Lua，1表示执行结束Lua</param>
        public void SpriteRunTaskPlotLua(int taskPlotID, int startOrEnd)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // startOrEnd is passed through with no range check, so any value other than the
            // documented 0 or 1 reaches the server unchanged.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, taskPlotID, startOrEnd);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_RUNTASK_PLOT_LUA));
        }

        /// <summary>
        /// 请求切换AI
        /// </summary>
        /// <param name="aiType">战斗标识[0:战斗模式,1:跟随模式,2:护卫模式]</param>
        public void SpriteChangePetAiType(int petMonsterRoleID, int aiType)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Field order is player role ID, pet role ID, then aiType. aiType is not checked
            // against the three documented modes.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, petMonsterRoleID, aiType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_CALL_PET_AITYPE));
        }

        /// <summary>
        /// 向特定NPC传递坐标
        /// </summary>
        public void SpriteTransferSomething(int taskID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, taskID);
            // The task ID follows the role ID under the NPC position command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_TRANSFER_NPC_POS));
        }

        /// <summary>
        /// 请求商城数据
        /// </summary>
        public void SpriteFetchMallData(int dataType = 0)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // dataType defaults to 0, so a call with no argument sends role:0, for example 1001:0.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, dataType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GET_MALL_DATA));
        }

        /// <summary>
        /// 请求福利数据
        /// </summary>
        public void SpriteFetchActivtData(int dataType = 0)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Same shape as the mall request, with dataType defaulting to 0, but under the
            // activity-data command.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, dataType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GET_ACTIVITY_DATA));
        }

        /// <summary>
        /// 请求限量抢购
        /// </summary>
        /// <param name="goodsNum"></param>
        /// <param name="goodsID"></param>
        public void SpriteMallQiangGouBuy(int qiangGouID, int goodsNum, int goodsID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // A constant false sits between goodsNum and goodsID, so the payload has five fields
            // in total. Its text form comes from the split helper.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, qiangGouID, goodsNum, false, goodsID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_MALL_QIANGGOU_BUY));

        }

        /// <summary>
        /// 领取钻皇由于合服给的每周礼包
        /// </summary>
        public void SpriteFetchZuanHuangWeekAward(int justcheck = 0)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // justcheck defaults to 0 and is sent as the second field.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, justcheck);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ZHUANHUANG_GIFT));

        }

        /// <summary>
        /// 设置活动开启参数
        /// </summary>
        public void SpriteSetSystemOpenParams(int activateIndex)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // activateIndex is forwarded as the second field without validation.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, activateIndex);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_SET_ACTIVITY_OPEN));
        }

        /// <summary>
        /// 使用自动传送副本
        /// </summary>
        public void SpriteEnterTaskFuBen(int taskID)
        {
            if (!Global.Data.PlayGame)
                return;
            // The task config decides the route. A task whose TargetType1 is 1, whose target
            // monster is on a non-normal map, and whose map code resolves to a non-zero fuBen ID
            // enters through SpriteEnterFuBen. Every other case, including a missing task config,
            // falls through to the task-instance command below.
            TaskVO tasVO = ConfigVO<TaskVO>.Instance.GetData(taskID);

            if (tasVO != null && tasVO.TargetType1 == 1)//杀怪任务
            {
                MonsterVO target = ConfigVO<MonsterVO>.Instance.GetData(tasVO.TargetNPC1);
                // The map is looked up from the monster config's MapCode. A missing map entry
                // skips the instance route.
                SettingMapVO map = ConfigVO<SettingMapVO>.Instance.GetData(target.MapCode);
                if (map != null)
                {
                    int mapType = map.MapType;
                    // A monster on a MapTypes_Normal map falls through to the task command. A
                    // monster on any other map type goes on to the fuBen lookup.
                    if (mapType != (int)MapTypes.MapTypes_Normal)
                    {
                        int fuBenID = FuBenVO.GetFuBenIdByMapCode(target.MapCode);
                        // A fuBen ID of 0 means no instance matched the map code, so the task
                        // command is sent instead.
                        if (fuBenID != 0)
                        {
                            SpriteEnterFuBen(fuBenID, true);
                            // Returning here stops the task-instance command below from also being
                            // sent after SpriteEnterFuBen.
                            return;
                        }
                    }
                }
            }

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, taskID);
            // Fallback path: role ID and task ID under the task-instance command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_TASK_FUBEN_ENTER));
        }

        /// <summary>
        /// 领取任务奖励
        /// </summary>
        /// <param name="taskID"></param>
        public void SpriteGetTaskAwards(int taskID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, taskID);
            // The task ID follows the role ID under the task award command.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_TASK_AWARD));
        }

        /// <summary>
        /// 领取剧情任务，判断邮件是否有未收取物
        /// </summary>
        public void SpriteNotifyGetGoodsPack()
        {
            if (!Global.Data.PlayGame)
                return;

            // The sound plays as soon as the request is made, before any reply arrives and
            // whatever the reply turns out to be.
            TMTools.PlaySoundAudio((int)SoundEnum.SOUND_CHOUJIANG);

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETMAILGOODSBYTASK));
        }

        public void SpriteZaJinDan(int times)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // times is sent as the second field unchanged.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, times);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ZAJINDAN));
        }

        /// <summary>
        /// 查询砸金蛋历史记录
        /// </summary>
        /// <param name="allHisotry">true,查询全服历史记录;false，查询个人</param>
        public void SpriteQueryZaJinDanHistoryList(bool allHisotry = true)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // For the full history the second field is -1. For personal history the role ID is
            // repeated. Role 1001 therefore sends 1001:-1 for everyone's history and 1001:1001 for
            // its own.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, !allHisotry ? CurrentSession.RoleID : -1);
            int cmdID = (int)TCPGameServerCmds.CMD_SPR_QUERY_ZAJINDAN_HISTORY_ALL;
            // The command is chosen to match the second field, ALL for -1 and SELF for the
            // repeated role ID, so the two must change together.
            if (!allHisotry)
            {
                cmdID = (int)TCPGameServerCmds.CMD_SPR_QUERY_ZAJINDAN_HISTORY_SELF;
            }
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, cmdID));
        }

        /// <summary>
        /// 领取60级后续奖励
        /// </summary>
        public void SpriteGetTo60Award(int awardID)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // awardID follows the role ID as the second field.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, awardID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GET_LEVEL60_AWARD));
        }

        /// <summary>
        /// 开服活动--在线奖励，同步状态
        /// </summary>
        public void SpriteGetKaiFuOnline()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Sends the role ID and the zone ID taken from CurrentSession.roleData, for example
            // 1001:12 for zone 12.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, CurrentSession.roleData.ZoneID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GET_KAIFU_ONLINE));
        }

    }
}
