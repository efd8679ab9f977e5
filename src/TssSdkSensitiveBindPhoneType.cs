/// <summary>
/// Values of MsgSensitiveSafeModeInfo.bind_phone_num_flag_.
/// </summary>
public static class TssSdkSensitiveBindPhoneType
{
    public const int SENSITIVE_UNBIND_PHONE = 0;
}
