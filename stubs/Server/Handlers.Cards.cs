// Stand-in for the game's server: the card, character, cocktail road, deck, gacha and shop calls
// (level-up, illustration, gift, deck and room staff edit, gacha list/odds/draw, growth sheet, store purchase),
// each computed from the request, the master tables and the user's state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        const int ITEM_TYPE_CARD = 5, ITEM_TYPE_ITEM = 6;
        const int CONSUME_PAID_CRYSTAL = 1, CONSUME_CRYSTAL = 2, CONSUME_GOLD = 3;

        // The gacha's random source; a test may replace it to fix the draws.
        public Random GachaRandom = new Random(1);

        void RegisterCardsHandlers()
        {
            Handlers["card/levelup/result/index"] = CardLevelUp;
            Handlers["card/illust/change/index"] = CardIllustChange;
            Handlers["chara/gift/index"] = CharaGift;
            Handlers["deck/edit/index"] = DeckEdit;
            Handlers["room/status/change_room_deck"] = RoomDeckChange;
            Handlers["gacha/list/index"] = GachaList;
            Handlers["gacha/list/detail"] = GachaDetail;
            Handlers["gacha/exec/index"] = GachaExec;
            Handlers["panel/panel/get_user_sheet"] = r => SheetReply(r, null);
            Handlers["panel/panel/release_panel"] = ReleasePanel;
            Handlers["shop/transaction/check"] = ShopCheck;
            Handlers["shop/transaction"] = ShopTransaction;
        }

        Dictionary<string, JsonNode> CdRow(string table, string key, long id)
        {
            return Masters.Rows(table).FirstOrDefault(m => m.ContainsKey(key) && ToLong(m[key]) == id);
        }

        static JsonObject CdUserCard(UserState u, long uid)
        {
            return u.Table("user_card").FirstOrDefault(c => ToLong(c["card_unique_id"]) == uid);
        }

        // Cumulative gold to reach a level: max_exp of the rarity × ((lv-1)/(max_lv-1))², rounded to tens.
        public static int LevelCost(int level, int maxLv, int maxExp)
        {
            if (maxLv <= 1) return 0;
            double per = (level - 1.0) / (maxLv - 1.0);
            return (int)(Math.Round(maxExp * per * per / 10.0, MidpointRounding.ToEven) * 10);
        }

        ApiReply CardLevelUp(ApiRequest r)
        {
            var u = r.User;
            var card = CdUserCard(u, ToLong(r.Action["base_card_unique_id"]));
            if (card == null) return ApiReply.Error(STATUS_WARNING, "カードがありません。");
            int count = ToInt(r.Action["lvup_count"]);
            var mst = CdRow("m_card", "card_id", ToInt(card["card_id"]));
            var rarity = CdRow("m_card_rarity", "rarity_id", ToInt(mst["rarity_id"]));
            int mstMaxLv = ToInt(mst["max_lv"]), maxExp = rarity != null ? ToInt(rarity["max_exp"]) : 0;
            int lv = ToInt(card["lv"]), to = lv + count;
            if (count <= 0 || to > ToInt(card["max_lv"])) return ApiReply.Error(STATUS_WARNING, "これ以上レベルを上げられません。");
            int cost = LevelCost(to, mstMaxLv, maxExp) - LevelCost(lv, mstMaxLv, maxExp);
            if (u.GameCoin < cost) return ApiReply.Error(STATUS_WARNING, "ゴールドが足りません。");
            u.GameCoin -= cost;
            card["lv"] = to;
            card["exp"] = LevelCost(to, mstMaxLv, maxExp);
            // Attributes grow in a straight line from the master's minimum at Lv.1 to its maximum at the master's max level.
            foreach (var c in new[] { "red", "blue", "yellow" })
            {
                int min = ToInt(mst["min_attr_value_" + c]), max = ToInt(mst["max_attr_value_" + c]);
                card["attr_value_" + c] = mstMaxLv <= 1 ? min : min + (max - min) * (to - 1) / (mstMaxLv - 1);
            }
            return new ApiReply();
        }

        ApiReply CardIllustChange(ApiRequest r)
        {
            var card = CdUserCard(r.User, ToLong(r.Action["card_unique_id"]));
            int type = ToInt(r.Action["illust_type"]);
            if (card == null || type < 1 || type > 2) return ApiReply.Error(STATUS_WARNING, "イラストを変更できません。");
            // The evolved illustration needs an evolved card.
            if (type == 2 && ToInt(card["is_evolved"]) != 1) return ApiReply.Error(STATUS_WARNING, "覚醒していません。");
            card["illust_type"] = type;
            return new ApiReply();
        }

        static void CdAddItem(UserState u, int itemId, int count)
        {
            var row = u.Table("user_item").FirstOrDefault(i => ToInt(i["item_id"]) == itemId);
            if (row == null) u.Table("user_item").Add(row = new JsonObject { ["user_id"] = u.UserId, ["item_type"] = ITEM_TYPE_ITEM, ["item_id"] = itemId, ["item_count"] = 0 });
            row["item_count"] = ToInt(row["item_count"]) + count;
        }

        static int CdItemCount(UserState u, int itemId)
        {
            var row = u.Table("user_item").FirstOrDefault(i => ToInt(i["item_id"]) == itemId);
            return row == null ? 0 : ToInt(row["item_count"]);
        }

        // Trust exp comes from the gifts' effect_value × count; the rank is the highest whose trust_exp is reached.
        ApiReply CharaGift(ApiRequest r)
        {
            var u = r.User;
            long cuid = ToLong(r.Action["chara_unique_id"]);
            var chara = u.Table("user_chara").FirstOrDefault(c => ToLong(c["chara_unique_id"]) == cuid);
            var gifts = r.Action["gift_item_ids"] as JsonObject;
            if (chara == null || gifts == null || gifts.Count == 0) return ApiReply.Error(STATUS_WARNING, "ギフトを贈れません。");
            int exp = 0;
            foreach (var g in gifts)
            {
                int id = int.Parse(g.Key), n = ToInt(g.Value);
                var mst = CdRow("m_item_consume", "item_consume_id", id);
                if (mst == null || n <= 0 || CdItemCount(u, id) < n) return ApiReply.Error(STATUS_WARNING, "アイテムが足りません。");
                exp += ToInt(mst["effect_value"]) * n;
            }
            foreach (var g in gifts) CdAddItem(u, int.Parse(g.Key), -ToInt(g.Value));
            int total = ToInt(chara["trust_exp"]) + exp, charaId = ToInt(chara["chara_id"]);
            var ranks = Masters.Rows("m_chara_trust_rank").Where(m => ToInt(m["chara_id"]) == charaId).ToList();
            int maxExp = ranks.Count > 0 ? ranks.Max(m => ToInt(m["trust_exp"])) : total;
            total = Math.Min(total, maxExp);
            chara["trust_exp"] = total;
            chara["trust_rank"] = ranks.Where(m => ToInt(m["trust_exp"]) <= total).Select(m => ToInt(m["trust_rank"])).DefaultIfEmpty(1).Max();
            return new ApiReply();
        }

        // card_ids: slot number -> card unique id (-1 = empty); the cards put in the deck record its number.
        ApiReply DeckEdit(ApiRequest r)
        {
            var u = r.User;
            int deckNo = ToInt(r.Action["deck_no"]);
            var deck = u.Table("user_deck").FirstOrDefault(d => ToInt(d["deck_no"]) == deckNo);
            var ids = r.Action["card_ids"] as JsonObject;
            if (deck == null || ids == null) return ApiReply.Error(STATUS_WARNING, "デッキを編集できません。");
            var slots = ids.ToDictionary(kv => int.Parse(kv.Key), kv => ToLong(kv.Value));
            if (deckNo == u.MainDeckNo && slots.ContainsKey(1) && slots[1] <= 0) return ApiReply.Error(STATUS_WARNING, "リーダーは外せません。");
            var refused = SetSlots(u, deck, slots);
            if (refused != null) return refused;
            foreach (var card in u.Table("user_card"))
            {
                long uid = ToLong(card["card_unique_id"]);
                var decks = u.Table("user_deck").Where(d => Enumerable.Range(1, 5).Any(s => ToLong(d["slot_no" + s]) == uid)).Select(d => ToInt(d["deck_no"])).ToList();
                card["deck_no"] = decks.Count > 0 ? string.Join(",", decks) : "0";
            }
            return new ApiReply();
        }

        // The room's staff (user_room_deck of room_id): card_ids as for a deck.
        ApiReply RoomDeckChange(ApiRequest r)
        {
            var u = r.User;
            int roomId = ToInt(r.Action["room_id"]);
            var deck = u.Table("user_room_deck").FirstOrDefault(d => ToInt(d["room_id"]) == roomId);
            var ids = r.Action["card_ids"] as JsonObject;
            if (deck == null || ids == null) return ApiReply.Error(STATUS_WARNING, "シフトを編集できません。");
            return SetSlots(u, deck, ids.ToDictionary(kv => int.Parse(kv.Key), kv => ToLong(kv.Value))) ?? new ApiReply();
        }

        // Puts the cards (slot number -> card unique id, 0 or less = empty) in the deck's slots; a card
        // the user lacks, or one card twice, is refused (the error) and nothing changes.
        ApiReply SetSlots(UserState u, JsonObject deck, Dictionary<int, long> slots)
        {
            if (slots.Values.Any(v => v > 0 && CdUserCard(u, v) == null)) return ApiReply.Error(STATUS_WARNING, "カードがありません。");
            if (slots.Values.Where(v => v > 0).GroupBy(v => v).Any(g => g.Count() > 1)) return ApiReply.Error(STATUS_WARNING, "同じカードは編成できません。");
            foreach (var kv in slots) deck["slot_no" + kv.Key] = kv.Value > 0 ? JsonValue.Create(kv.Value) : null;
            return null;
        }

        // ---- gacha ----

        bool GachaOpen(int gachaId, DateTime now)
        {
            var g = CdRow("m_gacha", "gacha_id", gachaId);
            if (g == null) return false;
            DateTime d;
            if (g["open_date"] != null && DateTime.TryParse((string)g["open_date"], out d) && now < d) return false;
            if (g["close_date"] != null && DateTime.TryParse((string)g["close_date"], out d) && now > d) return false;
            return true;
        }

        static string DrawCountKey(int shopId) { return "gacha_draw_" + shopId; }

        // Draws left today for a shop with a daily limit (limited_count), counted in a per-user table.
        int DrawsLeft(UserState u, Dictionary<string, JsonNode> shop, DateTime now)
        {
            int limit = shop["limited_count"] == null ? 0 : ToInt(shop["limited_count"]);
            if (limit <= 0) return 0;
            var row = u.Table(DrawCountKey(ToInt(shop["gacha_shop_id"]))).FirstOrDefault();
            int used = row != null && (string)row["day"] == now.ToString("yyyy-MM-dd") ? ToInt(row["count"]) : 0;
            return Math.Max(0, limit - used);
        }

        ApiReply GachaList(ApiRequest r)
        {
            var list = new JsonArray();
            foreach (var shop in Masters.Rows("m_gacha_shop").Where(s => GachaOpen(ToInt(s["gacha_id"]), r.Now)))
                list.Add(new JsonObject { ["gacha_shop_id"] = ToInt(shop["gacha_shop_id"]), ["draw_count"] = DrawsLeft(r.User, shop, r.Now) });
            var reply = new ApiReply();
            reply.Action["result"] = list;
            return reply;
        }

        List<Dictionary<string, JsonNode>> Lineup(int gachaId)
        {
            return Masters.Rows("m_gacha_lineup").Where(l => ToInt(l["gacha_id"]) == gachaId && ToInt(l["weight"]) > 0).ToList();
        }

        int LineupRarity(Dictionary<string, JsonNode> l)
        {
            if (ToInt(l["item_type"]) != ITEM_TYPE_CARD) return 0;
            var card = CdRow("m_card", "card_id", ToInt(l["item_id"]));
            return card == null ? 0 : ToInt(card["rarity_id"]);
        }

        // Odds per rarity in percent (key "item" for non-card prizes) and the top rarity's cards with what they bring.
        public JsonObject GachaOdds(int gachaId)
        {
            var lineup = Lineup(gachaId);
            double total = lineup.Sum(l => ToInt(l["weight"]));
            var rarities = new JsonObject();
            foreach (var g in lineup.GroupBy(LineupRarity).OrderBy(g => g.Key))
                rarities[g.Key == 0 ? "item" : g.Key.ToString()] = Math.Round(g.Sum(l => ToInt(l["weight"])) * 100.0 / total, 2);
            var items = new JsonObject();
            foreach (var g in lineup.Where(l => LineupRarity(l) > 0).GroupBy(LineupRarity).OrderBy(g => g.Key))
            {
                var cards = new JsonObject();
                foreach (var l in g)
                {
                    var m = CdRow("m_card", "card_id", ToInt(l["item_id"]));
                    Func<string[], int> any = cols => cols.Any(c => m.ContainsKey(c) && ToInt(m[c]) > 0) ? 1 : 0;
                    cards[ToInt(l["item_id"]).ToString()] = new JsonObject
                    {
                        ["have_costume"] = any(new[] { "costume_id1", "costume_id2" }),
                        ["have_room_item"] = any(new[] { "room_item_id1", "room_item_id2", "room_item_id3" }),
                        ["have_story"] = any(new[] { "episode_id1", "episode_id2", "episode_id3", "episode_id4" }),
                    };
                }
                items[g.Key.ToString()] = cards;
            }
            return new JsonObject { ["rarities"] = rarities, ["items"] = items };
        }

        ApiReply GachaDetail(ApiRequest r)
        {
            int gachaId = ToInt(r.Action["gacha_id"]);
            if (!GachaOpen(gachaId, r.Now)) return ApiReply.Error(STATUS_WARNING, "ガチャが開催されていません。");
            var reply = new ApiReply();
            reply.Action["result"] = GachaOdds(gachaId);
            return reply;
        }

        // Crystals are spent free ones first, then paid ones (paid only for ONLY_PAID_CRYSTAL).
        static bool Spend(UserState u, int consumeType, int amount)
        {
            switch (consumeType)
            {
                case CONSUME_PAID_CRYSTAL:
                    if (u.PaidCoin < amount) return false;
                    u.PaidCoin -= amount;
                    return true;
                case CONSUME_CRYSTAL:
                    if (u.PaidCoin + u.FreePaidCoin < amount) return false;
                    int free = Math.Min(u.FreePaidCoin, amount);
                    u.FreePaidCoin -= free;
                    u.PaidCoin -= amount - free;
                    return true;
                case CONSUME_GOLD:
                    if (u.GameCoin < amount) return false;
                    u.GameCoin -= amount;
                    return true;
            }
            return false;
        }

        ApiReply GachaExec(ApiRequest r)
        {
            var u = r.User;
            var shop = CdRow("m_gacha_shop", "gacha_shop_id", ToInt(r.Action["gacha_shop_id"]));
            if (shop == null || !GachaOpen(ToInt(shop["gacha_id"]), r.Now)) return ApiReply.Error(STATUS_WARNING, "ガチャが開催されていません。");
            int count = ToInt(shop["exec_count"]);
            // A shop with exec_count 0 draws as many times as asked (gold gacha), up to 10.
            if (count == 0) count = Math.Min(10, ToInt(r.Action["exec_count"]));
            if (count <= 0) return ApiReply.Error(STATUS_WARNING, "回数が不正です。");
            int limit = shop["limited_count"] == null ? 0 : ToInt(shop["limited_count"]);
            if (limit > 0 && DrawsLeft(u, shop, r.Now) <= 0) return ApiReply.Error(STATUS_WARNING, "本日の回数上限に達しました。");
            int cost = ToInt(shop["consume_item_num"]) * (ToInt(shop["exec_count"]) == 0 ? count : 1);
            if (!Spend(u, ToInt(shop["consume_item_type"]), cost)) return ApiReply.Error(STATUS_WARNING, "消費アイテムが足りません。");
            if (limit > 0)
            {
                var t = u.Table(DrawCountKey(ToInt(shop["gacha_shop_id"])));
                string day = r.Now.ToString("yyyy-MM-dd");
                if (t.Count == 0 || (string)t[0]["day"] != day) { t.Clear(); t.Add(new JsonObject { ["day"] = day, ["count"] = 0 }); }
                t[0]["count"] = ToInt(t[0]["count"]) + 1;
            }
            var lineup = Lineup(ToInt(shop["gacha_id"]));
            int total = lineup.Sum(l => ToInt(l["weight"]));
            var results = new JsonArray();
            int top = 0;
            for (int i = 0; i < count; i++)
            {
                int pick = GachaRandom.Next(total);
                var prize = lineup.First(l => (pick -= ToInt(l["weight"])) < 0);
                int type = ToInt(prize["item_type"]), id = ToInt(prize["item_id"]);
                int rarity = LineupRarity(prize), icon;
                top = Math.Max(top, rarity);
                if (type == ITEM_TYPE_CARD) icon = GiveCard(u, id);
                else { GiveGroup(u, id); icon = 6; }
                results.Add(new JsonObject
                {
                    ["item_type"] = type, ["item_id"] = id,
                    // Glass: white below SR, red for SR and SSR, rainbow for UR.
                    ["glass_effect_type"] = rarity >= 5 ? 3 : rarity >= 3 ? 2 : 1,
                    ["icon_status"] = icon,
                });
            }
            var reply = new ApiReply();
            reply.Action["door_effect_type"] = top >= 5 ? 3 : top >= 3 ? 2 : 1;
            reply.Action["result"] = results;
            return reply;
        }

        // An item prize is an item group (m_item_group): each of its rows is given (items, free crystals, gold).
        void GiveGroup(UserState u, int groupId)
        {
            foreach (var g in Masters.Rows("m_item_group").Where(g => ToInt(g["item_group_id"]) == groupId))
            {
                int n = ToInt(g["item_count"]);
                switch (ToInt(g["item_type"]))
                {
                    case ITEM_TYPE_ITEM: CdAddItem(u, ToInt(g["item_id"]), n); break;
                    case 2: u.FreePaidCoin += n; break;
                    case 3: u.GameCoin += n; break;
                }
            }
        }

        // A card the user lacks comes as a new card (icon 1, new); one already held raises its
        // limit break by one, up to 4 (icons 2-5).
        int GiveCard(UserState u, int cardId)
        {
            var held = u.Table("user_card").FirstOrDefault(c => ToInt(c["card_id"]) == cardId);
            if (held != null)
            {
                int over = Math.Min(4, ToInt(held["overlimit_count"]) + 1);
                held["overlimit_count"] = over;
                return 1 + over;
            }
            var m = CdRow("m_card", "card_id", cardId);
            u.Table("user_card").Add(new JsonObject
            {
                ["card_unique_id"] = u.NextUniqueId++, ["user_id"] = u.UserId, ["card_id"] = cardId, ["chara_id"] = ToInt(m["chara_id"]),
                ["illust_type"] = 1, ["lv"] = 1, ["exp"] = 0,
                ["attr_value_red"] = ToInt(m["min_attr_value_red"]), ["attr_value_blue"] = ToInt(m["min_attr_value_blue"]),
                ["attr_value_yellow"] = ToInt(m["min_attr_value_yellow"]), ["is_locked"] = 0, ["overlimit_count"] = 0,
                ["is_evolved"] = 0, ["max_lv"] = ToInt(m["default_max_lv"]),
                ["up_attr_value_red"] = 0, ["up_attr_value_blue"] = 0, ["up_attr_value_yellow"] = 0,
                ["action_skill_lv"] = 1, ["released_panels"] = 0, ["deck_no"] = "0", ["badge_flg"] = 1,
            });
            return 1;
        }

        // ---- cocktail road ----

        List<int> CardSheets(int cardId)
        {
            var card = CdRow("m_card", "card_id", cardId);
            var grow = card == null ? null : CdRow("m_grow_panel", "grow_panel_id", ToInt(card["grow_panel_id"]));
            if (grow == null) return new List<int>();
            return Enumerable.Range(1, 5).Select(i => ToInt(grow["sheet" + i])).Where(id => id > 0).ToList();
        }

        // Slot number (1-16) -> panel master row, for the slots that hold a panel.
        Dictionary<int, Dictionary<string, JsonNode>> SheetPanels(int sheetId)
        {
            var sheet = CdRow("m_sheet", "sheet_id", sheetId);
            var panels = new Dictionary<int, Dictionary<string, JsonNode>>();
            if (sheet == null) return panels;
            for (int i = 1; i <= 16; i++)
            {
                int pid = sheet.ContainsKey("panel" + i) ? ToInt(sheet["panel" + i]) : 0;
                var p = pid > 0 ? CdRow("m_panel", "panel_id", pid) : null;
                if (p != null) panels[i] = p;
            }
            return panels;
        }

        static List<int> Released(UserState u, long cardUid, int sheetId)
        {
            return u.Table("user_card_panel").Where(p => ToLong(p["card_unique_id"]) == cardUid && ToInt(p["sheet_id"]) == sheetId)
                .Select(p => ToInt(p["panel_index"])).OrderBy(i => i).ToList();
        }

        // The first sheet not yet complete is in progress (2), those before it complete (3), the rest locked (1).
        public Dictionary<int, int> SheetStatuses(UserState u, JsonObject card)
        {
            var result = new Dictionary<int, int>();
            bool current = false;
            foreach (int sheetId in CardSheets(ToInt(card["card_id"])))
            {
                bool complete = Released(u, ToLong(card["card_unique_id"]), sheetId).Count >= SheetPanels(sheetId).Count;
                result[sheetId] = current ? 1 : complete ? 3 : 2;
                if (!complete) current = true;
            }
            return result;
        }

        ApiReply SheetReply(ApiRequest r, ApiReply reply)
        {
            var card = CdUserCard(r.User, ToLong(r.Action["card_unique_id"]));
            if (card == null) return ApiReply.Error(STATUS_WARNING, "カードがありません。");
            var sheets = new JsonObject();
            foreach (var s in SheetStatuses(r.User, card))
                sheets[s.Key.ToString()] = new JsonObject
                {
                    ["status"] = s.Value.ToString(),
                    ["release_panels"] = new JsonArray(Released(r.User, ToLong(card["card_unique_id"]), s.Key).Select(i => (JsonNode)new JsonObject { ["panel_index"] = i }).ToArray()),
                };
            reply = reply ?? new ApiReply();
            reply.Action["sheet_data"] = new JsonObject { ["sheet"] = sheets };
            return reply;
        }

        static IEnumerable<Dictionary<string, JsonNode>> Conditions(MasterStore m, string ids, int type)
        {
            foreach (var id in (ids ?? "").Split(',').Where(s => s.Trim().Length > 0))
            {
                var c = m.Rows("m_panel_condition").FirstOrDefault(x => ToInt(x["panel_condition_id"]) == int.Parse(id));
                if (c != null && ToInt(c["condition_type"]) == type) yield return c;
            }
        }

        // A panel of the sheet in progress opens when the card's level meets its lock condition and
        // either its items (is_special 0) or its crystals (is_special 1) are there; both are spent.
        ApiReply ReleasePanel(ApiRequest r)
        {
            var u = r.User;
            var card = CdUserCard(u, ToLong(r.Action["card_unique_id"]));
            if (card == null) return ApiReply.Error(STATUS_WARNING, "カードがありません。");
            int sheetId = ToInt(r.Action["sheet_id"]), index = ToInt(r.Action["panel_index"]);
            bool special = ToInt(r.Action["is_special"]) == 1;
            int status;
            if (!SheetStatuses(u, card).TryGetValue(sheetId, out status) || status != 2) return ApiReply.Error(STATUS_WARNING, "このシートは解放できません。");
            Dictionary<string, JsonNode> panel;
            long cuid = ToLong(card["card_unique_id"]);
            if (!SheetPanels(sheetId).TryGetValue(index, out panel) || Released(u, cuid, sheetId).Contains(index)) return ApiReply.Error(STATUS_WARNING, "このパネルは解放できません。");
            foreach (var lv in Conditions(Masters, (string)panel["lock_release_condition_id"], 1))
                if (ToInt(card["lv"]) < ToInt(lv["condition_value"])) return ApiReply.Error(STATUS_WARNING, string.Format("Lv.{0}になる必要があります", ToInt(lv["condition_value"])));
            var needs = Conditions(Masters, (string)panel["effect_condition_ids"], 2).ToList();
            if (special)
            {
                if (!Spend(u, CONSUME_CRYSTAL, ToInt(panel["release_stone_value"]))) return ApiReply.Error(STATUS_WARNING, "クリスタルが足りません。");
            }
            else
            {
                if (needs.Any(n => CdItemCount(u, ToInt(n["condition_target_id"])) < ToInt(n["condition_value"]))) return ApiReply.Error(STATUS_WARNING, "アイテムが足りません。");
                foreach (var n in needs) CdAddItem(u, ToInt(n["condition_target_id"]), -ToInt(n["condition_value"]));
            }
            u.Table("user_card_panel").Add(new JsonObject { ["card_unique_id"] = cuid, ["sheet_id"] = sheetId, ["panel_index"] = index });
            card["released_panels"] = ToInt(card["released_panels"]) + 1;
            var effect = CdRow("m_panel_effect", "panel_effect_id", ToInt(panel["panel_effect_ids"]));
            int effectType = effect == null ? 0 : ToInt(effect["panel_effect_type"]);
            if (effectType >= 1 && effectType <= 3)
            {
                string col = "up_attr_value_" + new[] { "red", "blue", "yellow" }[effectType - 1];
                card[col] = ToInt(card[col]) + ToInt(effect["panel_effect_value"]);
            }
            else if (effectType == 8) card["is_evolved"] = 1;
            else if (effectType == 7) GrantCostume(u, ToInt(card["chara_id"]), ToInt(CdRow("m_card", "card_id", ToInt(card["card_id"]))["costume_id" + ToInt(effect["panel_effect_value"])]));
            return SheetReply(r, null);
        }

        // A costume panel gives the character the card's costume in that slot (costume_id1, costume_id2).
        static void GrantCostume(UserState u, int charaId, int costumeId)
        {
            if (costumeId > 0 && !u.Table("user_chara_costume").Any(c => ToInt(c["costume_id"]) == costumeId)) u.AddCostume(charaId, costumeId, 1);
        }

        // ---- shop ----

        ApiReply ShopCheck(ApiRequest r)
        {
            string product = (string)r.Action["product_id"];
            if (CdRowS("m_shop", "product_id", product) == null) return ApiReply.Error(STATUS_WARNING, "商品がありません。");
            return new ApiReply();
        }

        Dictionary<string, JsonNode> CdRowS(string table, string key, string value)
        {
            return Masters.Rows(table).FirstOrDefault(m => m.ContainsKey(key) && (string)m[key] == value);
        }

        // Crystals are granted for a store receipt (the store stand-in's JSON: TransactionID, Payload =
        // product id) whose transaction was not used before (the game sends an empty transaction_id).
        ApiReply ShopTransaction(ApiRequest r)
        {
            JsonObject receipt = null;
            try { receipt = JsonNode.Parse(Uri.UnescapeDataString((string)r.Action["receipt"] ?? "")) as JsonObject; }
            catch (System.Text.Json.JsonException) { }
            string product = receipt != null && receipt["Payload"] is JsonValue ? (string)receipt["Payload"] : null;
            var mst = product != null ? CdRowS("m_shop", "product_id", product) : null;
            string tid = receipt != null && receipt["TransactionID"] is JsonValue ? (string)receipt["TransactionID"] : null;
            var used = r.User.Table("shop_transaction");
            if (string.IsNullOrEmpty(tid) || mst == null)
                return ApiReply.Error(STATUS_WARNING, "購入が確認できませんでした。");
            if (used.Any(t => (string)t["transaction_id"] == tid)) return ApiReply.Error(STATUS_WARNING, "この購入は処理済みです。");
            used.Add(new JsonObject { ["transaction_id"] = tid, ["product_id"] = product });
            r.User.PaidCoin += ToInt(mst["quantity"]);
            r.User.FreePaidCoin += ToInt(mst["free_quantity"]);
            return new ApiReply();
        }
    }
}
