// Home and the menus: from the start, the login bonus and the whole present box received;
// the game's rules for the server's badge counts and the account-transfer input.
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
		// The re-entry typed first: the password typed after it checks the match again.
		info.inputReEnterPassword.text = "word5678";
		info.OnReEnterPasswordValueChanged();
		Assert.False(info.isRePassword);
		info.inputPassword.text = "word5678";
		info.OnPasswordValueChanged();
		Assert.True(info.isPassword);
		Assert.True(info.isRePassword);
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

	// Clicks the object once it is shown; the terms and the download question come only on a first start.
	static void ClickWhenShown(string path, int frames, bool always = true)
	{
		for (int i = 0; i < frames && Engine.FindByPath(path) == null; i++) Engine.Step();
		if (always || Engine.FindByPath(path) != null) Click(path);
	}

	// The game in this process from a new install to Home, past the login bonus, on a server run here.
	static GameServer StartToHome()
	{
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "home-test-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		Directory.CreateDirectory(Engine.PersistentDataPath);
		var game = new GameServer(Engine.ResourcesRoot);
		game.Start();
		PlayerPrefs.SetInt("SERVER_TYPE", (int)DEFINE_APP.ACCESS.SERVER_TYPE.CUSTOM);
		PlayerPrefs.SetString("SERVER_URL", game.Url);
		Engine.CreateStartObject("AppMonoManager", typeof(AppMonoManager));
		ClickWhenShown("Scene_ugui/modalMgr/trModal/ProtocolModal/btnAgree", 3000, false);
		Engine.Run(1800);
		Click("Scene_ugui/pageMgr/pageParent/CommonPage_TITLE/main2DCamera/TitleTopPanel/btnGoMainScene");
		ClickWhenShown("Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose", 1200, false);
		const string bonus = "Scene_ugui/modalMgr/trModal/LoginBonusModal/";
		ClickWhenShown(bonus + "btnGetItemModal", 3000);
		Engine.Run(400);
		Click(bonus + "btnLoginBonusModal");
		Engine.Run(300);
		Assert.Null(Engine.FindByPath(bonus + "btnLoginBonusModal"));
		return game;
	}

	static void ReceiveTheWholeBox()
	{
		Click("Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/HomeTopPanel/btnPresent");
		Engine.Run(300);
		Click("Scene_ugui/modalMgr/trModal/PresentModal/lumpBtn");
		Engine.Run(200);
		Click("Scene_ugui/modalMgr/trModal/ReceiveLumpConfirmModal/btnDone");
		Engine.Run(300);
	}

	static string Label(string path) => Engine.FindByPath(path).GetComponent<Text>().text;

	[Fact]
	public void FromTheStartTheLoginBonusShowsAndTheWholeBoxIsReceived()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		using (var game = StartToHome())
		{
			var user = game.Users.Values.Single();
			int coin = user.GameCoin;
			ReceiveTheWholeBox();
			// The welcome gifts (5000 coins) and the first day's login bonus (1000 coins).
			Assert.Equal(coin + 6000, user.GameCoin);
			Assert.Equal(0, (int)game.HomeBadge(user, DateTime.Now)["present"]);
		}
	}

	// Menu → profile → name change with a banned word: the server answers 6801 and the game shows
	// its error; the name stays.
	[Fact]
	public void ABannedNameIsRefusedWithTheGamesErrorAndTheNameStays()
	{
		const string Modal = "Scene_ugui/modalMgr/trModal/ProfileUserNameChangeModal/";
		var commands = new System.Collections.Generic.List<string>(StartTests.ToHome) {
			"frames 300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnGetItemModal", "frames 30",
			"click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 300",
			"click Scene_ugui/headerParent/Header(Clone)/headerSimple/menuButton", "frames 200",
			"click Scene_ugui/modalMgr/trMenuModal/MenuModal/btnProfile", "frames 400",
			"click Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/ProfileTopPanel/btnUserNameChange", "frames 200",
			"call " + Modal + "inputUserName set_text ばかマスター", "click " + Modal + "btnConfirm", "frames 200", "screen", "quit",
		};
		string output = PlayerRun.Play(commands.ToArray());
		Assert.Contains("/user/param/change_profile", output);
		string after = PlayerRun.After(output, "screen");
		Assert.Contains("使用できない言葉が含まれています。\\n（エラーコード：6801）", after);
		Assert.Contains("ゲスト", after.Substring(0, after.IndexOf("modalMgr", StringComparison.Ordinal)));
	}

	// Menu → support (via the FAQ help page, one answer opened) → fill the form → confirm → send: the game posts the
	// inquiry and shows its done dialog.
	[Fact]
	public void AnInquiryToSupportIsSentFromTheMenu()
	{
		const string Page = "Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/";
		const string Form = "call " + Page + "SupportTopPanel/parent/InquiryInputDataView ";
		var commands = new System.Collections.Generic.List<string>(StartTests.ToHome) {
			"frames 300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnGetItemModal", "frames 30",
			"click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 300",
			"click Scene_ugui/headerParent/Header(Clone)/headerSimple/menuButton", "frames 200",
			"click Scene_ugui/modalMgr/trMenuModal/MenuModal/btnSupport", "frames 400",
			"click " + Page + "HelpSubPanel/parent/HelpCategoryParent/HelpCategoryDataView/btn", "frames 300", "screen",
			"click Scene_ugui/modalMgr/trModal/HelpDetailModal/btnCancel", "frames 300",
			"click " + Page + "HelpSubPanel/parent/SupportBtn", "frames 400",
			Form + "GetType 0", Form + "GetMail a@b.jp", Form + "GetInquiry hello", Form + "GetYear 2026",
			Form + "GetMonth 12", Form + "GetDay 13", Form + "GetHour 10", Form + "GetMinute 5",
			"click " + Page + "SupportTopPanel/parent/InquiryInputDataView/confirmBtn", "frames 200",
			"click Scene_ugui/modalMgr/trModal/InquiryConfirmModal/sendBtn", "frames 300", "screen", "quit",
		};
		string output = PlayerRun.Play(commands.ToArray());
		Assert.Contains("/menu/inquiry/index", output);
		Assert.Matches("HelpDetailModal(.|\n)*HelpDetailDataView\n *txt0 \"[^\"]+\"", output);
		Assert.Contains("送信完了しました", PlayerRun.After(output, "screen"));
	}

	// The user's exp reaches rank 2's 5 and a present is half a day from its expiry: back at Home
	// the server pushes a plain notice of it, then the rank-up popup (stamina cap 32). Then a hard
	// customer is served from the room at twice its stamina (the deck's stamina choice): 24 spent. The Player,
	// started on the same data, drops the game left in progress; from the shop's recovery button the
	// large drink gives back its 50 % (16), then crystals fill it for 5 of them, each shown done.
	[Fact]
	public void AReachedRankPopsUpAndStaminaSpentOnACustomerComesBackWithADrinkThenWithCrystals()
	{
		if (OwnProcess.Elsewhere(GetType())) return;
		const string Modal = "Scene_ugui/modalMgr/trModal/";
		using (var game = StartToHome())
		{
			var user = game.Users.Values.Single();
			ReceiveTheWholeBox();
			Click("Scene_ugui/footerParent/Footer(Clone)/shopButton");
			Engine.Run(400);
			user.Exp = 5;
			GameServer.HmAddPresent(game.HomeOf(user), 3, 0, 100, "まもなく期限", DateTime.Now.AddDays(-29.5), 30);
			Click("Scene_ugui/footerParent/Footer(Clone)/homeButton");
			Engine.Run(400);
			Assert.Equal("受け取り期限が24時間以内のプレゼントが1件あります。", Label("Scene_ugui/modalMgr/trSysModal/OneBtnModal/txtMessage"));
			Click("Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose");
			Engine.Run(200);
			Assert.Equal(2, user.Rank);
			Assert.Equal(32, user.Hp);
			Assert.NotNull(Engine.FindByPath("Scene_ugui/modalMgr/trSysModal/UserRankUpModal"));
			Click("Scene_ugui/modalMgr/trSysModal/UserRankUpModal/nextButton");
			Engine.Run(200);

			ReceptionTests.Serve("hard", "doubleMagnificationBtn");
			for (int i = 0; i < 3000 && user.Hp == 32; i++) Engine.Step();
			Engine.Run(300);
			Assert.Equal(8, user.Hp);
			int crystals = user.FreePaidCoin;

			var commands = new System.Collections.Generic.List<string>(StartTests.ToHome) {
				"click " + Modal + "ReceptionBattleBreakDataCheckModal/deleteBreakDataBtn", "frames 300",
				"click Scene_ugui/footerParent/Footer(Clone)/shopButton", "frames 400" };
			foreach (var button in new[] { "btnLargeDrinkRecovery", "btnCrystalRecovery" })
				commands.AddRange(new[] {
					"click Scene_ugui/pageMgr/pageParent/CommonPage_SHOP/main2DCamera/ShopTopPanel/btnRecoveryStamina", "frames 200",
					"click " + Modal + "SelectRecoveryTypeModal/" + button, "frames 200",
					"click " + Modal + "ConsumeItemCommonModal/objTwoBtn/btnDone", "frames 300", "screen",
					"click " + Modal + "CompleteConsumeModal/btnCancel", "frames 200" });
			commands.Add("quit");
			string output = PlayerRun.PlayIn(Engine.PersistentDataPath, game.Url, commands.ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("txtAfterIncrementItemCount \"24\"", screens[1]);
			Assert.Contains("txtAfterIncrementItemCount \"32\"", screens[2]);
			Assert.Equal(32, user.Hp);
			Assert.Equal(crystals - 5, user.FreePaidCoin);
			Assert.DoesNotContain(user.Table("user_item"), i => (int)i["item_id"] == 302 && (long)i["item_count"] > 0);
		}
	}

	// A new user on a server started with the tutorial (the stand-in's --tutorial) meets it after the
	// first login: the movie, the first download, story 1, where the story asks for the user's name
	// (an empty one and a banned word are refused) and then speaks it, read to its end, then Home's
	// guide, tapped through, points to the room (RoomTutorialTests goes on from there).
	[Fact]
	public void ANewUserIsGuidedFromTheMovieThroughStoryOneAndItsNamingToHome()
	{
		const string Story = "Scene_ugui/pageMgr/pageParent/CommonPage_EPISODE/main2DCamera/StoryPanel/";
		const string Guide = "click Scene_ugui/modalMgr/TutorialViewer/btnExplain";
		const string Name = "Scene_ugui/modalMgr/trModal/TutorialProfileUserNameChangeModal/";
		using (var game = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources")))
		{
			game.StartNewUsersAtTutorial();
			game.Start();
			var commands = new System.Collections.Generic.List<string>(StartTests.ToHome) {
				"frames 1200", "call " + Story + "openingAnimation AnimFadeOutOpening", "call " + Story + "openingAnimation AnimEndAll", "frames 120",
				"click " + Story + "viewer/btnScreen", "frames 120", "click " + Story + "viewer/btnScreen", "frames 120",
				"click " + Story + "viewer/btnOpenMenu", "frames 60", "click " + Story + "viewer/btnStartAuto", "frames 600",
				"call " + Name + "inputUserName set_text \"\"", "click " + Name + "btnConfirm", "frames 100", "screen",
				"click Scene_ugui/modalMgr/trModal/OneBtnModal/btnClose", "frames 100",
				"call " + Name + "inputUserName set_text ばかマスター", "click " + Name + "btnConfirm", "frames 200", "screen",
				"click Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose", "frames 100",
				"call " + Name + "inputUserName set_text アオイ", "call " + Name + "inputStoryName set_text アオイ",
				"click " + Name + "btnConfirm", "frames 60", "screen", "frames 1200",
				"click " + Story + "viewer/btnScreen", "frames 600",
				"click Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose", "frames 600", "screen",
				Guide, "frames 200", Guide, "frames 600", "screen", "quit",
			};
			string output = PlayerRun.PlayWith(game.Url, commands.ToArray());
			Assert.Contains("[Tutorial] 1000:1001:play_movie", output);
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("txtMessage \"ユーザー名が入力されていません。\"", screens[1]);
			Assert.Contains("（エラーコード：6801）", screens[2]);
			Assert.Contains("いらっしゃいませ、アオイさん。", screens[3]);
			Assert.Contains("HomeTopPanel", screens[4]);
			Assert.Contains("txtExplain \"おかえりなさい、マスター。ここがホーム画面です。\"", screens[4]);
			Assert.Contains("roomButton(Clone)", screens[5]);
			var user = game.Users.Values.Single();
			Assert.Equal(1300, user.TutorialStep);
			Assert.Equal("アオイ", user.Nickname);
		}
	}

	// Menu → Twitter link: the stand-in sign-in, the link reward popped up (to the present box).
	// Missions → the tweet mission's challenge → the tweet modal → posted: the achieved popup.
	// Then the box received (its mission achieved too) and the day's missions received at once;
	// the box's history lists what came in.
	[Fact]
	public void TwitterIsLinkedTheTweetMissionAchievedAndTheDaysMissionsReceivedAtOnce()
	{
		const string Page = "Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/";
		const string Modal = "Scene_ugui/modalMgr/trModal/";
		using (var game = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources")))
		{
			game.Start();
			var commands = new System.Collections.Generic.List<string>(StartTests.ToHome) {
				"frames 300", "click " + Modal + "LoginBonusModal/btnGetItemModal", "frames 30",
				"click " + Modal + "LoginBonusModal/btnLoginBonusModal", "frames 300",
				"click Scene_ugui/headerParent/Header(Clone)/headerSimple/menuButton", "frames 200",
				"click Scene_ugui/modalMgr/trMenuModal/MenuModal/btnTwitter", "frames 400",
				"click " + Page + "TwitterLinkTopPanel/btnConfirm", "frames 200", "screen",
				"click " + Modal + "RewardReceivedOneModal/btnCancel", "frames 100", "screen",
				"click Scene_ugui/footerParent/Footer(Clone)/homeButton", "frames 400",
				"click " + Page + "HomeTopPanel/btnMission", "frames 300",
				"click " + Modal + "MissionTopModal/list/parentList/MissionDataView_0000000001/nonCompletionButton", "frames 200",
				"click " + Modal + "MissionDetailModal/btnDone", "frames 200",
				"click " + Modal + "TwitterPostingModal/btnDone", "frames 40", "screen", "frames 300",
				"click " + Page + "HomeTopPanel/btnPresent", "frames 300", "click " + Modal + "PresentModal/lumpBtn", "frames 200",
				"click " + Modal + "ReceiveLumpConfirmModal/btnDone", "frames 300", "click " + Modal + "ReceiveLumpResultModal/btnCancel", "frames 100",
				"click " + Modal + "PresentModal/btnCancel", "frames 300",
				"click " + Page + "HomeTopPanel/btnMission", "frames 300", "click " + Modal + "MissionTopModal/receiveAllButton", "frames 300",
				"click " + Modal + "MissionTopModal/btnCancel", "frames 300",
				"click " + Page + "HomeTopPanel/btnPresent", "frames 300", "click " + Modal + "PresentModal/historyBtn", "frames 300", "screen", "quit",
			};
			string output = PlayerRun.PlayWith(game.Url, commands.ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("txtTitle \"Twitter連携\"", screens[1]);
			Assert.Contains("txtItemDetail \"クリスタル × 20 個\"", screens[1]);
			Assert.Contains("txtButton \"ログアウト\"", screens[2]);
			Assert.Contains("MissionNoticeDataView", screens[3]);
			Assert.Contains("txtAchievedMessage \"「ツイートする」を達成しました。\"", screens[3]);
			Assert.Contains("/mission/receive/receive_all", output);
			Assert.Contains("Twitter連携報酬", screens[4]);
			Assert.Contains("ミッション「ツイートする」の報酬です。", screens[4]);
			var user = game.Users.Values.Single();
			foreach (int mission in new[] { 2, 6 })
				Assert.Equal(GameServer.MISSION_RECEIVED, game.MissionStatus(user, game.Masters.Rows("m_mission").Single(m => (int)m["mission_id"] == mission), DateTime.Now));
		}
	}

	const string Search = "Scene_ugui/modalMgr/trModal/UserSearchModal/";

	// From a new install to Home, the login bonus received, then Menu → follow list → search.
	static System.Collections.Generic.List<string> ToUserSearch()
	{
		return new System.Collections.Generic.List<string>(StartTests.ToHome) {
			"frames 300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnGetItemModal", "frames 30",
			"click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 300",
			"click Scene_ugui/headerParent/Header(Clone)/headerSimple/menuButton", "frames 200",
			"click Scene_ugui/modalMgr/trMenuModal/MenuModal/btnFollower", "frames 400",
			"click Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/FollowTopPanel/btnSearch", "frames 200",
		};
	}

	// Menu → follow list → search: an unknown id gets the game's message; a helper's id finds it, it
	// is followed and its profile opens with its leader card.
	[Fact]
	public void AHelperIsFoundByItsIdFollowedAndItsProfileOpened()
	{
		var commands = ToUserSearch();
		commands.AddRange(new[] {
			"call " + Search + "inputSearchGameID set_text 123", "click " + Search + "btnSearch", "frames 200", "screen",
			"call " + Search + "inputSearchGameID set_text 1000101", "click " + Search + "btnSearch", "frames 200",
			"click " + Search + "searchResultParent/UserSearchDataView/btnFollow", "frames 200",
			"click " + Search + "searchResultParent/UserSearchDataView/btnProfile", "frames 400", "screen", "quit",
		});
		string output = PlayerRun.Play(commands.ToArray());
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
		Assert.Contains("txtMessage \"存在しないIDです\"", screens[1]);
		Assert.Contains("/user/follow/request/index", output);
		Assert.Contains("/user/param/get_other_profile", output);
		string profile = screens[2].Substring(screens[2].IndexOf("OthersProfileTopPanel", StringComparison.Ordinal));
		Assert.Contains("txtName \"カード100101\"", profile);
	}

	// A second install on the same server finds the first user by its id: its profile shows its
	// whole deck, the leader and the four cards after it.
	[Fact]
	public void AnotherUsersProfileShowsItsWholeDeck()
	{
		using (var game = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources")))
		{
			game.Start();
			PlayerRun.PlayWith(game.Url, new System.Collections.Generic.List<string>(StartTests.ToHome) { "quit" }.ToArray());
			var commands = ToUserSearch();
			commands.AddRange(new[] {
				"call " + Search + "inputSearchGameID set_text 100000001", "click " + Search + "btnSearch", "frames 200",
				"click " + Search + "searchResultParent/UserSearchDataView/btnProfile", "frames 400", "screen", "quit",
			});
			string output = PlayerRun.PlayWith(game.Url, commands.ToArray());
			string profile = PlayerRun.After(output, "screen");
			profile = profile.Substring(profile.IndexOf("OthersProfileTopPanel", StringComparison.Ordinal));
			// The starter deck's slots 2 to 5, each in its own view.
			string[] deck = { "100201", "100301", "100102", "100202" };
			for (int i = 0; i < deck.Length; i++)
				Assert.Matches("card" + (i + 2) + "\n([^\n]*\n){0,10} *txtName \"カード" + deck[i] + "\"", profile);
		}
	}

	// Menu → profile: the second plate, a bar name and a comment are saved; the favourite card is
	// switched from the card list. Shop → buy: the birthday first, where the game refuses 4/31 and
	// takes 4/30.
	[Fact]
	public void TheProfileIsEditedAndTheBirthdayRegistered()
	{
		const string Page = "Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/";
		const string Bar = "Scene_ugui/modalMgr/trModal/ProfileBarNameChangeModal/";
		const string Plates = "Scene_ugui/modalMgr/trModal/ProfileBarPlateChangeModal/";
		const string Birthday = "Scene_ugui/modalMgr/trModal/ProfileBirthdayModal/";
		using (var game = new GameServer(Path.Combine(AppContext.BaseDirectory, "Resources")))
		{
			game.Start();
			// The plates are listed alike: moving the first one last puts plate 2 first.
			var plate = new[] { "click " + Bar + "btnPlateChange", "frames 200", "call " + Plates + "plateListParent/ProfilePlateDataView SetSiblingIndex 3",
				"click " + Plates + "plateListParent/ProfilePlateDataView/btnSelect", "frames 30", "click " + Plates + "btnDone", "frames 200" };
			var commands = new System.Collections.Generic.List<string>(StartTests.ToHome) {
				"frames 300", "click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnGetItemModal", "frames 30",
				"click Scene_ugui/modalMgr/trModal/LoginBonusModal/btnLoginBonusModal", "frames 300",
				"click Scene_ugui/headerParent/Header(Clone)/headerSimple/menuButton", "frames 200",
				"click Scene_ugui/modalMgr/trMenuModal/MenuModal/btnProfile", "frames 400",
				"click " + Page + "ProfileTopPanel/btnBarNameChange", "frames 200" };
			commands.AddRange(plate);
			commands.AddRange(new[] {
				"call " + Bar + "inputBarName set_text バー・アオイ", "click " + Bar + "btnConfirm", "frames 200",
				"click " + Page + "ProfileTopPanel/btnCommentChange", "frames 200",
				"call Scene_ugui/modalMgr/trModal/ProfileCommentChangeModal/inputComment set_text 毎晩20時から営業中",
				"click Scene_ugui/modalMgr/trModal/ProfileCommentChangeModal/btnConfirm", "frames 200",
				"click " + Page + "ProfileTopPanel/btnFavorite", "frames 600",
				"click " + Page + "CardListPanel/list/parentList/CardListDataView_0000000000/selectBtn", "frames 200",
				"click Scene_ugui/modalMgr/trModal/DeckCardChangeConfirmModal/btnDone", "frames 400", "screen",
				"click Scene_ugui/footerParent/Footer(Clone)/shopButton", "frames 400",
				"click Scene_ugui/pageMgr/pageParent/CommonPage_SHOP/main2DCamera/ShopTopPanel/btnPurchase", "frames 200",
				"call " + Birthday + "inputYear set_text 1995", "call " + Birthday + "inputMonth set_text 4", "call " + Birthday + "inputDay set_text 31",
				"click " + Birthday + "btnDone", "frames 100", "screen", "click Scene_ugui/modalMgr/trModal/OneBtnModal/btnClose", "frames 100",
				"call " + Birthday + "inputYear set_text 1995", "call " + Birthday + "inputMonth set_text 4", "call " + Birthday + "inputDay set_text 30",
				"click " + Birthday + "btnDone", "frames 100",
				"click Scene_ugui/modalMgr/trModal/TwoBtnModal/btnDone", "frames 300", "quit" });
			string output = PlayerRun.PlayWith(game.Url, commands.ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("txtPlateName \"バー・アオイ\"", screens[1]);
			Assert.Contains("txtComment \"毎晩20時から営業中\"", screens[1]);
			Assert.Contains("txtName \"カード100301\"", screens[1].Substring(screens[1].IndexOf("ProfileTopPanel", StringComparison.Ordinal)));
			Assert.Contains("入力された値が不正です", screens[2]);
			var user = game.Users.Values.Single();
			var home = game.HomeOf(user);
			Assert.Equal(2, home.RoomPlateId);
			Assert.Equal("バー・アオイ", home.RoomName);
			Assert.Equal("毎晩20時から営業中", user.Comment);
			Assert.Equal("19950430", home.Birthday);
		}
	}
}
