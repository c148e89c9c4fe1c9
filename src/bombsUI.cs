/*
 * Shows a bomb count by switching on one ammo icon per bomb and switching off the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class bombsUI : MonoBehaviour {

	int bombCount;

	public List<GameObject> bombAmmo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateBombs(int count)
	{
		this.bombCount = count;
		updateBombUI();
	}
	
	public void updateBombUI()
	{
		// The index carries on into the second loop: a count of 2 lights icons 0 and 1, then later
		// icons switch off.
		int i = 0;
		for(; i < bombCount && i < bombAmmo.Count; i++){
			bombAmmo[i].SetActive(true);
		}
		for(; i < transform.childCount; i++){
			bombAmmo[i].SetActive(false);
		}
	}
}
