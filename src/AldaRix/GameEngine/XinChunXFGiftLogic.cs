/*
 * Shows a list of spending award tiers: each row has a threshold, a "total/threshold" progress
 * label, reward goods icons and a get button whose look depends on a per-tier state from server
 * data. InitializeComponent caches the template widgets and requests data. SetUIByCommd takes
 * server data and config, rebuilds the state map and the total, then MainLogic builds every row.
 * Clicking a row's button sends a request carrying that row's tier ID; the reply, registered in
 * RegisterSocketEvent, reaches GetAwardResponse, which marks the tier claimed and lets
 * RefreshSelectItem redraw that one row. Two plain data classes at the end hold per-item data for
 * a separate goal list, one of them sortable by button state.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// State is held in three places: AwardDict (tier configs), AwardState (tier ID to one of three
    /// state strings) and chongZhiNum (the total shown in the header and in each progress label).
    /// Rows and their buttons are named after tier IDs, so later code finds them by name.
    /// </summary>
    public class XinChunXFGiftLogic : SelroRel
    {
        /// <summary>
        /// 注册网络通信处理函数: the answer to taking a new-year award reach the window while it is open.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            // The base registration runs first, so its observers stay in place before this window
            // adds its own handler.
            base.RegisterSocketEvent();
            // The whole payload is deserialized from offset 0 to its full length and handed
            // straight to GetAwardResponse.
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_NEWYEAR_AWARD, e => GetAwardResponse(DataHelperEx.BytesToObject<ResNYActivityAwardData>(e.bytesData, 0, e.bytesData.Length)));
        }

        /// <summary>
        /// Set only from ServerData.nTotalConsum in SetUIByCommd; it feeds both the header label
        /// and every row's progress text.
        /// </summary>
        private int chongZhiNum;
        /// <summary>
        /// Replaced in SetUIByCommd only when the incoming config dictionary is non-null; otherwise
        /// the previous tiers are kept.
        /// </summary>
        public Dictionary<int, NewYearTotalConsumeActivityConfigItem> AwardDict = new Dictionary<int, NewYearTotalConsumeActivityConfigItem>();
        /// <summary>
        /// Maps tier ID to "NoActive", "IsActive" or "IsGeted"; MainLogic and RefreshSelectItem
        /// both read an ID missing from this map as "NoActive".
        /// </summary>
        private Dictionary<int, string> AwardState = new Dictionary<int, string>();
        protected const string n_chongZhiNum = "chongZhiNum";
        protected const string n_GetAwardTime = "GetAwardTime";
        protected const string n_GoodsIcon = "GoodsIcon";
        protected const string n_HongDian = "HongDian";
        protected const string n_KaiFuPartBossKeXingItem = "KaiFuPartBossKeXingItem";
        protected const string n_panel = "panel";
        protected const string n_time = "time";
        protected const string n_Award = "Award";
        protected const string n_Gou = "Gou";
        protected UIGrid m_Award;
        protected UILabel m_chongZhiNum;
        protected GameObject m_GoodsIcon;
        protected UILabel m_GetAwardTime;
        protected GameObject m_Gou;
        /// <summary>
        /// Reassigned for each row in MainLogic and RefreshSelectItem, so after a build it refers
        /// to the red dot of the last row handled.
        /// </summary>
        protected GameObject M_HongDian;
        protected GameObject m_KaiFuPartBossKeXingItem;
        protected UIScrollView m_panel;
        protected UILabel m_time;

        /// <summary>
        /// A null reply is ignored. resCode 1 is success; each listed negative code shows its own
        /// localized hint, and any other code shows a generic message.
        /// </summary>
        public void GetAwardResponse(ResNYActivityAwardData getAwardData)
        {
            if (getAwardData != null)
            {
                if (getAwardData.resCode == 1)
                {
                    // If the ID is not in the map, the state stays unchanged but the row is still
                    // refreshed, and it is then drawn as "NoActive".
                    if (this.AwardState.ContainsKey(getAwardData.value))
                    {
                        this.AwardState[getAwardData.value] = "IsGeted";
                    }
                    this.RefreshSelectItem(getAwardData.value);
                }
                else if (getAwardData.resCode == -3)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN2697"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else if (getAwardData.resCode == -4)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQIQING337"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else if (getAwardData.resCode == -5)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHONGFULINGQULIAOQING469"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else if (getAwardData.resCode == -8)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BUZAIHUODONGSHIJIAN518"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else if (getAwardData.resCode == -9)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BUMANZULINGQUTIAO340"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else if (getAwardData.resCode == -10)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHURUCANSHUCUOWU341"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else if (getAwardData.resCode == -11)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WEISHANGBANGBUNENGLING342"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else if (getAwardData.resCode == -12)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BUZAILINGQUDEJIANG343"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else
                {
                    // The code is appended to the text, so resCode -7 shows the generic message
                    // followed by -7.
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XITONGCUOWU344") + getAwardData.resCode, 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
            }
        }

        private void GetAward_Click(GameObject obj)
        {
            // MainLogic renames each button to its tier ID, so the clicked object's name converts
            // to the ID; a non-numeric name would make Convert.ToInt32 throw FormatException. 0x49
            // is the same value passed to RequestNYInfo and GetOpenTime.
            GameInstance.Game.RequestGetNYInfo(0x49, Convert.ToInt32(obj.name));
        }

        /// <summary>
        /// On failure the window closes. Otherwise it caches the widgets that MainLogic and
        /// SetUIByCommd use, then requests the activity data. The caching has to happen before any
        /// render.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                this.Close();
            }
            else
            {
                this.m_KaiFuPartBossKeXingItem = base.GetGameObject("KaiFuPartBossKeXingItem");
                this.m_GoodsIcon = base.GetGameObject("GoodsIcon");
                this.m_panel = base.GetUIScrollView("panel");
                this.m_Award = base.GetGrid("Award");
                this.m_chongZhiNum = base.GetLabel("chongZhiNum");
                this.m_time = base.GetLabel("time");
                this.m_GetAwardTime = base.GetLabel("GetAwardTime");
                this.m_Gou = base.GetGameObject("Gou");
                GameInstance.Game.RequestNYInfo(0x49);
            }
        }

        /// <summary>
        /// If the window is already open, it is closed first so it reopens cleanly. The full-screen
        /// flag is set before base.Open and the close-all flag after it; then the layout is loaded
        /// and the form opened.
        /// </summary>
        public override void Open()
        {
            if (base.isOpen())
            {
                this.Close();
            }
            this.m_bIsFullScreenUI = true;
            base.Open();
            this.m_nWindowAllColse = true;
            base.LoadUIByPath(UIConst.UI_XinChunXiaoFei);
            base.OpenForm();
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindow_XinChunXiaoFei;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        /// <summary>
        /// Clears the grid and clones the row template once per tier in AwardDict. It fills the
        /// texts, goods icons and check marks, then sets button, red dot, claimed mark and progress
        /// visibility from the tier's state. At the end it repositions the grid, starts the reveal
        /// animation and reports whether any tier can be claimed.
        /// </summary>
        private void MainLogic()
        {
            this.m_Award.ClearListBox();
            GameObject go = null;
            TMButton element = null;
            GameObject claimedMark = null;
            UIGrid goodsGrid = null;
            UILabel progressLabel = null;
            UILabel thresholdLabel = null;
            UIGrid claimedGrid = null;
            string consumITEM = null;
            this.m_chongZhiNum.text = this.chongZhiNum.ToString();
            bool anyClaimable = false;
            foreach (KeyValuePair<int, NewYearTotalConsumeActivityConfigItem> pair in this.AwardDict)
            {
                go = NGUITools.AddChild(this.m_Award.gameObject, this.m_KaiFuPartBossKeXingItem);
                // The row name (the tier ID) is what RefreshSelectItem matches on and what
                // ShoeItemTweenAnim sorts.
                go.name = pair.Value.ID.ToString();
                element = base.GetTMButton("BtnGet", go);
                this.M_HongDian = base.GetGameObject("HongDian", go);
                thresholdLabel = base.GetLabel("MinZuanShi", go);
                // Renaming the button lets GetAward_Click read the ID from it, and lets
                // RefreshSelectItem find it by id.ToString().
                element.name = pair.Value.ID.ToString();
                thresholdLabel.text = pair.Value.MinZuanShi.ToString();
                element.MouseLeftButtonUp = delegate (GameObject s) {
                    this.GetAward_Click(s);
                };
                claimedMark = base.GetGameObject("yiwancheng", go);
                progressLabel = base.GetLabel("ChongZhiNumLable", go);
                // With a total of 350 and a threshold of 500, this shows "350/500".
                progressLabel.text = this.chongZhiNum + "/" + pair.Value.MinZuanShi;
                consumITEM = pair.Value.Goods;
                goodsGrid = base.GetGrid("goods", go);
                claimedGrid = base.GetGrid("goodsGou", go);
                List<GoodsData> list = UIHelper.ParseRewardGoodsList(consumITEM, 0, 0x7fffffff);
                string key = "NoActive";
                if (this.AwardState.ContainsKey(pair.Value.ID))
                {
                    key = this.AwardState[pair.Value.ID];
                }
                for (int i = 0; i < list.Count; i++)
                {
                    // Claimed tiers get one check mark per goods entry in the goodsGou grid, so
                    // three goods give three marks. No marks are added if that grid is absent.
                    if ((key == "IsGeted") && claimedGrid)
                    {
                        GameObject child = null;
                        child = NGUITools.AddChild(claimedGrid.gameObject, this.m_Gou);
                        child.SetActive(true);
                    }
                    GoodsIcon item = base.GetGoodsIcon(list[i]);
                    // item is declared inside the loop, so each icon's handler shows the tip for
                    // its own goods.
                    item.OnMouseButtonUp = delegate (GameObject s) {
                        TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, item.goodsData, true, null, false, true);
                    };
                    if (goodsGrid)
                    {
                        item.SetIconParent(goodsGrid.transform);
                    }
                }
                if (goodsGrid)
                {
                    goodsGrid.repositionNow = true;
                }
                // "NoActive" shows a disabled button and the progress; "IsActive" enables the
                // button, lights the red dot and hides the progress; "IsGeted" hides the button
                // and shows the claimed mark. Any other string matches no case, so the row keeps
                // the template's defaults.
                switch (key)
                {
                    case "NoActive":
                        element.gameObject.SetActive(true);
                        this.M_HongDian.SetActive(false);
                        element.isEnabled = false;
                        claimedMark.SetActive(false);
                        progressLabel.gameObject.SetActive(true);
                        break;

                    case "IsActive":
                        element.gameObject.SetActive(true);
                        this.M_HongDian.SetActive(true);
                        if (!anyClaimable)
                        {
                            anyClaimable = true;
                        }
                        element.isEnabled = true;
                        claimedMark.SetActive(false);
                        progressLabel.gameObject.SetActive(false);
                        break;

                    case "IsGeted":
                        element.gameObject.SetActive(false);
                        this.M_HongDian.SetActive(false);
                        element.isEnabled = false;
                        claimedMark.SetActive(true);
                        progressLabel.gameObject.SetActive(false);
                        break;
                }
                go.SetActive(true);
            }
            this.m_Award.Reposition();
            // Started after Reposition, so the rows already have their grid positions when they
            // are scaled.
            base.StartCoroutine(this.ShoeItemTweenAnim(false), "XinChunXFGiftLogic.ShoeItemTweenAnim", false);
            // Sends 1 if at least one tier is "IsActive" and 0 otherwise, not the number of
            // claimable tiers.
            ActivityTipManager.OnChangeItemCountValue(0x5625, !anyClaimable ? 0 : 1);
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
        }

        /// <summary>
        /// Walks every row of the grid. The row named after id is fully redrawn from AwardState;
        /// every other row is only checked for the "IsActive" state, so the claimable flag covers
        /// the whole list.
        /// </summary>
        private void RefreshSelectItem(int id)
        {
            if ((this.m_Award != null) && (this.m_Award.transform.childCount > 0))
            {
                GameObject gameObject = null;
                bool active = false;
                for (int i = 0; i < this.m_Award.transform.childCount; i++)
                {
                    gameObject = this.m_Award.transform.GetChild(i).gameObject;
                    if (Global.SafeConvertToInt32(gameObject.name) == id)
                    {
                        GameObject go = gameObject;
                        TMButton button = null;
                        GameObject claimedMark = null;
                        UILabel progressLabel = null;
                        UIGrid grid = null;
                        UILabel thresholdLabel = null;
                        string str = null;
                        // The header total is rewritten from chongZhiNum, the same value MainLogic
                        // used.
                        this.m_chongZhiNum.text = this.chongZhiNum.ToString();
                        foreach (KeyValuePair<int, NewYearTotalConsumeActivityConfigItem> pair in this.AwardDict)
                        {
                            if (pair.Value.ID == id)
                            {
                                // Looked up by the ID because MainLogic renamed the button from
                                // "BtnGet" to the tier ID.
                                button = base.GetTMButton(id.ToString(), go);
                                this.M_HongDian = base.GetGameObject("HongDian", go);
                                thresholdLabel = base.GetLabel("MinZuanShi", go);
                                claimedMark = base.GetGameObject("yiwancheng", go);
                                progressLabel = base.GetLabel("ChongZhiNumLable", go);
                                grid = base.GetGrid("goodsGou", go);
                                go.SetActive(true);
                                string key = "NoActive";
                                if (this.AwardState.ContainsKey(pair.Value.ID))
                                {
                                    key = this.AwardState[pair.Value.ID];
                                }
                                str = pair.Value.Goods;
                                List<GoodsData> list = UIHelper.ParseRewardGoodsList(str, 0, 0x7fffffff);
                                for (int j = 0; j < list.Count; j++)
                                {
                                    // As in MainLogic, check marks are added only when the tier is
                                    // claimed and the goodsGou grid exists.
                                    if ((key == "IsGeted") && grid)
                                    {
                                        GameObject child = null;
                                        child = NGUITools.AddChild(grid.gameObject, this.m_Gou);
                                        child.SetActive(true);
                                    }
                                }
                                if (grid)
                                {
                                    grid.repositionNow = true;
                                }
                                switch (key)
                                {
                                    case "NoActive":
                                        button.gameObject.SetActive(true);
                                        this.M_HongDian.SetActive(false);
                                        button.isEnabled = false;
                                        claimedMark.SetActive(false);
                                        progressLabel.gameObject.SetActive(true);
                                        break;

                                    case "IsActive":
                                        button.gameObject.SetActive(true);
                                        this.M_HongDian.SetActive(true);
                                        button.isEnabled = true;
                                        claimedMark.SetActive(false);
                                        progressLabel.gameObject.SetActive(false);
                                        if (!active)
                                        {
                                            active = true;
                                        }
                                        break;

                                    case "IsGeted":
                                        button.gameObject.SetActive(false);
                                        this.M_HongDian.SetActive(false);
                                        button.isEnabled = false;
                                        claimedMark.SetActive(true);
                                        progressLabel.gameObject.SetActive(false);
                                        break;
                                }
                                // Stops at the first config entry with this ID.
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Other rows do not change visually; their state only feeds the claimable
                        // flag.
                        foreach (KeyValuePair<int, NewYearTotalConsumeActivityConfigItem> pair in this.AwardDict)
                        {
                            if (pair.Value.ID == Global.SafeConvertToInt32(gameObject.name))
                            {
                                string tierState = "NoActive";
                                if (this.AwardState.ContainsKey(pair.Value.ID))
                                {
                                    tierState = this.AwardState[pair.Value.ID];
                                }
                                if ((tierState == "IsActive") && !active)
                                {
                                    active = true;
                                }
                                break;
                            }
                        }
                    }
                    // Runs once per row inside the loop, with the flag covering the rows seen so
                    // far; the last call reflects every row.
                    ActivityTipManager.OnChangeItemCountValue(0x5625, !active ? 0 : 1);
                }
            }
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Moves obj under par and sets its local scale to 1, so obj takes on the parent's scale
        /// instead of keeping an earlier local scale.
        /// </summary>
        private void SetParent(GameObject par, GameObject obj)
        {
            obj.transform.parent = par.transform;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        /// <summary>
        /// A null config dictionary keeps the old tiers. A null ServerData stops here: the state,
        /// the total and the rows are left untouched.
        /// </summary>
        public void SetUIByCommd(ResNYActivityTotalConsumData ServerData, NewYearTotalConsumeActivityConfig m_data)
        {
            if (m_data.AwardDict != null)
            {
                this.AwardDict = m_data.AwardDict;
            }
            if (ServerData != null)
            {
                NewYearOpenTime time = GameEngine.Logic.Global.Data.GetOpenTime(0x49);
                if (time != null)
                {
                    // Both dates are parsed and formatted with a localized pattern. If the open
                    // time exists but a date is empty, the label keeps its old text;
                    // DateTime.Parse throws FormatException on text it cannot read.
                    if (!string.IsNullOrEmpty(time.fromDate) && !string.IsNullOrEmpty(time.toDate))
                    {
                        DateTime startTime = DateTime.Parse(time.fromDate);
                        DateTime endTime = DateTime.Parse(time.toDate);
                        this.m_time.text = startTime.ToString(Localization.Get("STR_NIANYUERISHI385")) + "-" + endTime.ToString(Localization.Get("STR_NIANYUERISHI385"));
                    }
                }
                else
                {
                    this.m_time.text = string.Empty;
                }
                // The map is rebuilt from scratch each time; Dictionary.Add throws
                // ArgumentException if consumList repeats an ID.
                this.AwardState.Clear();
                this.chongZhiNum = ServerData.nTotalConsum;
                if (ServerData.consumList != null)
                {
                    ResNYActivityTotalConsumInfo info = null;
                    for (int i = 0; i < ServerData.consumList.Count; i++)
                    {
                        info = ServerData.consumList[i];
                        // State 0 maps to "NoActive", 1 to "IsActive" and 2 to "IsGeted"; any
                        // other value also falls back to "NoActive".
                        if (info.state == 0)
                        {
                            this.AwardState.Add(info.id, "NoActive");
                        }
                        else if (info.state == 1)
                        {
                            this.AwardState.Add(info.id, "IsActive");
                        }
                        else if (info.state == 2)
                        {
                            this.AwardState.Add(info.id, "IsGeted");
                        }
                        else
                        {
                            this.AwardState.Add(info.id, "NoActive");
                        }
                    }
                }
                // Rebuilds the whole list from the new state, replacing every existing row.
                this.MainLogic();
            }
        }

        /// <summary>
        /// Collapses every active row to zero height, sorts the row names as strings, then waits
        /// 0.2 s before playing each row's TweenScale forward. String order puts "10" before "9".
        /// Each active row needs a TweenScale component.
        /// </summary>
        private IEnumerator ShoeItemTweenAnim(bool frist = false)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < this.m_Award.transform.childCount; i++)
            {
                if (this.m_Award.transform.GetChild(i).gameObject.activeSelf)
                {
                    list.Add(this.m_Award.transform.GetChild(i).name);
                    this.m_Award.transform.GetChild(i).localScale = new Vector3(1f, 0f, 1f);
                }
            }
            list.Sort();
            for (int i = 0; i < list.Count; i++)
            {
                // Checked again at each step, so a row hidden during the waits is skipped and adds
                // no delay.
                if (this.m_Award.transform.FindChild(list[i]).gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(0.2f);
                    this.m_Award.transform.FindChild(list[i]).GetComponent<TweenScale>().PlayForward();
                }
            }
        }
    }
}

/// <summary>
/// Sortable list entry for a goal item. Its button state and itemId decide the order in which items
/// are listed.
/// </summary>
public class XinFuKuangHuanItemData : IComparable
{
    public int curDay;
    public int tabId;
    public int tId;
    public int itemId;
    private int mBtnState = 0;
    public SevenDaysActivityData serverData;

    /// <summary>
    /// Orders state 1 first, state 2 last and other states in between, with ties broken by itemId.
    /// For example, states 2, 0 and 1 sort as 1, 0, 2. A null or foreign object compares equal.
    /// </summary>
    public int CompareTo(object obj)
    {
        XinFuKuangHuanItemData data = obj as XinFuKuangHuanItemData;
        if (data == null)
        {
            return 0;
        }
        if (this.mBtnState != data.mBtnState)
        {
            if (data.mBtnState == 2)
            {
                return -1;
            }
            if (this.mBtnState == 2)
            {
                return 1;
            }
            if (data.mBtnState == 1)
            {
                return 1;
            }
            if (this.mBtnState == 1)
            {
                return -1;
            }
            // Two states that are neither 1 nor 2, such as 0 and 3, are ordered by itemId alone.
            return this.itemId.CompareTo(data.itemId);
        }
        // Items with equal itemId return 0.
        return this.itemId.CompareTo(data.itemId);
    }

    /// <summary>
    /// An id of 0 uses the stored itemId. Any other id overwrites itemId before the lookup, so a
    /// later call with no argument fetches the same entry.
    /// </summary>
    public XinFuKuangHuanGoalVO GetStaticData(int id = 0)
    {
        if (id == 0)
        {
            id = this.itemId;
        }
        else
        {
            this.itemId = id;
        }
        return ConfigVO<XinFuKuangHuanGoalVO>.Instance.GetData(id);
    }

    /// <summary>
    /// The value read here is what CompareTo orders items by.
    /// </summary>
    public int BtnState
    {
        get
        {
            return this.mBtnState;
        }
        set
        {
            this.mBtnState = value;
        }
    }
}

/// <summary>
/// Holds the same fields and config lookup as XinFuKuangHuanItemData, but has no server data and no
/// ordering.
/// </summary>
public class XinFuKuangHuanShopItemData
{
    public int curDay;
    public int tabId;
    public int tId;
    public int itemId;
    private int mBtnState = 0;

    /// <summary>
    /// Same rule as the other class: a nonzero id replaces itemId, and 0 reuses it.
    /// </summary>
    public XinFuKuangHuanGoalVO GetStaticData(int id = 0)
    {
        if (id == 0)
        {
            id = this.itemId;
        }
        else
        {
            this.itemId = id;
        }
        return ConfigVO<XinFuKuangHuanGoalVO>.Instance.GetData(id);
    }

    public int BtnState
    {
        get
        {
            return this.mBtnState;
        }
        set
        {
            this.mBtnState = value;
        }
    }
}
