// Stand-in for the game's server: the room API (room/status, room/shop, room/favorite). The room lives
// in the user's tables user_room_status, user_room, user_room_item, and the presets in
// user_room_favorite / user_room_favorite_item, all made on first use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        // The first room: size, the floor, wall and background items, and a bar counter and a stool
        // placed in it (room_item_id, x, z).
        public const int ROOM_WIDTH = 6, ROOM_HEIGHT = 4, ROOM_DEPTH = 6;
        static readonly long[] FIRST_ROOM_ITEMS = { 1, 2, 3 };
        static readonly int[][] FIRST_ROOM_FURNITURE = { new[] { 1001, 1, 1 }, new[] { 1003, 2, 3 } };
        const int ORDER_STAMINA = 5, ORDER_SALES = 100, ROOM_EXTEND_STEP = 2;
        // The draws of job-object rewards the server makes (seeded, so a run repeats).
        readonly Random JobRandom = new Random(1);

        void RegisterRoomHandlers()
        {
            Room("room/status/get_user_room", r => DailySales(r.User, r.Now, RoomData(r.User, r.User, r.Now)));
            Room("room/status/update_room", r => new ApiReply());
            Room("room/status/visit_other_room", VisitOtherRoom);
            Room("room/status/get_visit_list", VisitList);
            Room("room/shop/purchase_shop_item", PurchaseShopItem);
            Room("room/shop/sell_shop_item", SellShopItem);
            Room("room/status/extend_capacity", ExtendCapacity);
            Room("room/status/create_default_set", CreateDefaultSet);
            Room("room/status/save_job_object", SaveJobObject);
            Room("room/status/up_chara_trust", UpCharaTrust);
            Room("room/status/change_avatar", ChangeAvatar);
            Room("room/status/act_order", ActOrder);
            Room("room/status/get_ordered_history", OrderedHistory);
            Room("room/status/collect_order_sales", CollectOrderSales);
            Room("room/favorite/get_favorite_room", r => Favorites(r.User));
            Room("room/favorite/save_favorite_room", SaveFavoriteRoom);
            Room("room/favorite/read_favorite_room", ReadFavoriteRoom);
            Room("room/favorite/edit_favorite_room_name", EditFavoriteRoomName);
        }

        // Every room call may carry the pending furniture changes (room_change) and the radio colour;
        // they are applied first and the reply says so with change_result and room_common.
        void Room(string cmd, Func<ApiRequest, ApiReply> handler)
        {
            Handlers[cmd] = r =>
            {
                EnsureRoom(r.User, r.Now);
                bool changed = ApplyRoomChange(r);
                var reply = handler(r);
                if (reply.Status != STATUS_OK) return reply;
                if (changed) reply.Action["change_result"] = 1;
                var status = RoomStatus(r.User);
                reply.Action["room_common"] = new JsonArray(new JsonObject
                {
                    ["order_remain"] = Math.Max(0, MaxOrderCount() - ToInt(status["order_count"])), ["room_story_id"] = RoomStoryId(r.User),
                });
                return reply;
            };
        }

        public void EnsureRoom(UserState u, DateTime now)
        {
            if (u == null || u.Table("user_room_status").Count > 0) return;
            u.Table("user_room_status").Add(new JsonObject
            {
                ["user_room_status_id"] = 1, ["user_id"] = int.Parse(u.UserId), ["main_room_id"] = u.MainRoomId, ["box_count"] = 0,
                ["favorite_count"] = 1, ["daily_sales_max"] = 0, ["radio_color"] = "#FFFFFF", ["is_already_ordered"] = 0,
                ["order_count"] = 0, ["order_sales"] = 0, ["order_day"] = now.Date.ToString("yyyy-MM-dd"),
            });
            u.Table("user_room").Add(new JsonObject
            {
                ["user_room_id"] = u.MainRoomId, ["user_id"] = int.Parse(u.UserId), ["room_name"] = "",
                ["width"] = ROOM_WIDTH, ["height"] = ROOM_HEIGHT, ["depth"] = ROOM_DEPTH, ["extend_count"] = 0,
            });
            foreach (var id in FIRST_ROOM_ITEMS) AddRoomItem(u, id, u.MainRoomId, 0, 0, 0, 0, now);
            foreach (var f in FIRST_ROOM_FURNITURE) AddRoomItem(u, f[0], u.MainRoomId, f[1], 0, f[2], 0, now);
            // Staff: an empty room deck takes the cards of the main deck.
            var roomDeck = u.Table("user_room_deck").FirstOrDefault(d => ToInt(d["room_id"]) == u.MainRoomId);
            var mainDeck = u.Table("user_deck").FirstOrDefault(d => ToInt(d["deck_no"]) == u.MainDeckNo);
            if (roomDeck != null && mainDeck != null && Enumerable.Range(1, 5).All(i => roomDeck["slot_no" + i] == null))
                for (int i = 1; i <= 5; i++) roomDeck["slot_no" + i] = mainDeck["slot_no" + i]?.DeepClone();
            u.Table("user_room_favorite");
            u.Table("user_room_favorite_item");
        }

        // The bar story offered in the room: the first m_room_story row whose characters all work in the
        // main room, whose episode is not read to the end yet and whose release_condition holds
        // (NO_CONDITION or empty, or {"chara_episode":{"episode":id}} read to the end); else 0.
        int RoomStoryId(UserState u)
        {
            var deck = u.Table("user_room_deck").FirstOrDefault(d => ToInt(d["room_id"]) == u.MainRoomId);
            var staff = new HashSet<int>();
            for (int i = 1; deck != null && i <= 5; i++)
            {
                var card = deck["slot_no" + i] == null ? null : u.Table("user_card").FirstOrDefault(c => ToLong(c["card_unique_id"]) == ToLong(deck["slot_no" + i]));
                if (card != null) staff.Add(ToInt(card["chara_id"]));
            }
            foreach (var row in Masters.Rows("m_room_story"))
            {
                if (!Enumerable.Range(1, 5).Select(i => ToInt(row["avatar_id" + i])).Where(id => id > 0).All(staff.Contains)) continue;
                if (EpisodeStatus(u, CharaEpisode.UserTable, ToInt(row["chara_episode_id"])) == EPISODE_CLEARD) continue;
                string condition = (string)row["release_condition"];
                if (string.IsNullOrEmpty(condition) || condition == "NO_CONDITION"
                    || u.Table(CharaEpisode.UserTable).Any(e => ToInt(e["status"]) == EPISODE_CLEARD && ReleasedBy(condition, CharaEpisode.ConditionKey, ToInt(e["chara_episode_id"]))))
                {
                    // Offering the story opens its character episode (its own condition is the room's).
                    int episode = ToInt(row["chara_episode_id"]);
                    if (EpisodeStatus(u, CharaEpisode.UserTable, episode) == EPISODE_NOT_OPEN) SetEpisodeStatus(u, CharaEpisode, episode, EPISODE_UNREAD);
                    return ToInt(row["room_story_id"]);
                }
            }
            return 0;
        }

        static JsonObject RoomStatus(UserState u) { return u.Table("user_room_status")[0]; }
        static JsonObject MainRoom(UserState u) { return u.Table("user_room").First(x => ToInt(x["user_room_id"]) == u.MainRoomId); }
        int MaxOrderCount() { return ConfigInt("MAX_ORDER_COUNT", 3); }

        int ConfigInt(string key, int fallback)
        {
            var row = Masters.Rows("m_config").FirstOrDefault(c => (string)c["config_key"] == key);
            return row != null ? ToInt(row["config_value"]) : fallback;
        }

        // Room items are numbered in their own table's sequence.
        static long NextRoomItemId(UserState u)
        {
            return u.Table("user_room_item").Select(x => ToLong(x["user_room_item_id"])).DefaultIfEmpty(0).Max() + 1;
        }

        JsonObject AddRoomItem(UserState u, long roomItemId, int roomId, int x, int y, int z, int direction, DateTime now)
        {
            string time = now.ToString("yyyy-MM-dd HH:mm:ss");
            var row = new JsonObject
            {
                ["user_room_item_id"] = NextRoomItemId(u), ["room_item_id"] = roomItemId, ["room_id"] = roomId,
                ["x"] = x, ["y"] = y, ["z"] = z, ["item_direction"] = direction, ["is_storaged"] = roomId == -1 ? 1 : 0,
                ["is_locked"] = 0, ["created_at"] = time, ["updated_at"] = time,
            };
            u.Table("user_room_item").Add(row);
            return row;
        }

        static int StorageCount(UserState u) { return u.Table("user_room_item").Count(x => ToInt(x["is_storaged"]) == 1); }

        // Storage slots: the first amount plus one step per extension (m_config).
        int StorageMax(UserState u)
        {
            return ConfigInt("INITIAL_STORAGE", 100) + ToInt(RoomStatus(u)["box_count"]) * ConfigInt("EXTENSION_COUNT_REPOSITORY", 10);
        }

        // room_change: [{user_room_item_id, room_id, room_item_id, x, y, z, item_direction, is_locked}]; rows of
        // items the user does not own are skipped. radio_color: "#RRGGBB".
        bool ApplyRoomChange(ApiRequest r)
        {
            bool changed = false;
            string json = (string)r.Action["room_change"];
            if (!string.IsNullOrEmpty(json))
            {
                var items = r.User.Table("user_room_item");
                foreach (var node in JsonNode.Parse(json).AsArray())
                {
                    long id = ToLong(node["user_room_item_id"]);
                    var row = items.FirstOrDefault(x => ToLong(x["user_room_item_id"]) == id);
                    if (row == null) continue;
                    int roomId = ToInt(node["room_id"]);
                    row["room_id"] = roomId;
                    row["is_storaged"] = roomId == -1 ? 1 : 0;
                    foreach (var k in new[] { "x", "y", "z", "item_direction", "is_locked" }) row[k] = ToInt(node[k]);
                    row["updated_at"] = r.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                changed = true;
            }
            string color = (string)r.Action["radio_color"];
            if (!string.IsNullOrEmpty(color))
            {
                RoomStatus(r.User)["radio_color"] = color;
                changed = true;
            }
            return changed;
        }

        // What get_user_room and visit_other_room answer: the owner's room tables and staff.
        ApiReply RoomData(UserState owner, UserState viewer, DateTime now)
        {
            var reply = new ApiReply();
            var status = RoomStatus(owner);
            var data = new JsonObject
            {
                ["user_room_status"] = owner.TableJson("user_room_status"),
                ["user_room"] = owner.TableJson("user_room"),
                ["user_room_deck"] = owner.TableJson("user_room_deck"),
                ["user_card"] = owner.TableJson("user_card"),
                ["user_chara"] = owner.TableJson("user_chara"),
                ["user_room_item"] = owner.TableJson("user_room_item"),
                ["user_param"] = owner.ToUserParam(Masters),
                // Orders taken and not collected yet: each brought ORDER_SALES coins.
                ["order_sales_count"] = ToInt(status["order_sales"]) / ORDER_SALES,
                ["recent_order"] = owner.Table("user_room_order").Count,
            };
            var counts = new JsonObject();
            foreach (var g in owner.Table("user_room_item").GroupBy(x => ToLong(x["room_item_id"])))
                counts[g.Key.ToString()] = g.Count();
            data["item_count"] = counts;
            // The own bar's reception: the special customer's gauge and the one waiting, if any.
            if (owner == viewer) data["reception"] = ReceptionJson(owner, now);
            if (owner != viewer)
            {
                var viewerStatus = RoomStatus(viewer);
                bool ordered = viewer.Table("user_room_order_sent").Any(o => (string)o["target_user_id"] == owner.UserId && (string)o["day"] == now.Date.ToString("yyyy-MM-dd"));
                data["user_room_status"][0]["is_already_ordered"] = ordered ? 1 : 0;
            }
            reply.Action["user_data"] = data;
            return reply;
        }

        // The day's sales (daily_sales), given on entering the own room when it was last entered on
        // an earlier day: what the bar made since then; above the best day so far it is a new record.
        ApiReply DailySales(UserState u, DateTime now, ApiReply reply)
        {
            var last = u.LastRoomEntry;
            u.LastRoomEntry = now;
            if (last == null || last.Value.Date >= now.Date) return reply;
            int total = u.Sales.Where(s => s.Key > last.Value).Sum(s => s.Value);
            var status = RoomStatus(u);
            bool record = total > ToInt(status["daily_sales_max"]);
            if (record) status["daily_sales_max"] = total;
            reply.Action["user_data"]["daily_sales"] = new JsonObject { ["new_record_flg"] = record ? 1 : 0, ["total_sales"] = total };
            return reply;
        }

        static string Str(JsonNode n)
        {
            if (n == null) return null;
            return n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
        }

        UserState UserById(string userId)
        {
            return Users.Values.FirstOrDefault(x => x.UserId == userId);
        }

        ApiReply VisitOtherRoom(ApiRequest r)
        {
            var owner = UserById(Str(r.Action["target_user_id"]));
            if (owner == null) return ApiReply.Error(STATUS_WARNING, "ユーザーが見つかりません。");
            EnsureRoom(owner, r.Now);
            return RoomData(owner, r.User, r.Now);
        }

        JsonObject Profile(UserState u)
        {
            return u.ToUserParam(Masters);
        }

        // follow: nobody is followed on this server; random: every other user, newest first.
        ApiReply VisitList(ApiRequest r)
        {
            var random = new JsonArray(Users.Values.Where(x => x != r.User).OrderByDescending(x => int.Parse(x.UserId)).Take(10)
                .Select(x => (JsonNode)Profile(x)).ToArray());
            var reply = new ApiReply();
            reply.Action["user_data"] = new JsonObject { ["follow"] = new JsonArray(), ["random"] = random };
            return reply;
        }

        // The price of a shop item at a time: the regular price, less the discount of a sale of its
        // shop running then (a period sale inside its dates, a weekly sale on its day of the week),
        // rounded half to even as the client does.
        public int ShopItemPrice(Dictionary<string, JsonNode> shopItem, DateTime now)
        {
            int price = ToInt(shopItem["price"]);
            var shop = Masters.Rows("m_room_shop").FirstOrDefault(s => ToInt(s["room_shop_id"]) == ToInt(shopItem["room_shop_id"]));
            string saleIds = shop != null && shop.ContainsKey("room_sale_ids") && shop["room_sale_ids"] != null ? (string)shop["room_sale_ids"] : null;
            if (string.IsNullOrEmpty(saleIds)) return price;
            var ids = saleIds.Split(',').Select(x => int.Parse(x.Trim())).ToList();
            foreach (var sale in Masters.Rows("m_room_sale").Where(x => ids.Contains(ToInt(x["room_sale_id"]))))
            {
                bool open = false;
                DateTime start, end;
                switch (ToInt(sale["sale_type"]))
                {
                    case 1: open = DateTime.TryParse((string)sale["start_date"], out start) && DateTime.TryParse((string)sale["end_date"], out end) && start <= now && now <= end; break;
                    case 2: open = sale["week"] != null && ToInt(sale["week"]) == (int)now.DayOfWeek; break;
                }
                if (open) return (int)Math.Round(price * ((100 - ToInt(sale["discount_rate"])) / 100.0), MidpointRounding.ToEven);
            }
            return price;
        }

        // Buys shop items (comma-separated ids of one shop) into storage (room_id -1) or placed at
        // the establish_data positions. The price is paid in the item's currency (consume_category_id
        // 3 coins, 2 free crystals, 1 paid crystals); a rank cap, the money and the storage room are
        // checked first.
        ApiReply PurchaseShopItem(ApiRequest r)
        {
            var u = r.User;
            int shopId = ToInt(r.Action["room_shop_id"]);
            int roomId = ToInt(r.Action["room_id"]);
            var shopItemIds = ((string)r.Action["room_shop_item_ids"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x.Trim())).ToList();
            var establish = string.IsNullOrEmpty((string)r.Action["establish_data"]) ? new JsonArray() : JsonNode.Parse((string)r.Action["establish_data"]).AsArray();
            var master = Masters.Rows("m_room_shop_item");
            var caps = Masters.Rows("m_room_purchase_cap");
            var bought = new List<Dictionary<string, JsonNode>>();
            int coins = 0, free = 0, paid = 0;
            foreach (int id in shopItemIds)
            {
                var row = master.FirstOrDefault(m => ToInt(m["room_shop_id"]) == shopId && ToInt(m["room_shop_item_id"]) == id);
                if (row == null) return ApiReply.Error(STATUS_WARNING, "購入できない家具です。");
                var cap = caps.FirstOrDefault(c => ToInt(c["room_purchase_cap_id"]) == ToInt(row["room_purchase_cap_id"]));
                if (cap != null && ToInt(cap["cap_type"]) == 1 && u.Rank < ToInt(cap["cap_value"])) return ApiReply.Error(STATUS_WARNING, "ランクが足りません。");
                int price = ShopItemPrice(row, r.Now);
                switch (ToInt(row["consume_category_id"]))
                {
                    case 3: coins += price; break;
                    case 2: free += price; break;
                    case 1: paid += price; break;
                }
                bought.Add(row);
            }
            if (bought.Count == 0) return ApiReply.Error(STATUS_WARNING, "購入する家具がありません。");
            if (coins > u.GameCoin || free > u.FreePaidCoin || paid > u.PaidCoin) return ApiReply.Error(STATUS_WARNING, "お金が足りません。");
            if (roomId == -1 && StorageCount(u) + bought.Count > StorageMax(u)) return ApiReply.Error(STATUS_WARNING, "倉庫に空きがありません。");
            u.GameCoin -= coins;
            u.FreePaidCoin -= free;
            u.PaidCoin -= paid;
            var ids = new JsonArray();
            for (int i = 0; i < bought.Count; i++)
            {
                var at = roomId != -1 && i < establish.Count ? establish[i] : null;
                var row = AddRoomItem(u, ToLong(bought[i]["room_item_id"]), roomId, at != null ? ToInt(at["x"]) : 0, at != null ? ToInt(at["y"]) : 0,
                    at != null ? ToInt(at["z"]) : 0, at != null ? ToInt(at["item_direction"]) : 0, r.Now);
                ids.Add(ToLong(row["user_room_item_id"]));
            }
            var reply = new ApiReply();
            reply.Action["user_data"] = new JsonObject { ["purchase_room_item_ids"] = ids };
            return reply;
        }

        // Sells stored, unlocked, saleable items for their sale price.
        ApiReply SellShopItem(ApiRequest r)
        {
            var u = r.User;
            var ids = ((string)r.Action["user_room_item_ids"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => long.Parse(s.Trim())).ToList();
            var items = u.Table("user_room_item");
            var masters = Masters.Rows("m_room_item");
            var sold = new List<JsonObject>();
            foreach (long id in ids)
            {
                var row = items.FirstOrDefault(x => ToLong(x["user_room_item_id"]) == id);
                if (row == null || ToInt(row["is_storaged"]) != 1 || ToInt(row["is_locked"]) == 1) return ApiReply.Error(STATUS_WARNING, "売却できない家具です。");
                var m = masters.FirstOrDefault(x => ToLong(x["room_item_id"]) == ToLong(row["room_item_id"]));
                if (m == null || ToInt(m["is_unsaleable"]) != 0) return ApiReply.Error(STATUS_WARNING, "売却できない家具です。");
                sold.Add(row);
                u.GameCoin += ToInt(m["sale_price"]);
            }
            foreach (var row in sold) items.Remove(row);
            return new ApiReply();
        }

        // target room: two cells wider and deeper (as the client's extend modal shows) for the
        // coins of the next step in m_room_floor_price, which the request's cost must match;
        // storage / favorite: one more extension for PAID_COIN_AMOUNT_EXTENSION_* crystals.
        ApiReply ExtendCapacity(ApiRequest r)
        {
            var u = r.User;
            var status = RoomStatus(u);
            switch ((string)r.Action["target"])
            {
                case "room":
                {
                    var room = MainRoom(u);
                    var step = Masters.Rows("m_room_floor_price").FirstOrDefault(x => ToInt(x["room_floor_price_id"]) == ToInt(room["extend_count"]) + 1);
                    if (step == null || ToInt(room["width"]) >= ConfigInt("MAX_ROOM_WIDTH", 10)) return ApiReply.Error(STATUS_WARNING, "すでに最大サイズです。");
                    int cost = ToInt(step["value"]);
                    if (ToInt(r.Action["cost"]) != cost) return ApiReply.Error(STATUS_WARNING, "拡張の金額が違います。");
                    if (cost > u.GameCoin) return ApiReply.Error(STATUS_WARNING, "ゴールドが足りません。");
                    u.GameCoin -= cost;
                    room["width"] = Math.Min(ToInt(room["width"]) + ROOM_EXTEND_STEP, ConfigInt("MAX_ROOM_WIDTH", 10));
                    room["depth"] = Math.Min(ToInt(room["depth"]) + ROOM_EXTEND_STEP, ConfigInt("MAX_ROOM_DEPTH", 10));
                    room["extend_count"] = ToInt(room["extend_count"]) + 1;
                    return new ApiReply();
                }
                case "storage":
                    return PayCrystal(u, ConfigInt("PAID_COIN_AMOUNT_EXTENSION_REPOSITORY", 10), () => status["box_count"] = ToInt(status["box_count"]) + 1);
                case "favorite":
                    return PayCrystal(u, ConfigInt("PAID_COIN_AMOUNT_EXTENSION_FAVORITE_ROOM", 10), () => status["favorite_count"] = ToInt(status["favorite_count"]) + 1);
            }
            return ApiReply.Error(STATUS_WARNING, "拡張できません。");
        }

        static ApiReply PayCrystal(UserState u, int cost, Action onPaid)
        {
            if (u.FreePaidCoin + u.PaidCoin < cost) return ApiReply.Error(STATUS_WARNING, "クリスタルが足りません。");
            int free = Math.Min(u.FreePaidCoin, cost);
            u.FreePaidCoin -= free;
            u.PaidCoin -= cost - free;
            onPaid();
            return new ApiReply();
        }

        // Replaces the room's items with a starter set: every item of the first room plus the
        // furniture of the set (m_room_default_set rows have no items, so the set is its id's
        // shop items in order).
        ApiReply CreateDefaultSet(ApiRequest r)
        {
            var u = r.User;
            int setId = ToInt(r.Action["set_id"]);
            if (!Masters.Rows("m_room_default_set").Any(s => ToInt(s["room_default_set_id"]) == setId)) return ApiReply.Error(STATUS_WARNING, "セットがありません。");
            var furniture = Masters.Rows("m_room_item").Where(m => ToInt(m["content_type"]) == 100).Select(m => ToLong(m["room_item_id"])).ToList();
            u.Table("user_room_item").RemoveAll(i => ToInt(i["room_id"]) == u.MainRoomId);
            foreach (var id in FIRST_ROOM_ITEMS) AddRoomItem(u, id, u.MainRoomId, 0, 0, 0, 0, r.Now);
            int x = 0;
            foreach (var id in furniture.Skip(setId - 1).Take(2))
            {
                AddRoomItem(u, id, u.MainRoomId, x, 0, 0, 0, r.Now);
                x += 2;
            }
            return new ApiReply();
        }

        // data: {"data":{"objects":[{object_id, qty}], "items":[{type, qty, s_qty, item_type, item_id}]}}.
        // The items are what the client drew for the objects whose reward it draws (server_lottery_flg
        // 0): each must be of a kind their item_info lists, at most their max_qty a tap (s_qty, the
        // skills' extra, at most as much again). For the other objects the server draws here, by the
        // item_info weights, and answers those draws in result (lot_flg 1). Game coins, exp and items
        // are given.
        ApiReply SaveJobObject(ApiRequest r)
        {
            var u = r.User;
            string json = (string)r.Action["data"];
            var data = string.IsNullOrEmpty(json) ? null : JsonNode.Parse(json)?["data"];
            var objects = data?["objects"] as JsonArray;
            if (objects == null || objects.Count == 0) return ApiReply.Error(STATUS_WARNING, "家事がありません。");
            var masters = Masters.Rows("m_room_job_obj");
            var clientDrawn = new List<KeyValuePair<JsonArray, int>>();
            var result = new JsonArray();
            var random = JobRandom;
            foreach (var o in objects)
            {
                var m = masters.FirstOrDefault(x => ToInt(x["room_job_obj_id"]) == ToInt(o["object_id"]));
                int taps = ToInt(o["qty"]);
                if (m == null || taps < 1) return ApiReply.Error(STATUS_WARNING, "家事がありません。");
                var info = JsonNode.Parse((string)m["item_info"] ?? "[]") as JsonArray ?? new JsonArray();
                if (ToInt(m["server_lottery_flg"]) != 1) { clientDrawn.Add(new KeyValuePair<JsonArray, int>(info, taps)); continue; }
                for (int i = 0; i < taps && info.Count > 0; i++)
                {
                    var drawn = DrawJobReward(info, random);
                    int qty = random.Next(ToInt(drawn["min_qty"]), Math.Max(ToInt(drawn["min_qty"]), ToInt(drawn["max_qty"])));
                    var reward = new JsonObject { ["type"] = (string)drawn["type"], ["qty"] = qty, ["s_qty"] = 0, ["lot_flg"] = 1 };
                    if ((string)drawn["type"] == "item") { reward["item_type"] = ToInt(drawn["item_type"]); reward["item_id"] = ToInt(drawn["item_id"]); }
                    result.Add(reward);
                }
            }
            var items = data["items"] as JsonArray ?? new JsonArray();
            foreach (var item in items)
            {
                string type = (string)item["type"];
                Func<JsonNode, bool> sameKind = x => (string)x["type"] == type && (type != "item" || ToInt(x["item_id"]) == ToInt(item["item_id"]));
                int cap = clientDrawn.Sum(kv => kv.Value * kv.Key.Where(sameKind).Select(x => ToInt(x["max_qty"])).DefaultIfEmpty(0).Max());
                bool listed = clientDrawn.Any(kv => kv.Key.Any(sameKind));
                if (!listed || ToInt(item["qty"]) < 0 || ToInt(item["qty"]) > cap || ToInt(item["s_qty"]) < 0 || ToInt(item["s_qty"]) > cap)
                    return ApiReply.Error(STATUS_WARNING, "家事の報酬が正しくありません。");
            }
            foreach (var reward in items.Concat(result).ToList()) GiveJobReward(u, reward);
            var reply = new ApiReply();
            reply.Action["result"] = result;
            return reply;
        }

        static JsonNode DrawJobReward(JsonArray info, Random random)
        {
            int roll = random.Next(Math.Max(1, info.Sum(x => ToInt(x["weight"]))));
            foreach (var x in info)
            {
                roll -= ToInt(x["weight"]);
                if (roll < 0) return x;
            }
            return info[info.Count - 1];
        }

        void GiveJobReward(UserState u, JsonNode reward)
        {
            int qty = ToInt(reward["qty"]) + ToInt(reward["s_qty"]);
            switch ((string)reward["type"])
            {
                case "game_coin": u.GameCoin += qty; break;
                case "exp": u.Exp += qty; break;
                case "item": HmAddItem(u, ToInt(reward["item_id"]), qty); break;
            }
        }

        // The trust a tapped heart balloon gives: within the min..max of m_config CHARA_TRUST_LOTTERY
        // the client drew from; trust exp is capped at the character's last rank, and the rank is the
        // highest whose trust_exp is reached (m_chara_trust_rank).
        ApiReply UpCharaTrust(ApiRequest r)
        {
            long uid = ToLong(r.Action["chara_unique_id"]);
            var chara = r.User.Table("user_chara").FirstOrDefault(c => ToLong(c["chara_unique_id"]) == uid);
            if (chara == null) return ApiReply.Error(STATUS_WARNING, "キャラクターがいません。");
            var lottery = Masters.Rows("m_config").FirstOrDefault(c => (string)c["config_key"] == "CHARA_TRUST_LOTTERY");
            var range = lottery == null ? null : JsonNode.Parse((string)lottery["config_value"]);
            int trust = ToInt(r.Action["get_trust"]);
            if (range == null || trust < ToInt(range["min"]) || trust > ToInt(range["max"])) return ApiReply.Error(STATUS_WARNING, "信頼度が正しくありません。");
            int charaId = ToInt(chara["chara_id"]);
            var ranks = Masters.Rows("m_chara_trust_rank").Where(m => ToInt(m["chara_id"]) == charaId).ToList();
            int total = ToInt(chara["trust_exp"]) + trust;
            if (ranks.Count > 0) total = Math.Min(total, ranks.Max(m => ToInt(m["trust_exp"])));
            chara["trust_exp"] = total;
            chara["trust_rank"] = ranks.Where(m => ToInt(m["trust_exp"]) <= total).Select(m => ToInt(m["trust_rank"])).DefaultIfEmpty(1).Max();
            return new ApiReply();
        }

        // A character changes into one of the costumes it owns (user_chara_costume).
        ApiReply ChangeAvatar(ApiRequest r)
        {
            int charaId = ToInt(r.Action["chara_id"]), costumeId = ToInt(r.Action["costume_id"]);
            var chara = r.User.Table("user_chara").FirstOrDefault(c => ToInt(c["chara_id"]) == charaId);
            if (chara == null || !r.User.Table("user_chara_costume").Any(c => ToInt(c["chara_id"]) == charaId && ToInt(c["costume_id"]) == costumeId))
                return ApiReply.Error(STATUS_WARNING, "この衣装は持っていません。");
            chara["costume_id"] = costumeId;
            return new ApiReply();
        }

        // A visitor orders once a day at a bar, up to MAX_ORDER_COUNT a day: the visitor gains stamina,
        // the owner gains sales to collect and an order history entry.
        ApiReply ActOrder(ApiRequest r)
        {
            var u = r.User;
            var owner = UserById(Str(r.Action["target_user_id"]));
            if (owner == null || owner == u) return ApiReply.Error(STATUS_WARNING, "注文できません。");
            EnsureRoom(owner, r.Now);
            var status = RoomStatus(u);
            string today = r.Now.Date.ToString("yyyy-MM-dd");
            if ((string)status["order_day"] != today) { status["order_day"] = today; status["order_count"] = 0; }
            var sent = u.Table("user_room_order_sent");
            if (sent.Any(o => (string)o["target_user_id"] == owner.UserId && (string)o["day"] == today)) return ApiReply.Error(STATUS_WARNING, "本日は注文済みです。");
            if (ToInt(status["order_count"]) >= MaxOrderCount()) return ApiReply.Error(STATUS_WARNING, "本日の注文回数の上限です。");
            status["order_count"] = ToInt(status["order_count"]) + 1;
            sent.Add(new JsonObject { ["target_user_id"] = owner.UserId, ["day"] = today });
            u.Hp += ORDER_STAMINA;
            var ownerStatus = RoomStatus(owner);
            ownerStatus["order_sales"] = ToInt(ownerStatus["order_sales"]) + ORDER_SALES;
            owner.Table("user_room_order").Insert(0, new JsonObject { ["user_id"] = u.UserId, ["order_date"] = r.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            return new ApiReply();
        }

        ApiReply OrderedHistory(ApiRequest r)
        {
            var list = new JsonArray();
            foreach (var o in r.User.Table("user_room_order"))
            {
                var visitor = UserById((string)o["user_id"]);
                if (visitor == null) continue;
                var p = Profile(visitor);
                p["order_date"] = (string)o["order_date"];
                p["order_flg"] = 1;
                list.Add(p);
            }
            var reply = new ApiReply();
            reply.Action["user_data"] = list;
            return reply;
        }

        ApiReply CollectOrderSales(ApiRequest r)
        {
            var status = RoomStatus(r.User);
            int sales = ToInt(status["order_sales"]);
            status["order_sales"] = 0;
            r.User.GameCoin += sales;
            if (sales > 0) r.User.Sales.Add(new KeyValuePair<DateTime, int>(r.Now, sales));
            var reply = new ApiReply();
            reply.Action["order_sales"] = sales;
            return reply;
        }

        ApiReply Favorites(UserState u)
        {
            var map = new JsonObject();
            foreach (var f in u.Table("user_room_favorite")) map[ToInt(f["user_room_favorite_id"]).ToString()] = f.DeepClone();
            var reply = new ApiReply();
            reply.Action["user_data"] = new JsonObject { ["favorite_room"] = map };
            return reply;
        }

        // Stores the room's size and the layout of its placed items in slot user_room_favorite_id
        // (one of the unlocked slots).
        ApiReply SaveFavoriteRoom(ApiRequest r)
        {
            var u = r.User;
            int slot = ToInt(r.Action["user_room_favorite_id"]);
            if (slot < 1 || slot > ToInt(RoomStatus(u)["favorite_count"])) return ApiReply.Error(STATUS_WARNING, "保存できない枠です。");
            var room = MainRoom(u);
            var favorites = u.Table("user_room_favorite");
            favorites.RemoveAll(f => ToInt(f["user_room_favorite_id"]) == slot);
            favorites.Add(new JsonObject
            {
                ["user_room_favorite_id"] = slot, ["name"] = (string)r.Action["name"] ?? "", ["registered_date"] = r.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                ["width"] = ToInt(room["width"]), ["height"] = ToInt(room["height"]), ["depth"] = ToInt(room["depth"]),
            });
            var layout = u.Table("user_room_favorite_item");
            layout.RemoveAll(f => ToInt(f["slot"]) == slot);
            foreach (var item in u.Table("user_room_item").Where(x => ToInt(x["is_storaged"]) == 0))
                layout.Add(new JsonObject
                {
                    ["slot"] = slot, ["room_item_id"] = ToLong(item["room_item_id"]), ["x"] = ToInt(item["x"]), ["y"] = ToInt(item["y"]),
                    ["z"] = ToInt(item["z"]), ["item_direction"] = ToInt(item["item_direction"]),
                });
            return Favorites(u);
        }

        // Puts the room back as saved: every placed item goes to storage, then for each saved
        // position an owned stored item of that kind is placed there. Saved items the user no
        // longer has are listed in cant_put_items. Nothing changes when the items now placed would
        // not fit into storage (storage_over_flg).
        ApiReply ReadFavoriteRoom(ApiRequest r)
        {
            var u = r.User;
            int slot = ToInt(r.Action["user_room_favorite_id"]);
            if (!u.Table("user_room_favorite").Any(f => ToInt(f["user_room_favorite_id"]) == slot)) return ApiReply.Error(STATUS_WARNING, "お気に入りがありません。");
            var layout = u.Table("user_room_favorite_item").Where(f => ToInt(f["slot"]) == slot).ToList();
            var items = u.Table("user_room_item");
            var reply = new ApiReply();
            var userData = new JsonObject { ["storage_over_flg"] = 0, ["cant_put_items"] = new JsonArray() };
            reply.Action["user_data"] = userData;
            var result = RestoreLayout(items, layout, u.MainRoomId, StorageMax(u), r.Now);
            if (result == null) { userData["storage_over_flg"] = 1; return reply; }
            userData["cant_put_items"] = new JsonArray(result.Select(id => (JsonNode)id).ToArray());
            return reply;
        }

        // The rule of ReadFavoriteRoom on the item rows: null (and nothing changed) when the items
        // left over would not fit into storage, else the room item ids of the saved positions that
        // stay empty because no item of that kind is owned.
        public static List<long> RestoreLayout(List<JsonObject> items, List<JsonObject> layout, int roomId, int storageMax, DateTime now)
        {
            var free = items.OrderByDescending(x => ToInt(x["is_storaged"])).ToList();
            var wanted = new List<KeyValuePair<JsonObject, JsonObject>>();
            var missing = new List<long>();
            foreach (var pos in layout)
            {
                long id = ToLong(pos["room_item_id"]);
                var item = free.FirstOrDefault(x => ToLong(x["room_item_id"]) == id);
                if (item == null) { missing.Add(id); continue; }
                free.Remove(item);
                wanted.Add(new KeyValuePair<JsonObject, JsonObject>(pos, item));
            }
            if (free.Count > storageMax) return null;
            foreach (var item in free) { item["room_id"] = -1; item["is_storaged"] = 1; }
            foreach (var w in wanted)
            {
                w.Value["room_id"] = roomId;
                w.Value["is_storaged"] = 0;
                foreach (var k in new[] { "x", "y", "z", "item_direction" }) w.Value[k] = ToInt(w.Key[k]);
                w.Value["updated_at"] = now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            return missing;
        }

        ApiReply EditFavoriteRoomName(ApiRequest r)
        {
            int slot = ToInt(r.Action["user_room_favorite_id"]);
            var f = r.User.Table("user_room_favorite").FirstOrDefault(x => ToInt(x["user_room_favorite_id"]) == slot);
            if (f == null) return ApiReply.Error(STATUS_WARNING, "お気に入りがありません。");
            f["name"] = (string)r.Action["name"] ?? "";
            f["registered_date"] = r.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var reply = new ApiReply();
            reply.Action["user_data"] = new JsonObject { ["registered_date"] = (string)f["registered_date"] };
            return reply;
        }
    }
}
