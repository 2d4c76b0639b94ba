/*
 * Moves its object forward along local z at 0.8 units per second and destroys it two real-time
 * seconds after Start.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	private float startTime;

	void Start () {
		startTime = Time.realtimeSinceStartup;
	}

	void Update () {
		if(Time.realtimeSinceStartup - startTime < 2)
		   transform.Translate(new Vector3(0, 0, 1) * 0.8f * Time.deltaTime);
		else Destroy(gameObject);
	}
}
