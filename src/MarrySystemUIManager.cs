/*
 * Keeps the client's marriage state and turns marriage-related server replies into hints, message
 * boxes and window refreshes. Each CMD_ handler receives a socket event and either checks a fixed
 * field count with AssertNetworkException and parses the integers, or deserializes a byte payload
 * with DataHelperEx. Result codes go through IsRequestOK, which shows the matching localized hint
 * and says whether the request succeeded. Three pieces of static state are shared by all methods:
 * the player's own MarriageData, the partner's MarriageData_EX, and a duplicate-free queue of role
 * IDs whose changes add or remove the QiuHunInfos entry in the hint queue window.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System.Text;
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using ProtoBuf;


class MarrySystemUIManager
{
    #region enum
    /// <summary>
    /// Result codes read from the first field of the reply handlers and passed to IsRequestOK.
    /// Success is 1, Failed is 0, and the rest are negative; any integer outside this list makes
    /// IsRequestOK return false with no hint.
    /// </summary>
    public enum MarryResult
    {
        Failed = 0,

        Success = 1,

        SelfMarried = -1,

        SelfLevelNotEnough = -2,

        SelfBusy = -3,

        TargetMarried = -4,

        TargetBusy = -5,

        TargetLevelNotEnough = -6,

        TargetOffline = -7,

        InvalidSex = -8,

        ApplyCD = -9,

        ApplyTimeout = -10,

        MoneyNotEnough = -11,

        CostMoneyFailed = -12,

        DiamondNotEnough = -13,

        CostDiamondFailed = -14,

        BagNotEnough = -15,

        NotMarried = -16,

        AutoReject = -17,

        NotOpen = -18,

        TargetNotOpen = -19,

        DeniedByCoupleAreanTime = -20,   // 情侣竞技赛期间，无法求婚

        TargetNotExist = -21,

        /// <summary>
        /// This negative code and the next two count as success in IsRequestOK, so a negative sign
        /// alone does not mean the request failed.
        /// </summary>
        FroceDivorceSucess = -22,

        DivorceFreeSucess = -23,

        DivorceFreeCancelSucess = -24,

        InMapCopy = -25,

        InKuaiFu = -26,

        TargetInMapCopy = -27,

        TargetInKuaiFu = -28,

        RingNoEnough = -29,

        CostRingFailed = -30,

        HaveRingNotBuy = -31,

        MarryRingDataError = -32,

        ApplyMarryNotExist = -33,

        ApplyDivorceNotExit = -34,

        HoldPartyNotDivorce = -35,

        HaveRequestDivorce = -36  // 你已选择其他方式，不能再发起申请  
    }

    /// <summary>
    /// Read from the first field of CMD_SPR_MARRY_NOTIFY. Only NotifyInit, NotifyRejectInit,
    /// NotifyRejectDivorce and NotifyDivorce have a branch there; the other values lead to no
    /// action.
    /// </summary>
    public enum MarryNotifyType
    {
        NotifyInit = 0,

        NotifyRejectInit = 1,

        NotifyRejectDivorce = 2,

        NotifyBenediction = 3,

        NotifyCancelDivoce = 4,

        NotifyDivorce = 5,
    }

    /// <summary>
    /// Sent as the second value of a "RoleID:type" CMD_SPR_MARRY_DIVORCE message. The shown code
    /// sends only DivorceFreeAccept (2) and DivorceFreeReject (3), from the NotifyDivorce message
    /// box.
    /// </summary>
    public enum MarryDivorceType
    {
        DivorceForce = 0,

        DivorceFree = 1,

        DivorceFreeAccept = 2,

        DivorceFreeReject = 3,
    }

    #endregion

    /// <summary>
    /// Null until the first CMD_SPR_MARRY_UPDATE arrives and again after ResetMarryData. A
    /// byMarrytype above 0 is treated as married and a value below 0 as single, in IsAchieveMarry
    /// and in the update transitions.
    /// </summary>
    private static MarriageData marriageData = null;

    public static MarriageData mMarriageData
    {
        get
        {
            return marriageData;
        }
    }

    /// <summary>
    /// Clearing the proposal queue here also removes the QiuHunInfos hint when that window is open.
    /// otherMarriageData is left as it is.
    /// </summary>
    public static void ResetMarryData()
    {
        marriageData = null;

        ClearQiuHunData();
    }

    /// <summary>
    /// Replaced only by a CMD_SPR_MARRY_SPOUSE_DATA payload that deserializes to a non-null object.
    /// </summary>
    private static MarriageData_EX otherMarriageData = null;

    public static MarriageData_EX mOtherMarriageData
    {
        get
        {
            return otherMarriageData;
        }
    }

    /// <summary>
    /// Opens the request window for the given role. Only the RequestMarry type runs the marriage
    /// eligibility checks first, with hints shown; every type then goes through the
    /// feature-forbidden check.
    /// </summary>
    public static void ShowRequestMarryUI(RoleData roleData, RequestMarryUILogic.MarryUIType type = RequestMarryUILogic.MarryUIType.RequestMarry)
    {
        if (type == RequestMarryUILogic.MarryUIType.RequestMarry)
        {
            if (!IsAchieveMarry(roleData, true))
                return;
        }

        // This check comes after the eligibility check, so a player who fails both sees only the
        // eligibility hint.
        if (Global.IsForbidFun(84, isHint: false))
        {
            Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"));
            return;
        }

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_RequestMarry);
        // TMUITool.UI is called first and then the instance is fetched. ShowUI runs only if the
        // window reports itself open, so a window that did not open gets no data.
        RequestMarryUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RequestMarry) as RequestMarryUILogic;
        if (logic != null && logic.isOpen())
        {
            logic.ShowUI(roleData, type);
        }
    }

    /// <summary>
    /// 请求婚宴至亲好友申请列表数据
    /// </summary>
    public static void RequestDataList(bool hintError = false)
    {
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Marriage, hintError))
            return;

        // The message body is just the player's own RoleID as text, for example "1001". The reply
        // is handled in CMD_SPR_MARRY_GETMARRYAPPLY.
        string msg = string.Format("{0}", Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_GETMARRYAPPLY, msg);
    }

    /// <summary>
    /// 是否达到了结婚条件
    /// </summary>
    public static bool IsAchieveMarry(Server.Data.RoleData otherRole, bool hint = false)
    {
        // The checks run in a fixed order: feature gate, own marital state, target level, then
        // scene and occupation. The first one that fails returns false and, when hint is true,
        // shows only its own hint.
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Marriage, hint))
            return false;

        // 我已经结婚了
        if (mMarriageData != null && mMarriageData.byMarrytype > 0)
        {
            if (hint)
                Super.HintMainText(Localization.Get("STR_NINYIJIEHUNWUFA477"));
            return false;
        }

        // The level floor is 200 unless the system parameter is positive. For example, a parameter
        // of 0 keeps 200, while a parameter of 150 lets a level-150 target pass and rejects level
        // 149.
        int lvMin = 200;
        if (ConfigSystemParam.GetSystemParamIntNumByName("RequestMarryLimitLv") > 0)
        {
            lvMin = ConfigSystemParam.GetSystemParamIntNumByName("RequestMarryLimitLv");
        }

        // 对方级别不足
        if (otherRole.Level < lvMin)
        {
            if (hint)
                Super.HintMainText(Global.GetLang(Localization.Get("STR_DUIFANGDENGJIBUZU478") + lvMin + Localization.Get("STR_JIHOUCAINENGQIUHUN479")));
            return false;
        }

        // Only the Normal and ZhanMengLingDi scene classes can return true. Every other scene
        // falls through to the hint and false at the end.
        switch (Global.GetMapSceneUIClass())
        {
            case SceneUIClasses.Normal:
            // Occupations are paired into 0 or 1 and 2 or 3, and a proposal fails when both roles
            // sit in the same pair. For example, 1 with 0 returns false and 1 with 2 returns true;
            // any occupation outside 0 to 3 never matches, so it passes this check.
            case SceneUIClasses.ZhanMengLingDi:
                {
                    // 同职业不能结婚
                    if (
                        ((Global.Data.roleData.Occupation == 0 || Global.Data.roleData.Occupation == 1)
                        && (otherRole.Occupation == 0 || otherRole.Occupation == 1))
                        || ((Global.Data.roleData.Occupation == 2 || Global.Data.roleData.Occupation == 3)
                        && (otherRole.Occupation == 2 || otherRole.Occupation == 3)))
                    {
                        if (hint)
                            Super.HintMainText(Localization.Get("STR_QIUHUNSHUANGFANGXINGBIE481"));

                        return false;
                    }

                    return true;
                }
        }

        if (hint)
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGWUFA480"));

        return false;
    }
    /// <summary>
    /// CMD_SPR_MARRY_INIT // 发起结婚
    ///     result(int)	// 结果
    ///     byMarryType(int)  // 婚礼类型
    ///     dwTargetID(int)   // 目标ID
    /// </summary>
    public static void CMD_SPR_MARRY_INIT(MUSocketConnectEventArgs e)
    {
        // A reply with any field count other than 3 is logged and ignored, so no hint appears at
        // all. The three fields are parsed in order with a running index, and only result is used.
        if (!AssertNetworkException(e.fields.Length == 3, e.fields.Length, (TCPGameServerCmds)e.CmdID))
            return;

        int index = 0;

        int result = Global.SafeConvertToInt32(e.fields[index++]);
        int byMarryType = Global.SafeConvertToInt32(e.fields[index++]);
        int dwTargetID = Global.SafeConvertToInt32(e.fields[index++]);

        // IsRequestOK shows the failure hint itself, so only the success text needs to be shown
        // here.
        if (IsRequestOK(result))
        {
            Super.HintMainText(Localization.Get("STR_YIFASONGQIUHUNXIN482"));
        }
    }

    /// <summary>
    /// CMD_SPR_MARRY_REPLY // 回复请求
    ///     result(int)	// 结果
    ///     byMarryType(int)  // 回复类型
    ///     dwTargetID(int)    // 回复人ID
    /// </summary>
    public static void CMD_SPR_MARRY_REPLY(MUSocketConnectEventArgs e)
    {
        // Uses the same three-field layout and validation as CMD_SPR_MARRY_INIT, with a different
        // success hint.
        int index = 0;
        if (!AssertNetworkException(e.fields.Length == 3, e.fields.Length, (TCPGameServerCmds)e.CmdID))
            return;

        int result = Global.SafeConvertToInt32(e.fields[index++]);
        int byMarryType = Global.SafeConvertToInt32(e.fields[index++]);
        int dwTargetID = Global.SafeConvertToInt32(e.fields[index++]);

        if (IsRequestOK(result))
        {
            Super.HintMainText(Localization.Get("STR_FASONGCHENGGONG3963"));
        }
    }

    /// <summary>
    /// Role IDs of pending proposals, kept free of duplicates by AddHintQiuHunData. The public
    /// getter returns the live list, so a caller that changes it directly skips OnQiuHunListChange.
    /// </summary>
    private static List<int> mHintQiuHunQueueData = new List<int>();

    public static List<int> HintQiuHunQueueDatas
    {
        get
        {
            return mHintQiuHunQueueData;
        }
    }

    /// <summary>
    /// The hint window is refreshed only when an ID is actually added, so re-adding a queued ID
    /// does nothing.
    /// </summary>
    public static void AddHintQiuHunData(int roleID)
    {
        if (mHintQiuHunQueueData.Contains(roleID))
            return;

        mHintQiuHunQueueData.Add(roleID);

        OnQiuHunListChange();
    }

    /// <summary>
    /// Removing an ID that is not queued causes no refresh.
    /// </summary>
    public static void RemoveHintQiuHunData(int roleID)
    {
        if (mHintQiuHunQueueData.Contains(roleID))
        {
            mHintQiuHunQueueData.Remove(roleID);

            OnQiuHunListChange();
        }
    }

    /// <summary>
    /// Unlike add and remove, this always refreshes, even when the list was already empty.
    /// </summary>
    public static void ClearQiuHunData()
    {
        mHintQiuHunQueueData.Clear();

        OnQiuHunListChange();
    }

    /// <summary>
    /// Adds the QiuHunInfos hint when the queue has entries and removes it when the queue is empty.
    /// If the hint queue window is missing or closed nothing happens, and the list stays the only
    /// record until the next change.
    /// </summary>
    private static void OnQiuHunListChange()
    {
        if (mHintQiuHunQueueData != null && mHintQiuHunQueueData.Count > 0)
        {
            HintQueueUILogic UI = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            if (UI != null && UI.isOpen())
            {
                UI.AddNewHint(HintQueueUILogic.HintTypes.QiuHunInfos);
            }
        }
        else
        {
            HintQueueUILogic UI = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            if (UI != null && UI.isOpen())
            {
                UI.RemoveHint(HintQueueUILogic.HintTypes.QiuHunInfos, true);
            }
        }
    }

    /// <summary>
    /// 结婚相关通知
    /// </summary>
    public static void CMD_SPR_MARRY_NOTIFY(MUSocketConnectEventArgs e)
    {
        int index = 0;
        // The four fields are the notify type, the sender's ID, the sender's name and a message,
        // read in that order.
        if (!AssertNetworkException(e.fields.Length == 4, e.fields.Length, (TCPGameServerCmds)e.CmdID))
            return;

        MarryNotifyType marryNotifyType = (MarryNotifyType)Global.SafeConvertToInt32(e.fields[index++]);
        int dwFromID = Global.SafeConvertToInt32(e.fields[index++]);
        string roleName = e.fields[index++];
        string msg = e.fields[index++];

        RoleData fromRoleData = null;

        // A role known in OtherRoles is used as it is. Otherwise a minimal RoleData with only the
        // ID and name is built, so the branches below can still read the sender's ID.
        if (Global.Data.OtherRoles != null && Global.Data.OtherRoles.ContainsKey(dwFromID))
        {
            fromRoleData = Global.Data.OtherRoles[dwFromID];
        }
        else
        {
            fromRoleData = new RoleData();
            fromRoleData.RoleID = dwFromID;
            fromRoleData.RoleName = roleName;
        }

        // 通知求婚 client<---service
        if (marryNotifyType == MarryNotifyType.NotifyInit)
        {
            // A proposal only joins the hint queue here. Nothing is shown until the player opens
            // the hint.
            AddHintQiuHunData(fromRoleData.RoleID);
        }
        // 通知对方拒绝了我的求婚 client<---service
        else if (marryNotifyType == MarryNotifyType.NotifyRejectInit)
        {
            // This box and the divorce-rejection box differ only in their text: the sender's name
            // followed by a localized suffix, with a single button.
            MsgBoxUILogic.MsgBoxStyle logicStyle = new MsgBoxUILogic.MsgBoxStyle();
            logicStyle.ContentTxtAlign = NGUIText.Alignment.Center;
            logicStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
            logicStyle.IsShowCloseBtn = true;
            logicStyle.ContentPivot = UIWidget.Pivot.Center;
            logicStyle.closeIsHandleOk = false;

            TMUITool.MessageBox(Global.GetLang(roleName + Localization.Get("STR_JUJUELIAONIDEQIU483")), null, null, logicStyle, string.Empty, string.Empty, true);
        }
        // 通知对方拒绝了我的离婚 client<---service
        else if (marryNotifyType == MarryNotifyType.NotifyRejectDivorce)
        {
            MsgBoxUILogic.MsgBoxStyle logicStyle = new MsgBoxUILogic.MsgBoxStyle();
            logicStyle.ContentTxtAlign = NGUIText.Alignment.Center;
            logicStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
            logicStyle.IsShowCloseBtn = true;
            logicStyle.ContentPivot = UIWidget.Pivot.Center;
            logicStyle.closeIsHandleOk = false;

            TMUITool.MessageBox(Global.GetLang(roleName + Localization.Get("STR_JUJUELIAONIDELI484")), null, null, logicStyle, string.Empty, string.Empty, true);
        }
        // 通知伴侣死缠烂打离婚 client<---service
        else if (marryNotifyType == MarryNotifyType.NotifyDivorce)
        {
            MsgBoxUILogic.MsgBoxStyle logicStyle = new MsgBoxUILogic.MsgBoxStyle();
            logicStyle.ContentTxtAlign = NGUIText.Alignment.Center;
            // With all buttons shown, the player's choice picks which of the two callbacks below
            // runs.
            logicStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.All;
            logicStyle.IsShowCloseBtn = true;
            logicStyle.ContentPivot = UIWidget.Pivot.Center;
            logicStyle.closeIsHandleOk = false;

            string content = string.Format(Localization.Get("STR_SHENQINGYUNINZIYOU485"), roleName);
            // The first callback sends the accept reply and the second the reject reply, both as
            // "ownRoleID:type". For example, role 1001 sends "1001:2" to accept or "1001:3" to
            // reject.
            TMUITool.MessageBox(content, delegate (GameObject sender)
            {
                // 接受
                string msgAccept = string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)MarryDivorceType.DivorceFreeAccept);
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE, msgAccept);
            }, delegate (GameObject sender)
            {
                // 拒绝
                string msgReject = string.Format("{0}:{1}", Global.Data.roleData.RoleID, (int)MarryDivorceType.DivorceFreeReject);
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE, msgReject);
            }, logicStyle, string.Empty, string.Empty, true);
        }
    }


    /// <summary>
    /// 离婚
    /// </summary>
    public static void CMD_SPR_MARRY_DIVORCE(MUSocketConnectEventArgs e)
    {
        // Requires exactly 3 fields. Any other count is logged and ignored.
        if (!AssertNetworkException(e.fields.Length == 3, e.fields.Length, (TCPGameServerCmds)e.CmdID))
            return;

        int result = Global.SafeConvertToInt32(e.fields[0]);
        int marryType = Global.SafeConvertToInt32(e.fields[0]);

        // TargetOffline is checked before IsRequestOK, so its own hint replaces the generic
        // offline hint IsRequestOK would show, and it is shown only once.
        if (result == (int)MarryResult.TargetOffline)
        {
            Super.HintMainText(Localization.Get("STR_DUIFANGBUZAIXIANQING486"));
        }
        else if (IsRequestOK(result) && marryType != (int)MarryDivorceType.DivorceForce)
        {
            Super.HintMainText(Localization.Get("STR_LIHUNXIAOXIFASONG487"));
        }
    }

    /// <summary>
    /// CMD_SPR_MARRY_AUTO_REJECT // 自动拒绝结婚设置
    /// </summary>
    public static void CMD_SPR_MARRY_AUTO_REJECT(MUSocketConnectEventArgs e)
    {
        // The two fields are the result and the auto-reject flag.
        if (!AssertNetworkException(e.fields.Length == 2, e.fields.Length, (TCPGameServerCmds)e.CmdID))
            return;

        int result = Global.SafeConvertToInt32(e.fields[0]);
        int isAuto = Global.SafeConvertToInt32(e.fields[1]);   // 0：否  1：是

        if (IsRequestOK(result))
        {
            Super.HintMainText(Localization.Get("STR_SHEZHICHENGGONG488"));

            // Stored per role on this device under the RoleID followed by "autorefuse", for
            // example "1001autorefuse". The value is 1 only when the flag is exactly 1 and 0 for
            // any other value.
            PlayerPrefs.SetInt(Global.Data.roleData.RoleID + "autorefuse", isAuto == 1 ? 1 : 0);
        }
    }
    /// <summary>
    /// CMD_SPR_MARRY_APPLYCDENDTIME // 发起结婚倒计时
    /// </summary>
    public static void CMD_SPR_MARRY_APPLYCDENDTIME(MUSocketConnectEventArgs e)
    {
        if (!AssertNetworkException(e.fields.Length == 3, e.fields.Length, (TCPGameServerCmds)e.CmdID))
            return;
    }

    /// <summary>
    /// 购买戒指回复，客户端收到刷新结婚界面
    /// </summary>
    public static void CMD_SPR_MARRY_BUY_RINGGOODS(MUSocketConnectEventArgs e)
    {
        // Called before the field-count check, so the network waiting indicator is hidden even
        // when the reply is malformed.
        Super.HideNetWaiting();
        if (!AssertNetworkException(e.fields.Length == 2, e.fields.Length, (TCPGameServerCmds)e.CmdID))
            return;

        int index = 0;

        int result = Global.SafeConvertToInt32(e.fields[index++]);
        int goodsID = Global.SafeConvertToInt32(e.fields[index++]);

        if (IsRequestOK(result))
        {
            // The request window is refreshed only on success and only if it is already open.
            RequestMarryUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RequestMarry) as RequestMarryUILogic;
            if (logic != null && logic.isOpen())
            {
                logic.RefreshRequestUI();
            }
        }
    }

    /// <summary>
    /// CMD_SPR_MARRY_UPDATE // 结婚数据更新 service--->client
    /// </summary>
    public static void CMD_SPR_MARRY_UPDATE(MUSocketConnectEventArgs e)
    {
        // The whole byte payload is deserialized with no field-count check. A null result leaves
        // the stored data and all windows unchanged.
        MarriageData data = DataHelperEx.BytesToObject<MarriageData>(e.bytesData, 0, e.bytesData.Length);

        if (data != null)
        {
            // Both windows get the same TMUITool.UI flag set before the state comparison, on every
            // non-null update.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GetRequestMarryListUI, false, false, true, true, null);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewInvite, false, false, true, true, null);

            // Moving from a negative to a positive byMarrytype clears the proposal queue, and
            // moving from positive to negative shows the hint and closes the team UI. A value of 0
            // on either side triggers neither; for example, -1 to 2 clears the queue, while 0 to 2
            // does not.
            if (marriageData != null && marriageData.byMarrytype < 0 && data.byMarrytype > 0)
            {
                ClearQiuHunData();
            }
            else if (marriageData != null && marriageData.byMarrytype > 0 && data.byMarrytype < 0)
            {
                Super.HintMainText(Localization.Get("STR_NINYIHUIGUIDANSHEN489"));

                TeamUIManager.CloseTeamUI();
            }
            // 状态发生变动，刷新界面
            if (marriageData == null || (marriageData != null && marriageData.byMarrytype != data.byMarrytype))
            {
                // The new data is stored before InitUI runs, so the refreshed window reads the
                // updated state. The first update after a reset always takes this branch.
                marriageData = data;

                YuanFenUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YuanFenUI) as YuanFenUILogic;
                if (logic != null && logic.isOpen())
                {
                    logic.InitUI();
                }
            }
            else
            {
                // When byMarrytype is unchanged, the data is still replaced, so other fields stay
                // current without a window refresh.
                marriageData = data;
            }
        }
    }

    /// <summary>
    /// 伴侣数据更新
    /// </summary>
    public static void CMD_SPR_MARRY_SPOUSE_DATA(MUSocketConnectEventArgs e)
    {
        // Partner data arrives as a serialized byte payload and is stored as it is.
        MarriageData_EX tempData = DataHelperEx.BytesToObject<MarriageData_EX>(e.bytesData, 0, e.bytesData.Length);

        if (tempData != null)
        {
            otherMarriageData = tempData;
        }

    }


    /// <summary>
    /// CMD_SPR_MARRY_GETSPINSTERHOOD // 单身列表
    /// </summary>
    public static void CMD_SPR_MARRY_GETSPINSTERHOOD(MUSocketConnectEventArgs e)
    {
        // The list goes to the invite window only if it is open, and it may be null if
        // deserialization fails.
        List<SpinsterhoodPlayerData> single_roles = DataHelperEx.BytesToObject<List<SpinsterhoodPlayerData>>(e.bytesData, 0, e.bytesData.Length);
        TeamInviteListUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewInvite) as TeamInviteListUILogic;
        if (logic != null && logic.isOpen())
        {
            logic.SetSearchSingleDatas(single_roles);
        }
    }

    /// <summary>
    /// 婚宴至亲好友申请结果
    /// </summary>
    public static void CMD_SPR_MARRY_GETMARRYAPPLY(MUSocketConnectEventArgs e)
    {
        // This reply does two things: it fills the request list window if that window is open, and
        // it syncs the proposal hint queue either way.
        List<MarryApplyPlayerData> m_marryApplyPlayerDatas = DataHelperEx.BytesToObject<List<MarryApplyPlayerData>>(e.bytesData, 0, e.bytesData.Length);

        GetRequestMarryListUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GetRequestMarryListUI) as GetRequestMarryListUILogic;
        if (logic != null && logic.isOpen())
        {
            // A null list in an open window gets the no-data hint instead of an empty list.
            if (m_marryApplyPlayerDatas != null)
            {
                logic.SetSearchRequestDatas(m_marryApplyPlayerDatas);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_MEIYOUQIUHUNSHUJU490"));
            }
        }

        // A null list clears the queue. A non-null list only adds IDs, so IDs already queued but
        // absent from the list stay, and an empty list leaves the queue unchanged.
        if (m_marryApplyPlayerDatas == null)
        {
            ClearQiuHunData();
        }
        else
        {
            // Each ID goes through AddHintQiuHunData, so duplicates in the reply are skipped and
            // the hint window refreshes once per new ID.
            for (int i = 0; i < m_marryApplyPlayerDatas.Count; i++)
            {
                AddHintQiuHunData(m_marryApplyPlayerDatas[i].m_nRoleID);
            }
        }
    }

    /// <summary>
    /// Maps a server result code to a success flag, and for most codes shows a localized hint when
    /// showHint is true. For example, -11 shows the not-enough-gold hint and returns false.
    /// </summary>
    public static bool IsRequestOK(int result, bool showHint = true)
    {
        bool b = false;
        // The cast accepts any integer. A value with no case falls through the switch and returns
        // false without a hint.
        switch ((MarrySystemUIManager.MarryResult)result)
        {
            case MarrySystemUIManager.MarryResult.Failed:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_QINGQIUSHIBAI491"));
                    break;
                }
            // Success returns true silently and leaves the hint to the calling handler.
            case MarrySystemUIManager.MarryResult.Success:
                {
                    b = true;
                    break;
                }
            case MarrySystemUIManager.MarryResult.SelfMarried:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_NINYIJIEHUNWUFA492"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.SelfLevelNotEnough:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DANGQIANNINDEZHUANSHENG493"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.SelfBusy:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DANGQIANNINDEZHUANGTAI494"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.TargetMarried:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_QIUHUNDUIXIANGYIJING495"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.TargetBusy:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DUIFANGZHENGMANGSHAOHOU496"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.TargetLevelNotEnough:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DUIFANGZHUANSHENGDENGJI497"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.TargetOffline:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DUIFANGYILIXIAN498"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.InvalidSex:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_JIEHUNDUIXIANGDEXING499"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.ApplyCD:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DUIFANGSHANGWEIHUIFU500"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.ApplyTimeout:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_QIUHUNSHIJIANCHAOSHI501"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.MoneyNotEnough:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.CostMoneyFailed:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_KOUCHUJINBISHIBAI209"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.DiamondNotEnough:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_ZUANSHIBUZU2988"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.CostDiamondFailed:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_KOUCHUZUANSHIBUZU502"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.BagNotEnough:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN2697"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.NotMarried:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_MEIYOUJIEHUN503"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.AutoReject:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DUIFANGYISHEZHIJU504"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.NotOpen:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_QIUHUNGONGNENGSHANGWEI505"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.TargetNotOpen:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DUIFANGQIUHUNGONGNENG506"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.DeniedByCoupleAreanTime:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_QINGLVJINGJIHUODONG507"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.TargetNotExist:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_WANJIABUCUNZAI508"));
                    break;
                }
            // Returns true with no hint, while the other two divorce success codes below show
            // their own hint as well as returning true.
            case MarrySystemUIManager.MarryResult.FroceDivorceSucess:
                {
                    b = true;
                    break;
                }
            // With showHint true, this hint appears before the caller's own success text, so a
            // caller that also shows text on true gives two hints.
            case MarrySystemUIManager.MarryResult.DivorceFreeSucess:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_ZIYOULIHUNCHENGGONG509"));
                    b = true;
                    break;
                }
            case MarrySystemUIManager.MarryResult.DivorceFreeCancelSucess:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_QUXIAOZIYOULIHUN510"));
                    b = true;
                    break;
                }
            case MarrySystemUIManager.MarryResult.InMapCopy:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_TESHUCHANGJINGZHONGBU511"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.InKuaiFu:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_ZAIKUAFUZHONGBUNENG512"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.TargetInMapCopy:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DUIFANGZAITESHUCHANG513"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.TargetInKuaiFu:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_DUIFANGZAIKUAFUZHONG514"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.RingNoEnough:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_QIUHUNXUYAOZUANJIE515"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.CostRingFailed:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_JIEZHIBUZUQIUHUN516"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.HaveRingNotBuy:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_YIYOUHUNJIEBUNENG517"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.MarryRingDataError:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_JIEHUNJIEZHISHUJU518"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.ApplyMarryNotExist:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_QIUHUNSHENQINGYIGUO519"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.ApplyDivorceNotExit:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_LIHUNSHENQINGYIGUO520"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.HoldPartyNotDivorce:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_HUNYANQIJIANBUNENG521"));
                    break;
                }
            case MarrySystemUIManager.MarryResult.HaveRequestDivorce:
                {
                    if (showHint)
                        Super.HintMainText(Localization.Get("STR_NINYIXUANZEQITA522"));
                    break;
                }
        }
        // b is false unless one of the four success cases set it.
        return b;
    }


    /// <summary>
    /// Returns result unchanged. When result is false, it first logs a localized prefix, the
    /// received field count and, when msg is given, a localized separator and msg.ToString(), which
    /// for the callers here is the command enum's name.
    /// </summary>
    protected static bool AssertNetworkException(bool result, int length, object msg = null)
    {
        if (!result)
        {
            // The log line is written only through MUDebug.Log. No hint is shown to the player, so
            // a malformed reply fails silently in the UI.
            StringBuilder builder = new StringBuilder(Localization.Get("STR_WANGLUOXIEYICUOWU136"));
            builder.Append(length);
            if (msg != null)
                builder.Append(Localization.Get("STR_MINGLING137")).Append(msg.ToString());

            MUDebug.Log(builder.ToString());

            return false;
        }
        return true;
    }
} 
