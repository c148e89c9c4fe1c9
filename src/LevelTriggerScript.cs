using UnityEngine;

/// <summary>
/// Pauses the level scroll animator while a front trigger is inside and resumes it when it leaves.
/// </summary>
public class LevelTriggerScript : MonoBehaviour {
	public Animator animationController;
	public Animator uiController;

	public bool bossBarEnter;
	public int childCount;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

//Pause/Play animations function, tagbased
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.tag == "Front")
		{
			PauseAnimation();
			if(bossBarEnter){
				uiController.SetTrigger("BossBarEnter");
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D coll)
	{
		if(coll.tag == "Front")
		{
			PlayAnimation();
			// Exit always fires BossBarExit, even when bossBarEnter is false.
			uiController.SetTrigger("BossBarExit");
			
		}
	}

	/// <summary>
	/// Lets another object resume the scroll early.
	/// </summary>
	public void PopperDeath(){
		PlayAnimation();
	}
//Animation controlling functions.
	public void PauseAnimation()
	{	
		animationController.speed = 0; 
	}
	
	public void PlayAnimation()
	{	animationController.speed = 1; }
}
