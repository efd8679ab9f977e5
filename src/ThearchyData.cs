/*
 * Holds state for the Thearchy activity: currency counts, scores, draw data and timing. Init reads
 * the configured parameters. ZhongShenTime gives the length in days, and ZhongShenBuy gives the
 * buy cost and gain. GetEndTime counts down to startTime plus that length. IsActivityOpen is
 * static and rereads ZhongShenTime on every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;

public class ThearchyData :IDisposable
{
	public bool isClose = false;
	public int treasureKey = 0;
	public int treasureElite = 0;
	public int singleUseMoney = 0;
	public float singleCount = 0;
	public int singleScore = 0;
	public int myScore = 0;       //个人奖励积分
	public bool isChou = false;
    public GoodsData buyData;
    public GoodsData getData;
    public int RANK_MAX = 5;
    public List<DrawGoodsData> drawData;
    public int newProcess;
    public int maxProcess;
    public float upTime = 0;
    public float lastTime = 0;
    //用来倒计时关闭活动
    public float closeTime = 0;
    //增加的天数
    public int addDay = 0;  
    public int endID = 0;

    //防止领取多次
    public bool isLock = false;
    //活动开始时间
    public DateTime startTime;
    //保存已开启抽奖的数据
    private List<int> listIndex;
    //保存创建时的物品ID
    private Dictionary<int, int> listGoods;

    /// <summary>
    /// Created on first access, so callers never get null; FindIndex reads the listGoods field
    /// directly and returns 0 while it is still null.
    /// </summary>
    public List<int> ListIndex
    {
        get
        {
            if (listIndex == null)
            {
                listIndex = new List<int>();
            }
            return listIndex;
        }
    }

    public Dictionary<int,int> ListGoods
    {
        get
        {
            if(listGoods == null)
            {
                listGoods = new Dictionary<int, int>();
            }
            return listGoods;
        }
    }

    public MsgGodTreasureGetDrawPoolRsp cacheList;

    public void Init()
    {
        InitUseMoney();
        // The third comma part of ZhongShenTime sets addDay, so "start,end,7" gives 7. int.Parse
        // throws if that part is not a number, and fewer than three parts leave addDay unchanged.
        string str = ConfigThearchyParam.GetSystemParamByName("ZhongShenTime", true);
        if (!string.IsNullOrEmpty(str))
        {
            string[] strArray = str.Split(',');
            if (strArray != null && strArray.Length >= 3)
            {
                addDay = int.Parse(strArray[2]);
            }
        }
	}

	void InitUseMoney()
	{
        string userMoney = ConfigThearchyParam.GetSystemParamByName("ZhongShenBuy", true);
        if (!string.IsNullOrEmpty(userMoney))
        {
            // Needs exactly three '|' parts. The first two go to GoodsManager.Parse, and the third
            // must hold two comma values, so "a|b|10,1.5" gives singleUseMoney 10 and singleCount
            // 1.5. Any other shape leaves the defaults.
            string[] str = userMoney.Split('|');
            if (str != null && str.Length == 3)
            {
                //花费的货币ID600级，数量
                //获得货币ID400级，数量
                buyData = GoodsManager.Parse(str[0]);
                getData = GoodsManager.Parse(str[1]);

                string[] _str = str[2].Split(',');
                if (_str != null && _str.Length == 2)
                {
                    int.TryParse(_str[0], out singleUseMoney);
                    float.TryParse(_str[1],out singleCount);
                }
            }
        }
        // singleScore is read even when the buy entry is missing or malformed.
        singleScore = ConfigThearchyParam.GetSystemParamIntNumByName("ZhongShenJiFen");
	}

    //获得活动结束时间
    public long GetEndTime()
    {
        // Counts whole seconds from now to startTime plus addDay days: 90 minutes left gives 5400,
        // and once that moment has passed the result is 0.
        long oleTime = 0;
        DateTime bDate = startTime.AddDays(addDay);
        DateTime cDate = Global.GetCorrectDateTime();
        long minusTime = bDate.Ticks - cDate.Ticks;
        if (minusTime >= 0)
        {
            oleTime = System.Convert.ToInt64((bDate - cDate).TotalSeconds);
        }
        
        return oleTime;
    }

    //倒计时　剩余时间
    public string GetBackTime(long leftTime)
    {
        string time = UIHelper.FormatSecsShort(leftTime);
        return time;
    }

    public string GetBackTime()
    {
        long leftTime = GetEndTime();
        string time = UIHelper.FormatSecsShort(leftTime);
        return time;
    }


    //ZhongShenTime项
    public static bool IsActivityOpen()
    {
        DateTime dt = Global.GetCorrectDateTime();
        DateTime sd = dt;
        DateTime cd = dt;

        // Open needs exactly three parts. A second part of "-1" opens it without checking dates;
        // otherwise now must lie between the first and second dates, both ends included. A missing
        // or differently shaped entry leaves it closed, and DateTime.Parse throws on a bad date.
        bool open = false;
        int duration = 1;  //持续天数

        string dura = ConfigThearchyParam.GetSystemParamByName("ZhongShenTime", true);
        if (!string.IsNullOrEmpty(dura))
        {
            string[] str = dura.Split(',');
            if (str != null && str.Length == 3)
            {
                sd = DateTime.Parse(str[0]);
                duration = int.Parse(str[2]);
                string _str = str[1];
                if (_str == "-1")
                {
                    open = true;
                }
                else
                {
                    cd = DateTime.Parse(_str);
                    if (dt >= sd && dt <= cd)
                    {
                        open = true;
                    }
                }
            }
        }

        return open;
    }

    public void SetTreasureKey(int number)
	{
		treasureKey = number;
	}

	public void SetTreasureElite(int number)
	{
		treasureElite = number;
	}

	public ZhongShenAwardVO GetItemVO(int id)
	{
		ZhongShenAwardVO itemVO = ConfigVO<ZhongShenAwardVO>.Instance.GetData(id);
		return itemVO;
	}

    public ZhongShenRateAwardVO GetRateVO(int id)
    {
        ZhongShenRateAwardVO rateVO = ConfigVO<ZhongShenRateAwardVO>.Instance.GetData(id);
        if (rateVO == null)
        {
            // An id with no entry falls back to the entry at GetMaxIndex.
            int maxIndex = ZhongShenRateAwardVO.GetMaxIndex();
            rateVO = ConfigVO<ZhongShenRateAwardVO>.Instance.GetData(maxIndex);
        }

        return rateVO;
    }

    public int GetGoodId()
    {
        int goodId = ConfigThearchyParam.GetSystemParamIntNumByName("ZhongShenJinDuIcon");

        return goodId;
    }

    /// <summary>
    /// Returns the first entry, in enumeration order, whose Rate is at least num. If none
    /// qualifies, it returns the last entry seen, and it returns null only when the data is null or
    /// empty. With rates 1, 2 and 5, both num 3 and num 9 give the rate-5 entry.
    /// </summary>
    public ZhongShenRateAwardVO GetRateVOByNum(int num)
    {
        //倍数用担保模式
        ZhongShenRateAwardVO rateVO = null;

        DictionaryView<int, ZhongShenRateAwardVO> dictionary = ConfigVO<ZhongShenRateAwardVO>.Instance.GetData();
		if (dictionary != null)
		{
			DictionaryView<int, ZhongShenRateAwardVO>.Enumerator enumerator = dictionary.GetEnumerator();
			while (enumerator.MoveNext())
            {
                rateVO = enumerator.Current.Value;
                if (rateVO.Rate >= num)
                {
                    break;
                }
			}
			enumerator.Dispose();
		}
        return rateVO;
    }

    /*获得刷新值对应的位置，goodID就是id*/
    public int FindIndex(int goodsID)
    {
        // Returns the key of the first entry whose value is goodsID, or 0 when none matches, so 0
        // also means not found.
        if (listGoods == null) {return 0;}
        int index = 0;
        Dictionary<int,int>.Enumerator enumerator = listGoods.GetEnumerator();
        while (enumerator.MoveNext())
        {
            int position = enumerator.Current.Key;
            int id = enumerator.Current.Value;
            if (id == goodsID)
            {
                index = position;
                break;
            }
        }
        enumerator.Dispose();
        return index;
    }

    /// <summary>
    /// Clears listIndex and sets it to null, and drops the buy, get and cache references; reading
    /// ListIndex afterwards creates a new list.
    /// </summary>
    public void Dispose()
    {
        if (listIndex != null)
        {
            listIndex.Clear();
            listIndex = null;
        }

        buyData = null;
        getData = null;

        cacheList = null;
    }
}
