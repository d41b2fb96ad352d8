// A plain stand-in for the Unity engine, not Unity itself: game objects, components, transforms,
// and the host side (Host) that runs frames, loads scenes and keeps prefabs out of the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Clones a GameObject with its children and components; fields that point into the original's
		/// hierarchy point into the clone's, other references stay shared.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object> ();
			var clone = Clone ((GameObject)original, map);
			foreach (var c in map.Values.OfType<Component> ()) {
				for (var t = c.GetType (); t != typeof(Object); t = t.BaseType) {
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue (c) is Object v && map.TryGetValue (v, out var m))
							f.SetValue (c, m);
					}
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		static GameObject Clone (GameObject o, Dictionary<Object, Object> map) {
			var g = new GameObject (o.name) { tag = o.tag, activeSelf = o.activeSelf };
			map [o] = g;
			g.components.Clear ();
			foreach (var c in o.components) {
				map [c] = (Component)c.MemberwiseClone ();
				g.components.Add ((Component)map [c]);
			}
			g.transform = (Transform)map [o.transform];
			g.transform.children = o.transform.children.Select (c => Clone (c.gameObject, map).transform).ToList ();
			return g;
		}

		public static void Destroy (Object obj) {
			if (obj != null)
				Host.destroyed.Add ((GameObject)obj);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			// A RectTransform takes the place of the plain Transform.
			if (c is Transform t) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Host.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	/// <summary>
	/// Position is in world space and a child keeps its offset when its parent moves; rotation and
	/// scale are the object's own.
	/// </summary>
	public class Transform : Component {
		Vector3 p;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Transform parent;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 position {
			get { return p; }
			set {
				foreach (var c in children)
					c.position += value - p;
				p = value;
			}
		}

		public void SetParent (Transform parent) {
			this.parent = parent;
			parent.children.Add (this);
		}

		public Transform FindChild (string name) {
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}

		public void Rotate (float x, float y, float z) {
			rotation = rotation * Quaternion.Euler (x, y, z);
		}
	}

	public class RectTransform : Transform {
		public Rect rect;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public static class Host {
		public static List<GameObject> objects = new List<GameObject> ();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static List<GameObject> destroyed = new List<GameObject> ();
		internal static string load;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		/// <summary>Takes a built object and its children out of the scene, to serve as a prefab.</summary>
		public static void Keep (GameObject prefab) {
			objects.Remove (prefab);
			foreach (var c in prefab.transform.children)
				Keep (c.gameObject);
		}

		/// <summary>
		/// One frame of the given step: a pending scene load, Start, Update, trigger messages, then
		/// the frame's Destroys.
		/// </summary>
		public static void Frame (float step) {
			if (load != null) {
				foreach (var o in objects.ToList ())
					Remove (o);
				var scene = load;
				load = null;
				scenes [scene] ();
			}
			Time.deltaTime = step * Time.timeScale;
			var live = objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
			foreach (var b in live) {
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					Send (b, "Start");
				}
			}
			foreach (var b in live) {
				if (b.started && b.enabled && b.gameObject.activeInHierarchy)
					Send (b, "Update");
			}
			Triggers ();
			foreach (var o in destroyed)
				Remove (o);
			destroyed.Clear ();
			Input.last = Input.mouseHeld;
		}

		internal static IEnumerable<BoxCollider> Colliders () {
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<BoxCollider> ().Where (c => c.enabled);
		}

		static void Triggers () {
			var cols = Colliders ().ToList ();
			var bounds = cols.Select (c => c.Bounds ()).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols [i], b = cols [j];
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !BoxCollider.Overlap (bounds [i], bounds [j]))
						continue;
					if (now.Add ((a, b)) && !touching.Contains ((a, b))) {
						Send (a.gameObject, "OnTriggerEnter", b);
						Send (b.gameObject, "OnTriggerEnter", a);
					}
				}
			}
			touching = now;
		}

		static void Remove (GameObject o) {
			if (!objects.Remove (o))
				return;
			foreach (var c in o.transform.children.ToList ())
				Remove (c.gameObject);
			o.transform.parent?.children.Remove (o.transform);
			Send (o, "OnDestroy");
		}

		/// <summary>Sends a message by name, private or public, to each MonoBehaviour of the object.</summary>
		static void Send (GameObject o, string message, params object[] args) {
			foreach (var b in o.components.OfType<MonoBehaviour> ().ToList ())
				Send (b, message, args);
		}

		static void Send (MonoBehaviour b, string message, params object[] args) {
			var m = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke (b, args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (e.InnerException);
			}
		}
	}
}
