using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, run through the example's scene "main".</summary>
public class JobTests {
	static PlayerCar Load () {
		Application.platform = RuntimePlatform.LinuxPlayer;
		Input.touches = new Touch[0];
		Program.Load ();
		Program.Run (0.1f, "");
		return Program.Player;
	}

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
		Assert.Equal (fuel, pc.fuelMetor.localScale.y);
	}
}
