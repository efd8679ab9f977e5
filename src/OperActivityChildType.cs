/// <summary>
/// Operation activity kinds, used as activity tip ids beside ActivityTipType's 1 to 11.
/// </summary>
public enum OperActivityChildType
{
    BuChang = 100,
    OnlineGift = 101,
    PickUpLevelGift = 102,
    Trainning = 103,
    ChargeFirst = 104,
    Candy = 105,
    JiaDian = 106,
    ZhiYe = 107,
}
