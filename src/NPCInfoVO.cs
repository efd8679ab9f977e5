/*
 * Plain fields of one NPC row with no logic of its own; NPCDialogUILogic looks a row up by NPC id
 * through ConfigVO and builds the shown name from Function and SName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An NPC row of the binary table Config/npcsBin; see ConfigNPCs and VOBinOperator.
/// </summary>
public class NPCInfoVO : TableVO
{
    public string Name;
    public string SName;
    /// <summary>
    /// Empty means the dialogue shows SName alone.
    /// </summary>
    public string Function;
    public int Display;
    public string ResName;
    public string Wing;
    public int MapCode;
    public int MapShow;
    public int IsSafe;
    public int Turn;
    public int ObstacleX;
    public int ObstacleY;
    public bool IsGatherNPC;
    public string GatherCondition;
    public bool IsCollide;
    public string Collide;
    public Vector3 CollideCenter;
    public Vector3 CollideSize;
    public double Scale;
    public string Sound;
    public string TalkSound;
    public int SoundInterval;

}
