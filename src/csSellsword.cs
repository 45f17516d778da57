/*
 * Shows a carousel of five fixed hireable characters, classes -3 through -7, and hires the shown
 * one for gems. Left and Right step currentClass around that range and call Set, which rebuilds
 * the price or share label and the character, weapon, accessory and arrow panels from hard-coded
 * per-class tables. GemHire asks csTapjoy for the current balance, and the GemHiring coroutine
 * polls csTapjoy.Inst.isConnect each frame. On success GemHired charges the price, and
 * HireSellsword writes the new character into the first free save slot in csData. Init must run
 * after Awake has set Inst.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csSellsword : MonoBehaviour
{   
    /// <summary>
    /// Lowest class in the carousel, which runs from -3 down to this value. It is the one class
    /// that shows the share text instead of a price.
    /// </summary>
    private const int lastClass = -7;
    /// <summary>
    /// Class shown on the panel. Every Set* helper and GetPrice read it, so change it only through
    /// Init, Left or Right, which call Set afterwards.
    /// </summary>
    private int currentClass;
    public UILabel shareLbl, classLbl, priceLbl;
    public UILabel chHpLbl, chAtLbl, chDfLbl, chLkLbl;
    public UILabel wpLvLvl, wpStarLbl, wpAtLbl, wpDfLbl, wpAbilLbl;
    public UILabel ringHpLbl, ringAtLbl, ringDfLbl, ringLkLbl;
    public UILabel neckStatLbl, neckAbilLbl;
    public UILabel hiredLbl;
    public UISprite charaSpr, wpnSpr, ringSpr, neckSpr;
    public UISprite leftSpr, rightSpr;
    private List<csDeployTemplate> dplTemplates = new List<csDeployTemplate>();

    /// <summary>
    /// Assigned in Awake with no check, so Inst is only valid once this component has awoken, and a
    /// later instance replaces it.
    /// </summary>
    private static csSellsword inst;
    public static csSellsword Inst
    {
        get { return inst; }
    }

    private void Awake()
    {
        inst = this;
    }

    public void Init()
    {
        // Starts the carousel at the first class, -3, before the first refresh.
        currentClass = -3;
        Set();
    }

    public void Set()
    {   
        // A class counts as hired if any occupied save slot already holds it, and then no price is
        // offered.
        bool isHired = GetHired(currentClass);
        if (isHired)
        {   
            hiredLbl.text = "hired";
            priceLbl.gameObject.SetActive(false);
            shareLbl.gameObject.SetActive(false);
        }
        else
        {
            hiredLbl.text = string.Empty;

            // The last class has no real gem price (GetPrice returns int.MaxValue), so the panel
            // offers sharing instead.
            if (currentClass == lastClass)
            {
                priceLbl.gameObject.SetActive(false);
                shareLbl.gameObject.SetActive(true);
                shareLbl.text = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH)
                    ? "Share your Statistics on Twitter"
                    : "발자취를 트위터로 공유하세요";
            }
            else
            {
                shareLbl.gameObject.SetActive(false);
                priceLbl.gameObject.SetActive(true);
                // Price followed by the gem symbol; for example, class -5 gives 470 plus the gem
                // letter.
                priceLbl.text = this.GetPrice().ToString() + csInfo.Inst.GetGemLetter();
            }
        }

        SetCharacter();
        SetWeapon();
        SetAcc();
        SetArrow();
    }

    private void SetCharacter()
    {
        classLbl.text = csInfo.Inst.GetClassName(currentClass);
        // Sprite names are the class prefix plus the signed class number, so class -4 uses clsStr
        // followed by "-4".
        charaSpr.spriteName = csWords.clsStr + currentClass;

        // Stat order is HP, AT, DF, LK, which is the same order HireSellsword writes to save data.
        int[] chStat = this.GetCharaStats(currentClass);

        chHpLbl.text = csInfo.Inst.GetHPLetter() + chStat[0];
        chAtLbl.text = csInfo.Inst.GetATLetter() + chStat[1];
        chDfLbl.text = csInfo.Inst.GetDFLetter() + chStat[2];
        chLkLbl.text = csInfo.Inst.GetLKLetter() + chStat[3];
    }

    private void SetWeapon()
    {   
        // Weapon row layout is [0] sprite and star ID, [1] level, [2] attack, [3] defence and [4]
        // trait ID, where 0 means none. For example, class -4 gives sprite 15, level 1, attack 5,
        // defence 1 and trait 31.
        int[] wpStat = GetWeaponStat(currentClass);

        wpnSpr.spriteName = csWords.wpnStr + wpStat[0];
        wpStarLbl.text = csData.Inst.GetWeaponStar(wpStat[0]).ToString();
        wpLvLvl.text = csWords.lvStr + wpStat[1];
        wpAtLbl.text = csInfo.Inst.GetATLetter() + wpStat[2];
        wpDfLbl.text = csInfo.Inst.GetDFLetter() + wpStat[3];
        // A zero trait leaves the ability line blank rather than looking up trait 0.
        wpAbilLbl.text = (wpStat[4] == 0)
                         ? string.Empty
                         : csInfo.Inst.GetWeaponTraitString(new string[]{wpStat[4].ToString()})[0];
    }

    private void SetAcc()
    {
        // Sprite suffixes are one below the item ID; for example, class -3 uses ring ID 31 and
        // sprite "ring30". The stat lookup uses the ID itself.
        ringSpr.spriteName = "ring" + (GetRingID(currentClass) - 1).ToString();
        string[] ringStat = csInfo.Inst.GetRingStat(GetRingID(currentClass));
        ringHpLbl.text = csInfo.Inst.GetHPLetter() + ringStat[0];
        ringAtLbl.text = csInfo.Inst.GetATLetter() + ringStat[1];
        ringDfLbl.text = csInfo.Inst.GetDFLetter() + ringStat[2];

        neckSpr.spriteName = "neck" + (GetNeckID(currentClass) - 1).ToString();
        string[] neckStat = csInfo.Inst.GetNeckStat(GetNeckID(currentClass));
        // Only the first entry other than "0" among indices 0 to 2 (HP, AT, DF) is shown. statBool
        // records whether one was found, so the label can be cleared otherwise.
        bool statBool = false;
        for (int i = 0; i < 3; ++i)
        {
            if (neckStat[i] != "0")
            {
                switch (i)
                {
                case 0:
                    neckStatLbl.text = csInfo.Inst.GetHPLetter() + neckStat[i];
                    break;
                case 1:
                    neckStatLbl.text = csInfo.Inst.GetATLetter() + neckStat[i];
                    break;
                case 2:
                    neckStatLbl.text = csInfo.Inst.GetDFLetter() + neckStat[i];
                    break;
                }
                statBool = true;
                break;
            }
        }
        if (!statBool)
        {
            neckStatLbl.text = string.Empty;
        }
        
        neckAbilLbl.text = string.Empty;
        // Indices 3 and 4 hold trait IDs resolved through different tables, and the first one not
        // equal to "0" wins. An empty string at index 3 still ends the search, leaving a blank
        // label.
        for (int i = 3; i < 5; ++i)
        {
            if (neckStat[i] != "0")
            {
                switch (i)
                {
                case 3:
                    neckAbilLbl.text = (neckStat[i] == string.Empty)
                        ? string.Empty
                        : csInfo.Inst.GetTraitString(new string[]{neckStat[i]})[0];
                    break;
                case 4:
                    neckAbilLbl.text = (neckStat[i] == string.Empty)
                        ? string.Empty
                        : csInfo.Inst.GetWeaponTraitString(new string[]{neckStat[i]})[0];
                    break;
                }
                break;
            }
        }
    }

    private void SetArrow()
    {
        leftSpr.spriteName = csWords.clsStr + GetLeftSellsword();
        rightSpr.spriteName = csWords.clsStr + GetRightSellsword();
    }

    /// <summary>
    /// Moves one class up and wraps: from -3 it would reach -2, which is above the range, so it
    /// jumps to -7.
    /// </summary>
    public void Left()
    {
        currentClass += 1;
        if (currentClass > -3)
        {
            currentClass = lastClass;
        }
        Set();
    }

    /// <summary>
    /// Moves one class down and wraps: from -7 it would reach -8, so it returns to -3.
    /// </summary>
    public void Right()
    {
        currentClass -= 1;
        if (currentClass < lastClass)
        {
            currentClass = -3;
        }
        Set();
    }

    public void GemHire()
    {
        // Room is checked before any network work, so no balance request or preloader appears when
        // the roster is full.
        if (csMercManager.Inst.NoMoreRoom())
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.MAXUNIT);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        // The flag is cleared first because GemHiring reacts only to 1 or -1. A value left from an
        // earlier request would otherwise end the wait before this balance arrives.
        csTapjoy.Inst.isConnect = 0;
        csTapjoy.Inst.GetCurrencyBalance();
        AndroidNativeUtility.ShowPreloader(string.Empty,
                                            csInfo.Inst.GetGemCheckWord());
        StartCoroutine("GemHiring");
    }

    /// <summary>
    /// Polls the flag csTapjoy sets, once per frame, until it reports success (1) or failure (-1).
    /// It then resets the flag to 0, hides the preloader, and either hires or shows the failure
    /// message. It keeps waiting for as long as the flag stays 0.
    /// </summary>
    private IEnumerator GemHiring()
    {
        while (true)
        {
            if (csTapjoy.Inst.isConnect == 1)
            {
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                GemHired();
                break;
            }
            else if (csTapjoy.Inst.isConnect == -1)
            {
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                AndroidMessage.Create(string.Empty, 
                                        csInfo.Inst.GetGemFailWord());
                break;
            }

            yield return null;
        }
    }

    private void GemHired()
    {
        // The price is checked against the gem count held in csData. For the last class the price
        // is int.MaxValue, so any balance below that is rejected here.
        if (csData.Inst.Gem < this.GetPrice())
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GEM);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        // The local balance and the remote currency are both reduced by the same price.
        csData.Inst.Gem -= this.GetPrice();
        csTapjoy.Inst.SpendCurrency(this.GetPrice());

        priceLbl.gameObject.SetActive(false);
        hiredLbl.text = "hired";

        this.HireSellsword(currentClass);
    }

    public void HireSellsword(int cls)
    {
        // Finds the first one-based slot whose TRUE_ID is 0. If none is free, newSlot stays 0 and
        // the keys below use slot 0.
        int newSlot = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; ++i)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 0)
            {
                newSlot = i;
                break;
            }
        }

        csMercManager.Inst.AddTemplate();

        int[] chStat = GetCharaStats(cls);
        int[] wpStat = GetWeaponStat(cls);

        // Marks the class as discovered, then fills the per-slot keys. Each key is a prefix plus
        // the slot number, for example CLASS + 2 for slot 2.
        csData.Inst.Set(csWords.CLASS_DISCV + cls, 1);
        csData.Inst.Set(csWords.TRUE_ID + newSlot, 1);
        csData.Inst.Set(csWords.CLASS + newSlot, cls);
        csData.Inst.Set(csWords.CHARA_STAR + newSlot, 0);
        csData.Inst.Set(csWords.LEVEL + newSlot, 1);
        // Base stats and weapon attack and defence are stored as floats, while IDs and levels are
        // stored as ints.
        csData.Inst.Set(csWords.HP + newSlot, (float)chStat[0]);
        csData.Inst.Set(csWords.ATK + newSlot, (float)chStat[1]);
        csData.Inst.Set(csWords.DEF + newSlot, (float)chStat[2]);
        csData.Inst.Set(csWords.LCK + newSlot, (float)chStat[3]);
        csData.Inst.Set(csWords.WEAPON_SPRITE + newSlot, wpStat[0]);
        csData.Inst.Set(csWords.WEAPON_LEVEL + newSlot, wpStat[1]);
        csData.Inst.Set(csWords.WEAPON_ATK + newSlot, (float)wpStat[2]);
        csData.Inst.Set(csWords.WEAPON_DEF + newSlot, (float)wpStat[3]);
        // With no trait, the key is removed so a trait left by an earlier occupant of this slot
        // does not carry over.
        if (wpStat[4] == 0)
        {
            csData.Inst.Delete(csWords.WEAPON_TRAIT + newSlot);
        }
        else
        {
            csData.Inst.Set(csWords.WEAPON_TRAIT + newSlot, wpStat[4].ToString());
        }
        
        csData.Inst.Set(csWords.RING + newSlot, this.GetRingID(cls));
        csData.Inst.Set(csWords.NECKLACE + newSlot, this.GetNeckID(cls));

        // Clears the trait and equipment keys the template does not set, so leftovers from an
        // earlier occupant of the slot are dropped.
        csData.Inst.Delete(csWords.TRAIT + newSlot);
        csData.Inst.Delete(csWords.RING2 + newSlot);
        csData.Inst.Delete(csWords.MEDAL + newSlot);
        csData.Inst.Delete(csWords.POTION + newSlot);

        csLobbyManager.Inst.EventSound();
    }

    /// <summary>
    /// Uses the same wrap as Left without changing currentClass, so the left arrow previews the
    /// class Left would select.
    /// </summary>
    private int GetLeftSellsword()
    {
        int left = currentClass + 1;
        if (left > -3)
        {
            left = lastClass;
        }

        return left;
    }

    /// <summary>
    /// Uses the same wrap as Right, so the right arrow previews the class Right would select.
    /// </summary>
    private int GetRightSellsword()
    {
        int right = currentClass - 1;
        if (right < lastClass)
        {
            right = -3;
        }

        return right;
    }

    /// <summary>
    /// All five classes share the same base stats, and any class outside -3 to -7 gets null.
    /// </summary>
    private int[] GetCharaStats(int cls)
    {
        switch (cls)
        {
        case -3:
            return new int[]{165, 30, 9, 10};
        case -4:
            return new int[]{165, 30, 9, 10};
        case -5:
            return new int[]{165, 30, 9, 10};
        case -6:
            return new int[]{165, 30, 9, 10};
        case lastClass:
            return new int[]{165, 30, 9, 10};
        default:
            return null;
        }
    }

    private int[] GetWeaponStat(int cls)
    {
        switch (cls)
        {
        case -3:
            return new int[]{1, 1, 5, 1, 0};
        case -4:
            return new int[]{15, 1, 5, 1, 31};
        case -5:
            return new int[]{13, 1, 5, 1, 71};
        case -6:
            return new int[]{14, 1, 5, 1, 87};
        case lastClass:
            return new int[]{6, 1, 5, 1, 0};
        default:
            return null;
        }
    }

    /// <summary>
    /// Ring IDs run from 31 to 35 for classes -3 to -7, and any other class gets 0.
    /// </summary>
    private int GetRingID(int cls)
    {
        switch (cls)
        {
        case -3:
            return 31;
        case -4:
            return 32;
        case -5:
            return 33;
        case -6:
            return 34;
        case lastClass:
            return 35;
        default:
            return 0;
        }
    }

    /// <summary>
    /// Necklace IDs mirror the ring IDs, running from 31 to 35 for classes -3 to -7, with 0
    /// otherwise.
    /// </summary>
    private int GetNeckID(int cls)
    {
        switch (cls)
        {
        case -3:
            return 31;
        case -4:
            return 32;
        case -5:
            return 33;
        case -6:
            return 34;
        case lastClass:
            return 35;
        default:
            return 0;
        }
    }

    /// <summary>
    /// Scans slots 1 to MaxChar and returns true at the first occupied one (TRUE_ID above 0) whose
    /// class equals cls.
    /// </summary>
    public bool GetHired(int cls)
    {
        for (int i = 1; i <= csData.Inst.MaxChar; ++i)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) > 0
                && csData.Inst.GetInt(csWords.CLASS + i) == cls)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads currentClass, not a parameter, so the price must be taken while the class being bought
    /// is shown. Unknown classes cost 200.
    /// </summary>
    private int GetPrice()
    {
        switch (currentClass)
        {
        case -3:
            return 180;
        case -4:
            return 290;
        case -5:
            return 470;
        case -6:
            return 750;
        case lastClass:
            return int.MaxValue;
        default:
            return 200;
        }
    }
}
