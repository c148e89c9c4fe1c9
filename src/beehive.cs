using UnityEngine;
using System.Linq;

/// <summary>
/// Hive that reports its health to the animator and releases its children when destroyed.
/// </summary>
public class beehive : MonoBehaviour {
	float lifeStart;
	Animator anim;
	
	// Use this for initialization
	void Start () {
		life lifeComponent = this.gameObject.GetComponent<life>();
		anim = this.gameObject.GetComponent<Animator>();

		//Fetch life component.
		if(lifeComponent != null)
		{
			//Get health level at beginning of level.
			lifeStart = lifeComponent.health;

			//Register with life component.
			lifeComponent.onHitNotifyMe(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy()
	{
		//Loop through a copy of the children, since unparenting shifts the rest.
		foreach(Transform childTransform in transform.Cast<Transform>().ToArray()){
			//Fetch object, load message
			childTransform.gameObject.SendMessage("hiveDestroyed", SendMessageOptions.DontRequireReceiver);
			// Children are unparented so they survive the hive's destruction.
			childTransform.parent = null;
		}
	}

	public void ChildDied(){
		//Destroy object if no children
		if(this.transform.childCount == 0)
		{
			Destroy(this.gameObject);
		}
	}

	public void OnHitNotify(int health)
	{
		float floatHealth = health;
		anim.SetFloat("HealthPercent", floatHealth/lifeStart);
	}
}
