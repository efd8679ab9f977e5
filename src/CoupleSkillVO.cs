/*
 * Skill rows read from XML, with ID lookup, enumeration, and linear scans that find the first row
 * by SkillID or by SkillType.
 */
using Mellalia.Xml;
using AldaRix.Common;


public class CoupleSkillVO : TableVO
{
	         public int SkillID;
	         public int UnlocckDemand;
	         public string SkillDetails;
	         public int SkillType;
	         public int BuffId;

    public override void CopyFrom(XElement xml)
    {
         base.CopyFrom(xml);
		 xml.ParseInt("SkillID",ref SkillID);
		 xml.ParseInt("UnlocckDemand",ref UnlocckDemand);
		 xml.ParseStr("SkillDetails",ref SkillDetails);
		 xml.ParseInt("SkillType",ref SkillType);
		 xml.ParseInt("BuffId",ref BuffId);
   }


    public static CoupleSkillVO GetDataByID(int id)
    {
        return ConfigVO<CoupleSkillVO>.Instance.GetData(id);
    }



	public static DictionaryView<int, CoupleSkillVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<CoupleSkillVO>.Instance.GetData().GetEnumerator();
	}

    public static CoupleSkillVO GetDataBySkillId(int id)
    {
        CoupleSkillVO data = null;
        DictionaryView<int, CoupleSkillVO>.Enumerator dataList = GetEnumrator();
        while (dataList.MoveNext())
        {
            // Returns the first row with the given SkillID, or null if there is none.
            // GetDataByType does the same on SkillType.
            if (dataList.Current.Value.SkillID == id)
            {
                data = dataList.Current.Value;
                break;
            }
        }
        dataList.Dispose();
        return data;
    }

    /// <summary>
    /// 获取专属
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static CoupleSkillVO GetDataByType(int id)
    {
        CoupleSkillVO data = null;
        DictionaryView<int, CoupleSkillVO>.Enumerator dataList = GetEnumrator();
        while (dataList.MoveNext())
        {
            if (dataList.Current.Value.SkillType == id)
            {
                data = dataList.Current.Value;
                break;
            }
        }
        dataList.Dispose();
        return data;
    }
}
