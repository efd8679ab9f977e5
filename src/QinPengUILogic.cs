using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

public class QinPengUILogic : SelroRel
{
	protected const string n_yaoQingBtn = "yaoQingBtn";
	protected const string n_xuanYaoBtn = "xuanYaoBtn";
	protected const string n_yaoQingLabel = "yaoQingLabel";
	protected const string n_xuanYaoLabel = "xuanYaoLabel";
	protected const string n_haoYouNumber = "haoYouNumber";
	protected const string n_QinPengItem = "QinPengItem";
	protected const string n_QinPengGrid = "QinPengGrid";
	protected const string n_QinPengScrollView = "QinPengScrollView";
	
	protected TMButton m_yaoQingBtn;
	protected TMButton m_xuanYaoBtn;
	protected UILabel m_yaoQingLabel;
	protected UILabel m_xuanYaoLabel;
	protected UILabel m_haoYouNumber;
	protected GameObject m_QinPengItem;
	protected UIGrid m_QinPengGrid;
	protected UIScrollView m_QinPengScrollView;
	
	private int m_Rank;
	private List<QinPengRoleItem> m_CacheRoleItem = new List<QinPengRoleItem>();
	
	private Color grayColor;
	private int totalCount;
	
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindow_QinPeng;
	}
	
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}
	
	public override void Open ()
	{
		m_bIsFullScreenUI = true;
		
		if(isOpen())
			Close();
		
		base.Open ();
		
		LoadUIByPath(UIConst.UI_QINPENG_PATH);
		OpenForm();
		
		grayColor = new Color(143.0f/255.0f, 143.0f/255.0f, 143.0f/255.0f, 1.0f);
		
		Msdk.WGPlatformUnity.MsdkGetFriendsInfo();
	}
	
	public override void Close ()
	{
		if(aTmUIPanel != null)
		{
			aTmUIPanel.StopAllCoroutines();
		}
		
		base.Close ();
	}
	
	protected override void InitializeComponent(bool bSuccess)
	{
		if(!bSuccess)
		{
			// 界面加载失败
			Close();
			return;
		}
	}
	
	protected override void OnUILoadFinish(bool bSuccess)
	{
		m_yaoQingBtn = GetTMButton(n_yaoQingBtn);
		m_xuanYaoBtn = GetTMButton(n_xuanYaoBtn);
		m_yaoQingLabel = GetLabel (n_yaoQingLabel);
		m_xuanYaoLabel = GetLabel (n_xuanYaoLabel);
		m_haoYouNumber = GetLabel(n_haoYouNumber);
		m_QinPengItem = GetGameObject(n_QinPengItem);
		m_QinPengGrid = GetGrid(n_QinPengGrid);
		m_QinPengScrollView = GetUIScrollView(n_QinPengScrollView);
		
		m_yaoQingBtn.MouseLeftButtonUp = OnyaoQingBtnClick;
		m_xuanYaoBtn.MouseLeftButtonUp = OnxuanYaoBtnClick;
		
		m_yaoQingBtn.gameObject.SetActive(ShareManager.ShareOpen);
		m_xuanYaoBtn.gameObject.SetActive(false);
	}
	
	private void OnyaoQingBtnClick(GameObject go)
	{
		var platform = PlatSDKMgr.MsdkPlatform;
		switch(platform)
		{
		case Msdk.ePlatform.ePlatform_QQ:
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
			Msdk.WGPlatformUnity.MsdkAndroidQQInviteFriend(Localization.Get("STR_KUAILAIHEWOYIQI6407"), string.Empty, string.Empty);
			break;
		case Msdk.ePlatform.ePlatform_Weixin:
			if(!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
				return;
			}
			Msdk.WGPlatformUnity.MsdkInviteFriend(Global.Data.UserID, Localization.Get("STR_KUAILAIHEWOYIQI6407"), PlatSDKMgr._iconImage, string.Empty);
			break;
		}
	}
	
	private void OnxuanYaoBtnClick(GameObject go)
	{
		GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isUseTween = false;
		GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.ClosePublic();
		
		TMUITool.UI(E_UIWindows_Type.E_UIWindow_SharePanel, true, false, true, true);
		var logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
		if(logic != null && logic.isOpen())
		{
			logic.OnClose = delegate() {
				TMUITool.UI(E_UIWindows_Type.E_UIWindow_QinPeng, true, true, true, true);
			};
			logic.InitData(ShareType.ShareType_QinPengBang, m_Rank);
		}
	}
	
	public void RefreshUI(bool has)
	{
		
		var platType = PlatSDKMgr.MsdkPlatform;	
		Server.Data.PlatformType platform = Server.Data.PlatformType.PLATFORM_WEIGUAN;
		if(platType == Msdk.ePlatform.ePlatform_QQ)
			platform = Server.Data.PlatformType.PLATFORM_QQ;
		else if(platType == Msdk.ePlatform.ePlatform_Weixin)
			platform = Server.Data.PlatformType.PLATFORM_WEIXIN;
		var osType = Server.Data.OSType.OS_ANDROID;
#if UNITY_IOS
		osType = Server.Data.OSType.OS_IPHONE;
#endif
		
		totalCount = 0;
		
		if(has)
		{
			Dictionary<string, PlatServerRoleData>.Enumerator it;
			List<QWUnit> qwUnitList = new List<QWUnit>();
			
			if(Global.Data.TryGetPlatEnumerator(platform, out it))
			{
				while(it.MoveNext())
				{
					if(it.Current.Value == null)
						continue;
					QWUnit data = it.Current.Value.GetData(osType);
					if(data == null)
						continue;
					else
					{
						qwUnitList.Add(data);
					}
				}
			}
			
			qwUnitList.Sort((QWUnit e1, QWUnit e2)=>{
				return (int)(e2.combatForce - e1.combatForce);
			});
			
			m_CacheRoleItem.ForEach(itemUI=>{
				itemUI.gameObject.SetActive(false);
			});
			
			for(int i = 0; i < qwUnitList.Count; i++)
			{
				var data = qwUnitList[i];
				if(data == null)
					continue;
				var friendInfo = Global.Data.GetPlatformFriendInfo(data.uid);
				if(friendInfo == null)
				{
					Debug.LogError("平台好友数据没有uid=" + data.uid);
					continue;
				}
				
				totalCount++;
				if(data.uid == Global.Data.UserID)
					m_Rank = totalCount;
				QinPengRoleItem roleItem = getOrCreateObjectFromPool(m_QinPengGrid.gameObject, m_QinPengItem);
				roleItem.openid = data.uid;
				roleItem.roleid = data.rid;
				roleItem.roleName = data.roleName;
				roleItem.nickName = friendInfo.nickName;
				roleItem.zengSongBtn.MouseLeftButtonUp = OnzengSongBtnClick;
				roleItem.addQQFriendBtn.MouseLeftButtonUp = OnAddFriendBtnClick;
				roleItem.zengSongBtn.gameObject.SetActive(ShareManager.ShareOpen && data.uid != Global.Data.UserID);
				roleItem.addQQFriendBtn.gameObject.SetActive(false);
				if (i >= 3)
				{
					roleItem.QinPengItemRank.spriteName = "PaiHang_MingCi_04";
					roleItem.RankLabel.text = totalCount.ToString();
				}
				else
				{
					roleItem.RankLabel.text = string.Empty;
					roleItem.QinPengItemRank.spriteName = "PaiHang_MingCi_0" + totalCount;
				}
				roleItem.playerNameLabel.text = friendInfo.nickName;
				roleItem.playerLevelLabel.text = string.Format("{0} {1}",Global.SetLevel(data.level), data.roleName);
				roleItem.playerPowerLabel.text = data.combatForce.ToString();
				roleItem.tongFuSp.SetActive(data.zoneID == Global.Data.roleData.ZoneID);
				
				string str = string.Empty;
				if(data.QWType == "2")
					str = Localization.Get("STR_SHOU6603");
				else if(data.QWType == "1")
					str = Localization.Get("STR_WEIXIN6604");
				roleItem.playerServerLabel.text = string.Format(Localization.Get("STR_SelectServer_ZoneNum"), str, data.zoneID);
				CacheImgManager.Instance.LoadImgItem(data.uid, friendInfo.pictureLarge, OnImgLoadCallBack);
			}
			if (totalCount > 0 && m_Rank <= 0)
			{
				for (int i = 0; i < qwUnitList.Count; i++)
				{
					if (qwUnitList[i].combatForce <= Global.Data.roleData.CombatForce)
					{
						m_Rank = i + 1;
						break;
					}
				}
			}
		}
		else
		{
			m_xuanYaoBtn.gameObject.SetActive(false);
		}
		
		m_QinPengGrid.Reposition();
		m_QinPengScrollView.ResetPosition();
		
		UpdateAllItemState(Global.Data.QWSendListData);
	}
	
	public void UpdateAllItemState(Server.Data.QWSendList sendListData)
	{
		int onlineOpenidNum = 0;
		for (int i = 0; i < m_CacheRoleItem.Count; i++)
		{
			if (m_CacheRoleItem[i] && m_CacheRoleItem[i].gameObject.activeSelf)
			{
				string curOpenid = m_CacheRoleItem[i].openid;
				int curRoleID = m_CacheRoleItem[i].roleid;
				// 在线状态
				bool isOnlineRole = false;
				// 赠送时间 
				long sendTime = 0;
				// 是否在手游宝 
				bool lunchFromCenter = false;
				// 游戏内显示VIP图标 
				int iVipFlag = -1;
				bool isTencentVedio = false;
				if (!string.IsNullOrEmpty(curOpenid) && sendListData != null)
				{
					var sendUnit = sendListData.GetSendUnit(curOpenid);
					if (sendUnit != null)
						sendTime = sendUnit.lastSendTime;
					isOnlineRole = sendListData.IsOnline(curOpenid);
					lunchFromCenter = sendListData.IsLunchFromCenter(curOpenid);
					if (sendListData.IsSuperVIP(curOpenid))
						iVipFlag = 2;
					else if (sendListData.IsVIP(curOpenid))
						iVipFlag = 1;
					isTencentVedio = sendListData.IsTencentVedioVIP(curOpenid);
				}

				// 更新列表项状态
				UpdateItemOnlineState(m_CacheRoleItem[i], isOnlineRole);
				UpdateItemSendState(m_CacheRoleItem[i], sendTime);

				// 平台图标
				GameObject lunchFromCenterParent = m_CacheRoleItem[i].LunchFromCenterParent;
				lunchFromCenterParent.SetActive(lunchFromCenter);

				LunchFromGameCenterComponent lunchCenterComponent = null;
				if (lunchFromCenter)
				{
					if (lunchFromCenterParent.transform.childCount > 0)
						lunchCenterComponent = lunchFromCenterParent.GetComponentInChildren<LunchFromGameCenterComponent>();
					else
						lunchCenterComponent = LunchFromGameCenterComponent.CreateInstance(lunchFromCenterParent);
					
					if (lunchCenterComponent != null)
					{
						lunchCenterComponent.Init(PlatSDKMgr.MsdkPlatform);
						lunchCenterComponent.EnableClick = true;
						lunchCenterComponent.size = LunchFromGameCenterComponent.ItemSize.Small;
						lunchCenterComponent.LunchFromCenter = true;
					}
				}
				
				// QQ黄钻Icon
				var qqVipSprite = m_CacheRoleItem[i].qqVip;
				switch (iVipFlag)
				{
				case 1: // VIP
					qqVipSprite.gameObject.SetActive(true);
					qqVipSprite.spriteName = "TouXiang_SQ";
					qqVipSprite.MakePixelPerfect();
					break;
				case 2: // SUPERVIP
					qqVipSprite.gameObject.SetActive(true);
					qqVipSprite.spriteName = "TouXiang_CJ";
					qqVipSprite.MakePixelPerfect();
					break;
				default: // NOT VIP
					qqVipSprite.gameObject.SetActive(false);
					break;
				}
				
				if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
				{
					// 微信平台在线状态也要显示微信图片角标
					if (lunchFromCenter)
					{
						qqVipSprite.gameObject.SetActive(true);
						qqVipSprite.spriteName = "TouXiang_WX";
						qqVipSprite.MakePixelPerfect();
					}
					else
					{
						qqVipSprite.gameObject.SetActive(false);
					}
					
					// 微信在线追加提示 
					if (lunchCenterComponent != null && lunchCenterComponent.Platform == LunchFromGameCenterComponent.LunchType.WX && curRoleID != Global.Data.RoleID)
					{
						BoxCollider bc = qqVipSprite.gameObject.GetComponent<BoxCollider>();
						if (bc == null) 
						{
							bc = qqVipSprite.gameObject.AddComponent<BoxCollider>();
							UIEventListener.Get(qqVipSprite.gameObject).onClick = delegate(GameObject go) {
								AldaRix.GameFramework.Logic.Super.HintMainText(
									Localization.Get("STR_HAOYOUCONGWEIXINYOU6605"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
							};
						}
						bc.size = new Vector3(qqVipSprite.width, qqVipSprite.height, 0);
					}
				}
				UISprite tencentVedioVip = m_CacheRoleItem[i].tencentVedioVip;
				tencentVedioVip.gameObject.SetActive(isTencentVedio && ShareManager.TecentVideoOpen);
				m_CacheRoleItem[i].VIPFlagGrid.repositionNow = true;
			
				if (isOnlineRole)
					onlineOpenidNum++;
			}
		}
		
		m_haoYouNumber.text = string.Format(Localization.Get("STR_ZAIXIANSHULIANG6606"), onlineOpenidNum, totalCount);
	}
	
	private void UpdateItemOnlineState(QinPengRoleItem go, bool isOnline)
	{
		if(!go)
			return;
		
		Color color = isOnline ? Color.white : grayColor;
		go.playerNameLabel.color = color;
		go.playerLevelLabel.color = color;
		go.playerServerLabel.color = color;
		go.playerPowerLabel.color = color;
		go.RankLabel.color = color;
	}
	
	public void UpdateItemSendState(string openid, long sendTime)
	{
		
		for (int i = 0; i < m_CacheRoleItem.Count; i++)
		{
			if (m_CacheRoleItem[i] && m_CacheRoleItem[i].gameObject.activeSelf && string.Equals(openid, m_CacheRoleItem[i].openid))
			{
				UpdateItemSendState(m_CacheRoleItem[i], sendTime);
				break;
			}
		}
	}
	
	private void UpdateItemSendState(QinPengRoleItem go, long sendTime)
	{
		if(!go)
			return;
		
		TMButton button = go.zengSongBtn;
		if(button != null)
		{
			try{
				DateTime sendDate = new DateTime(sendTime * TimeSpan.TicksPerMillisecond);
				bool sameDay = Global.GetCorrectDateTime().Date == sendDate.Date;
				button.Label.text = sameDay ? Localization.Get("STR_YIZENGSONG6607") : Localization.Get("STR_ZENGSONG874");
				button.isEnabled = !sameDay;
			}catch(Exception e){
				Debug.LogError("赠送时间处理有问题"+e.ToString());
			}
		}
	}
	private void OnImgLoadCallBack(CacheImgManager.CacheImgItem imgItem)
	{
		if(m_QinPengGrid == null)
			return;
		
		for(int i = 0; i < m_CacheRoleItem.Count; i++)
		{
			if(m_CacheRoleItem[i] == null)
				continue;
			
			if(m_CacheRoleItem[i].gameObject.activeSelf && string.Equals(m_CacheRoleItem[i].openid, imgItem.id))
			{
				// 显示成功
				try{
					switch (imgItem.imgType)
					{
					case CacheImgManager.CacheImgItem.ImgType.JPG:
					case CacheImgManager.CacheImgItem.ImgType.PNG:
						var uiTex = m_CacheRoleItem[i].QinPengItemIcon;
						SetTexture(uiTex, imgItem.texture);
						break;
					case CacheImgManager.CacheImgItem.ImgType.GIF:
						var uiGifTex = m_CacheRoleItem[i].QinPengItemIcon;
						if(uiGifTex)
						{
							UniGifTexture gif = NGUITools.AddMissingComponent<UniGifTexture>(uiGifTex.gameObject);
							gif.rawImage = uiGifTex;
							SetGifTexture(gif, imgItem.bytes);
						}
						break;
					}
				}catch(Exception e){
					MUDebug.LogException(e);
				}
				MUDebug.LogError<string>(string.Format("头像处理成功openid={0}, imgType={1}", imgItem.id, imgItem.imgType));
				return;
			}
		}
		
		MUDebug.LogError<string>(string.Format("头像处理失败openid={0}, imgType={1}", imgItem.id, imgItem.imgType));
	}
	
	private void SetTexture(UITexture uiTex, Texture2D tex, bool autoSize = true)
	{
		if(uiTex == null || tex == null)
			return;
		uiTex.mainTexture = tex;
		if(autoSize)
		{
			uiTex.height = 80;
			uiTex.width = 80;
		}
	}
	private void SetGifTexture(UniGifTexture uiTex, byte[] bytes)
	{
		if(uiTex == null || bytes == null)
			return;
		
		if(aTmUIPanel)
		{
			aTmUIPanel.StartCoroutine(uiTex.SetGifFromBytesCoroutine(bytes));
		}
	}
	
	private IEnumerator LoadIcon(UITexture texture, string url, int version)
	{
		WWW w = WWW.LoadFromCacheOrDownload (url, version);
		yield return w;
		
		if (string.IsNullOrEmpty (w.error)) 
		{
			Texture2D tex = w.textureNonReadable;
			texture.mainTexture = tex;
			texture.height = tex.height;
			texture.width = tex.width;
		}
		
		w.Dispose ();
		w = null;
	}
	
	private QinPengRoleItem getOrCreateObjectFromPool(GameObject parent, GameObject sourceGo)
	{
		for (int i = 0; i < m_CacheRoleItem.Count; i++)
		{
			if (!m_CacheRoleItem[i].gameObject.activeSelf)
			{
				m_CacheRoleItem[i].gameObject.SetActive(true);
				return m_CacheRoleItem[i];
			}
		}
		
		GameObject child = NGUITools.AddChild(parent.gameObject, sourceGo);
		child.SetActive(true);
		QinPengRoleItem roleitem = child.GetComponent<QinPengRoleItem>();
		m_CacheRoleItem.Add(roleitem);
		return roleitem;
	}
	
	private void InitItemInfo(GameObject go, object data)
	{
	}
	
	private void OnzengSongBtnClick(GameObject go)
	{
		QinPengRoleItem roleitem = go.GetComponentInParent<QinPengRoleItem>();
		
		QWGiveReward reward = new QWGiveReward();
		reward.userID = Global.Data.UserID;
		reward.nSendRoleID = Global.Data.RoleID;
		reward.nRecvRoleID = roleitem.roleid;
		reward.nRecvUserID = roleitem.openid;
		ShareManager.RequestSendGift(reward);
	}
	
	private void OnAddFriendBtnClick(GameObject go)
	{
		QinPengRoleItem roleitem = go.GetComponentInParent<QinPengRoleItem>();
		string appName = AldaRix.JavaPlugins.QMQJJava.AppName();
		string title = string.Format("{0}-{1}", roleitem.roleName, appName);
		string turnUrl = string.Format(Localization.Get("STR_WOSHIJIUYANGDAMING5974"), AldaRix.GameEngine.Logic.Global.Data.RoleName, appName);
		Msdk.WGPlatform.Instance.WGAddGameFriendToQQ(roleitem.openid, title, turnUrl);
	}
}
