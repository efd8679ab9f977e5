using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class UnjoinedTests
    {
        // The firecracker lottery: its settings and the day's draws shown, a draw takes a firecracker, the wheel turns
        // to the prize drawn and the prize's award shows as it stops; once the day's draws are made a draw is refused.
        [Fact]
        public void TheFirecrackerLotteryDrawsAPrize()
        {
            m_World.Store.Change(Role, r => r.Answers.FirecrackerDraws = 0);
            Open<BaoZhuLotteryLogic>(E_UIWindows_Type.E_UIWindows_BaoZhuLottery);
            Assert.True(RunUntil(() => Text("DayLotterySize") == "0/10"));
            int held = Held(6612);
            Press("BtnLottery");
            AwardGoodsTipsUILogic award = Window<AwardGoodsTipsUILogic>(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic);
            Assert.True(RunUntil(() => award.isOpen() && Text("DayLotterySize") == "1/10"));
            Assert.Equal(held - 1, Held(6612));
            Assert.True(Role.Answers.FirecrackerPrize > 0);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaoZhuLottery, false);

            string answer = null;
            SocketConnectEventHandler take = (s, e) =>
            {
                if (e.CmdID == (int)TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_AWARD)
                {
                    answer = e.fields[0];
                }
            };
            m_World.Store.Change(Role, r => r.Answers.FirecrackerDraws = 10);
            GameInstance.Game.SocketCommand += take;
            try
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_FIRECRACKER_AWARD, BaoZhuLotteryLogic.BAO_ZHU_GOOD_ID.ToString());
                Assert.True(RunUntil(() => answer != null));
            }
            finally
            {
                GameInstance.Game.SocketCommand -= take;
            }
            Assert.Equal("-2", answer);
            Assert.Equal(held - 1, Held(6612));
        }

        // The castle feast's tip shows the feast held, and its button walks the leader to the feast's NPC, whose
        // dialogue opens.
        [Fact]
        public void TheCastleFeastTipShowsWithItsNpc()
        {
            Open<CastleWarTipUILogic>(E_UIWindows_Type.E_UIWindow_CastleWarEatTipsUI);
            Assert.True(RunUntil(() => Text("CastleWarTipTitleLabel") == "STR_PUTONGYANHUI189"));
            Assert.Equal("50STR_RENCI5018", Text("CastleWarTipLevel"));
            Press("CastleWarTipBtn");
            NPCDialogUILogic dialogue = Window<NPCDialogUILogic>(E_UIWindows_Type.E_UIWindows_NPCDialogUI);
            Assert.True(RunUntil(() => dialogue.isOpen() && Shown("NpcName") != null && Text("NpcName") == "30001", 60));
            dialogue.Close();
        }
    }
}
