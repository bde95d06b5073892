/*
 * Opens the Facebook scores or the Google Play Games leaderboard, depending on which flag is set,
 * then destroys the parent object. Clicked and EndClick behave the same.
 */
using UnityEngine;
using GooglePlayGames;

public class LeaderboardEntryButtons : MonoBehaviour {


	public bool fbButton;
	public bool googleButton;
	void Clicked()
	{
		if(fbButton)
		{
			FBHandler.ShowScores();

		}
		else if (googleButton)
		{
			((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(GameIds.LeaderboardId);
		}
		
		Destroy(transform.parent.gameObject);
	}

	void EndClick()
	{
		if(fbButton)
		{
			FBHandler.ShowScores();
			
		}
		else if (googleButton)
		{
			
			((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(GameIds.LeaderboardId);
			
		}
		
		Destroy(transform.parent.gameObject);
	}
}
