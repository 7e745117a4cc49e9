/*
 * Runs one play session. Start spawns the car chosen in PlayerPrefs, copies its saved stats onto
 * PlayerCarController, fills the health HUD and starts the self-restarting Scorer coroutine, plus
 * a 20-second Timer in regime 2. Update hides the enemy health bar, runs shooting with an overheat
 * gauge that locks the fire button until it cools, and ends the run once health reaches 0. Loose
 * stops both coroutines, freezes time, shows the crash panel and banks the money that bot kills
 * added.
 */
using Gazeus.DesktopSDK;
using GBNHZAds;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using vp_FPSamples;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The Instance getter caches the scene search here and searches again only while this is
    /// unset.
    /// </summary>
    static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<GameManager>();
            }

            return _instance;
        }
    }

    [Header("Машины Игрока")]
    public GameObject[] PlayerCars;
    [Header("Иконка Скорости")]
    public Text Speed_icone;
    [Header("Иконка Дистанции")]
    public Text Distance_icone;
    [Header("Иконка Очков")]
    public Text Score_icone;
    [Header("Иконка Комбо")]
    public Text Combo_icone;
    [Header("Иконка общий счет")]
    public Text totalScore;
    [Header("Иконка Дистанции")]
    public Text totaltDist;
    [Header("Иконка очков обгонов")]
    public Text TextOverTakes;
    [Header("Иконка заработанных денег")]
    public Text earnMoney;

    [Header("Панели")]
    public GameObject panel_Game;
    public GameObject panel_Win;
    public GameObject panel_Win_Crash;
    public GameObject panel_Win_Time;

    [Header("Кнопки С Задержкой")]
    public GameObject btn_menu;
    public GameObject btn_replay;

    [Header("Таймер")]

    public GameObject Panel_Timer;
    public Text Text_Timer;

    public Text Text_maxDistance;
    public Text winlostDist;
    int maxDistance;
    /// <summary>
    /// Seconds left in timed mode; Timer lowers it by 1 each second.
    /// </summary>
    float time = 20f;

    [Header("Панель Таймера")]

    public Text Time_totaldistance;
    public Text Time_hightDist;
    public Text Time_newCallenge;
    public Text Time_money;

    [Header("Панель Крэша")]
    public Text YourScore;

    [Header("Панель Жизней")]
    public int health;
    public int healthmax;
    public Text healthtext;
    public GameObject healthbar;
    public Text healthbarenemy;
    public GameObject healthbarenemybar;
    public float healthbarenemytimer;
    public GameObject blood;
    public GameObject shootbutton;

    GameObject player;

    public int money;
    public int enemykilled;
    public Text enemykilledtext;
    public Text doubleMoney;
    bool HightSpeed;
    float _hightSpeed;
    int AdditionalScore;
    byte alpha;
    float pos;
    bool trueshoot;
    /// <summary>
    /// Heat from 0 to 100; shooting adds one point per frame, and reaching 100 sets reload.
    /// </summary>
    float overheat;
    public Text overheattext;
    public GameObject overheatbar;
    int pauseCount;
    bool first;
    float  totalDistance, totalscore;
    float initialDistance;
    int totalMoney;

    public GameObject doublemoneytext;

    // Use this for initialization
    void Start()
    {
        first = true;

        pauseCount = 0;
        enemykilled = 0;
        //Create Car
        Time.timeScale = 1;
        player = Instantiate(
            PlayerCars[PlayerPrefs.GetInt("currCar")],
            new Vector3(0, 0f, 10f),
            Quaternion.identity);

        // Each stat key ends in the car index, so with currCar 2 this reads MaxSpeedCar2.
        PlayerCarController.Instance.maxSpeed = PlayerPrefs.GetInt("MaxSpeedCar" + PlayerPrefs.GetInt("currCar"));
        PlayerCarController.Instance.Hp = PlayerPrefs.GetInt("Health" + PlayerPrefs.GetInt("currCar"));
        PlayerCarController.Instance.Damage = PlayerPrefs.GetInt("Damage" + PlayerPrefs.GetInt("currCar"));
        PlayerCarController.Instance.acceleration = PlayerPrefs.GetInt("AccelerationCar" + PlayerPrefs.GetInt("currCar"));
        PlayerCarController.Instance.handling = PlayerPrefs.GetInt("HandlingCar" + PlayerPrefs.GetInt("currCar"));

        PlayerCarController.Instance.prestige = PlayerPrefs.GetInt("PrestigeCar" + PlayerPrefs.GetInt("currCar"));

        health = PlayerCarController.Instance.Hp;
        healthmax = health;

        healthbarenemytimer = 0;

        healthtext.text = health.ToString();
        healthbar.GetComponent<Image>().fillAmount = Mathf.FloorToInt(health) / Mathf.FloorToInt(healthmax);

        StartCoroutine("Scorer");
        if (PlayerPrefs.GetInt("GameRegime") == 2)
        {
            Panel_Timer.SetActive(true);
            // With no stored record for the map the target is 1000; otherwise it is the record
            // plus 100, so 1500 becomes 1600.
            maxDistance = PlayerPrefs.GetInt("maxdistance" + PlayerPrefs.GetInt("currmap")) == 0 ?
                PlayerPrefs.GetInt("maxdistance" + PlayerPrefs.GetInt("currmap")) + 1000 :
                PlayerPrefs.GetInt("maxdistance" + PlayerPrefs.GetInt("currmap")) + 100;
            StartCoroutine("Timer");
        }
        else
        {
            Panel_Timer.SetActive(false);
        }

    }

    IEnumerator Scorer()
    {
        yield return new WaitForSeconds(0.1f);
        totalDistance = player.transform.position.z;
        // The shown speed is offset by 24, so a speed of 56 reads as 80 Km/h.
        Speed_icone.text = Mathf.RoundToInt(PlayerCarController.Instance.speed + 24).ToString() + " Km/h";
        // z is divided by 100, rounded and divided by 10, giving kilometres to one decimal: z 2345
        // shows 2.3 Km.
        Distance_icone.text = ((Mathf.Round(player.transform.position.z / 100f) / 10f).ToString() + " Km");
        Text_maxDistance.text = Mathf.RoundToInt(player.transform.position.z - initialDistance).ToString() + " / " + maxDistance.ToString();
        // Restarting by name is what lets StopCoroutine("Scorer") in Loose end the loop.
        StartCoroutine("Scorer");
    }

    public void Overtaking()
    {
    }

    public void Shoot(bool yes)
    {
        // The fire button sets this, and Update fires every frame while it is true.
        trueshoot = yes;
    }

    public void Loose()
    {
        StopCoroutine("Scorer");
        StopCoroutine("Timer");
        GBNHZshow.Instance.ShowNow(); 
        panel_Game.SetActive(false);
        panel_Win.SetActive(true);
        blood.SetActive(true);
        // timeScale 0 freezes scaled time, so physics and WaitForSeconds coroutines halt while the
        // panel is open.
        Time.timeScale = 0;

        panel_Win_Crash.SetActive(true);
        totaltDist.text = enemykilledtext.text;
            totalMoney = money;
            earnMoney.text = totalMoney.ToString();
            // Adds this run's money to the saved total; DoubleMoney later adds the same amount
            // once more.
            PlayerPrefs.SetInt("money", totalMoney + PlayerPrefs.GetInt("money"));

            btn_menu.SetActive(true);
            btn_replay.SetActive(true);
    }

    public void DoubleMoney()
    {
        GBNHZshow.Instance.ShowNow(); 
        doublemoneytext.SetActive(true);
        // Banks totalMoney a second time, so the saved total gains twice the run's money.
        PlayerPrefs.SetInt("money", totalMoney + PlayerPrefs.GetInt("money"));
        doubleMoney.text = "+" + totalMoney.ToString() + "\nTotal: " + (2 * totalMoney).ToString();
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1.6f);
        Time.timeScale = 0;
    }

    public void Replay()
    {
        Application.LoadLevel(1);
    }

    public void Menu()
    {
        Application.LoadLevel(0);
    }


    public void TimeSetter(int t)
    {
        // 0 pauses the game and 1 resumes it.
        Time.timeScale = t;
    }

    /// <summary>
    /// pauseCount is checked before it is incremented, so the ad shows on the 2nd, 6th, 10th and
    /// later pauses.
    /// </summary>
    public void Pause()
    {
        if(pauseCount%4 == 1)
        {
            GBNHZshow.Instance.ShowNow();
        }
        pauseCount++;

    }

    public bool f,s,r,l;
    public bool reload;

    /// <summary>
    /// F, S, R and L store the pressed state of four UI buttons in the matching public flags.
    /// </summary>
    public void F(bool b)
    {
        f = b;
    }
    public void S(bool b)
    {
        s = b;
    }
    public void R(bool b)
    {
        r = b;
    }
    public void L(bool b)
    {
        l = b;
    }


    IEnumerator OpenBtn()
    {
        yield return new WaitForSeconds(1.5f);
        FindObjectOfType<SoundManager>().StopSound();
    }

    bool WinLost;

    IEnumerator Timer()
    {
        Text_Timer.text = time.ToString();
        yield return new WaitForSeconds(1f);
        time--;
        // time starts at 20 and drops by exactly 1, so the float equality check is reached after
        // 20 ticks.
        if (time ==0 && !WinLost)
        {
            WinLost = false;
            Loose();
            yield break;
        }
        StartCoroutine("Timer");
    }

    void Update()
    {
        healthbarenemytimer -= Time.deltaTime;
        if(healthbarenemytimer<0 && healthbarenemy.transform.parent.gameObject.activeSelf)
        {
            healthbarenemy.transform.parent.gameObject.SetActive(false);
        }
        if (trueshoot)
        {
            if (overheat < 100)
            {
                // The fire effect is switched on only when it is off, not on every frame.
                if (PlayerCarController.Instance.fire.activeSelf == false)
                    PlayerCarController.Instance.fire.SetActive(true);
                PlayerCarController.Instance.shootbullet();
                SoundManager.Instance.Sound(3);
                // At one point per frame, a full gauge at 60 frames per second takes 100 frames,
                // roughly 1.7 seconds of firing.
                int heatadd = 1;
                if (overheat + heatadd < 100)
                    overheat += heatadd;
                else
                {
                    // Clamping to 100 and setting reload locks the button until the cooldown below
                    // brings heat back to 0.
                    overheat = 100;
                    shootbutton.GetComponent<Button>().interactable = false;
                    shootbutton.GetComponent<Button>().image.raycastTarget = false;
                    reload = true;
                    PlayerCarController.Instance.fire.SetActive(false);
                }
                // The text and bar show remaining capacity, so overheat 25 shows 75%.
                overheattext.text = Mathf.FloorToInt(100 - overheat).ToString() + "%";
                overheatbar.GetComponent<Image>().fillAmount = 1 - overheat / 100f;
            }
        }
        else
        {
            if (PlayerCarController.Instance.fire.activeSelf == true)
                PlayerCarController.Instance.fire.SetActive(false);

            // Heat drains only after a full overheat; releasing the button early leaves the gauge
            // where it is.
            if (reload == true)
            {
                // Cooling at 30 per second empties a full gauge in about 3.3 seconds.
                overheat -= 30 * Time.deltaTime;
                overheattext.text = Mathf.FloorToInt(100 - overheat).ToString() + "%";
                overheatbar.GetComponent<Image>().fillAmount = 1 - overheat / 100f;
                if (overheat <= 0)
                {
                    overheat = 0;
                    shootbutton.GetComponent<Button>().interactable = true;
                    shootbutton.GetComponent<Button>().image.raycastTarget = true;
                    reload = false;
                }
            }
        }
        if (health <= 0)
        {
            Loose();
            // Resetting health keeps Update from calling Loose again on the next frame.
            health = 100;
        }
    }
}
