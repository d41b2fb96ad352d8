/*
 * Traffic cars register in a shared static list, keep their own posx and posz, and move through
 * the Rigidbody each frame. Lanes 0 and 1 run along z at x=2 and x=-2, while directions 2 and 3
 * run along x and obey their assigned light. Update picks a target speed of 1 or 0 from lights,
 * the player and stopped cars ahead, eases v toward it, then moves the car. Colliders stay off
 * until inited is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class TrafficCar : MonoBehaviour
{
	public int dir;
	public bool fast;
	float posx;
	float posz;
	public bool inited = false;
	public TrafficLight tl;
	public static float upTime;
	public BoxCollider bc;
	public BoxCollider tg;
	public static List<TrafficCar> cars;
	Rigidbody rg;
	public float v;
	public string reason;

	public static bool stopCars;

	public float speed = 1;

	public int color;
	public Material[] mats;
	public MeshRenderer mr;
	// Use this for initialization
	void Start ()
	{
		color = Random.Range(0, mats.Length);
		mr.sharedMaterial = mats[color];
		Debug.Log(color);
		// The first car to start creates the static list; every car adds itself and OnDestroy
		// removes it, so Update can scan all the others.
		if (cars == null)
		{
			cars = new List<TrafficCar>();
		}

		cars.Add(this);
		posz = transform.position.z;
		rg = GetComponent<Rigidbody>();

		posx = transform.position.x;
		switch (dir)
		{
		case 0:
			posx = 2;
			transform.rotation = Quaternion.Euler(-90, 0, 0);
			break;
		case 1:
			posx = -2;
			transform.rotation = Quaternion.Euler(-90, 180, 0);
			break;
		case 2:
			transform.rotation = Quaternion.Euler(-90, -90, 0);
			break;
		case 3:
			transform.rotation = Quaternion.Euler(-90, 90, 0);
			break;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// stopCars freezes every car at once, leaving speed and v untouched.
		if (TrafficCar.stopCars)
		{
			return;
		}
		reason = "I can go";
		bc.enabled = inited;
		tg.enabled = inited;

		var speed = 1f;

		if (dir == 0 || dir == 1)
		{
			speed = 1;

			// Lights in state 2 are skipped. A lane-0 car within 60 units of a light stops while
			// the player is 0 to 10 units ahead of it. Within 20 units, lane 0 halts 0 to 9 units
			// below the light's z, and lane 1, which drives toward -z, halts 8 to 11 units above
			// it.
			for (int i=0;i<TrafficLight.tls.Count;i++)
			{
				var dd = posz - TrafficLight.tls[i].transform.position.z;
				if (TrafficLight.tls[i].state == 2)
				{
					continue;
				}

				if (Mathf.Abs(dd) < 60 && 0 < PlayerCar.pos - posz && PlayerCar.pos - posz < 10 && dir == 0)
				{
					speed = 0;
					reason = "there is a car in front of me";
				}
				
				if ( Mathf.Abs(dd) > 20)
				{
					continue;
				}
				if ( dir == 0 )
				{
					if (dd < 0 && dd > -9)
					{
						speed = 0;
						reason = "the traffic light is red";
					}
				}else{
					if (dd > 8&& dd < 11)
					{
						speed = 0;
						reason = "the traffic light is red";
					}
				}
			}
		}else{
			speed = 1;
			// Cross traffic stops in light states 1 to 3 only inside a one-unit window of x, so a
			// car already past it keeps going.
			if (tl.state == 1 || tl.state == 2 || tl.state == 3)
			{
				if (dir == 2)
				{
					if ( 11 < posx && posx < 12)
					{
						speed = 0;
						reason = "the traffic light is red";
					}
				}else{
					if (-12 < posx && posx < -11)
					{
						speed = 0;
						reason = "the traffic light is red";
					}
				}
			}
		}
		// A stopped car in the same direction halts this one when it is up to 8 units ahead along
		// z, or up to 5 ahead along x within one unit of z. The car's own entry has a zero gap and
		// fails the strict bounds.
		for (int i=0;i<cars.Count;i++)
		{
			if (cars[i].dir == dir)
			{
				var dif = cars[i].posz - posz;
				if (dir == 0 && 0 < dif && dif < 8 && cars[i].speed == 0)
				{
					speed = 0;
					reason = "there is a car in front of me";
				}
				
				if (dir == 1 && -8 < dif && dif < 0 && cars[i].speed == 0)
				{
					speed = 0;
					reason = "there is a car in front of me";
				}
				
				var xdif = cars[i].posx - posx;

				if (dir == 3 && Mathf.Abs(cars[i].posz - posz) < 1 && 0 < xdif && xdif < 5 && cars[i].speed == 0)
				{
					speed = 0;
					reason = "there is a car in front of me";
				}
				if (dir == 2 && Mathf.Abs(cars[i].posz - posz) < 1 && -5 < xdif && xdif < 0 && cars[i].speed == 0)
				{
					speed = 0;
					reason = "there is a car in front of me";
				}
			}
		}

		this.speed = speed;

		// v rises by 0.25 per second but drops to the target at once, so braking is instant and
		// reaching full speed from rest takes four seconds.
		if (this.speed > v)
		{
			v += Time.deltaTime*0.25f;
		}

		if (this.speed < v)
		{
			v = this.speed;
		}
		// Cars cover 15 or 10 units per second times v. Lengthwise cars are destroyed more than
		// 400 units from the player, and cross cars beyond x ±100.
		switch (dir)
		{
		case 0:
			posx = 2;
			posz += (fast ? 15 : 10)*Time.deltaTime*v;
			if (posz - PlayerCar.pos < -400)
			{
				Destroy(gameObject);
			}
			if (posz - PlayerCar.pos > 400)
			{
				Destroy(gameObject);
			}
			break;
		case 1:
			posx = -2;
			posz -= (fast ? 15 : 10)*Time.deltaTime*v;
			if (posz - PlayerCar.pos > 400)
			{
				Destroy(gameObject);
			} 
			if (posz - PlayerCar.pos < -400)
			{
				Destroy(gameObject);
			}
			break;
		case 2:
			posx -= (fast ? 15 : 10)*Time.deltaTime*v;

			if (posx < -100)
			{
				Destroy(gameObject);
			}
			break;
		case 3:
			posx += (fast ? 15 : 10)*Time.deltaTime*v;
			if (posx > 100)
			{
				Destroy(gameObject);
			}
			break;
		}

		GetComponent<Rigidbody>().MovePosition(new Vector3(posx, 1, posz));
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!inited)
			return;
		if (posz > PlayerCar.pos + 200)
		{
			Destroy(gameObject);
		}

		if (other.transform.tag == "traffic")
		{
			var o = transform.position - other.transform.position;
			var ca = other.transform.GetComponent<TrafficCar>();

			// On touching another traffic car, this one adopts the slower v and stops if that car
			// has stopped.
			if (ca.v < v)
			{
				v = ca.v;
			}

			if (ca.speed == 0)
			{
				speed = 0;
				return;
			}
			if (!ca.inited)
			return;

			if (ca.dir == 0 && dir == 1 ||
				ca.dir == 1 && dir == 0)
			{
				return;
			}

			if (ca.dir == dir)
			{
				if (ca.speed == 0)
					speed = 0;
				// For same-direction contact, the car further along its direction becomes fast and
				// the trailing one slow, so the pair pulls apart.
				switch (dir)
				{
				case 0:
					fast = o.z > 0 ? true : false;
					break;
				case 1:
					fast = o.z < 0 ? true : false;
					break;
				case 2:
					fast = o.x < 0 ? true : false;
					break;
				case 3:
					fast = o.x > 0 ? true : false;
					break;
				}
			}

			// A disabled neighbour passes the kill on, so a chain of touching cars all stop
			// updating.
			if (!ca.enabled)
			{
				kill();
			}
		}
	}
	public void kill()
	{
		if (posz > PlayerCar.pos + 200)
		{
			Destroy(gameObject);
		}

		// Disabling halts Update, so the car stays where it is.
		enabled = false;
	}

	private void OnDestroy()
	{
		cars.Remove(this);
	}
}
