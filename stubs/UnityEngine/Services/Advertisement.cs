// Stand-in for the Unity Ads network: an ad is ready once requested; showing it writes to the log and a
// rewarded ad then reports that it finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static readonly HashSet<string> loaded = new HashSet<string>();

		public static void Load(string placementId)
		{
			loaded.Add(placementId);
		}

		public static bool IsReady(string placementId)
		{
			return loaded.Contains(placementId);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			if (!loaded.Remove(placementId))
			{
				options.resultCallback?.Invoke(ShowResult.Failed);
				return;
			}
			Debug.Log("Unity Ads shows " + placementId);
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
