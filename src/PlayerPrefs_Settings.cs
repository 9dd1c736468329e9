/*
 * Stores the sound and music switches as PlayerPrefs ints, where only 1 reads as on; both default
 * to on when never saved.
 */
using UnityEngine;

// The settings screen's choices, kept in PlayerPrefs.
public static class PlayerPrefs_Settings
{
	public static bool LoadSoundSetUp() { return PlayerPrefs.GetInt("Sound", 1) == 1; }
	public static void SaveSoundSetUp(bool state) { PlayerPrefs.SetInt("Sound", state ? 1 : 0); }
	public static bool LoadMusicSetUp() { return PlayerPrefs.GetInt("Music", 1) == 1; }
	public static void SaveMusicSetUp(bool state) { PlayerPrefs.SetInt("Music", state ? 1 : 0); }
}
