// Cards, characters, cocktail road, gacha and shop (issue 5): card sort and filter, level-up cost
// and cap, cocktail road release conditions, gacha odds and draws, and the purchase flow refusing
// when the store answers unpaid.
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
	public void LevelUpCostsWhatTheGameShowsAndStopsAtTheCap()
	{
		var before = ToUserCard(Card(100101));
		int coin = User.GameCoin;
		Assert.Equal(200, Status(Call("card/levelup/result/index", new JsonObject { ["base_card_unique_id"] = before.cardUniqueId, ["lvup_count"] = 9, ["lvup_cost"] = before.NeedExp(10) })));
		Assert.Equal(coin - before.NeedExp(10), User.GameCoin);
		var after = ToUserCard(Card(100101));
		Assert.Equal(10, after.level);
		Assert.True(after.totalValue > before.totalValue);
		// The card's max level is 40: going past it is refused and costs nothing.
		coin = User.GameCoin;
		Assert.NotEqual(200, Status(Call("card/levelup/result/index", new JsonObject { ["base_card_unique_id"] = before.cardUniqueId, ["lvup_count"] = 31 })));
		Assert.Equal(coin, User.GameCoin);
	}

	[Fact]
	public void CocktailRoadPanelNeedsLevelAndItemsOrCrystals()
	{
		long uid = GameServer.ToLong(Card(100101)["card_unique_id"]);
		Func<int, int, JsonNode> release = (index, special) => Call("panel/panel/release_panel", new JsonObject
		{
			["card_unique_id"] = uid, ["sheet_id"] = 1, ["panel_index"] = index, ["is_special"] = special,
		});
		// No materials yet: items refused, crystals (10 of the 100 free ones) accepted.
		Assert.NotEqual(200, Status(release(1, 0)));
		var reply = release(1, 1);
		Assert.Equal(200, Status(reply));
		Assert.Equal(90, User.FreePaidCoin);
		Assert.Equal(100, GameServer.ToInt(Card(100101)["up_attr_value_red"]));
		Assert.Equal(1, (int)reply["action"]["sheet_data"]["sheet"]["1"]["release_panels"][0]["panel_index"]);
		// Panel 3 needs Lv.5 whatever is paid; sheet 2 stays locked until sheet 1 is done.
		Assert.NotEqual(200, Status(release(3, 1)));
		Assert.Equal("1", (string)reply["action"]["sheet_data"]["sheet"]["2"]["status"]);
		Assert.Equal(90, User.FreePaidCoin);
	}

	[Fact]
	public void GachaOddsAddUpAndDrawsSpendCrystals()
	{
		var odds = Call("gacha/list/detail", new JsonObject { ["gacha_id"] = 1 })["action"]["result"];
		var rates = odds["rarities"].AsObject().Select(kv => (double)kv.Value).ToList();
		Assert.Equal(100.0, rates.Sum(), 1);
		Assert.Equal(0.5, (double)odds["rarities"]["5"], 2);
		Assert.NotNull(odds["items"]["5"]["100303"]);

		int cards = User.Table("user_card").Count;
		var draw = Call("gacha/exec/index", new JsonObject { ["gacha_shop_id"] = 101 });
		Assert.Equal(200, Status(draw));
		Assert.Equal(50, User.FreePaidCoin);
		Assert.Single(draw["action"]["result"].AsArray());
		// Ten draws cost 500 crystals: refused with 50.
		Assert.NotEqual(200, Status(Call("gacha/exec/index", new JsonObject { ["gacha_shop_id"] = 102 })));
		Assert.Equal(50, User.FreePaidCoin);
		Assert.True(User.Table("user_card").Count >= cards);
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

		// Only a test's own answer makes the store pay; the receipt then buys crystals once.
		StandardPurchasingModule.TestAnswersPaid = true;
		try { iap.PurchaseItem(product, p => paid = p, (p, why) => failure = why); }
		finally { StandardPurchasingModule.TestAnswersPaid = false; }
		Assert.NotNull(paid);
		var body = new JsonObject { ["transaction_id"] = paid.transactionId, ["receipt"] = paid.receipt };
		Assert.Equal(200, Status(Call("shop/transaction", body)));
		Assert.Equal(10, User.PaidCoin);
		Assert.NotEqual(200, Status(Call("shop/transaction", (JsonObject)body.DeepClone())));
		Assert.Equal(10, User.PaidCoin);
	}

	// ---- jobs from the program's start ----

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
