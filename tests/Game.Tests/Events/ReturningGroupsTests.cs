using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    // The returning players' activities (the call-back and returning-exclusive events' groups, 8 and 9) go to a
    // returning role only: a role that never left, as this one, is listed none of them nor the welfare's tabs that open
    // them (activities 3 and 4, tabs 797 and 790), and its claim of their award gives it nothing.
    public class ReturningGroupsTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public ReturningGroupsTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = new Seed { Level = 10 };
            m_Servers.EnterWorld();
        }

        [Fact]
        public void ARoleThatNeverLeftIsListedAndGivenNoReturningActivity()
        {
            System.Collections.Generic.List<int> answered = new System.Collections.Generic.List<int>();
            // Told on the connection's thread: noted on the main thread after the game's own handling, which the play
            // zone queued there first (the welfare window opened before it would list the tabs the answer replaces).
            SocketConnectEventHandler take = (s, e) => MainGame.QueueOnMainThread(() => answered.Add(e.CmdID));
            GameInstance.Game.SocketCommand += take;
            try
            {
                GameInstance.Game.CMD_SPR_ACTIVITY_GET_LIST();
                Assert.True(RunUntil(() => answered.Contains((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_LIST)));
                Assert.False(Global.Data.isCallBackRole);
                Assert.DoesNotContain(ActivityTabData.m_ActivityTab.Values, t => t.Group == (int)FuLiTabVO.TYPE_FULITAB.CALLBACK || t.Group == (int)FuLiTabVO.TYPE_FULITAB.HuiGuiZhuanShuActivity);
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true);
                FuLiPartLogic welfare = Window<FuLiPartLogic>(E_UIWindows_Type.E_UIWindow_FuLiLogic);
                Assert.True(RunUntil(() => welfare.isOpen() && welfare.isUILoadFinish && welfare.BtnType.Contains(7)));
                Assert.DoesNotContain(3, welfare.BtnType);
                Assert.DoesNotContain(4, welfare.BtnType);
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);

                GameInstance.Game.CMD_SPR_ACTIVITY_AWARD(2, 1);
                Assert.True(RunUntil(() => answered.Contains((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARD)));
            }
            finally
            {
                GameInstance.Game.SocketCommand -= take;
            }
            Store.Role role = m_Servers.Store.Find(Global.Data.RoleID);
            Assert.Empty(role.Events.ActivityClaims);
            Assert.DoesNotContain(role.Goods, g => g.GoodsID == 2001);
        }
    }
}
