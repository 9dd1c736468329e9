// Stand-in for the AdMob network: an ad is ready once requested; showing it writes to the log and a
// rewarded video then reports its reward.
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd() { loaded = true; }
		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			UnityEngine.Debug.Log("AdMob shows interstitial " + adUnitId);
		}
	}

	public class RewardBasedVideoAd
	{
		public event Action OnAdRewarded;
		string adUnitId;

		public void LoadAd(string adUnitId) { this.adUnitId = adUnitId; }
		public bool IsLoaded() { return adUnitId != null; }

		public void Show()
		{
			if (adUnitId == null)
				return;
			UnityEngine.Debug.Log("AdMob shows rewarded video " + adUnitId);
			adUnitId = null;
			OnAdRewarded?.Invoke();
		}
	}
}
