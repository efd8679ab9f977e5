/*
 * Item action kinds: -1 for None, then implicit values from Forge at 0 through ClickEquip at 18.
 */
using UnityEngine;

namespace AldaRix.GameFramework.Logic
{
    public enum ClickGetThingTypes
    {
        None = -1,
        /// <summary>
        /// Values are implicit, so inserting a member renumbers every later one; appending at the
        /// end keeps existing values stable.
        /// </summary>
        Forge = 0,
        Enchance,
        SaleOut,
        EquipUp,
        EnchaseEquip,
        EnchaseJewel,
        PetSite,
        Exchange,
        BGGoods,
        QuickEnchance,
        QuickForge,
        SubForge,
        ZhuangBeiChuanCheng,	//装备传承
        TianSheng,				//魂器天生
        DestroyGoods,           //物品委托摧毁
        MendEquipment,
        SaleGoodsToNpc,         //背包物品出售给npc
        JinDan,                 //晋升金丹
        ClickEquip,             //点击装备 修改计数器值
    }
}
