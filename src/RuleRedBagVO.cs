/*
 * Defines a red-bag rule configuration row. CopyFrom fills ID and each rule column from the XML
 * attributes of the same names.
 */
using Mellalia.Contract;
using AldaRix.Common;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using System;

public class RuleRedBagVO : TableVO
{
    public int RuleType;
    public int Type;
    public string Des;
    public string JiYu;
    public int PlayerNum;
    public int BangZuanNum;
    public int FaFangNum;

    /// <summary>
    /// ID is parsed here directly, together with the other seven columns.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("RuleType", ref RuleType);
        xml.ParseInt("Type", ref Type);
        xml.ParseStr("Des", ref Des);
        xml.ParseStr("JiYu", ref JiYu);
        xml.ParseInt("PlayerNum", ref PlayerNum);
        xml.ParseInt("BangZuanNum", ref BangZuanNum);
        xml.ParseInt("FaFangNum", ref FaFangNum);
    }
}
