/*
 * Shows a limited gift activity window. SetParam stores the activity tab item, asks the server for
 * its data and formats the date range. Open loads the layout, and InitializeComponent binds the
 * widgets and sets inited. Server replies for info and for claims both go to ReceiveData, which
 * stores the gift config, builds a filtered gift list with LoadXmlData and SetGiftInfo, sorts it,
 * and then either draws it with RefreshItem or keeps it in GiftDataList until the widgets exist. A
 * claim click sends one award request, Update releases the send lock about once a second, and
 * Close strips the added icon children and disposes the kept list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;

/// <summary>
/// 礼包限定活动界面
/// </summary>
public class AdvanceGiftActivityUILogic : SelroRel
{
    /// <summary>
    /// Names of child objects looked up in InitializeComponent; each widget field below holds the
    /// object found under the matching name.
    /// </summary>
    protected const string n_BtnHint = "BtnHint";

    protected const string n_Background = "Background";
    protected const string n_bg = "bg";
    protected const string n_Bak = "Bak";
    protected const string n_Right = "Right";
    protected const string n_Left = "Left";
    protected const string n_TipsIcon = "TipsIcon";
    protected const string n_HelpLb = "HelpLb";
    protected const string n_LblTitle = "LblTitle";
    protected const string n_TipsLabel = "TipsLabel";
    protected const string n_ActivityTime = "ActivityTime";
    protected const string n_ActivityLimit = "ActivityLimit";

    protected const string n_FuLiPartGiftItem = "FuLiPartGiftItem";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_Collider = "Collider";
    protected const string n_Award = "Award";

    protected const string n_kuang = "kuang";
    protected const string n_zi = "zi";

    /// <summary>
    /// Seconds that Update lets pass between clears of the sended lock, so a claim button can send
    /// one request per clear.
    /// </summary>
    private const int SendDelta = 1;

    protected TMButton m_BtnHint;

    protected UISprite m_Background;
    protected UISprite m_bg;
    protected UISprite m_Bak;
    protected UISprite m_Right;
    protected UISprite m_Left;
    protected UISprite m_TipsIcon;

    protected UILabel m_HelpLb;
    protected UILabel m_LblTitle;
    protected UILabel m_TipsLabel;
    protected UILabel m_ActivityTime;
    protected UILabel m_ActivityLimit;

    protected GameObject m_FuLiPartGiftItem;
    protected GameObject m_HelpPanel;
    protected GameObject m_Collider;

    protected UIGrid m_Award;
    protected ShowNetImage m_kuang;
    protected ShowNetImage m_zi;

    /// <summary>
    /// Formatted activity period built in SetParam and written to m_ActivityTime by InitStatic; it
    /// stays empty until SetParam receives a tab item.
    /// </summary>
    string time = string.Empty;
    /// <summary>
    /// Shared StringBuilderTool instance taken in SetParam. Each use clears it first, and Close
    /// drops the reference, so SetParam has to run again before InitHead can use it.
    /// </summary>
    StringBuilderTool sbr;
    /// <summary>
    /// Set once InitializeComponent has bound the widgets; ReceiveData checks it to choose between
    /// drawing at once and keeping the list for later.
    /// </summary>
    private bool inited = false;
    /// <summary>
    /// Claim lock: the first button click sets it and blocks further award requests until Update
    /// clears it.
    /// </summary>
    private bool sended = false;
    /// <summary>
    /// Set by CRequest when an info request goes out, and cleared by SetActivityLimit whenever the
    /// limit label exists.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// List kept by ReceiveData when data arrives before the widgets are bound; InitStatic draws it
    /// and Close disposes its entries.
    /// </summary>
    private List<GiftInfo> GiftDataList;
    /// <summary>
    /// Tab item passed to SetParam; it supplies the activity id, dates, texts and images for the
    /// header.
    /// </summary>
    private MActivityTabItem curVO;

    private void OnBtnHintClick(GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel, true);
    }

    private void OnBtnHintClose(GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel, false);
    }

    #region public

    /// <summary>
    /// The activity's gifts, and again after a claim, reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Both replies deserialize the whole byte buffer into an MsgMActivityRsp, so a claim
        // answer rebuilds the list through the same path as the first fetch.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => ReceiveData(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARD, e => ReceiveData(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_AdvancedGiftActivity;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// When the window is already open it is closed first, which clears the icons and the kept gift
    /// data of the earlier showing before the layout is loaded again.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
		base.Open();
        LoadUIByPath(UIConst.UI_AdvancedActivityGift_PATH);
        OpenForm();
    }

    public override void Close()
    {
        // Removes the extra child that InitDuiHao may have added to each managed icon and puts the
        // icon's select sprite back at depth 108.
        for (int i = 0; i < ManagerIcons.Count; i++)
        {
            var icon = ManagerIcons[i];
            if (icon != null)
            {
                InitDuiHao(icon, false);
            }
        }

        if (GiftDataList != null)
        {
            // Walks backward so that removing entries does not shift the ones still to visit; each
            // GiftInfo is disposed, which clears its award list.
            for (int i = GiftDataList.Count - 1; i >= 0; i--)
            {
                var info = GiftDataList[i];
                if (info != null)
                {
                    GiftDataList.Remove(info);
                    info.Dispose();
                    info = null;
                }
            }
            GiftDataList = null;
        }
        // With the builder dropped, SetParam must run again before InitHead is used.
        sbr = null;

		base.Close();
    }

    /// <summary>
    /// On a failed load the window closes at once. Otherwise each widget is fetched by its name
    /// constant, the hint button opens the help panel, and a click on the collider hides it.
    /// Setting inited lets ReceiveData draw directly from then on.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_BtnHint = GetTMButton(n_BtnHint);

        m_Background = GetSprite(n_Background);
        m_bg = GetSprite(n_bg);
        m_Bak = GetSprite(n_Bak);
        m_Right = GetSprite(n_Right);
        m_Left = GetSprite(n_Left);
        m_TipsIcon = GetSprite(n_TipsIcon);

        m_HelpLb = GetLabel(n_HelpLb);
        m_LblTitle = GetLabel(n_LblTitle);
        m_TipsLabel = GetLabel(n_TipsLabel);
        m_ActivityTime = GetLabel(n_ActivityTime);
        m_ActivityLimit = GetLabel(n_ActivityLimit);

        m_FuLiPartGiftItem = GetGameObject(n_FuLiPartGiftItem);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_Collider = GetGameObject(n_Collider);

        m_Award = GetGrid(n_Award);
        m_kuang = GetNetImage(n_kuang);
        m_zi = GetNetImage(n_zi);
        m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
        UIEventListener.Get(m_Collider.gameObject).onClick = OnBtnHintClose;

        inited = true;
    }

    /// <summary>
    /// Writes the cached time string, clears the limit label, fills the header from curVO and draws
    /// any list kept from before the widgets were bound. ReceiveData calls this on every reply once
    /// inited is set, so the header is rebuilt on each reply.
    /// </summary>
    public void InitStatic()
    {
        m_ActivityTime.text = time;
        SetActivityLimit();
        int gridCount = m_Award.transform.childCount;

        if (curVO != null)
        {
            InitHead(curVO);
        }
        // 刷新数据
        if (this.GiftDataList != null)
        {
            RefreshItem(this.GiftDataList);
        }
    }

    #endregion

    /// <summary>
    ///  设置条件限制不可达成
    /// </summary>
    public void SetActivityLimit(bool isTrue = false)
    {
        // The label shows the localized not-open text, with literal \n turned into line breaks,
        // only when the method is called with true while isInit is still set from CRequest. Every
        // other call empties the label. Because isInit is cleared here, only the first call after
        // a request can show the text.
        if (m_ActivityLimit != null)
        {
            var str = TMUITool.GetStringByLocalization("STR_ACTIVITYTAB_NOOPEN").Replace("\\n", "\n");
            m_ActivityLimit.text = (isTrue && isInit) ? str : string.Empty;
            isInit = false;
        }
    }

    /// <summary>
    /// Needs sbr from SetParam. The tip and help texts are set from Exclamation and Question, and
    /// both images load from paths formed with UIConst.PATH_FULI and the item's Background and
    /// Image values.
    /// </summary>
    void InitHead(MActivityTabItem curVO)
    {
        if (curVO == null) return;

        ShowHideTool.SetLocalizationText(m_TipsLabel, curVO.Exclamation);
        ShowHideTool.SetLocalizationText(m_HelpLb, curVO.Question);

        sbr.Clear();
        sbr.AppendFormat(UIConst.PATH_FULI, curVO.Background);
        string strName = sbr.ParseString();
        m_kuang.ShowImage(strName);

        sbr.Clear();
        sbr.AppendFormat(UIConst.PATH_FULI, curVO.Image);
        strName = sbr.ParseString();
        m_zi.ShowImage(strName);

        sbr.Clear();
        // When Param is set, WorkImage derives a position for m_zi from the item; if either
        // coordinate is negative, the position from the layout is kept.
        if (!string.IsNullOrEmpty(curVO.Param))
        {
            float x = 0f;
            float y = 0f;
            ActivityTabData.WorkImage(curVO, out x, out y);
            if (x >= 0f && y >= 0f)
            {
                m_zi.transform.localPosition = new Vector3(x, y, 0);
            }
        }

        /// 特殊领取
        if (Context.IsTaiWan
            && curVO.Type == 30)
        {
            // When Context.IsTaiWan holds and the tab type is 30, the time label, hint button and
            // m_zi are hidden. A button sprite and a label are added under m_kuang at (400, -270),
            // and clicking the button opens curVO.Param with Application.OpenURL. In this case
            // Param is read both as a URL and by WorkImage above.
            m_ActivityTime.gameObject.SetActive(false);
            m_BtnHint.gameObject.SetActive(false);
            m_zi.gameObject.SetActive(false);
            UISprite buttom = NGUITools.AddSprite(m_kuang.gameObject, m_BtnHint.target.atlas, "Button_Charge");
            UILabel content = NGUITools.AddChild<UILabel>(m_kuang.gameObject);
            if (buttom != null)
            {
                buttom.transform.localPosition = new Vector3(400, -270, 0);
                // NGUI delivers clicks only to objects with a collider; the 164 by 68 box gives
                // the new sprite its clickable area.
                buttom.gameObject.AddComponent<BoxCollider>().size = new Vector3(164, 68, 0);
                buttom.MakePixelPerfect();
                UIEventListener.Get(buttom.gameObject).onClick = delegate(GameObject s)
                {
                    if (!string.IsNullOrEmpty(curVO.Param))
                        Application.OpenURL(curVO.Param);
                };
            }
            if (content != null)
            {
                content.transform.localPosition = new Vector3(400, -270, 0);
                content.bitmapFont = m_ActivityTime.bitmapFont;
                content.depth = 10;
                content.fontSize = 20;
                content.effectStyle = UILabel.Effect.Shadow;
                content.text = Localization.Get("STR_TASK_MAINTASK_GOTASK");
            }
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    /// <summary>
    /// Marks a request as pending for SetActivityLimit and asks the server for the activity's info;
    /// the reply comes back through RegisterSocketEvent.
    /// </summary>
    private void CRequest(int id)
    {
        isInit = true;
        GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(id);
    }

    /// <summary>
    /// Caches the shared builder first. For an MActivityTabItem it then requests the data and
    /// builds the time string: the UIConst.NewUI_Str_Normal prefix, the localized label, the NGUI
    /// [-] tag, then both dates as yyyy.MM.dd joined by a dash. The ended text is appended when the
    /// corrected current time is past ToDate. Any other parameter leaves curVO and the time string
    /// unchanged.
    /// </summary>
    public override void SetParam(object param)
    {
        if (sbr == null)
            sbr = StringBuilderTool.Instance;
        if (param != null && param is MActivityTabItem)
        {
            curVO = (param as MActivityTabItem);
            if (curVO != null)
            {
                CRequest(curVO.ActID);
            }
            if (curVO != null)
            {
                DateTime fromDate = curVO.FromDate;
                DateTime toDate = curVO.ToDate;
                DateTime now = Global.GetCorrectDateTime();
                sbr.Clear();
                sbr.Append(UIConst.NewUI_Str_Normal);
                sbr.Append(TMUITool.GetStringByLocalization("STR_HeFuHuoDong_ShangDian_Huodongshijian"));
                sbr.Append("[-]");
                sbr.Append(fromDate.ToString("yyyy.MM.dd"));
                sbr.Append("-");
                sbr.Append(toDate.ToString("yyyy.MM.dd"));
                if (now > toDate)
                {
                    sbr.Append(Localization.Get("STR_HUODONGYIJIESHU322"));
                }
                string monthDateStr = sbr.ParseString();
                time = monthDateStr;
            }
        }
    }

    /// <summary>
    /// With true, finds or creates a child named SelectDuiHao on the icon with a zeroed local
    /// transform. On first use it adds a UISprite with the background's atlas and layers the depths
    /// above the count label: GoodsNum at 5 gives SelectSprite 6 and the new sprite 7. With false,
    /// the select sprite goes back to depth 108, the child is destroyed and null is returned. The
    /// parameter hides the isInit field, so the field is not touched here.
    /// </summary>
    private UISprite InitDuiHao(GoodsIcon goodsIcon, bool isInit)
    {
        if (goodsIcon == null)
            return null;

        UISprite sp = null;
        var dui = goodsIcon.transform.FindChild("SelectDuiHao");
        if (isInit)
        {
            if (null == dui)
            {
                var duiGo = new GameObject();
                dui = duiGo.transform;
                dui.parent = goodsIcon.transform;
                dui.localEulerAngles = Vector3.zero;
                dui.localScale = Vector3.one;
                dui.localPosition = Vector3.zero;
                dui.name = "SelectDuiHao";
            }

            sp = dui.GetComponent<UISprite>();
            if (sp == null)
            {
                sp = dui.gameObject.AddComponent<UISprite>();

                if (m_Background != null
                    && m_Background.GetComponent<UISprite>() != null)
                {
                    sp.atlas = m_Background.GetComponent<UISprite>().atlas;
                }
                sp.spriteName = "XuanZhongDuiGou";
                goodsIcon.SelectSprite.depth = goodsIcon.GoodsNum.depth + 1;
                sp.depth = goodsIcon.SelectSprite.depth + 1;
                sp.MakePixelPerfect();
            }
        }
        else
        {
            goodsIcon.SelectSprite.depth = 108;
            if (null != dui)
            {
                UnityEngine.Object.Destroy(dui.gameObject);
            }
        }

        return sp;
    }

    /// <summary>
    /// Stores the reply's gift config in ActivityTabData.xmlGiftData, which LoadXmlData, IsPre and
    /// SetGiftInfo read, and refreshes the header before the list is built.
    /// </summary>
    public void ReceiveData(MsgMActivityRsp mActivityData)
    {
        if (mActivityData.m_archiements != null)
        {
            ActivityTabData.xmlGiftData = mActivityData.m_archiements;
        }
        if (inited)
            InitStatic();
        List<GiftInfo> list = LoadXmlData(mActivityData);
        if (list != null)
        {
            // Sort order is claimable gifts first, then not-yet gifts, then the rest, by ascending
            // id inside each group; other pairs compare equal. Example: CanGain 5, Gained 2,
            // NotGain 3, CanGain 1 sorts to 1, 5, 3, 2.
            list.Sort((GiftInfo a, GiftInfo b) =>
            {
                if (a.state == MActivityAwardState.CanGain && b.state != MActivityAwardState.CanGain)
                    return -1;
                else if (a.state != MActivityAwardState.CanGain && b.state == MActivityAwardState.CanGain)
                    return 1;
                else if (a.state == MActivityAwardState.NotGain && b.state != MActivityAwardState.NotGain)
                    return -1;
                else if (a.state != MActivityAwardState.NotGain && b.state == MActivityAwardState.NotGain)
                    return 1;
                else if (a.state == MActivityAwardState.CanGain && b.state == MActivityAwardState.CanGain)
                    return a.id >= b.id ? 1 : -1;
                else if (a.state == MActivityAwardState.Gained && b.state == MActivityAwardState.Gained)
                    return a.id >= b.id ? 1 : -1;
                else if (a.state == MActivityAwardState.NotGain && b.state == MActivityAwardState.NotGain)
                    return a.id >= b.id ? 1 : -1;
                else
                    return 0;
            });

            // Before the widgets are bound, the list is kept in GiftDataList for InitStatic;
            // afterwards it is drawn directly and GiftDataList is left as it was.
            if (inited == true)
            {
                RefreshItem(list);
            }
            else
            {
                GiftDataList = list;
            }
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public List<GiftInfo> LoadXmlData(MsgMActivityRsp ActivityData)
    {
        // Returns an empty list for a null reply, null role achievements or a null gift config.
        List<GiftInfo> lvGiftList = new List<GiftInfo>();
        if (ActivityData == null)
            return lvGiftList;

        int progress = 0;
        var achiment = ActivityData.m_roleActivity.m_achievements;
        if (achiment == null)
            return lvGiftList;
        AldaRix.Common.DictionaryView<int, List<int>> matchList = new AldaRix.Common.DictionaryView<int, List<int>>();

        // First pass: for each role achievement with a positive id and a config entry, records
        // once per activity id the achievement ids that GetIDListByActID returns for it.
        var achimentNow = achiment.GetEnumerator();

        while (achimentNow.MoveNext())
        {
            var item = achimentNow.Current;
            MActivityRoleAchievement val = item.Value;

            if (val == null)
                continue;
            if (val.m_id <= 0)
                continue;

            if (ActivityTabData.xmlGiftData == null)
                continue;

            if (!ActivityTabData.xmlGiftData.ContainsKey(val.m_id)) continue;

            var tmp = ActivityTabData.xmlGiftData[val.m_id];

            if (tmp == null)
                continue;

            if (!matchList.ContainsKey(tmp.ActID))
            {
                List<int> reList = ActivityTabData.GetIDListByActID(tmp.ActID);
                matchList.Add(tmp.ActID, reList);
            }

        }
        achimentNow.Dispose();
        var gift = ActivityData.m_archiements;

        if (gift == null)
            return lvGiftList;

        // Second pass, over config entries the role also holds. A head (PreID -1) is added when
        // its activity's id list is non-empty. A claimed entry is added only if no config entry
        // names it as PreID. An entry whose positive PreID the role holds is added only once that
        // predecessor is claimed, and anything else is added. Example: chain A, then B after A,
        // then C after B. With A claimed, B claimable and C not yet, A and B appear. Once C is
        // claimed, A and C appear and B is hidden, because C names it.
        var currentNow = gift.GetEnumerator();

        while (currentNow.MoveNext())
        {
            KeyValuePair<int, MsgAchievementItem> it = currentNow.Current;
            int key = it.Key;
            MsgAchievementItem val = currentNow.Current.Value;
            MActivityRoleAchievement roleActivity = null;

            if (achiment.TryGetValue(key, out roleActivity))
            {
                if (roleActivity != null)
                {

                    List<int> matchs = null;

                    MActivityAwardState state = (MActivityAwardState)roleActivity.m_awardState;
                    matchs = matchList[val.ActID];

                    if (matchs == null)
                        continue;

                    int preId = val.PreID;

                    if (preId == -1 && matchs.Count > 0)
                    {
                        AddGiftList(lvGiftList, val, roleActivity, state);
                    }

                    else if (state == MActivityAwardState.Gained)
                    {
                        if (matchs.Count > 0 && !IsPre(roleActivity.m_id))
                            AddGiftList(lvGiftList, val, roleActivity, state);
                    }
                    else if (preId > 0 && achiment.ContainsKey(preId))
                    {
                        if (achiment[preId] != null)
                        {
                            MActivityRoleAchievement tempData = achiment[preId];
                            if (tempData.m_awardState == (int)MActivityAwardState.Gained)
                            {
                                // Entries reached through a claimed predecessor are built here
                                // rather than in AddGiftList, so the FunctionID check does not
                                // apply to them.
                                GiftInfo potien = new GiftInfo(key, roleActivity.m_value, state);
                                SetGiftInfo(potien);
                                lvGiftList.Add(potien);
                            }
                        }

                    }
                    else
                    {
                        AddGiftList(lvGiftList, val, roleActivity, state);
                    }
                }
            }
            progress++;
        }
        return lvGiftList;
    }

    /// <summary>
    /// Scans the config linearly for any entry whose PreID equals id; true means another gift
    /// follows this one in a chain. xmlGiftData must not be null when this is called.
    /// </summary>
    public bool IsPre(int id)
    {
        bool isFind = false;
        var gift = ActivityTabData.xmlGiftData.GetEnumerator();
        while (gift.MoveNext())
        {
            var currentNow = gift.Current;
            int key = currentNow.Key;
            MsgAchievementItem val = gift.Current.Value;
            if (val == null) continue;
            if (val.PreID == id)
            {
                isFind = true;
                break;
            }
        }
        return isFind;
    }

    /// <summary>
    /// A gift with a positive FunctionID is added only when that feature reports open; a zero or
    /// negative FunctionID adds it without the check. A null config entry adds nothing.
    /// </summary>
    private void AddGiftList(List<GiftInfo> giftList, MsgAchievementItem giftVO, MActivityRoleAchievement value, MActivityAwardState state)
    {
        GiftInfo info = null;
        if (giftVO != null)
        {
            if (giftVO.FunctionID > 0)
            {
                var gongnengID = (GongNengIDs)giftVO.FunctionID;

                if (GongnengYugaoMgr.IsGongNengOpened(gongnengID))
                {
                    info = new GiftInfo(giftVO.ID, value.m_value, state);
                    SetGiftInfo(info);
                    giftList.Add(info);
                }
            }
            else
            {
                info = new GiftInfo(giftVO.ID, value.m_value, state);
                SetGiftInfo(info);
                giftList.Add(info);
            }
        }
    }

    /// <summary>
    /// Row data for one gift. id is the achievement id and value the role's current count;
    /// SetGiftInfo fills m_id with the activity id and adds the awards, progress text, name and
    /// description. showDuiGou is true only for claimed gifts and decides whether InitDuiHao adds
    /// or removes the icon's extra sprite.
    /// </summary>
    public class GiftInfo : IDisposable
    {
        public int id;
        public List<GoodsData> Award;
        public string progress;
        public MActivityAwardState state;

        public string Name;
        public string Content;
        public int m_id;
        public int value;
        public bool showDuiGou = false;

        public GiftInfo(int id, int nowValue, MActivityAwardState state)
        {
            this.id = id;
            this.Award = new List<GoodsData>();
            value = nowValue;
            this.state = state;
            if (this.state == MActivityAwardState.Gained)
            {
                showDuiGou = true;
            }
            else
            {
                showDuiGou = false;
            }
        }

        /// <summary>
        /// Clears and drops the award list and sets state to its zero value; Close calls this for
        /// kept entries.
        /// </summary>
        public void Dispose()
        {
            if (Award != null)
            {
                Award.Clear();
                Award = null;
            }
            state = 0;
        }
    }


    /// <summary>
    /// Fills the award grid with one row per gift. Rows and award icons are reused where they
    /// exist, created where missing, and hidden or released when extra. The claim button, progress
    /// label and tip icon are then set from each gift's state.
    /// </summary>
    private void RefreshItem(List<GiftInfo> list)
    {
        SetActivityLimit();
        if (m_Award == null)
        {
            return;
        }

        int gridCount = m_Award.transform.childCount;

        // Extra rows are hidden rather than destroyed, so a later, longer list can reuse them.
        if (gridCount > list.Count)
        {
            for (int i = list.Count; i < gridCount; i++)
            {
                GameObject surplusChild = m_Award.transform.GetChild(i).gameObject;
                surplusChild.gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = null;
            if (i < gridCount)
            {
                item = m_Award.transform.GetChild(i).gameObject;
            }
            else
            {
                // Missing rows are cloned from the m_FuLiPartGiftItem template. Rows are then
                // placed by hand, each one cellHeight below the last; row 2 sits at y = -2 ×
                // cellHeight.
                item = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartGiftItem);
            }
            if (item != null)
            {
                GameObject itemBody = GetGameObject("item", item);
                UILabel name = GetLabel("Name", item);
                UILabel content = GetLabel("Content", item);
                UILabel progressLabel = GetLabel("Num", item);
                UIGrid giftGrid = GetGrid("award", item);
                item.SetActive(true);
                item.transform.localPosition = new Vector3(0, -m_Award.cellHeight * i, 0);
                TMButton buttom = GetTMButton("TouZiBtnGet", item);
                bool isOpen = false;
                if (buttom != null)
                {
                    // index and info are copied per row so that each click handler sends its own
                    // row's ids: info.m_id is the activity id and info.id the achievement id.
                    var index = i;
                    GiftInfo info = null;

                    if (list[index] != null)
                    {
                        info = list[index];
                        MActivityTabItem data = ActivityTabData.GetDataByID(info.m_id);

                        if (data != null)
                            isOpen = ActivityTabData.IsOpen(data);
                    }

                    // 确定领取
                    buttom.MouseLeftButtonUp = delegate(GameObject g)
                    {
                        // Only the first click before Update clears sended reaches the server, so
                        // a double click sends one claim.
                        if (!sended)
                        {
                            sended = true;
                            GameInstance.Game.CMD_SPR_ACTIVITY_AWARD(info.m_id, info.id);
                        }
                    };
                }

                if (list[i].Award != null)
                {
                    int currGoodIconCnt = giftGrid.transform.childCount;

                    if (currGoodIconCnt > list[i].Award.Count)
                    {
                        // Icons past the award count are handed to ReleaseGoodIcons, starting from
                        // the last child; the child count is read again before icons are reused.
                        for (int j = currGoodIconCnt - 1; j >= list[i].Award.Count; j--)
                        {
                            GameObject surplusChild = giftGrid.transform.GetChild(j).gameObject;
                            GoodsIcon goodsIcon = surplusChild.GetComponent<GoodsIcon>();
                            if (goodsIcon != null)
                            {
                                ReleaseGoodIcons(goodsIcon);
                            }
                        }
                    }

                    currGoodIconCnt = giftGrid.transform.childCount;
                    for (int j = 0; j < list[i].Award.Count; j++)
                    {
                        GoodsIcon goodsIcon = null;
                        if (j < currGoodIconCnt)
                        {
                            goodsIcon = (giftGrid.transform.GetChild(j)).GetComponent<GoodsIcon>();
                        }
                        else
                        {
                            // New icons come from GetGoodsIcon, are parented to the row's grid and
                            // are placed one cellWidth apart.
                            goodsIcon = GetGoodsIcon(null);
                            goodsIcon.SetPartent(giftGrid.transform);
                        }
                        if (goodsIcon != null)
                        {
                            goodsIcon.transform.localPosition = new Vector3(giftGrid.cellWidth * j, 0);
                            goodsIcon.goodsData = list[i].Award[j];

                            UISprite sprite = null;
                            if (list[i].showDuiGou)
                            {
                                sprite = InitDuiHao(goodsIcon, true);
                            }
                            else
                            {
                                sprite = InitDuiHao(goodsIcon, false);
                            }

                            // The tip handler is bound only when none is set, so reused icons keep
                            // their handler across refreshes.
                            if (goodsIcon.OnMouseButtonUp == null)
                            {
                                goodsIcon.OnMouseButtonUp = ShowTips;
                            }
                        }
                    }
                }

                /// 名字
                name.text = list[i].Name;
                /// 描述
                content.text = list[i].Content;

                var object_HuoDongTipIcon_New = GetGameObject("HuoDongTipIcon", item.gameObject);

                // CanGain shows the claim text on an enabled button, with the tip icon only when
                // the activity's tab data reports it open. Gained shows a disabled button with the
                // claimed text and no progress. Any other state shows a disabled claim button and
                // the progress in a different color tag.
                if (list[i].state == MActivityAwardState.CanGain)
                {
                    if (!isOpen)
                    {
                        NGUITools.SetActive(object_HuoDongTipIcon_New, false);
                    }
                    else
                    {
                        NGUITools.SetActive(object_HuoDongTipIcon_New, true);
                    }

                    if (buttom != null)
                    {
                        buttom.Text = TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_GETAWARD");
                        buttom.isEnabled = true;
                    }

                    // 累计数
                    if (progressLabel != null)
                    {
                        progressLabel.text = "[7ae47a]" + list[i].progress + "[-]";
                    }
                }
                else if (list[i].state == MActivityAwardState.Gained)
                {
                    NGUITools.SetActive(object_HuoDongTipIcon_New, false);

                    if (progressLabel != null)
                        progressLabel.text = string.Empty;
                    if (buttom != null)
                    {
                        buttom.isEnabled = false;
                        buttom.Text = TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_ALREAD_GET");
                    }

                }
                else
                {
                    NGUITools.SetActive(object_HuoDongTipIcon_New, false);

                    if (buttom != null)
                    {
                        buttom.Text = TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_GETAWARD");
                        buttom.isEnabled = false;
                    }
                    if (progressLabel != null)
                    {
                        progressLabel.text = "[f94f4f]" + list[i].progress + "[-]";
                    }
                }

                // 动画效果
                if (itemBody.transform.localScale.y < 1)
                {
                    // A row whose body is still scaled below 1 on y plays its scale tween with a
                    // delay that grows 0.1 s per row: row 0 starts at 0.1 s and row 3 at 0.4 s.
                    TweenScale ts = itemBody.GetComponent<TweenScale>();
                    ts.delay = 0.1f + i * 0.1f;
                    ts.PlayForward();
                }


            }
        }
    }

    /// <summary>
    /// Opens the goods tip for the clicked icon, and only when the icon carries goods data.
    /// </summary>
    private void ShowTips(GameObject s)
    {
        GoodsIcon tempGoodsItem = s.GetComponent<GoodsIcon>();
        if (tempGoodsItem != null && tempGoodsItem.goodsData != null)
            TMTools.ShowTip(tempGoodsItem, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, tempGoodsItem.goodsData, true, null, true, true);
    }

    /// <summary>
    /// Seconds counted since the claim lock was last cleared.
    /// </summary>
    private float m_TimeDelta = 0;
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        m_TimeDelta += deltaTime;
        if (m_TimeDelta > SendDelta)
        {
            // Subtracting one instead of zeroing keeps the leftover time, so the lock clears the
            // next time the total passes one second, anywhere from one frame to about a second
            // after a click. At 0.95 with 0.1 s frames it clears on the next frame, at 1.05, and
            // keeps 0.05.
            m_TimeDelta--;
            if (sended == true)
                sended = false;
        }
    }

    /// <summary>
    /// Looks up the config by achievement id and copies the awards for the role's occupation into a
    /// new list, so Dispose's Clear leaves the config list untouched. If that occupation has no
    /// awards, the empty list from the constructor stays. Progress reads value/Condition1, so 3 of
    /// 10 gives "3/10".
    /// </summary>
    public void SetGiftInfo(GiftInfo info)
    {
        if (ActivityTabData.xmlGiftData != null && ActivityTabData.xmlGiftData.ContainsKey(info.id))
        {
            var giftVO = ActivityTabData.xmlGiftData[info.id];

            if (giftVO != null)
            {
                info.m_id = giftVO.ActID;
                if (giftVO.Awards != null
                    && Global.Data != null 
                    && Global.Data.roleData != null
                    && giftVO.Awards.ContainsKey(Global.Data.roleData.Occupation))
                {
                    info.Award = new List<GoodsData>(giftVO.Awards[Global.Data.roleData.Occupation]);
                }
                info.progress = info.value + "/" + giftVO.Condition1;
                info.Name = giftVO.Name;
                info.Content = giftVO.Description;
            }
        }
    }
}
