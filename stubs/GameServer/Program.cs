// Stand-in for the game's servers on this machine, as a console program:
//   dotnet run --project stubs/GameServer -- [--http-port N] [--tcp-port N] [--store FILE] [--settings FILE] [--seed FILE]
// serves the server lists and the account verify page over HTTP (the client's HTTP proxy setting points at it) and
// the login and game server over TCP, on 127.0.0.1, until the process is stopped (Ctrl+C).
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace ServerStandIn
{
    public static class Program
    {
        public const int DefaultHttpPort = 18080;
        public const int DefaultTcpPort = 4402;
        public const string DefaultStore = "gameserver-roles.json";

        public static int Main(string[] args)
        {
            int httpPort = DefaultHttpPort;
            int tcpPort = DefaultTcpPort;
            string store = DefaultStore;
            string settings = Path.Combine(AppContext.BaseDirectory, "settings.json");
            string seed = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--http-port":
                        httpPort = int.Parse(value);
                        i++;
                        break;
                    case "--tcp-port":
                        tcpPort = int.Parse(value);
                        i++;
                        break;
                    case "--store":
                        store = value;
                        i++;
                        break;
                    case "--settings":
                        settings = value;
                        i++;
                        break;
                    case "--seed":
                        seed = value;
                        i++;
                        break;
                    default:
                        Console.Error.WriteLine("usage: GameServer [--http-port N] [--tcp-port N] [--store FILE] [--settings FILE] [--seed FILE]");
                        return 2;
                }
            }
            GameServers servers = new GameServers(Settings.Load(settings), new Store(store));
            if (seed != null)
            {
                servers.Seed = Seed.Load(seed);
            }
            servers.Start(IPAddress.Loopback, httpPort, tcpPort);
            Console.WriteLine("[GameServer] listening; the player's HTTP proxy setting: --proxy 127.0.0.1:{0}", servers.HttpPort);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            servers.Stop();
            return 0;
        }
    }
}
