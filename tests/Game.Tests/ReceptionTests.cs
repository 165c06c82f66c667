// The reception: each of its three games played from the program's start to the result
// (paused and given up) and the result panel's reading of the server's reply; games left in
// progress resumed from Home in the Player and played to their results (the timing game for a
// common customer; order memory and PzTouch, the special customer's games, with the trust panel,
// the special customer given up or leaving); the timing game's score formulas, order memory's
// miss count. Customers are served from the room through the deck step: the deck and
// the stamina choice in the Player, the gauge filled by results and the special customer's
// appearance, a special customer leaving while its deck is chosen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using GameServerStandIn;
using StandIn;
using UnityEngine;
using Xunit;

public class ReceptionTests
{
	GameServer server;

	[Fact]
	public void TimingGameScoreFormulas()
	{
		// 3 s left at base point 2: 3 x 500 x 2; an all-success bonus of 20 % on 1000.
		Assert.Equal(3000f, GameCalculationFormula.TimingGame.GetLeftTimeBonus(3f, 2f));
		Assert.Equal(1200, GameCalculationFormula.TimingGame.GetFinalScore(1000f, 20f));
		Assert.Equal(0f, GameCalculationFormula.OrderMemory.GetComboBonusScore(100f, 1, 2f));
		Assert.Equal(400f, GameCalculationFormula.OrderMemory.GetComboBonusScore(100f, 3, 2f));
	}

	[Fact]
	public void OrderMemoryWrongDrinkIsAMissAndBreaksTheCombo()
	{
		Engine.Reset();
		var ctx = new GMOrderContext(1, new[] { 7 }, 1, 1, 3000f, 10000, 2, new[] { 2, 2 }, 10f, 2f, 50, 3, 5000, 15000, 100f, 5,
			new ReceptionContext(), null, null);
		ctx.NewGame();
		ctx.NewGroup();
		var customer = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GMOrderMemory/Prefabs/Parts/GMOrderCustomer")).GetComponent<GMOrderCustomer>();
		customer.SetContext(ctx);
		ctx.createOrder(customer);
		ctx.createOrder(customer);
		ctx.SetOrderLock(false);

		Assert.True(ctx.BuildDrink(7));
		Assert.Equal(1, ctx.Combo);
		Assert.False(ctx.BuildDrink(3));
		Assert.Equal(0, ctx.Combo);
		Assert.Equal(1, ctx.Miss);
		Assert.Equal(1, ctx.TotalMiss);
		Assert.True(ctx.Miss >= ctx.numMaxMiss);
	}

	static void Click(string path)
	{
		var go = Engine.FindByPath(path);
		Assert.True(go != null, "no object at " + path);
		Click(go);
	}

	internal static void Click(GameObject go)
	{
		var data = new PointerEventData(EventSystem.current) { position = go.transform.position, clickCount = 1, pointerPress = go };
		foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
		foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
		foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
	}

	internal static bool RunUntil(Func<bool> done, int frames)
	{
		for (int i = 0; i < frames; i++) { if (done()) return true; Engine.Step(); }
		return done();
	}

	internal static void ClickIfThere(string path)
	{
		var go = Engine.FindByPath(path);
		if (go != null && go.activeInHierarchy) Click(go);
	}

	// The start as the Player plays it: splash, terms, title, login, download, Home.
	internal static GameServer StartAndLogin()
	{
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "reception-test-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		Directory.CreateDirectory(Engine.PersistentDataPath);
		var server = new GameServer(Engine.ResourcesRoot);
		server.Start();
		PlayerPrefs.SetInt("SERVER_TYPE", (int)DEFINE_APP.ACCESS.SERVER_TYPE.CUSTOM);
		PlayerPrefs.SetString("SERVER_URL", server.Url);
		Engine.CreateStartObject("AppMonoManager", typeof(AppMonoManager));
		Assert.True(RunUntil(() =>
		{
			if (Time.frameCount % 300 == 0) Engine.Tap(100, 100);
			ClickIfThere("Scene_ugui/modalMgr/trModal/ProtocolModal/btnAgree");
			if (Time.frameCount % 300 == 150) ClickIfThere("Scene_ugui/pageMgr/pageParent/CommonPage_TITLE/main2DCamera/TitleTopPanel/btnGoMainScene");
			if (Find<PrepareTopPanelController>() != null) ClickIfThere("Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose");
			return Find<HomeTopPanelController>() != null;
		}, 9000), "no Home" + Dump());
		Engine.Run(300);
		return server;
	}

	// The end event of a cut-in's animation (no clips play here).
	static void EndCutIns()
	{
		foreach (var c in UnityEngine.Object.FindObjectsOfType<GameLeaderSkillCutIn>())
			if (c.gameObject.activeInHierarchy)
				typeof(GameLeaderSkillCutIn).GetMethod("FinishSkillCutInAnimation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, null);
	}

	static string Dump()
	{
		var sb = new System.Text.StringBuilder();
		void Walk(Transform t, int d) { if (!t.gameObject.activeInHierarchy || d > 7) return; sb.Append('\n').Append(new string(' ', d * 2)).Append(t.name); foreach (var c in t.GetComponents<Component>()) sb.Append(' ').Append(c.GetType().Name); foreach (Transform c in t) Walk(c, d + 1); }
		foreach (var r in Engine.RootObjects) Walk(r.transform, 0);
		return sb.ToString();
	}

	// From Home or a result, the room as a player reaches it (the login bonus closed, the result's
	// skip and OK, the follow request declined).
	internal static void ToRoom()
	{
		Assert.True(RunUntil(() =>
		{
			if (Time.frameCount % 60 == 0)
			{
				foreach (var b in UnityEngine.Object.FindObjectsOfType<ButtonComponent>())
					if (new[] { "btnGetItemModal", "btnLoginBonusModal", "skipButton", "okButton", "cancelBtn" }.Contains(b.name) && b.gameObject.activeInHierarchy) Click(b.gameObject);
				if (Find<HomeTopPanelController>() != null) ClickIfThere("Scene_ugui/footerParent/Footer(Clone)/roomButton");
			}
			return Find<RoomPanelController>() != null;
		}, 6000), "no room" + Dump());
		Engine.Run(600);
	}

	// The room, then a customer served from there: the side menu's customer (the first of the list
	// named) or, with no list, the special customer's button; the first helper; the deck panel.
	internal static void ToDeck(string list)
	{
		ToRoom();
		var steps = list == null ? new[] { SpecialButton, Modals + "ReceptionSpecialCustomerModal/selectCustomerButton" }
			: new[] { Room + "mainFreeCamera/RoomPanel/sideMenu/btnObjCommonCustomer", Modals + "ReceptionCommonCustomerSelectModal/" + list + "Button", Modals + "ReceptionCommonCustomerSelectModal/confirmButton" };
		ClickInTurn(steps.Concat(new[] { Modals + "ReceptionSupportSelectModal/trParent/ReceptionSupportDataView/selectBtn" }).ToArray());
		Assert.True(RunUntil(() => Find<ReceptionDeckSelectPanelController>() != null, 600), "no deck panel");
	}

	// The deck's start, the stamina choice (a rate's button if named) and the game.
	internal static void Serve(string list, string rate = null)
	{
		ToDeck(list);
		ClickInTurn(new[] { Deck + "btnStart" }.Concat(rate == null ? new string[0] : new[] { Stamina + rate }).Concat(new[] { Stamina + "decisionBtn" }).ToArray());
	}

	static void ClickInTurn(string[] paths)
	{
		foreach (var path in paths)
		{
			Assert.True(RunUntil(() => Engine.FindByPath(path) is GameObject go && go.activeInHierarchy, 600), "no " + path + Dump());
			Engine.Run(60);
			Click(path);
		}
	}

	internal static T Find<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
	}

	// Each game of the reception (common customer 1: timing; special customers 1001: order memory,
	// 1002: PzTouch) is served from the room through the deck step, played a while (cut-ins end, stage
	// cards tapped, PzTouch units tapped), paused and given up; the result panel sends the result.
	// The program's caches are static, so this runs in a test process of its own.
	[Fact]
	public void EachGameIsPlayedThenGivenUpToTheResult()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		server = StartAndLogin();
		var user = server.Users.Values.First();
		foreach (int customerParamId in new[] { 1, 1001, 1002 })
		{
			if (customerParamId < 1000) Serve("easy");
			else SpecialComes(user, customerParamId, DateTime.Now.AddDays(1));
			Assert.True(RunUntil(() => Find<ReceptionGameBasePanelController>() != null && Find<ReceptionResultTopPanelController>() == null, 3000), "no game panel");
			RunUntil(() =>
			{
				EndCutIns();
				foreach (var b in UnityEngine.Object.FindObjectsOfType<ButtonComponent>())
					if ((b.name == "btnAdvance" || b.name == "btnGameStart") && b.gameObject.activeInHierarchy) Click(b.gameObject);
				if (Time.frameCount % 20 == 0)
					foreach (var u in UnityEngine.Object.FindObjectsOfType<GMPzTouchUnitObj>()) { u.OnClickUnit(); break; }
				return false;
			}, 1200);
			var game = Find<ReceptionGameBasePanelController>();
			var pause = (ButtonComponent)game.GetType().GetField("btnPause", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(game);
			Click(pause.gameObject);
			Engine.Run(120);
			Click("Scene_ugui/modalMgr/trModal/MiniGamePauseModal/normal/btnGiveUp");
			Engine.Run(120);
			Click("Scene_ugui/modalMgr/trModal/TwoBtnModal/btnDone");
			Assert.True(RunUntil(() => Find<ReceptionResultTopPanelController>() != null, 3000), "no result panel" + Dump());
			var panel = Find<ReceptionResultTopPanelController>();
			var field = typeof(ReceptionResultTopPanelController).GetField("result", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			Assert.True(RunUntil(() => field.GetValue(panel) != null, 600), "no result read");
			// Given up: no score, the lowest grade, no trust gained, the special-customer gauge kept.
			var result = (ReceptionResultData)field.GetValue(panel);
			Assert.Equal("e", result.topInfo.grade);
			Assert.Null(result.charaTrustInfo);
			Assert.Equal(result.beforeEncountGauge, result.afterEncountGauge);
			Engine.Run(600);
			Assert.Equal(1, server.Reception(user).BattleCount[customerParamId]);
		}
	}

	// A game left while in progress (its break data kept in the KVS) is offered again at the next
	// start: the Player, started on the same data and server, shows the resume modal on Home;
	// resuming (battle/start/check) reopens the timing game, which is played to its end with taps
	// (the first three turns missed, the last three hit), the animation events given by `call`,
	// to the result panel (battle/result/index).
	[Fact]
	public void AGameLeftInProgressIsResumedFromHomeAndPlayedToItsResult()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		server = StartAndLogin();
		var user = server.Users.Values.First();
		Serve("easy");
		Assert.True(RunUntil(() => Find<ReceptionGameTopPanelController>() != null, 3000), "no game panel");
		Engine.Run(300);

		var script = StartTests.ToHome.Concat(new[] { "screen",
			"click Scene_ugui/modalMgr/trModal/ReceptionBattleBreakDataCheckModal/restartBreakDataBtn", "frames 1200" }).Concat(TimingGame()).ToList();
		// The result's exp (the 5 stamina spent) reaches rank 2: the server pushes the rank-up with it.
		// The result skipped: its grade (S or better: the S badge, its animation's end by `call`), gold, rank.
		script.AddRange(new[] { "screen", "click Scene_ugui/modalMgr/trSysModal/UserRankUpModal/nextButton", "frames 120",
			"click " + ResultCommon + "skipButton", "frames 120", "call " + ResultCommon + "objGradeUpperS FinishAnimation", "frames 120", "screen", "quit" });
		string output = PlayerRun.PlayIn(Engine.PersistentDataPath, server.Url, script.ToArray());
		Assert.Contains("タイミングゲームの中断情報があります。", output);
		Assert.Contains("/battle/start/check", output);
		Assert.Contains("/battle/result/index", output);
		Assert.Matches("UserRankUpModal(.|\n)*beforeRankTxt \"1\"\n *afterRankTxt \"2\"", PlayerRun.After(output, "frames 300"));
		string result = PlayerRun.After(output, "screen");
		Assert.Contains("ReceptionResultTopPanel", result);
		Assert.Matches("txtScore \"[1-9][0-9,]*\"", result);
		Assert.Contains("objGradeUpperS", result);
		Assert.DoesNotContain("objGradeUnderA", result);
		Assert.Matches("txtGetGold \"＋[1-9][0-9,]*\"", result);
		Assert.Contains("txtUserRank \"2\"", result);
		Assert.DoesNotContain("skipButton", result);
		Assert.True(server.Reception(user).MaxScore[1] > 0);
	}

	// The timing game played to its end by its rules: the leader-skill cut-ins ended, six turns (the
	// first three left to time out, the last three tapped and hit), the animation events by `call`.
	static List<string> TimingGame()
	{
		const string game = Page + "mainFreeCamera/ReceptionGameTopPanel";
		var script = new List<string> { "call " + game + "/objBase/right(Clone) FinishSkillCutInAnimation", "call " + game + "/objBase/left(Clone) FinishSkillCutInAnimation" };
		for (int turn = 0; turn < 6; turn++)
		{
			string mark = turn < 3 ? "fail FinishShowFailResult" : "success FinishShowSuccessResult";
			script.AddRange(new[] { "frames 136", turn < 3 ? "frames 1" : "click " + game, "frames 400", "call " + game + "/" + mark, "frames 10" });
			if (turn < 5) script.Add("call " + game + "/cardChara FinishAnimation");
		}
		script.AddRange(new[] { "frames 60", "call " + game + "/finish FinishShowImgFinish", "frames 300" });
		return script;
	}

	// From the start, common customers served from the room's side menu as a player serves them: the
	// helper, the deck panel (deck 1's five cards, the next deck empty, back to deck 1), the stamina
	// choice: four times the hard customer's 12 is more than the 30 there are (recovery opens, no
	// game starts), twice is 24. Four results fill the server's special-customer gauge: back in the
	// room the gauge fills, the special customer appears, and its animation's end asks it in.
	[Fact]
	public void CustomersServedThroughTheDeckAndTheStaminaChoiceFillTheGaugeAndASpecialCustomerAppears()
	{
		const string Common = Modals + "ReceptionCommonCustomerSelectModal/";
		using (var game = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources")))
		{
			game.Start();
			var script = RoomTests.ToRoom();
			for (int i = 0; i < 4; i++)
			{
				script.AddRange(new[] { "click " + RoomTests.Panel + "sideMenu/btnObjCommonCustomer", "frames 300", "click " + Common + (i == 0 ? "hard" : "easy") + "Button", "frames 30",
					"click " + Common + "confirmButton", "frames 300", "click " + Modals + "ReceptionSupportSelectModal/trParent/ReceptionSupportDataView/selectBtn", "frames 300" });
				if (i == 0) script.AddRange(new[] { "screen", "click " + Deck + "btnNextDeck", "frames 30", "screen", "click " + Deck + "btnPrevDeck", "frames 30",
					"click " + Deck + "btnStart", "frames 200", "click " + Stamina + "quadMagnificationBtn", "frames 10", "click " + Stamina + "decisionBtn", "frames 300", "screen",
					"click " + Modals + "SelectRecoveryTypeModal/btnCancel", "frames 200", "click " + Deck + "btnStart", "frames 200", "click " + Stamina + "doubleMagnificationBtn", "frames 10" });
				else script.AddRange(new[] { "click " + Deck + "btnStart", "frames 200" });
				script.AddRange(new[] { "click " + Stamina + "decisionBtn", "frames 1200" });
				script.AddRange(TimingGame());
				if (i == 0) script.AddRange(new[] { "click Scene_ugui/modalMgr/trSysModal/UserRankUpModal/nextButton", "frames 120" });
				script.AddRange(new[] { "click " + ResultCommon + "skipButton", "frames 120", "click " + ResultCommon + "okButton", "frames 600",
					"click " + Page + "main2DCamera/ReceptionResultCharaTrustPanel/okButton", "frames 300", "click " + Modals + "MiniGameFollowConfirmationModal/cancelBtn", "frames 1500" });
			}
			script.AddRange(new[] { "frames 600", "screen", "call " + Modals + "SpecialCustomerAnimation FinishAnimation", "frames 300", "screen", "quit" });
			string output = PlayerRun.PlayWith(game.Url, script.ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("txtDeckName \"デッキ1\"", screens[1]);
			Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(screens[1], "CardListDataView").Count);
			Assert.Contains("txtDeckName \"デッキ2\"", screens[2]);
			Assert.DoesNotContain("CardListDataView", screens[2]);
			Assert.Contains("SelectRecoveryTypeModal", screens[3]);
			Assert.DoesNotContain("/battle/start", output.Substring(0, output.IndexOf("> click " + Modals + "SelectRecoveryTypeModal/btnCancel")));
			// The exp gained is the stamina spent: 24, then 5 three times.
			Assert.Equal(39, game.Users.Values.Single().Exp);
			Assert.Contains("SpecialCustomerAnimation", screens[4]);
			Assert.Contains("txtCustomerName \"社長さん\"", screens[4]);
			Assert.Contains("ReceptionSpecialCustomerModal", screens[5]);
			Assert.DoesNotContain("SpecialCustomerAnimation", screens[5]);
		}
	}

	// The deck step's gauge: deck 1's cards (13800) with the helper's leader (2700), an empty deck the
	// helper's values alone. Started anyway after the deck-count confirmation, the empty deck is
	// refused by the server with its warning shown, no stamina spent and no battle begun.
	[Fact]
	public void TheDeckGaugeShowsEachDecksFiguresAndAnEmptyDeckIsRefusedWithNothingSpent()
	{
		using (var game = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources")))
		{
			game.Start();
			var script = RoomTests.ToRoom();
			script.AddRange(new[] { "click " + RoomTests.Panel + "sideMenu/btnObjCommonCustomer", "frames 300", "click " + Modals + "ReceptionCommonCustomerSelectModal/easyButton", "frames 30",
				"click " + Modals + "ReceptionCommonCustomerSelectModal/confirmButton", "frames 300", "click " + Modals + "ReceptionSupportSelectModal/trParent/ReceptionSupportDataView/selectBtn", "frames 300",
				"screen", "click " + Deck + "btnNextDeck", "frames 30", "screen", "click " + Deck + "btnStart", "frames 200", "click " + Stamina + "decisionBtn", "frames 300",
				"click " + Modals + "TwoBtnModal/btnDone", "frames 600", "screen", "quit" });
			string output = PlayerRun.PlayWith(game.Url, script.ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Matches("txtTotalValue \"16500\"(.|\n)*txtSweetValue \"6100\"(.|\n)*txtBitterValue \"5500\"(.|\n)*txtFreshValue \"4900\"(.|\n)*txtDeckName \"デッキ1\"", screens[1]);
			Assert.Matches("txtTotalValue \"2700\"(.|\n)*txtSweetValue \"1000\"(.|\n)*txtBitterValue \"900\"(.|\n)*txtFreshValue \"800\"(.|\n)*txtDeckName \"デッキ2\"", screens[2]);
			Assert.Contains("txtMessage \"デッキにカードがセットされていません。", screens[3]);
			Assert.DoesNotContain("Exception", PlayerRun.After(output, "click " + Modals + "TwoBtnModal/btnDone"));
			var user = game.Users.Values.Single();
			Assert.Equal(30, user.Hp);
			Assert.Null(game.Reception(user).Battle);
		}
	}

	// A special customer whose leave time passes while its deck is chosen leaves as the transitioner
	// says: its message, then the room, and no game started.
	[Fact]
	public void ASpecialCustomerWhoseLeaveTimePassesOnTheDeckPanelLeaves()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		server = StartAndLogin();
		var user = server.Users.Values.First();
		server.SpecialArrives(user, 1001, DateTime.Now.AddSeconds(150));
		ToDeck(null);
		Assert.True(RunUntil(() => Engine.FindByPath(Modals + "OneBtnModal/btnClose") != null, 150 * 60), "the customer did not leave");
		Assert.Equal("社長さんは退店してしまいました。", Engine.FindByPath(Modals + "OneBtnModal/txtMessage").GetComponent<UnityEngine.UI.Text>().text);
		ClickInTurn(new[] { Modals + "OneBtnModal/btnClose" });
		Assert.True(RunUntil(() => Find<ReceptionDeckSelectPanelController>() == null && Find<RoomPanelController>() != null, 600), "not back in the room");
		Assert.Null(server.Reception(user).Battle);
	}

	// The special customer's modal, opened from the room's button, shows the time left: an hour and
	// 59 s in blue as hours, minutes and seconds; then, for the next customer, a day and two hours as 26 hours.
	[Fact]
	public void TheSpecialCustomersModalShowsTheLeaveTimeInHours()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		server = StartAndLogin();
		var user = server.Users.Values.First();
		foreach (var (left, shown) in new[] { (new TimeSpan(1, 0, 59), "01:00"), (new TimeSpan(1, 2, 0, 59), "26:00") })
		{
			server.SpecialArrives(user, 1001, DateTime.Now.Add(left));
			ToRoom();
			ClickInTurn(new[] { SpecialButton });
			Engine.Run(120);
			Assert.Matches("^<color=#5dd2fc>" + shown + ":[0-5][0-9]</color>$", Engine.FindByPath(Modals + "ReceptionSpecialCustomerModal/txtLeaveTime").GetComponent<UnityEngine.UI.Text>().text);
			ClickInTurn(new[] { Modals + "ReceptionSpecialCustomerModal/afterReceptionButton", "Scene_ugui/footerParent/Footer(Clone)/homeButton" });
			Assert.True(RunUntil(() => Find<HomeTopPanelController>() != null, 600), "no Home");
		}
	}

	// A special customer of m_battle_customer_param_special comes in and is served from the room.
	void SpecialComes(GameServerStandIn.UserState user, int customerParamId, DateTime leaveTime) => SpecialComes(server, user, customerParamId, leaveTime);
	internal static void SpecialComes(GameServer server, GameServerStandIn.UserState user, int customerParamId, DateTime leaveTime)
	{
		server.SpecialArrives(user, customerParamId, leaveTime);
		Serve(null);
	}

	// Paths of the special customer's games, the result and the room.
	const string Page = "Scene_ugui/pageMgr/pageParent/CommonPage_RECEPTION_GAME/";
	const string Result = Page + "main2DCamera/ReceptionResultTopPanel/trParent/ReceptionResultContinueSpecialCustomer/";
	const string SpecialButton = "Scene_ugui/pageMgr/pageParent/CommonPage_ROOM/mainFreeCamera/RoomPanel/sideMenu/specialCustomerButton/specialCustomerButton";
	const string Modals = "Scene_ugui/modalMgr/trModal/";
	const string Room = "Scene_ugui/pageMgr/pageParent/CommonPage_ROOM/";
	const string Deck = Room + "main2DCamera/ReceptionDeckSelectPanel/";
	const string Stamina = Modals + "ReceptionSelectStaminaModal/";
	const string ResultCommon = Page + "main2DCamera/ReceptionResultTopPanel/trParent/ReceptionResultCommonCustomer/";
	static readonly string[] Resume = { "screen", "click " + Modals + "ReceptionBattleBreakDataCheckModal/restartBreakDataBtn", "frames 1200" };
	// After a special customer's result: the trust panel, the follow request declined, the room, the
	// special customer's modal.
	static readonly string[] ResultToSpecialModal = {
		"click " + Result + "skipButton", "frames 300", "click " + Result + "okButton", "frames 600", "screen",
		"click " + Page + "main2DCamera/ReceptionResultCharaTrustPanel/okButton", "frames 300",
		"click " + Modals + "MiniGameFollowConfirmationModal/cancelBtn", "frames 1500", "click " + SpecialButton, "frames 300", "screen" };

	// A special customer's order memory game left in progress (its break data in the KVS) is
	// resumed from Home in the Player and played to its result by its rules: four groups over two
	// stages, the cocktail buttons tapped (`call`, as the buttons' wiring calls them), animation
	// events given by `call`, and `sleep` where the game times itself with the real clock. Then
	// battle/result/special (the customer satisfied in part), the trust panel, the follow request
	// declined, the room, and there the special customer given up.
	[Fact]
	public void ASpecialCustomersOrderMemoryIsResumedFromHomeAndPlayedToItsResult()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		server = StartAndLogin();
		var user = server.Users.Values.First();
		const string memory = Page + "mainFreeCamera/GMOrderMemoryMainPanel/";

		SpecialComes(user, 1001, DateTime.Now.AddDays(1));
		Assert.True(RunUntil(() => Find<GMOrderMain>() != null, 3000), "no order memory");
		RunUntil(() => { EndCutIns(); ClickIfThere(memory + "stageChangeMgr/btnAdvance"); System.Threading.Thread.Sleep(10); return false; }, 600);
		var script = StartTests.ToHome.Concat(Resume).Concat(new[] { "click " + memory + "stageChangeMgr/btnAdvance", "sleep 3100", "frames 300",
			"call " + memory + "objBase/right(Clone) FinishSkillCutInAnimation", "frames 300", "call " + memory + "objBase/left(Clone) FinishSkillCutInAnimation" }).ToList();
		for (int group = 0; group < 4; group++)
		{
			if (group == 2) script.AddRange(new[] { "call " + memory + "stageChangeMgr OnFinishAnimation", "click " + memory + "stageChangeMgr/btnAdvance", "frames 5", "sleep 3100" });
			script.AddRange(new[] { "frames 5", "sleep 800", "frames 5", "sleep 700", "frames 300", "call " + memory + "animReady FinishAnimation" });
			for (int tap = 0; tap < 3; tap++) script.AddRange(new[] { "frames 30", "call " + memory + "objCocktailBtnsParent/GMOrderButton(Clone) onClickButton" });
			script.AddRange(new[] { "frames 5", "sleep 1100", "frames 30" });
			// Groups 1 and 3 are served (their result runs on the real clock), 2 and 4 fail (their result's end event).
			if (group % 2 == 1) script.AddRange(new[] { "call " + memory + "resultFail FinishFailAnimation", "frames 30" });
			else for (int i = 0; i < 8; i++) script.AddRange(new[] { "sleep 700", "frames 10" });
		}
		script.AddRange(new[] { "call " + memory + "animResultFinish FinishAnimation", "frames 600", "screen" });
		script.AddRange(ResultToSpecialModal);
		script.AddRange(new[] { "click " + Modals + "ReceptionSpecialCustomerModal/giveupButton", "frames 120",
			"click " + Modals + "TwoBtnModal/btnDone", "frames 600", "screen", "quit" });
		string output = PlayerRun.PlayIn(Engine.PersistentDataPath, server.Url, script.ToArray());
		Assert.Contains("オーダーメモリーの中断情報があります。", output);
		Assert.Contains("/battle/result/special", output);
		Assert.True(server.Reception(user).MaxScore[1001] > 0);
		string played = PlayerRun.After(output, "call " + memory + "animResultFinish FinishAnimation");
		Assert.Contains("txtCustomerComment \"まだまだ飲み足りないな。\"", played);
		Assert.Contains("ReceptionResultCharaTrustAnimationView", played);
		Assert.Contains("txtTrustExp \"+6\"", played);
		// The satisfaction, from 0, grew by the score: on the result and on the room's special customer.
		int score = server.Reception(user).MaxScore[1001];
		Assert.Contains($"txtSatisfactinCurrent \"{score:#,0}\"", played);
		Assert.Contains($"txtHp \"{score}/3000000\"", PlayerRun.After(output, "click " + SpecialButton));
		Assert.Contains("/battle/giveup/index", output);
		string gaveUp = PlayerRun.After(output, "screen");
		Assert.DoesNotContain("ReceptionSpecialCustomerModal", gaveUp);
		Assert.Contains("objDefault", gaveUp);
		Assert.Null(server.Reception(user).Special);
	}

	// A special customer's PzTouch game left in progress is resumed from Home in the Player and
	// played to its result by its rules: one group of units erased (`#N` picks one of the
	// same-named clones), then the rising board reaches the top (`sleep`: it rises on the real
	// clock). After the result, the trust panel and the room, the special customer's leave time
	// passes while its modal is open.
	[Fact]
	public void ASpecialCustomersPzTouchIsResumedFromHomeAndPlayedToItsResultThenTheCustomerLeaves()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		server = StartAndLogin();
		var user = server.Users.Values.First();
		const string puzzle = Page + "mainFreeCamera/GMPzTouchMainPanel";
		SpecialComes(user, 1002, DateTime.Now.AddSeconds(150));
		Assert.True(RunUntil(() => Find<GMPzTouchMain>() != null, 3000), "no PzTouch");
		Engine.Run(300);
		var script = StartTests.ToHome.Concat(Resume).Concat(new[] { "frames 300", "call " + puzzle + "/objBase/right(Clone) FinishSkillCutInAnimation", "frames 300",
			"call " + puzzle + "/objBase/left(Clone) FinishSkillCutInAnimation", "frames 300", "click " + puzzle + "/stageChangeMgr/btnAdvance", "frames 60",
			"call " + puzzle + "/GMPzTouchUnit(Clone)#3 OnClickUnit", "frames 40" }).ToList();
		for (int rise = 0; rise < 6; rise++) script.AddRange(new[] { "sleep 3100", "frames 120" });
		script.AddRange(new[] { "screen", "call " + puzzle + " FinishShowStageResult", "frames 60", "call " + puzzle + " ShowAllSuccessText", "frames 600", "screen" });
		script.AddRange(ResultToSpecialModal);
		script.AddRange(new[] { "frames 10000", "screen", "quit" });
		string output = PlayerRun.PlayIn(Engine.PersistentDataPath, server.Url, script.ToArray());
		Assert.Contains("パズルタッチの中断情報があります。", output);
		Assert.Contains("imgFail", PlayerRun.After(output, "sleep 3100"));
		Assert.Contains("/battle/result/special", output);
		Assert.True(server.Reception(user).MaxScore[1002] > 0);
		Assert.Matches("txtLeaveTime \"<color=#[0-9a-f]+>0[0-2]:[0-5][0-9]</color>\"", PlayerRun.After(output, "click " + SpecialButton));
		Assert.Contains("社長さんは退店してしまいました。", PlayerRun.After(output, "frames 10000"));
	}
}
