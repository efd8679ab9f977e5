/*
 * Drives the side panel shown inside a wave-based instance: it picks the config row that fits the
 * role's level, then shows a countdown, the wave targets, the drop-bonus rows and a score row, and
 * finally opens the settlement window. Server updates arrive through the public Handle* methods.
 * If they arrive before the UI is built, they wait in the static saveData cache and
 * RefreshSaveData replays them once loading finishes. Update refreshes the countdown every half
 * second and opens the settlement window two seconds after ShowPickUpPanel. TimeDown watches for
 * expiry. All of these share yongZheTaskData, curInfo and CurrentRunTimes.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.Drawing;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using AldaRix.Common;
using Server.Data;
using AldaRix.Tools;

/// <summary>
/// Window logic for the instance panel; it uses the UI lookup, open and close hooks of its base
/// class.
/// </summary>
public class YongZheTaskLogic : SelroRel
{
    #region UI组件

    /// <summary>
    /// Child node names that GetComponent looks up in the loaded panel prefab; renaming a node in
    /// the prefab needs the matching string changed here.
    /// </summary>
    protected const string Btn_Leave = "Btn_Leave";
    protected const string Btn_Hide = "Btn_Hide";
    protected const string TimePanel = "TimePanel";
    protected const string InfoPanel = "InfoPanel";
    protected const string TweenPositon = "TweenPositon";
    protected const string item1 = "item1";
    protected const string item2 = "item2";
    protected const string BossComing = "BossComing";
    protected const string item3 = "item3";
    protected const string item4 = "item4";
    protected const string item5 = "item5";
    protected const string item6 = "item6";
    protected const string item7 = "item7";
    protected const string n_bg = "bg";
    private const string PickupLabel = "PickupLabel";
    private const string PickupPanel = "PickupPanel";
    private const string BloodCastTaskCollider = "BloodCastTaskCollider";
    private const string YinDao_XueSe = "YinDao_XueSe";
    private const string ChooseSpr = "ChooseSpr";


    private UILabel m_PickupLabel;      //副本结算界面，所有金钱を取得
    protected TMButton m_Btn_Leave;
    protected TMButton m_Btn_Hide;
    protected GameObject m_TimePanel;
    public GameObject m_InfoPanel;
    protected GameObject m_TweenPositon;
    protected GameObject m_item1;
    protected GameObject m_item2;
    protected GameObject m_BossComing;
    protected GameObject m_item3;
    protected GameObject m_item4;
    protected GameObject m_item5;
    protected GameObject m_item6;
    protected GameObject m_item7;
    private TweenPosition PanelTween;
    private TweenPosition ButtonTween;
    protected UISprite m_bg;
    private GameObject m_BloodCastTaskCollider;
    private GameObject m_YinDao_XueSe;
    private UISprite m_ChooseSpr;
    private UITable m_TimeLbTable;
    private GameObject m_PickupPanel;

    #endregion

    /// <summary>
    /// Runtime state of the current run. LoadStaticInfo creates it if it is missing, and nearly
    /// every method reads or writes it.
    /// </summary>
    public YongZheTaskData yongZheTaskData;
    bool isShow = false;        //判断是首都是否出现了，boss即将出现的图标
    private bool isShowPickPanel = false;      //判断结算面板展示了之后，就不再提示超时了
    ActivityJieSuanData curFuBenTongGuanData = null;

    /// <summary>
    /// The six info rows that ShowBloodCastInfo addresses by index: 0 is item1 (countdown), 1 is
    /// item3, 2 is item4, 3 is item5, 4 is item6 and 5 is item7 (score); item2 is not in the list.
    /// </summary>
    Transform[] thirdTrans = new Transform[6];

    bool isShowOverTip = false;      //提示运行，但是未通关的提示，

    /// <summary>
    /// Target type of the last tip shown by HandleSceneTaskStatus, so the same tip is not shown
    /// again while the type stays the same.
    /// </summary>
    int currTipsIndex = 0;

    /// <summary>
    /// Config row picked by LoadStaticInfo for the role's level. The click handler,
    /// HandleSceneTaskStatus and HandleSceneStateInfo read positions, monster ids and target texts
    /// from it.
    /// </summary>
    private BloodCastleInfoVO curInfo = null;

    /// <summary>
    /// Absolute time in milliseconds that Update counts down to; HandleSceneTimeInfo sets it only
    /// for the Clear, None and Task states.
    /// </summary>
    long CurrentRunTimes = 0;  //引用结束时间

    public static YongZheTaskSaveData saveData = null;  //动态信息的缓存，副本一开始界面没初始化时缓存下来

    public YongZheTaskLogic() : base() { }

    #region 界面基础组件相关方法

    /// <summary>
    /// Looks up every child widget by name and fills thirdTrans in row order. It then wires the
    /// three interactive controls: the target collider, the leave button and the hide toggle. It
    /// must run before any ShowBloodCastInfo call, because that method dereferences the rows and
    /// m_TimeLbTable.
    /// </summary>
    private void GetComponent()
    {
        m_PickupPanel = GetGameObject(PickupPanel);
        m_PickupLabel = GetLabel(PickupLabel);
        m_Btn_Leave = GetTMButton(Btn_Leave);
        m_Btn_Hide = GetTMButton(Btn_Hide);
        m_TimePanel = GetGameObject(TimePanel);
        m_InfoPanel = GetGameObject(InfoPanel);
        m_TweenPositon = GetGameObject(TweenPositon);
        m_item1 = GetGameObject(item1);
        m_item2 = GetGameObject(item2);
        m_BossComing = GetGameObject(BossComing);
        m_item3 = GetGameObject(item3);
        m_item4 = GetGameObject(item4);
        m_item5 = GetGameObject(item5);
        m_item6 = GetGameObject(item6);
        m_item7 = GetGameObject(item7);
        thirdTrans[0] = m_item1.transform;
        thirdTrans[1] = m_item3.transform;
        thirdTrans[2] = m_item4.transform;
        thirdTrans[3] = m_item5.transform;
        thirdTrans[4] = m_item6.transform;
        thirdTrans[5] = m_item7.transform;
        PanelTween = m_TweenPositon.GetComponent<TweenPosition>();
        ButtonTween = m_Btn_Hide.GetComponent<TweenPosition>();
        m_bg = GetSprite(n_bg);
        m_TimeLbTable = m_item1.GetComponent<UITable>();
        m_BloodCastTaskCollider = GetGameObject(BloodCastTaskCollider);
        m_YinDao_XueSe = GetGameObject(YinDao_XueSe);
        m_ChooseSpr = GetSprite(ChooseSpr);

        #region UI控件方法绑定

        //3个组件需要添加点击功能
        //1.怪物追踪
        UIEventListener.Get(m_BloodCastTaskCollider).onPress += (s, d) =>
        {
            // The highlight sprite follows the press state: it is shown while pressed and hidden
            // on release.
            m_ChooseSpr.gameObject.SetActive(d);
        };
        UIEventListener.Get(m_BloodCastTaskCollider).onClick = (s) =>
        {
            // The current wave chooses the destination. Waves 1 and 3 walk to the first and second
            // "x,y" entries of the '|'-separated TargetPoint. Waves 2 and 4 walk near the gate or
            // crystal position and set TargetNpcID. Any other wave value does nothing.
            if (yongZheTaskData.curBoCi == 1)
            {
                //杀死怪物
                if (curInfo != null)
                {
                    // For example, a TargetPoint of "100,200|300,400" gives (100,200) here and
                    // (300,400) for wave 3.
                    string pos = curInfo.TargetPoint.Split('|')[0];
                    Point targetPoint = new Point(int.Parse(pos.Split(',')[0]), int.Parse(pos.Split(',')[1]));
                    // The locked target and the "attacking me" monster are cleared before
                    // path-finding, so the walk starts with no target held.
                    PlayZone.GetInstance().scene.Leader.LockedSpriteID = 0;
                    Global.LockedSpriteID = 0;
                    Global.Data.GameScene.AttackingMeMonsterID = -1;
                    Global.Data.GameScene.AutoFindRoad(Global.Data.roleData.MapCode, targetPoint, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1,true);
                }
            }
            else if (yongZheTaskData.curBoCi == 2)
            {
                //move to gate 
                if (curInfo != null)
                {
                    string pos = curInfo.GatePos;
                    // The destination is offset from the gate position: a GatePos of "1000,500"
                    // gives a target of (660,480).
                    Point targetPoint = new Point((int.Parse(pos.Split(',')[0]) - 340), int.Parse(pos.Split(',')[1]) - 20);
                    Global.Data.TargetNpcID = curInfo.GateID;
                    PlayZone.GetInstance().scene.Leader.LockedSpriteID = 0;
                    Global.LockedSpriteID = 0;
                    Global.Data.GameScene.AttackingMeMonsterID = -1;
                    // 寻路2   去杀人
                    Global.Data.GameScene.AutoFindRoad(Global.Data.roleData.MapCode, targetPoint, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1,true);
                }
            }
            else if (yongZheTaskData.curBoCi == 3)
            {
                //杀死怪物
                if (curInfo != null)
                {
                    // para
                    string pos = curInfo.TargetPoint.Split('|')[1];
                    Point targetPoint = new Point(int.Parse(pos.Split(',')[0]), int.Parse(pos.Split(',')[1]));
                    PlayZone.GetInstance().scene.Leader.LockedSpriteID = 0;
                    Global.LockedSpriteID = 0;
                    Global.Data.GameScene.AttackingMeMonsterID = -1;
                    Global.Data.GameScene.AutoFindRoad(Global.Data.roleData.MapCode, targetPoint, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1,true);
                }
            }
            else if (yongZheTaskData.curBoCi == 4)
            {
                //move to jingtai
                if (curInfo != null)
                {
                    string pos = curInfo.CrystalPos;
                    // Same offset as the gate: 340 to the left and 20 up from CrystalPos.
                    Point targetPoint = new Point((int.Parse(pos.Split(',')[0]) - 340), int.Parse(pos.Split(',')[1]) - 20);
                    Global.Data.TargetNpcID = curInfo.CrystalID;
                    PlayZone.GetInstance().scene.Leader.LockedSpriteID = 0;
                    Global.LockedSpriteID = 0;
                    Global.Data.GameScene.AttackingMeMonsterID = -1;
                    // 寻路2   去杀人
                    Global.Data.GameScene.AutoFindRoad(Global.Data.roleData.MapCode, targetPoint, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1,true);
                }
            }
        };
        //2.tuichu xueseyongzhetiansh
        m_Btn_Leave.MouseLeftButtonUp = (s) =>
        {
            // Before the Task state the player is asked to confirm leaving; from Task onward the
            // exit script runs at once.
            if (yongZheTaskData.sceneState < SceneStates.Task)
            {
                TMUITool.MessageBox((string)TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (s1) =>
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);      // 10 代表 退出副本
                    Close();
                });
            }
            else
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);      // 10 代表 退出副本
                Close();
            }
        };

        //3.隐藏
        m_Btn_Hide.MouseLeftButtonUp = (s) =>
        {
            // An x above -10 counts as "panel visible". PlayForward slides the panel and the
            // button out and PlayReverse brings them back, and the button sprite is swapped to
            // match each direction.
            if (PanelTween.transform.localPosition.x > -10)
            {
                PanelTween.PlayForward();
                ButtonTween.PlayForward();
                m_Btn_Hide.GetComponentInChildren<UISprite>().spriteName = "XinXiShouQi";
                m_Btn_Hide.GetComponentInChildren<UISprite>().MakePixelPerfect();
            }
            else
            {
                PanelTween.PlayReverse();
                ButtonTween.PlayReverse();
                m_Btn_Hide.GetComponentInChildren<UISprite>().spriteName = "ZuoCe_HuiLa";
                m_Btn_Hide.GetComponentInChildren<UISprite>().MakePixelPerfect();
            }
        };

        #endregion
    }

    //加载初始数据
    private void LoadStaticInfo()
    {
        isShow = false;
        if (yongZheTaskData == null) { yongZheTaskData = new YongZheTaskData(); }
        //此处，由于等级超过配表中最高的血色副本，所以现在取最后一个血色副本数据
        int tmp = ConfigVO<BloodCastleInfoVO>.Instance.GetDataList()[0].MinLevel;
        BloodCastleInfoVO last = null;
        foreach (var info in ConfigVO<BloodCastleInfoVO>.Instance.GetDataList())
        {
            last = info;
            //如果配置数据 minLevel + minChange 位于当前等级和转生中, 应用此配置数据
            int minLevel = info.MinLevel;
            int maxLevel = info.MaxLevel;
            int minChange = info.MinChangeLife;
            int maxChange = info.MaxChangeLife;

            // Level and rebirth count are folded into one number: level 80 with 2 rebirths gives
            // 280. A row with MinLevel 50 / MinChangeLife 2 and MaxLevel 100 / MaxChangeLife 2
            // covers 250 to 300, so it matches.
            int curLevel = Global.Data.roleData.Level + Global.Data.roleData.ChangeLifeCount * 100;
            int minL = minLevel + minChange * 100;
            int maxL = maxLevel + maxChange * 100;
            // If no row matches, the last row of the config is used.
            if ((curLevel >= minL && curLevel <= maxL) || curLevel < tmp)
            {
                yongZheTaskData.totalBoCi = info.Waves;
                curInfo = info;
                // Clearing last tells the fallback after the loop that a row was found.
                last = null;
                break;
            }
        }
        if (last != null)
        {
            yongZheTaskData.totalBoCi = last.Waves;
            curInfo = last;
        }
    }
    private void RequesYongZheTaskInfo()
    {
        // Asks the server for this activity's state; the replies come back through the Handle*
        // methods.
        GameInstance.Game.QueryActivitySomeInfo(1);
    }

    /// <summary>
    /// Hides the hint text, stops coroutines on the panel and hides the boss warning, so nothing
    /// stays visible after Close.
    /// </summary>
    private void Reset()
    {
        SystemHelpPart.ShowHintTextNoTarget(false, null, 3);
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        ShowBossComing(false);
    }

    //刷新可能未传输的数据
    public void RefreshSaveData()
    {
        // Each field of the cache is reset to -1 or null once it has been applied, which stops it
        // from being applied twice. The first block sets the time and then the target list. The
        // second block applies a time that arrived without targets; it does not run again after
        // the first block, because the first block resets backtime.
        if (saveData != null)
        {
            if (saveData.mapCode >= 0 && saveData.backtime >= 0 && saveData.ext != null)
            {
                if (saveData.copyState > 1)
                {
                    // backtime is in seconds and is turned into an absolute end time in
                    // milliseconds: 30 gives now + 30000. A copyState above 1 maps to Task, and
                    // anything else maps to Enter.
                    HandleSceneTimeInfo(SceneStates.Task, Global.GetCorrectLocalTime(), Global.GetCorrectLocalTime() + saveData.backtime * 1000);
                }
                else
                {
                    HandleSceneTimeInfo(SceneStates.Enter, Global.GetCorrectLocalTime(), Global.GetCorrectLocalTime() + saveData.backtime * 1000);
                }
                // HandleSceneStateInfo builds the Targets array, so it must run before
                // HandleSceneTaskStatus below, which indexes into that array.
                HandleSceneStateInfo(0, saveData.mapCode, saveData.backtime, saveData.ext);
                saveData.mapCode = -1;
                saveData.backtime = -1;
                saveData.ext = null;
            }
            if (saveData.backtime >= 0 ) {
                if (saveData.copyState > 1)
                {
                    HandleSceneTimeInfo(SceneStates.Task, Global.GetCorrectLocalTime(), Global.GetCorrectLocalTime() + saveData.backtime * 1000);
                }
                else
                {
                    HandleSceneTimeInfo(SceneStates.Enter, Global.GetCorrectLocalTime(), Global.GetCorrectLocalTime() + saveData.backtime * 1000);
                }
                saveData.backtime = -1;
            }
            if (saveData.value >= 0 && saveData.type >= 0)
            {
                // Replays the last target progress and treats the same type value as the current
                // wave.
                HandleSceneTaskStatus(saveData.type, saveData.value, saveData.state);
                HandleBoCi(saveData.type);
                saveData.type = -1;
                saveData.value = -1;
            }
            saveData = null;
        }
    }

    /// <summary>
    /// Replays cached server data first, then fills the drop-bonus rows. A team picks the
    /// comma-separated probability entry for its member count: "10,20,30" with 2 members shows
    /// "20%". A solo player uses the first entry. Row 4 (item6) is then hidden in both branches.
    /// </summary>
    private void RefreshStaticUI()
    {
        RefreshSaveData();
        RefreshBoCi();
        string bloodCastleDropProbability = ConfigSystemParam.GetSystemParamByName("BloodCastleDropProbability");
        string dropUpStr = ConfigSystemParam.GetSystemParamByName("TeamDropUp");
        if (Global.Data.CurrentCopyTeamData != null)
        {
            int memberCount = Global.Data.CurrentCopyTeamData.MemberCount;
            if (!string.IsNullOrEmpty(bloodCastleDropProbability))
            {
                String[] pro = bloodCastleDropProbability.Split(',');
                if (pro != null && pro.Length >= memberCount)
                {
                    ShowBloodCastInfo(4, pro[memberCount - 1] + "%");
                }
            }
            if (!string.IsNullOrEmpty(bloodCastleDropProbability))
            {
                String[] pro = bloodCastleDropProbability.Split(',');
                if (pro != null && pro.Length >= memberCount)
                {
                        ShowBloodCastInfo(3, pro[memberCount - 1] +"%");
                }
            }


            if (thirdTrans.Length > 4)
            {
                Transform point = thirdTrans[4];
                if (point != null)
                {
                    point.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // 自己攻略加成
            if (!string.IsNullOrEmpty(bloodCastleDropProbability))
            {
                string[] pro = bloodCastleDropProbability.Split(',');
                if (pro != null && pro.Length > 0)
                {
                    ShowBloodCastInfo(4, pro[0] + "%");
                }
            }
            if (!string.IsNullOrEmpty(dropUpStr))
            {
                if (!string.IsNullOrEmpty(bloodCastleDropProbability))
                {
                    string[] pro = bloodCastleDropProbability.Split(',');
                    if (pro != null && pro.Length > 0)
                    {
                        ShowBloodCastInfo(3, pro[0] +"%");
                    }
                }
            }

            if (thirdTrans.Length > 4)
            {
                Transform point = thirdTrans[4];
                if (point != null)
                {
                    point.gameObject.SetActive(false);
                }
            }
        }
    }

    //让第几波boss, 最后一波不改变索引  提示boss马上就要来了
    private void RefreshBoCi()
    {
        // Once the current wave reaches the total, the boss warning is dismissed.
        if (yongZheTaskData.curBoCi >= yongZheTaskData.totalBoCi)
        {
            ShowBossComing(false);
        }
    }

    /// <summary>
    /// Showing plays once per LoadStaticInfo, because the isShow guard is reset only there; the
    /// tween's finish callback hides the object again. Hiding destroys the TweenColor component,
    /// but only while it is still enabled.
    /// </summary>
    private void ShowBossComing(bool show = true)
    {
        if (show)
        {
            if (m_BossComing == null || m_BossComing.activeSelf || isShow) return;
            isShow = true;
            m_BossComing.SetActive(true);
            TweenColor tween = m_BossComing.GetComponent<TweenColor>();
            if (tween != null)
            {
                tween.AddOnFinished(() =>
                {
                    m_BossComing.SetActive(false);
                });
                tween.ResetMFactor();
                tween.PlayForward();
            }
        }
        else
        {
            if (m_BossComing == null || !m_BossComing.activeSelf) return;
            TweenColor tween = m_BossComing.GetComponent<TweenColor>();
            if (null != tween && tween.enabled)
            {
                UnityEngine.Object.Destroy(tween);
                m_BossComing.SetActive(false);
            }
        }
    }

    //最后一波怪物提示，  此处补充一条，如果是最后一波怪物，就不让屏幕收缩了
    private void ShowLastBossTip(int lastCount)
    {
        // Hints only at 10, 5, 3, 2 and 1 remaining; 10 uses display mode 3 and the others use
        // mode 1.
        if (lastCount == 1 || lastCount == 2 || lastCount == 3 || lastCount == 5 || lastCount == 10)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_BENBOSHENGYU5061") + lastCount + Localization.Get("STR_ZHIGUAI5062"), lastCount == 10 ? 3 : 1);
        }
    }

    //根据血色副本的状态判断是否显示计时  倒计时
    private void ChangeTimeString()
    {
        // The countdown runs in every state except None.
        yongZheTaskData.TimerEnabled = (yongZheTaskData.sceneState != SceneStates.None);
    }

    //血色副本通关结算
    private void ShowCopyJieSuan(ActivityJieSuanData fuBenTongGuanData)
    {
        // The cache is dropped so no stale update is replayed after the run has ended.
        saveData = null;
        SystemHelpPart.ShowHintTextNoTarget(false, null, 3);
        if (fuBenTongGuanData != null)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true, false, true, true);
            CopyJieSuanUILogic jieSuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
            // Everything below runs only if the settlement window actually opened.
            if (jieSuanUILogic.isOpen())
            {
                JieSuanData data = new JieSuanData();
                string rewardInfo = string.Empty;
                if (!string.IsNullOrEmpty(fuBenTongGuanData.SMyAwardParam1) || !string.IsNullOrEmpty(fuBenTongGuanData.SMyAwardParam2))
                {
                    rewardInfo = fuBenTongGuanData.SMyAwardParam1 + "|" + fuBenTongGuanData.SMyAwardParam2;
                }

                // BloodCastleExp holds the diamond cost of the double and triple reward as
                // "double,triple"; BloodExpGoods is parsed but not read further here.
                string[] conConsume = ConfigSystemParam.GetSystemParamByName("BloodExpGoods").Split(',');
                string[] consume = ConfigSystemParam.GetSystemParamByName("BloodCastleExp").Split(',');
                data.ShuangBeiXiaoHaoZuanShiNum = Global.SafeConvertToInt32(consume[0]);//双倍消耗的钻石数量;
                data.SanBeiXiaoHaoZuanShiNum = Global.SafeConvertToInt32(consume[1]);//三倍消耗的钻石数量;
                data.CenterBtnName = Localization.Get("STR_LINGQUJIANGLI2395");//默认按钮
                // The run counts as won when IMyAwardParam1 is non-zero; params 2 and 3 carry the
                // experience and gold.
                data.IsWin = (fuBenTongGuanData.IMyAwardParam1 != 0);
                data.JingYanRewardNum = Convert.ToInt32(fuBenTongGuanData.IMyAwardParam2);
                data.JinBiRewardNum = Convert.ToInt32(fuBenTongGuanData.IMyAwardParam3);
                DataStatistics.g_GetExp = data.JingYanRewardNum;
                DataStatistics.g_GetMoney = data.JinBiRewardNum;
                DataStatistics.g_GetMoney2 += data.JinBiRewardNum;
                data.ItemRewardList = UIHelper.ParseRewardGoodsList(rewardInfo);
                data.ActivityData = fuBenTongGuanData;
                // state 2 asks for the double reward and state 3 for the triple. If the role has
                // too few diamonds, the item count for the id in ZhiHuiShenQuan[0] is checked
                // against [1] for double or [2] for triple. If that also falls short, the currency
                // guide opens and no claim is sent. Example: a double cost of 50 with 30 diamonds
                // makes the item check decide.
                data.OneBtnCallBack = (state) =>
                {
                    if (state > 1)
                    {
                        if (state == 2)
                        {
                            if (data.ShuangBeiXiaoHaoZuanShiNum > Global.Data.roleData.UserMoney)
                            {
                                string[] str = ConfigSystemParam.GetSystemParamByName("ZhiHuiShenQuan").Split(',');
                                int curCount = GoodsManager.GetTotalGoodsCountByID(Global.SafeConvertToInt32(str[0]));
                                if (curCount < Global.SafeConvertToInt32(str[1]))           //--------策划配表为2个
                                {
                                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (state == 3)
                            {
                                if (data.SanBeiXiaoHaoZuanShiNum > Global.Data.roleData.UserMoney)
                                {
                                    string[] str = ConfigSystemParam.GetSystemParamByName("ZhiHuiShenQuan").Split(',');
                                    int curCount = GoodsManager.GetTotalGoodsCountByID(Global.SafeConvertToInt32(str[0]));
                                    if (curCount
                                        < Global.SafeConvertToInt32(str[2]))          //--------策划配表为3个
                                    {
                                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    // Reached for states 0 and 1 and for any affordable multiplier; the server
                    // then grants the reward.
                    GameInstance.Game.SpriteGetBloodcastleAwardCmd(state);
                };
                jieSuanUILogic.ShowJieSuanPanelType4(data);
                // Stops the countdown so TimeDown does not trigger the expiry logic under the
                // settlement window.
                yongZheTaskData.TimerEnabled = false; //停止计时
            }
        }
    }

    //刷新游戏过程中的显示面板，
    public void ShowBloodCastInfo(int index, string strTmp)
    {
        // Indexes outside thirdTrans are ignored. Each row writes strTmp into child 1. Row 0 also
        // sets child 0 to the start or end countdown caption, relays out the table and widens the
        // background to fit, with a minimum width of 192.
        if (thirdTrans.Length > index)
        {
            //开始倒计时
            Transform thirdTran = thirdTrans[index];
            if (thirdTran != null)
            {
                if (index == 0)
                {
                    //转变显示的文字
                    UILabel first = thirdTran.GetChild(0).GetComponent<UILabel>();
                    if (first)
                    {
                        if (yongZheTaskData.sceneState == SceneStates.None)
                        {
                            first.text = Localization.Get("STR_KAISHIDAOJISHI5074");
                        }
                        else
                        {
                            first.text = Localization.Get("STR_JIESHUDAOJISHI5075");
                        }
                    }                     
                    UILabel second = thirdTran.GetChild(1).GetComponent<UILabel>();
                    if (second != null)
                    {
                        second.text = strTmp;
                    }
                    m_TimeLbTable.Reposition();
                    Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_TimeLbTable.transform);
                    // Example: a table 230.4 wide gives a background 231 wide, and a table 150
                    // wide keeps it at 192.
                    m_bg.width = Mathf.CeilToInt(Mathf.Max(192, bounds.size.x));
                }

                UILabel lb = thirdTran.GetChild(1).GetComponent<UILabel>();
                if (lb != null)
                {
                    lb.text = strTmp;
                }
            }
        }
    }

    private float tmpNum; //计时x.x 秒，不能用整数的时候  用了 Update 钟的一个倒数  精确到小数点后2位

    // Update is called once per frame
    public override void Update(float deltaTime)
    {
        // Set by ShowPickUpPanel; the settlement window opens once 2 seconds have built up in
        // jiesuan.
        if (showJieSuan)
        {
            jiesuan += deltaTime;
            if (jiesuan >= 2f)
            {
                ShowCopyJieSuan(curFuBenTongGuanData);
                showJieSuan = false;
            }
        }
        if (yongZheTaskData.TimerEnabled)
        {
            // The label is rebuilt only after at least 0.5 s has built up in tmpNum, not every
            // frame.
            if (tmpNum >= 0.5f)
            {
                //开始倒数计时
                long tStr = CurrentRunTimes / 1000 - Global.GetCorrectLocalTime() / 1000;
                if (tStr < 0) { tStr = 0; }
                ShowBloodCastInfo(0, tStr != 0 ? (tStr >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + UIHelper.FormatSecsMS(tStr, "-") + "[-]" : "00:00");
                tmpNum = 0f;

                // With 3 seconds left in the None state, an on-screen countdown starts. When it
                // ends, it shows the first stage tip and starts auto-fight.
                if (yongZheTaskData.sceneState == SceneStates.None && tStr == 3)
                {
                    SystemHelpPart.Countdown((int)tStr, (s1, e1) =>
                    {
                        SystemHelpPart.ShowHintTextNoTarget(true, GetTipsStr(0), 3);
                        Global.Data.GameScene.StartAutoFight(-1);
                    }, true);
                }
            }
            else
            {
                tmpNum += deltaTime;
            }
        }

        TimeDown();
    }
    /// <summary>
    /// 根据时间戳计算比赛剩余时间  自动参加血色
    /// </summary>
    public void TimeDown()
    {
        // Runs every frame from Update. While time remains, it may show a single "time is up, not
        // cleared" hint during Task in the last second, unless the settlement window is open.
        // After the end time, it hands off to OnTimeOut, but only when the end is later than the
        // start, so unset times do nothing.
        if (yongZheTaskData.TimerEnabled)
        {
            long nowTicks = Global.GetCorrectLocalTime();
            if (nowTicks < yongZheTaskData.EndTicks)
            {
                long secs = (yongZheTaskData.EndTicks - nowTicks) / 1000;
                string tmp;
                if (secs < 3600)
                {
                    tmp = UIHelper.FormatSecsMS(secs, "00:00");
                }
                else
                {
                    tmp = UIHelper.FormatSecs2(secs, "01:00:00");
                }

                //提示通关倒计时，再不通关真对应超时领取奖励了
                if ((yongZheTaskData.sceneState == SceneStates.Task) && (secs <= 1) && (!isShowOverTip) && (!isShowPickPanel))
                {
                    CopyJieSuanUILogic jieShuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
                    if (jieShuanLogic == null || !jieShuanLogic.isOpen())
                    {
                        isShowOverTip = true;
                        SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_SHIJIANYIDAOWEITONG5070"), 3);
                    }
                }
            }
            else 
            {
                if (yongZheTaskData.EndTicks > yongZheTaskData.StartTicks)
                {
                    OnTimeOut();
                }
            }
        }
    }

    /// <summary>
    /// Acts only in Clear. It leaves the instance unless the settlement window is open, then stops
    /// the timer. In other states it does nothing and is called again on the next frame.
    /// </summary>
    private void OnTimeOut()
    {
        if (yongZheTaskData.sceneState == SceneStates.Clear)
        {
            CopyJieSuanUILogic jieShuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
            if (jieShuanLogic == null || !jieShuanLogic.isOpen())
            {
                OnLeaveFuBenIconClick(null);
            }
            yongZheTaskData.TimerEnabled = false;
        }
    }

    /// <summary>
    /// Turns the countdown back on, so TimeDown resumes its checks.
    /// </summary>
    public void OnLeaveFuBen()
    {
        yongZheTaskData.TimerEnabled = true;
    }

    //退出副本
    private void OnLeaveFuBenIconClick(GameObject obj)
    {
        if (yongZheTaskData.sceneState < SceneStates.Task)
        {
            TMUITool.MessageBox((string)TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (s1) =>
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);      // 10 代表 退出副本
                Close();
            });
        }
        else
        {
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);      // 10 代表 退出副本
            Close();
        }
    }

    /// <summary>
    /// Finds the config row whose ID equals the current map code, splits its GuanKaTips on '|' and
    /// returns entry index. With "a|b|c" and index 1 it returns "b". An index past the end, or no
    /// matching row, gives an empty string. A "{0}" placeholder is filled only when showName is
    /// given.
    /// </summary>
    public string GetTipsStr(int index, string showName = "")
    {
        string tipsStr = string.Empty;
        DictionaryView<int, BloodCastleInfoVO> data = ConfigVO<BloodCastleInfoVO>.Instance.GetData();
        if (data != null)
        {
            DictionaryView<int, BloodCastleInfoVO>.Enumerator enumerator = data.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.ID == Global.Data.roleData.MapCode)
                {
                    String[] strs = enumerator.Current.Value.GuanKaTips.Split('|');
                    for (int i = 0; i < strs.Length; i++)
                    {
                        if (i == index)
                        {
                            tipsStr = strs[i];
                        }
                    }
                    break;
                }
            }
        }
        if (!string.IsNullOrEmpty(tipsStr))
        {
            if (tipsStr.Contains("{0}") && !string.IsNullOrEmpty(showName))
            {
                tipsStr = string.Format(tipsStr, showName);
            }
        }
        return tipsStr;
    }

    /// <summary>
    /// 刷新动态的数值信息显示界面，需要处理颜色、顺序
    /// </summary>
    /// <param name="index">显示的位置</param>
    /// <param name="info">格式字符串</param>
    /// <param name="datas">当前数值、目标数值等</param>
    public void RefreshDynamicUI(int index, string info, params object[] datas)
    {
        // The number of values decides the format. One or three are inserted as they are. With two
        // values (current, target), the current value gets a white tag if it equals the target and
        // a red tag otherwise, so 3 of 10 shows in red. Any other count displays an empty string.
        string newStr = string.Empty;
        if (datas.Length == 1)
        {
            newStr = string.Format(info, datas[0]);
        }
        else if (datas.Length == 2)
        {
            if (object.Equals(datas[0], datas[1]))
            {
                newStr = string.Format(info, "[FFFFFF]" + datas[0], datas[1]);
            }
            else
            {
                newStr = string.Format(info, "[FF0000]" + datas[0], datas[1]);
            }
        }
        else if (datas.Length == 3)
        {
            newStr = string.Format(info, datas[0], datas[1], datas[2]);
        }
        ShowBloodCastInfo(index, newStr);
    }

    /// <summary>
    /// Ticks that are zero or below leave the stored start and end unchanged, so a partial update
    /// keeps earlier values. The state is always stored, and the timer switch follows it.
    /// </summary>
    public void HandleSceneTimeInfo(SceneStates sceneState, double startTicks, double endTicks)
    {
        if (startTicks > 0)
        {
            yongZheTaskData.StartTicks = (long)(startTicks);
        }
        if (endTicks > 0)
        {
            yongZheTaskData.EndTicks = (long)(endTicks);
        }
        yongZheTaskData.sceneState = sceneState;
        ChangeTimeString();

        if (sceneState == SceneStates.Clear)
        {
            //临时加个时间的提示
            string tStr = ConfigSystemParam.GetSystemParamByName("StayTimeText");
            if (!string.IsNullOrEmpty(tStr))
            {
                // In Clear, row 1 shows the StayTimeText parameter in a red tag and row 2 shows a
                // localized unit.
                ShowBloodCastInfo(1, "[f94f4f]" + tStr);
            }
            ShowBloodCastInfo(2, Localization.Get("STR_GE5072"));
            CurrentRunTimes = (long)(endTicks);
            
        }
        else if (sceneState == SceneStates.None)
        {
            // "0/total" is shown first and is replaced by the waiting text whenever that text is
            // non-empty; a solo player gets a localized waiting text in place of the WaitTimeText
            // parameter.
            ShowBloodCastInfo(1, "0/" + yongZheTaskData.totalBoCi);
            string tStr = ConfigSystemParam.GetSystemParamByName("WaitTimeText");
            if (Global.Data.CurrentCopyTeamData == null)
                tStr = Localization.Get("STR_DENGDAIKAISHI5184");
            if (!string.IsNullOrEmpty(tStr))
            {
                ShowBloodCastInfo(1, "[f94f4f]" + tStr);
            }
            ShowBloodCastInfo(2, Localization.Get("STR_GE5072"));
            CurrentRunTimes = (long)(endTicks);
        }
        else if (sceneState == SceneStates.Task)
        {
            // In Task only the countdown target changes; the rows keep their current text.
            CurrentRunTimes = (long)endTicks;
        }

    }

    //显示捡取金钱的界面
    public void ShowPickUpPanel(ActivityJieSuanData fuBenTongGuanData)
    {
        // The hint is hidden even for null data. Non-null data is stored and the 2-second delay in
        // Update restarts from zero.
        SystemHelpPart.ShowHintTextNoTarget(false, null, 3);
        if (fuBenTongGuanData != null)
        {
            curFuBenTongGuanData = fuBenTongGuanData;
            showJieSuan = true;
            jiesuan = 0;
        }
    }

    //更新目标显示数值
    public void HandleSceneTaskStatus(int type, int num,int state = 0, string showName = "")
    {
        // type is 1-based into Targets. Index 4 (boss) and index 2 (second monster) pass a name
        // plus current and target counts, which uses the three-value format without colour. Other
        // indexes use the coloured two-value format. All of them write to row 1, and those two
        // indexes read curInfo. A new tip is shown when the type changes and state is 0, for
        // example type 3 shows GuanKaTips entry 2.
        if (type >= 1 && yongZheTaskData.Targets != null && type <= yongZheTaskData.Targets.Length)
        {
            int index = type - 1;
            yongZheTaskData.Targets[index].TargetVal = num;
            if (index == 4)
            {
                string monsterName = Localization.Get("STR_XUESETIANSHI5185");
                MonsterVO monsterInfo = ConfigVO<MonsterVO>.Instance.GetData(curInfo.BossID);
                if (monsterInfo != null)
                {
                    monsterName = monsterInfo.SName;
                }
                RefreshDynamicUI(1, yongZheTaskData.Targets[index].Desc, monsterName, num, yongZheTaskData.Targets[index].TargetNum);
            }
            else if (index == 2)
            {
                string monsterName = Localization.Get("STR_HEIWUSHI5186");
                MonsterVO monsterInfo = ConfigVO<MonsterVO>.Instance.GetData(curInfo.NeedKillMonster2ID);
                if (monsterInfo != null)
                {
                    monsterName = monsterInfo.SName;
                }
                RefreshDynamicUI(1, yongZheTaskData.Targets[index].Desc, monsterName, num, yongZheTaskData.Targets[index].TargetNum);
            }
            else
            {
                RefreshDynamicUI(1, yongZheTaskData.Targets[index].Desc, num, yongZheTaskData.Targets[index].TargetNum);
            }
            if (type >= 1)
            {
                if (currTipsIndex != type)
                {
                    if (state == 0)
                    {
                        SystemHelpPart.ShowHintTextNoTarget(true, GetTipsStr(type - 1, showName), 3);
                        currTipsIndex = type;
                    }
                }
            }
        }
    }

    // 设置出现血色特效是第几波
    public void SetTeXiaoState(bool b, int boci)
    {
        // NO1 to NO4 under the scene object "luyin" are looked up only while their cache fields
        // are null. After that only the child matching wave 1 to 4 is shown, and any other wave
        // hides all four.
        m_YinDao_XueSe.SetActive(b);
        GameObject effectGo = GameObject.Find("luyin");
        if (ObjNo1 == null)
        {
            ObjNo1 = effectGo.transform.Find("NO1").gameObject;
        }

        if (ObjNo2 == null)
        {
            ObjNo2 = effectGo.transform.Find("NO2").gameObject;
        }

        if (ObjNo3 == null)
        {
            ObjNo3 = effectGo.transform.Find("NO3").gameObject;
        }

        if (ObjNo4 == null)
        {
            ObjNo4 = effectGo.transform.Find("NO4").gameObject;
        }
        if (boci == 1)
        {
            ObjNo1.SetActive(true);
            ObjNo2.SetActive(false);
            ObjNo3.SetActive(false);
            ObjNo4.SetActive(false);

        }
        else if (boci == 2)
        {
            ObjNo1.SetActive(false);
            ObjNo2.SetActive(true);
            ObjNo3.SetActive(false);
            ObjNo4.SetActive(false);
        }
        else if (boci == 3)
        {
            ObjNo1.SetActive(false);
            ObjNo2.SetActive(false);
            ObjNo3.SetActive(true);
            ObjNo4.SetActive(false);
        }
        else if (boci == 4)
        {
            ObjNo1.SetActive(false);
            ObjNo2.SetActive(false);
            ObjNo3.SetActive(false);
            ObjNo4.SetActive(true);
        }
        else
        {
            ObjNo1.SetActive(false);
            ObjNo2.SetActive(false);
            ObjNo3.SetActive(false);
            ObjNo4.SetActive(false);
        }
    }

    //更新波数
    public void HandleBoCi(int curBoci)
    {
        // The wave effect is triggered only when the wave actually changes, so repeated updates
        // for the same wave do not replay it.
        if (curBoci != yongZheTaskData.curBoCi)
        {
            SetTeXiaoState(true, curBoci);   
        }
        yongZheTaskData.curBoCi = curBoci;
        RefreshBoCi();
    }

    //刷新结算信息
    public void HandleSceneStateInfo(int index, int mapCode, int time, int[] extData)
    {
        // Only index 0 is handled. It rebuilds Targets with one entry per extData value as the
        // goal count, and then assigns StageTarget's '|'-separated texts to those entries by
        // position. StageTarget must therefore not list more texts than extData has values.
        if (index == 0)
        {
            yongZheTaskData.Targets = new SceneTaskInfo[extData.Length];
            for (int i = 0; i < extData.Length; i++)
            {
                yongZheTaskData.Targets[i] = new SceneTaskInfo();
                yongZheTaskData.Targets[i].TargetNum = extData[i];
            }
            if (curInfo != null)
            {
                String monsterStr = curInfo.StageTarget;
                if (!string.IsNullOrEmpty(monsterStr))
                {
                    string[] strs = monsterStr.Split('|');
                    if (strs != null && strs.Length > 0)
                    {
                        for (int i = 0; i < strs.Length; i++)
                        {
                            yongZheTaskData.Targets[i].Desc = strs[i];
                        }
                    }
                }
            }
        }
    }

    //处理离线排行数据
    public void HandleRankData(List<BloodRankData> dataList)
    {
    }

    //刷新boss血条的方法
    public void RefreshBossHP(int curHp, int maxHp)
    {
 
    }

    //显示所有人的分数
    public void HandleMyScore(int jiFen)
    {
        // The score goes into row 5 (item7).
        ShowBloodCastInfo(5, jiFen.ToString());
    }

    /// <summary>
    /// Run state shared by the panel. The tick fields are milliseconds from
    /// Global.GetCorrectLocalTime, and totalBoCi comes from the chosen config row.
    /// </summary>
    public class YongZheTaskData
    {

        public SceneStates sceneState = SceneStates.None;
        public long StartTicks;
        public long EndTicks;
        public string TimeString;
        public bool TimerEnabled;
        public SceneTaskInfo[] Targets;
        int _currBoCi;
        public List<BloodRankData> rankList;
        public int totalBoCi;

        /// <summary>
        /// Current wave number; HandleBoCi writes it and the collider click reads it to pick a
        /// destination.
        /// </summary>
        public int curBoCi
        {
            get
            {
                return _currBoCi;
            }
            set
            {
                _currBoCi = value;

            }
        }
    }

    /// <summary>
    /// One stage goal: TargetNum is the goal count from the server, TargetVal the latest progress,
    /// and Desc the format string passed to RefreshDynamicUI.
    /// </summary>
    public class SceneTaskInfo
    {
        public int TargetID;
        public int TargetType;
        public int TargetVal;
        public int TargetNum;
        public string Desc;
        public int bossBloodVal;
        public int bossBloodNum;
    }

    #endregion

    #region 界面接口

    /// <summary>
    /// Seconds built up since ShowPickUpPanel; Update compares it with 2 while showJieSuan is set.
    /// </summary>
    private float jiesuan;
    private bool showJieSuan = false;
    private GameObject ObjNo1 = null;
    private GameObject ObjNo2 = null;
    private GameObject ObjNo3 = null;
    private GameObject ObjNo4 = null;
    /// <summary>
    /// Delayed diagnostic run from OnUILoadFinish; debugTimerIsInvoke records that it has fired, so
    /// Close only stops a timer that is still pending.
    /// </summary>
    private DispatcherTimer debugTimer;
    private bool debugTimerIsInvoke;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YongZheTask;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    /// <summary>
    /// Loads the panel prefab and picks the config row before the form opens, so curInfo and
    /// totalBoCi are set before any Handle* call reads them.
    /// </summary>
    public override void Open()
    {
        base.Open();
        LoadUIByPath(UIConst.UI_ACTIVITY_YONGZHETASK_PATH);
        LoadStaticInfo();
        OpenForm();
    }

    /// <summary>
    /// Binds the controls and requests the activity state. If the task box window is open, its
    /// callback collapses this panel when the task box's own panel is closed and this one is
    /// showing; in every other case it expands this panel. The task box is then marked visible.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
        RequesYongZheTaskInfo();

        //处理组队界面打开时，隐藏显示
        TaskBoxMiniUILogic task = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (task != null && task.isOpen())
        {
            task.fuBenDelegate = () =>
            {
                if (PanelTween == null)
                {
                    return;
                }
                UISprite spr = null;
                if (m_Btn_Hide != null)
                {
                    spr = m_Btn_Hide.GetComponentInChildren<UISprite>();
                }
                if (!task.isOpenPanel)
                {
                    if (PanelTween.transform.localPosition.x > -10)
                    {
                        PanelTween.PlayForward();
                        if (ButtonTween != null)
                        {
                            ButtonTween.PlayForward();
                        }
                        if (m_Btn_Hide != null && spr != null)
                        {
                            spr.spriteName = "XinXiShouQi";
                            spr.MakePixelPerfect();
                        }
                        return;
                    }
                }
                PanelTween.PlayReverse();
                if (ButtonTween != null)
                {
                    ButtonTween.PlayReverse();
                }
                if (m_Btn_Hide != null && spr != null)
                {
                    spr.spriteName = "ZuoCe_HuiLa";
                    spr.MakePixelPerfect();
                }
            };
        }

        if (task != null)
        {
            task.bSetVisible = true;
        }
    }

    /// <summary>
    /// Replays cached data and fills static rows once the prefab has loaded, then schedules a
    /// one-time diagnostic check 5 seconds later.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
        debugTimerIsInvoke = false;
        debugTimer = UIHelper.DelayInvoke(5f, (sender1, e1) =>
        {
            debugTimerIsInvoke = true;
            outDebugFile();
        });
    }

    /// <summary>
    /// If the diagnostic timer has not fired yet, it is stopped, disposed and its Tick handler
    /// cleared, so it cannot run after the window is gone.
    /// </summary>
    public override void Close()
    {
        Reset();
        base.Close();

        if (debugTimer != null)
        {
            if (debugTimerIsInvoke == false)
            {
                debugTimer.Stop();
                debugTimer.Dispose();
                debugTimer.Tick = null;
            }
            debugTimer = null;
        }
    }

    /// <summary>
    /// Clears the map-change wait and input-disable flags if they are set, logging each one. It
    /// then logs the first matching movement-blocking condition: jumping, teleporting, skill move,
    /// pending transport, a missing leader, or an attack state. A separate check logs a life value
    /// of zero or below.
    /// </summary>
    private void outDebugFile()
    {
        if (Global.Data.WaitingForMapChange)
        {
            Global.Data.WaitingForMapChange = false;
            DebugOutLogFile.OutLog("【error】 age fuck BloodCastTask  joystick not move  Global.Data.WaitingForMapChange=true");
        }

        if (Global.DisableInput)
        {
            Global.DisableInput = false;
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Global.DisableInput=true");
        }

        if (Global.Data.LeaderJumping)
        {
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  GameScene.LeaderJumping=true");
        }
        else if (Global.Data.LeaderTeleporting)
        {
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Data.LeaderTeleporting=true");
        }
        else if (Global.Data.LeaderSkillMoving)
        {
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Data.LeaderSkillMoving=true");
        }
        else if (Global.Data.LeaderTransportCount > 0)
        {
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Data.LeaderTransportCount>0");
        }
        else
        {
            LeaderSprite leader = Global.Data.GameScene.Leader;
            if (leader == null || null == leader.The3DGameObject || leader.RoleAction == null)
            {
                DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  GameScene.IsTransporting=true");
            }
            else if (leader.Action == GActions.Attack)
            {
                DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  GameScene.IsTransporting=true");
            }
            else if (leader.RoleAction.GetCurrentState() == ActionState.Attack && leader.SkillMoveType == GSkillMoveType.Non)
            {
                DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  llMoveType == GSkillMoveType.Non");
            }
            if (Global.Data.roleData.NewLifeV <= 0)
            {
                DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Data.roleData.LifeV <= 0");
            }
        }
    }

    /// <summary>
    /// Static version of the same checks that can run without a window instance. It also shows some
    /// findings as on-screen hints and ends by calling NewBuffManager.CanMove(true).
    /// </summary>
    public static void OutDebugFileForChat()
    {
        if (Global.Data.WaitingForMapChange)
        {
            Super.HintMainText("Global.Data.WaitingForMapChange=true");
            DebugOutLogFile.OutLog("【error】 age fuck BloodCastTask  joystick not move  Global.Data.WaitingForMapChange=true");
        }

        if (Global.DisableInput)
        {
            Super.HintMainText("Global.DisableInput=true");
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Global.DisableInput=true");
        }

        if (Global.Data.LeaderJumping)
        {
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  GameScene.LeaderJumping=true");
        }
        else if (Global.Data.LeaderTeleporting)
        {
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Data.LeaderTeleporting=true");
        }
        else if (Global.Data.LeaderSkillMoving)
        {
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Data.LeaderSkillMoving=true");
        }
        else if (Global.Data.LeaderTransportCount > 0)
        {
            DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Data.LeaderTransportCount>0");
        }
        else
        {
            LeaderSprite leader = Global.Data.GameScene.Leader;
            if (leader == null || null == leader.The3DGameObject || leader.RoleAction == null)
            {
                DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  GameScene.IsTransporting=true");
            }
            else if (leader.Action == GActions.Attack)
            {
                Super.HintMainText("is Attack");
                DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  GameScene.IsTransporting=true");
            }
            else if (leader.RoleAction.GetCurrentState() == ActionState.Attack && leader.SkillMoveType == GSkillMoveType.Non)
            {
                Super.HintMainText("is Attack and SkillNone");
                DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  llMoveType == GSkillMoveType.Non");
            }
            if (Global.Data.roleData.NewLifeV <= 0)
            {
                Super.HintMainText("rolelife < 0");
                DebugOutLogFile.OutLog("【error】 age BloodCastTask  joystick not move  Data.roleData.LifeV <= 0");
            }
        }
        NewBuffManager.CanMove(true);
    }

    #endregion
}
