// GFM SDK 错误码枚举
namespace GCloud
{
    /// <summary>
    /// Success is zero, so a default-initialized code reads as success.
    /// </summary>
    public enum GFMErrorCode
    {
        Success = 0,
        Error = 1
    }
}
