/// <summary>
/// Full-screen storage window built on BeiBaoLogic that shows a list of goods next to the common
/// backpack panel. Open loads the layout. OnUILoadFinish then sets CdTime from the "CangKuTime"
/// system parameter and calls GameInstance.Game.SpriteGetZhongShenCangKuDataList. RefreshJinDanList
/// stores a received list, sorted by BagIndex, in Global.Data. If the window is open, it calls
/// RefreshStaticUI, which shows the goods and adds the backpack panel when none is open. Close
/// first closes that shared backpack panel, and the static helpers act only while this window is
/// open.
/// </summary>
public class ZhongShenCangKuLogic : BeiBaoLogic
{
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ZhongShenCangku;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        this.m_bIsFullScreenUI = true;
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        this.m_bIsOpen = true;
        base.LoadUIByPath(UIConst.UI_CANGKUNEW_PATH);
        this.LoadStaticInfo();
        base.OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        this.GetComponent();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.CdTime = ConfigSystemParam.GetSystemParamIntNumByName("CangKuTime");
        AldaRix.GameEngine.Network.GameInstance.Game.SpriteGetZhongShenCangKuDataList(2001);
    }

    public override void Close()
    {
        this.Reset();
        base.Close();
    }

    private void LoadStaticInfo()
    {
    }

    private void Reset()
    {
        if (CommonBackPackUILogic.CommonBackInstance != null)
        {
            CommonBackPackUILogic.CommonBackInstance.Close();
        }
    }

    private void GetComponent()
    {
    }

    public void RefreshJinDanList(System.Collections.Generic.List<Server.Data.GoodsData> tmpGoodsDataList)
    {
        if (tmpGoodsDataList != null)
        {
            // Sorts by ascending BagIndex, so indices 4, 1, 3 end up as 1, 3, 4. A null list is
            // stored unchanged.
            tmpGoodsDataList.Sort(new System.Comparison<Server.Data.GoodsData>(this.goodsDataList_Sort));
        }
        AldaRix.GameEngine.Logic.Global.Data.ZhongShenGoodsDataList = tmpGoodsDataList;

        if (isOpen())
        {
            RefreshStaticUI();
        }
    }

    private int goodsDataList_Sort(Server.Data.GoodsData x, Server.Data.GoodsData y)
    {
        return x.BagIndex - y.BagIndex;
    }

    public void RefreshStaticUI()
    {
        base.BaoMode = AldaRix.GameEngine.Logic.BaoGuoMode.ZhongShenCangKu;
        base.RefreshGoods();
        // A backpack panel is added only when none exists or the existing one is closed; either
        // way, the current one is kept in backpack.
        if (CommonBackPackUILogic.CommonBackInstance == null || !CommonBackPackUILogic.CommonBackInstance.isOpen())
        {
            TMUITool.AddCommonBackPack(base.m_aTMPanel.GetComponent<UIPanel>(), new UnityEngine.Vector3(0f, 0f, 0f), AldaRix.GameEngine.Logic.BaoGuoMode.BackPack);
        }
        if (CommonBackPackUILogic.CommonBackInstance != null)
        {
            this.backpack = CommonBackPackUILogic.CommonBackInstance;
        }
    }

    /// <summary>
    /// Does nothing when the window is not open.
    /// </summary>
    public static void RemoveGoods(Server.Data.GoodsData data)
    {
        ZhongShenCangKuLogic zhongShenCangKuLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ZhongShenCangku) as ZhongShenCangKuLogic;
        if (zhongShenCangKuLogic != null && zhongShenCangKuLogic.isOpen())
        {
            zhongShenCangKuLogic.RemoveZhongShenCangKuGoodIcon(data);
        }
    }

    public static void RefreshBaoZangGoods()
    {
        ZhongShenCangKuLogic zhongShenCangKuLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ZhongShenCangku) as ZhongShenCangKuLogic;
        if (zhongShenCangKuLogic != null && zhongShenCangKuLogic.isOpen())
        {
            zhongShenCangKuLogic.RefreshGoods();
        }
    }

    public CommonBackPackUILogic backpack;
}
