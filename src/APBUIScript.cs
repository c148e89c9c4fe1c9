using UnityEngine;

/// <summary>
/// Level UI and bookkeeping: lives, boss health bar and boss phases, score tally, and player
/// respawns.
/// </summary>
public class APBUIScript : MonoBehaviour {
	
	public UISlider bossHealthBar;
	public UILabel bossTitleBar;
	public UILabel lives;

	public GameObject uiBottom;

	public GameObject player;
	public GameObject hearts;
	public Animator train;
	public Animator bossHealthAnimator;

	public UILabel finalScore_int;
	public UILabel enemiesKilled_int;
	public UILabel powerUpBonus_int;
	public UILabel deathCount_int;
	public UILabel deathModifier_int;

	public bool isBoss;
	public string bossTitleText;
	public float bossHealth;
	public life bossLifeComponent;
	public FlameTrain fTrain;

	//Bonus game logic.
	public int Score;
	public int enemiesKilled;
	public int powerUpBonus;
	public int deathCount;
	public int deathModifier;
	public int finalScore;
	public int playerLivesLeft;
	public LevelTriggerScript lTrigger;



	void Start () {
		InitializeUI();
			RespawnPlayer();
		// The boss train is looked up by name, so a boss level needs an object called FlameTrack
		// carrying FlameTrain.
		if(isBoss){
			fTrain = GameObject.Find("FlameTrack").GetComponent<FlameTrain>();
		onBossDamageTaken(bossLifeComponent);
		}
	}

	void FixedUpdate(){ 
		
	}

	//Initialization function for UI
	void InitializeUI(){
		lives.text = playerLivesLeft.ToString();
		if(isBoss){
			bossHealthAnimator.SetTrigger("BossBarEnter");
			bossTitleBar.text = bossTitleText;
		}
	}

	//A null checking function.
	bool LevelCompleteNullCheck(){
		if(finalScore_int == null || enemiesKilled_int == null || powerUpBonus_int == null ||
		   deathCount_int == null || deathModifier_int == null)
			{
			return false;
			}
		return true;
	}

//Boss HP Updater.
	public void UpdateBossHealth(life lifeObj){
		// Health as a fraction of the limit, e.g. 30 of 120 gives 0.25.
		bossHealth = (float)lifeObj.health / (float)lifeObj.healthLimit;
		bossHealthBar.value = bossHealth;

		//PHASE CHANGES
		if(bossHealth <= 0.75)
		{
			fTrain.speed = 1;
			fTrain.IdleCooldown = 40;
			fTrain.AimCooldown = 80;
		}
		if(bossHealth <= 0.50)
		{
			fTrain.speed = 2;
			fTrain.IdleCooldown = 20;
			fTrain.AimCooldown = 40;
		}
		if(bossHealth <= 0.25)
		{
			fTrain.speed = 3;
			fTrain.IdleCooldown = 10;
			fTrain.AimCooldown = 20;
		}
		// Below 0.1 only speed changes; the cooldowns stay at the 0.25 phase values.
		if(bossHealth <= 0.1)
		{
			fTrain.speed = 4;
		}


		// Clearing isBoss stops UpdateScore from writing the boss title back over the bar.
		if(bossHealth <= 0){
			bossHealthAnimator.SetTrigger("BossBarExit");
			isBoss = false;
			CameraFade.StartAlphaFade(Color.black, false, 1.0f, 3.0f, ()=>{
				Application.LoadLevel("Stage Select");
			});
		}
	}

	public void onBossDamageTaken(life bossLife){
		bossLife.onHitCallbackRegister(UpdateBossHealth);
	}

	//Everything done here is done by OnDeath.
	public void onDeath(life lifeObj){
		deathCount++;
		//decrement life
		if(playerLivesLeft>0){
			playerLivesLeft--;
			if(playerLivesLeft>0)
				RespawnPlayer();
			lives.text = playerLivesLeft.ToString();
		}

		//restart level / game over if no lives
		if(playerLivesLeft <= 0){
			Application.LoadLevel(2);
		}
	}
	
	//register onDeath with the life component of the player
	public void onDeathRegister(life zenithLife){
		zenithLife.onDeathCallbackRegister(onDeath);      
	}

	//Score updater.
	public void UpdateScore(){
		if(isBoss)
		{
			bossTitleBar.text = bossTitleText;
		}
		else
		{
			// Kills and power-ups count double and each death costs deathModifier, e.g. Score 100,
			// 5 kills, 2 bonuses, 1 death at 10 gives 100+10+4-10 = 104.
			finalScore = Score + (enemiesKilled * 2) + (powerUpBonus * 2) - (deathCount * deathModifier);
			bossTitleBar.text = Score.ToString();
			finalScore_int.text = finalScore.ToString();
			enemiesKilled_int.text = enemiesKilled.ToString(); //Multiplier of 2 is not set in stone.
			powerUpBonus_int.text = powerUpBonus.ToString(); //Multiplier of 2 is not set in stone.
			deathCount_int.text = deathCount.ToString(); //This will be multiplied by deathModifier.
			deathModifier_int.text = deathModifier.ToString(); //The end bonus subtracts Deaths by this number.
		}
	}

	//register function for score
	public void lifeScoreRegister(life lifeObj){
		// Enemies are only registered for scoring when every tally label is assigned, so a scene
		// lacking one awards no points.
		if(LevelCompleteNullCheck())
		lifeObj.onDeathCallbackRegister(lifeScoreHandler);
	}

	//Handler for onDeathRegister's add Score.
	public void lifeScoreHandler(life lifeObj){
		AddScore(lifeObj.pointWorth);
	}

	//Proper Score handling.
	public void AddScore(int pointsToAdd){
		// Every scored death also counts as one kill.
		Score = Score + pointsToAdd;
		enemiesKilled++;
		finalScore = Score;
		UpdateScore();
	}

	//Respawns Zenith if Death.
	void RespawnPlayer(){
		GameObject playerBody = spawnObject(player, 0.0f, -2.0f, 1.0f);
		// The ship joins this object's parent, so it moves with whatever carries the UI.
		playerBody.transform.parent = this.transform.parent;
	}

	//Used to spawn things, such as players.
	GameObject spawnObject(GameObject spawnObj, float xLoc, float yLoc, float zLoc){
		return (GameObject)Instantiate(spawnObj, transform.position + new Vector3(xLoc,yLoc, zLoc), transform.rotation);
	}
}
