/*
 * Shows a boss name from CgCodes[1] on the boss feature panel if that panel is already open. It
 * also switches the background music to the boss battle track unless game music is turned off in
 * settings.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// CG显示BOSS出生信息的类
/// </summary>
public class CGShowBossBornCtrl : CGCtrlItem
{
    public CGShowBossBornCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    public override void Start()
    {
        base.Start();

        BossTexieUILogic uiInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)UIPathType.BossTexie) as BossTexieUILogic;
        if (uiInstance != null && uiInstance.isOpen())
        {
            uiInstance.SetBossTexieName(CgCodes[1]);
        }

        if (!Global.Data.SysSetting.CloseGameMusic)
        {
            RalroTia.RalroTiaManager.Instance.PlayBackgroundSound("MAP_BossBattle");
        }
    }

    public override void OnUpdate()
    {
    }

    public override void Release()
    {
        base.Release();
    }
}
