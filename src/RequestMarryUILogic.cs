/*
 * Shows a marriage proposal popup in one of two modes: sending a proposal, or answering one that
 * was received. ShowUI stores the other role's data, switches between the Request and Response
 * child nodes, and loads the ring item's 3D model. In request mode the player's ring count is
 * compared with the configured requirement. When it falls short, CostMoneyNum is set to a diamond
 * price, and the request button buys a ring instead of sending the proposal. InitializeComponent
 * must run before ShowUI, because it binds the controls and reads the ring id and required count.
 */
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.AssetManagement;
using ProtoBuf;

using Server.Data;

using UnityEngine;

public class RequestMarryUILogic : SelroRel
{
    /// <summary>
    /// 窗口打开类型
    /// </summary>
    public enum MarryUIType
    {
        RequestMarry,       //发起求婚
        ResponseMarry,      //响应求婚
    }

    #region UI组件名
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_AgreeBtn = "AgreeBtn";
    protected const string n_CancelBtn = "CancelBtn";
    protected const string n_RequestBtn = "RequestBtn";
    protected const string n_NameLabel2 = "NameLabel2";
    protected const string n_NameLabel1 = "NameLabel1";
    protected const string n_CostLabel = "CostLabel";
    protected const string n_CostDiamon = "CostDiamon";
    protected const string n_BlackBg = "BlackBg";
    protected const string n_CenterRole3DModal = "CenterRole3DModal";
    #endregion

    #region UI组件变量
    protected TMButton m_CloseBtn;
    protected TMButton m_AgreeBtn;
    protected TMButton m_CancelBtn;
    protected TMButton m_RequestBtn;
    protected UILabel m_NameLabel2;
    protected UILabel m_NameLabel1;
    protected UILabel m_CostLabel;
    protected GameObject m_CostDiamon;
    protected GameObject m_BlackBg;
    protected Modal3DShow m_CenterRole3DModal;
    #endregion

    #region 私有成员
    /// <summary>
    /// 发起求婚RequestUI节点
    /// </summary>
    protected GameObject m_RequestUI;
    /// <summary>
    /// 响应求婚ResponseUI节点
    /// </summary>
    protected GameObject m_ResponseUI;
    /// <summary>
    /// 发起求婚戒指的道具ID
    /// </summary>
    private int JieZhiId;
    /// <summary>
    /// 发起求婚戒指的道具数量
    /// </summary>
    private int JieZhiCount;
    /// <summary>
    /// 对方的角色数据
    /// </summary>
    private Server.Data.RoleData otherRoleData;
    #endregion

    /// <summary>
    /// 整个UI的唯一标
    /// </summary>
    /// <returns></returns>
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_RequestMarry;
    }
    /// <summary>
    /// UI层级
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    protected override void InitializeComponent(bool bSuccess)
    {
       base.InitializeComponent(bSuccess);

        #region UI组件获取
        this.m_CloseBtn = this.GetTMButton(RequestMarryUILogic.n_CloseBtn);
        this.m_AgreeBtn = this.GetTMButton(RequestMarryUILogic.n_AgreeBtn);
        this.m_CancelBtn = this.GetTMButton(RequestMarryUILogic.n_CancelBtn);
        this.m_RequestBtn = this.GetTMButton(RequestMarryUILogic.n_RequestBtn);
        this.m_NameLabel2 = this.GetLabel(RequestMarryUILogic.n_NameLabel2);
        this.m_NameLabel1 = this.GetLabel(RequestMarryUILogic.n_NameLabel1);
        this.m_CostLabel = this.GetLabel(RequestMarryUILogic.n_CostLabel);
        this.m_CostDiamon = this.GetGameObject(RequestMarryUILogic.n_CostDiamon);
        this.m_BlackBg = this.GetGameObject(RequestMarryUILogic.n_BlackBg);
        this.m_CenterRole3DModal = this.GetGameObject(RequestMarryUILogic.n_CenterRole3DModal).GetComponent<Modal3DShow>();
        this.m_RequestUI = this.GetGameObject("Request");
        this.m_ResponseUI = this.GetGameObject("Response");
        #endregion

        #region UI组件初始化
        this.m_CloseBtn.MouseLeftButtonUp = this.OnCloseBtnClick;
        this.m_AgreeBtn.MouseLeftButtonUp = this.OnAgreeBtnClick;
        this.m_CancelBtn.MouseLeftButtonUp = this.OnCancelBtnClick;
        this.m_RequestBtn.MouseLeftButtonUp = this.OnRequestBtnClick;

        this.m_CancelBtn.Label.text = Localization.Get("STR_CANRENJUJUE523");//"残忍拒绝";

        this.JieZhiId = ConfigSystemParam.GetSystemParamIntArrayByName("JieHunCost", ',')[0];
        this.JieZhiCount = ConfigSystemParam.GetSystemParamIntArrayByName("JieHunCost", ',')[1];
        #endregion
        if(Context.IsHaiwai)
        {
            Transform leftBg = m_BlackBg.transform.parent.transform.FindChild(@"LeftBg");
            if(null!=leftBg)
            {
                ShowNetImage showImg = leftBg.gameObject.AddComponent<ShowNetImage>();
                if(null!=showImg)
                {
                    showImg.URL=@"NetImages/GameRes/ResourcesImages/QiuHun_TanChuangBG.png";
                    showImg.MakePixelPerfect = true;
                }
            }
            Transform rightBg = leftBg.transform.FindChild(@"LeftBg (1)");
            if(null!=rightBg)
            {
                ShowNetImage showImg = rightBg.gameObject.AddComponent<ShowNetImage>();
                if(null!=showImg)
                {
                    showImg.URL=@"NetImages/GameRes/ResourcesImages/QiuHun_TanChuangBG.png";
                    showImg.MakePixelPerfect = true;
                }
            }

        }
    }
    public override void Open()
    {
        // Reopening while already open closes the window first, so the layout is loaded again from
        // scratch.
        if (this.isOpen())
        {
            Close();
        }
        base.Open();           
        this.LoadUIByPath(UIConst.UI_MARRY_REQUESTMARRY_PATH);
        OpenForm();
    }
    public override void Close()
    {
        base.Close();
    }

    public override void SetParam(object param)
     {
        base.SetParam(param);
        // Only a RoleData parameter replaces otherRoleData; null or any other type keeps the
        // previous value.
        RoleData roledata = param as RoleData;
        if(roledata!=null)
        {
            this.otherRoleData = roledata;
        }
     }
    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="roledata">角色数据</param>
    /// <param name="uiType">窗口打开类型</param>
    public void ShowUI(RoleData roleData, MarryUIType uiType)
    {
        this.otherRoleData = roleData;
        if (uiType == MarryUIType.RequestMarry)
        {
            ShowRequestUI();
        }
        else
        {
            ShowReponseUI();
        }


        // The ring model is loaded in both modes and always uses JieZhiId from the goods config.
        GoodVO config = ConfigVO<GoodVO>.Instance.GetData(this.JieZhiId);
        if (null != config)
        {
            string iconUrl = MuAssetManager.GetBundleID("UIModel", config.FallGoodsIcon);
            UIHelper.LoadModelResource(m_CenterRole3DModal, iconUrl, 300.0f, config.ResName, false, false);
        }
        else 
        {
            // A missing goods entry leaves the model slot empty and only logs the id.
            MUDebug.LogError(new string[] { "戒指的GOODS表不存在此ID："+this.JieZhiId });
        }
    }

    private void ShowRequestUI()
    {
        m_RequestUI.SetActive(true);
        m_ResponseUI.SetActive(false);

        // The localized prefix is joined to the role name, and "[-]" closes the NGUI colour tag
        // that the prefix may open.
        this.m_NameLabel2.text = Localization.Get("STR_XIANG524") + this.otherRoleData.RoleName + "[-]";

        // If too few rings are held (for example 0 held when 1 is required), the diamond cost
        // branch runs; otherwise the proposal is free.
        int number = GoodsManager.GetTotalGoodsCountByID(this.JieZhiId);
        if (number<this.JieZhiCount)
        {
            this.m_CostDiamon.SetActive(true);
            this.CostMoneyNum = Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("HunJieCostDiamond"));
            this.m_CostLabel.text = this.CostMoneyNum.ToString();
            this.m_RequestBtn.Label.text = Localization.Get("STR_GOUMAIZUANJIE525");
            // The label turns green when UserMoney covers the price and red when it does not; the
            // same check gates the purchase in OnRequestBtnClick.
            if (Global.Data.roleData.UserMoney >= this.CostMoneyNum)
            {
                this.m_CostLabel.color = Color.green;
            }
            else 
            {
                this.m_CostLabel.color = Color.red;
            }
        }
        else 
        {
            this.m_CostDiamon.SetActive(false);
            this.m_RequestBtn.Label.text = Localization.Get("STR_XIANGQIUHUN163"); 
            // A cost of zero makes OnRequestBtnClick send the proposal directly.
            this.CostMoneyNum = 0;
        }
    }
    /// <summary>
    /// Recomputes the cost and then acts as if the request button was pressed. If enough rings are
    /// now held, the proposal is sent and the window closes; otherwise the purchase branch runs
    /// again.
    /// </summary>
    public void RefreshRequestUI()
    {
        ShowRequestUI();
        OnRequestBtnClick(null);
    }
    private void ShowReponseUI()
    {
        m_RequestUI.SetActive(false);
        m_ResponseUI.SetActive(true);

        // Response mode shows only the proposer's name and never shows a cost.
        this.m_NameLabel1.text = this.otherRoleData.RoleName;
        this.m_CostDiamon.SetActive(false);
    }

    #region 组件响应事件
    /// <summary>
    /// Left empty because all controls are already bound in InitializeComponent.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
    }
    /// <summary>
    /// 关闭按钮被点击了
    /// </summary>
    /// <param name="go"></param>
    private void OnCloseBtnClick(GameObject go)
    {
        this.Close();
    }
    private void OnAgreeBtnClick(GameObject go)
    {
        //移除提示
        MarrySystemUIManager.RemoveHintQiuHunData(this.otherRoleData.RoleID);
        //发送协议响应
        string reqParam = string.Format("{0}:{1}:{2}", Global.Data.roleData.RoleID, this.otherRoleData.RoleID, 1);
        // The reply is "myId:otherId:flag" with flag 1 here; for example role 100 accepting role
        // 200 sends "100:200:1".
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_REPLY, reqParam);
        //关闭窗口
        this.Close();
    }
    private void OnCancelBtnClick(GameObject go)
    {
        //移除提示
        MarrySystemUIManager.RemoveHintQiuHunData(this.otherRoleData.RoleID);

        //发送协议拒绝
        string reqParam = string.Format("{0}:{1}:{2}", Global.Data.roleData.RoleID, this.otherRoleData.RoleID, 0);
        // Same reply as accepting, with flag 0 for a refusal.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_REPLY, reqParam);
        //关闭窗口
        this.Close();
    }
    /// <summary>
    /// Set only by ShowRequestUI; zero means the proposal can be sent without buying a ring.
    /// </summary>
    private int CostMoneyNum = 0;
    private void OnRequestBtnClick(GameObject go)
    {
        if (this.CostMoneyNum<=0)
        {
            //发起应答          
            string param = string.Format("{0}:{1}", Global.Data.roleData.RoleID, this.otherRoleData.RoleID);
            // The proposal carries "myId:otherId", for example "100:200".
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_INIT, param);
            //关闭窗口
            Close();
        }
        else
        {
            if (Global.Data.roleData.UserMoney>=this.CostMoneyNum)
            {
                // After confirmation a network-wait indicator is shown and only the player's own
                // role id is sent to buy the ring; the window stays open.
                TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUGOUMAIDAOJU2698"), (GameObject sender) =>
                {
                    Super.ShowNetWaiting(string.Empty, false);
                    //购买戒指，并发起申请
                    string param = string.Format("{0}", Global.Data.roleData.RoleID);
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_BUY_RINGGOODS, param);
                }, null, MsgBoxUILogic.MsgBoxBtnType.BuyMarryRing, 40, this.CostMoneyNum);               
            }
            else 
            {
                // When diamonds are short, a guide window is shown instead, and its callback
                // closes this popup.
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, (sender, args) =>
                    {
                    this.Close();
                }, string.Empty, string.Empty);
            }
        }
    }

    #endregion
}
