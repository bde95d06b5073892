/*
 * Makes the object pulse in size. Each frame it sets the local x and y scale to a per-object base
 * scale plus a sine wave of game time, and keeps z at 1.
 */
using UnityEngine;

public class BouncyEffect : MonoBehaviour {
	public float speed = 1.0f;
	public float floatSpan = 0.2f;
	float startX = 1.0f;
	float startY = 1.0f;
	float scaleX = 1.0f;
	float scaleY = 1.0f;
	// Use this for initialization
	void Start () {
		startX += Mathf.Sin (gameObject.GetInstanceID()) / 50;
		startY += Mathf.Cos (gameObject.GetInstanceID()) / 50;
		// The base scale is the starting scale shifted by at most 0.02 per axis, with the shift
		// taken from the instance ID, so copies of the object do not pulse at the same size.
		scaleX = transform.localScale.x + Mathf.Sin (gameObject.GetInstanceID()) / 50;
		scaleY = transform.localScale.y + Mathf.Cos (gameObject.GetInstanceID()) / 50;
	}
		
	// Update is called once per frame
	void Update () {
		// With the default floatSpan of 0.2 the offset swings between -0.1 and +0.1, one cycle
		// every 2π/speed seconds.
		float movement = Mathf.Sin (Time.time * speed) * floatSpan/2;
		transform.localScale = new Vector3 (scaleX + movement, scaleY + movement, 1);
	}
}
