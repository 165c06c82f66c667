// The start and login to Home, run as the program runs: the Player with a
// script of a player's commands, from a new install.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class PlayerRun
{
	// Runs the Player on the commands and gives back everything it printed.
	public static string Play(params string[] commands) => PlayWith(null, commands);

	// The same, pointed at a server the test runs (null: the Player starts its own).
	public static string PlayWith(string server, params string[] commands) => PlayIn(null, server, commands);

	// The same on a data folder the test keeps (null: a new one, deleted after).
	public static string PlayIn(string data, string server, params string[] commands)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		string script = Path.Combine(dir, "script.txt");
		File.WriteAllLines(script, commands);
		var start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--script", script, "--data", data ?? Path.Combine(dir, "data") })
			start.ArgumentList.Add(a);
		if (server != null) { start.ArgumentList.Add("--server"); start.ArgumentList.Add(server); }
		using (var p = Process.Start(start))
		{
			var err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			Assert.True(p.WaitForExit(300000), "the Player did not stop");
			Directory.Delete(dir, true);
			return output + err.Result;
		}
	}

	// The text printed after the last command that starts with the given words.
	public static string After(string output, string command)
	{
		int i = output.LastIndexOf("> " + command, StringComparison.Ordinal);
		Assert.True(i >= 0, "no command " + command);
		return output.Substring(i);
	}
}

// The game keeps its caches in statics: a test that starts the engine in this process runs in a
// test process of its own (`if (OwnProcess.Elsewhere(GetType())) return;` at its top).
public static class OwnProcess
{
	const string Variable = "GAME_TEST_OWN_PROCESS";

	public static bool Elsewhere(Type testClass, [System.Runtime.CompilerServices.CallerMemberName] string test = "")
	{
		string name = testClass.FullName + "." + test;
		if (Environment.GetEnvironmentVariable(Variable) == name) return false;
		var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		foreach (var a in new[] { "vstest", testClass.Assembly.Location, "--TestCaseFilter:FullyQualifiedName=" + name })
			start.ArgumentList.Add(a);
		start.Environment[Variable] = name;
		using (var p = Process.Start(start))
		{
			var err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			Assert.True(p.WaitForExit(300000), "the test process did not stop");
			Assert.True(p.ExitCode == 0 && output.Contains("Passed!"), output.Substring(Math.Max(0, output.Length - 3000)) + err.Result);
		}
		return true;
	}
}

public class StartTests
{
	const string Terms = "Scene_ugui/modalMgr/trModal/ProtocolModal/";
	const string Title = "Scene_ugui/pageMgr/pageParent/CommonPage_TITLE/main2DCamera/TitleTopPanel/";

	// From a new install to the title, tapped: a new user logs in and the main scene loads.
	public static readonly string[] ToHome = {
		"frames 1200", "click " + Terms + "btnAgree", "frames 300",
		"click " + Title + "btnGoMainScene", "frames 1200",
		"click Scene_ugui/modalMgr/trSysModal/OneBtnModal/btnClose", "frames 1200",
	};

	[Fact]
	public void AgreeingToTheTermsLeadsFromTheSplashToTheTitle()
	{
		string output = PlayerRun.Play("frames 1200", "screen", "click " + Terms + "btnAgree", "frames 300", "screen", "quit");
		string terms = output.Substring(output.IndexOf("> screen", StringComparison.Ordinal));
		terms = terms.Substring(0, terms.IndexOf("> click", StringComparison.Ordinal));
		Assert.Contains("利用規約", terms);
		Assert.Contains("プライバシーポリシー", terms);
		string title = PlayerRun.After(output, "screen");
		Assert.Contains("TitleTopPanel", title);
		Assert.DoesNotContain("ProtocolModal", title);
	}

	[Fact]
	public void DecliningTheTermsRebootsToTheSplash()
	{
		string output = PlayerRun.Play("frames 1200", "click " + Terms + "btnDecline", "frames 60", "screen", "quit");
		string after = PlayerRun.After(output, "screen");
		Assert.Contains("SplashTopPanel", after);
		Assert.DoesNotContain("TitleTopPanel", after);
	}

	[Fact]
	public void ANewUserLogsInFromTheTitleAndReachesHomeThroughPrepare()
	{
		string output = PlayerRun.Play(Concat(ToHome, "screen", "quit"));
		Assert.Contains("/auth/login/index", output);
		Assert.Contains("table_name=m_card", output);
		Assert.Contains("/util/blank", output);
		Assert.Contains("/user/home/index", output);
		string home = PlayerRun.After(output, "screen");
		Assert.Contains("HomeTopPanel", home);
		Assert.Contains("Footer(Clone)", home);
		// The header shows the user's figures the server sent: rank, gold, crystals, stamina of its maximum.
		Assert.Matches("headerSimple\n *userParam\n *txtRank \"1\"\n *txtMoney \"1,000\"\n *txtStone \"100\"\n *txtStamina \"30\"\n *txtStaminaMax \"30\"", home);
	}

	[Fact]
	public void AServerInMaintenanceTakesTheGamesMaintenancePath()
	{
		using (var server = new GameServerStandIn.GameServer(Path.Combine(AppContext.BaseDirectory, "Resources")))
		{
			server.SetMaintenance(true);
			server.Start();
			string output = PlayerRun.PlayWith(server.Url, "frames 1200", "click " + Terms + "btnAgree", "frames 600", "screen", "quit");
			string after = PlayerRun.After(output, "screen");
			Assert.Contains("MaintenanceTopPanel", after);
			Assert.DoesNotContain("TitleTopPanel", after);
		}
	}

	static string[] Concat(string[] a, params string[] b)
	{
		var all = new string[a.Length + b.Length];
		a.CopyTo(all, 0);
		b.CopyTo(all, a.Length);
		return all;
	}
}
