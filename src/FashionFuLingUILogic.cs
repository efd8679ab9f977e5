/*
 * Confirmation dialog for fuling costs, with a UseGood page showing owned and needed goods and a
 * BuyGood page showing a price and currency. The static ShowUI is the entry point. When the global
 * flag for the requested page is false, it runs the confirm action at once. Otherwise it opens the
 * window instance and fills it through SetPageType, which also stores the action. Confirm writes
 * the toggle back to the flag, runs the action and closes; cancel and the close button only close.
 */
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class FashionFuLingUILogic : SelroRel
{
    /// <summary>
    /// Names of child objects that InitializeComponent looks up.
    /// </summary>
    protected const string n_HaveMoney = "HaveMoney";
    protected const string n_Title2 = "Title2";
    protected const string n_YesBtn = "YesBtn";
    protected const string n_CancelBtn = "CancelBtn";
    protected const string n_MoneyIcon = "MoneyIcon";
    protected const string n_TitleMoneyIcon = "TitleMoneyIcon";
    protected const string n_HaveIcon = "HaveGoodIcon";
    protected const string n_GoodIcon = "GoodIcon";
    protected const string n_HaveValue = "HaveValue";
    protected const string n_Moneykey = "Moneykey";
    protected const string n_MoneyValue = "MoneyValue";
    protected const string n_Title1 = "Title1";
    protected const string n_left = "left";
    protected const string n_right = "right";

    protected const string n_isDontShowToggle = "isDontShowToggle";
    protected const string n_Close = "Close";
    /// <summary>
    /// 灵气装备物品id
    /// </summary>
    public const int LING_QI_GOODS_ID = 6100;

    protected GameObject m_HaveMoney;
    protected GameObject m_Title2;

    protected TMButton m_YesBtn;
    protected TMButton m_CancelBtn;
    protected UISprite m_MoneyIcon;
    protected UISprite m_TitleMoneyIcon;
    protected ShowNetImage m_HaveIcon;
    protected ShowNetImage m_GoodIcon;

    protected UILabel m_HaveValue;
    protected UILabel m_Moneykey;
    protected UILabel m_MoneyValue;
    protected UILabel m_Title1;
    protected UILabel m_left;
    protected UILabel m_right;


    /// <summary>
    /// Its value is the inverse of the page's Auto flag and is written back inverted on confirm, so
    /// checked means the dialog is skipped next time.
    /// </summary>
    protected UIToggle m_isDontShowToggl;



    protected UIButton m_Close;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Fashion_FuLing;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    /// <summary>
    /// 类型
    /// </summary>
    private PageType _pageType;

    /// <summary>
    /// 确定消耗Delegate
    /// </summary>
    private Action actOk;

    /// <summary>
    /// 类型
    /// </summary>
    public enum PageType
    {
        /// <summary>
        /// 使用物品
        /// </summary>
        UseGood = 0,
        /// <summary>
        /// 购买物品
        /// </summary>
        BuyGood = 1,
    }

    /// <summary>
    /// Binds every m_ field to its named child. This must have run before SetPageType uses them.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_HaveMoney = GetGameObject(n_HaveMoney);
        m_Title2 = GetGameObject(n_Title2);

        m_YesBtn = GetTMButton(n_YesBtn);
        m_CancelBtn = GetTMButton(n_CancelBtn);
        m_MoneyIcon = GetSprite(n_MoneyIcon);
        m_TitleMoneyIcon = GetSprite(n_TitleMoneyIcon);
        m_HaveIcon = GetNetImage(n_HaveIcon);
        m_GoodIcon = GetNetImage(n_GoodIcon);

        m_HaveValue = GetLabel(n_HaveValue);
        m_Moneykey = GetLabel(n_Moneykey);
        m_MoneyValue = GetLabel(n_MoneyValue);
        m_Title1 = GetLabel(n_Title1);
        m_left = GetLabel(n_left);
        m_right = GetLabel(n_right);

        m_isDontShowToggl = GetToggle(n_isDontShowToggle);

        m_Close = GetButton(n_Close);
    }

    /// <summary>
    /// An open instance is closed first, so each Open loads the prefab and opens the form again.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_FashionFuLing_PATH);
        OpenForm();
    }

    /// <summary>
    /// Both icon objects are hidden first, so each page shows only the ones it turns on.
    /// </summary>
    private void SetPageType(PageType pageType, string message, int goodId, int moneySize, int moneyType, Action actOk)
    {
        _pageType = pageType;
        this.actOk = actOk;
        m_MoneyIcon.gameObject.SetActive(false);
        m_GoodIcon.gameObject.SetActive(false);

        if (pageType == PageType.UseGood)
        {
            m_Title1.gameObject.SetActive(true);
            m_Title1.text = message;
            string moneySpriteName = UIHelper.GetCurrencyAtlasSpriteName(moneyType);
            m_Moneykey.text = Localization.Get("STR_MEICIHUAFEI374");
            m_MoneyValue.text = moneySize.ToString();

        
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(LING_QI_GOODS_ID);
            if (goodVO != null)
            {
                string strHaveIcon=  string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodVO.IconCode.ToString());

                m_HaveIcon.URL = strHaveIcon;

                m_GoodIcon.gameObject.SetActive(true);
                m_GoodIcon.URL = strHaveIcon;
            }

            // The owned count comes from goodId, while the value label shows moneySize, which on
            // this page is the required count.
            m_HaveValue.text = GoodsManager.GetGoodGCount(goodId).ToString();
            m_HaveMoney.SetActive(true);
            m_Title2.SetActive(false);

            m_isDontShowToggl.value = !Global.Data.AutoFashionFuLingUseGood;
        }
        else if (pageType == PageType.BuyGood)
        {
            m_Moneykey.text = Localization.Get("STR_BENCIHUAFEI375");
            m_MoneyIcon.gameObject.SetActive(true);
            m_MoneyIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(moneyType);
            m_MoneyValue.text = moneySize.ToString();

            m_Title1.gameObject.SetActive(false);
            m_HaveMoney.SetActive(false);
            m_Title2.SetActive(true);

            // The left and right labels change only when the message splits into at least two
            // parts on '|'; otherwise they keep their earlier text.
            string[] strs = message.Split(new char[] { '|' });
            if (strs != null && strs.Length >= 2)
            {
                m_left.text = strs[0];
                m_right.text = strs[1];
            }
            m_TitleMoneyIcon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(moneyType);

            m_isDontShowToggl.value = !Global.Data.AutoFashionFuLingBuyGood;
        }

        // Handlers are assigned rather than added, so repeated calls leave one handler per button.
        m_YesBtn.MouseLeftButtonUp = OnOKBtnClick;
        m_CancelBtn.MouseLeftButtonUp = OnCanelBtnClick;
        UIEventListener.Get(m_Close.gameObject).onClick = OnCanelBtnClick;

    }

    private void OnOKBtnClick(GameObject go)
    {
        if (_pageType == PageType.UseGood)
        {
            // Ticking the toggle and confirming sets this flag to false, so the next ShowUI for
            // this page runs the action directly without opening the window.
            Global.Data.AutoFashionFuLingUseGood = !m_isDontShowToggl.value;
        }
        else if (_pageType == PageType.BuyGood)
        {
            Global.Data.AutoFashionFuLingBuyGood = !m_isDontShowToggl.value;
        }

        if (actOk != null)
        {
            // The action runs before Close, so any dialog it opens comes up while this one is
            // still open.
            actOk();
        }
        Close();
    }

    private void OnCanelBtnClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// 显示附灵确认界面,不需要提示时直接执行确定操作
    /// </summary>
    /// <param name="pageType"></param>
    /// <param name="message"></param>
    /// <param name="goodId"></param>
    /// <param name="moneySize"></param>
    /// <param name="moneyType"></param>
    /// <param name="actOk"></param>
    public static void ShowUI(PageType pageType, string message, int goodId, int moneySize, int moneyType, Action actOk)
    {
        // A false flag means no dialog: the action runs right away, just as if OK had been
        // pressed.
        if (pageType == PageType.UseGood && !Global.Data.AutoFashionFuLingUseGood)
        {
            if (actOk != null)
            {
                actOk();
            }
            return;
        }

        if (pageType == PageType.BuyGood && !Global.Data.AutoFashionFuLingBuyGood)
        {
            if (actOk != null)
            {
                actOk();
            }
            return;
        }

        var type = E_UIWindows_Type.E_UIWindows_Fashion_FuLing;
        // If no instance of this window type exists, nothing opens and the action never runs.
        FashionFuLingUILogic _instance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(type) as FashionFuLingUILogic;
        if (_instance != null)
        {
            if (!_instance.isOpen())
            {
                // The window is opened only when closed; a call while it is open only refills it
                // and replaces the pending action.
                TMUITool.UI(type, true);
            }
            _instance.SetPageType(pageType, message, goodId, moneySize, moneyType, actOk);
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        base.Close();
    }
}
