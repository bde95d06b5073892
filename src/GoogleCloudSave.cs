using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

/// <summary>
/// The game's progress (GameProgress) in Google Play's cloud slot 0. LoadFromCloud sets loading until
/// the answer is in; progress then holds what the cloud had (null when it had nothing).
/// </summary>
public class GoogleCloudSave : OnStateLoadedListener {
	public static GoogleCloudSave sInstance = new GoogleCloudSave();
	public bool loading;
	public GameProgress progress;

	public void LoadFromCloud() {
		loading = true;
		PlayGamesPlatform.Instance.LoadState(0, this);
	}

	public void SaveToCloud(GameProgress p) {
		PlayGamesPlatform.Instance.UpdateState(0, p.ToBytes(), this);
	}

	public void OnStateLoaded(bool success, int slot, byte[] data) {
		progress = success && data != null && data.Length > 0 ? GameProgress.FromBytes(data) : null;
		loading = false;
	}

	// Both sides changed: keep the merge of the two.
	public byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData) {
		GameProgress p = GameProgress.FromBytes(localData);
		p.MergeWith(GameProgress.FromBytes(serverData));
		return p.ToBytes();
	}

	public void OnStateSaved(bool success, int slot) {
		Debug.Log("Cloud save " + (success ? "done" : "failed"));
	}
}
