/*
 * Runs the client end of the game's TCP connection. It moves through a state machine from
 * CLIENT_INIT to CLIENT_CONNECTING, CLIENT_CONNECTED and CLIENT_LOGON, and ends in CLIENT_READY
 * after a disconnect. Requests are built as colon-separated strings or serialized objects and
 * handed to one TCPClient. Socket events come back through SocketConnect and are raised again as
 * SocketFailed, SocketSuccess or SocketCommand. The static constructor installs the shared command
 * handler and the unmarshal table once for the whole type. The login and setup requests return
 * early once ActiveDisconnect is set, and the in-game sprite requests send only while
 * Global.Data.PlayGame is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameEngine.Scene;
using AldaRix.GameFramework.Logic;
using AldaRix.JavaPlugins;
using AldaRix.UIEngine;
using Msdk;
using Server.Data;
using UnityEngine;

namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// Socket连接操作类
    /// </summary>
    public partial class TCPGame : InterfaceNet
    {
        //用于发送命令的Socket对象
        private TCPClient tcpClient = new TCPClient(1);
        /// <summary>
        /// Backs GameState. Connect requires CLIENT_INIT and sets CLIENT_CONNECTING, SocketConnect
        /// sets CLIENT_CONNECTED and then CLIENT_LOGON, and both disconnect methods set
        /// CLIENT_READY. Because those methods leave CLIENT_READY, a later Connect throws unless
        /// GameState is first set back to CLIENT_INIT through the property.
        /// </summary>
        private TCPGame.GameStates _GameState;

        /// <summary>
        /// Supplies the user ID, name, token, role ID and RoleRandToken written into outgoing
        /// commands. RoleRandToken is overwritten with the server's non-negative login reply, so
        /// the next login string carries that value.
        /// </summary>
        public Session CurrentSession = new Session();
        /// <summary>
        /// Static, so it is shared by every TCPGame instance. InitPlayGame resets it to zero.
        /// </summary>
        public static int connectFailedCount = 0;

        /// <summary>
        /// Backs ActiveDisconnect. When true, the Disconnect socket event raises no error, and the
        /// login and setup requests stop sending.
        /// </summary>
        public bool _ActiveDisconnect = false;

        public bool isRequestMarryRole = false;

        /// <summary>
        /// This and the next four packet objects are reused for every send of their kind: each send
        /// method overwrites their fields in place instead of allocating a new object.
        /// </summary>
        private SpriteMoveData movePack = new SpriteMoveData();
        private SCMoveEnd moveEndPack = new SCMoveEnd();
        private SpriteMagicCodeData mTempMagicCodeData = new SpriteMagicCodeData();
        private SpriteActionData mTempActionData = new SpriteActionData();
        private SpriteAttackData mTempAttackData = new SpriteAttackData();

        /// <summary>
        /// Runs once, before the first use of TCPGame. It routes every incoming server command to
        /// TCPCmdHandler.ProcessServerCmd, then builds the unmarshal table.
        /// </summary>
        static TCPGame()
        {
            //设置命令处理的回调方法
            TCPClient.ProcessServerCmd = new ProcessServerCmdHandler(TCPCmdHandler.ProcessServerCmd);

            // The table is built only if it is still null, so a table already installed is kept as
            // it is.
            if (TCPCmdHandler.ProtoUnmarshalFuncs != null)
                return;

            // Maps command IDs to typed protobuf unmarshal functions. Only the commands listed
            // here get a typed unmarshaller from this table.
            TCPCmdHandler.ProtoUnmarshalFuncs = new Dictionary<int, UnmarshalFun>()
            {
                {(int)TCPGameServerCmds.CMD_SPR_MOVETO, ProtoHelper.Unmarshal<SpriteNotifyOtherMoveData>},//人物移动命令（通知其他玩家）
                {(int)TCPGameServerCmds.CMD_SPR_ACTION, ProtoHelper.Unmarshal<SpriteActionData>},
                {(int)TCPGameServerCmds.CMD_SPR_INJURED, ProtoHelper.Unmarshal<SpriteInjuredData>},
                {(int)TCPGameServerCmds.CMD_SPR_MAGIC_CODE, ProtoHelper.Unmarshal<SpriteMagicCodeData>},
                {(int)TCPGameServerCmds.CMD_SPR_ATTACK, ProtoHelper.Unmarshal<SpriteAttackResultData>},
                {(int)TCPGameServerCmds.CMD_SPR_HITED, ProtoHelper.Unmarshal<SpriteHitedData>},
                {(int)TCPGameServerCmds.CMD_SPR_HITED_EX, ProtoHelper.Unmarshal<SpriteHitedDataEx>},
                {(int)TCPGameServerCmds.CMD_SPR_RELIFE, ProtoHelper.Unmarshal<SpriteRelifeData>},//复活返回
                {(int)TCPGameServerCmds.CMD_SPR_USEGOODS, ProtoHelper.Unmarshal<SC_SprUseGoods>},//使用物品
                {(int)TCPGameServerCmds.CMD_SPR_EX_LOAD_ALREADY, ProtoHelper.Unmarshal<LoadAlreadyData>},
                {(int)TCPGameServerCmds.CMD_DB_GOODS_LIST, ProtoHelper.Unmarshal<NewGoodsPackData>},
                {(int)TCPGameServerCmds.CMD_SPR_GOODSCHANGE, ProtoHelper.Unmarshal<SCModGoods>},//通知修改物品信息
                {(int)TCPGameServerCmds.CMD_CS_MOVE_END, ProtoHelper.Unmarshal<SCMoveEnd>},//人物移动命令结束
            };
        }

        #region Socket事件
        /// <summary>
        /// Socket连接失败事件
        /// </summary>
        public event SocketConnectEventHandler SocketFailed;

        /// <summary>
        /// Socket连接成功事件
        /// </summary>
        public event SocketConnectEventHandler SocketSuccess;

        /// <summary>
        /// Socket收到命令事件
        /// </summary>
        public event SocketConnectEventHandler SocketCommand;
        #endregion


        #region Socket属性
        /// <summary>
        /// The setter writes _GameState directly without checking transitions. It is the only shown
        /// way to move the state back to CLIENT_INIT.
        /// </summary>
        public TCPGame.GameStates GameState
        {
            get { return _GameState; }
            set { _GameState = value; }
        }

        public Session GetCurrentSession()
        {
            return CurrentSession;
        }

        /// <summary>
        /// 游戏主动断线
        /// </summary>
        /// <returns></returns>
        public bool IsActiveDisconnect()
        {
            // Reads the socket's Connected flag, not the _ActiveDisconnect field, so any dropped
            // connection returns true. A client that is null, as after Release, also counts as
            // disconnected.
            if (null == tcpClient) return true;
            return !tcpClient.Connected;
        }

        /// <summary>
        /// 断开
        /// </summary>
        public void Disconnect()
        {
            // Drops DisConnect's return value, so callers can't tell the CLIENT_INIT no-op from a
            // real disconnect.
            DisConnect();
        }

        /// <summary>
        /// 跨服游戏服
        /// </summary>
        public void DisconnectKF()
        {
            // Same as Disconnect, but sends the cross-server logout through DisConnectKF.
            DisConnectKF();
        }
        #endregion

        #region 向服务器发送POST命令
        /// <summary>
        /// Always returns true. The result of SendData is not passed on. The text is packed with
        /// the numeric command ID into a packet taken from the client's OutPacketPool.
        /// </summary>
        public bool SendMessage(TCPGameServerCmds iMsgID, string strcmd)
        {
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)iMsgID));

            return true;
        }

        /// <summary>
        /// Sends the whole array, from offset 0 through byteData.Length, so byteData must not be
        /// null. Like the string overload, it always returns true.
        /// </summary>
        public bool SendMessage(TCPGameServerCmds iMsgID, byte[] byteData)
        {
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, byteData, 0, byteData.Length, (int)iMsgID));

            return true;
        }
        #endregion

        #region 网络连接操作

        /// <summary>
        /// 连接到指定的服务器
        /// </summary>
        public bool Connect(string ip, int port, bool setEvent = true)
        {
            // Connecting is allowed only from CLIENT_INIT. Any other state throws instead of
            // returning false, and this check runs before the null-client check.
            if (_GameState != TCPGame.GameStates.CLIENT_INIT)
            {
                //TCPGame已经不是出于准备状态, 无法再次连接
                throw (new Exception("TCPGame已经不是出于准备状态, 无法再次连接"));
            }

            // With no client (after Release and before ResetGameClient) it returns false and
            // leaves the state unchanged.
            if (null == tcpClient)
            {
                return false;
            }

            // Cleared before connecting, so a later Disconnect event is treated as unexpected and
            // is reported through SocketFailed.
            ActiveDisconnect = false;

            // Pass setEvent as false when reconnecting with the same client. A second subscription
            // would run SocketConnect twice for every event.
            if (setEvent)
            {
                //首次连接的时候绑定Socket相关的事件回调
                tcpClient.SocketConnect += new SocketConnectEventHandler(SocketConnect);
            }
            // The state becomes CLIENT_CONNECTING right after this call. SocketConnect's Connect
            // and ConnectTimeOut cases report the outcome.
            tcpClient.Connect(ip, port);

            _GameState = TCPGame.GameStates.CLIENT_CONNECTING;

            return true;
        }

        public bool DisConnect()
        {
            // Does nothing and returns false if no connection was ever started.
            if (GameState == TCPGame.GameStates.CLIENT_INIT)
            {
                return false;
            }

            // Set before the logout and the shutdown, so the Disconnect event that follows skips
            // the error message. The logout command goes out before the socket is shut down.
            ActiveDisconnect = true;

            // 通知服务端玩家下线
            SpriteLogOut();

            if (null != tcpClient)
            {
                // Shuts down only the receive direction and keeps the client object. Release, by
                // contrast, shuts down both directions and destroys the client.
                tcpClient.Disconnect(SocketShutdown.Receive);
            }

            
            // Stops the scene's game before the state becomes CLIENT_READY.
            GScene.ServerStopGame();

            _GameState = TCPGame.GameStates.CLIENT_READY;

            return true;
        }

        /// <summary>
        /// Mirrors DisConnect step for step. The only difference is that it sends the cross-server
        /// logout, SpriteKFLogOut.
        /// </summary>
        public bool DisConnectKF()
        {
            if (GameState == TCPGame.GameStates.CLIENT_INIT)
            {
                return false;
            }

            ActiveDisconnect = true;

            // 通知服务端玩家下线
            SpriteKFLogOut();

            if (null != tcpClient)
            {
                tcpClient.Disconnect(SocketShutdown.Receive);
            }
            GScene.ServerStopGame();

            _GameState = TCPGame.GameStates.CLIENT_READY;

            return true;
        }


        /// <summary>
        /// Shuts down both directions, destroys the client and drops the reference. Afterwards
        /// ConnectedState reads false, and ResetGameClient is needed before Connect can do
        /// anything.
        /// </summary>
        public bool Release()
        {
            if (null != tcpClient)
            {
                tcpClient.Disconnect(SocketShutdown.Both);
                tcpClient.Destroy();
            }

            tcpClient = null;

            return true;
        }



        /// <summary>
        /// Calls Destroy but, unlike Release, keeps the tcpClient reference.
        /// </summary>
        public void ClearMsgBuffer()
        {
            if (tcpClient != null)
            {
                tcpClient.Destroy();
            }
        }

        /// <summary>
        /// Returns the live client, which is null after Release.
        /// </summary>
        public TCPClient GameClient
        {
            get
            {
                return tcpClient;
            }
        }

        /// <summary>
        /// Creates a fresh client with no SocketConnect handler bound. Connect with setEvent true
        /// binds it again.
        /// </summary>
        public void ResetGameClient()
        {
            tcpClient = new TCPClient(1);
        }


        /// <summary>
        /// 游戏客户端处于已联接状态
        /// </summary>
        public bool ConnectedState
        {
            get
            {
                // True only when a client exists and reports itself connected.
                return null != tcpClient && tcpClient.Connected;
            }

            set
            {
                // Writes through to the client's flag. The write is ignored when there is no
                // client.
                if (null != tcpClient)
                {
                    tcpClient.Connected = value;
                }
            }
        }

        /// <summary>
        /// Reports a ping timeout as a connection failure. It uses the same text as a failed
        /// connect, shows no message box and stays on the current page. It does not close the
        /// socket itself: it only marks the disconnect as client-initiated and leaves the handling
        /// to SocketFailed subscribers.
        /// </summary>
        public void PingTimeOut()
        {
            // Resets the pending-ping counter so that counting starts over.
            BasePlayZone.InWaitPingCount = 0;

            MUSocketConnectEventArgs args = new MUSocketConnectEventArgs();

            this.ActiveDisconnect = true;

            string str = string.Format(Localization.Get("STR_LIANJIEYOUXIWUQI2203"));

            args.ErrorMsg = str;
            args.ReturnStartPage = false;
            args.ShowMsgBox = false;
            if (SocketFailed != null)
            {
                SocketFailed(this, args);
            }
        }

        #endregion

        public bool ActiveDisconnect
        {
            get { return _ActiveDisconnect; }
            set { _ActiveDisconnect = value; }
        }

        /// <summary>
        ///  Socket收到事件通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SocketConnect(object sender, MUSocketConnectEventArgs e)
        {
            // Receives every TCPClient socket event. Game-state and UI work in the Connect and
            // Disconnect cases is queued with MainGame.QueueOnMainThread, while SocketFailed and
            // SocketCommand are raised directly on the thread that raised the event.
            switch ((NetSocketTypes)e.NetSocketType)
            {
                case NetSocketTypes.Connect:
                    // Only the exact text "Success" counts as a successful connect. Any other
                    // Error value, null included, goes to the failure branch.
                    if (e.Error == "Success")
                    {
                        // The state change and the login send both run inside the queued action,
                        // so CLIENT_CONNECTED is set only when the main thread runs it.
                        MainGame.QueueOnMainThread(() =>
                        {
                            //连接成功需要判断是否处于合法的时机
                            //需要再发送一个Command命令请求使用UserName和UserToken登录作为合法性验证
                            //服务端验证成功后标记这个连接是合法的通过验证的，可以进行游戏逻辑通讯了
                            _GameState = TCPGame.GameStates.CLIENT_CONNECTED;

                            string strcmd = string.Empty;
                            // Builds six colon-separated fields: user ID, user name, token,
                            // RoleRandToken, a fixed constant and the adult flag. For example,
                            // "u1", "n", "t", 0 and 1 give "u1:n:t:0:20140624:1".
                            strcmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}", CurrentSession.UserID, CurrentSession.UserName, CurrentSession.UserToken, CurrentSession.RoleRandToken, 20140624, CurrentSession.UserIsAdult);

                            // The returned string replaces strcmd, so any change the cross-server
                            // manager makes is what gets sent.
                            strcmd = KuaFuLoginManager.GetKuaFuLoginString(strcmd);

                            // Appends one more colon-separated field taken from the plugin
                            // manager's login info.
                            strcmd = strcmd + ":" + TencentPluginMgr.TlogLoginInfo();
                            // When Context.IsHaiwai is set, a further field is appended:
                            // ServerData.ClientInfo, or 0 when Global.Data or ServerData is null.
                            if(Context.IsHaiwai)
                            {
                                int _clientInfo = 0;
                                if (Global.Data != null && Global.Data.ServerData != null)
                                {
                                    _clientInfo = Global.Data.ServerData.ClientInfo;
                                }
                                MUDebug.Log("GetKuaFuLoginString" + _clientInfo);
                                strcmd = strcmd + ":" + _clientInfo;
                            }
               

                            // Sent as CMD_CS_CLIENT_COMMAND. The server's reply carries the same
                            // command ID and is handled in the SocketCmd case below.
                            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_CS_CLIENT_COMMAND));
                        });
                    }
                    else
                    {//NET_SocketTypes.NST_Failed
                        // Marks the failure as handled by the client, so a Disconnect event that
                        // follows is not reported a second time.
                        ActiveDisconnect = true;
                        string str = string.Format(Localization.Get("STR_LIANJIEYOUXIWUQI2203"));

                        e.ErrorMsg = str;
                        e.ReturnStartPage = false;
                        e.ShowMsgBox = false;
                        if (SocketFailed != null)
                        {
                            SocketFailed(this, e);
                        }
                    }
                    
                    break;
                // Handled like a failed connect, but with its own text and with ShowMsgBox set to
                // true.
                case NetSocketTypes.ConnectTimeOut:
                    {
                        ActiveDisconnect = true;
                        string str = string.Format(Localization.Get("STR_YUYOUXIFUWUQI2204"));

                        e.ErrorMsg = str;
                        e.ReturnStartPage = false;
                        e.ShowMsgBox = true;
                        if (SocketFailed != null)
                        {
                            SocketFailed(this, e);
                        }
                    }
                    break;
                // Closed events are ignored entirely.
                case NetSocketTypes.Closed:
                    break;

                case NetSocketTypes.Disconnect:
                    // Runs on every disconnect. The error message and the closing of the
                    // create-role window happen only when the disconnect was not requested by the
                    // client.
                    GScene.ServerStopGame();
                    if (!ActiveDisconnect)
                    {
                        string str = string.Format(Localization.Get("STR_QINAIDEWANJIANI2205"));

                        e.ErrorMsg = str;
                        e.ReturnStartPage = false;
                        e.ShowMsgBox = true;
                        
                        // The create-role window is closed on the main thread. SocketFailed is
                        // raised right after the action is queued, so subscribers may run before
                        // the window closes.
                        MainGame.QueueOnMainThread(() =>
                        {
                            CreateRoleUILogic createRoleUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CreateRoleUI) as CreateRoleUILogic;
                            if (null != createRoleUI)
                            {
                                if (createRoleUI.isOpen())
                                {
                                    createRoleUI.Close();
                                }
                            }
                        });

                        if (SocketFailed != null)
                        {
                            SocketFailed(this, e);
                        }
                    }
                    
                    break;
                case NetSocketTypes.SocketCmd:
                    {
                        if (e.CmdID == (int)TCPGameServerCmds.CMD_CS_CLIENT_COMMAND)
                        {
                            // Defaults to -1, so a reply with no fields counts as a login failure.
                            // Convert.ToInt32 throws on non-numeric text.
                            int nRet = -1;
                            if (e.fields.Length > 0)
                            {
                                nRet = Convert.ToInt32(e.fields[0]);
                            }
                            // Reply codes are mapped as follows. -1 and -100 return to the start
                            // page; -2 and -11006 stay on the page; -3, -10 and -101 return to the
                            // start page; -5 stays; any other negative value returns to the start
                            // page with that value in the text; and 0 or more means logged on.
                            if (nRet == -1 || nRet == -100)
                            {
                                ActiveDisconnect = true;

                                string str = string.Format(Localization.Get("STR_DENGLUYOUXIFUWU2206"));

                                e.ErrorMsg = str;
                                e.ReturnStartPage = true;
                                e.ShowMsgBox = true;
                                if (SocketFailed != null)
                                {
                                    SocketFailed(this, e);
                                }
                            }
                            else if (nRet == -2 || nRet == -11006)
                            {
                                ActiveDisconnect = true;

                                string str = string.Format(Localization.Get("STR_DENGLUDEYONGHUMING2207"));

                                e.ErrorMsg = str;
                                e.ReturnStartPage = false;
                                e.ShowMsgBox = true;
                                if (SocketFailed != null)
                                {
                                    SocketFailed(this, e);
                                }
                            }
                            else if (nRet == -3)
                            {
                                ActiveDisconnect = true;

                                string str = string.Format(Localization.Get("STR_DENGLUYOUXIFUWU2208"));

                                e.ErrorMsg = str;
                                e.ReturnStartPage = true;
                                e.ShowMsgBox = true;
                                if (SocketFailed != null)
                                {
                                    SocketFailed(this, e);
                                }
                            }
                            else if (nRet == -5)
                            {
                                ActiveDisconnect = true;

                                string str = string.Format(Localization.Get("STR_QINGSHAOHOUZHONGXINSHUA2209"));

                                e.ErrorMsg = str;
                                e.ReturnStartPage = false;
                                e.ShowMsgBox = true;
                                if (SocketFailed != null)
                                {
                                    SocketFailed(this, e);
                                }
                            }
                            else if (nRet == -10)
                            {
                                ActiveDisconnect = true;

                                string str = string.Format(Localization.Get("STR_DENGLUYOUXIFUWU2210"));

                                e.ErrorMsg = str;
                                e.ReturnStartPage = true;
                                e.ShowMsgBox = true;

                                if (SocketFailed != null)
                                {
                                    SocketFailed(this, e);
                                }
                            }
                            else if (nRet == -101)
                            {
                                ActiveDisconnect = true;

                                string str = string.Format(Localization.Get("STR_DENGLUDEXIANLUREN2211"));

                                e.ErrorMsg = str;
                                e.ReturnStartPage = true;
                                e.ShowMsgBox = true;
                                if (SocketFailed != null)
                                {
                                    SocketFailed(this, e);
                                }
                            }

                            else if (nRet >= 0)
                            {
                                // A reply of, say, 12345 sets CLIENT_LOGON and stores 12345 as
                                // RoleRandToken. The next login string then sends it as the fourth
                                // field.
                                _GameState = TCPGame.GameStates.CLIENT_LOGON;
                                CurrentSession.RoleRandToken = nRet;

                                if (SocketSuccess != null)
                                {
                                    SocketSuccess(this, e);
                                }

                                // Enables a single speed check (SpriteCheck clears the flag when
                                // it sends) and clears the ping wait count.
                                BasePlayZone.IsSpeedCheck = true;
                                BasePlayZone.InWaitPingCount = 0;

                                // Sends the charge info on the main thread. Any exception is
                                // logged and not rethrown.
                                MainGame.QueueOnMainThread(() =>
                                {
                                    try
                                    {
                                        PlatSDKMgr.SendTencentChargeInfo(string.Empty);
                                    }
                                    catch (Exception ex)
                                    {
                                        MUDebug.LogException(ex);
                                    }
                                });

                            }
                            else
                            {
                                ActiveDisconnect = true;

                                // The code is formatted into the message, so a reply of -7 shows
                                // -7 in the text.
                                string str = string.Format(Localization.Get("STR_DENGLUYOUXIFUWU2212"), nRet);

                                e.ErrorMsg = str;
                                e.ReturnStartPage = true;
                                e.ShowMsgBox = true;
                                if (SocketFailed != null)
                                {
                                    SocketFailed(this, e);
                                }

                            }
                        }
                        else if (e.CmdID == (int)TCPGameServerCmds.CMD_BC_ACCOUNTKICK)
                        {
                            if (SocketCommand != null)
                            {
                                SocketCommand(this, e);
                            }
                        }
                        else
                        {
                            if (SocketCommand != null)
                            {
                                SocketCommand(this, e);
                            }
                        }
                    }
                    break;

                default:
                    // Reports the failure first and then throws, so the exception reaches whatever
                    // raised the socket event.
                    ActiveDisconnect = true;
                    if (SocketFailed != null)
                    {
                        SocketFailed(this, e);
                    }
                    throw (new Exception("错误的Socket操作类型"));
            }
        }


        /// <summary>
        /// string.Replace replaces every occurrence, and it throws when oldValue is null or empty.
        /// </summary>
        private string StringReplaceAll(string str, string oldValue, string newValue)
        {
            return str.Replace(oldValue, newValue);
        }

        public void GetRoleList(int zoneID)
        {
            // Does nothing once the client has disconnected on its own.
            if (ActiveDisconnect)
            {
                return;
            }

            string strcmd = string.Empty;
            // The user ID and zone ID are the base fields for both requests below.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.UserID, zoneID);

            // The Xinyue flag is sent as 1 or 0.
            int xinyue = TencentPluginMgr._QQvip.Xinyue ? 1 : 0;
            string datastr = TMTools.GetString(strcmd, ":", xinyue);
                                                                             
                // Sends two commands in order: first the user/zone string as
                // CMD_BC_QQ_XINYUESTATIS, then the version extended with the flag as
                // CMD_CS_GETROLELIST.
                tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_BC_QQ_XINYUESTATIS));
           
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, datastr, (int)TCPGameServerCmds.CMD_CS_GETROLELIST));
           
        }

        public void GetRandomPreName(int sex)
        {
            if (ActiveDisconnect)
            {
                return;
            }

            string strcmd = string.Empty;
            // The request carries only the sex value.
            strcmd = TMTools.GetStringWithSplitStr(":", sex);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_DB_RANDOMNAME));
        }


        public bool CreateRole(int sex, int occupation, string name, int zoneID, string CrcNameValue, int MJSOccupation)
        {
            // Returns false before the waiting indicator is shown, so no indicator is left open
            // when nothing was sent.
            if (ActiveDisconnect)
            {
                return false;
            }

            Super.ShowNetWaiting(string.Empty, false);

            string strcmd = string.Empty;

            // When IS_ENABLE_HTTP_SERVER is set, CrcNameValue and MJSOccupation are appended as
            // two extra trailing fields. Otherwise those two parameters are not sent.
            if (CreateRoleUILogic.IS_ENABLE_HTTP_SERVER)
            {
                strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.UserID, CurrentSession.UserName, sex, occupation, name, zoneID,
                                                     TencentPluginMgr.TlogRegInfo(), TencentPluginMgr.GetDownloadChannel(), WGPlatformUnity._acctoken, CrcNameValue, MJSOccupation);
            }
            else
            {
                strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.UserID, CurrentSession.UserName, sex, occupation, name, zoneID,
                                                    TencentPluginMgr.TlogRegInfo(), TencentPluginMgr.GetDownloadChannel(), WGPlatformUnity._acctoken);
            }  

            // Returns SendData's result, unlike SendMessage, which always returns true.
            return tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_CS_REGUSER));
        }
         
      
		/// <summary>
        /// 修改名字
        /// </summary>
        /// <param name="name"></param>
        /// <param name="crcval"></param>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public bool ChangeRoleName(string name, string crcval, long itemID)
        {
            if (ActiveDisconnect)
            {
                return false;
            }

            MsgChangeRoleNameReq req = new MsgChangeRoleNameReq();
            req.name = name;
            req.crc32Code = crcval;
            // Takes the role ID from Global.Data.RoleID, not from CurrentSession.
            req.roleID = Global.Data.RoleID;
            req.itemID = itemID;

            // Sent as a serialized MsgChangeRoleNameReq object rather than a colon-separated
            // string.
            byte[] data = DataHelperEx.ObjectToBytes<MsgChangeRoleNameReq>(req);

            return tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, data, 0, data.Length, (int)TCPGameServerCmds.CMD_SC_MODNAME));
        }

        public bool SendIsCanCreateRole(int sex, int occupation, string name, int zoneID)
        {
            if (ActiveDisconnect)
            {
                return false;
            }
            // Shows the waiting indicator, then sends the pre-check with the user ID as strOpenID
            // and the zone ID.
            Super.ShowNetWaiting(string.Empty, false);

            SCtos_CreateRolePreCheck req = new SCtos_CreateRolePreCheck();
            req.strOpenID = CurrentSession.UserID;
            req.zoneId = zoneID;
            byte[] data = DataHelperEx.ObjectToBytes<SCtos_CreateRolePreCheck>(req);

            return tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, data, 0, data.Length, (int)TCPGameServerCmds.TCPGameServerCmds_PRE_CHECK_ROLE));
        }

        /// <summary>
        /// 发起游戏初始化命令请求
        /// </summary>
        /// <returns></returns>
        public bool InitPlayGame()
        {
            if (ActiveDisconnect)
            {
                return false;
            }

            // The equipPet and JingLingGoodsDataList lists below are cleared and then set to null
            // before entering the game. The same happens to cutscene items, team data and the
            // reconnect flag.
            if (Global.Data != null && Global.Data.equipPet != null)
            {
                Global.Data.equipPet.Clear();
                Global.Data.equipPet = null;
            }

            #region 精灵鼠
            if (Global.Data != null && Global.Data.JingLingGoodsDataList != null)
            {
                Global.Data.JingLingGoodsDataList.Clear();
                Global.Data.JingLingGoodsDataList = null;
            }
            #endregion
            
            if (Super.CgCtrl != null)
            {
                Super.CgCtrl.ClearCgItems(true);
            }

            TeamUIManager.ClearAllData();

            GameObject sceneObject = GameObject.Find("scene");
            // Looks up the object named "scene" and re-enables camera control if that object has a
            // PlayerCamera.
            if (null != sceneObject && (null != sceneObject.GetComponent<PlayerCamera>()))
            {
                sceneObject.GetComponent<PlayerCamera>().IsStopCameraCtrl = false;
            }

            PlatSDKMgr._bReConnect = 0;

            string playInitString = string.Empty;
            string _strTencentInfo = WGPlatformUnity._acctoken;
            // Sends three fields. The middle one joins the role ID, SDK version and access token
            // with '|', so 1001, "v" and "t" give "1001|v|t".
            playInitString = TMTools.GetStringWithSplitStr(":", CurrentSession.UserID, CurrentSession.RoleID + "|" + PlatSDKMgr.Version + "|" + _strTencentInfo, QMQJJava.GetSystermInfo(0));

			connectFailedCount = 0;
            
            return tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, playInitString, (int)TCPGameServerCmds.CMD_CS_BEGINGAME));
        }


        /// <summary>
        /// 发起时间同步命令请求
        /// </summary>
        public void TimeSynchronization()
        {
            if (ActiveDisconnect)
            {
                return;
            }
            string strcmd = string.Empty;
            // Sends the role ID together with the current local ticks.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, MyDateTime.Now().Ticks);

            // 时间同步的不能走多线程发送命令, 因为要计算延迟值进行同步校正 
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_CS_TIME));
			
			// Every full time sync is followed by a version report.
			SendVersion();
        }

        /// <summary>
        /// 发起时间同步命令请求
        /// </summary>
        public void TimeSynchronizationByClient()
        {
            // Same as TimeSynchronization, but it uses CMD_CS_TIME_BY_CLIENT and sends no version
            // report afterwards.
            if (ActiveDisconnect)
            {
                return;
            }
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, MyDateTime.Now().Ticks);

            // 时间同步的不能走多线程发送命令, 因为要计算延迟值进行同步校正 
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_CS_TIME_BY_CLIENT));
        }

        public void SendVersion()
        {
            // Sends the role ID, code revision, main exe version, resource version and SDK
            // version. This method has no ActiveDisconnect check.
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, Context.CodeRevision, Context.MainExeVer, Context.ResSwfVer, PlatSDKMgr.Version);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.TCPGameServerCmds_SEND_CLIENT_VERSION));
        }

        public void SendSystemInfo()
        {
            // Sent through the byte[] overload of SendMessage. This method has no ActiveDisconnect
            // check.
            SCtosRetClientMachineInfo data = new SCtosRetClientMachineInfo();
            data.strMachineType = QMQJJava.GetSystermInfo(0);
            byte[] cmdData = DataHelperEx.ObjectToBytes<SCtosRetClientMachineInfo>(data);
            this.SendMessage(TCPGameServerCmds.CMD_CTOS_RET_CLIENT_MACHINE_INFO, cmdData);
        }
        /// <summary>
        /// 角色添加到玩家地图列表中
        /// </summary>
        public void StartPlayGame()
        {
            if (ActiveDisconnect)
            {
                return;
            }
            string strcmd = string.Empty;
            // Uses the corrected date time, not MyDateTime.Now.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, Global.GetCorrectDateTime().Ticks.ToString());

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_NEWUSER));

            MapTypes mapType = ConfigMap.GetMapType(Global.Data.roleData.MapCode);
            // HP/MP logging starts only on Null or NormalCopy map types.
            if (mapType == MapTypes.Null || mapType == MapTypes.NormalCopy)
            {//普通野外地图与普通的非组队副本 只需要模拟新手等级计算(不需要编辑器配置)
                GameSecRoundEndFlowLogHpMp.StartLog(false);
            }

            // On UIMap scenes it requests the H5 icon and calls GSDKGame.End; on any other scene
            // it calls GSDKGame.Start.
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.UIMap)
            {
                MainUILogic.requestH5IconIsShow();
            }
            if(Global.GetMapSceneUIClass(-1) != SceneUIClasses.UIMap)
            {
                GSDKGame.Start();
            }else
            {
                GSDKGame.End();
            }
           
        }

        #region 角色操作

        public void SpriteMoveTo(Drawing.Point from, Drawing.Point to, int action, int extAction)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            movePack.roleID = CurrentSession.RoleID;
            // Takes the map code from CurrentSession.roleData, while SpriteMoveEnd uses
            // Global.Data.roleData.
            movePack.mapCode = CurrentSession.roleData.MapCode;
            movePack.action = action;
            movePack.toX = to.X;
            movePack.toY = to.Y;
            movePack.extAction = extAction;
            movePack.fromX = from.X;
            movePack.fromY = from.Y;
            movePack.startMoveTicks = TimeManager.GetCorrectLocalTime();
            // A null or empty path list is sent as null.
            if (CurrentSession.RolePathString != null && CurrentSession.RolePathString.Count > 0)
            {
                movePack.pathString = CurrentSession.RolePathString;
            }
            else
            {
                movePack.pathString = null;
            }

            tcpClient.SendData(movePack, (short)TCPGameServerCmds.CMD_SPR_MOVETO);
            // Records the send for ping tracking. SpriteAction does the same, but SpriteMoveEnd
            // and SpriteAttack do not.
            TCPPing.RecordSendCmd((Int32)TCPGameServerCmds.CMD_SPR_MOVETO);
        }

        public void SpriteMoveEnd(Drawing.Point to, int direction, bool broadcast = true)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            moveEndPack.RoleID = CurrentSession.RoleID;
            moveEndPack.MapCode = Global.Data.roleData.MapCode;
            moveEndPack.ToMapX = to.X;
            moveEndPack.ToMapY = to.Y;
            moveEndPack.ToDiection = direction;
            moveEndPack.clientTicks = TimeManager.GetCorrectLocalTime();
            // The broadcast flag is encoded as 1 or 0.
            moveEndPack.NeedBroadcast = broadcast ? 1 : 0;

            tcpClient.SendData(moveEndPack, (short)TCPGameServerCmds.CMD_CS_MOVE_END);
        }

        public void SpriteStopMove(int index)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = string.Empty;
            // Sends the role ID and the stop index.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, index);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_STOPMOVE));
        }

        public void SpriteCheck(int processSubTicks, int dateTimeSubTicks)
        {
            // Sends nothing unless login success has armed IsSpeedCheck.
            if (!Global.Data.PlayGame || !BasePlayZone.IsSpeedCheck)
            {
                return;
            }

            // Cleared before sending, so only one check goes out per arming. Role 1001 with 30 and
            // 25 sends "1001:30:25".
            BasePlayZone.IsSpeedCheck = false;

            StringBuilder _builder = new StringBuilder();

            _builder.Append(CurrentSession.RoleID).Append(":").Append(processSubTicks).Append(":").Append(dateTimeSubTicks);

            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, _builder.ToString(), (int)TCPGameServerCmds.CMD_SPR_CHECK));
        }


        public void SpriteMagicCode(int magicCode, Drawing.Point point)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            mTempMagicCodeData.roleID = CurrentSession.RoleID;
            mTempMagicCodeData.mapCode = CurrentSession.roleData.MapCode;
            mTempMagicCodeData.magicCode = magicCode;
            mTempMagicCodeData.targetPosX = point.X;
            mTempMagicCodeData.targetPosY = point.Y;
            // attackRoleID is always 0 for this request.
            mTempMagicCodeData.attackRoleID = 0;

            // The skill cooldown and use count are recorded locally before the packet is sent. The
            // buff times are logged after it.
            SkillManager.AddSkillCoolDown(magicCode, true);
            SkillManager.AddSkillCount(magicCode);

            tcpClient.SendData(mTempMagicCodeData, (short)TCPGameServerCmds.CMD_SPR_MAGIC_CODE);

            SkillBuffLog.RecordSkillBuffTimes(magicCode);
        }

        public void SpriteAction(double direction, int action, Drawing.Point to, Drawing.Point targetPos, int yAngle)
        {
            // Fills moveTo with (0, 0).
            SpriteAction(direction, action, to, targetPos, yAngle, new Drawing.Point(0, 0));
        }

        public void SpriteAction(double direction, int action, Drawing.Point to, Drawing.Point targetPos, int yAngle, Drawing.Point moveTo)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            mTempActionData.roleID = CurrentSession.RoleID;
            mTempActionData.mapCode = CurrentSession.roleData.MapCode;
            // The cast truncates toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
            mTempActionData.direction = (int)direction;
            mTempActionData.action = action;
            mTempActionData.toX = to.X;
            mTempActionData.toY = to.Y;
            mTempActionData.targetX = targetPos.X;
            mTempActionData.targetY = targetPos.Y;
            mTempActionData.yAngle = yAngle;
            mTempActionData.moveToX = moveTo.X;
            mTempActionData.moveToY = moveTo.Y;
            mTempActionData.clientTicks = TimeManager.GetCorrectLocalTime();

            tcpClient.SendData(mTempActionData, (short)TCPGameServerCmds.CMD_SPR_ACTION);
            TCPPing.RecordSendCmd((Int32)TCPGameServerCmds.CMD_SPR_ACTION);
        }


        public void SpriteAttack(Drawing.Point selfPos, int enemy, Drawing.Point enemyPos, int magicCode, Drawing.Point forward)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }


            mTempAttackData.roleID = CurrentSession.RoleID;
            mTempAttackData.roleX = selfPos.X;
            mTempAttackData.roleY = selfPos.Y;
            mTempAttackData.enemy = enemy;
            mTempAttackData.enemyX = enemyPos.X;
            mTempAttackData.enemyY = enemyPos.Y;
            mTempAttackData.forwardX = forward.X;
            mTempAttackData.forwardY = forward.Y;
            mTempAttackData.magicCode = magicCode;
            mTempAttackData.clientTicks = TimeManager.GetCorrectLocalTime();

            // The attack count is recorded before sending.
            SkillManager.AddAttackCount(magicCode, enemy);
            tcpClient.SendData(mTempAttackData, (short)TCPGameServerCmds.CMD_SPR_ATTACK);
            
        }



        /// <summary>
        /// 请求复活
        /// </summary>
        /// <param name="fuType"></param>
        public void SpriteRealive(int fuType = 0)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = string.Empty;
            // fuType defaults to 0 and is sent after the role ID.
            strcmd = TMTools.GetStringWithSplitStr(":", CurrentSession.RoleID, fuType);
            tcpClient.SendData(TCPOutPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, strcmd, (int)TCPGameServerCmds.CMD_SPR_REALIVE));
        }

        #endregion
    }
}
