/*
 * Holds one row of a pet group table read from XML, plus static queries over every row held by
 * ConfigVO<PetGroupPropertyVO>. CopyFrom fills the row's fields and turns the comma-separated
 * NeedPetID text into NeedPetIdList with repeats dropped. GetActivate returns the rows whose
 * NeedPetID names a given goods ID. GetJiHuo returns the rows whose listed IDs are all among the
 * GoodsID values in Global.Data.equipPet. GetDataList copies every row into a new list. The
 * queries read the table as it stands when they are called.
 */
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using Mellalia.Xml;

public class PetGroupPropertyVO : TableVO
{
    /// <summary>
    /// 需要的的Id
    /// </summary>
    public string NeedPetID;
    /// <summary>
    /// 属性1
    /// </summary>
    public string Property1;
    /// <summary>
    /// 属性2
    /// </summary>
    public string Property2;
    /// <summary>
    /// 是否联动
    /// </summary>
    public int IsTogether;
    /// <summary>
    /// 奖励的属性1
    /// </summary>
    public string AwarkProperty1;
    /// <summary>
    /// 组合Id名字
    /// </summary>
    public string GroupName;
    /// <summary>
    /// 战力
    /// </summary>
    public int ZhanLi;
    /// <summary>
    /// 达成奖励后组合Id名字
    /// </summary>
    public string AwarkGroupName;
    /// <summary>
    /// 达成奖励后战力
    /// </summary>
    public int AwarkZhanLi;


    /// <summary>
    /// 需要的宠物ID列表
    /// </summary>
    public List<int> NeedPetIdList = new List<int>();

    /// <summary>
    /// 解析XML文件中的每一条记录
    /// </summary>
    /// <param name="xml"></param>
    public override void CopyFrom(XElement xml)
    {
        // The base TableVO parsing runs first; unlike PetLevelUpVO and PetSealVO, this class does
        // not assign ID itself.
        base.CopyFrom(xml);
        xml.ParseStr("NeedPetID", ref NeedPetID);
        xml.ParseStr("Property1", ref Property1);
        xml.ParseStr("Property2", ref Property2);
        xml.ParseInt("IsTogether", ref IsTogether);
        xml.ParseStr("AwarkProperty1", ref AwarkProperty1);
        xml.ParseStr("GroupName", ref GroupName);
        xml.ParseInt("ZhanLi", ref ZhanLi);
        xml.ParseStr("AwarkGroupName", ref AwarkGroupName);
        xml.ParseInt("AwarkZhanLi", ref AwarkZhanLi);
        // Each comma-separated piece goes through int.Parse, so an empty piece (as in "101,,102"
        // or a trailing comma) or a non-numeric one throws FormatException out of CopyFrom.
        // Repeats are kept once: "101,102,101" yields [101, 102].
        if (!string.IsNullOrEmpty(NeedPetID))
        {
            string[] array = NeedPetID.Split(",".ToCharArray());
            if (array != null && array.Length > 0)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    int needPetId = int.Parse(array[i]);
                    if (!NeedPetIdList.Contains(needPetId))
                    {
                        NeedPetIdList.Add(needPetId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据记录Id获取数据记录
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static PetGroupPropertyVO GetDataByID(int id)
    {
        return ConfigVO<PetGroupPropertyVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 获取所有记录的遍历器
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, PetGroupPropertyVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<PetGroupPropertyVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// 获取记录总数
    /// </summary>
    public static int TotalCount
    {
        get { return ConfigVO<PetGroupPropertyVO>.Instance.GetData().Count; }
    }

    /// <summary>
    /// Collects every row whose NeedPetID contains goodsId. A row is added once per matching piece,
    /// so NeedPetID "5,5" with goodsId 5 puts that row in the result twice. A malformed piece in
    /// any row throws from int.Parse.
    /// </summary>
    public static ListView<PetGroupPropertyVO> GetActivate(int goodsId)
    {
        ListView<PetGroupPropertyVO> dics = new ListView<PetGroupPropertyVO>();
        var enumCrystalData = ConfigVO<PetGroupPropertyVO>.Instance.GetData().GetEnumerator();
        while (enumCrystalData.MoveNext())
        {
            var kv = enumCrystalData.Current;
            // This re-splits the raw string rather than using NeedPetIdList, so an empty NeedPetID
            // is skipped before parsing.
            if (string.IsNullOrEmpty(kv.Value.NeedPetID))
            {
                continue;
            }
            string[] idArrys = kv.Value.NeedPetID.Split(",".ToCharArray());
            foreach(string idStr in idArrys)
            {
                if (int.Parse(idStr) == goodsId)
                {
                    dics.Add(enumCrystalData.Current.Value);
                }
            }
        }
        return dics;
    }

    /// <summary>
    /// Gathers the distinct GoodsID values of the equipped pets first. A null or empty equipPet
    /// leaves that set empty, so no row can qualify and the result is empty.
    /// </summary>
    public static ListView<PetGroupPropertyVO> GetJiHuo()
    {
        ListView<PetGroupPropertyVO> dics = new ListView<PetGroupPropertyVO>();
        List<int> idArrys = new List<int>();
        if (Global.Data.equipPet != null && Global.Data.equipPet.Count > 0)
        {
            foreach (Server.Data.GoodsData good in Global.Data.equipPet)
            {
                if (!idArrys.Contains(good.GoodsID))
                {
                    idArrys.Add(good.GoodsID);
                }
            }
        }

        var enumCrystalData = ConfigVO<PetGroupPropertyVO>.Instance.GetData().GetEnumerator();
        while (enumCrystalData.MoveNext())
        {
            var kv = enumCrystalData.Current;
            if (string.IsNullOrEmpty(kv.Value.NeedPetID))
            {
                continue;
            }
            string[] needIdArrys = kv.Value.NeedPetID.Split(",".ToCharArray());
            List<int> joinIds = new List<int>();
            for (int i = 0; i < needIdArrys.Length; i++)
            {
                int petId = int.Parse(needIdArrys[i]);
                if (idArrys.Contains(petId))
                {
                    joinIds.Add(petId);
                }
            }
            // A row qualifies only when every piece of its NeedPetID matched an equipped ID. The
            // comparison uses the raw piece count: "101,102" with only 101 equipped gives 1
            // against 2 and is skipped, while "101,101" with 101 equipped gives 2 against 2 and
            // qualifies.
            if (joinIds.Count > 0 && joinIds.Count == needIdArrys.Length)
            {
                dics.Add(enumCrystalData.Current.Value);
            }
        }
        return dics;
    }

    /// <summary>
    /// Adding to or removing from the returned list leaves the table's own collection unchanged;
    /// the rows themselves are the same objects.
    /// </summary>
    public static ListView<PetGroupPropertyVO> GetDataList()
    {
        ListView<PetGroupPropertyVO> dics = new ListView<PetGroupPropertyVO>();
        var enumCrystalData = ConfigVO<PetGroupPropertyVO>.Instance.GetData().GetEnumerator();
        while (enumCrystalData.MoveNext())
        {
            dics.Add(enumCrystalData.Current.Value);
        }
        enumCrystalData.Dispose();

        return dics;
    }
}
