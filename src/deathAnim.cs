/*
 * Spawns every obituary prefab at this object's position and rotation, either when its life
 * component reports death or when another script calls onCallback, as bullet and TTL do before
 * destroying their object.
 */
using UnityEngine;
using System.Collections.Generic;

public class deathAnim : MonoBehaviour
{
    public List<GameObject> Obituaries;

	// Use this for initialization
	void Start ()
    {
        // Registration needs a life component on the same object; without one, only onCallback
        // spawns anything.
        life lifeRef = this.gameObject.GetComponent<life>();
        if (lifeRef != null)
        {
            lifeRef.onDeathCallbackRegister(this.onDeathCallback);
        }
	}

	// Update is called once per frame
	void Update ()
    {

	}

//=======================================================================
    //Function that is called off-class.
    public void onCallback()
    {
        foreach (GameObject obit in Obituaries)
        {
            Instantiate(obit, this.gameObject.transform.position, this.gameObject.transform.rotation);
        }
    }


//=======================================================================
    public void onDeathCallback(life lifeObj)
    {
        foreach (GameObject obit in Obituaries)
        {
            Instantiate(obit, this.gameObject.transform.position, this.gameObject.transform.rotation);
        }
    }

}
