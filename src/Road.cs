/*
 * Road segments spawn TrafficCar instances from the traffic prefab on a timer and destroy
 * themselves once the player is 200 units past. Update runs the countdown and calls Spawn twice
 * each time it expires. Spawn places cars ahead of or behind the player, and on type 1 roads adds
 * cross traffic tied to the TrafficLight.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Road : MonoBehaviour
{
	public GameObject car;
	public GameObject tree;
	public GameObject traffic;
	public TrafficLight tl;

	private List<GameObject> cars;
	public int type = 0;

	public int scenary = 0;

	void Spawn()
	{
		var c = StageGenerator.player.transform.position;

		// While the player is still over 150 units before this segment, a car spawns here: 60% in
		// lane 0, 40% fast. Flipping the sign of order mirrors the next z offset.
		if ( c.z < transform.position.z - 150)
		{
			var go = (GameObject)Instantiate(traffic, transform.position + new Vector3(0,2,order*6), Quaternion.identity);
			var tc = go.GetComponent<TrafficCar>();
			if (rnd.rand()%100 < 60)
			{
				tc.dir = 0;
			}
			else
			{
				tc.dir = 1;
			}
			
			if (rnd.rand()%100 < 40)
			{
				tc.fast = true;
			}else{
				tc.fast = false;
			}
			tc.inited = true;

			order *= -1;
		}

		var t = transform.position;
		// Once the player is over 50 units past, cars spawn 100 units behind the segment, and fast
		// is possible only above speed 10.
		if ( t.z +50< StageGenerator.player.transform.position.z)
		{
			var go = (GameObject)Instantiate(traffic, transform.position + new Vector3(0,2,order*5 - 100), Quaternion.identity);
			var tc = go.GetComponent<TrafficCar>();

			if (Random.Range(0, 100) < 50)
			{
				tc.dir = 0;
			}
			else
			{
				tc.dir = 1;
			}
			
			if (rnd.rand()%100 < 50 && PlayerCar.speed > 10)
			{
				tc.fast = true;
			}else{
				tc.fast = false;
			}
			tc.inited = true;

			order *= -1;
		}

		// Cross traffic runs along x on one side or the other, offset by order, and gets tl so it
		// can stop at the light.
		if (type == 1)
		{
			var go = (GameObject)Instantiate(traffic, transform.position + new Vector3(100,10,order*5), Quaternion.identity);
			var tc = go.GetComponent<TrafficCar>();

			if (Random.Range(0, 100) < 50)
			{
				tc.dir = 2;
				go.transform.position = transform.position + new Vector3(30 + order*5, 0, 3);
			}
			else
			{
				tc.dir = 3;
				go.transform.position = transform.position + new Vector3(-30 - order*5, 0, -3);
			}
			
			if (Random.Range(0, 100) < 50)
			{
				tc.fast = true;
			}else{
				tc.fast = false;
			}

			tc.tl = tl;
			tc.inited = true;
			order ++;
		}
	}

	int order = 1;
	// Use this for initialization
	void Start ()
	{
		rnd = new MyRand();
		if (scenary !=0 || type != 0)
		{
			Destroy(tree);
		}
	}
	
	float t = 0;
	MyRand rnd;
	// Update is called once per frame
	void Update ()
	{
		var po = StageGenerator.player.transform.position;

		if ( po.z > transform.position.z+200)
		{
			Destroy(gameObject);
		}

		t -= Time.deltaTime;

		if ( t < 0)
		{
			for (int i=0;i<2;i++)
			{
				Spawn();
			}
			// The next wait is 5 seconds plus the remainder times 0.02; a remainder of 40 gives
			// 5.8 seconds.
			t =5+rnd.rand()%100 * 0.02f;
		}
	}

	public void RePlay()
	{
		SceneManager.LoadScene("main");
	}
}
