/*
 * Task class ids, with an alias for 0.
 */
namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// TaskVO.TaskClass: 0 is the main (story) line.
    /// </summary>
    public enum TaskClasses
    {
        Main = 0,
        TASK_CLASS_STORY = Main,
        /// <summary>
        /// Implicit numbering resumes after the alias's 0, so DailyTask is 1 and the list runs on
        /// to ZhiXian at 14.
        /// </summary>
        DailyTask,
        TASK_CLASS_BOSS,
        TASK_CLASS_ENDLESS,
        TASK_CLASS_EXPLOIT,
        TASK_CLASS_POWERBOSS,
        TASK_CLASS_ZHANMENG,
        TASK_CLASS_SYSJ,
        TASK_CLASS_MUZHENG,
        ZhanMengDaily,
        ShenYuanShangJin,
        WuZiCaiJi,
        ChengJiu,
        ZhuanZhi,
        ZhiXian,
    }
}
