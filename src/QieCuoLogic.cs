/*
 * Runs a message-box window that shows one pending invite at a time from Global.Data.qieCuoQueue,
 * which is keyed by the other role's id. SetNext picks the first entry still inside its delay and
 * stores its role id, isKF flag and remaining seconds in fields. It also fills the labels through
 * InitialData and purges expired entries. Update ticks about once a second, counting the remaining
 * time down on the cancel button and calling SetNext at zero. Accepting clears the whole queue and
 * closes; refusing or dismissing drops only the shown entry, and the window closes once the queue
 * is empty.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class QieCuoLogic : SelroRel
{
	protected const string n_QieCuoBtnOK		= "QieCuoBtnOK";
	protected const string n_QieCuoBtnCancel	= "QieCuoBtnCancel";
	protected const string n_QieCuoClose		= "QieCuoClose";
	protected const string n_InfoObj			= "InfoObj";
	protected const string n_lvLb				= "lvLb";
	protected const string n_NameLb				= "NameLb";
	protected const string n_QieCuoFrameLabel	= "QieCuoFrameLabel";
	protected const string n_fightLb			= "fightLb";
	protected const string n_fightNameLb		= "fightNameLb";
	protected const string n_QieCuoBlack		= "QieCuoBlack";
	protected const string n_OccSpr				= "OccSpr";

	protected TMButton 	m_QieCuoBtnOK;
	protected TMButton 	m_QieCuoBtnCancel;
	protected TMButton 	m_QieCuoClose;
	protected UISprite 	m_InfoObj;
	protected UILabel 	m_lvLb;
	protected UILabel 	m_NameLb;
	protected UILabel 	m_QieCuoFrameLabel;
	protected UILabel 	m_fightLb;
	protected UILabel 	m_fightNameLb;
	protected GameObject m_QieCuoBlack;
	protected ShowNetImage m_OccSpr;

	/// <summary>
	/// Role id of the invite on screen; it stays 0 until SetNext finds a valid entry, and OK and
	/// cancel do nothing while it is 0.
	/// </summary>
	int otherRoleId = 0;
	/// <summary>
	/// Whole seconds left for the shown invite, counted down by UpdateData.
	/// </summary>
	double qieCuoDelayTime = 0;
	/// <summary>
	/// Accumulates deltaTime between the once-per-second ticks.
	/// </summary>
	float addTime = 0;

	bool isKF = false;

	private void OnQieCuoBtnOKClick(GameObject go)
	{
		// Outside the safe region the invite is not answered and the window stays open.
		if(Global.IsInSafeRegion == false)
		{
			Super.HintMainText(Localization.Get("STR_DANGQIANCHUYUFEIAN4748"), 0, MainHintLogic.HintIconType.Goods);
			return;
		}
		
		if(otherRoleId > 0)
		{	
			// Any P2P trade is closed before the accept request is sent.
			P2PTradeUILogic.CloseP2PTrade();
			GameInstance.Game.SendQieCuoConfirmRequest(otherRoleId, true, isKF);
			
			if(Global.Data != null && Global.Data.qieCuoQueue != null)
			{
				if(Global.Data.qieCuoQueue.ContainsKey(otherRoleId))
				{
					var info = Global.Data.qieCuoQueue[otherRoleId];
					var str = TMTools.GetString(string.Format(Localization.Get("STR_YITONGYIDEQIECUO6598"), info.challengeInviteData.roleName));
					Super.HintMainText(str, 0, MainHintLogic.HintIconType.Goods);
				}
				// Every queued invite is cleared, not only the accepted one, and then the window
				// closes.
				Global.Data.qieCuoQueue.Clear();
			}
			
			
			Close();
		}
	}

	private void OnQieCuoBtnCancelClick(GameObject go)
	{
		if(otherRoleId > 0)
		{
			GameInstance.Game.SendQieCuoConfirmRequest(otherRoleId, false, isKF);
			
			if(Global.Data != null && Global.Data.qieCuoQueue != null && Global.Data.qieCuoQueue.Count > 0)
			{
				if(Global.Data.qieCuoQueue.ContainsKey(otherRoleId))
				{
					ChallengeInviteDataInfo info = Global.Data.qieCuoQueue[otherRoleId];
					var str = TMTools.GetString(string.Format(Localization.Get("STR_YIJUJUEDEQIECUO6599"), info.challengeInviteData.roleName));
					Super.HintMainText(str, 0, MainHintLogic.HintIconType.Goods);
					// Only the refused entry is removed; SetNext then shows the next valid invite
					// or closes the window.
					Global.Data.qieCuoQueue.Remove(otherRoleId);
				}
			}
			
			
			SetNext();
		}
	}


	/// <summary>
	/// Dismisses without sending any answer: the shown entry is removed and the next one is loaded.
	/// </summary>
	private void OnQieCuoCloseClick(GameObject go)
	{
		if(Global.Data != null && Global.Data.qieCuoQueue != null && Global.Data.qieCuoQueue.Count > 0)
		{
			if(Global.Data.qieCuoQueue.ContainsKey(otherRoleId))
			{
				Global.Data.qieCuoQueue.Remove(otherRoleId);
			}
		}
		
		SetNext();
	}

	public override void Close ()
	{
		base.Close();
	}

	/// <summary>
	/// A tick fires when the accumulator passes one second, and the surplus is kept; the tick frame
	/// adds no deltaTime. With 0.4 s frames, addTime goes 0.4, 0.8, 1.2, then the next frame ticks
	/// and leaves 0.2.
	/// </summary>
	public override void Update (float deltaTime)
	{
		base.Update(deltaTime);
		if (this.addTime > 1) {
			this.addTime -= 1f; 
			UpdateData();
		} else {
			this.addTime += deltaTime;
		}
	}

	/// <summary>
	/// At zero it hands over to SetNext, which checks each entry against the clock and purges those
	/// past their delay.
	/// </summary>
	void UpdateData()
	{
		if(Global.Data != null && Global.Data.qieCuoQueue != null)
		{
			if(qieCuoDelayTime > 0)
			{
				qieCuoDelayTime--;
				if(m_QieCuoBtnCancel != null && m_QieCuoBtnCancel.Label != null)
				{
					m_QieCuoBtnCancel.Label.text = string.Format(Localization.Get("STR_QUXIAO6600"), (int)qieCuoDelayTime);
				}
			}
			else
			{
				SetNext();
			}
		}
	}

	public override E_UIWindow_Level UIWindowLevel ()
	{
		return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
	}

	public override E_UIWindows_Type UIWinowsType ()
	{
		return E_UIWindows_Type.E_UIWindows_QieCuoUI;
	}

	/// <summary>
	/// An already open window is closed and reopened. The controls are bound in OnUILoadFinish,
	/// which also shows the first invite. Without a queue the window is closed instead.
	/// </summary>
	public override void Open ()
	{
		if(Global.Data != null && Global.Data.qieCuoQueue != null)
		{		
			m_bIsFullScreenUI = false;
			if (isOpen()) {
				Close();
			}
			
			base.Open();
			LoadUIByPath(UIConst.UI_QieCuo_PATH);
			
			OpenForm();
		}
		else
		{
			Close();
		}
	}
	
	protected override void OnUILoadFinish (bool bSuccess)
	{
		m_QieCuoBtnOK 		= GetTMButton(n_QieCuoBtnOK);
		m_QieCuoBtnCancel 	= GetTMButton(n_QieCuoBtnCancel);
		m_QieCuoClose 		= GetTMButton(n_QieCuoClose);
		m_InfoObj 			= GetSprite(n_InfoObj);
		m_lvLb 				= GetLabel(n_lvLb);
		m_NameLb 			= GetLabel(n_NameLb);
		m_QieCuoFrameLabel 	= GetLabel(n_QieCuoFrameLabel);
		m_fightLb 			= GetLabel(n_fightLb);
		m_fightNameLb 		= GetLabel(n_fightNameLb);
		m_QieCuoBlack 		= GetGameObject(n_QieCuoBlack);
		m_OccSpr 			=GetNetImage(n_OccSpr);
		m_QieCuoBtnOK.MouseLeftButtonUp = OnQieCuoBtnOKClick;
		m_QieCuoBtnCancel.MouseLeftButtonUp = OnQieCuoBtnCancelClick;
		m_QieCuoClose.MouseLeftButtonUp = OnQieCuoCloseClick;
		
		UIEventListener.Get(m_QieCuoBlack).onClick = (e)=>{/*屏蔽双击穿透*/};
		
		SetNext();
	}
	
	/// <summary>
	/// Scans the queue under a lock on the collection itself, shared with any other code that locks
	/// it. Only the first entry whose elapsed time is below its delay is shown, and later valid
	/// ones wait. Entries whose info or challengeInviteData is null are neither shown nor removed.
	/// </summary>
	void SetNext()
	{
		List<int> removeKey = new List<int>();
		bool checkValid = true;
		if(Global.Data != null && Global.Data.qieCuoQueue != null)
		{
			lock(Global.Data.qieCuoQueue)
			{
				if(Global.Data.qieCuoQueue.Count > 0)
				{
					foreach(var pair in Global.Data.qieCuoQueue)
					{
						ChallengeInviteDataInfo info = pair.Value;
						if(info != null && info.challengeInviteData != null)
						{
							// Example: an invite with a 30-second delay stamped 12.4 s ago is
							// still valid, with floor(30 - 12.4) = 17 seconds left.
							double killTime = (MyDateTime.Now() - info.qieCuoDataTime).TotalSeconds;
							if(killTime < info.qieCuoDelayTime)
							{
								if(checkValid)
								{
									otherRoleId = info.challengeInviteData.roleId;
									isKF = info.challengeInviteData.isKF;
									qieCuoDelayTime = Math.Floor(info.qieCuoDelayTime - killTime);

									QieCuoVO vo = QieCuoVO.GetVOByLevel(Global.Data.roleData.Level);
									// The label first shows InviteCD when a QieCuoVO exists for
									// the player's level, and the remaining seconds otherwise. The
									// next tick replaces it with the remaining seconds.
									m_QieCuoBtnCancel.Label.text = string.Format(Localization.Get("STR_QUXIAO6600"), vo!=null?vo.InviteCD:(int)qieCuoDelayTime);

									InitialData(info);
									checkValid = false;
								}
							}
							else
							{
								// Expired keys are collected and removed after the loop, because
								// changing the collection while enumerating it can break the
								// enumeration.
								removeKey.Add(pair.Key);
							}
						}
					}

					for(int i = 0; i < removeKey.Count; i++)
					{
						int key = removeKey[i];
						// Negative keys are left in the queue.
						if(key >=0 && Global.Data.qieCuoQueue.ContainsKey(key))
						{
							Global.Data.qieCuoQueue.Remove(key);
						}
					}

					// Closes when purging has emptied the queue.
					if(Global.Data.qieCuoQueue.Count <= 0)
					{
						Close();
					}
				}
				else
				{
					Close();
				}
			}
		}
		else
		{
			Close();
		}
	}

	void InitialData(ChallengeInviteDataInfo info)
	{
		if(info!=null && info.challengeInviteData  != null)
		{
			// The sprite name joins Occupation and roleSex with no separator, so Occupation 2 with
			// roleSex 1 gives main21_0.
			string occ = String.Format("main{0}{1}_0", info.challengeInviteData.Occupation, info.challengeInviteData.roleSex);
			
			if(m_InfoObj != null)
			{
				m_InfoObj.atlas = NetAtlasManager.GetSkillIconAtlas();
				m_InfoObj.spriteName = occ;
			}

			if(m_lvLb  != null)
			{
				m_lvLb.text = Global.SetLevel(info.challengeInviteData.roleLevel, true, false);
			}

			if(m_NameLb != null)
			{
				m_NameLb.text = info.challengeInviteData.roleName;
			}
			
			if(m_OccSpr)
			{
				m_OccSpr.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(info.challengeInviteData.Occupation, info.challengeInviteData.ZhuanZhiLevel));
			}
			if(m_fightLb  != null)
			{
				m_fightLb.text = info.challengeInviteData.combat.ToString();
			}
		}
	}
}
