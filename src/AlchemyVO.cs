/*
 * Holds one alchemy table row and turns its comma- and bar-separated text fields into per-use
 * amounts. CopyFrom reads every attribute, then calls GetResultCount, GetCostCount and
 * GetVIPCount, which store how many entries each list has in ResultCount, CostCount and VipCount.
 * GetCostNumber and GetVIPNumber pick the entry for a given use. GetResultNumber does the same
 * unless LianJinType is 2. Each getter holds at the last entry once the use number runs past the
 * list. With LianJinType 2 the result instead comes from level bands in GetCNum, matched against
 * the current role's level.
 */
using System;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;


public class AlchemyVO : TableVO
{
    /// <summary>
    /// 目标物品名称
    /// </summary>
    public String ChangeName;
    /// <summary>
    /// 目标物品2D贴图
    /// </summary>
    public String Change2DP;
    /// <summary>
    /// 目标物品现象图
    /// </summary>
    public String ChangeNamePhoto;
    /// <summary>
    /// 消耗的类型（炼金符，道具ID）
    /// </summary>
    public int ConsumeType;
    /// <summary>
    /// 消耗的数量（递增值）
    /// </summary>
    public string ConsumeNum;
    /// <summary>
    /// 得到的材料的类型（魔晶，道具ID）
    /// </summary>
    public int GetCType;
    /// <summary>
    /// 得到的材料的数量（递增值）
    /// </summary>
    public string GetCNum;
    /// <summary>
    /// 合成成功获得的物品
    /// </summary>
    public string GetItem;
    /// <summary>
    /// 要求达到vip等级，可免费合成（倒序）
    /// </summary>
    public string ChangeTimeVIP;
    /// <summary>
    /// 免费合成的次数
    /// </summary>
    public int FreeTime;
    /// <summary>
    /// 进入所需的转生，等级
    /// </summary>
    public string NeedLevel;
    /// <summary>
    /// 需要的VIP等级
    /// </summary>
    public int VIP;
    /// <summary>
    /// 所需开启的功能的ID
    /// </summary>
    public int OpenID;
    /// <summary>
    /// 熔金类型
    /// </summary>
    public int LianJinType;

    /// <summary>
    /// 消耗数量总数量
    /// </summary>
    public int CostCount;
    /// <summary>
    /// 得到材料总数量
    /// </summary>
    public int ResultCount;
    /// <summary>
    /// 免费合成总数量
    /// </summary>
    public int VipCount;

    public AlchemyVO()
    {
        
    }


    public override void CopyFrom(XElement xml)
    {
        //根节点
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("ChangeName", ref ChangeName);
        xml.ParseStr("Change2DP", ref Change2DP);
        xml.ParseStr("ChangeNamePhoto", ref ChangeNamePhoto);
        xml.ParseInt("ConsumeType", ref ConsumeType);
        xml.ParseStr("ConsumeNum", ref ConsumeNum);
        xml.ParseInt("GetCType", ref GetCType);
        xml.ParseStr("GetCNum", ref GetCNum);
        xml.ParseStr("GetItem", ref GetItem);
        xml.ParseStr("ChangeTimeVIP", ref ChangeTimeVIP);
        xml.ParseInt("FreeTime", ref FreeTime);
        xml.ParseStr("NeedLevel", ref NeedLevel);
        xml.ParseInt("VIP", ref VIP);
        xml.ParseInt("OpenID", ref OpenID);
        // LianJinType is parsed inside a try, so a failure here leaves the row loaded with type 0
        // instead of stopping the rest of CopyFrom.
        try
        {
            xml.ParseInt("LianJinType", ref LianJinType);
        }
        catch (Exception)
        {
            LianJinType = 0;
        }

        // The three counters run last because GetResultCount reads LianJinType, which must already
        // be parsed; for example ConsumeNum "10,20,30" gives CostCount 3.
        GetResultCount();
        GetCostCount();
        GetVIPCount();
    }

    /// <summary>
    /// 根据第几次合成，取得产层最终材料数量
    /// </summary>
    /// <param name="useNumber">第几次消耗</param>
    /// <returns></returns>
    public int GetResultNumber(int useNumber = 0)
    {
        // For type 2, GetCNum holds "reward,minLevel,maxLevel" bands joined by '|', and useNumber
        // is ignored.
        if (LianJinType == 2)
        {
            // The role level stays 0 when Global.Data or its roleData is missing, so then only a
            // band whose range includes 0 can match.
            int roleLevel = 0;
            if (null != Global.Data && null != Global.Data.roleData)
            {
                roleLevel = Global.Data.roleData.Level;
            }
            // A single band has no '|' and is read as the only band.
            if (GetCNum == null)
            {
                return 0;
            }
            String[] strArray = GetCNum.Split('|');
            if (strArray != null)
            {
                // Bands are tried in order and the first whose inclusive range holds the level
                // wins: "100,1,50|200,51,100" at level 60 returns 200, while at level 120 nothing
                // matches and 0 is returned. Bands with fewer than three parts are skipped, and
                // unparsable numbers read as 0.
                for (int n = 0; n < strArray.Length; n++)
                {
                    String[] arrentyr = strArray[n].Split(',');
                    if (arrentyr != null && arrentyr.Length >= 3)
                    {
                        int reward = 0;
                        int limitMinLevel = 0;
                        int limitMaxLevel = 0;
                        int.TryParse(arrentyr[0], out reward);
                        int.TryParse(arrentyr[1], out limitMinLevel);
                        int.TryParse(arrentyr[2], out limitMaxLevel);
                        if (roleLevel >= limitMinLevel && roleLevel <= limitMaxLevel)
                        {
                            return reward;
                        }
                    }
                }
            }
        }
        else
        {
            // Other types need at least one comma, so a lone value such as "50" yields 0, not 50.
            if (GetCNum == null || !GetCNum.Contains(","))
            {
                return 0;
            }
            String[] numberStr = GetCNum.Split(',');
            if (numberStr != null)
            {
                int index = 0;
                // The index clamps to the last entry: for "5,10,15", useNumber 1 gives 10 and
                // useNumber 7 gives 15.
                if (useNumber < numberStr.Length)
                {
                    index = useNumber;
                }
                else
                {
                    index = numberStr.Length - 1;
                }
                String str = numberStr[index];
                int number = 0;
                // A non-numeric entry yields 0 because TryParse leaves number at 0 when it fails.
                int.TryParse(str, out number);
                return number;
            }
        }
        
        return 0;
    }

    /// <summary>
    /// 根据第几次合成，取得消耗材料数量
    /// </summary>
    /// <param name="useNumber">第几次消耗</param>
    /// <returns></returns>
    public int GetCostNumber(int useNumber = 0)
    {
        // Uses the same scheme as the non-band branch of GetResultNumber, applied to ConsumeNum:
        // it needs a comma and clamps to the last entry, so "10,20" with useNumber 3 gives 20.
        if (ConsumeNum == null || !ConsumeNum.Contains(","))
        {
            return 0;
        }
        String[] numberStr = ConsumeNum.Split(',');
        if (numberStr != null)
        {
            int index = 0;
            if (useNumber < numberStr.Length)
            {
                index = useNumber;
            }
            else
            {
                index = numberStr.Length - 1;
            }
            String str = numberStr[index];
            int number = 0;
            int.TryParse(str, out number);
            return number;
        }
        return 0;
    }

    /// <summary>
    /// 根据第几次合成，取得免费材料数量
    /// </summary>
    /// <param name="useNumber">第几次消耗</param>
    /// <returns></returns>
    public int GetVIPNumber(int useNumber)
    {
        // Uses the same scheme on ChangeTimeVIP; unlike the other two getters, useNumber has no
        // default here.
        if (ChangeTimeVIP == null || !ChangeTimeVIP.Contains(","))
        {
            return 0;
        }
        String[] numberStr = ChangeTimeVIP.Split(',');
        if (numberStr != null)
        {
            int index = 0;
            if (useNumber < numberStr.Length)
            {
                index = useNumber;
            }
            else
            {
                index = numberStr.Length - 1;
            }
            String str = numberStr[index];
            int number = 0;
            int.TryParse(str, out number);
            return number;
        }
        return 0;
    }

    /// <summary>
    /// 取得结果总数量
    /// </summary>
    public void GetResultCount()
    {
        ResultCount = 0;
        // Type 2 gets a fixed count of 99 because its amount comes from level bands rather than
        // from a per-use list.
        if (LianJinType == 2)
        {
            ResultCount = 99;
        }
        else if (GetCNum != null && GetCNum.Contains(","))
        {
            // Only comma lists are counted: "5,10,15" gives 3, and a null text or a single value
            // without a comma leaves the count at 0.
            String[] strArray = GetCNum.Split(',');
            if (strArray != null)
            {
                ResultCount = strArray.Length;
            }
        }
    }

    /// <summary>
    /// 取得消耗总数量
    /// </summary>
    public void GetCostCount()
    {
        CostCount = 0;
        // CostCount follows the same rule as ResultCount for non-band types, counting the comma
        // entries of ConsumeNum.
        if (ConsumeNum != null && ConsumeNum.Contains(","))
        {
            String[] strArray = ConsumeNum.Split(',');
            if (strArray != null)
            {
                CostCount = strArray.Length;
            }
        }
    }

    /// <summary>
    /// 免费总数量
    /// </summary>
    public void GetVIPCount()
    {
        // VipCount likewise counts the comma entries of ChangeTimeVIP and stays 0 for a null text
        // or a single value.
        VipCount = 0;
        if (ChangeTimeVIP != null && ChangeTimeVIP.Contains(","))
        {
            String[] strArray = ChangeTimeVIP.Split(',');
            if (strArray != null)
            {
                VipCount = strArray.Length;
            }
        }
    }

    /// <summary>
    /// 取得限制的转数
    /// </summary>
    /// <returns></returns>
    public int GetLimitRank()
    {
        // NeedLevel is read as "rank,level": "2,80" gives rank 2 here and level 80 from
        // GetLimitLevel, and a missing or unparsable part gives 0.
        if (NeedLevel == null)
        {
            return 0;
        }

        int rank = 0;
        String[] strArray = NeedLevel.Split(',');
        if (strArray != null && strArray.Length > 0)
        {
            int.TryParse(strArray[0], out rank);
        }
        return rank;
    }

    /// <summary>
    /// 取得限制等级
    /// </summary>
    /// <returns></returns>
    public int GetLimitLevel()
    {
        if (NeedLevel == null)
        {
            return 0;
        }

        int level = 0;
        String[] strArray = NeedLevel.Split(',');
        // A second part is required, so "3" alone gives level 0.
        if (strArray != null && strArray.Length > 1)
        {
            int.TryParse(strArray[1], out level);
        }
        return level;
    }

    public bool IsOpen()
    {
        if (OpenID.Equals(String.Empty))
        {
            return true;
        }
        // Casts OpenID to GongNengIDs and returns GongnengYugaoMgr's answer for that function.
        return GongnengYugaoMgr.IsGongNengOpened((GongNengIDs)OpenID, false, false);
    }
}
