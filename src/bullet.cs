/*
 * Moves a bullet along world y at its speed each physics step and, when its TTL step count reaches
 * zero, spawns any deathAnim effects and destroys it.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{



    public int TTL;
    public float speed = 2.0f;
    private Vector2 moveVector = Vector2.zero;

	// Use this for initialization
	void Start ()
    {
        moveVector = new Vector2(0, speed);
	}

    void FixedUpdate()
    {
        rigidbody2D.velocity = moveVector;
        this.TTL--;
        if(this.TTL == 0)
        {
            deathAnim anim = this.gameObject.GetComponent<deathAnim>();
            if (anim != null)
                anim.onCallback();
            Destroy(this.gameObject);
        }

    }


}
