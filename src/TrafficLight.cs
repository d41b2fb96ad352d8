/*
 * Cycles each light through red 8 s, red 4 s, green 8 s and yellow 4 s, then back to red. Each
 * light adds itself to the static list tls on start and is removed on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficLight : MonoBehaviour {
	public int state;

	public static MyRand rnd;
	public MeshRenderer red,yellow,green;
	public Material redMat,greenMat,yellowMat,off;
	public static List<TrafficLight> tls;
	float t;
	
	// Use this for initialization
	void Start () {
		if (tls == null) {
			tls=new List<TrafficLight>();
		}
		tls.Add (this);
		if (rnd == null) {
			rnd=new MyRand();
		}
		// rand%3000 lies in -2999..2999, so after Abs and division the start state is 0, 1 or 2.
		state = Mathf.Abs (rnd.rand () % 3000) / 1000 % 3;
	
	
	}
	void OnDestroy(){
		tls.Remove (this);
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		red.sharedMaterial = (state ==0 ||state ==3)? redMat :off;
		yellow.sharedMaterial = (state ==1 )? yellowMat :off;
		green.sharedMaterial = (state ==2 )? greenMat :off;
		if (state == 0 && t > 8) {
			state=3;
			t=0;
		}
		if (state == 1 && t >4) {
			state=0;
			t=0;
		}
		if (state == 2 && t >8) {
			state=1;
			t=0;
		}
		if (state == 3 && t >4) {
			state=2;
			t=0;
		}
	
	}
}
