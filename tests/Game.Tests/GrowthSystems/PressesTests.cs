using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.Players;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.GrowthSystems
{
    // The growth and marriage presses the stand-in answers, each pressed in its window as a player does,
    // for a role given what stubs/GameServer/seed.growpresses.json gives.
    public class PressesTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public PressesTests(InWorld world)
        {
            m_World = world;
            // Set for each test, since xUnit builds this class anew for every test while the
            // InWorld fixture stays.
            Seed(world, "seed.growpresses.json");
        }

        private static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        private static bool Shown(SelroRel window, string path)
        {
            // A missing path counts as not shown rather than throwing, so waits can poll widgets
            // that appear later.
            Transform t = window.aTmUIPanel.transform.Find(path);
            return t != null && t.gameObject.activeInHierarchy;
        }

        private static string Text(SelroRel window, string path)
        {
            return Widget(window, path).GetComponent<UILabel>().text;
        }

        private static void Ok()
        {
            // Waits for the current message box to be open, loaded and showing BtnOk, then presses
            // it; the test fails when no box comes.
            Assert.True(RunUntil(() => MsgBoxUILogic.CurrentInstance != null && MsgBoxUILogic.CurrentInstance.isOpen() && MsgBoxUILogic.CurrentInstance.isUILoadFinish && Shown(MsgBoxUILogic.CurrentInstance, "BtnOk")));
            Click(MsgBoxUILogic.CurrentInstance, "BtnOk");
        }

        private static void Pick(int goodsID)
        {
            ShiPinListUILogic list = Window<ShiPinListUILogic>(E_UIWindows_Type.E_UIWindows_ShiPin_List);
            Assert.True(RunUntil(() => list.isOpen() && list.isUILoadFinish));
            // First throws when no icon in the list holds that goods ID, which fails the test.
            GoodsIcon icon = list.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().First(i => i.goodsData.GoodsID == goodsID);
            icon.OnMouseButtonUp(icon.gameObject);
        }

        private static Transform Named(SelroRel window, string name, string parent = null)
        {
            Transform found = null;
            // Searches every transform under the panel by name, and also by its parent's name when
            // one is given, so rows with the same name can be told apart; the wait's assignment
            // keeps the one found.
            Assert.True(RunUntil(() => (found = window.aTmUIPanel.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name && (parent == null || t.parent.name == parent))) != null), name + " shown");
            return found;
        }

        private static void Press(Component widget)
        {
            // Sends press down, release, then click, the order NGUI uses for a tap, and runs one
            // frame so the handlers act before the caller checks.
            UICamera.Notify(widget.gameObject, "OnPress", true);
            UICamera.Notify(widget.gameObject, "OnPress", false);
            UICamera.Notify(widget.gameObject, "OnClick", null);
            FrameLoop.RunFrame();
        }

        private static int Held(int goodsID)
        {
            // Summing the stacks counts goods spread over several bag cells, and gives 0 when none
            // is held.
            return Global.Data.roleData.GoodsDataList.Where(g => g.GoodsID == goodsID).Sum(g => g.GCount);
        }

        [Fact]
        public void APricedHolePaidForOpensForTheOrnaments()
        {
            ShiPinZhuangPeiUILogic accessories = Open<ShiPinZhuangPeiUILogic>(E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei);
            Assert.True(RunUntil(() => !Super.IsNetWaiting));
            long money = Global.Data.roleData.Money1;
            // Slot 4 is a priced hole: the press asks in a box, and Ok pays.
            Click(accessories, "ShiPinIconGrid/Slot4");
            Ok();
            Assert.True(RunUntil(() => Global.Data.roleData.OrnamentHoleInfoList.First(h => h.nHoleIndex == 4).nOpenState == 1));
            // Opening the hole cost 200 of Money1.
            Assert.Equal(money - 200, Global.Data.roleData.Money1);
            accessories.Close();
        }

        [Fact]
        public void AnOrnamentTakenOffComesBackToTheBagAndTheRecycleTurnsOneIntoPowder()
        {
            ShiPinZhuangPeiUILogic accessories = Open<ShiPinZhuangPeiUILogic>(E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei);
            Assert.True(RunUntil(() => !Super.IsNetWaiting));
            int held = Held(20201);
            ShiPinListUILogic list = Window<ShiPinListUILogic>(E_UIWindows_Type.E_UIWindows_ShiPin_List);
            Assert.True(RunUntil(() =>
            {
                // Pressed on each round of the wait until the list is open, not just once.
                Click(accessories, "ShiPinIconGrid/Slot2");
                return list.isOpen();
            }));
            Pick(20201);
            // Fitting the ornament takes one from the bag.
            Assert.True(RunUntil(() => Held(20201) == held - 1));
            Click(accessories, "ShiPinIconGrid/Slot2");
            // Pressing the filled slot again brings up Btn_UnLoad, whose press returns the
            // ornament to the bag.
            Press(Named(accessories, "Btn_UnLoad"));
            Assert.True(RunUntil(() => Held(20201) == held));

            ShiPinHuiShouUILogic recycle = Open<ShiPinHuiShouUILogic>(E_UIWindows_Type.E_UIWindows_ShiPin_HuiShou);
            long powder = Global.Data.roleData.LingWenOfOrnament;
            Click(recycle, "Slots/Item1/ShiPinIconItem");
            // The same ornament is picked for the recycle's first slot, and BtnOK confirms the
            // choice.
            Pick(20201);
            Click(Window<ShiPinListUILogic>(E_UIWindows_Type.E_UIWindows_ShiPin_List), "BtnOK");
            Click(recycle, "RecoverBtn");
            // Done when one ornament is gone and isRecoving is back to false.
            Assert.True(RunUntil(() => Held(20201) == held - 1 && !recycle.isRecoving));
            // One ornament of this kind recycles into 10 powder.
            Assert.Equal(powder + 10, Global.Data.roleData.LingWenOfOrnament);
            // The award tip is closed here so that it does not stay open into the next test.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic, false);
            recycle.Close();
            accessories.Close();
        }

        [Fact]
        public void AnElementSpiritsGradeUpReachesGradeTwoItsLast()
        {
            YSSpiritUILogic spirits = Open<YSSpiritUILogic>(E_UIWindows_Type.E_UIWindows_YSSpirit);
            Click(spirits, "ItemUIGroup/Item1/Role3DModal");
            YSSpiritUpGradeUILogic grade = Window<YSSpiritUpGradeUILogic>(E_UIWindows_Type.E_UIWindows_YSSpiritUpGrade);
            Assert.True(RunUntil(() => grade.isOpen() && grade.isUILoadFinish));
            // The grade up waits for grade 1's last level (3).
            for (int level = 2; level <= 3; level++)
            {
                Click(grade, "LevelUpObj/LevelUpBtn");
                // Each press raises totalLevel by one, and the level is checked before the next
                // press.
                Assert.True(RunUntil(() => YSSpiritManager.GetElementData(1).totalLevel == level));
            }
            Assert.Equal("1STR_JIE5086", Text(grade, "CurToNextObj/levelLeft"));
            Click(grade, "UpGradeObj/NotFullUpGradeObj/UpGradeBtn");
            // Grade 2 is the last, so after the grade up the full panel shows in place of the
            // not-full one.
            Assert.True(RunUntil(() => Shown(grade, "UpGradeObj/FullUpGradeObj")));
            Assert.Equal(2, YSSpiritManager.GetElementData(1).jieshu);
            grade.Close();
            spirits.Close();
        }

        [Fact]
        public void TheDecomposeTakesTheMarksForStarSandAndTheGiftIsBoughtWhenTheCallMoneyIsShort()
        {
            XingHenFenJieUILogic decompose = Open<XingHenFenJieUILogic>(E_UIWindows_Type.E_UIWindows_XingHenFenJie);
            // Empty grid cells carry null goodsData; the seed gives two marks.
            Assert.True(RunUntil(() => Widget(decompose, "RightContentPanel/RightBagGrid").GetComponentsInChildren<GoodsIcon>().Count(i => i.goodsData != null) == 2));
            foreach (GoodsIcon icon in Widget(decompose, "RightContentPanel/RightBagGrid").GetComponentsInChildren<GoodsIcon>().Where(i => i.goodsData != null).ToList())
            {
                icon.OnMouseButtonUp(icon.gameObject);
            }
            // The two marks picked sell for 2 in all.
            Assert.Equal("2", Text(decompose, "SellMoney/CostValue"));
            Click(decompose, "QuanBuHuiShouBtn");
            // GalaxyMoney is asserted as exactly 2, so the role starts with none, and the bag of
            // marks ends empty.
            Assert.True(RunUntil(() => Global.Data.roleData.GalaxyMoney == 2 && XingHenDataManager.GetBagAllXingHenGoodsData().Count == 0));
            decompose.Close();

            XingHenZhaoHuanUILogic summon = Open<XingHenZhaoHuanUILogic>(E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan);
            int bound = Global.Data.roleData.Gold;
            int held = Held(3001);
            // The call money is short, so the one-draw press asks in a box, and Ok leads to the
            // gift window.
            Click(summon, "NormalOneBtn");
            Ok();
            LiBaoDetailUILogic gift = Window<LiBaoDetailUILogic>(E_UIWindows_Type.E_UIWindows_GiftDragon);
            Assert.True(RunUntil(() => gift.isOpen() && gift.isUILoadFinish));
            Press(Named(gift, "BuyBtn"));
            // The second Ok confirms the purchase.
            Ok();
            // The goods are told before the buy's answer, whose award tip closes the windows open: it is waited for
            // here, not left to close the next test's window.
            AwardGoodsTipsUILogic award = Window<AwardGoodsTipsUILogic>(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic);
            Assert.True(RunUntil(() => Held(3001) == held + 1 && award.isOpen()));
            // The gift cost 10 Gold.
            Assert.Equal(bound - 10, Global.Data.roleData.Gold);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic, false);
            summon.Close();
        }

        [Fact]
        public void AChildSkillLearntIsPutOnItsMainSkill()
        {
            SkillUILogic skills = Open<SkillUILogic>(E_UIWindows_Type.E_UIWindows_SkillUI);
            // ButtonWidget2 is found under UpgradeTab, and row 111 under row 101, the main skill
            // it is put on.
            Press(Named(skills, "ButtonWidget2", "UpgradeTab"));
            Press(Named(skills, "111", "101"));
            // Activated only when not yet learnt, so the test holds whether or not skill 111 was
            // learnt before.
            if (SkillManager.GetSkillDataByID(111) == null)
            {
                Press(Named(skills, "ActiveBtn"));
                Assert.True(RunUntil(() => SkillManager.GetSkillDataByID(111) != null));
            }
            // The Equip button under Common1 puts the child skill on its main skill.
            Transform equip = Named(skills, "Equip", "Common1");
            Press(equip);
            Assert.True(RunUntil(() => SkillManager.GetSkillDataByID(101).RelateSkillID == 111));
            Assert.True(RunUntil(() => equip.GetComponentInChildren<UILabel>().text == "STR_XIEZAI5"));
            skills.Close();
        }

        [Fact]
        public void TheMountIsUsedAndRestedAndASkinMadeActive()
        {
            NewMountUILogic mount = Open<NewMountUILogic>(E_UIWindows_Type.E_UIWindows_NewMountMain);
            Press(Named(mount, "TrainBtn"));
            bool used = Global.Data.roleData.mountsDataV2.IsUse;
            // Whichever of the two buttons fits the current state is pressed, so the test flips
            // the state either way.
            Transform use = Named(mount, used ? "Miss_Button" : "Rade_Button");
            Press(use);
            // Done when IsUse has flipped and the pressed button is hidden.
            Assert.True(RunUntil(() => Global.Data.roleData.mountsDataV2.IsUse != used && !use.gameObject.activeInHierarchy));

            NewMountSkinLogic skins = Open<NewMountSkinLogic>(E_UIWindows_Type.E_UIWindows_NewMountSkin);
            int held = Held(3001);
            // Skin row 1 under Table is chosen, then activated at the cost of one goods 3001.
            Press(Named(skins, "1", "Table"));
            Click(skins, "Right/Activiate");
            // SkinIDs is checked for null first, since the wait polls before any answer arrives.
            Assert.True(RunUntil(() => Global.Data.roleData.mountsDataV2.SkinIDs != null && Global.Data.roleData.mountsDataV2.SkinIDs.Contains(1) && Shown(skins, "Right/Rade")));
            Assert.Equal(held - 1, Held(3001));
            skins.Close();
            mount.Close();
        }

        [Fact]
        public void TheFirstPersonalityRefinedIsTheMainAndTheSetMainMakesAnotherTheMain()
        {
            GodHeadUILogic godHead = Open<GodHeadUILogic>(E_UIWindows_Type.E_UIWindows_GodHeadUI);
            Press(Named(godHead, "ManuallyUpgrade_Btn"));
            Assert.True(RunUntil(() => GodHeadManager.Instance.GodHeadData.RefiningNoSaveProps.Count > 0));
            Press(Named(godHead, "SaveResult_Btn"));
            // The first personality saved becomes the main one, ID 1.
            Assert.True(RunUntil(() => GodHeadManager.Instance.GodHeadData.MainPersonalityId == 1));
            Press(Named(godHead, "Bg_Spr", "PersonalityTwo"));
            // Selecting the second personality's background and then pressing PerState_Btn makes
            // it the main one.
            Press(Named(godHead, "PerState_Btn"));
            Assert.True(RunUntil(() => GodHeadManager.Instance.GodHeadData.MainPersonalityId == 2));
            Assert.Equal(2, GodHeadMain.Main(m_World.Store.Find(Global.Data.RoleID)));
            godHead.Close();
        }

        private OtherPlayer Rival()
        {
            OtherPlayer rival = new OtherPlayer(m_World.Servers, "rival", "Rival", r =>
            {
                r.Level = 50;
                r.Occupation = 2;
            });
            Assert.True(RunUntil(() => ObjectsManager.FindSprite(rival.Role.RoleID) != null));
            return rival;
        }

        // The auto-refuse kept refuses a proposal; then married, the wedding booked (its luxury tier's price too high
        // only hints), the free divorce refused, asked again and accepted.
        [Fact]
        public void TheAutoRefuseRefusesAProposalTheWeddingIsBookedAndTheDivorceRefusedThenAccepted()
        {
            using (OtherPlayer rival = Rival())
            {
                rival.Send(TCPGameServerCmds.CMD_SPR_MARRY_AUTO_REJECT, rival.Role.RoleID + ":1");
                Assert.Equal("1:1", rival.NextText(TCPGameServerCmds.CMD_SPR_MARRY_AUTO_REJECT));
                YuanFenUILogic page = Open<YuanFenUILogic>(E_UIWindows_Type.E_UIWindows_YuanFenUI);
                Click(page, "NOMarry/RequestBtn");
                TeamInviteListUILogic singles = Window<TeamInviteListUILogic>(E_UIWindows_Type.E_UIWindows_TeamNewInvite);
                Assert.True(RunUntil(() => singles.isOpen() && singles.isUILoadFinish));
                Click(singles, "Tabs/btnNear");
                // The rival shows in the near tab as a row with an invite button.
                Assert.True(RunUntil(() => Shown(singles, "HaveRequest/ScrollView/listBox/RoleItem/inviteBtn")));
                Click(singles, "HaveRequest/ScrollView/listBox/RoleItem/inviteBtn");
                RequestMarryUILogic request = Window<RequestMarryUILogic>(E_UIWindows_Type.E_UIWindows_RequestMarry);
                Assert.True(RunUntil(() => request.isOpen() && request.isUILoadFinish));
                Click(request, "Request/RequestBtn");
                // The proposal is refused for the rival, so none stays in its Proposals, and the
                // wait flag clears.
                Assert.True(RunUntil(() => m_World.Store.Find(rival.Role.RoleID).Social.Proposals.Count == 0 && !Super.IsNetWaiting));
                Assert.Empty(m_World.Store.Find(rival.Role.RoleID).Social.Proposals);
                request.Close();
                singles.Close();
                page.Close();

                // The rival now proposes to the leader as roleID:targetID, and the leader's store
                // records the proposal.
                rival.Send(TCPGameServerCmds.CMD_SPR_MARRY_INIT, string.Join(":", rival.Role.RoleID, Global.Data.RoleID));
                Assert.True(RunUntil(() => m_World.Store.Find(Global.Data.RoleID).Social.Proposals.Contains(rival.Role.RoleID)));
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MARRY_REPLY, string.Join(":", Global.Data.RoleID, rival.Role.RoleID, 1));
                Assert.True(RunUntil(() => m_World.Store.Find(Global.Data.RoleID).Social.SpouseID == rival.Role.RoleID && !Super.IsNetWaiting));

                page = Open<YuanFenUILogic>(E_UIWindows_Type.E_UIWindows_YuanFenUI);
                Assert.True(RunUntil(() => Shown(page, "HasMarry/RightPart/JuBanBtn")));
                Click(page, "HasMarry/RightPart/JuBanBtn");
                WeddingPartyUILogic wedding = Window<WeddingPartyUILogic>(E_UIWindows_Type.E_UIWindows_WeddingParty);
                Assert.True(RunUntil(() => wedding.isOpen() && wedding.isUILoadFinish && Shown(wedding, "RightBottom/rightBottomBtn")));
                long money = Global.Data.roleData.Money1;
                // With the default tier, the press books nothing.
                Click(wedding, "RightBottom/rightBottomBtn");
                Assert.False(WeddingPartyManager.isYuDingWeddingParty());
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaodianGuide, false);
                // The normal tier's tab is found by its label's text key and pressed through the
                // label's grandparent.
                Press(wedding.aTmUIPanel.GetComponentsInChildren<UILabel>().First(l => l.text == "STR_WeddingParty_PuTongWeddingPartyTabName").transform.parent.parent);
                // The normal tier costs 100, shown before booking and then taken from Money1.
                Assert.True(RunUntil(() => Shown(wedding, "RightBottom/costMoneyObj/costLabel") && Text(wedding, "RightBottom/costMoneyObj/costLabel") == "100"));
                Click(wedding, "RightBottom/rightBottomBtn");
                Ok();
                Assert.True(RunUntil(() => WeddingPartyManager.isYuDingWeddingParty()));
                Assert.Equal(1, WeddingPartyManager.GetJuXingWeddingPartyType());
                Assert.Equal(money - 100, Global.Data.roleData.Money1);
                wedding.Close();
                page.Close();

                // Answer 3 refuses the divorce and 2 accepts it; the loop runs the refusal first.
                for (int answer = 3; answer >= 2; answer--)
                {
                    page = Open<YuanFenUILogic>(E_UIWindows_Type.E_UIWindows_YuanFenUI);
                    Assert.True(RunUntil(() => Shown(page, "HasMarry/RightPart/JieChuBtn")));
                    Click(page, "HasMarry/RightPart/JieChuBtn");
                    DiveceMarryUILogic divorce = Window<DiveceMarryUILogic>(E_UIWindows_Type.E_UIWindows_DiveceMarryUI);
                    Assert.True(RunUntil(() => divorce.isOpen() && divorce.isUILoadFinish));
                    Click(divorce, "OK");
                    Ok();
                    // The rival is told of the request by a notify starting with 5 and the
                    // leader's ID.
                    Assert.StartsWith("5:" + Global.Data.RoleID, rival.NextText(TCPGameServerCmds.CMD_SPR_MARRY_NOTIFY));
                    rival.Send(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE, rival.Role.RoleID + ":" + answer);
                    Assert.Equal("1:" + answer + ":" + Global.Data.RoleID, rival.NextText(TCPGameServerCmds.CMD_SPR_MARRY_DIVORCE));
                    if (answer == 3)
                    {
                        // On refusal the leader gets a box whose text starts with the rival's
                        // name, and Ok closes it.
                        Assert.True(RunUntil(() => MsgBoxUILogic.CurrentInstance != null && MsgBoxUILogic.CurrentInstance.isUILoadFinish && Shown(MsgBoxUILogic.CurrentInstance, "Context") && Text(MsgBoxUILogic.CurrentInstance, "Context") == "RivalSTR_JUJUELIAONIDELI484"));
                        Ok();
                    }
                    page.Close();
                }
                page = Open<YuanFenUILogic>(E_UIWindows_Type.E_UIWindows_YuanFenUI);
                Assert.True(RunUntil(() => Shown(page, "NOMarry/RequestBtn")));
                // After acceptance the rival's store has no spouse, and the page shows the
                // not-married part again.
                Assert.Equal(0, m_World.Store.Find(rival.Role.RoleID).Social.SpouseID);
                page.Close();
            }
        }
    }
}
