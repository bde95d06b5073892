/*
 * Ends the game as a loss the first time a brick enters this trigger.
 */
using UnityEngine;

public class BrickBlock : MonoBehaviour {

	private bool losed = false;

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.CompareTag ("Brick") && !losed) {

			GameManager.EndGame(false, true);
			losed = true;
		}
	}

}
