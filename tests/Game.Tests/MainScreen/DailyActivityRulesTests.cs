using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using ServerStandIn;
using Game.Tests.World;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.MainScreen
{
    // The daily activity's rules on the servers' side, asked through the client's own requests by a new role that
    // passed copy 1 today and handed in no task.
    public class DailyActivityRulesTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public DailyActivityRulesTests(InWorld world)
        {
            m_World = world;
            world.Seed = new Seed { Copies = new CopyRecord.SeedPart { Passed = new List<int> { 1 } } };
            world.EnterWorld();
        }

        private static int Held(int goodsID)
        {
            return (Global.Data.roleData.GoodsDataList ?? new List<Server.Data.GoodsData>()).Where(g => g.GoodsID == goodsID).Sum(g => g.GCount);
        }

        // A chest beyond the day's points is refused (3), a row whose count is not reached (-3), a row or a chest
        // taken again (-4, 1); each award comes to the bag once.
        [Fact]
        public void AChestBeyondTheDaysPointsARowNotReachedAndAnAwardTakenAgainAreRefused()
        {
            List<string> answers = new List<string>();
            Action<MUSocketConnectEventArgs> answer = e => answers.Add(string.Join(":", e.fields));
            MELLALIA.Framework.NotificationCenter.Instance.RegisterObserver((int)TCPGameServerCmd.CMD_SPR_MRHY_GIFT_GOT, answer);
            MELLALIA.Framework.NotificationCenter.Instance.RegisterObserver((int)TCPGameServerCmd.CMD_SPR_ACTIVITY_MRHY_AWARD_REQUEST, answer);

            GameInstance.Game.LingQuHuoYueReward(1);
            GameInstance.Game.LingQuHuoYueRightReward(2001);
            GameInstance.Game.LingQuHuoYueRightReward(2002);
            GameInstance.Game.LingQuHuoYueRightReward(2002);
            GameInstance.Game.LingQuHuoYueReward(1);
            GameInstance.Game.LingQuHuoYueReward(1);
            GameInstance.Game.LingQuHuoYueReward(2);

            Assert.True(RunUntil(() => answers.Count == 7 && Held(2001) == 2 && Held(3001) == 1));
            MELLALIA.Framework.NotificationCenter.Instance.UnRegisterObserver((int)TCPGameServerCmd.CMD_SPR_MRHY_GIFT_GOT, answer);
            MELLALIA.Framework.NotificationCenter.Instance.UnRegisterObserver((int)TCPGameServerCmd.CMD_SPR_ACTIVITY_MRHY_AWARD_REQUEST, answer);
            Assert.Equal(new[] { "1:3", "2001:-3", "2002:1", "2002:-4", "1:0", "1:1", "2:3" }, answers);
            Assert.Equal(new[] { 1 }, m_World.Store.Find(Global.Data.RoleID).Daily.ChestsTaken);
        }
    }
}
