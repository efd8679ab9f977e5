using Logic.GameConfig;

namespace AldaRix.GameEngine.Logic
{
    //这里面的顺序现在是格子的顺序，装备的顺序请参照AldaRix.Logic.Enum中的EquipGridIndex
    public enum EquipGridDisplayIndex : int //装备格子
    {
        /// <summary>
        /// The value -1 sits outside the 0..Max-1 range, so it can be told apart from every real
        /// slot.
        /// </summary>
        NotEquipGridIndex = -1,
        WuQi = 0,       //武器
        FuWuQi,         //副武器
        XiangLian,      //项链
        JieZhi_ZuoShou, //左手戒指
        JieZhi_YouShou, //右手戒指
        TouKui,         //头盔
        ShangYi,        //上衣
        HuShou,         //护手
        HuTui,          //护腿
        XieZi,          //鞋子
        /// <summary>
        /// Max is the number of slots, ten, because the members before it count from zero.
        /// </summary>
        Max,            //格子个数
    }
}
