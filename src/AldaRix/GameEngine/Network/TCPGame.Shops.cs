/*
 * Builds client-to-server requests for shops, activities, equipment, element stones, soul beasts,
 * bag storage and related features, and sends each one as soon as it is built. Nearly every method
 * first returns unless Data.PlayGame is true. It then packs its arguments in one of two forms: a
 * colon-separated string from TMTools.GetStringWithSplitStr, or a request object serialized by
 * DataHelperEx.ObjectToBytes. A packet leaves by one of two routes: tcpClient.SendData with a
 * packet drawn from tcpClient.OutPacketPool and a numeric command code, or
 * GameUIFrameLogic.GetInstance().SendMessage with a TCPGameServerCmds value. No method here waits
 * for or reads a reply, and none writes fields of this class.
 */
using System.Collections.Generic;
using Server.Data;
using System.Net.Sockets;
using System.Security.Cryptography;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Logic;
using ICSharpCode.SharpZipLib.Zip.Compression;
namespace AldaRix.GameEngine.Network
{
	using static AldaRix.GameEngine.Logic.Global;
	public partial class TCPGame : InterfaceNet
	{
		/// <summary>
		/// Connection states in the order a client moves through them, from init to logged on.
		/// </summary>
		public enum GameStates
		{
			CLIENT_INIT,
			CLIENT_READY,
			CLIENT_CONNECTING,
			CLIENT_CONNECTED,
			CLIENT_LOGON
		}

		/// <summary>
		/// Asks for the shop goods list under command 3072. The only payload is the role ID from
		/// Data.roleData, sent as text, so Data.roleData must be set. CMD_SPR_CG_BUY_GOODS is the
		/// paired purchase request under 3071.
		/// </summary>
		public void CMD_SPR_CG_GET_GOODS_INFO()
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				Data.roleData.RoleID
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 3072));
		}

		/// <summary>
		/// num defaults to 1, so a caller who passes only id buys one. The same ColorfulGiftBGReq
		/// shape is reused by the other shop purchases below, and only the command code, 3071 here,
		/// tells them apart.
		/// </summary>
		public void CMD_SPR_CG_BUY_GOODS(int id, int num = 1)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			ColorfulGiftBGReq colorfulGiftBGReq = new ColorfulGiftBGReq();
			colorfulGiftBGReq.ID = id;
			colorfulGiftBGReq.Number = num;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<ColorfulGiftBGReq>(colorfulGiftBGReq);
			// Offset 0 and cmdBytes.Length cover every serialized byte, so the whole array goes
			// out in one packet.
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 3071));
		}

		/// <summary>
		/// The role ID comes from the caller, not from Data. The packet goes through
		/// GameUIFrameLogic.SendMessage with a TCPGameServerCmds value instead of a raw command
		/// number.
		/// </summary>
		public void WaiGuanLevelUpCmd(long RoleId, long goodId)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string msgCmd = TMTools.GetStringWithSplitStr(":", new object[]
			{
				RoleId,
				goodId
			});
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SURFACE_LEVELUP, msgCmd);
		}

		/// <summary>
		/// Builds the same payload as WaiGuanLevelUpCmd, and only the command, CMD_SURFACE_STARUP,
		/// differs. Both rely on the argument order RoleId, then goodId.
		/// </summary>
		public void WaiGuanUpStarCmd(long RoleId, long goodId)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string msgCmd = TMTools.GetStringWithSplitStr(":", new object[]
			{
				RoleId,
				goodId
			});
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SURFACE_STARUP, msgCmd);
		}

		/// <summary>
		/// The list is stored into SurfaceRecycle by reference, with no check for null, empty or
		/// duplicate entries. Whatever ObjectToBytes produces from it is what command 15141
		/// carries.
		/// </summary>
		public void WaiGuanHuiShouCmd(int RoleId, List<long> RecycleList)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			SurfaceRecycle surfaceRecycle = new SurfaceRecycle();
			surfaceRecycle.roleid = RoleId;
			surfaceRecycle.dbids = RecycleList;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<SurfaceRecycle>(surfaceRecycle);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 15141));
		}

		/// <summary>
		/// Unlike most methods here, this one sends without consulting Data.PlayGame. It reads
		/// Data.roleData.RoleID directly, so Data.roleData must already be set. Id1 fills
		/// main_dbid, while Id2 and Id3 fill the two secondary slots.
		/// </summary>
		public void CMD_SPR_EQUIP_ADVANCE_UpMsg(long Id1, long Id2, long Id3)
		{
			AdvanceReqPtoto advanceReqPtoto = new AdvanceReqPtoto();
			advanceReqPtoto.roleid = Data.roleData.RoleID;
			advanceReqPtoto.main_dbid = Id1;
			advanceReqPtoto.second_dbid1 = Id2;
			advanceReqPtoto.second_dbid2 = Id3;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<AdvanceReqPtoto>(advanceReqPtoto);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 15145));
		}

		/// <summary>
		/// Follows the same pattern as CMD_SPR_CG_GET_GOODS_INFO but uses command 3301.
		/// CMD_SPR_CG_HEFUSTORE_BUY_GOODS is the paired purchase under 3300.
		/// </summary>
		public void CMD_SPR_CG_GET_HEFUSTORE_GOODS_INFO()
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				Data.roleData.RoleID
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 3301));
		}

		public void CMD_SPR_CG_HEFUSTORE_BUY_GOODS(int id, int num = 1)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			ColorfulGiftBGReq colorfulGiftBGReq = new ColorfulGiftBGReq();
			colorfulGiftBGReq.ID = id;
			colorfulGiftBGReq.Number = num;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<ColorfulGiftBGReq>(colorfulGiftBGReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 3300));
		}

		public void CMD_SPR_SIR_GET_GOODS_INFO()
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				Data.roleData.RoleID
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 3339));
		}

		/// <summary>
		/// Uses SirGiftBuyReq instead of ColorfulGiftBGReq but fills the same ID and Number fields.
		/// num again defaults to 1.
		/// </summary>
		public void CMD_SPR_SIR_BUY_GOODS(int id, int num = 1)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			SirGiftBuyReq sirGiftBuyReq = new SirGiftBuyReq();
			sirGiftBuyReq.ID = id;
			sirGiftBuyReq.Number = num;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<SirGiftBuyReq>(sirGiftBuyReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 3338));
		}

		/// <summary>
		/// The text payload is the role ID followed by id. For example, role 1001 with id 7 gives
		/// "1001:7", sent under command 3305.
		/// </summary>
		public void CMD_SPR_NOTIFY_CONFIG(int id)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				Data.roleData.RoleID,
				id
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 3305));
		}

		/// <summary>
		/// Asks for a single activity by its id under 17225. CMD_SPR_ACTIVITY_GET_LIST requests the
		/// list under 17227. Reward claims go out under 17226 or through CMD_SPR_ACTIVITY_AWARDS.
		/// </summary>
		public void CMD_SPR_ACTIVITY_GET_INFO(int id)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgMActivityReq msgMActivityReq = new MsgMActivityReq();
			msgMActivityReq.m_Id = id;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<MsgMActivityReq>(msgMActivityReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17225));
		}

		/// <summary>
		/// Claims one reward: m_id picks the activity and id picks the achievement within it.
		/// </summary>
		public void CMD_SPR_ACTIVITY_AWARD(int m_id, int id)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgMActivityAwardReq msgMActivityAwardReq = new MsgMActivityAwardReq();
			msgMActivityAwardReq.m_Id = m_id;
			msgMActivityAwardReq.m_achiementId = id;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<MsgMActivityAwardReq>(msgMActivityAwardReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17226));
		}

		/// <summary>
		/// This is the list form of CMD_SPR_ACTIVITY_AWARD. The id list is stored by reference, and
		/// the packet goes through GameUIFrameLogic.SendMessage rather than tcpClient.
		/// </summary>
		public void CMD_SPR_ACTIVITY_AWARDS(int actId, List<int> ids)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgMActivityAwardsReq msgMActivityAwardsReq = new MsgMActivityAwardsReq();
			msgMActivityAwardsReq.m_Id = actId;
			msgMActivityAwardsReq.m_achiementIds = ids;
			byte[] msgCmd = DataHelperEx.ObjectToBytes<MsgMActivityAwardsReq>(msgMActivityAwardsReq);
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARDS, msgCmd);
		}

		/// <summary>
		/// There is no Data.PlayGame guard here. When actID is null, m_Id keeps whatever
		/// MsgMActivityRedPointReq's own construction gave it. Any non-null list replaces it, even
		/// an empty one.
		/// </summary>
		public void CMD_SPR_ACTIVITY_RED(List<int> actID = null)
		{
			MsgMActivityRedPointReq msgMActivityRedPointReq = new MsgMActivityRedPointReq();
			if (actID != null)
			{
				msgMActivityRedPointReq.m_Id = actID;
			}
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<MsgMActivityRedPointReq>(msgMActivityRedPointReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17228));
		}

		/// <summary>
		/// Guards on the request itself instead of Data.PlayGame. It sends nothing when info is
		/// null or when any of goodsnum, goodsid or openid is zero; for example, goodsid 0 with
		/// goodsnum 3 is dropped. Otherwise the caller's object is serialized as given.
		/// </summary>
		public void CMD_SPR_MOHE_OPEN(MoHeInfo info)
		{
			if (info == null || info.goodsnum == 0 || info.goodsid == 0 || info.openid == 0)
			{
				return;
			}
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<MoHeInfo>(info);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17239));
		}

		/// <summary>
		/// Uses the same guard shape as CMD_SPR_MOHE_OPEN, checking goodsid, ID and
		/// AngelWeaponType. A null info or a zero in any of those fields drops the request with no
		/// feedback to the caller.
		/// </summary>
		public void CMD_SPR_ARCHANGEL_BOX_OPEN(AngelBoxInfo info)
		{
			if (info == null || info.goodsid == 0 || info.ID == 0 || info.AngelWeaponType == 0)
			{
				return;
			}
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<AngelBoxInfo>(info);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17245));
		}

		/// <summary>
		/// The text order differs from the parameter order: RoleID comes first, then myRank,
		/// ChallengeRoleID, RankNum and EnterType. For example, myRank 5, RoleID 1001,
		/// ChallengeRoleID 2002, RankNum 4 and EnterType 1 become "1001:5:2002:4:1" under command
		/// 716.
		/// </summary>
		public void JinJiChangSaoDang(int myRank, int RoleID, int ChallengeRoleID, int RankNum, int EnterType)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				RoleID,
				myRank,
				ChallengeRoleID,
				RankNum,
				EnterType
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 716));
		}
        /// <summary>
        /// Sends the role, equipment type and item database IDs as a GoodsTiLianProto under 15166.
        /// The list is passed by reference.
        /// </summary>
        public void EquipTiLian(int roleId, int eType, List<long> db)
        { 
            if (!Data.PlayGame)
			{
				return;
			}
            GoodsTiLianProto pro = new GoodsTiLianProto();
            pro.rid = roleId;
            pro.equipType = eType;
            pro.dbids = db;
            byte[] buff = DataHelperEx.ObjectToBytes<GoodsTiLianProto>(pro);
             this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, buff, 0, buff.Length, 15166));
        }
        /// <summary>
        /// Sends "roleId:dbid" as text under 15168, taking the role from the caller rather than the
        /// session.
        /// </summary>
        public void EquipAwaken(int roleId, long dbid)
        {
            if (!Data.PlayGame)
                return;
             
            string msgCmd = TMTools.GetStringWithSplitStr(":", new object[]
			{
				roleId,
				dbid
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, msgCmd, 15168));
        }

		/// <summary>
		/// Sets no fields on the request object, so command 17227 alone identifies this request.
		/// </summary>
		public void CMD_SPR_ACTIVITY_GET_LIST()
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgMActivityListReq msgMActivityListReq = new MsgMActivityListReq();
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<MsgMActivityListReq>(msgMActivityListReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17227));
		}

		/// <summary>
		/// Reads the role from this.CurrentSession, so a session must exist. CMD_FAIRY_UNSEAL
		/// builds the same text and differs only in its command, 15201 instead of 15200.
		/// </summary>
		public void CMD_FAIRY_AWAKE(long dbId)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				this.CurrentSession.RoleID,
				dbId
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 15200));
		}

		public void CMD_FAIRY_UNSEAL(long dbId)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				this.CurrentSession.RoleID,
				dbId
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 15201));
		}

		/// <summary>
		/// Sends only the session role ID as text, under command 981.
		/// </summary>
		public void CMD_SPR_GETDIVINE_DATARequest()
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				this.CurrentSession.RoleID
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 981));
		}

		/// <summary>
		/// Turns the booleans into numeric flags. isFree true gives RefreshType 1 and false gives
		/// 2; isMustOrange true gives 1 and false gives 0. For example, a paid refresh that must be
		/// orange sends RefreshType 2 with IsMustOrange 1.
		/// </summary>
		public void CMD_SPR_REFRESH_JACKPOTRequest(bool isFree, bool isMustOrange)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgRefreshJackpotReq msgRefreshJackpotReq = new MsgRefreshJackpotReq();
			msgRefreshJackpotReq.RefreshType = ((!isFree) ? 2 : 1);
			msgRefreshJackpotReq.IsMustOrange = ((!isMustOrange) ? 0 : 1);
			byte[] msgCmd = DataHelperEx.ObjectToBytes<MsgRefreshJackpotReq>(msgRefreshJackpotReq);
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REFRESH_JACKPOT, msgCmd);
		}

		/// <summary>
		/// IsFree uses the same mapping as the jackpot refresh: 1 when free, 2 when not. With the
		/// defaults, a call that passes only divineTypes sends IsFree 2 and DiceNum 0.
		/// </summary>
		public void CMD_SPR_DIVINERequest(int divineTypes, bool isFree = false, int defaultNum = 0)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgDivineReq msgDivineReq = new MsgDivineReq();
			msgDivineReq.IsFree = ((!isFree) ? 2 : 1);
			msgDivineReq.DivineType = divineTypes;
			msgDivineReq.DiceNum = defaultNum;
			byte[] msgCmd = DataHelperEx.ObjectToBytes<MsgDivineReq>(msgDivineReq);
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DIVINE, msgCmd);
		}

		/// <summary>
		/// list defaults to null and is passed through unchanged, so a call with only types sends a
		/// null m_recyclelist.
		/// </summary>
		public void CMD_SPR_GOODS_RECYCLERequest(int types, List<long> list = null)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgBagGoodsRecycleReq msgBagGoodsRecycleReq = new MsgBagGoodsRecycleReq();
			msgBagGoodsRecycleReq.m_type = types;
			msgBagGoodsRecycleReq.m_recyclelist = list;
			byte[] msgCmd = DataHelperEx.ObjectToBytes<MsgBagGoodsRecycleReq>(msgBagGoodsRecycleReq);
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GOODS_RECYCLE, msgCmd);
		}

		/// <summary>
		/// Site is stored as m_bagType. CMD_ELEMENT_SOUL_STONE_LEVEL_UP fills the same two fields
		/// but sends under 17302 instead of 17301.
		/// </summary>
		public void CMD_ELEMENT_GUARD_STONE_LEVEL_UP(long dbId, int Site)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgGuardStoneLevelUpReq msgGuardStoneLevelUpReq = new MsgGuardStoneLevelUpReq();
			msgGuardStoneLevelUpReq.m_goodsDbId = dbId;
			msgGuardStoneLevelUpReq.m_bagType = Site;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<MsgGuardStoneLevelUpReq>(msgGuardStoneLevelUpReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17301));
		}

		public void CMD_ELEMENT_SOUL_STONE_LEVEL_UP(long dbId, int Site)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgSoulStoneLevelUpReq msgSoulStoneLevelUpReq = new MsgSoulStoneLevelUpReq();
			msgSoulStoneLevelUpReq.m_goodsDbId = dbId;
			msgSoulStoneLevelUpReq.m_bagType = Site;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<MsgSoulStoneLevelUpReq>(msgSoulStoneLevelUpReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17302));
		}

		/// <summary>
		/// ShowNetWaiting(null, false) is called before the Data.PlayGame check, so it runs even
		/// when the request is not sent.
		/// </summary>
		public void CMD_ELEMENT_STONE_RECYCLE(List<long> list)
		{
			AldaRix.GameFramework.Logic.Super.ShowNetWaiting(null, false);
			if (!Data.PlayGame)
			{
				return;
			}
			MsgStoneRecycleReq msgStoneRecycleReq = new MsgStoneRecycleReq();
			msgStoneRecycleReq.m_goodsList = list;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<MsgStoneRecycleReq>(msgStoneRecycleReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17303));
		}

		/// <summary>
		/// Sends only the session role ID, under 17305. CMD_ELEMENT_GUARD_GET_MAIN_SETTIME sends
		/// the same text under 17307.
		/// </summary>
		public void CMD_ELEMENT_GUARD_GET_PORPS()
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				this.CurrentSession.RoleID
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 17305));
		}

		/// <summary>
		/// The dbId argument is written to m_index, not to a goods database ID field.
		/// </summary>
		public void CMD_ELEMENT_GUARD_SET_MAIN(int dbId)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			MsgSetMainGuardReq msgSetMainGuardReq = new MsgSetMainGuardReq();
			msgSetMainGuardReq.m_index = dbId;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<MsgSetMainGuardReq>(msgSetMainGuardReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 17306));
		}

		public void CMD_ELEMENT_GUARD_GET_MAIN_SETTIME()
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				this.CurrentSession.RoleID
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 17307));
		}

		/// <summary>
		/// CMD_SOUL_BEAST_UPGRADE_BATCH builds an identical SoulBeastUpgradeReqProto. Only the
		/// command code, 15203 here and 15205 there, separates the two requests.
		/// </summary>
		public void CMD_SOUL_BEAST_UPGRADE(int id, long dbId)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			SoulBeastUpgradeReqProto soulBeastUpgradeReqProto = new SoulBeastUpgradeReqProto();
			soulBeastUpgradeReqProto.SoulBeastID = id;
			soulBeastUpgradeReqProto.dbid = dbId;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<SoulBeastUpgradeReqProto>(soulBeastUpgradeReqProto);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 15203));
		}

		public void CMD_SOUL_BEAST_UPGRADE_BATCH(int id, long dbId)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			SoulBeastUpgradeReqProto soulBeastUpgradeReqProto = new SoulBeastUpgradeReqProto();
			soulBeastUpgradeReqProto.SoulBeastID = id;
			soulBeastUpgradeReqProto.dbid = dbId;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<SoulBeastUpgradeReqProto>(soulBeastUpgradeReqProto);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 15205));
		}

		/// <summary>
		/// Carries only the soul beast ID, under command 15204.
		/// </summary>
		public void CMD_SOUL_BEAST_ADVANCE(int id)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			SoulBeastAdvacneReqProto soulBeastAdvacneReqProto = new SoulBeastAdvacneReqProto();
			soulBeastAdvacneReqProto.SoulBeastID = id;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<SoulBeastAdvacneReqProto>(soulBeastAdvacneReqProto);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 15204));
		}
		/// <summary>
		/// Each storage method from here through SendRequestGoodSplitData checks two things before
		/// sending: Data.PlayGame, and that GameUIFrameLogic has a non-null Net. Each then sends
		/// through its SendMessage.
		/// </summary>
		public void SendUnLockCangKu(int id)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			if (GameUIFrameLogic.GetInstance().Net == null)
			{
				return;
			}
			MsgBagUnlockReq msgBagUnlockReq = new MsgBagUnlockReq();
			msgBagUnlockReq.m_type = id;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_UNLOCK, DataHelperEx.ObjectToBytes<MsgBagUnlockReq>(msgBagUnlockReq));
		}
		/// <summary>
		/// Asks for the goods of one bag, whose type is passed as id and stored in m_type.
		/// </summary>
		public void SendRequestCangKuData(int id)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			if (GameUIFrameLogic.GetInstance().Net == null)
			{
				return;
			}
			MsgBagGoodsDataReq msgBagGoodsDataReq = new MsgBagGoodsDataReq();
			msgBagGoodsDataReq.m_type = id;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_GET_GOODS, DataHelperEx.ObjectToBytes<MsgBagGoodsDataReq>(msgBagGoodsDataReq));
		}
		/// <summary>
		/// index goes into m_type, the same field the other storage requests use to pick a bag
		/// type.
		/// </summary>
		public void SendResetCangKuData(int index)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			if (GameUIFrameLogic.GetInstance().Net == null)
			{
				return;
			}
			MsgBagResetReq msgBagResetReq = new MsgBagResetReq();
			msgBagResetReq.m_type = index;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_RESET, DataHelperEx.ObjectToBytes<MsgBagResetReq>(msgBagResetReq));
		}
		/// <summary>
		/// Argument order does not match field order: sid becomes m_src_type and bid becomes
		/// m_dest_type. For example, SendMoveCangKuData(55, 2, 1) moves item 55 from type 1 to type
		/// 2 at index 0, because pos defaults to 0.
		/// </summary>
		public void SendMoveCangKuData(long dbid, int bid, int sid, int pos = 0)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			if (GameUIFrameLogic.GetInstance().Net == null)
			{
				return;
			}
			MsgBagGoodsMoveReq msgBagGoodsMoveReq = new MsgBagGoodsMoveReq();
			msgBagGoodsMoveReq.m_goodsDbId = dbid;
			msgBagGoodsMoveReq.m_src_type = sid;
			msgBagGoodsMoveReq.m_dest_type = bid;
			msgBagGoodsMoveReq.m_dest_index = pos;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_MOVE_GOODS, DataHelperEx.ObjectToBytes<MsgBagGoodsMoveReq>(msgBagGoodsMoveReq));
		}
		/// <summary>
		/// Requests a move of all goods from type sid to type dist. dist defaults to 0 when
		/// omitted.
		/// </summary>
		public void SendMoveCangKuOnce(int sid, int dist = 0)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			if (GameUIFrameLogic.GetInstance().Net == null)
			{
				return;
			}
			MsgBagGoodsMoveAll msgBagGoodsMoveAll = new MsgBagGoodsMoveAll();
			msgBagGoodsMoveAll.m_src_type = sid;
			msgBagGoodsMoveAll.m_dest_type = dist;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_MOVE_ALLGOODS, DataHelperEx.ObjectToBytes<MsgBagGoodsMoveAll>(msgBagGoodsMoveAll));
		}
		/// <summary>
		/// num goes into m_count and diamond into m_useDiamond exactly as given. Neither value is
		/// range-checked before sending.
		/// </summary>
		public void SendUnLockCangKuGrid(int sid, int num, int diamond)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			if (GameUIFrameLogic.GetInstance().Net == null)
			{
				return;
			}
			MsgBagUnlockGridReq msgBagUnlockGridReq = new MsgBagUnlockGridReq();
			msgBagUnlockGridReq.m_type = sid;
			msgBagUnlockGridReq.m_count = num;
			msgBagUnlockGridReq.m_useDiamond = diamond;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_GRID_UNLOCK, DataHelperEx.ObjectToBytes<MsgBagUnlockGridReq>(msgBagUnlockGridReq));
		}
		/// <summary>
		/// Sends only the bag type, under CMD_SPR_BAG_GRIDTICK.
		/// </summary>
		public void SendSynchronCangKuTime(int sid)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			if (GameUIFrameLogic.GetInstance().Net == null)
			{
				return;
			}
			MsgBagGridTickReq msgBagGridTickReq = new MsgBagGridTickReq();
			msgBagGridTickReq.m_type = sid;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_GRIDTICK, DataHelperEx.ObjectToBytes<MsgBagGridTickReq>(msgBagGridTickReq));
		}
		/// <summary>
		/// Each parameter maps one to one onto the request field of the same name.
		/// </summary>
		public void SendRequestGoodSplitData(long m_dbId, int m_type, int m_splitCount)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			if (GameUIFrameLogic.GetInstance().Net == null)
			{
				return;
			}
			MsgBagGoodsSplitReq msgBagGoodsSplitReq = new MsgBagGoodsSplitReq();
			msgBagGoodsSplitReq.m_dbId = m_dbId;
			msgBagGoodsSplitReq.m_type = m_type;
			msgBagGoodsSplitReq.m_splitCount = m_splitCount;
			GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_GOODS_SPLIT, DataHelperEx.ObjectToBytes<MsgBagGoodsSplitReq>(msgBagGoodsSplitReq));
		}
		/// <summary>
		/// Uses Data.RoleID converted to a string, where other methods pass a numeric role ID to
		/// GetStringWithSplitStr. The text goes out under 3332.
		/// </summary>
		public void CMD_SPR_RA_GET_GOODS_INFORequest()
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				Data.RoleID.ToString()
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 3332));
		}

		/// <summary>
		/// Uses the same ColorfulGiftBGReq payload as the other shop purchases, told apart by
		/// command 3331.
		/// </summary>
		public void CMD_SPR_RA_BUY_GOODSRequest(int id, int num = 1)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			ColorfulGiftBGReq colorfulGiftBGReq = new ColorfulGiftBGReq();
			colorfulGiftBGReq.ID = id;
			colorfulGiftBGReq.Number = num;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<ColorfulGiftBGReq>(colorfulGiftBGReq);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 3331));
		}

		/// <summary>
		/// Sends the same role-ID text as CMD_SPR_RA_GET_GOODS_INFORequest, but under command 3333.
		/// </summary>
		public void CMD_SPR_RA_GET_ACTIIVITY_INFORequest()
		{
			if (!Data.PlayGame)
			{
				return;
			}
			string stringWithSplitStr = TMTools.GetStringWithSplitStr(":", new object[]
			{
				Data.RoleID.ToString()
			});
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, stringWithSplitStr, 3333));
		}

		/// <summary>
		/// Wraps the single id in ReqOne. CMD_SPR_RA_TAKE_TASK_AWARDRequest sends the same shape,
		/// so only 3334 versus 3335 tells the two requests apart.
		/// </summary>
		public void CMD_SPR_RA_TAKE_LOGIN_AWARDRequest(int id)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			ReqOne reqOne = new ReqOne();
			reqOne.ID = id;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<ReqOne>(reqOne);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 3334));
		}

		public void CMD_SPR_RA_TAKE_TASK_AWARDRequest(int id)
		{
			if (!Data.PlayGame)
			{
				return;
			}
			ReqOne reqOne = new ReqOne();
			reqOne.ID = id;
			byte[] cmdBytes = DataHelperEx.ObjectToBytes<ReqOne>(reqOne);
			this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, cmdBytes, 0, cmdBytes.Length, 3335));
		}
	}
}
