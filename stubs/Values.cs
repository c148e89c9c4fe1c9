// Stand-in for the game engine's value types and static services (see shared/ENGINE.md), not the
// engine: vectors, rotations, the clock, input, logging and level loading, with no rendering.
using System;
using Standin;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public void Normalize() {
			Vector3 v = this;
			v.Normalize();
			this = v;
		}

		public void Scale(Vector2 scale) {
			x *= scale.x;
			y *= scale.y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public override string ToString() {
			return string.Format("({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0) {
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 forward {
			get { return new Vector3(0, 0, 1); }
		}

		public void Normalize() {
			float length = (float)Math.Sqrt(x * x + y * y + z * z);
			if (length > 1e-5f) {
				this = new Vector3(x / length, y / length, z / length);
			}
			else {
				this = new Vector3(0, 0, 0);
			}
		}

		public void Scale(Vector3 scale) {
			this = new Vector3(x * scale.x, y * scale.y, z * scale.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString() {
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			axis.Normalize();
			double half = angle * Math.PI / 360;
			float sin = (float)Math.Sin(half);
			return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos(half));
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public static Color black {
			get { return new Color { a = 1 }; }
		}
	}

	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}

	public static class Mathf {
		public static float Atan(float f) {
			return (float)Math.Atan(f);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}

	public static class Random {
		static readonly System.Random numbers = new System.Random();

		/// <summary>
		/// NextDouble is below 1, so max itself is never returned, while Unity's float Range can
		/// return it.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)numbers.NextDouble() * (max - min);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public struct LayerMask {
		// The engine's built-in layers, then this game's user layer at 8.
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player Bullet" };

		public static int NameToLayer(string layerName) {
			return Array.IndexOf(layers, layerName);
		}
	}

	public static class Time {
		public static int frameCount { get; internal set; }
		public static float time { get; internal set; }

		// One fixed step a frame.
		public static float deltaTime {
			// The step is a fixed 0.02 each frame, so one FixedUpdate runs per frame and 50 frames
			// make one second, while Unity's deltaTime varies from frame to frame.
			get { return 0.02f; }
		}
	}

	public static class Input {
		public static float GetAxis(string axisName) {
			Loop.axes.TryGetValue(axisName, out float value);
			return value;
		}
	}

	// Records the level asked for and loads nothing: the scenes are not here.
	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Loading by index leaves loadedLevelName as it was, and loading by name leaves
		/// loadedLevel, so each records only its own kind of request.
		/// </summary>
		public static void LoadLevel(int index) {
			loadedLevel = index;
		}

		public static void LoadLevel(string name) {
			loadedLevelName = name;
		}
	}
}
