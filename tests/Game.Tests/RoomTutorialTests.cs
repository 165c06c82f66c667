// The room: the tutorial's room steps, from Home's guide through the room to its end, and
// a radio programme played to its end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using Xunit;

public class RoomTutorialTests
{
	const string Modals = "Scene_ugui/modalMgr/trModal/";
	const string Mask = "Scene_ugui/modalMgr/TutorialViewer/parentMaskObject/";
	const string Guide = "click Scene_ugui/modalMgr/TutorialViewer/btnExplain";

	// A user who left the tutorial after naming (its Home step) is led from Home's guide into the
	// room: the job objects tapped away, the second starter set chosen and confirmed, the bar named;
	// then back Home, where the tutorial ends with the day's login bonus.
	[Fact]
	public void TheTutorialGoesFromHomeThroughTheRoomsStepsAndEndsAtHome()
	{
		const string Select = Modals + "RoomTutorialPresetSelectModal/";
		using (var game = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources")))
		{
			game.NewUserTutorialStep = 1300;
			game.Start();
			var commands = new List<string>(StartTests.ToHome) {
				"frames 600", Guide, "frames 200", Guide, "frames 600", "click " + Mask + "roomButton(Clone)", "frames 900",
				Guide, "frames 300", "click " + Mask + "RoomTutorialJobObject/btnAdvance", "frames 120",
				"click \"" + Mask + "JobObject_1_1_garbage (garbage)\"", "frames 120",
				"click \"" + Mask + "JobObject_2_2_delivery (delivery)\"", "frames 300",
				Guide, "frames 300", "click " + Select + "scrollRect/viewport/contents/RoomTutorialPresetDataView#1/btnSelect",
				"click " + Select + "btnPresetSelect", "frames 120", "screen",
				"click " + Modals + "RoomTutorialPresetConfirmModal/btnSelect", "frames 600", "screen",
				Guide, "frames 300", "call " + Modals + "ProfileBarNameChangeModal/inputBarName set_text BARアオイ",
				"click " + Modals + "ProfileBarNameChangeModal/btnConfirm", "frames 300", "screen",
				Guide, "frames 300", "click " + Mask + "homeButton(Clone)", "frames 1200", "screen", "quit",
			};
			string output = PlayerRun.PlayWith(game.Url, commands.ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("/room/status/save_job_object", output);
			Assert.Contains("txtPresetName \"ポップなバー\"", screens[1]);
			// The room now holds the second set: its table and stool, not the first room's counter.
			Assert.Contains("_1002\n", screens[2]);
			Assert.DoesNotContain("_1001\n", screens[2]);
			Assert.Contains("txtExplain \"「BARアオイ」、いい名前ですね。ホームに戻りましょう。\"", screens[3]);
			Assert.Contains("LoginBonusModal", screens[4]);
			var user = game.Users.Values.Single();
			Assert.Equal(9999, user.TutorialStep);
			Assert.Equal(new long[] { 1, 2, 3, 1002, 1003 }, user.Table("user_room_item").Select(i => (long)i["room_item_id"]).OrderBy(i => i));
		}
	}

	// A radio bought and placed; its first programme, played, ends by itself (the stand-in's cues
	// are silent) and the radio shows stopped again.
	[Fact]
	public void ARadioProgrammePlaysToItsEnd()
	{
		const string Menu = RoomTests.Panel + "_canvasStatic/ContentMenu/menuItemsParent/";
		const string Play = "click " + Modals + "RoomRadioModal/radioContents/RoomRadioDataView/btnSelect";
		var commands = RoomTests.ToRoom();
		commands.AddRange(new[] {
			"click " + RoomTests.Panel + "sideMenu/mainMenu/menuButton", "frames 60",
			"click " + RoomTests.Panel + "sideMenu/mainMenu/btnItemShop", "frames 300",
			"click " + Modals + "RoomShopSelectModal/dataViews/RoomShopSelectDataView/btnOnTap", "frames 300",
			"click " + Modals + "RoomShopItemModal/list/parentList/RoomShopItemDataView_0000000006/btnItemSelect", "frames 300",
			"click " + Menu + "MenuItem_CONFIRM/btnPush", "frames 300",
			"click " + Modals + "RoomShopPurchaseConfirmModal/btnPurchase", "frames 300",
			"click " + Modals + "RoomShopPurchaseSuccessModal/btnDone", "frames 300",
			"click \"" + RoomTests.Panel + "furnitureManager/Floor_6_1004 (Radio)\"", "frames 60",
			"click " + Menu + "MenuItem_RADIO/btnPush", "frames 300", Play, "frames 60", "screen", "quit",
		});
		string played = PlayerRun.After(PlayerRun.Play(commands.ToArray()), Play);
		Assert.DoesNotContain("Exception", played);
		Assert.Contains("objRadioStopSwitch", played);
		Assert.DoesNotContain("objPlayingIcon", played);
	}
}
