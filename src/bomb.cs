using UnityEngine;

/// <summary>
/// Bomb hitbox: explode enables the collider, which turns off after a few physics steps or right
/// after dealing damage.
/// </summary>
public class bomb : MonoBehaviour {
    delegate void BombDisable();
    BombDisable bombDisable;

    int timer;

	// Use this for initialization
	void Start () {
        bombDisable = doNothing;
	}

    void FixedUpdate()
    {
        bombDisable();
    }
	
    void doNothing()
    {}

    void attemptHits()
    {
        // Off on the fifth step after explode: timer goes 0 through 4.
        if(timer == 4)
        {
            this.disable();
        }
        timer++;
    }

    void disable()
    {
        this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        //one time call.
        //allow command to happen once.
        //delegate allows one time update.
        this.bombDisable = doNothing;
    }

    public void explode()
    {
        this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        bombDisable = attemptHits;
        timer = 0;
    }

    public void onDealDamage()
    {
        // Disabling runs at the next physics step, so damage already dealt that step still counts.
        bombDisable = disable;
    }

}
