/*
 * Removes the leader's mount when a CG step starts, but only when the role has mount data;
 * UnLoadMount is called with false.
 */
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;

public class CGUnLoadHorseCtrl : CGCtrlItem
{
    public CGUnLoadHorseCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    public override void Start()
    {
        base.Start();

        LeaderSprite curLeaderRoot = PlayZone.GetInstance().scene.Leader;
        if (null != Global.Data.roleData.mountsDataV2)
        {
            curLeaderRoot.UnLoadMount(false);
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
