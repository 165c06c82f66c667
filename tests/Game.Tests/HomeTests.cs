// Home and the menus (issue 4): the present box (expiry, limits, log), missions (status, daily
// reset, rewards to the box), badge counts, profile edits (banned words), account transfer (input
// rules, wrong password, taking over), as the server stand-in and the game's classes do them.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameServerStandIn;
using StandIn;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
	DateTime now = new DateTime(2026, 12, 14, 12, 0, 0);
	readonly GameServer server;

	public HomeTests()
	{
		server = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources"));
		server.Clock = () => now;
	}

	string Login(string uuid)
	{
		return (string)Call(null, "auth/login/index", new JsonObject { ["uuid"] = uuid })["action"]["auth_key"];
	}

	JsonNode Call(string key, string cmd, JsonObject action = null)
	{
		var body = new JsonObject { ["common"] = new JsonObject(), ["action"] = action ?? new JsonObject() };
		return JsonNode.Parse(server.HandleApi(cmd, body.ToJsonString(), key));
	}

	static int Status(JsonNode reply) { return (int)reply["common"]["status"]; }

	static long[] BoxIds(JsonNode list) { return ((JsonObject)list["action"]["present_data"]).Select(kv => (long)kv.Value["id"]).ToArray(); }

	[Fact]
	public void ReceivedPresentsLeaveTheBoxForTheLogAndExpiredOnesGo()
	{
		string key = Login("box");
		var u = server.Users["box"];
		long[] ids = BoxIds(Call(key, "present/list/index"));
		Assert.Equal(3, ids.Length);
		int coin = u.GameCoin;
		var got = Call(key, "present/receive/index", new JsonObject { ["ids"] = new JsonArray(ids[0]) });
		Assert.Single(got["action"]["result"]["success"].AsObject());
		Assert.Equal(coin + 5000, u.GameCoin);
		Assert.Equal(2, BoxIds(Call(key, "present/list/index")).Length);
		Assert.Single(Call(key, "present/receive/log")["action"]["result"].AsArray());
		now = now.AddDays(31);
		Assert.Empty(BoxIds(Call(key, "present/list/index")));
		Assert.Empty(Call(key, "present/receive/index", new JsonObject { ["ids"] = new JsonArray(ids[1]) })["action"]["result"]["success"].AsObject());
	}

	[Fact]
	public void APresentOverTheHoldingLimitStaysInTheBox()
	{
		string key = Login("full");
		server.Users["full"].GameCoin = (int)GameServer.ITEM_LIMIT - 10;
		long coins = BoxIds(Call(key, "present/list/index"))[0];
		var result = Call(key, "present/receive/index", new JsonObject { ["ids"] = new JsonArray(coins) })["action"]["result"];
		Assert.Empty(result["success"].AsObject());
		Assert.NotNull(result["fail"][coins.ToString()]["alert"]);
		Assert.Contains(coins, BoxIds(Call(key, "present/list/index")));
	}

	[Fact]
	public void AMissionIsAchievedByItsHistoryReceivedOnceAndDailyOnesResetNextDay()
	{
		string key = Login("mission");
		var u = server.Users["mission"];
		Func<int, int> status = id => (int)Call(key, "mission/list/index")["action"]["result"].AsArray().First(m => (int)m["mission_id"] == id)["status"];
		Assert.Equal(GameServer.MISSION_APPLYING, status(1));
		Assert.NotEqual(200, Status(Call(key, "mission/receive/receive_one", new JsonObject { ["mission_id"] = 1 })));
		Call(key, "mission/transition/index", new JsonObject { ["transition_id"] = 9201 });
		Assert.Equal(2, (int)server.HomeBadge(u, now)["mission"]);
		Assert.Equal(200, Status(Call(key, "mission/receive/receive_one", new JsonObject { ["mission_id"] = 1 })));
		Assert.Equal(GameServer.MISSION_RECEIVED, status(1));
		Assert.Equal(4, (int)server.HomeBadge(u, now)["present"]);
		Assert.Equal(200, Status(Call(key, "mission/receive/receive_all", new JsonObject { ["period_type"] = 4 })));
		now = now.AddDays(1);
		Assert.Equal(GameServer.MISSION_APPLYING, status(1));
		Assert.Equal(GameServer.MISSION_RECEIVED, status(5));
	}

	[Fact]
	public void ABannedWordIsRefusedWith6801AndTheNameIsKept()
	{
		string key = Login("name");
		Func<string, JsonNode> change = v => Call(key, "user/param/change_profile", new JsonObject
		{
			["param"] = new JsonArray(new JsonObject { ["key"] = "nickname", ["value"] = v }),
		});
		Assert.Equal(GameServer.STATUS_NG_WORD, Status(change("ばかマスター")));
		Assert.Equal("ゲスト", server.Users["name"].Nickname);
		Assert.Equal(200, Status(change("マスター")));
		Assert.Equal("マスター", server.Users["name"].Nickname);
	}

	[Fact]
	public void TakingOverNeedsTheRightPasswordAndAConfirmation()
	{
		string oldKey = Login("old-phone");
		Assert.NotEqual(200, Status(Call(oldKey, "portal/manage/create", new JsonObject { ["id"] = "short1", ["password"] = "pass1234" })));
		Assert.Equal(200, Status(Call(oldKey, "portal/manage/create", new JsonObject { ["id"] = "master01", ["password"] = "pass1234" })));
		string newKey = Login("new-phone");
		Func<string, string, int> connect = (pw, force) => (int)Call(newKey, "portal/manage/connect", new JsonObject
		{
			["id"] = "master01", ["password"] = pw, ["uuid"] = "new-phone", ["force_flg"] = force,
		})["action"]["result"]["status"];
		Assert.Equal(-2, connect("wrong123", "0"));
		Assert.Equal(-1, connect("pass1234", "0"));
		Assert.Equal(1, connect("pass1234", "1"));
		Assert.Same(server.Users["old-phone"], server.Users["new-phone"]);
	}

	[Fact]
	public void TheTransferInputWantsEightToTwelveLettersWithADigit()
	{
		var info = new GameObject("info").AddComponent<TakeOverInfoComponent>();
		info.inputID = new GameObject("id").AddComponent<InputField>();
		info.inputPassword = new GameObject("pw").AddComponent<InputField>();
		info.inputReEnterPassword = new GameObject("re").AddComponent<InputField>();
		foreach (var (text, ok) in new[] { ("abc12345", true), ("abcdefgh", false), ("abc1234", false), ("abc123456789", true), ("abc1234567890", false) })
		{
			info.inputID.text = text;
			info.OnIDValueChanged();
			Assert.Equal(ok, info.isID);
		}
		info.inputPassword.text = "pass1234";
		info.OnPasswordValueChanged();
		info.inputReEnterPassword.text = "pass1235";
		info.OnReEnterPasswordValueChanged();
		Assert.True(info.isPassword);
		Assert.False(info.isRePassword);
	}

	[Fact]
	public void ServerBadgeCountsKeepTheirValueWhenAKeyIsMissing()
	{
		var badge = BadgeManager.instance;
		badge.SetServerBadge(MiniJsonData.Deserialize("{\"mission\": 2, \"present\": 0}"));
		Assert.True(badge.IsBadgeMission());
		Assert.False(badge.IsBadgePresent());
		badge.SetServerBadge(MiniJsonData.Deserialize("{\"present\": 3}"));
		Assert.True(badge.IsBadgeMission());
		Assert.True(badge.IsBadgePresent());
	}

	// ---- a job from the program's start ----

	static void Click(string path)
	{
		var go = Engine.FindByPath(path);
		Assert.True(go != null, "no object at " + path);
		var data = new PointerEventData(EventSystem.current) { position = go.transform.position, clickCount = 1, pointerPress = go };
		foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
	}

	static void ClickWhenShown(string path, int frames)
	{
		for (int i = 0; i < frames && Engine.FindByPath(path) == null; i++) Engine.Step();
		Click(path);
	}

	[Fact]
	public void FromTheStartTheLoginBonusShowsAndTheWholeBoxIsReceived()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "home-test-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		Directory.CreateDirectory(Engine.PersistentDataPath);
		using (var game = new GameServer(Engine.ResourcesRoot))
		{
			game.Start();
			PlayerPrefs.SetInt("SERVER_TYPE", (int)DEFINE_APP.ACCESS.SERVER_TYPE.CUSTOM);
			PlayerPrefs.SetString("SERVER_URL", game.Url);
			Engine.CreateStartObject("AppMonoManager", typeof(AppMonoManager));
			ClickWhenShown("Scene_ugui/modalMgr/trModal/ProtocolModal/btnAgree", 3000);
			Engine.Run(1800);
			Click("Scene_ugui/pageMgr/pageParent/CommonPage_TITLE/main2DCamera/TitleTopPanel/btnGoMainScene");
			ClickWhenShown("Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose", 1200);
			const string bonus = "Scene_ugui/modalMgr/trModal/LoginBonusModal/";
			ClickWhenShown(bonus + "btnGetItemModal", 3000);
			Engine.Run(400);
			Click(bonus + "btnLoginBonusModal");
			Engine.Run(300);
			Assert.Null(Engine.FindByPath(bonus + "btnLoginBonusModal"));
			var user = game.Users.Values.Single();
			int coin = user.GameCoin;
			Click("Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/HomeTopPanel/btnPresent");
			Engine.Run(300);
			Click("Scene_ugui/modalMgr/trModal/PresentModal/lumpBtn");
			Engine.Run(200);
			Click("Scene_ugui/modalMgr/trModal/ReceiveLumpConfirmModal/btnDone");
			Engine.Run(300);
			Assert.Equal(coin + 5000, user.GameCoin);
			Assert.Equal(0, (int)game.HomeBadge(user, DateTime.Now)["present"]);
		}
	}
}
