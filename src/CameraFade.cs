using System;
using UnityEngine;

/// <summary>
/// A screen fade: alpha goes from 0 to level (or back, for a fade in) over duration seconds after
/// delay, then the action runs once.
/// </summary>
public class CameraFade : MonoBehaviour {
	public float alpha;
	float from, to, duration, delay, t;
	Action done;

	public static void StartAlphaFade(float level, bool isFadeIn, float duration, float delay, Action done) {
		CameraFade f = new GameObject("CameraFade").AddComponent<CameraFade>();
		f.from = isFadeIn ? level : 0f;
		f.to = isFadeIn ? 0f : level;
		f.alpha = f.from;
		f.duration = duration;
		f.delay = delay;
		f.done = done;
	}

	void Update() {
		t += Time.deltaTime;
		alpha = from + (to - from) * Math.Clamp((t - delay) / duration, 0f, 1f);
		if (t >= delay + duration) {
			Destroy(gameObject);
			done();
		}
	}
}
