/*
 * Drives whole battles through the Play host as a player would. Enter starts a save with the
 * tutorial done, and Deploy unlocks the stage, picks it in the lobby, places a fourth knight and
 * presses start with Random seeded. Fight then taps panels wave after wave. Each test reads the
 * outcome from the battle's UI, the grid, csBattleStat and the ints saved in csData, so its exact
 * numbers depend on the seeded draws coming in the same order.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The battle's jobs through the host, entered from the lobby's deploy box.</summary>
public class BattleTests
{
    static csBattleStat Stat { get { return csBattleStat.Inst; } }

    /// <summary>A new save whose tutorial is complete, then Deploy.</summary>
    static void Enter(int chapter, int stage, Action<csData> setup = null)
    {
        Play.StartCompleted();
        Deploy(chapter, stage, setup);
    }

    /// <summary>In the lobby, with the stage unlocked: that chapter and stage, the fourth knight placed, and
    /// StartBtn on through "load" to the battle, with Random seeded there.</summary>
    static void Deploy(int chapter, int stage, Action<csData> setup = null)
    {
        // CLEAR_STAGE holds chapter * 10 + stage + 1, which leaves this stage as the last one
        // open: Enter(0, 2) stores 3, and winning that battle raises it to 4.
        csData.Inst.Set(csWords.CLEAR_STAGE, chapter * 10 + stage + 1);
        // Runs after the counter is set and before any lobby tap, so whatever it writes to the
        // save, or taps in the lobby, is in place when the deploy box and the battle read it.
        setup?.Invoke(csData.Inst);
        // Stage buttons are named from 1, hence stage + 1. The save already places three knights,
        // and DeployCard 4 onto slot l0 adds the fourth that StartBtn requires.
        Play.Do("tap ReadyBtn", "tap " + chapter, "wait 0.1", "tap Stage" + (stage + 1), "wait 0.1", "tap DeployCard(Clone) 4", "tap l0");
        // Seeded just before StartBtn, so every draw the battle makes comes in the same order on
        // each run, which the exact counts asserted below rely on.
        UnityEngine.Random.InitState(1);
        Play.Do("tap StartBtn", "wait 1");
        Assert.Equal("battle", Application.loadedLevelName);
    }

    /// <summary>Taps the front panel's side (or the other side) until that wave has begun or the battle is over.</summary>
    static void Fight(bool right, int untilWave = 7)
    {
        // The 5000-step cap keeps a battle that never ends from looping forever. untilWave 7 lies
        // past the sixth wave, so by default the loop runs until the battle is over, while
        // Fight(true, 6) stops as the sixth wave begins.
        for (int i = 0; i < 5000 && Stat.gState != csBattleStat.GAME_STATE.OVER && csBattleManager.Inst.Wave < untilWave; i++)
        {
            if (Stat.gState != csBattleStat.GAME_STATE.FIGHT)
                Play.Do("wait 0.1");
            else
                Play.TouchSide(right);
        }
    }

    /// <summary>An object under the battle's UI root, shown or not.</summary>
    static GameObject UI(string path)
    {
        // FindChild from the UI root's transform also reaches inactive children, which
        // GameObject.Find would not return.
        return GameObject.Find("UI").transform.FindChild(path).gameObject;
    }

    static int Save(string key)
    {
        return csData.Inst.GetInt(key);
    }

    [Fact]
    public void ABattleIsWonInSixWavesWithABossInTheLast()
    {
        // KILL starts at 90 so the final check, 90 + 5 * 6 + 5 = 125, shows the battle adds its
        // kills to the saved count.
        Enter(0, 2, d => d.Set(csWords.KILL, 90));
        Play.Do("wait 2");
        Assert.Equal(csBattleStat.GAME_STATE.FIGHT, Stat.gState);
        Assert.Equal("ch_0", csBattleManager.Inst.panelScs[0].unitIcons.First(i => i.gameObject.activeSelf).spriteName);
        csUnit[] knights = UnityEngine.Object.FindObjectsOfType<csUnit>().Where(u => u.loc < 6).ToArray();
        // This left tap is the battle's only miss, as the end check SUCCESS_TAP = TOTAL_TAP - 1
        // shows; after it at least one knight has lost HP.
        Play.TouchSide(false);
        Play.Do("wait 0.1");
        Assert.Contains(knights, k => k.GetStatSc().HP < k.GetStatSc().MaxHP);
        Fight(true, 6);
        Assert.True(csGrid.Inst.GridUnits[10].IsBoss);
        var before = Play.Loot();
        Fight(true);
        Play.Do("wait 2");

        Assert.Equal("Victory", Play.Text("victoryLbl"));
        Assert.True(UI("ResultBox/NextBtn").activeInHierarchy);
        Assert.Equal(4, Save(csWords.CLEAR_STAGE));
        Assert.Equal(90 + 5 * 6 + 5, Save(csWords.KILL));
        Assert.Equal(Save(csWords.TOTAL_TAP) - 1, Save(csWords.SUCCESS_TAP));
        // The single miss came first, so every later tap extends one combo and the best combo
        // equals all successful taps.
        Assert.Equal(Save(csWords.SUCCESS_TAP), Save(csWords.HIGHEST));
        Assert.Equal(1, Save(csWords.MEDA_QUANT + 11));
        Assert.True(csObjectPool.Inst.skill.pooledObjects.Count > 0);
        Assert.True(Play.Printed("[Analytics] SendEvent 0/2"));
        Assert.True(Play.Printed("[Twitter] Post \"Highest combo! " + Save(csWords.HIGHEST)));
        Play.AssertLootSaved(before);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void EveryKnightFallsAndTheBattleIsLost()
    {
        Enter(0, 1);
        Play.Do("wait 2");
        // HIGHEST ends at 3, the three taps before the left one; with no further taps for 30 s,
        // every knight falls.
        foreach (bool right in new[] { true, true, true, false, true })
            Play.TouchSide(right);
        Play.Do("wait 30");
        Assert.Equal("Loss", Play.Text("victoryLbl"));
        Assert.Equal(3, Save(csWords.HIGHEST));
        Assert.True(UI("ResultBox").activeSelf);
        Assert.False(UI("ResultBox/NextBtn").activeSelf);
        // Four deaths: the three knights the save places plus the one Deploy added.
        Assert.Equal(4, Save(csWords.DEATH));
        Assert.Equal(2, Save(csWords.CLEAR_STAGE));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AfterTheResultTheNextStageTheNextChapterOrTheLobby()
    {
        Enter(0, 1);
        Fight(true);
        Play.Do("wait 2", "tap NextBtn", "wait 0.2");
        Assert.Equal(("battle", 0, 2), (Application.loadedLevelName, csData.Inst.Chapter, csData.Inst.Stage));
        // NextBtn after a chapter's last stage: the next chapter, or the lobby past the last open one.
        (string, int, int) Next(int chapter, int specialClear = 0)
        {
            csData.Inst.Set(csWords.SPECIAL_CLEAR, specialClear);
            csData.Inst.Chapter = chapter;
            csData.Inst.Stage = 6;
            Application.LoadLevel("battle");
            Play.Do("wait 0.2");
            csBattleManager.Inst.StartBtn();
            Play.Do("wait 0.2");
            return (Application.loadedLevelName, csData.Inst.Chapter, csData.Inst.Stage);
        }
        // Chapter 0 leads to chapter 1. Chapter 8 leads to the lobby with SPECIAL_CLEAR 0 but to
        // chapter 9 with 1. Chapter 32 leads to the lobby even with 4.
        Assert.Equal(("battle", 1, 0), Next(0));
        Assert.Equal(("setting", 8, 0), Next(8));
        Assert.Equal(("battle", 9, 0), Next(8, 1));
        Assert.Equal(("setting", 32, 0), Next(32, 4));
        Application.LoadLevel("battle");
        Play.Do("wait 3");
        csBattleManager.Inst.ReplayBtn();
        Play.Do("wait 0.2");
        Assert.Equal(("battle", 0, csBattleStat.GAME_STATE.MOVE), (Application.loadedLevelName, csBattleManager.Inst.Wave, Stat.gState));
        Play.Do("key escape", "tap BackBtn", "wait 0.2");
        Assert.Equal("setting", Application.loadedLevelName);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void PauseResumeAndHelp()
    {
        Enter(0, 1);
        Play.Do("wait 2", "key escape");
        Assert.True(UI("PauseBox").activeSelf);
        Play.Do("touch .25 .3", "tap HelpBtn");
        Assert.Equal(0, Stat.Turn);
        Assert.Equal((false, true, csBattleStat.GAME_STATE.HELP), (UI("PauseBox").activeSelf, UI("HelpBox").activeSelf, Stat.gState));
        Play.Do("touch .5 .5");
        Assert.Equal((true, false, csBattleStat.GAME_STATE.FIGHT), (UI("PauseBox").activeSelf, UI("HelpBox").activeSelf, Stat.gState));
        Play.Do("tap ResumeBtn");
        Assert.Equal((false, 1f), (UI("PauseBox").activeSelf, Time.timeScale));
        Play.Do("tap QuitBtn", "wait 0.1");
        Assert.True(UI("PauseBox").activeSelf && Time.timeScale < 0.5f);
        Play.Do("tap BackBtn", "wait 0.1");
        // Leaving through BackBtn puts timeScale back to 1; being static, it would otherwise carry
        // the slowdown into the lobby.
        Assert.Equal(("setting", 1f), (Application.loadedLevelName, Time.timeScale));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ABlowsTargetIsDrawnEvenlyAmongTheLiveUnitsOfTheOtherSide()
    {
        Enter(0, 1);
        Play.Do("wait 2");
        csUnit[] grid = csGrid.Inst.GridUnits;
        // A Unity object's implicit bool keeps only the slots holding a live unit.
        csUnit[] units = grid.Where(u => u).ToArray();
        // 0: a knight's blow, among the enemies (slots 6-11); 1: an enemy's, among the knights (0-5).
        foreach (int side in new[] { 0, 1 })
        {
            int first = side == 0 ? 6 : 0;
            // With the grid emptied except for two units on the target side, each draw must pick
            // slot first or first + 4.
            Array.Clear(grid, 0, grid.Length);
            grid[first] = units[0];
            grid[first + 4] = units[1];
            // An even draw gives about 500 of 1000; since the deviation is sqrt(1000 * 0.5 * 0.5)
            // ≈ 15.8, the range 440 to 560 allows about 3.8 deviations either way.
            int hits = Enumerable.Range(0, 1000).Count(i => Stat.GetTarget(side) == first);
            Assert.InRange(hits, 440, 560);
        }
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void TheMusicPlaysEachClipOnceFromTheBattlesStart()
    {
        Enter(0, 1);
        int Playing(GameObject player)
        {
            return UnityEngine.Object.FindObjectsOfType<AudioSource>().Count(a => a.gameObject == player && a.isPlaying);
        }
        Assert.Equal(1, Playing(GameObject.Find("Music")));
        // A player with more channels than clips leaves the spare channels silent.
        GameObject player = Kit.Obj("Music2", null, false);
        csMusic music = player.AddComponent<csMusic>();
        Kit.Set(music, "channelCount", 3);
        Kit.Set(music, "clips", new[] { AudioClip.Create("clip", 22050, 1, 44100, false) });
        player.SetActive(true);
        Play.Do("wait 1");
        Assert.Equal(1, Playing(player));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void TheDownwardLayoutPlacesThePanelsFromTheBottom()
    {
        // The setup runs in the lobby: SoundBtn opens the settings, BlockDirBtn switches to the
        // downward layout, and the back key closes the box.
        Enter(0, 1, d => Play.Do("tap SoundBtn", "tap BlockDirBtn", "key escape"));
        Play.Do("wait 2");
        Play.TouchSide(true);
        // Panels sit 72 units apart, the front one lowest at -252, so the fifth is at -252 + 72 *
        // 4 = 36.
        Assert.Equal(new float[] { -252, -180, -108, -36, 36 }, csBattleManager.Inst.panelScs.Select(p => p.panelTf.localPosition.y));
        Assert.Equal(-252, UI("TappedPanel").transform.localPosition.y);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void TheTravellingShopSellsRunesPotionsAndCharms()
    {
        Enter(3, 0);
        Assert.Equal("Map", GameObject.Find("shopkeeper(Clone)").transform.parent.name);
        Fight(true, 4);
        // activeSelf reads the button's own flag, which is true here even while its ResultBox is
        // hidden during the fight.
        Assert.True(UI("ResultBox/ShopBtn").activeSelf);
        Fight(true);
        Play.Do("wait 2", "tap ShopBtn", "wait 0.1");
        csItemTemplate[] cards = UnityEngine.Object.FindObjectsOfType<csItemTemplate>();
        Assert.Equal(new[] { "MISC0", "MISC1", "MISC2", "POTI", "POTI", "POTI", "MISC18" },
            cards.Select(c => c.prefix + (c.prefix == csItemTemplate.PREFIX.POTI ? "" : c.GetID().ToString())));
        long gold = csData.Inst.Gold;
        int runes = Save(csWords.MISC_QUANT + 0) + 1;
        Play.Do("tap Item(Clone) 1", "tap SellBtn");
        Assert.Equal(("Fire Rune", "200 gold", gold - 200, runes, "49"),
            (Play.Text("explainLabel").Split('\r')[0], Play.Text("sellLabel"), csData.Inst.Gold, Save(csWords.MISC_QUANT + 0), cards[0].QuantLbl.text));
        csData.Inst.Gold = 100;
        Play.Do("tap SellBtn");
        Assert.Equal(("Not enough gold", runes), (Play.Text("infoLbl"), Save(csWords.MISC_QUANT + 0)));
        csData.Inst.Gold = 100000;
        Play.Do("tap Item(Clone) 4");
        // Eleven taps on one potion: the eleventh is refused as out of stock, leaving 10 bought.
        for (int i = 0; i < 11; i++)
            Play.Do("tap SellBtn");
        Assert.Equal(("Out of stock", 10), (Play.Text("infoLbl"), Save(csWords.POTI_QUANT + cards[3].GetID())));
        Play.Do("tap Item(Clone) 7", "tap SellBtn");
        Assert.Equal(("100 gem", "Not enough gems", 5), (Play.Text("sellLabel"), Play.Text("infoLbl"), Save(csWords.MISC_QUANT + 18)));
        // With 100 gems available, one purchase adds 25 (5 becomes 30) and spends all 100.
        TapjoyUnity.Tapjoy.SetBalance(100);
        Play.Do("tap SellBtn", "tap CloseBtn");
        Assert.Equal((30, 0, false), (Save(csWords.MISC_QUANT + 18), csData.Inst.Gem, UI("ShopBox").activeSelf));
        Play.Do("tap ShopBtn", "wait 0.1", "tap Item(Clone) 5", "tap SellBtn");
        Assert.Equal(1, Save(csWords.POTI_QUANT + cards[4].GetID()));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void BlowsFollowTheSavedStatsAndSkillsIgnoreDefence()
    {
        Enter(0, 1, d =>
        {
            d.Set(csWords.RING + 1, 1);
            d.Set(csWords.POTION + 1, 1);
            d.Set(csWords.TRAIT + 1, "6");
            d.Set(csWords.LCK + 1, 100f);
        });
        Play.Do("wait 2");
        // Slot 5 holds unit 1 on a new save, whose LOCATION values read 0, 0, 0, 3, 2, 1.
        csUnit knight = csGrid.Inst.GridUnits[5];
        csStat st = knight.GetStatSc();
        Assert.Equal((85, 16, 4, 100, 0), (st.MaxHP, st.ATK, st.DEF, st.LCK, Save(csWords.POTION + 1)));
        csStat enemy = csGrid.Inst.GridUnits[6].GetStatSc();
        int hp = enemy.HP;
        knight.Attack(6);
        // A blow takes twice the gap between ATK and the enemy's DEF: 2 * (16 - DEF).
        Assert.Equal(hp - 2 * (16 - enemy.DEF), enemy.HP);
        hp = enemy.HP;
        enemy.DEF = 100;
        knight.Attack(6);
        Assert.Equal(hp - 2, enemy.HP);
        csStat[] enemies = csGrid.Inst.GridUnits.Skip(6).Select(u => u.GetStatSc()).ToArray();
        foreach (csStat e in enemies)
            e.DEF = 100;
        hp = enemies.Sum(e => e.HP);
        csBattleManager.Inst.GetComponent<csSkillAttack>().StartCoroutine("SkillAttack");
        // With every enemy's DEF at 100, the skill still takes exactly GetSkillPower(0, 1) from
        // their total HP.
        Assert.Equal(hp - csData.Inst.GetSkillPower(0, 1), enemies.Sum(e => e.HP));
        Assert.Empty(Play.Errors);
    }
}
