/*
 * Shows the ready-check pop-up for a fight-team arena match. ShowFightTeamArena fills a left and a
 * right grid with one head per matched player and starts a countdown, and Update counts it down
 * until it closes the window. The static Instance is set when the layout loads and cleared on
 * Close, so other code can reach the open window and call SetPlayerState as players ready up or
 * cancel. The Ready and Cancel buttons send the flag "1" or "0" to the server.
 */
using System.Collections.Generic;
using AldaRix.UIEngine;
using System;
using Server.Tools;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;


public class MatchFightUILogic : SelroRel
{
    protected const string n_Icon = "Icon";
    protected const string n_Already = "Already";
    protected const string n_NameLabel = "NameLabel";
    protected const string n_Cancel = "Cancel";
    protected const string n_Ready = "Ready";
    protected const string n_TimeLeft = "TimeLeft";
    protected const string n_Title = "Title";
    protected const string n_Head = "Head";
    protected const string n_BlueGrid = "BlueGrid";
    protected const string n_RedGrid = "RedGrid";

    protected TMButton m_Cancel;        //取消匹配按钮
    protected TMButton m_Ready;         //准备按钮
    protected UILabel m_TimeLeft;       
    protected UILabel m_Title;          
    protected GameObject m_Head;        //模板
    protected UIGrid m_BlueGrid;        //蓝方OR左方
    protected UIGrid m_RedGrid;         //红方OR右方

    /// <summary>
    /// Countdown length in seconds, applied each time ShowFightTeamArena runs; it is static, so a
    /// change affects every later match window.
    /// </summary>
    public static float MatchCountDown = 10;

    public static MatchFightUILogic Instance;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_MatchFight;
    }

    //赋值
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Widgets are resolved on load finish rather than in InitializeComponent, and Instance is
        // published only after both button handlers are attached.
        m_Cancel = GetTMButton(n_Cancel);
        m_Ready = GetTMButton(n_Ready);
        m_TimeLeft = GetLabel(n_TimeLeft);
        m_Title = GetLabel(n_Title);
        m_Head = GetGameObject(n_Head);
        m_BlueGrid = GetGrid(n_BlueGrid);
        m_RedGrid = GetGrid(n_RedGrid);
        m_Cancel.MouseLeftButtonUp = OnCancelClick;						//取消按钮的点击事件
        m_Ready.MouseLeftButtonUp = OnReadyClick;                          //准备按钮的点击事件
        Instance = this;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = false;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FightTeamMatchUI_PATH);
        OpenForm();

    }

    public override void Close()
    {
        // Instance is cleared first so nothing reaches a closing window; because Open closes an
        // already open window, reopening also passes through here and calls
        // CheckJionFightArena(false).
        Instance = null;
        // jion fight arena
        JoiningDataManager.CheckJionFightArena(false);
        base.Close();
    }
    //取消匹配的响应事件
    private void OnCancelClick(GameObject go)
    {
        // tell server, cancel ready
        SendMessage(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_READY, "0");
        // Cancelling closes the window at once, without waiting for a server reply.
        Close();
    }
    //准备的响应事件
    private void OnReadyClick(GameObject go)
    {
        // tell server, ready
        SendMessage(TCPGameServerCmds.CMD_SPR_LEAGUEARENA_READY, "1");
    }


    //用于显示上方准备界面的方法
    public void ShowFightTeamArena(Dictionary<int, List<LeagueArenaMatchingRes>> dict)
    {
        // Both sides are required; with fewer than two entries a hint is shown and the window
        // closes. Key 1 fills the blue grid and key 0 fills the red one.
        if (dict == null || dict.Count < 2)
        {
            Super.HintMainText(Localization.Get("STR_ZHANMENGJINGJICHANGPI338"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            Close();
            return;
        }
        m_Title.text = Localization.Get("STR_ZHANMENGJINGJICHANG342");//战盟竞技场

        leftTime = MatchCountDown;
        m_TimeLeft.text = MatchCountDown.ToString();
        //给grid添加人物信息
        AddPlayer(dict[1], m_BlueGrid);  ////某个方向上的成员添加
        AddPlayer(dict[0], m_RedGrid);
    }

    //在grid里添加玩家头像的方法（左右双方）
    private void AddPlayer(List<LeagueArenaMatchingRes> list, UIGrid grid)
    {
        // Walks backwards while destroying heads from an earlier match and keeps m_Head, so the
        // template survives for the clones below.
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = grid.transform.GetChild(i).gameObject;
            if (child != m_Head)
                NGUITools.Destroy(child);
        }
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, m_Head);
            go.SetActive(true);
            // Each head is named by its RoleID so that SetPlayerState can find it later; the
            // Already mark shows only when Ready is 1.
            go.name = list[i].RoleID.ToString();
            UISprite icon = GetSprite(n_Icon, go);
            MainUILogic.SetRolePhoto(icon, list[i].Occ, list[i].Sex);
            UILabel label = GetLabel(n_NameLabel, go);
            label.text = list[i].Name;
            UISprite sprite = GetSprite(n_Already, go);
            sprite.gameObject.SetActive(list[i].Ready == 1);
        }
        grid.Reposition();
    }

    /// <summary>
    /// Stays 0 until ShowFightTeamArena sets it, so an Update with a positive deltaTime before then
    /// closes the window.
    /// </summary>
    private float leftTime;
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        leftTime -= deltaTime;

        //根据剩余的时间判断
        if (leftTime < 0)
        {
            Close();
            return;
        }

        // Shown truncated: with a 10 s countdown, after 2.6 s leftTime is 7.4 and the label reads
        // 7. It reads 0 through the last second, and the window closes once leftTime drops below
        // zero.
        m_TimeLeft.text = ((int)leftTime).ToString();
    }

    public void SetPlayerState(LeagueArenaMatchingRes res)
    {
        // Any player cancelling (Ready 0) ends the check in this window: a hint naming that player
        // is shown and the window closes.
        if (res.Ready == 0)
        {
            Super.HintMainText(
                string.Format(Localization.Get("STR_QUXIAOLIAOZHUNBEIZHUANG5962"), res.Name),
                0, MainHintLogic.HintIconType.Goods, -1, -1);
            Close();
            return;
        }

        if (Global.Data.roleData.RoleID == res.RoleID)
        {
            m_Cancel.gameObject.SetActive(false);
            m_Ready.gameObject.SetActive(false);
        }

        // The red grid is searched before the blue one; the first head whose name equals the
        // RoleID gets its Already mark updated, and an unknown RoleID changes nothing.
        for (int i = 0; i < m_RedGrid.transform.childCount; i++)
        {
            var tmp = m_RedGrid.transform.GetChild(i);
            if (tmp.name == res.RoleID.ToString())
            {
                GetSprite(n_Already, tmp.gameObject).gameObject.SetActive(res.Ready == 1);
                return;
            }
        }

        for (int i = 0; i < m_BlueGrid.transform.childCount; i++)
        {
            var tmp = m_BlueGrid.transform.GetChild(i);
            if (tmp.name == res.RoleID.ToString())
            {
                GetSprite(n_Already, tmp.gameObject).gameObject.SetActive(res.Ready == 1);
                return;
            }
        }
    }
}
