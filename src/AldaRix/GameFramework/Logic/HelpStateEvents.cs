namespace AldaRix.GameFramework.Logic
{


    /// <summary>
    /// 新手引导事件
    /// </summary>
    public enum HelpStateEvents
    {
        /// <summary>
        /// Starts at 1000, so Awake is 1001 and Max is 1011. Max stays last, so new events go
        /// before it.
        /// </summary>
        None = 1000,            //没有事件
        Awake,                  //界面创建
        Enable,                 //界面可用
        Disable,                //界面不可用
        Actived,                //界面激活
        Inactived,              //界面未激活
        Destory,                //界面销毁
        Clicked,                //界面上某个物件被点击
        Pressed,                //界面上某个物件被按住
        RefreshTaskBox,         //任务框信息刷新了
        AnimationFinished,      //动画播放结束
        Max,
    }
}
