// The room (issue 7): furniture footprints across rotations, and the room server's rules (shop
// prices by sale window, rank cap, storage limit, selling, presets with missing items, orders).
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class RoomTests
{
	// Monday 14 Dec 2026: the weekly sale (Sundays, 10% off) is not on.
	DateTime now = new DateTime(2026, 12, 14, 12, 0, 0);
	readonly GameServer server;

	public RoomTests()
	{
		server = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources"));
		server.Clock = () => now;
	}

	string Login(string uuid)
	{
		return (string)Call(null, "auth/login/index", new JsonObject { ["uuid"] = uuid })["action"]["auth_key"];
	}

	JsonNode Call(string key, string cmd, JsonObject action)
	{
		var body = new JsonObject { ["common"] = new JsonObject(), ["action"] = action };
		return JsonNode.Parse(server.HandleApi(cmd, body.ToJsonString(), key));
	}

	static int Status(JsonNode reply) { return (int)reply["common"]["status"]; }

	UserState User(string uuid) { return server.Users[uuid]; }

	JsonNode Buy(string key, string shopItemIds, int roomId = -1, string establish = "")
	{
		return Call(key, "room/shop/purchase_shop_item", new JsonObject
		{
			["room_shop_item_ids"] = shopItemIds, ["room_shop_id"] = 1, ["room_id"] = roomId, ["establish_data"] = establish,
		});
	}

	static JsonObject Item(UserState u, long roomItemId)
	{
		return u.Table("user_room_item").First(x => GameServer.ToLong(x["room_item_id"]) == roomItemId);
	}

	[Fact]
	public void FootprintSwapsWidthAndDepthWhenTurned()
	{
		var content = new GameObject("content").AddComponent<RoomContentBase>();
		content.size.width = 2;
		content.size.depth = 1;
		var center = new RoomAxis { x = 3, z = 3 };
		var rect = new RoomRect();
		RoomUtility.CreateRect(content, ref rect, center);
		Assert.Equal(new[] { 3, 4, 3, 3 }, new[] { rect.left, rect.right, rect.top, rect.bottom });
		content.SetDirection(1);
		RoomUtility.InvertRect(content, ref rect, center);
		// Turned, it covers x 3 and z 3..4.
		Assert.Equal(new[] { 3, 3, 4, 3 }, new[] { rect.left, rect.right, rect.top, rect.bottom });
	}

	[Fact]
	public void ShopChargesTheSalePriceOfTheDayAndSellingGivesTheSalePriceBack()
	{
		string key = Login("shop");
		var u = User("shop");
		Assert.Equal(200, Status(Buy(key, "101,103")));
		Assert.Equal(1000 - 100 - 30, u.GameCoin);
		now = now.AddDays(6); // Sunday: 10% off, 80 → 72
		Assert.Equal(200, Status(Buy(key, "102")));
		Assert.Equal(870 - 72, u.GameCoin);
		long stool = GameServer.ToLong(Item(u, 1003)["user_room_item_id"]);
		Assert.Equal(200, Status(Call(key, "room/shop/sell_shop_item", new JsonObject { ["user_room_item_ids"] = stool.ToString(), ["room_id"] = -1 })));
		Assert.Equal(798 + 30, u.GameCoin);
		Assert.DoesNotContain(u.Table("user_room_item"), x => GameServer.ToLong(x["room_item_id"]) == 1003);
	}

	[Fact]
	public void ShopRefusesRankCappedItemsFullStorageAndSellingLockedOrPlacedItems()
	{
		string key = Login("caps");
		var u = User("caps");
		Assert.NotEqual(200, Status(Buy(key, "104"))); // the clock needs rank 5
		Call(key, "room/status/get_user_room", new JsonObject());
		for (int i = 0; i < 100; i++) u.Table("user_room_item").Add(new JsonObject { ["user_room_item_id"] = 10000 + i, ["room_item_id"] = 1003, ["is_storaged"] = 1, ["is_locked"] = 0 });
		Assert.NotEqual(200, Status(Buy(key, "103")));
		Assert.Equal(1000, u.GameCoin);
		var stored = u.Table("user_room_item").First(x => GameServer.ToLong(x["user_room_item_id"]) == 10000);
		stored["is_locked"] = 1;
		Assert.NotEqual(200, Status(Call(key, "room/shop/sell_shop_item", new JsonObject { ["user_room_item_ids"] = "10000" })));
		string floor = Item(u, 1)["user_room_item_id"].ToString();
		Assert.NotEqual(200, Status(Call(key, "room/shop/sell_shop_item", new JsonObject { ["user_room_item_ids"] = floor })));
		Assert.Equal(1000, u.GameCoin);
	}

	[Fact]
	public void PresetPutsSavedItemsBackAndNamesTheOnesNoLongerOwned()
	{
		string key = Login("preset");
		var u = User("preset");
		Buy(key, "101", 1, "[{\"room_item_id\":1001,\"x\":1,\"y\":0,\"z\":2,\"item_direction\":1}]");
		Buy(key, "103", 1, "[{\"room_item_id\":1003,\"x\":4,\"y\":0,\"z\":4,\"item_direction\":0}]");
		Assert.Equal(200, Status(Call(key, "room/favorite/save_favorite_room", new JsonObject { ["user_room_favorite_id"] = 1, ["name"] = "A" })));
		// Both go to storage (the history a client sends) and the stool is sold.
		var counter = Item(u, 1001);
		var stool = Item(u, 1003);
		string change = new JsonArray(
			new JsonObject { ["user_room_item_id"] = counter["user_room_item_id"].DeepClone(), ["room_id"] = -1, ["x"] = 0, ["y"] = 0, ["z"] = 0, ["item_direction"] = 0 },
			new JsonObject { ["user_room_item_id"] = stool["user_room_item_id"].DeepClone(), ["room_id"] = -1, ["x"] = 0, ["y"] = 0, ["z"] = 0, ["item_direction"] = 0 }).ToJsonString();
		var reply = Call(key, "room/status/update_room", new JsonObject { ["room_change"] = change });
		Assert.Equal(1, (int)reply["action"]["change_result"]);
		Call(key, "room/shop/sell_shop_item", new JsonObject { ["user_room_item_ids"] = stool["user_room_item_id"].ToString() });

		reply = Call(key, "room/favorite/read_favorite_room", new JsonObject { ["user_room_favorite_id"] = 1 });
		Assert.Equal(0, (int)reply["action"]["user_data"]["storage_over_flg"]);
		Assert.Equal(new long[] { 1003 }, reply["action"]["user_data"]["cant_put_items"].AsArray().Select(n => (long)n).ToArray());
		Assert.Equal(new[] { 0, 1, 0, 2, 1 }, new[] { "is_storaged", "x", "y", "z", "item_direction" }.Select(k => GameServer.ToInt(counter[k])).ToArray());
	}

	[Fact]
	public void AVisitorOrdersOnceADayAndTheOwnerCollectsTheSales()
	{
		string owner = Login("owner");
		string visitor = Login("visitor");
		string ownerId = User("owner").UserId;
		var list = Call(visitor, "room/status/get_visit_list", new JsonObject())["action"]["user_data"]["random"].AsArray();
		Assert.Contains(list, p => (string)p["user_id"] == ownerId);
		Assert.Equal(200, Status(Call(visitor, "room/status/visit_other_room", new JsonObject { ["target_user_id"] = ownerId })));
		int hp = User("visitor").Hp;
		Assert.Equal(200, Status(Call(visitor, "room/status/act_order", new JsonObject { ["target_user_id"] = ownerId })));
		Assert.Equal(hp + 5, User("visitor").Hp);
		Assert.NotEqual(200, Status(Call(visitor, "room/status/act_order", new JsonObject { ["target_user_id"] = ownerId })));

		var history = Call(owner, "room/status/get_ordered_history", new JsonObject())["action"]["user_data"].AsArray();
		Assert.Equal(User("visitor").UserId, (string)history.Single()["user_id"]);
		Assert.Equal(100, (int)Call(owner, "room/status/collect_order_sales", null)["action"]["order_sales"]);
		Assert.Equal(1100, User("owner").GameCoin);
		Assert.Equal(0, (int)Call(owner, "room/status/collect_order_sales", null)["action"]["order_sales"]);
	}
}
