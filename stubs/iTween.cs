// A replacement for iTween: MoveTo alone, a straight line over the given time, one step each frame;
// a later MoveTo on the same object replaces the earlier one.
using System;
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 from, to;
	float time, elapsed;

	public static void MoveTo (GameObject target, Vector3 position, float time) {
		var tween = target.GetComponent<iTween> () ?? target.AddComponent<iTween> ();
		tween.from = target.transform.position;
		tween.to = position;
		tween.time = time;
		tween.elapsed = 0;
		tween.enabled = true;
	}

	void Update () {
		elapsed = Math.Min (elapsed + Time.deltaTime, time);
		transform.position = from + (to - from) * (elapsed / time);
		enabled = elapsed < time;
	}
}
