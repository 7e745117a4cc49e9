/*
 * Drives an opponent car: each physics step it moves forward at a speed taken from the player's
 * car, probes ahead with sphere casts to steer around cars, and fires backwards at cars behind it.
 * Bullets entering its trigger cut its health and update the shared enemy health bar. At zero
 * health it plays an explosion, pays the kill reward and removes itself. A one-second check also
 * removes it once it is too far behind or ahead of the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AIcar : MonoBehaviour {
    #region Singleton:OtherCarList

    private static AIcar _instance;

    /// <summary>
    /// Found lazily with FindObjectOfType on first access and cached; with several cars in the
    /// scene it is whichever one that call returns.
    /// </summary>
    public static AIcar Instance { get { if (_instance == null) { _instance = FindObjectOfType<AIcar>(); } return _instance; } }
    #endregion

    private Transform ThisTransform;                 // Transform компинента
    public Transform[] wheel;

    [Header("Кузов")]
    public Transform body;
    [Header("Партиклы")]
    public GameObject boom;
    public GameObject fire;
    [Header("Колеса")]
    public int Wheelspeed=1000;
    [Header("Ускорение машины")]
    public int acceleration;
    [Header("Управляемость машины")]
    public int handling;
    [Header("Максимальная скорость машины")]
    public int maxSpeed;
    [Header("Престиж машины")]
    public int prestige;

    private GameManager gm;
    private bool crash = false;
    /// <summary>
    /// Current steering tilt, which Turning keeps between -9 and 9; the body is yawed by its
    /// negative.
    /// </summary>
    public float angle;
    public float speed=7f;
    private Rigidbody rb;
    public float hp;
    public float hpmax;
    private RaycastHit hit;
    public GameObject bullet;
    /// <summary>
    /// Cooldown in seconds shared by shootbullet and the rear gun in Moving; it counts down every
    /// physics step.
    /// </summary>
    public float attacktimer;
    public float maneur;
    public GameObject original;
    public GameObject back;
    public GameObject original_left;
    public GameObject original_right;

    /// <summary>
    /// Added to each step's forward distance, so the car still creeps forward when maxSpeed is
    /// zero.
    /// </summary>
    private float minSpeed = 0.1f;

    /// <summary>
    /// Fires one bullet forward with an impulse of 300 along world z, at most once every 0.6 s.
    /// </summary>
    public void shootbullet()
    {
        if (attacktimer <= 0)
        {
            attacktimer = 0.6f;
            GameObject attack_bullet = Instantiate(bullet, fire.transform.position, Quaternion.identity);
            attack_bullet.transform.localRotation = Quaternion.Euler(1, 0, 0);
            attack_bullet.GetComponent<Rigidbody>().AddForce(0, 0, 300, ForceMode.Impulse);
        }
    }

	void Start () {
        StartCoroutine("LifeTime");
        // Stats scale from the player's car: health is 120% of the player's and top speed 90%,
        // e.g. Hp 100 gives 120 and maxSpeed 50 gives 45.
        hp = PlayerCarController.Instance.Hp + PlayerCarController.Instance.Hp / 5;
        maxSpeed = PlayerCarController.Instance.maxSpeed - PlayerCarController.Instance.maxSpeed / 10;
        hpmax = hp;
        attacktimer = 0;
        ThisTransform = transform;
        rb = GetComponent<Rigidbody>();
        gm = GameManager.Instance;
	}
    void OnDestroy()
    {
        // Every removal re-arms the spawner with a delay of 10 to 15 s, if a teardown has not removed it.
        MapGenerator map = FindObjectOfType<MapGenerator>();
        if (map == null) return;
        map.needtospawn = true;
        map.timer = Random.RandomRange(10f,15f);
    }
    void FixedUpdate() {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the cooldown falls by that
        // amount per step.
        attacktimer -= Time.deltaTime;
        Moving();

    }
    
    void Turning(bool stopmaneur,bool left)
    {
        // Easing back: the tilt moves 0.6 toward zero per call and is clamped to exactly zero
        // rather than overshooting.
        if (stopmaneur)
        {
            if (angle > 0)
            {
                angle = Mathf.Max(angle - 0.6f, 0);
            }
            if (angle < 0)
            {
                angle = Mathf.Min(angle + 0.6f, 0);
            }
        }
        else
        {
            // left false steers right: the tilt steps one degree toward -9 and the car slides by
            // handling × step, rightward below x 8 and leftward at or beyond it, bouncing it off
            // that edge.
            if (!left)
            {
                if (angle > -9)
                {
                    angle--;
                }
                if (transform.position.x < 8f)
                {
                    ThisTransform.Translate(Vector3.right * Time.deltaTime * handling);
                }
                else
                {
                    ThisTransform.Translate(Vector3.left * Time.deltaTime * handling);
                }
            }
            else
            {

                if (angle < 9)
                {
                    angle++;
                }
                if (transform.position.x > -8f)
                {
                    ThisTransform.Translate(Vector3.left * Time.deltaTime * handling);
                }
                else
                {
                    ThisTransform.Translate(Vector3.right * Time.deltaTime * handling);
                }
            }
        }
        // Keeps the body's pitch and sets its yaw to -angle, so a tilt of -9 yaws it by 9 degrees.
        body.rotation = Quaternion.Euler(body.rotation.eulerAngles.x, -angle, 0);
    }

    void Moving()                                     // Движение машины
    {
        // Pinning y, rotation and velocity each step discards whatever the physics engine added,
        // so the car moves only by these translations.
        ThisTransform.position = new Vector3(ThisTransform.position.x, 0, ThisTransform.position.z);
        // At a 0.02 s step and maxSpeed 45 this moves 0.9 + 0.1 = 1 unit per step.
        ThisTransform.Translate(Vector3.forward * (Time.deltaTime * maxSpeed + minSpeed));
        ThisTransform.rotation = Quaternion.Euler(0, 0, 0);
        rb.velocity = new Vector3(0, 0, 0);

        for (int i = 0; i < wheel.Length; i++)
        {
            wheel[i].Rotate(Vector3.right, Time.deltaTime * Wheelspeed);
        }

        // Steering happens only while a car or the player is ahead; otherwise the tilt eases back
        // to straight.
        if (RayCaster(original.transform))
        {
            if (!RayCaster(original_left.transform) && !RayCaster(original_right.transform))
            {
                // Random.Range with ints excludes the top value, so 50 of its 100 results pick a
                // right turn.
                if (Random.RandomRange(0, 100) > 49)
                {
                    Turning(false, false);
                }
                else
                {
                    Turning(false, true);
                }
            }
            else
            {
                // Steers away from a blocked side; if both sides are blocked, both calls run in
                // the same step and their tilt and slide largely cancel.
                if(RayCaster(original_left.transform))
                {
                    Turning(false, false);
                }
                if (RayCaster(original_right.transform))
                {
                    Turning(false, true);
                }

            }
            
        }
        else
        {
            Turning(true, false);
        }

        // When a car is behind, fire backwards every 0.2 s; the muzzle flash shows only on the
        // step a shot is fired.
        if (RayCaster(back.transform))
        {
            if (attacktimer < 0)
            {
                attacktimer = 0.2f;
                fire.SetActive(true);
                GameObject attack_bullet = Instantiate(bullet, fire.transform.position, Quaternion.identity);
                attack_bullet.transform.localRotation = Quaternion.Euler(1, 0, 0);
                attack_bullet.GetComponent<Rigidbody>().AddForce(0, 0, -300, ForceMode.Impulse);
            }
            else
            {
                fire.SetActive(false);
            }

        }
        else
        {
            fire.SetActive(false);
        }
    }
    IEnumerator BoomPart(float sec)                   // Смерть
    {
        boom.SetActive(true);
        yield return new WaitForSeconds(sec);
        boom.SetActive(false);
        // Destroy takes effect at the end of the frame, so the reward lines after it still run.
        Destroy(this.gameObject);
        GameManager.Instance.enemykilled ++;
        GameManager.Instance.enemykilledtext.text = GameManager.Instance.enemykilled.ToString  ();
        // Kill reward is 100 + 5 × (player prestige + saved prestige of the current car) + (map
        // index + 1); e.g. prestiges 2 and 3 on map 0 give 100 + 25 + 1 = 126.
        GameManager.Instance.money +=100 + 5*(PlayerCarController.Instance.prestige + PlayerPrefs.GetInt("PrestigeCar" + PlayerPrefs.GetInt("currCar"))) + (PlayerPrefs.GetInt("currmap")+1);
        GameManager.Instance.Score_icone.text = GameManager.Instance.money.ToString();
        FindObjectOfType<MapGenerator>().needtospawn = true;
        FindObjectOfType<MapGenerator>().timer = Random.RandomRange(10f, 15f);
    }
	void OnCollisionEnter(Collision coll)
    {
       
    }
    bool RayCaster(Transform from)
    {
        // Sweeps a sphere of radius 1.2 for 100 units along the origin's forward axis; the result
        // lands in the shared hit field.
        if (Physics.SphereCast(from.position, 1.2f, from.forward, out hit, 100))
        {
            Debug.DrawLine(from.position, hit.transform.position, Color.red);
            if (hit.transform.tag == "botcar" || hit.transform.tag == "Player")
            {
                // Only the gap ahead is bounded, so a tagged hit behind the car has a negative gap
                // and also counts.
                if (hit.transform.position.z - transform.position.z < 100)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Every second, removes the car once the player is more than 5 units past it or it is more
    /// than 250 units ahead, then starts a fresh copy of this check.
    /// </summary>
    IEnumerator LifeTime()
    {
        yield return new WaitForSeconds(1f);
        if (PlayerCarController.Instance.transform.position.z - transform.position.z > 5f)
        {
            Destroy(this.gameObject);
            FindObjectOfType<MapGenerator>().needtospawn = true;
            FindObjectOfType<MapGenerator>().timer = Random.RandomRange(10f, 15f);
        }
        if (transform.position.z - PlayerCarController.Instance.transform.position.z > 250f)
        {
            Destroy(this.gameObject);
            FindObjectOfType<MapGenerator>().needtospawn = true;
            FindObjectOfType<MapGenerator>().timer = Random.RandomRange(10f, 15f);
        }
        StartCoroutine("LifeTime");
    }
    void OnTriggerEnter(Collider coll)                // Получение урона от пули
    {
        if (coll.CompareTag("Bullet"))
        {
            // Damage is half the player's damage plus a random 0 to 2.
            hp -= PlayerCarController.Instance.Damage / 2 + Random.RandomRange(0,3);
            if (hp > 0)
            {
                GameManager.Instance.healthbarenemytimer = 3f;
                 GameManager.Instance.healthbarenemy.transform.parent.gameObject.SetActive(true);
                // e.g. 90 of 120 health gives 0.75 for the bar fill and a label of 75%, floored.
                float hpar = hp / hpmax ;
                GameManager.Instance.healthbarenemybar.GetComponent<Image>().fillAmount = hpar;
                hpar = Mathf.FloorToInt(hpar * 100);
                GameManager.Instance.healthbarenemy.text = hpar.ToString() + "%";
                Destroy(coll.gameObject);
            }
            else
            {
                GameManager.Instance.healthbarenemy.transform.parent.gameObject.SetActive(false);
                Destroy(coll.gameObject);
                // crash lets the death sequence start only once, even if more bullets land during
                // the one-second explosion.
                if (!crash)
                {
                    crash = true;
                    StartCoroutine(BoomPart(1));
                }
            }
        }
        
    }
}
