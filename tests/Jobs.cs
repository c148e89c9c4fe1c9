/*
 * Each test runs game scripts inside a level built by Level and checks what they leave behind:
 * scene objects counted by clone name, UI label texts and icon counts, animator parameters and the
 * recorded level load. Every test begins with new Level() or Loop.Reset(), which empty the one
 * static scene, axis table and clock, so Host turns off parallel test runs. Contacts go through
 * Level.Touch and animation events through SendMessage, and time advances only in Loop.Frame steps
 * of 0.02 seconds. Helpers such as Serpent, Mosquito, Popper and Pickup build the objects one
 * script needs, in the parent order a scene would hold them.
 */
using System.Collections.Generic;
using UnityEngine;
using Standin;
using Xunit;
using static Host;

// One test a job of shared/JOBS.md, through the scripts as a level joins them.
public class Jobs {
	[Fact]
	public void Ship_boards_the_train_moves_and_shows_its_health() {
		Level level = new Level();
		Loop.SetAxis("Horizontal", 1);
		Loop.Frame(10);
		GameObject ship = Ship();
		// The ship is found by the name Zenith, and since the player prefab never joins the scene,
		// it is a copy; by now it has been parented to the train.
		Assert.Same(level.train.transform, ship.transform.parent);
		Assert.True(ship.transform.position.x > 0.4f);
		Assert.Equal(1, ship.GetComponent<Animator>().GetFloat("SpeedHorizontal"));
		Assert.Equal(3, Level.Shown(level.hearts.heartAmmo));
	}

	[Fact]
	public void Guns_fire_a_bullet_and_flare_per_cooldown_and_two_after_magic_up() {
		new Level();
		// Two frames let every Start run and the ship appear before firing.
		Loop.Frame(2);
		Loop.SetAxis("Fire1", 1);
		Loop.Frame();
		Assert.Equal(1, Count("bullet(Clone)"));
		Assert.Equal(1, Count("flare(Clone)"));
		// Fire1 is still held, yet three more frames add no bullet, so the cooldown spans them.
		Loop.Frame(3);
		Assert.Equal(1, Count("bullet(Clone)"));
		bullet shot = Object.FindObjectOfType<bullet>();
		Assert.Equal(8, shot.rigidbody2D.velocity.y);
		Assert.True(shot.transform.position.y > -1.7f);
		Loop.SetAxis("Fire1", 0);
		Loop.Frame(7);
		Ship().SendMessage("magicUpMessage");
		// No bullet2 is set: the two-bullet shot falls back to bullet.
		Assert.Equal(2, Shot());
		Assert.Equal(0, Count("bullet(Clone)"));
		// There is one obituary per expired bullet: the first shot's bullet plus the two of the
		// double shot make 1 + 2 = 3.
		Assert.Equal(3, Count("bullet death(Clone)"));
	}

	[Fact]
	public void Bombs_drop_one_per_press_and_switch_off_after_dealing_damage() {
		Level level = new Level();
		life enemy = Enemy("enemy", 5);
		Loop.Frame(2);
		Assert.Equal(3, Level.Shown(level.bombs.bombAmmo));
		Loop.SetAxis("Fire2", 1);
		// Holding Fire2 for 30 frames still drops a single bomb, and one of the three icons goes.
		Loop.Frame(30);
		Loop.SetAxis("Fire2", 0);
		Assert.Equal(1, Count("bomb(Clone)"));
		Assert.Equal(2, Level.Shown(level.bombs.bombAmmo));
		GameObject bomb = GameObject.Find("bomb(Clone)");
		BoxCollider2D box = bomb.GetComponent<BoxCollider2D>();
		bomb.SendMessage("explode");
		Assert.True(box.enabled);
		Level.Touch(bomb, enemy.gameObject);
		// The hit takes a point on the next frame, from 5 to 4; the collider stays on that frame
		// and is off one frame later.
		Loop.Frame();
		Assert.Equal(4, enemy.health);
		Assert.True(box.enabled);
		Loop.Frame();
		Assert.False(box.enabled);
		// With no bombs left nothing fires.
		Press("Fire2");
		Loop.Frame(25);
		Press("Fire2");
		Loop.Frame(25);
		Press("Fire2");
		// Four drops are asked for in all against three bombs, so the clone count stops at 3 and
		// every icon is hidden.
		Assert.Equal(3, Count("bomb(Clone)"));
		Assert.Equal(0, Level.Shown(level.bombs.bombAmmo));
	}

	[Fact]
	public void Touching_lives_exchange_damage_and_the_loser_dies() {
		Level level = new Level();
		// The enemy hangs under a spoke, which the test expects to be destroyed along with it.
		spoke parent = Level.Add<spoke>("spoke", null);
		life enemy = Enemy("wall", 1);
		enemy.transform.parent = parent.transform;
		Loop.Frame(3);
		life ship = Ship().GetComponent<life>();
		bool told = false;
		enemy.onDeathCallbackRegister(dead => told = true);
		Level.Touch(ship.gameObject, enemy.gameObject);
		// Damage is not applied inside the contact: health is still 3 until the next frame takes
		// it to 2.
		Assert.Equal(3, ship.health);
		Loop.Frame();
		Assert.Equal(2, ship.health);
		Assert.Equal(2, Level.Shown(level.hearts.heartAmmo));
		// The dying enemy is renamed with the suffix Dying before it is destroyed.
		Assert.Equal("wallDying", enemy.name);
		Assert.True(told);
		Assert.True(enemy == null);
		Assert.True(parent == null);
	}

	[Fact]
	public void Pickups_give_their_gift_to_the_toucher_and_go() {
		Level level = new Level();
		// The tag picks the gift: Health and Bomb each add one icon (3 to 4) and Magic makes a
		// shot hold two bullets; Coin is checked only through its obituary, one of the four.
		GameObject[] pickups = { Pickup("Health"), Pickup("Bomb"), Pickup("Magic"), Pickup("Coin") };
		Loop.Frame(2);
		foreach (GameObject pickup in pickups) {
			Level.Touch(Ship(), pickup);
		}
		Loop.Frame();
		Assert.Equal(4, Level.Shown(level.hearts.heartAmmo));
		Assert.Equal(4, Level.Shown(level.bombs.bombAmmo));
		Assert.Equal(2, Shot());
		Assert.Equal(4, Count("pickup death(Clone)"));
		Assert.All(pickups, pickup => Assert.True(pickup == null));
	}

	static GameObject Pickup(string tag) {
		// Add<BoxCollider2D> makes the object together with its collider, so Level.Touch hands the
		// ship that collider.
		GameObject pickup = Level.Add<BoxCollider2D>(tag, null).gameObject;
		pickup.tag = tag;
		pickup.AddComponent<powerUp>();
		pickup.AddComponent<deathAnim>().Obituaries = new List<GameObject> { Loop.Prefab("pickup death") };
		return pickup;
	}

	[Fact]
	public void Each_death_costs_a_life_and_respawns_the_ship_until_game_over() {
		Level level = new Level();
		// This is set after the constructor but before the first frame, so it is in place before
		// any Start runs.
		level.ui.playerLivesLeft = 2;
		Loop.Frame(2);
		GameObject first = Ship();
		Kill(first);
		// The first death costs a life and brings a new ship with no level load; the second, with
		// no lives left, records level index 2.
		Assert.Equal("1", level.ui.lives.text);
		Assert.NotNull(Ship());
		Assert.NotSame(first, Ship());
		Assert.Equal(0, Application.loadedLevel);
		Kill(Ship());
		Assert.Equal("0", level.ui.lives.text);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void Enemy_deaths_score_and_ship_deaths_cost_the_final_score() {
		Level level = new Level();
		life enemy = Enemy("enemy", 1);
		enemy.pointWorth = 50;
		Loop.Frame(3);
		Level.Touch(Ship(), enemy.gameObject);
		Loop.Frame();
		// The enemy's death gives a kill count of 1, a score of 50 and a final score of 52; after
		// one ship death the final score works out to 44.
		Assert.Equal("50", level.ui.bossTitleBar.text);
		Assert.Equal("1", level.ui.enemiesKilled_int.text);
		Assert.Equal("52", level.ui.finalScore_int.text);
		Kill(Ship());
		Assert.Equal("1", level.ui.deathCount_int.text);
		Assert.Equal("10", level.ui.deathModifier_int.text);
		Assert.Equal(50 + 2 * 2 - 10, level.ui.finalScore);

		// A tally label not set: enemies are not registered for score.
		level = new Level();
		level.ui.powerUpBonus_int = null;
		enemy = Enemy("enemy", 1);
		enemy.pointWorth = 50;
		Loop.Frame(3);
		Level.Touch(Ship(), enemy.gameObject);
		Loop.Frame();
		Assert.Equal(0, level.ui.Score);
	}

	// The serpent as a boss level holds it: FlameTrack > FlameTrain (its animator) > FlameHead.
	internal static life Serpent(Level level) {
		FlameTrain train = Level.Add<FlameTrain>("FlameTrack", null);
		train.transform.position = new Vector3(2, 1);
		train.gameObject.AddComponent<Rigidbody2D>();
		train.IdleCooldown = train.AimCooldown = train.StunCooldown = train.FlameSprayCooldown = 10;
		flameTrainOther body = Level.Add<flameTrainOther>("FlameTrain", train.gameObject);
		body.gameObject.AddComponent<Animator>();
		FlameHead head = Level.Add<FlameHead>("FlameHead", body.gameObject);
		head.flameBullets.Add(Loop.Prefab("flame"));
		life health = head.gameObject.AddComponent<life>();
		health.health = health.healthLimit = 20;
		// The head starts invulnerable, and the test expects onPlayerMiss to clear that.
		health.invulnerable = true;
		head.gameObject.AddComponent<BoxCollider2D>();
		level.ui.isBoss = true;
		level.ui.bossTitleText = "Flame Serpent";
		level.ui.bossLifeComponent = health;
		level.ui.bossHealthBar = Level.Add<UISlider>("Boss Bar", null);
		level.ui.bossHealthAnimator = level.ui.bossHealthBar.gameObject.AddComponent<Animator>();
		return health;
	}

	internal static void Lunge() {
		Animator body = GameObject.Find("FlameTrain").GetComponent<Animator>();
		// This waits at most 200 frames for LungeTrigger, then plays the leap state by hand, since
		// the Animator runs no clips and would never reach it.
		for (int i = 0; i < 200 && !body.GetBool("LungeTrigger"); i++) {
			Loop.Frame();
		}
		body.Play("FlameSerpentLeap");
	}

	[Fact]
	public void Serpent_aims_lunges_is_stunned_on_a_miss_and_its_death_ends_the_stage() {
		Level level = new Level();
		life head = Serpent(level);
		GameObject track = GameObject.Find("FlameTrack");
		// With no ship it aims at nothing and holds still until one comes.
		Loop.Frame(2);
		// Renaming the ship hides it from Find("Zenith"), which is how these tests model having no
		// ship.
		Ship().name = "away";
		Loop.Frame(30);
		Assert.Equal(0, track.GetComponent<Rigidbody2D>().velocity.x);
		GameObject.Find("away").name = "Zenith";
		Lunge();
		Assert.True(Mathf.Abs(track.transform.position.x - Ship().transform.position.x) < 0.2f);
		Assert.True(head.invulnerable);
		GameObject.Find("FlameTrain").SendMessage("onPlayerMiss");
		Assert.False(head.invulnerable);
		life killer = Enemy("killer", 99);
		killer.damage = 10;
		Loop.Frame(3);
		Level.Touch(head.gameObject, killer.gameObject);
		Loop.Frame(2);
		// A hit of 10 damage on 20 health leaves half, so the bar reads 10 / 20 = 0.5; the second
		// hit empties it.
		Assert.Equal(0.5f, level.ui.bossHealthBar.value);
		Level.Touch(head.gameObject, killer.gameObject);
		Loop.Frame(2);
		Assert.Equal(0, level.ui.bossHealthBar.value);
		Assert.True(level.ui.bossHealthAnimator.GetBool("BossBarExit"));
		Assert.True(track == null);
		// 200 frames are 4 seconds of clock, and by then the Stage Select level has been requested
		// by name.
		Loop.Frame(200);
		Assert.Equal("Stage Select", Application.loadedLevelName);
	}

	internal static mosqA Mosquito(float x) {
		mosqA mosquito = Level.Add<mosqA>("mosquito", null);
		mosquito.transform.position = new Vector3(x, 2);
		mosquito.gameObject.AddComponent<Rigidbody2D>();
		mosquito.gameObject.AddComponent<Animator>();
		return mosquito;
	}

	[Fact]
	public void Mosquito_enters_stops_and_charges_at_the_ship() {
		new Level();
		mosqA mosquito = Mosquito(1);
		// With a short charge timer, within six frames the mosquito drops at 2 units a second,
		// stops and sets PrepCharge.
		mosquito.chargeTimer = 5;
		Loop.Frame(3);
		Assert.Equal(-2, mosquito.rigidbody2D.velocity.y);
		Assert.True(mosquito.transform.position.y < 2);
		Loop.Frame(3);
		Assert.Equal(0, mosquito.rigidbody2D.velocity.y);
		Assert.True(mosquito.GetComponent<Animator>().GetBool("PrepCharge"));
		mosquito.SendMessage("charge");
		Loop.Frame();
		Vector2 velocity = mosquito.rigidbody2D.velocity;
		Assert.Equal(-5, velocity.y);
		// The charge is 5 down, and its x lies strictly between 0.1 and 4.9 to the left, toward
		// the ship.
		Assert.InRange(velocity.x, -4.9f, -0.1f);
		// With no ship it charges straight down-right.
		Ship().name = "away";
		mosquito = Mosquito(1);
		Loop.Frame();
		mosquito.SendMessage("charge");
		Loop.Frame();
		// Vector2 has no Equals override, so the struct's default field-by-field equality decides
		// this, as it does for the Quaternion below.
		Assert.Equal(new Vector2(5, -5), mosquito.rigidbody2D.velocity);
	}

	[Fact]
	public void Fly_pauses_and_fires_an_acid_bullet_at_the_ship_and_its_track_goes_with_it() {
		Level level = new Level();
		flytrack track = Level.Add<flytrack>("fly track", null);
		track.gameObject.AddComponent<Animator>();
		fly enemy = Level.Add<fly>("fly", track.gameObject);
		enemy.transform.position = new Vector3(3, -2, 1);
		enemy.gameObject.AddComponent<Animator>();
		enemy.gameObject.AddComponent<BoxCollider2D>();
		enemy.gameObject.AddComponent<life>().health = 1;
		enemy.bullet = Loop.Prefab("acid");
		enemy.bullet.AddComponent<acidbullet>();
		enemy.bullet.AddComponent<Rigidbody2D>();
		Loop.Frame(2);
		// fireTrigger on the track stops the fly, and Fire on the fly reports fireDone back to the
		// track.
		track.SendMessage("fireTrigger");
		Assert.True(enemy.GetComponent<Animator>().GetBool("Stop"));
		enemy.SendMessage("Fire");
		Assert.True(track.GetComponent<Animator>().GetBool("fireDone"));
		Loop.Frame(2);
		GameObject acid = GameObject.Find("acid(Clone)");
		Assert.Same(level.train.transform, acid.transform.parent);
		// The shot leaves at speed 4 straight to the left, rotated 270 degrees about z, and rides
		// on the train.
		Assert.Equal(-4, acid.GetComponent<Rigidbody2D>().velocity.x, 3);
		Assert.Equal(0, acid.GetComponent<Rigidbody2D>().velocity.y, 3);
		Assert.Equal(Quaternion.AngleAxis(270, Vector3.forward), acid.transform.rotation);
		// With no ship it flies straight up.
		Ship().name = "away";
		enemy.SendMessage("Fire");
		Loop.Frame(2);
		// Index 1 is the second acid shot, since the scene lists objects in the order they were
		// created.
		Assert.Equal(new Vector2(0, 4), Object.FindObjectsOfType<acidbullet>()[1].rigidbody2D.velocity);
		Kill(enemy.gameObject);
		// Killing the fly also destroys its track parent.
		Assert.True(track == null);
	}

	[Fact]
	public void Swarm_chases_the_ship_a_hive_boards_its_children_and_a_beehive_frees_them() {
		Level level = new Level();
		swarm chaser = Level.Add<swarm>("swarm", null);
		chaser.gameObject.AddComponent<Rigidbody2D>();
		chaser.transform.position = new Vector3(3, -2, 1);
		// With a wait of 5, the swarm is still free and not moving at frame 3, and by frame 6 it
		// rides the train, chasing left at speed 2.
		chaser.wait = 5;
		chaser.speed = 2;
		GameObject nest = new GameObject("hive");
		// The nest starts inactive, so the bees added under it are not woken until
		// SetActive(true); their boarding shows up at once, before any frame.
		nest.SetActive(false);
		nest.AddComponent<Rigidbody2D>().velocity = new Vector2(1, 1);
		nest.AddComponent<hive>();
		swarm bee = Level.Add<swarm>("bee", nest);
		swarm bee2 = Level.Add<swarm>("bee", nest);
		Loop.Frame(3);
		Assert.Null(chaser.transform.parent);
		Assert.Equal(0, chaser.rigidbody2D.velocity.x);
		Loop.Frame(3);
		Assert.Same(level.train.transform, chaser.transform.parent);
		Assert.Equal(-2, chaser.rigidbody2D.velocity.x, 3);
		nest.SetActive(true);
		Assert.Same(level.train.transform, bee.transform.parent);
		Assert.Same(level.train.transform, bee2.transform.parent);
		Loop.Frame();
		// After one frame the hive has stopped its own drift.
		Assert.Equal(0, nest.GetComponent<Rigidbody2D>().velocity.x);

		life hiveLife = Level.Add<life>("beehive", null);
		hiveLife.health = 4;
		hiveLife.gameObject.AddComponent<Animator>();
		hiveLife.gameObject.AddComponent<beehive>();
		hiveLife.gameObject.AddComponent<BoxCollider2D>();
		swarm worker = Level.Add<swarm>("worker", hiveLife.gameObject);
		swarm worker2 = Level.Add<swarm>("worker", hiveLife.gameObject);
		worker.wait = worker2.wait = 1000;
		life hitter = Enemy("hitter", 99);
		Loop.Frame(3);
		Level.Touch(hiveLife.gameObject, hitter.gameObject);
		Loop.Frame();
		// One hit took the beehive from 4 to 3 health, and 3 / 4 = 0.75.
		Assert.Equal(0.75f, hiveLife.GetComponent<Animator>().GetFloat("HealthPercent"));
		// Destroying the beehive leaves its workers alive and unparented, at speed 2.
		Object.Destroy(hiveLife.gameObject);
		Loop.Frame();
		Assert.True(worker != null);
		Assert.Null(worker.transform.parent);
		Assert.Equal(2, worker.speed);
		Assert.True(worker2 != null);
		Assert.Equal(2, worker2.speed);
		// With no ship the swarm holds still.
		Ship().name = "away";
		Loop.Frame();
		Assert.Equal(0, chaser.rigidbody2D.velocity.x);
	}

	internal static popper Popper(GameObject parent, int cooldown, params string[] magazine) {
		popper pop = Level.Add<popper>("popper", parent);
		pop.cooldown = cooldown;
		foreach (string name in magazine) {
			pop.magazine.Add(Loop.Prefab(name));
		}
		return pop;
	}

	[Fact]
	public void Popper_fires_its_magazine_on_a_cooldown_then_goes_and_resumes_the_scroll() {
		Level level = new Level();
		LevelTriggerScript trigger = Level.Add<LevelTriggerScript>("trigger", null);
		trigger.animationController = level.train.GetComponent<Animator>();
		trigger.animationController.speed = 0;
		// With a cooldown of 2 and a magazine of a then b, only a has come out after 4 frames, and
		// the scroll stays paused while the popper lives.
		popper pop = Popper(trigger.gameObject, 2, "a", "b");
		pop.broadcastDeath = true;
		Loop.Frame(4);
		Assert.Equal(1, Count("a(Clone)"));
		Assert.Equal(0, Count("b(Clone)"));
		Assert.Equal(0, trigger.animationController.speed);
		Loop.Frame(3);
		Assert.Equal(1, Count("b(Clone)"));
		Assert.True(pop == null);
		// Three frames later b is out, the popper is gone and the train's animator speed is back
		// at 1.
		Assert.Equal(1, trigger.animationController.speed);

		// An empty magazine: it goes at once and still resumes the scroll.
		trigger.animationController.speed = 0;
		pop = Popper(trigger.gameObject, 2);
		pop.broadcastDeath = true;
		Loop.Frame();
		Assert.True(pop == null);
		Assert.Equal(1, trigger.animationController.speed);
	}

	[Fact]
	public void Front_trigger_pauses_the_scroll_and_wakes_an_activator() {
		Level level = new Level();
		LevelTriggerScript trigger = Level.Add<LevelTriggerScript>("trigger", null);
		trigger.animationController = level.train.GetComponent<Animator>();
		trigger.uiController = Level.Add<Animator>("Boss Bar", null);
		trigger.bossBarEnter = true;
		GameObject front = Level.Add<BoxCollider2D>("FrontTrigger", null).gameObject;
		front.tag = "Front";
		activator group = Level.Add<activator>("activator", null);
		GameObject sleeper = new GameObject("sleeper");
		sleeper.transform.parent = group.transform;
		// The first frame switches the activator's child off.
		Loop.Frame();
		Assert.False(sleeper.activeSelf);
		// Entering a Front contact pauses the train and raises BossBarEnter; leaving it resumes
		// the train and raises BossBarExit.
		Level.Touch(trigger.gameObject, front);
		Assert.Equal(0, trigger.animationController.speed);
		Assert.True(trigger.uiController.GetBool("BossBarEnter"));
		trigger.gameObject.SendMessage("OnTriggerExit2D", front.GetComponent<Collider2D>());
		Assert.Equal(1, trigger.animationController.speed);
		Assert.True(trigger.uiController.GetBool("BossBarExit"));
		Level.Touch(group.gameObject, front);
		Assert.True(sleeper.activeSelf);
		group.SendMessage("ChildDied");
		Object.Destroy(sleeper);
		Loop.Frame();
		// One ChildDied sent while the sleeper exists leaves the group in place; the one sent
		// after the sleeper is destroyed removes it.
		Assert.True(group != null);
		group.SendMessage("ChildDied");
		Loop.Frame();
		Assert.True(group == null);
	}

	[Fact]
	public void Light_trigger_dims_the_lights_lights_the_ship_and_swaps_its_bullets() {
		Level level = new Level();
		level.player.GetComponent<weapon>().bulletLit = Loop.Prefab("lit bullet");
		LightTriggerScript lights = Level.Add<LightTriggerScript>("Light Trigger", null);
		lights.gameObject.AddComponent<BoxCollider2D>();
		lights.lightController = Level.Add<Animator>("Lights", null);
		lights.TriggerName = "Zenith";
		lights.dimDirectionalLight = true;
		Loop.Frame(2);
		// Only the named object entering dims them.
		Level.Touch(Enemy("enemy", 5).gameObject, lights.gameObject);
		Assert.False(lights.lightController.GetBool("dimLights"));
		Level.Touch(Ship(), lights.gameObject);
		Assert.True(lights.lightController.GetBool("dimLights"));
		// Child 0 is the Light that Level put under the player prefab; copies keep it, and it
		// stays off until now.
		Assert.True(Ship().transform.GetChild(0).gameObject.activeSelf);
		Shot();
		// The next shot fires a copy of bulletLit.
		Assert.Equal(1, Count("lit bullet(Clone)"));
	}

	[Fact]
	public void Background_layers_scroll_by_their_own_speed_per_second() {
		Loop.Reset();
		BGScrollLoop scroll = Level.Add<BGScrollLoop>("Background", null);
		scroll.skyObject = Level.Add<Renderer>("Sky", null).gameObject;
		scroll.mountainObject = Level.Add<Renderer>("Mountains", null).gameObject;
		scroll.treeObject = Level.Add<Renderer>("Trees", null).gameObject;
		scroll.hillsObject = Level.Add<Renderer>("Hills", null).gameObject;
		scroll.skySpeed = 1;
		scroll.hillSpeed = 4;
		// The offsets are static, so they are read first and carry over from earlier tests; only
		// the change is checked.
		float sky = BGScrollLoop.SkyOffsetX;
		float hills = BGScrollLoop.HillOffsetX;
		// During the 51st frame the clock reads 50 × 0.02 = 1.0 s, and the expected change is each
		// speed times 1: sky 1, hills 4.
		Loop.Frame(51);
		Assert.Equal(sky + 1, scroll.skyObject.renderer.material.mainTextureOffset.x, 3);
		Assert.Equal(hills + 4, scroll.hillsObject.renderer.material.mainTextureOffset.x, 3);
		// Only x scrolls, and y stays 0.
		Assert.Equal(0, scroll.treeObject.renderer.material.mainTextureOffset.y);
	}

	[Fact]
	public void Effects_spawn_particles_and_obituaries_and_expire() {
		Loop.Reset();
		explosions blast = Level.Add<explosions>("explosion", null);
		blast.transform.position = new Vector3(10, 10);
		blast.particle = Loop.Prefab("particle");
		blast.density = 3;
		blast.cooldown = 5;
		TTL timed = Level.Add<TTL>("timed", null);
		timed.timer = 3;
		timed.sendOnDeath = true;
		timed.gameObject.AddComponent<deathAnim>().Obituaries = new List<GameObject> { Loop.Prefab("obituary") };
		sparks spark = Level.Add<sparks>("spark", null);
		spark.timer = 3;
		particleTrigger hitEffects = Level.Add<particleTrigger>("target", null);
		hitEffects.onStartList.Add(Loop.Prefab("start effect"));
		hitEffects.onHitList.Add(Loop.Prefab("hit effect"));
		life target = hitEffects.gameObject.AddComponent<life>();
		target.health = 1;
		target.gameObject.AddComponent<BoxCollider2D>();
		target.gameObject.AddComponent<deathAnim>().Obituaries = new List<GameObject> { Loop.Prefab("wreck") };
		target.transform.position = new Vector3(-3, 4);
		life hitter = Host.Enemy("hitter", 99);
		// Timed and spark both have a timer of 3: they are alive after 3 frames and gone after the
		// 4th, and timed leaves one obituary.
		Loop.Frame(3);
		Assert.True(timed != null && spark != null);
		Assert.Equal(1, Count("start effect(Clone)"));
		Loop.Frame();
		Assert.True(timed == null && spark == null);
		Assert.Equal(1, Count("obituary(Clone)"));
		Level.Touch(target.gameObject, hitter.gameObject);
		Loop.Frame();
		Assert.Equal(1, Count("hit effect(Clone)"));
		// The wreck appears where the target died, at x = -3.
		Assert.Equal(-3, GameObject.Find("wreck(Clone)").transform.position.x);
		Loop.Frame();
		Transform[] particles = System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "particle(Clone)");
		// There are nine particles in all, each within one unit of the explosion's x of 10.
		Assert.Equal(9, particles.Length);
		Assert.All(particles, p => Assert.InRange(p.position.x, 9, 11));
	}
}
