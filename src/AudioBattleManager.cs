/*
 * Mutes, unmutes and stops the looping battle track; unmuting also restarts the track if it had
 * stopped.
 */
using UnityEngine;

// The battle's sound.
public class AudioBattleManager : MonoBehaviour
{
	public AudioSource battle_Source;

	public void MuteAudio()
	{
		battle_Source.mute = true;
	}

	public void UnmuteAudio()
	{
		battle_Source.mute = false;
		if (!battle_Source.isPlaying)
			battle_Source.Play();
	}

	public void StopAudio_Battle()
	{
		battle_Source.Stop();
	}
}
