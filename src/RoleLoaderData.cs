/*
 * Holds the inputs for building a player character model and turns the role's equipment into one
 * load entry per equipment slot. Each read of PartDataArray rebuilds that slot table in three
 * passes. Enabled fashion (surface) items are placed first. Ordinary worn equipment then fills
 * slots unless a fashion suite took over. Default level-one armour fills empty armour slots when
 * the "CreatPlayerSuit" system param is 1. PartCount and ClothCategory describe only the latest
 * rebuild, and the Init* methods replace goodsDataList with generated equipment for special modes
 * before the table is read.
 */
using System.Collections.Generic;

using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.AssetManagement;

public class RoleLoaderData
{
    public int RoleId = -1;
    public GameObject parent;
    public float scale = 1f;
    public int layer = -1;
    public Vector3 offsetLocalPos = Vector3.zero;
    public Vector3 rotate = Vector3.zero;
    /// <summary>
    /// Starts as an empty list, while goodsDataList and surefaceList start null; the PartDataArray
    /// getter checks both for null before use.
    /// </summary>
    public List<GoodsData> ExteriorGoodsList = new List<GoodsData>();
    public List<GoodsData> goodsDataList;
    public List<GoodsData> petDataList;
    public WingData wingData;
	public ShieldData MyShieldData;
    public MohunProperty moHunData;
    public Dictionary<int, RoleEquipData> RoleEquipDir;
    public string skeletonName;
    public int occupation;
    public int roleSex;
    public int GuidCurrentId;
    public int fashionWingGoodsID;
    public bool hideEffect;
    public bool forceUseLowRes;
	public int HunQiSuit;
    public int PKPoint;

	public List<SurfaceData> surefaceList;

    public GHAStageType shenGeJueXingJieDuan;
    public int shenGeJueXingJieShu;
    
    public int KuaFuWingGoodsId;

    /// <summary>
    /// One slot's load entry: the equipped goods, its GoodVO config row, and the bundle id built
    /// from the "Equip" folder and the resource name.
    /// </summary>
    public class GoodsLoadData
    {
        public GoodsData data;
        public GoodVO vo;
        public string resID;
    }

    /// <summary>
    /// Reset to KaiJia on each rebuild and set to Fashion_Cloth or Fashion_Suite when such a
    /// fashion item takes the body fashion slot; later passes read it to decide whether ordinary
    /// armour and default parts may still fill slots.
    /// </summary>
    private ItemCategories mClothCategory = ItemCategories.KaiJia;
    public ItemCategories ClothCategory
    {
        get
        {
            return mClothCategory;
        }
    }

    /// <summary>
    /// Count of slots filled during the latest rebuild; it is only current after PartDataArray has
    /// been read.
    /// </summary>
    private int mPartCount = 0;
    public int PartCount
    {
        get
        {
            return mPartCount;
        }
    }

    /// <summary>
    /// This array persists across reads of PartDataArray. Every read clears the array, count and
    /// cloth category, then re-runs the fill below, so the getter changes state.
    /// </summary>
    private GoodsLoadData[] mPartDataArray = new GoodsLoadData[(int)EquipType.EquipType_MaxDefine];
    public GoodsLoadData[] PartDataArray
    {
        get
        {
            System.Array.Clear(mPartDataArray, 0, mPartDataArray.Length);
            mPartCount = 0;
            mClothCategory = ItemCategories.KaiJia;

            // With a null or empty equipment list, both the fashion and the equipment passes are
            // skipped, but default parts may still be added below.
            if (null != goodsDataList && goodsDataList.Count > 0)
            {
                //先解析时装数据
                if(null != surefaceList)
                {
                    // Each surface entry refers to a goods by database id (goods_dbid), which must
                    // match the Id of an item in goodsDataList; entries that are disabled or match
                    // nothing are skipped.
                    for (int surefaceIndex = 0; surefaceIndex < surefaceList.Count; ++surefaceIndex)
                    {
                        SurfaceData data = surefaceList[surefaceIndex];
                        if (data.goods_dbid <= 0   // 不做表面化
                			|| data.state <= 0     // 没有开启表面化
                			)
                        {
                            continue;
                        }

                        GoodsData surefaceEquipData = null;
                    	for (int equipIndex = 0; equipIndex < goodsDataList.Count; ++equipIndex)
                        {
                    	    if (goodsDataList[equipIndex].Id == data.goods_dbid)
                            {
                    	        surefaceEquipData = goodsDataList[equipIndex];
                    	        break;
                    	    }
                    	}
                        if (null == surefaceEquipData)
                        {
                            continue;
                        }

                        var vo = ConfigVO<GoodVO>.Instance.GetData(surefaceEquipData.GoodsID);
                    	if (vo == null) // 没找到物品数据
                    	{
                    	    MUDebug.LogError("No Corresponding GoodVO Config " + surefaceEquipData.GoodsID);
                    	    continue;
                    	}

                        string goodsResName = vo.ResName;
                    	if (string.IsNullOrEmpty(goodsResName))
                    	{
                    	    MUDebug.LogError("GoodVO ResName is Empty! " + surefaceEquipData.GoodsID);
                            continue;
                        }

                        // "_Low" goes before the last dot, so "robe.prefab" becomes
                        // "robe_Low.prefab".
                        if (LGQualityManager.LowMem || forceUseLowRes)
					    {
						    goodsResName = goodsResName.Insert(goodsResName.LastIndexOf('.'), "_Low");
                        }

                        var id = MuAssetManager.GetBundleID("Equip", goodsResName);
    					// The first enabled fashion in each category wins, because a slot that is
    					// already filled is left as it is.
    					if (vo.Categoriy == (int)ItemCategories.Fashion_Head)      //时装头饰
    					{
    						if (mPartDataArray[(int)EquipType.EquipType_HeadShiZhuang] == null)
    						{
    							++mPartCount;
                                mPartDataArray[(int)EquipType.EquipType_HeadShiZhuang] = new GoodsLoadData() { resID = id, data = surefaceEquipData, vo = vo };
    						}
    					}
    					else if (vo.Categoriy == (int)ItemCategories.Fashion_Cloth)//时装衣服
    					{
    						if (mPartDataArray[(int)EquipType.EquipType_JiaKaiYiJianShiZhuang] == null)
    						{
    							++mPartCount;
    							mPartDataArray[(int)EquipType.EquipType_JiaKaiYiJianShiZhuang] = new GoodsLoadData() { resID = id, data = surefaceEquipData, vo = vo };
    							mClothCategory = ItemCategories.Fashion_Cloth;
    						}
    					}
    					else if (vo.Categoriy == (int)ItemCategories.Fashion_Suite)//时装套装
    					{
    						// A suite takes the body fashion slot, clears the head fashion slot,
    						// and the break ends the surface scan so no further fashion is
    						// considered.
    						if (mPartDataArray[(int)EquipType.EquipType_JiaKaiYiJianShiZhuang] == null)
    						{
    							++mPartCount;
    							mPartDataArray[(int)EquipType.EquipType_HeadShiZhuang] = null;
    							mPartDataArray[(int)EquipType.EquipType_JiaKaiYiJianShiZhuang] = new GoodsLoadData() { resID = id, data = surefaceEquipData, vo = vo };
    							mClothCategory = ItemCategories.Fashion_Suite;
    							break;
    						}
    					}
                    }
                }

                // With a suite, ordinary equipment is skipped entirely, and the default-part step
                // below is skipped as well because ClothCategory is no longer KaiJia.
                if (mClothCategory != ItemCategories.Fashion_Suite)
                {
                    for (int i = 0, size = goodsDataList.Count; i < size; ++i)
                    {
                        var tempGoods = goodsDataList[i];
                        if (null == tempGoods || tempGoods.Using <= 0)
                        {
                            continue;
                        }
    					
                        var vo = ConfigVO<GoodVO>.Instance.GetData(tempGoods.GoodsID);
                        if (null == vo)
                        {
                            continue;
                        }
    					
                        // The item's category number is used directly as the slot index, so only
                        // categories from HeadShiZhuang up to, but not including, MaxDefine map to
                        // slots.
                        int partindex = vo.Categoriy;
                        if (partindex < (int)EquipType.EquipType_HeadShiZhuang || partindex >= (int)EquipType.EquipType_MaxDefine)
                        {
                            continue;
                        }

                        //如果之前已经有时装跳过开甲数据
                        if (partindex > (int)EquipType.EquipType_HeadShiZhuang && mClothCategory != ItemCategories.KaiJia)
                        {
                            continue;
                        }

                        //如果之前已经有时装跳过开甲数据
                        if (partindex == (int)EquipType.EquipType_HeadShiZhuang)
                        {
                            // A head fashion placed by the surface pass is kept. In other slots a
                            // later worn item replaces an earlier one.
                            if (mPartDataArray[partindex] != null)
                            {
                                continue;
                            }
                        }

                        // ResName is used for roleSex 0 and always for the JiaKaiYi slot; ResName1
                        // is used for the other slots of non-zero sex.
                        var goodsResName = (roleSex == 0 || partindex == (int)EquipType.EquipType_JiaKaiYi) ? vo.ResName : vo.ResName1;
                        if (string.IsNullOrEmpty(goodsResName))
                        {
                            continue;
                        }

                        if (LGQualityManager.LowMem || forceUseLowRes)
                        {
                            goodsResName = goodsResName.Insert(goodsResName.LastIndexOf('.'), "_Low");
                        }
    					
                        var id = MuAssetManager.GetBundleID("Equip", goodsResName);
                        mPartDataArray[partindex] = new GoodsLoadData() { resID = id, data = tempGoods, vo = vo };
                        ++mPartCount;
                    }
                }

            }

            //判断是否需要默认部件
            if (1 == ConfigSystemParam.GetSystemParamIntByName("CreatPlayerSuit")             //开启创建人物默认
                && mClothCategory == ItemCategories.KaiJia
                )
            {
                // Only three slots receive defaults: JiaKaiYi from list entry 0, HeadKaiJia from
                // entry 1 and CiFu from entry 2, so this mapping depends on the add order in
                // GetOneLvEquipGoodsDataList.
                List<GoodsData> oneLvEquipList = GetOneLvEquipGoodsDataList(occupation, roleSex);
                for (int i = 0; i < (int)(EquipType.EquipType_MaxDefine); ++i)
                {
                    if (mPartDataArray[i] == null)
                    {
                        GoodsData equipData = null;
                        if ((int)EquipType.EquipType_JiaKaiYi == i)
                        {
                            equipData = oneLvEquipList[0];
                        }
                        else if ((int)EquipType.EquipType_HeadKaiJia == i)
                        {
                            equipData = oneLvEquipList[1];
                        }
                        else if ((int)EquipType.EquipType_CiFu == i)
                        {
                            equipData = oneLvEquipList[2];
                        }
                        else
                        {
                            continue;
                        }

                        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(equipData.GoodsID);
                        if (goodVO == null)
                        {
                            continue;
                        }
                        string equipName = (roleSex == 0 || (int)EquipType.EquipType_JiaKaiYi == i) ? goodVO.ResName : goodVO.ResName1;

                        if (LGQualityManager.LowMem || forceUseLowRes)
                        {
                            equipName = equipName.Insert(equipName.LastIndexOf('.'), "_Low");
                        }

                        string id = MuAssetManager.GetBundleID("Equip", equipName);
                        mPartDataArray[i] = new GoodsLoadData() { resID = id, data = equipData, vo = goodVO };
                        ++mPartCount;
                    }
                }
            }
            return mPartDataArray;
        }
    }
	
    /// <summary>
    /// PartCount is checked before PartDataArray is read, so it reflects the previous rebuild;
    /// reading the array then rebuilds it. The match is against the config row's ID, not the goods
    /// instance Id.
    /// </summary>
    public bool ContainsGoodsData(int GoodsID)
    {
        if (PartCount <= 0)
        {
            return false;
        }

        GoodsLoadData[] arr = PartDataArray;
        if (arr == null)
        {
            return false;
        }
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] == null)
            {
                continue;
            }
            if (arr[i].vo != null && arr[i].vo.ID == GoodsID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds three fake goods from fixed base ids plus 10000 times the original occupation. For
    /// example, occupation 2 and sex 0 give body 120101, head 120401 and CiFu 120201; a non-zero
    /// sex uses body 100131 + 20000 = 120131.
    /// </summary>
    List<GoodsData> GetOneLvEquipGoodsDataList(int occupation, int sex)
    {
        List<GoodsData> result = new List<GoodsData>();

        // The parameter is mapped through CalcOriginalOccupationID before the base is computed;
        // the class's occupation field is not changed here.
        occupation = (int)Global.CalcOriginalOccupationID(occupation);

        int kajiaGoodsId = (sex == 0) ? 100101 : 100131;
        int levelBase = 10000 * occupation;

        result.Add(GoodsManager.GetFakeEquipGoodsData(kajiaGoodsId + levelBase, 0));
        result.Add(GoodsManager.GetFakeEquipGoodsData(100401 + levelBase, 0));
        result.Add(GoodsManager.GetFakeEquipGoodsData(100201 + levelBase, 0));

        return result;
    }

    /// <summary>
    /// Replaces goodsDataList with goods ids from UnifyModelVO.GetGoodsIds(200, ...). Only the
    /// first goods is built with the extra argument 1. The occupation field is overwritten with its
    /// original id, and later reads use that value.
    /// </summary>
    public void InitPKKingGoodsList()
    {
        goodsDataList = new List<GoodsData>();

        occupation = (int)Global.CalcOriginalOccupationID(occupation);
        List<int> goodIdList = UnifyModelVO.GetGoodsIds(200, occupation);
        for(int i = 0; i < goodIdList.Count; i++)
        {
            if(i == 0)
            {
                goodsDataList.Add(GoodsManager.GetFakeEquipGoodsData(goodIdList[i], 0, 1));
            }
            else
            {
                goodsDataList.Add(GoodsManager.GetFakeEquipGoodsData(goodIdList[i], 0));
            }
        }
    }
    //4阶装备
    public void InitBattleGoodsList(int side)
    {
        goodsDataList = new List<GoodsData>();
		
        occupation = (int)Global.CalcOriginalOccupationID(occupation);
        // For occupation 1, non-zero sex and side 1, the body id is 100104 + 10000 + 30 + 2 =
        // 110136. Side 1 also picks 101106 instead of 101105 for the last item, and sex changes
        // only the body id.
        var levelBase = 10000 * occupation;
        var sex = (roleSex == 0) ? 0 : 30;
        var addLevel = (side == 1) ? 2 : 0;
		
        goodsDataList.Add(GoodsManager.GetFakeEquipGoodsData(100104 + levelBase + sex + addLevel, 0));//开甲
        goodsDataList.Add(GoodsManager.GetFakeEquipGoodsData(100404 + levelBase + addLevel, 0));//罩具
        goodsDataList.Add(GoodsManager.GetFakeEquipGoodsData(100204 + levelBase + addLevel, 0));//次辅
        var HalfGodEquip = (side == 1) ? 101106 : 101105;
        goodsDataList.Add(GoodsManager.GetFakeEquipGoodsData(HalfGodEquip + levelBase, 0));//客户端自己制造的半神器

    }

    public void InitWZXGGoodsList(int side)
    {
        // Like InitPKKingGoodsList but with type 205, and every goods is built without the extra
        // argument.
        goodsDataList = new List<GoodsData>();

        occupation = (int)Global.CalcOriginalOccupationID(occupation);
        List<int> goodIdList = UnifyModelVO.GetGoodsIds(205, occupation) ;
        for (int i = 0; i < goodIdList.Count; i++)
        {
            goodsDataList.Add(GoodsManager.GetFakeEquipGoodsData(goodIdList[i], 0));
        }
    }
}
