/*
 * Defines configuration row types that fill their fields from XML elements through CopyFrom
 * overrides of TableVO, plus static lookups that read rows back through ConfigVO<T>.Instance or
 * ConfigVO<T>.GetInstance. Several classes also keep static caches that only CopyFrom writes:
 * WingUpVO.MaxRank, the JiHuo map and maxLevel of XingHenQHLevelUpVO, the two name maps of
 * XingHenTabVO and StarYunShiCostVO._maxCost. Their getters call ConfigVO GetData and discard the
 * result when the cache is empty, so the cache fills only if that call runs CopyFrom on the rows.
 * ClearData methods reset these caches, and the next getter call goes through the same GetData
 * step again.
 */
using Server.Data;
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using Server.Tools;
using System.Security.Policy;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// One wing-star table row: its own ID plus a set of WingStarItem rows, one per "Item" child
/// element.
/// </summary>
public class WingStarVO : TableVO
{
	/// <summary>
	/// Keyed by WingStarItem.ID, which holds the item's "Star" attribute, so each key is a star
	/// number.
	/// </summary>
	public Dictionary<int , WingStarItem > dict = new  Dictionary<int, WingStarItem> (); 
		
	public WingStarVO()
	{

	}

	/// <summary>
	/// Builds one WingStarItem per "Item" child in document order. Dictionary.Add throws
	/// ArgumentException if two items share a Star value. It also throws if CopyFrom runs twice on
	/// the same instance, because dict is never cleared.
	/// </summary>
	public override void CopyFrom(XElement xml)
	{
		xml.ParseInt("ID", ref ID);

		List<XElement> nds = xml.ElementsList("Item");
		for (int i = 0; i < nds.Count; i++)
		{
			XElement cellNd = nds[i];
			WingStarItem one = new WingStarItem();
			one.CopyFrom(cellNd);
			dict.Add(one.ID,one);
		}
	}

    /// <summary>
    /// Returns null rather than throwing when the star has no entry.
    /// </summary>
    public WingStarItem GetWingStarItem(int star)
    {
        WingStarItem cell;
        if (dict.TryGetValue(star, out cell))
        {
            return cell;
        }

        return null;
    }


  
    /// <summary>
    /// Returns null while roleData is not loaded, and null when the wing row is missing. The table
    /// name depends on the role's occupation: if CalcOriginalOccupationID yields 2, rows come from
    /// "wingstar_2". Both strings go through int.Parse, which throws FormatException on non-numeric
    /// input. A missing star also returns null, through GetWingStarItem.
    /// </summary>
    public static WingStarItem GetWingStartItem(string id,string starid)
    {
        //角色数据未加载出来
        if (AldaRix.GameEngine.Logic.Global.Data.roleData == null)
        {
            return null;
        }
        var vos = ConfigVO<WingStarVO>.GetInstance(string.Format("wingstar_{0}",  (int)AldaRix.GameEngine.Logic.Global.CalcOriginalOccupationID(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation)));

        var vo = vos.GetData(int.Parse(id));
        if (null == vo)
        {
            return null;
        }

        var starVo = vo.GetWingStarItem(int.Parse(starid));

        return starVo;
    }

}


/// <summary>
/// One star's stat values and costs. Its ID is the star number, not an "ID" attribute.
/// </summary>
public class WingStarItem : TableVO
{

    public int	MinAttackV;
    public int	MaxAttackV;
    public int	MinMAttackV;
    public int	MaxMAttackV;
    public int	MinDefenseV;
    public int	MaxDefenseV;
    public int	MinMDefenseV;
    public int	MaxMDefenseV;
    public int	MinDAttackV;
    public int	MaxDAttackV;
    public int HitV;
    public int MaxLifeV;
    public int Dodge;
    public int StarExp;

	public string NeedGoods;
	public int NeedZuanShi;
    public int NeedJinBi;
    /// <summary>
    /// 升级单个星星赠送的钻石
    /// </summary>
    public int ZuanShiExp;
    /// <summary>
    /// 升级单个星星赠送的物品
    /// </summary>
    public int GoodsExp;
    public double ZhanLi;

	public WingStarItem()
	{

	}


	/// <summary>
	/// ID is read from the "Star" attribute, and this is the key WingStarVO.dict uses.
	/// </summary>
	public override void  CopyFrom(  XElement xml )
	{
        xml.ParseInt("Star", ref ID);
        xml.ParseInt("MinAttackV", ref  MinAttackV);
        xml.ParseInt("MaxAttackV", ref MaxAttackV);
        xml.ParseInt("MinMAttackV", ref MinMAttackV);
        xml.ParseInt("MaxMAttackV", ref MaxMAttackV);
        xml.ParseInt("MinDefenseV", ref MinDefenseV);
        xml.ParseInt("MaxDefenseV", ref MaxDefenseV);
        xml.ParseInt("MinMDefenseV", ref MinMDefenseV);
        xml.ParseInt("MaxMDefenseV", ref MaxMDefenseV);
        xml.ParseInt("MinDAttackV", ref MinDAttackV);
        xml.ParseInt("MaxDAttackV", ref MaxDAttackV);
        xml.ParseInt("MaxLifeV", ref MaxLifeV);
        xml.ParseInt("HitV", ref HitV);
        xml.ParseInt("Dodge", ref Dodge);
        xml.ParseInt("StarExp", ref StarExp);
        xml.ParseInt("NeedZuanShi", ref NeedZuanShi);
        xml.ParseInt("ZuanShiExp", ref ZuanShiExp);
        xml.ParseInt("NeedJinBi", ref NeedJinBi);
        xml.ParseInt("GoodsExp", ref GoodsExp);
        xml.ParseStr("NeedGoods", ref NeedGoods);
        xml.ParseDouble("ZhanLi", ref ZhanLi);


	}
}

/// <summary>
/// One wing upgrade row keyed by its "Level" attribute.
/// </summary>
public class WingUpVO : TableVO
{
    /// <summary>
    /// Starts at 1 and only grows: each CopyFrom raises it to the largest Level seen so far.
    /// Nothing here ever lowers or resets it.
    /// </summary>
    public static int MaxRank = 1;
    public int LuckyOne;
    public int LuckyTwo;
    public float LuckyTwoRate;
    public string NeedGoods;
    public int NeedZuanShi;
    public int NeedJinBi;

    public string Crits;//成功几率1,成功几率2,成功几率3,成功几率4,成功几率5...

    public WingUpVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        // The level becomes the row ID, and the MaxRank check at the end compares against it.
        xml.ParseInt("Level", ref ID);
        xml.ParseInt("LuckyOne", ref LuckyOne);
        xml.ParseInt("LuckyTwo", ref LuckyTwo);
        xml.ParseFloat("LuckyTwoRate", ref LuckyTwoRate);
        xml.ParseStr("NeedGoods", ref NeedGoods);
        xml.ParseInt("NeedZuanShi", ref NeedZuanShi);
        xml.ParseInt("NeedJinBi", ref NeedJinBi);
        xml.ParseStr("Crits", ref Crits);

        if (ID > MaxRank)
        {
            MaxRank = ID;
        }
    }


    /// <summary>
    /// Scans every row linearly for a matching ID. On no match it returns a freshly constructed
    /// WingUpVO rather than null, so callers get default field values instead of a null check.
    /// </summary>
    public static WingUpVO GetData(int Id)
    {
        WingUpVO cell = new WingUpVO();
        var data = ConfigVO<WingUpVO >.Instance.GetData();
        foreach ( var item  in data)
        {
            if (Id == item.Value.ID)
            {
                cell = item.Value;
                break;
            }
        }

        return cell;
    }
}

/// <summary>
/// Base wing stats for one wing ID. It reads attributes through XmlManager helpers rather than the
/// Parse extensions the other rows use.
/// </summary>
public class WingVO : TableVO
{

    public string Name;
    public int intBasMinAttackV;
    public int intBasMaxAttackV;
    public int intBasMinMAttackV;
    public int intBasMaxMAttackV;
    public int intBasMinDefenseV;
    public int intBasMaxDefenseV;
    public int intBasMinMDefenseV;
    public int intBasMaxMDefenseV;
    public int intBasMinDAttackV;
    public int intBasMaxDAttackV;
    public int GLGoods;
    public int intBasHitV;
    public int intBasDodge;
    public int intBasMaxLifeV;
    public double intBasSubAttackInjurePercent;
    public double intBasAddAttackInjurePercent;
    public double ZhanLi;

	public WingVO()
	{

    }

    public override void CopyFrom(XElement xml)
    {
		xml.ParseInt("ID", ref ID);
        xml.ParseInt("GLGoods", ref GLGoods);
        Name = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeStr(xml, "Name");
        intBasMinAttackV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MinAttackV");
        intBasMaxAttackV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MaxAttackV");
        intBasMinMAttackV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MinMAttackV");
        intBasMaxMAttackV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MaxMAttackV");
        intBasMinDefenseV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MinDefenseV");
        intBasMaxDefenseV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MaxDefenseV");
        intBasMinMDefenseV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MinMDefenseV");
        intBasMaxMDefenseV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MaxMDefenseV");
        intBasMinDAttackV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MinDAttackV");
        intBasMaxDAttackV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MaxDAttackV");
        intBasHitV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "HitV");
        intBasDodge = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "Dodge");
        intBasMaxLifeV = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "MaxLifeV");
        intBasSubAttackInjurePercent = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeDouble(xml, "SubAttackInjurePercent");
        intBasAddAttackInjurePercent = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeDouble(xml, "AddAttackInjurePercent");
        ZhanLi = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeDouble(xml, "ZhanLi");
    }
    /// <summary>
    /// Each occupation has its own table instance: occup 3 reads "wing_3".
    /// </summary>
    public static ConfigVO<WingVO> GetWing(int occup)
    { return ConfigVO<WingVO>.GetInstance("wing_" + occup); }
}

/// <summary>
/// A flower-gift message row, matched by goods ID and quantity rather than by its own ID.
/// </summary>
public class XianHuaGiftVO : TableVO
{
    public int GoodsID;
    public string Name;
    public int Quantity;
    public string GiverWord;
    public string ReceiveWord;
    public string ReceivePersonalBarrage;
    public string WorldBarrage;
    public string ReceivePersonalMagics;
    public string WorldMagics;
    public float Broadcast;
    public string Word;

	public XianHuaGiftVO()
	{
		
	}

	public override void CopyFrom(XElement xml)
	{
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Goods", ref GoodsID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("Quantity", ref Quantity);
        xml.ParseStr("GiverWord", ref GiverWord);
        xml.ParseStr("ReceiveWord", ref ReceiveWord);
        xml.ParseStr("ReceivePersonalBarrage", ref ReceivePersonalBarrage);
        xml.ParseStr("WorldBarrage", ref WorldBarrage);
        xml.ParseStr("ReceivePersonalMagics", ref ReceivePersonalMagics);
        xml.ParseStr("WorldMagics",ref WorldMagics);
        xml.ParseFloat("Broadcast", ref Broadcast);
        xml.ParseStr("Word", ref Word);

        
        
	}

    /// <summary>
    /// True when either the personal or the world magic string is set. Both being null or empty
    /// means no effect.
    /// </summary>
    public bool IsShowUIEffect()
    {
        return !string.IsNullOrEmpty(this.ReceivePersonalMagics) || !string.IsNullOrEmpty(this.WorldMagics);
    }

    /// <summary>
    /// Returns the first row in enumeration order whose GoodsID and Quantity both match, or null if
    /// none does. It reads the field set from the "Goods" attribute.
    /// </summary>
    public static XianHuaGiftVO GetXianHuaData(int xianHuaGoodsId, int quantity)
    {
        var items = ConfigVO<XianHuaGiftVO>.Instance.GetData();
        foreach (var item in items)
        {
            XianHuaGiftVO vo = item.Value;
            if (xianHuaGoodsId == vo.GoodsID && quantity == vo.Quantity)
            {
                return vo;
            }
        }

        return null;
    }

}


/// <summary>
/// Flower item settings. Limit is a comma-separated list of occupation IDs that may use the item.
/// </summary>
public class XianHuaVO : TableVO
{
    public string Name;
    public int Goods;
    public string Limit;
    public int Charm;
    public int ZuanShiSwitch;
    public int ZuanShi;
    public string Stalls;

	public XianHuaVO()
	{
		
	}

	public override void CopyFrom(XElement xml)
	{
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("Goods", ref Goods);
        xml.ParseStr("Limit", ref Limit);
        xml.ParseInt("Charm", ref Charm);
        xml.ParseInt("ZuanShiSwitch", ref ZuanShiSwitch);
        xml.ParseInt("ZuanShi", ref ZuanShi);
        xml.ParseStr("Stalls", ref Stalls);
	}


    /// <summary>
    /// Matches on the Goods field, not on ID. The loop has no break, so when several rows share a
    /// Goods value the last one enumerated wins; it returns null when none match.
    /// </summary>
    public static XianHuaVO GetXianHuaData( int xianHuaId ){
        XianHuaVO vo = null;
        var items = ConfigVO<XianHuaVO>.Instance.GetData();
        foreach (var item in items)
        {
            XianHuaVO xianHuaVo = item.Value;
            if (xianHuaId == xianHuaVo.Goods)
            {
                vo = xianHuaVo;
            }
        }

        return vo;
    }

    /// <summary>
    /// An occupationId of -1 returns every row. Otherwise a row is kept when any comma entry of its
    /// Limit converts to that ID: Limit "0,2" with occupationId 2 is kept. The break stops the same
    /// row being added twice. Limit must be non-null on this path, or Split throws.
    /// </summary>
    public static AldaRix.Common.ListView<XianHuaVO> GetXianHuaListData(int occupationId)
    {
        AldaRix.Common.ListView<XianHuaVO> list = new AldaRix.Common.ListView<XianHuaVO>();
        var items = ConfigVO<XianHuaVO>.Instance.GetData();
        foreach (var item in items)
        {
            if (occupationId != -1)
            {
                string[] occ = item.Value.Limit.Split(',');
                foreach (var tmp in occ)
                {
                    if (AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(tmp) == occupationId)
                    {
                        list.Add(item.Value);
                        break;
                    }

                }
            }
            else
            {
                list.Add(item.Value);
            }
        }

        return list;
    }

}

/// <summary>
/// Recharge reward row. Its ID and other shared fields come from base.CopyFrom, not from an
/// attribute read here.
/// </summary>
public class XinChunChongZhiVO : TableVO
{
    public int MinZuanShi;
    public string Goods;//500钻石1159#5|1167#1|1168#3

    public XinChunChongZhiVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Goods", ref Goods);
        xml.ParseInt("MinZuanShi", ref MinZuanShi);
    }
}

/// <summary>
/// Login reward row keyed by day number.
/// </summary>
public class XinChunDengLuVO : TableVO
{
    public int Day;
    public string Goods;
    public List<GoodsData> goodsList;

    public XinChunDengLuVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("Day", ref Day);
        // ID is set to Day, so table lookups by ID are lookups by day.
        this.ID = Day;
        xml.ParseStr("Goods", ref Goods);

        // goodsList stays null when Goods is empty, so readers must check it.
        if (!string.IsNullOrEmpty(Goods))
        {
            goodsList = GoodsManager.GetDummyGoodsDataList(Goods);
        }
    }
}

public class XinChunXFGiftVO : TableVO
{
    public int MinZuanShi;
    public string Goods;//10：奖励道具ID，1：每种数量/ID1,number1|ID2,number2

    public XinChunXFGiftVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("MinZuanShi", ref MinZuanShi);
        xml.ParseStr("Goods", ref Goods);
    }

    /// <summary>
    /// Parses the Goods string again on every call instead of caching the result.
    /// </summary>
    public AldaRix.Common.DictionaryView<int, GoodsData> GetGiftGoodDataArray()
    {
        return GoodsManager.ParseArray(Goods, false);
    }
}

/// <summary>
/// A daily event row. Lx_shijian is a comma list of IDs into the XinFuKuangHuanGoalVO table.
/// </summary>
public class XinFuKuangHuanVO : TableVO
{
    public int day;
    public string Name;
    public string Describe;
    public string Tp_ID;
    public int TypeGoal;
    public string Lx_shijian;

    public XinFuKuangHuanVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("day", ref day);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Describe", ref Describe);
        xml.ParseStr("Tp_ID", ref Tp_ID);
        xml.ParseInt("TypeGoal", ref TypeGoal);
        xml.ParseStr("Lx_shijian", ref Lx_shijian);
    }

    /// <summary>
    /// Exposes the raw enumerator of the shared table so the static search below can walk it.
    /// </summary>
    public static AldaRix.Common.DictionaryView<int, XinFuKuangHuanVO>.Enumerator GetEnumerator()
    {
        var items = ConfigVO<XinFuKuangHuanVO>.Instance.GetData();
        return items.GetEnumerator();
    }

    //	返回当前的ID
    public static int GetIDbyItemID(int itemID)
    {
        // Returns the ID of the first row whose Lx_shijian lists itemID. int.TryParse sets temp to
        // 0 on failure, so bad entries fail the > 0 test and are skipped. Example: "3,x,7" with
        // itemID 7 yields 3, then 0 (skipped), then 7, which matches. With no match anywhere the
        // result is -1.
        AldaRix.Common.DictionaryView<int, XinFuKuangHuanVO>.Enumerator iter = GetEnumerator();
        while (iter.MoveNext())
        {
            // Lx_shijian must be non-null on every row, or Split throws before the search
            // finishes.
            string[] nStr = iter.Current.Value.Lx_shijian.Split(',');
            for (int i = 0; i < nStr.Length; i++)
            {
                int temp = -1;//甄别参数列表并得到参数key
                int.TryParse(nStr[i], out temp);
                if (temp > 0)
                {
                    if (temp == itemID)
                    {
                        return iter.Current.Value.ID;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// 获取目标对象
    /// </summary>
    /// <returns></returns>	
    public List<XinFuKuangHuanGoalVO> GetGoalVO()
    {
        // Keeps the order of Lx_shijian and drops entries that fail to parse, are not positive, or
        // have no goal row. An empty list therefore means no usable goal IDs.
        List<XinFuKuangHuanGoalVO> list = new List<XinFuKuangHuanGoalVO>();
        string[] nStr = this.Lx_shijian.Split(',');
        for (int i = 0; i < nStr.Length; i++)
        {
            int temp = -1;//甄别参数列表并得到参数key
            int.TryParse(nStr[i], out temp);
            if (temp > 0)
            {
                XinFuKuangHuanGoalVO vo = ConfigVO<XinFuKuangHuanGoalVO>.Instance.GetData(temp);
                if (vo != null)
                {
                    list.Add(vo);
                }
            }
        }

        return list;

    }
}

/// <summary>
/// One goal of the event, looked up by the IDs in XinFuKuangHuanVO.Lx_shijian.
/// </summary>
public class XinFuKuangHuanGoalVO : TableVO
{
    public string Describe1;
    public string Describe2;
    public string Tp_ID;
    public int Uilink;
    public int Mb_leibie;
    public int TypeGoal;
    public int Lx_mubiao1;
    public int Lx_mubiao2;
    public int MoneyType;
    public string GoodsOne;
    public string GoodsTwo;

    public XinFuKuangHuanGoalVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Describe1", ref Describe1);
        xml.ParseStr("Describe2", ref Describe2);
        xml.ParseStr("Tp_ID", ref Tp_ID);
        xml.ParseInt("Uilink", ref Uilink);
        xml.ParseInt("Mb_leibie", ref Mb_leibie);
        xml.ParseInt("TypeGoal", ref TypeGoal);
        xml.ParseInt("Lx_mubiao1", ref Lx_mubiao1);
        xml.ParseInt("Lx_mubiao2", ref Lx_mubiao2);
        xml.ParseInt("MoneyType", ref this.MoneyType); 
      xml.ParseStr("GoodsOne", ref GoodsOne);
      xml.ParseStr("GoodsTwo", ref GoodsTwo);
    }
}

public class XinFuKuangHuanAwardVO : TableVO
{
    public int NeedhuoYue;//	领取该ID宝箱所需要活跃度
    public int GoodsXianShiID;//可领取的宝箱获得的道具ID
    public string GoodsID;//	可领取的宝箱获得的道具ID
    public int GiftsOpened;

    public XinFuKuangHuanAwardVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("NeedhuoYue", ref NeedhuoYue);
        xml.ParseInt("GoodsXianShiID", ref GoodsXianShiID);
        xml.ParseStr("GoodsID", ref GoodsID);
        xml.ParseInt("GiftsOpened", ref GiftsOpened);
    }
}

/// <summary>
/// Base data for one XingHen item, keyed by its goods ID.
/// </summary>
public class XingHenJiChuVO : TableVO
{
    public int GoodsID;      //物品ID
    public string Name;      //名称
    public int CaoWei;      //星座
    public int YuanSu;      //元素
    public string RandomGongFang;//随机攻防

    public int QualityRecovery;  //品质回收

    public int TunShiExp;       //吞噬经验
    public int XingChenShaCost;  //消耗星辰砂量
    public int MoneyCost;        //消耗银币

    public XingHenJiChuVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("GoodsID", ref GoodsID);
        // Copies GoodsID into ID, so GetXingHenJiChuVOById(goodId) below finds the row by goods
        // ID.
        this.ID = this.GoodsID;

        xml.ParseStr("Name", ref Name);
        xml.ParseInt("CaoWei", ref CaoWei);
        xml.ParseInt("YuanSu", ref YuanSu);
        xml.ParseStr("RandomGongFang", ref RandomGongFang);
        xml.ParseInt("QualityRecovery", ref QualityRecovery);
        xml.ParseInt("TunShiExp", ref TunShiExp);
        xml.ParseInt("XingChenShaCost", ref XingChenShaCost);
        xml.ParseInt("MoneyCost", ref MoneyCost);
    }

    /// <summary>
    /// Resolves CaoWei through the type-1 name map of XingHenTabVO. It returns null when the map
    /// has no entry.
    /// </summary>
    public string GetXingZuoName()
    {
        return XingHenTabVO.GetXingZuoName(this.CaoWei);
    }

    public string GetElementName()
    {
        return XingHenTabVO.GetElementName(this.YuanSu);
    }

    public static XingHenJiChuVO GetXingHenJiChuVOById(int goodId)
    {
        return ConfigVO<XingHenJiChuVO>.Instance.GetData(goodId);
    }

    /// <summary>
    /// An item counts as an exp item when its row exists and CaoWei is 0. Unknown goods IDs give
    /// false.
    /// </summary>
    public static bool IsExpGood(int goodId)
    {
        var vo = GetXingHenJiChuVOById(goodId);
        return null != vo && vo.CaoWei == 0;
    }
}


/// <summary>
/// One enhancement level row. Each array is indexed by item quality, so Exp[q] is the exp needed to
/// leave this level at quality q.
/// </summary>
public class XingHenQHLevelUpVO : TableVO
{
    public int[] Exp;//需要的经验
    public int[] LevelRecovery;//升级经验回收

    public int JiHuo;
    /// <summary>
    /// Maps a JiHuo value to the ID of the first row loaded with it. The ContainsKey guard keeps
    /// that first ID when later rows repeat the value.
    /// </summary>
    private static Dictionary<int, int> dictActivePropertyNum = new Dictionary<int, int>();

    /// <summary>
    /// Highest level ID seen by CopyFrom. It stays 0 until the rows load, and ClearData resets it.
    /// </summary>
    private static int maxLevel = 0;
    public XingHenQHLevelUpVO()
    {

    }

    public override void CopyFrom(XElement xml){
        xml.ParseInt("ID", ref ID);

        string levelStr = string.Empty;
        xml.ParseStr("Exp", ref levelStr);
        if (!string.IsNullOrEmpty(levelStr))
        {
            // Exp and LevelRecovery stay null when their attribute is empty. Every static lookup
            // below checks for null before indexing.
            Exp = AldaRix.GameEngine.Common.ConvertExt.String2IntArray(levelStr, ',');
        }

        string levelRecoveryStr = string.Empty;
        xml.ParseStr("LevelRecovery", ref levelRecoveryStr);
        if (!string.IsNullOrEmpty(levelRecoveryStr))
        {
            this.LevelRecovery = AldaRix.GameEngine.Common.ConvertExt.String2IntArray(levelRecoveryStr, ',');
        }


		xml.ParseInt("JiHuo",ref JiHuo );
        if (!dictActivePropertyNum.ContainsKey(JiHuo))
        {
            dictActivePropertyNum.Add(JiHuo, ID);
        }

        if (ID > maxLevel) {
            maxLevel = ID;
        }
	}
	
	/// <summary>
	/// Only checks the JiHuo map. An empty map triggers a GetData call whose result is unused, so
	/// the map fills only if that call runs CopyFrom.
	/// </summary>
	private static void SelectLoadVO()
	{
		if(dictActivePropertyNum.Count <= 0)
		{
			var items = ConfigVO<XingHenQHLevelUpVO>.Instance.GetData();
		}
	}
	
    /// <summary>
    /// TryGetValue writes 0 on a miss, so 0 means no row activates this property index.
    /// </summary>
    public static int GetActiveLevel(int propertyIndex)
    {
        SelectLoadVO();
        int level = 0;
        dictActivePropertyNum.TryGetValue(propertyIndex, out level);
        return level;
    }

    /// <summary>
    /// Adds addExp to currentLevelExp and levels up while the total reaches the current threshold,
    /// carrying the remainder forward. Example: level 5 with Exp[1]=200 at quality 1, current 150
    /// and add 300: the total is 450, level 6 leaves 250, and if level 6 has Exp[1]=300 the loop
    /// stops. The result is 6, with outputs 250 and 300.
    /// </summary>
    public static int GetNewLevelInfo(int level, int GoodsQuality, long currentLevelExp, long addExp, out long currentNewExp, out long currentNewMaxExp)
    {
        int orginLevel = level;

        currentNewExp = 0;
        currentNewMaxExp = 0;

        int newLevel = orginLevel;

        XingHenQHLevelUpVO vo = GetXingHenJiChuVOById(orginLevel);

      
        // With no row or no Exp array the level comes back unchanged, and both outputs stay 0.
        if (null == vo || vo.Exp == null)
        {
            return newLevel;
        }

        //品质不对
        if (GoodsQuality >= vo.Exp.Length)
        {
            // A quality index past the array's end also leaves the level unchanged and the outputs
            // at 0.
            return newLevel;
        }



        //获取最高等级
        int maxLevel = GetMaxLevel();

        int maxLevelExp = vo.Exp[GoodsQuality];
        currentNewExp = currentLevelExp + addExp;

        currentNewMaxExp = maxLevelExp;



        // The threshold to leave a level comes from that level's own row.
        while (currentNewExp >= currentNewMaxExp)
        {
            int nextLevel = newLevel + 1;

            XingHenQHLevelUpVO vo1 = GetXingHenJiChuVOById(nextLevel);

            // A missing next row stops here without subtracting, so currentNewExp still holds the
            // full unspent exp.
            if (null == vo1)
            {
                return newLevel;
            }


            currentNewExp = currentNewExp - currentNewMaxExp;

            newLevel = nextLevel;

            // At the cap the loop breaks with the leftover exp kept and currentNewMaxExp left at
            // the previous level's threshold.
            if (newLevel >= maxLevel)
            {
                newLevel = maxLevel;
                break;
            }

            // Below the cap the next threshold is read from the new level's row, which must carry
            // an Exp entry for this quality; the cap row itself may have none.
            if (vo1.Exp == null || GoodsQuality >= vo1.Exp.Length)
            {
                return newLevel;
            }

            currentNewMaxExp = vo1.Exp[GoodsQuality];

        }


        return newLevel;
    }

    /// <summary>
    /// Same calculation as GetNewLevelInfo, with the leftover and threshold outputs discarded.
    /// </summary>
    public static int GetNewLevel(int level, int GoodsQuality, long currentLevelExp, long addExp)
    {
        long currentNewExp = 0;
        long currentNewMaxExp = 0;

        return GetNewLevelInfo(level, GoodsQuality, currentLevelExp, addExp, out currentNewExp, out currentNewMaxExp);
    }


    /// <summary>
    /// Exp returned for the given level and quality. Any missing row, array or quality index gives
    /// 0.
    /// </summary>
    public static int GetRecoverySize(int level, int GoodsQuality)
    {
        XingHenQHLevelUpVO vo = GetXingHenJiChuVOById(level);

        if (null == vo || vo.LevelRecovery == null)
        {
            return 0;
        }

        //品质不对
        if (GoodsQuality >= vo.LevelRecovery.Length)
        {
            return 0;
        }

        int retExp = vo.LevelRecovery[GoodsQuality];



        return retExp;
    }

    /// <summary>
    /// Threshold to leave the level at this quality, or 0 when the row, array or index is missing.
    /// </summary>
    public static int GetMaxExpByLevel(int level, int GoodsQuality)
    {
        XingHenQHLevelUpVO vo = GetXingHenJiChuVOById(level);

        if (null == vo || vo.Exp == null)
        {
            return 0;
        }

        //品质不对
        if (GoodsQuality >= vo.Exp.Length)
        {
            return 0;
        }

        int retExp = vo.Exp[GoodsQuality];

        return retExp;
    }

    /// <summary>
    /// Resets only the two static caches. The next GetActiveLevel or GetMaxLevel call goes back
    /// through SelectLoadVO.
    /// </summary>
    public static void ClearData()
    { 
        dictActivePropertyNum.Clear();
        maxLevel = 0;
    }

    public static int GetMaxLevel()
    {
        SelectLoadVO();
        return maxLevel;
    }

    /// <summary>
    /// Despite the name, this returns the XingHenQHLevelUpVO row whose key is the level.
    /// </summary>
    public static XingHenQHLevelUpVO GetXingHenJiChuVOById(int level)
    {
        return ConfigVO<XingHenQHLevelUpVO>.Instance.GetData(level);
    }
}

/// <summary>
/// Random-point row. Its ID and shared fields come from base.CopyFrom.
/// </summary>
public class XingHenSuiJiDianVO : TableVO
{
    public int Type;      //类型
    public string Points;      //三个点  1,2,3,4,5|1,2,3|1,2,3|1,2,3|1,2,3

    public XingHenSuiJiDianVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Type", ref Type);
        xml.ParseStr("Points", ref Points);
    }

    public static XingHenSuiJiDianVO GetDataByID(int id)
    {
        return ConfigVO<XingHenSuiJiDianVO>.Instance.GetData(id);
    }

    public static AldaRix.Common.DictionaryView<int, XingHenSuiJiDianVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<XingHenSuiJiDianVO>.Instance.GetData().GetEnumerator();
    }
}


/// <summary>
/// Name and value lookup rows grouped by type. Type 1 rows feed the XingZuo name map, type 2 rows
/// feed the YuanSu map, and type 3 rows are returned by GetAllPinZhiVo.
/// </summary>
public class XingHenTabVO : TableVO
{


    public int type;
    public string Name;
    public int value;


    public XingHenTabVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Type", ref type);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("Value", ref value);


        // The indexer overwrites, so a later row with the same type and value replaces the earlier
        // name.
        if (this.type == 1) {
            dictXingZuoName[value] = Name;
        } else if (this.type == 2)
        {
            dictYuanSuName[value] = Name;
        }


    }

    private static Dictionary<int, string> dictXingZuoName = new Dictionary<int, string>();
    private static Dictionary<int, string> dictYuanSuName = new Dictionary<int, string>();

    private static void SelectLoadVO()
    {
        // Only the XingZuo map is checked. If no type-1 rows exist, every call repeats the GetData
        // step.
        if (dictXingZuoName.Count <= 0)
        {
            var items = ConfigVO<XingHenTabVO>.Instance.GetData();
        }
    }



    public static string GetXingZuoName(int xingZuoId) {
        SelectLoadVO();
        string retName = string.Empty;
        // TryGetValue writes null on a miss, so an unknown ID returns null, not the initial empty
        // string.
        dictXingZuoName.TryGetValue(xingZuoId, out retName);
        return retName;
    }

    public static string GetElementName(int elementId) {
        SelectLoadVO();
        string retName = string.Empty;
        // As with XingZuo names, a miss returns null.
        dictYuanSuName.TryGetValue(elementId, out retName);
        return retName;
    }


    /// <summary>
    /// 清除配置表数据
    /// </summary>
    public static void ClearData()
    {
        // Clears only the name maps. The next name lookup goes through SelectLoadVO again.
        dictXingZuoName.Clear();
        dictYuanSuName.Clear();
    }


    /// <summary>
    /// 获取品质配置
    /// </summary>
    /// <returns></returns>
    public static AldaRix.Common.ListView<XingHenTabVO> GetAllPinZhiVo() {
        int type = 3;
        return GetListVoByType(type);
    }

    /// <summary>
    /// 按类型获取配置表列表
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static AldaRix.Common.ListView<XingHenTabVO> GetListVoByType(int type)
    {
        // Returns a new list on each call, in table enumeration order. It may be empty.
        AldaRix.Common.ListView<XingHenTabVO> items = new AldaRix.Common.ListView<XingHenTabVO>();

        var all = ConfigVO<XingHenTabVO>.Instance.GetData();
        foreach (var item in all)
        {
            XingHenTabVO cell = item.Value;
            if (cell.type == type)
            {
                items.Add(cell);
            }
            
        }

        return items;
    }

   /// <summary>
   /// Returns the first row matching both type and value, or null.
   /// </summary>
   public static XingHenTabVO GetListVoByTypeValue(int type, int value)
    {
        var all = ConfigVO<XingHenTabVO>.Instance.GetData();
        foreach (var item in all)
        {
            XingHenTabVO cell = item.Value;
            if (cell.type == type && cell.value == value)
            {
                return cell;
            }

        }

        return null;
    }
}



/// <summary>
/// Row keyed by its "TypeID" attribute. GongFang 0 marks an attack type, and any other value counts
/// as defense.
/// </summary>
public class XingHenTiaoMuVO : TableVO
{

    public int GongFang;      //屬性类型 0:攻击 1:防御

    public XingHenTiaoMuVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("TypeID", ref ID);
        xml.ParseInt("GongFang", ref GongFang);

    }


    /// <summary>
    /// A missing row gives false, so unknown type IDs count as defense.
    /// </summary>
    public static bool IsAttack(int typeID)
    {
        bool isAttack = false;
        XingHenTiaoMuVO vo = ConfigVO<XingHenTiaoMuVO>.Instance.GetData(typeID);

        if (null != vo)
        {
            isAttack = 0 == vo.GongFang ? true : false;
            vo = null;
        }

        return isAttack;
    }

    public static string GetAttackOrDefineName(int typeID)
    {
        bool isAttack = IsAttack(typeID);
        // Unknown type IDs therefore get the defense string.
        return !isAttack ? Localization.Get("STR_FANGYU6171"):Localization.Get("STR_GONGJI2282");
    }

}

/// <summary>
/// Fortune row. AddYuanSu is read from "BuffYuanSu" and RemoveYuanSu from "DeBuffYuanSu".
/// </summary>
public class StarYunShiVO : TableVO
{
    public string Name;
    public int AddYuanSu;
    public int RemoveYuanSu;

    public StarYunShiVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("BuffYuanSu", ref AddYuanSu);
        xml.ParseInt("DeBuffYuanSu", ref RemoveYuanSu);
    }

    /// <summary>
    /// Returns an empty string, not null, when the ID is missing.
    /// </summary>
    public static string GetYunShiName(int id)
    {
        var data = ConfigVO<StarYunShiVO>.Instance.GetData(id);
        if (null != data)
        {
            return data.Name;
        }

        return string.Empty;
    }

    public static StarYunShiVO GetYunShiVO(int id)
    {
        var data = ConfigVO<StarYunShiVO>.Instance.GetData(id);
        return data;
    }
}

public class StarYunShiCostVO : TableVO {

    public int Cost;
    /// <summary>
    /// Largest Cost seen by CopyFrom. It stays 0 until the rows load, and ClearData resets it.
    /// </summary>
    private static int _maxCost = 0;

    public StarYunShiCostVO() {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Cost", ref Cost);
        if (Cost > _maxCost) {
            _maxCost = Cost;
        }
    }

    /// <summary>
    /// Rows are keyed by play count, and counts past the table fall back to the highest cost.
    /// Example: rows for 1 to 5 with playCount 9 return MaxCost.
    /// </summary>
    public static int GetYunShiCostValue(int playCount) {
        StarYunShiCostVO vo = ConfigVO<StarYunShiCostVO>.Instance.GetData(playCount);
        if (null != vo) {
            return vo.Cost;
        }
        return MaxCost;
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public static void ClearData()
    {
        _maxCost = 0;
    }

    public static int MaxCost {
        get {
            // A value of 0 or less triggers a GetData call, so the value stays 0 if no row has a
            // positive Cost.
            if (_maxCost <= 0 ) {
                ConfigVO<StarYunShiCostVO>.Instance.GetData();
            }
            return _maxCost;
        }
    }
}


/// <summary>
/// XingHen property row. ZhanLiFactor holds the add factor first and the remove factor second.
/// </summary>
public class XingHenPropertyVO : TableVO
{

    public int TypeID;
    public int PropID;
    public double[] ZhanLiFactor;

    public XingHenPropertyVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TypeID", ref TypeID);//类型ID
        xml.ParseInt("ErJiShuXing", ref PropID);//属性
        string str = string.Empty;
        xml.ParseStr("ZhanLiFactor", ref str);//战力系数
        // "1.2,0.8" gives factors 1.2 and 0.8.
        ZhanLiFactor = AldaRix.GameEngine.Common.ConvertExt.String2DoubleArray(str, ',');
    }

    /// <summary>
    /// Type 4 is the only type that gets the ZhuanHuan display style.
    /// </summary>
    public bool IsShowZhuanHuanStyle()
    {
        return this.TypeID == 4;
    }

    /// <summary>
    /// Uses the first factor, or 1 when the array is empty. "1.5" gives 1.5 here.
    /// </summary>
    public float GetAddZhanLiFactor()
    {
        float factor = 1f;
        if (ZhanLiFactor.Length >= 1)
        {
            factor = (float)ZhanLiFactor[0];
        }
        return factor;
    }

    /// <summary>
    /// Uses the second factor, or 1 when fewer than two are given. "1.5" gives 1 here.
    /// </summary>
    public float GetRemoveZhanLiFactor()
    {
        float factor = 1f;
        if (ZhanLiFactor.Length >= 2)
        {
            factor = (float)ZhanLiFactor[1];
        }
        return factor; 
    }

    /// <summary>
    /// Logs an error when the ID is missing but still returns null, so callers must check for it.
    /// </summary>
    public static XingHenPropertyVO GetXingHenPropertyVO(int serverId)
    {
        var result = ConfigVO<XingHenPropertyVO>.Instance.GetData(serverId);
        if (null == result)
        {
            UnityEngine.Debug.LogError("策划同学检查配置XingHenProperty.xml  没有找到配置ID:"+serverId);
        }

        return result;
    }

}
