using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.GrowthSystems
{
    // The codex's collection awards after a pet got, the element heart's powder told, an element
    // spirit's level up and the role window's fruits eaten, for a role given what stubs/GameServer/seed.awardsfruits.json gives
    // (pet 20001 on battle, a mail holding pet 50001, 15 powder, goods 3001 x1, fruits 6401 x101 and 6408 x2).
    public class AwardsPowderSpiritsFruitsTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public AwardsPowderSpiritsFruitsTests(InWorld world)
        {
            m_World = world;
            Seed(world, "seed.awardsfruits.json");
        }

        private Store.Role Role()
        {
            return m_World.Store.Find(Global.Data.RoleID);
        }

        private static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        private static string Bar(string item)
        {
            return Text(item + "/_ProgressBar/_BarJinDu");
        }

        // The awards read the collection begin game gives, which a new sign-in parses anew (their lists were kept from
        // the first look on): once the mail's pet is got, the second row (two pets) is granted.
        [Fact]
        public void TheSecondAwardRowIsGrantedAfterAPetIsGotAndANewSignIn()
        {
            PetTuJianUI codex = Open<PetTuJianUI>(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian);
            Click(codex, "TuJianBtn");
            Assert.Equal(new[] { "STR_HUODEGE6247", "[8e8e8f]13+200[-]" }, Widget(codex, "Grid").transform.GetChild(1).GetComponentsInChildren<UILabel>().Select(l => l.text));
            TMUITool.UI(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian, false);
            GameMailUILogic mail = Open<GameMailUILogic>(E_UIWindows_Type.E_UIWindows_MailUI);
            Assert.True(RunUntil(() => Widget(mail, "MailScrollPanel/MailGrid").transform.childCount > 0));
            Click(mail, "GetAllBtn");
            Assert.True(RunUntil(() => m_World.Store.Read(Role(), r => r.Goods.Any(g => g.GoodsID == 50001))));
            mail.Close();

            SignInTests.SignInAgain();
            codex = Open<PetTuJianUI>(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian);
            Click(codex, "TuJianBtn");
            Assert.Equal(new[] { "STR_HUODEGE6248", "13+200" }, Widget(codex, "Grid").transform.GetChild(1).GetComponentsInChildren<UILabel>().Select(l => l.text));
            TMUITool.UI(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian, false);
        }

        // The powder a summon takes is told (CMD_SPR_MONEYCHANGE, type 127), so the label and the single summon's own
        // check read what is left: the ten summons one (stage 1's 10 of the 15), and the single, 5 short of stage 2's 20,
        // hints so and sends nothing.
        [Fact]
        public void TheSummonsPowderIsToldAndTooLittleRefusesTheSingleOnThePage()
        {
            HeartOfElementsUILogic heart = Open<HeartOfElementsUILogic>(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI);
            Assert.Equal("15", Text("XiaoHaoHuoBi_Label"));
            Click(heart, "ZhaoHuanBtn");
            int hearts = Global.Data.roleData.ElementHeartList.Count;

            Click(heart, "ZhaoHuanTenBtn");
            Assert.True(RunUntil(() => Global.Data.roleData.ElementHeartList.Count == hearts + 1 && Text("XiaoHaoHuoBi_Label") == "5"));
            Assert.True(RunUntil(() => heart.aTmUIPanel.transform.Find("ZhaoHuanOneBtn").GetComponent<TMButton>().isEnabled));
            Click(heart, "ZhaoHuanOneBtn");
            Assert.True(RunUntil(() => Hinted("STR_LINGXINFENMOBUZU368")));
            Assert.Equal(hearts + 1, Global.Data.roleData.ElementHeartList.Count);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI, false);
        }

        // Level 1 of grade 1 (its cap 3): a level up takes its row's goods 3001 x1 and 100 gold; the next row's cost
        // shows the none held against the one needed, and its press is refused on the page: nothing is sent,
        // so the stand-in's refusal (ES_Lack_Goods, STR_WUPINBUZU3472) never comes, the level kept.
        [Fact]
        public void ASpiritsLevelUpTakesItsRowsCostsAndOneShortOfGoodsIsRefusedOnThePage()
        {
            YSSpiritUILogic spirits = Open<YSSpiritUILogic>(E_UIWindows_Type.E_UIWindows_YSSpirit);
            Click(spirits, "ItemUIGroup/Item1/Role3DModal");
            YSSpiritUpGradeUILogic grade = Window<YSSpiritUpGradeUILogic>(E_UIWindows_Type.E_UIWindows_YSSpiritUpGrade);
            Assert.True(RunUntil(() => grade.isOpen() && grade.isUILoadFinish));
            long gold = Global.Data.roleData.Money1;

            Click(grade, "LevelUpObj/LevelUpBtn");
            Assert.True(RunUntil(() => YSSpiritManager.GetElementData(1).totalLevel == 2 && GoodsManager.GetTotalGoodsCountByID(3001) == 0));
            Assert.True(RunUntil(() => Global.Data.roleData.Money1 == gold - 100));
            Assert.Equal("10", Widget(spirits, "FightScoreLb").GetComponent<UILabel>().text);

            Assert.True(RunUntil(() => Widget(grade, "CostObj/CostGoodsGrid").GetComponentsInChildren<GoodsIcon>().Any(i => i.GoodsNum.text == "0/1")));

            Click(grade, "LevelUpObj/LevelUpBtn");
            Assert.False(RunUntil(() => Hinted("STR_WUPINBUZU3472"), 2));
            Assert.Equal(2, YSSpiritManager.GetElementData(1).totalLevel);
            Assert.Equal(2, m_World.Store.Read(Role(), r => r.Growb.SpiritLevels[1]));
            grade.Close();
            spirits.Close();
        }

        // The strength fruit: one used, then several by a held press (one a tick to the cap, sent as one use), then a use
        // at the cap refused with its hint; an element fruit used, told in DicElementFruitUseNum.
        [Fact]
        public void FruitsUsedOneAndSeveralFillTheirBarsToTheCapWhereAUseIsRefused()
        {
            RoleUILogic role = Open<RoleUILogic>(E_UIWindows_Type.E_UIWindows_RoleUI);
            Press("GuoShiBtn");
            Press("GuoShiLiLiangItem/_UserBtn");
            Assert.True(RunUntil(() => Bar("GuoShiLiLiangItem") == "[ffffff]1/100[-]"));

            GameObject use = Shown("GuoShiLiLiangItem/_UserBtn");
            UICamera.Notify(use, "OnPress", true);
            Assert.True(RunUntil(() => Shown("GuoShiLiLiangItem/_ProgressBar").GetComponent<UISlider>().value >= 1));
            UICamera.Notify(use, "OnPress", false);
            Assert.True(RunUntil(() => m_World.Store.Read(Role(), r => r.Growth.Fruits[6401]) == 100 && Bar("GuoShiLiLiangItem") == "[f9494f]100/100[-]"));
            Assert.Equal(100, Global.Data.CurrentPropData.TEMPStrength);

            Press("GuoShiLiLiangItem/_UserBtn");
            Assert.True(RunUntil(() => Hinted("STR_YIDADAOSHANGXIANQING6668")));
            Assert.Equal(1, GoodsManager.GetTotalGoodsCountByID(6401));

            Press("YSGuoShiBtn");
            Assert.Equal("[ffffff]0/50[-]", Bar("YSGuoShiGrid/6408"));
            Press("YSGuoShiGrid/6408/_UserBtn");
            Assert.True(RunUntil(() => Bar("YSGuoShiGrid/6408") == "[ffffff]1/50[-]"));
            Assert.Equal(1, GoodsManager.GetTotalGoodsCountByID(6408));
            role.Close();
        }
    }
}
