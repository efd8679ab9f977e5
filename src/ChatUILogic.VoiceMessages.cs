/*
 * Handles the voice-message side of the chat window: turning chat records into HTML markup,
 * building voice bubbles in the message list, recording by press and release, playback, and the
 * level and cooldown checks before a world or loudspeaker send. A press starts a countdown and a
 * recording through OnPressBtn, OnDragBtn arms or disarms the send, and the release calls
 * StopRecord, which uploads or cancels. These calls share isSend, isStartTimer and
 * Speakeringtimer, so they must run in that order. PlayVoice and VolumeTagState share the static
 * curVolumeTagObj, so only one volume tag animates at a time.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using Server.Tools;
using System;
using System.Text;
using UnityEngine;

public partial class ChatUILogic : SelroRel
{
    /// <summary>
    /// Builds one HTML paragraph from a chat record: a channel prefix with icon and speaker, an
    /// optional voice icon, then the content, all in the channel's text colour. Channels not
    /// matched below keep an empty prefix and the default colour string.
    /// </summary>
    public static string FormatChatVoiceText(ChatMsg chatTextItem, bool showSymbol = true, string color = "896f46")
    {
        string content = chatTextItem.Content;
        string prefix = string.Empty;
        string speakerName = Global.ChangeChatboxRoleName(chatTextItem.sSpeakerName, chatTextItem.SpeakZoneID);
        string roleName = Global.ChangeChatboxRoleName(chatTextItem.ToRoleName, chatTextItem.ListenZoneID);
        string vipTag = string.Empty;
        // Math.Min keeps Substring in range for content shorter than five characters. For example,
        // "hi" gives head "hi", while "[VIP]hello" gives head "[VIP]", which is moved into vipTag
        // and leaves content "hello".
        string head = content.Substring(0, Math.Min(5, content.Length));
        if (head == "[VIP]")
        {
            vipTag = GetFormatedColorStr(head, U3DUtils.ConvertToNguiColor(0xFFFFA500u));
            content = content.Substring(5, content.Length - 5);
        }
        else
        {
            vipTag = string.Empty;
        }
        string textColor = "0xffffff";
        if (chatTextItem.eChatType == ENUM_ChatChannel.System)
        {
            textColor = TabListColor[5];
            prefix = StringUtil.substitute(Global.GetLang("<img src='Xi'><font color=#ffffff>&nbsp;</font>"), new object[] { "" });
        }
        else if (chatTextItem.eChatType == ENUM_ChatChannel.Bulletin)
        {
            textColor = TabListColor[0];
            prefix = Localization.Get("STR_GONGGAO5546");
        }
        else if (chatTextItem.eChatType == ENUM_ChatChannel.World)
        {
            textColor = TabListColor[1];
            prefix = string.Format("<img src='Shi'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>", vipTag, GetFormatedRolename(speakerName, chatTextItem.ID, "ffffff"));
        }
        else if (chatTextItem.eChatType == ENUM_ChatChannel.Faction)
        {
            textColor = TabListColor[2];
            prefix = StringUtil.substitute(Global.GetLang("<img src='Meng'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), new object[] { vipTag, GetFormatedRolename(speakerName, chatTextItem.ID, "ffffff") });
        }
        else if (chatTextItem.eChatType == ENUM_ChatChannel.Team)
        {
            textColor = TabListColor[3];
            prefix = StringUtil.substitute(Global.GetLang("<img src='Dui'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), new object[] { vipTag, GetFormatedRolename(speakerName, chatTextItem.ID, "ffffff") });
        }
        else if (chatTextItem.eChatType == ENUM_ChatChannel.Private)
        {
            textColor = TabListColor[4];
            // When the local role sent the private message, the prefix leads with the localized
            // self label and the target's name. Otherwise it leads with the speaker's name.
            if (chatTextItem.ID == Global.Data.roleData.RoleID)
            {
                prefix = StringUtil.substitute(Global.GetLang("<img src='Si'><font color=#ffffff>&nbsp;</font>{0}{1}{2}<font color=#ffffff>:&nbsp;</font>"), new object[] { GetFormatedRolename(Localization.Get("STR_NIDUI2072"), chatTextItem.ID, textColor), vipTag, GetFormatedColorStr(roleName + Localization.Get("STR_SHUO5548"), "f1cc72") });
            }
            else
            {
                prefix = StringUtil.substitute(Global.GetLang("<img src='Si'><font color=#ffffff>&nbsp;</font>{0}{1}{2}<font color=#ffffff>:&nbsp;</font>"), new object[] { GetFormatedRolename(speakerName, chatTextItem.ID, "f1cc72"), vipTag, GetFormatedColorStr(Localization.Get("STR_DUINISHUO5549"), textColor) });
            }
        }
        else if (chatTextItem.eChatType == ENUM_ChatChannel.Map)
        {
            textColor = TabListColor[6];
            prefix = StringUtil.substitute(Global.GetLang("<img src='Chang'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), new object[] { vipTag, GetFormatedRolename(speakerName, chatTextItem.ID, "ffffff") });
        }
        else if (chatTextItem.eChatType == ENUM_ChatChannel.MaiWang)
        {
            textColor = "6b70b7";
            prefix = StringUtil.substitute(Global.GetLang("<img src='MaiWang'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), new object[] { vipTag, GetFormatedRolename(speakerName, chatTextItem.ID, "ffffff") });
        }
        else if (chatTextItem.eChatType == ENUM_ChatChannel.QiangMai)
        {
            textColor = "b76bb6";
            prefix = StringUtil.substitute(Global.GetLang("<img src='QiangMai'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), new object[] { vipTag, GetFormatedRolename(speakerName, chatTextItem.ID, "ffffff") });
        }
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("<p align=left valign=MIDDLE>");
        stringBuilder.Append(GetFormatedColorStr(prefix, textColor));
        // The voice icon goes between the prefix and the text, so voice records show it just after
        // the speaker.
        if (chatTextItem.bIsVoice)
        {
            stringBuilder.Append("<img src='YuYin'>");
        }
        stringBuilder.Append(GetFormatedColorStr(content, textColor));
        stringBuilder.Append("</p>");
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Wraps the raw network fields in a ChatTextItem stamped with the corrected local time, raises
    /// unread and voice hints on the main UI for messages from other roles, and returns chatIndex
    /// as a channel.
    /// </summary>
    public static ENUM_ChatChannel ParseChatMessage(int fromRoleID, string fromRoleName, int status, string toRoleName, int chatIndex, string textMsg, int chatType, int occupation = -1, int roleSex = -1, string speakZoneID = null, string listenZoneID = null)
    {
        long correctLocalTime = TimeManager.GetCorrectLocalTime();
        ChatTextItem chatTextItem = new ChatTextItem
        {
            IsRead = 0,
            FromRoleID = fromRoleID,
            FromRoleName = fromRoleName,
            Status = status,
            ToRoleName = toRoleName,
            TextMsg = textMsg,
            Ticks = correctLocalTime,
            occupation = occupation,
            roleSex = roleSex,
            ChatIndex = (ENUM_ChatChannel)chatIndex,
            ChatType = (ChatType)chatType,
            SpeakZoneID = speakZoneID == null ? 0 : Global.SafeConvertToInt32(speakZoneID),
            ListenZoneID = listenZoneID == null ? 0 : Global.SafeConvertToInt32(listenZoneID),
        };

        // Identity 1 marks the leader of the current copy team. AddVoiceMsg shows its leader label
        // for that same value.
        if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.LeaderRoleID == fromRoleID)
        {
            chatTextItem.SpeakIdentity = 1;
        }
        else
        {
            chatTextItem.SpeakIdentity = 0;
        }

        // Messages from the local role never raise counters or hints. Both calls also require the
        // main UI to exist and be open.
        if (chatTextItem.FromRoleID != Global.Data.roleData.RoleID && GameUIFrameLogic.GetInstance().m_MainUILogic != null && GameUIFrameLogic.GetInstance().m_MainUILogic.isOpen())
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.SetChatNum(chatIndex);
        }
        if (chatTextItem.FromRoleID != Global.Data.roleData.RoleID)
        {
            MainUILogic mainLogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
            if (mainLogic != null && mainLogic.isOpen())
            {
                mainLogic.SetYuYinChatTiShi(chatIndex);
            }
        }
        return (ENUM_ChatChannel)chatIndex;
    }

    /// <summary>
    /// Leaves bRight true for any string it cannot parse, including missing or misordered
    /// full-width braces, fewer than three underscore parts, a tail under eight characters, an
    /// unknown goods DB ID, or a colour string under three characters. It sets bRight false only
    /// when a parsed goods item's HTML colour string, minus its last three characters, differs from
    /// strItem ignoring case.
    /// </summary>
    private static void CheckGoodItemString(string strItem, out bool bRight)
    {
        bRight = true;
        int openIndex = strItem.IndexOf('｛');
        int closeIndex = strItem.IndexOf('｝');
        if (openIndex < 0 || closeIndex < 0 || openIndex >= closeIndex)
        {
            return;
        }
        string inner = strItem.Substring(openIndex + 1, closeIndex - (openIndex + 1));
        string[] parts = inner.Split(new char[] { '_' });
        if (parts == null || parts.Length < 3)
        {
            return;
        }
        string first = parts[0];
        string dbIdText = parts[1];
        string third = parts[2];
        string linkKey = TMTools.GetString(new object[] { first, '_', dbIdText, '_', third });
        if (strItem.Length < closeIndex + 1 + (strItem.Length - (closeIndex + 1)))
        {
            return;
        }
        string tail = strItem.Substring(closeIndex + 1, strItem.Length - (closeIndex + 1));
        if (tail.Length < 7 || tail.Length < 8 + Math.Max(0, tail.Length - 11))
        {
            return;
        }
        GoodsData goodsDataByDbID = GoodsManager.GetGoodsDataByDbID(dbIdText.SafeConvertToInt64(), null);
        if (goodsDataByDbID == null)
        {
            return;
        }
        string textColoeByGoodsIDHTML = GetTextColoeByGoodsIDHTML(goodsDataByDbID, null, null);
        if (string.IsNullOrEmpty(textColoeByGoodsIDHTML) || textColoeByGoodsIDHTML.Length < 3)
        {
            return;
        }
        // The last three characters are dropped before the case-insensitive comparison.
        textColoeByGoodsIDHTML = textColoeByGoodsIDHTML.Substring(0, textColoeByGoodsIDHTML.Length - 3);
        if (!StringUtil.isEqualIgnoreCase(strItem, textColoeByGoodsIDHTML))
        {
            bRight = false;
        }
    }

    /// <summary>
    /// Turns an item token into an HTML anchor whose href and id are the underscore-joined fields
    /// inside the full-width braces, and whose label is the coloured text after them. Malformed
    /// input comes back unchanged.
    /// </summary>
    private static string GetFormatGoodsStr(string strItem)
    {
        int openIndex = strItem.IndexOf('｛');
        int closeIndex = strItem.IndexOf('｝');
        if (openIndex < 0 || closeIndex < 0 || openIndex >= closeIndex)
        {
            return strItem;
        }
        string inner = strItem.Substring(openIndex + 1, closeIndex - (openIndex + 1));
        string[] parts = inner.Split(new char[] { '_' });
        if (parts == null || parts.Length < 3)
        {
            return strItem;
        }
        string first = parts[0];
        string dbIdText = parts[1];
        string third = parts[2];
        string linkKey = string.Empty;
        // Three to five parts are joined back in full. More than six keeps only the first seven
        // parts.
        if (parts.Length == 5)
        {
            linkKey = TMTools.GetString(new object[] { first, '_', dbIdText, '_', third, '_', parts[3], '_', parts[4] });
        }
        else if (parts.Length > 6)
        {
            string part3 = parts[3];
            string part4 = parts[4];
            string part5 = parts[5];
            string part6 = parts[6];
            linkKey = TMTools.GetString(new object[] { first, '_', dbIdText, '_', third, '_', part3, '_', part4, '_', part5, '_', part6 });
        }
        else if (parts.Length == 3)
        {
            linkKey = TMTools.GetString(new object[] { first, '_', dbIdText, '_', third });
        }
        else if (parts.Length == 4)
        {
            linkKey = TMTools.GetString(new object[] { first, '_', dbIdText, '_', third, '_', parts[3] });
        }
        if (strItem.Length < closeIndex + 1 + (strItem.Length - (closeIndex + 1)))
        {
            return strItem;
        }
        string tail = strItem.Substring(closeIndex + 1, strItem.Length - (closeIndex + 1));
        // Taken together, these checks reject only tails shorter than eight characters, because
        // for lengths of eleven or more the second test reduces to length < length - 3.
        if (tail.Length < 7 || tail.Length < 8 + Math.Max(0, tail.Length - 11))
        {
            return strItem;
        }
        // The tail is read by position: characters 1 to 6 are the colour code, the text starts at
        // index 8, and the last three characters are dropped. For a 16-character tail the text is
        // characters 8 to 12. Tails of 8 to 10 characters give empty text.
        string colorCode = tail.Substring(1, 6);
        string coloredText = tail.Substring(8, Math.Max(0, tail.Length - 11));
        // The trailing no-break space keeps a gap after the link text in the HTML view.
        string coloredLabel = GetFormatedColorStr(coloredText + "\u00A0", colorCode);
        return string.Format("<a href='{0}' id='{1}'>{2}</a>", linkKey, linkKey, coloredLabel);
    }

    /// <summary>
    /// Instantiates one voice bubble under m_TextList from the self or other template, then fills
    /// in its play button, channel tag, duration, HTML text, VIP, name, location, head icon,
    /// identity label and collider. Nothing is added when the template or the list is missing.
    /// </summary>
    private void AddVoiceMsg(ENUM_ChatChannel eChannelType, bool bIsSelf, string name, string text, float fLength, int nId, int roleSex, int occupation, bool isPlayed, int speakIdentity, UIEventListener.VoidDelegate onUrlClick, Action<GameObject> onPlay, string locationName = "", ChatMsg chatMsg = null)
    {
        // Over-long text is cut to MaxMessageNum characters plus "...". With a limit of 20, a
        // 25-character text becomes 23 characters.
        if (text.Length > MaxMessageNum)
        {
            text = TMTools.StrCombine(text.Substring(0, MaxMessageNum), "...");
        }
        GameObject template = null;
        if (bIsSelf)
        {
            template = m_MineChatItem;
        }
        else
        {
            template = m_OtherChatItem;
        }
        if (template == null)
        {
            return;
        }
        if (m_TextList != null)
        {
            GameObject item = NGUITools.AddChild(m_TextList.gameObject, template);
            if (item == null)
            {
                return;
            }
            item.SetActive(true);
            if (chatMsg != null)
            {
                // The item is named after the speaker's role ID, so click handlers such as
                // Handle_OnClickLink can read the role back from go.name.
                item.name = chatMsg.ID.ToString();
            }
            GameObject vToggleStatus = GetGameObject(ChatUILogic.Audio_Button, item);
            if (vToggleStatus != null)
            {
                vToggleStatus.SetActive(true);
                if (isPlayed)
                {
                    // The red marker is the unplayed indicator. Already-played messages hide it,
                    // and a click hides it before playback starts.
                    vToggleStatus.transform.Find(Red).gameObject.SetActive(false);
                }
                GameObject volumeTagObj = GetGameObject("VolumeTag", item);
                // volumeTagObj is captured so the player can animate this bubble's tag through
                // PlayVoice and VolumeTagState.
                UIEventListener.Get(vToggleStatus).onClick = (GameObject ee) =>
                {
                    ee.transform.Find(Red).gameObject.SetActive(false);
                    if (onPlay != null)
                    {
                        onPlay(volumeTagObj);
                    }
                };
                // Auto-play runs only when the toggle is on, the message is unplayed, the Faction
                // or Team tab is current, and the sender is another role. It then marks chatMsg as
                // played so the same message is not auto-played again.
                if (m_AutoPlay.value && !isPlayed)
                {
                    if (CurChatUITab == ENUM_ChatUI.Faction || CurChatUITab == ENUM_ChatUI.Team)
                    {
                        if (chatMsg != null && chatMsg.ID != Global.Data.RoleID)
                        {
                            GetGameObject(ChatUILogic.Red, item).SetActive(false);
                            chatMsg.isPlayed = true;
                            if (onPlay != null)
                            {
                                onPlay(volumeTagObj);
                            }
                        }
                    }
                }
            }
            // The local role's own messages never show the unplayed marker, whatever isPlayed
            // says.
            if (nId == Global.Data.RoleID)
            {
                GetGameObject(Red, item).SetActive(false);
            }

            UILabel channelLabel = GetLabel(ChatUILogic.ChatType_Label, item);
            // The channel name is shown only on the World and System tabs, which mix several
            // channels.
            if (CurChatUITab == ENUM_ChatUI.World || CurChatUITab == ENUM_ChatUI.System)
            {
                if (channelLabel != null)
                {
                    channelLabel.gameObject.SetActive(true);
                    channelLabel.text = ChatManager.GetInstance().GetNameStrByChatChannel(eChannelType);
                }
            }
            else
            {
                channelLabel.gameObject.SetActive(false);
            }

            UILabel timeLabel = GetLabel(ChatUILogic.AudioTime_label, item);
            if (timeLabel != null)
            {
                // The cast truncates toward zero: 3.7 seconds shows "3", and anything under one
                // second shows nothing.
                int seconds = (int)fLength;
                timeLabel.text = ((seconds <= 0) ? string.Empty : seconds.ToString());
            }
            GameObject messagePanel = GetGameObject(ChatUILogic.MeassagePanel, item);
            if (messagePanel != null)
            {
                messagePanel.gameObject.SetActive(true);
                // The NGUI device is registered before every render, so the HTML engine has a
                // device before html is assigned.
                HTMLEngine.HtEngine.RegisterDevice(new HTMLEngine.NGUI.NGUIDevice());
                string htmlCorlorStrByChatChannel = ChatManager.GetInstance().GetHtmlCorlorStrByChatChannel(eChannelType);
                NGUIHTML htmlView = messagePanel.GetComponent<NGUIHTML>();
                htmlView.isVoice = true;
                htmlView.html = TMTools.GetString(new object[] { "<p align=", "left", " valign=bottom ><font color=", htmlCorlorStrByChatChannel, " >", text, "</font></p>" });
                // The HTML is laid out at once so ReSizeBackGround can measure it and fit the
                // bubble background in the same call.
                htmlView.RefreshImmediately();
                UISprite background = GetSprite(ChatUILogic.BG, item);
                if (background != null)
                {
                    ReSizeBackGround(htmlView, background, true);
                    background.ManualUpdate();
                }
            }
            if (chatMsg != null && chatMsg.vipLevel > 0)
            {
                UILabel vipLabel = GetLabel(ChatUILogic.VipLevel, item);
                vipLabel.text = string.Format("v{0}", chatMsg.vipLevel);
                vipLabel.gameObject.SetActive(true);
            }
            UILabel nameLabel = GetLabel(ChatUILogic.RoleName_Label, item);
            if (nameLabel != null)
            {
                // On a cross-server map, or when the speaker's zone is set and differs from the
                // local zone, the name gets a zone prefix. Zone 12 and name "Ann" give "s12.Ann".
                // On a cross-server map with no chatMsg the label keeps the template text.
                if (Global.isKuaFuMap(-1, true) || (chatMsg != null && chatMsg.SpeakZoneID != 0 && chatMsg.SpeakZoneID != Global.Data.roleData.ZoneID))
                {
                    if (chatMsg != null)
                        nameLabel.text = string.Format("s{0}.{1}", chatMsg.SpeakZoneID, name);
                }
                else
                {
                    nameLabel.text = name;
                }
            }

            UILabel lbLocation = GetLabel(ChatUILogic.RoleLocation_Label, item);
            if (null != lbLocation)
            {
                lbLocation.text = (!string.IsNullOrEmpty(locationName)) ? string.Format("({0})", locationName) : string.Empty;
            }

            // The table is repositioned after every child label and size is set, so its layout
            // uses the final contents.
            UITable table = GetTable(ChatUILogic.Table, item);
            if (table != null)
            {
                table.Reposition();
            }
            UISprite iconSprite = GetSprite(ChatUILogic.Icon, item);
            if (null != iconSprite)
            {
                GameObject mIconObj = iconSprite.gameObject;
                if (null != mIconObj)
                {
                    if (chatMsg != null)
                    {
                        SetHeadIconTex(iconSprite.gameObject, Global.CalcOriginalOccupationID(occupation), chatMsg.openid, chatMsg.headIconURL, 80, 80, 5, true, true, true);
                    }

                    UIEventListener.VoidDelegate tDelegateIconClick = (GameObject obj) =>
                    {
                        // Role IDs of zero or less are ignored, so the role menu never opens for
                        // them.
                        if (0 >= nId)
                        {
                            return;
                        }

                        nCurClickRoleID = nId;
                        nCurClickRoleName = name;
                        Vector3 tIconWorldPos = UICamera.mainCamera.WorldToScreenPoint(mIconObj.transform.position);
                        // The icon's screen height is scaled to a 750-unit reference. With a
                        // 1500-pixel screen, an icon at y 600 maps to 300, which is below 320, so
                        // the menu sits at y 90. Higher icons put it at y 200.
                        int iPosY = (int)(tIconWorldPos.y / Screen.height * 750);
                        if (iPosY < 320)
                        {
                            m_RoleInfoCaiDan.transform.localPosition = new Vector3(-449f, 90f, 0f);
                        }
                        else
                        {
                            m_RoleInfoCaiDan.transform.localPosition = new Vector3(-449f, 200f, 0f);
                        }
                        // Clicking one's own icon still records the clicked role and resets the
                        // scroll view, but it does not open the menu.
                        if (nId != Global.Data.RoleID)
                        {
                            m_RoleInfoCaiDan.SetActive(true);
                        }
                        m_scrollView.ResetPosition();
                    };
                    UIEventListener.Get(mIconObj).onClick = tDelegateIconClick;
                }

            }

            // Identity labels appear only on other roles' bubbles: 1, 2 and 3 pick localized
            // labels, and other values leave the template text.
            if (!bIsSelf)
            {
                UILabel teamIdentityLb = GetLabel(ChatUILogic.IdentityLabel, item);
                if (teamIdentityLb != null)
                {
                    if (speakIdentity == 1)
                    {
                        teamIdentityLb.text = Localization.Get("STR_DUICHANG5545");
                    }
                    else if (speakIdentity == 2)
                    {
                        teamIdentityLb.text = Localization.Get("STR_MENGZHU3233");
                    }
                    else if (speakIdentity == 3)
                    {
                        teamIdentityLb.text = Localization.Get("STR_FUMENGZHU3232");
                    }
                }
            }

            // The collider is fitted last, to the bounds of all widgets after layout and resizing,
            // so the clickable area matches the final bubble size.
            BoxCollider objBoxCollider = item.GetComponent<BoxCollider>();
            if (null != objBoxCollider)
            {
                Bounds objBounds = NGUIMath.CalculateRelativeWidgetBounds(item.transform);
                objBoxCollider.center = objBounds.center;
                objBoxCollider.size = objBounds.size;
            }
        }
    }

    void Handle_OnClickLink(GameObject go)
    {
        int nInputRoleID = 0;
        // Object names that are not numbers, and the local role's own ID, are ignored.
        if (false == int.TryParse(go.name, out nInputRoleID) || nInputRoleID == Global.Data.roleData.RoleID)
        {
            return;
        }

        Set_CurrentSelectId(nInputRoleID);
    }

    internal void Set_CurrentSelectId(int id)
    {
        m_nCurSelectRoleID = id;
    }

    public ENUM_ChatChannel GetCurENUM_ChatChannel()
    {
        return CurENUM_ChatChannel;
    }

    /// <summary>
    /// A press starts recording and a release stops it. State true means the button went down.
    /// </summary>
    void OnPressBtn(bool state, GameObject obj)
    {
        if (state)
        {
            SetMusicAndAudio();

            SetSpeakeringState(true);
            // Speakeringtimer counts down from MaxAudioLength, and StopRecord turns it back into
            // elapsed time.
            Speakeringtimer = ChatUILogic.MaxAudioLength;
            isStartTimer = true;

            if (mSpeakeringTweenWidth != null)
            {
                // The progress bar shrinks from 150 to 0 over the full maximum length, so it
                // empties exactly when the recording limit is reached.
                mSpeakeringTweenWidth.duration = ChatUILogic.MaxAudioLength;
                mSpeakeringTweenWidth.ignoreTimeScale = false;
                mSpeakeringTweenWidth.from = 150;
                mSpeakeringTweenWidth.to = 0;
                mSpeakeringTweenWidth.style = UITweener.Style.Once;
                mSpeakeringTweenWidth.ResetToBeginning();
                mSpeakeringTweenWidth.PlayForward();
            }

            MUVoice.ChangeMode =  MUVoiceManager.VoiceMsgMode;
            MUVoice.ChatChanel = (int)CurENUM_ChatChannel;

            bool isRecording = false;
            // isSend is armed only when recording really starts. If StartRecord fails, the release
            // finds isSend false and takes the cancel path.
            isRecording = MUVoice.StartRecord();
            if (!isRecording)
                return;
            isSend = true;
        }
        else
        {
            StopRecord(obj);
        }
    }
    /// <summary>
    /// Restores audio, removes the recording indicator and stops the countdown. It then either
    /// uploads, cancels as too short, or cancels as withdrawn. The state is reset at the end, so
    /// every press starts from the same values.
    /// </summary>
    void StopRecord(GameObject obj)
    {
        ResetMusicAndAudio();

        HideSpeakeringState();
        isStartTimer = false;
        if (isSend)
        {
            // At least 18 seconds left on the countdown means the recording was under
            // MaxAudioLength minus 18 seconds long.
            if (Speakeringtimer >= 18f)
            {
                //录音时间太短  则算录音失败  退出发言界面
                Super.HintMainText(Localization.Get("STR_LUYINSHIJIANBIXU3032"), 0, MainHintLogic.HintIconType.Goods);
                CancelRecord();
            }
            else
            {
                VoiceType chatType = VoiceType.Normal;
                // Releasing on the voice-input button uploads as VoiceInput instead of Normal, and
                // calls SwitchTextOrVoice(true) first.
                if (m_VoiceInput_Button != null && obj == m_VoiceInput_Button.gameObject)
                {
                    chatType = VoiceType.VoiceInput;
                    SwitchTextOrVoice(true);
                }
                // The duration sent is the elapsed time. An active loudspeaker object flags the
                // upload.
                MUVoice.StopAndUploadRecord(chatType, ChatUILogic.MaxAudioLength - Speakeringtimer, (mLoudSpeakObj.activeSelf));
            }
        }
        else
        {
            CancelRecord();
            // A null obj cancels without a hint, so a stop that does not come from a button
            // release stays silent.
            if (obj!=null)
                Super.HintMainText(Localization.Get("STR_QUXIAOYUYINXIAOXI5550"), 0, MainHintLogic.HintIconType.Goods);
        }
        isSend = false;
		// The mode is set back to Undefine only while in a voice room.
		if (MUVoice.IsInRoom)
            MUVoice.ChangeMode = gcloud_voice.GCloudVoiceMode.Undefine;
        Speakeringtimer = ChatUILogic.MaxAudioLength;
    }
    void CancelRecord()
    {
        MUVoice.IsRecording = false;
        MUVoice.CancelRecord();
    }

    /// <summary>
    /// Starts or stops the animation on the current volume tag. Stopping also drops the reference,
    /// so a later call does nothing until PlayVoice stores a new tag.
    /// </summary>
    public static void VolumeTagState(bool isPlay)
    {
        if (null != curVolumeTagObj)
        {
            VolumeTag vt = curVolumeTagObj.GetComponent<VolumeTag>();
            if (vt != null)
            {
                vt.SetPlay(isPlay);
            }
            if (!isPlay)
                curVolumeTagObj = null;
        }
    }

    /// <summary>
    /// Starts offline playback of one voice file. Only when the manager accepts the request is the
    /// previous tag stopped and this bubble's tag made current. An empty file ID shows a hint
    /// instead.
    /// </summary>
    public static void PlayVoice(string voiceFileId, GameObject volumeTagObj)
    {
        MUVoiceManager voiceManager = MUVoiceManager.GetInstance();
        voiceManager.ChangeMode = MUVoiceManager.VoiceMsgMode;
        if (!string.IsNullOrEmpty(voiceFileId))
        {
            if (voiceManager != null && voiceManager.PlayOffLineSound(voiceFileId))
            {
                MUDebug.LogError("ChatBoxVoiceItemEx——请求播放");
                // The old tag is stopped before curVolumeTagObj is replaced. Otherwise it would
                // keep animating with nothing left to stop it.
                VolumeTagState(false);
                curVolumeTagObj = volumeTagObj;
                SetMusicAndAudio();
            }
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_ZHAOBUDAOYUYINWEN5551"), 0, MainHintLogic.HintIconType.Goods);
        }
    }
    /// <summary>
    /// Works only while a recording countdown runs. Dragging vertically by Length or more from the
    /// press point disarms the send, and dragging back re-arms it, so the release decides between
    /// upload and cancel.
    /// </summary>
    void OnDragBtn()
    {
        if (!isStartTimer)
            return;
        if (Mathf.Abs(UICamera.currentTouch.totalDelta.y) >= Length)
        {
            isSend = false;
            SetSpeakeringState(false);
        }
        else
        {
            isSend = true;
            SetSpeakeringState(true);
        }
    }
    /// <summary>
    /// Creates the recording indicator once under m_SpeakeringOBJ, then switches between its
    /// speaking and not-speaking children. The cached sprite, tween and stars fields are looked up
    /// only while they are null.
    /// </summary>
    void SetSpeakeringState(bool isSpeakering)
    {
        if (m_SpeakeringOBJ == null || m_SpeakeringObj == null)
            return;
        if (m_SpeakeringOBJ.transform.childCount == 0 && tempSpeakeringOBJ == null)
        {
            tempSpeakeringOBJ = NGUITools.AddChild(m_SpeakeringOBJ, m_SpeakeringObj);
            if (tempSpeakeringOBJ.GetComponent<UIPanel>() != null)
            {
                // Depth 50 above the chat panel keeps the indicator drawn over the chat list.
                tempSpeakeringOBJ.GetComponent<UIPanel>().depth = m_Panel.panel.depth + 50;
            }
        }

        if (SpeakeringProgressBarbforeground == null)
        {
            SpeakeringProgressBarbforeground = GetSprite(ChatUILogic.Foreground, tempSpeakeringOBJ);
            if (SpeakeringProgressBarbforeground != null)
            {
                // The foreground starts at width 150, the value OnPressBtn's tween counts down
                // from.
                SpeakeringProgressBarbforeground.spriteName = "Luyinjindutiao";
                SpeakeringProgressBarbforeground.width = 150;
            }
        }
        if (SpeakeringProgressBarbforeground != null && mSpeakeringTweenWidth == null)
        {
            mSpeakeringTweenWidth = SpeakeringProgressBarbforeground.GetComponent<TweenWidth>();
        }
        GameObject mUnSpeakerObj = GetGameObject(ChatUILogic.UnSpeaker, tempSpeakeringOBJ);
        GameObject mSpeakeringObj = GetGameObject(ChatUILogic.Speakering, tempSpeakeringOBJ);
        if (isSpeakering)
        {
            if (mTMUIStars == null)
            {
                GameObject goStarsObj = GetGameObject(ChatUILogic.StarsObj, tempSpeakeringOBJ);
                if (goStarsObj != null)
                {
                    mTMUIStars = goStarsObj.GetComponent<TMUIStars>();
                }
                if (mTMUIStars != null)
                {
                    // The stars are set only on the first lookup, when the component is found.
                    mTMUIStars.Set(1);
                }
            }

            if (mSpeakeringObj != null && !mSpeakeringObj.activeSelf)
                mSpeakeringObj.SetActive(true);

            if (mUnSpeakerObj != null && mUnSpeakerObj.activeSelf)
                mUnSpeakerObj.SetActive(false);
        }
        else
        {
            if (mSpeakeringObj != null && mSpeakeringObj.activeSelf)
                mSpeakeringObj.SetActive(false);

            if (mUnSpeakerObj != null && !mUnSpeakerObj.activeSelf)
                mUnSpeakerObj.SetActive(true);
        }
    }
    /// <summary>
    /// Destroys every child of m_SpeakeringOBJ, including the instantiated indicator.
    /// </summary>
    void HideSpeakeringState()
    {
        if (m_SpeakeringOBJ == null)
            return;
        NGUITools.DestroyGameObjectChild(m_SpeakeringOBJ);
    }
    #region 静态
    //获取发广播的最低间隔时间 单位秒
    public static int GetMinIntervalSecsForSendAnnounce()
    {
        // Negative config values are read as no interval. Values are narrowed from long to int.
        long param = ConfigSystemParam.GetSystemParamIntByName("MinIntervalSecsForSendAnnounce");
        if (param < 0)
        {
            return 0;
        }
        return (int)param;
    }

    public static int GetMaiWangMinIntervalSecsForSend()
    {
        // Same rule as the announce interval: negative becomes 0.
        long param = ConfigSystemParam.GetSystemParamIntByName("MaiWangMessageCd");
        if (param < 0)
        {
            return 0;
        }
        return (int)param;
    }

    public static int GetQiangMaiMinIntervalSecsForSend()
    {
        // Same rule again for this channel's cooldown key.
        long param = ConfigSystemParam.GetSystemParamIntByName("QiangMaiMessageCd");
        if (param < 0)
        {
            return 0;
        }
        return (int)param;
    }

    //判断是否能发送世界消息
    public static bool CanISendWorldMessage(ENUM_ChatChannel sendChannel)
    {
        //这里只对发送世界消息有限制
        int level = Global.GetMinLevelForSendWorldMessage();
        // The level gate applies only to the World channel. On mobile, roles with GM authority are
        // exempt. On other platforms no exemption applies. A blocked send clears the open input
        // box.
        if (Application.isMobilePlatform)
        {
            if (Global.Data.roleData.Level < level && sendChannel == ENUM_ChatChannel.World && Global.Data.roleData.GMAuth == 0)
            {
                Super.HintMainText(StringUtil.substitute(Localization.Get("STR_DAOCAINENGFASONGSHI307"), Global.SetLevel(level, true, true)), 0, MainHintLogic.HintIconType.Goods);
                if (Instance != null && Instance.isOpen())
                {
                    Instance.m_Input.value = string.Empty;
                }
                return false;
            }
        }
        else if (Global.Data.roleData.Level < level && sendChannel == ENUM_ChatChannel.World)
        {
            Super.HintMainText(StringUtil.substitute(Localization.Get("STR_DAOCAINENGFASONGSHI307"), Global.SetLevel(level, true, true)), 0, MainHintLogic.HintIconType.Goods);
            if (Instance != null && Instance.isOpen())
            {
                Instance.m_Input.value = string.Empty;
            }
            return false;
        }

        //时间控制
        int curTicks = U3DUtils.GetTimer();
        int minInterval = 0;

        // An active loudspeaker selects the announce interval and its own last-send ticks, so the
        // two cooldowns are tracked apart.
        if (Instance != null && Instance.mLoudSpeakObj.activeSelf)
        {
            minInterval = GetMinIntervalSecsForSendAnnounce();
            int remainSecs = 0;
            // Zero ticks means nothing was sent yet, so there is no wait. Otherwise elapsed
            // milliseconds are divided down to whole seconds: with a 10-second interval and 4999
            // ms elapsed, 10 - 4 leaves 6 seconds.
            if (LastSendLaBaTicks != 0)
            {
                remainSecs = minInterval - (curTicks - LastSendLaBaTicks) / 1000;
            }

            //修改玩家发送需要的cd时间大于配置cd时间
            if (remainSecs > minInterval)
            {
                remainSecs = minInterval;
                LastSendLaBaTicks = curTicks;
            }

            // Any positive remainder blocks the send and shows the seconds left. The stored ticks
            // are written only by the cap above, never on success.
            if (remainSecs > 0)
            {
                Super.HintMainText(StringUtil.substitute(Localization.Get("STR_MIAOZHIHOUCAINENGFA5553"), remainSecs), 0, MainHintLogic.HintIconType.Goods);
                return false;
            }
        }
        else
        {
            // Same computation as the loudspeaker branch, using the world-message interval and
            // LastSendWorldMsgTicks.
            minInterval = Global.GetMinIntervalSecsForSendWorldMessage();
            int remainSecs = 0;
            if (LastSendWorldMsgTicks != 0)
            {
                remainSecs = minInterval - (curTicks - LastSendWorldMsgTicks) / 1000;
            }

            //修改玩家发送需要的cd时间大于配置cd时间
            if (remainSecs > minInterval)
            {
                remainSecs = minInterval;
                LastSendWorldMsgTicks = curTicks;
            }

            if (remainSecs > 0)
            {
                Super.HintMainText(StringUtil.substitute(Localization.Get("STR_MIAOZHIHOUCAINENGFA5554"), remainSecs), 0, MainHintLogic.HintIconType.Goods);
                return false;
            }
        }
        return true;
    }
    #endregion
}
