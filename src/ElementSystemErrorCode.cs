/// <summary>
/// Result codes for the element system: ESRC_Success is 0, and each value from 1 to 13 names one
/// failure reason.
/// </summary>
public enum ElementSystemErrorCode
{
    ESRC_Success = 0,
    ESRC_NoOpen = 1,
    ESRC_CanNotFindConfig = 2,
    ESRC_XMLError = 3,
    ESRC_NoNeedUPGoods = 4,
    ESRC_MaxLevel = 5,
    ESRC_NoMoneyEnought = 6,
    ESRC_NoDivineStones = 7,
    ESRC_CutItemError = 8,
    ESRC_CutMoneyError = 9,
    ESRC_DBError = 10,
    ESRC_GuardItemNull = 11,
    ESRC_SwitchCD = 12,
    ESRC_MainGuardInSafeArea = 13,
}
