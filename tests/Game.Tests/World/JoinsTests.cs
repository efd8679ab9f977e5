using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // The answers joined (src/PlayZone.Readers.cs) and the soul stones, on a role given what
    // stubs/GameServer/seed.joins.json gives: 150 diamonds, the guard 20501, the soul stone 56001, title 10101.
    public class JoinsTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public JoinsTests(InWorld servers)
        {
            m_Servers = servers;
        }

        private static T Open<T>(E_UIWindows_Type type, object param = null) where T : SelroRel
        {
            TMUITool.UI(type, true, false, true, true, param);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        private static void Press(GameObject go)
        {
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
        }

        private static string Text(SelroRel window, string path)
        {
            return Widget(window, path).GetComponent<UILabel>().text;
        }

        // The bag's first locked grid (the one counting down) asks the time played toward it; the answer opens the
        // unlock box with one grid and its price less that time.
        [Fact]
        public void ALockedBagGridsTouchOpensTheUnlockBoxWithItsTime()
        {
            Seed(m_Servers, "seed.joins.json");
            SelroRel bag = Open<SelroRel>(E_UIWindows_Type.E_UIWindows_NewBackPack);
            BackGroundDate locked = null;
            Assert.True(RunUntil(() => (locked = bag.aTmUIPanel.GetComponentsInChildren<BackGroundDate>().FirstOrDefault(b => b.GetComponentInChildren<UILabel>() != null && b.GetComponentInChildren<UILabel>().name == "OpenGridTime")) != null));
            Global.Data.OnLineTimeBagGrid = -1;

            Press(locked.gameObject);

            Assert.True(RunUntil(() => Global.Data.OnLineTimeBagGrid >= 0 && Widget(bag, "OpenGrid") != null));
            Assert.Equal("1", Text(bag, "OpenGrid/LblOpeningGridsCount"));
            Assert.StartsWith("STR_SHIFENMIAO5402 0:", Text(bag, "OpenGrid/LblOpeningGridsTime"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewBackPack, false);
        }

        // The bag's locked grid touched and its box's OK: the grid opened for the box's price (10 less the time played),
        // the bag drawing its next locked grid after it; with too few diamonds the grid is refused, the guide to diamonds
        // opens and the bag keeps its grids.
        [Fact]
        public void TheBagsNextGridIsOpenedForDiamondsAndRefusedWithTooFew()
        {
            Seed(m_Servers, "seed.joins.json");
            Store.Role role = m_Servers.Store.Find(Global.Data.RoleID);
            int diamonds = m_Servers.Store.Read(role, r => r.UserMoney);
            int grids = Global.Data.roleData.BagNum;
            SelroRel bag = Open<SelroRel>(E_UIWindows_Type.E_UIWindows_NewBackPack);
            OpenTheUnlockBox(bag);
            int cost = int.Parse(Text(bag, "OpenGrid/LblOpeningGridsCost"));

            Press(Widget(bag, "OpenGrid/OpenGrid_Btn_OK"));

            Assert.True(RunUntil(() => Global.Data.roleData.BagNum == grids + 1 && !Super.IsNetWaiting));
            Assert.Equal(diamonds - cost, m_Servers.Store.Read(role, r => r.UserMoney));
            Assert.Equal(grids + 1, Countdown(bag).backIndex);
            m_Servers.Store.Change(role, r => r.UserMoney = 0);
            OpenTheUnlockBox(bag);
            Press(Widget(bag, "OpenGrid/OpenGrid_Btn_OK"));
            Assert.True(RunUntil(() => Window<SelroRel>(E_UIWindows_Type.E_UIWindows_BaodianGuide).isOpen()));
            Assert.Equal(grids + 1, Global.Data.roleData.BagNum);
            m_Servers.Store.Change(role, r => r.UserMoney = diamonds);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaodianGuide, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewBackPack, false);
        }

        // The bag's first locked grid (the one showing the countdown), once drawn.
        private static BackGroundDate Countdown(SelroRel bag)
        {
            BackGroundDate locked = null;
            Assert.True(RunUntil(() => (locked = bag.aTmUIPanel.GetComponentsInChildren<BackGroundDate>().FirstOrDefault(b => b.GetComponentInChildren<UILabel>() != null && b.GetComponentInChildren<UILabel>().name == "OpenGridTime")) != null));
            return locked;
        }

        // The countdown grid touched: its time asked, the unlock box open.
        private static void OpenTheUnlockBox(SelroRel bag)
        {
            BackGroundDate locked = Countdown(bag);
            Global.Data.OnLineTimeBagGrid = -1;
            Press(locked.gameObject);
            Assert.True(RunUntil(() => Global.Data.OnLineTimeBagGrid >= 0 && bag.aTmUIPanel.transform.Find("OpenGrid").gameObject.activeInHierarchy));
        }

        // The soul stone inlaid in the guard's first attack slot; the next stone slot unlocked for its 100 diamonds, and
        // the one after refused by the client for want of them (the guide to diamonds, nothing sent); the stone's level
        // window raises it; the combination tab lists SoulStoneGroupProperty.xml's combination.
        [Fact]
        public void ASoulStoneIsInlaidLevelledAndAStoneSlotUnlockedForDiamonds()
        {
            Seed(m_Servers, "seed.joins.json");
            YSGuardUILogic guards = Open<YSGuardUILogic>(E_UIWindows_Type.E_UIWindows_YSGUARD);
            YSGuardBoxUILogic box = Window<YSGuardBoxUILogic>(E_UIWindows_Type.E_UIWindows_YSGUARDBOX);
            GoodsData stone = Global.Data.roleData.GoodsDataList.Find(g => g.GoodsID == 56001);
            GoodsIcon icon = null;
            Assert.True(RunUntil(() => box.isUILoadFinish && (icon = System.Array.Find(box.aTmUIPanel.GetComponentsInChildren<GoodsIcon>(), i => i.goodsData == stone)) != null));
            GGoodTips.RaiseOperation(null, icon, TipsOperationTypes.Peidai, stone, null);
            Assert.True(RunUntil(() => GoodsManager.GetCurSoulStone(0).Any(g => g.GoodsID == 56001)));

            Assert.Equal("100", Text(guards, "StoneAttack/2/YSStoneItem/YSStoneLabel"));
            Click(guards, "StoneAttack/2/YSStoneItem");
            ConfirmMessageBox();
            Assert.True(RunUntil(() => Global.Data.roleData.GetCangKuByID(1009).m_size == 3 && Text(guards, "StoneAttack/2/YSStoneItem/YSStoneLabel") == string.Empty));
            Assert.True(RunUntil(() => Global.Data.roleData.UserMoney == 50));
            Click(guards, "StoneDefence/3/YSStoneItem");
            ConfirmMessageBox();
            Assert.True(RunUntil(() => Window<SelroRel>(E_UIWindows_Type.E_UIWindows_BaodianGuide).isOpen()));
            Assert.Equal(3, Global.Data.roleData.GetCangKuByID(1009).m_size);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaodianGuide, false);

            GoodsData inlaid = GoodsManager.GetCurSoulStone(0).First(g => g.GoodsID == 56001);
            YSGuardLvUpUILogic levelUp = Open<YSGuardLvUpUILogic>(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP, inlaid);
            Click(levelUp, "LevelUpBtn");
            Assert.True(RunUntil(() => GoodsManager.GetCurSoulStone(0).First(g => g.GoodsID == 56001).Forge_level == 1));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP, false);

            YSCombineUILogic combine = Open<YSCombineUILogic>(E_UIWindows_Type.E_UIWindows_YSCOMBINE);
            Assert.True(RunUntil(() => Widget(combine, "Grid").GetComponent<UIGrid>().GetChildList().Count(t => t.gameObject.activeSelf) == 1));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSCOMBINE, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUARD, false);
        }

        // The shown message box's OK.
        private static void ConfirmMessageBox()
        {
            TMButton ok = null;
            Assert.True(RunUntil(() => (ok = Resources.FindObjectsOfTypeAll<TMButton>().FirstOrDefault(b => b.name == "BtnOk" && b.transform.parent != null
                && b.transform.parent.name.StartsWith("Msgbox") && b.gameObject.activeInHierarchy)) != null));
            Press(ok.gameObject);
        }

        // A worn title: the titles' list that the titles' tab asks gives the title's buff (2000) to the role.
        [Fact]
        public void TheTitlesListGivesTheWornTitlesBuff()
        {
            Seed(m_Servers, "seed.joins.json");
            Global.Data.roleData.TitleID1 = 10101;
            int lists = 0;
            System.Action<MUSocketConnectEventArgs> counted = e => lists++;
            MELLALIA.Framework.NotificationCenter.Instance.RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST, counted);

            Open<SelroRel>(E_UIWindows_Type.E_UIWindows_ChengHao);

            Assert.True(RunUntil(() => lists > 0));
            MELLALIA.Framework.NotificationCenter.Instance.UnRegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST, counted);
            Assert.Contains(Global.Data.roleData.BufferDataList, b => b.BufferID == 2000);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChengHao, false);
        }

        // A bounty taken in the bounty tab: the task tracker draws its line.
        [Fact]
        public void ABountyTakenShowsItsLineInTheTracker()
        {
            Seed(m_Servers, "seed.joins.json");
            m_Servers.Store.Change(m_Servers.Store.Find(Global.Data.RoleID), r => r.Bounty = new BountyRecord());
            XuanShangTaskUILogic bounty = Open<XuanShangTaskUILogic>(E_UIWindows_Type.E_UIWindows_XuanShangTask);
            Assert.True(RunUntil(() => TaskManager.XuanShangTaskData != null && bounty.aTmUIPanel.transform.Find("XSTaskGrid") != null));
            Assert.True(RunUntil(() => Widget(bounty, "XSTaskGrid").GetComponent<UIGrid>().GetChildList().Any(t => t.name == "C|5001")));

            Click(bounty, "XSTaskGrid/C|5001/XSItemBtn");

            TaskBoxMiniUILogic tracker = GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;
            Assert.True(RunUntil(() => tracker.aTmUIPanel.GetComponentsInChildren<UILabel>().Any(l => l.name == "C|5001" && l.text.EndsWith("5001 0/1"))));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_XuanShangTask, false);
        }
    }
}
