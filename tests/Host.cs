using System.Linq;
using UnityEngine;
using Standin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host part's moves that the tests share: input, contacts and counting what is in the scene.
static class Host {
	public static GameObject Ship() {
		return GameObject.Find("Zenith");
	}

	public static int Count(string name) {
		return Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
	}

	public static void Press(string axis) {
		Loop.SetAxis(axis, 1);
		Loop.Frame();
		Loop.SetAxis(axis, 0);
		Loop.Frame();
	}

	// Fires once and returns how many bullets the shot held, then waits until their TTL has run out.
	public static int Shot() {
		int before = Count("bullet(Clone)");
		Loop.SetAxis("Fire1", 1);
		Loop.Frame();
		Loop.SetAxis("Fire1", 0);
		int fired = Count("bullet(Clone)") - before;
		Loop.Frame(40);
		return fired;
	}

	public static life Enemy(string name, int health) {
		life enemy = Level.Add<life>(name, null);
		enemy.gameObject.AddComponent<BoxCollider2D>();
		enemy.health = health;
		return enemy;
	}

	// A strong enemy rams the target: it dies at the next physics step.
	public static void Kill(GameObject target) {
		life killer = Enemy("killer", 99);
		killer.damage = 99;
		Loop.Frame(3);
		Level.Touch(target, killer.gameObject);
		Loop.Frame();
	}
}
