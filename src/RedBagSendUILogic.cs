/*
 * Runs the window where a player sends a red packet: the player picks a currency, a total amount,
 * a packet count and a blessing line, and the window sends them to the server. SetParam stores the
 * packet config index and an optional receiver. OnUILoadFinish binds the widgets and shows the
 * starting values. Every change goes through RuleValue, which clamps amount and count to the
 * RedBagVO limits, the player's money and the RedBagParamVO multiplier. A send runs RuleValue, the
 * text checks and the async word filter, then the isLock gate. Update clears isLock after one
 * second, and the server's answer closes the window and refreshes the open list.
 */
using System;
using Server.Data;
using UnityEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;


public class RedBagSendUILogic : SelroRel
{
    /// <summary>
    /// The send's answer (result: 0 sent, else a guild code, as FightTeamFamilyLogic.FaHongBaoResult reads it): sent,
    /// the window closes and the open list asks its channel again.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_RED_PACKET_SEND, e =>
        {
            int result = Global.SafeConvertToInt32(e.fields[0]);
            // Only negative results count as failure here; the window stays open with its current
            // inputs so the player can adjust them and send again.
            if (result < 0)
            {
                PlayZone.ShowZhanMengResultHint(result);
                return;
            }
            Close();
            // The list is refreshed only when its window instance exists and is open; otherwise
            // the list shows fresh data the next time it opens.
            RedBagUILogic list = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RedBagUI) as RedBagUILogic;
            if (list != null && list.isOpen())
            {
                list.OnRefreshClick();
            }
        });
    }

    protected const string n_BtnSendClose = "BtnSendClose";
    protected const string n_BtnSend = "BtnSend";
    protected const string n_AddDiamondBtn = "AddDiamondBtn";
    protected const string n_AddCostBtn = "AddCostBtn";
    protected const string n_SubCostBtn = "SubCostBtn";
    protected const string n_AddNumBtn = "AddNumBtn";
    protected const string n_SubNumBtn = "SubNumBtn";

    protected const string n_labeDiamondNum = "labeDiamondNum";
    protected const string n_labelGoldNum = "labelGoldNum";
    protected const string n_labelText = "labelText";
    protected const string n_labelNameNum = "labelNameNum";
    protected const string n_labelBagNum = "labelBagNum";
    protected const string n_labelTextNum = "labelTextNum";
    protected const string n_ShowSendLabel = "ShowSendLabel";

    protected const string n_OnClickClose = "OnClickClose";
    protected const string n_TypeDiamond = "TypeDiamond";
    protected const string n_TypeBind = "TypeBind";
    protected const string n_TypeGold = "TypeGold";


    protected const string n_Input = "Input";
    protected const string n_Name = "Name";
    protected const string n_Cost = "Cost";
    protected const string n_Number = "Number";
    protected const string n_InputCost = "InputCost";
    protected const string n_InputNum = "InputNum";
    protected const string n_IconType = "IconType";

    protected TMButton m_BtnSendClose;
    protected TMButton m_BtnSend;
    protected TMButton m_AddDiamondBtn;
    protected TMButton m_AddCostBtn;
    protected TMButton m_SubCostBtn;
    protected TMButton m_AddNumBtn;
    protected TMButton m_SubNumBtn;


    protected UILabel m_labeDiamondNum;
    protected UILabel m_labelGoldNum;
    protected UILabel m_labelText;
    protected UILabel m_labelNameNum;
    protected UILabel m_labelBagNum;
    protected UILabel m_ShowSendLabel;
    protected UILabel m_labelTextNum;

    protected UITexture m_OnClickClose;
    protected UIToggle m_TypeDiamond;
    protected UIToggle m_TypeBind;
    protected UIToggle m_TypeGold;


    protected GameObject m_Input;
    protected GameObject m_Name;
    protected GameObject m_Cost;
    protected GameObject m_Number;
    protected GameObject m_InputCost;
    protected GameObject m_InputNum;
    protected UISprite m_IconType;

    /// <summary>
    /// Currency chosen for the packet, as a MoneyTypes value. It starts at 1 until a currency
    /// toggle is clicked, and that click replaces it with a value from the HongBaoFaFangType
    /// config.
    /// </summary>
    int costType = 1;
    /// <summary>
    /// Total amount and packet count; both start at 1, are kept in step with their labels and are
    /// clamped by RuleValue. Close does not reset them, so reopening shows the last values.
    /// </summary>
    long costDiamond = 1;
    long sendNumber = 1;
    /// <summary>
    /// Row index for RedBagVO, and the receiver role id (0 means none). Both are set by SetParam
    /// before Open.
    /// </summary>
    int selectIndex;
    int receiverRid;

    /// <summary>
    /// Send throttle: set when a request goes out, and cleared by Update once deltaTotal reaches
    /// one second.
    /// </summary>
    bool isLock;
    float deltaTotal = 0;

    /// <summary>
    /// Cached config row for selectIndex, loaded lazily by RuleValue and the keyboard handlers.
    /// Close clears it so the next open reads the row for the new index.
    /// </summary>
    RedBagVO redBagVO;

    public override void SetParam(object param)
    {
        // Accepts "index,rid" or "index". For "3,1024", selectIndex becomes 3 and receiverRid
        // becomes 1024. For "3", selectIndex becomes 3 and receiverRid is reset to 0. A part that
        // fails to parse leaves 0, because TryParse writes 0 on failure.
        var value = (string) param;
        if (value.Contains(","))
        {
            var temp = value.Split(',');
            if (temp != null && temp.Length > 1)
            {
                int.TryParse(temp[0], out selectIndex);
                int.TryParse(temp[1], out receiverRid);
            }
        }
        else
        {
            int.TryParse(value, out selectIndex);
            receiverRid = 0;
        }
    }

    public override void Open()
    {
        // Closing first releases the blur background and drops the cached config, so a reopen
        // starts from a fresh layout load.
        if (isOpen())
        {
            Close();
        }

        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_REDBAGSEND_PATH);
        // Widget lookup and wiring happen later, in OnUILoadFinish, after LoadUIByPath finishes.
        OpenForm();
    }

    public override void Close()
    {
        redBagVO = null;
        CloseBak();
        base.Close();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_RedBagSendUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.UI_WINDOW_LEVEL_REDBAG_SEND;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnSendClose = GetTMButton(n_BtnSendClose);
        m_BtnSend = GetTMButton(n_BtnSend);
        m_AddDiamondBtn = GetTMButton(n_AddDiamondBtn);

        m_Input = GetGameObject(n_Input);
        m_Name = GetGameObject(n_Name);
        m_Cost = GetGameObject(n_Cost);
        m_Number = GetGameObject(n_Number);
        m_InputCost = GetGameObject(n_InputCost);
        m_InputNum = GetGameObject(n_InputNum);
        m_IconType = GetSprite(n_IconType);

        m_AddCostBtn = GetTMButton(n_AddCostBtn);
        m_SubCostBtn = GetTMButton(n_SubCostBtn);
        m_AddNumBtn = GetTMButton(n_AddNumBtn);
        m_SubNumBtn = GetTMButton(n_SubNumBtn);
        m_labeDiamondNum = GetLabel(n_labeDiamondNum);
        m_labelGoldNum = GetLabel(n_labelGoldNum);
        m_labelText = GetLabel(n_labelText);
        m_labelNameNum = GetLabel(n_labelNameNum);
        m_labelBagNum = GetLabel(n_labelBagNum);
        m_ShowSendLabel = GetLabel(n_ShowSendLabel);
        m_labelTextNum = GetLabel(n_labelTextNum);


        m_OnClickClose = GetUITexture(n_OnClickClose);

        // The three toggles are filled from config in InitSelectBtn. Toggles beyond the configured
        // currencies are hidden.
        m_TypeDiamond = GetToggle(n_TypeDiamond);
        m_TypeBind = GetToggle(n_TypeBind);
        m_TypeGold = GetToggle(n_TypeGold);

        m_BtnSendClose.MouseLeftButtonUp = OnBtnSendCloseClick;
        m_BtnSend.MouseLeftButtonUp = OnBtnSendClick;
        m_AddDiamondBtn.MouseLeftButtonUp = OnAddDiamondBtnClick;

        m_AddCostBtn.MouseLeftButtonUp = OnAddCostBtnClick;
        m_SubCostBtn.MouseLeftButtonUp = OnSubCostBtnClick;
        m_AddNumBtn.MouseLeftButtonUp = OnAddNumBtnClick;
        m_SubNumBtn.MouseLeftButtonUp = OnSubNumBtnClick;

        InitSelectBtn();

        // The config row is loaded here because the keyboard needs its ZuanShiMax as the input
        // cap; -1 is passed when the row is missing. The keyboard writes into m_labelNameNum, and
        // CostCallBack reads the value back.
        UIEventListener.Get(m_InputCost).onClick = (GameObject s) =>
        {
            if (redBagVO == null)
                redBagVO = ConfigVO < RedBagVO >.Instance.GetData(selectIndex);

            TMTools.OpenNumberKeyBoard(CostCallBack, m_labelNameNum, redBagVO == null ? -1 : redBagVO.ZuanShiMax);
        };

        UIEventListener.Get(m_InputNum).onClick = (GameObject s) =>
        {
            if (redBagVO == null)
                redBagVO = ConfigVO < RedBagVO >.Instance.GetData(selectIndex);

            // Same pattern for the packet count: PlayerMax caps the keyboard, and the result lands
            // in m_labelBagNum for NumberCallBack.
            TMTools.OpenNumberKeyBoard(NumberCallBack, m_labelBagNum, redBagVO == null ? -1 : redBagVO.PlayerMax);
        };

        // InitPanel runs after InitSelectBtn and after all labels are bound, because its RuleValue
        // call writes to these labels.
        InitPanel();
        AddBak();
    }


    public void InitSelectBtn()
    {
        // Config entries map to toggles by position: entry 0 to TypeGold, entry 1 to TypeBind,
        // entry 2 to TypeDiamond. With two entries only TypeBind and TypeGold show; with one entry
        // only TypeGold shows. If the array is null, the toggles keep their prefab state.
        var fafangType = ConfigSystemParam.GetSystemParamIntArrayByName("HongBaoFaFangType", ',');
        if (fafangType != null)
        {
            if (fafangType.Length > 2)
            {
                m_TypeDiamond.gameObject.SetActive(true);
                // The toggle caption becomes the good's title and its sprite becomes the currency
                // icon. Each lookup is null-checked, so a missing child or config row leaves the
                // prefab default.
                var goodId = UIHelper.GetGoodIDByCurrencyType((AldaRix.GameEngine.Logic.MoneyTypes) fafangType[2]);
                var item = m_TypeDiamond.transform.FindChild("Label");
                if (item != null)
                {
                    var goodVO = ConfigVO<GoodVO>.Instance.GetData(goodId);
                    if (item.GetComponent<UILabel>() != null && goodVO != null)
                        item.GetComponent<UILabel>().text = goodVO.Title;
                    if (item.FindChild("Sprite") != null && item.FindChild("Sprite").GetComponent<UISprite>() != null)
                        item.FindChild("Sprite").GetComponent<UISprite>().spriteName = UIHelper
                            .GetCurrencyAtlasSpriteName(fafangType[2]);
                }


                // The handler captures the config array, so a click sets costType to that entry
                // and revalidates with hints.
                UIEventListener.Get(m_TypeDiamond.gameObject).onClick = delegate(GameObject e)
                {
                    costType = fafangType[2];
                    RuleValue(true);
                };
            }
            else
                m_TypeDiamond.gameObject.SetActive(false);


            if (fafangType.Length > 1)
            {
                m_TypeBind.gameObject.SetActive(true);
                var goodId = UIHelper.GetGoodIDByCurrencyType((AldaRix.GameEngine.Logic.MoneyTypes) fafangType[1]);
                var item = m_TypeBind.transform.FindChild("Label");
                if (item != null)
                {
                    var goodVO = ConfigVO<GoodVO>.Instance.GetData(goodId);
                    if (item.GetComponent<UILabel>() != null && goodVO != null)
                        item.GetComponent<UILabel>().text = goodVO.Title;
                    if (item.FindChild("Sprite") != null && item.FindChild("Sprite").GetComponent<UISprite>() != null)
                        item.FindChild("Sprite").GetComponent<UISprite>().spriteName = UIHelper
                            .GetCurrencyAtlasSpriteName(fafangType[1]);
                }

                UIEventListener.Get(m_TypeBind.gameObject).onClick = delegate(GameObject e)
                {
                    costType = fafangType[1];
                    RuleValue(true);
                };
            }
            else
                m_TypeBind.gameObject.SetActive(false);

            if (fafangType.Length > 0)
            {
                m_TypeGold.gameObject.SetActive(true);
                var goodId = UIHelper.GetGoodIDByCurrencyType((AldaRix.GameEngine.Logic.MoneyTypes) fafangType[0]);
                var item = m_TypeGold.transform.FindChild("Label");
                if (item != null)
                {
                    var goodVO = ConfigVO<GoodVO>.Instance.GetData(goodId);
                    if (item.GetComponent<UILabel>() != null && goodVO != null)
                        item.GetComponent<UILabel>().text = goodVO.Title;
                    if (item.FindChild("Sprite") != null && item.FindChild("Sprite").GetComponent<UISprite>() != null)
                        item.FindChild("Sprite").GetComponent<UISprite>().spriteName = UIHelper
                            .GetCurrencyAtlasSpriteName(fafangType[0]);
                }

                UIEventListener.Get(m_TypeGold.gameObject).onClick = delegate(GameObject e)
                {
                    costType = fafangType[0];
                    RuleValue(true);
                };
            }
            else
                m_TypeGold.gameObject.SetActive(false);
        }
    }

    public void NumberCallBack(object sender, DPSelectedItemEventArgs args)
    {
        // The keyboard has already written the typed number into the label, so the label text is
        // the source of the new count. RuleValue then clamps it.
        sendNumber = Global.SafeConvertToInt32(m_labelBagNum.text);
        RuleValue(true);
    }

    public void CostCallBack(object sender, DPSelectedItemEventArgs args)
    {
        costDiamond = Global.SafeConvertToInt64(m_labelNameNum.text);
        RuleValue(true);
    }

    private void OnBtnSendCloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Validation with hints runs first. If it corrected any value it returns false, the player
    /// sees the corrected value and must press send again.
    /// </summary>
    private void OnBtnSendClick(GameObject go)
    {
        var result = RuleValue(true);
        if (result)
        {
            var txt = m_Input.GetComponent<UIInput>().value.Trim();
            // Text containing HTML-style tags is refused before the length check and the word
            // filter run.
            if (Global.IsHaveHtmlLabel(txt))
            {
                Super.HintMainText(Localization.Get("STR_NISHURUDENEIRONG5559"));
                return;
            }

            if (txt.Length > ConfigSystemParam.GetSystemParamIntNumByName("HongBaoJiYu"))
            {
                Super.HintMainText(string.Format(Localization.Get("STR_HONGBAOJIYUBUNENG307"), ConfigSystemParam.GetSystemParamIntNumByName("HongBaoJiYu")));
                return;
            }
            
            // The filter answers asynchronously. costDiamond, sendNumber and the input value are
            // read when the callback runs, not when the button was pressed.
            WordsFilterMgr.ExecWordsFilter(txt, (content, result1) =>
            {
                // A positive ret is a filter-service error: its code and message are shown, and
                // the message replaces the input text.
                if (result1.ret > 0)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_YUGUOLVCIFUWU2426"),result1.ret,result1.msg));
                    m_Input.GetComponent<UIInput>().value = result1.msg;
                    return;
                }
                
                // When the text is flagged, the filter's returned text replaces the input, and the
                // player must press send again to submit it.
                if (result1.is_dirty > 0)
                {
                    Super.HintMainText(Localization.Get("STR_BUNENGBAOHANGUOJIA5802"));
                    m_Input.GetComponent<UIInput>().value = result1.msg;
                    return;
                }
                
                // A blank blessing is replaced by the input's default text, so LuckyTxt is never
                // sent empty.
                if (txt == string.Empty)
                {
                    m_Input.GetComponent<UIInput>().value = m_Input.GetComponent<UIInput>().defaultText;
                }

                var red = new SendRedPacket()
                {
                    RedPacketType = selectIndex,
                    MoneyType = costType,
                    TotalMoneyCount = (int)costDiamond,
                    PacketCount = (int)sendNumber,
                    LuckyTxt = m_Input.GetComponent<UIInput>().value
                };

                // ReceiverRid is set only for a positive receiver; otherwise the request leaves it
                // at its default.
                if (receiverRid > 0)
                    red.ReceiverRid = receiverRid;

                // Sends made within a second of the previous one are dropped silently.
                if (!isLock)
                {
                    isLock = true;
                    GameInstance.Game.SpriteChaXunJiLuCmd(red);
                }

            });
        }
    }

    private void OnAddDiamondBtnClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, true, true, true);
    }

    private void OnAddCostBtnClick(GameObject go)
    {
        // Each step writes the label and resets its colour before RuleValue clamps. A step past a
        // limit is therefore undone by RuleValue and shown with a hint.
        costDiamond += 1;
        m_labelNameNum.text = costDiamond.ToString();
        m_labelNameNum.color = Color.white;
        RuleValue(true);
    }

    private void OnSubCostBtnClick(GameObject go)
    {
        costDiamond -= 1;
        m_labelNameNum.text = costDiamond.ToString();
        m_labelNameNum.color = Color.white;
        RuleValue(true);
    }

    private void OnAddNumBtnClick(GameObject go)
    {
        sendNumber += 1;
        m_labelBagNum.text = sendNumber.ToString();
        m_labelBagNum.color = Color.white;
        RuleValue(true);
    }

    private void OnSubNumBtnClick(GameObject go)
    {
        sendNumber -= 1;
        m_labelBagNum.text = sendNumber.ToString();
        m_labelBagNum.color = Color.white;
        RuleValue(true);
    }

    private void InitPanel()
    {
        // HongBaoJiYu caps the input length here, and OnBtnSendClick checks it again against the
        // trimmed text.
        m_Input.GetComponent<UIInput>().characterLimit = ConfigSystemParam.GetSystemParamIntNumByName("HongBaoJiYu");
        m_Input.GetComponent<UIInput>().defaultText = Localization.Get("STR_GONGXIFACAIDAJI308");

        // The counter reads "typed/limit", for example "12/30" for 12 characters with a limit of
        // 30. The onChange handler below keeps it current.
        m_labelTextNum.text = string.Format("{0}/{1}", m_Input.GetComponent<UIInput>().value.Length,
            ConfigSystemParam.GetSystemParamIntNumByName("HongBaoJiYu"));
        m_labelNameNum.text = costDiamond.ToString();
        m_labelBagNum.text = sendNumber.ToString();

        // Silent validation: starting values are clamped to the config and the player's money
        // without showing any hint.
        RuleValue(false);
        RefreshDiamond();

        EventDelegate.Add(m_Input.GetComponent<UIInput>().onChange, delegate()
        {
            m_labelTextNum.text = string.Format("{0}/{1}", m_Input.GetComponent<UIInput>().value.Length,
                ConfigSystemParam.GetSystemParamIntNumByName("HongBaoJiYu"));
        });
    }

    private void RefreshSend(int type)
    {
        // The packet count buttons are re-enabled on every refresh, since RuleValue calls this on
        // most paths.
        m_AddNumBtn.isEnabled = true;
        m_SubNumBtn.isEnabled = true;

        m_IconType.spriteName = UIHelper.GetCurrencyAtlasSpriteName(type);

        var redBagParamVO = ConfigVO<RedBagParamVO>.Instance.GetData(type);
        if (redBagParamVO != null)
        {
            // The shown payout is amount times the currency's multiplier. For example, an amount
            // of 10 with Params 100 shows 1000. RuleValue later compares the packet count against
            // this label.
            m_labelGoldNum.text = (costDiamond*redBagParamVO.Params).ToString();

            var goodID = UIHelper.GetGoodIDByCurrencyType((AldaRix.GameEngine.Logic.MoneyTypes) type);
            //获取物品名字
            var goodVO = ConfigVO<GoodVO>.Instance.GetData(goodID);
            if (goodVO != null)
                m_ShowSendLabel.text = string.Format(Localization.Get("STR_XIAOHAODEZUANSHIJIANG309"), redBagParamVO.Params, goodVO.Title);
            else
                m_ShowSendLabel.text = string.Format(Localization.Get("STR_XIAOHAODEZUANSHIJIANG310"), redBagParamVO.Params);
        }
    }

    private bool RuleValue(bool isHint = false)
    {
        var result = true;
        // If the config row for selectIndex is missing, no check runs and the result stays true.
        if (redBagVO == null)
            redBagVO = ConfigVO<RedBagVO>.Instance.GetData(selectIndex);

        if (redBagVO != null)
        {
            RefreshSend(costType);

            //判断金额大小
            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.UserMoney < costDiamond)
            {
                // Example: money 50, amount 80, minimum 10 gives amount 50 in white. Money 5 with
                // the same minimum gives amount 10 in red, because even the minimum is
                // unaffordable.
                if (Global.Data.roleData.UserMoney < redBagVO.ZuanShiMin)
                {
                    costDiamond = redBagVO.ZuanShiMin;
                    m_labelNameNum.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red);
                }
                else
                {
                    costDiamond = Global.Data.roleData.UserMoney;
                    m_labelNameNum.color = Color.white;
                }

                m_labelNameNum.text = costDiamond.ToString();
                RefreshSend(costType);

                // Early returns happen only when isHint is set. With isHint false, the correction
                // is applied and checking continues to the packet count, and the result stays
                // true.
                if (isHint)
                {
                    Super.HintMainText(Localization.Get("STR_ZUANSHIBUZU2988"));
                    result = false;
                    return result;
                }
            }
            else if (redBagVO.ZuanShiMin > 0 && costDiamond < redBagVO.ZuanShiMin)
            {
                costDiamond = redBagVO.ZuanShiMin;
                if (Global.Data != null && Global.Data.roleData != null &&
                    Global.Data.roleData.UserMoney < redBagVO.ZuanShiMin)
                {
                    m_labelNameNum.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red);
                }
                else
                {
                    m_labelNameNum.color = Color.white;
                }

                m_labelNameNum.text = costDiamond.ToString();
                RefreshSend(costType);

                if (isHint)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_HONGBAOJINEBUKE311"), redBagVO.ZuanShiMin));
                    result = false;
                    return result;
                }
            }
            else if (redBagVO.ZuanShiMax > 0 && costDiamond > redBagVO.ZuanShiMax)
            {
                costDiamond = redBagVO.ZuanShiMax;

                m_labelNameNum.color = Color.white;
                m_labelNameNum.text = costDiamond.ToString();
                RefreshSend(costType);

                if (isHint)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_HONGBAOJINEBUKE312"), redBagVO.ZuanShiMax));
                    result = false;
                    return result;
                }
            }


            // The count checks also form a chain, so only one count correction happens per call.
            // The last branch compares the count with the payout label that RefreshSend wrote.
            if (redBagVO.PlayerMin > 0 && sendNumber < redBagVO.PlayerMin)
            {
                sendNumber = redBagVO.PlayerMin;

                m_labelBagNum.color = Color.white;
                m_labelBagNum.text = sendNumber.ToString();

                if (isHint)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_LINGQURENSHUBUKE313"), redBagVO.PlayerMin));
                    result = false;
                    return result;
                }
            }
            else if (redBagVO.PlayerMax > 0 && sendNumber > redBagVO.PlayerMax)
            {
                sendNumber = redBagVO.PlayerMax;

                m_labelBagNum.color = Color.white;
                m_labelBagNum.text = sendNumber.ToString();

                if (isHint)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_LINGQURENSHUBUKE314"), redBagVO.PlayerMax));
                    result = false;
                    return result;
                }
            }
            else if (sendNumber > Global.SafeConvertToInt64(m_labelGoldNum.text))
            {
                sendNumber = (int)costDiamond;
                m_labelBagNum.color = Color.white;
                m_labelBagNum.text = sendNumber.ToString();

                if (isHint)
                {
                    Super.HintMainText(Localization.Get("STR_LINGQURENSHUBUKE315"));
                    result = false;
                    return result;
                }
            }
            else
            {
                // No correction was needed, so any red warnings are cleared and the payout text is
                // rebuilt.
                m_labelNameNum.color = Color.white;
                m_labelBagNum.color = Color.white;
                RefreshSend(costType);
            }
        }

        return result;
    }

    public void RefreshDiamond()
    {
        // Shows the player's UserMoney. Global.Data and roleData are assumed to be set here,
        // unlike in RuleValue, which checks them for null.
        m_labeDiamondNum.text = Global.Data.roleData.UserMoney.ToString();
    }

    //添加场景模糊图
    private void AddBak(bool uiBackground = true)
    {
        // A backdrop is added only when none is present, which avoids a second texture if this
        // runs again before CloseBak.
        if ((m_OnClickClose != null) && (m_OnClickClose.mainTexture == null))
        {
            if (uiBackground)
                m_OnClickClose.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            else
                m_OnClickClose.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();

            // Clicking the blurred backdrop closes the window, the same as the close button.
            UIEventListener.Get(m_OnClickClose.gameObject).onClick = delegate(GameObject e)
            {
                Close();
            };
        }
    }

    private void CloseBak()
    {
        if (m_OnClickClose && m_OnClickClose.mainTexture)
        {
            // The backdrop is handed back to UIManage as a RenderTexture and then cleared, so
            // AddBak can take a new one on the next load.
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_OnClickClose.mainTexture as RenderTexture, true);
            m_OnClickClose.mainTexture = null;
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (isLock)
        {
            // Time accumulates only while locked. Once it reaches one second, the lock and the
            // counter both reset, and the next send can go out.
            deltaTotal += deltaTime;

            if (deltaTotal >= 1f)
            {
                isLock = false;
                deltaTotal = 0;
            }
        }
    }
}
