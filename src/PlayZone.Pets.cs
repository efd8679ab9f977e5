using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// The leader's pets as the pets' windows read them: those on battle (site 5000, Global.Data.equipPet, told as the
/// leader enters its map and as the pets' window asks them), those in the pets' bag (site 4000,
/// Global.Data.JingLingGoodsDataList) and those in the bag.
/// </summary>
public partial class PlayZone
{
    /// <summary>
    /// The pets on battle, a slot a grid (GetBeiZhanPetList's site).
    /// </summary>
    private const int PetsOnBattle = 5000;

    /// <summary>
    /// A pet moved (CMD_SPR_GOODSCHANGE) that stands in the pets' lists or comes into them takes the server's use, site,
    /// count and slot, and leaves its list for the list of its new site (the leader's bag, the open bag showing it);
    /// the pets on battle take it only once told (740's answer gives them all). A count of zero takes it
    /// out. False for other goods.
    /// </summary>
    private static bool MovePet(long id, int isUsing, int site, int gcount, int bagIndex)
    {
        int petsBag = (int)SaleGoodsDataTypes.JingLingBag;
        GoodsData gd = PetDataController.IsEquipPet(id) ?? Global.GetJingLingGoodsDataByDbID(id);
        bool fromBag = null == gd;
        if (fromBag && (site == petsBag || site == PetsOnBattle))
        {
            gd = GoodsManager.GetGoodsDataByDbID(id);
        }
        if (null == gd)
        {
            return false;
        }
        CommonBackPackUILogic backpack = CommonBackPackUILogic.CommonBackInstance;
        bool showBackpack = null != backpack && backpack.isOpen();
        bool moved = gd.Site != site || gcount <= 0;
        if (fromBag)
        {
            Global.Data.roleData.GoodsDataList.Remove(gd);
            if (showBackpack)
            {
                backpack.RemoveBackpackGoods(gd);
            }
        }
        else if (moved)
        {
            PetDataController.RemoveEquipPet(gd);
            Global.RemoveJingLingGoodsData(gd);
        }
        gd.Using = isUsing;
        gd.Site = site;
        gd.GCount = gcount;
        gd.BagIndex = bagIndex;
        if (!moved || gcount <= 0)
        {
            return true;
        }
        if (site == PetsOnBattle)
        {
            if (null != Global.Data.equipPet)
            {
                Global.Data.equipPet.Add(gd);
            }
        }
        else if (site == petsBag)
        {
            Global.AddJingLingGoodsData(gd);
        }
        else
        {
            if (null == Global.Data.roleData.GoodsDataList)
            {
                Global.Data.roleData.GoodsDataList = new List<GoodsData>();
            }
            Global.Data.roleData.GoodsDataList.Add(gd);
            if (showBackpack)
            {
                backpack.AddBackpackGoods(gd);
            }
        }
        return true;
    }
}
