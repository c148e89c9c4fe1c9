/*
 * Fires the player's shots and bombs from input and manages three shot tiers. fire, magicUp and
 * magicDown are delegates swapped as a small state machine: magicUpMessage and magicDownMessage
 * step the tier up or down. Past the top tier, a power-up turns into score. Shots are rate-limited
 * in seconds. Bombs also need the button released between drops, and each change in bomb count is
 * pushed to the bombs UI.
 */
using UnityEngine;

public class weapon : MonoBehaviour {
	delegate void Fire();

	public delegate void MagicDown();

	public delegate void MagicUp();

	public GameObject bullet;
	public GameObject bulletLit;
	public GameObject bullet2;
	public GameObject bulletLit2;
	public GameObject flare;
	GameObject currentWeapon;
	GameObject currentWeapon2;
	public GameObject scoreUpFlare;
	public GameObject bombUpFlare;
	public GameObject weaponUpFlare;
	APBUIScript uiPowerBonus;
	public GameObject bomb;
	public GameObject bombUI;
	float fire_timer;
	public float fire_cooldown = 0.13f;
	float bomb_timer;
	public float bomb_cooldown = 0.5f;
	Fire fire;
	public MagicUp magicUp;
	public MagicDown magicDown;
	bool isBombLatched;
	public int bombCount = 3;
	public int bombLimit = 5;
	
	// Use this for initialization
	void Start () {
		if (bombUI == null) {
			bombUI = GameObject.Find ("Bombs");
		}
		// The second prefabs default to the single ones, so the spread tiers fire the same shot
		// when no separate prefab is set.
		if (bullet2 == null) {
			bullet2 = bullet;
		}
		if (bulletLit2 == null) {
			bulletLit2 = bulletLit;
		}
		currentWeapon = bullet;
		currentWeapon2 = bullet2;
		fire = fireOne;
		magicUp = magicUpOne;
		magicDown = magicDownOne;
		BombUpdate();
	}
	
	// Update is called once per frame
	void Update () {

		// Holding Fire1 keeps calling fire, which enforces its own cooldown. Releasing Fire2
		// clears the latch so the next press can drop a bomb.
		if(Input.GetAxis("Fire1") > 0.5){
			fire();
		}
		if(Input.GetAxis("Fire2") > 0.5){
			fireBomb();
		}
		else{
			isBombLatched = false;
		}
	}

	void BombUpdate(){
		if (bombUI != null) {
			bombUI.GetComponent<bombsUI>().UpdateBombs(bombCount);
		}
	}

	public void magicUpMessage(){
		magicUp ();
	}

	public void magicDownMessage(){
		magicDown ();
	}

	void fireOne(){
		// With fire_cooldown 0.13 seconds, at most about 7.7 volleys leave per second.
		if(Time.time > fire_timer){
			Vector3 offset = new Vector3(0f, 0.15f, 0f);
			Object.Instantiate (currentWeapon, transform.position + offset, transform.rotation);
			Vector3 flareOffset = new Vector3(0f, 0.15f, 1f);
			Object.Instantiate (flare, flareOffset + transform.position, transform.rotation);
			fire_timer = Time.time + fire_cooldown;
		}
	}
	
	void fireTwo(){
		if(Time.time > fire_timer){
			Vector3 offset = new Vector3(0.04f, 0.15f, 0f);
			Vector3 offset2 = new Vector3(-0.04f, 0.15f, 0f);
			Object.Instantiate (currentWeapon2, transform.position + offset, transform.rotation);
			Object.Instantiate (currentWeapon2, transform.position + offset2, transform.rotation);
			Vector3 flareOffset = new Vector3(0f, 0.15f, 1f);
			Object.Instantiate (flare, flareOffset + transform.position, transform.rotation);
			fire_timer = Time.time + fire_cooldown;
		}
	}

	void fireThree(){
		if(Time.time > fire_timer){
			Vector3 offset = new Vector3(0f, 0.15f, 0f);
			Vector3 offset2 = new Vector3(0.06f, 0.07f, 0f);
			Vector3 offset3 = new Vector3(-0.06f, 0.07f, 0f);
			Object.Instantiate (currentWeapon2, transform.position + offset, transform.rotation);
			Object.Instantiate (currentWeapon2, transform.position + offset2, transform.rotation);
			Object.Instantiate (currentWeapon2, transform.position + offset3, transform.rotation);
			Vector3 flareOffset = new Vector3(0f, 0.15f, 1f);
			Object.Instantiate (flare, flareOffset + transform.position, transform.rotation);
			fire_timer = Time.time + fire_cooldown;
		}
	}

	public void weaponSwap(bool swap){
		// The lit shots are used only when bulletLit is set; otherwise the plain shots stay.
		if (swap && bulletLit != null) {
			currentWeapon = bulletLit;
			currentWeapon2 = bulletLit2;
		} 
		else {
			currentWeapon = bullet;
			currentWeapon2 = bullet2;
		}
	}
	
	void spawnObject(GameObject spawnObj, float xLoc, float yLoc){
		Object.Instantiate (spawnObj, transform.position + new Vector3(xLoc, yLoc), transform.rotation);
	}

	void magicUpOne(){
		// Tier one to two fires two side-by-side shots. magicDown stays magicDownOne, which
		// returns to tier one.
		fire = fireTwo;
		magicUp = magicUpTwo;
		spawnObject(weaponUpFlare, 0f, 0f);
	}

	void magicUpTwo(){
		// Tier two to three fires a centre shot and two lower side shots. Further magicUp calls
		// only give score.
		fire = fireThree;
		magicDown = magicDownTwo;
		magicUp = magicUpThree;
		spawnObject(weaponUpFlare, 0f, 0f);
	}

	void magicUpThree(){
		// At the top tier a power-up gives 2 power bonus and 100 points instead, if the UI exists.
		if(uiPowerBonus == null)
		{
			uiPowerBonus = Object.FindObjectOfType<APBUIScript>();
		}
		spawnObject(scoreUpFlare, 0f, 0f);
		if(uiPowerBonus != null)
		{
			uiPowerBonus.powerUpBonus+=2;
			uiPowerBonus.AddScore(100);
		}
	}

	void magicDownOne(){
		fire = fireOne;
		magicUp = magicUpOne;
	}

	void magicDownTwo(){
		// Stepping down from tier three restores tier two with its usual up and down handlers.
		fire = fireTwo;
		magicDown = magicDownOne;
		magicUp = magicUpTwo;
	}

	void fireBomb(){
		// A bomb needs the cooldown passed, a fresh press and at least one bomb in stock. Holding
		// Fire2 drops only one bomb until it is released.
		if(Time.time > bomb_timer && !isBombLatched && bombCount > 0){
			Vector3 offset = new Vector3(0f, 0.15f, 0f);
			Object.Instantiate (bomb, transform.position + offset, transform.rotation);
			Vector3 flareOffset = new Vector3(0f, 0.15f, 1f);
			Object.Instantiate (flare, flareOffset + transform.position, transform.rotation);
			bomb_timer = Time.time + bomb_cooldown;
			isBombLatched = true;
			BombDown();
		}
	}

	public void BombUp(){
		// At bombLimit a bomb pickup becomes 2 power bonus and 100 points instead.
		if(bombCount < bombLimit){
			bombCount++;
			spawnObject(bombUpFlare, 0f, 0f);
		}
		else{
			if(uiPowerBonus == null)
			{
				uiPowerBonus = Object.FindObjectOfType<APBUIScript>();
			}
			spawnObject(scoreUpFlare, 0f, 0f);
			if(uiPowerBonus != null)
			{
				uiPowerBonus.powerUpBonus+=2;
				uiPowerBonus.AddScore(100);
			}
		}
		BombUpdate ();
	}

	public void BombDown(){
		// fireBomb calls this only while bombCount is above zero.
		bombCount--;
		BombUpdate ();
	}
}
