/*
 * Wraps Unity Ads for two placements: Start loads both, and each Show call reloads its placement
 * when the ad ends, so a later IsReady check can find one ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

// Unity Ads: interstitials and rewarded videos.
public class UnityAds_Manager : MonoBehaviour
{
	public Ui_Manager ui_Manager;
	public string interstitialPlacement = "video";
	public string rewardedPlacement = "rewardedVideo";

	void Start()
	{
		Advertisement.Load(interstitialPlacement);
		Advertisement.Load(rewardedPlacement);
	}

	public bool HasInterstitial()
	{
		return Advertisement.IsReady(interstitialPlacement);
	}

	public void ShowInterstitial()
	{
		Advertisement.Show(interstitialPlacement, new ShowOptions { resultCallback = result => Advertisement.Load(interstitialPlacement) });
	}

	public bool HasRewardedVideo()
	{
		return Advertisement.IsReady(rewardedPlacement);
	}

	public void ShowRewardAds()
	{
		Advertisement.Show(rewardedPlacement, new ShowOptions { resultCallback = HandleShowResult });
	}

	void HandleShowResult(ShowResult result)
	{
		// The reload comes first on every outcome; only a fully watched video grants the reward,
		// while a skipped or failed show does not.
		Advertisement.Load(rewardedPlacement);
		if (result == ShowResult.Finished)
			ui_Manager.RewardedCompleted();
	}
}
