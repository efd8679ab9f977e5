namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 二级密码验证的返回错误消息
    /// </summary>
    public enum SecondPasswordError
    {
        /// <summary>
        /// There are two success codes: 0 for verifying and 7 for setting. Every other value
        /// reports a failure.
        /// </summary>
        SecPwdVerifySuccess = 0,           ///<验证成功
        SecPwdVerifyFailed = 1,            ///<验证失败
        SecPwdIsNotSet = 2,                ///<密码未设置
        SecPwdCharInvalid = 3,             ///<密码包含非法字符
        SecPwdIsNull = 4,                  ///<密码为空
        SecPwdIsTooShort = 5,              ///<密码太短
        SecPwdIsTooLong = 6,               ///<密码太长
        SecPwdSetSuccess = 7,              ///<设置成功
        SecPwdDBFailed = 8,                ///<写入数据库失败
    }
}
