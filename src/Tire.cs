using UnityEngine;

public class Tire : MonoBehaviour {

	public float rps;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// rps is turns per second, converted to degrees for this frame.
		transform.Rotate (rps*360*Time.deltaTime,0,0);
	}
}
