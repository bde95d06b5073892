using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Billing;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

// Start, main menu, sound settings, worlds and levels menus, messages, decorations.
public class StartAndMenuTests : GameTest
{
	const string ToWorlds = "frames 400\ntap Play\nframes 70";

	void Prefs(string lines) => File.WriteAllText(Path.Combine(Dir, "prefs.txt"), lines.Replace(' ', '\t'));

	static GameObject ByText(string t) => Engine.ActiveObjects().LastOrDefault(g => g.GetComponent<TextMesh>()?.text == t);

	static string Body(GameObject g) => g.transform.Find("body").GetComponent<SpriteRenderer>().sprite.name;

	static bool Has(GameObject g, string child) => g.transform.Find(child).gameObject.activeSelf;

	static int Active(string name) => Engine.ActiveObjects().Count(g => g.name == name);

	// The intro fades to the main menu after ~5.3 s, a tap skips it; Facebook and GameManager start once.
	[Theory, InlineData("Android"), InlineData("WindowsEditor")]
	public void IntroLoadsMainMenuOnceOrOnTap(string platform)
	{
		Start("frames 300", platform);
		Assert.Equal("Intro", Engine.CurrentScene);
		Run("frames 40");
		Assert.Equal("MainMenu", Engine.CurrentScene);
		Assert.Equal("Play", Text("Play"));
		Assert.Equal("Endless", Text("Endless"));
		Run("tap Play\nframes 70\nkey Escape\nframes 2");
		Assert.Equal(2, Count("[scene] MainMenu"));
		Assert.Equal(1, Count("[facebook] init"));
		Assert.True(Count("[gpg] activated") < 2);
		Start("frames 10\ntap 0 0", platform);
		Assert.Equal("MainMenu", Engine.CurrentScene);
	}

	// Play fades to the worlds; Escape goes levels menu -> worlds -> main menu, then interstitial and quit.
	[Theory, InlineData("Android"), InlineData("WindowsEditor")]
	public void MenusGoForwardAndEscapeGoesBackThenQuits(string platform)
	{
		Prefs("i EndlessHighScore 4321");
		Start("frames 400\ntap Play\nframes 30", platform);
		Assert.Equal("4321", Text("HighScore"));
		Assert.Equal("MainMenu", Engine.CurrentScene);
		Run("frames 40");
		Assert.Equal("Scene01", Engine.CurrentScene);
		Run("tap Classic\nframes 2");
		Assert.Equal("LevelsMenu", Engine.CurrentScene);
		Run("key Escape\nframes 2");
		Assert.Equal("Scene01", Engine.CurrentScene);
		Run("key Escape\nframes 2");
		Assert.Equal("MainMenu", Engine.CurrentScene);
		Clear();
		Run("key Escape");
		Assert.Equal(new[] { "[sound] button", "[ads] interstitial shown", "[quit]" },
			P.Output.Where(l => l.StartsWith("[sound]") || l == "[ads] interstitial shown" || l == "[quit]"));
		Assert.True(P.Quit);
	}

	// The no-ads branch and the timed message, fading: no-ads bought in the store after a drag from empty space
	// across Restore; Escape then quits without an ad.
	[Fact]
	public void EscapeQuitsAtOnceWhenNoAdsOwned()
	{
		StoreBilling.MarkPaidForTest("no_ads");
		try { Start("frames 400\ntap Shop\ndrag 0 -3 0 -12\ntap No Ads"); }
		finally { StoreBilling.Reset(); }
		Assert.False(Saw("ERROR"));
		Assert.Equal("Purchase completed!", Text("TimedMessage(Clone)"));
		Run("frames 150");
		Assert.InRange(Obj("TimedMessage(Clone)").GetComponent<TextMesh>().color.a, 0.6f, 0.9f);
		Run("frames 100");
		Assert.Null(Obj("TimedMessage(Clone)"));
		Run("key Escape\nframes 2");
		Assert.Equal("MainMenu", Engine.CurrentScene);
		Clear();
		Run("key Escape");
		Assert.True(P.Quit);
		Assert.False(Saw("interstitial"));
	}

	// Music/SFX flip sprite and setting on a tap, not on a drag off them, remembered by the next run, which
	// stays silent in menus and levels.
	[Fact]
	public void SoundSettingsFlipAndAreRemembered()
	{
		Start("frames 400\ndrag 0 -12 0 -14\ndrag -6 -13.5 -6 -10\ndrag 6 -13.5 6 -10\ntap Music\ntap SFX");
		Assert.False(Saw("ERROR"));
		Assert.Equal("music off", Body(Obj("Music")));
		Assert.Equal("sfx off", Body(Obj("SFX")));
		Assert.False(GameManager.MUSIC || GameManager.SFX);
		Assert.False(Obj("MenuMusic(Clone)").GetComponent<AudioSource>().isPlaying);
		Start();
		Assert.Equal("music off", Body(Obj("Music")));
		Assert.Equal("sfx off", Body(Obj("SFX")));
		Run("tap Play\nframes 70\ntap Tutorial\ntap 01\nframes 70");
		Assert.Equal("Level", Engine.CurrentScene);
		Assert.False(Saw("[sound]") || Saw("[music]"));
		Start("frames 400\ntap Music\ntap SFX");
		Assert.True(Saw("[music] menu music"));
		Assert.Equal("sfx on", Body(Obj("SFX")));
	}

	// One entry per pack but Submitted; 00T/01 open; a locked pack bought with coins is saved under its order.
	[Fact]
	public void WorldsListPacksAndBuyLockedPackWithCoins()
	{
		Prefs("i coins 350");
		Start(ToWorlds);
		Assert.Equal(new[] { "Tutorial", "Classic", "Space" }, Engine.ActiveObjects().Where(g => g.name == "PackEntry(Clone)").Select(g => g.GetComponent<TextMesh>().text));
		Assert.False(Has(ByText("Tutorial"), "Lock") || Has(ByText("Classic"), "Lock"));
		Assert.True(Has(ByText("Space"), "Lock"));
		Run("drag 0 -5 0 1");
		Assert.True(ByText("Tutorial").transform.position.y > 8);
		Assert.Null(Obj("BuyPack(Clone)"));
		Run("tap Space");
		Assert.Equal("x 300", Obj("BuyPack(Clone)").transform.Find("Coins").GetComponent<TextMesh>().text);
		Run("tap Yes\nframes 2");
		Assert.Equal(50, GameManager.getCoins());
		Assert.Equal(1, PlayerPrefs.GetInt("02"));
		Assert.False(Has(ByText("Space"), "Lock"));
		Run("tap Space\nframes 2");
		Assert.Equal("LevelsMenu", Engine.CurrentScene);
		Assert.Equal("Space", GameManager.getChoosenWorld());
	}

	// Yes with too few coins says so and keeps the lock; No just closes.
	[Fact]
	public void BuyPackWithTooFewCoinsOrNoKeepsItLocked()
	{
		Start(ToWorlds + "\ntap Space\ntap Yes");
		Assert.Equal("Not Enough Coins!", Text("CustomMessage(Clone)"));
		Run("tap OK\ntap Space\ntap No");
		Assert.Null(Obj("CustomMessage(Clone)"));
		Assert.Null(Obj("BuyPack(Clone)"));
		Assert.True(Has(ByText("Space"), "Lock"));
		Assert.Equal(0, PlayerPrefs.GetInt("02"));
	}

	// Stars and locks per saved stars, difficulty buttons remembered, open level loads after the fade, locked does nothing.
	[Fact]
	public void LevelsMenuShowsStarsLocksAndOpensLevels()
	{
		Prefs("i stars_Classic_01 2");
		Start(ToWorlds + "\ntap Classic");
		GameObject l1 = ByText("01"), l2 = ByText("02"), l3 = ByText("03");
		Assert.Equal(new[] { true, true, false, false }, new[] { "Star1", "Star2", "Star3", "Lock" }.Select(c => Has(l1, c)));
		Assert.False(Has(l2, "Star1") || Has(l2, "Lock"));
		Assert.True(Has(l3, "Lock"));
		Assert.Equal("slow pressed", Body(ByText("Slow")));
		Run("tap Fast");
		Assert.Equal(new[] { "slow", "medium", "fast pressed" }, new[] { "Slow", "Medium", "Fast" }.Select(t => Body(ByText(t))));
		Assert.Equal(GameManager.Difficulty.Hard, GameManager.difficulty);
		Run("tap 03\nframes 70");
		Assert.Equal("LevelsMenu", Engine.CurrentScene);
		Run("tap 02\nframes 30");
		Assert.Equal("LevelsMenu", Engine.CurrentScene);
		Run("frames 40");
		Assert.Equal("Level", Engine.CurrentScene);
		Assert.Equal("02", GameManager.getChoosenLevelName());
		Start(ToWorlds + "\ntap Classic", "WindowsEditor");
		Assert.Equal(new[] { "slow", "medium", "fast pressed" }, new[] { "Slow", "Medium", "Fast" }.Select(t => Body(ByText(t))));
	}

	// A refused Facebook login pops up its error with "NL" as line breaks, OK closes it; loading shows once.
	[Fact]
	public void PopUpAndLoadingMessages()
	{
		Start();
		FB.ResetForTest();
		Run("tap Facebook");
		Assert.Equal("Error Logging In! \n Please Try Again!", Text("CustomMessage(Clone)"));
		Run("tap OK");
		Assert.Null(Obj("CustomMessage(Clone)"));
		GameManager.PopUpLoadingMessage("Loading");
		GameManager.PopUpLoadingMessage("Loading");
		Run("frames 2");
		Assert.Equal(1, Active("LoadingMessage(Clone)"));
	}

	// The update entry shows only when the level server answers a newer version.
	[Theory, InlineData("9.0", 1), InlineData("1.0", 0)]
	public void CheckVersionShowsUpdateOnlyWhenNewer(string served, int entries)
	{
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		Environment.SetEnvironmentVariable("BRICKS_LEVEL_SERVER", "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port);
		free.Stop();
		LevelServerHost.Start(new Uri(GameManager.LevelServer).Port, Path.Combine(Dir, "server"), served);
		try
		{
			Start("frames 400");
			for (int i = 0; i < 200 && Active("UpdateEntry(Clone)") == 0; i++) { Thread.Sleep(10); Run("frames 1"); }
		}
		finally
		{
			LevelServerHost.Stop();
			Environment.SetEnvironmentVariable("BRICKS_LEVEL_SERVER", null);
		}
		Assert.Equal(entries, Active("UpdateEntry(Clone)"));
	}

	// The falling bricks, the pendulum and the bouncing logo move.
	[Fact]
	public void DecorationsMove()
	{
		Start();
		Transform brick = Obj("FallingBrick").transform, pendulum = Obj("Pendulum").transform, logo = Obj("Logo").transform;
		float y = brick.position.y, angle = pendulum.eulerAngles.z, scale = logo.localScale.x;
		Run("frames 20");
		Assert.NotEqual(y, brick.position.y);
		Assert.NotEqual(angle, pendulum.eulerAngles.z);
		Assert.NotEqual(scale, logo.localScale.x);
	}
}
