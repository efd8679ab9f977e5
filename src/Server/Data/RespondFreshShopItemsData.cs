/*
 * Shop reply with a shop type, its item list and a filter over that list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RespondFreshShopItemsData
    {
        [ProtoMember(1)]
        public int nShopType;
        [ProtoMember(2)]
        public List<ShopItemData> shopItemDatas;

        /// <summary>
        /// The items of the shop that sit on the sub-tab fenYeID (ShangChengFenYeVO.FenYeID).
        /// </summary>
        public List<ShopItemData> GetFenYeItemDataList(int fenYeID)
        {
            // A new list on every call, so callers may change it without touching shopItemDatas,
            // though the items themselves are shared. Order is kept, and a null source or no match
            // gives an empty list, never null.
            List<ShopItemData> list = new List<ShopItemData>();
            if (shopItemDatas == null)
            {
                return list;
            }
            for (int i = 0; i < shopItemDatas.Count; i++)
            {
                if (shopItemDatas[i].FenYeID == fenYeID)
                {
                    list.Add(shopItemDatas[i]);
                }
            }
            return list;
        }
    }
}
