/*
 * Builds and sends client-to-server requests for forging, mall purchases, trading, teams, battles,
 * mounts, pets, map jumps, storage lists, merging and skill upgrades. Each request is one method
 * on the partial TCPGame class. Every sending method except SpriteLoadAlready first returns early
 * unless Global.Data.PlayGame is true. Most methods then pass their fields to
 * TMTools.GetStringWithSplitStr with ":" as separator, usually with CurrentSession.RoleID first,
 * and wrap the text in a TCPOutPacket drawn from tcpClient.OutPacketPool under a numeric command
 * code. The result is handed to tcpClient.SendData. The three shop methods instead serialize a
 * message object with DataHelperEx.ObjectToBytes and send those bytes. Some methods also log an
 * event through Global.SendEvent, show the network-wait indicator, or hold the send behind a
 * bag-space check or a map-transfer effect. None of them reads a reply.
 */
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameEngine.Logic;
using Server.Data;
using UnityEngine;
using AldaRix.GameFramework.Logic;
namespace AldaRix.GameEngine.Network
{
    public partial class TCPGame : InterfaceNet
    {
        /// <summary>
        /// Sends command 162 with role ID, id, rockGoodsID, lucyGoodsID and isFirstToUseBind in
        /// that order, after logging event "100". The four-argument SpriteForgeGoods overload uses
        /// the same code and the same first four field positions, with its luckyNum in the fifth
        /// position where this method sends isFirstToUseBind.
        /// </summary>
        public void SpriteForgeGoodsNew(long id, int rockGoodsID, int lucyGoodsID = -1, int luckyNum = 1, int isFirstToUseBind = 1)
        {
            // When the game isn't in play the request is dropped with no message and no return
            // value, so callers can't tell that nothing was sent; the same guard opens almost
            // every method below.
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // The event is reported before the command text is built, so it is counted on every
            // call that gets past the PlayGame check.
            Global.SendEvent("100", Localization.Get("STR_ZHUANGBEIQIANGHUACISHU2217"));
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, id, rockGoodsID, lucyGoodsID, isFirstToUseBind);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 162));
        }

        /// <summary>
        /// 装备强化
        /// </summary>
        public void SpriteForgeGoods(long dbId, int isUseStone = 0)
        {
            // Overloads are chosen by C# rules: one or two arguments bind here. Three arguments
            // bind to the byte overload, which needs byte values or in-range int constants. Four
            // arguments bind to the overload that sends command 162.
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // This shows the network-wait indicator. Nothing here hides it: the strengthening
            // window's handler of the 866 reply does (NewQiangHuaLogic).
            Super.ShowNetWaiting();
            string strcmd = "";
            // No role ID leads this body. The second field is fixed at 1 here, while the byte
            // overload puts isUseB in that slot and isUseY in the third, so both send a
            // three-field body under 866. For example, dbId 5001 with the default isUseStone gives
            // the fields 5001, 1, 0.
            strcmd = TMTools.GetStringWithSplitStr(":", dbId, 1, isUseStone);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 866));
        }

        /// <summary>
        /// 装备强化 [多种材料扣取方式选择(绑定和非绑定优先扣除）]
        /// </summary>
        public void SpriteForgeGoods(long id, byte isUseB, byte isUseY)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // Unlike the int overload, this one logs event "100" and doesn't show the network-wait
            // indicator before sending.
            Global.SendEvent("100", Localization.Get("STR_ZHUANGBEIQIANGHUACISHU2217"));
            strcmd = TMTools.GetStringWithSplitStr(":", id, isUseB, isUseY);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 866));
        }

        /// <summary>
        /// 装备强化
        /// </summary>
        public void SpriteForgeGoods(long id, int rockGoodsID, int shenyouGoodsID, int luckyNum)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // Puts luckyNum in the fifth field of command 162 and logs no event, unlike
            // SpriteForgeGoodsNew.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, id, rockGoodsID, shenyouGoodsID, luckyNum);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 162));
        }

        /// <summary>
        /// 仅洗炼
        /// </summary>
        public void SpriteSubForgeGoods(long id, int rockGoodsID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // Three fields go out under 363: role ID, item id and rockGoodsID.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, id, rockGoodsID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 363));
        }

        /// <summary>
        /// 装备强化
        /// </summary>
        public void SpriteEnchanceGoods(int id, int rockGoodsID, int luckyNum)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // The item id is an int here, where the forge methods take a long; it is sent under
            // 163 followed by rockGoodsID and luckyNum.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, id, rockGoodsID, luckyNum);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 163));
        }

        /// <summary>
        /// 获取其他人的属性列表
        /// </summary>
        public void SpriteGetOtherAttrib(int otherRoleID, bool isMarryRole = false, int serverID = -1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // The flag is stored before the self-check, so even a refused request overwrites it.
            // Whatever reads isRequestMarryRole later sees the value from the most recent call,
            // not from the last request actually sent.
            this.isRequestMarryRole = isMarryRole;
            // Asking for one's own role sends nothing. The network-wait indicator is hidden,
            // though this method never shows it, and a hint text is shown instead.
            if (Global.Data.roleData.RoleID == otherRoleID)
            {
                Super.HideNetWaiting();
                Super.HintMainText(Localization.Get("STR_BUNENGCHAKANZIJI2218"));
                return;
            }
            string strcmd = "";
            // serverID keeps its default of -1 when the caller names no server, and that -1 is
            // sent as a field.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, otherRoleID, serverID);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 164));
        }

        /// <summary>
        /// 购买
        /// </summary>
        public void SpriteMallBuy(int mallID, int goodsNum, bool autoUseGold)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // The bool becomes 1 or 0 for the command body. For example, mallID 12, goodsNum 3 and
            // autoUseGold true give role ID, 12, 3, 1 under command 167.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, mallID, goodsNum, autoUseGold ? 1 : 0);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 167));
        }


        /// <summary>
        /// 银两快捷购买购买
        /// </summary>
        public void SpriteYinLiangBuy(int mallID, int goodsNum)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // Same layout as SpriteMallBuy without the gold flag, sent under 168 instead of 167.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, mallID, goodsNum);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 168));
        }

        /// <summary>
        /// 物品交易
        /// </summary>
        public void SpriteGoodsExchange(int otherRoleID, int exchangeType, long exchangeID = 0)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // exchangeID defaults to 0, so calls that omit it still send a four-field body.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, otherRoleID, exchangeType, exchangeID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 171));
        }

        /// <summary>
        /// 摆摊物品操作
        /// </summary>
        public void SpriteGoodsInstall(int stallType, int extTag1, string extTag2)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // extTag2 is a string placed into the body as given, after the numeric stallType and
            // extTag1, under 174.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, stallType, extTag1, extTag2);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 174));
        }

        /// <summary>
        /// 组队操作
        /// </summary>
        public void SpriteTeam(int teamType, int extTag1, int extTag2, int extTag3 = 1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            // The three checks are separate ifs, but they test distinct values, so at most one
            // event fires; other types, such as 2, log nothing. For teamType 3, event "1802" is
            // logged and then role ID, 3, extTag1, extTag2 and extTag3 go out under 177, with
            // extTag3 defaulting to 1.
            if (1 == teamType)
            {
                Global.SendEvent("1800", Localization.Get("STR_CHUANGJIANDUIWUCISHU2219"));
            }

            if (3 == teamType)
            {
                Global.SendEvent("1802", Localization.Get("STR_YAOQINGJIARUDUIWU2220"));
            }

            if (4 == teamType)
            {
                Global.SendEvent("1801", Localization.Get("STR_SHENQINGJIARUDUIWU2221"));
            }


            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, teamType, extTag1, extTag2, extTag3);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 177));
        }

        /// <summary>
        /// 组队副本操作
        /// </summary>
        public void SpriteCopyTeam(TeamCmds teamCmdType, long ID, int forceRequire, int autoStart, int forceCreate = 0)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // The enum is cast to int, so the server receives its numeric value. ID is a long, and
            // forceCreate defaults to 0 when omitted.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, (int)teamCmdType, ID, forceRequire, autoStart, forceCreate);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 622));
        }

        /// <summary>
        /// (注册）跨服组队副本开始事件
        /// </summary>
        public void SpriteRegCopyTeamEventNotify(int fubenTabID, int extTag1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            //extTag2 (0为注册 1为撤销注册)
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, fubenTabID, extTag1, 0);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 625));
        }

        /// <summary>
        /// 战斗操作
        /// </summary>
        public void SpriteBattle(int battleType, int extTag1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // SpriteBattle and SpriteArenaBattle build identical three-field bodies; only the
            // command code differs, 180 here and 416 in SpriteArenaBattle.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, battleType, extTag1);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 180));
        }

        /// <summary>
        /// 竞技场战斗操作
        /// </summary>
        public void SpriteArenaBattle(int battleType, int extTag1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, battleType, extTag1);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 416));
        }

        /// <summary>
        /// 与NPC交谈,执行脚本
        /// </summary>
        /// <param name="npcID">交谈的NPC</param>
        /// <param name="scriptID">点击对话选项ID</param>
        public void SpriteRunNPCScript(int npcID, int scriptID = 10)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // The command text is built once, before the switch, and the lambda below captures it,
            // so the deferred send uses exactly the same body as a direct one.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, npcID, scriptID);
            // Script IDs 10, 12, 13, 200 and 400 always send at once. Any other ID goes through a
            // bag check. For example, scriptID 15 with LastBagCount() returning 3 is routed to
            // CheckBagFullCanEnterActivity and sent only if that callback runs, while the same ID
            // with a count of 6 sends immediately. The default scriptID of 10 takes the direct
            // path.
            switch (scriptID)
            {
                case 10:
                case 12:
                case 13:
                case 200:
                case 400:
                    {
                        tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 181));
                        break;
                    }
                default:
                    {
                        // The threshold is inclusive: a count of exactly 5 still takes the checked
                        // path.
                        if (GoodsManager.LastBagCount() <= 5)
                        {
                            TMUITool.CheckBagFullCanEnterActivity(() =>
                            {
                                tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 181));
                            });
                        }
                        else
                        {
                            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 181));
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Sets LeaderTeleporting to true for every script ID except GET_AWARD_BLOODCASTLECOPYSCENE
        /// and GetAwards. It never sets the flag back to false and, unlike the senders, doesn't
        /// check PlayGame.
        /// </summary>
        private void HandleTelportNPCScript(NPCScriptIDs scriptID)
        {
            if (scriptID != NPCScriptIDs.GET_AWARD_BLOODCASTLECOPYSCENE &&
                scriptID != NPCScriptIDs.GetAwards)
            {
                Global.Data.LeaderTeleporting = true;
            }
        }

        /// 主动离开通天塔
        public void SpriteZhuDongTuiChuPaTa()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // Only the role ID goes out, under 1629.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 1629));
        }


        public void SpriteCheckBoss(int mapCode)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // The map code follows the role ID under 879.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, mapCode);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 879));
        }

        /// <summary>
        /// 角色自己死亡，去重生点
        /// </summary>
        public void SpriteDead()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // Carries only the role ID, under command 182.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 182));
        }

        /// <summary>
        /// 自动寻路并做某事
        /// </summary>
        public void SpriteAutoFight(int fightType, int extTag1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // fightType and extTag1 follow the role ID under 183.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, fightType, extTag1);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 183));
        }

        /// <summary>
        /// 坐骑属性
        /// </summary>
        public void SpriteHorse(int horseType, int horseDbID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // horseType comes before horseDbID in the body sent under 184.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, horseType, horseDbID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 184));
        }

        /// <summary>
        /// 坐骑升星
        /// </summary>
        public void SpriteHorseUpgrade(int horseDbID, int allowAutoBuy)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // allowAutoBuy is an int, not a bool, so callers supply the numeric flag themselves;
            // it is sent under 221.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, horseDbID, allowAutoBuy);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 221));
        }

        /// <summary>
        /// 宠物属性
        /// </summary>
        public void SpritePet(int petType, int extTag1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // petType and extTag1 follow the role ID under 185.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, petType, extTag1);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 185));
        }

        /// <summary>
        /// 角色换位置
        /// </summary>
        public void SpriteChangePos(int roleID, int mapCode, int toX, int toY, int toDirection)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";

            // Unlike the other senders, the first field is the roleID parameter rather than
            // CurrentSession.RoleID, so the caller decides which role the position belongs to.
            strcmd = TMTools.GetStringWithSplitStr(":", roleID, mapCode, toX, toY, toDirection);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 160));
        }


        /// <summary>
        /// GM 跳地图
        /// </summary>
        public void SpriteGotToMap(int toMapCode)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            // A null PlayZone instance skips the stall check rather than blocking the jump.
            if (null != PlayZone.GetInstance() && PlayZone.GetInstance().BaiTanState())
            {
                //如果正在摆摊那么不能传送跳地图
                return;
            }

            string strcmd = "";
            // The body is built before the cross-server check so the transfer delegate below can
            // capture it.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, toMapCode);
            // When KuaFuEnter returns false, nothing is sent from this method.
            if (!Global.KuaFuEnter(toMapCode))
            {
                return;
            }

            // StartChuanSong receives a delegate that sends 194, and returns a bool. A direct send
            // below happens only when HasEnterMap(toMapCode) is false and that bool is false. If
            // StartChuanSong returns true, any send is left to the delegate. If HasEnterMap
            // returns true, the method ends whatever StartChuanSong returned.
            bool enterEffect =
                ChuanSongMapLogic.StartChuanSong(delegate
                {
                    tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 194));
                }, toMapCode);
            if (ChuanSongMapLogic.HasEnterMap(toMapCode))
            {
                return;
            }
            if (!enterEffect)
            {
                tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 194));
            }
        }

        /// <summary>
        /// 跳地图
        /// </summary>
        public void SpriteRunToMap(int toMapCode)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // Sends under 232 without the stall, cross-server or transfer-effect checks that
            // SpriteGotToMap applies.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, toMapCode);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 232));
        }

        /// <summary>
        /// 通过昵称获取ID
        /// </summary>
        public void SpriteQueryIDByName(string otherName, int opCode)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // otherName goes into the body as a raw string field between the role ID and opCode.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, otherName, opCode);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 196));
        }

        /// <summary>
        /// 获取坐骑列表
        /// </summary>
        public void SpriteGetHorsesList()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            // The own-mount list (199) and pet list (201) requests send only the role ID, while
            // the other-player mount list (200) adds otherRoleID.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 199));
        }


        /// <summary>
        /// 获取特定玩家坐骑列表
        /// </summary>
        public void SpriteGetOtherHorsesList(int otherRoleID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, otherRoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 200));
        }

        /// <summary>
        /// 获取宠物列表
        /// </summary>
        public void SpriteGetPetsList()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 201));
        }

        /// <summary>
        /// 移除坐骑
        /// </summary>
        public void SpriteRemoveHorse(int horseDbID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, horseDbID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 202));
        }

        /// <summary>
        /// 修改宠物
        /// </summary>
        public void SpriteModPet(int petDbID, int modType, string extTag1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // extTag1 is a string here, sent after petDbID and modType under 203.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, petDbID, modType, extTag1);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 203));
        }

        /// <summary>
        /// 选择坐骑
        /// </summary>
        public void SpriteSelectHorse(int horseDbID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, horseDbID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 204));
        }

        /// <summary>
        /// 根据位置获取包裹列表
        /// </summary>
        public void SpriteGetGoodsDataListBySite(int site)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, site);
            // The same body shape as SpriteGetJinDanGoodsDataList, which sends under 451 instead
            // of 205.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 205));
        }

        public void SpriteGetJinDanGoodsDataList(int site)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, site);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 451));
        }

        /// <summary>
        /// The two SpriteGetZhongShenCangKuDataList overloads use different codes: with a type the
        /// request goes under 10226, and without one it goes under 10228 carrying only the role ID.
        /// </summary>
        public void SpriteGetZhongShenCangKuDataList(int type)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            //请求中深藏库物品列表
            strcmd = TMTools.GetStringWithSplitStr(":", this.CurrentSession.RoleID, type);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 10226));
        }
        public void SpriteGetZhongShenCangKuDataList()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            //请求中深藏库物品列表
            strcmd = TMTools.GetStringWithSplitStr(":", this.CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 10228));
        }
        // TCP消息 神殿商店列表
        public void SpriteGetShenDianShopList()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Unlike the text commands, the shop requests serialize a message object and send the
            // whole byte array, from offset 0 for its full length. This request sets no fields
            // before going out under 10234, and shows the wait indicator first.
            Super.ShowNetWaiting();
            MsgGodTreasureShopReq info = new MsgGodTreasureShopReq();
            byte[] protoData = DataHelperEx.ObjectToBytes(info);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protoData, 0, protoData.Length,
                10234));
        }

        //TCP消息 神殿商店兑换物品
        public void SpriteGetShenDianItem(int shenDianID, int exchangCount)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            Super.ShowNetWaiting();
            MsgGodTreasureExchangeItemReq info = new MsgGodTreasureExchangeItemReq();
            // Both request fields are copied from the arguments before serialization; nothing here
            // checks that exchangCount is positive.
            info.m_id = shenDianID;
            info.m_count = exchangCount;
            byte[] protoData = DataHelperEx.ObjectToBytes(info);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protoData, 0, protoData.Length,
                10230));
        }

        //TCP消息 获取今日剩余次数
        public void SpriteGetShenDianExChangeTimes()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            Super.ShowNetWaiting();
            // An empty request object is serialized, as in SpriteGetShenDianShopList, and sent
            // under 10229.
            MsgGodTreasureExchangeTimesReq info = new MsgGodTreasureExchangeTimesReq();
            byte[] protoData = DataHelperEx.ObjectToBytes(info);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, protoData, 0, protoData.Length,
                10229));
        }
        public void SpriteOneKeyClearZhongShenCangKuList()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            //请求中深藏库一键清空

            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            // The clear request carries only the role ID, under 10227.
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 10227));
        }


        /// <summary>
        /// 获取精灵仓库的物品
        /// </summary>
        public void SpriteGetJingLingGoodsDataList()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 750));           
        }

        /// <summary>
        /// 获取当前线路
        /// </summary>
        public void SpriteGetLineInfo()
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";
            // The value of TimeManager.GetCorrectLocalTime() is sent as the second field, after
            // the role ID, under 206.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, TimeManager.GetCorrectLocalTime());

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 206));
        }

        /// <summary>
        /// SpriteGoodsMergeTypes (129) and SpriteGoodsMergeItems (130) each send the role ID plus a
        /// single ID.
        /// </summary>
        public void SpriteGoodsMergeTypes(int npcID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, npcID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 129));
        }

        public void SpriteGoodsMergeItems(int mergeTypeID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, mergeTypeID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 130));
        }

        /// <summary>
        /// Logs one event when mergeItemID is 1, 2 or 50 ("500", "501" or "502"); other IDs log
        /// none. For example, mergeItemID 50 with count omitted logs "502" and sends seven fields
        /// ending in 1 under 132.
        /// </summary>
        public void SpriteGoodsMergeMsg(int mergeItemID, int luckyGoodsID, long chiBangDBid, long jingShiDBid, int UseBindItemFirst, int count = 1)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            //统计翅膀合成
            if (mergeItemID == 1)
            {
                Global.SendEvent("500", Localization.Get("STR_HECHENGEMOPINGZHENG2222"));
            }

            //统计时装合成
            if (mergeItemID == 2)
            {
                Global.SendEvent("501", Localization.Get("STR_HECHENGTOUMINGPIFENG2223"));
            }

            if (mergeItemID == 50)
            {
                Global.SendEvent("502", Localization.Get("STR_HECHENGGUOSHICISHU2224"));
            }
            
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, mergeItemID, luckyGoodsID, chiBangDBid, jingShiDBid, UseBindItemFirst, count);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 132));
        }

        /// <summary>
        /// Unlike every other sender here, it has no PlayGame check, so command 210 goes out
        /// whatever the play state.
        /// </summary>
        public void SpriteLoadAlready(int ohterRoleID)
        {
            string strcmd = "";
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, ohterRoleID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 210));
        }

        public void SpriteEquipUpgrade(long goodsDbID, int ironNum, int goldRock, int luckyNum)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // goodsDbID is a long database ID; ironNum, goldRock and luckyNum follow it under 213.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, goodsDbID, ironNum, goldRock, luckyNum);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 213));
        }

        public void SpriteEnchaseJewel(int actionType, long equipGoodsDbID, long jewelGoodsID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = "";
            // actionType comes before the two IDs, both longs, under 214.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, actionType, equipGoodsDbID, jewelGoodsID);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 214));
        }

        public void SpriteUpSkillLevel(int skillDbID, int type)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = "";

            // Type 1 logs "302" and type 2 logs "301". Any other type logs nothing, but command
            // 217 is still sent with that type.
            if (1 == type)
            {
                Global.SendEvent("302", Localization.Get("STR_JINENGSHENGJICISHU2225"));
            }
            else if (2 == type)
            {
                Global.SendEvent("301", Localization.Get("STR_JINENGTISHENGSHULIAN2226"));
            }
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, skillDbID, type);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, 217));
        }

    }
}
