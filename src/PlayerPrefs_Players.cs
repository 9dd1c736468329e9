/*
 * On Awake, reads each boss's saved lock and sets its UI to match: a locked boss gets a
 * non-interactable toggle, a visible lock panel, a visible in-app shop button and the status
 * string locked.
 */
using UnityEngine;

// The bosses and their saved locks.
public class PlayerPrefs_Players : MonoBehaviour
{
	public Players_SetUp[] Players_SetUp;

	void Awake()
	{
		bool lockedPlayers = PlayerPrefs_Saves.LoadLockedPlayers();
		foreach (Players_SetUp player in Players_SetUp)
		{
			// When LockedPlayers is false, every boss is unlocked, whatever its own key holds.
			bool locked = lockedPlayers && IsLocked(player.columnName);
			player.status = locked ? "locked" : "unlocked";
			player.bossToggle.interactable = !locked;
			player.lock_Panel.SetActive(locked);
			player.bossInAppShop.gameObject.SetActive(locked);
		}
	}

	static bool IsLocked(string columnName)
	{
		switch (columnName)
		{
			case "Guard": return PlayerPrefs_Saves.LoadLockedGuard();
			case "FireDragon": return PlayerPrefs_Saves.LoadLockedFireDragon();
			case "Mage": return PlayerPrefs_Saves.LoadLockedMage();
			case "Rider": return PlayerPrefs_Saves.LoadLockedRider();
			default: return PlayerPrefs_Saves.LoadLockedIceDragon();
		}
	}
}
