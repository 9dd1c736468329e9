/*
 * Exercises the gem shop, the in-app store and VIP: buying bosses with gems, one-time social
 * rewards, refused and paid purchases, and daily VIP gems. Each test checks the screen and what
 * PlayerPrefs_Saves reads back, often across a Restart. AppStore.SetPaidForTests makes purchases
 * succeed, and Dispose turns it off after each test so a paid answer cannot reach the next one.
 * LegendaryPalette opens the set-up on the legendary tab and returns the rendered screen, where a
 * boss toggle marked disabled is still locked.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Shop, in-app purchases, VIP.
public class ShopTests : IDisposable
{
	public void Dispose()
	{
		AppStore.SetPaidForTests(false);
	}

	static string LegendaryPalette(Game game)
	{
		game.Click("levels_Btn", "LegendaryArmy_Toggle");
		return Host.Render();
	}

	[Fact]
	public void ShopBuysALockedBossWithGemsAndFlashesThePriceWhenTooFew()
	{
		Game game = new Game();
		// 1500 gems is enough for the Guard but not the FireDragon at 2000.
		PlayerPrefs_Saves.SaveConsumables(1500);
		game.Click("shop_Btn");
		foreach (string boss in new[] { "guard", "fireDragon", "mage", "rider", "iceDragon" })
			Assert.Contains("Button " + boss + "InApp_Btn", Host.Render());

		game.Click("fireDragon_Btn");
		Assert.Contains("price_Txt: 2000", Host.Render());
		// The click and a short run let the refusal tint the price image before the screen is
		// rendered.
		Host.Click("buy_Btn");
		Host.Run(0.1f);
		Assert.Contains("Image price_Img [none] (tinted)", Host.Render());
		Assert.Equal("1500", game.ui.shop_Gui.consumables_Txt.text);

		game.Click("closeBuy_Btn", "guard_Btn", "buy_Btn");
		string shop = Host.Render();
		// The Guard costs 1000, so 1500 drops to 500. A bought boss leaves the shop list, and its
		// panel shows no price.
		Assert.Contains("consumables_Txt: 500", shop);
		Assert.DoesNotContain("guardInApp_Btn", shop);
		Assert.DoesNotContain("price_Txt", shop);

		// After Restart the purchase is still there: the palette offers Guard while FireDragon
		// stays disabled.
		game.Restart();
		game.Click("shop_Btn", "guard_Btn");
		Assert.DoesNotContain("price_Txt", Host.Render());
		game.Click("back_Btn");
		string palette = LegendaryPalette(game);
		Assert.Contains("Toggle Guard off\n", palette);
		Assert.Contains("Toggle FireDragon off (disabled)", palette);
	}

	[Fact]
	public void SocialRewardsPayOnceEach()
	{
		Game game = new Game();
		System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
		Debug.Logged += log.Add;
		game.Click("shop_Btn", "facebookReward_Btn", "twitterReward_Btn");
		Debug.Logged -= log.Add;
		Assert.Contains("OpenURL https://twitter.com/examplegamestudio/", log);
		// The two rewards together give 200 gems, and a claimed reward button can no longer be
		// clicked.
		Assert.Equal("200", game.ui.shop_Gui.consumables_Txt.text);
		Assert.False(Host.Click("facebookReward_Btn"));

		game.Restart();
		game.Click("shop_Btn");
		// After Restart both claimed rewards stay hidden and the gems stay at 200.
		Assert.DoesNotContain("Reward_Btn", Host.Render());
		Assert.Equal("200", game.ui.shop_Gui.consumables_Txt.text);
	}

	[Fact]
	public void InAppScreenShowsPricesAndEveryPurchaseIsRefused()
	{
		Game game = new Game();
		game.Click("inApp_Btn");
		Assert.Equal("$4.99", Host.Find("gempack_7000").GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.Equal("$2.99", Host.Find("noAds_Btn").GetComponentInChildren<UnityEngine.UI.Text>().text);
		foreach (string button in new[] { "gempack_2500", "gempack_7000", "gempack_15000", "noAds_Btn", "unlock_Guard", "unlock_FireDragon", "unlock_Mage", "unlock_Rider", "unlock_IceDragon",
			"unlockCombo_GuardFireDragon", "unlockCombo_MageIceDragon", "unlockCombo_GuardFireDragonMageIceDragon", "unlockCombo_GuardFireDragonMageIceDragonRider" })
		{
			// Each refusal shows a toast that is gone after 1.5 seconds, so the next button's
			// check sees only its own toast.
			game.Click(button);
			Assert.Contains("toastMessage_Txt: Purchase failed", Host.Render());
			Host.Run(1.5f);
			Assert.DoesNotContain("Purchase failed", Host.Render());
		}
		// No refused purchase granted anything: no gems, ads still allowed, every boss locked.
		Assert.Equal(0, PlayerPrefs_Saves.LoadConsumables());
		Assert.True(PlayerPrefs_Saves.LoadCanShowAds());
		Assert.All(game.ui.playerPrefs_Players.Players_SetUp, boss => Assert.Equal("locked", boss.status));

		// restore is offered on iOS only
		Assert.False(Host.Click("restorePurchases_Btn"));
		// The iOS store is set in the restart callback, which brings up the restore button.
		game.Restart(ui => ui.packagesManager.whichStore = App_Stores.IOS);
		game.Click("restorePurchases_Btn");
		Assert.Contains("toastMessage_Txt: Nothing to restore", Host.Render());
	}

	[Fact]
	public void PaidAnswersUnlockAndLastAcrossARestart()
	{
		Game game = new Game();
		AppStore.SetPaidForTests(true);
		// With paid answers on, one run buys Rider, the Mage and IceDragon combo, 2500 gems, no
		// ads and the subscription. The 2700 gems are the 2500 from the pack plus 200 more.
		game.Click("inApp_Btn", "unlock_Rider", "unlockCombo_MageIceDragon", "gempack_2500", "noAds_Btn", "back_Btn", "vip_Btn", "subscribe_Btn");
		Assert.True(InAppManager.HAS_SUBSCRIPTION);
		Assert.Equal("2700", game.ui.main_Gui.consumables_Txt.text);
		Assert.DoesNotContain("Purchase failed", Host.Render());

		game.Restart();
		Assert.True(InAppManager.HAS_SUBSCRIPTION);
		Assert.Equal("2700", game.ui.main_Gui.consumables_Txt.text);
		Assert.False(PlayerPrefs_Saves.LoadCanShowAds());
		// After Restart, Guard, Mage, Rider and IceDragon are usable while FireDragon stays
		// disabled.
		string palette = LegendaryPalette(game);
		foreach (string boss in new[] { "Guard", "Mage", "Rider", "IceDragon" })
			Assert.Contains("Toggle " + boss + " off\n", palette);
		Assert.Contains("Toggle FireDragon off (disabled)", palette);
	}

	[Fact]
	public void VipScreenShowsThePriceAndRefusesAnUnpaidSubscription()
	{
		Game game = new Game();
		game.Click("vip_Btn");
		Assert.Contains("subscriptionButton_Text: $4.99/week", Host.Render());
		game.Click("subscribe_Btn");
		Assert.Contains("toastMessage_Txt: Purchase failed", Host.Render());
		Assert.False(InAppManager.HAS_SUBSCRIPTION);
		Assert.Equal(0, PlayerPrefs_Saves.LoadConsumables());
		// Escape closes the VIP screen within half a second and returns to the main menu.
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.5f);
		Assert.False(game.ui.vip_Gui.thisCanvas.enabled);
		Assert.Equal(WhichGuiIsOpen.CanQuit, game.ui.whichGuiIsOpen);
	}

	[Fact]
	public void EnableVipPays200GemsADayOnce()
	{
		Game game = new Game();
		// Bought two days ago, the subscription pays 3 × 200 = 600, one payment for each day
		// counted inclusively.
		PlayerPrefs_Saves.SaveSubscriptionPurchaseDate(DateTime.UtcNow.AddDays(-2));
		game.ui.EnableVIP();
		// A second call the same day pays nothing more.
		game.ui.EnableVIP();
		Assert.Equal(600, PlayerPrefs_Saves.LoadConsumables());
		// Disabling and enabling again does not pay the same days twice.
		game.ui.DisableVIP();
		game.ui.EnableVIP();
		Assert.Equal(600, PlayerPrefs_Saves.LoadConsumables());

		// on iOS the days count up to the subscription's expiry
		game = new Game(ui => ui.packagesManager.whichStore = App_Stores.IOS);
		// Counting stops at the expiry: from nine days ago to two days ago is 8 days inclusive, 8
		// × 200 = 1600.
		PlayerPrefs_Saves.SaveSubscriptionPurchaseDate(DateTime.UtcNow.AddDays(-9));
		PlayerPrefs_Saves.SaveSubscriptionAppleExpirationDate(DateTime.UtcNow.AddDays(-2));
		game.ui.EnableVIP();
		Assert.Equal(1600, PlayerPrefs_Saves.LoadConsumables());
	}
}
