using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

/// <summary>
/// The shops of the game store: the list of shops, the goods of the shop last asked for, and the
/// cross-server store. Windows listen for a new shop list through AddShopInfoChangeListener.
/// </summary>
public class GameStore
{
    public enum StoreType
    {
        None = 0,
        ZuanShiStore = 1,
        Store_ZuanShiStore = 2,
        Store_BindZuanShiStore = 3,
        Store_SpriteStore = 4,
        Store_SpriteTempStore = 5,
        Store_WarriorStore = 6,
        Store_ZhanMengStore = 600,
        Store_HunJingStore = 8,
        Store_LuckyStore = 9,
        Store_QiYuStore = 10,
        Store_VipGiftStore = 11,
    }

    private static GameStore _instance;
    public static GameStore instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameStore();
            }
            return _instance;
        }
    }

    private Action m_ShopInfoChange;
    private AllShopInfoData m_AllShopInfo;

    /// <summary>
    /// Goods of the shop last asked for through RequestStoreDataList.
    /// </summary>
    public RespondFreshShopItemsData storeData = new RespondFreshShopItemsData();

    /// <summary>
    /// Goods of the cross-server store.
    /// </summary>
    public RespondKFSecretStoreData kuaFuStoreData = new RespondKFSecretStoreData();

    /// <summary>
    /// The list of shops. Setting it tells the listeners.
    /// </summary>
    public AllShopInfoData AllShopInfo
    {
        get
        {
            return m_AllShopInfo;
        }
        set
        {
            m_AllShopInfo = value;
            if (m_ShopInfoChange != null)
            {
                m_ShopInfoChange();
            }
        }
    }

    /// <summary>
    /// Whether any shop of the list is open now.
    /// </summary>
    public bool HasStoreOpen
    {
        get
        {
            if (m_AllShopInfo == null || m_AllShopInfo.ShopInfoList == null)
            {
                return false;
            }
            for (int i = 0; i < m_AllShopInfo.ShopInfoList.Count; i++)
            {
                if (m_AllShopInfo.ShopInfoList[i].OpenVal > 0 && IsStoreInTime(m_AllShopInfo.ShopInfoList[i]))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void AddShopInfoChangeListener(Action listener)
    {
        m_ShopInfoChange -= listener;
        m_ShopInfoChange += listener;
    }

    public void RemoveShopInfoChangeListener(Action listener)
    {
        m_ShopInfoChange -= listener;
    }

    /// <summary>
    /// Asks the server for the list of shops.
    /// </summary>
    public static void RequestAllShopData()
    {
        GameInstance.Game.GetAllShopInfo();
    }

    /// <summary>
    /// A shop with no open time is always open; otherwise the server time (seconds since 1970)
    /// must lie within OpenBeginTime and OpenEndTime, a bound of 0 or less being none.
    /// </summary>
    public static bool IsStoreInTime(ShopInfoData shopInfo)
    {
        if (shopInfo == null)
        {
            return false;
        }
        long now = (long)(Global.GetCorrectDateTime() - Global.DateTime1970).TotalSeconds;
        if (shopInfo.OpenBeginTime > 0 && now < shopInfo.OpenBeginTime)
        {
            return false;
        }
        if (shopInfo.OpenEndTime > 0 && now > shopInfo.OpenEndTime)
        {
            return false;
        }
        return true;
    }

    public ShopInfoData GetShopInfoData(int shopId)
    {
        if (m_AllShopInfo == null || m_AllShopInfo.ShopInfoList == null)
        {
            return null;
        }
        for (int i = 0; i < m_AllShopInfo.ShopInfoList.Count; i++)
        {
            if (m_AllShopInfo.ShopInfoList[i].Id == shopId)
            {
                return m_AllShopInfo.ShopInfoList[i];
            }
        }
        return null;
    }

    public void RequestStoreDataList(StoreType storeType)
    {
        GameInstance.Game.GetGameStoreData((int)storeType);
    }

    public void RequestKuaFuStoreDataList()
    {
        GameInstance.Game.GetKuaFuGameStoreData();
    }

    public void RequestZhiGouHuoDongDataList()
    {
        GameInstance.Game.RequestZhiGouHuoDongList();
    }

    public void RequestCanBuyZhiGouItem(int id)
    {
        GameInstance.Game.RequestCanBuyZhiGouItem(id);
    }

    public KFSecretStoreData GetKuaFuStoreDataByMallID(int mallId)
    {
        if (kuaFuStoreData == null || kuaFuStoreData.commoditys == null)
        {
            return null;
        }
        for (int i = 0; i < kuaFuStoreData.commoditys.Count; i++)
        {
            if (kuaFuStoreData.commoditys[i].NewMallID == mallId)
            {
                return kuaFuStoreData.commoditys[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The offers of a goods in the loaded shop goods; with a store type other than None, only
    /// when that shop is the one loaded. Null when there is none.
    /// </summary>
    public List<ShopGoodsInfoMini> GetFrequentlyUseGoods(int goodsId, StoreType storeType)
    {
        if (storeData == null || storeData.shopItemDatas == null)
        {
            return null;
        }
        if (storeType != StoreType.None && storeData.nShopType != (int)storeType)
        {
            return null;
        }
        List<ShopGoodsInfoMini> goods = null;
        for (int i = 0; i < storeData.shopItemDatas.Count; i++)
        {
            ShopItemData item = storeData.shopItemDatas[i];
            if (item.goodsInfo != null && item.goodsInfo.GoodsID == goodsId)
            {
                if (goods == null)
                {
                    goods = new List<ShopGoodsInfoMini>();
                }
                goods.Add(MakeGoodsInfoMini(item));
            }
        }
        return goods;
    }

    /// <summary>
    /// The offer of a goods under the given sale row in the loaded shop goods, or null.
    /// </summary>
    public ShopGoodsInfoMini GetFrequentlyUseGoods(int goodsId, int salesId)
    {
        if (storeData == null || storeData.shopItemDatas == null)
        {
            return null;
        }
        for (int i = 0; i < storeData.shopItemDatas.Count; i++)
        {
            ShopItemData item = storeData.shopItemDatas[i];
            if (item.SalesID == salesId && item.goodsInfo != null && item.goodsInfo.GoodsID == goodsId)
            {
                return MakeGoodsInfoMini(item);
            }
        }
        return null;
    }

    private static ShopGoodsInfoMini MakeGoodsInfoMini(ShopItemData item)
    {
        ShopGoodsInfoMini mini = new ShopGoodsInfoMini();
        mini.SalesID = item.SalesID;
        mini.NewMallID = item.ShopDataID;
        mini.MoneyType = item.goodsInfo.MoneyType;
        mini.Price = item.goodsInfo.Price;
        return mini;
    }
}
