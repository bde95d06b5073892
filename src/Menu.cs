/*
 * Runs the main menu's startup and input. Start initializes GameManager and creates the menu music
 * when no object tagged MenuMusic exists. Update maps Escape to quitting or to an interstitial ad,
 * and maps the first touch or a mouse press to StartClick and EndClick messages on the collider
 * under it. All input is ignored while showingLeaderboard is true.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Menu : MonoBehaviour {

	public GameObject musicPrefab;
	AudioManager audioManager;
	public bool showingLeaderboard = false;
	GameObject clicked;
	bool tryQuit = false;
	bool started = false;

	RuntimePlatform platform = Application.platform;

	// Use this for initialization
	void Start () {
		GameManager.Start();
		GameManager.CheckVersion();
		GameObject[] m = GameObject.FindGameObjectsWithTag("MenuMusic");
		this.audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
		// Indexing an empty array throws, and the catch then creates the music, so it is created
		// only when none is found.
		try {
			GameObject go = m[0];
		}
		catch(Exception) {
			Instantiate(musicPrefab);
		}
	}
	
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		xy.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}
	
	Collider2D checkTouch(Vector3 pos) {
		Vector3 wp = GetWorldPositionOnPlane(pos, this.transform.position.z);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		return Physics2D.OverlapPoint( touchPos );
	}
	
	void Update() {
		if(!this.showingLeaderboard) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				this.audioManager.PlayButtonSound();
				// Without the no-ads unlock, Escape shows an interstitial instead of quitting
				// directly.
				if(GameManager.NoAdsUnlocked()) {
					GameManager.QuitApp();
				} else {
					GameManager.ShowInterstitial(true);
				}
			} 
			else if(this.platform == RuntimePlatform.IPhonePlayer || this.platform == RuntimePlatform.Android) {
				if(Input.touchCount > 0) {
				    Touch touch = Input.GetTouch(0);
					if(touch.phase == TouchPhase.Began) {
						started = true;
			        	Collider2D hit = checkTouch(touch.position);
			        	if ( hit ) {
			        		clicked = hit.gameObject;
			        		clicked.SendMessage("StartClick");
						}
					}
					else if(touch.phase == TouchPhase.Moved) {
						// Sliding onto a different collider (compared by object name) releases the
						// old one without firing and presses the new one; sliding off everything
						// releases it but keeps the reference.
						Collider2D hit = checkTouch(touch.position);
						if(hit) {
							if(!clicked || hit.name.CompareTo(clicked.name) != 0) {
								if(clicked) {
									clicked.SendMessage("EndClick", false);
								}
								clicked = hit.gameObject;
								clicked.SendMessage("StartClick");
							}
						}
						else if(clicked) {
							clicked.SendMessage("EndClick", false);
						}
					}
					else if(touch.phase == TouchPhase.Ended) {
						// On release, EndClick(true) goes to whatever is under the finger at that
						// moment.
						if(started) {
							Collider2D hit = checkTouch(touch.position);
							if ( hit ) {
								clicked = hit.gameObject;
								clicked.SendMessage("EndClick", true);
							}
						}
					}
				}
			}
			else if(this.platform == RuntimePlatform.WindowsEditor) {
				if(Input.GetMouseButtonDown(0)) {
					Collider2D hit = checkTouch(Input.mousePosition);
					if ( hit ) {
						hit.SendMessage("EndClick", true);
					}
				}
			}
		}
	}
}
