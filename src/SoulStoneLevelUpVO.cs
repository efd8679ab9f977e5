/*
 * Holds one row of the soul-stone level-up table, keyed by ID but looked up by Quality and Level.
 * CopyFrom reads ID through the base class and then the cost columns. GetSoulStoneLevelUp scans
 * every loaded row and returns the first whose Quality and Level both match, or null.
 */
using ProtoBuf;
using AldaRix.Common;

/// <summary>
/// 魂石升级表格
/// </summary>
public class SoulStoneLevelUpVO : TableVO
{
    public int Quality; //品质

    public int Level; // 等级

    public int GoldCoinExpend; //金币消耗

    /// <summary>
    /// Kept as raw text; CopyFrom does not split it.
    /// </summary>
    public string GoodsExpend; //物品消耗

    public int SoulCurrencyExpend; //魂币消耗

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("Quality", ref Quality);
        xml.ParseInt("Level", ref Level);
        xml.ParseInt("GoldCoinExpend", ref GoldCoinExpend);
        xml.ParseStr("GoodsExpend", ref GoodsExpend);
        xml.ParseInt("SoulCurrencyExpend", ref SoulCurrencyExpend);
    }

    /// <summary>
    /// 根据ID获取表数据
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns></returns>
    public static SoulStoneLevelUpVO GetDataByID(int id)
    {
        return ConfigVO<SoulStoneLevelUpVO>.Instance.GetData(id);
    }

    /// <summary>
    ///获取所有表数据的枚举类
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, SoulStoneLevelUpVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<SoulStoneLevelUpVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// Linear scan over the whole table on each call; null means no row has that Quality and Level
    /// pair.
    /// </summary>
    public static SoulStoneLevelUpVO GetSoulStoneLevelUp(int quality, int level)
    {
        SoulStoneLevelUpVO levelupVo = null;
        var en = ConfigVO<SoulStoneLevelUpVO>.Instance.GetData().GetEnumerator();
        while (en.MoveNext())
        {
            if (en.Current.Value.Quality == quality && en.Current.Value.Level == level)
            {
                levelupVo = en.Current.Value;
                break;
            }
        }
        en.Dispose();
        return levelupVo;
    }
}
