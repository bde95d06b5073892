/*
 * Drives one entry in the level list. Awake caches the Star1–3 and Lock children, which setLock
 * and setStars then toggle, so Awake must run before either. EndClick records the chosen level in
 * GameManager, then plays, edits or deletes it according to the level type and user-levels mode.
 */
using UnityEngine;

public class LevelEntry : MonoBehaviour {

	GameObject star1;
	GameObject star2;
	GameObject star3;
	GameObject lockObj;


		public string associatedLevel = "Level01";
	public string appLevelName = "Scene02";

		bool locked = true;

	

		void setLevel(string levelId)
		{
		associatedLevel = levelId;
		gameObject.GetComponent<TextMesh>().text = associatedLevel;
		}

		void setLock(bool enabled)
		{
		lockObj.SetActive(enabled);
		locked = enabled;
		}

		void setStars(int nStars)
		{
		// Any count other than 1, 2 or 3, including 0 or a negative number, hides all three stars.
		if(nStars == 3)
		{
		star1.SetActive(true);
	    star2.SetActive(true);
		star3.SetActive(true);
		}
		else if(nStars == 2)
		{
			star1.SetActive(true);
		    star2.SetActive(true);
			star3.SetActive(false);	
		}
		else if(nStars == 1)
		{
			star1.SetActive(true);
		    star2.SetActive(false);
			star3.SetActive(false);	
		}
			else
		{
			star1.SetActive(false);
		    star2.SetActive(false);
			star3.SetActive(false);	
		}

		}

		

		void StartClick()
		{
		}

		//When button is released
	void EndClick(bool complete)
		{
		//If we pressed within the object
		if(complete)
		{ 
			
			GameManager.choosenLevel = associatedLevel;
			// User levels skip the lock check, while built-in levels load only when unlocked.
			if(GameManager.levelType == GameManager.LevelType.UserLevels)
			{
				if(GameManager.userLevelsMode == GameManager.UserLevelsMode.Play)
				{
					// The scene loads in the fade's completion callback, so the screen fades
					// before the switch.
					CameraFade.StartAlphaFade( 1f, false, 1, 0, () => {
						GameManager.LoadLevel(GameManager.levelSceneString, true);
						});		
				}
				else if(GameManager.userLevelsMode == GameManager.UserLevelsMode.Edit)
				{
					GameManager.LoadInEditor();
				}
				else if(GameManager.userLevelsMode == GameManager.UserLevelsMode.Delete)
				{
					GameManager.DeleteUserLevel();
					GameManager.ReloadLevel();
				}
			}
			else if(!locked)
			{
				CameraFade.StartAlphaFade( 1f, false, 1, 0, () => {
					GameManager.LoadLevel(GameManager.levelSceneString, true);
					});		
			

			}
		}
	}

	// Use this for initialization
	void Awake () 
		{
		star1 = gameObject.transform.FindChild("Star1").gameObject;
		star2 = gameObject.transform.FindChild("Star2").gameObject;
		star3 = gameObject.transform.FindChild("Star3").gameObject;
		lockObj = gameObject.transform.FindChild("Lock").gameObject;
		}
	
}
