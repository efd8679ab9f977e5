/*
 * Drives a full-screen window for a cross-server event. Opening it sends a condition request and
 * reads two system parameters. The server's answer reaches HandleKuaFuCondition through a socket
 * observer and sets three completion flags, the open and close times and the origin server list.
 * Those values repaint the three step buttons, the date label, the server list and the page a
 * horizontal drag panel shows in a five-image carousel, whose image set kuaType chooses. The enter
 * button opens the map window only when two of the flags are set and the current time is inside
 * the open window. Static IsKuaFuOver and IsKuaFuOpen read a separate static condition and request
 * a new one whenever it is null.
 */
using UnityEngine;
using AldaRix.UIEngine;
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Tools;
using RalroTia;
using AldaRix.Drawing;
using AldaRix.GameFramework;


/// <summary>
/// Window state is split between kuaType (which image set and controls show), curSelectIndex
/// (carousel page) and curIndex (selected condition step). Handlers read these at click time, not
/// when they were wired.
/// </summary>
public class KuaFuMainUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the cross-server world's conditions reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole payload, from offset 0 to its length, is deserialized into a KuaFuCondition. A
        // null result still reaches HandleKuaFuCondition, which then only reveals the picture
        // panel.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_KUAFU_CONDITION, e => HandleKuaFuCondition(DataHelperEx.BytesToObject<KuaFuCondition>(e.bytesData, 0, e.bytesData.Length)));
    }

    #region  静态变量

    /// <summary>
    /// Child object names passed to the lookup helpers in GetComponent. The Texture constants are
    /// not read, because GetComponent builds those names from "Texture" plus an index.
    /// </summary>
    const string KuaFuZhanTipsBtnEnter = "KuaFuZhanTipsBtnEnter";
    const string KuaFuZhanTipsBtnLookUp = "KuaFuZhanTipsBtnLookUp";
    const string KuaFuZhanTipsServerPanel = "KuaFuZhanTipsServerPanel";
    const string KuaFuZhanTipsServerCancel = "KuaFuZhanTipsServerCancel";
    const string serverGrid = "serverGrid";
    const string KuaFuZhanTipsContextLabel = "KuaFuZhanTipsContextLabel";
    const string KuaFuZhanTipsSelfLeft = "KuaFuZhanTipsSelfLeft";
    const string KuaFuZhanTipsSelfRight = "KuaFuZhanTipsSelfRight";
    const string KuaFuZhanTipsClose = "KuaFuZhanTipsClose";
    const string KuaFuZhanTipsSelfAimPanel = "KuaFuZhanTipsSelfAimPanel";
    const string KuaFuZhanTipsSelfToggle1 = "KuaFuZhanTipsSelfToggle1";
    const string KuaFuZhanTipsSelfToggle2 = "KuaFuZhanTipsSelfToggle2";
    const string KuaFuZhanTipsSelfToggle3 = "KuaFuZhanTipsSelfToggle3";
    const string imgGrid = "imgGrid";
    const string Toggle = "Toggle";
    const string Toggle1 = "Toggle1";
    const string Toggle2 = "Toggle2";
    const string Toggle3 = "Toggle3";
    const string Toggle4 = "Toggle4";
    const string BlackBack = "BlackBack";
    const string KuaFuZhanTipsServerItem = "KuaFuZhanTipsServerItem";
    const string KuaFuZhanTipsTitle = "KuaFuZhanTipsTitle";
    const string KuaFuZhanTipsSelfAim = "KuaFuZhanTipsSelfAim";
    const string KuaFuZhanSwitchBtn = "KuaFuZhanSwitchBtn";
    const string Texture1 = "Texture1";
    const string Texture2 = "Texture2";
    const string Texture3 = "Texture3";
    const string Texture4 = "Texture4";
    const string Texture5 = "Texture5";
    const string Container = "Container";
    const string pointPanel = "pointPanel";
    const string PanelImg = "PanelImg";

    /// <summary>
    /// Sprite names for a step button whose condition is unmet or met. RefreshKuaFuCondition writes
    /// one of them into every sprite state of each step button.
    /// </summary>
    const string NORMALSPRITE = "KuaFu_WeiWanCheng";
    const string COMPLETESPRITE = "KuaFu_WanCheng";
    /// <summary>
    /// RefreshTipShow gives the switch button SWITCH_SPECIAL while Special is shown and
    /// SWITCH_NORMAL while Normal is shown.
    /// </summary>
    const string SWITCH_NORMAL = "ShenYuanFanHui";
    const string SWITCH_SPECIAL = "ShenYuanJieShao";


    enum KuaFuTipType
    {
        Normal,
        Special
    }
    /// <summary>
    /// Starts as Special. Each step button forces Special again, and the switch button flips
    /// between the two values.
    /// </summary>
    KuaFuTipType kuaType = KuaFuTipType.Special; //Normal 跨服战   Special  神渊
    #endregion

    /// <summary>
    /// Static copy of the condition that IsKuaFuOver and IsKuaFuOpen read, set by the play zone as
    /// each answer comes; the instance field condition is set separately by HandleKuaFuCondition.
    /// </summary>
    public static Server.Data.KuaFuCondition kuaFuCondition; 

    #region 界面序列化
    GameObject m_PanelImg;
    GameObject m_pointPanel;
    GameObject m_Container;
    TMButton m_KuaFuZhanSwitchBtn;
    GameObject m_KuaFuZhanTipsSelfAim;
    UILabel m_KuaFuZhanTipsTitle;
    GameObject m_BlackBack;
    UIToggle m_Toggle;
    UIToggle m_Toggle1;
    UIToggle m_Toggle2;
    UIToggle m_Toggle3;
    UIToggle m_Toggle4;
    TMButton m_KuaFuZhanTipsSelfToggle3;
    TMButton m_KuaFuZhanTipsSelfToggle2;
    TMButton m_KuaFuZhanTipsSelfToggle1;
    TMButton m_KuaFuZhanTipsClose;
    UILabel m_KuaFuZhanTipsContextLabel;
    TMButton m_KuaFuZhanTipsBtnEnter;
    TMButton m_KuaFuZhanTipsBtnLookUp;
    TMButton m_KuaFuZhanTipsServerCancel;
    GameObject m_KuaFuZhanTipsServerPanel;
    UILabel m_KuaFuZhanTipsServerItem;
    TMButton m_KuaFuZhanTipsSelfRight;
    UIGrid m_serverGrid;
    TMButton m_KuaFuZhanTipsSelfLeft;
    GameObject m_KuaFuZhanTipsSelfAimPanel;

    /// <summary>
    /// Scroll panel on imgGrid. SetTarget snaps to a page position, MoveToTarget animates there
    /// over the given time, and dragEndBack reports where a drag stopped.
    /// </summary>
    private HorizontalDragPanel dragPanel;
    /// <summary>
    /// RefreshTipShow indexes both file name arrays with this array's length, so each name array
    /// needs at least five entries.
    /// </summary>
    ShowNetImage[] images = new ShowNetImage[5];
    GameObject m_imgGrid;

    /// <summary>
    /// Each carousel URL is this prefix plus one file name from normalImages or specialImages.
    /// </summary>
    string imagePrePath = "NetImages/GameRes/MU2ImagesNew/bigTexutre/";
    string[] normalImages = new string[]{
        "KuaFuPic_5.png",
        "KuaFuPic_1.png",
        "KuaFuPic_2.png",
        "KuaFuPic_3.png",
        "KuaFuPic_4.png"
    };

    string[] specialImages = new string[]{
        "ShenYuanPic_1.png",
        "ShenYuanPic_2.png",
        "ShenYuanPic_3.png",
        "ShenYuanPic_4.png",
        "ShenYuanPic_5.png"
    };
    int totalPictureCount = 0;
    /// <summary>
    /// Page width in local units. Page j sits at x = -width * j, and a drag's end x is divided by
    /// this to recover the page.
    /// </summary>
    int width = 676;
    int curSelectIndex = 0;
    /// <summary>
    /// Built by RefreshStaticUI with one entry per imgGrid child. Until then it is null.
    /// </summary>
    Vector3[] pictureVecs;

    /// <summary>
    /// Both keep Ticks of 0 until an answer arrives. DisableTime treats that pair as "no window".
    /// </summary>
    DateTime startTime;
    DateTime endTime;
    /// <summary>
    /// Completion of the three steps: role count, linked task and operation open flag, in that
    /// order. All three are set only by HandleKuaFuCondition.
    /// </summary>
    bool isComplete1 = false;
    bool isComplete2 = false;
    bool isComplete3 = false;
    bool timeIsOpen = false;

    /// <summary>
    /// Origin server IDs shown in the server panel. After an answer this refers to the condition's
    /// OriginalServerID list.
    /// </summary>
    List<int> serverList = new List<int>();
    Server.Data.KuaFuCondition condition;

    #endregion

    #region 框架界面

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_KuaFuMain;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;

        base.Open();

        LoadUIByPath(UIConst.UI_KUAFUMAINUI_PATH);

        LoadStaticInfo();
        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenTreasure", 1f);
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();

    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
    }


    public override void Close()
    {
        Reset();
        base.Close();
    }

    #endregion

    #region 显示界面的静态奖励信息
    int zoneId = -1;
    /// <summary>
    /// -1 until the KuaFuEnterLevel parameter supplies a second field. RefreshTipsBtn looks a task
    /// name up only when this is positive.
    /// </summary>
    int taskId = -1;
    /// <summary>
    /// Filled from the two fields of KuaFuOpen. HandleKuaFuCondition compares the role count
    /// against [1], and the step 0 text shows both values.
    /// </summary>
    int[] openParams = new int[2];
    /// <summary>
    /// Chooses the Special-set carousel page from a step index. Steps 0 and 1 map to pages 0 and 1,
    /// step 2 picks page 4, 3 or 2 from the condition, and any other index changes nothing. While
    /// in Normal mode, or before any condition has been handled, it returns at once; so the call at
    /// the end of GetComponent has no effect on a first load.
    /// </summary>
    void SetCurShowTips(int curSelectIndex = 2)
    {
        if (kuaType == KuaFuTipType.Normal || condition == null)
        {
            return;
        }

        int index = curSelectIndex;

        switch (index)
        {
            case 0:
                RefreshTipShow(KuaFuTipType.Special, 0);
                break;
            case 1:
                RefreshTipShow(KuaFuTipType.Special, 1);
                break;
            case 2:
                // Page 4 when role count and task are met but the operation flag is off, or
                // whenever IsKuaFuOver reports true. That includes a null static condition.
                // Example: count met, task 1, flag on, now inside the window gives page 3; the
                // same with now before the open time gives page 2. Note that the two static checks
                // read kuaFuCondition, not this instance's condition.
                if ((condition.ConditionRoleCountEnough && condition.MyZhiXianTaskFinish == 1 && !condition.OperationsKuaFuIsOpen) || KuaFuMainUILogic.IsKuaFuOver())
                {
                    RefreshTipShow(KuaFuTipType.Special, 4);
                }
                else if (condition.ConditionRoleCountEnough && condition.OperationsKuaFuIsOpen
                    && condition.MyZhiXianTaskFinish == 1 && KuaFuMainUILogic.IsKuaFuOpen())
                {
                    RefreshTipShow(KuaFuTipType.Special, 3);
                }
                else
                {
                    RefreshTipShow(KuaFuTipType.Special, 2);
                }
                break;
        }
    }

    /// <summary>
    /// Switches the carousel to one image set and page. Special shows Container and hides
    /// pointPanel and both arrows; Normal does the reverse. The switch button's text and sprite
    /// follow the mode.
    /// </summary>
    void RefreshTipShow(KuaFuTipType tipType, int tag = 0)
    {
        m_Container.SetActive(tipType == KuaFuTipType.Special);
        m_pointPanel.SetActive(tipType == KuaFuTipType.Normal);
        m_KuaFuZhanTipsSelfLeft.gameObject.SetActive(tipType == KuaFuTipType.Normal);
        m_KuaFuZhanTipsSelfRight.gameObject.SetActive(tipType == KuaFuTipType.Normal);
        m_KuaFuZhanSwitchBtn.Label.text = tipType == KuaFuTipType.Special ? Localization.Get("STR_SHENYUANJIESHAO6272") : Localization.Get("STR_FANHUISHANGJI681");
        m_KuaFuZhanSwitchBtn.target.spriteName = tipType == KuaFuTipType.Special ? SWITCH_SPECIAL : SWITCH_NORMAL;
        string[] images = tipType == KuaFuTipType.Special ? specialImages : normalImages;

        for (int i = 0; i < this.images.Length; i++)
        {
            // Each image is released before its URL is replaced, so the previous set's texture
            // does not stay on screen.
            this.images[i].ReleaseImage(false);
            this.images[i].URL = imagePrePath + images[i];
        }
        curSelectIndex = tag;
        // SetTarget snaps without animation. tag must be below the imgGrid child count, because
        // pictureVecs has exactly that many entries.
        dragPanel.SetTarget(pictureVecs[tag]);
        RefreshPicture();
    }

    /// <summary>
    /// Sends the condition request first; the answer comes back through the observer registered in
    /// RegisterSocketEvent. It then reads two comma-separated system parameters. A KuaFuOpen value
    /// without exactly two fields leaves openParams unchanged (zeros on a fresh instance), and
    /// int.Parse throws on a field that is not an integer.
    /// </summary>
    private void LoadStaticInfo()
    {
        GameInstance.Game.SendRequestKuaFuCondition();

        string str = ConfigSystemParam.GetSystemParamByName("KuaFuOpen");

        if (!string.IsNullOrEmpty(str))
        {
            string[] strs = str.Split(',');
            if (strs != null && strs.Length == 2 && strs != null && strs.Length == 2)
            {
                if (openParams == null)
                {
                    openParams = new int[2];
                }
                openParams[0] = int.Parse(strs[0]);
                openParams[1] = int.Parse(strs[1]);
            }

        }

        str = ConfigSystemParam.GetSystemParamByName("KuaFuEnterLevel");

        if (!string.IsNullOrEmpty(str))
        {
            string[] strs = str.Split(',');
            // Only the second field of KuaFuEnterLevel is used, as taskId. The first is ignored.
            if (strs != null && strs.Length == 2)
            {
                taskId = int.Parse(strs[1]);
            }
        }
    }
    #endregion

    /// <summary>
    /// Resolves every child reference, then wires all click, drag and toggle handlers. It ends by
    /// asking for step 2's page.
    /// </summary>
    void GetComponent()
    {
        this.m_PanelImg = GetGameObject(PanelImg);
        this.m_pointPanel = GetGameObject(pointPanel);
        this.m_Container = GetGameObject(Container);
        this.m_KuaFuZhanSwitchBtn = GetTMButton(KuaFuZhanSwitchBtn);
        this.m_KuaFuZhanTipsSelfAim = GetGameObject(KuaFuZhanTipsSelfAim);
        this.m_KuaFuZhanTipsTitle = GetLabel(KuaFuZhanTipsTitle);
        this.m_KuaFuZhanTipsServerItem = GetLabel(KuaFuZhanTipsServerItem);
        this.m_BlackBack = GetGameObject(BlackBack);
        this.m_Toggle = GetToggle(Toggle);
        this.m_Toggle1 = GetToggle(Toggle1);
        this.m_Toggle2 = GetToggle(Toggle2);
        this.m_Toggle3 = GetToggle(Toggle3);
        this.m_Toggle4 = GetToggle(Toggle4);
        this.m_imgGrid = GetGameObject(imgGrid);
        this.m_KuaFuZhanTipsSelfToggle3 = GetTMButton(KuaFuZhanTipsSelfToggle3);
        this.m_KuaFuZhanTipsSelfToggle2 = GetTMButton(KuaFuZhanTipsSelfToggle2);
        this.m_KuaFuZhanTipsSelfToggle1 = GetTMButton(KuaFuZhanTipsSelfToggle1);
        this.m_KuaFuZhanTipsSelfAimPanel = GetGameObject(KuaFuZhanTipsSelfAimPanel);
        this.m_KuaFuZhanTipsClose = GetTMButton(KuaFuZhanTipsClose);
        this.m_KuaFuZhanTipsSelfRight = GetTMButton(KuaFuZhanTipsSelfRight);
        this.m_KuaFuZhanTipsSelfLeft = GetTMButton(KuaFuZhanTipsSelfLeft);
        this.m_KuaFuZhanTipsContextLabel = GetLabel(KuaFuZhanTipsContextLabel);
        this.m_serverGrid = GetGrid(serverGrid);
        this.m_KuaFuZhanTipsServerItem = GetLabel(KuaFuZhanTipsServerItem);
        this.m_KuaFuZhanTipsServerCancel = GetTMButton(KuaFuZhanTipsServerCancel);
        this.m_KuaFuZhanTipsServerPanel = GetGameObject(KuaFuZhanTipsServerPanel);
        this.m_KuaFuZhanTipsBtnLookUp = GetTMButton(KuaFuZhanTipsBtnLookUp);
        this.m_KuaFuZhanTipsBtnEnter = GetTMButton(KuaFuZhanTipsBtnEnter);

        dragPanel = m_imgGrid.GetComponent<HorizontalDragPanel>();

        // Texture1 to Texture5 fill images[0] to images[4].
        for (int i = 1; i <= images.Length; i++)
        {
            this.images[i - 1] = GetNetImage("Texture" + i);
        }
        // The cast truncates toward zero before the absolute value. Example: a stop at x = -1000
        // gives -1000 / 676 = -1.48, cast to -1, absolute value 1, so page 1 is selected.
        dragPanel.dragEndBack = (s) =>
        {
            curSelectIndex = Mathf.Abs((int)(s.x / width));
            RefreshPicture();
        };

        // Each step button forces the Special image set, then toggles its own step through
        // RefreshTips.
        m_KuaFuZhanTipsSelfToggle1.MouseLeftButtonUp = (s) =>
        {
            kuaType = KuaFuTipType.Special;
            RefreshTips(0);
        };
        m_KuaFuZhanTipsSelfToggle2.MouseLeftButtonUp = (s) =>
        {
            kuaType = KuaFuTipType.Special;
            RefreshTips(1);
        };
        m_KuaFuZhanTipsSelfToggle3.MouseLeftButtonUp = (s) =>
        {
            kuaType = KuaFuTipType.Special; 
            RefreshTips(2);
        };


        m_KuaFuZhanTipsClose.MouseLeftButtonUp = (s) =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuMain, false, false, true);
        };

        // Clicking the backdrop clears the step selection and hides the detail panel. It does not
        // rewrite the panel's label or button.
        UIEventListener.Get(m_BlackBack).onClick = (s) =>
        {
            curIndex = -1;
            RefreshJinDuToggle();
            m_KuaFuZhanTipsSelfAimPanel.SetActive(false);
        };

        m_KuaFuZhanTipsSelfLeft.MouseLeftButtonUp = (s) =>
        {
            // The arrows stop at page 0 and at totalPictureCount - 1. The index changes before the
            // move starts, and the toggles refresh only when the 0.15 second animation ends.
            if (curSelectIndex <= 0)
            {
                return;
            }
            curSelectIndex--;
            dragPanel.MoveToTarget(pictureVecs[curSelectIndex], 0.15f, () =>
                {
                    RefreshPicture();
                });

        };

        m_KuaFuZhanTipsSelfRight.MouseLeftButtonUp = (s) =>
        {
            if (curSelectIndex >= totalPictureCount - 1)
            {
                return;
            }
            curSelectIndex++;
            dragPanel.MoveToTarget(pictureVecs[curSelectIndex], 0.15f, () =>
                {
                    RefreshPicture();
                });
        };

        m_KuaFuZhanTipsServerCancel.MouseLeftButtonUp = (s) =>
        {
            m_KuaFuZhanTipsServerPanel.SetActive(false);
        };

        // Checks run in this order: the operation flag, then the role count flag, then the time
        // window. The first failure shows its hint and stops, and the map window opens only after
        // all three pass.
        m_KuaFuZhanTipsBtnEnter.MouseLeftButtonUp = (s) =>
        {
            if (!isComplete3)
            {
                Super.HintMainText(Localization.Get("STR_WEIMIANPENGZHUANGTIAOJIAN2015"));
                return;
            }

            if (!isComplete1)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANFUWUQISHEN6273"));
                return;
            }

            // Both ends are inclusive. Now equal to startTime or to endTime counts as open, using
            // the instance times from the last handled answer.
            if (DateTime.Compare(Global.GetCorrectDateTime(), startTime) >= 0 && DateTime.Compare(Global.GetCorrectDateTime(), endTime) <= 0)
            {
                timeIsOpen = true;
            }
            else
            {
                //时间不在开启时间范围内
                timeIsOpen = false;
            }

            if (!timeIsOpen)
            {
                Super.HintMainText(Localization.Get("STR_SHENYUANWEIMIANWEIKAI2018"));
                return;
            }


            TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuMap, true, true, true);
        };


        m_KuaFuZhanTipsBtnLookUp.MouseLeftButtonUp = (s) =>
        {
            m_KuaFuZhanTipsServerPanel.SetActive(true);
        };

        UIEventListener.Get(m_KuaFuZhanTipsServerPanel).onClick = (s) =>
        {
            m_KuaFuZhanTipsServerPanel.SetActive(false);
        };

        m_KuaFuZhanSwitchBtn.MouseLeftButtonUp = (s) =>
        {
            // Flipping to Special lets SetCurShowTips pick the step 2 page. Flipping to Normal
            // shows the normal set at page 0 with arrows.
            kuaType = kuaType == KuaFuTipType.Normal ? KuaFuTipType.Special : KuaFuTipType.Normal;
            if (kuaType == KuaFuTipType.Special)
            {
                SetCurShowTips(2);
            }
            else
            {
                RefreshTipShow(kuaType);
            }
            // Passing curIndex takes the same-index branch of RefreshTips. Switching therefore
            // also clears any selected step and hides its detail panel.
            RefreshTips(curIndex);

        };

        SetCurShowTips(2);
    }

    #region Toggle
    /// <summary>
    /// Selected step 0 to 2, or -1 for none. It drives the highlight, the detail panel's position
    /// and its text.
    /// </summary>
    int curIndex = -1;
    /// <summary>
    /// Selecting the step that is already selected closes it and returns, so a second click on a
    /// step button acts as a toggle. Otherwise the detail panel moves to a fixed local position for
    /// that step; an index outside 0 to 2 leaves it at the origin. The highlight, text and picture
    /// page then follow.
    /// </summary>
    private void RefreshTips(int index)
    {
        if (curIndex == index)
        {
            curIndex = -1;
            RefreshJinDuToggle();
            m_KuaFuZhanTipsSelfAimPanel.SetActive(false);
            RefreshTipsBtn();
            return;
        }
        curIndex = index;
        m_KuaFuZhanTipsSelfAimPanel.SetActive(true);
        Vector3 vec = Vector3.zero;
        if (curIndex == 0)
        {
            vec = new Vector3(-342, -226, 0);
        }
        else if (curIndex == 1)
        {
            vec = new Vector3(-271, -226, 0);
        }
        else if (curIndex == 2)
        {
            vec = new Vector3(-206, -226, 0);
        }
        m_KuaFuZhanTipsSelfAimPanel.transform.localPosition = vec;
        RefreshJinDuToggle();
        RefreshTipsBtn();
        SetCurShowTips(index);
    }

    private void RefreshTipsBtn()
    {
        // The detail panel is read by child order: child 0 must hold the UILabel and child 2 the
        // TMButton.
        UILabel label = m_KuaFuZhanTipsSelfAim.transform.GetChild(0).GetComponent<UILabel>();

        TMButton btn = m_KuaFuZhanTipsSelfAim.transform.GetChild(2).GetComponent<TMButton>();


        if (label != null)
        {
            if (curIndex == 0)
            {
                if (condition != null && condition.ConditionRoleCountEnough)
                {
                    label.text = Localization.Get("STR_TIAOJIANYIDACHENG6274");
                }
                else
                {
                    // Format arguments are the current role count (0 with no condition),
                    // openParams[1] and openParams[0], in that order.
                    label.text = string.Format(Localization.Get("STR_TIAOJIANBENFUWUQI6275"), condition != null ? condition.ConditionRoleCount : 0, openParams[1], openParams[0]);
                }
            }
            else if (curIndex == 1)
            {
                string title = string.Empty;
                if (taskId > 0)
                {
                    ZhiXianVO taskInfo = ConfigVO<ZhiXianVO>.Instance.GetData(taskId);
                    if (taskInfo != null)
                    {
                        // The task name is wrapped in double quotes. With no valid taskId or no
                        // config entry, the title stays empty.
                        title = "\"" + taskInfo.TaskName + "\"";
                    }
                }

                label.text = string.Format(Localization.Get("STR_TIAOJIANWANCHENGSHENYUAN6276"), title, isComplete2 ? 1 : 0);
            }
            else if (curIndex == 2)
            {
                if (!isComplete3)
                {
                    label.text = string.Format(Localization.Get("STR_TIAOJIANSHENYUANWEIMIAN6277"), isComplete3 ? 1 : 0);
                }
                else
                {
                    label.text = Localization.Get("STR_TIAOJIANSHENYUANWEIMIAN6278");
                }

            }
        }

        if (btn != null)
        {
            // The task button shows only for step 1 while the task is unfinished. Its handler is
            // assigned, not added, so repeated refreshes leave a single handler.
            btn.gameObject.SetActive(curIndex == 1 && !isComplete2);
            btn.MouseLeftButtonUp = (y) =>
            {
                OnClickTaskHandler();
            };
        }
    }


    /// <summary>
    /// Acts on the linked task. It claims the award if progress is enough; otherwise it opens the
    /// task's linked window or paths the leader toward its target. It refuses while the leader is
    /// in the ChuanGong action state.
    /// </summary>
    private void OnClickTaskHandler()
    {
        if (PlayZone.GetInstance().scene != null)
        {
            if (PlayZone.GetInstance().scene.Leader != null)
            {
                if (PlayZone.GetInstance().scene.Leader.RoleAction != null && PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"));
                    return;
                }
            }
        }

        int id = taskId;

        ZhiXianVO currZhiXianVO = ZhiXianVO.GetData(id);

        if (currZhiXianVO == null)
        {
            Super.HintMainText(Localization.Get("STR_BUCUNZAIGAIRENWU6279"));
            return;
        }


        // A missing task list and a list without this task both end in the same not-open hint.
        if (TaskManager.ZhiXianTaskDataList != null)
        {
            bool isCanDoTask = false;
            // The loop has no break, so each entry carrying this TaskId runs the branch again
            // unless a path returns.
            for (int i = 0; i < TaskManager.ZhiXianTaskDataList.Count; i++)
            {
                if (currZhiXianVO.ID == TaskManager.ZhiXianTaskDataList[i].TaskId)
                {
                    isCanDoTask = true;
                    // Progress for the task's ChengJiuType at or above NeedValue claims the award
                    // and plays the completion sound, instead of pursuing the task.
                    if (currZhiXianVO.NeedValue <= TaskManager.GetTaskOverValue(currZhiXianVO.ChengJiuType))
                    {
                        GameInstance.Game.GetZhiXianTaskAward(currZhiXianVO.ID);
                        RalroTiaManager.Instance.PlaySound("0HUD_Game_QuestComplete", 1f);
                    }
                    else
                    {
                        TaskManager.CurrDoTask = TaskClasses.ZhiXian;
                        // isMine is the result of UserHelpManager handling the click. A true
                        // result stops a type 1 task from also opening its linked window.
                        bool isMine = UserHelpManager.Instance.OnClickChildTask(currZhiXianVO.ID);
                        if (currZhiXianVO.ZhiXianType == 1)
                        {
                            // In the ZhanMengLingDi scene, task ID 4100 only sends the leave-home
                            // command with the role ID and stops.
                            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengLingDi && currZhiXianVO.ID == 4100)
                            {
                                SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
                                return;
                            }
                            else
                            {
                                if (!isMine)
                                {
                                    // The three FightTeam task types open the team creation window
                                    // when Faction is 0 or below. Otherwise they open the window
                                    // given by TaskLink, as all other types do.
                                    if (currZhiXianVO.TaskType == (int)E_SpecialOpenType_ID.FightTeamTrail || currZhiXianVO.TaskType == (int)E_SpecialOpenType_ID.FightTeamEscort || currZhiXianVO.TaskType == (int)E_SpecialOpenType_ID.FightTeamEscortNow)
                                    {
                                        if (Global.Data.roleData.Faction <= 0)
                                        {
                                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamCreate, true, true, true);
                                        }
                                        else
                                        {
                                            TMUITool.UI((E_UIWindows_Type)currZhiXianVO.TaskLink, true, true, true);
                                        }
                                    }
                                    else
                                    {
                                        TMUITool.UI((E_UIWindows_Type)currZhiXianVO.TaskLink, true, true, true);
                                    }
                                }
                            }
                        }
                        else if (currZhiXianVO.ZhiXianType == 0)
                        {
                                // A type 0 task stores its ID in Global.TmpZhiXianTaskId before
                                // any map change.
                                Global.TmpZhiXianTaskId = id;
                                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengLingDi)
                                {
                                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
                                    // After the leave-home send, pathing is deferred to the
                                    // loading window's finish callback when that window instance
                                    // exists. The method then returns, so the pathing below does
                                    // not also run.
                                    var ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI);
                                    var loading = ui as LoadingMapUILogic;
                                    if (loading != null)
                                    {
                                        loading.SetFinishCallBack(() =>
                                            {
                                                //自动寻路

                                                ZhiXianVO taskInfo = ZhiXianVO.GetData(id);

                                                Point currPoint;
                                                int mapId = 0;

                                                // The first comma field of SelfTarget is both the
                                                // point lookup ID on MapCode1 and the stored
                                                // TargetNpcID. int.Parse throws if that field is not
                                                // numeric.
                                                currPoint = ConfigMap.GetMonsterPointByID(taskInfo.MapCode1, int.Parse(taskInfo.SelfTarget.Split(',')[0]));
                                                mapId = taskInfo.MapCode1;
                                                Global.Data.TargetNpcID = int.Parse(taskInfo.SelfTarget.Split(',')[0]);

                                                // An X or Y of -1 means the lookup found no point,
                                                // so an error box is shown instead of pathing.
                                                if (currPoint.X == -1 || currPoint.Y == -1)
                                                {

                                                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                                                        StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")));
                                                }
                                                else
                                                {
                                                    // Automatic pathing runs only from a City scene. Any
                                                    // other scene gets a hint.
                                                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.City)
                                                    {
                                                        Global.Data.GameScene.AutoFindRoad(mapId, currPoint, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1, true);
                                                    }
                                                    else
                                                    {
                                                        Super.HintMainText(Localization.Get("STR_DANGQIANDITUBUNENG6280"));
                                                    }
                                                }
                                            });
                                        return;
                                    }

                                }
                            


                            // Reached directly outside ZhanMengLingDi, or after the leave-home
                            // send when no LoadingMapUILogic instance was found. In that second
                            // case pathing starts at once.
                            int currMapId = 0;

                            Point point = ConfigMap.GetMonsterPointByID(currZhiXianVO.MapCode1, int.Parse(currZhiXianVO.SelfTarget.Split(',')[0]));
                            currMapId = currZhiXianVO.MapCode1;
                            Global.Data.TargetNpcID = int.Parse(currZhiXianVO.SelfTarget.Split(',')[0]);

                            if (point.X == -1 || point.Y == -1)
                            {
                                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                                    StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")));
                            }
                            else
                            {
                                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.City)
                                {
                                    Global.Data.GameScene.AutoFindRoad(currMapId, point, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1, true);
                                }
                                else
                                {
                                    Super.HintMainText(Localization.Get("STR_DANGQIANDITUBUNENG6280"));
                                }
                            }

                        }
                    }

                }

            }
            if (!isCanDoTask)
            { 
                Super.HintMainText(Localization.Get("STR_GAIRENWUWEIKAIQI6281"));
            }

        }
        else
        { 
            Super.HintMainText(Localization.Get("STR_GAIRENWUWEIKAIQI6281"));
        }
    }

    private void RefreshJinDuToggle()
    {
        // Child 0 of each step button is its highlight. With curIndex -1, all three are hidden.
        m_KuaFuZhanTipsSelfToggle1.transform.GetChild(0).gameObject.SetActive(curIndex == 0);
        m_KuaFuZhanTipsSelfToggle2.transform.GetChild(0).gameObject.SetActive(curIndex == 1);
        m_KuaFuZhanTipsSelfToggle3.transform.GetChild(0).gameObject.SetActive(curIndex == 2);
    }
    #endregion

    #region 静态数据的UI刷新

    /// <summary>
    /// 重置
    /// </summary>
    void Reset()
    {

    }

    /// <summary>
    /// 刷新静态数据的UI
    /// </summary>
    void RefreshStaticUI()
    {
        // The picture panel stays hidden until HandleKuaFuCondition runs, and it is shown there
        // even for a null answer.
        m_PanelImg.SetActive(false);
        // Page count comes from imgGrid's children. With 5 children, pictureVecs is x = 0, -676,
        // -1352, -2028, -2704.
        this.totalPictureCount = m_imgGrid.transform.childCount;
        this.curSelectIndex = 0;
        this.pictureVecs = new Vector3[totalPictureCount];
        for (int j = 0; j < pictureVecs.Length; j++)
        {
            pictureVecs[j] = new Vector3(-width * j, 0, 0);
        }

        m_KuaFuZhanTipsSelfAimPanel.SetActive(false);
        RefreshJinDuToggle();

        dragPanel.SetTarget(pictureVecs[curSelectIndex]);
        RefreshPicture();

        // Paints the step sprites and the date label from the current flags, which are all false
        // on a fresh instance.
        RefreshKuaFuCondition();
        SetCurShowTips(2);
    }

    /// <summary>
    /// Writes the date label and rebuilds the server list from the last handled answer. It does
    /// nothing before one has arrived.
    /// </summary>
    void RefreshKuaFuData()
    {
        if (condition == null)
        {
            return;
        }

        if (DisableTime())
        {
            m_KuaFuZhanTipsContextLabel.text = Localization.Get("STR_DANGQIANBUZAIKAIQI6282");
        }
        else
        {
            // Both times use the same localized format string, joined by a hyphen.
            m_KuaFuZhanTipsContextLabel.text = (startTime.ToString(Localization.Get("STR_NIANYUERIDIANFEN6283")) + "-" + endTime.ToString(Localization.Get("STR_NIANYUERIDIANFEN6283")));
        }

        m_KuaFuZhanTipsTitle.text = string.Empty;

        RefreshServerList();

    }

    /// <summary>
    /// True when no times are set (both Ticks 0) or when IsKuaFuOver reports true. The latter reads
    /// the static condition and also returns true while that is null.
    /// </summary>
    bool DisableTime()
    {
        if (startTime.Ticks == 0L && endTime.Ticks == 0L)
        {
            return true;
        }
        return IsKuaFuOver();
    }
    void RefreshKuaFuCondition()
    {
        // All five sprite states get the same name, so hovering or pressing does not swap a
        // completed step back to the unmet sprite. Step 1 sets target.spriteName first; steps 2
        // and 3 set it last, with the same result.
        m_KuaFuZhanTipsSelfToggle1.target.spriteName = !isComplete1 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle1.normalSprite = !isComplete1 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle1.pressedSprite = !isComplete1 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle1.hoverSprite = !isComplete1 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle1.disabledSprite = !isComplete1 ? NORMALSPRITE : COMPLETESPRITE;


        m_KuaFuZhanTipsSelfToggle2.normalSprite = !isComplete2 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle2.pressedSprite = !isComplete2 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle2.hoverSprite = !isComplete2 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle2.disabledSprite = !isComplete2 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle2.target.spriteName = !isComplete2 ? NORMALSPRITE : COMPLETESPRITE;

        m_KuaFuZhanTipsSelfToggle3.normalSprite = !isComplete3 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle3.pressedSprite = !isComplete3 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle3.hoverSprite = !isComplete3 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle3.disabledSprite = !isComplete3 ? NORMALSPRITE : COMPLETESPRITE;
        m_KuaFuZhanTipsSelfToggle3.target.spriteName = !isComplete3 ? NORMALSPRITE : COMPLETESPRITE;
        RefreshKuaFuData();
    }

    /// <summary>
    /// 刷新已开服的服务器相关的数据
    /// </summary>
    void RefreshServerList()
    {
        // Clearing first keeps entries from piling up across repeated answers.
        m_serverGrid.Clear();

        if (serverList != null && serverList.Count > 0)
        {
            for (int i = 0; i < serverList.Count; i++)
            {
                // Each entry is a clone of the template label, parented into the grid by
                // U3DUtils.AddChild.
                GameObject serverObj = UnityEngine.Object.Instantiate(m_KuaFuZhanTipsServerItem.gameObject as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
                if (serverObj != null)
                {
                    UILabel lbl = serverObj.GetComponent<UILabel>();
                    // Example: server ID 12 with a known name N gives "S12.N". An ID with no
                    // server info gives "S12.".
                    string str = "S" + serverList[i] + ".";
                    if (Global.Data != null && Global.Data.ServerData != null)
                    {
                        BuffServerInfo info = Global.Data.ServerData.GetServerInfo(serverList[i]);
                        if (info != null)
                        {
                            str += info.strServerName;
                        }
                    }

                    if (lbl != null)
                    {
                        lbl.text = str;
                    }

                    U3DUtils.AddChild(m_serverGrid.gameObject, serverObj);
                }
            }
        }
    }
    #endregion

    #region 动态数据的UI刷新
    /// <summary>
    /// 刷新动态图片
    /// </summary>
    void RefreshPicture()
    {
        // Arrows show only in Normal mode, and only when a neighbouring page exists on that side.
        m_KuaFuZhanTipsSelfLeft.gameObject.SetActive(curSelectIndex > 0 && kuaType == KuaFuTipType.Normal);
        m_KuaFuZhanTipsSelfRight.gameObject.SetActive(curSelectIndex < totalPictureCount - 1 && kuaType == KuaFuTipType.Normal);
        // Exactly one of the five page toggles is on for pages 0 to 4. A higher page leaves all of
        // them off.
        m_Toggle.value = curSelectIndex == 0;
        m_Toggle1.value = curSelectIndex == 1;
        m_Toggle2.value = curSelectIndex == 2;
        m_Toggle3.value = curSelectIndex == 3;
        m_Toggle4.value = curSelectIndex == 4;
    }

    /// <summary>
    /// Applies a server answer. It stores the condition, converts the tick values to open and close
    /// times, and derives the three flags. Only then does it repaint, because RefreshKuaFuCondition
    /// reads those flags.
    /// </summary>
    public void HandleKuaFuCondition(KuaFuCondition condtion)
    {
        m_PanelImg.SetActive(true);
        if (condtion == null)
        {
            return;
        }
        condition = condtion;
        serverList = condition.OriginalServerID;

        startTime = new DateTime(condition.KuaFuOpenTime);
        endTime = new DateTime(condition.KuaFuCloseTime);

        // Example: a role count of 30 with openParams[1] = 30 sets the flag even if
        // ConditionRoleCountEnough is false.
        isComplete1 = condtion.ConditionRoleCountEnough || condtion.ConditionRoleCount >= openParams[1];
        isComplete2 = condtion.MyZhiXianTaskFinish == 1;
        isComplete3 = condition.OperationsKuaFuIsOpen;

        RefreshKuaFuCondition();
        // Passing curIndex takes the same-index branch, so a new answer clears any selected step
        // and hides its detail panel.
        RefreshTips(curIndex);
        // Picks the step 2 page from the fresh condition. This only has an effect in Special mode.
        SetCurShowTips(2);
    }
    #endregion

    #region  static
    /// <summary>
    /// 神渊是否活动结束
    /// </summary>
    /// <returns><c>true</c> if the event is over, <c>false</c> otherwise.</returns>
    public static bool IsKuaFuOver()
    {
        // A null static condition sends a new request and reports the event as over until one
        // exists.
        if (kuaFuCondition == null)
        {
            GameInstance.Game.SendRequestKuaFuCondition();
            return true;
        }
        DateTime end = default(DateTime);
        end = new DateTime(kuaFuCondition.KuaFuCloseTime);
        bool isOver = false;
        // Strictly after the close time counts as over. Now equal to KuaFuCloseTime is still not
        // over.
        if (DateTime.Compare(Global.GetCorrectDateTime(), end) > 0)
        {
            //时间不在开启时间范围内
            isOver = true;

        }
        else
        {
            isOver = false;
        }
        return isOver;
    }
    /// <summary>
    /// 神渊是否活动中
    /// </summary>
    /// <returns><c>true</c> if the event is open, <c>false</c> otherwise.</returns>
    public static bool IsKuaFuOpen()
    {
        // A null static condition sends a new request and reports the event as not open.
        if (kuaFuCondition == null)
        {
            GameInstance.Game.SendRequestKuaFuCondition();
            return false;
        }
        DateTime start = default(DateTime);
        DateTime end=default(DateTime);
        bool isOver = false;

        start = new DateTime(kuaFuCondition.KuaFuOpenTime);
        end = new DateTime(kuaFuCondition.KuaFuCloseTime);
      

        // Open means the corrected current time is between KuaFuOpenTime and KuaFuCloseTime, both
        // ends included.
        if (DateTime.Compare(Global.GetCorrectDateTime(), start) >= 0 && DateTime.Compare(Global.GetCorrectDateTime(), end) <= 0)
        {
            isOver = true;

        }
        else
        {
            isOver = false;
        }


        return isOver;
    }
    #endregion
}
