// One level's objects as its scene holds them, built as the engine would load them: "Train" with
// "APBUI" (its labels and the player prefab), "Hearts Container" and "Bombs". The example and the
// tests share it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Standin;

/// <summary>
/// Every public field points into the scene that the constructor builds, so the tests and the
/// example reach the UI, the icon lists and the prefabs without looking them up by name.
/// </summary>
public class Level {
	public GameObject train;
	public APBUIScript ui;
	public heartsUI hearts;
	public bombsUI bombs;
	public GameObject player;
	/// <summary>
	/// This field initializer runs before Loop.Reset in the constructor, but a prefab is kept out
	/// of the scene, so the reset cannot drop it.
	/// </summary>
	public GameObject upFlare = Effect("up flare");

	/// <summary>
	/// Loop.Reset comes first and clears the shared scene, axes and clock, so any object made
	/// before a new Level is no longer in the scene afterwards.
	/// </summary>
	public Level() {
		Loop.Reset();
		train = new GameObject("Train");
		train.AddComponent<Animator>();
		// AddComponent on an active scene object runs Awake and OnEnable at once, before the
		// fields below are set; Start waits for the first Loop.Frame, by which time every field is
		// in place.
		ui = Add<APBUIScript>("APBUI", train);
		ui.lives = Add<UILabel>("Lives", ui.gameObject);
		ui.bossTitleBar = Add<UILabel>("Title", ui.gameObject);
		ui.finalScore_int = Add<UILabel>("Final Score", ui.gameObject);
		ui.enemiesKilled_int = Add<UILabel>("Enemies Killed", ui.gameObject);
		ui.powerUpBonus_int = Add<UILabel>("Power Up Bonus", ui.gameObject);
		ui.deathCount_int = Add<UILabel>("Death Count", ui.gameObject);
		ui.deathModifier_int = Add<UILabel>("Death Modifier", ui.gameObject);
		ui.playerLivesLeft = 3;
		ui.deathModifier = 10;
		hearts = Add<heartsUI>("Hearts Container", null);
		hearts.heartAmmo = Icons(hearts, 5);
		bombs = Add<bombsUI>("Bombs", null);
		bombs.bombAmmo = Icons(bombs, 5);

		// The bullet, bomb and player are prefabs, so their scripts never wake; only copies made
		// by Instantiate join the scene and wake.
		GameObject bullet = Loop.Prefab("bullet");
		bullet.layer = LayerMask.NameToLayer("Player Bullet");
		bullet.AddComponent<Rigidbody2D>();
		bullet.AddComponent<BoxCollider2D>();
		bullet.AddComponent<bullet>().TTL = 40;
		bullet.GetComponent<bullet>().speed = 8;
		bullet.AddComponent<life>().invulnerable = true;
		bullet.AddComponent<deathAnim>().Obituaries = new List<GameObject> { Loop.Prefab("bullet death") };
		GameObject bomb = Loop.Prefab("bomb");
		// The bomb's collider starts off, and a test expects the explode message to switch it on.
		bomb.AddComponent<BoxCollider2D>().enabled = false;
		bomb.AddComponent<bomb>();
		bomb.AddComponent<life>().invulnerable = true;

		player = Loop.Prefab("player");
		player.tag = "Player";
		player.AddComponent<player>();
		life health = player.AddComponent<life>();
		health.health = 3;
		health.healthLimit = 5;
		health.healthUpFlare = health.scoreUpFlare = upFlare;
		weapon guns = player.AddComponent<weapon>();
		guns.bullet = bullet;
		guns.flare = Effect("flare");
		guns.bomb = bomb;
		guns.scoreUpFlare = guns.bombUpFlare = guns.weaponUpFlare = upFlare;
		player.AddComponent<Animator>();
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>();
		// This is the player's only child, so a ship copied from the prefab has it at index 0;
		// Copy keeps activeSelf, so the copy's light starts off.
		GameObject light = Loop.Prefab("Light");
		light.SetActive(false);
		light.transform.parent = player.transform;
		ui.player = player;
	}

	/// <summary>
	/// The parent is set before AddComponent, so a child of an inactive object is not woken until
	/// that object is activated.
	/// </summary>
	public static T Add<T>(string name, GameObject parent) where T : Component, new() {
		GameObject g = new GameObject(name);
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		return g.AddComponent<T>();
	}

	public static GameObject Effect(string name) {
		GameObject effect = Loop.Prefab(name);
		effect.AddComponent<sparks>().timer = 2;
		return effect;
	}

	static List<GameObject> Icons(Component container, int count) {
		List<GameObject> icons = new List<GameObject>();
		for (int i = 0; i < count; i++) {
			icons.Add(new GameObject("icon"));
			icons[i].transform.parent = container.transform;
		}
		return icons;
	}

	/// <summary>
	/// This counts activeSelf, so an icon under an inactive container still counts.
	/// </summary>
	public static int Shown(List<GameObject> icons) {
		return icons.Count(icon => icon.activeSelf);
	}

	// Reports a contact to each side, as the physics engine would.
	public static void Touch(GameObject a, GameObject b) {
		// Each side gets the other's first Collider2D, or null if it has none; DontRequireReceiver
		// keeps a side with no handler from logging.
		a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
		b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
	}
}
