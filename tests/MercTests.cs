/*
 * Drives the lobby with Play's scripted taps, key presses and waits, then reads labels, sprites
 * and the values csData saves. It covers the knight box, level-up, the stance switch, the item and
 * skill boxes, and the whole tutorial from the lobby into battle. Each test starts its own save
 * through Play.StartCompleted, StartWithGold or Play.Start. Play.Start(keepSave: true) restarts
 * over the same save to prove a change was stored. The static helpers look the managers up again
 * on every read, so they follow the objects of the latest start. Every test ends by requiring
 * Play.Errors to be empty, so any error logged on the way fails it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The knights', items' and skills' boxes and the lobby tutorial, played through the host.</summary>
public class MercTests
{
    static csLobbyManager Lobby { get { return Play.Find<csLobbyManager>(); } }
    static csMercManager Merc { get { return Play.Find<csMercManager>(); } }
    static csData Data { get { return csData.Inst; } }

    /// <summary>A label of the open knight's info box, e.g. "charaView/hpLbl".</summary>
    static string Info(string path)
    {
        // A path with no such child leaves FindChild with null, so the read throws instead of
        // yielding an empty text.
        return Merc.CharaInfoBox.transform.FindChild(path).GetComponent<UILabel>().text;
    }

    static string Text(string name)
    {
        // Under Unity's rules GameObject.Find returns only active objects, so a read through this
        // also shows that the label is on screen.
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    static csMercTemplate[] Cards()
    {
        // The sort key puts higher rows first and, within a row, smaller x first. A card at (100,
        // 50) scores -49900 and one at (-100, -50) scores 49900, so the top card comes first. The
        // order holds while a row's x spread stays under 1000 per unit of y between rows.
        return Object.FindObjectsOfType<csMercTemplate>().OrderBy(c => -c.transform.localPosition.y * 1000 + c.transform.localPosition.x).ToArray();
    }

    static string[] Items()
    {
        // Each entry joins the card's prefix to its id, so the iron ring reads "RING1". The list
        // keeps whatever order FindObjectsOfType returns.
        return Object.FindObjectsOfType<csItemTemplate>().Select(c => c.prefix.ToString() + c.GetID()).ToArray();
    }

    /// <summary>A save whose tutorial is complete, with that gold, started again.</summary>
    static void StartWithGold(long gold)
    {
        // The first start makes a fresh save and the flags are written into it. The second start
        // keeps that save, so the lobby loads with the tutorial done and exactly that gold.
        Play.Start();
        Data.Set(csWords.TUTORIAL_COMPLETE, true);
        Data.Set(csWords.GOLD, gold);
        Play.Start(keepSave: true);
    }

    /// <summary>Knight 1's card is the fourth one made (cards are laid out in id order).</summary>
    static void OpenKnight1()
    {
        Play.Do("tap MercBtn", "tap MercCard(Clone) 4");
    }

    [Fact]
    public void MercBoxShowsTheHirePriceAndACardPerKnightAndTheBackKeyClosesTheKnightThenTheBox()
    {
        Play.StartCompleted();
        OpenKnight1();
        Assert.Equal("hire [ffff00]2000 gold[-]", Lobby.addUnitGoldLbl.text);
        // The weapon sprites come in screen order, top row first.
        Assert.Equal(new[] { "w_1", "w_3", "w_10", "w_4" }, Cards().Select(c => c.weaponSpr.spriteName));
        Assert.True(Merc.CharaInfoBox.activeSelf);
        Assert.Equal(new[] { "Soldier", "Lv.1", "HP 55", "ATK 15", "DEF 4", "LCK 5", "90 gold" },
            new[] { "classLbl", "lvLbl", "hpLbl", "atkLbl", "defLbl", "lckLbl", "unitCostLbl" }.Select(l => Info("charaView/" + l)));
        // The back key closes one layer at a time: first the knight's box, returning the state to
        // MERC, then the merc box itself.
        Play.Do("key escape");
        Assert.False(Merc.CharaInfoBox.activeSelf);
        Assert.Equal(csLobbyManager.UISTATE.MERC, Lobby.uiState);
        Play.Do("key escape");
        Assert.False(Lobby.MercBox.activeSelf);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AHiredSellswordGetsACardAndAFullRosterShowsMaxAndRefusesAHire()
    {
        Play.StartCompleted();
        // 180 gems is exactly the Mercenary's price, so the gem hire succeeds and fills slot 5.
        // Its card, the fifth, sorts last on screen.
        TapjoyUnity.Tapjoy.SetBalance(180);
        Play.Do("tap SellswordBtn", "tap GemHire", "key escape", "tap MercBtn");
        Assert.Equal(5, Cards().Length);
        Assert.Equal("ch_-3", Cards()[4].iconSpr.spriteName);
        // Setting TRUE_ID 6 to 15 marks those slots taken and brings the roster to 15. At that
        // ceiling the hire label reads MAX and a hire is refused.
        for (int i = 6; i <= 15; i++)
            Data.Set(csWords.TRUE_ID + i, 1);
        // The box is closed and reopened so that its cards are built again from the save.
        Play.Do("key escape", "tap MercBtn");
        Assert.Equal("MAX", Lobby.addUnitGoldLbl.text);
        Assert.Equal(15, Cards().Length);
        Play.Do("key escape", "tap SellswordBtn", "tap GemHire");
        Assert.Equal("No room for another knight", Lobby.infoLbl.text);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void LevelUpPaysTheCostRaisesTheStatsAndIsKept()
    {
        // 100 gold less the 90-gold cost leaves 10. The cost label still reads 90 at level 2.
        StartWithGold(100);
        OpenKnight1();
        Play.Do("tap LevelUpBtn");
        Assert.Equal("10", Lobby.goldLbl.text);
        Assert.Equal("Lv.2", Info("charaView/lvLbl"));
        Assert.Equal("90 gold", Info("charaView/unitCostLbl"));
        float hp = Data.GetFloat(csWords.HP + 1);
        // HP 55 rises by 5 to 8. The result label reads "perfect" only at the top, 63; otherwise
        // it reads "+" and the gain, so 61 shows "+6".
        Assert.InRange(hp, 60, 63);
        Assert.Equal("HP " + hp, Info("charaView/hpLbl"));
        Assert.Equal(hp == 63 ? "perfect" : "+" + (hp - 55), Info("resultLbl0"));
        // Once 2.1 seconds have passed, the result label is hidden again.
        Play.Do("wait 2.1");
        Assert.False(Merc.CharaInfoBox.transform.FindChild("resultLbl0").gameObject.activeSelf);

        // 10 gold is short of the 90 needed, so the tap is refused and the level stays at 2.
        Play.Do("tap LevelUpBtn");
        Assert.Equal("Not enough gold", Lobby.infoLbl.text);
        Assert.Equal("Lv.2", Info("charaView/lvLbl"));

        Play.Start(keepSave: true);
        OpenKnight1();
        Assert.Equal("Lv.2", Info("charaView/lvLbl"));
        Assert.Equal("HP " + hp, Info("charaView/hpLbl"));
        // Although knight 1's card is made fourth, it sorts first on screen, so Cards()[0] is its
        // card.
        Assert.Equal(2, Cards()[0].GetLevel());

        // At the top level the button does nothing.
        StartWithGold(5000);
        // MaxULevel shows as Lv.50. At that level the tap spends no gold and changes nothing.
        Data.Set(csWords.LEVEL + 1, Data.MaxULevel);
        OpenKnight1();
        Play.Do("tap LevelUpBtn");
        Assert.Equal("5000", Lobby.goldLbl.text);
        Assert.Equal("Lv.50", Info("charaView/lvLbl"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void StanceChangeSwitchesBetweenTheKnightAndItsWeapon()
    {
        Play.StartCompleted();
        OpenKnight1();
        // The first tap hides charaView and shows the weapon's own level, star, stats and cost.
        // The second tap brings back the knight's view and hides the weapon's.
        Play.Do("tap StanceChangeBtn");
        Assert.False(Merc.CharaInfoBox.transform.FindChild("charaView").gameObject.activeSelf);
        Assert.Equal(new[] { "Lv.1", "1", "ATK 5", "DEF 1", "60 gold" },
            new[] { "wpLvLbl", "wpStarLbl", "wpAtkLbl", "wpDefLbl", "weaponCostLbl" }.Select(l => Info("weaponView/" + l)));
        Assert.Equal("w_1", Merc.CharaInfoBox.transform.FindChild("weaponView/weaponSpr").GetComponent<UISprite>().spriteName);
        Play.Do("tap StanceChangeBtn");
        Assert.True(Merc.CharaInfoBox.transform.FindChild("charaView").gameObject.activeSelf);
        Assert.False(Merc.CharaInfoBox.transform.FindChild("weaponView").gameObject.activeSelf);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ItemBoxListsSellsAndEquipsTheOwnedItems()
    {
        Play.StartCompleted();
        // The short wait lets the box build its cards. A completed start owns the iron ring and
        // MISC18.
        Play.Do("tap ItemBtn", "wait 0.1");
        Assert.Equal(new[] { "RING1", "MISC18" }, Items());
        Play.Do("tap ItemCard(Clone) 2");
        Assert.Equal("Lucky Charm\r\nBrings luck to the one who carries it.", Text("explainLbl"));
        Play.Do("tap SellBtn");
        Assert.Equal("500", Lobby.goldLbl.text);
        // The sale raises gold to 500 and leaves a quantity of 4 in the save.
        Assert.Equal(4, Data.GetInt(csWords.MISC_QUANT + 18));
        Play.Do("key escape");

        OpenKnight1();
        // Tapping slot 0 from the knight's view enters EQUIP, where the misc item is not listed.
        Play.Do("tap 0");
        Assert.Equal(csLobbyManager.UISTATE.EQUIP, Lobby.uiState);
        Assert.Equal(new[] { "RING1" }, Items());
        Play.Do("tap ItemCard(Clone)");
        Assert.Equal("Iron Ring\r\nHP +10", Text("explainLbl"));
        // In EQUIP the same button puts the ring on instead of selling it. HP goes from 55 to 65,
        // the state returns to MERC_VIEW and the item box closes.
        Play.Do("tap SellBtn");
        Assert.Equal("HP 65", Info("charaView/hpLbl"));
        Assert.Equal(csLobbyManager.UISTATE.MERC_VIEW, Lobby.uiState);
        Assert.Null(GameObject.Find("itemBox"));
        Assert.Equal(1, Data.GetInt(csWords.RING + 1));
        // The worn ring is no longer counted as owned, so only MISC18 stays in the list.
        Play.Do("key escape", "key escape", "tap ItemBtn", "wait 0.1");
        Assert.Equal(new[] { "MISC18" }, Items());

        // A ring put on over another gives the first one back; the last one sold leaves the list.
        Data.Set(csWords.RING_QUANT + 2, 1);
        Play.Do("key escape");
        OpenKnight1();
        // Ring 2 replaces ring 1. Ring 1's quantity goes back to 1, ring 2's falls to 0, and the
        // stats move from the iron ring's HP +10 to ATK 15 + 2.
        Play.Do("tap 0", "tap ItemCard(Clone)", "tap SellBtn");
        Assert.Equal(2, Data.GetInt(csWords.RING + 1));
        Assert.Equal(new[] { 1, 0 }, new[] { Data.GetInt(csWords.RING_QUANT + 1), Data.GetInt(csWords.RING_QUANT + 2) });
        Assert.Equal("HP 55", Info("charaView/hpLbl"));
        Assert.Equal("ATK 17", Info("charaView/atkLbl"));
        // Selling the returned ring raises gold from 500 to 800, and the ring leaves the list.
        Play.Do("key escape", "key escape", "tap ItemBtn", "wait 0.1", "tap ItemCard(Clone)", "tap SellBtn");
        Assert.Equal("800", Lobby.goldLbl.text);
        Assert.Equal(new[] { "MISC18" }, Items());
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SkillBoxListsTheLearnedSkills()
    {
        Play.StartCompleted();
        Play.Do("tap SkillBtn", "wait 0.1");
        // Collects one column's texts, by label name, only from labels inside skill rows.
        // SelectMany then joins the level, name and explanation columns in that order.
        System.Func<string, string[]> rows = name => Object.FindObjectsOfType<UILabel>()
            .Where(l => l.name == name && l.transform.parent.name == "SkillRow(Clone)").Select(l => l.text).ToArray();
        Assert.Equal(new[] { "Lv.1", "Charge", "Rushes at the enemy. Ignores defence." },
            new[] { "lvLbl", "nameLbl", "explaLbl" }.SelectMany(rows));
        Data.DiscoverSkill(10);
        // Closing and reopening the box rebuilds its rows, so the newly discovered skill shows.
        Play.Do("tap SkillBtn", "tap SkillBtn", "wait 0.1");
        Assert.Equal(new[] { "Charge", "Piercing Arrow" }, rows("nameLbl"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void TheTutorialRunsFromTheLobbysFirstContinueToTheBattlesContinue()
    {
        Play.Start();
        // Three continues and a finger tap reach the merc box with the four starting knights.
        Play.Do("tap taptocon", "tap taptocon", "tap taptocon", "tap finger");
        Assert.Equal(4, Cards().Length);
        Play.Do("tap finger");
        // The finger's tap picks knight 1 as CasheMrcTmplt.
        Assert.Equal("460", Lobby.goldLbl.text);
        Assert.Equal(1, Merc.CasheMrcTmplt.GetID());
        // Five scripted level-ups take knight 1 from Lv.1 to Lv.6 and spend the gold down to 1.
        Play.Do("tap taptocon", "tap finger", "tap finger", "tap finger", "tap finger", "tap finger");
        Assert.Equal("1", Lobby.goldLbl.text);
        Assert.Equal(6, Data.GetInt(csWords.LEVEL + 1));
        Assert.Equal("Lv.6", Info("charaView/lvLbl"));

        // The scripted evolution: a star-1 class at level 1, a trait, the level-1 cost.
        Play.Do("tap taptocon", "tap taptocon", "tap taptocon", "tap finger");
        int cls = Data.GetInt(csWords.CLASS + 1);
        Assert.Contains(cls, new[] { 10, 11 });
        Assert.Equal(csInfo.Inst.GetClassName(cls), Info("charaView/classLbl"));
        // Evolution puts the knight back at level 1 with the level-1 cost. Either class may be
        // chosen, so only the class label's match with that class is checked.
        Assert.Equal(new[] { "Lv.1", "90 gold", "HP 52" }, new[] { "lvLbl", "unitCostLbl", "hpLbl" }.Select(l => Info("charaView/" + l)));
        Assert.NotEqual("", Info("charaView/traitLbl"));
        Assert.Equal("perfect", Info("resultLbl3"));

        // The iron ring equipped, the weapon's view, the back key.
        Play.Do("tap taptocon", "tap finger", "tap finger", "tap finger");
        // Equipping moves the ring from stock onto the knight. HP goes from 52 to 62.
        Assert.Equal(1, Data.GetInt(csWords.RING + 1));
        Assert.Equal(0, Data.GetInt(csWords.RING_QUANT + 1));
        Assert.Equal("HP 62", Info("charaView/hpLbl"));
        Play.Do("tap finger");
        Assert.True(Merc.CharaInfoBox.transform.FindChild("weaponView").gameObject.activeSelf);
        Play.Do("tap taptocon", "key escape", "wait 0.1");
        Assert.False(Lobby.MercBox.activeSelf);

        // Chapter, stage, the fourth knight placed, and the chapter's event before its battle.
        Play.Do("tap taptocon", "tap finger", "tap finger", "wait 0.1", "tap finger", "wait 0.1", "tap taptocon", "tap finger", "tap finger");
        // Data.Locs records where the knights were placed.
        Assert.Equal(new[] { 0, 0, 4, 3, 2, 1 }, Data.Locs);
        Play.Do("tap taptocon", "tap finger", "wait 0.2");
        Assert.Equal(4, Data.GetInt(csWords.LOCATION + 2));
        Assert.Equal("event", Application.loadedLevelName);

        // The battle's tutorial stops the game until its Continue, which completes the save's tutorial.
        Play.Do("wait 10");
        // While the battle's tutorial is showing, the game is in TUTORIAL and Time.timeScale is 0,
        // so the battle is stopped.
        Assert.Equal(("battle", csBattleStat.GAME_STATE.TUTORIAL, 0f), (Application.loadedLevelName, csBattleStat.Inst.gState, Time.timeScale));
        Assert.Equal("Read this information to help you defeat the monster king!", Text("TutorLbl"));
        // Every grid unit after the first six must be empty.
        Assert.DoesNotContain(csGrid.Inst.GridUnits.Skip(6), u => u);
        Play.Do("tap ContinueBtn", "wait 3");
        Assert.True(Data.GetBool(csWords.TUTORIAL_COMPLETE));
        Assert.Equal((csBattleStat.GAME_STATE.FIGHT, 1f), (csBattleStat.Inst.gState, Time.timeScale));
        Assert.Null(GameObject.Find("BattleTutorial"));
        Assert.Empty(Play.Errors);
    }
}
