// The reception (issue 8): each of its three games played from the program's start to the result
// (paused and given up), the battle server calls (list, start, check, result grades and rewards,
// special customer), the timing game's score formulas, order memory's miss count.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine.EventSystems;
using GameServerStandIn;
using StandIn;
using UnityEngine;
using Xunit;

public class ReceptionTests
{
	GameServer server;
	string key;

	JsonObject Call(string cmd, JsonObject action = null)
	{
		action = action ?? new JsonObject();
		action["cmd"] = cmd;
		var reply = JsonNode.Parse(server.HandleApi(cmd, new JsonObject { ["common"] = new JsonObject(), ["action"] = action }.ToJsonString(), key)) as JsonObject;
		return reply;
	}

	UserState Login()
	{
		Engine.Reset();
		server = new GameServer(Engine.ResourcesRoot);
		var reply = Call("auth/login/index", new JsonObject { ["uuid"] = "reception-test" });
		key = (string)reply["action"]["auth_key"];
		return server.Users["reception-test"];
	}

	JsonObject Play(int paramId, int score, bool special = false)
	{
		Call(special ? "battle/start/special" : "battle/start/index", new JsonObject { ["customer_param_id"] = paramId, ["lost_hp_times"] = 1, ["deck_no"] = 1 });
		return Call(special ? "battle/result/special" : "battle/result/index", new JsonObject { ["customer_param_id"] = paramId, ["score"] = score, ["give_up_flg"] = 0 });
	}

	[Fact]
	public void CommonBattleSpendsStaminaAndIsGradedAndRewardedOnce()
	{
		var user = Login();
		var list = Call("battle/list/index")["action"]["customer_list"];
		Assert.Equal(3, list["easy"].AsArray().Count);
		int hp = user.Hp, coin = user.GameCoin;

		Call("battle/start/index", new JsonObject { ["customer_param_id"] = 1, ["lost_hp_times"] = 2, ["deck_no"] = 1 });
		Assert.Equal(hp - 10, user.Hp);
		Assert.Equal(0, (int)Call("battle/start/check")["action"]["end_flg"]);

		// Thresholds of customer 1: D 200, C 400, B 600, A 800, S 1000, SS 1200.
		var result = Call("battle/result/index", new JsonObject { ["customer_param_id"] = 1, ["score"] = 850, ["give_up_flg"] = 0 })["action"];
		Assert.Equal("A", (string)result["grade"]);
		Assert.Equal(10, (int)result["get_exp"]);
		Assert.Equal(coin + 85, user.GameCoin);
		Assert.Equal(25f, (float)result["after_encount_gauge"]);
		Assert.Equal(1, (int)Call("battle/start/check")["action"]["end_flg"]);

		// No battle in progress: the result is refused.
		var again = Call("battle/result/index", new JsonObject { ["customer_param_id"] = 1, ["score"] = 850, ["give_up_flg"] = 0 });
		Assert.Equal(GameServer.STATUS_WARNING, (int)again["common"]["status"]);
	}

	[Fact]
	public void FullGaugeBringsASpecialCustomerWornDownByScores()
	{
		var user = Login();
		user.Hp = 100;
		for (int i = 0; i < 4; i++) Play(1, 100);
		var s = server.Reception(user);
		Assert.NotNull(s.Special);
		Assert.Equal(0f, s.Gauge);
		int id = (int)s.Special["customer_param_id"], max = (int)s.Special["max_hp"];

		var first = Play(id, 1000, true)["action"];
		Assert.Equal(max - 1000, (int)first["after_current_hp"]);
		Assert.Equal(0, (int)first["finish_flg"]);
		var last = Play(id, max, true)["action"];
		Assert.Equal(1, (int)last["finish_flg"]);
		Assert.Null(server.Reception(user).Special);
	}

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

	static void Click(GameObject go)
	{
		var data = new PointerEventData(EventSystem.current) { position = go.transform.position, clickCount = 1, pointerPress = go };
		foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
		foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
		foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
	}

	static bool RunUntil(Func<bool> done, int frames)
	{
		for (int i = 0; i < frames; i++) { if (done()) return true; Engine.Step(); }
		return done();
	}

	static void ClickIfThere(string path)
	{
		var go = Engine.FindByPath(path);
		if (go != null && go.activeInHierarchy) Click(go);
	}

	// The start as the Player plays it: splash, terms, title, login, download, Home.
	void StartAndLogin()
	{
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "reception-test-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		Directory.CreateDirectory(Engine.PersistentDataPath);
		server = new GameServer(Engine.ResourcesRoot);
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

	// What ReceptionTransitioner does once a customer, a helper and a deck are chosen.
	static void PlayReception(int customerParamId, AppData support)
	{
		var customer = TreeData.Map;
		customer["customer_param_id"] = (TreeData)customerParamId;
		var ctx = new ReceptionContext();
		ctx.selectedCustomer = new ReceptionCustomerData(customer, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
		ctx.supportInfo = new ReceptionSupportInfo(support);
		ctx.deckIndex = Cache.user.param.mainDeck.deckNo;
		ctx.staminaRate = 1;
		AppMgrs.app.LoadLevel(new MiniGameSceneDisplayOption(new ReceptionGamePageDisplayOption(ctx, false)));
	}

	static T Find<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
	}

	// Each game of the reception (customer 1: timing, 2: order memory, 3: PzTouch) is entered as the
	// transitioner enters it, played a while (cut-ins end, stage cards tapped, PzTouch units tapped),
	// paused and given up; the result panel sends the result. The program's caches are static, so
	// this runs in a test process of its own.
	[Fact]
	public void EachGameIsPlayedThenGivenUpToTheResult()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		StartAndLogin();
		var user = server.Users.Values.First();
		foreach (int customerParamId in new[] { 1, 2, 3 })
		{
			PlayReception(customerParamId, MiniJsonData.Deserialize(server.Supporters(user)["0"].ToJsonString()));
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
			Engine.Run(600);
			Assert.Equal(1, server.Reception(user).BattleCount[customerParamId]);
		}
	}
}
