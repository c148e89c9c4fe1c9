using UnityEngine;

/// <summary>
/// Enemy shot aimed at the target at creation, then flown straight at a fixed velocity.
/// </summary>
public class acidbullet : MonoBehaviour {
	
	public string targetName = "Zenith";

	public float speed = 4.0f;

	Vector2 dir = Vector2.zero;

	Quaternion rot = new Quaternion(0.0f,0.0f,0.0f,0.0f);
	
	void Start () 
	{
		fire();
	}
	
	void FixedUpdate()
	{
		this.rigidbody2D.velocity = this.dir;
	}

	//Calculates dx/dy of target's current position
	//Between
	//Enemy's position
	Vector2 aim()
	{
		//Get object
		GameObject target = GameObject.Find(targetName);

		//Declare position vector, and b = dir;
		Vector2 ret = dir;

		// Without a target the shot flies straight up at speed.
		if(target != null)
		{
			//Fetch transform of object
			Transform targetTransform = target.GetComponent<Transform>();

			//Fetch position vector of object.
			Vector3 targetPosition = targetTransform.position;

			//Fetch transform of this object.
			Transform enemyTransform = this.gameObject.GetComponent<Transform>();

			//Get this object's position vector.
			Vector3 enemyPos = enemyTransform.position;

			//Get vector between target position and my position.
			ret = targetPosition - enemyPos;
			ret.Normalize();
			ret.Scale(new Vector3(this.speed, this.speed));
		}
		else
		{
			ret = new Vector2(0, this.speed);
		}

		return ret;
	}

	void fire()
	{

		//Parenting the bullet to the Train.
		GameObject train = GameObject.Find("Train");
		// Parented to an object named Train, so it moves with it; throws if none exists.
		transform.parent = train.transform;

		//Determine direction to fire bullet.
		dir = this.aim();
		//calculate tangent
		float angle = Mathf.Atan(this.dir.y / this.dir.x);

		//convert to degrees and ask for missing quadrant.
		angle = angle * 57.29f + 90;

        if(dir.x < 0)
        {
            angle = angle + 180;
        }

		//make a quaternion to set the rotation.
		rot = Quaternion.AngleAxis(angle, Vector3.forward);
		this.transform.rotation = rot;
	}
}
