/*
 * Guide part states 0 to 2; Max equals 3, the number of states before it.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AldaRix.GameFramework.Logic
{
    public enum SystemHelpPartStates
    {
        Target = 0,                 ///<只是帮助引导
        Show = 1,                   ///<显示引导窗口
        Hide = 2,                   ///<隐藏引导窗口
        Max = 3,
    }
}
