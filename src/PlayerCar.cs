/*
 * Drives the player's car each frame. It reads the accelerator and brake buttons to change speed
 * and burn fuel, and steers between two lanes from taps or tilt. It then moves the rigidbody and
 * updates the gauges. Speed and distance are static, and DayNight reads pos. The run ends when
 * fuel runs out or any trigger is touched; traffic then stops and the score dialog shows.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class PlayerCar : MonoBehaviour {

	public float accPerSec;
	public float maxFuel;
	public Transform fuelMetor;
	GameObject model;



	public Text speedMetor;
	public Text distance;
	public Text rateText;
	public RectTransform ap,bp;

	public static float speed;
	public static float pos;
	float fuel;
	public Rigidbody rg;
	/// <summary>
	/// Lane index 0 or 1; the lane centre is targetline*4-2, so x is -2 or 2.
	/// </summary>
	int targetline=1;
	float s1;
	float x;

	float rot;
	public bool gameOver;
	public float rate;
	public GameObject explode;
	public bool clear;
	public GameObject dialog;
	int score;

	public Text sc_ty,sc_d,sc_p,sc_to;

	public static int color=0;

	public Material[] mats;
	public MeshRenderer mr;

	// Use this for initialization
	void Start () {


		color = Random.Range (0, mats.Length);
		mr.sharedMaterial = mats [color];

		speed = 0;
		// Statics and the time scale survive the scene reload done by Replay, so they are reset
		// here.
		Time.timeScale = 1;
		explode.SetActive (false);
		pos = 0;
		model = transform.FindChild ("model").gameObject;
		fuel = maxFuel;
		x = targetline * 4 - 2;
		rg = GetComponent<Rigidbody> ();
		dialog.SetActive (false);


		TrafficCar.stopCars = false;

	}
	
	// Update is called once per frame
	void Update () {

		// Distance per unit of fuel burned, and the 0.001 factors cancel. With no fuel used the
		// divisor is zero, so the text becomes "-".
		rate = (pos*0.001f) / ((maxFuel - fuel)*0.001f);
		rateText.text = rate.ToString("F1");
		if (maxFuel - fuel == 0) {
			rateText.text = "-";
		}
		rateText.text += "km/l";


		// This runs every frame once the run has ended. An empty tank keeps the full distance as
		// score, while a crash keeps 80%, so 1000 m gives 800.
		if (clear||gameOver) {
			TrafficCar.stopCars = true;
			if(clear){
				sc_ty.text = "Fuel tank is empty";
				sc_p.text= "penalty:-0%";
				score=(int)pos;
			}
			if(!clear){
				sc_ty.color=new Color(1,0.5f,0.25f);
				sc_ty.fontSize=60;
				sc_ty.text = "CRASH !!";
				sc_p.color=Color.red;
				sc_p.text= "penalty:-10%";
				score=(int)(pos*0.8f);
			}
			sc_d.text="distance:"+(int)pos;
			sc_to.text="score:"+score;
			dialog.SetActive(true);
		}

		if (gameOver) {
			explode.SetActive(true);
		} else {
			float acc=getAcc();
			float a1=acc*Time.deltaTime;
			// Fuel is drawn only while accelerating. The last step uses what is left and sets
			// clear, which ends the run.
			if(fuel-a1<0)
				clear=true;
			if(fuel-a1<0)a1=fuel;
			speed += a1 * accPerSec;
			if(acc>0)
				fuel-=a1;

			// Drag takes 10% of speed per second. Below speed 10 a further (100-speed²)*0.01 per
			// second is taken, e.g. 0.75 at speed 5.
			speed -= speed * Time.deltaTime * 0.1f;
			if (speed < 10) {
				speed -= (100 - speed * speed)*0.01f * Time.deltaTime;
			}

			float px = x;
			float t = targetline * 4 - 2;
			float a = 0;

			// Steering strength grows with speed and caps at 1: speed 8 gives 0.5625, and speed 16
			// already gives 1.
			float ff = speed * speed/1024f+speed*2f/32f;
			ff=ff<1?ff:1;
			if (x > t) {
				float d=Mathf.Abs(t-x);

				// Positive for distances 0 to 4, peaking at 8.82 at d=2 and 0.82 at d=4, so lane
				// changes ease in and out; px is clamped so it never passes the lane centre.
				a = -2 * (d + 0.1f) * (d - 4.1f);
				a *= -1;
				
				px += a * Time.deltaTime*ff;
				if (px < t)
					px = t;
			}
			if (x < t) {
				float d=Mathf.Abs(t-x);
				a = -2 * (d + 0.1f) * (d - 4.1f);
				px += a * Time.deltaTime*ff;
				if (px > t)
					px = t;
			}
			// Turning costs speed in proportion to how hard the car steers.
			speed -= Mathf.Abs (a) * Time.deltaTime*ff;
			x = px;

			rot = Mathf.Lerp (rot, a, Time.deltaTime * 10);

			if (speed < 0)
				speed = 0;
			pos += speed * Time.deltaTime;

			rg.MovePosition (new Vector3 (x, 1, pos));

			model.transform.rotation = Quaternion.Euler (-90, rot, 0);

			Camera.main.transform.position = new Vector3 (0, Camera.main.transform.position.y, Camera.main.transform.position.z);


			//transrate to disp
			fuelMetor.localScale = new Vector3 (1, fuel / maxFuel, 1);
			speedMetor.text =((int) Mathf.Floor (speed * 3.6f))+ "km/h";
			distance.text = ((int) Mathf.Floor (pos) )+ "m";

			s1 = speed;

			int count=1;
			if (Application.platform == RuntimePlatform.Android) {
				count=Input.touchCount;
			}
			for(int i=0;i<count;i++){
				if(InputController.getTouchDown(i)){
					// This local pos is the screen position and hides the static distance inside
					// the loop.
					Vector2 pos=InputController.getTouchPos(i);
					if(ap.transform.position.y-ap.rect.height*0.5f < pos.y && pos.y < ap.transform.position.y+ap.rect.height*0.5f &&
					ap.transform.position.x-ap.rect.width*0.5f < pos.x && pos.x < ap.transform.position.x+ap.rect.width*0.5f ){
						
						
					}
					else if(bp.transform.position.y-bp.rect.height*0.5f < pos.y && pos.y < bp.transform.position.y+bp.rect.height*0.5f &&
					        bp.transform.position.x-bp.rect.width*0.5f < pos.x && pos.x < bp.transform.position.x+bp.rect.width*0.5f ){
						
						
					}else{
						// Taps outside both pedal buttons are raycast up to 200 units, and a hit
						// tagged left or right picks the lane.
						Ray ray = Camera.main.ScreenPointToRay(new Vector3(pos.x,pos.y,0));
						RaycastHit hit = new RaycastHit();
						if(Physics.Raycast(ray, out hit,200)) {
							if(hit.transform.tag == "left"){
								targetline = 0;
							}
							if(hit.transform.tag == "right"){
								targetline = 1;
							}
							
						}
					}
				}
			}


			// Tilt is read after touches, so it wins within the same frame.
			if(Input.acceleration.x>0.2f){
				targetline=1;
			}
			if(Input.acceleration.x<-0.2f){
				targetline=0;
			}
			
		}
	}

	/// <summary>
	/// Returns -2 for brake, 1 for accelerator, 0 for neither. Each button is treated as a rect
	/// centred on its transform position, and the first held touch inside one decides, brake first.
	/// </summary>
	float getAcc(){
		int count=1;
		if (Application.platform == RuntimePlatform.Android) {
			count=Input.touchCount;
		}
		for(int i=0;i<count;i++){
			if(!InputController.getTouch(i))continue;
			Vector2 pos=InputController.getTouchPos(i);
			if(bp.transform.position.y-bp.rect.height*0.5f < pos.y && pos.y < bp.transform.position.y+bp.rect.height*0.5f &&
			   bp.transform.position.x-bp.rect.width*0.5f < pos.x && pos.x < bp.transform.position.x+bp.rect.width*0.5f ){
				return -2;
				
			}
			if(ap.transform.position.y-ap.rect.height*0.5f < pos.y && pos.y < ap.transform.position.y+ap.rect.height*0.5f &&
			   ap.transform.position.x-ap.rect.width*0.5f < pos.x && pos.x < ap.transform.position.x+ap.rect.width*0.5f ){
				return 1;

				
			}
		}
		return 0;
	}
	

	void OnTriggerEnter(Collider c){
		if (c.transform.tag == "traffic") {
			TrafficCar t = c.GetComponent<TrafficCar>();
			if(t.enabled)
				t.kill();
		}

		// Any trigger contact ends the run, not only traffic.
		gameOver = true;
	}
	


	void OnGUI (){


	}
	public void Replay(){
		SceneManager.LoadScene("main");
	
	}

}
