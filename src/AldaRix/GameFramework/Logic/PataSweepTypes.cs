namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 神殿战士任务的状态
    /// </summary>
    public enum PataSweepTypes
    {
        /// <summary>
        /// Only None is negative; Done and Doing both mean sweep mode.
        /// </summary>
        None = -1,      ///<非扫荡模式
        Done = 0,       ///<扫荡完成了
        Doing = 1,      ///<扫荡正在进行
    }
}
