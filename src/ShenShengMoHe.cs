/*
 * Drives a box-opening window for the item whose ID arrives through SetParam. After Open loads the
 * prefab, InitializeComponent binds the widgets and click handlers and adds a blurred backdrop.
 * OnUILoadFinish then loads the ShenShengMoHeVO config, fills the three cost slots, lists the
 * rewards of type 1, counts the boxes in the bag and spawns the model. Each toggle calls
 * GetGiftByType, which also sets costMoney, m_OpenType and moneyType, so the last type shown is
 * the one the open buttons send. The server reply reaches OpenMoHeSuccess, which updates the count
 * and plays the opening animation.
 */
using System.Collections.Generic;
using System;
using System.Text;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.Common;
using Server.Data;
using UnityEngine;
using AldaRix.GameFramework.Logic;

public class ShenShengMoHe : AldaRix.UIEngine.SelroRel
{

    /// <summary>
    /// These are the child names that InitializeComponent looks up in the loaded prefab; they must
    /// match the prefab hierarchy.
    /// </summary>
    protected const string n_Close = "Close";
    protected const string n_ButtonOnce = "ButtonOnce";
    protected const string n_ButtonTen = "ButtonTen";

    protected const string n_Num = "Num";
    protected const string n_GouXuanLeft = "GouXuanLeft";
    protected const string n_GouXuanCenter = "GouXuanCenter";
    protected const string n_GouXuanRight = "GouXuanRight";
    protected const string n_LeftMode = "LeftMode";
    protected const string n_RightScrollView = "RightScrollView";
    protected const string n_Grid = "Grid";

    protected const string n_cost2 = "cost2";
    protected const string n_cost3 = "cost3";
    protected const string n_cost1 = "cost1";

    protected const string n_CloseClick = "OnClickClose";
    protected const string n_name = "name";

    protected const string n_Effect = "SSMH_Effect_01";
    protected const string n_LeftCost = "LeftCost";
    protected const string n_CenterCost = "CenterCost";
    protected const string n_RightCost = "RightCost";

    protected const string n_Des = "Des";

    protected TMButton m_Close;
    protected TMButton m_ButtonOnce;
    protected TMButton m_ButtonTen;

    protected UILabel m_Num;
    protected UIToggle m_GouXuanLeft;
    protected UIToggle m_GouXuanCenter;
    protected UIToggle m_GouXuanRight;
    protected GameObject m_LeftMode;
    protected UIScrollView m_RightScrollView;
    protected UIGrid m_Grid;

    protected UISprite m_cost2;
    protected UISprite m_cost3;
    protected UISprite m_cost1;

    protected GameObject OnClickClose;
    protected UILabel m_name;

    protected UILabel m_LeftCost;
    protected UILabel m_CenterCost;
    protected UILabel m_RightCost;

    protected UILabel m_Des;


    /// <summary>
    /// Item ID of the box, set by SetParam; LoadPackMoHeNum counts bag stacks of this ID, and it is
    /// sent as goodsid.
    /// </summary>
    int goodId = 0;
    /// <summary>
    /// Boxes left. It starts as the bag count and is then replaced by the server's figure after
    /// each open; when it is zero, playEffect closes the window.
    /// </summary>
    private int MoHeNum;
    /// <summary>
    /// The selected config entry's ID, sent to the server as openid.
    /// </summary>
    private int m_OpenType = 0;
    /// <summary>
    /// Per-box cost of the selected type; a value of 0 skips both the balance check and the
    /// confirmation dialog.
    /// </summary>
    private int costMoney;
    private MoneyTypes moneyType;
    GoodsIcon icon;

    /// <summary>
    /// The backdrop texture, taken from the OnClickClose object on first use by AddBak.
    /// </summary>
    public UITexture mBak;

    public List<Server.Data.GoodsData> GoodList = new List<GoodsData>();
    public List<int> MoHeId = new List<int>();
    /// <summary>
    /// Config entries keyed by type ID (1, 2, 3 match the left, center and right slots). It is
    /// replaced wholesale by LoadSingleMoHeGiftData.
    /// </summary>
    private DictionaryView<int, ShenShengMoHeVO> MoHeGiftData = new DictionaryView<int, ShenShengMoHeVO>();
    private List<GoodsIcon> IconList = new List<GoodsIcon>();

    AwardGoodsTipsUILogic Logic;
    private MsgBoxUILogic MsgLogic;
    private BaodianUILogic BaoDianWin;

    /// <summary>
    /// The spawned model root; playEffect searches its children for the animator and the effect
    /// objects.
    /// </summary>
    GameObject tempObj;
    bool ResetPos = false;
    /// <summary>
    /// Effect objects are looked up lazily under tempObj and cached here.
    /// </summary>
    GameObject m_Effect;
    GameObject m_Effect_01;
    GameObject SSMH;
    GameObject m_Effect_02;

    private void OnCloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Builds a one-box request and sends it after a one-second delay, with each check below able
    /// to stop or defer the send.
    /// </summary>
    private void OnButtonOnceClick(GameObject go)
    {
        MoHeInfo _MeHeInfo = new MoHeInfo();
        _MeHeInfo.openid = m_OpenType;
        _MeHeInfo.goodsid = goodId;
        _MeHeInfo.goodsnum = 1;

        // A free type sends the request at once, with no balance check and no dialog.
        if (costMoney == 0)
        {
            UIHelper.DelayInvoke(1f, (sender, e) =>
            {
                //发送协议,播动画
                GameInstance.Game.CMD_SPR_MOHE_OPEN(_MeHeInfo);
            });
    
            return;
        }
        // Only YuanBao costs are compared with the role's UserMoney; if the balance is short, the
        // guide window opens instead of sending.
        if (moneyType == MoneyTypes.YuanBao && costMoney > Global.Data.roleData.UserMoney)
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            BaoDianWin = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaodianGuide)as BaodianUILogic;
            return;
        }
        // Unless this role's PlayerPrefs flag equals 1, a confirmation box showing the currency
        // and cost comes first; confirming sends the request after the delay, and cancelling does
        // nothing.
        if (PlayerPrefs.GetInt(Global.Data.RoleID.ToString() + "HeartOfElementsZJZH") != 1)
        {
            MsgLogic = TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUKAIQISHENSHENG452"), msg =>
            {
                UIHelper.DelayInvoke(1f, (sender, e) =>
                {
                    //发送协议,播动画
                    GameInstance.Game.CMD_SPR_MOHE_OPEN(_MeHeInfo);
                });
            },
            msg =>
            {
                //取消
            },
            MsgBoxUILogic.MsgBoxBtnType.HeartOfElementsZJZH, (int)moneyType, costMoney, "", "");

        }
        else
        {
            UIHelper.DelayInvoke(1f, (sender, e) =>
            {
                //发送协议,播动画
                GameInstance.Game.CMD_SPR_MOHE_OPEN(_MeHeInfo);
            });
        }

    }
    /// <summary>
    /// Opens up to ten boxes at once: with 7 boxes openNum is 7, with 25 it is 10, and with none it
    /// is 0.
    /// </summary>
    private void OnButtonTenClick(GameObject go)
    {
        int openNum = 0;
        if (MoHeNum > 10)
        {
            openNum = 10;
        }
        else
        {
            openNum = MoHeNum;
        }
        MoHeInfo _MeHeInfo = new MoHeInfo();
        _MeHeInfo.openid = m_OpenType;
        _MeHeInfo.goodsid = goodId;
        _MeHeInfo.goodsnum = openNum;
        
        if (costMoney == 0)
        {
            UIHelper.DelayInvoke(1f, (sender, e) =>
            {
                // 发送协议，播放动画
                GameInstance.Game.CMD_SPR_MOHE_OPEN(_MeHeInfo);
            });
            return;
        }
        // The balance check uses the total cost, for example 50 per box times 10 boxes gives 500.
        if (moneyType == MoneyTypes.YuanBao && costMoney * openNum > Global.Data.roleData.UserMoney)
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            return;
        }
        // Same confirmation gate as a single open, but the dialog shows the total cost.
        if (PlayerPrefs.GetInt(Global.Data.RoleID.ToString() + "HeartOfElementsZJZH") != 1)
        {
            MsgLogic = TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUKAIQISHENSHENG452"), msg =>
            {
                UIHelper.DelayInvoke(1f, (sender, e) =>
                {
                    //发送协议,播动画
                    GameInstance.Game.CMD_SPR_MOHE_OPEN(_MeHeInfo);
                });
            },
            msg =>
           {
               //取消
           }, MsgBoxUILogic.MsgBoxBtnType.HeartOfElementsZJZH, (int)moneyType, costMoney * openNum, "", "");
        }
        else
        {
            UIHelper.DelayInvoke(1f, (sender, e) =>
            {
                //发送协议,播动画
                GameInstance.Game.CMD_SPR_MOHE_OPEN(_MeHeInfo);
            });
        }

    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShenShengMoHe;
    }

    public override E_UIWindow_Level UIWindowLevel() { return E_UIWindow_Level.E_UIWindow_Level_NormalTop; }

    /// <summary>
    /// Fills the backdrop texture only when it is empty, so repeated calls keep the first blur. The
    /// flag chooses between the UI blur and the scene blur.
    /// </summary>
    public void AddBak(bool uiBackground = true)
    {
        if (mBak == null)
        {
            mBak = OnClickClose.GetComponent<UITexture>();
        }
        if (mBak.mainTexture == null)
        {
            if (uiBackground)
            {
                mBak.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            }
            else
            {
                mBak.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
            }
        }
    }
    public void CloseBak(bool isRunAction = true)
    {
        // The texture is released through the manager and then cleared, so a second call does
        // nothing.
        if (mBak && mBak.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(mBak.mainTexture as RenderTexture);
            mBak.mainTexture = null;
        }
    }

    public override void Open()
    {
        m_bIsFullScreenUI = false;
        // Reopening closes the current instance first, which releases its backdrop and stops its
        // coroutines before the new load.
        if (isOpen())
        {
            Close();
        }
        base.Open();

        //加载自己的Prefab
        LoadUIByPath(UIConst.UI_ShenShengMoHe);

        //打开面板
        OpenForm();
    }

    /// <summary>
    /// Only a GoodVO parameter sets the box ID; any other value leaves goodId unchanged.
    /// </summary>
    public override void SetParam(object param)
    {
        GoodVO goodData = param as GoodVO;

        if (goodData != null)
        {
            this.goodId = goodData.ID;
        }

    }

    public override void Close()
    {
        // Undoes the setup from InitializeComponent: it stops panel coroutines, clears
        // PlayZone.dealy that init set to true, and releases the blurred backdrop.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        PlayZone.dealy = false;
       
        CloseBak();

       
        base.Close();
    }

    /// <summary>
    /// Binds every named widget, attaches the button and toggle handlers, then adds the backdrop
    /// and sets PlayZone.dealy, which Close resets.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_Close = GetTMButton(n_Close);
        m_ButtonOnce = GetTMButton(n_ButtonOnce);
        m_ButtonTen = GetTMButton(n_ButtonTen);

        m_Num = GetLabel(n_Num);
        m_GouXuanLeft = GetToggle(n_GouXuanLeft);
        m_GouXuanCenter = GetToggle(n_GouXuanCenter);
        m_GouXuanRight = GetToggle(n_GouXuanRight);
        m_LeftMode = GetGameObject(n_LeftMode);
        m_RightScrollView = GetUIScrollView(n_RightScrollView);
        m_Grid = GetGrid(n_Grid);

        m_cost2 = GetSprite(n_cost2);
        m_cost3 = GetSprite(n_cost3);
        m_cost1 = GetSprite(n_cost1);

        OnClickClose = GetGameObject(n_CloseClick);
        m_name = GetLabel(n_name);

        m_LeftCost = GetLabel(n_LeftCost);
        m_CenterCost = GetLabel(n_CenterCost);
        m_RightCost = GetLabel(n_RightCost);

        m_Des = GetLabel(n_Des);


        

        m_Close.MouseLeftButtonUp = OnCloseClick;
        m_ButtonOnce.MouseLeftButtonUp = OnButtonOnceClick;
        m_ButtonTen.MouseLeftButtonUp = OnButtonTenClick;
        UIEventListener.Get(m_GouXuanLeft.gameObject).onClick = TogleLeftClick;
        UIEventListener.Get(m_GouXuanCenter.gameObject).onClick = TogleCenterClick;
        UIEventListener.Get(m_GouXuanRight.gameObject).onClick = TogleRightClick;

        AddBak();
        PlayZone.dealy = true;
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The config must be loaded before SetCostMoneyIcon and GetGiftByType, because both read
        // MoHeGiftData.
        LoadSingleMoHeGiftData();
        // SetCostMoneyIcon also overwrites moneyType, so the GetGiftByType(1) call after it leaves
        // the left type's cost and currency as the current ones.
        SetCostMoneyIcon();
       
        if (MoHeGiftData != null)
        {
            DictionaryView<int, GoodsData> dictGift = GetGiftByType(1);
            Refresh(dictGift);
        }
        m_name.text = Localization.Get("STR_SHENGYUMOHE453") + LoadPackMoHeNum().ToString();

        // The label and the counter both come from the bag count, so they start equal.
        MoHeNum = LoadPackMoHeNum();

        LoadModel();
    }

    /// <summary>
    /// Walks every config entry and sets the sprite and cost label of the slot matching its ID (1
    /// left, 2 center, 3 right). A zero OpenCost leaves the label text as it was.
    /// </summary>
    private void SetCostMoneyIcon()
    {
        if (MoHeGiftData != null)
        {
            using (DictionaryView<int, ShenShengMoHeVO>.Enumerator enumerator = MoHeGiftData.GetEnumerator())
            {

                while (enumerator.MoveNext())
                {
                    int openType = enumerator.Current.Value.OpenType;
                    int gitType = enumerator.Current.Value.ID;

                    moneyType = GetMoneyType(openType);
                    string spriteName = string.Empty;
                    if (moneyType == MoneyTypes.BindYuanBao)
                    {
                        spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.BYuanBao);
                    }
                    if (moneyType == MoneyTypes.YuanBao)
                    {
                        spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.YuanBao);
                    }
                    if (moneyType == MoneyTypes.YinLiang)
                    {
                        spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.JinBi);
                    }
                    // For a free entry, the left cost label gets the localized free text,
                    // whichever slot the entry belongs to.
                    if (moneyType == MoneyTypes.None)
                    {
                        spriteName = string.Empty;
                        m_LeftCost.text = Localization.Get("STR_MIANFEIKAIQI5");
                    }

                    if (gitType == 1)
                    {
                        m_cost1.spriteName = spriteName;
                        if (enumerator.Current.Value.OpenCost != 0)
                        {
                            m_LeftCost.text = enumerator.Current.Value.OpenCost.ToString();
                        }
                    }
                    if (gitType == 2)
                    {
                        m_cost2.spriteName = spriteName;
                        if (enumerator.Current.Value.OpenCost != 0)
                        {
                            m_CenterCost.text = enumerator.Current.Value.OpenCost.ToString();
                        }
                    }
                    if (gitType == 3)
                    {
                        m_cost3.spriteName = spriteName;
                        if (enumerator.Current.Value.OpenCost != 0)
                        {
                            m_RightCost.text = enumerator.Current.Value.OpenCost.ToString();
                        }
                    }
                }

            }
        }
    }



    /// <summary>
    /// Maps the config OpenType to a currency: 4 is BindYuanBao, 3 is YuanBao, 2 is YinLiang, and 1
    /// or any other value is None.
    /// </summary>
    private MoneyTypes GetMoneyType(int openType)
    {
        //绑定元宝
        if (openType == 4)
        {
            return MoneyTypes.BindYuanBao;
        }
        //元宝
        if (openType == 3)
        {
            return MoneyTypes.YuanBao;
        }
        //银币
        if (openType == 2)
        {
            return MoneyTypes.YinLiang;
        }
        //免费
        if (openType == 1)
        {
            return MoneyTypes.None;
        }

        return MoneyTypes.None;
    }

    /// <summary>
    /// Each toggle redraws the grid only when its type has rewards; selecting it also makes it the
    /// type the open buttons use.
    /// </summary>
    private void TogleLeftClick(GameObject go)
    {
        DictionaryView<int, GoodsData> dictGift = GetGiftByType(1);

        if (dictGift != null)
        {
            Refresh(dictGift);
        }
    }
    private void TogleCenterClick(GameObject go)
    {
        DictionaryView<int, GoodsData> dictGift = GetGiftByType(2);
        if (dictGift != null)
        {
            Refresh(dictGift);
        }
    }
    private void TogleRightClick(GameObject go)
    {
        DictionaryView<int, GoodsData> dictGift = GetGiftByType(3);
        if (dictGift != null)
        {
            Refresh(dictGift);
        }

    }

    //根据类型获取物品
    DictionaryView<int, GoodsData> GetGiftByType(int id)
    {
        // Stays null when the type ID is missing or yields no goods, and Refresh ignores a null
        // result.
        DictionaryView<int, GoodsData> dictGift = null;
        if (MoHeGiftData != null && MoHeGiftData.ContainsKey(id))
        {
            ShenShengMoHeVO vo = MoHeGiftData[id];

            if (vo != null)
            {
                // These side effects make the type being viewed the one that gets opened and
                // charged.
                costMoney = vo.OpenCost;
                m_OpenType = vo.ID;
                moneyType = GetMoneyType(vo.OpenType);
            }

            // RewardType 1 lists every Goods1 item plus those Goods2 items whose ToOccupation
            // equals the role's occupation.
            if (vo != null && vo.RewardType == 1)
            {
                m_Des.text = Localization.Get("STR_KAIQIHOUHUODEYI454");
                //蓝色物品
                if (!string.IsNullOrEmpty(vo.Goods1))
                {

                    dictGift = GoodsManager.ParseArray(vo.Goods1);

                }
                //职业物品
                if (!string.IsNullOrEmpty(vo.Goods2))
                {
                    DictionaryView<int, GoodsData> occupationGifts = GoodsManager.ParseArray(vo.Goods2);

                    if (occupationGifts != null)
                    {

                        using (DictionaryView<int, GoodsData>.Enumerator enumerator = occupationGifts.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                GoodVO goods = ConfigVO<GoodVO>.Instance.GetData(enumerator.Current.Key);

                                if (goods != null && (int)goods.ToOccupation == Global.Data.roleData.Occupation)
                                {
                                    // Starts an empty dictionary when Goods1 produced none.
                                    if (dictGift == null)
                                    {
                                        dictGift = new DictionaryView<int, GoodsData>();
                                    }
                                    dictGift.Add(enumerator.Current.Key, enumerator.Current.Value);
                                }
                            }

                        }
                    }
                }
            }
            // RewardType 2 keeps the text after the first comma of each "|" entry; for example
            // "5,1001,2|6,1002,1" becomes "1001,2|1002,1|" before parsing. An entry without a
            // comma is kept whole, because IndexOf returns -1.
            if (vo != null && vo.RewardType == 2)
            {
                m_Des.text = Localization.Get("STR_KAIQIHOUSUIJIHUO455");
                //物品类型3  ==>随机出物品    id,数量
                string[] strArray = vo.Goods3.Split('|');
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < strArray.Length; i++)
                {
                    int index = strArray[i].IndexOf(',');

                    sb.Append(strArray[i].Substring(index + 1));
                    sb.Append("|");
                }
                dictGift = GoodsManager.ParseArray(sb.ToString());
            }

        }

        return dictGift;
    }



    /// <summary>
    /// A null dictionary leaves the current grid untouched. Otherwise the old icons are released
    /// and one icon is created per entry at 0.72 scale.
    /// </summary>
    public void Refresh(DictionaryView<int, GoodsData> dic)
    {
        if (dic == null)
        {
            return;
        }

        ReleaseGoodIcons();

        m_Grid.Clear();
        using (DictionaryView<int, GoodsData>.Enumerator enumerator = dic.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                GoodsIcon icon = GetGoodsIcon(enumerator.Current.Value);
                icon.SetPartent(m_Grid.transform);
                icon.goodsData = enumerator.Current.Value;
                icon.transform.localScale = new Vector3(0.72f, 0.72f, 0.72f);
                icon.transform.localPosition = new Vector3(0f, -10f, 0f);
                // The icon is declared inside the loop, so each closure shows the tip for its own
                // item.
                icon.OnMouseButtonUp = delegate(GameObject e)
                {
                    //查看物品提示
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
                };
            }
        }

        // Repositioning after all icons are added lays out the grid, and the scroll view then
        // returns to its start.
        m_Grid.Reposition();
        m_RightScrollView.ResetPosition();

    }

    /// <summary>
    /// Sums GCount over every bag stack of goodId; stacks of 3 and 5 give 8, and a null list gives
    /// 0.
    /// </summary>
    public int LoadPackMoHeNum()
    {
        List<Server.Data.GoodsData> bagStacks = GoodsManager.GetGoodsDataListByID(goodId);
        int countnum = 0;
        if (bagStacks != null)
        {
            for (int i = 0; i < bagStacks.Count; i++)
            {
                countnum = countnum + bagStacks[i].GCount;
            }

            return countnum;
        }
        return 0;
    }

    //加载神圣魔盒数据
    private void LoadSingleMoHeGiftData()
    {
        // The field starts non-null, so this check passes on first load and the whole config
        // replaces it.
        if (MoHeGiftData != null)
        {
            MoHeGiftData = ConfigVO<ShenShengMoHeVO>.Instance.GetData();
        }
    }


    /// <summary>
    /// Called with the server's reply. A non-null reply plays the opening state and takes the
    /// remaining count from rest.num. After 2.5 seconds the idle state is restored either way.
    /// </summary>
    public void OpenMoHeSuccess(OpenMoHeResult rest)
    {
        if (rest != null)
        {
            playEffect(true);

            MoHeNum = rest.num;
            m_name.text = Localization.Get("STR_SHENGYUMOHE453") + MoHeNum.ToString();
           
        }

        UIHelper.DelayInvoke(2.5f, (sender, e) =>
        {
            playEffect(false);
        });
    }

    private void playEffect(bool play)
    {
        // Once no boxes remain, the window closes instead of animating.
        if (MoHeNum == 0)
        {
            Close();
        }
        else
        {
            // Both the model holder and the spawned model are needed; before LoadModel runs
            // nothing is animated.
            if (m_LeftMode != null && tempObj != null)
            {
                if (SSMH == null)
                {
                    SSMH = tempObj.transform.FindChild("SSMH").gameObject;
                }
                if (SSMH != null)
                {
                    // Opening sets Die and clears Stand; idle does the reverse. The base effect
                    // shows only at idle and the two burst effects show only while opening.
                    Animator animor = SSMH.GetComponent<Animator>();
                    animor.SetBool("Stand", !play);
                    animor.SetBool("Die", play);
                }

                if (m_Effect == null)
                {
                    m_Effect = tempObj.transform.FindChild("SSMH_Effect_Ct_01").gameObject;
                }
                if (m_Effect_01 == null)
                {
                    m_Effect_01 = tempObj.transform.FindChild("SSMH_Effect_02").gameObject;
                }

                if (m_Effect_02 == null)
                {
                    m_Effect_02 = tempObj.transform.FindChild("SSmh_Effect_ball_02").gameObject;
                }
                if (m_Effect != null)
                {
                    m_Effect.gameObject.SetActive(!play);
                }
                if (m_Effect_01 != null)
                {
                    m_Effect_01.gameObject.SetActive(play);
                }

                if (m_Effect_02 != null)
                {
                    m_Effect_02.gameObject.SetActive(play);
                }
            }
        }
    }

    private void LoadModel()
    {
        // Spawns the model under m_LeftMode and keeps it in tempObj, which playEffect relies on.
        tempObj = UISceneManager.Instance.UIModelShow("UITeXiao/Prefabs_new/SSMH/SSMH", m_LeftMode, new Vector3(11f, -90f, 130f), new Vector3(270f, 270f, 270f));
        tempObj.transform.localEulerAngles = new Vector3(0, 00, 00);
        tempObj.gameObject.SetActive(true);
        // The animator object is cached here and set to idle: Stand on, Die off.
        SSMH = tempObj.transform.FindChild("SSMH").gameObject;
        if (SSMH != null)
        {
            Animator animor = SSMH.GetComponent<Animator>();
            animor.SetBool("Stand", true);
            animor.SetBool("Die", false);
        }
    }
}
