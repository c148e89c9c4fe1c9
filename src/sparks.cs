/*
 * Destroys its object on the fixed step where its step count reaches timer.
 */
using UnityEngine;

public class sparks : MonoBehaviour {
	int time;
	public int timer = 15;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if (timer == time) {
			Object.Destroy(this.gameObject);
		}
		time++;
	}
}
