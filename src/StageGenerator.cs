/*
 * Spawns a road or crossing piece 100 units ahead once the player nears the last one, at most one
 * per frame. MyRand gives a fixed sequence from its seed, so each new instance repeats it.
 */
using UnityEngine;


public class StageGenerator : MonoBehaviour {
	public GameObject road;
	public GameObject cross;
	public int generated;
	public static GameObject player;
	public int val;
	public int difficulity;
	public MyRand rnd;
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		rnd = new MyRand ();
	}
	
	// Update is called once per frame
	void Update () {

		if (player.transform.position.z > generated*100-300) {
		
			// After the squaring wraps, rand can be negative; negative results fall to the
			// crossing branch, and scenary gets -1, 0 or 1.
			if(rnd.rand()%100>50){
				GameObject gm=(GameObject)Instantiate(road,new Vector3(0,0,generated*100+100),Quaternion.identity);
				Road r=gm.GetComponent<Road>();
				r.scenary=(rnd.rand()%30)/15;
			}
			else{
				Instantiate(cross,new Vector3(0,0,generated*100+100),Quaternion.identity);
			
			}

			generated ++;
		}
	}
}

public class MyRand{
	public int v=16183112;
	public int a=1231;
	public int rand(){
		v += a;
		v /= 10;
		shake ();
		return v;
	}
	public void shake(){
		v *= v;
	}
}
