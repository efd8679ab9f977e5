/*
 * Holds one bag or storage row: open flag, unlock currency and cost, default and maximum grid
 * counts, the per-grid diamond price text and a time parameter. CopyFrom stores the Type attribute
 * in ID and the ID attribute in Index. Static helpers fetch rows, pick out the storage kinds, map
 * an ID to its Index and find a storage row by Index. GetDiamond prices one grid from the price
 * bands.
 */
using System;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;


public class BagSystemVO : TableVO
{
    public Int32 Index;
    /// <summary>
    ///是否开放
    /// </summary>
    public Int32 IsOpen;
    /// <summary>
    /// 解锁仓库的获取货币类型(1表示魔晶解锁，2表示元宝解锁)
    /// </summary>
    public Int32 UnlockBagMoneyType;
    /// <summary>
    /// 解锁本栏仓库魔晶数量
    /// </summary>
    public Int32 UnlockBagMoney;
    /// <summary>
    /// 默认开启格子数
    /// </summary>
    public Int32 GridDefaultSize;
    /// <summary>
    /// 最大格子数
    /// </summary>
    public Int32 GridMaxSize;
    /// <summary>
    /// 解锁仓库每增加一个格子所需要的元宝
    /// </summary>
    public String UnlockBagFGridDiamond;
    /// <summary>
    /// 每增加一个格子需增加时间（秒）
    /// </summary>
    public Int32 Time_Parameter;

    public BagSystemVO()
    {

    }


    public override void CopyFrom(XElement xml)
    {

        //根节点                                           
        xml.ParseInt("Type", ref ID);                                                          
        // Index takes the ID attribute, while ID was filled from the Type attribute just above, so
        // ID here holds the bag type.
        xml.ParseInt("ID", ref Index);                                              
        xml.ParseInt("IsOpen", ref IsOpen);
        xml.ParseInt("UnlockBagMoneyType", ref UnlockBagMoneyType);
        xml.ParseInt("UnlockBagMoney", ref UnlockBagMoney);
        xml.ParseInt("GridDefaultSize", ref GridDefaultSize);
        xml.ParseInt("GridMaxSize", ref GridMaxSize);
        xml.ParseStr("UnlockBagFGridDiamond", ref UnlockBagFGridDiamond);
        xml.ParseInt("Time_Parameter", ref Time_Parameter);
        
    }


    public static BagSystemVO GetDataByID(int id)
    {
        return ConfigVO<BagSystemVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 取出所有仓库类型
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, BagSystemVO> GetCangKu()
    {
        // Builds a fresh dictionary on each call, filled only with the rows keyed KE_CANGKU,
        // KE_LINGYU and KE_LINGYU2.
        DictionaryView<int, BagSystemVO> templist = new DictionaryView<int, BagSystemVO>();

        DictionaryView<int, BagSystemVO> dicDatas = ConfigVO<BagSystemVO>.Instance.GetData();
        if (dicDatas != null)
        {
            foreach (var tempkey in dicDatas.Keys)
            {
                if (tempkey == (int)ProtoCsRole.KINDBAGID.KE_CANGKU || tempkey == (int)ProtoCsRole.KINDBAGID.KE_LINGYU ||
                    tempkey == (int)ProtoCsRole.KINDBAGID.KE_LINGYU2)
                {
                    templist.Add(tempkey, dicDatas[tempkey]);
                }
            }
        }
        return templist;
    }

    public static DictionaryView<int, BagSystemVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<BagSystemVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// 获取背包格子
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int GetIndexByID(int id)
    {
        // Returns 0 when no row has this ID.
        BagSystemVO vo = GetDataByID(id);
        if (vo != null)
        {
            return vo.Index;
        }

        return 0;
    }

    /// <summary>
    /// 取得仓库类型VO
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static BagSystemVO GetCangKuVOByIndex(int index)
    {
        // Searches only the storage rows from GetCangKu and returns the first whose Index matches,
        // or null.
        DictionaryView<int, BagSystemVO> datas = GetCangKu();
        var eInfo = datas.GetEnumerator();
        while (eInfo.MoveNext())
        {
            var data = eInfo.Current;
            if (data.Value.Index == index)
            {
                return eInfo.Current.Value;
            }
        }
        eInfo.Dispose();
        return null;
    }

    /// <summary>
    /// 仓库类型总数
    /// </summary>
    public static int TotalCount
    {
        get
        {
            return ConfigVO<BagSystemVO>.Instance.GetData().Count;
        }
    }

    /// <summary>
    /// 获取元宝
    /// </summary>
    /// <returns></returns>
    public int GetDiamond(int openNumber)
    {
        int roleMaxPackSize = 0;

        // A negative openNumber returns 0 without reading the price text.
        if (openNumber >= 0)
        {
            // Bands are "min,max,total" joined by '|'. The first band whose inclusive range holds
            // openNumber sets the result, and later bands are ignored.
            string[] dbArray = UnlockBagFGridDiamond.Split('|');
            if (dbArray != null)
            {
                for (int n = 0; n < dbArray.Length; n++)
                {
                    string db = dbArray[n];

                    if (!string.IsNullOrEmpty(db))
                    {
                        string[] dbITemArray = db.Split(',');
                        if (dbITemArray != null && dbITemArray.Length >= 3)
                        {
                            int minIndex = Convert.ToInt32(dbITemArray[0]);
                            int maxIndex = Convert.ToInt32(dbITemArray[1]);
                            int number = Convert.ToInt32(dbITemArray[2]);
                            if (openNumber >= minIndex && openNumber <= maxIndex)
                            {
                                // The per-grid price is the band total spread over its grids with
                                // integer division: "1,10,100" with openNumber 5 gives 100 / 10 =
                                // 10, and "1,3,100" gives 33.
                                roleMaxPackSize = (int)(number / (maxIndex - minIndex + 1));
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Returns 0 when no band covers openNumber or when the bands have fewer than three parts.
        return roleMaxPackSize;
    }
}
