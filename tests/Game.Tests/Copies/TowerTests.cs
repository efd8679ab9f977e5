using System.Linq;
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
        // The trial tower's floor to challenge (one above the highest passed) is entered from its window; passed, the
        // sweep gives the passed floors' awards again and the sweep results window shows them.
        [Fact]
        public void ATowerFloorIsChallengedAndPassedAndTheFloorsPassedAreSwept()
        {
            m_World.Store.Change(Role, r =>
            {
                r.Copies.WanMoFloor = 0;
                r.Copies.WanMoSweeps = 0;
            });
            Open<ActivityShiLuoZhiTaUILogic>(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa);
            Assert.True(RunUntil(() => Shown("ActivityPanel/Grid/1|50000") != null));

            Press("ActivityPanel/BtnTeamList");

            Assert.True(RunUntil(() => OnMap(45200)));
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));
            Assert.Equal(1, Role.Copies.WanMoFloor);
            int held = Held(3001);
            Open<ActivityShiLuoZhiTaUILogic>(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa);
            Assert.True(RunUntil(() => Shown("ActivityPanel/Grid/2|50001") != null));
            Press("ActivityPanel/BtnSaoDang");
            Assert.True(RunUntil(() => Shown("Msgbox/BtnOk") != null));
            Press("Msgbox/BtnOk");

            SweepResultUILogic sweep = Window<SweepResultUILogic>(E_UIWindows_Type.E_UIWindows_SweepResult);
            Assert.True(RunUntil(() => sweep.isOpen() && Held(3001) == held + 1 && Shown("AwardWidget/Grid/GoodIconObj/GoodsIcon") != null));
            Assert.Equal(3001, Shown("AwardWidget/Grid/GoodIconObj/GoodsIcon").GetComponent<GoodsIcon>().goodsData.GoodsID);
            Assert.Equal(1, Role.Copies.WanMoSweeps);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SweepResult, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa, false);
        }

        // No floor passed, or the day's sweeps made, refuses a sweep, taking no money and giving nothing.
        [Fact]
        public void ASweepWithNoFloorPassedOrNoSweepLeftIsRefused()
        {
            string answer = null;
            SocketConnectEventHandler take = (s, e) =>
            {
                if (e.CmdID == (int)TCPGameServerCmds.CMD_SPR_PATA_SWEEP)
                {
                    answer = e.fields[0];
                }
            };
            long money = Role.Money1;
            GameInstance.Game.SocketCommand += take;
            try
            {
                m_World.Store.Change(Role, r => r.Copies.WanMoFloor = 0);
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_PATA_SWEEP, Global.Data.RoleID.ToString());
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal("-2", answer);
                m_World.Store.Change(Role, r =>
                {
                    r.Copies.WanMoFloor = 1;
                    r.Copies.WanMoSweepDay = ServerStandIn.Copies.Today();
                    r.Copies.WanMoSweeps = 2;
                });
                answer = null;
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_PATA_SWEEP, Global.Data.RoleID.ToString());
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal("-4", answer);
            }
            finally
            {
                GameInstance.Game.SocketCommand -= take;
            }
            Assert.Equal(money, Role.Money1);
        }

        // The lost tower, from the activity hub's card: its first floor (copy 45801) entered as a copy; passed, the
        // floor's result window (opened here as the floor's end would: the code names no notice for it) asks for the
        // next floor, entered as copy 45802; passed, the last floor carries the role back. The tower's info window
        // opens with its map and closes as the role leaves it.
        [Fact]
        public void TheLostTowersFirstFloorIsEnteredAndPassedAndTheNextFloorEntered()
        {
            m_World.Store.Change(Role, r => r.Copies.Counts.RemoveAll(c => c.TimesID == 45801 || c.TimesID == 45802));
            GameInstance.Game.SpriteQueryFubenInfo();
            Open<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            Assert.True(RunUntil(() => Shown("LeftTopGrid/ActivityTab60011/ItemCollider") != null));
            Press("ActivityTab60011/ItemCollider");
            ActivityLostTowerUILogic tower = Window<ActivityLostTowerUILogic>(E_UIWindows_Type.E_UIWindows_LostTower);
            Assert.True(RunUntil(() => tower.isOpen() && tower.isUILoadFinish));
            RunUntil(() => false, 1);

            Press("SingleEnter");

            Assert.True(RunUntil(() => OnMap(45801)));
            LostTowerInfoUILogic info = Window<LostTowerInfoUILogic>(E_UIWindows_Type.E_UIWindows_LostTowerInfo);
            Assert.True(RunUntil(() => info.isOpen()));
            Assert.False(Global.isKuaFuMap());
            KillTheCopysMonster();
            Assert.True(RunUntil(() => Global.GetFuBenData(45801) != null && Global.GetFuBenData(45801).FinishNum == 1));
            LostTowerResultUILogic result = Open<LostTowerResultUILogic>(E_UIWindows_Type.E_UIWindows_LostTowerJieSuan);
            Press("CopyButton1");
            Assert.True(RunUntil(() => OnMap(45802)));
            Assert.Equal(45802, Role.Copies.InCopy);
            KillTheCopysMonster();
            Assert.True(RunUntil(() => OnMap(1), 30));
            Assert.False(info.isOpen());
            Assert.Equal(1, Global.GetFuBenData(45802).FinishNum);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false);
        }

        // A sweep the tower refuses shows the window's hint for its code: too little gold (-3), when the servers hold
        // less than the window was last told.
        [Fact]
        public void ATowerSweepRefusedForItsGoldShowsTheHint()
        {
            m_World.Store.Change(Role, r =>
            {
                r.Copies.WanMoFloor = 1;
                r.Copies.WanMoSweeps = 0;
            });
            Open<ActivityShiLuoZhiTaUILogic>(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa);
            Assert.True(RunUntil(() => Shown("ActivityPanel/Grid/2|50001") != null));
            long money = Role.Money1;
            m_World.Store.Change(Role, r => r.Money1 = 5);
            try
            {
                Press("ActivityPanel/BtnSaoDang");
                Assert.True(RunUntil(() => Shown("Msgbox/BtnOk") != null));
                Press("Msgbox/BtnOk");

                Assert.True(RunUntil(() => new[] { "Lbl_Hint_1", "Lbl_Hint_2", "Lbl_Hint_3" }.Any(l => Shown(l) != null && Text(l) == "STR_JINBIBUZUSAODANG5281")));
                Assert.Equal(0, Role.Copies.WanMoSweeps);
            }
            finally
            {
                m_World.Store.Change(Role, r => r.Money1 = money);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa, false);
            }
        }

        // The gods' trial's sweep cost (its tower row's SweepCostGoods, set here to goods 3001 x1) shows the goods held
        // against the one a sweep needs.
        [Fact]
        public void TheGodsTrialsSweepCostShowsTheGoodsHeldAgainstTheNeed()
        {
            ClimbingTowerVO tower = ClimbingTowerDataManager.GetClimbingTowerVOByType((int)Server.Data.TowerTypes.ZhuShenShengLian);
            string was = tower.SweepCostGoods;
            tower.SweepCostGoods = "3001,1";
            try
            {
                Open<ActivityZhuShenShengLianUILogic>(E_UIWindows_Type.E_UIWindows_ZhuShenShengLianUI);
                GoodsIcon cost = null;
                Assert.True(RunUntil(() => Shown("ActivityPanel/HandleGroup/CostGoods") != null
                    && (cost = Shown("ActivityPanel/HandleGroup/CostGoods").GetComponentInChildren<GoodsIcon>()) != null));
                Assert.Equal(Held(3001) + "/1", cost.GoodsNum.text);
                Assert.True(cost.GoodsNum.gameObject.activeSelf);
            }
            finally
            {
                tower.SweepCostGoods = was;
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhuShenShengLianUI, false);
            }
        }
    }
}
