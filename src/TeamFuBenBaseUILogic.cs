/*
 * Drives a full-screen dungeon list for team activities on top of FuBenBaseUILogic. FUBEN_DATA_DIC
 * links each team activity type to a FuBenUse value. GetFubenList uses it to pick one FuBenVO per
 * open activity, plus the first FuBenUse 999 entry, and InitFuBenList lays out the difficulty 1
 * entries in a rotating list. The single-entry button runs EnterCopyMapCmd for the current dungeon
 * id. This maps the dungeon back to its activity type through the same table and checks the
 * activity state, cross-server map, a repeat-click interval and the entry count before asking the
 * server to enter.
 */
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class TeamFuBenBaseUILogic : FuBenBaseUILogic
{
	/// <summary>
	/// Key is cast to ActivityTeamType; value is the FuBenUse that EnterCopyMapCmd matches against
	/// a FuBenVO.
	/// </summary>
	public static DictionaryView<int, int> FUBEN_DATA_DIC = new DictionaryView<int, int>
	{
		{400, 13},
		{401, 14},
		{9100, 24},
	};
    protected override ListView<FuBenVO> GetFubenList()
    {
		ListView<FuBenVO> dataList = new ListView<FuBenVO>();
		foreach(KeyValuePair<int, int> kvp in FUBEN_DATA_DIC)
		{
			ActivityTeamType type = (ActivityTeamType)kvp.Key;
			ListView<ActivityAllVO> voDatas = ActivityShowUIBaseLogic.GetVoData(type);
			if(voDatas != null && voDatas.Count>0)
			{
				// Only the first activity record of each type is used, and the dungeon comes from
				// its HuoDongMap; types with no records or no matching FuBenVO add nothing.
				FuBenVO copyVo = FuBenVO.GetFuBenVOById(voDatas[0].HuoDongMap);
				if(copyVo != null)
					dataList.Add(copyVo);
			}
		}
		
		// The first FuBenVO with FuBenUse 999 is appended after the activity dungeons.
		ListView<FuBenVO> bossCopyList = FuBenVO.GetFuBenVOLstByFuBenUse(999);
		if(bossCopyList!=null && bossCopyList.Count>0)
			dataList.Add(bossCopyList[0]);
        
        return dataList;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TeamFuBenUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    protected override string GetPrefabPath()
    {
        return UIConst.UI_NEW_RICHANG_FUBEN_PATH;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        // Wired after base.OnUILoadFinish so that m_SingleEnter exists; curFuBenID is read when
        // the button is clicked, not when it is wired.
        m_SingleEnter.MouseLeftButtonUp = (GameObject obj) =>
        {
			EnterCopyMapCmd(curFuBenID);
		};
    }
	
	private long LastEnterCopyMapCmdTicks = 0;
	private FuBenVO fubenVO;
	
	private void EnterCopyMapCmd(int FUBENID)
	{
		fubenVO = ConfigVO<FuBenVO>.Instance.GetData(FUBENID);
		if(fubenVO == null)
		{
			AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHUJUCUOWUQINGSHAO5457"));
			return;
		}
		
		string closedReason = string.Empty;
		
		DictionaryView<int, int>.Enumerator teamTypeEnumerator = FUBEN_DATA_DIC.GetEnumerator();
		ActivityTeamType type = ActivityTeamType.None;
		while(teamTypeEnumerator.MoveNext()) 
		{
			KeyValuePair<int, int> kvp = teamTypeEnumerator.Current;
			// Types are found by FuBenUse; when several pairs share a value, the last one
			// enumerated wins, and with no match the method returns without a hint.
			if(kvp.Value == fubenVO.FuBenUse)
			{
				type = (ActivityTeamType)teamTypeEnumerator.Current.Key;
			}
		}
		if(type == ActivityTeamType.None)
			return;
		
		ListView<ActivityAllVO> voDatas = ActivityShowUIBaseLogic.GetVoData(type);
		if(voDatas != null && voDatas.Count > 0)
		{
			// A closed activity shows the reason returned by IsActivityOpen.
			if (ActivityModuleManager.IsActivityOpen(voDatas[0], out closedReason) == false)
			{
				AldaRix.GameFramework.Logic.Super.HintMainText(closedReason);
				return;
			}
		}
		else
			return;
		
        if (Global.isKuaFuMap(-1, true))
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }
		
		long curTime = Global.GetCorrectLocalTime();
		// Clicks within 2000 units of GetCorrectLocalTime of the last accepted one are ignored
		// silently; the time is stored before the entry count check, so a refused attempt still
		// starts a new interval.
		if(curTime - LastEnterCopyMapCmdTicks < 2000)
			return;
		LastEnterCopyMapCmdTicks = curTime;
		
		int fubenValue = 0;
        FuBenData enterRecord = Global.GetFuBenData(FUBENID);
        if (null != enterRecord)
			fubenValue = enterRecord.EnterNum;
		
		int enterLimit = 0;
		enterLimit += fubenVO.EnterNumber;
			
	    // Entry is refused once EnterNum reaches EnterNumber; for example 2 entries against a
	    // limit of 2 is refused, while with no FuBenData the count is 0.
	    if (fubenValue >= enterLimit)
	    {
	        AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_JINRIJINRUFUBEN5458"));
	        return;
	    }
		// A waiting indicator is shown before the enter request is sent.
		AldaRix.GameFramework.Logic.Super.ShowNetWaiting(string.Empty, false);
		GameInstance.Game.SpriteEnterFuBen(FUBENID,true);
	}
	
	
		protected override void InitFuBenList()
    {
        ListView<FuBenVO> fuBenData = this.GetFubenList();
        ListView<FuBenVO>.Enumerator enumerator = fuBenData.GetEnumerator();

        this.itemList = new ListView < GameObject >  ();
        GameObject item = new GameObject();

		int index = 0;
		int enterIndex = 0;
		int enterFubenID = 0;
		
        while (enumerator.MoveNext())
        {
			// Only entries with DifficultyType 1 get a slot; others neither take a slot nor
			// advance index.
			if (enumerator.Current.DifficultyType != 1) continue;
			
			if(index == 0) 
				enterFubenID = enumerator.Current.ID;
			
			FuBenData enterRecord = Global.GetFuBenData(enumerator.Current.ID);
			if (null != enterRecord)
			{
				enterIndex = index;
				enterFubenID = enumerator.Current.ID;
			}
			
            index++;

            // Each slot is an empty holder named by the dungeon id, with a copy of the m_FubenItem
            // template added under it.
            GameObject circleItem = NGUITools.AddChild(this.m_Circle, item);
            circleItem.name = enumerator.Current.ID.ToString();
			
            this.itemList.Add(circleItem);

            GameObject fubenItem = NGUITools.AddChild(circleItem, this.m_FubenItem);
			
			FuBenItem fbItemObj = fubenItem.GetComponent<FuBenItem>();
			if(fbItemObj != null)
			{
				// index has already been advanced here, so drag widgets are named from
				// 1_DragWidget onward, while enterIndex holds the 0-based slot.
				fbItemObj.m_DragWidget.name = index + "_DragWidget";
				// The item takes the template's UIPanel depth.
				fbItemObj.depth = this.m_FubenItem.GetComponent<UIPanel>().depth;
			}
			
            fubenItem.SetActive(true);
            fubenItem.GetComponent<FuBenItem>().UpdateFubenInfo();
        }

        RotateList component = this.m_RotateList.GetComponent<RotateList>();

        // The centre index is the slot of the last listed dungeon that has FuBenData.
        component.SetItemPosition(this.itemList, enterIndex);
    }
	
	public override void ProcessClickItem(FuBenItem go)
    {
        // Dragging the background is turned off while an item is open.
        DragComponent component = m_DragBackGround.GetComponent<DragComponent>();
        component.enabled = false;

        // Only one item stays open: the previous one is closed before the clicked one becomes
        // curItem.
        if (curItem != null)
        {
            curItem.CloseItem();
        }
        curItem = go;
        go.OpenItem = true;
		
        CloseFuBenItem();
		
		// When the dungeon has an activity record, the window whose type is stored in its MeiJu
		// value is opened.
		ActivityAllVO copyData = ActivityAllVO.GetDataByHuoDongMap(go.FuBenID);
		if(copyData != null)
			TMUITool.UI((E_UIWindows_Type)copyData.MeiJu);
	}
	
	private void ProcessTeamActivityState(bool isGroup)
	{
		// Exactly one of the single-entry button and the team group is shown, and the match state
		// is refreshed only for the team group.
		m_SingleEnter.gameObject.SetActive(!isGroup);
		m_TeamEnterGroup.SetActive(isGroup);
		if(isGroup)
		{
			RefreshMatchState();
		}
	}
}
