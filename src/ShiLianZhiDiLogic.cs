/*
 * Shows a level-banded activity window and sends the player into it. After the prefab loads, it
 * builds the info text from the level band that holds the role's level, picks that band's config
 * row for rewards and text, and stores the band limits the enter button checks. Entry also needs
 * the function not forbidden, isKuaFuMap false, and time left on the first map of the map list.
 * SpriteRunNPCScript, shared with MoNengYaoSaiLogic, builds the script command and sends it after
 * a map transfer or, when no transfer starts, directly.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class ShiLianZhiDiLogic : ActivityShowUIBaseLogic
{
    private const string ActivityLeftTimeLb = "ActivityLeftTimeLb";
    private UILabel m_ActivityLeftTimeLb;


    private int minLevel;//等级限制最小值
    private int maxLevel;//等级限制最大值

    #region 基类方法

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiLianZhiDiLogic;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        LoadStaticInfo();

        base.Open();
        GameInstance.Game.SendRequestShiLianZhiDiTime();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticInfo();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            Close();
            return;
        }

        base.InitializeComponent(bSuccess);

        GetComponent();
    }

    /// <summary>
    /// The checks run in order and stop at the first failure: forbidden function (silently),
    /// isKuaFuMap, no time left on the first map, level above maxLevel, level below minLevel. A
    /// limit of 0 skips its check, as happens when LevelLimit found no band.
    /// </summary>
    protected override void OnBtnEnterClick(GameObject go)
    {

        if (Global.IsForbidFun((int)GongNengIDs.ShiLianZhiDi))
        {
            return;
        }
        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        var mapCodeList = Global.GetGuMuMapList();
        long time = Global.GetMapLimitTime(mapCodeList[0]);
        if (time <= 0)
        {
            Super.HintMainText(Localization.Get("STR_JINRIYIWUJINRU5114"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        int lv = Global.Data.roleData.Level;
        if (maxLevel>0 && lv > maxLevel)
        {
            Super.HintMainText(Localization.Get("STR_CHAOCHUSHILIANZUIDA5333"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (minLevel > 0 && lv < minLevel)
        {
            Super.HintMainText(Localization.Get("STR_DENGJIBUZU5278"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        // Script id 800 makes SpriteRunNPCScript take the map from the config row of the role's
        // level band.
        SpriteRunNPCScript(-1, 800);
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_SHILIANZHIDINEW_PATH;
    }

    public override void Close()
    {
        Reset();
        base.Close();
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        Close();
    }


    private void Reset()
    {
    }

    #endregion


    private void GetComponent()
    {
        m_ActivityLeftTimeLb = GetLabel(ActivityLeftTimeLb);

    }

    /// <summary>
    /// LevelLimit runs here and fills minLevel and maxLevel for the enter checks. The activity row
    /// starts as the first one and switches to the first row whose MinLevel to MaxLevel range,
    /// inclusive, holds the role's level.
    /// </summary>
    private void RefreshStaticInfo()
    {
        var textValueList = new List<string>();
        ConfigSystemParam.GetSystemParamByName("GuMuLevelMapList");
        var yudi = LevelLimit();
        int level = Global.Data.roleData.Level;
        textValueList.Add(string.Format(Localization.Get("STR_JINRUDENGJI5334"), yudi));
        textValueList.Add(Localization.Get("STR_HUODONGSHIJIANQUANTIAN5335"));

        ListView<ActivityAllVO> activityInfoList = GetVoData(ActivityTeamType.ShiLianZhiDi);
        // HuoDongNum comes from the first row, whichever row is chosen below.
        textValueList.Add(Localization.Get("STR_HUODONGRENSHU5336") + activityInfoList[0].HuoDongNum);
        SetInfoData(textValueList);

        ActivityAllVO activityVO = activityInfoList[0];
        foreach (var item in activityInfoList)
        {
            int minLevel = item.MinLevel;
            int maxLevel = item.MaxLevel;
            if (Global.Data.roleData.Level >= minLevel && Global.Data.roleData.Level <= maxLevel)
            {
                activityVO = item; break;
            }
        }
        SetRewardGoods(activityVO.AwardGoods,false);

        m_DescLb.text = activityVO.HuoDongDes;
        m_TitleLb.text = activityVO.ActivityName; //活动标题
        m_NameLb.text = activityVO.HuoDongName; //活动名称

        SetBaseInfo(activityVO, true);
    }

    #region 开启

    /// <summary>
    /// Shows the time left on the first map, formatted by FormatSecs with a colon separator. Does
    /// nothing when the list is null or empty.
    /// </summary>
    public void RefreshTime()
    {
        var mapCodeList = Global.GetGuMuMapList();
        if (mapCodeList != null && mapCodeList.Count > 0)
        {
            long time = Global.GetMapLimitTime(mapCodeList[0]);
            m_ActivityLeftTimeLb.text = "[adbac8]" + Localization.Get("STR_WODESHENGYUSHIJIAN5337") + "[-]" + "[7ae47a]" + UIHelper.FormatSecs(time, ":") + "[-]";
        }
    }

    private void LoadStaticInfo()
    {
    }

    //读取条件限制
    private String LevelLimit()
    {
        // Returns the first band, in dictionary enumeration order, whose key-to-value range holds
        // the role's level. With bands 40-60 and 61-80, level 55 stores 40 and 60 and formats both
        // with Global.SetLevel. With no match it returns empty and leaves minLevel and maxLevel as
        // they were.
        Dictionary<int, int> levelLimitDic = Global.GetGuMuMapLevelLimit();
        Dictionary<int, int>.Enumerator itor = levelLimitDic.GetEnumerator();
        int level = Global.Data.roleData.Level;
        while (itor.MoveNext())
        {

            if (level >= itor.Current.Key && level <= itor.Current.Value)
            {
                minLevel = itor.Current.Key;
                maxLevel = itor.Current.Value;
                return Global.SetLevel(itor.Current.Key) + " - " + Global.SetLevel(itor.Current.Value);
            }
        }
        return string.Empty;
    }  

    #endregion


    /// <summary>
    /// Does nothing unless a game is in play and the network exists. The command is
    /// roleId:npcId:scriptId. Script 800 and script 500 pick the target map from config; any other
    /// id keeps -1.
    /// </summary>
    public static void SpriteRunNPCScript(int npcID, int scriptID)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }

        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }

        string strCmdData = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), npcID, scriptID);


        int mapCode = -1;
        if (800 == scriptID)
        {
            ListView<ActivityAllVO> activityInfoList = GetVoData(ActivityTeamType.ShiLianZhiDi);
            ActivityAllVO activityVO = activityInfoList[0];
            foreach (var item in activityInfoList)
            {
                int minLevel = item.MinLevel;
                int maxLevel = item.MaxLevel;
                if (Global.Data.roleData.Level >= minLevel && Global.Data.roleData.Level <= maxLevel)
                {
                    activityVO = item; break;
                }
            }
            if (activityVO != null)
            {
                mapCode = activityVO.HuoDongMap;
            }
        }
        else if (500 == scriptID)
        {

            ListView<ActivityAllVO> activityInfoList = GetVoData(ActivityTeamType.MoNengYaoSai);
            ActivityAllVO activityVO = activityInfoList[0];
            if (activityVO != null)
            {
                mapCode = activityVO.HuoDongMap;
            }
        }

        // With the bag-full alert on, the send happens only inside the callback passed to
        // CheckBagFullCanEnterActivity.
        if (Global.Data.AutoAlertBackpackIsFull)
        {
            TMUITool.CheckBagFullCanEnterActivity(delegate
            {
                // When StartChuanSong returns true it gets the send as its callback. When it
                // returns false, the command is sent directly instead.
                bool isCrose = ChuanSongMapLogic.StartChuanSong(() =>
                {
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NPCSCRIPT, strCmdData);
                }, mapCode);
                if (!isCrose)
                {
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NPCSCRIPT, strCmdData);
                }
            });
        }
        else
        {
            bool isCrose = ChuanSongMapLogic.StartChuanSong(() =>
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NPCSCRIPT, strCmdData);
            }, mapCode);
            if (!isCrose)
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NPCSCRIPT, strCmdData);
            }
        }
    }
}
