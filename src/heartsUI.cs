/*
 * Shows one heart object per point of health. The life on "Zenith" pushes health here through
 * HealthNotify, and updateHeartUI lights the first that many hearts.
 */
using UnityEngine;
using System.Collections.Generic;

public class heartsUI : MonoBehaviour {
	int heartCount;
	public List<GameObject> heartAmmo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void RegisterLifeTrack(){
		GameObject.Find ("Zenith").GetComponent<life> ()
			.notifyMe (this.gameObject);
	}

	public void UpdateHearts(int count){
		heartCount = count;
		updateHeartUI ();
	}

	public void HealthNotify(int heartCount){
		UpdateHearts (heartCount);
	}

	public void updateHeartUI(){
		int counter = 0;
		// With heartCount 3 and five hearts, entries 0 to 2 go active and 3 to 4 inactive. Zero or
		// a negative count hides them all.
		for (; counter < heartCount && counter < heartAmmo.Count; counter++) {
			heartAmmo[counter].SetActive(true);
		}
		for(; counter < heartAmmo.Count; counter++){
			heartAmmo[counter].SetActive(false);
		}
	}
}
