namespace Server.Data
{
    public enum ElementSprite_Error
    {
        ES_AllJiChuElement = 0,
        ES_CfgErrored = 1,
        ES_DBErrored = 2,
        ES_DataErrored = 3,
        ES_JieShu_Wrong = 4,
        ES_Lack_Gold_1 = 5,
        ES_Lack_Goods = 6,
        ES_Lack_Money = 7,
        ES_Level_Wrong = 8,
        ES_Max_Grade = 9,
        ES_Max_Level = 10,
        ES_Need_Grade_Up = 11,
        ES_Not_Open = 12,
        ES_Parameter_Error = 13,
        ES_Succeed = 14,
    }
}
