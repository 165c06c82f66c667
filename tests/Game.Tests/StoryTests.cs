// Story: the scene script the server sends and how the viewer's classes read and step
// through it, the typewriter, and the read status and releases kept by the server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using GameServerStandIn;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
	const string List = "Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/StoryMainEpisodeListPanel/";
	const string Story = "Scene_ugui/pageMgr/pageParent/CommonPage_STORY/main2DCamera/StoryPanel/";
	const string ReleasedNotice = "Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose";

	// From Home, master transition 9301 opens chapter 1's list. Episode 2 is locked: tapping it shows
	// its condition and reads nothing. Episode 1 is read to the end (the opening's animation events
	// are delivered with call): two taps, then auto mode, and a last tap on the last line. The list
	// comes back with it read and the next one open.
	[Fact]
	public void AMainEpisodeIsReadFromTheListToTheEnd()
	{
		var commands = new List<string>(StartTests.ToHome) {
			"frames 1300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 600",
			"call AppMonoManager Transition 9301", "frames 600",
			"click " + List + "scroll/episodes/UnlockInfoEpisodeDataView_1", "frames 300", "screen",
			"call Scene_ugui/modalMgr/trModal/UnlockInfoLockModal HideModal", "frames 120",
			"click " + List + "scroll/episodes/UnlockInfoEpisodeDataView_0", "frames 900",
			"call " + Story + "openingAnimation AnimFadeOutOpening", "call " + Story + "openingAnimation AnimEndAll", "frames 120",
			"click " + Story + "viewer/btnScreen", "frames 120", "click " + Story + "viewer/btnScreen", "frames 120", "screen",
			"click " + Story + "viewer/btnOpenMenu", "frames 60", "click " + Story + "viewer/btnStartAuto", "frames 1200",
			"click " + Story + "viewer/btnScreen", "frames 600", "screen",
			"click " + ReleasedNotice, "frames 600", "screen", "quit",
		};
		string output = PlayerRun.Play(commands.ToArray());
		string locked = output.Substring(output.IndexOf("> screen", StringComparison.Ordinal));
		locked = locked.Substring(0, locked.IndexOf("> call", StringComparison.Ordinal));
		Assert.Contains("txtCondition \"メインストーリー第1章1話を既読\"", locked);
		Assert.Contains("第2話\\n？？？？？", locked);
		Assert.DoesNotContain("StoryPanel", locked);
		// The server's released-episode notice pops up over the list first.
		string notice = output.Substring(output.LastIndexOf("btnStartAuto", StringComparison.Ordinal));
		Assert.Contains("第2話\\n最初のお客さんが解放されました。", notice.Substring(0, notice.IndexOf("> click " + ReleasedNotice, StringComparison.Ordinal)));
		string reading = output.Substring(output.IndexOf("> screen", output.IndexOf("btnScreen", StringComparison.Ordinal), StringComparison.Ordinal));
		Assert.Contains("uguiTypeAnimNomal \"いらっしゃいませ、ゲストさん。\"", reading.Substring(0, reading.IndexOf("> click", StringComparison.Ordinal)));
		string after = PlayerRun.After(output, "screen");
		Assert.Contains("StoryMainEpisodeListPanel", after);
		string[] entry = after.Split(new[] { "UnlockInfoEpisodeDataView_" }, StringSplitOptions.None);
		Assert.Contains("第1話\\nようこそ、バーへ", entry[1]);
		Assert.Contains("objReaded", entry[1]);
		Assert.Contains("第2話\\n最初のお客さん", entry[2]);
		Assert.Contains("objNew", entry[2]);
		Assert.DoesNotContain("objLock", entry[2]);
		Assert.Contains("objLock", entry[3]);
		Assert.DoesNotContain("objReaded", entry[3]);
	}

	// Master transition 9302 opens event episode 10001 in the viewer from param data
	// (episode_state=3); read to the end, it releases episode 2 and goes back to the event's list (on
	// the story top). Episode 2 is read from the list: full screen hides the message, the
	// log lists the lines so far, the option modal's speed 5 types the next line at 1/30 s a
	// character (the default types 3 in 10 frames), and the menu's end (the player's skip) confirms
	// and reports it read.
	[Fact]
	public void AnEventEpisodeListIsReachedFromAnEventEpisodeAndReadWithTheViewersMenu()
	{
		const string Home = "Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/StoryPanel/";
		const string Option = "Scene_ugui/modalMgr/trModal/StoryOptionModal";
		var commands = new List<string>(StartTests.ToHome) {
			"frames 1300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 600",
			"call AppMonoManager Transition 9302", "frames 900",
			"call " + Home + "openingAnimation AnimFadeOutOpening", "call " + Home + "openingAnimation AnimEndAll", "frames 120",
			"click " + Home + "viewer/btnOpenMenu", "frames 60", "click " + Home + "viewer/btnStartAuto", "frames 1500",
			"click " + Home + "viewer/btnScreen", "frames 900", "screen", "click " + ReleasedNotice, "frames 1200", "screen",
			"click Scene_ugui/pageMgr/pageParent/CommonPage_EPISODE/main2DCamera/StoryEventEpisodeListPanel/scroll/episodes/UnlockInfoEpisodeDataView_1", "frames 900",
			"call " + Story + "openingAnimation AnimFadeOutOpening", "call " + Story + "openingAnimation AnimEndAll", "frames 120",
			"click " + Story + "viewer/btnScreen", "frames 120", "click " + Story + "viewer/btnScreen", "frames 120",
			"click " + Story + "viewer/btnStartFullScreen", "frames 60", "screen", "click " + Story + "viewer/btnScreen", "frames 60",
			"click " + Story + "viewer/btnOpenLog", "frames 60", "screen", "click " + Story + "viewer/btnCloseLog", "frames 60",
			"click " + Story + "viewer/btnOpenOption", "frames 120", "call " + Option + " SelectSwitch 5", "click " + Option + "/btnDecision", "frames 120",
			"click " + Story + "viewer/btnScreen", "frames 60", "click " + Story + "viewer/btnScreen", "frames 10", "screen", "frames 60",
			"click " + Story + "viewer/btnOpenMenu", "frames 60", "click " + Story + "viewer/btnStoryEnd", "frames 60",
			"click Scene_ugui/modalMgr/trModal/TwoBtnModal/btnDone", "frames 900", "screen", "quit",
		};
		string output = PlayerRun.Play(commands.ToArray());
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
		// The event episode starts through the event's own start endpoint.
		Assert.Contains("/episode/event/start/index", screens[0]);
		Assert.Contains("txtMessage \"第2話\\n星祭りのあとが解放されました。\"", screens[1]);
		string[] entry = screens[2].Split(new[] { "UnlockInfoEpisodeDataView_" }, StringSplitOptions.None);
		Assert.Contains("lblTitle \"星祭りイベント\"", screens[2]);
		Assert.Contains("objReaded", entry[1]);
		Assert.Contains("objNew", entry[2]);
		Assert.DoesNotContain("uguiTypeAnimNomal", screens[3]);
		Assert.Contains("AdvMessageDataView_6", screens[4]);
		Assert.Contains("uguiTypeAnimNomal \"ここが、噂のバー……？\"", screens[4]);
		Assert.Contains("uguiTypeAnimNomal \"今夜は良い\"", screens[5]);
		entry = screens[6].Split(new[] { "UnlockInfoEpisodeDataView_" }, StringSplitOptions.None);
		Assert.Contains("StoryEventEpisodeListPanel", screens[6]);
		Assert.Contains("objReaded", entry[2]);
	}

	// Card page → character list → the first character's detail → its episode list (trust tab):
	// the first trust episode is read in auto mode and the second opens.
	[Fact]
	public void ACharacterEpisodeIsReadFromTheCharacterDetail()
	{
		const string Card = "Scene_ugui/pageMgr/pageParent/CommonPage_CARD/main2DCamera/";
		var commands = new List<string>(StartTests.ToHome) {
			"frames 1300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 600",
			"click Scene_ugui/footerParent/Footer(Clone)/cardButton", "frames 900",
			"click " + Card + "CardTopPanel/btnCharaList", "frames 900",
			"click " + Card + "CharaListPanel/trDataViewParent/CharaListDataView/BtnSelect", "frames 900",
			"click " + Card + "CharaDetailPanel/btnEpisodePanel", "frames 900",
			"click " + Card + "StoryCharaEpisodeListPanel/scroll/episodes/UnlockInfoEpisodeDataView_0", "frames 900",
			"call " + Story + "openingAnimation AnimFadeOutOpening", "call " + Story + "openingAnimation AnimEndAll", "frames 120",
			"click " + Story + "viewer/btnOpenMenu", "frames 60", "click " + Story + "viewer/btnStartAuto", "frames 1500",
			"click " + Story + "viewer/btnScreen", "frames 900", "click " + ReleasedNotice, "frames 600", "screen", "quit",
		};
		string after = PlayerRun.After(PlayerRun.Play(commands.ToArray()), "screen");
		Assert.Contains("StoryCharaEpisodeListPanel", after);
		string[] entry = after.Split(new[] { "UnlockInfoEpisodeDataView_" }, StringSplitOptions.None);
		Assert.Contains("アオイの秘密", entry[1]);
		Assert.Contains("objReaded", entry[1]);
		Assert.Contains("objNew", entry[2]);
		Assert.DoesNotContain("objLock", entry[2]);
	}

	// The room's bar story (m_room_story 1, chara episode 1003): the balloon shows on a staff avatar
	// when the appear-rate roll passes (the fifth visit with the fixed seed); tapping it and agreeing
	// opens the viewer, which is read to the end back to the room, the story no longer offered.
	[Fact]
	public void TheRoomsBarStoryBalloonOpensTheViewer()
	{
		const string Footer = "click Scene_ugui/footerParent/Footer(Clone)/";
		var commands = RoomTests.ToRoom();
		for (int i = 0; i < 4; i++) commands.AddRange(new[] { Footer + "homeButton", "frames 600", Footer + "roomButton", "frames 900" });
		commands.AddRange(new[] {
			"click Scene_ugui/pageMgr/pageParent/CommonPage_ROOM/mainFreeCamera/RoomPanel/indicatorManager/RoomBalloonIndicator", "frames 60",
			"click Scene_ugui/modalMgr/trModal/TwoBtnModal/btnDone", "frames 900",
			"call " + Story + "openingAnimation AnimFadeOutOpening", "call " + Story + "openingAnimation AnimEndAll", "frames 120",
			"click " + Story + "viewer/btnScreen", "frames 120", "screen",
			"click " + Story + "viewer/btnOpenMenu", "frames 60", "click " + Story + "viewer/btnStartAuto", "frames 1500",
			"click " + Story + "viewer/btnScreen", "frames 900", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		string reading = output.Substring(output.IndexOf("> screen", StringComparison.Ordinal));
		Assert.Contains("uguiTypeAnimNomal \"ここが、噂のバー……？\"", reading.Substring(0, reading.IndexOf("> click", StringComparison.Ordinal)));
		string after = PlayerRun.After(output, "screen");
		Assert.Contains("CommonPage_ROOM", after);
		Assert.DoesNotContain("RoomBalloonIndicator", after);
	}

	// The footer's episode button opens the story top: its chapter opens the chapter's list, where
	// episode 1 is read and the list comes back with it read; back leads to the top. The same
	// through the event.
	[Fact]
	public void TheStoryTopOpensAChaptersAndAnEventsListsAndBackLeadsToIt()
	{
		const string Page = "Scene_ugui/pageMgr/pageParent/CommonPage_EPISODE/main2DCamera/";
		var commands = new List<string>(StartTests.ToHome) {
			"frames 1300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 600",
			"click Scene_ugui/footerParent/Footer(Clone)/episodeButton", "frames 900",
		};
		foreach (var entry in new[] { "chapters/EpisodeChapterDataView_1", "events/EpisodeEventDataView_1" })
		{
			string list = entry.StartsWith("chapters") ? "StoryMainEpisodeListPanel" : "StoryEventEpisodeListPanel";
			commands.AddRange(new[] {
				"click " + Page + "StoryTopPanel/" + entry + "/btnSelect", "frames 900",
				"click " + Page + list + "/scroll/episodes/UnlockInfoEpisodeDataView_0", "frames 900",
				"call " + Story + "openingAnimation AnimFadeOutOpening", "call " + Story + "openingAnimation AnimEndAll", "frames 120",
				"click " + Story + "viewer/btnOpenMenu", "frames 60", "click " + Story + "viewer/btnStartAuto", "frames 1500",
				"click " + Story + "viewer/btnScreen", "frames 900", "click " + ReleasedNotice, "frames 600", "screen",
				"click Scene_ugui/headerParent/Header(Clone)/headerSimple/btnBack", "frames 600", "screen",
			});
		}
		commands.Add("quit");
		string[] screens = Array.ConvertAll(PlayerRun.Play(commands.ToArray()).Split(new[] { "> screen" }, StringSplitOptions.None),
			s => s.Split(new[] { "\n> " }, StringSplitOptions.None)[0]);
		Assert.Contains("StoryMainEpisodeListPanel", screens[1]);
		Assert.Contains("StoryEventEpisodeListPanel", screens[3]);
		foreach (int i in new[] { 1, 3 })
			Assert.Contains("objReaded", screens[i].Split(new[] { "UnlockInfoEpisodeDataView_" }, StringSplitOptions.None)[1]);
		foreach (int i in new[] { 2, 4 })
		{
			Assert.Contains("StoryTopPanel", screens[i]);
			Assert.Contains("lblChapterName \"第1章 はじまりの夜\"", screens[i]);
			Assert.Contains("lblTitle \"星祭りイベント\"", screens[i]);
		}
	}

	// Home's news button → the third notice: its detail shows the body text under the title.
	[Fact]
	public void ANewsItemsDetailShowsItsBody()
	{
		var commands = new List<string>(StartTests.ToHome) {
			"frames 1300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 600",
			"click Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/HomeTopPanel/btnInfo", "frames 300",
			"click Scene_ugui/modalMgr/trModal/InfoTopModal/infoParent/InfoCategoryDataView#2/buttonComponent", "frames 300",
			"screen", "quit",
		};
		string detail = PlayerRun.After(PlayerRun.Play(commands.ToArray()), "screen");
		Assert.Matches("InfoDetailDataView\n *txt0 \"パズルシュートで遊ぼう。\"", detail);
		Assert.Contains("headingTxt \"ミニゲーム開催中\"", detail);
	}

	// A new user's first visit to the settings (menu → config) shows its explanation page by page;
	// after the last page it closes, and the next visit shows none.
	[Fact]
	public void TheSettingsExplanationShowsPageByPageOnTheFirstVisitOnly()
	{
		const string Next = "click Scene_ugui/modalMgr/trModal/ExplainModal/btnNext";
		string[] toConfig = {
			"click Scene_ugui/headerParent/Header(Clone)/headerSimple/menuButton", "frames 200",
			"click Scene_ugui/modalMgr/trMenuModal/MenuModal/btnConfig", "frames 600",
		};
		var commands = new List<string>(StartTests.ToHome) {
			"frames 1300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 600",
		};
		commands.AddRange(toConfig);
		commands.AddRange(new[] { "screen", Next, "frames 60", "screen", Next, "frames 300", "screen",
			"click Scene_ugui/footerParent/Footer(Clone)/homeButton", "frames 600" });
		commands.AddRange(toConfig);
		commands.AddRange(new[] { "screen", "quit" });
		string[] screens = PlayerRun.Play(commands.ToArray()).Split(new[] { "> screen" }, StringSplitOptions.None);
		Assert.Matches("ExplainModal\n *explain\n *txtTitle \"設定\"", screens[1]);
		Assert.Contains("txtDetail \"接客の演出もここで切り替えられます。\"", screens[2]);
		foreach (int i in new[] { 3, 4 })
		{
			Assert.Contains("ConfigTopPanel", screens[i]);
			Assert.DoesNotContain("ExplainModal\n", screens[i]);
		}
	}

	static GameServer NewServer(out UserState user)
	{
		var server = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources"));
		user = UserState.Create(1, "uuid-story", server.Masters, 9999, DateTime.Now);
		server.Users[user.Uuid] = user;
		server.AddAuthKey(user, "key-story");
		return server;
	}

	static JsonObject Call(GameServer server, string cmd, JsonObject action)
	{
		action["cmd"] = cmd;
		var req = new JsonObject { ["common"] = new JsonObject(), ["action"] = action };
		return (JsonObject)JsonNode.Parse(server.HandleApi(cmd, req.ToJsonString(), "key-story"));
	}

	static List<MstEpisodeSceneData> Scenes(JsonObject reply)
	{
		var list = new List<MstEpisodeSceneData>();
		foreach (KeyValuePair<object, object> e in MiniJsonData.Deserialize(reply["action"]["story_scene"].ToJsonString()))
			list.Add(new MstEpisodeSceneData(e.Value as AppData));
		return list;
	}

	[Fact]
	public void SceneScriptIsReadInSequenceOrderWithItsParameters()
	{
		GameServer server = NewServer(out _);
		var scenes = Scenes(Call(server, "episode/start/index", new JsonObject { ["main_episode_id"] = 101001 }));
		Assert.True(scenes.Count > 5);
		for (int i = 0; i < scenes.Count; i++) Assert.Equal(i + 1, scenes[i].sequenceNo);
		// "color=#000000 alpha=1" is split on the space into two parameters; the speed is kept.
		var fade = scenes.Find(s => s.commandName == ADVENTURE_DEFINE.COMMAND.FADE_COLOR_FRONT_START);
		Assert.Equal(Color.black, fade.GetParamColor("#ffffff"));
		Assert.Equal(1f, fade.GetParamAlpha(0.5f));
		Assert.True(fade.isWateEffect);
		var line = scenes.Find(s => s.plateType == DEFINE_APP.EPISODE.PLATE_TYPE.MOB);
		Assert.True(line.isPlate);
		Assert.Equal(2f, line.GetSpeed(2f));
		Assert.Equal(ADVENTURE_DEFINE.INPUT_WAIT_STATE.NON, line.inputWaitState);

		var info = new AdvInfoManeger(scenes);
		Assert.Equal(1, info.currentMstScene.sequenceNo);
		for (int i = 1; i < scenes.Count; i++) info.UpdateSceneInfo();
		Assert.Equal(scenes.Count, info.currentMstScene.sequenceNo);
		Assert.False(info.isEndSequence);
		info.UpdateSceneInfo();
		// Past the last scene the sequence ends and the last scene stays current.
		Assert.True(info.isEndSequence);
		Assert.Equal(scenes.Count, info.currentMstScene.sequenceNo);
	}

	[Fact]
	public void TypewriterShowsOneCharacterPerStepAndTagsWhole()
	{
		Engine.Reset();
		var go = new GameObject("line");
		var anim = go.AddComponent<UguiTypewriterAnimation>();
		anim.TypewriterSpeed = 0.1f;
		anim.Initialize("<b>いら</b>っしゃい", true);
		Assert.False(anim.IsEnd());
		Engine.Run(13);   // 13 frames of 1/60 s: 2 characters
		Assert.Equal("<b>いら</b>", go.GetComponent<Text>().text);
		Engine.Run(30);
		Assert.True(anim.IsEnd());
		Assert.Equal("<b>いら</b>っしゃい", go.GetComponent<Text>().text);

		anim.Initialize("またどうぞ", true);
		anim.ShowAllText();
		Assert.True(anim.IsEnd());
		anim.Initialize("すぐに", false);
		Assert.True(anim.IsEnd());
		Assert.Equal("すぐに", go.GetComponent<Text>().text);
	}
}
