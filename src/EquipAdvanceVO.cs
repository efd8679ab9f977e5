/*
 * Describes one row of an equipment advancement table: a suit id, a currency choice, a money cost,
 * five class-specific material strings and one material string per gear or mount slot. CopyFrom
 * fills the row from XML attributes, and GetVOBySuit scans the loaded table for a suit's row. The
 * instance then answers two questions. GetEquipBaoShi, through GetBaoShiString, gives the gem ids
 * a slot needs, and GetGoodDataByOcc, through GoodsManager.Parse, gives the goods a class needs.
 * The material strings stay raw until one of these methods reads them.
 */
using System;

/// <summary>
/// 装备进阶
/// </summary>
public class EquipAdvanceVO : TableVO
{
    /// <summary>
    /// 装备的套装Id
    /// </summary>
    public int SuitID;
    /// <summary>
    /// 1金币 2元宝
    /// </summary>
    public int MoneyType;
    /// <summary>
    /// 进阶需要消耗的金钱值
    /// </summary>
    public int CostNum;
    /// <summary>
    /// 战魂
    /// </summary>
    public string JSneedgoods;
    /// <summary>
    /// 破魔
    /// </summary>
    public string FSneedgoods;
    /// <summary>
    /// 魔道
    /// </summary>
    public string GSneedgoods;
    /// <summary>
    /// 圣言
    /// </summary>
    public string SDneedgoods;
    /// <summary>
    /// 娑罗
    /// </summary>
    public string MJneedgoods;
    /// <summary>
    /// 头盔进阶所需要的材料,空表示无材料
    /// </summary>
    public string Helmet;
    /// <summary>
    /// 衣服进阶所需要的材料，空表示无材料
    /// </summary>
    public string Armor;
    /// <summary>
    /// 护腕材料，空表示无材料
    /// </summary>
    public string Hand;
    /// <summary>
    /// 裤子1、裤子2，空表示无材料
    /// </summary>
    public string Legguard;
    /// <summary>
    /// 鞋材料，空表示无材料
    /// </summary>
    public string Shoes;
    /// <summary>
    /// 项链材料，空表示无材料
    /// </summary>
    public string Necklace;
    /// <summary>
    /// 戒指的材料，空表示无材料
    /// </summary>
    public string Ring;
    /// <summary>
    /// 刀、剑、双刀、双剑类型武器的材料，材料三个的时候，空表示无材料
    /// </summary>
    public string SorDWeapon;
    /// <summary>
    /// 枪、弓武器的材料，空表示无材料
    /// </summary>
    public string FWeapon;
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

    public EquipAdvanceVO() { }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Each attribute is copied into the field of the same name, and the row's ID comes from
        // the "ID" attribute. What a field holds when its attribute is absent is left to ParseInt
        // and ParseStr.
        xml.ParseInt("ID", ref ID);//Id
        xml.ParseInt("SuitID", ref SuitID);
        xml.ParseInt("MoneyType", ref this.MoneyType);
        xml.ParseInt("CostNum", ref CostNum);//进阶需要消耗的金钱值
        xml.ParseStr("JSneedgoods", ref JSneedgoods);//进阶战魂
        xml.ParseStr("FSneedgoods", ref FSneedgoods);//进阶破魔
        xml.ParseStr("GSneedgoods", ref GSneedgoods);//进阶魔道
        xml.ParseStr("SDneedgoods", ref SDneedgoods);//进阶圣言
        xml.ParseStr("MJneedgoods", ref MJneedgoods);//进阶娑罗
        xml.ParseStr("Helmet", ref Helmet);//头盔进阶所需要的材料格式：物品,材料个数
        xml.ParseStr("Armor", ref Armor);//衣服进阶所需要的材料
        xml.ParseStr("Hand", ref Hand);//护腕材料
        xml.ParseStr("Legguard", ref Legguard);//裤子1、裤子2
        xml.ParseStr("Shoes", ref Shoes);//鞋材料
        xml.ParseStr("Necklace", ref Necklace);//项链材料
        xml.ParseStr("Ring", ref Ring);//戒指的材料
        xml.ParseStr("SorDWeapon", ref SorDWeapon);//刀、剑、双刀、双剑类型武器的材料，材料三个的时候，空表示无材料
        xml.ParseStr("FWeapon", ref FWeapon);//枪、弓武器的材料，空表示无材料
        xml.ParseStr("Collar", ref Collar);//颈铠
        xml.ParseStr("Saddle", ref Saddle);//鞍配
        xml.ParseStr("HorseShoe", ref HorseShoe);//蹄铁
        xml.ParseStr("HorseWhip", ref HorseWhip);//马鞭
        xml.ParseStr("Checkrein", ref Checkrein);//马饰
        xml.ParseStr("HorsePedal", ref HorsePedal);//踏具
    }

    /// <summary>
    /// 设置装备进阶宝石
    /// </summary>
    public string GetEquipBaoShi(int categoriy)
    {
        string str = string.Empty;
        // Several weapon categories share SorDWeapon, and the four ranged categories share
        // FWeapon. Any category not listed leaves str empty, so callers get "" rather than null.
        switch (categoriy)
        {
            case (int)EquipCategoriy.Weapon:
            case (int)EquipCategoriy.DoubleWeapon:
            case (int)EquipCategoriy.DoubleKnife:
            case (int)EquipCategoriy.DoubleSword:
            case (int)EquipCategoriy.DoubleHand:
            case (int)EquipCategoriy.DoubleDagger:
            case (int)EquipCategoriy.DoubleMace:
            case (int)EquipCategoriy.Staff:
            case (int)EquipCategoriy.Stick:
            case (int)EquipCategoriy.ShuangDao:
            case (int)EquipCategoriy.DoubleAxe:
                str = GetBaoShiString(SorDWeapon);
                break;
            case (int)EquipCategoriy.Gun:
            case (int)EquipCategoriy.GunCombat:
            case (int)EquipCategoriy.Gunner:
            case (int)EquipCategoriy.Bow:
                str = GetBaoShiString(FWeapon);
                break;
            case (int)EquipCategoriy.Helmet:
                str = GetBaoShiString(Helmet);
                break;
            case (int)EquipCategoriy.Armor:
                str = GetBaoShiString(Armor);
                break;
            case (int)EquipCategoriy.Hand:
                str = GetBaoShiString(Hand);
                break;
            case (int)EquipCategoriy.Legguard:
                str = GetBaoShiString(Legguard);
                break;
            case (int)EquipCategoriy.Shoes:
                str = GetBaoShiString(Shoes);
                break;
            case (int)EquipCategoriy.Necklace:
                str = GetBaoShiString(Necklace);
                break;
            case (int)EquipCategoriy.Ring:
                str = GetBaoShiString(Ring);
                break;
            case (int)EquipCategoriy.Collar:
                str = GetBaoShiString(Collar);
                break;
            case (int)EquipCategoriy.Saddle:
                str = GetBaoShiString(Saddle);
                break;
            case (int)EquipCategoriy.HorseShoe:
                str = GetBaoShiString(HorseShoe);
                break;
            case (int)EquipCategoriy.HorseWhip:
                str = GetBaoShiString(HorseWhip);
                break;
            case (int)EquipCategoriy.Checkrein:
                str = GetBaoShiString(Checkrein);
                break;
            case (int)EquipCategoriy.HorsePedal:
                str = GetBaoShiString(HorsePedal);
                break;
        }
        return str;
    }
    /// <summary>
    /// 显示在属性显示宝石
    /// </summary>
    private string GetBaoShiString(string str)
    {
        // Turns an "id,count" string into the id repeated count times, joined by "|", so "5001,3"
        // becomes "5001|5001|5001". Only the first two comma fields are read.
        System.Text.StringBuilder build = new System.Text.StringBuilder();
        string[] idAndCount = str.Split(',');
        int tmpCount;
        int id = 0;
        // Fewer than two fields gives an empty string; an empty input splits into one empty
        // element and lands here. A count that fails to parse becomes 0 and also yields "", while
        // an id that fails to parse becomes 0 and is still repeated.
        if (idAndCount != null && idAndCount.Length > 1)
        {
            int.TryParse(idAndCount[0], out id);
            int.TryParse(idAndCount[1], out tmpCount);
            for (int i = 0; i < tmpCount; i++)
            {
                build.Append(id);
                // The separator is skipped after the last copy, so the result has no trailing "|".
                if (i != tmpCount - 1)
                {
                    build.Append("|");
                }
            }
        }
        return build.ToString();
    }



    public static EquipAdvanceVO GetVOBySuit(int suit)
    {
        // Linear scan over the whole table that returns the first row whose SuitID equals suit. If
        // two rows share a suit, the enumeration order decides which one is returned, and null
        // means no row has that suit.
        var temp = ConfigVO<EquipAdvanceVO>.Instance.GetData();

        var itr = temp.GetEnumerator();

        while (itr.MoveNext())
        {
            EquipAdvanceVO vo = itr.Current.Value;
            if (vo.SuitID == suit)
            {
                return vo;
            }
        }
        itr.Dispose();

        return null;

    }

    /// <summary>
    /// 根据职业获得所需升级的材料
    /// </summary>
    /// <param name="occ"></param>
    public Server.Data.GoodsData GetGoodDataByOcc(int occ)
    {
        string goods = string.Empty;
        // ZhanShi, FaShi, GongJianShou and MengJiangShi each map to their own field. Every other
        // occupation value, including unknown ones, falls through to SDneedgoods.
        if (occ == (int)OccupationType.ZhanShi)
        {
            goods = JSneedgoods;
        }
        else if (occ == (int)OccupationType.FaShi)
        {
            goods = FSneedgoods;
        }
        else if (occ == (int)OccupationType.GongJianShou)
        {
            goods = GSneedgoods;
        }
        else if (occ == (int)OccupationType.MengJiangShi)
        {
            goods = MJneedgoods;
        }
        else
        {
            goods = SDneedgoods;
        }

        // An empty material string means no goods are needed and returns null. Otherwise the
        // string goes to GoodsManager.Parse with false as its second argument.
        if (goods.Equals(string.Empty))
        {
            return null;
        }
        return GoodsManager.Parse(goods, false);
    }
}
