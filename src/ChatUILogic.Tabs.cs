using System.Collections.Generic;
using AldaRix.GameEngine;
using UnityEngine;

public partial class ChatUILogic
{
    /// <summary>
    /// The message channel a chat tab shows; the private list shows the private channel.
    /// </summary>
    private ENUM_ChatChannel GetChatChannelByChatTab(ENUM_ChatUI chatTab)
    {
        switch (chatTab)
        {
            case ENUM_ChatUI.System:
                return ENUM_ChatChannel.System;
            case ENUM_ChatUI.Map:
                return ENUM_ChatChannel.Map;
            case ENUM_ChatUI.World:
                return ENUM_ChatChannel.World;
            case ENUM_ChatUI.Faction:
                return ENUM_ChatChannel.Faction;
            case ENUM_ChatUI.Team:
                return ENUM_ChatChannel.Team;
            case ENUM_ChatUI.Private:
            case ENUM_ChatUI.PrivateList:
                return ENUM_ChatChannel.Private;
            case ENUM_ChatUI.MaiWang:
                return ENUM_ChatChannel.MaiWang;
            case ENUM_ChatUI.QiangMai:
                return ENUM_ChatChannel.QiangMai;
            default:
                return ENUM_ChatChannel.Chat_comprehensive;
        }
    }

    /// <summary>
    /// Closes the side panel (faces, bag, trade, records, red packets) if it is open.
    /// </summary>
    private void CloseOtherPanel()
    {
        if (m_OtherPanel != null && m_OtherPanel.activeSelf)
        {
            m_Other_Button.MouseLeftButtonUp(m_Other_Button.gameObject);
        }
    }

    /// <summary>
    /// A message came on this channel: the tab showing it (the comprehensive tab shows every channel, the private
    /// tab the talk with its role) adds it at once, dropping the oldest past what the channel keeps, or while the list
    /// is locked counts it and shows the new message tip.
    /// </summary>
    public void GetNewMsg(ENUM_ChatChannel chatChannel)
    {
        ENUM_ChatChannel tabChannel = GetChatChannelByChatTab(CurChatUITab);
        if (!isOpen() || (chatChannel != tabChannel && CurChatUITab != ENUM_ChatUI.All))
        {
            return;
        }
        ChatMsg msg = ChatManager.GetInstance().GetNewMsg(tabChannel);
        if (msg == null || (CurChatUITab == ENUM_ChatUI.Private && (msg.bIsSelf ? msg.ToRoleID : msg.ID) != ChatManager.GetInstance().CurPrivateChatRoleID))
        {
            return;
        }
        if (isLock)
        {
            ChatInfoTotal++;
            if (m_NewMessageTip != null)
            {
                m_NewMessageTip.gameObject.SetActive(true);
            }
            return;
        }
        AddNewMsg(msg, chatChannel);
        // The tab shows no more than the channel keeps (ChatManager.MSGLIST_LENGTH): the oldest row goes.
        while (m_TextList.transform.childCount > ChatManager.MSGLIST_LENGTH)
        {
            NGUITools.Destroy(m_TextList.transform.GetChild(0).gameObject);
        }
        m_TextList.Reposition();
        StartRolling();
    }

    /// <summary>
    /// Dragging off the voice button while recording cancels the message.
    /// </summary>
    public void ProcessDragSpeekerButton(GameObject go, Vector2 delta)
    {
        OnDragBtn();
    }

    /// <summary>
    /// Holding the voice button records; letting go sends the message, or drops it when dragged off.
    /// </summary>
    public void ProcessPressSpeekerButton(GameObject go, bool state)
    {
        OnPressBtn(state, go);
    }
}
