/*
 * Each test gets its own servers: a temporary JSON store, seeded with two mails, and one role. The
 * constructor runs the game start to the login window or main screen, connects a fresh TCPGame and
 * waits for logon. It then begins play and keeps the role data that comes back before the play
 * zone is initialised. The tests open the mail window and poll frame by frame until rows or icons
 * appear. Dispose closes the window, releases the connection, stops the servers and deletes the
 * store file. xUnit builds a new instance for every test, so each one begins from the same two
 * seeded mails.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Start;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // The mail window, opened in the world, asks the game server for the role's mails and lists them as the answer
    // comes: the connection logs on and begins the game with the role, as the client does, then the play zone takes
    // its commands.
    public class MailWindowTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps stores from ever sharing a file; Dispose deletes it.
        /// </summary>
        private readonly string m_StorePath = Path.Combine(Path.GetTempPath(), "mail-window-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly GameServers m_Servers;

        public MailWindowTests()
        {
            Settings settings = Settings.Load(Path.Combine(AppContext.BaseDirectory, "settings.json"));
            Store store = new Store(m_StorePath);
            m_Servers = new GameServers(settings, store);
            m_Servers.Output = null;
            m_Servers.Seed = new Seed();
            // One plain mail, and one holding 5 of goods 2001. The delete-all test relies on that
            // unclaimed attachment.
            m_Servers.Seed.Mails.Add(new Seed.SeedMail { Sender = "Mira", Subject = "Hello" });
            m_Servers.Seed.Mails.Add(new Seed.SeedMail { Sender = "System", Subject = "Supplies", Goods = { new Seed.SeedGoods { GoodsID = 2001, GCount = 5 } } });
            // Started on loopback; the port the game connects to is read from TcpPort afterwards.
            m_Servers.Start(IPAddress.Loopback, 0, 0);

            // The role is made in the zone given by the settings' ServerId, and its RoleID becomes
            // the session's.
            string uid = store.UidOf("reader");
            Store.Role role = store.Add(new Store.Role { UserID = uid, ZoneID = settings.ServerId, Name = "Reader", Level = 1 });
            GameStart.Start();
            // The start is over once the login window is up (or the world holds the main screen).
            Assert.True(GameStart.RunUntil(() =>
            {
                SelroRel login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
                // && binds tighter than ||, so this reads: (login window present and loaded) or
                // main screen loaded.
                return login != null && login.isUILoadFinish || GameUIFrameLogic.GetInstance().m_MainUILogic.isUILoadFinish;
            }));
            // The new TCPGame replaces the shared one. Its session carries the user ID, the name
            // and a token from the servers before Connect.
            GameInstance.Game = new TCPGame();
            Session session = GameInstance.Game.CurrentSession;
            session.UserID = uid;
            session.UserName = "reader";
            session.UserToken = m_Servers.AccountToken(uid, "reader");
            session.RoleID = role.RoleID;
            GameInstance.Game.Connect("127.0.0.1", m_Servers.TcpPort);
            Assert.True(RunUntil(() => GameInstance.Game.GameState == TCPGame.GameStates.CLIENT_LOGON));

            // The handler is attached before InitPlayGame so that the CMD_ROLEDATA answer is
            // caught. It decodes the bytes into the session's roleData, which the next wait polls
            // for.
            GameInstance.Game.SocketCommand += (s, e) =>
            {
                if (e.CmdID == (int)TCPGameServerCmds.CMD_ROLEDATA)
                {
                    session.roleData = DataHelperEx.BytesToObject<RoleData>(e.bytesData, 0, e.bytesData.Length);
                }
            };
            GameInstance.Game.InitPlayGame();
            Assert.True(RunUntil(() => session.roleData != null));
            // The session is put into play, and the play zone initialised, only once the role data
            // is in.
            session.PlayGame = true;
            PlayZone.GetInstance().InitPlayZone();
        }

        public void Dispose()
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MailUI, false);
            GameInstance.Game.Release();
            // An unconnected TCPGame is left in the shared slot for whatever runs next.
            GameInstance.Game = new TCPGame();
            m_Servers.Stop();
            FrameLoop.RunFrame();
            File.Delete(m_StorePath);
        }

        /// <summary>
        /// Runs a frame, tests the condition, then sleeps 10 ms, for up to 10 seconds of wall time.
        /// It returns false on timeout so callers can assert on it. The condition is first tested
        /// after a frame, never before.
        /// </summary>
        private static bool RunUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < end)
            {
                FrameLoop.RunFrame();
                if (condition())
                {
                    return true;
                }
                System.Threading.Thread.Sleep(10);
            }
            return false;
        }

        [Fact]
        public void TheMailWindowListsTheRolesMails()
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MailUI, true);
            SelroRel window = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MailUI);
            Func<Transform[]> rows = () =>
            {
                // Rows are the active children of the grid named MailGrid, searched including
                // inactive objects. Until the panel is built this gives an empty array, so the
                // wait keeps polling.
                Transform grid = window.aTmUIPanel == null ? null : window.aTmUIPanel.transform.GetComponentsInChildren<UIGrid>(true).FirstOrDefault(g => g.name == "MailGrid")?.transform;
                return grid == null ? new Transform[0] : Enumerable.Range(0, grid.childCount).Select(grid.GetChild).Where(t => t.gameObject.activeSelf).ToArray();
            };
            Assert.True(RunUntil(() => rows().Length == 2));

            // Each row's subject is read from its label named SendNameLabelValue. The list is
            // sorted because row order is not asserted.
            string[] subjects = rows().Select(r => r.GetComponentsInChildren<UILabel>(true).First(l => l.name == "SendNameLabelValue").text).ToArray();
            Assert.Equal(new[] { "Hello", "Supplies" }, subjects.OrderBy(s => s).ToArray());
        }

        // A mail with 4321 gold and 500 experience, chosen in the list, shows them as goods with their counts: gold
        // (50200) and the experience below 100000 (7060).
        [Fact]
        public void AMailsGoldAndExperienceShowAsGoodsWithTheirCounts()
        {
            Store store = m_Servers.Store;
            // The mail is written straight into the store for the session's role before the window
            // opens. Its ID comes from NewMailID and is also the name of its row.
            long id = store.NewMailID();
            store.Change(store.Find(GameInstance.Game.CurrentSession.RoleID), r => r.Mails.Add(new Store.Mail { MailID = id, Sender = "System", Subject = "Wages", Money1 = 4321, Exp = 500 }));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MailUI, true);
            SelroRel window = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MailUI);
            Transform row = null;
            // The row object is found by its mail ID as a name. The assignment inside the
            // condition keeps the row once it is found.
            Assert.True(RunUntil(() => (row = window.aTmUIPanel == null ? null : window.aTmUIPanel.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == id.ToString())) != null));
            // UICamera.Notify sends OnClick to the row as a touch would, choosing that mail.
            UICamera.Notify(row.gameObject, "OnClick", null);
            Func<GoodsIcon[]> icons = () => window.aTmUIPanel.GetComponentsInChildren<UIGrid>().First(g => g.name == "FuJianGrid").GetComponentsInChildren<GoodsIcon>();
            Assert.True(RunUntil(() => icons().Length == 2));
            // Each icon gives its goods ID and the count label's text, or nothing when that label
            // is not active in the hierarchy. For example, the gold icon reads "50200 x4321".
            Assert.Equal(new[] { "50200 x4321", "7060 x500" }, icons().Select(i => i.goodsData.GoodsID + " x" + (i.GoodsNum.gameObject.activeInHierarchy ? i.GoodsNum.text : string.Empty)));
        }

        // Delete all, while a mail's goods are not claimed, asks first; confirmed, it deletes the mails that hold
        // nothing unclaimed ("Hello") and keeps the one with its goods ("Supplies").
        [Fact]
        public void DeleteAllConfirmedDeletesTheMailsWithNothingUnclaimed()
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MailUI, true);
            SelroRel window = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MailUI);
            Func<int> rows = () =>
            {
                Transform grid = window.aTmUIPanel == null ? null : window.aTmUIPanel.transform.GetComponentsInChildren<UIGrid>(true).FirstOrDefault(g => g.name == "MailGrid")?.transform;
                return grid == null ? 0 : Enumerable.Range(0, grid.childCount).Count(i => grid.GetChild(i).gameObject.activeSelf);
            };
            Assert.True(RunUntil(() => rows() == 2));

            // Delete all opens a message box, and OK is clicked only once the box is open and
            // loaded.
            Login.Touch.Click(window, "DeleteAllBtn");
            Assert.True(RunUntil(() => MsgBoxUILogic.CurrentInstance != null && MsgBoxUILogic.CurrentInstance.isOpen() && MsgBoxUILogic.CurrentInstance.isUILoadFinish));
            Login.Touch.Click(MsgBoxUILogic.CurrentInstance, "BtnOk");

            Store store = m_Servers.Store;
            Store.Role role = store.Find(GameInstance.Game.CurrentSession.RoleID);
            // The result is read from the store. The role's remaining subjects, joined by commas,
            // must be exactly "Supplies".
            Assert.True(RunUntil(() => store.Read(role, r => string.Join(",", r.Mails.Select(m => m.Subject))) == "Supplies"));
        }
    }
}
