using UnityEngine;

public class ContinueEntry : MonoBehaviour {

	public GameObject noButton;
	private TextMesh numberOfCoins;
	private TextMesh timerText;
	public float timer = 8f;
	public float deltaTime = 5f;
	RuntimePlatform platform = Application.platform;

	// Use this for initialization
	void Awake () {
		timerText = gameObject.transform.FindChild("Timer").
			GetComponent<TextMesh>();
		// "#.##" drops trailing and leading zeros: 8 shows as "8", 7.5 as "7.5", 0.5 as ".5".
		timerText.text = timer.ToString("#.##");
		numberOfCoins = gameObject.transform.FindChild("Coins").
			GetComponent<TextMesh>();
	}

	void setCoins(int coins)
	{
		numberOfCoins.text = "x" + coins;
	}

	/// <summary>
	/// Projects a screen point onto the z plane of this object, so the 2D overlap test uses world x
	/// and y.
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
		//Get the position of the clicked object
		Vector3 wp = GetWorldPositionOnPlane(pos, transform.position.z);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		Collider2D cl = Physics2D.OverlapPoint(touchPos);
		if (cl) {
			Debug.Log (cl.transform.gameObject.name);
			cl.transform.gameObject.SendMessage("Clicked");
		}
	}

	// Update is called once per frame
	void Update () {
		// Divides out timeScaleOnLose, which must not be zero. At 0.5, a frame delta of 0.02
		// counts as 0.04.
		timer -= Time.deltaTime * (1 / GameManager.timeScaleOnLose);
		if (timer > 0) {
			timerText.text = timer.ToString("#.##");
		} else {
			timerText.text = "over";
			noButton.SendMessage("Clicked");
		}
		// Touch on devices, mouse only in the Windows editor. Other platforms get no input here.
		// Only the first frame of a press counts.
		if ((platform == RuntimePlatform.Android) || (platform == RuntimePlatform.IPhonePlayer)) {
			if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began) {
				checkTouch(Input.GetTouch (0).position);
			}
		} else if (platform == RuntimePlatform.WindowsEditor) {
			if (Input.GetMouseButtonDown(0)) {
				checkTouch(Input.mousePosition);
			}
		}
	}
}
