/*
 * Shows a full-screen welfare window that ranks players of one activity by charm value and lists
 * each rank's reward. SetParam stores the activity's tab item and builds the activity-time text,
 * and Open creates the data holder and loads the layout. OnUILoadFinish binds the controls, fills
 * the header and sends the first rank request. Each server reply goes through RefreshItem, which
 * fills one row per rank. Update then re-requests the ranking on a fixed interval.
 * FuLiPartFlowerData keeps the activity's time text and tab item, lazily parses its string
 * parameters, and maps ranked players onto reward slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;

/// <summary>
/// 福利-美人魅力UI
/// </summary>
public class FuLiPartCharmUILogic : SelroRel
{
    #region 页面控件常量定义
    /// <summary>
    /// These values are the names of child objects, looked up once for the window in OnUILoadFinish
    /// and again inside each cloned row.
    /// </summary>
    protected const string n_BtnHint = "BtnHint";
    protected const string n_Collider = "Collider";
    protected const string n_bg = "bg";
    protected const string n_Bak = "Bak";
    protected const string n_Right = "Right";
    protected const string n_Left = "Left";
    protected const string n_HelpLb = "HelpLb";
    protected const string n_LblTitle = "LblTitle";
    protected const string n_GetName = "GetName";
    protected const string n_GetCount = "GetCount";
    protected const string n_RankNum = "RankNum";
    protected const string n_RankTitle = "RankTitle";
    protected const string n_TipsLabel = "TipsLabel";
    protected const string n_TotalCharmTitle = "TotalCharmTitle";
    protected const string n_TotalCharmCount = "TotalCharmCount";
    protected const string n_ActivityTime = "ActivityTime";
    protected const string n_FuLiPartCharmItem = "FuLiPartCharmItem";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_Award = "Award";
    protected const string n_kuang = "kuang";
    protected const string n_zi = "zi";

    #endregion

    #region 基本控件

    /// <summary>
    /// 说明按钮
    /// </summary>
    protected TMButton m_BtnHint;

    protected UISprite m_Collider;

    protected UISprite m_bg;

    protected UISprite m_Bak;

    protected UISprite m_Right;

    protected UISprite m_Left;

    protected UILabel m_HelpLb;

    protected UILabel m_LblTitle;

    protected UILabel m_GetName;

    protected UILabel m_GetCount;

    protected UILabel m_RankNum;

    protected UILabel m_RankTitle;

    protected UILabel m_TipsLabel;

    protected UILabel m_TotalCharmTitle;

    protected UILabel m_TotalCharmCount;

    protected UILabel m_ActivityTime;

    /// <summary>
    /// Template row that NGUITools.AddChild clones when m_Award has fewer children than there are
    /// ranks.
    /// </summary>
    protected GameObject m_FuLiPartCharmItem;

    protected GameObject m_HelpPanel;

    /// <summary>
    /// Holds the rank rows; RefreshItem sets each row's position itself from cellHeight rather than
    /// relying on the grid's layout.
    /// </summary>
    protected UIGrid m_Award;

    protected ShowNetImage m_kuang;

    protected ShowNetImage m_zi;

    #endregion

    private StringBuilderTool sbr;
    private FuLiPartCharmData dataView;
    /// <summary>
    /// Seconds gathered since the last rank request; Update compares it with SendDelta.
    /// </summary>
    private float m_RankTimeDelta = 0;
    /// <summary>
    /// 10s刷新一次
    /// </summary>
    private const int SendDelta = 10;

    //description button
    void OnBtnHintClick(GameObject go)
    {
        // The help panel stays open until the player clicks m_Collider, which OnBtnHintClose
        // handles.
        ShowHideTool.SetObjActive(m_HelpPanel, true);
    }

    void OnBtnHintClose(GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel, false);
    }

    /// <summary>
    /// The activity's ranks reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole payload is deserialized as one MsgMActivityRsp and handed straight to the
        // public RefreshItem.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => RefreshItem(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
    }

    /// <summary>
    /// @UIWinowsType 窗口类型
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FULIPARTCHARM;
    }

    /// <summary>
    /// 窗口层级
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 界面关闭
    /// override 
    /// </summary>
    public override void Close()
    {
        // The data holder is disposed and dropped so that its tab item and cached strings do not
        // survive into the next opening.
        if (dataView != null)
        {
            dataView.Dispose();
            dataView = null;
        }
        base.Close();
    }

    /// <summary>
    /// 界面打开
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Reopening an open window goes through Close first, which disposes dataView, so the check
        // below creates a new, empty holder.
        if (isOpen())
        {
            Close();
        }
        base.Open();

        if (dataView == null)
        {
            dataView = new FuLiPartCharmData();
        }

        LoadUIByPath(UIConst.UI_FULIPARTCHARM_PATH);

        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnHint = GetTMButton(n_BtnHint);
        m_Collider = GetSprite(n_Collider);

        m_bg = GetSprite(n_bg);
        m_Bak = GetSprite(n_Bak);
        m_Right = GetSprite(n_Right);
        m_Left = GetSprite(n_Left);
        m_HelpLb = GetLabel(n_HelpLb);
        m_LblTitle = GetLabel(n_LblTitle);
        m_GetName = GetLabel(n_GetName);
        m_GetCount = GetLabel(n_GetCount);
        m_RankNum = GetLabel(n_RankNum);
        m_RankTitle = GetLabel(n_RankTitle);
        m_TipsLabel = GetLabel(n_TipsLabel);
        m_TotalCharmTitle = GetLabel(n_TotalCharmTitle);
        m_TotalCharmCount = GetLabel(n_TotalCharmCount);
        m_ActivityTime = GetLabel(n_ActivityTime);
        m_FuLiPartCharmItem = GetGameObject(n_FuLiPartCharmItem);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_Award = GetGrid(n_Award);
        m_kuang = GetNetImage(n_kuang);
        m_zi = GetNetImage(n_zi);

        m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
        UIEventListener.Get(m_Collider.gameObject).onClick = OnBtnHintClose;

        // sbr must exist before InitStatic, because InitHead and SetGetCount format text with it.
        if (sbr == null)
        {
            sbr = StringBuilderTool.Instance;
        }

        InitStatic();

        // The first request goes out as soon as the controls are bound; Update sends the later
        // ones.
        SendRankInfoRequest();
    }

    public void InitStatic()
    {
        // runTime is the text that SetParam built, or empty if no tab item was given.
        m_ActivityTime.text = dataView == null ? string.Empty : dataView.runTime;
        if (dataView != null && dataView.curVO != null)
        {
            InitHead(dataView.curVO);
        }
    }

    private void InitItem(GameObject obj, MsgRankItem vo, int rank)
    {
        // These locals share the field names but are found inside the row object, so they change
        // that row's labels and not the window's header labels.
        UILabel m_GetName = GetLabel(n_GetName, obj);
        UILabel m_GetCount = GetLabel(n_GetCount, obj);
        UILabel m_RankNum = GetLabel(n_RankNum, obj);
        UILabel m_RankTitle = GetLabel(n_RankTitle, obj);

        UIGrid awardGrid = GetGrid("award", obj);
        UIGrid txtGrid = GetGrid("txtGrid", obj);
        // The rank number and title are set and the name is reset to the empty-slot text; the
        // private RefreshItem later writes the real player name over it.
        m_RankNum.text = rank.ToString();
        m_RankTitle.text = TMUITool.GetStringByLocalization("STR_RANK_POS");//名次
        m_GetName.text = TMUITool.GetStringByLocalization("STR_RANK_NOPRESON");//虚位以待
        // No rank item is passed here, so only the minimum-value branch of SetGetCount can apply.
        bool isOk = SetGetCount(m_GetCount, vo, null);
        if (isOk && txtGrid != null)
        {
            txtGrid.repositionNow = true;
        }

        List<GoodsData> awards = vo.m_awards;
        if (awards != null)
        {
            int index = 0;
            // Icons already in the grid are reused by position, and new ones are made only for
            // awards beyond the existing children.
            int totalChilds = awardGrid == null ? 0 : awardGrid.transform.childCount;
            foreach (GoodsData goodsData in awards)
            {
                GoodsIcon awardIcon = null;
                if (index < totalChilds)
                {
                    awardIcon = awardGrid == null ? null : awardGrid.transform.GetChild(index).GetComponent<GoodsIcon>();
                }
                else
                {
                    awardIcon = GetGoodsIcon(null);
                    if (awardGrid != null)
                    {
                        awardIcon.SetPartent(awardGrid.transform);
                    }
                }

                if (awardIcon != null)
                {
                    awardIcon.goodsData = goodsData;
                    // Adding UIDragScrollView lets a drag that starts on an icon still scroll the
                    // list.
                    NGUITools.AddMissingComponent<UIDragScrollView>(awardIcon.gameObject);
                    awardIcon.OnMouseButtonUp = ShowTips;
                }

                index++;
            }
        }

    }

    /// <summary>
    /// Returns true only when the label was hidden and has just been shown, so callers reposition
    /// the text grid once and not on every refresh. If neither branch applies, the label is left as
    /// it was.
    /// </summary>
    private bool SetGetCount(UILabel m_GetCount, MsgRankItem vo, MActivityRankItem data)
    {
        bool ret = false;
        if (vo != null)
        {
            // The player's own value is shown only when the reward enables it and the rank item
            // has a positive value. For example, an m_roleValue of 350 is formatted into
            // StrList[0] as "350".
            if (vo.m_displayRankValue > 0 && data != null && data.m_roleValue > 0)
            {
                sbr.Clear();
                sbr.AppendFormat(dataView.StrList[0], data.m_roleValue.ToString());
                m_GetCount.text = sbr.ParseString();
                sbr.Clear();

                if (!m_GetCount.gameObject.activeSelf)
                {
                    m_GetCount.gameObject.SetActive(true);
                    ret = true;
                }
            }
            else if (vo.m_displayMinValue > 0)
            {
                sbr.Clear();
                // Falls back to the reward's minimum value as text, or "--" when that minimum is
                // not positive.
                sbr.AppendFormat(dataView.StrList[1], (vo != null && vo.m_minValue > 0) ? vo.m_minValue.ToString() : "--");
                m_GetCount.text = sbr.ParseString();
                sbr.Clear();

                if (!m_GetCount.gameObject.activeSelf)
                {
                    m_GetCount.gameObject.SetActive(true);
                    ret = true;
                }
            }
        }

        return ret;
    }

    private void ShowTips(GameObject s)
    {
        GoodsIcon icon = s.GetComponent<GoodsIcon>();
        if (icon != null && icon.goodsData != null)
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
        }
    }


    public void RefreshItem(MsgMActivityRsp mActivityData)
    {
        // Nothing is updated for a null reply.
        if (mActivityData == null) return;

        if (m_TotalCharmCount != null && mActivityData.m_roleActivity != null)
        {
            m_TotalCharmCount.text = mActivityData.m_roleActivity.m_value.ToString();
        }
        m_ActivityTime.text = dataView == null ? string.Empty : dataView.runTime;

        if (m_Award != null)
        {
            int totalChild = m_Award.transform.childCount;
            // Each entry in the filtered list is one rank slot in order, so slot index 0 is rank
            // 1.
            ListView<MActivityRankItem> list = dataView.FilterRankData(mActivityData);
            if (list != null)
            {
                int index = 0;
                foreach (MActivityRankItem data in list)
                {
                    GameObject item = null;
                    // Existing rows are reused by position, and a new row is cloned from the
                    // template only when the list outgrows them.
                    if (index < totalChild)
                    {
                        item = m_Award.transform.GetChild(index).gameObject;
                    }
                    else
                    {
                        item = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartCharmItem);
                    }

                    if (item != null)
                    {
                        // Rows stack downwards; with a cellHeight of 100, the row at index 2 is
                        // placed at y = -200.
                        item.transform.localPosition = new Vector3(0, -m_Award.cellHeight * index, 0);
                        // The reward entry is fetched with the 1-based rank, index + 1.
                        MsgRankItem vo = mActivityData.m_awards[index + 1];
                        // InitItem first gives the row its empty-slot look and reward icons, then
                        // the private RefreshItem writes the ranked entry's name and count over
                        // it.
                        InitItem(item, vo, index + 1);
                        RefreshItem(item, data, vo, index);
                    }

                    index++;
                }
            }
        }
    }

    private void RefreshItem(GameObject obj, MActivityRankItem data, MsgRankItem vo, int index)
    {
        GameObject item = GetGameObject("item", obj);
        UILabel m_GetName = GetLabel(n_GetName, obj);
        UILabel m_GetCount = GetLabel(n_GetCount, obj);
        UILabel m_RankNum = GetLabel(n_RankNum, obj);
        UILabel m_RankTitle = GetLabel(n_RankTitle, obj);
        UIGrid awardGrid = GetGrid("award", obj);
        UIGrid txtGrid = GetGrid("txtGrid", obj);

        m_GetName.text = data == null ? string.Empty : data.m_roleName;
        bool isOk = SetGetCount(m_GetCount, vo, data);
        if (isOk && txtGrid != null)
        {
            txtGrid.repositionNow = true;
        }

        // The row's scale-in tween plays only while the row is still below full height, so a row
        // that is already shown does not animate again. The delay is staggered by position: index
        // 2 starts after 0.3 seconds.
        if (item.transform.localScale.y < 1f)
        {
            TweenScale ts = item.GetComponent<TweenScale>() as TweenScale;
            ts.delay = 0.1f + index * 0.1f;
            ts.PlayForward();
        }
    }

    public override void SetParam(object param)
    {
        if (sbr == null)
        {
            sbr = StringBuilderTool.Instance;
        }

        if (dataView == null)
        {
            dataView = new FuLiPartCharmData();
        }

        // Any parameter that is not an MActivityTabItem is ignored, leaving the current tab item
        // in place.
        if (param != null && param is MActivityTabItem)
        {
            MActivityTabItem curTabItemInfo = param as MActivityTabItem;
            if (curTabItemInfo != null)
            {
                dataView.curVO = curTabItemInfo;
                DateTime fromTime = curTabItemInfo.FromDate;
                DateTime toTime = curTabItemInfo.ToDate;
                DateTime nowTime = Global.GetCorrectDateTime();
                sbr.Clear();
                sbr.Append(UIConst.NewUI_Str_Normal);
                sbr.Append(TMUITool.GetStringByLocalization("STR_HeFuHuoDong_ShangDian_Huodongshijian")); // 活动时间：
                // "[-]" is NGUI markup that closes the most recent colour tag, so only the label
                // text takes the normal colour.
                sbr.Append("[-]");

                sbr.Append(fromTime.ToString("yyyy.MM.dd"));
                sbr.Append("-");
                sbr.Append(toTime.ToString("yyyy.MM.dd"));

                // Once the current corrected time is past ToDate, the activity-ended text is
                // appended after the date range.
                if (nowTime > toTime)
                {
                    sbr.Append(Localization.Get("STR_HUODONGYIJIESHU322"));
                }
                dataView.runTime = sbr.ParseString();
                sbr.Clear();
            }
        }
    }

    private void InitHead(MActivityTabItem curVO)
    {
        if (curVO == null)
        {
            return;
        }

        ShowHideTool.SetLocalizationText(m_TotalCharmTitle, dataView.StrList[2]);
        ShowHideTool.SetLocalizationText(m_TipsLabel, curVO.Exclamation);
        // This reads the help text through dataView.curVO, whereas the lines above read it from
        // the parameter.
        ShowHideTool.SetLocalizationText(m_HelpLb, dataView.curVO.Question);

        sbr.Clear();
        // Both images use the same PATH_FULI format and take their file names from the tab item.
        sbr.AppendFormat(UIConst.PATH_FULI, curVO.Background);
        m_kuang.ShowImage(sbr.ParseString());

        sbr.Clear();
        sbr.AppendFormat(UIConst.PATH_FULI, curVO.Image);
        m_zi.ShowImage(sbr.ParseString());

        sbr.Clear();
        if (!string.IsNullOrEmpty(curVO.Param))
        {
            float x = 0, y = 0;
            ActivityTabData.WorkImage(curVO, out x, out y);
            // The word image is moved only when Param is not empty and WorkImage gives coordinates
            // that are both zero or above; otherwise it keeps its layout position.
            if (x >= 0 && y >= 0)
            {
                m_zi.transform.localPosition = new Vector3(x, y, 0);
            }
        }

    }

    void SendRankInfoRequest()
    {
        // Without a tab item there is no activity id to request, so nothing is sent.
        if (dataView != null && dataView.curVO != null)
        {
            GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(dataView.curVO.ActID);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        m_RankTimeDelta += deltaTime;
        if (m_RankTimeDelta > SendDelta)
        {
            // Subtracting the interval, rather than resetting to zero, keeps the overshoot: at
            // 10.2 seconds a request is sent and 0.2 carries over. Because the test is strictly
            // greater than, exactly 10 seconds does not trigger a request yet.
            m_RankTimeDelta -= SendDelta;
            SendRankInfoRequest();
        }
    }
}

/// <summary>
/// Holds one activity's display state: the time text, the tab item and its parsed string
/// parameters.
/// </summary>
public class FuLiPartFlowerData : IDisposable
{
    public string runTime = string.Empty;
    public MActivityTabItem curVO;

    private List<string> strList;
    public List<string> StrList
    {
        get
        {
            // The strings are parsed from curVO.StringParam on first read and then cached; the
            // result is null while curVO is unset, and parsing runs again after Dispose.
            if (strList == null && curVO != null)
            {
                strList = ActivityTabData.GetStringParam(curVO.StringParam);
            }
            return strList;
        }
    }

    public void Dispose()
    {
        runTime = string.Empty;
        curVO = null;
        if (strList != null)
        {
            strList.Clear();
            strList = null;
        }
    }

    /// <summary>
    /// Assigns each ranked player to a reward slot from 1 to the number of awards, then returns
    /// exactly that many entries in slot order. Slots with no player get a placeholder entry.
    /// </summary>
    public ListView<MActivityRankItem> FilterRankData(MsgMActivityRsp mActivityData)
    {
        if (mActivityData == null || mActivityData.m_awards == null)
        {
            return null;
        }


        // The number of awards sets the number of slots and the length of the returned list.
        int totalChild = mActivityData.m_awards.Count;
        DictionaryView<int, MActivityRankItem> rankDic = new DictionaryView<int, MActivityRankItem>(totalChild);
        if (mActivityData != null && mActivityData.m_activity != null && mActivityData.m_activity.m_rankList != null)
        {
            for (int i = 0; i < mActivityData.m_activity.m_rankList.Count; i++)
            {
                MActivityRankItem data = mActivityData.m_activity.m_rankList[i];
                if (data != null)
                {
                    // A player starts at the slot given by GetIDbyScore and moves down one slot
                    // while it is taken; a start of zero or less skips the player. With 3 slots
                    // and players A, B and C all starting at 2, A gets 2 and B gets 3, and C is
                    // dropped when slot 3 is reached while still taken.
                    for (int n = ActivityTabData.GetIDbyScore(mActivityData, data); n > 0; n++)
                    {
                        if (!rankDic.ContainsKey(n))
                        {
                            rankDic.Add(n, data);
                            break;
                        }
                        // A start above the slot count that is free is still stored, but the loop
                        // below never reads it.
                        if (n >= totalChild)
                        {
                            break;
                        }
                    }
                }
            }
        }

        ListView<MActivityRankItem> list = new ListView<MActivityRankItem>(totalChild);
        MActivityRankItem vo = null;
        for (int i = 0; i < totalChild; i++)
        {
            // The dictionary keys are 1-based ranks, hence i + 1.
            if (rankDic.ContainsKey(i + 1))
            {
                vo = rankDic[i + 1];
            }
            else
            {
                // Empty slots get a placeholder with the localized empty-slot name and a value of
                // 0, so the list never contains null entries.
                vo = new MActivityRankItem();
                vo.m_roleName = Localization.Get("STR_XUWEIYIDAI5026");
                vo.m_roleValue = 0;
            }
            list.Add(vo);
        }

        return list;
    }

}
