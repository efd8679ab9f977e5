/*
 * Runs the timed secret store offer window. After the layout loads it binds the named widgets and
 * asks the server for the store info. It also blurs a background, adds a particle effect, and
 * fills the description, price, countdown and reward icons from the ZhiGou entry chosen by the
 * shared secreStoreInfo.currStage. Buy sends a purchase request, PaySuccessCallBack moves state 0
 * to 3, and Get asks the server for the award. Update refreshes the countdown once per accumulated
 * second and closes the window when time runs out. Close returns pooled icons and the blurred
 * texture.
 */
using System.Collections.Generic;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine;
public class SecretStoreUILogic : SelroRel
{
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

    private float m_TimeDelta;
    private List<GoodsIcon> goodpool = new List<GoodsIcon>();
    private string _backTime;

    /// <summary>
    /// Whole seconds come from integer division of milTime, and negatives are clamped to 0. For
    /// example, 90500 ms gives 90 and -300 ms gives 0. It reads secreStoreInfo without a null
    /// check.
    /// </summary>
    public string BackTime
    {
        get
        {
            var vo = AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo;
            long milSeconds = vo.milTime;
            long seconds = milSeconds / 1000;
            if (seconds < 0)
            {
                seconds = 0;
            }

            _backTime = UIHelper.FormatSecs(seconds);
            return _backTime;
        }
    }

    const int diamondGoodID = 7006;
    UITexture mBak;
    /// <summary>
    /// The effect instance is created only while this is null, and Close never clears it.
    /// </summary>
    GameObject obj;
    
    #region 按钮事件
    void OnSecretStoreCloseClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_SecretStore, false);
    }

    void OnSecretStoreBuyClick(GameObject go)
    {
        // The offer entry is looked up by the current stage number, the same key InitController
        // uses.
        var zhigouVO = ZhiGouVO.GetZhiGouItemVOByID(AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.currStage);        
        if (zhigouVO != null)
        {
            var straightBuyID = zhigouVO.StraightBuyID;
            // This assigns the class field price, not a local.
            price = zhigouVO.Value;
            var productId = zhigouVO.ProductID;
            ChongZhi(price, productId, straightBuyID, zhigouVO.Name, zhigouVO.Des);
        }
    }

    void OnSecretStoreGetClick(GameObject go)
    {
        var zhigouVO = ZhiGouVO.GetZhiGouItemVOByID(AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.currStage);
        if (zhigouVO != null)
        {
            var straightBuyID = zhigouVO.StraightBuyID;
            // A non-positive StraightBuyID sends no award request.
            if (straightBuyID <= 0)
            {
                return;
            }
            GameInstance.Game.CMD_SPR_SECRESTORE_AWARD_Request(straightBuyID);
        }
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_SecretStore;
    }
    #endregion
    #region 委托设置
    public override void Open()
    {
        m_bIsFullScreenUI = false;

        // Reopening an open window runs Close first, so pooled icons and the blurred texture are
        // released before the layout loads again.
        if (isOpen())
            Close();

        base.Open();
        LoadUIByPath(UIConst.UI_SECRETSTORE_PATH);

        OpenForm();

    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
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

        // Handlers are assigned with =, which replaces any earlier handler instead of stacking a
        // second one.
        m_SecretStoreClose.MouseLeftButtonUp = OnSecretStoreCloseClick;
        m_SecretStoreBuy.MouseLeftButtonUp = OnSecretStoreBuyClick;
        m_SecretStoreGet.MouseLeftButtonUp = OnSecretStoreGetClick;

        //请求购买确认信息
        GameInstance.Game.CMD_SPR_SECRESTORE_INFO_Request();

        AddBak();

        // The window is filled from whatever secreStoreInfo holds at this moment, independent of
        // the info request sent just above.
        InitController();
        if (null == obj)
        {
            obj = NGUITools.AddChild(aTmUIPanel.gameObject, Resources.Load("UITeXiao/Prefabs_new/ShangDian/ShenMiShop_effect") as GameObject);
            if (null != obj)
            {
                obj.SetActive(true);

                // The effect is moved onto the MUUI layer. Each renderer then gets a
                // TMUIRendererWidget, added only if missing, with its queue set to Background.
                obj.ReplaceLayerInChildren(LayerMask.NameToLayer("MUUI"));

                Renderer[] renders = obj.GetComponentsInChildren<Renderer>();

                for (int i = 0; i < renders.Length; i++)
                {
                    TMUIRendererWidget widget = renders[i].gameObject.GetComponent<TMUIRendererWidget>();
                    if (null == widget)
                    {
                        widget = renders[i].gameObject.AddComponent<TMUIRendererWidget>();
                    }
                    widget.queue = TMUIRendererQueue.Background;
                }
            }
        }
        
    }

    /// <summary>
    /// Hands the texture back to UIManage and clears it, so the next AddBak fetches a new one.
    /// </summary>
    public void CloseBak()
    {
        if(mBak && mBak.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(mBak.mainTexture as RenderTexture);
            
            mBak.mainTexture = null;
        }
    }

    /// <summary>
    /// The texture lives on the OnClickClose object. A new blur is requested only when mainTexture
    /// is empty, so repeated calls keep the existing one. uiBackground picks the UI blur (true) or
    /// the scene blur (false).
    /// </summary>
    public void AddBak(bool uiBackground = true)
    {

        if (mBak == null)
        {
            mBak = m_OnClickClose.GetComponent<UITexture>();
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
    /// <summary>
    /// Written by the buy click. InitController declares its own local price, which shadows this
    /// field.
    /// </summary>
    private int price;
    public void InitController()
    {
        bool refresh = false;
        var vo = AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo;
        // refresh is true whenever the info exists, so in that case the icons are rebuilt on every
        // call. currStage is read below even if the info is null.
        if (vo != null)
        {
            refresh = true;
        }
        var zhigouVO = ZhiGouVO.GetZhiGouItemVOByID(AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.currStage);
        if (zhigouVO != null)
        {
            // An empty BackGround falls back to ShenMiShop_bg as the image name.
            string pName = zhigouVO.BackGround == string.Empty ? "ShenMiShop_bg" : zhigouVO.BackGround;
            m_SecretStoreTexture.URL = string.Format("NetImages/GameRes/MU2Images/SecretStoreUI/{0}.png", pName);
            m_SecretStoreDescription.text = zhigouVO.ForDisplay.ToString();

            int price = zhigouVO.Value;
            m_SecretStoreBuyLabel.text = string.Format(Localization.Get("STR_YUAN6680"), price);
            m_SecretStoreBackTime.text = Localization.Get("STR_SHENGYUSHIJIAN6681");
            m_SecretStoreBackTimeNumber.text = BackTime;

            if (goodpool.Count == 0 || refresh == true)
            {
                GoodClear();
                // Goods is read as "id,count|id,count". For example, "1001,5|1002,1" yields two
                // icons with counts 5 and 1. Each entry needs a comma, because g[1] is read
                // directly.
                string[] goodStrArr = zhigouVO.Goods.Split('|');
                foreach (var goodData in goodStrArr)
                {
                    string[] g = goodData.Split(',');
                    int goodID = -1;
                    int.TryParse(g[0], out goodID);
                    // An unparsable or non-positive id returns from the whole method. Later
                    // entries, the grid reposition and the button state are then all skipped.
                    if (goodID <= 0)
                    {
                        return;
                    }
                    GoodsIcon icon = GetGoodIcon(goodID, g[1]);
                    if (icon != null)
                    {
                        goodpool.Add(icon);
                    }

                }
            }

            // Asks the grid to lay out the newly parented icons.
            m_SecretStoreAwardGrid.repositionNow = true;

            SetButtonState(AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.state);
        }
        
    }

    /// <summary>
    /// Returns null when the id has no GoodVO config. The count is parsed with int.Parse, which
    /// throws on a non-numeric string. The icon comes from GoodIconManager's pool and is parented
    /// to the award grid.
    /// </summary>
    private GoodsIcon GetGoodIcon(int ID, string number)
    {

        GoodsIcon award = null;

        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(ID);
        if (good != null)
        {
            GoodsData data = GoodsManager.GetDummyGoodsDataMu(ID, 0, 0, 0, 0, 0, int.Parse(number));
            award = GoodIconManager.GetGoodsIcon();
            award.SetPartent(m_SecretStoreAwardGrid.transform);
            award.transform.localPosition = Vector3.zero;
            award.transform.localScale = Vector3.one;
            award.goodsData = data;
            award.SelectSprite.gameObject.SetActive(false);
            award.CanNotUseSprite.gameObject.SetActive(false);
            GameObject goodsTop = null;

            // A pooled icon may still carry its label from an earlier use, and that label is
            // reused. Otherwise the buy label is cloned as a template.
            if (award.transform.FindChild("SecretStoreGoodsIconLabel"))
            {
                goodsTop  = award.transform.FindChild("SecretStoreGoodsIconLabel").gameObject;
            }
            else
            {
                goodsTop = NGUITools.AddChild(award.gameObject, m_SecretStoreBuyLabel.gameObject);
            }
            if(goodsTop != null)
            {
                goodsTop.SetActive(true);
                // Places the label 60 units below the icon centre.
                goodsTop.transform.localPosition = new Vector3(0,-60,0);
                UILabel titleLabel = goodsTop.GetComponent<UILabel>();
                if(titleLabel != null)
                {
                    // The rename is what lets the lookup above and GoodClear find this label
                    // later.
                    titleLabel.gameObject.name = "SecretStoreGoodsIconLabel";
                    titleLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                    titleLabel.depth = 120;
                    titleLabel.fontSize = 20;
                    titleLabel.text = AldaRix.GameEngine.Logic.Global.GetColorStringForNGUIText("aadeff", good.Title);
                }


            }
    
            // Clicking an icon shows a goods tip built from that icon's goodsData.
            award.OnMouseButtonUp = delegate (GameObject go)
   {
       TMTools.ShowTip(award.GetComponent<GoodsIcon>(), AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, award.GetComponent<GoodsIcon>().goodsData, true, null, true, true);
   };

        }
        return award;
        
    }
    

    /// <summary>
    /// The amount sent is money times 10, so a Value of 6 goes out as 60. name and des are not
    /// used.
    /// </summary>
    private void ChongZhi(int money, string productId = "", int zhigouID = 0, string name = "", string des = "")
    {
        GameInstance.Game.SendZhiGouStateRequest(productId,money * 10,zhigouID);
    }

    /// <summary>
    /// Acts only on success, with Data and secreStoreInfo present and state 0. The bought id is
    /// saved under "SecretStoreBuyID" plus the role id. Any other state leaves everything
    /// unchanged.
    /// </summary>
    public void PaySuccessCallBack(bool success,int zhigouID,string jsonMsg)
    {
        if(success && AldaRix.GameEngine.Logic.Global.Data != null && AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo != null)
        {

            if (AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.state == 0)
            {
                PlayerPrefs.SetInt("SecretStoreBuyID" + AldaRix.GameEngine.Logic.Global.Data.RoleID, zhigouID);
                PlayerPrefs.Save();
                AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.state = 3;
                SetButtonState(AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.state);
            }



        }

    }
    /// <summary>
    /// Both buttons are hidden and re-enabled first, so each state starts from the same baseline. A
    /// state matching no case leaves both hidden.
    /// </summary>
    public void SetButtonState(int state)
    {
        m_SecretStoreBuy.gameObject.SetActive(false);
        m_SecretStoreGet.gameObject.SetActive(false);
        m_SecretStoreBuy.isEnabled = true;
        m_SecretStoreGet.isEnabled = true;
        switch (state)
        {
            case (int)SecretStoreState.Buy:
                m_SecretStoreBuy.gameObject.SetActive(true);
                break;
            case (int)SecretStoreState.CanGet:
                m_SecretStoreGetLabel.text = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");
                m_SecretStoreGet.gameObject.SetActive(true);
                break;
            case (int)SecretStoreState.AlreadyGet:
                m_SecretStoreGetLabel.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
                m_SecretStoreGet.isEnabled = false;
                m_SecretStoreGet.gameObject.SetActive(true);
                break;
            // Shows the buy button disabled with in-progress text. This overwrites the price text,
            // which only InitController writes back.
            case (int)SecretStoreState.Zhifu:
                m_SecretStoreBuyLabel.text = Localization.Get("STR_GOUMAIZHONG529");
                m_SecretStoreBuy.isEnabled = false;
                m_SecretStoreBuy.gameObject.SetActive(true);
                break;
        }
    }

    #endregion
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Time accumulates across frames. Subtracting 1 later keeps the remainder, so 0.6 + 0.6 =
        // 1.2 triggers one tick and carries 0.2. At most one tick runs per frame.
        m_TimeDelta += deltaTime;
        if (m_TimeDelta > 1)
        {
            if (AldaRix.GameEngine.Logic.Global.Data != null && AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo != null)
            {
                // Integer division treats anything under 1000 ms as expired. The offer is then
                // marked closed, its time zeroed and its state set to 2.
                if((AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.milTime / 1000) <= 0)
                {
                    AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.isOpen = 0;
                    AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.milTime = 0;
                    AldaRix.GameEngine.Logic.Global.Data.secreStoreInfo.state = 2;
                    var uiClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass();
                    // The main UI is refreshed only when the scene UI class is 0 or
                    // ZhanMengLingDi.
                    if ((int)uiClass == 0 || uiClass == AldaRix.GameFramework.Logic.SceneUIClasses.ZhanMengLingDi)
                    {
                        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic != null)
                            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic.UpdateSecretStore();
                    }
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_SecretStore, false);
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHENMISHANGRENYILI6682"));

                }
            }

            
            // Runs on every tick, including the tick that has just closed the window.
            m_SecretStoreBackTimeNumber.text = BackTime;
            m_TimeDelta -= 1;
        }
    }

    /// <summary>
    /// Each icon is detached, its label destroyed immediately, and the icon returned to
    /// GoodIconManager. The list is then emptied, so goodpool.Count reads 0 for the next fill.
    /// </summary>
    private void GoodClear()
    {
        if (goodpool != null)
        {
            foreach(var v in goodpool)
            {
                v.transform.parent = null;
                GameObject topLabel = v.transform.FindChild("SecretStoreGoodsIconLabel").gameObject;
                if(topLabel != null)
                    GameObject.DestroyImmediate(topLabel);
                GoodIconManager.ReleaseGoodsIcon(v);
            }
            goodpool.Clear();
        }
    }
    /// <summary>
    /// Icons and the blurred texture are released before the base close. mBak is nulled so the next
    /// AddBak reads the UITexture component again.
    /// </summary>
    public override void Close()
    {
        GoodClear();
        CloseBak();
        mBak = null;
        base.Close();
    }
}
