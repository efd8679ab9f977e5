/*
 * Sends lian-ling requests to the game server and handles their replies through a lazily created
 * singleton that caches one ShengeExtractInfo. There are three request and respond pairs: goods
 * extraction, exp extraction, and a record fetch. Each reply shows an error message when its code
 * is nonzero. Otherwise it updates the cached info and the lian-ling UI only while that UI is
 * open. The record request also sets a static flag that makes the matching reply either refresh
 * only the red point tip 17112 or replace the cached info. UpdateRedPoint sends that red-point
 * request unless a per-role, per-day PlayerPrefs key already holds 1.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using UnityEngine;

public class GodHeadLianLingManager
{
	private static GodHeadLianLingManager _instance;

	/// <summary>
	/// Written by RequestLianLingRecord and read by RespondLianLingRecord. There is one flag, so a
	/// newer request sets the mode that any pending record reply will use.
	/// </summary>
	private static bool isRequestRedPoint;

	private GodHeadLianLingManager()
	{
	}

	public static GodHeadLianLingManager Instance
	{
		get
		{
			if (GodHeadLianLingManager._instance == null)
			{
				GodHeadLianLingManager._instance = new GodHeadLianLingManager();
			}
			return GodHeadLianLingManager._instance;
		}
	}

	public ShengeExtractInfo ExtractInfo;

	/// <summary>
	/// Clears the cached info and drops the singleton, so the next Instance access builds a fresh
	/// manager with no ExtractInfo.
	/// </summary>
	public void Destroy()
	{
		this.ExtractInfo = null;
		GodHeadLianLingManager._instance = null;
	}

	/// <summary>
	/// Does nothing outside gameplay. The items go out as a serialized ShengeGoodsExtractProto
	/// instead of a colon-joined string.
	/// </summary>
	public static void RequestGoodLianLing(List<ItemProto> items)
	{
		if (!Global.Data.PlayGame)
		{
			return;
		}
		ShengeGoodsExtractProto _obj = new ShengeGoodsExtractProto();
		_obj.items = items;
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SHENGE_EXTRACT_GOODS, DataHelperEx.ObjectToBytes<ShengeGoodsExtractProto>(_obj));
	}

	/// <summary>
	/// Cached goods data and the goods page change only when the list is non-empty and the UI is
	/// open. The award dialog appears for any zero error code, even if no goods came back.
	/// </summary>
	public static void RespondGoodLianLing(MUSocketConnectEventArgs e)
	{
		ShengeGoodsExtractResultProto shengeGoodsExtractResultProto = DataHelperEx.BytesToObject<ShengeGoodsExtractResultProto>(e.bytesData, 0, e.bytesData.Length);
		if (shengeGoodsExtractResultProto == null)
		{
			return;
		}
		int errorCode = shengeGoodsExtractResultProto.errorCode;
		if (errorCode != 0)
		{
			GodHeadManager.ShowErrorMsg((GodHead_ErrorCode)errorCode);
		}
		else
		{
			int addLingLi = shengeGoodsExtractResultProto.AddLingLi;
			List<GoodsExtractData> goodsInfos = shengeGoodsExtractResultProto.goodsInfos;
			if (goodsInfos != null && goodsInfos.Count > 0 && GodHeadLianLingUILogic.UIIsOpen())
			{
				if (GodHeadLianLingManager.Instance.ExtractInfo == null)
				{
					GodHeadLianLingManager.Instance.ExtractInfo = new ShengeExtractInfo();
				}
				GodHeadLianLingManager.Instance.ExtractInfo.UpdateGoodsInfos(goodsInfos);
				GodHeadLianLingUILogic.UpdateGoodLianLingPageUIByGoodsExtractData(goodsInfos);
			}
			GodHeadLianLingUILogic.ShowLingLiAwardDialog(addLingLi);
		}
	}

	public static void RequestExpLianLing(int lingLiValue)
	{
		if (!Global.Data.PlayGame)
		{
			return;
		}
		string cmdData = TMTools.GetStringWithSplitStr(":", new object[]
		{
			Global.Data.roleData.RoleID,
			lingLiValue
		});
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SHENGE_EXTRACT_EXP, cmdData);
	}

	/// <summary>
	/// Reads fields[0] as the error code and fields[1] as the lingli gained. Replies with fewer
	/// than two fields are ignored.
	/// </summary>
	public static void RespondExpLianLing(MUSocketConnectEventArgs e)
	{
		if (e == null || e.fields == null || e.fields.Length < 2)
		{
			return;
		}
		int errorCode = Convert.ToInt32(e.fields[0]);
		int addLingLi = Convert.ToInt32(e.fields[1]);
		if (errorCode != 0)
		{
			GodHeadManager.ShowErrorMsg((GodHead_ErrorCode)errorCode);
			return;
		}
		if (GodHeadLianLingUILogic.UIIsOpen())
		{
			if (GodHeadLianLingManager.Instance.ExtractInfo == null)
			{
				GodHeadLianLingManager.Instance.ExtractInfo = new ShengeExtractInfo();
			}
			ShengeExtractInfo extractInfo = GodHeadLianLingManager.Instance.ExtractInfo;
			if (extractInfo != null)
			{
				// Adds to the cached total instead of replacing it: a cached 30 plus a reply of 20
				// gives 50. The flag passed on is true when the goods tab is not selected.
				extractInfo.expLingLi += addLingLi;
				GodHeadLianLingUILogic.UpdateExpLianLingPageUIByExpLingLiValue(extractInfo.expLingLi, !GodHeadLianLingUILogic.IsSelectGoodTab());
			}
		}
		GodHeadLianLingUILogic.ShowLingLiAwardDialog(addLingLi);
	}

	public static void RequestLianLingRecord(bool _isRequestRedPoint = false)
	{
		if (!Global.Data.PlayGame)
		{
			return;
		}
		GodHeadLianLingManager.isRequestRedPoint = _isRequestRedPoint;
		string cmdData = TMTools.GetStringWithSplitStr(":", new object[]
		{
			Global.Data.roleData.RoleID
		});
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SHENGE_EXTRACT_INFO, cmdData);
	}

	public static void RespondLianLingRecord(MUSocketConnectEventArgs e)
	{
		ShengeExtractInfo shengeExtractInfo = DataHelperEx.BytesToObject<ShengeExtractInfo>(e.bytesData, 0, e.bytesData.Length);
		if (shengeExtractInfo == null)
		{
			// When the reply cannot be parsed in red-point mode, the tip is evaluated as if the
			// exp lingli were 0.
			if (GodHeadLianLingManager.isRequestRedPoint)
			{
				bool showRedPoint = GodHeadLianLingUILogic.GetExpLianLingIsShowRedPoint(0);
				ActivityTipManager.SetActivityTipItemActive(17112, showRedPoint);
			}
			return;
		}
		// Red-point mode returns here, so it never touches the cached info or the UI.
		if (GodHeadLianLingManager.isRequestRedPoint)
		{
			if (shengeExtractInfo.errorCode == 0)
			{
				bool showExpRedPoint = GodHeadLianLingUILogic.GetExpLianLingIsShowRedPoint(shengeExtractInfo.expLingLi);
				ActivityTipManager.SetActivityTipItemActive(17112, showExpRedPoint);
			}
			return;
		}
		// The cache is cleared before the error check, so an error or a closed UI leaves
		// ExtractInfo null until a later reply creates it again.
		GodHeadLianLingManager.Instance.ExtractInfo = null;
		if (shengeExtractInfo.errorCode != 0)
		{
			GodHeadManager.ShowErrorMsg((GodHead_ErrorCode)shengeExtractInfo.errorCode);
		}
		else if (GodHeadLianLingUILogic.UIIsOpen())
		{
			GodHeadLianLingManager.Instance.ExtractInfo = shengeExtractInfo;
			GodHeadLianLingUILogic.UpdateGoodLianLingPageUI();
			GodHeadLianLingUILogic.UpdateExpLianLingPageUIByExpLingLiValue(shengeExtractInfo.expLingLi, !GodHeadLianLingUILogic.IsSelectGoodTab());
		}
	}

	public static void UpdateRedPoint()
	{
		if (Global.IsForbidFun(367, false))
		{
			return;
		}
		if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodHead, false, false))
		{
			return;
		}
		DateTime correctDateTime = Global.GetCorrectDateTime();
		// The key combines the role ID with the year, month and day, so a new key applies each day
		// and for each role.
		string key = string.Format("{0}:GodHeadLianLing_{1}_{2}_{3}", new object[]
		{
			Global.Data.roleData.RoleID,
			correctDateTime.Year,
			correctDateTime.Month,
			correctDateTime.Day
		});
		bool requestedToday = PlayerPrefs.GetInt(key, 0) == 1;
		if (!requestedToday)
		{
			GodHeadLianLingManager.RequestLianLingRecord(true);
		}
		// The overall function tip is refreshed whether or not a request was sent above.
		ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.GodHeadFunction, GodHeadManager.Instance.DetectionRedPoint());
	}
}
