/*
 * Shows a selectable list of candidate roles under three tabs (nearby roles, friends and guild
 * members), with the title set by which feature opened the window. Selecting a tab calls SetType,
 * which records the current tab, clears the list and asks the server for that tab's roles. Replies
 * come back through the public Set*Datas methods, which drop any data whose tab is no longer
 * current. The three methods share one pool of row items under the grid: 20 are built at load and
 * more are added when a list is longer. In certain scene classes only the nearby tab is offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

using Server.Data;
using UnityEngine;
public class SearchSingleRoleListUILogic : SelroRel
{
    #region UI组件名
    protected const string n_btnClose = "btnClose";
    protected const string n_NoRequestHint = "NoRequestHint";
    protected const string n_btnNear = "btnNear";
    protected const string n_btnFriend = "btnFriend";
    protected const string n_btnFamily = "btnFamily";
    protected const string n_NoRequest = "NoRequest";
    protected const string n_HaveRequest = "HaveRequest";
    protected const string n_RoleItem = "RoleItem";
    protected const string n_listBox = "listBox";
    protected const string n_LblTitle = "LblTitle";
    #endregion

    #region UI组件变量
    protected TMButton m_btnClose;
    protected UILabel m_NoRequestHint;
    protected UIToggle m_btnNear;
    protected UIToggle m_btnFriend;
    protected UIToggle m_btnFamily;
    protected GameObject m_NoRequest;
    protected GameObject m_HaveRequest;
    protected GameObject m_RoleItem;
    protected UIGrid m_listBox;
    protected UILabel m_LblTitle;
    #endregion

    #region 当前列表模式
    /// <summary>
    /// The numeric value is sent to the server in SetType, so the order of these members is part of
    /// the request format.
    /// </summary>
    public enum UITeamInviteRoleType
    {
        NearRole=0,
        Friend,
        Family,
    }

    /// <summary>
    /// Set*Datas compare their type argument against this field, so a late reply for a tab the user
    /// has left is ignored.
    /// </summary>
    private UITeamInviteRoleType m_CurRoleType = UITeamInviteRoleType.NearRole;
    #endregion

    #region 当前界面打开类型
    private TeamInviteUIPanelType _currType;
    /// <summary>
    /// The setter sets the title only for the three listed panel types; any other value leaves the
    /// title as it was. The null checks allow the property to be set before the label is bound.
    /// </summary>
    public TeamInviteUIPanelType currType
    {
        get { return _currType; }
        set {
            _currType = value;

            if (_currType == TeamInviteUIPanelType.TeamUI)
            {
                if (null != m_LblTitle)
                {
                    m_LblTitle.text = Localization.Get("STR_YAOQING987");//"邀请";
                }
            }
            else if (_currType == TeamInviteUIPanelType.FlowerChooseTarget)
            {
                if (null != m_LblTitle)
                {
                    m_LblTitle.text = Localization.Get("STR_ZENGSONGDUIXIANG508");//"赠送对象";
                }
            }
            else if (_currType== TeamInviteUIPanelType.QiuHunUI)
            {
                if (null != m_LblTitle)
                {
                    m_LblTitle.text = Localization.Get("STR_JIEHUNDUIXIANG526");//"结婚对象";
                }
            }
        }
    }
    #endregion

    #region 列表数据
    /// <summary>
    /// One pool reused by every tab; rows are hidden, never destroyed, when a list shrinks.
    /// </summary>
    List<TeamInviteRoleItem> m_ItemUIs = new List<TeamInviteRoleItem>();
    #endregion

    #region 界面基本构造函数
    /// <summary>
    /// 整个UI的唯一标
    /// </summary>
    /// <returns></returns>
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_SingleRoleListUI;
    }
    /// <summary>
    /// UI层级
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;//正常
    }
    public override void Open()
    {
        if (this.isOpen())
        {
            Close();
        }

        base.Open();

        this.LoadUIByPath(UIConst.UI_TEAM_INVITE_PATH);
        OpenForm();
    }
    public override void Close()
    {       
        // Coroutines running on the panel are stopped before the base close tears the window down.
        if (null != aTmUIPanel)
        {
            this.aTmUIPanel.StopAllCoroutines();
        }
        base.Close();        
    }
    protected override void InitializeComponent(bool bSuccess)
    {

        if (!bSuccess)
        {
            Close();
            return;
        }


        this.m_btnClose = this.GetTMButton(SearchSingleRoleListUILogic.n_btnClose);
        this.m_NoRequestHint = this.GetLabel(SearchSingleRoleListUILogic.n_NoRequestHint);
        this.m_btnNear = this.GetToggle(SearchSingleRoleListUILogic.n_btnNear);
        this.m_btnFriend = this.GetToggle(SearchSingleRoleListUILogic.n_btnFriend);
        this.m_btnFamily = this.GetToggle(SearchSingleRoleListUILogic.n_btnFamily);
        this.m_NoRequest = this.GetGameObject(SearchSingleRoleListUILogic.n_NoRequest);
        this.m_HaveRequest = this.GetGameObject(SearchSingleRoleListUILogic.n_HaveRequest);
        this.m_RoleItem = this.GetGameObject(SearchSingleRoleListUILogic.n_RoleItem);
        this.m_listBox = this.GetGrid(SearchSingleRoleListUILogic.n_listBox);
        this.m_LblTitle = this.GetLabel(SearchSingleRoleListUILogic.n_LblTitle);

    }
    /// <summary>
    /// The event handlers are attached here, after loading, rather than in InitializeComponent.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        EventDelegate.Add(m_btnNear.onChange,OnNearToggleValueChange);
        EventDelegate.Add(m_btnFriend.onChange, OnFriendToggleValueChange);
        EventDelegate.Add(m_btnFamily.onChange, OnFamilyToggleValueChange);

        SceneUIClasses curSceneUIClasses = Global.GetMapSceneUIClass(-1);
        bool deleteFirend = false;

        // These five scene classes hide the friend and guild tabs and select the nearby tab; every
        // other scene selects the friend tab. In NGUI, setting value raises onChange when the
        // state changes, and that loads the selected tab.
        switch (curSceneUIClasses)
        {
            case SceneUIClasses.Demon:
                deleteFirend = true;
                break;
            case SceneUIClasses.BloodCastle:
                deleteFirend = true;
                break;
            case SceneUIClasses.KaLiMaTemple:
                deleteFirend = true;
                break;
            case SceneUIClasses.KFMiJiShouHuFuBen:
                deleteFirend = true;
                break;
            case SceneUIClasses.GuZhanChang:
                deleteFirend = true;
                break;
            default:
                deleteFirend = false;
                break;
        }

        if (deleteFirend)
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

        // Twenty inactive rows are pre-built so the common list sizes need no instantiation later.
        for (int i = 0; i < 20; i++)
        {
            GameObject item = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
            item.SetActive(false);
            m_ItemUIs.Add(item.GetComponent<TeamInviteRoleItem>());
        }
    }
    #endregion

    #region 功能响应
    void OnbtnCloseClick(GameObject go)
    {
        this.Close();
    }
    /// <summary>
    /// 附近队友界面
    /// </summary>
    void OnNearToggleValueChange()
    {
        // onChange fires for the toggle being switched off as well, so only the newly selected tab
        // reloads.
        if (m_btnNear.value)
        {
            SetType(UITeamInviteRoleType.NearRole);
        }
    }
    /// <summary>
    /// 好友界面
    /// </summary>
    void OnFriendToggleValueChange()
    {
        if (m_btnFriend.value)
        {
            SetType(UITeamInviteRoleType.Friend);
        }
    }
    /// <summary>
    /// 帮会界面
    /// </summary>
    void OnFamilyToggleValueChange()
    {
        if (m_btnFamily.value)
        {
            SetType(UITeamInviteRoleType.Family);
        }
    }
    #endregion

    private void SetType(UITeamInviteRoleType type)
    {
        m_CurRoleType = type;
        switch (type)
        {
            case UITeamInviteRoleType.NearRole:
                {
                    // Passing null shows the empty state at once, before the server reply replaces
                    // it.
                    SetNearDatas(UITeamInviteRoleType.NearRole, null);
                    break;
                }
            case UITeamInviteRoleType.Friend:
                {
                    SetFriendDatas(UITeamInviteRoleType.Friend, null);
                    break;
                }
            case UITeamInviteRoleType.Family:
                {
                    // With no guild (Faction 0 or below) the empty state gets a specific hint, and
                    // no server request is made.
                    if (Global.Data.roleData.Faction <= 0)
                    {
                        SetFamilyDatas(UITeamInviteRoleType.Family, null);
                        m_NoRequestHint.text = Localization.Get("STR_QINGXIANJIARUYIGE6809");
                        return;
                    }
                    break;
                }
            default:
                break;
        }

        // The query is "roleId:tabValue"; for example role 100 on the friend tab sends "100:1".
        string param = string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)type);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_GETSPINSTERHOOD, param);
    }

    /// <summary>
    /// 设置附近人列表内容
    /// </summary>
    /// <param name="datas"></param>
    public void SetNearDatas(UITeamInviteRoleType type, ListRolesData datas)
    {
        if (type != m_CurRoleType)
        {
            return;
        }

        // A null reply, a null list or an empty list all show the same empty-state hint.
        if (null == datas || null == datas.SearchRoleDataList || datas.SearchRoleDataList.Count <= 0)
        {
            m_NoRequestHint.text = Localization.Get("STR_MEIYOUKEYAOQINGDE6810");
            m_NoRequest.SetActive(true);
            m_HaveRequest.SetActive(false);
        }
        else
        {
            m_NoRequest.SetActive(false);
            m_HaveRequest.SetActive(true);

            // The pool grows only when the list is longer than the pool: 25 entries against 20
            // rows adds 5, while 12 entries gives a negative diff and adds none.
            int diff = (null == datas.SearchRoleDataList ? 0 : datas.SearchRoleDataList.Count) - m_ItemUIs.Count;
            for (int i = 0; i < diff; i++)
            {
                GameObject item = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
                m_ItemUIs.Add(item.GetComponent<TeamInviteRoleItem>());
            }
            // Every row is hidden first, then only the first N are shown, so rows left over from a
            // longer earlier list disappear.
            m_ItemUIs.ForEach((e) => {
                e.gameObject.SetActive(false);
            });
            for (int i = 0; i < datas.SearchRoleDataList.Count; i++)
            {
                m_ItemUIs[i].gameObject.SetActive(true);
                m_ItemUIs[i].SetData(datas.SearchRoleDataList[i], this.currType);
            }

            // repositionNow makes the NGUI grid lay out its children again on its next update.
            m_listBox.repositionNow = true;
        }
    }

    /// <summary>
    /// 设置好友列表内容
    /// </summary>
    /// <param name="datas"></param>
    public void SetFriendDatas(UITeamInviteRoleType type, List<FriendData> datas)
    {
        if (type != m_CurRoleType)
        {
            return;
        }

        List<FriendData> friendDatas = new List<FriendData>();
        if (null != datas)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                // A friend is kept only with FriendType 0 and OnlineState 1 and when
                // IsPlayerInCopyTeam is false; null input yields an empty list and the empty-state
                // hint.
                if (datas[i].FriendType == 0 && datas[i].OnlineState == 1 && !TeamUIManager.IsPlayerInCopyTeam(datas[i].OtherRoleID))
                {
                    friendDatas.Add(datas[i]);
                }
            }
        }

        if (friendDatas.Count <= 0)
        {
            // Each tab uses its own localized empty hint.
            m_NoRequestHint.text = Localization.Get("STR_MEIYOUKEYAOQINGDE6811");
            m_NoRequest.SetActive(true);
            m_HaveRequest.SetActive(false);
        }
        else
        {
            m_NoRequest.SetActive(false);
            m_HaveRequest.SetActive(true);

            int diff = friendDatas.Count - m_ItemUIs.Count;
            for (int i = 0; i < diff; i++)
            {
                GameObject item = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
                m_ItemUIs.Add(item.GetComponent<TeamInviteRoleItem>());
            }
            m_ItemUIs.ForEach((e) => {
                e.gameObject.SetActive(false);
            });
            for (int i = 0; i < friendDatas.Count; i++)
            {
                m_ItemUIs[i].gameObject.SetActive(true);
                m_ItemUIs[i].SetData(friendDatas[i], this.currType);
            }

            m_listBox.repositionNow = true;

        }
    }

    /// <summary>
    /// 设置帮会成员列表内容
    /// </summary>
    /// <param name="datas"></param>
    public void SetFamilyDatas(UITeamInviteRoleType type, List<BangHuiMemberData> datas)
    {
        if (type != m_CurRoleType)
        {
            return;
        }

        List<BangHuiMemberData> familyDatas = new List<BangHuiMemberData>();
        if (null != datas)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                // A guild member is kept only if online, not matched by IsPlayerInCopyTeam, and
                // not the player themselves.
                if (datas[i].OnlineState == 1 && !TeamUIManager.IsPlayerInCopyTeam(datas[i].RoleID) && datas[i].RoleID != Global.Data.RoleID)
                {
                    familyDatas.Add(datas[i]);
                }
            }
        }

        if (familyDatas.Count <= 0)
        {
            m_NoRequestHint.text = Localization.Get("STR_MEIYOUKEYAOQINGDE6812");
            m_NoRequest.SetActive(true);
            m_HaveRequest.SetActive(false);
        }
        else
        {
            m_NoRequest.SetActive(false);
            m_HaveRequest.SetActive(true);

            // The pool is grown and refilled the same way as in SetNearDatas.
            int diff = familyDatas.Count - m_ItemUIs.Count;
            for (int i = 0; i < diff; i++)
            {
                GameObject item = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
                m_ItemUIs.Add(item.GetComponent<TeamInviteRoleItem>());
            }
            m_ItemUIs.ForEach((e) => {
                e.gameObject.SetActive(false);
            });
            for (int i = 0; i < familyDatas.Count; i++)
            {
                m_ItemUIs[i].gameObject.SetActive(true);
                m_ItemUIs[i].SetData(familyDatas[i], this.currType);
            }

            m_listBox.repositionNow = true;
        }
    }
}
