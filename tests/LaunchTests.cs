using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchWritesDefaultsFillsTheBarAndOpensTheGame()
    {
        Play.Launch();
        GameHost.Launch(1);
        Assert.Contains("ProgressSlider=0.00", GameHost.Screen());
        var halfway = GameHost.Do("wait 0.5");
        Assert.Matches("ProgressSlider=0\\.[1-9]", halfway);
        Assert.Contains("Fader=fader@0.00", halfway);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerIndex"));
        Assert.Equal(1, PlayerPrefs.GetInt("Player1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Player3"));
        Assert.Equal("Gamed", PlayerPrefs.GetString("Gamed"));
        Assert.True(ISingleton<UnityAds>.Instance.RewardAdsIsReady());
        var game = GameHost.Do("wait 2");
        Assert.Contains("HUD: Score=\"0\"", game);
        Assert.DoesNotContain("ProgressSlider", game);
    }

    [Fact]
    public void LaterLaunchKeepsTheSaves()
    {
        Play.Launch();
        PlayerPrefs.SetInt("CoinNum", 150);
        var screen = Play.Launch(keepSaves: true);
        Assert.Contains("Coin=\"150\"", screen);
    }
}
