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
        // The promotion window's resources tab, from the class change tab's promote button.
        private static void OpenResourcesTab()
        {
            OpenPromotion();
            Assert.True(RunUntil(() => Shown("ItemTable/1/GoLabel") != null && Shown("TypeGrid/2") != null));
            RunUntil(() => false, 1);
            Press("TypeGrid/2");
            Assert.True(RunUntil(() => Shown("ItemTable/3/GoLabel") != null));
        }

        // The experience dungeon (ActivityAll team 101, copy 45700) and the gold dungeon (team 100, copy 45710), each from
        // its link on the promotion window's resources tab: entered on its map, its monster killed, passed with its
        // award and the role carried back; the experience dungeon's sweep is the premium privilege's, which the role
        // lacks: its window offers the welfare page and sends nothing.
        [Fact]
        public void TheExperienceAndGoldDungeonsAreEnteredFromThePromotionLinksAndPassed()
        {
            m_World.Store.Change(Role, r => r.Copies.Counts.RemoveAll(c => c.TimesID == 45700 || c.TimesID == 45710));
            GameInstance.Game.SpriteQueryFubenInfo();
            int drugs = Held(2001), materials = Held(3001);
            OpenResourcesTab();
            Press("ItemTable/2/GoLabel");
            JingYanFuBenLogic experience = Window<JingYanFuBenLogic>(E_UIWindows_Type.E_UIWindows_JingYanFuBen);
            Assert.True(RunUntil(() => experience.isOpen() && experience.isUILoadFinish));
            Press("Sweep");
            Assert.True(RunUntil(() => Shown("Msgbox/Context") != null));
            Assert.Equal("STR_SHIYONGZUNGUIFULI315", Text("Msgbox/Context"));
            Press("Msgbox/BtnCancel");

            Press("BtnEnter");

            Assert.True(RunUntil(() => OnMap(45700)));
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));
            Assert.Equal(1, Global.GetFuBenData(45700).FinishNum);
            Assert.Equal(drugs + 1, Held(2001));

            OpenResourcesTab();
            Press("ItemTable/3/GoLabel");
            JinBiFuBenLogic gold = Window<JinBiFuBenLogic>(E_UIWindows_Type.E_UIWindows_JinBiFuBen);
            Assert.True(RunUntil(() => gold.isOpen() && gold.isUILoadFinish));
            Press("BtnEnter");
            Assert.True(RunUntil(() => OnMap(45710)));
            Assert.True(RunUntil(() => Text("LblTimeTic").Contains("09:5")));
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));
            Assert.Equal(1, Global.GetFuBenData(45710).FinishNum);
            Assert.Equal(materials + 1, Held(3001));
        }

        // The experience dungeon's tracker takes the copy's begin info: its time left, and the experience got there
        // before (0 as it opens; asked again once the monster is killed, what the kill gave).
        [Fact]
        public void TheExperienceDungeonsTrackerTakesItsTimeAndTheExperienceGotBefore()
        {
            m_World.Store.Change(Role, r => r.Copies.Counts.RemoveAll(c => c.TimesID == 45700));
            GameInstance.Game.SpriteEnterFuBen(45700, false);
            Assert.True(RunUntil(() => OnMap(45700)));
            Assert.True(RunUntil(() => Text("LblTimeTic").Contains("09:5")));
            KillTheCopysMonster();
            long gained = 0;
            Assert.True(RunUntil(() => (gained = Role.Copies.Gained) > 0));

            GameInstance.Game.SpriteGetFuBenBeginInfo();

            Assert.True(RunUntil(() => RiChangJingYanTaskLogic.GetLastJingYan() == gained));
            Assert.True(RunUntil(() => OnMap(1), 30));
        }
    }
}
