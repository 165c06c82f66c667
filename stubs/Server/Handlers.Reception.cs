// Stand-in for the game's server: the reception (battle/*) API. Customers and their grades come
// from m_battle_customer_param(_special); a battle spends stamina (lost_hp x lost_hp_times) when it
// starts, and its result is checked against the battle in progress, graded by the master's score
// thresholds and rewarded: exp = stamina spent, game coin = score / 10, deck characters' trust +1 a
// grade step. Each common result fills the special-customer gauge by 25 (of 100); when full (the
// result reports it full, the room's next reception data the first encounter), a special customer
// (weighted pick from m_battle_customer_param_special) stays for a day, its satisfaction (current_hp,
// from 0) raised by the scores of the battles against it until it reaches max_hp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        public const int RECEPTION_GAUGE_STEP = 25, RECEPTION_GAUGE_MAX = 100, RECEPTION_SUPPORTERS = 3;
        static readonly string[] GRADES = { "ss", "s", "a", "b", "c", "d", "e" };

        public sealed class ReceptionState
        {
            public float Gauge;
            public bool FirstEncount;
            public JsonObject Special;          // customer_param_id, time_limit, battle_count, current_hp, max_hp
            public JsonObject Battle;           // the battle in progress: customer_param_id, special, lost_hp_times, deck_no
            public readonly Dictionary<int, int> BattleCount = new Dictionary<int, int>();
            public readonly Dictionary<int, int> MaxScore = new Dictionary<int, int>();
            public readonly HashSet<string> Follows = new HashSet<string>();
        }

        readonly Dictionary<UserState, ReceptionState> receptionStates = new Dictionary<UserState, ReceptionState>();

        public ReceptionState Reception(UserState u)
        {
            ReceptionState s;
            if (!receptionStates.TryGetValue(u, out s)) receptionStates[u] = s = new ReceptionState();
            return s;
        }

        void RegisterReceptionHandlers()
        {
            Handlers["battle/list/index"] = BattleList;
            Handlers["battle/supporter/index"] = r => new ApiReply { Action = { ["supporter_list"] = Supporters(r.User) } };
            Handlers["battle/giveup/index"] = BattleGiveUp;
            Handlers["battle/start/index"] = r => BattleStart(r, false);
            Handlers["battle/start/special"] = r => BattleStart(r, true);
            Handlers["battle/start/check"] = r => new ApiReply { Action = { ["end_flg"] = Reception(r.User).Battle != null ? 0 : 1 } };
            Handlers["battle/result/index"] = r => BattleResult(r, false);
            Handlers["battle/result/special"] = r => BattleResult(r, true);
            Handlers["user/follow/request/index"] = FollowRequest;
        }

        // The user's reception state as the room's user data carries it (UserDataPack.SetReceptionData).
        public JsonObject ReceptionJson(UserState u, DateTime now)
        {
            var s = Reception(u);
            if (s.Special != null && DateTime.Parse((string)s.Special["time_limit"]) < now) s.Special = null;
            var j = new JsonObject { ["special_flg"] = s.Special != null ? 1 : 0, ["special_gauge"] = s.Gauge };
            if (s.Special != null) j["special"] = s.Special.DeepClone();
            if (s.FirstEncount) { j["first_encount"] = 1; s.FirstEncount = false; }
            return j;
        }

        static Dictionary<string, JsonNode> RcRow(MasterStore m, string table, int id)
        {
            return m.Rows(table).FirstOrDefault(x => ToInt(x["customer_param_id"]) == id);
        }

        ApiReply BattleList(ApiRequest r)
        {
            var s = Reception(r.User);
            var list = new JsonObject();
            string[] names = { "easy", "normal", "hard" };
            for (int d = 1; d <= 3; d++)
            {
                var arr = new JsonArray();
                foreach (var row in Masters.Rows("m_battle_customer_param").Where(x => ToInt(x["difficulty_id"]) == d))
                {
                    int id = ToInt(row["customer_param_id"]), count;
                    s.BattleCount.TryGetValue(id, out count);
                    arr.Add(new JsonObject { ["customer_param_id"] = id, ["battle_count"] = count, ["current_hp"] = 0, ["max_hp"] = ToInt(row["target_value"]) });
                }
                list[names[d - 1]] = arr;
            }
            return new ApiReply { Action = { ["customer_list"] = list } };
        }

        // Helpers: the other users, then stand-in helpers made from the first cards of m_card.
        public JsonObject Supporters(UserState u)
        {
            var list = new JsonObject();
            var follows = Reception(u).Follows;
            int i = 0;
            foreach (var other in Users.Values.Where(x => x != u).Take(RECEPTION_SUPPORTERS))
            {
                var p = other.ToUserParam(Masters);
                p["is_follow"] = follows.Contains(other.UserId) ? 1 : 0;
                list[(i++).ToString()] = p;
            }
            foreach (var card in Masters.Rows("m_card").Take(RECEPTION_SUPPORTERS - i))
            {
                string id = (900000 + ToInt(card["card_id"])).ToString();
                list[(i++).ToString()] = new JsonObject
                {
                    ["user_id"] = id, ["rank"] = 10, ["nickname"] = "お手伝い" + i, ["comment"] = "", ["main_deck_no"] = 1,
                    ["my_game_id"] = id, ["is_follow"] = follows.Contains(id) ? 1 : 0,
                    ["main_leader_card_id"] = ToInt(card["card_id"]), ["main_leader_card_unique_id"] = ToInt(card["card_id"]),
                    ["main_leader_card_lv"] = 1, ["main_leader_card_is_evolved"] = 0, ["main_leader_card_leader_skill_id"] = 0,
                    ["main_leader_card_action_skill_id"] = 0, ["main_leader_card_illust_type"] = 1, ["main_leader_card_overlimit_count"] = 0,
                    ["main_leader_card_attr_value_red"] = RcCol(card, "min_attr_value_red"),
                    ["main_leader_card_attr_value_blue"] = RcCol(card, "min_attr_value_blue"),
                    ["main_leader_card_attr_value_yellow"] = RcCol(card, "min_attr_value_yellow"),
                };
            }
            return list;
        }

        static double RcDouble(JsonNode n)
        {
            double d;
            return n != null && double.TryParse(n.ToJsonString().Trim('"'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? Math.Max(0, d) : 0;
        }

        static string RcStr(JsonNode n) { return n == null ? null : n.GetValueKind() == System.Text.Json.JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString(); }

        static int RcCol(Dictionary<string, JsonNode> row, string name) { return row.ContainsKey(name) ? ToInt(row[name]) : 0; }

        // The helper's leader card as a user_card row (UserCardData).
        JsonObject SupportCard(JsonObject support)
        {
            string userId = RcStr(support?["user_id"]);
            long uid = support != null ? ToLong(support["main_leader_card_unique_id"]) : 0;
            var owner = Users.Values.FirstOrDefault(x => x.UserId == userId);
            var own = owner?.Table("user_card").FirstOrDefault(c => ToLong(c["card_unique_id"]) == uid);
            if (own != null) return (JsonObject)own.DeepClone();
            var m = Masters.Rows("m_card").FirstOrDefault(c => ToLong(c["card_id"]) == uid) ?? Masters.Rows("m_card").FirstOrDefault();
            if (m == null) return null;
            return new JsonObject
            {
                ["card_unique_id"] = uid, ["user_id"] = userId ?? "0", ["card_id"] = ToInt(m["card_id"]), ["chara_id"] = ToInt(m["chara_id"]),
                ["illust_type"] = 1, ["lv"] = 1, ["exp"] = 0, ["attr_value_red"] = RcCol(m, "min_attr_value_red"),
                ["attr_value_blue"] = RcCol(m, "min_attr_value_blue"), ["attr_value_yellow"] = RcCol(m, "min_attr_value_yellow"),
                ["is_locked"] = 0, ["overlimit_count"] = 0, ["is_evolved"] = 0, ["max_lv"] = RcCol(m, "default_max_lv") > 0 ? RcCol(m, "default_max_lv") : 50,
                ["up_attr_value_red"] = 0, ["up_attr_value_blue"] = 0, ["up_attr_value_yellow"] = 0, ["action_skill_lv"] = 1,
                ["released_panels"] = 0, ["deck_no"] = "0", ["badge_flg"] = 0,
            };
        }

        ApiReply BattleStart(ApiRequest r, bool special)
        {
            var s = Reception(r.User);
            int id = ToInt(r.Action["customer_param_id"]);
            var row = RcRow(Masters, special ? "m_battle_customer_param_special" : "m_battle_customer_param", id);
            if (row == null) return ApiReply.Error(STATUS_WARNING, "お客さまがいません。");
            if (special && (s.Special == null || ToInt(s.Special["customer_param_id"]) != id || DateTime.Parse((string)s.Special["time_limit"]) < r.Now))
                return ApiReply.Error(STATUS_WARNING, "お客さまは退店しました。");
            // A deck with no card is refused before anything is spent.
            var deck = r.User.Table("user_deck").FirstOrDefault(d => ToInt(d["deck_no"]) == ToInt(r.Action["deck_no"]));
            if (deck == null || Enumerable.Range(1, 5).All(i => ToLong(deck["slot_no" + i]) <= 0))
                return ApiReply.Error(STATUS_WARNING, "デッキにカードがセットされていません。");
            int times = Math.Max(1, ToInt(r.Action["lost_hp_times"]));
            int cost = ToInt(row["lost_hp"]) * times;
            bool firstSpecial = special && ToInt(s.Special["battle_count"]) == 0;
            if (!firstSpecial)
            {
                if (r.User.Hp < cost) return ApiReply.Error(STATUS_WARNING, "スタミナが足りません。");
                r.User.Hp -= cost;
            }
            s.Battle = new JsonObject { ["customer_param_id"] = id, ["special"] = special, ["lost_hp"] = firstSpecial ? 0 : cost, ["deck_no"] = ToInt(r.Action["deck_no"]) };
            var reply = new ApiReply();
            var card = SupportCard(r.Action["support_user_data"] as JsonObject);
            if (card != null) reply.Action["support_user_card_data"] = card;
            return reply;
        }

        // The grade whose threshold the score reaches (ss first).
        public static string Grade(int score, Dictionary<string, JsonNode> row)
        {
            foreach (string g in GRADES)
            {
                string col = "score_grade_" + g;
                if (row.ContainsKey(col) && score >= ToInt(row[col])) return g;
            }
            return "e";
        }

        ApiReply BattleResult(ApiRequest r, bool special)
        {
            var u = r.User;
            var s = Reception(u);
            int id = ToInt(r.Action["customer_param_id"]);
            int score = ToInt(r.Action["score"]);
            bool giveUp = ToInt(r.Action["give_up_flg"]) == 1;
            if (s.Battle == null || ToInt(s.Battle["customer_param_id"]) != id || (bool)s.Battle["special"] != special)
                return ApiReply.Error(STATUS_WARNING, "接客中ではありません。");
            var row = RcRow(Masters, special ? "m_battle_customer_param_special" : "m_battle_customer_param", id);
            if (score < 0 || row == null) return ApiReply.Error(STATUS_WARNING, "スコアが不正です。");
            if (giveUp) score = 0;
            int spent = ToInt(s.Battle["lost_hp"]);
            s.Battle = null;

            var a = new JsonObject();
            int count;
            s.BattleCount.TryGetValue(id, out count);
            s.BattleCount[id] = count + 1;
            int max;
            s.MaxScore.TryGetValue(id, out max);
            a["score"] = score;
            a["is_new_max_score"] = score > max ? 1 : 0;
            a["max_score"] = Math.Max(max, score);
            s.MaxScore[id] = Math.Max(max, score);
            a["grade"] = special ? (giveUp ? "e" : "s") : Grade(score, row);
            a["finish_flg"] = 1;
            if (special && s.Special != null)
            {
                int before = ToInt(s.Special["current_hp"]);
                int after = Math.Min(ToInt(s.Special["max_hp"]), before + score);
                a["before_current_hp"] = before;
                a["after_current_hp"] = after;
                s.Special["current_hp"] = after;
                s.Special["battle_count"] = ToInt(s.Special["battle_count"]) + 1;
                bool satisfied = after >= ToInt(s.Special["max_hp"]);
                a["finish_flg"] = satisfied || giveUp ? 1 : 0;
                if (satisfied || giveUp) s.Special = null;
            }
            a["before_encount_gauge"] = s.Gauge;
            if (!special && !giveUp && s.Special == null)
            {
                s.Gauge += RECEPTION_GAUGE_STEP;
            }
            a["after_encount_gauge"] = s.Gauge;
            if (s.Gauge >= RECEPTION_GAUGE_MAX) AppearSpecial(s, r.Now, u);
            if (giveUp) return new ApiReply { Action = a };

            // Rewards: exp for the stamina spent, coins for the score, rank-ups by m_user_rank.
            int beforeRank = u.Rank;
            u.Exp += spent;
            u.GameCoin += score / 10;
            u.Sales.Add(new KeyValuePair<DateTime, int>(r.Now, score / 10));
            foreach (var rank in Masters.Rows("m_user_rank").OrderBy(x => ToInt(x["rank"])))
                if (ToInt(rank["rank"]) > u.Rank && u.Exp >= ToInt(rank["exp"])) { u.Rank = ToInt(rank["rank"]); u.HpMax = ToInt(rank["hp_max"]); u.Hp = Math.Max(u.Hp, u.HpMax); }
            a["now_exp"] = u.Exp;
            a["get_exp"] = spent;
            a["get_game_coin"] = score / 10;
            a["rank_up_data"] = new JsonObject { ["before_rank"] = beforeRank, ["after_rank"] = u.Rank };
            a["get_item_data"] = new JsonArray();
            a["chara_trust_result"] = Trust(u, score, row);
            return new ApiReply { Action = a };
        }

        void AppearSpecial(ReceptionState s, DateTime now, UserState u)
        {
            var rows = Masters.Rows("m_battle_customer_param_special");
            s.Gauge = 0;
            if (rows.Count == 0) return;
            double pick = new Random(int.Parse(u.UserId) * 31 + s.BattleCount.Values.Sum()).NextDouble() * rows.Sum(x => RcDouble(x["weight"]));
            var row = rows[rows.Count - 1];
            foreach (var x in rows) { pick -= RcDouble(x["weight"]); if (pick < 0) { row = x; break; } }
            SpecialArrives(u, ToInt(row["customer_param_id"]), now.AddDays(1));
        }

        // A special customer of m_battle_customer_param_special comes in and stays until timeLimit.
        public void SpecialArrives(UserState u, int customerParamId, DateTime timeLimit)
        {
            var s = Reception(u);
            int hp = ToInt(RcRow(Masters, "m_battle_customer_param_special", customerParamId)["customer_hp"]);
            s.Special = new JsonObject
            {
                ["customer_param_id"] = customerParamId, ["time_limit"] = timeLimit.ToString("yyyy-MM-dd HH:mm:ss"),
                ["battle_count"] = 0, ["current_hp"] = 0, ["max_hp"] = hp,
            };
            s.FirstEncount = true;
        }

        // Each deck character gains trust: 1 point per reached grade step (E = 1 ... SS = 7); the rank
        // follows m_chara_trust_rank when that table is served.
        JsonObject Trust(UserState u, int score, Dictionary<string, JsonNode> row)
        {
            var result = new JsonObject();
            var deck = u.Table("user_deck").FirstOrDefault(d => ToInt(d["deck_no"]) == u.MainDeckNo);
            if (deck == null) return result;
            int gain = GRADES.Length - Array.IndexOf(GRADES, row.ContainsKey("score_grade_ss") ? Grade(score, row) : "s");
            var ranks = Masters.Rows("m_chara_trust_rank");
            for (int i = 1; i <= 5; i++)
            {
                long uid = ToLong(deck["slot_no" + i]);
                var card = u.Table("user_card").FirstOrDefault(c => ToLong(c["card_unique_id"]) == uid);
                if (card == null) continue;
                int charaId = ToInt(card["chara_id"]);
                var chara = u.Table("user_chara").FirstOrDefault(c => ToInt(c["chara_id"]) == charaId);
                if (chara == null || result.ContainsKey(charaId.ToString())) continue;
                int beforeExp = ToInt(chara["trust_exp"]), beforeRank = ToInt(chara["trust_rank"]);
                int afterExp = beforeExp + gain, afterRank = beforeRank;
                foreach (var rk in ranks.Where(x => ToInt(x["chara_id"]) == charaId))
                    if (afterExp >= ToInt(rk["trust_exp"])) afterRank = Math.Max(afterRank, ToInt(rk["trust_rank"]));
                chara["trust_exp"] = afterExp;
                chara["trust_rank"] = afterRank;
                result[charaId.ToString()] = new JsonObject
                {
                    ["chara_id"] = charaId, ["costume_id"] = ToInt(chara["costume_id"]), ["before_trust_exp"] = beforeExp,
                    ["before_trust_rank"] = beforeRank, ["after_trust_exp"] = afterExp, ["after_trust_rank"] = afterRank,
                };
            }
            return result;
        }

        ApiReply BattleGiveUp(ApiRequest r)
        {
            var s = Reception(r.User);
            s.Special = null;
            return new ApiReply { Action = { ["reception"] = ReceptionJson(r.User, r.Now) } };
        }

        ApiReply FollowRequest(ApiRequest r)
        {
            string id = RcStr(r.Action["follow_user_id"]);
            if (id == r.User.UserId) return ApiReply.Error(STATUS_WARNING, "自分はフォローできません。");
            Reception(r.User).Follows.Add(id);
            return new ApiReply();
        }
    }
}
