/*
 * Each fact builds its own scene with new Level() or Loop.Reset(), advances it with Loop.Frame,
 * drives components through SendMessage, Press and Level.Touch, and then asserts on counts,
 * health, score, animator flags and velocities. The static helpers from Host (Ship, Shot, Press,
 * Count) and the Jobs builders are shared by every fact, so each fact does its own setup before
 * touching them. Frame counts are exact: several asserts sit one step before and one step after a
 * timed change.
 */
using UnityEngine;
using Standin;
using Xunit;
using static Host;

// The rules, branches and error paths that the jobs rest on, grouped by part.
public class Rules {
	[Fact]
	public void Magic_up_and_down_step_through_the_three_gun_levels() {
		Level level = new Level();
		Loop.Frame(2);
		Ship().SendMessage("magicUpMessage");
		Ship().SendMessage("magicUpMessage");
		// Two ups already reach level 3. The third up is past that cap, so the level stays 3 while
		// score and powerUpBonus are expected at 100 and 2.
		Assert.Equal(3, Shot());
		Ship().SendMessage("magicUpMessage");
		Assert.Equal(3, Shot());
		Assert.Equal(100, level.ui.Score);
		Assert.Equal(2, level.ui.powerUpBonus);
		Ship().SendMessage("magicDownMessage");
		Assert.Equal(2, Shot());
		Ship().SendMessage("magicUpMessage");
		Assert.Equal(3, Shot());
		// Down clamps at 1: from 3, two downs give 1 and a third leaves it at 1.
		Ship().SendMessage("magicDownMessage");
		Ship().SendMessage("magicDownMessage");
		Assert.Equal(1, Shot());
		Ship().SendMessage("magicDownMessage");
		Assert.Equal(1, Shot());
	}

	[Fact]
	public void Bomb_button_waits_for_release_and_cooldown_and_a_bomb_goes_off_after_five_steps() {
		new Level();
		Loop.Frame(2);
		Press("Fire2");
		// A second press in the same step makes no second bomb. Only after 25 more steps does a
		// press give a second bomb.
		Press("Fire2");
		Assert.Equal(1, Count("bomb(Clone)"));
		Loop.Frame(25);
		Press("Fire2");
		Assert.Equal(2, Count("bomb(Clone)"));
		BoxCollider2D box = GameObject.Find("bomb(Clone)").GetComponent<BoxCollider2D>();
		box.SendMessage("explode");
		// The exploding bomb's collider is still enabled after four steps and disabled on the
		// fifth.
		Loop.Frame(4);
		Assert.True(box.enabled);
		Loop.Frame();
		Assert.False(box.enabled);
	}

	[Fact]
	public void Health_and_bomb_ups_stop_at_their_limits_and_give_score_instead() {
		Level level = new Level();
		Loop.Frame(2);
		// Three of each pushes both past a cap of 5. The shown hearts and bombs are expected at 5,
		// with score 200 and powerUpBonus 4 from the ups that overflowed.
		for (int i = 0; i < 3; i++) {
			Ship().SendMessage("HealthUp");
			Ship().SendMessage("BombUp");
		}
		Assert.Equal(5, Level.Shown(level.hearts.heartAmmo));
		Assert.Equal(5, Level.Shown(level.bombs.bombAmmo));
		Assert.Equal(200, level.ui.Score);
		Assert.Equal(4, level.ui.powerUpBonus);
	}

	[Fact]
	public void Damage_is_summed_once_a_step_and_held_off_by_cooldown_and_invulnerability() {
		new Level();
		life a = Enemy("a", 5);
		life b = Enemy("b", 5);
		Loop.Frame(3);
		life ship = Ship().GetComponent<life>();
		int glances = 0;
		ship.onGlanceCallbackRegister(glanced => glances++);
		// Two touches from a and one from b in one step are applied once. The ship ends at 1 and a
		// drops only from 5 to 4, so repeated touches within a step don't stack.
		Level.Touch(ship.gameObject, a.gameObject);
		Level.Touch(ship.gameObject, a.gameObject);
		Level.Touch(ship.gameObject, b.gameObject);
		Loop.Frame();
		Assert.Equal(1, ship.health);
		Assert.Equal(4, a.health);
		// A touch in the very next step is held off: health stays 1 and the glance callback has
		// fired once.
		Level.Touch(ship.gameObject, a.gameObject);
		Loop.Frame();
		Assert.Equal(1, ship.health);
		Assert.Equal(1, glances);
		// After noDamage(true) and three steps, a touch still fires a second glance and costs a
		// one more health (4 to 3), but the ship stays at 1.
		ship.noDamage(true);
		Loop.Frame(3);
		Level.Touch(ship.gameObject, a.gameObject);
		Loop.Frame();
		Assert.Equal(1, ship.health);
		Assert.Equal(2, glances);
		Assert.Equal(3, a.health);
	}

	[Fact]
	public void Sweeper_removes_player_bullets_only() {
		new Level();
		life enemy = Enemy("enemy", 5);
		// The sweeper is a bare BoxCollider2D named ProjectileSweeper with no parent.
		GameObject sweeper = Level.Add<BoxCollider2D>("ProjectileSweeper", null).gameObject;
		Loop.Frame(2);
		Press("Fire1");
		GameObject shot = GameObject.Find("bullet(Clone)");
		// The bullet and the enemy touch the sweeper in the same step. Afterwards only the bullet
		// is gone, since UnityEngine's == null is true for a destroyed object.
		Level.Touch(shot, sweeper);
		Level.Touch(enemy.gameObject, sweeper);
		Loop.Frame();
		Assert.True(shot == null);
		Assert.True(enemy != null);
	}

	[Fact]
	public void Serpent_goes_back_to_idle_only_on_a_hit_during_the_leap() {
		Level level = new Level();
		life head = Jobs.Serpent(level);
		Jobs.Lunge();
		Animator body = GameObject.Find("FlameTrain").GetComponent<Animator>();
		Rigidbody2D track = GameObject.Find("FlameTrack").GetComponent<Rigidbody2D>();
		// With the ship at (-3, -2), a hit while FlameSerpentIdle plays leaves PlayerHit false and
		// the track's x velocity at 0 after 15 steps.
		Ship().transform.position = new Vector3(-3, -2);
		body.Play("FlameSerpentIdle");
		head.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Ship() });
		Loop.Frame(15);
		Assert.False(body.GetBool("PlayerHit"));
		Assert.Equal(0, track.velocity.x);
		// The same hit during FlameSerpentLeap sets PlayerHit and moves the track at x = -4.
		body.Play("FlameSerpentLeap");
		head.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Ship() });
		Loop.Frame(15);
		Assert.True(body.GetBool("PlayerHit"));
		Assert.Equal(-4, track.velocity.x);
	}

	[Fact]
	public void Stun_ends_in_a_flame_spray_and_the_spray_in_idle() {
		Level level = new Level();
		life head = Jobs.Serpent(level);
		Jobs.Lunge();
		Animator body = GameObject.Find("FlameTrain").GetComponent<Animator>();
		body.SendMessage("onPlayerMiss");
		// After onPlayerMiss the head stays vulnerable for ten steps. On the eleventh it turns
		// invulnerable and MouthOpenTrigger is set.
		Loop.Frame(10);
		Assert.False(head.invulnerable);
		Assert.Equal(0, Count("flame(Clone)"));
		Loop.Frame();
		Assert.True(head.invulnerable);
		Assert.True(body.GetBool("MouthOpenTrigger"));
		// Ten steps later MouthCloseTrigger is set and one flame exists. Ten more steps add none,
		// so the spray fires only once.
		Loop.Frame(10);
		Assert.True(body.GetBool("MouthCloseTrigger"));
		Assert.Equal(1, Count("flame(Clone)"));
		Loop.Frame(10);
		Assert.Equal(1, Count("flame(Clone)"));
	}

	[Fact]
	public void Boss_bar_phases_speed_the_serpent_up() {
		Level level = new Level();
		life head = Jobs.Serpent(level);
		Loop.Frame(2);
		FlameTrain train = GameObject.Find("FlameTrack").GetComponent<FlameTrain>();
		// Each row is health, then the expected speed, IdleCooldown and AimCooldown. The bar value
		// is health / 20, so 15 gives 0.75 with speed 1, idle 40 and aim 80, and speed rises to 4
		// as health falls to 1.
		float[][] phases = {
			new float[] { 16, 4, 10, 10 },
			new float[] { 15, 1, 40, 80 },
			new float[] { 10, 2, 20, 40 },
			new float[] { 5, 3, 10, 20 },
			new float[] { 1, 4, 10, 20 },
		};
		foreach (float[] phase in phases) {
			head.health = (int)phase[0];
			level.ui.UpdateBossHealth(head);
			Assert.Equal(phase[0] / 20, level.ui.bossHealthBar.value);
			Assert.Equal(phase[1], train.speed);
			Assert.Equal(phase[2], train.IdleCooldown);
			Assert.Equal(phase[3], train.AimCooldown);
		}
		// Even at health 1 the bar's exit flag stays unset.
		Assert.False(level.ui.bossHealthAnimator.GetBool("BossBarExit"));
	}

	[Fact]
	public void Mosquito_charge_is_clamped_goes_straight_without_auto_aim_and_banks() {
		new Level();
		mosqA far = Jobs.Mosquito(30);
		mosqA straight = Jobs.Mosquito(1);
		mosqA banking = Jobs.Mosquito(1);
		straight.autoAim = banking.autoAim = false;
		banking.bankingBehaviour = true;
		Loop.Frame(2);
		foreach (mosqA mosquito in new[] { far, straight, banking }) {
			mosquito.SendMessage("charge");
		}
		Loop.Frame(2);
		// far charges at x = -5 and straight at (5, -5). banking's x is 5 × 1.07, compared to
		// three decimals, while its y stays -5.
		Assert.Equal(-5, far.rigidbody2D.velocity.x);
		Assert.Equal(5, straight.rigidbody2D.velocity.x);
		Assert.Equal(-5, straight.rigidbody2D.velocity.y);
		Assert.Equal(5 * 1.07f, banking.rigidbody2D.velocity.x, 3);
		Assert.Equal(-5, banking.rigidbody2D.velocity.y);
	}

	[Fact]
	public void Swarms_and_beehives_go_on_ChildDied_only_when_empty_and_spokes_at_once() {
		Loop.Reset();
		swarm group = Level.Add<swarm>("swarm", null);
		group.wait = 1000;
		spoke arm = Level.Add<spoke>("spoke", group.gameObject);
		beehive nest = Level.Add<beehive>("beehive", null);
		GameObject bee = new GameObject("bee");
		bee.transform.parent = nest.transform;
		// The first ChildDied arrives while bee is still a child of nest. The spoke goes at once,
		// but swarm and beehive survive.
		Loop.Frame();
		group.SendMessage("ChildDied");
		nest.SendMessage("ChildDied");
		arm.SendMessage("ChildDied");
		Object.Destroy(bee);
		Loop.Frame();
		Assert.True(arm == null);
		Assert.True(group != null && nest != null);
		// With bee and arm both gone, a second ChildDied removes both.
		group.SendMessage("ChildDied");
		nest.SendMessage("ChildDied");
		Loop.Frame();
		Assert.True(group == null && nest == null);
	}

	[Fact]
	public void Popper_modes_fire_all_at_once_cycle_or_the_whole_magazine_each_time() {
		Loop.Reset();
		popper all = Jobs.Popper(null, 0, "all a", "all b");
		all.fireEverything = true;
		popper cycle = Jobs.Popper(null, 0, "cycle a", "cycle b");
		cycle.unlimitedAmmo = true;
		popper both = Jobs.Popper(null, 0, "both a", "both b");
		both.unlimitedAmmo = both.fireEverything = true;
		// After six steps, fireEverything alone fires one of each and the popper is destroyed.
		// unlimitedAmmo alone alternates, giving 3 a and 2 b. With both set there are 5 of each,
		// and those two poppers remain.
		Loop.Frame(6);
		Assert.Equal(1, Count("all a(Clone)"));
		Assert.Equal(1, Count("all b(Clone)"));
		Assert.True(all == null);
		Assert.Equal(3, Count("cycle a(Clone)"));
		Assert.Equal(2, Count("cycle b(Clone)"));
		Assert.Equal(5, Count("both a(Clone)"));
		Assert.Equal(5, Count("both b(Clone)"));
		Assert.True(cycle != null && both != null);
	}
}
