using System.IO;
using UnityEngine;

/// <summary>
/// Sends a level by mail. There is no mail server here, so the level file and its screenshot go to an
/// outbox folder beside (not inside) persistentDataPath, which lists the user's levels.
/// </summary>
public static class SendEmail {
	public static bool SendLevelAttachment(string levelName, string path, byte[] bytes) {
		try {
			string outbox = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "..", "outbox"));
			Directory.CreateDirectory(outbox);
			File.Copy(path, Path.Combine(outbox, Path.GetFileName(path)), true);
			File.WriteAllBytes(Path.Combine(outbox, levelName + ".png"), bytes);
			return true;
		} catch (IOException) {
			return false;
		}
	}
}
