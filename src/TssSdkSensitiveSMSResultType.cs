/// <summary>
/// Values of MsgSensitiveSMSResult.sms_result_.
/// </summary>
public static class TssSdkSensitiveSMSResultType
{
    /// <summary>
    /// Only zero means the check passed; values 1 to 3 are separate failure results.
    /// </summary>
    public const int SDK_CHECK_SMS_RESULT_OK = 0;
    public const int SDK_CHECK_SMS_RESULT_FAILED = 1;
    public const int SDK_SMS_RESULT_VERIFY_FAILED = 2;
    public const int SDK_SMS_RESULT_SMS_OVER_TIME = 3;
}
