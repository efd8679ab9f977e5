/*
 * Holds one angel temple activity row: map, time points, fight length, boss placement, entry
 * limits, award text, image and boss scale. CopyFrom reads the ID attribute itself and then each
 * field by its attribute name, with Scale parsed as a float. The type has no lookup helpers of its
 * own.
 */
using System;
using Mellalia.Xml;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

public class AngelTempleVO : TableVO
{
    public Int32 MapCode;
    public String TimePoints;
    public String EndPoints;
    public Int32 FightingSecs;
    public Int32 ClearRolesSecs;
    public Int32 MinLevel;
    public Int32 BossID;
    public Int32 BossPosX;
    public Int32 BossPosY;
    /// <summary>
    /// 怪物站位
    /// </summary>
    public Int32 BossPos;
    public Int32 MinRequestNum;
    public Int32 MaxEnterNum;
    //活动奖励
    public String Award;
    public String Image;
    //特殊boss大小倍数
    public float Scale;
    public int DurationTime;
    public AngelTempleVO()
    { }

    /// <summary>
    /// ID is read here directly instead of through base.CopyFrom, unlike AngelTempleAwardVO.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("MapCode", ref MapCode);
        xml.ParseStr("TimePoints", ref TimePoints);
        xml.ParseStr("EndPoints", ref EndPoints);
        xml.ParseInt("FightingSecs", ref FightingSecs);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("BossID", ref BossID);
        xml.ParseInt("BossPosX", ref BossPosX);
        xml.ParseInt("BossPosY", ref BossPosY);
        xml.ParseInt("BossPos", ref BossPos);
        xml.ParseInt("MinRequestNum", ref MinRequestNum);
        xml.ParseInt("MaxEnterNum", ref MaxEnterNum);
        xml.ParseStr("Award", ref Award);
        xml.ParseStr("Image", ref Image);
        xml.ParseFloat("Scale", ref Scale);
        xml.ParseInt("DurationTime", ref DurationTime);
    }
}
