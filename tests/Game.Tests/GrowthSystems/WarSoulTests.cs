/*
 * Reaches the war souls' window the way a player does: through the function grid's skill button,
 * then the skill window's tab. The tests check what the window shows for the first set and how its
 * arrows move between sets. The first test catches Console.Error around the whole tab round trip
 * and fails on a given message or on any exception text. Each test closes the skill window at the
 * end and lets frames run, so the next test starts with no window open.
 */
using System;
using System.IO;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;
using static Game.Tests.Sessions.SessionTests;

namespace Game.Tests.GrowthSystems
{
    // The war souls' equipping (EquipZhanHunUILogic), the skills' system's second tab, opened from the skill window's tab
    // bar as a player does, the skill window from the function grid, for the role's sets as begin game gives them.
    public class WarSoulTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public WarSoulTests(InWorld world)
        {
            m_World = world;
        }

        [Fact]
        public void TheSkillWindowsWarSoulTabOpensItOnTheFirstSetAndTheSkillsTabGoesBackWithNothingUnregistered()
        {
            m_World.EnterWorld();
            TextWriter err = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                ClickOnGrid("Left/leftGrid/CenterBtn_JiNeng");
                Opened<SkillUILogic>(E_UIWindows_Type.E_UIWindows_SkillUI);
                // The tab button may show later than the skill window, so it is waited for before
                // the press.
                Assert.True(ShownSoon("NormalState/E_UIWindows_EquipZhanHun"));
                Press("NormalState/E_UIWindows_EquipZhanHun");
                EquipZhanHunUILogic window = Opened<EquipZhanHunUILogic>(E_UIWindows_Type.E_UIWindows_EquipZhanHun);

                // The static Instance must be this opened window, so code that reaches the window
                // through Instance sees the same object.
                Assert.Same(window, EquipZhanHunUILogic.Instance);
                // The texts for the role as begin game left it: a level of Lv0 and a count of X 0.
                Assert.Equal("Lv0", Text("Middle/ZhanHunLevel"));
                Assert.Equal("X 0", Text("Middle/EarthNum"));
                Assert.True(Shown("Middle/Scheme1").GetComponent<UIToggle>().value);
                // The skill ids of the scheme at 1, the same number curScheme starts at; the
                // grid's first two children must be named after its first two ids, in order.
                int[] keys = Global.Data.roleData.ZhanHunSchemes[1].SkillIDs;
                Assert.Equal(keys[0].ToString(), Widget(window, "Grid").transform.GetChild(0).name);
                Assert.Equal(keys[1].ToString(), Widget(window, "Grid").transform.GetChild(1).name);

                Press("NormalState/E_UIWindows_SkillUI");
                Opened<SkillUILogic>(E_UIWindows_Type.E_UIWindows_SkillUI);
                // Pressing the skills tab shows the skill window again and must close the war
                // souls' window.
                Assert.False(window.isOpen());
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_SkillUI, false);
                // Lets frames run for the limit of 1 after closing, so messages from taking the
                // windows down reach the log before it is read.
                RunUntil(() => false, 1);
            }
            finally
            {
                Console.SetError(err);
            }
            // Fails if the log holds this message, which is what the test name calls something
            // left unregistered.
            Assert.DoesNotContain("没有添加到字典中", log.ToString());
            Assert.DoesNotContain("Exception: ", log.ToString());
        }

        // The right arrow slides the strip of the sets' grids by one grid (282) to the second set, and the left arrow
        // back to the first.
        [Fact]
        public void TheWarSoulsArrowsSlideTheGridsByOneSet()
        {
            m_World.EnterWorld();
            ClickOnGrid("Left/leftGrid/CenterBtn_JiNeng");
            Opened<SkillUILogic>(E_UIWindows_Type.E_UIWindows_SkillUI);
            Assert.True(ShownSoon("NormalState/E_UIWindows_EquipZhanHun"));
            Press("NormalState/E_UIWindows_EquipZhanHun");
            EquipZhanHunUILogic window = Opened<EquipZhanHunUILogic>(E_UIWindows_Type.E_UIWindows_EquipZhanHun);
            Assert.Equal(1, window.curScheme);
            Transform grid = Shown("Middle/CellGrid").transform;
            float first = grid.localPosition.x;

            // curScheme changes on the press itself, while the strip slides through a
            // TweenPosition. So the scheme is checked at once, and the position only after the
            // tween turns itself off, within a limit of 5.
            Press("Middle/Right");
            Assert.Equal(2, window.curScheme);
            Assert.True(RunUntil(() => !grid.GetComponent<TweenPosition>().enabled, 5));
            // One set to the right moves the strip left by one grid: a start x of 0 ends at -282.
            Assert.Equal(first - 282, grid.localPosition.x);

            Press("Middle/Left");
            Assert.Equal(1, window.curScheme);
            Assert.True(RunUntil(() => !grid.GetComponent<TweenPosition>().enabled, 5));
            // The left arrow brings the strip back to exactly the start x.
            Assert.Equal(first, grid.localPosition.x);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SkillUI, false);
            RunUntil(() => false, 1);
        }
    }
}
