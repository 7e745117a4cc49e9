/*
 * Drives the ad flow through the Play base: each test loads a scene and advances simulated time
 * with Wait or Engine.Frame. It then counts log lines with Logged to learn how many interstitials,
 * reward ads and cross-promotions were shown. The checks cover when interstitials are shown, that
 * an ad leaves Time.timeScale as it found it, and the menu reward ad's payout of 500.
 */
using Heyzap;
using UnityEngine;
using Xunit;

public class AdTests : Play
{
    [Fact]
    public void AdsStartWithAnInterstitialFetchedAndTheTestSuiteOnRequest()
    {
        Engine.LoadScene(0);
        // The flag is set between loading and the first frame, so the single 1/60 s frame that
        // follows already asks for the test suite, and both start-up lines are logged exactly
        // once.
        Object.FindObjectOfType<GBNHZinit>().testAds = true;
        Engine.Frame(1 / 60f);
        Assert.Equal(1, Logged("HEYZAP IS LOADED"));
        Assert.Equal(1, Logged("Heyzap test suite shown"));
        Assert.True(HZInterstitialAd.IsAvailable());
    }

    [Fact]
    public void InterstitialShowsAfterLoadtimeThenEveryUpdatetime()
    {
        Load(0);
        // Wait(0.9) then Wait(0.2) brackets the first show at about 1 s after load. Wait(118) then
        // Wait(2) brackets the next one about 120 s later: 119.1 s still counts one show and 121.1
        // s counts two.
        Wait(0.9f);
        Assert.Equal(0, Logged("interstitial shown (default)"));
        Wait(0.2f);
        Assert.Equal(1, Logged("interstitial shown (default)"));
        Assert.True(HZInterstitialAd.IsAvailable());
        Wait(118);
        Assert.Equal(1, Logged("interstitial shown (default)"));
        Wait(2);
        Assert.Equal(2, Logged("interstitial shown (default)"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void AnAdKeepsAPauseThatWasOn()
    {
        StartRun();
        int shown = Logged("interstitial shown (default)");
        // TimeSetter 0 pauses the game, and the ad must leave timeScale at 0. After TimeSetter 1,
        // the same call must leave it at 1.
        Do("GameManager.TimeSetter 0");
        GBNHZshow.Instance.ShowNow();
        Assert.Equal(shown + 1, Logged("interstitial shown (default)"));
        Assert.Equal(0, Time.timeScale);
        Do("GameManager.TimeSetter 1");
        GBNHZshow.Instance.ShowNow();
        Assert.Equal(shown + 2, Logged("interstitial shown (default)"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RewardAdInTheMenuPays500AndRemovesItself()
    {
        PlayerPrefs.SetInt("money", 40);
        Load(0);
        Do("RewardAd.SetActive true");
        Assert.True(Shown("Spinner"));
        // The payout lands between 1.4 s and 1.6 s: money goes from 40 to 540 and the label
        // follows, while the spinner hides and the RewardAd object is destroyed.
        Wait(1.4f);
        Assert.Equal(40, Pref("money"));
        Wait(0.2f);
        Assert.Equal(540, Pref("money"));
        Assert.Equal("540", Label("Text_money"));
        Assert.False(Shown("Spinner"));
        Assert.Null(Obj("RewardAd"));
        Assert.Equal(1, Logged("incentivized shown"));
    }

    [Fact]
    public void CrossPromotionShowsOnceAfterItsTimer()
    {
        Load(0);
        // With timeScale at 0, the show after 1.1 s of Wait means the cross-promotion timer does
        // not run on scaled time.
        Time.timeScale = 0;
        Wait(1.1f);
        Assert.Equal(1, Logged("interstitial shown (crosspromo)"));
        Assert.True(HZInterstitialAd.IsAvailable("crosspromo"));
        // The show object removes itself after firing, which keeps it to a single show.
        Assert.Null(Obj("GBNHZCrosspromoShow"));
    }
}
