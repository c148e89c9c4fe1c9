/*
 * Runs a mosquito enemy as a small state machine stepped from FixedUpdate. Start enters the
 * entrance state, which sets a downward drift and zeroes a step counter; when the counter reaches
 * chargeTimer the enemy halts and fires PrepCharge, and a later call to charge computes the dive
 * vector. The chosen move delegate applies moveVector as velocity each physics step.
 */
using UnityEngine;

public class mosqA : MonoBehaviour
{
    public float flySpeedHorizontal;
    public float flySpeedVertical = 2.0f;
    public float chargeSpeedHorizontal = 5.0f;
    public float chargeSpeedVertical = 5.0f;
    public bool bankingBehaviour;

    public enum mosqStates { wait, charge, prepare, entrance, death };
    public mosqStates mosqState;

    delegate void Move();
    Move move;

    private Vector2 moveVector = Vector2.zero;
    private Animator anim;

    public bool autoAim = true;
    public int chargeTimer = 10;
    /// <summary>
    /// Staying at -1 keeps FixedUpdate from counting until the entrance state sets it to 0.
    /// </summary>
    private int timer = -1;
    /// <summary>
    /// BankMove scales by this every step: x grows 7% and y stays, so a horizontal speed of 2
    /// becomes 2.14, then about 2.29.
    /// </summary>
    private Vector2 accel = new Vector2(1.07f, 1.0f);

    void Start ()
    {
        this.anim = this.GetComponent<Animator>();
        StateChange(mosqStates.entrance);
        move = new Move(this.NormalMove);
        if(this.bankingBehaviour)
        {
            move = new Move(this.BankMove);
        }

    }

    /// <summary>
    /// Each branch acts only on a real change, so asking for the current state leaves moveVector,
    /// the timer and triggers untouched.
    /// </summary>
    void StateChange(mosqStates newState)
    {
        //Calculating vectors here lowers additional cost.
        //Additional cost is when the sam thing is calculated in fixedupdate.
        if(newState == mosqStates.charge && this.mosqState != mosqStates.charge)
        {
            this.mosqState = mosqStates.charge;

            if (this.autoAim)
          	moveVector = VectorForCharge("Zenith");
            else
            {
                moveVector = new Vector2(chargeSpeedHorizontal, -chargeSpeedVertical);
            }

        }
        if (newState == mosqStates.prepare && this.mosqState != mosqStates.prepare)
        {
            this.mosqState = mosqStates.prepare;
            moveVector = Vector2.zero;
            this.anim.SetTrigger("PrepCharge");
        }
        if(newState == mosqStates.entrance && this.mosqState != mosqStates.entrance)
        {
            this.mosqState = mosqStates.entrance;
            this.timer = 0;
            moveVector = new Vector2(flySpeedHorizontal, -flySpeedVertical);
        }
        if(newState == mosqStates.death && this.mosqState != mosqStates.death)
        {
            this.mosqState = mosqStates.death;
        }
    }

    void charge()
    {
        StateChange(mosqStates.charge);
    }

    Vector2 VectorForCharge(string targetName)
    {

        //Get GameObject to Target
        GameObject targetObject = GameObject.Find(targetName);
        //Without a target, charge straight as without autoAim.
        if (targetObject == null)
            return new Vector2(chargeSpeedHorizontal, -chargeSpeedVertical);

        //Get position of Target
        Transform targetTransform = (Transform)targetObject.GetComponent("Transform");
        Vector3 targetPos = targetTransform.position;

        //Get position of Mosquito
        Transform mosqTransform = (Transform)this.gameObject.GetComponent("Transform");
        Vector3 mosqPos = mosqTransform.position;

        //Calculate dy/VertSpeed
        float dt = (targetPos.y - mosqPos.y) / chargeSpeedVertical;
        // Forcing dt negative makes -dt positive below whether the target is above or below, so
        // the dive always heads down.
        if (dt > 0)
            dt = -dt;

        //dx/dt
        float dx = (targetPos.x - mosqPos.x) / -dt;
        // Example: target 3 right and 6 below with vertical speed 5 gives dt -1.2 and dx 2.5,
        // reaching the target's height level with it; larger values clamp to plus or minus
        // chargeSpeedHorizontal.
        if (dx > chargeSpeedHorizontal)
            dx = chargeSpeedHorizontal;
        else if (-dx > chargeSpeedHorizontal)
            dx = -chargeSpeedHorizontal;

        return new Vector2(dx, -chargeSpeedVertical);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Front" && mosqState == mosqStates.wait)
        {
            StateChange(mosqStates.entrance);
        }
    }

    void BankMove()
    {
        this.rigidbody2D.velocity = this.moveVector;
        this.moveVector.Scale(this.accel);
    }

    void NormalMove()
    {
        this.rigidbody2D.velocity = this.moveVector;
    }

    void FixedUpdate()
    {
        if (this.timer >= 0)
            this.timer++;
        // The timer keeps rising after prepare, so this equality fires at most once per entrance.
        if(this.timer == this.chargeTimer)
        {
            StateChange(mosqStates.prepare);
        }



        move();
    }
}
