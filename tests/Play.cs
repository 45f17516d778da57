using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example host's scenes and sends it the host's commands.</summary>
public static class Play
{
    /// <summary>A fresh engine and save, a seeded Random, the boot scene, then the lobby.</summary>
    public static void Start(string culture = "en-US", int seed = 1)
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        EngineHost.Reset();
        Random.InitState(seed);
        Scenes.Register();
        Application.LoadLevel(0);
        EngineHost.Run(1);
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Commands.Run(c);
    }

    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    public static bool Printed(string text)
    {
        return EngineHost.Log.Any(l => l.Contains(text));
    }
}
