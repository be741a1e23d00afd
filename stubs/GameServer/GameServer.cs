// Stand-in for the EveryPang game server (front_server/cs_<name>.php): HTTP on 127.0.0.1, form fields in,
// JSON out with the client's response field names; state in memory; rewards and prices from the client's master data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace EveryPang.GameServer
{
    /// <summary>One request the server answered.</summary>
    public class Exchange
    {
        public string Page;
        public Dictionary<string, string> Fields;
        public string Answer;
    }

    /// <summary>Thrown by a handler: the answer carries this error code (WWWDefine.ErrorType).</summary>
    public class ServerError : Exception
    {
        public readonly int Code;
        public readonly JsonObject Partial;

        public ServerError(int code, JsonObject partial = null) : base("error " + code)
        {
            Code = code;
            Partial = partial;
        }
    }

    /// <summary>WWWDefine.ErrorType values the server answers with.</summary>
    public static class Err
    {
        public const int Normal = 1, Empty = 2, Type = 3, Already = 5, Ukey = 6, Overflow = 8, Lack = 11, Char = 13,
            NoTime = 15, NoState = 16, NotLogin = 22, Ruby = 23, GoodsType = 24,
            QuestNone = 201, QuestRewardState = 204,
            GameItem = 210, GameHeart = 211, GameStage = 212, GameKey = 214, GameCnt = 215, GameAddTurn = 216,
            MailNone = 220, MailSeq = 221,
            StageInfo = 250, StageChapter = 251,
            VillageNotExist = 256, VillageReward = 257, VillageNotComplete = 258,
            BillAlready = 700, MstInfo = 900, VersionNone = 910, JsonParsing = 915;
    }

    public class Req
    {
        public string Page;
        public Dictionary<string, string> Form;
        public UserState User;
        public DateTime Now;

        public string S(string name)
        {
            string v;
            return Form.TryGetValue(name, out v) && v != null ? v : string.Empty;
        }

        public int I(string name)
        {
            int v;
            return int.TryParse(S(name), out v) ? v : 0;
        }

        /// <summary>A field the client sends as LitJson text ("null" when absent).</summary>
        public JsonArray J(string name)
        {
            string text = S(name);
            if (text.Length == 0 || text == "null")
                return new JsonArray();
            try
            {
                return JsonNode.Parse(text) as JsonArray ?? new JsonArray();
            }
            catch (System.Text.Json.JsonException)
            {
                throw new ServerError(Err.JsonParsing);
            }
        }
    }

    public partial class GameServer : IDisposable
    {
        delegate JsonObject Handler(Req r);

        class Page
        {
            public string Fields;
            public bool Open;
            public Handler Run;
        }

        readonly Dictionary<string, Page> _pages = new Dictionary<string, Page>();
        readonly Dictionary<int, UserState> _users = new Dictionary<int, UserState>();
        readonly List<Exchange> _log = new List<Exchange>();
        readonly object _sync = new object();
        readonly Random _random;
        HttpListener _listener;
        Thread _thread;
        int _nextUid = 1001;

        public readonly Master Master;

        /// <summary>Server notices (cs_version: msg_type below 10; cs_image_notice_info: 10 and up).</summary>
        public readonly List<Notice> Notices = new List<Notice>();

        /// <summary>The server's clock (UTC); tests may replace it.</summary>
        public Func<DateTime> Clock = () => DateTime.UtcNow;

        /// <summary>Folder served under ab_down_url (asset bundles as files, or folders zipped on the fly).</summary>
        public string AssetBundleFolder;

        /// <summary>http://127.0.0.1:port once started.</summary>
        public string BaseUrl { get; private set; }

        /// <summary>The con_url cs_version answers (ends in '/').</summary>
        public string GameUrl { get { return BaseUrl + "/front_server/"; } }

        /// <summary>The ab_down_url cs_version answers (ends in '/').</summary>
        public string AssetBundleUrl { get { return BaseUrl + "/ab_down/"; } }

        /// <param name="dataRoot">the repository's 001_Assets/src/Assets folder</param>
        public GameServer(string dataRoot, int seed = 1)
        {
            Master = new Master(dataRoot);
            AssetBundleFolder = Path.Combine(dataRoot ?? ".", "StreamingAssets");
            _random = new Random(seed);
            RegisterLogin();
            RegisterStage();
            RegisterShop();
            RegisterCharacter();
            RegisterMail();
            RegisterSocial();
        }

        /// <summary>Starts listening on a free loopback port; returns BaseUrl.</summary>
        public string Start()
        {
            if (_listener != null)
                return BaseUrl;
            for (int attempt = 0; _listener == null; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var listener = new HttpListener { IgnoreWriteExceptions = true };
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (attempt >= 4)
                        throw;
                    continue;
                }
                BaseUrl = "http://127.0.0.1:" + port;
                _listener = listener;
            }
            _thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            _thread.Start();
            return BaseUrl;
        }

        public void Stop()
        {
            var listener = _listener;
            _listener = null;
            if (listener != null)
                listener.Close();
            if (_thread != null)
                _thread.Join(2000);
            _thread = null;
        }

        public void Dispose()
        {
            Stop();
            Master.Dispose();
        }

        /// <summary>Every request answered so far (a copy).</summary>
        public IReadOnlyList<Exchange> Log
        {
            get { lock (_sync) return _log.ToList(); }
        }

        /// <summary>A user's live state, or null.</summary>
        public UserState User(int uid)
        {
            lock (_sync)
            {
                UserState u;
                return _users.TryGetValue(uid, out u) ? u : null;
            }
        }

        public IReadOnlyList<UserState> Users
        {
            get { lock (_sync) return _users.Values.ToList(); }
        }

        /// <summary>Makes an account as cs_obnenix_login with create=1 would.</summary>
        public UserState CreateUser(string playerId, string idpCode = "guest")
        {
            lock (_sync)
                return NewUser(playerId, idpCode, string.Empty, Clock());
        }

        /// <summary>Answers one request directly (the HTTP path calls this too).</summary>
        public string Answer(string pageName, Dictionary<string, string> form)
        {
            lock (_sync)
            {
                JsonObject answer;
                Page page;
                form = form ?? new Dictionary<string, string>();
                if (!_pages.TryGetValue(pageName, out page))
                {
                    answer = new JsonObject { ["error"] = Err.Type };
                }
                else
                {
                    var req = new Req { Page = pageName, Form = form, Now = Clock() };
                    try
                    {
                        try
                        {
                            if (!page.Open)
                                req.User = Authenticate(req);
                            answer = page.Run(req) ?? new JsonObject();
                            answer["error"] = 0;
                        }
                        catch (ServerError e)
                        {
                            answer = e.Partial ?? new JsonObject();
                            answer["error"] = e.Code;
                        }
                        Complete(pageName, page.Fields, answer);
                    }
                    catch (Exception e)
                    {
                        _log.Add(new Exchange { Page = pageName, Fields = new Dictionary<string, string>(form), Answer = "EXCEPTION " + e });
                        throw;
                    }
                }
                string text = answer.ToJsonString();
                _log.Add(new Exchange { Page = pageName, Fields = new Dictionary<string, string>(form), Answer = text });
                return text;
            }
        }

        UserState Authenticate(Req r)
        {
            UserState u;
            if (!_users.TryGetValue(r.I("uid"), out u) || u.IdpStatus == 3)
                throw new ServerError(Err.NotLogin);
            if (u.Ukey == 0 || r.I("ukey") != u.Ukey)
                throw new ServerError(Err.Ukey);
            Refill(u, r.Now);
            return u;
        }

        /// <summary>Registers a page. fields: the response class's fields ("name" int, "name$" string, "name[]" array).</summary>
        void On(string name, string fields, Handler run, bool open = false)
        {
            _pages["cs_" + name] = new Page { Fields = fields, Run = run, Open = open };
        }

        static void Complete(string page, string fields, JsonObject answer)
        {
            var names = new HashSet<string> { "error" };
            foreach (string f in fields.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string name = f.TrimEnd('$', '[', ']');
                names.Add(name);
                if (answer.ContainsKey(name))
                    continue;
                if (f.EndsWith("[]"))
                    answer[name] = new JsonArray();
                else if (f.EndsWith("$"))
                    answer[name] = string.Empty;
                else
                    answer[name] = 0;
            }
            foreach (var kv in answer)
                if (!names.Contains(kv.Key))
                    throw new InvalidOperationException(page + " answers a field its response class lacks: " + kv.Key);
        }

        void Serve()
        {
            var listener = _listener;
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                try
                {
                    Handle(ctx);
                }
                catch (Exception e)
                {
                    try
                    {
                        Write(ctx.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.ToString()));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            int abIndex = path.IndexOf("/ab_down/", StringComparison.Ordinal);
            if (abIndex >= 0)
            {
                byte[] bundle = ReadBundle(Uri.UnescapeDataString(path.Substring(abIndex + "/ab_down/".Length)));
                Write(ctx.Response, bundle == null ? 404 : 200, "application/octet-stream", bundle ?? new byte[0]);
                return;
            }
            string file = path.Substring(path.LastIndexOf('/') + 1);
            if (!file.StartsWith("cs_", StringComparison.Ordinal) || !file.EndsWith(".php", StringComparison.Ordinal))
            {
                Write(ctx.Response, 404, "text/plain", new byte[0]);
                return;
            }
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var form = ParseForm(ctx.Request.Url.Query.TrimStart('?'));
            foreach (var kv in ParseForm(body))
                form[kv.Key] = kv.Value;
            string answer = Answer(file.Substring(0, file.Length - 4), form);
            Write(ctx.Response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer));
        }

        static Dictionary<string, string> ParseForm(string text)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in (text ?? string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                form[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            return form;
        }

        static void Write(HttpListenerResponse response, int status, string type, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        // ---- shared helpers ----

        int NextRandom(int maxExclusive)
        {
            return maxExclusive <= 0 ? 0 : _random.Next(maxExclusive);
        }

        /// <summary>Picks a row by the integer weight in column weight; null when nothing can be picked.</summary>
        Row PickWeighted(IEnumerable<Row> rows, string weight)
        {
            var list = rows.Where(r => r.I(weight) > 0).ToList();
            int total = list.Sum(r => r.I(weight));
            if (total <= 0)
                return null;
            int roll = NextRandom(total);
            foreach (var row in list)
            {
                roll -= row.I(weight);
                if (roll < 0)
                    return row;
            }
            return list[list.Count - 1];
        }

        /// <summary>Seconds from now until t (0 when past or never).</summary>
        static int Secs(DateTime now, DateTime t)
        {
            if (t == DateTime.MaxValue || t <= now)
                return 0;
            double s = Math.Ceiling((t - now).TotalSeconds);
            return s > int.MaxValue ? int.MaxValue : (int)s;
        }

        static DateTime Later(DateTime now, double seconds)
        {
            return seconds <= 0 ? DateTime.MaxValue : now.AddSeconds(seconds);
        }

        static DateTime After(DateTime at, double seconds)
        {
            return at.AddSeconds(Math.Max(0, seconds));
        }

        static JsonObject Goods(int type, int price, int vol)
        {
            return new JsonObject { ["goods_type"] = type, ["goods_price"] = price, ["goods_vol"] = vol };
        }

        static JsonArray Array(IEnumerable<JsonNode> nodes)
        {
            return new JsonArray(nodes.ToArray());
        }

        static void Require(bool condition, int code)
        {
            if (!condition)
                throw new ServerError(code);
        }
    }
}
