// Stand-in for the game's servers, on this machine: the web pages the client asks for its server lists and its
// account verify (HttpPages.cs), and one TCP server that is both the login server and the game server of the one
// server it lists (the list gives one port for both). It speaks the client's own framing (TCPOutPacket), command ids
// (TCPGameServerCmds by name) and contract classes, and computes every answer from the request and its store of
// accounts and roles (a file kept for the run, Store.cs); a new role starts where its settings file says.
// Command handling is a table, one handler a command id: each area's file (Login.cs, Roles.cs, ...) is an
// ICommandArea that adds its handlers, found when the servers start; an area may also add what the server sends
// unasked once a command has been handled (the friends list once the role has entered the map).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ServerStandIn
{
    public sealed class GameServers
    {
        private readonly CommandTable m_Commands = new CommandTable();
        private readonly List<ICommandArea> m_Areas = new List<ICommandArea>();
        private readonly List<Connection> m_Connections = new List<Connection>();
        private HttpPages m_Http;
        private TcpListener m_Tcp;
        private Thread m_TcpThread;
        private volatile bool m_Running;

        public GameServers(Settings settings, Store store)
        {
            Settings = settings;
            Store = store;
            foreach (Type type in typeof(GameServers).Assembly.GetTypes().Where(t => typeof(ICommandArea).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface))
            {
                ICommandArea area = (ICommandArea)Activator.CreateInstance(type);
                area.Register(m_Commands);
                m_Areas.Add(area);
            }
        }

        /// <summary>
        /// The area of that type, for what another area asks of what it keeps (a role's team).
        /// </summary>
        public T Area<T>() where T : ICommandArea
        {
            return m_Areas.OfType<T>().First();
        }

        public Settings Settings { get; private set; }

        public Store Store { get; private set; }

        /// <summary>
        /// What each role is given as it first enters the game (the --seed file); null for nothing.
        /// </summary>
        public Seed Seed { get; set; }

        /// <summary>
        /// Where the log lines go (the console in the console program).
        /// </summary>
        public Action<string> Output = Console.WriteLine;

        public IPAddress Address { get; private set; }

        public int HttpPort { get; private set; }

        public int TcpPort { get; private set; }

        /// <summary>
        /// The game server connections now open, to send to others than the one asking.
        /// </summary>
        public Connection[] Connections
        {
            get
            {
                lock (m_Connections)
                {
                    return m_Connections.ToArray();
                }
            }
        }

        /// <summary>
        /// Starts both servers on the address; a port of 0 takes a free one (HttpPort and TcpPort tell which).
        /// </summary>
        public void Start(IPAddress address, int httpPort, int tcpPort)
        {
            Address = address;
            AnswerSettings.Started = DateTime.Now;
            m_Running = true;
            m_Tcp = new TcpListener(address, tcpPort);
            m_Tcp.Start();
            TcpPort = ((IPEndPoint)m_Tcp.LocalEndpoint).Port;
            m_Http = new HttpPages(this);
            HttpPort = m_Http.Start(address, httpPort);
            m_TcpThread = new Thread(AcceptLoop);
            m_TcpThread.IsBackground = true;
            m_TcpThread.Start();
            Log("HTTP (server lists, account verify) on {0}:{1}, login and game server on {0}:{2}, store {3}", address, HttpPort, TcpPort, Store.Path);
        }

        public void Stop()
        {
            m_Running = false;
            if (m_Http != null)
            {
                m_Http.Stop();
            }
            if (m_Tcp != null)
            {
                m_Tcp.Stop();
            }
            foreach (Connection c in Connections)
            {
                c.Close();
            }
        }

        public void Log(string format, params object[] args)
        {
            string line = "[GameServer] " + (args.Length > 0 ? string.Format(format, args) : format);
            Action<string> output = Output;
            if (output != null)
            {
                lock (this)
                {
                    output(line);
                }
            }
        }

        /// <summary>
        /// The token that the login server gives an account and the game server checks: from the account and the
        /// servers' key (kept in the store), so no other account's token fits.
        /// </summary>
        public string AccountToken(string uid, string name)
        {
            return Server.Tools.MD5Helper.get_md5_string(Store.Secret + "|" + uid + "|" + name);
        }

        /// <summary>
        /// The check value of a verified sign-in (uid, name, time), which the login server checks.
        /// </summary>
        public string SignInCheck(string uid, string name, string time)
        {
            return Server.Tools.MD5Helper.get_md5_string(Store.Secret + "|" + uid + "|" + name + "|" + time);
        }

        private void AcceptLoop()
        {
            while (m_Running)
            {
                TcpClient client;
                try
                {
                    client = m_Tcp.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                Connection connection = new Connection(this, client);
                lock (m_Connections)
                {
                    m_Connections.Add(connection);
                }
                Thread thread = new Thread(() => Serve(connection));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private void Serve(Connection connection)
        {
            Log("connection from {0}", connection.Remote);
            try
            {
                Request request;
                while ((request = connection.Receive()) != null)
                {
                    CommandHandler handler = m_Commands.Find(request.CmdId);
                    Money.Watch(this);
                    if (handler == null)
                    {
                        Log("{0} -> {1} {2}: no handler, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), request.Describe());
                    }
                    else
                    {
                        Log("{0} -> {1} {2}", connection.Remote, CommandTable.NameOf(request.CmdId), request.Describe());
                        handler(connection, request);
                    }
                    foreach (CommandHandler next in m_Commands.FindAfter(request.CmdId))
                    {
                        next(connection, request);
                    }
                    Money.TellChanges(this);
                }
            }
            catch (Exception ex)
            {
                Log("{0}: {1}", connection.Remote, ex.Message);
            }
            connection.Close();
            lock (m_Connections)
            {
                m_Connections.Remove(connection);
            }
            Log("{0} closed", connection.Remote);
            if (connection.RoleID >= 0)
            {
                foreach (Action<Connection> left in m_Commands.Left)
                {
                    left(connection);
                }
            }
        }
    }

    /// <summary>
    /// One area of the game server's commands (login, roles, ...): adds its handlers to the table.
    /// </summary>
    public interface ICommandArea
    {
        void Register(CommandTable table);
    }

    public delegate void CommandHandler(Connection connection, Request request);

    /// <summary>
    /// The game server's handlers, one a command id.
    /// </summary>
    public sealed class CommandTable
    {
        private static readonly Type[] s_CommandEnums = { typeof(AldaRix.GameEngine.Network.TCPGameServerCmds), typeof(AldaRix.GameEngine.Network.TCPGameServerCmd), typeof(AldaRix.GameEngine.Network.TCPLoginServerCmds) };

        private readonly Dictionary<int, CommandHandler> m_Handlers = new Dictionary<int, CommandHandler>();
        private readonly Dictionary<int, List<CommandHandler>> m_After = new Dictionary<int, List<CommandHandler>>();

        public void Add<TCmd>(TCmd cmd, CommandHandler handler) where TCmd : Enum
        {
            int id = Convert.ToInt32(cmd);
            if (m_Handlers.ContainsKey(id))
            {
                throw new InvalidOperationException("two handlers for " + NameOf(id));
            }
            m_Handlers[id] = handler;
        }

        public CommandHandler Find(int id)
        {
            CommandHandler handler;
            return m_Handlers.TryGetValue(id, out handler) ? handler : null;
        }

        /// <summary>
        /// What the server sends unasked once the command has been handled (by whichever area answers it).
        /// </summary>
        public void After<TCmd>(TCmd cmd, CommandHandler handler) where TCmd : Enum
        {
            int id = Convert.ToInt32(cmd);
            List<CommandHandler> handlers;
            if (!m_After.TryGetValue(id, out handlers))
            {
                handlers = new List<CommandHandler>();
                m_After[id] = handlers;
            }
            handlers.Add(handler);
        }

        /// <summary>
        /// What the areas do when the role of a connection leaves the game (its connection closed).
        /// </summary>
        public readonly List<Action<Connection>> Left = new List<Action<Connection>>();

        public IEnumerable<CommandHandler> FindAfter(int id)
        {
            List<CommandHandler> handlers;
            return m_After.TryGetValue(id, out handlers) ? handlers : Enumerable.Empty<CommandHandler>();
        }

        /// <summary>
        /// The names the client gives the command id (a reply shares its request's id), or the id.
        /// </summary>
        public static string NameOf(int id)
        {
            List<string> names = new List<string>();
            foreach (Type type in s_CommandEnums)
            {
                foreach (string name in Enum.GetNames(type))
                {
                    if (Convert.ToInt32(Enum.Parse(type, name)) == id)
                    {
                        names.Add(name);
                    }
                }
            }
            return names.Count > 0 ? string.Join("/", names) : id.ToString();
        }
    }
}
