using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The trial tower's floor to challenge (one above the highest passed) is entered from its window; passed, the
        // sweep gives the passed floors' awards again and the sweep results window shows them.
        [Fact]
        public void ATowerFloorIsChallengedAndPassedAndTheFloorsPassedAreSwept()
        {
            m_World.Store.Change(Role, r =>
            {
                r.Copies.WanMoFloor = 0;
                r.Copies.WanMoSweeps = 0;
            });
            Open<ActivityShiLuoZhiTaUILogic>(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa);
            Assert.True(RunUntil(() => Shown("ActivityPanel/Grid/1|50000") != null));

            Press("ActivityPanel/BtnTeamList");

            Assert.True(RunUntil(() => OnMap(45200)));
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));
            Assert.Equal(1, Role.Copies.WanMoFloor);
            int held = Held(3001);
            Open<ActivityShiLuoZhiTaUILogic>(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa);
            Assert.True(RunUntil(() => Shown("ActivityPanel/Grid/2|50001") != null));
            Press("ActivityPanel/BtnSaoDang");
            Assert.True(RunUntil(() => Shown("Msgbox/BtnOk") != null));
            Press("Msgbox/BtnOk");

            SweepResultUILogic sweep = Window<SweepResultUILogic>(E_UIWindows_Type.E_UIWindows_SweepResult);
            Assert.True(RunUntil(() => sweep.isOpen() && Held(3001) == held + 1 && Shown("AwardWidget/Grid/GoodIconObj/GoodsIcon") != null));
            Assert.Equal(3001, Shown("AwardWidget/Grid/GoodIconObj/GoodsIcon").GetComponent<GoodsIcon>().goodsData.GoodsID);
            Assert.Equal(1, Role.Copies.WanMoSweeps);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SweepResult, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa, false);
        }

        // No floor passed, or the day's sweeps made, refuses a sweep, taking no money and giving nothing.
        [Fact]
        public void ASweepWithNoFloorPassedOrNoSweepLeftIsRefused()
        {
            string answer = null;
            SocketConnectEventHandler take = (s, e) =>
            {
                if (e.CmdID == (int)TCPGameServerCmds.CMD_SPR_PATA_SWEEP)
                {
                    answer = e.fields[0];
                }
            };
            long money = Role.Money1;
            GameInstance.Game.SocketCommand += take;
            try
            {
                m_World.Store.Change(Role, r => r.Copies.WanMoFloor = 0);
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_PATA_SWEEP, Global.Data.RoleID.ToString());
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal("-2", answer);
                m_World.Store.Change(Role, r =>
                {
                    r.Copies.WanMoFloor = 1;
                    r.Copies.WanMoSweepDay = ServerStandIn.Copies.Today();
                    r.Copies.WanMoSweeps = 2;
                });
                answer = null;
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_PATA_SWEEP, Global.Data.RoleID.ToString());
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal("-4", answer);
            }
            finally
            {
                GameInstance.Game.SocketCommand -= take;
            }
            Assert.Equal(money, Role.Money1);
        }
    }
}
