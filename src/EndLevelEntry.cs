/*
 * End-of-level panel. When it wakes it fills the title with the world and level name, caches the
 * three stars, and hides NextButton for user and user-submitted levels. Score values are passed on
 * to the FinalScore child, and setStars shows one star per point. Update polls input and, over
 * NextButton, RetryButton or MenuButton, calls GameManager. It then sets invoked and destroys the
 * panel, so only one action fires.
 */
using UnityEngine;

public class EndLevelEntry : MonoBehaviour {

	GameObject star1;
	GameObject star2;
	GameObject star3;
	/// <summary>
	/// Set by any touch that begins and never reset.
	/// </summary>
	bool started;
	/// <summary>
	/// Guards against a second action in the frames before Destroy takes effect.
	/// </summary>
	bool invoked;
	RuntimePlatform platform = Application.platform;

	// Use this for initialization
	void Awake () {
		transform.FindChild("Title").GetComponent<TextMesh>().text = GameManager.getChoosenWorld() + ":\n" + GameManager.getChoosenLevelName();
		star1 = gameObject.transform.FindChild("Star1").gameObject;
		star2 = gameObject.transform.FindChild("Star2").gameObject;
		star3 = gameObject.transform.FindChild("Star3").gameObject;
		if ((GameManager.levelType == GameManager.LevelType.UserLevels)
		    || GameManager.levelType == GameManager.LevelType.UserSubmitedLevels) {
			transform.FindChild("NextButton").gameObject.SetActive(false);
		}
	}
		
	void setBaseScore(int baseScore)
	{
		transform.FindChild("FinalScore").SendMessage ("setBaseScore", baseScore);
	}

	void setFinalScore(int _finalScore)
	{
		transform.FindChild("FinalScore").SendMessage ("setFinalScore", _finalScore);
	}

	/// <summary>
	/// Only 1, 2 and 3 light stars; 0, negative numbers or anything above 3 hide all three.
	/// </summary>
	void setStars(int nStars)
	{
		if (nStars == 3) {
			star1.SetActive(true);
			star2.SetActive(true);
			star3.SetActive(true);
		} else if (nStars == 2) {
			star1.SetActive(true);
			star2.SetActive(true);
			star3.SetActive(false);
		} else if (nStars == 1) {
			star1.SetActive(true);
			star2.SetActive(false);
			star3.SetActive(false);
		} else {
			star1.SetActive(false);
			star2.SetActive(false);
			star3.SetActive(false);
		}
	}

	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		xy.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}
	
	string checkTouchName(Vector3 pos)
	{
		//Get the position of the clicked object
		Vector3 wp = GetWorldPositionOnPlane(pos, transform.position.z);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		Collider2D cl = Physics2D.OverlapPoint(touchPos);
		if (cl) {
			return cl.name;
		}
		// This name matches no button, so a press on empty space does nothing.
		return "Nothing";
	}

	// Update is called once per frame
	void Update () {
		if ((platform == RuntimePlatform.Android) || (platform == RuntimePlatform.IPhonePlayer))
		{	
			// Every touch in the frame is checked. Once any touch has begun, any touch that ends
			// can trigger an action.
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					started = true;
				}
				else if(touch.phase == TouchPhase.Ended)
				{
					if (started && !invoked)
					{
						string bName = checkTouchName (Input.mousePosition);
						if (bName.CompareTo ("NextButton") == 0) {
							GameManager.LoadNextLevel();
							invoked = true;
							Destroy (gameObject);
						} else if (bName.CompareTo ("RetryButton") == 0) {
							GameManager.ReloadLevel();
							invoked = true;
							Destroy (gameObject);
						} else if (bName.CompareTo ("MenuButton") == 0) {
							GameManager.ExitLevel();
							Debug.Log ("EXIT-------LEVEL----------INVOKE");
							invoked = true;
							Destroy (gameObject);
						}
					}
				}
			}
		}
		else if (platform == RuntimePlatform.WindowsEditor)
		{
			// GetMouseButton is true every frame while held, so pressing on empty space and
			// dragging onto a button triggers it. invoked keeps it to a single action.
			if (Input.GetMouseButton(0) && !invoked) {
				string bName = checkTouchName (Input.mousePosition);
				if (bName.CompareTo ("NextButton") == 0) {
					GameManager.LoadNextLevel();
					invoked = true;
					Destroy (gameObject);
				} else if (bName.CompareTo ("RetryButton") == 0) {
					GameManager.ReloadLevel();
					invoked = true;
					Destroy (gameObject);
				} else if (bName.CompareTo ("MenuButton") == 0) {
					Debug.Log ("EXIT-------LEVEL----------INVOKE");
					GameManager.ExitLevel();
					invoked = true;
					Destroy (gameObject);
				}
			}
		}
	}
}
