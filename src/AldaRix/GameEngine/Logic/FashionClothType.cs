/*
 * Fashion slot kinds from None, zero, to HunQi, eight, in declaration order.
 */
namespace AldaRix.GameEngine.Logic
{
    public enum FashionClothType
    {
        None = 0,
        FuShou = 1,
        ZhuShou = 2,
        ShuangShou = 3,
        YiFu = 4,
        LianTiFu = 5,
        MaoZi = 6,
        Wing = 7,
        HunQi = 8,
    }
}
