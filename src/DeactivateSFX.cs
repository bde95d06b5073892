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
	/// Toggles the stored setting, then reads it back so the icon follows GameManager.
	/// </summary>
	void EndClick()
	{
		GameManager.setSFXEnabled (!GameManager.SFX);
		if (GameManager.SFX) {
			ren.sprite = s_enabled;
		}
		else {
			ren.sprite = s_disabled;
		}
	}
}
