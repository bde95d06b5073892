using UnityEngine;

/// <summary>The player's score, shown in the TextMesh of the "Score" object.</summary>
public class Score : MonoBehaviour {
	public int score;

	public void IncrementScore(int points) {
		score += points;
		GetComponent<TextMesh>().text = score.ToString();
	}
}
