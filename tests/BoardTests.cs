/*
 * Each test drives the 3-by-3 board the way a player would, checking swipes, coin pickup, item
 * spawning, jars, boxes, bombs and ice shields. Play.Launch first deletes the prefs file and
 * clears every ISingleton instance, so each test starts from the same state. Play.Do then sends
 * swipe or "wait" commands and returns only the last printed screen. Results are read from that
 * screen through Play.At, whose rows 1, 0 and -1 are the board's three lines, or straight from
 * PlayerPrefs, GameManager, ItemManager and the singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardTests
{
    [Fact]
    public void SwipesMoveOneCellAndWallsBlock()
    {
        Play.Launch();
        var screen = Play.Do("up");
        Assert.Equal('P', Play.At(screen, 0, 1));
        Assert.Equal(1, PlayerController.Instance.GridY);
        // From row 1 another up leaves both the drawn 'P' and GridY at 1, since no board line lies
        // above it.
        screen = Play.Do("up");
        Assert.Equal('P', Play.At(screen, 0, 1));
        Assert.Equal(1, PlayerController.Instance.GridY);
        // Left then down goes from (0,1) to (-1,1) to (-1,0).
        screen = Play.Do("left", "down");
        Assert.Equal('P', Play.At(screen, -1, 0));
        Assert.Equal((-1, 0), (PlayerController.Instance.GridX, PlayerController.Instance.GridY));
    }

    [Fact]
    public void PickingUpACoinScoresSavesAndPlacesTheNext()
    {
        Play.Launch();
        // The coin's cell is kept before pickup so the replacement coin can be shown to land
        // elsewhere.
        var coin = Play.Cell(Play.Find<Coin>());
        var screen = Play.TakeCoin();
        // One coin gives one point to score, best score and the saved coin total alike, and the
        // first move has removed the Tips line.
        Assert.Contains("HUD: Score=\"1\" BestScore=\"1\" Coin=\"1\"", screen);
        Assert.Contains("FloatGold: Text=\"+1\"", screen);
        Assert.DoesNotContain("Tips:", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("CoinNum"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("BestScore"));
        Assert.Equal(2.01f, GameManager.Instance.EnemyMoveSpeed, 3);
        Assert.Equal(1, ISingleton<MissionManager>.Instance.CurMissionDict[Idenity.Coin].current);
        var next = Play.Find<Coin>();
        Assert.NotNull(next);
        Assert.NotEqual(coin, Play.Cell(next));
    }

    [Fact]
    public void OnceScoredAnItemAppearsInAFreeCellAndTheNextWaitsForIt()
    {
        Play.Launch();
        var items = ItemManager.Instance;
        // With jar, box and ice chances at zero the item that appears must be a bomb, and a
        // 100-second enemy interval keeps enemies off the board meanwhile.
        items.jarProbability = items.boxProbability = items.iceProbability = 0;
        GameManager.Instance.EnemyIntervalTime = 100;
        Play.TakeCoin();
        Assert.Null(items.go);
        for (int i = 0; i < 250 && items.go == null; i++) Engine.Step();
        var bomb = Play.Find<Bomb>();
        Assert.NotNull(bomb);
        Assert.NotEqual(Play.Cell(bomb), Play.Cell(Play.Find<Coin>()));
        Assert.NotEqual(Play.Cell(bomb), Play.Cell(PlayerController.Instance.gameObject));
        Assert.Equal(items.go, bomb);
        Play.Do("wait 1");
        // A second later the bomb is still the only one, so no second item spawns while items.go
        // holds one.
        Assert.Equal(new[] { bomb }, Play.All<Bomb>());
        // Unity's bool conversion is false for a destroyed object, so this loop waits for a new
        // item after the old bomb has gone.
        for (int i = 0; i < 300 && !(items.go && items.go != bomb); i++) Engine.Step();
        Assert.True(items.go && items.go != bomb);
        Assert.False(bomb);
    }

    [Fact]
    public void AJarGivesItsWeightedItemAndGoes()
    {
        Play.Launch();
        var items = ItemManager.Instance;
        // All weight goes to the second entry, which the test then finds gives Ice.
        items.weightList = new List<int> { 0, 100, 0, 0 };
        var jar = Play.Spawn(items.Jar, 0, 1);
        var screen = Play.Do("up");
        // Swiping into the jar breaks it, but the player stays at (0,0).
        Assert.Equal('P', Play.At(screen, 0, 0));
        Assert.Contains("Sound: Jar 1", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("JarNum"));
        screen = Play.Do("wait 0.3");
        Assert.Equal('I', Play.At(screen, 0, 1));
        Assert.False(jar);
        Assert.Equal(items.go, Play.Find<Ice>());

        // All weight goes to the fourth entry, which leaves the broken jar's cell empty; the ice
        // from the first jar is destroyed so it does not stay on the board.
        items.weightList = new List<int> { 0, 0, 0, 100 };
        Object.Destroy(items.go);
        Play.Spawn(items.Jar, -1, 0);
        screen = Play.Do("left", "wait 0.5");
        Assert.Equal('.', Play.At(screen, -1, 0));
        Assert.Equal(2, PlayerPrefs.GetInt("JarNum"));
    }

    [Fact]
    public void ABoxPaysTwentyAfterItOpens()
    {
        Play.Launch();
        var box = Play.Spawn(ItemManager.Instance.Box, 1, 0);
        var screen = Play.Do("right");
        Assert.Contains("Sound: Box 1", screen);
        // The box opens on the swipe but pays nothing until 0.3 seconds later, when 20 goes to
        // score, best score and coins and completes the coin mission.
        Assert.True(box.GetComponent<Animator>().GetBool("Open"));
        Assert.Contains("Score=\"0\"", screen);
        screen = Play.Do("wait 0.3");
        Assert.Contains("HUD: Score=\"20\" BestScore=\"20\" Coin=\"20\"", screen);
        Assert.True(ISingleton<MissionManager>.Instance.CurMissionDict[Idenity.Coin].complete);
        Assert.Equal('X', Play.At(screen, 1, 0));
        Assert.Equal('.', Play.At(Play.Do("wait 1"), 1, 0));
    }

    [Fact]
    public void ABombExplodesShakesAndCountsAsAvoided()
    {
        Play.Launch();
        var camera = Camera.main.transform.position;
        // At (1,1), diagonal to the player, the blast does not kill the player, as the HUD still
        // on screen afterwards shows.
        Play.Spawn(ItemManager.Instance.Bomb, 1, 1);
        var screen = Play.Do("wait 1");
        Assert.Equal('B', Play.At(screen, 1, 1));
        Assert.NotEqual(Color.white, Play.Find<Bomb>().GetComponent<SpriteRenderer>().color);
        bool shook = false;
        // The camera is sampled over 20 frames, since a shake only shows as some frame where its
        // position differs from the start.
        for (int i = 0; i < 20; i++, Engine.Step()) shook |= !Camera.main.transform.position.Equals(camera);
        Assert.True(shook);
        screen = GameHost.Screen();
        Assert.Equal('*', Play.At(screen, 1, 1));
        Assert.Contains("Sound: Bomb 1", screen);
        screen = Play.Do("wait 1");
        Assert.Equal('.', Play.At(screen, 1, 1));
        Assert.Equal(camera, Camera.main.transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("BoomNum"));
        Assert.Contains("HUD:", screen);

        // A shake that starts while another runs still ends where the first started.
        Play.Spawn(ItemManager.Instance.Bomb, 1, 1);
        // The second bomb appears 0.05 seconds after the first so that the two shakes overlap.
        Engine.Run(0.05f);
        Play.Spawn(ItemManager.Instance.Bomb, -1, 1);
        Play.Do("wait 3");
        Assert.Equal(camera, Camera.main.transform.position);
    }

    [Fact]
    public void AnExplosionKillsThePlayerAndThatBombIsNotCounted()
    {
        Play.Launch();
        Play.Spawn(ItemManager.Instance.Bomb, 0, 1);
        // After 1.3 seconds the bomb at (0,1) is exploding when the player swipes into its cell.
        Play.Do("wait 1.3");
        var screen = Play.Do("up", "wait 1");
        Assert.Contains("Continue:", screen);
        Assert.True(ISingleton<PlayerStatus>.Instance.dieBecauseBoom == false);
        // The bomb that killed the player adds nothing to BoomNum, and the death counts once in
        // PlayerDeadTimes.
        Assert.Equal(0, PlayerPrefs.GetInt("BoomNum"));
        Assert.Equal(1, GameManager.Instance.PlayerDeadTimes);
    }

    [Fact]
    public void IceGivesAShieldThatTwinklesAndExpiresAndUntakenIceMelts()
    {
        Play.Launch();
        var items = ItemManager.Instance;
        Play.Spawn(items.Ice, 0, 1);
        var screen = Play.Do("up");
        Assert.Equal('S', Play.At(screen, 0, 1));
        Assert.True(ISingleton<PlayerStatus>.Instance.IsProtected);
        var melting = Play.Spawn(items.Ice, 1, 0);
        screen = Play.Do("wait 4");
        Assert.Equal('I', Play.At(screen, 1, 0));
        var seen = new HashSet<char>();
        // Eight single-frame screens must show both 'S' and 'P', which is the shield's twinkle
        // before it ends.
        for (int i = 0; i < 8; i++) seen.Add(Play.At(Play.Do("wait 0"), 0, 1));
        Assert.Equal(new HashSet<char> { 'S', 'P' }, seen);
        Assert.False(melting);
        // One more second and the shield has gone.
        screen = Play.Do("wait 1");
        Assert.Equal('P', Play.At(screen, 0, 1));
        Assert.False(ISingleton<PlayerStatus>.Instance.IsProtected);
    }
}
