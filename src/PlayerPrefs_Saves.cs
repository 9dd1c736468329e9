/*
 * Keeps the player's progress as PlayerPrefs keys, with one getter and one setter per value: flags
 * are stored as the ints 1 and 0, dates as invariant round-trip strings, and counts as ints. Every
 * getter supplies a default for a key that was never written, so a fresh install starts with no
 * gems, every boss locked, ads allowed, both social rewards still open and year-2000 dates. Most
 * setters overwrite the stored value, while SaveConsumables, SaveLevelsCompleted and
 * SaveMultiplayerWins derive the new value from the current one.
 */
using System;
using System.Globalization;
using UnityEngine;

// The player's progress, kept in PlayerPrefs.
public static class PlayerPrefs_Saves
{
	static bool LoadBool(string key, bool defaultValue)
	{
		// Any stored int other than 1 reads as false, and a missing key falls back to
		// defaultValue.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	static void SaveBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	static DateTime LoadDate(string key)
	{
		// A missing key parses the fixed year-2000 default; RoundtripKind keeps the Kind that
		// SaveDate wrote, so a UTC date saved with a trailing Z loads back as UTC.
		return DateTime.Parse(PlayerPrefs.GetString(key, "2000-01-01T00:00:00"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
	}

	static void SaveDate(string key, DateTime date)
	{
		PlayerPrefs.SetString(key, date.ToString("o", CultureInfo.InvariantCulture));
	}

	// gems
	public static int LoadConsumables() { return PlayerPrefs.GetInt("Consumables", 0); }
	/// <summary>
	/// Adds to the balance instead of replacing it: with 300 stored, SaveConsumables(-120) leaves
	/// 180.
	/// </summary>
	public static void SaveConsumables(int amount) { PlayerPrefs.SetInt("Consumables", LoadConsumables() + amount); }

	// ads
	public static bool LoadCanShowAds() { return LoadBool("CanShowAds", true); }
	public static void SaveCanShowAds(bool state) { SaveBool("CanShowAds", state); }

	// bosses
	public static bool LoadLockedPlayers() { return LoadBool("LockedPlayers", true); }
	public static void SaveLockedPlayers(bool state) { SaveBool("LockedPlayers", state); }
	public static bool LoadLockedGuard() { return LoadBool("LockedGuard", true); }
	public static void SaveLockedGuard(bool state) { SaveBool("LockedGuard", state); }
	public static bool LoadLockedFireDragon() { return LoadBool("LockedFireDragon", true); }
	public static void SaveLockedFireDragon(bool state) { SaveBool("LockedFireDragon", state); }
	public static bool LoadLockedMage() { return LoadBool("LockedMage", true); }
	public static void SaveLockedMage(bool state) { SaveBool("LockedMage", state); }
	public static bool LoadLockedRider() { return LoadBool("LockedRider", true); }
	public static void SaveLockedRider(bool state) { SaveBool("LockedRider", state); }
	public static bool LoadLockedIceDragon() { return LoadBool("LockedIceDragon", true); }
	public static void SaveLockedIceDragon(bool state) { SaveBool("LockedIceDragon", state); }

	// social rewards: true while the reward is still there
	public static bool LoadFacebookReward() { return LoadBool("FacebookReward", true); }
	public static void SaveFacebookReward(bool state) { SaveBool("FacebookReward", state); }
	public static bool LoadTwitterReward() { return LoadBool("TwitterReward", true); }
	public static void SaveTwitterReward(bool state) { SaveBool("TwitterReward", state); }

	// campaign: the count of completed levels only grows, so replaying an earlier level keeps it
	public static int LoadLevelsCompleted() { return PlayerPrefs.GetInt("LevelsCompleted", 0); }
	/// <summary>
	/// With 5 stored, saving 3 keeps 5 and saving 7 stores 7.
	/// </summary>
	public static void SaveLevelsCompleted(int count) { PlayerPrefs.SetInt("LevelsCompleted", Math.Max(count, LoadLevelsCompleted())); }

	// multiplayer
	public static int LoadMultiplayerWins() { return PlayerPrefs.GetInt("MultiplayerWins", 0); }
	/// <summary>
	/// Takes no argument, and each call adds one win.
	/// </summary>
	public static void SaveMultiplayerWins() { PlayerPrefs.SetInt("MultiplayerWins", LoadMultiplayerWins() + 1); }
	public static string LoadUsername() { return PlayerPrefs.GetString("Username", string.Empty); }
	public static void SaveUserName(string name) { PlayerPrefs.SetString("Username", name); }
	/// <summary>
	/// Returns a string, not a DateTime: either the stored date reparsed and written back in
	/// round-trip form, or the year-2000 default in that form when no date was saved.
	/// </summary>
	public static string LoadDailyReferenceTime() { return LoadDate("DailyReferenceTime").ToString("o", CultureInfo.InvariantCulture); }
	public static void SaveDailyReferenceTime(DateTime date) { SaveDate("DailyReferenceTime", date); }
	public static int LoadDailyWinsMultiplayer() { return PlayerPrefs.GetInt("DailyWinsMultiplayer", 0); }
	public static void SaveDailyWinsMultiplayer(int wins) { PlayerPrefs.SetInt("DailyWinsMultiplayer", wins); }

	// VIP
	public static void SaveLastDayOpen(DateTime date) { SaveDate("LastDayOpen", date); }
	public static DateTime LoadSubscriptionPurchaseDate() { return LoadDate("SubscriptionPurchaseDate"); }
	public static void SaveSubscriptionPurchaseDate(DateTime date) { SaveDate("SubscriptionPurchaseDate", date); }
	public static DateTime LoadSubscriptionAppleExpirationDate() { return LoadDate("SubscriptionAppleExpirationDate"); }
	public static void SaveSubscriptionAppleExpirationDate(DateTime date) { SaveDate("SubscriptionAppleExpirationDate", date); }
	public static int LoadSubscriptionCollectedDays() { return PlayerPrefs.GetInt("SubscriptionCollectedDays", 0); }
	public static void SaveSubscriptionCollectedDays(int days) { PlayerPrefs.SetInt("SubscriptionCollectedDays", days); }
}
