/*
 * Sends level_won and level_lost analytics events through Unity Analytics, each with the level as
 * its only parameter.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

// The game's analytics events.
public static class CustomEventsManager
{
	public static void Send_LevelWon(string level)
	{
		Analytics.CustomEvent("level_won", new Dictionary<string, object> { { "level", level } });
	}

	public static void Send_LevelLost(string level)
	{
		Analytics.CustomEvent("level_lost", new Dictionary<string, object> { { "level", level } });
	}
}
