/*
 * Checks what growth progress looks like after a role switch and re-entry. Each test enters the
 * world and changes something through the UI. It waits until the client's data or the server's
 * store shows the change, then calls SignInAgain and checks what the fresh begin game restores.
 * Seed is called with the seed file in the constructor, which xUnit runs once per test, so every
 * test starts from the same seed while sharing one InWorld fixture. Each test closes the windows
 * it opened, so the next test finds none left over.
 */
using System;
using System.IO;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;
using static Game.Tests.Sessions.SessionTests;

namespace Game.Tests.GrowthSystems
{
    // What the growth systems give at a new sign-in (the settings' switch of the role, then the game begun again): the
    // class's rank over the leader's head, the star marks in the star chart's bag; for a role given what
    // stubs/GameServer/seed.growth-more.json gives (goods 3001, a star mark 20401 in the marks' bag, call money).
    public class SignInTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public SignInTests(InWorld world)
        {
            m_World = world;
            Seed(world, "seed.growth-more.json");
        }

        /// <summary>
        /// Asks TMUITool to show the window, then returns the window's logic object of type T once
        /// Opened finds it.
        /// </summary>
        private static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            return Opened<T>(type);
        }

        /// <summary>
        /// Goes through the settings' profile button to role selection, then enters the game again.
        /// It fails unless the game is playing with a scene and a leader before RunUntil gives up,
        /// so callers can read the new role data right after it returns.
        /// </summary>
        internal static void SignInAgain()
        {
            Click(OpenSettings(), "PnlGame/Profile/BtnJueSe");
            Click(Opened<SelectRoleUILogic>(E_UIWindows_Type.E_UIWindows_SelectRoleUI), "RightObj/EnterGame_Button");
            Assert.True(RunUntil(() => Global.Data.PlayGame && Global.Data.GameScene != null && Global.Data.GameScene.Leader != null));
        }

        [Fact]
        public void TheRankTheClassChangeGaveShowsOverTheLeaderAtTheNextSignInWithNoException()
        {
            m_World.EnterWorld();
            Open<TouXianUILogic>(E_UIWindows_Type.E_UIWindows_TouXian);
            Press("ZhuanZhiBtn");
            // ZhuanZhiLv must reach 1 in the client's data before the window is closed; the same 1
            // is expected again after the new sign-in.
            Assert.True(RunUntil(() => Global.Data.roleData.ZhuanZhiLv == 1));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TouXian, false);

            // Console.Error is swapped for a StringWriter, so any exception text printed while
            // signing in and drawing the leader's rank ends up in log.
            TextWriter err = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                SignInAgain();
                // A condition that never holds makes RunUntil run frames for its whole limit of 1,
                // so errors from the new scene's first frames also reach the log.
                RunUntil(() => false, 1);
            }
            finally
            {
                // Restored in finally, so a failed sign-in does not leave later tests writing
                // their errors into this log.
                Console.SetError(err);
            }
            Assert.Equal(1, Global.Data.roleData.ZhuanZhiLv);
            Assert.DoesNotContain("Exception: ", log.ToString());
        }

        // The awakening's tick to use LingLi, pressed and confirmed, is kept by the stand-in
        // (CMD_SPR_KEEPCOSTLLSETTING) and given back at the next begin game as the common value JueXingLingliOpen.
        [Fact]
        public void TheAwakeningsLingLiTickIsKeptAndShowsAsLeftAfterASignIn()
        {
            m_World.EnterWorld();
            Open<ShenGeJueXingUILogic>(E_UIWindows_Type.E_UIWindows_ShenGeJueXing);
            // The toggle's state before the press, so the test works whichever value the store
            // held. For example, if was is false, the press turns the toggle on and 1 is expected
            // everywhere afterwards.
            bool was = Shown("isUseLingLiToggle").GetComponent<UIToggle>().value;
            Press("isUseLingLiToggle");
            // The press asks for confirmation in a message box, and OK is pressed once it shows.
            Assert.True(ShownSoon("Msgbox/BtnOk"));
            Press("Msgbox/BtnOk");
            ServerStandIn.Store.Role role = m_World.Store.Find(Global.Data.RoleID);
            // Read through the server's store, not the client, so the value is proven kept before
            // the sign-in that must give it back.
            Assert.True(RunUntil(() => m_World.Store.Read(role, r => r.Growb.KeepLingLi) == (was ? 0 : 1)));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenGeJueXing, false);

            SignInAgain();

            // After the sign-in, both the common int parameter and the reopened window's toggle
            // show the flipped value, with 1 matching a ticked toggle.
            Assert.Equal(was ? 0 : 1, Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.JueXingLingliOpen]);
            Open<ShenGeJueXingUILogic>(E_UIWindows_Type.E_UIWindows_ShenGeJueXing);
            Assert.Equal(!was, Shown("isUseLingLiToggle").GetComponent<UIToggle>().value);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenGeJueXing, false);
        }

        [Fact]
        public void StarMarksSummonedAreInTheChartsBagAfterASignInAndOneIsPlacedInItsConstellationsPlace()
        {
            m_World.EnterWorld();
            XingHenZhaoHuanUILogic summon = Open<XingHenZhaoHuanUILogic>(E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan);
            // The number of marks in the bag before the draw; the draw must add exactly one.
            int marks = XingHenDataManager.GetBagAllXingHenGoodsData().Count;
            summon.RequestChouJiang(XingHenZhaoHuanUILogic.DrawType.One);
            // Also waits for Super.IsNetWaiting to clear, so the draw's request is finished before
            // the window closes.
            Assert.True(RunUntil(() => XingHenDataManager.GetBagAllXingHenGoodsData().Count == marks + 1 && !Super.IsNetWaiting));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan, false);

            SignInAgain();

            Assert.Equal(marks + 1, XingHenDataManager.GetBagAllXingHenGoodsData().Count);
            Assert.DoesNotContain(Global.Data.roleData.GoodsDataList, g => g.Site == 1005);
            MingXingShenGongUILogic chart = Open<MingXingShenGongUILogic>(E_UIWindows_Type.E_UIWindows_MingXingShenGong);
            // The mark the seed gives, 20401, looked up again in the bag that the new sign-in
            // rebuilt.
            GoodsData mark = XingHenDataManager.GetBagAllXingHenGoodsData().Find(g => g.GoodsID == 20401);
            GoodsIcon icon = null;
            // The chart's icons appear after it opens, so the search is retried until an icon
            // holding that GoodsData shows; icon is kept for the tips operation.
            Assert.True(RunUntil(() => (icon = Array.Find(chart.aTmUIPanel.GetComponentsInChildren<GoodsIcon>(), i => i.goodsData == mark)) != null));

            GGoodTips.RaiseOperation(null, icon, TipsOperationTypes.Peidai, mark, null);

            // Placing the mark moves it out of the bag into load place 1, so the bag count falls
            // back to marks: one added by the draw, one taken by placing.
            Assert.True(RunUntil(() => XingHenDataManager.GetXingPanLoadGoodsData(1) == mark));
            Assert.Equal(marks, XingHenDataManager.GetBagAllXingHenGoodsData().Count);
            // The first cell under EquipRoot must now show that same GoodsData.
            Assert.Equal(mark, Widget(chart, "EquipRoot/cell_0/iconParent").GetComponentInChildren<GoodsIcon>().goodsData);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MingXingShenGong, false);
        }
    }
}
