/*
 * Drives a shooting enemy through its Animator: direction and shooting become Animator bools,
 * Pause sets a Stop trigger, and Fire spawns the bullet prefab and sends fireDone to the parent.
 */
using UnityEngine;

public class fly : MonoBehaviour {
    public enum Direction { right, left }
    public GameObject bullet;
    public Direction currentDirection;
    Animator anim;
	
	void Start ()
    {
        this.anim = this.GetComponent<Animator>();
        // Pushes the editor-set direction into the Animator so the Right bool matches
        // currentDirection from the start.
        this.ChangeDirection(this.currentDirection);
      
	}

    void Update()
    {

    }

    public void Pause()
    {
        this.anim.SetTrigger("Stop");
    }

    //instantiates bullet.
    public void Fire()
    {
        Instantiate(this.bullet, this.transform.position, this.transform.rotation);

        //Tells encapsulating object that fired is done.
        this.transform.parent.SendMessage("fireDone");
    }

    void ChangeShoot(bool newShoots)
    {
        this.anim.SetBool("Shoots", newShoots);
    }

    void ChangeDirection(Direction newDirection)
    {
        this.currentDirection = newDirection;

        if (newDirection == Direction.right)
            this.anim.SetBool("Right", true);
        else
            this.anim.SetBool("Right", false);
    }
}
