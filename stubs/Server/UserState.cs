// Stand-in for the game's server: one user's state while the server runs (user_param values and
// the user_* tables as rows), made for a new uuid from the master data the server serves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class UserState
    {
        public string UserId;
        public string Uuid;
        public string AuthKey;
        public string Nickname = "ゲスト";
        public string Comment = "";
        public int Rank = 1, Exp, GameCoin = 1000, PaidCoin, FreePaidCoin = 100, Hp = 30, HpMax = 30;
        public DateTime ChangeHpDate;
        public int TutorialStep;
        public int MainDeckNo = 1, MainRoomId = 1;
        public long NextUniqueId = 1;
        // Login bonus progress: days counted per login bonus id, and the last day a bonus was given.
        public readonly Dictionary<int, int> LoginBonusDays = new Dictionary<int, int>();
        public DateTime? LastLoginBonusDay;
        // The bar's sales (reception results, collected orders) as they were made, and when the own
        // room was last entered (the day's sales are reckoned from it).
        public readonly List<KeyValuePair<DateTime, int>> Sales = new List<KeyValuePair<DateTime, int>>();
        public DateTime? LastRoomEntry;
        // The user_* tables as rows (column name -> value), by table name.
        public readonly Dictionary<string, List<JsonObject>> Tables = new Dictionary<string, List<JsonObject>>();

        public List<JsonObject> Table(string name)
        {
            List<JsonObject> rows;
            if (!Tables.TryGetValue(name, out rows)) Tables[name] = rows = new List<JsonObject>();
            return rows;
        }

        public JsonArray TableJson(string name)
        {
            return new JsonArray(Table(name).Select(r => r.DeepClone()).ToArray());
        }

        public static UserState Create(int id, string uuid, MasterStore masters, int tutorialStep, DateTime now)
        {
            var u = new UserState { UserId = id.ToString(), Uuid = uuid, TutorialStep = tutorialStep, ChangeHpDate = now };
            foreach (var m in masters.Rows("m_chara"))
            {
                u.Table("user_chara").Add(new JsonObject
                {
                    ["user_id"] = u.UserId, ["chara_id"] = GameServer.ToInt(m["chara_id"]), ["chara_unique_id"] = u.NextUniqueId++,
                    ["costume_id"] = FirstCostume(masters, GameServer.ToInt(m["chara_id"])), ["trust_exp"] = 0, ["trust_rank"] = 1,
                });
                // Each character owns its first costume.
                u.AddCostume(GameServer.ToInt(m["chara_id"]), FirstCostume(masters, GameServer.ToInt(m["chara_id"])), 0);
            }
            // A starting hand: the first five cards of the master, all in deck 1.
            var starter = new List<long>();
            foreach (var m in masters.Rows("m_card").Take(5))
            {
                long uid = u.NextUniqueId++;
                starter.Add(uid);
                u.Table("user_card").Add(new JsonObject
                {
                    ["card_unique_id"] = uid, ["user_id"] = u.UserId, ["card_id"] = GameServer.ToInt(m["card_id"]),
                    ["chara_id"] = GameServer.ToInt(m["chara_id"]), ["illust_type"] = 1, ["lv"] = 1, ["exp"] = 0,
                    ["attr_value_red"] = Col(m, "min_attr_value_red"), ["attr_value_blue"] = Col(m, "min_attr_value_blue"),
                    ["attr_value_yellow"] = Col(m, "min_attr_value_yellow"), ["is_locked"] = 0, ["overlimit_count"] = 0,
                    ["is_evolved"] = 0, ["max_lv"] = m.ContainsKey("default_max_lv") ? GameServer.ToInt(m["default_max_lv"]) : 50,
                    ["up_attr_value_red"] = 0, ["up_attr_value_blue"] = 0, ["up_attr_value_yellow"] = 0,
                    ["action_skill_lv"] = 1, ["released_panels"] = 0, ["deck_no"] = "1", ["badge_flg"] = 0,
                });
            }
            for (int d = 1; d <= 5; d++)
            {
                var deck = new JsonObject { ["id"] = d, ["user_id"] = u.UserId, ["deck_no"] = d, ["name"] = "デッキ" + d };
                for (int s = 1; s <= 5; s++) deck["slot_no" + s] = d == 1 && s <= starter.Count ? JsonValue.Create(starter[s - 1]) : null;
                u.Table("user_deck").Add(deck);
            }
            var roomDeck = new JsonObject { ["id"] = 1, ["user_id"] = u.UserId, ["room_id"] = u.MainRoomId };
            // The bar opens with the starter cards on its staff, as deck 1 holds them.
            for (int s = 1; s <= 5; s++) roomDeck["slot_no" + s] = s <= starter.Count ? JsonValue.Create(starter[s - 1]) : null;
            u.Table("user_room_deck").Add(roomDeck);
            foreach (var t in new[] { "user_item", "user_chara_voice", "user_chara_costume", "user_chara_radio", "user_story_main_episode",
                                      "user_story_chara_episode", "user_story_event_episode", "user_photo" })
                u.Table(t);
            return u;
        }

        // A costume the character owns (user_chara_costume); badge 1 marks it as new.
        public void AddCostume(int charaId, int costumeId, int badge)
        {
            Table("user_chara_costume").Add(new JsonObject
            {
                ["user_chara_costume_id"] = NextUniqueId++, ["user_id"] = UserId, ["chara_id"] = charaId, ["costume_id"] = costumeId, ["badge_flg"] = badge,
            });
        }

        // A character starts in its first costume (the lowest m_chara_costume id of that character).
        static int FirstCostume(MasterStore masters, int charaId)
        {
            return masters.Rows("m_chara_costume").Where(r => GameServer.ToInt(r["chara_id"]) == charaId)
                .Select(r => GameServer.ToInt(r["chara_costume_id"])).DefaultIfEmpty(0).Min();
        }

        static int Col(Dictionary<string, JsonNode> row, string name)
        {
            return row.ContainsKey(name) ? GameServer.ToInt(row[name]) : 0;
        }

        JsonObject LeaderCard()
        {
            var deck = Table("user_deck").FirstOrDefault(d => GameServer.ToInt(d["deck_no"]) == MainDeckNo);
            long uid = deck != null ? GameServer.ToLong(deck["slot_no1"]) : 0;
            return Table("user_card").FirstOrDefault(c => GameServer.ToLong(c["card_unique_id"]) == uid);
        }

        // common.user_data.user_param, as UserParamData.SetData reads it.
        public JsonObject ToUserParam(MasterStore masters)
        {
            var leader = LeaderCard();
            Func<string, JsonNode> l = k => leader != null && leader[k] != null ? leader[k].DeepClone() : JsonValue.Create(0);
            return new JsonObject
            {
                ["user_id"] = UserId, ["rank"] = Rank, ["nickname"] = Nickname, ["comment"] = Comment, ["main_deck_no"] = MainDeckNo,
                ["my_game_id"] = (100000000 + int.Parse(UserId)).ToString(), ["exp"] = Exp, ["title"] = "",
                ["game_coin"] = GameCoin, ["paid_coin"] = PaidCoin, ["free_paid_coin"] = FreePaidCoin,
                ["hp"] = Hp, ["hp_max"] = HpMax, ["change_hp_date"] = ChangeHpDate.ToString("yyyy-MM-dd HH:mm:ss"),
                ["profile_set_flg"] = 1, ["is_start_dash"] = 0, ["episode"] = 0,
                ["room_storage_count"] = 0, ["room_storage_count_max"] = 100, ["main_room_id"] = MainRoomId,
                ["story_name"] = Nickname, ["room_name"] = "", ["room_plate_id"] = 1, ["birthday"] = 0,
                ["tutorial_step"] = TutorialStep,
                ["main_leader_card_id"] = l("card_id"), ["main_leader_card_unique_id"] = l("card_unique_id"),
                ["main_leader_card_lv"] = l("lv"), ["main_leader_card_is_evolved"] = l("is_evolved"),
                ["main_leader_card_leader_skill_id"] = 0, ["main_leader_card_action_skill_id"] = 0,
                ["main_leader_card_attr_value_red"] = l("attr_value_red"), ["main_leader_card_attr_value_blue"] = l("attr_value_blue"),
                ["main_leader_card_attr_value_yellow"] = l("attr_value_yellow"), ["main_leader_card_illust_type"] = leader != null ? l("illust_type") : JsonValue.Create(1),
                ["main_leader_card_overlimit_count"] = l("overlimit_count"),
            };
        }
    }
}
