// Cards, characters, gacha, items and shop, the deck list: the jobs from the program's start (card list,
// characters, gacha draws, the item list and a ticket's link to the gacha, a card awakened on its
// cocktail road and its illustration switched, the purchase path), card sort and filter, level-up
// cost, and the purchase refused when the store answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameServerStandIn;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;

public class CardsTests
{
	readonly GameServer server = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources"));
	readonly string key;

	public CardsTests()
	{
		server.Clock = () => new DateTime(2026, 12, 14, 12, 0, 0);
		key = (string)Call(null, "auth/login/index", new JsonObject { ["uuid"] = "cards" })["action"]["auth_key"];
	}

	JsonNode Call(string authKey, string cmd, JsonObject action)
	{
		var body = new JsonObject { ["common"] = new JsonObject(), ["action"] = action };
		return JsonNode.Parse(server.HandleApi(cmd, body.ToJsonString(), authKey));
	}

	JsonNode Call(string cmd, JsonObject action) { return Call(key, cmd, action); }

	static int Status(JsonNode reply) { return (int)reply["common"]["status"]; }

	UserState User { get { return server.Users["cards"]; } }

	JsonObject Card(int cardId) { return User.Table("user_card").First(c => GameServer.ToInt(c["card_id"]) == cardId); }

	static UserCardData ToUserCard(JsonObject row) { return new UserCardData(MiniJsonData.Deserialize(row.ToJsonString())); }

	[Fact]
	public void SortByRarityDescendingThenTotalValue()
	{
		var cards = User.Table("user_card").Select(ToUserCard).ToList();
		cards.Sort((a, b) => CardSortLogic.GetUserSortParam(CARD_SORT_TYPE.RARE, CARD_ORDER.DESCEND, a, b));
		Assert.Equal(new[] { 2, 2, 1, 1, 1 }, cards.Select(c => c.mstCardData.rarityId));
		Assert.True(cards[0].totalValue >= cards[1].totalValue);
		cards.Sort((a, b) => CardSortLogic.GetUserSortParam(CARD_SORT_TYPE.RARE, CARD_ORDER.ASCEND, a, b));
		Assert.Equal(new[] { 1, 1, 1, 2, 2 }, cards.Select(c => c.mstCardData.rarityId));
	}

	[Fact]
	public void FilterByAttributeKeepsOnlyThatFlavour()
	{
		var sweet = CardFilterLogic.MasterCardFilter(CARD_FILTER_TYPE.SWEET);
		Assert.NotEmpty(sweet);
		Assert.All(sweet, c => Assert.Equal(1, c.attribute));
		Assert.Equal(Cache.mst.card.Count, CardFilterLogic.MasterCardFilter(CARD_FILTER_TYPE.ALL).Count);
	}

	[Fact]
	public void LevelUpCostAddsUpLevelByLevelAndGrows()
	{
		var lv1 = ToUserCard(Card(100101));
		var row = (JsonObject)Card(100101).DeepClone();
		row["lv"] = 5;
		var lv5 = ToUserCard(row);
		Assert.Equal(0, lv1.NeedExp(1));
		Assert.Equal(lv1.NeedExp(10), lv1.NeedExp(5) + lv5.NeedExp(10));
		Assert.True(lv5.NeedExp(6) > lv1.NeedExp(2));
		Assert.True(lv5.NeedExp(1) < 0);
	}

	[Fact]
	public void PurchaseIsRefusedWhenTheStoreAnswersUnpaid()
	{
		var iap = new PurchaseUnityInApp();
		var product = new AppProductInfo("crystal_10", string.Empty);
		bool ready = false;
		iap.InitPurchase(new[] { product }, (ok, list) => ready = ok);
		Assert.True(ready);
		string failure = null;
		AppProductInfo paid = null;
		iap.PurchaseItem(product, p => paid = p, (p, why) => failure = why);
		Assert.Equal("PaymentDeclined", failure);
		Assert.Null(paid);
	}

	// ---- jobs from the program's start ----

	const string CardPage = "Scene_ugui/pageMgr/pageParent/CommonPage_CARD/main2DCamera/";
	const string GachaPage = "Scene_ugui/pageMgr/pageParent/GachaPage_GACHA/main2DCamera/";
	const string Modal = "Scene_ugui/modalMgr/trModal/";
	const string Back = "click Scene_ugui/headerParent/Header(Clone)/headerSimple/btnBack";

	// To Home, the day's login bonus closed, then the room once (it sets up the bar the shop reads).
	static string Play(params string[] commands)
	{
		var bonus = new[] {
			"click " + Modal + "LoginBonusModal/btnGetItemModal", "frames 400", "click " + Modal + "LoginBonusModal/btnLoginBonusModal", "frames 300",
			"click Scene_ugui/footerParent/Footer(Clone)/roomButton", "frames 1500",
		};
		return PlayerRun.Play(StartTests.ToHome.Concat(bonus).Concat(commands).Concat(new[] { "quit" }).ToArray());
	}

	[Fact]
	public void TheGalleryListsTheOwnedCardAndOpensItsDetail()
	{
		const string list = CardPage + "CardGalleryPanel/list/parentList/GalleryCardDataView_0000000000/";
		string output = Play("click Scene_ugui/footerParent/Footer(Clone)/cardButton", "frames 600",
			"click " + CardPage + "CardTopPanel/btnCardGallery", "frames 900", "click " + list + "selectBtn", "frames 900", "screen");
		string detail = PlayerRun.After(output, "screen");
		Assert.Contains("CardGalleryDetailPanel", detail);
		Assert.Contains("txtName \"カード100101\"", detail);
		Assert.DoesNotContain("システムエラー", output);
	}

	static readonly string[] ToCharaDetail = {
		"click Scene_ugui/footerParent/Footer(Clone)/cardButton", "frames 600", "click " + CardPage + "CardTopPanel/btnCharaList", "frames 600",
		"click " + CardPage + "CharaListPanel/trDataViewParent/CharaListDataView/BtnSelect", "frames 600",
	};

	[Fact]
	public void ACharacterShowsItsProfileVoicesAndTrust()
	{
		string output = Play(ToCharaDetail.Concat(new[] {
			"click " + CardPage + "CharaDetailPanel/btnProfileModal", "frames 600", "screen", Back, "frames 600",
			"click " + CardPage + "CharaDetailPanel/btnVoicePanel", "frames 600", "screen", Back, "frames 600",
			"click " + CardPage + "CharaDetailPanel/btnTrustDetailModal", "frames 600", "screen",
		}).ToArray());
		Assert.Contains("txtHeight \"160\"", output);
		Assert.Contains("description \"あいさつ\"", output);
		Assert.Contains("CharaTrustDetailPanel", PlayerRun.After(output, "screen"));
		Assert.DoesNotContain("システムエラー", output);
	}

	// With no detail lines in the voice master (the characters keep their profile voices), a
	// character's voice panel opens on an empty list.
	[Fact]
	public void ACharacterWithNoDetailVoicesOpensAnEmptyVoiceList()
	{
		string data = Path.Combine(Path.GetTempPath(), "cards-voice-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		string from = Path.Combine(AppContext.BaseDirectory, "Resources", "DummyData");
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(data, "DummyData", Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		string file = Path.Combine(data, "DummyData", "m_chara_voice.json");
		var voices = JsonNode.Parse(File.ReadAllText(file));
		var rows = (JsonArray)voices["rows"];
		foreach (var row in rows.Where(r => (string)r[2] == "chara_detail").ToList()) rows.Remove(row);
		File.WriteAllText(file, voices.ToJsonString());
		string output;
		using (var game = new GameServer(data))
		{
			game.Start();
			output = PlayerRun.PlayWith(game.Url, StartTests.ToHome.Concat(new[] {
				"click " + Modal + "LoginBonusModal/btnGetItemModal", "frames 400", "click " + Modal + "LoginBonusModal/btnLoginBonusModal", "frames 300",
			}).Concat(ToCharaDetail).Concat(new[] { "click " + CardPage + "CharaDetailPanel/btnVoicePanel", "frames 600", "screen", "quit" }).ToArray());
		}
		Directory.Delete(data, true);
		string panel = PlayerRun.After(output, "screen");
		Assert.Contains("CharaVoicePanel", panel);
		Assert.DoesNotContain("UnlockInfoDataView", panel);
		Assert.DoesNotContain("KeyNotFoundException", output);
	}

	// アカネ's card taken out of the room's deck: the motion panels of アオイ (in the room) and of
	// アカネ (in no room) load each one's own avatar.
	[Fact]
	public void AMotionPanelShowsTheChosenCharactersOwnAvatar()
	{
		const string motion = "click " + CardPage + "CharaDetailPanel/btnMotionPanel";
		string output = Play(new[] {
			"click Scene_ugui/footerParent/Footer(Clone)/cardButton", "frames 600", "click " + CardPage + "CardTopPanel/btnDeckList", "frames 600",
			"click " + CardPage + "DeckListPanel/slot3", "frames 600", "click " + CardPage + "CardListPanel/list/parentList/CardListDataView_0000000002/selectBtn", "frames 600",
		}.Concat(ToCharaDetail).Concat(new[] {
			motion, "frames 900", "screen", Back, "frames 600", Back, "frames 600",
			"click " + CardPage + "CharaListPanel/trDataViewParent/CharaListDataView#2/BtnSelect", "frames 600", motion, "frames 900", "screen",
		}).ToArray());
		string[] panels = output.Split(new[] { "> " + motion }, StringSplitOptions.None);
		Assert.Contains("avatar/001_001.unity3d", panels[1].Substring(0, panels[1].IndexOf("> screen", StringComparison.Ordinal)));
		Assert.Contains("avatar/003_001.unity3d", panels[2].Substring(0, panels[2].IndexOf("> screen", StringComparison.Ordinal)));
		Assert.Contains("CharaMotionPanel", PlayerRun.After(output, "screen"));
		Assert.DoesNotContain("システムエラー", output);
	}

	static readonly string[] GoldTenDraw = {
		"click Scene_ugui/footerParent/Footer(Clone)/gachaButton", "frames 1500",
		"click " + GachaPage + "GachaTopPanel/content/GachaContent_2/successionGachaButton", "frames 600",
		"click " + Modal + "GachaPlayCheckModal/doneButton", "frames 1500",
		"click " + GachaPage + "GachaAnimationPanel/animation/skipButton", "frames 600",
		"click " + GachaPage + "GachaAnimationPanel/animation/btnResult", "frames 600",
		"click " + GachaPage + "GachaAnimationPanel/animation/btnResult", "frames 900",
	};

	// A gold ten-draw brings items; the shop top refreshes them, the item list's ticket tab shows the
	// ticket, whose use button leads to the gacha; the flowers are given to a character, raising its
	// trust rank.
	[Fact]
	public void AGoldTenDrawBringsATicketThatLeadsToTheGachaAndAGiftRaisesTrust()
	{
		const string items = "Scene_ugui/pageMgr/pageParent/CommonPage_SHOP/main2DCamera/ItemTopPanel/";
		const string gift = Modal + "CharaPresentSelectModal/";
		string output = Play(GoldTenDraw.Concat(new[] {
			"click Scene_ugui/footerParent/Footer(Clone)/shopButton", "frames 900",
			"click Scene_ugui/headerParent/Header(Clone)/headerSimple/menuButton", "frames 300",
			"click Scene_ugui/modalMgr/trMenuModal/MenuModal/btnItem", "frames 900",
			"click " + items + "ticketBtn", "frames 60", "screen",
			"click " + items + "ticket/ItemMenuDataView/btnUse", "frames 1500", "screen",
		}).Concat(ToCharaDetail).Concat(new[] {
			"click " + CardPage + "CharaDetailPanel/btnPresentSelectModal", "frames 600",
			"click " + gift + "trParent/IntimacyItemComponent/itemSelectBtnComponent", "frames 30",
			"click " + gift + "plusBtnComponent", "frames 30", "click " + gift + "plusBtnComponent", "frames 30",
			"click " + gift + "execBtn", "frames 300", "click " + Modal + "TwoBtnModal/btnDone", "frames 900", "screen",
		}).ToArray());
		Assert.Contains("/gacha/exec/index", output);
		string ticketTab = output.Substring(output.IndexOf("> screen", StringComparison.Ordinal));
		ticketTab = ticketTab.Substring(0, ticketTab.IndexOf("> click", StringComparison.Ordinal));
		Assert.Contains("txtItemDetail \"ガチャチケット × 1 個\"", ticketTab);
		Assert.DoesNotContain("花束", ticketTab);
		string gacha = output.Substring(output.IndexOf("ticket/ItemMenuDataView/btnUse", StringComparison.Ordinal));
		Assert.Contains("/gacha/list/index", gacha.Substring(0, gacha.IndexOf("> screen", StringComparison.Ordinal)));
		Assert.Contains("GachaTopPanel", gacha.Substring(gacha.IndexOf("> screen", StringComparison.Ordinal)));
		Assert.Contains("/chara/gift/index", output);
		// Two flowers (50 each) reach rank 2: the next rank is now 200 away, and the server's push
		// pops up the trust rank-up.
		Assert.Contains("txtTrustRankNext \"200\"", PlayerRun.After(output, "screen"));
		Assert.Contains("UserCharaTrustRankUpModal", PlayerRun.After(output, "screen"));
	}

	// The present box (gold, crystals) and a gold ten-draw (materials) pay for the card's road: Lv.1 →
	// 10, panels 1-2 released with materials, 3-4 with crystals (the sheet completes), then the
	// awakening panel of sheet 2; a released panel shows its detail, and the awakened card's detail
	// switches to the evolved illustration. The placeholders have no animation clips: `call` does
	// what their clip events would (the release effect's end, the result view's buttons; panel 2, a
	// costume, has two).
	[Fact]
	public void ACardAwakenedOnItsCocktailRoadSwitchesToItsEvolvedIllustration()
	{
		const string road = CardPage + "CocktailRoadTopPanelController/";
		const string result = road + "CocktailRoadPanelReleaseResultView";
		var commands = new List<string> {
			"click Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/HomeTopPanel/btnPresent", "frames 300",
			"click " + Modal + "PresentModal/lumpBtn", "frames 200", "click " + Modal + "ReceiveLumpConfirmModal/btnDone", "frames 300",
			"click " + Modal + "ReceiveLumpResultModal/btnDone", "frames 200", "click " + Modal + "PresentModal/btnCancel", "frames 200",
		};
		commands.AddRange(GoldTenDraw);
		commands.AddRange(new[] {
			"click Scene_ugui/footerParent/Footer(Clone)/cardButton", "frames 600", "click " + CardPage + "CardTopPanel/btnCardList", "frames 600",
			"click " + CardPage + "CardListPanel/list/parentList/CardListDataView_0000000004/selectBtn", "frames 600",
			"click " + CardPage + "CardDetailPanel/btnLevelUpModal", "frames 300",
		});
		for (int i = 0; i < 9; i++) commands.AddRange(new[] { "click " + Modal + "CardLevelUpModal/btnLevelUp", "frames 5" });
		commands.AddRange(new[] {
			"click " + Modal + "CardLevelUpModal/btnLevelUpEntry", "frames 300", "click " + Modal + "CardLevelUpResultModal/closeBtn", "frames 200",
			"click " + CardPage + "CardDetailPanel/btnGrowthBoardPanel", "frames 900",
		});
		Action<int, bool> release = (panel, crystals) => commands.AddRange(new[] {
			"click " + road + "grid/panel" + panel + "/btnComp", "frames 300",
		}.Concat(crystals
			? new[] { "click " + Modal + "CocktailRoadPanelReleaseModal/releaseBtnByStone", "frames 300", "click " + Modal + "CocktailRoadCrystalUseModal/releaseBtn" }
			: new[] { "click " + Modal + "CocktailRoadPanelReleaseModal/releaseBtn" }).Concat(new[] {
			"frames 600", "call " + road + "grid/panel" + panel + " ShowReleaseModal", "frames 300",
		}));
		Action<int> close = button => commands.AddRange(new[] { "call " + result + " SetButtonStatus", "click " + result + "/btnClose" + button, "frames 300" });
		release(1, false); close(1);
		commands.AddRange(new[] { "click " + road + "grid/panel1/btnComp", "frames 300", "screen", "click " + Modal + "CocktailRoadReleasedPanelDetailModal/btnCancel", "frames 300" });
		release(2, false); close(2); release(3, true); close(1); release(4, true); close(1);
		commands.AddRange(new[] { "click " + road + "animationParent/SheetComplete/btnNext", "frames 300" });
		release(1, true);
		commands.AddRange(new[] {
			"frames 300", "click " + road + "animationParent/Evolution/btnTapField", "frames 300", Back, "frames 600",
			"click " + CardPage + "CardDetailPanel/cardDetailDataView/btnCardIllustTypeDefault", "frames 300", "screen",
		});
		string output = PlayerRun.Play(StartTests.ToHome.Concat(new[] {
			"click " + Modal + "LoginBonusModal/btnGetItemModal", "frames 400", "click " + Modal + "LoginBonusModal/btnLoginBonusModal", "frames 300",
		}).Concat(commands).Concat(new[] { "quit" }).ToArray());
		Assert.DoesNotContain("player: no object", output);
		string detail = output.Substring(output.IndexOf("> screen", StringComparison.Ordinal));
		Assert.Contains("CocktailRoadReleasedPanelDetailModal", detail.Substring(0, detail.IndexOf("> click", StringComparison.Ordinal)));
		Assert.Contains("txtPanelDescription \"SWEETが100上がる\"", detail);
		Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(output, @"\[AccessStart\] \S*/panel/panel/release_panel").Count);
		Assert.DoesNotContain("[ErrorResult]", output);
		string card = PlayerRun.After(output, "screen");
		Assert.Contains("/card/illust/change/index", output);
		Assert.Contains("btnCardIllustTypeEvolved", card);
		Assert.DoesNotContain("btnCardIllustTypeDefault", card);
		Assert.Contains("txtBoardOpenRate \"5/6\"", card);
		Assert.Contains("txtOverLimitCount \"0\"", card);
		Assert.Contains("card_100101_2_icon", output.Substring(output.LastIndexOf("/card/illust/change/index", StringComparison.Ordinal)));
	}

	// The card's costume panel released with crystals: the result leads to the character's costumes,
	// now two. Home's shift banner opens the shift, where アオイ is changed into the new costume.
	[Fact]
	public void ACostumeFromTheCocktailRoadIsPutOnInTheShift()
	{
		const string road = CardPage + "CocktailRoadTopPanelController/";
		const string costumes = Modal + "CharaCostumeSelectModal/";
		using (var game = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources")))
		{
			game.Start();
			string output = PlayerRun.PlayWith(game.Url, StartTests.ToHome.Concat(new[] {
				"click " + Modal + "LoginBonusModal/btnGetItemModal", "frames 400", "click " + Modal + "LoginBonusModal/btnLoginBonusModal", "frames 300",
				"click Scene_ugui/footerParent/Footer(Clone)/cardButton", "frames 600", "click " + CardPage + "CardTopPanel/btnCardList", "frames 600",
				"click " + CardPage + "CardListPanel/list/parentList/CardListDataView_0000000004/selectBtn", "frames 600",
				"click " + CardPage + "CardDetailPanel/btnGrowthBoardPanel", "frames 900", "click " + road + "grid/panel2/btnComp", "frames 300",
				"click " + Modal + "CocktailRoadPanelReleaseModal/releaseBtnByStone", "frames 300", "click " + Modal + "CocktailRoadCrystalUseModal/releaseBtn", "frames 600",
				"call " + road + "grid/panel2 ShowReleaseModal", "frames 300", "call " + road + "CocktailRoadPanelReleaseResultView SetButtonStatus", "screen",
				"click " + road + "CocktailRoadPanelReleaseResultView/btnOther", "frames 900", "screen",
				"click Scene_ugui/footerParent/Footer(Clone)/homeButton", "frames 900",
				"click Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/HomeTopPanel/banner/parentBanner/6/btnClick", "frames 900",
				"click Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/CharaShiftTopPanel/trParent/CharaShiftComponent/costumeSelectButton", "frames 600",
				"click " + costumes + "trParentCostume/CharaCostumeDataView#1/selectButton", "frames 300", "click " + costumes + "changeButton", "frames 600", "quit",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("txtPanelEffectDescription \"アオイの私服が解放される\"", screens[1]);
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(screens[2].Substring(screens[2].IndexOf("CharaCostumePanel", StringComparison.Ordinal)), "UnlockInfoCostumeDataView").Count);
			Assert.Contains("/room/status/change_avatar", output);
			Assert.DoesNotContain("[ErrorResult]", output);
			var aoi = game.Users.Values.Single().Table("user_chara").First(c => GameServer.ToInt(c["chara_id"]) == 1);
			Assert.Equal(1001002, GameServer.ToInt(aoi["costume_id"]));
		}
	}

	// Card top's deck button opens the room's staff: アカネ's card taken out of slot 3, slots 4 and 5
	// swapped through the change-confirm modal, the leader refused. The room has lost アカネ; its shift
	// edit puts her card into the empty slot, and she is back in the room.
	[Fact]
	public void TheDeckListTakesOutSwapsAndPutsBackTheRoomsStaff()
	{
		const string deck = CardPage + "DeckListPanel/", room = "Scene_ugui/pageMgr/pageParent/CommonPage_ROOM/";
		Func<string, int, int, string[]> edit = (page, slot, card) => new[] {
			"click " + page + "DeckListPanel/slot" + slot, "frames 600",
			"click " + page + "CardListPanel/list/parentList/CardListDataView_000000000" + card + "/selectBtn", "frames 600" };
		string output = Play(new[] { "click Scene_ugui/footerParent/Footer(Clone)/cardButton", "frames 600", "click " + CardPage + "CardTopPanel/btnDeckList", "frames 600" }
			.Concat(edit(CardPage, 3, 2)).Concat(edit(CardPage, 4, 3)).Concat(new[] { "click " + Modal + "DeckCardChangeConfirmModal/btnDone", "frames 600", "screen" })
			.Concat(edit(CardPage, 2, 0)).Concat(new[] { "screen", "click " + Modal + "OneBtnModal/btnClose", "frames 300",
				"click Scene_ugui/footerParent/Footer(Clone)/roomButton", "frames 1500", "screen",
				"click " + room + "mainFreeCamera/RoomPanel/sideMenu/mainMenu/btnShiftEdit", "frames 900" })
			.Concat(edit(room + "main2DCamera/", 3, 4)).Concat(new[] { Back, "frames 900", "screen" }).ToArray());
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
		Assert.True(screens[1].IndexOf("カード100202", StringComparison.Ordinal) < screens[1].IndexOf("カード100102", StringComparison.Ordinal));
		Assert.DoesNotContain("カード100301", screens[1].Substring(0, screens[1].IndexOf("modalMgr", StringComparison.Ordinal)));
		Assert.Contains("デッキ1のリーダカードは外すことができません", screens[2]);
		Assert.DoesNotContain("Avatar_1003001", screens[3]);
		Assert.Contains("Avatar_1003001", screens[4]);
		Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(output, @"\[AccessStart\] \S*/room/status/change_room_deck").Count);
		Assert.DoesNotContain("[ErrorResult]", output);
	}

	// Ten crystal draws with 100 crystals: the check offers crystals instead, and buying them starts
	// with the birthday check.
	[Fact]
	public void TooFewCrystalsLeadToThePurchaseAndItsBirthdayCheck()
	{
		string output = Play(
			"click Scene_ugui/footerParent/Footer(Clone)/gachaButton", "frames 1500",
			"click " + GachaPage + "GachaTopPanel/content/GachaContent_1/successionGachaButton", "frames 600", "screen",
			"click " + Modal + "GachaPlayCheckModal/doneButton", "frames 900", "screen");
		Assert.Contains("所持クリスタルが不足しています。", output);
		Assert.Contains("txtDoneButton \"クリスタルを購入\"", output);
		Assert.Contains("ProfileBirthdayModal", PlayerRun.After(output, "screen"));
		Assert.DoesNotContain("/gacha/exec/index", output);
	}

	// Shop → buy crystals: the birthday is asked first and registered, then the store answers
	// unpaid and the game shows its own failure.
	[Fact]
	public void ACrystalPurchaseAfterTheBirthdayCheckIsRefusedAsUnpaid()
	{
		const string Birthday = Modal + "ProfileBirthdayModal/";
		string output = Play(
			"click Scene_ugui/footerParent/Footer(Clone)/shopButton", "frames 900",
			"click Scene_ugui/pageMgr/pageParent/CommonPage_SHOP/main2DCamera/ShopTopPanel/btnPurchase", "frames 600",
			"call " + Birthday + "inputYear set_text 2000", "call " + Birthday + "inputMonth set_text 4", "call " + Birthday + "inputDay set_text 15",
			"click " + Birthday + "btnDone", "frames 300", "click " + Modal + "TwoBtnModal/btnDone", "frames 600",
			"click " + Modal + "ShopPurchaseModal/gridRoot/ShopPurchaseItemDataView/btnBuy", "frames 600", "screen");
		Assert.Contains("/user/birthday", output);
		Assert.Contains("/shop/transaction/check", output);
		Assert.DoesNotContain("/shop/transaction?", output);
		Assert.Contains("クリスタルを購入することができませんでした。", PlayerRun.After(output, "screen"));
	}

	static void Click(string path)
	{
		var go = Engine.FindByPath(path);
		Assert.True(go != null, "no object at " + path);
		var data = new PointerEventData(EventSystem.current) { position = go.transform.position, clickCount = 1, pointerPress = go };
		foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
		foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
		foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
	}

	// Clicks the object once it is shown (the download question only comes on a first start).
	static void ClickWhenShown(string path, int frames)
	{
		for (int i = 0; i < frames && Engine.FindByPath(path) == null; i++) Engine.Step();
		if (Engine.FindByPath(path) != null) Click(path);
	}

	static T RunUntilFound<T>(int frames) where T : UnityEngine.Object
	{
		for (int i = 0; i < frames; i++) { var o = UnityEngine.Object.FindObjectOfType<T>(); if (o != null) return o; Engine.Step(); }
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// The start as the Player plays it (splash, terms, title, login, download), to Home. The day's
	// login bonus popup (the home part's) is left out of this user's Home reply.
	GameServer StartToHome()
	{
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "cards-test-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		Directory.CreateDirectory(Engine.PersistentDataPath);
		var game = new GameServer(Engine.ResourcesRoot);
		var home = game.Handlers["user/home/index"];
		game.Handlers["user/home/index"] = r => { var reply = home(r); reply.Action["login_bonus_data"] = new JsonArray(); return reply; };
		game.Start();
		PlayerPrefs.SetInt("SERVER_TYPE", (int)DEFINE_APP.ACCESS.SERVER_TYPE.CUSTOM);
		PlayerPrefs.SetString("SERVER_URL", game.Url);
		Engine.CreateStartObject("AppMonoManager", typeof(AppMonoManager));
		ClickWhenShown("Scene_ugui/modalMgr/trModal/ProtocolModal/btnAgree", 3000);
		Engine.Run(1800);
		Click("Scene_ugui/pageMgr/pageParent/CommonPage_TITLE/main2DCamera/TitleTopPanel/btnGoMainScene");
		ClickWhenShown("Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose", 1200);
		RunUntilFound<HomeTopPanelController>(2400);
		Engine.Run(600);
		return game;
	}

	[Fact]
	public void CardListFromTheFooterSortsByRarityAndFiltersSweet()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		using (var game = StartToHome())
		{
			const string page = "Scene_ugui/pageMgr/pageParent/CommonPage_CARD/main2DCamera/";
			Click("Scene_ugui/footerParent/Footer(Clone)/cardButton");
			Assert.NotNull(RunUntilFound<CardTopPanelController>(1200));
			Engine.Run(600);
			Click(page + "CardTopPanel/btnCardList");
			Assert.NotNull(RunUntilFound<CardListPanelController>(1200));
			Engine.Run(600);
			// All five cards are listed, not only the list's two ends.
			Assert.Equal(5, Engine.FindByPath(page + "CardListPanel/list/parentList").GetComponentsInChildren<CardListDataView>().Length);
			Click(page + "CardListPanel/btnMainSortAndFilter");
			var modal = RunUntilFound<CardMainSortAndFilterModalController>(300);
			Engine.Run(300);
			foreach (var m in new[] { "OnRarityButton", "OnSweetButton" })
				typeof(CardMainSortAndFilterModalController).GetMethod(m, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(modal, null);
			Click("Scene_ugui/modalMgr/trModal/CardMainSortAndFilterModal/btnDone");
			Engine.Run(300);
			Assert.Equal("レアリティ", Engine.FindByPath(page + "CardListPanel/txtMainSort").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal((int)CARD_SORT_TYPE.RARE, Cache.kvsLocal.CardSort);
			Assert.Equal((int)CARD_FILTER_TYPE.SWEET, Cache.kvsLocal.CardFilter);
		}
	}

	[Fact]
	public void GachaSingleDrawFromTheFooterSpendsCrystalsAndPlaysTheAnimation()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		using (var game = StartToHome())
		{
			Click("Scene_ugui/footerParent/Footer(Clone)/gachaButton");
			Assert.NotNull(RunUntilFound<GachaTopPanelController>(1500));
			Engine.Run(1500);
			Click("Scene_ugui/pageMgr/pageParent/GachaPage_GACHA/main2DCamera/GachaTopPanel/content/GachaContent_1/singleGachaButton");
			Assert.NotNull(RunUntilFound<GachaPlayCheckModalController>(600));
			Engine.Run(300);
			var user = game.Users.Values.Single();
			int crystals = user.FreePaidCoin, cards = user.Table("user_card").Count;
			Click("Scene_ugui/modalMgr/trModal/GachaPlayCheckModal/doneButton");
			Assert.NotNull(RunUntilFound<GachaAnimationPanelController>(1500));
			Engine.Run(600);
			Assert.Equal(crystals - 50, user.FreePaidCoin);
			Assert.True(user.Table("user_card").Count >= cards);
		}
	}
}
