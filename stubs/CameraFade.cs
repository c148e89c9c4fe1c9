// Stand-in for the screen fader (see shared/ENGINE.md): it draws nothing, counts game time on the
// loop and calls onFinish once, when delay + duration have passed.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour {
	float finish;
	Action onFinish;

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFinish) {
		CameraFade fade = new GameObject("CameraFade").AddComponent<CameraFade>();
		fade.finish = Time.time + delay + duration;
		fade.onFinish = onFinish;
	}

	void Update() {
		if (Time.time >= finish) {
			onFinish();
			Destroy(gameObject);
		}
	}
}
