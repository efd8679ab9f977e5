/*
 * Internal result codes for ZhuLing and ZhuHun operations. Success is 0, and 1 through 12 each
 * name one failure, numbered without gaps.
 */
namespace AldaRix.GameFramework.Logic
{
    // 铸灵注魂错误码
    internal enum ZhuLingZhuHunError
    {
        Success = 0,
        ZhuLingNotOpen = 1,
        ZhuHunNotOpen = 2,
        ZhuLingFull = 3,
        ZhuHunFull = 4,
        ZhuLingMaterialNotEnough = 5,
        ZhuLingJinBiNotEnough = 6,
        ZhuHunMaterialNotEnough = 7,
        ZhuHunJinBiNotEnough = 8,
        ErrorConfig = 9,
        ErrorParams = 10,
        ZuanShiNotEnough = 11,
        DBSERVERERROR = 12,
    }
}
