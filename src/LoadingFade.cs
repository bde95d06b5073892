/*
 * After StartFade is called, fades in the sprite named Fade and spins this object, then loads the
 * endless scene.
 */
using UnityEngine;

public class LoadingFade : MonoBehaviour {

	SpriteRenderer background;
	float fadeSpeed = 0.5f;
	float alpha = 0.0f;
	float fadeDir = 1;
	bool fade = false;
	bool startedLoad = false;

	// Use this for initialization
	void Start () {
		this.background = GameObject.Find("Fade").GetComponent<SpriteRenderer>();
	}

	public void StartFade() {
		this.fade = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(this.fade) {
			background.color = new Vector4(1.0f, 1.0f, 1.0f, this.alpha);
			this.alpha += this.fadeDir * this.fadeSpeed * Time.deltaTime;
			transform.Rotate(0, 0, 45 * Time.deltaTime);
			// Alpha rises by 0.5 per second, so the load starts after about 1.9 seconds;
			// startedLoad limits it to one call.
			if(this.alpha > 0.95f && !this.startedLoad) {
				this.startedLoad = true;
				Application.LoadLevel(GameManager.endLessSceneString);
			}
		}
	}
}
