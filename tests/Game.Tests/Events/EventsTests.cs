using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    // The mall, VIP, welfare, operator events and draws, used in the world as a player uses them (InWorld), by a role
    // the servers give a level and money as it first begins the game.
    public partial class EventsTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public EventsTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = new Seed { Level = 10, UserMoney = 1000, Gold = 500, Money1 = 5000, YinLiang = 5000, VipExp = 60, DigMoney = 500, GodTreasureKey = 20, AwayDays = 30 };
            m_Servers.EnterWorld();
        }

        private Store.Role Role
        {
            get { return m_Servers.Store.Find(Global.Data.RoleID); }
        }

        // How many goods of the id the leader's bag holds.
        private static int Held(int goodsID)
        {
            return (Global.Data.roleData.GoodsDataList ?? new System.Collections.Generic.List<Server.Data.GoodsData>()).Where(g => g.GoodsID == goodsID).Sum(g => g.GCount);
        }

        // The shown goods icon of the goods id under the window, or null.
        private static GoodsIcon Icon(SelroRel window, int goodsID)
        {
            return window.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().FirstOrDefault(i => i.goodsData != null && i.goodsData.GoodsID == goodsID);
        }

        private static void Touch(Component widget)
        {
            UICamera.Notify(widget.gameObject, "OnPress", true);
            UICamera.Notify(widget.gameObject, "OnPress", false);
            UICamera.Notify(widget.gameObject, "OnClick", null);
            FrameLoop.RunFrame();
        }

        // Whether the widget at the path under the window is shown.
        private static bool Shown(SelroRel window, string path)
        {
            Transform t = window.aTmUIPanel != null ? window.aTmUIPanel.transform.Find(path) : null;
            return t != null && t.gameObject.activeInHierarchy;
        }

        // The first shown widget of that name under the window (a clone's name without its "(Clone)"), or null.
        private static Transform Named(SelroRel window, string name)
        {
            return window.aTmUIPanel == null ? null : window.aTmUIPanel.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name.Replace("(Clone)", string.Empty) == name);
        }

        private static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }
    }
}
