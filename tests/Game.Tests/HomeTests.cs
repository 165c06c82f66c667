// Home and the menus (issue 4): from the start, the login bonus and the whole present box received;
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
			var user = game.Users.Values.Single();
			int coin = user.GameCoin;
			Click("Scene_ugui/pageMgr/pageParent/CommonPage_HOME/main2DCamera/HomeTopPanel/btnPresent");
			Engine.Run(300);
			Click("Scene_ugui/modalMgr/trModal/PresentModal/lumpBtn");
			Engine.Run(200);
			Click("Scene_ugui/modalMgr/trModal/ReceiveLumpConfirmModal/btnDone");
			Engine.Run(300);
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

	// Menu → support (via the FAQ help page) → fill the form → confirm → send: the game posts the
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
			"click " + Page + "HelpSubPanel/parent/SupportBtn", "frames 400",
			Form + "GetType 0", Form + "GetMail a@b.jp", Form + "GetInquiry hello", Form + "GetYear 2026",
			Form + "GetMonth 12", Form + "GetDay 13", Form + "GetHour 10", Form + "GetMinute 5",
			"click " + Page + "SupportTopPanel/parent/InquiryInputDataView/confirmBtn", "frames 200",
			"click Scene_ugui/modalMgr/trModal/InquiryConfirmModal/sendBtn", "frames 300", "screen", "quit",
		};
		string output = PlayerRun.Play(commands.ToArray());
		Assert.Contains("/menu/inquiry/index", output);
		Assert.Contains("送信完了しました", PlayerRun.After(output, "screen"));
	}
}
