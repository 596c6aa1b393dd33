// Stand-in backend (see Server.cs): the endpoints. Each answer is computed from data.json and the
// caller's state; the shapes are the ones the client's VOs read (src/DRAVAVAN/Frontpage/Data).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Backend
{
    public sealed class Api
    {
        // Error codes the client handles (ServerConstants and the services).
        private const int ERROR_FIELD_VALIDATION = 51;
        private const int ERROR_UNKNOWN_USER = 200;
        private const int ERROR_INVALID_PROMO = 201;
        private const int ERROR_PATH_COMPLETE = 204;
        private const int ERROR_ALL_PATHS_COMPLETE = 206;
        private const int ERROR_PROMO_NEEDS_MINI_REG = 206;
        private const int ERROR_NEEDS_FULL_REG = 207;
        private const int ERROR_ALREADY_CLAIMED = 208;
        private const int ERROR_LOCATION_UNKNOWN = 250;
        private const int ERROR_BAD_COORDINATES = 251;

        private const string IMAGE_BASE = "https://app.example/img/";

        private static readonly JsonSerializerOptions sz_JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly JsonObject m_Data;
        private readonly Users m_Users = new Users();
        private readonly HashSet<string> m_MidTierTokens = new HashSet<string>();
        private readonly object m_Lock = new object();

        public readonly List<string> DebugLog = new List<string>();
        public readonly List<string> Passthroughs = new List<string>();

        public Api(string dataJson)
        {
            m_Data = JsonNode.Parse(dataJson).AsObject();
            // Accounts made in full on the website beforehand: the app itself makes mini registrations only.
            foreach (JsonNode m in m_Data["members"].AsArray())
            {
                User u = m_Users.Create((int)m["userType"]);
                u.FirstName = (string)m["firstName"];
                u.Email = (string)m["email"];
                u.Password = (string)m["password"];
            }
        }

        public User UserOf(string uid)
        {
            lock (m_Lock)
            {
                return m_Users.FindByUid(uid);
            }
        }

        public Reply Handle(Request request)
        {
            lock (m_Lock)
            {
                return Route(request);
            }
        }

        private Reply Route(Request r)
        {
            string path = r.Path.TrimEnd('/');
            if (path.StartsWith("/img/"))
            {
                return Image();
            }
            if (path.StartsWith("/v5/"))
            {
                path = "midtier:" + path.Substring(3);
            }
            else if (path.StartsWith("/api/1."))
            {
                // The version segment (/api/1.0, 1.1, 1.2) is dropped: each call lives under one.
                int slash = path.IndexOf('/', 5);
                path = slash < 0 ? string.Empty : path.Substring(slash);
            }

            switch (path)
            {
                case "/app/config": return Config();

                case "/auth/register/guest": return RegisterGuest();
                case "/auth/get-uid": return GetUid(r);
                case "/auth/auto-login": return AutoLogin(r);
                case "/auth/gmt-email": return ForCaller(r, (q, u) => UserReply(u));
                case "/auth/login": return Login(r);
                case "/auth/register/mini": return MiniReg(r);
                case "/auth/profile": return ForCaller(r, Profile);
                case "/auth/tokens": return ForCaller(r, Tokens);

                case "/app/claim-daily-bonus": return ForCaller(r, ClaimDailyBonus);
                case "/app/claim-reward": return ForCaller(r, ClaimReward);
                case "/app/claim-transaction": return ForCaller(r, ClaimTransaction);
                case "/app/save-categories": return ForCaller(r, SaveCategories);
                case "/app/save-category": return ForCaller(r, SaveCategory);
                case "/app/save-tile-positions": return ForCaller(r, SaveTilePositions);
                case "/app/save-headline-categories": return ForCaller(r, SaveHeadlines);
                case "/app/save-user-settings": return ForCaller(r, SaveUserSettings);
                case "/app/get-user-settings": return ForCaller(r, GetUserSettings);
                case "/app/save-user-tutorial": return ForCaller(r, SaveUserTutorial);
                case "/app/check-promo": return CheckPromo(r);
                case "/intercepted-promo": return InterceptedPromo(r);
                case "/debug/log": return Log(r);

                case "/content/tiles-and-categories": return TilesAndCategories(r);
                case "/content/customize-categories": return Headlines(r);
                case "/content/get-home-feature-tiles": return FeatureTiles();
                case "/content/stories": return Stories(r, StoriesOfCategory(r, Int(r.Get("categoryId"))));
                case "/content/trending-now": return Stories(r, MyFeed(r).Where(s => (bool)s["trending"]));
                case "/content/trending-carousel": return Stories(r, MyFeed(r).Where(s => (bool)s["displayInCarousel"]));
                case "/content/story": return Story(r);
                case "/content/horoscope": return Horoscope(r);
                case "/content/state-lotteries": return Lotteries(r);
                case "/content/weather": return WeatherByPosition(r);
                case "/content/weather-by-postal": return WeatherByZip(r, r.Get("zipcode"));
                case "/content/guided-search": return GuidedSearch();
                case "/content/popular-search-terms": return PopularSearchTerms();
                case "/content/videos": return Videos(r);
                case "/content/video-categories": return VideoCategories();
                case "/content/prizes": return Prizes(r);

                case "/bonus/load-path": return ForCaller(r, LoadPath);
                case "/bonus/daily-checklist": return ForCaller(r, DailyChecklist);
                case "/bonus/redeem-scratch-card": return ForCaller(r, (q, u) => RedeemGame(q, u, 0, 2));
                case "/bonus/redeem-spin-wheel": return ForCaller(r, (q, u) => RedeemGame(q, u, 3, 3));
                case "/bonus/redeem-press-your-luck": return ForCaller(r, (q, u) => RedeemGame(q, u, 4, 4));

                case "midtier:/authserver/getaccesstoken": return MidTierToken(r);
                case "midtier:/content/passthrough": return MidTierPassthrough(r);
            }
            return Fail(ERROR_FIELD_VALIDATION, "Unknown endpoint " + r.Path);
        }

        #region Envelope
        private static JsonObject Ok()
        {
            return new JsonObject { ["errorCode"] = 0, ["errorDescription"] = "OK", ["expires"] = 0 };
        }

        /// <summary>Ok, cacheable by the client for the data file's contentTtlSeconds (content that is the same for everyone).</summary>
        private JsonObject OkShared()
        {
            JsonObject o = Ok();
            o["expires"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + (long)m_Data["contentTtlSeconds"] * 1000L;
            return o;
        }

        private static Reply Json(JsonObject o)
        {
            string text = o.ToJsonString(sz_JsonOptions);
            return new Reply { Body = Encoding.UTF8.GetBytes(text), Summary = "errorCode " + o["errorCode"] };
        }

        /// <summary>A failure; field errors (name, message) go in "errors", as UserUtil and the forms read them.</summary>
        private static Reply Fail(int code, string description, params string[] fieldErrors)
        {
            JsonArray errors = new JsonArray();
            for (int i = 0; i + 1 < fieldErrors.Length; i += 2)
            {
                errors.Add(new JsonObject { ["name"] = fieldErrors[i], ["message"] = fieldErrors[i + 1] });
            }
            JsonObject o = new JsonObject
            {
                ["errorCode"] = code,
                ["errorDescription"] = description,
                ["errorCount"] = errors.Count,
                ["errors"] = errors,
                ["expires"] = 0
            };
            Reply reply = Json(o);
            reply.Summary += " (" + description + ")";
            return reply;
        }

        private static Reply UnknownUser()
        {
            return Fail(ERROR_UNKNOWN_USER, "Unknown user");
        }
        #endregion

        #region Helpers
        private User Caller(Request r)
        {
            return m_Users.FindByUid(r.Header("X-dravavan-uid"));
        }

        /// <summary>An endpoint for a known user: it gets the user the request's UID names, or the caller gets the unknown-user error.</summary>
        private Reply ForCaller(Request r, Func<Request, User, Reply> endpoint)
        {
            User u = Caller(r);
            return u == null ? UnknownUser() : endpoint(r, u);
        }

        private static int Int(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static List<int> Ints(string csv)
        {
            List<int> list = new List<int>();
            foreach (string part in csv.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                int value;
                if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    list.Add(value);
                }
            }
            return list;
        }

        private static JsonNode Copy(JsonNode node)
        {
            return node == null ? null : node.DeepClone();
        }

        private static string Day(int offset = 0)
        {
            return DateTime.UtcNow.Date.AddDays(offset).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        private static long DayMs(int offset, int hour = 0)
        {
            return new DateTimeOffset(DateTime.UtcNow.Date.AddDays(offset).AddHours(hour), TimeSpan.Zero).ToUnixTimeMilliseconds();
        }

        private static long NowMs()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>An int list from a csv entry of the app config, e.g. DailyBonusRewards.</summary>
        private List<int> ConfigInts(string key)
        {
            JsonNode value = m_Data["config"]["appConfigs"]["Config"][key];
            return value == null ? new List<int>() : Ints((string)value);
        }
        #endregion

        #region Rewards and missions
        /// <summary>A reward zone as RewardDataVO reads it, redeemed if this user claimed it.</summary>
        private JsonObject Reward(User u, int zoneType, string zoneId)
        {
            return new JsonObject
            {
                ["id"] = zoneType,
                ["rewardValue"] = RewardValue(zoneType),
                ["zoneId"] = zoneId,
                ["zoneType"] = zoneType,
                ["redeemed"] = u != null && u.ClaimedZones.Contains(zoneType + ":" + zoneId),
                ["copyKey"] = "CP_CONTENT_REWARD_BUTTON",
                ["uuid"] = zoneType + "-" + zoneId
            };
        }

        private int RewardValue(int zoneType)
        {
            JsonNode value = m_Data["rewardValueByZoneType"][zoneType.ToString(CultureInfo.InvariantCulture)];
            return value == null ? 0 : (int)value;
        }

        private JsonArray Paths { get { return m_Data["bonusPaths"].AsArray(); } }

        private void StartChecklistDay(User u)
        {
            if (u.ChecklistDay != Day())
            {
                u.ChecklistDay = Day();
                u.ChecklistDone.Clear();
            }
        }

        /// <summary>Marks a checklist item type done today for the user's current path.</summary>
        private void MarkMission(User u, int itemType)
        {
            if (u == null)
            {
                return;
            }
            StartChecklistDay(u);
            u.ChecklistDone.Add(itemType);
        }

        /// <summary>The user's checklist (UserDailyChecklistDataVO); past the last path, the last one all done.</summary>
        private JsonObject Checklist(User u)
        {
            StartChecklistDay(u);
            bool allPathsDone = u.PathIndex >= Paths.Count;
            int index = allPathsDone ? Paths.Count - 1 : u.PathIndex;
            JsonObject path = Paths[index].AsObject();

            JsonArray items = new JsonArray();
            bool allDone = true;
            JsonArray missions = path["missions"].AsArray();
            for (int i = 0; i < missions.Count; i++)
            {
                int itemType = (int)missions[i]["itemType"];
                bool done = allPathsDone || u.ChecklistDone.Contains(itemType);
                allDone &= done;
                items.Add(new JsonObject
                {
                    ["title"] = (string)missions[i]["title"],
                    ["redeemAction"] = (string)missions[i]["redeemAction"],
                    ["position"] = i,
                    ["itemType"] = itemType,
                    ["redeemed"] = done
                });
            }
            return new JsonObject
            {
                ["bonusGameUnlocked"] = allDone && !allPathsDone,
                ["items"] = items,
                ["bonusGamePath"] = new JsonObject
                {
                    ["id"] = (int)path["id"],
                    ["title"] = (string)path["title"],
                    ["imagePath"] = (string)path["imagePath"],
                    ["sortOrder"] = index
                }
            };
        }
        #endregion

        #region App config
        /// <summary>The config, encrypted as LoadServerDataService decrypts it: Base64(Blowfish-ECB(UTF-8 JSON)).</summary>
        private Reply Config()
        {
            JsonObject o = Ok();
            foreach (KeyValuePair<string, JsonNode> entry in m_Data["config"].AsObject())
            {
                o[entry.Key] = Copy(entry.Value);
            }
            byte[] plain = Encoding.UTF8.GetBytes(o.ToJsonString(sz_JsonOptions));
            string body = Convert.ToBase64String(Users.Cipher.Encrypt_ECB(plain));
            return new Reply { Body = Encoding.ASCII.GetBytes(body), ContentType = "text/plain; charset=us-ascii", Summary = "config (encrypted)" };
        }
        #endregion

        #region Users
        private Reply RegisterGuest()
        {
            User u = m_Users.Create(0);
            return UserReply(u);
        }

        /// <summary>uid, userType, authTicket and balance: what registration and login answer.</summary>
        private static Reply UserReply(User u)
        {
            JsonObject o = Ok();
            o["uid"] = Users.Uid(u);
            o["userType"] = u.UserType;
            o["authTicket"] = u.AuthTicket;
            o["email"] = u.Email;
            o["gmt"] = u.Gmt;
            o["tokenAmount"] = u.Credits;
            o["creditTotal"] = u.Credits;
            return Json(o);
        }

        private Reply GetUid(Request r)
        {
            User u = m_Users.FindByGmt(r.Get("gmt"));
            if (u == null || !string.Equals(u.Email, r.GetText("email"), StringComparison.OrdinalIgnoreCase))
            {
                return UnknownUser();
            }
            return UserReply(u);
        }

        /// <summary>The AppsFlyer sign-on token is read like a UID: Blowfish hex whose first part is the GMT.</summary>
        private Reply AutoLogin(Request r)
        {
            User u = null;
            try
            {
                u = m_Users.FindByGmt(Users.Cipher.Decrypt_ECB(r.GetText("encsso")).Split('~')[0]);
            }
            catch (FormatException)
            {
            }
            return u == null ? UnknownUser() : UserReply(u);
        }

        private Reply Login(Request r)
        {
            string email = r.GetText("email").Trim();
            string password = r.GetText("password");
            if (email.Length == 0)
            {
                return Fail(ERROR_FIELD_VALIDATION, "Validation failed", "email", "Please enter your email.");
            }
            User u = m_Users.FindByEmail(email);
            if (u == null || u.Password == null)
            {
                return Fail(ERROR_FIELD_VALIDATION, "Validation failed", "email", "No account was found for this email.");
            }
            if (u.Password != password)
            {
                return Fail(ERROR_FIELD_VALIDATION, "Validation failed", "password", "The password is not correct.");
            }
            u.AuthTicket = Guid.NewGuid().ToString("N");
            return UserReply(u);
        }

        /// <summary>Mini registration: a new account, or the upgrade of the calling guest.</summary>
        private Reply MiniReg(Request r)
        {
            string firstName = r.GetText("firstName").Trim();
            string email = r.GetText("email").Trim();
            string password = r.GetText("password");

            List<string> errors = new List<string>();
            if (!firstName.All(c => char.IsLetter(c) || c == ' ' || c == '\'' || c == '-'))
            {
                errors.AddRange(new[] { "firstName", "Please enter a valid first name." });
            }
            if (email.IndexOf('@') <= 0 || email.IndexOf('.', email.IndexOf('@')) < 0)
            {
                errors.AddRange(new[] { "email", "Please enter a valid email." });
            }
            else if (!string.Equals(email, r.GetText("confirmEmail").Trim(), StringComparison.OrdinalIgnoreCase))
            {
                errors.AddRange(new[] { "email", "The emails do not match." });
            }
            else if (m_Users.FindByEmail(email) != null)
            {
                errors.AddRange(new[] { "email", "This email is already registered." });
            }
            if (password.Length < 6)
            {
                errors.AddRange(new[] { "password", "The password needs at least 6 characters." });
            }
            else if (password != r.GetText("confirmPassword"))
            {
                errors.AddRange(new[] { "password", "The passwords do not match." });
            }
            if (errors.Count > 0)
            {
                return Fail(ERROR_FIELD_VALIDATION, "Validation failed", errors.ToArray());
            }

            User u = Caller(r);
            if (u == null || u.UserType != 0)
            {
                u = m_Users.Create(3);
            }
            u.UserType = 3;
            u.FirstName = firstName;
            u.Email = email;
            u.Password = password;
            u.AuthTicket = Guid.NewGuid().ToString("N");
            return UserReply(u);
        }

        private Reply Profile(Request r, User u)
        {
            JsonObject o = Ok();
            o["uid"] = Users.Uid(u);
            o["userType"] = u.UserType;
            o["email"] = u.Email;
            o["gmt"] = u.Gmt;
            o["firstName"] = u.FirstName;
            o["lastName"] = u.LastName;
            o["zipCode"] = u.ZipCode;
            o["city"] = u.City;
            o["state"] = u.State;
            o["tokenAmount"] = u.Credits;
            o["creditTotal"] = u.Credits;
            o["userLevel"] = new JsonObject { ["levelName"] = LevelName(u.Credits) };
            o["dailyBonus"] = DailyBonus(u);
            o["dailyChecklist"] = Checklist(u);
            o["reward"] = Reward(u, 9, "account-" + Day());
            o["userSegments"] = new JsonArray(new JsonObject { ["code"] = u.UserType == 0 ? "GUEST" : "MEMBER" });
            o["userSubscriptions"] = new JsonArray();
            if (u.UserSettings != null)
            {
                o["userSettings"] = u.UserSettings;
            }
            return Json(o);
        }

        private string LevelName(long credits)
        {
            string name = "bronze";
            foreach (JsonNode level in m_Data["config"]["levels"]["info"].AsArray())
            {
                if (credits >= (long)level["tokenAmount"])
                {
                    name = (string)level["name"];
                }
            }
            return name;
        }

        private Reply Tokens(Request r, User u)
        {
            JsonObject o = Ok();
            o["creditTotal"] = u.Credits;
            return Json(o);
        }
        #endregion

        #region Daily bonus, claims, promos
        /// <summary>
        /// UserDailyBonusDataVO. The run of days counts days claimed in a row; today's amount is the
        /// DailyBonusRewards entry for that day of the run (the last entry from then on).
        /// </summary>
        private JsonObject DailyBonus(User u)
        {
            bool claimedToday = u.LastBonusDay == Day();
            int run = claimedToday || u.LastBonusDay == Day(-1) ? u.BonusStreak : 0;
            int dayOfRun = claimedToday ? run - 1 : run;
            return new JsonObject
            {
                ["consecutiveDays"] = run,
                ["bonusAvailable"] = !claimedToday,
                ["bonusAmount"] = BonusAmount(dayOfRun)
            };
        }

        private int BonusAmount(int dayOfRun)
        {
            List<int> rewards = ConfigInts("DailyBonusRewards");
            return rewards.Count == 0 ? 0 : rewards[Math.Min(Math.Max(dayOfRun, 0), rewards.Count - 1)];
        }

        private Reply ClaimDailyBonus(Request r, User u)
        {
            if (u.LastBonusDay == Day())
            {
                return Fail(ERROR_ALREADY_CLAIMED, "The daily bonus was already claimed today");
            }
            int run = u.LastBonusDay == Day(-1) ? u.BonusStreak : 0;
            u.Credits += BonusAmount(run);
            u.BonusStreak = run + 1;
            u.LastBonusDay = Day();

            JsonObject o = Ok();
            o["creditTotal"] = u.Credits;
            o["dailyBonus"] = DailyBonus(u);
            return Json(o);
        }

        private Reply ClaimReward(Request r, User u)
        {
            int zoneType = Int(r.Get("rewardZoneType"));
            string zoneId = r.Get("rewardZoneId");
            if (RewardValue(zoneType) <= 0 || zoneId.Length == 0)
            {
                return Fail(ERROR_FIELD_VALIDATION, "Unknown reward zone");
            }
            if (!u.ClaimedZones.Add(zoneType + ":" + zoneId))
            {
                return Fail(ERROR_ALREADY_CLAIMED, "Reward already claimed");
            }
            u.Credits += RewardValue(zoneType);

            MarkMission(u, 2);
            JsonNode itemType = m_Data["missionItemTypeByZoneType"][zoneType.ToString(CultureInfo.InvariantCulture)];
            if (itemType != null)
            {
                MarkMission(u, (int)itemType);
            }

            JsonObject o = Ok();
            o["creditTotal"] = u.Credits;
            return Json(o);
        }

        private JsonObject FindPromo(string key)
        {
            return m_Data["promos"].AsArray().Select(p => p.AsObject()).FirstOrDefault(p => string.Equals((string)p["key"], key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A promo key: its launch activities and token transactions (credited here, once per user).
        /// A promo for members asks a guest to register (206), one for full members asks others to upgrade (207).
        /// </summary>
        private Reply CheckPromo(Request r)
        {
            User u = Caller(r) ?? m_Users.FindByGmt(r.GetText("gmt"));
            if (u == null)
            {
                return UnknownUser();
            }
            JsonObject promo = FindPromo(r.GetText("promo-key"));
            if (promo == null || r.GetText("businessUnitId") != ((int)m_Data["config"]["appConfigs"]["Api"]["PromoBusinessUnitID"]).ToString(CultureInfo.InvariantCulture))
            {
                return Fail(ERROR_INVALID_PROMO, "Invalid promo");
            }
            int required = (int)promo["requiredUserType"];
            if (required == 3 && u.UserType == 0)
            {
                return Fail(ERROR_PROMO_NEEDS_MINI_REG, "Please register to use this promo");
            }
            if (required == 1 && u.UserType != 1)
            {
                return Fail(ERROR_NEEDS_FULL_REG, "Please complete your registration to use this promo");
            }
            if (!u.UsedPromos.Add((string)promo["key"]))
            {
                return Fail(ERROR_ALREADY_CLAIMED, "Promo already used");
            }

            JsonArray transactions = new JsonArray();
            foreach (JsonNode t in promo["transactions"].AsArray())
            {
                if (u.ClaimedTransactions.Add((string)t["id"]))
                {
                    u.Credits += (long)t["tokens"];
                }
                transactions.Add(new JsonObject
                {
                    ["transactionType"] = (string)t["transactionType"],
                    ["responseData"] = new JsonObject
                    {
                        ["tokens"] = ((long)t["tokens"]).ToString(CultureInfo.InvariantCulture),
                        ["CP_PROMO_HDR"] = (string)t["header"],
                        ["CP_PROMO_BDY"] = (string)t["body"],
                        ["CP_PROMO_BTN"] = (string)t["button"]
                    }
                });
            }
            JsonObject o = Ok();
            o["launchActivities"] = Copy(promo["launchActivities"]);
            o["transactions"] = transactions;
            return Json(o);
        }

        private Reply ClaimTransaction(Request r, User u)
        {
            string id = r.Get("transactionId");
            JsonNode t = m_Data["promos"].AsArray().SelectMany(p => p["transactions"].AsArray()).FirstOrDefault(x => (string)x["id"] == id);
            if (t == null)
            {
                return Fail(ERROR_INVALID_PROMO, "Unknown transaction");
            }
            if (!u.ClaimedTransactions.Add(id))
            {
                return Fail(ERROR_ALREADY_CLAIMED, "Transaction already claimed");
            }
            u.Credits += (long)t["tokens"];
            JsonObject o = Ok();
            o["tokens"] = (long)t["tokens"];
            o["headerCopy"] = (string)t["header"];
            o["messageCopy"] = (string)t["body"];
            o["buttonCopy"] = (string)t["button"];
            return Json(o);
        }

        /// <summary>The landing page for a launch URL's promo: the promo page with the launch query.</summary>
        private Reply InterceptedPromo(Request r)
        {
            string query = string.Join("&", r.Params.Where(p => p.Key != "requestId" && p.Key != "cb")
                .Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            JsonObject o = Ok();
            o["url"] = (string)m_Data["promoLandingUrl"] + (query.Length > 0 ? "?" + query : string.Empty);
            return Json(o);
        }

        private Reply Log(Request r)
        {
            DebugLog.Add(r.GetText("value"));
            return Json(Ok());
        }
        #endregion

        #region Saves
        private IEnumerable<JsonObject> TopTiles()
        {
            return m_Data["tiles"].AsArray().Select(t => t.AsObject());
        }

        private IEnumerable<JsonObject> SubTiles()
        {
            return TopTiles().Where(t => t["subcategory"] != null).SelectMany(t => t["subcategory"].AsArray().Select(s => s.AsObject()));
        }

        private Reply SaveCategories(Request r, User u)
        {
            List<int> subs = Ints(r.Get("categoryIds"));
            List<int> tiles = Ints(r.Get("tileIds"));
            foreach (JsonObject t in TopTiles())
            {
                u.TileActive[(int)t["id"]] = tiles.Contains((int)t["id"]);
            }
            foreach (JsonObject s in SubTiles())
            {
                u.TileActive[(int)s["id"]] = subs.Contains((int)s["id"]);
            }
            return Json(Ok());
        }

        /// <summary>Turns one category on (a subcategory turns its tile on too).</summary>
        private Reply SaveCategory(Request r, User u)
        {
            int id = Int(r.Get("categoryId"));
            foreach (JsonObject t in TopTiles())
            {
                bool isTile = (int)t["id"] == id;
                bool hasSub = t["subcategory"] != null && t["subcategory"].AsArray().Any(s => (int)s["id"] == id);
                if (isTile || hasSub)
                {
                    u.TileActive[(int)t["id"]] = true;
                    u.TileActive[id] = true;
                    return Json(Ok());
                }
            }
            return Fail(ERROR_FIELD_VALIDATION, "Unknown category");
        }

        /// <summary>The home tiles in their new order; tiles left out are off.</summary>
        private Reply SaveTilePositions(Request r, User u)
        {
            List<int> ids = Ints(r.Get("ids"));
            foreach (JsonObject t in TopTiles())
            {
                int id = (int)t["id"];
                int index = ids.IndexOf(id);
                u.TileActive[id] = index >= 0;
                if (index >= 0)
                {
                    u.TilePosition[id] = index + 1;
                }
            }
            return Json(Ok());
        }

        private Reply SaveHeadlines(Request r, User u)
        {
            HashSet<int> known = new HashSet<int>(m_Data["headlines"].AsArray().Select(h => (int)h["id"]));
            List<int> ids = Ints(r.Get("categoryIds")).Where(known.Contains).ToList();
            if (ids.Count == 0)
            {
                return Fail(ERROR_FIELD_VALIDATION, "Validation failed", "positions", "Please choose at least one category.");
            }
            u.Headlines = new HashSet<int>(ids);
            return Json(Ok());
        }

        /// <summary>POST: the RemoteUserDataVO JSON, read back in the profile. GET: the whole local user data, kept.</summary>
        private Reply SaveUserSettings(Request r, User u)
        {
            string value = r.Get("value");
            try
            {
                JsonNode.Parse(value);
            }
            catch (JsonException)
            {
                return Fail(ERROR_FIELD_VALIDATION, "The settings are not JSON");
            }
            if (r.Method == "POST")
            {
                u.UserSettings = value;
            }
            else
            {
                u.SavedUserData = value;
            }
            return Json(Ok());
        }

        /// <summary>The tutorial flags: those in the saved settings, then the steps saved one by one.</summary>
        private Reply GetUserSettings(Request r, User u)
        {
            JsonObject tutorials = new JsonObject();
            if (u.UserSettings != null && JsonNode.Parse(u.UserSettings)["TutorialDataVO_v2"] is JsonObject saved)
            {
                foreach (KeyValuePair<string, JsonNode> entry in saved)
                {
                    tutorials[entry.Key] = Copy(entry.Value);
                }
            }
            foreach (KeyValuePair<string, bool> step in u.Tutorial)
            {
                tutorials[step.Key] = step.Value;
            }
            JsonObject o = Ok();
            o["tutorials"] = tutorials;
            return Json(o);
        }

        /// <summary>Tutorial steps ("IsCompleteTutorialStep_N"); completing step N the first time earns tutorial.rewarded.amounts[N-1].</summary>
        private Reply SaveUserTutorial(Request r, User u)
        {
            string[] keys = r.Get("values").Split(',', StringSplitOptions.TrimEntries);
            string[] states = r.Get("states").Split(',', StringSplitOptions.TrimEntries);
            List<int> amounts = ConfigInts("tutorial.rewarded.amounts");
            int tokens = 0;
            for (int i = 0; i < keys.Length && i < states.Length; i++)
            {
                if (keys[i].Length == 0)
                {
                    continue;
                }
                bool state = string.Equals(states[i], "true", StringComparison.OrdinalIgnoreCase);
                bool before;
                u.Tutorial.TryGetValue(keys[i], out before);
                u.Tutorial[keys[i]] = state;

                const string STEP = "IsCompleteTutorialStep_";
                if (state && !before && keys[i].StartsWith(STEP) && amounts.Count > 0)
                {
                    int step = Int(keys[i].Substring(STEP.Length));
                    tokens += amounts[Math.Min(Math.Max(step - 1, 0), amounts.Count - 1)];
                }
            }
            u.Credits += tokens;
            JsonObject o = Ok();
            o["tokens"] = tokens;
            return Json(o);
        }
        #endregion

        #region Content
        /// <summary>The tiles with the user's on/off choices and order.</summary>
        private Reply TilesAndCategories(Request r)
        {
            User u = Caller(r);
            JsonArray tiles = new JsonArray();
            // In the user's saved order: Home lays the tiles out in the order of this list.
            foreach (JsonObject t in TopTiles().OrderBy(x => u != null && u.TilePosition.ContainsKey((int)x["id"]) ? u.TilePosition[(int)x["id"]] : (int)x["position"]))
            {
                JsonObject tile = Copy(t).AsObject();
                ApplyChoices(u, tile);
                if (tile["subcategory"] != null)
                {
                    foreach (JsonNode s in tile["subcategory"].AsArray())
                    {
                        ApplyChoices(u, s.AsObject());
                    }
                }
                tiles.Add(tile);
            }
            JsonObject o = Ok();
            o["tiles"] = tiles;
            return Json(o);
        }

        private static void ApplyChoices(User u, JsonObject tile)
        {
            int id = (int)tile["id"];
            bool active;
            int position;
            if (u != null && u.TileActive.TryGetValue(id, out active))
            {
                tile["active"] = active;
            }
            if (u != null && u.TilePosition.TryGetValue(id, out position))
            {
                tile["position"] = position;
            }
        }

        private Reply Headlines(Request r)
        {
            User u = Caller(r);
            JsonArray categories = new JsonArray();
            foreach (JsonNode h in m_Data["headlines"].AsArray())
            {
                JsonObject headline = Copy(h).AsObject();
                if (u != null && u.Headlines != null)
                {
                    headline["isSelected"] = u.Headlines.Contains((int)h["id"]);
                }
                categories.Add(headline);
            }
            JsonObject o = Ok();
            o["categories"] = categories;
            return Json(o);
        }

        private Reply FeatureTiles()
        {
            JsonObject o = OkShared();
            o["tiles"] = Copy(m_Data["featureTiles"]);
            return Json(o);
        }

        private IEnumerable<JsonObject> AllStories()
        {
            return m_Data["stories"].AsArray().Select(s => s.AsObject());
        }

        /// <summary>The stories of the headline categories the caller saved (their My Feed); all of them until they save some.</summary>
        private IEnumerable<JsonObject> MyFeed(Request r)
        {
            User u = Caller(r);
            return u == null || u.Headlines == null ? AllStories() : AllStories().Where(s => u.Headlines.Contains((int)s["categoryId"]));
        }

        /// <summary>
        /// Stories of a tile (its category and subcategories) or of one subcategory; 0 is the
        /// user's own feed, the stories of the tiles they have on.
        /// </summary>
        private IEnumerable<JsonObject> StoriesOfCategory(Request r, int categoryId)
        {
            User u = Caller(r);
            HashSet<int> ids = new HashSet<int>();
            foreach (JsonObject t in TopTiles())
            {
                bool on = (bool)t["active"];
                bool choice;
                if (u != null && u.TileActive.TryGetValue((int)t["id"], out choice))
                {
                    on = choice;
                }
                if (categoryId == 0 ? on : ((int)t["id"] == categoryId || (int)t["categoryId"] == categoryId))
                {
                    ids.Add((int)t["categoryId"]);
                    if (t["subcategory"] != null)
                    {
                        ids.UnionWith(t["subcategory"].AsArray().Select(s => (int)s["id"]));
                    }
                }
            }
            if (categoryId != 0)
            {
                ids.Add(categoryId);
            }
            return AllStories().Where(s => ids.Contains((int)s["categoryId"]) || ids.Contains((int)s["subCategoryId"]));
        }

        private static long StoryTime(JsonObject s)
        {
            return NowMs() - (long)s["hoursAgo"] * 3600000L;
        }

        /// <summary>Story previews (StoryPreviewsListDataVO), newest first, paged by offset and limit.</summary>
        private Reply Stories(Request r, IEnumerable<JsonObject> stories)
        {
            int offset = Math.Max(Int(r.Get("offset")), 0);
            int limit = r.Get("limit").Length > 0 ? Int(r.Get("limit")) : 5;

            JsonArray list = new JsonArray();
            foreach (JsonObject s in stories.OrderBy(s => (int)s["hoursAgo"]).Skip(offset).Take(limit))
            {
                list.Add(new JsonObject
                {
                    ["id"] = (int)s["id"],
                    ["categoryId"] = (int)s["categoryId"],
                    ["subCategoryId"] = (int)s["subCategoryId"],
                    ["displayInCarousel"] = (bool)s["displayInCarousel"],
                    ["content"] = new JsonArray(
                        new JsonObject { ["type"] = "header", ["text"] = (string)s["title"], ["timestamp"] = StoryTime(s) },
                        new JsonObject { ["type"] = "article", ["text"] = (string)s["text"][0] },
                        Gallery(s))
                });
            }
            JsonObject o = Ok();
            o["categoryUiUrl"] = "https://app.example/c/" + r.Get("categoryId");
            o["stories"] = list;
            return Json(o);
        }

        private static JsonObject Gallery(JsonObject s)
        {
            return new JsonObject
            {
                ["type"] = "gallery",
                ["content"] = new JsonArray(new JsonObject { ["caption"] = (string)s["caption"], ["link"] = (string)s["image"], ["isDefaultImage"] = (bool?)s["defaultImage"] ?? false })
            };
        }

        /// <summary>A whole story (ContentRootNodeDataVO) with a slot for an in-line ad; reading it counts for the checklist.</summary>
        private Reply Story(Request r)
        {
            User u = Caller(r);
            int id = Int(r.Get("id"));
            JsonObject s = AllStories().FirstOrDefault(x => (int)x["id"] == id);
            if (s == null)
            {
                return Fail(ERROR_FIELD_VALIDATION, "Unknown story");
            }
            MarkMission(u, 3);
            MarkMission(u, 9);

            string storyId = id.ToString(CultureInfo.InvariantCulture);
            JsonObject reward = Reward(u, 3, storyId);
            reward["type"] = "reward";

            JsonArray terms = new JsonArray();
            foreach (JsonNode term in m_Data["storySearchTerms"].AsArray())
            {
                terms.Add(new JsonObject { ["searchTerm"] = (string)term, ["rewardValue"] = RewardValue(4) });
            }
            JsonObject search = new JsonObject
            {
                ["type"] = "guided-search",
                ["url"] = "/app/app-story-search?uid={uid}&q={q}&categoryId={categoryId}&appinfo={appinfo}",
                ["searchTerms"] = terms,
                ["zoneId"] = "search-" + storyId,
                ["zoneType"] = 4,
                ["redeemed"] = u != null && u.ClaimedZones.Contains("4:search-" + storyId)
            };

            JsonObject o = Ok();
            o["storyUiUrl"] = "https://app.example/story/" + storyId;
            o["story"] = new JsonObject
            {
                ["id"] = id,
                ["content"] = new JsonArray(
                    new JsonObject { ["type"] = "header", ["text"] = (string)s["title"], ["timestamp"] = StoryTime(s) },
                    Gallery(s),
                    new JsonObject { ["type"] = "article", ["text"] = string.Join("\n", s["text"].AsArray().Select(p => (string)p)) },
                    new JsonObject { ["type"] = "advertisement" },
                    reward,
                    search)
            };
            // A story of a subcategory the caller has off offers to add it to their feed.
            JsonObject sub = SubTiles().FirstOrDefault(c => (int)c["id"] == (int)s["subCategoryId"]);
            if (sub != null)
            {
                sub = Copy(sub).AsObject();
                ApplyChoices(u, sub);
                if (!(bool)sub["active"])
                {
                    o["story"]["content"].AsArray().Add(new JsonObject { ["type"] = "add_category", ["id"] = (int)sub["id"], ["text"] = (string)sub["title"], ["image"] = (string)sub["backgroundImage"], ["color"] = (string)sub["color"] });
                }
            }
            return Json(o);
        }

        private Reply Horoscope(Request r)
        {
            string sign = r.Get("sign");
            JsonNode h = m_Data["horoscopes"][sign];
            if (h == null)
            {
                return Fail(ERROR_FIELD_VALIDATION, "Unknown sign");
            }
            User u = Caller(r);
            MarkMission(u, 6);

            JsonArray celebrities = new JsonArray();
            foreach (JsonNode c in m_Data["celebrities"].AsArray().Where(c => (string)c["sign"] == sign))
            {
                string name = (string)c["name"];
                celebrities.Add(new JsonObject
                {
                    ["name"] = name,
                    ["dob"] = (long)c["dob"],
                    ["images"] = new JsonArray(new JsonObject { ["caption"] = name, ["link"] = IMAGE_BASE + "celebrity-" + name.ToLowerInvariant().Replace(' ', '-') + ".jpg", ["isDefaultImage"] = true })
                });
            }

            JsonObject o = Ok();
            string[] days = { "yesterday", "today", "tomorrow" };
            for (int i = 0; i < days.Length; i++)
            {
                o[days[i]] = new JsonObject
                {
                    ["sign"] = sign,
                    ["content"] = (string)h[days[i]],
                    ["start"] = (string)h["start"],
                    ["end"] = (string)h["end"],
                    ["date"] = DayMs(i - 1)
                };
            }
            o["reward"] = Reward(u, 6, "horoscope-" + sign + "-" + Day());
            o["celebrityHoroscopes"] = celebrities;
            return Json(o);
        }

        private Reply Lotteries(Request r)
        {
            string state = r.Get("state").ToUpperInvariant();
            JsonNode games = m_Data["lotteries"][state];
            if (games == null)
            {
                return Fail(ERROR_FIELD_VALIDATION, "No lotteries for this state");
            }
            User u = Caller(r);
            MarkMission(u, 5);

            JsonArray lotteries = new JsonArray();
            foreach (JsonNode g in games.AsArray())
            {
                lotteries.Add(new JsonObject
                {
                    ["name"] = (string)g["name"],
                    ["gameId"] = (string)g["gameId"],
                    ["lastDraw"] = new JsonObject
                    {
                        ["date"] = DayMs(-1, 23),
                        ["prize"] = (string)g["prize"],
                        ["img"] = (string)g["img"],
                        ["numbers"] = new JsonObject { ["list"] = Copy(g["numbers"]), ["special"] = (string)g["special"], ["multiplier"] = (string)g["multiplier"] }
                    },
                    ["nextDraw"] = new JsonObject { ["date"] = DayMs(1, 23), ["prize"] = (string)g["nextPrize"], ["img"] = (string)g["img"] }
                });
            }
            JsonObject o = Ok();
            o["lotteries"] = lotteries;
            o["reward"] = Reward(u, 5, "lottery-" + state + "-" + Day());
            return Json(o);
        }

        /// <summary>Weather at the nearest known place within 2 degrees; bad coordinates are 251, no place near is 250.</summary>
        private Reply WeatherByPosition(Request r)
        {
            double lat, lon;
            if (!double.TryParse(r.Get("lat"), NumberStyles.Float, CultureInfo.InvariantCulture, out lat) ||
                !double.TryParse(r.Get("long"), NumberStyles.Float, CultureInfo.InvariantCulture, out lon) ||
                Math.Abs(lat) > 90 || Math.Abs(lon) > 180)
            {
                return Fail(ERROR_BAD_COORDINATES, "Invalid latitude/longitude");
            }
            JsonObject nearest = m_Data["weather"].AsArray().Select(w => w.AsObject())
                .OrderBy(w => Math.Pow((double)w["lat"] - lat, 2) + Math.Pow((double)w["long"] - lon, 2)).FirstOrDefault();
            if (nearest == null || Math.Abs((double)nearest["lat"] - lat) > 2 || Math.Abs((double)nearest["long"] - lon) > 2)
            {
                return Fail(ERROR_LOCATION_UNKNOWN, "Location could not be determined");
            }
            return Weather(r, nearest);
        }

        private Reply WeatherByZip(Request r, string zip)
        {
            JsonObject place = m_Data["weather"].AsArray().Select(w => w.AsObject()).FirstOrDefault(w => (string)w["zip"] == zip.Trim());
            if (place == null)
            {
                return Fail(ERROR_LOCATION_UNKNOWN, "Location could not be determined");
            }
            return Weather(r, place);
        }

        /// <summary>WeatherDataVO: today's conditions, the next 12 hours and five days, dated from now.</summary>
        private Reply Weather(Request r, JsonObject w)
        {
            User u = Caller(r);
            MarkMission(u, 7);

            JsonArray days = w["days"].AsArray();
            DateTime now = DateTime.UtcNow;
            JsonArray hourly = new JsonArray();
            for (int i = 1; i <= 12; i++)
            {
                DateTime hour = now.Date.AddHours(now.Hour + i);
                hourly.Add(new JsonObject
                {
                    ["timestamp"] = new DateTimeOffset(hour, TimeSpan.Zero).ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture),
                    ["text"] = (string)w["text"],
                    ["dateAsText"] = hour.ToString("ddd", CultureInfo.InvariantCulture),
                    ["hourAsText"] = hour.ToString("h tt", CultureInfo.InvariantCulture),
                    ["icon"] = (int)w["icon"],
                    ["temperature"] = (int)w["temperature"],
                    ["precipitation"] = (int)days[0]["precipitation"],
                    ["relativeHumidity"] = (int)w["humidity"]
                });
            }
            JsonArray daily = new JsonArray();
            for (int i = 0; i < days.Count; i++)
            {
                DateTime day = now.Date.AddDays(i);
                daily.Add(new JsonObject
                {
                    ["text"] = (string)days[i]["text"],
                    ["dateAsText"] = day.ToString("M/d", CultureInfo.InvariantCulture),
                    ["dayOfWeekAsText"] = day.ToString("ddd", CultureInfo.InvariantCulture),
                    ["icon"] = (int)days[i]["icon"],
                    ["precipitation"] = (int)days[i]["precipitation"],
                    ["high"] = (int)days[i]["high"],
                    ["low"] = (int)days[i]["low"]
                });
            }

            JsonObject o = Ok();
            o["weatherInfo"] = new JsonObject
            {
                ["lookingAheadCopy"] = days.Count > 1 ? "Tomorrow: " + (string)days[1]["text"] : string.Empty,
                ["location"] = new JsonObject { ["locationKey"] = (string)w["locationKey"], ["city"] = (string)w["city"], ["state"] = (string)w["state"] },
                ["currentConditions"] = new JsonObject
                {
                    ["temperature"] = (int)w["temperature"],
                    ["high"] = (int)days[0]["high"],
                    ["low"] = (int)days[0]["low"],
                    ["icon"] = (int)w["icon"],
                    ["text"] = (string)w["text"]
                },
                ["conditionDetails"] = new JsonArray(
                    new JsonObject { ["copyKey"] = "CP_WEATHER_HUMIDITY", ["text"] = (int)w["humidity"] + "%" },
                    new JsonObject { ["copyKey"] = "CP_WEATHER_WIND", ["text"] = (string)w["wind"] }),
                ["hourlyForecast"] = hourly,
                ["fiveDayForecast"] = daily,
                ["sunrise"] = new JsonArray(
                    new JsonObject { ["copyKey"] = "CP_WEATHER_SUNRISE_SUNSET", ["riseAsText"] = (string)w["sunrise"], ["setAsText"] = (string)w["sunset"] },
                    new JsonObject { ["copyKey"] = "CP_WEATHER_MOONRISE_MOONSET", ["riseAsText"] = (string)w["moonrise"], ["setAsText"] = (string)w["moonset"] }),
                ["reward"] = Reward(u, 7, "weather-" + Day())
            };
            return Json(o);
        }

        private Reply GuidedSearch()
        {
            JsonObject o = OkShared();
            o["guidedSearch"] = Copy(m_Data["guidedSearch"]);
            return Json(o);
        }

        private Reply PopularSearchTerms()
        {
            JsonObject o = OkShared();
            o["terms"] = new JsonArray(m_Data["popularSearchTerms"].AsArray().Select(t => (JsonNode)new JsonObject { ["title"] = (string)t }).ToArray());
            return Json(o);
        }

        /// <summary>Videos, newest first; a categoryId keeps those of that video category.</summary>
        private Reply Videos(Request r)
        {
            User u = Caller(r);
            string category = null;
            if (r.Get("categoryId").Length > 0)
            {
                JsonNode c = m_Data["videoCategories"].AsArray().FirstOrDefault(x => (int)x["id"] == Int(r.Get("categoryId")));
                if (c == null)
                {
                    return Fail(ERROR_FIELD_VALIDATION, "Unknown video category");
                }
                category = (string)c["title"];
            }

            JsonArray videos = new JsonArray();
            foreach (JsonNode v in m_Data["videos"].AsArray().OrderBy(v => (int)v["daysAgo"]))
            {
                if (category != null && !v["category"].AsArray().Any(x => (string)x == category))
                {
                    continue;
                }
                string id = (string)v["id"];
                long created = NowMs() - (int)v["daysAgo"] * 86400000L;
                JsonObject thumbnail = new JsonObject { ["url"] = IMAGE_BASE + "video-" + id + ".jpg", ["width"] = 640, ["height"] = 360 };
                videos.Add(new JsonObject
                {
                    ["id"] = id,
                    ["creationDate"] = created,
                    ["modificationDate"] = created,
                    ["name"] = (string)v["name"],
                    ["description"] = (string)v["description"],
                    ["category"] = Copy(v["category"]),
                    ["keywords"] = Copy(v["keywords"]),
                    ["length"] = (long)v["lengthMs"],
                    ["rssVideoId"] = id,
                    ["transcript"] = string.Empty,
                    ["feedThumbnail"] = Copy(thumbnail),
                    ["systemThumbnails"] = new JsonArray(thumbnail),
                    ["reward"] = Reward(u, 8, "video-" + id)
                });
            }
            JsonObject o = Ok();
            o["videos"] = videos;
            return Json(o);
        }

        private Reply VideoCategories()
        {
            JsonArray items = new JsonArray();
            foreach (JsonNode c in m_Data["videoCategories"].AsArray())
            {
                items.Add(new JsonObject
                {
                    ["category"] = new JsonObject { ["id"] = (int)c["id"], ["title"] = (string)c["title"], ["alias"] = (string)c["alias"] },
                    ["digitalAsset"] = new JsonObject { ["path"] = (string)c["image"] }
                });
            }
            JsonObject o = OkShared();
            o["items"] = items;
            return Json(o);
        }

        /// <summary>
        /// Prizes with their day relative to today (0 today, 1 tomorrow); entries close at the end of that day.
        /// Only full (gold) members may enter: others are refused, and the app gates them for registration.
        /// </summary>
        private Reply Prizes(Request r)
        {
            User u = Caller(r);
            if (u == null || u.UserType != 1)
            {
                return Fail(ERROR_NEEDS_FULL_REG, "Please complete your registration to enter");
            }
            JsonArray prizes = new JsonArray();
            foreach (JsonNode p in m_Data["prizes"].AsArray())
            {
                int day = (int)p["day"];
                prizes.Add(new JsonObject
                {
                    ["alias"] = (string)p["alias"],
                    ["productImage"] = (string)p["productImage"],
                    ["tokenValue"] = (int)p["tokenValue"],
                    ["isTodayPrize"] = day == 0,
                    ["isTomorrowPrize"] = day == 1,
                    ["entryDeadlineDate"] = DateTime.UtcNow.Date.AddDays(day).AddSeconds(86399).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)
                });
            }
            JsonObject o = Ok();
            o["prizes"] = prizes;
            return Json(o);
        }
        #endregion

        #region Bonus game path
        private static readonly Dictionary<int, string> sz_ResultKeys = new Dictionary<int, string>
        {
            { 0, "scratchCardResult" }, { 1, "advertisementResult" }, { 2, "contestResult" }, { 3, "spinWheelResult" }, { 4, "pressYourLuckResult" }
        };

        /// <summary>
        /// The user's current bonus game. Past the last game of a path the answer is 204 (path
        /// complete) and the user moves to the next path; past the last game of the last path, and
        /// from then on, it is 206 (all paths complete). An ad step
        /// has no redeem call (the app loads the next step once the ad ends), so serving it moves on.
        /// </summary>
        private Reply LoadPath(Request r, User u)
        {
            if (u.PathIndex >= Paths.Count)
            {
                return Fail(ERROR_ALL_PATHS_COMPLETE, "All bonus paths complete");
            }
            JsonArray games = Paths[u.PathIndex]["games"].AsArray();
            if (u.GameIndex >= games.Count)
            {
                u.PathIndex++;
                u.GameIndex = 0;
                u.ChecklistDone.Clear();
                return u.PathIndex >= Paths.Count ? Fail(ERROR_ALL_PATHS_COMPLETE, "All bonus paths complete") : Fail(ERROR_PATH_COMPLETE, "Bonus path complete");
            }

            JsonNode game = games[u.GameIndex];
            int type = (int)game["bonusGameType"];
            JsonObject path = new JsonObject
            {
                ["currentBonusGameItemId"] = (int)game["itemId"],
                ["bonusGameType"] = type,
                ["currentProgress"] = u.GameIndex + 1,
                ["totalProgress"] = games.Count
            };
            path[sz_ResultKeys[type]] = Copy(game["result"]);
            if (type == 1)
            {
                u.GameIndex++;
            }
            JsonObject o = Ok();
            o["bonusGamePath"] = path;
            return Json(o);
        }

        /// <summary>Redeems the current game (its item id and kind must match), pays a token prize and moves on.</summary>
        private Reply RedeemGame(Request r, User u, int gameType, int otherGameType)
        {
            if (u.PathIndex >= Paths.Count)
            {
                return Fail(ERROR_ALL_PATHS_COMPLETE, "All bonus paths complete");
            }
            JsonArray games = Paths[u.PathIndex]["games"].AsArray();
            JsonNode game = u.GameIndex < games.Count ? games[u.GameIndex] : null;
            int type = game == null ? -1 : (int)game["bonusGameType"];
            if (game == null || (type != gameType && type != otherGameType) || (int)game["itemId"] != Int(r.Get("bonusGamePathItemId")))
            {
                return Fail(ERROR_FIELD_VALIDATION, "Not the current bonus game");
            }
            JsonNode prize = game["result"]["prize"];
            if (prize != null && (string)prize["prizeType"]["name"] == "Token")
            {
                u.Credits += (int)prize["prizeValue"];
            }
            u.GameIndex++;
            JsonObject o = Ok();
            o["creditTotal"] = u.Credits;
            return Json(o);
        }

        private Reply DailyChecklist(Request r, User u)
        {
            if (u.PathIndex >= Paths.Count)
            {
                return Fail(ERROR_ALL_PATHS_COMPLETE, "All bonus paths complete");
            }
            JsonObject o = Ok();
            o["dailyChecklist"] = Checklist(u);
            return Json(o);
        }
        #endregion

        #region Mid-tier
        private Reply MidTierToken(Request r)
        {
            JsonObject config = m_Data["config"]["appConfigs"]["Config"].AsObject();
            if (r.Get("grant_type") != "client_credentials" || r.Get("client_id") != (string)config["MidTierClientID"] || r.Get("client_secret") != (string)config["MidTierClientSecret"])
            {
                return Fail(ERROR_FIELD_VALIDATION, "invalid_client");
            }
            string token = Guid.NewGuid().ToString("N");
            m_MidTierTokens.Add(token);
            JsonObject o = Ok();
            o["access_token"] = token;
            o["token_type"] = "bearer";
            o["expires_in"] = "3600";
            return Json(o);
        }

        /// <summary>The mid-tier's Twofish key, the one the client encrypts the passthrough Content with.</summary>
        private const string MIDTIER_TWOFISH_KEY = "TWOFISH_KEY_PLACEHOLDER_32_CHARS";

        /// <summary>Keeps the decrypted Content of a posted payload (ArticleId and Content) when the access token is one it issued.</summary>
        private Reply MidTierPassthrough(Request r)
        {
            if (!m_MidTierTokens.Contains(r.Header("Access-Token")))
            {
                return Fail(ERROR_FIELD_VALIDATION, "invalid_token");
            }
            JsonNode body;
            try
            {
                body = JsonNode.Parse(r.Body);
            }
            catch (JsonException)
            {
                return Fail(ERROR_FIELD_VALIDATION, "The body is not JSON");
            }
            if (body == null || body["ArticleId"] == null || body["Content"] == null)
            {
                return Fail(ERROR_FIELD_VALIDATION, "ArticleId and Content are required");
            }
            string content = DecryptPassthrough((string)body["Content"]);
            if (content == null)
            {
                return Fail(ERROR_FIELD_VALIDATION, "Content does not decrypt");
            }
            Passthroughs.Add(content);
            return Json(Ok());
        }

        /// <summary>
        /// Content is base64 of the base64 of (IV + ciphertext), Twofish-CBC with zero padding; the
        /// JSON it holds, or null when it does not decrypt to JSON.
        /// </summary>
        private static string DecryptPassthrough(string content)
        {
            try
            {
                byte[] data = Convert.FromBase64String(Encoding.UTF8.GetString(Convert.FromBase64String(content)));
                LibMcr.TwofishManaged alg = new LibMcr.TwofishManaged();
                alg.Mode = System.Security.Cryptography.CipherMode.CBC;
                alg.Padding = System.Security.Cryptography.PaddingMode.Zeros;
                byte[] plain = new byte[data.Length - 16];
                alg.CreateDecryptor(Encoding.UTF8.GetBytes(MIDTIER_TWOFISH_KEY), data.Take(16).ToArray()).TransformBlock(data, 16, plain.Length, plain, 0);
                string json = Encoding.UTF8.GetString(plain).TrimEnd('\0');
                JsonNode.Parse(json);
                return json;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Images
        private static byte[] sz_Image;

        /// <summary>Any image URL (/img/...): a small plain PNG, which the texture loader can read.</summary>
        private static Reply Image()
        {
            if (sz_Image == null)
            {
                sz_Image = Png(64, 64, 0x90, 0x9A, 0xA8);
            }
            return new Reply { Body = sz_Image, ContentType = "image/png", Summary = "image" };
        }

        private static byte[] Png(int width, int height, byte red, byte green, byte blue)
        {
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    zlib.WriteByte(0); // no filter
                    for (int x = 0; x < width; x++)
                    {
                        zlib.WriteByte(red);
                        zlib.WriteByte(green);
                        zlib.WriteByte(blue);
                    }
                }
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;  // bits per channel
            header[9] = 2;  // RGB
            PngChunk(png, "IHDR", header);
            PngChunk(png, "IDAT", pixels.ToArray());
            PngChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void PngChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 0);
            Buffer.BlockCopy(data, 0, chunk, 4, data.Length);
            byte[] number = new byte[4];
            WriteInt(number, 0, data.Length);
            png.Write(number, 0, 4);
            png.Write(chunk, 0, chunk.Length);
            WriteInt(number, 0, (int)Crc32(chunk));
            png.Write(number, 0, 4);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
        #endregion
    }
}
