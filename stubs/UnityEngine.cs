// Stand-in for the game engine's object model (see shared/ENGINE.md), not the engine: objects,
// components and the hierarchy live in memory for the loop in Loop.cs. It draws nothing, plays no
// sound, detects no contacts and runs no animation clips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Standin;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as the scripts' null checks expect.
		public static bool operator ==(Object a, Object b) {
			bool aGone = a is null || a.destroyed;
			bool bGone = b is null || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be copied here, while Unity also instantiates a component by
			// cloning its GameObject and returning the copied component.
			GameObject copy = Loop.Copy((GameObject)original, original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Loop.Wake(copy);
			return copy;
		}

		public static void Destroy(Object obj) {
			Loop.doomed.Add(obj);
		}

		public static T FindObjectOfType<T>() where T : Component {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Component {
			return Loop.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			transform = Attach(new Transform());
			if (inScene) {
				Loop.scene.Add(this);
			}
		}

		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.up is null || transform.up.gameObject.activeInHierarchy); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity; only a change from inactive to
		/// active runs Wake.
		/// </summary>
		public void SetActive(bool value) {
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive) {
				Loop.Wake(this);
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = Attach(new T());
			if (component is MonoBehaviour behaviour) {
				Loop.Wake(this, behaviour);
			}
			return component;
		}

		internal T Attach<T>(T component) where T : Component {
			component.owner = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool heard = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				heard |= Loop.Call(behaviour, methodName, value);
			}
			if (!heard && options == SendMessageOptions.RequireReceiver) {
				Console.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public static GameObject Find(string name) {
			// This matches the whole name only, while Unity's GameObject.Find also takes a
			// slash-separated path through the hierarchy.
			return Loop.Live().FirstOrDefault(g => g.name == name);
		}

		public static GameObject FindWithTag(string tag) {
			return Loop.Live().FirstOrDefault(g => g.tag == tag);
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
		}

		public Rigidbody2D rigidbody2D {
			get { return GetComponent<Rigidbody2D>(); }
		}

		public T GetComponent<T>() {
			return owner.GetComponent<T>();
		}

		public void SendMessage(string methodName) {
			owner.SendMessage(methodName);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options) {
			for (Transform t = transform; !(t is null); t = t.up) {
				t.gameObject.SendMessage(methodName, null, options);
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
	}

	public class Transform : Component, IEnumerable {
		internal Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local;

		public Quaternion rotation { get; set; } = new Quaternion(0, 0, 0, 1);

		public Vector3 position {
			// World position is the parent's position plus the local offset, ignoring rotation and
			// scale, unlike Unity, which applies the parent's full transform.
			get { return up is null ? local : up.position + local; }
			set { local = up is null ? value : value - up.position; }
		}

		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = world;
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		// Walks the children by index, as the engine does: a destroyed child stays until the frame
		// ends, and a child re-parented in the loop body lets the next one slip into its place.
		public IEnumerator GetEnumerator() {
			for (int i = 0; i < children.Count; i++) {
				yield return children[i];
			}
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Animator : Behaviour {
		public float speed = 1;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		string state = "";

		/// <summary>
		/// The trigger stays true until it is set false again, while Unity resets a trigger once a
		/// transition consumes it; no transition ever runs here.
		/// </summary>
		public void SetTrigger(string name) {
			bools[name] = true;
		}

		public void SetBool(string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool(string name) {
			return bools.TryGetValue(name, out bool value) && value;
		}

		public void SetFloat(string name, float value) {
			floats[name] = value;
		}

		public float GetFloat(string name) {
			floats.TryGetValue(name, out float value);
			return value;
		}

		public void Play(string stateName) {
			state = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo(state);
		}
	}

	public struct AnimatorStateInfo {
		readonly string state;

		internal AnimatorStateInfo(string state) {
			this.state = state;
		}

		public bool IsName(string name) {
			return name == state;
		}
	}
}
