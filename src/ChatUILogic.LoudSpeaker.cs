/*
 * Runs the loud-speak panel of the chat UI. InitLoudSpeak binds the widgets under mLoudSpeakObj,
 * shows how many XiaoLaba items the player owns, and keeps a live count of characters left. If the
 * main UI's loudspeaker banner is visible, it copies that banner's message into the panel. Both
 * the send button and a voice press need at least one owned item; with none, the player gets a
 * hint and the guide window instead. A send goes through the chat panel's normal send button and
 * then closes this panel.
 */
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.UIEngine;
using UnityEngine;
using System.Text;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using GameEngine = AldaRix.GameEngine;


public partial class ChatUILogic : SelroRel
{
    private void GFMJoinOKHandler()
    {
        
    }

    /// <summary>
    /// Runs after a quit succeeds. If the quit was a step toward joining a MaiWang or QiangMai
    /// room, this requests that room's ID. It then resets quitToJoinRoomType so a later quit does
    /// not request it again.
    /// </summary>
    private void GFMQuitOKHandler()
    {
        if (quitToJoinRoomType == RealTimeRoomType.MaiWang)
        {
            MaiWangDataManager.RequestKingRoomID();
        }
        else if (quitToJoinRoomType == RealTimeRoomType.QiangMai) 
        {
            QiangMaiDataManager.RequestRoomID();
        }
        quitToJoinRoomType = RealTimeRoomType.None;
    }

    //辅助枚举
    private enum ENUM_ChildUIPanel
    {
        BiaoQing = 0,
        RiChang = 1,
        BeiBao = 2,
        Jiaoyi = 3,
        AskToBuy = 4,
        JiLu = 5,
        HongBao = 6,


    }

    private enum ENUM_BeiBaoUIPanel
    {
        None = -1,
        Wear = 0,
        All = 1

    }

    /// <summary>
    /// The values are channel indices, not declaration order. All is an alias with the same value
    /// as Chat_comprehensive (0).
    /// </summary>
    public enum ENUM_ChatUI
    {
        //聊天辅助界面的枚举
        System = 1,
        Map = 6,
        World = 5,
        Faction = 2,
        Team = 3,
        Private = 4,
        Chat_comprehensive = 0,
        All = Chat_comprehensive,
        PrivateList = 7,
        MaiWang = 8, // 卖网界面
        QiangMai = 9 //枪麦界面
    }

    //私聊tabType
    public enum ENUM_PrivateChatTab
    {
        Recent = 1,
        Friend = 2,

    }

    #region LoudSpeak

    protected void InitLoudSpeak()
    {
        // -1 marks the goods ID as not yet loaded, so the system parameter is read only on the
        // first init.
        if (XiaoLabaGoodsID == -1)
        {
            XiaoLabaGoodsID = ConfigSystemParam.GetSystemParamIntNumByName("XiaoLaBaGoodsID");
        }
        // The widgets must be bound before the label and input fields below are used.
        InitializeLoudSpeakComponent();

        int count = GoodsManager.GetTotalGoodsCountByID(XiaoLabaGoodsID);
        // A count of zero or less shows an empty label rather than "0".
        m_LaBaLabel.text = count <= 0 ? string.Empty : count.ToString();
        m_TextInPut.characterLimit = MaxMessageNum;
        m_LeftNum.text = ChatUILogic.MaxMessageNum.ToString();
        // Each edit recomputes the remaining count from the current input length. For example,
        // with MaxMessageNum 50 and 12 characters typed, the label shows 38.
        EventDelegate.Add(m_TextInPut.onChange, delegate()
        {
            int inputLength = m_TextInPut.value.Length;
            m_LeftNum.text = (ChatUILogic.MaxMessageNum - inputLength).ToString();


        });

        MainUILogic mUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (mUILogic != null)
        {
            // The message is copied only while the main UI's banner is active, so the panel opens
            // showing the same loudspeaker message.
            if (mUILogic.MainLaBaControl != null && mUILogic.MainLaBaControl.gameObject.activeSelf)
            {
                ShowLaBaTalkMsg(mUILogic.MainLaBaControl);
            }
        }
    }

    protected void InitializeLoudSpeakComponent()
    {

        // All lookups are relative to mLoudSpeakObj, so these names only need to be unique within
        // that panel.
        m_SendBtn = GetTMButton(ChatUILogic.n_SendBtn, mLoudSpeakObj);
        m_LaBa = GetTMButton(ChatUILogic.n_LaBa, mLoudSpeakObj);
        m_OtherInfoBtn = GetTMButton(ChatUILogic.n_OtherInfoBtn, mLoudSpeakObj);
        m_VoiceBtn = GetTMButton(ChatUILogic.n_VoiceBtn, mLoudSpeakObj);
        m_CloseLoudSpeakBtn = GetTMButton(ChatUILogic.n_CloseLoudSpeakBtn, mLoudSpeakObj);
        m_LaBaHeadIcon = GetSprite(ChatUILogic.n_LaBaHeadIcon, mLoudSpeakObj);
        m_LeftNum = GetLabel(ChatUILogic.n_LeftNum, mLoudSpeakObj);
        m_LaBaLabel = GetLabel(ChatUILogic.n_LaBaLabel, mLoudSpeakObj);
        m_LaBaNameLabel = GetLabel(ChatUILogic.n_LaBaNameLabel, mLoudSpeakObj);
        m_LaBaMeassagePanel = GetGameObject(ChatUILogic.n_LaBaMeassagePanel, mLoudSpeakObj);
        m_LaBaTalk = GetGameObject(ChatUILogic.n_LaBaTalk, mLoudSpeakObj);
        m_TextInPut = GetUIInput(ChatUILogic.n_TextInPut, mLoudSpeakObj);
        m_LoudVipLabel = GetLabel(VipLevel, mLoudSpeakObj);
        qqVIp = GetSprite("QQVip", mLoudSpeakObj);
        laBaPanelControl = m_LaBaTalk.GetComponent<LaBaPanelControl>();


        m_SendBtn.MouseLeftButtonUp = OnSendBtnClick;
        m_OtherInfoBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnOtherInfoBtnClick);
        // A press with no XiaoLaba owned shows a hint naming the item and opens the guide window
        // instead of starting voice. A release (state false), and any press while items are owned,
        // goes to ProcessPressSpeekerButton.
        m_VoiceBtn.OnPress = delegate(GameObject obj, bool state)
            {
                if (state && GoodsManager.GetTotalGoodsCountByID(XiaoLabaGoodsID) <= 0)
                {
                    GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(XiaoLabaGoodsID);
                    Super.HintMainText(string.Format(Localization.Get("STR_XUANCAILIAOTIANXUYAO5584"), goodVo.Title), 0, MainHintLogic.HintIconType.Goods);;
                    PlayZone.GetInstance().ShowBaodianGuideWindow(XiaoLabaGoodsID, null, string.Empty, string.Empty);
                }
                else
                {
                    Instance.ProcessPressSpeekerButton(obj, state);
                }
            };

        //头像
        if (null != m_LaBaHeadIcon)
        {
            mLaBaHeadIconGO = m_LaBaHeadIcon.gameObject;
        }
        // Drag events on the voice button go to Instance's handler, alongside the press handling
        // above.
        UIEventListener.Get(m_VoiceBtn.gameObject).onDrag = Instance.ProcessDragSpeekerButton;

        m_CloseLoudSpeakBtn.MouseLeftButtonUp =
            delegate(GameObject obj)
            {
                mLoudSpeakObj.SetActive(false);
                CloseLoudSpeek();
            };

        // Only in the IsTaiWan context does the voice button's visibility follow IsOpenVoice;
        // elsewhere it is left as it is.
        if (GameEngine.Logic.Context.IsTaiWan)
        {
            m_VoiceBtn.gameObject.SetActive(GameEngine.Logic.Context.IsOpenVoice);
        }
    }

    private void ShowLoudSpeakContent()
    {
        // This clears any old text and sets the placeholder text before the panel is used.
        m_TextInPut.value = string.Empty;
        m_TextInPut.label.text = Localization.Get("STR_QINGSHURUHANHUADE1128");

        int count = GoodsManager.GetTotalGoodsCountByID(XiaoLabaGoodsID);
        m_LaBaLabel.text = count <= 0 ? string.Empty : count.ToString();
    }

    public void RefreshLaBaNum()
    {
        // While the panel is hidden the label is not updated. InitLoudSpeak and
        // ShowLoudSpeakContent set it again from the current count.
        if (!mLoudSpeakObj.activeSelf)
        {
            return;
        }
        int count = GoodsManager.GetTotalGoodsCountByID(XiaoLabaGoodsID);
        m_LaBaLabel.text = count <= 0 ? string.Empty : count.ToString();
    }

    bool CheckXiaoLaba()
    {
        int count = GoodsManager.GetTotalGoodsCountByID(XiaoLabaGoodsID);
        return count > 0;
    }

    private void OnSendBtnClick(GameObject go)
    {

        // The checks run in order: owned count, then CanUseGoods with the play-zone check, then
        // channel permission. The normal chat send button is pressed only after all three pass; an
        // earlier failure returns and leaves the panel open.
        if (GoodsManager.GetTotalGoodsCountByID(XiaoLabaGoodsID) <= 0)
        {
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(XiaoLabaGoodsID);
            Super.HintMainText(string.Format(Localization.Get("STR_XUANCAILIAOTIANXUYAO5584"), goodVo.Title), 0, MainHintLogic.HintIconType.Goods);;
            PlayZone.GetInstance().ShowBaodianGuideWindow(XiaoLabaGoodsID, null, string.Empty, string.Empty);
            return;
        }


        //大厅不可用
        if (!GoodsManager.CanUseGoods(XiaoLabaGoodsID, isCheckPlayZone: true))
        {
            return;
        }

        if (!CanISendWorldMessage(CurENUM_ChatChannel))
        {
            return;
        }
        m_Send_Button.MouseLeftButtonUp(m_Send_Button.gameObject);

        // The panel closes only after a send that passed every check.
        CloseLoudSpeek();
    }

    private void OnLaBaClick(GameObject go)
    {
    }

    private void OnOtherInfoBtnClick(GameObject go)
    {
        // This forwards to the chat panel's other-info button, so both buttons behave the same.
        m_Other_Button.MouseLeftButtonUp(m_Other_Button.gameObject);
    }

    /// <summary>
    /// 喊话
    /// </summary>
    public void SpeakLoud()
    {
        // Opening works by simulating a click on m_XiaoLaba, which reuses that button's handler.
        m_XiaoLaBa.MouseLeftButtonUp(m_XiaoLaBa.gameObject);
    }

    #region 小喇叭释放 界面隐藏

    /// <summary>
    /// 关闭相连界面
    /// </summary>
    private void CloseLoudSpeek()
    {
        mLoudSpeakObj.SetActive(false);
        // The other button is pressed only while m_OtherPanel is active.
        if (m_OtherPanel.activeSelf)
        {
            m_Other_Button.MouseLeftButtonUp(m_Other_Button.gameObject);
        }
    }

    #endregion

    #endregion

    public void ShowLaBaTalkMsg(LaBaPanelControl src)
    {
        // Copying startTime makes this panel's LaBaPanelControl measure ShowTime from the same
        // moment as the source banner.
        laBaPanelControl.startTime = src.startTime;
        var msg = src.msg;

        m_LaBaTalk.SetActive(true);
        string HtmlColorStr = ChatManager.GetInstance().GetHtmlCorlorStrByChatChannel(GameEngine.ENUM_ChatChannel.World);

        //内容
        NGUIHTML html = m_LaBaMeassagePanel.GetComponent<NGUIHTML>();
        // The content is left-aligned, bottom-aligned and coloured like the World channel. It is
        // refreshed at once so the new text shows without waiting.
        html.html = TMTools.GetString("<p align=", "left", " valign=bottom ><font color=", HtmlColorStr, " >", GetFormatedTextContentEx(msg.Content, true), "</font></p>");
        html.RefreshImmediately();

        //头像
        if (null != mLaBaHeadIconGO)
        {
            // The head icon is 80 by 80, and the occupation is passed through
            // CalcOriginalOccupationID first.
            SetHeadIconTex(mLaBaHeadIconGO, GameEngine.Logic.Global.CalcOriginalOccupationID(msg.occupation), msg.openid, msg.headIconURL, 80, 80, 5, true, isNB: false);
        }

        //qq vip show           
        MainUILogic.SetQQVip(qqVIp, msg.QQVip);

        laBaPanelControl.startTime = src.startTime;
        m_LaBaNameLabel.text = msg.sSpeakerName;

        // The VIP badge shows only for a positive level; for example, level 3 displays "v3". Level
        // 0 or below hides it.
        if (msg.vipLevel > 0)
        {
            m_LoudVipLabel.text = string.Format("v{0}", msg.vipLevel);
            m_LoudVipLabel.gameObject.SetActive(true);
        }
        else
        {
            m_LoudVipLabel.gameObject.SetActive(false);
        }
    }
}
