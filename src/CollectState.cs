/*
 * Plays a gather action: DoAction plays the start sound, dismounts the sprite, and picks an
 * animation and a decoration from the gather target's config, using the NPC entry first, then the
 * monster entry, then a fixed default. The state lasts until the sprite's Action reads Stand.
 * ExitState removes the decoration, closes the gather logic and plays the end sound for the local
 * role, and sets the mount again from the riding flag in the role data.
 */
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using RalroTia;

/// <summary>
/// 采集状态
/// </summary>
public class CollectState : ActionBase
{
    private GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;
    private string CaiJiAction;
    private GDecoration CaiJiDecoration = null;
    private bool isOnHorse = false;

    public CollectState(GSprite sp, RoleActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    public void DoAction()
    {
        RalroTiaManager.Instance.PlaySound("MISC_Player_AcquisitionStart");

        // The target ID stays 0 when no gather logic exists, and both config lookups then use 0.
        int m_nCaiJiTargetID = 0;
        if (GameUIFrameLogic.GetInstance().m_CaiJiLogic != null)
        {
            m_nCaiJiTargetID = GameUIFrameLogic.GetInstance().m_CaiJiLogic.TargetTypeID;
        }

        var vNPC = ConfigVO<NPCInfoVO>.Instance.GetData(m_nCaiJiTargetID);

        isOnHorse = false;
        if (CurrentSprite.OnHorse)
        {
            // The mount is restored on exit for every gather target.
            isOnHorse = true;
            (this.CurrentSprite as RoleSpriteBase).UnLoadMount(false);
        }

        if (vNPC != null)
        {
            // An NPC entry needs at least seven comma-separated fields. Example:
            // "a,b,c,d,e,Gather,42" plays "Gather" with decoration 42; int.Parse throws if the
            // seventh field is not an integer.
            string[] sCaiJiAction = vNPC.GatherCondition.Split(',');
            if (sCaiJiAction != null && sCaiJiAction.Length >= 7)
            {
                CaiJiAction = sCaiJiAction[5];
                CaiJiDecoration = Global.GetDecoration(int.Parse(sCaiJiAction[6]), new Point(0, 0));
                CurrentSprite.Add(CaiJiDecoration);
                ActionCtl.tmAnim.PlayFullAnimation(CaiJiAction);
                return;
            }
        }

        var vMonster = ConfigVO<MonsterVO>.Instance.GetData(m_nCaiJiTargetID);
        if (vMonster != null)
        {
            string[] tempMonster = vMonster.GatherCondition.Split(',');
            if (tempMonster != null)
            {
                // A monster entry reads the animation from the fifth field and the decoration from
                // the sixth; with fewer fields those members keep the values they held before.
                if (tempMonster.Length > 4)
                {
                    CaiJiAction = tempMonster[4];
                }
                if (tempMonster.Length > 5)
                {
                    CaiJiDecoration = Global.GetDecoration(int.Parse(tempMonster[5]), new Point(0, 0));
                }
            }

            CurrentSprite.Add(CaiJiDecoration);
            ActionCtl.tmAnim.PlayFullAnimation(CaiJiAction);
            return;
        }
        // Used when neither config has the target or the NPC entry is too short.
        CaiJiAction = "Collect";
        CaiJiDecoration = Global.GetDecoration(11, new Point(0, 0));
        CurrentSprite.Add(CaiJiDecoration);
        ActionCtl.tmAnim.PlayFullAnimation(CaiJiAction);
    }

    public void ExitState()
    {
        if (CaiJiDecoration != null)
        {
            CurrentSprite.Remove(CaiJiDecoration);
            CaiJiDecoration = null;
        }

        if (Global.Data != null && Global.Data.roleData != null)
        {
            if (CurrentSprite.RoleID == Global.Data.roleData.RoleID)
            {
                bool playStopCollectSound = true;

                if (GameUIFrameLogic.GetInstance().m_CaiJiLogic != null)
                {
                    // In the ZhanMengZhanChang scene class the stop sound plays only if the gather
                    // finished; in other scenes it always plays for the local role.
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengZhanChang) // 此场景中仅采集完成时播放停止音效
                    {
                        playStopCollectSound = GameUIFrameLogic.GetInstance().m_CaiJiLogic.IsCaiJiFinish;
                    }
                    GameUIFrameLogic.GetInstance().m_CaiJiLogic.Close();
                }

                if (playStopCollectSound)
                {
                    RalroTiaManager.Instance.PlaySound("MISC_Player_AcquisitioEnd");
                }
            }
            
            // 采集结束后按骑乘状态恢复坐骑
            if (isOnHorse)
            {
                RoleSpriteBase _roleSprite = this.CurrentSprite as RoleSpriteBase;
                if (_roleSprite != null && Global.Data.roleData.mountsDataV2 != null)
                {
                    if (Global.Data.roleData.mountsDataV2.IsRiding)
                    {
                        _roleSprite.LoadMount();
                    }
                    else
                    {
                        _roleSprite.UnLoadMount(false);
                    }
                }
            }
        }
    }

    public ActionState StateEnd()
    {
        // The state has no timer of its own.
        if (CurrentSprite.Action == GActions.Stand)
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
