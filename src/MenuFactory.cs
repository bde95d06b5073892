/*
 * Holds the popup prefabs and creates them on request, passing each clone its data by SendMessage
 * or by setting a component field directly. Most methods create a fresh copy on each call; the
 * loading message is skipped while one already exists, and tutorial numbers outside 1 to 6 create
 * nothing.
 */
using UnityEngine;

public class MenuFactory : MonoBehaviour {
	
	public GameObject continueEntry;
	public GameObject endLevelEntry;
	public GameObject gameOverEntry;
	public GameObject customMessageEntry;
	public GameObject loadingMessageEntry;
	public GameObject customTimedMessageEntry;
	public GameObject buyEditorEntry;
	public GameObject buyPackEntry;
	public GameObject tutorial01Entry;
	public GameObject tutorial02Entry;
	public GameObject tutorial03Entry;
	public GameObject tutorial04Entry;
	public GameObject tutorial05Entry;
	public GameObject tutorial06Entry;
	public GameObject updateEntry;
	public GameObject leaderboardEntry;

	/// <summary>
	/// The clone gets setCoins right after Instantiate, before its Start has run.
	/// </summary>
	public void InstantiateContinue(int neededCoins) {
			GameObject go = (GameObject)Instantiate(this.continueEntry);
			go.SendMessage("setCoins", neededCoins);
	}

	/// <summary>
	/// The star count shown is the current lives from GameManager.
	/// </summary>
	public void InstantiateEndLevel() {
		GameObject go = (GameObject)Instantiate(this.endLevelEntry);
		go.SendMessage("setStars", GameManager.getLives());
	}

	/// <summary>
	/// Same as above, plus the base score and the score after bonus.
	/// </summary>
	public void InstantiateEndLevel(int baseScore, int score_with_bonus) {
		GameObject go = (GameObject)Instantiate(this.endLevelEntry);
		go.SendMessage("setStars", GameManager.getLives());
		go.SendMessage("setBaseScore", baseScore);
		go.SendMessage("setFinalScore", score_with_bonus);
	}

	
	public void InstantiateGameOverEntry() {
		Instantiate(this.gameOverEntry);
	}

	public void InstantiateBuyEditorEntry() {
		Instantiate(this.buyEditorEntry);
	}

	public void InstantiateBuyPackEntry() {
		Instantiate(this.buyPackEntry);
	}

	public void InstantiateCustomMessage(string message) {
		GameObject go = (GameObject)Instantiate(this.customMessageEntry);
		go.SendMessage("setMessage", message);
	}

	public void InstantiateTimedCustomMessage(string message, float time) {
		GameObject go = (GameObject)Instantiate(this.customTimedMessageEntry);
		go.SendMessage("setMessage", message);
		// The hide delay goes straight onto the PopUpTimedMessage component, which the prefab must
		// carry.
		go.GetComponent<PopUpTimedMessage>().timeToHide = time;
	}

	public void InstantiateLoadingMessage(string message) {
		// Unity names copies with a (Clone) suffix, so this finds an existing loading popup by
		// that name; only one is shown at a time, and a new message is dropped while it exists.
		GameObject loading = GameObject.Find ("LoadingMessage(Clone)");
		if(!loading) {
			GameObject go = (GameObject)Instantiate(this.loadingMessageEntry);
			go.GetComponent<TextMesh>().text = message;
		}
	}

	public void InstantiateUpdateEntry() {
		Instantiate(this.updateEntry);
	}

	public void InstantiateTutorialEntry(int number) {
		if(number == 1) {
			Instantiate(this.tutorial01Entry);
		}
		else if(number == 2) {
			Instantiate(this.tutorial02Entry);
		}
		else if(number == 3) {
			Instantiate(this.tutorial03Entry);
		}
		else if(number == 4) {
			Instantiate(this.tutorial04Entry);
		}
		else if(number == 5) {
			Instantiate(this.tutorial05Entry);
		}
		else if(number == 6) {
			Instantiate(this.tutorial06Entry);
		}
	}

	public void InstantiateChooseLeaderBoard() {
		Instantiate(this.leaderboardEntry);
	}
}
