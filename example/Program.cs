using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: it does the engine's part, loading scene "main" and running lines "SECONDS KEYS" from
/// standard input at 60 frames a second, then printing what the HUD shows.
/// </summary>
public static class Program {
	public static float time;

	public static PlayerCar Player {
		get { return GameObject.FindGameObjectWithTag ("Player")?.GetComponent<PlayerCar> (); }
	}

	static void Main () {
		Load ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Run (float.Parse (words [0], CultureInfo.InvariantCulture), words.Length > 1 ? words [1] : "");
			Console.WriteLine (Hud ());
		}
	}

	/// <summary>Registers scene "main" and loads it on the next frame.</summary>
	public static void Load () {
		Host.scenes ["main"] = MainScene.Build;
		SceneManager.LoadScene ("main");
	}

	/// <summary>
	/// Keys: a / b the mouse held on the accelerator / brake; l / r one click on the left / right
	/// half of the road, the mouse let go at the first frame and pressed at the second; L / R the
	/// device tilted left / right; p the dialog's replay button, there only while the dialog shows.
	/// </summary>
	public static void Run (float seconds, string keys) {
		var pc = Player;
		if (pc != null && keys.Contains ('p') && pc.dialog.activeSelf)
			pc.Replay ();
		Input.acceleration = new Vector3 (keys.Contains ('L') ? -0.5f : keys.Contains ('R') ? 0.5f : 0, 0, 0);
		bool hold = keys.Contains ('a') || keys.Contains ('b'), click = keys.Contains ('l') || keys.Contains ('r');
		var rest = keys.Contains ('a') ? MainScene.accelerator : keys.Contains ('b') ? MainScene.brake : new Vector3 (400, 550, 0);
		for (int i = 0; i < seconds * 60; i++) {
			Input.mouseHeld = click && i < 2 ? i == 1 : hold;
			Input.mousePosition = click && i == 1 ? new Vector3 (keys.Contains ('l') ? 200 : 600, 300, 0) : rest;
			Host.Frame (1 / 60f);
			time += 1 / 60f;
		}
	}

	public static IEnumerable<T> All<T> () where T : Component {
		return Host.objects.Select (o => o.GetComponent<T> ()).Where (c => c != null);
	}

	public static string Hud () {
		var pc = Player;
		var hud = string.Format ("t={0:0.00} speed={1} distance={2} rate={3} fuel={4:0.00} x={5:0.00} car={6} roads={7} crossings={8} cars={9} lights={10} sun={11}",
			time, pc.speedMetor.text, pc.distance.text, pc.rateText.text, pc.fuelMetor.localScale.y, pc.transform.position.x, pc.mr.sharedMaterial.name,
			All<Road> ().Count (r => r.type == 0), All<Road> ().Count (r => r.type == 1), TrafficCar.cars?.Count ?? 0,
			string.Join (",", All<TrafficLight> ().Select (l => l.state)), All<DayNight> ().First ().transform.rotation * Vector3.forward);
		if (pc.dialog.activeSelf)
			hud += string.Format ("\n  {0} | {1} | {2} | {3} | explosion={4}", pc.sc_ty.text, pc.sc_d.text, pc.sc_p.text, pc.sc_to.text, pc.explode.activeSelf);
		return hud;
	}
}
