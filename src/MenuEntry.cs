/*
 * A menu button whose associatedLevel string picks its action: Google Play Games sign-in or
 * sign-out, Facebook login or logout, score posting, the leaderboard chooser, a score label, or
 * loading a scene. Menu and LevelsMenu send StartClick and EndClick. StartClick plays the sound
 * and shows the pressed sprite, and EndClick(true) dispatches on associatedLevel, which the
 * sign-in branches rewrite so one button toggles between log in and log out. Sign-in finishes in
 * the VerifyLogIn coroutine, which waits for authentication and then syncs cloud data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MenuEntry : MonoBehaviour {

	public string associatedLevel = "Scene01";
	public GameManager.LevelType userLevels;
	public bool endless;
	public Sprite normalSprite;
	public Sprite pressedSprite;

	private string mStatusText = "Ready.";
	bool mWaitingForAuth = false;
    bool mAuthentified = false;
    /// <summary>
    /// Highest score this instance has reported; it starts at 0, so a high score of 0 is never
    /// posted.
    /// </summary>
    int mHighestPostedScore = 0;

	TextMesh textM;
	SpriteRenderer ren;
	AudioManager audioManager;

	void Start() {
		this.ren = transform.Find("body").GetComponent<SpriteRenderer>();
		this.textM = gameObject.GetComponent<TextMesh>();
		this.audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();

		// LogIn and LogInFB buttons show Log Out and switch their action when the user is already
		// signed in.
		if(this.associatedLevel.CompareTo("LogIn") == 0) {
			if(this.Authenticated) {
				this.textM.text = "Log Out";
				this.associatedLevel = "LogOut";
			}
		}
		else if(this.associatedLevel.CompareTo("LogInFB") == 0){
			if(FB.IsLoggedIn) {
				this.textM.text = "Log Out";
				this.associatedLevel = "LogOutFB";
			}
		} 
		else if(this.associatedLevel.CompareTo("Score") == 0) {
			int score = PlayerPrefs.GetInt(GameManager.playerScoreString);
			this.textM.text = score.ToString();
		}
	}
	
	public void ShowLeaderboardUI() {
        if (Authenticated) {
            Social.ShowLeaderboardUI();
        }
    }
	
	public void PostToLeaderboard() {
		int score = GameManager.getEndlessHighScore();
        // Reports only when signed in and the endless high score beats the last value posted from
        // this button.
        if (Authenticated && score > mHighestPostedScore) {
            // post score to leaderboard
            Social.ReportScore(score, GameIds.LeaderboardId, didSucceed => {
            });
            mHighestPostedScore = score;
        }
	}

	public bool Authenticated {
        get {
            return Social.Active.localUser.authenticated;
        }
	}

	System.Collections.IEnumerator VerifyLogIn() {
		// Polls once a second until the authentication callback clears mWaitingForAuth, then acts
		// on its result.
		while(mWaitingForAuth) {
			yield return new WaitForSeconds(1.0f);
		}
		if(mAuthentified) {
			// A score recorded while offline is posted once and the flag cleared; cloud data is
			// then loaded and, once loading ends, merged through GameManager.
			if(GameManager.offlineUpdate == 1) {
				this.PostToLeaderboard();
				GameManager.offlineUpdate = 0;
			}
			this.textM.text = "Log Out";
			this.associatedLevel = "LogOut";
			GoogleCloudSave.sInstance.LoadFromCloud();
			while(GoogleCloudSave.sInstance.loading) {
				yield return new WaitForSeconds(1.0f);
			}
			GameManager.UpdateDataFromCloud();
		}
		else {
			this.textM.text = "Failed";
		}
	}

	void StartClick() {
		this.audioManager.PlayButtonSound();
		this.ren.sprite = pressedSprite;
	}

	void EndClick(bool complete) {
		this.ren.sprite = normalSprite;
		if(complete) {
			if(this.associatedLevel.CompareTo("LogIn") == 0) {
				if(!Social.localUser.authenticated) {
	                // The wait flag is set before Authenticate, so a callback that runs at once
	                // still leaves it cleared for the coroutine.
	                this.mWaitingForAuth = true;
	                this.mStatusText = "Authenticating...";
					this.textM.text = "Authenticating...";
	                Social.localUser.Authenticate((bool success) => {
	                    this.mWaitingForAuth = false;
	                    this.mStatusText = success ? "Successfully authenticated" : "Authentication failed.";
						this.mAuthentified = success;
					});
					Debug.Log("status=" + this.mStatusText);
					StartCoroutine("VerifyLogIn");
	            }
			}
			else if(this.associatedLevel.CompareTo("LogInFB") == 0){
				FBHandler.CallFBLogin();
				this.textM.text = "Log Out";
				this.associatedLevel = "LogOutFB";
			}
			else if(this.associatedLevel.CompareTo("LogOut") == 0) {
				((PlayGamesPlatform) Social.Active).SignOut();
				this.textM.text = "Sign In";
				this.associatedLevel = "LogIn";
			}
			else if(this.associatedLevel.CompareTo("LogOutFB") == 0){
				FBHandler.CallFBLogout();
				this.textM.text = "Sign In";
				this.associatedLevel = "LogInFB";
			}	
			else if(this.associatedLevel.CompareTo("Post") == 0) {
				if(Authenticated) {
					this.PostToLeaderboard();
				}
			}
			else if(this.associatedLevel.CompareTo("Fame") == 0) {
				// With both accounts the leaderboard chooser opens; with one account, that
				// account's leaderboard opens; with neither, a sign-in message appears.
				if(Authenticated && FB.IsLoggedIn) {
					GameManager.ChooseLeaderBoard();
				}
				else if(Authenticated) {
					((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(GameIds.LeaderboardId);
				}
				else if(FB.IsLoggedIn) {
					GameManager.PopUpLoadingMessage("Loading Scores");
					FBHandler.ShowScores();
				}
				else {
					GameManager.PopUpMessage("Sign In Needed!");
				}
			}
			else if(this.associatedLevel.CompareTo("Score") == 0) {
				
			}
			else {
				// Scene01 loads after a one-second camera fade, and other targets load at once;
				// both first copy this button's level type and endless flag into GameManager.
				if(associatedLevel.CompareTo("Scene01") == 0) {
					GameManager.levelType = this.userLevels;
					GameManager.endless = this.endless;
					CameraFade.StartAlphaFade(1.0f, false, 1.0f, 0.0f,() =>{GameManager.LoadLevel(associatedLevel, true);});
				}
				else {
					GameManager.levelType = this.userLevels;
					GameManager.endless = this.endless;
					GameManager.LoadLevel(associatedLevel, true);
				}
			}
		}
	}

	void InvokeLoadLevel(string associatedLevel) {
		GameManager.LoadLevel(associatedLevel, true);
	}
}
