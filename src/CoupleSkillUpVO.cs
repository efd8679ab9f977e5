/*
 * Per-level skill rows read from XML. The helpers do linear scans of the whole table to find one
 * skill level, the top level of the first skill, and the level-1 row of each skill.
 */
using Mellalia.Xml;
using AldaRix.Common;


public class CoupleSkillUpVO : TableVO
{
	         public int SkillLevel;
	         public int SkillID;
	         public string SkillName;
	         public string SkillIcon;
	         public float SkillAttribute;
	         public int SkillCD;
	         public int SkillNum;
	         public string CostGoods;
	         public int CostMoney;
	         public int UnlocckDemand;

    public override void CopyFrom(XElement xml)
    {
         base.CopyFrom(xml);
		 xml.ParseInt("SkillLevel",ref SkillLevel);
		 xml.ParseInt("SkillID",ref SkillID);
		 xml.ParseStr("SkillName",ref SkillName);
		 xml.ParseStr("SkillIcon",ref SkillIcon);
		 xml.ParseFloat("SkillAttribute",ref SkillAttribute);
		 xml.ParseInt("SkillCD",ref SkillCD);
		 xml.ParseInt("SkillNum",ref SkillNum);
		 xml.ParseStr("CostGoods",ref CostGoods);
		 xml.ParseInt("CostMoney",ref CostMoney);
		 xml.ParseInt("UnlocckDemand",ref UnlocckDemand);
   }


    public static CoupleSkillUpVO GetDataByID(int id)
    {
        return ConfigVO<CoupleSkillUpVO>.Instance.GetData(id);
    }



	public static DictionaryView<int, CoupleSkillUpVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<CoupleSkillUpVO>.Instance.GetData().GetEnumerator();
	}

    public static CoupleSkillUpVO GetSkillData(int skillId,int skillLv)
    {
        CoupleSkillUpVO data = null;
        // A full scan that returns the first row matching both skill ID and level, or null.
        DictionaryView<int, CoupleSkillUpVO>.Enumerator dataList = ConfigVO<CoupleSkillUpVO>.Instance.GetData().GetEnumerator();
        while (dataList.MoveNext())
        {
            if (dataList.Current.Value.SkillID == skillId)
            {
                if (dataList.Current.Value.SkillLevel == skillLv)
                {
                    data = dataList.Current.Value;
                    break;
                }
            }
        }
        dataList.Dispose();
        return data;
    }

    public static int GetMaxLv()
    {
        int maxLv = 0;
        int skillId = -1;
        DictionaryView<int, CoupleSkillUpVO>.Enumerator dataList = ConfigVO<CoupleSkillUpVO>.Instance.GetData().GetEnumerator();
        while (dataList.MoveNext())
        {
            // The first row's skill becomes the reference. The loop walks forward while rows keep
            // that skill and a level no lower than the max so far, and stops at the first row of
            // another skill or of a lower level. Rows (5,1),(5,2),(5,3),(6,1) give 3, and an empty
            // table gives 0.
            if (skillId == -1)
            {
                skillId = dataList.Current.Value.SkillID;
            }
            if (dataList.Current.Value.SkillID == skillId)
            {
                if (dataList.Current.Value.SkillLevel >= maxLv)
                {
                    maxLv = dataList.Current.Value.SkillLevel;
                    continue;
                }
            }
            break;
        }
        dataList.Dispose();
        return maxLv;
       
    }

    public static DictionaryView<int, CoupleSkillUpVO> GetDefaultSkillData()
    {
        DictionaryView<int, CoupleSkillUpVO> dict = new DictionaryView<int, CoupleSkillUpVO>();

        DictionaryView<int, CoupleSkillUpVO>.Enumerator dataList = GetEnumrator();
        while (dataList.MoveNext())
        {
            if (dataList.Current.Value.SkillLevel == 1)
            {
                // Builds a new dictionary of level-1 rows keyed by SkillID. When two such rows
                // share a skill, the first one enumerated is kept.
                if (!dict.ContainsKey(dataList.Current.Value.SkillID))
                {
                    dict.Add(dataList.Current.Value.SkillID, dataList.Current.Value);
                }
            }
        }
        dataList.Dispose();
        return dict;
    }
}
