/*
 * Holds everything one settlement (result) screen shows: the outcome, per-player values, copy and
 * timing data, star ratings, reward amounts and item list, up to three button callbacks with
 * labels, and a countdown caption. Most numeric reward fields start at -1 rather than 0, so a
 * field that was never assigned can be told apart from an assigned zero reward.
 */
using System.Collections.Generic;
using Server.Data;

namespace AldaRix.GameEngine
{
	public class JieSuanData
	{
		public bool IsWin;

		public Dictionary<string, int> PlayerInfo = new Dictionary<string, int>();

		public int CopyId;

		public bool IsShowStar = true;

		public int PassTime;

		public int[] PingXing;

		public int OverDeFen;

		public int MoRenHuaFeiDaoJuId = -1;

		public int MoRenHuaFeiDaoJuNum = -1;

		public ActivityJieSuanData ActivityData;

		public int ShuangBeiXiaoHaoZuanShiNum = -1;

		public int SanBeiXiaoHaoZuanShiNum = -1;

		public int JinBiRewardNum = -1;

		public int ZiJinRewardNum = -1;

		public int JingYanRewardNum = -1;

		public int MoTieRewardNum = -1;

		public int ZhanGongRewardNum = -1;

		public int ChengJiuRewardNum = -1;

		public int ShengWangRewardNum = -1;

		public int BraveRewardNum = -1;

		public int LingJingRewardNum = -1;

		public int YuanSuFenMoNum = -1;

		public List<GoodsData> ItemRewardList = new List<GoodsData>();

		public JieSuanCallBack OneBtnCallBack;

		public JieSuanCallBack TwoLeftBtnCallBack;

		public JieSuanCallBack TwoRightBtnCallBack;

		public string CenterBtnName;

		public string LeftBtnName;

		public string RightBtnName;

		/// <summary>
		/// Filled from the localization table when the object is constructed, so a caller only
		/// assigns it to replace the default caption.
		/// </summary>
		public string TimeCountDownName = Localization.Get("STR_FUBENSHENGYUSHIJIAN5664");

		public object CustomData;
	}
}
