 /*
  * Table row classes that read XML configuration elements into public fields, one class per table,
  * each deriving from TableVO and filling itself in an overridden CopyFrom. Most overrides call
  * base.CopyFrom first and then read named attributes with ParseStr or ParseInt. A few skip the
  * base and take ID from a differently named attribute such as Level, MonsterID or Day. The static
  * GetDataByID and GetEnumrator helpers only forward to the shared ConfigVO<T>.Instance table for
  * their own type, so what they return depends on what that table holds. MagicVO and MoHunVO do
  * more: the first collects child records by level, and the second unpacks a packed attribute
  * string into id-to-value maps that GetMinAttarById later scans across all loaded rows.
  */
 using System;
 using System.Collections.Generic;
 using Mellalia.Xml;
 using Server.Data;
 using Server.Tools;
 using UnityEngine;
 using AldaRix.GameEngine.Data;
 using AldaRix.Common;


/// <summary>
/// Holds the entries for one ID, read from the element's JiNeng children and stored by each entry's
/// Level.
/// </summary>
public class MagicVO : TableVO
{

/// <summary>
/// Filled by CopyFrom through the indexer, keyed by MagicItemVO.Level; nothing clears it, so
/// entries from an earlier CopyFrom on the same instance stay unless a later child has the same
/// level.
/// </summary>
public AldaRix.Common.DictionaryView<int, MagicItemVO> dict = new AldaRix.Common.DictionaryView<int, MagicItemVO>();
	public MagicVO()
	{
		
	}
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		// ID is read through XmlManager instead of base.CopyFrom, and no other attribute of the
		// element itself is read.
		ID = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeInt(xml, "ID");
		
		List<XElement> xmlItems = xml.ElementsList("JiNeng");
		foreach (var xmlItem in xmlItems)
		{
			// Each child gets its own MagicItemVO, which parses itself first so that its Level is
			// set before being used as the key.
			MagicItemVO magicItemVO = new MagicItemVO();
			magicItemVO.CopyFrom(xmlItem);
			dict[magicItemVO.Level] = magicItemVO;
        }
	}
}


/// <summary>
/// Voting and entry settings: level thresholds and the vote count are ints, while reward and tip
/// texts stay as raw strings.
/// </summary>
public class MaiWangVO : TableVO
{

    //产出品id
    public String GoodsId;
    
    //媒婆提取结果的提示语
    public string MaiWangJieGuoTips;
    
    //媒婆报名的提示语
    public string MaiWangBaoMingTips;
    
    //卖网评选搜索的提示语
    public string MaiWangPingXuanTips;
    
    //媒婆处理的立牌提示语
    public string LaPiaoTips;
    
    //提示语
    public string TiShi;
    
    //宣传语
    public string XuanChuanYu;
    
    //投票门槛 （等级）
    public int TouPiaoLv;
    
    //投票数量
    public int TouPiaoNum;
    
    //投票奖励
    public string TouPiaoAward;
    
    //中奖奖励
    public string ZhongjiangAward;
    
    //参赛门槛（等级）
    public int CanSaiLv;
    
	public MaiWangVO()
	{}

    public override void CopyFrom(XElement xml)
    {
        // The base fields are filled before this type's own attributes are read.
        base.CopyFrom(xml);
        xml.ParseStr("GoodsId", ref GoodsId); 
        xml.ParseStr("MaiWangJieGuoTips", ref MaiWangJieGuoTips); 
        xml.ParseStr("MaiWangBaoMingTips", ref MaiWangBaoMingTips); 
        xml.ParseStr("MaiWangPingXuanTips", ref MaiWangPingXuanTips); 
        xml.ParseStr("LaPiaoTips", ref LaPiaoTips); 
        xml.ParseStr("TiShi", ref TiShi); 
        xml.ParseStr("XuanChuanYu", ref XuanChuanYu); 
        xml.ParseInt("TouPiaoLv", ref TouPiaoLv); 
        xml.ParseInt("TouPiaoNum", ref TouPiaoNum); 
        xml.ParseStr("TouPiaoAward", ref TouPiaoAward); 
        xml.ParseStr("ZhongjiangAward", ref ZhongjiangAward); 
        xml.ParseInt("CanSaiLv", ref CanSaiLv); 
    }

	/// <summary>
	/// Looks up one row by ID in the shared ConfigVO table for this type; the other GetDataByID
	/// helpers work the same way.
	/// </summary>
	public static MaiWangVO GetDataByID(int id)
	{
        return ConfigVO<MaiWangVO>.Instance.GetData(id);
    }

}


/// <summary>
/// Cumulative recharge tier for merged servers: a diamond threshold plus a reward goods string.
/// </summary>
public class MergeAccumulatedChargeVO : TableVO
    {
        #region 原字段

        //累计充值钻石数量
        public int MinZuanShi;
        
        //合服累计充值物品
        public string Goods;
        
    public MergeAccumulatedChargeVO()
	{}

        #endregion

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("MinZuanShi", ref MinZuanShi); 
        xml.ParseStr("Goods", ref Goods); 
    }

	public static MergeAccumulatedChargeVO GetDataByID(int id)
	{
        return ConfigVO<MergeAccumulatedChargeVO>.Instance.GetData(id);
    }
    
    /// <summary>
    /// Enumerates every row in this type's shared table, for callers that scan all tiers.
    /// </summary>
    public static DictionaryView<int,MergeAccumulatedChargeVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<MergeAccumulatedChargeVO>.Instance.GetData().GetEnumerator();
    }

	/// <summary>
	/// 获取物品的数据
	/// </summary>
	/// <returns></returns>
	public DictionaryView<int, GoodsData> GetGoodsDynamicDataDic()
	{
		// Parses the Goods string again on each call through GoodsManager.ParseArray; the row
		// caches no parsed result.
		return GoodsManager.ParseArray(Goods, false);
	}

}


/// <summary>
/// Same layout as the recharge tier, but the threshold is cumulative diamonds spent.
/// </summary>
public class MergeAccumulatedExpenditureVO : TableVO
    {
        #region 原字段

        //累计消费钻石数量
        public int MinZuanShi;
        
        //合服累计消费物品
        public string Goods;
        
    public MergeAccumulatedExpenditureVO()
	{}

        #endregion

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("MinZuanShi", ref MinZuanShi); 
        xml.ParseStr("Goods", ref Goods); 
    }

	public static MergeAccumulatedExpenditureVO GetDataByID(int id)
	{
        return ConfigVO<MergeAccumulatedExpenditureVO>.Instance.GetData(id);
    }
    
    public static DictionaryView<int,MergeAccumulatedExpenditureVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<MergeAccumulatedExpenditureVO>.Instance.GetData().GetEnumerator();
    }

	/// <summary>
	/// 获取物品的数据
	/// </summary>
	/// <returns></returns>
	public DictionaryView<int, GoodsData> GetGoodsDynamicDataDic()
	{
		return GoodsManager.ParseArray(Goods, false);
	}

}


/// <summary>
/// Tier keyed on a count of login days, with its reward goods string.
/// </summary>
public class MergeAccumulatedLoginVO : TableVO
    {
        #region 原字段

        //累计登陆天数
        public int Day;
        
        //合服累计登陆物品
        public string Goods;
        
    public MergeAccumulatedLoginVO()
	{}

        #endregion

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("Day", ref Day); 
        xml.ParseStr("Goods", ref Goods); 
    }

	public static MergeAccumulatedLoginVO GetDataByID(int id)
	{
        return ConfigVO<MergeAccumulatedLoginVO>.Instance.GetData(id);
    }
    
    public static DictionaryView<int,MergeAccumulatedLoginVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<MergeAccumulatedLoginVO>.Instance.GetData().GetEnumerator();
    }

	/// <summary>
	/// 获取物品的数据
	/// </summary>
	/// <returns></returns>
	public DictionaryView<int, GoodsData> GetGoodsDynamicDataDic()
	{
		return GoodsManager.ParseArray(Goods, false);
	}

}


/// <summary>
/// Activity tab entry; PeiZhi is kept as unparsed text, and Days is read as an int.
/// </summary>
public class MergeActivityTabVO : TableVO
    {
        #region 原字段

        //活动类型名字
        public string Name;
        
        //活动配置
        public string PeiZhi;
        
        //活动显示天数
        public int Days;
        
    public MergeActivityTabVO()
	{}

        #endregion

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseStr("Name", ref Name); 
        xml.ParseStr("PeiZhi", ref PeiZhi); 
        xml.ParseInt("Days", ref Days); 
    }

	public static MergeActivityTabVO GetDataByID(int id)
	{
        return ConfigVO<MergeActivityTabVO>.Instance.GetData(id);
    }
    
    public static DictionaryView<int,MergeActivityTabVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<MergeActivityTabVO>.Instance.GetData().GetEnumerator();
    }
}


/// <summary>
/// Boss row in which every field, including the model position, scale and rotation, stays an
/// unparsed string for callers to split.
/// </summary>
public class MergeBossVO : TableVO
    {
        #region 原字段

        //地图ID
        public string dituID;
        
        //掉落ID
        public string diaoluo;
        
        //模型ID
        public string moxing;
        
        //模型坐标
        public string modalpos;
        
        //模型缩放
        public string modalscal;
        
        //模型旋转
        public string modalRotation;
        
        //必须刷新的副本
        public string fuhuo;
        
    public MergeBossVO()
	{}

        #endregion

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseStr("dituID", ref dituID); 
        xml.ParseStr("diaoluo", ref diaoluo); 
        xml.ParseStr("moxing", ref moxing); 
        xml.ParseStr("modalpos", ref modalpos); 
        xml.ParseStr("modalscal", ref modalscal); 
        xml.ParseStr("modalRotation", ref modalRotation); 
        xml.ParseStr("fuhuo", ref fuhuo); 
    }

	public static MergeBossVO GetDataByID(int id)
	{
        return ConfigVO<MergeBossVO>.Instance.GetData(id);
    }
    
    public static DictionaryView<int,MergeBossVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<MergeBossVO>.Instance.GetData().GetEnumerator();
    }

}


/// <summary>
///合服登录
/// </summary>
public class MergeLoginVO : TableVO
{
    /// <summary>
    /// VIP
    /// </summary>
    public int VIP;
    /// <summary>
    /// 物品字符串
    /// </summary>
    public string Goods;

    /// <summary>
    /// Goods split on '|', one element per goods entry, each of which can be passed to
    /// GetGoodsData.
    /// </summary>
    public string[] goodsStrArr;

    public MergeLoginVO()
    {
    }

    /// <summary>
    /// 复制xml
    /// </summary>
    /// <param name="xml"></param>
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        // ID is read again directly after base.CopyFrom.
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("VIP", ref VIP);
        xml.ParseStr("Goods", ref Goods);
        // Goods must be non-null at this point. For example, "a|b" gives two elements, while an
        // empty Goods gives one element holding an empty string.
        goodsStrArr = Goods.Split('|');
    }

    /// <summary>
    /// 依据ID获得一条数据VO
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static MergeLoginVO GetDataByID(int id)
    {
        return ConfigVO<MergeLoginVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 获取enumrator
    /// </summary>
    /// <returns></returns>
    public static AldaRix.Common.DictionaryView<int, MergeLoginVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<MergeLoginVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// 转成物品
    /// </summary>
    /// <param name="goodStr"></param>
    /// <returns></returns>
    public GoodsData GetGoodsData(string goodStr)
    {
        // Null or empty input returns null without calling GoodsManager, so an empty element of
        // goodsStrArr yields null.
        GoodsData gd = null;
        if (!string.IsNullOrEmpty(goodStr))
        {
            gd = GoodsManager.Parse(goodStr, false);
        }
        return gd;
    }

}


///<summary>
///ID;登录天数
///Identity;VIP + today
///Goods;物品
///</summary>
public class MergeRolandVO : TableVO
{
    /// <summary>
    /// 身份
    /// </summary>
    public int Identity;
    /// <summary>
    /// 物品字符串
    /// </summary>
    public string Goods;

    /// <summary>
    /// Built the same way as in MergeLoginVO, by splitting Goods on '|'.
    /// </summary>
    public string[] goodsStrArr;

    public MergeRolandVO()
    {
    }

    /// <summary>
    /// 复制xml
    /// </summary>
    /// <param name="xml"></param>
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Identity", ref Identity);
        xml.ParseStr("Goods", ref Goods);
        // As in MergeLoginVO, Goods must be non-null here, and an empty value gives a single empty
        // element.
        goodsStrArr = Goods.Split('|');
    }

    /// <summary>
    /// 依据ID获得一条数据VO
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static MergeRolandVO GetDataByID(int id)
    {
        return ConfigVO<MergeRolandVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 获取enumrator
    /// </summary>
    /// <returns></returns>
    public static AldaRix.Common.DictionaryView<int, MergeRolandVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<MergeRolandVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// 转成物品
    /// </summary>
    /// <param name="goodStr"></param>
    /// <returns></returns>
    public GoodsData GetGoodsData(string goodStr)
    {
        GoodsData gd = null;
        if (!string.IsNullOrEmpty(goodStr))
        {
            gd = GoodsManager.Parse(goodStr, false);
        }
        return gd;
    }

}


/// <summary>
/// Worship reward row: experience, reputation, a cooldown and a multiplier time string kept raw.
/// </summary>
public class MoBaiVO : TableVO
    {
        #region 原字段

        //说明
        public string ShuoMing;
        
        //膜拜给予经验
        public int JingYan;
        
        //膜拜给予声望
        public int ShengWang;
        
        //下次奖励发送冷却时间
        public int FaSongJiangLiCd;
        
        //多倍时间
        public string DuoBeiTime;


        
    public MoBaiVO()
	{}

        #endregion

    /// <summary>
    /// base.CopyFrom is not called, so ID and every other field come only from the attributes
    /// listed here.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("ShuoMing", ref ShuoMing);
        xml.ParseInt("JingYan", ref JingYan);
        xml.ParseInt("ShengWang", ref ShengWang);
        xml.ParseInt("FaSongJiangLiCd", ref FaSongJiangLiCd);
        xml.ParseStr("DuoBeiTime", ref DuoBeiTime);
    }

}


/// <summary>
/// Rank band from MinRank to MaxRank with its coefficients and reputation values; the two bounds
/// are stored as read and not checked against each other.
/// </summary>
public class MoFangJingJiVO : TableVO
    {
        #region 原字段

        //下限名次
        public int MinRank;
        
        //上限名次
        public int MaxRank;
        
        //角色获得经验计算系数
        public int Coefficient;
        
        //膜拜系数1  （被膜拜角色给予用户的经验加成）
        public int ExpCoefficient1;
        
        //膜拜系数1下 的声望
        public int ShengWang1;
        
        //膜拜声望奖励(只有用户榜上有名时，才会获得奖励)
        public int ShengWangAward;
        
        //膜拜系数2 （用户获得经验加成）
        public int ExpCoefficient2;
        
        //膜拜系数2 的声望
        public int ShengWang2;
        
        //物品产出
        public string GoodsID;
        
    public MoFangJingJiVO()
	{}

        #endregion

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("MinRank", ref MinRank); 
        xml.ParseInt("MaxRank", ref MaxRank); 
        xml.ParseInt("Coefficient", ref Coefficient); 
        xml.ParseInt("ExpCoefficient1", ref ExpCoefficient1); 
        xml.ParseInt("ShengWang1", ref ShengWang1); 
        xml.ParseInt("ShengWangAward", ref ShengWangAward); 
        xml.ParseInt("ExpCoefficient2", ref ExpCoefficient2); 
        xml.ParseInt("ShengWang2", ref ShengWang2); 
        xml.ParseStr("GoodsID", ref GoodsID);
    }

	/// <summary>
	/// 依据ID获得一条数据VO
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public static MoFangJingJiVO GetDataByID(int id)
	{
        return ConfigVO<MoFangJingJiVO>.Instance.GetData(id);
    }
    
    /// <summary>
	/// 获取enumrator
	/// </summary>
	/// <returns></returns>
    public static DictionaryView<int,MoFangJingJiVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<MoFangJingJiVO>.Instance.GetData().GetEnumerator();
    }
}


 /// <summary>
 /// Row whose ID is the Level attribute; AddShuXing is unpacked into values keyed by RoleTipVO ids,
 /// with display names kept alongside.
 /// </summary>
 public class MoHunVO : TableVO {
     
         //名称
         public string Name;
         //描述
         public string Mode;
         //概率（万分比）
         public int Odds;
         //消耗气运指数
         public int CostQiFuJiFen;
         //需要激活的觉醒孔数量
         public int JueXingNum;
         //加成属性（非提示数据）
         public string AddShuXing;
         //本属性加成结果值
         public  Dictionary<int,Single> shuXingDir = new Dictionary<int, Single>();
         //本属性显示名称
         public Dictionary<int,string> showShuXing = new Dictionary<int, string>();
    public MoHunVO()
	{
        
	}
    public override void CopyFrom(XElement xml)
    {
        // ID takes the Level attribute, and base.CopyFrom is not called.
        xml.ParseInt("Level", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Mode", ref Mode);
        xml.ParseInt("Odds", ref Odds);
        xml.ParseInt("CostQiFuJiFen", ref CostQiFuJiFen);
        xml.ParseInt("JueXingNum", ref JueXingNum);
        xml.ParseStr("AddShuXing", ref AddShuXing);
        // AddShuXing must be non-null here; it splits into '|'-separated entries of the form
        // key,value, e.g. "K,5-3" gives key "K" and value text "5-3".
        string[] adds = AddShuXing.Split('|');
        if (adds != null && adds.Length > 0)
        {
          for (int i = 0; i < adds.Length; i++)
          {
              string[] ztos = adds[i].Split(',');
              // Entries with fewer than two comma-separated parts are skipped, and any parts after
              // the second are ignored.
              if(ztos != null && ztos.Length > 1)
              {
                  string ziduan = ztos[0];
                  string shuzhi = ztos[1];
                  // The key text is mapped to a RoleTipVO; an unknown key logs an error and skips
                  // only that entry, and the loop goes on.
                  RoleTipVO m_roleTipVo = RoleTipVO.GetVoByZiDuan(ziduan);
                  if (m_roleTipVo == null)
                  {
                      Debug.LogError("请策划确认roleTips.xml中的ziDuan与MoHun.xml中是否一致");
                      continue;
                  }
                  int xuHao = m_roleTipVo.ID;
                  // A display name is added once per RoleTipVO id, so a repeated key keeps the
                  // first name.
                  if (showShuXing == null) showShuXing = new Dictionary<int, string>();
                  if (!showShuXing.ContainsKey(xuHao))
                  {
                      showShuXing.Add(xuHao,m_roleTipVo.Name);
                  }
                  if (shuzhi != null)
                  {
                      // Value text is split on '-': two parts address a pair of child attributes,
                      // one part addresses the attribute itself, and three or more parts store
                      // nothing.
                      string[] zhengFans = shuzhi.Split('-');
                      if (zhengFans.Length == 2) //有父子的修正属性值
                      {
                          // Child ids come from GetChildIdByParent, called with true for the first
                          // number and false for the second; e.g. "5-3" stores 5 under the first
                          // child id and 3 under the second.
                          int zhengxingid = RoleTipVO.GetChildIdByParent(xuHao, true);
                          int fuxingid = RoleTipVO.GetChildIdByParent(xuHao, false);
                          // Keys already present keep their first value, so duplicate entries do
                          // not make Dictionary.Add throw.
                          if (!shuXingDir.ContainsKey(zhengxingid))
                          {
                              shuXingDir.Add(zhengxingid, int.Parse(zhengFans[0])); //转成整型时，有可能程序会OVERFLOW
                          }
                          if (!shuXingDir.ContainsKey(fuxingid))
                          {
                              // A non-integer part such as "1.5" makes int.Parse throw, which ends
                              // CopyFrom for this row.
                              shuXingDir.Add(fuxingid, int.Parse(zhengFans[1]));
                          }
                      }else if (zhengFans.Length == 1)
                      {
                          // 单个属性修正属性值
                          if (!shuXingDir.ContainsKey(xuHao))
                          {
                              // RoleTipVO.IsInt picks the parser: int.Parse for integer ids and
                              // float.Parse for the rest, and both are stored as Single; e.g.
                              // "0.5" parses only for a non-integer id.
                              shuXingDir.Add(xuHao, RoleTipVO.IsInt(xuHao) ? int.Parse(zhengFans[0]) : float.Parse(zhengFans[0]));
                          }
                      }
                  }
              }
          }
        }
    }
    /// <summary>
    /// 通过序号获取属性枚举的最小值
    /// </summary>
    /// <returns></returns>
    public static string GetMinAttarById(int id)
    {
        // Both start at their not-found values, so any matching level wins the first comparison.
        string minAttar = string.Empty;
        int minLevel = int.MaxValue;
        // Scans every loaded MoHunVO row; only a strictly lower ID replaces the result, so among
        // equal IDs the first one seen stays.
        foreach (var item in ConfigVO<MoHunVO>.Instance.GetData())
        {
            // Records that lack this attribute id are skipped.
            Single value;
            if (item.Value.shuXingDir.TryGetValue(id, out value) && value > 0 && item.Value.ID < minLevel)
            {
                // The result is the lowest level whose value is above zero, e.g. "3:12.5", and it
                // stays empty when no record is positive.
                minLevel = item.Value.ID;
                minAttar = item.Value.ID + ":" + value;
            }
        }
       
        return minAttar;
    }
 }


public class MonsterElementVO : TableVO
    {
        #region 原字段

        //怪物元素属性
        public string ElementProps;
        
    public MonsterElementVO()
	{}

        #endregion

    /// <summary>
    /// ID comes from the MonsterID attribute without calling the base, and ElementProps is kept as
    /// an unparsed string.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("MonsterID", ref ID);
        xml.ParseStr("ElementProps", ref ElementProps);
    }
}


public class MonsterGoodsListVO : TableVO
    {
        #region 原字段

        //怪物列表最大数量
        public int MaxList;
        
        //物品ID
        public string GoodsID;
        
    public MonsterGoodsListVO()
	{}

        #endregion

    public override void CopyFrom(XElement xml)
    {
        // ID is read directly, since base.CopyFrom is not called.
        xml.ParseInt("ID",ref ID);
        xml.ParseInt("MaxList", ref MaxList);
        xml.ParseStr("GoodsID", ref GoodsID);
    }
}


public class MonthCardVO : TableVO
    {
        #region 原字段

        //绑定钻石奖励
        public int BandZuanShiAward;
        
        //每日赠送物品
        public string GoodsOne;
        
    public MonthCardVO()
	{}

        #endregion

    public override void CopyFrom(XElement xml)
    {
        // The Day attribute fills ID, so each row is identified by its day number rather than by a
        // separate ID attribute.
        xml.ParseInt("Day", ref ID);
        xml.ParseInt("BandZuanShiAward", ref BandZuanShiAward);
        xml.ParseStr("GoodsOne", ref GoodsOne);
    }
}
