using UnityEngine;

public class spoke : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any child that dies takes the whole spoke with it.
	/// </summary>
	public void ChildDied(){
		Object.Destroy (this.gameObject);
	}
}
