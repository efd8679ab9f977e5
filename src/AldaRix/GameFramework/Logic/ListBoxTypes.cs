using UnityEngine;

namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 物品列表框类型
    /// </summary>
    public enum ListBoxTypes
    {
        /// <summary>
        /// Values are implicit, from RoleAttrib at 0 to YuansuStoreHouse at 15. Inserting a member
        /// renumbers every later one.
        /// </summary>
        None = -1,
        RoleAttrib = 0,     ///<角色属性
        Parcel,             ///<人物包裹
        Skill,              ///<技能里显示学习的技能
        MainQuickKey,       ///<主快捷栏
        OtherQuickKey,      ///<其他快捷栏
        Forge,              ///<锻造
        Enchance,           ///<强化
        BuyOut,				///<交易行购买栏
        Exchange,           ///<交易行中取消栏
        SaleOut,            ///<出售栏
        AutoFight,          ///<挂机技能
        PetSite,            ///<宠物栏
        Upgrade,            ///<升级能量栏
        Embeded,            ///<镶嵌能量栏
        JinDanStoreHouse,   ///<金丹仓库
        YuansuStoreHouse,				///<元素仓库
    }


}
