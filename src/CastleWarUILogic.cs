using System;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameEngine.GameCore;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class CastleWarUILogic : SelroRel, ShareManager.IQQGroupPushable
{
    protected const string n_CastleWarBtnApply = "CastleWarBtnApply";
    protected const string n_BtnShare = "BtnShare";
    protected const string n_CastleWarUIQuestion = "CastleWarUIQuestion";
    protected const string n_CastleWarUIEverydaySprite = "CastleWarUIEverydaySprite";
    protected const string n_CastleWarUIEatSprite = "CastleWarUIEatSprite";
    protected const string n_CastleWarUIMountSprite = "CastleWarUIMountSprite";
    protected const string n_CastleWarUIFashionSprite = "CastleWarUIFashionSprite";
    protected const string n_CastleWarUITime = "CastleWarUITime";
    protected const string n_CastleWarUITimeValue = "CastleWarUITimeValue";
    protected const string n_CastleWarUIRightTitleName = "CastleWarUIRightTitleName";
    protected const string n_CastleWarUIRightTitleTeam = "CastleWarUIRightTitleTeam";
    protected const string n_CastleWarUIRightTitle = "CastleWarUIRightTitle";
    protected const string n_CastleWarUIRightEat = "CastleWarUIRightEat";
    protected const string n_CastleWarUIRightEveryday = "CastleWarUIRightEveryday";
    protected const string n_CastleWarUIRightAward = "CastleWarUIRightAward";
    protected const string n_PanelTip = "PanelTip";
    protected const string n_PanelAward = "PanelAward";
    protected const string n_OutCenterRole3DModal = "OutCenterRole3DModal";
    protected const string n_AwardPanel = "AwardPanel";
    protected const string n_AwardGrid = "AwardGrid";
    protected const string n_CloseBak = "CloseBak";
    protected const string n_LingQu = "LingQu";
    protected const string n_RoleTexture = "RoleTexture";
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_UseBtn = "UseBtn";
    protected const string n_Title = "Title";
    protected const string n_Attribute = "Attribute";
    protected const string n_NoLabel = "NoLabel";
    protected const string n_close = "close";
    protected const string n_Center = "Center";
    protected const string n_CenterRole3DModal = "CenterRole3DModal";
    protected const string n_CenterTexture = "CenterTexture";
    protected const string n_TipClose = "TipClose";
    protected const string n_TipBgBack = "TipBgBack";
    protected const string n_TipIcon = "TipIcon";
    protected const string n_AwardTiShi = "AwardTiShi";

    protected TMButton m_CastleWarBtnApply;
    protected TMButton m_BtnShare;
    protected TMButton m_CastleWarUIQuestion;
    protected TMButton m_CastleWarUIEverydaySprite;
    protected TMButton m_CastleWarUIEatSprite;
    protected TMButton m_CastleWarUIMountSprite;
    protected TMButton m_CastleWarUIFashionSprite;
    protected UILabel m_CastleWarUITime;
    protected UILabel m_CastleWarUITimeValue;
    protected UILabel m_CastleWarUIRightTitleName;
    protected UILabel m_CastleWarUIRightTitleTeam;
    protected UILabel m_CastleWarUIRightTitle;
    protected UILabel m_CastleWarUIRightEat;
    protected UILabel m_CastleWarUIRightEveryday;
    protected UILabel m_CastleWarUIRightAward;
    protected GameObject m_PanelTip;
    protected GameObject m_PanelAward;
    protected Modal3DShow m_OutCenterRole3DModal;
    protected GameObject m_AwardPanel;
    protected UITable m_AwardGrid;
    protected UISprite m_CloseBak;
    protected TMButton m_LingQu;
    protected UITexture m_RoleTexture;
    protected TMButton m_CloseBtn;
    protected TMButton m_UseBtn;
    protected UILabel m_Title;
    protected UILabel m_Attribute;
    protected UILabel m_NoLabel;
    protected GameObject m_close;
    protected GameObject m_Center;
    protected GameObject m_CenterRole3DModal;
    protected ShowNetImage m_CenterTexture;
    protected TMButton m_TipClose;
    protected UISprite m_TipBgBack;
    protected GameObject m_TipIcon;
    protected GameObject m_AwardTiShi;

    int enterState = -1; // 0进入报名 1进入战场
    int PanelAwardType;
    private string[] weekDay;
    private int timePointH; // 报名开始时间小时
    private int timePointM; //报名开始时间分钟
    private int lastOpenTime;
    private int lastOverTime;
    private int JingJiaStartTime;
    private int JingJiaOverTime;
    private int BattleStartTime;
    private int BattleOverTime;
    private bool canUpdate = true;
    Server.Data.LuoLanChengZhuInfo serverData = null;
    //大块模型
    Modal3DShow m_AwardRole3DModal = null;
    int MountID = -1;
    AldaRix.GameEngine.GameCore.OtherRoleSprite fakeSprite;
    HorseResLoader mHorseLoader;
    RoleResLoader roleResLoader;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CastleWarUI;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;

        if (isOpen())
            return;

        base.Open();
        LoadUIByPath(UIConst.UI_CastleWarMainUI_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        base.Close();
        //cancel activitytip
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.LuoLanChengAward, null);
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_CastleWarBtnApply = GetTMButton(n_CastleWarBtnApply);
        m_BtnShare = GetTMButton(n_BtnShare);
        m_CastleWarUIQuestion = GetTMButton(n_CastleWarUIQuestion);
        m_CastleWarUIEverydaySprite = GetTMButton(n_CastleWarUIEverydaySprite);
        m_CastleWarUIEatSprite = GetTMButton(n_CastleWarUIEatSprite);
        m_CastleWarUIMountSprite = GetTMButton(n_CastleWarUIMountSprite);
        m_CastleWarUIFashionSprite = GetTMButton(n_CastleWarUIFashionSprite);
        m_CastleWarUITime = GetLabel(n_CastleWarUITime);
        m_CastleWarUITimeValue = GetLabel(n_CastleWarUITimeValue);
        m_CastleWarUIRightTitleName = GetLabel(n_CastleWarUIRightTitleName);
        m_CastleWarUIRightTitleTeam = GetLabel(n_CastleWarUIRightTitleTeam);
        m_CastleWarUIRightTitle = GetLabel(n_CastleWarUIRightTitle);
        m_CastleWarUIRightEat = GetLabel(n_CastleWarUIRightEat);
        m_CastleWarUIRightEveryday = GetLabel(n_CastleWarUIRightEveryday);
        m_CastleWarUIRightAward = GetLabel(n_CastleWarUIRightAward);
        m_PanelTip = GetGameObject(n_PanelTip);
        m_PanelAward = GetGameObject(n_PanelAward);
        m_OutCenterRole3DModal = GetGameObject(n_OutCenterRole3DModal).GetComponent<Modal3DShow>();
        m_AwardPanel = GetGameObject(n_AwardPanel);
        m_AwardGrid = GetTable(n_AwardGrid);
        m_CloseBak = GetSprite(n_CloseBak);
        m_LingQu = GetTMButton(n_LingQu);
        m_RoleTexture = GetUITexture(n_RoleTexture);
        m_CloseBtn = GetTMButton(n_CloseBtn, m_PanelAward);
        m_UseBtn = GetTMButton(n_UseBtn, m_PanelAward);
        m_Title = GetLabel(n_Title, m_PanelAward);
        m_Attribute = GetLabel(n_Attribute, m_PanelAward);
        m_NoLabel = GetLabel(n_NoLabel, m_PanelAward);
        m_close = GetGameObject(n_close, m_PanelAward);
        m_Center = GetGameObject(n_Center, m_PanelAward);
        m_CenterRole3DModal = GetGameObject(n_CenterRole3DModal, m_PanelAward);
        m_CenterTexture = GetNetImage(n_CenterTexture, m_PanelAward);
        m_TipClose = GetTMButton(n_TipClose, m_PanelTip);
        m_TipBgBack = GetSprite(n_TipBgBack, m_PanelTip);
        m_TipIcon = GetGameObject(n_TipIcon, m_PanelTip);
        m_AwardTiShi = GetGameObject (n_AwardTiShi);



        m_CastleWarBtnApply.MouseLeftButtonUp = OnCastleWarBtnApplyClick;
        m_BtnShare.MouseLeftButtonUp = OnBtnShareClick;
        m_CastleWarUIQuestion.MouseLeftButtonUp = OnCastleWarUIQuestionClick;
        m_CastleWarUIEverydaySprite.MouseLeftButtonUp = OnCastleWarUIEverydaySpriteClick;
        m_CastleWarUIEatSprite.MouseLeftButtonUp = OnCastleWarUIEatSpriteClick;
        m_CastleWarUIMountSprite.MouseLeftButtonUp = OnCastleWarUIMountSpriteClick;
        m_CastleWarUIFashionSprite.MouseLeftButtonUp = OnCastleWarUIFashionSpriteClick;

        UIEventListener.Get(m_CloseBak.gameObject).onClick = (GameObject s) =>
        {
            m_AwardPanel.SetActive(false);
        };
        m_LingQu.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.Data.roleData.Faction <=0)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANMEIYOUJIARU5023"));
                return;
            }
            GameInstance.Game.GetChengZhanDailyAwards(LuoLanActivityTypes.Normal);
        };
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_UseBtn.MouseLeftButtonUp = OnUseBtnClick;
        m_TipClose.MouseLeftButtonUp = OnTipCloseClick;
        ShowEverDayAward();
        GameInstance.Game.GetLuoLanChengZhuInfo(LuoLanActivityTypes.Normal);

        var dic = ConfigVO<SiegeWarfareVO>.Instance.GetData();
        if (dic != null && dic.Count>0)
        {
            DateTime current = Global.GetCorrectDateTime();//互踢之后正确的时间
            weekDay = dic[1].WeekPoints.Split ('|');
            for (int i = 0; i < weekDay.Length; i++) {
                if ((int)current.DayOfWeek == int.Parse (weekDay [i])) {
                    
                    string str = current.ToShortDateString ();
                    DateTime dateTimeStart = Convert.ToDateTime (str + " " + dic [1].TimePoints); // 报名开启时间
                    DateTime dateTimeEnd = Convert.ToDateTime (str + " " + dic [1].TimeEnd);
                    lastOpenTime = (int)((dateTimeStart - current).TotalSeconds);
                    lastOverTime = (int)((dateTimeEnd - current).TotalSeconds);
                    break;
                }
            }

        }
        //regist ActivityTip
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.LuoLanChengAward, (id, item) => {
            m_AwardTiShi.SetActive(item.IsActive);
        });

        InitQQPushComponent();
    }

    void OnCastleWarBtnApplyClick(GameObject go)
    {
        if (Global.Data.roleData.Faction <=0)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANMEIYOUJIARU5023"));
            return;
        }
        if(enterState == 0)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_CastleWarApplyUI, true, false, true, true, null);
        }
        else if (enterState == 1)
        {
            OnClose = null; 
            GameInstance.Game.LuoLanChengZhan(1, LuoLanActivityTypes.Normal);

            if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isOpen())
            {
                GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.Close(); 
            }
        }
        else
            Super.HintMainText(Localization.Get("STR_HUODONGZANWEIKAIQI5024"));
    }

    void OnBtnShareClick(GameObject go){
        if (ShareManager.ShareOpen) {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_SharePanel, true, false, true, true);

            var sharePanel = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
            if(sharePanel!=null&&sharePanel.isOpen()){
                if ((Global.Data.roleData.Faction > 0) && (Global.Data.roleData.BHZhiWu == 1)) {
                    sharePanel.InitPanelData(ShareType.ShareType_LuoLanMengZhu, Global.Data.roleData.BHName);
                }else{
                    sharePanel.InitPanelData(ShareType.ShareType_LuoLanChengYuan, Global.Data.roleData.BHName);
                }
            }
        }
    }

    void OnCastleWarUIQuestionClick(GameObject go)
    {
        m_PanelTip.SetActive(true);
    }

    void OnCastleWarUIEverydaySpriteClick(GameObject go)
    {
        m_AwardPanel.SetActive(true);
    }

    void OnCastleWarUIEatSpriteClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_CastleWarEatUI, true, false, true, true);
    }

    void OnCastleWarUIMountSpriteClick(GameObject go)
    {
        m_PanelAward.SetActive(true);
        PanelAwardType = 0;
        ShowPanelAward3DModal();
    }

    void OnCastleWarUIFashionSpriteClick(GameObject go)
    {
        m_PanelAward.SetActive(true);
        PanelAwardType = 1;
        ShowPanelAward3DModal();
    }

    void OnCloseBtnClick(GameObject go) {
        for (int i = m_CenterRole3DModal.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(m_CenterRole3DModal.transform.GetChild(i).gameObject);
        }
        m_PanelAward.SetActive(false);
    }

    void OnUseBtnClick(GameObject go) {

    }

    void OnTipCloseClick(GameObject go)
    {
        m_PanelTip.SetActive(false);
    }

    class ActionName
    {
        public string upperAnimName;
        public string lowerAnimName;
    }

    public void ShowCastleWarUI(Server.Data.LuoLanChengZhuInfo data)
    {
        serverData = data;
        if (data != null && data.BHID!= 0)
        {
            ShowPlayer3DModel(data.RoleInfoList);
            m_CastleWarUIRightTitleTeam.text = Localization.Get("STR_ZHANMENG5025") + data.BHName;
            m_RoleTexture.gameObject.SetActive(false);
            if (data.isGetReward)
            {
                m_LingQu.Text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
                m_LingQu.isEnabled = false;
            }
            else
            {
                m_LingQu.Text = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");
                m_LingQu.isEnabled = true;
            }
            if (data.BHID == Global.Data.roleData.Faction)
            {
                m_BtnShare.gameObject.SetActive(ShareManager.ShareOpen);
                var textTran = m_BtnShare.target.transform.GetChild(0);
                if (textTran)
                {
                    textTran.gameObject.SetActive(ShareManager.ShareOpen);
                }
            }
        }
        else
        {
            m_CastleWarUIRightTitleName.text = Localization.Get("STR_XUWEIYIDAI5026");
            m_CastleWarUIRightTitleTeam.text = Localization.Get("STR_XUWEIYIDAI5026");
            m_RoleTexture.gameObject.SetActive(true);
        }


        var dic = ConfigVO<SiegeWarfareVO>.Instance.GetData();
        if (dic != null && dic.Count>0)
        {
            weekDay = dic[1].WeekPoints.Split ('|');
            string str = dic [1].TimePoints;
            timePointH = int.Parse (str.Split (':') [0]);
            timePointM = int.Parse (str.Split (':') [1]);

            int stopTimeH = int.Parse (dic [1].TimeEnd.Split (':') [0]);//战场结束时间
            int stopTimeM = int.Parse (dic [1].TimeEnd.Split (':') [1]);

            //时间分割要大于报名时间
            int tempTimeM = timePointM - dic[1].EnrollTime/60 <= 0 ? 60 - (dic[1].EnrollTime/60-timePointM) : timePointM - dic[1].EnrollTime/60;
            int tempTimeH = timePointM - dic[1].EnrollTime/60 <= 0 ? timePointH-1 : timePointH;

            var currentTime = Global.GetCorrectDateTime() ;//解决互踢之后玩家互踢界面时间问题
            for (int i = 0; i < weekDay.Length; i++)
            {
                if ((int)currentTime.DayOfWeek == int.Parse(weekDay[i]))
                {
                    string str1 = currentTime.ToShortDateString();
                    DateTime dateTimeStart = Convert.ToDateTime(str1 + " " + dic[1].TimePoints); // 报名开启时间
                    DateTime dateTimeEnd = Convert.ToDateTime(str1 + " " + dic[1].TimeEnd);
                    JingJiaStartTime = ((int)(dateTimeStart - currentTime).TotalSeconds) - dic[1].EnrollTime;// 截取服务器当前时间戳与活动开始时间差值（秒）                
                    JingJiaOverTime = (int)((dateTimeStart - currentTime).TotalSeconds);


                    if ((currentTime.TimeOfDay.Hours == timePointH && currentTime.TimeOfDay.Minutes >= timePointM)
                        || (currentTime.TimeOfDay.Hours > timePointH && currentTime.TimeOfDay.Hours <= stopTimeH
                            && currentTime.TimeOfDay.Minutes <= stopTimeM))
                    {
                        enterState = 1;
                        m_CastleWarBtnApply.Text = Localization.Get("STR_CHENGZHANJINRU5027");
                    }
                    else if ((currentTime.TimeOfDay.Hours == tempTimeH && currentTime.TimeOfDay.Minutes >= tempTimeM) 
                        || (currentTime.TimeOfDay.Hours>tempTimeH && currentTime.TimeOfDay.Hours<=timePointH 
                            && currentTime.TimeOfDay.Minutes <= timePointM))
                    {
                        enterState = 0;
                        m_CastleWarBtnApply.Text = Localization.Get("STR_CHENGZHANJINGJIA5028");
                    }
                }
            }
        }
    }

    public void ShowPlayer3DModel(List<Server.Data.RoleData4Selector> RoleInfoList)
    {
        if (RoleInfoList == null || RoleInfoList.Count <= 0)
            return;
        m_CastleWarUIRightTitleName.text = RoleInfoList[0].RoleName;
        int actionindex = 0;
        UIHelper.LoadRoleRes(m_OutCenterRole3DModal, RoleInfoList[0].Occupation, RoleInfoList[0].RoleSex, RoleInfoList[0].RoleName, RoleInfoList[0].GoodsDataList, null, 
            RoleInfoList[0].MyWingData, RoleInfoList[0].RoleID, RoleInfoList[0].MyShieldData, RoleInfoList[0].RoleEquipDataDic, 1.7f, actionindex, null, 
            RoleInfoList[0].HunQiSuit, null, RoleInfoList[0].surfaceList);
    }

    public void SetButton()
    {
        if (Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
        {
            if (Global.Data.roleData.mountsDataV2.UsingSkinID == MountID)
            {
                m_UseBtn.Label.text = Localization.Get("STR_Tips_XieXia");
            }
            else
            {
                m_UseBtn.Label.text = Localization.Get("STR_Tips_ShiYong");
            }
        }
    }

    /// <summary>
    /// 3d模型
    /// </summary>
    public void ShowPanelAward3DModal()
    {
        if (m_AwardRole3DModal == null)
        {
            m_AwardRole3DModal = m_CenterRole3DModal.GetComponent<Modal3DShow>();
        }
        if (roleResLoader != null)
        {
            roleResLoader.Stop();
            roleResLoader = null;
        }
        if (fakeSprite != null)
		{
			fakeSprite.Destroy();
		}
        if (mHorseLoader != null)
        {
            mHorseLoader.Stop();
            mHorseLoader = null;
        }
        for (int i = 1; i < 7;i++)
        {
            GetLabel("AttribLabel" + i,m_PanelAward).text = string.Empty;
        }
        if (PanelAwardType == 0)
        {
            //坐骑
            m_Title.text = Localization.Get("STR_ZHUANSHUZUOQI203");
            m_NoLabel.gameObject.SetActive(false);
            m_UseBtn.gameObject.SetActive(true);
            m_CenterTexture.gameObject.SetActive(false);
            int[] BelongAward = ConfigSystemParam.GetSystemParamIntArrayByName("LuoLanAward",',');
            MountID = BelongAward[0];
            if (serverData != null && (Global.Data.roleData.Faction > 0) &&(serverData.BHID == Global.Data.roleData.Faction)
                && (Global.Data.roleData.BHZhiWu == 1))
            {
                m_UseBtn.isEnabled = true;

                if (Global.Data.roleData.mountsDataV2 != null && Global.Data.roleData.mountsDataV2.UsingSkinID == MountID)
                {
                    m_UseBtn.Label.text = Localization.Get("STR_Tips_XieXia");
                }
                else
                {
                    m_UseBtn.Label.text = Localization.Get("STR_Tips_ShiYong");
                }
                m_UseBtn.MouseLeftButtonUp = (GameObject sender) =>
                {
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ZuoQi, true, false)) return;
                    if (m_UseBtn.Label.text == Localization.Get("STR_Tips_ShiYong"))
                    {
                        GameInstance.Game.CMD_SPR_MOUNTLIST_TAKESKIN(MountID);
                    }
                    else
                    {
                        GameInstance.Game.CMD_SPR_MOUNTLIST_TAKESKIN(0);
                    }
                };
            }
            else
            {
                m_UseBtn.gameObject.SetActive (false);
                m_NoLabel.gameObject.SetActive(true);
                m_NoLabel.text = Localization.Get("STR_CHENGWEILUOLANCHENGZHU273");
            }

            DuiHuanMountsVO curMount = DuiHuanMountsVO.GetData(MountID, 1);
            if (curMount != null)
            {
                RefreshAttribute(curMount);
            }
            m_AwardRole3DModal.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
            var ownRoleData = Global.Data.roleData;
            int actionindex = 0 ;
            roleResLoader = UIHelper.LoadRoleRes(m_AwardRole3DModal, ownRoleData.Occupation, ownRoleData.RoleSex, Global.FormatRoleName(ownRoleData.ZoneID, ownRoleData.RoleName), ownRoleData.GoodsDataList, null, ownRoleData.MyWingData, ownRoleData.RoleID, ownRoleData.MyShieldData, ownRoleData.RoleEquipPartDataDic, 1.5f,
                actionindex, null, 0, OnRoleLoadCallBack, ownRoleData.surfaceList);
        }
        else
        {
            //称号
            m_Title.text = Localization.Get("STR_ZHUANSHUCHENGHAO221");
            m_NoLabel.gameObject.SetActive(true);
            m_UseBtn.gameObject.SetActive(false);
            m_CenterTexture.gameObject.SetActive(true);
            int[] BelongAward = ConfigSystemParam.GetSystemParamIntArrayByName("LuoLanAward", ',');
            m_AwardRole3DModal.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            ChengHaoVO chOG = null;
            if (Global.Data.roleData.Faction > 0 && Global.Data.roleData.BHZhiWu == 1)
            {
                if(serverData != null && (Global.Data.roleData.Faction > 0) &&(serverData.BHID == Global.Data.roleData.Faction))
                {
                    m_NoLabel.text = string.Empty;
                }
                else
                {
                    m_NoLabel.text = Localization.Get("STR_CHENGWEILUOLANCHENGZHU273");
                }
                m_CenterTexture.URL = ChengHaoVO.GetTitleImgURL(BelongAward[1]);
                chOG = ConfigVO<ChengHaoVO>.Instance.GetData(BelongAward[1]);
            }
            else
            {
                m_NoLabel.text = Localization.Get("STR_CHENGWEILUOLANGUIZU274");
                m_CenterTexture.URL = ChengHaoVO.GetTitleImgURL(BelongAward[2]);
                chOG = ConfigVO<ChengHaoVO>.Instance.GetData(BelongAward[2]);
            }
            if (chOG != null)
            {
                var dic = chOG.GetProperty();
                int index = 1;
                foreach (KeyValuePair<string, string> item in dic)
                {
                    GetLabel("AttribLabel" + index, m_PanelAward).text = "[8DACC8]" + item.Key + "：[-] " + item.Value; 
                    index++;
                    if (index > 6)
                        break;
                }
            }
            var ownRoleData = Global.Data.roleData;
            int actionindex = 0 ;
            roleResLoader = UIHelper.LoadRoleRes(m_AwardRole3DModal, ownRoleData.Occupation, ownRoleData.RoleSex, Global.FormatRoleName(ownRoleData.ZoneID, ownRoleData.RoleName), ownRoleData.GoodsDataList, null, ownRoleData.MyWingData, ownRoleData.RoleID, ownRoleData.MyShieldData, ownRoleData.RoleEquipPartDataDic, 1.5f, 
                actionindex, null, 0, null, ownRoleData.surfaceList);

        }
    }

    void RefreshAttribute(DuiHuanMountsVO curXnd)
    {
        DuiHuanMountsVO curMount = curXnd;
        int max = 6;
        string[] curFAtts = curMount.ProPerty.Split('|');
        if (curFAtts != null)
        {
            for (int i = 0; i < curFAtts.Length; i++)
            {
                if (i >= max)
                {
                    continue;
                }
                string attStr = curFAtts[i];
                string[] curStrings = attStr.Split(',');
                if (curStrings != null && curStrings.Length == 2)
                {
                    float deleteValue = Global.SafeConvertToFloat(curStrings[1]);
                    string curString = "[8DACC8]" + RoleTipVO.GetNameByZiDuan(curStrings[0]) + ":[-] ";
                    RoleTipVO curTip = RoleTipVO.GetVoByZiDuan(curStrings[0]);
                    if (curTip != null && curTip.Type == 0)
                    {
                        float value = 0;
                        float.TryParse(curStrings[1], out value);
                        curString += value * 100 + "%";
                    }
                    else
					{
						curString += curStrings[1];
					}
					GetLabel("AttribLabel" + (i + 1), m_PanelAward).text = curString;
                }
            }
        }
    }

    private void OnRoleLoadCallBack(RoleLoaderData data, GameObject go)
	{
		RoleData player = Global.Data.roleData;

		fakeSprite = new OtherRoleSprite(player, true);

		fakeSprite.animator = go.GetComponent<Animator>();
		fakeSprite.BodyObject = go;
		PlayRoleActions PA = go.GetComponent<PlayRoleActions>();
		if (null != PA)
		{
			GameObject.Destroy(PA);
		}
        MountsDataV2 mountDataV2 = player.mountsDataV2 != null ? player.mountsDataV2.Clone() : null;
        TMAnimation anim = new TMAnimation(fakeSprite);
        ActionName action = new ActionName();
        if (mountDataV2 != null)
        {
            DuiHuanMountsVO curHorseData = ConfigVO<DuiHuanMountsVO>.Instance.GetData(mountDataV2.MountID);
            if (curHorseData != null)
            {
                action.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState + curHorseData.OnHorseIdleUper;
                action.lowerAnimName = curHorseData.OnHorseIdleUnder;
            }
            else
            {
                action.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState + "Stand";
                action.lowerAnimName = "Ride_X";
            }
        }
        else
        {
            action.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState + "Stand";
            action.lowerAnimName = "Ride_X";
        }

        anim.PlayAnimation(action.upperAnimName, action.lowerAnimName);
        if (mountDataV2 != null)
        {
            mountDataV2.IsUse = true;
            mountDataV2.IsRiding = true;
            HorseLoadData hlData = new HorseLoadData();
            hlData.SetData(mountDataV2);
            if (MountID > 0)
            {
                hlData.duiHuanMountID = MountID;
            }
            hlData.leader = go;
            mHorseLoader = new HorseResLoader(hlData, OnHorseLoadCompleted);
        }


    }

    private void OnHorseLoadCompleted(HorseLoadData data, GameObject go)
	{
        GameObject hangPoint = U3DUtils.FindGameObjectByName(go, data.hangPointName);		
		if (null == hangPoint)
		{
			NGUITools.Destroy(go);
			return;
		}
        ParticleSystem[] effPacticles = go.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < effPacticles.Length; i++)
		{
            if(effPacticles[i] != null)
            {
                effPacticles[i].transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
                effPacticles[i].gameObject.AddComponent<TMUIRendererWidget>();
            }
		}
        U3DUtils.ReplaceLayerInChildren(go, data.leader.layer);
        U3DUtils.AddChild(m_AwardRole3DModal.gameObject, go);
        U3DUtils.AddChild(hangPoint, data.leader);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.Euler(0, 130, 0);
        go.transform.localScale = Vector3.one * 150;
        data.leader.transform.localRotation = Quaternion.Euler(Vector3.zero);
        data.leader.transform.localScale = Vector3.one;
        Animator animator = go.GetComponent<Animator>();
        animator.SetBool("Run", false);
        animator.SetBool("Walk", false);
        animator.SetBool("Stand", true);
        animator.SetBool("Ride_Skill", false);
    }


    /// <summary>
    /// 展示每日领取
    /// </summary>
    public void ShowEverDayAward()
    {
        var ev = ConfigVO<SiegeWarfareEveryDayAwardVO>.Instance.GetData();
        if (ev != null && ev.Count>0)
        {
            for (int i = 1; i <= ev.Count; i++)
            {
                if (Global.Data.roleData.BHZhiWu == ev[i].Status)
                {
                    AddGoodsAward(m_AwardGrid, null, 7002, ev[i].DayExp);
                    AddGoodsAward(m_AwardGrid, null, 7013, ev[i].DayZhanGong);
                    var dayGoods = ev[i].DayGoods;
                    var goodsList = UIHelper.ParseRewardGoodsList(dayGoods);
                    for (int j = 0; j < goodsList.Count; j++)
                    {
                        AddGoodsAward(m_AwardGrid, goodsList[j], 0, 0);
                    }
                }
            }
        }
    }

    public void AddGoodsAward(UITable table, GoodsData gd, int goodsID, int GCount)
    {
        GoodsIcon icon = GetGoodsIcon(null);
        if (gd == null)
        {
            MUDebug.Log("GoodsData == null");
            gd = new GoodsData();
            gd.GoodsID = goodsID;
            gd.GCount = GCount;
        }
        icon.goodsData = gd;
        icon.OnMouseButtonUp = (GameObject s) =>
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
        };
        icon.SetIconParent(table.transform);
        table.Reposition();
    }

    public void GetDayAwardSuccessBack()
    {
        m_AwardPanel.SetActive(false);
        serverData.isGetReward = true;
        m_LingQu.Text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
        m_LingQu.isEnabled = false;
    }

    float num = 0;
    public override void Update(float deltaTime)
    {
        num += deltaTime;
        if (num >= 1)
        {

            num = num - 1;
            if (lastOpenTime > 0)
            {
                lastOpenTime--;
            }
            else{  //战场报名开启
                enterState = 1;
                m_CastleWarBtnApply.Text = Localization.Get("STR_CHENGZHANJINRU5027");
            }
            if (lastOverTime > 0)
            {
                lastOverTime--;
            }
            else{  //战场结束
                enterState = -1;
                m_CastleWarBtnApply.Text = Localization.Get("STR_CHENGZHANJINGJIA5028");
                canUpdate = false;
            }
            if (JingJiaStartTime > 0)
            {
                JingJiaStartTime--;
                ShowTimeCount = Localization.Get("STR_JUJINGPAIKAISHI275") + UIHelper.FormatSecs1(JingJiaStartTime, "-");
            }
            else if (JingJiaOverTime > 0)
            { enterState = 0;
                JingJiaOverTime--;
                ShowTimeCount = Localization.Get("STR_JUJINGPAIJIESHU276") + UIHelper.FormatSecs1(JingJiaOverTime, "-");
            }
            else if(lastOpenTime > 0){
                ShowTimeCount = Localization.Get("STR_JUHUODONGKAISHI277") + UIHelper.FormatSecs1(lastOpenTime, "-");
            }
            else if(lastOverTime >0){
                enterState = 1;
                ShowTimeCount = Localization.Get("STR_JUHUODONGJIESHU278") + UIHelper.FormatSecs1(lastOverTime, "-");
            }else // 战场结束
            { 
                ShowTimeCount = Localization.Get("STR_HUODONGYIJIESHUMEI5035");
            }
        }


        UpdateQQPush(deltaTime);
    }

    public string ShowTimeCount
    {
        set
        {
            m_CastleWarUITimeValue.text = value;
        }
    }

    public void ShowChengZhanEnter()
    {
        enterState = 1;
        m_CastleWarBtnApply.Text = Localization.Get("STR_CHENGZHANJINRU5027");
    }

    #region QQ push

    protected TMButton m_BtnQQPush;
    protected UILabel m_CoolDownLb;
    protected UILabel m_RemindTimesLb;
    protected GameObject m_CoolDownObj;
	protected const string n_BtnQQPush = "BtnQQPush";
    protected const string n_CoolDownLb = "CoolDownLb";
    protected const string n_RemindTimesLb = "RemindTimesLb";
    protected const string n_CoolDownObj = "CoolDownObj";

    private float m_QQPushTimeDelta = 0;
    private bool m_QQPushCountting = false;
    private DateTime m_LastSendTime;

    private void InitQQPushComponent()
    {
        m_BtnQQPush = GetTMButton(n_BtnQQPush);
        m_CoolDownLb = GetLabel(n_CoolDownLb);
        m_RemindTimesLb = GetLabel(n_RemindTimesLb);
        m_CoolDownObj = GetGameObject(n_CoolDownObj);

        m_BtnQQPush.MouseLeftButtonUp = e =>
        {
            ShareManager.RequestSendQQPush(ShareManager.QQPushFunction.LuoLanChengZhan);
        };

        var btnQQPushHolder = m_BtnQQPush.transform.parent.gameObject;
        if(ShareManager.IsQQGroupPushOpen)
        {
            ShareManager.RequestQQPushInfo(ShareManager.QQPushFunction.LuoLanChengZhan);
            btnQQPushHolder.SetActive(true);
        }
        else
        {
            btnQQPushHolder.SetActive(false);
        }
    }

    void UpdateQQPush(float deltaTime)
    {
        if(m_QQPushCountting)
        {
            m_QQPushTimeDelta += deltaTime;

            if(m_QQPushTimeDelta >= 1.0f)
            {
                m_QQPushTimeDelta = 0.0f;
                UpdateQQPushCoolDown();
            }
        }
    }

    void UpdateQQPushCoolDown()
    {
        TimeSpan ts;
        if(CheckQQPushCountDown(out ts))
        {
            m_CoolDownLb.text = UIHelper.FormatSecs((long)((float)ShareManager.SEND_QQGROUPMSG_INTERVAL - (float)ts.TotalSeconds), "-");
        }
        else
        {
            HideQQPushCount();
        }
    }

    bool CheckQQPushCountDown(out TimeSpan ts)
    {
        ts = Global.GetCorrectDateTime() - m_LastSendTime;

        if(ts.TotalSeconds > ShareManager.SEND_QQGROUPMSG_INTERVAL)
        {
            return false;
        }
        return true;
    }

    void ShowQQPushCount(bool updateImmediately = true)
    {
        m_QQPushCountting = true;
        m_CoolDownObj.SetActive(true);

        if(updateImmediately)
        {
            UpdateQQPushCoolDown();
        }
    }

    void HideQQPushCount()
    {
        m_QQPushCountting = false;
        m_CoolDownObj.SetActive(false);
    }

    public void RefreshQQPushInfo(int remindTimes, DateTime lastSendTime)
    {
        m_LastSendTime = lastSendTime;
        ShowQQPushCount();

        int maxTimes = ShareManager.GetQQGRoupPushMaxTimes(ShareManager.QQPushFunction.LuoLanChengZhan);
        m_RemindTimesLb.text = string.Format(Localization.Get("STR_SHIYONG242"), maxTimes - remindTimes, maxTimes);
    }
    #endregion
}
