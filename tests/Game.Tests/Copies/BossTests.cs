using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The personal boss window shows boss 101's entries left (two a day) once its copy's info comes (523), and its
        // enter button carries the role into copy 101 on map 45101; passed, the role is back and one entry is left.
        [Fact]
        public void ThePersonalBossIsEnteredFromItsWindowAndItsEntriesCount()
        {
            GeRenBossUILogic boss = Open<GeRenBossUILogic>(E_UIWindows_Type.E_UIWindows_GeRenBoss);
            int entered = Global.GetFuBenData(101) != null ? Global.GetFuBenData(101).EnterNum : 0;
            // The copy's info (its level, 5) chooses it for the enter button.
            Assert.True(RunUntil(() => Shown("KaiQiDengJiValueLabel") != null && Text("KaiQiDengJiValueLabel") == "5"));
            Assert.True(RunUntil(() => Text("TiaoZhanValueLabel") == (2 - entered).ToString()));
            // The window asks for the copy's info again as its difficulty list centres, its enter button grey till that
            // answer too has come.
            Assert.True(RunUntil(() => Shown("EnterCopyBtn").GetComponent<TMButton>().isEnabled));

            Press("EnterCopyBtn");

            Assert.True(RunUntil(() => OnMap(45101)));
            Assert.Equal(101, Role.Copies.InCopy);
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));
            Open<GeRenBossUILogic>(E_UIWindows_Type.E_UIWindows_GeRenBoss);
            Assert.True(RunUntil(() => Text("TiaoZhanValueLabel") == (1 - entered).ToString()));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GeRenBoss, false);
        }

        // The world bosses' list, from the activity hub's card: bosses 45601 (map 45600) and 45602 (map 45610) alive; its
        // go-button carries the VIP 1 role to the chosen boss's point on its map; killed there, the boss is told dead
        // in the list and counted as the role's kill of the day.
        [Fact]
        public void TheWorldBossListShowsTheBossesAndItsGoButtonTakesTheLeaderToTheBoss()
        {
            Open<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            Assert.True(RunUntil(() => Shown("ActivityTab10041/ItemCollider") != null));
            Press("ActivityTab10041/ItemCollider");
            ActivityWorldBossUILogic bosses = Window<ActivityWorldBossUILogic>(E_UIWindows_Type.E_UIWindows_WorldBoss);
            Assert.True(RunUntil(() => bosses.isOpen() && Shown("Grid/0") != null && Shown("Grid/1") != null));
            Assert.Null(Shown("Grid/0/die"));

            Press("BtnEnter");

            Assert.True(RunUntil(() => OnMap(45600)));
            Assert.True(System.Math.Abs(Role.PosX - 2400) <= 100 && System.Math.Abs(Role.PosY - 3000) <= 100);
            KillTheCopysMonster(45601);
            Open<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            Assert.True(RunUntil(() => Shown("ActivityTab10041/ItemCollider") != null));
            Press("ActivityTab10041/ItemCollider");
            Assert.True(RunUntil(() => Shown("Grid/0/die") != null, 3));
            Assert.Null(Shown("Grid/1/die"));
            Assert.Equal(1, Role.Copies.BossKills[45601]);
            Press("BtnClose");
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false);
            GameInstance.Game.SpriteGotToMap(1);
            Assert.True(RunUntil(() => OnMap(1)));
        }

        // The boss altar (row 0, map 45900) shows the bosses standing on its map (879, two monsters 101) and its
        // entry, confirmed at its price of 10 diamonds, takes them and carries the role to the altar's map, which
        // loads with its info window; the window's leave, confirmed (181, script 10 of NPC 1000000), takes it back.
        [Fact]
        public void TheBossAltarCountsItsBossesAndIsEnteredForItsPrice()
        {
            m_World.Store.Change(Role, r => r.UserMoney = 100);
            Open<ActivityBossAltarUILogic>(E_UIWindows_Type.E_UIWindows_BossJiTan);
            string[] count = AnswerTo(TCPGameServerCmds.CMD_SPR_CHECKBOSS, () => GameInstance.Game.SpriteCheckBoss(45900));
            Assert.Equal(new[] { "2", "45900" }, count);

            Press("ActivityPanel/EnterBtn");
            Assert.True(RunUntil(() => Shown("Msgbox/BtnOk") != null));
            Press("Msgbox/BtnOk");

            Assert.True(RunUntil(() => OnMap(45900)));
            Assert.Equal(90, Role.UserMoney);
            BossJiTanInfoLogic info = Window<BossJiTanInfoLogic>(E_UIWindows_Type.E_UIWindows_BossJiTanInfo);
            Assert.True(RunUntil(() => info.isOpen() && info.isUILoadFinish));
            Press("Btn_Leave");
            Assert.True(RunUntil(() => Shown("Msgbox/BtnOk") != null));
            Press("Msgbox/BtnOk");
            Assert.True(RunUntil(() => OnMap(1)));
            Assert.False(info.isOpen());
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BossJiTan, false);
        }
    }
}
