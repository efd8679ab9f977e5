/*
 * Shows a timed paid offer window with a blurred backdrop, an award grid, a countdown and a buy or
 * claim button. The offer data lives in the shared Global.Data.newSecreStoreInfo object.
 * OnUILoadFinish binds the widgets, asks the server for the offer and draws whatever is already
 * cached. Each server info or award reply replaces that object and redraws through InitController.
 * Buying goes through ChongZhi, and PaySuccessCallBack then flips the cached state. Update ticks
 * once per second to refresh the countdown and close the window when the time is used up.
 */
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
using GameEngine = AldaRix.GameEngine;

public class NewSecretStoreUILogic : SelroRel
{
    #region UI相关变量

    #region UI控件名字

    /// <summary>
    /// Child widget names that OnUILoadFinish looks up inside the loaded UI prefab; renaming a
    /// widget in the prefab breaks the lookup.
    /// </summary>
    protected const string n_SecretStoreClose = "SecretStoreClose";
    protected const string n_SecretStoreBuy = "SecretStoreBuy";
    protected const string n_SecretStoreGet = "SecretStoreGet";
    protected const string n_SecretStoreDescription = "SecretStoreDescription";
    protected const string n_SecretStoreBackTime = "SecretStoreBackTime";
    protected const string n_SecretStoreBackTimeNumber = "SecretStoreBackTimeNumber";
    protected const string n_SecretStoreBuyLabel = "SecretStoreBuyLabel";
    protected const string n_SecretStoreGetLabel = "SecretStoreGetLabel";
    protected const string n_SecretStoreAwardName = "SecretStoreAwardName";
    protected const string n_SecretStoreAwardGrid = "SecretStoreAwardGrid";
    protected const string n_SecretStoreTexture = "SecretStoreTexture";
    protected const string n_OnClickClose = "OnClickClose";

    #endregion

    #region UI名字
    private const int diamondGoodID = 7006;
    protected TMButton m_SecretStoreClose;
    protected TMButton m_SecretStoreBuy;
    protected TMButton m_SecretStoreGet;
    protected UILabel m_SecretStoreDescription;
    protected UILabel m_SecretStoreBackTime;
    protected UILabel m_SecretStoreBackTimeNumber;
    protected UILabel m_SecretStoreBuyLabel;
    protected UILabel m_SecretStoreGetLabel;
    protected UILabel m_SecretStoreAwardName;
    protected UISprite m_SecretStoreDescriptionFlag;
    protected UIGrid m_SecretStoreAwardGrid;
    protected ShowNetImage m_SecretStoreTexture;
    protected GameObject m_OnClickClose;
    /// <summary>
    /// Seconds built up by Update since its last one-second tick; it holds the fractional remainder
    /// between ticks.
    /// </summary>
    private float m_TimeDelta = 0;
    public string BackTime
    {
        get
        {
            // Reads milTime as milliseconds and formats whole seconds, so 90500 gives 90 and any
            // negative value gives 0. With no offer data the text is the formatting of 0 seconds,
            // and the result is also cached in _backTime on every read.
            var data = GameEngine.Logic.Global.Data.newSecreStoreInfo;
            long _value = 0;
            if (data != null)
            {
                var backTime = data.milTime;
                _value = backTime / 1000;
                if(_value < 0)
                {
                    _value = 0;
                }
            }
            _backTime = UIHelper.FormatSecs(_value, string.Empty);
            return _backTime;
        }
    }
    private string _backTime = string.Empty;
    private UITexture mBak;
    /// <summary>
    /// Background particle effect added under the panel; it is created only while this reference is
    /// null, so reloading the UI on the same instance does not stack copies.
    /// </summary>
    private GameObject obj;
    /// <summary>
    /// Last price sent by the buy button, taken from moneyValue.
    /// </summary>
    private int price;

    #endregion

    #endregion
    #region OnClick

    /// <summary>
    /// 关闭按鈕
    /// </summary>
    /// <param name="go"></param>
    private void OnSecretStoreCloseClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewSecretStore, false, false, true, true, null);
    }

    /// <summary>
    /// 購買按鈕
    /// </summary>
    /// <param name="go"></param>
    private void OnSecretStoreBuyClick(GameObject go)
    {
        var data = GameEngine.Logic.Global.Data.newSecreStoreInfo;
        if(data != null)
        {
            // The stage id doubles as the purchase id, and the same currStage is what the claim
            // button later sends.
            int zhigouID = data.currStage;
            price = data.moneyValue;
            string productID = data.iosProductID;
            ChongZhi(price, productID, zhigouID, data.zhiGouName, data.zhiGouDes);
        }
        else
        {
            // With no offer cached there is nothing to buy, so the window closes and the shared
            // hint text is shown.
            OnSecretStoreCloseClick(null);
            Super.HintMainText(Localization.Get("STR_SHENMISHANGRENYILI6682"));
        }
    }
    private void OnSecretStoreGetClick(GameObject go)
    {
        var getinfo = GameEngine.Logic.Global.Data.newSecreStoreInfo;
        if(getinfo != null)
        {
            int currStageID = getinfo.currStage;
            // A stage of zero or below is ignored, so no award request goes out for an unset
            // offer.
            if(currStageID <= 0)
            {
                return;
            }
            GameEngine.Network.GameInstance.Game.CMD_SPR_NEWSECRESTORE_AWARD_Request(currStageID);
        }
    }
    #endregion
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_NewSecretStore;
    }

    /// <summary>
    /// 注册网络通信处理函数: the offer (its info, or its award's answer) is kept as newSecreStoreInfo and shown.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Both replies are decoded as a full SecreStoreInfo, so an award reply replaces the whole
        // cached offer, including its state, and the buttons follow it.
        RegisterObserver((int)GameEngine.Network.TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_INFO, e => OnSecreStoreInfo(e));
        RegisterObserver((int)GameEngine.Network.TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_AWARD, e => OnSecreStoreInfo(e));
    }

    private void OnSecreStoreInfo(GameEngine.Network.MUSocketConnectEventArgs e)
    {
        // The decoded object overwrites the global one outright, and InitController dereferences
        // the widget fields, so it relies on OnUILoadFinish having assigned them.
        GameEngine.Logic.Global.Data.newSecreStoreInfo = DataHelperEx.BytesToObject<SecreStoreInfo>(e.bytesData, 0, e.bytesData.Length);
        InitController();
    }

    public override void Open()
    {
        m_bIsFullScreenUI = false;

        // An already open instance is closed first, which releases its icons and backdrop before
        // the prefab is loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_SECRETSTORE_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        //初始化所有UI对象
        //绑定界面按钮事件
        m_SecretStoreClose = GetTMButton(n_SecretStoreClose);
        m_SecretStoreBuy = GetTMButton(n_SecretStoreBuy);
        m_SecretStoreGet = GetTMButton(n_SecretStoreGet);
        m_SecretStoreDescription = GetLabel(n_SecretStoreDescription);
        m_SecretStoreBackTime = GetLabel(n_SecretStoreBackTime);
        m_SecretStoreBackTimeNumber = GetLabel(n_SecretStoreBackTimeNumber);
        m_SecretStoreBuyLabel = GetLabel(n_SecretStoreBuyLabel);
        m_SecretStoreGetLabel = GetLabel(n_SecretStoreGetLabel);
        m_SecretStoreAwardName = GetLabel(n_SecretStoreAwardName);
        m_SecretStoreAwardGrid = GetGrid(n_SecretStoreAwardGrid);
        m_SecretStoreTexture = GetNetImage(n_SecretStoreTexture);
        m_OnClickClose = GetGameObject(n_OnClickClose);

        m_SecretStoreClose.MouseLeftButtonUp = OnSecretStoreCloseClick;
        m_SecretStoreBuy.MouseLeftButtonUp = OnSecretStoreBuyClick;
        m_SecretStoreGet.MouseLeftButtonUp = OnSecretStoreGetClick;
        // The request is sent before InitController, so the first draw uses any offer already
        // cached and the reply redraws it when it arrives.
        GameEngine.Network.GameInstance.Game.CMD_SPR_NEWSECRESTORE_INFO_Request();
        // AddBak needs m_OnClickClose, so it has to run after the widget lookups above.
        AddBak(true);
        InitController();

        if (null == obj)
        {
            obj = NGUITools.AddChild(aTmUIPanel.gameObject, Resources.Load("UITeXiao/Prefabs_new/ShangDian/ShenMiShop_effect") as GameObject);
            if (null != obj)
            {
                obj.SetActive(true);
                // The effect is moved to the MUUI layer, and every renderer gets a
                // TMUIRendererWidget with the Background queue so it draws behind the window's
                // widgets.
                GameEngine.Logic.U3DUtils.ReplaceLayerInChildren(obj, LayerMask.NameToLayer("MUUI"), null);
                Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; i++)
                {
                    TMUIRendererWidget tmojb = renderers[i].gameObject.GetComponent<TMUIRendererWidget>();
                    if (null == tmojb)
                    {
                        tmojb = renderers[i].gameObject.AddComponent<TMUIRendererWidget>();
                    }
                    tmojb.queue = TMUIRendererQueue.Background;
                }
            }
        }
    }

    public void CloseBak()
    {
        // The blur texture is handed back to UIManage as a RenderTexture and then cleared, so
        // AddBak fetches a new one next time.
        if (mBak && mBak.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(mBak.mainTexture as RenderTexture, true);
            mBak.mainTexture = null;
        }
    }

    public void AddBak(bool uiBackground = true)
    {
        // The UITexture is found once on the close-click area and reused until Close clears mBak.
        if (mBak == null)
        {
            mBak = m_OnClickClose.GetComponent<UITexture>();
        }
        // A texture is only assigned while the slot is empty; true uses the blurred UI background,
        // false the blurred scene background.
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

    public void InitController()
    {
        int zhigouID = 1;
        bool success = false;
        var data = GameEngine.Logic.Global.Data.newSecreStoreInfo;
        // With no offer cached the method does nothing, and the labels keep their prefab or
        // previous values.
        if (data != null)
        {
            zhigouID = data.currStage;
            success = true;
            //BG
            m_SecretStoreTexture.URL = "NetImages/GameRes/MU2Images/SecretStoreUI/ShenMiShop_bg.png";

            //STR
            m_SecretStoreDescription.text = data.rebateValue.ToString();
            int _price = data.moneyValue;
            // The buy label shows moneyValue through a localized format; SetButtonState state 3
            // later overwrites this text.
            m_SecretStoreBuyLabel.text = string.Format(Localization.Get("STR_YUAN6680"), _price);
            m_SecretStoreBackTime.text = Localization.Get("STR_SHENGYUSHIJIAN6681");
            m_SecretStoreBackTimeNumber.text = BackTime;

            //award
            if(success)
            {
                // Grid children already present are reused by index, and new pooled icons are
                // created only for goods beyond that count. For example, 2 children and 3 goods
                // give one new icon.
                int childCount = m_SecretStoreAwardGrid.transform.childCount;
                var goods = data.goods;
                for (int i = 0; i < goods.Count; i++)
                {
                    GameObject itemObj = null;
                    GoodsData item = new GoodsData();
                    var info = goods[i];
                    item.GoodsID = info.goodsId;
                    item.GCount = info.goodsNum;
                    if (i < childCount)
                    {
                        itemObj = m_SecretStoreAwardGrid.transform.GetChild(i).gameObject;
                    }
                    else
                    {
                        GoodsIcon goodsIcon = GetGoodsIcon(null);
                        goodsIcon.SetPartent(m_SecretStoreAwardGrid.transform);
                        itemObj = goodsIcon.gameObject;
                        itemObj.transform.localPosition = Vector3.zero;
                        itemObj.transform.localScale = Vector3.one;
                    }
                    SetGoodIconData(itemObj, item);
                }
                // Asks the grid to lay out its children again after icons were added or changed.
                m_SecretStoreAwardGrid.repositionNow = true;

                SetButtonState(data.state);
            }
        }
    }

    private void SetGoodIconData(GameObject go, GoodsData goodData)
    {
        if (go == null || goodData == null)
        {
            return;
        }
        GoodsIcon award = go.GetComponent<GoodsIcon>();
        if (award == null)
        {
            return;
        }
        // An icon that already shows the same GoodsID and GCount is left alone, so redraws on
        // every server reply do not rebuild its label or tooltip handler.
        if (award.GoodData == null
            || award.goodsData.GoodsID != goodData.GoodsID
            || award.goodsData.GCount != goodData.GCount)
        {
            award.goodsData = goodData;
            award.SelectSprite.gameObject.SetActive(false);
            award.CanNotUseSprite.gameObject.SetActive(false);

            GameObject goodsIconLabel = null;
            // The label is looked up by the name it is given below; without that rename a new copy
            // of the buy label would be added on every change.
            if (award.transform.FindChild("SecretStoreGoodsIconLabel"))
            {
                goodsIconLabel = award.transform.FindChild("SecretStoreGoodsIconLabel").gameObject;
            }
            else
            {
                goodsIconLabel = NGUITools.AddChild(award.gameObject, m_SecretStoreBuyLabel.gameObject);
            }
            if (goodsIconLabel != null)
            {
                goodsIconLabel.SetActive(true);
                // The label sits 60 units under the icon, and it is drawn at depth 120 and font
                // size 20, with the item title coloured aadeff.
                goodsIconLabel.transform.localPosition = new Vector3(0, -60, 0);
                UILabel label = goodsIconLabel.GetComponent<UILabel>();
                if (label != null)
                {
                    label.gameObject.name = "SecretStoreGoodsIconLabel";
                    label.overflowMethod = UILabel.Overflow.ResizeFreely;
                    label.depth = 120;
                    label.fontSize = 20;
                    GoodVO good = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);
                    if (good != null)
                    {
                        label.text = GameEngine.Logic.Global.GetColorStringForNGUIText("aadeff", good.Title);
                    }
                }
            }
            // The tooltip reads goodsData when clicked rather than capturing it, so it shows
            // whatever item the icon holds at that moment.
            award.OnMouseButtonUp = delegate(GameObject g) { TMTools.ShowTip(award.GetComponent<GoodsIcon>(), TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, award.GetComponent<GoodsIcon>().goodsData, true, null); };
        }
    }

    private void ChongZhi(int money, string productId = "", int zhigouID = 0, string name = "", string des = "")
    {
        // The amount sent is ten times the given money, so a moneyValue of 6 is sent as 60.
        GameEngine.Network.GameInstance.Game.SendZhiGouStateRequest(productId, money * 10, zhigouID);
    }

    public void PaySuccessCallBack(bool success, int zhigouID, string jsonMsg)
    {
        if (success)
        {
            var data = GameEngine.Logic.Global.Data;
            if(data != null)
            {
                if (data.newSecreStoreInfo == null)
                {
                    return;
                }
                int state = data.newSecreStoreInfo.state;
                // Only an offer still waiting for purchase (state 0) is changed. The purchase id
                // is stored per role in PlayerPrefs, and the local state becomes 3, which shows
                // the disabled in-progress buy button until the server sends a new state.
                if (state == 0)
                {
                    PlayerPrefs.SetInt("SecretStoreBuyID" + GameEngine.Logic.Global.Data.RoleID, zhigouID);
                    PlayerPrefs.Save();
                    data.newSecreStoreInfo.state = 3;
                    SetButtonState(data.newSecreStoreInfo.state);
                }
            }
        }
    }
    public void SetButtonState(int state)
    {
        // Both buttons are hidden and re-enabled first, so each state starts from the same base;
        // any state outside 0 to 3 leaves both buttons hidden.
        m_SecretStoreBuy.gameObject.SetActive(false);
        m_SecretStoreGet.gameObject.SetActive(false);

        m_SecretStoreBuy.isEnabled = true;
        m_SecretStoreGet.isEnabled = true;

        switch (state)
        {
            case 0:
                m_SecretStoreBuy.gameObject.SetActive(true);
                break;
            case 1:
                // State 1 shows an enabled claim button, state 2 a disabled already-claimed
                // button, and state 3 a disabled buy button with in-progress text.
                m_SecretStoreGetLabel.text = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");
                m_SecretStoreGet.gameObject.SetActive(true);
                break;
            case 2:
                m_SecretStoreGetLabel.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
                m_SecretStoreGet.isEnabled = false;
                m_SecretStoreGet.gameObject.SetActive(true);
                break;
            case 3:
                m_SecretStoreBuyLabel.text = Localization.Get("STR_GOUMAIZHONG529");
                m_SecretStoreBuy.isEnabled = false;
                m_SecretStoreBuy.gameObject.SetActive(true);
                break;
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        m_TimeDelta += deltaTime;
        // Runs at most once per accumulated second; subtracting 1 rather than resetting keeps the
        // remainder, so 1.03 leaves 0.03 for the next tick.
        if (m_TimeDelta > 1)
        {
            if (GameEngine.Logic.Global.Data != null && GameEngine.Logic.Global.Data.newSecreStoreInfo != null)
            {
                // Integer division treats anything under 1000 ms as expired, so 999 counts as 0.
                // This method never lowers milTime itself, so the countdown only changes when
                // milTime is updated elsewhere.
                if (GameEngine.Logic.Global.Data.newSecreStoreInfo.milTime / 1000 <= 0)
                {
                    GameEngine.Logic.Global.Data.newSecreStoreInfo.isOpen = 0;
                    GameEngine.Logic.Global.Data.newSecreStoreInfo.milTime = 0;
                    GameEngine.Logic.Global.Data.newSecreStoreInfo.state = 2;
                    SceneUIClasses zoneClassify = GameEngine.Logic.Global.GetMapSceneUIClass(-1);
                    // The main UI's offer entry is refreshed only when the current map's scene
                    // class is CityMap or ZhanMengLingDi.
                    if (zoneClassify == SceneUIClasses.CityMap || zoneClassify == SceneUIClasses.ZhanMengLingDi)
                    {
                        if (GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic != null)
                        {
                            GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic.UpdateSecretStore();
                        }
                    }
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewSecretStore, false, false, true, true, null);
                    Super.HintMainText(Localization.Get("STR_SHENMISHANGRENYILI6682"));
                }
            }
            // The label is checked because this tick may run before the widgets are loaded.
            if (m_SecretStoreBackTimeNumber != null)
            {
                m_SecretStoreBackTimeNumber.text = BackTime;
            }
            m_TimeDelta -= 1;
        }
    }
    private void ReleaseGoodsIconSecret()
    {
        if (ManagerGoodsIcon)
        {
            GoodsIcon goodicon = null;
            // Each pooled icon is stripped of what this window added before it goes back to the
            // pool: its click handler, a guide-arrow clone, the claimed marker and the item-name
            // label.
            for (int i = 0; i < ManagerIcons.Count; i++)
            {
                goodicon = ManagerIcons[i];
                if (goodicon != null)
                {
                    goodicon.OnMouseButtonUp = null;
                    Transform trans = goodicon.transform.Find("yindao_jiantou(Clone)");
                    if (trans != null)
                    {
                        GameObject.Destroy(trans.gameObject);
                    }
                    //检查是否有已领取图标，有则关闭
                    if(goodicon.transform.Find("HasGetAward") != null)
                    {
                        goodicon.transform.Find("HasGetAward").gameObject.SetActive(false);
                    }
                    //检查icon下的label
                    Transform labelTrans = goodicon.transform.FindChild("SecretStoreGoodsIconLabel");
                    if (labelTrans != null)
                    {
                        // DestroyImmediate removes the label at once; a deferred Destroy would
                        // leave it findable by name if the pooled icon were reused in the same
                        // frame.
                        GameObject.DestroyImmediate(labelTrans.gameObject);
                    }
                    GoodIconManager.ReleaseGoodsIcon(goodicon);
                }
            }
            // The list is cleared after release so a later pass cannot release the same icons
            // twice.
            ManagerIcons.Clear();
        }
    }
    public override void Close()
    {
        ReleaseGoodsIconSecret();
        CloseBak();
        // Clearing mBak makes the next AddBak fetch the UITexture from the newly loaded UI instead
        // of the old one.
        mBak = null;
        base.Close();
    }
}
