// Mini-games: Puzzle shoot, Sort, Match puzzle (the Player's drags), Solitaire (taps),
// Runner (swipes) and ZigZag played from the program's start (Home, then a banner's transition);
// the puzzle-shoot stream (feed, push, erase, chain, combo, level, skills, stages, save), the
// Solitaire deck by difficulty and time-up, the ZigZag loop path and the pause of ZigZag and the Runner.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MinigamesTests
{
	// The games time themselves with Environment.TickCount (real time): the loops wait in real time.
	static GameServerStandIn.GameServer FromTheStartTo(int transition)
	{
		Engine.Reset();
		Engine.PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "minigames-test-" + System.Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(Engine.PersistentDataPath);
		var server = new GameServerStandIn.GameServer(Engine.ResourcesRoot);
		server.Start();
		PlayerPrefs.SetInt("SERVER_TYPE", (int)DEFINE_APP.ACCESS.SERVER_TYPE.CUSTOM);
		PlayerPrefs.SetString("SERVER_URL", server.Url);
		Engine.CreateStartObject("AppMonoManager", typeof(AppMonoManager));
		var lines = StartTests.ToHome.Concat(new[] { "frames 1300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 600" });
		foreach (var line in lines.Select(l => l.Split(' ')))
			if (line[0] == "frames") Engine.Run(int.Parse(line[1]));
			else {
				for (int i = 0; i < 3000 && Engine.FindByPath(line[1]) == null; i++) Engine.Step();
				var go = Engine.FindByPath(line[1]);
				if (go == null) continue; // the download question comes only on a first start
				var data = new UnityEngine.EventSystems.PointerEventData(null) { position = go.transform.position, clickCount = 1, pointerPress = go };
				foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>()) h.OnPointerDown(data);
				foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerUpHandler>()) h.OnPointerUp(data);
				foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>()) h.OnPointerClick(data);
			}
		Object.FindObjectOfType<AppMonoManager>().Transition(transition);
		Engine.Run(120);
		return server;
	}

	static T Private<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
	}

	static void StepUntil(System.Func<bool> done, int steps)
	{
		for (int i = 0; i < steps && !done(); i++) { Engine.Step(); System.Threading.Thread.Sleep(1); }
	}

	// The result panel's score, then its button back to Home.
	static string ResultThenHome()
	{
		Engine.Run(120);
		string score = Engine.FindByPath(Page + "MiniGameScoreResultPanel/txtScore").GetComponent<Text>().text;
		ReceptionTests.Click(Engine.FindByPath(Page + "MiniGameScoreResultPanel/btnHome"));
		Engine.Run(300);
		Assert.NotNull(Engine.FindByPath(Page + "HomeTopPanel"));
		return score;
	}

	// The app sent to the background opens the pause modal; its give-up ends the game.
	static string GiveUpThenHome()
	{
		Engine.ApplicationPause(true);
		Engine.Run(60);
		ReceptionTests.Click(Engine.FindByPath("Scene_ugui/modalMgr/trModal/MiniGamePauseModal/normal/btnGiveUp"));
		return ResultThenHome();
	}

	// From Home through its banner transition: the stream runs, and shots aimed at two units of
	// the loaded colour (a tap on the far side of the screen's centre, as the slingshot reads it)
	// make three in a row and score. A give-up from the pause shows that score on the result.
	[Fact]
	public void PuzzleShootFromHomeScoresByShootingThreeInARow()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		using (FromTheStartTo(9101))
		{
			var ctx = Private<GMPuzzleContext>(Object.FindObjectOfType<GMPuzzleMain>(), "context");
			StepUntil(() => ctx.isShoot, 20000);
			Assert.True(ctx.isShoot);
			for (int i = 0; i < 3000 && ctx.Score == 0; i++) {
				Engine.Step();
				if (i % 60 != 0) continue;
				var units = Object.FindObjectsOfType<GMPuzzleUnit>().Where(u => u.gameObject.activeInHierarchy).Select(u => u.GetInfo()).OrderBy(u => u.nowProgress).ToList();
				var pair = units.Where((u, k) => k + 1 < units.Count && u.unitAttrib == ctx.NowBullet && units[k + 1].unitAttrib == ctx.NowBullet).FirstOrDefault();
				Vector3 d = pair != null ? pair.objUnit.transform.localPosition.normalized : Vector3.down;
				Engine.Tap(Screen.width / 2 + d.x * 200, Screen.height / 2 + d.y * 200);
			}
			Assert.True(ctx.Score >= 300, "score " + ctx.Score);
			Assert.Equal(ctx.Score.ToString(), Engine.FindByPath("Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/GMPuzzleShootMainPanel/objScoreBoard/objScore").GetComponent<Text>().text);
			string shown = GiveUpThenHome();
			Assert.Equal(ctx.Score.ToString(), shown);
		}
	}

	// From Home: the title's Easy, the countdown, then each front bottle swiped to its colour's
	// side until the stage quota (5 of each) is met and the second stage counts down; then a
	// give-up from the pause shows the score on the result.
	[Fact]
	public void SortFromHomeSwipesEachBottleToItsSideUntilTheStageQuotaIsMet()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		using (FromTheStartTo(9102))
		{
			var panel = Object.FindObjectOfType<GMSortMainPanel>().gameObject;
			panel.GetComponentInChildren<GMSortTitle>().OnClickEasy();
			bool second = false;
			for (int i = 0; i < 6000 && !second; i++) {
				Engine.Step();
				var front = panel.GetComponentsInChildren<GMSortUnit>().FirstOrDefault(u => u.node != null && u.node.List != null && u.node.Next == null);
				if (front != null && i % 10 == 0)
					Engine.Drag(400, 300, front.Direction == GMSortStatus.SwipeDirection.LEFT ? 200 : 600, 300, 3);
				second = panel.GetComponentsInChildren<GMSortCountdown>().Any(c => c.transform.Find("objStage").GetComponent<Text>().text == "2");
				System.Threading.Thread.Sleep(2);
			}
			Assert.True(second);
			Assert.True(int.Parse(panel.transform.Find("uiInfo/score").GetComponent<Text>().text) >= 100);
			var ctx = Private<GMSortContext>(panel.GetComponent<GMSortMainPanel>(), "context");
			string shown = GiveUpThenHome();
			Assert.Equal(ctx.Score.ToString(), shown);
		}
	}

	const string Page = "Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/";

	// The Player's script from a new install to Home, the login bonus closed, then a banner's transition.
	static List<string> FromHome(int transition)
	{
		var lines = StartTests.ToHome.ToList();
		lines.AddRange(new[] { "frames 1300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 600", "call AppMonoManager Transition " + transition });
		return lines;
	}

	// The result panel's button back to Home, then the screen.
	static string[] ToHome()
	{
		return new[] { "click " + Page + "MiniGameScoreResultPanel/btnHome", "frames 300", "screen", "quit" };
	}

	// The score on the result panel, on the screen before its button was clicked; Home after it.
	static string Result(string output)
	{
		Assert.Contains("HomeTopPanel", PlayerRun.After(output, "screen"));
		int click = output.LastIndexOf("> click", System.StringComparison.Ordinal);
		return Text(PlayerRun.After(output.Substring(0, click), "screen"), "txtScore");
	}

	// From the last screen that shows the text named.
	static string LastScreenWith(string output, string name)
	{
		return output.Substring(output.LastIndexOf("> screen", output.LastIndexOf(" " + name + " \"", System.StringComparison.Ordinal), System.StringComparison.Ordinal));
	}

	static string Text(string screen, string name)
	{
		var m = System.Text.RegularExpressions.Regex.Match(screen, " " + name + " \"([^\"]*)\"");
		Assert.True(m.Success, name + " not on the screen");
		return m.Groups[1].Value;
	}

	// From Home: Easy, the countdown (it and the board's falls run on real time), then the Player's
	// own drags: each tile dragged 70 (of 100) right and up in turn; the board takes a swap only
	// where it makes a line, and the line is erased and scored. Paused (as the app going to the
	// background does) and given up, the game shows its score on the result, and Home follows.
	[Fact]
	public void MatchPuzzleFromHomeScoresByThePlayersDrags()
	{
		const string P = Page + "GMMatchPuzzleMainPanel/";
		var lines = FromHome(9103);
		lines.AddRange(new[] { "frames 60", "call " + P + "objMenu/GMMatchPuzzleTitle(Clone) OnClickEasy", "frames 10", "sleep 4000", "frames 10", "sleep 3000", "frames 10", "screen" });
		for (int k = 1; k <= 5; k++)
			for (int i = 0; i < 12; i++)
				foreach (var d in new[] { "70 0", "0 70" })
					lines.AddRange(new[] { "dragui " + P + "grid/GMMatchPuzzleTile" + k + "(Clone)#" + i + " " + d + " 6", "sleep 20", "frames 10" });
		lines.AddRange(new[] { "sleep 2000", "frames 60", "screen", "call " + P.TrimEnd('/') + " OnPause", "frames 30",
			"click Scene_ugui/modalMgr/trModal/MiniGamePauseModal/normal/btnGiveUp", "frames 120", "screen" });
		lines.AddRange(ToHome());
		string output = PlayerRun.Play(lines.ToArray());
		string before = output.Substring(output.IndexOf("> screen", System.StringComparison.Ordinal));
		int first = int.Parse(Text(before.Substring(0, before.IndexOf("> dragui", System.StringComparison.Ordinal)), "label"));
		string played = PlayerRun.After(output.Substring(0, output.LastIndexOf("> call", System.StringComparison.Ordinal)), "screen");
		Assert.True(int.Parse(Text(played, "label")) > first);
		Assert.Equal(Text(played, "label"), Result(output));
	}

	// From Home: Easy, a swap dragged, then a drag begun on the swapped tile while it still moves
	// and carried on once its line is erased: the board takes no swap until it is whole again, so
	// it refills and play comes back.
	[Fact]
	public void MatchPuzzleADragBegunWhileASwapMovesLeavesTheBoardWhole()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		using (FromTheStartTo(9103))
		{
			Object.FindObjectOfType<GMMatchPuzzleTitle>().OnClickEasy();
			var ctx = Object.FindObjectOfType<GMMatchPuzzleGameController>().context;
			StepUntil(() => ctx.isPlay, 20000);
			var cells = Enumerable.Range(0, 36).Select(i => new { x = i % 6, y = i / 6 }).ToList();
			var swap = cells.SelectMany(c => Enumerable.Range(0, 4).Select(d => new { c.x, c.y, d })).First(s => ctx.IsRemoveUnit(s.x, s.y, s.d));
			var tile = ctx.puzzleInfoList[swap.x, swap.y].obj.GetComponent<GMMatchPuzzleTile>();
			var step = new[] { new Vector2(0, 60), new Vector2(60, 0), new Vector2(0, -60), new Vector2(-60, 0) }[swap.d];
			var drag = new UnityEngine.EventSystems.PointerEventData(null) { delta = step };
			tile.OnBeginDrag(drag); tile.OnDrag(drag); tile.OnEndDrag(drag);
			tile.OnBeginDrag(drag);
			StepUntil(() => cells.Any(c => ctx.puzzleInfoList[c.x, c.y] == null), 100);
			drag.delta = -step;
			tile.OnDrag(drag);
			StepUntil(() => ctx.isPlay, 20000);
			Assert.All(cells, c => Assert.Equal(c.x * 10 + c.y, ctx.puzzleInfoList[c.x, c.y].posX * 10 + ctx.puzzleInfoList[c.x, c.y].posY));
		}
	}

	// From Home: Novice, then each face-up slot of the tri-peaks tapped on the card camera's view
	// (a card one rank off the open card goes onto the pile and scores) and the deck tapped for the
	// next card; when the deck is out and no card fits, the game ends and the score result panel
	// shows its score (at least the last seen), then Home.
	[Fact]
	public void SolitaireFromHomeIsPlayedByTapsUntilTheDeckIsOut()
	{
		const string P = Page + "GMSolitaireMainPanel/";
		var lines = FromHome(9104);
		lines.AddRange(new[] { "frames 120", "click " + P + "window/GMSolitaireStartWindow(Clone)/btnNovice", "frames 120" });
		var rows = new[] { new { y = -1.8f, xs = Enumerable.Range(0, 10).Select(i => -5.4f + 1.2f * i) }, new { y = -0.6f, xs = Enumerable.Range(0, 9).Select(i => -4.8f + 1.2f * i) },
			new { y = 0.6f, xs = new[] { -4.2f, -3.0f, -0.6f, 0.6f, 3.0f, 4.2f }.AsEnumerable() }, new { y = 1.8f, xs = new[] { -3.6f, 0f, 3.6f }.AsEnumerable() } };
		// The camera shows 20 units over the screen's 1334 pixels, centred.
		for (int round = 0; round < 14; round++) {
			foreach (var row in rows)
				foreach (var x in row.xs)
					lines.AddRange(new[] { "tap " + (int)(375 + 66.7f * x) + " " + (int)(667 + 66.7f * row.y), "frames 8" });
			lines.AddRange(new[] { "tap 575 434", "frames 30", "screen" });
		}
		lines.AddRange(new[] { "frames 6000", "screen" });
		lines.AddRange(ToHome());
		string output = PlayerRun.Play(lines.ToArray());
		string end = LastScreenWith(output, "run");
		Assert.True(int.Parse(Text(end, "score")) >= 100);
		Assert.True(int.Parse(Text(end, "run")) >= 10);
		Assert.True(int.Parse(Result(output)) >= int.Parse(Text(end, "score")));
	}

	// From Home: Medium, each row (the top one first) tapped twice, then the deck (at its top card)
	// until it is out; a top-row card is cleared and its chest flies to its slot (an iTween the chest
	// repeats each frame), so the run goes on to the bonus stage; its five dealt cards tapped in turn
	// score as on the main field (a fitting one goes onto the open card), and its end shows the score on the result panel.
	[Fact]
	public void SolitaireChestOpenedLeadsToTheBonusStageWhenTheDeckIsOut()
	{
		const string P = Page + "GMSolitaireMainPanel/";
		var lines = FromHome(9104);
		lines.AddRange(new[] { "frames 120", "click " + P + "window/GMSolitaireStartWindow(Clone)/btnMedium", "frames 120" });
		var rows = new[] { -1.8f, -0.6f, 0.6f, 1.8f }.Zip(new[] { Enumerable.Range(0, 10).Select(i => -5.4f + 1.2f * i), Enumerable.Range(0, 9).Select(i => -4.8f + 1.2f * i),
			new[] { -4.2f, -3.0f, -0.6f, 0.6f, 3.0f, 4.2f }, new[] { -3.6f, 0f, 3.6f } }, (y, xs) => xs.Select(x => "tap " + (int)(375 + 66.7f * x) + " " + (int)(667 + 66.7f * y))).Reverse();
		for (int round = 0; round < 30; round++) {
			foreach (var tap in rows.SelectMany(r => r).Concat(rows.SelectMany(r => r)))
				lines.AddRange(new[] { tap, "frames 3" });
			lines.AddRange(new[] { "tap 415 434", "frames 30" });
		}
		lines.AddRange(new[] { "frames 300", "screen" });
		for (int round = 0; round < 3; round++)
			foreach (var x in new[] { -4.8f, -2.4f, 0f, 2.4f, 4.8f })
				lines.AddRange(new[] { "tap " + (int)(375 + 66.7f * x) + " 700", "frames 30" });
		lines.AddRange(new[] { "screen", "frames 3000", "screen" });
		lines.AddRange(ToHome());
		string output = PlayerRun.Play(lines.ToArray());
		string bonus = output.Substring(output.IndexOf("> screen", output.LastIndexOf("> tap 415 434", System.StringComparison.Ordinal), System.StringComparison.Ordinal));
		Assert.Contains("GMSolitaireBonusStage(Clone)", bonus);
		string played = LastScreenWith(output, "run");
		Assert.True(int.Parse(Text(played, "score")) > int.Parse(Text(bonus, "score")), "no bonus card scored");
		Assert.True(int.Parse(Result(output)) >= int.Parse(Text(played, "score")));
	}

	// From Home: Novice, the bottom row tapped and no chest opened; the time bar runs out (about
	// 183 s) and the game goes to the result with its score, then Home.
	[Fact]
	public void SolitaireTimeUpWithNoChestGoesToTheResult()
	{
		var lines = FromHome(9104);
		lines.AddRange(new[] { "frames 120", "click " + Page + "GMSolitaireMainPanel/window/GMSolitaireStartWindow(Clone)/btnNovice", "frames 120" });
		foreach (int i in Enumerable.Range(0, 10))
			lines.AddRange(new[] { "tap " + (int)(375 + 66.7f * (-5.4f + 1.2f * i)) + " " + (int)(667 + 66.7f * -1.8f), "frames 8" });
		lines.AddRange(new[] { "screen", "frames 11500", "screen" });
		lines.AddRange(ToHome());
		string output = PlayerRun.Play(lines.ToArray());
		Assert.Equal(Text(LastScreenWith(output, "run"), "score"), Result(output));
	}

	// From Home: the 4 s countdown (real time), then swipes left and right move the runner between
	// lanes while coins, barrels and hurdles come down them; hits cost 10, coins give 100. The time
	// gauge empties after 125 s of play, everything stops and the result shows the score, then Home.
	[Fact]
	public void RunnerFromHomeSwipesBetweenLanesUntilTheGaugeIsEmpty()
	{
		var lines = FromHome(9107);
		lines.AddRange(new[] { "frames 10", "sleep 4100", "frames 10" });
		for (int i = 0; i < 20; i++) lines.AddRange(new[] { "drag 375 600 150 600 4", "frames 150", "drag 375 600 600 600 4", "frames 150" });
		// A screen every 2 frames around the time-up: the stopped runner shows for 4 before the result.
		lines.Add("frames 1500");
		for (int i = 0; i < 100; i++) lines.AddRange(new[] { "frames 2", "screen" });
		lines.AddRange(ToHome());
		string output = PlayerRun.Play(lines.ToArray());
		string ended = LastScreenWith(output, "distance");
		Assert.NotEqual("0", Text(ended, "score"));
		Assert.True(int.Parse(Text(ended, "distance")) > 300);
		Assert.Equal(Text(ended, "score"), Result(output));
		Assert.Contains("\nGMRunnerBarrel(Clone)\n", output.Replace("\r", ""));
	}

	static void Press(string path)
	{
		var go = Engine.FindByPath(path);
		Assert.NotNull(go);
		go.GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left });
	}

	// From Home: Easy, then the runner goes where the course takes it; a tap on the tap panel turns
	// it onto the next road when no cube lies ahead (the runner's own ray down finds the cubes). It
	// runs its 60 s, taking what lies on its road, and the time-up menu's finish ends the game: the
	// result shows what it took, then Home.
	[Fact]
	public void ZigZagFromHomeTurnsAtTheRoadsEndUntilTimeUp()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		using (FromTheStartTo(9105))
		{
			const string panel = "Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/GMZigZagMainPanel/";
			Press(panel + "menu/GMZigZagLevelSelect(Clone)/btnEasy");
			Engine.Run(3);
			var ctx = Object.FindObjectOfType<GMZigZagGameMain>().zigzagContext;
			Press(panel + "tapPanel");
			int taps = 0, mile = -1, still = 0;
			var runner = Object.FindObjectOfType<GMZigZagLocomotionPlayer>();
			for (int i = 0; i < 6000 && ctx.timer > 0; i++) {
				Engine.Step();
				if (runner == null) runner = Object.FindObjectOfType<GMZigZagLocomotionPlayer>();
				still = ctx.mile == mile ? still + 1 : 0;
				mile = ctx.mile;
				RaycastHit hit;
				var ahead = runner.transform.position + runner.transform.forward * 0.6f;
				if (i % 4 == 0 && (still > 60 || !Physics.Raycast(ahead, Vector3.down, out hit))) { Press(panel + "tapPanel"); taps++; still = 0; }
			}
			System.Console.WriteLine("ZIGZAG score " + ctx.score + " mile " + ctx.mile + " taps " + taps);
			Assert.Equal(0f, ctx.timer);
			Engine.Run(10);
			Press(panel + "menu/GMZigZagTimeUp(Clone)/btnFinish");
			Assert.Equal(ctx.score.ToString(), ResultThenHome());
		}
	}

	// From Home: ZigZag on Easy, then the runner, each paused as the app going to the background
	// does: for 300 frames the clock, the score and what moves on the course hold still. Resumed
	// from the modal, each plays on to its result.
	[Fact]
	public void ZigZagAndRunnerHoldStillWhilePausedAndPlayOnWhenResumed()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		const string resume = "Scene_ugui/modalMgr/trModal/MiniGamePauseModal/normal/btnResume";
		using (FromTheStartTo(9105))
		{
			const string panel = Page + "GMZigZagMainPanel/";
			Press(panel + "menu/GMZigZagLevelSelect(Clone)/btnEasy");
			Engine.Run(3);
			Press(panel + "tapPanel");
			Engine.Run(20);
			var ctx = Object.FindObjectOfType<GMZigZagGameMain>().zigzagContext;
			// The course scrolls under the runner: its place is where it stands on a cube.
			var runner = Object.FindObjectOfType<GMZigZagLocomotionPlayer>().transform;
			var cube = Object.FindObjectOfType<GMZigZagCube>().transform;
			var held = new { ctx.timer, ctx.score, place = runner.position - cube.position };
			Engine.ApplicationPause(true);
			Engine.Run(300);
			Assert.Equal(held, new { ctx.timer, ctx.score, place = runner.position - cube.position });
			ReceptionTests.Click(Engine.FindByPath(resume));
			Engine.Run(20);
			Assert.True(ctx.timer < held.timer && runner.position - cube.position != held.place);
			StepUntil(() => ctx.timer <= 0, 4000);
			Engine.Run(10);
			Press(panel + "menu/GMZigZagTimeUp(Clone)/btnFinish");
			Assert.Equal(ctx.score.ToString(), ResultThenHome());

			Object.FindObjectOfType<AppMonoManager>().Transition(9107);
			Engine.Run(120);
			System.Threading.Thread.Sleep(4100);
			Engine.Run(300);
			var labels = Engine.FindByPath(Page + "GMRunnerMainPanel").GetComponentsInChildren<Text>().Where(t => t.name == "score" || t.name == "distance").ToList();
			var road = Object.FindObjectOfType<GMRunnerRoad>().transform;
			var moving = Object.FindObjectsOfType<MonoBehaviour>().Where(m => m is GMRunnerItem || m is GMRunnerObstacleItem || m is GMRunnerFever).Select(m => m.transform).Append(road).ToList();
			System.Func<string> shown = () => string.Join(" ", labels.Select(t => t.text).Concat(moving.Select(t => t.position.x + "," + t.position.y + "," + t.position.z)));
			string before = shown();
			var roadAt = road.position;
			Engine.ApplicationPause(true);
			Engine.Run(300);
			Assert.Equal(before, shown());
			ReceptionTests.Click(Engine.FindByPath(resume));
			Engine.Run(20);
			Assert.NotEqual(roadAt, road.position);
			StepUntil(() => Engine.FindByPath(Page + "MiniGameScoreResultPanel") != null, 9000);
			Assert.Equal(labels.First(t => t.name == "score").text, ResultThenHome());
		}
	}

	// From Home: Easy, a tap to start and one every half second, the second while still on the
	// start pad (the runner turns there), none in the last 12 s, so time-up finds the runner down.
	// The replay plays the run back, the turn on the pad and the finish after the fall too, and the
	// time-up menu comes back. (A fallen runner waits 100 ms of real time: the test lets it pass.)
	[Fact]
	public void ZigZagReplayPlaysTheRunBackToTheTimeUpMenu()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		using (FromTheStartTo(9105))
		{
			const string panel = "Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/GMZigZagMainPanel/";
			Press(panel + "menu/GMZigZagLevelSelect(Clone)/btnEasy");
			Engine.Run(3);
			var ctx = Object.FindObjectOfType<GMZigZagGameMain>().zigzagContext;
			for (int i = 0; ctx.timer > 0; i++) {
				if (i % 33 == 0 && ctx.timer > 12) Press(panel + "tapPanel");
				Engine.Step();
				if (Private<object>(Object.FindObjectOfType<GMZigZagLocomotionPlayer>(), "playerStatus").ToString() == "FALLWAIT") System.Threading.Thread.Sleep(101);
			}
			Engine.Run(10);
			Press(panel + "menu/GMZigZagTimeUp(Clone)/btnReplay");
			Engine.Run(10);
			StepUntil(() => Engine.FindByPath(panel + "menu/GMZigZagTimeUp(Clone)") != null, 8000);
			Assert.NotNull(Engine.FindByPath(panel + "menu/GMZigZagTimeUp(Clone)"));
		}
	}

	readonly List<GameObject> made = new List<GameObject>();

	GameObject NewUnit()
	{
		var obj = Object.Instantiate(Resources.Load<GameObject>("GMPuzzleShoot/Prefabs/Parts/GMPuzzleUnit"));
		made.Add(obj);
		return obj;
	}

	// Straight 1000-unit track, 3 colours, a unit every 1000 ms (32 units a second), 100 a unit,
	// 50 more per combo step, a level every 2 units up to level 4, stages of 30 s.
	GMPuzzleContext NewPuzzle(GMPuzzleTrack.Goal goal = null)
	{
		Engine.Reset();
		var ctx = new GMPuzzleContext(3, 15, 1.1f, new[] { "w", "r", "g", "b" },
			new[] { "slow", "stop", "reverse", "bow", "bomb", "burst", "virus" });
		ctx.SetDifficulty(30, 10, 3, 0, 2, 3, 100, 50, 20, 0, new[] { 30 }, new[] { 1 }, new int[0], new int[0], new[] { 0 });
		var track = new GMPuzzleCatmullRomTrack(goal);
		track.SetCtrlPoint(new[] { Vector3.zero, new Vector3(500, 0, 0), new Vector3(1000, 0, 0) });
		ctx.SetTrack(track);
		ctx.InitStage(1000);
		ctx.NextStage();
		return ctx;
	}

	// Lays units (colour, progress), lead first.
	void Stream(GMPuzzleContext ctx, params int[] attrAndProgress)
	{
		var list = TreeData.Array;
		for (int i = 0; i < attrAndProgress.Length; i += 2) {
			var u = TreeData.Map;
			u["attr"] = (TreeData)attrAndProgress[i];
			u["progress"] = (TreeData)(float)attrAndProgress[i + 1];
			u["skill"] = (TreeData)(-1);
			list[-1] = u;
		}
		var data = TreeData.Map;
		data["units"] = list;
		ctx.RestoreStream(data, NewUnit, () => { });
	}

	GMPuzzleUnitInfo Info(int i) { return made[i].GetComponent<GMPuzzleUnit>().GetInfo(); }

	[Fact]
	public void PuzzleStreamAdvancesOneSpacingASecondAndEndsAtTheGoal()
	{
		bool goal = false;
		var ctx = NewPuzzle(() => goal = true);
		for (int i = 0; i < 20; i++) ctx.AddProgress(1000, 32f, NewUnit);
		// The first call only queues a hidden unit; each later one moves the stream a spacing.
		Assert.Equal(18 * 32f, ctx.NowProgress, 2);
		for (int i = 1; i < made.Count; i++)
			Assert.Equal(32f, Info(i - 1).nowProgress - Info(i).nowProgress, 2);
		Assert.False(goal);
		for (int i = 0; i < 20; i++) ctx.AddProgress(1000, 32f, NewUnit);
		Assert.True(goal);
	}

	[Fact]
	public void PuzzleThreeInARowEraseAndTheGapClosesIntoAChainCombo()
	{
		var ctx = NewPuzzle();
		Stream(ctx, 1, 160, 2, 128, 2, 96, 1, 64, 1, 32);
		// A colour-2 shot lands behind the third unit: 2-2-2 erase (300), the colour-1 ends meet,
		// roll together and erase as the second combo step (3 x 150).
		var shot = Info(2).InsertNext(2, NewUnit());
		Assert.Equal(3, shot.GetContinuousCount());
		ctx.ComboReset();
		shot.RemoveSameColor(32f, 0);
		Assert.Equal(750, ctx.Score);
		Assert.Equal(0f, ctx.NowProgress);
		Assert.Equal(4, ctx.Level);
	}

	[Fact]
	public void PuzzleUnmatchedEndsCloseWithoutChainAndAShotBetweenPushesAhead()
	{
		var ctx = NewPuzzle();
		Stream(ctx, 1, 160, 2, 128, 2, 96, 3, 64);
		var shot = Info(2).InsertNext(2, NewUnit());
		shot.RemoveSameColor(32f, 0);
		// Colours 1 and 3 meet: the lead rolls back to touch, nothing more is erased.
		Assert.Equal(96f, ctx.NowProgress);
		Assert.Equal(300, ctx.Score);
		// A colour-1 shot ahead of the tail unit sits a spacing ahead of it and pushes the lead.
		var two = Info(3).InsertPrev(1, NewUnit());
		two.RecalcPush(32f);
		Assert.Equal(96f, two.nowProgress);
		Assert.Equal(128f, ctx.NowProgress);
	}

	[Fact]
	public void PuzzleSkillsStopReverseAndVirus()
	{
		var ctx = NewPuzzle();
		Stream(ctx, 1, 160, 2, 128, 1, 96);
		ctx.PlayStart();
		ctx.ExecSkill(GMPuzzleContext.SKILL.STOP, 1);
		ctx.AddProgress(1000, 32f, NewUnit);
		Assert.Equal(160f, ctx.NowProgress);
		ctx.ExecSkill(GMPuzzleContext.SKILL.REVERSE, 1);
		ctx.AddProgress(1000, 32f, NewUnit);
		Assert.Equal(128f, ctx.NowProgress);
		// The virus erases every colour-1 unit, the lead among them.
		ctx.VirusAttack(1);
		Assert.Equal(96f, ctx.NowProgress);
		Assert.True(ctx.Score >= 200 && ctx.Score % 100 == 0);
		ctx.ExecSkill(GMPuzzleContext.SKILL.BOW, 2);
		Assert.True(ctx.isBatterySkill);
		ctx.FinishStage();
		ctx.UpdateSkill();
		Assert.False(ctx.isBatterySkill);
	}

	[Fact]
	public void PuzzleTimeLeftGoesToTheBonusStageAndTheSaveRestoresTheRun()
	{
		var ctx = NewPuzzle();
		Stream(ctx, 1, 160, 2, 128);
		ctx.PlayStart();
		ctx.FinishStage();
		Assert.InRange(ctx.BonusTime, 25000, 30000);
		ctx.BonusStage();
		Assert.Equal(0, ctx.NowStage);
		Assert.Equal(ctx.BonusTime, ctx.StageTime);
		ctx.FinishStage();
		Assert.Equal(0, ctx.BonusTime);

		var saved = NewPuzzle();
		Stream(saved, 3, 200, 1, 168);
		var data = saved.CreateSaveData(2, 2);
		var back = NewPuzzle();
		Assert.Equal(2, back.RestoreGame(data));
		back.RestoreStream(data, NewUnit, () => { });
		Assert.Equal(1, back.NowStage);
		Assert.Equal(200f, back.NowProgress);
		Assert.True(back.isPlay);
	}

	[Fact]
	public void SolitaireNoviceDeckLeavesOutOneSuit()
	{
		var ctx = new GMSolitaireMainContext();
		var cards = new GMsolitaireCardInfo();
		ctx.getDifficultyData.difficulty = GMSolitaireConstant.GameDifficulty.NOVICE;
		cards.CreateAllCardInfo(ctx);
		Assert.Equal(41, cards.getCardInfoListCount);
		var full = new GMsolitaireCardInfo();
		ctx.getDifficultyData.difficulty = GMSolitaireConstant.GameDifficulty.MEDIUM;
		full.CreateAllCardInfo(ctx);
		Assert.Equal(54, full.getCardInfoListCount);
	}

	[Fact]
	public void ZigZagLoopPathGoesFromBottomOverTheTopAndShiftsOneRoadWidth()
	{
		Engine.Reset();
		var loop = new GameObject("loop").AddComponent<GMZigZagShuttleLoop>();
		var center = new GameObject("center");
		center.transform.position = new Vector3(0, 3, 0);
		typeof(GMZigZagShuttleLoop).GetField("objCenter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(loop, center);
		loop.gameObject.SetActive(true);
		Engine.Step();
		Vector3 pos; Quaternion rot; float angle;
		loop.GetPositionOnLoop(0f, out pos, out rot, out angle);
		Assert.Equal(3f - 2.7f, pos.y, 3);
		loop.GetPositionOnLoop(Mathf.PI * 2.7f, out pos, out rot, out angle);
		Assert.Equal(Mathf.PI, angle, 3);
		Assert.Equal(3f + 2.7f, pos.y, 3);
		loop.GetPositionOnLoop(2f * Mathf.PI * 2.7f, out pos, out rot, out angle);
		Assert.Equal(1.5f, Mathf.Abs(pos.x), 3);
		Assert.Equal(0f, pos.z, 3);
	}

	// From Home: the thunder skill on (what an erased skill unit runs), then the virus skill while it
	// is still on: the battery loads the virus shot in place of the thunder mark and a tap fires it.
	[Fact]
	public void PuzzleShootASkillFollowingAnotherLoadsAndFiresItsOwnShot()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		using (FromTheStartTo(9101))
		{
			var ctx = Private<GMPuzzleContext>(Object.FindObjectOfType<GMPuzzleMain>(), "context");
			StepUntil(() => ctx.isShoot, 20000);
			ctx.ExecSkill(GMPuzzleContext.SKILL.BURST, 1);
			Engine.Run(2);
			ctx.ExecSkill(GMPuzzleContext.SKILL.VIRUS, 1);
			Engine.Run(2);
			Engine.Tap(Screen.width / 2, Screen.height / 2 - 200);
			Engine.Run(2);
			var shot = Object.FindObjectOfType<GMPuzzleVirusBullet>();
			Assert.NotNull(shot);
			Assert.NotEqual(Vector2.zero, shot.GetComponent<Rigidbody2D>().velocity);
		}
	}
}
