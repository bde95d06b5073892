// The console player: plays the Unity player's part (builds the scenes, runs the frames, feeds input).
//
// PlayerHost, for the console and for tests in-process:
//   var p = new PlayerHost("Android");   // or "WindowsEditor": resets the engine, registers the scenes, loads "Intro"
//   p.Run("frames 400"); p.Run("tap Play"); p.Run("dump");
//   p.Output                             // every line so far: logs, "[scene] X", sounds, command answers
//   p.Quit                               // `quit` typed or Application.Quit called
// Commands: frames N | tap NAME | tap X Y | drag X1 Y1 X2 Y2 | key NAME | gui LABEL | text VALUE | slider LABEL VALUE
//           | scroll N (mouse wheel) | shake | dump | prefs | quit. Blank lines and lines starting with '#' are skipped.
// tap NAME: the newest active object of that name, else whose TextMesh text is NAME (any case), colliders first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;

public class PlayerHost
{
	public readonly List<string> Output = new List<string>();
	readonly Action<string> echo;
	readonly bool touch;
	bool quit;

	public bool Quit => quit || Engine.QuitRequested;

	public PlayerHost(string platform, Action<string> echo = null)
	{
		this.echo = echo;
		Engine.Reset();
		Engine.Log = Print;
		Engine.Platform = Enum.Parse<RuntimePlatform>(platform, true);
		touch = Engine.Platform == RuntimePlatform.Android || Engine.Platform == RuntimePlatform.IPhonePlayer;
		Scenes.Register();
		Engine.LoadScene("Intro");
	}

	void Print(string line)
	{
		Output.Add(line);
		echo?.Invoke(line);
	}

	public void Run(string line)
	{
		line = line.Trim();
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || line.StartsWith("#")) return;
		string rest = line.Substring(a[0].Length).Trim();
		try
		{
			switch (a[0].ToLowerInvariant())
			{
				case "frames": Frames(int.Parse(a[1])); break;
				case "tap":
					if (a.Length == 3 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
						&& float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
						Tap(new Vector3(x, y, 0));
					else if (Target(rest) is GameObject g) Tap(g.transform.position);
					else Print("no object: " + rest);
					break;
				case "drag": Drag(new Vector3(F(a[1]), F(a[2]), 0), new Vector3(F(a[3]), F(a[4]), 0)); break;
				case "key": HostInput.Key(Enum.Parse<KeyCode>(a[1], true)); Frames(1); break;
				case "gui": HostGUI.Press(rest); Frames(2); break;
				case "text": HostGUI.SetText(rest); Frames(2); break;
				case "slider": HostGUI.SetSlider(rest.Substring(0, rest.LastIndexOf(' ')), F(a[a.Length - 1])); Frames(2); break;
				case "scroll": HostInput.Axis("Mouse ScrollWheel", F(a[1])); Frames(1); break;
				case "shake": Shake(); break;
				case "dump": Dump(); break;
				case "prefs": Prefs(); break;
				case "quit": quit = true; break;
				default: Print("unknown command: " + line); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Print("bad command: " + line);
		}
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
	}

	static GameObject Target(string name)
	{
		bool Same(string s) => s != null && string.Equals(s.Trim(), name, StringComparison.OrdinalIgnoreCase);
		var objs = Engine.ActiveObjects().Reverse().ToList();
		var named = objs.Where(g => Same(g.name)).Concat(objs.Where(g => Same(g.GetComponent<TextMesh>()?.text))).ToList();
		return named.FirstOrDefault(g => g.GetComponent<Collider2D>() != null) ?? named.FirstOrDefault();
	}

	static Vector2 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

	// A press and a release at one point, then two more frames.
	void Tap(Vector3 world)
	{
		Vector2 p = Screen(world);
		if (touch)
		{
			HostInput.Touch(TouchPhase.Began, p);
			HostInput.Touch(TouchPhase.Ended, p);
			HostInput.MouseButton(false, p); // Input.mousePosition follows the finger, as on a phone
		}
		else
		{
			HostInput.MouseButton(true, p);
			HostInput.MouseButton(false, p);
		}
		Frames(4);
	}

	void Drag(Vector3 from, Vector3 to)
	{
		const int steps = 10;
		Vector2 a = Screen(from), b = Screen(to);
		for (int i = 0; i <= steps + 1; i++)
		{
			Vector2 p = Vector3.Lerp(a, b, Math.Min(i, steps) / (float)steps);
			if (touch) HostInput.Touch(i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved, p);
			else HostInput.MouseButton(i <= steps, p);
		}
		Frames(steps + 4);
	}

	// Strong acceleration alternating in y for a few frames, then still again.
	void Shake()
	{
		Vector3 still = HostInput.Acceleration;
		for (int i = 0; i < 8; i++)
		{
			HostInput.Acceleration = still + new Vector3(0, i % 2 == 0 ? 2f : -2f, 0);
			Frames(1);
		}
		HostInput.Acceleration = still;
		Frames(30);
	}

	static string N(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);

	static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

	void Dump()
	{
		Print("scene: " + Engine.CurrentScene);
		foreach (GameObject g in Engine.ActiveObjects())
		{
			Transform t = g.transform;
			string s = Path(t) + " (" + N(t.position.x) + ", " + N(t.position.y) + ")";
			float rot = t.eulerAngles.z;
			if (Math.Abs(rot) > 0.005f && Math.Abs(rot - 360) > 0.005f) s += " rot=" + N(rot);
			if (t.localScale != Vector3.one) s += " scale=(" + N(t.localScale.x) + ", " + N(t.localScale.y) + ")";
			TextMesh tm = g.GetComponent<TextMesh>();
			if (tm != null) s += " text=\"" + tm.text.Replace("\n", "\\n") + "\"";
			SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
			if (sr != null && sr.sprite != null) s += " sprite=" + sr.sprite.name;
			Print(s);
		}
		foreach (string t in HostGUI.LastPassTexts) Print("gui: " + t);
	}

	// PlayerPrefs' file (see stubs/UnityEngine/PlayerPrefs.cs): one "type<TAB>key<TAB>value" a line.
	void Prefs()
	{
		string f = Environment.GetEnvironmentVariable("BRICKS_PREFS_FILE");
		if (string.IsNullOrEmpty(f)) f = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bricks", "prefs.txt");
		if (!File.Exists(f)) return;
		foreach (string l in File.ReadAllLines(f))
		{
			string[] p = l.Split('\t');
			if (p.Length == 3) Print(p[1] + " = " + p[2]);
		}
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		int i = Array.IndexOf(args, "--platform");
		var host = new PlayerHost(i >= 0 && i + 1 < args.Length ? args[i + 1] : "Android", Console.WriteLine);
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null) host.Run(line);
	}
}
