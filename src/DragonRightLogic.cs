/*
 * Drives the right-hand results panel of a treasure-draw window, with the retry and cancel buttons
 * that follow a draw. Open loads the UI, finds the NewDragonUILogic window and parses cost and
 * point values from system parameters. InitializeComponent then wires the child objects and the
 * two buttons. RefreshUI fills the labels, builds one hidden icon per award, and starts
 * PlayIconAnim, which reveals the icons one by one and sets dragonLogic.CanChou once every icon is
 * shown. Both buttons return early until CanChou is set and the panel's Animation is disabled.
 * After a click they play that Animation and call ResetAnim two seconds later through coroutines
 * started on aTmUIPanel, so curIndex, baoType, curIcon and iconList are shared between these
 * paths.
 */
using System.Collections;
using System.Collections.Generic;
using Server.Data;
using Server.Tools;
using RalroTia;
using UnityEngine;

/// <summary>
/// Registered as the E_UIWindow_NewDragonUIRight window at NormalTop level; the string constants
/// below are names of child objects looked up once in GetComponent.
/// </summary>
public class DragonRightLogic : AldaRix.UIEngine.SelroRel
{
    private const string OneItem = "OneItem";
    private const string TipLeft = "TipLeft";
    private const string TipRight = "TipRight";
    private const string MoneySprite = "MoneySprite";
    private const string GetJiFen = "GetJiFen";
    private const string PanelOne = "PanelOne";
    private const string GOODS = "GOODS";
    private const string Tips = "Tips";
    private const string quanbu = "quanbu";
    private const string CancelBtn = "CancelBtn";
    private const string RetryBtn = "RetryBtn";
    private const string bg = "bg";

    private const string RenWuJiangLiKaiQi_effect = "RenWuJiangLiKaiQi_effect";

    /// <summary>
    /// Sprite names written to child 1 of the retry button: BANGZUAN when baoType is 0, JULONGB
    /// when baoType is 1 or 2.
    /// </summary>
    private const string BANGZUAN = "Bangzuan";
    private const string JULONGB = "JuLongYB";
    private const string JINGLINGB = "LingJingBi";

    private GameObject m_RenWuJiangLiKaiQi_effect;

    /// <summary>
    /// Ten award slots, taken from the first ten children of GOODS and laid out as two rows of
    /// five; revealed icons are parented here whenever there is more than one award.
    /// </summary>
    private Transform[] goodsItems = new Transform[10];

    private GameObject m_Tips;

    private Animation cangKuAnim;

    /// <summary>
    /// Child 1 of each slot; it is switched on under a revealed icon when the award is shown with
    /// its effect, and off again in ResetAnim.
    /// </summary>
    private GameObject[] itemEffect = new GameObject[10];
    private GameObject m_OneItem;

    private GameObject m_GOODS;

    private UILabel m_TipLeft;
    private UILabel m_TipRight;
    private UISprite m_MoneySprite;

    private GameObject m_GetJiFen;

    private GameObject m_PanelOne;

    private UIGrid m_quanbu;

    private TMButton m_CancelBtn;
    private TMButton m_RetryBtn;

    private UISprite m_bg;

    /// <summary>
    /// Set by RefreshUI. A value of 1 selects cost entries 0 and 2 and jifenArray[0]; a value of 2
    /// selects cost entries 1 and 3 and jifenArray[1]; any other value leaves the retry cost at 0.
    /// </summary>
    private int curIndex = 0;

    private NewDragonUILogic.BaoType mBaoZangType = NewDragonUILogic.BaoType.EquipItem;

    /// <summary>
    /// The retry handler uses the count to check warehouse room: one award needs one free slot, any
    /// other count needs ten.
    /// </summary>
    private List<GoodsData> awardDatas = null;

    private NewDragonUILogic dragonLogic = null;

    private GameObject[] cangKuEffects = new GameObject[4];
    /// <summary>
    /// A value of 0 charges roleData.Gold and values 1 and 2 charge roleData.DigMoney. It stays -1
    /// until RefreshUI runs, and then a retry click only activates the slot children and charges
    /// nothing.
    /// </summary>
    private int baoType = -1;
    /// <summary>
    /// Set at each start of PlayIconAnim, and true when exactly one icon exists; it chooses
    /// m_OneItem or a slot as the icon's parent and picks which animation clip PlayCangKuAnim
    /// plays.
    /// </summary>
    bool isSingle = false;

    #region 钱数控制
    //异宝换钻需要的货币
    private int[] qiFuDuiHuanMoney = new int[] { 0, 0, 0, 0 };
    //积分数组
    private int[] jifenArray = new int[] { 0, 0 };

    /// <summary>
    /// Both cost arrays share one layout: index 0 is the curIndex 1 cost and index 1 the curIndex 2
    /// cost for baoType 0, then indexes 2 and 3 are the same pair for baoType 1 or 2. For example,
    /// curIndex 2 with baoType 1 reads data[3].
    /// </summary>
    private int[] costMoney = new int[] { 0, 0, 0, 0 };
    private int[] costShiPinMoney = new int[] { 0, 0, 0, 0 };
    #endregion

    #region 动效播放控制
    /// <summary>
    /// Index of the next icon to reveal; RefreshUI resets it to 0 just before starting
    /// PlayIconAnim, and only the reveal code advances it.
    /// </summary>
    private int curIcon = 0;
    private List<GameObject> iconList = new List<GameObject>();
    /// <summary>
    /// Cleared while a special pet award is shown, which stops the reveal loop until DelayShowIcon
    /// sets it again and restarts the coroutine.
    /// </summary>
    private bool continuePlayAnim = true;
    #endregion

    #region 打开关闭

    public DragonRightLogic() 
    {
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_NewDragonUIRight;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Closes first if already open, so a repeat Open rebuilds the window; LoadStaticInfo must run
    /// after the UI path is loaded and before OpenForm.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
            this.Close();

        base.Open();
        this.LoadUIByPath(UIConst.UI_DRAGONBAONEWRIGHT_PATH);

        this.LoadStaticInfo();
        this.OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        this.GetComponent();
    }

    /// <summary>
    /// If the main dragon window closed while this UI was loading, this window closes too; when
    /// dragonLogic is null it stays open.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (this.dragonLogic != null && !this.dragonLogic.isOpen())
            this.Close();
    }

    public override void Close()
    {
        base.Close();
    }

    private void RefreshStaticInfo()
    { }
    #endregion

    /// <summary>
    /// Expects GOODS to have at least ten children, each with at least two children of its own, and
    /// expects the bg sprite and both buttons to exist, since none of these lookups is checked.
    /// </summary>
    private void GetComponent()
    {
        m_RenWuJiangLiKaiQi_effect = GetGameObject(RenWuJiangLiKaiQi_effect);
        m_OneItem = this.GetGameObject(OneItem);
        if(m_aTMPanel != null)
            cangKuAnim = m_aTMPanel.GetComponent<Animation>();

        m_OneItem.transform.localPosition = new Vector3(5, 56, 0);
        m_TipLeft = this.GetLabel(TipLeft);
        m_TipRight = this.GetLabel(TipRight);
        m_MoneySprite = this.GetSprite(MoneySprite);

        m_GetJiFen = this.GetGameObject(GetJiFen);
        m_PanelOne = this.GetGameObject(PanelOne);
        m_GOODS = this.GetGameObject(GOODS);
        m_Tips = this.GetGameObject(Tips);
        m_quanbu = this.GetGrid(quanbu);
        m_CancelBtn = this.GetTMButton(CancelBtn);
        m_RetryBtn = this.GetTMButton(RetryBtn);

        m_bg = this.GetSprite(bg);

        var tmpTrans = m_bg.transform.FindChild("Sprite");
        if (tmpTrans != null)
        {
            tmpTrans.transform.localPosition = new Vector3(-16f, -229f, 0);
        }


        for (int i = 0; i < 10; i++)
        {
            goodsItems[i] = m_GOODS.transform.GetChild(i);

            if (i < 5)
            {
                // Slot positions use x = -201 + 102 * column, with y = 103 for the top row (i 0 to
                // 4) and y = 9 for the bottom row. For example, i = 7 gives column 2, x = 3, y =
                // 9. ResetAnim repeats the same layout.
                goodsItems[i].transform.localPosition = new Vector3(-200 + (-1) + 102 * (i), 102 + 1, 0);
            }
            else
            {
                goodsItems[i].transform.localPosition = new Vector3(-200 + (-1) + 102 * ((i - 5)), 8 + 1, 0);
            }
            itemEffect[i] = m_GOODS.transform.GetChild(i).GetChild(1).gameObject;
        }

        // Retry handler: it ignores clicks until the previous reveal finished (CanChou) and the
        // panel animation has been turned off by ResetAnim.
        m_RetryBtn.MouseLeftButtonUp = (GameObject gb)=>
        {
             if (dragonLogic == null || !dragonLogic.CanChou)
                 return;

            if (cangKuAnim.enabled == true)
                 return;

            if(awardDatas != null)
            {
                // For example, three awards still require ten free slots, because only a count of
                // exactly 1 lowers the requirement.
                var neededSlots = awardDatas.Count == 1 ? 1 : 10;

                if(!GoodsManager.IsJingLingCangKuAvailable(neededSlots))
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(StringUtil.substitute(Localization.Get("STR_BAOCANGCANGKUYIMAN4246"), neededSlots), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
            } 

            // Picks one of the four cost entries from curIndex and baoType; any other combination
            // leaves cost at 0.
            int cost = 0;

            var data = costMoney;

            if (mBaoZangType == NewDragonUILogic.BaoType.ShiPin)
                data = costShiPinMoney;
            else data = costMoney;

            if (this.curIndex == 1 && baoType == 0)
            {
                cost = data[0];
            }
            else if (this.curIndex == 2 && baoType == 0)
            {
                cost = data[1];
            }
            else if (this.curIndex == 1 && (baoType == 1 || baoType == 2))
            {
                cost = data[2];
            }
            else if (this.curIndex == 2 && ( baoType == 1 || baoType == 2 ))
            {
                cost = data[3];
            }
            // Runs before the currency check, so the slot children are activated even when the
            // player then cannot pay.
            PlayAwardAnim();

            if (baoType == 0 )//是钻石 金币异宝九星
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.Gold < cost)
                {
                    // When baoType is 0 and Gold is below the cost, a guide window opens and
                    // nothing else happens for this click.
                    AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null, string.Empty, string.Empty);
                }
                else
                {
                    if (dragonLogic != null && dragonLogic.isOpen())
                        dragonLogic.curTime = Time.realtimeSinceStartup;

                    dragonLogic.curTime = Time.realtimeSinceStartup;

                    // Marks a draw as in progress on the main window, plays this panel's animation
                    // and the main window's animations, then schedules ResetAnim two seconds
                    // later.
                    dragonLogic.isChou = true;
                    PlayCangKuAnim();
                    dragonLogic.PlayAnims();
                    aTmUIPanel.StartCoroutine(DelayResetAnim());
                }
            }
            else if (baoType == 1 || baoType == 2)
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.DigMoney < (cost))
                {
                    AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedDragonMoneyRe);
                }
                else
                {
                    // For baoType 1 or 2 the draw only starts from the confirmation callback, so
                    // cancelling the message box leaves all state unchanged; the cost is passed to
                    // the box as well.
                    TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUZAICIJINXING5685"),
                        (g) =>
                            {
                                dragonLogic.curTime = Time.realtimeSinceStartup;

                                dragonLogic.isChou = true;
                                PlayCangKuAnim();
                                dragonLogic.PlayAnims();

                                aTmUIPanel.StartCoroutine(DelayResetAnim());
                            }, null, MsgBoxUILogic.MsgBoxBtnType.YesAndNo,
                      122, cost);
                }
            }
        };

        // Cancel handler: it uses the same CanChou and animation gates as retry, tells the main
        // window to continue, plays the panel animation, hides the panel at 1.2 seconds and resets
        // visuals at 2 seconds.
        m_CancelBtn.MouseLeftButtonUp = (GameObject gb) =>
        {
            //未点击异宝奖励前不能返回
            if (!dragonLogic.CanChou)
                return;
            if (cangKuAnim.enabled == true)
                return;
            dragonLogic.ContinueClick();
            PlayAwardAnim();
            PlayCangKuAnim();

            if (this.aTmUIPanel != null)
            {
                aTmUIPanel.StartCoroutine(DelayPlayCangAnim());
                aTmUIPanel.StartCoroutine(DelayResetAnim());
            }
        };
    }

    /// <summary>
    /// Hides the whole panel once the close animation has had 1.2 seconds, and only if the panel is
    /// still active.
    /// </summary>
    private IEnumerator DelayPlayCangAnim()
    {
        yield return new WaitForSeconds(1.2f);

        if (m_aTMPanel != null && m_aTMPanel.gameObject.activeSelf == true)
            m_aTMPanel.gameObject.SetActive(false);
    }

    private IEnumerator DelayResetAnim()
    {
        yield return new WaitForSeconds(2f);
        ResetAnim();
    }

    /// <summary>
    /// Puts this window 10 depth above the main dragon window when that window is open, then parses
    /// the point and cost parameters.
    /// </summary>
    private void LoadStaticInfo() 
    {
        dragonLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_NewDragonUI) as NewDragonUILogic;

        if (dragonLogic != null && dragonLogic.isOpen())
            WindowDepth = dragonLogic.WindowDepth + 10;

        //积分数组
        string tips = ConfigSystemParam.GetSystemParamByName(GetJiFen);

        if (!string.IsNullOrEmpty(tips))
        {
            string[] tmpArrays = tips.Split(','); ;

            if (tmpArrays != null && tmpArrays.Length == 2)
            {
                // int.Parse throws on a field that is not a number, so the parameter must hold two
                // integers, for example "10,100".
                jifenArray[0] = int.Parse(tmpArrays[0]);
                jifenArray[1] = int.Parse(tmpArrays[1]);
            }
        }

        //异宝岛换钻所需要的货币数量
        tips = ConfigSystemParam.GetSystemParamByName("QiFuDuiHuan");

        if (!string.IsNullOrEmpty(tips))
        {
            string[] strs = tips.Split(',');

            // Reads up to four fields; extra fields are ignored and missing ones keep their
            // previous value, which starts at 0.
            if (strs.Length > 0)
                qiFuDuiHuanMoney[0] = int.Parse(strs[0]);

            if (strs.Length > 1)
                qiFuDuiHuanMoney[1] = int.Parse(strs[1]);

            if (strs.Length > 2)
                qiFuDuiHuanMoney[2] = int.Parse(strs[2]);

            if (strs.Length > 3)
                qiFuDuiHuanMoney[3] = int.Parse(strs[3]);
        }

        tips = ConfigSystemParam.GetSystemParamByName("QiFuMoney");

        if (!string.IsNullOrEmpty(tips))
        {
            // This return leaves the whole method, so costMoney and costShiPinMoney are not parsed
            // when Context.IsTaiWan is set; in that case RefreshUI takes both arrays from its
            // arguments.
            if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
                return;

            string[] strs = tips.Split(',');

            if (strs.Length > 0)
                costMoney[0] = int.Parse(strs[0]);

            if (strs.Length > 1)
                costMoney[1] = int.Parse(strs[1]);

            if (strs.Length > 2)
                costMoney[2] = int.Parse(strs[2]);

            if (strs.Length > 3)
                costMoney[3] = int.Parse(strs[3]);
        }

        tips = ConfigSystemParam.GetSystemParamByName("ShiPinMoney");

        if (!string.IsNullOrEmpty(tips))
        {
            if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
                return;

            string[] strs = tips.Split(',');

           if (strs.Length > 0)
                costShiPinMoney[0] = int.Parse(strs[0]);

            if (strs.Length > 1)
                costShiPinMoney[1] = int.Parse(strs[1]);

            if (strs.Length > 2)
                costShiPinMoney[2] = int.Parse(strs[2]);

            if (strs.Length > 3)
                costShiPinMoney[3] = int.Parse(strs[3]);
        }
    } 

    /// <summary>
    /// Restores the panel to its pre-animation look. Disabling the Animation is what lets the
    /// button handlers accept clicks again. It also closes any open goods tip, re-lays and unscales
    /// the ten slots, hides the effects and PanelOne, and shows m_OneItem at its home spot.
    /// </summary>
    private void ResetAnim()
    {
        cangKuAnim.enabled = false;
        m_bg.color = Color.white;
        m_bg.transform.localScale = Vector3.one;
        m_RetryBtn.GetComponent<UISprite>().color = Color.white;
        m_CancelBtn.GetComponent<UISprite>().color = Color.white;
        dragonLogic.ResetCangKuAnim();

        var window = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;

        if (window != null && window.isOpen())
            window.Close();

        for (int i = 0; i < goodsItems.Length; i++)
        {
            goodsItems[i].gameObject.SetActive(true);
            if (i < 5)
            {
                goodsItems[i].transform.localPosition = new Vector3(-200 + (-1) + 102 * (i), 102 + 1, 0);
            }
            else
            {
                goodsItems[i].transform.localPosition = new Vector3(-200 + (-1) + 102 * ((i - 5)), 8 + 1, 0);
            }

            goodsItems[i].transform.localScale = Vector3.one;
            itemEffect[i].SetActive(false);
        }

        m_PanelOne.SetActive(false);

        m_OneItem.transform.localPosition = new Vector3(5, 56, 0);
        m_OneItem.transform.localScale = Vector3.one;
        m_OneItem.SetActive(true);
    }

    /// <summary>
    /// Activates child 0 of each of the ten slots; ResetAnim never switches these back off.
    /// </summary>
    private void PlayAwardAnim() 
    {
        if (this.m_GOODS == null)
            return;

        for (int i = 0; i < 10; i++)
        {
            this.m_GOODS.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reveals one icon every 0.3 seconds. For example, three ordinary awards appear at about 0.3,
    /// 0.6 and 0.9 seconds, and then CanChou is set.
    /// </summary>
    private IEnumerator PlayIconAnim()
    {
        continuePlayAnim = true;
        isSingle = iconList.Count == 1 ? true : false;

        while (iconList.Count >= curIcon + 1 && continuePlayAnim == true)
        {
            yield return new WaitForSeconds(0.3f);
            if (iconList.Count >= curIcon + 1)  
            {
                var data = iconList[curIcon].GetComponent<GoodsIcon>().GoodData;

                var isPet = PetDataController.IsChengPinPet(data.GoodsID);

                var tmpVo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);

                // A finished pet of quality 3 or more pauses the loop without advancing curIcon
                // and opens the pet success UI; its callback resumes through DelayShowIcon, which
                // places the icon and advances.
                if(isPet && tmpVo != null && tmpVo.GoodsQuality >= 3)
                {
                    RalroTiaManager.Instance.PlaySound("HUD_Treasure_GetSpecial");
                    continuePlayAnim = false;

                    var m_GoodIconTip = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;

                    if (m_GoodIconTip != null && m_GoodIconTip.isOpen())
                        m_GoodIconTip.Close();

                    PetHeChengSuccessUI.OpenUI(iconList[curIcon].GetComponent<GoodsIcon>().GoodData,
                        ()=>{
                            if (aTmUIPanel != null)
                                aTmUIPanel.StartCoroutine(DelayShowIcon(iconList[curIcon], data.GoodsID));
                        });
                }
                else
                {
                    // With several awards, icon n goes into slot n; a single award goes into
                    // m_OneItem. Each icon is recentred on its new parent.
                    iconList[curIcon].transform.parent = !isSingle ? goodsItems[curIcon] : this.m_OneItem.transform;
                    iconList[curIcon].transform.localPosition = Vector3.zero;

                    // Quality 3 or more lights PanelOne for a single award, or that slot's effect
                    // for several awards.
                    if (tmpVo != null && tmpVo.GoodsQuality >= 3)
                    {
                        if (isSingle)
                            m_PanelOne.SetActive(true);
                        else
                            itemEffect[curIcon].SetActive(true);
                    }

                    if(isSingle)
                        RalroTiaManager.Instance.PlaySound("HUD_Treasure_GetSingle");
                    else RalroTiaManager.Instance.PlaySound("HUD_Treasure_SingleIcon");

                    iconList[curIcon++].SetActive(true);
                }
            }
        }

        // When the loop stopped for a pet, curIcon is still below the count, so CanChou stays
        // unchanged until the restarted coroutine finishes.
        if (iconList.Count == curIcon)
            dragonLogic.CanChou = true;
    }

    /// <summary>
    /// Waits one frame, then shows the paused icon in its slot. Here the effect is lit for any
    /// goods ID that has a config entry, without a quality check. It advances curIcon and restarts
    /// PlayIconAnim, which recomputes isSingle.
    /// </summary>
    private IEnumerator DelayShowIcon(GameObject obj,int goodsId)
    {
        yield return null;

        if(obj != null)
        {
            obj.transform.parent = !isSingle ? goodsItems[curIcon] : this.m_OneItem.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.SetActive(true);
        }

        var tmpVo = ConfigVO<GoodVO>.Instance.GetData(goodsId);

        if (tmpVo != null)
        {
            if (isSingle)
                m_PanelOne.SetActive(true);
            else
                itemEffect[curIcon].SetActive(true);
        }

        curIcon++;

        continuePlayAnim = true;

        if(this.aTmUIPanel != null)
        {
            aTmUIPanel.StartCoroutine(PlayIconAnim());
        }
    }

    /// <summary>
    /// Enabling the Animation blocks both buttons until ResetAnim disables it. The single-award
    /// clip or the multi-award clip is chosen from isSingle as left by the last reveal, and the
    /// main window's star animation follows.
    /// </summary>
    private void PlayCangKuAnim()
    {
        this.cangKuAnim.enabled = true;

        if (isSingle)
        {
            cangKuAnim.Stop();
            cangKuAnim.Play("DragonUILogic_Right_02_legacy");

            RalroTiaManager.Instance.PlaySound("HUD_Treasure_GetSingle");
        }
        else 
        {
            RalroTiaManager.Instance.PlaySound("HUD_Treasure_DecadeTakeback");
            cangKuAnim.Stop();
            cangKuAnim.Play("DragonUILogic_Right_01_legacy");
        }

        dragonLogic.PlayCangKuStarAnim();
    }

    /// <summary>
    /// Turns the effect on one frame after RefreshUI starts this coroutine.
    /// </summary>
    private IEnumerator DelayShowKaiQiEffect()
    {
        yield return null;
        if (m_RenWuJiangLiKaiQi_effect != null)
        {
            m_RenWuJiangLiKaiQi_effect.SetActive(true);
        }
    }

    /// <summary>
    /// Call after each draw result. It resets visuals first, stores the draw state, fills the retry
    /// button and tip labels from the cost and point arrays, and, when awards are given, rebuilds
    /// the icons and starts the reveal.
    /// </summary>
    public void RefreshUI(int baoType, bool isDouble, int curIndex, int spanType, NewDragonUILogic.QiFuOneTimeType chouType, int dragRet, List<GoodsData> awardDatas,int[] m_costShiPinMoney = null,int[] m_costMoney = null)
    {
        aTmUIPanel.StartCoroutine(DelayShowKaiQiEffect());
        ResetAnim();

        this.baoType = baoType;

        this.curIndex = curIndex;
        this.awardDatas = awardDatas;
        this.mBaoZangType = (NewDragonUILogic.BaoType)spanType;
        // Default visibility of the points badge; the baoType 1 and 2 branches below set it again.
        this.m_GetJiFen.SetActive( baoType != 0 );
        
        UILabel retryTextLabel = m_RetryBtn.transform.GetChild(0).GetComponent<UILabel>();
        UILabel retryCostLabel = m_RetryBtn.transform.GetChild(2).GetComponent<UILabel>();

        int[] data = null;
        // With Context.IsTaiWan set, the cost arrays come from the two optional arguments instead
        // of the parsed parameters.
        if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
        {
            costShiPinMoney = m_costShiPinMoney;
            costMoney = m_costMoney;
        }

        if (mBaoZangType == NewDragonUILogic.BaoType.ShiPin)
            data = costShiPinMoney;
        else data = costMoney;


        // A curIndex other than 1 or 2 leaves the button text, tips and sprites as they were from
        // the previous call.
        if (curIndex == 1)
        {
            retryTextLabel.text = Localization.Get("STR_XUNBAOYICI5696");
            switch (baoType)
            {
                case 0://钻石 or 金币
                    m_RetryBtn.transform.GetChild(1).GetComponent<UISprite>().spriteName = BANGZUAN;
                    retryCostLabel.text = data[0].ToString();
                    m_MoneySprite.spriteName = "Gold";
                    m_TipLeft.text = Localization.Get("STR_BENCIHUODEJINBI5697");
                    if(qiFuDuiHuanMoney != null && qiFuDuiHuanMoney.Length > 2)
                        m_TipRight.text = qiFuDuiHuanMoney[2].ToString();
                    // For baoType 0 at curIndex 1, tips show when spanType is 1 and the draw was
                    // not the free one, or when spanType is 2 and dragRet is not -1.
                    m_Tips.SetActive((chouType != NewDragonUILogic.QiFuOneTimeType.Free && spanType == 1) || (dragRet != -1 && spanType == 2));
                    break;
                case 1://聚龙印
                case 2://经灵币
                    m_Tips.SetActive(true);
                    m_RetryBtn.transform.GetChild(1).GetComponent<UISprite>().spriteName = JULONGB;
                    retryCostLabel.text = data[2].ToString();

                    if(mBaoZangType == NewDragonUILogic.BaoType.EquipItem)
                        m_MoneySprite.spriteName = "JuLongJF";
                    else if(mBaoZangType == NewDragonUILogic.BaoType.Pet)
                        m_MoneySprite.spriteName = "LingJingJF";
                    else if(mBaoZangType == NewDragonUILogic.BaoType.ShiPin)
                        m_MoneySprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(133);

                    m_TipLeft.text = Localization.Get("STR_BENCIHUODEJIFEN5698");
                    if (jifenArray != null && jifenArray.Length > 0)
                    {
                        // isDouble appends " x2" to the value, so jifenArray[0] = 10 shows "10
                        // x2".
                        if(isDouble)
                            m_TipRight.text = jifenArray[0] + " x2";
                        else
                            m_TipRight.text = jifenArray[0].ToString();
                    }

                    // While double awards are open, the badge shows "x2" instead of the point
                    // value; the curIndex 1 branch uses the JiFenBG02_JL background and the
                    // curIndex 2 branch uses JiFenBG01_JL.
                    if (dragonLogic != null && dragonLogic.IsOpenDoubleAward)
                    {
                        m_GetJiFen.GetComponent<UISprite>().spriteName = "JiFenBG02_JL";
                        m_GetJiFen.transform.GetChild(0).GetComponent<UILabel>().text = "x2";
                        m_GetJiFen.gameObject.SetActive(true);
                    }
                    else if(jifenArray != null && jifenArray.Length > 1)
                    {
                        m_GetJiFen.GetComponent<UISprite>().spriteName = "JiFenBG02_JL";
                        m_GetJiFen.transform.GetChild(0).GetComponent<UILabel>().text = jifenArray[0].ToString();
                        m_GetJiFen.gameObject.SetActive(true);
                    }
                    else
                        m_GetJiFen.gameObject.SetActive(false);

                    break;
            }
        }
        else if (curIndex == 2)
        {
            m_Tips.SetActive(true);
            retryTextLabel.text = Localization.Get("STR_XUNBAOSHICI5699");
            switch (baoType)
            {
                case 0://钻石 or 金币
                    m_RetryBtn.transform.GetChild(1).GetComponent<UISprite>().spriteName = BANGZUAN;
                    retryCostLabel.text = data[1].ToString();
                    m_MoneySprite.spriteName = "Gold";
                    m_TipLeft.text = Localization.Get("STR_BENCIHUODEJINBI5697");
                    m_TipRight.text = qiFuDuiHuanMoney[3].ToString();
                    
                    break;
                case 1://聚龙印
                case 2://经灵币
                    m_RetryBtn.transform.GetChild(1).GetComponent<UISprite>().spriteName = JULONGB;
                    retryCostLabel.text = data[3].ToString();
                    if(mBaoZangType == NewDragonUILogic.BaoType.EquipItem)
                        m_MoneySprite.spriteName = "JuLongJF";
                    else if(mBaoZangType == NewDragonUILogic.BaoType.Pet)
                        m_MoneySprite.spriteName = "LingJingJF";
                    else if(mBaoZangType == NewDragonUILogic.BaoType.ShiPin)
                        m_MoneySprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(133);

                    if (dragonLogic != null && dragonLogic.IsOpenDoubleAward)
                    {
                        m_GetJiFen.GetComponent<UISprite>().spriteName = "JiFenBG01_JL";
                        m_GetJiFen.transform.GetChild(0).GetComponent<UILabel>().text = "x2";
                        m_GetJiFen.gameObject.SetActive(true);
                    }
                    else if (jifenArray != null && jifenArray.Length > 1)
                    {
                        m_GetJiFen.GetComponent<UISprite>().spriteName = "JiFenBG01_JL";
                        m_GetJiFen.transform.GetChild(0).GetComponent<UILabel>().text = jifenArray[1].ToString();
                        m_GetJiFen.gameObject.SetActive(true);
                    }
                    else
                        m_GetJiFen.gameObject.SetActive(false);

                    m_TipLeft.text = Localization.Get("STR_BENCIHUODEJIFEN5698");
                    if(jifenArray != null && jifenArray.Length > 1)
                    { 
                        if(isDouble)
                            m_TipRight.text = jifenArray[1] + " x2";
                        else
                            m_TipRight.text = jifenArray[1].ToString();
                    }
                    break;
            }
        }

        // Places the retry text just right of the cost label, at its x plus its width, keeping the
        // text's own y and z.
        var temp = retryTextLabel.transform.localPosition;
        retryTextLabel.transform.localPosition = new Vector3(retryCostLabel.transform.localPosition.x + retryCostLabel.width, temp.y, temp.z); ;

        // With no awards the method stops here, and the previous icons are left in place.
        if (awardDatas == null || awardDatas.Count <= 0)
            return;

        // Clears the grid and destroys the old icons immediately, so the new set is built from an
        // empty iconList.
        m_quanbu.ClearListBox();

        if (iconList != null)
        {
            for (int i = 0; i < iconList.Count; i++)
            {
                DestroyImmediate(iconList[i].gameObject);
            }
        }

        if(iconList != null)
            iconList.Clear();

        for (int i = 0; i < awardDatas.Count; i++)
        {
            // Each new icon starts hidden in the grid; PlayIconAnim later moves it into a slot or
            // into m_OneItem.
            GoodsIcon icon = this.GetGoodsIcon();

            icon.goodsData = awardDatas[i];

            icon.SetIconParent(m_quanbu.transform);

            // Clicking an icon opens the goods tip for the data stored on that icon.
            icon.OnMouseButtonUp = (GameObject s) =>
            {
                GoodsData goodsdata = icon.GetComponent<GoodsIcon>().goodsData;
                if (goodsdata != null)
                {
                    GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsdata.GoodsID);
                    TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsdata, true, null, true);
                }
            };

            icon.gameObject.SetActive(false);

            if(iconList != null)
                iconList.Add(icon.gameObject);
        }

        // The reveal starts only if the panel is active and enabled; otherwise the icons stay
        // hidden and CanChou is not set here.
        if (this.aTmUIPanel != null && this.aTmUIPanel.isActiveAndEnabled)
        {
            curIcon = 0;
            aTmUIPanel.StartCoroutine(PlayIconAnim());
        }

        m_quanbu.Reposition();
    }
}
