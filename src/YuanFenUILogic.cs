public class YuanFenUILogic : AldaRix.UIEngine.SelroRel
{
	protected const string n_RequestBtn = "RequestBtn";
	protected const string n_JuBanBtn = "JuBanBtn";
	protected const string n_JieChuBtn = "JieChuBtn";
	protected const string n_Title1 = "Title1";
	protected const string n_Attrib1 = "Attrib1";
	protected const string n_Title2 = "Title2";
	protected const string n_Attrib2 = "Attrib2";
	protected const string n_Title3 = "Title3";
	protected const string n_Attrib3 = "Attrib3";
	protected const string n_HasDays = "HasDays";
	protected const string n_DayAttribLabl = "DayAttribLabl";
	protected const string n_AttribLbl1 = "AttribLbl1";
	protected const string n_AttribLbl2 = "AttribLbl2";
	protected const string n_DateTime = "DateTime";
	protected const string n_AutoRefuseRequestChk = "AutoRefuseRequestChk";
	protected const string n_NOMarry = "NOMarry";
	protected const string n_HasMarry = "HasMarry";

	protected TMButton m_RequestBtn;
	protected TMButton m_JuBanBtn;
	protected TMButton m_JieChuBtn;
	protected UILabel m_Title1;
	protected UILabel m_Attrib1;
	protected UILabel m_Title2;
	protected UILabel m_Attrib2;
	protected UILabel m_Title3;
	protected UILabel m_Attrib3;
	protected UILabel m_HasDays;
	protected UILabel m_DayAttribLabl;
	protected UILabel m_AttribLbl1;
	protected UILabel m_AttribLbl2;
	protected UILabel m_DateTime;
	protected UIToggle m_AutoRefuseRequestChk;
	protected UnityEngine.GameObject m_NOMarry;
	protected UnityEngine.GameObject m_HasMarry;
	protected UILabel m_DaoJiShi;

	protected Modal3DShow m_Modal1;
	protected Modal3DShow m_Modal2;
	protected ShowNetImage m_LeftZhuanZhiImg;
	protected ShowNetImage m_RightZhuanZhiImg;
	protected UILabel m_LeftName_Label;
	protected UILabel m_LeftRoleLevel;
	protected UILabel m_RightName_Label;
	protected UILabel m_RightRoleLevel;

	bool isRefuse;
	private PlayRoleActions mRoleActions;
	private int m_weddingPartyEndRemainTime;
	private bool m_isCheckRemainTime;
	private float m_curCheckRemainTimeInterval;
	private bool CanGotoHunLi;
	System.Text.StringBuilder m_remainTimeStringBuilder = new System.Text.StringBuilder();

	#region 事件
	private void OnRequestBtnClick(UnityEngine.GameObject go)
	{
		// The invite list is opened first, and only if it really opened is it switched to proposal
		// mode. A closed or missing instance is left alone.
		TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TeamNewInvite, true, false, true, true, null);
		var uiInstance = (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TeamNewInvite)) as TeamInviteListUILogic;
		if (uiInstance != null && uiInstance.isOpen())
		{
			uiInstance.currType = TeamInviteUIPanelType.QiuHunUI;
		}
	}

	private void OnJuBanBtnClick(UnityEngine.GameObject go)
	{
		// CanGotoHunLi is set only by CheckIsDisplayJuBanWeddingPartyBtnState. Until that runs, it
		// is false and the click opens the party window.
		if (!CanGotoHunLi)
		{
			TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_WeddingParty, true, true, true, true, null);
		}
		else
		{
			WeddingPartyManager.AutoFindingNpcPoint((WeddingPartyType) WeddingPartyManager.GetJuXingWeddingPartyType());
			TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_YuanFenUI, false, false, true, true, null);
			//关闭结缘（避免重新进入婚礼）
			Close();
		}
	}

	private void OnJieChuBtnClick(UnityEngine.GameObject go)
	{
		TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_DiveceMarryUI, true, true, true, true, null);
	}
	#endregion

	#region 虚函数
	public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
	{
		return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_YuanFenUI;
	}

	public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
	{
		return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	/// <summary>
	/// The auto-refuse setting is read from a per-role PlayerPrefs key (RoleID + "autorefuse"),
	/// where 1 means on and anything else means off; this panel only reads that key. isRefuse
	/// mirrors the toggle so that onChange sends CMD_SPR_MARRY_AUTO_REJECT only when the value
	/// actually differs, and setting the initial value sends nothing.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);
		m_RequestBtn = GetTMButton(n_RequestBtn);
		m_JuBanBtn = GetTMButton(n_JuBanBtn);
		m_JieChuBtn = GetTMButton(n_JieChuBtn);
		m_Title1 = GetLabel(n_Title1);
		m_Attrib1 = GetLabel(n_Attrib1);
		m_Title2 = GetLabel(n_Title2);
		m_Attrib2 = GetLabel(n_Attrib2);
		m_Title3 = GetLabel(n_Title3);
		m_Attrib3 = GetLabel(n_Attrib3);
		m_HasDays = GetLabel(n_HasDays);
		m_DayAttribLabl = GetLabel(n_DayAttribLabl);
		m_AttribLbl1 = GetLabel(n_AttribLbl1);
		m_AttribLbl2 = GetLabel(n_AttribLbl2);
		m_DateTime = GetLabel(n_DateTime);
		m_AutoRefuseRequestChk = GetToggle(n_AutoRefuseRequestChk);
		m_NOMarry = GetGameObject(n_NOMarry);
		m_HasMarry = GetGameObject(n_HasMarry);
		m_Modal1 = GetGameObject("Modal1").GetComponent<Modal3DShow>();
		m_Modal2 = GetGameObject("Modal2").GetComponent<Modal3DShow>();
		m_LeftZhuanZhiImg = GetUITexture("LeftZhuanZhiImg").GetComponent<ShowNetImage>();
		m_RightZhuanZhiImg = GetUITexture("RightZhuanZhiImg").GetComponent<ShowNetImage>();
		m_LeftName_Label = GetLabel("LeftName_Label");
		m_LeftRoleLevel = GetLabel("LeftRoleLevel");
		m_RightName_Label = GetLabel("RightName_Label");
		m_RightRoleLevel = GetLabel("RightRoleLevel");
		m_RequestBtn.MouseLeftButtonUp = OnRequestBtnClick;
		m_JuBanBtn.MouseLeftButtonUp = OnJuBanBtnClick;
		m_JieChuBtn.MouseLeftButtonUp = OnJieChuBtnClick;
		int get_auto_refuse = UnityEngine.PlayerPrefs.GetInt(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID + "autorefuse", 0);
		m_AutoRefuseRequestChk.value = get_auto_refuse == 1 ? true : false;
		isRefuse = m_AutoRefuseRequestChk.value;
		m_AutoRefuseRequestChk.onChange.Add(new EventDelegate(() =>
		{
			if (m_AutoRefuseRequestChk.value == isRefuse)
				return;
			isRefuse = m_AutoRefuseRequestChk.value;
			string sendValues = string.Format("{0}:{1}", AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID, isRefuse ? 1 : 0);
			AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_MARRY_AUTO_REJECT, sendValues);
		}
		));



		//请求婚礼数据(默认为嫁娶结缘队伍，-1代表嫁娶队伍)
		WeddingPartyManager.SEND_CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY(-1);

		if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
		{
			var m_NOMarryShowNetImage = (UnityEngine.Transform)m_NOMarry.transform.FindChild("BgImg");
			if (m_NOMarryShowNetImage != null)
			{
				var ShowNetImageScript = m_NOMarryShowNetImage.gameObject.AddComponent<ShowNetImage>();
				if (ShowNetImageScript != null)
				{
					ShowNetImageScript.URL = "NetImages/GameRes/ResourcesImages/QiuHun_BG.jpg";
					ShowNetImageScript.MakePixelPerfect = true;
				}
			}
            var m_YuanFenTableImage = m_HasMarry.transform.FindChild("RightPart").transform.FindChild("BgImg");
			if (m_YuanFenTableImage != null)
			{
                var ShowNetImageScript2 = m_YuanFenTableImage.gameObject.AddComponent<ShowNetImage>();
				if (ShowNetImageScript2 != null)
				{
					ShowNetImageScript2.URL = "NetImages/GameRes/ResourcesImages/YuanFen_BG.png";
					ShowNetImageScript2.MakePixelPerfect = true;
				}
			}
		}
	}

	/// <summary>
	/// Reopening an open panel closes it first, so the countdown fields are reset by Close before
	/// InitUI rebuilds the view.
	/// </summary>
	public override void Open()
	{
		m_bIsFullScreenUI = true;
		//关闭就打开
		if (isOpen())
		{
			Close();
		}
		base.Open();
		LoadUIByPath(UIConst.UI_MARRY_YUANFEN_PATH);
		OpenForm();
		InitUI();
	}
	#endregion

	/// <summary>
	/// 是否结缘
	/// </summary>
	/// <returns></returns>
	public bool IsMarry()
	{
		// Married requires both the own and the other marriage data to be present and the type to
		// be above zero. Missing data shows the unmarried view.
		var temp = false;
		if (MarrySystemUIManager.mMarriageData != null && MarrySystemUIManager.mOtherMarriageData != null && MarrySystemUIManager.mMarriageData.byMarrytype > 0)
		{
			temp = true;
		}
		return temp;
	}

	/// <summary>
	/// 初始化界面
	/// </summary>
	public void InitUI()
	{
		//初始化文本
		var isMarry = false;
		isMarry = IsMarry();
		// The unmarried view shows only the rules texts; no models or spouse request are loaded.
		if (!isMarry)
		{
			m_NOMarry.SetActive(true);
			m_HasMarry.SetActive(false);
			m_Title1.text = Localization.Get("STR_QiuHun_JieHunFuLi");    //结缘福利
			m_Attrib1.text = Localization.Get("STR_QiuHun_JieHunFuLiNeiNong");
			m_Title2.text = Localization.Get("STR_QiuHun_JieHunLiuCheng"); //结缘流程
			m_Attrib2.text = Localization.Get("STR_QiuHun_JieHunLiuChengNeiNong");
            m_Title3.text = Localization.Get("STR_QiuHun_JieHunTiaoJian"); //结缘条件
			m_Attrib3.text = Localization.Get("STR_QiuHun_JieHunTiaoJianNeiNong"); //结缘条件
		}
		else
		{
			m_NOMarry.SetActive(false);
			m_HasMarry.SetActive(true);
			m_AttribLbl1.text = Localization.Get("STR_QiuHun_YuanFenBiaoTi"); //缘份标题
			m_AttribLbl2.text = Localization.Get("STR_QiuHun_YuanFenQingHua"); //夫妻情话 
            // The marriage type decides the side: em_MarryType_YongJu puts this role on the left
            // (Modal1), any other type on the right (Modal2). GetOtherRoleInfo uses the spouse's
            // type the same way, so the two models land on opposite sides.
            if (MarrySystemUIManager.mMarriageData.byMarrytype == (int)CBasic.EMarryType.em_MarryType_YongJu)
			{
				//设置模型
				UIHelper.LoadRoleRes(m_Modal1,
					AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation,
					AldaRix.GameEngine.Logic.Global.Data.roleData.RoleSex,
					AldaRix.GameEngine.Logic.Global.Data.RoleName,
					AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList,
					null,
					null,
					-1,
					null,
					AldaRix.GameEngine.Logic.Global.Data.roleData.RoleEquipPartDataDic,
					3f,
					-1,
                    AldaRix.GameEngine.Logic.Global.Data.roleData.MoHunFireProperty,
                    0,
					(loader, go) =>
					{
						if (go != null)
						{
							// These named child nodes are hidden so the model shows the wedding
							// stance without them. A missing node is skipped.
							var nodeZuoShou = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "zuoshou");
							if (nodeZuoShou != null)
							{
								nodeZuoShou.gameObject.SetActive(false);
							}

							var nodeYouShou = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "youshou");
							if (nodeYouShou != null)
							{
								nodeYouShou.gameObject.SetActive(false);
							}

							var nodeJiantong = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "jiantong");
							if (nodeJiantong != null)
							{
								nodeJiantong.gameObject.SetActive(false);
							}
							var roleActions = go.GetComponent<PlayRoleActions>();

							if (roleActions != null)
							{
								roleActions.StandName = "JH_Stand";       //婚礼的站立
								roleActions.AttackName = "JH_Relax";      //婚礼的攻击
								mRoleActions = roleActions;
								// This role's model is kept hidden; it is shown again only in
								// GetOtherRoleInfo once the spouse model has loaded, so both
								// models appear together.
								mRoleActions.gameObject.SetActive(false);
							}
						}
					}, AldaRix.GameEngine.Logic.Global.Data.roleData.surfaceList);
				//设置称号
				m_LeftZhuanZhiImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, AldaRix.GameEngine.Logic.Global.Data.roleData.ZhuanZhiLv));
				//角色名
				m_LeftName_Label.text = AldaRix.GameEngine.Logic.Global.FormatRoleName(AldaRix.GameEngine.Logic.Global.Data.roleData);
				//等级
				m_LeftRoleLevel.text = AldaRix.GameEngine.Logic.Global.Data.roleData.UiLevel.ToString();
			}
			else
			{
				//设置模型
				UIHelper.LoadRoleRes(m_Modal2,
					AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation,
					AldaRix.GameEngine.Logic.Global.Data.roleData.RoleSex,
					AldaRix.GameEngine.Logic.Global.Data.RoleName,
					AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList,
					null,
					null,
					-1,
					null,
					AldaRix.GameEngine.Logic.Global.Data.roleData.RoleEquipPartDataDic,
					3f,
					-1,
                    AldaRix.GameEngine.Logic.Global.Data.roleData.MoHunFireProperty,
                    0,
					(loader, go) =>
					{
						if (go != null)
						{
							var nodeZuoShou = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "zuoshou");
							if (nodeZuoShou != null)
							{
								nodeZuoShou.gameObject.SetActive(false);
							}

							var nodeYouShou = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "youshou");
							if (nodeYouShou != null)
							{
								nodeYouShou.gameObject.SetActive(false);
							}

							var nodeShiHuan = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "dun");
							if (nodeShiHuan != null)
							{
								nodeShiHuan.gameObject.SetActive(false);
							}
							var roleActions = go.GetComponent<PlayRoleActions>();

							if (roleActions != null)
							{
								roleActions.StandName = "JH_Stand";       //婚礼的站立
								roleActions.AttackName = "JH_Relax";      //婚礼的攻击
								mRoleActions = roleActions;
								// Same rule as the left side: this model stays hidden until the
								// spouse model finishes loading.
								mRoleActions.gameObject.SetActive(false);
							}
						}
					}, AldaRix.GameEngine.Logic.Global.Data.roleData.surfaceList);
				//设置称号
				m_RightZhuanZhiImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, AldaRix.GameEngine.Logic.Global.Data.roleData.ZhuanZhiLv));
				//角色名
				m_RightName_Label.text = AldaRix.GameEngine.Logic.Global.FormatRoleName(AldaRix.GameEngine.Logic.Global.Data.roleData);
				//等级
				m_RightRoleLevel.text = AldaRix.GameEngine.Logic.Global.Data.roleData.UiLevel.ToString();
			}

			//请求配偶的详细数据
            AldaRix.GameEngine.Network.GameInstance.Game.SpriteGetOtherAttrib(MarrySystemUIManager.mMarriageData.nSpouseID, true, -1);
			//结缘天数
			m_HasDays.text = ((int)AldaRix.GameEngine.Logic.Global.GetCorrectDateTime().Subtract(System.DateTime.Parse(MarrySystemUIManager.mMarriageData.sMarriageTime)).TotalDays).ToString();
			//结缘时间
            m_DateTime.text = Localization.Get("STR_JIEHUNRIQI527") + MarrySystemUIManager.mMarriageData.sMarriageTime.Split(' ')[0]; //结缘日期：**年**月**日

		}
	}
	/// <summary>
	/// 获取对方的角色
	/// </summary>
	public void GetOtherRoleInfo(Server.Data.RoleData roleData)
	{
		// Spouse data that arrives after the panel has closed is ignored.
		if (isOpen())
		{
			// The placement depends on the spouse's own marriage type, not on this role's type;
			// the absence of that data leaves the spouse side empty.
			if (MarrySystemUIManager.mOtherMarriageData != null && MarrySystemUIManager.mOtherMarriageData.myMarriageData != null && MarrySystemUIManager.mOtherMarriageData.myMarriageData.byMarrytype > 0)
			{
				//左侧应该是自己
				if (MarrySystemUIManager.mOtherMarriageData.myMarriageData.byMarrytype == (int)CBasic.EMarryType.em_MarryType_YongJu)
				{
					// The displayed name argument is this role's own RoleName; the label text
					// below comes from the spouse's roleData.
					UIHelper.LoadRoleRes(m_Modal1, roleData.Occupation, roleData.RoleSex, AldaRix.GameEngine.Logic.Global.Data.RoleName, roleData.GoodsDataList, null, null, -1, null, roleData.RoleEquipPartDataDic, 3f, -1, roleData.MoHunFireProperty, 0, (loader, go) =>
					{
						if (go != null)
						{
							var nodeZuoShou = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "zuoshou");
							if (nodeZuoShou != null)
							{
								nodeZuoShou.gameObject.SetActive(false);
							}

							var nodeYouShou = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "youshou");
							if (nodeYouShou != null)
							{
								nodeYouShou.gameObject.SetActive(false);
							}

							var nodeJiantong = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "jiantong");
							if (nodeJiantong != null)
							{
								nodeJiantong.gameObject.SetActive(false);
							}
							var roleActions = go.GetComponent<PlayRoleActions>();

							if (roleActions != null)
							{
								roleActions.StandName = "JH_Stand";       //婚礼的站立
								roleActions.AttackName = "JH_Relax";      //婚礼的攻击
							}
							// Loading the spouse model re-shows this role's hidden model, so both
							// appear at the same time.
							if (mRoleActions != null)
							{
								mRoleActions.gameObject.SetActive(true);
							}
						}
					}, roleData.surfaceList);
					//设置称号
					m_LeftZhuanZhiImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(roleData.Occupation, roleData.ZhuanZhiLv));
					//角色名
					m_LeftName_Label.text = AldaRix.GameEngine.Logic.Global.FormatRoleName(roleData);
					//等级
					m_LeftRoleLevel.text = roleData.UiLevel.ToString();
				}
				else
				{
					UIHelper.LoadRoleRes(m_Modal2, roleData.Occupation, roleData.RoleSex, AldaRix.GameEngine.Logic.Global.Data.RoleName, roleData.GoodsDataList, null, null, -1, null, roleData.RoleEquipPartDataDic, 3f, -1, roleData.MoHunFireProperty, 0, (loader, go) =>
					{
						if (go != null)
						{
							var nodeZuoShou = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "zuoshou");
							if (nodeZuoShou != null)
							{
								nodeZuoShou.gameObject.SetActive(false);
							}

							var nodeYouShou = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "youshou");
							if (nodeYouShou != null)
							{
								nodeYouShou.gameObject.SetActive(false);
							}

							var nodeShiHuan = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go, "dun");
							if (nodeShiHuan != null)
							{
								nodeShiHuan.gameObject.SetActive(false);
							}

							var roleActions = go.GetComponent<PlayRoleActions>();

							if (roleActions != null)
							{
								roleActions.StandName = "JH_Stand";       //婚礼的站立
								roleActions.AttackName = "JH_Relax";      //婚礼的攻击
							}
							if (mRoleActions != null)
							{
								mRoleActions.gameObject.SetActive(true);
							}
						}
					}, roleData.surfaceList);
					//设置称号
					m_RightZhuanZhiImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(roleData.Occupation, roleData.ZhuanZhiLv));
					//角色名
					m_RightName_Label.text = AldaRix.GameEngine.Logic.Global.FormatRoleName(roleData);
					//等级
					m_RightRoleLevel.text = roleData.UiLevel.ToString();
				}
			}
		}
	}

	#region 婚礼判断
	/// <summary>
	/// 检测是否显示举办婚宴按钮状态，是否显示是否可进入婚礼场景
	/// </summary>
	public void CheckIsDisplayJuBanWeddingPartyBtnState()
	{
		if (IsMarry() == true)
		{
			//策划要求是否开启预约
			if (WeddingPartyManager.isYuDingWeddingParty() == true)
			{
				//策划要求是否开启举办婚宴
				if (WeddingPartyManager.isJuBanWeddingParty() == true)
				{
					NGUITools.SetActive(m_JuBanBtn.gameObject, false);
				}
				else
				{
                    // Divided by 1000 so that the current time is compared in seconds, the same
                    // unit the party end time is used in below.
                    var serverTime = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime() / 1000;
					var weddingPartyEndTime = WeddingPartyManager.GetWeddingPartyEndTime((WeddingPartyType)WeddingPartyManager.GetJuXingWeddingPartyType());
					var isStart = WeddingPartyManager.GetWeddingPartyIsStart((WeddingPartyType)WeddingPartyManager.GetJuXingWeddingPartyType());

					//计算出结束剩余时间
					m_weddingPartyEndRemainTime = (int)(weddingPartyEndTime - serverTime);
					// The remaining seconds are split into hours (wrapping at one day), minutes
					// and seconds. For example, 3725 gives h=1, m=2, s=5, which prints as
					// "01:02:05". A zero hour or minute field is left out entirely, so 65 prints
					// as "01:05". If the end time has already passed, the difference is negative
					// and C# modulo keeps every field negative.
					var h = m_weddingPartyEndRemainTime % 86400 / 3600;     //时
					var m = m_weddingPartyEndRemainTime % 3600 / 60;        //分
					var s = m_weddingPartyEndRemainTime % 60;               //秒
					// The builder is reused across calls, so it is emptied first; otherwise each
					// check would append to the previous text.
					m_remainTimeStringBuilder.Remove(0, m_remainTimeStringBuilder.Length);
					if (h > 0)
					{
						if (h < 10)
						{
							m_remainTimeStringBuilder.Append("0");
						}
						m_remainTimeStringBuilder.Append(h);
						m_remainTimeStringBuilder.Append(":");
					}

					if (m > 0)
					{
						if (m < 10)
						{
							m_remainTimeStringBuilder.Append("0");
						}
						m_remainTimeStringBuilder.Append(m);
						m_remainTimeStringBuilder.Append(":");
					}
					if (s >= 10)
					{
						m_remainTimeStringBuilder.Append(s);
					}
					else
					{
						m_remainTimeStringBuilder.Append("0");
						m_remainTimeStringBuilder.Append(s);
					}

					#region 婚礼是否正在举办
					// When the party has started, CanGotoHunLi switches the button to "go there"
					// mode, which OnJuBanBtnClick reads. Otherwise the same button opens the
					// hosting window.
					if (isStart == true)
					{
						//启用统计结束剩余时间
						m_isCheckRemainTime = true;
						m_isCheckRemainTime = false;
						CanGotoHunLi = true;
						m_JuBanBtn.Text = Localization.Get("STR_QIANWANG78");
						NGUITools.SetActive(m_JuBanBtn.gameObject, true);
					}
					else
					{
						//不启用
						m_isCheckRemainTime = false;
						CanGotoHunLi = false;
						m_JuBanBtn.Text = Localization.Get("STR_JUBANHUNYAN166");
						NGUITools.SetActive(m_JuBanBtn.gameObject, true);
					}
					#endregion
				}
			}
			else
			{
				// Only the flag and the text are reset here; the button's visibility is left as it
				// was.
				CanGotoHunLi = false;
				m_JuBanBtn.Text = Localization.Get("STR_JUBANHUNYAN166");
			}
		}
	}
	#endregion
	public override void Update(float deltaTime)
	{
	}

	public override void Close()
	{
		// The countdown state is cleared so that a later Open starts from zero.
		m_isCheckRemainTime = false;
		m_curCheckRemainTimeInterval = 0.0f;
		m_weddingPartyEndRemainTime = 0;
		base.Close();
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{

	}
}
