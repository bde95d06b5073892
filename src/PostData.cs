using System.Collections;
using UnityEngine;

/// <summary>Uploads a level (its data and screenshot) to the game's level server and shows the answer.</summary>
public class PostData : MonoBehaviour {

	public void Post(string levelName, string data, byte[] screenshot) {
		StartCoroutine(Send(levelName, data, screenshot));
	}

	IEnumerator Send(string levelName, string data, byte[] screenshot) {
		WWWForm form = new WWWForm();
		form.AddField("name", levelName);
		form.AddField("data", data);
		form.AddBinaryData("screenshot", screenshot, levelName + ".png", "image/png");
		WWW w = new WWW(GameManager.LevelServer + "/levels", form);
		yield return w;
		GameManager.PopUpMessage(string.IsNullOrEmpty(w.error) ? w.text : "Upload failed: " + w.error);
	}
}
