using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the player scene with example/track.wav (or the WAV named as the first argument), then
/// reads one action a line from standard input and prints the screen after each. See README.md.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "track.wav"));
        Host.Step();
        Console.WriteLine(Scene.Screen());
        string line;
        while (Host.running && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Scene.Do(line);
            Console.WriteLine(Scene.Screen());
        }
    }
}
