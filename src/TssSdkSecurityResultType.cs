/// <summary>
/// Values of MsgSensitiveSafeModeInfo.security_result_: whether a sensitive operation needs the
/// SMS check first.
/// </summary>
public static class TssSdkSecurityResultType
{
    public const int SDK_NO_NEED_SKIP_SAFE_MODE = 0;
    public const int SDK_NEED_SKIP_SAFE_MODE_WITH_SMS = 1;
    public const int SDK_INVALID_CUR_SECURITY_MODE_STATE = 2;
}
