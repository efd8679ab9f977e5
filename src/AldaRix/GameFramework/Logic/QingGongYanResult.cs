namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 请求领地状态返回
    /// </summary>
    public enum QingGongYanResult
    {
        /// <summary>
        /// Codes 0 and 1 are success results; codes 2 to 17 each name a failure reason.
        /// </summary>
        Success = 0, //成功
        CheckSuccess = 1,//购买经验石宣言检查成功
        ErrorParam = 2,	//参数错误
        Holding = 3,//领地有人占用
        NotKing = 4,//不是国王
        OutTime = 5,//不再时间段内
        RepeatHold = 6,//重复占用领地
        CountNotEnough = 7,//次数不是
        TotalNotEnough = 8,//总次数不够	
        MoneyNotEnough = 9,//钱不够
        NotNPC = 10,//没有经验女神
        NotQingGongYan = 11,
        NOBH = 12,
        BHLESSLV = 13,
        Failed = 14,
        NotOperationInKuaFu = 15,//不是跨服期间
        NotOperationInOriginal = 16,//是跨服期间操作
        NotKuaFuKing = 17,//不是跨服王
    }
}
