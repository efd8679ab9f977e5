/*
 * Seeds the role's goods and life before the world is entered, opens the bag and drives its goods
 * through the tip window's bottom buttons, as a touch would. After each button the tests wait for
 * the bag's icons to show the server's answer. They then read the store's own goods for the role,
 * so both the client's view and the server's record are checked. The icon helpers skip empty slots
 * and can read any window's widget, and GoodsRowsTests uses them too.
 */
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // The bag's goods through their tips' bottom buttons, as the bag's handlers take them: the server's answers redraw
    // the open bag and its worn slots. The role is given goods 1001 (armour), 2001 x20 (a life drug) and 3001 x5 (a
    // material), and a life below its limit, as the use refuses a life drug at full life.
    public class BagTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public BagTests(InWorld servers)
        {
            m_Servers = servers;
            // Set in the constructor, so the seed is in place before any test calls OpenBag and so
            // enters the world.
            servers.Servers.Seed = new Seed
            {
                LifeV = 50,
                Goods =
                {
                    new Seed.SeedGoods { GoodsID = 1001 },
                    new Seed.SeedGoods { GoodsID = 2001, GCount = 20 },
                    new Seed.SeedGoods { GoodsID = 3001, GCount = 5 },
                },
            };
        }

        private NewBackpackUILogic OpenBag()
        {
            m_Servers.EnterWorld();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewBackPack, true);
            NewBackpackUILogic bag = Window<NewBackpackUILogic>(E_UIWindows_Type.E_UIWindows_NewBackPack);
            // At least three icons means the three seeded goods have been drawn.
            Assert.True(RunUntil(() => bag.isUILoadFinish && Icons(bag, "BagScrollView/BagTable").Length >= 3));
            return bag;
        }

        // The goods icons shown under the window's widget.
        internal static GoodsIcon[] Icons(SelroRel window, string path)
        {
            // Slots without goods data are left out, so empty cells don't count.
            return window.aTmUIPanel.transform.Find(path).GetComponentsInChildren<GoodsIcon>().Where(i => i.goodsData != null).ToArray();
        }

        internal static GoodsIcon Icon(SelroRel window, string path, int goodsID)
        {
            return Icons(window, path).FirstOrDefault(i => i.goodsData.GoodsID == goodsID);
        }

        private static int[] Counts(SelroRel window, int goodsID)
        {
            // Sorted least first, so split stacks such as {9, 10} compare in a fixed order,
            // whatever order the bag draws them in.
            return Icons(window, "BagScrollView/BagTable").Where(i => i.goodsData.GoodsID == goodsID).Select(i => i.goodsData.GCount).OrderBy(c => c).ToArray();
        }

        private Store.Goods[] Held(int goodsID)
        {
            // Reads the server store's goods for the role the client is playing, not the client's
            // own copy.
            return m_Servers.Store.Read(m_Servers.Store.Find(AldaRix.GameEngine.Logic.Global.Data.RoleID), r => r.Goods.Where(g => g.GoodsID == goodsID).ToArray());
        }

        // Touches the icon, as a finger does, and then its tip's bottom button of that name.
        internal static void TipButton(GoodsIcon icon, string button)
        {
            // A press, a release and then a click, the order a real touch gives.
            UICamera.Notify(icon.gameObject, "OnPress", true);
            UICamera.Notify(icon.gameObject, "OnPress", false);
            UICamera.Notify(icon.gameObject, "OnClick", null);
            GoodIconTip tip = Window<GoodIconTip>(E_UIWindows_Type.E_UIWindows_GoodIconTip);
            Transform found = null;
            Assert.True(RunUntil(() =>
            {
                // The equipment part is looked at first and the goods part only if the equipment
                // part isn't active, so armour and other goods share this helper; the wait lasts
                // up to 5.
                GameObject menus = tip.isOpen() && tip.EquipTipPart != null && tip.EquipTipPart.gameObject.activeSelf ? tip.EquipTipPart.Menus
                    : tip.isOpen() && tip.GoodTipsPart != null && tip.GoodTipsPart.gameObject.activeSelf ? tip.GoodTipsPart.Menus : null;
                found = menus != null ? menus.transform.Find(button) : null;
                return found != null && found.gameObject.activeInHierarchy;
            }, 5), button + " shown");
            UICamera.Notify(found.gameObject, "OnPress", true);
            UICamera.Notify(found.gameObject, "OnPress", false);
            UICamera.Notify(found.gameObject, "OnClick", null);
            // Touching a bottom button must have closed the tip, so the next touch opens it
            // afresh.
            Assert.False(tip.isOpen());
        }

        [Fact]
        public void TheBagsGoodsTipsUseSplitAndSellThemAndTheBagShowsTheServersAnswer()
        {
            NewBackpackUILogic bag = OpenBag();

            TipButton(Icon(bag, "BagScrollView/BagTable", 2001), "Shiyong");
            // Using one from the stack of 20 leaves a single stack of 19; the split that follows
            // is expected to make stacks of 9 and 10.
            Assert.True(RunUntil(() => Counts(bag, 2001).SequenceEqual(new[] { 19 })));
            TipButton(Icon(bag, "BagScrollView/BagTable", 2001), "Caifen");
            Assert.True(RunUntil(() => Counts(bag, 2001).SequenceEqual(new[] { 9, 10 })));
            Assert.Equal(new[] { 9, 10 }, Held(2001).Select(g => g.GCount).OrderBy(c => c));
            TipButton(Icon(bag, "BagScrollView/BagTable", 3001), "Chushou");
            Assert.True(RunUntil(() => Counts(bag, 3001).Length == 0));
            Assert.Empty(Held(3001));
        }

        [Fact]
        public void AWornPiecesTipTakesItOffItsSlotBackToTheBag()
        {
            NewBackpackUILogic bag = OpenBag();
            TipButton(Icon(bag, "BagScrollView/BagTable", 1001), "Peidai");
            // Wearing moves the piece into slot EquipSpr_4 and out of the bag's table.
            Assert.True(RunUntil(() => Icon(bag, "Left/EquipSpr_4", 1001) != null && Counts(bag, 1001).Length == 0));

            TipButton(Icon(bag, "Left/EquipSpr_4", 1001), "Xiexia");

            Assert.True(RunUntil(() => Icon(bag, "Left/EquipSpr_4", 1001) == null && Counts(bag, 1001).Length == 1));
            // The store's single piece must be marked not in use, not just redrawn in the bag.
            Assert.Equal(0, Held(1001).Single().Using);
        }
    }
}
