using UnityEngine;

public class swarm : MonoBehaviour {
	/// <summary>
	/// Find matches names exactly, so this must match the name the player takes on, "Zenith".
	/// </summary>
	public string targetName = "Zenith";
	public float speed = 1;
	public int wait = 15;
	int counter;
	// Use this for initialization
	void Start () {
		counter = Time.frameCount;
	}
	
	// Update is called once per frame
	void Update () {
		// Waits a number of frames after enabling before it joins the train and starts chasing.
		if(timerCount() >= wait){
			if(transform.parent == null || !transform.parent.name.Equals("Train")){
				boardTrain();
			}
			rigidbody2D.velocity = track();
		}
	}

	int timerCount(){
		return Time.frameCount - counter;
	}

	void OnEnable(){
		counter = Time.frameCount;
	}

	Vector3 track(){
		// Find returns null when nothing has the name, as after the player is renamed on death;
		// then the swarm holds still.
		GameObject target = GameObject.Find (targetName);
		if(target == null)
			return Vector3.zero;
		Transform transformTarget = (Transform)target.GetComponent("Transform");
		Vector3 posTarget = transformTarget.position;

		Transform originTransform = (Transform)this.gameObject.GetComponent("Transform");
		Vector3 posOrigin = originTransform.position;
		//get x, y speeds
		Vector3 trajectory = posTarget - posOrigin;
		trajectory.Normalize();
		// Normalized first, so speed is the final magnitude whatever the distance.
		trajectory.Scale(new Vector3(speed, speed));

		return trajectory;
	}

	public void ChildDied(){
		// Only goes when the last child is gone; destroyed children may still be counted this
		// frame.
		if (transform.childCount == 0) {
			Debug.Log(transform.childCount);
			Object.Destroy(this.gameObject);
		}
	}

	public void boardTrain(){
		GameObject traincar = GameObject.Find ("Train");
		this.transform.parent = traincar.transform;
	}

	public void hiveDestroyed(){
		// Each call doubles the speed again.
		this.speed *= 2;
	}
}
