using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Role = GameManager.BrickRole;

// The level editor, the player's own levels, upload.
public class EditorTests : GameTest
{
	const string Green = "tap -4.9 2.28\n", Indestructible = "tap -8 3.75\n";

	// The editor bought in an earlier run, then My Levels → New.
	void OpenEditor()
	{
		File.WriteAllText(Path.Combine(Dir, "prefs.txt"), "i\tlevel_editor\t1\n");
		Start("frames 400\ntap My Levels\nframes 30\ntap New\nframes 30");
	}

	static List<LE_UserBrick> Bricks(bool menu = false) =>
		Engine.ActiveObjects().Select(g => g.GetComponent<LE_UserBrick>()).Where(b => b != null && b.isMenu == menu).ToList();

	static List<LE_UserBrick> Painted => Bricks().Where(b => b.role != Role.Inactive).ToList();

	static string Tap(Component b) => FormattableString.Invariant($"tap {b.transform.position.x} {b.transform.position.y}\n");

	// Taps the first n grid bricks (the bottom row, from x = 0 rightwards).
	static string Paint(int n) => string.Concat(Bricks().Take(n).Select(Tap));

	static int Played => Engine.ActiveObjects().Count(g => g.GetComponent<Brick>() != null);

	static string Gui => string.Join("|", HostGUI.LastPassTexts);

	string File_(string name) => Path.Combine(Dir, "data", name + ".xml");

	Level Read(string name)
	{
		using var f = File.OpenRead(File_(name));
		return (Level)new XmlSerializer(typeof(Level)).Deserialize(f);
	}

	// Runs frames until a message pops up (the upload's answer comes from another thread).
	void AwaitMessage(int tries = 300)
	{
		for (int i = 0; i < tries && Obj("CustomMessage(Clone)") == null; i++) { Thread.Sleep(10); Run("frames 1"); }
	}

	// The level server stand-in on a free port with its own folder, its address in the setting.
	void WithServer(string dir, Action act)
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		LevelServerHost.Start(port, dir, GameManager.version);
		Environment.SetEnvironmentVariable("BRICKS_LEVEL_SERVER", "http://localhost:" + port);
		try { act(); }
		finally { LevelServerHost.Stop(); Environment.SetEnvironmentVariable("BRICKS_LEVEL_SERVER", null); }
	}

	[Fact] // Grid and palette; sliders rebuild until the first paint; palette colour paints; Save writes the file and says so
	public void Editor_PaintAndSave()
	{
		OpenEditor();
		Assert.Equal("LevelEditor", Engine.CurrentScene);
		var first = Bricks();
		Assert.Equal(216, first.Count(b => b.role == Role.Inactive));
		Assert.Equal(15, Bricks(true).Count);
		Run("slider Width 1.5\nslider Spacing 0.5");
		Assert.All(first, b => Assert.True(b == null));
		Assert.All(Bricks(), b => Assert.Equal(1.5f, b.transform.localScale.x));
		Run("gui Physics\nslider Gravity 0.01\n" + Green + Paint(1) + "text Mine\ngui Save");
		Assert.DoesNotContain("Width", Gui);
		Assert.Equal("Saved!", Text("CustomMessage(Clone)"));
		LevelData d = Read("Mine")._lData;
		Assert.Equal(("Mine", 0.01f, 1.5f, 0.5f), (d.name, d.gravityScale, d.brickXScale, d.spacing));
		Assert.Equal(Bricks().Count, d.BricksTypeList.Count);
		BrickContainer p = d.BricksTypeList.Single(b => b.role != Role.Inactive);
		Assert.Equal((Role.RandomRole, GameManager.BrickSprite.Green, true), (p.role, p.sprite, p.physics));
		Assert.Equal(Painted.Single().transform.position, p.position);
		// Screenshot mode: Save writes the top 60% of the screen to Mine.png in the working folder, reading inside the screen
		string cwd = Directory.GetCurrentDirectory();
		GameManager.SCREENSHOTMODE = true;
		Directory.SetCurrentDirectory(Dir);
		try { Run("tap OK\ngui Save\nframes 2"); }
		finally { GameManager.SCREENSHOTMODE = false; Directory.SetCurrentDirectory(cwd); }
		Assert.True(File.Exists(Path.Combine(Dir, "Mine.png")));
		Assert.False(Saw("out of bounds"));
	}

	[Fact] // A saved level is listed; Edit opens it with its bricks; Play shows only its painted bricks; Delete removes it
	public void MyLevels_EditPlayDelete()
	{
		OpenEditor();
		Run(Green + Paint(2) + "text Mine\ngui Save\ntap OK");
		Vector3[] painted = Painted.Select(b => b.transform.position).ToArray();
		Run("key Escape\nframes 30");
		Assert.Equal("Mine", Text("LevelEntry(Clone)"));
		Run("tap Edit\ntap Mine\nframes 30");
		Assert.Equal("LevelEditor", Engine.CurrentScene);
		Assert.Equal(painted, Painted.Select(b => b.transform.position));
		Run("key Escape\nframes 30\ntap Mine\nframes 120");
		Assert.Equal("Level", Engine.CurrentScene);
		Assert.Equal(2, Played);
		Run("key Escape\nframes 5\ngui Exit\nframes 30\ntap Delete\ntap Mine\nframes 30");
		Assert.False(File.Exists(File_("Mine")));
		Assert.Null(Obj("LevelEntry(Clone)"));
	}

	[Fact] // Shared Levels lists the submitted pack unlocked and plays it without its blank bricks
	public void SharedLevels_ListUnlockedAndPlay()
	{
		File.WriteAllText(Path.Combine(Dir, "prefs.txt"), "i\tlevel_editor\t1\n");
		Start("frames 400\ntap My Levels\nframes 30\ntap Shared Levels\nframes 30");
		Assert.Equal("01", Text("LevelEntry(Clone)"));
		Assert.Null(Obj("Lock"));
		Run("tap 01\nframes 120");
		Assert.Equal("Level", Engine.CurrentScene);
		Assert.Equal(11, Played);
	}

	[Fact] // Upload saves and posts a valid level with its PNG; the server stores it and its answer is shown
	public void Upload_SendsToLevelServer()
	{
		string got = Path.Combine(Dir, "server");
		WithServer(got, () =>
		{
			OpenEditor();
			Run(Green + Paint(5) + "text Up\ngui Upload");
			AwaitMessage();
		});
		Assert.Equal("OK Up", Text("CustomMessage(Clone)"));
		Assert.Equal(File.ReadAllText(File_("Up")), File.ReadAllText(Path.Combine(got, "Up.xml")));
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(got, "Up.png")).Take(4));
		Assert.False(Saw("out of bounds"));
	}

	[Fact] // Under minValidBricks, or with no breakable brick, the level is saved but not sent
	public void Upload_BelowMinimumSavedNotSent()
	{
		string got = Path.Combine(Dir, "server");
		WithServer(got, () =>
		{
			OpenEditor();
			Run(Green + Paint(4) + "text Few\ngui Upload");
			Run(Indestructible + Paint(5) + "text Hard\ngui Upload");
			AwaitMessage(100);
		});
		Assert.True(File.Exists(File_("Few")) && File.Exists(File_("Hard")));
		Assert.Equal(5, Read("Hard")._lData.BricksTypeList.Count(b => b.role == Role.Indestructible));
		Assert.Empty(Directory.GetFiles(got));
		Assert.Null(Obj("CustomMessage(Clone)"));
	}

	[Fact] // With no server listening the player says the upload failed
	public void Upload_NoServerShowsFailure()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Environment.SetEnvironmentVariable("BRICKS_LEVEL_SERVER", "http://localhost:" + ((IPEndPoint)l.LocalEndpoint).Port);
		l.Stop();
		try
		{
			OpenEditor();
			Run(Green + Paint(5) + "text Up\ngui Upload");
			AwaitMessage();
		}
		finally { Environment.SetEnvironmentVariable("BRICKS_LEVEL_SERVER", null); }
		Assert.StartsWith("Upload failed: ", Text("CustomMessage(Clone)"));
	}

	[Fact] // Administrator: Moving, Circle, Select and Clone are saved, load back in the editor and play
	public void Admin_MovingCircleClone_SaveLoadPlay()
	{
		GameManager.ADMINISTRATOR = true;
		try
		{
			OpenEditor();
			var row = Bricks().Take(3).ToList();
			Run("gui Moving\nslider VDir 0.5\nslider Speed 2\nslider RotSpeed 30\n" + Green + Tap(row[0]));
			Run("gui Circle\nslider Radius 3\nslider 1 4\n" + Tap(row[1]));
			Run("gui Fixed\ngui Select\n" + Tap(row[2]) + "gui Clone\ntext Adm\ngui Save");
			// Still selecting: a touch on the message's OK in the frame Clone is pressed clones the button, which is no brick
			Vector2 ok = Camera.main.WorldToScreenPoint(Obj("OKButton").transform.position);
			HostInput.Touch(TouchPhase.Began, ok);
			HostInput.Touch(TouchPhase.Ended, ok);
			Run("gui Clone\ngui Save");
			Assert.Equal("Saved!", Text("CustomMessage(Clone)"));
			Run("tap OK");
			Assert.Equal(Role.Inactive, row[2].role);
			Vector3[] at = row.Select(b => b.transform.position).ToArray();
			LevelData d = Read("Adm")._lData;
			Assert.Equal(at[2], d.BricksTypeList.Single(b => b.role == Role.RandomRole).position);
			Run("key Escape\nframes 30\ntap Edit\ntap Adm\nframes 30");
			LE_UserBrick m = Painted.Single(b => b.isMoving && !b.circleMode), c = Painted.Single(b => b.circleMode);
			Assert.Equal((at[0], 0.5f, 2f, 30f), (m.transform.position, m.vDirection, m.speed, m.rotationSpeed));
			Assert.Equal((at[1], 3f, 4, 30f), (c.transform.position, c.radius, c.nBricksAround, c.rotationSpeed));
			Assert.Equal(at[2], Painted.Single(b => !b.isMoving).transform.position);
			Run("key Escape\nframes 30\ntap Adm\nframes 120");
			Assert.Equal(1 + 4 + 1, Played);
		}
		finally { GameManager.ADMINISTRATOR = false; }
	}
}
