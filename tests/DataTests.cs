/*
 * Checks csData's tables through its own readers after a fresh Play.Start, and that a csLocalize
 * label follows the system language.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void WeaponStarIsTheBandOfTenAndZeroPastAHundred()
    {
        Play.Start();
        csData d = csData.Inst;
        // The star is the band of ten a value falls in, never below 1: 10 gives 1, 11 gives 2, 25
        // gives 3 and 100 gives 10, and past 100 it drops to 0.
        Assert.Equal(new[] { 1, 1, 1, 2, 3, 10, 0 }, new[] { -5, 0, 10, 11, 25, 100, 101 }.Select(d.GetWeaponStar));
    }

    /// <summary>Every row a battle, a level-up or a star can read parses as its reader parses it.</summary>
    [Fact]
    public void EveryTableRowTheGameReadsParses()
    {
        Play.Start();
        csData d = csData.Inst;
        // 330 enemy rows, 66 boss rows and 9 special boss rows, each with its own column count and
        // first decimal column.
        for (int row = 0; row < 330; row++)
            Parses(d.GetEnemyStat(row), 22, 8);
        for (int row = 0; row < 66; row++)
            Parses(d.GetBossStat(row), 13, 4);
        for (int row = 0; row < 9; row++)
            Parses(d.GetSpecialBossStat(row), 17, 8);
        for (int lv = 1; lv <= d.MaxULevel; lv++)
        {
            Assert.True(d.GetUnitLevelUpCost(lv) > 0 && d.GetWeaponLevelUpCost(lv) > 0 && d.GetSkillLevelUpCost(lv) > 0);
            for (int skill = 0; skill <= d.KindOfSkill; skill++)
                Assert.True(d.GetSkillPower(skill, lv) > 0);
        }
        for (int star = 0; star <= 10; star++)
            Assert.All(d.GetWeaponValue(star).Split(','), v => int.Parse(v));
        for (int star = 0; star <= 5; star++)
        {
            Assert.All(d.GetUnitValue(star).Split(','), v => int.Parse(v));
            Assert.All(d.GetSkillValue(star).Split(','), v => int.Parse(v));
        }
        // The first five unit level-ups together may cost at most 460.
        Assert.True(Enumerable.Range(1, 5).Sum(d.GetUnitLevelUpCost) <= 460);
    }

    [Fact]
    public void LocalizedLabelsShowTheirWordInTheSystemLanguage()
    {
        Play.StartCompleted();
        Assert.Equal("Place at least 4 knights", DeployHint());
        // keepSave carries the completed save into the Korean start, so the lobby opens without
        // the tutorial.
        Play.Start("ko-KR", keepSave: true);
        Assert.Equal("기사를 4명 이상 배치하세요", DeployHint());
    }

    /// <summary>The deploy box's hint, a csLocalize label, as the box opens for the first stage.</summary>
    static string DeployHint()
    {
        Play.Do("tap ReadyBtn", "tap 0", "wait 0.1", "tap Stage1", "wait 0.1");
        return GameObject.Find("deployHint").GetComponent<UILabel>().text;
    }

    /// <summary>Five decimal columns from firstFloat on, whole numbers elsewhere.</summary>
    static void Parses(string[] cols, int count, int firstFloat)
    {
        Assert.True(cols.Length >= count);
        for (int i = 0; i < count; i++)
            if (i >= firstFloat && i < firstFloat + 5)
                float.Parse(cols[i]);
            else
                int.Parse(cols[i]);
    }
}
