/*
 * Drives the mail window. It asks the game server for the role's mail list, drops repeated
 * MailIDs, and sorts unread mails above read ones and newer above older, then builds one pooled
 * row per mail under the list grid. Clicking a row requests that mail's detail, and so does the
 * automatic selection of the first row after each rebuild; the reply fills the text, remaining
 * lifetime, reward icons and buttons on the right. Claim, claim-all and delete requests go out as
 * colon-joined text commands, and their replies arrive through the observers registered below and
 * update ItemsList, the row icons and the detail pane. Each row's GameObject name holds its
 * MailID, and every lookup parses it back with long.Parse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Client;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// 邮件UI
    /// </summary>
    public class GameMailUILogic : SelroRel
    {
        #region 控件定义
        // 单独列出里来主要是要处理保证出现邮件列表时的视觉效果不与背景冲突
        // 在设计界面修改背景使其与邮件表列不冲突的话，在主界面时就会出现背景与主界面冲突
        private static Vector3 BTN_NORMAL_POS1 = new Vector3(185,-244, 0);
        /// <summary>
        /// The three button slots used by ShowMailItemInfo. For a share invite, the claim button
        /// goes to POS2 and the delete button to POS1. For a mail with rewards, the claim button
        /// goes to POS3 and the delete button to POS2. For a mail without rewards, the hidden claim
        /// button is parked at POS2.
        /// </summary>
        private static Vector3 BTN_NORMAL_POS2 = new Vector3 ( 360,-244, 0);
        private static Vector3 BTN_NORMAL_POS3 = new Vector3(188,-244, 0);
        
        
        //三个按钮仅有一个设为可用
        private const string GetAllBtn = "GetAllBtn";
        /// <summary>
        /// Child object names, looked up by the Get* helpers once the window's UI has loaded; the
        /// m_ fields below hold the results.
        /// </summary>
        private const string GetMailBtn = "GetMailBtn";
        private const string CloseBtn = "CloseBtn";
		private const string DecLabel = "DecLabel";
        private TMButton m_GetAllBtn;
        private TMButton m_GetMailBtn;
        private TMButton m_CloseBtn;
        private UILabel m_DecLabel;

        //右侧显示详情的控件
        private const string MaillItemObj = "MaillItemObj";
        /// <summary>
        /// Row template. MailObjPool clones it under the mail grid for every row it has to create.
        /// </summary>
        private GameObject m_MaillItemObj;

        //邮件列表
        private const string MailScrollPanel = "MailScrollPanel";
        private const string MailGrid = "MailGrid";
        private const string FuJianGrid = "FuJianGrid";
        private UIScrollView m_MailScrollPanel;
        private UIGrid m_MailGrid;
        /// <summary>
        /// Grid that receives one GoodsIcon per reward of the selected mail. ReleaseGoodIcons
        /// empties it before each new detail is drawn.
        /// </summary>
        private UIGrid m_FuJianGrid;

        // 附件信息
        private const string InfoObj = "InfoObj";
        private const string FuJianObj = "FuJianObj";
        private const string NoMail = "NoMail";
        private const string Backgrund = "Backgrund";
        private const string DeleteAllBtn = "DeleteAllBtn";
        private const string LastTimeLabelValue = "LastTimeLabelValue";

        private const string GetAndDelMailBtn = "GetAndDelMailBtn";
        private GameObject m_FuJianObj;
        private GameObject m_InfoObj;
        private GameObject m_NoMail;
        private UITexture m_Backgrund;
        private UILabel m_LastTimeLabelValue;
        private TMButton m_DeleteAllBtn;
        private UILabel m_LastTimeLabel;
        private TMButton m_DelOneMailBtn;
        private GameObject m_HasGetAward;
        /// <summary>
        /// Claim-then-delete button. Its handler passes delete=true to GetChooseMailData, so the
        /// mail is deleted only after the claim reply reports success.
        /// </summary>
        private TMButton m_GetAndDelMailBtn;

        //List
        private List<MailData> ItemsList;
        /// <summary>
        /// Pool of every row object ever created, active or not. An inactive entry is free for
        /// reuse, and handlers only match active entries by name.
        /// </summary>
        private List<GameObject> maillObjList = new List<GameObject>();
        /// <summary>
        /// Rows shown for the current list, in display order. Bulk claim and bulk delete walk this
        /// list, and after a delete its first entry becomes the new selection.
        /// </summary>
        private List<GameObject> showMailObjList = new List<GameObject>();
        //修改选择的背景框
        private GameObject CurrChooseMailObj;
        /// <summary>
        /// MailID of the mail whose detail is shown. A value of 0 or less makes the delete button
        /// show a hint instead of sending a request.
        /// </summary>
        private long CurrChooseMailId = 0;
        private const string ChooseSprite = "ChooseSprite";

        private const string Icon = "Icon";
        private const string SendNameLabelValue = "SendNameLabelValue";
        private const string TimeLabelValue = "TimeLabelValue";
        private const string LastTimeLabel = "LastTimeLabel";
        private const string HongDianSpr = "HongDianSpr";
        /// <summary>
        /// The last MailData received by ShowMailItemInfo. It becomes null when a null detail
        /// arrives, and GetChooseMailData then refuses to claim.
        /// </summary>
        private MailData m_CurMailData;

        private const string DelOneMailBtn = "DelOneMailBtn";

        /// <summary>
        /// Mail to delete once its single claim succeeds. GetChooseMailData sets it to the selected
        /// id when delete is true and to 0 otherwise, so only the claim-then-delete button arms it.
        /// </summary>
        private long currDeleteMailID;
        private const string HasGetAward = "HasGetAward";

        /// <summary>
        /// The message box this window opened last. The window closes it before opening another one
        /// and when the window itself closes, so at most one box is open at a time.
        /// </summary>
        private MsgBoxUILogic msgBoxUILogic;

        /// <summary>
        /// Comma-separated MailIDs waiting for the player's answer in the unclaimed-rewards box.
        /// DPSelectItemHandler sends them and then clears the field.
        /// </summary>
        string m_strDeleteMaillID = string.Empty;
        #endregion

        #region 接口实现
        /// <summary>
        /// UI类型(必须)
        /// </summary>
        /// <returns></returns>
        public override E_UIWindows_Type UIWinowsType()
        {
            // Type identifier the UI framework uses to find and open this window.
            return E_UIWindows_Type.E_UIWindows_MailUI;
        }

        /// <summary>
        /// 注册网络通信处理函数: the mail list, a mail's detail, and the answers to claiming,
        /// claiming all and deleting reach the window while it is open. The answers carry
        /// result:roleID:mailID(s).
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            // The base registration runs first, then the mail commands are added. Each handler
            // converts the reply and forwards it to the method that redraws the window.
            base.RegisterSocketEvent();
            RegisterObserver((int)Network.TCPGameServerCmds.CMD_SPR_GETUSERMAILLIST, (Network.MUSocketConnectEventArgs e) =>
            {
                // The list reply is a serialized List<MailData> that spans the whole payload, so
                // the whole byte array is deserialized from offset 0.
                InitMaillPanel(DataHelperEx.BytesToObject<List<MailData>>(e.bytesData, 0, e.bytesData.Length));
            });
            RegisterObserver((int)Network.TCPGameServerCmds.CMD_SPR_GETUSERMAILDATA, (Network.MUSocketConnectEventArgs e) =>
            {
                ShowMailItemInfo(DataHelperEx.BytesToObject<MailData>(e.bytesData, 0, e.bytesData.Length));
            });
            RegisterObserver((int)Network.TCPGameServerCmds.CMD_SPR_FETCHMAILGOODS, (Network.MUSocketConnectEventArgs e) =>
            {
                // Fields are read by position: result, role id, mail id. A negative result is
                // still passed on, so ShowRetMsg can explain it.
                GetChooseMailDataBack(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Convert.ToInt64(e.fields[2]));
            });
            RegisterObserver((int)Network.TCPGameServerCmds.CMD_SPR_BATCHFETCHMAILGOODS, (Network.MUSocketConnectEventArgs e) =>
            {
                // A batch claim reply names one mail in fields[2], so each claimed mail is
                // expected to produce its own reply and redraw only its own row.
                PiLiangGetGoodsBack(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Convert.ToInt64(e.fields[2]));
            });
            RegisterObserver((int)Network.TCPGameServerCmds.CMD_SPR_DELETEUSERMAIL, (Network.MUSocketConnectEventArgs e) =>
            {
                // A delete reply may come without its id field. In that case an empty string is
                // passed, and DeleteMailBack then shows the success hint but leaves the list
                // untouched.
                DeleteMailBack(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), e.fields.Length > 2 ? e.fields[2] : string.Empty);
            });
        }

        /// <summary>
        /// UI层级类型
        /// </summary>
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }



        /// <summary>
        /// Open
        /// </summary>
        public override void Open()
        {
            // The window takes the normal full-screen level, but the flag is cleared before
            // base.Open, which presumably reads it.
            m_bIsFullScreenUI = false;

            // If the window is already open it is closed first. The layout therefore loads again
            // and the mail list is requested anew, instead of old rows, icons and the selection
            // being kept.
            if (isOpen())
            {
                Close();
            }
            base.Open();
            //打开UI
            LoadUIByPath(UIConst.UI_MAILUI_PATH);

            // 打开界面
            OpenForm();
            // The arguments after the sound name are passed through unchanged to the sound
            // manager.
            RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenMail", 1, 0, false);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override void Close()
        {
            // 释放图标
            this.ReleaseGoodIcons();
            // Closing the window removes the pending Email hint from the hint queue. The queue may
            // be absent, so it is checked for null.
            HintQueueUILogic mHintQueueUILogic = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            if (null != mHintQueueUILogic)
            {
                mHintQueueUILogic.RemoveHint(HintQueueUILogic.HintTypes.Email, false);
            }
            // A confirm box left open could otherwise call DPSelectItemHandler after the window is
            // gone, so it is dismissed together with the window.
            if (msgBoxUILogic != null && msgBoxUILogic.isOpen())
            {
                msgBoxUILogic.OnButtonClose();
            }
            base.Close();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        /// <returns></returns>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (bSuccess == false)
            {
                Close();
                return;
            }
            this.m_GetAllBtn = GetTMButton(GetAllBtn);
            this.m_GetMailBtn = GetTMButton(GetMailBtn);
            this.m_CloseBtn = GetTMButton(CloseBtn);

            this.m_DecLabel = GetLabel(DecLabel);
            this.m_MaillItemObj = GetGameObject(MaillItemObj);

            this.m_MailScrollPanel = GetUIScrollView(MailScrollPanel);
            this.m_MailGrid = GetGrid(MailGrid);
            this.m_FuJianGrid = GetGrid(FuJianGrid);

            this.m_FuJianObj = GetGameObject(FuJianObj);
            this.m_InfoObj = GetGameObject(InfoObj);
            this.m_NoMail = GetGameObject(NoMail);

            this.m_DeleteAllBtn = GetTMButton(DeleteAllBtn);
            this.m_LastTimeLabelValue = GetLabel(LastTimeLabelValue);

            this.m_LastTimeLabel = GetLabel(LastTimeLabel);

            this.m_DelOneMailBtn = GetTMButton(DelOneMailBtn);
            this.m_HasGetAward = GetGameObject(HasGetAward);
            this.m_GetAndDelMailBtn = GetTMButton(GetAndDelMailBtn);

            m_GetAllBtn.MouseLeftButtonUp = (GameObject s) => { GetAllMailGoods(); };
            m_GetMailBtn.MouseLeftButtonUp = (GameObject s) => { GetChooseMailData(); };
            m_GetAndDelMailBtn.MouseLeftButtonUp = (GameObject s) => { GetChooseMailData(true); };
            m_CloseBtn.MouseLeftButtonUp = (GameObject s) => { Close(); };
            m_DeleteAllBtn.MouseLeftButtonUp = (GameObject s) => { GetAllMail(); };
            m_DelOneMailBtn.MouseLeftButtonUp = (GameObject s) => 
            {  
                if (CurrChooseMailId <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_MEIYOUKEYISHANCHU6408"), 0, MainHintLogic.HintIconType.Goods);
                }
                else
                {
                    SpriteDeleteUserMail(Global.Data.RoleID, CurrChooseMailId.ToString());
                }
            };
            SpriteGetUserMailList(Global.Data.roleData.RoleID);
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            HintQueueUILogic mHintQueueUILogic = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            if (null != mHintQueueUILogic)
            {
            }
        }
        #endregion

        #region 消息处理
        /// <summary>
        /// Requests the role's whole mail list. The reply goes to InitMaillPanel. Like every sender
        /// here, it returns without sending anything while Global.Data.PlayGame is false.
        /// </summary>
        public static void SpriteGetUserMailList(int roleID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            GameUIFrameLogic.GetInstance().SendMessage(Network.TCPGameServerCmds.CMD_SPR_GETUSERMAILLIST, roleID.ToString());
        }

        /// <summary>
        /// Requests the detail of one mail. The payload is the role id and mail id, joined with the
        /// ':' separator passed to GetStringWithSplitStr, and the reply goes to ShowMailItemInfo.
        /// </summary>
        public static void SpriteGetUserMailData(int roleID, long mailID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", roleID, mailID);
            GameUIFrameLogic.GetInstance().SendMessage(Network.TCPGameServerCmds.CMD_SPR_GETUSERMAILDATA, strcmd);
        }

        /// <summary>
        /// Claims the rewards of one mail. The reply is handled by GetChooseMailDataBack.
        /// </summary>
        private void SpriteFetchMailGoods(int roleID, long mailID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = string.Empty;
            strcmd = TMTools.GetStringWithSplitStr(":", roleID, mailID);
            GameUIFrameLogic.GetInstance().SendMessage(Network.TCPGameServerCmds.CMD_SPR_FETCHMAILGOODS, strcmd);
        }

        // 批量领取
        private void GetAllMallGoods(int nRoleID,string strMailID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }

            string strcmd = string.Empty;
            // strMailID is a comma-separated id list built by GetAllMailGoods. It is joined after
            // the role id with ':', so the commas stay inside the second field.
            strcmd = TMTools.GetStringWithSplitStr(":", nRoleID, strMailID);
            // Each claimed mail is answered through PiLiangGetGoodsBack.
            GameUIFrameLogic.GetInstance().SendMessage(Network.TCPGameServerCmds.CMD_SPR_BATCHFETCHMAILGOODS, strcmd);
        }

        /// <summary>
        /// 删除邮件
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="mailIDs">x,x,x多个邮件id间用,连接</param>
        private void SpriteDeleteUserMail(int roleID, string mailIDs)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            string strcmd = string.Empty;
            // mailIDs may hold one id or several ids joined with ','. DeleteMailBack splits the
            // echoed list on the same separator.
            strcmd = TMTools.GetStringWithSplitStr(":", roleID, mailIDs);
            GameUIFrameLogic.GetInstance().SendMessage(Network.TCPGameServerCmds.CMD_SPR_DELETEUSERMAIL, strcmd);
        }

        private void SpriteGetMailSendCode(int roleID)
        {
            if (!Global.Data.PlayGame)
            {
                return;
            }
            // Sends the batch claim command with only the role id as its payload.
            GameUIFrameLogic.GetInstance().SendMessage(Network.TCPGameServerCmds.CMD_SPR_BATCHFETCHMAILGOODS, roleID.ToString());
        }

        /// <summary>
        /// Handles the list reply. A null list shows the empty-mail state and returns. An empty
        /// list returns without changing the window, so rows from an earlier list stay visible.
        /// </summary>
        public void InitMaillPanel(List<MailData> ls)
        {
            if (ls == null)
            {
                m_FuJianObj.SetActive(false);
                m_InfoObj.SetActive(false);
                m_LastTimeLabel.gameObject.SetActive(false);
                m_LastTimeLabelValue.gameObject.SetActive(false);
                m_NoMail.SetActive(true);
                return;
            }
            else if (ls == null || ls.Count <= 0)
            {
                return;
            }
            // The received list is kept as the shared list. Duplicates are then removed in place,
            // so later reward and delete handlers see each MailID once.
            ItemsList = ls;
            //需要比较表中的MailID.去除重复
            if (ItemsList != null)
            {
                // Collects indices of later entries that repeat an earlier MailID. Each index is
                // added once even when a MailID occurs three or more times.
                List<int> RemoveList = new List<int>();
                // Pairwise scan that marks every later repeat of an earlier MailID and keeps the
                // first one. Example: MailIDs [5,7,5,5] mark indices 2 and 3, and [5,7] remains.
                if (ItemsList.Count > 0)
                {
                    for (int i = 0; i < ItemsList.Count - 1; i++)
                    {
                        for (int j = i + 1; j < ItemsList.Count; j++)
                        {
                            // Null entries are skipped in the comparison and stay in the list.
                            if (ItemsList[i] != null && ItemsList[j] != null)
                            {
                                if (ItemsList[i].MailID == ItemsList[j].MailID)
                                {
                                    if (!RemoveList.Contains(j))
                                    {
                                        RemoveList.Add(j);
                                    }
                                }
                            }
                        }
                    }
                }
                // Removal runs from the highest index down. Removing index 2 first in the example
                // would move the second repeat to index 2, and RemoveAt(3) would then go past the
                // end.
                RemoveList.Sort();
                for (int v = RemoveList.Count - 1; v >= 0; v--)
                {
                    ItemsList.RemoveAt(RemoveList[v]);
                }
            }
            // Sorting has to come before ShowMailList because the rows are laid out and
            // showMailObjList is filled in list order.
            SortMail();
            ShowMailList(ItemsList);

            //重新排列显示列表
            m_MailGrid.Reposition();
        }
        /// <summary>
        /// Rebuilds the rows. It first deactivates every pooled row, then takes one row per mail in
        /// list order, sets its labels, red dot and icon, and finally selects the first row so the
        /// detail pane is filled. MailDataList must not be null, because its Count is read first.
        /// </summary>
        public void ShowMailList(List<MailData> MailDataList = null)
        {
            // With no mails, the detail, reward and lifetime areas are hidden and the no-mail
            // marker is shown, and no row is built.
            if (0 >= MailDataList.Count)
            {
                m_FuJianObj.SetActive(false);
                m_InfoObj.SetActive(false);
                m_LastTimeLabel.gameObject.SetActive(false);
                m_LastTimeLabelValue.gameObject.SetActive(false);
                m_NoMail.SetActive(true);
                return;
            }
            else
            {
                m_FuJianObj.SetActive(true);
                m_InfoObj.SetActive(true);
                m_LastTimeLabel.gameObject.SetActive(true);
                m_LastTimeLabelValue.gameObject.SetActive(true);
                m_NoMail.SetActive(false);
            }

            for (int j = 0; j < maillObjList.Count; j++)
            {
                // All rows return to the pool first. Rows of mails that are no longer in the list
                // stay hidden, and the loop below turns the others back on.
                maillObjList[j].SetActive(false);
            }
            GameObject firstItem = null;
            for (int i = 0; i < MailDataList.Count; i++)
            {
                //创建
                GameObject item = MailObjPool();

                // The MailID is stored as the row's name. ClickMailItemObj, the reply handlers and
                // the bulk actions all find a row's mail through long.Parse of this name.
                item.name = MailDataList[i].MailID.ToString();

                // The handler is assigned rather than added, so reused pooled rows do not collect
                // extra click handlers.
                UIEventListener.Get(item).onClick = ClickMailItemObj;

                UILabel sendUpload = GetLabel(SendNameLabelValue, item);
                if (sendUpload != null)
                {
                    sendUpload.text = MailDataList[i].Subject;
                    sendUpload.color = TMUITool.HexToColorEx(0xffffff);
                }

                UILabel time = GetLabel(TimeLabelValue, item);
                if (time != null)
                {
                    // Only the part of SendTime before the first space is shown, which is the date
                    // part that SortMailCompare also splits on '-'.
                    time.text = MailDataList[i].SendTime.Split(' ')[0];
                    time.color = TMUITool.HexToColorEx(0xffffff);
                }

                UISprite hongDian = GetSprite(HongDianSpr, item);
                if (null != hongDian)
                {
                    // 是否是漫天 && 未读
                    if ((MailDataList[i].MailType == 3) && (!DisposeMailIsRead(MailDataList[i].ReveiverRName)) )
                    {
                        // For MailType 3 mails the read state is not IsRead. It is true only when
                        // ReveiverRName lists this role's id, which DisposeMailIsRead checks.
                        hongDian.gameObject.SetActive(true);
                    }
                    // 非漫天  && 没有标志已读
                    else if ((MailDataList[i].MailType != 3) && (MailDataList[i].IsRead == 0))
                    {
                        hongDian.gameObject.SetActive(true);
                    }
                    else
                    {
                        hongDian.gameObject.SetActive(false);
                    }
                }

                //如果有附件,设置全部领取按钮为可用
                if (MailDataList[i].MailGoodsID > 0
                    || (MailDataList[i].GoodsList != null && MailDataList[i].GoodsList.Count > 0)
                    || MailDataList[i].BangDingZuanShi > 0
                    || MailDataList[i].YuanBao > 0
                    || MailDataList[i].Exp > 0
                    || MailDataList[i].Tongqian > 0
                    || MailDataList[i].ShengWang > 0
                    )
                {
                    // The claim-all button is only ever enabled here, by any mail that has rewards
                    // and a Hasfetchattachment value of 0. Nothing in this loop turns it off
                    // again.
                    if (MailDataList[i].Hasfetchattachment == 0)
                    {
                        m_GetAllBtn.isEnabled = true;
                    }
                }
                UISprite mailICON = GetSprite(Icon, item);
                if (null != mailICON)
                {
                    // Icon choice. Share mails get the platform icon. Unread mails get YouJian_03
                    // with rewards and YouJian_01 without. Read mails get YouJian_04 with the
                    // labels greyed when their rewards are claimed, YouJian_03 when they are
                    // unclaimed, and YouJian_02 when they have no rewards.
                    if (MailDataList[i].ShareType != (int)Client.ShareType.ST_None)
                    {
                        mailICON.spriteName = ShareBoxIconName();
                    }
                    // 未读邮件
                    else if (((MailDataList[i].MailType != 3) && (MailDataList[i].IsRead == 0))
                        || ((MailDataList[i].MailType == 3) && (!DisposeMailIsRead(MailDataList[i].ReveiverRName)))
                        )
                    {
                        if (MailDataList[i].MailGoodsID > 0
                                || (MailDataList[i].GoodsList != null && MailDataList[i].GoodsList.Count > 0)
                            || MailDataList[i].BangDingZuanShi > 0
                            || MailDataList[i].YuanBao > 0
                            || MailDataList[i].Exp > 0
                            || MailDataList[i].Tongqian > 0
                            || MailDataList[i].ShengWang > 0
                            )
                        {
                            mailICON.spriteName = "YouJian_03";
                        }
                        else
                        {
                            mailICON.spriteName = "YouJian_01";
                        }
                    }

                    //已经领取过附件的情况
                    else
                    {
                        if (MailDataList[i].MailGoodsID > 0
                                || (MailDataList[i].GoodsList != null && MailDataList[i].GoodsList.Count > 0)
                            || MailDataList[i].BangDingZuanShi > 0
                            || MailDataList[i].YuanBao > 0
                            || MailDataList[i].Exp > 0
                            || MailDataList[i].Tongqian > 0
                            || MailDataList[i].ShengWang > 0
                            
                            )
                        {
                            if (MailDataList[i].Hasfetchattachment == 1)
                            {
                                 mailICON.spriteName = "YouJian_04";

                                 if (null != sendUpload)
                                 {
                                    // 0xadbac8 is the grey that marks a claimed mail. Rows start
                                    // in white (0xffffff), so every rebuild resets the color of
                                    // reused rows before this branch applies.
                                    sendUpload.color = TMUITool.HexToColorEx(0xadbac8);
                                 }
                                 if (null != time)
                                 {
                                    time.color = TMUITool.HexToColorEx(0xadbac8);
                                 }
                            }
                            else
                            {
                                mailICON.spriteName = "YouJian_03";
                            }
                        }
                        else
                        {
                            mailICON.spriteName = "YouJian_02";
                        }
                    }
                    
                }
                // The first row is kept so it can be selected once the loop ends. Because the list
                // is sorted, this is the top unread mail, or the newest one if all are read.
                if (i == 0)
                {
                    firstItem = item;
                }
                // showMailObjList is appended to here without being cleared in this method.
                showMailObjList.Add(item);
            }

            // The grid is repositioned before the click, so the selected row is already in its
            // final place when its detail request goes out.
            m_MailGrid.Reposition();
            // Selecting the first row sends the detail request for it. The right pane is filled
            // only when that reply arrives.
            ClickMailItemObj(firstItem);
        }

        // 返回邮件是否已经被操作过
        private bool DisposeMailIsRead(string mails)
        {
            // ReveiverRName holds '|'-separated role ids. The method returns true when any of them
            // equals the current role, for example "12|34" with RoleID 34. Null or empty gives
            // false, and every part must parse as an int.
            if (string.IsNullOrEmpty(mails))
            {
                return false;
            }
            String[] strMails = mails.Split('|');
            if ((null != strMails) && (0 < strMails.Length))
            {
                for (int i = 0; i < strMails.Length; i++)
                {
                    if (int.Parse(strMails[i]) == Global.Data.RoleID)
                    {
                        return true;
                    }
                }
            }
           
            return false;
        }

        /// <summary>
        /// Returns the first inactive pooled row after activating it. Only when none is free does
        /// it clone the template under the mail grid and record the clone in the pool, so the pool
        /// only ever grows.
        /// </summary>
        private GameObject MailObjPool()
        {
            GameObject returnObj = null;
            for (int i = 0; i < maillObjList.Count; i++)
            {
                if (!maillObjList[i].activeSelf)
                {
                    maillObjList[i].SetActive(true);
                    return maillObjList[i];
                }
            }
            returnObj = NGUITools.AddChild(m_MailGrid.gameObject, m_MaillItemObj);
            returnObj.SetActive(true);
            maillObjList.Add(returnObj);
            return returnObj;
        }

        /// <summary>
        /// Moves the selection highlight from the previous row to obj, then asks the server for
        /// obj's detail. A null obj, as after an empty rebuild, changes nothing.
        /// </summary>
        private void ClickMailItemObj(GameObject obj)
        {
            if (null != obj)
            {
                if (null != CurrChooseMailObj)
                {
                    UISprite curr = GetSprite(ChooseSprite, CurrChooseMailObj);
                    if (null != curr)
                    {
                        curr.gameObject.SetActive(false);
                    }
                }
                CurrChooseMailObj = obj;
                UISprite mainSprite = GetSprite(ChooseSprite, CurrChooseMailObj);
                if (null != mainSprite)
                {
                    mainSprite.gameObject.SetActive(true);
                }
                //获取某邮件详情
                SpriteGetUserMailData(Global.Data.roleData.RoleID, long.Parse(CurrChooseMailObj.name));
            }
        }
        /// <summary>
        /// The one reward test used across this window: a goods id, a non-empty goods list, or a
        /// positive amount in any of the five currency and experience fields.
        /// </summary>
        public bool MailHasFuJian(MailData data)
        {
            if (data.MailGoodsID > 0
                || (data.GoodsList != null && data.GoodsList.Count > 0)
                || data.BangDingZuanShi > 0
                || data.YuanBao > 0
                || data.Exp > 0
                || data.Tongqian > 0
               || data.ShengWang > 0
                )
            {
                return true; ;
            }
            return false;
        }
        //显示邮件内含物品
        public void ShowMailItemInfo(MailData data)
        {
            // m_CurMailData is assigned before the null check, so a null detail also clears it. A
            // later claim attempt then shows the "nothing to claim" hint.
            m_CurMailData = data;
            if (data == null)
            {
                return;
            }
            // Icons of the previous mail are released before the new ones are added, since
            // AddGoodsObj only appends to the grid.
            ReleaseGoodIcons();//释放内存 

            // This sets the id the delete button uses, so deletion follows the last detail
            // received rather than the last row clicked.
            CurrChooseMailId = data.MailID;
            {
                // Opening a mail marks its row as read on screen: the red dot is hidden and the
                // icon switches to its read form. Only the first active row with this MailID is
                // updated.
                for (int i = 0; i < maillObjList.Count; i++)
                {
                    if (maillObjList[i].activeSelf && long.Parse(maillObjList[i].name) == data.MailID)
                    {
                        UISprite hongDian = GetSprite(HongDianSpr, maillObjList[i]);
                        if (null != hongDian)
                        {
                            hongDian.gameObject.SetActive(false);
                        }

                        UISprite mailICON = GetSprite(Icon, maillObjList[i]);
                        if (null != mailICON)
                        {
                            // 设置为已读图片
                            if (data.ShareType != (int)Client.ShareType.ST_None)
                            {
                                mailICON.spriteName = ShareBoxIconName();
                            }
                            else if (MailHasFuJian(data))
                            {
                                if (data.Hasfetchattachment == 1)
                                {
                                    UILabel sendUpload = GetLabel(SendNameLabelValue, maillObjList[i]);
                                    UILabel time = GetLabel(TimeLabelValue, maillObjList[i]);

                                    mailICON.spriteName = "YouJian_04";
 
                                    if (null != sendUpload)
                                    {
                                       sendUpload.color = TMUITool.HexToColorEx(0xadbac8);
                                    }
                                    if (null != time)
                                    {
                                       time.color = TMUITool.HexToColorEx(0xadbac8);
                                    }
                                }
                                else
                                {
                                    mailICON.spriteName = "YouJian_03";
                                }
                            }
                            else
                            {
                                mailICON.spriteName = "YouJian_02";
                            }

                            // Stops after the matching row. The break sits inside the icon branch,
                            // so a row without an Icon sprite lets the search go on.
                            break;
                        }
                    }
                }
            }

            //寿命时间
            long life = 0;
            // Remaining lifetime in seconds. With no EndTime it stays 0.
            if (!string.IsNullOrEmpty(data.EndTime))
            {
                DateTime dt = System.DateTime.Parse(data.EndTime);
                // Ticks divided by 10,000,000 give whole seconds. The local time value divided by
                // 1000 is subtracted from that. Example: a difference of 7200 gives life = 7200,
                // and a past end time is clamped to 0 below.
                life = dt.Ticks / 10000000 - Global.GetCorrectLocalTime() / 1000;
                if (life <= 0)
                {
                    life = 0;
                }
            }
            // If the formatted duration contains '时', only the text before the first one is kept
            // and the localized unit STR_SHI1967 is appended. Otherwise the whole formatted text
            // is shown.
            if (Global.GetTimeStrBySecExG(life).Split(new char[] { '时' }).Length > 1)
            {
                if (null != m_LastTimeLabelValue)
                {
                    m_LastTimeLabelValue.text = Global.GetTimeStrBySecExG(life).Split(new char[] { '时' })[0] + Localization.Get("STR_SHI1967");
                }
            }
            else
            {
                if (m_LastTimeLabelValue)
                {
                    m_LastTimeLabelValue.text = Global.GetTimeStrBySecExG(life).Split(new char[] { '时' })[0];
                }
            }

            if (m_DecLabel != null)
            {
                m_DecLabel.text = data.Content;
            }
            //如果是邀请分享,隐藏领取附件按钮
            if (data.ShareType == (int)Client.ShareType.ST_Invite)
            {
                // Invite mails only change the buttons while sharing is switched on. The claim
                // button, relabelled as share, is visible only when the platform is ePlatform_QQ
                // or ePlatform_Weixin, and the claim-then-delete button is hidden.
                if (ShareManager.ShareOpen)
                {
                    m_GetMailBtn.gameObject.SetActive(PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ
                        || PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin);
                    m_GetMailBtn.transform.localPosition = BTN_NORMAL_POS2;
                    m_DelOneMailBtn.gameObject.SetActive(true);
                    m_DelOneMailBtn.transform.localPosition = BTN_NORMAL_POS1; 
                    m_GetAndDelMailBtn.gameObject.SetActive(false);
                    m_GetMailBtn.isEnabled = true;
                    m_GetMailBtn.Label.text = Localization.Get("STR_MainUI_Share");
                }
            }
            else if (data.ShareType != (int)Client.ShareType.ST_None)
            {
                //这两种先不予处理
            }
            else
            {
                //领取按钮相关设置应该在物品生成逻辑处理，需要判断是否有附加属性
                //先生成其他物品(行为)
                //附件
				if (data.MailGoodsID > 0
                    || (data.GoodsList != null && data.GoodsList.Count > 0)
                    || data.BangDingZuanShi > 0
                    || data.YuanBao > 0
                    || data.Exp > 0
                    || data.Tongqian > 0
                    || data.ShengWang > 0
                )
                {


                    // Currency and experience rewards become icons of fixed goods ids, in the
                    // order gold, diamond, experience, ShengWang, BangDingZuanShi, and they come
                    // before the item goods.
                    if (data.Tongqian > 0)
                    {
                        AddGoodsObj(UIConst.GOLD_GOOD_ID, data.Tongqian);
                    }
                    if (data.YuanBao > 0)
                    {
                        AddGoodsObj(UIConst.DIAMOND_GOOD_ID, data.YuanBao);
                    }
                    if (data.Exp > 0)
                    {
                        int exp = data.Exp;
                        int goodsId = 0;
                        // The icon id for experience depends on the amount. Example: 50000 gives
                        // 7060, 150000 gives 7001, and 2000000 or more gives 7002. The full amount
                        // is shown as the count in every case.
                        if (exp < 100000)
                        {
                            goodsId = 7060;
                        }
                        else if (exp < 2000000)
                        {
                            goodsId = 7001;
                        }
                        else
                        {
                            goodsId = 7002;
                        }
                        AddGoodsObj(goodsId, exp);
                    }

                    if (data.ShengWang > 0)
                    {
                        AddGoodsObj(UIConst.ShengWang_Goods_Id, data.ShengWang);
                    }

                    if (data.BangDingZuanShi > 0)
                    {
                        AddGoodsObj(UIConst.BangDingZuanShi_GOOD_ID, data.BangDingZuanShi);
                    }

                    if (data.GoodsList != null)
                    {
                        // At most the first six goods of GoodsList get icons. With eight goods,
                        // entries 6 and 7 are not shown.
                        for (int i = 0; i < 6; i++)
                        {
                            if (data.GoodsList.Count > i)
                            {
                                AddGoodsObj(data.GoodsList[i]);
                            }
                        }
                    }
                    //按钮——包含物品
                    m_GetMailBtn.transform.localPosition = BTN_NORMAL_POS3;
                    m_DelOneMailBtn.transform.localPosition = BTN_NORMAL_POS2;

                    // Unclaimed: the claim and claim-then-delete buttons are shown and the delete
                    // button is hidden, so a mail with pending rewards cannot be deleted from
                    // here.
                    if (data.Hasfetchattachment == 0)
                    {
                        m_GetMailBtn.gameObject.SetActive(true);
                        m_GetAndDelMailBtn.gameObject.SetActive(true);
                        m_GetMailBtn.isEnabled = true;
                        m_GetMailBtn.Label.text = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");

                        m_DelOneMailBtn.gameObject.SetActive(false);

                        // 未领取状态就隐藏
                        for (int j = 0; j < m_FuJianGrid.transform.childCount; j++)
                        {
                            // A claimed marker can still be present under a reused icon, and it is
                            // switched off here so an unclaimed mail does not look claimed.
                            if (m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward) != null)
                            {
                                m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward).gameObject.SetActive(true);
                                m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward).gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        // Claimed: both claim buttons are hidden, the delete button is shown, and
                        // every reward icon gets a visible HasGetAward marker.
                        m_GetMailBtn.Label.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");

                        m_GetMailBtn.gameObject.SetActive(false);
                        m_GetAndDelMailBtn.gameObject.SetActive(false);
                        m_DelOneMailBtn.gameObject.SetActive(true);

                        for (int j = 0; j < m_FuJianGrid.transform.childCount; j++)
                        {
                            // A marker is created only once per icon. The clone is renamed to
                            // HasGetAward so this FindChild and later ones find it instead of
                            // adding a second marker.
                            if (m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward) == null)
                            {
                                GameObject hasGetAwardItem = NGUITools.AddChild(m_FuJianGrid.transform.GetChild(j).gameObject, m_HasGetAward);
                                hasGetAwardItem.name = HasGetAward;
                                hasGetAwardItem.SetActive(true);
                                hasGetAwardItem.transform.localPosition = Vector3.zero;
                            }
                            else
                            {
                                m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward).gameObject.SetActive(false);
                                m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward).gameObject.SetActive(true);
                            }
                        }
                    }
                }
                //按钮——不包含物品
                else
                {
                    // Mails without rewards only offer deletion.
                    m_GetMailBtn.transform.localPosition = BTN_NORMAL_POS2;
                    m_GetMailBtn.gameObject.SetActive(false);
                    m_DelOneMailBtn.gameObject.SetActive(true);
                    m_GetAndDelMailBtn.gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Adds one reward icon built from a bare goods id and count, as for currency and
        /// experience rewards. Clicking it shows a goods tip for that data.
        /// </summary>
        public void AddGoodsObj(int goodId, int num = 0, int isIdentified = 0)
        {
            GoodsIcon item = GetGoodsIcon(null);
            item.SetIconParent(m_FuJianGrid.transform);

            // Only id, count and identified flag are set. Other GoodsData fields keep their
            // defaults.
            GoodsData gd = new GoodsData();
            gd.GoodsID = goodId;
            gd.GCount = num;
            gd.nIdentified = isIdentified;
            item.goodsData = gd;

            item.OnMouseButtonUp = delegate(GameObject s)
            {
                TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, gd, true);
            };
            // The grid is repositioned after every added icon, so it is laid out correctly however
            // many rewards a mail has.
            m_FuJianGrid.Reposition();
        }

        /// <summary>
        /// Same as the overload above, but the GoodsData is copied from the mail's goods entry,
        /// with forging, quality, binding, jewels, append and excellence properties, so the tip
        /// shows the full item. A null entry adds nothing.
        /// </summary>
        public void AddGoodsObj(MailGoodsData mailData)
        {
            if (mailData == null)
            {
                return;
            }

            GoodsData gd = new GoodsData();
            gd.GoodsID = mailData.GoodsID;
            gd.Forge_level = mailData.Forge_level;
            gd.Quality = mailData.Quality;
            gd.GCount = mailData.GCount;
            gd.Binding = mailData.Binding;
            gd.Jewellist = mailData.Jewellist;
            gd.AppendPropLev = mailData.AppendPropLev;
            gd.ExcellenceDic = mailData.ExcellenceDic;
            gd.nIdentified = mailData.IsIdentified;

            GoodsIcon item = GetGoodsIcon(gd);
            item.SetIconParent(m_FuJianGrid.transform);

            item.OnMouseButtonUp = delegate(GameObject s)
            {
                TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, gd, true);
            };
            m_FuJianGrid.Reposition();
        }

        /// <summary>
        /// 获取选择的邮件附件数据
        /// </summary>
        /// <returns></returns>
        public void GetChooseMailData(bool delete = false)
        {
            // Claiming needs both a selected row and a received detail. Otherwise the "nothing to
            // extract" hint is shown.
            if ((null != CurrChooseMailObj) && (null != m_CurMailData))
            {
                if (m_CurMailData.ShareType == (int)Client.ShareType.ST_None)
                {
                    // Arms or clears the pending delete before the request goes out, so the reply
                    // can tell a plain claim from claim-then-delete.
                    if (delete)
                    {
                        currDeleteMailID = long.Parse(CurrChooseMailObj.name);
                    }
                    else
                    {
                        currDeleteMailID = 0;
                    }
                    // The id comes from the selected row's name, which is the same mail as
                    // m_CurMailData once its detail reply has been received.
                    SpriteFetchMailGoods(Global.Data.RoleID, long.Parse(CurrChooseMailObj.name));
                }
                else
                {
                    // Share mails are not claimed through the server here. The share box opens
                    // instead and receives the mail's Parameter.
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShareBoxUI, true, false, true, true);

                    ShareBoxUILogic mShareBoxUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShareBoxUI) as ShareBoxUILogic;
                    if ((null != mShareBoxUILogic) && (mShareBoxUILogic.isOpen()))
                    {
                        // ePlatform_Weixin passes the MailID along, ePlatform_QQ passes 0, and on
                        // any other platform the box stays open without data.
                        switch (PlatSDKMgr.MsdkPlatform)
                        {
                            case Msdk.ePlatform.ePlatform_Weixin:
                                {
                                    mShareBoxUILogic.SetData(m_CurMailData.Parameter, m_CurMailData.MailID);
                                }
                                break;
                            case Msdk.ePlatform.ePlatform_QQ:
                                {
                                    mShareBoxUILogic.SetData(m_CurMailData.Parameter, 0);
                                }
                                break;
                            default:
                                break;
                        }
                        
                    }
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_MEIYOUKEYITIQU6409"), 0, MainHintLogic.HintIconType.Goods);
            }
        }

        /// <summary>
        /// Handles a single-claim reply. It always shows the result hint. On success it sends the
        /// pending delete, marks the mail read and claimed in ItemsList, redraws its row, and
        /// switches the detail pane to the claimed state.
        /// </summary>
        public void GetChooseMailDataBack(int result, int roleID, long mailID)
        {
            ShowRetMsg(result);
            if (result > 0)
            {
                // currDeleteMailID is reset by each single-claim request and is only acted on
                // when this reply is for that mail.
                if (currDeleteMailID > 0 && currDeleteMailID == mailID)
                {
                    // The delete request goes out before the local list is updated. Its own reply
                    // then removes the row through DeleteMailBack.
                    SpriteDeleteUserMail(Global.Data.RoleID, currDeleteMailID.ToString());
                    // Cleared so that a later claim reply for the same mail cannot send a second
                    // delete.
                    currDeleteMailID = 0;
                }
                MailData changeData = null;
                if (ItemsList != null)
                {
                    for (int i = 0; i < ItemsList.Count; i++)
                    {
                        if (ItemsList[i].MailID == mailID)
                        {
                            //设置为已读                                //设置2为已领取
                            ItemsList[i].IsRead = 1;
                            // Both flags are set because a claimed mail must also count as read,
                            // both for sorting and for the row icon.
                            ItemsList[i].Hasfetchattachment = 1;
                            changeData = ItemsList[i];
                            break;
                        }
                    }
                }

                // Redraws only the row of the claimed mail. Share mails keep their icon here,
                // because this block runs only for ShareType ST_None.
                for (int i = 0; i < maillObjList.Count; i++)
                {
                    if (maillObjList[i].activeSelf && long.Parse(maillObjList[i].name) == mailID)
                    {
                        UISprite hongDian = GetSprite(HongDianSpr, maillObjList[i]);
                        if (null != hongDian)
                        {
                            hongDian.gameObject.SetActive(false);
                        }

                        UISprite mailICON = GetSprite(Icon, maillObjList[i]);
                        if (changeData != null && null != mailICON && changeData.ShareType == (int)Client.ShareType.ST_None)
                        {
                            // 设置为已读图片
                            if (MailHasFuJian(changeData))
                            {
                                if (changeData.Hasfetchattachment == 1)
                                {
                                    UILabel sendUpload = GetLabel(SendNameLabelValue, maillObjList[i]);
                                    UILabel time = GetLabel(TimeLabelValue, maillObjList[i]);

                                    mailICON.spriteName = "YouJian_04";
 
                                    if (null != sendUpload)
                                    {
                                        sendUpload.color = TMUITool.HexToColorEx(0xadbac8);
                                    }
                                    if (null != time)
                                    {
                                        time.color = TMUITool.HexToColorEx(0xadbac8);
                                    }
                                }
                                else
                                {
                                    mailICON.spriteName = "YouJian_03";
                                }
                            }
                            else
                            {
                                mailICON.spriteName = "YouJian_02";
                            }
                        }

                        break;
                    }
                }

                //按钮——已领取
                if (m_GetMailBtn != null)
                {
                    // The pane is switched to claimed whatever mail the reply names. It is assumed
                    // that the claimed mail is still the one on display.
                    m_GetMailBtn.gameObject.SetActive(false);
                    m_GetMailBtn.Label.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
                }
                
                if (m_GetAndDelMailBtn != null)
                {
                    m_GetAndDelMailBtn.gameObject.SetActive(false);
                }
                if (m_DelOneMailBtn != null)
                {
                    m_DelOneMailBtn.gameObject.SetActive(true);
                }
                    
                // Every reward icon in the detail grid gets a visible HasGetAward marker. An
                // existing marker is reused rather than duplicated.
                for (int j = 0; j < m_FuJianGrid.transform.childCount; j++)
                {
                    if (m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward) == null)
                    {
                        GameObject hasGetAwardItem = NGUITools.AddChild(m_FuJianGrid.transform.GetChild(j).gameObject, m_HasGetAward);
                        hasGetAwardItem.name = HasGetAward;
                        hasGetAwardItem.SetActive(true);
                        hasGetAwardItem.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward).gameObject.SetActive(true);
                    }

                }

            }
        }

        // 删除邮件
        public void DeleteMailBack(int result, int roleID, string mailIDs)
        {
            // Any positive result counts as success. Every other value only shows the generic
            // delete-failed hint, and the list stays as it is.
            if (result > 0)
            {
               //邮件已删除！
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_DELOK"));

                // An empty id list, as produced when the reply has no id field, leaves the list
                // and the selection unchanged.
                if (string.Empty != mailIDs)
                {
                    // 多个邮件间以,分隔
                    String[] strMails = mailIDs.Split(',');
                    if (null != strMails)
                    {
                        for (int i = 0; i < strMails.Length; i++)
                        {
                            // Empty entries are skipped, so "4,,9" deletes mails 4 and 9.
                            if (null == strMails[i] || strMails[i].Equals(string.Empty))
                            {
                                continue;
                            }
                            DeleteChooseMail(long.Parse(strMails[i]));
                        }

                        // 删除后再显示第一个的详细内容
                        if (showMailObjList.Count > 0)
                        {
                            // After deleting, the row that is now first in showMailObjList is
                            // selected again through its pooled object, which requests its detail.
                            // If no row is left, nothing is selected.
                            for (int i = 0; i < maillObjList.Count; i++)
                            {
                                if (maillObjList[i].activeSelf && long.Parse(maillObjList[i].name) == long.Parse(showMailObjList[0].name))
                                {
                                    ClickMailItemObj(maillObjList[i]);
                                    break;
                                }
                            }
                        }
                        m_MailGrid.Reposition();
                        // The scroll view is reset because removing rows can leave the panel
                        // scrolled past its shortened content.
                        m_MailScrollPanel.ResetPosition();
                        
                    }
                }
            }
            else
            {
                // 删除失败
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_DELShiBai"));
            }
        }

        /// <summary>
        /// Removes one mail from ItemsList, hides its row so the pool can reuse it, and drops it
        /// from showMailObjList. It then clears the detail pane and restores either the list layout
        /// or the no-mail state.
        /// </summary>
        public void DeleteChooseMail(long mailId)
        {
            // Only the first entry with this id is removed. That matches the list, which
            // InitMaillPanel has cleared of repeats.
            for (int i = 0; i < ItemsList.Count; i++)
            {
                if (ItemsList[i].MailID == mailId)
                {
                    ItemsList.RemoveAt(i);
                    break;
                }
            }
            //未删除显示的
            for (int i = 0; i < maillObjList.Count; i++)
            {
                if (maillObjList[i].activeSelf && long.Parse(maillObjList[i].name) == mailId)
                {
                    // Deactivating a row is how it goes back to the pool. MailObjPool hands out
                    // inactive rows again.
                    maillObjList[i].SetActive(false);
                    break;
                }
            }
            //清掉删除的
            for (int i = 0; i < showMailObjList.Count; i++)
            {
                if (long.Parse(showMailObjList[i].name) == mailId)
                {
                    // Removing by the matching object instead of by index keeps the display order
                    // of the other rows.
                    showMailObjList.Remove(showMailObjList[i]);
                    break;
                }
            }

            //右侧显示恢复
            m_DecLabel.text = string.Empty;
            // Dropping the selection reference keeps the claim button from acting on the deleted
            // row until another row is clicked.
            CurrChooseMailObj = null;
            ReleaseGoodIcons();
            m_MailGrid.Reposition();

            // 清除判断全部删除后还剩几个可删除的
            for (int i = 0; i < ItemsList.Count; i++)
            {
                // The claim-all button is enabled again if any remaining mail still has unclaimed
                // rewards.
                if (ItemsList[i].MailGoodsID > 0 || 
                    (ItemsList[i].GoodsList != null && ItemsList[i].GoodsList.Count > 0)
                    || ItemsList[i].BangDingZuanShi > 0
                    || ItemsList[i].YuanBao > 0
                    || ItemsList[i].Exp > 0
                    || ItemsList[i].Tongqian > 0
                    || ItemsList[i].ShengWang > 0
                    )
                {
                    //删除了未提取的后，将可以提取
                    if (ItemsList[i].Hasfetchattachment == 0)
                    {
                        m_GetAllBtn.isEnabled = true;
                        break;
                    }
                }
            }
            // If rows remain, the detail area stays visible. The selection that DeleteMailBack
            // makes afterwards refills it.
            if (showMailObjList.Count > 0)
            {
                m_FuJianObj.SetActive(true);
                m_InfoObj.SetActive(true);
                m_LastTimeLabel.gameObject.SetActive(true);
                m_LastTimeLabelValue.gameObject.SetActive(true);
                m_NoMail.SetActive(false);
            }
            else
            {
                // With no mails left, the no-mail state is shown, the lifetime text is cleared,
                // and the claim button gets its default label back.
                m_GetMailBtn.gameObject.SetActive(true);

                m_GetAndDelMailBtn.gameObject.SetActive(false);
                m_DelOneMailBtn.gameObject.SetActive(false);

                m_FuJianObj.SetActive(false);
                m_InfoObj.SetActive(false);
                m_LastTimeLabel.gameObject.SetActive(false);
                m_LastTimeLabelValue.gameObject.SetActive(false);
                m_NoMail.SetActive(true);
                m_LastTimeLabelValue.text = string.Empty;
                m_GetMailBtn.Label.text = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");
                
            }
        }

        /// <summary>
        /// 删除全部邮件
        /// </summary>
        /// <returns></returns>
        public string GetAllMail()
        {
            // Bulk delete. It collects the shown mails that have no rewards or whose rewards were
            // claimed. A shown mail with unclaimed rewards is never included; it only raises
            // isReturnRed.
            bool isReturnRed = false;
            string ids = string.Empty;
            // Only rows in showMailObjList are considered, each matched to its ItemsList entry by
            // MailID. A mail can therefore appear in ids only once.
            for (int i = 0; i < showMailObjList.Count; i++)
            {
                for (int j = 0; j < ItemsList.Count; j++)
                {
                    if (long.Parse(showMailObjList[i].name) == ItemsList[j].MailID)
                    {
                        if (ItemsList[j].MailGoodsID > 0 
                            || (ItemsList[j].GoodsList != null && ItemsList[j].GoodsList.Count > 0)
                    || ItemsList[j].BangDingZuanShi > 0
                    || ItemsList[j].YuanBao > 0
                    || ItemsList[j].Exp > 0
                    || ItemsList[j].Tongqian > 0
                    || ItemsList[j].ShengWang > 0
                        )
                        {
                            // 也未领取
                            if (ItemsList[j].Hasfetchattachment == 0)
                            {
                                isReturnRed = true;
                            }
                            else
                            {
                                // Ids are joined with ','. Example: shown mails 4 (no rewards), 9
                                // (claimed) and 12 (unclaimed) give ids "4,9" with isReturnRed
                                // true.
                                if (string.Empty == ids)
                                {
                                    ids = Convert.ToString(ItemsList[j].MailID);
                                }
                                else
                                {
                                    ids += "," + Convert.ToString(ItemsList[j].MailID);
                                }
                            }
                        }
                        else
                        {
                            if (string.Empty == ids)
                            {
                                ids = Convert.ToString(ItemsList[j].MailID);
                            }
                            else
                            {
                                ids += "," + Convert.ToString(ItemsList[j].MailID);
                            }
                        }
                    }
                }
            }

            //有附件领取并且移除列表
            if (isReturnRed)
            {
                // With unclaimed rewards present, deletion is deferred. Any open box is closed,
                // and a confirm box opens whose handler DPSelectItemHandler deletes the stored
                // ids.
                if (null != msgBoxUILogic && msgBoxUILogic.isOpen())
                {
                    msgBoxUILogic.OnButtonClose();
                }

                // The ids are stored before the box opens, because the confirm handler reads them
                // only later.
                m_strDeleteMaillID = ids;
                msgBoxUILogic = TMUITool.MessageBoxStyle1("\n" + TMUITool.GetStringByLocalization("STR_Mail_HaveWeiTiQu"), DPSelectItemHandler, false);
                // The deferred id list is returned only in this case. All other paths return
                // string.Empty.
                return ids;
            }
            
            if (!isReturnRed)
            {
                if (string.Empty != ids)
                {
                    // Without unclaimed rewards, the collected ids are deleted at once. If nothing
                    // was collected, the "nothing to delete" hint is shown.
                    SpriteDeleteUserMail(Global.Data.RoleID, ids);
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_MEIYOUKEYISHANCHU6408"));                    
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 提取列表所有邮件
        /// </summary>
        /// <returns></returns>
        public void GetAllMailGoods()
        {
            // Bulk claim. It collects every shown, unclaimed mail that has rewards into one
            // comma-separated list and sends it in one request.
            string ids = string.Empty;
            for (int i = 0; i < showMailObjList.Count; i++)
            {
                for (int j = 0; j < ItemsList.Count; j++)
                {
                    // Mails with Hasfetchattachment other than 0 are skipped at once, so claimed
                    // mails are never requested again.
                    if (long.Parse(showMailObjList[i].name) == ItemsList[j].MailID && ItemsList[j].Hasfetchattachment == 0)
                    {
                        //含物品
                        if (ItemsList[j].MailGoodsID > 0
                            || ItemsList[j].Exp > 0
                            || ItemsList[j].ShengWang > 0
                            || ItemsList[j].YuanBao > 0
                            || ItemsList[j].Tongqian > 0
                            || ItemsList[j].BangDingZuanShi > 0
                            || (ItemsList[j].GoodsList != null && ItemsList[j].GoodsList.Count > 0)
                            )
                        {
                            if (string.Empty == ids)
                            {
                                ids = Convert.ToString(ItemsList[j].MailID);
                            }
                            else
                            {
                                ids += "," + Convert.ToString(ItemsList[j].MailID);
                            }
                        }
                    }
                }
            }

            //有附件领取并且移除列表
            if (ids != string.Empty)
            {
                // One batch request. Each claimed mail is answered separately through
                // PiLiangGetGoodsBack.
                GetAllMallGoods(Global.Data.RoleID, ids);
                
            }
            else
            {
                // With nothing to claim, a single-button box says so. Any box that is already open
                // is closed first, so only one stays open.
                if (msgBoxUILogic != null && msgBoxUILogic.isOpen())
                {
                    msgBoxUILogic.OnButtonClose();
                }
                MsgBoxUILogic.MsgBoxStyle mMsgBoxStyle = new MsgBoxUILogic.MsgBoxStyle();
                mMsgBoxStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
                mMsgBoxStyle.IsShowCloseBtn = true;
                msgBoxUILogic = TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_Mail_TiQuOver"), null, null, mMsgBoxStyle);
            }
        }

        /// <summary>
        /// 批量领取邮件附件物品成功后被调用函数
        /// </summary>
        /// <param name="result"></param>
        /// <param name="roleID"></param>
        /// <param name="mailID"></param>
        public void PiLiangGetGoodsBack(int result, int roleID, long mailID)
        {
            // Handles a batch claim reply for one mail. On success it marks the mail claimed and
            // read, redraws its row, shows the result, and stamps the claimed marker on the detail
            // grid's icons. A failure only shows the result message.
            if (result > 0)
            {
                MailData changeData = null;
                if (ItemsList != null)
                {
                    for (int i = 0; i < ItemsList.Count; i++)
                    {
                        if (ItemsList[i].MailID == mailID)
                        {
                            ItemsList[i].Hasfetchattachment = 1;
                            ItemsList[i].IsRead = 1;
                            changeData = ItemsList[i];
                            if (ItemsList[i].MailType == 3)
                            {
                                // For MailType 3 mails, this role's id is appended to
                                // ReveiverRName. DisposeMailIsRead then treats the mail as read
                                // for this role, as sorting and the red dot need.
                                ItemsList[i].ReveiverRName = ItemsList[i].ReveiverRName + "|" + Global.Data.RoleID.ToString();
                            }
                            break;
                        }
                    }    
                }
               
                for (int i = 0; i < maillObjList.Count; i++)
                {
                    if (maillObjList[i].activeSelf && long.Parse(maillObjList[i].name) == mailID)
                    {
                        UISprite hongDian = GetSprite(HongDianSpr, maillObjList[i]);
                        if (null != hongDian)
                        {
                            hongDian.gameObject.SetActive(false);
                        }

                        UISprite mailICON = GetSprite(Icon, maillObjList[i]);
                        // Unlike the single-claim handler, this redraw also gives share mails
                        // their platform icon.
                        if (changeData != null && null != mailICON)
                        {
                            // 设置为已读图片
                            if (changeData.ShareType != (int)Client.ShareType.ST_None)
                            {
                                mailICON.spriteName = ShareBoxIconName();
                            }
                            else if (MailHasFuJian(changeData))
                            {
                                if (changeData.Hasfetchattachment == 1)
                                {
                                    UILabel sendUpload = GetLabel(SendNameLabelValue, maillObjList[i]);
                                    UILabel time = GetLabel(TimeLabelValue, maillObjList[i]);

                                    mailICON.spriteName = "YouJian_04";
 
                                    if (null != sendUpload)
                                    {
                                        sendUpload.color = TMUITool.HexToColorEx(0xadbac8);
                                    }
                                    if (null != time)
                                    {
                                        time.color = TMUITool.HexToColorEx(0xadbac8);
                                    }
                                }
                                else
                                {
                                    mailICON.spriteName = "YouJian_03";
                                }
                            }
                            else
                            {
                                mailICON.spriteName = "YouJian_02";
                            }
                        }

                        break;
                    }
                }           
                // The success hint is shown once for each reply, so a batch of several mails shows
                // it several times.
                ShowRetMsg(result);
                //未领取提醒
                m_strDeleteMaillID = Convert.ToString(mailID);
                // The label is set while the button's visibility is left alone, and the markers
                // below cover the icons currently in the detail grid, whichever mail is on
                // display.
                m_GetMailBtn.Label.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");                    
                
                // The same marker rule as the single claim: each icon gets at most one HasGetAward
                // child, and an existing one is shown again.
                for (int j = 0; j < m_FuJianGrid.transform.childCount; j++)
                {
                    if (m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward) == null)
                    {
                        GameObject hasGetAwardItem = NGUITools.AddChild(m_FuJianGrid.transform.GetChild(j).gameObject, m_HasGetAward);
                        hasGetAwardItem.name = HasGetAward;
                        hasGetAwardItem.SetActive(true);
                        hasGetAwardItem.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward).gameObject.SetActive(false);
                        m_FuJianGrid.transform.GetChild(j).FindChild(HasGetAward).gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                ShowRetMsg(result);
            }
        }

        /// <summary>
        /// Confirm handler for the "unclaimed attachments" box. It deletes the mails stored in
        /// m_strDeleteMaillID, if any, then clears the stored IDs so they are not sent twice.
        /// </summary>
        public void DPSelectItemHandler(GameObject _obj)
        {
            // Nothing is sent when no ids were stored. The field is cleared either way, so a
            // repeated confirm cannot delete the same mails twice.
            if (string.Empty != m_strDeleteMaillID)
            {
                SpriteDeleteUserMail(Global.Data.RoleID, m_strDeleteMaillID);
            }
            m_strDeleteMaillID = string.Empty;
        }
        #endregion

        //报错提示
        private void ShowRetMsg(int result)
        {
            // Maps a claim result to a hint. Positive means success, and each listed negative code
            // has its own localized text. Any other code, for example -130, is shown through the
            // STR_Mail_TiQuShiBaiCode format with the number filled in.
            if (result > 0)
            {
                //邮件领取成功!                
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuChengGong"));
            }
            else if (result == -99)
            {
                //领取系统未开启!
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuSystemClose"));
            }
            else if (result == -110)
            {
                //该邮件已被删除!
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuMailBuZai"));
            }
            else if (result == -111)
            {
                //附件已被其他人领取或删除!
                Super.HintMainText(Localization.Get("STR_YOUJIANFUJIANTIQU6410"));
            }
            else if (result == -112)
            {
                //登录时小于一个钻石
                Super.HintMainText(Localization.Get("STR_DENGLUSHIXIAOZUANSHI4092"));
            }
            else if (result == -115)
            {
                //这不是你发的邮件！
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_BuShiNiDe"));
            }
            else if (result == -120)
            {
                //该邮件没有附件可领取
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuMeiFuJian"));
            }
            else if (result == -121)
            {
                //该邮件附件中的物品不能重复领取
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuChongFu"));
            }
            else if (result == -125)
            {
                //背包空间不足,请清理背包后再领取附件!
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuBeiBaoFull"));
            }
            else if (result == -200)
            {
                //今日已经领取过礼包
                Super.HintMainText(Localization.Get("STR_JINRILINGQULIWU6411"));
            }
            else
            {
                Super.HintMainText(string.Format(TMUITool.GetStringByLocalization("STR_Mail_TiQuShiBaiCode"), result));
            }
        }

        /// <summary>
        /// 对邮件进行排序
        /// </summary>
        private void SortMail()
        {
            // Sorts ItemsList in place. Unread mails come first, and within the same read state
            // newer mails come first.
            if (ItemsList != null)
            {
                // Sort receives the comparison as a delegate. SortMailCompare must therefore be
                // consistent, since List.Sort gives no guarantee for a comparison that contradicts
                // itself.
                ItemsList.Sort(SortMailCompare);
            }
        }

        /// <summary>
        /// Compares two mails for List.Sort. Mails with the same read state, judged by IsRead or by
        /// the MailType 3 rule, are ordered by send time, newest first. Otherwise the read one goes
        /// after the unread one.
        /// </summary>
        private int SortMailCompare(MailData obj1, MailData obj2)
        {
            // 两邮件中一个未读一个已读，未读放上层
            // 漫天邮件处理
            if ((obj1.IsRead == obj2.IsRead) || (0 == PreMailData(obj1, obj2)))
            {
                // 转换邮件为可比较的数据
                string[] date1 = obj1.SendTime.Split(' ')[0].Split('-');
                // SendTime is read as a date, a space, then a time. Both sides of the space must
                // exist, or indexing [1] throws.
                string[] time1 = obj1.SendTime.Split(' ')[1].Split(':');
                string[] date2 = obj2.SendTime.Split(' ')[0].Split('-');
                string[] time2 = obj2.SendTime.Split(' ')[1].Split(':');

                // 装载成日期时间字符串
                string strTime1 = string.Empty;
                string strTime2 = string.Empty;

                // The date and time parts are joined with no separators into one digit string. For
                // example, time parts "12" and "30" add "1230".
                for (int i = 0; i < date1.Length; i++)
                {
                    strTime1 += date1[i];
                }

                for (int i = 0; i < time1.Length; i++)
                {
                    strTime1 += time1[i];
                }

                for (int i = 0; i < date2.Length; i++)
                {
                    strTime2 += date2[i];
                }

                for (int i = 0; i < time2.Length; i++)
                {
                    strTime2 += time2[i];
                }

                // 日期时间值
                long intTime1 = Int64.Parse(strTime1);
                // The joined digits must form a valid Int64. A part that is not a number throws a
                // FormatException from inside Sort.
                long intTime2 = Int64.Parse(strTime2);

                // The arguments are reversed (intTime2.CompareTo(intTime1)), so the larger, later
                // value sorts first.
                return intTime2.CompareTo(intTime1);
            }
            // 如果两者已读状况不和，将已读的放在下方，未读的放在上方
            else if ((obj1.IsRead > obj2.IsRead) || (0 < PreMailData(obj1, obj2)))
            {
                // Example: obj1 with IsRead 1 and obj2 with IsRead 0 give 1, so obj1 is placed
                // after obj2. A positive effective read difference from PreMailData has the same
                // effect.
                return 1;
            }
            else
            {
                return -1;
            }
        }

        // 漫天类型包特殊处理,返回值为负数，obj1 在前,否则obj2在前
        private  int PreMailData(MailData data1, MailData data2)
        {
            // Works out an effective read flag for each mail. MailType 3 mails use
            // DisposeMailIsRead, and all others use IsRead.
            int mailIsRead1 = 0;
            int mailIsRead2 = 0;

            if (3 == data1.MailType)
            {
                mailIsRead1 = (true == DisposeMailIsRead(data1.ReveiverRName) ? 1 : 0);
            }
            else
            {
                mailIsRead1 = data1.IsRead;
            }

            if (3 == data2.MailType)
            {
                mailIsRead2 = (true == DisposeMailIsRead(data2.ReveiverRName) ? 1 : 0);
            }
            else
            {
                mailIsRead2 = data2.IsRead;
            }

            // The difference of the effective flags: -1 puts data1 first, 1 puts data2 first, and
            // 0 means both have the same state.
            return (mailIsRead1 - mailIsRead2);

        }


        /// <summary>
        /// Row icon for share mails, chosen by the platform enum. ePlatform_Weixin gives
        /// "BaoXiang1" and ePlatform_QQ gives "FuDai".
        /// </summary>
        string ShareBoxIconName()
        {
            switch (PlatSDKMgr.MsdkPlatform)
            {
                case Msdk.ePlatform.ePlatform_Weixin:
                    {
                        return "BaoXiang1";
                    }
                case Msdk.ePlatform.ePlatform_QQ:
                    {
                        return "FuDai";
                    }
                default:
                    break;
            }

            // Any other platform gets string.Empty as its sprite name.
            return string.Empty;
        }
    }
}
