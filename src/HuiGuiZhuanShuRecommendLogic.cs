/*
 * Shows a window that lists up to three servers from the shared server data and logs into the one
 * the player picks. Open loads the layout by path. When loading finishes, initPage wires the close
 * button and clones the item template into the grid once per listed server. Clicking an item
 * either shows a hint for status 7 or closes the window and starts login with that server's info.
 * Close drops the cached widget references.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class HuiGuiZhuanShuRecommendLogic : SelroRel
{
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_ServerListGrid = "ServerListGrid";
    protected const string n_XuanFuServerItem = "XuanFuServerItem";

    protected TMButton m_btnClose;
    protected UIGrid m_ServerListGrid;
    protected GameObject m_PrefabXuanFuServerItem;

    public HuiGuiZhuanShuRecommendLogic()
    {
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuRecommonUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // An already open window is closed first, so each Open starts from a fresh load and fresh
        // component lookups.
        if (this.isOpen())
        {
            this.Close();
        }

        base.Open();
        this.LoadUIByPath(UIConst.UI_HuiGuiZhuanShuRecommon_PATH);
        this.OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        this.m_btnClose = this.GetTMButton(n_CloseBtn);
        this.m_ServerListGrid = this.GetGrid(n_ServerListGrid);
        this.m_PrefabXuanFuServerItem = this.GetGameObject(n_XuanFuServerItem);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.initPage();
    }

    private void initPage()
    {
        this.m_btnClose.MouseLeftButtonUp = this.OnClickCloseX;

        if (Global.Data == null || Global.Data.ServerData == null || Global.Data.ServerData.HuiGuiZhuanShuListServerData == null || Global.Data.ServerData.HuiGuiZhuanShuListServerData.Count <= 0)
        {
            return;
        }

        // This caps the list: with five servers the loop adds three items, and with two servers it
        // adds both.
        int suggestCount = 3;
        int count = 0;

        List<BuffServerInfo> serverList = Global.Data.ServerData.HuiGuiZhuanShuListServerData;
        for (int i = 0; i < serverList.Count; ++i)
        {
            GameObject item = NGUITools.AddChild(m_ServerListGrid.gameObject, m_PrefabXuanFuServerItem);
            item.SetActive(true);
            SelectServerItem script = item.GetComponent<SelectServerItem>();
            script.Init();
            script.RefreshUI(serverList[i]);
            script.DPSelectedItem = this.OnServerItemClick;

            count++;
            if (count >= suggestCount)
            {
                break;
            }
        }
    }

    private void OnClickCloseX(GameObject go)
    {
        this.Close();
    }

    private void OnServerItemClick(object sender, DPSelectedItemEventArgs args)
    {
        BuffServerInfo serverInfo = (BuffServerInfo)args.Data;

        // Status 7 shows a localized hint and returns, which leaves the window open and skips
        // login.
        if (serverInfo != null && serverInfo.mStatus == 7)
        {
            Super.HintMainText(Localization.Get("STR_SelectServer_WeiHuHint"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        Close();
        LoginLogic.LoginGameByServerInfo(serverInfo);
    }

    public override void Close()
    {
        // This returns early when the window is not open, so a second Close does nothing.
        if (!this.bIsOpen)
        {
            return;
        }

        this.m_btnClose = null;
        this.m_ServerListGrid = null;
        this.m_PrefabXuanFuServerItem = null;

        base.Close();
    }
}
