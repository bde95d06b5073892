using UnityEngine;
using System.Collections;

public class Intro : MonoBehaviour {

	SpriteRenderer icon;		// game icon
	SpriteRenderer background;	// background image
	float alpha;				// opacity of game icon
	public string nextSceneName = "MainMenu";	// name of next level
	float fadeSpeed = 0.2f;		// fade speed of game icon
	float fadeDir = 1f;			

	RuntimePlatform platform = Application.platform;



	// Use this for initialization
	void Start () {

		// The Facebook SDK and GameManager are set up here, because the intro is the first scene.
		FBHandler.CallFBInit();
		GameManager.Start();
		// load GameIcon and BackGround
		icon = transform.Find("icon").GetComponent<SpriteRenderer>();
		background = transform.Find("background").GetComponent<SpriteRenderer>();
	}
	AsyncOperation preLoadingOperation;
	bool started_loading;
	bool doneLoadingScene;

	// make a delay and LoadNextLevel, routine with 0.5 seconds waiting time
	IEnumerator LoadMenu() {
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(nextSceneName);
    }
	
	// Update is called once per frame
	void Update () {

		// alpha blend effect to control the visibility of icon
		// fade in and then go to the menu
		icon.color = new Vector4(1,1,1,alpha);
		// The alpha rises by 0.2 per second, so it passes 0.95 after about 4.75 seconds and the
		// menu then loads 0.5 seconds later.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		
		// rotation of game icon
		icon.transform.Rotate(0, 0, 45f*Time.deltaTime);
		
		// The guard makes LoadMenu start once only; once it is running, a touch or click can no
		// longer skip ahead.
		if(!started_loading)
		{
			if(alpha > 0.95f)
			{
				// The coroutine is started by name so StopCoroutine with the same string can
				// cancel it when the user skips.
				StartCoroutine("LoadMenu");
				started_loading = true;
			}
			
			if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android)
		{
			// skip this screen, if you touch
			if (Input.touchCount > 0)
			{
						StopCoroutine("LoadMenu");
					Application.LoadLevel(nextSceneName);
			}
		}
		else if (platform == RuntimePlatform.WindowsEditor)
		{
			// skip this screen, if you click
				if (Input.GetMouseButton(0) )
					{
					StopCoroutine("LoadMenu");

					Application.LoadLevel(nextSceneName);
				}
        }
        
        
        }
        
        
	}
}
