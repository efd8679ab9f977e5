using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using AldaRix.Common;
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
                Assert.True(ShownSoon("NormalState/E_UIWindows_EquipZhanHun"));
                Press("NormalState/E_UIWindows_EquipZhanHun");
                EquipZhanHunUILogic window = Opened<EquipZhanHunUILogic>(E_UIWindows_Type.E_UIWindows_EquipZhanHun);

                Assert.Same(window, EquipZhanHunUILogic.Instance);
                Assert.Equal("Lv0", Text("Middle/ZhanHunLevel"));
                Assert.Equal("X 0", Text("Middle/EarthNum"));
                Assert.True(Shown("Middle/Scheme1").GetComponent<UIToggle>().value);
                int[] keys = Global.Data.roleData.ZhanHunSchemes[1].SkillIDs;
                Assert.Equal(keys[0].ToString(), Widget(window, "Grid").transform.GetChild(0).name);
                Assert.Equal(keys[1].ToString(), Widget(window, "Grid").transform.GetChild(1).name);

                Press("NormalState/E_UIWindows_SkillUI");
                Opened<SkillUILogic>(E_UIWindows_Type.E_UIWindows_SkillUI);
                Assert.False(window.isOpen());
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_SkillUI, false);
                RunUntil(() => false, 1);
            }
            finally
            {
                Console.SetError(err);
            }
            Assert.DoesNotContain("没有添加到字典中", log.ToString());
            Assert.DoesNotContain("Exception: ", log.ToString());
        }

        // The sets' level-up dialog shows the current level's row's cost (ZhanHunSchemeVO, rows of our own as no file
        // ships, removed again): a role holding that cost has its level-up sent, though the next level's row asks more.
        [Fact]
        public void TheSetsLevelUpIsSentForTheCostItsDialogShows()
        {
            m_World.EnterWorld();
            DictionaryView<int, ZhanHunSchemeVO> rows = ConfigVO<ZhanHunSchemeVO>.Instance.GetData();
            int level = Global.Data.roleData.ZhanHunSchemeLvl;
            rows[level] = new ZhanHunSchemeVO { ID = level, CostGold = 0, GoodsID = 3001, GoodsNum = 0, PropertyUp = 0f };
            rows[level + 1] = new ZhanHunSchemeVO { ID = level + 1, CostGold = (int)Global.Data.roleData.Money1 + 1, GoodsID = 3001, GoodsNum = 0, PropertyUp = 0.05f };
            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            try
            {
                ClickOnGrid("Left/leftGrid/CenterBtn_JiNeng");
                Opened<SkillUILogic>(E_UIWindows_Type.E_UIWindows_SkillUI);
                Assert.True(ShownSoon("NormalState/E_UIWindows_EquipZhanHun"));
                Press("NormalState/E_UIWindows_EquipZhanHun");
                Opened<EquipZhanHunUILogic>(E_UIWindows_Type.E_UIWindows_EquipZhanHun);
                Press("Middle/SaveConfig");    // the set kept: its level-up button shows
                Press("Middle/Upgrade");
                Assert.Equal("0", Text("UpgradeDlg/CostJinBi"));
                m_World.Servers.Output = lines.Enqueue;
                Press("UpgradeDlg/UpgradeBtn");
                Assert.True(RunUntil(() => lines.Any(l => l.Contains("CMD_SPR_ZHANHUN_SCHEME_UPGRADE")), 5));
            }
            finally
            {
                m_World.Servers.Output = null;
                rows.Remove(level);
                rows.Remove(level + 1);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_EquipZhanHun, false);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_SkillUI, false);
                RunUntil(() => false, 1);
            }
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

            Press("Middle/Right");
            Assert.Equal(2, window.curScheme);
            Assert.True(RunUntil(() => !grid.GetComponent<TweenPosition>().enabled, 5));
            Assert.Equal(first - 282, grid.localPosition.x);

            Press("Middle/Left");
            Assert.Equal(1, window.curScheme);
            Assert.True(RunUntil(() => !grid.GetComponent<TweenPosition>().enabled, 5));
            Assert.Equal(first, grid.localPosition.x);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SkillUI, false);
            RunUntil(() => false, 1);
        }
    }
}
