// Stand-in for the game's level server: the console program (dotnet run --project stubs/LevelServer -- [port]); Ctrl+C stops it.
using System;
using System.Threading;

int port = args.Length > 0 ? int.Parse(args[0]) : int.Parse(Environment.GetEnvironmentVariable("BRICKS_LEVEL_SERVER_PORT") ?? "8731");
LevelServerHost.Start(port, Environment.GetEnvironmentVariable("BRICKS_LEVEL_SERVER_DIR") ?? "levels-received",
	Environment.GetEnvironmentVariable("BRICKS_LATEST_VERSION") ?? "1.0");
var stop = new ManualResetEvent(false);
Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
stop.WaitOne();
LevelServerHost.Stop();
