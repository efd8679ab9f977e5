using System.Linq;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.LevelsAndRefines
{
    // The mount's level-up and awakening and the fashion's stars, each done as its window does it, answered by
    // the servers' stand-in (InWorld) for a role given what stubs/GameServer/seed.mountfashion.json gives.
    public class MountLevelsAndFashionStarsTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public MountLevelsAndFashionStarsTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = LoadSeed();
        }

        public static Seed LoadSeed()
        {
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(System.AppContext.BaseDirectory);
            while (!System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, "stubs", "GameServer", "seed.mountfashion.json")))
            {
                dir = dir.Parent;
            }
            return Seed.Load(System.IO.Path.Combine(dir.FullName, "stubs", "GameServer", "seed.mountfashion.json"));
        }

        public static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        /// <summary>
        /// Fashion 53101 worn, put on from the wardrobe as a player does when it is not.
        /// </summary>
        public static GoodsData WearFashion()
        {
            GoodsData fashion = Global.Data.roleData.GoodsDataList.Find(g => g.GoodsID == 53101);
            if (fashion.Using == 0)
            {
                FashionClothUILogic wardrobe = Open<FashionClothUILogic>(E_UIWindows_Type.E_UIWindows_Fashion_Cloth);
                Click(wardrobe, "BagScrollView/BagGrid/Item/EquipBtn");
                Assert.True(RunUntil(() => fashion.Using == 1));
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_Cloth, false);
            }
            return fashion;
        }

        // The worn fashion's icon on the star page touched once it is given its goods as it loads: touched before, it
        // chooses nothing.
        public static void TouchWorn(WaiGuanQiangHuaUILogic page, GoodsData fashion)
        {
            GoodsIcon worn = null;
            Assert.True(RunUntil(() => (worn = Widget(page, "Left/SecondPos").GetComponentInChildren<GoodsIcon>()) != null && worn.goodsData != null && worn.goodsData.Id == fashion.Id));
            Touch(worn.gameObject);
        }

        public static void Touch(GameObject go)
        {
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
        }

        // The level tab reads Config/MountsLevel.xml; an exp goods of MountsExpGoods (53001, 10 exp) pressed is sent
        // (CMD_SPR_MOUNTSV2NEWLEVELUP) and its answer, the mount, shows its exp on the tab.
        [Fact]
        public void TheMountsExpGoodsFillsItsLevel()
        {
            m_Servers.EnterWorld();
            NewMountUILogic mount = Open<NewMountUILogic>(E_UIWindows_Type.E_UIWindows_NewMountMain);
            Click(mount, "TitleTab/LevelUpBtn");
            int exp = Global.Data.roleData.mountsDataV2.LevelExp;
            Assert.Equal(exp + "/20", Widget(mount, "PanelLevelUp/Progress/ProgressLabel").GetComponent<UILabel>().text);

            Touch(Widget(mount, "PanelLevelUp/LevelUpItemGrid/53001"));

            Assert.True(RunUntil(() => Global.Data.roleData.mountsDataV2.LevelExp == exp + 10));
            Assert.True(RunUntil(() => Widget(mount, "PanelLevelUp/Progress/ProgressLabel").GetComponent<UILabel>().text == (exp + 10) + "/20"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewMountMain, false);
        }

        // A rate attribute (roleTips Type 0) a level row keeps as a fraction shows as a percent, with the next level's
        // and the gain: levels and a tip of our own, removed again, as Config/MountsLevel.xml ships none.
        [Fact]
        public void TheMountLevelsRateAttributeShowsItsFractionAsAPercent()
        {
            m_Servers.EnterWorld();
            DictionaryView<int, RoleTipVO> tips = ConfigVO<RoleTipVO>.Instance.GetData();
            DictionaryView<int, MountEquipLevelVO> levels = ConfigVO<MountEquipLevelVO>.Instance.GetData();
            tips[90001] = new RoleTipVO { ID = 90001, ZiDuan = "90001", Name = "90001", Type = 0 };
            levels[90001] = new MountEquipLevelVO { ID = 90001, Property = "1,10|90001,0.05" };
            levels[90002] = new MountEquipLevelVO { ID = 90002, Property = "1,20|90001,0.08" };
            try
            {
                MountAttributeData rate = MountEquipLevelVO.GetProperty(90001)[90001];
                Assert.Equal("5%", rate.oldAttr);
                Assert.Equal("8%", rate.newAttr);
                Assert.Equal("3%", rate.nextAttr);
            }
            finally
            {
                tips.Remove(90001);
                levels.Remove(90001);
                levels.Remove(90002);
            }
        }

        // The souls come at map entry (CMD_SOUL_BEAST_LIST); the one-click level-up fills soul 1's segment 0 with exp
        // goods 53011 (ExpExchangeTable.xml), the breakthrough at the level's last segment raises it to level 2.
        [Fact]
        public void TheAwakeningsSoulLevelsAndBreaksThrough()
        {
            m_Servers.EnterWorld();
            NewMountAwakenUILogic awaken = Open<NewMountAwakenUILogic>(E_UIWindows_Type.E_UIWindows_NewMountAwaken);
            SoulBeastData soul = Global.Data.roleData.SoulData.First(s => s.soulId == 1);
            Assert.Equal(new[] { 1, 0 }, new[] { soul.jieshu, soul.duanshu });

            Click(awaken, "Right/PanelLevelUp/AutoLevelUp_Button");
            Assert.True(RunUntil(() => soul.duanshu == 1));
            Click(awaken, "Right/PanelLevelUp/LevelTuPo_Button ");

            Assert.True(RunUntil(() => soul.jieshu == 2 && soul.duanshu == 0));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewMountAwaken, false);
        }

        // The star page reads Config/OutFitStar.xml; the star-up of the worn fashion 53101 is sent (CMD_SURFACE_STARUP)
        // and its answer raises the goods' star, which the page shows with the next star's cost.
        [Fact]
        public void TheFashionsStarUpRaisesItsStar()
        {
            m_Servers.EnterWorld();
            GoodsData fashion = WearFashion();
            WaiGuanQiangHuaUILogic page = Open<WaiGuanQiangHuaUILogic>(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua);
            TouchWorn(page, fashion);
            Click(page, "Content/Tab2");
            int star = fashion.Forge_Star;

            Click(page, "Content/UpStar/BtnOk");

            Assert.True(RunUntil(() => fashion.Forge_Star == star + 1));
            Assert.True(RunUntil(() => Widget(page, "Content/UpStar/SLabel").GetComponent<UILabel>().text == (star + 1) * 10 + "%"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false);
        }
    }

    // A store of its own (its own fixture) for a role given too little gold (50 Money1) for the fashion's next star.
    public class FashionStarShortOfGoldTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public FashionStarShortOfGoldTests(InWorld servers)
        {
            m_Servers = servers;
            Seed seed = MountLevelsAndFashionStarsTests.LoadSeed();
            seed.Money1 = 50;
            m_Servers.Seed = seed;
        }

        // The mistake the star-up checks for: the next star's MoneyCost (100) above the gold held opens the guide window
        // and sends nothing (the star stays).
        [Fact]
        public void TheFashionsStarUpWithTooLittleGoldOpensTheGuideAndSendsNothing()
        {
            m_Servers.EnterWorld();
            GoodsData fashion = MountLevelsAndFashionStarsTests.WearFashion();
            WaiGuanQiangHuaUILogic page = MountLevelsAndFashionStarsTests.Open<WaiGuanQiangHuaUILogic>(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua);
            MountLevelsAndFashionStarsTests.TouchWorn(page, fashion);
            Click(page, "Content/Tab2");
            Assert.Equal("[f94f4f]100[-]", Widget(page, "Content/UpStar/TCostValue").GetComponent<UILabel>().text);

            Click(page, "Content/UpStar/BtnOk");

            Assert.True(RunUntil(() => GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaodianGuide).isOpen()));
            Assert.False(RunUntil(() => fashion.Forge_Star != 0, 2));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaodianGuide, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false);
        }
    }
}
