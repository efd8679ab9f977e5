using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.LevelsAndRefines.MountLevelsAndFashionStarsTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.GrowthSystems
{
    // The codex's deploy, for a role given what stubs/GameServer/seed.petdeploy.json gives: pet 20001 on battle,
    // pet 50001 in the pets' bag (site 4000).
    public class PetDeployTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public PetDeployTests(InWorld servers)
        {
            m_Servers = servers;
        }

        // The pets' window asks the pets' bag beside the pets on battle; the codex's card of the pet there (held, off
        // battle) shows ChuZhanBtn, whose press sends 20001 back (the codex names site 0, the bag) and puts 50001 on:
        // each pet then stands in one list only, the one of its site.
        [Fact]
        public void TheCodexsDeployPutsThePetsBagsPetOnBattleAndTheOneThereBack()
        {
            Seed(m_Servers, "seed.petdeploy.json");
            Open<PetFightUILogic>(E_UIWindows_Type.E_UIWindows_JingLin_Main);
            Assert.True(RunUntil(() => Global.Data.JingLingGoodsDataList != null && Global.Data.equipPet != null));
            Assert.Equal(50001, Global.Data.JingLingGoodsDataList.Single().GoodsID);
            PetTuJianUI codex = Open<PetTuJianUI>(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian);
            System.Func<PetShowItem> card = () => codex.aTmUIPanel.GetComponentsInChildren<PetShowItem>().FirstOrDefault(c => c.petInfo == 50001);
            Assert.True(RunUntil(() => card() != null && card().heChengBtn != null));

            Press(card().heChengBtn);
            Assert.True(RunUntil(() => Text("PetName") == "[88f2a6]50001[-]"));
            Click(codex, "ChuZhanBtn");
            Assert.True(RunUntil(() => Global.Data.equipPet.Any(p => p.GoodsID == 50001 && p.BagIndex == 0)));
            Assert.True(RunUntil(() => Global.Data.roleData.GoodsDataList.Any(g => g.GoodsID == 20001 && g.Site == 0)));
            Assert.Equal(new[] { 50001 }, Global.Data.equipPet.Select(p => p.GoodsID));
            Assert.Empty(Global.Data.JingLingGoodsDataList);
            Assert.Equal(Pets.BattleSite, m_Servers.Store.Read(m_Servers.Store.Find(Global.Data.RoleID), r => r.Goods.Single(g => g.GoodsID == 50001).Site));
            TMUITool.UI(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLin_Main, false);
        }
    }
}
