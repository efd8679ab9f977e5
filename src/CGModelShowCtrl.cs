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
        GameObject obj = FindObjectInScene(CgCodes[1]);
        if (obj != null)
        {
            // CgCodes[1] picks the object; CgCodes[2] equal to 1 shows it, anything else hides it.
            obj.SetActive(CgCodes[2].SafeConvertToInt32() == 1);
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
