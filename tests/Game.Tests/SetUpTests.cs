/*
 * Drives the army set-up screen through Game by clicking named buttons and reading texts. Each
 * test then checks the gold/troops-left counter, which troops sit in the battlefield slots, the
 * sounds played and which GUI is open. Campaign opens the set-up for the first level. Left reads
 * both counters as one "gold/army" string, and Failed tells whether the last sound was the
 * refused-placement clip. Level 1 starts at 300 gold and 5 troops, which all the worked numbers
 * below start from.
 */
using UnityEngine;
using Xunit;

public class SetUpTests
{
	/// <summary>
	/// Opens the level set-up from the main menu. With bosses set, it first saves the bosses as not
	/// locked, writes PlayerPrefs out and restarts the game, so the restarted game starts with them
	/// before the set-up opens.
	/// </summary>
	static Game Campaign(bool bosses = false)
	{
		Game game = new Game();
		if (bosses)
		{
			PlayerPrefs_Saves.SaveLockedPlayers(false);
			PlayerPrefs.Save();
			game.Restart();
		}
		game.Click("levels_Btn");
		return game;
	}

	/// <summary>
	/// Gives "300/5" on level 1 before anything is placed.
	/// </summary>
	static string Left(Game game)
	{
		return game.Text("availableGold_Txt") + "/" + game.Text("availableArmy_Txt");
	}

	/// <summary>
	/// Tests use this as the sign that a placement was refused, since a refusal plays failAddTroop
	/// on the sounds source.
	/// </summary>
	static bool Failed(Game game)
	{
		return game.ui.audio_Manager.sounds_Source.lastPlayed == game.ui.audio_Manager.failAddTroop;
	}

	[Fact]
	public void CampaignPlaceRemoveCloseResetAndBack()
	{
		Game game = Campaign();
		Assert.Equal(WhichGuiIsOpen.SetUpArmy_Gui, game.ui.whichGuiIsOpen);
		Assert.Equal("300/5", Left(game));
		game.Click("startGame_Btn");
		Assert.Equal("先添加一些部队！", game.Text("Message_Txt"));
		// Closing the empty-army message and placing a first Swordsman brings up closeToggles_Btn.
		game.Click("ok_Btn", "Swordsman", "Button Column 1 Row 1");
		Assert.Contains("closeToggles_Btn", Host.Render());
		game.Click("Button Column 0 Row 0", "Button Column 2 Row 2");
		// Each Swordsman takes 50 gold and one troop: two placed turn 300/5 into 200/3.
		Assert.Equal("200/3", Left(game));
		Assert.Equal(QuadID.FrontBottom, game.ui.level_Manager.ButtonsPlayerValues.Find(s => s.armyValue != Army.None).quadID);
		// Clicking a filled slot with the same troop removes it and gives back 50 gold and the
		// troop, so 200/3 becomes 250/4.
		game.Click("Button Column 0 Row 0");
		Assert.Equal("250/4", Left(game));
		game.Click("closeToggles_Btn");
		Assert.DoesNotContain("closeToggles_Btn", Host.Render());
		Assert.Contains("Image Troop [Swordsman]", Host.Render());
		// Reset empties every slot and restores the full 300/5.
		game.Click("resetArmy_Btn");
		Assert.Equal("300/5", Left(game));
		Assert.DoesNotContain("Image Troop", Host.Render());
		game.Click("back_Btn");
		Assert.Equal(WhichGuiIsOpen.CanQuit, game.ui.whichGuiIsOpen);
		Assert.True(game.ui.main_Gui.thisCanvas.enabled);
		Assert.False(game.ui.setUpArmy_Gui.thisCanvas.enabled);
	}

	[Fact]
	public void CustomBothArmiesTheirGoldAndBattlefield()
	{
		Game game = new Game();
		Level_Manager level = game.ui.level_Manager;
		// Blue gets two Cavalry, then EnemyArmy_Toggle switches placement to red, and starting
		// while red is empty is refused with a message.
		game.Click("custom_Btn", "Cavalry", "Button Column 0 Row 1", "Button Column 0 Row 0", "EnemyArmy_Toggle", "startGame_Btn");
		Assert.Equal("红军没有军队！", game.Text("Message_Txt"));
		game.Click("ok_Btn", "Archer", "Button Column 1 Row 0", "Button Column 2 Row 2", "Button Column 2 Row 1");
		Assert.Equal("100/120", game.Text("blueArmyGold_Txt") + "/" + game.Text("redArmyGold_Txt"));
		// Reset clears only the army whose toggle is on: red drops to 0 while blue keeps its 100.
		game.Click("resetArmy_Btn");
		Assert.Equal("100/0", game.Text("blueArmyGold_Txt") + "/" + game.Text("redArmyGold_Txt"));
		// Clicks after MyArmy_Toggle place on blue again, which ends with two Cavalry on the
		// field.
		game.Click("Button Column 0 Row 0", "Button Column 0 Row 0", "MyArmy_Toggle", "Button Column 0 Row 1", "Button Column 1 Row 1");
		Assert.Equal("200/60", game.Text("blueArmyGold_Txt") + "/" + game.Text("redArmyGold_Txt"));
		Assert.Equal(2, level.ButtonsPlayerValues.FindAll(s => s.armyValue == Army.Cavalry).Count);
		Assert.True(level.LevelDesigns[(int)LevelDesign.Grassland].activeSelf);
		// changeLevelDesign_Btn moves from Grassland to Desert and hides the Grassland object.
		game.Click("changeLevelDesign_Btn");
		Assert.True(level.LevelDesigns[(int)LevelDesign.Desert].activeSelf);
		Assert.False(level.LevelDesigns[(int)LevelDesign.Grassland].activeSelf);
		game.Click("startGame_Btn");
		Assert.Equal(WhichGuiIsOpen.Game_Gui, game.ui.whichGuiIsOpen);
	}

	[Fact]
	public void GoldAndCountLimitsFailWithNoChange()
	{
		Game game = Campaign();
		// No troop has been picked yet, and these slot clicks end on the refused sound.
		game.Click("Button Column 0 Row 0", "Button Column 0 Row 0");
		Assert.True(Failed(game));
		// Two catapults use all 300 gold, so each costs 150 and the counter reads 0/3. The third
		// placement is refused for lack of gold.
		game.Click("Catapult", "Button Column 0 Row 0", "Button Column 0 Row 1", "Button Column 0 Row 2");
		Assert.True(Failed(game));
		Assert.Equal("0/3", Left(game));
		// Clicking the two catapults removes them, back to 300/5. Five Swordsmen then use every
		// troop: 300 - 5×50 = 50 gold with 0 troops left.
		game.Click("Button Column 0 Row 0", "Button Column 0 Row 1", "Swordsman", "Button Column 0 Row 0", "Button Column 0 Row 1", "Button Column 0 Row 2", "Button Column 1 Row 0", "Button Column 1 Row 1");
		Assert.Equal("50/0", Left(game));
		// A sixth troop is refused on the troop count even though gold remains, and the counters
		// stay 50/0.
		game.Click("Button Column 1 Row 2");
		Assert.True(Failed(game));
		Assert.Equal("50/0", Left(game));
	}

	[Fact]
	public void BossOncePerArmyUntilReset()
	{
		Game game = Campaign(true);
		// the set-up opens again on the classic palette, and the legendary tab still switches
		game.Click("LegendaryArmy_Toggle", "back_Btn", "levels_Btn");
		Assert.Contains("Toggle ClassicArmy_Toggle on", Host.Render());
		// A Guard takes all 300 gold and one troop (300/5 to 0/4), and the clicks after it end
		// refused.
		game.Click("LegendaryArmy_Toggle", "Guard", "Button Column 0 Row 0", "Button Column 0 Row 0", "Button Column 0 Row 1");
		Assert.True(Failed(game));
		Assert.Equal("0/4", Left(game));
		// After reset one Guard fits again and the other slot is refused, so the counter reads 0/4
		// once more.
		game.Click("resetArmy_Btn", "Button Column 0 Row 0", "Button Column 1 Row 1");
		Assert.Equal("0/4", Left(game));
	}

	[Fact]
	public void AStrokeOnlyAddsOrOnlyRemoves()
	{
		Game game = Campaign();
		// Archers cost 60 here: the finished first stroke leaves two, 300 - 2×60 = 180 gold and 3
		// troops.
		game.Click("Archer", "Button Column 0 Row 0");
		// Slots are driven through their pointer handlers with null event data. A stroke is the
		// run of downs before OnPointerUp.
		ArmyButton[] slots = game.ui.setUpArmy_Gui.BackTopButtonsRect.GetComponentsInChildren<ArmyButton>();
		slots[0].OnPointerDown(null);
		slots[0].OnPointerDown(null);
		slots[1].OnPointerDown(null);
		slots[0].OnPointerUp(null);
		Assert.Equal("180/3", Left(game));
		// This second stroke is never ended, yet it leaves no archer anywhere (back to 300/5), so
		// it only removed.
		slots[0].OnPointerDown(null);
		slots[2].OnPointerDown(null);
		slots[1].OnPointerDown(null);
		Assert.Equal("300/5", Left(game));
	}

	[Fact]
	public void LockedLevelShowsItsPanelAndPlayGoesBack()
	{
		Game game = Campaign();
		// With no level completed, level 2 is locked: its panel shows, and slot clicks give a
		// message instead of placing.
		game.Click("nextLevel_Btn");
		Assert.True(game.ui.setUpArmy_Gui.LockedPanel.activeSelf);
		game.Click("Button Column 0 Row 0");
		Assert.Equal("先完成之前的关卡", game.Text("Message_Txt"));
		// lockedPlay_Btn returns to level 1 and hides the panel.
		game.Click("ok_Btn", "lockedPlay_Btn");
		Assert.Equal("关卡 1", game.Text("level_Txt"));
		Assert.False(game.ui.setUpArmy_Gui.LockedPanel.activeSelf);
		// the start button on a locked level goes back to the level that can be played, its panel gone
		game.Click("nextLevel_Btn", "startGame_Btn");
		Assert.Equal("先完成之前的关卡 关卡 1", game.Text("Message_Txt") + " " + game.Text("level_Txt"));
		Assert.False(game.ui.setUpArmy_Gui.LockedPanel.activeSelf);
		game.Click("ok_Btn");
		// Marking one level completed unlocks level 2, which starts at 400 gold and 6 troops.
		PlayerPrefs_Saves.SaveLevelsCompleted(1);
		game.Click("nextLevel_Btn");
		Assert.Equal("关卡 2 400/6", game.Text("level_Txt") + " " + Left(game));
		Assert.False(game.ui.setUpArmy_Gui.LockedPanel.activeSelf);
	}

	[Fact]
	public void BonusIsAddedToWhatIsLeft()
	{
		// The store is set to iOS in the start-up callback, before the menu is used.
		Game game = new Game(ui => ui.packagesManager.whichStore = App_Stores.IOS);
		game.Click("levels_Btn", "Archer", "Button Column 1 Row 0", "Button Column 0 Row 0", "Button Column 0 Row 1", "bonusGold_Btn");
		// The gold bonus is added to the gold still left, not to the level's starting gold.
		Assert.Equal("680/3", Left(game));
		// The army bonus adds 5 to the 3 troops left, so 680/3 becomes 680/8.
		game.Click("bonusArmy_Btn");
		Assert.Equal("680/8", Left(game));
	}
}
