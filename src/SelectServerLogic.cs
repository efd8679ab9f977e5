using System;
using System.Collections.Generic;
using System.Text;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 选择服务器逻辑
/// </summary>
public class SelectServerLogic : SelroRel
{
    #region Constant
    /// <summary>每页最大服务器个数</summary>
    public const int PAGE_MAX_SIZE = 20;
    /// <summary>我的服务器列表显示新的方式</summary>
    public const bool MY_SERVER_LIST_IS_NEW = false;
    //////////////////////////////////////////////////////////////////////////
    // UI Components
    //////////////////////////////////////////////////////////////////////////
    private const string BtnEnterServer = "BtnEnterServer";    // 进入服务器按钮
    private const string BtnTuiJian = "BtnTuiJian";    // 推荐服务器

    private const string BtnClose = "BtnClose";           // 关闭按钮

    private const string LabelInput = "LabelInput";    // Input tips

    private const string LastLoginLabel = "LastLoginLabel";    // 上次登录
    private const string AllServerLabel = "AllServerLabel";    // 所有服务器
    private const string TxtEnterServer = "TxtEnterServer";    // 进入服务器
    // 各个标签
    private const string TagLabel1 = "TagLabel1";
    private const string TagLabel2 = "TagLabel2";
    private const string TagLabel3 = "TagLabel3";
    private const string TagLabel4 = "TagLabel4";

    private const string XuanFuTotalServerItem = "XuanFuTotalServerItem";
    private const string XuanFuServerItem = "XuanFuServerItem";
    private const string PnlItemServersWidget = "PnlItemServersWidget";
    private const string EachItemList = "EachItemList";
    private const string EachItemListScrollView = "PnlItemServers";
    private const string LastServersList = "LastServersList";
    private const string Input = "Input";
    private const string TotalItemList = "TotalItemList";
    private const string CloseBak = "CloseBak";
    private const string Background = "Background";
    private const string FriendsItemList = "FriendsItemList";
    private const string MyServerItemList = "MyServerItemList";
    private const string FriendItem = "FriendItem";
    private const string NoFriendState = "NoFriendState";
    private const string MyServerItem = "MyServerItem";
    private const string MyServerItemHead = "MyServerItemHead";
    private const string ServerItem1 = "ServerItem1";
    private const string ServerItem2 = "ServerItem2";
    private const string ShaerBtn1 = "ShaerBtn1";
    private const string ShaerBtn2 = "ShaerBtn2";
    #endregion

    #region UI Variables

    private TMButton m_BtnEnterServer;      // 进入服务器
    private TMButton m_BtnTuiJian;      // 推荐服务器
    private TMButton m_BtnClose;            // 关闭按钮
    private UILabel m_LabelInput;            // Input tips
    private UILabel m_LastLoginLabel;    // 上次登录
    private UILabel m_AllServerLabel;    // 所有服务器
    private UILabel m_TxtEnterServer;    // 进入服务器
    private UILabel m_TagLabel1;
    private UILabel m_TagLabel2;
    private UILabel m_TagLabel3;
    private UILabel m_TagLabel4;
    private GameObject m_XuanFuTotalServerItem;
    private GameObject m_XuanFuServerItem;
    private GameObject m_PnlItemServersWidget;
    private UIGrid m_EachItemList;
    private UIScrollView m_EachItemListScrollView;
    private UITable m_LastServersList;
    private UIInput m_Input;
    private UIGrid m_TotalItemList;
    private UISprite m_CloseBak;
    private UITexture m_Background;
    private UITable m_FriendsItemList;
    private UIGrid m_MyServerItemList;
    private GameObject m_FriendItem;//好友prefab
    private GameObject m_NoFriendState;
    private GameObject m_MyServerItem;//我的服务器prefab
    private GameObject m_MyServerItemHead;
    private GameObject m_ServerItem1;
    private GameObject m_ServerItem2;
    private TMButton m_ShaerBtn1;
    private TMButton m_ShaerBtn2;
    #endregion
    public static DPSelectedItemEventHandler DPSelectedItem;
    #region Variables

    private List<string> disCharacter;

    private List<SelectServerTotalItem> mTotalServerItems = new List<SelectServerTotalItem>();

    // 当前展示的服务器列表
    private List<SelectServerItem> mServerItems = new List<SelectServerItem>();

    // 记录的服务器列表(Top 3)
    private List<SelectServerItem> mRecordServerItems = new List<SelectServerItem>();
    private List<MyServerInGameItem> listMyServerItems = new List<MyServerInGameItem>();

    // 游戏中的好友列表
    private List<MyFriendInGameItem> myFriendInGameList = new List<MyFriendInGameItem>();
    #endregion

    #region UIBaseLogic Function
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_SelectServer;
    }
    public override void Open()
    {
        base.Open();
        LoadUIByPath(UIConst.UI_SELECTSERVER_PATH);
        OpenForm();
    }

	// 初始化控件
	protected override void InitializeComponent(bool bSuccess)
	{
        base.InitializeComponent(bSuccess);

	    m_BtnEnterServer = GetTMButton(BtnEnterServer);
	    m_BtnTuiJian = GetTMButton(BtnTuiJian);
	    m_BtnClose = GetTMButton(BtnClose);

        m_LabelInput = GetLabel(LabelInput);

	    m_LastLoginLabel = GetLabel(LastLoginLabel);
	    m_AllServerLabel = GetLabel(AllServerLabel);
	    m_TxtEnterServer = GetLabel(TxtEnterServer);
        m_TagLabel1 = GetLabel(TagLabel1);
        m_TagLabel2 = GetLabel(TagLabel2);
        m_TagLabel3 = GetLabel(TagLabel3);
        m_TagLabel4 = GetLabel(TagLabel4);

        m_XuanFuTotalServerItem = GetGameObject(XuanFuTotalServerItem);
        m_XuanFuServerItem = GetGameObject(XuanFuServerItem);
        m_PnlItemServersWidget = GetGameObject(PnlItemServersWidget);
        m_EachItemList = GetGrid(EachItemList);
        m_EachItemListScrollView = GetUIScrollView(EachItemListScrollView);
        m_LastServersList = GetTable(LastServersList);
        m_Input = GetUIInput(Input);
        m_TotalItemList = GetGrid(TotalItemList);
        m_CloseBak = GetSprite(CloseBak);
        m_Background = GetUITexture(Background);
        m_FriendItem = GetGameObject(FriendItem);
         m_FriendsItemList = GetTable(FriendsItemList);
        m_MyServerItemList = GetGrid(MyServerItemList);
        m_NoFriendState=GetGameObject(NoFriendState);
        m_MyServerItem = GetGameObject(MyServerItem);
        m_MyServerItemHead = GetGameObject(MyServerItemHead);
        m_ServerItem1 = GetGameObject(ServerItem1);
        m_ServerItem2 = GetGameObject(ServerItem2);
        m_ShaerBtn1=GetTMButton(ShaerBtn1);
        m_ShaerBtn2=GetTMButton(ShaerBtn2);
	}

    // 控件初始化完毕
	protected override void OnUILoadFinish(bool bSuccess)
    {
        disCharacter = ConfigSystemParam.GetDisCharServerList();
		InitStaticLabelStr();
        InitListener();
        LoginLogic loginUIInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
        if (loginUIInstance != null)
        {
            WindowDepth = loginUIInstance.WindowDepth+1;
        }
        RefreshTotalServerItems();
        showDefaultServerItems();
    }

    private void showDefaultServerItems()
    {
        if (mTotalServerItems.Count > 0)
        {
            SelectServerTotalItem selectItem = null;

            if (Global.Data != null && Global.Data.ServerData != null && Global.Data.ServerData.RecordServerInfos != null && Global.Data.ServerData.RecordServerInfos.Count > 0)
            {
                // 选中我的服务器
                selectItem = getSelectServerTotalItem(EnumServerItemType.TYPE_MY_SERVER);
            }
            else if (Global.Data != null && Global.Data.ServerData != null && Global.Data.ServerData.LastServer != null)
            {
                BuffServerInfo lastServerInfo = Global.Data.ServerData.LastServer;
                bool hasZhuanShu = Global.Data.ServerData.IsZhuanShuUser(lastServerInfo.zhuanshuid);

                if (!string.IsNullOrEmpty(lastServerInfo.zhuanshuid) && (hasZhuanShu == true))
                {
                    SelectServerTotalItem zhuanShuItem = mTotalServerItems.Find(
                        delegate(SelectServerTotalItem x)
                        {
                            return x.zhuanShuInfo != null &&
                                 !string.IsNullOrEmpty(x.zhuanShuInfo.id) &&
                                 x.zhuanShuInfo.id.Equals(lastServerInfo.zhuanshuid);
                        });

                    selectItem = zhuanShuItem;

                    if (selectItem == null && mTotalServerItems.Count > 1)
                    {
                        //推荐服务器
                        selectItem = getSelectServerTotalItem(EnumServerItemType.TYPE_TUI_JIAN);
                    }
                }
                else
                {
                    if (mTotalServerItems.Count > 1)
                    {
                        //推荐服务器
                        selectItem = getSelectServerTotalItem(EnumServerItemType.TYPE_TUI_JIAN);
                    }
                }
            }
            else
            {
                if (mTotalServerItems.Count > 1)
                {
                    //推荐服务器
                    selectItem = getSelectServerTotalItem(EnumServerItemType.TYPE_TUI_JIAN);
                }
            }

            if (selectItem != null)
            {
                selectItem.IsSelect = true;
                GameObject selectGb = selectItem.gameObject;
                OnTotalServerItemsClick(selectGb);
            }
        }
    }

    /// <summary>
    /// 选中服务器类型
    /// </summary>
    /// <param name="EnumItemType">分类类型</param>
    /// <returns></returns>
    private SelectServerTotalItem getSelectServerTotalItem(EnumServerItemType EnumItemType)
    {
        for (int i = 0; i < mTotalServerItems.Count; ++i)
        {
            if (mTotalServerItems[i].EnumItemType == EnumItemType)
            {
                return mTotalServerItems[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 选中服务器的行数
    /// </summary>
    /// <param name="serverInfo">服务器</param>
    /// <param name="tagIndex">所在分类的行数</param>
    /// <returns></returns>
    private SelectServerTotalItem getSelectServerTotalItem(BuffServerInfo serverInfo,out int tagIndex)
    {
        tagIndex = 0;
        if (mTotalServerItems == null || serverInfo == null)
        {
            return null;
        }

        for (int i = 0; i < mTotalServerItems.Count; i++)
        {
            SelectServerTotalItem item = mTotalServerItems[i];
            if (item == null)
            {
                continue;
            }
            switch (item.EnumItemType)
            {
                case EnumServerItemType.TYPE_NORMAL:
                    int count = item.EndIndex - item.StartIndex + 1;
                    List<BuffServerInfo> list = Global.Data.ServerData.NormalServerInfos;
                    List<BuffServerInfo> normalServerInfos = list.GetRange(item.StartIndex, count);

                    if (normalServerInfos != null)
                    {
                        for (int j = 0; j < normalServerInfos.Count; j++)
                        {
                            if (normalServerInfos[j].nServerID == serverInfo.nServerID)
                            {
                                tagIndex = i;
                                return item;
                            }
                        }
                    }

                    break;
                case EnumServerItemType.TYPE_ZHUAN_SHU:
                    if (Global.Data.ServerData.ZhuanShuInfoDir != null)//List<serverinfo>
                    {
                        List<BuffServerInfo> zhuanShuInfos = null;

                        if (Global.Data.ServerData.ZhuanShuInfoDir.TryGetValue(item.zhuanShuInfo.id, out zhuanShuInfos) && zhuanShuInfos != null)
                        {
                            for (int n = 0; n < zhuanShuInfos.Count; n++)
                            {
                                if (zhuanShuInfos[n].nServerID == serverInfo.nServerID)
                                {
                                    tagIndex = i;
                                    return item;
                                }
                            }
                        }
                    }
                    break;
            }
            

        }
      
        return null;
    }

    // Init Static label str
    private void InitStaticLabelStr()
    {
        m_LastLoginLabel.text = Localization.Get("STR_SelectServer_LastLogin");
        m_AllServerLabel.text = Localization.Get("STR_SelectServer_ServerList");
        m_TxtEnterServer.text = Localization.Get("STR_SOUSUO442");
        m_TagLabel1.text = Localization.Get("STR_Login_WeiHu");
        m_TagLabel2.text = Localization.Get("STR_Login_ChangTong");
        m_TagLabel3.text = Localization.Get("STR_Login_YongJi");
        m_TagLabel4.text = Localization.Get("STR_Login_FanMang");
    }

	private void InitListener()
	{
        m_BtnEnterServer.MouseLeftButtonUp = OnEnterServerBtnClick;
        m_BtnTuiJian.MouseLeftButtonUp = OnTuiJianBtnClick;
        m_BtnClose.MouseLeftButtonUp = OnCloseBtnClick;
    }

    /// <summary>
    /// 刷新服务器列表
    /// </summary>
    private void RefreshTotalServerItems()
    {
        XuanFuServerData xFServerData = Global.Data.ServerData;

        if (xFServerData == null || xFServerData.ServerInfos == null)
        {
            return;
        }
        if (xFServerData.NormalServerInfos == null)
        {
            return;
        }
        int allNormalServerNum = xFServerData.NormalServerInfos.Count;

        int totalItemCount = 0;

        if (allNormalServerNum % PAGE_MAX_SIZE == 0)
        {
            totalItemCount = allNormalServerNum / PAGE_MAX_SIZE;
        }
        else
        {
            totalItemCount = allNormalServerNum / PAGE_MAX_SIZE + 1;
        }

        List<int> listItemTypeVals = new List<int>();
        int fristNormalIndex = 0;
        int fristFriendIndex = 0;
        int fristZhuanShuGuildIndex = 0;

        int addCount = Mathf.Max(0, totalItemCount - mTotalServerItems.Count);

        addCount++;
        listItemTypeVals.Add((int)EnumServerItemType.TYPE_TUI_JIAN);
        addCount++;
        listItemTypeVals.Add((int)EnumServerItemType.TYPE_MY_SERVER);

        //分享开放才有好友按钮
        if (ShareManager.ShareOpen)
        {
            if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ ||
                PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
            {
                addCount++;
                listItemTypeVals.Add((int)EnumServerItemType.TYPE_FRIEND);
            }
        }
        fristFriendIndex = listItemTypeVals.Count;
        for (int i = 0; i < totalItemCount; ++i)
        {
            listItemTypeVals.Add((int)EnumServerItemType.TYPE_NORMAL);
        }

        if (ShareManager.ShareOpen)
        {
            int zhuanShuGuilds = xFServerData.GetZhuanShuTypeCount();
            addCount += zhuanShuGuilds;

            if (zhuanShuGuilds > 0)
            {
                fristZhuanShuGuildIndex = listItemTypeVals.Count;
            }

            for (int i = 0; i < zhuanShuGuilds; ++i)
            {
                listItemTypeVals.Add((int)EnumServerItemType.TYPE_ZHUAN_SHU);
            }

            fristNormalIndex += zhuanShuGuilds;
        }

        for (int idxOfAdd = 0; idxOfAdd < addCount; idxOfAdd++)
        {
            GameObject itemTmp = NGUITools.AddChild(m_TotalItemList.gameObject, m_XuanFuTotalServerItem);
            itemTmp.name = "totalServerItem" + mTotalServerItems.Count;
            SelectServerTotalItem it = itemTmp.GetComponent<SelectServerTotalItem>();
            it.Init();
            it.SetClickListener(OnTotalServerItemsClick);
            mTotalServerItems.Add(it);
        }
        m_TotalItemList.repositionNow = true;

        mTotalServerItems.ForEach(delegate(SelectServerTotalItem item) { NGUITools.SetActive(item.gameObject, false); });
        for (int i = 0; i < mTotalServerItems.Count; i++)
        {
            SelectServerTotalItem item = mTotalServerItems[i];
            item.EnumItemType = (EnumServerItemType)listItemTypeVals[i];

            int startIndex = (mTotalServerItems.Count - fristNormalIndex - i - 1) * PAGE_MAX_SIZE;
            item.StartIndex = startIndex;
            switch (item.EnumItemType)
            {
                case EnumServerItemType.TYPE_MY_SERVER:
                    item.m_Title.text = Localization.Get("STR_WODEFUWUQI6400");
                    break;
                case EnumServerItemType.TYPE_TUI_JIAN:
                    item.m_Title.effectStyle = UILabel.Effect.Shadow;
                    item.m_Title.text = Localization.Get("STR_SelectServer_RecomondServer");
                    break;
                case EnumServerItemType.TYPE_FRIEND:
                    item.m_Title.effectStyle = UILabel.Effect.Shadow;
                    item.m_Title.text = Localization.Get("STR_HAOYOUFUWUQI6401");
                    item.PingTaiSpr.gameObject.SetActive(true);
                    if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
                    {
                        item.PingTaiSpr.spriteName = "Icon_QQ2";
                    }
                    else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
                    {
                        item.PingTaiSpr.spriteName = "Icon_WeiXin2";
                    }
                    else
                    {
                        item.PingTaiSpr.gameObject.SetActive(false);
                    }
                    break;
                case EnumServerItemType.TYPE_ZHUAN_SHU:
                    item.m_Title.effectStyle = UILabel.Effect.Shadow;
                    int typeOrder = i - fristZhuanShuGuildIndex;

                    if (xFServerData != null && xFServerData.zhuanShuInfo.Count > typeOrder)
                    {
                        item.zhuanShuInfo = xFServerData.zhuanShuInfo[typeOrder];
                    }
                    if (item.zhuanShuInfo != null)
                    {
                        item.m_Title.text = item.zhuanShuInfo.name;
                    }
                    break;
                case EnumServerItemType.TYPE_NORMAL:
                    if (i == fristFriendIndex)
                    {
                        item.EndIndex = allNormalServerNum - 1;
                    }
                    else
                    {
                        item.EndIndex = startIndex + PAGE_MAX_SIZE - 1;
                    }

                    item.m_Title.text = string.Format(Localization.Get("STR_SelectServer_ZoneNum"), item.StartIndex + 1, item.EndIndex + 1);
                    break;
            }
            NGUITools.SetActive(item.gameObject,true);
        }
        UIScrollView scrollView = m_TotalItemList.transform.parent.GetComponent<UIScrollView>();
        if (null!=scrollView)
        {
            scrollView.ResetPosition();
        }
    }

    /// <summary>
    /// 下面列表
    /// </summary>
    /// <param name="data">gameobject</param>
    private void OnTotalServerItemsClick(GameObject data)
    {
        if (data == null)
            return;

        SelectServerTotalItem totalServerItem = data.GetComponent<SelectServerTotalItem>();
        
        SetTotalServerItemSelected(totalServerItem);
        m_PnlItemServersWidget.SetActive(true);
        m_MyServerItemList.gameObject.SetActive(false);
        switch (totalServerItem.EnumItemType)
        {
            case EnumServerItemType.TYPE_TUI_JIAN:
                m_EachItemList.gameObject.SetActive(true);
                m_FriendsItemList.gameObject.SetActive(false);
                m_NoFriendState.SetActive(false);
                m_EachItemList.transform.parent.gameObject.SetActive(true);
                SetCurShowServerItems(Global.Data.ServerData.RecommendServerInfos,false);
                break;
            case EnumServerItemType.TYPE_MY_SERVER:

                m_FriendsItemList.gameObject.SetActive(false);
                m_NoFriendState.SetActive(false);
                m_EachItemList.transform.parent.gameObject.SetActive(true);
                m_EachItemList.gameObject.SetActive(true);
                m_MyServerItemList.gameObject.SetActive(false);
                SetCurShowServerItems(Global.Data.ServerData.RecordServerInfos!=null?Global.Data.ServerData.RecordServerInfos:new List<BuffServerInfo>(),false);
                break;
           case EnumServerItemType.TYPE_FRIEND:
                m_PnlItemServersWidget.SetActive(false);
                m_EachItemList.gameObject.SetActive(false);
                m_FriendsItemList.gameObject.SetActive(true);

                ShowMyFriend();


                break;
            case EnumServerItemType.TYPE_ZHUAN_SHU:
                m_NoFriendState.SetActive(false);
                m_FriendsItemList.gameObject.SetActive(false);
                m_EachItemList.transform.parent.gameObject.SetActive(true);
                m_EachItemList.gameObject.SetActive(true);
                if (Global.Data.ServerData.ZhuanShuInfoDir != null&&Global.Data.ServerData.ZhuanShuInfoDir.ContainsKey(totalServerItem.zhuanShuInfo.id))
                {
                    ShowZhuanShuItems(Global.Data.ServerData.ZhuanShuInfoDir[totalServerItem.zhuanShuInfo.id]);
                }
                else
                {
                    if (mServerItems != null)
                    {
                        mServerItems.ForEach(delegate(SelectServerItem itemTmp) { NGUITools.SetActive(itemTmp.gameObject, false); });
                    }
                }
                break;
            case EnumServerItemType.TYPE_NORMAL:
                {
                    m_NoFriendState.SetActive(false);
                    m_EachItemList.transform.parent.gameObject.SetActive(true);
                    m_EachItemList.gameObject.SetActive(true);
                    m_FriendsItemList.gameObject.SetActive(false);
                    int count = totalServerItem.EndIndex - totalServerItem.StartIndex + 1;
                    List<BuffServerInfo> list = Global.Data.ServerData.NormalServerInfos;
                    List<BuffServerInfo> normalServerInfos = list.GetRange(totalServerItem.StartIndex, count);
                    SetCurShowServerItems(normalServerInfos, true);
                }
                break;
        }

        if (m_EachItemListScrollView != null)
        {
            m_EachItemListScrollView.ResetPosition();
        }
        
    }
    // 重绘下面的服务器
    private void SetTotalServerItemSelected(SelectServerTotalItem selectItem)
    {
        for (int i = 0; i < mTotalServerItems.Count; ++i)
        {
            SelectServerTotalItem item = mTotalServerItems[i];
            bool status = item.Equals(selectItem);
            item.IsSelect = status;
            item.tmBtn.normalSprite = !status ? "Button_01" : "Button_02";
            item.tmBtn.Refresh();
        }
    }

    /// <summary>
    /// 切换排序，重绘服务器逻辑
    /// </summary>
    /// <param name="infos">List<BuffServerInfo></BuffServerInfo></param>
    private void ShowZhuanShuItems(List<BuffServerInfo> infos)
    {
        if (infos == null || infos.Count <= 0)
        {
            return;
        }

        if (mServerItems == null)
        {
            return;
        }

        int addCount = Mathf.Max(0, infos.Count - mServerItems.Count);
        for (int idxOfAdd = 0; idxOfAdd < addCount; idxOfAdd++)
        {
            GameObject itemTmp = NGUITools.AddChild(m_EachItemList.gameObject, m_XuanFuServerItem);
            itemTmp.name = "serverItem" + mServerItems.Count;
            SelectServerItem it = itemTmp.GetComponent<SelectServerItem>();
            it.Init();
            it.DPSelectedItem = OnServerItemClick;
            mServerItems.Add(it);
        }
        mServerItems.ForEach(delegate(SelectServerItem item) { NGUITools.SetActive(item.gameObject, false); });

        m_EachItemList.sorting = UIGrid.Sorting.None;
        m_EachItemList.repositionNow = true;
    
        for (int i = 0; i < infos.Count; i++)
        {
            if (mServerItems.Count > i)
            {
                mServerItems[i].RefreshUI(infos[infos.Count-1-i]);
                NGUITools.SetActive(mServerItems[i].gameObject, true);
            }
            else
            {
                GameObject itemTmp = NGUITools.AddChild(m_EachItemList.gameObject, m_XuanFuServerItem);
                itemTmp.name = "serverItem" + mServerItems.Count;
                SelectServerItem it = itemTmp.GetComponent<SelectServerItem>();
                it.Init();
                it.DPSelectedItem = OnServerItemClick;
                mServerItems.Add(it);
                it.RefreshUI(infos[i]);
                NGUITools.SetActive(it.gameObject, true);
            }
        }
    }

    /// <summary>
    /// 右边服务器列表
    /// </summary>
    /// <param name="infos"></param>
    private void SetCurShowServerItems(List<BuffServerInfo> infos, bool isReverseOrder = false)
    {
        if (infos == null || infos.Count > PAGE_MAX_SIZE)
        {
            return;
        }

        if (mServerItems == null)
        {
            return;
        }

        int addCount = Mathf.Max(0, infos.Count - mServerItems.Count);
        for (int idxOfAdd = 0; idxOfAdd < addCount; idxOfAdd++)
        {
            GameObject itemTmp = NGUITools.AddChild(m_EachItemList.gameObject, m_XuanFuServerItem);
            itemTmp.name = "serverItem" + mServerItems.Count;
            SelectServerItem it = itemTmp.GetComponent<SelectServerItem>();
            it.Init();
            it.DPSelectedItem = OnServerItemClick;
            mServerItems.Add(it);
        }
        mServerItems.ForEach(delegate(SelectServerItem item) { NGUITools.SetActive(item.gameObject, false); });

        m_EachItemList.sorting = UIGrid.Sorting.None;
        m_EachItemList.repositionNow = true;

        for (int i = 0; i < infos.Count; i++)
        {
            if (mServerItems.Count > i)
            {
                if (isReverseOrder)
                {
                    mServerItems[i].RefreshUI(infos[infos.Count - 1 - i]);
                }
                else
                {
                    mServerItems[i].RefreshUI(infos[i]);
                }
                NGUITools.SetActive(mServerItems[i].gameObject, true);
            }
            else
            {
                GameObject itemTmp = NGUITools.AddChild(m_EachItemList.gameObject, m_XuanFuServerItem);
                itemTmp.name = "serverItem" + mServerItems.Count;
                SelectServerItem it = itemTmp.GetComponent<SelectServerItem>();
                it.Init();
                it.DPSelectedItem = OnServerItemClick;
                mServerItems.Add(it);
                it.RefreshUI(infos[i]);
                NGUITools.SetActive(it.gameObject, true);
            }
        }
    
    }

    private void SetMyShowServerItems(List<BuffServerInfo> infos, bool isReverseOrder = false)
    {
        if (infos == null)
        {
            return;
        }

        if (listMyServerItems == null)
        {
            return;
        }

        int addCount = Mathf.Max(0, infos.Count - listMyServerItems.Count);
        for (int idxOfAdd = 0; idxOfAdd < addCount; idxOfAdd++)
        {
            GameObject itemTmp = NGUITools.AddChild(m_MyServerItemList.gameObject, m_MyServerItem);
            itemTmp.name = "myserverItem" + listMyServerItems.Count;
            MyServerInGameItem it = itemTmp.GetComponent<MyServerInGameItem>();
            it.Init();
            it.DPSelectedItem = OnServerItemClick;
            listMyServerItems.Add(it);
        }
        listMyServerItems.ForEach(delegate(MyServerInGameItem item) { NGUITools.SetActive(item.gameObject, false); });

        m_MyServerItemList.sorting = UIGrid.Sorting.None;
        m_MyServerItemList.repositionNow = true;

        for (int i = 0; i < infos.Count; i++)
        {
            if (listMyServerItems.Count > i)
            {
                if (isReverseOrder)
                {
                    listMyServerItems[i].SetServerInfor(infos[infos.Count - 1 - i], m_MyServerItemHead);
                }
                else
                {
                    listMyServerItems[i].SetServerInfor(infos[i], m_MyServerItemHead);
                }

                NGUITools.SetActive(listMyServerItems[i].gameObject, true);
            }
            else
            {
                GameObject itemTmp = NGUITools.AddChild(m_MyServerItemList.gameObject, m_MyServerItem);
                itemTmp.name = "myserverItem" + listMyServerItems.Count;
                MyServerInGameItem it = itemTmp.GetComponent<MyServerInGameItem>();
                it.Init();
                it.DPSelectedItem = OnServerItemClick;
                listMyServerItems.Add(it);
                it.SetServerInfor(infos[i],m_MyServerItemHead);
                NGUITools.SetActive(it.gameObject, true);
            }
        }

    }

    /// <summary>
    /// 服务器点击事件 
    /// </summary>
    /// <param name="sender">获取基类BuffServerInfo</param>
    /// <param name="args">DPSelectedItemEventArgs</param>
    private void OnServerItemClick(object sender, DPSelectedItemEventArgs args)
    {
        BuffServerInfo info = (BuffServerInfo)args.Data;
        if (info!=null&&info.mStatus==7)
        {
            Super.HintMainText(Localization.Get("STR_SelectServer_WeiHuHint"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        SelectServerLogic.DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 2, Data = args.Data });
        Close();
    }

    private void RefreshRecordServerItems()
    {
        if (Global.Data.ServerData == null)
        {
            return;
        }

        List<BuffServerInfo> recordServerInfos = Global.Data.ServerData.RecordServerInfos;
        int count = recordServerInfos.Count;
        if (count > 3)
        {
            count = 3;
        }

        int addCount = Mathf.Max(count - mRecordServerItems.Count);
        for (int idxOfAdd = 0; idxOfAdd < addCount; idxOfAdd++)
        {
            GameObject itemTmp = NGUITools.AddChild(m_LastServersList.gameObject, m_XuanFuServerItem);
            itemTmp.name = "recordItem" + mRecordServerItems.Count;
            SelectServerItem it = itemTmp.GetComponent<SelectServerItem>();
            it.DPSelectedItem = OnServerItemClick;
            it.Init();
            mRecordServerItems.Add(it);
        }

        mRecordServerItems.ForEach(delegate(SelectServerItem item) { NGUITools.SetActive(item.gameObject, false); });
        for (int i = 0; i < count; i++)
        {
            mRecordServerItems[i].RefreshUI(recordServerInfos[i]);
            NGUITools.SetActive(mRecordServerItems[i].gameObject, true);
        }
    }

    #endregion

    private void OnEnterServerBtnClick(object obj)
    {
        SearchServerList();
    }

    // 推荐服务器 1.0暂不开放
    private void OnTuiJianBtnClick(object obj)
    {

    }

    // 关闭
    private void OnCloseBtnClick(object obj)
    {
        if (DPSelectedItem != null)
        {
			DPSelectedItem(this, new DPSelectedItemEventArgs() { ID = 1, IDType = 0 });
        }
        Close();
    }
    public override void Close()
    {
        mServerItems.Clear();
        mTotalServerItems.Clear();
        mRecordServerItems.Clear();

        GongGaoLogic guiGaoUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GongGao) as GongGaoLogic;
        if (guiGaoUI != null && guiGaoUI.isOpen())
        {
            guiGaoUI.aTmUIPanel.gameObject.SetActive(true);
        }

        base.Close();
        LoginLogic loginUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
        if (loginUI != null)
        {
            loginUI.ShowTween();
        }

        ServerRoleInfo.Instance.Destroy();
    }

    /// <summary>
    /// 在所有服务器的列表中查找匹配的服务器
    /// </summary>
    /// <param name="serverID"></param>
    /// <returns></returns>
    private BuffServerInfo FindServerInfo(int serverID)
    {
        BuffServerInfo result = null;

        XuanFuServerData xFServerData = Global.Data.ServerData;
        if (xFServerData.ServerInfos == null || xFServerData.ServerInfos.Count == 0)
        {
            return result;
        }

        int iCount = xFServerData.ServerInfos.Count;

        BuffServerInfo itemInfo = null;

        for (int i = 0; i < iCount; ++i)
        {
            itemInfo = xFServerData.ServerInfos[i];

            // 匹配当前的服务器id
            if (itemInfo.nServerID == serverID)
            {
                result = itemInfo;
                break;
            }
        }

        return result;
    }

    private bool IsNumber(string tmp)
    {
        int parsed;

        try
        {
            parsed = int.Parse(tmp);
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// 获取serverID
    /// </summary>
    /// <param name="serId">serverID</param>
    /// <returns></returns>
    private BuffServerInfo GetServeByID(int serId)
    {
        //第几服
        if (Global.Data.ServerData == null || Global.Data.ServerData.ServerInfos == null) { return null; }
        for (int i = 0; i < Global.Data.ServerData.ServerInfos.Count; i++)
        {
            BuffServerInfo buffinfo = Global.Data.ServerData.ServerInfos[i];
            if (buffinfo != null)
            {
                string strName = buffinfo.strServerName;
                if (!string.IsNullOrEmpty(strName))
                {
                    string strNum = GetNumberByString(strName);
                    if (strNum.Equals(serId.ToString()))
                        return buffinfo;
                }
            }
        }

        return null;
    }

    //directly clear
    private StringBuilder sb = new StringBuilder();
    private string GetNumberByString(string strTmp)
    {
        sb.Remove(0, sb.Length);
        for (int i = 0; i < strTmp.Length; i++)
        {
            if (Convert.ToInt32(strTmp[i]) >= 48 && Convert.ToInt32(strTmp[i]) <= 57)
            {
                sb.Append(strTmp[i]);
            }
            else
            {
                if (sb.Length > 0) { break; }
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// 搜索服务器列表
    /// </summary>
    private void SearchServerList()
    {
        string strServerID = m_Input.value;

        if (Global.Data.ServerData == null || Global.Data.ServerData.ServerInfos == null)
        {
            TMUITool.MessageBoxStyle1(Localization.Get("STR_DANGQIANBUCUNZAIFU6402"), null, false);
            return;
        }

        if (string.IsNullOrEmpty(strServerID))
        {
            TMUITool.MessageBoxStyle1(Localization.Get("STR_SelectServer_InputServerNum"), null, false);
            return;
        }

        if (!IsNumber(strServerID))
        {
            TMUITool.MessageBoxStyle1(Localization.Get("STR_SHURUGESHIBUZHENG6403"), null, false);
            return;
        }

        int serverID = int.Parse(strServerID);

        BuffServerInfo buffInfo = GetServeByID(serverID);
        if (buffInfo != null)
        {
            int tagIndex = 0;

            SelectServerTotalItem selectItem = getSelectServerTotalItem(buffInfo,out tagIndex);

            if (selectItem != null)
            {
                // 更新分类组的选中状态
                if (mTotalServerItems != null)
                {
                    mTotalServerItems.ForEach(delegate(SelectServerTotalItem item)
                    {
                        item.IsSelect = item == selectItem;
                    });
                }

                List<BuffServerInfo> showServerList = new List<BuffServerInfo>();
                showServerList.Add(buffInfo);

                SetCurShowServerItems(showServerList,false);

                if (tagIndex > 5)
                {
                    int adaptLine = tagIndex - 6;
                    SpringPanel.Begin(m_TotalItemList.transform.parent.gameObject, 
                        new Vector3(-363, 70+adaptLine*64, -1f), 8f);
                }
                else
                {
                    SpringPanel.Begin(m_TotalItemList.transform.parent.gameObject,
                        new Vector3(-363, -16, -1f), 8f);
                }
            }
        }
        else
        {
            TMUITool.MessageBoxStyle1(Localization.Get("STR_WEIZHAODAOGAIFUWU6404"), null, false);
        }

    }

    /// <summary>
    /// 默认选择第三项
    /// </summary>
    public void ChooseMyFriendState()
    {
        SelectServerTotalItem selectItem = null;
        if (mTotalServerItems != null && mTotalServerItems.Count > 2)
        {
            selectItem = mTotalServerItems[2];
        }

        if (selectItem != null)
        {
            selectItem.IsSelect = true;
            GameObject selectGb = selectItem.gameObject;
            OnTotalServerItemsClick(selectGb);
        }
    }

    #region 分享好友
    public void ShowMyFriend()
    {
        if (ShareManager.ShareOpen)
        {
            ShowFriendInGameList();
        }
    }
    /// <summary>
    /// 显示玩家的QQ/微信好友在游戏中的数据，包括角色名，头像名字，区服号，角色等级
    /// </summary>
    public void ShowFriendInGameList()
    {
        Msdk.ePlatform msdkP = PlatSDKMgr.MsdkPlatform;
        PlatformType pt = PlatformType.PlatformType_None;
        if (msdkP == Msdk.ePlatform.ePlatform_QQ)
        {
            pt = PlatformType.QQ;
        }
        else if (msdkP == Msdk.ePlatform.ePlatform_Weixin)
        {
            pt = PlatformType.Wechat;
        }
        else
        {
            //手Q手微信有效果
            return;
        }
        OSType ot = OSType.OSType_None;
#if UNITY_ANDROID
        ot = OSType.OSType_Android;
#else
        ot = OSType.OSType_IOS;
#endif
        List<QWUnit> sortDatas = ShareManager.qwUnitList;
        MUDebug.LogError("选服  平台 == " + ot + "   pt  ==  " + pt);
        DebugOutLogFile.OutLog(Localization.Get("STR_XUANFUPINGTAI404") + ot + "   pt  ==  " + pt, new object[] { });
        if (sortDatas != null && sortDatas.Count > 0)
        {
            MUDebug.LogError("1111sortDatas.Count " + sortDatas.Count);
            DebugOutLogFile.OutLog("1111sortDatas.Count " + sortDatas.Count, new object[] { });
                m_NoFriendState.SetActive(false);
                m_EachItemList.transform.parent.gameObject.SetActive(true);
                {
                    sortDatas.Sort((QWUnit e1, QWUnit e2) => { return (int)(e2.combatForce - e1.combatForce); });

                    myFriendInGameList.ForEach(delegate(MyFriendInGameItem itemUI) { itemUI.gameObject.SetActive(false); });
                    for (int i = 0; i < sortDatas.Count; i++)
                    {
                        QWUnit unit = sortDatas[i];
                        if (unit != null)
                        {
                            //过滤自己
                            if (unit.uid == Global.Data.UserID)
                            {
                                continue;
                            }
                            var info = Global.Data.GetPlatformFriendInfo(unit.uid);
                            if (info == null) { Debug.LogError("平台好友数据没有uid=" + unit.uid); continue; }
                            MUDebug.LogError("name ==  unit.roleName  "+unit.roleName+"   info.nickName  "+info.nickName);
                            DebugOutLogFile.OutLog("name ==  unit.roleName  " + unit.roleName + "   info.nickName  " + info.nickName, new object[] { });
                            MyFriendInGameItem item = MyFriendInGamePool();
                            item.openid = unit.uid;
                            item.roleid = unit.rid;
                            item.roleName = unit.roleName;
                            item.nickName = info.nickName;
                            item.serverId = unit.zoneID;
                            item.DPSelectedItem = OnServerItemClick;
                            if (Global.Data.ServerData != null && Global.Data.ServerData.ServerInfos != null)
                            {
                                for (int j = 0; j < Global.Data.ServerData.ServerInfos.Count; j++)
                                {
                                    if (Global.Data.ServerData.ServerInfos[j].nServerID == unit.zoneID)
                                    {
                                        MUDebug.LogError("找到好友服务器");
                                        item.SetServerState(Global.Data.ServerData.ServerInfos[j]);
                                        item.serverName = Global.Data.ServerData.ServerInfos[j].strServerName;
                                        item.InitFriendData();
                                        break;
                                    }
                                }
                            }
                            item.PingTaiNameLabel.text = info.nickName;
                            item.GameNameLabel.text = unit.roleName;
                            item.LevelLabel.text = Global.SetLevel(unit.level, true, true);
                            item.ZhanDouLiLabel.text = unit.combatForce.ToString();
                            item.OccSpr.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(unit.occupation,unit.ChangeLifeCount));
                            string gender = string.Empty;
                            item.ServerNameLabel.text =item.serverName;

                            var headTex = item.HeadTexture;
                            if (headTex != null)
                            {
                                UniGifTexture gif = headTex.GetComponent<UniGifTexture>();
                                if (gif)
                                {
                                    gif.Stop();
                                }
                                headTex.mainTexture = null;
                            }
                            //设置头像,QQ头像头像
                            CacheImgManager.Instance.LoadImgItem(unit.uid, info.pictureLarge, OnImgLoadCallBack);
                        }
                        m_FriendsItemList.Reposition();
                    }
                }
        }
        else
        {
            MUDebug.LogError("没有好友玩这个游戏");
            DebugOutLogFile.OutLog(Localization.Get("STR_MEIYOUHAOYOUWANZHE6406"), new object[] { });
            m_NoFriendState.SetActive(true);
            m_EachItemList.transform.parent.gameObject.SetActive(false);
            if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
            {
                m_ShaerBtn1.GetComponentInChildren<UISprite>().spriteName = "FenXiang_QQ";
                m_ShaerBtn1.normalSprite = "FenXiang_QQ";
                m_ShaerBtn1.hoverSprite = "FenXiang_QQ";
                m_ShaerBtn1.pressedSprite = "FenXiang_QQ";
                m_ShaerBtn1.disabledSprite = "FenXiang_QQ";

                m_ShaerBtn2.GetComponentInChildren<UISprite>().spriteName = "FenXiang_kongjian";
                m_ShaerBtn2.normalSprite = "FenXiang_kongjian";
                m_ShaerBtn2.hoverSprite = "FenXiang_kongjian";
                m_ShaerBtn2.pressedSprite = "FenXiang_kongjian";
                m_ShaerBtn2.disabledSprite = "FenXiang_kongjian";
                m_ShaerBtn1.MouseLeftButtonUp = (s) =>
                {
                    MUDebug.LogError("分享 QQ");
                    OnyaoQingBtnClick();
                };
                m_ShaerBtn2.MouseLeftButtonUp = (s) =>
                {
                    MUDebug.LogError("分享 QQ空间");
                    OnyaoQingQQZoneOrWXPYQBtnClick();
                };
            }
            else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
            {
                m_ShaerBtn1.GetComponentInChildren<UISprite>().spriteName = "FenXiang_WeiXin";
                m_ShaerBtn1.normalSprite = "FenXiang_WeiXin";
                m_ShaerBtn1.hoverSprite = "FenXiang_WeiXin";
                m_ShaerBtn1.pressedSprite = "FenXiang_WeiXin";
                m_ShaerBtn1.disabledSprite = "FenXiang_WeiXin";
               
                m_ShaerBtn2.GetComponentInChildren<UISprite>().spriteName = "FenXiang_PengYouQuan";
                m_ShaerBtn2.normalSprite = "FenXiang_PengYouQuan";
                m_ShaerBtn2.hoverSprite = "FenXiang_PengYouQuan";
                m_ShaerBtn2.pressedSprite = "FenXiang_PengYouQuan";
                m_ShaerBtn2.disabledSprite = "FenXiang_PengYouQuan";
                m_ShaerBtn1.MouseLeftButtonUp = (s) =>
                {
                    MUDebug.LogError("分享 微信");
                    OnyaoQingBtnClick();
                };
                m_ShaerBtn2.MouseLeftButtonUp = (s) =>
                {
                    MUDebug.LogError("分享 微信朋友圈");
                    OnyaoQingQQZoneOrWXPYQBtnClick();
                };
            }

            if (Global.Data.ServerData != null && Global.Data.ServerData.RecommendServerInfos != null && Global.Data.ServerData.RecommendServerInfos.Count > 0)
            {
                MUDebug.LogError("Global.Data.ServerData.RecommendServerInfos.Count   === "+Global.Data.ServerData.RecommendServerInfos.Count);
                DebugOutLogFile.OutLog("Global.Data.ServerData.RecommendServerInfos.Count   === " + Global.Data.ServerData.RecommendServerInfos.Count, new object[] { });

                m_ServerItem1.GetComponent<SelectServerItem>().Init();
                m_ServerItem1.GetComponent<SelectServerItem>().RefreshUI(Global.Data.ServerData.RecommendServerInfos[0]);
                m_ServerItem1.gameObject.SetActive(true);
                m_ServerItem1.GetComponent<SelectServerItem>().DPSelectedItem = OnServerItemClick;
                if (Global.Data.ServerData.RecommendServerInfos.Count >= 2)
                {
                    m_ServerItem2.GetComponent<SelectServerItem>().Init();
                    m_ServerItem2.GetComponent<SelectServerItem>().RefreshUI(Global.Data.ServerData.RecommendServerInfos[1]);
                    m_ServerItem2.gameObject.SetActive(true);
                    m_ServerItem2.GetComponent<SelectServerItem>().DPSelectedItem = OnServerItemClick;
                }
                else
                {
                    m_ServerItem2.gameObject.SetActive(false);
                }
            }
            else
            {
                m_ServerItem1.gameObject.SetActive(false);
                m_ServerItem2.gameObject.SetActive(false);
            }
        }
    }
    private MyFriendInGameItem MyFriendInGamePool()
    {
        MyFriendInGameItem item = null;
        for (int i = 0; i < myFriendInGameList.Count; i++)
        {
            if (!myFriendInGameList[i].gameObject.activeSelf)
            {
                myFriendInGameList[i].gameObject.SetActive(true);
                return myFriendInGameList[i];
            }
        }
        item = NGUITools.AddChild(m_FriendsItemList.gameObject, m_FriendItem).GetComponent<MyFriendInGameItem>();
        item.gameObject.SetActive(true);
        myFriendInGameList.Add(item);
        return item;
    }
    void OnImgLoadCallBack(CacheImgManager.CacheImgItem imgItem)
    {
        if (myFriendInGameList == null)
        {
            return;
        }
        for (int i = 0; i < myFriendInGameList.Count; i++)
        {
            if (myFriendInGameList[i] == null)
            {
                continue;
            }

            if (myFriendInGameList[i].gameObject.activeSelf &&
                    string.Equals(myFriendInGameList[i].openid, imgItem.id))
            {
                try
                {
                    switch (imgItem.imgType)
                    {
                        case CacheImgManager.CacheImgItem.ImgType.JPG:
                        case CacheImgManager.CacheImgItem.ImgType.PNG:
                            UITexture uiTex = myFriendInGameList[i].HeadTexture;
                            if (uiTex != null)
                            {
                                var tmpGif = uiTex.GetComponent<UniGifTexture>();
                                if (tmpGif)
                                {
                                    tmpGif.Stop();
                                }
                                SetTexture(uiTex, imgItem.texture);
                            }
                            break;
                        case CacheImgManager.CacheImgItem.ImgType.GIF:
                            {
                                UITexture gifTex = myFriendInGameList[i].HeadTexture;
                                if (gifTex != null)
                                {
                                    UniGifTexture gif = gifTex.gameObject.AddMissingComponent<UniGifTexture>();
                                    gif.rawImage = gifTex;
                                    SetGifTexture(gif, imgItem.bytes);
                                }
                            }
                            break;
                    }
                }
                catch (Exception e)
                {
                    MUDebug.LogException(e);
                }
                MUDebug.LogError(string.Format("头像处理成功openid={0}, imgType={1}",imgItem.id,imgItem.imgType));
                return;
            }
        }
        MUDebug.LogError(string.Format("头像处理失败openid={0}, imgType={1}", imgItem.id, imgItem.imgType));
    }
    private void SetTexture(UITexture uiTex, Texture2D tex, bool autoSize = true)
    {
        if (uiTex == null || tex == null) { return; }

        uiTex.mainTexture = tex;

        if (autoSize)
        {
            uiTex.height = 61;
            uiTex.width = 61;
        }
    }
    private void SetGifTexture(UniGifTexture uiTex, byte[] bytes)
    {
        if (uiTex == null || bytes == null) { return; }

        if (aTmUIPanel)
        {
            aTmUIPanel.StartCoroutine(uiTex.SetGifFromBytesCoroutine(bytes, true));
        }
    }
    /// <summary>
    /// 点击邀请QQ好友
    /// </summary>
    private void OnyaoQingBtnClick()
    {
        Msdk.ePlatform msdkP = PlatSDKMgr.MsdkPlatform;
        switch (msdkP)
        {
            case Msdk.ePlatform.ePlatform_QQ:
                if (Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
                {
                    Msdk.WGPlatformUnity.MsdkAndroidQQInviteFriend(Localization.Get("STR_KUAILAIHEWOYIQI6407"), string.Empty, string.Empty);
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"), 0, MainHintLogic.HintIconType.Goods);
                }
                break;
            case Msdk.ePlatform.ePlatform_Weixin:
                if (Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
                {
                    Msdk.WGPlatformUnity.MsdkInviteFriend(Global.Data.UserID, Localization.Get("STR_KUAILAIHEWOYIQI6407"), PlatSDKMgr._iconImage, string.Empty);
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"), 0, MainHintLogic.HintIconType.Goods);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 点击邀请QQ空间或微信朋友圈好友
    /// </summary>
    private void OnyaoQingQQZoneOrWXPYQBtnClick()
    {
        Msdk.ePlatform msdkP = PlatSDKMgr.MsdkPlatform;
        switch (msdkP)
        {
            case Msdk.ePlatform.ePlatform_QQ:
                if (Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
                {
                    MUDebug.LogError("邀请  qq 空间");
                    string msdk_pt_url = "http://gamecenter.qq.com/gcjump?appid=" + Msdk.WGPlatformUnity.AppId + "&pf=invite&plat=qq&from=androidqq&ADTAG=" + "gameobj.msg_invite&originuin=10000001&gamedata=gamedata&platformdata=platformdata";
                    Msdk.WGPlatformUnity.MsdkQQWithUrl(Msdk.eQQScene.QQScene_QZone, Localization.Get("STR_KUAILAIHEWOYIQI6407"), string.Empty, msdk_pt_url);
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"), 0, MainHintLogic.HintIconType.Goods);
                }
                break;
            case Msdk.ePlatform.ePlatform_Weixin:
                if (Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
                {
                    MUDebug.LogError("邀请  微信 朋友圈");
                    string weixin_pt_url = "https://game.weixin.qq.com/cgi-bin/h5/static/gamecenter/detail.html?appid=YOUR_WECHAT_APP_ID#wechat_redirect";
                    Msdk.WGPlatformUnity.MsdkWeixinWithUrl(Msdk.eWechatScene.WechatScene_Timeline, Localization.Get("STR_KUAILAIHEWOYIQI6407"), string.Empty, weixin_pt_url,string.Empty);
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"), 0, MainHintLogic.HintIconType.Goods);
                }
                break;
            default:
                break;
        }
    }
    #endregion

}
