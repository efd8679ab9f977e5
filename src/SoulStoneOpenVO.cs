/*
 * Holds one row of the soul-stone slot opening table. The row's ID attribute lands in PosID, and
 * the dictionary key combines PosID and GuardSlotID, so rows sharing a table ID stay distinct when
 * GuardSlotID differs.
 */
using ProtoBuf;
using AldaRix.Common;

/// <summary>
/// 魂石开放表格
/// </summary>
public class SoulStoneOpenVO : TableVO
{
    /// <summary>
    /// 魂石ID
    /// </summary>
    public int PosID;

    /// <summary>
    /// 位置
    /// </summary>
    public int GuardSlotID;

    /// <summary>
    /// 攻守(1攻 2守)
    /// </summary>
    public int AttackOrDefense;

    /// <summary>
    ///开放等级
    /// </summary>
    public int OpenLevel;
    
    /// <summary>
    /// 消耗金币或物品ID
    /// </summary>
    public string OpenExpend;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref PosID);
        xml.ParseInt("GuardSlotID", ref GuardSlotID);

        // GuardSlotID must be parsed before this line. Example: PosID 3, GuardSlotID 2 gives key
        // 32. Keys stay unique only for GuardSlotID 0 to 9; PosID 1 with GuardSlotID 12 lands on
        // 22 like PosID 2 with GuardSlotID 2, and ParseXMLToVO keeps the later row.
        ID = PosID * 10 + GuardSlotID;
        xml.ParseInt("AttackOrDefense", ref AttackOrDefense);
        xml.ParseInt("OpenLevel", ref OpenLevel);
        xml.ParseStr("OpenExpend", ref OpenExpend);
    }

    public static SoulStoneOpenVO GetDataByID(int id)
    {
        return ConfigVO<SoulStoneOpenVO>.Instance.GetData(id);
    }

    /// <summary>
    /// Builds the same pos*10+index key as CopyFrom, so both must change together.
    /// </summary>
    public static SoulStoneOpenVO GetDataByID(int pos, int index)
    {
        return ConfigVO<SoulStoneOpenVO>.Instance.GetData(pos*10+index);
    }


    /// <summary>
    ///获取所有表数据的枚举类
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, SoulStoneOpenVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<SoulStoneOpenVO>.Instance.GetData().GetEnumerator();
    }
}
