/*
 * Loads outfit rows, and CopyFrom registers each row in the static Goods2OutFitVO map under its
 * NeedGoods id. GetOutFitVOByGoodID finds a reference row through that map, loading the table
 * first if the map is empty. The list helpers then scan the full table for rows matching that
 * reference row's OutFitType, Type and, for one helper, FashionID. Some helpers also drop rows
 * whose goods entry is limited to a different occupation than the current role's. ProPertyDir
 * parses the Property string only once, groups paired attack and defence keys under one ExtProp
 * each, and caches the result.
 */
using AldaRix.GameEngine.Logic;
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Xml;
using UnityEngine;
/// <summary>
/// 通过GoodId获取VO对象，通过GoodId配置batch打包，按Batch请求
/// </summary>
public class OutFitVO : TableVO
{
    /// <summary>
    /// Filled only by CopyFrom. When several rows share a NeedGoods value, the last row parsed
    /// replaces the earlier ones in this map.
    /// </summary>
    public static DictionaryView<int,OutFitVO> Goods2OutFitVO = new DictionaryView<int, OutFitVO>();

	public string Name = string.Empty;
	public int FashionID = -1;
	/// <summary>
	/// Exposed as FashionClothType through Type, using a plain cast with no range check.
	/// </summary>
	public int _Type = -1;           //0：衣服，1：单手武器，2：副手武器，3：上衣，4：双手武器，5：帽子
	public string Occupation = string.Empty;
	public int ActiveLevel = -1;
	public int NeedGoods = -1;
	public string ProPerty = string.Empty;
	public int Time = -1;
	public int PingTai = -1;
	public int Zhanli = -1;
	public int _OutFitType = -1;
	public string UIPos = string.Empty;
	public string UIRotate = string.Empty;
	public float UIScale = -1;
	public float ShowScale = -1;
	public string WalkVoice = string.Empty;//“进阶语音:行走语音”，
	public string RunVoice = string.Empty;//“进阶语音:奔跑语音
	public int Categoriy = -1;//激战card的类型
	public string PropertyUp = string.Empty;//强化属性组
	public int HuoBiReturn = -1;//返还货币量
	public string MaterialReturn = string.Empty;//升级材料返还
    public int JiNengPower = -1;//技能座位数量

	/// <summary>
	/// Built on the first ProPertyDir read and never rebuilt, so later changes to ProPerty are not
	/// reflected.
	/// </summary>
	private Dictionary<int,List<float>> proPertyDir;
	public FashionClothType Type
	{
		get
		{
			return (FashionClothType)_Type;
		}
	}

	public OutFitTypeEnum OutFitType{
		get
		{
			return (OutFitTypeEnum) _OutFitType;
		}
	}

	/// <summary>
	/// Property has the format "key,value|key,value". Keys 7/8 go to Attack, 9/10 to Mattack, 3/4
	/// to PhDefense and 5/6 to MaDefense; any other key is cast to ExtProp directly. For example,
	/// "8,10|7,20" gives Attack [20,10]. Entries that do not have exactly two parts are skipped.
	/// </summary>
	public Dictionary<int, List<float>> ProPertyDir
	{
		get
		{
			if (proPertyDir == null)
			{
				proPertyDir = new Dictionary<int, List<float>>();
				if (!string.IsNullOrEmpty(ProPerty))
				{
					string[] arr = ProPerty.Split('|');
					if (arr != null && arr.Length > 0)
					{
						for (int i = 0;i<arr.Length;i++)
						{
							string ary = arr[i];
							if (string.IsNullOrEmpty(ary))
							{
								continue;
							}

							string[] pa = ary.Split(',');
							if (pa != null && pa.Length == 2)
							{
								// int.Parse and float.Parse throw on non-numeric text, so the
								// whole Property string must be well-formed.
								int key = int.Parse(pa[0]);
								float value = float.Parse(pa[1]);
								if (key == 7 || key == 8) // 物攻
								{
									SetProperty(ExtProp.Attack, key, value);
								}
								else if (key == 9 || key == 10) // 魔攻
								{
									SetProperty(ExtProp.Mattack, key, value);
								}
								else if (key == 3 || key == 4) // 物防
								{
									SetProperty(ExtProp.PhDefense, key, value);
								}
								else if (key == 5 || key == 6) // 魔防
								{
									SetProperty(ExtProp.MaDefense, key, value);
								}
								else {
									// The raw key is used as the ExtProp value, so table keys must
									// match the enum's numbering.
									SetProperty((ExtProp)key, key, value);
								}

							}
						}
					}
				}
			}
			return proPertyDir;
		}
	}

    /// <summary>
    /// ext刷新属性，key 3 5 7 9的值排在前面
    /// </summary>
    /// <param name="ext"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    private void SetProperty(ExtProp ext, int key, float value)
	{
		List<float> tempValues;
        // Keys 3, 5, 7 and 9 go to the front of an existing non-empty list; all other keys are
        // appended. This keeps the value for the lower key first whichever order the pair appears
        // in. For example, "7,20|8,10" also gives [20,10].
        if (proPertyDir.TryGetValue((int)ext, out tempValues))
        {
            if (tempValues == null)
                tempValues = new List<float>();
			if (tempValues.Count > 0 && (key == 7 || key == 9 || key == 3 || key == 5))
			{
				tempValues.Insert(0, value);
			}
			else
				tempValues.Add(value);
        }
        else
        {
			tempValues = new List<float>();
			tempValues.Add(value);
            proPertyDir.Add((int)ext, tempValues);
        }
	}

    /// <summary>
    /// Attribute names do not always match field names: Property fills ProPerty and ZhanLi fills
    /// Zhanli. Missing numbers default to -1.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

		this.Name = xml.GetAttributeStr("Name");
		this.ProPerty = xml.GetAttributeStr("Property");
		this._Type = xml.GetAttributeInt("Type", -1);
		this.Occupation = xml.GetAttributeStr("Occupation");
        this.ActiveLevel = xml.GetAttributeInt("ActiveLevel", -1);
		this.NeedGoods = xml.GetAttributeInt("NeedGoods", -1);
		this.Time = xml.GetAttributeInt("Time", -1);
		this.PingTai = xml.GetAttributeInt("PingTai", -1);
		this.Zhanli = xml.GetAttributeInt("ZhanLi", -1);
		this.UIPos = xml.GetAttributeStr("UIPos");
		this.UIRotate = xml.GetAttributeStr("UIRotate");
		this.RunVoice = xml.GetAttributeStr("RunVoice");
		this.WalkVoice = xml.GetAttributeStr("WalkVoice");
		this.UIScale = xml.GetAttributeFloat("UIScale", -1);
		this.ShowScale = xml.GetAttributeFloat("ShowScale", -1);
		this._OutFitType = xml.GetAttributeInt("OutFitType", -1);
        this.FashionID = xml.GetAttributeInt("FashionID", -1);
		this.Categoriy = xml.GetAttributeInt("Categoriy", -1);
		this.PropertyUp = xml.GetAttributeStr("PropertyUp");
		this.HuoBiReturn = xml.GetAttributeInt("HuoBiReturn", -1);
		this.MaterialReturn = xml.GetAttributeStr("MaterialReturn");
        this.JiNengPower = xml.GetAttributeInt("JiNengPower", -1);
		// Runs after NeedGoods is read. Rows without a NeedGoods attribute all register under -1.
		Goods2OutFitVO[NeedGoods] = this;
    }

    /// <summary>
    /// Needs exactly three comma parts; any other count gives Vector3.zero. The string is parsed
    /// again on every read, and float.Parse throws on non-numeric parts.
    /// </summary>
    public Vector3 vtUIPos
    {
        get
        {
            Vector3 result = Vector3.zero;
            if (string.IsNullOrEmpty(this.UIPos))
            {
                return result;
            }

            string[] poss = UIPos.Split(',');
            if (poss != null && poss.Length == 3)
            {
                result = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), float.Parse(poss[2]));
            }

            return result;
        }
    }


	public static OutFitVO GetOutFitVOByGoodID(int goodID)
	{
        OutFitVO vo = null;
		// An empty map means the table has not been parsed yet. GetData is called only to trigger
		// loading, which runs CopyFrom and fills the map.
		if (Goods2OutFitVO.Count == 0)
		{
			ConfigVO<OutFitVO>.Instance.GetData();
		}
        // Returns null when no row uses this goods id.
        if (Goods2OutFitVO.TryGetValue(goodID, out vo))
        {
            return vo;
        }
        return vo;
    }

    /// <summary>
    /// 获取可装备外装
    /// </summary>
    /// <param name="goodID"></param>
    /// <returns></returns>
    public static ListView<OutFitVO> GetFitListByGoodsId(int goodID)
    {
        ListView<OutFitVO> list = new ListView<OutFitVO>();
        
            // The goods id picks the reference row; without one, the result is an empty list.
            OutFitVO vo = GetOutFitVOByGoodID(goodID);
			if (vo != null)
			{
                ListView<OutFitVO> allList = ConfigVO<OutFitVO>.Instance.GetDataList();

                if (allList != null && allList.Count > 0)
                {
                    for (int i = 0; i < allList.Count; i++)
                    {
                        if (allList[i] != null)
                        {
                            // A row must share OutFitType, Type and FashionID with the reference
                            // row. Its goods entry must exist, and must either be for any
                            // occupation (-1) or match the current role's occupation. The
                            // reference row itself passes if it meets these rules.
                            if (allList[i].OutFitType == vo.OutFitType && allList[i].Type == vo.Type && allList[i].FashionID == vo.FashionID)
                            {
                                var gvo = ConfigVO<GoodVO>.Instance.GetData(allList[i].NeedGoods);
                                if (gvo == null)
                                {
                                    continue;
                                }
                                if (gvo._ToOccupation != -1 && gvo._ToOccupation != Global.Data.roleData.Occupation)
                                {
                                    continue;
                                }
                                list.Add(allList[i]);
                            }
                        }
                    }
                }
            }
        

        return list;
    }

    /// <summary>
    /// 获取可装备激战
    /// </summary>
    /// <param name="goodID"></param>
    /// <returns></returns>
    public static ListView<OutFitVO> GetFashionListByGoodsId(int goodID)
    {
        ListView<OutFitVO> list = new ListView<OutFitVO>();
        
            OutFitVO vo = GetOutFitVOByGoodID(goodID);
            if (vo != null)
            {
                ListView<OutFitVO> allList = ConfigVO<OutFitVO>.Instance.GetDataList();

                if (allList != null && allList.Count > 0)
                {
                    for (int i = 0; i < allList.Count; i++)
                    {
                        if (allList[i] != null)
                        {
                            // Unlike GetFitListByGoodsId, this matches only OutFitType and Type,
                            // and applies no FashionID, goods or occupation filter.
                            if (allList[i].OutFitType == vo.OutFitType && allList[i].Type == vo.Type)
                            {
                                list.Add(allList[i]);
                            }
                        }
                    }
                }
            }

        return list;
    }

    /// <summary>
    /// Types without a branch here, such as None, return an empty string.
    /// </summary>
    public string GetTypeName()
    {
        string str = string.Empty;

        if (this.Type == FashionClothType.YiFu)
        {
            str = Localization.Get("STR_YIFU88");

        }
        else if (this.Type == FashionClothType.ZhuShou)
        {
            str = Localization.Get("STR_DANSHOU1298");
        }
        else if (this.Type == FashionClothType.FuShou)
        {
            str = Localization.Get("STR_FUSHOU89");
        }
        else if (this.Type == FashionClothType.LianTiFu)
        {
            str = Localization.Get("STR_LIANTIFU90");
        }
        else if (this.Type == FashionClothType.ShuangShou)
        {
            str = Localization.Get("STR_SHUANGSHOU91");
        }
        else if (this.Type == FashionClothType.MaoZi)
        {
            str = Localization.Get("STR_MAOZI4");
        }
        else if (this.Type == FashionClothType.Wing)
        {
            str = Localization.Get("STR_Wings");
        }
        else if (this.Type == FashionClothType.HunQi)
        {
            str = Localization.Get("STR_HUNQI4935");
        }
        return str;
    }

    /// <summary>
    /// 获取指定类型的VO列表
    /// </summary>
    /// <param name="fitType"></param>
    /// <param name="clothTYpe"></param>
	/// <param name="special"></param>
    /// <returns></returns>
	public static DictionaryView<int,ListView<OutFitVO>> GetVODirByType(OutFitTypeEnum fitType, FashionClothType clothTYpe, bool special = false)
    {
		DictionaryView<int,ListView<OutFitVO>> outList = new DictionaryView<int, ListView<OutFitVO>>();

        ListView<OutFitVO> allList = ConfigVO<OutFitVO>.Instance.GetDataList();

        if (allList != null && allList.Count > 0)
        {
            for (int i = 0; i < allList.Count; i++)
            {
                // Rows of another OutFitType, rows with no goods entry, and rows limited to a
                // different occupation are dropped first.
                if (allList[i].OutFitType != fitType)
                {
                    continue;
                }
                int goodsId = allList[i].NeedGoods;
                var gvo = ConfigVO<GoodVO>.Instance.GetData(goodsId);
                if (gvo == null)
                {
                    continue;
                }
                if (gvo._ToOccupation != -1 && gvo._ToOccupation != Global.Data.roleData.Occupation)
                {
                    continue;
                }
				// When special is false, None accepts every cloth type and any other value must
				// match exactly. When special is true, only FuShou filters anything: it drops
				// ShuangShou and None rows, and every other value keeps all types.
				if (special == false)
				{
					if (allList[i].Type != clothTYpe)
					{
						if (clothTYpe != FashionClothType.None)
						{
							continue;
						}
					}
				}
				else
				{
					if(clothTYpe == FashionClothType.FuShou)
					{
						if(allList[i].Type == FashionClothType.ShuangShou|| allList[i].Type == FashionClothType.None)
							continue;
					}
				}

				
				ListView<OutFitVO> outVOList = null; 
				// Rows are grouped by FashionID, and each group keeps the table's order.
				if(outList.TryGetValue(allList[i].FashionID,out outVOList))
				{
					if(outVOList == null)
						outVOList = new ListView<OutFitVO>();
				}
				else
				{
					outVOList = new ListView<OutFitVO>();
					outList.Add(allList[i].FashionID, outVOList);
				}
				outVOList.Add(allList[i]);
            }
        }
        return outList;
    }
}
