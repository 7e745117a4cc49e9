/*
 * Runs the main menu's garage and map shop, with all progress kept in PlayerPrefs: money, which
 * cars and maps are owned, and each car's six stats with their upgrade counts. Start creates any
 * missing keys from the car prefabs' PlayerCarController values. Next and Prev then step currCar
 * through the car array, spawning a turning preview and switching between a lock panel with a
 * price and the upgrade panel. Upgrade and buy methods spend money, write new values back and call
 * Display, which the display coroutine also reruns every half second. MapSwitcher pages through
 * the map objects, and SetMap saves the chosen map and loads scene 1 through Game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {
    /// <summary>
    /// Cached by the Instance getter after the first scene lookup.
    /// </summary>
    private static MenuManager _instance;

    [Header("Массив Машин Игрока")]
    public GameObject[] car;

    [Header("Цилиндр")]
    public GameObject Cylinder;

    [Header("Текст стоимости улучшения скорости")]
    public Text Text_speed;
    [Header("Текст стоимости улучшения хп")]
    public Text Text_Health;
    [Header("Текст стоимости улучшения урона")]
    public Text Text_Damage;
    [Header("Текст стоимости улучшения ускорения")]
    public Text Text_acceleration;
    [Header("Текст стоимости улучшения Маневренности")]
    public Text Text_maneuver;
    [Header("Текст стоимости улучшения престижа")]
    public Text Text_prestige;

    [Header("Текст денег")]
    public Text Text_money;

    [Header("Кнопка Прокачки")]
    public Button btn_UpGrade;
    public Button btn_UpGrade1;
    public Button btn_UpGrade2;
    public Button btn_UpGrade3;
    public Button btn_UpGrade4;
    public Button btn_UpGrade5;
    public Button btn_UpGrade6;

    [Header("Панель Прокачки")]
    public GameObject GradePanel;

    [Header("Панель Закрытой машины")]
    public GameObject LockPanel;

    [Header("Стоимость машины")]
    public Text CarCost;

    [Header("Характеристики машины")]
    public Text _speed;
    public Text _hp;
    public Text _damage;
    public Text _acceleration;
    public Text _handleability;
    public Text _prestige;

    /// <summary>
    /// Ownership flags per car index, 1 for owned and 0 otherwise, mirrored to the "BoughtCar" +
    /// index keys and filled from them in Start; index 0 is forced to 1 there, so the first car is
    /// always owned.
    /// </summary>
    public int[] BoughtCar = new int[10];
    /// <summary>
    /// Purchase price per car index, read by BuyACar and shown in CarCost while a car is locked;
    /// car 0 costs 0.
    /// </summary>
    int[] carCost = new int[] { 0, 3000, 6000, 13500, 31500, 81000,100000, 7000,8000,15000};
    public GameObject[] buyBtn;
    public GameObject btn_next;
    public GameObject[] lockers;
    GameObject _car;
    GameObject _cylinder;
    float time;
    /// <summary>
    /// Index into car, carCost, BoughtCar and the per-car PlayerPrefs keys; every stat and upgrade
    /// method works on this car.
    /// </summary>
    int currCar = 0;
    /// <summary>
    /// Set by SpawnCar and cleared by DestroyCar; Update turns the preview only while it is true,
    /// so _car and _cylinder are not touched before they exist.
    /// </summary>
    bool isCarSpawned = false;
    public GameObject[] map;
    public GameObject arrowRight;
    public GameObject arrowLeft;
    public GameObject NextArrow;
    public GameObject PrevArrow;

    #region Map
    /// <summary>
    /// Filled from the "BoughtMap" + index keys in Start; BuyAMap and SetMap work on PlayerPrefs,
    /// not on this array.
    /// </summary>
    int[] BoughtMap = new int[4];
    /// <summary>
    /// Price per map index; map 0 costs 0 and is marked owned in Start.
    /// </summary>
    int[] mapCost = new int[] { 0, 10000, 20000, 30000 };
    /// <summary>
    /// 1-based number of the map MapSwitcher shows, kept between 1 and 4, so the visible object is
    /// map[currMap - 1].
    /// </summary>
    int currMap = 1;
    #endregion

    /// <summary>
    /// Seconds left before an upgrade may call GBNHZshow.Instance.ShowNow again; Update counts it
    /// down and each call that fires resets it to 120. It starts at 0, so after the first frame it
    /// is negative and the first upgrade fires at once.
    /// </summary>
    float timer;

    public static MenuManager Instance
    {
        get
        {
            // FindObjectOfType returns null when no MenuManager is in the scene, so the getter can
            // return null and searches again on the next access.
            if (_instance == null)
            {
                _instance = FindObjectOfType<MenuManager>();
            }
            return _instance;
        }
    }

	void Start () {
        // A time scale of 1 keeps Time.deltaTime, which drives the upgrade cooldown, and the
        // scaled WaitForSeconds in the display coroutine at normal speed.
        Time.timeScale = 1;
        timer = 0;
        // When the stored flag is 1, money is overwritten with 100000 on every Start rather than
        // added to.
        if (PlayerPrefs.GetInt("amazon", 0) == 1) //Проверка на амазон пакеты
        {
            PlayerPrefs.SetInt("money", 100000);
            PlayerPrefs.SetInt("amazon", 1);
        }
        #region Проверка Максимальных параметров машин и авто прокачки
        // Each stat key is written only when missing, so the first launch copies the prefab values
        // and later launches keep upgraded ones; every element of car must carry a
        // PlayerCarController.
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("MaxSpeedCar" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("MaxSpeedCar" + i, car[i].GetComponent<PlayerCarController>().maxSpeed);   //Запсиь значения под данным ключем
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("Health" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("Health" + i, car[i].GetComponent<PlayerCarController>().Hp);   //Запсиь значения под данным ключем
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("Damage" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("Damage" + i, car[i].GetComponent<PlayerCarController>().Damage);   //Запсиь значения под данным ключем
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("AccelerationCar" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("AccelerationCar" + i, car[i].GetComponent<PlayerCarController>().acceleration);   //Запсиь значения под данным ключем
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("HandlingCar" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("HandlingCar" + i, car[i].GetComponent<PlayerCarController>().handling);   //Запсиь значения под данным ключем
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("PrestigeCar" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("PrestigeCar" + i, car[i].GetComponent<PlayerCarController>().prestige);   //Запсиь значения под данным ключем
            }
        }
        #endregion

        #region Проверка кол-ва прокачек
        // Upgrade counters start at 0 per car and stat; the upgrade methods stop at 5, and
        // ShowPowerleveling and Display treat 5 as the maximum.
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("GraidCountSpeed" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("GraidCountSpeed" + i, 0);   //Запсиь значения под данным ключем
            }
            if (!PlayerPrefs.HasKey("GraidCountAcceleration" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("GraidCountAcceleration" + i, 0);   //Запсиь значения под данным ключем
            }
            if (!PlayerPrefs.HasKey("GraidCountHandling" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("GraidCountHandling" + i, 0);   //Запсиь значения под данным ключем
            }
            if (!PlayerPrefs.HasKey("GraidCountPrestige" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("GraidCountPrestige" + i, 0);   //Запсиь значения под данным ключем
            }
            if (!PlayerPrefs.HasKey("GraidCountDamage" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("GraidCountDamage" + i, 0);   //Запсиь значения под данным ключем
            }
            if (!PlayerPrefs.HasKey("GraidCountHealth" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("GraidCountHealth" + i, 0);   //Запсиь значения под данным ключем
            }
        }
        #endregion

        #region maps
        // The maxdistance key for each map is created at 0 here; nothing else in this class reads
        // it.
        for (int i = 0; i < BoughtMap.Length; i++)
        {
            if (!PlayerPrefs.HasKey("maxdistance" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("maxdistance" + i, 0);   //Запсиь значения под данным ключем
            }
        }

        for (int i = 0; i < BoughtMap.Length; i++)
        {
            if (!PlayerPrefs.HasKey("BoughtMap" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("BoughtMap" + i, 0);   //Запсиь значения под данным ключем
                BoughtMap[i] = 0;
            }
            else
            {
                BoughtMap[i] = PlayerPrefs.GetInt("BoughtMap" + i);
            }
        }
        #endregion
        #region МАшины
        // BoughtCar has a fixed length of 10, so this loop seeds keys for ten car indices whatever
        // the length of car.
        for (int i = 0; i < BoughtCar.Length; i++)
        {
            if (!PlayerPrefs.HasKey("BoughtCar" + i))   //Проверка есть ли значение под данным ключом
            {
                PlayerPrefs.SetInt("BoughtCar" + i, 0);   //Запсиь значения под данным ключем
                BoughtCar[i] = 0;
            }
            else
            {
                BoughtCar[i] = PlayerPrefs.GetInt("BoughtCar" + i);
            }
        }

        // The first car is marked owned in memory and in PlayerPrefs, so the menu opens with its
        // upgrade panel available.
        BoughtCar[0] = 1;
        PlayerPrefs.SetInt("BoughtCar" + 0 , 1);
        #endregion

        // lockers[i - 1] belongs to map i; map 0 has no locker since it is always owned.
        for (int i = 1; i < BoughtMap.Length; i++)
        {
            if (PlayerPrefs.GetInt("BoughtMap" + i) == 1)
            {
                lockers[i - 1].SetActive(false);
            }
        }
        // Both pickers start at their first entry, car 0 and map 1, so their back arrows are
        // hidden.
        arrowLeft.SetActive(false);
        BoughtMap[0] = 1;
        PlayerPrefs.SetInt("BoughtMap" + 0 , 1);
        PrevArrow.SetActive(false);
        // The saved current car is reset to 0 to match currCar's starting value.
        PlayerPrefs.SetInt("currCar", 0);
        ShowPowerleveling();
        // Starts the self-restarting refresh loop by name; the string must match the coroutine
        // method display.
        StartCoroutine("display");
    }

    /// <summary>
    /// Shows the upgrade panel only for an owned current car, and within it hides each stat's
    /// button once its counter reaches 5. Example: with GraidCountDamage2 at 5 while car 2 is
    /// shown, btn_UpGrade3 is hidden and the other five buttons follow their own counters.
    /// </summary>
    public void ShowPowerleveling()
    {
      
        if (BoughtCar[currCar] == 1)
        {
            GradePanel.SetActive(true);
            //Если макс скорость матовины максимальная, то кнопка скрывается
            if (PlayerPrefs.GetInt("GraidCountSpeed" + currCar) == 5)
            {
                btn_UpGrade1.gameObject.SetActive(false);
            }
            else
            {
                btn_UpGrade1.gameObject.SetActive(true);
            }
            //Если Здоровье матовины максимальное, то кнопка скрывается
            if (PlayerPrefs.GetInt("GraidCountHealth" + currCar) == 5)
            {
                btn_UpGrade2.gameObject.SetActive(false);
            }
            else
            {
                btn_UpGrade2.gameObject.SetActive(true);
            }
            //Если Урон матовины максимальный, то кнопка скрывается
            if (PlayerPrefs.GetInt("GraidCountDamage" + currCar) == 5)
            {
                btn_UpGrade3.gameObject.SetActive(false);
            }
            else
            {
                btn_UpGrade3.gameObject.SetActive(true);
            }
            //Если Ускорение матовины максимальное, то кнопка скрывается
            if (PlayerPrefs.GetInt("GraidCountAcceleration" + currCar) == 5)
            {
                btn_UpGrade4.gameObject.SetActive(false);
            }
            else
            {
                btn_UpGrade4.gameObject.SetActive(true);
            }
            //Если Маневренность матовины максимальная, то кнопка скрывается
            if (PlayerPrefs.GetInt("GraidCountHandling" + currCar) == 5)
            {
                btn_UpGrade5.gameObject.SetActive(false);
            }
            else
            {
                btn_UpGrade5.gameObject.SetActive(true);
            }
            //Если Престиж матовины максимальный, то кнопка скрывается
            if (PlayerPrefs.GetInt("GraidCountPrestige" + currCar) == 5)
            {
                btn_UpGrade6.gameObject.SetActive(false);
            }
            else
            {
                btn_UpGrade6.gameObject.SetActive(true);
            }
        }
        else {
            GradePanel.SetActive(false);
        }
    }

	void Update () {
        // Counts the cooldown down every frame with no floor, so it stays negative until an
        // upgrade resets it.
        timer -= Time.deltaTime;
    if (isCarSpawned)
    {
        // The angle is Time.time times 30, so car and cylinder turn together at 30 degrees per
        // second; at Time.time 3 both face 90 degrees.
        _car.transform.rotation = Quaternion.Euler(0, Time.time * 30, 0);
        _cylinder.transform.rotation = Quaternion.Euler(0, Time.time * 30, 0);
    }
	}

    public void Click_YoutubeButton()
    {
        Application.OpenURL("https://www.youtube.com/channel/YOUR_CHANNEL_ID?sub_confirmation=1");
    }

    /// <summary>
    /// Each step costs ten times the current max speed and adds 5 to it, at most five times.
    /// Example: speed 100 costs 1000 and gives 105, the next step costs 1050, and after five steps
    /// speed is 125 and the condition fails.
    /// </summary>
    public void SpeedUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("MaxSpeedCar" + currCar) * 10 && PlayerPrefs.GetInt("GraidCountSpeed" + currCar) < 5)
        {
            // The cooldown is checked only inside a successful purchase, so attempts without
            // enough money never call ShowNow.
            if (timer < 0)
            {
                GBNHZshow.Instance.ShowNow();
                timer = 120;
            }

            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("MaxSpeedCar" + currCar) * 10);
            PlayerPrefs.SetInt("MaxSpeedCar" + currCar, PlayerPrefs.GetInt("MaxSpeedCar" + currCar) + 5);
            PlayerPrefs.SetInt("GraidCountSpeed" + currCar, PlayerPrefs.GetInt("GraidCountSpeed" + currCar) + 1);

            // The label holds the value times ten, which is the price of the next speed step.
            Text_speed.text = (PlayerPrefs.GetInt("MaxSpeedCar" + currCar) * 10f).ToString();
            Text_money.text = PlayerPrefs.GetInt("money").ToString();
            Display();
        }
    }

    /// <summary>
    /// Same flow as SpeedUpGrade for Health: price ten times the value, each step adds 5, at most
    /// five steps.
    /// </summary>
    public void HealthUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("Health" + currCar) * 10 && PlayerPrefs.GetInt("GraidCountHealth" + currCar) < 5)
        {
            if (timer < 0)
            {
                GBNHZshow.Instance.ShowNow();
                timer = 120;
            }

            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("Health" + currCar) * 10);
            PlayerPrefs.SetInt("Health" + currCar, PlayerPrefs.GetInt("Health" + currCar) + 5);
            PlayerPrefs.SetInt("GraidCountHealth" + currCar, PlayerPrefs.GetInt("GraidCountHealth" + currCar) + 1);

            Text_speed.text = (PlayerPrefs.GetInt("Health" + currCar) * 10f).ToString();
            Text_money.text = PlayerPrefs.GetInt("money").ToString();
            Display();
        }
    }

    /// <summary>
    /// Damage costs a hundred times its value per step and adds 5. Example: damage 20 costs 2000
    /// and gives 25, so the next step costs 2500.
    /// </summary>
    public void DamageUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("Damage" + currCar) * 100 && PlayerPrefs.GetInt("GraidCountDamage" + currCar) < 5)
        {
            if (timer < 0)
            {
                GBNHZshow.Instance.ShowNow();
                timer = 120;
            }

            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("Damage" + currCar) * 100);
            PlayerPrefs.SetInt("Damage" + currCar, PlayerPrefs.GetInt("Damage" + currCar) + 5);
            PlayerPrefs.SetInt("GraidCountDamage" + currCar, PlayerPrefs.GetInt("GraidCountDamage" + currCar) + 1);

            Text_speed.text = (PlayerPrefs.GetInt("Damage" + currCar) * 100f).ToString();
            Text_money.text = PlayerPrefs.GetInt("money").ToString();
            Display();
        }
    }

    /// <summary>
    /// Acceleration, handling and prestige share this shape: price a hundred times the value, each
    /// step adds 1, at most five steps. Example: acceleration 3 costs 300 and gives 4, so the next
    /// step costs 400.
    /// </summary>
    public void AccelerationUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("AccelerationCar" + currCar) * 100 && PlayerPrefs.GetInt("GraidCountAcceleration" + currCar) < 5)
        {
            if (timer < 0)
            {
                GBNHZshow.Instance.ShowNow();
                timer = 120;
            }

            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("AccelerationCar" + currCar) * 100);
            PlayerPrefs.SetInt("AccelerationCar" + currCar, PlayerPrefs.GetInt("AccelerationCar" + currCar) + 1);
            PlayerPrefs.SetInt("GraidCountAcceleration" + currCar, PlayerPrefs.GetInt("GraidCountAcceleration" + currCar) + 1);

            // Display below rewrites every label, this one included, from the stored values.
            Text_acceleration.text = (PlayerPrefs.GetInt("AccelerationCar" + currCar) * 100f).ToString();
            Text_money.text = PlayerPrefs.GetInt("money").ToString();
            Display();
        }
    }

    /// <summary>
    /// Same rules as AccelerationUpGrade, on the HandlingCar and GraidCountHandling keys.
    /// </summary>
    public void HandlingUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("HandlingCar" + currCar) * 100 && PlayerPrefs.GetInt("GraidCountHandling" + currCar) < 5)
        {
            if (timer < 0)
            {
                GBNHZshow.Instance.ShowNow();
                timer = 120;
            }

            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("HandlingCar" + currCar) * 100);
            PlayerPrefs.SetInt("HandlingCar" + currCar, PlayerPrefs.GetInt("HandlingCar" + currCar) + 1);
            PlayerPrefs.SetInt("GraidCountHandling" + currCar, PlayerPrefs.GetInt("GraidCountHandling" + currCar) + 1);

            Text_maneuver.text = (PlayerPrefs.GetInt("HandlingCar" + currCar) * 100f).ToString();
            Text_money.text = PlayerPrefs.GetInt("money").ToString();
            Display();
        }
    }

    /// <summary>
    /// Same rules as AccelerationUpGrade, on the PrestigeCar and GraidCountPrestige keys.
    /// </summary>
    public void PrestigeUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("PrestigeCar" + currCar) * 100 && PlayerPrefs.GetInt("GraidCountPrestige" + currCar) < 5)
        {
            if (timer < 0)
            {
                GBNHZshow.Instance.ShowNow();
                timer = 120;
            }

            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("PrestigeCar" + currCar) * 100);
            PlayerPrefs.SetInt("PrestigeCar" + currCar, PlayerPrefs.GetInt("PrestigeCar" + currCar) + 1);
            PlayerPrefs.SetInt("GraidCountPrestige" + currCar, PlayerPrefs.GetInt("GraidCountPrestige" + currCar) + 1);

            Text_prestige.text = (PlayerPrefs.GetInt("PrestigeCar" + currCar) * 100f).ToString();
            Text_money.text = PlayerPrefs.GetInt("money").ToString();
            Display();
        }
    }

    /// <summary>
    /// The cylinder is created only when _cylinder is null, so repeated calls reuse one cylinder
    /// while each call adds a new car instance; Next and Prev destroy the old car before calling
    /// this.
    /// </summary>
    public void SpawnCar()
    {
        if (_cylinder == null)
        {
            _cylinder = Instantiate(Cylinder);
        }

        _car = Instantiate(car[currCar]);
        // With PlayerCarController disabled, the preview car does not run its driving code in the
        // menu.
        _car.GetComponent<PlayerCarController>().enabled = false;
        isCarSpawned = true;
    }

    /// <summary>
    /// Removes both preview objects and stops the rotation in Update; a later SpawnCar makes fresh
    /// ones.
    /// </summary>
    public void DestroyCar()
    {
        Destroy(_cylinder);
        Destroy(_car);
        isCarSpawned = false;
    }

    /// <summary>
    /// Buys the current car when money covers carCost[currCar]: calls ShowNow with no cooldown,
    /// saves ownership and the current car, hides the lock panel and opens the upgrade panel. With
    /// too little money nothing changes.
    /// </summary>
    public void BuyACar()
    {

        
        if (PlayerPrefs.GetInt("money") >= carCost[currCar])
        {
            GBNHZshow.Instance.ShowNow();
            BoughtCar[currCar] = 1;
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - carCost[currCar]);
            LockPanel.SetActive(false);
            btn_next.SetActive(true);
            PlayerPrefs.SetInt("currCar", currCar);
            PlayerPrefs.SetInt("BoughtCar" + currCar, 1);
            ShowPowerleveling();
        }
    }

    public void Next()
    {
        // Moves only when a next car exists; the arrow updates below run on every call, so
        // pressing at the end just keeps the right arrow hidden.
        if (currCar < car.Length - 1)
        {
            // SpawnCar always instantiates a new car, so the current one is destroyed first to
            // keep a single preview.
            Destroy(_car.gameObject);
            currCar++;
            SpawnCar();
            Display();
            // Ownership is read from PlayerPrefs here, not from BoughtCar; Start and BuyACar write
            // both together.
            if (PlayerPrefs.GetInt("BoughtCar" + currCar) == 0)
            {
                LockPanel.SetActive(true);
                CarCost.text = carCost[currCar].ToString();
                // Only owned cars are saved under currCar; a locked one shows its price and hides
                // btn_next and the upgrade panel until BuyACar succeeds.
                btn_next.SetActive(false);
                GradePanel.SetActive(false);
            }
            else
            {
                LockPanel.SetActive(false);
                btn_next.SetActive(true);
                PlayerPrefs.SetInt("currCar", currCar);
                ShowPowerleveling();
            }

        }

        // Arrow visibility follows currCar: the right arrow is hidden at the last index, the left
        // one at index 0.
        if (currCar == car.Length-1)
        {
            arrowRight.SetActive(false);
        }
        else
        {
            arrowRight.SetActive(true);
        }
        if (currCar == 0)
        {
            arrowLeft.SetActive(false);
        }
        else
        {
            arrowLeft.SetActive(true);
        }
    }

    /// <summary>
    /// Mirror of Next for the previous car. Here ShowPowerleveling runs before the panels and saved
    /// car change, with the same result, since it reads only BoughtCar and the counters.
    /// </summary>
    public void Prev()
    {
        if (currCar > 0)
        {
            Destroy(_car.gameObject);
            currCar--;
            SpawnCar();
            Display();
            if (PlayerPrefs.GetInt("BoughtCar" + currCar) == 0)
            {
                LockPanel.SetActive(true);
                CarCost.text = carCost[currCar].ToString();
                btn_next.SetActive(false);
                GradePanel.SetActive(false);
            }
            else
            {
                ShowPowerleveling();
                LockPanel.SetActive(false);
                btn_next.SetActive(true);
                PlayerPrefs.SetInt("currCar", currCar);
            }
        }

        if (currCar == car.Length - 1)
        {
            arrowRight.SetActive(false);
        }
        else
        {
            arrowRight.SetActive(true);
        }
        if (currCar == 0)
        {
            arrowLeft.SetActive(false);
        }
        else
        {
            arrowLeft.SetActive(true);
        }
    }
    /// <summary>
    /// Waits half a second, refreshes and starts a fresh copy of itself, so the labels update twice
    /// a second while this object runs coroutines.
    /// </summary>
    IEnumerator display()
    {

        yield return new WaitForSeconds(0.5f);
        Display();
        StartCoroutine("display");
    }

    /// <summary>
    /// Rebuilds every label from PlayerPrefs for currCar. Cost labels show the value times the
    /// upgrade multiplier, ten for speed and health and a hundred for the rest, which is the next
    /// step's price; stat labels show the raw value, with "(max)" once its counter reaches 5.
    /// </summary>
    public void Display()
    {                
        //car parametrs
        Text_speed.text = (PlayerPrefs.GetInt("MaxSpeedCar" + currCar) * 10f).ToString();
        Text_acceleration.text = (PlayerPrefs.GetInt("AccelerationCar" + currCar) * 100f).ToString();
        Text_Health.text = (PlayerPrefs.GetInt("Health" + currCar) * 10f).ToString();
        Text_Damage.text = (PlayerPrefs.GetInt("Damage" + currCar) * 100f).ToString();
        Text_maneuver.text = (PlayerPrefs.GetInt("HandlingCar" + currCar) * 100f).ToString();
        Text_prestige.text = (PlayerPrefs.GetInt("PrestigeCar" + currCar) * 100f).ToString();
        Text_money.text = PlayerPrefs.GetInt("money").ToString();
        //car - stats
        if (PlayerPrefs.GetInt("GraidCountSpeed" + currCar) != 5)
        {
            // Example: MaxSpeedCar0 at 125 with GraidCountSpeed0 at 5 shows "125(max)" here while
            // Text_speed shows 1250.
            _speed.text = PlayerPrefs.GetInt("MaxSpeedCar" + currCar).ToString();
        }
        else
        {
            _speed.text = PlayerPrefs.GetInt("MaxSpeedCar" + currCar).ToString() + "(max)";
        }
       
        if (PlayerPrefs.GetInt("GraidCountHealth" + currCar) != 5)
        {
            _hp.text = PlayerPrefs.GetInt("Health" + currCar).ToString();
        }
        else
        {
            _hp.text = PlayerPrefs.GetInt("Health" + currCar).ToString() + "(max)";
        }
        
        if (PlayerPrefs.GetInt("GraidCountDamage" + currCar) != 5)
        {
            _damage.text = PlayerPrefs.GetInt("Damage" + currCar).ToString();
        }
        else
        {
            _damage.text = PlayerPrefs.GetInt("Damage" + currCar).ToString() + "(max)";
        }
    
        if (PlayerPrefs.GetInt("GraidCountAcceleration" + currCar) != 5)
        {
            _acceleration.text = PlayerPrefs.GetInt("AccelerationCar" + currCar).ToString();
        }
        else
        {
            _acceleration.text = PlayerPrefs.GetInt("AccelerationCar" + currCar).ToString()+"(max)";
        }
     
        if (PlayerPrefs.GetInt("GraidCountHandling" + currCar) != 5)
        {
            _handleability.text = PlayerPrefs.GetInt("HandlingCar" + currCar).ToString();
        }
        else
        {
            _handleability.text = PlayerPrefs.GetInt("HandlingCar" + currCar).ToString() + "(max)";
        }

        if (PlayerPrefs.GetInt("GraidCountPrestige" + currCar) != 5)
        {
            _prestige.text = PlayerPrefs.GetInt("PrestigeCar" + currCar).ToString();
        }
        else
        {
            _prestige.text = PlayerPrefs.GetInt("PrestigeCar" + currCar).ToString() + "(max)";
        }

    }


    public void Game()
    {
        
        // Loads the scene at build index 1, then sends the event through the LANRIDORFlurry object
        // found in the scene.
        Application.LoadLevel(1);
        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Tap Play Game");
    }

    public void GameMode(int n)
    {
       
        // Saves n under GameMode; nothing in this class reads it back.
        PlayerPrefs.SetInt("GameMode", n);
    }

    public void Close()
    {
       
        Application.Quit();
    }

    public void BuyAMap(int numberMap)
    {
        // Buys map numberMap when money covers mapCost; its button is buyBtn[numberMap - 1], so
        // paid maps start at index 1. Example: map 2 costs 20000 and hides buyBtn[1].
        if (mapCost[numberMap] <= PlayerPrefs.GetInt("money"))
        {
            GBNHZshow.Instance.ShowNow();
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")-mapCost[numberMap]);
            PlayerPrefs.SetInt("BoughtMap" + numberMap, 1);
            buyBtn[numberMap - 1].SetActive(false);
            // Display refreshes the money label after the deduction.
            Display();
        }
    }

    public void SetMap(int map)
    {
        // Only an owned map starts: its number goes to currmap, the Canvas child named Panel is
        // shown and Game loads the next scene.
        if (PlayerPrefs.GetInt("BoughtMap" + map) == 1)
        {
            PlayerPrefs.SetInt("currmap", map);
            GameObject.Find("Canvas").transform.Find("Panel").gameObject.SetActive(true);
            Game();
        }

    }
    public void GameRegime(int n)
    {

        // Saves n under GameRegime; nothing in this class reads it back.
        PlayerPrefs.SetInt("GameRegime", n);
    }

    public void MapSwitcher(int i)
    {
        // i equal to 1 steps forward and 0 steps back, each within 1 to 4; any other value only
        // refreshes the arrows. Example: from map 1, i 1 makes currMap 2, shows map[1] and hides
        // map[0].
        if (i == 1 && currMap!=4)
        {
            currMap++;
            map[currMap - 1].SetActive(true);
            map[currMap - 2].SetActive(false);
            
        }
        else if (i == 0 && currMap != 1)
        {
            currMap--;            
            map[currMap - 1].SetActive(true);
            map[currMap].SetActive(false);
        }

        // The arrows follow the bounds: PrevArrow is hidden at map 1 and NextArrow at map 4.
        if (currMap == 1)
        {
            PrevArrow.SetActive(false);
        }
        else
        {
            PrevArrow.SetActive(true);

        }
        if (currMap == 4)
        {
            NextArrow.SetActive(false);
        }
        else
        {
            NextArrow.SetActive(true);
        }
    }
}
