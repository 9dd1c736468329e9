using UnityEngine;

// Achievements and leaderboards, through the sign-in service.
public class AL_Manager : MonoBehaviour
{
	public Level_Manager level_Manager;
	public string leaderboardId = "levels_completed";

	public void Begin()
	{
		Social.localUser.Authenticate(success => { });
	}

	public void ShowAchievements()
	{
		if (Social.localUser.authenticated)
			Social.ShowAchievementsUI();
	}

	public void ShowLeaderboards()
	{
		if (Social.localUser.authenticated)
			Social.ShowLeaderboardUI();
	}

	// Reports the completed level count to the leaderboard.
	public void Synchronize()
	{
		if (Social.localUser.authenticated)
			Social.ReportScore(level_Manager.CountCompletedLevels(), leaderboardId, success => { });
	}
}
