using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The mercenary box: a card per hired knight (pool 1) and the info box of the open knight, with
/// its knight and weapon views, level-up costs and the results of a level up.
/// </summary>
public class csMercManager : MonoBehaviour
{
    static csMercManager inst;
    public static csMercManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csMercManager>();
            }
            return inst;
        }
    }

    static readonly string[] statKeys = { csWords.HP, csWords.ATK, csWords.DEF };

    [SerializeField] GameObject charaInfoBox;
    [SerializeField] GameObject kingBox;
    [SerializeField] csTransformerBox transformerBox;
    [SerializeField] Transform charaInMrcBx;
    [SerializeField] GameObject charaView, weaponView;
    [SerializeField] UISprite classSpr, weaponSpr;
    [SerializeField] GameObject[] stars;
    [SerializeField] UILabel classLbl, lvLbl, hpLbl, atkLbl, defLbl, lckLbl, unitCostLbl, traitLbl;
    [SerializeField] UILabel wpLvLbl, wpStarLbl, wpAtkLbl, wpDefLbl, weaponCostLbl;
    [SerializeField] UILabel[] resultLbls;
    List<csMercTemplate> mrcTemplates = new List<csMercTemplate>();
    csMercTemplate casheMrcTmplt;

    public GameObject CharaInfoBox { get { return charaInfoBox; } }
    public GameObject KingBox { get { return kingBox; } }
    public csTransformerBox TransformerBox { get { return transformerBox; } }
    public csMercTemplate CasheMrcTmplt { get { return casheMrcTmplt; } }

    public bool NoMoreRoom()
    {
        for (int i = 1; i <= csData.Inst.MaxChar; ++i)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 0)
            {
                return false;
            }
        }
        return true;
    }

    public void AddTemplate()
    {
        Transform tf = csObjectPool.Inst.GetObj(1);
        tf.parent = charaInMrcBx;
        tf.localScale = Vector3.one;
        tf.gameObject.SetActive(true);
        csMercTemplate mt = tf.GetComponent<csMercTemplate>();
        // Newest card first: FindObjectsOfType meets the cards oldest first, so the fourth card
        // csTutorial.Select opens is knight 1's, the one its evolution is scripted for.
        mrcTemplates.Insert(0, mt);

        EventDelegate e = new EventDelegate(this, "Select");
        e.parameters[0].obj = mt;
        e.parameters[0].expectedType = typeof(csMercTemplate);
        EventDelegate.Add(tf.GetComponent<UIButton>().onClick, e);
    }

    /// <summary>
    /// Fills a card for each hired knight from the save, laid out as csDeployBoxManager lays its
    /// cards.
    /// </summary>
    public void ArrangeCharaInMrcBox()
    {
        List<int> ids = new List<int>();
        for (int i = 1; i <= csData.Inst.MaxChar; ++i)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                ids.Add(i);
            }
        }
        while (mrcTemplates.Count < ids.Count)
        {
            AddTemplate();
        }

        UIPanel panelSc = charaInMrcBx.GetComponentInParent<UIPanel>();
        int constX = panelSc.baseClipRegion.z > 400 ? -148 : -111;
        int limit = panelSc.baseClipRegion.z > 400 ? 5 : 4;
        for (int num = 0; num < ids.Count; ++num)
        {
            int i = ids[num];
            csMercTemplate mt = mrcTemplates[num];
            mt.transform.localPosition = new Vector2(constX + num % limit * 74, -74 * (num / limit));
            mt.SetID(i);
            mt.SetLevel(csData.Inst.GetInt(csWords.LEVEL + i));
            mt.SetClass(csData.Inst.GetInt(csWords.CLASS + i));
            mt.SetStar(-1);
            int w = csData.Inst.GetInt(csWords.WEAPON_SPRITE + i);
            mt.SetWeaponSprite(w);
            mt.SetWeaponLevel(csData.Inst.GetInt(csWords.WEAPON_LEVEL + i));
            mt.SetWeaponStar(csData.Inst.GetWeaponStar(w));
            mt.SetWeaponStat(csData.Inst.GetFloat(csWords.WEAPON_ATK + i), csData.Inst.GetFloat(csWords.WEAPON_DEF + i));
            mt.SetCharaStat(csData.Inst.GetFloat(csWords.HP + i), csData.Inst.GetFloat(csWords.ATK + i),
                            csData.Inst.GetFloat(csWords.DEF + i), csData.Inst.GetFloat(csWords.LCK + i));
            mt.SetEquipmentStat(csData.Inst.GetInt(csWords.RING + i), csData.Inst.GetInt(csWords.NECKLACE + i),
                                csData.Inst.GetInt(csWords.RING2 + i), csData.Inst.GetInt(csWords.MEDAL + i),
                                csData.Inst.GetInt(csWords.POTION + i));
            mt.SetTraits();
            mt.SetDisplay();
        }
    }

    /// <summary>
    /// A card's button: opens its knight in the info box, on the knight's view.
    /// </summary>
    void Select(csMercTemplate mt)
    {
        csLobbyManager.Inst.ClickSound();
        SetCashe(mt);
        charaInfoBox.SetActive(true);
        charaView.SetActive(true);
        weaponView.SetActive(false);
        SetLevel(mt.GetLevel());
        SetClass(mt.GetClass());
        SetStar(mt.GetStar());
        SetWeaponSprite(mt.GetWeaponSprite());
        SetWeaponLevel(mt.GetWeaponLevel());
        SetWeaponStar(mt.GetWeaponStar());
        ShowStats();
        SetUnitCost(mt.GetLevel());
        SetWeaponCost(mt.GetWeaponLevel());
        string traits = csData.Inst.GetString(csWords.TRAIT + mt.GetID());
        SetTraitString(traits == string.Empty ? new string[0] : csInfo.Inst.GetTraitString(traits.Split('/')));
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
    }

    void ShowStats()
    {
        float[] s = casheMrcTmplt.GetDisplayedStats();
        SetStat(s[0], s[1], s[2], s[3], s[4], s[5]);
    }

    public void StanceChangeBtn()
    {
        csLobbyManager.Inst.ClickSound();
        bool knight = charaView.activeSelf;
        charaView.SetActive(!knight);
        weaponView.SetActive(knight);
    }

    /// <summary>
    /// The info box's King button: opens the King box for the open knight once the queen is saved
    /// and while there is no King yet.
    /// </summary>
    public void KingBtn()
    {
        if (!csData.Inst.GetBool(csWords.SAVE_QUEEN) || csData.Inst.GetInt(csWords.IS_THERE_KING) > 0)
        {
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        csLobbyManager.Inst.ClickSound();
        kingBox.SetActive(true);
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.KINGMAKER;
    }

    /// <summary>
    /// The King box's confirm button: the open knight becomes the King (class -1), the one knight
    /// that the King's load fields.
    /// </summary>
    public void KingConfirmBtn()
    {
        csData.Inst.Set(csWords.CLASS + casheMrcTmplt.GetID(), -1);
        csData.Inst.Set(csWords.IS_THERE_KING, 1);
        casheMrcTmplt.SetClass(-1);
        SetClass(-1);
        kingBox.SetActive(false);
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
        csLobbyManager.Inst.OpenKingsload();
        csLobbyManager.Inst.EventSound();
    }

    public void SetCashe(csMercTemplate template)
    {
        casheMrcTmplt = template;
    }

    public void SetLevel(int lvl)
    {
        lvLbl.text = csWords.lvStr + lvl;
    }

    public void SetClass(int cls)
    {
        classSpr.spriteName = csWords.clsStr + cls;
        classLbl.text = csInfo.Inst.GetClassName(cls);
    }

    public void SetStar(int star)
    {
        for (int i = 0; i < stars.Length; ++i)
        {
            stars[i].SetActive(i < star);
        }
    }

    public void SetWeaponSprite(int w)
    {
        weaponSpr.spriteName = csWords.wpnStr + w;
    }

    public void SetWeaponLevel(int l)
    {
        wpLvLbl.text = csWords.lvStr + l;
    }

    public void SetWeaponStar(int w)
    {
        wpStarLbl.text = w.ToString();
    }

    /// <summary>
    /// The displayed stats: HP, ATK and DEF with the weapon and equipment in, LCK, and the weapon's
    /// own ATK and DEF on the weapon's view.
    /// </summary>
    public void SetStat(float hp, float atk, float def, float lck, float wpatk, float wpdef)
    {
        hpLbl.text = csInfo.Inst.GetHPLetter() + hp.ToString("0");
        atkLbl.text = csInfo.Inst.GetATLetter() + atk.ToString("0");
        defLbl.text = csInfo.Inst.GetDFLetter() + def.ToString("0");
        lckLbl.text = csInfo.Inst.GetLKLetter() + lck.ToString("0");
        wpAtkLbl.text = csInfo.Inst.GetATLetter() + wpatk.ToString("0");
        wpDefLbl.text = csInfo.Inst.GetDFLetter() + wpdef.ToString("0");
    }

    /// <summary>
    /// The gold that a level up from this level costs.
    /// </summary>
    public void SetUnitCost(int lvl)
    {
        unitCostLbl.text = csData.Inst.GetUnitLevelUpCost(lvl) + csInfo.Inst.GetGoldLetter();
    }

    public void SetWeaponCost(int lvl)
    {
        weaponCostLbl.text = csData.Inst.GetWeaponLevelUpCost(lvl) + csInfo.Inst.GetGoldLetter();
    }

    /// <summary>
    /// The level-up button: pays the cost of the open knight's level and raises HP, ATK and DEF by
    /// rolls in its star's unt_value row; the top roll shows "perfect".
    /// </summary>
    public void Promote()
    {
        int lv = casheMrcTmplt.GetLevel();
        if (lv >= csData.Inst.MaxULevel)
        {
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        int cost = csData.Inst.GetUnitLevelUpCost(lv);
        if (csData.Inst.Gold < cost)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        csLobbyManager.Inst.ConsumeGold(cost);

        int id = casheMrcTmplt.GetID();
        string[] value = csData.Inst.GetUnitValue(casheMrcTmplt.GetStar()).Split(',');
        float[] stat = casheMrcTmplt.GetTrueStats();
        for (int i = 0; i < 3; ++i)
        {
            int max = int.Parse(value[i * 2 + 1]);
            int gain = Random.Range(int.Parse(value[i * 2]), max + 1);
            stat[i] += gain;
            csData.Inst.Set(statKeys[i] + id, stat[i]);
            if (gain == max)
            {
                SetResultLabel(i, Color.yellow, "perfect");
            }
            else
            {
                SetResultLabel(i, Color.white, "+" + gain);
            }
        }
        ++lv;
        csData.Inst.Set(csWords.LEVEL + id, lv);

        casheMrcTmplt.SetLevel(lv);
        casheMrcTmplt.SetCharaStat(stat[0], stat[1], stat[2], stat[3]);
        casheMrcTmplt.SetDisplay();
        SetLevel(lv);
        ShowStats();
        SetUnitCost(lv);
        csLobbyManager.Inst.EventSound();
        StopCoroutine("ResultLblStoper");
        StartCoroutine("ResultLblStoper");
    }

    public void SetTraitString(string[] traits)
    {
        traitLbl.text = string.Join(", ", traits);
    }

    public void SetResultLabel(int index, Color color, string text)
    {
        resultLbls[index].gameObject.SetActive(true);
        resultLbls[index].color = color;
        resultLbls[index].text = text;
    }

    public void CloseCharaInfo()
    {
        charaInfoBox.SetActive(false);
        transformerBox.SetActive(false);
    }

    IEnumerator ResultLblStoper()
    {
        yield return new WaitForSeconds(2);
        foreach (UILabel lbl in resultLbls)
        {
            lbl.gameObject.SetActive(false);
        }
    }
}
