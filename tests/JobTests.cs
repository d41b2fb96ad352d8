/*
 * Checks the game end to end through Program. Each test loads scene "main", drives it with
 * Program.Run's key strings at 60 frames a second, then reads the HUD texts, the transforms and
 * the static lists of the game classes. Tests share static state such as the platform, the
 * touches, stopCars and Program.time, so Load resets the platform and touches first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does, run through the example's scene "main".</summary>
public class JobTests {
	/// <summary>
	/// LoadScene only marks the scene, so one frame is run to build it; Player is found only after
	/// that frame.
	/// </summary>
	static PlayerCar Load () {
		Application.platform = RuntimePlatform.LinuxPlayer;
		Input.touches = new Touch[0];
		Program.Load ();
		Program.Run (1 / 60f, "");
		return Program.Player;
	}

	/// <summary>Holds the accelerator until the tank is empty, then coasts, with the traffic stopped.</summary>
	static void DriveFar () {
		TrafficCar.stopCars = true;
		Program.Run (4, "a");
		Program.Run (30, "");
	}

	/// <summary>
	/// Keeps the digits only: "12.5km/l" gives 125 and "-10%" gives 10. A text with no digits makes
	/// int.Parse throw.
	/// </summary>
	static int Number (UnityEngine.UI.Text text) {
		return int.Parse (new string (text.text.Where (char.IsDigit).ToArray ()));
	}

	[Fact]
	public void DriveSpeedsUpBurningFuelAndBrakesForFree () {
		var pc = Load ();
		Assert.Equal ("-km/l", pc.rateText.text);
		Program.Run (2, "a");
		int speed = Number (pc.speedMetor);
		float fuel = pc.fuelMetor.localScale.y;
		Assert.True (speed > 0 && Number (pc.distance) > 0 && fuel < 1);
		Assert.Matches (@"^\d+\.\dkm/l$", pc.rateText.text);
		Program.Run (1, "b");
		Assert.True (Number (pc.speedMetor) < speed);
		// Braking burns no fuel: the gauge's y scale must stay exactly where it was.
		Assert.Equal (fuel, pc.fuelMetor.localScale.y);
	}

	[Fact]
	public void ClicksTiltAndFingersChangeLane () {
		var pc = Load ();
		Program.Run (1, "a");
		// With "l", the mouse is up on the first frame and down at screen (200, 300) on the
		// second, then held on the accelerator. After 0.1 s the car must still be between x = 2
		// and x = -2.
		Program.Run (0.1f, "la");
		Assert.True (pc.transform.position.x < 2 && pc.transform.position.x > -2);
		Program.Run (1, "a");
		Assert.Equal (-2, pc.transform.position.x);
		// An idle frame lets the mouse go, then a hand-made frame presses it straight on the
		// accelerator; that press must not move the car across lanes.
		Program.Run (1 / 60f, "");
		Input.mouseHeld = true;
		Input.mousePosition = pc.ap.position;
		Host.Frame (1 / 60f);
		Program.Run (1, "a");
		Assert.Equal (-2, pc.transform.position.x);
		Program.Run (1, "r");
		Assert.Equal (2, pc.transform.position.x);
		Program.Run (1, "L");
		Assert.Equal (-2, pc.transform.position.x);

		// On Android the fingers are read: one held on the accelerator and one new at screen (600,
		// 300), the right half. The car must speed up and cross from x = -2 to 2.
		Application.platform = RuntimePlatform.Android;
		float speed = PlayerCar.speed;
		var finger = new Touch { phase = TouchPhase.Stationary, position = pc.ap.position };
		Input.touches = new[] { finger, new Touch { phase = TouchPhase.Began, position = new Vector2 (600, 300) } };
		Program.Run (1 / 60f, "");
		Input.touches = new[] { finger };
		Program.Run (1, "");
		Assert.True (PlayerCar.speed > speed);
		Assert.Equal (2, pc.transform.position.x);
	}

	[Fact]
	public void EmptyTankEndsTheRunAndStopsTraffic () {
		var pc = Load ();
		Program.Run (4.2f, "a");
		Assert.True (pc.dialog.activeSelf);
		Assert.Equal ("Fuel tank is empty", pc.sc_ty.text);
		Assert.Equal ("penalty:-0%", pc.sc_p.text);
		Assert.Equal (Number (pc.sc_d), Number (pc.sc_to));
		Assert.True (TrafficCar.stopCars);
	}

	[Fact]
	public void CrashInTheOncomingLaneEndsTheRunAndFreezesTheCar () {
		var pc = Load ();
		Program.Run (2, "a");
		Program.Run (1, "l");
		for (int i = 0; i < 60 && !pc.dialog.activeSelf; i++)
			Program.Run (1, "");
		Assert.Equal ("CRASH !!", pc.sc_ty.text);
		Assert.Equal ("penalty:-10%", pc.sc_p.text);
		int score = (int)(Number (pc.sc_d) * 0.8f);
		Assert.InRange (Number (pc.sc_to), score, score + 1);
		Assert.True (pc.explode.activeSelf);
		Assert.Contains (TrafficCar.cars, c => !c.enabled);
	}

	[Fact]
	public void ReplayGivesAFreshRun () {
		var pc = Load ();
		Program.Run (4.2f, "a");
		var old = TrafficCar.cars.ToList ();
		Program.Run (1 / 60f, "p");
		pc = Program.Player;
		Assert.Equal ("0km/h", pc.speedMetor.text);
		Assert.Equal ("0m", pc.distance.text);
		Assert.False (pc.dialog.activeSelf);
		Assert.False (TrafficCar.stopCars);
		Assert.DoesNotContain (TrafficCar.cars, old.Contains);
	}

	[Fact]
	public void RoadIsMadeAheadAndRemovedBehind () {
		Load ();
		// A seed whose next draws make a section with scenery (-1) at z = 200.
		Program.All<StageGenerator> ().First ().rnd.v = -1582147932;
		DriveFar ();
		var roads = Program.All<Road> ().ToList ();
		float z = PlayerCar.pos;
		Assert.True (z > 300);
		Assert.True (roads.Max (r => r.transform.position.z) >= z + 300);
		Assert.DoesNotContain (roads, r => r.transform.position.z < z - 200);
		Assert.Contains (roads, r => r.type == 0);
		Assert.Contains (roads, r => r.type == 1);
		Assert.Contains (roads, r => r.scenary != 0);
		Assert.All (roads, r => Assert.Equal (r.type == 0 && r.scenary == 0, r.transform.FindChild ("tree") != null));
	}

	[Fact]
	public void TrafficKeepsItsLanesAndStops () {
		Load ();
		Program.Run (0.1f, "");
		var far = TrafficCar.cars.First (c => c.dir == 0 && c.transform.position.z > 300);
		// Runs for at most 30 s, until the far car with dir 0 leaves TrafficCar.cars; its last
		// position must lie between z = 400 and 401.
		for (int i = 0; i < 60 * 30 && TrafficCar.cars.Contains (far); i++)
			Program.Run (1 / 60f, "");
		Assert.InRange (far.transform.position.z, 400, 401);
		TrafficCar red = null, queued = null;
		// Waits up to 60 s for one dir 0 car held by a red light and another queued behind a car.
		// red keeps whichever car was found on the last frame.
		for (int i = 0; i < 60 * 60 && queued == null; i++) {
			Program.Run (1 / 60f, "");
			red = TrafficCar.cars.FirstOrDefault (c => c.dir == 0 && c.reason == "the traffic light is red");
			queued = TrafficCar.cars.FirstOrDefault (c => c.dir == 0 && c.reason == "there is a car in front of me");
		}
		Assert.Equal (0, queued.speed);
		var light = TrafficLight.tls.First (l => Mathf.Abs (l.transform.position.z - red.transform.position.z) < 20);
		float z = red.transform.position.z;
		// State 2 is the one that lights the green lamp, as the lamp test checks; a second later
		// the car held at the light must have moved on.
		for (int i = 0; i < 60 * 30 && light.state != 2; i++)
			Program.Run (1 / 60f, "");
		Program.Run (1, "");
		Assert.True (red.transform.position.z > z);

		DriveFar ();
		float pos = PlayerCar.pos;
		Assert.Contains (TrafficCar.cars, c => c.dir < 2 && c.transform.position.z > pos + 100);
		Assert.Contains (TrafficCar.cars, c => c.dir < 2 && c.transform.position.z < pos - 100);
		Assert.Contains (TrafficCar.cars, c => c.dir > 1 && c.tl != null);
	}

	[Fact]
	public void TrafficLightCyclesAndLightsItsLamps () {
		Load ();
		Program.Run (0.1f, "");
		var l = Program.All<TrafficLight> ().First ();
		Assert.InRange (l.state, 0, 2);
		// The first entry stands for the state at the start, not a change, so its time 0 is never
		// used in the timing checks.
		var changes = new List<(int state, float time)> { (l.state, 0) };
		for (int i = 0; i < 60 * 50; i++) {
			Program.Run (1 / 60f, "");
			if (changes.Last ().state != l.state)
				changes.Add ((l.state, Program.time));
			else {
				Assert.Same (l.state == 0 || l.state == 3 ? l.redMat : l.off, l.red.sharedMaterial);
				Assert.Same (l.state == 1 ? l.yellowMat : l.off, l.yellow.sharedMaterial);
				Assert.Same (l.state == 2 ? l.greenMat : l.off, l.green.sharedMaterial);
			}
		}
		// Indexed by state: 0 lasts 8 s then becomes 3, 3 lasts 4 s then 2, 2 lasts 8 s then 1,
		// and 1 lasts 4 s then 0. The 0.05 s tolerance allows three frames.
		var next = new[] { 3, 0, 1, 2 };
		var seconds = new[] { 8, 4, 8, 4 };
		for (int i = 1; i + 1 < changes.Count; i++) {
			Assert.Equal (next [changes [i].state], changes [i + 1].state);
			Assert.Equal (seconds [changes [i].state], changes [i + 1].time - changes [i].time, 0.05f);
		}
	}

	[Fact]
	public void SunTyresAndBodyLook () {
		var pc = Load ();
		Assert.Contains (pc.mr.sharedMaterial, pc.mats);
		var sun = Program.All<DayNight> ().First ().transform;
		var light = sun.rotation * Vector3.forward;
		var tire = Program.All<Tire> ().First ().transform;
		var turn = tire.rotation;
		Program.Run (1 / 12f, "a");
		// Expects 1/12 s, five frames, to turn the tyre a quarter turn about x, which matches rps
		// = 3 set in scene "main". Only y and z are compared, to three places.
		Vector3 f = Quaternion.Euler (90, 0, 0) * (turn * Vector3.forward), g = tire.rotation * Vector3.forward;
		Assert.Equal (f.y, g.y, 3);
		Assert.Equal (f.z, g.z, 3);
		Assert.NotEqual (light, sun.rotation * Vector3.forward);
	}

	[Fact]
	public void MyRandFollowsItsSeedThroughNegativeValues () {
		var r = new MyRand ();
		Assert.Equal (new[] { -601438204, -117536351, 1716225600, 770029785 }, new[] { r.rand (), r.rand (), r.rand (), r.rand () });
	}

	[Fact]
	public void AndroidTouchesReadByTheirPhase () {
		Application.platform = RuntimePlatform.Android;
		foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary, TouchPhase.Ended }) {
			Input.touches = new[] { new Touch { phase = phase, position = new Vector2 (5, 6) } };
			// Each phase is tried alone as touch 0: only Ended ends the hold, and the position
			// reads x = 5.
			Assert.Equal (phase != TouchPhase.Ended, InputController.getTouch (0));
			Assert.Equal (phase == TouchPhase.Began, InputController.getTouchDown (0));
			Assert.Equal (phase == TouchPhase.Ended, InputController.getTouchUp (0));
			Assert.Equal (5, InputController.getTouchPos (0).x);
		}
		Assert.False (InputController.getTouch (1) || InputController.getTouchDown (1) || InputController.getTouchUp (1));
		Assert.Equal (new Vector2 (0, 0), InputController.getTouchPos (1));
		Application.platform = RuntimePlatform.LinuxPlayer;
	}
}
