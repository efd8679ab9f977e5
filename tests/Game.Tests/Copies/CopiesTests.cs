using System;
using System.IO;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    // The achievements, copies, towers, bosses, arenas, battle activities, the HUD's popups and guidance, used in the
    // world as a player uses them (InWorld), by a role given what stubs/GameServer/seed.copies.json gives (the run's
    // seed file of copies.script) as it first begins the game; each test starts with the leader's life full.
    public partial class CopiesTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public CopiesTests(InWorld world)
        {
            m_World = world;
            if (world.Servers.Seed == null)
            {
                for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    string path = Path.Combine(dir.FullName, "stubs", "GameServer", "seed.copies.json");
                    if (File.Exists(path))
                    {
                        world.Servers.Seed = Seed.Load(path);
                        break;
                    }
                }
            }
            world.EnterWorld();
            world.FillLife();
        }

        private Store.Role Role
        {
            get { return m_World.Store.Find(Global.Data.RoleID); }
        }

        // How many goods of the id the leader's bag holds.
        internal static int Held(int goodsID)
        {
            return (Global.Data.roleData.GoodsDataList ?? new System.Collections.Generic.List<Server.Data.GoodsData>()).Where(g => g.GoodsID == goodsID).Sum(g => g.GCount);
        }

        internal static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        // The widget at the path (its last names enough) shown anywhere, as the click script finds it; null for none.
        internal static GameObject Shown(string path)
        {
            return ClickScript.Find(path);
        }

        internal static void Press(string path)
        {
            GameObject go = Shown(path);
            Assert.True(go != null, path + " shown");
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
            FrameLoop.RunFrame();
        }

        // The text fields of the answer under the command to what send asks.
        private static string[] AnswerTo(AldaRix.GameEngine.Network.TCPGameServerCmds cmd, Action send)
        {
            string[] answer = null;
            AldaRix.GameEngine.Network.SocketConnectEventHandler take = (s, e) =>
            {
                if (e.CmdID == (int)cmd)
                {
                    answer = e.fields;
                }
            };
            AldaRix.GameEngine.Network.GameInstance.Game.SocketCommand += take;
            try
            {
                send();
                Assert.True(RunUntil(() => answer != null));
            }
            finally
            {
                AldaRix.GameEngine.Network.GameInstance.Game.SocketCommand -= take;
            }
            return answer;
        }

        internal static string Text(string path)
        {
            GameObject go = Shown(path);
            Assert.True(go != null, path + " shown");
            return go.GetComponent<UILabel>().text;
        }
    }
}
