/*
 * Checks the settings, in-app, message and social screens by clicking through Game and reading the
 * rendered screen, the audio state and the debug log. Logged records every Debug line raised
 * during a run of clicks. Back presses Escape and advances host time so a screen can finish
 * closing before the test looks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// Subscribes before the clicks and always unsubscribes in finally, so a throwing click cannot
	/// leave the handler attached. Lines logged outside the clicks are not captured.
	/// </summary>
	static List<string> Logged(Game game, params string[] clicks)
	{
		List<string> log = new List<string>();
		Debug.Logged += log.Add;
		try
		{
			game.Click(clicks);
		}
		finally
		{
			Debug.Logged -= log.Add;
		}
		return log;
	}

	static void Back(float seconds = 1f)
	{
		Host.PressKey(KeyCode.Escape);
		Host.Run(seconds);
	}

	[Fact]
	public void SettingsPanelsOpenAndCloseWithButtonAndBack()
	{
		// One completed level is saved in the start-up callback. The level stats panel below
		// reflects it: image 0 completed, image 1 not.
		Game game = new Game(ui => PlayerPrefs_Saves.SaveLevelsCompleted(1));
		// The tutorial panel replaces the settings panel, so its toggles are not rendered.
		game.Click("settings_Btn", "tutorial_Btn");
		Assert.Equal(WhichGuiIsOpen.Settings_Gui, game.ui.whichGuiIsOpen);
		Assert.Contains("How to play", Host.Render());
		Assert.DoesNotContain("sound_Toggle", Host.Render());
		game.Click("levelStats_Btn");
		string screen = Host.Render();
		Assert.Contains("Image Image 0 [completed]", screen);
		Assert.Contains("Image Image 1 [incompleted]", screen);
		game.Click("back_Btn");
		Assert.Equal(WhichGuiIsOpen.CanQuit, game.ui.whichGuiIsOpen);
		Assert.True(game.ui.main_Gui.thisCanvas.enabled);
		// it opens again on the settings panel, and Back closes it
		game.Click("settings_Btn");
		// Reopening shows the settings panel again rather than the tutorial, with sound on.
		Assert.Contains("Toggle sound_Toggle on", Host.Render());
		Back();
		Assert.False(game.ui.settings_Gui.thisCanvas.enabled);
		Assert.Contains("Button settings_Btn", Host.Render());
	}

	[Fact]
	public void SoundAndMusicOffStayOffAfterRestart()
	{
		Game game = new Game();
		game.Click("settings_Btn", "sound_Toggle", "music_Toggle");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0f, game.ui.audio_Manager.music_Source.volume);
		// Quitting and restarting checks that both off choices were saved, not just applied to the
		// running audio.
		Application.Quit();
		game.Restart();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0f, game.ui.audio_Manager.music_Source.volume);
		// Music keeps playing at volume 0: muting lowers its volume rather than stopping the
		// source.
		Assert.True(game.ui.audio_Manager.music_Source.isPlaying);
		game.Click("settings_Btn");
		Assert.Contains("Toggle sound_Toggle off", Host.Render());
		Assert.Contains("Toggle music_Toggle off", Host.Render());
		game.Click("sound_Toggle", "music_Toggle");
		Assert.Equal(1f, AudioListener.volume);
		// Turning music back on restores backgroundMusicVolume, while sound returns the listener
		// to 1.
		Assert.Equal(game.ui.audio_Manager.backgroundMusicVolume, game.ui.audio_Manager.music_Source.volume);
	}

	[Fact]
	public void InAppScreenOpensAndClosesWithButtonAndBack()
	{
		Game game = new Game();
		game.Click("inApp_Btn");
		Assert.Equal(WhichGuiIsOpen.InApp_Gui, game.ui.whichGuiIsOpen);
		Assert.Contains("Button gempack_2500", Host.Render());
		// The back button closes the screen, then after reopening it Escape closes it too.
		game.Click("back_Btn", "inApp_Btn");
		Back();
		Assert.Equal(WhichGuiIsOpen.CanQuit, game.ui.whichGuiIsOpen);
		Assert.DoesNotContain("gempack_2500", Host.Render());
	}

	[Fact]
	public void MenuSoundsPlayTheirClips()
	{
		Game game = new Game(ui => PlayerPrefs_Saves.SaveLevelsCompleted(1));
		AudioSource sounds = game.ui.audio_Manager.sounds_Source;
		game.Click("levels_Btn", "previousLevel_Btn");
		Assert.Equal("click", sounds.lastPlayed.name);
		// Two placements in a row, so the last clip is the add sound.
		game.Click("Swordsman", "Button Column 1 Row 0", "Button Column 0 Row 0");
		Assert.Equal("add troop", sounds.lastPlayed.name);
		// Clicking the filled slot removes the Swordsman and plays the remove clip.
		game.Click("Button Column 0 Row 0");
		Assert.Equal("remove troop", sounds.lastPlayed.name);
	}

	[Fact]
	public void MessageBoxAndToastCloseWithButtonBackOrByThemselves()
	{
		Game game = new Game();
		game.Click("levels_Btn", "startGame_Btn");
		Assert.Contains("Text Message_Txt: 先添加一些部队！", Host.Render());
		Assert.Equal(WhichGuiIsOpen.Message_Gui, game.ui.whichGuiIsOpen);
		game.Click("ok_Btn", "startGame_Btn");
		// Back closes the message box and returns to the set-up screen.
		Back();
		Assert.DoesNotContain("Message_Txt", Host.Render());
		Assert.Equal(WhichGuiIsOpen.SetUpArmy_Gui, game.ui.whichGuiIsOpen);
		// The toast is shown at 1 second and gone by 2.5 seconds.
		game.ui.OpenToast("Saved");
		Host.Run(1f);
		Assert.Contains("toastMessage_Txt: Saved", Host.Render());
		Host.Run(1.5f);
		Assert.DoesNotContain("toastMessage_Txt", Host.Render());
	}

	[Fact]
	public void AchievementsAndLeaderboardsOpenAndGetTheLevelCount()
	{
		Game game = new Game(ui => PlayerPrefs_Saves.SaveLevelsCompleted(2));
		List<string> log = Logged(game, "achievements_Btn", "leaderboards_Btn");
		Assert.Equal(new[] { "Social: achievements screen", "Social: leaderboards screen" }, log);
		// Synchronize pushes the saved count of completed levels, 2, to the levels_completed
		// score.
		game.ui.featuresManager.alManager.Synchronize();
		Assert.Equal(2, Social.scores["levels_completed"]);
	}

	[Fact]
	public void OnlyGoogleAndIosHaveAchievementsOtherStoresSayComingSoon()
	{
		// iOS opens the platform screens and logs them. Amazon logs nothing and shows a Coming
		// Soon panel that close_Btn dismisses.
		foreach (App_Stores store in new[] { App_Stores.IOS, App_Stores.Amazon })
		{
			Game game = new Game(ui => ui.packagesManager.whichStore = store);
			foreach (string button in new[] { "achievements_Btn", "leaderboards_Btn" })
			{
				List<string> log = Logged(game, button);
				string screen = Host.Render();
				Assert.Equal(store == App_Stores.Amazon, screen.Contains("description_Txt: Coming Soon !"));
				Assert.Equal(store == App_Stores.Amazon, log.Count == 0);
				if (store == App_Stores.Amazon)
					game.Click("close_Btn");
				Assert.DoesNotContain("Coming Soon", Host.Render());
			}
		}
	}

	[Fact]
	public void EachLinkLogsItsAddress()
	{
		Game game = new Game();
		// rate_Btn is on the main menu, and the other four links are reached after opening
		// settings. Only the OpenURL lines are compared, in click order.
		List<string> log = Logged(game, "rate_Btn", "settings_Btn", "privacyPolicy_Btn", "termsOfUse_Btn", "facebook_Btn", "twitter_Btn");
		Assert.Equal(new[]
		{
			"OpenURL https://play.google.com/store/apps/details?id=com.example.armybattle",
			"OpenURL https://gamestudio.example/index.php/privacy-policy",
			"OpenURL https://gamestudio.example/terms-of-use",
			"OpenURL https://www.facebook.com/examplegamestudio/",
			"OpenURL https://twitter.com/examplegamestudio/",
		}, log.FindAll(line => line.StartsWith("OpenURL")));
	}
}
