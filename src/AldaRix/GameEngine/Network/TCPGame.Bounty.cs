/*
 * Builds and sends client-to-server requests for many game features over the shared tcpClient
 * connection. Most methods follow one path: return early unless Global.Data.PlayGame is set, join
 * the role id and any arguments into a ':'-separated text payload, wrap it with
 * TCPOutPacket.MakeTCPOutPacket using tcpClient.OutPacketPool and a TCPGameServerCmd id, then hand
 * it to tcpClient.SendData. The exceptions lie in the guards and payloads. The logout calls check
 * tcpClient.Connected instead, the role-protection calls check ActiveDisconnect, and a few calls
 * have no guard. The password and name-list calls forward a caller-built byte array. Only
 * GetXuanShangTaskReward reports the send result; every other method returns nothing.
 */
using System;
using Server.Tools;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network.Protocol;
using Global = AldaRix.GameEngine.Logic.Global;

namespace AldaRix.GameEngine.Network
{
	public partial class TCPGame : InterfaceNet
	{          
        //孵化
        public void SpriteShenqiZaizao(long dbID, int isFirstToUseBind = 1)
        {
            // When Global.Data.PlayGame is false the method returns before touching tcpClient, so
            // no packet is built or queued; most methods below start with this same guard.
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string sCmd = string.Empty;
            //如果非首次孵化 则在服务端扣取绑钻
            sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, dbID, isFirstToUseBind });
            // Payload is role id, item db id and the bind flag, joined with ':'; e.g. role 1001,
            // dbID 55 and the default isFirstToUseBind of 1 give "1001:55:1", sent under
            // CMD_QUICKSUC.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_QUICKSUC));
        }

        //罗兰城主膜拜
        public void GetLuoLanChengZhuRoleInfo()
        {
        }

        //停止摸白
        public void StopMoBai()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string sCmd = string.Empty;
            // Only the role id goes in the payload, so for role 1001 the text is just "1001".
            sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_STOPWORSHIP));
        }

        //玩家采集野外物资
        public void QingQiuCanWuZiCaiJi()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string sCmd = string.Empty;
            sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            // The request names no resource or position; the role id is its only field.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_QINGQIUCANWUZICAIJI));
        }

        /// <summary>
        /// Sends the role id, then the task db id being shared; e.g. role 1001 sharing task 7 gives
        /// "1001:7".
        /// </summary>
        public void FenXiangZhanMengTask(int taskDBId)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string sCmd = string.Empty;
            sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, taskDBId});
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_SHAREWARRIORSTASK));
        }

        /// <summary>
        /// Takes a share id rather than a task id, placed after the role id under
        /// CMD_SPR_GETWARRIORSTASK.
        /// </summary>
        public void FenXiangZhanMengGetTask(int shareID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string sCmd = string.Empty;
            sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, shareID});
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_GETWARRIORSTASK));
        }

        /// <summary>
        /// MaxShareID is passed through unchanged as the second field; no range check is made here.
        /// </summary>
        public void ClearZhanMengTaskFenXiangList(int MaxShareID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string sCmd = string.Empty;
            sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, MaxShareID});
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_CLEARWARRIORSTASK));
        }

        //玩家退出 请求数据库保存数据
        public void SpriteLogOut()
        {
            // Checked against the live connection rather than Global.Data.PlayGame, so this
            // request can still go out after the play flag is cleared, but nothing is sent once
            // the socket is down.
            if (tcpClient.Connected)
            {
                string sCmd = string.Empty;
                // The payload is the constant 0, not the role id.
                sCmd = TMTools.GetStringWithSplitStr(":", new object[] { 0 });
                tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_LOGOUT));
            }
        }

        // 玩家退出 请求KF数据库保存数据
        public void SpriteKFLogOut()
        {
            // Uses the same connection guard and constant payload as SpriteLogOut; only the
            // command id, CMD_SPR_LOGOUTKF, differs.
            if( tcpClient.Connected )
            {
                string sCmd = string.Empty;
                sCmd = TMTools.GetStringWithSplitStr( ":", new object[] { 0 } );
                tcpClient.SendData( TCPOutPacket.MakeTCPOutPacket( tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_LOGOUTKF ) );
            }
        }

		/// <summary>
		/// Sends role id, type and flag in that order; e.g. role 1001, type 3, flag 1 give
		/// "1001:3:1".
		/// </summary>
		public void RegionEvent(int type,int flag)
		{
			if (!Global.Data.PlayGame)
			                {
                return;
            }
			
			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, type,flag });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_REGION_EVENT));
		}

		#region 幻影战
		/// <summary>
		/// The HuanYing requests in this region share one shape. They differ only in command id,
		/// plus the extra nType field in EnterHuanYing.
		/// </summary>
		public void JoinHuanYingGroup()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_HYZ_JOIN));
		}
		
		public void QuitHuanYingGroup()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_HYZ_QUIT));
		}
		
		public void EnterHuanYing(int nType)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			// nType follows the role id; e.g. nType 2 for role 1001 gives "1001:2".
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, nType });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_HYZ_ENTER));
		}
		
		public void GetWaitNum()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_HYZ_NUM));
		}
		
		public void GetHuanYingTime()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_HYZ_TIME));
		}
		
		public void GetHuanYingScore()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_HYZ_SCORE));
		}
		#endregion
		//获取附加消息发送请求
		public void GetAdendaInfo()
		{
			// This request and UpAdenda have no PlayGame guard, so they are sent whatever that
			// flag holds.
			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_ADENDAINFO));
		}

		//升级附加栏位
		public void UpAdenda(int num)
		{
			string sCmd = string.Empty;
			// num goes out as given after the role id; e.g. num 2 for role 1001 gives "1001:2".
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID,num });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_UPADENDA));
		}
		
		public void GetHuanYingWinNum()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_HYZ_WINNUM));
		}
		
		//神谕消息
		public void GetShengWuInitData()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_INITSHENGWU));
		}
		
		public void SpriteUpShengWuMsg(int shengWuId)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			string sCmd = string.Empty;
			// shengWuId picks which item to upgrade and follows the role id.
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, shengWuId });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_UPSHENGWU));
		}
		
		//保存投保物品
		public void SendTouBaoMsg(int time, long goodsId)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			// Shows the network-waiting display before the request is built and sent.
			Super.ShowNetWaiting();
			string sCmd = string.Empty;
			// Field order is role id, goodsId, then time, the reverse of the parameter order; e.g.
			// time 24 and goodsId 9001 for role 1001 give "1001:9001:24".
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, goodsId, time });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_TOUBAOGOODS));
		}

		//--------------------------------安全保护------------------------------
		//#二级密码设置 #用户ID|角色ID|用户名称共50个字符|密码加密共50个字符
		public void SetSecondPassword(byte[] data)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			// The caller's array is sent whole, from offset 0 for data.Length bytes, with no role
			// id added. data must be non-null because its Length is read here.
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, data, 0, data.Length, (int)TCPGameServerCmd.CMD_SMCP_SET));
		}
		//#二级密码验证 
		public void VerifySecondPassword(byte[] data)
		{
			// Unlike SetSecondPassword, this send has no PlayGame check.
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, data, 0, data.Length, (int)TCPGameServerCmd.CMD_SMCP_VERIFY));
		}

        //角色名称
        public void SendAppNamelist(byte[] data)
        {
            // Also unguarded; the whole array is forwarded exactly as the caller built it.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, data, 0, data.Length, (int)TCPGameServerCmd.CMD_SPR_APPLYROLENAMELIST ));
        }

		//玩家发送自己的心情
		//#缘由 #角色id|心情内容	S->Self
		public void SendFriendMood(string mood)
		{
			if ( !Global.Data.PlayGame )
			{
				return;
			}
			
			string sCmd = string.Empty;
			// mood is passed as-is as the second field after the role id.
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, mood });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_CHANGEMOOD));
		}

		//#获取宝石数据 #角色id
		public void GetStoneData()
		{
			if ( !Global.Data.PlayGame )
			{
				return;
			}

			// The network-waiting display is shown before the stone data request goes out.
			Super.ShowNetWaiting();
			
			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_ROLESTONE));
		}
		
		//宝石进阶
		//#宝石类型|宝石pos
		public void SendStoneAdvanceInfo(int stoneType, int pos)
		{
			if ( !Global.Data.PlayGame )
			{
				return;
			}
			
			string sCmd = string.Empty;
			// stoneType then pos follow the role id; e.g. type 2, pos 5 for role 1001 give
			// "1001:2:5".
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, stoneType, pos });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_ROLESTONEJINJIE));
		}

        /// <summary>
        /// 寄售参考价
        /// </summary>
        public void SendJiShouCankaoPrice(int goodsId)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string sCmd = string.Empty;
            // Only the goods id is sent here, with no role id in front of it.
            sCmd = TMTools.GetStringWithSplitStr(":", new object[] { goodsId });
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_CS_JSCKJ));
        }

		//请求死亡记录
		public void SendDeathRecordInfo()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			// As in GetStoneData, the waiting display is raised before sending.
			Super.ShowNetWaiting();
			
			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_ROLEDEATHREQUEST));
		}

		//请求神佑亿博云天信息
		public void SendYiBoYunTianInfo()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_YIBAYUNTIANINFO));
		}

		//神佑亿博云天镶嵌符文
		public void SendYiBoYunTianUp(int RuneID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			// RuneID follows the role id and selects the rune to inlay.
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, RuneID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_YIBAYUNTIANUP));
		}

		//玩法大厅 通用返回
		public void GetJieriTongyongInfoCmd(int activityType)
		{
			if ( !Global.Data.PlayGame )
			{
				return;
			}
			
			string sCmd = string.Empty;
			
			// activityType follows the role id and selects which activity's data is requested.
			sCmd = TMTools.GetStringWithSplitStr( ":", new object[] { CurrentSession.RoleID, activityType } );
			tcpClient.SendData( TCPOutPacket.MakeTCPOutPacket( tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_ACTIVITYTONGYONG ) );
		}

		//双旦活动 进度
		public void GetJieriShouliInfoCmd()
		{
			if ( !Global.Data.PlayGame )
			{
				return;
			}
			
			string sCmd = string.Empty;
			
			sCmd = TMTools.GetStringWithSplitStr( ":", new object[] { CurrentSession.RoleID } );
			tcpClient.SendData( TCPOutPacket.MakeTCPOutPacket( tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_SHUANGDANGETINFO ) );
		}
		
		//双旦活动领奖
		public void GetJieriShouliRewardCmd( int index )
		{
			if ( !Global.Data.PlayGame )
			{
				return;
			}
			
			string sCmd = string.Empty;
			
			// index follows the role id; e.g. claiming reward 0 for role 1001 gives "1001:0".
			sCmd = TMTools.GetStringWithSplitStr( ":", new object[] { CurrentSession.RoleID, index} );
			tcpClient.SendData( TCPOutPacket.MakeTCPOutPacket( tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_SHUANGDANGETREWARD ) );
		}
		
		//上报设备信息
		public void SendDeviceReport(int nType)
		{
			string sCmd = string.Empty;
			// Only nType 0 and 1 send anything; any other value leaves sCmd empty and returns
			// without a packet. Neither branch has a PlayGame guard.
			if (0 == nType)
			{
				// Payload is account id, role id, then the system info read with the same nType.
				// Value 0 sends it under CMD_ADD_DEVICE_INFO_SEARCH_SEND, and value 1 under
				// CMD_ADD_DEVICE_INFO_SEARCH.
				sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.UserID, CurrentSession.RoleID, AldaRix.JavaPlugins.QMQJJava.GetSystermInfo(nType) });
				tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_ADD_DEVICE_INFO_SEARCH_SEND));
			}
			else if (1 == nType)
			{
				sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.UserID, CurrentSession.RoleID, AldaRix.JavaPlugins.QMQJJava.GetSystermInfo(nType) });
				tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_ADD_DEVICE_INFO_SEARCH));
			}
		}
		
		//获取烽火王者排名
		public void GetFireKing()
		{
			// No PlayGame guard, so this request can go out whatever that flag holds.
			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_BEACON_SEND));
		}
		
		//解除角色保护
		public void UnRemoveRole( int roleid )
		{
			// Guarded by ActiveDisconnect rather than the play flag. The payload holds the account
			// id plus the caller's roleid instead of CurrentSession.RoleID, so it can name a role
			// other than the current one.
			if ( ActiveDisconnect )
			{
				return;
			}
			
			string sCmd = string.Empty;
			sCmd = TMTools.GetStringWithSplitStr( ":", new object[] { CurrentSession.UserID, roleid } );
			tcpClient.SendData( TCPOutPacket.MakeTCPOutPacket( tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_PLAYER_UNREMOVE ) );
		}
		
		//取消解除角色保护
		public void CancelUnRemoveRole( int roleid )
		{
			if ( ActiveDisconnect )
			{
				return;
			}
			
			string sCmd = string.Empty;
			// Same guard and payload as UnRemoveRole; only the command id differs.
			sCmd = TMTools.GetStringWithSplitStr( ":", new object[] { CurrentSession.UserID, roleid } );
			tcpClient.SendData( TCPOutPacket.MakeTCPOutPacket( tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_PLAYER_CANCEL_UNREMOVE ) );
		}
		
		//1v1参加活动请求
		public void SendRequestFire()
		{
			if (!Global.Data.PlayGame)
			{
                return;
            }

            string sCmd = string.Empty;
			// StringUtil.substitute with "{0}" puts the role id alone in the payload, e.g. "1001",
			// matching the one-field ':' join used elsewhere.
			sCmd = StringUtil.substitute("{0}", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)(TCPGameServerCmd.CMD_REQUEST_1V1TASKGET)));
		}
		
		//请求时炼之地时间
		public void SendRequestShiLianZhiDiTime()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			sCmd = StringUtil.substitute("{0}", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)(TCPGameServerCmd.CMD_SLZD_INFO_REQUEST)));
		}

		/// <summary>
		/// 请求兑换界面信息
		/// </summary>
		public void SendRequestExchangeQuery()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			string sCmd = string.Empty;
			sCmd = StringUtil.substitute("{0}", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)(TCPGameServerCmd.CMD_BEACON_EXCHANGE_QUERY)));
		}

		/// <summary>
		/// 请求兑换道具
		/// </summary>
		public void SendRequestExchangeItem(int id)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			string sCmd = string.Empty;
			// The exchange entry id follows the role id; e.g. id 4 for role 1001 gives "1001:4".
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, id });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)(TCPGameServerCmd.CMD_BEACON_EXTERNAL_EXCHANGE)));
		}
		
		//洗礼之水刷新请求
		public void SendRequestFlush()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			sCmd = StringUtil.substitute("{0}", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)(TCPGameServerCmd.CMD_BEACON_NEW_EXTERNAL_EXCHANGE)));
		}
		
		//请求魔能排名
		public void SendRequestMoNengRank()
		{
			if (!Global.Data.PlayGame)
			{
                return;
            }

            string sCmd = string.Empty;
			sCmd = StringUtil.substitute("{0}", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)(TCPGameServerCmd.CMD_NVSHEN_RANK_INFO_REQUEST)));
		}
		
		//请求魔能时间
		public void SendRequestMoNengTime()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			sCmd = StringUtil.substitute("{0}", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)(TCPGameServerCmd.CMD_NVSHEN_TIME_REQUEST)));
		}
		
		//洗礼之水祈祷请求
		public void SendRequestBlessFlush()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			sCmd = StringUtil.substitute("{0}", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)(TCPGameServerCmd.CMD_NVSHEN_PRAY_REQUEST)));
		}
		
		/// <summary>
		/// 洗礼之水祈福请求
		/// </summary>
		public void SendRequestPraise(int nvShenType)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			// nvShenType follows the role id and selects which one is blessed.
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, nvShenType });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)(TCPGameServerCmd.CMD_NVSHEN_PRAIS_BLESS_REQUEST)));
		}
		
		//星图 生星
		public void SendRequestShengXing(int goodsId, int type, long dbId = -1)
		{
			if (!Global.Data.PlayGame)
			{
                return;
            }

            string sCmd = string.Empty;
			// The optional dbId decides the second field: left at -1 or any negative, goodsId is
			// sent, otherwise dbId replaces it. E.g. goodsId 3001, type 2 gives "1001:3001:2",
			// while dbId 88 gives "1001:88:2"; the command id is the same either way.
			if (dbId < 0)
			{
				sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, goodsId, type });
			}
			else
			{
				sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, dbId, type });
			}
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_STAR_RISE));
		}

		//星图 换属关
		public void SendRequestChangeProperty(Int64 petDbId, int type)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			// type comes before petDbId here, the reverse of the parameter order; e.g. pet 500,
			// type 1 for role 1001 give "1001:1:500".
			string sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, type, petDbId });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_STAR_CHAR_ANSWER));
		}
		
		//星图 换态度
		public void SendRequestChangeAtitude(Int64 petDbId, int type)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			// Same field order as SendRequestChangeProperty: role id, type, then petDbId.
			string sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, type, petDbId });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_STAR_CHAR_PRESS));
		}

		/// <summary>
		/// 星图 升级
		/// </summary>
		/// <param name="type">0 星石升级
		//                     1 星座升星
		//                     2 星座升锻
		//                     3 属性升级</param>
		public void SendRequestShengJi(long dbId, int type)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			
			// type picks the upgrade kind listed in the summary and follows dbId; e.g. type 1 on
			// item 88 for role 1001 gives "1001:88:1".
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, dbId, type });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_STARUPG));
		}

		//星图 突破
		public void SendRequestTuPo(long dbId)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			// Only dbId is sent, without the role id.
			sCmd = StringUtil.substitute("{0}", new object[] { dbId });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_STAR_BREAK));
		}
		
		//拆解装备
		public void SendChaiJieEquip(long dbId)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			// The equipment db id follows the role id.
			string sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, dbId });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_CHENGYUAN_BREAK));
		}
		
		//符魔装备
		public void SendFuMoEquip(long equipDbId, long fuMoFuDbId)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			// The target equipment's db id comes first, then the enchant item's db id.
			string sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, equipDbId, fuMoFuDbId });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_USE_FUMOFU));
		}
		
		//继承强化
		public void SendEquipJiCheng(long equipDbid, long packDbid)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			// The equipment receiving the enhancement comes first, then the source item's db id.
			string sCmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, equipDbid, packDbid });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_CHUANCHENG));
		}

		//刷新悬赏任务
		public void RefreshXuanShangTask()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			// The role id is the only field, formatted through StringUtil.substitute.
			sCmd = StringUtil.substitute("{0}", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_XUANSHANG_REFRESH_REQUEST));
		}
		
		//请求悬赏任务面板信息
		public void XuanShangTaskPanelInfo()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			sCmd = StringUtil.substitute("{0}", new object[] { CurrentSession.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST));
		}
		
		// 悬赏任务邀请与相关操作(state  0:邀请 1:接受 2:拒受  taskid:任务id roledid:角色ID)
		public void XuanShangTaskYaoQingXiangGuan(int state, int taskID, int roleID)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			// No session role id is used here. The fields are state, the caller's roleID, then
			// taskID, which differs from the parameter order; e.g. state 1, task 12, role 2002
			// give "1:2002:12".
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { state, roleID, taskID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_XUANSHANG_INVITATION));
		}
		
		/// <summary>
		/// 悬赏任务领奖
		/// </summary>
		public bool GetXuanShangTaskReward(int roleId, int taskId)
		{
			// Returns false without sending when not playing; otherwise returns whatever
			// tcpClient.SendData reports for this packet.
			if (!Global.Data.PlayGame)
			{
				return false;
			}

			string sCmd = string.Empty;
			// Both ids come from the caller, not from CurrentSession.
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { roleId, taskId });
			
			var msg = TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_XUANSHANG_REWARD_REQUEST);
			bool result = tcpClient.SendData(msg);
			return result;
		}

		/// <summary>
		/// 放弃悬赏任务
		/// </summary>
		public void JieQuXuanShangTask(int taskId)
		{
			if (!Global.Data.PlayGame)
			{
                return;
            }

            string sCmd = string.Empty;
			// Only the task id is sent; no role id precedes it.
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { taskId });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_XUANSHANG_JIEQU_REQUEST));
		}
		
		//请求悬赏推荐任务列表
		public void GetXuanShangTuiJianList()
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			// The payload is the empty string, so the command id alone identifies this request.
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_XUANSHANG_YAOQINGLIST_REQUEST));
		}

		/// <summary>
		/// 关闭奇遇副本界面的请求
		/// </summary>
		public void CloseQiYuFuBenPanel(int copyId)
		{
			if (!Global.Data.PlayGame)
			{
				return;
			}

			string sCmd = string.Empty;
			// Uses Global.Data.RoleID rather than CurrentSession.RoleID for the role field, as do
			// the daily-activity requests below.
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { Global.Data.RoleID, copyId });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_QIYUFUBEN_CLOSE));
		}

		/// <summary>
        /// 打开“每日活跃”界面时，向服务器端发送 取长连接的请求
        /// </summary>
        public void GetMeiRiHuoYueInfo()
        {
            if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			// The role id is the only field in this request.
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { Global.Data.RoleID });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_MRHY_SEND_CS));
        }

        /// <summary>
        /// 领取“每日活跃”中的奖励时，向服务器端发送 请求
        /// </summary>
        public void LingQuHuoYueReward(int awardId)
        {
            if (!Global.Data.PlayGame)
			{
				return;
			}
			
			string sCmd = string.Empty;
			// awardId follows the role id; e.g. award 3 for role 1001 gives "1001:3".
			sCmd = TMTools.GetStringWithSplitStr(":", new object[] { Global.Data.RoleID, awardId });
			tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_MRHY_GIFT_GOT));
        }

        /// <summary>
        /// 领取"每日活跃右侧活动"的奖励
        /// </summary>
        public void LingQuHuoYueRightReward(int awardId)
        {
            // false == Global.Data.PlayGame is the same guard as !Global.Data.PlayGame.
            if(false == Global.Data.PlayGame)
            {
                return;
            }

            string sCmd = string.Empty;

            // Same payload shape as LingQuHuoYueReward; only the command id differs.
            sCmd = TMTools.GetStringWithSplitStr( ":", new object[] { Global.Data.RoleID, awardId } );
            tcpClient.SendData( TCPOutPacket.MakeTCPOutPacket( tcpClient.OutPacketPool, sCmd, (int)TCPGameServerCmd.CMD_SPR_ACTIVITY_MRHY_AWARD_REQUEST ) );
        }
	}
}
