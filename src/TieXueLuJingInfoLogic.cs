/*
 * Drives the in-battle info window for this battle mode, on top of the WangZheXiaGuInfo base. When
 * asked for server data it sends two queries keyed by the role ID and shows the "luyin" scene
 * object only on the battle map. Each frame it checks whether the leader is near the monster that
 * matches the player's side, and it shows the guide hint the first time that happens. When the
 * start time is reached, it asks for battle info again if the state is still 0, then hides the
 * prepare panel.
 */
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Utilities;
using UnityEngine;

//铁血路径
public class TieXueLuJingInfoLogic : WangZheXiaGuInfo
{
    /// <summary>
    /// Once-only flag: after it becomes true, Update skips the proximity check. Nothing shown here
    /// resets it, so the hint appears at most once per instance.
    /// </summary>
    private bool isShowGuid = false;
    /// <summary>
    /// Multiplied by 100 in Update, so the default of 10 gives a radius of 1000 passed to
    /// MovingUtils.InCircle.
    /// </summary>
    private int radio = 10;
    public TieXueLuJingInfoLogic()
	{
	}

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJingInfo;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void RequestServerInfo()
    {
        // Both queries send the role ID as their only argument; the replies are handled elsewhere.
        SendMessage(TCPGameServerCmds.CMD_SPR_IRONBLOOD_QUERY_WAIT_LOST_TIME, Global.Data.RoleID.ToString());
        SendMessage(TCPGameServerCmds.CMD_SPR_IRONBLOOD_QUERY_BATTLE_INFO, Global.Data.RoleID.ToString());

        // 显示路印（仅铁血路径地图可见）
        GameObject goLuyinObj = GameObject.Find("luyin");
        if (goLuyinObj)
        {
            // The object is active only while the current map code equals BattleMapCode; on any
            // other map it is deactivated.
            goLuyinObj.SetActive(Global.Data.roleData.MapCode == BattleMapCode);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (!isShowGuid)
        {
            // No check runs while the side is still Side_Count, which this code treats as having
            // no side yet.
            if (BattleSide != BH_Battle_Side.Side_Count)
            {
                int monsterID = 0;
                if (BattleSide == BH_Battle_Side.Side_Fire)
                {
                    monsterID = 800010;
                }
                else if (BattleSide == BH_Battle_Side.Side_Cool)
                {
                    monsterID = 800011;
                }

                // Any side other than Fire or Cool leaves the ID at 0, so nothing is checked.
                if (monsterID > 0)
                {
                    GSprite gSprite = ObjectsManager.FindSpriteByMonsterID(monsterID);
                    if (gSprite == null)
                    {
                        // If the monster sprite is not found, the flag stays false and the check
                        // repeats on the next frame.
                        return;
                    }

                    Point coordinate = Global.Data.GameScene.Leader.Coordinate;
                    bool isInside = MovingUtils.InCircle(new Point(coordinate.X, Global.Data.GameScene.Leader.Coordinate.Y), new Point(gSprite.Coordinate.X, gSprite.Coordinate.Y), radio * 100);
                    if (isInside)
                    {
                        isShowGuid = true;
                        m_GuideHintText.SetActive(true);
                    }
                }
            }
        }
    }

    public override void TimeToStart()
    {
        // A fresh battle-info query goes out only when CurrentState is 0; the prepare panel is
        // hidden in every case.
        if (CurrentState == 0)
        {
            SendMessage(TCPGameServerCmds.CMD_SPR_IRONBLOOD_QUERY_BATTLE_INFO, Global.Data.RoleID.ToString());
        }
        this.m_PreparePanel.SetActive(false);
    }
}
