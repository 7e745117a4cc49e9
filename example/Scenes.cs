using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The host's scene list, built in code: scene 0 the menu, scene 1 the game. Every mesh, texture and
/// clip is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Cars builds this many player cars, and their stats grow with the index.
    /// </summary>
    public const int CarCount = 4;

    /// <summary>
    /// Must run before Engine.LoadScene: besides the scene list, it resets time, input, the log and
    /// the prefs file.
    /// </summary>
    public static void Boot(string prefsPath)
    {
        Engine.Boot(prefsPath, Menu, Game);
    }

    /// <summary>
    /// Every object here passes through this helper; "Untagged" is Unity's default tag, and a null
    /// parent leaves the object at the scene root.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent);
        if (!active) g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Creates a new object of that name and returns the added component, not the object.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        g.AddComponent<Image>();
        return g;
    }

    /// <summary>
    /// The Image is the button's graphic, on the same object.
    /// </summary>
    static Button Btn(string name, Transform parent, bool active = true)
    {
        Button b = Add<Button>(name, parent, active);
        b.gameObject.AddComponent<Image>();
        return b;
    }

    /// <summary>
    /// Center and size are local to the object; bullets and road blocks pass trigger as true.
    /// </summary>
    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger = false)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // A car body: tagged, with a Rigidbody and its box.
    static GameObject Vehicle(string name, string tag)
    {
        GameObject car = Obj(name, null, true, tag);
        car.AddComponent<Rigidbody>();
        // The box spans y 0 to 2, x -1 to 1 and z -2 to 2 around the car's origin.
        Box(car, new Vector3(0, 1, 0), new Vector3(2, 2, 4));
        return car;
    }

    static Transform[] Wheels(Transform body)
    {
        Transform[] wheels = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            wheels[i] = Obj("Wheel" + i, body).transform;
            // Even indices go left and the first two go to the front: 0 gives (-1, 0.4, 1.3), 1
            // gives (1, 0.4, 1.3), 2 gives (-1, 0.4, -1.3) and 3 gives (1, 0.4, -1.3).
            wheels[i].localPosition = new Vector3(i % 2 == 0 ? -1 : 1, 0.4f, i < 2 ? 1.3f : -1.3f);
        }
        return wheels;
    }

    static GameObject Bullet(string tag)
    {
        // The tag doubles as the object's name.
        GameObject bullet = Obj(tag, null, true, tag);
        bullet.AddComponent<Rigidbody>();
        Box(bullet, Vector3.zero, new Vector3(0.5f, 0.5f, 1), true);
        bullet.AddComponent<objectdestroyer>();
        // MakePrefab marks the same object as out of scene and returns it.
        return Engine.MakePrefab(bullet);
    }

    static GameObject Boom(Transform parent)
    {
        // Starts inactive under the car.
        GameObject boom = Obj("boom", parent, false);
        boom.AddComponent<F3DDummyEvent>();
        return boom;
    }

    /// <summary>
    /// The player's cars, shared by both scenes: each its own stats.
    /// </summary>
    public static GameObject[] Cars()
    {
        // One bullet prefab is shared by every car. It lies outside each car's hierarchy, so
        // Engine.Copy leaves that reference pointing at the same prefab in every copied car.
        GameObject bullet = Bullet("Bullet");
        GameObject[] cars = new GameObject[CarCount];
        for (int i = 0; i < CarCount; i++)
        {
            GameObject car = Vehicle("Car" + i, "Player");
            PlayerCarController pc = car.AddComponent<PlayerCarController>();
            // Car0 gets speed 50, hp 100, damage 20, acceleration 3, handling 10 and prestige 1;
            // Car3 gets 80, 160, 35, 6, 13 and 4.
            pc.maxSpeed = 50 + 10 * i;
            pc.Hp = 100 + 20 * i;
            pc.Damage = 20 + 5 * i;
            pc.acceleration = 3 + i;
            pc.handling = 10 + i;
            pc.prestige = 1 + i;
            pc.body = Obj("body", car.transform).transform;
            // The wheels hang under body, not under the car's root.
            pc.wheel = Wheels(pc.body);
            pc.fire = Obj("fire", car.transform, false);
            // The fire point sits 2.5 ahead at height 1, just past the box's front at z 2.
            pc.fire.transform.localPosition = new Vector3(0, 1, 2.5f);
            pc.boom = Boom(car.transform);
            pc.bullet = bullet;
            // Menu and Game each call Cars, and LoadScene clears all objects, so each scene gets
            // its own set.
            cars[i] = Engine.MakePrefab(car);
        }
        return cars;
    }

    static GameObject Preview(int i, Transform canvas, MenuManager mm)
    {
        // Only Map0's preview starts shown.
        GameObject preview = Obj("Map" + i, canvas, i == 0);
        Add<Text>("Record" + i, preview.transform).gameObject.AddComponent<Scorer>().MapNumber = i;
        // Map 0 has no locker or buy button, so map i uses slot i - 1 of the three-slot arrays.
        if (i > 0)
        {
            mm.lockers[i - 1] = Obj("Locker" + i, preview.transform);
            mm.buyBtn[i - 1] = Btn("BuyMap" + i, preview.transform).gameObject;
        }
        return preview;
    }

    static GameObject RewardButton(Transform parent, int rewardType)
    {
        GameObject button = Btn("RewardButton", parent).gameObject;
        button.AddComponent<GBNHZbtnReward>();
        // This is the spinner that GBNHZbtnReward.EndLoading hides.
        Add<rotate>("Spinner", button.transform);
        // The reward-ad object starts inactive beside the button, not under it, and keeps the
        // caller's reward type and the button.
        GBNHZshowReward reward = Add<GBNHZshowReward>("RewardAd", parent, false);
        reward.rewardType = rewardType;
        reward.btn = button;
        return button;
    }

    public static void Menu()
    {
        // PrintScreen looks for this name, so everything reported in the menu sits under it.
        Transform canvas = Obj("Canvas").transform;
        // A bare inactive object, with no Image unlike those from Panel.
        Obj("Panel", canvas, false);
        MenuManager mm = Add<MenuManager>("MenuManager");
        mm.car = Cars();
        mm.Cylinder = Engine.MakePrefab(Obj("Cylinder"));
        mm.GradePanel = Panel("GradePanel", canvas);
        Transform grade = mm.GradePanel.transform;
        // Object names differ from field names from here on (btn_UpGrade1 is "btn_SpeedUpGrade"),
        // and commands use the object names.
        mm.btn_UpGrade = Btn("btn_UpGrade", grade);
        mm.btn_UpGrade1 = Btn("btn_SpeedUpGrade", grade);
        mm.btn_UpGrade2 = Btn("btn_HealthUpGrade", grade);
        mm.btn_UpGrade3 = Btn("btn_DamageUpGrade", grade);
        mm.btn_UpGrade4 = Btn("btn_AccelerationUpGrade", grade);
        mm.btn_UpGrade5 = Btn("btn_HandlingUpGrade", grade);
        mm.btn_UpGrade6 = Btn("btn_PrestigeUpGrade", grade);
        mm.Text_speed = Add<Text>("Text_speed", grade);
        mm.Text_Health = Add<Text>("Text_Health", grade);
        mm.Text_Damage = Add<Text>("Text_Damage", grade);
        mm.Text_acceleration = Add<Text>("Text_acceleration", grade);
        mm.Text_maneuver = Add<Text>("Text_maneuver", grade);
        mm.Text_prestige = Add<Text>("Text_prestige", grade);
        mm.Text_money = Add<Text>("Text_money", canvas);
        mm._speed = Add<Text>("_speed", canvas);
        mm._hp = Add<Text>("_hp", canvas);
        mm._damage = Add<Text>("_damage", canvas);
        mm._acceleration = Add<Text>("_acceleration", canvas);
        mm._handleability = Add<Text>("_handleability", canvas);
        mm._prestige = Add<Text>("_prestige", canvas);
        mm.LockPanel = Panel("LockPanel", canvas, false);
        mm.CarCost = Add<Text>("CarCost", mm.LockPanel.transform);
        // The button is not stored on any field, so it can be reached only by its name.
        Btn("btn_BuyACar", mm.LockPanel.transform);
        mm.btn_next = Btn("btn_next", canvas).gameObject;
        mm.arrowRight = Btn("arrowRight", canvas).gameObject;
        mm.arrowLeft = Btn("arrowLeft", canvas).gameObject;
        mm.NextArrow = Btn("NextArrow", canvas).gameObject;
        mm.PrevArrow = Btn("PrevArrow", canvas).gameObject;
        // The arrays must exist before the loop, because Preview writes into them.
        mm.lockers = new GameObject[3];
        mm.buyBtn = new GameObject[3];
        mm.map = new GameObject[4];
        for (int i = 0; i < 4; i++) mm.map[i] = Preview(i, canvas, mm);

        RewardButton(canvas, 0);
        ShowHide sh = Add<ShowHide>("ShowHide");
        // Both menus and their close and back buttons start hidden.
        sh.menu = new[] { Panel("SettingsMenu", canvas, false), Panel("ShopMenu", canvas, false) };
        sh.btn1 = Btn("btn_Close", canvas, false).gameObject;
        sh.btn2 = Btn("btn_Back", canvas, false).gameObject;
        GameObject youTube = Btn("btn_YouTube", canvas).gameObject;
        youTube.AddComponent<ButtonYouTube>();
        // The two buttons sit at mirrored corners (x 300 and -300) and are both given to the
        // Resizer.
        youTube.transform.localPosition = new Vector3(300, 200, 0);
        GameObject quit = Btn("btn_Quit", canvas).gameObject;
        quit.transform.localPosition = new Vector3(-300, 200, 0);
        Add<Resizer>("Resizer").btn = new[] { youTube, quit };
        Add<startGame>("startGame", canvas);

        Add<LANRIDORFlurry>("LANRIDORFlurry");
        Add<GBNHZinit>("GBNHZinit");
        Add<GBNHZshow>("GBNHZshow");
        Add<GBNHZCrosspromoShow>("GBNHZCrosspromoShow");

        F3DTurnTable turnTable = Add<F3DTurnTable>("TurnTable");
        turnTable.speed = 20;
        Add<MeshRenderer>("TurnTablePlate", turnTable.transform);
        F3DTrailExample trail = Add<F3DTrailExample>("Trail");
        trail.Mult = 2;
        trail.TimeMult = 1;
        GameObject burnout = Add<F3DBurnoutExample>("Burnout").gameObject;
        burnout.AddComponent<MeshRenderer>();
        Add<MeshRenderer>("BurnoutPart", burnout.transform);
    }

    /// <summary>
    /// The trigger box spans x 0 to 80, y -10 to 10 and z -5 to 5. Road lies at its middle, the
    /// sides at its y edges and End at its far end, x 80.
    /// </summary>
    static GameObject Block(string map)
    {
        GameObject block = Obj("Block" + map);
        block.AddComponent<BlockTriger>();
        Box(block, new Vector3(40, 0, 0), new Vector3(80, 20, 10), true);
        Obj("Road", block.transform).transform.localPosition = new Vector3(40, 0, 0);
        Obj("LeftSide", block.transform).transform.localPosition = new Vector3(40, 10, 0);
        Obj("RightSide", block.transform).transform.localPosition = new Vector3(40, -10, 0);
        Obj("End", block.transform).transform.localPosition = new Vector3(80, 0, 0);
        return Engine.MakePrefab(block);
    }

    static GameObject BotCar()
    {
        // Bot cars share the "botcar" tag with enemy cars; their wheels sit directly under the
        // root, as they have no body object.
        GameObject bot = Vehicle("BotCar", "botcar");
        BotsCarController bc = bot.AddComponent<BotsCarController>();
        bc.wheel = Wheels(bot.transform);
        bc.boom = Boom(bot.transform);
        return Engine.MakePrefab(bot);
    }

    /// <summary>
    /// Probes are children at height 1, turned about the vertical axis.
    /// </summary>
    static GameObject Probe(string name, Transform car, float x, float z, float turn)
    {
        GameObject probe = Obj(name, car);
        probe.transform.localPosition = new Vector3(x, 1, z);
        probe.transform.localRotation = Quaternion.Euler(0, turn, 0);
        return probe;
    }

    static GameObject EnemyCar()
    {
        GameObject enemy = Vehicle("EnemyCar", "botcar");
        AIcar ai = enemy.AddComponent<AIcar>();
        ai.acceleration = 3;
        ai.handling = 5;
        ai.prestige = 1;
        ai.body = Obj("body", enemy.transform).transform;
        ai.wheel = Wheels(ai.body);
        // The probes sit 1.5 ahead, 2.5 to either side of that point, and 1.5 behind facing
        // backward.
        ai.original = Probe("original", enemy.transform, 0, 1.5f, 0);
        ai.original_left = Probe("original_left", enemy.transform, -2.5f, 1.5f, 0);
        ai.original_right = Probe("original_right", enemy.transform, 2.5f, 1.5f, 0);
        ai.back = Probe("back", enemy.transform, 0, -1.5f, 180);
        ai.fire = Obj("fire", enemy.transform, false);
        // The enemy's fire point is at z -2.5, behind the car, the opposite side from the
        // player's.
        ai.fire.transform.localPosition = new Vector3(0, 1, -2.5f);
        ai.boom = Boom(enemy.transform);
        // Unlike the player cars, the enemy prefab gets its own bullet prefab, tagged
        // "BulletEnemy".
        ai.bullet = Bullet("BulletEnemy");
        return Engine.MakePrefab(enemy);
    }

    public static void Game()
    {
        GameManager gm = Add<GameManager>("GameManager");
        gm.PlayerCars = Cars();
        // Named "Canvas" so that PrintScreen reports the game HUD and panels.
        Transform canvas = Obj("Canvas").transform;
        gm.panel_Game = Obj("panel_Game", canvas);
        Transform hud = gm.panel_Game.transform;
        gm.Speed_icone = Add<Text>("Speed_icone", hud);
        gm.Distance_icone = Add<Text>("Distance_icone", hud);
        gm.Score_icone = Add<Text>("Score_icone", hud);
        gm.Combo_icone = Add<Text>("Combo_icone", hud);
        gm.TextOverTakes = Add<Text>("TextOverTakes", hud);
        gm.Text_maxDistance = Add<Text>("Text_maxDistance", hud);
        gm.enemykilledtext = Add<Text>("enemykilledtext", hud);
        gm.healthtext = Add<Text>("healthtext", hud);
        gm.healthbar = Add<Image>("healthbar", hud).gameObject;
        gm.overheattext = Add<Text>("overheattext", hud);
        gm.overheatbar = Add<Image>("overheatbar", hud).gameObject;
        gm.shootbutton = Btn("shootbutton", hud).gameObject;
        // The enemy health display starts hidden along with both of its children.
        GameObject enemyBar = Obj("EnemyBar", hud, false);
        gm.healthbarenemy = Add<Text>("healthbarenemy", enemyBar.transform);
        gm.healthbarenemybar = Add<Image>("healthbarenemybar", enemyBar.transform).gameObject;
        gm.Panel_Timer = Obj("Panel_Timer", hud);
        gm.Text_Timer = Add<Text>("Text_Timer", gm.Panel_Timer.transform);
        // Kept only by name, like the menu's buy button.
        Btn("btn_Pause", hud);

        // The win panel and both of its sub-panels (crash and time) start hidden.
        gm.panel_Win = Obj("panel_Win", canvas, false);
        Transform win = gm.panel_Win.transform;
        gm.panel_Win_Crash = Obj("panel_Win_Crash", win, false);
        Transform crash = gm.panel_Win_Crash.transform;
        gm.totaltDist = Add<Text>("totaltDist", crash);
        gm.earnMoney = Add<Text>("earnMoney", crash);
        gm.YourScore = Add<Text>("YourScore", crash);
        gm.totalScore = Add<Text>("totalScore", crash);
        gm.winlostDist = Add<Text>("winlostDist", crash);
        gm.btn_menu = Btn("btn_menu", crash, false).gameObject;
        gm.btn_replay = Btn("btn_replay", crash, false).gameObject;
        RewardButton(crash, 1);
        gm.doublemoneytext = Obj("doublemoneytext", crash, false);
        gm.doubleMoney = Add<Text>("doubleMoney", gm.doublemoneytext.transform);
        gm.panel_Win_Time = Obj("panel_Win_Time", win, false);
        Transform time = gm.panel_Win_Time.transform;
        gm.Time_totaldistance = Add<Text>("Time_totaldistance", time);
        gm.Time_hightDist = Add<Text>("Time_hightDist", time);
        gm.Time_newCallenge = Add<Text>("Time_newCallenge", time);
        gm.Time_money = Add<Text>("Time_money", time);
        gm.blood = Obj("blood", canvas, false);

        MapGenerator mg = Add<MapGenerator>("MapGenerator");
        // Each map gets a one-entry array holding its own block prefab.
        mg.block_Winter = new[] { Block("Winter") };
        mg.block_Grass = new[] { Block("Grass") };
        mg.block_Desert = new[] { Block("Desert") };
        mg.block_Jungle = new[] { Block("Jungle") };
        mg.botsCar = new[] { BotCar() };
        mg.EnemyCar = new[] { EnemyCar() };

        // Engine.Frame finds the camera by this tag and sends OnRenderImage to its behaviours,
        // which is how ColorCorrectionRamp is reached.
        GameObject cam = Obj("Main Camera", null, true, "MainCamera");
        // The camera offset is 5 up and 12 behind.
        cam.AddComponent<CameraController>().outlength = new Vector3(0, 5, -12);
        ColorCorrectionRamp ramp = cam.AddComponent<ColorCorrectionRamp>();
        // The shader and ramp texture are blank placeholders.
        ramp.shader = new Shader();
        ramp.textureRamp = new Texture();

        SoundManager sm = Add<SoundManager>("SoundManager");
        // The AudioSource sits on the SoundManager's own object.
        sm.gameObject.AddComponent<AudioSource>();
        sm.carSound = new AudioClip();
        sm.ccrashSound = new AudioClip();
        sm.Boom = new AudioClip();
        Add<GBNHZshow>("GBNHZshow");
        Add<F3DNebula>("Nebula").transform.position = new Vector3(0, -50, 2000);
        GameObject scenery = Obj("Scenery");
        Obj("Tree", scenery.transform).transform.localPosition = new Vector3(12, 0, 30);
        // The scenery prefab holds one Tree at (12, 0, 30) and is handed to init.
        Add<init>("init").go = Engine.MakePrefab(scenery);
    }
}
