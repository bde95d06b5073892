using UnityEngine;

public class Pendulum : MonoBehaviour {

public float angle = 40; 

public float speed = 1.5f; 

Quaternion qStart, qEnd;

	// Use this for initialization
	void Start () {
		// Swings around 90 degrees about z, e.g. 50 to 130 for angle 40.
		qStart = Quaternion.AngleAxis(90 + angle, Vector3.forward);
		qEnd = Quaternion.AngleAxis(90 - angle, Vector3.forward);
	}
	
	// Update is called once per frame
	void Update () {
	    // Sine mapped to 0..1 gives a smooth back-and-forth with period 2π/speed, using
	    // unscaled-by-pause Time.time.
	    transform.rotation = Quaternion.Lerp ( qStart , qEnd , ( Mathf.Sin (Time.time * speed) + 1.0f ) / 2.0f );
	}
}
