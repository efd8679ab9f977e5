/*
 * Builds and maintains the chat window's message list. AddNewMsg routes each message to a text or
 * voice item, and AddSpeechInfos clones a template, fills it and sizes its collider. Each item is
 * named after the speaker's role id so ClearRoleMsg can remove that role's lines. The lock button
 * and the scroll callbacks decide whether new lines auto-scroll, with StartRolling doing the
 * scroll. The static helpers turn raw chat text into HTML: pieces between separators are either
 * plain text or goods links. Also covers the emote picker, the ask-to-buy message and global mute.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Server.Tools;
using AldaRix.UIEngine;
using System.Collections;
using System.Security.Cryptography;
using AldaRix.GameFramework.Logic;
using RalroTia;

public partial class ChatUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: a role's lines to clear reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole payload is deserialized as a ClearChatTalk and handed straight to
        // ClearRoleMsg.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_CLEARCHAT, e => ClearRoleMsg(DataHelperEx.BytesToObject<Server.Data.ClearChatTalk>(e.bytesData, 0, e.bytesData.Length)));
    }

    /// <summary>
    /// //!< 处理点击替我求物品
    /// </summary>
    /// <param name="data"></param>
    private void ProcessClickAskGoods(Server.Data.GoodsData data)
    {
        if (!CheckCanSell())
        {
            return;
        }

        List<RequestBuyGood> reqList = AldaRix.GameEngine.ChatManager.GetInstance().requestGoodList;
        if(reqList == null)
        {
            return;
        }

        RequestBuyGood req = null;
        // Matches on both the database id and the goods id. The loop does not break, so if several
        // requests match, the last one is used.
        for (int i = 0; i < reqList.Count; i++)
        {
            if (reqList[i].nDBID == data.Id && reqList[i].nGoodID == data.GoodsID)
            {
                req = reqList[i];
            }
        }

        // Reset before the remaining-count test, so it restarts even when nothing is sent
        // afterward.
        Send_Goods_Elapse = SEND_GOODS;

        // Remaining count is nNumBuy minus nCurNumBuy. For example, 5 wanted and 3 bought leaves
        // 2; 0 or less sends nothing.
        if (req == null || req.nNumBuy - req.nCurNumBuy <= 0)
        {
            return;
        }

        // A fresh GoodsData carrying only the two ids is used to build both texts.
        Server.Data.GoodsData d = new Server.Data.GoodsData();
        d.GoodsID = req.nGoodID;
        d.Id = req.nDBID;
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(d.GoodsID);

        string str = GetTextColoeByGoodsIDHTML(d, "{9e2d1e}", "ask");

        // In the coloured text the goods title is swapped for Link_Str, and square brackets become
        // spaces.
        string result2 = str.Replace(vo.Title.Trim(), Link_Str);
        result2 = result2.Replace( '[',' ');
        result2 = result2.Replace(']',' ');

        str = GetTextColoeByGoodsIDHTML(d, null, null);

        // The plain goods text keeps only what follows the first full-width closing brace. Without
        // one, IndexOf gives -1 and Substring(0) keeps the whole string.
        int index = str.IndexOf("｝", 0);
        string goodStr = str.Substring(index + 1);

        string goodTmpStr = Good_Tmp_Str + goodStr;
        goodTmpStr = goodTmpStr.Replace('[', ' ');
        goodTmpStr = goodTmpStr.Replace(']', ' ');

        // AskToBuy_Tamplate_Str receives the goods text as {0}, the remaining count as {1} and the
        // link text as {2}.
        string result1 = string.Format(AskToBuy_Tamplate_Str, goodTmpStr, req.nNumBuy - req.nCurNumBuy, result2);

        AldaRix.GameEngine.Logic.ChatTextItem cTextItem = null;
        // The message is trimmed and goes through the normal filtered send path as a
        // text-or-symbol message.
        SendFilterMessage(global::AldaRix.GameEngine.Logic.ChatType.TextOrSymbol, AldaRix.GameEngine.Logic.Global.StringTrim(result1), ref cTextItem, true);
    }

    /// <summary>
    /// Fills the emote picker with pages of 42 emotes each, laid out 14 per row. Each emote gets an
    /// animated preview and a click handler that appends its name to the active input field.
    /// </summary>
    void ShowBiaoQingPanle()
    {
        m_ContentGrid.Clear();
        DictionaryView<int, ChatBiaoQingVO> biaoqingData = ConfigVO<ChatBiaoQingVO>.Instance.GetData();
        // Page count rounds up. For example, 100 emotes give 100/42 = 2 full pages plus a page for
        // the remaining 16, so 3 pages.
        int totalPageIndex = biaoqingData.Count / 42 + (biaoqingData.Count % 42 == 0 ? 0 : 1);

        for (int pageIndex = 0; pageIndex < totalPageIndex; pageIndex++)
        {
            GameObject go = NGUITools.AddChild(m_ContentGrid.gameObject, m_GoodContainer.gameObject);
            go.SetActive(true);
            go.name = pageIndex.ToString();
            UITable gridTable = go.transform.GetChild(0).GetComponent<UITable>();
            // 14 columns on a 42-item page make three rows.
            gridTable.columns = 14;
            for (int dataIndex = 0; dataIndex < 42; dataIndex++)
            {
                int globalDataIndex = pageIndex * 42 + dataIndex;
                if (globalDataIndex >= biaoqingData.Count)
                {
                    break;
                }

                // Emote config keys start at 1, so global index i reads key i+1. A missing key
                // ends that page's fill early.
                ChatBiaoQingVO biaoqingVo = ConfigVO<ChatBiaoQingVO>.Instance.GetData(globalDataIndex + 1);
                if (biaoqingVo == null)
                {
                    break;
                }
                GameObject m_ExpresOBj = NGUITools.AddChild(gridTable.gameObject, m_ExpressionItem);
                if (m_ExpresOBj != null)
                {
                    UISprite icon = m_ExpresOBj.GetComponent<UISprite>();
                    if (icon != null)
                    {
                        // The static icon is the prefix's "_0" frame; the player animates from the
                        // same prefix.
                        icon.spriteName = MineLin.GetString(biaoqingVo.IconQianZhui, "_0");
                    }

                    ExpressionPlayer component = m_ExpresOBj.GetComponent<ExpressionPlayer>();
                    if(component!=null)
                    {
                        // The player stays disabled while its fields are set and is enabled only
                        // once it is configured.
                        component.enabled = false;
                        component.framesPerSecond = biaoqingVo.ZhenLv;
                        component.namePrefix = biaoqingVo.IconQianZhui;
                        component.StayTime = biaoqingVo.CountTime;
                        // The click handler later parses this name back to an int to find the
                        // emote, so the name must stay the numeric ID.
                        m_ExpresOBj.name = biaoqingVo.ID.ToString();
                        UIEventListener.Get(m_ExpresOBj).onClick = delegate(GameObject obj)
                            {
                                if (m_Input != null)
                                {
                                    string biaoqingID = m_ExpresOBj.name;
                                    int key = int.Parse(biaoqingID);
                                    ChatBiaoQingVO vo = ConfigVO<ChatBiaoQingVO>.Instance.GetData(key);

                                    // Text goes to the loudspeaker input when that panel is
                                    // active, otherwise to the main input. Either way an emote
                                    // that would push the length past MaxMessageNum is ignored.
                                    // For example, 48 characters plus a 4-character name gives 52,
                                    // which is refused when the limit is below 52.
                                    if (mLoudSpeakObj.activeSelf)
                                    {
                                        if (m_TextInPut.value.Length + vo.Name.Length > MaxMessageNum)
                                        {
                                            return;
                                        }

                                        m_TextInPut.value += vo.Name;
                                    }
                                    else
                                    {
                                        if (m_Input.value.Length + vo.Name.Length > MaxMessageNum)
                                        {
                                            return;
                                        }

                                        m_Input.value += vo.Name;
                                    }
                                }

                                return;
                            };

                        component.enabled = true;
                        m_ExpresOBj.SetActive(true);
                    }
                }
            }

            // Each page's table is repositioned after its items exist; the outer grid and scroll
            // view are repositioned once after all pages.
            gridTable.Reposition();
        }

        ///更新具体翻页的数量
        SetPageInfo(totalPageIndex);

        m_ContentGrid.Reposition();
        m_ContentScrollView.ResetPosition();
    }

    /// <summary>
    /// ResetMusicAndAudio undoes SetMusicAndAudio by unmuting every source the AudioMixer muted.
    /// </summary>
    public static void ResetMusicAndAudio()
    {
        RalroTiaManager.Instance.AudioMixer.UnmuteAll();
    }

    public static void SetMusicAndAudio()
    {
        RalroTiaManager.Instance.AudioMixer.muteAll();
    }

	#region 锁定解锁
    /// <summary>
    /// Stores the lock state and shows the matching lock sprite.
    /// </summary>
    private void SetLockObj(bool isLock,bool isNeedRolling = false)
    {
        this.isLock = isLock;
        if(isLock)
        {
            m_Suo_Button.spriteName = "Lock";
        }
        else
        {
            m_Suo_Button.spriteName = "Lock-open";
        }
        // Only an unlock with isNeedRolling catches up. It flushes the held content, resets
        // ChatInfoTotal and hides the new-message tip.
        if(isNeedRolling && !isLock)
        {
            this.UnLockUpdateChatContext(null);
            this.ChatInfoTotal = 0;
            if(this.m_NewMessageTip!=null)
            {
                this.m_NewMessageTip.gameObject.SetActive(false);
            }
        }
    }
    private void OnClicktLockBtn(GameObject _obj)
    {
        // isLock is flipped here first, and SetLockObj then stores the same value and updates the
        // sprite.
        isLock = !isLock;
        SetLockObj(isLock, true);
    }

    private void OnScrollViewBarChange()
    {
        // Attaches the drag-finished handler to the spring panel while it is animating, and only
        // when no handler is set yet.
        if (null != m_Panel && null != mSpringPanel && mSpringPanel.enabled && null == mSpringPanel.onFinished)
        {
            mSpringPanel.onFinished = OnChatUIScrollViewDragFinished;
        }
    }
    void OnChatUIScrollViewDragFinished()
    {
        // Waits until the spring animation has stopped; the handler is called again when it
        // finishes.
        if (null != mSpringPanel && mSpringPanel.enabled)
        {
            return;
        }

        bool isOnTop = false;
        bool isOnBottom = false;
        if (null != m_Panel)
        {
			// With five lines or fewer and content that does not fill the view, the list counts as
			// being at the bottom.
			if (m_TextList.transform.childCount > 5 || m_Panel.IsFullToScroll())
			{
				m_Panel.IsOnTopOrBottom(ref isOnTop, ref isOnBottom);
			}
            else
            {
                isOnBottom = true;
            }
        }

        // Stays locked while the player has scrolled away from the bottom; reaching the bottom
        // unlocks and catches up.
        SetLockObj(!isOnBottom, true);

    }
    private void StartRolling()
    {
        if (null == m_Panel)
        {
            return;
        }

        // Scrolls only when the content is taller than the view. For example, extents.y 300 gives
        // a height of 600, which exceeds a 500-high view.
        if (m_Panel.bounds.extents.y * 2 > m_Panel.panel.GetViewSize().y)
        {
            m_Panel.MoveToEnd();
        }
    }

	#endregion

	#region 公共框

    /// <summary>
    /// Requires Global.Data.roleData, which is read to flag the player's own messages.
    /// </summary>
    internal void AddNewMsg(AldaRix.GameEngine.ChatMsg chatMsg, ENUM_ChatChannel eChannelType)
    {
        if (chatMsg == null || null == m_Panel)
        {
            return;
        }
        chatMsg.bIsSelf = (chatMsg.ID == Global.Data.roleData.RoleID) ? true : false;
        if (!chatMsg.bIsVoice)
        {
            // Text messages pass no byte data.
            AddSpeechInfos(eChannelType, chatMsg.bIsSelf, chatMsg.sSpeakerName, chatMsg.Content, chatMsg.ID, chatMsg.roleSex, chatMsg.occupation, chatMsg.SpeakIdentity, new UIEventListener.VoidDelegate(Handle_OnClickLink), null, chatMsg.sPositionName, chatMsg);
        }
        else
        {
            // Tapping a voice item marks it as played before playing the file, so the played state
            // survives a rebuild of the list.
            AddVoiceMsg(eChannelType, chatMsg.bIsSelf, chatMsg.sSpeakerName, chatMsg.Content, chatMsg.fVoiceLength, chatMsg.ID, chatMsg.roleSex, chatMsg.occupation, chatMsg.isPlayed, chatMsg.SpeakIdentity, new UIEventListener.VoidDelegate(Handle_OnClickLink), (_obj) =>
            {
                {
                    chatMsg.isPlayed = true;
                    PlayVoice(chatMsg.strVoiceFileID, _obj);
                }
                return;
            }, chatMsg.sPositionName, chatMsg);
        }
    }

    /// <summary>
    /// Repositions the list, then waits two end-of-frame points before StartRolling, so the scroll
    /// works from the laid-out bounds.
    /// </summary>
    IEnumerator LateUpdateTabel()
    {
        if (m_TextList == null)
        {
            yield return null;
        }

        m_TextList.Reposition();

        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        StartRolling();
    }

    /// <summary>
    /// Red-bag results get a bare label and return early. Every other message clones one of three
    /// templates and fills channel tag, HTML content, VIP level, red-bag button, name, location,
    /// icon, identity and collider.
    /// </summary>
    void AddSpeechInfos(ENUM_ChatChannel eChannelType, bool bIsSelf, string name, string text, int nId, int roleSex, int occupation, int speakIdentity, UIEventListener.VoidDelegate onUrlClick, byte[] bytes, 
        string locationName = "", AldaRix.GameEngine.ChatMsg chatMsg = null)
    {
        GameObject itemTemplate = null;

        if (null != chatMsg && ChatMsgState.EnvelopeResult == chatMsg.msgState)
        {
            GameObject go = NGUITools.AddChild(m_TextList.gameObject, m_HongBaoResultLbl);
            go.SetActive(true);
            UILabel lbl = go.GetComponent<UILabel>();
            lbl.text = chatMsg.Content;

            Vector2 vec = NGUIText.CalculatePrintedSize(lbl, chatMsg.Content);
    
            var bg = go.GetComponentInChildren<UISprite>();
            if (null != bg)
            {
                // The label background is the printed text width plus 140. For example, text 200
                // wide gives a 340-wide background.
                bg.width = (int)(vec.x + 140);
            }
            return;
        }
        else if (bIsSelf)
        {
            // Own lines use the mine template. System-channel lines, and team lines with no
            // speaker id, use the system template. Faction lines with no speaker id also use it,
            // unless they are red-bag requests. Everything else uses the other-player template.
            itemTemplate = m_MineChatItem;
        }
        else if (eChannelType == ENUM_ChatChannel.System
            || (ENUM_ChatChannel.Faction == eChannelType && nId <= 0 && null != chatMsg && ChatMsgState.EnvelopeRequest != chatMsg.msgState)
            || (ENUM_ChatChannel.Team == eChannelType && nId <= 0))
        {
            //phase2新增：自己建的队伍频道发言包含玩家ID，此处修改
            itemTemplate = m_SystemChatItem;
        }
        else
        {
            itemTemplate = m_OtherChatItem;
        }
        if (itemTemplate == null)
        {
            return;
        }
        if (m_TextList != null)
        {
            GameObject chatItem = NGUITools.AddChild(m_TextList.gameObject, itemTemplate as GameObject);
            if (chatItem == null)
            {
                return;
            }
            chatItem.SetActive(true);
            if(null != chatMsg)
            {
                // ClearRoleMsg matches items by this name, so it must stay the role id.
                chatItem.name = chatMsg.ID.ToString();
            }

            //关闭文字播放框
            GameObject audioBtn = GetGameObject(Audio_Button, chatItem);
            if (audioBtn != null)
            {
                audioBtn.SetActive(false);
            }

            //广播的特殊名字
            UILabel lblRoleName_type = GetLabel(ChatType_Label, chatItem);
            // The channel tag is filled and shown only on the All and System tabs, where lines
            // from several channels are mixed.
            if (CurChatUITab == ENUM_ChatUI.All || CurChatUITab == ENUM_ChatUI.System)
            {
                if (lblRoleName_type != null)
                {
                    lblRoleName_type.text = AldaRix.GameEngine.ChatManager.GetInstance().GetNameStrByChatChannel(eChannelType);
                }
            }

            lblRoleName_type.gameObject.SetActive(CurChatUITab == ENUM_ChatUI.All || CurChatUITab == ENUM_ChatUI.System);

            //处理内容
            GameObject msgTableObj = GetGameObject(MeassagePanel, chatItem);
            if (msgTableObj != null)
            {
                msgTableObj.gameObject.SetActive(true);
                string channelColorStr = AldaRix.GameEngine.ChatManager.GetInstance().GetHtmlCorlorStrByChatChannel(eChannelType);
                NGUIHTML uiChat = msgTableObj.GetComponent<NGUIHTML>();
                // The content becomes a left-aligned, bottom-aligned HTML paragraph in the channel
                // colour. Goods links and symbols are expanded by GetFormatedTextContentEx.
                uiChat.html = MineLin.GetString("<p align=", "left", " valign=bottom ><font color=", channelColorStr, " >", GetFormatedTextContentEx(text, true), "</font></p>");
                uiChat.RefreshImmediately();

                UISprite sprite = GetSprite(BG, chatItem);
                if (sprite != null)
                {
                    this.ReSizeBackGround(uiChat, sprite, false);
                    if(null!=audioBtn&&audioBtn.activeSelf)
                    {
                        sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y - 40f, sprite.transform.localPosition.z);
                    }
                    sprite.ManualUpdate();
                }
            }

            if (null != chatMsg)
            {
                //VIP等级
                if (chatMsg.vipLevel > 0)
                {
                    // Shown only for a VIP level above zero. For example, level 5 reads "v5".
                    UILabel lblVipLevel = GetLabel(VipLevel, chatItem);
                    lblVipLevel.text = string.Format("v{0}", chatMsg.vipLevel);
                    lblVipLevel.gameObject.SetActive(true);
                }

                //红包
                GameObject hongbaoObj = GetGameObject(Hongbao, chatItem);
                if (null != hongbaoObj)
                {
                    // Red-bag requests show the button; every other message state hides it.
                    if (ChatMsgState.EnvelopeRequest == chatMsg.msgState)
                    {
                        hongbaoObj.SetActive(true);
                        UIEventListener.Get(hongbaoObj).onClick = delegate(GameObject hongbaoBtn)
                        {
                            // The checks run in order, and the first failure shows a hint and
                            // stops the click.
                            if (Global.isKuaFuMap(-1, true))
                            {
                                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHENYUANSHIJIEZHONGWU251"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                return;
                            }

                            string channelName;
                            int redBagType;
                            // The current tab picks the red-bag type: World is 1, Faction is 2,
                            // and anything else is 3.
                            if (CurChatUITab == ENUM_ChatUI.World)
                            {
                                channelName = Localization.Get("STR_SHIJIE1141");
                                redBagType = 1;
                            }
                            else if (CurChatUITab == ENUM_ChatUI.Faction)
                            {
                                channelName = Localization.Get("STR_ZHANMENG172");
                                redBagType = 2;
                            }
                            else
                            {
                                channelName = Localization.Get("STR_GEREN1789");
                                redBagType = 3;
                            }

                            RedBagVO redBagVo = ConfigVO<RedBagVO>.Instance.GetData(redBagType);
                            // A NeedLv of zero or less, or a missing config row, means no level
                            // limit.
                            if (redBagVo != null && redBagVo.NeedLv > 0 && Global.Data.roleData.Level < redBagVo.NeedLv)
                            {
                                AldaRix.GameFramework.Logic.Super.HintMainText(string.Format(Localization.Get("STR_DENGJIDADAOKELING306"), Global.SetLevel(redBagVo.NeedLv, true, true), channelName), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                return;
                            }

                            MUDebug.Log<string>("点击红包");
                            long hongbaoID = -1L;
                            // The red-bag id is parsed from strVoiceFileID; if it is not a number,
                            // the click does nothing further.
                            if (long.TryParse(chatMsg.strVoiceFileID, out hongbaoID))
                            {
                                if (Global.isKuaFuMap(-1, true))
                                {
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHENYUANSHIJIEZHONGWU255"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                    return;
                                }

                                if (PlayZone.GetInstance().scene != null
                                    && PlayZone.GetInstance().scene.Leader != null
                                    && PlayZone.GetInstance().scene.Leader.RoleAction != null
                                    && PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong)
                                {
                                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO256"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                    return;
                                }

                                // Only reached when every check has passed.
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteOpenHongBaoCmd(hongbaoID, 1);
                            }
                            return;
                        };
                    }
                    else
                    {
                        hongbaoObj.SetActive(false);
                    }
                }
            }

            //玩家姓名
            UILabel lblRoleName = GetLabel(RoleName_Label, chatItem);
            if (null != lblRoleName)
            {
                // On the All tab, lines without a speaker id leave the template's name text
                // unchanged.
                if (CurChatUITab == ENUM_ChatUI.All && nId <= 0)
                {
                }
                else
                {
                    // A real speaker gets the zone id added to the name when either side is on a
                    // cross-server map, or when SpeakZoneID is set and differs from the player's
                    // zone.
                    if (nId > 0 && (Global.isKuaFuMap() || (null != chatMsg && 0 != chatMsg.SpeakZoneID && chatMsg.SpeakZoneID != Global.Data.roleData.ZoneID)))
                    {
                        if (null != chatMsg)
                        {
                            lblRoleName.text = MineLin.GetString("s", chatMsg.SpeakZoneID, ".", name);
                        }
                    }
                    else
                    {
                        lblRoleName.text = name;
                    }
                }
            }

            //位置
            UILabel lblLocation = GetLabel(RoleLocation_Label, chatItem);
            if (null != lblLocation)
            {
                // The location is wrapped in parentheses, or cleared when none is given.
                lblLocation.text = !string.IsNullOrEmpty(locationName) ? MineLin.GetString("(", locationName, ")") : string.Empty;
            }
            UITable table = GetTable(Table, chatItem);
            if (table != null)
            {
                table.Reposition();
            }

            //置入头像资源，类比人物状态界面，这里逻辑可不一样！
            UISprite iconSprite = GetSprite(Icon, chatItem);
            GameObject IconObj = iconSprite.gameObject;

            // A red-bag request with no speaker id swaps the sprite for an 80x80 texture loaded
            // from a fixed network image path.
            if (null != chatMsg && ChatMsgState.EnvelopeRequest == chatMsg.msgState && nId <= 0)
            {
                if (null != iconSprite)
                {
                    GameObject.Destroy(iconSprite);
                }
                UITexture texture = IconObj.AddComponent<UITexture>();
                texture.width = 80;
                texture.height = 80;
                texture.depth = 5;
                var uiNetImg = IconObj.AddComponent<ShowNetImage>();
                uiNetImg.URL = @"NetImages/GameRes/MU2ImagesNew/RedBag/HongBao_MU.png";
            }
            else
            {
                // This if has no braces, so only the SetHeadIconTex call depends on chatMsg being
                // non-null.
                if(null!=chatMsg)

                SetHeadIconTex(iconSprite.gameObject, Global.CalcOriginalOccupationID(occupation),chatMsg.openid,chatMsg.headIconURL, 80, 80, 5, true, true, false);
            }

            UIEventListener.Get(IconObj).onClick = delegate(GameObject obj)
            {
                // Lines without a speaker id ignore icon clicks.
                if (nId <= 0)
                {
                    return;
                }

                // The clicked role is stored for the role menu even when it is the player's own
                // icon.
                nCurClickRoleID = nId;
                nCurClickRoleName = name;
                nCurClickOccu = occupation;

                UICamera cam = UICamera.mainCamera;
                if (null != cam)
                {
                    Vector3 vec = cam.WorldToScreenPoint(IconObj.transform.position);

                    // The icon's screen height is scaled onto a 0–750 range. For example, y 600 on
                    // a 1500-high screen gives 300, below 320, so the menu sits at y 90.
                    int yMove = (int)((vec.y / Screen.height) * 750);

                    if (yMove < 320)
                    {
                        m_RoleInfoCaiDan.transform.localPosition = new Vector3(-449, 90, 0);
                    }
                    else
                    {
                        m_RoleInfoCaiDan.transform.localPosition = new Vector3(-449, 200, 0);
                    }
                }

                // Only other roles open the menu; the own icon just moves it.
                if (nId != Global.Data.RoleID)
                {
                    m_RoleInfoCaiDan.SetActive(true);
                    m_scrollView.ResetPosition();
                }


                return;
            };

            if (!bIsSelf)
            {
                // speakIdentity 1 to 3 picks a localized title; any other value leaves the label's
                // text as cloned.
                UILabel identityLabel = GetLabel(IdentityLabel, chatItem);
                if (identityLabel != null)
                {
                    //显示身份
                    switch (speakIdentity)
                    {
                        case 1://对场
                            identityLabel.text = Localization.Get("STR_DUICHANG5545");
                            break;
                        case 2://盟主
                            identityLabel.text = Localization.Get("STR_MENGZHU3233");
                            break;
                        case 3://副盟主
                            identityLabel.text = Localization.Get("STR_FUMENGZHU3232");
                            break;
                        default:
                            break;
                    }
                }
            }

            var col = chatItem.GetComponent<BoxCollider>();
            if (null != col)
            {
                // The collider is fitted to the finished widgets so its click area matches the
                // item's final size.
                var bounds = NGUIMath.CalculateRelativeWidgetBounds(chatItem.transform);
                col.center = bounds.center;
                col.size = bounds.size;
            }
        }
    }

    /// <summary>
    /// Removes every line whose item name equals the role id, then re-lays out the list.
    /// </summary>
    public void ClearRoleMsg(Server.Data.ClearChatTalk clearMsg)
    {
        
        // Unity defers Destroy until the end of the frame, so childCount and the indices stay
        // stable while this loop runs.
        for (int i = 0; i < m_TextList.transform.childCount; i++)
        {
            Transform item = m_TextList.transform.GetChild(i);
            if (item != null)
            {
                if (item.name == clearMsg.nRoleId.ToString())
                {
                    UnityEngine.Object.Destroy(item.gameObject);
                }
            }
        }
        // The coroutine runs on m_TextList, so it keeps going for that list's lifetime.
        m_TextList.StartCoroutine(LateUpdateTabel());
    }
    #endregion

    #region 数据处理
    /// <summary>
    /// value must not be null. Text without the separator only gets symbol formatting. Text that
    /// contains it is split into pieces, and each piece is handled as plain text or as plain text
    /// followed by a goods string.
    /// </summary>
    public static string GetFormatedTextContentEx(string value,bool showSymbol)
    {
        StringBuilder formatedContent = new StringBuilder();
        string strToken = "｛-｝";
        string strRes = string.Empty;
        if (value.IndexOf(strToken) != -1)
        {
            //先获取终止符！
            int p=0;
            List<string> strList = new List<string>();
            // Splits on the separator. Empty pieces are kept, for example when value starts with
            // the separator.
            while (value.IndexOf(strToken,p)!=-1)
            {
                int p2 = value.IndexOf(strToken, p);
                strList.Add(value.Substring(p, p2 - p));
                p = p2 + strToken.Length;
            }

            // Text after the last separator is added only when it is not empty.
            if (p < value.Length)
            {
                strList.Add(value.Substring(p, value.Length - p));
            }


            //10.For+判断
		    int j = strList.Count;
		    for (int i = 0; i < j; i++) 
		    {
			    string strItem = strList[i];
			    //				    16.2找到“物品字符串”与“普通字符串”的边界
			    int index = strItem.IndexOf('｛');
			    //				    16.3判断index!=-1
			    if (index != -1 && strItem.IndexOf('｝') !=-1)
			    {
				    //					16.3.1当index！=0，则要将物品字符串信息前的普通字符串截取出来
				    if (index!=0)
				    {
                        // Plain text before the opening brace is added first. GetFormatGoodsStr
                        // still receives the whole piece, including that text.
                        if (showSymbol)
                        {
                            strRes = AldaRix.GameFramework.Logic.ChatSymbolConfig.Singleton.FormatToHtml(strItem.Substring(0, index));
                        }
                        else
                        {
                            strRes = strItem.Substring(0, index);
                        }

					    formatedContent.Append(strRes);
				    }

				    //					16.3.2 物品字符串信息生成			
                    formatedContent.Append(GetFormatGoodsStr(strItem));
			    }
				    //				16.4 if index==-1则这是普通字符串当前item
			    else
			    {
                    if (showSymbol)
                    {
                        strRes = AldaRix.GameFramework.Logic.ChatSymbolConfig.Singleton.FormatToHtml(strItem);
                    }
                    else
                    {
                        strRes = strItem;
                    }

				    formatedContent.Append(strRes);
			    }
		    }
        }
        else
        {
            if (showSymbol)
            {
                strRes = AldaRix.GameFramework.Logic.ChatSymbolConfig.Singleton.FormatToHtml(value);
            }
            else
            {
                strRes = value;                
            }

            formatedContent.Append(strRes);
        }

        return formatedContent.ToString();
    }


    /// <summary>
    /// Returns true when there is no separator. Otherwise it checks each goods piece from its
    /// opening brace onward, and stops at the first invalid one with false.
    /// </summary>
    public static bool CheckGoodFormatedContent(string value)
    {
        string strToken = "｛-｝";
        string strRes = string.Empty;
        bool bValid = true;
        if (value.IndexOf(strToken) != -1)
        {
            //先获取终止符！
            int p = 0;
            List<string> strList = new List<string>();
            while (value.IndexOf(strToken, p) != -1)
            {
                int p2 = value.IndexOf(strToken, p);
                strList.Add(value.Substring(p, p2 - p));
                p = p2 + strToken.Length;
            }

            // The trailing piece is checked only when at least two characters follow the last
            // separator.
            if (p < value.Length - 1)
            {
                strList.Add(value.Substring(p, value.Length - p));
            }


            //10.For+判断
            int j = strList.Count;
            for (int i = 0; i < j; i++)
            {
                string strItem = strList[i];
                //				    16.2找到“物品字符串”与“普通字符串”的边界
                int index = strItem.IndexOf('｛');
                //				    16.3判断index!=-1
                if (index != -1 && strItem.IndexOf('｝') != -1)
                {
                    strRes = strItem.Substring(index);
                    bool bCheckValid = true;
                    CheckGoodItemString(strRes, out bCheckValid);

                    if (!bCheckValid)
                    {
                        bValid = false;
                        break;
                    }
                }
            }
        }

        return bValid;
    }

    /// <summary>
    /// Builds a one-paragraph HTML line: a channel icon and speaker prefix, then the formatted
    /// content, both in the channel colour. A red-bag request gets an extra localized note.
    /// </summary>
    public static string FormatChatText(AldaRix.GameEngine.ChatMsg chatTextItem, bool showSymbol = true)
    {
        string strRes = chatTextItem.Content;
        string formatRoleName1 = string.Empty;
        string formatEnumCh = string.Empty;
        // Speaker names are only formatted for real roles (ID above zero); otherwise the name
        // stays empty.
        if (chatTextItem.ID > 0)
        {
            formatEnumCh = Global.ChangeChatboxRoleName(chatTextItem.sSpeakerName, chatTextItem.SpeakZoneID);
        }
        string strToRole = Global.ChangeChatboxRoleName(chatTextItem.ToRoleName, chatTextItem.ListenZoneID);
        // formatZoneID is never filled here, so the {0} slots it feeds add nothing.
        string formatZoneID = string.Empty;

        // Channels not matched below keep this colour and an empty prefix.
        string channelStrColor = "0xffffff";
        if (ENUM_ChatChannel.System == chatTextItem.eChatType)
        {
            channelStrColor = "cc8a79";
            formatRoleName1 = StringUtil.substitute(Global.GetLang("<img src='Xi'><font color=#ffffff>&nbsp;</font>"));
        }
        else if (ENUM_ChatChannel.Bulletin == chatTextItem.eChatType)
        {
            channelStrColor = ChatUILogic.TabListColor[0];
            formatRoleName1 = Localization.Get("STR_GONGGAO5546");
        }
        else if (ENUM_ChatChannel.World == chatTextItem.eChatType)
        {
            channelStrColor = "bfb270";
            formatRoleName1 = MineLin.GetString("<img src='Shi'><font color=#ffffff>&nbsp;</font>", formatZoneID, GetFormatedRolename(formatEnumCh, chatTextItem.ID, "ffffff"), "<font color=#ffffff>:&nbsp;</font>");
        }
        else if (ENUM_ChatChannel.Faction == chatTextItem.eChatType)
        {
            channelStrColor = "80c977";
            formatRoleName1 = StringUtil.substitute(Global.GetLang("<img src='Meng'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), formatZoneID, GetFormatedRolename(formatEnumCh, chatTextItem.ID, "ffffff"));
        }
        else if (ENUM_ChatChannel.Team == chatTextItem.eChatType)
        {
            channelStrColor = "6cb0c3";
            formatRoleName1 = StringUtil.substitute(Global.GetLang("<img src='Dui'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), formatZoneID, GetFormatedRolename(formatEnumCh, chatTextItem.ID, "ffffff"));
        }
        else if (ENUM_ChatChannel.Private == chatTextItem.eChatType)
        {
            channelStrColor = "986eb3";
            // Own private messages name the listener; messages received from others name the
            // speaker.
            if (chatTextItem.ID == Global.Data.roleData.RoleID)
            {
                formatRoleName1 = StringUtil.substitute(Global.GetLang("<img src='Si'><font color=#ffffff>&nbsp;</font>{0}<font color=#ffffff>:&nbsp;</font>"),
                    GetFormatedColorStr(string.Format(Localization.Get("STR_SHUO5547"), GetFormatedRolename(Localization.Get("STR_NIDUI2072"), chatTextItem.ID, channelStrColor), formatZoneID, strToRole), "f1cc72"));
            }
            else
            {
                formatRoleName1 = StringUtil.substitute(Global.GetLang("<img src='Si'><font color=#ffffff>&nbsp;</font>{0}<font color=#ffffff>:&nbsp;</font>"),
                    GetFormatedColorStr(string.Format(Localization.Get("STR_DUINISHUO2073"), GetFormatedRolename(formatEnumCh, chatTextItem.ID, "f1cc72"), formatZoneID), channelStrColor));
            }
        }
        else if (ENUM_ChatChannel.Map == chatTextItem.eChatType)
        {
            channelStrColor = "a2a6ad";
            formatRoleName1 = StringUtil.substitute(Global.GetLang("<img src='Chang'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), formatZoneID, GetFormatedRolename(formatEnumCh, chatTextItem.ID, "ffffff"));
        }
        else if (ENUM_ChatChannel.MaiWang == chatTextItem.eChatType)
        {
            channelStrColor = "6b70b7";
            formatRoleName1 = StringUtil.substitute(Global.GetLang("<img src='MaiWang'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), formatZoneID, GetFormatedRolename(formatEnumCh, chatTextItem.ID, "ffffff"));
        }
        else if (ENUM_ChatChannel.QiangMai == chatTextItem.eChatType)
        {
            channelStrColor = "b76bb6";
            formatRoleName1 = StringUtil.substitute(Global.GetLang("<img src='QiangMai'><font color=#ffffff>&nbsp;</font>{0}{1}<font color=#ffffff>:&nbsp;</font>"), formatZoneID, GetFormatedRolename(formatEnumCh, chatTextItem.ID, "ffffff"));
        }

        // The content goes through the same piece-by-piece formatting as the chat items, with
        // symbols unless showSymbol is false.
        strRes = ChatUILogic.GetFormatedTextContentEx(strRes,showSymbol);

        StringBuilder resStr = new StringBuilder();
        resStr.Append("<p align=left valign=MIDDLE>");
        resStr.Append(GetFormatedColorStr(formatRoleName1, channelStrColor));
	
        resStr.Append(GetFormatedColorStr(strRes, channelStrColor));


        if(chatTextItem.msgState == Server.Data.ChatMsgState.EnvelopeRequest)
        {
            resStr.Append(Localization.Get("STR_CHAKANHONGBAO257"));
        }

        resStr.Append("</p>");

        return resStr.ToString();
    }
    #endregion
}
