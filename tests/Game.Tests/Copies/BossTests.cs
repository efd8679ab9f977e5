using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The personal boss window shows boss 101's entries left (two a day) once its copy's info comes (523), and its
        // enter button carries the role into copy 101 on map 45101; passed, the role is back and one entry is left.
        [Fact]
        public void ThePersonalBossIsEnteredFromItsWindowAndItsEntriesCount()
        {
            GeRenBossUILogic boss = Open<GeRenBossUILogic>(E_UIWindows_Type.E_UIWindows_GeRenBoss);
            int entered = Global.GetFuBenData(101) != null ? Global.GetFuBenData(101).EnterNum : 0;
            // The copy's info (its level, 5) chooses it for the enter button.
            Assert.True(RunUntil(() => Shown("KaiQiDengJiValueLabel") != null && Text("KaiQiDengJiValueLabel") == "5"));
            Assert.True(RunUntil(() => Text("TiaoZhanValueLabel") == (2 - entered).ToString()));
            // The window asks for the copy's info again as its difficulty list centres, its enter button grey till that
            // answer too has come.
            Assert.True(RunUntil(() => Shown("EnterCopyBtn").GetComponent<TMButton>().isEnabled));

            Press("EnterCopyBtn");

            Assert.True(RunUntil(() => OnMap(45101)));
            Assert.Equal(101, Role.Copies.InCopy);
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));
            Open<GeRenBossUILogic>(E_UIWindows_Type.E_UIWindows_GeRenBoss);
            Assert.True(RunUntil(() => Text("TiaoZhanValueLabel") == (1 - entered).ToString()));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GeRenBoss, false);
        }
    }
}
