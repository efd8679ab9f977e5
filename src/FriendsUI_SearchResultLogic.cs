/*
 * Hosts the search result list in a full-screen window over a blurred background. SetData tells
 * the embedded FriendRecommendPart which source the results belong to and refreshes it. It then
 * fills the placeholder, description and title text, checking the shared
 * Global.Data.FriendRecommendDataList for emptiness. Closing clears that shared list, notifies
 * SystemHelpMgr and releases the blur texture; a click on the mask also closes the window.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;

public class FriendsUI_SearchResultLogic : SelroRel
{

    #region Control Names
    protected const string Mask = "Mask";
    protected const string FriendRecommendUI = "FriendRecommendUI";
    #endregion

    #region Control Variables
    protected UITexture m_Mask;
    protected GameObject m_FriendRecommendUI;
    #endregion

    private FriendRecommendPart mFriendsListUI;
    private FriendsSearchResultDataSource mDataSourceType;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FriendUISearchResult;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_Friends_SearchResultPath);
        OpenForm();
    }

    public override void Close()
    {
        //清掉服务器数据
        if(null != Global.Data.FriendRecommendDataList)
        {
            // After this clear, a later SetData reports an empty result until
            // FriendRecommendDataList is filled again.
            Global.Data.FriendRecommendDataList.Clear();
        }
        // Marks FriendRecommendPart inactive for the help system before the window closes.
        SystemHelpMgr.OnAction(UIObjIDs.FriendRecommendPart, HelpStateEvents.Inactived);
        base.Close();
        if (m_Mask && m_Mask.mainTexture)
        {
            UIEventListener.Get(m_Mask.gameObject).onClick = null;
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Mask.mainTexture as RenderTexture);
            m_Mask.mainTexture = null;
        }
    }

	protected override void InitializeComponent(bool bSuccess){
	   if(!bSuccess){
		   Close();
		   return;
	   }
		m_Mask = GetUITexture(Mask);
		m_FriendRecommendUI = GetGameObject(FriendRecommendUI);
        mFriendsListUI = m_FriendRecommendUI.GetComponent<FriendRecommendPart>();
        if (m_Mask != null && m_Mask.mainTexture == null)
        {
            m_Mask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
	}

    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitCtrl();
        InitTextInPrefabs();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }

    public override void Release()
    {
        base.Release();
    }

    private void InitCtrl()
    {
        UIEventListener.Get(m_Mask.gameObject).onClick = delegate(GameObject go)
        {
            Close();
        };
    }


    private void InitTextInPrefabs()
    {
    }

    public void SetData(FriendsSearchResultDataSource dataSourceType, SearchFriendData searchData)
    {
        mDataSourceType = dataSourceType;
        mFriendsListUI.SetFriendSearchDataSource(dataSourceType);
        // The list is refreshed before the emptiness check below; the check reads
        // Global.Data.FriendRecommendDataList.
        mFriendsListUI.RefreshCecommendList();

        string szNoFriendData = Localization.Get("STR_DANGQIANZANWUKETIAN5977");
        bool hasData = Global.Data.FriendRecommendDataList != null && Global.Data.FriendRecommendDataList.Count > 0;
        // A null or empty result list shows the placeholder, whose text names the list type
        // obtained from FriendsManager.
        mFriendsListUI.noFriendObj.gameObject.SetActive(!hasData);

        if (!hasData)
        {
            mFriendsListUI._NoFriendMiaoShu.text = string.Format(szNoFriendData, FriendsManager.GetNameStrByFriendType(dataSourceType));
        }

        string szJobLabel = Localization.Get("STR_QINGZAIZUOCEGOUXUAN6001");
        mFriendsListUI._MiaoShu.text = string.Format(szJobLabel, FriendsManager.GetNameStrByFriendType(dataSourceType));

        // Plain friend searches get one title; enemy and shield searches share the other.
        mFriendsListUI._TitleLb.text = (dataSourceType == FriendsSearchResultDataSource.SearchFriends ? Localization.Get("STR_YIJIANZHENGYOU412") : Localization.Get("STR_SOUSUOJIEGUO6002"));
    }
}
