// Stand-in for the Google Play Games plug-in: sign-in of a stand-in user and leaderboards in memory; cloud save slots
// in files, which outlive a run and are shared by runs with other PlayerPrefs (env BRICKS_CLOUD_DIR, else ~/.bricks/cloud).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
		void OnStateLoaded(bool success, int slot, byte[] data);
		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
		void OnStateSaved(bool success, int slot);
	}
}

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }
		public string userName { get { return authenticated ? "Stand In" : ""; } }
		public string id { get { return authenticated ? "1001" : ""; } }
		/// <summary>
		/// In this stub, sign-in always succeeds at once and shows no UI. The plug-in may run a
		/// sign-in flow, and that flow can report failure.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("[gpg] signed in as Stand In (1001)");
			callback?.Invoke(true);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		readonly Dictionary<string, long> board = new Dictionary<string, long>(); // leaderboard id -> the user's best score

		public ILocalUser localUser { get { return user; } }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			Debug.Log("[gpg] activated");
			return Instance;
		}

		public static void ResetForTest() { instance = null; Social.Active = null; }

		static string SlotFile(int slot)
		{
			string dir = Environment.GetEnvironmentVariable("BRICKS_CLOUD_DIR");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bricks", "cloud");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, "slot" + slot);
		}

		public void SignOut()
		{
			user.authenticated = false;
			Debug.Log("[gpg] signed out");
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok && (!this.board.ContainsKey(board) || this.board[board] < score)) this.board[board] = score;
			Debug.Log("[gpg] report score " + score + " to " + board + (ok ? ": ok" : ": failed, not signed in"));
			callback?.Invoke(ok);
		}

		public void ShowLeaderboardUI()
		{
			if (board.Count == 0) Debug.Log("[gpg] leaderboards: none");
			foreach (string id in board.Keys.ToList()) ShowLeaderboardUI(id);
		}

		public void ShowLeaderboardUI(string id)
		{
			long best;
			Debug.Log("[gpg] leaderboard " + id + ": " + (board.TryGetValue(id, out best) ? "1. Stand In " + best : "no scores"));
		}

		/// <summary>
		/// This stub never calls OnStateConflict and reads only the local slot file. The plug-in
		/// calls it when local and cloud data for a slot conflict.
		/// </summary>
		public void LoadState(int slot, OnStateLoadedListener listener)
		{
			byte[] data = File.Exists(SlotFile(slot)) ? File.ReadAllBytes(SlotFile(slot)) : new byte[0];
			Debug.Log("[gpg] cloud load slot " + slot + (user.authenticated ? ": " + data.Length + " bytes" : ": failed, not signed in"));
			listener.OnStateLoaded(user.authenticated, slot, user.authenticated ? data : null);
		}

		public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
		{
			if (user.authenticated) File.WriteAllBytes(SlotFile(slot), data);
			Debug.Log("[gpg] cloud save slot " + slot + (user.authenticated ? ": " + data.Length + " bytes" : ": failed, not signed in"));
			listener?.OnStateSaved(user.authenticated, slot);
		}
	}
}
