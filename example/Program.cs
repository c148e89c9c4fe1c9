// The start: builds one level as its scene would hold it and runs it, doing the engine's part and
// no more (the input axes, the contacts and the animation event that the controllers would send).
using System;
using UnityEngine;
using Standin;

public static class Program {
	/// <summary>
	/// It is static so that Show can read the labels and icon lists of the level that Main built.
	/// </summary>
	static Level level;

	public static void Main() {
		// Level runs Loop.Reset, so it must come before the background, mosquito and pickup, or
		// they would be cleared from the scene.
		level = new Level();
		GameObject background = new GameObject("Background");
		BGScrollLoop scroll = background.AddComponent<BGScrollLoop>();
		scroll.skyObject = Layer("Sky");
		scroll.mountainObject = Layer("Mountains");
		scroll.treeObject = Layer("Trees");
		scroll.hillsObject = Layer("Hills");
		scroll.skySpeed = 0.01f;
		scroll.mountainSpeed = 0.02f;
		scroll.treeSpeed = 0.04f;
		scroll.hillSpeed = 0.08f;

		GameObject mosquito = new GameObject("mosquito");
		mosquito.transform.position = new Vector3(1, 2);
		mosquito.AddComponent<Rigidbody2D>();
		mosquito.AddComponent<BoxCollider2D>();
		mosquito.AddComponent<Animator>();
		mosqA mosq = mosquito.AddComponent<mosqA>();
		mosq.flySpeedVertical = 1;
		mosq.chargeTimer = 60;
		life mosquitoLife = mosquito.AddComponent<life>();
		mosquitoLife.health = 3;
		mosquitoLife.cooldown = 10;
		mosquitoLife.pointWorth = 50;

		GameObject pickup = new GameObject("Magic Up");
		pickup.tag = "Magic";
		pickup.transform.position = new Vector3(1, -2);
		pickup.AddComponent<BoxCollider2D>();
		pickup.AddComponent<powerUp>();

		// The ship is looked up only after these frames: it is not the player prefab, which never
		// joins the scene, but an object named Zenith that is there once the scripts have started.
		Loop.Frame(2);
		GameObject ship = GameObject.Find("Zenith");
		Show("the ship spawns");
		Loop.SetAxis("Fire1", 1);
		Loop.Frame(3);
		Loop.SetAxis("Fire1", 0);
		Show("one shot: one bullet");
		Loop.SetAxis("Horizontal", 1);
		// A destroyed pickup compares equal to null, which ends the loop; while the ship drifts
		// right, the contact check runs once per frame.
		while (pickup != null) {
			Loop.Frame();
			TouchNear(ship, pickup);
		}
		Loop.SetAxis("Horizontal", 0);
		Loop.Frame(8);
		Show("the ship moved right and picked up Magic");
		Loop.SetAxis("Fire1", 1);
		Loop.Frame(3);
		Loop.SetAxis("Fire1", 0);
		Show("one shot: two bullets");
		// This loops until the mosquito's health first drops, checking every live bullet against
		// the mosquito each frame.
		while (mosquitoLife.health == 3) {
			Loop.Frame();
			foreach (bullet shot in UnityEngine.Object.FindObjectsOfType<bullet>()) {
				TouchNear(shot.gameObject, mosquito);
			}
		}
		Loop.Frame();
		Show("both bullets hit the mosquito");
		while (!mosquito.GetComponent<Animator>().GetBool("PrepCharge")) {
			Loop.Frame();
		}
		// This is sent by hand once PrepCharge is set, in place of the animation event that would
		// start the charge.
		mosquito.SendMessage("charge");
		while (mosquito != null) {
			Loop.Frame();
			TouchNear(ship, mosquito);
		}
		Loop.Frame();
		Show("the mosquito rammed the ship and died");
		Console.WriteLine("background offsets: sky " + BGScrollLoop.SkyOffsetX.ToString("F3") + ", hills " + BGScrollLoop.HillOffsetX.ToString("F3"));
	}

	static GameObject Layer(string name) {
		GameObject layer = new GameObject(name);
		layer.AddComponent<Renderer>();
		return layer;
	}

	// The physics engine's part: a contact when the two come close.
	static void TouchNear(GameObject a, GameObject b) {
		// A target destroyed in an earlier frame compares equal to null and gets no contact.
		if (b == null) {
			return;
		}
		Vector3 apart = a.transform.position - b.transform.position;
		// This is a square test, not a distance: objects 0.2 apart on both axes touch, while
		// objects 0.25 apart on either axis do not.
		if (Math.Abs(apart.x) < 0.25f && Math.Abs(apart.y) < 0.25f) {
			Level.Touch(a, b);
		}
	}

	/// <summary>
	/// Show reads the ship and the labels afresh on each call, so it reports the state after the
	/// frames just run; the text of bossTitleBar is printed as the score.
	/// </summary>
	static void Show(string step) {
		GameObject ship = GameObject.Find("Zenith");
		APBUIScript ui = level.ui;
		Console.WriteLine("== frame " + Time.frameCount + ": " + step);
		Console.WriteLine("   ship " + ship.transform.position + ", bullets in flight " + UnityEngine.Object.FindObjectsOfType<bullet>().Length
			+ ", lives " + ui.lives.text + ", hearts " + Level.Shown(level.hearts.heartAmmo) + ", bombs " + Level.Shown(level.bombs.bombAmmo));
		Console.WriteLine("   score " + ui.bossTitleBar.text + ", kills " + ui.enemiesKilled_int.text + ", bonus " + ui.powerUpBonus_int.text
			+ ", deaths " + ui.deathCount_int.text + ", final score " + ui.finalScore_int.text);
	}
}
