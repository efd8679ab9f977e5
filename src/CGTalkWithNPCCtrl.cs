/*
 * Triggers the task plot whose ID is CgCodes[1] when the step starts, and reports the step
 * finished once the game guide is absent or closed.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// NPC对话的CG类
/// </summary>
public class CGTalkWithNPCCtrl : CGCtrlItem
{
    public CGTalkWithNPCCtrl(int id, string[] cgCodes) : base(id, cgCodes) { }

    public override void Start()
    {
        base.Start();
        PlayZone.GetInstance().TriggerTaskPlot(Global.SafeConvertToInt32(CgCodes[1]), null);
    }

    public override void OnUpdate()
    {
    }

    public override void Release()
    {
        base.Release();
    }

    //减少时间等待，挂起新手引导则跳过
    public override bool IsCGFinish()
    {
        // The step stays unfinished only while the guide logic exists and is open.
        if (GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic != null)
        {
            if (GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.isOpen())
                return false;
            else
                return true;
        }
        else
            return true;
    }
}
