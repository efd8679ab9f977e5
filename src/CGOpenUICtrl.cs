/*
 * Opens or closes the UI window whose type is CgCodes[1] cast to E_UIWindows_Type. One class
 * serves both keywords: mCgType, set by the manager after construction, picks open for OpenUI and
 * close for any other type.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

public class CGOpenUICtrl : CGCtrlItem
{
    public CGOpenUICtrl(int id, string[] cgCodes) : base(id, cgCodes)
    {
    }
    public override void Start()
    {
        base.Start();
        if (mCgType == CGTriggleType.OpenUI)
        {
            TMUITool.UI((E_UIWindows_Type)CgCodes[1].SafeConvertToInt32(), true);
        }
        else
        {
            TMUITool.UI((E_UIWindows_Type)CgCodes[1].SafeConvertToInt32(), false);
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
