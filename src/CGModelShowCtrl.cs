/*
 * Shows or hides one scene object when the step starts. The object found for CgCodes[1] is
 * activated when CgCodes[2] parses to 1 and deactivated for any other value; a missing object is
 * ignored.
 */
using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// 播放CGcgl之前先隐藏玩家
/// </summary>
public class CGModelShowCtrl : CGCtrlItem
{
    public CGModelShowCtrl(int id, string[] codes) : base(id, codes)
    {

    }
    public override void Start()
    {
        base.Start();
        GameObject cgObject = FindObjectInScene(CgCodes[1]);
        if (cgObject != null)
        {
            cgObject.SetActive(CgCodes[2].SafeConvertToInt32() == 1);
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
