// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): a front for the active platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;
		public static ISocialPlatform Active
		{
			get { return active ?? (active = new Local()); }
			set { active = value; }
		}
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	// Unity's default platform where no social service exists: nobody ever signs in.
	public class Local : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return false; } }
		public string userName { get { return ""; } }
		public string id { get { return "0"; } }
		/// <summary>
		/// Sign-in always fails and authenticated stays false here, unlike Unity's Local platform,
		/// which signs in a made-up local user and reports success.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("[social] no social platform: sign-in fails");
			callback?.Invoke(false);
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[social] no social platform: score " + score + " to " + board + " not reported");
			callback?.Invoke(false);
		}
		public void ShowLeaderboardUI() { Debug.Log("[social] no social platform: no leaderboard"); }
	}
}
