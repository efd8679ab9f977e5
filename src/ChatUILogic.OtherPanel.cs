/*
 * Rebuilds the chat window's message list and fills the other panel with expressions, bag items,
 * items for sale, wanted items, chat records or red envelope actions. UpdateChatContext clears the
 * list and rebuilds it from ChatManager's list for the current tab, while UnLockUpdateChatContext
 * appends only the newest ChatInfoTotal messages. ShowOtherPanel moves the tab highlight, clears
 * the shared content grid, page dots and goods icons, and then calls one builder. The item and
 * record builders share one layout: pages cloned from m_GoodContainer into m_ContentGrid, with one
 * dot per page from SetPageInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

/// <summary>
/// 【系统UI】聊天窗口   
/// </summary>
public partial class ChatUILogic : SelroRel
{
    #region private method
    /// <summary>
    /// 清空聊天窗口
    /// </summary>
    void ClearTextList()
    {
        // Before the rows are destroyed, each row that has a TMUIModulePanel gives every widget
        // under its message panel back to the NGUIHTML pool, so those widgets are returned rather
        // than destroyed with the row.
        for (int i = 0; i < m_TextList.transform.childCount; i++)
        {
            Transform trans = m_TextList.transform.GetChild(i);
            TMUIModulePanel modulePanel = trans.GetComponent<TMUIModulePanel>();
            if (modulePanel)
            {
                GameObject meassagePanel = GetGameObject(MeassagePanel, trans.gameObject);
                for (int j = 0; j < meassagePanel.transform.childCount; j++)
                {
                    UIWidget widget = meassagePanel.transform.GetChild(j).GetComponent<UIWidget>();
                    NGUIHTML.EnterPoolWidget(widget);
                }
            }
        }
        // Runs only after the pooling loop, because it removes the rows whose widgets were just
        // handed back.
        NGUITools.DestroyTabelChild(m_TextList);
    }

    /// <summary>
    /// 刷新聊天窗口
    /// </summary>
    void UpdateChatContext()
    {
        // A full rebuild: every old row is cleared first, so messages are never doubled when the
        // tab changes.
        ClearTextList();

        List<ChatMsg> msgList = null;
        // The Private tab needs a chosen chat partner; with no name set, the list stays empty and
        // no layout or rolling step runs.
        if (CurChatUITab == ENUM_ChatUI.Private)
        {
            if (string.IsNullOrEmpty(curPrivateChatName))
                return;

            msgList = ChatManager.GetInstance().GetCurPrivateList();
            if (msgList == null)
                return;
        }
        else
        {
            msgList = ChatManager.GetInstance().GetList(GetChatChannelByChatTab(CurChatUITab));
        }

        if (msgList == null)
            return;

        for (int i = 0; i < msgList.Count; i++)
        {
            // On the Map tab, the current channel is forced to Map before each message is added,
            // so AddNewMsg sees Map whatever was chosen earlier.
            if (CurChatUITab == ENUM_ChatUI.Map)
                CurENUM_ChatChannel = ENUM_ChatChannel.Map;

            AddNewMsg(msgList[i], msgList[i].eChatType);

            if (DebugOutLogFile.IsEnable)
                MUDebug.LogError("ChatUILogic.cs   " + i + "  time:" + Time.realtimeSinceStartup);
        }

        // The table is laid out once and then disabled, so it won't lay itself out again. It is
        // then moved to a fixed local spot (-250, 225), and the scroll panel is reset before
        // rolling starts.
        m_TextList.Reposition();
        m_TextList.enabled = false;
        m_TextList.transform.localPosition = new Vector3(-250f, 225F, 0F);
        m_Panel.ResetPosition();

        StartRolling();
    }

    /// <summary>
    /// Appends to the list already on screen instead of rebuilding it. The caller's list is used
    /// when one is given; otherwise the list for the current tab is used.
    /// </summary>
    void UnLockUpdateChatContext(List<ChatMsg> msgList = null)
    {
        List<ChatMsg> systemMsgList = (msgList != null) ? msgList : ChatManager.GetInstance().GetList(GetChatChannelByChatTab(CurChatUITab));

        //解决切换界面导致多面数据叠加
        if (ChatInfoTotal >= ChatManager.MSGLIST_LENGTH || ChatInfoTotal > systemMsgList.Count)
            ChatInfoTotal = 0;

        // Takes only the last ChatInfoTotal entries. For example, a list of 50 with ChatInfoTotal
        // 3 adds indexes 47, 48 and 49.
        for (int i = systemMsgList.Count - ChatInfoTotal; i < systemMsgList.Count; i++)
        {
            if (CurChatUITab == ENUM_ChatUI.Map)
                CurENUM_ChatChannel = ENUM_ChatChannel.Map;

            AddNewMsg(systemMsgList[i], systemMsgList[i].eChatType);
        }
        // The table coroutine starts on m_TextList only when something was appended.
        if (ChatInfoTotal > 0)
        {
            m_TextList.StartCoroutine(LateUpdateTabel());
        }
    }

    //选择切换时的UI表象
    void OnChatChannelSelectionChange()
    {
        // Maps the popup's display text back to a channel by comparing it with ChatManager's name
        // for each channel. Text that matches no channel, or a null popup, leaves
        // CurENUM_ChatChannel as it was.
        if(mUIPopupList!=null)
        {
            if (mUIPopupList.value == ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.Map))
            {
                CurENUM_ChatChannel = ENUM_ChatChannel.Map;
            }
            else if (mUIPopupList.value == ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.World))
            {
                CurENUM_ChatChannel = ENUM_ChatChannel.World;
            }
            else if (mUIPopupList.value == ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.Private))
            {
                CurENUM_ChatChannel = ENUM_ChatChannel.Private;
            }
            else if (mUIPopupList.value == ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.Team))
            {
                CurENUM_ChatChannel = ENUM_ChatChannel.Team;
            }
            else if (mUIPopupList.value == ChatManager.GetInstance().GetNameStrByChatChannel(ENUM_ChatChannel.Faction))
            {
                CurENUM_ChatChannel = ENUM_ChatChannel.Faction;
            }
        }
    }

    /// <summary>
    /// 显示其他面板（表情、背包、交易、求购、记录、红包）
    /// </summary>
    bool ShowOtherPanel(int _tab)
    {
        TMUIModulePanel modulePanel = m_OtherPanel.GetComponent<TMUIModulePanel>();
        // A value of -1 means no tab was selected before. Otherwise the previous tab's label gets
        // its gradient back, and the new tab's label has its gradient turned off to show it is
        // selected.
        if (nOtherPanelTab != -1)
        {
            TMUIModulePanel.TabButton lastTab = modulePanel.tabs[nOtherPanelTab];
            lastTab.label.applyGradient = true;
        }
        nOtherPanelTab = _tab;
        TMUIModulePanel.TabButton curTab = modulePanel.tabs[nOtherPanelTab];
        curTab.label.applyGradient = false;

        // Every builder starts from an empty grid, no page dots, no goods icons and a hidden
        // empty-state text; builders show that text again if they have nothing to list.
        m_nullText.gameObject.SetActive(false);
        ReleaseGoodIcons();
        m_ContentGrid.Clear();
        m_PageTable.Clear();

        switch ((ENUM_ChildUIPanel)_tab)
        {
            case ENUM_ChildUIPanel.BiaoQing:
                ShowBiaoQingPanle();
                break;
            case ENUM_ChildUIPanel.BeiBao:
                // The bag view is a coroutine, and it runs on aTmUIPanel rather than on this
                // object.
                aTmUIPanel.StartCoroutine(ShowBeiBao());
                break;
            case ENUM_ChildUIPanel.Jiaoyi:
                ShowSellList();
                break;
            case ENUM_ChildUIPanel.RiChang:
                m_nullText.gameObject.SetActive(true);
                m_nullText.text = Localization.Get("STR_GONGNENGZANWEIKAIFANG5539");
                break;
            case ENUM_ChildUIPanel.AskToBuy:
                ShowAskList();
                break;
            case ENUM_ChildUIPanel.JiLu:
                ShowChatRecord();
                break;
            case ENUM_ChildUIPanel.HongBao:
                // Red envelopes are blocked on cross-server maps and only a hint is shown.
                // Otherwise the envelope type comes from the tab: World 1, Faction 2, Private 3.
                if (Global.isKuaFuMap(-1, true))
                {
                    Super.HintMainText(Localization.Get("STR_SHENYUANSHIJIEZHONGWU251"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else
                {
                    int redBagType = 0;
                    if (CurChatUITab == ENUM_ChatUI.World)
                    {
                        redBagType = 1;
                        RedBagVO redBagVO = ConfigVO<RedBagVO>.Instance.GetData(redBagType);
                        // A NeedLv of 0 or a missing config row means no level gate. The break
                        // leaves the switch, so the other panel stays open and ProcessHongBaoBtn
                        // still runs.
                        if (redBagVO != null && redBagVO.NeedLv > 0 && Global.Data.roleData.Level < redBagVO.NeedLv)
                        {
                            Super.HintMainText(string.Format(Localization.Get("STR_DENGJIDADAOKELING304"), Global.SetLevel(redBagVO.NeedLv, true, true)), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                            break;
                        }
                        // The other panel is closed before the red envelope window opens, even
                        // when function 180 is forbidden and only a hint is shown.
                        CloseOtherPanel();
                        if (!Global.IsForbidFun(180, true))
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_RedBagUI, true, true, true, true, redBagType);
                        else
                            Super.HintMainText(Localization.Get("STR_HONGBAOGONGNENGZANWEI194"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                    else if (CurChatUITab == ENUM_ChatUI.Faction)
                    {
                        redBagType = 2;
                        RedBagVO redBagVO = ConfigVO<RedBagVO>.Instance.GetData(redBagType);
                        if (redBagVO != null && redBagVO.NeedLv > 0 && Global.Data.roleData.Level < redBagVO.NeedLv)
                        {
                            Super.HintMainText(string.Format(Localization.Get("STR_DENGJIDADAOKELING305"), Global.SetLevel(redBagVO.NeedLv, true, true)), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                            break;
                        }
                        CloseOtherPanel();
                        if (!Global.IsForbidFun(180, true))
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_RedBagUI, true, true, true, true, redBagType);
                        else
                            Super.HintMainText(Localization.Get("STR_HONGBAOGONGNENGZANWEI194"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                    else if (CurChatUITab == ENUM_ChatUI.Private)
                    {
                        // A private red envelope needs a chat partner. With one, the send window
                        // gets "type,roleID", for example "3,10025". Without one, the
                        // disabled-chat label shows a no-private-chat message instead.
                        if (!string.IsNullOrEmpty(curPrivateChatName))
                        {
                            redBagType = 3;
                            RedBagVO redBagVO = ConfigVO<RedBagVO>.Instance.GetData(redBagType);
                            if (redBagVO != null && redBagVO.NeedLv > 0 && Global.Data.roleData.Level < redBagVO.NeedLv)
                            {
                                Super.HintMainText(string.Format(Localization.Get("STR_DENGJIDADAOKELING304"), Global.SetLevel(redBagVO.NeedLv, true, true)), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                break;
                            }
                            CloseOtherPanel();
                            if (!Global.IsForbidFun(180, true))
                            {
                                int roleID = ChatManager.GetInstance().CurPrivateChatRoleID;
                                string param = string.Format("{0},{1}", redBagType, roleID);
                                TMUITool.UI(E_UIWindows_Type.E_UIWindows_RedBagSendUI, true, true, true, true, param);
                            }
                            else
                            {
                                Super.HintMainText(Localization.Get("STR_HONGBAOGONGNENGZANWEI194"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                            }
                        }
                        else
                        {
                            m_DisableChat.GetComponent<UILabel>().text = Localization.Get("STR_DANGQIANMEIYOUSILIAO5535");
                        }
                    }
                }
                break;
        }
        // Runs on every path except the early exceptions, including after the red envelope breaks,
        // and the method always returns true.
        ProcessHongBaoBtn();
        return true;
    }

    /// <summary>
    /// 红包按钮及红点
    /// </summary>
    void ProcessHongBaoBtn()
    {
        // Button label and red dot by tab. World shows the dot when the world or private adapter
        // tip is active, Private never shows it, and Faction shows it only for a role in a faction
        // (Faction > 0). The dot is always hidden on cross-server maps.
        bool isKuaFu = Global.isKuaFuMap(-1, true);
        if (CurChatUITab == ENUM_ChatUI.World)
        {
            m_HongBao_Button.gameObject.SetActive(true);
            m_HongBao_Button.Label.text = Localization.Get("STR_SHIJIEHONGBAO47");
            bool worldActive = ActivityTipManager.IsActive(ActivityTipTypes.ChatAdapterWorld);
            bool privateActive = ActivityTipManager.IsActive(ActivityTipTypes.ChatAdapterPrivate);
            m_HongdianButton.SetActive(!isKuaFu && (worldActive || privateActive));
        }
        else if (CurChatUITab == ENUM_ChatUI.Private)
        {
            m_HongBao_Button.gameObject.SetActive(true);
            m_HongBao_Button.Label.text = Localization.Get("STR_GERENHONGBAO48");
            m_HongdianButton.SetActive(false);
        }
        else if (CurChatUITab == ENUM_ChatUI.Faction && Global.Data.roleData.Faction > 0)
        {
            m_HongBao_Button.gameObject.SetActive(true);
            m_HongBao_Button.Label.text = Localization.Get("STR_ZHANMENGHONGBAO6426");
            bool factionActive = ActivityTipManager.IsActive(ActivityTipTypes.ChatAdapterFaction);
            m_HongdianButton.SetActive(!isKuaFu && factionActive);
        }
        else
        {
            m_HongBao_Button.gameObject.SetActive(false);
        }
        // After the tab branches, the final line sets the button's visibility from
        // Context.IsHaiwai alone; the label and dot states set above stay as they are.
        SetHongDianOther();
        m_HongBao_Button.gameObject.SetActive(!Context.IsHaiwai);
    }

    /// <summary>
    /// Controls the second red dot, m_HongdianOther, with the same World and Faction tip checks as
    /// the button's dot; any other tab leaves it hidden.
    /// </summary>
    void SetHongDianOther()
    {
        bool active = false;
        bool isKuaFu = Global.isKuaFuMap(-1, true);
        if (CurChatUITab == ENUM_ChatUI.World)
        {
            active = ActivityTipManager.IsActive(ActivityTipTypes.ChatAdapterWorld) || ActivityTipManager.IsActive(ActivityTipTypes.ChatAdapterPrivate);
        }
        else if (CurChatUITab == ENUM_ChatUI.Faction)
        {
            active = ActivityTipManager.IsActive(ActivityTipTypes.ChatAdapterFaction);
        }
        m_HongdianOther.SetActive(!isKuaFu && active);
    }

    /// <summary>
    /// 聊天记录
    /// </summary>
    void ShowChatRecord()
    {
        // Chat records are shown six per page in three columns, newest first.
        m_PageTable.Clear();
        m_ContentGrid.Clear();
        List<string> records = ChatManager.GetInstance().TalkRecord;
        if (records == null || records.Count == 0)
        {
            m_nullText.gameObject.SetActive(true);
            m_nullText.text = Localization.Get("STR_WULIAOTIANJILU5540");
            return;
        }

        string[] recordArray = records.ToArray();
        // The page count rounds up. For example, 13 records give 13/6 = 2 pages plus 1 for the
        // remainder, so 3 pages, and the last page holds one record.
        int pageCount = records.Count / 6 + (records.Count % 6 == 0 ? 0 : 1);
        for (int page = 0; page < pageCount; page++)
        {
            GameObject container = NGUITools.AddChild(m_ContentGrid.gameObject, m_GoodContainer.gameObject);
            container.SetActive(true);
            container.name = page.ToString();
            UITable table = container.transform.GetChild(0).GetComponent<UITable>();
            table.columns = 3;
            table.padding.y = 3f;
            for (int k = 0; k < 6; k++)
            {
                int idx = page * 6 + k;
                if (idx >= records.Count)
                    break;

                GameObject item = NGUITools.AddChild(table.gameObject, m_ChatRecord);
                item.SetActive(true);
                // Reverses the order. With 8 records, idx 0 shows record 7 (the last in the list)
                // and idx 7 shows record 0.
                int recordIndex = records.Count - idx - 1;
                UILabel label = item.transform.GetChild(0).GetComponent<UILabel>();
                // Text longer than 15 characters is cut to its first 12 plus "...", so a
                // 20-character record shows as 15 characters. The full text is what gets inserted
                // on click.
                if (recordArray[recordIndex].Length > 15)
                    label.text = recordArray[recordIndex].Substring(0, 12) + "...";
                else
                    label.text = recordArray[recordIndex];
                // The item name stores the record index. The click handler parses it back and
                // checks it against the live TalkRecord list, because that list may have changed
                // since the page was built.
                item.name = recordIndex.ToString();
                UIEventListener.Get(item).onClick = (GameObject obj) =>
                {
                    int index = int.Parse(item.name);
                    if (index < ChatManager.GetInstance().TalkRecord.Count)
                    {
                        // The record is appended to the loudspeaker input while that object is
                        // active, and to the normal input otherwise.
                        if (mLoudSpeakObj.activeSelf)
                            m_TextInPut.value += ChatManager.GetInstance().TalkRecord[index];
                        else
                            m_Input.value += ChatManager.GetInstance().TalkRecord[index];
                    }
                };
            }
            table.Reposition();
        }
        SetPageInfo(pageCount);
        m_ContentGrid.Reposition();
        m_ContentScrollView.ResetPosition();
    }

    /// <summary>
    /// 分页圆点
    /// </summary>
    void SetPageInfo(int count)
    {
        // Builds one dot per page. Dot 0 uses "HuaYe_Light" and the others use "HuaYe"; no other
        // code here changes which dot is lit.
        m_PageTable.Clear();
        for (int i = 0; i < count; i++)
        {
            GameObject dot = NGUITools.AddChild(m_PageTable.gameObject, m_PageDot.gameObject);
            dot.SetActive(true);
            dot.GetComponent<UISprite>().spriteName = i != 0 ? "HuaYe" : "HuaYe_Light";
        }
        m_PageTable.Reposition();
    }

    /// <summary>
    /// Sort key = GoodsID + quality × 100000000 − Binding × 50000000. Higher keys come first
    /// because the result is right minus left. For example, quality 3, ID 1000, unbound gives
    /// 300001000, and quality 3, ID 2000, Binding 1 gives 250002000, so the unbound item sorts
    /// first.
    /// </summary>
    int SortGoodsFunc(GoodsData left, GoodsData right)
    {
        int leftValue = left.GoodsID;
        int rightValue = right.GoodsID;
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(left.GoodsID);
        if (goodVO != null)
            leftValue += goodVO.GoodsQuality * 100000000;
        goodVO = ConfigVO<GoodVO>.Instance.GetData(right.GoodsID);
        if (goodVO != null)
            rightValue += goodVO.GoodsQuality * 100000000;
        leftValue -= left.Binding * 50000000;
        rightValue -= right.Binding * 50000000;
        return rightValue - leftValue;
    }

    /// <summary>
    /// 背包物品
    /// </summary>
    IEnumerator ShowBeiBao()
    {
        // Clears the old content and then yields once, so the rebuild runs on a later frame than
        // the clear.
        ReleaseGoodIcons();
        m_PageTable.Clear();
        m_ContentGrid.Clear();
        yield return 1;

        List<GoodsData> goodsDataList = Global.Data.roleData.GoodsDataList;
        List<GoodsData> temp = new List<GoodsData>();
        for (int i = 0; i < goodsDataList.Count; i++)
        {
            // Only bag items are listed: items with a count of zero, items in use (Using > 0) and
            // items at a Site other than 0 are skipped.
            if (goodsDataList[i].GCount == 0 || goodsDataList[i].Using > 0 || goodsDataList[i].Site != 0)
                continue;
            temp.Add(goodsDataList[i]);
        }
        temp.Sort(SortGoodsFunc);

        // Fourteen icons per page in seven columns, so two rows per page. For example, 30 items
        // give 3 pages, and the last page holds 2.
        int count = temp.Count / 14 + (temp.Count % 14 == 0 ? 0 : 1);
        for (int i = 0; i < count; i++)
        {
            GameObject container = NGUITools.AddChild(m_ContentGrid.gameObject, m_GoodContainer.gameObject);
            container.SetActive(true);
            container.name = i.ToString();
            UITable table = container.transform.GetChild(0).GetComponent<UITable>();
            table.columns = 7;
            for (int k = 0; k < 14; k++)
            {
                int idx = i * 14 + k;
                if (idx >= temp.Count)
                    break;

                GoodsIcon icon = GetGoodsIcon(null);
                icon.goodsData = temp[idx];
                icon.SetPartent(table.transform);
                // The drag-scroll component is added only when missing, because pooled icons may
                // already have it from an earlier use.
                if (icon.gameObject.GetComponent<UIDragScrollView>() == null)
                    icon.gameObject.AddComponent<UIDragScrollView>();
                icon.OnMouseButtonUp = (GameObject obj) =>
                {
                    GoodsIcon clickIcon = obj.GetComponent<GoodsIcon>();
                    ProcessClickGoods(clickIcon.goodsData);
                };
                // A long press only shows the goods tip; LongPressDefaultIsRunClickAction is set
                // to false so a long press doesn't also insert the link.
                icon.LongPressDefaultIsRunClickAction = false;
                icon.OnLongPress = (GameObject obj) =>
                {
                    GoodsIcon pressIcon = obj.GetComponent<GoodsIcon>();
                    TMTools.ShowTip(pressIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, pressIcon.goodsData, true, (RoleEquipData)null, true, true);
                };
            }
            table.Reposition();
        }
        SetPageInfo(count);
        m_ContentGrid.Reposition();
        m_ContentScrollView.ResetPosition();
    }

    void ClearBeiBao()
    {
        ReleaseGoodIcons();
        m_ContentGrid.Clear();
    }
    #endregion

    /// <summary>
    /// 点击背包物品，插入物品链接
    /// </summary>
    public void ProcessClickGoods(GoodsData gd)
    {
        if (gd == null)
            return;

        // The goods data is recorded in goodsList once, before the config and length checks. So it
        // stays recorded even when no link text is added.
        if (!goodsList.Contains(gd))
            goodsList.Add(gd);

        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (goodVO == null)
            return;

        // The link goes into the loudspeaker input when that input is active in the hierarchy, and
        // into the normal input otherwise.
        UIInput input = m_Input;
        if (m_TextInPut.gameObject.activeInHierarchy)
            input = m_TextInPut;

        string newInputValue = string.Format(GoodsTemplate, goodVO.Title);
        newInputValue = input.value + newInputValue;
        // If the old text plus the formatted link would be longer than MaxMessageNum, the input is
        // left unchanged; the text is never cut.
        if (newInputValue.Length > MaxMessageNum)
            return;

        input.value = newInputValue;
    }

    /// <summary>
    /// 出售物品
    /// </summary>
    void ShowSellList()
    {
        ReleaseGoodIcons();
        m_ContentGrid.Clear();
        m_PageTable.Clear();
        // A null sale list shows the empty text, while an empty but non-null list just builds zero
        // pages and zero dots.
        if (Global.Data.SaleGoodsDataList == null)
        {
            m_nullText.gameObject.SetActive(true);
            m_nullText.text = Localization.Get("STR_ZANWUKEZHANSHIDE5541");
            return;
        }

        List<GoodsData> saleList = Global.Data.SaleGoodsDataList;
        int count = saleList.Count / 14 + (saleList.Count % 14 == 0 ? 0 : 1);
        for (int i = 0; i < count; i++)
        {
            GameObject container = NGUITools.AddChild(m_ContentGrid.gameObject, m_GoodContainer.gameObject);
            container.SetActive(true);
            container.name = i.ToString();
            UITable table = container.transform.GetChild(0).GetComponent<UITable>();
            table.columns = 7;
            for (int k = 0; k < 14; k++)
            {
                int idx = i * 14 + k;
                if (idx >= saleList.Count)
                    break;

                GoodsIcon icon = GetGoodsIcon(null);
                icon.goodsData = saleList[idx];
                icon.SetPartent(table.transform);
                icon.OnMouseButtonUp = (GameObject obj) =>
                {
                    GoodsIcon clickIcon = obj.GetComponent<GoodsIcon>();
                    ProcessClickSellGoods(clickIcon.goodsData);
                };
                icon.LongPressDefaultIsRunClickAction = false;
                // The long-press handler is created once, stored in etx and shared by every sale
                // icon. It reads the goods from the icon it is given, so one delegate serves all
                // of them.
                if (etx == null)
                {
                    etx = (GameObject obj) =>
                    {
                        GoodsIcon pressIcon = obj.GetComponent<GoodsIcon>();
                        TMTools.ShowTip(pressIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, pressIcon.goodsData, true, (RoleEquipData)null, true, true);
                    };
                }
                icon.OnLongPress = etx;
            }
            table.Reposition();
        }
        SetPageInfo(count);
        m_ContentGrid.Reposition();
        m_ContentScrollView.ResetPosition();
    }

    bool CheckCanSell()
    {
        if (Send_Goods_Elapse > 0f)
        {
            // The remaining cooldown is in seconds. For example, 130 s gives the "2 minutes"
            // message, while 45.2 s gives 0 minutes, so the seconds message shows Ceil(45.2) = 46.
            int minutes = (int)Send_Goods_Elapse / 60;
            if (minutes > 0)
                Super.HintMainText(string.Format(Localization.Get("STR_FENZHONGHOUCAINENGZAI5542"), minutes), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            else
                Super.HintMainText(string.Format(Localization.Get("STR_MIAOHOUCAINENGZAICI5543"), Mathf.Ceil(Send_Goods_Elapse)), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return false;
        }
        return true;
    }

    void ProcessClickSellGoods(GoodsData goodsData)
    {
        // The cooldown restarts before the null check, so even a null click restarts it.
        Send_Goods_Elapse = SEND_GOODS;
        if (goodsData == null)
            return;

        CloseOtherPanel();
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        // The quality colour wrapped in spaces is passed in as the default colour, and "sell" is
        // appended to the link header; the price SaleYuanBao goes into the message template. The
        // message is trimmed and sent through the filter right away.
        string goodsText = GetTextColoeByGoodsIDHTML(goodsData, " " + GoodsManager.GetGoodsQualityColor(goodVO.GoodsQuality) + " ", "sell");
        string message = string.Format(Sell_Tamplate_Str, goodsText, goodsData.SaleYuanBao);
        ChatTextItem chatTextItem = null;
        SendFilterMessage(ChatType.TextOrSymbol, Global.StringTrim(message), ref chatTextItem, true, string.Empty, true);
    }

    /// <summary>
    /// 生成物品链接文本
    /// </summary>
    public static string GetTextColoeByGoodsIDHTML(GoodsData goodsData, string defaultColor = null, string type = null)
    {
        if (goodsData == null)
            return string.Empty;

        // Without a default colour, categories 0 to 31 pick a colour from quality 0 to 5, and a
        // quality outside that range gives "{}". Other categories use the config GoodsColor. A
        // missing config entry keeps "{FFFFFF}".
        string color = "{FFFFFF}";
        if (defaultColor == null)
        {
            int category = GoodVOLogic.GetGoodsCatetoriy(goodsData.GoodsID);
            if ((category >= 0 && category <= 31) || category == 10 || category == 9)
            {
                string qualityColor = string.Empty;
                GoodVO goodVO = ConfigGoods.GetGoodsXmlNodeByID(goodsData.GoodsID);
                if (goodVO != null)
                {
                    if (goodVO.GoodsQuality == 0)
                        qualityColor = "d2daf1";
                    else if (goodVO.GoodsQuality == 1)
                        qualityColor = "88f2a6";
                    else if (goodVO.GoodsQuality == 2)
                        qualityColor = "89c1f5";
                    else if (goodVO.GoodsQuality == 3)
                        qualityColor = "c982f8";
                    else if (goodVO.GoodsQuality == 4)
                        qualityColor = "ffc259";
                    else if (goodVO.GoodsQuality == 5)
                        qualityColor = "ff77ac";
                }
                color = "{" + qualityColor + "}";
            }
            else
            {
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                if (goodVO != null)
                    color = "{" + goodVO.GoodsColor + "}";
            }
        }
        else
        {
            color = defaultColor;
        }

        string goodsName = string.Empty + GoodVOLogic.GetGoodsNameByID(goodsData.GoodsID, false);
        // The name is wrapped as colour, then [name], then "{-}". The link header uses full-width
        // braces and is closed by "｛-｝".
        string nameText = string.Format("{0}[{1}]{2}", color, goodsName, "{-}");
        int roleID = Global.Data.roleData.RoleID;
        string result = string.Empty;
        // Items not in use get "｛GoodsID_Id_RoleID｝" with an optional "_type". For example,
        // GoodsID 1001, Id 55, role 7 and type "sell" give "｛1001_55_7_sell｝".
        if (goodsData.Using == 0)
        {
            if (type == null)
                result = "｛" + goodsData.GoodsID + "_" + goodsData.Id + "_" + roleID + "｝" + nameText + "｛-｝";
            else
                result = "｛" + goodsData.GoodsID + "_" + goodsData.Id + "_" + roleID + "_" + type + "｝" + nameText + "｛-｝";
        }
        else
        {
            // For an item in use, equipment details are added only when its equip slot is found in
            // RoleEquipPartDataDic; otherwise the plain three-part header is used.
            EquipGridIndex equipIndex = GoodsManager.GetEquipPositionMySelf(goodsData);
            RoleEquipData equipData = null;
            if (equipIndex != EquipGridIndex.NotEquipGridIndex && Global.Data.roleData.RoleEquipPartDataDic.TryGetValue((int)equipIndex, out equipData))
            {
                // The enchant string starts as "0", and each pair is added as "key,value|". For
                // example, one property 3 → 1.5 gives "03,1.5|".
                string enchantProps = "0";
                foreach (KeyValuePair<int, double> pair in equipData.enchant_props)
                {
                    enchantProps = enchantProps + pair.Key + "," + pair.Value + "|";
                }
                result = "｛" + goodsData.GoodsID + "_" + goodsData.Id + "_" + roleID + "_" + equipData.byForge_lv + "_" + equipData.byZhuling_lv + "_" + equipData.nCategory + "_" + enchantProps + "｝" + nameText + "｛-｝";
            }
            else
            {
                result = "｛" + goodsData.GoodsID + "_" + goodsData.Id + "_" + roleID + "｝" + nameText + "｛-｝";
            }
        }
        return result;
    }

    /// <summary>
    /// 求购物品
    /// </summary>
    void ShowAskList()
    {
        ReleaseGoodIcons();
        m_ContentGrid.Clear();
        m_PageTable.Clear();
        // Wanted goods come from ChatManager. A null list shows the empty text, and a non-null
        // empty list gives no pages.
        List<RequestBuyGood> requestList = ChatManager.GetInstance().requestGoodList;
        if (requestList == null)
        {
            m_nullText.gameObject.SetActive(true);
            m_nullText.text = Localization.Get("STR_ZANWUKEZHANSHIDE5544");
            return;
        }

        int count = requestList.Count / 14 + (requestList.Count % 14 == 0 ? 0 : 1);
        for (int i = 0; i < count; i++)
        {
            GameObject container = NGUITools.AddChild(m_ContentGrid.gameObject, m_GoodContainer.gameObject);
            container.SetActive(true);
            container.name = i.ToString();
            UITable table = container.transform.GetChild(0).GetComponent<UITable>();
            table.columns = 7;
            for (int k = 0; k < 14; k++)
            {
                int idx = i * 14 + k;
                if (idx >= requestList.Count)
                    break;

                GoodsIcon icon = GetGoodsIcon(null);
                // Each wanted entry gets a new GoodsData holding only the goods ID and nDBID as
                // Id; other fields keep their defaults for the icon.
                GoodsData goodsData = new GoodsData();
                goodsData.GoodsID = requestList[idx].nGoodID;
                goodsData.Id = requestList[idx].nDBID;
                icon.goodsData = goodsData;
                icon.SetPartent(table.transform);
                // Clicks are passed to ProcessClickAskGoods, and no long-press tip is set on these
                // icons.
                icon.OnMouseButtonUp = (GameObject obj) =>
                {
                    GoodsIcon clickIcon = obj.GetComponent<GoodsIcon>();
                    ProcessClickAskGoods(clickIcon.goodsData);
                };
            }
            table.Reposition();
        }
        SetPageInfo(count);
        m_ContentGrid.Reposition();
        m_ContentScrollView.ResetPosition();
    }
}
