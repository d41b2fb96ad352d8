using UnityEngine;

public class DayNight : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	}


	// Update is called once per frame
	void Update () {
		// Sun angle follows distance driven: every 10 m turns it one degree, starting at 90 at pos
		// 0.
		transform.rotation = Quaternion.Euler (PlayerCar.pos * 0.1f+90, 70, 0);
	}
}
