/*
 * Holds one gift entry's id, gain state and goods strings, and orders entries for a list.
 * GetStaticData resolves the config entry for the id from the type-0 config, and CompareTo uses
 * that entry as a tie-breaker after the gain state.
 */
using System;
using Server.Data;

public class FuLiGiftChongZhiItemData : IComparable
{
    private byte m_itemType;
    /// <summary>
    /// Starts as CanNotGain; CompareTo sorts on this value first.
    /// </summary>
    private OpenServerActiveGiftGainState m_GiftGainState = OpenServerActiveGiftGainState.CanNotGain;
    public int ID;
    public bool InitVal;

    public FuLiGiftChongZhiItemData() { }

    /// <summary>
    /// Passing -1 looks up the stored ID; any other value overwrites ID before the lookup. Returns
    /// null when the type-0 config, its item map or the key is missing.
    /// </summary>
    public FuLiChongZhiVO GetStaticData(int id = -1)
    {
        if (id == -1) id = ID;
        else ID = id;

        var t = ConfigVO<FuLiChongZhiTypeVO>.Instance.GetData(0);
        if (t != null && t.AllItemVO != null && t.AllItemVO.ContainsKey(id))
        {
            return t.AllItemVO[id];
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// A Gained entry always sorts after a non-Gained one, and other differing states sort by
    /// ascending enum value. Equal states fall back to ascending MinYuanBao from the config. The
    /// argument is cast with as, so an object of another type leaves r null.
    /// </summary>
    public int CompareTo(object obj)
    {
        var r = obj as FuLiGiftChongZhiItemData;

        FuLiChongZhiVO thisVO = this.GetStaticData(-1);
        FuLiChongZhiVO otherVO = r.GetStaticData(-1);

        if ((int)m_GiftGainState > (int)r.m_GiftGainState)
        {

            if (r.GiftGainState == OpenServerActiveGiftGainState.Gained)
                return -1;
            else
                return 1;
        }
        else if ((int)m_GiftGainState < (int)r.m_GiftGainState)
        {

            if (r.GiftGainState == OpenServerActiveGiftGainState.Gained)
                return -1;
            else if (this.GiftGainState == OpenServerActiveGiftGainState.Gained)
                return 1;
            else
                return -1;
        }
        else
        {

            // Returns 0 for equal MinYuanBao. Entries with a missing config entry sort first.
            if (thisVO == null || otherVO == null)
                return (thisVO == null ? 0 : 1) - (otherVO == null ? 0 : 1);
            return thisVO.MinYuanBao.CompareTo(otherVO.MinYuanBao);
        }
    }

    public byte ItemType
    {
        get { return this.m_itemType; }
        set { this.m_itemType = value; }
    }

    public OpenServerActiveGiftGainState GiftGainState
    {
        get { return this.m_GiftGainState; }
        set { this.m_GiftGainState = value; }
    }

    int TiaoJianValueInstance;
    public int TiaoJianValue
    {
        get { return TiaoJianValueInstance; }
        set { this.TiaoJianValueInstance = value; }
    }

    string _GoodsIDs=string.Empty;
    public string GoodsIDs
    {
        get
        {
            return _GoodsIDs;
        }
        set
        {
            _GoodsIDs = value;
        }
    }

    string _GoodsOne=string.Empty;
    public string GoodsOne
    {
        get
        {
            return _GoodsOne;
        }
        set
        {
           _GoodsOne = value;
        }
    }

    string _GoodsTwo=string.Empty;
    public string GoodsTwo
    {
        get
        {
            return _GoodsTwo;
        }
        set
        {
            _GoodsTwo = value;
        }
    }

    int _LingquFlag;
    public int LingquFlag
    {
        get
        {
            return _LingquFlag;
        }
        set
        {
            _LingquFlag = value;
        }
    }
}
