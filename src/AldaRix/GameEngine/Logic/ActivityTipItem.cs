/*
 * Holds one node of a tree of activity tips and contains no logic. Parent and Children link the
 * nodes, the Relative flags choose which conditions apply, and the Need fields hold the values for
 * those conditions. Nothing here keeps Parent and Children consistent with each other.
 */
using AldaRix.Common;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine.Logic
{
    //活动的Tip
    public class ActivityTipItem
    {
        public int type;
        //有效的Child的数量
        public int ActiveChildCount;
        public ActivityTipItem Parent;
        //是不是可以发送事件
        public bool IsActive;
        //确定条件
        //是不是和任务有关
        public bool TaskRelative;
        public bool LevelRelative;
        public bool VIPRalative;
        public bool TimeRelative;
        public bool Hide;
        //数据
        public int NeedTaskID;
        public int NeedLevel;
        public int NeedVIPLevel;

        private object Data;

        public ListView<ActivityTipItem> Children = new ListView<ActivityTipItem>();

        public ActivityTipEventHandler Handler;
    }
}
