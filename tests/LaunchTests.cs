/*
 * Tests the loading scene's first-run defaults and the start of a game with and without saves.
 * Play.Launch with saves first launches on a clean prefs file, then writes the given values and
 * launches again on them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchWritesDefaultsFillsTheBarAndOpensTheGame()
    {
        Play.Launch();
        // A second host launch shows the loading bar from zero, with the defaults the first launch
        // wrote already in PlayerPrefs.
        GameHost.Launch(1);
        Assert.Contains("ProgressSlider=0.00", GameHost.Screen());
        var halfway = GameHost.Do("wait 0.5");
        // Halfway through, the bar's first decimal lies between 1 and 9.
        Assert.Matches("ProgressSlider=0\\.[1-9]", halfway);
        Assert.Contains("Fader=fader@0.00", halfway);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("CoinNum"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerIndex"));
        Assert.Equal(1, PlayerPrefs.GetInt("Player1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Player3"));
        Assert.Equal("Gamed", PlayerPrefs.GetString("Gamed"));
        Assert.True(ISingleton<UnityAds>.Instance.RewardAdsIsReady());
        Assert.Equal(0, ISingleton<AdmobAds>.Instance.checkTimes);
        // Two seconds later the Game scene's HUD has replaced the loading bar.
        var game = GameHost.Do("wait 2");
        Assert.Contains("HUD: Score=\"0\"", game);
        Assert.DoesNotContain("ProgressSlider", game);
    }

    [Fact]
    public void LaterLaunchKeepsTheSaves()
    {
        var screen = Play.Launch(saves: "CoinNum=150");
        Assert.Contains("Coin=\"150\"", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("Player1"));
    }

    [Fact]
    public void StartingAGameShowsTheHudTheHeroALevelAndOneCoin()
    {
        // BestScore contains a dot, so Play saves it as a float; PlayerIndex 2 with Player2=1
        // selects the second hero.
        var screen = Play.Launch(saves: "CoinNum=12 BestScore=7.0 PlayerIndex=2 Player2=1");
        Assert.Contains("HUD: Score=\"0\" BestScore=\"7\" Coin=\"12\"", screen);
        Assert.Contains("Tips: Text=", screen);
        Assert.Equal('P', Play.At(screen, 0, 0));
        Assert.Single(Play.All<Coin>());
        Assert.Single(GameObject.FindGameObjectsWithTag("Level"));
        Assert.Equal(2, PlayerController.Instance.GetComponent<Animator>().GetInteger("Player"));
        Assert.True(PlayerController.Instance.GetComponent<Animator>().GetBool("Gaming"));
        Assert.Contains("HudMission/Describe=", screen);
    }

    [Fact]
    public void RestartFromTheFinishScreenStartsANewGame()
    {
        Play.Launch();
        Play.TakeCoin();
        GameManager.Instance.PlayerDieTimes = 1;
        GameManager.Instance.PlayerDie(false);
        Assert.Contains("[Button_Restart", Play.Do("wait 1"));
        var screen = Play.Do("tap Button_Restart");
        // Restart keeps the best score and coins from the last game but resets the score, the
        // board and the level.
        Assert.Contains("HUD: Score=\"0\" BestScore=\"1\" Coin=\"1\"", screen);
        Assert.Equal('P', Play.At(screen, 0, 0));
        Assert.Single(Play.All<Coin>());
        Assert.Single(GameObject.FindGameObjectsWithTag("Level"));
    }
}
