using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// The game's shared state: progress kept in PlayerPrefs, the chosen pack and level, scene loads,
/// the yes/no questions, pop-ups, ads, analytics, purchases and the end of a game.
/// </summary>
public static class GameManager {
	// Level files and LE_UserBrick store roles and sprites as ints, so the order of these values is fixed.
	public enum BrickRole { Inactive, NoneSelected, Normal, Coin, ExtraPoints, DoubleSize, HalfSize, DoubleSpeed, HalfSpeed,
		InvisiblePlayer, Missile, BottomBlock, IBallSize, Explosion, ExplosionForce, Flame, Multiply, HardBrick, Indestructible,
		MagneticAtractive, MagneticRepulsive, RandomRole }
	public enum BrickSprite { Red, Green, Blue, Yellow, Orange, _Random, specificSprite }
	public enum MovingMode { Linear, Circle }
	public enum Difficulty { Easy, Medium, Hard }
	public enum LevelType { Normal, UserLevels, UserSubmitedLevels }
	public enum UserLevelsMode { Play, Edit, Delete }
	public enum BProduct { p_500Coins, p_1000Coins, p_Editor, p_NoAds }

	public const string levelsMenuSceneString = "LevelsMenu", levelSceneString = "Level", endLessSceneString = "EndLess",
		editorSceneString = "LevelEditor", worldsSceneString = "Scene01", mainSceneString = "MainMenu";
	public static string levelsPath = "Levels", userSubmittedPack = "Submitted", playerScoreString = "EndlessHighScore", version = "1.0";
	public static string LevelServer { get { return Environment.GetEnvironmentVariable("BRICKS_LEVEL_SERVER") ?? "http://localhost:8731"; } }
	public static float width = 9f, heigth = 24f, timeScaleOnLose = 0.3f;
	public static bool endless, _playing, SCREENSHOTMODE = false, ADMINISTRATOR = false;
	public static LevelType levelType;
	public static UserLevelsMode userLevelsMode;
	public static string choosenPack = "", choosenWorldOrder = "", choosenLevel = "";
	// Orders of the bought packs; GameProgress holds this same list object.
	public static List<string> packsUnlocked = new List<string>();

	const int packCost = 300, editorCost = 500, continueCost = 100, maxLives = 3;
	// Product ids of BProduct, in its order; the editor and no-ads ids are also their PlayerPrefs keys.
	static readonly string[] productIds = { "coins_500", "coins_1000", "level_editor", "no_ads" };
	static bool started;
	static int lives = maxLives;
	static float initTime;
	static string question; // the pending yes/no question: "editor", "continue" or a pack order
	static AdsManager adsManager;
	static bool bannerRequested;
	static AnalyticsManager analyticsManager;

	public static bool SFX { get { return PlayerPrefs.GetInt("SFX", 1) == 1; } }
	public static bool MUSIC { get { return PlayerPrefs.GetInt("MUSIC", 1) == 1; } }
	public static Difficulty difficulty { get { return (Difficulty)PlayerPrefs.GetInt("difficulty"); } }
	// 1 while an endless high score waits to be posted to Google Play.
	public static int offlineUpdate { get { return PlayerPrefs.GetInt("offlineUpdate"); } set { SetPref("offlineUpdate", value); } }

	/// <summary>Runs once however often it is called.</summary>
	public static void Start() {
		if (started) return;
		started = true;
		foreach (UnityEngine.Object o in Resources.LoadAll(levelsPath)) {
			string order = o.name.Split('_')[0];
			if (PlayerPrefs.GetInt(order) == 1 && !packsUnlocked.Contains(order)) packsUnlocked.Add(order);
		}
		PlayGamesPlatform.Activate();
	}

	static void SetPref(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static void setSFXEnabled(bool on) { SetPref("SFX", on ? 1 : 0); }
	public static void setMusicEnabled(bool on) {
		SetPref("MUSIC", on ? 1 : 0);
		FollowMusic(Application.loadedLevelName);
	}

	// The menu music plays in the menus and the level music in the levels, while MUSIC is on.
	static void FollowMusic(string scene) {
		bool inGame = scene == levelSceneString || scene == endLessSceneString;
		foreach (GameObject m in GameObject.FindGameObjectsWithTag("MenuMusic")) m.SendMessage(!inGame && MUSIC ? "Play" : "Stop");
		foreach (GameObject m in GameObject.FindGameObjectsWithTag("LevelMusic")) m.SendMessage(inGame && MUSIC ? "Play" : "Stop");
	}
	public static Difficulty GetDifficulty() { return difficulty; }
	public static void SetDifficulty(Difficulty d) { SetPref("difficulty", (int)d); }
	public static UserLevelsMode GetUserLevelsMode() { return userLevelsMode; }
	public static void SetUserLevelsMode(UserLevelsMode m) { userLevelsMode = m; }

	public static int getCoins() { return PlayerPrefs.GetInt("coins"); }
	public static void AddCoins(int n) { SetPref("coins", getCoins() + n); }
	public static int getPackCost() { return packCost; }
	public static int getEditorCost() { return editorCost; }
	public static int getEndlessHighScore() { return PlayerPrefs.GetInt(playerScoreString); }
	public static bool EditorUnlocked() { return PlayerPrefs.GetInt(productIds[(int)BProduct.p_Editor]) == 1; }
	public static bool NoAdsUnlocked() { return PlayerPrefs.GetInt(productIds[(int)BProduct.p_NoAds]) == 1; }
	public static void IncreaseCreatedLevels() { SetPref("createdLevels", PlayerPrefs.GetInt("createdLevels") + 1); }

	static void UnlockPack(string order) {
		if (!packsUnlocked.Contains(order)) packsUnlocked.Add(order);
		SetPref(order, 1);
	}

	// Stars are kept per pack and level; user levels share one pack-less key space.
	static string StarsKey(string level) {
		return "stars_" + (levelType == LevelType.UserLevels ? "" : choosenPack) + "_" + level;
	}
	public static int getLevelStars(string level) { return PlayerPrefs.GetInt(StarsKey(level)); }
	// A saved (changed) level starts again without stars.
	public static void ResetLevelSaveData(string level) { SetPref(StarsKey(level), 0); }

	public static string getChoosenWorld() { return choosenPack; }
	public static string getChoosenWorldOrder() { return choosenWorldOrder; }
	public static string getChoosenLevelName() { return choosenLevel; }

	// Names ("order_pack_number") of the built-in level files of the chosen pack, in order.
	static List<string> PackFiles() {
		List<string> l = new List<string>();
		foreach (UnityEngine.Object o in Resources.LoadAll(levelsPath)) {
			string[] s = o.name.Split('_');
			if (s.Length > 2 && s[1] == choosenPack) l.Add(o.name);
		}
		l.Sort(StringComparer.Ordinal);
		return l;
	}

	/// <summary>
	/// Loads a scene by name, tracked by the analytics manager when track is set. Endless mode starts
	/// through the LoadingFade of the current scene when there is one, which then loads it.
	/// </summary>
	public static void LoadLevel(string name, bool track) {
		if (track && analyticsManager != null) analyticsManager.TrackScene(name);
		if ((name == levelSceneString || name == endLessSceneString) != (Application.loadedLevelName == levelSceneString || Application.loadedLevelName == endLessSceneString))
			FollowMusic(name);
		GameObject fade = GameObject.Find("LoadingFade");
		if (name == endLessSceneString && fade != null) {
			fade.GetComponent<LoadingFade>().StartFade();
			return;
		}
		Time.timeScale = 1f;
		Application.LoadLevel(name);
	}

	public static void ReloadLevel() { LoadLevel(Application.loadedLevelName, true); }
	public static void ExitLevel() { LoadLevel(endless ? mainSceneString : levelsMenuSceneString, true); }
	public static void LoadStore() { LoadLevel("Store", true); }
	public static void LoadInEditor() { LoadLevel(editorSceneString, true); }
	public static void QuitApp() { Application.Quit(); }

	/// <summary>Escape: one screen back. In a level PauseMenu takes Escape, so nothing happens here.</summary>
	public static void Retrocede() {
		string s = Application.loadedLevelName;
		if (s == levelSceneString || s == endLessSceneString) return;
		LoadLevel(s == levelsMenuSceneString ? worldsSceneString : s == editorSceneString ? levelsMenuSceneString : mainSceneString, true);
	}

	/// <summary>The chosen pack's next level, or its levels menu after the last one.</summary>
	public static void LoadNextLevel() {
		List<string> files = PackFiles();
		int next = files.IndexOf(choosenWorldOrder + "_" + choosenPack + "_" + choosenLevel) + 1;
		if (next > 0 && next < files.Count) {
			choosenLevel = files[next].Split('_')[2];
			LoadLevel(levelSceneString, true);
		} else {
			ExitLevel();
		}
	}

	public static void DeleteUserLevel() { File.Delete(Path.Combine(Application.persistentDataPath, choosenLevel + ".xml")); }

	public static void LoadSharedLevels() {
		levelType = LevelType.UserSubmitedLevels;
		endless = false;
		choosenPack = userSubmittedPack;
		List<string> files = PackFiles();
		if (files.Count > 0) choosenWorldOrder = files[0].Split('_')[0];
		LoadLevel(levelsMenuSceneString, true);
	}

	// ---- pop-ups, through the MenuFactory on "Scripts" ----
	static MenuFactory Factory() { return GameObject.Find("Scripts").GetComponent<MenuFactory>(); }
	public static void PopUpMessage(string message) { Factory().InstantiateCustomMessage(message); }
	public static void PopUpLoadingMessage(string message) { Factory().InstantiateLoadingMessage(message); }
	public static void PopUpTimedMessage(string message, float time) { Factory().InstantiateTimedCustomMessage(message, time); }
	public static void ShowTutorial(int n) { Factory().InstantiateTutorialEntry(n); }
	public static void ChooseLeaderBoard() { Factory().InstantiateChooseLeaderBoard(); }

	/// <summary>Asks the level server for the newest version and shows the update entry when it is newer.</summary>
	public static void CheckVersion() {
		MenuFactory f = Factory();
		f.StartCoroutine(AskVersion(f));
	}

	static IEnumerator AskVersion(MenuFactory f) {
		WWW w = new WWW(LevelServer + "/version");
		yield return w;
		Version newest;
		if (string.IsNullOrEmpty(w.error) && Version.TryParse(w.text.Trim(), out newest) && newest > new Version(version))
			f.InstantiateUpdateEntry();
	}

	// ---- yes/no questions ----
	public static void UnlockEditorRequest() {
		question = "editor";
		Factory().InstantiateBuyEditorEntry();
	}

	public static void UnlockPackRequest(string order) {
		question = order;
		Factory().InstantiateBuyPackEntry();
	}

	/// <summary>Answers the pending question: yes with enough coins pays for it.</summary>
	public static void setYesNoButton(bool yes) {
		string q = question;
		question = null;
		if (q == null) return;
		int cost = q == "editor" ? editorCost : q == "continue" ? continueCost : packCost;
		if (yes && getCoins() < cost) PopUpMessage("Not Enough Coins!");
		if (!yes || getCoins() < cost) {
			if (q == "continue") Factory().InstantiateGameOverEntry();
			return;
		}
		AddCoins(-cost);
		if (q == "continue") {
			lives = maxLives;
			Time.timeScale = 1f;
			GameObject.Find("Scripts").GetComponent<Initiator>().Init();
			return;
		}
		if (q == "editor") SetPref(productIds[(int)BProduct.p_Editor], 1); else UnlockPack(q);
		ReloadLevel(); // the menus read the unlocks when they are built
	}

	// ---- ads and analytics ----
	public static void setAdsManager(AdsManager a) { adsManager = a; }
	public static void setAnalyticsManager(AnalyticsManager a) { analyticsManager = a; }

	public static void ActivateBottomAds() {
		if (adsManager == null || NoAdsUnlocked()) return;
		if (!bannerRequested) adsManager.SendMessage("RequestBanner");
		bannerRequested = true;
		adsManager.SendMessage("ShowBottomBanner");
	}

	public static void DeactivateAds() {
		if (adsManager != null && !NoAdsUnlocked()) adsManager.SendMessage("HideBanner");
	}

	public static void ShowInterstitial(bool quitWhenDone) {
		if (adsManager != null && !NoAdsUnlocked()) adsManager.SendMessage("ShowInterstitial", quitWhenDone);
		else if (quitWhenDone) QuitApp();
	}

	// ---- purchases ----
	public static void BuyProduct(BProduct p) {
		string id = productIds[(int)p];
		Billing.StoreBilling.Purchase(id, (paid, message) => {
			if (analyticsManager != null) analyticsManager.TrackEvent("IAP", id, paid ? "Purchased" : "NotPurchased", 1);
			if (paid) {
				Grant(id);
				PopUpTimedMessage("Purchase completed!", 2f);
			} else {
				PopUpMessage("Purchase not completed: " + message);
			}
		});
	}

	public static void BillingRestore() {
		Billing.StoreBilling.Restore(owned => {
			List<string> unlocks = owned.Where(id => !id.StartsWith("coins")).ToList();
			foreach (string id in unlocks) Grant(id);
			PopUpMessage(unlocks.Count + " purchases restored");
		});
	}

	static void Grant(string id) {
		if (id.StartsWith("coins_")) AddCoins(int.Parse(id.Substring(6)));
		else SetPref(id, 1);
	}

	// ---- cloud save ----
	/// <summary>Merges the progress loaded from the cloud into the local one and saves both sides, or saves the local one to an empty cloud.</summary>
	public static void UpdateDataFromCloud() {
		GameProgress cloud = GoogleCloudSave.sInstance.progress;
		if (cloud == null) {
			GoogleCloudSave.sInstance.SaveToCloud(new GameProgress()); // an empty cloud gets this device's progress
			return;
		}
		GameProgress local = new GameProgress();
		local.MergeWith(cloud);
		SetPref(playerScoreString, local.getEndlessHighScore());
		if (local.getLevelEditorUnlocked()) SetPref(productIds[(int)BProduct.p_Editor], 1);
		if (local.getNoAdsUnlocked()) SetPref(productIds[(int)BProduct.p_NoAds], 1);
		// The merge added the cloud's packs to the shared list that local holds; each is saved as unlocked.
		List<string> packs = packsUnlocked.Distinct().ToList();
		packsUnlocked.Clear();
		foreach (string p in packs) UnlockPack(p);
		if (local.Dirty) GoogleCloudSave.sInstance.SaveToCloud(local);
		ReloadLevel(); // the main menu shows the merged high score and unlocks when it is built
	}

	// ---- playing ----
	public static void ResetLives() { lives = maxLives; }
	public static int getLives() { return lives; }
	public static void setInitTime() { initTime = Time.time; }

	/// <summary>The last ball is lost: a new ball while lives are left, else the game is lost.</summary>
	public static void LoseLife() {
		if (!_playing) return;
		lives--;
		if (lives > 0) GameObject.Find("Scripts").GetComponent<Initiator>().Init();
		else EndGame(false, false);
	}

	/// <summary>
	/// Won: stars = lives left (the best kept), end panel with the score and a time bonus. Lost (atOnce:
	/// bricks reached the player's line, lives left or not): slow motion and the Continue question; in
	/// endless mode a new high score is saved and posted.
	/// </summary>
	public static void EndGame(bool won, bool atOnce) {
		if (!_playing) return;
		_playing = false;
		int score = GameObject.Find("Score").GetComponent<Score>().score;
		AudioManager audio = GameObject.Find("AudioManager").GetComponent<AudioManager>();
		if (won) {
			audio.PlayWin();
			if (lives > getLevelStars(choosenLevel)) SetPref(StarsKey(choosenLevel), lives);
			int bonus = Math.Max(0, 120 - (int)(Time.time - initTime)) * 10;
			Factory().InstantiateEndLevel(score, score + bonus);
			return;
		}
		if (atOnce) lives = 0;
		audio.PlayLose();
		Time.timeScale = timeScaleOnLose;
		if (endless && score > getEndlessHighScore()) {
			SetPref(playerScoreString, score);
			FBHandler.PostScore(score);
			if (Social.localUser.authenticated) Social.ReportScore(score, GameIds.LeaderboardId, ok => { });
			else offlineUpdate = 1;
		}
		question = "continue";
		Factory().InstantiateContinue(continueCost);
	}
}
