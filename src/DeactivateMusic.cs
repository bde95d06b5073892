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
	/// A completed click toggles the stored setting, then reads it back so the icon follows
	/// GameManager. A cancelled press changes nothing.
	/// </summary>
	void EndClick(bool complete)
	{
		if (!complete) return;
		GameManager.setMusicEnabled (!GameManager.MUSIC);
		if (GameManager.MUSIC) {
			ren.sprite = m_enabled;
		}
		else {
			ren.sprite = m_disabled;
		}
	}
}
