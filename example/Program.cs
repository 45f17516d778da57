// The example host: plays the engine's part for the game's scripts. Commands, one a line, on standard input.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>Starts the game with its saves in the named file (prefs.json by default).</summary>
    public static void Main(string[] args)
    {
        PlayerPrefs.UseFile(args.Length > 0 ? args[0] : "prefs.json");
        Scenes.Register();
        Application.LoadLevel(0);
        EngineHost.Frame();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
                break;
            Commands.Run(line);
            PlayerPrefs.Save();
        }
        PlayerPrefs.Save();
    }
}
