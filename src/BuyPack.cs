/*
 * When it wakes, writes the pack price from GameManager into the child TextMesh named Coins, as "x
 * " followed by the cost.
 */
using UnityEngine;

public class BuyPack : MonoBehaviour {

	private TextMesh numberOfCoins;
	private TextMesh timerText;

	// Use this for initialization
	void Awake () {
		numberOfCoins = gameObject.transform.FindChild("Coins").
			GetComponent<TextMesh>();
		numberOfCoins.text = "x " + GameManager.getPackCost ();
	}
}
