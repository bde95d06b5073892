/*
 * A menu button that reacts to the StartClick and EndClick messages by swapping the sprite on its
 * "body" child between the normal and pressed arrays. On a completed click it runs the action
 * picked by bRole through GameManager: loading scenes, starting purchases after an analytics
 * event, or setting difficulty or user-levels mode. For those last two it also forwards the mode
 * to LevelsMenu on the "Scripts" object. Awake caches the renderer and the AudioManager, which
 * every click path uses. setType can change the role at run time.
 */
using UnityEngine;

public class CustomButton : MonoBehaviour {
	public enum ButtonType{NewLevel, EditLevel, DeleteLevel, EditorScene, 
		LoadOtherUsersLevels, EasyMode, MediumMode, HardMode, Shop, Buy500Coins, 
		Buy1000Coins, BuyEditor, BuyNoAds, Restore};
	/// <summary>
	/// Index into both sprite arrays. setType sets 1 to 3 for the difficulty roles. Other roles
	/// keep the Inspector value, which must stay below the array length, 4 by default.
	/// </summary>
	public int spriteIndex;
	public ButtonType bRole;
	public Sprite[] normalSprites = new Sprite[4];
	public Sprite[] pressedSprites = new Sprite[4];
	SpriteRenderer ren;
	AudioManager audioManager;
	/// <summary>
	/// Cached in Awake or setType. The EditorScene branch of EndClick reads this copy, not
	/// GameManager, so an unlock made later is seen only after one of those runs again.
	/// </summary>
	bool editorUnlocked;

	void setText(string i_text)
	{
		gameObject.GetComponent<TextMesh>().text = i_text;
	}

	/// <summary>
	/// Only the difficulty roles get a new spriteIndex here. Every other role keeps whatever index
	/// it had before.
	/// </summary>
	void setType(ButtonType type)
	{
		bRole = type;
		if (bRole == ButtonType.EasyMode) {
			spriteIndex = 1;
		} else if (bRole == ButtonType.MediumMode) {
			spriteIndex = 2;
		} else if (bRole == ButtonType.HardMode) {
			spriteIndex = 3;
		} else if (bRole == ButtonType.EditorScene) {
			editorUnlocked = GameManager.EditorUnlocked ();
			Debug.Log("editorUnlocked=" + editorUnlocked);
			if (editorUnlocked) {
				transform.FindChild("Lock").gameObject.SetActive(false);
			} else {
				transform.FindChild("Lock").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Does the same as the difficulty branches of EndClick, but plays no sound. The pressed sprite
	/// stays showing, which marks the chosen mode.
	/// </summary>
	void ChoosedDifficult()
	{
		if (bRole == ButtonType.EasyMode) {
			GameManager.SetDifficulty(GameManager.Difficulty.Easy);
			GameObject.Find ("Scripts").GetComponent<LevelsMenu> ().SendMessage ("SetDifficulty", GameManager.Difficulty.Easy);
			ren.sprite = pressedSprites [spriteIndex];
		} else if (bRole == ButtonType.MediumMode) {
			GameManager.SetDifficulty(GameManager.Difficulty.Medium);
			GameObject.Find ("Scripts").GetComponent<LevelsMenu> ().SendMessage ("SetDifficulty", GameManager.Difficulty.Medium);
			ren.sprite = pressedSprites [spriteIndex];
		} else if (bRole == ButtonType.HardMode) {
			GameManager.SetDifficulty(GameManager.Difficulty.Hard);
			GameObject.Find ("Scripts").GetComponent<LevelsMenu> ().SendMessage ("SetDifficulty", GameManager.Difficulty.Hard);
			ren.sprite = pressedSprites [spriteIndex];
		}
	}

	void StartClick()
	{
		audioManager.PlayButtonSound ();
		ren.sprite = pressedSprites [spriteIndex];
	}

	void setSpriteNormal()
	{
		ren.sprite = normalSprites [spriteIndex];
	}

	/// <summary>
	/// The sprite is reset to normal first. Edit, delete and difficulty branches then set it back
	/// to pressed, so those buttons stay lit as the current choice. A cancelled press (false) only
	/// resets the sprite.
	/// </summary>
	void EndClick(bool complete)
	{
		ren.sprite = normalSprites [spriteIndex];
		if (complete) {
			if (bRole == ButtonType.NewLevel) {
				audioManager.PlayButtonSound ();
				GameManager.levelType = GameManager.LevelType.UserLevels;
				GameManager.endless = false;
				// A new level is started in the editor scene as a non-endless user level.
				GameManager.LoadLevel (GameManager.editorSceneString, true);
			} else if (bRole == ButtonType.EditLevel) {
				audioManager.PlayButtonSound ();
				GameManager.SetUserLevelsMode (GameManager.UserLevelsMode.Edit);
				GameObject.Find ("Scripts").GetComponent<LevelsMenu> ().SendMessage ("SetUserLevelsMode", GameManager.UserLevelsMode.Edit);
				ren.sprite = pressedSprites [spriteIndex];
			} else if (bRole == ButtonType.DeleteLevel) {
				audioManager.PlayButtonSound ();
				GameManager.SetUserLevelsMode (GameManager.UserLevelsMode.Delete);
				GameObject.Find ("Scripts").GetComponent<LevelsMenu> ().SendMessage ("SetUserLevelsMode", GameManager.UserLevelsMode.Delete);
				ren.sprite = pressedSprites [spriteIndex];
			} else if (bRole == ButtonType.EditorScene) {
				// Unlike the branches around it, this one plays no button sound. When unlocked it
				// opens the levels menu scene; when locked it asks GameManager to unlock.
				if (editorUnlocked) {
					GameManager.levelType = GameManager.LevelType.UserLevels;
					GameManager.endless = false;
					GameManager.LoadLevel (GameManager.levelsMenuSceneString, true);
				} else {
					GameManager.UnlockEditorRequest();
				}
			} else if (bRole == ButtonType.LoadOtherUsersLevels) {
				GameManager.LoadSharedLevels ();
			} else if (bRole == ButtonType.EasyMode) {
				audioManager.PlayButtonSound ();
				GameManager.SetDifficulty(GameManager.Difficulty.Easy);
				GameObject.Find ("Scripts").GetComponent<LevelsMenu> ().SendMessage ("SetDifficulty", GameManager.Difficulty.Easy);
				ren.sprite = pressedSprites [spriteIndex];
			} else if (bRole == ButtonType.MediumMode) {
				audioManager.PlayButtonSound ();
				GameManager.SetDifficulty(GameManager.Difficulty.Medium);
				GameObject.Find ("Scripts").GetComponent<LevelsMenu> ().SendMessage ("SetDifficulty", GameManager.Difficulty.Medium);
				ren.sprite = pressedSprites [spriteIndex];
			} else if (bRole == ButtonType.HardMode) {
				audioManager.PlayButtonSound ();
				GameManager.SetDifficulty(GameManager.Difficulty.Hard);
				GameObject.Find ("Scripts").GetComponent<LevelsMenu> ().SendMessage ("SetDifficulty", GameManager.Difficulty.Hard);
				ren.sprite = pressedSprites [spriteIndex];
			} else if (bRole == ButtonType.Shop) {
				GameManager.LoadStore();
			} else if (bRole == ButtonType.Buy500Coins) {
				// Each purchase role logs an "IAP" event named after the role before asking
				// GameManager to buy.
				GoogleAnalytics.instance.LogEvent("IAP", "Buy500Coins");
				GameManager.BuyProduct(GameManager.BProduct.p_500Coins);
			} else if (bRole == ButtonType.Buy1000Coins) {
				GoogleAnalytics.instance.LogEvent("IAP", "Buy1000Coins");
				GameManager.BuyProduct(GameManager.BProduct.p_1000Coins);
			} else if (bRole == ButtonType.BuyEditor) {
				GoogleAnalytics.instance.LogEvent("IAP", "BuyEditor");
				GameManager.BuyProduct(GameManager.BProduct.p_Editor);
			} else if (bRole == ButtonType.BuyNoAds) {
				GoogleAnalytics.instance.LogEvent("IAP", "BuyNoAds");
				GameManager.BuyProduct(GameManager.BProduct.p_NoAds);
			} else if (bRole == ButtonType.Restore) {
				GoogleAnalytics.instance.LogEvent("IAP", "Restore");
				GameManager.BillingRestore();
			}
		}
	}

	void Awake () {
		ren = transform.Find("body").GetComponent<SpriteRenderer>();
		audioManager = GameObject.Find ("AudioManager").GetComponent<AudioManager>();
		// The lock child is shown or hidden from the role set in the Inspector, since no setType
		// call has happened yet.
		if (bRole == ButtonType.EditorScene) {
			editorUnlocked = GameManager.EditorUnlocked ();
			if (editorUnlocked) {
				transform.FindChild("Lock").gameObject.SetActive(false);
			} else {
				transform.FindChild("Lock").gameObject.SetActive(true);
			}
		}
	}
}
