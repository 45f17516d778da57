using UnityEngine;

/// <summary>
/// A unit's fighting values: a knight's from the save, an enemy's from the stat tables. The fight
/// uses HP, ATK, DEF, LCK (the critical chance in percent) and GOLD (an enemy's bounty); the
/// effects are kept in the callers' order.
/// </summary>
public class csStat : MonoBehaviour
{
    public int ATK;
    public int HP, MaxHP, DEF, LCK, GOLD;
    public float[] effects;

    /// <summary>
    /// Knight id's HP, ATK, DEF and LCK with the weapon, the equipped RING, NECKLACE, RING2, MEDAL
    /// and POTION and the trait factors, as its card shows them (csMercTemplate); the potion is
    /// used up by the battle.
    /// </summary>
    public void SetStat(int id)
    {
        csData d = csData.Inst;
        csMercTemplate t = gameObject.AddComponent<csMercTemplate>();
        t.SetID(id);
        t.SetEquipmentStat(d.GetInt(csWords.RING + id), d.GetInt(csWords.NECKLACE + id), d.GetInt(csWords.RING2 + id),
            d.GetInt(csWords.MEDAL + id), d.GetInt(csWords.POTION + id));
        t.SetTraits();
        t.SetCharaStat(d.GetFloat(csWords.HP + id), d.GetFloat(csWords.ATK + id), d.GetFloat(csWords.DEF + id), d.GetFloat(csWords.LCK + id));
        t.SetWeaponStat(d.GetFloat(csWords.WEAPON_ATK + id), d.GetFloat(csWords.WEAPON_DEF + id));
        float[] s = t.GetDisplayedStats();
        Destroy(t);
        d.Delete(csWords.POTION + id);
        Keep((int)(s[0] + .5f), (int)(s[1] + .5f), (int)(s[2] + .5f), (int)(s[3] + .5f), 0);
    }

    /// <summary>
    /// A boss: gold comes before lck here.
    /// </summary>
    public void SetStat(int hp, int atk, int def, int gold, int lck, int sleep, int paral, int berser, float addDmg, float cri, float heal, float poison, float bleed, int douAtk, int rowAtk, int colAtk, int ignoreDef)
    {
        Keep(hp, atk, def, lck, gold, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douAtk, rowAtk, colAtk, ignoreDef);
    }

    public void SetStat(int hp, int atk, int def, int lck, int gold, int sleep, int paral, int berser, float addDmg, float cri, float heal, float poison, float bleed, int douAtk, int rowAtk, int colAtk, int ignoreDef, int cloak, int armorBreak, int weaken, int pierce, int silence)
    {
        Keep(hp, atk, def, lck, gold, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douAtk, rowAtk, colAtk, ignoreDef,
            cloak, armorBreak, weaken, pierce, silence);
    }

    void Keep(int hp, int atk, int def, int lck, int gold, params float[] effects)
    {
        HP = MaxHP = hp;
        ATK = atk;
        DEF = def;
        LCK = lck;
        GOLD = gold;
        this.effects = effects;
    }
}
