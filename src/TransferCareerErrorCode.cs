/// <summary>
/// 转职错误码
/// </summary>
public enum TransferCareerErrorCode
{
    /// <summary>
    /// TCEC_OK is 0; the other codes run consecutively from 1 to 9 with no gaps.
    /// </summary>
    TCEC_OK = 0,
    TCEC_UNKNOWN_ERROR = 1,
    TCEC_TASK_NOT_COMPLETED = 2,
    TCEC_NOT_ACTIVE_CAREER = 3,
    TCEC_CAREER_RUNE_ACTIVATED = 4,
    TCEC_RUNE_ACTIVATED = 5,
    TCEC_CONFIG_NOT_FIND = 6,
    TCEC_RUNE_INVALID = 7,
    TCEC_DIAMOND_LACK = 8,
    TCEC_DIAMOND_DEDUCT_FAIL = 9,
}
