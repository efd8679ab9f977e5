/*
 * Client-side logic for wedding parties, kept entirely in static members. The SEND_ methods send a
 * request only while Global.Data.PlayGame is true. The matching RETURN_ handlers check how many
 * reply fields arrived, parse them, store results in the static fields and refresh whichever
 * wedding window is open. Push handlers for statue names and for the open/close state update an
 * NPC name and switch scene objects on or off. The time helpers join today's server date with
 * time-of-day strings from WeddingReceptionVO rows to get second counts, which are then compared
 * with the current server time. The protobuf contract MarryPartyDataToClient is the body of the
 * party-query reply.
 */
using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine.Data;
using UnityEngine;
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.Drawing;
using ProtoBuf;
using AldaRix.Common;

/// <summary>
/// 婚宴相关
/// </summary>
public class WeddingPartyManager
{
    /// <summary>
    /// Prefab paths under the wedding-party UI folder, exposed as public constants so other code
    /// can refer to them.
    /// </summary>
    public const string WeddingPartyListItem_Path = "MU2Prefabs/NewUI/WeddingPartyUI/WeddingPartyListItem";
    public const string WeddingPartyUIHaoHuaRewardItem_Path = "MU2Prefabs/NewUI/WeddingPartyUI/WeddingPartyUIHaoHuaRewardItem";
    public const string WeddingPartyUITabItem_Path = "MU2Prefabs/NewUI/WeddingPartyUI/WeddingPartyUITabItem";

    /// <summary>
    /// Read and written only through TakePartWeddingPartyType; this class stores the value and has
    /// no logic that depends on it.
    /// </summary>
    static private WeddingPartyType m_takePartWeddingPartyType;//参与的婚宴类型
    /// <summary>
    /// Cache for the HunYanUseMaxNumEachField parameter; 0 means not loaded yet, and
    /// GetEveryOneEveryCanJoinMaxNum fills it.
    /// </summary>
    static private int m_everyOneEveryJoinMaxNum;
    /// <summary>
    /// Cache for the HunYanUseMaxNum parameter; 0 means not loaded yet, and
    /// GetEveryOneEveryDayCanJoinMaxNum fills it.
    /// </summary>
    static private int m_everyOneEveryDayJoinMaxNum;
    /// <summary>
    /// Written by the can-create-luxury and create handlers through YuDingManRoleId.
    /// </summary>
    static private int m_yuDingManRoleId;//预订男性角色ID
    /// <summary>
    /// After a successful create, this holds the same ID as m_yuDingManRoleId, because the create
    /// handler writes fields[1] to both.
    /// </summary>
    static private int m_yuDingWoManRoleId;//预订女性角色ID
    /// <summary>
    /// Cached statue NPC ID; 0 means the HunYanStatueEndShow parameter has not been read yet.
    /// </summary>
    static private int DiaoXiangNpcId = 0;
    /// <summary>
    /// Set with DiaoXiangWoManName by the statue-name push; GetDiaoXiangName joins the two only
    /// when both are non-empty.
    /// </summary>
    static public string DiaoXiangManName = string.Empty;
    static public string DiaoXiangWoManName = string.Empty;
    /// <summary>
    /// Party type from the open/close push; UpdateSceneWeddingPartyBuildingDisplayState uses it to
    /// look up the WeddingReceptionVO row and pick which buildings to show.
    /// </summary>
    static public int mOpenOrCloseType = 0;
    /// <summary>
    /// True when the second open/close field is 1; the scene buildings are shown only while this is
    /// true and mOpenOrCloseType is greater than 0.
    /// </summary>
    static public bool mIsOpen = false;
    
    /// <summary>
    /// 检测婚宴人数
    /// </summary>
    static public void SEND_CMD_SPR_MARRY_PARTY_QUERY()
    {
        // Requests are dropped silently when not in game, so no reply, and therefore no list
        // refresh, follows.
        if (!Global.Data.PlayGame)
            return;

        // The only payload is the player's own role ID as a decimal string.
        string strCmdExtend = Global.Data.roleData.RoleID.ToString();

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_QUERY, strCmdExtend);
    }
    /// <summary>
    /// 检测婚宴人数
    /// </summary>
    /// <param name="e"></param>
    static public void RETURN_CMD_SPR_MARRY_PARTY_QUERY(MUSocketConnectEventArgs e)
    {
        // The whole byte buffer is deserialized with protobuf into MarryPartyDataToClient; if the
        // list window is closed, the parsed data is simply discarded.
        MarryPartyDataToClient data = DataHelperEx.BytesToObject<MarryPartyDataToClient>(e.bytesData, 0, e.bytesData.Length);

        WeddingPartyListUILogic weddingPartyListUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WeddingPartyList) as WeddingPartyListUILogic;
        if (weddingPartyListUILogic != null && weddingPartyListUILogic.isOpen())
        {
            weddingPartyListUILogic.ReturnServerInfo(data);
        }
    }

    /// <summary>
    /// 参加婚宴
    /// </summary>
    static public void SEND_CMD_SPR_MARRY_PARTY_JOIN(int roleId)
    {
        if (!Global.Data.PlayGame)
            return;

        // The waiting indicator shown here is hidden in RETURN_CMD_SPR_MARRY_PARTY_JOIN, which
        // calls HideNetWaiting only after its field-count check has passed.
        AldaRix.GameFramework.Logic.Super.ShowNetWaiting(null, false);

        // The payload joins the player's role ID and the target roleId with ':'; for example, 1001
        // and 2002 give "1001:2002".
        string strCmdExtend = TMTools.GetStringWithSplitStr(":", new object[]
    { Global.Data.roleData.RoleID, roleId });

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_JOIN, strCmdExtend);
    }
    /// <summary>
    /// 参加婚宴
    /// </summary>
    /// <param name="e"></param>
    static public void RETURN_CMD_SPR_MARRY_PARTY_JOIN(MUSocketConnectEventArgs e)
    {
        // At least two fields are needed; the Length == 0 test is already covered by Length < 2.
        if (e == null || e.fields == null || e.fields.Length == 0 || e.fields.Length < 2)
        {
            MUDebug.LogError<string>(new string[] { "服务器数据错误_CMD_SPR_MARRY_PARTY_JOIN" });
            return;
        }

        AldaRix.GameFramework.Logic.Super.HideNetWaiting();

        // fields[0] is the result code, and 1 means success. int.Parse throws if the field is not
        // numeric.
        int iErrorCode = int.Parse(e.fields[0]);

        if (iErrorCode == 1)
        {
            WeddingPartyEnterUILogic partyEnterUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WeddingPartyEnter) as WeddingPartyEnterUILogic;
            if (partyEnterUILogic != null && partyEnterUILogic.isOpen())
            {
                int todayJoinCount = 0;
                int weddingPartyJoinCount = 0;
                // The two counts are optional and stay 0 when the reply has only two or three
                // fields.
                if (e.fields.Length >= 4)
                {
                    todayJoinCount = int.Parse(e.fields[2]);
                    weddingPartyJoinCount = int.Parse(e.fields[3]);
                }
                // Only the enter window is refreshed; if it is closed, a successful join changes
                // nothing on the client.
                partyEnterUILogic.RefreshUI(todayJoinCount, weddingPartyJoinCount);
            }
        }
        else
        {
            CheckIsHaveErrorCode(iErrorCode);
        }
    }

    /// <summary>
    /// 查询能否创建豪华婚宴
    /// </summary>
    static public void SEND_CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY(int type = -1)
    {
        // The default type of -1 is sent as the text "-1".
        if (!Global.Data.PlayGame)
            return;

        string strCmdExtend = type.ToString();
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY, strCmdExtend);
    }

    /// <summary>
    /// Handles the reply to the can-create-luxury query: stores the booked role IDs, then refreshes
    /// the wedding window or, failing that, the YuanFen window.
    /// </summary>
    static public void RETURN_CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY(MUSocketConnectEventArgs e)
    {
        // Three fields are needed because fields[1] and fields[2] are read; fields[0] is not
        // checked as a result code here.
        if (e == null || e.fields == null || e.fields.Length == 0 || e.fields.Length < 3)
        {
            MUDebug.LogError<string>(new string[] { "服务器数据错误_CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY" });
            return;
        }

        // The IDs are stored before any window check, so they are updated even when no window is
        // open.
        YuDingManRoleId = int.Parse(e.fields[1]);
        YuDingWoManRoleId = int.Parse(e.fields[2]);

        // The wedding window takes priority and is refreshed with false; the YuanFen button state
        // is rechecked only when the wedding window is not open.
        WeddingPartyUILogic weddingPartyUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WeddingParty) as WeddingPartyUILogic;
        if (weddingPartyUILogic != null && weddingPartyUILogic.isOpen())
        {
            weddingPartyUILogic.RefreshRightBottomArenaInfo(false);
        }
        else
        {
            YuanFenUILogic yuanFenUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YuanFenUI) as YuanFenUILogic;
            if (yuanFenUILogic != null && yuanFenUILogic.isOpen())
            {
                yuanFenUILogic.CheckIsDisplayJuBanWeddingPartyBtnState();
            }
        }
    }

    /// <summary>
    /// 预定婚宴
    /// </summary>
    static public void SEND_CMD_SPR_MARRY_PARTY_CREATE(int type)
    {
        if (!Global.Data.PlayGame)
            return;

        string strCmdExtend = type.ToString();
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_CREATE, strCmdExtend);
    }
    /// <summary>
    /// Handles the reply to SEND_CMD_SPR_MARRY_PARTY_CREATE: on code 1 it records the booking and
    /// refreshes the wedding window with true; otherwise it shows the error hint.
    /// </summary>
    static public void RETURN_CMD_SPR_MARRY_PARTY_CREATE(MUSocketConnectEventArgs e)
    {
        if (e == null || e.fields == null || e.fields.Length == 0 || e.fields.Length < 2)
        {
            MUDebug.LogError<string>(new string[] { "服务器数据错误_CMD_SPR_MARRY_PARTY_CREATE" });
            return;
        }

        int iErrorCode = int.Parse(e.fields[0]);
        if (iErrorCode == 1)
        {
            int manRoleId = int.Parse(e.fields[1]);
            // Both the groom and bride IDs get the single role ID from fields[1], so after this
            // they are equal.
            YuDingManRoleId = manRoleId;
            YuDingWoManRoleId = manRoleId;

            WeddingPartyUILogic weddingPartyUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WeddingParty) as WeddingPartyUILogic;
            if (weddingPartyUILogic != null && weddingPartyUILogic.isOpen())
            {
                // This passes true, where the can-create handler passes false for the same
                // refresh.
                weddingPartyUILogic.RefreshRightBottomArenaInfo(true);
            }
        }
        else
        {
            // Error codes without a case in CheckIsHaveErrorCode show no hint.
            CheckIsHaveErrorCode(iErrorCode);
        }
    }

    /// <summary>
    /// 刷新婚宴剩余可参加次数
    /// </summary>
    static public void SEND_CMD_SPR_MARRY_PARTY_PLAYER_JOINNUM()
    {
        // The request has an empty payload; the server works out the count for the sender.
        if (!Global.Data.PlayGame)
            return;

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_PARTY_PLAYER_JOINNUM, string.Empty);
    }
    /// <summary>
    /// 刷新婚宴剩余可参加次数
    /// </summary>
    /// <param name="e"></param>
    static public void RETURN_CMD_SPR_MARRY_PARTY_PLAYER_JOINNUM(MUSocketConnectEventArgs e)
    {
        // Only one field is needed here, unlike the other handlers.
        if (e == null || e.fields == null || e.fields.Length == 0)
        {
            MUDebug.LogError<string>(new string[] { "服务器数据错误_CMD_SPR_MARRY_PARTY_PLAYER_JOINNUM" });
            return;
        }

        // fields[0] is not treated as an error code; its value goes straight to
        // RefreshTakePartWeddingPartyRemainNum.
        int iErrorCode = int.Parse(e.fields[0]);

        WeddingPartyUILogic weddingPartyUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WeddingParty) as WeddingPartyUILogic;
        if (weddingPartyUILogic != null && weddingPartyUILogic.isOpen())
        {
            weddingPartyUILogic.RefreshTakePartWeddingPartyRemainNum(iErrorCode);
        }
    }
    /// <summary>
    /// 返回雕像文字
    /// </summary>
    /// <param name="e"></param>
    static public void RETURN_CMD_SPR_MARYY_PARTY_LUXURYPARTY_STATUENAME(MUSocketConnectEventArgs e)
    {
        // Four fields are needed: two numeric fields come before the two names, and int.Parse
        // throws if either is not numeric.
        if (e == null || e.fields == null || e.fields.Length == 0 || e.fields.Length < 4)
        {
            MUDebug.LogError<string>(new string[] { "服务器数据错误_CMD_SPR_MARYY_PARTY_LUXURYPARTY_STATUENAME" });
            return;
        }

        int isDisplay = int.Parse(e.fields[0]);
        int haoHuaType = int.Parse(e.fields[1]);
        // The names stay in the static fields so GetDiaoXiangName can rebuild the label later.
        DiaoXiangManName = e.fields[2];
        DiaoXiangWoManName = e.fields[3];

        // GetDiaoXiangNpcId may read config on first use. If either name is empty, the NPC name is
        // set to an empty string.
        NPCInfoManager.Instance.SetNpcName(GetDiaoXiangNpcId(), GetDiaoXiangName());
    }

    /// <summary>
    /// 返回豪华婚宴开启或关闭信息
    /// </summary>
    /// <param name="e"></param>
    static public void RETURN_CMD_SPR_MARYY_PARTY_OPEN_AND_CLOSE(MUSocketConnectEventArgs e)
    {
        if (e == null || e.fields == null || e.fields.Length == 0 || e.fields.Length < 2)
        {
            MUDebug.LogError<string>(new string[] { "服务器数据错误_CMD_SPR_MARYY_PARTY_OPEN_AND_CLOSE" });
            return;
        }

        // fields[0] is the party type and fields[1] equal to 1 means open; any other value means
        // closed.
        mOpenOrCloseType = int.Parse(e.fields[0]);
        mIsOpen = int.Parse(e.fields[1]) == 1;
        // The scene is updated right away so the buildings match the new state.
        UpdateSceneWeddingPartyBuildingDisplayState();
    }

    static public string GetDiaoXiangName()
    {
        // Both names are required; one empty name gives an empty label, not a half label.
        if (string.IsNullOrEmpty(DiaoXiangManName) || string.IsNullOrEmpty(DiaoXiangWoManName))
        {
            return string.Empty;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append(DiaoXiangManName);
        // A localized joining string goes between the two names, giving "man + joiner + woman".
        sb.Append(Localization.Get("STR_HE468"));
        sb.Append(DiaoXiangWoManName);

        return sb.ToString();
    }

    /// <summary>
    /// Returns the tab caption for a raw type number; numbers outside the three enum cases give an
    /// empty string.
    /// </summary>
    static public string GetWeddingTypeName(int type)
    {
        string guideNameTemp = string.Empty;
        switch ((WeddingPartyType)type)
        {
            case WeddingPartyType.NORMAL:
                guideNameTemp = Localization.Get("STR_WeddingParty_PuTongWeddingPartyTabName");
                break;
            case WeddingPartyType.RICH:
                guideNameTemp = Localization.Get("STR_WeddingParty_FengShengWeddingPartyTabName");
                break;
            case WeddingPartyType.LUXURY:
                guideNameTemp = Localization.Get("STR_WeddingParty_HaoHuaWeddingPartyTabName");
                break;
        }
        return guideNameTemp;
    }

    /// <summary>
    /// 获取参与婚宴的类型
    /// </summary>
    static public WeddingPartyType TakePartWeddingPartyType
    {
        get { return m_takePartWeddingPartyType; }
        set { m_takePartWeddingPartyType = value; }
    }

    /// <summary>
    /// 获取每个人每天可以访问婚礼的次数
    /// </summary>
    static public int GetEveryOneEveryDayCanJoinMaxNum
    {
        get 
        {
            // The literal 00 is just 0. If the configured value is itself 0, the parameter is
            // looked up again on every access.
            if (m_everyOneEveryDayJoinMaxNum == 00)
            {
                m_everyOneEveryDayJoinMaxNum = ConfigSystemParam.GetSystemParamIntNumByName("HunYanUseMaxNum");
            }

            return m_everyOneEveryDayJoinMaxNum; 
        }
    }

    /// <summary>
    /// 获取每种类型婚宴每个人可以访问的最大数量
    /// </summary>
    static public int GetEveryOneEveryCanJoinMaxNum
    {
        get 
        {
            // Lazy load with the same rule: a configured 0 is never cached and is re-read each
            // time.
            if (m_everyOneEveryJoinMaxNum == 0)
            {
                m_everyOneEveryJoinMaxNum = ConfigSystemParam.GetSystemParamIntNumByName("HunYanUseMaxNumEachField");
            }
            return m_everyOneEveryJoinMaxNum; 
        }
    }

    /// <summary>
    /// 豪华婚宴男性角色RoleId
    /// </summary>
    static public int YuDingManRoleId
    {
        get { return m_yuDingManRoleId; }
        set { m_yuDingManRoleId = value; }
    }

    /// <summary>
    /// 豪华婚宴女性角色RoleId
    /// </summary>
    static public int YuDingWoManRoleId
    {
        get { return m_yuDingWoManRoleId; }
        set { m_yuDingWoManRoleId = value; }
    }   

    /// <summary>
    /// The first three checks run against the HunYanStartDay field of the marriage data. No
    /// marriage data returns true, and no booking (0 or less) returns false. A booking dated on a
    /// day other than today returns true. A booking for today returns whether that party's end time
    /// has passed.
    /// </summary>
    static public bool isJuBanWeddingParty()
    {
        if (MarrySystemUIManager.mMarriageData == null)
        {
            return true;
        }
        if (MarrySystemUIManager.mMarriageData.HunYanStartDay <= 0)
        {
            return false;
        }
        System.DateTime correctDateTime = Global.GetCorrectDateTime();
        int offsetDay = Global.GetOffsetDay(correctDateTime);
        // HunYanStartDay packs the day and the type as day * 10 + type; for example, 12343 gives
        // day 1234 here and type 3 in GetJuXingWeddingPartyType.
        int reqDay = MarrySystemUIManager.mMarriageData.HunYanStartDay / 10;
        // The booking is compared with Global.GetOffsetDay of the corrected server time; any
        // mismatch returns true without checking party times.
        if (reqDay != offsetDay)
        {
            //预占的日期过了
            return true;
        }

        int type = GetJuXingWeddingPartyType();
        bool ret = GetWeddingPartyIsOver((WeddingPartyType)type);

        return ret;
    }

    static public bool isYuDingWeddingParty()
    {
        // mMarriageData must be non-null here; a positive HunYanStartDay means a party is booked.
        return MarrySystemUIManager.mMarriageData.HunYanStartDay > 0;
    }

    /// <summary>
    /// 获取举行婚宴类型
    /// </summary>
    /// <returns></returns>
    static public int GetJuXingWeddingPartyType()
    {
        // The last decimal digit of HunYanStartDay is the party type; for example, 12342 gives 2.
        int type = MarrySystemUIManager.mMarriageData.HunYanStartDay % 10;
        return type;
    }

    /// <summary>
    /// 获取当前等级婚宴经验奖励
    /// </summary>
    static public int GetCurLevelWeddingPartyExpReward(int type)
    {
        int expNum = 0;

        // The player's level is matched against each row's inclusive [minlvl, maxlvl] range.
        int curLevel = Global.Data.roleData.Level;
        WeddingExperienceVO tempWeddingExperienceVO;
        DictionaryView<int, WeddingExperienceVO>.Enumerator enumerator = WeddingExperienceVO.GetEnumrator();
        // The first row whose type and level range both match wins, so overlapping rows give the
        // one met first. If none matches, the result is 0.
        while (enumerator.MoveNext())
        {
            tempWeddingExperienceVO = enumerator.Current.Value;
            // For example, level 50 matches a row of the same type with minlvl 40 and maxlvl 60,
            // and that row's exp is returned.
            if (tempWeddingExperienceVO.type == type && curLevel >= tempWeddingExperienceVO.minlvl && curLevel <= tempWeddingExperienceVO.maxlvl)
            {
                expNum = tempWeddingExperienceVO.exp;
                break;
            }
        }
        // The enumerator is disposed after the loop, whether it ended by break or ran out.
        enumerator.Dispose();

        return expNum;
    }

    static public long GetWeddingPartyStartTime(WeddingPartyType type)
    {
        // The type must exist in the WeddingReceptionVO table, because vo is used without a null
        // check.
        WeddingReceptionVO vo = GetWeddingPartyVO((int)type);
        System.String time = vo.OtherStartTime;
        StringBuilder sb = new StringBuilder();
        System.DateTime serverDateTime = Global.GetCorrectDateTime();
        // ToShortDateString and DateTime.Parse both use the current culture, so the date and the
        // time string are built and read in the same format.
        String realStartData = serverDateTime.ToShortDateString();
        sb.Append(realStartData);
        sb.Append(" ");
        sb.Append(time);
        // For example, OtherStartTime "20:00:00" gives today's date at 20:00 local, taken from the
        // server-corrected clock.
        System.DateTime st = System.DateTime.Parse(sb.ToString());
        sb.Length = 0;
        // DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole seconds
        // since year 1; the other time helpers use the same scale.
        long startTime = st.Ticks / 10000000L;
        return startTime;
    }

    /// <summary>
    /// Gives today's party end moment in seconds, built from OtherEndTime the same way as the start
    /// time.
    /// </summary>
    static public long GetWeddingPartyEndTime(WeddingPartyType type)
    {
        WeddingReceptionVO vo = GetWeddingPartyVO((int)type);
        System.String time = vo.OtherEndTime;
        StringBuilder sb = new StringBuilder();
        System.DateTime serverDateTime = Global.GetCorrectDateTime();
        String realStartData = serverDateTime.ToShortDateString();
        sb.Append(realStartData);
        sb.Append(" ");
        sb.Append(time);
        System.DateTime et = System.DateTime.Parse(sb.ToString());
        sb.Length = 0;
        long endTime = et.Ticks / 10000000L;
        return endTime;
    }

    /// <summary>
    /// Overload that takes the row directly and skips the table lookup; vo must be non-null.
    /// </summary>
    static public long GetWeddingPartyEndTime(WeddingReceptionVO vo)
    {  
        System.String time = vo.OtherEndTime;
        StringBuilder sb = new StringBuilder();
        System.DateTime serverDateTime = Global.GetCorrectDateTime();
        String realStartData = serverDateTime.ToShortDateString();
        sb.Append(realStartData);
        sb.Append(" ");
        sb.Append(time);
        System.DateTime et = System.DateTime.Parse(sb.ToString());
        sb.Length = 0;
        long endTime = et.Ticks / 10000000L;
        return endTime;
    }

    /// <summary>
    /// Gives the start of the registration (booking) window, built from RegistrationStartTime on
    /// today's date.
    /// </summary>
    static public long GetWeddingPartyBaoMingStartTime(WeddingPartyType type)
    {
        WeddingReceptionVO vo = GetWeddingPartyVO((int)type);
        System.String time = vo.RegistrationStartTime;
        StringBuilder sb = new StringBuilder();
        System.DateTime serverDateTime = Global.GetCorrectDateTime();
        String realStartData = serverDateTime.ToShortDateString();
        sb.Append(realStartData);
        sb.Append(" ");
        sb.Append(time);
        System.DateTime st = System.DateTime.Parse(sb.ToString());
        sb.Length = 0;
        long startTime = st.Ticks / 10000000L;
        return startTime;
    }

    /// <summary>
    /// Gives the end of the registration window, built from RegistrationEndTime on today's date.
    /// </summary>
    static public long GetWeddingPartyBaoMingEndTime(WeddingPartyType type)
    {
        WeddingReceptionVO vo = GetWeddingPartyVO((int)type);
        System.String time = vo.RegistrationEndTime;
        StringBuilder sb = new StringBuilder();
        System.DateTime serverDateTime = Global.GetCorrectDateTime();
        String realStartData = serverDateTime.ToShortDateString();
        sb.Append(realStartData);
        sb.Append(" ");
        sb.Append(time);
        System.DateTime et = System.DateTime.Parse(sb.ToString());
        sb.Length = 0;
        long endTime = et.Ticks / 10000000L;
        return endTime;
    }

    static public bool GetWeddingPartyIsStart(WeddingPartyType type)
    {
        long timeStart = GetWeddingPartyStartTime(type);
        // The corrected local time is divided by 1000 and compared with the seconds value of the
        // configured start.
        long curTime = (Global.GetCorrectLocalTime()) / 1000L;
        return curTime >= timeStart;
    }

    static public bool GetWeddingPartyIsOver(WeddingPartyType type)
    {
        long timeEnd = GetWeddingPartyEndTime(type);
        long curTime = (Global.GetCorrectLocalTime()) / 1000L;
        // The test is inclusive, so the party counts as over at exactly the end second.
        return curTime >= timeEnd;
    }

    static public int GetWeddingPartyRemainTime(WeddingPartyType type)
    {
        long timeStart = GetWeddingPartyStartTime(type);
        long timeEnd = GetWeddingPartyEndTime(type);
        long curTime = (Global.GetCorrectLocalTime()) / 1000L;
        // Before the start, this gives seconds until the start; otherwise it gives seconds until
        // the end, which is negative once the end has passed. For example, with start 1000, end
        // 4600 and now 500 it gives 500; with now 2000 it gives 2600.
        int remainTime = curTime < timeStart ? (int)(timeStart - curTime) : (int)(timeEnd - curTime);
        return remainTime;
    }

    static public bool IsCanYuDingTime(int type)
    {
        bool isCanYuDing = false;
        long yuDingTimeStart = GetWeddingPartyBaoMingStartTime((WeddingPartyType)type);
        long yuDingTimeEnd = GetWeddingPartyBaoMingEndTime((WeddingPartyType)type);
        long curTime = (Global.GetCorrectLocalTime()) / 1000L;
        // The booking window is half-open, [start, end), so booking is refused at exactly the end
        // second.
        isCanYuDing = curTime >= yuDingTimeStart && curTime < yuDingTimeEnd;
        return isCanYuDing;
    }

    static public string GetWeddingPartyName(WeddingPartyType weddingPartyType)
    {
        string strWeddingPartyName = string.Empty;
        switch (weddingPartyType)
        {
            case WeddingPartyType.NORMAL:
                strWeddingPartyName = Localization.Get("STR_WeddingParty_PuTongWeddingPartyName");
                break;
            case WeddingPartyType.RICH:
                strWeddingPartyName = Localization.Get("STR_WeddingParty_FengShengWeddingPartyName");
                break;
            case WeddingPartyType.LUXURY:
                strWeddingPartyName = Localization.Get("STR_WeddingParty_HaoHuaWeddingPartyName");
                break;
        }
        return strWeddingPartyName;
    }

    /// <summary>
    /// Scans the table in order and returns the first row whose ID equals type, or null if none
    /// matches.
    /// </summary>
    static public WeddingReceptionVO GetWeddingPartyVO(int type)
    {
        WeddingReceptionVO vo = null;
        DictionaryView<int, WeddingReceptionVO>.Enumerator enumerator = WeddingReceptionVO.GetEnumrator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, WeddingReceptionVO> kvp = enumerator.Current;
            if (kvp.Value.ID == type)
            {
                vo = enumerator.Current.Value;
                break;
            }
        }
        enumerator.Dispose();
        return vo;
    }

    /// <summary>
    /// Same scan as GetWeddingPartyVO, matching on ActivityID instead; returns null when nothing
    /// matches.
    /// </summary>
    static public WeddingReceptionVO GetWeddingPartyVO_ActivityAllID(int activityAllId)
    {
        WeddingReceptionVO vo = null;
        DictionaryView<int, WeddingReceptionVO>.Enumerator enumerator = WeddingReceptionVO.GetEnumrator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, WeddingReceptionVO> kvp = enumerator.Current;
            if (kvp.Value.ActivityID == activityAllId)
            {
                vo = enumerator.Current.Value;
                break;
            }
        }
        enumerator.Dispose();
        return vo;
    }

    /// <summary>
    /// Same scan, matching on NPCID; the first match wins and no match gives null.
    /// </summary>
    static public WeddingReceptionVO GetWeddingReceptionVO_NpcId(int npcId)
    {
        WeddingReceptionVO vo = null;
        DictionaryView<int, WeddingReceptionVO>.Enumerator enumerator = WeddingReceptionVO.GetEnumrator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, WeddingReceptionVO> kvp = enumerator.Current;
            if (kvp.Value.NPCID == npcId)
            {
                vo = enumerator.Current.Value;
                break;
            }
        }
        enumerator.Dispose();
        return vo;
    }

    static public int GetDiaoXiangNpcId()
    {
        if (DiaoXiangNpcId == 0)
        {
            // The parameter is split on commas and its second item is parsed as the NPC ID. Fewer
            // than two items throws, and a parsed 0 is read again on every call.
            string param = ConfigSystemParam.GetSystemParamByName("HunYanStatueEndShow", true);
            string[] split = param.Split(new Char[] { ',' });
            DiaoXiangNpcId = int.Parse(split[1]);
        }

        return DiaoXiangNpcId;
    }


    static public void AutoFindingNpcPoint(WeddingPartyType type)
    {
        WeddingReceptionVO vo = null;
        // Only LUXURY uses its own row; every other type, including NORMAL, paths to the RICH
        // row's NPC.
        if (type == WeddingPartyType.LUXURY)
        {
            vo = GetWeddingPartyVO((int)WeddingPartyType.LUXURY);
        }
        else
        {
            vo = GetWeddingPartyVO((int)WeddingPartyType.RICH);
        }

        // The vo used here must exist in the table for the chosen type, because its coordinates
        // are read directly.
        Point npcLocation = new Point(vo.XCoordinate, vo.YCoordinate);

        // A coordinate of -1 on either axis means no position is set, so an error hint is shown
        // instead of pathing.
        if (npcLocation.X == -1 || npcLocation.Y == -1)
        {
            GGameInfocs.AddGameInfoMessage(
                  GameInfoTypeIndexes.Error
                  , ShowGameInfoTypes.ErrAndBox
                  , Server.Tools.StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884"))
                  , 0
                  , -1
                  , -1
                  , 0
                  , 10000);
        }
        else
        {
            // Auto-pathing goes to the row's MapID and coordinates with no extra action on
            // arrival.
            Global.Data.GameScene.AutoFindRoad(
              vo.MapID, npcLocation, 0, ExtActionTypes.EXTACTION_NONE, -1, true);
        }
    }

    /// <summary>
    /// 更新场景中婚宴建筑显示状态
    /// </summary>
    static public void UpdateSceneWeddingPartyBuildingDisplayState()
    {
        // Everything is searched under the root object named "scene"; without it, or without role
        // data, the method does nothing.
        GameObject navObj = GameObject.Find("scene");
        if (navObj == null)
        {
            return;
        }

        if (Global.Data.roleData == null)
            return;

        // The scene object names come from config, with built-in names used when a parameter is
        // empty.
        string weddingSceneName = ConfigSystemParam.GetSystemParamByName("WeddingSceneName", true);

        if (string.IsNullOrEmpty(weddingSceneName))
        {
            weddingSceneName = "jiehun";
        }

        GameObject weddingSceneObj = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(navObj, weddingSceneName);

        if (weddingSceneObj == null)
            return;

        // The root wedding object is hidden first, so every early return after this point leaves
        // it hidden.
        weddingSceneObj.SetActive(false);

        if (mIsOpen && mOpenOrCloseType > 0)
        {
            //修改主场景中建筑显示

            //根据类型 判断 普通婚宴 显示那些婚宴物体 豪华婚宴显示那些婚宴物体

            WeddingReceptionVO weddingReceptionVO = GetWeddingPartyVO(mOpenOrCloseType);
            // The party type pushed by the server must match a WeddingReceptionVO row; otherwise
            // the buildings stay hidden.
            if (weddingReceptionVO == null)
                return;
            
            int mapId = Global.Data.roleData.MapCode;
            // The buildings are shown only when the player is on the map configured for that
            // party.
            if(weddingReceptionVO.MapID != mapId)
            {
                return;
            }

            weddingSceneObj.SetActive(true);

            string weddingSceneName_DiJi = ConfigSystemParam.GetSystemParamByName("WeddingSceneName_Normal", true);
            string weddingSceneName_GaoJi = ConfigSystemParam.GetSystemParamByName("WeddingSceneName_HaoHua", true);
            if (string.IsNullOrEmpty(weddingSceneName_DiJi))
            {
                weddingSceneName_DiJi = "jiehun_diji";
            }
            if (string.IsNullOrEmpty(weddingSceneName_GaoJi))
            {
                weddingSceneName_GaoJi = "jiehun_gaoji";
            }           

            GameObject wsObjDiJi = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(navObj, weddingSceneName_DiJi);
            GameObject wsObjGaoJi = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(navObj, weddingSceneName_GaoJi);

            // Both sub-objects are switched off first so the branch below leaves only the right
            // set active.
            if (wsObjDiJi != null)
            {
                wsObjDiJi.SetActive(false);
            }
            if (wsObjGaoJi != null)
            {
                wsObjGaoJi.SetActive(false);
            }

            // NORMAL and RICH show only the basic set; any other type shows both the basic and the
            // advanced sets.
            if (mOpenOrCloseType == (int)WeddingPartyType.NORMAL || mOpenOrCloseType == (int)WeddingPartyType.RICH)
            {
                if (wsObjDiJi != null)
                {
                    wsObjDiJi.SetActive(true);
                }                
            }            
            else
            {
                if (wsObjDiJi != null)
                {
                    wsObjDiJi.SetActive(true);
                }
                if (wsObjGaoJi != null)
                {
                    wsObjGaoJi.SetActive(true);
                }
            }
        }
    }    

    /// <summary>
    /// 检查是否有婚宴错误码
    /// </summary>
    static public void CheckIsHaveErrorCode(int errorCode)
    {
        // Each listed code shows its own localized hint. Codes with no case, including the success
        // code, show nothing.
        switch (errorCode)
        {
            case (int)WeddingPartyErrorCode.Failed:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_NoYuDingTimeTip"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.PartyNotFound:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_PartyNotFound"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.InvalidParam:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_InvalidParam"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.BindDiamondNotEnoughMoney:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_BindDiamondNotEnoughMoney"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.DiamondNotEnoughMoney:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_DiamondNotEnoughMoney"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.JinBiNotEnoughMoney:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_JinBiNotEnoughMoney"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.CostBindDiamondError:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_CostBindDiamondError"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.CostDiamondError:
                // This case gets its text through TMUITool.GetStringByLocalization with a general
                // key, unlike the other cases.
                AldaRix.GameFramework.Logic.Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_TOKEN_LOSE"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.CostJinBiError:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_CostJinBiError"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.NotMarry:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_NotMarry"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.AlreadyRequest:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_AlreadyRequest"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.AlreadyStart:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_AlreadyStart"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.NotOriginator:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_NotOriginator"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.NotStart:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_NotStart"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.ZeroPartyJoinCount:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_ZeroPartyJoinCount"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.ZeroPlayerJoinCount:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_ZeroPlayerJoinCount"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.NotOpen:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_NotOpen"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.BagNotEnough:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_BagNotEnough"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.NotInPartySignUp:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_NotInPartySignUp"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.TodayHaveLuxuryParty:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_TodayHaveLuxuryParty"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.InMapCopy:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_InMapCopy"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.InKuaiFu:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_InKuaiFu"), 0, MainHintLogic.HintIconType.Goods, -1, -1);    
                break;
            case (int)WeddingPartyErrorCode.NotJoinMySelfParty:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_NotJoinMySelfParty"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case (int)WeddingPartyErrorCode.JoinPartyLevelNotEnough:
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WeddingParty_ErrorTip_JoinPartyLevelNotEnough"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
        }
    }

} //end WeddingPartyManager


/// <summary>
/// 婚宴信息
/// </summary>
[ProtoContract]
public class MarryPartyDataToClient
{
    /// <summary>
    /// 玩家今天已经参加到婚宴次数
    /// </summary>
    [ProtoMember(2)]
    public int playerTodayJoinCount;
    /// <summary>
    /// 婚宴数据列表
    /// </summary>
    [ProtoMember(1)]
    public List<MarryPartyDataEX> partyDataList = new List<MarryPartyDataEX>();

    /// <summary>
    /// The field initializer means partyDataList is a non-null empty list even when a message has
    /// no party entries.
    /// </summary>
    public MarryPartyDataToClient()
    {

    }
}// end MarryPartyDataToClient
