using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A monster row of the binary table Config/MonstersBin; see ConfigMonsters and VOBinOperator.
/// </summary>
public class MonsterVO : TableVO
{
    public string SName;
    public string Function;
    public int MonsterType;
    public int MonsterLevel;
    public int MaxLife;
    public int Camp;
    public int Belong;
    public int Select;
    public int MapCode;
    public int Display;
    public int PicCode;
    public string ResName;
    public double Scale;
    public int UiType;
    public int Uifx;
    public int ShowBlood;
    public int HideBlack;
    public int RobotID;
    public bool IsGatherMonster;
    public string GatherCondition;
    public int BornFx;
    public int ComeAnimation;
    public string RefreshAnimation;
    public int RefreshAnimationTime;
    public int DieAnimation;
    public int DieSlowAction;
    public string[] DieActions;
    public string AttackSound;
    public string HitSound;
    public string PlaySound;
    public string TargetDecoration;
    public Vector3 CollideCenter;
    public Vector3 CollideSize;
    public string[] DieSounds;
    public string DieFx;
    public int BehitDecoration;
    public string HangEffectName;


    /// <summary>
    /// Select 3 and 4 keep the monster from being hit, as the skill hit test has it; 4 also keeps
    /// it from being selected.
    /// </summary>
    public bool CanBeAttack()
    {
        return Select != 3 && Select != 4;
    }

    public bool CanSelectMosnter()
    {
        return Select != 4;
    }

    public static MonsterVO GetMonsterVOById(int monsterID)
    {
        return ConfigVO<MonsterVO>.Instance.GetData(monsterID);
    }
}
