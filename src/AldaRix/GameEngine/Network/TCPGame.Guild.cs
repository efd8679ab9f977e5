/*
 * Sends the client's guild, ranking, mount, shop, equipment and luck-sharing requests to the game
 * server as TCP packets from this part of the partial TCPGame class. Each method with a body first
 * checks Global.Data.PlayGame and returns without sending anything when it is false, so calls made
 * outside active play are silently dropped. Payloads take one of two shapes. One is a text command
 * built by TMTools.GetStringWithSplitStr with ':' as the separator argument. The other is a byte
 * array from a protocol object's toBytes or from DataHelperEx.ObjectToBytes. Both are wrapped by
 * TCPOutPacket.MakeTCPOutPacket from tcpClient.OutPacketPool with a numeric command code, passed
 * to tcpClient.SendData, and no method here reads a reply.
 */
namespace AldaRix.GameEngine.Network {
	using System.Collections.Generic;
	using AldaRix.GameFramework.Logic;
	using AldaRix.GameEngine.Logic;
	using AldaRix.GameEngine.Network.Protocol;
	using Server.Data;

	public partial class TCPGame : InterfaceNet
    {
		#region Guide Process

		#region 精灵提示相关协议
		/// <summary>
		/// 查询怪物出生位置请求
		/// </summary>
		/// <param name="centerX">中心点X坐标</param>
		/// <param name="centerY">中心点Y坐标</param>
		/// <param name="radiusGridNum">半径格子数量，发最大值</param>
		public void SpriteFindMonsterPosition(int centerX, int centerY, int radiusGridNum)
		{
			// Outside active play the request is dropped with no error and no queueing. The same
			// guard opens the methods below, so a caller cannot tell a skipped send from a sent
			// one.
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			// This request is a binary protocol object rather than a colon string: RoleID, X, Y
			// and Num are set on SCFindMonster and serialized by toBytes.
			SCFindMonster SCFindMonsterData = new SCFindMonster();
			SCFindMonsterData.RoleID = CurrentSession.RoleID;
			SCFindMonsterData.X = centerX;
			SCFindMonsterData.Y = centerY;
			// Num carries the search radius in grid cells; per the parameter note, callers pass
			// the maximum value.
			SCFindMonsterData.Num = radiusGridNum;
            byte[] bytesData = SCFindMonsterData.toBytes();
			// The whole serialized buffer is sent, offset 0 through its full length, as command
			// 269.
			tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, bytesData, 0, bytesData.Length, 269));
		}
		#endregion 精灵提示相关协议
		#endregion Guide Process
		
		#region Other Player Info
		public void SpriteGetBossInfoDictData()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The text holds only the caller's role id, sent as command 262.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 262));
		}
		#endregion
		
		#region 排行榜相关
		public void SpriteGetPaiHang(int paiHangType)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Fields are positional, with the role id first and then the ranking type. For
            // example, role 1001 asking for type 3 sends 1001 and then 3, as command 263.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, paiHangType });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 263));
		}
		#endregion
		
		#region 人物信息
		
		
		//发送玩家查看指定玩家信息的指令
		public void SpriteGetOtherAttrib2(int otherRoleID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			// The target is compared with Global.Data.roleData.RoleID, while the payload uses
			// CurrentSession.RoleID. On a match the call ends locally and no packet is sent.
			if (Global.Data.roleData.RoleID == otherRoleID)
			{
				// No reply will arrive to clear a wait indicator on this path, so it is hidden
				// here. A localized hint is then shown in place of the request.
				Super.HideNetWaiting();
				Super.HintMainText(Localization.Get("STR_BUNENGCHAKANZIJI2218"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
            string strCmd = string.Empty;
            // The fields are the caller's id followed by the id of the player being viewed, sent
            // as command 276.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, otherRoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 276));
		}
		
		#endregion

        #region 骏马相关

		public void SpriteAddHorseLucky(int horseDbID, int luckyGoodsID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The fields are role id, mount database id and lucky item id, in that order, sent as
            // command 282.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, horseDbID, luckyGoodsID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 282));
		}

		#endregion 骏马相关
		
		#region 首充相关
		public void SpriteGetChongZhiJiFen()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Only the role id is sent, as command 288.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 288));
		}
		#endregion

        #region 副本相关

        public void SpriteGetFuBenHistListData()
        { 
            
        }

        public void SpriteQureyFuBenInfo(int mapCode, int fuBenID)
        {
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
            // This uses the CS_QueryFuBen object rather than colon text. Its RoleId, MapId and
            // FuBenId are serialized by toBytes and sent as command 523.
            CS_QueryFuBen cSQueryFuBenEx = new CS_QueryFuBen();
            cSQueryFuBenEx.RoleId = CurrentSession.RoleID;
            cSQueryFuBenEx.MapId = mapCode;
            cSQueryFuBenEx.FuBenId = fuBenID;
            byte[] bytesData = cSQueryFuBenEx.toBytes();
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, bytesData, 0, bytesData.Length, 523));
        }
		
		#endregion 副本相关

		#region 骏马相关

		public void SpriteGetOtherHorsesData(int otherRoleID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The payload has the same shape as SpriteGetOtherAttrib2, own id then other id, but
            // there is no self check here. A request for one's own mounts therefore goes to the
            // server as command 292.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, otherRoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 292));
        }   
		#endregion 骏马相关

		#region 炼炉熔炼
		
		public void SpriteLianLuRongLianCmd(long id, List<long> list)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            // The target equipment id and the list of equipment ids to be consumed travel together
            // in EquipRongLianRequest. The list is placed in the request exactly as passed in.
            EquipRongLianRequest cmd = new EquipRongLianRequest() { EquipDbId = id, EatEquipDbId = list };
            byte[] bytesCmd = DataHelperEx.ObjectToBytes<EquipRongLianRequest>(cmd);
            // DataHelperEx.ObjectToBytes produces the binary body, which is sent in full as
            // command 881.
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, bytesCmd, 0, bytesCmd.Length, 881));
		}
		
		#endregion
		
		#region 帮会相关
		public void SpriteGetBangHuiListData(int isVerify, int startIndex, int endIndex)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // isVerify and the index range follow the role id unchanged. The range is not checked
            // here, so any start and end values reach the server as given, under command 295.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, isVerify, startIndex, endIndex });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 295));
		}
		
		//发送创建帮会的请求
		public void SpriteCreateBangHui(string bangHuiName, string bhBulletin)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The fields are role id, then guild name, then bulletin text, sent as command 296.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bangHuiName, bhBulletin });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 296));
			// The wait indicator is shown after SendData returns, and this method does not hide
			// it. In this file, HideNetWaiting is called only from SpriteGetOtherAttrib2.
			Super.ShowNetWaiting(null, false);
		}
		
		
		
		
		//发送查询帮会信息的指令
		public void SpriteQueryBangHuiDetail(int bhid)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The fields are role id and the queried guild id, sent as command 298.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 298));
		}


        #region 战盟探核
        /// <summary>
        /// 获取探核信息
        /// </summary>
        public void SpriteChaXunZhanMengTanHeCmd()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strCmd = string.Empty;
            // A single field needs no separator, so the text is just the role id formatted as a
            // string, sent as command 1411.
            strCmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1411));
        }

        //战盟探核
        public void SpriteZhanMengTanHeCmd(string text)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // The proposal text goes inside BangHuiTanHeRequest together with the role id and is
            // serialized as binary. Unlike the colon commands, its content is not delimited by
            // separators. It is sent as command 1410.
            BangHuiTanHeRequest cmdData = new BangHuiTanHeRequest() { RoleId = CurrentSession.RoleID, Propose = text };
            byte[] bytesCmd = DataHelperEx.ObjectToBytes<BangHuiTanHeRequest>(cmdData);
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, bytesCmd, 0, bytesCmd.Length, 1410));

        }

        //查看探核历史记录
        public void SpriteZhanMengTanHe2Cmd()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strCmd = string.Empty;
            // This is the same role-id-only text as SpriteChaXunZhanMengTanHeCmd, but it is sent
            // as command 1412.
            strCmd = string.Format("{0}", CurrentSession.RoleID);
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1412));
        }

        #endregion

        #region 战盟红包

        //发红包
        public void SpriteGiveHongBaoCmd(int packetCount, int totalZuanShi, string luckyTxt)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            // The red packet object holds only the packet count, the total and the message. Unlike
            // most requests in this file, no role id is set in the payload.
            BangHuiSendRedPacket redPacket = new BangHuiSendRedPacket {
                PacketCount = packetCount, TotalZuanShi = totalZuanShi, LuckyTxt = luckyTxt
            };
            byte[] bytesCmd = DataHelperEx.ObjectToBytes<BangHuiSendRedPacket>(redPacket);
            // The object is serialized by DataHelperEx.ObjectToBytes and sent as command 1420.
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, bytesCmd, 0, bytesCmd.Length, 1420));
        }

        #endregion
		
		//更新帮会公告信息
		public void SpriteUpdateBangHuiBulletinMsg(int bhid, string bhBulletinMsg)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The bulletin text is the last field, after role id and guild id, sent as command
            // 299.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, bhBulletinMsg });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 299));
		}
		

		

		//发送获取帮会成员列表的指令
		public void SpriteGetBangHuiMemberDataList(int bhid, SerchType serchType = SerchType.Serch_NULL)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The SerchType value is cast to int before joining. The default Serch_NULL is
            // therefore sent as its integer value rather than its name, under command 300.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, (int)serchType });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 300));
		}
		
		//发送获取帮会成员护主数据列表的指令
		public void SpriteGetBangHuiMemberHuZhuDataList(int bhid)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // This uses the same role id and guild id shape as the member list request, under
            // command 1416.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1416));
		}
		
		
		public void SpriteGetBangHuiYunShiShareData()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The payload is only the role id converted to text, sent as command 1462.
            strCmd = CurrentSession.RoleID.ToString();
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1462));
		}
		
		//发送请求他人分享运势的指令
		public void SpriteRequestShareYunShi(int zoneid, int roleID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The zone id and target role id make up the whole payload. Unlike most commands here,
            // the requester's own role id is not included. It is sent as command 1463.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { zoneid, roleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1463));
		}
		
		//发送请求分享运势的指令
		public void SpriteShareYunShi(int zoneid, int roleID, int flag)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // flag follows zone id and role id, and again the caller's own role id is not sent;
            // command 1464.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { zoneid, roleID, flag });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1464));
		}

		//获取请求分享运势的指令
		public void GetShareYunShiList()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // This list fetch sends only the caller's role id, as command 1466.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1466));
		}

		//清除分享运势请求
		public void ClearShareLuckRequestList()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Clearing uses the same one-field payload as GetShareYunShiList, under command 1467
            // instead.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1467));
		}

		//受请求会加运势
		public void AccecptRoleShareLuck(int roleID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Only the other role's id is sent, not the caller's, as command 1468.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { roleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1468));
		}

		
		//快速购买祝福值
		public void SpriteBuyAward(int vipLevel)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // vipLevel comes from the caller and is not read from session data here; command 884.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, vipLevel });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 884));
		}

        //刷新护主任务
		public void SpriteRefreshHuZhuTask(int ToRoleID, int taskDBID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The order is own id, target role id, then task database id; command 1417.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, ToRoleID, taskDBID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1417));
		}
		
		//更新帮会成员提示添加方式
		public void SpriteUpdateBHVerify(int bhid, int isVerify)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The shape matches SpriteUpdateBangHuiBulletinMsg, but the last field is the verify
            // setting rather than text; command 301.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, isVerify });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 301));
		}
		
		//发送申请加入帮会的指令
		public void SpriteApplyToBHMember(int bhid, string bhName)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The guild name is sent along with the guild id, as command 302.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, bhName });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 302));
		}

		//发送取消申请加入帮会的指令
		public void SpriteCancelToBHMember(int bhid)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Cancelling needs only role id and guild id, sent as command 1409.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 1409));
		}

		//发送更新被邀请者所在的帮会对邀请以何种途径加入的设置
		public void SpriteBeInvitedByBHVerify(int isVerify)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Only the caller's role id and the setting are sent, with no guild id, as command
            // 307.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, isVerify });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 307));
		}
		
		//发送任命帮会成员职务的指令
		public void SpriteUpdateBHMemberZhiWu(int bhid, int otherRoleID, int zhiWu)
		{
			if(!Global.Data.PlayGame)
			{
				return;
			}
			
			// 任命之后，发送聊天，告知全帮众
			Global.SendEvent("704", Localization.Get("STR_WEIRENZHANMENGGUANYUAN2227"));
			
            // The chat event above fires before this packet is built. Nothing here waits for the
            // reply, so it fires whether or not the server accepts the appointment. The fields are
            // own id, guild id, target id and post, under command 309.
            string strCmd = string.Empty;
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, otherRoleID, zhiWu });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 309));
		}

		//发送更新成员称号的指令
		public void SpriteUpdateBHMemberChengHao(int bhid, int otherRoleID, string chengHao)
		{
			if(!Global.Data.PlayGame)
			{
				return;
			}
			
            string strCmd = string.Empty;
            // The title text is the last of four fields, sent as command 310.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, otherRoleID, chengHao });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 310));
		}
		
		//邀请他人加入帮会 不检测发出请求的人的是否是自己 
		public void SpriteAddBHMember(int bhid, int otherRoleID, string otherRoleName, int toVerify = 1)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // toVerify defaults to 1 and is the fifth field. Of the two invite methods, only this
            // one carries it; command 303.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, otherRoleID, otherRoleName, toVerify });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 303));
		}


		//邀请他人加入帮会
		public void AddBHMember(int bhid, int otherRoleID, string otherRoleName)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // These are the same first four fields as SpriteAddBHMember without toVerify, sent
            // under a different command, 30020.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, otherRoleID, otherRoleName });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 30020));
		}
		
		//发送移除帮会成员的指令
		public void SpriteRemoveBHMember(int bhid, int otherRoleID, string otherRoleName)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The target's name travels with the target's id, as command 304.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, otherRoleID, otherRoleName });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 304));
		}
		
		//退出帮会
		public void SpriteQuitFromBangHui(int bhid)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Quitting sends role id and guild id as command 305.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 305));
		}
		
		//发送解散帮会的指令
		public void SpriteDestroyBangHui(int bhid)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Disbanding uses the same two-field payload as quitting and differs only in the
            // command, 306 rather than 305.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 306));
		}
		
		public void SpriteAgreeToBHMember(int otherRoleID, int bhid, string bhName,int agreeTo)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The field order differs from the neighbouring guild calls. The applicant's role id
            // comes before the guild id, followed by the guild name and the agree flag, under
            // command 312.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, otherRoleID, bhid, bhName, agreeTo });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 312));
		}
		
		//发送拒绝申请者加入帮会的指令
		public void SpriteRefuseApplyToBHMember(int bhid, int otherRoleID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Here the guild id comes before the applicant id, the reverse of
            // SpriteAgreeToBHMember; command 313.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid, otherRoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 313));
		}
		
		//发送获取帮贡历史信息的指令
		public void SpriteGetBangGongHist(int bhid)
		{
			
		}
		
		//发送捐献帮贡的请求
		public void SpriteDonateBGMoney(int type, long count)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The guild field is CurrentSession.roleData.Faction, not a parameter, so it reflects
            // the locally stored faction at call time. Four fields are sent under command 315.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, CurrentSession.roleData.Faction, type, count });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 315));
		}
		
		//发送捐款的请求
		public void SpriteDonateBGMoney(long money1)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;

            // This overload shares command 315 with the one above but sends three fields instead
            // of four, with no type field. For example, money1 = 5000 sends role id, faction, then
            // 5000.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, CurrentSession.roleData.Faction, money1 });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 315));
		}
		
		//发送捐献物品的请求
		public void SpriteDonateBGGoods(int goods1Num, int goods2Num, int goods3Num, int goods4Num, int goods5Num)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;

            // All five goods counts are sent in fixed positions after role id and faction, zero
            // counts included, as command 316.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, CurrentSession.roleData.Faction, goods1Num, goods2Num, goods3Num, goods4Num, goods5Num });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 316));
		}
		
		
		//发送获取帮会军资的指令
		public void SpriteGetBangQiInfo(int bhid)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Role id and guild id are sent as command 318.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 318));
		}
		
		//根据帮会id获取帮会领地信息的指令
		public void SpriteGetBHLingDiInfoDictByBHID(int bhid)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The guild id comes from the caller here, whereas the tax calls below read the
            // faction from the session; command 326.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bhid });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 326));
		}
		
		//发送帮会领地领取报酬比率的指令
		public void SpriteSetLingDiTax(int lingDiID, int newLingDiTax)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // lingDiID and the new rate follow the session faction. The rate is sent as given
            // without a range check here, under command 327.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, CurrentSession.roleData.Faction, lingDiID, newLingDiTax });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 327));
		}
		
		//发送帮会领地领取报酬的指令
		public void SpriteTakeTaxMoney(int lingDiID, int takeTaxMoney)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // This has the same layout as SpriteSetLingDiTax, with the amount to take as the last
            // field, under command 328.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, CurrentSession.roleData.Faction, lingDiID, takeTaxMoney });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 328));
		}
		
		//查询皇帝帮会信息（帮会id和帮会战旗id）
		public void SpriteGetHuangDiBHInfo()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Only the role id is sent, as command 329.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 329));
		}
		
		//洋宫秘窖
		public void SpriteOpenYangGongBK(bool allowAutobuy)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The bool is turned into 1 or 0 before joining. For example, allowAutobuy true sends
            // role id and then 1, under command 331.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, (allowAutobuy ? 1:0) });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 331));
		}
		
		//刷新秘窖
		public void SpriteFreeRefreshYangGongBK()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // Only the role id is sent, as command 332.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 332));
		}
		
		//购买洋宫秘窖
		public void SpriteClickYangGongBK(int bkIndex, bool allowAutobuy)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // bkIndex comes before the 1/0 auto-buy flag, sent as command 333.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, bkIndex, (allowAutobuy ? 1:0) });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 333));
		}

		//七珍阁刷新
		//玩家进入七珍阁的时候发送该协议，获取七珍阁的商品
		public void SpriteRefreshQiZhenGe()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            // The only field is the role id, sent as command 334.
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 334));
		}
		
		//购买七ZHEN阁的商品
		public void SpriteQiZhenGeBuy(int itemID, int goodsNum, bool autoUseGold)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The fields are item id, count, then autoUseGold as 1 or 0, sent as command 335.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, itemID, goodsNum, (autoUseGold ? 1:0) });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 335));
		}

		//玩家查询七珍阁的历史购买记录
		public void SpriteQueryQiZhenGeHist()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The history query sends only the role id, as command 336.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 336));
		}
		
		/// <summary>
		/// 一键强化骏马当前等级的强化属性
		/// </summary>
		public void SpriteQuickHorseEnchance(int horseDbID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The mount database id follows the role id, sent as command 338.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, horseDbID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 338));
		}

		/// <summary>
		/// 一键强化当前等级的强化属性
		/// </summary>
		public void SpriteQuickEquipEnchance(long goodsDbID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The long goodsDbID is joined after the role id the same way the int fields are, as
            // command 339.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, goodsDbID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 339));
		}

		//一键锻造
		public void SpriteQuickEquipForge(long goodsDbID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
            string strCmd = string.Empty;
            // The payload is identical to SpriteQuickEquipEnchance, but the command is 340 rather
            // than 339.
            strCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, goodsDbID });
            tcpClient.SendData(global::AldaRix.GameEngine.Network.Protocol.TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, 340));
		}
		#endregion
	}
}
