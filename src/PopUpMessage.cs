/*
 * Shows a text message on its TextMesh and passes presses on to the collider under them. On mobile
 * while a touch is down, or in the Windows editor while the left mouse button is held, the first
 * point is projected to this object's depth every frame and the hit object receives Clicked.
 */
using UnityEngine;

public class PopUpMessage : MonoBehaviour {

    private TextMesh messageText;
    private RuntimePlatform platform = Application.platform;

	// Use this for initialization

    void Awake ()
    {
        messageText = gameObject.GetComponent<TextMesh>();
    }

    void setMessage(string message)
    {
        // Every occurrence of NL becomes a line break, even inside a word: ONLINE would show as O,
        // then a new line, then INE.
        message = message.Replace("NL", "\n");
        messageText.text = message;
    }
	
	/// <summary>
	/// Intersects the main camera's ray through the screen point with the plane at depth z, which
	/// turns touch coordinates into world coordinates at the message's depth.
	/// </summary>
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    void checkTouch(Vector3 pos)
    {
        Vector3 wp = GetWorldPositionOnPlane(pos, transform.position.z );
        Vector2 touchPos = new Vector2(wp.x, wp.y);
        Collider2D hit = Physics2D.OverlapPoint(touchPos);
        if(hit)
        {
            Debug.Log(hit.transform.gameObject.name);
            hit.transform.gameObject.SendMessage("Clicked");
        }
    }

    void Update()
    {
        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0)
            {
                checkTouch(Input.GetTouch(0).position);
            }
        }
        else if (platform == RuntimePlatform.WindowsEditor && Input.GetMouseButton(0))
        {
            checkTouch(Input.mousePosition);
        }
    }
}
