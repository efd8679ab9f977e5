/*
 * Drives the report window for another role. Once the prefab loads, OnUILoadFinish binds the
 * buttons, input, grid and label. InitWinType must then be called to pick the reason list by
 * window type, build one toggle per reason, look up the role and set the input placeholder and
 * remaining-count label. OK collects the selected reason IDs and takes the name and zone from
 * cached RoleData, falling back to the role's last chat message. It then passes everything to
 * SendJuBaoMsg. Success and Cooling show outcome hints, and Success, Close and Cancel also drop
 * the toggle list.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

public class JuBaoUILogic : SelroRel
{
    /// <summary>
    /// Raw reason list from config. Entries are separated by '|', and each entry is written as
    /// id,label.
    /// </summary>
    private string JubaoTypeStr = string.Empty;
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_BtnCancel = "BtnCancel";
    protected const string n_BtnOk = "BtnOk";
    protected const string n_InputBg = "InputBg";
    protected const string n_Grid = "Grid";
    protected const string itemInfo = "InfoItem";
    protected const string n_Label = "Label";

    protected TMButton m_CloseBtn;
    protected TMButton m_BtnCancel;
    protected TMButton m_BtnOk;
    protected UIInput m_InputBg;
    protected UITable m_Grid;
    protected GameObject m_Item;
    protected UILabel m_Label;

    /// <summary>
    /// Set by InitWinType. With None, the reason string, limit and count format keep their
    /// defaults, which gives no toggles and a limit of 0.
    /// </summary>
    JuBaoWinType winType;
    int RoleId;
    RoleData roleData;
    /// <summary>
    /// Maximum input length, read from ReportLimit. The remaining-count label also starts at this
    /// value.
    /// </summary>
    int CharacterLimit = 0;
    //字数上限
    StringBuilder Content;
    /// <summary>
    /// Placeholder shown while the input is empty. It is compared by value to tell it apart from
    /// typed text.
    /// </summary>
    string defaultStr;
    /// <summary>
    /// One script per reason toggle, in config order, with the first one activated. Clear sets it
    /// to null.
    /// </summary>
    private List<ItemInfoScript> m_itemList = new List<ItemInfoScript>();
    /// <summary>
    /// Localized format string that receives the count as its first argument.
    /// </summary>
    string defaultCountStr = string.Empty;
    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="go"></param>
    /// 
    private void OnCloseBtnClick(GameObject go)
    {
        Clear();
        Close();
    }

    private void OnBtnCancelClick(GameObject go)
    {
        Clear();
        Close();
    }

    /// <summary>
    /// When no reason is selected, only a hint is shown and nothing is sent. The chat text and the
    /// typed content may be null when passed on.
    /// </summary>
    private void OnBtnOkClick(GameObject go)
    {
        List<int> report = GetToReportId();

        if (report.Count != 0)
        {
            string name = GetRoleName();
            int serverId = GetServerId();
            string chatMsg = GetChatMsg();
            string content = GetContent();
            ClientSendMsg(RoleId, name, serverId, report,chatMsg,content);

        }
        else
        {

            Super.HintMainText(Localization.Get("STR_QINGXUANZHONGZHISHAOYI429"));
            return;
        }

    }

    /// <summary>
    /// UI窗口类型
    /// </summary>
    /// <returns></returns>
    /// 
    public void InitWinType(JuBaoWinType _type, int roleID)
    {
        // Must run after OnUILoadFinish, because it writes to m_InputBg and adds children to
        // m_Grid. InitWinTypeData has to run first: it sets the reason string, limit and count
        // format that the later steps read.
        RoleId = roleID;
        winType = _type;
        InitWinTypeData();
        InitItemInPanel();
        roleData = GetOtherInfo(RoleId);
        m_InputBg.characterLimit = CharacterLimit;
        InitText();
        AddEventHandler(m_InputBg);
    }

    private void InitText()
    {
        defaultStr = Global.GetLang(Localization.Get("STR_Report_Tip"));
        m_InputBg.value = defaultStr;
        Content = new StringBuilder();
        // Starts the label at the full limit; a limit of 100 shows 100.
        Content.AppendFormat(defaultCountStr, CharacterLimit);
        m_Label.text = Content.ToString();
    }

    public void AddEventHandler(UIInput input)
    {
        // Hooks three input events. Change updates the counter, select clears the placeholder, and
        // deselect restores it when the input is empty. Each call adds new delegates, so a second
        // call makes every handler run twice.
        EventDelegate onchange = new EventDelegate(new EventDelegate.Callback(ValueChangeCallBack));
        if (input != null)
        {
            input.onChange.Add(onchange);
        }

        EventDelegate onselect = new EventDelegate(new EventDelegate.Callback(ClerDefaultCallBack));
        if (input != null)
        {
            input.onSelect.Add(onselect);
        }

        EventDelegate ondeselet = new EventDelegate(new EventDelegate.Callback(DefaultCallBack));
        if (input != null)
        {
            input.onDeSelect.Add(ondeselet);
        }
    }

    public void ValueChangeCallBack()
    {
        int contentNum = m_InputBg.value.Length;
        // Remaining count is the limit minus the current length; with a limit of 100 and 30
        // characters typed, the label shows 70.
        int LastsNum = CharacterLimit - contentNum;
        Content = new StringBuilder();
        Content.AppendFormat(defaultCountStr, LastsNum);
        m_Label.text = Content.ToString();
    }
    public void ClerDefaultCallBack()
    {
        
        // Only an exact match with the placeholder is cleared. Text that differs from it is kept
        // when the input is selected again.
        if (m_InputBg.value.Equals( defaultStr))
        {
            m_InputBg.value = string.Empty;
        }
    }

    public void DefaultCallBack()
    {
        if (string.IsNullOrEmpty(m_InputBg.value))
        {
            m_InputBg.value = defaultStr;
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_JuBaoUI;
    }

    /// <summary>
    /// UI窗口层
    /// </summary>
    /// <returns></returns>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }


    /// <summary>
    /// 打开窗口
    /// </summary>
    public override void Open()
    {
        // An open instance is closed first, so the prefab reloads and OnUILoadFinish binds the
        // fields again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_JUBAO_PATH);
        OpenForm();
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public override void Close()
    {
        // Stops coroutines running on the panel before the base close.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }
    /// <summary>
    /// 初始化窗口
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

    }
    /// <summary>
    /// 加载完成
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Widgets are bound here, not in InitializeComponent. InitWinType and every handler depend
        // on these fields being set.
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_BtnCancel = GetTMButton(n_BtnCancel);
        m_BtnOk = GetTMButton(n_BtnOk);
        m_InputBg = GetUIInput(n_InputBg);
        m_Grid = GetTable(n_Grid);
        m_Item = GetGameObject(itemInfo);
        m_Label = GetLabel(n_Label);

        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_BtnCancel.MouseLeftButtonUp = OnBtnCancelClick;
        m_BtnOk.MouseLeftButtonUp = OnBtnOkClick;

    }

    private void InitWinTypeData()
    {
        if (winType == JuBaoWinType.None)
        {
            return;
        }

        if (winType == JuBaoWinType.chatWin)
        {
            // The chatWin type reads LTKJubao and every other type reads WJXXJubao. Both share
            // ReportLimit and the same count format.
            JubaoTypeStr = ConfigSystemParam.GetSystemParamByName("LTKJubao");
        }
        else
        {
            JubaoTypeStr = ConfigSystemParam.GetSystemParamByName("WJXXJubao");
        }
        CharacterLimit = ConfigSystemParam.GetSystemParamIntNumByName("ReportLimit");
        defaultCountStr = TMUITool.GetStringByLocalization("STR_Report_Number");
    }

    private string[] splitStr()
    {
        string[] JuBaoArray = null;
        if (!string.IsNullOrEmpty(JubaoTypeStr))
        {
            // Returns null for an empty string, and InitItemInPanel turns that into an empty
            // array.
            JuBaoArray = JubaoTypeStr.Split('|');
        }
        return JuBaoArray;
    }

    private void InitItemInPanel()
    {
        string[] JuBaoArray = splitStr();
        if (JuBaoArray == null)
        {
            JuBaoArray = new string[0];
        }

        for (int i = 0; i < JuBaoArray.Length; i++)
        {
            if (m_Item)
            {

                GameObject item = NGUITools.AddChild(m_Grid.gameObject, m_Item);
                if (item)
                {

                    item.SetActive(true);
                    ItemInfoScript itemInfoscript = item.AddComponent<ItemInfoScript>();
                    // Each entry must contain a comma with an integer before it, or int.Parse or
                    // the [1] index throws. For example, "3,Spam" gives ID 3 with the label Spam.
                    itemInfoscript.InitData(int.Parse(JuBaoArray[i].Split(',')[0]), JuBaoArray[i].Split(',')[1]);
                    m_itemList.Add(itemInfoscript);
                }

            }
        }
        m_Grid.Reposition();
        // When at least one reason exists, the first one starts selected.
        if (m_itemList.Count > 0)
        {
            m_itemList[0].InitActivate(true);
        }

    }

    /// <summary>
    /// 发送到后台
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="name"></param>
    /// <param name="serverId"></param>
    /// <param name="_type"></param>
    /// <param name="chatMsg"></param>
    /// <param name="content"></param>
    /// 
    public void ClientSendMsg(int roleId, string name, int serverId, List<int> _type, string chatMsg, string content)
    {
        // The report is dropped without a hint when the name is null, the zone ID is 0 or the list
        // is null.
        if (name != null && serverId != 0 && _type != null)
        {
            GameInstance.Game.SendJuBaoMsg(roleId, name, serverId, _type, chatMsg, content);//发送到服务器
        }
    }

    public List<int> GetToReportId()
    {
        List<int> itemList = new List<int>();

        for (int i = 0; i < m_itemList.Count; i++)
        {
            // Collects the IDs of toggles whose state is on, in the order the toggles were built.
            bool state = m_itemList[i].GetState();
            if (state)
            {
                itemList.Add(m_itemList[i].GetID());
            }
        }
        return itemList;
    }

    private void Clear()
    {
        // Drops the toggle scripts. Every caller shown here closes the window right after.
        m_itemList = null;
    }

    /// <summary>
    /// Roleinfo
    /// </summary>
    /// <returns></returns>
    private RoleData GetOtherInfo(int roleId)
    {

        // When the ID is not in OtherRoles, roleData keeps whatever it held before, and that value
        // is returned.
        if (Global.Data.OtherRoles.ContainsKey(roleId))
        {
            roleData = Global.Data.OtherRoles[roleId];
        }
        if (roleData != null)
        {
            return roleData;
        }
        return null;
    }

    private string GetRoleName()
    {
        if (roleData != null)
        {

            return roleData.RoleName;
        }
        // Falls back to the latest chat message from RoleId, or to a new world-channel ChatMsg
        // built for RoleId when there is none.
        return GetMsg().sSpeakerName;
    }

    private int GetServerId()
    {
        if (roleData != null)
        {
            return roleData.ZoneID;
        }
        else
        {
            return GetMsg().SpeakZoneID;
        }
    }

    private string GetChatMsg()
    {

        ChatMsg chatmsg = ChatManager.GetInstance().GetChatMsg(RoleId);
        if (chatmsg != null && chatmsg.Content!=null)
        {
            return chatmsg.Content;
        }
        return null;


    }
    private ChatMsg GetMsg()
    {
        ChatMsg msg = ChatManager.GetInstance().GetChatMsg(RoleId);
        if (msg != null)
        {
            return msg;
        }
        return new ChatMsg(RoleId, ENUM_ChatChannel.World);
    }

    private string GetContent()
    {
        // While the placeholder is still in the box, its text is returned as the content.
        if (!string.IsNullOrEmpty(m_InputBg.value))
        {
            return m_InputBg.value;
        }
        return null;
    }

    public void Success()
    {
        // Shows the success hint, drops the toggles and closes the window.
        string str = TMUITool.GetStringByLocalization("STR_Report_Success");
        Super.HintMainText(str);
        Clear();
        Close();
    }
    public void Cooling(int seconds)
    {
        // Formats the failure text with the wait in seconds. The window stays open, so the same
        // selection can be sent again.
        string str = TMUITool.GetStringByLocalization("STR_Report_Fail");
        StringBuilder time = new StringBuilder();
        time.AppendFormat(str, seconds);
        Super.HintMainText(time.ToString());
    }

}
