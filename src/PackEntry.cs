using UnityEngine;

/// <summary>
/// One pack (world) of the worlds menu (PacksMenu's packEntry): an open pack opens its levels menu,
/// a locked one asks to be bought with coins.
/// </summary>
public class PackEntry : MonoBehaviour {
	public Sprite normalSprite;
	public Sprite pressedSprite;
	string pack;
	string order;
	bool locked;

	void Awake() {
		setLock(true);
	}

	void setPack(string p) {
		pack = p;
		GetComponent<TextMesh>().text = p;
	}

	void setPackOrder(string o) {
		order = o;
	}

	void setLock(bool l) {
		locked = l;
		transform.Find("Lock").gameObject.SetActive(l);
	}

	void StartClick() {
		GameObject.Find("AudioManager").GetComponent<AudioManager>().PlayButtonSound();
		transform.Find("body").GetComponent<SpriteRenderer>().sprite = pressedSprite;
	}

	void EndClick(bool complete) {
		transform.Find("body").GetComponent<SpriteRenderer>().sprite = normalSprite;
		if (!complete) return;
		if (locked) {
			GameManager.UnlockPackRequest(order);
			return;
		}
		GameManager.choosenPack = pack;
		GameManager.choosenWorldOrder = order;
		GameManager.levelType = GameManager.LevelType.Normal;
		GameManager.endless = false;
		GameManager.LoadLevel(GameManager.levelsMenuSceneString, true);
	}
}
