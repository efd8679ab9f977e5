/*
 * Drives an abstract full-screen window that shows a statue figure, its reward options and a daily
 * counter, and sends an admire request to the server. ShowMoBaiLogic maps an NPC extension ID to a
 * window type and opens that window. Open stores the window's type in the static
 * _currentUIWinowsType, and the static helpers read it to pick the AdmireHeroType, the NPC ID and
 * the title index. When the layout has loaded, OnUILoadFinish resets the reward area and counter
 * and requests data. Message 845 then feeds InitAllData, which fills the left side from a role or
 * an NPC and selects the bind-money option. The right button checks the count and funds before
 * calling AddMoBaiInfo, and message 846 reports the result and the new count.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 膜拜界面逻辑
/// 逻辑会根据对应的值显示不同的界面
/// </summary>
public abstract class MoBaiLogic : SelroRel
{
    #region UI Component Name
    /// <summary>
    /// Object names in the loaded layout, looked up once in GetComponent, so renaming a prefab
    /// object means changing its constant here. Some are bound to differently named fields:
    /// WorshipLeftNumber becomes m_WorshipLookOtherRole and WorshipLeftHead becomes
    /// m_WorshipZhanLi.
    /// </summary>
    const string Role3DModal = "Role3DModal";
    const string WorshipLeftNumber = "WorshipLeftNumber";
    const string WorshipLeftBtn = "WorshipLeftBtn";
    const string WorshipLeftName = "WorshipLeftName";
    const string Worshipzhanli = "Worshipzhanli";
    const string WorshipLeftFightTeamName = "WorshipLeftFightTeamName";
    const string WorshipBtnHuoBiLabel = "WorshipBtnHuoBiLabel";
    const string WorshipLeftHead = "WorshipLeftHead";
    const string CastleWarUIQuestion = "CastleWarUIQuestion";
    const string WorshipRightItemName1 = "WorshipRightItemName1";
    const string WorshipRightItemName2 = "WorshipRightItemName2";
    const string WorshipRightToogle1 = "WorshipRightToogle1";
    const string WorshipRightToogle2 = "WorshipRightToogle2";
    const string WorshipBtnHuoBi = "WorshipBtnHuoBi";
    const string WorshipRightBtn = "WorshipRightBtn";
    const string PanelTip = "PanelTip";
    const string WorshipRightItem1 = "WorshipRightItem1";
    const string WorshipRightAdd = "WorshipRightAdd";
    const string WorshipRightItem2 = "WorshipRightItem2";
    const string TipClose = "TipClose";
    /// <summary>
    /// Used only as a prefix: GetComponent appends 1 and 2 to it, so it reaches the same two
    /// objects as WorshipRightItem1 and WorshipRightItem2.
    /// </summary>
    const string WorshipRightItem = "WorshipRightItem";
    const string WorshipRightAddGrid = "WorshipRightAddGrid";
    const string ChengHaorTexture = "ChengHaorTexture";
    const string WorshipValue = "WorshipValue";
    const string n_TipTitleDes_Lbl = "TipTitleDes_Lbl";
    const string n_TipTitlleName_Lbl = "TipTitlleName_Lbl";
    #endregion
    // 当前的UIType
    protected static E_UIWindows_Type _currentUIWinowsType = E_UIWindows_Type.NONE;
    /// <summary>
    /// 膜拜界面类型在配置表中的索引
    /// </summary>
    Dictionary<int, int> dictAllMoBaiSystemParamsIndex;

    // 膜拜的NPCID就是在NPCInfo表中对应的值
    /// <summary>
    /// 洛兰城主的NPCInfoID  洛兰城主NPC 对应是的膜拜解耦 膜拜类型
    /// </summary>
    public const int MO_BAI_NPC_EXENSTION_ID_LUO_LAN_CHENG_ZHU = 291;
    /// <summary>
    /// 最强战力0 Npc ID 对应的膜拜解耦膜拜类型
    /// </summary>
    public const int MO_BAI_NPC_EXENSTION_ID_ZUI_QIANG_ZHAN_LI = 292;
    /// <summary>
    /// 跨服冠军（竞技场）
    /// </summary>
    public const int MO_BAI_NPC_EXENSTION_ID_KUAFU_JING_JI_CHANG = 333;
    /// <summary>
    /// 跨服洛兰城主
    /// </summary>
    public const int MO_BAI_NPC_EXENSTION_ID_KUAFU_LUO_LAN_CHENG_ZHU = 332;

    /// <summary>
    /// 膜拜时间的临时界面
    /// </summary>
    public static long MoBaiTime;

    public static EDiaoXiangAdmireType admireType;

    #region UI组件
    /// <summary>
    /// Button on the WorshipLeftNumber object that opens the shown role's attribute view;
    /// InitAllData shows it only when the data carries RoleData.
    /// </summary>
    TMButton m_WorshipLookOtherRole;
    TMButton m_WorshipLeftBtn;
    UILabel m_WorshipLeftName;
    UILabel m_Worshipzhanli;
    UILabel m_WorshipLeftFightTeamName;
    UILabel m_WorshipBtnHuoBiLabel;
    UILabel m_WorshipRightItemName1;
    UILabel m_WorshipRightItemName2;
    UIToggle m_WorshipRightToogle1;
    UIToggle m_WorshipRightToogle2;
    UISprite m_WorshipBtnHuoBi;
    Modal3DShow m_Role3DModal;
    /// <summary>
    /// Holds the WorshipLeftHead object, not a label; InitAllData toggles it together with the
    /// combat force text.
    /// </summary>
    GameObject m_WorshipZhanLi;
    TMButton m_WorshipRightBtn;
    TMButton m_CastleWarUIQuestion;
    GameObject m_PanelTip;
    GameObject m_WorshipRightItem1;
    GameObject m_WorshipRightAdd;
    GameObject m_WorshipRightItem2;
    TMButton m_PanlTipClose;

    /// <summary>
    /// Two icon holders, allocated and filled in GetComponent; createAwardListIcon puts the Exp
    /// icon in the first and the TongQian icon in the second.
    /// </summary>
    GameObject[] m_WorshipRightItem;
    UIGrid m_WorshipRightAddGrid;

    /// <summary>
    /// Title image, whose URL InitAllData takes from GetChengTitleId; hidden when no role is shown.
    /// </summary>
    ShowNetImage m_ChengHaorTexture;

    /// <summary>
    /// Shows the count as "current/max", written only by SetMoBaiCiShu.
    /// </summary>
    UILabel m_WorshipValue;

    /// <summary>
    /// Tip panel title labels, given cross-server or normal texts in GetComponent.
    /// </summary>
    protected UILabel m_TipTitleDes_Lbl;
    protected UILabel m_TipTitlleName_Lbl;
    #endregion

    #region Data
    /// <summary>
    /// 膜拜数据
    /// </summary>
    Server.Data.AdmireInfo data;
    /// <summary>
    /// 当前选项货币的类型
    /// </summary>
    Server.Data.AdmireMoneyType _currentSelectMoneyType;

    /// <summary>
    /// Local copies of the daily count, written only by SetMoBaiCiShu and compared by OnClickMoBai
    /// and IsMoBaiMax. After load both are 0, so 0 &gt;= 0 counts as maxed until the 845 reply sets
    /// real values.
    /// </summary>
    int CurAdmireCount;
    int MaxAdmireCount;

    // 奖励界面几个icon的位置
    Vector3 vtItem1;
    /// <summary>
    /// Prefab positions of the two reward icons and the plus sign, captured in GetComponent before
    /// anything moves them. switchMoney centres a lone icon on vtAdd and puts all three back when
    /// both rewards show.
    /// </summary>
    Vector3 vtAdd;
    Vector3 vtItem2;

    /// <summary>
    /// Read in Open from the system parameter "MoBaiModelIsUseOld"; any value above 0 makes
    /// InitAllData use LoadRoleRes, otherwise LoadUISceneRoleRes.
    /// </summary>
    bool MoBaiModelIsUseOld;

    #endregion

    #region 构建界面
    /// <summary>
    /// Registers the window at the full-screen level, matching m_bIsFullScreenUI set in Open.
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }


    /// <summary>
    /// Opening an already open window closes it first, so the layout and data are rebuilt from
    /// scratch. The static window type is set before LoadUIByPath, so OnUILoadFinish and the static
    /// helpers see the type being opened.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (this.isOpen())
        {
            Close();
        }

        base.Open();

        _currentUIWinowsType = UIWinowsType();
        this.MoBaiModelIsUseOld = ConfigSystemParam.GetSystemParamIntNumByName("MoBaiModelIsUseOld") > 0;
        LoadUIByPath(UIConst.UI_MOBAI_PATH);
        OpenForm();
    }

    /// <summary>
    /// After the base setup, GetComponent looks up every widget by name and wires the click and
    /// toggle handlers.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    /// <summary>
    /// The worship's answers, read by the window's own methods: its info (845, AdmireInfo) by InitAllData, a worship's
    /// result (846, result:today's count) by ShowErrMessage and SetMoBaiCiShu.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole byte payload is deserialized as one AdmireInfo and passed to InitAllData.
        RegisterObserver(845, e => InitAllData(DataHelperEx.BytesToObject<AdmireInfo>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver(846, e =>
        {
            // The first field is always treated as the result code. The second field, when
            // present, is the new daily count; the one-argument overload keeps the max from the
            // last 845 reply.
            ShowErrMessage((AdmireErrorCode)Global.SafeConvertToInt32(e.fields[0]));
            if (e.fields.Length > 1)
            {
                SetMoBaiCiShu(Global.SafeConvertToInt32(e.fields[1]));
            }
        });
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Only the two LuoLanChengZhu types show the left activity button and the question button.
        // The other three listed types hide both, and any unlisted type leaves them as the prefab
        // has them.
        switch (_currentUIWinowsType)
        {
            case E_UIWindows_Type.E_UIWindow_KuaFuLuoLanChengZhuMoBai:
                m_WorshipLeftBtn.gameObject.SetActive(true);
                m_CastleWarUIQuestion.gameObject.SetActive(true);

                break;
            case E_UIWindows_Type.E_UIWindows_MobaiLuoLanChengZhu:
                m_WorshipLeftBtn.gameObject.SetActive(true);
                m_CastleWarUIQuestion.gameObject.SetActive(true);

                break;


            case E_UIWindows_Type.E_UIWindows_MobaiZuiQiangZhanLi:
                m_WorshipLeftBtn.gameObject.SetActive(false);
                m_CastleWarUIQuestion.gameObject.SetActive(false);

                break;


            case E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangMoBai:
                m_WorshipLeftBtn.gameObject.SetActive(false);
                m_CastleWarUIQuestion.gameObject.SetActive(false);

                break;


            case E_UIWindows_Type.E_UIWindows_MobaingYuRe:
                m_WorshipLeftBtn.gameObject.SetActive(false);
                m_CastleWarUIQuestion.gameObject.SetActive(false);
                break;
        }



        // Maps a window type to its position in the "MoBaiChengHao" list read by GetChengTitleId.
        // The cross-server LuoLanChengZhu and MobaingYuRe types are not listed, so they get title
        // ID 0. After this the reward pieces are hidden, the toggle defaults without a UI update,
        // the icons are built, the counter shows 0/0, and the data request goes out with the
        // current AdmireHeroType as an int.
        dictAllMoBaiSystemParamsIndex = new Dictionary<int, int>();
        dictAllMoBaiSystemParamsIndex.Add((int)E_UIWindows_Type.E_UIWindows_MobaiLuoLanChengZhu, 0);
        dictAllMoBaiSystemParamsIndex.Add((int)E_UIWindows_Type.E_UIWindows_MobaiZuiQiangZhanLi, 1);
        dictAllMoBaiSystemParamsIndex.Add((int)E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangMoBai, 2);

        // 默认首先隐藏界面
        m_WorshipRightItem1.SetActive(false);
        // The reward pieces stay hidden until switchMoney chooses a layout once data arrives.
        m_WorshipRightAdd.SetActive(false);
        m_WorshipRightItem2.SetActive(false);

        // toggle
        setDefaultSelectToggle(true);

        // 初始化膜拜奖励图标
        createAwardListIcon();

        // 今日膜拜次数
        SetMoBaiCiShu(0, 0);

        // 请求膜拜数据
        GameInstance.Game.GetMoBaiInfo((int)getCurrentMoBaiAdmireHeroType());
    }

    void testData()
    {
        AdmireInfo data = new AdmireInfo();
        data.CurAdmireCount = 1;
        data.MaxAdmireCount = 10;

        data.listAwardInfo = new List<AdmireAdwardInfo>();
        AdmireAdwardInfo bindMoneyAward = new AdmireAdwardInfo();
        bindMoneyAward.NeedMoneyType = (int)AdmireMoneyType.BindMoney;
        bindMoneyAward.NeedMoneyNum = 123;
        bindMoneyAward.AdwardExp = 1200;
        bindMoneyAward.AwardJinBi = 1300;
        data.listAwardInfo.Add(bindMoneyAward);

        AdmireAdwardInfo userMoneyAward = new AdmireAdwardInfo();
        userMoneyAward.NeedMoneyType = (int)AdmireMoneyType.UserMoney;
        userMoneyAward.NeedMoneyNum = 456;
        userMoneyAward.AdwardExp = 2200;
        userMoneyAward.AwardJinBi = 2300;
        data.listAwardInfo.Add(userMoneyAward);


        data.BHName = Localization.Get("STR_ZHANMENGXIAOAGE416");

        InitAllData(data);
    }

    /// <summary>
    /// 设置默认选项
    /// </summary>
    /// <param name="isSelectJinMi"></param>
    void setDefaultSelectToggle(bool isSelectJinMi, bool isUpdateUI = false)
    {
        // startsActive only sets the toggles' initial state, so this does not on its own refresh
        // the labels. With isUpdateUI true, switchMoney runs directly: true selects BindMoney and
        // false selects UserMoney.
        m_WorshipRightToogle1.startsActive = isSelectJinMi;
        m_WorshipRightToogle2.startsActive = !isSelectJinMi; 

        if (isUpdateUI)
        {
            this.switchMoney( !isSelectJinMi ? AdmireMoneyType.UserMoney : AdmireMoneyType.BindMoney );
        }
    }


    /// <summary>
    /// 创建膜拜奖励图标 逻辑中会使用到
    /// </summary>
    void createAwardListIcon()
    {
        // Returns early while the holder array is null. The two arrays below are indexed together,
        // so moneyTypes must have the same length as m_WorshipRightItem.
        if (m_WorshipRightItem == null) return;

        // Order decides placement: index 0 (Exp) goes to holder 1 and index 1 (TongQian) goes to
        // holder 2, matching WorshipRightItemName1 and WorshipRightItemName2 set in switchMoney.
        MoneyTypes[] moneyTypes = { MoneyTypes.Exp, MoneyTypes.TongQian };
        int[] iIconIds = new int[moneyTypes.Length];
        for (int i = 0; i < moneyTypes.Length; i++)
        {
            iIconIds[i] = UIHelper.GetGoodIDByCurrencyType(moneyTypes[i]);
        }

        // The grid is hidden while icons are added and shown again 0.1 seconds later. The null
        // check in the callback covers the case where the grid is gone by then.
        m_WorshipRightAddGrid.gameObject.SetActive(false);
        for (int i=0;i< m_WorshipRightItem.Length;i++)
        {
            Transform icon = m_WorshipRightItem[i].transform.Find("icon");

            // Each goods ID is parsed into GoodsData; clicking the icon shows that item's text tip
            // as a system gift.
            GoodsData newGoodsData = GoodsManager.Parse(iIconIds[i].ToString(), false);
            GoodsIcon newGoodsIcon = GetGoodsIcon(newGoodsData);
            newGoodsIcon.OnMouseButtonUp = (ev) =>
            {
                TMTools.ShowTip(
                    null,
                    TipTypes.GoodsText,
                    GoodsOwnerTypes.SysGifts,
                    newGoodsData);
            };
            // The icon is attached under the holder's child named "icon", so that child must exist
            // in the prefab.
            TMUITool.AddChild2(icon.gameObject, newGoodsIcon.gameObject);

        }

        UIHelper.DelayInvoke(0.1f, (_sender, e) =>
       {
           if (m_WorshipRightAddGrid != null)
           {
               this.m_WorshipRightAddGrid.gameObject.SetActive(true);
           }
       });
    }

    /// <summary>
    /// 设置今日膜拜次数
    /// </summary>
    /// <param name="currSize"></param>
    /// <param name="MaxSize"></param>
    public void SetMoBaiCiShu(int currSize,int MaxSize)
    {
        // Stores both values and prints them, for example 3 and 10 give "3/10". The null check on
        // the label lets this run before GetComponent has bound it.
        this.CurAdmireCount = currSize;
        this.MaxAdmireCount = MaxSize;

        if(m_WorshipValue != null)
        {
            m_WorshipValue.text = string.Format("{0}/{1}", currSize, MaxSize);
        }
    }
    /// <summary>
    /// 设置今日膜拜次数
    /// </summary>
    /// <param name="currSize"></param>
    public void SetMoBaiCiShu(int currSize)
    {
        // Used for the 846 reply, which carries only the current count; the max stays as the last
        // full update set it.
        this.SetMoBaiCiShu(currSize, this.MaxAdmireCount);
    }

    /// <summary>
    /// 是否已经膜拜了最大次数
    /// </summary>
    /// <returns></returns>
    public bool IsMoBaiMax()
    {
        // For example, 10 of 10 returns true, and so does the initial 0 of 0 before any data
        // arrives.
        if( CurAdmireCount >= MaxAdmireCount)
        {
            return true;
        }


        return false;
    }

    public override void Close()
    {
        base.Close();

    }
    #endregion

    // get components
    void GetComponent()
    {
        // Every widget is found by its name constant. Order matters where one lookup needs
        // another: TipClose is searched under m_PanelTip, and the icon positions are read before
        // switchMoney can move the icons.
        m_WorshipLookOtherRole = GetTMButton(WorshipLeftNumber);
       m_WorshipLookOtherRole.MouseLeftButtonUp = OnClickOtherRole;

        m_WorshipLeftBtn = GetTMButton(WorshipLeftBtn);
        m_WorshipLeftBtn.MouseLeftButtonUp = OnClickGoToActivity;

        m_WorshipLeftName = GetLabel(WorshipLeftName);
        m_Worshipzhanli = GetLabel(Worshipzhanli);

        m_WorshipLeftFightTeamName = GetLabel(WorshipLeftFightTeamName);
        m_WorshipBtnHuoBiLabel = GetLabel(WorshipBtnHuoBiLabel);

        m_WorshipRightItemName1 = GetLabel(WorshipRightItemName1);
        m_WorshipRightItemName2 = GetLabel(WorshipRightItemName2);

        m_TipTitleDes_Lbl = GetLabel(n_TipTitleDes_Lbl);
        m_TipTitlleName_Lbl = GetLabel(n_TipTitlleName_Lbl);

        m_WorshipRightToogle1 = GetToggle(WorshipRightToogle1);
        m_WorshipRightToogle2 = GetToggle(WorshipRightToogle2);
        // Both toggles share one handler, which reads their values instead of asking which toggle
        // fired.
        EventDelegate.Add(m_WorshipRightToogle1.onChange, onToggleMoney);
        EventDelegate.Add(m_WorshipRightToogle2.onChange, onToggleMoney);

        m_WorshipRightBtn = GetTMButton(WorshipRightBtn);
        m_WorshipRightBtn.MouseLeftButtonUp = OnClickMoBai;

        m_CastleWarUIQuestion = GetTMButton(CastleWarUIQuestion);
        m_CastleWarUIQuestion.MouseLeftButtonUp = OnClickQuestPanel;

        m_PanelTip = GetGameObject(PanelTip);
        // The tip panel starts hidden; the question button opens it and TipClose hides it again.
        m_PanelTip.gameObject.SetActive(false);

        m_WorshipRightItem1 = GetGameObject(WorshipRightItem1);
        vtItem1 = m_WorshipRightItem1.transform.localPosition;
        m_WorshipRightAdd = GetGameObject(WorshipRightAdd);
        vtAdd= m_WorshipRightAdd.transform.localPosition;
        m_WorshipRightItem2 = GetGameObject(WorshipRightItem2);
        vtItem2= m_WorshipRightItem2.transform.localPosition;

        // Looked up under the tip panel rather than the whole layout.
        m_PanlTipClose = GetTMButton(TipClose, m_PanelTip.gameObject);
        m_PanlTipClose.MouseLeftButtonUp = OnClickTipClose;

        m_WorshipZhanLi = GetGameObject(WorshipLeftHead);
        m_WorshipBtnHuoBi = GetSprite(WorshipBtnHuoBi);

        m_ChengHaorTexture = GetNetImage(ChengHaorTexture);

        m_Role3DModal = GetGameObject(Role3DModal).GetComponent<Modal3DShow>();

        m_WorshipValue = GetLabel(WorshipValue);

        // 这里强制有2个
        {
            // Holders are created here with a fixed count of two, named WorshipRightItem1 and
            // WorshipRightItem2.
            m_WorshipRightItem = new GameObject[2];
            for (int i=0;i<m_WorshipRightItem.Length;i++)
            {
                m_WorshipRightItem[i] = GetGameObject(string.Format("{0}{1}", WorshipRightItem, i+1));
            }
        }
        
        m_WorshipRightAddGrid = GetGrid(WorshipRightAddGrid);

        // 添加公共顶层隐藏回调
        PublicTopUILogic temp = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        // Only if the public top UI is open at this moment, its close callback is replaced, not
        // added to, by one that resets the static window type to NONE. getCurrentMoBaiLogic then
        // returns null. GoToOtherUI later assigns the same callback and overwrites this one.
        if (temp != null && temp.isOpen())
        {
            temp.OnTopCloseOver = () =>
            {
                _currentUIWinowsType = E_UIWindows_Type.NONE;
            };
        }

        // The tip panel's title and description texts depend on whether the player is on a
        // cross-server map.
        if (AldaRix.GameEngine.Logic.Global.isKuaFuMap(-1, true))
        {
            m_TipTitleDes_Lbl.text = Localization.Get("STR_SHENYUANLUOLANCHENGZHAN21");
            m_TipTitlleName_Lbl.text = Localization.Get("STR_SHENYUANLUOLANCHENGZHAN22");
        }
        else
        {
            m_TipTitleDes_Lbl.text = Localization.Get("STR_LUOLANCHENGZHAN183");
            m_TipTitlleName_Lbl.text = Localization.Get("STR_LUOLANCHENGZHANSHUOMING142");
        }

        // When Context.IsHaiwai is set, a ShowNetImage is added to the tip panel's "TipIcon"
        // child, if that child exists, and loads a fixed image path pixel-perfect.
        if (Context.IsHaiwai)
        {
            Transform tempTran = this.m_PanelTip.transform.FindChild("TipIcon");
            if (tempTran != null)
            {
                ShowNetImage tempNetImage = tempTran.gameObject.AddComponent<ShowNetImage>();
                if (tempNetImage != null)
                {
                    tempNetImage.URL = "NetImages/GameRes/ResourcesImages/bg.png";
                    tempNetImage.MakePixelPerfect = true;
                }
            }
        }
    }
    #region private Methodss
    /// <summary>
    /// 获得称号ID
    /// </summary>
    /// <returns></returns>
    int GetChengTitleId()
    {
        // Returns 0 when the type is NONE, when "MoBaiChengHao" is missing or empty, when the type
        // has no index in the dictionary, or when the index is out of range. For example, with the
        // list "501,502,503", MobaiZuiQiangZhanLi has index 1 and gets 502.
        int chengTitleId = 0;

        switch (_currentUIWinowsType)
        {
            case E_UIWindows_Type.NONE:
                return chengTitleId;
        }
        // 称号id
        // 这里先判断是什么类型膜拜

        int[] chengHaoIndex = null;
        
        // The parameter is one comma-separated string, and each entry becomes one int in
        // chengHaoIndex.
        string[] chengHao = ConfigSystemParam.GetStringArray("MoBaiChengHao", new char[] { ',' });
        if (chengHao !=null && chengHao.Length > 0)
        {
            chengHaoIndex = new int[chengHao.Length];
            for (int i=0;i< chengHao.Length;i++)
            {
                chengHaoIndex[i] = Global.SafeConvertToInt32(chengHao[i]);
            }
        }

        if(chengHaoIndex == null)
        {
            return chengTitleId;
        }

        int moBaiParamIndex = -1;
        if( dictAllMoBaiSystemParamsIndex.TryGetValue((int)_currentUIWinowsType,out moBaiParamIndex))
        {
            if (moBaiParamIndex < 0 || moBaiParamIndex >= chengHaoIndex.Length)
            {
                return chengTitleId;
            }

            chengTitleId = chengHaoIndex[moBaiParamIndex];
        }
        return chengTitleId;
    }


    /// <summary>
    /// 选中toggle改变时候调用
    /// </summary>
    void onToggleMoney()
    {
        // Toggle 1 is checked first and means BindMoney, toggle 2 means UserMoney. If neither
        // value is true, the current selection and labels stay as they are.
        if (m_WorshipRightToogle1.value)
        {
            switchMoney(AdmireMoneyType.BindMoney);
        }else if(m_WorshipRightToogle2.value)
        {
            switchMoney(AdmireMoneyType.UserMoney);
        }
    }

    /// <summary>
    /// Stores the selection that OnClickMoBai later charges, sets the currency sprite, then lays
    /// out the reward icons from the server entry for that currency.
    /// </summary>
    void switchMoney(AdmireMoneyType currentSelectMoneyType)
    {
        _currentSelectMoneyType = currentSelectMoneyType;

        switch (currentSelectMoneyType)
        {
            case AdmireMoneyType.BindMoney:
                m_WorshipBtnHuoBi.spriteName = "Gold";
                break;
            case AdmireMoneyType.UserMoney:
                m_WorshipBtnHuoBi.spriteName = "Zuanshi";
                break;
        }

        // The enum is cast to int because award entries store NeedMoneyType as a number.
        AdmireAdwardInfo admireInfo = GetAdmireAdwardInfo((int)currentSelectMoneyType);
        if (admireInfo != null)
        {
            // There are three layouts. With experience 0 and gold above 0, only item 2 shows,
            // centred on vtAdd; with the reverse, only item 1 shows, centred. Otherwise all three
            // show at their prefab positions, which also covers both being 0. For example,
            // AdwardExp 0 and AwardJinBi 1300 show only the gold icon, centred.
            if(admireInfo.AdwardExp == 0 && admireInfo.AwardJinBi!=0)
            {
                // 只显示金币
                this.m_WorshipRightItem1.SetActive(false);
                this.m_WorshipRightAdd.SetActive(false);
                this.m_WorshipRightItem2.SetActive(true);

                this.m_WorshipRightItem2.transform.localPosition = vtAdd;
            }else
            if (admireInfo.AdwardExp != 0 && admireInfo.AwardJinBi == 0)
            {
                // 只显示经验
                this.m_WorshipRightItem1.SetActive(true);
                this.m_WorshipRightAdd.SetActive(false);
                this.m_WorshipRightItem2.SetActive(false);

                this.m_WorshipRightItem1.transform.localPosition = vtAdd;
            }
            else
            {
                this.m_WorshipRightItem1.SetActive(true);
                this.m_WorshipRightAdd.SetActive(true);
                this.m_WorshipRightItem2.SetActive(true);

                this.m_WorshipRightItem1.transform.localPosition = vtItem1;
                this.m_WorshipRightAdd.transform.localPosition = vtAdd;
                this.m_WorshipRightItem2.transform.localPosition = vtItem2;
            }


            // Price and both reward amounts are written as plain numbers, whichever icons are
            // visible.
            this.m_WorshipBtnHuoBiLabel.text = admireInfo.NeedMoneyNum.ToString();
            this.m_WorshipRightItemName1.text = admireInfo.AdwardExp.ToString();
            this.m_WorshipRightItemName2.text = admireInfo.AwardJinBi.ToString();
        }
        else
        {
            // With no data or no entry for this currency, all three labels read 0 and icon
            // visibility is left as before.
            this.m_WorshipBtnHuoBiLabel.text = "0";
            this.m_WorshipRightItemName1.text = "0";
            this.m_WorshipRightItemName2.text = "0";
        }                   

    }


    void OnClickOtherRole(GameObject go)
    {
        // Only acts when role data exists. The zone ID is sent only for the two cross-server hero
        // types; all others pass -1.
        if (this.data !=null && this.data.RoleData != null)
        {
            Server.Data.AdmireHeroType admireHeroType = getCurrentMoBaiAdmireHeroType();
            int ZoneID = -1;
            if (admireHeroType == Server.Data.AdmireHeroType.KF_JingJiChangHero || 
                admireHeroType == Server.Data.AdmireHeroType.KF_LuoLanChengZhu)
            {
                ZoneID = this.data.RoleData.ZoneID;
            }

            GameInstance.Game.SpriteGetOtherAttrib(this.data.RoleData.RoleID, false, ZoneID);
        }
    }

    void OnClickGoToActivity(GameObject go)
    {
        // Requires membership in a BangHui before any navigation.
        if (!Global.IsHavingBangHui())
        {
            Super.HintMainText(Localization.Get("STR_QINGXIANJIARUYIGE6809"), MainHintLogic.HintType.Draw, MainHintLogic.HintIconType.Goods);
            return;
        }

        // On a cross-server map, the activity with team type 13010 is checked and the RubiksCube
        // castle war window opens; otherwise team type 13000 and CastleWarUI. If the activity data
        // is not found, navigation goes ahead without the open-time check.
        if (Global.isKuaFuMap(-1, true))
        {
            ActivityAllVO data = ActivityAllVO.GetDataByTeamType(13010);
            if (data != null)
            {
                string msg;
                bool isOpen = ActivityModuleManager.IsActivityOpen(data, out msg);
                if (!isOpen)
                {
                    Super.HintMainText(msg + Localization.Get("STR_KAIQIMOFANGLUOLAN375"), MainHintLogic.HintType.Draw, MainHintLogic.HintIconType.Goods);
                    return;
                }
            }

            GoToOtherUI(E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarUI);
        }
        else
        {
            ActivityAllVO data = ActivityAllVO.GetDataByTeamType(13000);
            if (data != null)
            {
                string msg;
                bool isOpen = ActivityModuleManager.IsActivityOpen(data, out msg);
                if (!isOpen)
                {
                    Super.HintMainText(msg + Localization.Get("STR_KAIQILUOLANCHENGZHAN417"), MainHintLogic.HintType.Draw, MainHintLogic.HintIconType.Goods);
                    return;
                }
            }

            GoToOtherUI(E_UIWindows_Type.E_UIWindow_CastleWarUI);
        }
    }

    /// <summary>
    /// Checks run in this order: data present, count below max, an award entry exists for the
    /// selected currency, enough funds. Only then is the request sent. The local count is not
    /// raised here; the 846 reply updates it.
    /// </summary>
    protected virtual void OnClickMoBai(GameObject go)
    {
        if (this.data == null)
        {
            return;
        }

        if(this.CurAdmireCount>=this.MaxAdmireCount)
        {
            Super.HintMainText(Localization.Get("STR_JINRIMOBAICISHU418"), MainHintLogic.HintType.Draw, MainHintLogic.HintIconType.Goods);
            return;
        }

        Server.Data.AdmireHeroType admireHeroType = getCurrentMoBaiAdmireHeroType();
        Server.Data.AdmireMoneyType admireMoneyType = this._currentSelectMoneyType;

        AdmireAdwardInfo selectAdmireInfo = this.GetAdmireAdwardInfo((int)admireMoneyType);
        if (selectAdmireInfo == null)
        {
            return;
        }

        // BindMoney is compared with roleData.Money1 and UserMoney with roleData.UserMoney;
        // missing role data counts as 0 funds. For example, NeedMoneyNum 456 against UserMoney 400
        // shows the guide window and hint and sends nothing. Any other money type skips the fund
        // check.
        if (admireMoneyType == Server.Data.AdmireMoneyType.BindMoney)
        {
            long totalMoney = 0;
            if (Global.Data != null && Global.Data.roleData != null)
                totalMoney = Global.Data.roleData.Money1;

            // selectAdmireInfo is non-null here, because a missing award entry for the selected
            // currency returns above.
            if (totalMoney < selectAdmireInfo.NeedMoneyNum)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), MainHintLogic.HintType.Draw, MainHintLogic.HintIconType.Goods);
                return;
            }
        }
        else if (admireMoneyType == Server.Data.AdmireMoneyType.UserMoney)
        {
            int totalUsreMoney = 0;

            if (Global.Data != null && Global.Data.roleData != null)
                totalUsreMoney = Global.Data.roleData.UserMoney;

            if (totalUsreMoney < selectAdmireInfo.NeedMoneyNum)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                Super.HintMainText(Localization.Get("STR_ZUANSHIBUZU2988"), MainHintLogic.HintType.Draw, MainHintLogic.HintIconType.Goods);
                return;
            }
        }
        GameInstance.Game.AddMoBaiInfo((int)admireHeroType, (int)admireMoneyType);
    }

    void OnClickQuestPanel(GameObject go)
    {
        // Shows the tip panel that GetComponent hid and filled with map-dependent texts.
        m_PanelTip.gameObject.SetActive(true);
    }

    void OnClickTipClose(GameObject go)
    {
        m_PanelTip.gameObject.SetActive(false);
    }

    #endregion
    #region 数据相关
    AdmireAdwardInfo GetAdmireAdwardInfo(int NeedMoneyType)
    {
        // Returns null when no data has arrived. Otherwise it returns the first award entry whose
        // NeedMoneyType equals the given value, or null if none matches.
        AdmireAdwardInfo info = null;
        if (this.data == null)
        {
            return info;
        }
        info = this.data.listAwardInfo.Find((obj) => { return obj.NeedMoneyType == NeedMoneyType; });
        return info;
    }
    #endregion
    public void InitAllData(AdmireInfo data)
    {
        // Data is stored even when null, so later clicks see no data and do nothing. With data,
        // the left side is filled from either the role or an NPC. The method then selects
        // BindMoney with a UI refresh and sets both counts from the data.
        this.data = data;


        if(data == null)
        {
            return;
        }


        RoleData4Selector role = data.RoleData;
        if (role != null)
        {
            this.m_WorshipLookOtherRole.gameObject.SetActive(true);
            this.m_ChengHaorTexture.gameObject.SetActive(true);

            // The title image follows the current window type through GetChengTitleId; a type
            // without a title index passes 0.
            this.m_ChengHaorTexture.URL = ChengHaoVO.GetChengHaoImgURL(this.GetChengTitleId());

            m_WorshipZhanLi.gameObject.SetActive(true);
            this.m_Worshipzhanli.text = role.CombatForce.ToString();

            // The name sits at y 206 when a role is shown and at y 250 in the NPC branch. A role's
            // name is written as "s", its ZoneID, a dot and RoleName, for example zone 12 gives
            // "s12." followed by the name.
            m_WorshipLeftName.transform.localPosition = new Vector3(0, 206,0);
            this.m_WorshipLeftName.text = string.Format("s{0}.{1}", role.ZoneID, role.RoleName);

            m_WorshipLeftFightTeamName.text =data.BHName;

       


            // 设置模型大小
            float modelScale = 2.5f;
            // Role models use a fixed scale of 2.5 and a fixed position, unlike the NPC branch,
            // which sizes by type or config.
            m_Role3DModal.transform.localScale = new Vector3(modelScale, modelScale, modelScale);
            m_Role3DModal.transform.localPosition = new Vector3(0, -260, 700);
            // 设置模型
            int index = 0;
            // The MoBaiModelIsUseOld flag picks the loader: LoadRoleRes with scale 1, or
            // LoadUISceneRoleRes with scale 1.5 and a fixed camera-facing position and rotation.
            if (this.MoBaiModelIsUseOld)
            {
                UIHelper.LoadRoleRes(m_Role3DModal, role.Occupation, role.RoleSex, role.RoleName, role.GoodsDataList, null, role.MyWingData, role.RoleID, role.MyShieldData
                           , role.RoleEquipDataDic, 1f, index, role.mohunData, role.HunQiSuit, null, role.surfaceList, role.ExteriorGoodsList);
            }
            else
            {
                UIHelper.LoadUISceneRoleRes(m_Role3DModal, role.RoleID, role.Occupation, role.RoleSex, role.RoleName, role.GoodsDataList, null, role.MyWingData, role.MyShieldData
                           , role.RoleEquipDataDic, 1.5f, index, role.mohunData, new Vector3(-2.3f, 5.1f, -17.6f), new Vector3(0, 180f, 0), role.HunQiSuit, role.PKPoint, role.surfaceList, null, GHAStageType.None, 0, role.ExteriorGoodsList);
            }
        }
        else
        {
            // Without a role, the look button, title image and combat force are hidden, and the
            // power text is reset to 0.
            this.m_WorshipLookOtherRole.gameObject.SetActive(false);
            this.m_ChengHaorTexture.gameObject.SetActive(false);



            m_WorshipZhanLi.gameObject.SetActive(false);
            this.m_Worshipzhanli.text = "0";

            string leftName = string.Empty;
            // The NPC ID follows the window type. The name is "Function•SName" when Function is
            // not empty, just SName otherwise, and empty when the NPC has no config entry.
            int NPCId = getCurrentMoBaiNPCExenstionID();

            NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(NPCId);

            if(npcInfo != null)
            {
                leftName = npcInfo.SName;

                if (!string.IsNullOrEmpty(npcInfo.Function))
                {
                    leftName = new StringBuilder(npcInfo.Function).Append("•").Append(npcInfo.SName).ToString();
                }
            }

            m_WorshipLeftName.transform.localPosition = new Vector3(0, 250, 0);
            m_WorshipLeftName.text = leftName;

            m_WorshipLeftFightTeamName.text = string.Empty;

            // The MobaingYuRe window uses a fixed scale of 0.7 and resizes the model's
            // BoxCollider. Other types take the scale from the NPC's 3D resource config.
            if (this.GetUIWindowType() == (int)E_UIWindows_Type.E_UIWindows_MobaingYuRe)
            {
                m_Role3DModal.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                m_Role3DModal.transform.localPosition = new Vector3(0, -436, 700);

                m_Role3DModal.GetComponent<BoxCollider>().size = new Vector3(273f, 986f, 1f);
                m_Role3DModal.GetComponent<BoxCollider>().center = new Vector3(0f, 587, 0f);

            }
            else
            {
                float npcScale = (float)NPCInfoVOLogic.GetNPC3DResScaleByID(NPCId);
                m_Role3DModal.transform.localScale = new Vector3(npcScale, npcScale, npcScale);
                m_Role3DModal.transform.localPosition = new Vector3(0, -330, 700);
            }
            
            // Loads the NPC model into the same Modal3DShow that the role branch uses.
            UIHelper.LoadNpcRes(m_Role3DModal, NPCId, 0.8f, true,
                   GSpriteTypes.NPC);
        }



        // 默认选择第一个
        this.setDefaultSelectToggle(true,true);

        // 设置膜拜次数
        this.SetMoBaiCiShu(data.CurAdmireCount,data.MaxAdmireCount);

    }

    /// <summary>
    /// 显示膜拜界面
    /// </summary>
    /// <param name="statueRoleID"></param>
    public static void ShowMoBaiLogic(int statueRoleID, int npcExenstionID)
    {
        
        // Four fixed extension IDs map to window types; for example 292 opens MobaiZuiQiangZhanLi.
        // Any other ID opens MobaingYuRe only if it equals the configured YuRe NPC ID; otherwise
        // nothing opens.
        E_UIWindows_Type moBaiType = E_UIWindows_Type.NONE;
        switch (npcExenstionID)
        {
            case MO_BAI_NPC_EXENSTION_ID_LUO_LAN_CHENG_ZHU:
                moBaiType = E_UIWindows_Type.E_UIWindows_MobaiLuoLanChengZhu;
                break;
            case MO_BAI_NPC_EXENSTION_ID_ZUI_QIANG_ZHAN_LI:
                moBaiType = E_UIWindows_Type.E_UIWindows_MobaiZuiQiangZhanLi;
                break;
            case MO_BAI_NPC_EXENSTION_ID_KUAFU_JING_JI_CHANG:
                moBaiType = E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangMoBai;
                break;
            case MO_BAI_NPC_EXENSTION_ID_KUAFU_LUO_LAN_CHENG_ZHU:
                moBaiType = E_UIWindows_Type.E_UIWindow_KuaFuLuoLanChengZhuMoBai;
                break;
        }

        if(moBaiType == E_UIWindows_Type.NONE)
        {
            // 如果OVO中配置的NPC ID 和 神殿的膜拜id一样
            if (npcExenstionID == ConfigSystemParam.GetMoBaiYuReNPCID())
            {
                moBaiType = E_UIWindows_Type.E_UIWindows_MobaingYuRe;
            }
            else
            {
                return;
            }
        }

        // If a window of this type is already open, the call does nothing, so a second NPC click
        // does not reopen it.
        SelroRel instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(moBaiType);
        if (instance != null && instance.isOpen())
        {
            return;
        }
        TMUITool.UI(moBaiType, true, true, true, true);
    }

    /// <summary>
    /// 转换界面类型
    /// </summary>
    /// <returns></returns>
    static AdmireHeroType getCurrentMoBaiAdmireHeroType()
    {
        // Starts as AdmireHeroType -1, which is returned when the type is NONE or not listed.
        // OnUILoadFinish sends that value unchanged in the data request.
        AdmireHeroType admType = (Server.Data.AdmireHeroType)(-1);
        switch (_currentUIWinowsType)
        {
            case E_UIWindows_Type.E_UIWindows_MobaiLuoLanChengZhu:
                admType = Server.Data.AdmireHeroType.Hero;
                break;
            case E_UIWindows_Type.E_UIWindows_MobaiZuiQiangZhanLi:
                admType = Server.Data.AdmireHeroType.HighFightPointRole;
                break;
            case E_UIWindows_Type.E_UIWindow_KuaFuLuoLanChengZhuMoBai:
                admType = Server.Data.AdmireHeroType.KF_LuoLanChengZhu;
                break;
            case E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangMoBai:
                admType = Server.Data.AdmireHeroType.KF_JingJiChangHero;
                break;
            case E_UIWindows_Type.E_UIWindows_MobaingYuRe:
                admType = Server.Data.AdmireHeroType.MOBAI_Yure;
                break;
        }
        return admType;
    }

    static int getCurrentMoBaiNPCExenstionID()
    {
        // Returns 0 for NONE or an unlisted type, which InitAllData then uses as the NPC ID.
        int expanstionID = 0;

        switch (_currentUIWinowsType)
        {
            case E_UIWindows_Type.E_UIWindows_MobaiLuoLanChengZhu:
                expanstionID = MO_BAI_NPC_EXENSTION_ID_LUO_LAN_CHENG_ZHU;
                break;
            case E_UIWindows_Type.E_UIWindows_MobaiZuiQiangZhanLi:
                expanstionID = MO_BAI_NPC_EXENSTION_ID_ZUI_QIANG_ZHAN_LI;
                break;

            case E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangMoBai:
                expanstionID = MO_BAI_NPC_EXENSTION_ID_KUAFU_JING_JI_CHANG;
                break;

            case E_UIWindows_Type.E_UIWindow_KuaFuLuoLanChengZhuMoBai:
                expanstionID = MO_BAI_NPC_EXENSTION_ID_KUAFU_LUO_LAN_CHENG_ZHU;
                break;
            case E_UIWindows_Type.E_UIWindows_MobaingYuRe:
                expanstionID = ConfigSystemParam.GetMoBaiYuReNPCID();
                break;
        }

        return expanstionID;

    }

    /// <summary>
    /// 获得膜拜界面的UIBase实例
    /// 每次进入都会重新获得UI实例
    /// </summary>
    public static SelroRel getCurrentMoBaiLogic()
    {
        // Looks up the live instance from the static type each time, and returns null once that
        // type has been reset to NONE.
        E_UIWindows_Type moBaiType = _currentUIWinowsType;
        if (moBaiType == E_UIWindows_Type.NONE) return null;

        return GameUIFrameLogic.GetInstance().GetUIInstanceByType(moBaiType);
    }

    public static void GoToOtherUI(E_UIWindows_Type otherWinType)
    {
        // Opens the target window. If it did open and the public top UI is open, that UI's close
        // callback is replaced by one that reopens this window type. The type is read when the
        // callback runs, so a type reset to NONE by then means nothing reopens.
        TMUITool.UI(otherWinType, true, true, true, true);
        SelroRel instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(otherWinType);
        if (instance != null && instance.isOpen())
        {
            // 添加公共顶层隐藏回调
            PublicTopUILogic temp = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (temp != null && temp.isOpen())
            {
                temp.OnTopCloseOver = () =>
                {
                    E_UIWindows_Type moBaiType = _currentUIWinowsType;

                    if(moBaiType != E_UIWindows_Type.NONE)
                    {
                        TMUITool.UI(moBaiType, true, true, true, true);
                    }
                };
            }
        }
    }

    /// <summary>
    /// 提示返回码错误
    /// </summary>
    /// <param name="code">返回码</param>
    public static void ShowErrMessage(AdmireErrorCode code)
    {
        // The code is compared as an int. -3 shows the same hint as OnClickMoBai's max-count
        // check, and 1 shows the success hint; every other code shows nothing.
        switch ((int)code)
        {
            case -3:
                Super.HintMainText(Localization.Get("STR_JINRIMOBAICISHU418"), MainHintLogic.HintType.Draw, MainHintLogic.HintIconType.Goods);
                break;
            case 1:
                {

                    Super.HintMainText(Localization.Get("STR_MOBAICHENGGONG419"), MainHintLogic.HintType.Draw, MainHintLogic.HintIconType.Goods);
                }
                break;
        }
    }
}
