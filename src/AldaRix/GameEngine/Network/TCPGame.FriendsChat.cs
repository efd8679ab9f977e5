/*
 * Builds and sends client-to-server commands for NPC clicks and scripts, tasks, teleporting, logs,
 * goods and bag moves, friend lists, chat, reports and rankings. Each command goes out as one
 * TCPGameServerCmds packet through tcpClient.SendData. A payload is either a colon-joined string
 * from TMTools.GetStringWithSplitStr, usually led by CurrentSession.RoleID, or a byte array from a
 * protocol object's toBytes or DataHelperEx.ObjectToBytes, wrapped by MakeTCPOutPacket using
 * tcpClient.OutPacketPool. Every sender except SendJuBaoMsg returns without sending while
 * Global.Data.PlayGame is false. The friend methods read Global.Data.FriendDataList to stop
 * duplicate adds, and some send FriendTranslate messages through GameUIFrameLogic rather than
 * tcpClient; nothing here waits for or reads a server reply.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network.Protocol;
using UnityEngine;
using Server.Tools;
using Server.Data;
using Server;
using Share.Protocol;

namespace AldaRix.GameEngine.Network
{
    public partial class TCPGame : InterfaceNet
    {
        //发送npc点击指令cmd
        public void SpriteClickOnNPC(int mapCode, int roleID, int extensionID)
        {
            // Gate shared by the senders below: while PlayGame is false the call is dropped
            // silently, with no hint shown to the player.
            if (!Global.Data.PlayGame)
                return;

            // The roleID parameter is the clicked NPC and is stored as NpcId, while the sender's
            // own id comes from CurrentSession; the object is serialised by toBytes into a binary
            // packet.
            CS_ClickOn CSClickOn = new CS_ClickOn();
            CSClickOn.RoleId = CurrentSession.RoleID;
            CSClickOn.MapCode = mapCode;
            CSClickOn.NpcId = roleID;
            CSClickOn.ExtId = extensionID;
            byte[] strcmd = CSClickOn.toBytes();

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 0, strcmd.Length, (int)TCPGameServerCmds.CMD_SPR_CLICKED_NPC));
        }

        //发送npc点击指令cmd
        public void SpriteClickOnNPCForLuaTalk(int mapCode, int roleID, int extensionID)
        {
            if (!Global.Data.PlayGame)
                return;
           
            // Carries the same four values as SpriteClickOnNPC, in the order session role, map,
            // NPC, extension, but as text, so the two requests differ in payload format and
            // command id.
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID, 
                                            mapCode, 
                                            roleID, 
                                            extensionID}); 


            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_CLICKED_NPCFORLUATALK));
        }

        //发送脚本执行的cmd
        public void SpriteExcuteNpcLuaFunction(int mapCode, int roleID, int extensionID, int tag, string luaFuncString)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            // Field order is session role, map, NPC, extension, tag, then luaFuncString last.
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID, 
                                            mapCode, 
                                            roleID, 
                                            extensionID,
                                            tag,
                                            luaFuncString}); 


            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NPCEXCUTELUA));
        }

        //发送新任务to npc
        public void SpriteNewTask(int npcID, int taskID)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Payload is session role, NPC id and task id; SpriteYuanBaoCompleteTask below builds
            // the identical string and differs only in command id.
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID, 
                                            npcID, 
                                            taskID});

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWTASK));
        }

        /// <summary>
        /// Same three-field payload as SpriteNewTask, sent under CMD_SPR_TASKYUANBAOADD.
        /// </summary>
        public void SpriteYuanBaoCompleteTask(int npcID, int taskID)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID, 
                                            npcID, 
                                            taskID});

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_TASKYUANBAOADD));
        }

        //清空采集任务待完成数（包括跑环任务和公会采集任务）
        public void CaiJiOneKeyCompleateCmd()
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // The payload is just the session role id.
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID
                                            });

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_YUANBAORESET));
        }
        //发送传送cmd
        public void SpriteMapConversion(int teleportID, int toMapCode,
                                            int toMapX, int toMapY, int toDiection)
        {
            if (!Global.Data.PlayGame)
                return;

            // Teleport id, target map, coordinates and facing travel in one binary SCMapChange
            // packet.
            SCMapChange scmdc = new SCMapChange();
            scmdc.RoleID = CurrentSession.RoleID;
            scmdc.TeleportID = teleportID;
            scmdc.NewMapCode = toMapCode;
            scmdc.ToNewMapX = toMapX;
            scmdc.ToNewMapY = toMapY;
            scmdc.ToNewDiection = toDiection;

            // The flag is set before the packet is sent, and nothing in this method clears it
            // again.
            Global.Data.LeaderTeleporting = true;

            byte[] strcmd = scmdc.toBytes();
            tcpClient.SendData(
                TCPOutPacket.MakeTCPOutPacket(
                    tcpClient.OutPacketPool,
                    strcmd, 0, strcmd.Length, (int)TCPGameServerCmds.CMD_SPR_TRANSPORT));

        }

        //发送副本战斗结束日志
        public void SpriteCopyBattleEndLog(SafeLogNetType logType, string logInfos)
        {
            if (!Global.Data.PlayGame)
                return;

            // Uses Global.Data.roleData.RoleID rather than CurrentSession.RoleID, so roleData must
            // be non-null when this is called.
            ClientMsgWithTLog scmdc = new ClientMsgWithTLog();
            scmdc.nRoleID = Global.Data.roleData.RoleID;
            scmdc.nTLogType = (int)logType;
            scmdc.strTLog = logInfos;

            // Only Battle logs carry the skill string from SkillManager.GetSkillStr; every other
            // log type sends an empty string rather than null.
            if (logType == SafeLogNetType.Battle)   //战斗日志时再上传技能
            {
                scmdc.strSchemeSkills = SkillManager.GetSkillStr();
            }
            else
            {
                scmdc.strSchemeSkills = string.Empty;
            }

            // Serialised with DataHelperEx.ObjectToBytes rather than a toBytes method, then sent
            // as CMD_SPR_SENDTLOG.
            byte[] strcmd = DataHelperEx.ObjectToBytes<ClientMsgWithTLog>(scmdc);
            tcpClient.SendData(
                TCPOutPacket.MakeTCPOutPacket(
                    tcpClient.OutPacketPool,
                    strcmd, 0, strcmd.Length, (int)TCPGameServerCmds.CMD_SPR_SENDTLOG));

        }

        //获取道具
        public void SpriteFairyGetPorps()
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID});

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SYGETEQUIPMENT));
        }

        //购买商品
        public void SpriteBuyGoodsFromSuiShen(int goodsID, int goodsNum,int saleType)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Field order is session role, goods id, count, then saleType.
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, goodsID, goodsNum, saleType });

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_BUYGOODSFROMSHOP));
        }

        //获取副本信息
        public void SpriteQueryFubenInfo()
        {
            if (!Global.Data.PlayGame)
                return;

            // Sends the bare role id text with no separator, since there is only one field.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, CurrentSession.RoleID.ToString(), (int)TCPGameServerCmds.CMD_GETFUBENTIMES));
        }

        //清空潜力点
        public void SpriteClearPoint()
        {
            if (!Global.Data.PlayGame)
                return;

            //发送清空潜力点
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID});

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_CLEARPOINT));
        }

        //推荐点
        public void SpriteRecommendPoint(int nStrengthPoint, int nIntelligencePoint,
                                            int nDexterityPoint, int nConstitutionPoint)
        {
            if (!Global.Data.PlayGame)
                return;

            // The four attribute values are sent as given; nothing here checks them against the
            // role's free points.
            CSPropAddPoint AddPoint = new CSPropAddPoint();
            AddPoint.RoleID = CurrentSession.RoleID;
            AddPoint.Strength = nStrengthPoint;
            AddPoint.Intelligence = nIntelligencePoint;
            AddPoint.Dexterity = nDexterityPoint;
            AddPoint.Constitution = nConstitutionPoint;

            byte[] packet = AddPoint.toBytes();
            tcpClient.SendData(
                TCPOutPacket.MakeTCPOutPacket(
                    tcpClient.OutPacketPool,
                    packet, 0, packet.Length, (int)TCPGameServerCmds.CMD_SPR_PROPADDPOINT));
        }

        /// <summary>
        /// 处理商品
        /// </summary>
        /// <param name="modType">1:upd修改 2:add添加 3:del删除</param>
        /// <param name="goodsID">商品ID</param>
        public void SpriteModGoods(int modType, long id, int goodsID, int isusing, int site, int gcount, int bagIndex, string extraParams = "")
        {
            if (!Global.Data.PlayGame)
                return;


            string strcmd = string.Empty;
            // Nine fields in fixed order; extraParams defaults to an empty string, so it is never
            // null when joined as the ninth field.
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID,
                                            modType,
                                            id,
                                            goodsID,                                            
                                            isusing,
                                            site,
                                            gcount,
                                            bagIndex,
                                            extraParams});


            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_MODIFYGOODS));
        }

        /// <summary>
        /// Unlike the other senders, the payload is the caller-supplied _roleID text, not
        /// CurrentSession.RoleID.
        /// </summary>
        public void SpriteMoveToBag(string _roleID)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = _roleID;

            //发送cmd
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ZHUANGBEITOBANGBEI));
        }

        public void CangKuToBag()
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = CurrentSession.RoleID.ToString();
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPRMOVECANGKUGOODSTOBAG));
        }

        //拆分物品
        public void SpriteSplitGoods(long id, int site, int goodsID, int newNum)
        {
            if (!Global.Data.PlayGame)
                return;


            string strcmd = string.Empty;
            // newNum is passed through unchecked and is not compared with the stack's current
            // count here.
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID,
                                            id,
                                            site,
                                            goodsID,
                                            newNum});

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_SPLITGOODS));
        }

        //完成任务
        public void SpriteCompleteTask(int npcID, int taskID, int dbID, int useYuanBao)
        {
            if (!Global.Data.PlayGame)
                return;


            string strcmd = string.Empty;
            // useYuanBao is sent as an int in the fifth field; no local check is made on task
            // state or currency.
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID, 
                                            npcID, 
                                            taskID, 
                                            dbID, 
                                            useYuanBao});


            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_COMPLETETASK));
        }

        //获取好友列表
        public void SpriteGetFriends(SerchType serchType = SerchType.Serch_NULL)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // serchType is cast to its int value, and Serch_NULL is sent when the caller omits it.
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, (int)serchType });

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_QUERYFRIENDS));
        }

        //添加好友
        public void SpriteAddFriend(long dbID, string otherName, int friendType = 0)
        {
            if (!Global.Data.PlayGame)
                return;

            // Only the Friends type does anything: it forwards to SpriteOneKeyAddFriendCmd with
            // SearchFriends, which maps back to FriendType.Friends, and dbID.ToString() fills the
            // roleids slot; any other friendType returns without sending.
            if (friendType == (int)FriendType.Friends)
            {
                SpriteOneKeyAddFriendCmd(FriendsSearchResultDataSource.SearchFriends, dbID.ToString(), otherName);
            }
        }

        //通过ID添加“好友、仇人、黑名单”
        public void SpriteAddFriendByID(long dbID, int roleID, int friendType)
        {
            if (!Global.Data.PlayGame)
                return;

            // The capacity check applies to every type except Friends: when the local count for
            // that type already equals or exceeds its maximum, a hint naming the list is shown and
            // nothing is sent.
            if (friendType != (int)FriendType.Friends)
            {
                int iCount = FriendsManager.GetFriendsCountByType(friendType);
                int iMax = FriendsManager.GetMaxCountByFriendType((FriendType)friendType);
                if (iCount >= iMax)//可能因为超出最大数量限制而无法添加
                {
                    string friendTypeName = FriendsManager.GetNameByFriendType((FriendType)friendType);
                    Super.HintMainText(string.Format(Localization.Get("STR_LIEBIAOYIMANCAOZUO2213"), friendTypeName));
                    return;
                }
            }

            //判断列表中已经存在
            if (Global.Data.FriendDataList != null)
            {
                // The first entry with the same OtherRoleID decides. A matching type stops with an
                // already-in-list hint. A different type sends a FriendTranslate with nOpType 2,
                // the op SpriteRemoveFriend also uses, then breaks and falls through to the add
                // below. Example: role 42 stored as Enemy and added as Shield sends op 2 for 42,
                // then op 3 for 42.
                foreach (FriendData data in Global.Data.FriendDataList)
                {
                    if (data.OtherRoleID == roleID && data.FriendType == friendType)
                    {
                        string friendTypeName = FriendsManager.GetNameByFriendType((FriendType)friendType);
                        Super.HintMainText(data.OtherRoleName + Localization.Get("STR_YIJINGZAI2214") + friendTypeName + Localization.Get("STR_LIEBIAOZHONG2215"));
                        return;
                    }
                    else if (data.OtherRoleID == roleID && data.FriendType != friendType)
                    {
                        FriendTranslate frinedCS = new FriendTranslate();
                        frinedCS.nOpType = 2;
                        frinedCS.nRoleID = CurrentSession.RoleID;
                        frinedCS.nTargetRoleIDs = new List<int> { roleID };
                        frinedCS.nFriendType = friendType;

                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TRANSLATE_FRIEND, DataHelperEx.ObjectToBytes<FriendTranslate>(frinedCS));

                        break;
                    }
                }
            }
            



            // Friends go out as a colon string with the role id as text and an empty name field;
            // every other type goes as a FriendTranslate with nOpType 3 through GameUIFrameLogic
            // rather than tcpClient directly.
            if (friendType == (int)FriendType.Friends)
            {
                string strcmd = string.Empty;
                strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, friendType, roleID.ToString(), string.Empty });
                tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_FRIEND_ADD));
            }
            else
            {

                FriendTranslate frinedCS = new FriendTranslate();
                frinedCS.nOpType = 3;
                frinedCS.nRoleID = CurrentSession.RoleID;
                frinedCS.nTargetRoleIDs = new List<int> { roleID };
                frinedCS.nFriendType = friendType;

                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TRANSLATE_FRIEND, DataHelperEx.ObjectToBytes<FriendTranslate>(frinedCS));
            }
        }

        //删除好友
        public void SpriteRemoveFriend(long dbID)
        {
            if (!Global.Data.PlayGame)
                return;
            // Without a list no dbID can be resolved, so nothing is sent.
            if (Global.Data.FriendDataList == null)
                return;

            //先通过dbID找到客户端好友列表找到对应的roleId

            int otherRoleId = -1;
            // Resolves dbID to the other role's id through the first matching entry; otherRoleId
            // stays -1 when no entry matches.
            for (int i = 0; i < Global.Data.FriendDataList.Count; i++)
            {
                FriendData friendData = Global.Data.FriendDataList[i];
                if (friendData.DbID == dbID)
                {
                    otherRoleId = friendData.OtherRoleID;
                    break;
                }
            }
            // Skips any id of zero or below, not just the -1 sentinel.
            if (otherRoleId <= 0)
                return;

            // nFriendType is left unset here, unlike the op 2 messages in the add methods, which
            // set it to the new type.
            FriendTranslate frinedCS = new FriendTranslate();
            frinedCS.nOpType = 2;
            frinedCS.nRoleID = CurrentSession.RoleID;
            frinedCS.nTargetRoleIDs = new List<int> { otherRoleId };

            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TRANSLATE_FRIEND, DataHelperEx.ObjectToBytes<FriendTranslate>(frinedCS));
        }
       

        //搜索好友
        public void SpriteOneKeyFindFriendCmd()
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // Same command as SpriteSearchFriendCmd, but with a data source of 0 and no search
            // string field.
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, (int)0});
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_FRIEND_SERCH));

        }

        //搜索好友
        public void SpriteSearchFriendCmd(FriendsSearchResultDataSource dataSource, string searchStr)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // searchStr is joined unchanged as the third field after the data source's int value.
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, (int)dataSource, searchStr });
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_FRIEND_SERCH));

        }

        //一键添加好友
        public void SpriteOneKeyAddFriendCmd(FriendsSearchResultDataSource dataSource, string roleids, string roleNames)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            int friendType = 0;

            // Maps the search source to a friend type; a source not listed here leaves friendType
            // at 0.
            switch (dataSource)
            {
                case FriendsSearchResultDataSource.OneKeyFriends:
                    friendType = (int)FriendType.Friends;
                    break;
                case FriendsSearchResultDataSource.SearchFriends:
                    friendType = (int)FriendType.Friends;
                    break;
                case FriendsSearchResultDataSource.SearchEnemy:
                    friendType = (int)FriendType.Enemy;
                    break;
                case FriendsSearchResultDataSource.SearchShield:
                    friendType = (int)FriendType.Shield;
                    break;
            }
            List<int> roleids_ = new List<int>();
            // roleids is a comma-separated id list, and each piece goes through Convert.ToInt32,
            // which throws FormatException for an empty or non-numeric piece. For example, "101,"
            // fails on its empty second piece before anything is sent.
            foreach (string roleid in roleids.Split(','))
            {
                int roleid_ = Convert.ToInt32(roleid);
                roleids_.Add(roleid_);
            }
            //判断列表中已经存在
            if (Global.Data.FriendDataList != null)
            {
                // Each parsed id is checked against the local list. A matching entry of the same
                // type shows a hint and returns from the whole method, so no add is sent for any
                // id, though op 2 messages already sent for earlier ids stay sent. A matching
                // entry of another type sends op 2 for that id and the loop moves to the next id.
                for (int i = 0; i < roleids_.Count; i++)
                {
                    int otherRoleID = roleids_[i];
                    foreach (FriendData data in Global.Data.FriendDataList)
                    {
                        if (data.OtherRoleID == otherRoleID)
                        {
                            if (data.FriendType == friendType)
                            {
                                string friendTypeName = FriendsManager.GetNameByFriendType((FriendType)friendType);
                                Super.HintMainText(data.OtherRoleName + Localization.Get("STR_YIJINGZAI2214") + friendTypeName + Localization.Get("STR_LIEBIAOZHONG2215"));
                                return;
                            }
                            else
                            {
                                FriendTranslate frinedCS = new FriendTranslate();
                                frinedCS.nOpType = 2;
                                frinedCS.nRoleID = CurrentSession.RoleID;
                                frinedCS.nTargetRoleIDs = new List<int> { otherRoleID };
                                frinedCS.nFriendType =friendType;

                                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TRANSLATE_FRIEND, DataHelperEx.ObjectToBytes<FriendTranslate>(frinedCS));

                                break;
                            }
                        }
                    }
                }
            }
            // Example: roleids "101,102" for Friends, with 102 stored as Enemy, sends op 2 for
            // 102, then one CMD_SPR_FRIEND_ADD carrying the original "101,102" string and
            // roleNames. Other types instead send the parsed list in a single op 3 message.
            if (friendType == (int)FriendType.Friends)
            {
                strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, friendType, roleids, roleNames });

                tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_FRIEND_ADD));
            }
            else
            {
                FriendTranslate frinedCS = new FriendTranslate();
                frinedCS.nOpType = 3;
                frinedCS.nRoleID = CurrentSession.RoleID;
                frinedCS.nTargetRoleIDs = roleids_;
                frinedCS.nFriendType = friendType;

                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TRANSLATE_FRIEND, DataHelperEx.ObjectToBytes<FriendTranslate>(frinedCS));
            }

        }

        //鼠标点击GoodsPack
        public void SpriteClickOnGoodsPack(int autoID, int openState)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // openState is forwarded as given after autoID.
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, autoID, openState });
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_CLICKED_GOODSPACK));
        }

        //拾取物品
        public void SpriteGetThing(int autoID,long GoodsID)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // GoodsID is a long and is joined as the third field after autoID.
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, autoID, GoodsID });
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETTHINGS));
        }

        //发送更新优先PK模式cmd
        public void SpriteUpdatePKMode(int pkMode)
        {
            if (!Global.Data.PlayGame)
                return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, pkMode });
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_UPDATEPKMODE));
        }


        //发送任务接受cmd
        public void SpriteGetNewTaskData()
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID });
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_GETNEWTASK));
        }

        //发送放弃任务cmd
        public void SpriteAbandonTask(int dbID, int taskID)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // dbID comes before taskID here, the reverse of the NPC-then-task order in
            // SpriteNewTask.
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, dbID, taskID });
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_ABANDONTASK));
        }

        //发送任务cmd
        public void SpriteModTask(int dbID, int taskID, int focus)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // focus is the fourth field after dbID and taskID.
            strcmd = TMTools.GetStringWithSplitStr(":", new object[] { CurrentSession.RoleID, dbID, taskID, focus });
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_MODTASK));
        }

        //发送聊天cmd
        public void SpriteSendChat(int index, string fromRoleName, string toRoleName, string text, ChatType chatType = ChatType.TextOrSymbol, ChatMsgState chatState = ChatMsgState.Default, string strFileID = "", float fLength = 0)
        {

            if (!Global.Data.PlayGame)
                return;

            // A send with index 5 is refused locally when the role's level is below ChatManager's
            // MinLevelForSendPrivateMessage, with a hint that shows that level.
            if (index == 5)//是私聊
            {
                if (Global.Data.roleData.Level < ChatManager.GetInstance().MinLevelForSendPrivateMessage)
                {
                    //等级不够,提示不能发送私聊
                    Super.HintMainText(string.Format(Localization.Get("STR_DADAOJIZHIHOUCAI0"), ChatManager.GetInstance().MinLevelForSendPrivateMessage));
                    return;
                }
            }
            // Every ASCII colon in the text becomes a full-width colon before the text is stored
            // in Content.
            text = Global.StringReplaceAll(text, ":", "：");

            ChatMsgData scCP = new ChatMsgData();
            scCP.ChatIndex = index;
            scCP.FromRoleName = fromRoleName;
            scCP.ToRoleName = toRoleName;
            scCP.Content = text;
            scCP.chatType = (int)chatType;
            scCP.State = (int)chatState;
            scCP.vipLevel = Global.Data.roleData.VIPLevel;
            scCP.Occupation = Global.Data.roleData.Occupation;
            scCP.RoleSex = Global.Data.roleData.RoleSex;
            scCP.FromRoleZoneID = Global.Data.roleData.ZoneID;
            scCP.strVoiceFileID = strFileID;
            // Voice length is rounded up to a whole number: 2.1 becomes 3, and 0 stays 0.
            scCP.nVoiceLength = Mathf.CeilToInt(fLength);
            //如果是在私聊状态下，对方listJunZhuID发送信息给自己时，要把私聊对方的roleID(即listJunZhuID)发送给服务器
            if (index == 5 && toRoleName == ChatManager.GetInstance().CurPrivateChatName)
            {
                // ToRoleID is filled only when toRoleName matches ChatManager's current private
                // chat name; otherwise it keeps the ChatMsgData default.
                scCP.ToRoleID = ChatManager.GetInstance().CurPrivateChatRoleID;
            }

            QQVIP qqvip = TencentPluginMgr._QQvip;
            int qqVipType = 0;
            // Super is tested first, so a player flagged as both gets the SVIP value, and one with
            // neither flag sends 0.
            if (qqvip.Super)
                qqVipType = (int)EmQQVipType.emQQVipType_SVIP;
            else if (qqvip.Normal)
                qqVipType = (int)EmQQVipType.emQQVipType_VIP;


            scCP.QQVip = qqVipType;


            //私聊需求区id
            if (index == 5)
            {
                // The receiver's zone id is looked up by name, and only when index is 5.
                scCP.ToRoleZoneID = ChatManager.GetInstance().GetPrivateRoleZoneID(scCP.ToRoleName);
            }

            if (chatState == ChatMsgState.Voice)
            {
                // Voice messages override ChatIndex with the Map channel after the index-based
                // fields are set, but the command choice below still reads the original index
                // parameter.
                scCP.ChatIndex = (int)ENUM_ChatChannel.Map;
            }

            byte[] strcmd = DataHelperEx.ObjectToBytes<ChatMsgData>(scCP);
            // Only index 1 uses CMD_SPR_SENDCHAT; every other index, including 5, goes out as
            // CMD_SPR_CHATTOONE with the same payload. Example: a voice message with index 1 is
            // stored with the Map channel yet still sent as CMD_SPR_SENDCHAT.
            if (index == 1)
            {
                //区聊
                tcpClient.SendData(
                    TCPOutPacket.MakeTCPOutPacket(
                        tcpClient.OutPacketPool,
                        strcmd, 0, strcmd.Length, (int)TCPGameServerCmds.CMD_SPR_SENDCHAT));
            }
            else
            {
                tcpClient.SendData(
                    TCPOutPacket.MakeTCPOutPacket(
                        tcpClient.OutPacketPool,
                        strcmd, 0, strcmd.Length, (int)TCPGameServerCmds.CMD_SPR_CHATTOONE));
            }
        }

        /// <summary>
        /// Builds a PlayerReportData and sends it without the PlayGame check the other senders
        /// have, so it goes out whenever it is called.
        /// </summary>
        public void SendJuBaoMsg(int roleId, string name, int serverId, List<int> _type,string chatMsg,string content)
        {
            PlayerReportData scCP = new PlayerReportData();
            scCP.TargetRoleID = roleId;
            scCP.TargetRoleName = name;
            scCP.TargetServerID = serverId;
            scCP.Types = _type;
            scCP.ChatMsg = chatMsg;
            scCP.Content = content;

            byte[] strcmd = DataHelperEx.ObjectToBytes<PlayerReportData>(scCP);
            tcpClient.SendData(
                TCPOutPacket.MakeTCPOutPacket(
                    tcpClient.OutPacketPool,
                    strcmd, 0, strcmd.Length, (int)TCPGameServerCmds.CMD_SPR_REPORTPLAYER));
        }

        //发送获取排行榜数据cmd
        public void SendGetRealTimePriorityInScene(int type)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            // The payload is only the type value formatted through a single {0} placeholder; no
            // role id is included.
            strcmd = Server.Tools.StringUtil.substitute("{0}", new object[] { type });

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_REALTIMERIORITYINSCENE));
            
        }


        //发送战斗外使用商品命令
        public void SpriteUseGoods(long id, int goodsID, int usenum = 1)
        {
            // Global.Data is null-checked only here; the other senders read it directly.
            if (Global.Data == null)
                return;
            if (!Global.Data.PlayGame)
                return;

            if (Global.Data.roleData != null)
            {
                // Only goodsID 1015 is blocked, and only when roleData is present and NewLifeV is
                // already at or above NewMaxLifeV; a hint is shown instead of sending.
                if (goodsID == 1015 && Global.Data.roleData.NewMaxLifeV <= Global.Data.roleData.NewLifeV)
                {
                    Super.HintMainText(Localization.Get("STR_NINDANGQIANXUELIANGYI2216"));
                    return;
                }
            }

            CS_SprUseGoods content = new CS_SprUseGoods();
            content.RoleId = CurrentSession.RoleID;
            content.DbId = id;
            content.GoodsId = goodsID;
            content.UseNum = usenum;

            byte[] strcmd = content.toBytes();

            tcpClient.SendData(
                TCPOutPacket.MakeTCPOutPacket(
                    tcpClient.OutPacketPool,
                    strcmd, 0, strcmd.Length, (int)TCPGameServerCmds.CMD_SPR_USEGOODS));
        }

        //使用物品通用接口，省去了以前单一物品使用用多协议去支持实现改模式
        //当前只针对战斗之外的物品使用，主要原因：战斗内物品使用是放到战斗中的，走其他流程
        public void SpriteUseMultiGoods(int tableId, int usenum = 1)
        {
            if (!Global.Data.PlayGame)
                return;

            // GetUseGoodsData returns the entries to use for this table id and count. One
            // CMD_SPR_USEGOODS packet is sent per entry, with that entry's db id and count and
            // with GoodsId set to tableId. A null or empty result sends nothing.
            List<GoodsManager.GoodsUseData> goodUseDataList = GoodsManager.GetUseGoodsData(tableId, usenum);
            if (goodUseDataList != null && goodUseDataList.Count > 0)
            {
                for (int i = 0; i < goodUseDataList.Count; i++)
                {
                    CS_SprUseGoods content = new CS_SprUseGoods();
                    content.RoleId = CurrentSession.RoleID;
                    content.DbId = goodUseDataList[i].goodsDbId;
                    content.GoodsId = tableId;
                    content.UseNum = goodUseDataList[i].count;

                    byte[] strcmd = content.toBytes();

                    tcpClient.SendData(
                        TCPOutPacket.MakeTCPOutPacket(
                            tcpClient.OutPacketPool,
                            strcmd, 0, strcmd.Length, (int)TCPGameServerCmds.CMD_SPR_USEGOODS));
                }
            }
        }

        /// <summary>
        /// Calls still send a colon string of session role, tableId and usenum under
        /// CMD_SPR_USEGOODSBYTABLEID.
        /// </summary>
        [Obsolete("服务器不支持这么用，没写相应的逻辑 see SpriteUseMultiGoods")]
        public void UseGoodByTableId(int tableId, int usenum = 1)
        {
            if (!Global.Data.PlayGame)
                return;

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(
                        ":", new object[]   {
                                            CurrentSession.RoleID,
                                            tableId,
                                            usenum
                                            });

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_USEGOODSBYTABLEID));
        }
    }
}
