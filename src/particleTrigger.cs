/*
 * Spawns onStartList prefabs at start, and onHitList prefabs each time the life on the same object
 * reports a damaging hit.
 */
using UnityEngine;
using System.Collections.Generic;
public class particleTrigger : MonoBehaviour {
	public List<GameObject> onHitList = new List<GameObject>();
	public List<GameObject> onStartList = new List<GameObject>();
	// Use this for initialization
	void Start () {
		// Registers with the life on this same object, which then calls OnHitNotify after each
		// hit.
		this.gameObject.SendMessage("onHitNotifyMe", this.gameObject);
		foreach(GameObject obj in onStartList){
			Object.Instantiate(obj, this.transform.position, this.transform.rotation);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnHitNotify(int health){
		foreach(GameObject obj in onHitList){
			Object.Instantiate(obj, this.transform.position, this.transform.rotation);
		}
	}
}
