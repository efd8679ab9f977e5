namespace Server.Data
{
    public enum Galaxy_Error
    {
        Add_Failed = 0,
        Bag_NotEnough = 1,
        Call_Exception = 2,
        Call_Random_Exception = 3,
        Categoriy_Error = 4,
        DB_Busy = 5,
        ForgeLevel_Full = 6,
        FuLing_SaleInfoError = 7,
        GalaxyStoneConfig = 8,
        GongNengOpen_Error = 9,
        Goods_Error = 10,
        InUsing = 11,
        Lack_Goods = 12,
        Lack_Res = 13,
        Lack_Star = 14,
        Lack_Stars = 15,
        LevelUp_Need_Materials = 16,
        NotInUsing = 17,
        Params_Error = 18,
        Random_Fail = 19,
        Recycle_Need_Materials = 20,
        StarTrack_Error = 21,
        Star_Full = 22,
        Success = 23,
        Token_Losed = 24,
    }
}
