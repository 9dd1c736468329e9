/*
 * Starts the menu music in Start and plays one-shot clips for menu and troop actions on a second
 * source, so effects overlap the music without cutting it.
 */
using UnityEngine;

// The menus' music and sounds.
public class Audio_Manager : MonoBehaviour
{
	public AudioSource music_Source;
	public AudioSource sounds_Source;
	public float backgroundMusicVolume = 0.5f;
	public AudioClip menuClick;
	public AudioClip playerBuy;
	public AudioClip addTroop;
	public AudioClip removeTroop;
	public AudioClip failAddTroop;

	void Start()
	{
		music_Source.Play();
	}

	public void MenuClick() { sounds_Source.PlayOneShot(menuClick); }
	public void PlayerBuy() { sounds_Source.PlayOneShot(playerBuy); }
	public void AddTroop() { sounds_Source.PlayOneShot(addTroop); }
	public void RemoveTroop() { sounds_Source.PlayOneShot(removeTroop); }
	public void FailAddTroop() { sounds_Source.PlayOneShot(failAddTroop); }

	public void SetBackGroundMusicVolume(float volume)
	{
		music_Source.volume = volume;
	}

	public void SetAudioListenerVolume(float volume)
	{
		// AudioListener.volume is global, so this scales every source, battle audio included,
		// while SetBackGroundMusicVolume changes only the music.
		AudioListener.volume = volume;
	}
}
