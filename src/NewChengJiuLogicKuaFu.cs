/*
 * Achievement tab with list ID 2, shared with NewChengJiuUILogicQiangzhe, under its own window
 * type.
 */
using AldaRix.GameEngine;
using AldaRix.UIEngine;

public class NewChengJiuLogicKuaFu : NewChengJiuUILogic
{
    protected override void GetChengJiuType()
    {
        base.ChengJiuID = 2;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ChengJiuUiKuaFu;
    }
}
