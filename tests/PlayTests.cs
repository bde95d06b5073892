using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using R = GameManager.BrickRole;
using PR = Prize.PrizeRole;

// Play a level, tutorials, end of a level, pause, endless; then the rules they rest on.
public class PlayTests : GameTest
{
	// Opens a level from the main menu; seed: PlayerPrefs "key=value ..." left by an earlier run.
	void Play(string level, string pack = "Classic", string seed = "", string platform = "Android")
	{
		File.WriteAllLines(Path.Combine(Dir, "prefs.txt"), seed.Split(' ', StringSplitOptions.RemoveEmptyEntries)
			.Select(p => "i\t" + p.Replace("=", "\t")));
		Start($"frames 400\ntap Play\nframes 70\ntap {pack}\nframes 3\ntap {level}\nframes 70", platform);
		Assert.Equal("Level", Engine.CurrentScene);
	}

	static T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();
	int Loads => P.Output.Count(l => l == "[scene] Level");
	static int Score => Get<Score>("Score").score;
	static GameObject[] All(Func<GameObject, bool> f) => Engine.ActiveObjects().Where(f).ToArray();
	static GameObject[] Balls => All(g => g.CompareTag("Ball") || g.CompareTag("FireBall"));
	static GameObject[] Bricks => All(g => g.CompareTag("Brick"));
	static string Sprite(GameObject g) => g.transform.Find("body").GetComponent<SpriteRenderer>().sprite.name;
	static float Angle(GameObject b) { var v = b.GetComponent<Rigidbody2D>().velocity; return MathF.Atan2(v.y, v.x) * 180 / MathF.PI; }
	static float Speed(GameObject b) => b.GetComponent<Rigidbody2D>().velocity.magnitude;

	void Until(Func<bool> done, int max = 1500)
	{
		for (int i = 0; i < max && !done(); i++) Run("frames 1");
		Assert.True(done());
	}

	// The last ball falls into the kill zone.
	void LoseBall()
	{
		Balls.Last().transform.position = Obj("Kill").transform.position;
		Run("frames 3");
	}

	static GameObject At(float x, float y) => Bricks.Single(b => Vector3.Distance(b.transform.position, new Vector3(x, y, 0)) < 0.01f);

	// A brick of the level scene's prefab, made the way BricksContainer makes them.
	static GameObject Brick(R role, float x, float y, int hits = 2, bool physics = false)
	{
		var bc = Get<BricksContainer>("Scripts");
		var b = (GameObject)UnityEngine.Object.Instantiate(bc.brick, new Vector3(x, y, 0), Quaternion.identity);
		b.SendMessage("setBricksContainer", bc);
		b.SendMessage("setRole", role);
		b.SendMessage("setSpriteS", GameManager.BrickSprite.Red);
		b.SendMessage("setBrickScale", new Vector3(2, 0.75f, 1));
		b.SendMessage("setPhysics", physics);
		b.SendMessage("setNHits", hits);
		return b;
	}

	// A ball of the scene's prefab launched from (x, y).
	static GameObject Shoot(float x, float y, float angle = 90)
	{
		var b = (GameObject)UnityEngine.Object.Instantiate(Get<Initiator>("Scripts").ball, new Vector3(x, y, 0), Quaternion.identity);
		b.GetComponent<Ball>().Move(angle);
		return b;
	}

	static GameObject Drop(PR role, float x, float y)
	{
		var p = (GameObject)UnityEngine.Object.Instantiate(Get<BricksContainer>("Scripts").brick.GetComponent<Brick>().prize, new Vector3(x, y, 0), Quaternion.identity);
		p.SendMessage("setRole", role);
		return p;
	}

	[Fact] // World 01 level 01 from the main menu: its bricks appear, a tap launches, the explosions clear it, won
	public void PlaysWorld01Level01ToItsWin()
	{
		Play("01");
		Assert.Equal(10, Bricks.Length);
		Assert.Equal(7, Bricks.Count(b => Sprite(b) == "explosion"));
		Run("tap 0 0\nframes 400");
		Assert.Equal(800, Score);
		Assert.Equal(2, Bricks.Length);
		Assert.True(Saw("[sound] win"));
		Assert.NotNull(Obj("EndLevelEntry(Clone)"));
	}

	[Fact] // Tutorial levels 01..06 show tutorials 1..6; hints 2..6 fade out after the launch (tutorial 1 has no script)
	public void TutorialLevelsShowTheirHints()
	{
		Play("01", "Tutorial", "stars_Tutorial_01=1 stars_Tutorial_02=1 stars_Tutorial_03=1 stars_Tutorial_04=1 stars_Tutorial_05=1");
		for (int n = 1; n <= 6; n++)
		{
			if (n > 1) Run($"key Escape\ngui Exit\nframes 3\ntap 0{n}\nframes 70");
			Assert.NotNull(Obj($"Tutorial0{n}(Clone)"));
			Run("frames 60");
			Assert.NotNull(Obj($"Tutorial0{n}(Clone)"));
			Run("tap 0 0\nframes 500");
			Assert.Equal(n == 1, Obj($"Tutorial0{n}(Clone)") != null);
		}
	}

	[Fact] // The won level's panel (title, stars, score counting up), stars saved and shown, next level opened; Menu, Retry, Next
	public void WinShowsStarsSavesAndMovesOn()
	{
		Play("01");
		Run("tap 0 0");
		Until(() => Obj("EndLevelEntry(Clone)"));
		Assert.Equal("Classic:\n01", Text("Title"));
		Assert.Equal(3, All(g => g.name.StartsWith("Star")).Length);
		Assert.Equal("800", Text("FinalScore"));
		Run("frames 120");
		Assert.True(int.Parse(Text("FinalScore")) > 800);
		Assert.Equal(3, PlayerPrefs.GetInt("stars_Classic_01"));
		Run("tap Menu\nframes 3");
		Assert.Equal("LevelsMenu", Engine.CurrentScene);
		Assert.Equal(3, All(g => g.name.StartsWith("Star")).Length);
		Assert.Single(All(g => g.name == "Lock"));
		Run("tap 01\nframes 70\ntap 0 0");
		Until(() => Obj("EndLevelEntry(Clone)"));
		Run("tap Retry\nframes 3");
		Assert.Equal((3, 0, 10), (Loads, Score, Bricks.Length));
		Run("tap 0 0");
		Until(() => Obj("EndLevelEntry(Clone)"));
		Run("tap Next\nframes 3");
		Assert.Equal((4, 12), (Loads, Bricks.Length));
	}

	[Fact] // Escape or Menu pauses (time stops, banner); Change Music, Continue, Escape again, Restart and Exit work
	public void PauseAndItsButtons()
	{
		Play("01");
		Run("key Escape\nframes 2");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Saw("[ads] banner shown"));
		Assert.Equal(new[] { "Continue", "Restart", "Change Music", "Exit" }, HostGUI.LastPassTexts);
		Run("gui Change Music\ngui Continue");
		Assert.True(Saw("[music] level music 2"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Saw("[ads] banner hidden"));
		Run("key Escape\nframes 2\nkey Escape\nframes 2");
		Assert.Equal(1, Time.timeScale);
		Run("key Menu\nframes 2\ngui Restart\nframes 2");
		Assert.Equal(2, Loads);
		Run("key Escape\nframes 2\ngui Exit\nframes 2");
		Assert.Equal("LevelsMenu", Engine.CurrentScene);
	}

	[Fact] // Endless fades into the endless scene, the launch starts the rows, a loss keeps the high score shown on the menu
	public void EndlessRunsToANewHighScore()
	{
		Start("frames 400\ntap Endless\nframes 60");
		Assert.Equal("MainMenu", Engine.CurrentScene);
		Assert.True(Get<SpriteRenderer>("Fade").color.a > 0.3f);
		Run("frames 70");
		Assert.Equal("EndLess", Engine.CurrentScene);
		Assert.Empty(Bricks);
		var bc = Get<BricksContainer>("Scripts");
		bc.deltaTime = 0.3f; bc.minDeltaTime = 0.1f;
		Run("tap 0 0\nframes 2");
		int row = Bricks.Length;
		Assert.True(row > 5);
		Run("frames 20");
		Assert.Equal(2 * row, Bricks.Length);
		Until(() => Obj("ContinueEntry(Clone)"), 3000);
		int score = Score, left = Bricks.Length;
		Assert.True(score > 0);
		Assert.Equal(score, PlayerPrefs.GetInt(GameManager.playerScoreString));
		Run("frames 120");
		Assert.True(Bricks.Length <= left); // no rows while the game is lost
		Start();
		Assert.Equal(score.ToString(), Text("HighScore"));
	}

	[Fact] // the file's bricks at their positions, scales, roles and sprites; moving bricks move and wrap, circles go round, RandomRole picks
	public void Level_BricksComeFromTheFile()
	{
		Play("02", seed: "stars_Classic_01=1 stars_Classic_02=1");
		Assert.Equal(12, Bricks.Length);
		var b = At(-2.1f, 14);
		Assert.Equal((R.IBallSize, "orange", new Vector3(2, 0.75f, 1)), (b.GetComponent<Brick>().role, Sprite(b), b.transform.localScale));
		var mover = Bricks.Single(g => g.transform.position.y == 17);
		var spinner = Bricks.OrderBy(g => g.transform.position.y).Last();
		float x0 = mover.transform.position.x;
		var s0 = spinner.transform.position;
		Run("frames 60");
		Assert.InRange(mover.transform.position.x - x0, 1.9f, 2.1f);
		Assert.Equal(0, Vector3.Distance(s0 + new Vector3(-1.5f, 0, 0), spinner.transform.position), 2); // sideways while it spins
		Run("frames 480");
		Assert.True(mover.transform.position.x < x0);
		Assert.NotEqual(0, spinner.transform.eulerAngles.z);
		Run("key Escape\ngui Exit\nframes 3\ntap 03\nframes 70");
		Assert.Equal("explosionForce", Sprite(At(0, 15)));
		Assert.All(new[] { At(-1.05f, 9), At(1.05f, 9) }, g => Assert.NotEqual(R.RandomRole, g.GetComponent<Brick>().role));
		var ring = Bricks.Where(g => Math.Abs(Vector3.Distance(g.transform.position, new Vector3(0, 15, 0)) - 3) < 0.01f).ToArray();
		Assert.Equal(6, ring.Length);
		var p = ring[0].transform.position;
		Run("frames 60");
		Assert.Equal(3, Vector3.Distance(ring[0].transform.position, new Vector3(0, 15, 0)), 2);
		float Polar(Vector3 v) => MathF.Atan2(v.y - 15, v.x) * 180 / MathF.PI;
		Assert.InRange((Polar(p) - Polar(ring[0].transform.position) + 360) % 360, 39, 41); // 40 degrees a second, clockwise
	}

	[Theory, InlineData("Android", "tap 0 0"), InlineData("WindowsEditor", "key Space")] // the arrow swings; a tap or any key launches at its angle
	public void Launch_ArrowSwingsThenTapOrKeyLaunches(string platform, string launch)
	{
		Play("01", platform: platform);
		var arrow = Obj("Arrow(Clone)").transform;
		float a = arrow.eulerAngles.z;
		Run("frames 20");
		Assert.NotEqual(a, arrow.eulerAngles.z);
		Assert.InRange(a, 40, 140);
		var ball = Balls.Single();
		Assert.Equal(0, Speed(ball));
		Run(launch);
		Assert.Equal(7, Speed(ball), 2);
		Assert.Equal(arrow.eulerAngles.z, Angle(ball), 1);
		Assert.False(arrow.gameObject.activeSelf);
	}

	[Fact] // the pad follows a drag; S or a shake tilts the balls
	public void Input_PadFollowsDragAndSOrShakeTilts()
	{
		Play("01");
		Run("drag 0 -10 6 -10");
		Assert.InRange(Obj("Player").transform.position.x, 4, 6);
		Vector2 from = Camera.main.WorldToScreenPoint(Obj("Player").transform.position), to = Camera.main.WorldToScreenPoint(Vector3.zero);
		HostInput.Touch(TouchPhase.Began, from); HostInput.Touch(TouchPhase.Moved, to);
		Run("frames 2\nkey Escape");
		HostInput.Touch(TouchPhase.Ended, to); // lifted while paused, with no physics step
		Run("frames 1\ngui Continue\nframes 2");
		Assert.Equal(0, Obj("Player").GetComponent<Rigidbody2D>().velocity.x);
		var ball = Balls.Single();
		bool Tilted(string cmd)
		{
			for (int i = 0; i < 4; i++)
			{
				ball.transform.position = Vector3.zero;
				ball.GetComponent<Ball>().Move(90);
				Run(cmd);
				if (Math.Abs(Angle(ball) - 90) > 0.5f) return true;
			}
			return false;
		}
		Assert.True(Tilted("key S"));
		Assert.True(Tilted("shake"));
		Assert.False(Tilted("frames 30"));
	}

	[Fact] // Normal scores basePoints; Coin and each prize role drop their prize
	public void Bricks_ScoreAndDropTheirPrizes()
	{
		Play("01");
		R[] roles = { R.Normal, R.Coin, R.ExtraPoints, R.DoubleSize, R.HalfSize, R.DoubleSpeed, R.HalfSpeed, R.InvisiblePlayer, R.Missile, R.BottomBlock, R.IBallSize };
		for (int i = 0; i < roles.Length; i++)
		{
			Brick(roles[i], i * 1.5f - 7.5f, 3).transform.localScale = new Vector3(1, 0.75f, 1);
			Shoot(i * 1.5f - 7.5f, 1);
		}
		Run("frames 20");
		Assert.Equal(1100, Score);
		Assert.Equal(10, Bricks.Length);
		Assert.Equal(new[] { PR.Coin, PR.Points, PR.DoubleSize, PR.HalfSize, PR.DoubleSpeed, PR.HalfSpeed, PR.InvisiblePlayer, PR.Missile, PR.BottomBlock, PR.IBallSize },
			All(g => g.CompareTag("Prize")).OrderBy(g => g.transform.position.x).Select(g => g.GetComponent<Prize>().getRole()));
	}

	[Fact] // Explosion breaks the bricks within its radius; ExplosionForce breaks the near ones and pushes the farther
	public void Bricks_ExplosionsBreakAndPushNeighbours()
	{
		Play("01");
		Brick(R.Explosion, -5, 3); Brick(R.Normal, -7.1f, 3); Brick(R.Normal, -2.9f, 3); var far = Brick(R.Normal, -5, 6);
		Shoot(-5, 1);
		Run("frames 30");
		Assert.Equal(300, Score);
		Assert.True(far);
		Brick(R.ExplosionForce, 4, 3); var near = Brick(R.Normal, 6.1f, 3); var pushed = Brick(R.Normal, 0.5f, 3, physics: true);
		pushed.SendMessage("setGravity", 0f);
		Shoot(4, 1);
		Run("frames 30");
		Assert.False(near);
		Assert.True(pushed.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.Equal(500, Score);
		Assert.True(Count("[sound] explosion") >= 2);
		Brick(R.Explosion, 0, -3); Brick(R.Explosion, 0, -1); Brick(R.Explosion, -2.1f, -3); var both = Brick(R.Normal, -2.3f, -0.7f);
		Shoot(0, -5);
		Run("frames 30");
		Assert.False(both);
		Assert.Equal(900, Score); // the brick two chained explosions reach in one frame scores once
	}

	[Fact] // Flame sets the ball on fire, and a fireball breaks bricks without bouncing; Multiply adds a ball
	public void Bricks_FlameAndMultiply()
	{
		Play("01");
		Brick(R.Flame, 4, 3); var under = Brick(R.Normal, 4, -2);
		var ball = Shoot(4, 0.5f);
		Run("frames 75");
		Assert.Equal("FireBall", ball.tag);
		Assert.False(under);
		Assert.True(ball.transform.position.y < -3);
		int n = Balls.Length;
		Brick(R.Multiply, -4, 3);
		Shoot(-4, 1);
		Run("frames 20");
		Assert.Equal(n + 2, Balls.Length);
	}

	[Fact] // HardBrick takes its hits with the cracked sprites; Indestructible stays until a missile breaks it
	public void Bricks_HardAndIndestructible()
	{
		Play("01");
		var hard = Brick(R.HardBrick, 4, 3, hits: 3);
		Assert.Equal("hardBrick", Sprite(hard));
		foreach (string s in new[] { "hardBrickCracked2", "hardBrickCracked1" })
		{
			Shoot(4, 1);
			Run("frames 20");
			Assert.Equal(s, Sprite(hard));
		}
		Shoot(4, 1);
		Run("frames 20");
		Assert.False(hard);
		Assert.Equal(200, Score);
		var wall = Brick(R.Indestructible, -4, 3);
		Shoot(-4, 1);
		Run("frames 20");
		Assert.True(wall);
		UnityEngine.Object.Instantiate(Get<PlayerPad>("Player").missile, new Vector3(-4, 1, 0), Quaternion.identity);
		Run("frames 20");
		Assert.False(wall);
		Assert.Equal(300, Score);
	}

	[Fact] // magnetic bricks pull (attractive) or push (repulsive) a passing ball
	public void Bricks_MagneticFieldsPullAndPush()
	{
		Play("01");
		Brick(R.MagneticAtractive, -5, 3); Brick(R.MagneticRepulsive, 5, 3);
		var a = Shoot(-2.5f, -1); var b = Shoot(2.5f, -1);
		Run("frames 45");
		Assert.True(a.transform.position.x < -2.6f, "pulled " + a.transform.position.x);
		Assert.True(b.transform.position.x < 2.4f, "pushed " + b.transform.position.x);
	}

	[Fact] // caught prizes: Points 500, DoubleSize/HalfSize the pad's width, a coin brick's coin falls to the pad for a coin and its sound; a missed one goes at Kill
	public void Prizes_CoinPointsAndPadSize()
	{
		Play("01", seed: "coins=7");
		var box = Get<BoxCollider2D>("Player");
		Drop(PR.Points, 0.5f, -9.6f); Drop(PR.DoubleSize, -0.5f, -9.6f);
		var missed = Drop(PR.Points, 6, -13.4f);
		Run("frames 40");
		Assert.Equal(500, Score);
		Assert.Equal(6, box.size.x, 3);
		Assert.Equal(2, Obj("Player").transform.Find("body").localScale.x, 3);
		Assert.False(missed);
		Assert.Empty(All(g => g.CompareTag("Prize")));
		Drop(PR.HalfSize, 0, -9.6f);
		Run("frames 5");
		Assert.Equal(3, box.size.x, 3);
		Shoot(7.35f, 7); // breaks the level's coin brick at (7.35, 9)
		Until(() => All(g => g.CompareTag("Prize")).Length == 1);
		Obj("Player").transform.position = new Vector3(7.35f, -10, 0);
		Until(() => PlayerPrefs.GetInt("coins") == 8);
		Assert.True(Saw("[sound] coin"));
	}

	[Fact] // caught DoubleSpeed/HalfSpeed change the balls' speed, IBallSize their size, for a while
	public void Prizes_BallSpeedAndSize()
	{
		Play("01");
		var ball = Shoot(5, -5, 0);
		float v = Speed(ball);
		Drop(PR.DoubleSpeed, 0, -9.6f);
		Run("frames 5");
		Assert.Equal(2 * v, Speed(ball), 2);
		Drop(PR.HalfSpeed, 0, -9.6f); Drop(PR.IBallSize, 0.5f, -9.6f);
		Run("frames 5");
		Assert.Equal(v / 2, Speed(ball), 2);
		Assert.Equal(1.2f, ball.transform.localScale.x, 3);
		Run("frames 500");
		Assert.Equal(v, Speed(ball), 2);
		Assert.Equal(0.6f, ball.transform.localScale.x, 3);
	}

	[Fact] // caught InvisiblePlayer fades the pad for a while; BottomBlock raises the barrier for its time; Missile fires missiles
	public void Prizes_InvisibleBarrierAndMissiles()
	{
		Play("01");
		var pad = Obj("Player").transform.Find("body").GetComponent<SpriteRenderer>();
		var bottom = Get<BoxCollider2D>("BottomTrigger");
		Drop(PR.InvisiblePlayer, 0, -9.6f); Drop(PR.BottomBlock, 0.5f, -9.6f); Drop(PR.Missile, -0.5f, -9.6f);
		Run("frames 90");
		Assert.True(pad.color.a < 0.2f);
		Assert.False(bottom.isTrigger);
		Assert.True(Obj("BottomTrigger").transform.Find("body").GetComponent<SpriteRenderer>().enabled);
		Run("frames 600");
		Assert.True(Score >= 800);
		Assert.Equal(1, pad.color.a);
		Assert.True(bottom.isTrigger);
		Assert.True(Count("[fx] MissileExplosionFX") >= 5);
		Assert.Null(Obj("Missile(Clone)"));
	}

	[Fact] // the last ball lost costs a life and gives a new ball; stars follow the lives left, the best kept
	public void Lives_LostBallCostsALifeAndAStar()
	{
		Play("01", seed: "stars_Classic_01=3");
		Run("tap 0 0");
		LoseBall();
		Assert.Equal(2, GameManager.getLives());
		var ball = Balls.Single();
		Assert.Equal(new Vector3(0, -9.2f, 0), ball.transform.position);
		Assert.True(Obj("Arrow(Clone)"));
		Run("tap 0 0");
		Until(() => Obj("EndLevelEntry(Clone)"));
		Assert.Equal(2, All(g => g.name.StartsWith("Star")).Length);
		Assert.Equal(3, PlayerPrefs.GetInt("stars_Classic_01"));
	}

	[Fact] // no life left: slow motion and Continue for coins; Yes with enough coins goes on; too few gives Game Over, whose tap reloads
	public void Lives_ContinueWithCoinsElseGameOver()
	{
		Play("01", seed: "coins=150");
		for (int i = 0; i < 3; i++) { Run("tap 0 0"); LoseBall(); }
		Assert.Equal(GameManager.timeScaleOnLose, Time.timeScale);
		Assert.Equal("x100", Text("Coins"));
		Assert.NotNull(Text("Timer"));
		Vector2 yes = Camera.main.WorldToScreenPoint(Obj("YesButton").transform.position); // a finger slid onto Yes, not a tap
		HostInput.Touch(TouchPhase.Moved, yes); HostInput.Touch(TouchPhase.Stationary, yes); HostInput.Touch(TouchPhase.Ended, yes);
		Run("frames 4");
		Assert.Equal(150, PlayerPrefs.GetInt("coins"));
		Run("tap Yes\nframes 3");
		Assert.Equal((50, 3, 1f), (PlayerPrefs.GetInt("coins"), GameManager.getLives(), Time.timeScale));
		Assert.Null(Obj("ContinueEntry(Clone)"));
		Assert.Single(Balls);
		for (int i = 0; i < 3; i++) { Run("tap 0 0"); LoseBall(); }
		Run("tap Yes\nframes 3");
		Assert.Equal("Not Enough Coins!", Text("CustomMessage(Clone)"));
		Assert.Equal(50, PlayerPrefs.GetInt("coins"));
		Run("tap OK\nframes 3\ntap GameOver(Clone)\nframes 3");
		Assert.Equal(2, Loads);
	}

	[Fact] // a brick on the player's line loses at once; No, or the timer running out, gives Game Over
	public void Lives_BrickBlockLosesAtOnceAndNoOrTimerEnds()
	{
		Play("01");
		Brick(R.Normal, 5, -8.5f);
		Run("frames 3");
		Assert.Equal(0, GameManager.getLives());
		Assert.NotNull(Obj("ContinueEntry(Clone)"));
		Run("tap No\nframes 3");
		Assert.Null(Obj("ContinueEntry(Clone)"));
		Run("tap GameOver(Clone)\nframes 3");
		Assert.Equal(2, Loads);
		for (int i = 0; i < 3; i++) { Run("tap 0 0"); LoseBall(); }
		Run("frames 470");
		Assert.Null(Obj("GameOver(Clone)"));
		Run("frames 20");
		Assert.NotNull(Obj("GameOver(Clone)"));
	}
}
