/*
 * Builds scene "main" from code on every load: the player car with its model, tyres, camera, click
 * grounds and HUD, then the stage generator and the sun. Prefabs runs only on the first Build,
 * because the static traffic field stays set from then on. The traffic car and both road sections
 * it makes go through Host.Keep, which takes them out of Host.objects. Later loads clear only that
 * list, so the prefabs stay in place for the generator and the roads that refer to them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene "main", built in code with the objects and values that the scripts read. The prefabs are
/// made once and shared by every load.
/// </summary>
public static class MainScene {
	/// <summary>Where the accelerator and brake buttons stand on the 800 by 600 pixel screen.</summary>
	public static readonly Vector3 accelerator = new Vector3 (700, 80, 0), brake = new Vector3 (100, 80, 0);
	static GameObject road, cross, traffic;

	public static void Build () {
		if (traffic == null)
			Prefabs ();
		var player = Make ("car", null, 2, 1, 0);
		player.tag = "Player";
		var pc = player.AddComponent<PlayerCar> ();
		pc.accPerSec = 10;
		pc.maxFuel = 4;
		pc.mats = Materials ("red", "blue", "green");
		player.AddComponent<Rigidbody> ();
		Box (player, 1.8f, 1.4f, 4);
		var model = Make ("model", player, 2, 1, 0);
		pc.mr = model.AddComponent<MeshRenderer> ();
		Make ("tire", model, 1, 0.5f, 1.3f).AddComponent<Tire> ().rps = 3;
		Make ("tire", model, 1, 0.5f, -1.3f).AddComponent<Tire> ().rps = 3;
		pc.explode = Make ("explode", player, 2, 1, 0);

		// The camera looks ahead and down at the road; the ground boxes under each half of the road
		// take the clicks.
		var camera = Make ("Main Camera", player, 0, 7, -8);
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler (20, 0, 0);
		camera.AddComponent<Camera> ();
		// As built, each box is 20 wide and 200 long at z = 100, so it covers one half of the
		// road: x from -20 to 0 or from 0 to 20, over z from 0 to 200. The tag marks which side it
		// is.
		Box (Make ("left", camera, -10, -1, 100), 20, 0.2f, 200).gameObject.tag = "left";
		Box (Make ("right", camera, 10, -1, 100), 20, 0.2f, 200).gameObject.tag = "right";

		var hud = Make ("HUD", null, 0, 0, 0);
		pc.speedMetor = Label (hud, "speed");
		pc.distance = Label (hud, "distance");
		pc.rateText = Label (hud, "rate");
		pc.fuelMetor = Make ("fuel", hud, 0, 0, 0).transform;
		pc.ap = Button ("accelerator", accelerator);
		pc.bp = Button ("brake", brake);
		pc.dialog = Make ("dialog", hud, 400, 300, 0);
		pc.sc_ty = Label (pc.dialog, "type");
		pc.sc_d = Label (pc.dialog, "distance");
		pc.sc_p = Label (pc.dialog, "penalty");
		pc.sc_to = Label (pc.dialog, "score");

		var stage = Make ("stage", null, 0, 0, 0).AddComponent<StageGenerator> ();
		stage.road = road;
		stage.cross = cross;
		Make ("sun", null, 0, 50, 0).AddComponent<DayNight> ();
	}

	static void Prefabs () {
		traffic = Make ("traffic", null, 0, 0, 0);
		traffic.tag = "traffic";
		var tc = traffic.AddComponent<TrafficCar> ();
		traffic.AddComponent<Rigidbody> ();
		// The model stands on its z axis, so the car's length lies along its local y.
		tc.bc = Box (traffic, 1.8f, 4, 1.4f);
		tc.tg = Box (traffic, 2, 4.4f, 1.4f);
		tc.tg.isTrigger = true;
		// Instantiate copies components field by field and points bc and tg at the clone's own
		// boxes, so each traffic clone starts with both boxes disabled.
		tc.bc.enabled = tc.tg.enabled = false;
		tc.mr = traffic.AddComponent<MeshRenderer> ();
		tc.mats = Materials ("white", "black", "silver");

		// Must come after the traffic prefab is made, since Section hands traffic to each Road.
		road = Section ("road", 0);
		cross = Section ("cross", 1);
		var tl = Make ("light", cross, 6, 0, 0).AddComponent<TrafficLight> ();
		tl.red = Make ("red", tl.gameObject, 6, 5, 0).AddComponent<MeshRenderer> ();
		tl.yellow = Make ("yellow", tl.gameObject, 6, 4.5f, 0).AddComponent<MeshRenderer> ();
		tl.green = Make ("green", tl.gameObject, 6, 4, 0).AddComponent<MeshRenderer> ();
		// Picked by index below, so this order must match the four assignments.
		var m = Materials ("red lamp", "green lamp", "yellow lamp", "off");
		tl.redMat = m [0];
		tl.greenMat = m [1];
		tl.yellowMat = m [2];
		tl.off = m [3];
		// The light sits inside the crossing's hierarchy, so each Instantiate of a crossing points
		// this field at the clone's own light.
		cross.GetComponent<Road> ().tl = tl;
		Host.Keep (traffic);
		Host.Keep (road);
		Host.Keep (cross);
	}

	static GameObject Section (string name, int type) {
		var go = Make (name, null, 0, 0, 0);
		var r = go.AddComponent<Road> ();
		r.type = type;
		r.traffic = traffic;
		r.tree = Make ("tree", go, 8, 0, 50);
		return go;
	}

	/// <summary>
	/// Sets the world position before parenting, so the coordinates are world ones, not offsets:
	/// the camera stands at (0, 7, -8) while the player is at (2, 1, 0).
	/// </summary>
	static GameObject Make (string name, GameObject parent, float x, float y, float z) {
		var go = new GameObject (name);
		go.transform.position = new Vector3 (x, y, z);
		if (parent != null)
			go.transform.SetParent (parent.transform);
		return go;
	}

	static BoxCollider Box (GameObject go, float x, float y, float z) {
		var b = go.AddComponent<BoxCollider> ();
		b.size = new Vector3 (x, y, z);
		return b;
	}

	static Material[] Materials (params string[] names) {
		return names.Select (n => new Material (n)).ToArray ();
	}

	static Text Label (GameObject parent, string name) {
		return Make (name, parent, 0, 0, 0).AddComponent<Text> ();
	}

	/// <summary>
	/// Not parented to the HUD. Its position is in screen pixels, and the RectTransform takes the
	/// place of the object's plain Transform.
	/// </summary>
	static RectTransform Button (string name, Vector3 position) {
		var r = new GameObject (name).AddComponent<RectTransform> ();
		r.position = position;
		r.rect = new Rect { width = 150, height = 100 };
		return r;
	}
}
