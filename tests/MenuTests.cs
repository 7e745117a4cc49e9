/*
 * Drives the menu scene through the Play base. It sets PlayerPrefs before loading, calls
 * MenuManager and button methods through Do, and checks the stored keys, labels and shown objects.
 * Covered here are key seeding on load, the showroom's car stepping, buying cars and maps,
 * upgrades capped at five and priced per step, upgrade ads limited by time, the map previews and
 * record labels, and starting a run. Quitting, the channel links, the show-and-hide buttons and
 * the resizer are covered too.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenuOpensSeedingKeysFromTheCarsAndShowingCarZero()
    {
        // Keys already set survive the load, so Health1 keeps 999, while missing keys are seeded
        // from the cars, such as MaxSpeedCar1 = 60 and Damage3 = 35.
        PlayerPrefs.SetInt("BoughtMap2", 1);
        PlayerPrefs.SetInt("Health1", 999);
        Load(0);
        Assert.Equal(60, Pref("MaxSpeedCar1"));
        Assert.Equal(999, Pref("Health1"));
        Assert.Equal(35, Pref("Damage3"));
        Assert.True(PlayerPrefs.HasKey("GraidCountPrestige3") && PlayerPrefs.HasKey("maxdistance3") && PlayerPrefs.HasKey("BoughtCar9"));
        Assert.Equal(1, Pref("BoughtCar0"));
        Assert.Equal(1, Pref("BoughtMap0"));
        Assert.Equal(0, Pref("currCar"));
        Assert.True(Shown("GradePanel"));
        // Text_money is empty until the first refresh, shortly before 0.55 s. A later change to
        // money shows only after the next refresh.
        Assert.Equal("", Label("Text_money"));
        Wait(0.55f);
        Assert.Equal("500", Label("Text_speed"));
        Assert.Equal("50", Label("_speed"));
        Assert.Equal("0", Label("Text_money"));
        // Locker1 shows for unbought map 1, while Locker2 is hidden for map 2, which was bought.
        // Both left arrows are hidden at the first item.
        Assert.True(Shown("Locker1"));
        Assert.False(Shown("Locker2"));
        Assert.False(Shown("arrowLeft"));
        Assert.False(Shown("PrevArrow"));
        PlayerPrefs.SetInt("money", 123);
        Wait(0.55f);
        Assert.Equal("123", Label("Text_money"));
    }

    [Fact]
    public void AmazonFlagGivesMoneyOnEveryMenuLoad()
    {
        PlayerPrefs.SetInt("amazon", 1);
        Load(0);
        // With this flag set, every menu load sets money to 100000, overwriting the 5.
        Assert.Equal(100000, Pref("money"));
        PlayerPrefs.SetInt("money", 5);
        Load(0);
        Assert.Equal(100000, Pref("money"));
    }

    [Fact]
    public void ShowroomStepsThroughTheCars()
    {
        Load(0);
        Do("MenuManager.SpawnCar");
        Wait(3);
        Transform car = Obj("Car0(Clone)").transform, cylinder = Obj("Cylinder(Clone)").transform;
        // After 3 s the car has turned to about 90 degrees, with the cylinder turned the same.
        Assert.InRange(car.rotation.eulerAngles.y, 80, 100);
        Assert.Equal(car.rotation.eulerAngles.y, cylinder.rotation.eulerAngles.y, 3);
        Do("MenuManager.Next");
        Assert.Null(Obj("Car0(Clone)"));
        Assert.NotNull(Obj("Car1(Clone)"));
        // Car1 is unbought: speed 60, the lock panel with a cost of 3000, the grade panel and
        // btn_next hidden, and the left arrow shown.
        Assert.Equal("60", Label("_speed"));
        Assert.True(Shown("LockPanel"));
        Assert.Equal("3000", Label("CarCost"));
        Assert.False(Shown("GradePanel"));
        Assert.False(Shown("btn_next"));
        Assert.True(Shown("arrowLeft"));
        Do("MenuManager.Next");
        Do("MenuManager.Next");
        Do("MenuManager.Next");
        // Car3 is the last car, so the right arrow hides. Prev brings it back, and DestroyCar
        // removes both the car and the cylinder.
        Assert.NotNull(Obj("Car3(Clone)"));
        Assert.False(Shown("arrowRight"));
        Do("MenuManager.Prev");
        Assert.True(Shown("arrowRight"));
        Do("MenuManager.DestroyCar");
        Assert.Null(Obj("Car2(Clone)"));
        Assert.Null(Obj("Cylinder(Clone)"));
    }

    [Fact]
    public void BuyingACarTakesItsPriceAndSelectsItOnlyWithEnoughMoney()
    {
        PlayerPrefs.SetInt("money", 5000);
        Load(0);
        Do("MenuManager.SpawnCar");
        Do("MenuManager.Next");
        Do("MenuManager.Next");
        Do("MenuManager.BuyACar");
        // Car 2 costs more than 5000, so the purchase is refused and nothing changes.
        Assert.Equal(5000, Pref("money"));
        Assert.Equal(0, Pref("BoughtCar2"));
        Assert.Equal(0, Pref("currCar"));
        Assert.True(Shown("LockPanel"));
        Do("MenuManager.Prev");
        Do("MenuManager.BuyACar");
        // Car 1 at 3000 leaves 2000 and is marked bought, selected and unlocked.
        Assert.Equal(2000, Pref("money"));
        Assert.Equal(1, Pref("BoughtCar1"));
        Assert.Equal(1, Pref("currCar"));
        Assert.False(Shown("LockPanel"));
        Assert.True(Shown("GradePanel"));
        Assert.True(Shown("btn_next"));
    }

    [Theory]
    [InlineData("SpeedUpGrade", "MaxSpeedCar0", "GraidCountSpeed0", "_speed", "btn_SpeedUpGrade", 50, 10, 5)]
    [InlineData("HealthUpGrade", "Health0", "GraidCountHealth0", "_hp", "btn_HealthUpGrade", 100, 10, 5)]
    [InlineData("DamageUpGrade", "Damage0", "GraidCountDamage0", "_damage", "btn_DamageUpGrade", 20, 100, 5)]
    [InlineData("AccelerationUpGrade", "AccelerationCar0", "GraidCountAcceleration0", "_acceleration", "btn_AccelerationUpGrade", 3, 100, 1)]
    [InlineData("HandlingUpGrade", "HandlingCar0", "GraidCountHandling0", "_handleability", "btn_HandlingUpGrade", 10, 100, 1)]
    [InlineData("PrestigeUpGrade", "PrestigeCar0", "GraidCountPrestige0", "_prestige", "btn_PrestigeUpGrade", 1, 100, 1)]
    public void AnUpgradeCostsItsPriceUpToFiveTimes(string method, string stat, string counter, string label, string button, int value, int rate, int step)
    {
        PlayerPrefs.SetInt("money", 1000000);
        Load(0);
        int money = 1000000;
        for (int i = 0; i < 5; i++)
        {
            Do("MenuManager." + method);
            // The i-th purchase costs (value + i·step)·rate and raises the stat by step. For speed
            // that is 500, 550, 600, 650 and 700.
            money -= (value + i * step) * rate;
            Assert.Equal(money, Pref("money"));
            Assert.Equal(value + (i + 1) * step, Pref(stat));
            Assert.Equal(i + 1, Pref(counter));
        }
        // After five, the label reads "(max)". ShowPowerleveling then hides the button, and a
        // sixth call changes nothing.
        Assert.Equal(Pref(stat) + "(max)", Label(label));
        Assert.True(Shown(button));
        Do("MenuManager.ShowPowerleveling");
        Assert.False(Shown(button));
        Do("MenuManager." + method);
        Assert.Equal(money, Pref("money"));
        Assert.Equal(5, Pref(counter));
    }

    [Fact]
    public void AnUpgradeTooDearIsRefused()
    {
        PlayerPrefs.SetInt("money", 499);
        Load(0);
        Do("MenuManager.SpeedUpGrade");
        // A speed upgrade costs 500, one more than the 499 held, so money, stat and counter stay
        // as they were.
        Assert.Equal(499, Pref("money"));
        Assert.Equal(50, Pref("MaxSpeedCar0"));
        Assert.Equal(0, Pref("GraidCountSpeed0"));
    }

    [Fact]
    public void UpgradesShowAnInterstitialAtMostOnceIn120Seconds()
    {
        PlayerPrefs.SetInt("money", 1000000);
        Load(0);
        int before = Logged("Show ADS");
        Do("MenuManager.PrestigeUpGrade");
        Do("MenuManager.PrestigeUpGrade");
        // Two upgrades in a row log one ad. Another upgrade 119 s later logs none, and one at 120
        // s logs the next.
        Assert.Equal(before + 1, Logged("Show ADS"));
        Wait(119);
        Do("MenuManager.PrestigeUpGrade");
        Assert.Equal(before + 1, Logged("Show ADS"));
        Wait(1);
        Do("MenuManager.PrestigeUpGrade");
        Assert.Equal(before + 2, Logged("Show ADS"));
    }

    [Fact]
    public void BuyingAMapTakesItsPriceOnlyWithEnoughMoney()
    {
        PlayerPrefs.SetInt("money", 25000);
        Load(0);
        Do("MenuManager.BuyAMap 2");
        // Map 2 costs 20000, taking 25000 to 5000. Map 1 then costs more than the 5000 left, so it
        // stays unbought with its buy button shown.
        Assert.Equal(5000, Pref("money"));
        Assert.Equal(1, Pref("BoughtMap2"));
        Assert.False(Shown("BuyMap2"));
        Do("MenuManager.BuyAMap 1");
        Assert.Equal(5000, Pref("money"));
        Assert.Equal(0, Pref("BoughtMap1"));
        Assert.True(Shown("BuyMap1"));
    }

    [Fact]
    public void MapPreviewsStepThroughTheFourMaps()
    {
        Load(0);
        Do("MenuManager.MapSwitcher 1");
        // An argument of 1 steps forward and 0 steps back over Map0 to Map3, and the arrow at each
        // end hides.
        Assert.True(Shown("Map1"));
        Assert.False(Shown("Map0"));
        Assert.True(Shown("PrevArrow"));
        Do("MenuManager.MapSwitcher 1");
        Do("MenuManager.MapSwitcher 1");
        Do("MenuManager.MapSwitcher 1");
        Assert.True(Shown("Map3"));
        Assert.False(Shown("NextArrow"));
        Do("MenuManager.MapSwitcher 0");
        Assert.True(Shown("Map2"));
        Assert.False(Shown("Map3"));
        Assert.True(Shown("NextArrow"));
    }

    [Fact]
    public void SetMapStartsARunOnABoughtMapOnly()
    {
        Load(0);
        Do("MenuManager.GameMode 3");
        Do("MenuManager.GameRegime 2");
        Assert.Equal(3, Pref("GameMode"));
        Assert.Equal(2, Pref("GameRegime"));
        // Map 1 is unbought, so the scene stays on the menu and nothing is logged. Map 2 is
        // bought, so currmap is stored, the event is logged and the game scene loads.
        Do("MenuManager.SetMap 1");
        Assert.NotNull(Obj("MenuManager"));
        Assert.Equal(0, Logged("Tap Play Game"));
        PlayerPrefs.SetInt("BoughtMap2", 1);
        Do("MenuManager.SetMap 2");
        Assert.Equal(2, Pref("currmap"));
        Assert.Equal(1, Logged("Flurry event: Tap Play Game"));
        Assert.NotNull(Obj("GameManager"));
        Assert.Null(Obj("MenuManager"));
    }

    [Fact]
    public void StartGameLoadsTheGame()
    {
        Load(0);
        Do("startGame.START");
        Assert.NotNull(Obj("GameManager"));
    }

    [Fact]
    public void RecordLabelsShowOnlyInRegimeTwoForBoughtMaps()
    {
        PlayerPrefs.SetInt("GameRegime", 2);
        PlayerPrefs.SetInt("BoughtMap0", 1);
        PlayerPrefs.SetInt("BoughtMap2", 1);
        PlayerPrefs.SetInt("maxdistance2", 1200);
        Load(0);
        // In regime 2 a bought map shows its record and a goal 100 past it, or 1000 when it has
        // none. Unbought map 1 has its label off.
        Assert.Equal("Covered Distacne: 0\nNext Distance: 1000", Label("Record0"));
        Do("MenuManager.MapSwitcher 1");
        Assert.False(Obj("Record1").GetComponent<Text>().enabled);
        Do("MenuManager.MapSwitcher 1");
        Assert.Equal("Covered Distacne: 1200\nNext Distance: 1300", Label("Record2"));
        // Leaving regime 2 turns map 2's label off when the previews next switch to it.
        Do("MenuManager.GameRegime 0");
        Do("MenuManager.MapSwitcher 0");
        Do("MenuManager.MapSwitcher 1");
        Assert.False(Obj("Record2").GetComponent<Text>().enabled);
    }

    [Fact]
    public void CloseQuits()
    {
        Load(0);
        Do("MenuManager.Close");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ChannelLinksAreHandedToTheSystem()
    {
        Load(0);
        Do("MenuManager.Click_YoutubeButton");
        Do("btn_YouTube.OpenUrlYouTube");
        // Each button passes its link to OpenURL once.
        Assert.Equal(1, Logged("OpenURL https://www.youtube.com/channel/YOUR_CHANNEL_ID?sub_confirmation=1"));
        Assert.Equal(1, Logged("OpenURL https://www.youtube.com/channel/UC0000000000000000000000?sub_confirmation=1"));
    }

    [Fact]
    public void ShowHideButtonsFollowItsMenus()
    {
        Load(0);
        Assert.False(Shown("btn_Close"));
        Do("ShopMenu.SetActive true");
        // btn_Close and btn_Back follow ShopMenu's active state.
        Assert.True(Shown("btn_Close") && Shown("btn_Back"));
        Do("ShopMenu.SetActive false");
        Assert.False(Shown("btn_Close") || Shown("btn_Back"));
    }

    [Fact]
    public void ResizerFitsButtonsToTheScreenAspect()
    {
        Load(0);
        Transform youTube = Obj("btn_YouTube").transform;
        Assert.Equal(400, youTube.position.x, 3);
        youTube.position = new Vector3(0, 200, 0);
        Do("press U");
        // Pressing U puts the moved YouTube button back at x 400 and places btn_Quit at −400.
        Assert.Equal(400, youTube.position.x, 3);
        Assert.Equal(-400, Obj("btn_Quit").transform.position.x, 3);
    }
}
