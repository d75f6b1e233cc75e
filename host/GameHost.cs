// Does Unity's part for the game: starts it from the "Loading" scene, runs the frames, turns typed
// commands into swipes, taps and waits, and prints what the screen shows, in place of a renderer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>
    /// Seconds of game time run after every command. At 0.02 s a frame, and with Engine.Run
    /// stopping a millionth short of the end, that is 13 frames.
    /// </summary>
    public const float AfterCommand = 0.25f;

    public static void Launch(int? seed = null)
    {
        // Reset comes first, so the objects, tweens, coroutines and cached PlayerPrefs of an
        // earlier launch are gone before seeding and building. Without a seed, the random
        // generator keeps whatever state it had.
        Engine.Reset();
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Application.runInBackground = true;
        // Registration must come before LoadScene, which looks the builder up by name in
        // Engine.Scenes.
        Scenes.Register();
        Engine.LoadScene("Loading");
    }

    /// <summary>Carries out one command line, runs a quarter second and returns the screen.</summary>
    public static string Do(string line)
    {
        // Splits into at most two words, so the name after tap or the number after wait stays
        // whole. A blank line yields no words; FirstOrDefault then gives null, and the help text
        // is returned.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string said = "";
        switch (words.FirstOrDefault())
        {
            case "up": Swipe(0, 1); break;
            case "down": Swipe(0, -1); break;
            case "left": Swipe(-1, 0); break;
            case "right": Swipe(1, 0); break;
            // Parsed with the invariant culture, so "1.5" is one and a half seconds. The wait runs
            // in unscaled frame time, before the usual quarter second below.
            case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "tap":
                var button = words.Length > 1 ? FindButton(words[1]) : null;
                // An unknown or missing name only reports the miss; the frames below still run.
                if (button == null) said = "no button " + (words.Length > 1 ? words[1] : "") + " on the screen\n";
                else button.onClick.Invoke();
                break;
            default: said = "commands: up, down, left, right, tap NAME, wait SECONDS, quit\n"; break;
        }
        // Runs for every command, help and unknown ones included, so the game always advances
        // before the screen is read.
        Engine.Run(AfterCommand);
        return said + Screen();
    }

    /// <summary>A finger that goes down mid-screen, moves 100 pixels that way and lifts, over three frames.</summary>
    static void Swipe(int dx, int dy)
    {
        // On the 720 by 1280 screen the finger starts at (360, 640). "up" moves it to (360, 740),
        // since screen y grows upward.
        var start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        Engine.touch = new Touch { phase = TouchPhase.Began, position = start };
        Engine.Step();
        Engine.touch = new Touch { phase = TouchPhase.Moved, position = new Vector2(start.x + dx * 100, start.y + dy * 100) };
        Engine.Step();
        Engine.touch = new Touch { phase = TouchPhase.Ended, position = new Vector2(start.x + dx * 100, start.y + dy * 100) };
        Engine.Step();
        // Clearing the touch makes Input.touchCount 0 again for the frames that follow.
        Engine.touch = null;
    }

    /// <summary>
    /// Direct children of every active object named Canvas, in object order and then child order,
    /// so a later panel counts as drawn over an earlier one.
    /// </summary>
    static IEnumerable<GameObject> Panels =>
        Engine.Objects.Where(o => o.name == "Canvas" && o.activeInHierarchy)
            .SelectMany(c => c.transform.Cast<Transform>().Select(t => t.gameObject)).Where(Shown);

    /// <summary>Active, and not under a menu whose animator has closed it.</summary>
    static bool Shown(GameObject o)
    {
        if (!o.activeInHierarchy) return false;
        // The object itself or any ancestor with an Animator hides it unless that Animator's Open
        // bool is true. An Open that was never set reads false, so a panel with an Animator stays
        // hidden until something opens it.
        for (var t = o.transform; t != null; t = t.parent)
        {
            var menu = t.GetComponent<Animator>();
            if (menu != null && !menu.GetBool("Open")) return false;
        }
        return true;
    }

    /// <summary>
    /// Depth-first, each parent before its children. A child whose own activeSelf is false is
    /// skipped with its whole subtree. Paths join names with slashes, e.g. "Finish/Button_Restart".
    /// </summary>
    static IEnumerable<(string path, GameObject go)> Tree(GameObject o, string path)
    {
        yield return (path, o);
        foreach (Transform t in o.transform)
            if (t.gameObject.activeSelf)
                foreach (var x in Tree(t.gameObject, path + "/" + t.name)) yield return x;
    }

    /// <summary>The shown button whose path ends with name; the one drawn last where several are.</summary>
    static Button FindButton(string name) => Panels.SelectMany(p => Tree(p, p.name))
        .Where(x => ("/" + x.path).EndsWith("/" + name) && x.go.GetComponent<Button>() != null && Shown(x.go))
        .Select(x => x.go.GetComponent<Button>()).LastOrDefault(b => b.IsActive() && b.IsInteractable());

    public static string Screen()
    {
        var s = new StringBuilder();
        foreach (var panel in Panels)
        {
            var line = new StringBuilder();
            foreach (var (path, go) in Tree(panel, panel.name))
            {
                // Names inside a panel are given relative to it, so "Finish/Button_Restart"
                // becomes "Button_Restart"; the panel itself keeps its own name.
                string key = path.Substring(panel.name.Length).TrimStart('/');
                key = key == "" ? panel.name : key;
                var image = go.GetComponent<Image>();
                string sprite = image != null && image.sprite != null ? image.sprite.name + (image.color.a < 1 ? "@" + image.color.a.ToString("0.00", CultureInfo.InvariantCulture) : "") : null;
                if (go.GetComponent<Button>() != null) line.Append(" [").Append(key).Append(sprite == null ? "" : ":" + sprite).Append(']');
                else if (sprite != null) line.Append(' ').Append(key).Append('=').Append(sprite);
                if (go.GetComponent<Text>() != null) line.Append(' ').Append(key).Append("=\"").Append(go.GetComponent<Text>().text).Append('"');
                if (go.GetComponent<Slider>() != null) line.Append(' ').Append(key).Append('=').Append(go.GetComponent<Slider>().value.ToString("0.00", CultureInfo.InvariantCulture));
            }
            // A panel with nothing to print is left out.
            if (line.Length > 0) s.Append(panel.name).Append(':').Append(line).Append('\n');
        }
        s.Append(Board());
        foreach (var source in Engine.Objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null))
        {
            if (source.played.Count > 0) s.Append("Sound: ").Append(string.Join(", ", source.played)).Append('\n');
            // Cleared after each report, so each sound is printed once, on the first screen after
            // it played.
            source.played.Clear();
        }
        return s.ToString();
    }

    /// <summary>The 3x3 board, a letter a cell: Player (S with its shield), Enemy, * explosion, Bomb, Jar, boX, Ice, Coin.</summary>
    static string Board()
    {
        // No PlayerController means no Game scene is loaded, so no board is printed.
        if (!Engine.Objects.Any(o => o.GetComponent<PlayerController>() != null)) return "";
        var cells = new char[3, 3];
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            char c = Letter(o);
            var p = o.transform.position;
            // Rounds to the nearest cell of 1.5 units. It then skips anything 0.75 or more from
            // that cell's centre, or outside the middle three columns and rows. For example, x =
            // 1.4 gives column 1, while x = 0.75 rounds to 0 under banker's rounding and is
            // skipped.
            int col = (int)Math.Round(p.x / Scenes.Cell), row = (int)Math.Round(p.y / Scenes.Cell);
            if (c == '.' || Math.Abs(col) > 1 || Math.Abs(row) > 1 || Math.Abs(p.x - col * Scenes.Cell) >= 0.75f || Math.Abs(p.y - row * Scenes.Cell) >= 0.75f) continue;
            // Row +1 is the top line of the grid. Where two objects share a cell, the letter
            // earlier in "PSE*BJXIC" wins, so the player shows over a coin.
            if (cells[1 - row, col + 1] == 0 || "PSE*BJXIC".IndexOf(c) < "PSE*BJXIC".IndexOf(cells[1 - row, col + 1])) cells[1 - row, col + 1] = c;
        }
        var s = new StringBuilder();
        for (int r = 0; r < 3; r++)
            s.Append(' ').Append(string.Join(" ", Enumerable.Range(0, 3).Select(c => cells[r, c] == 0 ? '.' : cells[r, c]))).Append('\n');
        return s.ToString();
    }

    static char Letter(GameObject o)
    {
        // A player whose renderer is off shows as blank; a visible player with any active child
        // shows as S.
        if (o.GetComponent<PlayerController>() != null)
            return !o.GetComponent<SpriteRenderer>().enabled ? '.' : o.transform.Cast<Transform>().Any(t => t.gameObject.activeSelf) ? 'S' : 'P';
        // Checked in this order, so an object carrying several of these components takes the first
        // matching letter.
        if (o.GetComponent<Enemy>() != null) return 'E';
        if (o.GetComponent<Boom>() != null) return '*';
        if (o.GetComponent<Bomb>() != null) return 'B';
        if (o.GetComponent<Jar>() != null) return 'J';
        if (o.GetComponent<Box>() != null) return 'X';
        if (o.GetComponent<Ice>() != null) return 'I';
        if (o.GetComponent<Coin>() != null) return 'C';
        return '.';
    }
}
