/// <summary>The game's Google Play ids.</summary>
public static class GameIds {
	public const string LeaderboardId = "CgkIbricks_endless_highscore";
}
