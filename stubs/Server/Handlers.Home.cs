// Stand-in for the game's server: the calls of Home and the menus (present box, missions, tweet,
// profile edits, follow list and others' profiles, contact support, account transfer, stamina
// recovery), each computed from the request and the user's state kept here per user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        public const int PRESENT_PER_PAGE = 5, PRESENT_LOG_LIMIT = 100, PRESENT_LOG_SECONDS = 14 * 24 * 3600;
        public const int STATUS_NG_WORD = 6801, STATUS_TAKEOVER_ID_USED = 4014;
        public const long ITEM_LIMIT = 999999999;
        public const int WELCOME_ITEM_GROUP = 10, TWITTER_LINK_REWARD_GROUP = 15, ITEM_CATEGORY_DRINK = 3;
        public static readonly string[] NG_WORDS = { "ばか", "fuck" };
        // Mission status as UserMissionStatusData.STATUS reads it.
        public const int MISSION_RECEIVED = 1, MISSION_ACHIEVED = 2, MISSION_APPLYING = 3;
        const int HISTORY_PRESENTS = 101, HISTORY_LOGIN_DAYS = 102, HISTORY_DAILY_CLEAR = 901, HISTORY_WEB = 903, HISTORY_TAKEOVER = 904, HISTORY_TWEET = 905;

        public sealed class Present
        {
            public long Id;
            public int ItemType, ItemId, Count;
            public string Message;
            public DateTime CreatedAt, ExpiredAt;
            public DateTime? ReceivedAt;
        }

        public sealed class HomeState
        {
            public long NextPresentId = 1;
            public readonly List<Present> Presents = new List<Present>();
            // Missions received, with the day (for daily and weekly missions, which reset).
            public readonly Dictionary<int, DateTime> MissionReceived = new Dictionary<int, DateTime>();
            // Web transitions and tweets made, with the last time of each.
            public readonly Dictionary<int, DateTime> Transitions = new Dictionary<int, DateTime>();
            public readonly Dictionary<int, DateTime> Tweets = new Dictionary<int, DateTime>();
            public string TakeOverId, TakeOverPassword;
            public string StoryName, RoomName, Birthday;
            public int RoomPlateId = 1;
            // The Twitter account linked through portal/manage/recieve_twitter_reward (null: none).
            public string TwitterToken;
            public readonly List<JsonObject> Inquiries = new List<JsonObject>();
        }

        readonly Dictionary<UserState, HomeState> homeStates = new Dictionary<UserState, HomeState>();

        public HomeState HomeOf(UserState u)
        {
            HomeState s;
            if (!homeStates.TryGetValue(u, out s))
            {
                homeStates[u] = s = new HomeState();
                // A new user's box holds the welcome gifts.
                foreach (var g in Masters.Rows("m_item_group").Where(g => ToInt(g["item_group_id"]) == WELCOME_ITEM_GROUP))
                    HmAddPresent(s, ToInt(g["item_type"]), ToInt(g["item_id"]), ToInt(g["item_count"]), "ようこそ！", u.ChangeHpDate, 30);
            }
            return s;
        }

        // The stand-in's --tutorial setting: new users start at the tutorial's first step (the lowest
        // step of m_front_tutorial_transition) instead of past it.
        public void StartNewUsersAtTutorial()
        {
            NewUserTutorialStep = Masters.Rows("m_front_tutorial_transition").Select(r => ToInt(r["tutorial_step_id"])).DefaultIfEmpty(NewUserTutorialStep).Min();
        }

        // The episode the tutorial's story step opens (its panel's episode_id in m_front_tutorial_transition):
        // its scene asks for the user's name.
        bool IsTutorialEpisode(int episodeId)
        {
            return Masters.Rows("m_front_tutorial_transition").Any(r => ((string)r["page"] ?? "").Contains("episode_id=" + episodeId + "\""));
        }

        void RegisterHomeHandlers()
        {
            Handlers["present/list/index"] = HmPresentList;
            Handlers["present/receive/index"] = HmPresentReceive;
            Handlers["present/receive/log"] = HmPresentLog;
            Handlers["mission/list/index"] = r => new ApiReply { Action = { ["result"] = HmMissionList(r.User, r.Now) } };
            Handlers["mission/receive/receive_one"] = r => HmMissionReceive(r, new[] { ToInt(r.Action["mission_id"]) });
            Handlers["mission/receive/receive_all"] = r => HmMissionReceive(r, HmMissionRows().Where(m => ToInt(m["period_type"]) == ToInt(r.Action["period_type"])).Select(m => ToInt(m["mission_id"])).ToArray());
            Handlers["mission/tweet/index"] = HmTweet;
            Handlers["portal/manage/recieve_twitter_reward"] = HmTwitterLink;
            Handlers["mission/transition/index"] = r => { HomeOf(r.User).Transitions[ToInt(r.Action["transition_id"])] = r.Now; return new ApiReply(); };
            Handlers["user/param/change_profile"] = HmChangeProfile;
            Handlers["user/param/change_profile_img"] = HmChangeProfileImg;
            Handlers["user/param/change_illust_type"] = HmChangeIllustType;
            Handlers["user/birthday"] = HmBirthday;
            Handlers["user/follow/list/index"] = HmFollowList;
            Handlers["user/follow/release/index"] = r => { Reception(r.User).Follows.Remove(HmStr(r.Action["follow_user_id"])); return new ApiReply(); };
            Handlers["user/follow/search"] = HmFollowSearch;
            Handlers["user/param/get_other_profile"] = HmOtherProfile;
            Handlers["menu/inquiry/index"] = HmInquiry;
            Handlers["portal/manage/top"] = HmTakeOverTop;
            Handlers["portal/manage/create"] = HmTakeOverCreate;
            Handlers["portal/manage/connect"] = HmTakeOverConnect;
            Handlers["portal/manage/change_password"] = HmTakeOverChangePassword;
            Handlers["util/recover/recover_by_coin"] = HmRecoverByCoin;
            Handlers["util/recover/recover_by_item"] = HmRecoverByItem;
        }

        static string HmStr(JsonNode n) { return n == null ? null : n.GetValueKind() == System.Text.Json.JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString(); }

        static string HmDate(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss"); }

        public static Present HmAddPresent(HomeState s, int itemType, int itemId, int count, string message, DateTime now, int days)
        {
            var p = new Present { Id = s.NextPresentId++, ItemType = itemType, ItemId = itemId, Count = count, Message = message, CreatedAt = now, ExpiredAt = now.AddDays(days) };
            s.Presents.Add(p);
            return p;
        }

        // Presents still in the box: not received, not expired.
        public static List<Present> HmOpenPresents(HomeState s, DateTime now)
        {
            return s.Presents.Where(p => p.ReceivedAt == null && p.ExpiredAt > now).ToList();
        }

        // The amount the user holds of an item type that has a limit (-1: no limit applies).
        long HmHeld(UserState u, int itemType, int itemId)
        {
            switch (itemType)
            {
                case 1: return u.PaidCoin;
                case 2: case 99: return u.FreePaidCoin;
                case 3: return u.GameCoin;
                case 6: return u.Table("user_item").Where(i => ToInt(i["item_id"]) == itemId).Sum(i => ToLong(i["item_count"]));
                default: return -1;
            }
        }

        void HmGive(UserState u, int itemType, int itemId, int count)
        {
            switch (itemType)
            {
                case 1: u.PaidCoin += count; break;
                case 2: case 99: u.FreePaidCoin += count; break;
                case 3: u.GameCoin += count; break;
                case 6: HmAddItem(u, itemId, count); break;
                case 5:
                    var m = Masters.Rows("m_card").FirstOrDefault(c => ToInt(c["card_id"]) == itemId);
                    if (m == null) break;
                    for (int i = 0; i < count; i++)
                        u.Table("user_card").Add(new JsonObject
                        {
                            ["card_unique_id"] = u.NextUniqueId++, ["user_id"] = u.UserId, ["card_id"] = itemId, ["chara_id"] = ToInt(m["chara_id"]),
                            ["illust_type"] = 1, ["lv"] = 1, ["exp"] = 0, ["is_locked"] = 0, ["overlimit_count"] = 0, ["is_evolved"] = 0, ["max_lv"] = 50,
                            ["attr_value_red"] = HmCol(m, "min_attr_value_red"), ["attr_value_blue"] = HmCol(m, "min_attr_value_blue"),
                            ["attr_value_yellow"] = HmCol(m, "min_attr_value_yellow"), ["up_attr_value_red"] = 0, ["up_attr_value_blue"] = 0,
                            ["up_attr_value_yellow"] = 0, ["action_skill_lv"] = 1, ["released_panels"] = 0, ["deck_no"] = "0", ["badge_flg"] = 1,
                        });
                    break;
            }
        }

        static int HmCol(Dictionary<string, JsonNode> row, string name) { return row.ContainsKey(name) ? ToInt(row[name]) : 0; }

        void HmAddItem(UserState u, int itemId, int count)
        {
            // Rows as the game reads them (item_type, item_id, item_count), like the gacha's and gifts'.
            var row = u.Table("user_item").FirstOrDefault(i => ToInt(i["item_id"]) == itemId);
            if (row == null) u.Table("user_item").Add(row = new JsonObject { ["user_id"] = u.UserId, ["item_type"] = ITEM_TYPE_ITEM, ["item_id"] = itemId, ["item_count"] = 0 });
            row["item_count"] = ToLong(row["item_count"]) + count;
        }

        JsonObject HmPresentJson(Present p)
        {
            var o = new JsonObject
            {
                ["id"] = p.Id, ["item_type"] = p.ItemType, ["item_id"] = p.ItemId, ["item_count"] = p.Count, ["message"] = p.Message,
                ["created_at"] = HmDate(p.CreatedAt), ["expired_at"] = HmDate(p.ExpiredAt), ["is_received"] = p.ReceivedAt != null ? 1 : 0,
                ["is_receivable"] = 1,
            };
            if (p.ReceivedAt != null) o["received_at"] = HmDate(p.ReceivedAt.Value);
            return o;
        }

        ApiReply HmPresentList(ApiRequest r)
        {
            var box = new JsonObject();
            foreach (var p in HmOpenPresents(HomeOf(r.User), r.Now)) box[p.Id.ToString()] = HmPresentJson(p);
            return new ApiReply { Action = {
                ["display_count_per_page"] = PRESENT_PER_PAGE, ["log_storage_limit"] = PRESENT_LOG_LIMIT,
                ["log_expire_timestamp"] = PRESENT_LOG_SECONDS, ["present_data"] = box } };
        }

        // Each id is received unless it is gone, expired, or would take the held amount over the limit.
        ApiReply HmPresentReceive(ApiRequest r)
        {
            var s = HomeOf(r.User);
            var ids = (r.Action["ids"] as JsonArray)?.Select(ToLong).ToList() ?? new List<long>();
            // Both are objects keyed by present id, as the game walks them.
            var success = new JsonObject();
            var fail = new JsonObject();
            foreach (long id in ids)
            {
                var p = HmOpenPresents(s, r.Now).FirstOrDefault(x => x.Id == id);
                if (p == null) continue;
                long held = HmHeld(r.User, p.ItemType, p.ItemId);
                if (held >= 0 && held + p.Count > ITEM_LIMIT)
                {
                    var f = HmPresentJson(p);
                    f["alert"] = "所持上限を超えるため受け取れません。";
                    fail[p.Id.ToString()] = f;
                    continue;
                }
                HmGive(r.User, p.ItemType, p.ItemId, p.Count);
                p.ReceivedAt = r.Now;
                success[p.Id.ToString()] = HmPresentJson(p);
            }
            return new ApiReply { Action = { ["result"] = new JsonObject { ["success"] = success, ["fail"] = fail } } };
        }

        ApiReply HmPresentLog(ApiRequest r)
        {
            var log = HomeOf(r.User).Presents.Where(p => p.ReceivedAt != null && p.ReceivedAt.Value.AddSeconds(PRESENT_LOG_SECONDS) > r.Now)
                .OrderByDescending(p => p.ReceivedAt).Take(PRESENT_LOG_LIMIT).Select(p => (JsonNode)HmPresentJson(p)).ToArray();
            return new ApiReply { Action = { ["result"] = new JsonArray(log) } };
        }

        List<Dictionary<string, JsonNode>> HmMissionRows() { return Masters.Rows("m_mission"); }

        static DateTime HmPeriodStart(int periodType, DateTime now)
        {
            if (periodType == 1) return now.Date;
            if (periodType == 2) return now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
            return DateTime.MinValue;
        }

        // Progress of a mission from the user's state in the mission's period: the counts its history type names.
        int HmMissionValue(UserState u, Dictionary<string, JsonNode> m, DateTime now)
        {
            var s = HomeOf(u);
            int target = ToInt(m["value2"]);
            DateTime since = HmPeriodStart(ToInt(m["period_type"]), now), at;
            switch (ToInt(m["history_type"]))
            {
                case HISTORY_PRESENTS: return s.Presents.Count(p => p.ReceivedAt >= since);
                case HISTORY_LOGIN_DAYS: return u.LoginBonusDays.Values.Sum();
                case HISTORY_DAILY_CLEAR:
                    return s.MissionReceived.Count(kv => kv.Value >= since && HmMissionRows().Any(x => ToInt(x["mission_id"]) == kv.Key && ToInt(x["period_type"]) == 1));
                case HISTORY_WEB: return s.Transitions.TryGetValue(target, out at) && at >= since ? 1 : 0;
                case HISTORY_TAKEOVER: return s.TakeOverId != null ? 1 : 0;
                case HISTORY_TWEET: return s.Tweets.TryGetValue(target, out at) && at >= since ? 1 : 0;
                default: return 0;
            }
        }

        public int MissionStatus(UserState u, Dictionary<string, JsonNode> m, DateTime now)
        {
            DateTime got;
            if (HomeOf(u).MissionReceived.TryGetValue(ToInt(m["mission_id"]), out got) && got >= HmPeriodStart(ToInt(m["period_type"]), now)) return MISSION_RECEIVED;
            return HmMissionValue(u, m, now) >= ToInt(m["value1"]) ? MISSION_ACHIEVED : MISSION_APPLYING;
        }

        JsonArray HmMissionList(UserState u, DateTime now)
        {
            var list = new JsonArray();
            foreach (var m in HmMissionRows().Where(m => InPeriod(m, now)))
                list.Add(new JsonObject { ["mission_id"] = ToInt(m["mission_id"]), ["status"] = MissionStatus(u, m, now), ["current_value"] = HmMissionValue(u, m, now).ToString() });
            return list;
        }

        // Achieved missions among the ids become received; their reward groups go to the present box.
        ApiReply HmMissionReceive(ApiRequest r, int[] ids)
        {
            var s = HomeOf(r.User);
            int count = 0;
            foreach (var m in HmMissionRows().Where(m => ids.Contains(ToInt(m["mission_id"]))))
            {
                if (MissionStatus(r.User, m, r.Now) != MISSION_ACHIEVED) continue;
                s.MissionReceived[ToInt(m["mission_id"])] = r.Now;
                count++;
                foreach (var g in Masters.Rows("m_item_group").Where(g => ToInt(g["item_group_id"]) == ToInt(m["reward_item_group_id"])))
                    HmAddPresent(s, ToInt(g["item_type"]), ToInt(g["item_id"]), ToInt(g["item_count"]), "ミッション「" + (string)m["title"] + "」の報酬です。", r.Now, 30);
            }
            if (count == 0) return ApiReply.Error(STATUS_WARNING, "受け取れるミッションがありません。");
            return new ApiReply();
        }

        // What a call may change that the game pops up afterwards: rank, trust ranks, missions achieved.
        public sealed class HomeSnapshot
        {
            public UserState User;
            public int Rank;
            public Dictionary<int, int> TrustRanks;
            public HashSet<int> Achieved;
        }

        // Taken before each call; the stamina recovered with time is settled first, so each handler sees it.
        public HomeSnapshot HomeSnap(UserState u, DateTime now)
        {
            HmSettleStamina(u, now);
            return new HomeSnapshot
            {
                User = u, Rank = u.Rank,
                TrustRanks = u.Table("user_chara").ToDictionary(c => ToInt(c["chara_id"]), c => ToInt(c["trust_rank"])),
                Achieved = new HashSet<int>(HmMissionRows().Where(m => InPeriod(m, now) && MissionStatus(u, m, now) != MISSION_APPLYING).Select(m => ToInt(m["mission_id"]))),
            };
        }

        // The user's rank follows the exp (m_user_rank): a rank reached raises the stamina cap and fills it.
        void HmApplyRank(UserState u)
        {
            foreach (var row in Masters.Rows("m_user_rank").OrderBy(x => ToInt(x["rank"])))
            {
                if (ToInt(row["rank"]) <= u.Rank || u.Exp < ToInt(row["exp"])) continue;
                u.Rank = ToInt(row["rank"]);
                u.HpMax = ToInt(row["hp_max"]);
                u.Hp = Math.Max(u.Hp, u.HpMax);
            }
        }

        // common.notice after a call, from the user's state before and after it (added to what the
        // handler pushed): user_rank_up, chara_trust_rank_up with what the new trust ranks release,
        // mission.mission_ids newly achieved, and on Home a plain notice of presents about to expire.
        public JsonObject HomeNotice(ApiRequest r, HomeSnapshot before, JsonObject notice)
        {
            var u = r.User;
            if (u != before.User) return notice;
            HmApplyRank(u);
            var n = notice ?? new JsonObject();
            if (u.Rank > before.Rank && !n.ContainsKey("user_rank_up"))
                n["user_rank_up"] = new JsonObject { ["before_rank"] = before.Rank, ["after_rank"] = u.Rank };
            var trust = new JsonObject();
            foreach (var c in u.Table("user_chara"))
            {
                int id = ToInt(c["chara_id"]), old, now = ToInt(c["trust_rank"]);
                if (!before.TrustRanks.TryGetValue(id, out old) || now <= old) continue;
                var released = new JsonObject();
                foreach (var row in Masters.Rows("m_chara_trust_rank").Where(x => ToInt(x["chara_id"]) == id && ToInt(x["trust_rank"]) > old && ToInt(x["trust_rank"]) <= now && !string.IsNullOrEmpty(HmStr(x["type"]))))
                {
                    string key = HmStr(row["type"]) + "_ids";
                    if (released[key] == null) released[key] = new JsonArray();
                    ((JsonArray)released[key]).Add(ToInt(row["target_id"]));
                }
                trust[id.ToString()] = released;
            }
            if (trust.Count > 0 && !n.ContainsKey("chara_trust_rank_up")) n["chara_trust_rank_up"] = trust;
            var achieved = HmMissionRows().Where(m => InPeriod(m, r.Now) && !before.Achieved.Contains(ToInt(m["mission_id"])) && MissionStatus(u, m, r.Now) == MISSION_ACHIEVED)
                .Select(m => (JsonNode)ToInt(m["mission_id"])).ToArray();
            if (achieved.Length > 0 && !n.ContainsKey("mission")) n["mission"] = new JsonObject { ["mission_ids"] = new JsonArray(achieved) };
            if (r.Cmd == "user/home/index")
            {
                int expiring = HmOpenPresents(HomeOf(u), r.Now).Count(p => p.ExpiredAt <= r.Now.AddDays(1));
                if (expiring > 0)
                {
                    var normal = n["normal"] as JsonArray ?? new JsonArray();
                    normal.Add(new JsonObject { ["title"] = "プレゼントボックス", ["message"] = "受け取り期限が24時間以内のプレゼントが" + expiring + "件あります。" });
                    n["normal"] = normal;
                }
            }
            return n.Count > 0 ? n : null;
        }

        // Counts for common.badge: presents in the box, missions achieved and not received.
        public JsonObject HomeBadge(UserState u, DateTime now)
        {
            int missions = HmMissionRows().Count(m => InPeriod(m, now) && MissionStatus(u, m, now) == MISSION_ACHIEVED);
            return new JsonObject { ["mission"] = missions, ["present"] = HmOpenPresents(HomeOf(u), now).Count };
        }

        ApiReply HmChangeProfile(ApiRequest r)
        {
            var s = HomeOf(r.User);
            var pairs = (r.Action["param"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
            foreach (var p in pairs)
            {
                string value = HmStr(p["value"]) ?? "";
                if (value.Trim().Length == 0) return ApiReply.Error(STATUS_WARNING, "入力されていません。");
                if (NG_WORDS.Any(w => value.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0)) return ApiReply.Error(STATUS_NG_WORD, "使用できない言葉が含まれています。");
                if (HmStr(p["key"]) == "room_plate_id" && !HmPlateUsable(r.User, value)) return ApiReply.Error(STATUS_WARNING, "このプレートは使用できません。");
            }
            foreach (var p in pairs)
            {
                string value = HmStr(p["value"]);
                switch (HmStr(p["key"]))
                {
                    case "nickname": r.User.Nickname = value; break;
                    case "comment": r.User.Comment = value; break;
                    case "story_name": s.StoryName = value; break;
                    case "room_name": s.RoomName = value; break;
                    case "room_plate_id": s.RoomPlateId = int.Parse(value); break;
                    default: return ApiReply.Error(STATUS_WARNING, "変更できない項目です。");
                }
            }
            return new ApiReply();
        }

        // A plate of m_plate that is free for all (self_unlock_ids holds -1) or that the user owns (user_plate).
        bool HmPlateUsable(UserState u, string id)
        {
            int plate;
            if (!int.TryParse(id, out plate)) return false;
            var m = Masters.Rows("m_plate").FirstOrDefault(x => ToInt(x["plate_id"]) == plate);
            if (m == null) return false;
            return (HmStr(m["self_unlock_ids"]) ?? "").Split(',').Contains("-1") || u.Table("user_plate").Any(x => ToInt(x["plate_id"]) == plate);
        }

        JsonObject HmCardOf(UserState u, long uid) { return u.Table("user_card").FirstOrDefault(c => ToLong(c["card_unique_id"]) == uid); }

        // The favourite card is the leader of the main deck: it moves to slot 1, the old leader to its place.
        ApiReply HmChangeProfileImg(ApiRequest r)
        {
            long uid = ToLong(r.Action["card_unique_id"]);
            if (HmCardOf(r.User, uid) == null) return ApiReply.Error(STATUS_WARNING, "カードがありません。");
            var deck = r.User.Table("user_deck").First(d => ToInt(d["deck_no"]) == r.User.MainDeckNo);
            var old = deck["slot_no1"]?.DeepClone();
            for (int i = 2; i <= 5; i++) if (ToLong(deck["slot_no" + i]) == uid) deck["slot_no" + i] = old;
            deck["slot_no1"] = uid;
            return new ApiReply();
        }

        ApiReply HmChangeIllustType(ApiRequest r)
        {
            var card = HmCardOf(r.User, ToLong(r.Action["card_unique_id"]));
            if (card == null) return ApiReply.Error(STATUS_WARNING, "カードがありません。");
            card["illust_type"] = ToInt(r.Action["illust_type"]);
            return new ApiReply();
        }

        ApiReply HmBirthday(ApiRequest r)
        {
            var s = HomeOf(r.User);
            string b = HmStr(r.Action["birthday"]);
            DateTime d;
            if (s.Birthday != null) return ApiReply.Error(STATUS_WARNING, "誕生日は登録済みです。");
            if (b == null || !DateTime.TryParseExact(b, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out d) || d > r.Now)
                return ApiReply.Error(STATUS_WARNING, "誕生日が正しくありません。");
            s.Birthday = b;
            return new ApiReply();
        }

        // user_param's profile fields the user edits: birthday (yyyyMMdd, 0 until registered), story
        // name (the nickname until set), bar name and plate.
        public void HomeParam(UserState u, JsonObject param)
        {
            var s = HomeOf(u);
            if (s.Birthday != null) param["birthday"] = int.Parse(s.Birthday);
            param["story_name"] = s.StoryName ?? u.Nickname;
            param["room_name"] = s.RoomName ?? "";
            param["room_plate_id"] = s.RoomPlateId;
        }

        // Others: the other users of this server, then the stand-in helpers of the reception part.
        List<JsonObject> HmOthers(UserState u)
        {
            var list = Users.Values.Distinct().Where(x => x != u).Select(x => { var p = x.ToUserParam(Masters); HomeParam(x, p); return p; }).ToList();
            foreach (var kv in Supporters(u)) if (!list.Any(o => HmStr(o["user_id"]) == HmStr(kv.Value["user_id"]))) list.Add((JsonObject)kv.Value.DeepClone());
            foreach (var o in list) { o["is_follow"] = Reception(u).Follows.Contains(HmStr(o["user_id"])) ? 1 : 0; o["updated_at"] = HmDate(u.ChangeHpDate); }
            return list;
        }

        ApiReply HmFollowList(ApiRequest r)
        {
            var list = new JsonObject();
            int i = 0;
            foreach (var o in HmOthers(r.User).Where(o => ToInt(o["is_follow"]) == 1)) list[(i++).ToString()] = o;
            return new ApiReply { Action = { ["follow_list"] = list } };
        }

        ApiReply HmFollowSearch(ApiRequest r)
        {
            // The game sends the id as typed and reads action.user_data; no user_data means none found.
            string id = HmStr(r.Action["target_game_id"]);
            var hit = HmOthers(r.User).FirstOrDefault(o => HmStr(o["my_game_id"]) == id);
            var reply = new ApiReply();
            if (hit != null) reply.Action["user_data"] = hit;
            return reply;
        }

        ApiReply HmOtherProfile(ApiRequest r)
        {
            string id = HmStr(r.Action["target_user_id"]);
            var o = HmOthers(r.User).FirstOrDefault(x => HmStr(x["user_id"]) == id);
            if (o == null) return ApiReply.Error(STATUS_WARNING, "ユーザーが見つかりません。");
            // The main deck's cards with their slot numbers; a stand-in helper shows its leader card.
            var other = Users.Values.FirstOrDefault(x => x.UserId == id);
            var deck = new JsonArray();
            if (other != null)
            {
                var d = other.Table("user_deck").First(x => ToInt(x["deck_no"]) == other.MainDeckNo);
                for (int s = 1; s <= 5; s++)
                {
                    var c = HmCardOf(other, ToLong(d["slot_no" + s]));
                    if (c == null) continue;
                    var card = (JsonObject)c.DeepClone();
                    card["slot_no"] = s;
                    deck.Add(card);
                }
            }
            else
            {
                var leader = SupportCard(o);
                if (leader != null) { leader["slot_no"] = 1; deck.Add(leader); }
            }
            o["deck_detail"] = deck;
            return new ApiReply { Action = { ["result"] = o } };
        }

        ApiReply HmInquiry(ApiRequest r)
        {
            string mail = HmStr(r.Action["mail_address"]) ?? "", text = HmStr(r.Action["inquiry_text"]) ?? "";
            if (mail.IndexOf('@') <= 0 || text.Trim().Length == 0) return ApiReply.Error(STATUS_WARNING, "入力内容を確認してください。");
            HomeOf(r.User).Inquiries.Add((JsonObject)r.Action.DeepClone());
            return new ApiReply();
        }

        // Transfer ids and passwords as the game checks them on input: 8 to 12 characters with an
        // ASCII letter and a digit.
        public static bool TakeOverInputValid(string s)
        {
            return s != null && s.Length >= 8 && s.Length <= 12 && s.Any(c => c < 128 && char.IsLetter(c)) && s.Any(c => c >= '0' && c <= '9');
        }

        UserState HmByTakeOverId(string id) { return homeStates.FirstOrDefault(kv => kv.Value.TakeOverId == id).Key; }

        ApiReply HmTakeOverTop(ApiRequest r)
        {
            var s = HomeOf(r.User);
            var result = s.TakeOverId == null ? new JsonObject { ["status"] = -1 }
                : new JsonObject { ["status"] = 1, ["id"] = s.TakeOverId, ["password_count"] = s.TakeOverPassword.Length };
            return new ApiReply { Action = { ["result"] = result } };
        }

        ApiReply HmTakeOverCreate(ApiRequest r)
        {
            string id = HmStr(r.Action["id"]), pw = HmStr(r.Action["password"]);
            if (!TakeOverInputValid(id) || !TakeOverInputValid(pw)) return ApiReply.Error(STATUS_WARNING, "IDまたはパスワードの形式が正しくありません。");
            var owner = HmByTakeOverId(id);
            if (owner != null && owner != r.User) return ApiReply.Error(STATUS_TAKEOVER_ID_USED, "このIDは既に使われています。");
            var s = HomeOf(r.User);
            s.TakeOverId = id;
            s.TakeOverPassword = pw;
            return new ApiReply();
        }

        // status -2: no such id or wrong password; -1: matched, confirm first; 1: the device's uuid now opens that account.
        ApiReply HmTakeOverConnect(ApiRequest r)
        {
            string id = HmStr(r.Action["id"]), pw = HmStr(r.Action["password"]), uuid = HmStr(r.Action["uuid"]);
            var target = HmByTakeOverId(id);
            if (target == null || HomeOf(target).TakeOverPassword != pw) return new ApiReply { Action = { ["result"] = new JsonObject { ["status"] = -2 } } };
            if (HmStr(r.Action["force_flg"]) != "1") return new ApiReply { Action = { ["result"] = new JsonObject { ["status"] = -1 } } };
            if (!string.IsNullOrEmpty(uuid)) Users[uuid] = target;
            return new ApiReply { Action = { ["result"] = new JsonObject { ["status"] = 1 } } };
        }

        ApiReply HmTakeOverChangePassword(ApiRequest r)
        {
            var s = HomeOf(r.User);
            string pw = HmStr(r.Action["password"]), re = HmStr(r.Action["re_password"]);
            if (s.TakeOverId == null) return ApiReply.Error(STATUS_WARNING, "IDが作成されていません。");
            if (pw != re || !TakeOverInputValid(pw)) return ApiReply.Error(STATUS_WARNING, "パスワードが正しくありません。");
            s.TakeOverPassword = pw;
            return new ApiReply();
        }

        int HmConfigInt(string key, int fallback)
        {
            var row = Masters.Rows("m_config").FirstOrDefault(c => HmStr(c["config_key"]) == key);
            int v;
            return row != null && int.TryParse(HmStr(row["config_value"]), out v) ? v : fallback;
        }

        // Stamina comes back one point per CURE_HP_SECOND up to the cap, counted from change_hp_date
        // (as UserParamData shows it); at or over the cap the clock restarts from now.
        void HmSettleStamina(UserState u, DateTime now)
        {
            int cure = Math.Max(1, HmConfigInt("CURE_HP_SECOND", 180));
            if (u.Hp >= u.HpMax) { u.ChangeHpDate = now; return; }
            int gained = (int)Math.Max(0, (now - u.ChangeHpDate).TotalSeconds / cure);
            u.Hp = Math.Min(u.HpMax, u.Hp + gained);
            u.ChangeHpDate = u.Hp >= u.HpMax ? now : u.ChangeHpDate.AddSeconds(gained * cure);
        }

        // Stamina back to full for crystals: free crystals are spent before paid ones.
        ApiReply HmRecoverByCoin(ApiRequest r)
        {
            var u = r.User;
            int cost = HmConfigInt("PAID_COIN_AMOUNT_RECOVERY_STAMINA", 5);
            if (u.FreePaidCoin + u.PaidCoin < cost) return ApiReply.Error(STATUS_WARNING, "クリスタルが足りません。");
            if (u.Hp >= u.HpMax) return ApiReply.Error(STATUS_WARNING, "スタミナは満タンです。");
            int free = Math.Min(cost, u.FreePaidCoin);
            u.FreePaidCoin -= free;
            u.PaidCoin -= cost - free;
            u.Hp = u.HpMax;
            u.ChangeHpDate = r.Now;
            return new ApiReply();
        }

        // A drink's m_item_consume effect_value is a percent of the stamina cap (as the game shows it):
        // each one adds that share, up to the cap. A full stamina takes none.
        ApiReply HmRecoverByItem(ApiRequest r)
        {
            var u = r.User;
            int id = ToInt(r.Action["item_consume_id"]), count = Math.Max(1, ToInt(r.Action["count"]));
            var m = Masters.Rows("m_item_consume").FirstOrDefault(i => ToInt(i["item_consume_id"]) == id);
            if (m == null || HmCol(m, "item_category") != ITEM_CATEGORY_DRINK) return ApiReply.Error(STATUS_WARNING, "回復に使えないアイテムです。");
            if (HmHeld(u, 6, id) < count) return ApiReply.Error(STATUS_WARNING, "アイテムが足りません。");
            if (u.Hp >= u.HpMax) return ApiReply.Error(STATUS_WARNING, "スタミナは満タンです。");
            HmAddItem(u, id, -count);
            u.Hp = Math.Min(u.HpMax, u.Hp + (int)Math.Round(u.HpMax * HmCol(m, "effect_value") / 100.0) * count);
            if (u.Hp >= u.HpMax) u.ChangeHpDate = r.Now;
            return new ApiReply();
        }

        // Links the signed-in Twitter account; the first link of a user puts the link reward (item
        // group TWITTER_LINK_REWARD_GROUP) in the present box and pushes it as a reward notice (the
        // game's reward modal leads to the box).
        ApiReply HmTwitterLink(ApiRequest r)
        {
            var s = HomeOf(r.User);
            string token = HmStr(r.Action["token"]), secret = HmStr(r.Action["secret"]);
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(secret)) return ApiReply.Error(STATUS_WARNING, "Twitterの認証情報がありません。");
            bool first = s.TwitterToken == null;
            s.TwitterToken = token;
            var reply = new ApiReply();
            if (!first) return reply;
            var items = new JsonArray();
            foreach (var g in Masters.Rows("m_item_group").Where(g => ToInt(g["item_group_id"]) == TWITTER_LINK_REWARD_GROUP))
            {
                items.Add(HmPresentJson(HmAddPresent(s, ToInt(g["item_type"]), ToInt(g["item_id"]), ToInt(g["item_count"]), "Twitter連携報酬", r.Now, 30)));
            }
            if (items.Count > 0)
                reply.Notice = new JsonObject { ["reward"] = new JsonArray(new JsonObject { ["title"] = "Twitter連携", ["message"] = "Twitter連携の報酬を受け取りました。", ["reward"] = items }) };
            return reply;
        }

        // A tweet counts for its mission only from a linked account.
        ApiReply HmTweet(ApiRequest r)
        {
            var s = HomeOf(r.User);
            int id = ToInt(r.Action["tweet_id"]);
            if (s.TwitterToken == null) return ApiReply.Error(STATUS_WARNING, "Twitter連携がされていません。");
            if (!Masters.Rows("m_tweet").Any(t => ToInt(t["tweet_id"]) == id)) return ApiReply.Error(STATUS_WARNING, "ツイートがありません。");
            s.Tweets[id] = r.Now;
            return new ApiReply();
        }
    }
}
