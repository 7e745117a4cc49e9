/*
 * Drives the player's car from keys or from GameManager's f, s, l and r flags. Update changes
 * speed, tilt and sideways position, and FixedUpdate moves the car forward at that speed. Enemy
 * bullets and colliding objects take health, which is kept on GameManager. When health reaches
 * zero, the crash flag stops all further movement.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerCarController : MonoBehaviour {

	private static PlayerCarController _instance;


	public static PlayerCarController Instance
	{
		get{
			if (_instance == null)
			{
				_instance = FindObjectOfType<PlayerCarController> ();
			}
			return _instance;
		}
	}
	[Header ("Колеса")]
	public int Wheelspeed = 1000;
	private Transform ThisTransform;
	public Transform[] wheel;

	[Header ("Кузов")]
	public Transform body;
	[Header ("Партиклы")]
	public GameObject boom;
	public GameObject fire;
	[Header ("Ускорение машины")]
	public int acceleration;
	[Header ("Управляемость машины")]
	public int handling;
	[Header ("Максимальная скорость машины")]
	public int maxSpeed;
	[Header ("Жизни")]
	public int Hp;
	[Header ("Урон")]
	public int Damage;
	[Header ("Престиж машины")]
	public int prestige;

	private GameManager gm;
	private bool crash;
	public float angle;
	private Rigidbody rb;
	public float speed = 1f;
	private float minSpeed = 0.1f;
	public GameObject bullet;
	public float attacktimer;
	/// <summary>
	/// Fires at most once per 0.2 seconds: Update keeps counting attacktimer down, and a shot is
	/// allowed once it is at or below zero. The bullet starts at the fire point and gets an impulse
	/// of 300 along world +z.
	/// </summary>
	public void shootbullet ()
	{
			if (attacktimer <= 0) {
					attacktimer = 0.2f;
					GameObject attack_bullet = Instantiate (bullet, fire.transform.position, Quaternion.identity);
					attack_bullet.transform.localRotation = Quaternion.Euler (1.0f, 0.0f, 0.0f);
					attack_bullet.GetComponent<Rigidbody> ().AddForce (0.0f, 0.0f, 300.0f, ForceMode.Impulse);
			}
	}

	void Start ()
	{
			attacktimer = 0;
			ThisTransform = transform;
			rb = GetComponent<Rigidbody> ();
			gm = GameManager.Instance;

	}

	void Update ()
	{
			attacktimer -= Time.deltaTime;
				if (!crash) {
						Accelerate ();
						Turning ();

				}




	}
	void FixedUpdate ()
	{
				if (!crash) {
						Moving ();

				}

	}


	void Turning ()
	{
		

					// Each steering frame moves the lean one degree toward ±9 and slides the car
					// sideways at handling units per second. The bound is checked before moving,
					// so one step can carry x slightly past ±7.5.
					if (Input.GetKey (KeyCode.D) || gm.r) {
							if (ThisTransform.position.x < 7.5f) {
						
									if (angle > -9) {
											angle--;
									}
									ThisTransform.Translate (Vector3.right * Time.deltaTime * handling);
							}
					}
					if (Input.GetKey (KeyCode.A) || gm.l) {
							if (ThisTransform.position.x > -7.5f) {
						
									if (angle < 9) {
											angle++;
									}
									ThisTransform.Translate (-Vector3.right * Time.deltaTime * handling);
							}
					}
					// With no steering, the tilt eases back by 0.6 a frame and stops at 0.
					if (!Input.GetKey (KeyCode.A) && !Input.GetKey (KeyCode.D) && !gm.r && !gm.l) {
							if (angle > 0) {
									angle = Mathf.Max (angle - 0.6f, 0);
							}
							if (angle < 0) {
									angle = Mathf.Min (angle + 0.6f, 0);
							}
					}
					// Only yaw comes from angle here; the pitch set by Accelerate earlier in the
					// same Update is kept, and roll is zeroed.
					body.rotation = Quaternion.Euler (body.rotation.eulerAngles.x, -angle, 0.0f);
			


	}
	void Accelerate ()
	{
		

			// Without throttle, speed coasts down by 10 per second while it is above 1.
			if (speed > 1f && !gm.f) {
				speed -= Time.deltaTime * 10;
				
				
			}
			// Pitch is cleared every frame, so the -2 or +2 tilt below shows only while speeding
			// up or braking.
			body.rotation = Quaternion.Euler (0.0f, body.rotation.eulerAngles.y, body.rotation.eulerAngles.z);
			if (Input.GetKey (KeyCode.W) || gm.f) {
			// The limit is checked before adding, so speed can end one step above maxSpeed. With
			// acceleration 3, speed rises by 30 per second.
			if (speed < maxSpeed) {
				speed += Time.deltaTime * 10 * acceleration;
				body.rotation = Quaternion.Euler (-2.0f, body.rotation.eulerAngles.y, body.rotation.eulerAngles.z);
			}
			SoundManager.Instance.Sound (1);
			}
			if (Input.GetKey (KeyCode.S ) || gm.s) {
			if (speed > 1f) {
				speed -= Time.deltaTime * 10 * acceleration;
				body.rotation = Quaternion.Euler (2.0f, body.rotation.eulerAngles.y, body.rotation.eulerAngles.z);
			}
			
		}
		

	}
	void Moving ()
	{
			
				// The car is held on y = 0, upright and with no physics velocity, so only this
				// translation moves it.
				ThisTransform.position = new Vector3 (ThisTransform.position.x, 0, ThisTransform.position.z);
				// The forward step per physics tick is speed times the tick plus a fixed 0.1 that
				// is not scaled by time. At speed 50 and a 0.02 s tick, that is 1.1 units.
				ThisTransform.Translate (Vector3.forward * (Time.deltaTime * speed + minSpeed));
				ThisTransform.rotation = Quaternion.Euler (0f, 0f, 0f);
				rb.velocity = new Vector3 (0, 0, 0);
				for (int i = 0; i < wheel.Length; i++) {
						wheel [i].Rotate (Vector3.right, Time.deltaTime * Wheelspeed);
				}
		}

		IEnumerator BoomPart (float sec)
		{
				boom.SetActive (true);
				yield return new WaitForSeconds (sec);
				boom.SetActive (false);
		}
	void OnTriggerEnter (Collider coll){
		

		
		if (coll.CompareTag ("BulletEnemy")) {


			// An enemy bullet costs 5 to 9 health, because the integer range excludes its upper
			// bound.
			GameManager.Instance.health -= 5 + Random.RandomRange (0, 5);
			if (GameManager.Instance.health <= 0) {
				// Movement stops, and the camera gets the last speed and position. The body is
				// thrown forward at 30, then slowed by an opposing impulse of 25.
				crash = true;
				CameraController.Instance.Speed (speed, transform.position.z);
				rb.velocity = new Vector3 (0, 0, 30);
				rb.AddForce (-Vector3.forward * 25, ForceMode.Impulse);
				SoundManager.Instance.Sound (2);
			} else {
				StartCoroutine (BoomPart (0.5f));
				SoundManager.Instance.Sound (2);
				SoundManager.Instance.Sound (1);
				
				GameManager.Instance.healthtext.text = GameManager.Instance.health.ToString ();
				float value = GameManager.Instance.health;
				float max = GameManager.Instance.healthmax;
				GameManager.Instance.healthbar.GetComponent<Image> ().fillAmount = value / max;
				Destroy (coll.gameObject);
			}
		}
		

	}
	void OnCollisionEnter (Collision coll)
	{

		// A botcar collision costs 20 to 29 health. Every collision, whatever its tag, then goes
		// through the crash-or-damage branch below.
		if (coll.transform.tag == "botcar") {
			
			GameManager.Instance.health -= 20 + Random.RandomRange (0, 10);
		
		}

		if (GameManager.Instance.health <= 0) {
				crash = true;
				CameraController.Instance.Speed (speed, transform.position.z);
				rb.velocity = new Vector3 (0, 0, 30);
				rb.AddForce (-Vector3.forward * 25, ForceMode.Impulse);
				SoundManager.Instance.Sound (2);
		} else {
						StartCoroutine (BoomPart (0.5f));
						SoundManager.Instance.Sound (2);
						SoundManager.Instance.Sound (1);

						
						GameManager.Instance.healthtext.text = GameManager.Instance.health.ToString ();
						float value = GameManager.Instance.health;
						float max = GameManager.Instance.healthmax;
						GameManager.Instance.healthbar.GetComponent<Image> ().fillAmount = value / max;
			// The other object is destroyed either way. It counts as a kill with a reward only
			// when its name lacks "Bot".
			if (!coll.gameObject.name.Contains ("Bot")) {
				GameManager.Instance.enemykilled++;
				GameManager.Instance.enemykilledtext.text = GameManager.Instance.enemykilled.ToString ();

				// The reward is half of 100, plus five times the car's own and stored prestige,
				// plus the map index plus one, in integer division. For example, prestige 2,
				// stored 3 and map 0 give 126 / 2 = 63.
				GameManager.Instance.money += (100 + 5 * (prestige + PlayerPrefs.GetInt ("PrestigeCar" + PlayerPrefs.GetInt ("currCar"))) + (PlayerPrefs.GetInt ("currmap") + 1)) / 2;
				GameManager.Instance.Score_icone.text = GameManager.Instance.money.ToString ();
			}
						Destroy (coll.gameObject);
		}


	}


}
