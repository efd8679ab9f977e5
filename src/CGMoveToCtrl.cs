/*
 * Moves either the leader or a named scene object to the "x,y,z" position in CgCodes[2]. When
 * CgCodes[1] is "0", the leader is sent by the scene's pathing; otherwise the found object is
 * wrapped in a new MonsterSprite that plays Walk and is sent the same way, and OnUpdate switches
 * it to Stand on arrival. The target Point rounds x and z, so "12.4,0,7.6" becomes (12, 8), and y
 * is not used for movement.
 */
using AldaRix.Drawing;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using Server.Data;
using System;
using UnityEngine;
/// <summary>
/// 动画物体移动到指定的位置
/// </summary>
public class CGMoveToCtrl : CGCtrlItem
{
    public CGMoveToCtrl(int id, string[] cgCodes) : base(id, cgCodes)
    {

    }
    /// <summary>
    /// Set only on the object path, so OnUpdate does nothing for leader moves.
    /// </summary>
    bool IsMonsters = false;
    GameObject TargetObj = null;
    /// <summary>
    /// Holds the unrounded parsed position that OnUpdate compares against.
    /// </summary>
    Vector3 TargetPos = new Vector3();
    Animation TargetAnim = null;
    public override void Start()
    {
        base.Start();
        string[] poses = CgCodes[2].Split(',');
        // With fewer than three comma fields, the step does nothing.
        if (poses != null && poses.Length >= 3)
        {
            //玩家移动
            if (CgCodes[1] == "0")
            {
                Vector3 MovePos = new Vector3(poses[0].SafeConvertToFloat(), poses[1].SafeConvertToFloat(), poses[2].SafeConvertToFloat());
                Global.Data.GameScene.StartMoveToPos(Global.Data.GameScene.Leader, new Point(Mathf.RoundToInt(MovePos.x), Mathf.RoundToInt(MovePos.z)));
            }
            else
            {
                IsMonsters = true;
                TargetObj = FindObjectInScene(CgCodes[1]);
                if (TargetObj != null)
                {
                    MonsterData md = new MonsterData();
                    // Next(2000) yields 0 to 1999, so the id falls between 100000 and 101999.
                    md.RoleID = 100000 + new System.Random().Next(2000);
                    md.MonsterType = 101;
                    MonsterSprite monsters = new MonsterSprite(md);
                    monsters.SetMonsterObj(TargetObj);
                    TargetObj.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
                    Vector3 MovePos = new Vector3(poses[0].SafeConvertToFloat(), poses[1].SafeConvertToFloat(), poses[2].SafeConvertToFloat());
                    TargetPos = MovePos;
                    monsters.SetMonsterAnim(TargetObj.GetComponent<Animator>());
                    monsters.Direction = 0;
                    monsters.Animation.Play("Walk");
                    TargetAnim = monsters.Animation;
                    monsters.Action = GActions.Walk;
                    Global.Data.GameScene.StartMoveToPos(monsters, new Point(Mathf.RoundToInt(MovePos.x), Mathf.RoundToInt(MovePos.z)));
                }
            }
        }
    }
    public override void OnUpdate()
    {
        if (IsMonsters && TargetObj != null && TargetAnim != null)
        {
            Vector3 pos = TargetObj.transform.localPosition;
            // Stand is played only when local x and z equal the target exactly and Walk is still
            // playing; y is not compared.
            if (pos.x == TargetPos.x)
            {
                if (TargetObj.transform.localPosition.z == TargetPos.z)
                {
                    if (TargetAnim.IsPlaying("Walk"))
                    {
                        TargetAnim.Play("Stand");
                    }
                }
            }
        }
    }

    public override void Release()
    {
        base.Release();
    }
}
