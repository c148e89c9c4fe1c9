/*
 * When another 2D collider enters this trigger, sends that object a message chosen by this
 * object's tag, calls any deathAnim's onCallback, then destroys itself.
 */
using UnityEngine;

public class powerUp : MonoBehaviour {

	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	
	void OnTriggerEnter2D(Collider2D coll){
		// Any other tag sends no message, but the pickup is still destroyed below.
		switch (gameObject.tag) {
		case "Health":
			coll.gameObject.SendMessage ("HealthUp");
			break;
		case "Bomb":
			coll.gameObject.SendMessage ("BombUp");
			break;
		case "Magic":
			coll.gameObject.SendMessage ("magicUpMessage");
			break;
		}

		deathAnim da = gameObject.GetComponent<deathAnim> ();
		if (da != null) {
			da.onCallback ();
		}
		Destroy (gameObject);
	}
	
	
}
