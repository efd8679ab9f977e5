/*
 * Takes control from the player for the length of a CG and gives it back afterwards. Start hides
 * the new-stage layer and the floating HUD text and cancels auto pathing and auto fighting.
 * Release acts only while the game is running. It shows the new-stage layer again unless a result
 * or share panel is open or the game guide is visible, and it sets HUD text visibility by whether
 * a full-screen UI exists. The constructor takes no ID or codes, and neither method reads them.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

/// <summary>
/// CG加载摇杆类
/// </summary>
public class CGResetStickCtrl : CGCtrlItem
{
    public CGResetStickCtrl() { }

    public override void Start()
    {
        base.Start();

        SelroRel.SetNewStageHide();
        HUDTextRoot.Instance.SetVisible(false);

        // Pathing is cancelled in every case, while auto fighting is cancelled only when it is
        // active.
        Global.Data.GameScene.CancelAutoFindRoad(true);

        if (Global.IsAutoFighting())
        {
            Global.Data.GameScene.CancelAutoFight(0, true);
        }
    }


    public override void OnUpdate()
    {
        
    }

    public override void Release()
    {
        base.Release();

        // Outside the running state nothing is restored, so the stage layer and HUD text stay as
        // Start left them.
        if (MainGame._current != null && MainGame._current.CurrAppStatus == MainGame.GameStatus.ERuning)
        {
            CopyJieSuanUILogic selfCopyJIeSuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)UIPathType.CopyJieSuan) as CopyJieSuanUILogic;
            FightTeamArenaResultLogic fightTeamArenaResultLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)UIPathType.FightTeamArenaResult) as FightTeamArenaResultLogic;
            FightTeamPKResultLogic fightTeamPKResultLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)UIPathType.FightTeamPKResult) as FightTeamPKResultLogic;
            ShenYuanZhengBaResultLogic shenYuanZhengBaResultLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)UIPathType.ShenYuanZhengba) as ShenYuanZhengBaResultLogic;
            TieXueJieSuanUILogic tieXueJieSuanJIeSuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)UIPathType.TieXueJieSuan) as TieXueJieSuanUILogic;
            SharePanelUILogic selfShareLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)UIPathType.ShareReward) as SharePanelUILogic;
            // Any one of these six panels being open keeps the layer hidden and leaves control
            // with that panel.
            if ((selfCopyJIeSuanLogic != null && selfCopyJIeSuanLogic.isOpen()) ||
                (fightTeamArenaResultLogic != null && fightTeamArenaResultLogic.isOpen()) ||
                (fightTeamPKResultLogic != null && fightTeamPKResultLogic.isOpen()) ||
                (shenYuanZhengBaResultLogic != null && shenYuanZhengBaResultLogic.isOpen()) ||
                (tieXueJieSuanJIeSuanLogic != null && tieXueJieSuanJIeSuanLogic.isOpen()) ||
                (selfShareLogic != null && selfShareLogic.isOpen()))
            {
                //如果结算面板正在打开，那么控制权不应该新手引导拿回来
            }
            else if (GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic != null && GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.bSetVisible)
            {
                //如果新手引导正在工作，那么控制权不能释放回新手引导
            }
            else
            {
                SelroRel.SetNewStageShow();
            }
            if (GameUIFrameLogic.GetInstance().ExistFullScreenUI())
            {
                HUDTextRoot.Instance.SetVisible(false);//有全屏界面时，技能技能伤害数字不显示
            }
            else
            {
                HUDTextRoot.Instance.SetVisible(true);//遮罩或者主界面打开，技能伤害数字显示
            }
        }
    }
}
