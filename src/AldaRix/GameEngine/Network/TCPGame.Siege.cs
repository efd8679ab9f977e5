/*
 * Builds client requests and sends them from the player's session to the game server, one public
 * method per request kind; all are void and none waits for a reply. Most methods first check
 * Global.Data.PlayGame and return without sending when it is false. They then pass their fields to
 * TMTools.GetStringWithSplitStr with ':' as the separator, usually with the role ID first. Each
 * packet leaves by one of two routes: GameUIFrameLogic.SendMessage with a TCPGameServerCmds value,
 * or tcpClient.SendData wrapping the string in a TCPOutPacket from tcpClient.OutPacketPool with a
 * numeric command ID. Some requests call Super.ShowNetWaiting before sending, and the notice
 * request is sent only while BasePlayZone.alreadyRequestedNotice is false.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameFramework.Logic;
using System;
using System.Runtime.CompilerServices;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;

namespace AldaRix.GameEngine.Network
{
    public partial class TCPGame : InterfaceNet
    {
        //查询消费返利请求
        public void QUERY_CONSUME_FANLI()
        {
            // Guard used by most methods here: while Global.Data.PlayGame is false, nothing is
            // sent and no waiting indicator is shown, so calls made outside active play are
            // dropped silently.
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // The waiting indicator appears before the send; when PlayGame is false, the early
            // return above keeps it from appearing.
            Super.ShowNetWaiting(null, false);
            // The only field is the role ID from Global.Data.roleData.
            string cmdData = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            // Goes through GameUIFrameLogic with a named TCPGameServerCmds value, not through
            // tcpClient with a numeric ID.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_CONSUME_FANLI, cmdData);
        }

        //领取消费返利
        public void GET_CONSUME_FANLI()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            Super.ShowNetWaiting(null, false);
            string cmdData = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            // Same single-field payload as the query above; only the command differs, so the
            // command alone tells the server which action is meant.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_CONSUME_FANLI_AWARD, cmdData);
        }

        //查询领取活动信息
        public void QueryActivitySomeInfo(int nTpye)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";

            // nTpye is the second field; for role 1001 and nTpye 3, the fields handed over are
            // 1001 then 3, in that order.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, nTpye);

            // Sent on the raw tcpClient path as numeric command 639, using a packet built from the
            // client's out-packet pool.
            this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, 639));
        }

        /// <summary>
        /// 发送BOSS受到伤害后开awu动画请求
        /// </summary>
        /// <param name="monsterID"></param>
        /// <param name="toMapCode"></param>
        /// <param name="toX"></param>
        /// <param name="toY"></param>
        public void SendEndBossAnimation(int monsterID, int toMapCode, int toX, int toY, int effectX, int effectY, long ticks, int checkCode)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Nine fields, in fixed order: role ID, monsterID, toMapCode, toX, toY, effectX,
            // effectY, ticks, checkCode. The string carries them by position, so reordering the
            // arguments changes what each position holds.
            string strcmd = "";

            //第一个字段是玩家RoleID
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, monsterID, toMapCode, toX, toY, effectX, effectY, ticks, checkCode);

            //向服务器发送
            this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, 641));
        }

        /// <summary>
        /// Sends only the role ID through GameUIFrameLogic and shows no waiting indicator, unlike
        /// GetOldResource below.
        /// </summary>
        public void QueryGetOldResourceInfo()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string cmdData = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_GETOLDRESINFO, cmdData);
        }

        public void GetOldResource(int activeType, int GoldOrZuanShi)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Passes an empty string as the first argument to the waiting indicator, where the
            // consume requests above pass null; both pass false as the second argument.
            Super.ShowNetWaiting("", false);
            // activeType and GoldOrZuanShi follow the role ID, so three fields go out.
            string cmdData = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, activeType, GoldOrZuanShi);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_OLDRESOURCE, cmdData);
        }

        /// <summary>
        /// 发送封魔数据到服务器
        /// </summary>
        public void SendFumoDataToServer(long id, byte isB, byte isY)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // The first field is the literal 1, not the role ID. The single-argument overload
            // below sends 2 on the same command 869, so the two requests share a command and
            // differ only in this leading value.
            string strcmd = "";
            // TYPE1: 提交服务器 格式：CMD_SPR_YANJING_BUFUMO
            strcmd = TMTools.GetStringWithSplitStr(":", (int)1, id, isB, isY);
            // The bytes isB and isY are the third and fourth fields, after id.
            this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, (ushort)869));
        }

        /// <summary>
        /// 发送封魔数据到服务器
        /// </summary>
        public void SendFumoDataToServer(long id)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Type 2 is followed only by id. Neither overload includes the role ID.
            string strcmd = "";
            // TYPE2: 放入背包 格式：CMD_SPR_YANJING_JINBUFUMO
            strcmd = TMTools.GetStringWithSplitStr(":", (int)2, id);

            this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, (ushort)869));
        }
        /// <summary>
        /// 洗练传承装备请求
        /// </summary>
        /// <param name="leftGoodsDbID"></param>
        /// <param name="rightGoodsDbID"></param>
        /// <param name="moneyType"></param>
        public void SpriteEquipWashInheritCmd(long leftGoodsDbID, long rightGoodsDbID, int moneyType)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Fires a local event with localized text before the request is even built, so
            // listeners see it whether or not the server later accepts the request.
            Global.SendEvent("104", Localization.Get("STR_XILIANCHUANCHENGCISHU2236"));

            string strcmd = "";
            // The role ID comes from CurrentSession.RoleID, unlike the earlier methods that read
            // Global.Data.roleData.RoleID; leftGoodsDbID, rightGoodsDbID and moneyType follow in
            // that order.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, leftGoodsDbID, rightGoodsDbID, moneyType);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)647));
        }

        /// <summary>
        /// Sends the role ID and nMapID on command 649.
        /// </summary>
        public void SpriteQueryStoryCopyMapInfoCmd(int nMapID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, nMapID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)649));
        }

        /// <summary>
        /// Pairs with SpriteExecuteImpetrateCmd: this query sends only the role ID on 651, while
        /// the execute request adds three more fields on 652.
        /// </summary>
        public void SpriteQueryImpetrateInfoCmd()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)651));
        }

        /// <summary>
        /// baoType and nSpanType default to 0, so a call with only nParameter still sends four
        /// fields; for example, role 1001 and nParameter 5 gives 1001, 5, 0, 0.
        /// </summary>
        public void SpriteExecuteImpetrateCmd(int nParameter, int baoType = 0, int nSpanType = 0)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, nParameter, baoType, nSpanType);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)652));
        }
        /// <summary>
        /// Same query/execute pairing as above: 751 carries only the role ID, and 752 adds
        /// nParameter.
        /// </summary>
        public void SpriteQueryJingLingZhaoHuanInfoCmd()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 751));
        }

        public void SpriteExecuteJingLingZhaoHuanCmd(int nParameter)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, nParameter);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 752));
        }
        /// <summary>
        /// 取得角色星座星位信息
        /// </summary>
        public void SpriteQueryStarConstelltionInfoCmd()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)661));
        }

        /// <summary>
        /// 请求消除角色星座星位
        /// </summary>
        /// <param name="nStarSite"></param>
        public void SpriteActivationStarConstelltionInfoCmd(int nStarSite)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // nStarSite is sent as given; no range check happens on this side.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, nStarSite);


            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)662));
        }


        /// <summary>
        /// dir and yAngle are passed unchanged after the role ID on command 663.
        /// </summary>
        public void SpriteChangeAngleCmd(int dir, int yAngle)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";

            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, dir, yAngle);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)663));
        }

        /// <summary>
        /// 询问分享统计信息
        /// </summary>
		public void GetShareStat()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            // The three share requests (666, 664 and 665) send identical role-ID-only payloads, so
            // the command ID alone selects the action, and swapping IDs between them changes which
            // request is made.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 666));//SPRITE_GET_SHARESTAT
        }

        /// <summary>
        /// 统计分享点击
        /// </summary>
        public void UpdateShareStat()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 664));//SPRITE_SHARE_STAT
        }

        /// <summary>
        /// 领取分享奖励
        /// </summary>
		public void GetShareReward()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 665));//SPRITE_GET_SHAREREWARD
        }


        /// <summary>
        /// Sends only the role ID, read from Global.Data.roleData, through GameUIFrameLogic.
        /// </summary>
        public void SpriteQueryLianzhiNumCmd()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string cmdData = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_LIANZHICOUNT, cmdData);
        }

        public void SpriteExeLianzhiCmd(int type, int count = 1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";

            // Only the role ID and type go into the payload, which is sent with the named command
            // CMD_SPR_EXEC_LIANZHI.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, type);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_EXEC_LIANZHI, strcmd);
        }

        /// <summary>
        /// 请求灵魂传导
        /// </summary>
        public void SpriteReqChuanGong(Server.Data.ReqChuanGongData req)
        {
            // Unlike most requests here, this one has no PlayGame check.
            if (req == null)
                MUDebug.LogError("灵魂传导请求数据位空");
            // The only request here sent as bytes: DataHelperEx.ObjectToBytes serializes the whole
            // ReqChuanGongData object instead of building a ':' string.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_REQUEST_CHUANGONG, DataHelperEx.ObjectToBytes<Server.Data.ReqChuanGongData>(req));
        }

        /// <summary>
        /// 取得首次充值奖励领取情况
        /// </summary>
        public void GetFirstChargeState()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Reads the role ID from Global.Data.RoleID, a third source alongside roleData.RoleID
            // and CurrentSession.RoleID.
            string cmdData = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GETFIRSTCHARGEINFO, cmdData);
        }

        /// <summary>
        /// 请求公告
        /// </summary>
        public void SpriteShowGonggaoPage()
        {
            // Notice requests are one-shot: the flag is checked together with PlayGame, so once it
            // is true, later calls return early.
            if (!Global.Data.PlayGame || BasePlayZone.alreadyRequestedNotice)
            {
                return;
            }
            // The flag is set before the send, so among repeated calls made in quick succession,
            // only the first builds a packet.
            BasePlayZone.alreadyRequestedNotice = true;

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)678));
        }

        /// <summary>
        /// type defaults to 0 and is always sent as the second field.
        /// </summary>
        public void SpriteQueryCaijiLastNum(int type = 0)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, type);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 683));
        }

        public void SpriteStartCaiji(int monsterID)
        {
            // Looks up the target sprite first; an unknown monsterID ends the call with no hint
            // and no packet.
            GSprite monster = ObjectsManager.FindSprite(monsterID);
            if (monster == null)
            {
                return;
            }
            // A sprite in the Attack action blocks the request and shows a localized hint. This
            // check runs before the PlayGame guard, so the hint can appear even when play is not
            // active.
            if (monster.Action == GActions.Attack)
            {
                Super.HintMainText(Localization.Get("STR_ZHANDOUZHUANGTAIBUYUN2237"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, monsterID);

            // Start uses command 681 and SpriteFinishCaiji uses 682; both send the role ID and
            // monsterID.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 681));
        }

        /// <summary>
        /// Finish has no sprite lookup and no attack check, only the PlayGame guard.
        /// </summary>
        public void SpriteFinishCaiji(int monsterID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, monsterID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 682));

        }

        // 向服务器发送Android手机型号
        public void SendToServerDeviceType()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            // The "-1" initial value is replaced on the next line, so the value sent is whatever
            // GetAndroidMobileType returns.
            string DeviceType = "-1";
            DeviceType = AldaRix.JavaPlugins.QMQJJava.GetAndroidMobileType();

            string strcmd = "";
            // The device string is the second field, exactly as the plugin returned it.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, DeviceType);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 687));
        }

        //仙盟副本相关的
        public void GetFamilyBossInfoCmd()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)711));

        }

        /// <summary>
        /// The reward request adds copyID after the role ID on 712; the info request above sends
        /// only the role ID on 711.
        /// </summary>
        public void GetFamilyBossRewardCmd(int copyID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, copyID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)712));

        }

        /// <summary>
        /// Sends the role ID and site on 720; SpritQueryYuansuBagByUsed sends the same two fields
        /// on 726, so only the command tells them apart.
        /// </summary>
        public void SpritQueryYuansuBag(int site)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strCmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, site);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (ushort)720));
        }

        public void SpritQueryYuansuBagByUsed(int site)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strCmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, site);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (ushort)726));
        }

        /// <summary>
        /// count and isDiamond follow the role ID, in that order, on command 723.
        /// </summary>
        public void SpriteStartTilian(int count, int isDiamond)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strCmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, count, isDiamond);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (ushort)723));
        }

        /// <summary>
        /// dbID and state follow the role ID on 722.
        /// </summary>
        public void SpriteModYuansuEquip(long dbID, int state)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strCmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, dbID, state);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (ushort)722));
        }

        /// <summary>
        /// dbidList is passed through unchanged as the last field, after dbid and site; this method
        /// neither formats nor checks it.
        /// </summary>
        public void SpriteStartQianghua(long dbid, int site, string dbidList)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strCmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, dbid, site, dbidList);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (ushort)724));
        }

        /// <summary>
        /// Sends only the role ID, on 725.
        /// </summary>
        public void SpriteResetYuansuBag()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strCmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (ushort)725));
        }

        /// <summary>
        /// Sends only the role ID, on 721.
        /// </summary>
        public void SpriteQueryGetYuanInfo()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strCmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strCmd, (ushort)721));
        }
        /// <summary>
        /// The activity type is cast to its int value and sent last. With the default Activty_None,
        /// its underlying value is still sent, so the payload always has four fields.
        /// </summary>
        public void ApplyYanHui(int Type, int onlyCheck, LuoLanActivityTypes vActivityType = LuoLanActivityTypes.Activty_None)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, Type, onlyCheck, (int)vActivityType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)730));
        }
        /// <summary>
        /// JoinYanHui uses 732 and GetYanHuiInfo uses 731; both send the role ID and the activity
        /// value.
        /// </summary>
        public void JoinYanHui(LuoLanActivityTypes vActivityType = LuoLanActivityTypes.Activty_None)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)vActivityType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)732));
        }
        public void GetYanHuiInfo(LuoLanActivityTypes vActivityType = LuoLanActivityTypes.Activty_None)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)vActivityType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)731));
        }
        public void HaveYanHuiNPC(LuoLanActivityTypes vActivityType = LuoLanActivityTypes.Activty_None)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Built by plain concatenation instead of TMTools, giving just the decimal activity
            // value with no role ID; an activity whose int value is 2 yields the payload "2".
            string strcmd = "" + (int)vActivityType;

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)733));
        }
        public void ClickCastleEatNPC(LuoLanActivityTypes vActivityType = LuoLanActivityTypes.Activty_None)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // One field only, the activity type, with no role ID.
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", (int)vActivityType);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)734));
        }



        /// <summary>
        /// No PlayGame guard here, and the second field is the constant 5000 rather than a value
        /// from the caller.
        /// </summary>
        public void GetBeiZhanPetList()
        {
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, 5000);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)740));
        }

        public void ChengZhanJingJia(int bidSite, int bidMoney, int addMoney)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Shows the waiting indicator before sending the bid.
            Super.ShowNetWaiting("", false);
            string strcmd = "";

            // No role ID; the payload is just the three bid values, in the order bidSite,
            // bidMoney, addMoney.
            strcmd = TMTools.GetStringWithSplitStr(":", bidSite, bidMoney, addMoney);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)700));
        }

        /// <summary>
        /// The activity type defaults to Activty_None and follows the role ID on 701.
        /// </summary>
        public void GetChengZhanDailyAwards(LuoLanActivityTypes vType = LuoLanActivityTypes.Activty_None)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)vType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)701));
        }

        /// <summary>
        /// op and the activity type follow the role ID on 702.
        /// </summary>
        public void LuoLanChengZhan(int op, LuoLanActivityTypes avtivityType = LuoLanActivityTypes.Activty_None)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, op, (int)avtivityType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)702));
        }
        // 取洛兰城主信息列表
        public void GetLuoLanChengZhuInfo(LuoLanActivityTypes vType = LuoLanActivityTypes.Activty_None)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // Same two fields as the daily-award request, but on 706.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)vType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)706));
        }

        public void GetBangHuiLingDiItemData()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";

            // Sends only the role ID, on 708.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)708));
        }

        /// <summary>
        /// Sends only the role ID, on 760; the door request below adds mapCode and uses 686.
        /// </summary>
        public void GetLuolanFazhenBossCmd()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)760));
        }

        public void GetLuolanFazhenDoorCmd(int mapCode)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, mapCode);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)686));
        }

        /// <summary> 领取战盟俸禄
        /// </summary>
        public void GetZhanMengziJin()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // Sends only the role ID, on 709.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (ushort)709));
        }


        /// <summary>
        /// 上传羽翼数据
        /// </summary>
        /// <param name="toUpload">0的话是上传一个， 1是上传所有</param>
        public void UploadLuoLanWing(int tabId, int wingId, int toUpload)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // tabId, wingId and toUpload follow the role ID, in that order, on 710.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, tabId, wingId, toUpload);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 710));
        }

        /// <summary> 圣诞注入  注入金币
        /// </summary>
        public void StoreSaveMoney(int Num)
        {
            // No PlayGame guard, so the request is built and sent whenever this is called; Num
            // follows the role ID on 761.
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, Num);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 761));
        }

        /// <summary> 圣诞注入  注入绑点
        /// </summary>
        public void StoreSaveBindMoney(int Num)
        {
            // Same two fields as StoreSaveMoney; only command 762 differs.
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, Num);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 762));
        }

        /// <summary> 请求祝灵   
        /// </summary>
        public void StartZhuLing()
        {
            // No PlayGame guard; sends only the role ID, on 810, and StartZhuHun sends the same
            // payload on 811.
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 810));
        }

        /// <summary> 请求祝福   
        /// </summary>
        public void StartZhuHun()
        {
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 811));
        }

        /// <summary> 请求附文成就   
        /// </summary>
        public void FuWenChengJiuInfo()
        {
            // Also unguarded; sends only the role ID, on 780, while FuWenChengJiuTiSheng adds Num
            // and uses 781.
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 780));
        }

        /// <summary> 提升附文成就   
        /// </summary>
        public void FuWenChengJiuTiSheng(int Num)
        {
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, Num);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 781));
        }

        /// <summary>
        /// 请求领域Tips
        /// </summary>
        public void GetLingyuList()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Guarded again, unlike the six requests above; sends only the role ID, on 800.
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 800));
        }

        /// <summary>
        /// 领域升级
        /// </summary>
        public void GetShengjiLingyuCmd(int type, int needZuanshi)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // type and needZuanshi follow the role ID on 801.
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, type, needZuanshi);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 801));
        }
        /// <summary>
        /// 领域升级
        /// </summary>
        public void GetShengjieLingyuCmd(int type, int needZuanshi)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Same payload as GetShengjiLingyuCmd with only command 802 different, so calling the
            // wrong method sends the other request.
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, type, needZuanshi);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 802));
        }
    }
}
