/*
 * Plays runs in the game scene through the Play base. Each test starts a run, places cars from
 * MapGenerator's own prefab arrays, gives input through Do, and advances time with Wait. It then
 * reads back the singletons, the UI labels and PlayerPrefs. The tests cover driving, shooting and
 * overheating, the road's blocks, traffic and enemy behaviour, damage and payouts, and the end of
 * a run with its money banked once. They also cover timed runs, pause ads, the camera, engine
 * sound and a bike built in code.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// Read again on each use, because Replay and scene loads replace these objects.
    /// </summary>
    static Transform Player { get { return PlayerCarController.Instance.transform; } }

    static GameManager Game { get { return GameManager.Instance; } }

    static MapGenerator Map { get { return Object.FindObjectOfType<MapGenerator>(); } }

    // A car of the map's own prefabs, placed as MapGenerator places them.
    static GameObject Place(GameObject prefab, float x, float ahead)
    {
        // ahead is measured from the player's current z, so a car is placed relative to where the
        // player is at that moment.
        return (GameObject)Object.Instantiate(prefab, new Vector3(x, 0, Player.position.z + ahead), Quaternion.identity);
    }

    [Fact]
    public void ARunStartsWithTheSelectedCarAndItsStoredStats()
    {
        Load(0);
        // These prefs are set after the menu has loaded, so the menu's own start-up cannot alter
        // them before scene 1 reads them.
        PlayerPrefs.SetInt("currCar", 1);
        PlayerPrefs.SetInt("MaxSpeedCar1", 77);
        Load(1);
        Assert.Equal("Car1(Clone)", Player.name);
        // The car starts at z 10. An untimed run hides the timer panel, and the health bar starts
        // full at 120.
        Assert.Equal(10, Player.position.z, 0);
        Assert.Equal(77, PlayerCarController.Instance.maxSpeed);
        Assert.Equal("120", Label("healthtext"));
        Assert.Equal(1, Obj("healthbar").GetComponent<Image>().fillAmount);
        Assert.False(Shown("Panel_Timer"));
        Wait(0.2f);
        // The speed label is speed plus 24, rounded, in Km/h: a speed of 26.4 shows "50 Km/h".
        Assert.Equal(Mathf.RoundToInt(PlayerCarController.Instance.speed + 24) + " Km/h", Label("Speed_icone"));
        Assert.Equal("0 Km", Label("Distance_icone"));
        // Only the first digit of the rounded z is compared with the start of the record label.
        Assert.StartsWith(Mathf.RoundToInt(Player.position.z).ToString().Substring(0, 1), Label("Text_maxDistance"));
    }

    [Fact]
    public void DrivingThrottlesBrakesCoastsAndSteersWithinTheRoad()
    {
        StartRun();
        Do("press W");
        Do("press D");
        Wait(3);
        PlayerCarController car = PlayerCarController.Instance;
        // After 3 s of W and D, speed sits near 50, x holds near 7.5 at the steering limit, and
        // the body is turned 9 degrees.
        Assert.InRange(car.speed, 49, 51);
        Assert.InRange(Player.position.x, 7.3f, 7.7f);
        Assert.Equal(9, car.body.rotation.eulerAngles.y, 0);
        Do("release W");
        Do("release D");
        float z = Player.position.z;
        Wait(1);
        // Coasting loses about 10 in a second. S then brakes to about 0 within 2 s, though the car
        // still covers more than 40 units over those 3 s.
        Assert.InRange(car.speed, 38, 41);
        Do("GameManager.S true");
        Wait(2);
        Assert.InRange(car.speed, -1, 1);
        Assert.True(Player.position.z > z + 40);
        Do("GameManager.S false");
        Do("GameManager.L true");
        Wait(3);
        // With L held, x settles near −7.5 and the car keeps moving forward, more than 4 units in
        // a second.
        Assert.InRange(Player.position.x, -7.7f, -7.3f);
        z = Player.position.z;
        Wait(1);
        Assert.True(Player.position.z > z + 4);
    }

    [Fact]
    public void ShootingFiresEveryFifthOfASecondUntilTheGunOverheats()
    {
        StartRun();
        Button button = Obj("shootbutton").GetComponent<Button>();
        Do("GameManager.Shoot true");
        Assert.True(PlayerCarController.Instance.fire.activeSelf);
        // The first bullet fires on the press itself and takes the gauge to 99%, and a second
        // bullet follows within 0.25 s.
        Assert.Equal(1, Count("Bullet(Clone)"));
        Assert.Equal("99%", Label("overheattext"));
        Wait(0.25f);
        Assert.Equal(2, Count("Bullet(Clone)"));
        Wait(1.5f);
        // By 1.75 s the gauge is at 0%: the button can't be pressed or clicked and the fire effect
        // hides. A second later every bullet is gone and none are added.
        Assert.Equal("0%", Label("overheattext"));
        Assert.False(button.interactable || button.image.raycastTarget);
        Assert.False(PlayerCarController.Instance.fire.activeSelf);
        Wait(1);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Assert.Equal("0%", Label("overheattext"));
        Do("GameManager.Shoot false");
        Wait(1);
        // Once released, the gauge refills at 30% a second: 30% after 1 s, still locked at 3.3 s,
        // and at 100% and unlocked by 3.4 s, since 100 / 30 ≈ 3.33.
        Assert.Equal("30%", Label("overheattext"));
        Wait(2.3f);
        Assert.False(button.interactable);
        Wait(0.1f);
        Assert.True(button.interactable && button.image.raycastTarget);
        Assert.Equal("100%", Label("overheattext"));
    }

    [Fact]
    public void TheRoadIsLaidFromTheChosenMapAndClearedBehind()
    {
        StartRun(0, 2);
        // A run opens with eight blocks from this map and none from the other.
        Assert.Equal(7 + 1, Count("BlockDesert(Clone)"));
        Assert.Equal(0, Count("BlockWinter(Clone)"));
        Do("GameManager.F true");
        Wait(4);
        float[] starts = Engine.SceneObjects.Where(g => g.name == "BlockDesert(Clone)").Select(g => g.transform.position.z).OrderBy(z => z).ToArray();
        // After 4 s at full throttle, seven blocks remain at z 200 to 800 in steps of 100, so the
        // block at 100 is gone while the car is between 136 and 200.
        Assert.Equal(Enumerable.Range(2, 7).Select(i => 100f * i), starts.Select(z => (float)System.Math.Round(z)));
        Assert.InRange(Player.position.z, 136, 200);
        // By then one enemy has spawned, needtospawn is cleared, and every traffic car is ahead of
        // the player.
        Assert.Equal(1, Count("EnemyCar(Clone)"));
        Assert.False(Map.needtospawn);
        Assert.All(Engine.SceneObjects.Where(g => g.name == "BotCar(Clone)"), b => Assert.True(b.transform.position.z > Player.position.z));
    }

    [Fact]
    public void TrafficTakesBulletsShowsItsBarAndExplodesForMoney()
    {
        StartRun();
        GameObject bot = Place(Map.botsCar[0], 0, 40);
        ShootOnce();
        Wait(0.3f);
        Assert.True(Shown("EnemyBar"));
        float hp = bot.GetComponent<BotsCarController>().hp;
        // One bullet takes the car to 86–90 hp. Its bar shows the floored value, so 88.4 reads
        // "88%", and the bar hides again within 3 s.
        Assert.InRange(hp, 86, 90);
        Assert.Equal(Mathf.FloorToInt(hp) + "%", Label("healthbarenemy"));
        Wait(3);
        Assert.False(Shown("EnemyBar"));
        // At 1 hp and 40 ahead, a 0.3 s burst sets off its boom.
        bot.GetComponent<BotsCarController>().hp = 1;
        bot.transform.position = new Vector3(0, 0, Player.position.z + 40);
        Do("GameManager.Shoot true");
        Wait(0.3f);
        Do("GameManager.Shoot false");
        Assert.True(bot.GetComponent<BotsCarController>().boom.activeSelf);
        // A second bullet hits within the explosion's second; a 0.3 s frame, as a hitch gives,
        // ends both of their waits at once.
        Wait(0.8f);
        Engine.Frame(0.3f);
        // A destroyed Unity object compares as false, so this checks that the car was removed.
        Assert.False(bot);
        // The kill pays 11, added once to money and shown as the score.
        Assert.Equal(5 * (1 + 1) + 0 + 1, Game.money);
        Assert.Equal("11", Label("Score_icone"));
    }

    [Fact]
    public void TrafficStopsWhenHit()
    {
        StartRun();
        Transform bot = Place(Map.botsCar[0], 4, 20).transform;
        Wait(1.1f);
        // The enemy is placed in the same lane at the car's current distance, so they collide.
        // After that hit, the traffic car moves less than 2 units in 0.5 s.
        Place(Map.EnemyCar[0], 4, bot.position.z - Player.position.z);
        Wait(0.1f);
        float z = bot.position.z;
        Wait(0.5f);
        Assert.InRange(bot.position.z - z, 0, 2);
    }

    [Fact]
    public void CarsAreRemoved5BehindOr250Ahead()
    {
        StartRun();
        GameObject ahead = Place(Map.botsCar[0], 4, 100), far = Place(Map.botsCar[0], 4, 260), behind = Place(Map.botsCar[0], 4, -60);
        GameObject enemyFar = Place(Map.EnemyCar[0], 4, 260), enemyBehind = Place(Map.EnemyCar[0], -4, -70);
        Wait(1.1f);
        Assert.True(ahead);
        // After 1.1 s, the cars 260 ahead and 60 or 70 behind are gone and the one 100 ahead
        // stays. These removals leave needtospawn set, with a timer of 9 to 15.
        Assert.False(far || behind || enemyFar || enemyBehind);
        Assert.True(Map.needtospawn);
        Assert.InRange(Map.timer, 9, 15);
    }

    [Fact]
    public void EnemiesFireBackTakeBulletsAndPayOnceWhenDestroyed()
    {
        StartRun();
        AIcar enemy = Place(Map.EnemyCar[0], 0, 30).GetComponent<AIcar>();
        Wait(0.3f);
        // The enemy has 120 hp and a speed of 45, and its fire leaves the player's health in 76–95
        // within 0.3 s.
        Assert.Equal(120, enemy.hpmax);
        Assert.Equal(45, enemy.maxSpeed);
        Assert.InRange(Game.health, 76, 95);
        Assert.Equal(Game.health.ToString(), Label("healthtext"));
        ShootOnce();
        Wait(0.2f);
        Assert.InRange(enemy.hp, 108, 110);
        // The enemy bar shows hp as a floored percent of 120: 109 hp reads 90%.
        Assert.Equal(Mathf.FloorToInt(enemy.hp / 120 * 100) + "%", Label("healthbarenemy"));
        enemy.hp = 1;
        Do("GameManager.Shoot true");
        Wait(0.5f);
        Do("GameManager.Shoot false");
        Wait(1);
        Assert.False(enemy);
        Assert.Equal(1, Game.enemykilled);
        Assert.Equal("1", Label("enemykilledtext"));
        // Destroying the enemy counts one kill and pays 100 more than a traffic car, 111 in all,
        // and it arms the next spawn on a 9–15 timer.
        Assert.Equal(100 + 5 * (1 + 1) + 0 + 1, Game.money);
        Assert.True(Map.needtospawn);
        Assert.InRange(Map.timer, 9, 15);
    }

    [Fact]
    public void EnemiesDodgeACarAhead()
    {
        StartRun();
        AIcar enemy = Place(Map.EnemyCar[0], 0, 30).GetComponent<AIcar>();
        Place(Map.botsCar[0], 0, 80);
        Wait(0.5f);
        // A car 50 ahead in its lane pushes the enemy more than 1 unit sideways within 0.5 s.
        Assert.True(System.Math.Abs(enemy.transform.position.x) > 1);
    }

    [Fact]
    public void RammingCostsHealthAndPaysHalfForAnEnemy()
    {
        StartRun();
        GameObject bot = Place(Map.botsCar[0], 0, 3);
        Wait(0.1f);
        // A traffic car 3 ahead is rammed at once: it is destroyed, health drops into 71–80, and
        // no kill is counted.
        Assert.False(bot);
        Assert.InRange(Game.health, 71, 80);
        Assert.Equal(0, Game.enemykilled);
        Place(Map.EnemyCar[0], 0, 3);
        Wait(0.1f);
        Assert.Equal(1, Game.enemykilled);
        // Ramming an enemy counts a kill but pays half of 111, which is 55 under integer division.
        Assert.Equal((100 + 5 * (1 + 1) + 1) / 2, Game.money);
        Assert.Equal(Game.health.ToString(), Label("healthtext"));
    }

    [Fact]
    public void ACrashAtZeroHealthEndsTheRunOnceAndBanksTheMoney()
    {
        StartRun();
        PlayerPrefs.SetInt("money", 1000);
        Game.health = 5;
        Game.money = 40;
        // The kill label's text is what the crash panel copies into totaltDist.
        Game.enemykilledtext.text = "3";
        int ads = Logged("Show ADS");
        Place(Map.botsCar[0], 0, 3);
        Wait(0.1f);
        // One ram at 5 health ends the run: the panels switch, the 40 earned is added to the
        // stored 1000, time stops, and one ad is logged.
        Assert.True(Shown("panel_Win") && Shown("panel_Win_Crash") && Shown("blood"));
        Assert.False(Shown("panel_Game"));
        Assert.True(Shown("btn_menu") && Shown("btn_replay"));
        Assert.Equal("3", Label("totaltDist"));
        Assert.Equal("40", Label("earnMoney"));
        Assert.Equal(1040, Pref("money"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(ads + 1, Logged("Show ADS"));
        // Input after the end changes nothing: money is not banked a second time and the steering
        // angle stays 0.
        Do("press D");
        Wait(1);
        Assert.Equal(1040, Pref("money"));
        Assert.Equal(0, PlayerCarController.Instance.angle);
    }

    [Fact]
    public void ATimedRunCountsDownToItsGoalAndEndsAsACrash()
    {
        StartRun(2);
        // Health is raised so that traffic can't end the run before the timer does.
        Game.health = 10000;
        Assert.True(Shown("Panel_Timer"));
        Assert.Equal("20", Label("Text_Timer"));
        Wait(0.2f);
        Assert.EndsWith(" / 1000", Label("Text_maxDistance"));
        Wait(19.5f);
        // At 19.7 s the timer reads 1 and the run goes on. By 20.7 s it has ended with the crash
        // panel.
        Assert.Equal("1", Label("Text_Timer"));
        Assert.False(Shown("panel_Win"));
        Wait(1);
        Assert.True(Shown("panel_Win_Crash"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ATimedRunWithARecordAimsAHundredPastIt()
    {
        PlayerPrefs.SetInt("maxdistance1", 1450);
        StartRun(2, 1);
        Wait(0.2f);
        // A record of 1450 read from maxdistance1 sets the goal 100 past it, at 1550.
        Assert.EndsWith(" / 1550", Label("Text_maxDistance"));
    }

    [Fact]
    public void TheCrashPanelsRewardAdBanksTheRunsMoneyAgain()
    {
        StartRun();
        Game.money = 40;
        Game.health = 0;
        Do("GameManager.Shoot false");
        // By the time Do returns, the run has ended at 0 health and banked its 40.
        Assert.Equal(40, Pref("money"));
        Do("RewardAd.SetActive true");
        // The reward ad banks the run's 40 again, 40 + 40 = 80, and shows the sum while time stays
        // stopped.
        Wait(1.6f);
        Assert.Equal(80, Pref("money"));
        Assert.True(Shown("doublemoneytext"));
        Assert.Equal("+40\nTotal: 80", Label("doubleMoney"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseShowsAnAdEveryFourthTimeAndReplayAndMenuLoadScenes()
    {
        StartRun();
        int ads = Logged("Show ADS");
        Do("GameManager.Pause");
        // An ad is logged on the 2nd pause and the 6th, and on none of the others.
        Assert.Equal(ads, Logged("Show ADS"));
        Do("GameManager.Pause");
        Assert.Equal(ads + 1, Logged("Show ADS"));
        for (int i = 0; i < 3; i++) Do("GameManager.Pause");
        Assert.Equal(ads + 1, Logged("Show ADS"));
        Do("GameManager.Pause");
        Assert.Equal(ads + 2, Logged("Show ADS"));
        Do("GameManager.TimeSetter 0");
        Assert.Equal(0, Time.timeScale);
        GameManager first = Game;
        // Replay, even with time stopped, builds a new GameManager with timeScale at 1. Menu then
        // loads the menu scene at once.
        Do("GameManager.Replay");
        Wait(0.1f);
        Assert.NotNull(Game);
        Assert.NotSame(first, Game);
        Assert.Equal(1, Time.timeScale);
        Do("GameManager.Menu");
        Assert.NotNull(MenuManager.Instance);
        Assert.Null(Obj("GameManager"));
    }

    [Fact]
    public void TheCameraFollowsThenDriftsOnFromTheCrashPoint()
    {
        StartRun();
        Transform cam = Obj("Main Camera").transform;
        // An outlength.x of 2 shifts the camera 2 to the side while it follows 12 behind and 5 up.
        cam.GetComponent<CameraController>().outlength.x = 2;
        Wait(1);
        Assert.Equal(Player.position.z - 12, cam.position.z, 0);
        Assert.Equal(5, cam.position.y, 3);
        Assert.Equal(2, cam.position.x, 3);
        Game.health = 5;
        Place(Map.botsCar[0], 0, 3);
        Wait(0.1f);
        float crash = Player.position.z;
        // After the crash, time runs again and the camera drifts on to end 2 to 4 units behind the
        // crash point, from crash − 9 + 5 to crash − 9 + 7.
        Do("GameManager.TimeSetter 1");
        Wait(1);
        Assert.InRange(cam.position.z, crash - 9 + 5, crash - 9 + 7);
    }

    [Fact]
    public void TheEngineSoundFollowsTheSpeed()
    {
        StartRun();
        AudioSource sound = Obj("SoundManager").GetComponent<AudioSource>();
        Assert.Same(Object.FindObjectOfType<SoundManager>().carSound, sound.clip);
        Assert.True(sound.isPlaying);
        Do("GameManager.F true");
        Wait(1);
        // Pitch is 0.5 + speed / 30, since the ×50 and /50 cancel: a speed of 30 gives 1.5.
        Assert.Equal(0.5f + PlayerCarController.Instance.speed * 50 / 50 / 30, sound.pitch, 1);
        Do("GameManager.Shoot true");
        Game.health = 0;
        Wait(0.1f);
        // The engine sound keeps playing after health reaches 0.
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void ABikeDrivesLeansAndCrashesWhenRammedAtZeroHealth()
    {
        StartRun();
        // The bike is built in code: a rigidbody, a 1×2×3 box raised by 1, and a body that is also
        // its only wheel, with speed 40, acceleration 4 and handling 5.
        GameObject bike = new GameObject("Bike");
        bike.AddComponent<Rigidbody>();
        BoxCollider box = bike.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 3);
        PlayerMotoController moto = bike.AddComponent<PlayerMotoController>();
        moto.body = new GameObject("BikeBody").transform;
        moto.body.SetParent(bike.transform);
        moto.wheel = new[] { moto.body };
        moto.maxSpeed = 40;
        moto.acceleration = 4;
        moto.handling = 5;
        // A release lands once on each frame of the six, one of them without a physics step.
        for (int i = 0; i < 6; i++)
        {
            Do("press D");
            Wait(3 / 60f);
            // D leans the body to 3 degrees within three frames, and release brings it back to 0
            // within two.
            Assert.Equal(3, moto.body.rotation.eulerAngles.y, 0);
            Do("release D");
            Wait(2 / 60f);
            Assert.Equal(0, moto.body.rotation.eulerAngles.y, 0);
        }
        bike.transform.position = new Vector3(-5, 0, 10);
        Do("GameManager.F true");
        Do("GameManager.R true");
        // Two seconds of F and R from x −5 bring speed to about 40 and carry the bike right into
        // 4.5–7.6.
        Wait(2);
        Assert.InRange(moto.speed, 39, 42);
        Assert.InRange(bike.transform.position.x, 4.5f, 7.6f);
        Do("GameManager.R false");
        Do("GameManager.F false");
        // Subtracting the player's z makes the offset relative to the bike, so the car lands 3
        // ahead of it in the same lane.
        GameObject bot = Place(Map.botsCar[0], bike.transform.position.x, bike.transform.position.z - Player.position.z + 3);
        Wait(0.1f);
        Assert.False(bot);
        // This ram costs health down to 80.
        Assert.Equal(80, Game.health);
        Game.health = 20;
        Game.money = 7;
        // Two cars rammed in one step: the second finds 0 health, and the run is banked once.
        Place(Map.botsCar[0], bike.transform.position.x, bike.transform.position.z - Player.position.z + 3);
        Place(Map.botsCar[0], bike.transform.position.x, bike.transform.position.z - Player.position.z + 3);
        Wait(0.1f);
        Assert.True(Shown("panel_Win_Crash"));
        Assert.Equal(7, Pref("money"));
    }
}
