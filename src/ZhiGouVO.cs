/*
 * Reads one platform's direct-purchase group from XML: an ID taken from a static counter, a
 * platform type string, a title, and one ZhiGouItemVO for each child element. The static lookups
 * first pick the group whose TypeID matches the current platform string. From that group they then
 * return either a single item by ID or all items of one type.
 */
using System;
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;

/// <summary>
/// 发行版长期直购道具
/// </summary>
public partial class ZhiGouVO : TableVO
{
    /// <summary>
    /// Shared by all instances and only ever incremented, which gives groups sequential IDs in load
    /// order.
    /// </summary>
    private static int count = 0;
    /// <summary>
    /// 渠道发行平台
    /// </summary>
    public string TypeID;

    /// <summary>
    /// 标题
    /// </summary>
    public string Title;


    /// <summary>
    /// 道具
    /// </summary>
    public DictionaryView<int, ZhiGouItemVO> AllItemVO = new DictionaryView<int, ZhiGouItemVO>(); 


    /// <summary>
    /// 构建
    /// </summary>
    public ZhiGouVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        // No ID attribute is read: the first group parsed gets ID 1, the second gets 2, and so on.
        // Parsing again in the same process continues from the last value instead of starting over
        // at 1.
        this.ID = count = count + 1;//ID从1开始
        xml.ParseStr("TypeID", ref this.TypeID);
        xml.ParseStr("Title", ref this.Title);
        if (xml.Children != null)
        {
            var list = xml.Elements();
            foreach (var child in list)
            {                
                ZhiGouItemVO itemVO = new ZhiGouItemVO();
                itemVO.CopyFrom(child);
                // Items are keyed by the ID each one read from its own element, so item IDs must
                // be unique within a group.
                this.AllItemVO.Add(itemVO.ID, itemVO);
            }
        }
    }

    /// <summary>
    /// 通过平台名字，查找渠道
    /// </summary>
    public static ZhiGouVO GetDataByPlate()
    {
        string plateType = string.Empty;
        //默认android平台
        plateType = "dl_android";

        if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            plateType = "dl_app";
        }


        // GetDataList is used only to confirm that the table is not empty. The search itself walks
        // the dictionary and returns the first group whose TypeID equals the platform string
        // exactly, and returns null when nothing matches.
        ListView<ZhiGouVO> datavo = ConfigVO<ZhiGouVO>.Instance.GetDataList();
        if (datavo != null && datavo.Count > 0)
        {
            using (var controlData = ConfigVO<ZhiGouVO>.Instance.GetData().GetEnumerator())
            {
                while (controlData.MoveNext())
                {
                    if (!string.IsNullOrEmpty(controlData.Current.Value.TypeID))
                    {
                        if (controlData.Current.Value.TypeID.Equals(plateType))
                            return controlData.Current.Value;
                    }
                }
            }
        }

        return null;
    }

    #region 获取直购描述
    public static ZhiGouItemVO GetZhiGouItemVOByID(int id)
    {
        // Resolves the platform group again on every call, and returns null when no group matches
        // or the item ID is absent.
        ZhiGouVO vo = GetDataByPlate();

        if (vo == null || vo.AllItemVO == null)
        {
            return null;
        }
        DictionaryView<int, ZhiGouItemVO> itemVo = vo.AllItemVO;

        if (itemVo == null || !itemVo.ContainsKey(id))
            return null;

        return itemVo[id];
    }
    #endregion

    #region 获取直购描述
    public static DictionaryView<int, ZhiGouItemVO> GetZhiGouVOByType(int type)
    {
        ZhiGouVO vo = GetDataByPlate();

        if (vo == null || vo.AllItemVO == null)
        {
            return null;
        }

        // A new dictionary holding only the group's items whose type equals the argument, keyed as
        // in AllItemVO. No matching item gives an empty dictionary, while a missing platform group
        // gives null.
        DictionaryView<int, ZhiGouItemVO> itemVo = new DictionaryView<int, ZhiGouItemVO>();
        using (var controlData= vo.AllItemVO.GetEnumerator())
        {
            while (controlData.MoveNext())
            {
                ZhiGouItemVO zhigouVo =  controlData.Current.Value;
                if (type == zhigouVo.type)
                    itemVo.Add(controlData.Current.Key, controlData.Current.Value);
            }        
        }
 

        return itemVo;
    }
    #endregion

};
