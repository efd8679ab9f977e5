/*
 * Runs a lottery-style draw window whose result is revealed by tracing a random pattern of points.
 * A button click checks the currency, asks for confirmation and sends a request. RespondChouJiang
 * caches the result, hides the buttons and plays the opening animation; when it finishes, a random
 * point pattern for the draw type is chosen, point items are placed and pointQueue is filled.
 * Update then hands one point to the LineRenderPainter every half second, and once the queue is
 * empty ShowAward lists the granted goods and resets the window. A manual mode, where dragging
 * over points adds them and releasing the mouse ends the draw, runs only while autoDrawLine is
 * false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Server.Data;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

public class XingHenZhaoHuanUILogic : SelroRel
{
    public enum DrawType
    {
        One = 1, //单抽
        Ten = 2, //连抽
    }

    enum DrawState
    {
        None,
        Start,
        End,
    }

    protected const string n_NormalOneBtn = "NormalOneBtn";                 //单抽按钮
    protected const string n_NormalTenBtn = "NormalTenBtn";                 //连抽按钮
    protected const string n_normalOneBangIcon = "normalOneBangIcon";       //单抽货币图标
    protected const string n_normalTenBangIcon = "normalTenBangIcon";       //连抽货币图标
    protected const string n_PointGroup = "PointGroup";                     //点组
    protected const string n_LineRender = "LineRender";                     //线对象
    protected const string n_PointItem = "PointItem";                       //点预设
    protected const string n_Click = "Click";
    protected const string n_normalOneBangCount = "normalOneBangCount";     //单抽花费数量
    protected const string n_normalTenBangCount = "normalTenBangCount";     //连抽花费数量
    protected const string n_EffectName = "SmokeRing_scale_effect";

    protected TMButton m_NormalOneBtn;                //单抽按钮
    protected TMButton m_NormalTenBtn;                //连抽按钮
    protected UISprite m_normalOneBangIcon;           //单抽货币图标
    protected UISprite m_normalTenBangIcon;           //连抽货币图标
    protected GameObject m_PointGroup;                //点组
    protected GameObject m_LineRender;                //线对象
    protected GameObject m_PointItem;                 //点预设
    protected GameObject m_Effect;
    protected GameObject m_Click;
    protected UILabel m_normalOneBangCount;           //单抽花费数量
    protected UILabel m_normalTenBangCount;           //连抽花费数量

    private List<GameObject> itemPoint = new List<GameObject>();

    private bool autoDrawLine = true;
    private Animator animator;
    private List<Vector3> _pointPosList = new List<Vector3>();

    private DrawState _drawState = DrawState.None;

    private AldaRix.GameEngine.CostType _costType = AldaRix.GameEngine.CostType.GalaxyCallMoney;

    private LineRenderPainter _linePainter;
    private LineRenderer _lineRender;

    private float drawDeltaTime = 0;
    private readonly float DRAW_INTERVEL = 0.5f;

    private List<Vector2> pointList;
    private Queue<Vector2> pointQueue;

    /// <summary>
    /// Re-reads the XingHenZhaoHuanCost parameter on every access. The parameter is a
    /// comma-separated list whose first entry is the single-draw cost, so "100,900" gives 100.
    /// </summary>
    private int OneCost
    {
        get
        {
            int[] costArr = ConfigSystemParam.GetSystemParamIntArrayByName("XingHenZhaoHuanCost", ',');
            return costArr[0];
        }
    }

    /// <summary>
    /// Uses the second entry of the same parameter, so "100,900" gives a ten-draw cost of 900.
    /// </summary>
    private int TenCost
    {
        get
        {
            int[] costArr = ConfigSystemParam.GetSystemParamIntArrayByName("XingHenZhaoHuanCost", ',');
            return costArr[1];
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Closing an already open window first means the load below always starts from a closed
        // window.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_XingHenZhaoHuanPath);
        OpenForm();
    }

    /// <summary>
    /// Besides the base setup, requests the XingHenSuiJiDianVO config data that RandomPoint
    /// enumerates later.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        ConfigVO<XingHenSuiJiDianVO>.Instance.GetData();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_NormalOneBtn = GetTMButton(n_NormalOneBtn);
        m_NormalTenBtn = GetTMButton(n_NormalTenBtn);
        m_normalOneBangIcon = GetSprite(n_normalOneBangIcon);
        m_normalTenBangIcon = GetSprite(n_normalTenBangIcon);
        m_PointGroup = GetGameObject(n_PointGroup);
        m_LineRender = GetGameObject(n_LineRender);
        m_PointItem = GetGameObject(n_PointItem);
        m_Effect = GetGameObject(n_EffectName);
        m_Click = GetGameObject(n_Click);
        m_normalOneBangCount = GetLabel(n_normalOneBangCount);
        m_normalTenBangCount = GetLabel(n_normalTenBangCount);

        // The click catcher stays hidden until the opening animation finishes and the points are
        // shown. Its click goes to OnPointItemClick.
        m_Click.SetActive(false);
        UIEventListener.Get(m_Click).onClick = OnPointItemClick;

        m_NormalOneBtn.MouseLeftButtonUp = OnNormalOneBtnClick;
        m_NormalTenBtn.MouseLeftButtonUp = OnNormalTenBtnClick;

        animator = aTmUIPanel.GetComponent<Animator>();

        m_normalOneBangIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(_costType);
        m_normalOneBangIcon.width = m_normalOneBangIcon.height = (int)40;

        m_normalTenBangIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(_costType);
        m_normalTenBangIcon.width = m_normalTenBangIcon.height = (int)40;

        m_normalOneBangCount.text = OneCost.ToString();
        m_normalTenBangCount.text = TenCost.ToString();

        RefreshCostColor();

        // The painter lives on the panel object and clones m_LineRender for every segment. Init
        // must come before Clear, because Clear uses the pool and queue that Init creates.
        _lineRender = m_LineRender.GetComponent<LineRenderer>();
        _linePainter = aTmUIPanel.gameObject.AddComponent<LineRenderPainter>();
        _linePainter.useTween = true;
        _linePainter.Init(_lineRender);
        _linePainter.Clear();

        // When Context.IsTaiWan is set, a copy of the single-draw button's Label is added as its
        // child, moved to (-172, 55) and given the STR_Falv1 text. Its UILocalize is disabled so
        // the localized key does not replace that text.
        if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
        {
            if (m_NormalOneBtn.transform.FindChild("Label"))
            {
                GameObject go = NGUITools.AddChild(m_NormalOneBtn.transform.FindChild("Label").gameObject, m_NormalOneBtn.transform.FindChild("Label").gameObject);

                if (go != null)
                {
                    go.gameObject.transform.localPosition = new Vector3(-172, 55, 0);
                    UILabel label = go.gameObject.GetComponent<UILabel>();
                    if (label != null)
                    {
                        if ((label).GetComponent<UILocalize>())
                            label.GetComponent<UILocalize>().enabled = false;

                        label.text = Localization.Get("STR_Falv1");
                        label.fontSize = 20;
                        label.applyGradient = false;
                    }
                }
            }


        }
    }

    IEnumerator PostRender()
    {
        yield return new WaitForEndOfFrame();

        OnPostRender();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Releasing the left mouse button ends a manual draw that was started by dragging over a
        // point.
        if (Input.GetMouseButtonUp(0) && _drawState == DrawState.Start)
        {
            _drawState = DrawState.End;
            OnDrawEnd();
        }

        if (autoDrawLine)
        {
            if (pointQueue != null)
            {
                // Points are fed at a fixed pace: the timer resets to 0 once it passes 0.5 s. With
                // three points, they reach the painter at about 0.5, 1.0 and 1.5 s, and ShowAward
                // runs at about 2.0 s.
                drawDeltaTime += deltaTime;

                if (drawDeltaTime > DRAW_INTERVEL)
                {
                    drawDeltaTime = 0;

                    if (pointQueue.Count > 0)
                    {
                        // The Vector2 converts to a Vector3 with z set to 0. The painter draws its
                        // first segment once two points have arrived.
                        _linePainter.AddPoint(pointQueue.Dequeue());
                    }
                    else
                    {
                        ShowAward();
                        // Nulling the queue stops the timer, so the award is shown only once per
                        // draw.
                        pointQueue = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws nothing until a draw has started. After that, each consecutive pair in _pointPosList
    /// is drawn as one segment in orthographic space.
    /// </summary>
    void OnPostRender()
    {
        if (_drawState == DrawState.None)
            return;

        for (int i = 0, count = _pointPosList.Count - 1; i < count; i++)
        {
            DrawLine(_pointPosList[i], _pointPosList[i + 1], null);
        }
    }

    void DrawLine(Vector3 startPos, Vector3 endPos, Material material)
    {
        GL.PushMatrix();
        GL.LoadOrtho();
        GL.Begin(GL.LINES);
        GL.Vertex(startPos);
        GL.Vertex(endPos);
        GL.End();
        GL.PopMatrix();
    }

    private void StartDraw()
    {
    }

    /// <summary>
    /// Drag-over handler for point items in manual mode: the first point touched starts the draw,
    /// and the local position of each touched point is appended to the line.
    /// </summary>
    private void OnPointItemHover(GameObject go)
    {
        if (autoDrawLine)
            return;

        if (_drawState == DrawState.None)
        {
            _drawState = DrawState.Start;
            OnDrawStart();
        }

        if (_drawState == DrawState.Start)
        {
            _linePainter.AddPoint(go.transform.localPosition);
        }
    }

    private void OnPointItemClick(GameObject go)
    {
        if (autoDrawLine)
            return;

        ShowAward();
    }

    private void OnDrawStart()
    {
        MUDebug.Log("图案绘制开始");
    }

    private void OnDrawEnd()
    {
        MUDebug.Log("图案绘制结束");
        ShowAward();
    }

    /// <summary>
    /// Hides every point item so SwapItem can reuse it, and empties the painter's segments and
    /// queue.
    /// </summary>
    private void ClearDrawInfo()
    {
        _pointPosList.Clear();

        _drawState = DrawState.None;

        _linePainter.Clear();

        for (int i = 0; i < itemPoint.Count; i++)
        {
            itemPoint[i].SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first hidden point item after showing it, or instantiates a new one from the
    /// m_PointItem prefab under m_PointGroup. Handlers are attached only at creation, so reused
    /// items keep theirs.
    /// </summary>
    private GameObject SwapItem()
    {
        for (int i = 0; i < itemPoint.Count; i++)
        {
            if (!itemPoint[i].activeSelf)
            {
                itemPoint[i].SetActive(true);
                return itemPoint[i];
            }
        }

        GameObject go = NGUITools.AddChild(m_PointGroup, m_PointItem);
        itemPoint.Add(go);

        UIEventListener.Get(go).onDragOver = OnPointItemHover;
        UIEventListener.Get(go).onClick = OnPointItemClick;
        return go;
    }

    private void PlayStartAnimator()
    {
        var ani = ActiveAnimation.Play(animator, "XingHenZhaoHuan_UI", AnimationOrTween.Direction.Forward,
                                      AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        // Passing true registers the callback for a single call, so replaying the animation does
        // not stack handlers.
        EventDelegate.Add(ani.onFinished, OnStartDrawAnimPlayFinish, true);
    }

    private void PlayEndAnimator()
    {
        var ani = ActiveAnimation.Play(animator, string.Empty, AnimationOrTween.Direction.Reverse,
                                       AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
    }

    private void SetDrawBtnActive(bool active)
    {
        m_NormalOneBtn.gameObject.SetActive(active);
        m_NormalTenBtn.gameObject.SetActive(active);
    }

    private void OnStartDrawAnimPlayFinish()
    {
        // The callType of the cached server result picks the pattern type, so this must run after
        // RespondChouJiang has stored a result.
        RandomPoint((DrawType)cacheResult.callType);

        m_Click.SetActive(true);
    }

    private void RandomPoint(DrawType type)
    {
        switch (type)
        {
            case DrawType.One:
                break;
            case DrawType.Ten:
                break;
        }

        // Collects the id of every XingHenSuiJiDianVO row whose Type equals the draw type's value:
        // 1 for a single draw, 2 for a ten draw.
        List<int> idList = new List<int>();
        var enumerator = XingHenSuiJiDianVO.GetEnumrator();
        while (enumerator.MoveNext())
        {
            var kv = enumerator.Current;
            if (kv.Value.Type == (int)type)
            {
                idList.Add(kv.Key);
            }
        }

        // Random.Range with integer arguments excludes the upper bound, so each collected id is
        // equally likely.
        int randomIndex = idList[UnityEngine.Random.Range(0, idList.Count)];

        string points = XingHenSuiJiDianVO.GetDataByID(randomIndex).Points;
        // Points is a list of "x,y" pairs separated by '|', so "0,0|100,50" gives (0,0) and
        // (100,50).
        string[] pointsArr = points.Split('|');

        pointList = new List<Vector2>();

        for (int i = 0; i < pointsArr.Length; i++)
        {
            string[] pair = pointsArr[i].Split(',');
            pointList.Add(new Vector2(Global.SafeConvertToInt32(pair[0]), Global.SafeConvertToInt32(pair[1])));
        }

        // The queue is a copy used for the timed line drawing. pointList itself positions the
        // point items below.
        pointQueue = new Queue<Vector2>(pointList);

        for (int i = 0; i < pointList.Count; i++)
        {
            GameObject go = SwapItem();
            go.transform.localPosition = pointList[i];
        }

    }

    public void RefreshCostColor()
    {
        long ownNum = Global.GetRoleOwnNumByCostType((int)_costType);
        // Each count shows in red when the owned amount is below its cost, and in white otherwise.
        m_normalOneBangCount.color = ownNum < OneCost ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red) : Color.white;
        m_normalTenBangCount.color = ownNum < TenCost ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red) : Color.white;
    }

    private void OnNormalOneBtnClick(GameObject go)
    {
        // Shown when funds are short: a message box whose button opens the gift window and sets
        // its count to 1.
        System.Action moneyNotEnough = () =>
        {
            TMUITool.MessageBox(Localization.Get("STR_NINDANGQIANXINGZHUIZHI488"), (GameObject s1) =>
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, true, false, true, true, 2);
                LiBaoDetailUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GiftDragon) as LiBaoDetailUILogic;
                if (logic != null && logic.isOpen())
                {
                    logic.SetCurCount(1);
                }
            }, null,
            string.Empty, string.Empty,
            true);
        };

        // Funds are checked before the confirmation and again inside its callback, because the
        // balance can change while the box is open.
        if (Global.GetRoleOwnNumByCostType((int)_costType) < OneCost)
        {
            moneyNotEnough();
            return;
        }

        TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUJINXINGYICI489"), (GameObject g) =>
        {
            long ownMoney = Global.GetRoleOwnNumByCostType((int)_costType);

            if (ownMoney >= OneCost)
            {
                RequestChouJiang(XingHenZhaoHuanUILogic.DrawType.One);
            }
            else
            {
                moneyNotEnough();
            }
        }, null, MsgBoxUILogic.MsgBoxBtnType.XingHenZhaoHuanTen, 138, OneCost, string.Empty, string.Empty);
    }

    private void OnNormalTenBtnClick(GameObject go)
    {
        // Follows the same flow as the single draw, but checks against TenCost and sets the gift
        // window count to 10.
        System.Action moneyNotEnough = () =>
        {
            TMUITool.MessageBox(Localization.Get("STR_NINDANGQIANXINGZHUIZHI488"), (GameObject s1) =>
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, true, false, true, true, 2);
                LiBaoDetailUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GiftDragon) as LiBaoDetailUILogic;
                if (logic != null && logic.isOpen())
                {
                    logic.SetCurCount(10);
                }
            }, null,
            string.Empty, string.Empty,
            true);
        };

        if (Global.GetRoleOwnNumByCostType((int)_costType) < TenCost)
        {
            moneyNotEnough();
            return;
        }

        TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUJINXINGSHICI490"), (GameObject g) =>
        {
            long ownMoney = Global.GetRoleOwnNumByCostType((int)_costType);
            if (ownMoney >= TenCost)
            {
                RequestChouJiang(XingHenZhaoHuanUILogic.DrawType.Ten);
            }
            else
            {
                moneyNotEnough();
            }
        }, null, MsgBoxUILogic.MsgBoxBtnType.XingHenZhaoHuanTen, 138, TenCost, string.Empty, string.Empty);
    }

    public void RequestChouJiang(DrawType drawType)
    {
        // Sends the DrawType value, 1 or 2, as the call type.
        XingHenDataManager.RequestGalaxyStoneCall((int)drawType);
    }

    /// <summary>
    /// 抽奖响应
    /// </summary>
    /// <param name="result"></param>
    public void RespondChouJiang(GalaxyStoneCallResultProto result)
    {
        Super.HideNetWaiting();

        // The result is kept for OnStartDrawAnimPlayFinish and ShowAward. A null result leaves the
        // buttons visible and starts nothing.
        cacheResult = result;

        if (cacheResult != null)
        {
            m_Effect.gameObject.SetActive(true);
            PlayStartAnimator();
            // The buttons stay hidden until ShowAward restores them, so they cannot be clicked
            // during a draw.
            SetDrawBtnActive(false);
        }
    }

    private GalaxyStoneCallResultProto cacheResult = null;

    private void ShowAward()
    {
        // Builds one award notice that holds the bag entry for each dbid in the cached result, in
        // order.
        NotifyMsgWithGoodsData msgWithGoodsData = new NotifyMsgWithGoodsData();
        msgWithGoodsData.goodsDataList = new List<GoodsData>();
        for (int i = 0; i < cacheResult.dbids.Count; i++)
        {
            GoodsData goodsData = XingHenDataManager.GetBagById(cacheResult.dbids[i]);
            msgWithGoodsData.goodsDataList.Add(goodsData);
        }

        PlayZone.GetInstance().AwardTipsDatas.Add(msgWithGoodsData);
        PlayZone.GetInstance().OpenAwardTipsWindow(true);

        // Restores the idle window: the effect and click catcher are hidden, the buttons return,
        // the animation plays in reverse, and all points and segments are cleared.
        m_Effect.gameObject.SetActive(false);
        m_Click.SetActive(false);
        SetDrawBtnActive(true);
        PlayEndAnimator();
        ClearDrawInfo();
    }
}
