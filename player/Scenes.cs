// Stands in for the game's Unity scenes: one builder per scene that the code loads by name.
using System;
using UnityEngine;
using UnityEngine.Hosting;
using static Build;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene(GameManager.mainSceneString, MainMenu);
		Engine.RegisterScene(GameManager.worldsSceneString, Worlds);
		Engine.RegisterScene(GameManager.levelsMenuSceneString, LevelsMenu);
		Engine.RegisterScene(GameManager.levelSceneString, Level);
		Engine.RegisterScene(GameManager.endLessSceneString, Level);
		Engine.RegisterScene(GameManager.editorSceneString, Editor);
		Engine.RegisterScene("Store", Store);
	}

	// AudioManager, AdsManager and AnalyticsManager keep themselves across scenes; made where missing.
	static void Managers()
	{
		if (GameObject.Find("AudioManager") == null)
		{
			var a = Obj("AudioManager", 0, 0, typeof(AudioManager)).GetComponent<AudioManager>();
			a.coinCatch = Clip("coin"); a.explosionAudio = Clip("explosion"); a.brickCollisionAudio = Clip("brick");
			a.hardBrickCollisionAudio = Clip("hard brick"); a.loseAudio = Clip("lose"); a.winAudio = Clip("win"); a.buttonSound = Clip("button");
		}
		if (GameObject.Find("AdsManager") == null) Obj("AdsManager", 0, 0, typeof(AdsManager));
		if (GameObject.Find("AnalyticsManager") == null)
		{
			var g = Obj("AnalyticsManager", 0, 0, typeof(CGoogleAnalytics), typeof(AnalyticsManager));
			g.GetComponent<AnalyticsManager>().ga = g.GetComponent<CGoogleAnalytics>();
		}
	}

	// The managers, a camera, and "Scripts" (tag Scripts) with a MenuFactory and the given scripts.
	static GameObject Common(float camY, float camSize, params Type[] scripts)
	{
		Cam(camY, camSize);
		var s = Obj("Scripts", 0, 0, scripts);
		s.tag = "Scripts";
		Prefabs.Factory(s.AddComponent<MenuFactory>(), camY);
		return s;
	}

	static void Cam(float y, float size)
	{
		Managers();
		var cam = Obj("Main Camera", 0, y, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, y, -10);
		cam.GetComponent<Camera>().orthographicSize = size;
	}

	static void Intro()
	{
		Cam(0, 16);
		var intro = Obj("Intro", 0, 0, typeof(Intro));
		Pic(Child(intro, "background", 0, 0), "background");
		Pic(Child(intro, "icon", 0, 0), "icon");
	}

	static void MainMenu()
	{
		var s = Common(0, 16, typeof(Menu), typeof(FBLeaderBoard));
		s.GetComponent<FBLeaderBoard>().skin = new GUISkin();
		using (Engine.BuildingPrefabs())
		{
			var m = Obj("MenuMusic", 0, 0, typeof(MenuMusic));
			m.tag = "MenuMusic";
			m.GetComponent<AudioSource>().clip = Clip("menu music");
			m.GetComponent<MenuMusic>().startAwake = true;
			s.GetComponent<Menu>().musicPrefab = m;
		}
		Pic(Obj("Logo", 0, 12.5f, typeof(BouncyEffect)), "logo");
		Entry("Play", "Play", 0, 9, GameManager.worldsSceneString);
		Entry("Endless", "Endless", 0, 6, GameManager.endLessSceneString).endless = true;
		Prefabs.Custom("MyLevels", "My Levels", 0, 3, 4, 2.4f, CustomButton.ButtonType.EditorScene);
		Prefabs.Custom("Shop", "Shop", 0, 0, 4, 2.4f, CustomButton.ButtonType.Shop);
		Entry("SignIn", "Sign In", -4.5f, -3.5f, "LogIn");
		Entry("Facebook", "Facebook", 4.5f, -3.5f, "LogInFB");
		Entry("Post", "Post", -4.5f, -6.5f, "Post");
		Entry("HallOfFame", "Hall of Fame", 4.5f, -6.5f, "Fame");
		Entry("HighScore", "0", 0, -9.5f, "Score");
		var music = Toggle("Music", -6, -13.5f, typeof(DeactivateMusic)).GetComponent<DeactivateMusic>();
		music.m_enabled = Spr("music on"); music.m_disabled = Spr("music off");
		var sfx = Toggle("SFX", 6, -13.5f, typeof(DeactivateSFX)).GetComponent<DeactivateSFX>();
		sfx.s_enabled = Spr("sfx on"); sfx.s_disabled = Spr("sfx off");
		Pic(Obj("LoadingFade", 0, 0, typeof(LoadingFade)), "loading");
		Pic(Obj("Fade", 0, 0), "fade").color = new Color(1, 1, 1, 0);
		Pic(Child(Obj("Pendulum", 0, 16, typeof(Pendulum)), "body", 0, -3), "pendulum");
		float[] xs = { -7.5f, 7.5f, -3f, 3f };
		for (int i = 0; i < xs.Length; i++)
		{
			var f = Obj("FallingBrick", xs[i], 20 - 10 * i, typeof(FallingBrick));
			Pic(Child(f, "body", 0, 0), "brick");
			var fb = f.GetComponent<FallingBrick>();
			for (int k = 0; k < fb.sprites.Length; k++) fb.sprites[k] = Spr("brick " + k);
		}
	}

	static MenuEntry Entry(string name, string text, float x, float y, string level)
	{
		var e = Button(name, text, x, y, 4, 2.4f, typeof(MenuEntry)).GetComponent<MenuEntry>();
		e.associatedLevel = level;
		e.normalSprite = Spr("button");
		e.pressedSprite = Spr("pressed");
		return e;
	}

	static GameObject Toggle(string name, float x, float y, Type script) => Button(name, null, x, y, 2.5f, 2.5f, script);

	// Worlds menu: PacksMenu lists the packs and takes the touches; GeralInputs takes Escape.
	static void Worlds()
	{
		var s = Common(0, 16, typeof(PacksMenu), typeof(GeralInputs));
		var pm = s.GetComponent<PacksMenu>();
		pm.packEntry = Prefabs.Pack();
		pm.dragSpeed = 1; // pixels * 1 * 1/60 s: the list follows the finger (32 world units over 1920 pixels)
	}

	static void LevelsMenu()
	{
		var s = Common(0, 16, typeof(LevelsMenu), typeof(GeralInputs));
		var lm = s.GetComponent<LevelsMenu>();
		lm.levelEntry = Prefabs.LevelEntry();
		lm.dragSpeed = 60; // world units * 60 * 1/60 s: the list follows the finger
		using (Engine.BuildingPrefabs()) lm.customButton = Prefabs.Custom("CustomButton", "", 0, 0, 6, 3.5f, CustomButton.ButtonType.EasyMode).gameObject;
		// My levels: other users' levels (the submitted pack), in front of the scrolling entries.
		if (GameManager.levelType == GameManager.LevelType.UserLevels)
			Prefabs.Custom("SharedLevels", "Shared Levels", 0, -14, 8, 2.4f, CustomButton.ButtonType.LoadOtherUsersLevels).transform.position = new Vector3(0, -14, -0.5f);
	}

	// The level scene, also the endless one: the play field is x -9..9, y up to 24; the pad near the bottom.
	static void Level()
	{
		Text(Obj("Score", -6, 23, typeof(Score)), "0");
		Obj("BrickExplosionFX", 0, 0, typeof(ParticleSystem)).tag = "BrickExplosionFX";
		Obj("MissileExplosionFX", 0, 0, typeof(ParticleSystem)).tag = "MissileExplosionFX";
		if (GameObject.FindGameObjectWithTag("LevelMusic") == null)
		{
			var m = Obj("LevelMusic", 0, 0, typeof(LevelsMusic));
			m.tag = "LevelMusic";
			var lm = m.GetComponent<LevelsMusic>();
			lm.startAwake = true;
			for (int i = 0; i < lm.musics.Length; i++) lm.musics[i] = Clip("level music " + (i + 1));
		}
		var pad = Obj("Player", 0, -10, typeof(Rigidbody2D), typeof(PlayerPad));
		pad.tag = "Player";
		pad.GetComponent<Rigidbody2D>().isKinematic = true;
		pad.GetComponent<PlayerPad>().speed = 20; // closes 1/3 of the gap to the finger each frame
		Box(pad, 3, 0.5f);
		Pic(Child(pad, "body", 0, 0), "pad");
		Wall("LeftWall", -9.5f, 6, 1, 40);
		Wall("RightWall", 9.5f, 6, 1, 40);
		Wall("TopWall", 0, 24.5f, 20, 1);
		Box(Obj("Kill", 0, -14), 40, 1, true).gameObject.tag = "Kill";
		var bottom = Obj("BottomTrigger", 0, -12.5f, typeof(BottomTrigger));
		Box(bottom, 19, 0.5f, true);
		Pic(Child(bottom, "body", 0, 0), "barrier");
		Box(Obj("BrickBlock", 0, -8.5f, typeof(BrickBlock)), 19, 0.5f, true);

		var s = Common(6, 19, typeof(Initiator), typeof(BallsContainer), typeof(BricksContainer), typeof(PauseMenu),
			typeof(CameraShake), typeof(GeralInputs), typeof(_LevelSaveLoad));
		var init = s.GetComponent<Initiator>();
		init.playerTransform = pad.transform;
		init.startBallPosition = new Vector3(0, -9.2f, 0);
		init.ball = Prefabs.Ball();
		init.arrow = Prefabs.Arrow();
		s.GetComponent<BricksContainer>().brick = Prefabs.Brick();
		s.GetComponent<PauseMenu>().skin = new GUISkin();
		pad.GetComponent<PlayerPad>().missile = Prefabs.Missile();
	}

	static void Wall(string name, float x, float y, float w, float h)
	{
		var g = Obj(name, x, y);
		g.tag = "Wall";
		g.layer = LayerMask.NameToLayer("Walls");
		Box(g, w, h);
	}

	// Editor: LE_UserBricksManager builds the grid (y 7..25) and the palette below it, and takes the touches.
	static void Editor()
	{
		Common(10, 16, typeof(_LevelSaveLoad), typeof(PostData), typeof(GeralInputs));
		var m = Obj("BricksManager", 0, 0, typeof(LE_UserBricksManager)).GetComponent<LE_UserBricksManager>();
		m.skin = new GUISkin();
		m.brickPrefab = Prefabs.UserBrick();
	}

	// Store: CustomMenu turns the touches into clicks on the buttons and takes Escape. Nothing at y -2..-4, where
	// the messages' OK button is: a message closes on the press, so the release would reach a button behind it.
	static void Store()
	{
		Common(0, 16, typeof(CustomMenu));
		Prefabs.Custom("Buy500Coins", "500 Coins", 0, 11, 6, 3, CustomButton.ButtonType.Buy500Coins);
		Prefabs.Custom("Buy1000Coins", "1000 Coins", 0, 7.5f, 6, 3, CustomButton.ButtonType.Buy1000Coins);
		Prefabs.Custom("BuyEditor", "Level Editor", 0, 4, 6, 3, CustomButton.ButtonType.BuyEditor);
		Prefabs.Custom("BuyNoAds", "No Ads", 0, 0.5f, 6, 3, CustomButton.ButtonType.BuyNoAds);
		Prefabs.Custom("Restore", "Restore", 0, -7, 6, 3, CustomButton.ButtonType.Restore);
	}
}

/// <summary>Small helpers to make objects with the normal engine API.</summary>
public static class Build
{
	public static GameObject Obj(string name, float x, float y, params Type[] comps)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		foreach (Type t in comps) g.AddComponent(t);
		return g;
	}

	public static GameObject Child(GameObject parent, string name, float x, float y, params Type[] comps)
	{
		var g = Obj(name, 0, 0, comps);
		g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	public static Sprite Spr(string name) => new Sprite { name = name };
	public static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>A SpriteRenderer showing a blank sprite of this name (none when null).</summary>
	public static SpriteRenderer Pic(GameObject g, string sprite)
	{
		var r = g.GetComponent<SpriteRenderer>() ?? g.AddComponent<SpriteRenderer>();
		if (sprite != null) r.sprite = Spr(sprite);
		return r;
	}

	public static GameObject Text(GameObject g, string text)
	{
		(g.GetComponent<TextMesh>() ?? g.AddComponent<TextMesh>()).text = text;
		return g;
	}

	public static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false)
	{
		var b = g.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>A button: text (none when null), a "body" child with the button sprite and a box collider.</summary>
	public static GameObject Button(string name, string text, float x, float y, float w, float h, params Type[] comps)
	{
		var g = Obj(name, x, y, comps);
		if (text != null) Text(g, text);
		Pic(Child(g, "body", 0, 0), "button");
		Box(g, w, h);
		return g;
	}
}
