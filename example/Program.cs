// The start: does the host's part and reads one event a line from standard input, then prints what a
// player would see. Events: "swipe left|right up|down|left|right [ui]", "tap BUTTON", "wait SECONDS".
// An optional first argument seeds Random.
using System;
using System.Globalization;
using UnityEngine;

class Program
{
    static void Main(string[] args)
    {
        Levels.Start(args.Length > 0 ? int.Parse(args[0]) : 1);
        Console.WriteLine(Levels.Describe());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (w[0] == "swipe" && w.Length >= 3) { Levels.Swipe(w[1], w[2], w.Length > 3 && w[3] == "ui"); Levels.Frame(); }
            else if (w[0] == "tap" && w.Length == 2 && Levels.Buttons.ContainsKey(w[1])) { Levels.Tap(w[1]); Levels.Frame(); }
            else if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Levels.Run(s);
            else { Console.WriteLine("unknown event; buttons here: " + string.Join(" ", Levels.Buttons.Keys)); continue; }
            Console.WriteLine(Levels.Describe());
        }
        if (Application.quitRequested) Console.WriteLine("the game quit");
    }
}
