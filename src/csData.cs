/*
 * Keeps the game's saved progress and static stat tables in one persistent object that is reached
 * through csData.Inst. On startup, Awake keys ObscuredPrefs to the device, picks the UI language
 * and wipes saves whose tutorial flag is unset. It then splits four CSV-like text assets into row
 * arrays and seeds a starter save on first run. Start, which runs after every Awake, copies
 * selected prefs into in-memory fields exposed as properties. Other methods grant medals and
 * skills by writing prefs keyed with csWords names plus an index, and look up rows in text-asset
 * tables.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Advertisements;
using System.Text.RegularExpressions;
/// <summary>
/// Any component can reach the object through the static Inst. DontDestroyOnLoad in Awake keeps it
/// alive across scene loads, so its fields and loaded tables outlive the scene that created it.
/// </summary>
public class csData : MonoBehaviour
{
    #region [CONSTANT AREA]
    /// <summary>
    /// Each constant is exposed unchanged by a read-only property in the set-get zone, so callers
    /// read these counts through that property rather than from saved data.
    /// </summary>
    const int numberOfItem = 200;
    const int numberOfMisc = 19;
    const int numberOfRing = 36;
    const int numberOfNeck = 36;
    /// <summary>
    /// Matches the medals that DiscoverMedal can grant: ten stage thresholds, eight kill thresholds
    /// and six death thresholds, 24 in all.
    /// </summary>
    const int numberOfMeda = 24;
    const int numberOfPoti = 36;
    const int numberOfScroll = 13;
    const int kindOfSkill = 34;
    const int maxULevel = 50;
    const float maxLimitTime = .501f;
    #endregion

    #region [INSPECTOR VARIABLES]
    /// <summary>
    /// Hidden in the Inspector but public, so other scripts can read and write it at runtime.
    /// </summary>
    [HideInInspector] public float adTime;
    #endregion

    #region [OBSCURED DATA]
    /// <summary>
    /// These use the anti-cheat value types. They convert implicitly to and from int or long in the
    /// properties below, so callers see plain numbers.
    /// </summary>
    ObscuredInt special;
    ObscuredInt chapter;
    ObscuredInt stage;
    ObscuredInt maxChar;
    ObscuredInt gem;
    /// <summary>
    /// Held as a long, so Start reads it with GetLong; a missing GOLD key reads as 0.
    /// </summary>
    ObscuredLong gold;
    #endregion

    #region [RAW DATA]
    /// <summary>
    /// Plain fields with no anti-cheat wrapping. Start fills the mute and direction flags from int
    /// prefs, where nonzero means true.
    /// </summary>
    bool isSFXMute;
    bool isMscMute;
    bool isDownward;
    bool isDungeon;
    #endregion

    #region [ALL STATS FROM TEXT ASSETS]
    /// <summary>
    /// Each array holds one text asset split into lines, filled in Awake. Until Awake runs they are
    /// null, so the stat getters below must not be called before then.
    /// </summary>
    string[] skillStats;
    string[] statstr;
    string[] bossstat;
    string[] specbossstat;
    #endregion

    #region [ETC]
    [HideInInspector] public string sceneName;
    [HideInInspector] public bool isLobbyEntered;
    #endregion

    /// <summary>
    /// Each pair's second value equals the next pair's first. Read as half-open ranges, the six
    /// pairs tile 1 to 36 with no overlap. readonly fixes only the array reference; the elements
    /// can still be changed.
    /// </summary>
    public readonly int [] EQUIP0 = {1, 7};
    public readonly int [] EQUIP1 = {7, 13};
    public readonly int [] EQUIP2 = {13, 19};
    public readonly int [] EQUIP3 = {19, 25};
    public readonly int [] EQUIP4 = {25, 31};
    public readonly int [] EQUIP5 = {31, 37};

    /// <summary>
    /// Six slots, initially all zero. Nothing in this class fills it; callers replace or mutate it
    /// through Locs.
    /// </summary>
    int[] locs = new int[6];
    /// <summary>
    /// Starts at 4 and is not loaded from prefs, so every launch begins with 4 whatever was set
    /// before.
    /// </summary>
    ObscuredInt maxSellSword = 4;

    /// <summary>
    /// The getter returns the array itself, not a copy, so a caller who writes into it changes the
    /// stored one. The setter stores the given reference with no length check.
    /// </summary>
    public int[] Locs
    {
        get
        {
            return locs;
        }

        set
        {
            locs = value;
        }
    }

    #region [SET-GET ZONE]
    public int NumberOfItem { get { return numberOfItem; } }
    public int NumberOfMisc { get { return numberOfMisc; } }
    public int NumberOfRing { get { return numberOfRing; } }
    public int NumberOfNeck { get { return numberOfNeck; } }
    public int NumberOfMeda { get { return numberOfMeda; } }
    public int NumberOfPoti { get { return numberOfPoti; } }
    public int NumberOfScroll { get { return numberOfScroll; } }
    public int KindOfSkill { get { return kindOfSkill; } }
    public int MaxULevel { get { return maxULevel; } }
    public float MaxLimitTime { get { return maxLimitTime; } }
    
    /// <summary>
    /// The setters here and below change only the in-memory value. Nothing in them writes to prefs,
    /// so a change is lost on restart unless the caller also calls Set with the matching key.
    /// </summary>
    public int Special
    {
        get { return special; }
        set { special = value; }
    }
    public int Chapter
    {
        get { return chapter; }
        set { chapter = value; }
    }
    public int Stage
    {
        get { return stage; }
        set { stage = value; }
    }
    public int MaxChar
    {
        get { return maxChar; }
        set { maxChar = value; }
    }
    public int MaxSellSword
    {
        get { return maxSellSword; }
        set { maxSellSword = value; }
    }
    public int Gem
    {
        get { return gem; }
        set { gem = value; }
    }
    /// <summary>
    /// Start loads this from the GOLD pref. To persist a new value, pass a long to Set so that the
    /// long overload is chosen and GetLong can read it back.
    /// </summary>
    public long Gold
    {
        get { return gold; }
        set { gold = value; }
    }

    /// <summary>
    /// Start sets this from the SFX int pref, where 0 means false. The setter does not write the
    /// pref back.
    /// </summary>
    public bool IsSFXMute
    {
        get
        {
            return isSFXMute;
        }

        set
        {
            isSFXMute = value;
        }
    }

    public bool IsMscMute
    {
        get
        {
            return isMscMute;
        }

        set
        {
            isMscMute = value;
        }
    }

    /// <summary>
    /// Loaded in Start from the BLOCK_DIR int pref, nonzero meaning true.
    /// </summary>
    public bool IsDownward
    {
        get
        {
            return isDownward;
        }

        set
        {
            isDownward = value;
        }
    }

    public bool IsDungeon
    {
        get
        {
            return isDungeon;
        }

        set
        {
            isDungeon = value;
        }
    }
    #endregion


    /// <summary>
    /// Looks up the scene object on first use and caches it in the static field. If no csData
    /// exists in the loaded scenes, FindObjectOfType returns null and every access through Inst
    /// fails.
    /// </summary>
    public static csData Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csData>();
            }
            return inst;
        }
    }
    static csData inst;

    /// <summary>
    /// All steps below run before any Start in the scene. They must finish before other objects
    /// read tables or prefs through Inst.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Set before the first prefs read below, so every read and write in this session uses the
        // same device-based key.
        ObscuredPrefs.SetNewCryptoKey(SystemInfo.deviceUniqueIdentifier);

        if (Application.systemLanguage == SystemLanguage.Korean)
            Linguist.Inst.SetLanguage(LanguageUID.KOREAN);
        else
            Linguist.Inst.SetLanguage(LanguageUID.ENGLISH);

        // Clears all prefs, INITIALIZE included, whenever the tutorial flag is false. The
        // INITIALIZE check at the end then reads 0 and calls Default. Default writes
        // TUTORIAL_COMPLETE as false, so each launch wipes and reseeds the save until other code
        // sets that flag to true.
        if (!csData.Inst.GetBool(csWords.TUTORIAL_COMPLETE))
            DeleteAll();

        // Lines are split on CRLF only. A file saved with bare LF line endings becomes a single
        // element, and the row lookups below would then find only row 0.
        TextAsset textAsset = Resources.Load("Text/skill_stat") as TextAsset;
        skillStats = Regex.Split(textAsset.text, "\r\n");

        textAsset = Resources.Load("Text/stat_data") as TextAsset;
        statstr = Regex.Split(textAsset.text, "\r\n");

        textAsset = Resources.Load("Text/boss_data") as TextAsset;
        bossstat = Regex.Split(textAsset.text, "\r\n");

        textAsset = Resources.Load("Text/spec_data") as TextAsset;
        specbossstat = Regex.Split(textAsset.text, "\r\n");

        // A missing key reads as 0 from ObscuredPrefs, so a fresh or wiped save seeds defaults
        // exactly once. INITIALIZE is written before Default runs.
        if (GetInt("INITIALIZE") == 0)
        {
            Set("INITIALIZE", 1);
            Default();
        }
    }

    private void Start()
    {
        // Start runs after Awake, so on a first run this already sees the 15 that Default wrote.
        maxChar = GetInt(csWords.MAX_CHAR);
        gold = GetLong(csWords.GOLD);

        // Read as ints, so these keys must be written with the int Set overload, using 0 for off
        // and any other value for on.
        IsSFXMute = GetInt(csWords.SFX) == 0 ? false : true;
        IsMscMute = GetInt(csWords.MUSIC) == 0 ? false : true;
        isDownward = GetInt(csWords.BLOCK_DIR) == 0 ? false : true;
    }

    /// <summary>
    /// Builds the starting save. Four character records use ids 1 to 4, with keys formed as csWords
    /// name plus id. Slot keys LOCATION+5, +4 and +3 point to ids 1, 2 and 3, and id 4 gets no
    /// location key. Weapon sprites 1, 3, 10 and 4 all map to weapon star 1 under GetWeaponStar.
    /// </summary>
    void Default()
    {
        // Runs during Awake, when csLobbyManager.Inst may not exist yet. DiscoverSkill checks for
        // that before setting a label.
        DiscoverSkill(0);
        //Tutorial Completion Flag//
        Set(csWords.TUTORIAL_COMPLETE, false);
        //RateBox At Which Stage//
        PlayerPrefs.SetInt(csWords.RATE, 30);
        //Start Stage - W1S1//
        Set(csWords.CLEAR_STAGE, 1);
        //Start Max Char = 15//
        Set(csWords.MAX_CHAR, 15);
        //Start Class Discover//
        Set(csWords.CLASS_DISCV + 0, 1);
        //Start Ear Ring - Iron Ring//
        Set(csWords.RING_QUANT + 1, 1);
        //Start Misc - Upgrade Stone Quantity 5//
        Set(csWords.MISC_QUANT + 18, 5);

        // Each Set below picks its overload from the literal's type: 55f stores a float, 1 stores
        // an int. HP, ATK, DEF, LCK and WEAPON_ATK/DEF must therefore be read with GetFloat and
        // the rest with GetInt.
        int i = 1;
        //Start Char - Soldier//
        Set(csWords.LOCATION + 5, i);

        Set(csWords.TRUE_ID + i, 1);
        Set(csWords.CLASS + i, 0);
        Set(csWords.LEVEL + i, 1);
        Set(csWords.HP + i, 55f);
        Set(csWords.ATK + i, 10f);
        Set(csWords.DEF + i, 3f);
        Set(csWords.LCK + i, 5f);
        Set(csWords.WEAPON_SPRITE + i, 1);
        Set(csWords.WEAPON_LEVEL + i, 1);
        Set(csWords.WEAPON_ATK + i, 5f);
        Set(csWords.WEAPON_DEF + i, 1f);

        i = 2;
        //Start Char - Soldier//
        Set(csWords.LOCATION + 4, i);

        Set(csWords.TRUE_ID + i, 1);
        Set(csWords.CLASS + i, 0);
        Set(csWords.LEVEL + i, 1);
        Set(csWords.HP + i, 55f);
        Set(csWords.ATK + i, 10f);
        Set(csWords.DEF + i, 3f);
        Set(csWords.LCK + i, 5f);
        Set(csWords.WEAPON_SPRITE + i, 3);
        Set(csWords.WEAPON_LEVEL + i, 1);
        Set(csWords.WEAPON_ATK + i, 5f);
        Set(csWords.WEAPON_DEF + i, 1f);

        i = 3;
        //Start Char - Soldier//
        Set(csWords.LOCATION + 3, i);

        Set(csWords.TRUE_ID + i, 1);
        Set(csWords.CLASS + i, 0);
        Set(csWords.LEVEL + i, 1);
        Set(csWords.HP + i, 55f);
        Set(csWords.ATK + i, 10f);
        Set(csWords.DEF + i, 3f);
        Set(csWords.LCK + i, 5f);
        Set(csWords.WEAPON_SPRITE + i, 10);
        Set(csWords.WEAPON_LEVEL + i, 1);
        Set(csWords.WEAPON_ATK + i, 5f);
        Set(csWords.WEAPON_DEF + i, 1f);

        // The fourth record has stats but no LOCATION entry pointing to it.
        i = 4;
        //Start Char - Soldier//
        Set(csWords.TRUE_ID + i, 1);
        Set(csWords.CLASS + i, 0);
        Set(csWords.LEVEL + i, 1);
        Set(csWords.HP + i, 55f);
        Set(csWords.ATK + i, 10f);
        Set(csWords.DEF + i, 3f);
        Set(csWords.LCK + i, 5f);
        Set(csWords.WEAPON_SPRITE + i, 4);
        Set(csWords.WEAPON_LEVEL + i, 1);
        Set(csWords.WEAPON_ATK + i, 5f);
        Set(csWords.WEAPON_DEF + i, 1f);
    }

    /// <summary>
    /// Checks three saved counters against fixed thresholds. For each threshold reached it unlocks
    /// the matching achievement on every call, then grants the medal once. The MEDAL_DISC flag
    /// guards the grant, so calling this repeatedly never raises a medal count above 1.
    /// </summary>
    public void DiscoverMedal()
    {
        //Every Renewal In Game
        int count = GetInt(csWords.HIGHEST);

        //--[ Highest Stage ]--//
        int medalIndex = 0;

        // Thresholds are strict, so a HIGHEST of exactly 100 passes count > 99 while 99 does not.
        if (count > 99)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_100");//100stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 1, 1);
            }
        }
        // The increment sits outside the if, so each medal keeps a fixed index even when earlier
        // thresholds are not reached.
        medalIndex++;
        if (count > 199)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_200");//200stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 2, 1);
            }
        }
        medalIndex++;
        if (count > 299)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_300");//300stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 3, 1);
            }
        }
        medalIndex++;
        if (count > 399)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_400");//400stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 4, 1);
            }
        }
        medalIndex++;
        if (count > 499)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_500");//500stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 5, 1);
            }
        }
        medalIndex++;
        if (count > 599)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_600");//600stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 6, 1);
            }
        }
        medalIndex++;
        if (count > 699)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_700");//700stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 7, 1);
            }
        }
        medalIndex++;
        if (count > 799)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_800");//800stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 8, 1);
            }
        }
        medalIndex++;
        if (count > 899)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_900");//900stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 9, 1);
            }
        }
        medalIndex++;
        if (count > 999)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_STAGE_1000");//1000stage

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 10, 1);
            }
        }
        medalIndex++;

        //--[ Monsters Kill]--//
        count = GetInt(csWords.KILL);

        if (count > 99)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_KILL_100");//100Kill

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 11, 1);
            }
        }
        medalIndex++;
        if (count > 499)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_KILL_500");//500Kill

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 12, 1);
            }
        }
        medalIndex++;
        if (count > 999)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_KILL_1000");//1000Kill

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 13, 1);
            }
        }
        medalIndex++;
        if (count > 1499)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_KILL_1500");//1500Kill

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 14, 1);
            }
        }
        medalIndex++;
        if (count > 1999)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_KILL_2000");//2000Kill

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 15, 1);
            }
        }
        medalIndex++;
        if (count > 4999)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_KILL_5000");//5000Kill

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 16, 1);
            }
        }
        medalIndex++;
        if (count > 9999)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_KILL_10000");//10000Kill

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 17, 1);
            }
        }
        medalIndex++;
        if (count > 19999)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_KILL_20000");//20000Kill

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 18, 1);
            }
        }
        medalIndex++;

        //--[ Count of Death ]--//
        count = GetInt(csWords.DEATH);
        if(count > 9)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_DEATH_10");//Die 10

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 19, 1);
            }
        }
        medalIndex++;
        if (count > 49)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_DEATH_50");//Die 50

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 20, 1);
            }
        }
        medalIndex++;
        if (count > 99)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_DEATH_100");//Die 100

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 21, 1);
            }
        }
        medalIndex++;
        if (count > 199)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_DEATH_200");//Die 200

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 22, 1);
            }
        }
        medalIndex++;
        if (count > 499)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_DEATH_500");//Die 500

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 23, 1);
            }
        }
        medalIndex++;
        if (count > 999)
        {
            csGooglePlay.Inst.UnlockAchievement("ACHIEVEMENT_ID_DEATH_1000");//Die 1000

            if (GetInt(csWords.MEDAL_DISC + medalIndex) == 0)
            {
                Set(csWords.MEDAL_DISC + medalIndex, 1);
                Set(csWords.MEDA_QUANT + 24, 1);
            }
        }
    }

    /// <summary>
    /// Maps a class code to a skill slot: 0→0, 11→1, 10→2, 20→3, 22→4, 31→5, 33→6, 40–47→7–14 and
    /// 50–69→15–34. It marks the slot discovered at level 1. Codes not listed, such as 21, 23, 30
    /// or 32, fall through the switch and change nothing.
    /// </summary>
    public void DiscoverSkill(int cls)
    {
        switch (cls)
        {
            case 0:
                int slot = 0;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                // The label only shows on a first discovery, because a repeat returns above. The
                // null check lets this run outside the lobby, for example from Default during
                // Awake.
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                // SKILL_TARGET is written as 1 for every slot except slot 13 (class 46), which
                // gets 0.
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 10:
                slot = 2;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 11:
                slot = 1;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 20:
                slot = 3;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 22:
                slot = 4;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 31:
                slot = 5;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 33:
                slot = 6;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 40:
                slot = 7;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 41:
                slot = 8;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 42:
                slot = 9;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 43:
                slot = 10;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 44:
                slot = 11;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 45:
                slot = 12;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 46:
                slot = 13;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 0);
                break;

            case 47:
                slot = 14;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 50:
                slot = 15;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 51:
                slot = 16;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 52:
                slot = 17;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 53:
                slot = 18;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 54:
                slot = 19;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 55:
                slot = 20;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 56:
                slot = 21;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 57:
                slot = 22;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 58:
                slot = 23;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 59:
                slot = 24;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 60:
                slot = 25;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 61:
                slot = 26;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 62:
                slot = 27;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 63:
                slot = 28;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 64:
                slot = 29;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 65:
                slot = 30;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 66:
                slot = 31;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 67:
                slot = 32;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 68:
                slot = 33;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;

            case 69:
                slot = 34;
                if (GetInt(csWords.SKILL_DISCOV + slot) == 1) //전에 이미 배웠으면 종료
                    return;
                if (csLobbyManager.Inst)
                    csLobbyManager.Inst.SetInfoLabel(StringUID.SKILL_LEARNED);

                Set(csWords.SKILL_DISCOV + slot, 1);
                Set(csWords.SKILL_LEVEL + slot, 1);
                Set(csWords.SKILL_TARGET + slot, 1);
                break;
        }
    }

    /// <summary>
    /// Returns one row of stat_data split on commas, with each field still a string. An id outside
    /// the loaded lines throws IndexOutOfRangeException.
    /// </summary>
    public string[] GetEnemyStat(int id)
    {

        return statstr[id].Split(',');
    }

    public string[] GetBossStat(int id)
    {
        return bossstat[id].Split(',');
    }

    public string[] GetSpecialBossStat(int id)
    {
        return specbossstat[id].Split(',');
    }

    /// <summary>
    /// Both texts come from csInfo.Inst; the explanation is fetched first, and then the name is
    /// returned.
    /// </summary>
    public string GetSkillString(int id, out string expla)
    {
        expla = csInfo.Inst.GetSkillExpla(id);
        return csInfo.Inst.GetSkillName(id);
    }

    /// <summary>
    /// Row id of skill_stat holds one comma-separated value per level, so lv 1 reads column 0. lv
    /// must be 1 or more; lv 0 would index -1 and throw. int.Parse throws on a non-numeric field.
    /// </summary>
    public int GetSkillPower(int id, int lv)
    {
        string[] costs = skillStats[id].Split(',');
        return int.Parse(costs[lv - 1]);
    }

    /// <summary>
    /// Loads and splits the text asset on every call rather than caching it like the tables in
    /// Awake. Level lv reads the first field of row lv-1; for example, lv 3 reads row 2, column 0.
    /// </summary>
    public int GetSkillLevelUpCost(int lv)
    {
        TextAsset textAsset = Resources.Load("Text/skill_lvlup") as TextAsset;
        string[] cost = Regex.Split(textAsset.text, "\r\n");

        string[] costs = cost[lv - 1].Split(',');
        return int.Parse(costs[0]);
    }

    /// <summary>
    /// Indexed by star directly, not star-1, so star 0 reads the first line. The -1 or -2 that
    /// GetStar can return would throw here.
    /// </summary>
    public string GetSkillValue(int star)
    {
        TextAsset textAsset = Resources.Load("Text/skill_value") as TextAsset;
        string[] value = Regex.Split(textAsset.text, "\r\n");
        return value[star];
    }

    /// <summary>
    /// Maps class codes to a tier from 0 to 5. For example, 21 returns 2, 45 returns 4 and 55
    /// returns 5. A negative code returns -1, and any other unlisted code, such as 12, 34 or 48,
    /// returns -2.
    /// </summary>
    public int GetStar(int cls)
    {
        //Soldier
        if (cls == 0)
            return 0;
        //Bowman, Mage
        else if(cls == 10 || cls == 11)
            return 1;
        //Knight/Paladin/Archer/Warlock//
        else if (cls == 20 || cls == 21 || cls == 22 || cls == 23)
            return 2;
        //General/HighPriest/Archer/MagicKing//
        else if (cls == 30 || cls == 31 || cls == 32 || cls == 33)
            return 3;
        //Hero/Saint/Ranger/Enchanter/Assassin/Monk/Samurai/Archmage//
        else if (cls == 40 || cls == 41 || cls == 42 || cls == 43 || cls == 44 || cls == 45 || cls == 46 || cls == 47)
            return 4;
        //UnitedSoldier/HolyKnight/UnitedBowman/GreatMage/DeathKnight/UnitedSpellMaster//
        else if (cls >= 50 && cls < 70)
            return 5;
        //because of LCK
        else if (cls < 0)
            return -1;
        else
            return -2;
    }

    /// <summary>
    /// Returns the sprite number rounded up to a multiple of ten, then divided by ten. So 1 and 10
    /// give 1, 11 gives 2 and 95 gives 10. Zero or negative sprites give 1, and sprites above 100
    /// give 0.
    /// </summary>
    public int GetWeaponStar(int weaponSprite) //10 당 1별
    {
        for(int i=10;i<=100;i+=10)
        {
            if(weaponSprite<=i)
            {
                return i / 10;
            }
        }
        return 0;
    }

    /// <summary>
    /// Like GetSkillValue, this reloads the asset on each call and uses star as a zero-based line
    /// index.
    /// </summary>
    public string GetWeaponValue(int star)
    {
        TextAsset textAsset = Resources.Load("Text/wpn_value") as TextAsset;
        string[] value = Regex.Split(textAsset.text, "\r\n");
        return value[star];
    }

    public string GetUnitValue(int star)
    {
        TextAsset textAsset = Resources.Load("Text/unt_value") as TextAsset;
        string[] value = Regex.Split(textAsset.text, "\r\n");
        return value[star];
    }

    /// <summary>
    /// Reads the first field of row lv-1 of unt_lvlup. lv must be at least 1 and no more than the
    /// number of lines in the file.
    /// </summary>
    public int GetUnitLevelUpCost(int lv)
    {
        TextAsset textAsset = Resources.Load("Text/unt_lvlup") as TextAsset;
        string[] cost = Regex.Split(textAsset.text, "\r\n");

        string[] costs = cost[lv-1].Split(',');
        return int.Parse(costs[0]);
    }

    public int GetWeaponLevelUpCost(int lv)
    {
        TextAsset textAsset = Resources.Load("Text/wp_lvlup") as TextAsset;
        string[] cost = Regex.Split(textAsset.text, "\r\n");

        string[] costs = cost[lv - 1].Split(',');
        return int.Parse(costs[0]);
    }


    /// <summary>
    /// Clears both stores, since Default writes RATE through plain PlayerPrefs and everything else
    /// through ObscuredPrefs.
    /// </summary>
    public void DeleteAll()
    {
        ObscuredPrefs.DeleteAll();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// The Set overloads forward to the ObscuredPrefs call of the same type. A value must be read
    /// back with the getter of the type it was written with.
    /// </summary>
    public void Set(string key, int value)
    {
        ObscuredPrefs.SetInt(key, value);
    }

    public void Set(string key, string value)
    {
        ObscuredPrefs.SetString(key, value);
    }

    public void Set(string key, float value)
    {
        ObscuredPrefs.SetFloat(key, value);
    }

    public void Set(string key, bool value)
    {
        ObscuredPrefs.SetBool(key, value);
    }

    public void Set(string key, long value)
    {
        ObscuredPrefs.SetLong(key, value);
    }

    /// <summary>
    /// A missing key reads as 0. Awake relies on this when it checks INITIALIZE.
    /// </summary>
    public int GetInt(string key)
    {
        return ObscuredPrefs.GetInt(key);
    }

    public long GetLong(string key)
    {
        return ObscuredPrefs.GetLong(key);
    }

    public float GetFloat(string key)
    {
        return ObscuredPrefs.GetFloat(key);
    }

    public string GetString(string key)
    {
        return ObscuredPrefs.GetString(key);
    }

    /// <summary>
    /// Used in Awake for TUTORIAL_COMPLETE, which Default writes through the bool overload.
    /// </summary>
    public bool GetBool(string key)
    {
        return ObscuredPrefs.GetBool(key);
    }

    /// <summary>
    /// Removes only the ObscuredPrefs entry, so a key written through plain PlayerPrefs, such as
    /// RATE, is left in place.
    /// </summary>
    public void Delete(string key)
    {
        ObscuredPrefs.DeleteKey(key);
    }
}
