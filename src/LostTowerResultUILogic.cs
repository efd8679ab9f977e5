/*
 * Shows the result panel after a tower floor: SetData fills a ranking grid, the player's gold,
 * experience and item rewards, and a message about moving on, all from one settlement record.
 * OnUILoadFinish starts a ten-second countdown and builds actLeave, which either asks the server
 * for the next floor or runs an NPC script, then closes. Update shows the seconds left and calls
 * actLeave once they run out, and the button does the same sooner. mCanLeave, set in SetData,
 * picks the branch actLeave takes and the countdown wording. Close restores the joystick and
 * camera and clears the handler and timer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

public class LostTowerResultUILogic : SelroRel
{
	protected const string n_CopyButton1 = "CopyButton1";
	protected const string n_BackBgSprite = "BackBgSprite";
	protected const string n_TimeDownValue = "TimeDownValue";
	protected const string n_MyOpen = "MyOpen";
	protected const string n_MyKill = "MyKill";
	protected const string n_TimeName = "TimeName";
	protected const string n_ShiBaiLabel = "ShiBaiLabel";
	protected const string n_MyGold = "MyGold";
	protected const string n_MyExp = "MyExp";
	protected const string n_Label01 = "Label01";
	protected const string n_Label02 = "Label02";
	protected const string n_ResultLabel = "ResultLabel";
	protected const string n_Background = "Background";
	protected const string n_ResultTexture = "ResultTexture";
	protected const string n_shengli1 = "shengli1";
	protected const string n_TimeDown = "TimeDown";
	protected const string n_PingJiaItem = "PingJiaItem";
	protected const string n_JieShuCenter = "JieShuCenter";
	protected const string n_shibai1 = "shibai1";
	protected const string n_RankItem = "RankItem";
	protected const string n_RightUI = "RightUI";
	protected const string n_AwardTable = "AwardTable";
	protected const string n_RankGrid = "RankGrid";

	protected TMButton m_CopyButton1;
	protected UISprite m_BackBgSprite;
	protected UILabel m_TimeDownValue;
	protected UILabel m_MyOpen;
	protected UILabel m_MyKill;
	protected UILabel m_TimeName;
	protected UILabel m_ShiBaiLabel;
	protected UILabel m_MyGold;
	protected UILabel m_MyExp;
	protected UILabel m_Label01;
	protected UILabel m_Label02;
	protected UILabel m_ResultLabel;
	protected UITexture m_Background;
	protected UITexture m_ResultTexture;
	protected GameObject m_shengli1;
	protected GameObject m_TimeDown;
	protected GameObject m_PingJiaItem;
	protected GameObject m_JieShuCenter;
	protected GameObject m_shibai1;
	protected GameObject m_RankItem;
	protected GameObject m_RightUI;
	protected UIGrid m_AwardTable;
	protected UIGrid m_RankGrid;

	#region actLeave
	public System.Action actLeave = null;
	
	#endregion
	/// <summary>
	/// A deadline on Time.realtimeSinceStartup, which is not scaled by Time.timeScale, so pausing
	/// or slowing game time doesn't stretch the countdown.
	/// </summary>
	private float EndTime = 0f;
	/// <summary>
	/// Set once the countdown has fired or the window has closed, so Update never triggers actLeave
	/// a second time.
	/// </summary>
	private bool timeIsStop = false;
	ActivityJieSuanData mActivityJieSuanData;
	
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_Parent;
	}
	
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_LostTowerJieSuan;
	}

	/// <summary>
	/// The blurred background is applied only outside the listed scene classes. Close checks the
	/// same list before releasing it, so the two lists must stay matched. The joystick disabled
	/// here is re-enabled in Close.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		m_CopyButton1 = GetTMButton(n_CopyButton1);
		m_BackBgSprite = GetSprite(n_BackBgSprite);
		m_TimeDownValue = GetLabel(n_TimeDownValue);
		m_MyOpen = GetLabel(n_MyOpen);
		m_MyKill = GetLabel(n_MyKill);
		m_TimeName = GetLabel(n_TimeName);
		m_ShiBaiLabel = GetLabel(n_ShiBaiLabel);
		m_MyGold = GetLabel(n_MyGold);
		m_MyExp = GetLabel(n_MyExp);
		m_Label01 = GetLabel(n_Label01);
		m_Label02 = GetLabel(n_Label02);
		m_ResultLabel = GetLabel(n_ResultLabel);
		m_Background = GetUITexture(n_Background);
		m_ResultTexture = GetUITexture(n_ResultTexture);
		m_shengli1 = GetGameObject(n_shengli1);
		m_TimeDown = GetGameObject(n_TimeDown);
		m_PingJiaItem = GetGameObject(n_PingJiaItem);
		m_JieShuCenter = GetGameObject(n_JieShuCenter);
		m_shibai1 = GetGameObject(n_shibai1);
		m_RankItem = GetGameObject(n_RankItem);
		m_RightUI = GetGameObject(n_RightUI);
		m_AwardTable = GetGrid(n_AwardTable);
		m_RankGrid = GetGrid(n_RankGrid);

		m_CopyButton1.MouseLeftButtonUp = OnCopyButton1Click;
		if ((m_Background)     && 
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.JingJiChang&& 
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.Challenge&& 
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.Challenge_KF &&
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.NormalCopy && 
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.PKKing && 
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.JinBiFuBen &&
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.JingYanFuBen
		    )
		{
			m_Background.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
		}
		JoystickLogic.SetJoyStickState(false);
	}
	
	protected override void OnUILoadFinish(bool bSuccess)
	{

		timeIsStop = false;

		// For example, a load finishing at realtime 50.0 gives EndTime 60.0.
		EndTime = Time.realtimeSinceStartup + 10f;

		// mCanLeave is read when the delegate runs, not when it is built, so the value SetData
		// sets later decides the branch.
		actLeave = delegate()
		{
			if(!mCanLeave)
			{
				// The payload is "roleID:fubenID", for example "1001:7" for role 1001 and FuBenID
				// 7.
				SendMessage(TCPGameServerCmds.CMD_SPR_LOST_TOWER_ENTER_NEXT_FLOOR,string.Format("{0}:{1}",Global.Data.roleData.RoleID,LostTowerInfoUILogic.FuBenID));
			}
			else
			{
				GameInstance.Game.SpriteRunNPCScript(1000000, 10);
			}
			Close();
		};
		
		// Looked up by the current map code. If SetData runs before this, mfubenVO is still null,
		// so only a loss allows leaving.
		mfubenVO = ConfigVO<FuBenVO>.Instance.GetData(Global.Data.roleData.MapCode);
	}

	/// <summary>
	/// After Close, actLeave is null and only Close runs.
	/// </summary>
	private void OnCopyButton1Click(GameObject go)
	{
		if(actLeave != null)
		{
			actLeave();
		}
		Close();;
	}

	public void SetData(ActivityJieSuanData data)
	{
		if(data == null)
		{
			return;
		}

		mActivityJieSuanData = data;

		// The hidden template m_RankItem is cloned under m_RankGrid, once per ranking entry.
		for(int i = 0;i<data.RankList.Count;i++)
		{
			var go = NGUITools.AddChild(m_RankGrid.gameObject,m_RankItem);
			go.SetActive(true); 

			updateRankItemInfor(go,data.RankList[i]);
		}
		
		// A reward row is hidden when its value is zero or less. With gold 0 and experience 500,
		// the gold row hides, the experience row shows, and so does their shared parent group.
		if(data.IMyAwardParam3 <= 0)
		{
			m_MyGold.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			m_MyGold.transform.parent.gameObject.SetActive(true);
			m_MyGold.text = data.IMyAwardParam3.ToString();
		}
		
		if(data.IMyAwardParam2 <= 0)
		{
			m_MyExp.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			m_MyExp.transform.parent.gameObject.SetActive(true);
			m_MyExp.text = data.IMyAwardParam2.ToString();
		}
		
		// The grandparent group holding both rows is hidden only when neither reward is positive.
		if(data.IMyAwardParam3 <= 0 && data.IMyAwardParam2 <= 0)
		{
			m_MyExp.transform.parent.parent.gameObject.SetActive(false);
		}
		else
		{
			m_MyExp.transform.parent.parent.gameObject.SetActive(true);
		}


		// DParam02 is truncated to an int, the same way the rank rows show it in their "baoxiang"
		// column.
		m_MyOpen.text = ((int)data.MyRankData.DParam02).ToString();
		
		string param1 = data.SMyAwardParam1;
		
		// No upper limit is set on the parse. A null or empty result hides the whole award block.
		List<GoodsData> goods = UIHelper.ParseRewardGoodsList(data.SMyAwardParam1, 0, int.MaxValue);
		if(goods != null && goods.Count > 0) {
			m_AwardTable.transform.parent.gameObject.SetActive(true);
			for(int i = 0; i < goods.Count; i++) {
				GoodsIcon icon = GetGoodsIcon(null);
				icon.SetPartent(m_AwardTable.transform);
				
				icon.goodsData = goods[i];
			}
			// Lays out the icons that were just parented under the grid.
			m_AwardTable.Reposition();
		} else  {
			m_AwardTable.transform.parent.gameObject.SetActive(false);
		}
		
		// A DParam01 of 1.0 or more counts as a win, so 1.0 wins and 0.5 loses.
		bool Victory = data.MyRankData.DParam01 >= 1d;


		if(mfubenVO != null)
		{
			// The result text and texture show only when a next floor exists. If mfubenVO is null,
			// neither is touched.
			if(mfubenVO.DownCopyID > 0)
			{
				if(Victory)
				{
					m_ResultLabel.text = Localization.Get("STR_HUODEJINRUXIAYI5323");
				}else
				{
					m_ResultLabel.text = Localization.Get("STR_WEIHUODEJINRUXIA5324");
				}
				m_ResultTexture.alpha = 1f;
			}else
			{
				m_ResultTexture.alpha = 0;
			}
		}
		
		// Leaving is offered when there is no next floor (DownCopyID zero or below) or the floor was
		// lost. If mfubenVO is null, only a loss allows leaving.
		mCanLeave = (mfubenVO!=null && mfubenVO.DownCopyID <= 0) || !Victory;

		// The button label follows the same choice as the countdown text in Update.
		if(mCanLeave)
		{
			m_CopyButton1.Label.text = Localization.Get("STR_LIKAI86");
		}else
		{
			m_CopyButton1.Label.text = Localization.Get("STR_QIANWANGXIAYICENG5325");
		}
		RalroTia.RalroTiaManager.Instance.PlaySound("MOTION_Interface_Battlewin", 1f, 0f, false);
	}
	
	/// <summary>
	/// Fills one ranking row and highlights it, with a background and label colour, when it belongs
	/// to the local player.
	/// </summary>
	void updateRankItemInfor(GameObject goItem,ActivityJieSuanRoleData data)
	{
		if(goItem == null || data == null)
		{
			return;
		}
		
		bool isMyData = (data.RoleID == Global.Data.roleData.RoleID);
		
		var BgSel = GetGameObject("BgSel", goItem);	
		BgSel.SetActive(isMyData);
		
		var MingCiLabel = GetLabel("MingCiLabel", goItem);		
		var MingCiSprite = GetSprite("MingCiSprite", goItem);

		// Ranks of 3 or lower use a sprite named from the rank, so rank 2 gives "PaiMing_02".
		// Higher ranks show as plain text.
		if(data.Rank <= 3 )
		{
			MingCiSprite.gameObject.SetActive(true);
			MingCiSprite.spriteName = string.Format("PaiMing_0{0}",data.Rank);
			MingCiLabel.gameObject.SetActive(false);
		}else
		{
			MingCiSprite.gameObject.SetActive(false);
			MingCiLabel.gameObject.SetActive(true);
			MingCiLabel.text = data.Rank.ToString();
		}

		var NameLabel = GetLabel("NameLabel", goItem);
		NameLabel.text = Convert.ToString(data.RoleName);
		
		var ZhanMengLabel = GetLabel("ZhanMengLabel", goItem);
		ZhanMengLabel.text = data.BangHuiName;
		
		var killsize = GetLabel("killsize", goItem);
		killsize.text = Convert.ToString(data.IParam01);
		
		var die = GetLabel("die", goItem);
		die.text = Convert.ToString(data.IParam02);
		
		var baoxiang = GetLabel("baoxiang", goItem);
		baoxiang.text = Convert.ToString((int)data.DParam02);
		
		var xiexian = GetLabel("xiexian", goItem);
		
		// All seven labels get the same colour. The text of xiexian is left as the template has
		// it.
		Color cl;
		if (isMyData)
		{
			cl = NGUIText.ParseColor(UIConst.NewUI_C, 0);
		}
		else
		{
			cl = Color.white;
		}
		
		MingCiLabel.color = cl;
		NameLabel.color = cl;
		ZhanMengLabel.color = cl;
		killsize.color = cl;
		die.color = cl;
		baoxiang.color = cl;
		xiexian.color = cl;
	}
	
	/// <summary>
	/// Closing an already open instance first resets its background, handler and timer before
	/// reloading.
	/// </summary>
	public override void Open()
	{
		m_bIsFullScreenUI = false;

		if (isOpen())
		{
			Close();
		}

		base.Open();

		LoadUIByPath(UIConst.UI_ACTIVITY_LOSTTOWER_RESULT_PATH);

		OpenForm();

	}


	FuBenVO mfubenVO;

	bool mCanLeave = false;

	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		if(timeIsStop)
			return;

		// The display truncates, so 3.7 seconds shows as 3. When the countdown expires, Close sets
		// m_TimeDownValue to null, so the label update below is skipped in that frame.
		float time = EndTime - Time.realtimeSinceStartup;
		if(time <= 0)
		{
			time  = 0;
			if(actLeave != null)
			{
				actLeave();
			}
			Close();
			timeIsStop = true;
		}
		
		if (m_TimeDownValue != null)
		{
			// The trailing wording names the next floor or leaving, depending on mCanLeave.
			m_TimeDownValue.text = TMTools.GetString("[98aec3]（[-]","[f94f4f]", (int)time,"[-]", Localization.Get("STR_HOUZIDONG5326"),!mCanLeave?Localization.Get("STR_QIANWANGXIAYICENG5328"):Localization.Get("STR_LIKAI5327"));
		}
		
	}



	public override void Close()
	{
		// mainTexture must be non-null, and it is cleared right after release, so a second Close
		// does not release the texture again.
		if ((m_Background)     && 
		    m_Background.mainTexture    && 
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.JingJiChang&& 
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.Challenge    &&
			Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.Challenge_KF &&
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.NormalCopy && 
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.PKKing && 
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.JinBiFuBen &&
		    Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.JingYanFuBen)
		{
			UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture, false);
			m_Background.mainTexture = null;
		}
		
		JoystickLogic.SetJoyStickState(true);
		// The GodLike window is closed only when its isOpen reports false.
		GodLikeUILogic GodLikeTemp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
        if (GodLikeTemp != null && GodLikeTemp.isOpen() == false)
			GodLikeTemp.Close();
        SystemHelpPart.HideMask();

		GameObject scene = GameObject.Find("scene");
		if (scene          && 
		    scene.GetComponent<PlayerCamera>() != null)
		{
			scene.GetComponent<PlayerCamera>().IsStopCameraCtrl = false;
		}

		// In NormalCopy or TaskCopy scenes, auto-fight restarts unless it is already running.
		if (Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.NormalCopy || Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.TaskCopy)
		{
			if (Global.IsAutoFighting() == false)
			{
				Global.Data.GameScene.StartAutoFight(-1);
			}
		}
		
		base.Close();

		// After these are cleared, Update skips the countdown label, and the button only calls
		// Close.
		m_Background = null;
		m_TimeDownValue = null;

		actLeave = null;
		timeIsStop = true;

	}
}
