/*
 * Runs the shop's gem purchases: choosing a locked boss opens the buy panel with its price, and
 * confirming spends the gems and unlocks that boss through Ui_Manager. chosenBoss carries the
 * choice from ChooseBoss to Buy, so bossPrices, the button array and Players_SetUp must share one
 * order. Start also shows each social reward button only while its reward is still unclaimed.
 */
using UnityEngine;
using UnityEngine.UI;

// The shop: bosses bought with gems, and the social rewards.
public class Shop_Manager : MonoBehaviour
{
	public Ui_Manager ui_Manager;
	public Shop_Gui shop_Gui;
	public PlayerPrefs_Players playerPrefs_Players;
	// the gem price of each boss, in the order of Players_SetUp
	public int[] bossPrices;
	int chosenBoss;

	void Start()
	{
		Button[] bossButtons = { shop_Gui.guard_Btn, shop_Gui.fireDragon_Btn, shop_Gui.mage_Btn, shop_Gui.rider_Btn, shop_Gui.iceDragon_Btn };
		for (int i = 0; i < bossButtons.Length; i++)
		{
			// A fresh copy on each pass, so each lambda keeps its own index rather than the loop's
			// final value.
			int boss = i;
			bossButtons[i].onClick.AddListener(() => ChooseBoss(boss));
		}
		shop_Gui.buy_Btn.onClick.AddListener(Buy);
		shop_Gui.closeBuy_Btn.onClick.AddListener(() => shop_Gui.buyPanel.SetActive(false));
		shop_Gui.buyPanel.SetActive(false);

		shop_Gui.facebookReward_Btn.gameObject.SetActive(PlayerPrefs_Saves.LoadFacebookReward());
		shop_Gui.twitterReward_Btn.gameObject.SetActive(PlayerPrefs_Saves.LoadTwitterReward());
	}

	// Each boss's in-app button shows only while that boss is locked.
	public void CheckIfBossIsLocked()
	{
		foreach (Players_SetUp player in playerPrefs_Players.Players_SetUp)
			player.bossInAppShop.gameObject.SetActive(player.status != "unlocked");
	}

	void ChooseBoss(int boss)
	{
		if (playerPrefs_Players.Players_SetUp[boss].status == "unlocked")
			return;
		chosenBoss = boss;
		shop_Gui.price_Txt.text = "" + bossPrices[boss];
		shop_Gui.buyPanel.SetActive(true);
	}

	void Buy()
	{
		int price = bossPrices[chosenBoss];
		if (PlayerPrefs_Saves.LoadConsumables() < price)
		{
			ui_Manager.FailBuy(shop_Gui.price_Img);
			return;
		}
		// Passes a negative delta: with 300 gems and a price of 120, 180 remain.
		PlayerPrefs_Saves.SaveConsumables(-price);
		switch (playerPrefs_Players.Players_SetUp[chosenBoss].columnName)
		{
			case "Guard": ui_Manager.UnlockGuard(true); break;
			case "FireDragon": ui_Manager.UnlockFireDragon(true); break;
			case "Mage": ui_Manager.UnlockMage(true); break;
			case "Rider": ui_Manager.UnlockRider(true); break;
			default: ui_Manager.UnlockIceDragon(true); break;
		}
		ui_Manager.SetConsumablesTexts();
	}
}
