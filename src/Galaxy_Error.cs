/// <summary>
/// Star-mark (galaxy) request results as the server returns them: 0 success, errors counting down
/// from -1 in the order the server lists them.
/// </summary>
public enum Galaxy_Error
{
    Success = 0,
    Params_Error = -1,
    GongNengOpen_Error = -2,
    Lack_Res = -3,
    Lack_Goods = -4,
    Token_Losed = -5,
    DB_Busy = -6,
    StarTrack_Error = -7,
    Star_Full = -8,
    Lack_Star = -9,

    FuLing_SaleInfoError = -10,
    Random_Fail = -11,
    Bag_NotEnough = -12,
    Call_Exception = -13,
    Goods_Error = -14,
    Categoriy_Error = -15,
    NotInUsing = -16,
    InUsing = -17,
    ForgeLevel_Full = -18,
    Add_Failed = -19,
    Call_Random_Exception = -20,
    LevelUp_Need_Materials = -21,
    GalaxyStoneConfig = -22,
    Recycle_Need_Materials = -23,
    Lack_Stars = -24,
}
