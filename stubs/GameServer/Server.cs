// A plain stand-in of the game's Rails and Pomelo servers: the listeners, the framing, the HTTP
// part, the standard-input commands and the JSON helpers. Everything listens on a loopback address only (127.0.0.1 by default).
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn
{
    /// <summary>One TCP client of the gate or the connector.</summary>
    public class Conn
    {
        public int Id;
        public bool IsGate;
        public TcpClient Client;
        public Stream Stream;
        public Account Player;
        public bool Closed;
        public readonly object SendLock = new object();
    }

    public partial class Server
    {
        /// <summary>The loopback address everything listens on (127.0.0.1 unless set before Start).</summary>
        public string Address { get; set; } = "127.0.0.1";

        public int HttpPort { get; private set; }
        public int GatePort { get; private set; }
        public int ConnectorPort { get; private set; }
        /// <summary>Receives one line per thing that happens; null logs nothing.</summary>
        public Action<string> Log { get; set; }
        /// <summary>What /getGameState answers; "Running" lets the client in.</summary>
        public string GameState { get; set; }
        /// <summary>The newest client version; /isUpdateRequired compares the posted one with it (0: none on record, an empty result).</summary>
        public int LatestVersion { get; set; }
        /// <summary>Pauses of a hand, in seconds; tests may shorten them.</summary>
        public double StartSeconds { get; set; }
        public double DealSeconds { get; set; }
        public double MoveSeconds { get; set; }
        public double NextHandSeconds { get; set; }
        public int TurnSeconds { get; set; }
        /// <summary>How long a disconnected player's seat waits for a reconnect before it is freed.</summary>
        public double SeatGraceSeconds { get; set; }
        /// <summary>How many tables a player may play at at once; joining or sitting at one more is refused.</summary>
        public int TablesPerPlayer { get; set; }
        public Random Rng { get; set; }

        readonly object gate = new object();
        readonly List<Conn> conns = new List<Conn>();
        TcpListener gateListener, connectorListener;
        HttpListener http;
        Thread ticker;
        volatile bool running;
        int nextConnId;

        public Server(int httpPort, int gatePort, int connectorPort)
        {
            HttpPort = httpPort;
            GatePort = gatePort;
            ConnectorPort = connectorPort;
            GameState = "Running";
            LatestVersion = 2;
            StartSeconds = 3;
            DealSeconds = 3;
            MoveSeconds = 1.5;
            NextHandSeconds = 6;
            TurnSeconds = 20;
            SeatGraceSeconds = 30;
            TablesPerPlayer = 1;
            Rng = new Random();
            CreateRooms();
        }

        public void Start()
        {
            running = true;
            gateListener = new TcpListener(IPAddress.Parse(Address), GatePort);
            gateListener.Start();
            GatePort = ((IPEndPoint)gateListener.LocalEndpoint).Port;
            connectorListener = new TcpListener(IPAddress.Parse(Address), ConnectorPort);
            connectorListener.Start();
            ConnectorPort = ((IPEndPoint)connectorListener.LocalEndpoint).Port;
            if (HttpPort == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Parse(Address), 0);
                probe.Start();
                HttpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            http = new HttpListener();
            http.Prefixes.Add("http://" + Address + ":" + HttpPort + "/");
            http.Start();
            StartThread(() => AcceptLoop(gateListener, true));
            StartThread(() => AcceptLoop(connectorListener, false));
            StartThread(HttpLoop);
            ticker = StartThread(TickLoop);
        }

        public void Stop()
        {
            running = false;
            try { gateListener.Stop(); } catch (Exception) { }
            try { connectorListener.Stop(); } catch (Exception) { }
            try { http.Close(); } catch (Exception) { }
            lock (gate)
            {
                foreach (Conn c in conns.ToArray())
                {
                    c.Closed = true;
                    try { c.Client.Close(); } catch (Exception) { }
                }
                conns.Clear();
            }
        }

        /// <summary>Runs one standard-input command and says what it did.</summary>
        public string Command(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            lock (gate)
            {
                switch (verb)
                {
                    case "push":
                        {
                            int split = rest.IndexOf(' ');
                            string route = split < 0 ? rest : rest.Substring(0, split);
                            string text = split < 0 ? "{}" : rest.Substring(split + 1);
                            if (route.Length == 0)
                            {
                                return "usage: push ROUTE JSON";
                            }
                            JsonObject body;
                            try
                            {
                                body = JsonNode.Parse(text) as JsonObject;
                            }
                            catch (Exception e)
                            {
                                return "push: bad JSON: " + e.Message;
                            }
                            if (body == null)
                            {
                                return "push: the JSON must be an object";
                            }
                            AfterPush(route);
                            int n = 0;
                            foreach (Conn c in conns.ToArray())
                            {
                                Push(c, route, body);
                                n++;
                            }
                            return "pushed " + route + " to " + n + " client(s)";
                        }
                    case "state":
                        if (rest.Length == 0)
                        {
                            return "state is " + GameState;
                        }
                        GameState = rest;
                        return "state is now " + GameState;
                    case "version":
                        {
                            int v;
                            if (!int.TryParse(rest, out v))
                            {
                                return "usage: version N (now " + LatestVersion + ")";
                            }
                            LatestVersion = v;
                            return "version is now " + LatestVersion;
                        }
                    default:
                        return "unknown command '" + verb + "' (push ROUTE JSON, state TEXT, version N)";
                }
            }
        }

        /// <summary>Bonus resets clear the collected flags; a rejected redeem gives the coins back.</summary>
        void AfterPush(string route)
        {
            foreach (Account a in accounts.Values)
            {
                if (route == "hourlyBonusReset")
                {
                    a.HourlyCollected = false;
                }
                if (route == "dailyBonusReset")
                {
                    a.DailyCollected = false;
                }
                if (route == "redeemRejected" && a.PendingRedeem > 0)
                {
                    a.Coins += a.PendingRedeem;
                    a.PendingRedeem = 0;
                }
            }
        }

        Thread StartThread(ThreadStart start)
        {
            Thread t = new Thread(start);
            t.IsBackground = true;
            t.Start();
            return t;
        }

        void Say(string line)
        {
            Action<string> log = Log;
            if (log != null)
            {
                log(line);
            }
        }

        // ---- Pomelo gate and connector ----

        void AcceptLoop(TcpListener listener, bool isGate)
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                client.SendTimeout = 3000;
                Conn c = new Conn();
                c.IsGate = isGate;
                c.Client = client;
                c.Stream = client.GetStream();
                lock (gate)
                {
                    c.Id = ++nextConnId;
                    conns.Add(c);
                }
                Say((isGate ? "gate" : "connector") + " #" + c.Id + " connected");
                StartThread(() => ReadLoop(c));
            }
        }

        void ReadLoop(Conn c)
        {
            try
            {
                byte[] head = new byte[4];
                while (running && ReadExactly(c.Stream, head))
                {
                    int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    if (length < 5 || length > 1 << 20)
                    {
                        break;
                    }
                    byte[] data = new byte[length];
                    if (!ReadExactly(c.Stream, data))
                    {
                        break;
                    }
                    string text = Encoding.UTF8.GetString(data);
                    int id = (text[0] << 24) | (text[1] << 16) | (text[2] << 8) | text[3];
                    int routeLength = text[4];
                    string route = text.Substring(5, routeLength);
                    string json = text.Substring(5 + routeLength);
                    JsonObject msg;
                    try
                    {
                        msg = JsonNode.Parse(json.Length == 0 ? "{}" : json) as JsonObject;
                    }
                    catch (Exception)
                    {
                        msg = null;
                    }
                    lock (gate)
                    {
                        Say("#" + c.Id + " <- " + route + " " + json);
                        JsonObject body = msg == null ? Fail("The request is not a JSON object") : Handle(c, route, msg);
                        Reply(c, id, route, body);
                    }
                }
            }
            catch (Exception e)
            {
                if (running && !c.Closed)
                {
                    Say("#" + c.Id + " read error: " + e.Message);
                }
            }
            lock (gate)
            {
                Closed(c);
            }
        }

        static bool ReadExactly(Stream s, byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n = s.Read(buffer, done, buffer.Length - done);
                if (n <= 0)
                {
                    return false;
                }
                done += n;
            }
            return true;
        }

        void Closed(Conn c)
        {
            if (!conns.Remove(c))
            {
                return;
            }
            c.Closed = true;
            try { c.Client.Close(); } catch (Exception) { }
            Say("#" + c.Id + " closed");
            if (c.Player != null && c.Player.Conn == c)
            {
                c.Player.Conn = null;
                PlayerGone(c.Player);
            }
        }

        void Reply(Conn c, int id, string route, JsonObject body)
        {
            JsonObject frame = new JsonObject();
            frame["id"] = id;
            frame["body"] = body;
            Say("#" + c.Id + " -> " + route + " " + Text(body));
            Send(c, frame);
        }

        void Push(Conn c, string route, JsonObject body)
        {
            if (c == null || c.Closed)
            {
                return;
            }
            JsonObject frame = new JsonObject();
            frame["route"] = route;
            frame["body"] = body.DeepClone();
            Say("#" + c.Id + " => " + route + " " + Text(body));
            Send(c, frame);
        }

        void Send(Conn c, JsonObject frame)
        {
            byte[] data = Encoding.UTF8.GetBytes(Text(frame));
            byte[] all = new byte[data.Length + 4];
            all[0] = (byte)(data.Length >> 24);
            all[1] = (byte)(data.Length >> 16);
            all[2] = (byte)(data.Length >> 8);
            all[3] = (byte)data.Length;
            Buffer.BlockCopy(data, 0, all, 4, data.Length);
            try
            {
                lock (c.SendLock)
                {
                    c.Stream.Write(all, 0, all.Length);
                }
            }
            catch (Exception e)
            {
                Say("#" + c.Id + " send failed: " + e.Message);
                c.Closed = true;
                try { c.Client.Close(); } catch (Exception) { }
            }
        }

        /// <summary>Runs the tables' timed steps (countdowns, computer moves, turn timeouts).</summary>
        void TickLoop()
        {
            while (running)
            {
                Thread.Sleep(20);
                lock (gate)
                {
                    foreach (Table t in tables)
                    {
                        foreach (Seat s in t.Seated.Where(s => s.Disconnected && (DateTime.UtcNow - s.GoneAt).TotalSeconds > SeatGraceSeconds).ToList())
                        {
                            Say(s.Name + " did not come back: seat " + s.Index + " of " + t.Name + " is freed");
                            Leave(accounts[s.Id], t, false, false);
                        }
                        if (t.Due != null && DateTime.UtcNow >= t.DueAt)
                        {
                            Action step = t.Due;
                            t.Due = null;
                            try
                            {
                                step();
                            }
                            catch (Exception e)
                            {
                                Say("table " + t.Id + " step failed: " + e);
                            }
                        }
                    }
                }
            }
        }

        // ---- Rails HTTP ----

        void HttpLoop()
        {
            while (running)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    ServeHttp(ctx);
                }
                catch (Exception e)
                {
                    Say("http error: " + e.Message);
                }
            }
        }

        void ServeHttp(HttpListenerContext ctx)
        {
            string body;
            using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Dictionary<string, string> form = ParseForm(ctx.Request.Url.Query.TrimStart('?'));
            foreach (KeyValuePair<string, string> kv in ParseForm(body))
            {
                form[kv.Key] = kv.Value;
            }
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            JsonObject reply;
            int code = 200;
            lock (gate)
            {
                Say("http <- " + ctx.Request.HttpMethod + " /" + path + " " + body);
                reply = HandleHttp(path, form);
                if (reply == null)
                {
                    code = 404;
                    reply = Fail("No such page: /" + path);
                }
                Say("http -> " + Text(reply));
            }
            byte[] data = Encoding.UTF8.GetBytes(Text(reply));
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        static Dictionary<string, string> ParseForm(string text)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        JsonObject HandleHttp(string path, Dictionary<string, string> form)
        {
            string value;
            switch (path)
            {
                case "registerplayer":
                    {
                        string name = form.TryGetValue("playerName", out value) && value.Trim().Length > 0 ? value.Trim() : "Guest User";
                        int avatar;
                        if (!form.TryGetValue("playerAvatarId", out value) || !int.TryParse(value, out avatar))
                        {
                            avatar = 1;
                        }
                        Account a = NewAccount(name, avatar);
                        Say("registered " + a.Token + " as " + a.Name);
                        JsonObject info = O("playerToken", a.Token, "playerId", a.Token, "_id", a.RefId, "playerName", a.Name,
                            "playerAvatarId", a.AvatarId, "coins", a.Coins, "playerEmail", a.Email, "playerPassword", a.Password,
                            "playerMobile", "", "isEnabled", true);
                        return O("status", true, "info", "New user information saved on server", "playerInfo", info);
                    }
                case "getGameState":
                    return O("status", true, "state", GameState, "info", "Game state is " + GameState);
                case "isUpdateRequired":
                    {
                        int posted;
                        string version = form.TryGetValue("versionNo", out value) ? value : "";
                        string platform = form.TryGetValue("platform", out value) ? value : "";
                        if (!int.TryParse(version, out posted))
                        {
                            return Fail("versionNo is missing or not a number");
                        }
                        bool required = posted < LatestVersion;
                        JsonObject result = O("updateRequired", required, "latestVersion", LatestVersion, "versionNo", posted, "platform", platform);
                        return O("status", true, "info", required ? "Update required" : "Up to date", "result", LatestVersion > 0 ? Text(result) : "");
                    }
                case "appUser":
                    {
                        string device = form.TryGetValue("userDeviceId", out value) ? value : "";
                        pushDevices[device] = form;
                        Say("push registration of device " + device + " (" + pushDevices.Count + " known)");
                        return O("status", true, "info", "Device registered", "userDeviceId", device, "devices", pushDevices.Count);
                    }
                case "linkClick":
                    {
                        string name = form.TryGetValue("pushName", out value) ? value : "";
                        int clicks;
                        linkClicks.TryGetValue(name, out clicks);
                        linkClicks[name] = ++clicks;
                        Say("link click on push " + name + " (" + clicks + ")");
                        return O("status", true, "info", "Click recorded", "pushName", name, "clicks", clicks);
                    }
                default:
                    return null;
            }
        }

        readonly Dictionary<string, Dictionary<string, string>> pushDevices = new Dictionary<string, Dictionary<string, string>>();
        readonly Dictionary<string, int> linkClicks = new Dictionary<string, int>();

        // ---- JSON helpers ----

        /// <summary>An object from key, value pairs.</summary>
        internal static JsonObject O(params object[] kv)
        {
            JsonObject o = new JsonObject();
            for (int i = 0; i + 1 < kv.Length; i += 2)
            {
                o[(string)kv[i]] = V(kv[i + 1]);
            }
            return o;
        }

        internal static JsonNode V(object v)
        {
            if (v == null) return null;
            if (v is JsonNode) return ((JsonNode)v).Parent == null ? (JsonNode)v : ((JsonNode)v).DeepClone();
            if (v is string) return JsonValue.Create((string)v);
            if (v is bool) return JsonValue.Create((bool)v);
            if (v is int) return JsonValue.Create((int)v);
            if (v is long) return JsonValue.Create((long)v);
            if (v is double) return JsonValue.Create((double)v);
            return JsonValue.Create(v.ToString());
        }

        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>The JSON text of a node, without escaping quotes and other characters needlessly.</summary>
        internal static string Text(JsonNode n)
        {
            return n == null ? "null" : n.ToJsonString(Plain);
        }

        internal static JsonArray A(IEnumerable<JsonNode> items)
        {
            JsonArray a = new JsonArray();
            foreach (JsonNode n in items)
            {
                a.Add(n);
            }
            return a;
        }

        internal static JsonObject Fail(string info)
        {
            return O("status", false, "info", info);
        }

        /// <summary>A field as text whatever its JSON type; null when it is missing.</summary>
        internal static string S(JsonObject m, string key)
        {
            JsonNode n;
            if (m == null || !m.TryGetPropertyValue(key, out n) || n == null)
            {
                return null;
            }
            JsonValue v = n as JsonValue;
            string s;
            if (v != null && v.TryGetValue(out s))
            {
                return s;
            }
            return Text(n);
        }

        /// <summary>A nested object, also when it came as JSON text.</summary>
        internal static JsonObject Obj(JsonObject m, string key)
        {
            JsonObject o = m[key] as JsonObject;
            if (o != null)
            {
                return o;
            }
            try
            {
                return JsonNode.Parse(S(m, key) ?? "") as JsonObject;
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static long L(JsonObject m, string key)
        {
            decimal d;
            string s = S(m, key);
            return s != null && decimal.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (long)Math.Floor(d) : 0;
        }

        internal static bool B(JsonObject m, string key)
        {
            string s = S(m, key);
            return s != null && s.ToLowerInvariant() == "true";
        }
    }
}
