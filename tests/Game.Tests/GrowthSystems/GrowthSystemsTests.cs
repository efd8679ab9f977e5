using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.GrowthSystems
{
    // The growth systems of pets, fashion, accessories, the holy shield, the god-head, the constellation and the element
    // guard, each action done as its window does it, answered by the servers' stand-in (InWorld) for a role given what
    // stubs/GameServer/seed.growth-more.json gives: the goods of src/GameRes these systems act on.
    public class GrowthSystemsTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public GrowthSystemsTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = Seed.Load(System.IO.Path.Combine(Root(), "stubs", "GameServer", "seed.growth-more.json"));
        }

        private static string Root()
        {
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(System.AppContext.BaseDirectory);
            while (!System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, "stubs", "GameServer", "seed.growth-more.json")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        private static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        private static GoodsData Held(int goodsID)
        {
            return Global.Data.roleData.GoodsDataList.Find(g => g.GoodsID == goodsID);
        }

        private static string Text(SelroRel window, string path)
        {
            return Widget(window, path).GetComponent<UILabel>().text;
        }

        // The star tab's refresh reads its row's StarCost (FairyStar.xml, 20011,5); empty, GetPetSuiPian threw
        // FormatException each frame and the labels past it stayed unset. The itemNum and its sliders are the
        // pieces held over the count the row asks (GetPetSuiPian gave 0 and 0).
        [Fact]
        public void ThePetsStarTabShowsThePiecesAndWhatTheNextStarGains()
        {
            m_Servers.EnterWorld();
            Open<PetFightUILogic>(E_UIWindows_Type.E_UIWindows_JingLin_Main);
            PetCommonUI common = Window<PetCommonUI>(E_UIWindows_Type.E_UIWindows_PetCommon);
            Assert.True(RunUntil(() => common.isOpen() && common.isUILoadFinish && Global.Data.equipPet != null && Global.Data.equipPet.Count == 1));

            Click(common, "ShengXingBtn");

            int held = Held(20011) != null ? Held(20011).GCount : 0;
            Assert.True(RunUntil(() => Text(common, "ShengXingPanel/itemNum") == held + "/5"));
            Assert.Equal(held / 5f, Widget(common, "ShengXingPanel/ItemSlider").GetComponent<UISlider>().value);
            Assert.Equal("STR_PET_GRADEUP_GAIN", Text(common, "ShengXingPanel/PropertyStaticSkill"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLin_Main, false);
        }

        // The recycle's quality ticks are kept by ConfirmBtnSet and read back by SettingBtn; its auto-select,
        // finding nothing they let through, hints so and redraws the total (RefreshRecoverNum) from RecoverHunJin
        // (SystemParams.xml, 10,20,50), which missing threw NullReferenceException before the effect was hidden.
        [Fact]
        public void ThePetRecyclesTicksAreKeptByConfirmAndItsAutoSelectHintsAndRedrawsTheTotal()
        {
            m_Servers.EnterWorld();
            PetRecoverUI recycle = Open<PetRecoverUI>(E_UIWindows_Type.E_UIWindows_PetRecover);
            System.Func<string, UIToggle> tick = name => Widget(recycle, name).GetComponent<UIToggle>();
            Click(recycle, "SettingBtn");
            foreach (string name in new[] { "toggleBlue", "toggleZi", "toggleCheng" })
            {
                if (tick(name).value != (name == "toggleZi"))
                {
                    Click(recycle, name);
                }
            }
            Click(recycle, "ConfirmBtnSet");
            Click(recycle, "AutoSelectBtn");

            Assert.True(RunUntil(() => GameUIFrameLogic.GetInstance().m_MainHintLogic.aTmUIPanel.GetComponentsInChildren<UILabel>().Any(l => l.text == "STR_WUFUHESHAIXUANTIAO428")));
            Assert.False(recycle.aTmUIPanel.transform.Find("Effect1").gameObject.activeSelf, "the total redrawn: nothing queued, no soul-gold effect");
            Click(recycle, "SettingBtn");
            Click(recycle, "toggleCheng");
            Click(recycle, "CloseBtn");
            Click(recycle, "SettingBtn");
            Assert.Equal(new[] { false, true, false }, new[] { tick("toggleBlue").value, tick("toggleZi").value, tick("toggleCheng").value });
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_PetRecover, false);
        }

        // A page toggle redraws the red points of all ten slots before it switches the page; Elements_6-10 had
        // no RedPiont (HeartOfElements.view) and the press threw NullReferenceException, the page unswitched.
        [Fact]
        public void TheElementHeartsTogglesSwitchBetweenTheSummonAndTheInlayPage()
        {
            m_Servers.EnterWorld();
            HeartOfElementsUILogic heart = Open<HeartOfElementsUILogic>(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI);
            System.Func<string, bool> shown = page => heart.aTmUIPanel.transform.Find(page).gameObject.activeInHierarchy;

            Click(heart, "ZhaoHuanBtn");
            Assert.True(shown("ZhaoHuan") && !shown("XiangQian"));
            Click(heart, "XiangQianBtn");
            Assert.True(shown("XiangQian") && !shown("ZhaoHuan"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_HeartOfElementsUI, false);
        }

        [Fact]
        public void PuttingOnAFashionWearsItInItsPlaceAndTakesItOutOfTheWardrobesList()
        {
            m_Servers.EnterWorld();
            GoodsData fashion = Held(20101);
            FashionClothUILogic wardrobe = Open<FashionClothUILogic>(E_UIWindows_Type.E_UIWindows_Fashion_Cloth);

            Click(wardrobe, "BagScrollView/BagGrid/Item/EquipBtn");

            Assert.True(RunUntil(() => Global.Data.GetSurfaceData(OutFitTypeEnum.Cloth).Exists(s => s.goods_dbid == fashion.Id && s.goodId == 20101)));
            Assert.Equal(1, fashion.Using);
            Assert.Same(fashion, Widget(wardrobe, "Left/SecondPos").GetComponentInChildren<GoodsIcon>().goodsData);
            Assert.Equal(0, Widget(wardrobe, "BagScrollView/BagGrid").transform.childCount);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_Cloth, false);
        }

        // The worn fashion's Hide tick (on while shown) sends the other state at each press (CMD_SURFACE_SETTING
        // roleID:dbID:show), which the stand-in keeps; the answer sets the leader's surface list, which the next press reads.
        [Fact]
        public void TheWornFashionsHideTickSendsTheOtherStateAtEachPressAndTheStandInKeepsIt()
        {
            m_Servers.EnterWorld();
            GoodsData fashion = Held(20101);
            FashionClothUILogic wardrobe = Open<FashionClothUILogic>(E_UIWindows_Type.E_UIWindows_Fashion_Cloth);
            bool worn = fashion.Using > 0;
            if (!worn)
            {
                Click(wardrobe, "BagScrollView/BagGrid/Item/EquipBtn");
                Assert.True(RunUntil(() => Global.Data.GetSurfaceData(Global.Data.RoleID, fashion.Id) != null));
            }
            Store.Role role = m_Servers.Store.Find(Global.Data.RoleID);
            System.Func<bool, bool> kept = shown => m_Servers.Store.Read(role, r => !r.Growb.HiddenSurfaces.Contains(fashion.Id)) == shown;
            System.Func<bool, bool> shows = shown => Global.Data.GetSurfaceData(Global.Data.RoleID, fashion.Id).state == (shown ? 1 : 0)
                && Widget(wardrobe, "Left/SecondPos/Hide").GetComponent<UIToggle>().value == shown;
            Assert.True(kept(true) && shows(true));

            Click(wardrobe, "Left/SecondPos/Hide");
            Assert.True(RunUntil(() => kept(false)), "the first press hides it in the store");
            Assert.True(RunUntil(() => shows(false)), "the answer sets the surface list and the tick: hidden");
            Click(wardrobe, "Left/SecondPos/Hide");
            Assert.True(RunUntil(() => kept(true)), "the second press sends the other state: shown");
            Assert.True(RunUntil(() => shows(true)), "the answer sets the surface list and the tick: shown");
            if (!worn)
            {
                // Taken off again, as found (the test above puts it on).
                Click(wardrobe, "Left/SecondPos/TakeOff");
                Assert.True(RunUntil(() => Global.Data.GetSurfaceData(Global.Data.RoleID, fashion.Id) == null));
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_Cloth, false);
        }

        [Fact]
        public void RaisingTheHolyShieldPaysAStoneAndItsExpFillsTheNextStar()
        {
            m_Servers.EnterWorld();
            int stones = Held(20301).GCount;
            HolyShieldUILogic shield = Open<HolyShieldUILogic>(E_UIWindows_Type.E_UIWindows_HolyShield);

            Click(shield, "PromoteBtn");

            Assert.True(RunUntil(() => Global.Data.roleData.HolyShieldID == 2));
            Assert.Equal(0, Global.Data.roleData.HolyShieldExp);
            Assert.True(RunUntil(() => Held(20301).GCount == stones - 1));
            Assert.Equal("11", Widget(shield, "ZhanDouLiValueLabel").GetComponent<UILabel>().text);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HolyShield, false);
        }

        // The rune book opens on the book that owns the next rune: with book 101's six runes active (MeiLanFuWenId 106),
        // book 102, none of whose runes is active, shows no attack and the gain of its rune 107 (Attack 1,
        // Config/XingZuo/MeiLan.xml), not book 101's last rune.
        [Fact]
        public void TheRuneBookShowsTheAttributesOfTheBookOwningTheNextRune()
        {
            m_Servers.EnterWorld();
            int active = Global.Data.roleData.MeiLanFuWenId;
            Global.Data.roleData.MeiLanFuWenId = 106;
            try
            {
                SelroRel book = Open<SelroRel>(E_UIWindows_Type.E_UIWindows_MeiLanZhiShu);
                Assert.Equal("0", Text(book, "info2/Grid/Attack/value"));
                Assert.Equal("1", Text(book, "info2/Grid/Attack/add/value"));
            }
            finally
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_MeiLanZhiShu, false);
                Global.Data.roleData.MeiLanFuWenId = active;
            }
        }

        [Fact]
        public void TheArtifactOpensFromItsJumpAndAStepCountsTowardsItsLevel()
        {
            m_Servers.EnterWorld();

            Assert.True(PlayZone.GetInstance().ShowUI(ChuanQiUI.ShenQiUI));
            ShenQiUILogic artifact = Window<ShenQiUILogic>(E_UIWindows_Type.E_UIWindows_ShenQiUI);
            Assert.True(RunUntil(() => artifact.isOpen() && artifact.isUILoadFinish));
            Click(artifact, "UP_Button");

            Assert.True(RunUntil(() => Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiUPNumber] == 1));
            Assert.Equal("10%", Widget(artifact, "ProgressBarNum_Label").GetComponent<UILabel>().text);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenQiUI, false);
        }

        [Fact]
        public void TheArtifactsShowTickShowsTheStoredStateAndAPressTurnsItInTheStandInsStore()
        {
            m_Servers.EnterWorld();
            Store.Role role = m_Servers.Store.Find(Global.Data.RoleID);
            int stored = role.Growb.ArtifactShow;
            int turned = stored == (int)DaTianShiWingState.Show ? (int)DaTianShiWingState.Hide : (int)DaTianShiWingState.Show;
            ShenQiUILogic artifact = Open<ShenQiUILogic>(E_UIWindows_Type.E_UIWindows_ShenQiUI);
            UIToggle tick = Widget(artifact, "isShowToggle").GetComponent<UIToggle>();
            RunUntil(() => false, 1);
            // The tick's starting value, set as the window opens, asks nothing.
            Assert.Equal(stored == (int)DaTianShiWingState.Show, tick.value);
            Assert.Equal(stored, role.Growb.ArtifactShow);

            Click(artifact, "isShowToggle");

            Assert.True(RunUntil(() => role.Growb.ArtifactShow == turned));
            Assert.Equal(turned == (int)DaTianShiWingState.Show, tick.value);
            Assert.Equal(turned, Global.Data.roleData.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiIsShow]);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenQiUI, false);
        }

        [Fact]
        public void RefiningTheGodHeadAddsSavedPointsWhichLetItAdvanceAndItsAwakeningTakesItsGoods()
        {
            m_Servers.EnterWorld();
            GodHeadUILogic godHead = Open<GodHeadUILogic>(E_UIWindows_Type.E_UIWindows_GodHeadUI);
            GodHeadsData data = GodHeadManager.Instance.GodHeadData;

            // Step 1's rolls are 8 a personality, capped at 15: two refinings saved pass its limit of 20 points.
            for (int i = 1; i <= 2; i++)
            {
                Click(godHead, "ManuallyUpgrade_Btn");
                Assert.True(RunUntil(() => data.RefiningNoSaveProps.Count == 2));
                Click(godHead, "SaveResult_Btn");
                Assert.True(RunUntil(() => data.RefiningNoSaveProps.Count == 0 && data.PersonalityCount == 16 * i - 2 * (i - 1)));
            }
            Assert.Equal(15, data.RefiningProps[1]);
            Click(godHead, "JinJie_Toggle");
            Click(godHead, "UpStage_Btn");
            Assert.True(RunUntil(() => Global.Data.roleData.GodHeadLevel == 2));

            int goods = Held(3001).GCount;
            RunUntil(() => false, 1);
            ShenGeJueXingUILogic awakening = Open<ShenGeJueXingUILogic>(E_UIWindows_Type.E_UIWindows_ShenGeJueXing);
            Click(awakening, "attributePartParent/jueXingBtn");
            Assert.True(RunUntil(() => ShenGeJueXingManager.IsJueXing && Held(3001).GCount == goods - 1));
            Assert.Equal(1, ShenGeJueXingManager.CurJieShu);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenGeJueXing, false);
        }

        // Step 1's limit is 20 points: 10 a personality reach it (the hint's 20/20), so the advance tab offers the
        // advance, which the stand-in takes. The role's god-head is told anew as at map entry, and put back after.
        [Fact]
        public void GodHeadPointsReachingTheStagesLimitLetItAdvance()
        {
            m_Servers.EnterWorld();
            Store.Role role = m_Servers.Store.Find(Global.Data.RoleID);
            int level = m_Servers.Store.Read(role, r => r.Growb.GodHeadLevel);
            Dictionary<int, int> points = m_Servers.Store.Read(role, r => r.Growb.GodHeadProps);
            Connection connection = Leader.ConnectionOf(m_Servers.Servers, role.RoleID);
            m_Servers.Store.Change(role, r => { r.Growb.GodHeadLevel = 1; r.Growb.GodHeadProps = new Dictionary<int, int> { { 1, 10 }, { 2, 10 } }; });
            connection.SendProto(TCPGameServerCmds.CMD_SHENGE_DATA, GodHead.Data(m_Servers.Store, role));
            try
            {
                Assert.True(RunUntil(() => Global.Data.roleData.GodHeadLevel == 1 && GodHeadManager.Instance.GodHeadData.PersonalityCount == 20));
                GodHeadUILogic godHead = Open<GodHeadUILogic>(E_UIWindows_Type.E_UIWindows_GodHeadUI);
                // A frame on, as the window sets its tabs after it opens.
                RunUntil(() => false, 1);
                Click(godHead, "JinJie_Toggle");
                // Shown: the advance's button, not the hint of the condition unmet.
                Widget(godHead, "UpStageObj");
                Widget(godHead, "UnFullLevelObj");
                Click(godHead, "UpStage_Btn");
                Assert.True(RunUntil(() => Global.Data.roleData.GodHeadLevel == 2));
            }
            finally
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GodHeadUI, false);
                m_Servers.Store.Change(role, r => { r.Growb.GodHeadLevel = level; r.Growb.GodHeadProps = points; });
                connection.SendProto(TCPGameServerCmds.CMD_SHENGE_DATA, GodHead.Data(m_Servers.Store, role));
                RunUntil(() => Global.Data.roleData.GodHeadLevel == System.Math.Max(1, level), 5);
            }
        }

        [Fact]
        public void TheGuardBoxsTipWearsAGuardInTheFirstSlotAndItsLevelUpTakesTheLevelsMaterials()
        {
            m_Servers.EnterWorld();
            GoodsData guard = Held(20501);
            int materials = Held(20511).GCount;
            YSGuardUILogic guards = Open<YSGuardUILogic>(E_UIWindows_Type.E_UIWindows_YSGUARD);
            YSGuardBoxUILogic box = Window<YSGuardBoxUILogic>(E_UIWindows_Type.E_UIWindows_YSGUARDBOX);
            Assert.True(RunUntil(() => box.isOpen() && box.isUILoadFinish));
            GoodsIcon icon = null;
            Assert.True(RunUntil(() => (icon = System.Array.Find(box.aTmUIPanel.GetComponentsInChildren<GoodsIcon>(), i => i.goodsData == guard)) != null));

            GGoodTips.RaiseOperation(null, icon, TipsOperationTypes.Peidai, guard, null);

            Assert.True(RunUntil(() => GoodsManager.GetCurGuard(0) != null));
            Assert.Equal(guard.Id, GoodsManager.GetCurGuard(0).Id);
            Assert.Null(Held(20501));
            Assert.Equal("20501", Widget(guards, "TitleBg/Title").GetComponent<UILabel>().text);

            Click(guards, "BtnUp");
            YSGuardLvUpUILogic levelUp = Window<YSGuardLvUpUILogic>(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP);
            Assert.True(RunUntil(() => levelUp.isOpen() && levelUp.isUILoadFinish));
            Click(levelUp, "LevelUpBtn");
            Assert.True(RunUntil(() => GoodsManager.GetCurGuard(0).Forge_level == 1 && Held(20511).GCount == materials - 1));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUARD, false);
        }

        // The guard window's level-up pressed again while the level window it opened is still open shows the guard:
        // OpenUI's close of the open window puts a fresh instance in its place, and the guard was given to the one
        // closed, so the fresh one opened empty.
        [Fact]
        public void TheGuardsLevelUpPressedAgainWhileItsLevelWindowIsOpenShowsTheGuard()
        {
            m_Servers.EnterWorld();
            GoodsData guard = Held(20501);
            YSGuardUILogic guards = Open<YSGuardUILogic>(E_UIWindows_Type.E_UIWindows_YSGUARD);
            YSGuardBoxUILogic box = Window<YSGuardBoxUILogic>(E_UIWindows_Type.E_UIWindows_YSGUARDBOX);
            Assert.True(RunUntil(() => box.isOpen() && box.isUILoadFinish));
            // Worn here unless the guard box's test wore it already.
            if (guard != null)
            {
                GoodsIcon icon = null;
                Assert.True(RunUntil(() => (icon = System.Array.Find(box.aTmUIPanel.GetComponentsInChildren<GoodsIcon>(), i => i.goodsData == guard)) != null));
                GGoodTips.RaiseOperation(null, icon, TipsOperationTypes.Peidai, guard, null);
            }
            Assert.True(RunUntil(() => GoodsManager.GetCurGuard(0) != null && Text(guards, "TitleBg/Title") == "20501"));

            Click(guards, "BtnUp");
            YSGuardLvUpUILogic levelUp = Window<YSGuardLvUpUILogic>(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP);
            Assert.True(RunUntil(() => levelUp.isOpen() && levelUp.isUILoadFinish));
            Click(guards, "BtnUp");
            levelUp = Window<YSGuardLvUpUILogic>(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP);
            Assert.True(RunUntil(() => levelUp.isOpen() && levelUp.isUILoadFinish));

            Assert.Equal("20501", Text(levelUp, "labelName"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUARD, false);
        }

        [Fact]
        public void ASummonCostsCallMoneyAndPutsTheStarMarkInItsBagEndingTheWait()
        {
            m_Servers.EnterWorld();
            int callMoney = Global.Data.roleData.GalaxyCallMoney;
            int marks = XingHenDataManager.GetBagAllXingHenGoodsData().Count;
            XingHenZhaoHuanUILogic summon = Open<XingHenZhaoHuanUILogic>(E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan);

            summon.RequestChouJiang(XingHenZhaoHuanUILogic.DrawType.One);

            Assert.True(Super.IsNetWaiting);
            Assert.True(RunUntil(() => XingHenDataManager.GetBagAllXingHenGoodsData().Count == marks + 1 && !Super.IsNetWaiting));
            Assert.Equal(callMoney - 1, Global.Data.roleData.GalaxyCallMoney);
            Assert.Equal(600, ConfigVO<GoodVO>.Instance.GetData(XingHenDataManager.GetBagAllXingHenGoodsData()[marks].GoodsID).Categoriy);
            Assert.DoesNotContain(Global.Data.roleData.GoodsDataList, g => g.Site == 1005);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan, false);
        }

        [Fact]
        public void TheAccessoriesWindowsHolesEndItsWaitAndAnOrnamentFittedLeavesTheBagForTheOrnamentBag()
        {
            m_Servers.EnterWorld();
            GoodsData ornament = Held(20201);
            ShiPinZhuangPeiUILogic accessories = Open<ShiPinZhuangPeiUILogic>(E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei);
            Assert.True(RunUntil(() => !Super.IsNetWaiting));

            Click(accessories, "ShiPinIconGrid/Slot1");
            ShiPinListUILogic list = Window<ShiPinListUILogic>(E_UIWindows_Type.E_UIWindows_ShiPin_List);
            Assert.True(RunUntil(() => list.isOpen() && list.isUILoadFinish));
            GoodsIcon icon = list.aTmUIPanel.GetComponentInChildren<GoodsIcon>();
            Assert.Same(ornament, icon.goodsData);
            icon.OnMouseButtonUp(icon.gameObject);

            Assert.True(RunUntil(() => ShiPinManager.GetOrnamentFromBagList(ornament.Id) != null));
            Assert.Null(Held(20201));
            Assert.Equal(20201, Widget(accessories, "ShiPinIconGrid/Slot1/IconParent").GetComponentInChildren<GoodsIcon>().goodsData.GoodsID);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei, false);
        }

        [Fact]
        public void ThePetsWindowLevelsThePetOnBattleAndItsAwakeningAndFirstSealTakeTheirGoods()
        {
            m_Servers.EnterWorld();
            int materials = Held(20011).GCount;
            PetFightUILogic pets = Open<PetFightUILogic>(E_UIWindows_Type.E_UIWindows_JingLin_Main);
            PetCommonUI common = Window<PetCommonUI>(E_UIWindows_Type.E_UIWindows_PetCommon);
            Assert.True(RunUntil(() => common.isOpen() && common.isUILoadFinish && Global.Data.equipPet != null && Global.Data.equipPet.Count == 1));
            Assert.Equal(20001, Global.Data.equipPet[0].GoodsID);
            Assert.Equal(1, Global.Data.equipPet[0].Forge_level);

            Click(common, "ShengJiBtn");
            Click(common, "LevelUpPanel/LevelUpBtn");
            Assert.True(RunUntil(() => Global.Data.equipPet[0].Forge_level == 2));
            Assert.True(RunUntil(() => Widget(common, "LevelUpPanel/PetLevelLeft").GetComponent<UILabel>().text == "STR_JI1986 2"));

            Click(common, "JueXingBtn");
            Click(common, "JueXingPanel/AwakenBtn");
            Assert.True(RunUntil(() => Global.Data.equipPet[0].EquipAwakeLevel == 1 && Held(20011).GCount == materials - 1));
            RunUntil(() => false, 120);
            Click(common, "JueXingPanel/AwakenBtn");
            Assert.True(RunUntil(() => Global.Data.equipPet[0].UnSealNum == 1 && Held(20011).GCount == materials - 2));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLin_Main, false);
            Assert.False(common.isOpen());
        }

        // The god-head awakening's action (the state PlayShenGeJueXingAction puts the leader in) ends and the leader
        // stands again, with no jumping camera on the main camera.
        [Fact]
        public void TheAwakeningsActionEndsAndTheLeaderStandsAgain()
        {
            m_Servers.EnterWorld();
            AldaRix.GameEngine.GameCore.LeaderSprite leader = Global.Data.GameScene.Leader;
            Assert.True(RunUntil(() => leader.RoleAction != null && leader.RoleAction.GetCurrentState() == ActionState.Idle));

            leader.RoleAction.SetSpriteState(ActionState.ShenGeJueXing);

            Assert.Equal(ActionState.ShenGeJueXing, leader.RoleAction.GetCurrentState());
            Assert.True(RunUntil(() => leader.RoleAction.GetCurrentState() == ActionState.Idle, 5));
        }
    }
}
