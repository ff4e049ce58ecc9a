// The start: builds the scene, runs it and takes typed commands, one a line, from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Each value comes from its flag when the flag is followed by an argument, otherwise from
        // the environment variable. A seed that is not an integer makes int.Parse throw before
        // anything is built.
        var settings = new GameSettings
        {
            Seed = Setting(args, "--seed", "SEED") is string seed ? int.Parse(seed) : (int?)null,
            SaveFolder = Setting(args, "--save", "SAVE_DIR"),
            FormUrl = Setting(args, "--form", "FORM_URL") ?? new GameSettings().FormUrl,
            FirstWindow = Setting(args, "--first", "FIRST_WINDOW") ?? "StartWindow"
        };
        GameScene game = GameScene.Build(settings);
        game.Start();
        // One second of frames runs before the first listing is printed.
        game.Wait(1);
        Console.WriteLine("Commands: click NAME (Hand[n] for the n-th card), key A, set NAME VALUE, wait SECONDS, show, quit");
        Console.Write(game.Show());
        string line;
        // The loop ends at the end of input as well as on quit.
        while ((line = Console.ReadLine()) != null)
        {
            // A line splits into at most two parts: "set Name Bob Smith" gives "set" and "Name Bob
            // Smith", and set then splits the rest into "Name" and "Bob Smith".
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "click":
                    Console.WriteLine(game.Click(rest) ? "clicked " + rest : "cannot click " + rest);
                    break;
                case "key":
                    game.Key(rest);
                    Console.WriteLine("key " + rest);
                    break;
                case "set":
                    string[] pair = rest.Split(' ', 2);
                    Console.WriteLine(game.Set(pair[0], pair.Length > 1 ? pair[1] : string.Empty) ? "set " + pair[0] : "cannot set " + pair[0]);
                    break;
                case "wait":
                    // Parsed with the invariant culture. A non-number throws, and nothing here
                    // catches it, so the program ends.
                    game.Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(game.Show());
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
    }

    private static string Setting(string[] args, string flag, string variable)
    {
        // A flag given as the last argument has no value, so the environment variable is used
        // instead; the result is null when that is unset too.
        int i = Array.IndexOf(args, flag);
        return i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(variable);
    }
}
