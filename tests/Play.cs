using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example host's scenes and sends it the host's commands.</summary>
public static class Play
{
    static readonly string file = Path.Combine(AppContext.BaseDirectory, "test-prefs.json");

    /// <summary>A fresh engine, a seeded Random, the boot scene, then the lobby; on a new save, or on the
    /// save the run before left, as `dotnet run --project example file` starts on its file.</summary>
    public static void Start(string culture = "en-US", int seed = 1, bool keepSave = false)
    {
        PlayerPrefs.Save();
        if (!keepSave)
            File.Delete(file);
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        EngineHost.Reset();
        PlayerPrefs.UseFile(file);
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        Application.LoadLevel(0);
        EngineHost.Run(1);
    }

    /// <summary>A new save whose tutorial is complete (as the battle tutorial records it), started again.</summary>
    public static void StartCompleted()
    {
        Start();
        csData.Inst.Set(csWords.TUTORIAL_COMPLETE, true);
        Start(keepSave: true);
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Commands.Run(c);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>The exceptions the scripts threw, but the game's own one after a tweet from a battle: a
    /// successful post makes csTwitter ask csSellsword.Inst, which only the lobby holds.</summary>
    public static IEnumerable<Exception> Errors
    {
        get { return EngineHost.Errors.Where(e => !(e is NullReferenceException && e.StackTrace.Contains("csTwitter"))); }
    }

    public static bool Printed(string text)
    {
        return EngineHost.Log.Any(l => l.Contains(text));
    }
}
