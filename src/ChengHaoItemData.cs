/*
 * Wraps a title ID with its optional goods and orders titles for display. Entries that have goods
 * come first, then lower sort values, where being worn or having an active attribute subtracts a
 * large constant from the ID.
 */
using System;
using Server.Data;

public class ChengHaoItemData : IComparable
{
    public int ID;
    public GoodsData data;

    public ChengHaoItemData()
    {
    }

    /// <summary>
    /// Passing an ID also stores it in ID; -1 reads the stored one.
    /// </summary>
    public ChengHaoVO GetStaticData(int id = -1)
    {
        if (id == -1)
        {
            id = ID;
        }
        else
        {
            ID = id;
        }
        return ConfigVO<ChengHaoVO>.Instance.GetData(id);
    }

    private int SortVal(ChengHaoVO vo)
    {
        int sortValue = vo.ID;
        if (ChengHaoDataManager._IsPeiDai(vo.ID))
        {
            sortValue -= 0x3b9aca00;
        }
        if (ChengHaoDataManager.IsAttributeActive(vo.ID))
        {
            sortValue -= 0xf4240;
        }
        return sortValue;
    }

    public int CompareTo(object obj)
    {
        ChengHaoItemData data = obj as ChengHaoItemData;
        if ((this.data != null) && (data.data == null))
        {
            return -1;
        }
        if ((this.data == null) && (data.data != null))
        {
            return 1;
        }
        ChengHaoVO staticData = this.GetStaticData(-1);
        ChengHaoVO otherStaticData = data.GetStaticData(-1);
        int thisSortValue = this.SortVal(staticData);
        int otherSortValue = this.SortVal(otherStaticData);
        return (thisSortValue - otherSortValue);
    }
}
