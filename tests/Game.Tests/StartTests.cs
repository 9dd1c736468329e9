/*
 * Checks start-up and saved state. Gems saved through PlayerPrefs_Saves add to the stored total
 * and survive a read from file. The main scene shows a loading screen before the menu, and Escape
 * walks from the shop back to the menu and then to the exit call.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SavedGemsAddUpAndSurviveTheFile()
	{
		Game game = new Game();
		// SaveConsumables adds to the stored total: 120 then -20 leaves 100.
		PlayerPrefs_Saves.SaveConsumables(120);
		PlayerPrefs_Saves.SaveConsumables(-20);
		PlayerPrefs.Save();
		// After Save, the read that follows comes from the game's prefs file.
		PlayerPrefs.FilePath = game.prefsFile;
		Assert.Equal(100, PlayerPrefs_Saves.LoadConsumables());
	}

	[Fact]
	public void LoadingScreenThenMainMenuWithGems()
	{
		PlayerPrefs.FilePath = System.IO.Path.GetTempFileName();
		PlayerPrefs_Saves.SaveConsumables(250);
		Ui_Manager ui = MainScene.Load();
		// At 1 second the loading screen is up and levels_Btn cannot be clicked. By 2.5 seconds
		// the menu shows the saved 250 gems.
		Host.Run(1f);
		Assert.Contains("Loading...", Host.Render());
		Assert.False(Host.Click("levels_Btn"));
		Host.Run(1.5f);
		string screen = Host.Render();
		Assert.DoesNotContain("Loading", screen);
		Assert.Contains("Text consumables_Txt: 250", screen);
		Assert.Equal(WhichGuiIsOpen.CanQuit, ui.whichGuiIsOpen);
	}

	[Fact]
	public void BackLeavesTheShopThenAsksToExit()
	{
		Game game = new Game();
		System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
		Debug.Logged += log.Add;
		game.Click("shop_Btn");
		Assert.Equal(WhichGuiIsOpen.Shop_Gui, game.ui.whichGuiIsOpen);
		Host.PressKey(KeyCode.Escape);
		Host.Run(1f);
		Assert.True(game.ui.main_Gui.thisCanvas.enabled);
		Assert.False(game.ui.shop_Gui.thisCanvas.enabled);
		// A second Escape on the main menu leads to the exit call, seen only in the log.
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.1f);
		Debug.Logged -= log.Add;
		Assert.Contains("Android com.unity3d.aas.UnityAds.exitGame()", log);
	}
}
