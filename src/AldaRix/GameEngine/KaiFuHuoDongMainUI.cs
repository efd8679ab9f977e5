/*
 * Runs a full-screen tabbed window that lists server-open activities as tabs. InitializeComponent
 * sets the static flags, starts a 30-second refresh coroutine and queries the activity times. The
 * base tab initialization waits until the CMD_SPR_NEWZONE_TIME reply reaches Finish, so the tabs
 * are built only once the times have been stored. InitBtnType then keeps the configured tabs that
 * are switched on, belong to group 1 and pass CanShowBtn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;

namespace AldaRix.GameEngine
{
	public class KaiFuHuoDongMainUI : FuLiBaseLogic
	{
		/// <summary>
		/// These static flags are shared with other classes. g_CanRefresh is set to true at
		/// initialization and again after every 30-second wait.
		/// </summary>
		public static bool g_IsFirshOpen = false;
		public static int g_RoleLevel = 0;//当前玩家等级
		public static bool g_CanRefresh = false;//是否可以刷新UI数据
		/// <summary>
		/// Stays null until the time reply arrives; while it is null, CanShowBtn hides every tab.
		/// </summary>
		private Dictionary<int, NewZoneAwardTime> allNewZoneAwardTime;
		public KaiFuHuoDongMainUI()
		{
		}
		
		/// <summary>
		/// The server-open events' times reach the window while it is open: its tabs are built then.
		/// </summary>
		protected override void RegisterSocketEvent()
		{
			base.RegisterSocketEvent();
			// Deserializes the whole reply payload into a dictionary keyed by int and hands it to
			// Finish.
			RegisterObserver((int)TCPGameServerCmds.CMD_SPR_NEWZONE_TIME, e => Finish(DataHelperEx.BytesToObject<Dictionary<int, NewZoneAwardTime>>(e.bytesData, 0, e.bytesData.Length)));
		}

		public override E_UIWindows_Type UIWinowsType()
		{
			return E_UIWindows_Type.E_UIWindow_KaiFuHuoDongMainUI;
		}
		
		public override E_UIWindow_Level UIWindowLevel()
		{
			return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
		}
		
		public override void Open()
		{
			// Set both before and after base.Open, so the full-screen flag holds whatever
			// base.Open does to it.
			m_bIsFullScreenUI = true;
			if( isOpen() )
			{
				Close();
			}
			base.Open();
			m_bIsFullScreenUI = true;
			m_nWindowAllColse = true;
			LoadUIByPath( UIConst.UI_KaiFuHuoDongMainUI );
			OpenForm();
			//播放开界面的音效			
			global::RalroTia.RalroTiaManager.Instance.PlaySound( "INTERFACE_Window_OpenWelfare", 1.0f, 0f, false );
		}
		
		public override void Close()
		{
			base.Close();
			//窗口关闭时调用。
		}
		
		/// <summary>
		/// The base InitializeComponent is deliberately not called here; Finish calls it once the
		/// times are known.
		/// </summary>
		protected override void InitializeComponent( bool bSuccess )
		{
			//创建当前窗口界面时调用。
			g_IsFirshOpen = true;
			g_RoleLevel = Global.Data.roleData.Level;//获取玩家等级
			g_CanRefresh = true;//可以刷新UI数据
			//协程函数刷新时间
			m_aTMPanel.StartCoroutine(SetTime());
            GameInstance.Game.QueryNewZoneTime();
		}

		/// <summary>
		/// Each run waits 30 seconds, sets the flag, then starts a fresh copy of itself. This
		/// repeats for as long as m_aTMPanel keeps running coroutines.
		/// </summary>
		IEnumerator SetTime(bool frist = false)
		{
				yield return new WaitForSeconds(30);//在第几秒请求一次
			g_CanRefresh = true;
				m_aTMPanel.StartCoroutine(SetTime());	
		}
		
		protected override void OnUILoadFinish( bool bSuccess )
		{
		}

		public void Finish(Dictionary<int, NewZoneAwardTime> m_AllNewZoneAwardTime)
		{
			// A null reply keeps the earlier dictionary, but the base initialization still runs,
			// so the tabs are built with whatever times are already stored.
			if (m_AllNewZoneAwardTime != null)
			{
				allNewZoneAwardTime = m_AllNewZoneAwardTime;
			}

			base.InitializeComponent(true);
			base.OnUILoadFinish( true );
		}

		public override void InitBtnType()
		{
			// Both lists are cleared first so that building again does not add duplicate tabs.
			base.BtnType.Clear();
			base.BtnRecommand.Clear();
			DictionaryView<int, FuLiTabVO> allFuliTabData = ConfigVO<FuLiTabVO>.Instance.GetData();
			if (allFuliTabData != null)
			{
				foreach (KeyValuePair<int, FuLiTabVO> item in allFuliTabData)
				{
					short type = (short)item.Key;
					FuLiTabVO data = item.Value as FuLiTabVO;

					// Tabs are skipped when Switch is zero or below, when the group is not 1, or
					// when CanShowBtn returns false. Tabs marked recommand are also added to
					// BtnRecommand.
					if( data.Switch <= 0 )
					{
						continue;
					}
					
					if( data.group != 1 )
					{
						continue;
					}
					if( !CanShowBtn( type ) )
					{
						continue;
					}
					BtnType.Add( type );
					if( data.recommand )
					{
						BtnRecommand.Add( type );
					}
				}
			}
		}
		
		//七天乐，全民奥斯卡，好礼大放送的开启时间和结束时间都是从表里读取的
		public bool CanShowBtn( int type)
		{
			if (allNewZoneAwardTime == null)
			{
				return false;
			}
			DateTime tmpActivityDateTimeStart = new DateTime();//活动开始时间段
			DateTime tmpActivityDateTimeEnd = new DateTime();//活动结束时间段
			DateTime tmpAwardDateTimeStart = new DateTime();//领奖开始时间段
			DateTime tmpAwardDateTimeEnd = new DateTime();//领奖结束时间段
			// Three tab types read fixed dictionary keys: TYPE_49 reads 47, TYPE_30 reads 33 and
			// TYPE_31 reads 36. The indexer throws if the key is missing, and DateTime.Parse
			// throws on text it cannot parse.
			switch (type)
			{
				case (int)FuLiTabVO.TYPE_FULITAB.TYPE_49:
					tmpActivityDateTimeStart = DateTime.Parse(allNewZoneAwardTime[47].ActivityStartTime);
					tmpActivityDateTimeEnd = DateTime.Parse(allNewZoneAwardTime[47].ActivityEndTime);
					tmpAwardDateTimeStart = DateTime.Parse(allNewZoneAwardTime[47].AwardStartTime);
					tmpAwardDateTimeEnd = DateTime.Parse(allNewZoneAwardTime[47].AwardEndTime);
					break;
				case (int)FuLiTabVO.TYPE_FULITAB.TYPE_30:
					tmpActivityDateTimeStart = DateTime.Parse(allNewZoneAwardTime[33].ActivityStartTime);
					tmpActivityDateTimeEnd = DateTime.Parse(allNewZoneAwardTime[33].ActivityEndTime);
					tmpAwardDateTimeStart = DateTime.Parse(allNewZoneAwardTime[33].AwardStartTime);
					tmpAwardDateTimeEnd = DateTime.Parse(allNewZoneAwardTime[33].AwardEndTime);
					break;
				case (int)FuLiTabVO.TYPE_FULITAB.TYPE_31:
					tmpActivityDateTimeStart = DateTime.Parse(allNewZoneAwardTime[36].ActivityStartTime);
					tmpActivityDateTimeEnd = DateTime.Parse(allNewZoneAwardTime[36].ActivityEndTime);
					tmpAwardDateTimeStart = DateTime.Parse(allNewZoneAwardTime[36].AwardStartTime);
					tmpAwardDateTimeEnd = DateTime.Parse(allNewZoneAwardTime[36].AwardEndTime);
					break;
				// For any other type, all four bounds stay at DateTime.MinValue. Both range checks
				// then fail for any later current time, so those tabs return false.
				default:
					break;
			}
			//如果当前时间处于该分页活动开启的时间段则此分页直接显示
			if (Global.GetCorrectDateTime().CompareTo(tmpActivityDateTimeStart)>=0
				&& Global.GetCorrectDateTime().CompareTo(tmpActivityDateTimeEnd)<=0)
			{
				return true;
			}
			//如果当前时间处于该分页领取奖励时间段则此分页直接显示
			if (Global.GetCorrectDateTime().CompareTo(tmpAwardDateTimeStart) >= 0
				&& Global.GetCorrectDateTime().CompareTo(tmpAwardDateTimeEnd) <= 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Looks in the FuLiTabVO configuration first and falls back to ActivityTabData. A literal
		/// backslash-n in the stored text becomes a real line break. If neither source has the
		/// index, the name is an empty string.
		/// </summary>
		public override string GetUINameByIndex( int index )
		{
			string name = string.Empty;
			
			FuLiTabVO mAt = ConfigVO<FuLiTabVO>.Instance.GetData(index);
			if( mAt != null )
			{
				name = mAt.name.Replace( "\\n", "\n" );
			}
			else
			{
                MActivityTabItem mactvityAT = ActivityTabData.GetDataByID(index);
                if (mactvityAT != null)
                {
                    name = mactvityAT.Name.Replace( "\\n", "\n" );
                }
			}
			return name;
		}

		public override FuLiTabVO.TYPE_FULITAB ActivityGroup()
		{
			return FuLiTabVO.TYPE_FULITAB.KAIFUHUODONG;
		}
	}
}
