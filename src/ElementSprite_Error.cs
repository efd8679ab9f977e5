/// <summary>
/// Result codes for ElementSprite actions: ES_Succeed is 0, and each value from 1 to 14 names a
/// failure reason.
/// </summary>
public enum ElementSprite_Error
{
    ES_Succeed = 0,
    ES_AllJiChuElement = 1,
    ES_JieShu_Wrong = 2,
    ES_Level_Wrong = 3,
    ES_Need_Grade_Up = 4,
    ES_Max_Level = 5,
    ES_Max_Grade = 6,
    ES_DataErrored = 7,
    ES_CfgErrored = 8,
    ES_DBErrored = 9,
    ES_Lack_Gold_1 = 10,
    ES_Lack_Goods = 11,
    ES_Lack_Money = 12,
    ES_Not_Open = 13,
    ES_Parameter_Error = 14,
}
