/*
 * Holds a sprite in the ChuanGong animation: DoAction dismounts it, stops its auto pathfinding or
 * StoryBoard, sets the timer limit DestTime and opens the ChuanGong window for the local player.
 * Each StateEnd call keeps the decoration loaded and movement cancelled, and returns Idle once the
 * role data loses its ChuanGong data or the timer passes DestTime. ExitState closes the window
 * when allowed and unloads the decoration.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

/// <summary>
/// 传功状态
/// </summary>
public class ChuanGongState : ActionBase
{
    private GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;

    private float time;
    private float DestTime;

    public ChuanGongState(GSprite sp, RoleActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    public void DoAction()
    {
        ActionCtl.tmAnim.PlayFullAnimation("Chuangong");

        RoleSpriteBase roleSprite = this.CurrentSprite as RoleSpriteBase;
        if (roleSprite != null)
        {
            roleSprite.UnLoadMount(false);

            if (roleSprite.RoleID == Global.Data.RoleID)
            {
                PlayZone.GetInstance().scene.CancelAutoFindRoad(true);
            }
            else
            {
                StoryBoard.RemoveStoryBoard(roleSprite.RoleID);
            }

            Server.Data.RoleData roleData = roleSprite.CurRoleData;
            // Local time is read in milliseconds and divided by 1000 into seconds.
            time = Global.GetCorrectLocalTime() / 1000f;
            if (roleData.ChuanGongData == null)
            {
                // Without ChuanGong data, DestTime is now plus the total from ChuanGongTipUILogic;
                // otherwise it is the data's EndTime converted from milliseconds.
                DestTime = time + ChuanGongTipUILogic.TotalChuanGongTimes;
            }
            else
            {
                DestTime = roleData.ChuanGongData.EndTime / 1000f;
            }

            if (roleSprite.OnHorse)
            {
                roleSprite.UnLoadMount(false);
            }

            if (CurrentSprite.RoleID == Global.Data.RoleID)
            {
                SelroRel ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ChuanGong);
                if (!ui.isOpen())
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindow_ChuanGong, true, false, true, true);
                }
            }
        }

        // The counter restarts at zero and StateEnd adds each frame's deltaTime to it.
        time = 0;
    }

    public void ExitState()
    {
        if (CurrentSprite.RoleID == Global.Data.RoleID)
        {
            SelroRel ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ChuanGong);
            if (ui.isOpen() && ChuanGongTipUILogic.CanCloseChuanGongTip())
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_ChuanGong, false, false, true, true);
            }
        }

        RoleSpriteBase roleSprite = CurrentSprite as RoleSpriteBase;
        if (roleSprite != null)
        {
            roleSprite.UnLoadChuanGongDecoration();
        }
    }

    public void ReEnter()
    {
        return;
    }

    public ActionState StateEnd()
    {
        RoleSpriteBase spriteRole = CurrentSprite as RoleSpriteBase;
        if (spriteRole == null) { return ActionState.Idle; }

        // Losing the ChuanGong data ends the state at once, whatever the timer.
        if (spriteRole.CurRoleData == null || spriteRole.CurRoleData.ChuanGongData == null) { return ActionState.Idle; }

        // Runs every frame while the state lasts, and so do the pathfinding and StoryBoard cancels
        // below.
        spriteRole.LoadChuanGongDecoration();

        if (Global.Data.AutoRoadItemsList != null && spriteRole.RoleID == Global.Data.RoleID)
        {
            PlayZone.GetInstance().scene.CancelAutoFindRoad(true);
        }

        if (StoryBoard.ContainStoryBoard(spriteRole.RoleID))
        {
            StoryBoard.RemoveStoryBoard(spriteRole.RoleID);
        }

        time += UnityEngine.Time.deltaTime;
        // Returns Idle once the accumulated time exceeds DestTime.
        if (time > DestTime)
        {
            return ActionState.Idle;
        }

        return ActionState.None;
    }
}
