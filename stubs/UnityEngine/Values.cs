// A plain stand-in for the Unity engine, not Unity itself: vectors, rotations, maths and colours.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, and there is no setter; Unity's
		/// indexer can also set, and it throws for an index outside 0 to 2.
		/// </summary>
		public float this [int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString () {
			return string.Format ("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		/// <summary>Degrees about z, then x, then y, as the engine turns them.</summary>
		public static Quaternion Euler (float x, float y, float z) {
			return Axis (0, 1, 0, y) * Axis (1, 0, 0, x) * Axis (0, 0, 1, z);
		}

		static Quaternion Axis (float x, float y, float z, float degrees) {
			double h = degrees * Math.PI / 360;
			float s = (float)Math.Sin (h);
			return new Quaternion (x * s, y * s, z * s, (float)Math.Cos (h));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3 (v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}

	public static class Mathf {
		public static float Abs (float f) {
			return Math.Abs (f);
		}

		public static int Abs (int value) {
			return Math.Abs (value);
		}

		public static float Floor (float f) {
			return (float)Math.Floor (f);
		}

		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	public struct Rect {
		public float width, height;
	}

	/// <summary>
	/// This stub has no alpha; Unity's Color also has a, which its red sets to 1.
	/// </summary>
	public struct Color {
		public float r, g, b;

		public Color (float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
		}

		public static Color red { get { return new Color (1, 0, 0); } }
	}
}
