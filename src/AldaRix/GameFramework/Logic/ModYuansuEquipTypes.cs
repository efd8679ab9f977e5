
/*
 * Equipment change kinds, with -1 for None and explicit codes 0 to 4.
 */
namespace AldaRix.GameFramework.Logic
{
    public enum ModYuansuEquipTypes
    {
        None = -1,
        EquipUnload = 0,        ///<装备卸下
        EquipLoad = 1,          ///<装备上
        EquipAdd = 2,           ///<加上一件装备
        EquipRemove = 3,        ///<移除一件装备
        EquipMod = 4,            ///<装备数量改变
    }


}
