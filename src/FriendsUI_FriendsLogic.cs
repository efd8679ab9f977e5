/*
 * Drives the friends-list window. Opening loads its UI by path. InitializeComponent binds the
 * controls and registers an activity tip handler, which Close later unregisters. OnUILoadFinish
 * then wires the FriendsPartPage callbacks and does the first refresh. The page raises events for
 * chat, menus, confirmations and recommendations, and this class answers them by opening other
 * windows or calling game actions. Confirmation values wait in fields between the event that opens
 * a message box and the box's callback.
 */
using ProtoBuf;
using Server.Data;
using System;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using RalroTia;
using AldaRix.Common;
using AldaRix.UIEngine;

public class FriendsUI_FriendsLogic : SelroRel
{
    const string n_FriendsPartPage = "FriendsPartPage";
    const string n_redPoint = "redPoint";
    const string n_btnRequestList = "btnRequestList";

    GameObject m_FriendsPartPage;
    GameObject m_redPoint;
    TMButton m_btnRequestList;


    FriendsPartPage page;

    #region DELETE FRIEND RELATIVE FIELD
    /// <summary>
    /// Set by ShowConfirmWinCallback and read back only when the player confirms the message box.
    /// </summary>
    private long DbID; //好友好友表ID
    private int OperType; //0: 删除好友,1: 添加好友
    private int SubOperType; //0: 好友 1: 屏蔽 2: 敌敌
    #endregion

    ///<summary>
    ///亲密度详情相关
    ///<summary>
    GameObject m_QinMiDuDetailGO;
    UILabel m_QinMiDuDetailLb;
    TMButton m_QinMiDuDetailClose;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FriendUIFriends;
    }

    public FriendsUI_FriendsLogic()
    {
    }

    private string RoleName = string.Empty;

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Reopening an open window first runs Close, which unregisters the activity tip handler,
        // so InitializeComponent can register it again without a second copy.
        if (isOpen())
        {
            this.Close();
        }
        base.Open();
        if (ShareManager.ShareOpen)
        {
            // Friend info is requested from the platform SDK only when ShareManager.ShareOpen is
            // set.
            Msdk.WGPlatformUnity.MsdkGetFriendsInfo();
        }
        LoadUIByPath(UIConst.UI_Friends_FriendsPath);
        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenFriends");
    }
    
    public override void Close()
    {
        ActivityTipManager.UnRegActivityTipItem((int)E_ServerActive.ServerActive_MFriend, FriendApplyActivityTipHandler);
        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes itself and returns before binding anything. On success
    /// the tip handler is registered, page is taken from FriendsPartPage, and the text label's
    /// literal backslash-n sequences are turned into real line breaks.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_FriendsPartPage = GetGameObject(n_FriendsPartPage);  
        m_redPoint = GetGameObject(n_redPoint);
        m_btnRequestList = GetTMButton(n_btnRequestList);  
        ActivityTipManager.RegActivityTipItem((int)E_ServerActive.ServerActive_MFriend, FriendApplyActivityTipHandler);
        page = m_FriendsPartPage.GetComponent<FriendsPartPage>();

        //亲密度详情
        m_QinMiDuDetailGO = GetGameObject("QinMiDuDetailGO");
        m_QinMiDuDetailLb = GetLabel("QinMiDuDetailLb");
        m_QinMiDuDetailClose = GetTMButton("QinMiDuDetailClose");
        m_QinMiDuDetailLb.text = Localization.Get("STR_QinMiDu_Detail").Replace("\\n","\n");
        m_QinMiDuDetailClose.MouseLeftButtonUp = (GameObject e)=>
        {
            SetQinMiDuDetailActive(false);
        };
    }

    /// <summary>
    /// Runs after InitializeComponent has set page, since every callback below is attached to it
    /// and RefreshData reads it at the end.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.InitCtrl();
        this.InitTextInPrefabs();


        //PageType--列表类型(F：FriendsListPage  E:FriendsSearchResultPage)
        page.PageType = (byte)Server.Data.FriendType.Friend;
        page.InitTextInPrefabs();
        page.RefreshStatus = false;

        page.SearchEventHandler = this.SearchEventHandler;
        page.ShowChatBoxCallback = (s, e) =>
        {
            // Only IDType 1 is handled. This window and both public bars are closed before the
            // private chat opens with e.Data, which must be a RoleData or the cast throws.
            if (e.IDType == 1) //小贴纸
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUIFriends, false);
                if (GameUIFrameLogic.GetInstance().m_iPublicUILogic != null)
                {
                    GameUIFrameLogic.GetInstance().m_iPublicUILogic.ClosePublic();
                }
                if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null)
                {
                    GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.ClosePublic();
                }
                PlayZone.GetInstance().ShowPrivateChatUI((RoleData)e.Data);
            }
        };
        page.ShowMenu = (s, e) =>
        {
            GTxtFrindMenuPart panel = e.Data as GTxtFrindMenuPart;
            // The depth is two above the page's panel, so the menu draws over the list once it is
            // parented under the page.
            panel.gameObject.GetComponent<UIPanel>().depth = page.panel.depth + 2;
            U3DUtils.AddChild(page.gameObject, panel.gameObject);
        };
        page.ShowConfirmWinCallback = (s, e) =>
        {
            // Values go into fields instead of locals because the MessageBox callback reads them
            // when the player confirms. Opening another confirmation before answering replaces
            // them, and the latest values are used.
            DbID = e.MyID;
            OperType = e.Flag;
            SubOperType = e.IDType;
            RoleName = e.Title;
            // Convert.ToInt32 turns a null Data into 0 and throws on a value it cannot convert.
            var sid = Convert.ToInt32(e.Data);
            #region SHOW CONFIRM WIN
            string str = string.Empty;
            if (e.Flag == 0)
            {
                str = Localization.Get("STR_QUEDINGYAOJIANGGAIYONG5989");
            }
            else if (e.Flag == 1)
            {
                string txt = string.Empty;
                // A SubOperType outside 0 to 2 leaves txt empty, so only the two surrounding texts
                // are shown.
                switch (SubOperType)
                {
                    case 0: txt = Localization.Get("STR_HAOYOU978"); break;
                    case 1: txt = Localization.Get("STR_PINGBI1712"); break;
                    case 2: txt = Localization.Get("STR_SUDI51"); break;
                }
                str = Localization.Get("STR_DUIFANGYIZAININDE5990") + txt + Localization.Get("STR_LIEBIAO5988");
            }              
            TMUITool.MessageBox(str, delegate(GameObject o)
            {
                // A Flag other than 0 or 1 shows an empty message, and confirming it does nothing.
                if (OperType == 0)
                {
                    GameInstance.Game.SpriteRemoveFriend(DbID);
                }
                else if (OperType == 1)
                {
                    GameInstance.Game.SpriteAddFriendByID(DbID, sid, SubOperType);
                }
            }, null);
            #endregion
        };
        page.ShowRecommendWinCallback = (s, e) =>
        {
            // Recommendation data is requested before the search-result window is opened.
            FriendsManager.GetRecommendData();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUISearchResult, true);
        };
        page.qinMiDuDelegate = OnQinMiDuClick;
        this.RefreshData();
    }

    public override void Release()
    {
        base.Release();
    }

    private void InitCtrl()
    {
        m_btnRequestList.MouseLeftButtonUp = (e) =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUIRequestList, true);
        };
     
    }

    private void InitTextInPrefabs()
    {
    }

    void SearchEventHandler(object sender, DPSelectedItemEventArgs e)
    {
        // The search window is opened first so its instance exists to be fetched. The as cast
        // gives null if that instance is of another type.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUISearch, true);
        FriendsUI_SearchLogic s = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendUISearch) as FriendsUI_SearchLogic;
        s.SetData(FriendsSearchResultDataSource.SearchFriends);  
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="refresh"></param>
    public void RefreshData(bool refresh = false)
    {
        // A true result from the page hides the request-list button, and a false result shows it.
        bool result =  page.RefreshItemsListPerpage(refresh);
        m_btnRequestList.gameObject.SetActive(!result);
        this.RefreshFriendRequestRedPoint();
    }
    /// <summary>
    /// 检查申请列表是否为空并刷新红点
    /// </summary>
    public void RefreshFriendRequestRedPoint()
    {
    }
    /// <summary>
    /// 添加列表条目
    /// </summary>
    /// <param name="data"></param>
    public void AddItem(FriendData data)
    {
        page.AddFriendItem(data);
    }
    public void FriendApplyActivityTipHandler(int type, ActivityTipItem e)
    {
        // The red point follows the tip item's IsActive. Nothing happens when the red point was
        // never bound.
        if (m_redPoint != null)
        {
            m_redPoint.SetActive(e.IsActive);
        }
    }

    #region 亲密度相关
    private void OnQinMiDuClick(GameObject go)
    {
        SetQinMiDuDetailActive(true);
    }
    private void SetQinMiDuDetailActive(bool active)
    {
        m_QinMiDuDetailGO.SetActive(active);
    }
    #endregion
}
