/*
 * Plays battles through the screens by button name and checks how they end: the result image, the
 * gems paid, saved progress, analytics and leaderboard entries, and the camera and pause controls.
 * Place, Campaign and Custom build a set-up by clicks, while the last two tests call Level_Manager
 * and Ui_Manager directly to fix the armies or the level. Progress is read back through
 * PlayerPrefs_Saves, and game.Restart shows it survives a new start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class BattleTests
{
	// Chooses a troop, opens the area at column 1 row 0 of the blue or red army, fills count slots and closes it.
	static void Place(Game game, bool blue, string troop, int count)
	{
		string side = blue ? "" : "Enemy";
		game.Click((blue ? "ClassicArmyGroup/" : "EnemyArmyButtonManager/") + troop, side + "SelectQuadButtons/Button Column 1 Row 0");
		for (int i = 0; i < count; i++)
			game.Click((blue ? "FrontTop" : "EnemyBackTop") + "ButtonsRect/Button Column " + i / 3 + " Row " + i % 3);
		game.Click(blue ? "closeToggles_Btn" : "closeEnemyToggles_Btn");
	}

	static Game Campaign(int swordsmen)
	{
		Game game = new Game();
		game.Click("levels_Btn");
		Place(game, true, "Swordsman", swordsmen);
		game.Click("startGame_Btn");
		return game;
	}

	static Game Custom(string blue, int blues, string red, int reds)
	{
		Game game = new Game();
		game.Click("custom_Btn");
		Place(game, true, blue, blues);
		game.Click("EnemyArmy_Toggle");
		Place(game, false, red, reds);
		game.Click("startGame_Btn");
		return game;
	}

	static void Tap(string name)
	{
		Assert.True(Host.Click(name), "cannot click " + name);
		Host.Run(0.1f);
	}

	[Fact]
	public void CampaignWinShowsTheResultPaysGemsAndOpensTheNextLevel()
	{
		Analytics.events.Clear();
		Game game = Campaign(5);
		Assert.Contains("Unit Blue Swordsman 7", Host.Render());
		Host.Run(5f);
		string screen = Host.Render();
		Assert.Contains("Text title_Txt: 关卡 1", screen);
		Assert.Contains("Image result_Img [result_level_win]", screen);
		Assert.Contains("Text consumablesReward_Txt: +20", screen);
		Assert.Equal(20, PlayerPrefs_Saves.LoadConsumables());
		Assert.Equal(1, PlayerPrefs_Saves.LoadLevelsCompleted());
		Assert.Contains("level_won level=Level 0", Analytics.events);
		Assert.Equal(1, Social.scores["levels_completed"]);
		game.Click("restart_Btn");
		Assert.Contains("Text level_Txt: 关卡 2", Host.Render());
		// game.Restart starts the program anew, so level 2 showing again proves the count came
		// back from the saved prefs, not from memory.
		game.Restart();
		game.Click("levels_Btn");
		Assert.Contains("Text level_Txt: 关卡 2", Host.Render());
	}

	[Fact]
	public void AnIosPlayerWithoutTheAndroidPlugInOpensSettingsAndTheSetUpAndEndsTheBattle()
	{
		Game game = new Game(ui => { ui.packagesManager.whichStore = App_Stores.IOS; Application.platform = RuntimePlatform.IPhonePlayer; });
		game.Click("settings_Btn", "back_Btn", "levels_Btn");
		Place(game, true, "Swordsman", 5);
		game.Click("startGame_Btn");
		Host.Run(5f);
		Assert.Contains("Image result_Img [result_level_win]", Host.Render());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CampaignDefeatSavesNoProgressAndRetriesTheSameLevel()
	{
		Game game = Campaign(1);
		Host.Run(5f);
		Assert.Contains("Image result_Img [result_level_fail]", Host.Render());
		Assert.Equal(0, PlayerPrefs_Saves.LoadLevelsCompleted());
		game.Click("restart_Btn");
		string screen = Host.Render();
		Assert.Contains("Text level_Txt: 关卡 1", screen);
		Assert.Contains("Text availableGold_Txt: 300", screen);
		game.Click("back_Btn");
		// A defeat still pays 10 gems, the same as the defeat reward in the boss test, while the
		// completed count stays at 0.
		Assert.Contains("Text consumables_Txt: 10", Host.Render());
	}

	[Fact]
	public void CustomBattleEndsWithTheWinnersImage()
	{
		Custom("Cavalry", 2, "Cavalry", 1);
		Host.Run(6f);
		string screen = Host.Render();
		Assert.Contains("Image result_Img [result_custom_blue_win]", screen);
		Assert.DoesNotContain("title_Txt", screen);
		Assert.Equal(0, PlayerPrefs_Saves.LoadLevelsCompleted());
	}

	[Fact]
	public void BattleViewCyclesCamerasFollowsATappedUnitPausesAndLeaves()
	{
		Game game = Custom("Cavalry", 1, "Cavalry", 1);
		Assert.Contains("Image cameraBestPanel", Host.Render());
		// Starting from Best, each switch moves to the next camera in this order and wraps from
		// Best back to Freelook.
		foreach (string camera in new[] { "Freelook", "Inputs", "TopDown", "Best", "Freelook" })
		{
			Tap("cameraSwitch_Btn");
			Assert.Contains("Image camera" + camera + "Panel", Host.Render());
		}
		Bot blue = game.ui.gc.bots.Single(bot => bot.playerTeam);
		Tap("Blue Cavalry 2");
		Assert.Contains("Image cameraHeadPanel", Host.Render());
		Assert.Same(blue.transform, game.ui.game_Gui.cameraHead.target);
		Tap("cameraSwitch_Btn");
		Assert.Contains("Image cameraFreelookPanel", Host.Render());
		Assert.Null(game.ui.game_Gui.cameraHead.target);

		Tap("pause_Btn");
		int health = blue.health;
		Host.Run(10f);
		// While paused, 10 s of frames leave the blue unit's health unchanged; after resume, 1.5 s
		// is enough for the fight to cost it health.
		Assert.Equal(health, blue.health);
		Assert.Contains("Button resume_Btn", Host.Render());
		Tap("resume_Btn");
		Host.Run(1.5f);
		Assert.True(blue.health < health);
		Tap("pause_Btn");
		Tap("mainMenu_Btn");
		Assert.Contains("Button levels_Btn", Host.Render());
		Assert.Empty(game.ui.gc.bots);
		// Leaving through the main menu removes every bot and puts Time.timeScale back to 1, so no
		// pause carries over.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EachUnitHitsTheFirstLivingFoeUntilOneSideOrNeitherStands()
	{
		Game game = new Game();
		Level_Manager level = game.ui.level_Manager;
		level.gameMode = GameMode.Custom;
		string Fight(Army[] blue, Army[] red)
		{
			// Each fight starts from an empty gc and cleared player buttons, and the red army is
			// spawned before the blue one.
			game.ui.gc.Reset();
			level.ResetPlayerButtons();
			for (int i = 0; i < blue.Length; i++)
				level.ButtonsPlayerValues[i].armyValue = blue[i];
			level.SpawnEnemyArmy(red.Select(army => new ButtonArmyValues { armyValue = army }).ToList());
			level.SpawnPlayerArmy();
			Host.Run(6f);
			return game.ui.gameOver_Gui.result_Img.sprite.name;
		}
		Assert.Equal("result_custom_blue_win", Fight(new[] { Army.Swordsman, Army.Swordsman }, new[] { Army.Cavalry }));
		// the cavalry hit only the first swordsman
		Assert.False(game.ui.gc.bots[1].gameObject.activeSelf);
		Assert.Equal(100, game.ui.gc.bots[2].health);
		Assert.Equal("result_custom_red_win", Fight(new[] { Army.Swordsman }, new[] { Army.Cavalry }));
		Assert.Equal("result_custom_multi_draw", Fight(new[] { Army.Cavalry }, new[] { Army.Cavalry }));
		Assert.Equal(BattleResult.Draw, level.battleResult);
	}

	[Fact]
	public void BossLevelPaysItsRewardAndTheSubscriptionDoublesIt()
	{
		Game game = new Game();
		int Reward(int levelIndex, BattleResult result)
		{
			game.ui.level_Manager.levelIndex = levelIndex;
			game.ui.SetConsumablesReward(result);
			return game.ui.gameOver_Gui.reward;
		}
		// levelIndex 1 pays 22 for a win; at levelIndex 3 a win pays 300 against 10 for a defeat,
		// and the subscription doubles the win to 600.
		Assert.Equal(22, Reward(1, BattleResult.Victory));
		Assert.Equal(10, Reward(3, BattleResult.Defeat));
		Assert.Equal(300, Reward(3, BattleResult.Victory));
		InAppManager.HAS_SUBSCRIPTION = true;
		try
		{
			Assert.Equal(600, Reward(3, BattleResult.Victory));
			Assert.Equal(100, game.ui.gameOver_Gui.finalReward);
		}
		finally
		{
			// HAS_SUBSCRIPTION is static, so it is reset in finally to keep it out of the other
			// tests even when an assert fails.
			InAppManager.HAS_SUBSCRIPTION = false;
		}
		// The four rewards add up on screen: 22 + 10 + 300 + 600 = 932.
		Assert.Contains("Text consumables_Txt: 932", Host.Render());
	}
}
