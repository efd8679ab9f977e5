/*
 * Holds one level row of an enhancement table read from XML: stat values, a success chance, and
 * the costs in money, items and protect stones. CopyFrom keys the row by its Level attribute and
 * unpacks several packed strings into separate id and count fields. GetPropVal maps a numeric
 * property type to one of the stat fields, so callers can read a stat by type code instead of by
 * field name.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

public class CQQiangHuaVO : TableVO
{

    public float MinAttackV;//最低攻击力
    public float MaxAttackV;//最高攻击力
    public float MinMAttackV;//最低魔攻
    public float MaxMAttackV;//最高魔攻
    public float MinDAttackV;//最低道攻
    public float MaxDAttackV;//最高道攻
    public float MinDefenseV;//最低防御力
    public float MaxDefenseV;//最高防御力
    public float MinMDefenseV;//最低魔防
    public float MaxMDefenseV;//最高魔防
    public float Life;//生命
    public float HitV;//命中
    public float Dodge;//闪避
    /// <summary>
    /// 强化成功率
    /// </summary>
    public float Chance_0;//成功率
    public string Show_text = string.Empty;//显示文本

    public long Money;//需要金币
    public int Prop_0_Id;	//需要道具ID_0
    public int Prop_0_Count;	//需要道具count_0
    public int Prop_1_Id;
    public int Prop_1_Count; //需要道具count_1
    public int Prop_2_Id;
    public int Prop_2_Count;	 //需要道具count_2
    public int Protect_stone_ID;	//增加保护石ID
    public int Protect_stone_Count = 0;	//增加保护石count
    public int XingYun;
    public int XingYunUp;
    public float ZhanLiParameter;

    private string QiangHuaBiChengXiaoHao;//需要强化币
    public List<int> QiangHuaBiChengXiaoHaoIdList;//强化币id集合
    public List<int> QiangHuaBiChengXiaoHaoCountList;//强化币数量id集合

    public CQQiangHuaVO() { }
    public override void CopyFrom(XElement xml)
    {
        // The row ID comes from the Level attribute, not from an ID attribute, so table lookups by
        // ID are lookups by level.
        xml.ParseInt("Level", ref ID);
        xml.ParseFloat("MinAttackV", ref MinAttackV);
        xml.ParseFloat("MaxAttackV", ref MaxAttackV);
        xml.ParseFloat("MinMAttackV", ref MinMAttackV);
        xml.ParseFloat("MaxMAttackV", ref MaxMAttackV);
        xml.ParseFloat("MinDAttackV", ref MinDAttackV);
        xml.ParseFloat("MaxDAttackV", ref MaxDAttackV);
        xml.ParseFloat("MinDefenseV", ref MinDefenseV);
        xml.ParseFloat("MaxDefenseV", ref MaxDefenseV);
        xml.ParseFloat("MinMDefenseV", ref MinMDefenseV);
        xml.ParseFloat("MaxMDefenseV", ref MaxMDefenseV);
        xml.ParseFloat("Life", ref Life);
        xml.ParseFloat("HitV", ref HitV);
        xml.ParseFloat("Dodge", ref Dodge);

        xml.ParseFloat("Chance_0", ref Chance_0);
        xml.ParseStr("Show_text", ref Show_text);
        xml.ParseInt("XingYun", ref XingYun);
        xml.ParseInt("XingYunUp", ref XingYunUp);
        xml.ParseFloat("ZhanLiParameter", ref ZhanLiParameter);
        // Both lists are recreated on every call, so they are empty rather than null when the
        // packed string is absent. Index i in one list matches index i in the other.
        QiangHuaBiChengXiaoHaoIdList = new List<int>();
        QiangHuaBiChengXiaoHaoCountList = new List<int>();

        // The format is id,count pairs joined by '|'. For example, "5,2|6,1" gives ids [5,6] and
        // counts [2,1]. int.Parse throws on a pair that lacks a count.
        xml.ParseStr("QiangHuaBiChengXiaoHao", ref QiangHuaBiChengXiaoHao);
        if (!string.IsNullOrEmpty(QiangHuaBiChengXiaoHao))
        {
            string[] arr = QiangHuaBiChengXiaoHao.Split('|');
            foreach (string s in arr)
            {
                string[] arr2 = s.Split(',');
                QiangHuaBiChengXiaoHaoIdList.Add(int.Parse(arr2[0]));
                QiangHuaBiChengXiaoHaoCountList.Add(int.Parse(arr2[1]));
            }
        }

        Money = Global.SafeConvertToInt32(xml.GetAttributeStr("Money"));
        // Prop_0 packs up to three id,count pairs joined by '|'. Pairs past the third are ignored,
        // and a missing second or third pair sets that slot to 0. For example, "101,2|102,5" gives
        // Prop_0 101 x2, Prop_1 102 x5 and Prop_2 0 x0.
        string Prop = xml.GetAttributeStr("Prop_0");
        string[] Prop_0 = Prop.Split('|');
        // An empty first entry skips all three pairs, so the six fields keep the values they had
        // before.
        if (Prop_0[0] != string.Empty)
        {
            Prop_0_Id = int.Parse(Prop_0[0].Split(',')[0]);
            Prop_0_Count = int.Parse(Prop_0[0].Split(',')[1]);
            Prop_1_Id = Prop_0.Length < 2 ? 0 : int.Parse(Prop_0[1].Split(',')[0]);
            Prop_1_Count = Prop_0.Length < 2 ? 0 : int.Parse(Prop_0[1].Split(',')[1]);
            Prop_2_Id = Prop_0.Length < 3 ? 0 : int.Parse(Prop_0[2].Split(',')[0]);
            Prop_2_Count = Prop_0.Length < 3 ? 0 : int.Parse(Prop_0[2].Split(',')[1]);
        }
        // Protect_stone is a single id,count pair. Any other number of comma parts leaves both
        // protect stone fields at their earlier values, which start at 0.
        string  ProtectAttr = xml.GetAttributeStr("Protect_stone");
        string[] Protect_stone =ProtectAttr .Split(',');
        if (Protect_stone.Length==2)
        {
             Protect_stone_ID = int.Parse(Protect_stone[0]);
             Protect_stone_Count = int.Parse(Protect_stone[1]);
        }
    }

    /// <summary>
    /// Returns the stat field for a property type code, or 0 for any code not listed. Codes come in
    /// min/max pairs: 7/8, 9/10 and 47/48 for the three attack kinds, 3/4 for defense and 5/6 for
    /// magic defense. 13 is life, 18 is hit and 19 is dodge.
    /// </summary>
    public float GetPropVal(int type)
    {
        float val = 0;
        switch (type)
        {
            case 7: //最小物攻(远程)
                val = MinAttackV;
                break;
            case 9: //最小物攻(魔法)
                val = MinMAttackV;
                break;
            case 47: //最小物攻(道术)
                val = MinDAttackV;
                break;
            case 8: //最大物攻(远程)
                val = MaxAttackV;
                break;
            case 10: //最大物攻(魔法)
                val = MaxMAttackV;
                break;
            case 48: //最大物攻(道术)
                val = MaxDAttackV;
                break;
            case 3: //物理防御力
                val = MinDefenseV;
                break;
            case 4: //物理防御力
                val = MaxDefenseV;
                break;
            case 5: //  魔防
                val = MinMDefenseV;
                break;
            case 6: //魔防
                val = MaxMDefenseV;
                break;
            case 13: //生命
                val = Life;
                break;
            case 18: //命中
                val = HitV;
                break;
            case 19: //闪避
                val = Dodge;
                break;
            default:
                break;
        }
        return val;
    }


}
