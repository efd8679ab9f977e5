/*
 * Runs the faction fortune-sharing window. InitializeComponent requests the share data and shows
 * the used/limit counter, and OnUILoadFinish publishes the static Instance, wires the buttons and
 * shows today's fortune. GetShareDataList rebuilds the grid with one FightTeamHuZhuItem per member
 * through AddZhanMengItem. Each row's buttons send share or ask-share requests for that row's
 * member. RefreshYunShiState re-reads the counter and updates every row's buttons. The static
 * CanShareYunShi and YunShiShareTimes are shared by the window and its rows, and Close clears
 * Instance.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;

/// <summary>
/// One row of the sharing list. Its data field must be set before SetBtnState runs or a button is
/// clicked, and AddZhanMengItem does this.
/// </summary>
public class FightTeamHuZhuItem: MonoBehaviour
{
    public UILabel Lbl_PlayerName;
    public UILabel Lbl_PlayerVIP;
    public UILabel Lbl_PlayerZhanLi;
    public UILabel Lbl_PlayerLevel;  
    public ShowNetImage IconImg;
    public ShowNetImage occImg;
    public TMButton Btn_Refresh;

    //帮贡
    public UILabel huZhuTimes;
    //运势
    public UILabel yunShi;
    //分享
    public TMButton ShareToHim;
    //求分享
    public TMButton AskShare;
    /// <summary>
    /// 是我
    /// </summary>
    public GameObject IsMe;
    /// <summary>
    /// These hint labels are shown only while the matching button is disabled.
    /// </summary>
    public UILabel ShareToHimLabel;
    public UILabel AskShareLabel;

    public BangHuiRoleLuckShareData data;
    public void SetVipLabel(long Exp)
    {
        // The experience value is narrowed to int before the level lookup. Level 0 hides the VIP
        // label.
        int vipLevel=FightTeamManagerItem.GetVIPLevel((int)Exp);
        if (vipLevel > 0)
        {
            Lbl_PlayerVIP.text = "v" + vipLevel;
            Lbl_PlayerVIP.gameObject.SetActive(true);
        }
        else
        {
            Lbl_PlayerVIP.gameObject.SetActive(false);
        
        }
    }
    void Start()
    {
        ShareToHim.MouseLeftButtonUp = delegate(GameObject obj)
        {
            // The sender's own share counter is checked. The member being shared with is not.
            if (!FightTeamHuZhuLogic.CanShareYunShi())
            {
                Super.HintMainText(Localization.Get("STR_JINRIFENXIANGCISHU336"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            Global.Game.SpriteShareYunShi(data.ZoneID, data.RoleID, 0);
            //分享给他
        
        };

        AskShare.MouseLeftButtonUp = delegate(GameObject obj)
        {
            // The limit is checked against the row member's ShareLuckTimes, not the player's.
            if (data.ShareLuckTimes >= FightTeamHuZhuLogic.YunShiShareTimes)
            {
                Super.HintMainText(Localization.Get("STR_WANJIAJINRIFENXIANG5911"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            Global.Game.SpriteRequestShareYunShi(data.ZoneID, data.RoleID);
        };
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    public void SetBtnState()
    {
        // For example, with a limit of 5, a player at 5 cannot share, and a member showing 5
        // cannot be asked.
        bool canShare = FightTeamHuZhuLogic.CanShareYunShi();
        bool canAsk=data.ShareLuckTimes<FightTeamHuZhuLogic.YunShiShareTimes;

        AskShare.isEnabled = canAsk;
        AskShareLabel.gameObject.SetActive(!canAsk);
        ShareToHim.isEnabled = canShare;
        ShareToHimLabel.gameObject.SetActive(!canShare);

    }
}


public class FightTeamHuZhuLogic : SelroRel
{

    /// <summary>
    /// Child widget names looked up in InitializeComponent.
    /// </summary>
    protected const string n_Btn_change = "Btn_change";
    protected const string n_Btn_TeamList = "Btn_TeamList";
    protected const string n_CloseBg = "CloseBg";
    protected const string n_lblLeft = "lblLeft";
    protected const string n_lblRight = "lblRight";
    protected const string n_RefreshContent = "RefreshContent";
    protected const string n_LvBtn = "LvBtn";
    protected const string n_TeamRolesUI = "TeamRolesUI";
    protected const string n_RoleItem = "RoleItem";
    protected const string n_newRenWu = "newRenWu";
    protected const string n_RolesGrid = "RolesGrid";

    protected TMButton m_Btn_change;
    protected TMButton m_Btn_TeamList;
    protected UISprite m_CloseBg;
    protected UILabel m_lblLeft;
    protected UILabel m_lblRight;
    protected UILabel m_RefreshContent;
    protected UIToggle m_LvBtn;
    protected GameObject m_TeamRolesUI;
    protected GameObject m_RoleItem;
    protected GameObject m_newRenWu;
    protected UIGrid m_RolesGrid;
    /// <summary>
    /// Holds the rows created by the last GetShareDataList call.
    /// </summary>
    private List<FightTeamHuZhuItem> itemList;

    #region Open()
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FightTeamHuZhu;
    }
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_FightHuZhu_PATH);
        OpenForm();
    }
    #endregion

    /// <summary>
    /// Also requests the share data and writes "{used}/{limit}" into child 0 of the right label,
    /// for example "2/5".
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);        
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_Btn_change = GetTMButton(n_Btn_change);
        m_Btn_TeamList = GetTMButton(n_Btn_TeamList);
        m_CloseBg = GetSprite(n_CloseBg);
        m_lblLeft = GetLabel(n_lblLeft);
        m_lblRight = GetLabel(n_lblRight);
        m_RefreshContent = GetLabel(n_RefreshContent);
        m_LvBtn = GetToggle(n_LvBtn);
        m_TeamRolesUI = GetGameObject(n_TeamRolesUI);
        m_RoleItem = GetGameObject(n_RoleItem);
        m_newRenWu = GetGameObject(n_newRenWu);
        m_RolesGrid = GetGrid(n_RolesGrid);
       
        //帮贡和运势
        Global.Game.SpriteGetBangHuiYunShiShareData();
        m_lblRight.transform.GetChild(0).GetComponent<UILabel>().text =
            string.Format("{0}/{1}",Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.ShareYunShiTimes],YunShiShareTimes);
        
        
    }
    #region 静态方法
    /// <summary>
    ///是否可分享运势（根据剩余分享次数） 
    /// </summary>
    /// <returns></returns>
    public static bool CanShareYunShi()
    {
        // The stored count is compared against the limit: 2 with a limit of 5 allows sharing, and
        // 5 does not.
        int leftShareTimes = Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.ShareYunShiTimes];
        if (leftShareTimes < YunShiShareTimes)
        {
            return true;
        }
        return false;
    }
    #endregion
    /// <summary>
    /// -1 means not loaded yet. The getter reloads while the cache is 0 or less, so a non-positive
    /// config value is read again on every access.
    /// </summary>
    private static int _YunShiShareTimes = -1;
    public static int YunShiShareTimes
    {

        get
        {
            if (_YunShiShareTimes <= 0)
                _YunShiShareTimes = ConfigSystemParam.GetSystemParamIntNumByName("YunShiShareTimes");
            return _YunShiShareTimes;
        }
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Instance is published here and cleared in Close.
        Instance = this;
        m_Btn_change.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtn_changeClick);
        m_Btn_TeamList.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtn_TeamListClick);
        // The change button is only ever hidden here, never shown again by this class.
        if (!FightTeamJinRiYunShiLogic.CanChangeYunShi())
        {
            m_Btn_change.gameObject.SetActive(false);
        }

        // Today's fortune ID comes from the role parameters. The matching config row's name is
        // wrapped in its quality colour tag.
        GeRenYunShiVO vo = ConfigVO<GeRenYunShiVO>.Instance.GetData(AldaRix.GameEngine.GameCore.RoleDataHelper.GetRoleCommonUseIntParams(RoleCommonUseIntParamsIndexs.TodayYunShi));
        if (vo != null)
        {
            m_lblLeft.transform.GetChild(0).GetComponent<UILabel>().text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(vo.PinZhi), vo.Name);
        }
    }
    /// <summary>
    /// 改变
    /// </summary>
    /// <param name="go"></param>
    private void OnBtn_changeClick(GameObject go)
    {
        FightTeamJinRiYunShiLogic.OpenChangeYunShiUI(go);
    }
    /// <summary>
    /// 刷新分享列表
    /// </summary>
    /// <param name="go"></param>
    private void OnBtn_TeamListClick(GameObject go)
    {
        // The counter is redrawn from the value held locally when the button is clicked.
        Global.Game.SpriteGetBangHuiYunShiShareData();
        m_lblRight.transform.GetChild(0).GetComponent<UILabel>().text =
          string.Format("{0}/{1}", Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.ShareYunShiTimes], YunShiShareTimes);
    }


    public static FightTeamHuZhuLogic Instance = null;
    /// <summary>
    /// The grid and the row list are emptied first, so a null or empty list leaves an empty grid.
    /// The grid is repositioned only after all rows are added.
    /// </summary>
    public void GetShareDataList(List<BangHuiRoleLuckShareData> list)
    {
        m_RolesGrid.Clear();
        if (itemList != null)
        {
            itemList.Clear();
        }
        else
        {
            itemList = new List<FightTeamHuZhuItem>();
        }
        if (list == null || list.Count == 0)
        {
            return;
        }
        
        for (int i = 0; i < list.Count; i++)
        {
            FightTeamHuZhuItem item = AddZhanMengItem(list[i]);
            if (item != null)
            {
                itemList.Add(item);
            }
        }
        m_RolesGrid.Reposition();
        GeRenYunShiVO vo = ConfigVO<GeRenYunShiVO>.Instance.GetData(AldaRix.GameEngine.GameCore.RoleDataHelper.GetRoleCommonUseIntParams(RoleCommonUseIntParamsIndexs.TodayYunShi));
        if (vo != null)
        {
            m_lblLeft.transform.GetChild(0).GetComponent<UILabel>().text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(vo.PinZhi), vo.Name);
        }
    }
    public void RefreshYunShi()
    {
        GeRenYunShiVO vo = ConfigVO<GeRenYunShiVO>.Instance.GetData(AldaRix.GameEngine.GameCore.RoleDataHelper.GetRoleCommonUseIntParams(RoleCommonUseIntParamsIndexs.TodayYunShi));
        if (vo != null)
        {
            m_lblLeft.transform.GetChild(0).GetComponent<UILabel>().text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(vo.PinZhi), vo.Name);
        }
    }
    #region 添加列表的一项
    /// <summary>
    /// When newObj is passed it is reused. Otherwise a copy of the RoleItem template is added to
    /// the grid, and activating it covers a template that is hidden.
    /// </summary>
    private FightTeamHuZhuItem AddZhanMengItem(BangHuiRoleLuckShareData data, GameObject newObj = null)
    {
        if (null == newObj)
            newObj = NGUITools.AddChild(m_RolesGrid.gameObject, m_RoleItem);
        
        newObj.SetActive(true);
        FightTeamHuZhuItem itemCtl = newObj.GetComponent<FightTeamHuZhuItem>();
        itemCtl.data = data;
        itemCtl.Lbl_PlayerName.text = data.RoleName;
        itemCtl.Lbl_PlayerZhanLi.text = data.BangHuiMemberCombatForce.ToString();
        itemCtl.Lbl_PlayerLevel.text = Global.SetLevel(data.Level);
        itemCtl.SetVipLabel(data.VIPExp);
        //设置头像和职业icon
        SetHeadIconTex(itemCtl.IconImg.gameObject, Global.CalcOriginalOccupationID(data.Occupation), data.openid, data.headIconURL, 80, 80, 5);
        itemCtl.occImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.Occupation, data.ZhuanZhiLv));

        //数据填充
        GeRenYunShiVO vo = ConfigVO<GeRenYunShiVO>.Instance.GetData(data.YunShi);
        if (vo != null)
        {
            itemCtl.yunShi.text = string.Format("[{0}]{1}[-]", GoodsManager.GetGoodsQualityColor(vo.PinZhi), vo.Name);
        }
        // Marks the row that belongs to the player.
        itemCtl.IsMe.SetActive(Global.Data.RoleID == data.RoleID);
        itemCtl.SetBtnState();
        return itemCtl;
    }

    #endregion
    public void RefreshYunShiState()
    {
        m_lblRight.transform.GetChild(0).GetComponent<UILabel>().text =
           string.Format("{0}/{1}", Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.ShareYunShiTimes], YunShiShareTimes);
        // The rows are found by walking the grid's children, not itemList. Children without the
        // row component are skipped.
        for (int i = 0; i < m_RolesGrid.transform.childCount;i++ )
        {
            FightTeamHuZhuItem item = m_RolesGrid.transform.GetChild(i).GetComponent<FightTeamHuZhuItem>();
            if (item)
            {
                item.SetBtnState();
            }
        }
    }
    public override void Close()
    {
        // Instance is cleared before base.Close.
        Instance = null;
        base.Close();
    }


}
