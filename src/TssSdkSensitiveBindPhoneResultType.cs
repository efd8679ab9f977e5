/// <summary>
/// Values of MsgSensitiveBindPhoneNumResult.bind_result_.
/// </summary>
public static class TssSdkSensitiveBindPhoneResultType
{
    /// <summary>
    /// Zero is success; 1 and 2 are the two non-success results.
    /// </summary>
    public const int SDK_BIND_NUM_RESULT_OPPERATE_SUC = 0;
    public const int SDK_BIND_NUM_HAS_BE_BINDED = 1;
    public const int SDK_BIND_NUM_RESULT_OPPERATE_FAILED = 2;
}
