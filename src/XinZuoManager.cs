/*
 * Keeps the client's list of per-constellation star records received from the server, and works
 * out panel state, unlock status and summed attribute bonuses from it. S2CXinZuoData replaces the
 * whole static list. S2CXinWeiData updates or appends a single record through SetXinZuoData. Every
 * query reads the same shared list through GetXinZuoData. Bonuses come from StarLightUpVO rows:
 * GetAttrLightUpVO parses one row, GetAttrByXinZuoId sums the rows for levels 0 to Star-1, and
 * GetAllAttrByXinZuoId sums that over every record of one constellation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Server.Data;

using AldaRix;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using ProtoBuf;


public class XinZuoManager
{
	/// <summary>
	/// Added to a constellation's progress once for each record of it and once for each higher
	/// track it unlocks. For example, two records of one constellation give progress 30.
	/// </summary>
	public static int XINWEINUM = 15;
	public XinZuoManager()
	{
	}
	/// <summary>
	/// Shared static state read by every query. S2CXinZuoData replaces the reference, so a caller
	/// that kept the old list keeps the old contents.
	/// </summary>
	public static List<GalaxyData> GalaxyDataList = new List<GalaxyData>();

	/// <summary>
	/// 获取星座面板信息
	/// </summary>
	public static DictionaryView<int, StarPanInfoMation> GetStarPanInfoMation()
	{
		// Total star count over all records, compared against each table row's NeedStar in the
		// second pass.
		int curXingWeiNum = 0;
		DictionaryView<int, StarPanInfoMation> info = new DictionaryView<int, StarPanInfoMation>();
		List<GalaxyData> starCurXingExInfo = GetXinZuoData();
		// First pass: records with the same starID fold into one entry. curNum sums their stars,
		// and XinXiId ends as the track of the last such record in list order.
		for (int i = 0; i < starCurXingExInfo.Count; i++)
		{
			StarPanInfoMation starInfo = null;
			if (info.ContainsKey(starCurXingExInfo[i].starID))
			{
				starInfo = info[starCurXingExInfo[i].starID];
			}
			else
			{
				starInfo = new StarPanInfoMation();
				info.Add(starCurXingExInfo[i].starID, starInfo);
			}

			starInfo.XinXiId = starCurXingExInfo[i].starTrackID;
			starInfo.XinZuoId = starCurXingExInfo[i].starID;
			starInfo.curNum += starCurXingExInfo[i].star;
			curXingWeiNum += starCurXingExInfo[i].star;
			starInfo.progress += XINWEINUM;
			starInfo.unLock = true;
		}
		//根据星位解锁星座
		DictionaryView<int, StarLightUpVO>.Enumerator ger = StarLightUpVO.GetEnumrator();
		// Second pass: each row whose NeedStar is met by the total either creates an unlocked
		// entry at that row's track with curNum 0, or raises an existing entry's track when the
		// row's track is higher. For example, with a total of 20, a row with NeedStar 15 and
		// StarTrack 2 moves an entry at track 1 to track 2 and adds 15 to its progress.
		while (ger.MoveNext())
		{
			KeyValuePair<int, StarLightUpVO> item = ger.Current;
			if (item.Value.NeedStar <= curXingWeiNum)
			{
				StarPanInfoMation starInfo = null;
				if (!info.ContainsKey(ger.Current.Value.StarID))
				{
					starInfo = new StarPanInfoMation();
					info.Add(ger.Current.Value.StarID, starInfo);
					starInfo.XinZuoId = ger.Current.Value.StarID;
					starInfo.XinXiId = ger.Current.Value.StarTrack;
					starInfo.curNum = 0;
					starInfo.progress = XINWEINUM;
					starInfo.unLock = true;
				}

				if (info.ContainsKey(ger.Current.Value.StarID))
				{
					if (info[ger.Current.Value.StarID].XinXiId < ger.Current.Value.StarTrack)
					{
						starInfo = info[ger.Current.Value.StarID];
						starInfo.XinXiId = ger.Current.Value.StarTrack;
						starInfo.progress += XINWEINUM;
						starInfo.unLock = true;
						info[ger.Current.Value.StarID] = starInfo;
					}
				}
			}
		}
		ger.Dispose();

		//初始化星座
		for (int i = 1; i <= 12; i++)
		{
			StarPanInfoMation starInfo = null;
			// Adds each constellation 1 to 12 that has a track-1 row and is still missing as a
			// locked entry with curNum 0, so the panel lists those even before any star is lit.
			StarUIVO starVo = StarUIVO.GetDataByXinXiAndXiZuo(1, i);
			if (starVo != null)
			{
				if (!info.ContainsKey(starVo.StarId))
				{
					starInfo = new StarPanInfoMation();
					starInfo.XinZuoId = starVo.StarId;
					starInfo.curNum = 0;
					starInfo.progress = XINWEINUM;
					starInfo.unLock = false;
					info.Add(starInfo.XinZuoId, starInfo);
				}
			}
		}

		return info;
	}

	/// <summary>
	/// 通过XinZuoId获取星座的所有加成(条用方不应无限制的调用该方法，应当预先缓存结果)
	/// </summary>
	/// <returns>All attribute by xin zuo identifier.</returns>
	public static Dictionary<int, float> GetAllAttrByXinZuoId(int id)
	{
		Dictionary<int, float> attr = new Dictionary<int, float>();

		List<GalaxyData> starCurXingExInfo = GetXinZuoData();
		if (starCurXingExInfo != null)
		{
			for(int i = 0; i < starCurXingExInfo.Count; i++)
			{
				if(starCurXingExInfo[i] != null)
				{
					int XinZuoId = starCurXingExInfo[i].starID;
					if(id == XinZuoId)
					{
						// Sums the bonuses of the first star levels of this record's track.
						// Records of other constellations are skipped, and the same property from
						// different tracks adds up below.
						Dictionary<int,float> temp = GetAttrByXinZuoId(starCurXingExInfo[i].starTrackID, starCurXingExInfo[i].starID, starCurXingExInfo[i].star);
						if(temp ==null)
						{
							continue;
						}
						Dictionary<int,float>.Enumerator enumerator = temp.GetEnumerator();
						while (enumerator.MoveNext())
						{
							int key = enumerator.Current.Key;
							var value = 0.0f;
							if (attr.TryGetValue(key, out value))
							{
								value += enumerator.Current.Value;
								attr[key] = value;
							}
							else
							{
								attr.Add(key, enumerator.Current.Value);
							}
						}
						enumerator.Dispose();
					}
				}
			}
		}
		return attr;
	}
	
	/// <summary>
	/// 通过XinZuoId和RoleTipsId获取星座某一个特定属性的加成
	/// </summary>
	/// <returns>All attribute by xin zuo identifier.</returns>
	public static float GetAllAttrByXinZuoId(int xingZuoId, int roleTipsId)
	{
		float result = 0.0f;
		Dictionary<int, float> allAttrByXinZuoId = GetAllAttrByXinZuoId(xingZuoId);
		if (allAttrByXinZuoId != null) 
		{
			// On a miss TryGetValue writes the default, so an absent property yields 0.
			allAttrByXinZuoId.TryGetValue(roleTipsId, out result);
		}
		return result;
	}

	/// <summary>
	/// 判断某个XinZuoId所对应的星座是否已经解锁
	/// </summary>
	public static bool XingZuoIsUnLock(int xingZuoId)
	{
		List<GalaxyData> starCurXingExInfo = GetXinZuoData();
		int totalLightStarNum = 0;
		for (int i = 0; i < starCurXingExInfo.Count; i++)
		{
			// Any record for this constellation unlocks it at once. The partial total is not
			// needed in that case, because the total is only used when no record matches.
			if(starCurXingExInfo[i].starID == xingZuoId)
			{
				return true;
			}
			totalLightStarNum += starCurXingExInfo[i].star;
		}
		// Otherwise the constellation is unlocked when the track-1, level-0 row's NeedStar is
		// reached by the total lit stars. When there is no such row, it counts as locked.
		StarLightUpVO starLightUpVO = StarLightUpVO.GetStarLightUpVO(1, xingZuoId, 0);
		if(starLightUpVO != null && starLightUpVO.NeedStar <= totalLightStarNum)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 通过XinXiId,XinZuoId,Star获取星座的加成
	/// </summary>
	public static Dictionary<int, float> GetAttrByXinZuoId(int XinXiId, int XinZuoId, int Star)
	{
		Dictionary<int, float> attr = new Dictionary<int, float>();
		// Levels are 0-based: Star = 3 sums the rows for levels 0, 1 and 2, and a Star of 0 or
		// less returns an empty dictionary.
		for (int i = 0; i < Star; i++)
		{
			Dictionary<int, float> attr_temp = GetAttrLightUpVO(XinXiId, XinZuoId, i);
			if(attr_temp ==null)
			{
				continue;
			}
			Dictionary<int,float>.Enumerator enumerator = attr_temp.GetEnumerator();
			while (enumerator.MoveNext())
			{
				int key = enumerator.Current.Key;
				var value = 0.0f;
				if (attr.TryGetValue(key, out value))
				{
					value += enumerator.Current.Value;
					attr[key] = value;
				}
				else
				{
					attr.Add(key, enumerator.Current.Value);
				}
			}
			enumerator.Dispose();
		}

		return attr;
	}

	/// <summary>
	/// 通过指定的XinXiId,XinZuoId,Star获取星座的加成
	/// </summary>
	public static Dictionary<int, float> GetAttrLightUpVO(int XinXiId, int XinZuoId, int Star)
	{
		Dictionary<int, float> attr = new Dictionary<int, float>();
		StarLightUpVO vo = StarLightUpVO.GetStarLightUpVO(XinXiId, XinZuoId, Star);
		// ShuXing holds entries separated by '|', each in the form "propId,value". For example,
		// "5,10|5,2.5" gives {5: 12.5}, because duplicate ids add up.
		foreach (var item in vo.ShuXing.Split('|'))
		{
			var itemSplit = item.Split(',');
			var propID = Global.SafeConvertToInt32(itemSplit[0]);
			var value = Global.SafeConvertToFloat(itemSplit[1]);
			var value_temp = 0.0f;
			if (attr.TryGetValue(propID, out value_temp))
			{
				value_temp += value;
				attr[propID] = value_temp;
			}
			else
			{
				attr[propID] = value;
			}
		}
		return attr;
	} 

	/// <summary>
	/// 星座数据响应
	/// </summary>
	public static void S2CXinZuoData(GalaxyDataListProto protoData)
	{
		if (GalaxyDataList == null)
		{
			GalaxyDataList = new List<GalaxyData>();
		} 

		// A null message or a message without a list leaves the current data unchanged. Otherwise
		// the message's list is adopted as the shared list.
		if (protoData != null && protoData.GalaxyDataList != null)
		{
			GalaxyDataList = protoData.GalaxyDataList;
		}
	}

	/// <summary>
	/// 云升星响应星位数据
	/// </summary>
	public static void S2CXinWeiData(LightStarResultProtoData protoData)
	{
		if (protoData != null)
		{
			SetXinZuoData(protoData.starTrackID, protoData.starID,protoData.star);
		}
	}

	/// <summary>
	/// 设置星座数据
	/// </summary>
	/// <param name="XinXiId"></param>
	/// <param name="XinZuoId"></param>
	/// <param name="Star"></param>
	public static void SetXinZuoData(int XinXiId, int XinZuoId, int Star)
	{
		bool isAdd = false;
		// A record is keyed by the pair of track and constellation, so the same constellation on
		// another track becomes a separate record.
		for (int i = 0; i < GalaxyDataList.Count; i++)
		{
			if (GalaxyDataList[i].starTrackID == XinXiId && GalaxyDataList[i].starID == XinZuoId)
			{
				isAdd = true;
				GalaxyDataList[i].star = Star;
				break;
			}
		}
		// When no record matches, a new GalaxyData is set to the given values and appended.
		if (!isAdd)
		{
			GalaxyData xinWei = null;
			using (MemoryStream ms = new MemoryStream())
			{
				ms.Position = 0;
				xinWei = ProtoBuf.Serializer.Deserialize<GalaxyData>(ms);
			}
			xinWei.starTrackID = XinXiId;//XinXiId
			xinWei.starID = XinZuoId;//XinZuoId
			xinWei.star = Star;

			if (xinWei != null)
			{
				GalaxyDataList.Add(xinWei);
			}
		}
	}

	/// <summary>
	/// 获取星座数据
	/// </summary>
	public static List<GalaxyData> GetXinZuoData()
	{
		return GalaxyDataList;
	}

	/// <summary>
	/// 清除数据
	/// </summary>
	public static void ClearData()
	{
		if (GalaxyDataList != null && GalaxyDataList.Count > 0)
		{
			GalaxyDataList.Clear();
		}
	}

	/// <summary>
	/// 返回已点亮的星位数
	/// </summary>
	public static int GetLightUpStarNum()
	{
		// The same total that GetStarPanInfoMation and XingZuoIsUnLock compare against NeedStar.
		int totalLightStarNum = 0;
		List<GalaxyData> starCurXingExInfo = GetXinZuoData();
		if (starCurXingExInfo != null)
		{
			for (int i = 0; i < starCurXingExInfo.Count; i++)
			{
				totalLightStarNum += starCurXingExInfo[i].star;
			}
		}
		return totalLightStarNum;
	}


	/// <summary>
	/// One panel entry built by GetStarPanInfoMation, keyed there by constellation id.
	/// </summary>
	public class StarPanInfoMation
	{
		/// <summary>
		/// 该星座是否已经被解锁
		/// </summary>
		public bool unLock;
		/// <summary>
		///  玩家的星位数
		/// </summary>
		public int curNum;
		/// <summary>
		/// 玩家星座进度上限
		/// </summary>
		public int progress;
		/// <summary>
		/// 星座ID
		/// </summary>
		public int XinZuoId;
		/// <summary>
		/// XinXiId
		/// </summary>
		public int XinXiId;
	}
}
