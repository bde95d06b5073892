using UnityEngine;

public class DeactivateMusic : MonoBehaviour {

	public Sprite m_enabled, m_disabled;

	SpriteRenderer ren;

	void Awake () {
		ren = transform.Find("body").GetComponent<SpriteRenderer>();
		if (GameManager.MUSIC)
			ren.sprite = m_enabled;
		else
			ren.sprite = m_disabled;
	}

	/// <summary>
	/// Toggles the stored setting, then reads it back so the icon follows GameManager.
	/// </summary>
	void EndClick()
	{
		GameManager.setMusicEnabled (!GameManager.MUSIC);
		if (GameManager.MUSIC) {
			ren.sprite = m_enabled;
		}
		else {
			ren.sprite = m_disabled;
		}
	}
}
