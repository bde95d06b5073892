using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Billing;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

// Store, ads, analytics, Google Play, Facebook.
public class ServicesTests : GameTest, IDisposable
{
	public ServicesTests() { ResetStandIns(); }

	// Also after each test, so the signed-in users, paid products and failing ads don't reach other tests.
	void IDisposable.Dispose()
	{
		ResetStandIns();
		Dispose();
	}

	static void ResetStandIns()
	{
		FB.ResetForTest();
		PlayGamesPlatform.ResetForTest();
		PlayGamesPlatform.Activate();
		StoreBilling.Reset();
		AdsStandIn.FailLoads = false;
		AnalyticsStandIn.Received.Clear();
	}

	// A save left by an earlier run, as "key=value ...".
	void Saved(string kv) => File.WriteAllLines(Path.Combine(Dir, "prefs.txt"),
		kv.Split(' ').Select(p => "i\t" + p.Replace("=", "\t")));

	static int Pref(string key) => PlayerPrefs.GetInt(key);

	static bool Got(string line) => AnalyticsStandIn.Received.Contains(line);

	static string Gui => string.Join("|", HostGUI.LastPassTexts);

	static readonly string[] Buttons = { "Buy500Coins", "Buy1000Coins", "BuyEditor", "BuyNoAds" };
	static readonly string[] Ids = { "coins_500", "coins_1000", "level_editor", "no_ads" };

	[Fact] // Each buy logs its event and asks billing; unpaid grants nothing and says why; paid grants and saves
	public void Store_BuysAskBillingAndGrantOnlyWhenPaid()
	{
		Start("frames 400\ntap Shop\nframes 3");
		Assert.Equal("Store", Engine.CurrentScene);
		for (int i = 0; i < 4; i++)
		{
			Run("tap " + Buttons[i] + "\nframes 2");
			Assert.True(Got("log event category=IAP action=" + Buttons[i]));
			Assert.True(Saw("[billing] purchase " + Ids[i] + ": payment not completed"));
			Assert.True(Got("event category=IAP label=" + Ids[i] + " action=NotPurchased value=1"));
			Assert.Equal("Purchase not completed: payment not completed", Text("CustomMessage(Clone)"));
			Run("tap OK\nframes 2");
		}
		Assert.Equal(0, Pref("coins") + Pref("level_editor") + Pref("no_ads"));
		foreach (string id in Ids) StoreBilling.MarkPaidForTest(id);
		foreach (string b in Buttons) Run("tap " + b + "\nframes 2");
		Assert.Equal((1500, 1, 1), (Pref("coins"), Pref("level_editor"), Pref("no_ads")));
		Start();
		Assert.Null(Obj("Lock"));
		Assert.Equal(1500, Pref("coins"));
	}

	[Fact] // Restore grants the owned editor and no-ads, not coins
	public void Store_RestoreGrantsOwnedUnlocks()
	{
		StoreBilling.MarkPaidForTest("level_editor");
		StoreBilling.MarkPaidForTest("no_ads");
		StoreBilling.MarkPaidForTest("coins_500");
		Start("frames 400\ntap Shop\nframes 3\ntap Restore\nframes 2");
		Assert.True(Got("log event category=IAP action=Restore"));
		Assert.Equal("2 purchases restored", Text("CustomMessage(Clone)"));
		Assert.Equal((1, 1, 0), (Pref("level_editor"), Pref("no_ads"), Pref("coins")));
	}

	[Fact] // The locked editor button asks for 500 coins; too few says so, enough unlocks and saves
	public void EditorButton_UnlocksWithCoins()
	{
		Start("frames 400\ntap MyLevels\nframes 2");
		Assert.Equal("x 500", Text("Coins"));
		Run("tap Yes\nframes 2");
		Assert.Equal("Not Enough Coins!", Text("CustomMessage(Clone)"));
		Assert.Equal(0, Pref("level_editor"));
		StoreBilling.MarkPaidForTest("coins_1000");
		Run("tap OK\nframes 2\ntap Shop\nframes 3\ntap Buy1000Coins\nframes 2\nkey Escape\nframes 3");
		Assert.NotNull(Obj("Lock"));
		Run("tap MyLevels\nframes 2\ntap Yes\nframes 3");
		Assert.Equal((500, 1), (Pref("coins"), Pref("level_editor")));
		Assert.Null(Obj("Lock"));
		Run("tap MyLevels\nframes 3");
		Assert.Equal(GameManager.levelsMenuSceneString, Engine.CurrentScene);
	}

	[Fact] // Banner while paused, hidden on Continue; an interstitial closed is followed by a new one; Escape in the menu shows it and quits after it
	public void Ads_BannerWhilePausedInterstitialOnQuit()
	{
		Start("frames 400\ntap Endless\nframes 200\nkey Escape\nframes 2");
		Assert.True(Saw("[ads] banner shown (Banner, Bottom"));
		Assert.False(Saw("[ads] banner hidden"));
		Run("gui Continue");
		Assert.True(Saw("[ads] banner hidden"));
		Run("key Escape\nframes 2\ngui Exit\nframes 3");
		Assert.Equal(GameManager.mainSceneString, Engine.CurrentScene);
		Assert.False(P.Quit);
		GameManager.ShowInterstitial(false); // shown and closed: a new one is loaded for the next
		Run("key Escape");
		Assert.Equal(2, Count("[ads] interstitial shown"));
		Assert.True(P.Quit);
		Assert.True(P.Output.LastIndexOf("HandleInterstitialClosed event received") < P.Output.IndexOf("[quit]"));
	}

	[Fact] // With the interstitial failed to load, the first Escape waits and the second quits
	public void Ads_FailedInterstitialQuitsOnSecondEscape()
	{
		AdsStandIn.FailLoads = true;
		Start("frames 400\nkey Escape");
		Assert.True(Saw("Interstitial is not ready yet."));
		Assert.False(P.Quit);
		Run("key Escape");
		Assert.True(P.Quit);
	}

	[Fact] // With no-ads owned Escape quits at once, and a new run makes no ad objects
	public void Ads_NoAdsOwnedMeansNoAds()
	{
		StoreBilling.MarkPaidForTest("no_ads");
		Start("frames 400\ntap Shop\nframes 3\ntap BuyNoAds\nframes 2\nkey Escape\nframes 3\nkey Escape");
		Assert.True(P.Quit);
		Assert.False(Saw("[ads] interstitial shown"));
		Start("frames 400\ntap Endless\nframes 200\nkey Escape\nframes 2");
		Assert.False(Saw("[ads]"));
		Run("gui Exit\nframes 3\nkey Escape");
		Assert.True(P.Quit);
	}

	[Fact] // Connect and session at start, scene loads by name, ad events reach the stand-in
	public void Analytics_SessionScenesAndEvents()
	{
		Start("frames 400\ntap Shop\nframes 3\nkey Escape\nframes 3\ntap Endless\nframes 200");
		Assert.Equal(new[] { "connect", "session True" }, AnalyticsStandIn.Received.Take(2));
		Assert.True(Got("appview Store") && Got("appview MainMenu") && Got("appview EndLess"));
		Run("key Escape\nframes 2\ngui Exit\nframes 3\nkey Escape");
		Assert.True(Got("log event category=AdEvent action=AdMobInterstitialClick"));
	}

	[Fact] // Sign In saves the progress to an empty cloud; another phone's Sign In posts its offline score and merges the cloud; Post only above the last posted; Log Out
	public void GooglePlay_SignInMergesCloudPostsAndLogsOut()
	{
		Saved("EndlessHighScore=900 coins=300 level_editor=1");
		Start("frames 400\ntap Play\nframes 70\ntap Space\ntap Yes\nframes 2\nkey Escape\nframes 3\ntap SignIn\nframes 200");
		Assert.True(Saw("[gpg] cloud load slot 0: 0 bytes") && Saw("Cloud save done"));
		ResetStandIns(); // a run on another phone: its own prefs and packs, the same cloud
		GameManager.packsUnlocked.Clear();
		Saved("EndlessHighScore=700 offlineUpdate=1 coins=50");
		Start("frames 400\ntap SignIn\nframes 200");
		Assert.Equal("Log Out", Text("SignIn"));
		Assert.Equal("900", Text("HighScore"));
		Assert.True(Saw("[gpg] report score 700 to " + GameIds.LeaderboardId + ": ok"));
		Assert.Equal((0, 900, 50, 1, 0, 1), (Pref("offlineUpdate"), Pref("EndlessHighScore"), Pref("coins"), Pref("level_editor"), Pref("no_ads"), Pref("02")));
		Run("tap Post\nframes 2\ntap Post\nframes 2");
		Assert.Equal(1, Count("[gpg] report score 900"));
		Run("tap SignIn\nframes 2");
		Assert.True(Saw("[gpg] signed out"));
		Assert.Equal("Sign In", Text("SignIn"));
	}

	[Fact] // Hall of Fame: neither signed in, only Google, both (chooser)
	public void HallOfFame_PicksBoardBySignIn()
	{
		Start("frames 400\ntap HallOfFame\nframes 2");
		Assert.Equal("Sign In Needed!", Text("CustomMessage(Clone)"));
		Run("tap OK\nframes 2\ntap SignIn\nframes 200\ntap HallOfFame\nframes 2");
		Assert.Equal(1, Count("[gpg] leaderboard " + GameIds.LeaderboardId));
		Run("tap Facebook\nframes 2\ntap HallOfFame\nframes 2");
		Assert.NotNull(Obj("LeaderboardChooser(Clone)"));
		Run("tap GoogleButton\nframes 2");
		Assert.Equal(2, Count("[gpg] leaderboard " + GameIds.LeaderboardId));
		Assert.Null(Obj("LeaderboardChooser(Clone)"));
	}

	[Fact] // GameProgress text form, merge (max score, OR of flags, union of packs) and a bad tag
	public void GameProgress_TextFormAndMerge()
	{
		var p = new GameProgress { endlessHighscore = 1200, coins = 35, levelEditorUnlocked = 1, noAdsUnlocked = 0 };
		p.packsUnlocked = new List<string> { "x1", "x2" };
		Assert.Equal("GPv2:BricksBreaker:1200:35:1:0:x1:x2", p.ToString());
		var q = GameProgress.FromBytes(p.ToBytes());
		Assert.Equal((1200, 35, true, false), (q.endlessHighscore, q.coins, q.getLevelEditorUnlocked(), q.getNoAdsUnlocked()));
		Assert.EndsWith(":x1:x2", q.ToString());
		Assert.DoesNotContain("x1", GameManager.packsUnlocked); // parsing leaves the game's own packs alone

		var a = new GameProgress { endlessHighscore = 500, levelEditorUnlocked = 0, noAdsUnlocked = 1, packsUnlocked = new List<string> { "x1" } };
		var b = new GameProgress { endlessHighscore = 800, levelEditorUnlocked = 1, noAdsUnlocked = 0, packsUnlocked = new List<string> { "x3", "x1" } };
		a.MergeWith(b);
		Assert.Equal((800, true, true, "x1,x3"), (a.endlessHighscore, a.getLevelEditorUnlocked(), a.getNoAdsUnlocked(), string.Join(",", a.packsUnlocked)));
		b.endlessHighscore = 100;
		b.levelEditorUnlocked = 0;
		a.levelEditorUnlocked = 0;
		a.MergeWith(b);
		Assert.Equal((800, false, "x1,x3"), (a.endlessHighscore, a.getLevelEditorUnlocked(), string.Join(",", a.packsUnlocked)));

		Assert.Equal(GameManager.getEndlessHighScore(), GameProgress.FromString("GPv1:BricksBreaker:999:1:1:1").endlessHighscore);
	}

	[Fact] // Log in reads /me and posts the high score, later logins compare it with the posted one, log out
	public void Facebook_LogInPostsOrComparesScore()
	{
		Saved("EndlessHighScore=700");
		Start("frames 400\ntap Facebook\nframes 2");
		Assert.True(Saw("[facebook] GET /me?fields=name -> {\"id\":\"1001\""));
		Assert.True(Saw("POST /me/scores {score=700}"));
		Assert.Equal("Log Out", Text("Facebook"));
		Run("tap Facebook\nframes 2");
		Assert.True(Saw("[facebook] logout"));
		Assert.Equal("Sign In", Text("Facebook"));
		Run("tap Facebook\nframes 2");
		Assert.True(Saw("GET /YOUR_FACEBOOK_APP_ID/scores"));
		Assert.Equal(1, Count("POST /me/scores"));
		PlayerPrefs.SetInt(GameManager.playerScoreString, 900);
		Start();
		Assert.Equal("Log Out", Text("Facebook"));
		Assert.True(Saw("POST /me/scores {score=900}"));
	}

	[Fact] // Hall of Fame with Facebook: scores and pictures fetched, ranked board with "(you)", X and Escape close it
	public void Facebook_HallOfFameBoard()
	{
		Saved("EndlessHighScore=700");
		Start("frames 400\ntap Facebook\nframes 2\ntap HallOfFame\nframes 2");
		foreach (string id in new[] { "1001", "1002", "1003" }) Assert.True(Saw("GET /" + id + "/picture -> picture"));
		Assert.Null(Obj("LoadingMessage(Clone)"));
		Assert.Contains("1|Stand (you)|700|[]|2|Ann|150|[]|3|Bo|40|[]|HighScores|X", Gui);
		Run("tap Shop\nframes 2");
		Assert.Equal(GameManager.mainSceneString, Engine.CurrentScene);
		Run("gui X\nframes 1");
		Assert.DoesNotContain("HighScores", Gui);
		Run("tap HallOfFame\nframes 2");
		Assert.Contains("HighScores", Gui);
		Run("key Escape\nframes 1");
		Assert.DoesNotContain("HighScores", Gui);
		Assert.False(P.Quit || Saw("[ads] interstitial shown"));
	}
}
