using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.GrowthSystems
{
    // The pets' codex detail, bonds, collection awards, a pet got, the element heart's summons and
    // the element heart's slots, for a role given what stubs/GameServer/seed.petcodex.json gives: pet 20001 on
    // battle, 3 pieces of pet 50002, a mail holding pet 50001, heart 50101, 400 powder, 100 diamonds.
    public class PetCodexHeartTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public PetCodexHeartTests(InWorld servers)
        {
            m_Servers = servers;
        }

        private static string Text(SelroRel window, string path)
        {
            return Widget(window, path).GetComponent<UILabel>().text;
        }

        private static void ConfirmBox()
        {
            Assert.True(RunUntil(() => MsgBoxUILogic.CurrentInstance != null && MsgBoxUILogic.CurrentInstance.isOpen() && MsgBoxUILogic.CurrentInstance.isUILoadFinish));
            Click(MsgBoxUILogic.CurrentInstance, "BtnOk");
        }

        // A card's heChengBtn, now beside the progress both fills hide, opens the detail: the owned pet's tabs, the
        // unowned one's pieces held over its star row's count.
        [Fact]
        public void TheCodexCardsButtonOpensTheOwnedAndTheUnownedDetail()
        {
            Seed(m_Servers, "seed.petcodex.json");
            PetTuJianUI codex = Open<PetTuJianUI>(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian);
            System.Func<int, PetShowItem> card = id => codex.aTmUIPanel.GetComponentsInChildren<PetShowItem>().FirstOrDefault(c => c.petInfo == id);
            // The catalogue is built twice as it opens (its coroutine, then the answer's staged build, the unowned cards
            // two frames after the owned): each card is pressed once it stands.
            Assert.True(RunUntil(() => card(50002) != null && card(20001) != null && card(20001).heChengBtn != null && card(50002).heChengBtn != null));

            Assert.True(card(20001).heChengBtn.activeInHierarchy && card(50002).heChengBtn.activeInHierarchy);
            Press(card(20001).heChengBtn);
            Assert.True(RunUntil(() => Text(codex, "PetName") == "[88f2a6]20001[-]"));
            Widget(codex, "ShuXingBtn");
            Click(codex, "CloseBtn1");

            Assert.True(RunUntil(() => card(50002) != null));
            Press(card(50002).heChengBtn);
            Assert.True(RunUntil(() => Text(codex, "PetName") == "[88f2a6]50002[-]"));
            Assert.Equal("3/5", Text(codex, "ShengXinValue"));
            Assert.False(codex.aTmUIPanel.transform.Find("ShuXingBtn").gameObject.activeSelf);
            TMUITool.UI(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian, false);
        }

        // The collection awards: the one pet held at begin game reaches row 1 (GetNum 1), granted, not row 2 (grey).
        [Fact]
        public void TheCodexListsTheCollectionAwardsAsTheirCountsReachThem()
        {
            Seed(m_Servers, "seed.petcodex.json");
            PetTuJianUI codex = Open<PetTuJianUI>(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian);
            Click(codex, "TuJianBtn");

            Transform grid = Widget(codex, "Grid").transform;
            Assert.Equal(2, grid.childCount);
            Assert.Equal(new[] { "STR_HUODEGE6248", "13+100" }, grid.GetChild(0).GetComponentsInChildren<UILabel>().Select(l => l.text));
            Assert.Equal(new[] { "STR_HUODEGE6247", "[8e8e8f]13+200[-]" }, grid.GetChild(1).GetComponentsInChildren<UILabel>().Select(l => l.text));
            TMUITool.UI(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian, false);
        }

        // The bonds: group 1 (20001 and 50001) is active exactly when both are on battle; a bond's pet opens its detail.
        [Fact]
        public void TheBondsListTheGroupsActiveWithAllTheirPetsOnBattle()
        {
            Seed(m_Servers, "seed.petcodex.json");
            GameInstance.Game.GetBeiZhanPetList();
            PetZuHeUI bonds = Open<PetZuHeUI>(E_UIWindows_Type.E_UIWindow_JingLin_ZuHe);
            Assert.True(RunUntil(() => Widget(bonds, "Panel/Grid").transform.childCount == 2));

            PetShowItem group = bonds.aTmUIPanel.GetComponentsInChildren<PetShowItem>().First(g => g.groupProperty.ID == 1);
            bool bothOn = Global.Data.equipPet.Any(p => p.GoodsID == 50001) && Global.Data.equipPet.Any(p => p.GoodsID == 20001);
            Assert.Equal(bothOn, group.isActive);
            Assert.Equal(bothOn, group.bg1.activeSelf);

            Press(group.pet2.GetComponentInChildren<GoodsIcon>().gameObject);
            PetDetailUILogic detail = Window<PetDetailUILogic>(E_UIWindows_Type.E_UIWIndow_JingLin_Detail);
            Assert.True(RunUntil(() => detail.isOpen() && detail.isUILoadFinish));
            Assert.Equal(50001, detail.curGoodsId);
            detail.Close();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingLin_ZuHe, false);
        }

        // A tab switched there and back rebuilds the bonds' two rows, the list too short to drag; the rows the
        // rebuild clears are not counted again.
        [Fact]
        public void TheBondsTabsSwitchedBackShowTheirRowsUndraggable()
        {
            Seed(m_Servers, "seed.petcodex.json");
            GameInstance.Game.GetBeiZhanPetList();
            PetZuHeUI bonds = Open<PetZuHeUI>(E_UIWindows_Type.E_UIWindow_JingLin_ZuHe);
            Transform grid = Widget(bonds, "Panel/Grid").transform;
            Assert.True(RunUntil(() => grid.childCount == 2));
            Click(bonds, "Tabs/JueXingTab");
            Assert.True(RunUntil(() => grid.childCount == 1 && grid.GetComponentInChildren<PetShowItem>().groupProperty.ID == 2));
            Click(bonds, "Tabs/NormalTab");
            Assert.True(RunUntil(() => grid.childCount == 2 && grid.GetComponentsInChildren<PetShowItem>().Any(g => g.groupProperty.ID == 1)));
            Assert.False(Widget(bonds, "Panel").GetComponent<UIScrollView>().enabled);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingLin_ZuHe, false);
        }

        // A pet got (the mail's 50001, CMD_SPR_ADD_GOODS): marked new and put on battle in the first free slot, so the
        // bond of 20001 and 50001 turns active. Taken after a new sign-in, before the pets' window asks the pets on
        // battle: the client knows them from the map's entry, so slot 0 (20001's) is not the one asked.
        [Fact]
        public void APetGotIsMarkedNewAndPutOnBattleInAFreeSlot()
        {
            Seed(m_Servers, "seed.petcodex.json");
            SignInTests.SignInAgain();
            GameMailUILogic mail = Open<GameMailUILogic>(E_UIWindows_Type.E_UIWindows_MailUI);
            Assert.True(RunUntil(() => Widget(mail, "MailScrollPanel/MailGrid").transform.childCount > 0));
            Click(mail, "GetAllBtn");
            Store.Goods pet = null;
            Assert.True(RunUntil(() => (pet = m_Servers.Store.Read(m_Servers.Store.Find(Global.Data.RoleID), r => r.Goods.FirstOrDefault(g => g.GoodsID == 50001))) != null && pet.Site == Pets.BattleSite));
            Assert.Equal(1, pet.BagIndex);
            Assert.Contains(pet.Id, PetDataController.GetNewGetPetList());
            mail.Close();

            GameInstance.Game.GetBeiZhanPetList();
            Assert.True(RunUntil(() => Global.Data.equipPet.Count == 2));
            PetZuHeUI bonds = Open<PetZuHeUI>(E_UIWindows_Type.E_UIWindow_JingLin_ZuHe);
            Assert.True(RunUntil(() => bonds.aTmUIPanel.GetComponentsInChildren<PetShowItem>().Any(g => g.groupProperty.ID == 1 && g.isActive)));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingLin_ZuHe, false);
        }

        // The slots drawn from the answer to the page's query (1 and 2 free, 3 priced, 4 on at level
        // 100); slot 3 pressed and confirmed is opened for its 1000 gold.
        [Fact]
        public void TheElementHeartsSlotsAreDrawnAndAPricedOneOpens()
        {
            Seed(m_Servers, "seed.petcodex.json");
            HeartOfElementsUILogic heart = Open<HeartOfElementsUILogic>(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI);
            Assert.True(RunUntil(() => heart.PanelState != null));
            Widget(heart, "Elements_1/opened");
            Assert.Equal("1000", Text(heart, "Elements_3/ZuanShiOpen/CostNum"));
            Widget(heart, "Elements_4/LevelOpen");
            long gold = Global.Data.roleData.Money1;

            Click(heart, "Elements_3");
            ConfirmBox();
            Assert.True(RunUntil(() => heart.PanelState.ElementHeartPos[2] == 1));
            Widget(heart, "Elements_3/opened");
            Assert.True(RunUntil(() => Global.Data.roleData.Money1 == gold - 1000));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI, false);
        }

        // The summons: the ten (the single sends nothing before a summon has told the stage), the single for its stage's
        // powder, the direct for 20 diamonds, each heart into the hearts' bag; with too little powder none is given.
        [Fact]
        public void TheElementHeartsSummonsTakeTheirCostAndGiveHearts()
        {
            Seed(m_Servers, "seed.petcodex.json");
            Store.Role role = m_Servers.Store.Find(Global.Data.RoleID);
            System.Func<int> powder = () => m_Servers.Store.Read(role, r => r.Growb.ElementPowder);
            HeartOfElementsUILogic heart = Open<HeartOfElementsUILogic>(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI);
            Click(heart, "ZhaoHuanBtn");
            Assert.Equal("10", Text(heart, "ZhaoHuanItem1/CostNum"));
            Assert.Equal("20", Text(heart, "ZhiJieZHLabel"));
            int hearts = Global.Data.roleData.ElementHeartList.Count;

            Click(heart, "ZhaoHuanTenBtn");
            Assert.True(RunUntil(() => Global.Data.roleData.ElementHeartList.Count == hearts + 10 && HeartOfElementsDataManager.CurrZhaoHuanNumState > 0));
            System.Func<bool> summoned = () => heart.aTmUIPanel.transform.Find("ZhaoHuanTenBtn").GetComponent<TMButton>().isEnabled;
            Assert.True(RunUntil(summoned));
            int left = powder();
            int cost = int.Parse(Text(heart, "ZhaoHuanOneBtn/CostNum"));
            Click(heart, "ZhaoHuanOneBtn");
            Assert.True(RunUntil(() => Global.Data.roleData.ElementHeartList.Count == hearts + 11));
            Assert.Equal(left - cost, powder());
            Assert.True(RunUntil(summoned));

            int diamonds = Global.Data.roleData.UserMoney;
            Click(heart, "ZhiJieZhaoHuanBtn");
            ConfirmBox();
            Assert.True(RunUntil(() => Global.Data.roleData.ElementHeartList.Count == hearts + 12 && Global.Data.roleData.UserMoney == diamonds - 20));
            Assert.Equal(50102, Global.Data.roleData.ElementHeartList.Last().GoodsID);

            Assert.True(RunUntil(summoned));
            m_Servers.Store.Change(role, r => r.Growb.ElementPowder = 0);
            Click(heart, "ZhaoHuanTenBtn");
            Assert.True(RunUntil(() => HeartOfElementsDataManager._ZhaoHuanData.ErrCode == -1));
            Assert.Equal(hearts + 12, Global.Data.roleData.ElementHeartList.Count);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI, false);
        }
    }
}
