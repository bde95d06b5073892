// Stand-in for the game's level server: stores uploaded levels and answers the version check, on localhost over HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class LevelServerHost
{
	static HttpListener listener;
	static Thread loop;
	static string dir, version;

	public static void Start(int port, string levelsDir, string latestVersion)
	{
		dir = levelsDir;
		version = latestVersion;
		Directory.CreateDirectory(dir);
		listener = new HttpListener();
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		loop = new Thread(Serve) { IsBackground = true };
		loop.Start(listener);
		Console.WriteLine("[levelserver] listening on http://localhost:" + port + "/, storing in " + Path.GetFullPath(dir) + ", version " + version);
	}

	public static void Stop()
	{
		if (listener == null) return;
		listener.Close();
		loop.Join();
		listener = null;
		Console.WriteLine("[levelserver] stopped");
	}

	static void Serve(object l)
	{
		HttpListener me = (HttpListener)l;
		while (true)
		{
			HttpListenerContext c;
			try { c = me.GetContext(); }
			catch (Exception) { return; } // closed by Stop
			int status = 200;
			string answer;
			string route = c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath.TrimEnd('/');
			try
			{
				if (route == "GET /version") answer = version;
				else if (route == "GET /levels")
					answer = string.Join("\n", Directory.GetFiles(dir, "*.xml").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
				else if (route == "POST /levels") answer = Store(c.Request, ref status);
				else { status = 404; answer = "not found"; }
				Console.WriteLine("[levelserver] " + route + " -> " + status + " " + answer.Replace("\n", ", "));
				byte[] body = Encoding.UTF8.GetBytes(answer);
				c.Response.StatusCode = status;
				c.Response.ContentType = "text/plain; charset=utf-8";
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
			catch (Exception e) { Console.WriteLine("[levelserver] " + route + " -> failed: " + e.Message); }
		}
	}

	static string Store(HttpListenerRequest req, ref int status)
	{
		Dictionary<string, byte[]> parts = ReadMultipart(req);
		string name = parts.ContainsKey("name") ? Path.GetFileName(Encoding.UTF8.GetString(parts["name"]).Trim()) : "";
		if (name == "" || !parts.ContainsKey("data")) { status = 400; return "missing name or data"; }
		File.WriteAllBytes(Path.Combine(dir, name + ".xml"), parts["data"]);
		if (parts.ContainsKey("screenshot")) File.WriteAllBytes(Path.Combine(dir, name + ".png"), parts["screenshot"]);
		return "OK " + name;
	}

	// multipart/form-data: part name -> content. Latin-1 keeps every byte as one char, so binary parts survive.
	static Dictionary<string, byte[]> ReadMultipart(HttpListenerRequest req)
	{
		var parts = new Dictionary<string, byte[]>();
		string type = req.ContentType ?? "";
		int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
		if (!type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) || b < 0) return parts;
		string boundary = "--" + type.Substring(b + 9).Split(';')[0].Trim('"', ' ');
		var ms = new MemoryStream();
		req.InputStream.CopyTo(ms);
		string body = Encoding.Latin1.GetString(ms.ToArray());
		foreach (string part in body.Split(boundary).Skip(1))
		{
			int end = part.IndexOf("\r\n\r\n");
			if (end < 0) continue; // the closing "--"
			string head = part.Substring(0, end);
			int n = head.IndexOf(" name=\"");
			if (n < 0) continue;
			string partName = head.Substring(n + 7, head.IndexOf('"', n + 7) - n - 7);
			string content = part.Substring(end + 4);
			if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
			parts[partName] = Encoding.Latin1.GetBytes(content);
		}
		return parts;
	}
}
