/*
 * Shows a daily first-recharge reward panel. InitializeComponent binds the grids, sprites and
 * buttons, then sends the query. SetUIByCommd turns the reply into the time labels and two
 * strings, the rank value and the claim state. MainLogic uses the rank to pick the reward row,
 * fills the icon grids and shows the buttons that fit the state.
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
	public class KaiFuHuoDongMeiRi : SelroRel
	{
		protected const string n_Award = "Award";
		protected const string n_BtnGet = "BtnGet";
		protected const string n_BtnChongZhi = "BtnChongZhi";
		protected const string n_Geted = "Geted";
		protected const string n_StaleData = "StaleData";
		protected const string n_Gou = "Gou";
		protected const string n_AwardGou = "AwardGou";
		protected const string n_time = "time";
		protected const string n_GetAwardtime = "GetAwardtime";
		protected TMButton m_BtnGet;
		protected TMButton m_BtnChongZhi;
		protected UISprite m_Geted;
		protected UISprite m_StaleData;
		protected GameObject m_Gou;
		protected UIGrid m_AwardGou;
		protected UIGrid m_Award;
		protected UILabel m_time;
		protected UILabel m_GetAwardtime;
		/// <summary>
		/// Index 0 holds the rank text and index 1 holds the claim-state text. MainLogic's
		/// parameter of the same name hides this field.
		/// </summary>
		private string[] dataMsg = new string[2];
		
		protected TMButton m_BtnTest;//服务器测试

		public KaiFuHuoDongMeiRi()
		{
		}
		
		public override E_UIWindows_Type UIWinowsType()
		{
			return E_UIWindows_Type.E_UIWindow_KaiFuHuoDongMeiRi;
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
			m_Award = GetGrid( n_Award );
			m_BtnGet = GetTMButton( n_BtnGet );
			m_BtnGet.MouseLeftButtonUp = delegate(GameObject s) { m_BtnGet_Click(s); };
			m_BtnChongZhi = GetTMButton( n_BtnChongZhi );
			m_BtnChongZhi.MouseLeftButtonUp = delegate(GameObject s) { m_BtnChongZhi_Click(s); };
			m_Geted = GetSprite( n_Geted );
			m_StaleData = GetSprite( n_StaleData );
			m_Gou = GetGameObject( n_Gou );
			m_AwardGou = GetGrid( n_AwardGou );
			m_time = GetLabel(n_time);
			m_GetAwardtime = GetLabel(n_GetAwardtime);
			#endregion
			//发送查询每日首充信息
			GameInstance.Game.SpriteQueryMeiRiShouChong();
		}
		
		
		/// <summary>
		/// 主逻辑处理
		/// </summary>
		/// <param name="dataMsg"></param>
		public void MainLogic(string[] dataMsg)
		{
			// Only state "0" sets this flag, which later becomes the tip count.
			bool tmbIsSprite = false;
			//预先显示过期提示
			m_StaleData.gameObject.SetActive(true);			
			//清除背景格子
			m_Award.ClearListBox();
			// Both grids are emptied before each render, so repeated replies do not pile up icons.
			m_AwardGou.ClearListBox();
			//如果现在排名，我暂且直接用排名来表示天数
			KaiFuHuoDongShouChongVo tmpVO = KaiFuHuoDongShouChongVo.GetKaiFuHuoDongShouChongVo(Convert.ToInt32(dataMsg[0]));
			// With no row for this rank, the method returns with the grids empty and the expired
			// sprite showing, and no button changes.
			if (tmpVO == null)
			{
				return;
			}
			
			//物品表：Goods1,数量用Count1表示，如果没有配表格式为：物品 1 ，代表道具 1 ，数量 1 .
			string strGoods = tmpVO.GoodsOne;
			List<GoodsData> tmpGoodsData = UIHelper.ParseRewardGoodsList(strGoods);
			// In state "1", one copy of m_Gou is added for each item, so the check-mark grid holds
			// as many entries as the icon grid.
			for (int i = 0; i < tmpGoodsData.Count; i++)
			{
				//显示勾科构物品
				if (dataMsg[1] == "1")
				{
					GameObject instance = null;
					instance = NGUITools.AddChild(m_AwardGou.gameObject, m_Gou);
					instance.SetActive(true);
				}
			
				GoodsIcon tmpIcon = GetGoodsIcon(tmpGoodsData[i]);
				tmpIcon.SetIconParent(m_Award.transform);
				// tmpIcon is declared inside the loop, so each handler captures its own icon and
				// shows that item's tip.
				tmpIcon.OnMouseButtonUp = delegate(GameObject s) 
				{
					TMTools.ShowTip(tmpIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, tmpIcon.goodsData, true);
				};
			}
			// "-1" hides both buttons, "0" shows the claim button and its HongDian child, "1"
			// shows the claimed sprite, and "2" shows the recharge button. Any other value keeps
			// the expired sprite shown earlier.
			switch (dataMsg[1])
			{
				//未达到可领取等级
				case "-1":
				m_BtnGet.gameObject.SetActive(false);
				m_BtnChongZhi.gameObject.SetActive(false);
				m_StaleData.gameObject.SetActive(true);
				m_BtnGet.transform.FindChild("HongDian").gameObject.SetActive(false);
				break;
				//可领取奖励
				case "0":
				m_BtnGet.gameObject.SetActive(true);
				m_Geted.gameObject.SetActive(false);
				m_StaleData.gameObject.SetActive(false);
				tmbIsSprite = true;
				m_BtnGet.transform.FindChild("HongDian").gameObject.SetActive(true);
				break;
				//已领取
				case "1":
				m_BtnGet.gameObject.SetActive(false);
				m_Geted.gameObject.SetActive(true);
				m_StaleData.gameObject.SetActive(false);
				break;
				 //未达到可领取等级
				case "2":
				m_BtnGet.gameObject.SetActive(false);
				m_Geted.gameObject.SetActive(false);
				m_BtnChongZhi.gameObject.SetActive(true);
				m_StaleData.gameObject.SetActive(false);
				break;
			}
			
			// Repositioning after all children are added makes both grids lay out the new entries.
			m_Award.Reposition();
			m_AwardGou.Reposition();
			// Reports 1 under key 6006 only when the state is "0", and 0 otherwise.
			ActivityTipManager.OnChangeItemCountValue(6006, tmbIsSprite?1:0);
		}
		
		/// <summary>
		/// 分割字符串
		/// </summary>
		/// <param name="myStr">字符串</param>
		/// <param name="s">分割符</param>
		/// <returns></returns>
		private string[] GetStringSplit(char s, string myStr)
		{
			// Returns every piece, including empty ones where separators sit next to each other.
			string[] strArr = myStr.Split(s);
			return strArr;
		}
		
		public override void Open()
		{
			m_bIsFullScreenUI = true;
			if( isOpen() )
			{
				Close();
			}
			base.Open();
			
			m_nWindowAllColse = true;
			
			LoadUIByPath( UIConst.UI_KaiFuHuoDongMeiRi );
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

		void m_BtnGet_Click(GameObject obj)
		{
			// The request is sent without checking the state here; the button is made visible only
			// in state "0".
			GameInstance.Game.SpriteFetchNewZoneActivityAward(45, 0);
		}

		void m_BtnChongZhi_Click(GameObject obj)
		{
			TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, true, true, true);
		}
		internal void SetUIByCommd(NewZoneActiveData activeData)
		{
			// A null reply leaves the panel as it was.
			if (activeData != null)
			{
				DateTime tmpStart = Convert.ToDateTime(activeData.ActiveStartTime);//活动开始时间
				DateTime tmpEnd = Convert.ToDateTime(activeData.ActiveEndTime);//活动结束时间
				m_time.text = tmpStart.ToString("yyyy.MM.dd HH:mm") + "-" + tmpEnd.ToString("yyyy.MM.dd HH:mm");
				// Both labels show the same activity range, with no shift.
				m_GetAwardtime.text = tmpStart.ToString("yyyy.MM.dd HH:mm") + "-" + tmpEnd.ToString("yyyy.MM.dd HH:mm");
				dataMsg[0] = activeData.rank.ToString();
				// The state is compared as text, so a GetState of -1 must format as "-1" to match
				// its case in MainLogic.
				dataMsg[1] = activeData.GetState.ToString();
				MainLogic(dataMsg);
			}
		}
	}
}
