/*
 * Shows a modal message box and reports the user's choice through the caller's OK and Cancel
 * delegates. Callers create it with text and optional goods data, set Style and the delegates,
 * then call Open. When the widgets are bound, Style picks which buttons and extra parts show.
 * OnUILoadFinish then fills the text, drawing a currency token as an icon, and adds goods counts.
 * The buttons close the box before calling their delegate, and OK also saves the "don't show
 * again" toggle into global flags. Update runs an optional countdown set through SetBackTime and
 * SetParam that closes the box by itself.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using System;
using System.Text.RegularExpressions;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework.Logic;
public class MsgBoxUILogic : SelroRel
{
    /// <summary>
    /// Stores the newest box in the static m_Current. With goods data it builds an icon and records
    /// the required count (GCount) and the total owned for that GoodsID. OnUILoadFinish later shows
    /// these two numbers as "owned/needed".
    /// </summary>
    public MsgBoxUILogic(string strText, Server.Data.GoodsData goodsData)
    {
        m_Current = this;
        this.Message = strText;

        if (goodsData != null)
        {
            GoodsNeedNum = goodsData.GCount;
            item = GetGoodsIcon(goodsData);
            goodsNum = GoodsManager.GetTotalGoodsCountByID(goodsData.GoodsID);
        }

    }
    /// <summary>
    /// Layout and behaviour options read by InitUIView, StartTimer, OnSceneChange,
    /// OnSaoDangRefresh, ConfirmChange, HandleSpecial and Close. A null Style leaves the prefab's
    /// own layout in place and skips all type-specific handling.
    /// </summary>
    public class MsgBoxStyle
    {
        public bool IsShowCloseBtn;
        //文本对齐方式
        public NGUIText.Alignment ContentTxtAlign;
        //按钮类型
        public MsgBoxUILogic.MsgBoxBtnType BtnType;
        public UIWidget.Pivot ContentPivot;
        public UILabel.Overflow Overflow;
        public int showCostNumber;
        public int showCostType;
        /// <summary>
        /// Bit position that HandleSpecial passes to SetIntSomeBit for ActivityTip boxes.
        /// </summary>
        public int activity;
        /// <summary>
        /// 设置显示的场景,为NULL表示不控制
        /// </summary>
        public List<int> showInThisScene;
        /// <summary>
        /// 关闭是否处理YES 用于迷宫
        /// </summary>
        public bool closeIsHandleOk = false;
        /// <summary>
        /// 参数
        /// </summary>
        public System.Object param = null;
        /// <summary>
        /// Defaults give a centered two-button box with a close button and shrink-to-fit text. No
        /// cost is shown (-1), every scene is allowed, and closing is not treated as OK.
        /// </summary>
        public MsgBoxStyle()
        {
            IsShowCloseBtn = true;
            ContentTxtAlign = NGUIText.Alignment.Center;
            BtnType = MsgBoxUILogic.MsgBoxBtnType.All;
            ContentPivot = UIWidget.Pivot.Center;
            Overflow = UILabel.Overflow.ShrinkContent;
            showCostNumber = -1;
            showCostType = -1;
            //默认不限制场景
            showInThisScene = null;
            closeIsHandleOk = false;
            param = null;
        }
    }
    /// <summary>
    /// 前面几个是宏定义值
    /// </summary>
    public enum MsgBoxBtnType : byte
    {
        All = 0,
        /// <summary>
        /// YesAndNo shares the value 0 with All, so the All case in InitUIView also handles it.
        /// </summary>
        YesAndNo = All,
        YesOnly = 1,
        CancelOnly = 2,
        IsBackpackFull = 3,
        IsGetDouble = 4,
        IsOneKeyTask = 5,
        IsBuyGood = 6,
        IsChuanCheng = 7,
        IsJiaoYiHang = 8,
        IsRelife = 9,
        IsDonate = 10,
        IsTen = 11,
        IsSweep = 12,
        IsChuanDaoIgnoreAward = 13,
        CheckUpdate = 14,
        MaiWangJoin = 15,
        SaoDangSpecial = 16,
        Addiction = 17,
        ActivityTip = 18,
        PKModeTip = 19,
        IsZhuLing = 20,
        HeartOfElementsZJZH = 21,
        IsThearchy = 22,
        IsHolyShield = 23,
        SendFlower = 24,
        IsLingYu = 25,
        IsGodHead = 26,
        BuyMarryRing = 27,
        XingHenZhaoHuanTen = 28,
        IsXingPanYunShi = 29,
        ShowTimes = 30,//  确定取消，带有倒计时，点击确定或取消刷新倒计时
        QiangHuaBiCheng = 31,
        IsDivination = 32,
        IsYSGuard = 33,

        /// <summary>
        /// None hides both OK and Cancel in InitUIView, so only the close controls remain.
        /// </summary>
        None = 34,
    }

    /// <summary>
    /// Names of child objects in the loaded prefab that are used to look up the widgets. Renaming
    /// one must match the prefab.
    /// </summary>
    private const string Context = "Context";
    private const string BtnOk = "BtnOk";
    private const string BtnCancel = "BtnCancel";
    private const string n_CloseBtn = "CloseBtn";
    private const string IsDontShowToggle = "isDontShowToggle";
    protected const string n_CurrencyGo = "CurrencyGo";
    private const string ToggleGroup = "ToggleGroup";
    private const string GoodsContainer = "GoodsContainer";
    private const string toggleJinBi = "toggleJinBi";
    private const string toggleZuanShi = "toggleZuanShi";
    private const string xiaohaojinbiNum = "xiaohaojinbiNum";
    private const string xiaohaozuanshiNum = "xiaohaozuanshiNum";
    private const string HuoBiNum = "HuoBiNum";
    private const string HuoBiIcon = "HuoBiIcon";
    private const string HuoBiName = "HuoBiName";
    private const string Cost1 = "Cost1";
    private const string Cost = "Cost";
    private const string n_TextFieldObj = "TextFieldObj";
    private const string SaoDang = "SaoDang";
    private const string CostCount = "CostCount";
    private const string SaoDangTexture = "SaoDangTexture";
    private const string s_ShenGeJueXingCD = "ShenGeJueXingCD";
    private const string s_shenGejueXingCDResetNumLabel = "jueXingCDResetNumLabel";
    private const string s_shenGejueXingCDXiaoHaoGlodNum = "jueXingCDXiaoHaoGlodNum";


    /// <summary>
    /// Set in OnUILoadFinish after a successful load. Close clears it only if it still points at
    /// this box, so closing an older box does not clear a newer one. m_Current, exposed as Current,
    /// is set in the constructor and is not cleared here.
    /// </summary>
    public static MsgBoxUILogic CurrentInstance;
    //本class的静态实例 
    private static MsgBoxUILogic m_Current;
    public string Message = string.Empty;
    public string OKName = string.Empty;
    public string CancelName = string.Empty;
    public UIEventListener.VoidDelegate OkDel;
    public UIEventListener.VoidDelegate CancelDel;
    /// <summary>
    /// When true, both the CloseBtn handler and HandleCloseButton also call CancelDel.
    /// </summary>
    public bool CloseIsCancel = true;
    /// <summary>
    /// When false, HandleCloseButton and therefore OnButtonClose do nothing.
    /// </summary>
    public bool ClickOutSideToClose = true;
    public MsgBoxUILogic.MsgBoxStyle Style;
    /// <summary>
    /// Base cost in the selected currency, written by SetMoney. It does not include the
    /// append-level surcharge that SetMoney adds to the second-currency label.
    /// </summary>
    private int NeedMoney = 0;
    /// <summary>
    /// 0 selects the cost compared with Money1 and 1 the cost compared with UserMoney. Values other
    /// than 0 or 1 give a selected cost of 0 in SetMoney.
    /// </summary>
    public int RadioIndex = 1;
    /// <summary>
    /// Countdown length for Update in seconds. Only values above 0 run it, and -1 means it is
    /// stopped.
    /// </summary>
    private int backtime = -1;
    /// <summary>
    /// Sprite ID that Update watches and passes to SpriteGoodsExchange. Values of 0 or below
    /// disable both.
    /// </summary>
    private int otherId = -1;
    /// <summary>
    /// Distance threshold read from system config on the first Open. A negative value means it has
    /// not been loaded yet.
    /// </summary>
    private double biaoValue = -1;
    /// <summary>
    /// Set when SetParam's second element is 0. It stops InitUIEvent from binding the Close button
    /// handler, and SetParam removes the handler if the box is already open.
    /// </summary>
    private bool isCloseOutClose = false;

    /// <summary>
    /// Texts passed to TimerUI in ShowTimes mode. ContentA gets a localized countdown suffix
    /// appended.
    /// </summary>
    public string ContentA = string.Empty;
    public string ContentB = string.Empty;

    /// <summary>
    /// Equipment data for the inheritance flow. SetMoney prices from gd's Forge_level and
    /// AppendPropLev, and ResetChuanChengParam clears these fields.
    /// </summary>
    public Server.Data.GoodsData gd;
    public Server.Data.GoodsData loadGd;
    public List<Server.Data.GoodsData> curUnloadDataList;
    public int category;
    public int handType;
    public Inherit_Type chuanChenType;
    public bool isMountChuanCheng;

    private UILabel m_Context;
    private UIButton m_Close;
    private TMButton m_BtnOk;
    private TMButton m_CloseBtn;
    private TMButton m_BtnCancel;
    public UIToggle m_IsDontShowToggle;
    protected GameObject m_CurrencyGo;
    private GameObject m_ToggleGroup;
    private GameObject m_GoodsContainer;
    public GameObject m_Cost;
    public GameObject m_Cost1;
    private UIToggle m_toggleJinBi;
    private UIToggle m_toggleZuanShi;
    private UILabel m_xiaohaozuanshiNum;
    private UILabel m_xiaohaojinbiNum;
    private UILabel m_HuoBiNum;
    private UILabel m_HuoBiName;
    private UISprite m_HuoBiIcon;
    private GameObject m_TextFieldObj;
    private GameObject m_SaoDang;
    private UILabel m_CostCount;
    private ShowNetImage m_SaoDangTexture;
    private GameObject m_shenGeJueXingCDObj;
    private UILabel m_shenGejueXingCDResetNumLabel;
    private UILabel m_shenGejueXingCDXiaoHaoGlodNum;

    /// <summary>
    /// Set only by the constructor when goods data is given. OnUILoadFinish shows them when item is
    /// not null.
    /// </summary>
    private GoodsIcon item;
    private int goodsNum;
    private int GoodsNeedNum;
    /// <summary>
    /// 当显示三行文字时，根据乱码上移 20，通过参数改变固定距离  。传入显示文字的行数； 
    /// </summary>
	public static Func<int, float> actSetMoneyPosition = null;

    //获取本类的静态实例
    public static MsgBoxUILogic Current { get { return m_Current; } }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MsgBoxUI;
    }


    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    /// <summary>
    /// Shows the toggle group with the currency icon for type and the number only when both
    /// arguments are 0 or more. For example, (2, 50) shows the sprite for type 2 and "50". Any
    /// negative value, including the defaults, hides the group.
    /// </summary>
    public void SetCostPanel(int type = -1, int number = -1)
    {

        if (type >= 0 && number >= 0)
        {
            m_HuoBiIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(type);
            m_HuoBiNum.text = number.ToString();
            m_ToggleGroup.SetActive(true);
        }
        else
        {
            m_ToggleGroup.SetActive(false);
        }
    }

    /// <summary>
    /// Must run after the widgets are bound and with Style set, since it uses aTmUIPanel, the
    /// buttons and Style.BtnType. It reuses an existing TimerUI on the panel, so fields set by an
    /// earlier call stay unless this call overwrites them. Types other than YesOnly and ShowTimes
    /// get the component but no settings.
    /// </summary>
    public void StartTimer(float time)
    {
        var timerUI = aTmUIPanel.gameObject.GetComponent<TimerUI>();
        if (timerUI == null)
            timerUI = aTmUIPanel.gameObject.AddComponent<TimerUI>();
        if (Style.BtnType == MsgBoxBtnType.YesOnly)
        {
            timerUI.bmOk = this.m_BtnOk;
            timerUI.labelTitle = this.m_Context;
            timerUI.totalTime = time;
            // In YesOnly mode the only action button starts disabled, and the timer gets the label
            // and button it works with.
            this.m_BtnOk.isEnabled = false;
            timerUI.contentA = Localization.Get("STR_DENGLUDEYONGHUMING6555");
            timerUI.contentB = Localization.Get("STR_DENGLUDEYONGHUMING2207");
            this.m_Close.gameObject.SetActive(true);
            // Clears otherId and sets isCloseOutClose. If the box is open, this removes the Close
            // button's click handler while the button stays visible.
            SetParam(new int[2] { -1, 0 });//参数 （变量因子  关闭按钮是否可点击 ） 
        }
        else if (Style.BtnType == MsgBoxBtnType.ShowTimes)
        {
            timerUI.bmOk = this.m_BtnOk;
            timerUI.bmCancel = this.m_BtnCancel;
            timerUI.labelTitle = this.m_Context;
            timerUI.totalTime = time;
            timerUI.contentA = ContentA + Localization.Get("STR_DAOJISHI376");
            timerUI.contentB = ContentB;

            // Handler given to TimerUI. It stops the countdown, clears otherId, closes the box and
            // then calls CancelDel with the Cancel button as sender, the same as a manual cancel.
            // It then sets itself to null, so it runs at most once each time it is assigned.
            timerUI.CloseFunc = (e, s) =>
            {
                SetBackTime();
                SetParam();
                this.Close();
                if (CancelDel != null)
                {
                    CancelDel(m_BtnCancel.gameObject);
                }

                timerUI.CloseFunc = null;
            };
            this.m_Close.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Closing first when already open makes a second Open rebuild the window instead of stacking.
    /// The scale step keeps the layout matched to the UI root's height: 540/750 = 0.72, so a
    /// 540-high root gets 0.72 and a 750-high root gets 1. Other heights keep whatever scale the
    /// prefab has. After loading, it closes the H5 activity panel if it is open and runs the
    /// PublicTopUI close hook.
    /// </summary>
    public override void Open()
    {
        if (this.isOpen())
        {
            Close();
        }
        if (biaoValue < 0)
        {
            biaoValue = ConfigSystemParam.GetSystemParamDoubleByName("PtoPTradingDistance");
        }
         

        base.Open();
        LoadUIByPath(UIConst.UI_MSGBOX_PATH);
        OpenForm();
        // 修改适配
        if (UIRoot.list[0] != null)
        {
            if (UIRoot.list[0].manualHeight == 540)
            {
                this.aTmUIPanel.transform.localScale = new Vector3(0.72f, 0.72f, 1.0f);
            }
            else if (UIRoot.list[0].manualHeight == 750)
            {
                this.aTmUIPanel.transform.localScale = Vector3.one;
            }
        }
        //if the coop H5 panel is open , close it 
        YunYingActivityH5UILogic s_Panel = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YunYingActivityH5) as YunYingActivityH5UILogic;

        if (s_Panel != null && s_Panel.isOpen())
        {
            s_Panel.Close();
        }
        PublicTopUILogic.FuLiPartJiHuoMaUIOpen_RunCloseCurrentPublicTopUI();
    }
    /// <summary>
    /// Closes the box when Style limits the allowed scenes and the new scene is not one of them.
    /// For example, with a list of {1, 3} and scene 2 it closes. A null Style or a null list keeps
    /// it open in every scene.
    /// </summary>
    public void OnSceneChange(SceneUIClasses curSceneClass)
    {
        if (Style != null)
        {
            if (Style.showInThisScene != null)
            {
                if (!Style.showInThisScene.Contains((int)curSceneClass))
                {
                    this.Close();
                }
            }
        }
    }
    //组件初始化成功与否的返回事件
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
        this.m_aTMPanel.GetComponent<UIPanel>().depth += 2000;
        this.m_SaoDangTexture = GetNetImage(SaoDangTexture);

        this.m_HuoBiNum = GetLabel(HuoBiNum);
        this.m_HuoBiName = GetLabel(HuoBiName);
        this.m_xiaohaozuanshiNum = GetLabel(xiaohaozuanshiNum);
        this.m_xiaohaojinbiNum = GetLabel(xiaohaojinbiNum);
        this.m_ToggleGroup = GetGameObject(ToggleGroup);
        this.m_GoodsContainer = GetGameObject(GoodsContainer);
        this.m_Cost = GetGameObject(Cost);
        this.m_Cost1 = GetGameObject(Cost1);
        this.m_HuoBiIcon = GetSprite(HuoBiIcon);
        this.m_toggleJinBi = GetToggle(toggleJinBi);
        this.m_toggleZuanShi = GetToggle(toggleZuanShi);

        this.m_Context = GetLabel(Context);
        this.m_CurrencyGo = GetGameObject(n_CurrencyGo);

        this.m_BtnOk = GetTMButton(BtnOk);
        this.m_BtnCancel = GetTMButton(BtnCancel);
        this.m_CloseBtn = GetTMButton(n_CloseBtn);
        this.m_Close = GetButton("Close");
        this.m_IsDontShowToggle = GetToggle(IsDontShowToggle);

        this.m_BtnOk.Label.text = this.OKName;
        this.m_BtnCancel.Label.text = this.CancelName;
        this.m_TextFieldObj = this.GetGameObject(n_TextFieldObj);
        this.m_SaoDang = GetGameObject(SaoDang);
        this.m_CostCount = this.GetLabel(CostCount);

        m_shenGeJueXingCDObj = GetGameObject(s_ShenGeJueXingCD);
        m_shenGejueXingCDResetNumLabel = GetLabel(s_shenGejueXingCDResetNumLabel);
        m_shenGejueXingCDXiaoHaoGlodNum = GetLabel(s_shenGejueXingCDXiaoHaoGlodNum);

        this.InitUIEvent();
        this.InitUIView();
        if (m_toggleJinBi != null)
        {
            EventDelegate.Add(m_toggleJinBi.onChange, () =>
            {
                SelectRadio(0);
            });
        }
        if (m_toggleZuanShi != null)
        {

            EventDelegate.Add(m_toggleZuanShi.onChange, () =>
            {
                SelectRadio(1);
            });
        }

    }

    /// <summary>
    /// Sets both toggles so that only the chosen one is on. For IsChuanCheng with gd set, it also
    /// reveals the toggle group if hidden. It then calls SetMoney to recompute the labels and
    /// NeedMoney.
    /// </summary>
    public void SelectRadio(int index)
    {
        RadioIndex = index;
        m_toggleZuanShi.value = index == 1;
        m_toggleJinBi.value = index == 0;
        if (Style.BtnType == MsgBoxBtnType.IsChuanCheng && gd != null && !m_ToggleGroup.activeSelf)
        {
            m_ToggleGroup.SetActive(true);
        }
        SetMoney();
    }

    /// <summary>
    /// White when the player has enough (cost &lt;= have), otherwise red. For example, cost 100
    /// with have 80 turns red.
    /// </summary>
    public void SetHuoBiNumColor(int cost, int have)
    {
        this.m_HuoBiNum.color = TMUITool.HexToColorEx(cost <= have ? 0xffffffu : 0xf94f4fu);
    }
    //传承基础费用
    private void SetMoney()
    {
        // Without equipment data the cost labels keep their previous text and NeedMoney is not
        // updated.
        if (gd == null)
            return;

        // Selected cost uses the currency index equal to RadioIndex. Any other index leaves it at
        // 0.
        int selectedCost = 0;
        if (RadioIndex == 0)
        {
            selectedCost = Global.GetChuanchengMoney(gd.Forge_level, 0);
        }
        else if (RadioIndex == 1)
        {
            selectedCost = Global.GetChuanchengMoney(gd.Forge_level, 1);
        }

        // The first-currency cost is wrapped in NGUI red color markup when it is more than Money1.
        int m = Global.GetChuanchengMoney(gd.Forge_level, 0);
        if (m > Global.Data.roleData.Money1)
        {
            m_xiaohaojinbiNum.text = "[f94f4f]" + m + "[-]";
        }
        else
        {
            m_xiaohaojinbiNum.text = m + "";
        }

        // The second-currency cost adds the second comma field of the append level's
        // InheritanceCost. For example, a base of 200 with "a,50" gives 250, which is compared
        // with UserMoney. A field that is not numeric makes Convert.ToInt32 throw.
        int mp = Global.GetChuanchengMoney(gd.Forge_level, 1);
        EquipZhuiJiaVO tmpLevel = EquipZhuiJiaVO.GetEquipZhuiJiaVO(gd.AppendPropLev);
        if (tmpLevel != null)
        {
            mp += Convert.ToInt32(tmpLevel.InheritanceCost.Split(',')[1]);
        }
        if (mp > Global.Data.roleData.UserMoney)
        {
            m_xiaohaozuanshiNum.text = "[f94f4f]" + mp + "[-]";
        }
        else
        {
            m_xiaohaozuanshiNum.text = mp + "";
        }

        // The currency panel always shows the second-currency total with that currency's sprite,
        // whichever radio is selected.
        m_HuoBiNum.text = mp + "";
        m_HuoBiIcon.spriteName = "Bangzuan";

        NeedMoney = selectedCost;
    }


    /// <summary>
    /// The Close button routes to HandleCloseButton, which closes first and then cancels. CloseBtn
    /// calls CancelDel first and then closes. OK and Cancel go to their own handlers, which close
    /// before calling back.
    /// </summary>
    private void InitUIEvent()
    {
        if (!isCloseOutClose)
        {
            UIEventListener.Get(this.m_Close.gameObject).onClick = HandleCloseButton;
        }
        this.m_BtnOk.MouseLeftButtonUp = (s => { OnOKBtnClick(s); });
        this.m_BtnCancel.MouseLeftButtonUp = (s => { OnCancleBtnClick(s); });
        this.m_CloseBtn.MouseLeftButtonUp = (s =>
        {
            if (CloseIsCancel && CancelDel != null)
            {
                CancelDel(s);
            }
            this.Close();
        });
    }

    /// <summary>
    /// Both close controls follow IsShowCloseBtn, and both action buttons are shown first. The
    /// switch then hides or adds parts per type, so a case that sets nothing keeps both buttons.
    /// CheckUpdate hides only CloseBtn and leaves the Close button as set.
    /// </summary>
    private void InitUIView()
    {
        if (Style == null)
        {
            return;
        }
        NGUITools.SetActive(m_Close.gameObject, Style.IsShowCloseBtn);
        NGUITools.SetActive(m_CloseBtn.gameObject, Style.IsShowCloseBtn);

        NGUITools.SetActive(m_BtnOk.gameObject, true);
        NGUITools.SetActive(m_BtnCancel.gameObject, true);

        switch (Style.BtnType)
        {
            case MsgBoxBtnType.All:

                break;
            case MsgBoxBtnType.YesOnly:

                NGUITools.SetActive(m_BtnCancel.gameObject, false);
                break;
            case MsgBoxBtnType.CancelOnly:

                NGUITools.SetActive(m_BtnOk.gameObject, false);
                break;
            case MsgBoxBtnType.CheckUpdate:
                NGUITools.SetActive(m_CloseBtn.gameObject, false);
                break;
            case MsgBoxBtnType.IsBackpackFull:
            case MsgBoxBtnType.IsGetDouble:
            case MsgBoxBtnType.IsChuanCheng:
            case MsgBoxBtnType.IsRelife:
                break;
            // These types show the "don't show again" toggle that ConfirmChange or HandleSpecial
            // reads on OK. Only ActivityTip also moves the toggle and changes the text of its
            // "info2" child.
            case MsgBoxBtnType.IsTen:
            case MsgBoxBtnType.IsOneKeyTask:
            case MsgBoxBtnType.IsBuyGood:
            case MsgBoxBtnType.IsJiaoYiHang:
            case MsgBoxBtnType.IsDonate:
            case MsgBoxBtnType.IsSweep:
            case MsgBoxBtnType.IsChuanDaoIgnoreAward:
            case MsgBoxBtnType.SaoDangSpecial:
            case MsgBoxBtnType.ActivityTip:
            case MsgBoxBtnType.IsZhuLing:
            case MsgBoxBtnType.IsThearchy:
            case MsgBoxBtnType.IsHolyShield:
            case MsgBoxBtnType.IsLingYu:
            case MsgBoxBtnType.IsGodHead:
            case MsgBoxBtnType.BuyMarryRing:
            case MsgBoxBtnType.XingHenZhaoHuanTen:
            case MsgBoxBtnType.IsXingPanYunShi:
            case MsgBoxBtnType.IsDivination:
                NGUITools.SetActive(m_IsDontShowToggle.gameObject, true);
                Transform t = m_IsDontShowToggle.transform.FindChild("info2");
                if (t != null && Style.BtnType == MsgBoxBtnType.ActivityTip)
                {
                    m_IsDontShowToggle.transform.localPosition = new Vector3(-122, -36, 0);
                    UILabel tInfo = t.GetComponent<UILabel>();
                    if (tInfo != null)
                    {
                        tInfo.text = Localization.Get("STR_BENCIDENGLUNEIBU299");
                    }
                }
                break;
            // Always moves the toggle and sets the text of its "info2" child, so the prefab is
            // expected to contain that child.
            case MsgBoxBtnType.QiangHuaBiCheng:
                NGUITools.SetActive(m_IsDontShowToggle.gameObject, true);
                Transform tBCTip = m_IsDontShowToggle.transform.FindChild("info2");
                m_IsDontShowToggle.transform.localPosition = new Vector3(-122, -36, 0);
                UILabel tBCInfo = tBCTip.GetComponent<UILabel>();
                if (tBCInfo != null)
                {
                    tBCInfo.text = Localization.Get("STR_BENCIDENGLUNEIBU377");
                }
                break;
            // OK-only layout with the text field. OnUILoadFinish puts Style.param's text into the
            // field's label.
            case MsgBoxBtnType.MaiWangJoin:
                NGUITools.SetActive(m_BtnCancel.gameObject, false);
                m_TextFieldObj.SetActive(true);
                break;
            case MsgBoxBtnType.None:
                NGUITools.SetActive(m_BtnOk.gameObject, false);
                NGUITools.SetActive(m_BtnCancel.gameObject, false);
                break;
            case MsgBoxBtnType.PKModeTip:
                NGUITools.SetActive(m_IsDontShowToggle.gameObject, true);
                NGUITools.SetActive(m_BtnCancel.gameObject, false);
                Transform t1 = m_IsDontShowToggle.transform.FindChild("info2");
                if (t1 != null && Style.BtnType == MsgBoxBtnType.ActivityTip)
                {
                    m_IsDontShowToggle.transform.localPosition = new Vector3(-122, -36, 0);
                    UILabel tInfo1 = t1.GetComponent<UILabel>();
                    if (tInfo1 != null)
                    {
                        tInfo1.text = Localization.Get("STR_BENCIDENGLUNEIBU299");
                    }
                }
                break;
			case MsgBoxBtnType.HeartOfElementsZJZH://元素之心自由组合教学
				NGUITools.SetActive(m_IsDontShowToggle.gameObject, true);
				NGUITools.SetActive(m_BtnCancel.gameObject, false);
				Transform t2 = m_IsDontShowToggle.transform.FindChild("info2");
				if (t2 != null && Style.BtnType == MsgBoxBtnType.ActivityTip)
				{
					m_IsDontShowToggle.transform.localPosition = new Vector3(-122, -36, 0);
					UILabel tInfo2 = t2.GetComponent<UILabel>();
					if (tInfo2 != null)
					{
						tInfo2.text = Localization.Get("STR_BUZAIXIANSHIGAITI420");
					}
				}
				break;
            case MsgBoxBtnType.SendFlower:
                NGUITools.SetActive(m_IsDontShowToggle.gameObject, false);
                NGUITools.SetActive(m_BtnCancel.gameObject, false);
                break;
            case MsgBoxBtnType.ShowTimes:
                break;
        }

        // Text alignment, pivot and overflow apply to every type, including those the switch
        // skips.
        m_Context.alignment = Style.ContentTxtAlign;
        m_Context.pivot = Style.ContentPivot;
        m_Context.overflowMethod = Style.Overflow;
    }


    /// <summary>
    /// Does nothing on a failed load. On success it builds the display text, sets CurrentInstance,
    /// and then runs the sweep, CD and goods-icon display steps.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (bSuccess)
        {
            string txt = this.Message;
            if (Message.Contains(SymbolFlag.Currency))
            {
                // Lookbehind and lookahead capture the characters between two flag markers,
                // excluding the markers and any character of the flag itself.
                var currencyRegex = new Regex(string.Format(@"(?i)(?<={0})[^{0}]*(?={0})", SymbolFlag.Currency));
                var currencyMatch = currencyRegex.Match(Message);
                ISymbolParamParser currencyParser = null;
                if (SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency, out currencyParser))
                {
                    // The parser's split characters are trimmed from both ends before parsing. A
                    // parse result that is not a CurrencySymbolParam only logs an error and shows
                    // the raw message.
                    var currencyText = currencyMatch.Value.Trim(currencyParser.SplitChar());
                    CurrencySymbolParam currency = currencyParser.Parse(currencyText) as CurrencySymbolParam;
                    if (currency != null)
                    {

                        var singleTextGo = this.m_Context.transform.gameObject;
                        // A copy of the currency template is added under the label and sized to a
                        // 45x45 sprite for the parsed costType.
                        GameObject singleCurrency = NGUITools.AddChild(singleTextGo, this.m_CurrencyGo);

                        singleCurrency.name = "CurrencySp";
                        UISprite sp = singleCurrency.GetComponent<UISprite>();
                        sp.spriteName = UIHelper.GetCurrencyAtlasSpriteName(currency.costType);
                        sp.width = 45;
                        sp.height = 45;
	
						var space = SymbolPaserManager.GetSpaceStr(currencyParser.CharLength());
                        // The encoded token is replaced with a run of spaces of the parser's
                        // CharLength, leaving a gap in the text where the icon is placed.
                        txt = Message.Replace(currencyParser.Encode(currencyText), space);



                        // Gets the position in the label where the first character of the space
                        // gap falls.
                        var vec = NGUIText.CalculateSinglePosition(m_Context, txt, txt.IndexOf(space));
                       
                        float y = 0;

                        // The vertical offset grows by 14 per line: 1 line gives 8, 2 give 22 and
                        // 3 give 36. Four or more lines keep 0. A set actSetMoneyPosition
                        // overrides all of these, and Close resets it to null.
                        int lineCount = NGUIText.GetLineCount(m_Context, txt);
                        if (lineCount == 1)
                        {
                            y = 8;
                        }
                        else if (lineCount == 2)
                        {
                            y = 22;
                        }
                        else if (lineCount == 3)
                        {
                            y = 36;
                        }

                        if (actSetMoneyPosition != null)
                        {
                            y = actSetMoneyPosition(lineCount);
                        }
					
						// 22 + 0.5 = 22.5, half of the 45-pixel icon width, added to the gap's x
						// position.
						singleCurrency.transform.localPosition = new Vector2(vec.x+22+ 0.5f, y);
						
					
                    }
                    else
                    {
                        Debug.LogError("解析出错");
                    }
                }
                else
                {
                    Debug.LogError("缺少对应的解析器:" + SymbolFlag.Currency);
                }

            }
            else if (Message.Contains(SymbolFlag.Goods))
            {
                var goodsRegex = new Regex(string.Format(@"(?i)(?<={0})[^{0}](?={0})", SymbolFlag.Goods));
                var goodsMatch = goodsRegex.Match(Message);
                ISymbolParamParser goodsParser = null;
                if (SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Goods, out goodsParser))
                {
                    GoodsSymbolParam goods = goodsParser.Parse(goodsMatch.Value) as GoodsSymbolParam;
                    if (goods != null)
                    {

                    }
                    else
                    {
                        Debug.LogError("解析出错");
                    }
                }
                else
                {
                    Debug.LogError("缺少对应的解析器:" + SymbolFlag.Currency);
                }
            }
            else
            {
                txt = this.Message;
            }

            m_Context.text = txt;
            CurrentInstance = this;

            // MaiWangJoin expects Style.param to be set, since it is converted to text here.
            if (this.Style != null && this.Style.BtnType == MsgBoxUILogic.MsgBoxBtnType.MaiWangJoin)
            {
                UILabel tip = this.m_TextFieldObj.GetComponentInChildren<UILabel>();
                tip.text = this.Style.param.ToString();
            }
            OnSaoDangRefresh();
            RefreshShenGeJueXingCDDiaplay();

            // Shows "owned/needed". When 0 or fewer are owned the text is prefixed with red
            // markup, so 0 owned of 3 needed shows as "[f94f4f]0/3".
            if (item != null)
            {
                item.SetIconParent(m_GoodsContainer.transform);
                if (goodsNum > 0)
                {
                    item.GoodsNum.text = goodsNum + "/" + GoodsNeedNum;
                }
                else
                {
                    item.GoodsNum.text = "[f94f4f]" + goodsNum + "/" + GoodsNeedNum;
                }
                item.GoodsNum.gameObject.SetActive(true);

            }

            // When the special stage is active, the panel is moved under it.
            if (AldaRix.GameEngine.GameAppRoot.m_MainGame.SpecialStage.gameObject.activeInHierarchy && aTmUIPanel != null)
            {
                aTmUIPanel.transform.SetParent(AldaRix.GameEngine.GameAppRoot.m_MainGame.SpecialStage.transform);
            }

        }
    }
    /// <summary>
    /// SaoDangSpecial shows the sweep group, hides the cost part and the main label, and puts the
    /// message into CostCount. Every other type shows the main label. The sweep texture is set for
    /// every type when the config yields an ID.
    /// </summary>
    private void OnSaoDangRefresh()
    {
        this.m_SaoDang.SetActive(Style != null && Style.BtnType == MsgBoxBtnType.SaoDangSpecial);
        if (Style != null && Style.BtnType == MsgBoxBtnType.SaoDangSpecial)
        {
            m_Cost.SetActive(false);
        }

        if (Style != null && Style.BtnType == MsgBoxBtnType.SaoDangSpecial)
        {
            m_Context.gameObject.SetActive(false);
            m_CostCount.text = Message;
        }
        else
        {
            m_Context.gameObject.SetActive(true);
        }


        // Reads the first '|' segment of the config, which must split into exactly two comma
        // fields. The first field is the goods ID in the image path. For example, "1001,5|…" loads
        // Goods/1001.png. Other shapes leave index at -1, and a first field that is not numeric
        // makes int.Parse throw.
        int index = -1;
        string SweppGood = ConfigSystemParam.GetSystemParamByName("FubenSweppGoods", true);
        if (!string.IsNullOrEmpty(SweppGood))
        {
            string[] SweppGoods = SweppGood.Split('|');
            if (SweppGoods != null && SweppGoods.Length > 0)
            {
                string SweppGoodFirst = SweppGoods[0];
                if (!string.IsNullOrEmpty(SweppGoodFirst))
                {
                    string[] SweppGoodInfo = SweppGoodFirst.Split(',');
                    if (SweppGoodInfo != null && SweppGoodInfo.Length == 2)
                    {
                        index = int.Parse(SweppGoodInfo[0]);
                    }
                }
            }
        }
        if (index >= 0)
        {
            m_SaoDangTexture.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", index);
            m_SaoDangTexture.transform.localPosition = new Vector3(-190, 6, 0);
            m_SaoDangTexture.transform.localScale = 0.4f * Vector3.one;
        }
    }

    private void RefreshShenGeJueXingCDDiaplay()
    {
        // The CD part shows only when param holds true. MaiWangJoin uses param as text in
        // OnUILoadFinish.
        bool aIsShow = Style != null && Style.param is bool && (bool)(Style.param);
        NGUITools.SetActive(m_shenGeJueXingCDObj, aIsShow);
        if(aIsShow)
        {
            // The config string is split on '|' and its second field is shown as the gold cost, so
            // it needs at least two fields.
            string aGoldNumStr = ConfigSystemParam.GetSystemParamByName("JueXingChongZhiCost", true);
            string[] OldContentCost = aGoldNumStr.Split('|');
            //OldContent[0]货币类型
            m_shenGejueXingCDXiaoHaoGlodNum.text = OldContentCost[1];

            int aMaxNum = ConfigSystemParam.GetSystemParamIntNumByName("JueXingChongZhiNum");
            // Shows the count stored in slot 59 of the role's common int params next to the
            // configured maximum, using the localized format.
            int aLastNum = Global.Data.roleData.RoleCommonUseIntPamams[59];
            m_shenGejueXingCDResetNumLabel.text = string.Format(Localization.Get("STR_ShenGeJueXing_MsgBoxResetNumDes"), aLastNum, aMaxNum);
        }
    }

    /// <summary>
    /// Closes first and then, when CloseIsCancel is set, reports a cancel with the clicked object.
    /// </summary>
    void HandleCloseButton(GameObject _obj)
    {
        if (!ClickOutSideToClose)
            return;
        this.Close();
        if (CloseIsCancel)
        {
            if (this.CancelDel != null)
            {
                CancelDel(_obj);
            }
        }
    }

    /// <summary>
    /// Stopping the countdown and clearing otherId first keeps Update from calling the exchange
    /// after the user has chosen. The toggle is read after Close, and OkDel runs last. For
    /// Addiction, Close already calls OkDel with null, so OkDel runs a second time here with the
    /// button.
    /// </summary>
    private void OnOKBtnClick(GameObject go)
    {
        SetBackTime();
        SetParam();
        this.Close();
        HandleSpecial();
        ConfirmChange();
        if (this.OkDel != null)
        {
            OkDel(go);
        }
	}

    /// <summary>
    /// Runs only on OK, so closing or cancelling leaves these flags unchanged. Each type stores the
    /// inverse of the toggle, so checking the toggle sets its flag to false. IsSweep and
    /// SaoDangSpecial share AutoSweep.
    /// </summary>
    private void ConfirmChange()
    {
        if (Style != null)
        {
            if (Style.BtnType == MsgBoxBtnType.IsBackpackFull)
            {
                Global.Data.AutoAlertBackpackIsFull = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsGetDouble)
            {
                Global.Data.AutoAlertDouble = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsTen)
            {
                Global.Data.AutoTen = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsOneKeyTask)
            {
                Global.Data.AutoOneKeyTask = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsJiaoYiHang)
            {
                Global.Data.AutoJiaoYiHang = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.BuyMarryRing)
            {
                Global.Data.ShowBuyMarryRing = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsChuanCheng)
            {
                Global.Data.AutoChuanCheng = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsBuyGood)
            {
                Global.Data.AutoBuyGood = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsSweep ||
                     Style.BtnType == MsgBoxBtnType.SaoDangSpecial)
            {
                Global.Data.AutoSweep = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsRelife)
            {
                Global.Data.AutoRelife = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsDonate)
            {
                Global.Data.AutoDonate = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsZhuLing)
            {
                Global.Data.AutoZhuLing = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsLingYu)
            {
                Global.Data.AutoLingYu = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsXingPanYunShi)
            {
                Global.Data.AutoXingPanYunShi = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsThearchy)
            {
                Global.Data.AutoThearchy = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsHolyShield)
            {
                Global.Data.AutoHolyShield = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsChuanDaoIgnoreAward)
            {
                Global.Data.isChuanDaoIgnoreAward = !m_IsDontShowToggle.value;
            }
            else if(Style.BtnType == MsgBoxBtnType.PKModeTip)
            {
                Global.Data.ShowPKModeMsg = !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.QiangHuaBiCheng)
            {
                Global.Data.QiangHuaBiCheng= !m_IsDontShowToggle.value;
            }
            else if (Style.BtnType == MsgBoxBtnType.IsDivination)
            {
                Global.Data.AutoDivination = !m_IsDontShowToggle.value;
            }
			else if (Style.BtnType == MsgBoxBtnType.HeartOfElementsZJZH)
			{
				// This type saves to PlayerPrefs under the role ID followed by the type name
				// instead. For role 123 the key is "123HeartOfElementsZJZH". It stores 1 when the
				// toggle is checked, the opposite sense from the global flags above.
				if (m_IsDontShowToggle.value) 
				{
					int roleId = Global.Data.RoleID;
					PlayerPrefs.SetInt(roleId.ToString()+"HeartOfElementsZJZH", 1);
				}
				else 
				{
					PlayerPrefs.SetInt(Global.Data.RoleID.ToString()+"HeartOfElementsZJZH", 0);
				}
			}
			else if (Style.BtnType == MsgBoxBtnType.IsGodHead)
			{
				Global.Data.AutoGodHead = !m_IsDontShowToggle.value;
			}
			else if (Style.BtnType == MsgBoxBtnType.XingHenZhaoHuanTen)
			{
				Global.Data.XingHenZhaoHuanTen = !m_IsDontShowToggle.value;
			}
		}
    }

    /// <summary>
    /// For ActivityTip with the toggle checked, it passes Style.activity, the current
    /// AutoActivityTip mask and true to SetIntSomeBit and stores the result. An unchecked toggle
    /// leaves the mask unchanged.
    /// </summary>
    private void HandleSpecial()
    {
        if (this.Style != null)
        {
            if (Style.BtnType == MsgBoxBtnType.ActivityTip)
            {
                if (m_IsDontShowToggle.value)
                    Global.Data.AutoActivityTip = AldaRix.GameEngine.Logic.Global.SetIntSomeBit(Style.activity, Global.Data.AutoActivityTip, m_IsDontShowToggle.value);
            }
        }
    }



    /// <summary>
    /// Same order as OK, without saving the toggle.
    /// </summary>
    private void OnCancleBtnClick(GameObject go)
    {
        SetBackTime();
        SetParam();
        this.Close();
        if (this.CancelDel != null)
        {
            CancelDel(go);
        }
    }

    /// <summary>
    /// CurrentInstance is cleared before the open check, so it is released even for a box that
    /// never finished opening. The early return keeps the Addiction and closeIsHandleOk callbacks
    /// from firing on repeated Close calls. The closeIsHandleOk path calls OkDel only when Escape
    /// or Home went down in the current frame.
    /// </summary>
    public override void Close()
    {
        if (this == CurrentInstance)
        {
            CurrentInstance = null;
        }

        if (!m_bIsOpen)
        {
            return;
        }

        // Resets the static currency-icon offset, so an override applies only to the box that was
        // open when it was set.
        actSetMoneyPosition = null;
        base.Close();
        if (this.Style != null)
        {
            if (Style.BtnType == MsgBoxBtnType.Addiction)
            {
                if (OkDel != null)
                {
                    OkDel(null);
                }
            }
        }

        if (Style != null)
        {
            if (Style.closeIsHandleOk)
            {
                if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
                {
                    if (OkDel != null)
                    {
                        OkDel(null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Programmatic close that follows the same rules as the Close button, including the
    /// ClickOutSideToClose guard.
    /// </summary>
    public void OnButtonClose()
    {
        this.HandleCloseButton(this.m_Close.gameObject);
    }

    /// <summary>
    /// The default of -1 stops the countdown. A positive value starts it in Update.
    /// </summary>
    public void SetBackTime(int time = -1)
    {
        backtime = time;
    }
    /// <summary>
    /// Null clears otherId. The first element sets otherId. A second element of 0 sets
    /// isCloseOutClose and, if the box is open, removes the Close click handler. A nonzero second
    /// element clears the flag but does not bind the handler again. For example, {42, 0} watches
    /// sprite 42 and disables the Close button.
    /// </summary>
    public void SetParam(int[] param = null)
    {
        if (param != null)
        {
            if (param.Length >= 1)
            {
                this.otherId = param[0];
                if (param.Length >= 2)
                {
                    isCloseOutClose = param[1] == 0 ? true : false;
                    if (this.isOpen() && m_Close != null && isCloseOutClose)
                    {
                        UIEventListener.Get(this.m_Close.gameObject).onClick = null;
                    }
                }
            }
        }
        else
        {
            otherId = -1;
        }
    }

    public void SetParam(int otherId, int closeOutClose)
    {
        SetParam(new int[] { otherId, closeOutClose });
    }
    private float delta = 0;
    /// <summary>
    /// Runs only while backtime is positive. It adds each frame's time to delta and closes early
    /// when the watched sprite moves at least biaoValue away from the leader. Otherwise it closes
    /// once delta reaches backtime, so with backtime 10 it closes about 10 seconds into the run.
    /// Both paths set backtime to -1 and return after Close, so the exchange call happens once.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (backtime > 0)
        {
            delta += deltaTime;

            if (otherId > 0)
            {
                GSprite target = ObjectsManager.FindSprite(otherId);
                if (target != null)
                {
                    // The distance is truncated to int before comparing, so 299.9 counts as 299
                    // and does not reach a threshold of 300.
                    int dis = (int)MovingUtils.GetTwoPointDistance(Global.Data.GameScene.Leader.Coordinate, target.Coordinate);
                    var isok = dis >= biaoValue;
                    if (isok)
                    {
                        backtime = -1;
                        GameInstance.Game.SpriteGoodsExchange(otherId, 2, Global.Data.ExchangeID);
                        Close();
                        return;
                    }
                }
            }

            if (delta >= backtime)
            {
                backtime = -1;
                if (otherId > 0)
                {

                    GameInstance.Game.SpriteGoodsExchange(otherId, 2, Global.Data.ExchangeID);
                }
                Close();
                return;
            }
        }
    }

    /// <summary>
    /// Clears the inheritance data so SetMoney stops updating, and sets category and handType to
    /// -1. RadioIndex and NeedMoney keep their values.
    /// </summary>
    public void ResetChuanChengParam()
    {
        gd = null;
        loadGd = null;
        curUnloadDataList = null;
        category = -1;
        handType = -1;
        chuanChenType = Inherit_Type.None;
    }

}
