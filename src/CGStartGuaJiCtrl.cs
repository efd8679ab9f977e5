/*
 * Starts auto fighting when a CG step begins unless it is already running, so an active session is
 * not restarted.
 */
using AldaRix.GameEngine.Logic;

/// <summary>
/// CG加载挂机类
/// </summary>
public class CGStartGuaJiCtrl : CGCtrlItem
{
    public CGStartGuaJiCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    public override void Start()
    {
        base.Start();

        if (!Global.IsAutoFighting())
        {
            Global.Data.GameScene.StartAutoFight(-1);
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
