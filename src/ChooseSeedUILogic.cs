/*
 * Lets the player pick one seed from a config list and sends the choice with a monster id.
 * InitializeComponent binds the widgets, then LoadCfg copies CutivateGoodsAwardVO entries into
 * Dict. InitItem clones the template item once per entry, and AddBak sets a blurred backdrop.
 * SetParam supplies the monster id, clicking an item stores its goods id, and OK sends PlantCmd
 * with both ids. OK and Cancel only respond after Update has counted half a second, and Close
 * releases the backdrop texture.
 */
using Server.Data;
using AldaRix.Common;
using UnityEngine;

public class ChooseSeedUILogic : AldaRix.UIEngine.SelroRel
{
    #region const
    protected const string n_Close = "Close";
    protected const string n_ButtonCanel = "ButtonCanel";
    protected const string n_ButtonOk = "ButtonOk";  
    protected const string n_OnClickClose = "OnClickClose";
    protected const string n_RightScrollView = "RightScrollView";
    protected const string n_Grid = "Grid";
    protected const string n_Item = "Item";
    protected const string n_Name = "Name";
    protected const string n_Goods = "Goods";
    #endregion

    #region 变量
    protected TMButton m_Close = null;
    protected TMButton m_ButtonCanel = null;
    protected TMButton m_ButtonOk = null;   
    protected GameObject m_OnClickClose = null;
    protected UIScrollView m_RightScrollView = null;
    protected UIGrid m_Grid = null;
    protected GameObject m_Item = null;
    public UITexture mBak;
    #endregion
    /// <summary>
    /// Config entries keyed by GoodsID. LoadCfg keeps the first entry met for each id and drops
    /// later duplicates. InitItem builds one grid item per key.
    /// </summary>
    private DictionaryView<int, CutivateGoodsAwardVO> Dict = new DictionaryView<int, CutivateGoodsAwardVO>();
    /// <summary>
    /// Set only by SetParam from an int argument; it stays 0 when none was given.
    /// </summary>
    private int monsterID=0;
    /// <summary>
    /// The selected seed. InitItem sets it to the first entry's id while it is still unset, and
    /// ChooseSeed replaces it on click.
    /// </summary>
    private int goodsId = 0;//选中的id
    #region 重载方法
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()        //窗体类型
    {
   
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChooseSeed;
    }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()       //窗体层级
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_ChooseSeedPath);
        OpenForm();
    }    
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        // Returns the blurred texture taken by AddBak before the base close tears the window down.
        CloseBak();
        base.Close();
    }
    //初始化组件
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
        m_Close = GetTMButton(n_Close);
        m_ButtonCanel = GetTMButton(n_ButtonCanel);
        m_ButtonOk = GetTMButton(n_ButtonOk);
        m_OnClickClose = GetGameObject(n_OnClickClose);
        m_RightScrollView = GetUIScrollView(n_RightScrollView);
        m_Grid = GetGrid(n_Grid);
        m_Item = GetGameObject(n_Item);
        m_Close.MouseLeftButtonUp = OnCloseClick;
        m_ButtonCanel.MouseLeftButtonUp = OnButtonCanelClick;
        m_ButtonOk.MouseLeftButtonUp = OnButtonOkClick;
       
        LoadCfg();
        InitItem();
        AddBak();
    }
    /// <summary>
    /// 点击关闭
    /// </summary>
    /// <param name="go"></param>
    private void OnCloseClick(GameObject go)
    {
        Close();
    }
    /// <summary>
    /// Cancel, like OK, is ignored until tick is set; the top close button has no delay.
    /// </summary>
    private void OnButtonCanelClick(GameObject go)
    {
        if (tick)
        {
            Close();
        }
    }
    private float timer;
    private bool tick;
    /// <summary>
    /// Adds frame time until half a second has passed, then latches tick to true and stops
    /// counting. At 60 fps, for example, about 30 frames pass before OK and Cancel respond.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (!tick)
        {
            timer += Time.deltaTime;

        }
       
        if (timer >= 0.5f)
        {                     
            tick = true;
            timer = 0;
        }
    }
    /// <summary>
    /// Sends the selected goods id together with the monster id from SetParam, then closes. With no
    /// config entries goodsId stays 0.
    /// </summary>
    private void OnButtonOkClick(GameObject go)
    {
        if (tick)
        {
            YuanFenSkillData.PlantCmd(goodsId,this.monsterID);
            Close();
        }
      
        
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {

    }
    

    
   
   
    /// <summary>
    /// 初始化项用于克隆
    /// </summary>
    private void InitItem()
    {
        if (m_Item == null || m_Grid == null)
            return;
        if (Dict != null && Dict.Count > 0)
        {
            var e = Dict.GetEnumerator();
            while (e.MoveNext())
            {
                GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_Item.gameObject);
                if (go != null)
                {
                    go.transform.localRotation = this.m_Item.transform.localRotation;
                    go.SetActive(true);
                    GameObject goods = GetGameObject(n_Goods, go);
                    UILabel lb_Name = GetLabel(n_Name, go);


                    if (goods != null)
                    {
                        // Builds a one-count goods string and parses it into the icon data;
                        // GoodsID 1005, for example, gives "1005,1". GCount comes from
                        // GoodsManager.GetGoodGCount.
                        string goodsStr = e.Current.Value.GoodsID.ToString() + ",1";
                        GoodsData gData = GoodsManager.Parse(goodsStr);
                        gData.NeedCount = 1;
                        gData.GCount = GoodsManager.GetGoodGCount(e.Current.Value.GoodsID);
                        GoodsIcon icon = GetGoodsIcon(gData);

                        BoxCollider bc = icon.GetComponent<BoxCollider>();
                        if (bc == null)
                            return;
                        // The icon's collider is enabled only when GCount is negative, so the icon
                        // receives clicks only in that case.
                        if (gData.GCount < 0)
                        {
                            bc.enabled = true;
                        }
                        else
                        {
                            bc.enabled = false;
                        }
                        icon.SetPartent(goods.transform);
                       
                    }
                    if (lb_Name != null)
                    {
                        
                        lb_Name.text = e.Current.Value.name;
                    }
                    // The GoodsID is stored on the item's listener, so ChooseSeed can read back
                    // which entry was clicked.
                    UIEventListener listener = go.GetComponent<UIEventListener>();
                    if (listener == null)
                    {
                        listener = go.AddComponent<UIEventListener>();
                    }
                    if (listener != null)
                    {
                        listener.parameter = e.Current.Value.GoodsID;
                    }
                    UIEventListener.Get(go).onClick = ChooseSeed;
                    if (goodsId<=0)
                    {
                        goodsId = e.Current.Value.GoodsID;
                    }
                    
                }
            }
        }
    }

   
    #endregion
    /// <summary>
    /// Unboxes the id that InitItem stored. A missing listener or a null parameter leaves the
    /// current selection as it was.
    /// </summary>
    private void ChooseSeed(GameObject go)
    {
        UIEventListener listener = null;
        if (go != null)
        {
            listener = go.GetComponent<UIEventListener>();
        }
        if (listener != null)
        {
            if(listener.parameter!=null)
            {
                 goodsId = (int)listener.parameter;
            }
        }
        
    }
    private void LoadCfg()
    {
        var itor = CutivateGoodsAwardVO.GetEnumrator();

        while (itor.MoveNext())
        {
            if (Dict.ContainsKey(itor.Current.Value.GoodsID) == false)
            {
                Dict.Add(itor.Current.Value.GoodsID, itor.Current.Value);
            }
        }
        itor.Dispose();
    }
    /// <summary>
    /// Only an int is accepted as the monster id; null or any other type leaves monsterID
    /// unchanged.
    /// </summary>
    public override void SetParam(object param)
    {
        if (param==null)
        {
            return;
        }
        if (param is int)
        {
             monsterID = (int)param;
        }
        
    }
    /// <summary>
    /// Uses the UITexture on the OnClickClose object as the backdrop and fills it only when it has
    /// no texture yet. uiBackground chooses between the blurred UI image and the blurred scene
    /// image.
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
                mBak.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            else
                mBak.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
        }
    }
   
    public void CloseBak(bool isRunAction = true)
    {
        // Releases the texture and clears it, so a second call does nothing and a later AddBak
        // fetches a fresh one.
        if (mBak && mBak.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(mBak.mainTexture as RenderTexture);
            mBak.mainTexture = null;
        }
    }
}
