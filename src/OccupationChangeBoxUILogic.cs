/*
 * Runs a full-screen warehouse window on top of the BeiBaoLogic bag logic, in
 * OccupationChangeCangKu mode. When it refreshes, it opens the shared common backpack next to
 * itself if none is open, and it closes that backpack when it closes. Static and instance helpers
 * pass item removals and cooldown changes on to the open windows.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;

public class OccupationChangeBoxUILogic : BeiBaoLogic
{
    public CommonBackPackUILogic backpack;
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_OccupationChangeBOX;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Close()
    {
        Reset();

        base.Close();
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_CANGKUNEW_PATH);
        OpenForm();
    }
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {

        // CdTime is read from the "CangKuTime" system parameter before RefreshStaticUI, so it is
        // in place before the goods are drawn.
        CdTime = ConfigSystemParam.GetSystemParamIntNumByName("CangKuTime");   //冷却时间

        RefreshStaticUI();
    }


    public void RefreshStaticUI()
    {
        // The mode is set before the cache is cleared and RefreshGoods runs, so the icons are
        // built for this warehouse mode.
        BaoMode = BaoGuoMode.OccupationChangeCangKu;
        ClearGoodIconCacahe();
        //刷新里面的图标
        RefreshGoods();
        //打开背包
        if (CommonBackPackUILogic.CommonBackInstance == null
            || (!CommonBackPackUILogic.CommonBackInstance.isOpen()))
        {
            TMUITool.AddCommonBackPack(m_aTMPanel.GetComponent<UIPanel>(),
                new Vector3(0, 0, 0), BaoGuoMode.BackPack);
        }
        CommonBackPackUILogic backpackLogic = CommonBackPackUILogic.CommonBackInstance;
        if (backpackLogic != null)
        {
            this.backpack = backpackLogic;
        }
    }

    /// <summary>
    /// This does nothing unless the BeiBao window exists and is open.
    /// </summary>
    public void RefreshCD()
    {
        BeiBaoLogic beiBaoLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BeiBao) as BeiBaoLogic;
        if (beiBaoLogic != null && beiBaoLogic.isOpen())
        {
            beiBaoLogic.ChangeZhengLiCD();
        }
    }

    /// <summary>
    /// This closes the common backpack instance whenever one exists, whichever window opened it.
    /// </summary>
    private void Reset()
    {
        if (CommonBackPackUILogic.CommonBackInstance != null)
        {
            CommonBackPackUILogic.CommonBackInstance.Close();
        }
    }

    /// <summary>
    /// This does nothing when the warehouse window does not exist or is closed.
    /// </summary>
    public static void RemoveGoods(GoodsData data)
    {
        OccupationChangeBoxUILogic logic = GameUIFrameLogic.GetInstance().
            GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_OccupationChangeBOX) as OccupationChangeBoxUILogic;
        if (logic != null && logic.isOpen())
        {
            logic.RemoveZhongShenCangKuGoodIcon(data);
        }
    }
}
