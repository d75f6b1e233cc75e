/*
 * Tests enemy spawning and speed, and what an enemy touch does: a death that flashes, shakes the
 * camera and leads to Continue or Finish, unless a shield absorbs it.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void OnceScoredEnemiesFlyAcrossAndCountAsDodged()
    {
        Play.Launch();
        Assert.Null(Play.Find<Enemy>());
        Play.Do("wait 4");
        // Before any score no enemy comes, even after four seconds.
        Assert.Null(Play.Find<Enemy>());
        Play.TakeCoin();
        for (int i = 0; i < 200 && Play.Find<Enemy>() == null; i++) Engine.Step();
        var enemy = Play.Find<Enemy>();
        Assert.NotNull(enemy);
        var start = enemy.transform.position;
        // The enemy starts more than 2.25 units out on x or y, off the board.
        Assert.True(Mathf.Abs(start.x) > 2.25f || Mathf.Abs(start.y) > 2.25f);
        for (int i = 0; i < 200 && enemy; i++) Engine.Step();
        Assert.False(enemy);
        // An enemy that leaves without touching the player adds one to EnemyNum.
        Assert.Equal(1, PlayerPrefs.GetInt("EnemyNum"));
        Assert.Contains("HUD:", GameHost.Screen());
    }

    [Fact]
    public void EachEnemyCrossesAtTheSpeedOfItsMoment()
    {
        Play.Launch();
        var gm = GameManager.Instance;
        float Moved()
        {
            // The fixed seed makes both spawns start alike, so only the speed differs between the
            // two runs.
            Random.InitState(5);
            gm.GenerateEnemy();
            var enemy = Play.Find<Enemy>();
            var start = enemy.transform.position;
            Engine.Run(0.2f);
            float moved = Vector3.Distance(start, enemy.transform.position);
            // Destroy takes effect at the end of the frame, so one step clears the enemy before
            // the next Find.
            Object.Destroy(enemy);
            Engine.Step();
            return moved;
        }
        float slow = Moved();
        gm.EnemyMoveSpeed *= 2;
        Assert.Equal(2 * slow, Moved(), 2);
    }

    [Fact]
    public void AnEnemyTouchKillsFlashesShakesClearsItemsAndOffersToContinue()
    {
        Play.Launch();
        var gm = GameManager.Instance;
        var coin = Play.Find<Coin>();
        Play.Spawn(gm.Enemys[0].enemy[0], 0, 0);
        var screen = Play.Do("wait 0");
        Assert.Contains("Flash: Flash=flash", screen);
        Assert.Contains("Sound: Death 1", screen);
        Assert.Equal('.', Play.At(screen, 0, 0));
        Assert.False(coin);
        Assert.False(ISingleton<PlayerStatus>.Instance.dieBecauseBoom);
        // The camera rests at (0,0,-10), so being off that point means it is shaking.
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        screen = Play.Do("wait 0.5");
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.Contains("Continue:", screen);
        Assert.DoesNotContain("Flash:", screen);
        Assert.Equal(1, gm.PlayerDieTimes);
    }

    [Fact]
    public void AShieldAbsorbsOneDeathAndTheLastDeathFinishes()
    {
        Play.Launch();
        ISingleton<PlayerStatus>.Instance.AddStatus(Buff.Shield);
        var screen = Play.Die();
        Assert.Contains("HUD:", screen);
        Assert.Equal('P', Play.At(screen, 0, 0));
        Assert.False(ISingleton<PlayerStatus>.Instance.IsProtected);
        // With PlayerDieTimes set to 1, the next death goes to Finish with no Continue.
        GameManager.Instance.PlayerDieTimes = 1;
        screen = Play.Die();
        Assert.Contains("Finish:", screen);
        Assert.DoesNotContain("Continue:", screen);
    }
}
