using UnityEngine;

/// <summary>Shakes the main camera for a while, then puts it back where it was.</summary>
public class CameraShake : MonoBehaviour {
	public float amount = 0.3f;
	float left;
	Vector3 rest;

	public void Shake(float seconds) {
		if (left <= 0) rest = Camera.main.transform.position;
		left = seconds;
	}

	void Update() {
		if (left <= 0) return;
		left -= Time.deltaTime;
		Camera.main.transform.position = left > 0 ? rest + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0) : rest;
	}
}
