// Stand-in for the game server's data and its ten service calls: users, tokens, points, ranks,
// friends, the week's prizes, the lucky draw and contacts, kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    class Game
    {
        // errorCode values (a reply without errorCode succeeded):
        const int BadToken = 1001;      // the token is not a user's current one
        const int TooFewPoints = 1002;  // a lucky draw with less than DrawCost points
        const int DrawCost = 100;
        const int SignInEvent = 3;

        class User
        {
            public (int Platform, string Id) Key;
            public string Nick, Img, Token, Pending, Email, Telephone;
            public int Points;
            public DateTime SignedIn;   // the day of the last sign-in points (event 3)
            public Dictionary<string, (string Nick, string Img)> Friends = new();   // by social id
        }

        static readonly string[] PrizeNames = { "足球", "球衣", "运动水壶", "球队围巾", "20元话费" };
        static readonly int[] PrizeCounts = { 2, 3, 5, 10, 20 };
        static readonly string[] WeekDays = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
        static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly Settings settings;
        readonly Random random;
        readonly List<User> users = new();    // in sign-up order, which breaks ties in the ranks
        readonly Dictionary<string, User> tokens = new();
        int prizeWeek;
        int[] prizesLeft;

        public Game(Settings settings)
        {
            this.settings = settings;
            random = settings.Seed.HasValue ? new Random(settings.Seed.Value) : new Random();
        }

        // The reply to /service/NAME.action (NAME e.g. "user!login"), or null for an unknown NAME.
        public string Call(string name, Func<string, string> query, string body)
        {
            lock (this)
            {
                JsonObject input = body.Length > 0 ? JsonNode.Parse(body) as JsonObject : null;
                if (name == "user!login") return Reply(Login(input));
                if (name == "user!applereview")
                    return Reply(new JsonObject
                    {
                        ["pass"] = settings.Pass,
                        ["footballHamburgerMark"] = settings.FootballHamburgerMark,
                        ["sharCopywritingMark"] = settings.SharCopywritingMark,
                        ["lotteryMark"] = settings.LotteryMark,
                    });
                string token = input != null ? (string)input["currentToken"] : query("currentToken");
                if (!tokens.TryGetValue(token ?? "", out User user))
                    return Reply(new JsonObject { ["errorCode"] = BadToken });
                switch (name)
                {
                    case "user!logout":
                        tokens.Remove(token);
                        user.Token = null;
                        return "{}";
                    case "rank!view":
                        return Reply(Rank(user, Int(query("rankTypeId")), Int(query("index")), Int(query("length"))));
                    case "user!addPoints":
                        return Reply(AddPoints(user, Int(input["eventId"]), Int(input["points"])));
                    case "user!importFriends":
                        foreach (JsonNode f in input["friends"].AsArray())
                            if (f["socialUserId"] != null)
                                user.Friends[(string)f["socialUserId"]] = ((string)f["socialUserNickName"], (string)f["imgUrl"]);
                        return "{}";
                    case "lottery!rest":
                        return Reply(Prizes());
                    case "lottery!draw":
                        return Reply(Draw(user));
                    case "lottery!waste":
                        user.Pending = null;
                        return "{}";
                    case "user!contact":
                        user.Email = (string)input["email"] ?? user.Email;
                        user.Telephone = (string)input["telephone"] ?? user.Telephone;
                        user.Pending = null;   // sent to that contact
                        return "{}";
                }
                return null;
            }
        }

        JsonObject Login(JsonObject input)
        {
            var key = (Int(input["socialPlatformId"]), (string)input["socialUserId"]);
            User user = users.Find(u => u.Key == key);
            if (user == null)
                users.Add(user = new User { Key = key });
            user.Nick = (string)input["socialNickName"];
            user.Img = (string)input["imgUrl"];
            if (user.Token != null)
                tokens.Remove(user.Token);
            user.Token = Guid.NewGuid().ToString("N");
            tokens[user.Token] = user;
            return new JsonObject
            {
                ["currentToken"] = user.Token,
                ["totalPoints"] = user.Points,
                ["friendCount"] = user.Friends.Count,
                ["isFirstLoginToday"] = user.SignedIn == DateTime.Today ? 0 : 1,
                ["winTrophy"] = user.Pending != null ? 1 : 0,
                ["trophyName"] = user.Pending ?? "",
            };
        }

        // Global: all users; friends: the user and the imported friends who are users. ranking is the
        // 1-based place in that list.
        List<User> Ranked(User user, int rankType) => users
            .Where(u => rankType != 2 || u == user || (u.Key.Platform == user.Key.Platform && user.Friends.ContainsKey(u.Key.Id)))
            .OrderByDescending(u => u.Points).ThenBy(u => users.IndexOf(u)).ToList();

        JsonObject Rank(User user, int rankType, int index, int length)
        {
            List<User> list = Ranked(user, rankType);
            var rank = new JsonArray();
            for (int i = index; i < list.Count && i < index + length; i++)
                rank.Add(new JsonObject { ["socialNickName"] = list[i].Nick, ["points"] = list[i].Points, ["imgUrl"] = list[i].Img, ["ranking"] = i + 1 });
            return new JsonObject { ["rank"] = rank };
        }

        JsonObject AddPoints(User user, int eventId, int points)
        {
            int before = Ranked(user, 1).IndexOf(user) + 1;
            user.Points += points;
            if (eventId == SignInEvent)
                user.SignedIn = DateTime.Today;
            List<User> after = Ranked(user, 1);
            int now = after.IndexOf(user) + 1;
            var reply = new JsonObject { ["totalPoints"] = user.Points, ["myRank"] = now, ["previousRank"] = before };
            if (now < before)
            {
                User passed = after[now];   // just below now, was just above
                reply["friendNickName"] = passed.Nick;
                reply["friendScore"] = passed.Points;
                reply["friendImgUrl"] = passed.Img;
            }
            return reply;
        }

        // Five prizes a week, restocked when the week changes.
        JsonObject Prizes()
        {
            DateTime today = DateTime.Today;
            int week = ISOWeek.GetWeekOfYear(today);
            if (prizesLeft == null || prizeWeek != ISOWeek.GetYear(today) * 100 + week)
            {
                prizeWeek = ISOWeek.GetYear(today) * 100 + week;
                prizesLeft = (int[])PrizeCounts.Clone();
            }
            var list = new JsonArray();
            for (int i = 0; i < PrizeNames.Length; i++)
                list.Add(new JsonObject { ["lotteryName"] = PrizeNames[i], ["lotteryCount"] = prizesLeft[i] });
            return new JsonObject { ["currentWeek"] = week, ["currentWeekDay"] = WeekDays[(int)today.DayOfWeek], ["lotteryList"] = list };
        }

        // Picks one of the prizes left or no win, all equally likely; trophy is the prize's 1-based place.
        JsonObject Draw(User user)
        {
            if (user.Points < DrawCost)
                return new JsonObject { ["errorCode"] = TooFewPoints };
            Prizes();
            user.Points -= DrawCost;
            List<int> left = Enumerable.Range(0, PrizeNames.Length).Where(i => prizesLeft[i] > 0).ToList();
            int pick = random.Next(left.Count + 1);
            if (pick == left.Count)
                return new JsonObject { ["trophy"] = 0 };
            int prize = left[pick];
            prizesLeft[prize]--;
            user.Pending = PrizeNames[prize];
            return new JsonObject { ["trophy"] = prize + 1 };
        }

        static int Int(JsonNode node) => node == null ? 0 : node.GetValue<int>();
        static int Int(string s) => int.TryParse(s, out int n) ? n : 0;
        static string Reply(JsonObject o) => o.ToJsonString(Json);
    }
}
