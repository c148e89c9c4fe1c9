using UnityEngine;

//This script destroys the gameObject that it is attached to after x frames.
//Mostly used for animations.

public class TTL : MonoBehaviour
{
    public bool sendOnDeath;

    int time;
    public int timer = 15;
	// Use this for initialization
	void Start ()
    {

	}

    void FixedUpdate()
    {
        // With timer 15 the object is destroyed on the sixteenth physics step.
        if(timer == time)
        {
            if(this.sendOnDeath)
            {
                deathAnim anim = this.gameObject.GetComponent<deathAnim>();
                if(anim != null)
                    anim.onCallback();
            }
            Destroy(this.gameObject);
        }
        time++;
    }
}
