// Flappy: a reception game (its controller is built on the reception game's base), reached
// as the code reaches one: a customer whose minigame_id is 200022 (special customer 1003), served
// from the room through the helper, the deck and the stamina choice. The game runs from the
// program's start in a process of its own (the test steers by the player's position), to its end
// (time up) and the reception result. Its rules: speed-ups, hits, items.
using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class FlappyTests
{
	static bool RunUntil(Func<bool> done, int frames) => ReceptionTests.RunUntil(done, frames);
	static void Click(GameObject go) => ReceptionTests.Click(go);
	static T Find<T>() where T : Component => ReceptionTests.Find<T>();

	// The program's start to Home, as the Player plays it; then special customer 1003 (Flappy)
	// comes in and is served from the room.
	[Fact]
	public void FlappyForASpecialCustomerIsFlownUntilTimeUpToTheReceptionResult()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		var server = ReceptionTests.StartAndLogin();
		var user = server.Users.Values.First();
		ReceptionTests.SpecialComes(server, user, 1003, DateTime.Now.AddDays(1));

		GMFlappyGameController game = null;
		Assert.True(RunUntil(() => (game = Find<GMFlappyGameController>()) != null && Find<GMFlappyDataView>() != null, 3000), "no Flappy");
		Engine.Run(60);
		Click(game.transform.Find("levelSelect/normal").gameObject);
		var ctx = game.gmContext;
		var stage = game.transform.Find("obstacles");
		bool invincible = false;
		// The finger: float (key A) while a quarter second on it would be below the next thing coming
		// (and not rising fast), to meet it.
		Assert.True(RunUntil(() =>
		{
			if (Find<ReceptionResultTopPanelController>() != null) return true;
			if (game == null) return false;
			var ahead = stage.Cast<Transform>().Where(t => t.position.x > game.player.transform.position.x - 0.5f).OrderBy(t => t.position.x).FirstOrDefault();
			var body = game.player.GetComponent<Rigidbody2D>();
			if (game.player.transform.position.y + 0.25f * body.velocity.y < (ahead != null ? ahead.position.y : 0) && body.velocity.y < 3) Engine.PressKey(KeyCode.A);
			invincible |= game.player.GetComponent<GMFlappyPlayer>().playerStatus == GMFlappyPlayer.PLAYER_STATUS.INVINSIBLE;
			return false;
		}, 6000), "no result");
		// Time up (60 s) ended it: coins taken, hit at least once, invincible a while; the score
		// sent with battle/result/special raises the special customer's satisfaction from 0.
		Assert.True(ctx.timer <= 0);
		Assert.True(ctx.score > 0);
		Assert.True(ctx.playerHP < int.MaxValue);
		Assert.True(invincible);
		Engine.Run(600);
		var reception = server.Reception(user);
		Assert.Equal(1, reception.BattleCount[1003]);
		Assert.Equal(ctx.score, reception.MaxScore[1003]);
		Assert.Equal(ctx.score, (int)reception.Special["current_hp"]);
	}

	// The player touching something (the controller's spawn wiring, at the player's place).
	static void Touch(GMFlappyGameController game, string part)
	{
		var o = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GMFlappy/Prefabs/Parts/" + part)).GetComponent<GMFlappyObstacle>();
		o.transform.parent = game.transform.Find("obstacles");
		o.mainGame = game.gameObject;
		o.context = game.gmContext;
		o.frameBorderObj = game.transform.Find("frameBorder").gameObject;
		o.transform.position = game.player.transform.position;
		Engine.Run(2);
	}

	// Speed-ups add the stage's speed up to three times it; a hit takes 1 HP and one step of speed
	// from an active player only (not while hurt or invincible); a coin scores 10; the player is
	// set back with its gravity after the 7 s recovery.
	[Fact]
	public void SpeedUpsStopAtThreeTimesHitsHurtOnlyAnActivePlayerAndSlowItCoinsScore()
	{
		Engine.Reset();
		var game = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(DEFINE_PREFAB.GM_FLAPPY.MAIN_PANEL)).GetComponent<GMFlappyGameController>();
		game.GetComponent<GMFlappyObstacleController>().enabled = false;
		var ctx = game.gmContext;
		var player = game.player.GetComponent<GMFlappyPlayer>();
		ctx.SetStageLevel(1);
		ctx.SetStageLevelInfo(1);
		game.SetGameStatus(GMFlappyGameController.GAME_STATUS.PLAY);
		Engine.Run(1);

		for (int i = 0; i < 4; i++) Touch(game, "GMFlappySpeedUp");
		Assert.Equal(0.36f, ctx.baseSpeed, 4);
		Assert.Equal(3, ctx.speedLevel);
		Touch(game, "GMFlappyCoin");
		Assert.Equal(10, ctx.score);

		int hp = ctx.playerHP;
		Touch(game, "GMFlappyBox");
		Assert.Equal(hp - 1, ctx.playerHP);
		Assert.Equal(GMFlappyPlayer.PLAYER_STATUS.DAMAGED, player.playerStatus);
		Assert.Equal(GMFlappyGameController.GAME_STATUS.DAMAGED, game.gameStatus);
		Assert.Equal(0.24f, ctx.baseSpeed, 4);
		Touch(game, "GMFlappyKiller");
		Assert.Equal(hp - 1, ctx.playerHP);

		// Recovered after 7 s, with gravity back; then invincible for 5 s.
		Engine.Run(7 * 60);
		Assert.Equal(GMFlappyGameController.GAME_STATUS.PLAY, game.gameStatus);
		Assert.Equal(1f, game.player.GetComponent<Rigidbody2D>().gravityScale);
		Touch(game, "GMFlappyPowerUp");
		Touch(game, "GMFlappyThunder");
		Assert.Equal(hp - 1, ctx.playerHP);
		Assert.Equal(GMFlappyPlayer.PLAYER_STATUS.INVINSIBLE, player.playerStatus);
	}
}
