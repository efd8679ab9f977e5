using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.GoodsPack;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;
using AldaRix.UIEngine;
using Game.Tests.Start;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Fight
{
    // The fight on map 1 (InWorld's role, new, with the occupation's normal attack and main skills, and 20 diamonds):
    // monster 101 stands at its spawn (3000, 4000) with the life of its row (100); the stand-in's settings give the hits
    // (the normal attack's, a skill's), the monster's strike back, a kill's experience and drop (goods 5001, confirmed at
    // sale, which the hand button takes), the revive's countdown and its diamonds; its body leaves a second later here
    // and it comes back after three, once the casts the auto-fight sent as it died are answered.
    public class FightTests : IClassFixture<InWorld>
    {
        private const int Npc1RoleID = 0x7F000000 + 1;

        private readonly InWorld m_Servers;

        public FightTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = new Seed { UserMoney = 20 };
            m_Servers.Settings.CorpseSeconds = 1;
            m_Servers.Settings.RespawnSeconds = 3;
        }

        // The live monster 101 on the map, once the map shows it.
        private static MonsterData Monster101()
        {
            MonsterData monster = null;
            Assert.True(RunUntil(() => (monster = Global.Data.SystemMonsters.Values.FirstOrDefault(m => m.ExtensionID == 101 && m.LifeV > 0 && ObjectsManager.FindSprite(m.RoleID) != null)) != null));
            return monster;
        }

        // In the world beside monster 101's spawn (walked there from where the leader stands), with full life.
        private GScene BesideTheMonster()
        {
            GScene scene = m_Servers.EnterWorld();
            scene.AutoFindRoad(1, new Point(3000, 3700));
            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID)));
            m_Servers.FillLife();
            return scene;
        }

        // The main screen's skill button pressed until the condition holds, each press once the one before is answered
        // (the strike back, or the condition): the placeholder body has no attack clip, so each press is a cast, and
        // casts the stand-in has not come to yet as the monster dies would hit the one come back, striking the leader.
        private static void PressUntil(string skill, Func<bool> condition)
        {
            MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
            Assert.True(RunUntil(() =>
            {
                long life = Global.Data.roleData.NewLifeV;
                Click(main, "RightBottomAnchor/Skills/" + skill);
                RunUntil(() => condition() || Global.Data.roleData.NewLifeV != life, 5);
                return condition();
            }));
        }

        [Fact]
        public void TheSkillBarShowsTheOccupationsSkillsAndASkillButtonHitsTheMonsterWhichStrikesBack()
        {
            GScene scene = BesideTheMonster();
            int normalAttack = (Global.Data.roleData.Occupation + 1) * 100;
            GSkillIcon[] icons = GameUIFrameLogic.GetInstance().m_MainUILogic.SkillIcons;
            Assert.Equal(new[] { normalAttack, normalAttack + 1, normalAttack + 2 }, icons.Take(3).Select(i => i.TagCode));
            Assert.All(icons.Take(3), i => Assert.True(i.gameObject.activeSelf));
            Assert.All(icons.Skip(3), i => Assert.False(i.gameObject.activeSelf));
            MonsterData monster = Monster101();
            double monsterLife = monster.LifeV;
            long leaderLife = Global.Data.roleData.NewLifeV;

            PressUntil("Skill2", () => monster.LifeV < monsterLife);

            Assert.Equal(monsterLife - m_Servers.Settings.SkillInjure, monster.LifeV);
            Assert.True(RunUntil(() => Global.Data.roleData.NewLifeV < leaderLife));
            Assert.Equal(leaderLife - m_Servers.Settings.MonsterInjure, Global.Data.roleData.NewLifeV);
            Assert.Equal(monster.RoleID, scene.Leader.LockedSpriteID);
        }

        [Fact]
        public void TheMonsterKilledGivesExperienceDropsItsGoodsBesideTheLeaderLeavesAndComesBack()
        {
            GScene scene = BesideTheMonster();
            MonsterData monster = Monster101();
            long experience = Global.Data.roleData.Experience;

            PressUntil("Skill1", () => monster.LifeV <= 0);

            Assert.True(RunUntil(() => Global.Data.roleData.Experience == experience + m_Servers.Settings.KillExperience));
            GGoodsPack drop = null;
            Assert.True(RunUntil(() => (drop = Drop(scene)) != null));
            Assert.Equal(m_Servers.Settings.DropGoodsID, drop.GoodsID);
            Assert.NotEqual(scene.CurrentMapData.CentiMeter2Grid(scene.Leader.Coordinate), scene.CurrentMapData.CentiMeter2Grid(drop.Coordinate));
            Assert.True(RunUntil(() => ObjectsManager.FindSprite(monster.RoleID) == null));
            Assert.NotEqual(monster.RoleID, Monster101().RoleID);
            Assert.False(Window<RelifeLogic>(E_UIWindows_Type.E_UIWindows_Relife).isOpen());
        }

        // The goods the leader may pick up lying nearest it, as the pick-up button finds them.
        private static GGoodsPack Drop(GScene scene)
        {
            Point cell = scene.CurrentMapData.CentiMeter2Grid(scene.Leader.Coordinate);
            return scene.GetNearestPickableGoodsPack(cell.X, cell.Y, 6);
        }

        // The goods packs lying on the leader's map.
        private static int[] Packs()
        {
            List<int> packs = new List<int>();
            Dictionary<string, IObject>.Enumerator objects = ObjectsManager.GetEnumerator();
            while (objects.MoveNext())
            {
                GGoodsPack pack = objects.Current.Value as GGoodsPack;
                if (pack != null)
                {
                    packs.Add(pack.AutoID);
                }
            }
            return packs.ToArray();
        }

        [Fact]
        public void WithAutoFightOffTheHandButtonShowsBesideAFreshDropAndPicksItUp()
        {
            GScene scene = BesideTheMonster();
            MonsterData monster = Monster101();
            int[] before = Packs();
            int held = Held(m_Servers.Settings.DropGoodsID);

            PressUntil("Skill1", () => monster.LifeV <= 0);

            int fresh = 0;
            Assert.True(RunUntil(() => (fresh = Packs().Except(before).FirstOrDefault()) != 0));
            MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
            UnityEngine.GameObject hand = main.aTmUIPanel.transform.Find("RightBottomAnchor/PickUpHanderBtn").gameObject;
            Assert.True(RunUntil(() => hand.activeInHierarchy));
            Assert.False(Global.IsAutoFighting());
            // A touch picks up the nearest pack, or walks to it first; older packs of the class may lie nearer.
            Assert.True(RunUntil(() =>
            {
                if (hand.activeInHierarchy && !StoryBoard.ContainStoryBoard(scene.Leader.RoleID))
                {
                    Click(main, "RightBottomAnchor/PickUpHanderBtn");
                    RunUntil(() => StoryBoard.ContainStoryBoard(scene.Leader.RoleID) || ObjectsManager.FindGoodsPack(fresh) == null, 2);
                }
                return ObjectsManager.FindGoodsPack(fresh) == null;
            }));
            Assert.True(RunUntil(() => Held(m_Servers.Settings.DropGoodsID) > held));
        }

        // How many goods of that id the leader's bag holds.
        private static int Held(int goodsID)
        {
            return Global.Data.roleData.GoodsDataList == null ? 0 : Global.Data.roleData.GoodsDataList.Where(g => g.GoodsID == goodsID).Sum(g => g.GCount);
        }

        [Fact]
        public void TheTrackersKillTaskFightsOnItsOwnPicksUpTheDropAndKillsWithNoClick()
        {
            GScene scene = BesideTheMonster();
            MonsterData monster = Monster101();
            PressUntil("Skill1", () => monster.LifeV <= 0);
            Assert.True(RunUntil(() => Drop(scene) != null));
            int held = Held(m_Servers.Settings.DropGoodsID);
            GameInstance.Game.SpriteNewTask(Npc1RoleID, 1);
            Assert.True(RunUntil(() => TaskManager.GetTaskDataByID(1) != null));
            TaskBoxMiniUILogic tracker = GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;
            try
            {
                Click(tracker, "TaskTransform/TaskScrollView/TaskTable/A|MainTaskInfo");

                Assert.True(RunUntil(() => Global.IsAutoFighting()));
                Assert.True(RoleInfoManager.Instance.LeaderAutoFight.activeSelf);
                Assert.True(RunUntil(() => Held(m_Servers.Settings.DropGoodsID) > held));
                Assert.True(RunUntil(() => TaskManager.GetTaskDataByID(1).DoingTaskVal1 == 1));
            }
            finally
            {
                scene.CancelAutoFight();
            }
            Assert.False(RoleInfoManager.Instance.LeaderAutoFight.activeSelf);
            Assert.Equal(1, m_Servers.Store.Find(Global.Data.RoleID).Tasks.Single(t => t.TaskID == 1).Val1);
        }

        // The leader, beside the monster, hits it until its strike back (the leader's whole life here) kills it: the revive
        // window the death's notice opens.
        private RelifeLogic KilledByTheMonster()
        {
            Monster101();
            int strike = m_Servers.Settings.MonsterInjure;
            m_Servers.Settings.MonsterInjure = (int)m_Servers.Settings.LifeV;
            RelifeLogic relife = Window<RelifeLogic>(E_UIWindows_Type.E_UIWindows_Relife);
            try
            {
                PressUntil("Skill1", () => Global.Data.roleData.NewLifeV <= 0);
            }
            finally
            {
                m_Servers.Settings.MonsterInjure = strike;
            }
            Assert.True(RunUntil(() => relife.isOpen() && relife.isUILoadFinish));
            return relife;
        }

        [Fact]
        public void TheLeaderKilledByTheMonsterGetsTheReviveWindowAndRevivesAtTheStartWithFullLife()
        {
            GScene scene = BesideTheMonster();
            RelifeLogic relife = KilledByTheMonster();

            Click(relife, "HuiChenFuhuo");

            Assert.True(RunUntil(() => Global.Data.roleData.NewLifeV == Global.Data.roleData.NewMaxLifeV));
            Assert.Equal(new Point(m_Servers.Settings.StartPosX, m_Servers.Settings.StartPosY), scene.Leader.Coordinate);
            Assert.True(RunUntil(() => !relife.isOpen()));
        }

        [Fact]
        public void TheLeaderKilledGetsTheReviveWindowCountingDownAndRevivesWhereItFellForItsDiamonds()
        {
            GScene scene = BesideTheMonster();
            RelifeLogic relife = KilledByTheMonster();
            Assert.True(RunUntil(() => relife.m_autoExit.text == (m_Servers.Settings.ReliveSeconds - 1).ToString()));
            Point fell = scene.Leader.Coordinate;
            long diamonds = Global.Data.roleData.UserMoney;

            Click(relife, "YuanDiFuhuo");
            Assert.True(RunUntil(() => MsgBoxUILogic.CurrentInstance != null && MsgBoxUILogic.CurrentInstance.isOpen() && MsgBoxUILogic.CurrentInstance.isUILoadFinish));
            Click(MsgBoxUILogic.CurrentInstance, "BtnOk");

            Assert.True(RunUntil(() => Global.Data.roleData.NewLifeV == Global.Data.roleData.NewMaxLifeV));
            Assert.Equal(fell, scene.Leader.Coordinate);
            Assert.True(RunUntil(() => Global.Data.roleData.UserMoney == diamonds - m_Servers.Settings.ReliveDiamonds));
            Assert.True(RunUntil(() => !relife.isOpen()));
        }

        // The countdown running out while the strengthening window opened from the revive window is up: the revive at
        // town closes the revive window then, not after the strengthening window closes.
        [Fact]
        public void TheLeaderRevivedWhileAnUpgradeWindowFromTheReviveWindowIsOpenHasTheReviveWindowClosed()
        {
            BesideTheMonster();
            int seconds = m_Servers.Settings.ReliveSeconds;
            m_Servers.Settings.ReliveSeconds = 2;
            try
            {
                RelifeLogic relife = KilledByTheMonster();
                SelroRel upgrade = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_LianLuQiangHua);
                Click(relife, "QiangHuaBtn");
                Assert.True(RunUntil(() => upgrade.isOpen()));

                Assert.True(RunUntil(() => Global.Data.roleData.NewLifeV == Global.Data.roleData.NewMaxLifeV));
                Assert.True(RunUntil(() => !relife.isOpen()));
                Assert.True(upgrade.isOpen());
                upgrade.Close();
            }
            finally
            {
                m_Servers.Settings.ReliveSeconds = seconds;
            }
        }

        [Fact]
        public void ALoadWhoseCallbackThrowsLosesNoOtherLoadDueTheSameFrame()
        {
            GameStart.Start();
            UnityEngine.GameObject loaded = null;
            MuAssetManager.Instance.BeginInstantiate("Monster/none_a", go => { throw new InvalidOperationException("a load's callback fails"); }, CacheType.NotCache, CacheType.NotCache, CacheType.NotCache);
            MuAssetManager.Instance.BeginInstantiate("Monster/none_b", go => loaded = go, CacheType.NotCache, CacheType.NotCache, CacheType.NotCache);

            UnityEngine.FrameLoop.RunFrame();

            Assert.NotNull(loaded);
        }
    }
}
