/*
 * Holds one mercenary's base stats, the flat bonuses and trait text of five equipment slots, and a
 * list of trait IDs, and shows them on UILabel, UISprite and star objects. The equipment setters
 * fill the slots from csInfo rows. SetTraits then joins the saved traits with the slot traits and
 * turns them into four multipliers. Shown values are the base stat times its multiplier plus the
 * flat bonuses, so SetCharaStat, SetWeaponStat, SetEquipmentStat and SetTraits must all run before
 * SetDisplay or GetDisplayedStats. Level and weapon values are read back by parsing label text.
 */
using UnityEngine;
using System;

public class csMercTemplate : MonoBehaviour
{
    //===============================================[id]
    private int essentialID;

    //===============================================[star]
    private int star;

    //===============================================[class]
    private int classID;

    //===============================================[weapon]
    private int weaponID;

    //===============================================[trait]
    private int[] personalTraits;

    //===============================================[true stats]
    private float mhp;
    /// <summary>
    /// Base stats from SetCharaStat and weapon bonuses from SetWeaponStat; GetTrueStats returns
    /// exactly these.
    /// </summary>
    private float atk;
    private float def;
    private float lck;
    private float wpatk;
    private float wpdef;

    //===============================================[equipped stats]
    private int ringhp;
    /// <summary>
    /// Flat bonuses parsed from each item's row; they are added after the trait multiplier, so
    /// traits never scale them.
    /// </summary>
    private int ringatk;
    private int ringdef;

    private int neckhp;
    private int neckatk;
    private int neckdef;

    private int ring2hp;
    private int ring2atk;
    private int ring2def;

    private int medahp;
    private int medaatk;
    private int medadef;

    private int potihp;
    private int potiatk;
    private int potidef;

    //===============================================[equipped traits]
    private string ringTrait;
    /// <summary>
    /// Trait text from each item's row; SetTraits joins these with '/', so each must parse as
    /// integer trait IDs.
    /// </summary>
    private string neckTrait;
    private string ring2Trait;
    private string medaTrait;
    private string potiTrait;

    //===============================================[personal trait factors]
    private float[] factors;

    //===============================================[display]
    [SerializeField] private UILabel lvLbl;
    [SerializeField] private UILabel hpLbl;
    [SerializeField] private UILabel atkLbl;
    [SerializeField] private UILabel defLbl;
    [SerializeField] private UILabel lckLbl;
    [SerializeField] private UILabel wpLvlLbl;
    [SerializeField] private UILabel wpStarLbl;
    public UISprite iconSpr;
    public UISprite weaponSpr;
    /// <summary>
    /// StarActivator indexes 0 to 4, so the array needs at least five entries.
    /// </summary>
    [SerializeField] private GameObject[] stars; /*SetStar()*/

    private Transform mrcTf;
    public Transform MrcTf
    {
        get
        {
            return this.mrcTf;
        }
    }

    void Awake()
    {
        mrcTf = transform;
    }

    public void SetID(int i)
    {
        essentialID = i;
    }
    public int GetID()
    {
        return essentialID;
    }

    public void SetLevel(int lvl)
    {
        lvLbl.text = csWords.lvStr + lvl;
    }
    public int GetLevel()
    {
        // Splits the label on '.' and parses the second piece, so the text written by SetLevel
        // must have one '.' just before the number; any other text makes Int32.Parse throw.
        return Int32.Parse(lvLbl.text.Split(new Char[] { '.' })[1]);
    }

    public void SetEquipmentStat(int ringid, int neckid, int ring2id, int medalid, int potionid)
    {
        // Each setter overwrites both the bonuses and the trait text of its slot; call SetTraits
        // afterwards so the new traits reach the multipliers.
        SetRing(ringid);
        SetRing2(ring2id);
        SetNecklace(neckid);
        SetMedal(medalid);
        SetPotion(potionid);
    }

    public void SetTraits() // this == merc
    {
        string trFromData = csData.Inst.GetString(csWords.TRAIT + essentialID); //어차피 없으면 "" 반환
        // A '/' goes in only once the running string is non-empty, so item traits follow the saved
        // ones in the order ring, necklace, second ring, medal, potion; e.g. saved "9" and ring
        // "72" give "9/72" after this step.
        trFromData += trFromData == String.Empty ? ringTrait : "/" + ringTrait;
        trFromData += trFromData == String.Empty ? neckTrait : "/" + neckTrait;
        trFromData += trFromData == String.Empty ? ring2Trait : "/" + ring2Trait;
        trFromData += trFromData == String.Empty ? medaTrait : "/" + medaTrait;
        trFromData += trFromData == String.Empty ? potiTrait : "/" + potiTrait;

        // With no traits at all, the list is cleared and every factor resets to 1, so traits from
        // earlier equipment do not linger.
        if (trFromData == String.Empty)
        {
            personalTraits = null;
            factors = SetMultiplyFactor();
            return; //지금 아무 특성이 없는 상태
        }
        // Every piece must be an integer; Int32.Parse throws on anything else.
        string[] splitted = trFromData.Split(new Char[] { '/' });
        personalTraits = new Int32[splitted.Length];
        for (int i = 0; i < personalTraits.Length; i++)
            personalTraits[i] = Int32.Parse(splitted[i]);
        //특성을 int로 파싱해서 저장 ex) personalTraits[]{09,45,72}

        factors = SetMultiplyFactor();
    }

    public void SetWeaponStat(float wpat, float wpdf)
    {
        wpatk = wpat;
        wpdef = wpdf;
    }
    public void SetCharaStat(float hp, float at, float df, float lk)
    {
        mhp = hp;
        atk = at;
        def = df;
        lck = lk;
    }

    public void SetDisplay()
    {
        // Shown hp is mhp times factors[0] plus the hp of all five items, formatted with "0" so it
        // is rounded to a whole number; e.g. mhp 100, factor 1.12 and ring hp 10 with other items
        // 0 give 122. The language check only picks the caption.
        String hp = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]hp[-] : " + ((mhp * factors[0]) + ringhp + neckhp + ring2hp + medahp + potihp).ToString("0") : "[FFFF00]체력[-] : " + ((mhp * factors[0]) + ringhp + neckhp + ring2hp + medahp + potihp).ToString("0");
        hpLbl.text = hp;
        // Attack and defence also add the weapon bonus before the item bonuses.
        String atk = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]atk[-] : " + ((this.atk * factors[1]) + wpatk + ringatk + neckatk + ring2atk + medaatk + potiatk).ToString("0") : "[FFFF00]공격[-] : " + ((this.atk * factors[1]) + wpatk + ringatk + neckatk + ring2atk + medaatk + potiatk).ToString("0");
        atkLbl.text = atk;
        String def = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]def[-] : " + ((this.def * factors[2]) + wpdef + ringdef + neckdef + ring2def + medadef + potidef).ToString("0") : "[FFFF00]방어[-] : " + ((this.def * factors[2]) + wpdef + ringdef + neckdef + ring2def + medadef + potidef).ToString("0");
        defLbl.text = def;
        // Luck only gets its multiplier; no weapon or item bonus applies.
        String lck = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]lck[-] : " + ((this.lck * factors[3])).ToString("0") : "[FFFF00]행운[-] : " + ((this.lck * factors[3])).ToString("0");
        lckLbl.text = lck;
    }

    /// <summary>
    /// Builds the multipliers [hp, atk, def, lck] from personalTraits, each starting at 1. Trait
    /// IDs come in five tiers 35 apart (1-20, 36-55, 71-90, 106-125, 141-160), each split into runs
    /// of five for hp, atk, def and luck. An hp, atk or def trait adds its tier base (0.09, 0.14,
    /// 0.19, 0.24, 0.29) plus 0.01 per position in its run; a luck trait adds a tier step (0.01,
    /// 0.06, 0.11, 0.16, 0.21) times its position. IDs in the gaps add nothing, and traits stack by
    /// addition.
    /// </summary>
    public float[] SetMultiplyFactor()
    {
        float[] temp = { 1f, 1f, 1f, 1f }; //default = nothing

        if (personalTraits == null || personalTraits.Length == 0) return temp;

        for (int i = 0; i < personalTraits.Length; i++)
        {
            // E.g. trait 3 adds 0.09 + 0.03, giving hp 1.12; trait 43 adds 0.14 + 0.03 to attack;
            // trait 53 adds 0.06 × 3 = 0.18 to luck.
            if (personalTraits[i] >= 1 && personalTraits[i] < 6)        //1-5
                temp[0] += 0.09f + (0.01f * personalTraits[i]);
            else if (personalTraits[i] >= 6 && personalTraits[i] < 11)  //6-10
                temp[1] += 0.09f + (0.01f * (personalTraits[i] - 5));
            else if (personalTraits[i] >= 11 && personalTraits[i] < 16) //11-15
                temp[2] += 0.09f + (0.01f * (personalTraits[i] - 10));
            else if (personalTraits[i] >= 16 && personalTraits[i] < 21) //16-20
                temp[3] += 0.01f * (personalTraits[i] - 15);
            else if (personalTraits[i] >= 36 && personalTraits[i] < 41) //36-40
                temp[0] += 0.14f + (0.01f * (personalTraits[i] - 35));
            else if (personalTraits[i] >= 41 && personalTraits[i] < 46) //41-45
                temp[1] += 0.14f + (0.01f * (personalTraits[i] - 40));
            else if (personalTraits[i] >= 46 && personalTraits[i] < 51) //46-50
                temp[2] += 0.14f + (0.01f * (personalTraits[i] - 45));
            else if (personalTraits[i] >= 51 && personalTraits[i] < 56) //51-55
                temp[3] += 0.06f * (personalTraits[i] - 50);
            else if (personalTraits[i] >= 71 && personalTraits[i] < 76) //71-75
                temp[0] += 0.19f + (0.01f * (personalTraits[i] - 70));
            else if (personalTraits[i] >= 76 && personalTraits[i] < 81) //76-80
                temp[1] += 0.19f + (0.01f * (personalTraits[i] - 75));
            else if (personalTraits[i] >= 81 && personalTraits[i] < 86) //81-85
                temp[2] += 0.19f + (0.01f * (personalTraits[i] - 80));
            else if (personalTraits[i] >= 86 && personalTraits[i] < 91) //86-90
                temp[3] += 0.11f * (personalTraits[i] - 85);
            else if (personalTraits[i] >= 106 && personalTraits[i] < 111)       //106-110
                temp[0] += 0.24f + (0.01f * (personalTraits[i] - 105));
            else if (personalTraits[i] >= 111 && personalTraits[i] < 116)       //111-115
                temp[1] += 0.24f + (0.01f * (personalTraits[i] - 110));
            else if (personalTraits[i] >= 116 && personalTraits[i] < 121)       //116-120
                temp[2] += 0.24f + (0.01f * (personalTraits[i] - 115));
            else if (personalTraits[i] >= 121 && personalTraits[i] < 126)       //121-125
                temp[3] += 0.16f * (personalTraits[i] - 120);
            else if (personalTraits[i] >= 141 && personalTraits[i] < 146)       //141-145
                temp[0] += 0.29f + (0.01f * (personalTraits[i] - 140));
            else if (personalTraits[i] >= 146 && personalTraits[i] < 151)       //146-150
                temp[1] += 0.29f + (0.01f * (personalTraits[i] - 145));
            else if (personalTraits[i] >= 151 && personalTraits[i] < 156)       //151-155
                temp[2] += 0.29f + (0.01f * (personalTraits[i] - 150));
            else if (personalTraits[i] >= 156 && personalTraits[i] < 161)       //156-160
                temp[3] += 0.21f * (personalTraits[i] - 155);
        }
        return temp;
    }
    /// <summary>
    /// Returns the array stored by SetTraits, or null before SetTraits has run; callers get the
    /// same array object, not a copy.
    /// </summary>
    public float[] GetMultiplyFactor()
    {
        return factors;
    }
    //HP, AT, DF, LK, WPAT, WPDF
    public float[] GetDisplayedStats() //ui상 보이는 스탯
    {
        // Same sums as SetDisplay but unrounded, with the weapon bonuses also listed on their own
        // at the end; factors must already be set.
        float[] stats =
        {
            (mhp * factors[0]) + ringhp + neckhp + ring2hp + medahp + potihp,
            (atk * factors[1]) + wpatk + ringatk + neckatk + ring2atk + medaatk + potiatk,
            (def * factors[2]) + wpdef + ringdef + neckdef + ring2def + medadef + potidef,
            (lck * factors[3]),
            wpatk, wpdef
        };
        return stats;
    }
    public float[] GetTrueStats() //tpl에만 적용받는 스탯
    {
        float[] stats =
        {
            mhp,
            atk,
            def,
            lck,
            wpatk, wpdef
        };
        return stats;
    }

    public void SetClass(int cls)
    {
        // The class ID picks the icon by being appended to csWords.clsStr, and GetClass returns
        // it.
        iconSpr.spriteName = csWords.clsStr + cls;
        classID = cls;
    }
    public Int32 GetClass()
    {
        return classID;
    }

    /// <summary>
    /// Any negative argument reads the saved star count keyed by essentialID, so SetID must come
    /// first.
    /// </summary>
    public void SetStar(int st)
    {
        //-1은 default로 받을 때만 처리, 나머지는 0에서 5까지만 들어오니까. ex) LoadMngmt
        if (st < 0)
            star = csData.Inst.GetInt(csWords.CHARA_STAR + essentialID);
        else
            star = st;

        // Values 0 to 5 light that many stars, in order from index 0; any other value, such as 7,
        // lights all five.
        switch (star)
        {
            case 0:
                StarActivator(false, false, false, false, false);
                break;
            case 1:
                StarActivator(true, false, false, false, false);
                break;
            case 2:
                StarActivator(true, true, false, false, false);
                break;
            case 3:
                StarActivator(true, true, true, false, false);
                break;
            case 4:
                StarActivator(true, true, true, true, false);
                break;
            case 5:
                StarActivator(true, true, true, true, true);
                break;
            default:
                StarActivator(true, true, true, true, true);
                break;
        }
    }
    public Int32 GetStar()
    {
        return star;
    }
    private void StarActivator(bool bool0, bool bool1, bool bool2, bool bool3, bool bool4)
    {
        stars[0].SetActive(bool0);
        stars[1].SetActive(bool1);
        stars[2].SetActive(bool2);
        stars[3].SetActive(bool3);
        stars[4].SetActive(bool4);
    }
    
    public void SetWeaponSprite(int w)
    {
        // GetWeaponSprite returns this ID, not the sprite name built from csWords.wpnStr.
        weaponSpr.spriteName = csWords.wpnStr + w;
        weaponID = w;
    }
    public int GetWeaponSprite()
    {
        return weaponID;
    }
    public void SetWeaponLevel(int l)
    {
        wpLvlLbl.text = csWords.lvStr + l.ToString();
    }
    public Int32 GetWeaponLevel()
    {
        // Parsed the same way as GetLevel, so it relies on the '.' format written by
        // SetWeaponLevel.
        return Int32.Parse(wpLvlLbl.text.Split(new Char[] { '.' })[1]);
    }
    public void SetWeaponStar(int w)
    {
        wpStarLbl.text = w.ToString();
    }
    public Int32 GetWeaponStar()
    {
        return Int32.Parse(wpStarLbl.text);
    }
    public void SetRing(int id)
    {
        // The row must hold integer hp, atk and def at indices 0 to 2 and the trait text at index
        // 3; Int32.Parse throws otherwise.
        String[] s = csInfo.Inst.GetRingStat(id);
        ringhp = Int32.Parse(s[0]);
        ringatk = Int32.Parse(s[1]);
        ringdef = Int32.Parse(s[2]);
        ringTrait = s[3];
    }
    public void SetNecklace(int id)
    {
        String[] s = csInfo.Inst.GetNeckStat(id);
        neckhp = Int32.Parse(s[0]);
        neckatk = Int32.Parse(s[1]);
        neckdef = Int32.Parse(s[2]);
        neckTrait = s[3];
    }
    public void SetRing2(int id)
    {
        // The second ring reads the same ring table as SetRing, so the same ID gives the same
        // bonuses.
        String[] s = csInfo.Inst.GetRingStat(id);
        ring2hp = Int32.Parse(s[0]);
        ring2atk = Int32.Parse(s[1]);
        ring2def = Int32.Parse(s[2]);
        ring2Trait = s[3];
    }
    public void SetMedal(int id)
    {
        String[] s = csInfo.Inst.GetMedalStat(id);
        medahp = Int32.Parse(s[0]);
        medaatk = Int32.Parse(s[1]);
        medadef = Int32.Parse(s[2]);
        medaTrait = s[3];
    }
    public void SetPotion(int id)
    {
        String[] s = csInfo.Inst.GetPotionStat(id);
        potihp = Int32.Parse(s[0]);
        potiatk = Int32.Parse(s[1]);
        potidef = Int32.Parse(s[2]);
        potiTrait = s[3];
    }
}
