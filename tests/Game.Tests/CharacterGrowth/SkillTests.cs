/*
 * Takes the seeded role's skill window through three steps: it learns a child skill, raises a main
 * skill and swaps two skills on the bar. The skill IDs are worked out from the occupation, so the
 * same presses hold for any seeded occupation. Each press uses a widget path built from those IDs,
 * and the test then waits until SkillManager or the role's ZhanHunSchemes show the answer.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.CharacterGrowth
{
    // The skill window of the seeded role, which begins with its occupation's normal attack and main skills learnt (the
    // fight's first skills) and its bar's first set holding the main skills.
    public class SkillTests : IClassFixture<InWorld>
    {
        public SkillTests(InWorld world)
        {
            Seed(world);
        }

        [Fact]
        public void AChildSkillLearntForItsGoodsAMainSkillRaisedAndPutInAKeyWhoseSkillTakesItsPlace()
        {
            // Occupation 0 gives main 101, child 111 and second 102; occupation 2 gives 301, 311
            // and 302.
            int main = (Global.Data.roleData.Occupation + 1) * 100 + 1;
            int child = main + 10;
            int second = main + 1;
            int held = GoodsManager.GetTotalGoodsCountByID(3001);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SkillUI, true);
            SelroRel window = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_SkillUI);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));

            Press("UpgradeTab/ButtonWidget2");
            // The child skill is reached through its main skill's node, so the path names the main
            // skill before the child.
            Press("Pos0/" + main + "/" + child);
            Press("ActiveBtn");

            Assert.True(RunUntil(() => SkillManager.GetSkillDataByID(child) != null));
            // Learning the child skill costs one goods 3001.
            Assert.Equal(held - 1, GoodsManager.GetTotalGoodsCountByID(3001));
            Assert.True(ShownSoon("Common1/Equip"));

            Press("Pos0/" + main + "/" + main);
            Press("UpgradePanel/Upgrade");

            // The raise is read back from SkillManager, and the level label then shows the level
            // key followed by 2.
            Assert.True(RunUntil(() => SkillManager.GetSkillDataByID(main).SkillLevel == 2));
            Assert.Equal("STR_JI1986 2", Text("Common1/SkillLevel"));

            Press("ConfigTab/ButtonWidget1");
            // Before the swap, set 0 of scheme 1 starts with main and then second; the range
            // checks only those first two entries.
            Assert.Equal(new[] { main, second }, Global.Data.roleData.ZhanHunSchemes[1].GetSkillIDs(0)[0..2]);
            Press("Pos1/" + second + "/" + second);
            Press("item_zuo1/" + main);

            // Pressing second and then the key that holds main puts second in slot 0 and moves
            // main to slot 1, so the two trade places.
            Assert.True(RunUntil(() => Global.Data.roleData.ZhanHunSchemes[1].SkillIDs[0] == second));
            Assert.Equal(main, Global.Data.roleData.ZhanHunSchemes[1].SkillIDs[1]);
            // No request is still waiting for an answer once the swap has been seen.
            Assert.False(Super.IsNetWaiting);
            Assert.True(ShownSoon("item_zuo1/" + second));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SkillUI, false);
        }
    }
}
