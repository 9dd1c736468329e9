/*
 * Checks the ad rules by playing the whole game through Game and Host and counting the lines Debug
 * sends to its Logged event, each "Unity Ads shows ..." line standing for one ad shown. PlayRound
 * plays one battle to its game over; the tests then let three seconds pass before looking for the
 * interstitial or the consumables reward. The store comes from a set-up action handed to Game, and
 * AppStore.SetPaidForTests lets the noAds and subscription purchases succeed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Rewarded ads and interstitials, and the rules they rest on.
public class AdsTests : IDisposable
{
	readonly List<string> log = new List<string>();

	/// <summary>
	/// xUnit builds a new instance for each test, so log holds only that test's lines, and Dispose
	/// unhooks the handler so a finished test's list stops growing.
	/// </summary>
	public AdsTests() { Debug.Logged += log.Add; }
	public void Dispose() { Debug.Logged -= log.Add; }

	static Action<Ui_Manager> Store(App_Stores store)
	{
		return ui => ui.packagesManager.whichStore = store;
	}

	/// <summary>
	/// PlayRound uses this line only to tell that a battle reached its game over; shown
	/// interstitials are counted by the separate "Unity Ads shows video" line.
	/// </summary>
	const string GameOver = "Android com.crazy.craft.Ads.showInterstitial(intervallevelclear)";

	int Shown(string line)
	{
		return log.FindAll(l => l == line).Count;
	}

	// One swordsman on the set-up screen, then the battle up to the frame of the game over.
	void PlayRound(Game game)
	{
		int overs = Shown(GameOver);
		game.Click("Swordsman", "Button Column 1 Row 0", "Button Column 0 Row 0", "startGame_Btn");
		// 1200 frames of 1/60 s give a battle at most 20 s of game time; the loop stops on the
		// first frame that adds the line, and the assert then demands exactly one more.
		for (int frame = 0; frame < 1200 && Shown(GameOver) == overs; frame++)
			Host.Frame(1f / 60f);
		Assert.Equal(overs + 1, Shown(GameOver));
	}

	[Fact]
	public void RewardedAdsGiveBonusGoldArmyAndTheGameOverReward()
	{
		Game game = new Game(Store(App_Stores.IOS));
		game.Click("levels_Btn");
		Assert.Equal("300", game.Text("availableGold_Txt"));
		Assert.Equal("5", game.Text("availableArmy_Txt"));
		game.Click("bonusGold_Btn");
		Assert.Equal("800", game.Text("availableGold_Txt"));
		game.Click("bonusArmy_Btn");
		Assert.Equal("10", game.Text("availableArmy_Txt"));
		Assert.Equal(2, Shown("Unity Ads shows rewardedVideo"));
		Assert.False(Host.Click("bonusGold_Btn"));
		Assert.False(Host.Click("bonusArmy_Btn"));

		PlayRound(game);
		Host.Run(3f);
		// Gems are read after the game over but before the reward click, so the click must add
		// exactly finalReward and play the third rewarded video.
		int gems = PlayerPrefs_Saves.LoadConsumables();
		int finalReward = game.ui.gameOver_Gui.finalReward;
		Assert.True(finalReward > 0);
		game.Click("consumables_Btn");
		Assert.Equal(3, Shown("Unity Ads shows rewardedVideo"));
		Assert.Equal(gems + finalReward, PlayerPrefs_Saves.LoadConsumables());
		Assert.False(Host.Click("consumables_Btn"));
		Assert.Contains("Button consumables_Btn (disabled)", Host.Render());

		// a bonus lasts one battle
		game.Click("restart_Btn");
		Assert.Equal("300", game.Text("availableGold_Txt"));
		Assert.Equal("5", game.Text("availableArmy_Txt"));
	}

	[Fact]
	public void InterstitialShowsAfterTheScenesNumberOfRounds()
	{
		Game game = new Game();
		Assert.Equal(3, game.ui.roundsAds);
		game.Click("levels_Btn");
		for (int round = 1; round <= 3; round++)
		{
			PlayRound(game);
			Assert.Equal(0, Shown("Unity Ads shows video"));
			Host.Run(3f);
			// With roundsAds at 3, the interstitial waits for the third game over and comes in the
			// three seconds after it, never on the game-over frame itself.
			Assert.Equal(round == 3 ? 1 : 0, Shown("Unity Ads shows video"));
			game.Click("restart_Btn");
		}
	}

	[Fact]
	public void OnlyTheGoogleStoreLocksTheRewardedButtons()
	{
		foreach (App_Stores store in new[] { App_Stores.Google, App_Stores.IOS, App_Stores.Amazon })
		{
			Game game = new Game(Store(store));
			game.Click("levels_Btn");
			// Host.Click gives false for a button that cannot be clicked; on Google the army stays
			// at 5 and no consumables button is drawn, so only the iOS and Amazon runs make the
			// two rewarded videos.
			bool rewarded = store != App_Stores.Google;
			Assert.Equal(rewarded, Host.Click("bonusArmy_Btn"));
			Host.Run(1f);
			Assert.Equal(rewarded ? "10" : "5", game.Text("availableArmy_Txt"));
			if (store == App_Stores.Google)
			{
				PlayRound(game);
				Host.Run(3f);
				Assert.DoesNotContain("consumables_Btn", Host.Render());
			}
		}
		Assert.Equal(2, Shown("Unity Ads shows rewardedVideo"));
	}

	[Fact]
	public void NoAdsBoughtGivesTheBonusesAndRewardWithoutAnyAd()
	{
		Game game = new Game(ui => { ui.roundsAds = 1; ui.packagesManager.whichStore = App_Stores.IOS; });
		AppStore.SetPaidForTests(true);
		game.Click("inApp_Btn", "noAds_Btn", "back_Btn", "levels_Btn");
		Assert.Equal("800", game.Text("availableGold_Txt"));
		Assert.Equal("10", game.Text("availableArmy_Txt"));
		Assert.False(Host.Click("bonusGold_Btn"));
		Assert.False(Host.Click("bonusArmy_Btn"));

		PlayRound(game);
		Host.Run(3f);
		int gems = PlayerPrefs_Saves.LoadConsumables();
		game.Click("consumables_Btn");
		Assert.Equal(gems + game.ui.gameOver_Gui.finalReward, PlayerPrefs_Saves.LoadConsumables());
		Assert.DoesNotContain(log, line => line.StartsWith("Unity Ads") || line.StartsWith("AdMob"));

		// still so after a new start of the program
		game.Restart();
		game.Click("levels_Btn");
		Assert.Equal("800", game.Text("availableGold_Txt"));
	}

	[Fact]
	public void InterstitialAfterTheSetTimeButNotWithASubscription()
	{
		Game game = new Game(ui => { ui.roundsAds = 99; ui.timeBetweenInterstitial = 60f; });
		game.Click("levels_Btn");
		PlayRound(game);
		Host.Run(3f);
		Assert.Equal(0, Shown("Unity Ads shows video"));
		// No interstitial followed the first round; after 60 more seconds the next game over shows
		// one although roundsAds, at 99, is far off.
		Host.Run(60f);
		game.Click("restart_Btn");
		PlayRound(game);
		Host.Run(3f);
		Assert.Equal(1, Shown("Unity Ads shows video"));

		// log still holds the first Game's lines, so the expected 1 is that earlier interstitial:
		// with a subscription, roundsAds at 1 adds no new one.
		game = new Game(ui => ui.roundsAds = 1);
		AppStore.SetPaidForTests(true);
		game.Click("vip_Btn", "subscribe_Btn");
		Assert.True(InAppManager.HAS_SUBSCRIPTION);
		game.Click("levels_Btn");
		PlayRound(game);
		Host.Run(3f);
		Assert.Equal(1, Shown("Unity Ads shows video"));
	}
}
