/// <summary>
/// Save keys and fixed words. A key used as a prefix gets a number appended (LEVEL + 3 is
/// "LEVEL3"), so no key is another key followed by digits.
/// </summary>
public static class csWords
{
    //===============================================[whole save keys]
    public const string AD_BANNER_REMOVED = "AD_BANNER_REMOVED";
    public const string AD_POPUP_REMOVED = "AD_POPUP_REMOVED";
    public const string BLOCK_DIR = "BLOCK_DIR";
    public const string CLEAR_STAGE = "CLEAR_STAGE";
    public const string DEATH = "DEATH";
    public const string DUNGEON_CLEAR_STAGE = "DUNGEON_CLEAR_STAGE";
    public const string ENDING = "ENDING";
    public const string EVENT = "EVENT";
    public const string GOLD = "GOLD";
    public const string HIGHEST = "HIGHEST";
    public const string INFINITE_WAVE = "INFINITE_WAVE";
    public const string IS_THERE_KING = "IS_THERE_KING";
    public const string KILL = "KILL";
    public const string MAX_CHAR = "MAX_CHAR";
    public const string MUSIC = "MUSIC";
    public const string NEVER_SHOW_AGAIN = "NEVER_SHOW_AGAIN";
    public const string RATE = "RATE";
    public const string SAVE_QUEEN = "SAVE_QUEEN";
    public const string SFX = "SFX";
    public const string SPECIAL_CLEAR = "SPECIAL_CLEAR";
    public const string SPECIAL_EVENT = "SPECIAL_EVENT";
    public const string SUCCESS_TAP = "SUCCESS_TAP";
    public const string TOTAL_TAP = "TOTAL_TAP";
    public const string TUTORIAL_COMPLETE = "TUTORIAL_COMPLETE";

    //===============================================[prefix save keys: + id]
    public const string ATK = "ATK";
    public const string CHARA_STAR = "CHARA_STAR";
    public const string CLASS = "CLASS";
    public const string CLASS_DISCV = "CLASS_DISCV";
    public const string DEF = "DEF";
    public const string HP = "HP";
    public const string LCK = "LCK";
    public const string LEVEL = "LEVEL";
    public const string LOCATION = "LOCATION";
    public const string MEDAL = "MEDAL";
    public const string MEDAL_DISC = "MEDAL_DISC";
    public const string MEDA_QUANT = "MEDA_QUANT";
    public const string MISC_QUANT = "MISC_QUANT";
    public const string NECKLACE = "NECKLACE";
    public const string NECK_QUANT = "NECK_QUANT";
    public const string POTION = "POTION";
    public const string POTI_QUANT = "POTI_QUANT";
    public const string RING = "RING";
    public const string RING2 = "RING_SECOND";
    public const string RING_QUANT = "RING_QUANT";
    public const string SKILL_DISCOV = "SKILL_DISCOV";
    public const string SKILL_LEVEL = "SKILL_LEVEL";
    public const string SKILL_TARGET = "SKILL_TARGET";
    public const string TRAIT = "TRAIT";
    public const string TRUE_ID = "TRUE_ID";
    public const string WEAPON_ATK = "WEAPON_ATK";
    public const string WEAPON_DEF = "WEAPON_DEF";
    public const string WEAPON_LEVEL = "WEAPON_LEVEL";
    public const string WEAPON_SPRITE = "WEAPON_SPRITE";
    public const string WEAPON_TRAIT = "WEAPON_TRAIT";

    //===============================================[words]
    public const string APP_HOMEPAGE = "https://www.example.com/knights";
    public const string ani = "_ani";       // clip name: id + ani
    public const string clsStr = "ch_";     // class sprite: clsStr + class id
    public const string lvStr = "Lv.";      // level label: lvStr + level
    public const string wpnStr = "w_";      // weapon sprite: wpnStr + weapon sprite id

    /// <summary>
    /// Class ids. The bosses' slots of the collection: BOSS_END11 is the king (-1), the others the
    /// gem-hired classes -3 to -7 and the first dungeon reward -8.
    /// </summary>
    public enum ClassName
    {
        MELEE = 0,
        M10 = 10, M11,
        S20 = 20, S21, S22, S23,
        K30 = 30, K31, K32, K33,
        D40 = 40, D41, D42, D43, D44, D45, D46, D47,
        T50 = 50, T51, T52, T53, T54, T55, T56, T57, T58, T59,
        Q60 = 60, Q61, Q62, Q63, Q64, Q65, Q66, Q67, Q68, Q69,
        CLS_NONE,
        BOSS_END10 = -3, BOSS_END11 = -1, BOSS_END20 = -4, BOSS_END30 = -5, BOSS_END40 = -6,
        BOSS_END50 = -7, BOSS_END60 = -8
    }
}
