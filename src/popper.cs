/*
 * Emits prefab copies from a magazine at a fixed frame interval and destroys itself once the queue
 * is empty. Start picks one of four firing modes from unlimitedAmmo and fireEverything. With
 * broadcastDeath set, the parent is sent PopperDeath before removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class popper : MonoBehaviour {
	delegate void Fire();

	public List<GameObject> magazine = new List<GameObject>();
	Queue<GameObject> items;
	public bool unlimitedAmmo;
	public bool fireEverything;
	public int cooldown;
	int counter;
	Fire fire;
	public bool broadcastDeath;
	
	// Use this for initialization
	void Start () {
		items = new Queue<GameObject>(magazine);
		counter = Time.frameCount;
		fire = limitedFire;
		// Neither flag fires one item per shot, and fireEverything alone empties the whole queue
		// at once. unlimitedAmmo alone cycles one item back to the end, and both flags fire every
		// item each shot without dequeuing.
		if (unlimitedAmmo && fireEverything) {
			fire = gurrenLagannFire;
		} else if(unlimitedAmmo && !fireEverything){
			fire = fireNonStop;
		} else if(!unlimitedAmmo && fireEverything){
			fire = fireItAll;
		}

		if (items.Count == 0) {
			if (broadcastDeath) {
				transform.parent.gameObject.SendMessage ("PopperDeath", SendMessageOptions.DontRequireReceiver);
				Debug.Log("BroadCast!");
			}
			Object.Destroy(this.gameObject);
		}
	}
	
	void FixedUpdate () {

		// Cooldown counts frames, so with cooldown 10 a shot fires once more than 10 frames have
		// passed since the last.
		if (timeSinceLast() > cooldown) {
			fire();
			counter = Time.frameCount;
		}

		// Only the limited modes drain the queue, so the unlimited modes reach this branch only if
		// the magazine started empty.
		if (items.Count == 0) {
			if(broadcastDeath){
				transform.parent.gameObject.SendMessage("PopperDeath", SendMessageOptions.DontRequireReceiver);
				Debug.Log("BroadCast!");
			}
			Object.Destroy(this.gameObject);
		}
	}

	void limitedFire(){
		Object.Instantiate(items.Dequeue(), transform.position, transform.rotation);
	}

	void fireItAll(){
		while (items.Count > 0) {
			Object.Instantiate(items.Dequeue(), transform.position, transform.rotation);
		}
	}

	void fireNonStop(){
		GameObject item = items.Dequeue();
		Object.Instantiate(item, transform.position, transform.rotation);
		items.Enqueue (item);
	}

	void gurrenLagannFire(){
		foreach (GameObject item in items) {
			Object.Instantiate(item, transform.position, transform.rotation);
		}
	}

	int timeSinceLast(){
		return Time.frameCount - counter;
	}
}
