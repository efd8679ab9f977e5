/*
 * Holds one row of the equipment enhancement table. A row has material strings for each gear and
 * mount slot, plus cost, success-rate and level-drop columns. The mount helpers read a combat
 * power figure from a slot string and can sum the six mount slots. When a slot string holds two
 * class variants, they pick one. Static helpers find a row by ID or copy every row into a list.
 */
using System;
using AldaRix.Common;

/// <summary>
/// 装备追加表
/// </summary>
public class EquipZhuiJiaVO : TableVO
{
    /// <summary>
    /// Read from the "Level" column; the row key is left to the base CopyFrom.
    /// </summary>
    public int Level;
    /// <summary>
    /// 头盔
    /// </summary>
    public string Helmet;
    /// <summary>
    /// 护甲
    /// </summary>
    public string Armor;
    /// <summary>
    /// 护手
    /// </summary>
    public string Hand;
    /// <summary>
    /// 裤子
    /// </summary>
    public string Legguard;
    /// <summary>
    /// 鞋
    /// </summary>
    public string Shoes;
    /// <summary>
    /// 项链
    /// </summary>
    public string Necklace;
    /// <summary>
    /// 戒指
    /// </summary>
    public string Ring;
    /// <summary>
    /// 近战武器
    /// </summary>
    public string SorDWeapon;
    /// <summary>
    /// 远程武器
    /// </summary>
    public string FWeapon;
    /// <summary>
    /// 材料消耗
    /// </summary>
    public string MaterialCost;
    /// <summary>
    /// 金钱消耗
    /// </summary>
    public string CurrencyCost;
    /// <summary>
    /// 继承消耗
    /// </summary>
    public string InheritanceCost;
    /// <summary>
    /// 成功率
    /// </summary>
    public float SuccessRate;
    /// <summary>
    /// 等级掉落
    /// </summary>
    public string LevelDrop;
    /// <summary>
    /// 颈铠
    /// </summary>
    public string Collar;
    /// <summary>
    /// 鞍配
    /// </summary>
    public string Saddle;
    /// <summary>
    /// 蹄铁
    /// </summary>
    public string HorseShoe;
    /// <summary>
    /// 马鞭
    /// </summary>
    public string HorseWhip;
    /// <summary>
    /// 马饰
    /// </summary>
    public string Checkrein;
    /// <summary>
    /// 踏具
    /// </summary>
    public string HorsePedal;

    public EquipZhuiJiaVO()
    {
    }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Level", ref Level);
        xml.ParseStr("Helmet", ref Helmet);
        xml.ParseStr("Armor", ref Armor);
        xml.ParseStr("Hand", ref Hand);
        xml.ParseStr("Legguard", ref Legguard);
        xml.ParseStr("Shoes", ref Shoes);
        xml.ParseStr("Necklace", ref Necklace);
        xml.ParseStr("Ring", ref Ring);
        xml.ParseStr("SorDWeapon", ref SorDWeapon);
        xml.ParseStr("FWeapon", ref FWeapon);
        xml.ParseStr("MaterialCost", ref MaterialCost);
        xml.ParseStr("CurrencyCost", ref CurrencyCost);
        xml.ParseStr("InheritanceCost", ref InheritanceCost);
        xml.ParseFloat("SuccessRate", ref SuccessRate);
        xml.ParseStr("LevelDrop", ref LevelDrop);
        xml.ParseStr("Collar", ref Collar);
        xml.ParseStr("Saddle", ref Saddle);
        xml.ParseStr("HorseShoe", ref HorseShoe);
        xml.ParseStr("HorseWhip", ref HorseWhip);
        xml.ParseStr("Checkrein", ref Checkrein);
        xml.ParseStr("HorsePedal", ref HorsePedal);
    }

    public int GetMountZhuiJiaZhanLi(int occ)
    {
        // Adds the combat power of all six mount slots for one occupation. Each slot is read on
        // its own, so an empty slot string adds 0.
        int collarZhanLi = GetZhuiJiaZhanLi(Collar, occ);
        int saddleZhanLi = GetZhuiJiaZhanLi(Saddle, occ);
        int horseShoeZhanLi = GetZhuiJiaZhanLi(HorseShoe, occ);
        int horseWhipZhanLi = GetZhuiJiaZhanLi(HorseWhip, occ);
        int checkreinZhanLi = GetZhuiJiaZhanLi(Checkrein, occ);
        int horsePedalZhanLi = GetZhuiJiaZhanLi(HorsePedal, occ);
        return collarZhanLi + saddleZhanLi + horseShoeZhanLi + horseWhipZhanLi + checkreinZhanLi + horsePedalZhanLi;
    }
    public int GetMountZhuiJiaZhanLi(int occ, int type)
    {
        int c = 0;
        // Only the six mount categories are handled; any other type, including gear slots, returns
        // 0.
        switch (type)
        {
            case (int)EquipCategoriy.Collar:
                c = GetZhuiJiaZhanLi(Collar, occ);
                break;
            case (int)EquipCategoriy.Saddle:
                c = GetZhuiJiaZhanLi(Saddle, occ);
                break;
            case (int)EquipCategoriy.HorseShoe:
                c = GetZhuiJiaZhanLi(HorseShoe, occ);
                break;
            case (int)EquipCategoriy.HorseWhip:
                c = GetZhuiJiaZhanLi(HorseWhip, occ);
                break;
            case (int)EquipCategoriy.Checkrein:
                c = GetZhuiJiaZhanLi(Checkrein, occ);
                break;
            case (int)EquipCategoriy.HorsePedal:
                c = GetZhuiJiaZhanLi(HorsePedal, occ);
                break;
        }
        return c;
    }
    private int GetZhuiJiaZhanLi(string str, int occ)
    {
        int power = 0;
        // A "|" splits the slot string into two class variants: ZhanShi and GongJianShou read the
        // first, and every other occupation reads the second. For "1001,5,120|1002,5,90", ZhanShi
        // gets 120 and other classes get 90. A string without "|" is used whole for every class.
        bool isContains = str.Contains("|");
        if (isContains)
        {
            string[] cp = str.Split('|');
            if (cp != null && cp.Length >= 1)
            {
                if (occ == (int)OccupationType.ZhanShi || occ == (int)OccupationType.GongJianShou)
                {
                    power = GetZhuiJiaZhanLi(cp[0], occ, 0);
                }
                else
                {
                    power = GetZhuiJiaZhanLi(cp[1], occ, 1);
                }
            }
        }
        else
        {
            power = GetZhuiJiaZhanLi(str, occ, -1);
        }
        return power;
    }
    private int GetZhuiJiaZhanLi(string str, int occ, int index)
    {
        int power = 0;
        // Combat power is the third comma field, so "1001,5,120" yields 120. Fewer than three
        // fields, or a third field that is not an integer, gives 0.
        string[] arrList = str.Split(',');
        if (arrList != null && arrList.Length > 2)
        {
            string pow = arrList[2];
            int.TryParse(pow, out power);
        }
        return power;
    }

    /// <summary>
    /// 获得ZhuiJiaVO角色表信息
    /// </summary>
    public static EquipZhuiJiaVO GetEquipZhuiJiaVO(int id)
    {
        EquipZhuiJiaVO storeVO = null;
        // Linear scan that compares each row's ID and returns the first match, or null when none
        // matches.
        var ergsAtkValues = ConfigVO<EquipZhuiJiaVO>.Instance.GetData().GetEnumerator();
        while (ergsAtkValues.MoveNext())
        {
            if (ergsAtkValues.Current.Value.ID == id)
            {
                storeVO = ergsAtkValues.Current.Value;
                break;
            }
        }
        return storeVO;
    }

    /// <summary>
    /// 获得全部的商店项信息
    /// </summary>
    public static ListView<EquipZhuiJiaVO> GetAllStoreData()
    {
        // Builds a new list of every row in enumeration order. Changing the list leaves the table
        // alone, but the list holds the same row objects.
        ListView<EquipZhuiJiaVO> storeVO = new ListView<EquipZhuiJiaVO>();
        DictionaryView<int, EquipZhuiJiaVO> data = ConfigVO<EquipZhuiJiaVO>.Instance.GetData();
        var enumertor = data.GetEnumerator();
        while (enumertor.MoveNext())
        {
            storeVO.Add(enumertor.Current.Value);
        }
        return storeVO;
    }
}
