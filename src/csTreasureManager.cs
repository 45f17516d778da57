using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The loot of a battle: one roll for each cleared wave, shown on the result box and saved there.
/// </summary>
public class csTreasureManager : MonoBehaviour
{
    static csTreasureManager inst;
    public static csTreasureManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csTreasureManager>();
            }
            return inst;
        }
    }

    [SerializeField] UISprite[] treasureSprs;
    [SerializeField] UILabel[] treasureLbls;
    List<string> sprites = new List<string>();
    List<string> keys = new List<string>();
    List<int> quants = new List<int>();

    /// <summary>
    /// Rolls like one slot of csSpecial.CreateTreasure: 30% nothing, 10% equipment (a ring half the
    /// time, else a necklace or a potion; one in twenty a jewel instead), 30% gold, 30% runes. The
    /// equipment reaches one tier (EQUIPn) higher every six chapters; the gold grows with the
    /// chapter and the runes are those the chapter's shop sells.
    /// </summary>
    public void CreateTreasure(int wave)
    {
        int chapter = csData.Inst.Chapter;
        float f = Random.Range(0f, 1f);
        if (f < 0.3f)
        {
            return;
        }
        if (f < 0.4f)
        {
            if (Random.Range(0f, 1f) < 0.05f)
            {
                int jewel = Random.Range(9, 18);
                Add("misc" + jewel, csWords.MISC_QUANT + jewel, 1);
                return;
            }
            int[][] tiers = { csData.Inst.EQUIP0, csData.Inst.EQUIP1, csData.Inst.EQUIP2, csData.Inst.EQUIP3, csData.Inst.EQUIP4, csData.Inst.EQUIP5 };
            int[] tier = tiers[Random.Range(0, System.Math.Min(chapter / 6, 5) + 1)];
            int id = Random.Range(tier[0], tier[1]);
            f = Random.Range(0f, 1f);
            if (f < 0.5f)
            {
                Add("ring" + (id - 1), csWords.RING_QUANT + id, 1);
            }
            else if (f < 0.75f)
            {
                Add("neck" + (id - 1), csWords.NECK_QUANT + id, 1);
            }
            else
            {
                Add("poti" + (id - 1), csWords.POTI_QUANT + id, 1);
            }
        }
        else if (f < 0.7f)
        {
            Add("gold", csWords.GOLD, Random.Range(50, 100) * (chapter + 1));
        }
        else
        {
            int rune = Random.Range(0, System.Math.Min(chapter, 8) + 1);
            Add("misc" + rune, csWords.MISC_QUANT + rune, Random.Range(1, 4));
        }
    }

    void Add(string sprite, string key, int quant)
    {
        sprites.Add(sprite);
        keys.Add(key);
        quants.Add(quant);
    }

    /// <summary>
    /// Shows each drop (the other slots hidden) and adds it to the save, as csSpecial.DisplayTreasure
    /// does; the gold, the battle's included, is saved last.
    /// </summary>
    public void TreasureResult()
    {
        for (int i = 0; i < treasureSprs.Length; i++)
        {
            treasureSprs[i].gameObject.SetActive(i < keys.Count);
            if (i >= keys.Count)
            {
                continue;
            }
            treasureSprs[i].spriteName = sprites[i];
            treasureLbls[i].text = quants[i].ToString();
            if (keys[i] == csWords.GOLD)
            {
                csData.Inst.Gold += quants[i];
            }
            else
            {
                csData.Inst.Set(keys[i], csData.Inst.GetInt(keys[i]) + quants[i]);
            }
        }
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
    }
}
