// Stand-in for the game's web servers: the server list pages and the account verify page, served over plain
// HTTP/1.1. The client reaches them through its HTTP proxy setting, so a request names the page by the address the
// client was given (absolute form) and is answered by the page's name, whatever the host: getuserserverlist.php
// (BuffServerListDataEx: the account's servers and the recommended ones), getserverlist.aspx/.php
// (BuffServerListData: all servers), getuserserverid.php/.aspx (the ids of the account's servers, as text),
// PlatformVerify.aspx (the game account of a platform sign-in, as JSON) and validate.php (a gift code redeemed,
// Welfare.cs). Each lists the one server these stand-ins run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Server.Data;

namespace ServerStandIn
{
    public sealed class HttpPages
    {
        private readonly GameServers m_Server;
        private TcpListener m_Listener;
        private volatile bool m_Running;

        public HttpPages(GameServers server)
        {
            m_Server = server;
        }

        public int Start(IPAddress address, int port)
        {
            m_Listener = new TcpListener(address, port);
            m_Listener.Start();
            m_Running = true;
            Thread thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
            return ((IPEndPoint)m_Listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            m_Running = false;
            m_Listener.Stop();
        }

        private void AcceptLoop()
        {
            while (m_Running)
            {
                TcpClient client;
                try
                {
                    client = m_Listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                Thread thread = new Thread(() => Serve(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string target;
                    byte[] body;
                    if (!ReadRequest(stream, out target, out body))
                    {
                        return;
                    }
                    string page = PageOf(target);
                    string contentType;
                    byte[] answer = Answer(page, body, out contentType);
                    string status = answer != null ? "200 OK" : "404 Not Found";
                    m_Server.Log("HTTP {0} ({1} bytes) -> {2}", target, body.Length, status);
                    answer = answer ?? new byte[0];
                    string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + (contentType ?? "text/plain") + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(answer, 0, answer.Length);
                }
                catch (Exception ex)
                {
                    m_Server.Log("HTTP: {0}", ex.Message);
                }
            }
        }

        private static bool ReadRequest(NetworkStream stream, out string target, out byte[] body)
        {
            target = null;
            body = null;
            List<byte> head = new List<byte>();
            while (head.Count < 65536)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return false;
                }
                head.Add((byte)b);
                int n = head.Count;
                if (n >= 4 && head[n - 4] == '\r' && head[n - 3] == '\n' && head[n - 2] == '\r' && head[n - 1] == '\n')
                {
                    break;
                }
            }
            string[] lines = Encoding.UTF8.GetString(head.ToArray()).Split("\r\n");
            string[] requestLine = lines[0].Split(' ');
            if (requestLine.Length < 2)
            {
                return false;
            }
            target = requestLine[1];
            int length = 0;
            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                {
                    int.TryParse(line.Substring(colon + 1).Trim(), out length);
                }
            }
            body = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// The last part of the target's path, where the client's addresses end in the page name.
        /// </summary>
        private static string PageOf(string target)
        {
            string path = target;
            Uri uri;
            if (Uri.TryCreate(target, UriKind.Absolute, out uri))
            {
                path = uri.AbsolutePath;
            }
            int query = path.IndexOf('?');
            if (query >= 0)
            {
                path = path.Substring(0, query);
            }
            return path.Substring(path.LastIndexOf('/') + 1).ToLowerInvariant();
        }

        private byte[] Answer(string page, byte[] body, out string contentType)
        {
            contentType = "application/octet-stream";
            if (page.EndsWith("getuserserverlist.php"))
            {
                return DataHelperEx.ObjectToBytes(UserServerList(ListRequest.Parse(body)));
            }
            if (page.EndsWith("getserverlist.aspx") || page.EndsWith("getserverlist.php"))
            {
                return DataHelperEx.ObjectToBytes(AllServers());
            }
            contentType = "text/plain";
            if (page.EndsWith("getuserserverid.php") || page.EndsWith("getuserserverid.aspx"))
            {
                return Encoding.UTF8.GetBytes(UserServerIds(ListRequest.Parse(body)));
            }
            if (page.EndsWith("platformverify.aspx"))
            {
                contentType = "application/json";
                return Encoding.UTF8.GetBytes(Verify(body));
            }
            if (page.EndsWith("validate.php"))
            {
                return Encoding.UTF8.GetBytes(Welfare.RedeemCode(m_Server, body));
            }
            return null;
        }

        /// <summary>
        /// The server these stand-ins run, as the lists give it: the TCP server's address and port, and its load.
        /// </summary>
        private BuffServerInfo ThisServer()
        {
            Settings settings = m_Server.Settings;
            int online = m_Server.Connections.Count(c => c.RoleID >= 0);
            int status = online >= settings.BusyOnline ? (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Busy : (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Smooth;
            BuffServerInfo info = new BuffServerInfo();
            info.nServerID = settings.ServerId;
            info.nServerOrder = 1;
            info.strServerName = settings.ServerName;
            info.strURL = m_Server.Address.ToString();
            info.nServerPort = m_Server.TcpPort.ToString();
            info.nOnlineNum = online;
            info.mStatus = status;
            info.nStatus = status;
            info.Forceup = "0";
            info.CliVersion = "0";
            info.strMaintainStarTime = string.Empty;
            info.strMaintainTerminalTime = string.Empty;
            info.strMaintainTxt = string.Empty;
            return info;
        }

        /// <summary>
        /// The account's servers: those the request names (the ids it keeps from the last login) and those where the
        /// account has roles; the recommended: this server.
        /// </summary>
        private BuffServerListDataEx UserServerList(ListRequest request)
        {
            BuffServerInfo server = ThisServer();
            HashSet<int> ids = new HashSet<int>(request.ServerIds);
            string uid = request.Uid(m_Server.Store);
            if (uid != null)
            {
                ids.UnionWith(m_Server.Store.ZonesOf(uid));
            }
            BuffServerListDataEx list = new BuffServerListDataEx();
            list.ListServerData = new List<BuffServerInfo>();
            if (ids.Contains(server.nServerID))
            {
                list.ListServerData.Add(server);
            }
            list.RecommendListServerData = new List<BuffServerInfo> { ThisServer() };
            list.ZhuanShuListServerData = new List<BuffServerInfo>();
            list.ZhuanShuSeverList = string.Empty;
            list.ClientInfo = "0";
            return list;
        }

        private BuffServerListData AllServers()
        {
            BuffServerListData list = new BuffServerListData();
            list.listServerData = new List<BuffServerInfo> { ThisServer() };
            list.ServerCount = list.listServerData.Count;
            list.IsAllPause = false;
            list.strMaintainStarTime = string.Empty;
            list.strMaintainTerminalTime = string.Empty;
            list.strMaintainTxt = string.Empty;
            return list;
        }

        private string UserServerIds(ListRequest request)
        {
            string uid = request.Uid(m_Server.Store);
            return uid == null ? string.Empty : string.Join(",", m_Server.Store.ZonesOf(uid));
        }

        /// <summary>
        /// The game account of the platform sign-in that the body carries (its openid): uid, name, time, check and
        /// the token that the login server checks; uid -1 when the sign-in names no account.
        /// </summary>
        private string Verify(byte[] body)
        {
            string openid = null;
            try
            {
                JsonElement json = JsonDocument.Parse(body).RootElement;
                JsonElement value;
                if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty("openid", out value) && value.ValueKind == JsonValueKind.String)
                {
                    openid = value.GetString();
                }
            }
            catch (JsonException)
            {
            }
            Dictionary<string, string> answer = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(openid) || openid.Contains(':'))
            {
                answer["uid"] = "-1";
                m_Server.Log("verify: no account in the sign-in");
            }
            else
            {
                string uid = m_Server.Store.UidOf(openid);
                string time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                answer["uid"] = uid;
                answer["n"] = openid;
                answer["t"] = time;
                answer["cm"] = Server.Tools.MD5Helper.get_md5_string(uid + openid + time);
                answer["token"] = m_Server.SignInCheck(uid, openid, time);
                m_Server.Log("verify: account {0} is uid {1}", openid, uid);
            }
            return JsonSerializer.Serialize(answer);
        }

        /// <summary>
        /// A server list request: JSON (the overseas client) or ClientServerListData.
        /// </summary>
        private sealed class ListRequest
        {
            public string UID;
            public List<int> ServerIds = new List<int>();

            public static ListRequest Parse(byte[] body)
            {
                ListRequest request = new ListRequest();
                string serverIds = null;
                if (body.Length > 0 && body[0] == '{')
                {
                    try
                    {
                        JsonElement json = JsonDocument.Parse(body).RootElement;
                        request.UID = Text(json, "strUID");
                        serverIds = Text(json, "ServerIds");
                    }
                    catch (JsonException)
                    {
                    }
                }
                else if (body.Length > 0)
                {
                    ClientServerListData data = DataHelperEx.BytesToObject<ClientServerListData>(body, 0, body.Length);
                    if (data != null)
                    {
                        request.UID = data.strUID;
                        serverIds = data.ServerIds;
                    }
                }
                if (!string.IsNullOrEmpty(serverIds))
                {
                    foreach (string id in serverIds.Split(new[] { ',', '|', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int value;
                        if (int.TryParse(id, out value))
                        {
                            request.ServerIds.Add(value);
                        }
                    }
                }
                return request;
            }

            private static string Text(JsonElement json, string name)
            {
                JsonElement value;
                if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(name, out value))
                {
                    return value.ValueKind == JsonValueKind.String ? value.GetString() : value.ToString();
                }
                return null;
            }

            /// <summary>
            /// The uid the request names: a uid itself, or the account (openid) that signed in as one; null if none.
            /// </summary>
            public string Uid(Store store)
            {
                if (string.IsNullOrEmpty(UID) || UID == "-1")
                {
                    return null;
                }
                return store.IsUid(UID) ? UID : store.UidOfKnown(UID);
            }
        }
    }
}
