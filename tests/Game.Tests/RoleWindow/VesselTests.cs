using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.RoleWindow
{
    // The role window's fruit tabs, the soul vessel (its opening answer, a smelt, the goods picked up that
    // GoodsManager.AutoEat feeds it), the master talent (the exchange of experience for a point, a point put) and the
    // skills' awakening, each pressed as its window does it and answered by the servers' stand-in, for a role given
    // what stubs/GameServer/seed.vessel.json gives (level 20, two of equipment 51001, ten of 3001, 5000 money).
    public class VesselTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public VesselTests(InWorld world)
        {
            m_World = world;
            Seed(world, "seed.vessel.json");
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

        // ZhuanShengAddPoint.xml's row for the role's level gives each fruit's cap; with none both tabs threw.
        [Fact]
        public void TheFruitTabsShowEachFruitsEatenCountOverItsCap()
        {
            RoleUILogic role = Open<RoleUILogic>(E_UIWindows_Type.E_UIWindows_RoleUI);

            Press("GuoShiBtn");
            Assert.Equal("[ffffff]0/100[-]", Text("GuoShiLiLiangItem/_ProgressBar/_BarJinDu"));
            Press("YSGuoShiBtn");
            Assert.Equal("[ffffff]0/50[-]", Text("YSGuoShiGrid/6408/_ProgressBar/_BarJinDu"));
            role.Close();
        }

        // The opening ask's answer (suit:star:exp) draws the stage; the goods chosen are smelted for their rows'
        // ChangeJinYuan (50 each).
        [Fact]
        public void TheSoulVesselShowsItsStageAndASmeltOfTheGoodsChosenAddsTheirExperience()
        {
            HunQiLogic vessel = Open<HunQiLogic>(E_UIWindows_Type.E_UIWindows_HunQiSystem);
            int exp = m_World.Store.Read(Role(), r => r.Vessel.HunQiExp);
            Assert.True(RunUntil(() => Text("JinDuLabel") == exp + "/100"));

            GoodsIcon icon = null;
            Assert.True(RunUntil(() => (icon = vessel.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().FirstOrDefault(i => i.goodsData != null && i.goodsData.GoodsID == 51001)) != null));
            Press(icon.gameObject);
            Press("RongLianBtn");

            Assert.True(RunUntil(() => m_World.Store.Read(Role(), r => r.Vessel.HunQiExp) == exp + 50 && Text("JinDuLabel") == exp + 50 + "/100"));
            vessel.Close();
        }

        // The arrows browse the vessel's suits (HunQi.xml: suit 1 gives 100 life a star from 100, suit 2 from 400); back
        // on the role's own suit, its own attributes show again.
        [Fact]
        public void TheSoulVesselShowsItsOwnAttributesAgainAfterBrowsingTheNextSuit()
        {
            HunQiLogic vessel = Open<HunQiLogic>(E_UIWindows_Type.E_UIWindows_HunQiSystem);
            int exp = m_World.Store.Read(Role(), r => r.Vessel.HunQiExp);
            Assert.True(RunUntil(() => Text("JinDuLabel") == exp + "/100"));
            string own = Text("AttLabel");

            Press("RBtn");
            Assert.Equal("[ffffff]400[-]" + System.Environment.NewLine, Text("AttLabel"));
            Press("LBtn");

            Assert.Equal(own, Text("AttLabel"));
            vessel.Close();
        }

        // The harmless mistake: a smelt with nothing chosen hints so and sends nothing.
        [Fact]
        public void ASmeltWithNothingChosenHintsAndSendsNothing()
        {
            HunQiLogic vessel = Open<HunQiLogic>(E_UIWindows_Type.E_UIWindows_HunQiSystem);
            int exp = m_World.Store.Read(Role(), r => r.Vessel.HunQiExp);
            int held = GoodsManager.GetTotalGoodsCountByID(51001);

            Press("RongLianBtn");

            Assert.True(RunUntil(() => Hinted("STR_QINGXUANZEBEIRONGLIAN5411")));
            Assert.Equal(exp, m_World.Store.Read(Role(), r => r.Vessel.HunQiExp));
            Assert.Equal(held, GoodsManager.GetTotalGoodsCountByID(51001));
            vessel.Close();
        }

        // The CMD_SPR_ADD_GOODS handler hands each goods to GoodsManager.AutoEat: equipment picked up (nIsPick 1) with
        // the vessel's auto-recycle tick and its quality's tick on is smelted at once.
        [Fact]
        public void EquipmentPickedUpWithTheAutoRecycleTickOnIsFedToTheVessel()
        {
            Global.Data.SysSetting.eatBai = true;
            Global.Data.SysSetting.eatlv = true;
            try
            {
                Leader.Put put = null;
                m_World.Store.Change(Role(), r => put = Leader.PutInBag(m_World.Store, r, 51001, 1, 0));
                put.Picked = true;
                int exp = m_World.Store.Read(Role(), r => r.Vessel.HunQiExp);

                put.Tell(Leader.ConnectionOf(m_World.Servers, Global.Data.RoleID));

                long id = put.Added[0].Id;
                Assert.True(RunUntil(() => !m_World.Store.Read(Role(), r => r.Goods.Any(g => g.Id == id)) && GoodsManager.GetGoodsDataByDbID(id) == null));
                Assert.NotEqual(exp, m_World.Store.Read(Role(), r => r.Vessel.HunQiExp));
            }
            finally
            {
                Global.Data.SysSetting.eatBai = false;
                Global.Data.SysSetting.eatlv = false;
            }
        }

        // The exchange sends no more experience than the next point needs (TianFuDian.xml: 10, then 20); the point is
        // put in node 101 (TianFuProperty_0.xml).
        [Fact]
        public void TheExchangeGivesAPointWhichIsPutInANode()
        {
            GuruTalentUILogic talent = Open<GuruTalentUILogic>(E_UIWindows_Type.E_UIWindows_GuruTalent);
            long experience = 0;
            m_World.Store.Change(Role(), r => experience = r.Experience += 20);
            Leader.ConnectionOf(m_World.Servers, Global.Data.RoleID).Send(TCPGameServerCmds.CMD_SPR_EXPCHANGE, string.Join(":", Global.Data.RoleID, experience, Global.Data.roleData.Level, 20, 0, 0, 1));
            Assert.True(RunUntil(() => Global.Data.roleData.Experience == experience));
            int points = m_World.Store.Read(Role(), r => r.Vessel.TalentPoints);

            Press("AddPointBtn");
            Press("DuiHuanBtn");
            Assert.True(RunUntil(() => Text("GuruDuiHuan/LeftPoint") == (points + 1).ToString()));
            Press("GuruDuiHuan/CloseBtn");
            Press(talent.aTmUIPanel.GetComponentsInChildren<TMUIModulePanel>().First(p => p.name == "101").gameObject);
            Press("ConfirmBtn");

            Assert.True(RunUntil(() => m_World.Store.Read(Role(), r => r.Vessel.TalentNodes.ContainsKey(101) ? r.Vessel.TalentNodes[101] : 0) == 1));
            Assert.True(RunUntil(() => Text("101/TalentChildTitle") == "1/2"));
            Press("AddPointBtn");
            Press("DuiHuanBtn");
            Assert.True(RunUntil(() => Global.Data.roleData.Experience == 0));
            talent.Close();
        }

        // The harmless mistake: an exchange with no experience hints so and sends nothing.
        [Fact]
        public void AnExchangeWithNoExperienceHintsAndSendsNothing()
        {
            GuruTalentUILogic talent = Open<GuruTalentUILogic>(E_UIWindows_Type.E_UIWindows_GuruTalent);
            Assert.Equal(0, Global.Data.roleData.Experience);
            long put = m_World.Store.Read(Role(), r => r.Vessel.TalentExp);

            Press("AddPointBtn");
            Press("DuiHuanBtn");

            Assert.True(RunUntil(() => Hinted("STR_WUKEZHURUJINGYAN176")));
            Assert.Equal(put, m_World.Store.Read(Role(), r => r.Vessel.TalentExp));
            talent.Close();
        }

        // Skill 101 at its top level with both child skills learnt: two presses of 50 each reach its first stage
        // (MagicAwake.xml), which the panel then shows reached.
        [Fact]
        public void TwoAwakeningPressesReachTheSkillsFirstStage()
        {
            SelroRel skills = Open<SelroRel>(E_UIWindows_Type.E_UIWindows_SkillUI);
            Press("UpgradeTab/ButtonWidget2");
            foreach (int child in new[] { 111, 112 })
            {
                Press("Pos0/101/" + child);
                Press("ActiveBtn");
                Assert.True(RunUntil(() => SkillManager.GetSkillDataByID(child) != null));
            }
            Press("Pos0/101/101");
            Press("OneKey");
            Press("Msgbox/BtnOk");
            Assert.True(RunUntil(() => SkillManager.GetSkillDataByID(101).SkillLevel == 10));
            Press("AwakenTab/ButtonWidget3");
            Press("Pos0/101/101");

            Press("AwakeBtn");
            Assert.True(RunUntil(() => SkillManager.GetSkillDataByID(101).WakeUpExp == 50));
            RunUntil(() => false, 2);
            Press("AwakeBtn");

            Assert.True(RunUntil(() => SkillManager.GetSkillDataByID(101).WakeUpLev == 1));
            Assert.Equal(1, m_World.Store.Read(Role(), r => r.Vessel.AwakeLevels[101]));
            Assert.Equal("1", Text("AwakeScrollView/Grid/0/Name"));
            skills.Close();
        }
    }
}
