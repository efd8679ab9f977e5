/*
 * Shows the warehouse window for golden-egg goods on the BeiBaoLogic bag grid, with a common
 * backpack panel next to it. After the UI loads, it sets the cooldown and asks the game for the
 * warehouse list. The reply goes to RefreshJinDanList, which sorts the list by BagIndex, stores it
 * globally and redraws the window. Static helpers forward removals and redraws only to an open
 * instance.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using Server.Tools;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

/// <summary>
/// 功能：宝藏系统
///  
/// </summary>
public class BaoZangLogic : BeiBaoLogic
{
    #region UIBase

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_DragonCangku;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            this.Close();
        }
        base.Open();
        m_bIsOpen = true;

        LoadUIByPath(UIConst.UI_CANGKUNEW_PATH);

        LoadStaticInfo();

        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponent();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The cooldown comes from the "CangKuTime" system parameter and is set before the list is
        // requested.
        CdTime = ConfigSystemParam.GetSystemParamIntNumByName("CangKuTime");
        GameInstance.Game.SpriteGetJinDanGoodsDataList(2000);
    }

    public override void Close()
    {
        this.Reset();
        base.Close();
    }

    #endregion

    #region other
    private GameObject m_SelectSprite;
    private void LoadStaticInfo()
    {

    }

    /// <summary>
    /// 重置
    /// </summary>
    private void Reset()
    {
        if (CommonBackPackUILogic.CommonBackInstance != null)
        {
            // Closing this window also closes the common backpack panel.
            CommonBackPackUILogic.CommonBackInstance.Close();
        }
    }

    /// <summary>
    /// 实例化静态组
    /// </summary>
    private void GetComponent()
    {

    }

    /// <summary>
    /// 收到金蛋仓库物品
    /// </summary>
    /// <param name="tmpGoodsDataList"></param>
    public void RefreshJinDanList(List<GoodsData> tmpGoodsDataList)
    {
        if (tmpGoodsDataList != null)
        {
            // Sorts by ascending BagIndex, so 3 comes before 7; a null list is stored unsorted,
            // and the window is redrawn only while it is open.
            tmpGoodsDataList.Sort(goodsDataList_Sort);
        }

        AldaRix.GameEngine.Logic.Global.Data.JinDanGoodsDataList = tmpGoodsDataList;

        if (isOpen())
        {
            RefreshStaticUI();
        }
    }
    private int goodsDataList_Sort(GoodsData x, GoodsData y)
    {
        return x.BagIndex - y.BagIndex;
    }

    /// <summary>
    /// 刷新静态ui
    /// </summary>
    public void RefreshStaticUI()
    {
        // The bag mode is set before RefreshGoods so that the warehouse is drawn. A backpack panel
        // is added only when none is open, and the current panel is kept in backpack.
        BaoMode = BaoGuoMode.JingLingCangKu;//背包的模式
        RefreshGoods();

        if (CommonBackPackUILogic.CommonBackInstance == null
            || !CommonBackPackUILogic.CommonBackInstance.isOpen())
        {
            TMUITool.AddCommonBackPack(m_aTMPanel.GetComponent<UIPanel>(), new UnityEngine.Vector3(0, 0, 0), BaoGuoMode.BackPack);
        }
        CommonBackPackUILogic instance = CommonBackPackUILogic.CommonBackInstance;
        if (instance != null)
        {
            backpack = instance;
        }
    }

    //移除背包中物品
    public static void RemoveGoods(GoodsData data)
    {
        // Both static helpers do nothing unless the warehouse window is open.
        BaoZangLogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DragonCangku) as BaoZangLogic;
        if (instance != null && instance.isOpen())
        {
            instance.RemoveHouseBaoZangGoodIcon(data);
        }
    }

    public CommonBackPackUILogic backpack;

    /// <summary>
    /// 显示掉落的包裹
    /// </summary>
    public static void RefreshBaoZangGoods()
    {
        BaoZangLogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DragonCangku) as BaoZangLogic;
        if (instance != null && instance.isOpen())
        {
            instance.RefreshGoods();
        }
    }
    #endregion
}
