// Stand-in for iTween's MoveTo: the object slides in a straight line to the target over the given
// time, on the frame loop. A new move on an object replaces the one under way.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	private Vector3 from;
	private Vector3 to;
	private float time;
	private float elapsed;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		MoveTo(target, (Vector3)args["position"], (float)args["time"]);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		iTween old = target.GetComponent<iTween>();
		if (old != null) {
			Destroy(old);
		}
		iTween move = target.AddComponent<iTween>();
		move.from = target.transform.position;
		move.to = position;
		move.time = time;
	}

	private void Update() {
		elapsed += Time.deltaTime;
		float t = elapsed < time ? elapsed / time : 1f;
		transform.position = from + (to - from) * t;
		if (t >= 1f) {
			Destroy(this);
		}
	}
}
