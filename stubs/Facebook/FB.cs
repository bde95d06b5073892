// Stand-in for the Facebook SDK for Unity: FB with an in-memory Graph of a stand-in user and two other players.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; internal set; }
}

public static class FBScreen
{
	public class Layout
	{
		readonly string text;
		internal Layout(string text) { this.text = text; }
		public override string ToString() { return text; }
	}
	public static Layout CenterVertical() { return new Layout("CenterVertical"); }
	public static Layout CenterHorizontal() { return new Layout("CenterHorizontal"); }
	public static Layout Top(float top) { return new Layout("Top(" + top + ")"); }
	public static Layout Left(float left) { return new Layout("Left(" + left + ")"); }
}

public static class FB
{
	class Player { public string id, name; public long? score; }

	const string Me = "1001";
	static List<Player> graph;
	static bool initialized;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? Me : ""; } }

	static FB() { ResetForTest(); }

	public static void ResetForTest()
	{
		initialized = false;
		IsLoggedIn = false;
		graph = new List<Player> {
			new Player { id = Me, name = "Stand In" },
			new Player { id = "1002", name = "Ann Other", score = 150 },
			new Player { id = "1003", name = "Bo Third", score = 40 } };
	}

	static void Log(string s) { Debug.Log("[facebook] " + s); }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		initialized = true;
		Log("init");
		onInitComplete?.Invoke();
	}

	/// <summary>
	/// In this stub, Login succeeds at once with no dialog as long as Init has run. The Facebook
	/// SDK instead shows its login dialog, which the user may cancel.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		if (!initialized)
		{
			Log("login refused: FB.Init not called");
			callback?.Invoke(new FBResult(null, "FB.Init not called"));
			return;
		}
		IsLoggedIn = true;
		Log("login " + Me + " (Stand In), scope " + scope);
		callback?.Invoke(new FBResult(Json.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", Me } })));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		Log("logout");
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FBResult r = Graph(query, method, formData);
		string form = formData == null ? "" : " {" + string.Join(", ", formData.Select(kv => kv.Key + "=" + kv.Value)) + "}";
		Log(method + " " + query + form + " -> " + (r.Error != null ? "error: " + r.Error : r.Texture != null ? "picture " + r.Texture.width + "x" + r.Texture.height : r.Text));
		callback?.Invoke(r);
	}

	/// <summary>
	/// This stub drops the WWWForm, unlike the Facebook SDK, which sends it with the request.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
	{
		API(query, method, callback);
	}

	static FBResult Graph(string query, HttpMethod method, Dictionary<string, string> form)
	{
		if (!IsLoggedIn) return new FBResult(null, "An active access token must be used");
		string[] path = query.Split('?')[0].Trim('/').Split('/');
		Player who = graph.FirstOrDefault(p => p.id == (path[0] == "me" ? Me : path[0]));
		if (path.Length == 1 && who != null && method == HttpMethod.GET)
			return new FBResult(Json.Serialize(new Dictionary<string, object> { { "id", who.id }, { "name", who.name } }));
		if (path.Length == 2 && path[1] == "scores")
		{
			long score;
			if (who != null && method == HttpMethod.POST && form != null && form.ContainsKey("score") && long.TryParse(form["score"], out score))
			{
				who.score = score;
				return new FBResult(Json.Serialize(new Dictionary<string, object> { { "success", true } }));
			}
			if (method == HttpMethod.GET) // a user's own score, or the app's scores of every player
				return new FBResult(Json.Serialize(new Dictionary<string, object> { { "data", graph
					.Where(p => p.score != null && (who == null || p == who)).OrderByDescending(p => p.score)
					.Select(p => new Dictionary<string, object> {
						{ "user", new Dictionary<string, object> { { "id", p.id }, { "name", p.name } } },
						{ "score", p.score.Value } }).ToList() } }));
		}
		if (path.Length == 2 && path[1] == "picture" && who != null && method == HttpMethod.GET)
			return new FBResult("") { Texture = new Texture2D(50, 50) };
		return new FBResult(null, "(#803) Unknown path or method: " + method + " " + query);
	}

	/// <summary>
	/// In this stub, PublishInstall, GetDeepLink, AppRequest and Feed only log and never call their
	/// callbacks. The Facebook SDK reports each result through the callback.
	/// </summary>
	public static void PublishInstall(FacebookDelegate callback) { Log("publish install"); }

	public static void GetDeepLink(FacebookDelegate callback) { Log("get deep link"); }

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Log("app request \"" + message + "\" to " + (to == null ? "(friend selector)" : string.Join(",", to)) + " title \"" + title + "\"");
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Log("feed to \"" + toId + "\" link \"" + link + "\" name \"" + linkName + "\"");
	}

	public static class Canvas
	{
		public static void Pay(string product) { Log("canvas pay " + product); }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0, params FBScreen.Layout[] layoutParams)
		{
			Log("canvas resolution " + width + "x" + height + " fullscreen=" + fullscreen + " " + string.Join(" ", layoutParams.Select(l => l.ToString())));
		}
	}

	public static class AppEvents
	{
		public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Log("app event " + logEvent + " " + valueToSum + (parameters == null ? "" : " " + Json.Serialize(parameters)));
		}
	}
}
