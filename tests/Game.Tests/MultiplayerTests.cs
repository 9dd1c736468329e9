/*
 * Runs GameServer.dll as a separate dotnet process on a loopback port and plays the game's player
 * against plain TCP clients that speak its tab-separated lines, checking pairing, moves and gold,
 * readiness, results, leaving, version refusal and a stopped server. A client only sends lines and
 * reads the next line of a given command, so the steps alternate between client writes, game
 * clicks and RunUntil, which pumps real time and game frames until the network's effect shows on
 * screen. The last test needs no server and checks the daily reward for five multiplayer wins.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Multiplayer against the server stand-in on a free loopback port, and the daily reward.
public class MultiplayerTests
{
	// The server stand-in as a process; Dispose stops it.
	sealed class Server : IDisposable
	{
		public readonly int port;
		readonly Process process;

		public Server(string version = "1.0")
		{
			// Binding port 0 lets the system pick a free port; the probe is stopped so the server
			// can bind that number itself.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
			start.ArgumentList.Add("" + port);
			start.ArgumentList.Add(version);
			start.RedirectStandardOutput = true;
			process = Process.Start(start);
			// Reading the first output line blocks until the server reports it is listening, so no
			// client connects before it can accept.
			Assert.StartsWith("listening", process.StandardOutput.ReadLine());
		}

		public void Dispose()
		{
			process.Kill();
			process.WaitForExit();
		}
	}

	// The other player: a plain TCP client speaking the server's lines.
	sealed class Player : IDisposable
	{
		readonly TcpClient tcp = new TcpClient();
		readonly StreamReader reader;

		public Player(int port, string name)
		{
			tcp.Connect(IPAddress.Loopback, port);
			// A 10 s receive timeout makes a line that never comes fail the test with an exception
			// instead of hanging it.
			tcp.ReceiveTimeout = 10000;
			reader = new StreamReader(tcp.GetStream());
			Send("HELLO\t1.0\t" + name);
		}

		public void Send(string line)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(line + "\n");
			tcp.GetStream().Write(bytes, 0, bytes.Length);
		}

		// The next line of that command, skipping the others.
		public string Read(string command)
		{
			string line;
			// Lines of other commands are read and discarded, so a test can wait for one command
			// without knowing what else the server sent first.
			while ((line = reader.ReadLine()).Split('\t')[0] != command)
			{
			}
			return line;
		}

		public void Dispose()
		{
			tcp.Close();
		}
	}

	// Lets frames run, in real time too, until what the network brings has arrived.
	static void RunUntil(Func<bool> done)
	{
		// At most 200 rounds of 25 ms sleep plus 0.05 s of frames: about 5 s of real time and 10 s
		// of game time before the final assert fails.
		for (int i = 0; i < 200 && !done(); i++)
		{
			Thread.Sleep(25);
			Host.Run(0.05f);
		}
		Assert.True(done());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void MatchAgainstAPlainClientThenMainMenuThenPlayAgainUntilTheOtherLeaves()
	{
		using Server server = new Server();
		Game game = new Game(ui =>
		{
			ui.connectionScreen.port = server.port;
			// Four daily wins are saved before the start, so the one win of this test makes five
			// and lights the fifth star.
			PlayerPrefs_Saves.SaveDailyWinsMultiplayer(4);
		});
		game.Click("multiplayer_Btn");
		Assert.True(Host.Type("userNameInput", "Alice"));
		game.Click("ready_Btn");
		string screen;
		using (Player bob = new Player(server.port, "Bob"))
		{
			Assert.Equal("PAIRED\tBob\tAlice", bob.Read("PAIRED"));
			RunUntil(() => Host.Render().Contains("Text multi_enemy_Txt: Bob"));
			Assert.Contains("Text multi_player_Txt: Alice", Host.Render());
			Assert.Contains("Text multi_enemyGold_Txt: 1500", Host.Render());

			// Bob's archer arrives on Alice's enemy side and costs Bob's gold; Alice's cavalry goes to Bob
			bob.Send("MOVE\t" + (int)QuadID.FrontTop + "\t" + (int)Army.Archer + "\t1\t2\t1");
			game.Click("Cavalry", "SelectQuadButtons/Button Column 0 Row 0", "Button Column 1 Row 1", "EnemyArmyMulti_Toggle");
			Assert.Equal("MOVE\t" + (int)QuadID.BackTop + "\t" + (int)Army.Cavalry + "\t1\t1\t1", bob.Read("MOVE"));
			screen = Host.Render();
			Assert.Contains("Image Troop [Archer]", screen);
			// Both sides start at 1500: the archer cost the client 60, the cavalry cost the game's
			// player 100.
			Assert.Contains("Text multi_enemyGold_Txt: 1440", screen);
			Assert.Contains("Text multi_playerGold_Txt: 1400", screen);
			// The set-up timer counts down while frames run; waiting until it drops below 80 shows
			// it is running before both sides are ready.
			RunUntil(() => int.Parse(game.Text("timer_Txt")) < 80);

			bob.Send("READY");
			game.Click("startGame_Btn");
			Assert.Equal("READY", bob.Read("READY"));
			RunUntil(() => Host.Render().Contains("result_multi_you_win"));
			Assert.Equal(1, PlayerPrefs_Saves.LoadMultiplayerWins());

			// the main menu ends the match: Bob is told
			game.Click("mainMenu_Btn");
			Assert.Equal("LEFT", bob.Read("LEFT"));
		}
		game.Click("multiplayer_Btn");
		screen = Host.Render();
		Assert.Contains("Image Star 5 [star_On]", screen);
		// The newline right after the name means no "(disabled)" suffix, so the daily reward
		// button is clickable after the fifth win.
		Assert.Contains("Button dailyReward_Btn\n", screen);
		game.Click("ready_Btn");
		using (Player carol = new Player(server.port, "Carol"))
		{
			// a new match starts with neither side ready; a reset shows the gold it gives back
			Assert.Equal("PAIRED\tCarol\tAlice", carol.Read("PAIRED"));
			RunUntil(() => Host.Render().Contains("Text multi_enemy_Txt: Carol"));
			// The reset gives back the cost of the one placed unit, so the gold reads 1500 again.
			game.Click("SelectQuadButtons/Button Column 0 Row 0", "Button Column 1 Row 1", "resetArmy_Btn");
			Assert.Contains("Text multi_playerGold_Txt: 1500", Host.Render());
			game.Click("SelectQuadButtons/Button Column 0 Row 0", "Button Column 1 Row 1");
			carol.Send("READY");
			game.Click("startGame_Btn");
			Assert.Equal("READY", carol.Read("READY"));
			RunUntil(() => Host.Render().Contains("result_multi_you_win"));

			// play again: Alice's link closes and she waits for a new match
			game.Click("restart_Btn");
			Assert.Equal("LEFT", carol.Read("LEFT"));
			// Back is ignored while she waits, as on a first ready
			Host.PressKey(KeyCode.Escape);
			Host.Run(0.5f);
		}
		using (Player dave = new Player(server.port, "Dave"))
		{
			Assert.Equal("PAIRED\tDave\tAlice", dave.Read("PAIRED"));
			RunUntil(() => Host.Render().Contains("Text multi_enemy_Txt: Dave"));
			// The new match starts the other side at 1500 gold again, so nothing of the earlier
			// matches carries over.
			Assert.Contains("Text multi_enemyGold_Txt: 1500", Host.Render());
		}
		// the other player leaves: back to the main menu
		RunUntil(() => game.ui.main_Gui.thisCanvas.enabled && !game.ui.setUpArmy_Gui.thisCanvas.enabled);
		Assert.Equal(WhichGuiIsOpen.CanQuit, game.ui.whichGuiIsOpen);
	}

	[Fact]
	public void TimerAtZeroStartsTwoEmptyArmiesOverAnOpenMessageAndTheDrawEndsTheBattle()
	{
		using Server server = new Server();
		Game game = new Game(ui => ui.connectionScreen.port = server.port);
		game.Click("multiplayer_Btn", "ready_Btn");
		using Player bob = new Player(server.port, "Bob");
		RunUntil(() => Host.Render().Contains("Text multi_enemy_Txt: Bob"));
		game.Click("startGame_Btn");
		Assert.Equal("先添加一些部队！", game.Text("Message_Txt"));
		// Forcing the timer to 0 starts the battle with both armies empty, which ends in the draw
		// and closes the message.
		game.ui.MultiplayerSetTime(0);
		RunUntil(() => Host.Render().Contains("result_custom_multi_draw"));
		Assert.False(game.ui.message_Gui.thisCanvas.enabled);
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.5f);
		Assert.False(game.ui.pause_Gui.thisCanvas.enabled);
	}

	[Fact]
	public void AnotherVersionIsRefusedACancelDropsTheAnswerAndNoServerIsDown()
	{
		Game game;
		using (Server server = new Server("2.0"))
		{
			game = new Game(ui => ui.connectionScreen.port = server.port);
			game.Click("multiplayer_Btn", "ready_Btn");
			RunUntil(() => game.ui.rateInfo_Gui.thisPanel.activeSelf);
			Assert.Contains("连接失败!", Host.Render());
			game.Click("close_Btn");

			// Cancel right after ready: the refusal that still arrives during the next 500 ms and
			// 1 s of frames must show no panel and leave the loading panel off.
			Assert.True(Host.Click("ready_Btn") && Host.Click("cancel_Btn"));
			Thread.Sleep(500);
			Host.Run(1f);
			Assert.False(game.ui.rateInfo_Gui.thisPanel.activeSelf);
			Assert.False(game.ui.multiplayerConnect_Gui.loadingPanel.activeSelf);
			Assert.Equal(WhichGuiIsOpen.MultiplayerConnect_Gui, game.ui.whichGuiIsOpen);
		}
		// Dispose has killed the server process, so ready now ends on the Server is down screen.
		game.Click("ready_Btn");
		RunUntil(() => Host.Render().Contains("Text title_Txt: Server is down"));
		Assert.False(game.ui.multiplayerConnect_Gui.loadingPanel.activeSelf);
	}

	[Fact]
	public void FiveWinsPayTheDailyRewardOnceThenCountDownToMidnight()
	{
		Game game = new Game(ui => PlayerPrefs_Saves.SaveDailyWinsMultiplayer(5));
		game.Click("multiplayer_Btn", "dailyReward_Btn");
		Assert.Equal(500, PlayerPrefs_Saves.LoadConsumables());
		Assert.Contains("Text consumables_Txt: 500", Host.Render());
		TimeSpan left = DateTime.Today.AddDays(1) - DateTime.Now;
		// The wait text is a TimeSpan to the next midnight; 3 s of slack covers the time the steps
		// take.
		Assert.InRange((TimeSpan.Parse(game.Text("dailyRewardWait_Txt")) - left).Duration().TotalSeconds, 0, 3);
		Assert.False(Host.Click("dailyReward_Btn"));

		// a win during the countdown is counted, but not toward the reward
		game.ui.level_Manager.gameMode = GameMode.Multiplayer;
		game.ui.SetGameOver(BattleResult.Victory);
		// The claim put the daily count back to 0, and a win during the countdown leaves it there
		// while the total count rises to 1.
		Assert.Equal(0, PlayerPrefs_Saves.LoadDailyWinsMultiplayer());
		Assert.Equal(1, PlayerPrefs_Saves.LoadMultiplayerWins());

		game.Restart();
		game.Click("multiplayer_Btn");
		Assert.True(game.ui.multiplayerConnect_Gui.counterPanel.activeSelf);
		Assert.False(Host.Click("dailyReward_Btn"));
	}
}
