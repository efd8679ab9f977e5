/*
 * Client-side senders for equipment, store, event and mount requests to the game server. Every
 * method first returns if Global.Data.PlayGame is false, then builds a colon-separated payload. It
 * sends that payload either through tcpClient.SendData with a numeric command id or through
 * GameUIFrameLogic.SendMessage with a TCPGameServerCmds constant. The role id in the payload comes
 * from Global.Data.RoleID, CurrentSession.RoleID or Global.Data.roleData.RoleID, and some payloads
 * carry none. SpriteDoEquipInherit is the one method with branching: it can chain up to two
 * confirmation dialogs before its packet goes out, and it can delay that send.
 */
using System;
using System.Collections.Generic;

using Server.Data;

using Server.Tools;
using AldaRix.Tools;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameFramework.Logic;
namespace AldaRix.GameEngine.Network
{
    public partial class TCPGame : InterfaceNet
    {
        /// <summary>
        /// Control is built from the inside out: sendAction builds and sends the packet,
        /// zhuiJiaChuanChengHandler wraps it in a level-cap check, and the code at the bottom wraps
        /// that in a refining-overflow check. At run time the refining check comes first, then the
        /// level check, then the send. If whichIsSelect matches none of the listed Inherit_Type
        /// members, both checks are skipped and the request is sent straight away.
        /// </summary>
        public void SpriteDoEquipInherit(long leftGoodsDbID, long rightGoodsDbID, int isCostZuanShi = 1, int whichIsSelect = -1, Action chuanChengBack = null, Action uiBack = null)
        {
            // Returning here skips every callback, so neither uiBack nor chuanChengBack runs when
            // not in game.
            if (Global.Data.PlayGame == false) return;
            // Both items are looked up before any branch runs; the right item's config row
            // supplies the quality that indexes the level-cap table below.
            GoodsData rightGoodsData = GoodsManager.GetGoodsDataByDbID(rightGoodsDbID);
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(rightGoodsData.GoodsID);
            GoodsData leftGoodsData= GoodsManager.GetGoodsDataByDbID(leftGoodsDbID);
            // The raw whichIsSelect integer goes into the payload unchanged, and its cast form
            // only decides which confirmations are shown.
            Inherit_Type inheritType = (Inherit_Type)whichIsSelect;
            Action sendAction = () =>
            {
                string strcmd = string.Empty;
                // Field order is role id, left dbid, right dbid, isCostZuanShi, whichIsSelect; for
                // example role 1001, left 5, right 7, cost 1, select 2 gives "1001:5:7:1:2".
                strcmd = StringUtil.substitute("{0}:{1}:{2}:{3}:{4}", CurrentSession.RoleID, leftGoodsDbID,rightGoodsDbID,isCostZuanShi, whichIsSelect);
                if (uiBack != null)
                {
                    // With uiBack present, uiBack runs at once and the packet goes out 1.5 seconds
                    // later. Any chuanChengBack that follows sendAction therefore runs before the
                    // delayed packet is sent.
                    uiBack();
                    UIHelper.DelayInvoke(1.5f, delegate (object s, System.EventArgs e)
                    {
                        this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, 1949));
                    });
                }
                else
                {
                    // Without uiBack the packet is sent synchronously, before the caller's
                    // chuanChengBack runs.
                    this.tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(this.tcpClient.OutPacketPool, strcmd, 1949));
                }
            };
            // Callers invoke this only after the refining check has passed or been confirmed; it
            // applies the second gate.
            Action zhuiJiaChuanChengHandler = delegate ()
            {
                // The eight members tested here are the ones whose names contain ZhuiJia; any
                // other type skips the cap check.
                if (inheritType == Inherit_Type.ZhuiJia || inheritType == Inherit_Type.Strenth_ZhuiJia || inheritType == Inherit_Type.Strength_ZhuiJia_Refining || inheritType == Inherit_Type.ZhuiJia_Refining
                    || inheritType == Inherit_Type.ZhuiJia_Awake || inheritType == Inherit_Type.Strength_ZhuiJia_Awake || inheritType == Inherit_Type.ZhuiJia_Refining_Awake || inheritType == Inherit_Type.Strength_ZhuiJia_Refining_Awake)
                {
                    // The parameter is read as a comma-separated list indexed by the right item's
                    // GoodsQuality. For example, "5,10,15,20" with quality 2 yields a cap of 15.
                    string valueStr = ConfigSystemParam.GetSystemParamByName("ZhuiJiaQuality_LevelMax", true);
                    int quanLity = Convert.ToInt32(valueStr.Split(',')[goodVO.GoodsQuality]);
                    // The comparison is strictly greater, so an AppendPropLev equal to the cap
                    // sends without a prompt; 18 against a cap of 15 shows the dialog.
                    if (leftGoodsData.AppendPropLev > quanLity)
                    {
                        string title = Localization.Get("STR_DAIBAOLIZHUANGBEIDE2238");
                        // The first callback sends and then calls chuanChengBack; the second only
                        // calls chuanChengBack, so no packet goes out on that path.
                        TMUITool.MessageBox(title, (s1) =>
                        {
                            sendAction();
                            if (chuanChengBack != null)
                            {
                                chuanChengBack();
                            }
                        }, (s2) =>
                        {
                            if (chuanChengBack != null)
                            {
                                chuanChengBack();
                            }
                        });
                    }
                    else
                    {
                        // Under the cap, the send and chuanChengBack happen immediately with no
                        // dialog.
                        sendAction();
                        if (chuanChengBack != null)
                        {
                            chuanChengBack();
                        }
                    }
            }
            else
            {
                // Types outside the ZhuiJia group always reach this path, so the send and
                // chuanChengBack happen immediately.
                sendAction();
                if (chuanChengBack != null)
                {
                    chuanChengBack();
                }
            }
            };
            // Only these four members reach the overflow check; the _Awake combinations that
            // include Refining go straight to the handler.
            if (inheritType == Inherit_Type.Strength_Refining || inheritType == Inherit_Type.Strength_ZhuiJia_Refining || inheritType == Inherit_Type.ZhuiJia_Refining || inheritType == Inherit_Type.Refining)
            {
                // GoodsManager.IsJingLianYiChu compares the two items and decides whether the
                // warning dialog is needed.
                var isYiChu = GoodsManager.IsJingLianYiChu(leftGoodsData, rightGoodsData);
                if (isYiChu)
                {
                    string titile = Localization.Get("STR_JINGLIANSHUXINGCHAOGUO140");
                    TMUITool.MessageBox(titile, (s1) =>
                    {
                        // The handler may itself call chuanChengBack, and chuanChengBack is then
                        // called again here after the handler returns. If the handler opened its
                        // own dialog, this call runs before that dialog is answered.
                        zhuiJiaChuanChengHandler();
                        if (chuanChengBack != null)
                        {
                            chuanChengBack();
                        }
                    }, (s2) =>
                    {
                        // Taking the second callback sends nothing and skips the handler; it only
                        // calls chuanChengBack.
                        if (chuanChengBack != null)
                        {
                            chuanChengBack();
                        }
                    });
                }
                else
                {
                    // Without overflow, the handler's own branches decide when chuanChengBack
                    // runs; nothing is added here.
                    zhuiJiaChuanChengHandler();
                }
            }
            else
            {
                zhuiJiaChuanChengHandler();
            }

        }
        public void CMDSPRGEMINSERTTOEQUIP(long equipDbId, int slotIndex, long gemId)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // The payload is role id, equipment dbid, slot index and gem id, sent as command 1535.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, equipDbId, slotIndex, gemId);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1535));
        }
        public void CMDSPRGEMREMOVEFROMEQUIP(long equipDbId, int slotIndex = -1)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // When slotIndex is omitted, -1 goes out in the slot field unchanged.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, equipDbId, slotIndex);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1536));
        }

        public void GetGameStoreData(int storeType)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // The store type is passed through as given; GameStoreRefreshData sends the same
            // payload shape under a different command id.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, storeType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1920));
        }

        public void GetKuaFuGameStoreData()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // Unlike GetGameStoreData, only the role id is sent, with no store type.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1965));
        }

        public void GetBinFenMainData() {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // GetBinFenMainData and GetBinFenAwardData send the same role-id-only payload and
            // differ only in command id (3068 and 3069).
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 3068));
        }
        public void GetBinFenAwardData() {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 3069));
        }
        public void GameStoreRefreshData(int storeType)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // The payload matches GetGameStoreData, but it is sent as command 1921.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, storeType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1921));
        }

        public void BuyStoreGoods(int newMallId, int num, int salesId, int buyMode = 0)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // buyMode defaults to 0 and is always appended as the last field, so the payload has
            // five fields, for example "1001:12:3:4:0".
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, newMallId, num, salesId, buyMode);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1922));
        }

        public void BuyKuaFuStoreGoods(int newMallId,int num, int salesId)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // This payload has no role id, unlike BuyStoreGoods; newMallId 12, num 3 and salesId 4
            // give "12:3:4".
            strcmd = TMTools.GetStringWithSplitStr(":", newMallId, num, salesId);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1966));
        }

        public void IDENTIFIEDRequest(long dbId)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // The payload is role id and item dbid, sent as command 1926.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, dbId);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1926));
        }

        public void GetZhiXianTaskAward(int taskId)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // Only the task id is sent, with no role id.
            strcmd = TMTools.GetStringWithSplitStr(":", taskId);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1644));
        }
        #region 切换线路

        public void ChangeMapLine(int mapCode, int instID)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // For example, role 1001, map 20 and instance 3 give "1001:20:3" under command 901.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, mapCode, instID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 901));
        }
        #endregion
        #region 发红包
        public void FaHongBao()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // Only the role id is sent, as command 1305.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1305));
        }
        #endregion

        #region 装备追加    
        //申请追加色子
        public void ZhuangBeiZhuiJiaCMD(int nowCategoriy, long ZhuangBeiID,int IsTrue)
        {
            // No role id is sent. After the send, Super.ShowNetWaiting shows the waiting
            // indicator, and clearing it is left to whatever handles the reply.
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":",
                nowCategoriy, ZhuangBeiID, IsTrue);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 867));
            Super.ShowNetWaiting();
        }

        //装备追加请求随机结果
        public void ZhuangBeiZhuiJiaReQureNextCMD(int nowCategoriy, long ZhuangBeiID)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // The payload shape matches ZhuangBeiZhuiJiaCMD without the IsTrue field, and this
            // method shows no waiting indicator.
            strcmd = TMTools.GetStringWithSplitStr(":",
                nowCategoriy, ZhuangBeiID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 888));
        }
        #endregion

        #region 装备铭文
        //请求装备铭文
        public void ZhuangPeiMingWenCMD(long DBID)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // ZhuangPeiMingWenCMD and XieXiaMingWenCMD send the same role id and dbid payload
            // under commands 15058 and 15059.
            strcmd = TMTools.GetStringWithSplitStr(":",
                Global.Data.RoleID, DBID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 15058));
        }
        //卸下铭文
        public void XieXiaMingWenCMD(long DBID)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":",
                Global.Data.RoleID, DBID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 15059));
        }

        //洗炼铭文
        public void XiLianMingWenCMD(string suitID, int index)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // suitID is a string here but an int in XiLianMingWenCaoZuoCMD; either way it is
            // formatted into the same field position.
            strcmd = TMTools.GetStringWithSplitStr(":",
                Global.Data.RoleID, suitID, index);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 15060));
        }
        //请求洗炼铭文
        public void XiLianMingWenCaoZuoCMD(int suitID, int index)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":",
                Global.Data.RoleID, suitID, index);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 15061));
            // Like ZhuangBeiZhuiJiaCMD, this method shows the waiting indicator after sending.
            Super.ShowNetWaiting();
        }
        //回收铭文
        public void HuiShouMingWenCMD(List<long> ListDBID)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            string str = string.Empty;
            // A comma follows every id except the last, so [11, 22, 33] becomes "11,22,33" and a
            // single id has no comma. An empty list leaves str empty.
            for (int i = 0; i < ListDBID.Count; i++)
            {
                if (i != ListDBID.Count - 1)
                {
                    str += ListDBID[i] + ",";
                }
                else
                {
                    str += ListDBID[i];
                }
            }
            // The joined id list becomes one field, so the commas inside it do not clash with the
            // colon separators.
            strcmd = TMTools.GetStringWithSplitStr(":",
             Global.Data.RoleID, str);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 15062));
        }

        public void MingWenQiangHua(long mainMingWenDBID, string StrDBID)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // StrDBID goes in as one field unchanged, so the caller must supply the ids already
            // joined.
            strcmd = TMTools.GetStringWithSplitStr(":",
             Global.Data.RoleID, mainMingWenDBID, StrDBID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 15091));
        }
        #endregion


        #region 精炼

        //可精炼列表
        public void JingLianBindSendMsg(int costType)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // The payload is role id and cost type, sent as command 15124.
            strcmd = TMTools.GetStringWithSplitStr(":",
                CurrentSession.RoleID, costType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 15124));
        }
        public void DoJingLianSendMsg(int nowCostType, long nowID, int isGouXuan)
        {
            // JingLianLogic.InCondition(true) is checked before the in-game flag, and if it is
            // false nothing is sent.
            if (JingLianLogic.InCondition(true) == false) return;
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":",
                CurrentSession.RoleID, nowCostType, nowID, isGouXuan);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 15125));
        }
        public void JingLianSendSendMsg(long dbid)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // The payload is role id and item dbid, sent as command 15126.
            strcmd = TMTools.GetStringWithSplitStr(":",
                CurrentSession.RoleID, dbid);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 15126));
        }
        #endregion

        #region 黑名单
        //请求黑名单列表
        public void RequireForbidList()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // Only the role id is sent, as command 3114.
            strcmd = TMTools.GetStringWithSplitStr(":",
                 Global.Data.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 3114));
        }
        #endregion

        #region########投资计划
        //请求玩家投资计划信息
        public void SendRequestTouzInfo()
        {
            if (Global.Data.PlayGame == false)
            {
                return;
            }
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            // From here on, requests go through GameUIFrameLogic.SendMessage with named
            // TCPGameServerCmds constants instead of tcpClient directly.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_INVEST_FANLI, strcmd);
        }

        //购买投资计划
        public void SendBuyFanLi(int investType)
        {
            if (Global.Data.PlayGame == false)
            {
                return;
            }
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, investType);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BUY_INVEST_FANLI, strcmd);
        }

        //请求领取投资计划返利
        public void SendGetFanliInfo(int investType, int ID)
        {
            if (Global.Data.PlayGame == false)
            {
                return;
            }
            // investType comes before ID in the payload, matching the parameter order.
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, investType, ID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_INVEST_FANLI_AWARD, strcmd);
        }

        #endregion

        #region  ########每日充值

        // 查询每日充值活动的信息 并更新数据显示
        public void QUERYMeiriChongzhiInfo()
        {
            if (Global.Data.PlayGame == false)
            {
                return;
            }
            // Only the role id is sent, and nothing in this method updates displayed data.
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_DAILYCHARGE_INFO, strcmd);
        }

        #endregion

        #region 七天乐活动

        //查看七天乐老状态是否开放
        public void SpriteSevenDaysActOpenCmd()
        {
            if (Global.Data.PlayGame == false)
            {
                return;
            }
            // SpriteSevenDaysActOpenCmd and SpriteSevenDaysActInitCmd build the same role-id-only
            // payload and differ only in command.
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_7DAY_ISOPEN, strcmd);
        }
        //查看七天乐界面初始化
        public void SpriteSevenDaysActInitCmd()
        {
            if (Global.Data.PlayGame == false)
            {
                return;
            }
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_7DAY_INFO, strcmd);
        }
        //领取七天乐物品
        public void SpriteSevenDaysActGetGoodsCmd(int day, int tabId, int itemId)
        {
            if (Global.Data.PlayGame == false)
            {
                return;
            }
            // itemId is placed before tabId, the reverse of the parameter order. For example, day
            // 3, tabId 1 and itemId 7 give "roleId:3:7:1".
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, day, itemId, tabId);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_FEACH_7DAY_AWARD, strcmd);
        }

        //领取累计任务数目所得物品
        public void SpriteSevenDaysTaskGoodsCmd(int itemId)
        {
            if (Global.Data.PlayGame == false)
            {
                return;
            }
            // The payload is role id and item id.
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, itemId);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_TASK_NUM_AWARD, strcmd);
        }
        #endregion

        #region 盾牌       
        //请求盾牌升级
        public void DunPaiLevel()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // All three DunPai methods send only CurrentSession.RoleID and differ only in command
            // constant.
            strcmd = TMTools.GetStringWithSplitStr(":",
                CurrentSession.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SHIELD_UP, strcmd);
        }
        //穿戴卸下盾牌
        public void DunPaiZhuanBei()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":",
                CurrentSession.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SHIELD_EQUIP, strcmd);
        }
        //盾牌信息
        public void DunPaiData()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":",
                CurrentSession.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SHIELD_DATA, strcmd);
        }
        #endregion

        #region 神兽碎片回收
        /// <summary>
        /// 请求分解神兽
        /// </summary>
        public void SendPetRecover(List<long> recoverDir)
        {
            if (Global.Data.PlayGame == false) return;
            string  StrIDs = string.Empty;
            // Every id is followed by a comma, and the trailing one is trimmed below. A null or
            // empty list leaves StrIDs empty.
            if (recoverDir!=null&&recoverDir.Count>0)
            {
                foreach (var item in recoverDir)
                {
                    StrIDs += item+",";

                }
            }
            if (!string.IsNullOrEmpty(StrIDs))
            {
                // The substring drops the final comma, so [5, 6] goes from "5,6," to "5,6". The
                // emptiness guard keeps an empty string from being cut to a negative length.
                StrIDs = StrIDs.Substring(0, StrIDs.Length - 1);
            }
            string strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, StrIDs);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_RECOVER_SPRITE_FRAGEMENT, strcmd);
        }
        #endregion

        #region 高级寻宝
        public void CMD_SPR_GET_TREASUREINFO_Request(long dbid)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // These four requests format with StringUtil.substitute instead of TMTools, and each
            // sends two fields: role id then dbid, or role id then event id in the last method.
            strcmd = StringUtil.substitute("{0}:{1}",
                CurrentSession.RoleID, dbid);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 786));
        }

        public void CMD_SPR_USE_TREASUREMAP_Request(long dbid)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = StringUtil.substitute("{0}:{1}",
                CurrentSession.RoleID, dbid);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 787));
        }

        public void CMD_SPR_END_TREASUREMAP_Request(long dbid)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = StringUtil.substitute("{0}:{1}",
                CurrentSession.RoleID, dbid);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 788));
        }

        public void CMD_SPR_EXE_TREASUREMAP_EVENT_Request(int eventID)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = StringUtil.substitute("{0}:{1}",
                CurrentSession.RoleID, eventID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 789));
        }
        #endregion

        #region 秘法转盘
        //向服务器请求秘法转盘信息
        public void CMD_SPR_SECRESTORE_INFO_Request()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // The old and new variants below send identical payloads and differ only in command
            // constant.
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMS_SPR_SECRESTORE_INFO, strcmd);
        }
        public void CMD_SPR_SECRESTORE_AWARD_Request(int itemID)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // The payload is role id and item id.
            strcmd = TMTools.GetStringWithSplitStr(":",Global.Data.roleData.RoleID, itemID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMS_SPR_SECRESTORE_AWARD, strcmd);
        }
        public void CMD_SPR_NEWSECRESTORE_INFO_Request()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_INFO, strcmd);
        }
        public void CMD_SPR_NEWSECRESTORE_AWARD_Request(int itemID)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, itemID);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_AWARD, strcmd);
        }
        #endregion

        #region 坐骑2阶全新系统
        //升级
        public void CMD_SPR_MOUNTLIST_LEVELUP(int type)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // Only the type is sent, with no role id; CMD_SPR_MOUNTLIST_RANKUP builds the same
            // payload.
            strcmd = TMTools.GetStringWithSplitStr(":",type);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOUNTSV2LEVELUP, strcmd);
        }
        //进阶
        public void CMD_SPR_MOUNTLIST_RANKUP(int type)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", type);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOUNTSV2RANKUP, strcmd);
        }
        //骑乘
        public void CMD_SPR_MOUNTLIST_RIDE()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // strcmd stays empty, so the command goes out with an empty payload;
            // CMD_SPR_MOUNTLIST_TAKE does the same.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOUNTSV2RIDE, strcmd);
        }
        //下 下马
        public void CMD_SPR_MOUNTLIST_TAKE()
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOUNTSV2TAKE, strcmd);
        }
        //兑换
        public void CMD_SPR_MOUNTLIST_EXCHANGE(int id)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            // Only the id is sent; CMD_SPR_MOUNTLIST_TAKESKIN sends the same shape under its own
            // command.
            strcmd = TMTools.GetStringWithSplitStr(":", id);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOUNTSV2EXCHANGE, strcmd);
        }
        //坐骑幻化 切换皮肤
        public void CMD_SPR_MOUNTLIST_TAKESKIN(int id)
        {
            if (Global.Data.PlayGame == false) return;
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", id);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOUNTSV2TAKESKIN, strcmd);
        }
        #endregion
    }
}
