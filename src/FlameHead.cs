using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serpent head: sprays every flame prefab when told and reports hits and misses to the FlameTrain
/// two levels up.
/// </summary>
public class FlameHead : MonoBehaviour {

	FlameTrain train;

	delegate void UpdateDel();
	UpdateDel updateDel;
    int counter;

    public int flameSprayCooldown = 5;

    public List<GameObject> flameBullets = new List<GameObject>();
	// Use this for initialization
	void Start () {
		// Needs FlameTrain on the grandparent transform.
		train = transform.parent.parent.gameObject.GetComponent<FlameTrain>();
		updateDel = new UpdateDel(silenceFunc);
	}
	
	// Update is called once per frame
	void Update () {
		updateDel();
	}

    public void startFlameSpray()
    {
        updateDel = flameSpray;
        counterReset();
    }

    public void stopFlameSpray()
    {
        updateDel = silenceFunc;
    }

	void silenceFunc()
	{
	}
	
    void flameSpray()
    {
        if(flameSprayCounter())
        {
            foreach (GameObject flameBullet in flameBullets)
            {
                Instantiate(flameBullet, transform.position, transform.rotation);
            }
            counterReset();

        }
    }

    bool flameSprayCounter()
    {
        // Frame-based, so the spray rate follows frame rate; with cooldown 5 a volley spawns every
        // fifth frame.
        return (Time.frameCount - this.counter >= this.flameSprayCooldown);
    }

    void counterReset()
    {
        this.counter = Time.frameCount;
    }


	public void OnCollisionEnter2D(Collision2D coll){
		//Send message to train. We need to know when we contact, and when we miss. Train will know where we come from.
		if(coll.gameObject.tag == "Player"){
			train.onPlayerHit();
		}
	}

	//This is sent via Animator.
	public void onPlayerMiss(){
		train.onPlayerMiss();
	}

}
