// A plain stand-in for the Unity engine, not Unity itself: box colliders as axis-aligned bounds, ray
// hits, a pinhole camera over a fixed screen, and renderers that only hold their material.
using System;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);

		/// <summary>The box turned by its transform's rotation, as bounds in world space.</summary>
		internal (Vector3 min, Vector3 max) Bounds () {
			var r = transform.rotation;
			var c = transform.position + r * center;
			var e = Abs (r * new Vector3 (size.x / 2, 0, 0)) + Abs (r * new Vector3 (0, size.y / 2, 0)) + Abs (r * new Vector3 (0, 0, size.z / 2));
			return (c - e, c + e);
		}

		static Vector3 Abs (Vector3 v) {
			return new Vector3 (Mathf.Abs (v.x), Mathf.Abs (v.y), Mathf.Abs (v.z));
		}

		internal static bool Overlap ((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) {
			for (int k = 0; k < 3; k++) {
				if (a.max [k] <= b.min [k] || b.max [k] <= a.min [k])
					return false;
			}
			return true;
		}
	}

	public class Rigidbody : Component {
		public void MovePosition (Vector3 position) {
			transform.position = position;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			float m = (float)Math.Sqrt (direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			this.origin = origin;
			this.direction = new Vector3 (direction.x / m, direction.y / m, direction.z / m);
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		/// <summary>Hits the nearest enabled box along the ray within the distance.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit ();
			foreach (var c in Host.Colliders ()) {
				var b = c.Bounds ();
				float near = 0, far = maxDistance;
				for (int k = 0; k < 3; k++) {
					float t1 = (b.min [k] - ray.origin [k]) / ray.direction [k], t2 = (b.max [k] - ray.origin [k]) / ray.direction [k];
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near <= far) {
					maxDistance = near;
					hit.transform = c.transform;
				}
			}
			return hit.transform != null;
		}
	}

	public class Camera : Behaviour {
		public float pixelWidth = 800, pixelHeight = 600;

		public static Camera main {
			get { return GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> (); }
		}

		/// <summary>A pinhole camera with a 60 degree vertical field of view.</summary>
		public Ray ScreenPointToRay (Vector3 position) {
			float t = (float)Math.Tan (Math.PI / 6);
			var d = new Vector3 ((position.x * 2 / pixelWidth - 1) * t * pixelWidth / pixelHeight, (position.y * 2 / pixelHeight - 1) * t, 1);
			return new Ray (transform.position, transform.rotation * d);
		}
	}

	public class MeshRenderer : Component {
		public Material sharedMaterial;
	}

	public class Material : Object {
		public Material (string name) {
			this.name = name;
		}
	}
}
