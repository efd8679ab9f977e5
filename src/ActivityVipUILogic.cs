/*
 * Drives the full-screen VIP activity window. It lists the activities that
 * ActivityAllVO.GetPartDataByTab returns for tab 2, one row each, and lets the player enter one by
 * clicking its row. Open loads the UI prefab, InitializeComponent finds the row template and grid,
 * and OnUILoadFinish builds the rows, reusing grid children and cloning the template when more are
 * needed. Rows are greyed when the activity is closed to the role, and boss-altar rows request a
 * boss count that SetBossNumber writes into matching rows. A click stores the activity ID in
 * CurrentID, and OnJoinBtnClick checks it before opening the activity's own window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using Server;

public class ActivityVipUILogic : SelroRel
{
    #region 组件

    /// <summary>
    /// Names of child objects looked up under the window or under each row.
    /// </summary>
    protected const string n_FubenItem = "FubenItem";
    protected const string n_ScrollGrid = "ScrollGrid";
    protected const string n_ActivityTitle = "ActivityTitle";
    protected const string n_ActivityCondition = "ActivityCondition";
    protected const string n_ActivityBossNumber = "ActivityBossNumber";
    protected const string n_ActivityBoss = "ActivityBoss";
    protected const string n_CenterBtn_TiShi = "CenterBtn_TiShi";
    protected const string n_ActivityBack = "ActivityBack";
    protected const string n_DragWidget = "DragWidget";
    protected const string n_ActivityLimitLevel = "ActivityLimitLevel";

    protected GameObject m_FubenItem;
    protected UIGrid m_ScrollGrid;

    #endregion
    /// <summary>
    /// Activity ID of the last clicked row; OnJoinBtnClick does nothing while it is 0 or less.
    /// </summary>
    private int currentID;

    /// <summary>
    /// Maps an activity ID to its row object, so SetBossNumber can find the rows of a boss map when
    /// a count arrives.
    /// </summary>
    private DictionaryView<int, GameObject> bossItem;

    public int CurrentID
    {
        get { return currentID; }
        set { currentID = value; }
    }

    /// <summary>
    /// Reason text from the last IsOpen check; every call overwrites it, and OnJoinBtnClick shows
    /// it when entry is refused.
    /// </summary>
    private string hint = string.Empty;

    /// <summary>
    /// 窗体类型
    /// </summary>
    /// <returns></returns>
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_VipActivityUIlogic;
    }

    /// <summary>
    /// 窗体层级
    /// </summary>
    /// <returns></returns>
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 窗体打开
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Closing an already open instance first lets the window be rebuilt from scratch on every
        // open.
        if (this.isOpen())
        {
            this.Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_ACTIVITYVIPUI_PATH);
        OpenForm();
    }

    /// <summary>
    /// 窗体关闭
    /// </summary>
    public override void Close()
    {
        bossItem = null;
        hint = string.Empty;
        if (bossItem != null)
        {
            bossItem.Clear();
            bossItem = null;
        }
        base.Close();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_FubenItem = GetGameObject(n_FubenItem);
        m_ScrollGrid = GetGrid(n_ScrollGrid);
        base.InitializeComponent(bSuccess);
    }

    /// <summary>
    /// 界面UI资源加载完时初始化数据
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.InitVipActivity();
    }

    /// <summary>
    /// 初始化VIP活动
    /// </summary>
    private void InitVipActivity()
    {
        // The map is reused across rebuilds but cleared, so rows from an earlier build are not
        // kept.
        if (bossItem == null)
        {
            bossItem = new DictionaryView<int, GameObject>();
        }
        else
        {
            bossItem.Clear();
        }
        DictionaryView<int, ActivityAllVO> dict = ConfigVO<ActivityAllVO>.Instance.GetData();
        List<int> partData = ActivityAllVO.GetPartDataByTab(2);
        int itemCount = m_ScrollGrid.transform.childCount;
        // Runs over the larger of the child count and the activity count. With 3 children and 5
        // activities, rows 3 and 4 are cloned from m_FubenItem; with 5 children and 3 activities,
        // children 3 and 4 are hidden. An ID of 0 or less leaves its child untouched.
        for (int i = 0, imax = Mathf.Max(itemCount, partData.Count); i < imax; ++i)
        {
            GameObject item = null;
            int activityid = 0;
            if (imax == itemCount && i >= partData.Count)
            {
                m_ScrollGrid.transform.GetChild(i).gameObject.SetActive(false);
                continue;
            }
            if (i < partData.Count)
            {
                activityid = partData[i];
            }
            if (activityid > 0)
            {
                if (i >= itemCount)
                {
                    item = NGUITools.AddChild(m_ScrollGrid.gameObject, m_FubenItem);
                }
                else
                {
                    item = m_ScrollGrid.transform.GetChild(i).gameObject;
                }
                InitVipActivityItem(item, activityid);

                //boss击杀副本数量
                if (bossItem != null && !bossItem.ContainsKey(activityid))
                {
                    // Only the first row for an activity ID is recorded.
                    bossItem.Add(activityid, item);
                }
            }
        }
        // Asks the grid to lay out its rows again after children were added or hidden.
        m_ScrollGrid.repositionNow = true;
        for (int i = 0; i < m_ScrollGrid.transform.childCount; ++i)
        {
            GameObject activityItem = m_ScrollGrid.transform.GetChild(i).gameObject;
            TweenAlpha alpha = activityItem.GetComponent<TweenAlpha>();
            if (alpha != null)
            {
                // Staggers the entrance: row 2 fades in after 0.2 s and slides in from 300 units
                // to the right after 0.15 s.
                alpha.delay = 0.1f * i;
                alpha.PlayForward();
            }
            TweenPosition position = activityItem.GetComponent<TweenPosition>();
            if (position != null)
            {
                Vector3 v3 = activityItem.transform.localPosition;
                position.from = new Vector3(v3.x + 300f, v3.y, v3.z);
                position.to = v3;
                position.delay = 0.05f * i + 0.05f;
                position.PlayForward();
            }
        }
    }

    /// <summary>
    /// 初始化VIP活动项
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="index"></param>
    private void InitVipActivityItem(GameObject obj, int index)
    {
        UILabel ActivityTitle = GetLabel(n_ActivityTitle, obj);
        UILabel ActivityCondition = GetLabel(n_ActivityCondition, obj);
        UILabel ActivityBossNumber = GetLabel(n_ActivityBossNumber, obj);
        UILabel ActivityBoss = GetLabel(n_ActivityBoss, obj);
        UILabel ActivityLimitLevel = GetLabel(n_ActivityLimitLevel, obj);
        GameObject CenterBtn_TiShi = GetGameObject(n_CenterBtn_TiShi, obj);
        GameObject DragWidget = GetGameObject(n_DragWidget, obj);
        ShowNetImage ActivityBack = GetNetImage(n_ActivityBack, obj);
        ActivityAllVO activityVO = ConfigVO<ActivityAllVO>.Instance.GetData(index);
        if (activityVO != null)
        {
            // Also overwrites the shared hint field through its out parameter.
            bool isOpen = IsOpen(activityVO, out hint);
            if (ActivityBack != null && !activityVO.ActivityPic.Equals(string.Empty))
            {
                // Releases the previously loaded picture before the URL changes, so a reused row
                // does not keep the old image.
                if (ActivityBack.URL != null && !ActivityBack.ImageURL.Equals(string.Empty))
                {
                    ActivityBack.ReleaseImage(false);
                }
                ActivityBack.URL = "NetImages/GameRes/MU2ImagesNew/activity/" + activityVO.ActivityPic;
                ActivityBack.ToGrayBitmap = !isOpen;
            }
            StringBuilderTool sb = StringBuilderTool.Instance;
            sb.Clear();
            // When both level and VIP are met the text is STR_JINRUDENGJI320, otherwise
            // STR_JINRUDENGJI321; both show param2 as the level.
            if (UIHelper.AvalidLevel(activityVO.param2, activityVO.param1, false) && activityVO.NeedVip <= Global.Data.roleData.VIPLevel)
            {
                sb.AppendFormat(Localization.Get("STR_JINRUDENGJI320"), Global.SetLevel(activityVO.param2, true, true));
                ActivityLimitLevel.text = sb.ParseString();
            }
            else
            {
                sb.AppendFormat(Localization.Get("STR_JINRUDENGJI321"), Global.SetLevel(activityVO.param2, false, true));
                ActivityLimitLevel.text = sb.ParseString();
            }
            sb.Clear();
            // Rows with MinLevel of 1000 or more leave the title blank and show the activity name
            // in the condition label. Other rows show the name as the title and "V" plus the
            // required VIP level as the condition, or nothing when no VIP is needed.
            ActivityTitle.text = activityVO.MinLevel < 1000 ? activityVO.ActivityName : string.Empty;
            ActivityTitle.gradientTop = !isOpen ? UnityEngine.Color.grey : NGUIText.ParseColor(UIConst.NewUI_White);
            ActivityTitle.gradientBottom = !isOpen ? UnityEngine.Color.grey : NGUIText.ParseColor(UIConst.NewUI_VIP);
            ActivityCondition.text = activityVO.MinLevel < 1000 ? activityVO.NeedVip <= 0 ? string.Empty: "V" + activityVO.NeedVip : activityVO.ActivityName;
            ActivityCondition.gradientTop = !isOpen ? UnityEngine.Color.grey : NGUIText.ParseColor(UIConst.NewUI_White);
            ActivityCondition.gradientBottom = !isOpen ? UnityEngine.Color.grey : NGUIText.ParseColor(UIConst.NewUI_VIP);
            // Boss labels start blank; SetBossNumber fills them when a count is reported.
            ActivityBossNumber.text = string.Empty;
            ActivityBossNumber.color = !isOpen ? UnityEngine.Color.grey : NGUIText.ParseColor(UIConst.NewUI_C);
            ActivityBoss.text = string.Empty;
            ActivityBoss.color = !isOpen ? UnityEngine.Color.grey : NGUIText.ParseColor(UIConst.NewUI_Normal);
            AldaRix.UIEngine.E_UIWindows_Type uiType2 = (AldaRix.UIEngine.E_UIWindows_Type)activityVO.MeiJu;
            // MeiJu holds the window type this activity opens; boss-altar activities request the
            // boss count for their map.
            if (uiType2 == AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BossJiTan)
            {
                AldaRix.GameEngine.Network.GameInstance.Game.SpriteCheckBoss(activityVO.HuoDongMap);
                //请求BOSS击杀的数量
            }
            // The lambda captures this row's activity ID, so each row sets CurrentID to its own
            // activity.
            UIEventListener.Get(DragWidget).onClick = (GameObject go) =>
            {
                CurrentID = index;
                OnJoinBtnClick();
            };
        }
    }

    private bool IsOpen(ActivityAllVO activityVO, out string hint)
    {
        hint = string.Empty;
        bool vipIsOpen = false;
        // The VIP gate comes first: below the required level the activity counts as closed and
        // hint stays empty.
        if (Global.Data.roleData.VIPLevel >= activityVO.NeedVip)
        {
            vipIsOpen = ActivityModuleManager.IsActivityOpen(activityVO, out hint);
        }
        return vipIsOpen;
    }

    public void SetBossNumber(int number, int mapCode)
    {
        var itr = bossItem.GetEnumerator();
        while (itr.MoveNext())
        {
            int key = itr.Current.Key;
            GameObject bossObj = itr.Current.Value;
            ActivityAllVO activityVO = ConfigVO<ActivityAllVO>.Instance.GetData(key);
            if (activityVO != null && activityVO.MeiJu == (int)AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BossJiTan && activityVO.HuoDongMap == mapCode)
            {
                UILabel ActivityBossNumber = GetLabel(n_ActivityBossNumber, bossObj);
                UILabel ActivityBoss = GetLabel(n_ActivityBoss, bossObj);
                ActivityBoss.text = Localization.Get("STR_DANGQIANSHULIANG5375");                
                ActivityBossNumber.text = number.ToString();
                // A grey label marks a closed activity and stays grey; otherwise a count of 0 or
                // less shows in red.
                if (ActivityBossNumber.color != UnityEngine.Color.grey)
                {
                    ActivityBossNumber.color = number <= 0 ? NGUIText.ParseColor(UIConst.NewUI_Red) : NGUIText.ParseColor(UIConst.NewUI_C);
                }
            }
        }
    }

    /// <summary>
    /// VIP加入
    /// </summary>
    private void OnJoinBtnClick()
    {
        if (CurrentID > 0)
        {
            ActivityAllVO activityVO = ConfigVO<ActivityAllVO>.Instance.GetData(CurrentID);
            // Checks run in order. Rows with MinLevel of 1000 or more only show a notice, then a
            // too-low VIP level shows the required level, and only then does IsOpen decide.
            if (activityVO.MinLevel >= 1000)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_JINGQINGQIDAI1548"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if (Global.Data.roleData.VIPLevel < activityVO.NeedVip)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XUGUIZUDENGJIDA307") + activityVO.NeedVip + Localization.Get("STR_JI477"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            bool isOpen = IsOpen(activityVO, out hint);
            if (isOpen)
            {
                bool isClose = false;
                AldaRix.UIEngine.E_UIWindows_Type uiType = (AldaRix.UIEngine.E_UIWindows_Type)activityVO.MeiJu;
                // For these four window types the flag passed to TMUITool.UI as isClose is true;
                // for every other type it is false.
                if (uiType == AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_JingJiChang ||
                        uiType == AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BackpackLogic ||
                        uiType == AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TaskUI ||
                        uiType == AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BeiBao)
                {
                    isClose = true;
                }
                TMUITool.UI(uiType, true, isClose, true, true, null);
            }
            else
            {
                // Nothing is shown when the refusal left no reason.
                if(!string.IsNullOrEmpty(hint))
                    AldaRix.GameFramework.Logic.Super.HintMainText(hint, 0, MainHintLogic.HintIconType.Goods);
            }
        }
    }
}
