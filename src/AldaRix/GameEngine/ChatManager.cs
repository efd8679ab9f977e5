/*
 * Keeps the client's chat state in one lazily created shared instance. That state covers
 * per-channel message lists, private conversations keyed by the other role's ID, a recent-contacts
 * list, a loudspeaker queue and the player's own sent-text history. Incoming messages enter
 * through AddMsg, which queues loudspeaker messages, may auto-play voice and routes private
 * messages through ProcessPrivateMsg and AddRecentChat. It then appends each message to its
 * channel list and to the comprehensive list, trimming the oldest entries. Getters hand the stored
 * lists to the UI, Clear resets this state together, and the sent-text history is saved to and
 * read from PlayerPrefs per role.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using UnityEngine;

namespace AldaRix.GameEngine
{
	/// <summary>
	/// ChatManager
	/// </summary>
	public class ChatManager
	{
		/// <summary>
		/// Cap on the recent-contacts list; once AddRecentChat pushes the list past this, it drops
		/// the oldest contact together with that contact's private conversation.
		/// </summary>
		public const int MAX_RECENT = 30;
		private static ChatManager m_instance = null;

	    /// <summary>
	    /// Number of names in ENUM_ChatChannel, set by the constructor; it is -1 before that and
	    /// bounds the loops in ClearRoleMsg and Clear.
	    /// </summary>
	    private int m_nChannelCount = -1;

	    /// <summary>
	    /// Loudspeaker messages in arrival order; AddMsg enqueues them and ShowLaBaMsg prompts the
	    /// main UI, while nothing here dequeues them and Clear empties the queue.
	    /// </summary>
	    public  Queue<ChatMsg> LaBaQueue = new Queue<ChatMsg>();

        /// <summary>
        /// Recent contacts ordered oldest first; AddRecentChat moves a contact to the end each time
        /// a new message arrives from them.
        /// </summary>
        private List<RoleData> m_lRecentList = new List<RoleData>();
	    /// <summary>
	    /// ID lookup for recent contacts, written by AddRecentChat; Clear empties it, but the
	    /// trimming in AddRecentChat and ClearRecentList touch only the list.
	    /// </summary>
	    private DictionaryView<int, RoleData> m_lRecentDict = new DictionaryView<int, RoleData>();

        /// <summary>
        /// Private conversations keyed by the other role's ID, holding both received and sent
        /// messages; ProcessPrivateMsg trims each list to MSGLIST_LENGTH.
        /// </summary>
        private DictionaryView<int, List<ChatMsg>> privateChatDict = new DictionaryView<int, List<ChatMsg>>();
	    /// <summary>
	    /// Names of private-chat partners, least recently active first; ProcessChatOrder moves a
	    /// name to the end and GetPrivateChatOrder reports its position.
	    /// </summary>
	    private List<string> friendChatOrder = new List<string>();
	    private int _CurPrivateChatRoleID = -1;
	    /// <summary>
	    /// IDs of conversations that received a private message while ChatUILogic.Instance was
	    /// null.
	    /// </summary>
	    public HashSet<int> unReadList = new HashSet<int>();

	    /// <summary>
	    /// Set by GetOfflineMsg so the offline-message request goes out once per manager; Clear
	    /// does not reset it.
	    /// </summary>
	    private bool isGetOffLineMsg;
	    public List<RequestBuyGood> requestGoodList;

	    public bool isAutoPlayAudio;
	    /// <summary>
	    /// Maximum size of TalkRecord, read from config by the first constructor only; with 0 or
	    /// less, AddChatRecord never evicts and LoadChatRecord reads nothing.
	    /// </summary>
	    public static int TalkNumbers = -1;
	    /// <summary>
	    /// The player's own sent texts, oldest first; AddChatRecord keeps them free of duplicates.
	    /// </summary>
	    public List<string> TalkRecord;


	    /// <summary>
	    /// Read from config on every access and floored at 20: a configured 10 gives 20, a
	    /// configured 50 gives 50.
	    /// </summary>
	    public static int MSGLIST_LENGTH
	    {
	        get
	        {
	            int length = ConfigSystemParam.GetSystemParamIntNumByName("MSGLIST_LENGTH");
	            return Mathf.Max(length, 20); 
	        }
	    }

	    public int CurPrivateChatRoleID
	    {
	        get { return _CurPrivateChatRoleID; }
	        set { _CurPrivateChatRoleID = value; }
	    }

	    /// <summary>
	    /// Found by a linear scan of the recent list for the current ID; empty when that role is
	    /// not among the recent contacts.
	    /// </summary>
	    public string CurPrivateChatName
	    {
	        get
	        {
                if (RecentList != null)
                {
                    for (int i = 0; i < RecentList.Count; i++)
                    {
                        if (RecentList[i].RoleID == _CurPrivateChatRoleID)
                        {
                            return RecentList[i].RoleName;
                        }
                    }
                }
	            return string.Empty;
	        }
	    }

	    /// <summary>
	    /// Message lists keyed by the int value of ENUM_ChatChannel; AddMsg also appends every
	    /// accepted message to the Chat_comprehensive entry.
	    /// </summary>
	    DictionaryView<int, List<ChatMsg>> m_lChatMsgList = new DictionaryView<int, List<ChatMsg>>();

        public int MinLevelForSendPrivateMessage
        {
            get { return ConfigSystemParam.GetSystemParamIntNumByName("MinLevelForSendPrivateMessage"); }
        }

	    /// <summary>
	    /// Prompts the main UI only when something is queued and that UI is open; otherwise the
	    /// messages wait in LaBaQueue.
	    /// </summary>
	    public void ShowLaBaMsg()
        {
            if (LaBaQueue.Count > 0)
            {
                MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
                if (main != null && main.isOpen())
                {
                    main.ShowLabaTalk();
                }
            }
        }

        /// <summary>
        /// Private, so GetInstance is the only way to create the manager.
        /// </summary>
        private ChatManager()
		{
            isGetOffLineMsg = false;
			m_nChannelCount = Enum.GetNames(typeof(ENUM_ChatChannel)).Length;
			// Creates lists for keys 0 through the name count inclusive, one more than the enum
			// has names; for example, 7 names give keys 0 to 7.
			for (int i = 0; i <= m_nChannelCount; ++i)
			{
				m_lChatMsgList.Add(i, new List<ChatMsg>());
			}
		    // TalkNumbers is static, so only the first instance reads it from config.
		    if (TalkNumbers == -1)
		    {
		        TalkNumbers = ConfigSystemParam.GetSystemParamIntNumByName("TalkNumbers");
		    }
		    TalkRecord = new List<string>();
		}

	    /// <summary>
	    /// Removes the stored messages spoken by the given role. Channel keys run from 1 up to, but
	    /// not including, the channel count, so key 0 and the extra last key are left alone. Each
	    /// list is walked backwards so RemoveAt never shifts an item that is still to be visited.
	    /// </summary>
	    public void ClearRoleMsg(ClearChatTalk clearTalk)
	    {
	        for (int i = 1; i < m_nChannelCount; ++i)
	        {
	            List<ChatMsg> msgList = m_lChatMsgList[i];
	            for (int j = msgList.Count - 1; j >= 0; j--)
	            {
	                if (msgList[j].ID == clearTalk.nRoleId)
	                {
	                    msgList.RemoveAt(j);
	                }
	            }
                m_lChatMsgList[i] = msgList;
	        }

            // In the private conversation with that role, only the role's own messages are
            // removed; messages the local player sent to them stay.
            int roleID = clearTalk.nRoleId;
            if (privateChatDict.ContainsKey(roleID))
            {
                List<ChatMsg> msgList = privateChatDict[roleID];
                for (int i = msgList.Count - 1; i >= 0; i--)
                {
                    if (msgList[i].ID == clearTalk.nRoleId)
                    {
                        msgList.RemoveAt(i);
                    }
                }
                privateChatDict[roleID] = msgList;
            }

	    }
        
	    /// <summary>
	    /// Lists are emptied rather than replaced, so references already handed out stay valid but
	    /// empty. TalkRecord stays non-null, so a later LoadChatRecord returns without reading.
	    /// ChatUILogic's send timestamps are also zeroed.
	    /// </summary>
	    public void Clear()
	    {
	        for (int i = 0; i < m_nChannelCount; ++i)
	        {
	            m_lChatMsgList[i].Clear();     
	        }
          

	        m_lRecentList.Clear();
	        m_lRecentDict.Clear();

	        privateChatDict.Clear();
	        friendChatOrder.Clear();

	        unReadList.Clear();

	        LaBaQueue.Clear();

            TalkRecord.Clear();

	        CurPrivateChatRoleID = -1;
	        isAutoPlayAudio = false;

	        ChatUILogic.LastSendWorldMsgTicks = 0;
            ChatUILogic.LastSendLaBaTicks = 0;
	    }

	    /// <summary>
	    /// Returns the name's position in friendChatOrder, where a higher value means more recent
	    /// activity, or -1 if the name has not chatted; the tab argument is not used.
	    /// </summary>
	    public int GetPrivateChatOrder(ChatUILogic.ENUM_PrivateChatTab tab, string name)
	    {
	        var list = friendChatOrder;
	        return list.IndexOf(name);
	    }

	    /// <summary>
	    /// Linear scan of the global friend list by OtherRoleID; returns false when that list is
	    /// null.
	    /// </summary>
	    public static bool isFriend(int roleID)
	    {
            if (Global.Data.FriendDataList == null)
            {
                return false;
            }
            for (int i = 0; i < Global.Data.FriendDataList.Count; i++)
            {
                if (Global.Data.FriendDataList[i].OtherRoleID == roleID)
                {
                    return true;
                }
            }
            return false;
	    }

		/// <summary>
		/// GetInstance
		/// </summary>
		/// <returns></returns>
		public static ChatManager GetInstance()
		{
			// Creates the instance on the first call; nothing here resets m_instance, so later
			// calls return the same object.
			if (m_instance == null)
			{
				m_instance = new ChatManager();
			}
			return m_instance;
		}

	    /// <summary>
	    /// Maps each listed channel to a fixed int code, and GetChatChannelByInt reverses it; an
	    /// unlisted channel gives 0, which maps back to World.
	    /// </summary>
	    public int GetChatCorlorIntByChatChannel(ENUM_ChatChannel _ChatChannel)
	    {
	        switch (_ChatChannel)
	        {
                case ENUM_ChatChannel.System:
                    return 9;
                case ENUM_ChatChannel.Team:
                    return 3;
                case ENUM_ChatChannel.World:
                    return 0;
                case ENUM_ChatChannel.Faction:
                    return 12;
                case ENUM_ChatChannel.Chat_comprehensive:
                    return 1;
                case ENUM_ChatChannel.Private:
                    return 8;
                case ENUM_ChatChannel.Map:
                    return 6;
                default:
                    return 0;
	        }
	    }

        /// <summary>
        /// Unlisted codes fall back to Chat_comprehensive; for example, 5 returns
        /// Chat_comprehensive.
        /// </summary>
        public ENUM_ChatChannel GetChatChannelByInt(int _i)
        {
            switch (_i)
            {
                case 9:
                    return  ENUM_ChatChannel.System;
                case 3:
                    return ENUM_ChatChannel.Team;
                case 0:
                    return ENUM_ChatChannel.World;
                case 12:
                    return ENUM_ChatChannel.Faction;
                case 1:
                    return ENUM_ChatChannel.Chat_comprehensive;
                case 8:
                    return ENUM_ChatChannel.Private;
                case 6:
                    return ENUM_ChatChannel.Map;
                default:
                    return ENUM_ChatChannel.Chat_comprehensive;
            }
        }

        /// <summary>
        /// Markup prefix that GetNameStrByChatChannel puts before each channel label; Map and
        /// unlisted channels share the same prefix.
        /// </summary>
        public string GetCorlorStrByChatChannel(ENUM_ChatChannel _ChatChannel)
        {
            switch (_ChatChannel)
            {
                case ENUM_ChatChannel.System:
                    return "[9E2D1EFF]";
                case ENUM_ChatChannel.Team:
                    return "[3EB431FF]";
                case ENUM_ChatChannel.World:
                    return "[E0A11AFF]";
                case ENUM_ChatChannel.Faction:
                    return "[2085D2FF]";
                case ENUM_ChatChannel.Chat_comprehensive:
                    return "[FFF1D4FF]";
                case ENUM_ChatChannel.Private:
                    return "[9D55DDFF]";
                case ENUM_ChatChannel.Map:
                    return "[677880FF]";
                default:
                    return "[677880FF]";
            }
        }

        /// <summary>
        /// Every case, default included, returns the same value, so the result does not depend on
        /// the channel.
        /// </summary>
        public string GetHtmlCorlorStrByChatChannel(ENUM_ChatChannel _ChatChannel)
        {
            switch (_ChatChannel)
            {
                case ENUM_ChatChannel.System:
                    return "#FFFFFF";
                case ENUM_ChatChannel.Team:
                    return "#FFFFFF";
                case ENUM_ChatChannel.World:
                    return "#FFFFFF";
                case ENUM_ChatChannel.Faction:
                    return "#FFFFFF";
                case ENUM_ChatChannel.Chat_comprehensive:
                    return "#FFFFFF";
                case ENUM_ChatChannel.Private:
                    return "#FFFFFF";
                case ENUM_ChatChannel.Map:
                    return "#FFFFFF";
                default:
                    return "#FFFFFF";
            }
        }


        /// <summary>
        /// Joins the channel's colour prefix with its localized label through TMTools.GetString;
        /// unlisted channels give an empty string with no prefix.
        /// </summary>
        public string GetNameStrByChatChannel(ENUM_ChatChannel _ChatChannel)
        {
            switch (_ChatChannel)
            {
                case ENUM_ChatChannel.System:
                    return TMTools.GetString(GetCorlorStrByChatChannel(_ChatChannel), Localization.Get("STR_System"));
                case ENUM_ChatChannel.Team:
                    return TMTools.GetString(GetCorlorStrByChatChannel(_ChatChannel), Localization.Get("STR_TASKMINI_TEAMLABEL"));
                case ENUM_ChatChannel.World:
                    return TMTools.GetString(GetCorlorStrByChatChannel(_ChatChannel), Localization.Get("STR_SHIJIE1141"));
                case ENUM_ChatChannel.Faction:
                    return TMTools.GetString(GetCorlorStrByChatChannel(_ChatChannel), Localization.Get("STR_ZHANMENG172"));
                case ENUM_ChatChannel.Chat_comprehensive:
                    return TMTools.GetString(GetCorlorStrByChatChannel(_ChatChannel), Localization.Get("STR_ZONGHE1140"));
                case ENUM_ChatChannel.Private:
                    return TMTools.GetString(GetCorlorStrByChatChannel(_ChatChannel), Localization.Get("STR_SILIAO1143"));
                case ENUM_ChatChannel.Map:
                    return TMTools.GetString(GetCorlorStrByChatChannel(_ChatChannel), Localization.Get("STR_CHANGJING1142"));
                default:
                    return string.Empty;
            }
        }

	    /// <summary>
	    /// Files a private message under the other party's ID: the speaker's ID for incoming
	    /// messages, and ToRoleID for messages the local player sent. Only incoming messages
	    /// refresh the recent contacts, using a RoleData built from the sender fields the message
	    /// carries.
	    /// </summary>
	    private void ProcessPrivateMsg(ChatMsg msg)
	    {
	        int key = 0;
	        RoleData otherRole;
	        if (msg.ID != Global.Data.roleData.RoleID)
	        {
                key = msg.ID;
	            otherRole = new RoleData();
	            otherRole.ZoneID = msg.SpeakZoneID;
                otherRole.RoleID = msg.ID;
                otherRole.RoleSex = msg.roleSex;
                otherRole.RoleName = msg.sSpeakerName;
                otherRole.Occupation = msg.occupation;
                otherRole.CombatForce = msg.combatForce;
                otherRole.VIPLevel = msg.vipLevel;
                otherRole.openid = msg.openid;
                otherRole.headIconURL = msg.headIconURL;
	            AddRecentChat(otherRole);
	        }
	        else
	        {
	            key = msg.ToRoleID;
	        }
	        // A new list is stored only by the assignment below, so the first message with a role
	        // depends on that line.
	        List<ChatMsg> list = null;
	        if (!privateChatDict.TryGetValue(key, out list))
	        {
	            list = new List<ChatMsg>();
	            
	        }
	        list.Add(msg);
            // Removes a single oldest message whenever this add pushes the count past
            // MSGLIST_LENGTH.
            if (list.Count > MSGLIST_LENGTH)
	        {
	            list.RemoveAt(0);
	        }
	        privateChatDict[key] = list;

            // Marks the conversation unread only when ChatUILogic.Instance is null; in this class
            // only Clear removes IDs from unReadList.
            if (ChatUILogic.Instance == null)
            {
                unReadList.Add(key);
            }
	    }

        /// <summary>
        /// A repeated text is moved to the end instead of being stored twice. A new text first
        /// evicts the oldest entries until there is room: with TalkNumbers 5 and five stored, one
        /// is dropped, and adding the new text makes five again.
        /// </summary>
        public void AddChatRecord(string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }
            int idx = TalkRecord.IndexOf(msg);
            if (idx != -1)
            {
                TalkRecord.RemoveAt(idx);
            }
            else
            {
                while (TalkRecord.Count >= TalkNumbers && TalkNumbers > 0)
                {
                    TalkRecord.RemoveAt(0);
                }
            }
            TalkRecord.Add(msg);
        }

        /// <summary>
        /// Writes entry i under a key built from i and the role ID, which keeps each role's history
        /// apart.
        /// </summary>
        public void SaveChatRecord()
        {
            if (TalkRecord != null)
            {
                string[] list = TalkRecord.ToArray();
                for (int i = 0; i < list.Length; i++ )
                {
                    PlayerPrefs.SetString(string.Format("{0}_{1}chatRecord", i, Global.Data.RoleID), list[i]);
                }
            }
           
        }

        /// <summary>
        /// Reads only when TalkRecord is null, which the constructor and Clear never leave it. Keys
        /// 0 to TalkNumbers - 1 are read in order: a missing key is skipped and an empty value
        /// stops the loop.
        /// </summary>
        public void LoadChatRecord()
        {
            if (TalkRecord != null)
            {
                return;
            }
            TalkRecord = new List<string>();
            for (int i = 0; i < TalkNumbers; i++)
            {
                string key = string.Format("{0}_{1}chatRecord", i, Global.Data.RoleID);
                if (PlayerPrefs.HasKey(key))
                {
                    string str = PlayerPrefs.GetString(key, string.Empty);
                    if (string.IsNullOrEmpty(str))
                    {
                        break;
                    }
                    TalkRecord.Add(str);
                }
            }
        }

	    /// <summary>
	    /// Reports whether roleID is in the global friend list, and moves playerName to the end of
	    /// friendChatOrder whether or not that role is a friend. The order is kept by name, so two
	    /// roles with the same name share one slot.
	    /// </summary>
	    private bool ProcessChatOrder(int roleID, string playerName)
	    {
	        bool isFriendMsg = false;
            
	        int i;
            if (Global.Data.FriendDataList != null)
            {
                for (i = 0; i < Global.Data.FriendDataList.Count; i++)
                {
                    if (Global.Data.FriendDataList[i].OtherRoleID == roleID)
                    {
                        isFriendMsg = true;
                        break;
                    }
                }
            }

            List<string> friendList = friendChatOrder;

            if (friendList.Contains(playerName))
            {
                friendList.Remove(playerName);
            }
            friendList.Add(playerName);
            
	        return isFriendMsg;
	    } 

		/// <summary>
		/// Moves the role to the newest end of the recent list, replacing any older RoleData with
		/// the same ID, and returns the friend flag from ProcessChatOrder.
		/// </summary>
		public bool AddRecentChat(RoleData otherRole)
		{
		    bool existsFriend = ProcessChatOrder(otherRole.RoleID, otherRole.RoleName);
			int index = -1;
			for (int i = 0; i < m_lRecentList.Count; ++i)
			{
				if (m_lRecentList[i].RoleID == otherRole.RoleID)
				{
					index = i;
					break;
				}
			}

			if (index != -1)
			{
                m_lRecentList.RemoveAt(index);
			}

			m_lRecentList.Add(otherRole);
		    m_lRecentDict[otherRole.RoleID] = otherRole;

			// With 30 contacts, a 31st distinct role raises the count to 31, so the contact at
			// index 0 and its private conversation are dropped; its m_lRecentDict entry stays.
			if (m_lRecentList.Count > MAX_RECENT)
			{
                RoleData removeRole = m_lRecentList[0];
				privateChatDict.Remove(removeRole.RoleID);
				m_lRecentList.RemoveAt(0);
			}
            return existsFriend;
		}


		/// <summary>
		/// The first recent contact with a matching name wins; when none matches, the local
		/// player's own zone is returned.
		/// </summary>
		public int GetPrivateRoleZoneID(string roleName)
		{
			for (int i = 0; i < m_lRecentList.Count; ++i)
			{
				if (m_lRecentList[i].RoleName == roleName)
				{
					return m_lRecentList[i].ZoneID;
				}
			}
			return Global.Data.roleData.ZoneID;
		}

		/// <summary>
		/// Returns -1 when no recent contact has that name.
		/// </summary>
		public int GetPrivateRoleID(string roleName)
		{
			for (int i = 0; i < m_lRecentList.Count; ++i)
			{
				if (m_lRecentList[i].RoleName == roleName)
				{
					return m_lRecentList[i].RoleID;
				}
			}
			return -1;
		}

		/// <summary>
		/// AddMsg
		/// </summary>
		/// <param name="msg"></param>
		public void AddMsg(ChatMsg msg)
		{
			// A message whose channel has no list is dropped before any other processing.
			if (!m_lChatMsgList.ContainsKey((int)msg.eChatType))
			{
				return;
			}

		   
		
		    //--喇叭消息
            if (msg.msgState == ChatMsgState.CHAT_MSG_STATE_VOICECHAT)
            {
                LaBaQueue.Enqueue(msg);
                ShowLaBaMsg();
            }

		    // Auto-plays only team and faction voice messages, and only while the chat window is
		    // not up; each played message is marked, and a null VoiceUrl skips playback.
		    if (msg.bIsVoice && isAutoPlayAudio  && ChatUILogic.Instance == null)
		    {
                if (msg.eChatType == ENUM_ChatChannel.Faction || msg.eChatType == ENUM_ChatChannel.Team)
                {
                    string path = msg.VoiceUrl;
                    if (path != null)
                    {
                        msg.isPlayed = true;
                        ChatUILogic.PlayVoice(path, null);
                    }
                }
		        
		    }
            // Private messages go to their conversation as well as to the channel and
            // comprehensive lists.
            if (msg.eChatType == ENUM_ChatChannel.Private)
            {
                ProcessPrivateMsg(msg);
            }
            m_lChatMsgList[(int)msg.eChatType].Add(msg);
            m_lChatMsgList[(int)ENUM_ChatChannel.Chat_comprehensive].Add(msg);
            // Each list loses its own oldest message when it passes the cap, so the comprehensive
            // list holds the newest messages across the channels.
            if (m_lChatMsgList[(int)msg.eChatType].Count > MSGLIST_LENGTH)
            {
                m_lChatMsgList[(int)msg.eChatType].RemoveAt(0);
            }

            if (m_lChatMsgList[(int)ENUM_ChatChannel.Chat_comprehensive].Count > MSGLIST_LENGTH)
            {
                m_lChatMsgList[(int)ENUM_ChatChannel.Chat_comprehensive].RemoveAt(0);
            }
		}

        /// <summary>
        /// Scans the comprehensive list from newest to oldest and returns the speaker's latest
        /// message, or null if there is none.
        /// </summary>
        public ChatMsg GetChatMsg(int speakerID)
                {
                    List<ChatMsg> msgList = m_lChatMsgList[(int)ENUM_ChatChannel.Chat_comprehensive];

                    if (msgList != null)
                    {
                        for (int i = msgList.Count - 1; i >= 0; i--)
                        {
                            if (msgList[i].ID == speakerID)
                                return msgList[i];
                        }
                    }

                    return null;
                }

        /// <summary>
        /// Returns the stored list itself, so any change a caller makes alters the manager's state.
        /// </summary>
        public List<ChatMsg> GetComprehensiveMsg()
                {
                    return m_lChatMsgList[(int)ENUM_ChatChannel.Chat_comprehensive];

                }

	    /// <summary>
	    /// Ticks is the corrected local time at conversion, not the message's sTime; Status is
	    /// fixed at 0, and voice messages are typed VOICE.
	    /// </summary>
	    public static ChatTextItem ChatMsg2ChatTextItem(ChatMsg msg)
	    {
	        long correcttime = Global.GetCorrectLocalTime();

            ChatTextItem item = new ChatTextItem
            {
                FromRoleID = msg.ID,
                FromRoleName = msg.sSpeakerName,
                Status = 0,
                ToRoleName = msg.ToRoleName,
                TextMsg = msg.Content,
                Ticks = correcttime,
                ChatIndex = msg.eChatType,
                ChatType = msg.bIsVoice ? ChatType.VOICE : ChatType.TEXT
            };
	        return item;
	    } 

	    /// <summary>
		/// GetList
		/// </summary>
		/// <param name="_type"></param>
		/// <returns></returns>
		public List<ChatMsg> GetList(ENUM_ChatChannel _type)
		{
			// Returns null for a channel without a list, and otherwise the live stored list.
			if (!m_lChatMsgList.ContainsKey((int)_type))
			{
				return null;
			}
			return m_lChatMsgList[(int)_type];
		}

		/// <summary>
		/// Gives a fresh empty list when no conversation exists; that list is not stored, so adding
		/// to it does not create a conversation.
		/// </summary>
		public List<ChatMsg> GetPrivateList(int roleID)
		{
            List<ChatMsg> list = null;
            privateChatDict.TryGetValue(roleID, out list);
            return list != null ? list : new List<ChatMsg>();
		}

	    /// <summary>
	    /// Same lookup for CurPrivateChatRoleID, which Clear sets back to -1.
	    /// </summary>
	    public List<ChatMsg> GetCurPrivateList()
	    {
	        List<ChatMsg> list = null;
            privateChatDict.TryGetValue(CurPrivateChatRoleID, out list);
            return list != null ? list : new List<ChatMsg>();
	    }

		/// <summary>
		/// GetNewMsg
		/// </summary>
		/// <param name="_type"></param>
		/// <returns></returns>
		public ChatMsg GetNewMsg(ENUM_ChatChannel _type)
		{
			// Expects at least one message, because the index is GetMsgCount - 1 and an empty list
			// gives -1.
			if (!m_lChatMsgList.ContainsKey((int)_type))
			{
				return null;
			}
			return m_lChatMsgList[(int)_type][GetMsgCount(_type) - 1];
		}

		/// <summary>
		/// GetMsgCount
		/// </summary>
		/// <param name="_type"></param>
		/// <returns></returns>
		public int GetMsgCount(ENUM_ChatChannel _type)
		{
			// Returning -1 tells a channel without a list apart from an empty one.
			if (!m_lChatMsgList.ContainsKey((int)_type))
			{
				return -1;
			}
			return m_lChatMsgList[(int)_type].Count;
		}

		/// <summary>
		/// Clears only the ordered list; m_lRecentDict, friendChatOrder and the private
		/// conversations are kept.
		/// </summary>
		public void ClearRecentList()
		{
			if (m_lRecentList != null)
			{
				m_lRecentList.Clear();
			}
		}

        /// <summary>
        /// Scans oldest first, so the name comes from the earliest retained message with that ID;
        /// returns empty if there is none.
        /// </summary>
        public string GetChatPlayerName(int id)
        {
            List<ChatMsg> msgList = m_lChatMsgList[(int)ENUM_ChatChannel.Chat_comprehensive];
            for (int i = 0; i < msgList.Count; i++)
            {
                if (msgList[i].ID == id)
                {
                    return msgList[i].sSpeakerName;
                }
            }
            return string.Empty;
        }

		public List<RoleData> RecentList
		{
			get { return m_lRecentList; }
		}

		/// <summary>
		/// Sends the local role ID, formatted by TMTools.GetStringWithSplitStr, as a packet with
		/// command 1503. The flag is set before sending, so later calls send nothing.
		/// </summary>
		public void GetOfflineMsg()
		{
            if (isGetOffLineMsg)
                return;

            isGetOffLineMsg = true;
			string sDataToSend = string.Empty;
			sDataToSend = TMTools.GetStringWithSplitStr(":", new object[]
			{
				Global.Data.RoleID
			});
            GameInstance.Game.GameClient.SendData(TCPOutPacket.MakeTCPOutPacket(GameInstance.Game.GameClient.OutPacketPool, sDataToSend, 1503));
		}
	}

    public class RecentPlayer
    {
        public int nId;
        public string sName;
        
        public RecentPlayer()
        {
        }
    }
	/// <summary>
	/// ChatMsg
	/// </summary>
	public class ChatMsg
	{
		private string m_sContent;

        public string ToRoleName { get; set; }

        public int occupation { get; set; }

        public int roleSex { get; set; }

        public int SpeakZoneID { get; set; }
        public int ListenZoneID { get; set; }

        public int SpeakIdentity { get; set; }

        public int QQVip { get; set; }
 
        
        public string openid { get; set; }
        
        public string headIconURL { get; set; }


        public string strVoiceFileID { get; set; }

        public int combatForce;
        public int vipLevel;

        public ChatMsgState msgState;

	    /// <summary>
	    /// The speaker's role ID, fixed by the constructor and without a setter.
	    /// </summary>
	    public int ID
	    {
            get { return nSpeakerID; }
	    }

        private int nSpeakerID = -1;

		public int ToRoleID { get; set; }

		public bool bIsVoice = false;
		public int nVoiceName;
		public float fVoiceLength = 0f;
        public bool isPlayed = false;

		/// <summary>
		/// Holds the voice file ID for voice messages and null for text; AddMsg checks for null
		/// before playback.
		/// </summary>
		public string VoiceUrl
		{
			get
			{
				if (bIsVoice)
				{
					return strVoiceFileID;
				}
				return null;
			}
		}

		public ENUM_ChatChannel eChatType;

        public string sSpeakerName;
		public string sPositionName;
		public long sTime;
		public bool bIsSelf = false;
		public string Content
		{
			get
			{
				return m_sContent;
			}
			set
			{
				m_sContent = value;
			}
		}

		/// <summary>
		/// Sets the speaker ID and channel; the caller fills in the other fields.
		/// </summary>
		public ChatMsg(int id, ENUM_ChatChannel type)
		{
			nSpeakerID = id;
			eChatType = type;

		    
		}


		private string MakeChatTittle()
		{
			return m_sContent;
		}
	}
}
