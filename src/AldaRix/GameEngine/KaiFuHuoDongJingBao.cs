/*
 * Shows a ranked recharge-return activity panel. InitializeComponent binds the labels and the two
 * buttons, then asks the server for the ranking. The reply comes in through SetUIByCommd, which
 * fills the time labels, FirstFourBoy, msgData and the claim button state before calling MainLogic
 * to render them. MainLogic combines that reply data with five ratios from MuFanLiVO.GetAllData.
 * The claim click sends its request only while IsBetweenGainTime reports the current time inside
 * the claim range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Server.Data;
using Server;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine
{
	public class KaiFuHuoDongJingBao : SelroRel
	{
		protected const string n_BtnchongZhi = "BtnchongZhi";
		protected const string n_BtnGet = "BtnGet";
		protected const string n_jinrinum = "jinrinum";
		protected const string n_leijinum = "leijinum";
		protected const string n_daojishi = "daojishi";
		protected const string n_name1 = "name1";
		protected const string n_name2 = "name2";
		protected const string n_name3 = "name3";
		protected const string n_name4 = "name4";
		protected const string n_bili1 = "bili1";
		protected const string n_bili2 = "bili2";
		protected const string n_bili3 = "bili3";
		protected const string n_bili4 = "bili4";
		protected const string n_bili5 = "bili5";
		protected const string n_time = "time";
		protected TMButton m_BtnchongZhi;
		protected TMButton m_BtnGet;
		protected UILabel m_jinrinum;
		protected UILabel m_leijinum;
		protected UILabel m_daojishi;
		protected UILabel m_name1;
		protected UILabel m_name2;
		protected UILabel m_name3;
		protected UILabel m_name4;
		protected UILabel m_bili1;
		protected UILabel m_bili2;
		protected UILabel m_bili3;
		protected UILabel m_bili4;
		protected UILabel m_bili5;
		protected UILabel m_time;
		protected UILabel m_GetAwardTime;
		
		/// <summary>
		/// Maps each 0-based position in the server Ranklist to that role's name; MainLogic reads
		/// only keys 0 to 3.
		/// </summary>
		private Dictionary<int, string> FirstFourBoy = new Dictionary<int, string>();
		/// <summary>
		/// Index 0 holds inputMoneyInPeriod and index 1 holds YuanBao; SetUIByCommd writes both
		/// before MainLogic displays them.
		/// </summary>
		private int[] msgData = new int[2];
		
		public KaiFuHuoDongJingBao()
		{
		}
		
		public override E_UIWindows_Type UIWinowsType()
		{
			return E_UIWindows_Type.E_UIWindow_KaiFuHuoDongJingBao;
		}
		
		public override E_UIWindow_Level UIWindowLevel()
		{
			return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
		}
		
		protected override void InitializeComponent(bool bSuccess)
		{
			//创建当前窗口界面时调用。
			if( !bSuccess )
			{
				Close();
				return;
			}	
#region NGUI控件			
			m_BtnchongZhi = GetTMButton( n_BtnchongZhi );
			m_BtnGet = GetTMButton( n_BtnGet );
			m_jinrinum = GetLabel( n_jinrinum );
			m_leijinum = GetLabel( n_leijinum );
			m_daojishi = GetLabel( n_daojishi );
			m_time = GetLabel(n_time);
			m_GetAwardTime = GetLabel("GetAwardTime");
			m_name1 = GetLabel( n_name1 );
			m_name2 = GetLabel( n_name2 );
			m_name3 = GetLabel( n_name3 );
			m_name4 = GetLabel( n_name4 );
			m_bili1 = GetLabel( n_bili1 );
			m_bili2 = GetLabel( n_bili2 );
			m_bili3 = GetLabel( n_bili3 );
			m_bili4 = GetLabel( n_bili4 );
			m_bili5 = GetLabel( n_bili5 );
			m_BtnchongZhi.MouseLeftButtonUp = OnBtnchongZhiClick;
			m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
#endregion	
			GameInstance.Game.SpriteQueryNewZoneFanLiKing();			
		}
		
		/// <summary>
		/// Indexes rows 0 to 4 directly, so GetAllData must return at least five rows. Each FanLi
		/// is shown as a percentage: 0.5 becomes "50%".
		/// </summary>
		private void MainLogic()
		{
			ListView<MuFanLiVO> tmpVO = MuFanLiVO.GetAllData();
			m_bili1.text = ((tmpVO[0].FanLi) * 100).ToString() + "%";
            // A rank with no entry, for example when the Ranklist has only two names, shows the
            // localized STR_ZANWU635 text instead.
            if (FirstFourBoy.ContainsKey(0))
			{
				m_name1.text = FirstFourBoy.GetValue(0);
			}else
			{
				m_name1.text = Localization.Get("STR_ZANWU635");
			}
			m_bili2.text = ((tmpVO[1].FanLi) * 100).ToString() + "%";
			if (FirstFourBoy.ContainsKey(1))
			{
				m_name2.text = FirstFourBoy.GetValue(1);
			}
			else
			{
				m_name2.text = Localization.Get("STR_ZANWU635");
			}
			m_bili3.text = ((tmpVO[2].FanLi) * 100).ToString() + "%";
			if (FirstFourBoy.ContainsKey(2))
			{
				m_name3.text = FirstFourBoy.GetValue(2);
			}
			else
			{
				m_name3.text = Localization.Get("STR_ZANWU635");
			}
			m_bili4.text = ((tmpVO[3].FanLi) * 100).ToString() + "%";
			if (FirstFourBoy.ContainsKey(3))
			{
				m_name4.text = FirstFourBoy.GetValue(3);
			}
			else
			{
				m_name4.text = Localization.Get("STR_ZANWU635");
			}
			// The fifth ratio has no matching name label.
			m_bili5.text = (tmpVO[4].FanLi * 100).ToString() + "%";
				
			m_jinrinum.text = msgData[0].ToString();
			m_leijinum.text = msgData[1].ToString();
		}

		void OnBtnchongZhiClick(GameObject go)
		{
			TMUITool.UI( E_UIWindows_Type.E_UIWindows_ChongZhi, true, true, true, true);
		}	
		
		void OnBtnGetClick( GameObject go )
		{
		    // Clicks outside the claim range do nothing, even when SetUIByCommd has enabled the
		    // button.
		    if (IsBetweenGainTime())
            {
                GameInstance.Game.SpriteFetchNewZoneActivityAward(37, 0);
            }
		}
		
		public override void Open()
		{
			m_bIsFullScreenUI = true;
			// Closing first when already open makes a reopen reload the layout from
			// UIConst.UI_KaiFuHuoDongJingBao.
			if( isOpen() )
			{
				Close();
			}
			base.Open();
			
			m_nWindowAllColse = true;
			
			LoadUIByPath( UIConst.UI_KaiFuHuoDongJingBao );
			OpenForm();			
		}
		
		public override void Close()
		{
			base.Close();
			//窗口关闭时调用。
		}
		
		protected override void OnUILoadFinish( bool bSuccess )
		{
			//加载NGUI时完成调用。
		}
		
		/// <summary>
		/// A null reply returns before touching any label.
		/// </summary>
		internal void SetUIByCommd(NewZoneActiveData activeData)
		{
			if (activeData == null)
			{
				return;
			}
			// Convert.ToDateTime returns DateTime.MinValue for a null string and throws
			// FormatException for text it cannot parse.
			DateTime tmpStart = Convert.ToDateTime(activeData.ActiveStartTime);//活动开始时间
			DateTime tmpEnd = Convert.ToDateTime(activeData.ActiveEndTime);//活动结束时间
			bool tmbIsSprite = false;

			/*活动时间*/
			m_time.text = tmpStart.ToString("yyyy.MM.dd HH:mm") + "-" + tmpEnd.ToString("yyyy.MM.dd HH:mm");
			/*领取时间*/
			m_GetAwardTime.text = tmpStart.AddDays(1).ToString("yyyy.MM.dd HH:mm") + "-" + tmpEnd.AddDays(1).ToString("yyyy.MM.dd HH:mm");

			/*获取排行榜*/
			FirstFourBoy.Clear();
			// FirstFourBoy is cleared just before this; without that, a second reply would make
			// Add throw on keys that already exist.
			if (activeData.Ranklist!=null)
			{
				// Every rank in the list is stored, but MainLogic shows only the first four.
				for (int i = 0, imax = activeData.Ranklist.Count; i < imax; i++)
				{
					FirstFourBoy.Add(i, activeData.Ranklist[i].RoleName);
				}
			}

			//获取当前金额
			msgData[0] = activeData.inputMoneyInPeriod;
			//获取当前元宝
			msgData[1] = activeData.YuanBao;
			// A positive YuanBao enables the claim button and shows its HongDian child; zero or a
			// negative value disables it and hides that child.
			if (activeData.YuanBao > 0)
			{
				m_BtnGet.isEnabled = true;
				m_BtnGet.transform.FindChild("HongDian").gameObject.SetActive(true);
				tmbIsSprite = true;
			}
			else
			{
				m_BtnGet.isEnabled = false;
				m_BtnGet.transform.FindChild("HongDian").gameObject.SetActive(false);
			}
			// Reports 1 or 0 under key 6005, depending on whether there is something to claim.
			ActivityTipManager.OnChangeItemCountValue(6005, tmbIsSprite ? 1 : 0);
			MainLogic();
		}
		
		/// <summary>
		/// Depends only on the corrected current time and two times from
		/// Global.GetHuodongTimeDateTime, not on the activity times in the reply. Both ends count
		/// as inside the range.
		/// </summary>
		public bool IsBetweenGainTime()
		{
		    bool isbg = false;
		    DateTime nowtime = Global.GetCorrectDateTime();
            DateTime tmpDateTimeStart = Global.GetHuodongTimeDateTime(1, 0, 0, 0);
            DateTime tmpDateTimeEnd = Global.GetHuodongTimeDateTime(7, 23, 59, 59);
            if (nowtime.CompareTo(tmpDateTimeStart) >= 0
                && nowtime.CompareTo(tmpDateTimeEnd) <= 0)
		    {
		        isbg = true;
		    }
            return isbg;
		}
	}
}
