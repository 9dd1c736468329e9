/*
 * Wraps one AdMob interstitial and one rewarded video. Callers check whether an ad is loaded,
 * request a load, then show it. A finished rewarded video calls back into
 * Ui_Manager.RewardedCompleted.
 */
using GoogleMobileAds.Api;
using UnityEngine;

// AdMob: interstitials and rewarded videos.
public class Admob_Manager : MonoBehaviour
{
	public Ui_Manager ui_Manager;
	public string interstitialId = "admob-interstitial";
	public string rewardedVideoId = "admob-rewarded";
	InterstitialAd interstitial;
	RewardBasedVideoAd rewardedVideo = new RewardBasedVideoAd();

	void Awake()
	{
		interstitial = new InterstitialAd(interstitialId);
		// Subscribed once in Awake, so each reward event reaches the UI a single time.
		rewardedVideo.OnAdRewarded += HandleRewarded;
	}

	void HandleRewarded()
	{
		ui_Manager.RewardedCompleted();
	}

	public bool HasInterstitial()
	{
		return interstitial.IsLoaded();
	}

	public void RequestInterstitial()
	{
		interstitial.LoadAd();
	}

	public void ShowInterstitial()
	{
		interstitial.Show();
	}

	public bool HasRewardBasedVideo()
	{
		return rewardedVideo.IsLoaded();
	}

	public void RequestRewardBasedVideo()
	{
		rewardedVideo.LoadAd(rewardedVideoId);
	}

	public void ShowRewardBasedVideo()
	{
		rewardedVideo.Show();
	}
}
