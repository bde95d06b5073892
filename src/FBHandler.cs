/*
 * Connects the game to Facebook: it starts the SDK, logs the player in, keeps their best endless
 * score posted to the app's score list, and builds a sorted leaderboard with profile pictures.
 * After init or login, the player's id is fetched, and a flag saved per user in PlayerPrefs
 * decides whether the local score is posted at once or first compared with the online one. Showing
 * the leaderboard runs as a chain of callbacks: fetch the scores, sort them, fetch missing
 * pictures one at a time, then hand off to the FBLeaderBoard component. The callbacks share static
 * state (ApiQuery, lastUID, userIndex), so these chains rely on one request being in flight at a
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using System;
using Facebook;
using System.Linq;

public static class FBHandler {
	private static string _appID = "YOUR_FACEBOOK_APP_ID";
	private static string status = "Ready";
	/// <summary>
	/// 1 means a score post is still owed, because the player was not logged in when PostScore ran;
	/// 0 means the post was sent. Saved per user under userId + "_" + offlineUpdateString.
	/// </summary>
	private static int offlineUpdate = 1;
	private static string offlineUpdateString = "FB_OfflineScoreUpdate";
	private static string userId = string.Empty;

	private static bool isInit = false;
	private static string lastResponse = string.Empty;


	private static Texture2D lastResponseTexture;

	public static string FriendSelectorTitle = string.Empty;

	public static string FriendSelectorMessage = "Derp";

	/// <summary>
	/// JSON array text passed as-is as the filters argument of the friend-selector request.
	/// </summary>
	public static string FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";

	public static string FriendSelectorData = "{}";

	public static string FriendSelectorExcludeIds = string.Empty;

	public static string FriendSelectorMax = string.Empty;

	public static string DirectRequestTitle = string.Empty;
	public static string DirectRequestMessage = "Herp";
	public static string DirectRequestTo = string.Empty;

	public static string FeedToId = string.Empty;
	public static string FeedLink = string.Empty;
	public static string FeedLinkName = string.Empty;
	public static string FeedLinkCaption = string.Empty;
	public static string FeedLinkDescription = string.Empty;
	public static string FeedPicture = string.Empty;
	public static string FeedMediaSource = string.Empty;
	public static string FeedActionName = string.Empty;
	public static string FeedActionLink = string.Empty;
	public static string FeedReference = string.Empty;
	public static bool IncludeFeedProperties = false;
	private static Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();

	public static string PayProduct = string.Empty;

	public static string ApiQuery = string.Empty;

	public static float PlayerLevel = 1;

	public static string Width = "800";
	public static string Height = "600";
	public static bool CenterHorizontal = true;
	public static bool CenterVertical = false;
	public static string Top = "10";
	public static string Left = "10";

	/// <summary>
	/// Leaderboard entries sorted by descending "score"; each entry also has a "user" dictionary
	/// whose "id" keys _playersPictures.
	/// </summary>
	public static List<Dictionary<string, object>> _playersScores = new List<Dictionary<string, object>>();
	/// <summary>
	/// Cache of profile pictures by user id; an entry can hold null if its fetch failed, and such
	/// an id is not fetched again.
	/// </summary>
	public static Dictionary<string, Texture2D> _playersPictures = new Dictionary<string, Texture2D>();
	
	/// <summary>
	/// Position in _playersScores of the next entry whose picture getNextPicture checks.
	/// </summary>
	private static int userIndex = 0;

	/// <summary>
	/// Id of the picture request in flight, read by PictureCallback because the response does not
	/// carry it.
	/// </summary>
	private static string lastUID = string.Empty;

	public static void CallFBInit() {
      FB.Init(OnInitComplete, OnHideUnity);
    }

	private static void OnInitComplete() {
	    isInit = true;
        // A session that is already logged in skips the login dialog, so the user fetch starts
        // here as well as in LoginCallback.
        if (FB.IsLoggedIn) {
        	FB.API("/me?fields=name", Facebook.HttpMethod.GET, UserCallBack);
        }
	}

	private static void OnHideUnity(bool isGameShown) {
	}

    /// <summary>
    /// Reads "id" from the /me response, then settles the score: a pending flag (or no saved flag,
    /// default 1) posts the local high score directly; otherwise the online scores are fetched and
    /// updateUserHighScore posts only if the local score is higher.
    /// </summary>
    public static void UserCallBack(FBResult result)
    {
        Dictionary<string, object> responseObject =
            Json.Deserialize(result.Text) as Dictionary<string, object>;
        if (responseObject == null) return;
        userId = responseObject["id"].ToString();
        offlineUpdate = PlayerPrefs.GetInt(userId + "_" + offlineUpdateString, 1);
        if (offlineUpdate == 1)
        {
            PostScore(GameManager.getEndlessHighScore());
        }
        else
        {
            GetScores(updateUserHighScore);
        }
    }
    
	public static void CallFBLogin() {
      FB.Login("email,publish_actions", LoginCallback);
    }

    /// <summary>
    /// Both an error and a closed dialog without login show the same retry message; only a real
    /// login goes on to the /me request and UserCallBack.
    /// </summary>
    private static void LoginCallback(FBResult result) {
		if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
            GameManager.PopUpMessage("Error Logging In! NL Please Try Again!");
        }
        else if (!FB.IsLoggedIn)
        {
            lastResponse = "Login cancelled by Player";
            GameManager.PopUpMessage("Error Logging In! NL Please Try Again!");
        }
        else
        {
            FB.API("/me?fields=name", Facebook.HttpMethod.GET, UserCallBack);
            lastResponse = "Login was successful!";
        }
    }

	public static void CallFBLogout() {
      FB.Logout();
    }

	private static void CallFBPublishInstall() {
      FB.PublishInstall(PublishComplete);
    }

    private static void PublishComplete(FBResult result) {
    }

	private static void CallAppRequestAsFriendSelector() {
		// Stays null when FriendSelectorMax is empty or not a number, e.g. "5" gives 5 but "abc"
		// gives null, with the parse message kept in status.
		int? maxRecipients = null;
		if (FriendSelectorMax != string.Empty) {
			try {
				maxRecipients = Int32.Parse(FriendSelectorMax);
			} catch(Exception e) {
				status = e.Message;
			}
		}
		// Comma-separated ids, e.g. "1,2" becomes two entries; an empty string passes null so
		// nobody is excluded.
		string[] excludeIds = FriendSelectorExcludeIds == string.Empty ? null : FriendSelectorExcludeIds.Split(',');

      FB.AppRequest(
        FriendSelectorMessage,
        null,
        FriendSelectorFilters,
        excludeIds,
        maxRecipients,
        FriendSelectorData,
        FriendSelectorTitle,
        Callback);
    }

	private static void CallAppRequestAsDirectRequest() {
		// A direct request needs recipients, so an empty list throws before any SDK call.
		if (DirectRequestTo == string.Empty) {
			throw new ArgumentException("\"To Comma Ids\" must be specificed", "to");
		}
      FB.AppRequest(
        DirectRequestMessage,
        DirectRequestTo.Split(new char[] {','}),
        string.Empty,
        null,
        null,
        string.Empty,
        DirectRequestTitle,
        Callback);
    }

	private static void CallFBFeed() {
		Dictionary<string, string[]> feedProperties = null;
		// The properties dictionary is sent only when IncludeFeedProperties is set; otherwise null
		// is passed.
		if (IncludeFeedProperties) {
			feedProperties = FeedProperties;
		}
	  FB.Feed(
        toId: FeedToId,
        link: FeedLink,
        linkName: FeedLinkName,
        linkCaption: FeedLinkCaption,
        linkDescription: FeedLinkDescription,
        picture: FeedPicture,
        mediaSource: FeedMediaSource,
        actionName: FeedActionName,
        actionLink: FeedActionLink,
        reference: FeedReference,
        properties: feedProperties,
        callback: Callback
      );
    }

	private static void CallFBPay() {
	  FB.Canvas.Pay(PayProduct);
    }

	private static void CallFBAPI(string query) {
		ApiQuery = query;
      FB.API(ApiQuery, Facebook.HttpMethod.GET, Callback);
    }

	private static void CallFBGetDeepLink() {
      FB.GetDeepLink(Callback);
    }

	/// <summary>
	/// Logs the current PlayerLevel as the event value and then raises it, so calls log 1, 2, 3 and
	/// so on.
	/// </summary>
	public static void CallAppEventLogEvent() {
		Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData["fb_level"] = "Player Level";
	  	FB.AppEvents.LogEvent(
        "fb_mobile_level_achieved",
        PlayerLevel,
        eventData);
		
		 PlayerLevel++;
	}

	/// <summary>
	/// Unparsable inputs fall back to 800 by 600 and to a 0 top or left offset; the offset fields
	/// default to "10".
	/// </summary>
	public static void CallCanvasSetResolution() {
		int intWidth;
		if (!Int32.TryParse(Width, out intWidth)) {
			intWidth = 800;
		}
		int intHeight;
		if (!Int32.TryParse(Height, out intHeight)) {
			intHeight = 600;
		}
		float floatTop;
		if (!Single.TryParse(Top, out floatTop)) {
			floatTop = 0f;
		}
		float floatLeft;
		if (!Single.TryParse(Left, out floatLeft)) {
			floatLeft = 0f;
		}

		// Each axis is either centered or set by its offset; with the defaults (horizontal on,
		// vertical off) this picks Top(10) with horizontal centering.
		if (CenterHorizontal && CenterVertical) {
		  FB.Canvas.SetResolution(
				intWidth,
				intHeight,
				false,
				0,
				FBScreen.CenterVertical(),
				FBScreen.CenterHorizontal()
			);
		} else if (CenterHorizontal) {
		  FB.Canvas.SetResolution(
				intWidth,
				intHeight,
				false,
				0,
				FBScreen.Top(floatTop),
				FBScreen.CenterHorizontal()
			);
		} else if (CenterVertical) {
		  FB.Canvas.SetResolution(
				intWidth,
				intHeight,
				false,
				0,
				FBScreen.CenterVertical(),
				FBScreen.Left(floatLeft)
			);
		} else {
		  FB.Canvas.SetResolution(
				intWidth,
				intHeight,
				false,
				0,
				FBScreen.Top(floatTop),
				FBScreen.Left(floatLeft)
			);
		}
	}

	/// <summary>
	/// Shared handler for the generic calls: it stores the error, the text body, or for picture
	/// queries the texture.
	/// </summary>
	private static void Callback(FBResult result) {
		lastResponseTexture = null;

		if (!string.IsNullOrEmpty(result.Error)) {
			lastResponse = "Error Response:\n" + result.Error;
		} else if (!ApiQuery.Contains("/picture")) {
			lastResponse = "Success Response:\n" + result.Text;
		} else {
			lastResponseTexture = result.Texture;
			lastResponse = "Success Response:\n";
		}
	}

	private static IEnumerator TakeScreenshot() {
        // Waiting for the end of the frame lets rendering finish, so ReadPixels captures the
        // complete image.
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
        wwwForm.AddField("message", "herp derp.  I did a thing!  Did I do this right?");

    	FB.API("me/photos", Facebook.HttpMethod.POST, Callback, wwwForm);
	}

	/// <summary>
	/// Posts only when logged in; otherwise it marks the score as owed so UserCallBack posts it
	/// after the next login.
	/// </summary>
	public static void PostScore(int score) {
		if (FB.IsLoggedIn) {
			Dictionary<string, string> scoreData = new Dictionary<string, string>();
			scoreData.Add("score", score.ToString());
      		FB.API("/me/scores", Facebook.HttpMethod.POST, Callback, scoreData);
			// The flag is cleared as soon as the request is sent; Callback's result does not
			// change it.
			offlineUpdate = 0;
		}
		else
		{
	        offlineUpdate = 1;
		}
		// Before UserCallBack has set userId, the key starts with just "_".
		PlayerPrefs.SetInt(userId + "_" + offlineUpdateString, offlineUpdate);
        PlayerPrefs.Save();
	}

	/// <summary>
	/// Fetches every score for the app; the caller's delegate handles the reply.
	/// </summary>
	public static void GetScores(FacebookDelegate callback)
	{
		FB.API("/" + _appID + "/scores?fields=score", Facebook.HttpMethod.GET, callback);
	}

	public static void ShowScores()
	{
		FB.API("/" + _appID + "/scores?fields=score", Facebook.HttpMethod.GET, showScoreRetrived);
	}

    /// <summary>
    /// Finds the entry whose user id equals the logged-in id and posts the local high score if the
    /// online one is lower, e.g. online 120 and local 150 posts 150. A missing entry or an
    /// unparsable score posts nothing.
    /// </summary>
    public static void updateUserHighScore(FBResult result)
    {
        Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
        if (dict == null) return;
        List<object> scoresList = dict["data"] as List<object>;
        var scores = new List<Dictionary<string, object>>();
        foreach (var score in scoresList)
        {
            var scoreDictionary = (Dictionary<string, object>)score;
            if (((Dictionary<string, object>)scoreDictionary["user"])["id"].ToString().Equals(FB.UserId))
            {
                int scoreInt;
                bool res = Int32.TryParse(scoreDictionary["score"].ToString(), out scoreInt);
                if (res && scoreInt < GameManager.getEndlessHighScore())
                {
                    PostScore(GameManager.getEndlessHighScore());
                }
            }
        }   
    }

    public static void scoreRetrived(FBResult result)
    {
        Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
        if (dict == null) return;
        List<object> scoresList = dict["data"] as List<object>;
        var scores = new List<Dictionary<string, object>>();
        foreach(var score in scoresList)
        {
            var scoreDictionary = (Dictionary<string, object>)score;
            scores.Add(scoreDictionary);
        }
        
    }

	/// <summary>
	/// Turns the response's "data" array into entries, replaces _playersScores, and starts the
	/// picture chain that ends by showing the leaderboard.
	/// </summary>
	public static void showScoreRetrived(FBResult result)
	{
		Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		if (dict == null) return;
        List<object> scoresList = dict["data"] as List<object>;
        var scores = new List<Dictionary<string, object>>();
        foreach(var score in scoresList)
        {
            var scoreDictionary = (Dictionary<string, object>)score;
            scores.Add(scoreDictionary);
        }
		
		_playersScores.Clear();
		// Entries are ordered by their raw "score" values as parsed from JSON, highest first.
		_playersScores = scores.OrderByDescending(go=>go["score"]).ToList();

		// for each usre in scores, get their picture...
		getUsersPictures();
	}

	/// <summary>
	/// Restarts the walk from the first entry; pictures already cached are kept.
	/// </summary>
	public static void getUsersPictures()
	{
		userIndex = 0;
		getNextPicture();
	}
	
	/// <summary>
	/// Requests at most one picture per call; the next step comes from PictureCallback, or from
	/// itself when the id is already cached. Once past the last entry it shows the leaderboard.
	/// </summary>
	private static void getNextPicture()
	{
		if (userIndex < _playersScores.Count)
		{
			var score = _playersScores.ElementAt(userIndex);
			userIndex++;
			string uid = ((Dictionary<string, object>)score["user"])["id"].ToString();
			if (!_playersPictures.ContainsKey(uid))
			{
				GetPictureById(uid);
			}
			else
			{
				// A cached id moves straight to the next entry without any request.
				getNextPicture();
			}
		}
		else
		{
			// load scores
			FinallySendToShowLeaderboard();
		}
	}
	
	/// <summary>
	/// lastUID and ApiQuery must be set before the request, because PictureCallback and Callback
	/// read them to identify the reply.
	/// </summary>
	private static void GetPictureById(string uid) {
		lastUID = uid;
		ApiQuery = "/" + uid + "/picture";
	  	FB.API(ApiQuery, Facebook.HttpMethod.GET, PictureCallback);
	}
	
	/// <summary>
	/// Runs the same way on success or failure, so one failed picture does not stop the chain.
	/// </summary>
	private static void PictureCallback(FBResult result)
	{
		lastResponseTexture = null;
		if (!string.IsNullOrEmpty(result.Error)) {
			lastResponse = "Error Response:\n" + result.Error;
		} else {
			lastResponseTexture = result.Texture;
			lastResponse = "Success Response:\n";
		}
		
		// The texture is stored even when null, and the id is then treated as cached.
		if (!_playersPictures.ContainsKey(lastUID))
			_playersPictures.Add(lastUID, lastResponseTexture);
		
		getNextPicture();
	}
	
	/// <summary>
	/// Expects a GameObject named "Scripts" with an FBLeaderBoard component and tells it to display
	/// the scores.
	/// </summary>
	public static void FinallySendToShowLeaderboard()
	{
		FBLeaderBoard fBLeaderBoard = GameObject.Find("Scripts").GetComponent<FBLeaderBoard>();
		fBLeaderBoard.showScores();
	}
}
