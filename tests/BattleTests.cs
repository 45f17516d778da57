using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The battle's jobs through the host; a battle is entered as csDeployBoxManager.Engage enters it.</summary>
public class BattleTests
{
    static csBattleStat Stat { get { return csBattleStat.Inst; } }

    /// <summary>A new save with its fourth soldier placed, at that chapter and stage, then "load" and the
    /// battle, with Random seeded as the battle loads.</summary>
    static void Enter(int chapter, int stage, Action<csData> setup = null, string culture = "en-US")
    {
        Play.Start(culture);
        csData d = csData.Inst;
        d.Set(csWords.TUTORIAL_COMPLETE, true);
        d.Set(csWords.LOCATION + 2, 4);
        d.Chapter = chapter;
        d.Stage = stage;
        setup?.Invoke(d);
        d.sceneName = "battle";
        UnityEngine.Random.InitState(1);
        Application.LoadLevel("load");
        Play.Do("wait 1");
    }

    /// <summary>Taps the front panel's side (or the other side) until that wave has begun or the battle is over.</summary>
    static void Fight(bool right, int untilWave = 7)
    {
        for (int i = 0; i < 5000 && Stat.gState != csBattleStat.GAME_STATE.OVER && csBattleManager.Inst.Wave < untilWave; i++)
        {
            if (Stat.gState != csBattleStat.GAME_STATE.FIGHT)
                Play.Do("wait 0.1");
            else
                Tap(right);
        }
    }

    /// <summary>A touch on the front panel's side, or on the other side.</summary>
    static void Tap(bool right)
    {
        Play.Do((csBattleManager.Inst.panelScs[0].blockLoc == csPanel.BLOCKLOC.RIGHT) == right ? "touch .75 .3" : "touch .25 .3");
    }

    /// <summary>An object under the battle's UI root, shown or not.</summary>
    static GameObject UI(string path)
    {
        return GameObject.Find("UI").transform.FindChild(path).gameObject;
    }

    static string Text(string label)
    {
        return UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == label).text;
    }

    static int Save(string key)
    {
        return csData.Inst.GetInt(key);
    }

    [Fact]
    public void ABattleIsWonInSixWavesWithABossInTheLast()
    {
        Enter(0, 2, d => d.Set(csWords.KILL, 90));
        Play.Do("wait 2");
        Assert.Equal(csBattleStat.GAME_STATE.FIGHT, Stat.gState);
        Assert.Equal("ch_0", csBattleManager.Inst.panelScs[0].unitIcons.First(i => i.gameObject.activeSelf).spriteName);
        csUnit[] knights = UnityEngine.Object.FindObjectsOfType<csUnit>().Where(u => u.loc < 6).ToArray();
        Tap(false);
        Play.Do("wait 0.1");
        Assert.Contains(knights, k => k.GetStatSc().HP < k.GetStatSc().MaxHP);
        Fight(true, 6);
        Assert.True(csGrid.Inst.GridUnits[10].IsBoss);
        var loot = new[] { csWords.RING_QUANT, csWords.NECK_QUANT, csWords.POTI_QUANT }.SelectMany(k => Enumerable.Range(1, 36).Select(i => k + i))
            .Concat(Enumerable.Range(0, 19).Select(i => csWords.MISC_QUANT + i)).ToDictionary(k => k, Save);
        Fight(true);
        Play.Do("wait 2");

        Assert.Equal("Victory", Text("victoryLbl"));
        Assert.True(UI("ResultBox/NextBtn").activeInHierarchy);
        Assert.Equal(4, Save(csWords.CLEAR_STAGE));
        Assert.Equal(90 + 5 * 6 + 5, Save(csWords.KILL));
        Assert.Equal(Save(csWords.TOTAL_TAP) - 1, Save(csWords.SUCCESS_TAP));
        Assert.Equal(Save(csWords.SUCCESS_TAP), Save(csWords.HIGHEST));
        Assert.Equal(1, Save(csWords.MEDA_QUANT + 11));
        Assert.True(csObjectPool.Inst.skill.pooledObjects.Count > 0);
        Assert.True(Play.Printed("[Analytics] SendEvent 0/2"));
        long gold = (int)Stat.gold;
        foreach (UISprite t in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(t => t.name.StartsWith("Treasure")))
        {
            string kind = new string(t.spriteName.TakeWhile(char.IsLetter).ToArray());
            int q = int.Parse(Text("TreasureLbl" + t.name.Substring(8)));
            if (kind == "gold")
                gold += q;
            else if (kind == "misc")
                loot[csWords.MISC_QUANT + t.spriteName.Substring(4)] += q;
            else
                loot[kind.ToUpper() + "_QUANT" + (int.Parse(t.spriteName.Substring(4)) + 1)] += q;
        }
        Assert.All(loot, p => Assert.Equal(p.Value, Save(p.Key)));
        Assert.Equal(gold, csData.Inst.GetLong(csWords.GOLD));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EveryKnightFallsAndTheBattleIsLost()
    {
        Enter(0, 0);
        Fight(false);
        Play.Do("wait 2");
        Assert.Equal("Loss", Text("victoryLbl"));
        Assert.True(UI("ResultBox").activeSelf);
        Assert.False(UI("ResultBox/NextBtn").activeSelf);
        Assert.Equal(4, Save(csWords.DEATH));
        Assert.Equal(1, Save(csWords.CLEAR_STAGE));
        Assert.Empty(EngineHost.Errors);
    }
}
