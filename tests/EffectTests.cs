/*
 * Checks the sound toggle, the countdown shown after a death and the coin animations by stepping
 * the engine and reading both the screen and Unity state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectTests
{
    [Fact]
    public void TheSoundButtonSwitchesSpritesSavesAndSetsTheVolume()
    {
        Play.Launch();
        var screen = Play.Do("tap Button_Sound");
        Assert.Contains("[Button_Sound:SoundOff]", screen);
        Assert.Equal("SoundOffPress", AudioManager.Instance.Sound.GetComponent<UnityEngine.UI.Button>().spriteState.pressedSprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        // Turning sound off saves Sound=0 and mutes AudioListener, and the jar sound that follows
        // reports volume 0.
        Assert.Equal(0, AudioListener.volume);
        Play.Spawn(ItemManager.Instance.Jar, 0, 1);
        Assert.Contains("Sound: Jar 0", Play.Do("up"));
        screen = Play.Do("tap Button_Sound");
        Assert.Contains("[Button_Sound:SoundOn]", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void TheCountdownCountsFromThreeToZeroOnEachEnableThenHides()
    {
        Play.Launch();
        Play.Die();
        var countdown = GameObject.Find("Countdown");
        for (int run = 0; run < 2; run++)
        {
            // The time scale is lowered to 0.5 on each run to check that the countdown puts it
            // back to 1 when it ends.
            Time.timeScale = 0.5f;
            var shown = new List<string>();
            // Records each new text while the countdown is active, for up to 600 frames, then
            // re-enables it to see it count from three again.
            for (int i = 0; i < 600 && countdown.activeSelf; i++, Engine.Step())
            {
                var text = countdown.GetComponent<UnityEngine.UI.Text>().text;
                if (shown.Count == 0 || shown[shown.Count - 1] != text) shown.Add(text);
            }
            Assert.Equal(new[] { "3", "2", "1", "0" }, shown);
            Assert.Equal(1, Time.timeScale);
            countdown.SetActive(true);
        }
    }

    [Fact]
    public void CoinsTurnAndTheirEffectEndsAtEightyPercent()
    {
        Play.Launch();
        var coin = Play.Find<Coin>();
        float angle = coin.transform.localEulerAngles.z;
        Engine.Run(1);
        // A coin turns 90 degrees a second, checked to one decimal place.
        Assert.Equal(angle + 90, coin.transform.localEulerAngles.z, 1);
        Play.TakeCoin();
        var effect = Play.Find<CoinEffects>();
        Assert.NotNull(effect);
        Engine.Run(0.4f);
        // The pickup effect is still alive at 0.4 seconds and gone by 0.9.
        Assert.True(effect);
        Engine.Run(0.5f);
        Assert.False(effect);
    }
}
