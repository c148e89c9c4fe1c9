// The engine stand-in's own frame loop (see shared/ENGINE.md), not an engine API: the host part
// (the example or a test) makes prefabs and scene objects, sets the input axes, runs frames and
// resets the scene between tests. Contacts are the host part's to report.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Standin {
	public static class Loop {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		// A GameObject kept out of the scene: not found, not updated, never awoken.
		public static GameObject Prefab(string name) {
			return new GameObject(name, false);
		}

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static void Reset() {
			scene.Clear();
			doomed.Clear();
			axes.Clear();
			Time.frameCount = 0;
			Time.time = 0;
			Application.loadedLevel = 0;
			Application.loadedLevelName = null;
		}

		public static void Frame(int count = 1) {
			for (int i = 0; i < count; i++) {
				foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
				foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
					Call(behaviour, "FixedUpdate");
				}
				foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
					Vector2 step = body.velocity;
					step.Scale(new Vector2(Time.deltaTime, Time.deltaTime));
					body.transform.position += step;
				}
				foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
					Call(behaviour, "Update");
				}
				while (doomed.Count > 0) {
					Object obj = doomed[0];
					doomed.RemoveAt(0);
					Remove(obj);
				}
				Time.frameCount++;
				Time.time += Time.deltaTime;
			}
		}

		internal static IEnumerable<GameObject> Live() {
			return scene.Where(g => g.activeInHierarchy);
		}

		// The scene as it stands when the pass begins; each behaviour is checked again when its turn comes.
		static IEnumerable<MonoBehaviour> Behaviours() {
			foreach (GameObject g in scene.ToList()) {
				foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList()) {
					if (!behaviour.destroyed && behaviour.enabled && g.activeInHierarchy) {
						yield return behaviour;
					}
				}
			}
		}

		// Calls the named method, public or not, passing the value where the method takes one.
		internal static bool Call(MonoBehaviour behaviour, string methodName, object value = null) {
			MethodInfo method = behaviour.GetType()
				.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName);
			if (method == null) {
				return false;
			}
			try {
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		// Awake (once) and OnEnable for each behaviour of an active scene object and its children.
		internal static void Wake(GameObject g) {
			foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList()) {
				Wake(g, behaviour);
			}
			foreach (Transform child in g.transform.children.ToList()) {
				Wake(child.gameObject);
			}
		}

		internal static void Wake(GameObject g, MonoBehaviour behaviour) {
			if (!scene.Contains(g) || !g.activeInHierarchy) {
				return;
			}
			if (!behaviour.awoken) {
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			if (behaviour.enabled) {
				Call(behaviour, "OnEnable");
			}
		}

		// Copies a GameObject, its components with their public fields (lists as new lists) and its
		// children into the scene, as the engine instantiates a prefab.
		internal static GameObject Copy(GameObject original, string name) {
			GameObject copy = new GameObject(name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.activeSelf = original.activeSelf;
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component part in original.components.Where(c => !(c is Transform))) {
				Component twin = copy.Attach((Component)Activator.CreateInstance(part.GetType()));
				foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
					object value = field.GetValue(part);
					if (value is List<GameObject> list) {
						value = new List<GameObject>(list);
					}
					field.SetValue(twin, value);
				}
			}
			foreach (Transform child in original.transform) {
				Copy(child.gameObject, child.name).transform.parent = copy.transform;
			}
			return copy;
		}

		// The end-of-frame destroy: OnDestroy first, then whatever children are still attached.
		static void Remove(Object obj) {
			if (obj is null || obj.destroyed) {
				return;
			}
			if (obj is Component part) {
				if (part is MonoBehaviour behaviour) {
					Call(behaviour, "OnDestroy");
				}
				part.gameObject.components.Remove(part);
				part.destroyed = true;
				return;
			}
			GameObject g = (GameObject)obj;
			foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList()) {
				Call(behaviour, "OnDestroy");
			}
			foreach (Transform child in g.transform.children.ToList()) {
				Remove(child.gameObject);
			}
			g.transform.parent = null;
			foreach (Component c in g.components) {
				c.destroyed = true;
			}
			g.destroyed = true;
			scene.Remove(g);
		}
	}
}
