// Stand-in for the business server (accounts, SMS code, profile, banners, upload, update check,
// licence, match data): a small working replacement with its state in memory, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Server
{
    public class BusinessServer
    {
        const string SessionCookie = "session";
        static readonly TimeSpan SessionLife = TimeSpan.FromHours(2);

        readonly JsonObject seed;
        readonly List<JsonObject> accounts;
        readonly Dictionary<string, (int id, DateTime expires)> sessions = new Dictionary<string, (int, DateTime)>();
        readonly Dictionary<string, string> smsCodes = new Dictionary<string, string>();
        readonly List<(int id, long cost, bool success, float distance, int scores)> results = new List<(int, long, bool, float, int)>();
        readonly Random random = new Random();
        readonly object gate = new object();
        WebApplication app;

        public string UploadFolder { get; }
        public List<string> Log { get; } = new List<string>();

        public BusinessServer(string seedPath, string uploadFolder)
        {
            seed = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
            accounts = seed["accounts"].AsArray().Select(a => a.AsObject()).ToList();
            UploadFolder = uploadFolder;
        }

        /// <summary>
        /// Starts listening on the given address (e.g. http://127.0.0.1:5080) and returns at once.
        /// </summary>
        public async Task StartAsync(string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            // ASP.NET Core's default ConsoleLifetime would stop the host on Ctrl+C or SIGTERM.
            // ProcessLifetime's empty methods hook neither signal, so the host keeps running
            // through them and shuts down when StopAsync is called.
            builder.Services.AddSingleton<IHostLifetime, ProcessLifetime>();
            app = builder.Build();
            app.Urls.Add(url);
            app.Use(async (context, next) =>
            {
                Write(context.Request.Method + " " + context.Request.Path + context.Request.QueryString);
                await next();
            });
            Map();
            await app.StartAsync();
        }

        public Task StopAsync()
        {
            return app.StopAsync();
        }

        void Write(string line)
        {
            lock (gate)
            {
                Log.Add(line);
            }
            Console.Error.WriteLine(line);
        }

        static IResult Reply(object body)
        {
            return Results.Text(JsonSerializer.Serialize(body), "application/json");
        }

        JsonObject Account(string key, string value)
        {
            return accounts.FirstOrDefault(a => a[key]?.ToString() == value);
        }

        /// <summary>
        /// The account of the request's session cookie, or null when it is missing or expired.
        /// </summary>
        JsonObject Session(HttpRequest request)
        {
            string token = request.Cookies[SessionCookie];
            lock (gate)
            {
                if (token == null || !sessions.TryGetValue(token, out var session) || session.expires < DateTime.UtcNow)
                {
                    return null;
                }
                return Account("id", session.id.ToString());
            }
        }

        static async Task<Dictionary<string, string>> Form(HttpRequest request)
        {
            IFormCollection form = await request.ReadFormAsync();
            return form.ToDictionary(f => f.Key, f => f.Value.ToString());
        }

        static string Get(Dictionary<string, string> form, string key)
        {
            return form.TryGetValue(key, out string value) ? value : string.Empty;
        }

        void Map()
        {
            app.MapGet("/app/checkUpdate.json", (HttpRequest request, string platform, string version) =>
            {
                JsonObject update = seed["update"].AsObject();
                // A seed address like "/files/setup.sh" names a file this server holds.
                string url = (string)update["url"];
                if (url.StartsWith("/"))
                {
                    url = request.Scheme + "://" + request.Host + url;
                }
                return Reply(new { s = 200, msg = "ok", data = new { isUpdate = (int)update["isUpdate"], url, platform, version = (string)update["version"], desc = (string)update["desc"] } });
            });
            app.MapPost("/license/register.json", () => Reply(new { s = 1101, msg = "licence key not accepted" }));
            app.MapPost("/license/registerCheck.json", () => Reply(new { s = 1101, msg = "licence key not accepted" }));

            app.MapPost("/client/login/checkLogin.json", async (HttpContext context) =>
            {
                var form = await Form(context.Request);
                JsonObject account = Account("username", Get(form, "username"));
                if (account == null || (string)account["password"] != Get(form, "password"))
                {
                    return Reply(new { s = 1001, msg = "wrong user name or password" });
                }
                string token = Guid.NewGuid().ToString("N");
                lock (gate)
                {
                    sessions[token] = ((int)account["id"], DateTime.UtcNow + SessionLife);
                }
                context.Response.Cookies.Append(SessionCookie, token, new CookieOptions { Path = "/" });
                return Reply(new { s = 200, msg = "ok", data = new { id = (int)account["id"], username = (string)account["username"], mobile = (string)account["mobile"], name = (string)account["name"], sex = (string)account["sex"] } });
            });
            app.MapGet("/client/login/checkLogin.json", (HttpRequest request) => Reply(new { s = Session(request) == null ? "801" : "200" }));

            app.MapPost("/client/student/logout.json", async (HttpContext context) =>
            {
                var form = await Form(context.Request);
                JsonObject account = Session(context.Request);
                if (account == null || account["id"].ToString() != Get(form, "userId"))
                {
                    return Reply(new { s = 801, msg = "please log in again" });
                }
                lock (gate)
                {
                    sessions.Remove(context.Request.Cookies[SessionCookie]);
                }
                return Reply(new { s = 200, msg = "ok" });
            });
            app.MapPost("/client/student/updatePassword.json", async (HttpContext context) =>
            {
                var form = await Form(context.Request);
                JsonObject account = Session(context.Request);
                if (account == null || account["id"].ToString() != Get(form, "userId"))
                {
                    return Reply(new { s = 801, msg = "please log in again" });
                }
                if ((string)account["password"] != Get(form, "old_pwd"))
                {
                    return Reply(new { s = 1002, msg = "the old password is wrong" });
                }
                account["password"] = Get(form, "new_pwd");
                return Reply(new { s = 200, msg = "ok" });
            });

            app.MapPost("/sms/send_json", async (HttpRequest request) =>
            {
                var form = await Form(request);
                JsonObject account = Account("mobile", Get(form, "mobile"));
                if (account == null || (string)account["area_code"] != Get(form, "area_code"))
                {
                    return Reply(new { s = 1003, msg = "no account has this mobile number" });
                }
                string code = random.Next(100000, 1000000).ToString();
                lock (gate)
                {
                    smsCodes[Get(form, "mobile")] = code;
                }
                Write("SMS to +" + Get(form, "area_code") + " " + Get(form, "mobile") + ": code " + code);
                return Reply(new { s = 200, msg = "the code was sent" });
            });
            app.MapPost("/client/login/findPwd_json", async (HttpRequest request) =>
            {
                var form = await Form(request);
                string mobile = Get(form, "mobile");
                JsonObject account = Account("mobile", mobile);
                lock (gate)
                {
                    if (account == null || !smsCodes.TryGetValue(mobile, out string code) || code != Get(form, "mcode"))
                    {
                        return Reply(new { s = 1004, msg = "the code is wrong" });
                    }
                    smsCodes.Remove(mobile);
                }
                account["password"] = Get(form, "password");
                return Reply(new { s = 200, msg = "ok" });
            });

            app.MapGet("/user/userInfo_json", (HttpRequest request) =>
            {
                JsonObject account = Session(request);
                if (account == null)
                {
                    return Reply(new { s = "801", msg = "please log in again" });
                }
                string[] keys = { "id", "username", "password", "area_code", "mobile", "name", "sex", "country", "province", "city", "group", "birthday", "avater", "school_cn", "nickname" };
                return Reply(new { s = "200", data = keys.ToDictionary(k => k, k => account[k]?.ToString() ?? string.Empty) });
            });
            app.MapPost("/client/student/update_json", async (HttpRequest request) =>
            {
                var form = await Form(request);
                JsonObject account = Session(request);
                if (account == null)
                {
                    return Reply(new { s = "801", msg = "please log in again" });
                }
                account["avater"] = Get(form, "avater");
                return Reply(new { s = "200", msg = "ok" });
            });
            app.MapGet("/client/home/banners.json", () => Reply(new { s = 200, data = new { banners = seed["banners"] } }));

            app.MapPost("/client/Student/upload.json", async (HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                IFormFile file = form.Files["userfile"];
                if (file == null)
                {
                    return Reply(new { s = 1005, msg = "no file" });
                }
                Directory.CreateDirectory(UploadFolder);
                string name = Path.GetFileName(file.FileName);
                using (FileStream stream = File.Create(Path.Combine(UploadFolder, name)))
                {
                    await file.CopyToAsync(stream);
                }
                return Reply(new { s = 200, data = new { url = "/files/" + name, size = (float)file.Length } });
            });
            app.MapGet("/files/{name}", (string name) =>
            {
                string path = Path.Combine(UploadFolder, Path.GetFileName(name));
                return File.Exists(path) ? Results.File(path, "application/octet-stream") : Results.NotFound();
            });

            MapMatch();
        }

        void MapMatch()
        {
            app.MapGet("/game/match/isFirst_json", (HttpRequest request) =>
            {
                JsonObject account = Session(request);
                return account == null ? Reply(new { s = "801", msg = "please log in again" })
                    : Reply(new { s = "200", data = new { isFirst = ((bool)account["isFirst"]) ? "true" : "false" } });
            });
            app.MapGet("/game/match/updateFirst_json", (HttpRequest request) =>
            {
                JsonObject account = Session(request);
                if (account == null)
                {
                    return Reply(new { s = "801", msg = "please log in again" });
                }
                account["isFirst"] = false;
                return Reply(new { s = "200", msg = "ok" });
            });
            app.MapPost("/game/match/rank_json", (HttpRequest request) =>
            {
                if (Session(request) == null)
                {
                    return Reply(new { s = "801", msg = "please log in again" });
                }
                var list = Ranking().Select((r, i) => new { id = r.account["id"].ToString(), name = (string)r.account["name"], nickname = (string)r.account["nickname"], avater = (string)r.account["avater"], total_order = (i + 1).ToString(), total_scores = r.scores.ToString() });
                return Reply(new { s = "200", msg = "ok", data = new { group_name = "Group 1", list } });
            });
            app.MapGet("/game/match/home_json", (HttpRequest request) =>
            {
                JsonObject account = Session(request);
                if (account == null)
                {
                    return Reply(new { s = "801", msg = "please log in again" });
                }
                int id = (int)account["id"];
                var mine = results.Where(r => r.id == id).ToList();
                int order = Ranking().FindIndex(r => (int)r.account["id"] == id) + 1;
                int scores = mine.Count == 0 ? 0 : mine.Max(r => r.scores);
                var best = mine.Where(r => r.success).Select(r => (long?)r.cost).Min();
                return Reply(new
                {
                    s = "200",
                    data = new
                    {
                        info = new { totalScores = scores.ToString(), worldOrder = order.ToString(), countryOrder = order.ToString() },
                        carMatch = new { over = mine.Count > 0 ? "1" : "0", bestResult = best?.ToString() ?? string.Empty, carOrder = mine.Count > 0 ? order.ToString() : string.Empty, carScores = mine.Count > 0 ? scores.ToString() : string.Empty },
                        problemMatch = new { hasPlay = "0", hasAnswerNum = "0", correctAnswerNum = "0", totalScores = "0" },
                        matchSchedule = seed["schedule"]
                    }
                });
            });
            app.MapGet("/game/match/news_json", () => Reply(new { s = "200", data = new { news = seed["news"] } }));
            app.MapPost("/game/match/updateCarResult_json", async (HttpRequest request) =>
            {
                var form = await Form(request);
                JsonObject account = Session(request);
                if (account == null)
                {
                    return Reply(new { s = "801", msg = "please log in again" });
                }
                long cost = long.Parse(Get(form, "costMillisecond"));
                bool success = Get(form, "isSuccess") == "1";
                float distance = float.Parse(Get(form, "distance"), System.Globalization.CultureInfo.InvariantCulture);
                int scores = success ? (int)Math.Max(100, 1000 - cost / 1000) : (int)Math.Min(99, distance / 10);
                int id = (int)account["id"];
                lock (gate)
                {
                    results.Add((id, cost, success, distance, scores));
                }
                var ranking = Ranking();
                int best = ranking.First(r => (int)r.account["id"] == id).scores;
                int beaten = ranking.Count(r => r.scores < scores);
                string bestResult = results.Where(r => r.id == id && r.success).Select(r => (long?)r.cost).Min()?.ToString() ?? string.Empty;
                return Reply(new
                {
                    s = "200",
                    data = new
                    {
                        over = (ranking.FindIndex(r => (int)r.account["id"] == id) + 1).ToString(),
                        overRate = (ranking.Count > 1 ? beaten * 100 / (ranking.Count - 1) : 100).ToString(),
                        bestResult,
                        result = cost.ToString(),
                        carScores = best.ToString(),
                        share_url = "http://competition.example/share?user=" + id + "&scores=" + best
                    }
                });
            });
        }

        /// <summary>
        /// Leaves Ctrl+C and termination to the process that runs the server (e.g. the start program).
        /// </summary>
        class ProcessLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(System.Threading.CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }

            public Task StopAsync(System.Threading.CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Accounts with results, by their best score, highest first.
        /// </summary>
        List<(JsonObject account, int scores)> Ranking()
        {
            lock (gate)
            {
                return results.GroupBy(r => r.id).Select(g => (Account("id", g.Key.ToString()), g.Max(r => r.scores)))
                    .OrderByDescending(r => r.Item2).ToList();
            }
        }
    }
}
