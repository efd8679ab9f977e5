/*
 * Drinks potions for life and magic on their own. Each stat below its set percentage uses the
 * first potion held, then waits until the stat recovers before drinking again. With nothing held
 * and auto-buy on, it buys the first listed item.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        /// <summary>
        /// 自动喝药：生命(魔法)低于设置的百分比(LifeLessThanX、MagicLessThanX)时，用背包里有的第一种药
        /// (系统参数 AutoAddLifeVGoodsIDs、AutoAddMagicVGoodsIDs 的顺序)；喝过一次后，回到百分比以上才再喝；
        /// 背包里没有药时，设置了自动买药(AutoBuyDrug)就买第一种
        /// </summary>
        private void AutoDrinkOptions()
        {
            // Both ID lists are loaded together on the first call. Only the life list being null
            // is checked.
            if (null == AutoDrinkAddLifeVGoodsIDs)
            {
                AutoDrinkAddLifeVGoodsIDs = ConfigSystemParam.GetSystemParamIntArrayByName("AutoAddLifeVGoodsIDs", ',');
                AutoDrinkAddMagicVGoodsIDs = ConfigSystemParam.GetSystemParamIntArrayByName("AutoAddMagicVGoodsIDs", ',');
            }
            RoleData roleData = Global.Data.roleData;
            LocalAutoFightData autoFightData = Global.Data.AutoFightData;

            // Compares percentages without dividing. With max life 2000 and LifeLessThanX 30, it
            // fires when life*100 < 60000, that is, when life is below 600.
            if (roleData.NewLifeV * 100 < roleData.NewMaxLifeV * autoFightData.LifeLessThanX)
            {
                if (CanAutoDrinkBlood)
                {
                    if (AutoDrinkGoods(AutoDrinkAddLifeVGoodsIDs))
                    {
                        // Only a successful drink turns the flag off. After a purchase the flag
                        // stays on, so the next call tries to drink again.
                        CanAutoDrinkBlood = false;
                    }
                    else if (autoFightData.AutoBuyDrug && null != AutoDrinkAddLifeVGoodsIDs)
                    {
                        BuyGoodsId(AutoDrinkAddLifeVGoodsIDs[0]);
                    }
                }
            }
            else
            {
                // Drinking is allowed again once life is at or above the threshold.
                CanAutoDrinkBlood = true;
            }

            if (roleData.MagicV * 100L < roleData.MaxMagicV * (long)autoFightData.MagicLessThanX)
            {
                if (CanAutoDrinkMagic)
                {
                    if (AutoDrinkGoods(AutoDrinkAddMagicVGoodsIDs))
                    {
                        CanAutoDrinkMagic = false;
                    }
                    else if (autoFightData.AutoBuyDrug && null != AutoDrinkAddMagicVGoodsIDs)
                    {
                        BuyGoodsId(AutoDrinkAddMagicVGoodsIDs[0]);
                    }
                }
            }
            else
            {
                CanAutoDrinkMagic = true;
            }
        }

        /// <summary>
        /// 用背包里有的第一种药，没有时返回 false
        /// </summary>
        private bool AutoDrinkGoods(int[] goodsIDs)
        {
            if (null == goodsIDs)
            {
                return false;
            }
            // The list order is the priority: the first ID found in the bag wins, and one item is
            // used per call.
            for (int i = 0; i < goodsIDs.Length; i++)
            {
                GoodsData goodsData = GoodsManager.GetGoodsDataByID(goodsIDs[i]);
                if (null != goodsData)
                {
                    GoodsManager.ToUseGoods(goodsData, false);
                    return true;
                }
            }
            return false;
        }
    }
}
