/*
 * Plays a sprite's death: DoAction plays the "Die" clip if an animation exists, picks a shout
 * sound by occupation and sprite type, skips it for distant sprites in the ZhanMengZhanChang scene
 * class, and hides the lock-target decoration on sprites that are not the role. The state lasts
 * until the sprite's VLife is above zero.
 */
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework.Logic;
using RalroTia;

/// <summary>
/// 死亡状态
/// </summary>
public class DeathState : ActionBase
{
    private GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;

    public DeathState(GSprite sp, RoleActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    public void DoAction()
    {
        if (ActionCtl.tmAnim != null && null != ActionCtl.tmAnim.anim)
        {
            ActionCtl.tmAnim.PlayFullAnimation("Die");
        }

        string soundkey = string.Empty;
        // Occupations 0 to 4 each have a sound for the role sprite and an "_Others" variant; any
        // other occupation leaves the key empty.
        if (CurrentSprite.Occupation == 0)
        {
            soundkey = (SpriteType)CurrentSprite.SpriteType == SpriteType.SPRITETYPE_ROLE ? "MISC_Player_Shout_Death_ZS" : "MISC_Player_Shout_Death_ZS_Others";
        }
        else if (CurrentSprite.Occupation == 1)
        {
            soundkey = (SpriteType)CurrentSprite.SpriteType == SpriteType.SPRITETYPE_ROLE ? "MISC_Player_Shout_Death_FS" : "MISC_Player_Shout_Death_FS_Others";
        }
        else if (CurrentSprite.Occupation == 2)
        {
            soundkey = (SpriteType)CurrentSprite.SpriteType == SpriteType.SPRITETYPE_ROLE ? "MISC_Player_Shout_Death_GS" : "MISC_Player_Shout_Death_GS_Others";
        }
        else if (CurrentSprite.Occupation == 3)
        {
            soundkey = (SpriteType)CurrentSprite.SpriteType == SpriteType.SPRITETYPE_ROLE ? "MISC_Player_Shout_Death_SD" : "MISC_Player_Shout_Death_SD_Others";
        }
        else if (CurrentSprite.Occupation == 4)
        {
            soundkey = (SpriteType)CurrentSprite.SpriteType == SpriteType.SPRITETYPE_ROLE ? "MISC_Player_Shout_Death_MJ" : "MISC_Player_Shout_Death_MJ_Others";
        }

        bool playDeath = true;
        // The distance check applies only to sprites other than the leader, and only in this scene
        // class. Example: at distance 1700 or more no sound plays, at 1699 it plays.
        if (CurrentSprite != PlayZone.GetInstance().scene.Leader)
        {
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengZhanChang)
            {   // 死亡音效需要判断距离
                int distance = (int)MovingUtils.GetTwoPointDistance(PlayZone.GetInstance().scene.Leader.Coordinate, CurrentSprite.Coordinate);
                if (distance >= 1700)
                    playDeath = false;
            }
        }

        if (playDeath)
        {
            RalroTiaManager.Instance.PlaySound(soundkey);
        }

        if ((SpriteType)CurrentSprite.SpriteType != SpriteType.SPRITETYPE_ROLE)
        {
            CurrentSprite.SetLockTargetDecoVisible(31, false);
        }
    }

    public void ExitState()
    {
        return;
    }

    public ActionState StateEnd()
    {
        // The state ends only when life rises above zero, as after a revive; until then it returns
        // None.
        if (CurrentSprite.VLife > 0)
        {
            return ActionState.Idle;
        }
        return ActionState.None;
    }

    public void ReEnter()
    {
        return;
    }
}
