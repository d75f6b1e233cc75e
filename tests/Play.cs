using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host, as a player does, with saves of the tests' own.</summary>
static class Play
{
    /// <summary>
    /// A first launch, then with saves such as "CoinNum=150 BestScore=7.0" a second one on them;
    /// returns the screen once the Game scene runs.
    /// </summary>
    public static string Launch(int seed = 1, string saves = null)
    {
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(prefs);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        Start(seed);
        if (saves == null) return GameHost.Screen();
        foreach (var pair in saves.Split(' ').Select(s => s.Split('=')))
            if (pair[1].Contains('.')) PlayerPrefs.SetFloat(pair[0], float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture));
            else PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
        return Start(seed);
    }

    static string Start(int seed)
    {
        foreach (var t in typeof(GameManager).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(ISingleton<>)))
            t.BaseType.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameHost.Launch(seed);
        Engine.Run(2.5f);
        return GameHost.Screen();
    }

    public static string Do(params string[] commands)
    {
        string screen = "";
        foreach (var command in commands) screen = GameHost.Do(command);
        return screen;
    }

    /// <summary>Swipes the player to a cell, across first, then up or down.</summary>
    public static string Walk(int col, int row)
    {
        var p = PlayerController.Instance;
        string screen = GameHost.Screen();
        while (p.GridX != col) screen = Do(p.GridX < col ? "right" : "left");
        while (p.GridY != row) screen = Do(p.GridY < row ? "up" : "down");
        return screen;
    }

    public static GameObject Spawn(GameObject prefab, int col, int row) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(col * Scenes.Cell, row * Scenes.Cell, 5), Quaternion.identity);

    public static GameObject[] All<T>() => Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<T>() != null).ToArray();
    public static GameObject Find<T>() => All<T>().FirstOrDefault();

    public static (int col, int row) Cell(GameObject o) =>
        ((int)Math.Round(o.transform.position.x / Scenes.Cell), (int)Math.Round(o.transform.position.y / Scenes.Cell));

    /// <summary>The board's letter at a cell of a printed screen.</summary>
    public static char At(string screen, int col, int row) =>
        screen.Split('\n').Where(l => l.Length == 6 && l[0] == ' ').ElementAt(1 - row)[2 * col + 3];

    /// <summary>An enemy appears on the player; returns the screen a second later.</summary>
    public static string Die()
    {
        Spawn(GameManager.Instance.Enemys[0].enemy[0], PlayerController.Instance.GridX, PlayerController.Instance.GridY);
        return Do("wait 0.75");
    }

    /// <summary>Picks up the coin on the board.</summary>
    public static string TakeCoin()
    {
        var (col, row) = Cell(Find<Coin>());
        return Walk(col, row);
    }
}
