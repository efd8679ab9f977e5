/*
 * Triggers a new-player guide event when the CG step starts, using mCgCodes[1] as the guide config
 * ID; an ID with no config entry triggers nothing.
 */
using AldaRix.GameEngine.Logic;

/// <summary>
/// CG播放新手引导类
/// </summary>
public class CGPlayNewerGuideCtrl : CGCtrlItem
{
    public CGPlayNewerGuideCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    public override void Start()
    {
        base.Start();
        NewerGuideVO data = ConfigVO<NewerGuideVO>.Instance.GetData(Global.SafeConvertToInt32(mCgCodes[1]));

        if (data != null)
            UserHelpManager.Instance.TriggleHelpEvent(data);
    }

    public override void OnUpdate()
    {
    }

    public override void Release()
    {
        base.Release();
    }

}
