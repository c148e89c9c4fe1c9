/*
 * Moves the player from the input axes. It also parents the player to "Train", renames it "Zenith"
 * so other scripts find it, and links its life to the UI and hearts.
 */
using UnityEngine;

public class player : MonoBehaviour {

	Animator anim;
	GameObject light;

	public float maxSpeedHorizontal = 3;
	public float maxSpeedVertical = 3;
	int timer;
	// Use this for initialization
	void Awake(){
		// Renaming in Awake, before any Start runs, lets the hearts display's lookup of "Zenith"
		// succeed.
		boardTrain();
	}

	void Start () {
		GameObject.Find ("APBUI").GetComponent<APBUIScript> ().onDeathRegister (this.gameObject.GetComponent<life> ());
		anim = GetComponent<Animator> ();
		light = null;
		foreach(Transform child in transform){
			if(child.gameObject.name == "Light"){
				light = child.gameObject;
			}
		}
		registerLife ();
	}

	void FixedUpdate () {
		movement ();
		timer++;
	}

	void registerLife(){
		GameObject.Find ("Hearts Container").SendMessage ("RegisterLifeTrack");
	}

	public void boardTrain(){
		GameObject traincar = GameObject.Find ("Train");
		this.transform.parent = traincar.transform;
		this.gameObject.name = "Zenith";
	}

	void movement(){
		float x = Input.GetAxis ("Horizontal");
		float y = Input.GetAxis ("Vertical");
		// Horizontal input 0.5 with maxSpeedHorizontal 3 gives 1.5 units per second.
		rigidbody2D.velocity = new Vector2(x * maxSpeedHorizontal, y * maxSpeedVertical);
		anim.SetFloat ("SpeedHorizontal", x);
	}

}
