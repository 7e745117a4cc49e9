/*
 * Drives the player's motorbike from keys or from GameManager's flags. Update changes speed and
 * latches key releases, while FixedUpdate moves and steers the bike. A bot-car hit costs health
 * kept on GameManager, and at zero the crash flag halts movement and the game is lost.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMotoController : MonoBehaviour {

	private static PlayerMotoController _instance;
	public static PlayerMotoController Instance
	{
		get{
			if (_instance == null)
			{
				_instance = FindObjectOfType<PlayerMotoController> ();
			}
			return _instance;
		}
	}
	[Header ("Колеса")]
	public int Wheelspeed = 1000;
	public Transform[] wheel ;
	private Transform ThisTransform;
	[Header ("Кузов")]
	public Transform body;

	[Header ("Ускорение")]
	public int acceleration;
	[Header ("Управляемость")]
	public int handling;
	[Header ("Максимальная скорость")]
	public int maxSpeed;
	[Header ("Престиж машины")]
	public int prestige;

	private GameManager gm;
	private bool crash;
	private Rigidbody rb;
	[Header ("Скорость машины")]
	public float speed = 1f;
	private float minSpeed = 0.1f;
	private float angle;
	private Transform cam;
	private SoundManager sm;
	private bool keyUp;

	void Start ()
	{
		ThisTransform = transform;
		rb = GetComponent<Rigidbody> ();
		gm = GameManager.Instance;
		cam = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		sm = SoundManager.Instance;
	}

	void Update ()
	{
		// A key release is reported for a single frame, and FixedUpdate may not run in that frame,
		// so the release is latched here for Turning to consume.
		if (Input.GetKeyUp (KeyCode.D) || Input.GetKeyUp (KeyCode.A))
			keyUp = true;
		if (!crash) {
			Accelerate ();

		}



	}
	void FixedUpdate ()
	{
		if (!crash) {
			Moving ();
			Turning ();
		}

	}


	void Turning ()
	{

		if (Input.GetKey (KeyCode.D) || gm.r) {
			if (ThisTransform.position.x < 7.5f) {
				
			
				ThisTransform.Translate (Vector3.right * Time.deltaTime * handling);
			
			// Steering sets a fixed 3-degree yaw and roll lean rather than easing toward it. The
			// bound check comes before the move, so x can step slightly past ±7.5.
			body.rotation = Quaternion.Euler (body.rotation.eulerAngles.x, 3.0f, 3.0f);
			}
		}
		if (Input.GetKey (KeyCode.A) || gm.l) {
			if (ThisTransform.position.x > -7.5f) {
				
			
				ThisTransform.Translate (-Vector3.right * Time.deltaTime * handling);
				
			body.rotation = Quaternion.Euler (body.rotation.eulerAngles.x, -3.0f, -3.0f);
			}
		}

		// With both directions held the lean is cancelled, yet both sideways moves above still
		// run.
		if (Input.GetKey (KeyCode.D)&& Input.GetKey (KeyCode.A) ||gm.r && gm.l)
			body.rotation = Quaternion.Euler (body.rotation.eulerAngles.x,0,0);

		// Releasing either key (caught in Update) snaps the whole body rotation to zero.
		if (keyUp) {
			body.rotation = Quaternion.Euler (0,0,0);
			keyUp = false;
		}
	
	}
	void Accelerate ()
	{
		if (speed > 1f && !gm.f) {
			speed -= Time.deltaTime*10;


		}
		body.rotation = Quaternion.Euler (0.0f, body.rotation.eulerAngles.y, body.rotation.eulerAngles.z);
		if (Input.GetKey (KeyCode.W) || gm.f) {
			// Speed rises by 10 × acceleration per second until it reaches maxSpeed; it can
			// overshoot by one step. Pitch is reset to 0 first, then tilted -2 for throttle or +2
			// for braking.
			if (speed < maxSpeed) {
				speed += Time.deltaTime * 10 * acceleration;
				body.rotation = Quaternion.Euler (-2.0f, body.rotation.eulerAngles.y, body.rotation.eulerAngles.z);
			}
			SoundManager.Instance.Sound (1);
		}
		if (Input.GetKey (KeyCode.S) || gm.s) {
			if (speed > 1f) {
				speed -= Time.deltaTime * 10 * acceleration;
				body.rotation = Quaternion.Euler (2.0f, body.rotation.eulerAngles.y, body.rotation.eulerAngles.z);
			}

		}
	}
	void Moving ()
	{
		
		ThisTransform.position = new Vector3 (ThisTransform.position.x, 0, ThisTransform.position.z);
		// The forward step per tick is speed times the tick plus a constant 0.1. The bike is kept
		// on y = 0 with no rotation or physics velocity.
		ThisTransform.Translate (Vector3.forward * (Time.deltaTime * speed + minSpeed));
		ThisTransform.rotation = Quaternion.Euler (0f, 0f, 0f);
		rb.velocity = new Vector3 (0, 0, 0);
			for (int i = 0; i < wheel.Length; i++) {
				wheel [i].Rotate (Vector3.right, Time.deltaTime * Wheelspeed);
			}
	}
	void OnCollisionEnter (Collision coll)
	{

		if (coll.transform.tag == "botcar") {
			// Health is checked before this hit's 20 is taken. A crash therefore comes on the
			// first bot-car hit after health is already at or below zero; on other hits the bot
			// car is destroyed.
			if (GameManager.Instance.health <= 0) {
				FindObjectOfType<CameraController> ().Speed (speed, transform.position.z);
				rb.velocity = new Vector3 (0, 0, 30);
				rb.AddForce (-Vector3.forward * 25, ForceMode.Impulse);
				crash = true;
				GameManager.Instance.Loose();
				// As GameManager does, so that its Update doesn't end the run and bank the money again.
				GameManager.Instance.health = 100;
			SoundManager.Instance.Sound (2);
			} else { 
				SoundManager.Instance.Sound (2);
				SoundManager.Instance.Sound (1);
				GameManager.Instance.health -= 20;
				Destroy (coll.gameObject);

			}
		}
	}
}
