/*
 * Holds one resource-retrieval entry for the welfare page. InitData copies the server
 * ResourceGetInfo, then builds the reward list res and the two costs. Currency rewards are the
 * server amounts scaled by a percentage from the ZiYuanZhaoHuiPer system parameter, chosen by the
 * index passed to InitData, followed by the gem and the raw goods list. GetStaticData and
 * GetResName look up the config row for ID, which InitData takes from the resource type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Plain data holder; InitData must run before res, the costs or ID hold server values.
/// </summary>
public class FuLiPartZiYuanItemData
{
    public int ID = -1;                         //资源ID
    public ResourceGetInfo resourceInfo;        //资源可获得奖励的信息
    public List<string> res = new List<string>();			//奖励物品列表
    public long needCountGold;						// 消耗元宝列表
    public long needCountDiamond;						// 消耗砖石列表
    public int leftCount;                       //剩余可找回的次数
    public FuLiPartZiYuanItemData()
    {
       
    }

    /// <summary>
    /// An id of 0 means use the stored ID; any other id replaces ID before the lookup, so
    /// GetStaticData(5) also changes the entry's ID to 5.
    /// </summary>
    public FuLiZiYuanVO GetStaticData(int id = 0)
    {
        if (id == 0)
        {
            id = ID;
        }
        else
        {
            ID = id;
        }

        FuLiZiYuanVO data = ConfigVO<FuLiZiYuanVO>.Instance.GetData(id);
        if (data != null)
            return data;
        return null;
        
       
    }  

    public string GetResName()
    {
        FuLiZiYuanVO data = GetStaticData(0);
        if (data != null)
            return data.name;
        return string.Empty;
    }

    /// <summary>
    /// ID and leftCount are copied before LoadResource, which reads both resourceInfo and ID; index
    /// picks the scaling percentage.
    /// </summary>
    public void InitData(ResourceGetInfo info,int index)
    {
        resourceInfo = info;
        ID = info.type;
        leftCount = info.leftCount;
        LoadResource(index);
        GetCostNum(info);
    }

    /// <summary>
    /// Rebuilds res from scratch; each currency entry is a goods string of item ID, count and flags
    /// ending in a caret.
    /// </summary>
    private void LoadResource(int paramIndex)
    {
        res.Clear();

        float plus = 0;
        // The parameter holds two whole percentages split by a comma, e.g. 50,100 gives 0.5 for
        // index 0 and 1.0 for any other index; any other form leaves plus at 0, making every
        // currency count 0.
        string paramS = ConfigSystemParam.GetSystemParamByName("ZiYuanZhaoHuiPer");
        if (!paramS.Equals(string.Empty) && paramS.Contains(","))
        {
            string[] strTemp = paramS.Split(',');
            float paramValue1 = 0;
            float paramValue2 = 0;
            if (strTemp != null && strTemp.Length == 2)
            {
                paramValue1 = Global.SafeConvertToInt32(strTemp[0]) * 0.01f;
                paramValue2 = Global.SafeConvertToInt32(strTemp[1]) * 0.01f;

                if (paramIndex == 0)
                    plus = paramValue1;
                else
                    plus = paramValue2;
            }
        }

        int type = 0;
        long count = 0;

        if (resourceInfo.exp > 0)
        {
            type = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.Exp);
            // Counts are truncated toward zero, e.g. 999 exp at 0.5 gives 499.
            count = (long)(resourceInfo.exp * plus);

            res.Add(TMTools.GetString(new object[] { type, ",", count, ",0,0,0,0,0", "^" }));
        }

        if (resourceInfo.bindGold > 0)
        {
            type = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.TongQian);
            count = (long)(resourceInfo.bindGold * plus);

            res.Add(TMTools.GetString(new object[] { type, ",", count, ",0,0,0,0,0", "^" }));
        }        

        if (resourceInfo.chengjiu > 0)
        {
            type = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.ChengJiu);
            count = (long)(resourceInfo.chengjiu * plus);

            res.Add(TMTools.GetString(new object[] { type, ",", count, ",0,0,0,0,0", "^" }));
        }

        if (resourceInfo.shengwang > 0)
        {
            type = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.ShengWang);
            count = (long)(resourceInfo.shengwang * plus);

            res.Add(TMTools.GetString(new object[] { type, ",", count, ",0,0,0,0,0", "^" }));
        }

        if (resourceInfo.zhangong > 0)
        {
            type = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.ZhanGong);
            count = (long)(resourceInfo.zhangong * plus);

            res.Add(TMTools.GetString(new object[] { type, ",", count, ",0,0,0,0,0", "^" }));
        }

        if (resourceInfo.bindDiamond > 0)
        {
            type = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.BindYuanBao);
            count = (long)(resourceInfo.bindDiamond * plus);

            res.Add(TMTools.GetString(new object[] { type, ",", count, ",0,0,0,0,0", "^" }));
        }

        if (resourceInfo.yuanSuFenMo > 0)
        {
            type = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.HunJing);
            count = (long)(resourceInfo.yuanSuFenMo * plus);

            res.Add(TMTools.GetString(new object[] { type, ",", count, ",0,0,0,0,0", "^" }));
        }

        if (resourceInfo.lingLi > 0)
        {
            type = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.GodHeadLingLi);
            count = (long)(resourceInfo.lingLi * plus);

            res.Add(TMTools.GetString(new object[] { type, ",", count, ",0,0,0,0,0", "^" }));
        }

        if (resourceInfo.gemID > 0)
        {
            GoodVO item = ConfigVO<GoodVO>.Instance.GetData(resourceInfo.gemID);
            if (item != null)
            {
                // The gem count is used unscaled, and its string carries 1 in the flag after the
                // count where currencies carry 0.
                res.Add(TMTools.GetString(new object[] { item.ID, ",", resourceInfo.gemCount, ",1,0,0,0,0", "^" }));
            }
        }

        // Goods entries are split on the vertical bar and added as given, without scaling.
        if (resourceInfo.strGoodsList != string.Empty)
        {
            string[] items = resourceInfo.strGoodsList.Split('|');
            if (items != null)
            { 
                for (int i = 0; i < items.Length; i++)
                {
                    string[] data = items[i].Split(',');
                    if (data != null)
                    {
                        int id = 0;

                        int.TryParse(data[0], out id);

                        // For resource type 32, goods entries whose ID matches the GodHeadLingLi
                        // currency item are dropped, so that item appears only through the scaled
                        // lingLi amount above.
                        if (ID == 32 && id == UIHelper.GetGoodIDByCurrencyType(MoneyTypes.GodHeadLingLi))
                            continue;

                        res.Add(items[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both costs are reset first, so a null info leaves them at 0.
    /// </summary>
    public void GetCostNum(ResourceGetInfo resInfo)
    {
        needCountDiamond = 0;
        needCountGold = 0;

        if (resInfo == null)
            return;

        needCountDiamond = resInfo.needZuanShi;
        needCountGold = resInfo.needGolds;
    }
}
