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

    public static string Text(string label)
    {
        return UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == label).text;
    }

    /// <summary>The lines `show` prints: what the screen shows, from the top down.</summary>
    public static List<string> Show()
    {
        int from = EngineHost.Log.Count;
        Do("show");
        return EngineHost.Log.Skip(from).ToList();
    }

    /// <summary>A touch on the front panel's side as `show` tells it, or on the other side: the panels' icons
    /// are listed top down, the front panel's first (last when the block direction points down).</summary>
    public static void TouchSide(bool front)
    {
        var icons = Show().Where(l => l.StartsWith("Left") || l.StartsWith("Right"));
        bool right = (csData.Inst.IsDownward ? icons.Last() : icons.First()).StartsWith("Right");
        Do(right == front ? "touch .75 .3" : "touch .25 .3");
    }

    /// <summary>The loot the result box shows, as `show` prints it ("Treasure0: [ring3]", "TreasureLbl0: 2"):
    /// save keys and quantities, GOLD for gold.</summary>
    public static List<KeyValuePair<string, int>> Drops()
    {
        var shown = Show().Where(l => l.StartsWith("Treasure")).Select(l => l.Split(": ")).ToDictionary(p => p[0], p => p[1]);
        return shown.Keys.Where(k => !k.StartsWith("TreasureLbl")).Select(t =>
        {
            string sprite = shown[t].Trim('[', ']');
            string kind = new string(sprite.TakeWhile(char.IsLetter).ToArray());
            string key = kind == "gold" ? csWords.GOLD : kind == "misc" ? csWords.MISC_QUANT + sprite.Substring(4)
                : kind.ToUpper() + "_QUANT" + (int.Parse(sprite.Substring(4)) + 1);
            return new KeyValuePair<string, int>(key, int.Parse(shown["TreasureLbl" + t.Substring(8)]));
        }).ToList();
    }

    /// <summary>The save's ring, necklace, potion and misc counts and its gold.</summary>
    public static Dictionary<string, long> Loot()
    {
        var keys = new[] { csWords.RING_QUANT, csWords.NECK_QUANT, csWords.POTI_QUANT }.SelectMany(k => Enumerable.Range(1, 36).Select(i => k + i))
            .Concat(Enumerable.Range(0, 19).Select(i => csWords.MISC_QUANT + i));
        var d = keys.ToDictionary(k => k, k => (long)csData.Inst.GetInt(k));
        d[csWords.GOLD] = csData.Inst.GetLong(csWords.GOLD);
        return d;
    }

    /// <summary>The result box shows loot, and the save holds what it held before plus each shown drop
    /// (gold also the stage's gold), nothing else changed.</summary>
    public static void AssertLootSaved(Dictionary<string, long> before)
    {
        var drops = Drops();
        Assert.NotEmpty(drops);
        var expected = new Dictionary<string, long>(before);
        foreach (var d in drops)
            expected[d.Key] += d.Value;
        expected[csWords.GOLD] += (int)csBattleStat.Inst.gold;
        Assert.Equal(expected, Loot());
    }
}
