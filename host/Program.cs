// The game's start: `dotnet run --project host [-- --seed N]`, then one command a line on standard input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--seed");
        GameHost.Launch(i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : (int?)null);
        Console.Write(GameHost.Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line.Trim());
            Console.Write(GameHost.Do(line));
        }
    }
}
