using System.Collections.Generic;
using Server.Data;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        /// <summary>
        /// The goods a tip shows: the role's own piece by its database ID, else the inspected
        /// role's, else one made from the goods ID.
        /// </summary>
        public static GoodsData GetShowGoodsDataBy(long goodsDbID, int goodsOwner, int goodsID)
        {
            GoodsData gd = null;
            if (goodsDbID > 0)
            {
                gd = FindGoodsByDbID(RoleGoods, goodsDbID);
                if (gd == null && GData.OtherRoleData != null)
                {
                    gd = FindGoodsByDbID(GData.OtherRoleData.GoodsDataList, goodsDbID);
                }
            }
            if (gd == null && goodsID > 0)
            {
                gd = GoodsManager.GetDummyGoodsData(goodsID);
            }
            return gd;
        }

        private static GoodsData FindGoodsByDbID(List<GoodsData> goods, long dbID)
        {
            if (goods == null)
            {
                return null;
            }
            for (int i = 0; i < goods.Count; i++)
            {
                if (goods[i] != null && goods[i].Id == dbID)
                {
                    return goods[i];
                }
            }
            return null;
        }
    }
}
