/*
 * Drives a full-screen tab window limited to the XINCHUNACTIVITY tab group. Open closes any
 * instance already open, loads the layout, opens the form and plays a sound. InitializeComponent
 * records the role level and starts a 30-second coroutine that keeps setting the shared
 * g_CanRefresh flag. InitBtnType builds the tab list from the FuLiTabVO config and asks CanShowBtn
 * about each entry. CanShowBtn checks server open-time windows for a few tab ids and falls back to
 * the activity tab table for the rest.
 */
using UnityEngine;
using System;
using System.Collections;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace AldaRix.GameEngine
{
	public class XinChunActivityLogic : FuLiBaseLogic
	{
		/// <summary>
		/// Result codes: 1 means success and each failure kind has its own negative value.
		/// </summary>
		public enum ErrorCode
        {
            Success = 1,
            Failed = -1,
			BagFull = -3,
			GongnengNoOpen = -4,//当前功能模块未开启（等级不足）
			RepetGet = -5,//重复领取
			NotInActivityTime = -8,
			LoginTimes = -9,//登陆天数太少
			InvalidTotalZuanShi = -13,
        }
		
		/// <summary>
		/// Static flags, so every reader sees the same values; InitializeComponent sets all three,
		/// and SetTime keeps setting g_CanRefresh to true.
		/// </summary>
		public static bool g_IsFirshOpen;								
		public static int g_RoleLevel;
		public static bool g_CanRefresh;
		
		public override E_UIWindows_Type UIWinowsType()
		{
	        return E_UIWindows_Type.E_UIWindow_XinChunMainUI;
	    }
	
		public override E_UIWindow_Level UIWindowLevel()
		{
			return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
		}

		public override void Open()
		{
			m_bIsFullScreenUI = true;	
	        // Closing an open instance first makes a second Open call reload the layout instead of
	        // opening over the old one.
	        if (isOpen())
	        {
	            Close();
	        }
	
	        base.Open();
			m_bIsFullScreenUI = true;
	        m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_XinChunMainUI);
	        OpenForm();																	//打开界面
            RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenWelfare", 1, 0);
		}
		
		public override void Close()
		{
			base.Close ();
		}
		
		/// <summary>
		/// Runs with the load result: it snapshots the role level, allows a refresh and starts the
		/// SetTime loop on m_aTMPanel before handing over to the base initialization.
		/// </summary>
		protected override void InitializeComponent(bool bSuccess)
		{
			g_IsFirshOpen = true;
			g_RoleLevel = Global.Data.roleData.Level;
			g_CanRefresh = true;
			m_aTMPanel.StartCoroutine(SetTime());
			base.InitializeComponent(bSuccess);					
		}
		
		/// <summary>
		/// Each run waits 30 seconds, sets g_CanRefresh to true and starts a new copy of itself on
		/// the same panel, so the flag is set again every 30 seconds while that panel runs
		/// coroutines.
		/// </summary>
		IEnumerator SetTime(bool frist = false)
		{
			yield return new WaitForSeconds(30f);
			g_CanRefresh = true;
			m_aTMPanel.StartCoroutine(SetTime());
		}
		
		protected override void OnUILoadFinish(bool bSuccess)
		{
			base.OnUILoadFinish(bSuccess);
		}
		
		public override void InitBtnType()
        {
            // Both lists are cleared first, so calling this again rebuilds them without duplicate
            // keys.
            BtnType.Clear();
			BtnRecommand.Clear();
            DictionaryView<int, FuLiTabVO> fuliTabItem = ConfigVO<FuLiTabVO>.Instance.GetData();
            if (fuliTabItem != null)
            {
                DictionaryView<int, FuLiTabVO>.Enumerator itr = fuliTabItem.GetEnumerator();
                while (itr.MoveNext())
                {
                    // Config keys are narrowed to short before they are stored in BtnType.
                    short key = (short)itr.Current.Key;
                    
                    FuLiTabVO item = itr.Current.Value;
                    // A Switch value of zero or below disables the entry.
                    if (item.Switch <= 0)
                    {
                        continue;
                    }
                    
                    if (item.group != (int)FuLiTabVO.TYPE_FULITAB.XINCHUNACTIVITY) continue;
					if (!CanShowBtn(key)) continue;
                    BtnType.Add(key);
					if(item.recommand)
					{
						BtnRecommand.Add(key);
					}
                }

                // The struct enumerator is disposed by hand because no foreach is used.
                itr.Dispose();
            }
        }
		
		public static bool CanShowBtn(int type)
        {
            if ((Context.IsAPPVerify == true)
                && (Context.IsHaiwai == true))
            {
                return false;
            }
			
			NewYearTypeVO newYearType = null;
			Server.Data.NewYearOpenTime date = null;
			// Four tab ids map to server open-time records by fixed ids; every other id leaves
			// date null and goes to the table check below.
			switch (type)
            {				
				case 418:
                    date = Global.Data.GetOpenTime(70);
                    break;	
				case 420:
                    date = Global.Data.GetOpenTime(72);
                    break;	
				case 421:
                    date = Global.Data.GetOpenTime(73);
                    break;	
				case 419:
                    date = Global.Data.GetOpenTime(74);
                    break;	
				
                default:
                    break;
            }
			
			// A tab with an open-time record is shown when the corrected current time falls inside
			// the activity window or the award window, with both ends included. For example, a
			// time after toDate but before awardToDate still shows the tab. DateTime.Parse throws
			// if any of the four strings cannot be parsed.
			if(date != null)
			{
				DateTime beginTime = DateTime.Parse(date.fromDate);
	            DateTime endTime = DateTime.Parse(date.toDate);
	            DateTime beginGetTime = DateTime.Parse(date.awardFromDate);
	            DateTime endGetTime = DateTime.Parse(date.awardToDate);
	
	            return ((Global.GetCorrectDateTime().CompareTo(beginTime) >= 0)
	                && (Global.GetCorrectDateTime().CompareTo(endTime) <= 0))
	                || ((Global.GetCorrectDateTime().CompareTo(beginGetTime) >= 0)
	                && (Global.GetCorrectDateTime().CompareTo(endGetTime) <= 0));  
							
			}
			
			// Ids without an open-time record are hidden when they are missing from the table or
			// belong to another group; otherwise ActivityTabData.IsOpen decides.
			MActivityTabItem data = ActivityTabData.GetDataByID(type);
			if (data == null)
            {
                return false;
            }

            if (data.Group != (int)FuLiTabVO.TYPE_FULITAB.XINCHUNACTIVITY)
            {
                return false;
            }
            return (data != null && 
                ActivityTabData.IsOpen(data));
        }
        
        /// <summary>
        /// Looks in the FuLiTabVO config first and falls back to the activity table. It returns an
        /// empty string when neither has the index, and it turns the two-character sequence
        /// backslash-n in a name into a real line break.
        /// </summary>
        public override string GetUINameByIndex(int index)
        {
            string result = string.Empty;
            FuLiTabVO item = ConfigVO<FuLiTabVO>.Instance.GetData(index);
            if (item != null)
            {
                result = item.name.Replace("\\n", "\n");
            }
            else
            {
                MActivityTabItem data =  ActivityTabData.GetDataByID(index);
                if (data != null)
                {
                    result = data.Name.Replace("\\n", "\n");
                }
            }
            return result;
        }

        public override FuLiTabVO.TYPE_FULITAB ActivityGroup()
        {
            return FuLiTabVO.TYPE_FULITAB.XINCHUNACTIVITY;
        }
	}
}
