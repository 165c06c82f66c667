// The reception (issue 8): each of its three games played from the program's start to the result
// (paused and given up) and the result panel's reading of the server's reply; a game left in
// progress resumed from Home in the Player and played to its result; the timing game's score
// formulas, order memory's miss count.
using System;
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
			var panel = Find<ReceptionResultTopPanelController>();
			var field = typeof(ReceptionResultTopPanelController).GetField("result", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			Assert.True(RunUntil(() => field.GetValue(panel) != null, 600), "no result read");
			// Given up: no score, the lowest grade, no trust gained, the special-customer gauge kept.
			var result = (ReceptionResultData)field.GetValue(panel);
			Assert.Equal("E", result.topInfo.grade);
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
		StartAndLogin();
		var user = server.Users.Values.First();
		PlayReception(1, MiniJsonData.Deserialize(server.Supporters(user)["0"].ToJsonString()));
		Assert.True(RunUntil(() => Find<ReceptionGameTopPanelController>() != null, 3000), "no game panel");
		Engine.Run(300);

		const string game = "Scene_ugui/pageMgr/pageParent/CommonPage_RECEPTION_GAME/mainFreeCamera/ReceptionGameTopPanel";
		var script = StartTests.ToHome.Concat(new[] { "screen",
			"click Scene_ugui/modalMgr/trModal/ReceptionBattleBreakDataCheckModal/restartBreakDataBtn", "frames 1200",
			"call " + game + "/objBase/right(Clone) FinishSkillCutInAnimation", "call " + game + "/objBase/left(Clone) FinishSkillCutInAnimation" }).ToList();
		for (int turn = 0; turn < 6; turn++)
		{
			string mark = turn < 3 ? "fail FinishShowFailResult" : "success FinishShowSuccessResult";
			script.AddRange(new[] { "frames 136", "click " + game, "frames 400", "call " + game + "/" + mark, "frames 10" });
			if (turn < 5) script.Add("call " + game + "/cardChara FinishAnimation");
		}
		script.AddRange(new[] { "frames 60", "call " + game + "/finish FinishShowImgFinish", "frames 300",
			"click Scene_ugui/pageMgr/pageParent/CommonPage_RECEPTION_GAME/main2DCamera/ReceptionResultTopPanel/trParent/ReceptionResultCommonCustomer/skipButton",
			"frames 120", "screen", "quit" });
		string output = PlayerOn(Engine.PersistentDataPath, server.Url, script.ToArray());
		Assert.Contains("タイミングゲームの中断情報があります。", output);
		Assert.Contains("/battle/start/check", output);
		Assert.Contains("/battle/result/index", output);
		string result = PlayerRun.After(output, "screen");
		Assert.Contains("ReceptionResultTopPanel", result);
		Assert.Matches("txtScore \"[1-9][0-9,]*\"", result);
		Assert.True(server.Reception(user).MaxScore[1] > 0);
	}

	// The Player on a given data folder and server.
	static string PlayerOn(string data, string url, string[] commands)
	{
		string script = Path.Combine(data, "script.txt");
		File.WriteAllLines(script, commands);
		var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false, WorkingDirectory = AppContext.BaseDirectory };
		foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--script", script, "--data", data, "--server", url })
			start.ArgumentList.Add(a);
		using (var p = System.Diagnostics.Process.Start(start))
		{
			var err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			Assert.True(p.WaitForExit(300000), "the Player did not stop");
			return output + err.Result;
		}
	}
}
