using UnityEngine;

/// <summary>
/// Boss state machine: idle, aim along x, lunge, then stun and flame spray on a miss or back to
/// idle on a hit.
/// </summary>
public class FlameTrain : MonoBehaviour {
	delegate void UpdateDel();
	delegate void movement();

    public GameObject onGlanceSound;
    public GameObject onHitSound;
		 
	life FlameHeadLife;
    Animator flameHeadAnim;
	FlameHead flameHead;

	int counter;

	GameObject Tracker;

	movement move;

	UpdateDel updateDel;

	public float speed = 4f;
	public string targetName = "Zenith";
	public string motorName = "FlameHead";
	public string animatorName = "FlameTrain";
	public string lifeName = "FlameHead";
	public float threshold = 0.2f;

	/// <summary>
	/// Counts are in rendered frames, and APBUIScript lowers them as boss health drops.
	/// </summary>
	public int IdleCooldown = 90;
	public int AimCooldown = 90;
	public int StunCooldown = 90;
	public int FlameSprayCooldown = 90;
	public string FlameAttackAnimationName = "FlameSerpentLeap";

	// Use this for initialization
	void Start () {
		// The head, animator and life are found by name; all must exist when Start runs.
		flameHead = GameObject.Find(motorName).GetComponent<FlameHead>();
		flameHeadAnim = GameObject.Find(animatorName).GetComponent<Animator>();
		FlameHeadLife = GameObject.Find(lifeName).GetComponent<life>();
        //resigter callbacks
		FlameHeadLife.onGlanceCallbackRegister(this.onGlance);
		FlameHeadLife.onHitCallbackRegister(this.onHit);
		FlameHeadLife.onDeathCallbackRegister(this.StartDeath);

		// Start sets both delegates; before Start they are null.
		StartIdle();
	}
	
	// Update is called once per frame
	void Update () {
		updateDel();
	}

	void FixedUpdate()
	{
		move();
	}

	void StartEntrance()
	{

	}

	void StartIdle()
	{
		CounterStart();
		updateDel = new UpdateDel(updateIdle);
		move = new movement(idleMove);
		Debug.Log("FlameTrain: IdleState");
	}

	void StartAim()
	{
		CounterStart();
		renewTargetTracker();
		updateDel = new UpdateDel(updateAim);
		move = new movement(trackMove);
		Debug.Log("FlameTrain: AimState");
	}

	void StartAttack()
	{
		updateDel = new UpdateDel(updateWait);
		move = new movement(idleMove);
		FlameHeadAttack();
		Debug.Log("FlameTrain: AttackState");
	}

	void StartStun()
	{
		CounterStart();
		updateDel = new UpdateDel(updateStun);
		move = new movement(idleMove);
		// The head can only be damaged while stunned; updateStun makes it invulnerable again.
		FlameHeadLife.invulnerable = false;
		Debug.Log("FlameTrain: StunState");
	}

	void StartFlameSpray()
	{
		CounterStart();
		updateDel = new UpdateDel(updateFlameSpray);
		move = new movement(idleMove);
		FlameHeadFlameSpray();
		Debug.Log("FlameTrain: FlameSprayState");
	}

	public void StartDeath(life lifeObj)
	{	
		updateDel = new UpdateDel(updateDeath);
	}

	void CounterStart()
	{
		this.counter = Time.frameCount;
	}

	bool aimCooldownCounter()
	{
		return (Time.frameCount - this.counter >= this.AimCooldown);
	}

	bool idleCooldownCounter()
	{
		return (Time.frameCount - this.counter >= this.IdleCooldown);
	}

	bool stunCooldownCounter()
	{
		return (Time.frameCount - this.counter >= this.StunCooldown);
	}

	bool flameSprayCooldownCounter()
	{
		return (Time.frameCount - this.counter >= this.FlameSprayCooldown);
	}

	void idleMove()
	{
		rigidbody2D.velocity = Vector2.zero;
	}

	void trackMove()
	{
		Vector3 trackVector = trackDirection();
		Debug.Log(trackVector);
		rigidbody2D.velocity = trackVector;
		Debug.Log(rigidbody2D.velocity);
	}

	Vector3 trackDirection()
	{
		//If Tracker doesn't exist, remedy; with no target, hold still.
		if(Tracker == null)
			renewTargetTracker();
		if(Tracker == null)
			return Vector3.zero;
		//Calculate vector.
		Vector3 trackVector = Tracker.transform.position - this.transform.position;
		//Strip Y and Z
		trackVector.y = 0;
		trackVector.z = 0;
		//Normalize
		trackVector.Normalize();
		//Scale speed
		trackVector.Scale(new Vector3(this.speed, 0, 0));

		return trackVector;
	}

	//Is the distance between the target and the current object less than a threshold?
	bool targetThreshold()
	{
		// Aiming ends only once the train is within threshold of the target's x.
		return (distanceToTarget() < this.threshold);
	}

	//Calculate distance from target to flametrain along centerline.
	float distanceToTarget()
	{
		//If Tracker doesn't exist, remedy; with no target, never within threshold.
		if(Tracker == null)
			renewTargetTracker();
		if(Tracker == null)
			return float.MaxValue;

		//Return X distance between target and enemy, without height.
		return Mathf.Abs(transform.position.x - Tracker.transform.position.x);
	}

	/// <summary>
	/// When the tracked player dies, a fresh one is looked for; it registers this callback again on
	/// the new body.
	/// </summary>
	void onDeath(life lifeObj)
	{
		renewTargetTracker();
	}

	void renewTargetTracker()
	{
		GameObject possibleTarget = GameObject.Find(this.targetName);
		if(possibleTarget != null)
		{Tracker = possibleTarget; 
			possibleTarget.GetComponent<life>().onDeathCallbackRegister(this.onDeath);
		}
	}

	void updateWait()
	{
		//wait
	}

	void updateIdle()
	{
		if (idleCooldownCounter()) {
		
			StartAim();
		}
	}

	void updateAim()
	{
		// Both the minimum aim time and alignment are required before lunging.
		if (this.aimCooldownCounter() && this.targetThreshold()) {
			StartAttack();	
		}

	}
	
	void updateStun()
	{
		if(stunCooldownCounter())
		{
			StartFlameSpray();
			// Spray starts and invulnerability returns together as the stun ends.
			flameHeadAnim.SetTrigger("UnStunTrigger");
			FlameHeadLife.invulnerable = true;

		}

	}

	void updateFlameSpray()
	{
		if(flameSprayCooldownCounter()){
			StartIdle();
			FlameHeadStopFlameSpray();
		}
	}

	/// <summary>
	/// Destroys the train on the frame after death.
	/// </summary>
	void updateDeath()
	{
		//Destroy FlameTrain Object
		Destroy(this.gameObject);
	}

	void FlameHeadAttack()
	{
		flameHeadAnim.SetTrigger("LungeTrigger");
	}

	void FlameHeadFlameSpray()
	{
		flameHead.startFlameSpray();
		flameHeadAnim.SetTrigger("MouthOpenTrigger");
	}

	void FlameHeadStopFlameSpray()
	{
		flameHead.stopFlameSpray();
		flameHeadAnim.SetTrigger("MouthCloseTrigger");
	}

//=============================================================================

//Callback functions here to handle player hit (or any other hit for that matter.)


	//Flame Spray object will inform via onPlayerHit to train object,

	public void onPlayerHit()
	{
		//Only counts as a hit while the train is in its attack state.
        if (flameHeadAnim.GetCurrentAnimatorStateInfo(0).IsName(this.FlameAttackAnimationName))
		{
            //Set HitTrigger in flameHead animation controller.
			flameHeadAnim.SetTrigger("PlayerHit");
            //Get it started back.
            this.StartIdle();

            if(this.onHitSound != null)
            {
                Instantiate(this.onHitSound, this.transform.position, this.transform.rotation);
            }

		}
	}

	//Animator will call off-screen function to inform FlameTrain
	public void onPlayerMiss()
	{
		// A missed lunge exposes the head to damage.
		StartStun();
	}
	public void onHit(life lifeObj)
	{
        if (this.onHitSound != null)
        {
            Instantiate(this.onHitSound, this.transform.position, this.transform.rotation);
        }
	}

	public void onGlance(life lifeObj)
	{
        if (this.onGlanceSound != null)
        {
            Instantiate(this.onGlanceSound, this.transform.position, this.transform.rotation);
        }
	}



}
