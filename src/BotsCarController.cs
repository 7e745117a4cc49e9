/*
 * Drives one traffic bot straight along world z, braking behind other bots and speeding up again
 * when the road ahead clears, and lets the player's bullets damage it. Start sizes its health from
 * the player's Hp and launches LifeTime, which once a second removes the bot when it falls out of
 * range of the player. FixedUpdate moves the bot and then casts the forward ray. Collisions stop
 * it. A kill shows the boom object for a second, then destroys the bot and pays the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using vp_FPSamples;
public class BotsCarController : MonoBehaviour
{
    private Transform _tr;    
    public Transform[] wheel;
    private Transform player;


    int brakeforce = 1000;
    float movingspeed = 50;
    float wheelspeed = 1000;

    public float hp;
    public float hpmax;
    private Rigidbody rb;

    private bool crash;

    bool wasSpawn;
    public GameObject boom;

    GameManager gm;
    RaycastHit hit;
    void Start()
    {
        _tr = transform;
        // Health scales with the player's Hp; for example, Hp 100 gives 50 + 50 = 100. hpmax keeps
        // that value for the percentage bar.
        hp = 50 + 0.5f*PlayerCarController.Instance.Hp;
        gm = GameManager.Instance;
        player = PlayerCarController.Instance.transform;
        rb = GetComponent<Rigidbody>();
        hpmax = hp;
        // Integer Random.Range excludes its top, so the start speed is a whole number from 20 to
        // 49.
        movingspeed = Random.Range(20, 50);
        
        // It is started by name so that LifeTime can restart itself the same way every second.
        StartCoroutine("LifeTime");
    }

    IEnumerator BoomPart(float sec)
    {
        boom.SetActive (true);
        yield return new WaitForSeconds(sec);
        boom.SetActive(false);
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so the reward still runs. For example,
        // prestige 2, a saved PrestigeCar value of 2 and currmap 1 pay 5 * 4 + 2 = 22.
        GameManager.Instance.money += 5 * (PlayerCarController.Instance.prestige + PlayerPrefs.GetInt("PrestigeCar" + PlayerPrefs.GetInt("currCar"))) + (PlayerPrefs.GetInt("currmap") + 1);
        GameManager.Instance.Score_icone.text = GameManager.Instance.money.ToString();
    }

    void FixedUpdate()
    {
        Moving();
        RayCaster();
    }

    void Moving()
    {
        // Pinning y to 0 before each move keeps the bot on the road even when physics pushes it.
        _tr.position = new Vector3(transform.position.x, 0f,transform.position.z);
        _tr.Translate(Vector3.forward * (Time.deltaTime * movingspeed));

        for (int i = 0; i < wheel.Length; i++)
        {
            wheel[i].Rotate(Vector3.right, Time.deltaTime * wheelspeed);
        }
        // After a crash, the speed bleeds off by 0.1 per physics step.
        if(crash)
        {
            if (movingspeed > 0)
            {
                movingspeed -= 0.1f;
            }
        }

    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.CompareTag("Player"))
        {
            gm.Overtaking();
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Bullet"))
        {
            hp -= PlayerCarController.Instance.Damage/2 + Random.RandomRange(0,5);
            if (hp > 0)
            {
                // GameManager.Update counts this down and hides the enemy bar once it drops below
                // 0, so each hit keeps the bar up for 3 seconds.
                GameManager.Instance.healthbarenemytimer = 3;
                GameManager.Instance.healthbarenemy.transform.parent.gameObject.SetActive(true);
                float hpar = hp / hpmax;
                GameManager.Instance.healthbarenemybar.GetComponent<Image>().fillAmount = hpar;
                // For example, hp 37 of hpmax 80 gives 0.4625, which is shown as 46%.
                hpar = Mathf.FloorToInt(hpar * 100);
                GameManager.Instance.healthbarenemy.text = hpar.ToString() + "%";
                Destroy(coll.gameObject);
            }
            else
            {
                GameManager.Instance.healthbarenemy.transform.parent.gameObject.SetActive(false);
                // The activeSelf check stops bullets that land during the one-second explosion
                // from starting a second BoomPart.
                if (!boom.activeSelf) StartCoroutine(BoomPart(1f));
                Destroy(coll.gameObject);
            }
        }
    }

    void OnCollisionEnter(Collision coll)
    {
        // Two bots that touch before their first LifeTime tick, that is, bots overlapping at
        // spawn, are both removed.
        if(coll.transform.tag == "botcar" && !wasSpawn)
        {
            Destroy(gameObject);
            Destroy(coll.gameObject);
        }

        rb.velocity = new Vector3(0f, 0f, 0f);
        wheelspeed = 0f;
        movingspeed = 0f;
        crash = true;
    }

    void OnCollisionExit(Collision coll)
    {
        rb.constraints = RigidbodyConstraints.FreezeRotation;
    }

    IEnumerator LifeTime()
    {
        yield return new WaitForSeconds(1);
        // Bots more than 5 units behind the player or more than 250 units ahead are removed.
        if (player.position.z - transform.position.z > 5f)
        {
            Destroy(gameObject);
        }
        if (transform.position.z - player.position.z > 250f)
        {
            Destroy(gameObject);
        }
        wasSpawn = true;
        StartCoroutine("LifeTime");
    }

    void RayCaster()
    {
        Vector3 origin = new Vector3(_tr.position.x, _tr.position.y + 1, _tr.position.z);

        if (Physics.Raycast(origin, Vector3.forward, out hit))
        {
            // The bot brakes only for other bots; the ray looks along world z from one unit above
            // the bot.
            if(hit.transform.tag == "botcar")
            {
                if (hit.transform.position.z - _tr.position.z < 5)
                {
                    if(movingspeed > 0)
                    {
                        // For example, a gap of 2 with brakeforce 1000 and a 0.02 step drops
                        // movingspeed by 10, but not below 0.
                        movingspeed = Mathf.Max(movingspeed - Time.deltaTime * brakeforce / (hit.transform.position.z - _tr.position.z), 0);
                    }
                }
                else
                {
                    // While the gap is at least 5, speed climbs by 10 per second back toward 50.
                    if (movingspeed < 50)
                    {
                        movingspeed += Time.deltaTime*10;
                    }
                }
            }
        }
    }
}
