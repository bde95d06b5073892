/*
 * Turns input into button messages. On devices it follows the first touch: a press sends
 * StartClick to the 2D collider under it and remembers that object. Sliding onto a different
 * collider cancels the old one with EndClick(false) and starts the new one; sliding off cancels,
 * and lifting the finger sends EndClick(true) to whatever is under it. Escape plays the button
 * sound and calls GameManager.Retrocede.
 */
using UnityEngine;

public class CustomMenu : MonoBehaviour {

	GameObject clicked;
	RuntimePlatform platform = Application.platform;

	/// <summary>
	/// Casts a camera ray through the screen point onto the plane z = const facing along the z
	/// axis, giving the world point used for the overlap test.
	/// </summary>
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		xy.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}

	Collider2D checkTouch(Vector3 pos)
	{ 
		//Get the position of the clicked object
		Vector3 wp = GetWorldPositionOnPlane(pos, transform.position.z);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		return Physics2D.OverlapPoint(touchPos);
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			AudioManager SM = GameObject.Find ("AudioManager").GetComponent<AudioManager>();
			SM.PlayButtonSound ();
			GameManager.Retrocede();
		}
		else if ((platform == RuntimePlatform.Android) || (platform == RuntimePlatform.IPhonePlayer))
		{
			if (Input.touchCount > 0)
			{
				Touch auxTouch = Input.GetTouch(0);
				if (auxTouch.phase == TouchPhase.Began)
				{
					Collider2D cl = checkTouch(auxTouch.position);
					if (cl)
					{
						clicked = cl.gameObject;
						clicked.SendMessage("StartClick");
					}
				}
				else if(auxTouch.phase == TouchPhase.Moved)
				{
					Collider2D cl = checkTouch(auxTouch.position);
					if(cl)
					{
						// Objects are compared by name, so two colliders with the same name count
						// as one button.
						if(!clicked || cl.name.CompareTo(clicked.name) != 0)
						{
							if(clicked)
							{
								clicked.SendMessage("EndClick", false);
							}
							clicked = cl.gameObject;
							clicked.SendMessage("StartClick");
						}
					}
					else if(clicked)
					{
						// clicked is not cleared, so sliding back onto the same button sends no
						// new StartClick.
						clicked.SendMessage("EndClick", false);
					}
				}
				else if(auxTouch.phase == TouchPhase.Ended)
				{
					// The release completes on whatever is under the finger, even if the press
					// began on another button.
					Collider2D cl = checkTouch(auxTouch.position);
					if (cl)
					{
						clicked = cl.gameObject;
						clicked.SendMessage("EndClick", true);
					}
				}
			}
		}
		else if (platform == RuntimePlatform.WindowsEditor)
		{
			// In the editor, pressing the mouse sends EndClick(true) once, with no StartClick.
			if (Input.GetMouseButtonDown(0))
			{
				Collider2D cl = checkTouch(Input.mousePosition);
				if(cl)
				{
					cl.SendMessage("EndClick", true);
				}
			}
		}
	}
}
