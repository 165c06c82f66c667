// The room (issue 7): entering the own bar room from Home's footer (floor, walls, background,
// furniture and staff avatars), putting furniture away, buying furniture into the room or the
// storage and selling it, visiting another player's bar and ordering there, and the furniture
// footprint across rotations. A room content is named after its user_room_item_id and room_item_id.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoomTests
{
	public const string Footer = "Scene_ugui/footerParent/Footer(Clone)/";
	public const string Panel = "Scene_ugui/pageMgr/pageParent/CommonPage_ROOM/mainFreeCamera/RoomPanel/";

	// From the start to Home, the login bonus closed, then the footer's room button.
	public static List<string> ToRoom()
	{
		return new List<string>(StartTests.ToHome) {
			"frames 1300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 600",
			"click " + Footer + "roomButton", "frames 900",
		};
	}

	// The room menu's shop: the first shop, its first item picked for placing.
	static readonly string[] ShopsFirstItem = {
		"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
		"click " + Panel + "sideMenu/mainMenu/btnItemShop", "frames 300",
		"click Scene_ugui/modalMgr/trModal/RoomShopSelectModal/dataViews/RoomShopSelectDataView/btnOnTap", "frames 300",
		"click Scene_ugui/modalMgr/trModal/RoomShopItemModal/list/parentList/RoomShopItemDataView_0000000000/btnItemSelect", "frames 300",
	};

	[Fact]
	public void TheFootersRoomButtonOpensTheOwnRoomWithItsFurnitureAndStaff()
	{
		var commands = ToRoom();
		commands.AddRange(new[] { "screen", "quit" });
		string output = PlayerRun.Play(commands.ToArray());
		Assert.Contains("/room/status/get_user_room", output);
		Assert.Contains("room/1001.unity3d", output);
		Assert.DoesNotContain("Exception", PlayerRun.After(output, "click " + Footer + "roomButton"));
		string room = PlayerRun.After(output, "screen");
		// The new user's room: wood floor (1), white walls (2), night sky (3), a counter and a stool,
		// and the three staff of the main deck.
		foreach (var part in new[] { "RoomPanel", "PlaneFloor_1_1", "PlaneLWall_2_2", "PlaneRWall_2_2", "Background_3_3", "Floor_4_1001", "Floor_5_1003" })
			Assert.Contains(part, room);
		Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(room, @"Avatar_\d+_\d_1_Owner").Count);
	}

	[Fact]
	public void ACounterBoughtInTheShopIsPlacedInTheRoomAndPaidAtTheDaysPrice()
	{
		const string modals = "Scene_ugui/modalMgr/trModal/";
		var commands = ToRoom();
		commands.AddRange(ShopsFirstItem);
		commands.AddRange(new[] {
			"click " + Panel + "_canvasStatic/ContentMenu/menuItemsParent/MenuItem_CONFIRM/btnPush", "frames 300",
			"click " + modals + "RoomShopPurchaseConfirmModal/btnPurchase", "frames 300", "screen",
			"click " + modals + "RoomShopPurchaseSuccessModal/btnDone", "frames 300", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		Assert.Contains("/room/shop/purchase_shop_item", output);
		string bought = PlayerRun.After(output, "click " + modals + "RoomShopPurchaseConfirmModal/btnPurchase");
		// The counter's price of the day (100, less the weekly sale on Sundays) leaves the 1,000 G.
		int price = int.Parse(System.Text.RegularExpressions.Regex.Match(bought, "txtPrice \"(\\d+)\"").Groups[1].Value);
		Assert.Contains("txtAfterUserMoney \"" + (1000 - price).ToString("#,0") + " G\"", bought);
		Assert.Contains("txtOwnedCount \"2\"", bought);
		Assert.Contains("Floor_6_1001", PlayerRun.After(output, "screen"));
	}

	[Fact]
	public void AStoolPutAwayFromTheRoomStaysInStorageAfterLeavingAndComingBack()
	{
		var commands = ToRoom();
		commands.AddRange(new[] {
			"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60", "screen",
			"click " + Panel + "_canvasStatic/ContentMenu/menuItemsParent/MenuItem_STORAGE/btnPush", "frames 120",
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnStorage", "frames 300", "screen",
			"click Scene_ugui/modalMgr/trModal/RoomStorageItemModal/btnCancel", "frames 120",
			"click " + Footer + "homeButton", "frames 900",
			"click " + Footer + "roomButton", "frames 900", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		string selected = PlayerRun.After(output, "click " + Panel + "furnitureManager/Floor_5_1003");
		Assert.Contains("contentNameText \"スツール\"", selected);
		string storage = PlayerRun.After(output, "click " + Panel + "sideMenu/mainMenu/btnStorage");
		Assert.Contains("txtItemName \"スツール\"", storage);
		// Leaving the room sends the change; the room read again has the counter but not the stool.
		Assert.Contains("/room/status/update_room", output);
		string again = PlayerRun.After(output, "screen");
		Assert.Contains("Floor_4_1001", again);
		Assert.DoesNotContain("Floor_5_1003", again);
	}

	[Fact]
	public void ACounterBoughtIntoStorageIsListedThereAndSoldForItsSalePrice()
	{
		const string modals = "Scene_ugui/modalMgr/trModal/";
		var commands = ToRoom();
		commands.AddRange(ShopsFirstItem);
		commands.AddRange(new[] {
			"click " + Panel + "_canvasStatic/ContentMenu/menuItemsParent/MenuItem_STORAGE/btnPush", "frames 300",
			"click " + modals + "RoomShopPurchaseConfirmModal/btnPurchase", "frames 300",
			"click " + modals + "RoomShopPurchaseSuccessModal/btnDone", "frames 300",
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnStorage", "frames 300", "screen",
			"click " + modals + "RoomStorageItemModal/btnSellMode", "frames 30",
			"click " + modals + "RoomStorageItemModal/list/parentList/RoomStorageItemDataView_0000000000/btnItemIncrease", "frames 30",
			"click " + modals + "RoomStorageItemModal/btnSell", "frames 300",
			"click " + modals + "RoomStorageSaleFurnitureConfirmModal/btnSale", "frames 300", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		string storage = PlayerRun.After(output, "click " + Panel + "sideMenu/mainMenu/btnStorage");
		Assert.Contains("RoomStorageItemDataView_0000000000", storage);
		Assert.Contains("txtStorageCount \"1 / 100\"", storage);
		Assert.Contains("/room/shop/sell_shop_item", output);
		string sold = PlayerRun.After(output, "screen");
		Assert.Contains("txtSalePrice \"100 G\"", sold);
		int before = int.Parse(System.Text.RegularExpressions.Regex.Match(sold, "txtBeforeUserMoney \"([\\d,]+) G\"").Groups[1].Value.Replace(",", ""));
		Assert.Contains("txtAfterUserMoney \"" + (before + 100).ToString("#,0") + " G\"", sold);
	}

	[Fact]
	public void TheVisitListLeadsIntoAnotherPlayersBarWhereTheVisitorOrders()
	{
		using (var server = new GameServerStandIn.GameServer(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources")))
		{
			server.Start();
			// Another player, who has a bar of their own.
			server.HandleApi("auth/login/index", "{\"common\":{},\"action\":{\"uuid\":\"neighbour\"}}", null);
			const string visit = "Scene_ugui/modalMgr/trModal/RoomVisitSelectModal/";
			var commands = ToRoom();
			commands.AddRange(new[] {
				"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
				"click " + Panel + "sideMenu/mainMenu/btnVisit", "frames 300", "screen",
				"click " + visit + "contents/RoomUserProfileDataView/selectButton", "frames 900", "screen",
				"click " + Panel + "sideMenu/btnObjOrder", "frames 60",
				"click " + Panel + "avatarManager/Avatar_1001001_1_1", "frames 600",
				"click Scene_ugui/modalMgr/trModal/RoomOrderEffectModal/closeButton", "frames 30",
				"click Scene_ugui/modalMgr/trModal/RoomOrderEffectModal/closeButton", "frames 300", "screen", "quit",
			});
			string output = PlayerRun.PlayWith(server.Url, commands.ToArray());
			Assert.Contains("/room/status/get_visit_list", output);
			Assert.Contains("/room/status/visit_other_room", output);
			Assert.Contains("[Metaps] page ROOM_VISIT", output);
			// The neighbour's bar as a visitor sees it: their furniture and staff, the way back and
			// the order button, and no owner's menu.
			string bar = PlayerRun.After(output, "click " + visit + "contents/RoomUserProfileDataView/selectButton");
			bar = bar.Substring(0, bar.IndexOf("> click " + Panel + "sideMenu/btnObjOrder", System.StringComparison.Ordinal));
			foreach (var part in new[] { "PlaneFloor_1_1", "Floor_4_1001", "Avatar_1001001_1_1", "btnObjMyRoom", "btnObjOrder" })
				Assert.Contains(part, bar);
			Assert.DoesNotContain("_Owner", bar);
			Assert.DoesNotContain("btnItemShop", bar);
			// An order taken by the chosen staff member: stamina up by 5, one order fewer left today.
			Assert.Contains("/room/status/act_order", output);
			string result = PlayerRun.After(output, "screen");
			Assert.Contains("txtBeforeStamina \"30\"", result);
			Assert.Contains("txtAfterStamina \"35\"", result);
			Assert.Contains("txtAfterOrderRemain \"2\"", result);
		}
	}

	[Fact]
	public void TheRoomSavedToAPresetSlotIsLoadedBack()
	{
		const string modals = "Scene_ugui/modalMgr/trModal/";
		var commands = ToRoom();
		commands.AddRange(new[] {
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnPreset", "frames 300",
			"click " + modals + "RoomPresetModal/btnPresetSave", "frames 120",
			"click " + modals + "RoomPresetSelectModal/btnPresetSelect", "frames 120",
			"click " + modals + "RoomPresetSaveConfirmModal/btnDone", "frames 300",
			"click " + modals + "RoomPresetSavedModal/btnClose", "frames 120",
			"click " + Panel + "sideMenu/mainMenu/btnPreset", "frames 300",
			"click " + modals + "RoomPresetModal/btnPresetLoad", "frames 120",
			"click " + modals + "RoomPresetSelectModal/btnPresetSelect", "frames 120",
			"click " + modals + "RoomPresetLoadConfirmModal/btnDone", "frames 600", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		int saved = output.IndexOf("room/favorite/save_favorite_room", System.StringComparison.Ordinal);
		Assert.True(saved > 0 && output.IndexOf("room/favorite/read_favorite_room", saved, System.StringComparison.Ordinal) > saved);
		string loaded = PlayerRun.After(output, "screen");
		Assert.Contains("RoomPresetloadedModal", loaded);
		Assert.Contains("txtMessage \"お気に入り 1を設置しました\"", loaded);
		Assert.Contains("Floor_4_1001", loaded);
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
}
