/*
 * Holds one row read from XML, keyed by a composite of its ID and BasicStar, and decodes the
 * Activate, StarCost and Property attributes into ready-to-use fields. ActivateCondition and
 * StarCost are filled from comma- and '|'-separated text during CopyFrom. Property keeps its text,
 * with '~' turned into '-'.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 战魂 ，赋予玩家额外属性
/// </summary>
public class ZhanHunVO : TableVO
{
    /// <summary>
    /// 战魂ID
    /// </summary>
    public int ZhanHunID;
    /// <summary>
    /// 战魂名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 战魂初始星星数目
    /// </summary>
    public int BasicStar;
    /// <summary>
    /// 战魂的类型（红，黄，蓝）
    /// </summary>
    public ZhanHunType Partial;
    /// <summary>
    /// 战魂的形状id，来对应形状vo的
    /// </summary>
    public int Shape;
    /// <summary>
    /// 战魂带来的技能，现在都是一个技能
    /// </summary>
    public string Skill;
    /// <summary>
    /// 激活这个战魂需要的条件， 比如说要嵌入  红类型的1颗，蓝类型的1颗
    /// 其中key代表激活条件id（要嵌入几个蓝或则红类型的战魂） value代表嵌入战魂的个数 ，现在测试版本显示为（0,0）
    /// </summary>
    public System.Collections.Generic.KeyValuePair<int, int> StarCost;
    /// <summary>
    /// 战魂带来的属性值
    /// </summary>
    public string Property;

	public int CostGold;
    /// <summary>
    /// 格式为比如 3_1它表示 当战魂的个数为3时都是1级， 3_2代表当战魂的数目为3时候 都为2级 ，之后3_1和3_2类似后面追加
    /// 
    /// 键为前半部 如3_1 ：3_1代表当战魂的数目为3时候 都为1级  ；3_2代表当战魂的数目为3时候 都为2级 
    /// 然后  Dic对应 ，3_1 为1（1级）， 3_2为2(2级）
    /// </summary>
    public Dictionary<int, int> ActivateCondition = new Dictionary<int, int>();
    /// <summary>
    /// 战魂资源id
    /// </summary>
    public string Picture;
	public string PictureXianShi;
    
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        this.ZhanHunID      = xml.GetAttributeInt("ID", -1);
        this.BasicStar      = xml.GetAttributeInt("BasicStar", -1);
        // ID = ZhanHunID * 100 + BasicStar, so ID 12 with 3 stars gives 1203. Each star count of
        // the same ID gets its own row as long as BasicStar stays below 100.
        this.ID             = this.ZhanHunID * 100 + this.BasicStar;
        this.Shape          = xml.GetAttributeInt("Shape", -1);
		this.CostGold = xml.GetAttributeInt("CostGold",-1);

        this.Partial        = (ZhanHunType)xml.GetAttributeInt("Partial", -1);
        this.Name           = xml.GetAttributeStr("Name");
        string activStr      = xml.GetAttributeStr("Activate");
        string[] tempB = null;
        string[] strArr     = activStr.Split('|');//大数组
        foreach (string str in strArr)
        {
            tempB = str.Split(',');
            // Each Activate pair first,second is stored as ActivateCondition[second] = first, so
            // "3,1|3,2" gives {1:3, 2:3}. A repeated second value overwrites the earlier entry.
            ActivateCondition[int.Parse(tempB[1])] = int.Parse(tempB[0]);            
        }
        this.Skill          = xml.GetAttributeStr("Skill");
        string starStrt      =  xml.GetAttributeStr("StarCost");
        tempB                 = starStrt.Split(',');
        // Only a value with exactly two comma parts is used, and each part is read with TryParse,
        // so non-numeric text becomes 0. Anything else gives (0, 0).
        if (tempB.Length == 2)
        {
            int tempBIDD = 0;
            int tempBCount = 0;
            int.TryParse(tempB[0], out tempBIDD);
            int.TryParse(tempB[1], out tempBCount);
            this.StarCost = new KeyValuePair<int, int>(tempBIDD, tempBCount);
        }
        else
            this.StarCost = new KeyValuePair<int, int>(0, 0);

        this.Property       = xml.GetAttributeStr("Property");
        // Every '~' becomes '-', so "1,5~10" is stored as "1,5-10".
        this.Property = this.Property.Replace('~', '-');
        this.Picture        = xml.GetAttributeStr("Picture");
		this.PictureXianShi = xml.GetAttributeStr("PictureXianShi");
    }
}
