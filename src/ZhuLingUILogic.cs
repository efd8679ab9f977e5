/*
 * Runs a full-screen window where the player raises the ZhuLing value of the current wing and sees
 * its points, level, progress, cost and attribute gains. Open creates a ZhuLingData and loads the
 * UI prefab. OnUILoadFinish binds the widgets, InitStatic lays out one point node per config
 * entry, and RefreshUI draws the state from the role's WingZhuLingValue. A button click or auto
 * mode calls SendZhuLingMsg, which checks feature unlock, wing data, the cap, gold and required
 * goods before sending CMD_SPR_WING_ZHULING with 0, or with 1 through OnClickOK after a diamond
 * purchase is confirmed. The server reply stores the new value or stops auto mode, then redraws.
 * isZhuLingLock and the Update timer space requests by delta_Btn_Click seconds, and the static
 * SetAvtivityTips recomputes the red-dot state on its own.
 */
using Server.Data;
using AldaRix.GameEngine.Network;
using System.Collections.Generic;
using System.Text;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using UnityEngine;

public class ZhuLingUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to an infusion (ret:value, 0 done) gives the role its wing's infusion, which
    /// the window shows.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // fields[0] is compared with the success code and fields[1] is read only on success, so a
        // failure reply may carry a single field.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_WINGZHULING, e =>
        {
            if (Global.SafeConvertToInt32(e.fields[0]) == (int)PlayZone.WingZhuLingErrorCode.WZLEC_Success)
            {
                Global.Data.roleData.WingZhuLingValue = Global.SafeConvertToInt32(e.fields[1]);
            }
            else
            {
                // Any non-success code ends auto mode, so Update stops resending; the window is
                // still redrawn below.
                SetIsAuto(false);
            }
            // The reply does not clear isZhuLingLock; only the Update timer does.
            RefreshUI();
        });
    }

    #region Name

    /// <summary>
    /// Child node names looked up in OnUILoadFinish; renaming a node in the prefab means changing
    /// the matching constant here.
    /// </summary>
    protected const string n_ZhuLingButton = "ZhuLingButton";
    protected const string n_AutoZhuLingButton = "AutoZhuLingButton";
    protected const string n_gold = "gold";
    protected const string n_ZhuLinglabel = "ZhuLinglabel";
    protected const string n_AutoZhuLinglabel = "AutoZhuLinglabel";
    protected const string n_ZhanLiLabel = "ZhanLiLabel";
    protected const string n_ChiBangName = "ChiBangName";
    protected const string n_jieshuLb = "jieshuLb";
    protected const string n_tipsLabel = "tipsLabel";
    protected const string n_ProgressLabel = "ProgressLabel";
    protected const string n_totalText = "totalText";
    protected const string n_costLabel = "costLabel";
    protected const string n_CostText = "CostText";
    protected const string n_info = "info";
    protected const string n_UpLevelTips = "UpLevelTips";
    protected const string n_levelText = "levelText";
    protected const string n_levelLabel = "levelLabel";
    protected const string n_isAutoToggle = "isAutoToggle";
    protected const string n_RedPoint = "RedPoint";
    protected const string n_NeedItemObj = "NeedItemObj";
    protected const string n_NeedItemPanel = "NeedItemPanel";
    protected const string n_Progress = "Progress";
    protected const string n_ZhuLingItem = "ZhuLingItem";
    protected const string n_Attribute = "Attribute";
    protected const string n_PointArea = "PointArea";
    protected const string n_TxPanel = "TxPanel";
    protected const string n_LevelAllLabel = "LevelAllLabel";
    protected const string n_AutoZhuLingLight = "AutoZhuLingLight";
    protected const string n_AttributeGrid = "AttributeGrid";
    protected const string n_TxAttrPanel = "TxAttrPanel";
    #endregion

    #region UI控件,对应上面声明的UI节点路径
    /// <summary>
    /// Bound in OnUILoadFinish. Most are used without null checks in InitStatic, RefreshUI and
    /// RefreshAttribute, so those must run only after binding.
    /// </summary>
    protected TMButton m_ZhuLingButton;
    protected TMButton m_AutoZhuLingButton;
    protected UISprite m_gold;
    protected UILabel m_ZhuLinglabel;
    protected UILabel m_AutoZhuLinglabel;
    protected UILabel m_ZhanLiLabel;
    protected UILabel m_ChiBangName;
    protected UILabel m_jieshuLb;
    protected UILabel m_tipsLabel;
    protected UILabel m_ProgressLabel;
    protected UILabel m_totalText;
    protected UILabel m_costLabel;
    protected UILabel m_CostText;
    protected UILabel m_info;
    protected UILabel m_UpLevelTips;
    protected UILabel m_levelText;
    protected UILabel m_levelLabel;
    protected UIToggle m_isAutoToggle;
    protected GameObject m_RedPoint;
    protected GameObject m_NeedItemObj;
    protected GameObject m_NeedItemPanel;
    protected GameObject m_Progress;
    protected GameObject m_ZhuLingItem;
    protected GameObject m_Attribute;
    protected GameObject m_PointArea;
    protected GameObject m_TxPanel;
    protected GameObject m_LevelAllLabel;
    protected GameObject m_AutoZhuLingLight;
    protected GameObject m_TxAttrPanel;
    protected UIGrid m_AttributeGrid;

    /// <summary>
    /// Set only when the Progress node has a TMSlider; SetProgress uses it unchecked.
    /// </summary>
    private TMSlider progressBar;

    #endregion

    #region 变量

    /// <summary>
    /// Accumulates frame time in Update only while a lock or auto mode is active, keeping the
    /// remainder after each tick.
    /// </summary>
    private float deltaTimer;
    /// <summary>
    /// Changed only through SetIsAuto, which keeps the auto button label and light in step with it.
    /// </summary>
    private bool isAutoZhuLing;
    /// <summary>
    /// Set just before a request is sent and cleared by the Update timer, which blocks a second
    /// request within one interval.
    /// </summary>
    public bool isZhuLingLock;
    /// <summary>
    /// Created in Open, disposed and set to null in Close; it also holds the level, exp and flags
    /// shared by RefreshUI, SendZhuLingMsg and OnClickOK.
    /// </summary>
    private ZhuLingData zhuLingData;
    /// <summary>
    /// Shared scratch buffer. SetPointTx, SetLineTx and StringClear empty it, so callers must
    /// finish with its contents before calling them.
    /// </summary>
    private StringBuilder stringBuilder = new StringBuilder();
    /// <summary>
    /// Replaced in InitStatic by the "ZhuLingDelta" system parameter when that is above zero.
    /// </summary>
    private float delta_Btn_Click = 0.3f;//点击间隔时间（单位:秒）
    #endregion


    #region 特效
    /// <summary>
    /// Tween time for a full bar; SetProgress scales it by the fill, so a 0.4 fill tweens for 0.2
    /// seconds.
    /// </summary>
    private const float ZHULING_TWEEN_TIME = 0.5f;//注灵进度条
    /// <summary>
    /// Effect prefabs are loaded from Resources at this path plus the effect name, and the created
    /// object takes that name so FindChild can tell whether it already exists.
    /// </summary>
    private const string ZHULING_EFFECT_PATH = "UITeXiao/Prefabs_new/ChiBangZhuLing/";
    private const string ZHULING_EFFECT_BOX = "ChiBangZhuLing_Ball_effect";//点亮
    private const string ZHULING_EFFECT_DIANLIANG = "ChiBangZhuLing_DianLiang_effect";//点亮
    private const string ZHULING_EFFECT_LOCK = "ChiBangZhuLing_JieSuo_effect";//解锁
    #endregion

    #region 注灵按钮事件监听
    /// <summary>
    /// Ignored in auto mode because Update is already sending; otherwise sends one request and
    /// refreshes the red dot.
    /// </summary>
    private void OnZhuLingButtonClick(GameObject go)
    {
        if (isAutoZhuLing)
            return;

        SendZhuLingMsg();
        SetAvtivityTips();
    }

    /// <summary>
    /// Turning auto on sends the first request at once, and Update sends the later ones; turning it
    /// off only clears the flag, so an in-flight request still completes.
    /// </summary>
    private void OnAutoZhuLingButtonClick(GameObject go)
    {
        if (isAutoZhuLing)
        {
            SetIsAuto(false);
        }
        else
        {
            SetIsAuto(true);
            SendZhuLingMsg();
            SetAvtivityTips();
        }
    }
    #endregion

    #region 界面参数
    /// <summary>
    /// UI层级
    /// </summary>
    /// <returns></returns>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    /// <summary>
    /// UIWindow类型,其值代表UIWindow对应prefab的路径
    /// </summary>
    /// <returns></returns>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ZhuLing;
    }
    /// <summary>
    /// 关闭界面时的回调函数，调用次数可能多于1次
    /// </summary>
    public override void Close()
    {
        // Auto mode is stopped first so Update sends nothing more. The null checks let repeated
        // calls pass.
        SetIsAuto(false);
        if (stringBuilder != null)
            StringClear();
        this.stringBuilder = null;
        this.progressBar = null;
        if (zhuLingData != null)
            zhuLingData.Dispose();
        zhuLingData = null;

        base.Close();
    }
    /// <summary>
    /// 在UIWindow被打开时回调
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;

        // An already open window is closed first, so it is rebuilt with a fresh ZhuLingData.
        if (isOpen())
        {
            // 关闭这个界面，这个界面的对象，都会从内存里释放            
            this.Close();
        }


        // 界面打开的时候，基类会把一个输入锁了
        base.Open();

        if (zhuLingData == null)
            zhuLingData = new ZhuLingData();

        // Loading the prefab leads to OnUILoadFinish, which binds the widgets and does the first
        // draw.
        this.LoadUIByPath(UIConst.UI_ZHULINGUI_PATH);// 加载UI

        OpenForm();
    }

    /// <summary>
    /// While a lock or auto mode is on, each full interval clears the lock and, in auto mode, sends
    /// the next request. For example, with a 0.3 second interval and 0.1 second frames, the third
    /// frame reaches 0.3, the timer drops back to 0 and one request goes out, so auto mode sends
    /// about one request per interval.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (zhuLingData != null && (isZhuLingLock || isAutoZhuLing))
        {
            deltaTimer += deltaTime;

            if (deltaTimer >= delta_Btn_Click)
            {
                // Subtracting instead of zeroing carries the overshoot into the next interval, so
                // long frames do not stretch the pace.
                deltaTimer -= delta_Btn_Click;

                // The lock ends by time, not by the reply, so the next request can leave after one
                // interval even without an answer.
                if (isZhuLingLock)
                    isZhuLingLock = false;

                if (isAutoZhuLing)
                {
                    SendZhuLingMsg();
                    SetAvtivityTips();
                }
            }
        }
    }

    /// <summary>
    /// 当窗体加载完毕后调用该回调
    /// </summary>
    /// <param name="bSuccess">成功标志</param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        #region 节点对像获取
        //NGUI脚本获取时，首先要从已加载好的界面里面获取每个用到的UI部件，到时候要改动UI的时候，只需要改上面声明的路径就行了
        //根据路径，生成你想要的对象
        m_ZhuLingButton = GetTMButton(n_ZhuLingButton);
        m_AutoZhuLingButton = GetTMButton(n_AutoZhuLingButton);
        m_gold = GetSprite(n_gold);
        m_ZhuLinglabel = GetLabel(n_ZhuLinglabel);
        m_AutoZhuLinglabel = GetLabel(n_AutoZhuLinglabel);
        m_ZhanLiLabel = GetLabel(n_ZhanLiLabel);
        m_ChiBangName = GetLabel(n_ChiBangName);
        m_jieshuLb = GetLabel(n_jieshuLb);
        m_tipsLabel = GetLabel(n_tipsLabel);
        m_ProgressLabel = GetLabel(n_ProgressLabel);
        m_totalText = GetLabel(n_totalText);
        m_costLabel = GetLabel(n_costLabel);
        m_CostText = GetLabel(n_CostText);
        m_info = GetLabel(n_info);
        m_UpLevelTips = GetLabel(n_UpLevelTips);
        m_levelText = GetLabel(n_levelText);
        m_levelLabel = GetLabel(n_levelLabel);
        m_isAutoToggle = GetToggle(n_isAutoToggle);
        m_RedPoint = GetGameObject(n_RedPoint);
        m_NeedItemObj = GetGameObject(n_NeedItemObj);
        m_NeedItemPanel = GetGameObject(n_NeedItemPanel);
        m_Progress = GetGameObject(n_Progress);
        m_ZhuLingItem = GetGameObject(n_ZhuLingItem);
        m_Attribute = GetGameObject(n_Attribute);
        m_PointArea = GetGameObject(n_PointArea);
        m_TxPanel = GetGameObject(n_TxPanel);
        m_LevelAllLabel = GetGameObject(n_LevelAllLabel);
        m_AutoZhuLingLight = GetGameObject(n_AutoZhuLingLight);
        m_TxAttrPanel = GetGameObject(n_TxAttrPanel);
        m_AttributeGrid = GetGrid(n_AttributeGrid);

        // progressBar stays null when the node or its slider is missing.
        if (m_Progress != null && m_Progress.GetComponent<TMSlider>() != null)
            progressBar = m_Progress.GetComponent<TMSlider>();

        #endregion

        #region 监听按钮点击(不使用鼠标按下)
        m_ZhuLingButton.MouseLeftButtonUp = OnZhuLingButtonClick;
        m_AutoZhuLingButton.MouseLeftButtonUp = OnAutoZhuLingButtonClick;
        #endregion

        // InitStatic must come before the first RefreshUI because it names each point node after
        // its config ID, which RefreshUI parses back with int.TryParse.
        InitStatic();

        RefreshUI(true);
    }
    /// <summary>
    /// Sets the fixed texts, then places one point node per ZhuLing config entry under PointArea.
    /// Existing children are reused by index and ZhuLingItem is cloned for any extra entries. It
    /// ends by resetting auto mode and loading the click interval.
    /// </summary>
    private void InitStatic()
    {
        m_ZhuLinglabel.text = TMUITool.GetStringByLocalization("STR_ZHULING_SINGLE");
        m_tipsLabel.text = TMUITool.GetStringByLocalization("STR_ZHULING_HINT");
        m_UpLevelTips.text = TMUITool.GetStringByLocalization("STR_ZHULING_TIP");
        m_info.text = TMUITool.GetStringByLocalization("STR_ZHULING_CHANGE");
        m_costLabel.text = TMUITool.GetStringByLocalization("STR_ZHULING_COST");
        m_levelLabel.text = TMUITool.GetStringByLocalization("STR_ZHULING_RANK");

        // Without role or wing data only the fixed texts are set; the layout, the auto reset and
        // the interval load are skipped.
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.MyWingData == null)
            return;

        if (zhuLingData != null)
        {
            StringClear();
            // Shows 0 of the maximum here; RefreshUI overwrites it with the current value.
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_ZHULING_TOTAL"), 0, zhuLingData.ZhulingMax);
            m_totalText.text = stringBuilder.ToString();
            StringClear();

            WingVO wingData = zhuLingData.GetWingVO();
            if (wingData != null)
            {
                // Seeds zhuLingLockLevel with the wing ID; GetLockNum later replaces it with the
                // stored value.
                zhuLingData.zhuLingLockLevel = wingData.ID;
                stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK_STAR"), Global.Data.roleData.MyWingData.WingID, Global.Data.roleData.MyWingData.ForgeLevel);
                m_jieshuLb.text = stringBuilder.ToString();
                StringClear();
                m_ChiBangName.text = wingData.Name;
            }
            else
            {
                m_jieshuLb.text = string.Empty;
                m_ChiBangName.text = string.Empty;
                m_ZhanLiLabel.text = string.Empty;
            }

            m_LevelAllLabel.SetActive(false);
            m_TxPanel.SetActive(false);
            m_RedPoint.SetActive(false);
            m_isAutoToggle.startsActive = false;

            Transform t = m_PointArea.transform;
            int pointCount = t.childCount;
            // Children at index ZhulingMax and above are hidden, so 12 children with a ZhulingMax
            // of 10 hides the last two.
            if (pointCount > zhuLingData.ZhulingMax)
            {
                for (int s = zhuLingData.ZhulingMax; s < pointCount; s++)
                {
                    t.GetChild(s).gameObject.SetActive(false);
                }
            }
            int index = 0;
            var dicEnum = zhuLingData.GetEnumerator();
            // Entries are matched to children in enumeration order, and index counts the nodes
            // placed, so a new child is added only when the existing ones run out.
            while (dicEnum.MoveNext())
            {
                int key = dicEnum.Current.Key;
                NewZhuLingVO vo = dicEnum.Current.Value;

                GameObject item = null;
                if (pointCount > index)
                {
                    item = t.GetChild(index).gameObject;
                }
                else
                {
                    item = NGUITools.AddChild(m_PointArea, m_ZhuLingItem);
                }

                if (item != null)
                {
                    item.name = vo.ID.ToString();
                    // The node is named after the config ID and placed at the config's OffX and
                    // OffY.
                    item.transform.localPosition = new Vector3(vo.OffX, vo.OffY, 0f);
                }

                index++;
            }
            dicEnum.Dispose();
        }

        // Each layout pass leaves auto mode off.
        SetIsAuto(false);
        float TimerDelta = ConfigSystemParam.GetSystemParamFloatByName("ZhuLingDelta");
        if (TimerDelta > 0f)
            delta_Btn_Click = TimerDelta;
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI(bool isInit = false)
    {
        // Outside auto mode the remembered purchase confirmation is dropped, so the next goods
        // shortage asks again.
        if (!isAutoZhuLing)
            zhuLingData.zhulingKey = false;

        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.MyWingData == null)
            return;

        int zhuLingValue = Global.Data.roleData.WingZhuLingValue;
        // A value at or above ZhulingMax is clamped. For example, 105 with a maximum of 100 is
        // drawn as 100, the buttons and cost panel are hidden, and the finish text is shown.
        bool isMaxLevel = (zhuLingValue >= zhuLingData.ZhulingMax);
        if (isMaxLevel)
        {
            zhuLingValue = zhuLingData.ZhulingMax;

            m_NeedItemPanel.SetActive(false);
            m_ZhuLingButton.gameObject.SetActive(false);
            m_AutoZhuLingButton.gameObject.SetActive(false);
            m_LevelAllLabel.gameObject.SetActive(true);
            m_totalText.text = TMUITool.GetStringByLocalization("STR_ZHULING_FINISH");
        }
        else
        {
            m_NeedItemPanel.SetActive(true);
            m_ZhuLingButton.gameObject.SetActive(true);
            m_AutoZhuLingButton.gameObject.SetActive(true);
            m_LevelAllLabel.gameObject.SetActive(false);
            StringClear();
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_ZHULING_TOTAL"), zhuLingValue, zhuLingData.ZhulingMax);
            m_totalText.text = stringBuilder.ToString();
            StringClear();
        }

        WingVO wingData = zhuLingData.GetWingVO();
        if (wingData != null)
        {
            // Splits the total value into a level and the exp within that level for this wing,
            // writing them into the shared ZhuLingData fields that SendZhuLingMsg and OnClickOK
            // read later.
            zhuLingData.GetLevelAndExp(zhuLingValue, wingData.ID, out zhuLingData.zhuLingLevel, out zhuLingData.zhuLingExp);
            // On the first draw the opened level starts at the current level, so points that are
            // already full do not replay the light effect.
            if (isInit)
                zhuLingData.zhuLingOpenLevel = zhuLingData.zhuLingLevel;

            NewZhuLingVO curZhuLing = zhuLingData.GetZhuLingVOByID(zhuLingData.zhuLingLevel);
            if (curZhuLing != null)
            {
                // The bar shows exp out of the current level's MaxValue.
                SetProgress(zhuLingData.zhuLingExp, curZhuLing.MaxValue, isInit);

                Transform t = m_PointArea.transform;
                int pointCount = t.childCount;
                for (int i = 0; i < pointCount; i++)
                {
                    GameObject pointNode = t.GetChild(i).gameObject;

                    int key = 0;
                    if (pointNode != null && int.TryParse(pointNode.name, out key))
                    {
                        // isLock is true when the wing ID reaches the point's key, and then the
                        // point is reachable. For example, with wing ID 3, key 4 is false and gets
                        // a grey label and the lock image.
                        bool isLock = (wingData.ID >= key);
                        NewZhuLingVO item = zhuLingData.GetZhuLingVOByID(key);
                        // A point is full when the level has passed it, or when it is the current
                        // level and its exp has reached MaxValue. At level 5, keys 1 to 4 are
                        // full, and key 5 is full only at max exp.
                        bool isFull = ((zhuLingData.zhuLingLevel > key) || (item != null && zhuLingData.zhuLingExp >= item.MaxValue && zhuLingData.zhuLingLevel == key));
                        // && binds tighter than ?:, so a point is open only when its config
                        // exists, it is reachable and it is full.
                        bool isOpen = item != null && isLock ? isFull : false;

                        RefreshItem(pointNode, key, isLock, isOpen);

                        // Points beyond the wing ID get no light or unlock effects.
                        if (!isLock)
                            continue;

                        if (!isInit)
                        {
                            // The >= test lights a newly filled point, raises the opened level to
                            // it and refreshes the activity tips for ZhuLing. Any other reachable
                            // point has its light effect removed.
                            if (isFull && key >= zhuLingData.zhuLingOpenLevel)
                            {
                                zhuLingData.zhuLingOpenLevel = key;
                                SetPointTx(pointNode, ZHULING_EFFECT_DIANLIANG, true);
                                Dictionary<int, bool> tipsDic = null;
                                ActivityTabData.GetListTips(ref tipsDic, (int)E_ActivityType.ChiBangZhuLing, true);
                                ActivityTabData.RefreshTips(tipsDic);
                                tipsDic = null;
                            }
                            else
                            {
                                SetPointTx(pointNode, ZHULING_EFFECT_DIANLIANG, false);
                            }
                        }

                        // GetLockNum reads the highest key stored for the role. A higher reachable
                        // key is stored and plays the unlock effect once; later refreshes remove
                        // it. For example, with 2 stored, key 3 is saved and shows the effect.
                        if (key > GetLockNum())
                        {
                            SetLockNum(key);
                            SetPointTx(pointNode, ZHULING_EFFECT_LOCK, true);
                        }
                        else
                        {
                            SetPointTx(pointNode, ZHULING_EFFECT_LOCK, false);
                        }


                        // Open points other than the first child also get their line effect.
                        // SetLineTx never removes these effects.
                        if (item != null && i >= 1)
                        {
                            if (isOpen)
                                SetLineTx(item.LineEffect);
                        }
                    }
                }

                // When gold is short, the cost is wrapped in the red color tag and closed with
                // NGUI's "[-]".
                bool isNotEnoughMoney = Global.Data.roleData.Money1 < curZhuLing.JinBi;
                StringClear();
                if (isNotEnoughMoney)
                    stringBuilder.Append(UIConst.NewUI_Str_Red);

                stringBuilder.Append(curZhuLing.JinBi);

                if (isNotEnoughMoney)
                    stringBuilder.Append("[-]");

                m_CostText.text = stringBuilder.ToString();

                // The required item comes from the config's Goods string. Its icon is the first
                // child of NeedItemObj, created on first use, and clicking it opens the guide
                // window for that item.
                GoodsData gd = GoodsManager.Parse(curZhuLing.Goods, true);
                if (gd != null)
                {
                    StringClear();

                    GoodsIcon goodsIcon = null;
                    if (m_NeedItemObj.transform.childCount > 0)
                    {
                        goodsIcon = m_NeedItemObj.transform.GetChild(0).GetComponent<GoodsIcon>();
                    }
                    else
                    {
                        goodsIcon = this.GetGoodsIcon();
                        goodsIcon.SetPartent(m_NeedItemObj.transform);
                    }
                    if (goodsIcon != null)
                    {
                        goodsIcon.goodsData = gd;
                        goodsIcon.NeedGoodsCount = gd.NeedCount;
                        goodsIcon.OnMouseButtonUp = (GameObject s) =>
                        {
                            Super.ShowGuideWindow(gd.GoodsID);
                        };
                    }
                }
            }

            StringClear();
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK"), zhuLingData.zhuLingLevel);
            m_levelText.text = stringBuilder.ToString();
            StringClear();
            // Combat power depends only on the wing ID and forge level, not on the ZhuLing value.
            double wingCom = CombatforceCtr.GetWingCombatForce(Global.Data.roleData.MyWingData.WingID, Global.Data.roleData.MyWingData.ForgeLevel);
            m_ZhanLiLabel.text = wingCom.ToString();

            int curNums = this.m_AttributeGrid.transform.childCount;
            // Rows beyond the attribute count are hidden, and the remaining rows are reused by
            // index or cloned from the Attribute template.
            Dictionary<int, float> dic = zhuLingData.GetAttribute(zhuLingValue, wingData.ID);
            if (dic != null)
            {
                if (curNums > dic.Count)
                {
                    for (int s = dic.Count; s < curNums; s++)
                    {
                        Transform t = this.m_AttributeGrid.transform.GetChild(s);
                        if (t != null)
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                }

                // isNextOpen is false when the current level equals the wing ID and its exp is
                // full, because nothing further is reachable. For example, with wing ID 5, level 5
                // and exp at MaxValue, no next-step gains are shown.
                bool isNextOpen = !(curZhuLing != null && wingData.ID == curZhuLing.ID && zhuLingData.zhuLingExp == curZhuLing.MaxValue);

                int index = 0;
                var attrEnum = dic.GetEnumerator();
                while (attrEnum.MoveNext())
                {
                    int key = attrEnum.Current.Key;
                    float value = attrEnum.Current.Value;

                    GameObject attributeItem = null;
                    if (curNums > index)
                    {
                        attributeItem = this.m_AttributeGrid.transform.GetChild(index).gameObject;
                    }
                    else
                    {
                        attributeItem = NGUITools.AddChild(this.m_AttributeGrid.gameObject, m_Attribute);
                    }
                    if (attributeItem != null)
                    {
                        // The index % 2 test turns the row background on for every other row.
                        RefreshAttribute(attributeItem, key, value, zhuLingData.zhuLingLevel, zhuLingData.zhuLingExp, isNextOpen, isMaxLevel, (index % 2 == 0));
                    }

                    index++;
                }
            }
            // Deactivating then reactivating TxPanel re-triggers its children's enable behavior
            // after each reply-driven refresh.
            if (!isInit)
            {
                m_TxPanel.SetActive(false);
                m_TxPanel.SetActive(true);
            }
        }

        SetAvtivityTips();
    }

    /// <summary>
    /// 设置进度条
    /// </summary>
    /// <param name="exp"></param>
    /// <param name="max"></param>
    private void SetProgress(int exp, int max, bool isInit)
    {
        // max must be nonzero, because the float division otherwise gives Infinity or NaN. With
        // exp 30 and max 60 the value is 0.5, which tweens for 0.25 seconds outside the first
        // draw.
        progressBar.among01 = true;
        progressBar.oneToZero = false;
        progressBar.increasing = false;

        float sliderValue = (float)exp / (float)max;

        if (isInit)
        {
            progressBar.useTween = false;
        }
        else
        {
            progressBar.useTween = true;
            progressBar.durtion = sliderValue * ZHULING_TWEEN_TIME;
        }

        progressBar.value = sliderValue;
    }
    /// <summary>
    /// Shows the lock image when the point is not reachable, shows the ball effect when the point
    /// is open (RefreshUI passes isOpen as isFull), and greys the level text for points that are
    /// not reachable.
    /// </summary>
    private void RefreshItem(GameObject obj, int key, bool isLock, bool isFull)
    {
        UILabel zhuLingItemLevelLb = this.GetLabel("ZhuLingItemLevelLabel", obj);
        ShowNetImage zhuLingItemNormal = this.GetNetImage("ZhuLingItemNormal", obj);
        ShowNetImage zhuLingItemLock = this.GetNetImage("ZhuLingItemLock", obj);

        if (zhuLingItemLock != null)
        {
            zhuLingItemLock.gameObject.SetActive(!isLock);
        }

        SetPointTx(obj, ZHULING_EFFECT_BOX, isFull);

        StringClear();

        if (!isLock)
        {
            stringBuilder.Append(UIConst.Color_Str_Grey);
        }

        stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK"), key);

        if (!isLock)
        {
            stringBuilder.Append("[-]");
        }

        if (zhuLingItemLevelLb != null)
        {
            zhuLingItemLevelLb.text = stringBuilder.ToString();
        }
    }

    // 设置点位特效
    private void SetPointTx(GameObject obj, string nameTxt, bool isOpen)
    {
        // Effects live under the node's ZhuLingTX child and are found by name. Turning one on
        // creates it only if missing, so repeated refreshes do not stack copies.
        GameObject item = this.GetGameObject("ZhuLingTX", obj);
        if (item != null)
        {
            Transform tx = item.transform.FindChild(nameTxt);
            if (isOpen)
            {
                if (tx == null)
                {
                    // This empties the shared builder, so RefreshItem calls SetPointTx before
                    // building its own text.
                    StringClear();
                    stringBuilder.Append(ZHULING_EFFECT_PATH);
                    stringBuilder.Append(nameTxt);

                    var mainPrefab = Resources.Load(stringBuilder.ToString()) as GameObject;
                    if (mainPrefab != null)
                    {
                        var mainObj = GameObject.Instantiate(mainPrefab) as GameObject;
                        if (mainObj == null)
                        {
                            return;
                        }
                        mainObj.name = nameTxt;
                        mainObj.transform.parent = item.transform;
                        mainObj.transform.localPosition = Vector3.zero;
                        mainObj.transform.localScale = Vector3.one;
                        mainObj.transform.localEulerAngles = Vector3.zero;
                        // The copy is moved to the "MUUI" layer, and each renderer gets a
                        // TMUIRendererWidget set to InFrontOfWidget.
                        U3DUtils.ReplaceLayerInChildren(mainObj, LayerMask.NameToLayer("MUUI"), null);
                        Renderer[] renderers = mainObj.GetComponentsInChildren<Renderer>();
                        for (int j = 0; j < renderers.Length; j++)
                        {
                            TMUIRendererWidget widget = renderers[j].gameObject.GetComponent<TMUIRendererWidget>();
                            if (null == widget)
                            {
                                widget = renderers[j].gameObject.AddComponent<TMUIRendererWidget>();
                            }
                            widget.queue = TMUIRendererQueue.InFrontOfWidget;
                        }
                    }

                    StringClear();
                }
            }
            else
            {
                // DestroyImmediate removes the effect at once, so a FindChild later in the same
                // frame no longer finds it.
                if (tx != null)
                    GameObject.DestroyImmediate(tx.gameObject);
            }
        }
    }

    /// <summary>
    /// Creates the named line effect once under TxAttrPanel. It is found by name on later calls and
    /// never removed here.
    /// </summary>
    private void SetLineTx(string line)
    {
        Transform tx = m_TxAttrPanel.transform.FindChild(line);
        if (tx == null)
        {
            StringClear();
            stringBuilder.Append(ZHULING_EFFECT_PATH);
            stringBuilder.Append(line);

            var mainPrefab = Resources.Load(stringBuilder.ToString()) as GameObject;
            if (mainPrefab != null)
            {
                tx = (GameObject.Instantiate(mainPrefab) as GameObject).transform;
                if (tx == null)
                {
                    return;
                }
                tx.parent = m_TxAttrPanel.transform;
                tx.name = line;
                tx.localPosition = Vector3.zero;
                tx.localScale = Vector3.one;
                tx.localEulerAngles = Vector3.zero;
                U3DUtils.ReplaceLayerInChildren(tx.gameObject, LayerMask.NameToLayer("MUUI"), null);
                Renderer[] renderers = tx.GetComponentsInChildren<Renderer>();
                for (int j = 0; j < renderers.Length; j++)
                {
                    TMUIRendererWidget widget = renderers[j].gameObject.GetComponent<TMUIRendererWidget>();
                    if (null == widget)
                    {
                        widget = renderers[j].gameObject.AddComponent<TMUIRendererWidget>();
                    }
                    widget.queue = TMUIRendererQueue.InFrontOfWidget;
                }
            }

            StringClear();
        }
    }

    /// <summary>
    /// Shows the current attribute value, and the next-step gain with an arrow when the current
    /// level's config gives a positive gain at this exp. isSingle toggles the row background.
    /// </summary>
    private void RefreshAttribute(GameObject obj, int roleTipID, float attrValue, int zhuLingLv, int zhuLingExp, bool isNextOpen, bool isMax, bool isSingle)
    {
        UISprite jiantou = this.GetSprite("jiantou", obj);
        UISprite txtbak = this.GetSprite("txtbak", obj);
        UILabel attributeName = this.GetLabel("AttributeName", obj);
        UILabel attributeLabel = this.GetLabel("AttributeLabel", obj);
        UILabel attributeAddLabel = this.GetLabel("AttributeAddLabel", obj);

        txtbak.gameObject.SetActive(isSingle);

        RoleTipVO roleData = ConfigVO<RoleTipVO>.Instance.GetData(roleTipID);
        if (roleData != null)
        {
            attributeName.text = roleData.Name;
            StringClear();
            // Non-integer attributes are shown as percentages, so 0.05 becomes 5 in the
            // STR_PERCENT format; IsInt attributes show the raw value.
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_PERCENT"), attrValue * 100f);
            bool isInt = RoleTipVO.IsInt(roleTipID);
            attributeLabel.text = isInt ? attrValue.ToString() : stringBuilder.ToString();

            // No gain is shown at the cap or when nothing further is reachable.
            if (isMax || !isNextOpen)
            {
                jiantou.gameObject.SetActive(false);
                attributeAddLabel.text = string.Empty;
            }
            else
            {
                NewZhuLingVO zhulingVo = zhuLingData.GetZhuLingVOByID(zhuLingLv);
                float addNextValue = zhulingVo != null ? zhulingVo.GetAddValue(roleTipID, zhuLingExp) : 0f;
                bool isHaveAdd = (zhulingVo != null && addNextValue > 0f);

                if (isHaveAdd)
                {
                    jiantou.gameObject.SetActive(true);
                    StringClear();
                    stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_PERCENT"), addNextValue * 100f);
                    attributeAddLabel.text = isInt ? addNextValue.ToString() : stringBuilder.ToString();
                }
                else
                {
                    jiantou.gameObject.SetActive(false);
                    attributeAddLabel.text = string.Empty;
                }
            }
        }
        else
        {
            jiantou.gameObject.SetActive(false);
            attributeName.text = string.Empty;
            attributeLabel.text = string.Empty;
            attributeAddLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// 设置是否自动
    /// </summary>
    /// <param name="auto"></param>
    public void SetIsAuto(bool auto)
    {
        // Turning auto off also drops the purchase confirmation, while turning it on keeps it. The
        // widget checks allow calls before the widgets are bound.
        isAutoZhuLing = auto;
        if (!auto)
        {
            if (zhuLingData != null)
                zhuLingData.zhulingKey = auto;
        }
        if (m_AutoZhuLinglabel != null)
        {
            m_AutoZhuLinglabel.text = !isAutoZhuLing ? TMUITool.GetStringByLocalization("STR_ZHULING_AUTO") : TMUITool.GetStringByLocalization("STR_ZHULING_CANCEL");
        }
        if (m_AutoZhuLingLight != null)
        {
            m_AutoZhuLingLight.SetActive(isAutoZhuLing);
        }
    }

    /// <summary>
    /// Checks run in order: feature unlocked, role and wing data, wing config, wing limit, gold,
    /// then goods. Any failure ends auto mode, so Update stops resending.
    /// </summary>
    private void SendZhuLingMsg()
    {
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ZhuLing, false, false))
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_NOOPEN"));
            SetIsAuto(false);
            return;
        }
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.MyWingData == null)
        {
            SetIsAuto(false);
            return;
        }
        WingVO myWing = zhuLingData.GetWingVO();
        if (myWing == null)
        {
            SetIsAuto(false);
            return;
        }
        int zhuLingValue = Global.Data.roleData.WingZhuLingValue;
        // At or above the cap, level and exp are recomputed from the unclamped total before the
        // limit check.
        if (zhuLingValue >= zhuLingData.ZhulingMax)
            zhuLingData.GetLevelAndExp(zhuLingValue, myWing.ID, out zhuLingData.zhuLingLevel, out zhuLingData.zhuLingExp);

        NewZhuLingVO curZhuLing = zhuLingData.GetZhuLingVOByID(zhuLingData.zhuLingLevel);
        if (curZhuLing != null)
        {
            // The step is blocked when the current level's exp is full and the wing ID does not
            // exceed the level. For example, wing ID 4 at level 4 with exp at MaxValue shows the
            // limit hint.
            if (zhuLingData.zhuLingExp == curZhuLing.MaxValue && myWing.ID <= zhuLingData.zhuLingLevel)
            {
                SetIsAuto(false);
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ZHULING_LIMIT"));
                return;
            }

            if (curZhuLing.JinBi > Global.Data.roleData.Money1)
            {
                SetIsAuto(false);

                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                return;
            }

            bool isEnough = false;
            GoodsData gd = GoodsManager.Parse(curZhuLing.Goods, true);
            if (gd != null)
            {
                // When goods are short and the toggle allows paying with diamonds, an earlier
                // confirmation buys straight away; otherwise a box offers the purchase at the
                // level's ZuanShi price. With the toggle off, auto mode stops and the item guide
                // opens.
                isEnough = (gd.GCount >= gd.NeedCount);
                if (!isEnough)
                {
                    if (m_isAutoToggle.value)
                    {
                        int price = curZhuLing.ZuanShi;
                        if (zhuLingData.zhulingKey)
                        {
                            OnClickOK(null);
                        }
                        else
                        {
                            // Auto steps pause while the confirm box is open and resume if the player agrees.
                            bool wasAuto = isAutoZhuLing;
                            SetIsAuto(false);
                            TMUITool.MessageBoxCanSelect(
                                   TMUITool.GetStringByLocalization("STR_ZHULING_BUYGOOD"),
                                   (GameObject e) =>
                                   {
                                       if (wasAuto)
                                           SetIsAuto(true);
                                       OnClickOK(e);
                                   },
                                   (GameObject e) =>
                                   {
                                       SetIsAuto(false);
                                   }, MsgBoxUILogic.MsgBoxBtnType.IsZhuLing, (int)MoneyTypes.ZuanShi, price);
                        }
                    }
                    else
                    {
                        SetIsAuto(false);
                        Super.ShowGuideWindow(gd.GoodsID);
                    }
                    return;
                }
            }
        }

        // When the current level has no config the checks above are skipped and the request is
        // still sent. The lock keeps a second request from leaving within one interval.
        if (!isZhuLingLock)
        {
            isZhuLingLock = true;
            GameInstance.Game.CMD_SPR_WING_ZHULING(0);
        }
    }

    /// <summary>
    /// Remove(0, Length) empties the buffer while keeping its capacity.
    /// </summary>
    private void StringClear()
    {
        if (stringBuilder.Length > 0)
            stringBuilder.Remove(0, stringBuilder.Length);
    }

    /// <summary>
    /// Marks the purchase as confirmed so later shortages in auto mode skip the box. It then checks
    /// UserMoney against the diamond price and sends the request with 1. SendZhuLingMsg calls it
    /// with null.
    /// </summary>
    private void OnClickOK(GameObject obj)
    {
        if (zhuLingData != null)
        {
            zhuLingData.zhulingKey = true;
            NewZhuLingVO curZhuLing = zhuLingData.GetZhuLingVOByID(zhuLingData.zhuLingLevel);
            if (curZhuLing != null)
            {
                if (Global.Data.roleData.UserMoney < curZhuLing.ZuanShi)
                {
                    SetIsAuto(false);
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                    return;
                }

                if (!isZhuLingLock)
                {
                    isZhuLingLock = true;
                    GameInstance.Game.CMD_SPR_WING_ZHULING(1);
                }
            }
        }
    }
    #endregion

    #region 辅助方法
    /// <summary>
    /// 设置活动红点
    /// </summary>
    public static void SetAvtivityTips()
    {
        // This is static, so it works with the window closed. It updates the window's red point
        // only when that window is open, and always updates the global ZhuLing activity tip.
        bool showRedPoint = GetAvtivityTipState();
        ZhuLingUILogic win = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_ZhuLing) as ZhuLingUILogic;
        if (win != null)
        {
            if (win.isOpen() && win.m_RedPoint != null)
                win.m_RedPoint.SetActive(showRedPoint);
        }
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.ZhuLing, showRedPoint);
    }

    /// <summary>
    /// 获取活动红点状态
    /// </summary>
    /// <returns></returns>
    private static bool GetAvtivityTipState()
    {
        // Mirrors SendZhuLingMsg's checks without side effects. It is true only when the feature
        // is open, the role's wing has an entry in the "wing_{Occupation}" config, the value is
        // below the cap, the wing limit is not reached, and gold and goods suffice. A goods
        // shortage gives false even where diamonds could pay.
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ZhuLing, false, false))
            return false;

        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.MyWingData == null)
            return false;

        ZhuLingData zhuLingData = new ZhuLingData();
        bool hasData = true;

        // These defaults are used only when GetLevelAndExp does not run, which happens only on
        // paths that return before them.
        int lv = 1;
        int exp = 0;
        StringBuilder sb = new StringBuilder();
        if (sb.Length > 0)
            sb.Remove(0, sb.Length);
        sb.AppendFormat("wing_{0}", Global.Data.roleData.Occupation);
        ConfigVO<WingVO> wingConfig = ConfigVO<WingVO>.GetInstance(sb.ToString());
        if (sb.Length > 0)
            sb.Remove(0, sb.Length);
        if (wingConfig == null)
        {
            if (MUDebug.IsOpenDebug)
            {
                string str = sb.ToString();
                sb.AppendFormat(Localization.Get("STR_CEHUAPEICUOLA519"), str);
                MUDebug.LogError(sb.ToString());
                if (sb.Length > 0)
                    sb.Remove(0, sb.Length);
            }

            zhuLingData = null;
            return false;
        }

        WingVO wingData = wingConfig.GetData(Global.Data.roleData.MyWingData.WingID);
        if (wingData == null)
        {
            if (MUDebug.IsOpenDebug)
            {
                sb.AppendFormat(Localization.Get("STR_CHIBANGSHUJUBUJIAN520"), Global.Data.roleData.MyWingData.WingID);
                MUDebug.LogError(sb.ToString());
                if (sb.Length > 0)
                    sb.Remove(0, sb.Length);
            }

            zhuLingData = null;
            return false;
        }

        int zhuLingValue = Global.Data.roleData.WingZhuLingValue;
        if (zhuLingValue < zhuLingData.ZhulingMax)
        {
            zhuLingData.GetLevelAndExp(zhuLingValue, wingData.ID, out lv, out exp);
        }
        else
        {
            zhuLingData = null;
            return false;
        }

        if (hasData)
        {
            // When no config exists for the level, the state stays true.
            NewZhuLingVO vo = ConfigVO<NewZhuLingVO>.Instance.GetData(lv);
            if (vo != null)
            {
                // wingData.ID < lv + 1 equals the ID <= level test used in SendZhuLingMsg.
                if (exp == vo.MaxValue && wingData.ID < (lv + 1))
                {
                    zhuLingData = null;
                    return false;
                }

                if (vo.JinBi > Global.Data.roleData.Money1)
                {
                    zhuLingData = null;
                    return false;
                }

                GoodsData gd = GoodsManager.Parse(vo.Goods, true);
                if (gd != null && gd.GCount < gd.NeedCount)
                {
                    zhuLingData = null;
                    return false;
                }
            }
        }
        zhuLingData = null;

        return hasData;
    }
    /// <summary>
    /// The key combines "ZhuLingLock" with the role ID, so each role on a device keeps its own
    /// value. A missing key gives PlayerPrefs' default of 0, so on first use every reachable point
    /// plays the unlock effect.
    /// </summary>
    public int GetLockNum()
    {
        StringBuilder builder = new StringBuilder(32);
        builder.Append("ZhuLingLock");
        builder.Append(Global.Data.RoleID);
        zhuLingData.zhuLingLockLevel = PlayerPrefs.GetInt(builder.ToString());
        builder.Remove(0, builder.Length);
        return zhuLingData.zhuLingLockLevel;
    }
    /// <summary>
    /// Updates the in-memory value and saves PlayerPrefs at once, so the stored level is written to
    /// disk immediately.
    /// </summary>
    public void SetLockNum(int value)
    {
        zhuLingData.zhuLingLockLevel = value;
        StringBuilder builder = new StringBuilder(32);
        builder.Append("ZhuLingLock");
        builder.Append(Global.Data.RoleID);
        PlayerPrefs.SetInt(builder.ToString(), zhuLingData.zhuLingLockLevel);
        PlayerPrefs.Save();
        builder.Remove(0, builder.Length);
    }
    #endregion
}
