/*
 * Connects store products to game unlocks. Start builds a table from product id to unlock action,
 * registers every product with its type and price in AppStore, sends the localized prices to the
 * shop UI and checks for a VIP subscription receipt. Each Purchase method passes its id to
 * AppStore; on a paid result it runs that product's action and refreshes the consumables texts.
 * Restoring runs the action of every returned product. HAS_SUBSCRIPTION is static, so other code
 * can read it without a reference to this component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

// In-app purchases through the app store.
public class InAppManager : MonoBehaviour
{
	/// <summary>
	/// Set from the stored receipt in Start and set to true by Subscribe; nothing here clears it.
	/// </summary>
	public static bool HAS_SUBSCRIPTION;
	public Ui_Manager ui_Manager;

	const string gempack_2500 = "gempack_2500";
	const string gempack_7000 = "gempack_7000";
	const string gempack_15000 = "gempack_15000";
	const string noAds = "no_ads";
	const string guard = "unlock_guard";
	const string fireDragon = "unlock_firedragon";
	const string mage = "unlock_mage";
	const string rider = "unlock_rider";
	const string iceDragon = "unlock_icedragon";
	const string combo_Guard_FireDragon = "combo_guard_firedragon";
	const string combo_Mage_IceDragon = "combo_mage_icedragon";
	const string combo_Guard_FireDragon_Mage_IceDragon = "combo_guard_firedragon_mage_icedragon";
	const string combo_All = "combo_guard_firedragon_mage_icedragon_rider";
	const string vipSubscription = "vip_weekly";

	/// <summary>
	/// Built in Start. Purchase and RestorePurchases index it by product id, so every id the store
	/// can return needs an entry, or the lookup throws KeyNotFoundException.
	/// </summary>
	Dictionary<string, Action> unlocks;

	void Start()
	{
		unlocks = new Dictionary<string, Action>
		{
			{ gempack_2500, () => ui_Manager.UnlockGems(2500, true) },
			{ gempack_7000, () => ui_Manager.UnlockGems(7000, true) },
			{ gempack_15000, () => ui_Manager.UnlockGems(15000, true) },
			{ noAds, () => ui_Manager.UnlockNoAds(true) },
			{ guard, () => ui_Manager.UnlockGuard(true) },
			{ fireDragon, () => ui_Manager.UnlockFireDragon(true) },
			{ mage, () => ui_Manager.UnlockMage(true) },
			{ rider, () => ui_Manager.UnlockRider(true) },
			{ iceDragon, () => ui_Manager.UnlockIceDragon(true) },
			{ combo_Guard_FireDragon, () => ui_Manager.Unlock_Guard_FireDragon(true) },
			{ combo_Mage_IceDragon, () => ui_Manager.Unlock_Mage_IceDragon(true) },
			{ combo_Guard_FireDragon_Mage_IceDragon, () => ui_Manager.Unlock_Guard_FireDragon_Mage_IceDragon(true) },
			{ combo_All, () => ui_Manager.Unlock_Guard_FireDragon_Mage_IceDragon_Rider(true) },
			{ vipSubscription, Subscribe },
		};
		// Registered after the table exists and before any price is read, because Price asks
		// AppStore for each product by id.
		AppStore.Initialize(new (string, ProductType, decimal)[]
		{
			(gempack_2500, ProductType.Consumable, 1.99m),
			(gempack_7000, ProductType.Consumable, 4.99m),
			(gempack_15000, ProductType.Consumable, 9.99m),
			(noAds, ProductType.NonConsumable, 2.99m),
			(guard, ProductType.NonConsumable, 1.99m),
			(fireDragon, ProductType.NonConsumable, 1.99m),
			(mage, ProductType.NonConsumable, 1.99m),
			(rider, ProductType.NonConsumable, 1.99m),
			(iceDragon, ProductType.NonConsumable, 1.99m),
			(combo_Guard_FireDragon, ProductType.NonConsumable, 2.99m),
			(combo_Mage_IceDragon, ProductType.NonConsumable, 2.99m),
			(combo_Guard_FireDragon_Mage_IceDragon, ProductType.NonConsumable, 4.99m),
			(combo_All, ProductType.NonConsumable, 5.99m),
			(vipSubscription, ProductType.Subscription, 4.99m),
		});

		ui_Manager.SetInAppPrice_Gempack_2500(Price(gempack_2500));
		ui_Manager.SetInAppPrice_Gempack_7000(Price(gempack_7000));
		ui_Manager.SetInAppPrice_Gempack_15000(Price(gempack_15000));
		ui_Manager.SetInAppPrice_NoAds(Price(noAds));
		ui_Manager.SetInAppPrice_Guard(Price(guard));
		ui_Manager.SetInAppPrice_FireDragon(Price(fireDragon));
		ui_Manager.SetInAppPrice_Mage(Price(mage));
		ui_Manager.SetInAppPrice_Rider(Price(rider));
		ui_Manager.SetInAppPrice_IceDragon(Price(iceDragon));
		ui_Manager.SetInAppPrice_Combo_GuardFireDragon(Price(combo_Guard_FireDragon));
		ui_Manager.SetInAppPrice_Combo_MageIceDragon(Price(combo_Mage_IceDragon));
		ui_Manager.SetInAppPrice_Combo_GuardFireDragonMageIceDragon(Price(combo_Guard_FireDragon_Mage_IceDragon));
		ui_Manager.SetInAppPrice_Combo_GuardFireDragonMageIceDragonRider(Price(combo_All));
		ui_Manager.SetupSubscriptionPrice(Price(vipSubscription));

		// the store keeps the receipt of a running subscription
		HAS_SUBSCRIPTION = AppStore.HasReceipt(vipSubscription);
		// The receipt is checked only after registration, and EnableVIP is called only when a
		// receipt is found.
		if (HAS_SUBSCRIPTION)
			ui_Manager.EnableVIP();
	}

	static string Price(string id)
	{
		// Returns the store's localized price text, not the decimal given at registration.
		return AppStore.GetProduct(id).localizedPriceString;
	}

	void Purchase(string id)
	{
		// The callback receives the product and a paid flag; a failed purchase unlocks nothing and
		// only shows a toast.
		AppStore.Purchase(id, (product, paid) =>
		{
			if (paid)
			{
				unlocks[id]();
				ui_Manager.SetConsumablesTexts();
			}
			else
				ui_Manager.OpenToast("Purchase failed");
		});
	}

	public void PurchaseGempack_2500() { Purchase(gempack_2500); }
	public void PurchaseGempack_7000() { Purchase(gempack_7000); }
	public void PurchaseGempack_15000() { Purchase(gempack_15000); }
	public void PurchaseNoAds() { Purchase(noAds); }
	public void Purchase_Guard() { Purchase(guard); }
	public void Purchase_FireDragon() { Purchase(fireDragon); }
	public void Purchase_Mage() { Purchase(mage); }
	public void Purchase_Rider() { Purchase(rider); }
	public void Purchase_IceDragon() { Purchase(iceDragon); }
	public void PurchaseCombo_Guard_FireDragon() { Purchase(combo_Guard_FireDragon); }
	public void PurchaseCombo_Mage_IceDragon() { Purchase(combo_Mage_IceDragon); }
	public void PurchaseCombo_Guard_FireDragon_Mage_IceDragon() { Purchase(combo_Guard_FireDragon_Mage_IceDragon); }
	public void PurchaseCombo_Guard_FireDragon_Mage_IceDragon_Rider() { Purchase(combo_All); }
	public void PurchaseSubscription() { Purchase(vipSubscription); }

	void Subscribe()
	{
		// Records the purchase time in UTC, zero collected days and an expiry seven days later,
		// e.g. Monday 10:00 UTC expires the following Monday 10:00 UTC; PlayerPrefs.Save then
		// writes all three at once.
		HAS_SUBSCRIPTION = true;
		PlayerPrefs_Saves.SaveSubscriptionPurchaseDate(DateTime.Now.ToUniversalTime());
		PlayerPrefs_Saves.SaveSubscriptionCollectedDays(0);
		PlayerPrefs_Saves.SaveSubscriptionAppleExpirationDate(DateTime.Now.ToUniversalTime().AddDays(7));
		PlayerPrefs.Save();
		ui_Manager.EnableVIP();
	}

	public void RestorePurchases()
	{
		// Runs the unlock action again for every restored product, and the toast reports whether
		// the returned list was empty.
		AppStore.RestoreTransactions(products =>
		{
			foreach (Product product in products)
				unlocks[product.id]();
			ui_Manager.OpenToast(products.Count == 0 ? "Nothing to restore" : "Purchases restored");
		});
	}
}
