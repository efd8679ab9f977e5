/*
 * Runs an in-game mailbox window. It asks the server for the role's mail list, shows it as sorted
 * rows in a grid, opens one mail's details with reward icons, and sends fetch and delete requests
 * for one mail or for every checked mail. Server replies come back through the public On methods,
 * which update the rows and, when Global.Data.EMailAutoDel is on, queue a delete after a
 * successful fetch. The methods share the list of row transforms, the selected row and
 * m_strDeleteMaillID, which carries IDs from a confirmation prompt to DPSelectItemHandler. Open
 * loads the layout, InitializeComponent wires the handlers and then requests the list, and Close
 * drops all cached state.
 */
namespace AldaRix.GameEngine
{
    using AldaRix.GameEngine.Logic;
    using AldaRix.GameEngine.Network;
    using AldaRix.GameFramework.Logic;
    using AldaRix.UIEngine;
    using Server.Data;
    using Server.Tools;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Mailbox window logic built on SelroRel. The Obsolete attribute makes the compiler warn at
    /// each place that references this type. InitializeComponent looks up every widget field below
    /// by child name, so each field is null until then and stays null if the layout lacks that
    /// child.
    /// </summary>
    [Obsolete]
    public class MailUILogic : SelroRel
    {
        private const string BtnDeleteAll = "BtnDeleteAll";
        private const string BtnGetAll = "BtnGetAll";
        private const string BtnClose = "BtnClose";
        private const string EmailContent_BtnDelete = "EmailContent_BtnDelete";
        private const string EmailContent_BtnGet = "EmailContent_BtnGet";
        private const string EmailContent_BtnClose = "EmailContent_BtnClose";
        private const string Content_RClose = "Content_RClose";
        private const string EmailContentFaJianRen_Label = "EmailContentFaJianRen_Label";
        private const string EmailContentFaJianBiaoti_Label = "EmailContentFaJianBiaoti_Label";
        private const string JiangPinContent_Label = "JiangPinContent_Label";
        private const string WenziContent_Label = "WenziContent_Label";
        private const string AutoChkAll = "AutoChkAll";
        private const string ChkAll = "ChkAll";
        private const string EmailContent = "EmailContent";
        private const string EmailListItem = "EmailListItem";
        private const string Email = "Email";
        private const string JiangPinManager = "JiangPinManager";
        private const string WenziContent = "WenziContent";
        private const string PnlEmailItem = "PnlEmailItem";
        private const string List = "List";
        private const string ListWuPin_Grid = "ListWuPin_Grid";
        /// <summary>
        /// The layout must provide m_ChkAll, m_AutoChkAll, m_EmailContent, m_List and
        /// m_ListWuPin_Grid, because several methods use them without a null check.
        /// </summary>
        private TMButton m_BtnDeleteAll;
        private TMButton m_BtnGetAll;
        private TMButton m_BtnClose;
        private TMButton m_EmailContent_BtnDelete;
        private TMButton m_EmailContent_BtnGet;
        private TMButton m_EmailContent_BtnClose;
        private TMButton m_Content_RClose;
        private UILabel m_EmailContentFaJianRen_Label;
        private UILabel m_EmailContentFaJianBiaoti_Label;
        private UILabel m_JiangPinContent_Label;
        private UILabel m_WenziContent_Label;
        private UIToggle m_AutoChkAll;
        private UIToggle m_ChkAll;
        private GameObject m_EmailContent;
        private GameObject m_EmailListItem;
        private GameObject m_Email;
        private GameObject m_JiangPinManager;
        private GameObject m_WenziContent;
        private UIScrollView m_PnlEmailItem;
        private UIGrid m_List;
        private UIGrid m_ListWuPin_Grid;
        /// <summary>
        /// Holds the comma-separated mail IDs waiting for the user's answer to the
        /// uncollected-attachment prompt, or one ID queued for deletion after a fetch.
        /// DPSelectItemHandler sends it and then resets it to empty. The delete-all button
        /// overwrites it with CheckDeleteAllMall's return value, which is empty unless a prompt was
        /// shown.
        /// </summary>
        public string m_strDeleteMaillID = string.Empty;
        /// <summary>
        /// The mail list last received from the server. SortMail sorts it in place, and it is the
        /// same list object the list callback received.
        /// </summary>
        private List<MailData> ItemsList;
        /// <summary>
        /// The row whose details are shown. It is set on a row click and cleared when that row is
        /// destroyed or the window closes. ShowEmailDetails and DeleteSelectOne read it without a
        /// null check, so they need a row to be selected.
        /// </summary>
        private EmailListItem SelectedListItem;
        /// <summary>
        /// Transforms of the live mail rows in display order, rebuilt by ShowMailList. Every bulk
        /// action walks this list and reads each row's checkbox and mailData.
        /// </summary>
        private List<Transform> IMailItems;
        /// <summary>
        /// Cleared whenever reward icons are torn down, and reset by ShowWuPinList before it
        /// creates goods icons.
        /// </summary>
        private List<Transform> Items;

        /// <summary>
        /// Returns 1 when every row's icon sprite is YouJian_YXKai, the sprite set for rows with
        /// IsRead 1 and for rows opened in detail. Returns 0 as soon as one row differs, or when no
        /// row list exists yet. An empty list returns 1, for example after the last row is deleted.
        /// Close uses the 1 result to remove the mail hint.
        /// </summary>
        public int ChaKanEmailState()
        {
            if (this.IMailItems == null)
            {
                return 0;
            }
            for (int i = 0; i < this.IMailItems.Count; i++)
            {
                if (this.IMailItems[i].GetComponent<EmailListItem>().m_IconType.spriteName.Equals("YouJian_YXKai"))
                {
                    continue;
                }
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Delete-all handler, in two phases. The first pass collects the IDs of all checked rows
        /// into a comma list and notes whether any checked mail still holds an unfetched
        /// attachment. If one does, a prompt is shown and the list is returned so the caller can
        /// park it for the prompt's answer. If none does, the method warns when nothing is checked,
        /// sends the delete request directly and returns empty.
        /// </summary>
        public string CheckDeleteAllMall()
        {
            // Set only by a checked row whose mail has an attachment and Hasfetchattachment 0.
            bool hasUncollectedAttachment = false;
            string strIDs = string.Empty;
            if (this.IMailItems != null)
            {
                for (int i = 0; i < this.IMailItems.Count; i++)
                {
                    Transform itemTransform = this.IMailItems[i];
                    EmailListItem mailItem = itemTransform.GetComponent<EmailListItem>();
                    if (mailItem != null)
                    {
                        if (mailItem.mailData == null)
                        {
                            continue;
                        }
                        // A mail counts as having an attachment when it has an item ID, a non-null
                        // goods list, or non-zero bound diamonds, YuanBao or Tongqian.
                        // GetAllMailGoods, ShowEmailDetails and ShowMailList repeat the same test.
                        if (((mailItem.mailData.MailGoodsID != 0) || (mailItem.mailData.GoodsList != null)) || ((mailItem.mailData.BangDingZuanShi != 0) || (mailItem.mailData.YuanBao != 0)) || (mailItem.mailData.Tongqian != 0))
                        {
                            // Only a checked mail with an unfetched attachment raises the prompt,
                            // but every checked mail goes into strIDs. Example: checked mail 5
                            // with an unfetched attachment and checked plain mail 7 give strIDs
                            // "5,7" and the prompt.
                            if (mailItem.mailData.Hasfetchattachment == 0)
                            {
                                if (mailItem.m_ChkSelectEmail.value)
                                {
                                    hasUncollectedAttachment = true;
                                    // The first ID is written without a leading comma, and each
                                    // later one is appended after a comma.
                                    if (string.Empty == strIDs)
                                    {
                                        strIDs = Convert.ToString(mailItem.mailData.MailID);
                                    }
                                    else
                                    {
                                        strIDs = strIDs + "," + Convert.ToString(mailItem.mailData.MailID);
                                    }
                                }
                            }
                            else
                            {
                                // Leaves the flag as it was, because a fetched attachment never
                                // sets it.
                                hasUncollectedAttachment = hasUncollectedAttachment || false;
                                if (mailItem.m_ChkSelectEmail.value)
                                {
                                    if (string.Empty == strIDs)
                                    {
                                        strIDs = Convert.ToString(mailItem.mailData.MailID);
                                    }
                                    else
                                    {
                                        strIDs = strIDs + "," + Convert.ToString(mailItem.mailData.MailID);
                                    }
                                }
                            }
                        }
                        else
                        {
                            hasUncollectedAttachment = hasUncollectedAttachment || false;
                            if (mailItem.m_ChkSelectEmail.value)
                            {
                                if (string.Empty == strIDs)
                                {
                                    strIDs = Convert.ToString(mailItem.mailData.MailID);
                                }
                                else
                                {
                                    strIDs = strIDs + "," + Convert.ToString(mailItem.mailData.MailID);
                                }
                            }
                        }
                    }
                }
            }
            // The prompt defers the delete. The returned IDs are stored in m_strDeleteMaillID by
            // the delete-all handler, and DPSelectItemHandler sends them only when it is invoked
            // with a null object.
            if (hasUncollectedAttachment)
            {
                TMUITool.MessageBoxStyle1("\n" + TMUITool.GetStringByLocalization("STR_Mail_HaveWeiTiQu"), new UIEventListener.VoidDelegate(this.DPSelectItemHandler), false);
                return strIDs;
            }
            // This pass only looks for any checked row. It also counts rows that the first pass
            // skipped for null mailData.
            bool anySelected = false;
            if (this.IMailItems != null)
            {
                for (int j = 0; j < this.IMailItems.Count; j++)
                {
                    Transform itemTransform = this.IMailItems[j];
                    EmailListItem mailItem = itemTransform.GetComponent<EmailListItem>();
                    if ((null != mailItem) && mailItem.m_ChkSelectEmail.value)
                    {
                        anySelected = true;
                        break;
                    }
                }
            }
            // When no row is checked, a message box with only a Yes button is shown and no request
            // is sent.
            if (!anySelected)
            {
                MsgBoxUILogic.MsgBoxStyle style = new MsgBoxUILogic.MsgBoxStyle
                {
                    BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly
                };
                TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_Mail_AnyItem"), null, null, style, string.Empty, string.Empty, true, -1, null, null, true);
            }
            // At this point hasUncollectedAttachment is always false, because the true case returned above. The
            // request is sent only when something is both checked and collected in strIDs.
            if (!hasUncollectedAttachment)
            {
                // Both conditions must hold: at least one checked row, and at least one ID
                // collected from a row with mailData.
                if (anySelected && (string.Empty != strIDs))
                {
                    SpriteDeleteUserMail(Global.Data.RoleID, strIDs);
                }
            }
            // Returning empty clears m_strDeleteMaillID in the delete-all handler, so no earlier
            // pending ID survives this call.
            return string.Empty;
        }

        /// <summary>
        /// Tears the window down. It first decides whether to drop the mail hint, then releases the
        /// cached rows and selection, detaches the toggle handlers, and finally lets the base class
        /// close the window.
        /// </summary>
        public override void Close()
        {
            // Removes the Email hint only when every shown row is in the read icon state. With
            // IMailItems null, ChaKanEmailState returns 0 and the hint stays.
            if (this.ChaKanEmailState() == 1)
            {
                HintQueueUILogic mHintQueueUILogic = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
                if (mHintQueueUILogic != null)
                {
                    mHintQueueUILogic.RemoveHint(HintQueueUILogic.HintTypes.Email, false);
                }
            }
            // Dropping the cached lists and selection makes the next Open rebuild everything from
            // the server's list reply.
            this.ItemsList = null;
            this.SelectedListItem = null;
            this.IMailItems = null;
            this.Items = null;
            if (this.m_ChkAll != null)
            {
                EventDelegate.Remove(this.m_ChkAll.onChange, delegate
                {
                    this.SetCheckAllEmailState();
                });
            }
            if (this.m_AutoChkAll != null)
            {
                EventDelegate.Remove(this.m_AutoChkAll.onChange, delegate
                {
                    Global.Data.EMailAutoDel = this.m_AutoChkAll.value;
                });
            }
            base.Close();
        }

        /// <summary>
        /// Comparison used by SortMail. Mails with different IsRead values are ordered by IsRead
        /// alone. Mails with the same IsRead are ordered by send time, newest first, by stripping
        /// the separators from SendTime and comparing the resulting digit strings as longs.
        /// </summary>
        private int DateCompare(MailData obj1, MailData obj2)
        {
            int partIndex;
            if (obj1.IsRead == obj2.IsRead)
            {
                // SendTime must hold a date part and a time part separated by a space. A value
                // without a space makes index 1 throw. Any character other than a digit left after
                // removing '-' and ':' makes long.Parse throw, and either exception aborts the
                // whole sort.
                string[] firstDateParts = obj1.SendTime.Split(new char[] { ' ' })[0].Split(new char[] { '-' });
                string[] firstTimeParts = obj1.SendTime.Split(new char[] { ' ' })[1].Split(new char[] { ':' });
                string[] secondDateParts = obj2.SendTime.Split(new char[] { ' ' })[0].Split(new char[] { '-' });
                string[] secondTimeParts = obj2.SendTime.Split(new char[] { ' ' })[1].Split(new char[] { ':' });
                string firstDigits = string.Empty;
                string secondDigits = string.Empty;
                for (partIndex = 0; partIndex < firstDateParts.Length; partIndex++)
                {
                    firstDigits = firstDigits + firstDateParts[partIndex];
                }
                for (partIndex = 0; partIndex < firstTimeParts.Length; partIndex++)
                {
                    firstDigits = firstDigits + firstTimeParts[partIndex];
                }
                for (partIndex = 0; partIndex < secondDateParts.Length; partIndex++)
                {
                    secondDigits = secondDigits + secondDateParts[partIndex];
                }
                for (partIndex = 0; partIndex < secondTimeParts.Length; partIndex++)
                {
                    secondDigits = secondDigits + secondTimeParts[partIndex];
                }
                // The arguments are compared second to first, so larger digit strings (later send
                // times) sort earlier. Example: with equal IsRead, obj1 digits 100 and obj2 digits
                // 200 give 200.CompareTo(100) = 1, which places obj2 first.
                long firstSendTime = long.Parse(firstDigits);
                return long.Parse(secondDigits).CompareTo(firstSendTime);
            }
            // IsRead decides before time, and the smaller IsRead sorts first. With values 0 and 1,
            // unread mail therefore comes before read mail.
            if (obj1.IsRead > obj2.IsRead)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Removes the first row whose EmailID equals the numeric value of strMallID. An empty
        /// string does nothing, and Convert.ToInt64 throws for text that is not a number. The row
        /// is taken out of IMailItems and the grid, destroyed, and the grid is repositioned.
        /// </summary>
        private void DeleteMaillByID(string strMallID)
        {
            if (string.Empty != strMallID)
            {
                if (this.IMailItems != null)
                {
                    for (int i = 0; i < this.IMailItems.Count; i++)
                    {
                        Transform item = this.IMailItems[i];
                        if (null != item)
                        {
                            EmailListItem component = item.GetComponent<EmailListItem>();
                            if (component.EmailID == Convert.ToInt64(strMallID))
                            {
                                // When the matched row is also the selected one, DeleteMailResetUI
                                // runs first. It removes the selected row and clears the
                                // selection, so the detail panel no longer points at a destroyed
                                // row.
                                if (((null != this.SelectedListItem) && (component.EmailID == this.SelectedListItem.EmailID)) && (null != item))
                                {
                                    this.DeleteMailResetUI();
                                }
                                if (component != null)
                                {
                                    if (this.IMailItems != null)
                                    {
                                        this.IMailItems.Remove(component.transform);
                                    }
                                    if (this.m_List)
                                    {
                                        this.m_List.RemoveChild(component.transform);
                                    }
                                    NGUITools.Destroy(component.gameObject);
                                    if (this.m_List)
                                    {
                                        this.m_List.Reposition();
                                    }
                                }
                                // Returning right after the removal stops the loop from continuing
                                // over the list it just shortened. SplitMaillID makes a separate
                                // call for each further ID.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the selected row from IMailItems, the grid and the scene, clears the selection
        /// and repositions the list. The Items list is cleared only when the reward grid currently
        /// has no children.
        /// </summary>
        private void DeleteMailResetUI()
        {
            if (((null != this.m_ListWuPin_Grid) && (this.m_ListWuPin_Grid.GetChildList().Count <= 0)) && (this.Items != null))
            {
                this.Items.Clear();
            }
            if (null != this.SelectedListItem)
            {
                if (this.IMailItems != null)
                {
                    this.IMailItems.Remove(this.SelectedListItem.transform);
                }
                if (this.m_List)
                {
                    this.m_List.RemoveChild(this.SelectedListItem.transform);
                }
                NGUITools.Destroy(this.SelectedListItem.gameObject);
                this.SelectedListItem = null;
                if (this.m_List)
                {
                    this.m_List.Reposition();
                }
            }
        }

        /// <summary>
        /// Deletes the mail open in the detail panel. With Hasfetchattachment 0 it stores the ID
        /// and shows the confirmation prompt, leaving the send to DPSelectItemHandler. Otherwise it
        /// sends the delete at once. Rows are removed only later, by OnDeleteMailCompleted.
        /// </summary>
        private void DeleteSelectOne()
        {
            if (this.SelectedListItem.mailData.Hasfetchattachment == 0)
            {
                this.m_strDeleteMaillID = Convert.ToString(this.SelectedListItem.EmailID);
                TMUITool.MessageBoxStyle1("\n" + TMUITool.GetStringByLocalization("STR_Mail_HaveWeiTiQu"), new UIEventListener.VoidDelegate(this.DPSelectItemHandler), false);
            }
            else
            {
                this.SpriteDeleteUserMail(Global.Data.RoleID, Convert.ToString(this.SelectedListItem.mailData.MailID));
            }
        }

        /// <summary>
        /// Acts only when called with null. The prompt callback and the auto-delete paths after a
        /// fetch both come through here. It sends m_strDeleteMaillID when that is non-empty and
        /// then empties it, so each stored ID is sent once. A non-null argument leaves the pending
        /// ID in place.
        /// </summary>
        public void DPSelectItemHandler(GameObject _obj)
        {
            if (_obj == null)
            {
                if (string.Empty != this.m_strDeleteMaillID)
                {
                    this.SpriteDeleteUserMail(Global.Data.RoleID, this.m_strDeleteMaillID);
                }
                this.m_strDeleteMaillID = string.Empty;
            }
        }

        /// <summary>
        /// Sends only checked mails that are uncollected and hold any attachment: item ID, goods
        /// list, bound diamonds, YuanBao or Tongqian.
        /// </summary>
        public void GetAllMailGoods()
        {
            // Having no row list at all is reported the same way as having nothing checked.
            if (this.IMailItems == null)
            {
                MsgBoxUILogic.MsgBoxStyle yesOnlyStyle = new MsgBoxUILogic.MsgBoxStyle
                {
                    BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly
                };
                TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_Mail_AnyItem"), null, null, yesOnlyStyle, string.Empty, string.Empty, true, -1, null, null, true);
            }
            else
            {
                bool hasSelected = false;
                // The first pass only asks whether any row is checked. Transforms without an
                // EmailListItem are ignored.
                for (int i = 0; i < this.IMailItems.Count; i++)
                {
                    Transform itemTransform = this.IMailItems[i];
                    EmailListItem mailItem = itemTransform.GetComponent<EmailListItem>();
                    if ((null != mailItem) && mailItem.m_ChkSelectEmail.value)
                    {
                        hasSelected = true;
                        break;
                    }
                }
                if (!hasSelected)
                {
                    MsgBoxUILogic.MsgBoxStyle yesOnlyStyle = new MsgBoxUILogic.MsgBoxStyle
                    {
                        BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly
                    };
                    TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_Mail_AnyItem"), null, null, yesOnlyStyle, string.Empty, string.Empty, true, -1, null, null, true);
                }
                else
                {
                    // Example: checked rows 3 (unfetched goods), 4 (already fetched) and 9 (no
                    // attachment) produce "3". If no checked row qualifies, STR_Mail_TiQuOver is
                    // shown instead of sending a request.
                    string strMailID = string.Empty;
                    for (int j = 0; j < this.IMailItems.Count; j++)
                    {
                        Transform itemTransform = this.IMailItems[j];
                        if (!(itemTransform == null))
                        {
                            EmailListItem mailItem = itemTransform.GetComponent<EmailListItem>();
                            // mailItem.mailData is not null-checked here, unlike in
                            // CheckDeleteAllMall.
                            if ((null != mailItem) && ((mailItem.mailData.Hasfetchattachment == 0) && ((mailItem.mailData.MailGoodsID != 0) || (mailItem.mailData.GoodsList != null) || (mailItem.mailData.BangDingZuanShi != 0) || (mailItem.mailData.YuanBao != 0) || (mailItem.mailData.Tongqian != 0))))
                            {
                                if (!mailItem.m_ChkSelectEmail.value)
                                {
                                    continue;
                                }
                                if (string.Empty == strMailID)
                                {
                                    strMailID = Convert.ToString(mailItem.mailData.MailID);
                                }
                                else
                                {
                                    strMailID = strMailID + "," + Convert.ToString(mailItem.mailData.MailID);
                                }
                            }
                        }
                    }
                    if (strMailID != string.Empty)
                    {
                        this.GetAllMallGoods(Global.Data.RoleID, strMailID);
                    }
                    else
                    {
                        MsgBoxUILogic.MsgBoxStyle yesOnlyStyle = new MsgBoxUILogic.MsgBoxStyle
                        {
                            BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly
                        };
                        TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_Mail_TiQuOver"), null, null, yesOnlyStyle, string.Empty, string.Empty, true, -1, null, null, true);
                    }
                }
            }
        }

        /// <summary>
        /// Sends CMD_SPR_BATCHFETCHMAILGOODS built from the role ID and the comma list, with ':'
        /// passed as the separator to GetStringWithSplitStr. When Global.Data.PlayGame is false,
        /// nothing is sent and no message is shown.
        /// </summary>
        private void GetAllMallGoods(int nRoleID, string strMailID)
        {
            if (Global.Data.PlayGame)
            {
                string str = string.Empty;
                str = TMTools.GetStringWithSplitStr(":", new object[] { nRoleID, strMailID });
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BATCHFETCHMAILGOODS, str);
            }
        }

        /// <summary>
        /// Loads details for the selected row. A positive EmailID asks the server, and the reply
        /// then reaches ShowEmailDetails through OnGetMailDetailCompleted and
        /// NotifyEmailDetailData. An EmailID of zero or less shows the row's own mailData
        /// immediately.
        /// </summary>
        private void GetEmailDetails()
        {
            if (null != this.SelectedListItem)
            {
                if (0L < this.SelectedListItem.EmailID)
                {
                    this.SpriteGetUserMailData(Global.Data.roleData.RoleID, this.SelectedListItem.EmailID);
                }
                else
                {
                    this.ShowEmailDetails(this.SelectedListItem.mailData);
                }
            }
        }

        /// <summary>
        /// Builds a GoodsData from the mail's goods fields through
        /// GoodsManager.GetDummyGoodsDataMu, with fixed time strings, and copies ExcellenceDic and
        /// InsureCount across. The icon is created under m_ListWuPin_Grid and shows the count as
        /// its bottom text. Without the grid the method returns null and no icon appears. Clicking
        /// the icon opens a goods tip for the captured goodsData.
        /// </summary>
        private GoodIcon GetGoodsItemIcon(MailGoodsData mailGoodsData)
        {
            GoodsData goodsData = GoodsManager.GetDummyGoodsDataMu(mailGoodsData.GoodsID, mailGoodsData.Forge_level, mailGoodsData.AppendPropLev, mailGoodsData.ExcellenceInfo, mailGoodsData.Lucky, mailGoodsData.Binding, mailGoodsData.GCount, 0, null, "1900-01-01 12:00:00", "1900-01-01 12:00:00");
            goodsData.ExcellenceDic = mailGoodsData.ExcellenceDic;
            goodsData.InsureCount = mailGoodsData.InsureCount;
            GoodIcon iconScript = null;
            if (iconScript == null)
            {
                if (this.m_ListWuPin_Grid != null)
                {
                    iconScript = U3DUtils.NEW<GoodIcon>(GoodIcon.Path, false);
                    iconScript.SetIconParent(this.m_ListWuPin_Grid.transform);
                }
            }
            if (iconScript != null)
            {
                iconScript.goodsData = goodsData;
                iconScript.BottomContentText.text = goodsData.GCount.ToString();
                iconScript.OnMouseButtonUp = delegate (GameObject s) {
                    TMTools.ShowTip(iconScript, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsData, true, null, true, true);
                };
            }
            return iconScript;
        }

        /// <summary>
        /// Row click handler registered in ShowMailList. It acts when another row is clicked, or
        /// when the same row is clicked while the detail panel is hidden, so closing the panel and
        /// clicking the row again reopens it. A repeated click while the panel is open does
        /// nothing.
        /// </summary>
        private void listBox_SelectionChanged(GameObject _obj)
        {
            EmailListItem component = U3DUtils.AS<EmailListItem>(_obj);
            if (this.SelectedListItem != component || !m_EmailContent.gameObject.activeSelf)
            {
                if (null != component)
                {
                    // The highlight moves from the previous row to the new one before the details
                    // are requested, so the highlight changes even while the server reply is
                    // pending.
                    component.m_HotSpriteBak.gameObject.SetActive(true);
                    if (null != this.SelectedListItem && this.SelectedListItem != component)
                    {
                        this.SelectedListItem.m_HotSpriteBak.gameObject.SetActive(false);
                    }
                    this.SelectedListItem = component;
                    this.GetEmailDetails();
                }
            }
        }

        /// <summary>
        /// Public entry point for detail data, which passes it on to ShowEmailDetails. A null
        /// argument is ignored.
        /// </summary>
        public void NotifyEmailDetailData(MailData MailData)
        {
            if (MailData != null)
            {
                this.ShowEmailDetails(MailData);
            }
        }

        /// <summary>
        /// Reply to a delete request. A positive result shows the success message, removes each
        /// listed row through SplitMaillID and hides the detail panel. Zero or a negative result
        /// shows the failure message and leaves the rows as they are. Both outcomes are posted with
        /// the Error info type.
        /// </summary>
        public void OnDeleteMailCompleted(int result, int roleID, string mailIDs)
        {
            if (result > 0)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_DELOK"), 0, -1, -1, 0, 0x2710);
                this.SplitMaillID(mailIDs);
                if ((this.m_EmailContent != null) && this.m_EmailContent.activeSelf)
                {
                    this.m_EmailContent.SetActive(false);
                }
            }
            else
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_DELShiBai"), 0, -1, -1, 0, 0x2710);
            }
        }

        /// <summary>
        /// Reply to the list request sent at the end of InitializeComponent. A null list only logs
        /// a warning. An empty list is ignored, so rows from an earlier reply stay on screen. Any
        /// other list is stored, sorted by DateCompare and rendered.
        /// </summary>
        public void ONGetUserMailListCompleted(List<MailData> ls)
        {
            if (ls == null)
            {
                object[] args = new object[] { "服务器返回邮件列表是空的" };
                MUDebug.LogWarning(args);
            }
            else
            {
                List<MailData> mailDataList = ls;
                if ((mailDataList != null) && (0 < mailDataList.Count))
                {
                    this.ItemsList = ls;
                    this.SortMail();
                    this.ShowMailList(this.ItemsList);
                }
            }
        }

        /// <summary>
        /// 获取邮件回调后处理
        /// </summary>
        /// <param name="obj"></param>
        public void OnGetMailDetailCompleted(Server.Data.MailData obj)
        {
            // The type test also rejects null, so a null reply does nothing.
            if (obj is Server.Data.MailData)
            {
                Server.Data.MailData data = (Server.Data.MailData)obj;


                // Only the fields assigned below are copied. IsRead, SendTime and the rest keep
                // the new object's defaults, and ShowEmailDetails reads none of them.
                Server.Data.MailData MailDataWithoutGoods = new Server.Data.MailData();
                MailDataWithoutGoods.MailID = data.MailID;
                MailDataWithoutGoods.Subject = data.Subject;
                MailDataWithoutGoods.SenderRName = data.SenderRName;
                MailDataWithoutGoods.Content = data.Content;
                MailDataWithoutGoods.Tongqian = data.Tongqian;
                MailDataWithoutGoods.BangDingZuanShi = data.BangDingZuanShi;
                MailDataWithoutGoods.YuanBao = data.YuanBao;
                MailDataWithoutGoods.MailGoodsID = data.MailGoodsID;
                MailDataWithoutGoods.Hasfetchattachment = data.Hasfetchattachment;
                // For a mail already fetched (1), the goods list, bound diamonds and YuanBao are
                // blanked so no goods or YuanBao icons are built. Tongqian and MailGoodsID are
                // copied unchanged, so the panel can still use the attachment layout and show a
                // Tongqian icon. Values other than 0 and 1 leave GoodsList at its default.
                if (obj.Hasfetchattachment == 0)
                {
                    MailDataWithoutGoods.GoodsList = obj.GoodsList;
                }
                else if (obj.Hasfetchattachment == 1)
                {
                    MailDataWithoutGoods.GoodsList = null;
                    MailDataWithoutGoods.BangDingZuanShi = 0;
                    MailDataWithoutGoods.YuanBao = 0;
                }

                this.NotifyEmailDetailData(MailDataWithoutGoods);
            }
        }

        /// <summary>
        /// Reply for one mail of a batch fetch. On success the matching row is marked fetched and
        /// read, the fetch hint is shown, the master checkbox is cleared and the mail ID is queued
        /// for deletion. A failure only shows the hint for the result code.
        /// </summary>
        public void OnGetAllMailAttachmentGoodsAndMoneyCompleted(int result, int roleID, long mailID)
        {
            if (result > 0)
            {
                if (this.IMailItems != null)
                {
                    for (int i = 0; i < this.IMailItems.Count; i++)
                    {
                        Transform transform = this.IMailItems[i];
                        EmailListItem component = transform.GetComponent<EmailListItem>();
                        if (null != component)
                        {
                            // Only the row matching mailID is marked fetched and read, gets the
                            // opened icon and loses its attachment markers.
                            if (mailID == component.mailData.MailID)
                            {
                                component.mailData.Hasfetchattachment = 1;
                                component.m_IconType.spriteName = "YouJian_YXKai";
                                component.mailData.IsRead = 1;
                                component.m_SpriteStateIsRead.gameObject.SetActive(false);
                                component.m_SpriteStateNoRead.gameObject.SetActive(false);
                            }
                            // This test does not depend on the ID match. Any successful reply
                            // clears the reward grid and Items when the loop reaches the selected
                            // row.
                            if ((this.SelectedListItem == component) && (null != this.m_ListWuPin_Grid))
                            {
                                NGUITools.DestroyGridChild(this.m_ListWuPin_Grid);
                                if (this.Items != null)
                                {
                                    this.Items.Clear();
                                }
                            }
                        }
                    }
                }
                this.ShowRetMsg(result);
                // Unchecking the master toggle raises its onChange, whose SetCheckAllEmailState
                // handler then unchecks every row. If the toggle is already off, the rows keep
                // their checks.
                if (this.m_ChkAll.value)
                {
                    this.m_ChkAll.value = false;
                }
                // The ID is queued on every success but sent only when auto-delete is on.
                // Otherwise it stays pending until it is overwritten or DPSelectItemHandler next
                // runs with null.
                this.m_strDeleteMaillID = Convert.ToString(mailID);
                if (Global.Data.EMailAutoDel)
                {
                    this.DPSelectItemHandler(null);
                }
            }
            else
            {
                this.ShowRetMsg(result);
            }
        }

        /// <summary>
        /// Reply to a single-mail fetch from the detail panel's get button. On success the panel is
        /// hidden. If no row is selected, the method returns there and no hint is shown. Otherwise
        /// the row is marked fetched and its markers are hidden, but its icon sprite is left as it
        /// is.
        /// </summary>
        public void OnGetMailAttachmentGoodsAndMoneyCompleted(int result, int roleID, int mailID)
        {
            if (result > 0)
            {
                this.m_EmailContent.SetActive(false);
                if (null == this.SelectedListItem)
                {
                    return;
                }
                this.SelectedListItem.mailData.Hasfetchattachment = 1;
                this.SelectedListItem.m_SpriteStateIsRead.gameObject.SetActive(false);
                this.SelectedListItem.m_SpriteStateNoRead.gameObject.SetActive(false);
                this.m_strDeleteMaillID = Convert.ToString(this.SelectedListItem.mailData.MailID);
                // With auto-delete on, the delete request for this mail is sent before the reward
                // grid is cleared and the hint is shown.
                if (AldaRix.GameEngine.Logic.Global.Data.EMailAutoDel)
                {
                    this.DPSelectItemHandler(null);
                }
                if (null != this.m_ListWuPin_Grid)
                {
                    if (this.Items != null)
                    {
                        this.Items.Clear();
                    }
                    NGUITools.DestroyGridChild(this.m_ListWuPin_Grid);
                }
                this.ShowRetMsg(result);
            }
            else
            {
                this.ShowRetMsg(result);
            }
        }

        /// <summary>
        /// A failed load closes the window. Otherwise every widget is looked up by child name and
        /// the template row m_EmailListItem is hidden so only clones are shown. The buttons and
        /// both toggles are wired next. The auto-delete toggle takes its value from
        /// Global.Data.EMailAutoDel before its onChange handler is added, so that first assignment
        /// is not written back. Requesting the mail list comes last, once all widgets exist for the
        /// reply to fill.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                this.Close();
            }
            else
            {
                this.m_BtnDeleteAll = base.GetTMButton("BtnDeleteAll");
                this.m_BtnGetAll = base.GetTMButton("BtnGetAll");
                this.m_BtnClose = base.GetTMButton("BtnClose");
                this.m_EmailContent_BtnDelete = base.GetTMButton("EmailContent_BtnDelete");
                this.m_EmailContent_BtnGet = base.GetTMButton("EmailContent_BtnGet");
                this.m_EmailContent_BtnClose = base.GetTMButton("EmailContent_BtnClose");
                this.m_Content_RClose = base.GetTMButton("Content_RClose");
                this.m_EmailContentFaJianRen_Label = base.GetLabel("EmailContentFaJianRen_Label");
                this.m_EmailContentFaJianBiaoti_Label = base.GetLabel("EmailContentFaJianBiaoti_Label");
                this.m_JiangPinContent_Label = base.GetLabel("JiangPinContent_Label");
                this.m_WenziContent_Label = base.GetLabel("WenziContent_Label");
                this.m_AutoChkAll = base.GetToggle("AutoChkAll");
                this.m_ChkAll = base.GetToggle("ChkAll");
                this.m_EmailContent = base.GetGameObject("EmailContent");
                this.m_EmailListItem = base.GetGameObject("EmailListItem");
                this.m_Email = base.GetGameObject("Email");
                this.m_JiangPinManager = base.GetGameObject("JiangPinManager");
                this.m_WenziContent = base.GetGameObject("WenziContent");
                this.m_PnlEmailItem = base.GetUIScrollView("PnlEmailItem");
                this.m_List = base.GetGrid("List");
                this.m_ListWuPin_Grid = base.GetGrid("ListWuPin_Grid");
                if (this.m_EmailListItem != null)
                {
                    this.m_EmailListItem.SetActive(false);
                }
                if (this.m_EmailContent_BtnClose != null)
                {
                    this.m_EmailContent_BtnClose.MouseLeftButtonUp = delegate (GameObject sender) {
                        if (this.m_EmailContent != null)
                        {
                            this.m_EmailContent.SetActive(false);
                        }
                    };
                }
                if (this.m_Content_RClose != null)
                {
                    this.m_Content_RClose.MouseLeftButtonUp = delegate (GameObject sender) {
                        if (this.m_EmailContent != null)
                        {
                            this.m_EmailContent.SetActive(false);
                        }
                    };
                }
                if (null != this.m_BtnClose)
                {
                    this.m_BtnClose.MouseLeftButtonUp = delegate (GameObject sender) {
                        this.Close();
                    };
                }
                if (null != this.m_EmailContent_BtnGet)
                {
                    this.m_EmailContent_BtnGet.MouseLeftButtonUp = delegate (GameObject sender) {
                        if ((null != this.SelectedListItem) && (null != this.SelectedListItem.mailData))
                        {
                            this.SpriteFetchMailGoods(Global.Data.RoleID, this.SelectedListItem.mailData.MailID);
                        }
                    };
                }
                if (null != this.m_EmailContent_BtnDelete)
                {
                    this.m_EmailContent_BtnDelete.MouseLeftButtonUp = delegate (GameObject sender) {
                        if (((null != this.SelectedListItem) && (null != this.SelectedListItem)) && (null != this.SelectedListItem.mailData))
                        {
                            this.DeleteSelectOne();
                        }
                    };
                }
                EventDelegate.Add(this.m_ChkAll.onChange, delegate
                {
                    this.SetCheckAllEmailState();
                });
                if (null != this.m_BtnDeleteAll)
                {
                    this.m_BtnDeleteAll.MouseLeftButtonUp = delegate (GameObject sender) {
                        this.m_strDeleteMaillID = this.CheckDeleteAllMall();
                    };
                }
                if (null != this.m_BtnGetAll)
                {
                    this.m_BtnGetAll.MouseLeftButtonUp = delegate (GameObject s) {
                        this.GetAllMailGoods();
                    };
                }
                this.m_AutoChkAll.value = Global.Data.EMailAutoDel;
                EventDelegate.Add(this.m_AutoChkAll.onChange, delegate
                {
                    Global.Data.EMailAutoDel = this.m_AutoChkAll.value;
                });
                this.SpriteGetUserMailList(Global.Data.roleData.RoleID);
            }
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            HintQueueUILogic mHintQueueUILogic = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            if (mHintQueueUILogic != null)
            {
            }
        }

        /// <summary>
        /// Reply to a send request. A mailID of zero or more means success: it shows
        /// STR_Mail_SendOK and calls SpriteGetMailSendCode. Each listed negative code maps to its
        /// own localized key. -90 fills in the MinLevelForMailSend system parameter, and -120 and
        /// -130 open guide windows instead of showing text. Any other negative code is shown
        /// through STR_Mail_SendShiCode with the code itself substituted, for example -55.
        /// </summary>
        public void OnMailSendCompleted(int roleID, int mailID)
        {
            if (mailID >= 0)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_SendOK"), 0, -1, -1, 0, 0x2710);
                this.SpriteGetMailSendCode(Global.Data.roleData.RoleID);
            }
            else if (mailID == -109)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_SendShiBaiNoRole"), 0, -1, -1, 0, 0x2710);
            }
            else if (mailID == -90)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(TMUITool.GetStringByLocalization("STR_Mail_SendShiBaiDengJiBuZu"), new object[] { ConfigSystemParam.GetSystemParamIntByName("MinLevelForMailSend") }), 0, -1, -1, 0, 0x2710);
            }
            else if (mailID == -100)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_SendShiBaiCodeError"), 0, -1, -1, 0, 0x2710);
            }
            else if (mailID == -101)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_SendShiBaiTiGuoChang"), 0, -1, -1, 0, 0x2710);
            }
            else if (mailID == -107)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_SendShiBaiNull"), 0, -1, -1, 0, 0x2710);
            }
            else if (mailID == -108)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_SendShiBaiSendThis"), 0, -1, -1, 0, 0x2710);
            }
            else if (mailID == -120)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, string.Empty, string.Empty);
            }
            else if (mailID == -130)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
            }
            else if (mailID == -135)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_SendShiBaiBangDingWu"), 0, -1, -1, 0, 0x2710);
            }
            else if (mailID == -140)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_Mail_SendShiBaiBeiBaoNoItem"), 0, -1, -1, 0, 0x2710);
            }
            else
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(TMUITool.GetStringByLocalization("STR_Mail_SendShiCode"), new object[] { mailID }), 0, -1, -1, 0, 0x2710);
            }
        }

        /// <summary>
        /// Shows the new-mail hint on the main screen. Both arguments are ignored, and the row list
        /// is not refreshed.
        /// </summary>
        public void OnRecvLastMail(int roleID, int mailID)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_HaveNewMail"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }

        /// <summary>
        /// Calling Open while the window is already open closes it first. That discards the cached
        /// rows and state before the layout is loaded again by path and the form is opened.
        /// </summary>
        public override void Open()
        {
            this.m_bIsFullScreenUI = false;
            if (this.isOpen())
            {
                this.Close();
            }
            base.Open();
            base.LoadUIByPath(UIConst.UI_MAILUI_PATH);
            base.OpenForm();
        }

        /// <summary>
        /// Copies the master checkbox onto every row's checkbox. A missing master toggle unchecks
        /// all rows. It is hooked to m_ChkAll.onChange, so it runs on each change of the master
        /// value, including the change made after a batch fetch.
        /// </summary>
        private void SetCheckAllEmailState()
        {
            bool allChecked = false;
            if (null != this.m_ChkAll)
            {
                allChecked = this.m_ChkAll.value;
            }
            if (this.IMailItems != null)
            {
                for (int i = 0; i < this.IMailItems.Count; i++)
                {
                    Transform child = this.IMailItems[i];
                    if (null != child)
                    {
                        EmailListItem component = child.GetComponent<EmailListItem>();
                        if (null != component)
                        {
                            component.m_ChkSelectEmail.value = allChecked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the detail panel and shows it. It needs SelectedListItem to be set, because it
        /// gives that row the opened icon sprite first. It also destroys earlier reward icons
        /// before creating new ones, so icons never pile up across mails.
        /// </summary>
        private void ShowEmailDetails(MailData MailData)
        {
            if (MailData != null)
            {
                this.SelectedListItem.m_IconType.spriteName = "YouJian_YXKai";
                this.m_EmailContent.SetActive(true);
                NGUITools.DestroyGridChild(this.m_ListWuPin_Grid);
                // In the attachment layout, icons appear in the order Tongqian, YuanBao, then up
                // to six goods. Bound diamonds and MailGoodsID only select this layout and get no
                // icon of their own. For example, a mail with only BangDingZuanShi 50 shows the
                // attachment layout with an empty grid.
                if (((MailData.MailGoodsID != 0) || (MailData.GoodsList != null)) || ((MailData.BangDingZuanShi != 0) || (MailData.YuanBao != 0)) || (MailData.Tongqian != 0))
                {
                    this.m_JiangPinManager.SetActive(true);
                    this.m_WenziContent.SetActive(false);
                    this.m_JiangPinContent_Label.text = MailData.Content;
                    if (MailData.Tongqian != 0)
                    {
                        // The Tongqian amount is shown on a dummy goods entry for
                        // UIConst.GOLD_GOOD_ID, with the amount as GCount. If the lookup returns
                        // null, no icon is made.
                        GoodsData tongqianGoods = GoodsManager.GetDummyGoodsData(UIConst.GOLD_GOOD_ID);
                        if (tongqianGoods != null)
                        {
                            tongqianGoods.GCount = MailData.Tongqian;
                        }
                        if (tongqianGoods != null)
                        {
                            GoodIcon iconScript = U3DUtils.NEW<GoodIcon>(GoodIcon.Path, false);
                            iconScript.goodsData = tongqianGoods;
                            iconScript.SetIconParent(this.m_ListWuPin_Grid.transform);
                            iconScript.OnMouseButtonUp = delegate (GameObject s) {
                                TMTools.ShowTip(iconScript, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, iconScript.goodsData, true, null, true, true);
                            };
                        }
                    }
                    if (MailData.YuanBao != 0)
                    {
                        // The YuanBao amount is shown the same way on an entry for
                        // UIConst.DIAMOND_GOOD_ID.
                        GoodsData yuanBaoGoods = GoodsManager.GetDummyGoodsData(UIConst.DIAMOND_GOOD_ID);
                        if (yuanBaoGoods != null)
                        {
                            yuanBaoGoods.GCount = MailData.YuanBao;
                        }
                        if (yuanBaoGoods != null)
                        {
                            GoodIcon iconScript = U3DUtils.NEW<GoodIcon>(GoodIcon.Path, false);
                            iconScript.goodsData = yuanBaoGoods;
                            iconScript.SetIconParent(this.m_ListWuPin_Grid.transform);
                            iconScript.OnMouseButtonUp = delegate (GameObject s) {
                                TMTools.ShowTip(iconScript, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, iconScript.goodsData, true, null, true, true);
                            };
                        }
                    }
                    this.ShowWuPinList(MailData.GoodsList);
                    this.m_ListWuPin_Grid.Reposition();
                }
                else
                {
                    // A mail without any attachment uses the plain text layout, with its content
                    // in the WenziContent label.
                    this.m_JiangPinManager.SetActive(false);
                    this.m_WenziContent.SetActive(true);
                    this.m_WenziContent_Label.text = MailData.Content;
                }
                // Subject and sender are filled for both layouts.
                this.m_EmailContentFaJianBiaoti_Label.text = MailData.Subject;
                this.m_EmailContentFaJianRen_Label.text = MailData.SenderRName;
            }
        }

        /// <summary>
        /// Rebuilds the row grid from the list. Old rows are destroyed, IMailItems is emptied, and
        /// each entry clones the hidden template row into m_List. A null argument throws on Count,
        /// which is why the only caller passes its stored, non-empty list. An empty list leaves the
        /// current rows untouched.
        /// </summary>
        private void ShowMailList(List<MailData> MailDataList = null)
        {
            if (0 < MailDataList.Count)
            {
                NGUITools.DestroyGridChild(this.m_List);
                if (this.IMailItems == null)
                {
                    this.IMailItems = new List<Transform>();
                }
                this.IMailItems.Clear();
                for (int i = 0; i < MailDataList.Count; i++)
                {
                    GameObject child = NGUITools.AddChild(this.m_List.gameObject, this.m_EmailListItem);
                    if (child != null)
                    {
                        child.SetActive(true);
                        EmailListItem component = child.GetComponent<EmailListItem>();
                        if (component == null)
                        {
                            continue;
                        }
                        // Each row keeps its MailData, so later bulk actions and updates read and
                        // change this same object.
                        component.mailData = MailDataList[i];
                        component.EmailID = MailDataList[i].MailID;
                        component.m_EmailBiaoTi.text = MailDataList[i].Subject;
                        component.m_HotSpriteBak.gameObject.SetActive(false);
                        component.m_LblEmailRecvTime.text = component.getReceiveTime(MailDataList[i].SendTime);
                        component.m_SenderRName.text = MailDataList[i].SenderRName;
                        // This overwrites the sender name set on the line above, so every row
                        // shows the localized STR_System text.
                        component.m_SenderRName.text = TMUITool.GetStringByLocalization("STR_System");
                        component.getShengYuTime(MailDataList[i].SendTime);
                        component.MailGoodsID = MailDataList[i].MailGoodsID;
                        // Rows with an attachment show the YouJian_ShengJiDLB marker only while it
                        // is unfetched. Fetched mails and plain mails show neither marker.
                        if (((MailDataList[i].MailGoodsID != 0) || (MailDataList[i].GoodsList != null)) || ((MailDataList[i].BangDingZuanShi != 0) || (MailDataList[i].YuanBao != 0)) || (MailDataList[i].Tongqian != 0))
                        {
                            component.m_SpriteStateIsRead.gameObject.SetActive(true);
                            component.m_SpriteStateNoRead.gameObject.SetActive(true);
                            component.m_SpriteStateIsRead.spriteName = "YouJian_ShengJiDLB";
                            component.m_SpriteStateNoRead.spriteName = "YouJian_ShengJiDLB";
                            if (MailDataList[i].Hasfetchattachment == 0)
                            {
                                component.m_SpriteStateIsRead.gameObject.SetActive(true);
                                component.m_SpriteStateNoRead.gameObject.SetActive(false);
                                component.m_SpriteStateIsRead.MakePixelPerfect();
                                component.m_SpriteStateNoRead.MakePixelPerfect();
                            }
                            else
                            {
                                component.m_SpriteStateIsRead.gameObject.SetActive(false);
                                component.m_SpriteStateNoRead.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            component.m_SpriteStateIsRead.gameObject.SetActive(false);
                            component.m_SpriteStateNoRead.gameObject.SetActive(false);
                        }
                        // IsRead values other than 0 and 1 keep the template's icon sprite.
                        if (MailDataList[i].IsRead == 0)
                        {
                            component.m_IconType.spriteName = "YouJian_YXGuan";
                        }
                        if (MailDataList[i].IsRead == 1)
                        {
                            component.m_IconType.spriteName = "YouJian_YXKai";
                        }
                        component.m_IconType.MakePixelPerfect();
                        // Registering the click here routes row selection to
                        // listBox_SelectionChanged. Rows without an EmailListItem are skipped
                        // before this point, so they stay in the grid without a handler and are
                        // not added to IMailItems.
                        UIEventListener.Get(child).onClick = new UIEventListener.VoidDelegate(this.listBox_SelectionChanged);
                        this.IMailItems.Add(child.transform);
                    }
                }
                this.m_List.Reposition();
                // ResetPosition scrolls the list view back to its start after the rebuild.
                this.m_PnlEmailItem.ResetPosition();
            }
        }

        /// <summary>
        /// Turns a fetch result into a main-screen hint. Any positive value means success and each
        /// listed negative code has its own key. Any other value falls back to
        /// STR_Mail_TiQuShiBaiCode, and the code itself is not shown.
        /// </summary>
        private void ShowRetMsg(int result)
        {
            if (result > 0)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuChengGong"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else if (result == -99)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuSystemClose"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else if (result == -110)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuMailBuZai"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else if (result == -115)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_BuShiNiDe"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else if (result == -120)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuMeiFuJian"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else if (result == -121)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuChongFu"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else if (result == -125)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuBeiBaoFull"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_Mail_TiQuShiBaiCode"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
        }

        /// <summary>
        /// Creates reward icons for at most the first six goods. With eight entries, entries seven
        /// and eight get no icon. A null or empty list adds nothing, and the grid is repositioned
        /// only when icons were attempted.
        /// </summary>
        private void ShowWuPinList(List<MailGoodsData> GoodsList = null)
        {
            if (GoodsList != null)
            {
                if (0 < GoodsList.Count)
                {
                    if (this.Items == null)
                    {
                        this.Items = new List<Transform>();
                    }
                    this.Items.Clear();
                    for (int i = 0; i < 6; i++)
                    {
                        GoodIcon goodsItemIcon = null;
                        if (GoodsList.Count > i)
                        {
                            goodsItemIcon = this.GetGoodsItemIcon(GoodsList[i]);
                        }
                    }
                    this.m_ListWuPin_Grid.Reposition();
                }
            }
        }

        /// <summary>
        /// Sorts ItemsList in place with DateCompare. A malformed SendTime in any entry throws out
        /// of the sort.
        /// </summary>
        private void SortMail()
        {
            if (this.ItemsList != null)
            {
                this.ItemsList.Sort(new Comparison<MailData>(this.DateCompare));
            }
        }

        /// <summary>
        /// Deletes the row for each comma-separated ID, one DeleteMaillByID call per segment. Empty
        /// segments, such as the middle of "5,,7", reach DeleteMaillByID as empty strings and are
        /// skipped there. An ID with no matching row changes nothing.
        /// </summary>
        private void SplitMaillID(string strID)
        {
            if (string.Empty != strID)
            {
                string[] strArray = strID.Split(new char[] { ',' });
                if (strArray != null)
                {
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        if (strArray[i] == null)
                        {
                            continue;
                        }
                        this.DeleteMaillByID(strArray[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Sends CMD_SPR_DELETEUSERMAIL with the role ID and one or more comma-separated IDs, using
        /// ':' as the separator. Nothing is sent outside play. No row is removed here; rows go only
        /// when OnDeleteMailCompleted reports success.
        /// </summary>
        private void SpriteDeleteUserMail(int roleID, string mailIDs)
        {
            if (Global.Data.PlayGame)
            {
                string str = string.Empty;
                str = TMTools.GetStringWithSplitStr(":", new object[] { roleID, mailIDs });
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DELETEUSERMAIL, str);
            }
        }

        /// <summary>
        /// Sends CMD_SPR_FETCHMAILGOODS for the single mail open in the detail panel, with role ID
        /// and mail ID separated by ':'. Nothing is sent outside play.
        /// </summary>
        private void SpriteFetchMailGoods(int roleID, long mailID)
        {
            if (Global.Data.PlayGame)
            {
                string str = string.Empty;
                str = TMTools.GetStringWithSplitStr(":", new object[] { roleID, mailID });
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_FETCHMAILGOODS, str);
            }
        }

        /// <summary>
        /// Sends CMD_SPR_BATCHFETCHMAILGOODS with only the role ID as its text, when in play.
        /// </summary>
        private void SpriteGetMailSendCode(int roleID)
        {
            if (Global.Data.PlayGame)
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BATCHFETCHMAILGOODS, roleID.ToString());
            }
        }

        /// <summary>
        /// Sends CMD_SPR_GETUSERMAILDATA with role ID and mail ID separated by ':', when in play.
        /// </summary>
        private void SpriteGetUserMailData(int roleID, long mailID)
        {
            if (Global.Data.PlayGame)
            {
                string str = string.Empty;
                str = TMTools.GetStringWithSplitStr(":", new object[] { roleID, mailID });
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GETUSERMAILDATA, str);
            }
        }

        /// <summary>
        /// Sends CMD_SPR_GETUSERMAILLIST with the role ID as its text, when in play. If the game is
        /// not in play, no list request goes out and the window stays empty.
        /// </summary>
        private void SpriteGetUserMailList(int roleID)
        {
            if (Global.Data.PlayGame)
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GETUSERMAILLIST, roleID.ToString());
            }
        }

        /// <summary>
        /// Sends CMD_SPR_SENDUSERMAIL with the role ID as its text, when in play.
        /// </summary>
        private void SpriteSendUserMail(int roleID, string strcmd)
        {
            if (Global.Data.PlayGame)
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_SENDUSERMAIL, roleID.ToString());
            }
        }

        /// <summary>
        /// Reports the NormalFullScreen window level to the UI engine. Open separately sets
        /// m_bIsFullScreenUI to false.
        /// </summary>
        public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
        {
            return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.NONE;
        }
    }
}
