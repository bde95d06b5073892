using UnityEngine;

public class DeactivateSFX : MonoBehaviour {

	public Sprite s_enabled, s_disabled;

	SpriteRenderer ren;

	void Awake () {
		ren = transform.Find("body").GetComponent<SpriteRenderer>();
		if (GameManager.SFX)
			ren.sprite = s_enabled;
		else
			ren.sprite = s_disabled;
	}
	
	/// <summary>
	/// A completed click toggles the stored setting, then reads it back so the icon follows
	/// GameManager. A cancelled press changes nothing.
	/// </summary>
	void EndClick(bool complete)
	{
		if (!complete) return;
		GameManager.setSFXEnabled (!GameManager.SFX);
		if (GameManager.SFX) {
			ren.sprite = s_enabled;
		}
		else {
			ren.sprite = s_disabled;
		}
	}
}
