/*
 * Shows a panel that lists the bosses on the player's current map, sorted by level, and counts
 * down the dungeon time, leaving the dungeon automatically when the time runs out. Boss data
 * arrives as a serialized dictionary through the registered socket observer. It is filtered and
 * sorted by Insert, then fills a pool of row items cloned from a template; the pool grows but
 * never shrinks. Clicking a row walks the player to that boss. RefreshFuBenMapInfo sets
 * StartTicks, EndTicks and the label format, then Update calls UpdateOneSec about once a second
 * until OnTimeOut runs the leave script and closes. Open must run before Close, since Open creates
 * the item list that Close clears.
 */
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using AldaRix.GameEngine;

public class BossJiTanInfoLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the bosses' info reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The payload bytes are deserialized whole into a dictionary of BossData and passed
        // straight to ShowMiWangBossInfo, so each server push redraws the whole list.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETBOSSINFODICT, e => ShowMiWangBossInfo(DataHelperEx.BytesToObject<Dictionary<int, BossData>>(e.bytesData, 0, e.bytesData.Length)));
    }

    /// <summary>
    /// Names of the child objects and widgets that InitializeComponent looks up in the loaded UI;
    /// each must match a name in the UI asset.
    /// </summary>
    private const string n_Btn_Leave = "Btn_Leave";
    private const string n_TitleLb = "TitleLb";
    private const string n_LblTimeTic = "LblTimeTic";
    private const string n_LblState = "LblState";

    private const string n_TimePanel = "TimePanel";

    private const string n_InfoPanel = "InfoPanel";
    private const string n_MonsterInfoItem = "MonsterInfoItem";

    private const string n_ContentObj = "ContentObj";
    private const string n_Grid = "Grid";
    protected const string n_NoBossObj = "NoBossObj";
    private TMButton m_Btn_Leave;
    private UILabel m_TitleLb;
    private UILabel m_LblTimeTic;
    private UILabel m_LblState;
    private GameObject m_TimePanel;
    private GameObject m_InfoPanel;
    private GameObject m_MonsterInfoItem;
    protected GameObject m_NoBossObj;

    private UIScrollView m_ContentObj;
    private UIGrid m_Grid;

    private UITweener PanelTween;
    private List<BossJiTanInfoMonsterItem> m_BossItemInfo;

    /// <summary>
    /// Countdown bounds in milliseconds of corrected local time, since UpdateOneSec divides their
    /// difference by 1000; RefreshFuBenMapInfo sets them.
    /// </summary>
    public long StartTicks;
    public long EndTicks;
    private string TimeString = string.Empty;

    private int CurrentTimes;

    /// <summary>
    /// Set to 4 when the dungeon is cleared; below 4 the Leave button asks for confirmation first.
    /// Open and Close reset it to 0.
    /// </summary>
    private int CurrentState;

    /// <summary>
    /// Row count from the previous non-empty boss list; a change makes ShowMiWangBossInfo reset the
    /// scroll position.
    /// </summary>
    private int activeCount;

    public BossJiTanInfoLogic()
    {
    }
    SceneUIClasses m_SceneCode = SceneUIClasses.BossFamily;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BossJiTanInfo;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public override void Open()
    {
        // Reopening closes first, so the counters, the coroutines and the item list start fresh.
        if (isOpen())
        {
            Close();
        }

        base.Open();
        // The list must exist before boss data arrives; ShowMiWangBossInfo fills no rows while it
        // is null.
        m_BossItemInfo = new List<BossJiTanInfoMonsterItem>();
        LoadUIByPath(UIConst.UI_BOSSJITANUIINFO_PATH);
        OpenForm();
    }

    /// <summary>
    /// 当UI加载完成
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        TaskBoxMiniUILogic taskBox = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (taskBox != null && taskBox.isOpen())
        {
            taskBox.bSetVisible = true;
        }

        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.TeamAltar)
        {
            GameInstance.Game.SpriteGetFuBenBeginInfo();
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void Close()
    {
        CurrentTimes = 0;
        CurrentState = 0;
        // Stops the coroutines running on the panel, so none keep writing to labels after closing.
        if (aTmUIPanel != null)
            aTmUIPanel.StopAllCoroutines();

        // Open creates a new list, so the next boss update clones rows again from the template.
        m_BossItemInfo.Clear();
        m_BossItemInfo = null;
        base.Close();
    }

    /// <summary>
    /// Runs after the UI loads. It first asks the server for the boss dictionary, then binds the
    /// widgets. Leave runs the same NPC script as OnTimeOut and closes, but while CurrentState is
    /// below 4 it first waits for a confirmation box. If a task box is open, its fuBenDelegate
    /// slides the panel. When the task panel is shut, the tween plays forward if the panel sits
    /// right of x = -10 and backward otherwise. When the task panel is open, the tween always plays
    /// backward.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        GameInstance.Game.SpriteGetBossInfoDictData();

        m_Btn_Leave = GetTMButton(n_Btn_Leave);
        m_TitleLb = GetLabel(n_TitleLb);
        m_LblTimeTic = GetLabel(n_LblTimeTic);
        m_LblState = GetLabel(n_LblState);

        m_TimePanel = GetGameObject(n_TimePanel);
        m_InfoPanel = GetGameObject(n_InfoPanel);
        m_MonsterInfoItem = GetGameObject(n_MonsterInfoItem);
        m_NoBossObj = GetGameObject(n_NoBossObj);

        m_ContentObj = GetUIScrollView(n_ContentObj);
        m_Grid = GetGrid(n_Grid);
        PanelTween = GetUITweener("TweenPosition");


        m_Btn_Leave.MouseLeftButtonUp = (go =>
        {
            if (CurrentState < 4)
            {
                TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (obj) =>
                                {
                                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                                    Close();
                                });
            }
            else
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                Close();
            }

        });

        TaskBoxMiniUILogic taskBox = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (taskBox != null && taskBox.isOpen())
        {
            taskBox.fuBenDelegate = () =>
            {
                if (PanelTween == null)
                {
                    return;
                }

                if (!taskBox.isOpenPanel)
                {
                    if (PanelTween.transform.localPosition.x > -10f)
                        PanelTween.PlayForward();
                    else
                        PanelTween.PlayReverse();
                }
                else
                {
                    PanelTween.PlayReverse();
                }
            };
        }

        CurrentTimes = 0;
        CurrentState = 0;
        m_TimeCountting = false;
        m_TitleLb.text = Localization.Get("STR_HUODONGXINXI");
    }

    /// <summary>
    /// The field initializer sets this to BossFamily and nothing in this class changes it.
    /// </summary>
    public SceneUIClasses SceneCode
    {
        get { return m_SceneCode; }
    }

    public void SetInfoPanelVisible(bool visible)
    {
        // Unity's overloaded bool check also skips a destroyed object, not only a null one.
        if (m_InfoPanel)
        {
            m_InfoPanel.SetActive(visible);
        }
    }

    // 信息插入
    private void Insert(ListView<BossData> list, BossData data)
    {
        // With a null list the data is dropped without notice.
        if (list == null)
        {
            return;
        }

        if (list.Count == 0)
        {
            list.Add(data);
        }
        else
        {
            // Finds the first entry that should follow data. The order is Level ascending, then
            // ExtensionID ascending, and an exact match goes before its twin. For levels [10, 20]
            // and a level-15 boss, index 0 is skipped (10 < 15) and index 1 stops the scan, giving
            // [10, 15, 20]. If no entry should follow, index stays at Count and data is appended.
            int index = list.Count;
            for (int i = 0; i < list.Count; i++)
            {
                BossData target = list[i];
                if (target.Level < data.Level)
                {
                    continue;
                }

                if (target.Level == data.Level && target.ExtensionID < data.ExtensionID)
                {
                    continue;
                }

                index = i;
                break;
            }

            MonsterVO monster = ConfigVO<MonsterVO>.Instance.GetData(data.ExtensionID);

            list.Insert(index, data);
        }
    }

    // boss信息
    public void ShowMiWangBossInfo(Dictionary<int, BossData> bossInfoDict)
    {
        // Stays false unless a non-empty list changes size, so the scroll view otherwise keeps its
        // position; a null dictionary changes nothing.
        bool update = false;
        if (bossInfoDict != null)
        {
            //已经将附加信息过滤掉
            ListView<BossData> LBRBossList = new ListView<BossData>();
            using (var enumerator = bossInfoDict.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BossData data = enumerator.Current.Value;
                    // Only bosses on the player's current map with both KillMonsterName and
                    // NextTime empty are listed; the dictionary keys are ignored.
                    if (data.MapCode == Global.Data.roleData.MapCode && string.IsNullOrEmpty(data.KillMonsterName) && string.IsNullOrEmpty(data.NextTime))
                    {
                        Insert(LBRBossList, data);
                    }
                }
            }

            if (LBRBossList.Count > 0 && m_BossItemInfo != null)
            {
                if (m_NoBossObj != null)
                {
                    m_NoBossObj.SetActive(false);
                }

                update = LBRBossList.Count != activeCount;
                activeCount = LBRBossList.Count;

                // With 3 rows and 5 bosses, 2 template clones are added. With 5 rows and 3 bosses
                // none are added, and the extra rows stay hidden.
                int needCount = LBRBossList.Count - m_BossItemInfo.Count;
                for (int i = 0; i < needCount; i++)
                {
                    GameObject itemObj = NGUITools.AddChild(m_Grid.gameObject, m_MonsterInfoItem);
                    BossJiTanInfoMonsterItem itemInfo = itemObj.GetComponent<BossJiTanInfoMonsterItem>();
                    m_BossItemInfo.Add(itemInfo);
                }
                m_Grid.Reposition();

                // All rows are hidden before refilling, so rows beyond the current boss count stay
                // off.
                m_BossItemInfo.ForEach((ui) =>
                {
                    ui.gameObject.SetActive(false);
                });

                for (int i = 0; i < LBRBossList.Count; i++)
                {
                    MonsterVO monsterVo = ConfigVO<MonsterVO>.Instance.GetData(LBRBossList[i].ExtensionID);
                    // A boss without monster config leaves its row at index i hidden, so each row
                    // keeps its sorted index instead of closing the gap.
                    if (monsterVo != null)
                    {
                        BossJiTanInfoMonsterItem itemInfo = m_BossItemInfo[i];
                        itemInfo.gameObject.SetActive(true);
                        itemInfo.icon.ShowImage(PathUtils.GetBossIconString(monsterVo.PicCode));
                        itemInfo.nameLb.text = monsterVo.SName;
                        itemInfo.levelLb.text = "Lv" + LBRBossList[i].Level;
                        // Assigning the handler, rather than adding one, keeps a single click
                        // handler per row across repeated updates.
                        UIEventListener.Get(itemInfo.gameObject).onClick = OnMonsterItemClick;
                        itemInfo.monsterVo = monsterVo;

                        // Dividing as double gives the health fraction, e.g. 2500 of 10000 gives
                        // 0.25.
                        itemInfo.bloodProgress.value = (float)((double)LBRBossList[i].NewBlood / monsterVo.MaxLife);
                    }
                }
            }
            else
            {
                if (m_NoBossObj != null)
                {
                    m_NoBossObj.SetActive(true);
                }

                if (m_BossItemInfo != null)
                {
                    m_BossItemInfo.ForEach((ui) =>
                    {
                        ui.gameObject.SetActive(false);
                    });
                }
            }
        }

        // The scroll view goes back to its start only when the row count changed.
        if (update)
        {
            m_ContentObj.ResetPosition();
        }
    }

    private void OnMonsterItemClick(GameObject go)
    {
        // Only one row is highlighted at a time: every highlight is cleared before the clicked
        // row's is shown.
        m_BossItemInfo.ForEach((ui) =>
        {
            ui.selectedGo.SetActive(false);
        });
        BossJiTanInfoMonsterItem item = go.GetComponent<BossJiTanInfoMonsterItem>();
        if (item != null)
        {
            item.selectedGo.SetActive(true);
        }

        // If the clicked object has no row component or no monster, TargetNpcID keeps its previous
        // value, and the path below leads to that earlier target.
        if (item != null && item.monsterVo != null)
        {
            Global.Data.TargetNpcID = item.monsterVo.ID;
        }

        int roleMapCode = Global.Data.roleData.MapCode;
        Point pt = ConfigMap.GetMonsterPointByID(roleMapCode, Global.Data.TargetNpcID);
        // A -1 in either coordinate is treated as no point found on this map, so an error message
        // is shown and no path is started.
        if (pt.X == -1 || pt.Y == -1)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")), 0, -1, -1, 0, 10000);
            return;
        }
        // Walks the player to the point with the kill-monster action attached.
        Global.Data.GameScene.AutoFindRoad(roleMapCode, pt, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1, true);
    }

    /// <summary>
    /// Counts CurrentTimes down once a second and shows it. The count stops at zero, but the loop
    /// keeps running until the coroutine is stopped.
    /// </summary>
    IEnumerator TickTic()
    {
        while (true)
        {
            if (CurrentTimes > 0)
            {
                CurrentTimes--;
                m_LblTimeTic.text = UIHelper.FormatSecs1(CurrentTimes);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    private SceneStates sceneState
    {
        set
        {
            // Each state picks a localized countdown label with a {0} slot that UpdateOneSec
            // fills; unknown states fall back to the dungeon text, and None keeps the previous
            // format.
            switch (value)
            {
                case SceneStates.None:
                    break;
                case SceneStates.Enter:
                    TimeString = TMUITool.GetStringByLocalization("STR_COPY_RUCHANG_COUTDOWN") + " {0}";
                    break;
                case SceneStates.Clear:
                    TimeString = TMUITool.GetStringByLocalization("STR_COPY_QINGCHANG_COUTDOWN") + " {0}";
                    break;
                case SceneStates.FuBen:
                    TimeString = TMUITool.GetStringByLocalization("STR_COPY_FUBEN_COUTDOWN") + " {0}";
                    break;
                case SceneStates.Next:
                    TimeString = TMUITool.GetStringByLocalization("STR_COPY_XIACENG_COUTDOWN") + " {0}";
                    break;
                case SceneStates.Remain:
                    TimeString = TMUITool.GetStringByLocalization("STR_COPY_SHENGYUSHIJIAN_COUTDOWN") + " {0}";
                    break;
                case SceneStates.Task:
                    TimeString = TMUITool.GetStringByLocalization("STR_COPY_ZHANDOU_COUTDOWN") + " {0}";
                    break;
                default:
                    TimeString = TMUITool.GetStringByLocalization("STR_COPY_FUBEN_COUTDOWN") + " {0}";
                    break;
            }

            // Counting runs for every state except None.
            m_TimeCountting = (value != SceneStates.None);
        }
    }

    public string FubenEndTime
    {
        get { return m_LblTimeTic.text; }
        set { m_LblTimeTic.text = value; }
    }

    bool m_TimeCountting;
    /// <summary>
    /// Seconds gathered toward the next UpdateOneSec call.
    /// </summary>
    float m_deltaTime2;

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (m_TimeCountting)
        {
            m_deltaTime2 += deltaTime;
            // Subtracting 1 keeps the remainder: two frames of 0.6 s reach 1.2, fire once and
            // carry 0.2. Each frame makes at most one call, so a long frame is caught up over the
            // following frames.
            if (m_deltaTime2 >= 1f)
            {
                m_deltaTime2 -= 1.0f;
                UpdateOneSec();
            }
        }

    }

    /// <summary>
    /// 更新1秒动作。
    /// </summary>
    private void UpdateOneSec()
    {
        long ticks = Global.GetCorrectLocalTime();
        //副本正在倒时
        if (ticks < EndTicks)
        {
            // Integer division truncates, so 125,900 ms left shows as 125 s, which under 3600 uses
            // FormatSecsMS.
            long arg = (EndTicks - ticks) / 1000;
            string passTm = string.Empty;

            if (arg < 3600)
            {
                passTm = UIHelper.FormatSecsMS(arg);
            }
            else
            {
                passTm = UIHelper.FormatSecs2(arg);
            }

            FubenEndTime = string.Format(Global.GetLang(TimeString), "[7ae47a]" + passTm);
        }
        else
        {
            // The timeout only fires once a real window has been set. With both bounds equal, as
            // when both are still 0 before any RefreshFuBenMapInfo call, the label is left as it
            // is.
            if (EndTicks > StartTicks)
            {
                FubenEndTime = string.Format(Global.GetLang(TimeString), "[7ae47a]00:00");
                OnTimeOut();
            }
        }
    }

    public void OnTimeOut(int i = 0)
    {
        // Counting stops before closing, so Update makes no further calls.
        m_TimeCountting = false;
        GameInstance.Game.SpriteRunNPCScript(1000000, 10);
        Close();
    }

    public void RefreshFuBenMapInfo(int roleID, int fuBenID, double startTicks, double endTicks,
        int killedNormalNum, int totalNormalNum, int killedBossNum, int totalBossNum, int nStroyCopyMapInfo = 0)
    {

        // The doubles are truncated to whole milliseconds.
        StartTicks = (long)startTicks;
        EndTicks = (long)endTicks;

        long limitTime = Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;
        // 通关倒时.
        if (EndTicks >= StartTicks)
        {
            // An endTicks at or after startTicks marks a cleared dungeon. CurrentState 4 lets
            // Leave skip its confirmation, and a 60-second exit countdown starts from the end
            // time.
            CurrentState = 4;

            sceneState = SceneStates.Clear;
            StartTicks = EndTicks;
            EndTicks = StartTicks + 60 * 1000;  // 增加了副本通关倒计时。
        }
        else // 剩余倒时
        {
            // Otherwise the window is the map's time limit counted from startTicks: a 30-minute
            // limit gives 1800 s and EndTicks = start + 1,800,000.
            EndTicks = StartTicks + limitTime * 1000;
            sceneState = SceneStates.FuBen;
        }

        // Set here as well, although both branches above already enable counting through the
        // sceneState setter.
        m_TimeCountting = true;
    }
}

/// <summary>
/// Holds the widgets of one boss row, which ShowMiWangBossInfo reaches through GetComponent on each
/// clone. monsterVo is filled there and read by OnMonsterItemClick to choose the target.
/// </summary>
public class BossJiTanInfoMonsterItem : MonoBehaviour
{
    public ShowNetImage icon;
    public UILabel nameLb;
    public UILabel levelLb;
    public UIProgressBar bloodProgress;
    public GameObject selectedGo;
    public MonsterVO monsterVo;

    void Start()
    {

    }
}
