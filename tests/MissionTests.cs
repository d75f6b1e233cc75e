/*
 * Tests the four missions, grouped in tiers. Opening the list pauses the game. A met mission shows
 * a checked button, and claiming it adds the reward to score and to saved coins. Claiming all four
 * moves to the next tier. A strip on the HUD shows missions before the first move, or when one is
 * completed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests
{
    /// <summary>
    /// Saved totals that meet all four tier-1 missions, as the claims in the test that uses them
    /// show.
    /// </summary>
    const string Tier1Done = "CoinNum=10 JarNum=20 EnemyNum=50 BoomNum=5";

    [Fact]
    public void TheMissionsPausePayAClaimOnceAndCloseToResume()
    {
        Play.Launch(saves: "CoinNum=12");
        var screen = Play.Do("tap Button_Task");
        Assert.Equal(0, Time.timeScale);
        // 12 saved coins meet Task_1's target of 10, so its button is checked; with no bombs yet,
        // Task_4 stays unchecked.
        Assert.Contains("Missions: grid/Task_1/Describe=\"游戏中累计获得 10 分\" grid/Task_1/Reward/Text=\"10\" [grid/Task_1/Button_Receive:checked]", screen);
        Assert.Contains("grid/Task_4/Describe=\"游戏中累计躲避 5 个炸弹\" grid/Task_4/Reward/Text=\"20\" [grid/Task_4/Button_Receive:unchecked]", screen);
        screen = Play.Do("tap Task_4/Button_Receive");
        Assert.Contains("Score=\"0\"", screen);
        screen = Play.Do("tap Task_1/Button_Receive");
        // Task_1's reward of 10 goes to the score and to the coins, 12 + 10 = 22, and the claimed
        // row leaves the list.
        Assert.Contains("HUD: Score=\"10\" BestScore=\"10\" Coin=\"22\"", screen);
        Assert.DoesNotContain("Task_1", screen);
        Assert.Contains("no button Task_1/Button_Receive", Play.Do("tap Task_1/Button_Receive"));
        Assert.Equal(22, PlayerPrefs.GetInt("CoinNum"));
        screen = Play.Do("tap Missions/Button_Close");
        Assert.DoesNotContain("Missions:", screen);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ClaimingAllFourShowsTheNextTier()
    {
        Play.Launch(saves: Tier1Done);
        GameManager.Instance.PlayerDieTimes = 1;
        Play.Die();
        Play.Do("tap Button_Missions");
        var screen = Play.Do("tap Task_1/Button_Receive", "tap Task_2/Button_Receive", "tap Task_3/Button_Receive", "tap Task_4/Button_Receive");
        Assert.Contains("grid/Task_1/Describe=\"游戏中累计获得 50 分\" grid/Task_1/Reward/Text=\"30\" [grid/Task_1/Button_Receive:unchecked]", screen);
        // The four rewards total 55, so the score is 55 and the coins 10 + 55 = 65.
        Assert.Contains("Finish: Score=\"55\" BestScore=\"55\" Coin=\"65\"", screen);
    }

    [Fact]
    public void TheNextTierCountsOnFromProgressMadeInTheSameGame()
    {
        Play.Launch(saves: "CoinNum=110 JarNum=18 EnemyNum=50 BoomNum=5");
        var items = ItemManager.Instance;
        items.weightList = new List<int> { 0, 0, 0, 100 };
        Play.Spawn(items.Jar, 0, 1);
        Play.Spawn(items.Jar, 1, 0);
        // With all weight on the fourth entry the two jars break into nothing, taking JarNum from
        // 18 to 20; the later revive is paid from the 110 saved coins.
        Play.Do("up", "right");
        Play.Die();
        Play.Do("wait 1", "tap Button_Revive", "tap Button_Task", "tap Task_1/Button_Receive", "tap Task_2/Button_Receive", "tap Task_3/Button_Receive", "tap Task_4/Button_Receive", "tap Missions/Button_Close");
        // Tier 2 counts on from the jars broken in tier 1 in this game.
        Play.Spawn(items.Jar, 0, 1);
        Play.Do("up");
        // 18 saved, plus 2 broken in tier 1 and 1 in tier 2, makes 21.
        Assert.Equal(21, PlayerPrefs.GetInt("JarNum"));
    }

    [Fact]
    public void ANewGameShowsTheFirstTierNotAllClaimed()
    {
        string claimed = " CoinNum1result=1 JarNum1result=1 EnemyNum1result=1 BoomNum1result=1 CoinNum2result=1 JarNum2result=1 EnemyNum2result=1 BoomNum2result=1";
        // The result keys mark tiers 1 and 2 as claimed, so the missions open at level 3.
        Play.Launch(saves: "CoinNum=50 JarNum=40 EnemyNum=100 BoomNum=10" + claimed);
        Assert.Equal(3, ISingleton<MissionManager>.Instance.CurMissionDict[Idenity.Coin].level);
        var screen = Play.Do("tap Button_Task");
        Assert.Contains("grid/Task_1/Describe=\"游戏中累计获得 100 分\"", screen);
        Assert.Contains("grid/Task_4/Describe=\"游戏中累计躲避 20 个炸弹\"", screen);
    }

    [Fact]
    public void TheStripCyclesTheMissionsUntilTheFirstMove()
    {
        var screen = Play.Launch();
        Assert.Contains("HudMission/Describe=\"游戏中累计获得 10 分\" HudMission/Reward/Text=\"10\"", screen);
        Assert.DoesNotContain("Image_hint", screen);
        screen = Play.Do("wait 1.25");
        Assert.Contains("HudMission/Describe=\"游戏中累计砸碎 20 个罐子\" HudMission/Reward/Text=\"10\"", screen);
        Assert.DoesNotContain("HudMission", Play.Do("up"));
        Assert.DoesNotContain("HudMission", Play.Do("wait 2"));
    }

    [Fact]
    public void AMissionCompletedInPlayShowsOnTheStripWithTheHint()
    {
        Play.Launch(saves: "CoinNum=9");
        // A first move ends the cycling strip, so the strip seen after the tenth coin comes from
        // the completed mission.
        Play.Do("down");
        var screen = Play.TakeCoin();
        Assert.Contains("HudMission/Describe=\"游戏中累计获得 10 分\" HudMission/Reward/Text=\"10\" [HudMission/Button_Task:task] HudMission/Image_hint=hint", screen);
        Assert.DoesNotContain("HudMission", Play.Do("wait 1.5"));
    }
}
