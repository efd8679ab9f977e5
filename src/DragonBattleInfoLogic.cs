/*
 * Adds a proximity hint, two battle-state requests and a prepare-panel switch to an inherited
 * battle info window. Once BattleSide is known, Update looks for the monster tied to that side. It
 * shows the guide hint the first time the leader comes within range.
 */
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using UnityEngine;

public class DragonBattleInfoLogic : WangZheXiaGuInfo
{
    private bool isShowGuid = false;
    /// <summary>
    /// Multiplied by 100 for the InCircle radius, so 10 gives 1000 units.
    /// </summary>
    private int radio = 10;
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_DragonBattleInfo;
    }


    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void RequestServerInfo()
    {
        //获得王座死亡倒计时
        SendMessage(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_QUERY_WAIT_LOST_TIME,
            AldaRix.GameEngine.Logic.Global.Data.RoleID.ToString());

        //获得互拼情况  数量信息
        SendMessage(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_QUERY_BATTLE_INFO,
            AldaRix.GameEngine.Logic.Global.Data.RoleID.ToString());


        GameObject luYinObj = GameObject.Find("luyin");
        if (luYinObj)
        {
            // The "luyin" object is visible only while the role is on the battle map.
            luYinObj.SetActive(Global.Data.roleData.MapCode == BattleMapCode);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // isShowGuid turns true once the hint shows, and the check stops for good. Side_Count
        // means no side is known yet.
        if (!isShowGuid && BattleSide != BH_Battle_Side.Side_Count)
        {
            int npcId = 0;
            if (BattleSide == BH_Battle_Side.Side_Fire)
            {
                npcId = 800010;
            }
            else if (BattleSide == BH_Battle_Side.Side_Water)
            {
                npcId = 800011;
            }
            if(npcId>0)
            {
                GSprite sprite = ObjectsManager.FindSpriteByMonsterID(npcId);
                // If the monster is not loaded yet, the check runs again on the next frame.
                if (sprite == null)
                    return;
                var point = Global.Data.GameScene.Leader.Coordinate;
                if (AldaRix.GameEngine.Utilities.MovingUtils.InCircle(new AldaRix.Drawing.Point(point.X,Global.Data.GameScene.Leader.Coordinate.Y),new AldaRix.Drawing.Point(sprite.Coordinate.X,sprite.Coordinate.Y),radio*100))
                {
                    isShowGuid = true;
                    m_GuideHintText.SetActive(true);
                }
            }            
        }
    }
    public override void TimeToStart()
    {
      // Battle info is queried again only when CurrentState is 0; the prepare panel is hidden in
      // every case.
      if(CurrentState==0)
        {
           SendMessage(TCPGameServerCmds.CMD_SPR_DRAGONCASTLE_QUERY_BATTLE_INFO,
                AldaRix.GameEngine.Logic.Global.Data.RoleID.ToString());
        }
        m_PreparePanel.SetActive(false);
    }
}
