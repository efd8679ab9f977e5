/*
 * A full-screen alliance window for the fight team. After the layout loads, InitializeComponent
 * resolves every named button, sprite, label, panel, scroll view and grid into fields, and also
 * the search box's UIInput. The string constants are the node names for these lookups, and each
 * one feeds the field of the same name with an m_ prefix. Alliance rows come from ZMObjPool, which
 * reuses hidden rows under the main grid before it clones the Item template.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using Server.Tools;


public class FightTeamUnionLogic : SelroRel
{
        #region
    //按键
    const string Item_Btn_Look = "Item_Btn_Look";
    /// <summary>
    /// 结盟成功按钮
    /// </summary>
    const string Btn_UnionInfo = "Btn_UnionInfo";
    const string Btn_DeleteInput = "Btn_DeleteInput";
    const string Btn_Search = "Btn_Search";
    const string UnionInfo_CBox_Apply = "UnionInfo_CBox_Apply";
    const string UnionInfo_CBox_Info = "UnionInfo_CBox_Info";
    const string UnionInfoApply_Item_Btn_Agree = "UnionInfoApply_Item_Btn_Agree";
    const string UnionInfoApply_Item_Btn_Refuse = "UnionInfoApply_Item_Btn_Refuse";
    const string DetailInfo_Btn_Close = "DetailInfo_Btn_Close";
    const string DetailInfo_Btn_Left = "DetailInfo_Btn_Left";
    const string DetailInfo_Btn_Right = "DetailInfo_Btn_Right";
    //SPRITE
    const string Item_Spr_DiDui = "Item_Spr_DiDui";
    const string Item_Spr_Friend = "Item_Spr_Friend";
    const string UnionInfo_CBox_Spr_Apply = "UnionInfo_CBox_Spr_Apply";
    const string UnionInfo_CBox_Spr_Info = "UnionInfo_CBox_Spr_Info";
    //LABEL
    const string Item_Lbl_ZhanMengName="Item_Lbl_ZhanMengName";
    const string Item_Lbl_MengZhu = "Item_Lbl_MengZhu";
    const string Item_Lbl_ZhanLi = "Item_Lbl_ZhanLi";
    const string Item_Lbl_Level = "Item_Lbl_Level";
    const string Item_Lbl_MerCount = "Item_Lbl_MerCount";
    const string Lbl_DiDuiCount = "Lbl_DiDuiCount";
    const string Lbl_FriendCount = "Lbl_FriendCount";
    const string Lbl_FriendCount2 = "Lbl_FriendCount2";
    const string UnionInfoApply_Item_Lbl_ZhanMengName = "UnionInfoApply_Item_Lbl_ZhanMengName";
    const string UnionInfoApply_Item_Lbl_Level = "UnionInfoApply_Item_Lbl_Level";
    const string UnionInfoApply_Item_Lbl_MengZhu = "UnionInfoApply_Item_Lbl_MengZhu";
    const string UnionInfoApply_Item_Lbl_MerCount = "UnionInfoApply_Item_Lbl_MerCount";
    const string UnionInfoEvent_Item_Lbl_Info = "UnionInfoEvent_Item_Lbl_Info";
    const string UnionInfoEvent_Item_Lbl_Time = "UnionInfoEvent_Item_Lbl_Time";
    const string DetailInfo_Lbl_TeamName = "DetailInfo_Lbl_TeamName";
    const string DetailInfo_Lbl_MengZhu = "DetailInfo_Lbl_MengZhu";
    const string DetailInfo_Lbl_ZhanLi = "DetailInfo_Lbl_ZhanLi";
    const string DetailInfo_Lbl_Level = "DetailInfo_Lbl_Level";
    const string DetailInfo_Lbl_MerCount = "DetailInfo_Lbl_MerCount";
    const string DetailInfo_Lbl_Union = "DetailInfo_Lbl_Union";
    const string DetailInfo_Lbl_DiDui = "DetailInfo_Lbl_DiDui";
    //GO
    const string Item = "Item";
    const string UnionInfoPanel = "UnionInfoPanel";
    const string Input_Search = "Input_Search";
    const string UnionInfo_Btn_Close = "UnionInfo_Btn_Close";
    const string UnionInfoApplyPanel = "UnionInfoApplyPanel";
    const string UnionInfoApply_Item = "UnionInfoApply_Item";
    const string UnionInfoEventPanel = "UnionInfoEventPanel";
    const string UnionInfoEvent_Item = "UnionInfoEvent_Item";
    const string SearchArea = "SearchArea";
    const string DetailInfoPanel = "DetailInfoPanel";
    const string DetailInfoHaveBtn = "DetailInfoHaveBtn";
    const string DetailInfoNoBtn = "DetailInfoNoBtn";
    //UIScrollView
    const string ScrollView = "ScrollView";
    const string UnionInfoApply_ScrollView = "UnionInfoApply_ScrollView";
    const string UnionInfoEvent_ScrollView = "UnionInfoEvent_ScrollView";
    //Grid
    const string Gird = "Gird";
    const string UnionInfoApply_Gird = "UnionInfoApply_Gird";
    const string UnionInfoEvent_Gird = "UnionInfoEvent_Gird";
        #endregion
    #region TMButton
    TMButton m_Item_Btn_Look;//查看
    TMButton m_Btn_UnionInfo;//结盟成功按钮
    TMButton m_Btn_DeleteInput;
    TMButton m_Btn_Search;
    TMButton m_UnionInfo_CBox_Apply;//邀请请求
    TMButton m_UnionInfo_CBox_Info;//动态信息
    TMButton m_UnionInfoApply_Item_Btn_Agree;//同意
    TMButton m_UnionInfoApply_Item_Btn_Refuse;//拒绝
    TMButton m_DetailInfo_Btn_Close;//关闭
    TMButton m_DetailInfo_Btn_Left;//左面按钮
    TMButton m_DetailInfo_Btn_Right;//右面按钮
    #endregion
    #region UISprite
    UISprite m_Item_Spr_DiDui;
    UISprite m_Item_Spr_Friend;
    UISprite m_UnionInfo_CBox_Spr_Apply;
    UISprite m_UnionInfo_CBox_Spr_Info;
    #endregion
    #region UILabel
    UILabel m_Item_Lbl_ZhanMengName;//战盟
    UILabel m_Item_Lbl_MengZhu;//盟主
    UILabel m_Item_Lbl_ZhanLi;//盟主战力
    UILabel m_Item_Lbl_Level;//等级
    UILabel m_Item_Lbl_MerCount;//人口
    UILabel m_Lbl_DiDuiCount;//敌对数目
    UILabel m_Lbl_FriendCount;//友军数目
    UILabel m_Lbl_FriendCount2;//查看他人的结盟人数
    UILabel m_UnionInfoApply_Item_Lbl_ZhanMengName;//战盟名称
    UILabel m_UnionInfoApply_Item_Lbl_Level;//等级
    UILabel m_UnionInfoApply_Item_Lbl_MengZhu;//盟主名称
    UILabel m_UnionInfoApply_Item_Lbl_MerCount;//人数
    UILabel m_UnionInfoEvent_Item_Lbl_Info;//信息
    UILabel m_UnionInfoEvent_Item_Lbl_Time;//时间
    UILabel m_DetailInfo_Lbl_TeamName;//战盟名称
    UILabel m_DetailInfo_Lbl_MengZhu;//盟主名称
    UILabel m_DetailInfo_Lbl_ZhanLi;//盟主战力
    UILabel m_DetailInfo_Lbl_Level;//等级
    UILabel m_DetailInfo_Lbl_MerCount;//人数
    UILabel m_DetailInfo_Lbl_Union;//友军
    UILabel m_DetailInfo_Lbl_DiDui;//敌对
    #endregion
    #region GameObject
    GameObject m_Item;
    GameObject m_UnionInfoPanel;
    GameObject m_Input_Search;
    GameObject m_UnionInfo_Btn_Close;
    GameObject m_UnionInfoApplyPanel;
    GameObject m_UnionInfoApply_Item;
    GameObject m_UnionInfoEventPanel;
    GameObject m_UnionInfoEvent_Item;
    GameObject m_SearchArea;//搜索的区域
    GameObject m_DetailInfoPanel;
    GameObject m_DetailInfoHaveBtn;
    GameObject m_DetailInfoNoBtn;
    #endregion
    #region UIScrollView
    UIScrollView m_ScrollView;
    UIScrollView m_UnionInfoApply_ScrollView;
    UIScrollView m_UnionInfoEvent_ScrollView;
    #endregion
    #region UIGrid
    UIGrid m_Gird;
    UIGrid m_UnionInfoApply_Gird;
    UIGrid m_UnionInfoEvent_Gird;
    #endregion
    /// <summary>
    /// Holds every row ZMObjPool has created, shown or hidden; a row goes back to the pool by being
    /// set inactive, not by being removed from this list.
    /// </summary>
    List<GameObject> ZMItemList = new List<GameObject>();//储存战盟预制体的列表
    /// <summary>
    /// Taken from the Input_Search node at load time, so it is null until InitializeComponent
    /// succeeds.
    /// </summary>
    UIInput InputSearch;


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamUnion;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    public override void Open()
    {
        // Opening an already open window closes it first, then loads the layout from
        // UIConst.UI_FightTeamUnion_PATH again.
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();           
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FightTeamUnion_PATH);

        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    { 
    
    }

    public override void Close()
    {
        base.Close();
    }
    protected override void InitializeComponent(bool bSuccess)
    { 
        if(!bSuccess)
        {
            Close();
            return;
        }
        m_Item_Btn_Look = GetTMButton(Item_Btn_Look);
        m_Btn_UnionInfo = GetTMButton(Btn_UnionInfo);
        m_Btn_DeleteInput = GetTMButton(Btn_DeleteInput);
        m_Btn_Search = GetTMButton(Btn_Search);
        m_UnionInfo_CBox_Apply = GetTMButton(UnionInfo_CBox_Apply);
        m_UnionInfo_CBox_Info = GetTMButton(UnionInfo_CBox_Info);
        m_UnionInfoApply_Item_Btn_Agree = GetTMButton(UnionInfoApply_Item_Btn_Agree);
        m_UnionInfoApply_Item_Btn_Refuse = GetTMButton(UnionInfoApply_Item_Btn_Refuse);
        m_DetailInfo_Btn_Close = GetTMButton(DetailInfo_Btn_Close);
        m_DetailInfo_Btn_Left = GetTMButton(DetailInfo_Btn_Left);
        m_DetailInfo_Btn_Right = GetTMButton(DetailInfo_Btn_Right);
        #region UISprite
        m_Item_Spr_DiDui = GetSprite(Item_Spr_DiDui);
        m_Item_Spr_Friend = GetSprite(Item_Spr_Friend);
        m_UnionInfo_CBox_Spr_Apply = GetSprite(UnionInfo_CBox_Spr_Apply);
        m_UnionInfo_CBox_Spr_Info = GetSprite(UnionInfo_CBox_Spr_Info);
        #endregion
        #region UILabel
        m_Item_Lbl_ZhanMengName = GetLabel(Item_Lbl_ZhanMengName);
        m_Item_Lbl_MengZhu = GetLabel(Item_Lbl_MengZhu);
        m_Item_Lbl_ZhanLi = GetLabel(Item_Lbl_ZhanLi);
        m_Item_Lbl_Level = GetLabel(Item_Lbl_Level);
        m_Item_Lbl_MerCount = GetLabel(Item_Lbl_MerCount);
        m_Lbl_DiDuiCount = GetLabel(Lbl_DiDuiCount);
        m_Lbl_FriendCount = GetLabel(Lbl_FriendCount);
        m_Lbl_FriendCount2 = GetLabel(Lbl_FriendCount2);
        m_UnionInfoApply_Item_Lbl_ZhanMengName = GetLabel(UnionInfoApply_Item_Lbl_ZhanMengName);
        m_UnionInfoApply_Item_Lbl_Level = GetLabel(UnionInfoApply_Item_Lbl_Level);
        m_UnionInfoApply_Item_Lbl_MengZhu = GetLabel(UnionInfoApply_Item_Lbl_MengZhu);
        m_UnionInfoApply_Item_Lbl_MerCount = GetLabel(UnionInfoApply_Item_Lbl_MerCount);
        m_UnionInfoEvent_Item_Lbl_Info = GetLabel(UnionInfoEvent_Item_Lbl_Info);
        m_UnionInfoEvent_Item_Lbl_Time = GetLabel(UnionInfoEvent_Item_Lbl_Time);
        m_DetailInfo_Lbl_TeamName = GetLabel(DetailInfo_Lbl_TeamName);
        m_DetailInfo_Lbl_MengZhu = GetLabel(DetailInfo_Lbl_MengZhu);
        m_DetailInfo_Lbl_ZhanLi = GetLabel(DetailInfo_Lbl_ZhanLi);
        m_DetailInfo_Lbl_Level = GetLabel(DetailInfo_Lbl_Level);
        m_DetailInfo_Lbl_MerCount = GetLabel(DetailInfo_Lbl_MerCount);
        m_DetailInfo_Lbl_Union = GetLabel(DetailInfo_Lbl_Union);
        m_DetailInfo_Lbl_DiDui = GetLabel(DetailInfo_Lbl_DiDui);
        #endregion
        #region GameObject
        m_Item = GetGameObject(Item);
        m_UnionInfoPanel = GetGameObject(UnionInfoPanel);
        m_Input_Search = GetGameObject(Input_Search);
        m_UnionInfo_Btn_Close = GetGameObject(UnionInfo_Btn_Close);
        m_UnionInfoApplyPanel = GetGameObject(UnionInfoApplyPanel);
        m_UnionInfoApply_Item = GetGameObject(UnionInfoApply_Item);
        m_UnionInfoEventPanel = GetGameObject(UnionInfoEventPanel);
        m_UnionInfoEvent_Item = GetGameObject(UnionInfoEvent_Item);
        m_SearchArea = GetGameObject(SearchArea);
        m_DetailInfoPanel = GetGameObject(DetailInfoPanel);
        m_DetailInfoHaveBtn = GetGameObject(DetailInfoHaveBtn);
        m_DetailInfoNoBtn = GetGameObject(DetailInfoNoBtn);
        #endregion
        #region UIScrollView
        m_ScrollView = GetUIScrollView(ScrollView);
        m_UnionInfoApply_ScrollView = GetUIScrollView(UnionInfoApply_ScrollView);
        m_UnionInfoEvent_ScrollView = GetUIScrollView(UnionInfoEvent_ScrollView);
        #endregion
        #region UIGrid
        m_Gird = GetGrid(Gird);
        m_UnionInfoApply_Gird = GetGrid(UnionInfoApply_Gird);
        m_UnionInfoEvent_Gird = GetGrid(UnionInfoEvent_Gird);
        #endregion 
        InputSearch = m_Input_Search.GetComponent<UIInput>();
    }
    public void ShowBangPaiData()
    { 

    }
    /// <summary>
    /// 战盟预制体对象池
    /// </summary>
    /// <returns></returns>
    GameObject ZMObjPool()
    {
        // Scans the rows in creation order and returns the first inactive one after reactivating
        // it: with rows A, B and C where only B is hidden, B comes back and nothing is created.
        // Only when every row is active is a new clone of m_Item added under m_Gird, activated and
        // recorded, so each call grows the pool by at most one row.
        GameObject ZMItemItem = null;
        for (int i = 0; i < ZMItemList.Count; i++)
        {
            var pooledItem = ZMItemList[i];
            if (!pooledItem.activeSelf)
            {
                pooledItem.SetActive(true);
                return pooledItem;
            }
        }
        // The grid is not repositioned here; laying out the added rows is left to the caller.
        ZMItemItem = NGUITools.AddChild(m_Gird.gameObject,m_Item);
        ZMItemItem.SetActive(true);
        ZMItemList.Add(ZMItemItem);
        return ZMItemItem;
    }
    /// <summary>
    /// 初始化战盟结盟界面
    /// </summary>
    public void InitUnionInfoPanel()
    { 
    
    }
    /// <summary>
    /// 战盟详细信息界面
    /// </summary>
    public void InitDetailInfoPanel()
    { 
    
    }
}
