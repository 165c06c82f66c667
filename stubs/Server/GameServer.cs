// Stand-in for the game's server and CDN: a small HTTP server on 127.0.0.1 that answers the API
// paths the scripts call ({common, action} JSON), serves master tables (util/get_master_new) and
// resource files (resource/<version>/<path>), and keeps the users' state in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn
{
    public sealed class ApiRequest
    {
        public string Cmd;
        public JsonObject Common;
        public JsonObject Action;
        public UserState User;
        public DateTime Now;
    }

    public sealed class ApiReply
    {
        public int Status = GameServer.STATUS_OK;
        public string Message = "";
        public JsonObject Action = new JsonObject();
        // What the game pops up after the call (common.notice: rank up, released episodes, rewards...).
        public JsonObject Notice;

        public static ApiReply Error(int status, string message) { return new ApiReply { Status = status, Message = message }; }
    }

    public sealed partial class GameServer : IDisposable
    {
        public const int STATUS_OK = 200, STATUS_MAINTENANCE = 210, STATUS_NO_AUTH = 220, STATUS_WARNING = 500;

        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();
        Thread thread;
        int port;

        public MasterStore Masters { get; }
        public string Url { get { return "http://127.0.0.1:" + port + "/"; } }

        // API handlers by command (the apiName without surrounding slashes). Other files add theirs.
        public readonly Dictionary<string, Func<ApiRequest, ApiReply>> Handlers = new Dictionary<string, Func<ApiRequest, ApiReply>>();
        // Users by uuid, and by the auth key handed out at login.
        public readonly Dictionary<string, UserState> Users = new Dictionary<string, UserState>();
        readonly Dictionary<string, UserState> usersByAuthKey = new Dictionary<string, UserState>();

        // Test hooks: a status to answer for a command instead of handling it (null = handle it).
        public Func<string, int?> ForceStatus;
        public Func<DateTime> Clock = () => DateTime.Now;
        // Tutorial step a new user starts at (9999 = tutorial done, as UserParamData.isTutorial reads it).
        public int NewUserTutorialStep = 9999;
        bool maintenance;
        public void SetMaintenance(bool on) { maintenance = on; }

        public GameServer(string dataDir, int port = 0)
        {
            Masters = new MasterStore(dataDir);
            this.port = port;
            // Each part's file holds a Register...Handlers method; all of them are called.
            foreach (var m in typeof(GameServer).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                if (m.Name.StartsWith("Register") && m.Name.EndsWith("Handlers") && m.GetParameters().Length == 0) m.Invoke(this, null);
        }

        public void Start()
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener.Prefixes.Add(Url);
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                catch (InvalidOperationException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            try
            {
                byte[] body;
                int http = 200;
                string type = "application/json; charset=utf-8";
                string path = ctx.Request.Url.AbsolutePath.Trim('/');
                if (path == "util/get_master_new")
                {
                    body = Masters.GetTable(ctx.Request.QueryString["table_name"]);
                    if (body == null) http = 404;
                }
                else if (path.StartsWith("resource/", StringComparison.Ordinal))
                {
                    // resource/<version>/<relative path>
                    string[] parts = path.Split(new[] { '/' }, 3);
                    body = parts.Length == 3 ? Masters.GetResource(Uri.UnescapeDataString(parts[2])) : null;
                    type = "application/octet-stream";
                    if (body == null) http = 404;
                }
                else
                {
                    string text;
                    using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) text = r.ReadToEnd();
                    string reply;
                    lock (gate) reply = HandleApi(path, text, ctx.Request.Headers["X-AuthKey"]);
                    body = Encoding.UTF8.GetBytes(reply);
                }
                if (body == null) body = Encoding.UTF8.GetBytes("not found");
                ctx.Response.StatusCode = http;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[server] " + e);
                try { ctx.Response.StatusCode = 500; } catch (InvalidOperationException) { }
            }
            finally
            {
                try { ctx.Response.Close(); } catch (Exception) { }
            }
        }

        // Answers one API call: body {common:{...}, action:{..., cmd}}; reply {common:{status,...}, action:{...}}.
        public string HandleApi(string path, string requestText, string authKey)
        {
            JsonObject req;
            try { req = JsonNode.Parse(requestText) as JsonObject; }
            catch (JsonException) { req = null; }
            var common = req?["common"] as JsonObject ?? new JsonObject();
            var action = req?["action"] as JsonObject ?? new JsonObject();
            string cmd = ((string)action["cmd"] ?? path).Trim('/');
            DateTime now = Clock();

            int? forced = ForceStatus?.Invoke(cmd);
            if (maintenance && forced == null) forced = STATUS_MAINTENANCE;
            if (forced.HasValue && forced.Value != STATUS_OK)
                return Serialize(ErrorCommon(forced.Value, forced.Value == STATUS_MAINTENANCE ? "ただいまメンテナンス中です。" : "サーバーエラーが発生しました。", now), new JsonObject());

            Func<ApiRequest, ApiReply> handler;
            if (!Handlers.TryGetValue(cmd, out handler))
                return Serialize(ErrorCommon(STATUS_WARNING, "未対応のAPIです: " + cmd, now), new JsonObject());

            UserState user = null;
            if (cmd != "auth/login/index")
            {
                if (string.IsNullOrEmpty(authKey) || !usersByAuthKey.TryGetValue(authKey, out user))
                    return Serialize(ErrorCommon(STATUS_NO_AUTH, "認証に失敗しました。", now), new JsonObject());
            }
            var request = new ApiRequest { Cmd = cmd, Common = common, Action = action, User = user, Now = now };
            if (user != null && common["tutorial_step"] != null) user.TutorialStep = ToInt(common["tutorial_step"]);
            var before = user != null ? HomeSnap(user, now) : null;
            ApiReply reply = handler(request);
            user = request.User;
            if (reply.Status != STATUS_OK)
                return Serialize(ErrorCommon(reply.Status, reply.Message, now), reply.Action);
            if (before != null) reply.Notice = HomeNotice(request, before, reply.Notice);

            var outCommon = BaseCommon(STATUS_OK, "", now);
            if (user != null)
            {
                var param = user.ToUserParam(Masters);
                // The profile the user edited (birthday, story and bar names, plate).
                HomeParam(user, param);
                outCommon["user_data"] = new JsonObject { ["user_param"] = param };
                outCommon["badge"] = HomeBadge(user, now);
                var tables = common["user_table"] as JsonArray;
                if (tables != null)
                {
                    var data = new JsonObject();
                    foreach (var t in tables)
                    {
                        string name = (string)t;
                        if (name != null && !data.ContainsKey(name)) data[name] = user.TableJson(name);
                    }
                    outCommon["user_table_data"] = data;
                }
            }
            if (reply.Notice != null) outCommon["notice"] = reply.Notice;
            return Serialize(outCommon, reply.Action);
        }

        public void AddAuthKey(UserState user, string key)
        {
            if (user.AuthKey != null) usersByAuthKey.Remove(user.AuthKey);
            user.AuthKey = key;
            usersByAuthKey[key] = user;
        }

        JsonObject BaseCommon(int status, string message, DateTime now)
        {
            return new JsonObject
            {
                ["status"] = status,
                ["message"] = message,
                ["code"] = "",
                ["server_date_time"] = now.ToString("yyyy-MM-dd HH:mm:ss"),
                // Not in store review: the game shows everything.
                ["applying_flg"] = 0,
                ["master_version"] = Masters.MasterVersion,
                ["resource_version"] = Masters.ResourceVersion,
            };
        }

        JsonObject ErrorCommon(int status, string message, DateTime now)
        {
            // A game's own error code (4 digits, e.g. 6801) comes as a warning (500) carrying that code.
            var c = BaseCommon(status >= 1000 ? STATUS_WARNING : status, message, now);
            c["code"] = status.ToString();
            c["error_type"] = 1;
            c["retry_flg"] = status == STATUS_WARNING ? 1 : 0;
            if (status == STATUS_MAINTENANCE)
                c["chara_info"] = new JsonObject { ["chara_id"] = 1, ["chara_actor_id"] = 0, ["chara_actor_pose_id"] = 0 };
            return c;
        }

        static string Serialize(JsonObject common, JsonObject action)
        {
            return new JsonObject { ["common"] = common, ["action"] = action }.ToJsonString();
        }

        public static int ToInt(JsonNode n) { return (int)ToLong(n); }

        // A number or numeric string from a request or a master row (values built in code or parsed alike).
        public static long ToLong(JsonNode n)
        {
            if (n == null) return 0;
            switch (n.GetValueKind())
            {
                case JsonValueKind.Number:
                    return (long)double.Parse(n.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    long v;
                    return long.TryParse(n.GetValue<string>(), out v) ? v : 0;
                default:
                    return 0;
            }
        }
    }
}
