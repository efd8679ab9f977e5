using System.Collections.Generic;
using Server.Data;

namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// What Super.GData keeps between windows: the inspected role, the worn goods, the pending
    /// requests and the quick bar.
    /// </summary>
    public partial class FrameworkData
    {
        public RoleData OtherRoleData;

        public Dictionary<long, GoodsData> RoleUsingGoodsDataList = new Dictionary<long, GoodsData>();

        public Dictionary<long, GoodsData> MountUsingGoodsDataList = new Dictionary<long, GoodsData>();

        public UIItemQueue<BangHuiUIItem> BangHuiUIItemQueue = new UIItemQueue<BangHuiUIItem>();

        public UIItemQueue<TeamUIItem> TeamUIItemQueue = new UIItemQueue<TeamUIItem>();

        public bool isShowDead = false;

        public List<RoleDamage> BattleScoreList;

        public long LastUpdateBattleScoreListTicks;

        public bool FirstEnterGameServer = true;

        public QuickKeyItem[] MainQuickKeyItems = new QuickKeyItem[0];
    }
}
