namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 铸造的操作类型
    /// </summary>
    public enum LianluWashOperations
    {
        WashProps = 0,              ///<炼炉值开始
        /// <summary>
        /// Commands count down from -1 to -5, which keeps them distinct from WashProps at 0.
        /// </summary>
        WashPropsActive = -1,       ///<活化炼炉属性
        WashPropsQuantity = -2,     ///<增加或减少品质
        WashPropsCommit = -3,       ///<确认修改
        WashPropsCancle = -4,       ///<取消修改
        WashPropsQuery = -5,        ///<查询单个属性的收集值
    }
}
