/*
 * When the step starts, calls the main UI's ChangeShowOtherTip with true if CgCodes[1] parses to 0
 * and with false for any other value; the main UI logic comes from the GameUIFrameLogic instance.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;

public class CGOtherPlayerShowCtrl : CGCtrlItem
{
    public CGOtherPlayerShowCtrl(int id, string[] codes) : base(id, codes)
    {
    }
    public override void Start()
    {
        base.Start();
        MainUILogic _mainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (CgCodes[1].SafeConvertToInt32() == 0)
        {
            _mainUILogic.ChangeShowOtherTip(true);
        }
        else
        {
            _mainUILogic.ChangeShowOtherTip(false);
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
