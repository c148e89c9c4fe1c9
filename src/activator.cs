using UnityEngine;
using System.Linq;

/// <summary>
/// Keeps its children inactive until the named collider passes, then wakes them.
/// </summary>
public class activator : MonoBehaviour {
	public string triggerName = "FrontTrigger";
	public bool DeathOnEmpty = true;

	// Use this for initialization
	void Start () {
		DeActivateChildren();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//Wake up children when the named trigger passes.
	public void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.name == triggerName)
		{
			foreach(Transform childTransform in this.gameObject.transform){
				childTransform.gameObject.SetActive(true);
			}
		}
	}

	void ActivateChildren()
	{
		foreach(Transform childTransform in this.gameObject.transform.Cast<Transform>().ToArray()){
			childTransform.gameObject.SetActive(true);
			childTransform.parent = null;
		}
	}

	void DeActivateChildren()
	{
		foreach(Transform childTransform in this.gameObject.transform){
			childTransform.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Removes the group once empty; children must detach or be destroyed for the count to reach
	/// zero.
	/// </summary>
	public void ChildDied(){
		//Destroy object if no children
		if(this.transform.childCount == 0 && DeathOnEmpty)
		{
			Debug.Log(this.transform.childCount);
			Destroy(this.gameObject);
		}
	}
}
