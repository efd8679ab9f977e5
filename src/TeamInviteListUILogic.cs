/*
 * A selection window that lists players in three tabs (nearby, friends, family) so one can be
 * picked for a team invite, a flower gift, a marriage proposal or a reply to a proposal, with
 * currType choosing which. Open loads the UI. InitializeComponent resolves the widgets by name.
 * OnUILoadFinish wires the toggles, picks the starting tab and pre-builds a pool of rows. Turning
 * a tab on calls SetType, which records m_CurRoleType and asks a manager or the server for data.
 * The public Set*Datas methods receive the replies, drop any whose tab is no longer current, and
 * fill the pooled rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class TeamInviteListUILogic : SelroRel
{
    //按钮名称
    protected const string n_btnClose = "btnClose";
    /// <summary>
    /// Child object names passed to the Get* lookups in InitializeComponent; they must match the
    /// names inside the loaded UI.
    /// </summary>
    protected const string n_NoRequestHint = "NoRequestHint";
    protected const string n_btnNear = "btnNear";
    protected const string n_btnFriend = "btnFriend";
    protected const string n_btnFamily = "btnFamily";
    protected const string n_NoRequest = "NoRequest";
    protected const string n_HaveRequest = "HaveRequest";
    protected const string n_RoleItem = "RoleItem";
    protected const string n_listBox = "listBox";
    protected const string n_LblTitle = "LblTitle";
    //对象

    protected TMButton m_btnClose;
    protected UILabel m_NoRequestHint;
    protected UIToggle m_btnNear;
    protected UIToggle m_btnFriend;
    protected UIToggle m_btnFamily;
    /// <summary>
    /// m_NoRequest and m_HaveRequest are always toggled as a pair: the empty-state panel with
    /// m_NoRequestHint, or the list.
    /// </summary>
    protected GameObject m_NoRequest;
    protected GameObject m_HaveRequest;
    /// <summary>
    /// Template row cloned into m_listBox for every pooled TeamInviteRoleItem.
    /// </summary>
    protected GameObject m_RoleItem;
    protected UIGrid m_listBox;
    protected UILabel m_LblTitle;
    //非UI

    #region enum
    public enum UITeamInviteRoleType
    {
        /// <summary>
        /// None is never assigned by this class; an unset m_CurRoleType holds the enum default 0,
        /// which is NearRole.
        /// </summary>
        None = -1,
        NearRole = 0,
        Friend = 1,
        Family = 2
    }
    #endregion
    #region field

    /// <summary>
    /// Tab last chosen through SetType; each Set*Datas that takes a type returns early unless it
    /// matches, so a late reply for a tab the user already left is ignored.
    /// </summary>
    private UITeamInviteRoleType m_CurRoleType;

    /// <summary>
    /// Row pool that only grows; rows past the current data count are hidden rather than destroyed.
    /// </summary>
    private List<TeamInviteRoleItem> m_ItemUIs = new List<TeamInviteRoleItem>();

    private TeamInviteUIPanelType _currType;
    public TeamInviteUIPanelType currType
    {
        get
        {
            return _currType;
        }
        // Updating the title needs m_LblTitle, so assigning currType before the UI has loaded
        // leaves the title untouched, and neither InitializeComponent nor OnUILoadFinish reapplies
        // it. The value is also passed to every row in SetData, which decides what the row's
        // button does.
        set 
        {
            _currType = value;
            if (_currType == TeamInviteUIPanelType.TeamInvite)
            {
                if (m_LblTitle != null)
                {
                    m_LblTitle.text = Localization.Get("STR_YAOQING987");
                }
            }
            else if (_currType == TeamInviteUIPanelType.FlowerChooseTarget)
            {
                if (m_LblTitle != null)
                {
                    m_LblTitle.text = Localization.Get("STR_ZENGSONGDUIXIANG508");
                }
            }
            else if (_currType == TeamInviteUIPanelType.QiuHunUI)
            {
                // QiuHunUI and RequestMarryList share the same title string.
                if (m_LblTitle != null)
                {
                    m_LblTitle.text = Localization.Get("STR_QIUHUNLIEBIAO158");
                }
            }
            else if (_currType == TeamInviteUIPanelType.RequestMarryList)
            {
                if (m_LblTitle != null)
                {
                    m_LblTitle.text = Localization.Get("STR_QIUHUNLIEBIAO158");
                }
            }
        }
    }
    #endregion
    #region UIBase接口
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TeamNewInvite;
    }
    //UI窗口层级
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    /// <summary>
    /// An already open window is closed first, so a second Open reloads the UI and rebuilds the
    /// rows instead of stacking on the old state.
    /// </summary>
    public override void Open()
    {
        if (isOpen() == true)
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_TEAM_INVITE_PATH);
        OpenForm();
    }

    public override void Close()
    {
        // Coroutines on the panel are stopped before the base close tears the window down.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes; otherwise every widget field is looked up, and a missing
    /// child leaves its field null.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_btnClose = GetTMButton(n_btnClose);
        m_NoRequestHint = GetLabel(n_NoRequestHint);
        m_btnNear = GetToggle(n_btnNear);
        m_btnFriend = GetToggle(n_btnFriend);
        m_btnFamily = GetToggle(n_btnFamily);
        m_NoRequest = GetGameObject(n_NoRequest);
        m_HaveRequest = GetGameObject(n_HaveRequest);
        m_RoleItem = GetGameObject(n_RoleItem);
        m_listBox = GetGrid(n_listBox);
        m_LblTitle = GetLabel(n_LblTitle);
    }

    /// <summary>
    /// Setting a toggle's value raises its onChange when the state changes, so the handlers must be
    /// added first; the assignment below then selects the starting tab and sends that tab's first
    /// request through SetType.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        EventDelegate.Add(m_btnNear.onChange, OnNearToggleValueChange);
        EventDelegate.Add(m_btnFriend.onChange, OnFriendToggleValueChange);
        EventDelegate.Add(m_btnFamily.onChange, OnFamilyToggleValueChange);
        var mapSceneUIClass = Global.GetMapSceneUIClass(-1);
        bool isTwo = false;
        switch (mapSceneUIClass)
        {
            case SceneUIClasses.Demon:
            case SceneUIClasses.BloodCastle:
            case SceneUIClasses.KaLiMaTemple:
            case SceneUIClasses.KFMiJiShouHuFuBen:
            case SceneUIClasses.GuZhanChang:
                isTwo = true;
                break;
        }
        // In the scene classes listed above, only the Near tab is offered and it starts selected;
        // elsewhere the Friend tab starts selected.
        if (isTwo)
        {
            m_btnFriend.gameObject.SetActive(false);
            m_btnFamily.gameObject.SetActive(false);
            m_btnNear.value = true;
        }
        else
        {
            m_btnFriend.gameObject.SetActive(true);
            m_btnFamily.gameObject.SetActive(true);
            m_btnFriend.value = true;
        }
        // Twenty hidden rows are made up front; a Set*Datas call with more entries adds the
        // difference, e.g. 25 results add 5 rows.
        for (int i = 0; i < 20; i++)
        {
            GameObject itemGO = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
            itemGO.SetActive(false);
            m_ItemUIs.Add(itemGO.GetComponent<TeamInviteRoleItem>());
        }

    }

    void OnbtnCloseClick(GameObject go)
    {
        Close();
    }
    #endregion
    #region 自定义函数
    /// <summary>
    /// onChange fires both for the toggle turning off and the one turning on, so only the one now
    /// on calls SetType, giving one request per tab switch.
    /// </summary>
    void OnNearToggleValueChange()
    {
        if (m_btnNear.value)
        {
            SetType(UITeamInviteRoleType.NearRole);
        }
    }
    void OnFriendToggleValueChange()
    {
        if (m_btnFriend.value)
        {
            SetType(UITeamInviteRoleType.Friend);
        }
    }
    void OnFamilyToggleValueChange()
    {
        if (m_btnFamily.value)
        {
            SetType(UITeamInviteRoleType.Family);
        }
    }

    private void SetType(UITeamInviteRoleType type)
    {
        // Must be set before the Set*Datas calls below, or their type check would drop the null
        // that clears the list.
        m_CurRoleType = type;
        switch (type)
        {
            case UITeamInviteRoleType.NearRole:
                // Passing null shows the empty state until the reply arrives.
                SetNearDatas(UITeamInviteRoleType.NearRole, null);
                if (currType == TeamInviteUIPanelType.QiuHunUI)
                {
                    // The proposal search sends "roleId:tab" to the server, e.g. role 1001 on the
                    // Friend tab gives "1001:1".
                    string cm = string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)type); 
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_GETSPINSTERHOOD, cm);
                }
                else
                {
                    // For a flower target the search uses SerchType.DuanPai; every other mode uses
                    // Default.
                    TeamUIManager.RequestNearRole(currType == TeamInviteUIPanelType.FlowerChooseTarget ? SerchType.DuanPai : SerchType.Default);
                }
                
                break;
            case UITeamInviteRoleType.Friend:
                SetFriendDatas(UITeamInviteRoleType.Friend, null);
                if (currType == TeamInviteUIPanelType.QiuHunUI)
                {
                    string cm = string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)type); 
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_GETSPINSTERHOOD, cm);
                }
                else
                {
                    FriendsManager.GetNewData(currType == TeamInviteUIPanelType.FlowerChooseTarget ? SerchType.DuanPai : SerchType.Default);
                }
                break;
            case UITeamInviteRoleType.Family:
                // Without a family (Faction 0 or less) no request is made and the empty state
                // shows a join hint. When a family exists the list is not cleared first, so
                // earlier rows stay until the reply arrives.
                if (Global.Data.roleData.Faction <= 0)
                {
                    SetFamilyDatas(UITeamInviteRoleType.Family, null);
                    // Written after SetFamilyDatas, because that call sets its own no-members
                    // hint, which this one replaces.
                    m_NoRequestHint.text = Localization.Get("STR_QINGXIANJIARUYIGE6809");
                }
                else
                {
                    if (currType == TeamInviteUIPanelType.QiuHunUI)
                    {
                        string cm = string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)type); 
                        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_GETSPINSTERHOOD, cm);
                    }
                    else
                    {
                        GameInstance.Game.SpriteGetBangHuiMemberDataList(Global.Data.roleData.Faction, currType == TeamInviteUIPanelType.FlowerChooseTarget ? SerchType.DuanPai : SerchType.Default);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 设置附近玩家数据
    /// </summary>
    /// <param name="datas"></param>
    public void SetNearDatas(UITeamInviteRoleType type, ListRolesData datas)
    {
        if (type != m_CurRoleType) return;

        // Null data, a null list or zero entries show the empty state with the nearby-specific
        // hint.
        if (datas == null || datas.SearchRoleDataList == null || datas.SearchRoleDataList.Count <= 0)
        {
            m_NoRequestHint.text = Localization.Get("STR_MEIYOUKEYAOQINGDE6810");
            m_NoRequest.SetActive(true);
            m_HaveRequest.SetActive(false);
            return;
        }
        m_NoRequest.SetActive(false);
        m_HaveRequest.SetActive(true);

        // A negative or zero difference skips the loop, e.g. 12 results with 20 pooled rows add
        // none, while 23 results add 3.
        int addCount = (datas.SearchRoleDataList != null ? datas.SearchRoleDataList.Count : 0) - m_ItemUIs.Count;
        for (int i = 0; i < addCount; i++)
        {
            GameObject itemGO = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
            m_ItemUIs.Add(itemGO.GetComponent<TeamInviteRoleItem>());
        }
        // Every row is hidden first, so rows left over from a longer earlier list disappear; then
        // the first N are shown and filled.
        m_ItemUIs.ForEach((e) => { e.gameObject.SetActive(false); });
        for (int i = 0; i < datas.SearchRoleDataList.Count; i++)
        {
            m_ItemUIs[i].gameObject.SetActive(true);
            m_ItemUIs[i].SetData(datas.SearchRoleDataList[i], currType);
        }
        // Tells the grid to lay out again, so only the now-active rows are stacked.
        m_listBox.repositionNow = true;
    }

    /// <summary>
    /// Fills the list with proposal-search results; unlike the other setters it has no tab check,
    /// so any reply is shown whatever tab is current.
    /// </summary>
    public void SetSearchSingleDatas(List<SpinsterhoodPlayerData> datas)
    {
        if (datas == null || datas.Count <= 0)
        {
            m_NoRequestHint.text = Localization.Get("STR_MEIYOUMANZUTIAOJIAN466");
            m_NoRequest.SetActive(true);
            m_HaveRequest.SetActive(false);
            return;
        }
        m_NoRequest.SetActive(false);
        m_HaveRequest.SetActive(true);

        int addCount = (datas != null ? datas.Count : 0) - m_ItemUIs.Count;
        for (int i = 0; i < addCount; i++)
        {
            GameObject itemGO = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
            m_ItemUIs.Add(itemGO.GetComponent<TeamInviteRoleItem>());
        }
        m_ItemUIs.ForEach((e) => { e.gameObject.SetActive(false); });
        for (int i = 0; i < datas.Count; i++)
        {
            m_ItemUIs[i].gameObject.SetActive(true);
            m_ItemUIs[i].SetData(datas[i], currType);
        }
        m_listBox.repositionNow = true;
    }

    /// <summary>
    /// 设置好友列表数据
    /// </summary>
    /// <param name="datas"></param>
    public void SetFriendDatas(UITeamInviteRoleType type, List<FriendData> datas)
    {
        if (type != m_CurRoleType) return;
        //筛选已组队的好友
        List<FriendData> newDatas = new List<FriendData>();
        if (datas != null)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                // Kept are entries with FriendType 0 that are online and not in a copy team;
                // everyone else is left out before counting.
                if (datas[i].FriendType == 0 && datas[i].OnlineState == (int)PlayerOnlineStates.ONLINE_STATE_ONLINE && !TeamUIManager.IsPlayerInCopyTeam(datas[i].OtherRoleID))
                {
                    newDatas.Add(datas[i]);
                }
            }
        }

        // The empty state also shows when friends exist but all were filtered out.
        if (newDatas.Count <= 0)
        {
            m_NoRequestHint.text = Localization.Get("STR_MEIYOUKEYAOQINGDE6811");
            m_NoRequest.SetActive(true);
            m_HaveRequest.SetActive(false);
            return;
        }
        m_NoRequest.SetActive(false);
        m_HaveRequest.SetActive(true);

        int addCount = newDatas.Count - m_ItemUIs.Count;
        for (int i = 0; i < addCount; i++)
        {
            GameObject itemGO = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
            m_ItemUIs.Add(itemGO.GetComponent<TeamInviteRoleItem>());
        }
        m_ItemUIs.ForEach((e) => { e.gameObject.SetActive(false); });
        for (int i = 0; i < newDatas.Count; i++)
        {
            m_ItemUIs[i].gameObject.SetActive(true);
            m_ItemUIs[i].SetData(newDatas[i], currType);
        }
        m_listBox.repositionNow = true;
    }
    /// <summary>
    /// 设置家族玩家数据
    /// </summary>
    /// <param name="datas"></param>
    public void SetFamilyDatas(UITeamInviteRoleType type, List<BangHuiMemberData> datas)
    {
        if (type != m_CurRoleType) return;
        //筛选未组队的家族成员
        List<BangHuiMemberData> newDatas = new List<BangHuiMemberData>();
        if (datas != null)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                // Kept are online members not in a copy team, and the player's own role is
                // excluded.
                if (datas[i].OnlineState == (int)PlayerOnlineStates.ONLINE_STATE_ONLINE && !TeamUIManager.IsPlayerInCopyTeam(datas[i].RoleID) && datas[i].RoleID != Global.Data.RoleID)
                {
                    newDatas.Add(datas[i]);
                }
            }
        }
        if (newDatas.Count <= 0)
        {
            m_NoRequestHint.text = Localization.Get("STR_MEIYOUKEYAOQINGDE6812");
            m_NoRequest.SetActive(true);
            m_HaveRequest.SetActive(false);
            return;
        }
        m_NoRequest.SetActive(false);
        m_HaveRequest.SetActive(true);


        int addCount = newDatas.Count - m_ItemUIs.Count;
        for (int i = 0; i < addCount; i++)
        {
            GameObject itemGO = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
            m_ItemUIs.Add(itemGO.GetComponent<TeamInviteRoleItem>());
        }
        m_ItemUIs.ForEach((e) => { e.gameObject.SetActive(false); });
        for (int i = 0; i < newDatas.Count; i++)
        {
            m_ItemUIs[i].gameObject.SetActive(true);
            m_ItemUIs[i].SetData(newDatas[i], currType);
        }
        m_listBox.repositionNow = true;
    } 
    #endregion

}
