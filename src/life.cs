/*
 * Tracks health for the player, props and enemies, and resolves contact damage between pairs of
 * these components. Each contact makes both sides buffer the other and arm a delegate. The next
 * FixedUpdate then applies all buffered damage at once and checks for death. A frame-based
 * cooldown and an invulnerable flag gate damage. Listeners learn of changes by SendMessage to
 * registered objects and by registered delegates for hits, glances and death.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class life : MonoBehaviour {
	
	public delegate void deathCallback(life lifeObj);
	public delegate void notifyCallback(life lifeObj);
	public delegate void hitCallback(life lifeObj);
	public delegate void glanceCallback(life lifeobj);
	/// <summary>
	/// Holds silence or registerDamage. A contact switches it to registerDamage and registerDamage
	/// switches it back, so buffered damage is applied on one physics step only.
	/// </summary>
	delegate void Buffer();
	
	public int health = 2; 			//for props/obstacles and the player
	public int healthLimit = 10;
	public bool invulnerable;
	public int damage = 1;
	/// <summary>
	/// Cooldown is compared with Time.frameCount differences, so it counts rendered frames, not
	/// fixed steps or seconds.
	/// </summary>
	public int cooldown = 1;		// set the given health and damage, and cooldown. Cooldown is how long
									// the obj is invuln after taking some damage
	public int pointWorth;
	
	List<GameObject> notificationObjects = new List<GameObject>();
	List<GameObject> onHitObjects = new List<GameObject>(); 
	List<GameObject> onDeathObjects = new List<GameObject>();
	List<life> damageBuffer = new List<life>();
	List<deathCallback> onDeathCallbacks = new List<deathCallback> ();
	List<notifyCallback> onNotifyCallbacks = new List<notifyCallback> ();
	public GameObject healthUpFlare;
	public GameObject scoreUpFlare;
	APBUIScript uiPowerBonus;
	Buffer buffer;
	int counter;
	glanceCallback glanceCallbacks;
	hitCallback hitCallbacks;

	// Use this for initialization
	void Start () {
		// Starting the count at the current frame means no damage lands until more than cooldown
		// frames have passed since Start.
		this.counter = Time.frameCount;
		APBUIScript ui = UnityEngine.Object.FindObjectOfType<APBUIScript>();
		if(ui != null){
			ui.lifeScoreRegister(this);
		}
		buffer = silence;
	}
	
	void FixedUpdate(){
		buffer ();
	}

	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Enter and Stay can both fire for one contact. addBuffer keeps each other life only once, so
	/// the contact still counts once per buffer.
	/// </summary>
	void OnCollisionStay2D(Collision2D coll){
		collideRegister (coll.gameObject);
	}
	
	void OnTriggerStay2D(Collider2D coll){
		collideRegister (coll.gameObject);
	}

	void OnCollisionEnter2D(Collision2D coll){
		collideRegister (coll.gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D coll){
		// A player bullet touching the object named ProjectileSweeper destroys itself without
		// dealing or taking damage.
		if(coll.gameObject.name.Equals("ProjectileSweeper")
		   && this.gameObject.layer == LayerMask.NameToLayer("Player Bullet")){
			Object.Destroy(this.gameObject);
		}
		else{
			collideRegister(coll.gameObject);
		}
	}
	
	void silence(){
	}
	
	void registerDamage(){
		if(damageBuffer.Count > 0){
			dealBufferDamage ();
		}
		// The buffer is cleared even when nothing was dealt. Death is checked after damage, so
		// health at or below zero from this step destroys the object.
		clearBuffer ();
		checkDeath ();
		buffer = silence;
	}

	void checkDeath(){
		if (health <= 0) {
			// After the rename, lookups by the old name, such as GameObject.Find for the player,
			// no longer return this object.
			this.gameObject.name += "Dying";
			if(this.transform.parent != null){
				this.transform.parent.SendMessageUpwards("ChildDied", SendMessageOptions.DontRequireReceiver);
			}
			onDeathCallbackNotify();
			Object.Destroy (gameObject);
		}
	}

	int lastHit(){
		// Frames since the last damage taken, or since Start if none was taken.
		return Time.frameCount - counter;
	}

	//set invulnerablity on or off
	public void noDamage(bool on){
		invulnerable = on;
	}

	void takeDamage(int damage){
		Debug.Log ("hit's taken " + gameObject.name);
		// Direct damage from ApplyDamage lands at once and bypasses the buffer. With cooldown 1, a
		// second hit needs at least two frames since the last one.
		if (lastHit() > cooldown && !invulnerable) {
			health -=  damage;
			counter = Time.frameCount;
			notifyAll();
			onHitNotify();
		}
	}

	public void HealthUp(){
		// Below healthLimit a pickup adds one health. At the limit it gives the UI 2 power bonus
		// and 100 points instead, if a UI exists.
		if (health < healthLimit) {
			health++;
			spawnObject(healthUpFlare, 0f, 0f);
		}
		else {
			if(uiPowerBonus == null)
			{
				uiPowerBonus = UnityEngine.Object.FindObjectOfType<APBUIScript>();
			}
			spawnObject(scoreUpFlare, 0f, 0f);
			if(uiPowerBonus != null)
			{
				uiPowerBonus.powerUpBonus+=2;
				uiPowerBonus.AddScore(100);
			}
		}
		notifyAll ();
	}

	void spawnObject(GameObject spawnObj, float xLoc, float yLoc){
		Object.Instantiate (spawnObj, transform.position + new Vector3(xLoc, yLoc), transform.rotation);
	}

	void collideRegister(GameObject obj){
		life lifeObj = obj.GetComponent<life>();
		if(lifeObj != null){
			// The handshake makes the other side buffer this object too. Both take each other's
			// damage even when only one receives the physics event.
			lifeObj.collideRegisterHandshake(this);
			addBuffer(lifeObj);
			buffer = registerDamage;
		}
	} 

	public void collideRegisterHandshake(life lifeObj){
			addBuffer(lifeObj);
			buffer = registerDamage;
	}

	void addBuffer(life lifeObj){
		if (damageBuffer.IndexOf (lifeObj) == -1) {
			damageBuffer.Add(lifeObj);
			Debug.Log(gameObject.name + " addbuffer register: " + lifeObj.damage);
		}
	}

	void dealBufferDamage(){
		// All buffered damage lands as one hit. For example, health 2 struck by damages 1 and 1 in
		// the same step drops to 0. During cooldown or invulnerability the contact is a glance and
		// health is unchanged.
		if (lastHit() > cooldown && !invulnerable) {
			foreach(life lifeObj in damageBuffer){
				health -= lifeObj.damage;
				Debug.Log(gameObject.name + " dealbufferdamage register: " + lifeObj.damage);
			}
			onHitNotify();
			onHitCallbackNotify();
			counter = Time.frameCount;
		}
		else{
			onGlanceCallbackNotify();
		}
		gameObject.SendMessage("onDealDamage", SendMessageOptions.DontRequireReceiver);
		// Listeners are told in both branches, so health displays refresh even after a glance.
		notifyAll ();
	}
	
	void clearBuffer(){
		damageBuffer.Clear();
	}

	public void notifyMe(GameObject obj){
		// The new listener gets the current health at once, before any damage happens.
		notificationObjects.Add(obj);
		obj.SendMessage("HealthNotify", health);
	}

	public void onHitNotifyMe(GameObject obj){
		onHitObjects.Add(obj);
	}

	void onHitNotify(){
		foreach(GameObject obj in onHitObjects){
			obj.SendMessage("OnHitNotify", health);
		}
	}

	void notifyAll(){
		foreach(GameObject obj in notificationObjects){
			obj.SendMessage("HealthNotify", health);
		}
	}

	public void onDeathCallbackRegister(deathCallback callbackFunc){
		// A delegate equal to one already held, by target and method, is not added again.
		if (onDeathCallbacks.IndexOf (callbackFunc) == -1) {
			onDeathCallbacks.Add(callbackFunc);
		}
	}

	public void onDeathCallbackNotify(){
		foreach(deathCallback funcObj in onDeathCallbacks){
			funcObj(this);
		}
	}

	public void onGlanceCallbackRegister(glanceCallback glanceFunc){
		if (glanceCallbacks == null) {
			glanceCallbacks = glanceFunc;
		} 
		else if (!glanceCallbacks.GetInvocationList ().Contains (glanceFunc)) {
			glanceCallbacks += glanceFunc;
		}
	}

	public void onGlanceCallbackNotify(){
		if (glanceCallbacks != null) {
			glanceCallbacks (this);
		}
	}

	public void onHitCallbackRegister(hitCallback hitFunc){
		if (hitCallbacks == null) {
			hitCallbacks = hitFunc;
		} 
		else if (!hitCallbacks.GetInvocationList ().Contains (hitFunc)) {
			hitCallbacks += hitFunc;
		}
	}
	
	public void onHitCallbackNotify(){
		if (hitCallbacks != null) {
			hitCallbacks (this);
		}
	}

	void collideDamage(GameObject obj){
		obj.SendMessage ("ApplyDamageHandshake", this, SendMessageOptions.DontRequireReceiver);
		obj.SendMessage ("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		checkDeath();
	}

	//This lets another life object pass in its damage. 
	public void ApplyDamageHandshake(life obj){
		// The other life takes this object's damage value, not its own.
		obj.ApplyDamage (damage);
	}

	public void ApplyDamage(int damage){
		takeDamage (damage);
		gameObject.SendMessage("onDealDamage", SendMessageOptions.DontRequireReceiver);
	}
}
