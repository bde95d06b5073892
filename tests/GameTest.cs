using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game in the player with its own PlayerPrefs file, data folder and Google Play cloud.
public abstract class GameTest : IDisposable
{
	protected readonly string Dir = Path.Combine(Path.GetTempPath(), "bricks-test-" + Guid.NewGuid().ToString("N"));
	protected PlayerHost P;

	protected GameTest()
	{
		Directory.CreateDirectory(Dir);
		Environment.SetEnvironmentVariable("BRICKS_PREFS_FILE", Path.Combine(Dir, "prefs.txt"));
		Environment.SetEnvironmentVariable("BRICKS_DATA_DIR", Path.Combine(Dir, "data"));
		Environment.SetEnvironmentVariable("BRICKS_CLOUD_DIR", Path.Combine(Dir, "cloud"));
	}

	// Starts the player at Intro and runs the commands, one a line.
	protected PlayerHost Start(string commands = "frames 400", string platform = "Android")
	{
		P = new PlayerHost(platform);
		Run(commands);
		return P;
	}

	protected void Run(string commands)
	{
		foreach (string line in commands.Split('\n')) P.Run(line);
	}

	protected bool Saw(string text) => P.Output.Any(l => l.Contains(text));

	protected int Count(string text) => P.Output.Count(l => l.Contains(text));

	protected void Clear() => P.Output.Clear();

	protected static GameObject Obj(string name) => Engine.ActiveObjects().LastOrDefault(g => g.name == name);

	protected static string Text(string name) => Obj(name)?.GetComponent<TextMesh>()?.text;

	public void Dispose()
	{
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
