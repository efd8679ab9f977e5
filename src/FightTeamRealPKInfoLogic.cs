/*
 * Shows a pop-up ranking of both sides of a battle. Once the window has loaded and
 * InitializeComponent has resolved its widgets, a caller passes a KingOfBattleRealPkInforData to
 * SetData. SetData uses the player's BattleWhichSide to decide which list is the player's own.
 * setAllData then clears each grid, sorts the list and clones one row per entry from the shared
 * RankItem template. updateRankItemInfor fills each row and highlights the player's own row.
 * Clicking either the mask or the close button closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using Server.Tools;
using Server.Data;
using AldaRix.GameEngine.Logic;

public class FightTeamRealPKInfoLogic : SelroRel
{
    /// <summary>
    /// 我方的阵营
    /// </summary>
    private const string n_myicon = "myicon";
    /// <summary>
    /// 敌方的阵营
    /// </summary>
    private const string n_enemyicon = "enemyicon";
    /// <summary>
    /// 我方的List
    /// </summary>
    private const string n_MyRankGrid = "MyRankGrid";
    /// <summary>
    /// 敌方的List
    /// </summary>
    private const string n_EnemyRankGrid = "EnemyRankGrid";
    /// <summary>
    /// 单条预设，我方的和敌方的都是用这条预设显示
    /// </summary>
    private const string n_RankItemPrefab = "RankItem";

    private const string n_BtnClose = "BtnClose";

    private const string n_Mask = "mask";

    private UISprite spriteMyIcon;
    private UISprite spriteEnemyIcon;
    private UIGrid gridMyRank;
    private UIGrid gridEnemyRank;
    private GameObject rankItemPrefab;
    private GameObject goMask;

    private TMButton butClose;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamRealPkInfoUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void Open()
    {
        // A message-box level window that does not cover the whole screen; if an instance is
        // already open it is closed, then opened and loaded again from its layout path.
        m_bIsFullScreenUI = false;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FightTeamRealPKInfo_PATH);

        OpenForm();
    }

    /// <summary>
    /// On a failed load the window closes before any lookup, so every widget field stays null and
    /// SetData can only be used after a successful load.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        spriteMyIcon = GetSprite(n_myicon);
        spriteEnemyIcon = GetSprite(n_enemyicon);
        gridMyRank = GetGrid(n_MyRankGrid);
        gridEnemyRank = GetGrid(n_EnemyRankGrid);
        rankItemPrefab = GetGameObject(n_RankItemPrefab);

        butClose = GetTMButton(n_BtnClose);
        goMask = GetGameObject(n_Mask);

        UIEventListener.Get(goMask).onClick = runOnCloseEvent;
        butClose.MouseLeftButtonUp = runOnCloseEvent;
    }

    private void runOnCloseEvent(GameObject go)
    {
        Close();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        
    }

    /// <summary>
    /// 插入数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(KingOfBattleRealPkInforData data)
    {

        // Side 1 takes the red list as the player's own and the blue list as the enemy's; any
        // other value, including 0, takes blue as own, and the two flag sprite names swap along
        // with it.
        bool isredteam = Global.Data.roleData.BattleWhichSide == 1;
        List<KingOfBattleRealPkItemInforData> myListData;
        List<KingOfBattleRealPkItemInforData> enemyListData;
        if (isredteam)
        {
            spriteMyIcon.spriteName = "Flag_DiFang";
            spriteEnemyIcon.spriteName = "Flag_WoFang";
            myListData = data.listRedData;
            enemyListData = data.listBlueData;
        }
        else
        {
            spriteMyIcon.spriteName = "Flag_WoFang";
            spriteEnemyIcon.spriteName = "Flag_DiFang";
            myListData = data.listBlueData;
            enemyListData = data.listRedData;
            
        }
        setAllData(gridMyRank, myListData);
        setAllData(gridEnemyRank, enemyListData);
    }

    
    private void setAllData(UIGrid grid,List<KingOfBattleRealPkItemInforData> data)
    {
        // Removes rows left by an earlier SetData call; Unity's Destroy takes effect later in the
        // frame, so childCount stays fixed while this loop runs and every child is visited.
        if (grid != null && grid.transform.childCount > 0)
        {
            for (int i = 0; i < grid.transform.childCount;i++ )
            {
                GameObject.Destroy(grid.transform.GetChild(i).gameObject);
            }
        }
        if (grid != null  && data != null)
        {           
            // Sorts in place, so the caller's list is reordered: higher TotalJiFen first, then
            // more kills, then fewer deaths. For example (100 pts, 5 kills, 2 deaths) comes before
            // (100, 5, 3), and (100, 4, 0) comes after both.
            data.Sort((KingOfBattleRealPkItemInforData x, KingOfBattleRealPkItemInforData y) =>
            {
                if (x.TotalJiFen > y.TotalJiFen)
                {
                    return -1;
                }
                else if (x.TotalJiFen < y.TotalJiFen)
                {
                    return 1;
                }
                else if (x.KillSize > y.KillSize)
                {
                    return -1;
                }
                else if (x.KillSize < y.KillSize)
                {
                    return 1;
                }
                else if (x.DieSize > y.DieSize)
                {
                    return 1;
                }
                else if (x.DieSize < y.DieSize)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });
            for (int i = 0; i < data.Count; i++)
            {               
                // Rank is written back into each item as its 1-based sorted position, and
                // updateRankItemInfor shows it; entries that compare equal still get distinct
                // ranks, in whatever order the unstable sort leaves them.
                data[i].Rank = i + 1;
                GameObject item = NGUITools.AddChild(grid.gameObject, rankItemPrefab);
                item.SetActive(true);
                updateRankItemInfor(item, data[i]);
            }
        }
    }

    private void updateRankItemInfor(GameObject goItem, KingOfBattleRealPkItemInforData data)
    {
        if (goItem == null || data == null)
        {
            return;
        }
        // The row whose RoleId matches the logged-in role gets the BgSel highlight and the
        // UIConst.NewUI_C colour on all six labels; every other row is white.
        bool isMySelf = data.RoleId == Global.Data.roleData.RoleID;

        GameObject sel = GetGameObject("BgSel", goItem);
        sel.SetActive(isMySelf);

        UILabel mingci = GetLabel("MingCiLabel", goItem);
        mingci.text = Convert.ToString(data.Rank);

        UILabel Name = GetLabel("NameLabel", goItem);
        Name.text = Convert.ToString(data.Rolename);

        UILabel kill = GetLabel("killsize", goItem);
        kill.text = Convert.ToString(data.KillSize);

        UILabel die = GetLabel("die", goItem);
        die.text = Convert.ToString(data.DieSize);

        UILabel maxkill = GetLabel("maxkill", goItem);
        maxkill.text = Convert.ToString(data.MaxKContinuKill);

        UILabel jifen = GetLabel("jifen", goItem);
        jifen.text = Convert.ToString(data.TotalJiFen);

        Color  col;

        if (isMySelf)
        {
            col = NGUIText.ParseColor(UIConst.NewUI_C,0);            
        }
        else
        {
            col = Color.white;            
        }
        mingci.color = col;
        Name.color = col;
        kill.color = col;
        die.color = col;
        maxkill.color = col;
        jifen.color = col;       
    }

    public override void Close()
    {
        base.Close();
    }
}
