/*
 * Tests the death screens: Continue with a revive paid by coins or by a video; Finish with its
 * automatic hero purchase and its coin video; the timing of the interstitial ad; and the
 * reward-video handlers. PlayerDieTimes is set before a death to choose which screen and buttons
 * appear.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void ReviveCostsHundredCoinsAndWithFewerTheNoticeShowsThenHides()
    {
        Play.Launch(saves: "CoinNum=150");
        GameManager.Instance.PlayerDieTimes = 3;
        Play.Die();
        // The revive takes 100 of the 150 coins and returns the player to the centre cell.
        var screen = Play.Do("tap Button_Revive");
        Assert.Contains("HUD: Score=\"0\" BestScore=\"0\" Coin=\"50\"", screen);
        Assert.DoesNotContain("Continue:", screen);
        Assert.Equal('P', Play.At(Play.Do("wait 0.5"), 0, 0));
        Assert.Equal(50, PlayerPrefs.GetInt("CoinNum"));
        Play.Die();
        // With only 50 coins the revive is refused: a notice shows for under 1.5 seconds, Continue
        // stays and no coins are taken.
        screen = Play.Do("tap Button_Revive");
        Assert.Contains("Continue:", screen);
        Assert.Contains("Notice:", screen);
        Assert.DoesNotContain("Notice:", Play.Do("wait 1.5"));
        Assert.Equal(50, PlayerPrefs.GetInt("CoinNum"));
    }

    [Fact]
    public void AVideoRevivesOnceUntilTheNextFinish()
    {
        Play.Launch();
        GameManager.Instance.PlayerDieTimes = 4;
        Assert.Contains("[Button_WatchAd", Play.Die());
        var screen = Play.Do("tap Button_WatchAd");
        Assert.Contains("HUD:", screen);
        Assert.Equal('P', Play.At(screen, 0, 0));
        // Only one video revive per run: the next death offers none until a Finish and a restart.
        screen = Play.Die();
        Assert.Contains("Continue:", screen);
        Assert.DoesNotContain("Button_WatchAd", screen);
        Play.Do("tap Button_No", "tap Button_Restart");
        Assert.Contains("[Button_WatchAd", Play.Die());
    }

    [Fact]
    public void DecliningShowsTheInterstitialFirstThenEveryIntervalPlusOne()
    {
        Play.Launch();
        var ads = ISingleton<AdmobAds>.Instance;
        int shown = 0;
        var finish = ads.callBack;
        // Wraps the ad's finish callback to count showings while still doing its original work.
        ads.callBack = () => { shown++; finish(); };
        Play.Die();
        var screen = Play.Do("tap Button_No");
        Assert.Contains("Finish: Score=\"0\" BestScore=\"0\" Coin=\"0\"", screen);
        Assert.DoesNotContain("Continue:", screen);
        Assert.Equal(1, shown);
        var shows = new System.Collections.Generic.List<int> { 1 };
        // Calls CheckAdMob once for each later death; with showings at deaths 1, 6 and 11, the
        // interstitial comes every fifth death after the first.
        for (int death = 2; death <= 11; death++)
        {
            int before = shown;
            GameManager.Instance.CheckAdMob();
            if (shown > before) shows.Add(death);
        }
        Assert.Equal(new[] { 1, 6, 11 }, shows);
    }

    [Fact]
    public void FinishBuysARandomLockedHeroWithTwoHundredCoins()
    {
        Play.Launch(saves: "CoinNum=450 BestScore=9.0");
        GameManager.Instance.PlayerDieTimes = 1;
        var screen = Play.Die();
        // At Finish, 450 coins buy a random locked hero for 200, leaving 250, and that hero
        // becomes the selected one.
        Assert.Contains("Finish: Score=\"0\" BestScore=\"9\" Coin=\"250\"", screen);
        int hero = PlayerPrefs.GetInt("PlayerIndex");
        Assert.InRange(hero, 2, 3);
        Assert.Equal(1, PlayerPrefs.GetInt("Player" + hero));
        Assert.Equal(250, PlayerPrefs.GetInt("CoinNum"));
        Assert.Contains("UnLock: ch_02=Hero" + hero, screen);
        Assert.Contains("PlayerImage=Hero" + hero, screen);
        Assert.DoesNotContain("Button_WatchAdCoins", screen);
        Assert.DoesNotContain("UnLock:", Play.Do("tap UnLock/Button_Close"));
        GameManager.Instance.WatchAdsGetCoin();
        Assert.Equal(270, PlayerPrefs.GetInt("CoinNum"));
        // Role_(5 - hero) is the other locked hero, 2 for 3 and 3 for 2; buying it leaves 270 -
        // 200 = 70, and a 10-coin pickup then makes 80.
        Play.Do("tap Button_Shop", "tap Role_" + (5 - hero));
        GameManager.Instance.PlayerPickUpCoin(10);
        Assert.Equal(80, PlayerPrefs.GetInt("CoinNum"));
    }

    [Fact]
    public void TheVideoForCoinsShowsAtTheListedDeathsAndAddsTwentyUpTo999()
    {
        Play.Launch(saves: "CoinNum=150");
        GameManager.Instance.PlayerDieTimes = 1;
        // The first Finish offers no coin video; the second, after a restart, does.
        Assert.DoesNotContain("Button_WatchAdCoins", Play.Die());
        Play.Do("tap Button_Restart");
        GameManager.Instance.PlayerDieTimes = 1;
        var screen = Play.Die();
        Assert.Contains("[Button_WatchAdCoins", screen);
        screen = Play.Do("tap Button_WatchAdCoins");
        Assert.Contains("Finish: Score=\"0\" BestScore=\"0\" Coin=\"170\"", screen);
        Assert.DoesNotContain("Button_WatchAdCoins", screen);
        PlayerPrefs.SetInt("CoinNum", 990);
        GameManager.Instance.WatchAdsGetCoin();
        // 990 + 20 is capped at 999.
        Assert.Equal(999, PlayerPrefs.GetInt("CoinNum"));
    }

    [Fact]
    public void RewardVideoResultsReachTheirHandlers()
    {
        Play.Launch();
        var ads = ISingleton<UnityAds>.Instance;
        Assert.True(ads.RewardAdsIsReady());
        string heard = "";
        ads.unityAdsRewardFinished = () => heard += "finished ";
        ads.unityAdsRewardSkipped = () => heard += "skipped ";
        ads.unityAdsRewardFailed = () => heard += "failed ";
        // Reflection reaches the private HandleShowResult to deliver the skipped and failed
        // results after the finished one from ShowRewardAds.
        ads.ShowRewardAds();
        var handle = typeof(UnityAds).GetMethod("HandleShowResult", BindingFlags.NonPublic | BindingFlags.Instance);
        handle.Invoke(ads, new object[] { UnityEngine.Advertisements.ShowResult.Skipped });
        handle.Invoke(ads, new object[] { UnityEngine.Advertisements.ShowResult.Failed });
        Assert.Equal("finished skipped failed ", heard);
    }
}
