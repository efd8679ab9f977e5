using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        /// <summary>
        /// Quality 4 and above asks before it is sold or recycled.
        /// </summary>
        public const int ImportantGoodsQuality = 4;

        public static int GetGoodsQuality(int goodsID, GoodVO goodVO = null)
        {
            if (goodVO != null)
            {
                return goodVO.GoodsQuality;
            }
            return GoodVOLogic.GetGoodsQuality(goodsID);
        }

        /// <summary>
        /// The icon code of the table, or the goods ID where the table leaves it empty.
        /// </summary>
        public static string GetIconCode(GoodVO goodVO)
        {
            if (goodVO == null)
            {
                return string.Empty;
            }
            return string.IsNullOrEmpty(goodVO.IconCode) ? goodVO.ID.ToString() : goodVO.IconCode;
        }

        public static string GetGoodsImageURLFromIconCode(string iconCode, string rootPath = "NetImages/GameRes/")
        {
            return string.Format("{0}MU2Images/Goods/{1}.png", rootPath, iconCode);
        }

        private static List<GoodsData> RoleGoods
        {
            get { return Global.Data != null && Global.Data.roleData != null ? Global.Data.roleData.GoodsDataList : null; }
        }

        /// <summary>
        /// The worn piece of the category in the slot of that hand (any slot for handType -1),
        /// leaving out except.
        /// </summary>
        public static GoodsData FindUsingEuip(int category, int handType = -1, GoodsData except = null)
        {
            List<GoodsData> goods = RoleGoods;
            if (goods == null)
            {
                return null;
            }
            int bagIndex = handType < 0 ? -1 : FindEquipBagIndex(category, handType);
            for (int i = 0; i < goods.Count; i++)
            {
                GoodsData gd = goods[i];
                if (gd == null || gd.Using <= 0 || gd == except)
                {
                    continue;
                }
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                if (vo == null || vo.Categoriy != category)
                {
                    continue;
                }
                if (bagIndex < 0 || gd.BagIndex == bagIndex)
                {
                    return gd;
                }
            }
            return null;
        }

        /// <summary>
        /// The slot a worn piece takes: the hand for weapons and rings, 0 for everything else.
        /// </summary>
        public static int FindEquipBagIndex(int category, int handType)
        {
            if (handType == (int)HandTypes.YouShou)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// The worn weapons that a weapon of this action and hand type has to replace: a
        /// two-handed one (or one that cannot be held with the other) takes both hands.
        /// </summary>
        public static List<GoodsData> FindWuQi(int category, int actionType, int handType)
        {
            List<GoodsData> result = new List<GoodsData>();
            List<GoodsData> goods = RoleGoods;
            if (goods == null)
            {
                return result;
            }
            for (int i = 0; i < goods.Count; i++)
            {
                GoodsData gd = goods[i];
                if (gd == null || gd.Using <= 0)
                {
                    continue;
                }
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                if (vo == null || !IsWeaponCategory(vo.Categoriy))
                {
                    continue;
                }
                if (handType == (int)HandTypes.ZuoYouShou || vo.HandType == (int)HandTypes.ZuoYouShou
                    || gd.BagIndex == FindEquipBagIndex(category, handType) || !CanCoexist(actionType, handType, gd))
                {
                    result.Add(gd);
                }
            }
            return result;
        }

        public static bool IsWeaponCategory(int category)
        {
            return category >= 11 && category <= 25;
        }

        /// <summary>
        /// The worn pieces of the category; allHands false keeps only the first one found.
        /// </summary>
        public static List<GoodsData> FindEquip(int category, bool allHands)
        {
            List<GoodsData> result = new List<GoodsData>();
            List<GoodsData> goods = RoleGoods;
            if (goods == null)
            {
                return result;
            }
            for (int i = 0; i < goods.Count; i++)
            {
                GoodsData gd = goods[i];
                if (gd == null || gd.Using <= 0)
                {
                    continue;
                }
                if (GoodVOLogic.GetCategoriyByGoodsID(gd.GoodsID) == category)
                {
                    result.Add(gd);
                    if (!allHands)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mount equipment has categories of its own, so its worn pieces are found as any other.
        /// </summary>
        public static List<GoodsData> FindMountEquip(int category)
        {
            return FindEquip(category, true);
        }

        /// <summary>
        /// Whether a weapon of this action and hand type can be held beside the worn one: one hand
        /// each, and the same kind of weapon.
        /// </summary>
        public static bool CanCoexist(int actionType, int handType, GoodsData other, int occupation = -1)
        {
            if (other == null)
            {
                return true;
            }
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(other.GoodsID);
            if (vo == null)
            {
                return true;
            }
            if (handType == (int)HandTypes.ZuoYouShou || vo.HandType == (int)HandTypes.ZuoYouShou)
            {
                return false;
            }
            return vo.ActionType == actionType;
        }

        /// <summary>
        /// The weapon state name that the riding and standing clips start with, empty for no
        /// weapon.
        /// </summary>
        public static string GetActionUpByGoodsType(int goodsID)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsID);
            if (vo == null || !IsWeaponCategory(vo.Categoriy) || vo.ActionType <= (int)WeaponStates.None)
            {
                return string.Empty;
            }
            return ((WeaponStates)vo.ActionType).ToString();
        }

        /// <summary>
        /// Goods that are not worn and have a sale price.
        /// </summary>
        public static bool CanSaleOutGoods(GoodsData gd)
        {
            if (gd == null || gd.Using > 0)
            {
                return false;
            }
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            return vo != null && vo.PriceOne > 0;
        }

        public static bool IsImportantGoods(int goodsID)
        {
            return GetGoodsQuality(goodsID) >= ImportantGoodsQuality;
        }

        /// <summary>
        /// Goods cannot be used while the role is dead or changing maps.
        /// </summary>
        public static bool IsDisableUsingGoods()
        {
            if (Global.Data == null || Global.Data.roleData == null)
            {
                return true;
            }
            return Global.Data.roleData.NewLifeV <= 0 || Global.Data.WaitingForMapChange;
        }

    }
}
