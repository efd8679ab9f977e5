/*
 * Holds one shape row read from XML: a prefab name, a ShapeTag and the cell offsets parsed from
 * the XY attribute.
 */
using System;
using UnityEngine;

/// <summary>
/// 战魂形状（战魂放入格子后显示的形状），用来 光影特效
/// </summary>
public class ZhanHunShapeVO : TableVO
{
    public Vector2[] PosArr;
    public string Prefab;
	/// <summary>
	/// 战魂特效标记
	/// </summary>
	public string ShapeTag;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        this.ID = xml.GetAttributeInt("ShapeID", -1);
        this.Prefab = xml.GetAttributeStr("Prefab");
        string tempStr = xml.GetAttributeStr("XY");
		//战魂特效标记
		string shapTagStr = xml.GetAttributeStr("ShapeTag");
		this.ShapeTag = shapTagStr;
        // XY lists cells as "x,y" pairs separated by '|', each read with int.Parse, so "0,0|1,0"
        // gives the cells (0,0) and (1,0).
        string[] cellStrs = tempStr.Split('|');
        string[] temp = null;
        PosArr = new Vector2[cellStrs.Length];
        for (int i = 0; i < cellStrs.Length; i++)
        {
            temp = cellStrs[i].Split(',');
            PosArr[i] = new Vector2(int.Parse(temp[0]), int.Parse(temp[1]));
        }

    }

}
