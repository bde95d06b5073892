// Stands in for the game's Unity prefabs: the objects the scripts' prefab fields instantiate.
using UnityEngine;
using UnityEngine.Hosting;
using static Build;

public static class Prefabs
{
	/// <summary>Every public Sprite field of a script gets a blank sprite named after it ("redSprite" → "red").</summary>
	static void Sprites(object script)
	{
		// GetFields() with no flags returns public fields only, and a field is filled only if its
		// declared type is exactly Sprite. Replace removes every "Sprite" and is case-sensitive,
		// so a field named "sprite" is looked up whole and "hitSpriteB" becomes "hitB".
		foreach (var f in script.GetType().GetFields())
			if (f.FieldType == typeof(Sprite)) f.SetValue(script, Spr(f.Name.Replace("Sprite", "")));
	}

	/// <summary>CustomButton with its four normal and pressed sprites (button, slow, medium, fast) and a hidden "Lock".</summary>
	public static CustomButton Custom(string name, string text, float x, float y, float w, float h, CustomButton.ButtonType role)
	{
		var b = Button(name, text, x, y, w, h, typeof(CustomButton)).GetComponent<CustomButton>();
		b.bRole = role;
		string[] kinds = { "button", "slow", "medium", "fast" };
		// The loop writes indexes 0 to 3 of normalSprites and pressedSprites, so both arrays must
		// already have four slots. Each pressed sprite's name is the normal name plus " pressed",
		// for example "slow pressed".
		for (int i = 0; i < kinds.Length; i++)
		{
			b.normalSprites[i] = Spr(kinds[i]);
			b.pressedSprites[i] = Spr(kinds[i] + " pressed");
		}
		// The Lock overlay is built and then deactivated, so it starts hidden. Pack and LevelEntry
		// leave their locks active.
		Pic(Child(b.gameObject, "Lock", 0, 0), "lock").gameObject.SetActive(false);
		return b;
	}

	public static GameObject Pack()
	{
		// The using block disposes the BuildingPrefabs scope only after the return value is taken,
		// so the whole object, children included, is built inside that scope. The same holds for
		// every builder below that opens one.
		using (Engine.BuildingPrefabs())
		{
			var g = Button("PackEntry", "", 0, 0, 8, 3.5f, typeof(PackEntry)); // clear of a message's OK button at y -3
			var p = g.GetComponent<PackEntry>();
			p.normalSprite = Spr("button");
			p.pressedSprite = Spr("pressed");
			Pic(Child(g, "Lock", 3, 0), "lock");
			return g;
		}
	}

	public static GameObject LevelEntry()
	{
		using (Engine.BuildingPrefabs())
		{
			var g = Button("LevelEntry", "", 0, 0, 6, 6, typeof(LevelEntry));
			// Star i goes at x = 1.5 × (i − 2), which gives −1.5, 0 and 1.5, in one row at y −1.5.
			for (int i = 1; i <= 3; i++) Pic(Child(g, "Star" + i, 1.5f * (i - 2), -1.5f), "star");
			Pic(Child(g, "Lock", 0, 0), "lock");
			return g;
		}
	}

	// ---- the level scene ----

	public static GameObject Ball()
	{
		using (Engine.BuildingPrefabs())
		{
			var g = Obj("Ball", 0, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Ball));
			g.tag = "Ball";
			// NameToLayer("Balls") gives 11 from the LayerMask table in this program. A name
			// missing from that table would give −1.
			g.layer = LayerMask.NameToLayer("Balls");
			// Gravity scale 0 keeps gravity from pulling the ball, so only forces and collisions
			// move it. The 0.6 scale applies to the whole object, collider included.
			g.GetComponent<Rigidbody2D>().gravityScale = 0;
			g.transform.localScale = new Vector3(0.6f, 0.6f, 1);
			Pic(g, "ball");
			return g;
		}
	}

	public static GameObject Arrow()
	{
		using (Engine.BuildingPrefabs())
		{
			var g = Obj("Arrow", 0, 0);
			Pic(Child(g, "body", 1.5f, 0), "arrow");
			return g;
		}
	}

	public static GameObject Brick()
	{
		using (Engine.BuildingPrefabs())
		{
			// The body is kinematic, so gravity and collisions never push it and only code moves
			// it.
			var g = Obj("Brick", 0, 0, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(BrickMoving), typeof(Brick));
			g.tag = "Brick";
			g.layer = LayerMask.NameToLayer("Bricks");
			g.GetComponent<Rigidbody2D>().isKinematic = true;
			Pic(Child(g, "body", 0, 0), "red");
			// The MagneticField child has a trigger circle of radius 2. It is deactivated, so it
			// detects nothing until something turns it on.
			var field = Child(g, "MagneticField", 0, 0, typeof(MagneticField), typeof(CircleCollider2D));
			field.GetComponent<CircleCollider2D>().radius = 2;
			field.GetComponent<CircleCollider2D>().isTrigger = true;
			field.SetActive(false);
			var b = g.GetComponent<Brick>();
			// Sprites fills the Brick's public Sprite fields by name. Every Brick() call builds a
			// new Prize object for the prize field.
			Sprites(b);
			b.prize = Prize();
			return g;
		}
	}

	/// <summary>
	/// Prize opens no BuildingPrefabs scope of its own. Its one caller, Brick, runs it inside that
	/// scope.
	/// </summary>
	static GameObject Prize()
	{
		var g = Obj("Prize", 0, 0, typeof(Rigidbody2D), typeof(Prize));
		g.tag = "Prize";
		g.layer = LayerMask.NameToLayer("Prizes");
		g.GetComponent<Rigidbody2D>().isKinematic = true;
		Box(g, 1, 1, true);
		Pic(Child(g, "body", 0, 0), "Points");
		Pic(Child(g, "HighLight", 0, 0, typeof(PrizeHighLight)), "highlight");
		Sprites(g.GetComponent<Prize>());
		return g;
	}

	public static GameObject Missile()
	{
		using (Engine.BuildingPrefabs())
		{
			var g = Obj("Missile", 0, 0, typeof(Rigidbody2D), typeof(Missile));
			g.tag = "Missile";
			// The missile is kinematic like Brick and Prize, so only code moves it; speed starts
			// at 10.
			g.GetComponent<Rigidbody2D>().isKinematic = true;
			g.GetComponent<Missile>().speed = 10;
			Box(g, 0.3f, 0.8f, true);
			Pic(g, "missile");
			return g;
		}
	}

	// ---- the editor ----

	public static GameObject UserBrick()
	{
		using (Engine.BuildingPrefabs())
		{
			var g = Obj("UserBrick", 0, 0, typeof(LE_UserBrick));
			// UserBrick shares the "Brick" tag with the play-scene Brick but gets no Rigidbody2D,
			// no layer and no prize. Its body starts with the "inactive" sprite, and Sprites fills
			// its public Sprite fields.
			g.tag = "Brick";
			Box(g, 1, 1);
			Pic(Child(g, "body", 0, 0), "inactive");
			Sprites(g.GetComponent<LE_UserBrick>());
			return g;
		}
	}

	// ---- messages for MenuFactory, in front of the scene (z = -1) at the camera's height y ----

	public static void Factory(MenuFactory f, float y)
	{
		// Every entry is built at height y and stored in one of f's fields. The method returns
		// nothing, so those fields are its only result.
		using (Engine.BuildingPrefabs())
		{
			var c = Msg("ContinueEntry", y, "Continue?", typeof(ContinueEntry));
			Text(Child(c, "Timer", 0, 3), "");
			Text(Child(c, "Coins", 0, 1.5f), "");
			YesNo(c);
			// Find("NoButton") works only after YesNo has added that child. Run before YesNo, Find
			// would give null and .gameObject would throw.
			c.GetComponent<ContinueEntry>().noButton = c.transform.Find("NoButton").gameObject;
			f.continueEntry = c;

			var e = Msg("EndLevelEntry", y, "", typeof(EndLevelEntry));
			Text(Child(e, "Title", 0, 5), "");
			// Star i goes at x = 2.5 × (i − 2), which gives −2.5, 0 and 2.5, at y 2.5. The three
			// answers below sit at x −4.5, 0 and 4.5, and each gets a 4-wide box from Answer.
			for (int i = 1; i <= 3; i++) Pic(Child(e, "Star" + i, 2.5f * (i - 2), 2.5f), "star");
			Text(Child(e, "FinalScore", 0, 0, typeof(FinalScore)), "");
			Answer(e, "MenuButton", "Menu", -4.5f);
			Answer(e, "RetryButton", "Retry", 0);
			Answer(e, "NextButton", "Next", 4.5f);
			f.endLevelEntry = e;

			f.gameOverEntry = Msg("GameOver", y, "Game Over", typeof(GameOver));
			f.customMessageEntry = Msg("CustomMessage", y, "", typeof(PopUpMessage));
			// The OK button's YesButton gets okButton set, the Yes button in YesNo gets
			// yesnoButton set, and the No button gets neither. These flags are the only thing that
			// sets the three apart.
			Answer(f.customMessageEntry, "OKButton", "OK", 0, typeof(YesButton)).GetComponent<YesButton>().okButton = true;
			f.loadingMessageEntry = Msg("LoadingMessage", y, "Loading...");
			f.customTimedMessageEntry = Msg("TimedMessage", y, "", typeof(PopUpTimedMessage));
			f.buyEditorEntry = Msg("BuyEditor", y, "Unlock The Level Editor?", typeof(BuyEditor));
			Text(Child(f.buyEditorEntry, "Coins", 0, 1.5f), "");
			YesNo(f.buyEditorEntry);
			f.buyPackEntry = Msg("BuyPack", y, "Unlock This World?", typeof(BuyPack));
			Text(Child(f.buyPackEntry, "Coins", 0, 1.5f), "");
			YesNo(f.buyPackEntry);

			f.tutorial01Entry = Msg("Tutorial01", y, "Touch The Screen\nTo Launch The Ball");
			f.tutorial02Entry = Msg("Tutorial02", y, "", typeof(Tutorial02));
			f.tutorial03Entry = Msg("Tutorial03", y, "", typeof(Tutorial03));
			f.tutorial04Entry = Msg("Tutorial04", y, "", typeof(Tutorial04));
			f.tutorial05Entry = Msg("Tutorial05", y, "", typeof(Tutorial05));
			f.tutorial06Entry = Msg("Tutorial06", y, "", typeof(Tutorial06));

			f.updateEntry = Msg("UpdateEntry", y, "A New Version Is Available");
			Answer(f.updateEntry, "OKButton", "OK", 0, typeof(YesButton)).GetComponent<YesButton>().okButton = true;
			f.leaderboardEntry = Msg("LeaderboardChooser", y, "Hall of Fame");
			// The Facebook button at x −3 and the Google Play button at x 3 share the
			// LeaderboardEntryButtons type and differ only in which flag is set.
			Answer(f.leaderboardEntry, "FacebookButton", "Facebook", -3, typeof(LeaderboardEntryButtons)).GetComponent<LeaderboardEntryButtons>().fbButton = true;
			Answer(f.leaderboardEntry, "GoogleButton", "Google Play", 3, typeof(LeaderboardEntryButtons)).GetComponent<LeaderboardEntryButtons>().googleButton = true;
		}
	}

	static GameObject Msg(string name, float y, string text, params System.Type[] comps)
	{
		// Obj takes only x and y, so the position is set a second time to give z −1. comps go to
		// the root object, which also carries the text and a "panel" body child.
		var g = Text(Obj(name, 0, y, comps), text);
		g.transform.position = new Vector3(0, y, -1);
		Pic(Child(g, "body", 0, 0), "panel");
		return g;
	}

	static GameObject Answer(GameObject parent, string name, string text, float x, params System.Type[] comps)
	{
		// Every answer sits at y −3 under its parent, with a "button" body and a 4 by 2 box. It is
		// returned so that callers can reach its components.
		var b = Text(Child(parent, name, x, -3, comps), text);
		Pic(Child(b, "body", 0, 0), "button");
		Box(b, 4, 2);
		return b;
	}

	static void YesNo(GameObject g)
	{
		Answer(g, "YesButton", "Yes", -3, typeof(YesButton)).GetComponent<YesButton>().yesnoButton = true;
		Answer(g, "NoButton", "No", 3, typeof(YesButton));
	}
}
