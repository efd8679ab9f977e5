/*
 * Builds and sends outbound requests from the client to the game server for many separate
 * features, each method standing alone with no state of its own. Every method first returns early
 * unless Global.Data.PlayGame is set. It then builds a payload in one of two ways: a string passed
 * with ':' as the separator to TMTools.GetStringWithSplitStr, or a request object serialized with
 * DataHelper.ObjectToBytes. Most methods hand the payload to
 * GameUIFrameLogic.GetInstance().SendMessage with a TCPGameServerCmds constant. Some instead wrap
 * it in a TCPOutPacket from tcpClient.OutPacketPool under a numeric command id and pass it
 * straight to tcpClient.SendData. Role ids are read from Global.Data.roleData, Global.Data.RoleID
 * or CurrentSession, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network.Protocol;
using Server.Data;
using DataHelper = DataHelperEx;
using System.Net.NetworkInformation;

namespace AldaRix.GameEngine.Network
{
    public partial class TCPGame : InterfaceNet
    {
        /// <summary>
        /// Puts DbID ahead of type in the payload, the reverse of the parameter order, so the
        /// server reads the record id first.
        /// </summary>
        public void CMD_SPR_MOUNTLIST_NEWLEVELUP(int type, long DbID)
        {
            // Global.Data is read here without a null test, so this method relies on Global.Data
            // already existing.
            if (!Global.Data.PlayGame)
                return;


            string strCmd = string.Empty;
            strCmd = TMTools.GetStringWithSplitStr(":", DbID, type);

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOUNTSV2NEWLEVELUP, strCmd);
        }

        /// <summary>
        /// 发送跨服功能开启状态
        /// </summary>
        public void SendRequestKuaFuCondition()
        {
            if (!Global.Data.PlayGame)
                return;
            // Sends nothing when Global.isKuaFuMap(-1, true) is true, so the condition query goes
            // out only when that check fails.
            if (Global.isKuaFuMap(-1, true))
            {
                return;
            }
            // The payload is an empty string: the command carries no role id or other field.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_KUAFU_CONDITION, "");
        }

        /// <summary>
        /// Sends the same single-field payload (the role id) as SendDailyZhiGouGift; only the
        /// command constant differs.
        /// </summary>
        public void SendDailyZhiGouInfo()
        {
            if (!Global.Data.PlayGame)
                return;

            string strCmd = string.Empty;
            strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_DAILY_ZHIGOU_INFO, strCmd);     
        }

        /// <summary>
        /// Shares its payload shape with SendDailyZhiGouInfo but sends it under the free-gift
        /// command.
        /// </summary>
        public void SendDailyZhiGouGift()
        {
            if (!Global.Data.PlayGame)
                return;

            string strCmd = string.Empty;
            strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_DAILY_ZHIGOU_FREE_GIFT, strCmd);     
        }

        #region 跑马灯公告相关 PaoMaDengGongGaoManager
        public void SendPLGongGao(int id)
        {
            // Global.Data is tested for null before PlayGame is read, so a missing data object
            // makes the method return instead of throwing here.
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            ClickFaceNoticeData CmdClientInfo = new ClickFaceNoticeData();
            // The page value is the caller's id unchanged; ReturnPLGongGao uses the same field
            // with a fixed -1.
            CmdClientInfo.Page = id;
            // RoleID is filled only when roleData exists; otherwise the object is serialized with
            // whatever RoleID value a new ClickFaceNoticeData holds.
            if (Global.Data != null && Global.Data.roleData != null)
            {
                CmdClientInfo.RoleID = Global.Data.roleData.RoleID;
            }
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CLICK_FACE_NOTICE, DataHelper.ObjectToBytes<ClickFaceNoticeData>(CmdClientInfo));
        }

        /// <summary>
        /// Builds the same ClickFaceNoticeData shape as SendPLGongGao but sends it under the return
        /// command.
        /// </summary>
        public void ReturnPLGongGao()
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            ClickFaceNoticeData CmdClientInfo = new ClickFaceNoticeData();
            // Page is always -1 here, whatever notice is currently shown.
            CmdClientInfo.Page = -1;
            if (Global.Data != null && Global.Data.roleData != null)
            {
                CmdClientInfo.RoleID = Global.Data.roleData.RoleID;
            }
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RETURN_FACE_NOTICE, DataHelper.ObjectToBytes<ClickFaceNoticeData>(CmdClientInfo));
        }
        #endregion

        /// <summary>
        /// 记录跳过剧情tlog
        /// </summary>
        public void SendClickSkipPlotTlog(int storyId, int storyIndex)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            // The role id is optional, as in the notice requests; the story id and index are
            // always set from the arguments.
            ClickSkipPlotData DataInfo = new ClickSkipPlotData();
            if (Global.Data != null && Global.Data.roleData != null)
            {
                DataInfo.RoleID = Global.Data.roleData.RoleID;
            }
            DataInfo.StoryId = storyId;
            DataInfo.StoryIndex = storyIndex;
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CLICK_SKIP_PLOT_TLOG, DataHelper.ObjectToBytes<ClickSkipPlotData>(DataInfo));
        }

        /// <summary>
        /// Starts a duel invite; negative serverId or zoneId (the defaults) are replaced before
        /// sending.
        /// </summary>
        public void SendQieCuoRequest(int otherRoleId, bool isKuaFu, int serverId = -1, int zoneId = -1)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // A negative serverId becomes 0, and a negative zoneId becomes the role's own ZoneID.
            // For example, with the defaults and a ZoneID of 5, the values sent are 0 and 5.
            int testServerId = serverId < 0 ? 0 : serverId;
            int _zoneId = zoneId < 0 ? Global.Data.roleData.ZoneID : zoneId;

            // The field order is own role id, target role id, server id, zone id, then isKuaFu as
            // a bool value, unlike the confirm request, which turns its flags into 1 or 0.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, otherRoleId, testServerId, _zoneId, isKuaFu);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CHALLENGE_INVITE, strcmd);
            MUDebug.Log("SendQieCuo");
        }

        public void SendQieCuoConfirmRequest(int otherRoleId, bool isTrue, bool isKF)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Both flags are turned into 1 or 0 before joining, so true and false go out as
            // numbers.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, otherRoleId, (isTrue) ? 1 : 0, isKF ? 1 : 0);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CHALLENGE_RESPONSE, strcmd);

        }

        /// <summary>
        /// Serializes the caller's SendRedPacket object as it is; no role id or other field is
        /// added here.
        /// </summary>
        public void SpriteChaXunJiLuCmd(SendRedPacket strCmdData)
        {
            if (!Global.Data.PlayGame)
                return;

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RED_PACKET_SEND, DataHelper.ObjectToBytes<SendRedPacket>(strCmdData));
        }

        public void SpriteChaXunHongBaoListCmd(int index)
        {
            if (!Global.Data.PlayGame)
                return;
            // Payload is role id then the list index.
            string strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, index);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RED_PACKET_GET_LIST, strCmd);
        }

        public void SpriteOpenHongBaoCmd(long HongBaoId, int action)
        {
            if (!Global.Data.PlayGame)
                return;
                   
            // HongBaoId is a long and goes second, followed by the caller's action code, which is
            // sent unchanged.
            string strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, HongBaoId, action);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RED_PACKET_PICK, strCmd);
        }

        public void SpriteRequestHongBaoDetailCmd(long HongBaoId)
        {
            if (!Global.Data.PlayGame)
                return;

            string strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, HongBaoId);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RED_PACKET_LOOK_PICK_RECORD, strCmd);
        }

        //请求打开个人红包历史记录
        public void SpriteRequestHongBaoRecordCmd(int index)
        {
            if (!Global.Data.PlayGame)
                return;

            // Same field layout as the red packet list request, but under the personal-record
            // command.
            string strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, index);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RED_PACKET_GET_MY_RECORD, strCmd);
        }

        //迎新活动信息
        public void RequestNYInfo(int type)
        {
            if (!Global.Data.PlayGame)
                return;

            // The request object carries only the type; the role id is not set here.
            ReqNYActivityData Info = new ReqNYActivityData();
            Info.type = type;

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEWYEAR_INFOS, DataHelper.ObjectToBytes<ReqNYActivityData>(Info));
        }

        //领取奖励
        public void RequestGetNYInfo(int type, int value)
        {
            if (!Global.Data.PlayGame)
                return;

            // Carries the type and value as given; no role id is set on the object.
            ReqNYActivityAwardData Info = new ReqNYActivityAwardData();
            Info.type = type;
            Info.value = value;

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEWYEAR_AWARD, DataHelper.ObjectToBytes<ReqNYActivityAwardData>(Info));
        }

        /// <summary>
        /// The purchase attempt payload is role id, product id, money and the zhigou flag, in that
        /// order.
        /// </summary>
        public void SendZhiGouStateRequest(string productID, int money, int zhigou)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, productID, money, zhigou);
            // When Context.IsTaiWan is set, the request waits for a message box asking the player
            // to confirm their age. The send sits inside the callback passed with that box, so
            // nothing goes out unless that callback runs; the captured strcmd is the one built
            // above.
            if (Context.IsTaiWan)
            {
                TMUITool.MessageBox("請問您是否年滿二十歲？", go => 
                {
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TENCENT_PAY_TRY, strcmd);
                }, null, "是", "否", true, -1, null, null, true);
            }
            else
            {
                // Outside that region the purchase attempt is sent at once.
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TENCENT_PAY_TRY, strcmd);
            }
        }

        public void SendRechargeLog(int ChargeType, int ChargeID)
        {
            if (!Global.Data.PlayGame)
                return;

            // Fills a charge log record from the two arguments and sends it under CMD_CLIENT_LOG,
            // then writes the same values to the Unity log.
            MsgChargeTlog Info = new MsgChargeTlog();
            Info.ChargeType = ChargeType;
            Info.ChargeID = ChargeID;

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CLIENT_LOG, DataHelper.ObjectToBytes<MsgChargeTlog>(Info));
            Debug.LogFormat("海外台湾加,充值记录日志.ChargeType = {0} ChargeID = {1}", ChargeType, ChargeID);
        }

        //锦鲤活动信息
        public void GetJulongInfo()
        {
            if (!Global.Data.PlayGame)
                return;

            // Payload is only the role id.
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_HWREBATE_INFO, strcmd);
        }


        //远征限时特惠
        public void RequestZhiGouHuoDongList()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Only the role id is sent; the item-specific check below adds the item id.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ZHIGOUHUODONGLIST, strcmd);

        }

        public void RequestCanBuyZhiGouItem(int id)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Payload is role id then the item id being checked.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, id);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CANBUYZHIGOU, strcmd);
        }
        public void RequestZhiGouIsOpen()
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ZHIGOUHUODONG_OPENTIME, strcmd);
        }

        /// <summary>
        /// 获取膜拜信息
        /// </summary>
        public void GetMoBaiInfo(int admireHeroType)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            // Takes the role id from CurrentSession rather than Global.Data.roleData, and sends
            // under raw command id 845 on tcpClient directly, bypassing GameUIFrameLogic.
            string strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, admireHeroType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 845));
        }

        /// <summary>
        /// 增加膜拜信息
        /// </summary>
        public void AddMoBaiInfo(int admireHeroType, int admireMoneyType)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            // Same route as GetMoBaiInfo, with the money type added after the hero type and
            // command id 846.
            string strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, admireHeroType, admireMoneyType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 846));
        }

        /// <summary>
        /// 升级阵营技能
        /// </summary>
        public void SendFightTeamSkillUp(int skillID, int upType)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            // The parameter order (skillID, upType) differs from the field assignment order; both
            // are mapped by name onto BangHuiSkillUpgradeReq.
            BangHuiSkillUpgradeReq Info = new BangHuiSkillUpgradeReq();
            Info.Type = upType;
            Info.SkillID = skillID;

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_UPGRADE_BANGHUI_SKILL, DataHelper.ObjectToBytes<BangHuiSkillUpgradeReq>(Info));
        }
        /// <summary>
        /// 要素之心 刷新货币召唤概率
        /// </summary>
        public void ZhaoHuanHeartOfElements(int zhaohuanType)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strCmd = string.Empty;
            // Payload is role id then the summon type.
            strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, zhaohuanType);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_REFINE, strCmd);
        }
        /// <summary>
        /// 请求 要素之心信息
        /// </summary>
        public void HeartOfElementsData()
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strCmd = string.Empty;
            // Payload is only the role id.
            strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID );
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_QUERY_INFO, strCmd);
        }
        /// <summary>
        /// 要素之心 带上 卸下
        /// </summary>
        /// <param name="type">0 为带 1 卸下</param>
        public void HeartOfElementsHandle(int type, int backIndex,long dbId)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strCmd = string.Empty;
            // backIndex is sent before type, the reverse of the parameter order, and dbId comes
            // last.
            strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, backIndex, type, dbId);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_TAKE_UNTAKE, strCmd);
        }

        /// <summary>
        /// 重置要素装备背包
        /// </summary>
        public void UpdateHeartOfElementsBackpack()
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strCmd = string.Empty;
            // Payload is only the role id; the reset carries no slot or item id.
            strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_BAG_RESET, strCmd);
        }

        /// <summary>
        /// 强化
        /// </summary>
        /// <param name="mainElementDBID">主要素id</param>
        /// <param name="StrDBID">原料要素id</param>
        public void ElementQiangHua(long mainElementDBID, List<long> StrDBID)
        {
            // Unlike the nearby element methods, Global.Data is not tested for null before
            // PlayGame is read.
            if (!Global.Data.PlayGame)
                return;

            ElementHeartCultivate DataInfo = new ElementHeartCultivate();
            DataInfo.TargetDBID = mainElementDBID;
            // The caller's list is assigned by reference and serialized right away, so it must
            // hold the material ids before this call.
            DataInfo.GoodsDBIDs = StrDBID;

            byte[] pPackData = DataHelper.ObjectToBytes<ElementHeartCultivate>(DataInfo);
            // Sends the whole serialized buffer, from offset 0 for its full length, under raw
            // command id 2014 on tcpClient.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, pPackData, 0, pPackData.Length, 2014));
        }

        /// <summary>
        /// 开启新草位
        /// </summary>
        public void OpenNewCaoWei(int pos)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strCmd = string.Empty;
            // Payload is role id then the slot position to open.
            strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, pos);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_POS_OPEN, strCmd);
        }

        /// <summary>
        /// 拆分
        /// </summary>
        public void ChaiFenBackpack(long dbId, int newNum)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strCmd = string.Empty;
            // Payload is role id, the item's db id, then the new count.
            strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, dbId, newNum);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_SPLITE_GOODS, strCmd);
        }

        #region 繁荣度

        /// <summary>
        /// 请求繁荣度信息
        /// </summary>
        public void SpriteBoomCmd()
        {
            if (!Global.Data.PlayGame)
                return;

            // Payload is only the role id.
            string strCmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_PROSPERITY_INFOS, strCmd);
        }
        #endregion
        /// <summary>
        /// 请求向先祖之灵输入经验值
        /// </summary>
        public void RequestGURUTALENT_INPUTEXP(long expValue)
        {

            if (!Global.Data.PlayGame)
                return;

            SCTOS_GuruTalent_InputExp _info = new SCTOS_GuruTalent_InputExp();
            // The role id comes from Global.Data.RoleID, not from roleData as in most other
            // methods here.
            _info.nRoleID = Global.Data.RoleID;
            _info.nExpValue = expValue;

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_GURUTALENT_INPUTEXP,  DataHelper.ObjectToBytes<SCTOS_GuruTalent_InputExp>(_info));
        }

        /// <summary>
        /// 请求天赋技能加点
        /// </summary>
        public void RequestCMD_CTOS_GURUTALENT_TALENTSKILLADDPOINT(int skillId, int addPoint)
        {
            if (!Global.Data.PlayGame)
                return;

            SCTOS_GuruTalent_TalentSkillAddPoint _info =  new SCTOS_GuruTalent_TalentSkillAddPoint();
            // Uses the same role id source as the experience request; skill id and point count are
            // sent unchanged.
            _info.nRoleID = Global.Data.RoleID;
            _info.nTalentSkillID = skillId;
            _info.nAddPoint = addPoint ;
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_GURUTALENT_TALENTSKILLADDPOINT, DataHelper.ObjectToBytes<SCTOS_GuruTalent_TalentSkillAddPoint>(_info));
        }

        /// <summary>
        /// 请求清除天赋技能点数
        /// </summary>
        /// <param name="useZuanshi">是否使用钻石 0==普通清除  不为0 则为钻石清除</param>
        public void RequestCMD_CTOS_GURUTALENT_CLEARALLTALENTPOINTS(int useZuanshi=0)
        {

            if (!Global.Data.PlayGame)
                return;

            SCTOS_GuruTalent_ClearAllTalentPoints _info = new SCTOS_GuruTalent_ClearAllTalentPoints();
            _info.nRoleID = Global.Data.RoleID;
            // The caller's value goes into nCanUseDiamond unchanged, so any nonzero value counts
            // as a diamond clear.
            _info.nCanUseDiamond = useZuanshi;

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_GURUTALENT_CLEARALLTALENTPOINTS, DataHelper.ObjectToBytes<SCTOS_GuruTalent_ClearAllTalentPoints>(_info));

        }

        //--------------------0829寒假活动挑战之路相关协议-----------------------
        /// <summary>
        /// 挑战之路信息
        /// </summary>
        public void SendRequestQJZLQuery()
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID );
            // Sent directly on tcpClient under raw command id 3004 with only the role id.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 3004));

        }

        /// <summary>
        /// 进入挑战之路
        /// </summary>
        /// <param name="id">第几个门</param>
        public void SendRequestQJZLItem(int id)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, id);
            // Same route as the query, with the door id added, under command id 3005.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 3005));

        }

        /// <summary>
        /// 翅膀祝福操作
        /// </summary>
        /// <param name="type">0为活动1为开启功能</param>
        public void CMD_SPR_WING_ZHULING(int type)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Payload is role id then the type.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, type);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_WINGZHULING, strcmd);
        }
        
        /// <summary>
        /// 查询诸神奇藏
        /// </summary>
        public void CMD_SPR_THEARCHY_QUERY_REQUEST()
        {
            if (!Global.Data.PlayGame)
                return;
            // Sends a new MsgGodTreasureDrawRecordReq with no fields set; the record request below
            // serializes the same empty type under a different command.
            MsgGodTreasureDrawRecordReq info = new MsgGodTreasureDrawRecordReq();
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GODTREASURE_GETDRAWPOOL, DataHelper.ObjectToBytes<MsgGodTreasureDrawRecordReq>(info));

        }

        /// <summary>
        /// 进行诸神奇藏抽奖
        /// </summary>
        public void CMD_SPR_THEARCHY_DRAW_REQUEST(int type)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Payload is role id then the draw type.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, type);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GODTREASURE_DRAW, strcmd);
        }

        /// <summary>
        /// 获取诸神宝箱抽奖记录
        /// </summary>
        public void CMD_SPR_THEARCHY_RECORD_REQUEST()
        {
            if (!Global.Data.PlayGame)
                return;
            // Same empty request object as the pool query; only the command constant tells the two
            // apart.
            MsgGodTreasureDrawRecordReq info = new MsgGodTreasureDrawRecordReq();
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GODTREASURE_DRAW_RECORD, DataHelper.ObjectToBytes<MsgGodTreasureDrawRecordReq>(info));

        }


        /// <summary>
        /// 诸神宝箱获取幸运排行榜奖励信息
        /// </summary>
        public void CMD_SPR_GODTREASURE_RANK_AWARD_INFO_REQUEST()
        {
            if (!Global.Data.PlayGame)
                return;
            // An empty MsgGodTreasureRankAwardReq is serialized; the command alone identifies the
            // request.
            MsgGodTreasureRankAwardReq info = new MsgGodTreasureRankAwardReq();
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GODTREASURE_RANK_AWARD_INFO, DataHelper.ObjectToBytes<MsgGodTreasureRankAwardReq>(info));

        }

        /// <summary>
        /// 发送塔防 开始扫荡
        /// </summary>
        public void Send_CMD_SPR_TOWER_SWEEP(int type)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Payload is role id then the sweep type.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, type);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TOWER_SWEEP, strcmd);
        }
        #region 鲜花系统
        /// <summary>
        /// 赠送鲜花
        /// </summary>
        /// <param name="targetId">目标</param>
        public void SendFlower(int targetId, int flowerId, int flowerNum, int isHideName)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            // The request object carries sender, target, flower id, count and the hide-name flag
            // as an int.
            FlowerSendReq sendData = new FlowerSendReq();
            sendData.roleId = Global.Data.RoleID;
            sendData.toRoleId = targetId;
            sendData.flowerId = flowerId;
            sendData.flowerNum = flowerNum;
            sendData.hideName = isHideName;
            byte[] data = DataHelperEx.ObjectToBytes<FlowerSendReq>(sendData);
            // Serialized with DataHelperEx directly and sent under raw command id 10245 on
            // tcpClient.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, data, 0, data.Length, 10245));
        }

        /// <summary>
        /// 获取鲜花历史数据
        /// </summary>
        public void GetFlowerHistoryData()
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Payload is only the role id.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_FLOWER_GETLOGINFO, strcmd);
        }

        /// <summary>
        /// Asks for the target role's data before sending flowers, pairing own and other role ids,
        /// sent under raw command id 10248.
        /// </summary>
        public void GetFlowerTargetRoleInfo(int _otherRoleId)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            FlowerRoleReq sendData = new FlowerRoleReq();
            sendData.roleId = Global.Data.RoleID;
            sendData.otherRoleId = _otherRoleId;
            byte[] data = DataHelperEx.ObjectToBytes<FlowerRoleReq>(sendData);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, data, 0, data.Length, 10248));
        }
        #endregion

        /// <summary>
        /// 圣盾进阶
        /// </summary>
        public void CMD_SPR_HOLYSHIELD_UPGRADE(int type)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Payload is role id then the type.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, type);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HOLYSHIELDUP, strcmd);
        }

        /// <summary>
        /// 请求豆换数据信息
        /// </summary>
        public void GetDuiHuanDataInfo()
        {

            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Payload is only the role id.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_CG_GET_EXCHANGE_LIMITS, strcmd);
        }

        /// <summary>
        /// 兑换请求
        /// </summary>
        /// <param name="duihuanId">美豆兑换表主ID</param>
        public void DuiHuanAward(int duihuanId)
        {
            if (Global.Data == null || !Global.Data.PlayGame)
                return;

            // The request object carries only the exchange table id; no role id is set.
            ColorfulGiftEGReq cfbzData = new ColorfulGiftEGReq();
            cfbzData.ID = duihuanId;

            byte[] data = DataHelperEx.ObjectToBytes<ColorfulGiftEGReq>(cfbzData);

            // Sent on tcpClient directly under raw command id 3070, covering the whole serialized
            // buffer.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, data, 0, data.Length, 3070));
        }
    }
}
