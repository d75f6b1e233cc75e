using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host, as a player does, with saves of the test's own.</summary>
static class Play
{
    /// <summary>A launch; fresh saves unless keepSaves. Returns the screen once the Game scene runs.</summary>
    public static string Launch(int seed = 1, bool keepSaves = false)
    {
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        if (!keepSaves) File.Delete(prefs);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        foreach (var t in typeof(GameManager).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(ISingleton<>)))
            t.BaseType.GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        GameHost.Launch(seed);
        Engine.Run(2.5f);
        return GameHost.Screen();
    }

    public static string Do(params string[] commands) => commands.Select(GameHost.Do).Last();

    public static GameObject Spawn(GameObject prefab, int col, int row) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(col * Scenes.Cell, row * Scenes.Cell, 5), Quaternion.identity);
}
