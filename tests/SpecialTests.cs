/*
 * Lobby-driven play tests for the special stages, the endless mode, the King's load and a
 * chapter's event scene. Each test goes through Enter, which starts a completed save, lets the
 * test change the saved data and restarts with it before tapping through the lobby. After that,
 * Fight or Win drive the battle through csBattleStat's state. The checks read back saved keys, the
 * scene log and the pooled boss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The special stages, the endless mode, the King's load and the chapter's event, entered from the lobby.</summary>
public class SpecialTests
{
    static csBattleStat Stat { get { return csBattleStat.Inst; } }
    /// <summary>
    /// Reads the first pooled object of pool 3 again on every access, so it always follows whatever
    /// unit that object holds at that moment.
    /// </summary>
    static csUnit Boss { get { return csObjectPool.Inst.poolList[3].pooledObjects[0].GetComponent<csUnit>(); } }

    /// <summary>A completed save with the fourth knight on slot 0 and whatever setup adds, started again;
    /// then the lobby commands and a second for the scenes to follow.</summary>
    static void Enter(Action<csData> setup, params string[] lobby)
    {
        // The data must be set between the completed start and the restart, so that the lobby
        // loads with these values.
        Play.StartCompleted();
        csData.Inst.Set(csWords.LOCATION + 0, 4);
        setup(csData.Inst);
        Play.Start(keepSave: true);
        Go(lobby);
    }

    static void Go(params string[] lobby)
    {
        Play.Do(lobby);
        // Scene loads happen after the taps, so this second lets the next scene come up before
        // anything is read.
        Play.Do("wait 1");
    }

    /// <summary>Knights 1 to 4 with that attack and that HP.</summary>
    static void Strong(csData d, float atk = 300, float hp = 30000)
    {
        for (int k = 1; k <= 4; k++)
        {
            d.Set(csWords.ATK + k, atk);
            d.Set(csWords.HP + k, hp);
        }
    }

    /// <summary>Taps the front panel's side until until() holds or the stage is over.</summary>
    static void Fight(Func<bool> until)
    {
        // The 5000 cap ends the loop even if until() never holds. When the game is not in FIGHT,
        // such as while the boss walks in, a short wait stands in for the tap.
        for (int i = 0; i < 5000 && Stat.gState != csBattleStat.GAME_STATE.OVER && !until(); i++)
        {
            if (Stat.gState != csBattleStat.GAME_STATE.FIGHT)
                Play.Do("wait 0.1");
            else
                Play.TouchSide(true);
        }
    }

    static void Win()
    {
        Fight(() => false);
        Play.Do("wait 2");
    }

    static int Save(string key)
    {
        return csData.Inst.GetInt(key);
    }

    static int Scenes(string name)
    {
        // Counts every log line for that scene, so repeated loads of one scene add up.
        return EngineHost.Log.Count(l => l == "[scene] " + name);
    }

    [Fact]
    public void ASpecialBossWalksInAndFallsToTapsForTheStagesLoot()
    {
        // Clearing stage 91 is what opens s1 here. Strong knights make sure the tapping wins.
        Enter(d => { d.Set(csWords.CLEAR_STAGE, 91); Strong(d); }, "tap ReadyBtn", "tap s1", "tap StartBtn");
        Assert.Equal(("special", 1, 1), (Application.loadedLevelName, Scenes("specialevent"), Save(csWords.SPECIAL_EVENT)));
        Assert.Equal(("3001_ani", csBattleStat.GAME_STATE.MOVE), (Boss.TkAnim.CurrentClip, Stat.gState));
        // Before it reaches FIGHT, the boss is still right of grid slot 8, walking in (MOVE).
        Assert.True(Boss.transform.position.x > csGrid.Inst.GridVecs[8].x);
        Play.Do("wait 2");
        Assert.Equal((csBattleStat.GAME_STATE.FIGHT, csGrid.Inst.GridVecs[8].x, 1500), (Stat.gState, Boss.transform.position.x, Boss.GetStatSc().MaxHP));
        var before = Play.Loot();
        Win();
        // Winning pays 500 gold and raises SPECIAL_CLEAR from 0 to 1.
        Assert.Equal(("Victory", 500, 1), (Play.Text("victoryLbl"), (int)Stat.gold, Save(csWords.SPECIAL_CLEAR)));
        Play.AssertLootSaved(before);
        Play.Do("tap BackBtn", "wait 0.1");
        // Going back resets the current special to 0.
        Assert.Equal(("setting", 0), (Application.loadedLevelName, csData.Inst.Special));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ASpecialStageIsLostWhenEveryKnightFalls()
    {
        // A clear count of 6 is what makes s7 selectable on Tab3.
        Enter(d => d.Set(csWords.SPECIAL_CLEAR, 6), "tap ReadyBtn", "tap Tab3", "tap s7", "tap StartBtn");
        Play.Do("wait 30");
        // A loss keeps the clear count at 6, and DEATH counts all four fallen knights.
        Assert.Equal(("Loss", 6, 4), (Play.Text("victoryLbl"), Save(csWords.SPECIAL_CLEAR), Save(csWords.DEATH)));
        Assert.True(GameObject.Find("ResultBox").activeSelf);
        Assert.Empty(Play.Drops());
        Play.Do("tap ReplayBtn", "wait 0.2");
        // Replay reloads the same special 7 with its boss back at full HP.
        Assert.Equal(("special", 7, 26000), (Application.loadedLevelName, csData.Inst.Special, Boss.GetStatSc().HP));
        Play.Do("tap QuitBtn", "wait 0.1", "tap BackBtn", "wait 0.1");
        // Quitting from the loss screen must leave timeScale back at 1.
        Assert.Equal(("setting", 0, 1f), (Application.loadedLevelName, csData.Inst.Special, Time.timeScale));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void EachSpecialStagesFirstStartPassesThroughItsEventOnceInOrder()
    {
        // This first start is s2, before s1's event has played.
        Enter(d => { d.Set(csWords.CLEAR_STAGE, 181); d.Set(csWords.SPECIAL_CLEAR, 4); }, "tap ReadyBtn", "tap Tab1", "tap s2", "tap StartBtn");
        var seen = new List<(string, int, int)>();
        foreach (string s in new[] { "s1", "s1", "s5", "s2", "s2" })
        {
            Play.Do("tap QuitBtn", "wait 0.1", "tap BackBtn", "wait 0.1");
            // The tab comes from the stage's digit: "s1" gives Tab0 and "s2" gives Tab1. s5 is the
            // exception and lives on Tab3.
            Go("tap ReadyBtn", "tap Tab" + (s == "s5" ? 3 : s[1] - '1'), "tap " + s, "tap StartBtn");
            seen.Add((Application.loadedLevelName, Scenes("specialevent"), Save(csWords.SPECIAL_EVENT)));
        }
        // The count reads 1 after s1, so the opening start of s2 added no event scene. s2 only
        // plays its event after s1's, and repeats of s1, s5 or s2 add none.
        Assert.Equal(new[] { ("special", 1, 1), ("special", 1, 1), ("special", 1, 1), ("special", 2, 2), ("special", 2, 2) }, seen);
        Assert.Empty(Play.Errors);
    }

    /// <summary>Fights each time the boss is back: its clip, HP and gold then; then the victory.</summary>
    static List<(string, int, int)> Phases()
    {
        var phases = new List<(string, int, int)>();
        // Gives the boss time to walk in before its clip and stats are read.
        Play.Do("wait 1.5");
        do
        {
            phases.Add((Boss.TkAnim.CurrentClip, Boss.GetStatSc().MaxHP, Boss.GetStatSc().GOLD));
            // Each phase ends when VicNum rises by one. The 1.5-second wait afterwards lets the
            // boss come back, or lets the game reach OVER.
            int wins = csSpecial.Inst.VicNum + 1;
            Fight(() => csSpecial.Inst.VicNum == wins);
            Play.Do("wait 1.5");
        }
        while (Stat.gState != csBattleStat.GAME_STATE.OVER);
        Play.Do("wait 1");
        Assert.Equal("Victory", Play.Text("victoryLbl"));
        return phases;
    }

    [Fact]
    public void TheBossOfSpecial5ComesBackOnceAndOfSpecial6TwiceStrongerEachTime()
    {
        Enter(d => { Strong(d); d.Set(csWords.SPECIAL_CLEAR, 5); }, "tap ReadyBtn", "tap Tab3", "tap s5", "tap StartBtn");
        // s5's boss fights twice. Its second phase has three times the first's HP and gold (12000
        // to 36000, 2300 to 6900).
        Assert.Equal(new[] { ("3005_0_ani", 12000, 2300), ("3005_1_ani", 36000, 6900) }, Phases());
        // The stage's gold is the sum of both phases: 9200.
        Assert.Equal(2300 + 6900, (int)Stat.gold);
        Go("tap BackBtn", "wait 0.1", "tap ReadyBtn", "tap Tab3", "tap s6", "tap StartBtn");
        // s6 fights three times, with HP and gold rising by the first phase's amount each time:
        // 18000, 36000, 54000.
        Assert.Equal(new[] { ("3006_ani", 18000, 3000), ("3006_0_ani", 36000, 6000), ("3006_1_ani", 54000, 9000) }, Phases());
        Assert.Equal(Vector3.one * 2, Boss.GetComponent<tk2dSprite>().scale);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void WinningSpecial6FirstLeadsThroughTheInvitationToTheEndlessMode()
    {
        Enter(d => { Strong(d); d.Set(csWords.SPECIAL_CLEAR, 7); }, "tap ReadyBtn", "tap s6", "tap StartBtn");
        // s8 is not offered until the ending has been seen.
        Assert.Null(GameObject.Find("s8"));
        Win();
        // Winning s6 leaves SPECIAL_CLEAR at 7.
        Assert.Equal(7, Save(csWords.SPECIAL_CLEAR));
        Play.Do("tap BackBtn", "wait 4");
        Assert.Equal("invite", Application.loadedLevelName);
        Transform chara = GameObject.Find("Chara").transform;
        // During the invite scene, exactly two csEnding objects face angle 0, and the camera stays
        // within 1 unit of Chara.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<csEnding>().Count(e => e.transform.localEulerAngles.y == 0));
        Assert.InRange(GameObject.Find("Main Camera").transform.position.x, chara.position.x - 1, chara.position.x + 1);
        Play.Do("wait 3");
        // Finishing the invite saves the queen, sets ENDING to 1 and returns to the lobby with
        // special 0.
        Assert.Equal(("setting", true, 1, 0), (Application.loadedLevelName, csData.Inst.GetBool(csWords.SAVE_QUEEN), Save(csWords.ENDING), csData.Inst.Special));
        Assert.NotNull(GameObject.Find("s8"));
        Go("tap ReadyBtn", "tap s6", "tap StartBtn");
        Win();
        Play.Do("tap BackBtn", "wait 0.1");
        // A second win of s6 does not load the invite again.
        Assert.Equal(("setting", 1), (Application.loadedLevelName, Scenes("invite")));
        Assert.Empty(Play.Errors);
    }

    /// <summary>The units on grid slots from to from + 5: their clips, or "-" for an empty slot.</summary>
    static IEnumerable<string> Clips(int from)
    {
        // Unity's object truth test turns a missing unit into "-".
        return csGrid.Inst.GridUnits.Skip(from).Take(6).Select(u => u ? u.TkAnim.CurrentClip : "-");
    }

    [Fact]
    public void EndlessWavesOfSixComeStrongerUntilEveryKnightFallsAndTheBestWaveIsKept()
    {
        // With ENDING set, s8 can be tapped straight from the lobby. A best wave of 2 is already
        // saved.
        Enter(d => { Strong(d, 300, 3000); d.Set(csWords.ENDING, 1); d.Set(csWords.INFINITE_WAVE, 2); }, "tap s8", "tap StartBtn");
        // The endless mode plays no special event scene.
        Assert.Equal(("special", 0), (Application.loadedLevelName, Scenes("specialevent")));
        long gold = csData.Inst.GetLong(csWords.GOLD);
        Fight(() => csSpecial.Inst.VicNum == 3);
        Play.Do("wait 2.5");
        // After three wins, wave 4 fills slots 6 to 11 with clips 1018_ani to 1023_ani.
        Assert.Equal(Enumerable.Range(18, 6).Select(m => 1000 + m + "_ani"), Clips(6));
        // Each unit's HP is 40 + 30 * m, so 580 for m = 18 up to 730 for m = 23. Without Take,
        // exactly six units must sit from slot 6 on.
        Assert.Equal(Enumerable.Range(18, 6).Select(m => 40 + 30 * m), csGrid.Inst.GridUnits.Skip(6).Select(u => u.GetStatSc().MaxHP));
        Assert.Equal("4", Play.Text("WaveLbl"));
        Play.Do("wait 60");
        // Losing after three cleared waves raises the saved best from 2 to 3.
        Assert.Equal(("Loss", 3), (Play.Text("victoryLbl"), Save(csWords.INFINITE_WAVE)));
        // The gold won in the battle is added to the saved gold.
        Assert.Equal(gold + (int)Stat.gold, csData.Inst.GetLong(csWords.GOLD));
        Play.Do("tap BackBtn", "wait 0.1", "tap StatisticBtn");
        Assert.EndsWith("4", GameObject.Find("stat0").GetComponent<UILabel>().text);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AKnightCrownedOnceTheQueenIsSavedHoldsSlot4AloneInTheKingsLoadAndKeepsItsLoot()
    {
        // Knight 1's card is the fourth; before the queen is saved its King button opens nothing.
        Enter(d =>
        {
            d.Set(csWords.ATK + 1, 300f);
            d.Set(csWords.HP + 1, 3000f);
        }, "tap MercBtn", "tap MercCard(Clone) 4", "tap KingBtn");
        csMercManager merc = csMercManager.Inst;
        Assert.False(merc.KingBox.activeSelf);
        csData.Inst.Set(csWords.SAVE_QUEEN, true);
        Play.Do("tap KingBtn");
        Assert.Equal((true, csLobbyManager.UISTATE.KINGMAKER), (merc.KingBox.activeSelf, csLobbyManager.Inst.uiState));
        Play.Do("key escape");
        // Escape cancels the box without crowning anyone: IS_THERE_KING stays 0 and no KingsLoad
        // appears.
        Assert.Equal((false, csLobbyManager.UISTATE.MERC_VIEW, 0), (merc.KingBox.activeSelf, csLobbyManager.Inst.uiState, Save(csWords.IS_THERE_KING)));
        Assert.Null(GameObject.Find("KingsLoad"));
        Play.Do("tap KingBtn", "tap KingConfirmBtn");
        // Confirming sets knight 1's class to -1 and IS_THERE_KING to 1. Exactly one card then
        // shows that class.
        Assert.Equal((false, csLobbyManager.UISTATE.MERC_VIEW, -1, 1), (merc.KingBox.activeSelf, csLobbyManager.Inst.uiState, Save(csWords.CLASS + 1), Save(csWords.IS_THERE_KING)));
        Assert.Equal((csInfo.Inst.GetClassName(-1), 1), (Play.Text("classLbl"), UnityEngine.Object.FindObjectsOfType<csMercTemplate>().Count(c => c.GetClass() == -1)));
        Assert.NotNull(GameObject.Find("KingsLoad"));
        Play.Do("tap KingBtn");
        // Once a king exists, the King button opens nothing more.
        Assert.False(merc.KingBox.activeSelf);

        Play.Start(keepSave: true);
        Play.Do("tap StatisticBtn");
        // After a restart, statistic sprite 40 shows white.
        Assert.Equal(Color.white, Play.Find<csStatistic>().charaSprs[40].color);
        Go("tap StatisticBtn", "tap KingsLoad");
        Play.Do("wait 2");
        Assert.Equal(("special", 9), (Application.loadedLevelName, csData.Inst.Special));
        // In special 9, only slot 4 holds a unit, the king with clip "-1_ani".
        Assert.Equal(new[] { "-", "-", "-", "-", "-1_ani", "-" }, Clips(0));
        Fight(() => csSpecial.Inst.VicNum == 2);
        var before = Play.Loot();
        Play.Do("wait 60");
        // Two waves won before the loss are saved as INFINITE_WAVE 2.
        Assert.Equal(("Loss", 2), (Play.Text("victoryLbl"), Save(csWords.INFINITE_WAVE)));
        Play.AssertLootSaved(before);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AChaptersFirstStagePlaysItsEventOnceThenGoesToBattle()
    {
        string[] chapter1 = { "tap ReadyBtn", "tap 1", "wait 0.1", "tap Stage1", "tap StartBtn" };
        // EVENT 1 lets chapter 1's first stage play its event. Class 5 on knight 4 gives the
        // event's player the "5_ani" clip.
        Enter(d => { d.Set(csWords.CLEAR_STAGE, 11); d.Set(csWords.EVENT, 1); d.Set(csWords.CLASS + 4, 5); }, chapter1);
        Assert.Equal("event", Application.loadedLevelName);
        Assert.Equal(new[] { "5_ani", "1013_ani", "1019_ani" }, new[] { "player", "enemy1", "enemy2" }.Select(n => GameObject.Find(n).GetComponent<tk2dSpriteAnimator>().CurrentClip));
        Assert.Equal(("Map1", "Background1"), (GameObject.FindWithTag("Map").name, GameObject.FindWithTag("Background").name));
        Play.Do("wait 7");
        // Once the event ends, play moves on to battle, and EVENT becomes 2 so the event is not
        // shown again.
        Assert.Equal(("battle", 2), (Application.loadedLevelName, Save(csWords.EVENT)));
        Go("tap QuitBtn", "wait 0.1", "tap BackBtn", "wait 0.1");
        Go(chapter1);
        // The replay goes straight to battle, and the event scene has still loaded only once.
        Assert.Equal(("battle", 1), (Application.loadedLevelName, Scenes("event")));
        Assert.Empty(Play.Errors);
    }
}
