/*
 * Runs a timed boss activity window. On open it reads the activity's first config row (level
 * limit, boss, start times, model path and scale). After the prefab loads it places the boss model
 * and starts two coroutines: one ticks every half second, finds which start window the current
 * second of day is in, and sets the countdown label and the in/out state; the other asks the
 * server for time and boss life every three seconds, but only while in activity. Server replies go
 * to HandleActivityLastTime and HandleBossInfo, which rebuild the info text, the HP bar, the
 * markers and the model's gray state. Close unregisters the tip handler, stops the coroutines and
 * closes the rank window.
 */
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class MoNengYaoSaiLogic : ActivityShowUIBaseLogic
{
    /// <summary>
    /// 注册网络通信处理函数: the activity's time left and its boss's life (lastTime:curHp:totalHp) reach the window
    /// while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The time handler runs first, so the info text is rebuilt before the boss bar and the
        // model's gray state are set from the same reply.
        RegisterObserver((int)TCPGameServerCmd.CMD_NVSHEN_TIME_REQUEST, e =>
        {
            HandleActivityLastTime(Global.SafeConvertToInt64(e.fields[0]));
            HandleBossInfo(Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]));
        });
    }

    private const string Model3D = "Model3D";
    private GameObject m_Model3D;

    private const string ActivityLeftTimeLb = "ActivityLeftTimeLb";
    private UILabel m_ActivityLeftTimeLb;

    private const string BossHpProgress = "BossHpProgress";
    private GameObject m_BossHpProgress;

    private const string HasDead = "HasDead";
    private GameObject m_HasDead;

    private const string PaiHangBtn = "PaiHangBtn";
    private TMButton m_PaiHangBtn;

    private const string ProgressBarNum_Label = "ProgressBarNum_Label";
    private UILabel m_ProgressBarNum_Label;

    private const string NotRefresh = "NotRefresh";
    private GameObject m_NotRefresh;

    /// <summary>
    /// Created by LoadStaticInfo, ActivityTipEventHandler or HandleActivityLastTime, whichever runs
    /// first. It is kept across openings, and Reset does not clear it.
    /// </summary>
    public MoNengData data;
    private MoNengYaoSaiRankLogic rankLogic;
    /// <summary>
    /// State shared by the loader, the tick coroutine and the reply handlers. BeginTimes and
    /// BeginTime are seconds of the day, as TickProc compares them with the current second.
    /// lastTime is the server's remaining time in milliseconds.
    /// </summary>
    public class MoNengData
    {
        public string awardDataList;
        public List<int> BeginTimes;
        public ActivityAllVO templeVo;
        public long BeginTime;

        /// <summary>
        /// Set only by ActivityTipEventHandler. TickProc needs it true before the current time
        /// counts as inside the activity.
        /// </summary>
        public bool ActivityActive;
        public bool isLevelEnough;

        public bool isTimeToBegin;
        public long lastTime;

        public string endTime;

        public float scale;
        public MonsterVO monsterVo;
        public string modelPath;

        /// <summary>
        /// The fraction of life left: curHp divided by totalHp.
        /// </summary>
        public float BossHp;
    }
    #region 基类方法

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MoNengYaoSaiLogic;
    }



    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;

        // Reopening an open window closes it first, so Reset clears the coroutines and tip
        // registration from the last open before loading again.
        if (isOpen())
        {
            Close();
        }

        // Config is read before base.Open and before the time request, so data is filled by the
        // time the load callbacks and replies use it.
        LoadStaticInfo();

        base.Open();
        RequestActivityLastTime();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Uses the widgets fetched in GetComponent and the config read by LoadStaticInfo.
        RefreshStaticInfo();

    }

    /// <summary>
    /// A failed load closes the window without fetching widgets, so none of the m_ widget fields
    /// get set.
    /// </summary>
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

    protected override void OnBtnEnterClick(GameObject go)
    {
        // When Global.isKuaFuMap(-1, true) is true, entry is refused with a hint and nothing is
        // sent.
        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        // Script id 500 makes SpriteRunNPCScript take the target map from this activity's first
        // config row.
        ShiLianZhiDiLogic.SpriteRunNPCScript(-1, 500);

        // The base activity window and then this window are passed to TMUITool.UI with the same
        // flags.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false, false, true, true);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_MoNengYaoSaiLogic, false, false, true, true);
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_MONENGYAOSAINEW_PATH;
    }

    /// <summary>
    /// Reset runs before base.Close, so the coroutines stop and the tip handler is removed on every
    /// close path, including the close button and reopening.
    /// </summary>
    public override void Close()
    {
        Reset();

        base.Close();
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        // After the base handler, this class's Close runs so that Reset happens.
        Close();
    }


    /// <summary>
    /// Undoes what opening set up: the tip handler registered in GetComponent, the coroutines on
    /// aTmUIPanel and an open rank window. Clearing dead keeps the next model from being drawn gray
    /// until a reply says the boss is dead.
    /// </summary>
    private void Reset()
    {
        ActivityTipManager.UnRegActivityTipItem((int)ActivityTeamType.MoNengYaoSai, ActivityTipEventHandler);
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        if (rankLogic!=null&&rankLogic.isOpen())
        {
            rankLogic.Close();
        }
        dead = false;
    }

    #endregion

    #region 嗯能挑战

    private GameObject monsterObj;

    /// <summary>
    /// Keeps the model under m_Model3D when its first child is named after the boss id; otherwise
    /// it removes the children and loads data.modelPath at data.scale. An empty path loads nothing.
    /// Example: a first child named 1001 with boss id 1001 keeps the model, while boss id 1002
    /// reloads it.
    /// </summary>
    private void LoadModal()
    {
        if (m_Model3D.transform.childCount > 0)
        {
            if (!(m_Model3D.transform.GetChild(0).name.Equals(data.monsterVo.ID.ToString())))
            {
                if (m_Model3D.transform.childCount > 0)
                {
                    NGUITools.DestroyGameObjectChild(m_Model3D);
                }
                if (!string.IsNullOrEmpty(data.modelPath))
                {
                    UIHelper.LoadModelResource(m_Model3D.GetComponent<Modal3DShow>(), data.modelPath, data.scale, null);
                }
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(data.modelPath))
            {
                UIHelper.LoadModelResource(m_Model3D.GetComponent<Modal3DShow>(), data.modelPath, data.scale, null);
            }
        }
    }

    /// <summary>
    /// Names the loaded object after the monster type id, the name LoadModal compares with the boss
    /// id. It then parents the object under m_Model3D at the origin with scale 100 and reapplies
    /// the gray state.
    /// </summary>
    private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
    {
        go.name = data.typeID.ToString();
        go.transform.parent = m_Model3D.transform;
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(100, 100, 100);
        monsterObj = go;
        SetModalState();
    }
    private void LoadStaticInfo()
    {
        if (rankLogic == null)
        {

            // The rank window instance is looked up once and kept for Reset and HandleMonengRank.
            rankLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MoNengRank) as MoNengYaoSaiRankLogic;
        }
        if (data == null)
        {
            data = new MoNengData();
        }
        ListView<ActivityAllVO> activityInfoList = GetVoData(ActivityTeamType.MoNengYaoSai);
        ActivityAllVO activityVO = activityInfoList[0];
        data.templeVo = activityVO;

        // Setting None through the property leaves data.isTimeToBegin as it was; TickProc sets the
        // real state on its first pass.
        activityState = ActivityState.None;
         data.awardDataList = activityVO.AwardGoods;
        // The level check uses only the config minimum, inclusive.
        data.isLevelEnough = Global.Data.roleData.Level >= data.templeVo.MinLevel;

        data.monsterVo = ConfigVO<MonsterVO>.Instance.GetData(activityVO.BossId); //配置id 读取怪物信息数据

        data.BeginTimes = UIHelper.ParserTimeArrayString2(activityVO.OpenTime);

        // ModelId is read as path,scale. Two comma parts set modelPath to Monster/ plus the first
        // part and set scale from the second. Any other count leaves both fields as they were, so
        // a reopened window keeps the previous model.
        if (!string.IsNullOrEmpty(activityVO.ModelId))
        {
            string[] modal = activityVO.ModelId.Split(',');

            if (modal != null && modal.Length == 2)
            {
                data.scale = float.Parse(modal[1]);
                data.modelPath = "Monster/" + modal[0];
            }
        }
    }

    private void RefreshStaticInfo()
    {
        LoadModal();
        // Coroutines start only when the panel exists, so Reset's StopAllCoroutines on that same
        // panel stops them.
        if (aTmUIPanel != null)
        {
            StartCoroutine(TickProc(), "MoNengYaoSaiLogic.TickProc");
            StartCoroutine(TickProcBossHp(), "MoNengYaoSaiLogic.TickProcBossHp");
        }

        SetBaseInfo(data.templeVo);
    }

    /// <summary>
    /// None is set when config loads, and TickProc switches between InActivity and OutActivity.
    /// Only InActivity lets TickProcBossHp poll the server.
    /// </summary>
    public enum ActivityState
    {
        None,
        InActivity,
        OutActivity,
    }

    /// <summary>
    /// Every half second, finds the start window holding the current second of day. BeginTime is
    /// the latest start at or before now, and nextTime is the next start, plus 24*3600 when that
    /// start is tomorrow. Example with starts 36000 and 72000: at 50000 it picks 36000 and 72000;
    /// at 73000 it picks 72000 and 36000+86400.
    /// </summary>
    private System.Collections.IEnumerator TickProc()
    {
        data.BeginTime = 0;
        int nextTime = 0;


        while (true)
        {
            var currentTime = Global.GetCorrectDateTime();

            int nNowSecTime = currentTime.Hour * 3600 + currentTime.Minute * 60 + currentTime.Second;


            string str = "[adbac8]" + Localization.Get("STR_KAIQISHENGYUSHIJIAN5113") + "[-]";// "开启剩余时间："

            // The first pass always recomputes, because nextTime starts at 0. Later passes
            // recompute only when now leaves the range from BeginTime to nextTime.
            if (nNowSecTime < data.BeginTime || nextTime <= nNowSecTime)
            {
                if (data.BeginTimes.Count == 1)
                {
                    data.BeginTime = data.BeginTimes[0];
                    if (nNowSecTime <= nextTime)
                    {
                        nextTime = data.BeginTimes[0];
                    }
                    else
                    {
                        nextTime = data.BeginTimes[0] + 24 * 3600;
                    }
                }
                else if (data.BeginTimes.Count >= 2)
                {
                    data.BeginTime = data.BeginTimes[0];
                    nextTime = data.BeginTimes[data.BeginTimes.Count - 1];
                    if ((nNowSecTime >= data.BeginTime && nNowSecTime < nextTime))
                    {
                        for (int i = 0; i < data.BeginTimes.Count; i++)
                        {
                            if (nNowSecTime >= data.BeginTimes[i] && nNowSecTime < data.BeginTimes[i + 1])
                            {
                                data.BeginTime = data.BeginTimes[i];
                                nextTime = data.BeginTimes[i + 1];
                                break;
                            }
                        }
                    }
                    else if (nNowSecTime < data.BeginTime)
                    {
                        // Before the day's first start, the window is the one that began at
                        // yesterday's last start, stored as a negative second of day.
                        data.BeginTime = nextTime - 24 * 3600;
                        nextTime = data.BeginTimes[0];
                    }
                    else
                    {
                        data.BeginTime = nextTime;
                        nextTime = data.BeginTimes[0] + 24 * 3600;
                    }
                }



            }

            // The duration is in seconds: start 72000 with duration 1800 counts as inside the
            // activity until 73800.
            long endTime = data.BeginTime + data.templeVo.DurationTime;

            // Inside the window while the tip manager reports the activity active, the label shows
            // zero and the state becomes InActivity, which starts the polling. Otherwise the label
            // counts down to nextTime.
            if ((nNowSecTime >= data.BeginTime && nNowSecTime < endTime) && data.ActivityActive)
            {
                m_ActivityLeftTimeLb.text = str + "[7ae47a]" + UIHelper.FormatSecs(0) + "[-]";
                activityState = ActivityState.InActivity;
            }
            else
            {
                m_ActivityLeftTimeLb.text = str + "[7ae47a]" + UIHelper.FormatSecs(nextTime - nNowSecTime) + "[-]";
                activityState = ActivityState.OutActivity;

            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Rebuilds the three info lines: the level requirement, the server's remaining time as mm:ss,
    /// and the start-to-end time of a session taken from OpenTime. Runs on each time reply.
    /// </summary>
    private void RefreshDynamicInfo()
    {
        var textValueList = new List<string>();
        textValueList.Add(string.Format(Localization.Get("STR_JINRUDENGJI5330"), data.templeVo.MinLevel));
        // lastTime is in milliseconds: 125000 gives min 2 and sec 5, shown as 02 and 05.
        var min = data.lastTime / 60000;
        var sec = (data.lastTime % 60000) / 1000;

        string minstr = string.Empty + min;
        string secstr = string.Empty + sec;
        if (min / 10 == 0)
        {
            minstr = "0" + min;
        }

        if (sec / 10 == 0)
        {
            secstr = "0" + sec;
        }
        textValueList.Add(string.Format(Localization.Get("STR_SHENGYUSHIJIAN5331"), minstr, secstr)); //活动剩余：10分钟
        string timeStr = string.Empty;
        var currentTime = Global.GetCorrectDateTime();
        int nNowSecTime = currentTime.Hour * 3600 + currentTime.Minute * 60 + currentTime.Second;
        // OpenTime is split here into comma-separated H:M entries, separately from the parsed
        // BeginTimes.
        string[] openTimeStrs = data.templeVo.OpenTime.Split(',');
        bool isTime = false;
        for (var i = 0; i < openTimeStrs.Length; i++)
        {
            string openTime = openTimeStrs[i];
            int hour = Global.SafeConvertToInt32(openTime.Split(':')[0]);
            int minutes = Global.SafeConvertToInt32(openTime.Split(':')[1]);

            int limitTime = hour * 3600 + minutes * 60;

            int delTime = nNowSecTime - limitTime;
            // Takes the first entry that is running now (started within DurationTime seconds) or
            // is still ahead today. Its end is the start plus the duration in whole minutes, so
            // 20:50 with 1800 seconds gives 20:80, carried to 21:20.
            if ((delTime <= data.templeVo.DurationTime && delTime >0)||nNowSecTime <=limitTime)
            {
                minutes += data.templeVo.DurationTime / 60;
                if (minutes >= 60)
                {
                    hour += 1;
                    if (hour > 24)
                    {
                        hour = 24 - hour;
                    }
                    minutes -= 60;
                }

                string endTime = hour + ":" + (minutes >= 10 ? minutes + "" : "0" + minutes);
                timeStr = Localization.Get("STR_HUODONGSHIJIAN5332") + openTime + "~" + endTime;
                isTime = true;
                break;
            }
        }

        // When no entry matched, the first entry is shown, with its end computed the same way.
        if (!isTime)
        {
            int time = (int)(data.templeVo.DurationTime / 60);

            int hour = Global.SafeConvertToInt32(data.templeVo.OpenTime.Split(',')[0].Split(':')[0]);
            int minutes = Global.SafeConvertToInt32(data.templeVo.OpenTime.Split(',')[0].Split(':')[1]);

            minutes = minutes + time;
            if (minutes >= 60)
            {
                hour += 1;
                if (hour > 24)
                {
                    hour = 24 - hour;
                }
                minutes -= 60;
            }

            string endTime = hour + ":" + (minutes >= 10 ? minutes + "" : "0" + minutes);
            timeStr = Localization.Get("STR_HUODONGSHIJIAN5332") + data.templeVo.OpenTime.Split(',')[0] + "~" + endTime;
        }

        textValueList.Add(timeStr);
        SetInfoData(textValueList);
    }


    /// <summary>
    /// Fetches the widgets by child name and registers the tip handler that Reset removes. The rank
    /// button gets an empty handler.
    /// </summary>
    private void GetComponent()
    {
        m_NotRefresh = GetGameObject(NotRefresh);
        m_HasDead = GetGameObject(HasDead);
        m_Model3D = GetGameObject(Model3D);
        m_ActivityLeftTimeLb = GetLabel(ActivityLeftTimeLb);
        m_BossHpProgress = GetGameObject(BossHpProgress);
        m_PaiHangBtn = GetTMButton(PaiHangBtn);
        m_ProgressBarNum_Label = GetLabel(ProgressBarNum_Label);
        m_PaiHangBtn.MouseLeftButtonUp = (s) =>
        {
        };

        ActivityTipManager.RegActivityTipItem((int)ActivityTeamType.MoNengYaoSai, ActivityTipEventHandler);
    }
    private static ButtonUpEventHandler edv;
    private ActivityState m_activityState;
    /// <summary>
    /// Setting InActivity or OutActivity copies into data.isTimeToBegin, while None leaves it
    /// unchanged. The setter needs data to exist.
    /// </summary>
    public ActivityState activityState
    {
        get
        {
            return m_activityState;
        }
        set
        {
            m_activityState = value;
            switch (m_activityState)
            {
                case ActivityState.InActivity:
                    data.isTimeToBegin = true;
                    break;
                case ActivityState.OutActivity:
                    data.isTimeToBegin = false;
                    break;
            }
        }
    }
    /// <summary>
    /// Polls every three seconds while TickProc reports InActivity. Replies come back through the
    /// observer registered in RegisterSocketEvent.
    /// </summary>
    private IEnumerator TickProcBossHp()
    {
        while (true)
        {
            if (activityState == ActivityState.InActivity)
                RequestActivityLastTime();
            yield return new WaitForSeconds(3f);
        }
    }


    /// <summary>
    /// This can run before LoadStaticInfo, so it creates data when it is missing. IsActive feeds
    /// TickProc's in-activity test.
    /// </summary>
    private void ActivityTipEventHandler(int type, ActivityTipItem args)
    {
        if (data == null)
        {
            data = new MoNengData();
        }
        data.ActivityActive = args.IsActive;
    }

    void RequestActivityLastTime()
    {
        GameInstance.Game.SendRequestMoNengTime();
    }

    private bool dead;

    /// <summary>
    /// Turns the _GRAY1 shader keyword on when dead and off otherwise, on every material of the
    /// model's skinned and plain mesh renderers. It does nothing until a model object is known.
    /// Reading Renderer.materials gives per-renderer instances, so other users of the shared
    /// materials are not changed.
    /// </summary>
    void SetModalState()
    {
        if (monsterObj == null)
        {
            return;
        }
        SkinnedMeshRenderer[] smrs = monsterObj.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer smr in smrs)
        {
            for (int i = 0; i < smr.materials.Length; i++)
            {
                Material m = smr.materials[i];
                if (dead)
                {
                    m.EnableKeyword("_GRAY1");
                }
                else
                {
                    m.DisableKeyword("_GRAY1");
                }
            }
        }
        MeshRenderer[] mrs = monsterObj.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
        {
            for (int i = 0; i < mr.materials.Length; i++)
            {
                Material m = mr.materials[i];
                if (dead)
                {
                    m.EnableKeyword("_GRAY1");
                }
                else
                {
                    m.DisableKeyword("_GRAY1");
                }
            }
        }
    }



    #region reply


    public void NotifyHuoDongAngleTempleData(string lastKiller, string strTopName, string nTopScore)
    {
    }

    /// <summary>
    /// Stores the remaining milliseconds and rebuilds the info text at once.
    /// </summary>
    public void HandleActivityLastTime(long lastTime)
    {
        if (data == null)
        {
            data = new MoNengData();
        }
        data.lastTime = lastTime;
        RefreshDynamicInfo();
    }

    /// <summary>
    /// A 0/0 reply means no live boss: outside the activity the not-refreshed marker shows, inside
    /// it the dead marker shows, and in state None nothing changes. Otherwise curHp/totalHp drives
    /// the slider, so 300/1200 gives 0.25. A value at or below 0 shows the dead marker, grays the
    /// model and sets the label to 00:00.
    /// </summary>
    public void HandleBossInfo(int curHp, int totalHp)
    {
        if (totalHp == 0 && curHp == 0)
        {
            if (activityState == ActivityState.OutActivity)
            {
                m_NotRefresh.SetActive(true);
                m_HasDead.SetActive(false);
                m_BossHpProgress.SetActive(false);
            }
            else if (activityState == ActivityState.InActivity)
            {
                m_NotRefresh.SetActive(false);
                m_HasDead.SetActive(true);
                m_BossHpProgress.SetActive(false);
            }


        }
        else
        {
            // Guards the division when only totalHp is 0.
            if (totalHp == 0)
            {
                return;
            }
            m_NotRefresh.SetActive(false);
            float value = curHp * 1f / totalHp;
            data.BossHp = value;
            m_BossHpProgress.GetComponent<UISlider>().value = (float)value;

            m_HasDead.SetActive(value <= 0);
            m_BossHpProgress.SetActive(value > 0);
            dead = value <= 0;

            #region new

            if (dead)
            {
                m_ActivityLeftTimeLb.text = "00:00";
            }
            SetModalState();
            m_ProgressBarNum_Label.text = curHp + "/" + totalHp;

            // The enter button is shown on every reply with nonzero life values.
            m_BtnEnter.gameObject.SetActive(true);

            #endregion
        }
    }


    /// <summary>
    /// Opens the rank window with these rows, 10 above this window's depth, only when it was found
    /// and is not already open. The parameter hides the data field inside this method.
    /// </summary>
    public void HandleMonengRank(List<AngelTempleRankMini> data)
    {
        if ((rankLogic != null) && (!rankLogic.isOpen()))
        {
            rankLogic.SetData(data);
            rankLogic.WindowDepth = WindowDepth + 10;
            rankLogic.Open();
        }
    }

    #endregion

    #endregion
}
