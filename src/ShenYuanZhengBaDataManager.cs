/*
 * Keeps the client-side state of the cross-server territory contest and routes its network
 * traffic. A lazily created singleton holds the last KFLDMapSimpleData. Assigning that data
 * rebuilds a flat list of map items, and the rank, unlock and can-fight checks read the guild's
 * history level or the king info from it. Static Request methods send colon-joined messages
 * starting with the role ID while the game is in play. The matching Respond methods deserialize
 * each reply and pass it to the right UI logic, using a shared error-code mapper that can show a
 * hint for each failure code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;

public class ShenYuanZhengBaDataManager
{
    /// <summary>
    /// Created on first read of Instance; Destroy resets it.
    /// </summary>
    private static ShenYuanZhengBaDataManager _instance;
    private ShenYuanZhengBaDataManager() { }
    public static ShenYuanZhengBaDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShenYuanZhengBaDataManager();
            }
            return _instance;
        }
    }

  
    /// <summary>
    /// Stays null until a summary is assigned. Readers here treat null as having no data: KingInfo
    /// returns null and the history level is 0.
    /// </summary>
    private KFLDMapSimpleData _simpleData;
    /// <summary>
    /// 设置服务器数据时 会自动同步信息到 AllInfor
    /// </summary>
    public KFLDMapSimpleData SimpleData { get { return _simpleData; } set { _simpleData = value; InitAllInfor(); } }



    /// <summary>
    /// Null until SimpleData is first assigned. After that the same list instance is cleared and
    /// refilled on each assignment, so a caller holding a reference sees its contents change.
    /// </summary>
    private List<KFLDMapItem> _allInfor;
    /// <summary>
    /// 本地模拟数据 需要的时候请转换成ClientLingDiInfo 再用
    /// </summary>
    public List<KFLDMapItem> AllInfor { get { return _allInfor; } }
    /// <summary>
    /// Clears or creates the list, then copies the dictionary values in its enumeration order. A
    /// null summary or null MapItemInfos leaves an empty list rather than null.
    /// </summary>
    private void InitAllInfor()
    {
        if (_allInfor != null)
        {
            _allInfor.Clear();
        }
        else
        {
            _allInfor = new List<KFLDMapItem>();
        }
        if (_simpleData != null)
        {
            Dictionary<int, KFLDMapItem> itemDatas = _simpleData.MapItemInfos;
            if (itemDatas != null)
            {
                foreach (var item in itemDatas)
                {
                    _allInfor.Add(item.Value);
                }
            }
        }
    }

    /// <summary>
    /// Null when no summary is stored, which GetCurrentPlayShenYuanZhiWu reads as no guild holding
    /// the abyss.
    /// </summary>
    public KFLDKingInfo KingInfo
    {
        get
        {
            if (_simpleData == null)
            {
                return null;
            }
            return _simpleData.KingInfo;
        }
    }


    /// <summary>
    /// Derives the player's rank from the stored king info and the role's guild post, where a
    /// BHZhiWu of 1 counts as guild leader. With no king, or with a king whose guild differs from
    /// the role's Faction, the result is the normal leader or normal member value. Only a member of
    /// the king's guild gets BA_ZHU (post 1) or GUI_ZU (any other post).
    /// </summary>
    public ShenYuanZhiWu GetCurrentPlayShenYuanZhiWu()
    {
        KFLDKingInfo king = KingInfo;
        if (king == null)
        {
            //当前没有战盟占领神渊    不是盟主就是成员
            if (Global.Data.roleData.BHZhiWu == 1)
            {
                return ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_NORAML_MENG_ZHU;
            }
            else
            {
                return ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_NORAML_CHENG_YUAN;
            }
        }
        else
        {
            // The BangHuiID > 0 test keeps a zero or negative king guild ID from ever matching the
            // role's Faction.
            if (Global.Data.roleData.Faction == king.BangHuiID && king.BangHuiID > 0)
            {
                if (Global.Data.roleData.BHZhiWu == 1)
                {
                    return ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_BA_ZHU;
                }
                else
                {
                    return ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_GUI_ZU;
                }
            }
            else
            {
                if (Global.Data.roleData.BHZhiWu == 1)
                {
                    return ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_NORAML_MENG_ZHU;
                }
                else
                {
                    return ShenYuanZhiWu.SHEN_YUAN_ZHI_WU_NORAML_CHENG_YUAN;
                }
            }
        }
      
    }



   

    /// <summary>
    /// 获取当前玩家 战盟占领灵地的 最高等级
    /// </summary>
    public int GetCurrentPlayTakeLingDiMaxLevel()
    {
        // Returns 0 when no summary has been received.
        if (_simpleData == null) { return 0; }
        return _simpleData.HistoryLDType;
    }
    public string GetCurrentPlayTakeLingDiMaxLevelStr()
    {
        return GetStrLevel(GetCurrentPlayTakeLingDiMaxLevel());
    }

    /// <summary>
    /// 玩家当前可以攻占的灵地  等级
    /// </summary>
    public string GetCurrentPlayCanFightLingDiILevelStr()
    {
        // Uses the same level mapping as isUnlock, except that a history of A or B returns one
        // fixed localized text instead of a list. Example: a history of LEVEL_C gives levels [B,
        // C], shown as the two level names joined by '、'. A value outside the switch gives an
        // empty string.
        int currentMaxLevel = GetCurrentPlayTakeLingDiMaxLevel();
        List<int> levels = new List<int>();
        switch ((LingDiLevel)currentMaxLevel)
        {
            case LingDiLevel.LEVEL_NULL:
                levels.Add((int)LingDiLevel.LEVEL_C);
                break;
            case LingDiLevel.LEVEL_A:
            case LingDiLevel.LEVEL_B:
                return Localization.Get("STR_JIJIYIXIA528");
            case LingDiLevel.LEVEL_C:
                levels.Add((int)LingDiLevel.LEVEL_B);
                levels.Add((int)LingDiLevel.LEVEL_C);
                break;
            default:
                break;
        }

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < levels.Count; i++)
        {
            sb.Append(GetStrLevel(levels[i]));
            if(i != levels.Count -1 ) {
                sb.Append("、");
            }
        }
        string str = sb.ToString(); 
        sb = null;
        return str;
    }

    /// <summary>
    /// 是否根据玩家解锁 等级
    /// </summary>
    /// <param name="MapLevel"></param>
    /// <returns></returns>
    public bool isUnlock(int MapLevel)
    {
          
        // Builds the map levels open to the player's guild from its history level: none opens only
        // C, C opens B and C, and A or B opens all three. Example: history LEVEL_C with MapLevel
        // equal to LEVEL_A returns false. A history value not in the switch leaves the list empty,
        // so every level is locked.
        int currentMaxLevel = GetCurrentPlayTakeLingDiMaxLevel();
        List<int> levels = new List<int>();
        switch ((LingDiLevel)currentMaxLevel)
        {
            case LingDiLevel.LEVEL_NULL:
                levels.Add((int)LingDiLevel.LEVEL_C);
                break;
            case LingDiLevel.LEVEL_A:
            case LingDiLevel.LEVEL_B:
                levels.Add((int)LingDiLevel.LEVEL_A);
                levels.Add((int)LingDiLevel.LEVEL_B);
                levels.Add((int)LingDiLevel.LEVEL_C);
                break;
            case LingDiLevel.LEVEL_C:
                levels.Add((int)LingDiLevel.LEVEL_B);
                levels.Add((int)LingDiLevel.LEVEL_C);
                break;
            default:
                break;
        }
        for (int i = 0; i < levels.Count; i++)
        {
            if(levels[i] == MapLevel)
            {
                return true;
            }
        }
        return false;
    }

 


    /// <summary>
    /// 当前玩家 某个灵地 可以前往
    /// </summary>
    /// <param name="lingDiInfo"></param>
    /// <returns></returns>
    public bool isCanFight(ClientLingDiInfo lingDiInfo)
    {
        // The level check comes first. For an unlocked level with a server item, the result is
        // whether its KFLDState equals 1. For an unlocked level with no server item, the result is
        // true. A locked level returns false.
        if (lingDiInfo == null) { return false; }
        int mapLevel = lingDiInfo.zhengBaVo.MapLevel;
        bool unlock = isUnlock(mapLevel);
        if (unlock)
        {
            KFLDMapItem serverInfo = lingDiInfo.serverInfo;
            if (serverInfo != null)
            {
                int open = serverInfo.KFLDState;
                return open == 1;
            }
        }
        return unlock;
    }
    #region 静态方法



    /// <summary>
    /// Maps A, B and C to their localized names. Any other value, including the 0 from a missing
    /// summary or config row, falls back to the STR_Common_None text.
    /// </summary>
    public static string GetStrLevel(int level)
    {
        if (level == (int)LingDiLevel.LEVEL_A)
        {
            return Localization.Get("STR_JI529");
        }
        else if (level == (int)LingDiLevel.LEVEL_B)
        {
            return Localization.Get("STR_JI530");
        }
        else if (level == (int)LingDiLevel.LEVEL_C)
        {
            return Localization.Get("STR_JI531");
        }
        return Localization.Get("STR_Common_None");
    }

    /// <summary>
    /// 请求获取概览信息
    /// </summary>
    public static bool RequestGetMapInfo()
    {
        // Returns false without sending when the game is not in play; otherwise returns whether
        // SendMessage accepted the command.
        if (!Global.Data.PlayGame) { return false; }
        string str = TMTools.GetStringWithSplitStr(":", new object[] { Global.Data.RoleID});
        bool suc = GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_KFLD_GET_MAP_INFO, str);
        return suc;
    }
    /// <summary>
    /// 响应获取 概览信息
    /// </summary>
    /// <param name="e"></param>
    public static void RespondGetMapInfo(MUSocketConnectEventArgs e)
    {
        // Deserializes the whole payload and drops a failed parse without notice. A parsed summary
        // goes to the main contest UI; this method does not assign SimpleData itself.
        KFLDMapSimpleData mapSimpleData = DataHelperEx.BytesToObject<KFLDMapSimpleData>(e.bytesData, 0, e.bytesData.Length);
        if(mapSimpleData == null)
        {
            return;
        }
        ShenYuanZhengBaMainUILogic.UpdateUIByData(mapSimpleData);

    }


    /// <summary>
    /// 请求 获取灵地详情
    /// </summary>
    public static bool RequestGetLingDiInfo(int LingDiId)
    {
        if (!Global.Data.PlayGame) { return false; }
        // The payload is the role ID and the territory ID joined with ':'.
        string str = TMTools.GetStringWithSplitStr(":", new object[] { Global.Data.RoleID, LingDiId });
        bool suc = GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_KFLD_GET_LINGDI_INFO, str);
        return suc;
    }
    /// <summary>	
    /// 响应 获取灵地详情
    /// </summary>
    public static void RespondGetLingDiInfo(MUSocketConnectEventArgs e)
    {
        KFLDFightInfoRes res = DataHelperEx.BytesToObject<KFLDFightInfoRes>(e.bytesData, 0, e.bytesData.Length);
        if (res == null)
        {
            return;
        }
        // useData records whether the server accepted the detail request. Only a success code
        // opens the fight request UI with the returned fight info.
        bool useData = false;
        if (GetErrorCodeIsSuccess(res.Res, true))
        {
            //成功
            useData = true;
            ShenYuanZhengBaRequestFightUILogic.ShowRequestFightUI(res.FightInfo);
        }
        //如果对应灵地的 前端和服务器端 活动状态不符 则需要重新拿一下数据
        if (useData != ShenYuanZhengBaMainUILogic.CurrentSelectLingDiClientIsCanFight)
        {
            // A mismatch in either direction triggers a new map summary request: the server
            // accepts a territory the client shows as closed, or refuses one it shows as open.
            MUDebug.LogError("==============补救措施 刷新大地图信息================");
            RequestGetMapInfo();
        }
    }

  

    /// <summary>
    ///  请求 进入灵地
    /// </summary>
    /// <param name="LingDiId"></param>
    /// <returns></returns>
    public static bool RequestEnterLingDiInfo(int LingDiId)
    {
        if (!Global.Data.PlayGame) { return false; }
        // Same payload layout as RequestGetLingDiInfo, sent under the enter command.
        string str = TMTools.GetStringWithSplitStr(":", new object[] { Global.Data.RoleID, LingDiId });
        bool suc = GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_KFLD_ENTER_LINGDI, str);
        return suc;
    }
    public static void RespondEnterLingDiInfo(MUSocketConnectEventArgs e)
    {
        // This reply is a plain field list, not a serialized object, and its first field is the
        // result code. A failure code shows its hint through GetErrorCodeIsSuccess. The request UI
        // closes whatever the code is, and an empty field list leaves everything unchanged.
        if (e.fields != null && e.fields.Length > 0)
        {
            int state = Convert.ToInt32(e.fields[0]);

            if(GetErrorCodeIsSuccess(state))
            {
                //进入成功
            }
            ShenYuanZhengBaRequestFightUILogic.CloseRequestFightUI();
        }
    }


    /// <summary>
    /// 请求 获取奖励信息
    /// </summary>
    public static bool RequestGetAwardInfo()
    {
        if (!Global.Data.PlayGame) { return false; }
        string str = TMTools.GetStringWithSplitStr(":", new object[] { Global.Data.RoleID });
        bool suc = GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_KFLD_GET_AWARD_INFO, str);
        return suc;
    }
    /// <summary>	
    /// 响应 获获取奖励信息
    /// </summary>
    public static void RespondGetAwardInfo(MUSocketConnectEventArgs e)
    {
        // The award UI opens only when the result code is a success and the dictionary has at
        // least one entry. A success with no awards shows nothing.
        KFLDAwardData res = DataHelperEx.BytesToObject<KFLDAwardData>(e.bytesData, 0, e.bytesData.Length);
        if (res == null)
        {
            MUDebug.LogError("RespondGetAwardInfo 参数错误");
            return;
        }

        if (GetErrorCodeIsSuccess(res.resultCode, true))
        {
            //成功
            Dictionary<int,int> dict = res.awardDict;
            if (dict != null && dict.Count > 0)
            {
                ShenYuanZhengBaAwardUILogic.ShowAwardUI(dict);
            }
          
          
        }
    }


    #region 副本内信息
    /// <summary>
    /// 响应 活动结算界面
    /// </summary>
    public static void RespondSceneJieSuanInfo(MUSocketConnectEventArgs e)
    {
        // Handles the end-of-match result only while the current scene is the contest scene;
        // elsewhere the payload is ignored. Win == 1 plays the cutscene set by the ShengSlow
        // system parameter, and any other value plays the one set by FuSlow.
        KFLDJieSuanData datas = DataHelperEx.BytesToObject<KFLDJieSuanData>(e.bytesData, 0, e.bytesData.Length);
        if (datas == null)
        {
            MUDebug.LogError("RespondResultInfo 参数错误");
            return;
        }

        if (!Global.IsShenYuanZhengBaScene(Global.GetMapSceneUIClass(-1))) {
            return;
        }
        if (datas.Win == 1)
        {
            AldaRix.GameFramework.Logic.Super.CgCtrl.TriggleCgEvent(ConfigSystemParam.GetSystemParamIntNumByName("ShengSlow"));
        }
        else
        {
            AldaRix.GameFramework.Logic.Super.CgCtrl.TriggleCgEvent(ConfigSystemParam.GetSystemParamIntNumByName("FuSlow"));
        }
   
        //关闭一切界面
        GameUIFrameLogic.GetInstance().CloseOtherUI(AldaRix.UIEngine.E_UIWindow_Level.None);  
        // After every other window is closed, the in-match info panel, the main UI and the mini
        // task box are hidden for the 3-second delay below.
        ShenYuanZhengBaInfoLogic infoLogic = (
          GameUIFrameLogic.GetInstance()
          .GetUIInstanceByType(
          AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_InfoUI)
          ) as ShenYuanZhengBaInfoLogic;
    
        if (infoLogic != null && infoLogic.isOpen())
        {
            infoLogic.bSetVisible = false;
        }

        if(GameUIFrameLogic.GetInstance().m_MainUILogic != null)
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = false;
        }
        if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null)
        {
            GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.bSetVisible = false;
        }
        // After 3 seconds the main UI and task box are shown again, and the result window is
        // opened if it is not already open. The leave action and SetData are applied only once
        // isOpen reports the window open, so the result is not shown if opening did not succeed.
        // The leave action runs the same NPC script as the info panel's leave button.
        UIHelper.DelayInvoke(3.0f, delegate(object s, EventArgs e1)
        {
            if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
            {
                GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = true;
            }
            if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null)
            {
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.bSetVisible = true;
            }

            AldaRix.UIEngine.E_UIWindows_Type type = AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_ResultUI;
            ShenYuanZhengBaResultLogic logic = (
         GameUIFrameLogic.GetInstance().GetUIInstanceByType(type
         )) as ShenYuanZhengBaResultLogic;

            if (logic != null) 
            {
                if (!logic.isOpen()) {
                    TMUITool.UI(type, true, true, true, true, null);
                }
                if (logic.isOpen()) {
                    logic.actLeave = delegate
                    {
                        GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    };
                    logic.SetData(datas);
                }
            }
        });
     

    }
    /// <summary>
    /// c响应 活动信息同步
    /// </summary>
    public static void RespondSceneInfoSync(MUSocketConnectEventArgs e)
    {
        // Passes the scene snapshot to the info panel only while that panel is open. A sync that
        // arrives while the panel is closed is dropped.
        KFLDSceneSimpleInfo datas = DataHelperEx.BytesToObject<KFLDSceneSimpleInfo>(e.bytesData, 0, e.bytesData.Length);
        if (datas == null)
        {
            MUDebug.LogError("RespondSceneInfoSync 参数错误");
            return;
        }

        ShenYuanZhengBaInfoLogic infoLogic = (
         GameUIFrameLogic.GetInstance()
         .GetUIInstanceByType(
         AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_InfoUI)
         ) as ShenYuanZhengBaInfoLogic;

        if (infoLogic != null && infoLogic.isOpen())
        {
            infoLogic.SetSceneInfo(datas);
        }
    }
    /// <summary>
    /// 响应 旗帜的 坐标
    /// </summary>
    public static void RespondSceneQiZhiPos(MUSocketConnectEventArgs e)
    {
        KFLDQiZhiPos datas = DataHelperEx.BytesToObject<KFLDQiZhiPos>(e.bytesData, 0, e.bytesData.Length);
        if (datas == null)
        {
            MUDebug.LogError("RespondSceneQiZhiPos 参数错误");
            return;
        }
        datas.Id = 100;
     
        ShenYuanZhengBaInfoLogic infoLogic = (
        GameUIFrameLogic.GetInstance()
        .GetUIInstanceByType(
        AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_InfoUI)
        ) as ShenYuanZhengBaInfoLogic;
        // The static qizhiPosData is set only while the info panel is open, and that panel's Close
        // clears it. The area navigation map is refreshed on its own whenever it is open.
        if (infoLogic != null && infoLogic.isOpen())
        {
            ShenYuanZhengBaInfoLogic.qizhiPosData = datas;
        }
        AreaNavigationUILogic navigationUILogic = (
            GameUIFrameLogic.GetInstance()
            .GetUIInstanceByType(
            AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_AreaNavigation)
            ) as AreaNavigationUILogic;
        if (navigationUILogic != null && navigationUILogic.isOpen())
        {
            navigationUILogic.RefreshMonstersOnMapByShenYuanZhengBa(datas);
        }
    }
    #endregion

    /// <summary>
    /// Maps a server result code to success or a failure hint. Only KFLD_ERROR_END returns true.
    /// KFLD_ERROR_NONE, every listed error and any unlisted value return false. A hint appears only
    /// for the listed error codes and only when isShowErrorHint is set, and NOTOPEN and NEWBIE
    /// share one message.
    /// </summary>
    private static bool GetErrorCodeIsSuccess(int state ,bool isShowErrorHint = true )
    {
        KFLDErrorCode code = (KFLDErrorCode)state;
        switch (code)
        {
            case KFLDErrorCode.KFLD_ERROR_PARAM:
                //参数错误
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WEICANYUBENZHANMENG539"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_NOTFIGHT:
                //本盟没有参加本次活动
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BUNENGYOUDUIWU538"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_LASTCANTJOIN:
                //上次活动中为未能占领灵地的战盟，本次均无法进入新开启的灵地
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHANGCIHUODONGZHONGWEI537"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_CLOSE:
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGJIESHUHOUJIN536"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_CANTJOINONSERVER:
                //当前处于上次跨服的结算时间。
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGYIJINGJIESHU1787"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_NOTOPEN:
            case KFLDErrorCode.KFLD_ERROR_NEWBIE:
                //还没开启
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GAILINGDIZHENGBAYI534"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_FIGHTING:
                //正在战斗中
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_QINGQIANWANGSHENYUANWEI535"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_NONOTIFICATION:
                //1、功能未开启（方便屏蔽用）
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGWEIKAIQI3139"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_NOTOPEN_LEVEL:
                //2、功能未开启（方便屏蔽用）
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_INZHANMENG:
                //3、你所在战盟无权进入神渊
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_NISUOZAIZHANMENGWU533"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_MAXINGDING:
                //4、人数到达上限
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_RENSHUDADAOSHANGXIAN532"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_UNKNOW:
                if (isShowErrorHint)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHIBAI4751"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                break;
            case KFLDErrorCode.KFLD_ERROR_NONE :
                break;
            case KFLDErrorCode.KFLD_ERROR_END:
                return true;
            default:
                break;
        }
        return false;
    }
    #endregion
    /// <summary>
    /// After this, the next Instance read builds a new manager with no summary and no item list.
    /// </summary>
    public void Destroy()
    {
        _instance = null;
    }
}
/// <summary>
/// 客户端与服务器端 显示数据 相结合
/// </summary>
public class ClientLingDiInfo
{
    /// <summary>
    /// Config row for the territory; isCanFight reads its MapLevel.
    /// </summary>
    public ShenYuanZhengBaVO zhengBaVo;
    /// <summary>
    /// Server item for the same territory. It may be null, and each method below checks for that
    /// before use.
    /// </summary>
    public KFLDMapItem serverInfo;
    public ClientLingDiInfo()
    {

    }

    /// <summary>
    /// 是否被占领
    /// </summary>
    /// <returns></returns>
    public bool IsHaveTeamFight()
    {
        if (serverInfo == null) {
            return false;
        }
        // A territory counts as taken when the winning guild ID is positive. No server item means
        // not taken.
        return serverInfo.WinBangHuiID > 0;
    }
    /// <summary>
    /// 当前玩家是否占领
    /// </summary>
    public bool IsCurrentPlayTeamFight()
    {
        bool haveTeam = IsHaveTeamFight();
        // Calling IsHaveTeamFight first ensures serverInfo is non-null before WinBangHuiID is
        // read.
        return haveTeam && serverInfo.WinBangHuiID == Global.Data.roleData.Faction; ;
    }

    public KFLDState GetKFLDState()
    {
        if(serverInfo == null)
        {
            // A cast of -1 marks that there is no server data, so callers compare against that
            // value rather than a named state.
            return (KFLDState)(-1);
        }
        return (KFLDState)serverInfo.KFLDState;
    }
}
public static class ShenYuanZhengBaDataEx{

    /// <summary>
    /// 返回等级  返回0 没有等级 非三个等级
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static int level(this KFLDMapItem item)
    {
            // Returns 0 for a null item or for an ID with no config row, and otherwise the row's
            // MapLevel. Because this is an extension method, it can be called on a null reference.
            int zhengBaLevel = 0;
            if (item == null) { return zhengBaLevel; }
            ShenYuanZhengBaVO zhengBaVo = ShenYuanZhengBaVO.GetDataByID(item.LingDiID);
            if (zhengBaVo != null)
            {
                zhengBaLevel = zhengBaVo.MapLevel;
            }
        return zhengBaLevel;
    }

    public static string StrLevel(this KFLDMapItem item)
    {
        // Combines the level lookup with GetStrLevel, so missing or unknown items show the
        // fallback text.
        return ShenYuanZhengBaDataManager.GetStrLevel(item.level());
    }
}
