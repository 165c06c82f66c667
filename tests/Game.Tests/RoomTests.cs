// The room: entering the own bar room from Home's footer (floor, walls, background,
// furniture and staff avatars), putting furniture away, buying furniture into the room or the
// storage and selling it, visiting another player's bar and ordering there, moving and turning
// furniture, putting it away at once, the storage's sort and sub-category, a new floor and a bulk
// purchase, presets renamed and loaded with an item missing, staff hearts, job objects, the room
// extension, a full storage, order coins and history, the radio, and the furniture footprint
// across rotations; an item's info from the room, the shop and storage, the furniture
// skills, the day's sales on the next day's first entry, and a lock kept by the server. A room
// content is named after its user_room_item_id and room_item_id.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a list of script commands, hands it to PlayerRun and searches the text that
/// comes back. Tests that need a second player start their own GameServer, prepare that player
/// through it and run the client with PlayWith against the server's Url; the rest use Play. The
/// checks look for request paths in the output, and for the object names and texts that a "screen"
/// command leaves there.
/// </summary>
public class RoomTests
{
	/// <summary>
	/// Both prefixes end in a slash because the tests append child names to them directly; Panel is
	/// const so that Menu can be built from it.
	/// </summary>
	public const string Footer = "Scene_ugui/footerParent/Footer(Clone)/";
	public const string Panel = "Scene_ugui/pageMgr/pageParent/CommonPage_ROOM/mainFreeCamera/RoomPanel/";

	// From the start to Home, the login bonus closed, then the footer's room button.
	public static List<string> ToRoom()
	{
		// Each call copies StartTests.ToHome into a new list, so a test's AddRange never reaches
		// the shared steps or another test's commands.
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

	/// <summary>
	/// Checks the new user's room as first loaded, with nothing changed: the room call and its
	/// bundle must be requested, and the floor, walls, background, both pieces of furniture and the
	/// three owner avatars must be on screen.
	/// </summary>
	[Fact]
	public void TheFootersRoomButtonOpensTheOwnRoomWithItsFurnitureAndStaff()
	{
		var commands = ToRoom();
		// The single screen comes after the room's wait, so the text after it holds the finished
		// room.
		commands.AddRange(new[] { "screen", "quit" });
		string output = PlayerRun.Play(commands.ToArray());
		// The request path and the bundle file name must appear in the output, so the client must
		// have asked the server for the room and fetched the bundle for room 1001.
		Assert.Contains("/room/status/get_user_room", output);
		Assert.Contains("room/1001.unity3d", output);
		// Only the text after the room button click is searched, so exceptions written during
		// start-up do not count against this test.
		Assert.DoesNotContain("Exception", PlayerRun.After(output, "click " + Footer + "roomButton"));
		string room = PlayerRun.After(output, "screen");
		// The new user's room: wood floor (1), white walls (2), night sky (3), a counter and a stool,
		// and the three staff of the main deck.
		foreach (var part in new[] { "RoomPanel", "PlaneFloor_1_1", "PlaneLWall_2_2", "PlaneRWall_2_2", "Background_3_3", "Floor_4_1001", "Floor_5_1003" })
			Assert.Contains(part, room);
		// Owner avatars end in _1_Owner, as in Avatar_1001001_1_1_Owner, and exactly three must
		// match.
		Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(room, @"Avatar_\d+_\d_1_Owner").Count);
	}

	/// <summary>
	/// Buys the shop's first item, the counter (room item 1001), and places it. The purchase must
	/// be sent, the money must drop by the listed price, and a second counter, under the new
	/// user_room_item_id 6, must stand in the room.
	/// </summary>
	[Fact]
	public void ACounterBoughtInTheShopIsPlacedInTheRoomAndPaidAtTheDaysPrice()
	{
		const string modals = "Scene_ugui/modalMgr/trModal/";
		var commands = ToRoom();
		commands.AddRange(ShopsFirstItem);
		// MenuItem_CONFIRM places the picked item in the room before the purchase is confirmed;
		// the storage test presses MenuItem_STORAGE at this point instead.
		commands.AddRange(new[] {
			"click " + Panel + "_canvasStatic/ContentMenu/menuItemsParent/MenuItem_CONFIRM/btnPush", "frames 300",
			"click " + modals + "RoomShopPurchaseConfirmModal/btnPurchase", "frames 300", "screen",
			"click " + modals + "RoomShopPurchaseSuccessModal/btnDone", "frames 300", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		Assert.Contains("/room/shop/purchase_shop_item", output);
		// Takes everything after the purchase click; the first txtPrice in it is taken as the
		// price that was paid.
		string bought = PlayerRun.After(output, "click " + modals + "RoomShopPurchaseConfirmModal/btnPurchase");
		// The counter's price of the day (100, less the weekly sale on Sundays) leaves the 1,000 G.
		int price = int.Parse(System.Text.RegularExpressions.Regex.Match(bought, "txtPrice \"(\\d+)\"").Groups[1].Value);
		// The expected money is worked out from the shown price rather than fixed, so the day's
		// sale cannot break the check: a price of 100 expects "900 G", and a price of 90 expects
		// "910 G".
		Assert.Contains("txtAfterUserMoney \"" + (1000 - price).ToString("#,0") + " G\"", bought);
		// The new user already owns one counter, so this purchase makes two.
		Assert.Contains("txtOwnedCount \"2\"", bought);
		// Checked on the screen taken after the success modal closed; Floor_6_1001 is the counter
		// under user_room_item_id 6.
		Assert.Contains("Floor_6_1001", PlayerRun.After(output, "screen"));
	}

	/// <summary>
	/// Puts the placed stool away. It must be selected by its name, listed in storage, and still
	/// missing from the room after going Home and back, when the room is read again.
	/// </summary>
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
		// The text after the stool click holds the selection screen, whose content name must be
		// the stool's.
		string selected = PlayerRun.After(output, "click " + Panel + "furnitureManager/Floor_5_1003");
		Assert.Contains("contentNameText \"スツール\"", selected);
		// The storage list is read from the screen after the storage button, taken before the
		// modal is cancelled.
		string storage = PlayerRun.After(output, "click " + Panel + "sideMenu/mainMenu/btnStorage");
		Assert.Contains("txtItemName \"スツール\"", storage);
		// Leaving the room sends the change; the room read again has the counter but not the stool.
		Assert.Contains("/room/status/update_room", output);
		// The last screen comes after re-entering from Home, so it shows the room as the server
		// sent it again.
		string again = PlayerRun.After(output, "screen");
		Assert.Contains("Floor_4_1001", again);
		Assert.DoesNotContain("Floor_5_1003", again);
	}

	/// <summary>
	/// Buys the counter straight into storage and sells it from there. Storage must list exactly
	/// one item, and the sale must add the 100 G sale price to whatever money was shown before.
	/// </summary>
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
		// Storage was empty before, so the bought counter is its only entry, index 0000000000, and
		// the count reads "1 / 100".
		Assert.Contains("RoomStorageItemDataView_0000000000", storage);
		Assert.Contains("txtStorageCount \"1 / 100\"", storage);
		Assert.Contains("/room/shop/sell_shop_item", output);
		string sold = PlayerRun.After(output, "screen");
		Assert.Contains("txtSalePrice \"100 G\"", sold);
		// Commas are stripped before parsing, so a shown "900 G" is read as 900, and the money
		// afterwards is expected as "1,000 G".
		int before = int.Parse(System.Text.RegularExpressions.Regex.Match(sold, "txtBeforeUserMoney \"([\\d,]+) G\"").Groups[1].Value.Replace(",", ""));
		Assert.Contains("txtAfterUserMoney \"" + (before + 100).ToString("#,0") + " G\"", sold);
	}

	/// <summary>
	/// Visiting another player's bar needs a second user, so this test runs its own server and
	/// creates the neighbour through HandleApi. It then checks the visit calls, what a visitor sees
	/// and the result of one order.
	/// </summary>
	[Fact]
	public void TheVisitListLeadsIntoAnotherPlayersBarWhereTheVisitorOrders()
	{
		// Disposing the server at the end stops and closes its listener.
		using (var server = new GameServerStandIn.GameServer(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources")))
		{
			// Start picks a free loopback port when none was given, so Url only has its real port
			// after this call.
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
			// PlayWith runs the client against this server's Url, so the neighbour created above
			// can appear in its visit list.
			string output = PlayerRun.PlayWith(server.Url, commands.ToArray());
			Assert.Contains("/room/status/get_visit_list", output);
			Assert.Contains("/room/status/visit_other_room", output);
			// This page log line shows that the client entered the visit page.
			Assert.Contains("[Metaps] page ROOM_VISIT", output);
			// The neighbour's bar as a visitor sees it: their furniture and staff, the way back and
			// the order button, and no owner's menu.
			string bar = PlayerRun.After(output, "click " + visit + "contents/RoomUserProfileDataView/selectButton");
			// Cuts the text at the echoed "> click ...btnObjOrder" line, so these checks cover the
			// bar before the order and cannot be met by text from the order screens.
			bar = bar.Substring(0, bar.IndexOf("> click " + Panel + "sideMenu/btnObjOrder", System.StringComparison.Ordinal));
			foreach (var part in new[] { "PlaneFloor_1_1", "Floor_4_1001", "Avatar_1001001_1_1", "btnObjMyRoom", "btnObjOrder" })
				Assert.Contains(part, bar);
			// The visitor's view must not reuse the owner's avatars, which carry _Owner as in the
			// first test, and must not offer the shop.
			Assert.DoesNotContain("_Owner", bar);
			Assert.DoesNotContain("btnItemShop", bar);
			// An order taken by the chosen staff member: stamina up by 5, one order fewer left today.
			Assert.Contains("/room/status/act_order", output);
			// The last screen comes after both clicks on the order effect modal's close button.
			string result = PlayerRun.After(output, "screen");
			// A stamina of 30 before and 35 after matches the 5 that one order adds.
			Assert.Contains("txtBeforeStamina \"30\"", result);
			Assert.Contains("txtAfterStamina \"35\"", result);
			Assert.Contains("txtAfterOrderRemain \"2\"", result);
		}
	}

	/// <summary>
	/// Saves the unchanged room to the first preset slot and loads it back. The read call must
	/// follow the save call, and the counter must still stand after the load.
	/// </summary>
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
		// IndexOf with saved as its start only finds a read that comes after the save. A missing
		// save gives -1 and fails, and saved > 0 also rejects a match at the very start of the
		// output.
		Assert.True(saved > 0 && output.IndexOf("room/favorite/read_favorite_room", saved, System.StringComparison.Ordinal) > saved);
		string loaded = PlayerRun.After(output, "screen");
		Assert.Contains("RoomPresetloadedModal", loaded);
		Assert.Contains("txtMessage \"お気に入り 1を設置しました\"", loaded);
		// The counter stands after loading because the preset was saved from the new user's room.
		Assert.Contains("Floor_4_1001", loaded);
	}

	/// <summary>
	/// Modals and Menu are shared by the later tests; Menu is the parent of the MenuItem_ buttons
	/// that those tests press.
	/// </summary>
	const string Modals = "Scene_ugui/modalMgr/trModal/";
	const string Menu = Panel + "_canvasStatic/ContentMenu/menuItemsParent/";

	// The floor cells a screen shows highlighted (those under the selected furniture).
	static List<string> Highlighted(string screen)
	{
		// Cells are returned in screen order, and the tests compare them as arrays, for example {
		// "z01_x01", "z02_x01" }.
		var cells = new List<string>();
		var lines = screen.Split('\n');
		// The loop stops one line short so that lines[i + 1] always exists. A grid floor line
		// counts only when the next line, trimmed, is exactly "highlight". Its cell is cut from
		// "_z" on, minus the underscore, so "063_GridFloor_z07_x07" gives "z07_x07".
		for (int i = 0; i + 1 < lines.Length; i++)
			if (lines[i].Contains("_GridFloor_") && lines[i + 1].Trim() == "highlight") cells.Add(lines[i].Substring(lines[i].IndexOf("_z", System.StringComparison.Ordinal) + 1).Trim());
		return cells;
	}

	static string Between(string output, string from, string to)
	{
		string part = PlayerRun.After(output, from);
		// The end is the next echoed command line that starts with to. So Between(output, x,
		// "click") gives what followed x up to the next click, or the rest of the output when no
		// such line follows. The "\n> " prefix matches command lines only, not object names that
		// contain the same words.
		int end = part.IndexOf("\n> " + to, System.StringComparison.Ordinal);
		return end < 0 ? part : part.Substring(0, end);
	}

	/// <summary>
	/// Tests moving furniture. The stool dragged onto the counter must be refused with the no-entry
	/// mark. After that, a legal move of the stool and a turn of the counter must both survive
	/// leaving and re-entering the room.
	/// </summary>
	[Fact]
	public void FurnitureMovedOntoAnotherIsRefusedAndTheMoveAndTurnAreKept()
	{
		var commands = ToRoom();
		commands.AddRange(new[] {
			// The stool dragged onto the counter: the no-entry mark, and confirming does nothing.
			"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60",
			"click " + Menu + "MenuItem_MOVE/btnPush", "frames 60",
			"dragui " + Panel + "furnitureManager/Floor_5_1003 100 -100 10", "frames 30",
			"click " + Menu + "MenuItem_CONFIRM/btnPush", "frames 60", "screen",
			// Dragged on to a free cell and confirmed; then the counter turned and confirmed.
			"dragui " + Panel + "furnitureManager/Floor_5_1003 200 0 10", "frames 30",
			"click " + Menu + "MenuItem_CONFIRM/btnPush", "frames 60",
			"click " + Panel + "furnitureManager/Floor_4_1001", "frames 60",
			"click " + Menu + "MenuItem_MOVE/btnPush", "frames 60",
			"click " + Menu + "MenuItem_ROTATION/btnPush", "frames 60",
			"click " + Menu + "MenuItem_CONFIRM/btnPush", "frames 60",
			// Leaving sends the changes; the room read again has them.
			"click " + Footer + "homeButton", "frames 900",
			"click " + Footer + "roomButton", "frames 900",
			"click " + Panel + "furnitureManager/Floor_4_1001", "frames 60", "screen",
			"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		// The output is cut before the second drag of the stool, so After finds the screen taken
		// while the stool was still over the counter rather than a later one.
		string refused = PlayerRun.After(output.Substring(0, output.IndexOf("> dragui " + Panel + "furnitureManager/Floor_5_1003 200 0", System.StringComparison.Ordinal)), "screen");
		Assert.Contains("RoomFurnitureNgIconIndicator", refused);
		// The confirm button must still be on screen, because the move goes on with a second drag
		// after the refused confirm.
		Assert.Contains("MenuItem_CONFIRM", refused);
		// The stool's single highlighted cell, z01_x01, is where the counter stands, which is why
		// the move was refused.
		Assert.Equal(new[] { "z01_x01" }, Highlighted(refused));
		Assert.Contains("/room/status/update_room", output);
		// Back in the room: the counter (2 wide) now runs in depth from x1 z1, the stool is at x2 z0.
		Assert.Equal(new[] { "z01_x01", "z02_x01" }, Highlighted(Between(output, "click " + Panel + "furnitureManager/Floor_4_1001", "click")));
		// The last screen has the stool selected after re-entry, so its one cell shows where the
		// move left it.
		Assert.Equal(new[] { "z00_x02" }, Highlighted(PlayerRun.After(output, "screen")));
	}

	/// <summary>
	/// Puts both pieces away in one step, sorts storage by sale price, filters it to chairs, locks
	/// the stool and places it again from storage. After re-entry the stool must be back in the
	/// room and the counter still stored.
	/// </summary>
	[Fact]
	public void AllFurniturePutAwayAtOnceIsSortedAndFilteredInStorageAndPlacedAgain()
	{
		const string storage = Modals + "RoomStorageItemModal/";
		var commands = ToRoom();
		commands.AddRange(new[] {
			"click " + Panel + "furnitureManager/Floor_4_1001", "frames 60",
			"click " + Menu + "MenuItem_MULTIPLE_STORAGE/btnPush", "frames 60",
			"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60", "screen",
			"click " + Menu + "MenuItem_STORAGE/btnPush", "frames 120", "screen",
			"click " + Modals + "OneBtnModal/btnClose", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnStorage", "frames 300",
			// The sort menu's "low sale price first", as its list wires it to the modal.
			"call " + storage + "dropDownSort set_value 2", "call " + Modals + "RoomStorageItemModal OnSortValueChanged 2", "frames 30", "screen",
			// The furniture tab, then its chairs.
			"call " + Modals + "RoomStorageItemModal OnTabButton 2", "frames 30",
			"call " + storage + "dropDownSubCategory set_value 2", "call " + Modals + "RoomStorageItemModal OnSubCategoryValueChanged 2", "frames 30",
			"click " + storage + "list/parentList/RoomStorageItemDataView_0000000000/btnLock", "frames 30", "screen",
			"click " + storage + "list/parentList/RoomStorageItemDataView_0000000000/btnItemSelect", "frames 120",
			"click " + Menu + "MenuItem_CONFIRM/btnPush", "frames 120",
			"click " + Footer + "homeButton", "frames 900",
			"click " + Footer + "roomButton", "frames 900", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		// Read between the stool click and the next menu press, once both pieces have been picked
		// to be stored together.
		Assert.Contains("contentDetailText \"2 / 100\"", Between(output, "click " + Panel + "furnitureManager/Floor_5_1003", "click " + Menu));
		// The confirmation message must carry the count of pieces put away, 2.
		Assert.Contains("txtMessage \"2件の家具を収納しました。\"", PlayerRun.After(output, "click " + Menu + "MenuItem_STORAGE/btnPush"));
		// Lowest sale price first: the stool (30) before the counter (100).
		string sorted = PlayerRun.After(output, "call " + Modals + "RoomStorageItemModal OnSortValueChanged 2");
		// In the sorted screen, the stool's name must come before the counter's; IndexOf gives the
		// first position of each name.
		Assert.True(sorted.IndexOf("txtItemName \"スツール\"", System.StringComparison.Ordinal) < sorted.IndexOf("txtItemName \"バーカウンター\"", System.StringComparison.Ordinal));
		Assert.Contains("m_CaptionText \"売値が低い順\"", sorted);
		// Chairs only: the stool, now locked.
		string chairs = Between(output, "click " + storage + "list/parentList/RoomStorageItemDataView_0000000000/btnLock", "click");
		Assert.Contains("m_CaptionText \"イス\"", chairs);
		// The counter is not a chair, so with the sub-category applied it must be absent from the
		// list altogether.
		Assert.DoesNotContain("バーカウンター", chairs);
		Assert.Contains("objLock", chairs);
		// The stool placed from storage stays in the room; the counter stays stored.
		string again = PlayerRun.After(output, "screen");
		Assert.Contains("Floor_5_1003", again);
		Assert.DoesNotContain("Floor_4_1001", again);
	}

	/// <summary>
	/// Buys the fifth shop entry, the stone floor, to replace the wood floor, then buys two round
	/// tables and a stool in bulk into storage. Storage must end up holding all four items.
	/// </summary>
	[Fact]
	public void ANewFloorBoughtReplacesTheOldOneAndABulkPurchaseGoesToStorage()
	{
		const string shop = Modals + "RoomShopItemModal/";
		var commands = ToRoom();
		commands.AddRange(new[] {
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnItemShop", "frames 300",
			"click " + Modals + "RoomShopSelectModal/dataViews/RoomShopSelectDataView/btnOnTap", "frames 300",
			"click " + shop + "list/parentList/RoomShopItemDataView_0000000004/btnItemSelect", "frames 300",
			"click " + Menu + "MenuItem_CONFIRM/btnPush", "frames 300",
			"click " + Modals + "RoomShopPurchaseConfirmModal/btnPurchase", "frames 300",
			"click " + Modals + "RoomShopPurchaseSuccessModal/btnDone", "frames 300", "screen",
			"click " + Panel + "sideMenu/mainMenu/btnItemShop", "frames 300",
			"click " + Modals + "RoomShopSelectModal/dataViews/RoomShopSelectDataView/btnOnTap", "frames 300",
			"click " + shop + "btnBulkPurchaseMode", "frames 30",
			"click " + shop + "list/parentList/RoomShopItemDataView_0000000001/btnItemIncrease",
			"click " + shop + "list/parentList/RoomShopItemDataView_0000000001/btnItemIncrease",
			"click " + shop + "list/parentList/RoomShopItemDataView_0000000002/btnItemIncrease", "frames 30",
			"click " + shop + "btnBulkPurchase", "frames 300", "screen",
			"click " + Modals + "RoomShopBulkPurchaseConfirmModal/btnPurchase", "frames 300", "screen",
			"click " + Modals + "RoomShopBulkPurchaseSuccessModal/btnDone", "frames 300",
			"click " + Panel + "sideMenu/mainMenu/btnStorage", "frames 300", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		// The count is halved because each purchase's path appears twice in the output, so 4
		// matches mean the floor purchase and the one bulk purchase.
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, "/room/shop/purchase_shop_item").Count / 2);
		// The stone floor (room item 4) lies in the room; the wood floor went to storage.
		string swapped = Between(output, "click " + Modals + "RoomShopPurchaseSuccessModal/btnDone", "click " + Panel + "sideMenu/mainMenu/btnItemShop");
		Assert.Contains("PlaneFloor_6_4", swapped);
		// The new user's floor, PlaneFloor_1_1 from the first test, must be gone from the room.
		Assert.DoesNotContain("PlaneFloor_1_1", swapped);
		// Two round tables and a stool at the day's prices, from what the floor left.
		string confirm = Between(output, "click " + shop + "btnBulkPurchase", "click " + Modals + "RoomShopBulkPurchaseConfirmModal/btnPurchase");
		var prices = System.Text.RegularExpressions.Regex.Matches(confirm, "txtPrice \"(\\d+)\"");
		int before = int.Parse(System.Text.RegularExpressions.Regex.Match(confirm, "txtBeforeUserMoney \"([\\d,]+) G\"").Groups[1].Value.Replace(",", ""));
		// The first price is counted twice to match the two increases on entry 1. With prices of
		// 50 and 30 and 800 G before, the check would expect "670 G".
		int sum = 2 * int.Parse(prices[0].Groups[1].Value) + int.Parse(prices[1].Groups[1].Value);
		Assert.Contains("txtAfterUserMoney \"" + (before - sum).ToString("#,0") + " G\"", confirm);
		Assert.Contains("txtMessage \"を購入して収納しました\"", PlayerRun.After(output, "click " + Modals + "RoomShopBulkPurchaseConfirmModal/btnPurchase"));
		string stored = PlayerRun.After(output, "screen");
		foreach (var name in new[] { "木の床", "丸テーブル", "スツール" }) Assert.Contains("txtItemName \"" + name + "\"", stored);
		// The replaced wood floor, two tables and a stool make the 4 in "4 / 100".
		Assert.Contains("txtStorageCount \"4 / 100\"", stored);
	}

	/// <summary>
	/// Saves a preset with the stool, then sells the stool, renames the preset and loads it. The
	/// rename must reach the server, the load message must use the new name, and the note must list
	/// the stool that could not be placed.
	/// </summary>
	[Fact]
	public void ARenamedPresetLoadedAfterItsStoolWasSoldNotesWhatItCouldNotPlace()
	{
		const string select = Modals + "RoomPresetSelectModal/";
		var commands = ToRoom();
		commands.AddRange(new[] {
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnPreset", "frames 300",
			"click " + Modals + "RoomPresetModal/btnPresetSave", "frames 120",
			"click " + select + "btnPresetSelect", "frames 120",
			"click " + Modals + "RoomPresetSaveConfirmModal/btnDone", "frames 300",
			"click " + Modals + "RoomPresetSavedModal/btnClose", "frames 120",
			// The stool put away and sold.
			"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60",
			"click " + Menu + "MenuItem_STORAGE/btnPush", "frames 120",
			"click " + Panel + "sideMenu/mainMenu/btnStorage", "frames 300",
			"click " + Modals + "RoomStorageItemModal/btnSellMode", "frames 30",
			"click " + Modals + "RoomStorageItemModal/list/parentList/RoomStorageItemDataView_0000000000/btnItemIncrease", "frames 30",
			"click " + Modals + "RoomStorageItemModal/btnSell", "frames 300",
			"click " + Modals + "RoomStorageSaleFurnitureConfirmModal/btnSale", "frames 300",
			"click " + Modals + "RoomStorageSaleFurnitureSuccessModal/btnDone", "frames 300",
			// The preset renamed in the load list, as its input field hands the text over, then loaded.
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnPreset", "frames 300",
			"click " + Modals + "RoomPresetModal/btnPresetLoad", "frames 120",
			"click " + select + "contents/RoomPresetDataView/btnNameEdit", "frames 120",
			"call " + Modals + "RoomPresetNameEditModal/inputField set_text マイバー",
			"call " + Modals + "RoomPresetNameEditModal OnEditEnded マイバー",
			"click " + Modals + "RoomPresetNameEditModal/btnDone", "frames 120", "screen",
			"click " + select + "btnPresetSelect", "frames 120",
			"click " + Modals + "RoomPresetLoadConfirmModal/btnDone", "frames 600", "screen",
			"click " + Modals + "RoomPresetloadedModal/btnClose", "frames 120", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		Assert.Contains("/room/favorite/edit_favorite_room_name", output);
		// The preset list after the rename must show the new name.
		Assert.Contains("txtPresetName \"マイバー\"", PlayerRun.After(output, "click " + Modals + "RoomPresetNameEditModal/btnDone"));
		// After loading, the message must carry the new name rather than the slot's old one.
		Assert.Contains("txtMessage \"マイバーを設置しました\"", PlayerRun.After(output, "click " + Modals + "RoomPresetLoadConfirmModal/btnDone"));
		// The counter is back; the sold stool is named in the note.
		string note = PlayerRun.After(output, "screen");
		Assert.Contains("RoomPresetLoadedNoteModal", note);
		Assert.Contains("txtItemName \"スツール\"", note);
		Assert.Contains("Floor_4_1001", note);
		Assert.DoesNotContain("Floor_5_1003", note);
	}

	/// <summary>
	/// Runs time in the own room. Staff heart balloons appear first and one is taken; then two job
	/// objects appear and are collected; then the gold they bring pays for the first room
	/// extension.
	/// </summary>
	[Fact]
	public void AStaffHeartJobObjectsAndTheRoomExtensionRunInTheOwnRoom()
	{
		const string jobs = Panel + "jobObjectManager/parent/";
		var commands = ToRoom();
		commands.AddRange(new[] {
			// Staff hearts come within 90 s (m_config CHARA_TRUST_LOTTERY), before any job object.
			"frames 4800", "screen",
			"click " + Panel + "indicatorManager/RoomBalloonIndicator", "frames 60",
			// Job objects after 100 s: the garbage's coins drawn here, the delivery's by the server.
			"frames 1500", "screen",
			"click \"" + jobs + "JobObject_1_1_garbage (garbage)\"", "frames 120",
			"click \"" + jobs + "JobObject_2_2_delivery (delivery)\"", "frames 120", "screen",
			"call " + Modals + "RoomJobObjectGetItemModal OnAnimClosed", "frames 600", "screen",
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnRoomExtend", "frames 120", "screen",
			"click " + Modals + "RoomExtendModal/btnDone", "frames 900",
			"click " + Modals + "OneBtnModal/btnClose", "frames 60", "screen",
			"click " + Panel + "furnitureManager/Floor_4_1001", "frames 60", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		// Reads from the long wait to the first click after it, which is the room before any job
		// object appears.
		string hearts = Between(output, "frames 4800", "click");
		// Exactly three balloon indicators must be on that screen.
		Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(hearts, "RoomBalloonIndicator").Count);
		Assert.DoesNotContain("JobObject_", hearts);
		// Taking a balloon must send up_chara_trust.
		Assert.Contains("/room/status/up_chara_trust", output);
		// After the second wait, the garbage job object must be on screen.
		Assert.Contains("JobObject_1_1_garbage (garbage)", Between(output, "frames 1500", "click"));
		// Halved as for purchases: two save calls, one for each job object taken.
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, "/room/status/save_job_object").Count / 2);
		// The server's draw for the delivery is shown; coins from both are added.
		string reward = Between(output, "click \"" + jobs + "JobObject_2_2_delivery (delivery)\"", "call");
		Assert.Contains("RoomJobObjectGetItemModal", reward);
		Assert.Contains("txtItemName \"ゴールド\"", reward);
		// The extension: 6x6 to 8x8 for the first step's 100 G, from coins the job objects raised.
		string extend = Between(output, "click " + Panel + "sideMenu/mainMenu/btnRoomExtend", "click");
		// Commas are removed before parsing; the amount is checked as a lower bound rather than an
		// exact sum because both job rewards are drawn.
		int money = int.Parse(System.Text.RegularExpressions.Regex.Match(extend, "txtBeforeConsumeItemCount \"([\\d,]+) ゴールド\"").Groups[1].Value.Replace(",", ""));
		Assert.True(money >= 1040, "money " + money);
		Assert.Contains("txtNextRoomSize \"8マスx8マス\"", extend);
		Assert.Contains("txtMessage \"100 ゴールド\"", extend);
		Assert.Contains("/room/status/extend_capacity", output);
		string bigger = PlayerRun.After(output, "screen");
		// Cell 063 at z07 x07 is the last cell of an 8 × 8 floor (7 × 8 + 7 = 63). A 6 × 6 floor
		// ends at z05 x05, so this name appearing shows the extension took effect.
		Assert.Contains("063_GridFloor_z07_x07", bigger);
		// The footer money after closing the result must be the gold before, minus the 100 G paid:
		// 1,040 gives "940".
		Assert.Contains("txtMoney \"" + (money - 100).ToString("#,0") + "\"", Between(output, "click " + Modals + "OneBtnModal/btnClose", "click"));
	}

	/// <summary>
	/// Sends another player's order into the bar's sales. A neighbour on its own thread orders once
	/// the player's bar is listed. The player then collects 100 G, sees the guest in the order
	/// history, buys a radio, switches its character and colour, and leaves so that the colour is
	/// stored.
	/// </summary>
	[Fact]
	public void OrderCoinsAreCollectedTheHistoryListsTheGuestAndTheRadioKeepsItsColour()
	{
		using (var server = new GameServerStandIn.GameServer(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources")))
		{
			server.Start();
			// A neighbour who orders at the player's bar as soon as it exists (through the server's
			// own door, one call at a time).
			var neighbour = System.Threading.Tasks.Task.Run(() => OrderAtTheFirstOtherBar(server.Url));
			var commands = ToRoom();
			const string shop = Modals + "RoomShopItemModal/";
			commands.AddRange(new[] {
				"click " + Panel + "sideMenu/orderSales/btnClick", "frames 600", "screen",
				"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
				"click " + Panel + "sideMenu/mainMenu/btnOrderHistory", "frames 300", "screen",
				"click Scene_ugui/modalMgr/trModal/RoomOrderHistoryModal/btnClose", "frames 120",
				// A radio bought and placed, then whose programmes and the colour chosen.
				"click " + Panel + "sideMenu/mainMenu/btnItemShop", "frames 300",
				"click " + Modals + "RoomShopSelectModal/dataViews/RoomShopSelectDataView/btnOnTap", "frames 300",
				"click " + shop + "list/parentList/RoomShopItemDataView_0000000006/btnItemSelect", "frames 300",
				"click " + Menu + "MenuItem_CONFIRM/btnPush", "frames 300",
				"click " + Modals + "RoomShopPurchaseConfirmModal/btnPurchase", "frames 300",
				"click " + Modals + "RoomShopPurchaseSuccessModal/btnDone", "frames 300",
				"click \"" + Panel + "furnitureManager/Floor_6_1004 (Radio)\"", "frames 60",
				"click " + Menu + "MenuItem_RADIO/btnPush", "frames 300", "screen",
				// The second character and the second colour (the first of each moved to the end).
				"click " + Modals + "RoomRadioModal/btnCharaSelect", "frames 120",
				"call " + Modals + "RoomRadioCharaSelectModal/contents/RoomRadioCharaDataView SetAsLastSibling",
				"click " + Modals + "RoomRadioCharaSelectModal/contents/RoomRadioCharaDataView/BtnSelect", "frames 120", "screen",
				"click " + Modals + "RoomRadioModal/btnChangeColor", "frames 120",
				"call " + Modals + "RoomRadioChangeColorModal/contents/RoomRadioChangeColorUnit SetAsLastSibling",
				"click " + Modals + "RoomRadioChangeColorModal/contents/RoomRadioChangeColorUnit/btnSelect", "frames 120",
				"click " + Modals + "RoomRadioModal/btnClose", "frames 120",
				"click " + Footer + "homeButton", "frames 900", "quit",
			});
			string output = PlayerRun.PlayWith(server.Url, commands.ToArray());
			// Result waits for the neighbour's task. It is false when the order call did not
			// return status 200, or when no bar appeared within the task's minute.
			Assert.True(neighbour.Result, "the neighbour did not order");
			// One order of 100 G collected.
			Assert.Contains("/room/status/collect_order_sales", output);
			// The new user's 1,000 G plus the one 100 G order gives "1,100".
			Assert.Contains("txtMoney \"1,100\"", Between(output, "click " + Panel + "sideMenu/orderSales/btnClick", "click"));
			string history = Between(output, "click " + Panel + "sideMenu/mainMenu/btnOrderHistory", "click");
			// The history must hold a profile entry and must not show the none-ordered object.
			Assert.Contains("RoomUserProfileDataView", history);
			Assert.DoesNotContain("objNoneOrdered", history);
			// The radio first opens on the first character's programme. After the picker's first
			// entry is moved last, the click lands on the second character.
			Assert.Contains("txtRadioTitle \"アオイのBARラジオ 第1回\"", Between(output, "click " + Menu + "MenuItem_RADIO/btnPush", "click"));
			Assert.Contains("txtRadioTitle \"ミドリのBARラジオ 第1回\"", Between(output, "click " + Modals + "RoomRadioCharaSelectModal/contents/RoomRadioCharaDataView/BtnSelect", "click"));
			// Leaving the room sent the colour, which the bar keeps.
			var player = System.Linq.Enumerable.First(server.Users.Values, u => u.Uuid != "neighbour");
			// The colour is read straight from the server's user_room_status row, which the
			// leaving sent.
			Assert.Equal("#FF8080", (string)player.Table("user_room_status")[0]["radio_color"]);
		}
	}

	/// <summary>
	/// Fills storage with 100 stools, then puts away the placed stool. That must open the
	/// full-storage modal, the offer must raise the places by ten, and the next put-away must
	/// succeed.
	/// </summary>
	[Fact]
	public void PuttingAwayIntoAFullStorageOffersMoreRoomForCrystals()
	{
		using (var server = new GameServerStandIn.GameServer(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources")))
		{
			server.Start();
			// A player whose storage is full: 100 stools bought into it; the account is taken over
			// on the device with its transfer ID.
			string login = server.HandleApi("auth/login/index", "{\"common\":{},\"action\":{\"uuid\":\"full\"}}", null);
			// The auth key comes from the login reply's action and goes with each later direct
			// call; the server answers those calls with the no-auth status when the key is
			// missing.
			string key = (string)System.Text.Json.Nodes.JsonNode.Parse(login)["action"]["auth_key"];
			server.HandleApi("portal/manage/create", "{\"common\":{},\"action\":{\"id\":\"barfull01\",\"password\":\"pass1234\"}}", key);
			// Coins are raised first so the hundred stools can be paid for.
			server.Users["full"].GameCoin = 5000;
			// "103" is repeated 100 times and joined with commas, so one call buys one stool for
			// each id.
			string stools = string.Join(",", System.Linq.Enumerable.Repeat("103", 100));
			server.HandleApi("room/shop/purchase_shop_item", "{\"common\":{},\"action\":{\"room_shop_item_ids\":\"" + stools + "\",\"room_shop_id\":1,\"room_id\":-1}}", key);
			const string title = "Scene_ugui/pageMgr/pageParent/CommonPage_TITLE/main2DCamera/";
			const string account = title + "TakeOverChangeAccountPanel/";
			// The steps are written out instead of using ToRoom, because the client must take the
			// account over before it reaches Home.
			var commands = new List<string> {
				"frames 1200", "click " + Modals + "ProtocolModal/btnAgree", "frames 300",
				"click " + title + "TitleTopPanel/btnTakeOver", "frames 300",
				"click " + title + "TakeOverTopPanel/btnChangeAccountOnPreCreate", "frames 300",
				"call " + account + "inputComponent/inputID set_text barfull01", "call " + account + "inputComponent OnIDValueChanged",
				"call " + account + "inputComponent/inputPassword set_text pass1234", "call " + account + "inputComponent OnPasswordValueChanged",
				"click " + account + "btnConfirm", "frames 120",
				"click " + Modals + "TwoBtnModal/btnDone", "frames 300",
				"click " + Modals + "OneBtnModal/btnClose", "frames 1200",
				"click " + title + "TitleTopPanel/btnGoMainScene", "frames 1200",
				"click Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose", "frames 2500",
				"click " + Modals + "LoginBonusModal/btnLoginBonusModal", "frames 600",
				"click " + Footer + "roomButton", "frames 900",
				"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60",
				"click " + Menu + "MenuItem_STORAGE/btnPush", "frames 120", "screen",
				"click " + Modals + "RoomFullStorageModal/btnAddStorage", "frames 120", "screen",
				"click " + Modals + "ConsumeItemCommonModal/objTwoBtn/btnDone", "frames 600", "screen",
				"click " + Modals + "CompleteConsumeModal/btnDone", "frames 120",
			};
			commands.AddRange(new[] {
				"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60",
				"click " + Menu + "MenuItem_STORAGE/btnPush", "frames 120", "screen", "quit",
			});
			string output = PlayerRun.PlayWith(server.Url, commands.ToArray());
			// The output is cut before the add-storage click, so After finds the screen where the
			// full-storage modal first showed.
			string full = output.Substring(0, output.IndexOf("> click " + Modals + "RoomFullStorageModal/btnAddStorage", System.StringComparison.Ordinal));
			Assert.Contains("RoomFullStorageModal", PlayerRun.After(full, "screen"));
			string consume = Between(output, "click " + Modals + "RoomFullStorageModal/btnAddStorage", "click");
			// The places must go from 100 to 110.
			Assert.Contains("txtBeforeIncrementItemCount \"100\"", consume);
			Assert.Contains("txtAfterIncrementItemCount \"110\"", consume);
			Assert.Contains("txtMessage \"倉庫枠拡張が完了しました\"", Between(output, "click " + Modals + "ConsumeItemCommonModal/objTwoBtn/btnDone", "click"));
			// With ten more places the stool goes into storage.
			string stored = PlayerRun.After(output, "click " + Menu + "MenuItem_STORAGE/btnPush");
			Assert.DoesNotContain("RoomFullStorageModal", stored);
			Assert.DoesNotContain("Floor_5_1003", stored);
			// The server's state is read directly: the stool's put-away must show as a box_count
			// of 1, and FreePaidCoin must have fallen to 90.
			Assert.Equal(1, (int)server.Users["full"].Table("user_room_status")[0]["box_count"]);
			Assert.Equal(90, server.Users["full"].FreePaidCoin);
		}
	}

	/// <summary>
	/// Plays the neighbour over HTTP. It logs in, polls the visit list every 20 ms for up to 60 s,
	/// and orders at the first bar listed. It returns true only if that order came back with status
	/// 200, and false on timeout.
	/// </summary>
	static bool OrderAtTheFirstOtherBar(string url)
	{
		using (var http = new System.Net.Http.HttpClient())
		{
			// The action carries no cmd, so the server takes the command from the URL path; the
			// key goes in X-AuthKey, the header the server reads.
			System.Text.Json.Nodes.JsonNode Call(string cmd, string action, string key)
			{
				var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, url.TrimEnd('/') + "/" + cmd)
				{
					Content = new System.Net.Http.StringContent("{\"common\":{},\"action\":" + action + "}"),
				};
				if (key != null) request.Headers.Add("X-AuthKey", key);
				// Send blocks, so each call finishes before the next one starts.
				return System.Text.Json.Nodes.JsonNode.Parse(http.Send(request).Content.ReadAsStringAsync().Result);
			}
			string auth = (string)Call("auth/login/index", "{\"uuid\":\"neighbour\"}", null)["action"]["auth_key"];
			var deadline = System.DateTime.Now.AddSeconds(60);
			while (System.DateTime.Now < deadline)
			{
				// The random list stays empty until the player has logged in and has a bar to
				// visit.
				var bars = Call("room/status/get_visit_list", "{}", auth)["action"]["user_data"]["random"].AsArray();
				if (bars.Count > 0)
				{
					// The neighbour is the only other user, so the first entry is the player's
					// bar.
					string target = (string)bars[0]["user_id"];
					return (int)Call("room/status/act_order", "{\"target_user_id\":\"" + target + "\"}", auth)["common"]["status"] == 200;
				}
				System.Threading.Thread.Sleep(20);
			}
			return false;
		}
	}

	/// <summary>
	/// Opens an item's info modal three ways: from the placed stool, from the counter in the shop
	/// list, and from the stool after it was put in storage. The owner's two views must offer the
	/// lock, and the shop's view must show the listed price.
	/// </summary>
	[Fact]
	public void AnItemsInfoOpensFromThePlacedStoolFromTheShopAtItsPriceAndFromStorage()
	{
		const string info = Modals + "RoomItemInfoModal/";
		var commands = ToRoom();
		commands.AddRange(new[] {
			"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60",
			"click " + Menu + "MenuItem_INFORMATION/btnPush", "frames 120", "screen",
			"click " + info + "btnClose", "frames 120",
			"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60",
			"click " + Menu + "MenuItem_STORAGE/btnPush", "frames 120",
		});
		// Take(6) keeps the first three clicks and their waits, up to opening the first shop. It
		// leaves out picking the item, so that the info button can be pressed instead.
		commands.AddRange(ShopsFirstItem.Take(6));
		commands.AddRange(new[] {
			"click " + Modals + "RoomShopItemModal/list/parentList/RoomShopItemDataView_0000000000/btnBulkPurchaseInfo", "frames 120", "screen",
			"click " + info + "btnClose", "frames 120",
			"click " + Modals + "RoomShopItemModal/btnCancel", "frames 120",
			"click " + Panel + "sideMenu/mainMenu/btnStorage", "frames 300",
			"click " + Modals + "RoomStorageItemModal/list/parentList/RoomStorageItemDataView_0000000000/btnBulkPurchaseInfo", "frames 120", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		// The owner's stool, its lock to be set, in the room and in storage.
		foreach (var from in new[] { "click " + Menu + "MenuItem_INFORMATION/btnPush", "click " + Modals + "RoomStorageItemModal/list" })
		{
			// The second start string is a prefix of the storage info click, the only storage list
			// click in this run.
			string stool = Between(output, from, "click");
			// Cut from the modal's name on, so the checks skip the list behind the modal.
			stool = stool.Substring(stool.IndexOf("RoomItemInfoModal", System.StringComparison.Ordinal));
			Assert.Contains("txtItemName \"スツール\"", stool);
			Assert.Contains("btnLock", stool);
		}
		// The shop's counter at the price its list shows (the day's sale included).
		string shop = Between(output, "click " + Modals + "RoomShopItemModal/list", "click");
		// The list price is read before the info modal's own text, then compared with the price
		// that the modal shows.
		string listed = System.Text.RegularExpressions.Regex.Match(shop, "txtPrice \"(\\d+)\"").Groups[1].Value;
		shop = shop.Substring(shop.IndexOf("RoomItemInfoModal", System.StringComparison.Ordinal));
		Assert.Contains("txtItemName \"バーカウンター\"", shop);
		Assert.Contains("txtPrice \"" + listed + "\"", shop);
	}

	/// <summary>
	/// The skill list for the new user's room must name the counter's skill and must not show the
	/// object used when no skill exists.
	/// </summary>
	[Fact]
	public void TheSkillsOfTheFurnitureInTheRoomAreListed()
	{
		var commands = ToRoom();
		commands.AddRange(new[] {
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnSkill", "frames 120", "screen", "quit",
		});
		string skills = PlayerRun.After(PlayerRun.Play(commands.ToArray()), "screen");
		Assert.Contains("skillText \"バーカウンター：お店の売上が5%アップ\"", skills);
		Assert.DoesNotContain("notExistSkillObject", skills);
	}

	/// <summary>
	/// Shows the day's sales on the next day's first entry. The server clock moves a day ahead once
	/// any user has a sale, so the player's next room entry must show the sales modal, and only
	/// once.
	/// </summary>
	[Fact]
	public void TheDaysSalesAreShownOnTheFirstEntryOfTheNextDay()
	{
		using (var server = new GameServerStandIn.GameServer(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources")))
		{
			server.Start();
			// The next day begins once the bar has made a sale: a neighbour's order, collected.
			server.Clock = () => System.Linq.Enumerable.Any(server.Users.Values, u => u.Sales.Count > 0) ? System.DateTime.Now.AddDays(1) : System.DateTime.Now;
			var neighbour = System.Threading.Tasks.Task.Run(() => OrderAtTheFirstOtherBar(server.Url));
			var commands = ToRoom();
			commands.AddRange(new[] {
				"click " + Panel + "sideMenu/orderSales/btnClick", "frames 600",
				// Home on the new day gives its login bonus.
				"click " + Footer + "homeButton", "frames 2500",
				"click " + Modals + "LoginBonusModal/btnLoginBonusModal", "frames 600",
				"click " + Footer + "roomButton", "frames 900", "screen",
				"click " + Modals + "RoomSalesModal/nextButton", "frames 300", "screen", "quit",
			});
			string output = PlayerRun.PlayWith(server.Url, commands.ToArray());
			Assert.True(neighbour.Result, "the neighbour did not order");
			// The sales modal must not appear before the collect click.
			Assert.DoesNotContain("RoomSalesModal", output.Substring(0, output.IndexOf("> click " + Panel + "sideMenu/orderSales", System.StringComparison.Ordinal)));
			// The 100 G the order brought: three digits, the bar's best day.
			string sales = Between(output, "click " + Footer + "roomButton", "click");
			Assert.Contains("RoomSalesModal", sales);
			// 100 has three digits, so the screen shows a digit2 object but no digit3.
			Assert.Contains("digit2", sales);
			Assert.DoesNotContain("digit3", sales);
			var player = System.Linq.Enumerable.First(server.Users.Values, u => u.Uuid != "neighbour");
			// The server must have recorded 100 as the bar's best day.
			Assert.Equal(100, (int)player.Table("user_room_status")[0]["daily_sales_max"]);
			// The last screen, after nextButton, must no longer show the modal.
			Assert.DoesNotContain("RoomSalesModal", PlayerRun.After(output, "screen"));
		}
	}

	/// <summary>
	/// A lock set in storage must survive leaving and re-entering. A locked stool picked for sale
	/// must reach neither the sell call nor its confirm modal.
	/// </summary>
	[Fact]
	public void AStoolLockedInStorageIsStillLockedAfterComingBackAndIsNotSold()
	{
		const string storage = Modals + "RoomStorageItemModal/";
		const string stool = storage + "list/parentList/RoomStorageItemDataView_0000000000/";
		var commands = ToRoom();
		commands.AddRange(new[] {
			"click " + Panel + "furnitureManager/Floor_5_1003", "frames 60",
			"click " + Menu + "MenuItem_STORAGE/btnPush", "frames 120",
			"click " + Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + Panel + "sideMenu/mainMenu/btnStorage", "frames 300",
			"click " + stool + "btnLock", "frames 30",
			"click " + storage + "btnCancel", "frames 120",
			"click " + Footer + "homeButton", "frames 900",
			"click " + Footer + "roomButton", "frames 900",
			"click " + Panel + "sideMenu/mainMenu/btnStorage", "frames 300", "screen",
			"click " + storage + "btnSellMode", "frames 30",
			"click " + stool + "btnItemIncrease", "frames 30",
			"click " + storage + "btnSell", "frames 300", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		// Reads from the last storage button click, which comes after re-entry.
		Assert.Contains("objLock", Between(output, "click " + Panel + "sideMenu/mainMenu/btnStorage", "click"));
		Assert.DoesNotContain("/room/shop/sell_shop_item", output);
		Assert.DoesNotContain("RoomStorageSaleFurnitureConfirmModal", PlayerRun.After(output, "screen"));
	}

	/// <summary>
	/// Checks the footprint of a 2 × 1 piece centred on x3 z3, before and after a turn, without
	/// running the game.
	/// </summary>
	[Fact]
	public void FootprintSwapsWidthAndDepthWhenTurned()
	{
		var content = new GameObject("content").AddComponent<RoomContentBase>();
		content.size.width = 2;
		content.size.depth = 1;
		var center = new RoomAxis { x = 3, z = 3 };
		var rect = new RoomRect();
		// Unturned, the width runs along x: left 3 to right 4, with top and bottom both 3.
		RoomUtility.CreateRect(content, ref rect, center);
		Assert.Equal(new[] { 3, 4, 3, 3 }, new[] { rect.left, rect.right, rect.top, rect.bottom });
		content.SetDirection(1);
		// After SetDirection(1), InvertRect recomputes the rect in place, so the 2 now runs along
		// z (bottom 3 to top 4) while x stays 3.
		RoomUtility.InvertRect(content, ref rect, center);
		// Turned, it covers x 3 and z 3..4.
		Assert.Equal(new[] { 3, 3, 4, 3 }, new[] { rect.left, rect.right, rect.top, rect.bottom });
	}
}
