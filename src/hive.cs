using UnityEngine;
using System.Linq;

public class hive : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Zeroed every frame so the hive holds still relative to whatever it is parented to.
		rigidbody2D.velocity = Vector2.zero;
	}

	void OnEnable(){
		// Children without a boardTrain method are skipped quietly. A copy is walked, since
		// boarding unparents each child.
		foreach(Transform child in this.gameObject.transform.Cast<Transform>().ToArray()){
			child.gameObject.SendMessage("boardTrain",
				SendMessageOptions.DontRequireReceiver);
		}
	}
}
